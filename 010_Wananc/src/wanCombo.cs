#pragma warning disable 1591

using System;
using System.Collections;
using System.Windows.Forms;

namespace Wananc
{
    public partial class wanCombo : UserControl
    {
        public delegate void ComboBoxIndexChangedDelegate();    //delegate type
        /// <summary>
        /// Invoked on every index change, including changes made through ItemIndex or
        /// SelectItemFromTag.
        /// </summary>
        public ComboBoxIndexChangedDelegate ComboIndexChanged;  //delegate object

        #region Properties

        public string Caption
        {
            get { return m_caption.Text; }

            set
            {
                m_caption.Text = value;
                m_caption.AccessibleName = value;
            }
        }

        public int ItemIndex
        {
            get { return comboBox1.SelectedIndex; }
            set { comboBox1.SelectedIndex = value; }
        }

        public string SelectedItem
        {
            get
            {
                // Requires a selection. With SelectedIndex at -1 the indexer throws
                // ArgumentOutOfRangeException.
                return comboBox1.Items[comboBox1.SelectedIndex].ToString();
            }
        }

        public object SelectedItemTag
        {
            get
            {
                return m_ItemTags[comboBox1.SelectedIndex];
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Holds one tag per combo item at the same index. AddItem and ClearItems keep the two
        /// lists in step. Items added straight to the public comboBox1 would break the pairing.
        /// </summary>
        private ArrayList m_ItemTags; //list of tags stored alongside the combo box items
        #endregion


        public wanCombo()
        {
            InitializeComponent();

            //instantiate the list of tags for the ComboBox items
            m_ItemTags = new ArrayList();
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            //call the delegate function if it's not null indicating we have subscribers
            if (ComboIndexChanged != null)
            {
                ComboIndexChanged();
            }
        }

        public void AddItem(string sItemName, object sItemTag)
        {
            comboBox1.Items.Add(sItemName);

            //new list entry
            m_ItemTags.Add(sItemTag);
        }

        public int GetIndexFromName(string sName)
        {
            // FindString matches a case-insensitive prefix, so "Auto" finds "Automatic". With no
            // match, index 0 is returned.
            int iIndex = comboBox1.FindString(sName);
            if (iIndex < 0)
            {
                iIndex = 0;
            }
            return iIndex;
        }

        public int GetIndexFromTag(string sTag)
        {
            // 0 also stands for no match, so a miss looks the same as a hit on the first item.
            int iReturn = 0;

            //go through the stored names (tags) looking for a match to the requested name
            for (int iIndex = comboBox1.Items.Count, iCtr = 0; iCtr < iIndex; iCtr++)
            {
                // The compare ignores case. A null tag in the list or a null sTag throws
                // NullReferenceException.
                if (m_ItemTags[iCtr].ToString().ToUpper().Equals(sTag.ToUpper()))
                {
                    //found our match at iCtr
                    iReturn = iCtr;
                    break;
                }
            }
            return iReturn;
        }

        public void SelectItemFromTag(string sTag)
        {
            int iIndex = 0;

            //go through the stored names (tags) looking for a match to the requested name
            for (int iMax = comboBox1.Items.Count, iCtr = 0; iCtr < iMax; iCtr++)
            {
                if (m_ItemTags[iCtr].ToString().ToUpper().Equals(sTag.ToUpper()))
                {
                    //found our match at iCtr
                    iIndex = iCtr;
                    break;
                }
            }
            // With no match the first item is selected. On an empty list, setting 0 throws
            // ArgumentOutOfRangeException.
            comboBox1.SelectedIndex = iIndex;
        }

        public void ClearItems()
        {
            comboBox1.Items.Clear();
            m_ItemTags.Clear();
        }
    }
}
#pragma warning restore 1591
