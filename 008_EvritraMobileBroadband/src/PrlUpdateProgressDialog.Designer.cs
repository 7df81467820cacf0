namespace Evritra.MobileBroadband
{
    partial class PrlUpdateProgressDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.RichTextBox();
            this.lblState = new System.Windows.Forms.RichTextBox();
            this.lblError = new System.Windows.Forms.RichTextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.iconError = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.iconError)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.AutoSize = true;
            this.button1.Location = new System.Drawing.Point(476, 194);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.SystemColors.Window;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblInfo.Location = new System.Drawing.Point(19, 13);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.ReadOnly = true;
            this.lblInfo.Size = new System.Drawing.Size(532, 40);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Text = "lblInfo";
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.BackColor = System.Drawing.SystemColors.Window;
            this.lblState.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblState.Location = new System.Drawing.Point(19, 53);
            this.lblState.Name = "lblState";
            this.lblState.ReadOnly = true;
            this.lblState.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.lblState.Size = new System.Drawing.Size(532, 19);
            this.lblState.TabIndex = 2;
            this.lblState.Text = "lblState";
            // 
            // lblError
            // 
            this.lblError.BackColor = System.Drawing.SystemColors.Window;
            this.lblError.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblError.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblError.Location = new System.Drawing.Point(57, 113);
            this.lblError.Name = "lblError";
            this.lblError.ReadOnly = true;
            this.lblError.Size = new System.Drawing.Size(494, 75);
            this.lblError.TabIndex = 3;
            this.lblError.Text = "lblError";
            this.lblError.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(19, 80);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(532, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 4;
            // 
            // iconError
            // 
            this.iconError.Location = new System.Drawing.Point(19, 124);
            this.iconError.Name = "iconError";
            this.iconError.Size = new System.Drawing.Size(32, 32);
            this.iconError.TabIndex = 5;
            this.iconError.TabStop = false;
            this.iconError.Visible = false;
            // 
            // PrlUpdateProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(573, 231);
            this.Controls.Add(this.iconError);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.button1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "PrlUpdateProgressDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PrlUpdateProgressDialog";
            this.Load += new System.EventHandler(this.ActivationProgressDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.iconError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.RichTextBox lblInfo;
        private System.Windows.Forms.RichTextBox lblState;
        private System.Windows.Forms.RichTextBox lblError;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.PictureBox iconError;
    }
}
