using System;
using System.Drawing;
using System.Windows.Forms;

namespace Wananc
{
    /// <summary>
    /// Shows the provider chosen for the user (from /c or the card) on the sign-up panel, with a
    /// link that hands the choice back to the region and provider lists.
    /// </summary>
    public class SelectedCarrier : UserControl
    {
        public delegate void ChangeCarrierLinkClickedDelegate();    //delegate type

        public ChangeCarrierLinkClickedDelegate ChangeCarrierClicked;  //delegate object

        private Label lblCarrier;
        private LinkLabel linkChange;

        public SelectedCarrier()
        {
            InitializeComponent();
        }

        public string CarrierName
        {
            get { return lblCarrier.Text; }
            set
            {
                lblCarrier.Text = value;
                lblCarrier.AccessibleName = value;
            }
        }

        public bool ProviderChangeLinkVisible
        {
            get { return linkChange.Visible; }
            set { linkChange.Visible = value; }
        }

        private void InitializeComponent()
        {
            this.lblCarrier = new System.Windows.Forms.Label();
            this.linkChange = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblCarrier
            // 
            this.lblCarrier.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCarrier.Location = new System.Drawing.Point(3, 3);
            this.lblCarrier.Name = "lblCarrier";
            this.lblCarrier.Size = new System.Drawing.Size(296, 40);
            this.lblCarrier.TabIndex = 0;
            this.lblCarrier.Text = "lblCarrier";
            // 
            // linkChange
            // 
            this.linkChange.AutoSize = true;
            this.linkChange.Location = new System.Drawing.Point(3, 50);
            this.linkChange.Name = "linkChange";
            this.linkChange.TabIndex = 1;
            this.linkChange.TabStop = true;
            this.linkChange.Text = "linkChange";
            this.linkChange.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkChange_LinkClicked);
            // 
            // SelectedCarrier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.linkChange);
            this.Controls.Add(this.lblCarrier);
            this.Name = "SelectedCarrier";
            this.Size = new System.Drawing.Size(302, 80);
            this.Load += new System.EventHandler(this.SelectedCarrier_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SelectedCarrier_Load(object sender, EventArgs e)
        {
            linkChange.Text = StringResAccess.GetString("IDS_CHANGE_PROVIDER");
            linkChange.AccessibleName = linkChange.Text;
        }

        private void linkChange_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Wantracelog.LogEntry("SelectedCarrier linkChange_LinkClicked Entered");
            if (ChangeCarrierClicked != null)
            {
                ChangeCarrierClicked();
            }
            Wantracelog.LogEntry("SelectedCarrier linkChange_LinkClicked Exited");
        }
    }
}
