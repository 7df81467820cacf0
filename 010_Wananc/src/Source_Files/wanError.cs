/*
 * Shows an error message in a read-only rich text box beside an icon taken from a resource manager
 * that the caller supplies. Setting the message as plain text or as RTF also copies its plain text
 * into the accessible name and description. When the control loads and whenever system colors
 * change, the message colors switch between high-contrast system colors and red on white. Clicking
 * a link in the message opens it through the common web-site launcher. A click on the message
 * starts the user guide executable from the help install path, or shows a warning if it cannot be
 * started, and exceptions on both click paths are logged rather than thrown.
 */
using System;
using System.Windows.Forms;


using System.Drawing;
using System.Resources;
using System.IO;
using System.Diagnostics;


namespace Wananc.Source_Files
{
    #region wanError
    //--------------------------------------------------------
    public class wanError : UserControl
    {
        /// <summary>
        /// Executable file name, joined to the help install path in LaunchAppHelp.
        /// </summary>
        private const string EvritraUserGuideAppName = "lenovouserguide.exe";

        // String to hold the error message
        public string ErrorMessage
        {
            get
            {
                return m_Message.Text;
            }
            set
            {
                m_Message.Text = value;

                m_Message.AccessibleDescription = m_Message.Text;
                m_Message.AccessibleName = m_Message.Text;
            }
        }

        // String to hold the error message in RTF format
        public string RtfErrorMessage
        {
            get
            {
                return m_Message.Rtf;
            }
            set
            {
                m_Message.Rtf = value;

                // After an RTF assignment, Text holds the content with formatting stripped, so
                // assistive tools get readable text rather than RTF markup.
                m_Message.AccessibleDescription = m_Message.Text;
                m_Message.AccessibleName = m_Message.Text;
            }
        }

        ResourceManager m_rmImages;
        public void InitializeResourceManager(ResourceManager rmImages)
        {
            // Only the first call takes effect; later calls, even with another manager, are
            // ignored. Until it is called, the picture box has no image.
            if (m_rmImages == null)
            {
                    m_rmImages = rmImages;
                    m_pictureBox.Image = (Image)m_rmImages.GetObject("Red-X");
            }
        }


        #region wanError constructor
        public wanError()
    	{
            InitializeComponent();
        }
        #endregion

        #region Process Color Change

        // Handles the SystemColorsChanged event
        private void ProcessSystemColorsChanged()
        {
            // In high-contrast mode the themed window colors replace the fixed red-on-white look,
            // so the message stays readable with the user's chosen colors.
            Color systemColor = (SystemInformation.HighContrast == true) ? SystemColors.WindowText : Color.Red;
            m_Message.ForeColor = systemColor;
            m_Message.BackColor = (SystemInformation.HighContrast == true) ? SystemColors.Window : Color.White;
        }

        private void wanError_SystemColorsChanged(object sender, EventArgs e)
        {
            ProcessSystemColorsChanged();
        }

        private void wanError_Load(object sender, EventArgs e)
        {
            // SystemColorsChanged only reports later changes, so the current color mode is applied
            // once here at load.
            ProcessSystemColorsChanged();
        }


        #endregion

        #region Show App Help
        private static bool LaunchAppHelp()
        {
            bool rc = false;
            try
            {
                bool bHelpFound = false;
                // An empty path, a missing executable or a null result from Process.Start all
                // leave bHelpFound false and lead to the warning box.
                string helpPath = Wananc_common.GetHelpInstallPath();
                string helpExe = "";
                if (!String.IsNullOrEmpty(helpPath))
                {
                    helpExe = helpPath + Path.DirectorySeparatorChar + EvritraUserGuideAppName;
                    if (File.Exists(helpExe))
                    {
                        Process procHelp = Process.Start(helpExe);
                        if (procHelp != null)
                        {
                            bHelpFound = true;
                        }
                    }
                }
                if (!bHelpFound)
                {
                    System.Windows.Forms.MessageBox.Show(StringResAccess.GetString("IDS_HELP_NOT_DISPLAYED"), StringResAccess.GetString("AppTitleLong"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                // Also reached after the warning is shown, so the result is false only when an
                // exception was caught.
                rc = true;
            }
            catch (Exception err)
            {
                // The exception is logged and rc stays false, which makes m_Message_Click log its
                // failure line as well.
                Wantracelog.LogEntry("LaunchAppHelp ***Exception***" + err.Message);
            }
            return rc;
        }
        #endregion Show App Help



        #region Launch Web Page Handler
        private void m_Message_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            const string METHOD = "m_Message_LinkClicked";
            Wantracelog.LogEntry(METHOD + "Entered");
            try
            {
                // LinkText is the link text as detected by the RichTextBox. Any failure while
                // opening it is logged, not shown to the user.
                Wananc_common.LaunchWebSite(e.LinkText);
            }
            catch (Exception  err)
            {
                Wantracelog.LogEntry(METHOD + "***Exception: " + err.Message);
            }
            Wantracelog.LogEntry(METHOD + "Exited");
        }
        #endregion


        #region  Show Help Handler
        // invoke help via launching user guide exe if Display message is clicked
        private void m_Message_Click(object sender, EventArgs e)
        {
            const string METHOD = "m_Message_Click";
            Wantracelog.LogEntry(METHOD + "Entered");
            try
            {
                if (!LaunchAppHelp())
                {
                    Wantracelog.LogEntry(METHOD + ": failed to display help");
                }
            }
            catch (Exception err)
            {
                Wantracelog.LogEntry(METHOD + "***Exception: " + err.Message);
            }
            Wantracelog.LogEntry(METHOD + "Exited");
        }
        #endregion


        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit Dispose call, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region InitializeComponent

        private System.ComponentModel.IContainer components;
        private PictureBox m_pictureBox;
        private RichTextBox m_Message;

        #region Component Designer generated code
        /// <summary>
        /// Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            m_pictureBox = new PictureBox();
            m_Message = new RichTextBox();

            ((System.ComponentModel.ISupportInitialize)(m_pictureBox)).BeginInit();
            SuspendLayout();
            // m_pictureBox
            m_pictureBox.Location = new System.Drawing.Point(3, 3);
            m_pictureBox.Name = "m_pictureBox";
            m_pictureBox.Size = new System.Drawing.Size(54, 46);
            m_pictureBox.TabIndex = 0;
            m_pictureBox.TabStop = false;
            // m_Message
            m_Message.BackColor = System.Drawing.Color.White;
            m_Message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            m_Message.Cursor = System.Windows.Forms.Cursors.Hand;
            m_Message.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_Message.ForeColor = System.Drawing.Color.Red;
            m_Message.Location = new System.Drawing.Point(62, 11);
            m_Message.Margin = new System.Windows.Forms.Padding(2);
            m_Message.Name = "m_Message";
            m_Message.ReadOnly = true;
            m_Message.Size = new System.Drawing.Size(546, 165);
            m_Message.TabIndex = 1;
            m_Message.Text = "";
            m_Message.LinkClicked += new global::System.Windows.Forms.LinkClickedEventHandler(m_Message_LinkClicked);
            m_Message.Click += new System.EventHandler(m_Message_Click);
            // wanError
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(m_Message);
            this.Controls.Add(m_pictureBox);
            this.Name = "wanError";
            this.Size = new System.Drawing.Size(613, 179);
            this.Load += new System.EventHandler(wanError_Load);
            this.SystemColorsChanged += new System.EventHandler(wanError_SystemColorsChanged);
            ((System.ComponentModel.ISupportInitialize)(m_pictureBox)).EndInit();
            ResumeLayout(false);
        }
        #endregion
        #endregion

    }
    #endregion


}
