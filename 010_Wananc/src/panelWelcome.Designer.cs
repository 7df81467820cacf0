#pragma warning disable 1591

namespace Wananc
{
    partial class panelWelcome
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.welcomeText = new WanLiteRichText();
            this.linkPromptForPin = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // welcomeText
            // 
            this.welcomeText.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.welcomeText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.welcomeText.BackColor = System.Drawing.Color.MistyRose;
            this.welcomeText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.welcomeText.CausesValidation = false;
            this.welcomeText.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.welcomeText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.welcomeText.Location = new System.Drawing.Point(9, 5);
            this.welcomeText.Name = "welcomeText";
            this.welcomeText.ReadOnly = true;
            this.welcomeText.Size = new System.Drawing.Size(578, 275);
            this.welcomeText.TabIndex = 0;
            this.welcomeText.Text = "IDS_WELCOME_TEXT";
            // 
            // linkPromptForPin
            // 
            this.linkPromptForPin.AutoSize = true;
            this.linkPromptForPin.Location = new System.Drawing.Point(9, 288);
            this.linkPromptForPin.Name = "linkPromptForPin";
            this.linkPromptForPin.Size = new System.Drawing.Size(86, 13);
            this.linkPromptForPin.TabIndex = 2;
            this.linkPromptForPin.TabStop = true;
            this.linkPromptForPin.Text = "linkPromptForPin";
            this.linkPromptForPin.Visible = false;
            this.linkPromptForPin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPromptForPin_LinkClicked);
            // 
            // panelWelcome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.linkPromptForPin);
            this.Controls.Add(this.welcomeText);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "panelWelcome";
            this.Size = new System.Drawing.Size(600, 310);
            this.Tag = "";
            this.Load += new System.EventHandler(this.panelWelcome_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        #endregion

        private System.Windows.Forms.LinkLabel linkPromptForPin;
        private WanLiteRichText welcomeText;
    }
}
#pragma warning restore 1591
