/*
 * Tree node holding an ID, a string key and a display position, with an optional list of child
 * nodes. The child list is created only on the first AddChild, so GetChildren returns null until
 * then. HasChildren checks for both null and empty.
 */
using System.Collections;

namespace DetectWanInterface
{
    public class PreferenceItem
    {
        private int m_iUniqueID;
        private string m_strPrefStringName;
        private int m_iDisplayPosition;
        private ArrayList m_listChildren;

        public int DisplayPosition { get { return m_iDisplayPosition; } set { m_iDisplayPosition = value; } }

        public int UniqueID
        {
            get { return m_iUniqueID; }
            set { m_iUniqueID = value; }
        }

        public string PreferenceStringID
        {
            get { return m_strPrefStringName; }
            set { m_strPrefStringName = value; }
        }

        /// <summary>
        /// Accepts null and duplicates, and ArrayList stores both as children.
        /// </summary>
        public void AddChild(PreferenceItem pi)
        {
            if (m_listChildren == null)
            {
                m_listChildren = new ArrayList();
            }

            m_listChildren.Add(pi);
        }

        public void AddChild(int iUniqueID, string strPrefNameID, int iDisplayPosition)
        {
            PreferenceItem child = new PreferenceItem();
            child.UniqueID = iUniqueID;
            child.PreferenceStringID = strPrefNameID;
            child.DisplayPosition = iDisplayPosition;

            this.AddChild(child);
        }

        public bool HasChildren()
        {
            bool bHasChildren = false;

            if(this.m_listChildren != null && this.m_listChildren.Count > 0)
            {
                bHasChildren = true;
            }

            return bHasChildren;
        }

        /// <summary>
        /// Returns the node's own list, not a copy, so changes made through it change this node.
        /// </summary>
        public ArrayList GetChildren()
        {
            return m_listChildren;
        }
    }
}
