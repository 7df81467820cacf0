/*
 * Provides a dialog for GSM connection settings, where the caller fills the APN, user name,
 * password and DNS fields and the custom-settings flag before showing it, then reads them back
 * afterwards. On Load it fills the roaming and authentication combo boxes, sets the localized
 * texts and checks one of two radio buttons to match the flag. The radio handlers rewrite the
 * flag, and UpdateControls enables or disables the editable fields to follow it. AuthMode must be
 * set before Load, because the setter only stores an index that Load applies to the combo box.
 */
using System;

namespace Wananc
{
	public class gsmConnectProperties : System.Windows.Forms.Form
	{
		private System.Resources.ResourceManager m_rmImages;
		private DetectWanInterface.DetectWanIF m_WanInterface;
		
		// user selected custom settings
        private bool m_UseCustomProperties;

        /// <summary>
        /// Pending authentication index that Load applies to listAuthTypes. The default 0 selects
        /// the first item added there.
        /// </summary>
        private int m_AuthMode;

		private System.Windows.Forms.ComboBox listRoaming;
		private System.Windows.Forms.Label lblRoaming;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblUsername;
		private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtAPN;
        private System.Windows.Forms.Label lblAPN;
        private System.Windows.Forms.Label lblDNS1;
        private System.Windows.Forms.TextBox txtDNS1;
        private System.Windows.Forms.Label lblAuthType;
        private System.Windows.Forms.ComboBox listAuthTypes;
        private System.Windows.Forms.RadioButton rbDefaultSettings;
        private System.Windows.Forms.RadioButton rbCustomSettings;
		private System.ComponentModel.Container components = null;

		public gsmConnectProperties(System.Resources.ResourceManager Imageres, DetectWanInterface.DetectWanIF WanInterface)
		{
			InitializeComponent();
			m_rmImages = Imageres;
			m_WanInterface = WanInterface;
            m_UseCustomProperties = false;
            m_AuthMode = 0;
		}

        /// <summary>
        /// Load reads this flag to pick the radio button. After the dialog closes,
        /// GetUseCustomProperties returns the user's choice, because the radio handlers overwrite
        /// the field.
        /// </summary>
        public void SetUseCustomProperties(bool bUseCustomProperties)
        {
            m_UseCustomProperties = bUseCustomProperties;
        }

        public bool GetUseCustomProperties()
        {
            return m_UseCustomProperties;
        }

        public string Apn
        {
            get { return txtAPN.Text;  }
            set { txtAPN.Text = value; }
        }

        public string UserName
        {
            get { return txtUserName.Text; }
            set { txtUserName.Text = value;  }
        }

        public string Password
        {
            get { return txtPassword.Text;  }
            set { txtPassword.Text = value; }
        }

        public string DNS1
        {
            get { return txtDNS1.Text; }
            set { txtDNS1.Text = value; }
        }

