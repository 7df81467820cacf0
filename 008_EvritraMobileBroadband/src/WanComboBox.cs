/*
 * A WPF combo box that pairs each visible item name with a hidden string tag, kept in a separate
 * list at the same index. AddItem appends to both lists together and ClearItems empties both, so
 * an index from Items can be used to read ItemTags. Callers look up positions by name or by tag
 * with a case-insensitive match, then select by tag or read the tag of the current selection.
 * Apart from the constructor, every method catches and logs exceptions, then returns false, -1 or
 * its last value instead of throwing.
 */
using Evritra.MobileBroadband.Logging;
using Evritra.TVT.Core.Logging;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace Evritra.MobileBroadband
{
    public class WanComboBox : ComboBox
    {

        private const int NoItemsSelected = -1;
        /// <summary>
        /// Tags stored in the same order as Items, so ItemTags[i] belongs to Items[i]; only AddItem
        /// and ClearItems change it.
        /// </summary>
        private ArrayList ItemTags;

        /// <summary>
        /// Unlike the other members, a failure here is logged and then rethrown, so the control is
        /// never left without a tag list.
        /// </summary>
        public WanComboBox()
        {
            try
            {
                ItemTags = new ArrayList();
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
                throw;
            }
        }

        /// <summary>
        /// Returns true only when both the name and the tag were appended; on any rejected input or
        /// exception nothing is thrown and false is returned.
        /// </summary>
        public bool AddItem(string itemName, string itemTag)
        {
            bool ret = false;

            try
            {
                // An empty tag string is accepted, but an empty name is not.
                if ((!String.IsNullOrEmpty(itemName)) && (null != itemTag))
                {
                    if ((HokusaiLogInfo.IsArrayValid(ItemTags)) && (null != this.Items))
                    {
                        // The name and the tag are added one after the other so their indexes stay
                        // aligned.
                        this.Items.Add(itemName);
                        ItemTags.Add(itemTag);
                        ret = true;
                    }
                    else
                    {
                        CLog.writeError("Items or ItemTags is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("itemName or itemTag is null or empty", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
            }

            return ret;
        }
        /// <summary>
        /// Returns null when nothing is selected or when the selected index is outside the tag
        /// list.
        /// </summary>
        public string SelectedItemTag
        {
            get
            {
                string ret = null;

                if ((NoItemsSelected != this.SelectedIndex) && (HokusaiLogInfo.IsArrayIndexValid(ItemTags, this.SelectedIndex)))
                {
                    ret = ItemTags[this.SelectedIndex].ToString();
                }
                return ret;
            }
        }

        /// <summary>
        /// Both lists are cleared so a later AddItem starts both at index 0 again.
        /// </summary>
        public bool ClearItems()
        {
            bool ret = false;

            try
            {
                this.ItemTags.Clear();
                this.Items.Clear();
                ret = true;
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
            }

            return ret;
        }


        /// <summary>
        /// Scans the display names and returns the first index whose name matches, ignoring case,
        /// or -1 when none does or when the input is null.
        /// </summary>
        public int GetIndexFromName(string name)
        {
            int ret = -1;  // -1 means not found
            int i = 0;

            try
            {
                if (null != name)
                {
                    if (null != this.Items)
                    {
                        for (i = 0; i < this.Items.Count; i++)
                        {
                            if (null != this.ItemTags[i])
                            {
                                // Both sides are upper-cased with the invariant culture, so "home"
                                // finds "Home" whatever the current locale is.
                                if (this.Items[i].ToString().ToUpperInvariant().Equals(name.ToUpperInvariant()))
                                {
                                    ret = i;
                                    break;
                                }
                            }
                            else
                            {
                                CLog.writeError("Items entry is null at index:" + i.ToString(CultureInfo.InvariantCulture), HokusaiLogInfo.MethodName());
                            }
                        }
                    }
                    else
                    {
                        CLog.writeError("Items is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("name is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
            }

            return ret;
        }
        
        /// <summary>
        /// Same search as GetIndexFromName but against the stored tags, and the first matching
        /// index wins.
        /// </summary>
        public int GetIndexFromTag(string tagName)
        {
            int ret = -1;  // -1 means not found
            int i = 0;

            try
            {
                if (null != tagName)
                {
                    if ((HokusaiLogInfo.IsArrayValid(ItemTags)) && (null != this.Items))
                    {
                        // The search is refused when the two lists differ in length, because an
                        // index would then not identify one name and tag pair.
                        if (this.Items.Count == this.ItemTags.Count)
                        {
                            for (i = 0; i < this.Items.Count; i++)
                            {
                                if (null != this.ItemTags[i])
                                {
                                    // For example, with tags ["h1", "r2"], the argument "R2"
                                    // upper-cases to "R2" and matches index 1.
                                    if (this.ItemTags[i].ToString().ToUpperInvariant().Equals(tagName.ToUpperInvariant()))
                                    {
                                        ret = i;
                                        break;
                                    }
                                }
                                else
                                {
                                    CLog.writeError("ItemsTag entry is null at index:" + i.ToString(CultureInfo.InvariantCulture), HokusaiLogInfo.MethodName());
                                }
                            }
                        }
                        else
                        {
                            CLog.writeError("Items.Count != ItemTags.Count", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("Items or ItemTags is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("tag is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
            }

            return ret;
        }


        /// <summary>
        /// Selects the item whose tag matches and returns the index it set.
        /// </summary>
        public int SelectItemFromTag(string tag)
        {
            int index = -1;  // -1 means not found

            try
            {
                if (null != tag)
                {
                    index = GetIndexFromTag(tag);
                    // An unknown tag selects the first item instead of clearing the selection; for
                    // example, "x" gives -1 from GetIndexFromTag and index 0 is selected.
                    if(index == -1)
                    {
                            index = 0;
                    }
                    this.SelectedIndex = index;
                }
                else
                {
                    CLog.writeError("tag is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
            }
            // -1 is returned only when the tag is null or an exception happens before the index is
            // set; a tag with no match returns 0.
            return index;
        }
    }
}
