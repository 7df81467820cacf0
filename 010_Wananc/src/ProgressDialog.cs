using System;
using System.Windows.Forms;

namespace Wananc
{
    /// <summary>
    /// "Please wait" box shown on its own thread while the card's firmware is switched. Another
    /// thread ends it with ByeBye().
    /// </summary>
    public class ProgressDialog : Form
    {
        private Label lblMessage;
        private ProgressBar progressBar;
        private volatile bool m_bClosing = false;

        public ProgressDialog()
        {
            InitializeComponent();
        }

        public string ProgressMessage
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public string ProgressTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Closes the dialog from any thread; called before the dialog is up, it closes as soon as
        /// it loads.
        /// </summary>
        public void ByeBye()
        {
            m_bClosing = true;
            try
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(this.Close));
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("ProgressDialog ByeBye ***Exception: " + ex.Message);
            }
        }

        private void ProgressDialog_Load(object sender, EventArgs e)
        {
            if (m_bClosing)
            {
                BeginInvoke(new MethodInvoker(this.Close));
            }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(296, 36);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "lblMessage";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 54);
            this.progressBar.MarqueeAnimationSpeed = 50;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(296, 18);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // ProgressDialog
            // 
            this.ClientSize = new System.Drawing.Size(320, 86);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ProgressDialog_Load);
            this.ResumeLayout(false);
        }
    }
}