        /// <summary>
        /// The getter and setter are asymmetric: set only stores m_AuthMode, while get reads the
        /// combo's live selection, so a read before Load returns -1 because the list is still
        /// empty.
        /// </summary>
        public int AuthMode
        {
            get { return listAuthTypes.SelectedIndex; }
            set { m_AuthMode = value; }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(gsmConnectProperties));
            this.listRoaming = new System.Windows.Forms.ComboBox();
            this.lblRoaming = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtAPN = new System.Windows.Forms.TextBox();
            this.lblAPN = new System.Windows.Forms.Label();
            this.txtDNS1 = new System.Windows.Forms.TextBox();
            this.lblDNS1 = new System.Windows.Forms.Label();
            this.lblAuthType = new System.Windows.Forms.Label();
            this.listAuthTypes = new System.Windows.Forms.ComboBox();
            this.rbDefaultSettings = new System.Windows.Forms.RadioButton();
            this.rbCustomSettings = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // listRoaming
            // 
            this.listRoaming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listRoaming.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listRoaming.Location = new System.Drawing.Point(294, 309);
            this.listRoaming.Name = "listRoaming";
            this.listRoaming.Size = new System.Drawing.Size(168, 21);
            this.listRoaming.TabIndex = 0;
            this.listRoaming.Visible = false;
            // 
            // lblRoaming
            // 
            this.lblRoaming.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRoaming.Location = new System.Drawing.Point(14, 309);
            this.lblRoaming.Name = "lblRoaming";
            this.lblRoaming.Size = new System.Drawing.Size(248, 23);
            this.lblRoaming.TabIndex = 12;
            this.lblRoaming.Text = "lblRoaming";
            this.lblRoaming.Visible = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.buttonCancel.Location = new System.Drawing.Point(408, 344);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(96, 24);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Tag = "IDCANCEL";
            this.buttonCancel.Text = "buttonCancel";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonOK.ForeColor = System.Drawing.SystemColors.WindowText;
            this.buttonOK.Location = new System.Drawing.Point(296, 344);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(96, 24);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Tag = "IDOK";
            this.buttonOK.Text = "buttonOK";
            // 
            // txtPassword
            // 
            this.txtPassword.Enabled = false;
            this.txtPassword.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPassword.Location = new System.Drawing.Point(317, 152);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = 'x';
            this.txtPassword.Size = new System.Drawing.Size(168, 20);
            this.txtPassword.TabIndex = 3;
            // 
            // txtUserName
            // 
            this.txtUserName.Enabled = false;
            this.txtUserName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtUserName.Location = new System.Drawing.Point(317, 120);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(168, 20);
            this.txtUserName.TabIndex = 2;
            this.txtUserName.Text = "txtUserName";
            // 
            // lblUsername
            // 
            this.lblUsername.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUsername.Location = new System.Drawing.Point(61, 120);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(248, 23);
            this.lblUsername.TabIndex = 16;
            this.lblUsername.Text = "lblUsername";
            // 
            // lblPassword
            // 
            this.lblPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPassword.Location = new System.Drawing.Point(61, 152);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(248, 23);
            this.lblPassword.TabIndex = 15;
            this.lblPassword.Text = "lblPassword";
            // 
            // txtAPN
            // 
            this.txtAPN.Enabled = false;
            this.txtAPN.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtAPN.Location = new System.Drawing.Point(317, 88);
            this.txtAPN.Name = "txtAPN";
            this.txtAPN.Size = new System.Drawing.Size(168, 20);
            this.txtAPN.TabIndex = 1;
            this.txtAPN.Text = "txtAPN";
            // 
            // lblAPN
            // 
            this.lblAPN.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAPN.Location = new System.Drawing.Point(61, 88);
            this.lblAPN.Name = "lblAPN";
            this.lblAPN.Size = new System.Drawing.Size(248, 23);
            this.lblAPN.TabIndex = 22;
            this.lblAPN.Text = "lblAPN";
            // 
            // txtDNS1
            // 
            this.txtDNS1.Enabled = false;
            this.txtDNS1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDNS1.Location = new System.Drawing.Point(317, 184);
            this.txtDNS1.Name = "txtDNS1";
            this.txtDNS1.Size = new System.Drawing.Size(168, 20);
            this.txtDNS1.TabIndex = 4;
            this.txtDNS1.Text = "txtDNS1";
            // 
            // lblDNS1
            // 
            this.lblDNS1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDNS1.Location = new System.Drawing.Point(61, 184);
            this.lblDNS1.Name = "lblDNS1";
            this.lblDNS1.Size = new System.Drawing.Size(248, 23);
            this.lblDNS1.TabIndex = 24;
            this.lblDNS1.Text = "lblDNS1";
            // 
            // lblAuthType
            // 
            this.lblAuthType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAuthType.Location = new System.Drawing.Point(61, 215);
            this.lblAuthType.Name = "lblAuthType";
            this.lblAuthType.Size = new System.Drawing.Size(248, 23);
            this.lblAuthType.TabIndex = 25;
            this.lblAuthType.Text = "lblAuthType";
            // 
            // listAuthTypes
            // 
            this.listAuthTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listAuthTypes.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listAuthTypes.Location = new System.Drawing.Point(318, 217);
            this.listAuthTypes.Name = "listAuthTypes";
            this.listAuthTypes.Size = new System.Drawing.Size(168, 21);
            this.listAuthTypes.TabIndex = 26;
            // 
            // rbDefaultSettings
            // 
            this.rbDefaultSettings.AutoSize = true;
            this.rbDefaultSettings.Location = new System.Drawing.Point(36, 29);
            this.rbDefaultSettings.Name = "rbDefaultSettings";
            this.rbDefaultSettings.Size = new System.Drawing.Size(106, 17);
            this.rbDefaultSettings.TabIndex = 27;
            this.rbDefaultSettings.TabStop = true;
            this.rbDefaultSettings.Text = "rbDefaultSettings";
            this.rbDefaultSettings.UseVisualStyleBackColor = true;
            this.rbDefaultSettings.CheckedChanged += new System.EventHandler(this.rbDefaultSettings_CheckedChanged);
            // 
            // rbCustomSettings
            // 
            this.rbCustomSettings.AutoSize = true;
            this.rbCustomSettings.Location = new System.Drawing.Point(36, 53);
            this.rbCustomSettings.Name = "rbCustomSettings";
            this.rbCustomSettings.Size = new System.Drawing.Size(107, 17);
            this.rbCustomSettings.TabIndex = 28;
            this.rbCustomSettings.TabStop = true;
            this.rbCustomSettings.Text = "rbCustomSettings";
            this.rbCustomSettings.UseVisualStyleBackColor = true;
            this.rbCustomSettings.CheckedChanged += new System.EventHandler(this.rbCustomSettings_CheckedChanged);
            // 
            // gsmConnectProperties
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(512, 374);
            this.Controls.Add(this.rbCustomSettings);
            this.Controls.Add(this.rbDefaultSettings);
            this.Controls.Add(this.listAuthTypes);
            this.Controls.Add(this.lblAuthType);
            this.Controls.Add(this.txtDNS1);
            this.Controls.Add(this.txtAPN);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblDNS1);
            this.Controls.Add(this.lblAPN);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.listRoaming);
            this.Controls.Add(this.lblRoaming);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "gsmConnectProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "gsmConnectProperties";
            this.Load += new System.EventHandler(this.gsmConnectProperties_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void gsmConnectProperties_LoadStrings()
        {
            Wantracelog.LogEntry("gsmConnectProperties_LoadStrings Entered");
            
			// If any lookup throws, the failure is logged and the remaining texts keep their
			// designer placeholder names, such as "lblDNS1".
			try
			{
				// labels
				this.Text = StringResAccess.GetString("AppTitleLong");
				lblRoaming.Text = StringResAccess.GetString("StringRoamingMode");
				lblAPN.Text = StringResAccess.GetString("ApnString");
				lblUsername.Text = StringResAccess.GetString("UsernameString");
				lblPassword.Text = StringResAccess.GetString("PasswordString");
				lblDNS1.Text = StringResAccess.GetString("DNSString1");
				lblAuthType.Text = StringResAccess.GetString("IDS_AUTHENTICATION_METHOD");

				// buttons
				buttonOK.Text = StringResAccess.GetString("IDS_WC_SIMSTATUS_OK");
				buttonCancel.Text = StringResAccess.GetString("CancelString");
                rbCustomSettings.Text = StringResAccess.GetString("IDS_USE_CUSTOM_SETTINGS");
                rbDefaultSettings.Text = StringResAccess.GetString("IDS_USE_DEFAULT_SETTINGS");
			}
			catch (Exception e)
			{
				Wantracelog.LogEntry("gsmConnectProperties_LoadStrings ***Exception***" + e.Message);
			}

            Wantracelog.LogEntry("gsmConnectProperties_LoadStrings Exited");
        }

        private void gsmConnectProperties_Load(object sender, System.EventArgs e)
        {
            Wantracelog.LogEntry("gsmConnectProperties_Load Entered");
            
			try
			{
				String strRoaming;
				
				strRoaming = StringResAccess.GetString("HomeOnlyString");
				
                listRoaming.Items.Add(strRoaming);
				
				strRoaming = StringResAccess.GetString("IDS_WC_Roaming");
				
                listRoaming.Items.Add(strRoaming);
				
				// Index 0 is the first item added, the home-only string.
				listRoaming.SelectedIndex = 0;	//RoamingModeType.GSM_ROAMING_HOME_ONLY
                
                // populate the Authentication Methods combo box
                strRoaming =  StringResAccess.GetString("IDS_AUTH_NONE");
                listAuthTypes.Items.Add(strRoaming);
                strRoaming = StringResAccess.GetString("IDS_AUTH_PAP");
                listAuthTypes.Items.Add(strRoaming);
                strRoaming = StringResAccess.GetString("IDS_AUTH_CHAP");
                listAuthTypes.Items.Add(strRoaming);
                strRoaming = StringResAccess.GetString("IDS_AUTH_PAP_CHAP");
                listAuthTypes.Items.Add(strRoaming);
                // Load adds exactly four items, so m_AuthMode must be 0 to 3. A value such as 4
                // makes this assignment throw, and the catch below then skips the string loading,
                // radio selection and UpdateControls.
                listAuthTypes.SelectedIndex = m_AuthMode;

                // load strings
				gsmConnectProperties_LoadStrings();

                // Checking a button raises its CheckedChanged event, whose handler writes the same
                // flag value back and calls UpdateControls.
                if (m_UseCustomProperties == true)
                {
                    rbCustomSettings.Checked = true;
                }
                else
                {
                    rbDefaultSettings.Checked = true;
                }            
                
                // Applies the flag to the field states directly, independent of which handler ran
                // above.
                UpdateControls();
            }
			catch (Exception f)
			{
				Wantracelog.LogEntry("gsmConnectProperties_Load ***Exception***" + f.Message);
			}

            Wantracelog.LogEntry("gsmConnectProperties_Load Exited");
        }

        /// <summary>
        /// Enables the four text boxes but leaves listAuthTypes and m_UseCustomProperties
        /// unchanged, so the next UpdateControls call resets them to the flag.
        /// </summary>
        private void linkModify_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            txtAPN.Enabled = true;
            txtUserName.Enabled = true;
            txtPassword.Enabled = true;
            txtDNS1.Enabled = true;
        }

        /// <summary>
        /// Neither handler checks whether its sender became checked or unchecked. During a switch
        /// both handlers fire, and the flag keeps the value written by whichever ran last.
        /// </summary>
        private void rbDefaultSettings_CheckedChanged(object sender, System.EventArgs e)
        {
            m_UseCustomProperties = false;
            UpdateControls();
        }

        private void rbCustomSettings_CheckedChanged(object sender, System.EventArgs e)
        {
            m_UseCustomProperties = true;
            UpdateControls();
        }
        /// <summary>
        /// Ties the enabled state of the five editable controls to the flag. Disabled fields keep
        /// their text, so the properties still return the values the caller set.
        /// </summary>
        private void UpdateControls()
        {
            txtAPN.Enabled = m_UseCustomProperties;
            txtUserName.Enabled = m_UseCustomProperties;
            txtPassword.Enabled = m_UseCustomProperties;
            txtDNS1.Enabled = m_UseCustomProperties;
            listAuthTypes.Enabled = m_UseCustomProperties;  
        }

	}
}
