using System;
using System.Windows.Forms;

namespace BelnoBex
{
    /// <summary>
    /// The debug window that EricssonLogger shows when HKCU ...\Options\ShowUI is SHOW_UI_ONLY:
    /// one line a log entry. AddString is called from the module's event threads.
    /// </summary>
    internal class FormCalvalinDebugger : Form
    {
        private ListBox m_lstLog;

        public FormCalvalinDebugger()
        {
            m_lstLog = new ListBox();
            m_lstLog.Dock = DockStyle.Fill;
            m_lstLog.HorizontalScrollbar = true;
            Controls.Add(m_lstLog);
            Text = "Calvalin Debug";
            Width = 800;
            Height = 400;
        }

        public void AddString(string strLine)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(AddString), strLine);
                return;
            }
            m_lstLog.Items.Add(strLine);
            m_lstLog.TopIndex = m_lstLog.Items.Count - 1;
        }
    }
}
