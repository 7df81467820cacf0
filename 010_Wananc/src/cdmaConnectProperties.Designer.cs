namespace Wananc
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Resources;


public class cdmaConnectProperties : System.Windows.Forms.Form
{
		private ResourceManager m_rmImages;
		private SPxmlData m_spd;
		private DetectWanInterface.WC_RoamingState m_roamingMode;
		private Pen m_BorderPen;
		private System.Windows.Forms.Label lblRoaming;
		private System.Windows.Forms.LinkLabel linkModify;
		private System.Windows.Forms.Label lblDialingNumber;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblUsername;
		private System.Windows.Forms.TextBox txtDialingNumber;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.ComboBox listRoaming;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblPanelTitle;
		private RollButton btnClose;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public cdmaConnectProperties( ResourceManager Imageres, SPxmlData spd )
		{
			InitializeComponent();
			m_rmImages = Imageres;
			m_spd = spd;
		}

		/// <summary> 
		/// SetRoamingMode
		/// </summary>
		public void SetRoamingMode( DetectWanInterface.WC_RoamingState roamingMode)
		{
			Wantracelog.LogEntry("CdmaConnectProperties SetRoamingMode Entered, Roaming Mode = " + roamingMode.ToString());
			m_roamingMode = roamingMode;
			Wantracelog.LogEntry("CdmaConnectProperties SetRoamingMode Exited");
		}

		public DetectWanInterface.WC_RoamingState GetRoamingMode()
		{
			Wantracelog.LogEntry("CdmaConnectProperties GetRoamingMode Entered");
			DetectWanInterface.WC_RoamingState roamingMode = DetectWanInterface.WC_RoamingState.WC_HOME_ONLY;

			if (listRoaming.SelectedIndex == 0) 
			{
				roamingMode = DetectWanInterface.WC_RoamingState.WC_HOME_ONLY;
			} 
			else
			{
				roamingMode = DetectWanInterface.WC_RoamingState.WC_ROAM_INTL_OK;
			}

			Wantracelog.LogEntry("CdmaConnectProperties GetRoamingMode Exited, returned " + roamingMode.ToString());
			return roamingMode;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cdmaConnectProperties));
			this.lblRoaming = new System.Windows.Forms.Label();
			this.linkModify = new System.Windows.Forms.LinkLabel();
			this.lblDialingNumber = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblUsername = new System.Windows.Forms.Label();
			this.txtDialingNumber = new System.Windows.Forms.TextBox();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.listRoaming = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblPanelTitle = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.btnClose = new RollButton();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblRoaming
			// 
			this.lblRoaming.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRoaming.Location = new System.Drawing.Point(8, 8);
			this.lblRoaming.Name = "lblRoaming";
			this.lblRoaming.Size = new System.Drawing.Size(96, 23);
			this.lblRoaming.TabIndex = 0;
			this.lblRoaming.Text = "lblRoaming";
			// 
			// linkModify
			// 
			this.linkModify.AutoSize = true;
			this.linkModify.Enabled = false;
			this.linkModify.Location = new System.Drawing.Point(24, 240);
			this.linkModify.Name = "linkModify";
			this.linkModify.Size = new System.Drawing.Size(54, 13);
			this.linkModify.TabIndex = 1;
			this.linkModify.TabStop = true;
			this.linkModify.Text = "linkModify";
			this.linkModify.Visible = false;
			this.linkModify.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkModify_LinkClicked);
			// 
			// lblDialingNumber
			// 
			this.lblDialingNumber.Location = new System.Drawing.Point(40, 280);
			this.lblDialingNumber.Name = "lblDialingNumber";
			this.lblDialingNumber.Size = new System.Drawing.Size(248, 23);
			this.lblDialingNumber.TabIndex = 2;
			this.lblDialingNumber.Text = "lblDialingNumber";
			this.lblDialingNumber.Visible = false;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(40, 344);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(248, 23);
			this.lblPassword.TabIndex = 3;
			this.lblPassword.Text = "lblPassword";
			this.lblPassword.Visible = false;
			// 
			// lblUsername
			// 
			this.lblUsername.Location = new System.Drawing.Point(40, 312);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(248, 23);
			this.lblUsername.TabIndex = 4;
			this.lblUsername.Text = "lblUsername";
			this.lblUsername.Visible = false;
			// 
			// txtDialingNumber
			// 
			this.txtDialingNumber.Enabled = false;
			this.txtDialingNumber.Location = new System.Drawing.Point(296, 280);
			this.txtDialingNumber.Name = "txtDialingNumber";
			this.txtDialingNumber.Size = new System.Drawing.Size(168, 20);
			this.txtDialingNumber.TabIndex = 6;
			this.txtDialingNumber.Text = "txtDialingNumber";
			this.txtDialingNumber.Visible = false;
			// 
			// txtUserName
			// 
			this.txtUserName.Enabled = false;
			this.txtUserName.Location = new System.Drawing.Point(296, 312);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(168, 20);
			this.txtUserName.TabIndex = 7;
			this.txtUserName.Text = "txtUserName";
			this.txtUserName.Visible = false;
			// 
			// txtPassword
			// 
			this.txtPassword.Enabled = false;
			this.txtPassword.Location = new System.Drawing.Point(296, 344);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = 'x';
			this.txtPassword.Size = new System.Drawing.Size(168, 20);
			this.txtPassword.TabIndex = 8;
			this.txtPassword.Visible = false;
			// 
			// listRoaming
			// 
			this.listRoaming.BackColor = System.Drawing.SystemColors.Window;
			this.listRoaming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listRoaming.ForeColor = System.Drawing.SystemColors.WindowText;
			this.listRoaming.Location = new System.Drawing.Point(104, 8);
			this.listRoaming.Name = "listRoaming";
			this.listRoaming.Size = new System.Drawing.Size(152, 21);
			this.listRoaming.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.listRoaming);
			this.panel1.Controls.Add(this.lblRoaming);
			this.panel1.Location = new System.Drawing.Point(8, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(280, 48);
			this.panel1.TabIndex = 9;
			// 
			// lblPanelTitle
			// 
			this.lblPanelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPanelTitle.ForeColor = System.Drawing.Color.Gainsboro;
			this.lblPanelTitle.Location = new System.Drawing.Point(48, 8);
			this.lblPanelTitle.Name = "lblPanelTitle";
			this.lblPanelTitle.Size = new System.Drawing.Size(186, 19);
			this.lblPanelTitle.TabIndex = 11;
			this.lblPanelTitle.Text = "lblPanelTitle";
			this.lblPanelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblPanelTitle.Visible = false;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(122, 101);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 13;
			this.buttonOK.Tag = "IDOK";
			this.buttonOK.Text = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 101);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 14;
			this.buttonCancel.Tag = "IDCANCEL";
			this.buttonCancel.Text = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.ForeColor = System.Drawing.Color.Silver;
			this.btnClose.Location = new System.Drawing.Point(259, 0);
			this.btnClose.Margin = new System.Windows.Forms.Padding(0);
			this.btnClose.Name = "btnClose";
			this.btnClose.RollOffImage = null;
			this.btnClose.RollOnImage = null;
			this.btnClose.Size = new System.Drawing.Size(29, 17);
			this.btnClose.TabIndex = 10;
			this.btnClose.TabStop = false;
			this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.btnClose.UseCompatibleTextRendering = true;
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Visible = false;
			this.btnClose.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// cdmaConnectProperties
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(297, 136);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.lblPanelTitle);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.txtDialingNumber);
			this.Controls.Add(this.lblUsername);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.lblDialingNumber);
			this.Controls.Add(this.linkModify);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "cdmaConnectProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "lblPanelTitle";
			this.Load += new System.EventHandler(this.cdmaConnectProperties_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CdmaConnect_Paint);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		private void linkModify_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			//Make the three text boxes editable
			txtDialingNumber.Enabled = true;
			txtUserName.Enabled = true;
			txtPassword.Enabled = true;
		}

		/// <summary>
		/// cdmaConnectProperties_LoadStrings
		/// </summary>
		private void cdmaConnectProperties_LoadStrings()
		{
			Wantracelog.LogEntry("cdmaConnectProperties_LoadStrings Entered");

			this.Text = StringResAccess.GetString("ModifyConnectionPropertiesString"); 
			lblRoaming.Text		 = StringResAccess.GetString("StringRoamingMode"); 
			linkModify.Text	     = StringResAccess.GetString("ModifyConnectionPropertiesString"); 
			lblDialingNumber.Text  = StringResAccess.GetString("DialingNumberString");
			lblUsername.Text	     = StringResAccess.GetString("UsernameString");
			lblPassword.Text	     = StringResAccess.GetString("PasswordString");
			buttonOK.Text		     = StringResAccess.GetString("IDS_WC_SIMSTATUS_OK");
			buttonCancel.Text      = StringResAccess.GetString("CancelString");
			txtDialingNumber.Text  = m_spd.CdmaConnectStr;
			txtUserName.Text       = "";
			txtPassword.Text       = "";
			Wantracelog.LogEntry("cdmaConnectProperties_LoadStrings Exited");
		}

		/// <summary>
		/// cdmaConnectProperties_Load
		/// </summary>
		private void cdmaConnectProperties_Load(object sender, System.EventArgs e)
		{
			Wantracelog.LogEntry("cdmaConnectProperties_Load Entered");
			String str = StringResAccess.GetString("HomeOnlyString"); 
			listRoaming.Items.Add(str);
			
			str = StringResAccess.GetString("IDS_WC_Roaming"); 
			listRoaming.Items.Add(str);
			
			m_BorderPen = new Pen(SystemColors.Window, 1);

			cdmaConnectProperties_LoadStrings();
      
			//Select the roaming option
			if (m_roamingMode == DetectWanInterface.WC_RoamingState.WC_HOME_ONLY)
			{
				listRoaming.SelectedIndex = 0;
			}
			else
			{
				listRoaming.SelectedIndex = 1;
			}
			btnClose.Image = 	  (Image)m_rmImages.GetObject("Close"); 
			btnClose.RollOnImage= (Image)m_rmImages.GetObject("CloseRollOn"); 

			Wantracelog.LogEntry("cdmaConnectProperties_Load Exited");
	}

	private void CdmaConnect_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
	{
		Rectangle r = new Rectangle(0, 0, (Size.Width - 1), (Size.Height - 1));

		e.Graphics.DrawRectangle(m_BorderPen, r);
	}

	/// <summary>
    /// buttonOK_Click
	/// </summary>
	private void buttonOK_Click(object sender, System.EventArgs e)
	{
		this.DialogResult = DialogResult.OK;
		Close();
	}

	/// <summary>
    /// buttonCancel_Click
	/// </summary>
	private void buttonCancel_Click(object sender, System.EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
		Close();
	}
} // end class cdmaConnectProperties

// ActivationProgressDialog

public class ActivationProgressDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Timer m_Timer;

		private DetectWanInterface.DetectWanIF m_WanInterface;

		private bool m_ProvisioningComplete;

		private int m_SessionState;

		private int m_FailureReason;

		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.RichTextBox lblInfo;
		private System.Windows.Forms.RichTextBox lblState;
		private System.Windows.Forms.RichTextBox lblError;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.PictureBox iconError;

		public ActivationProgressDialog(DetectWanInterface.DetectWanIF WanInterface)
		{
			string fcn = "ActivationProgressDialog.Constructor: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			InitializeComponent();

			try
			{
				ProcessSystemColorsChanged();
				Microsoft.Win32.SystemEvents.UserPreferenceChanged += this.SystemEvents_UserPreferenceChanged;

				iconError.Image = SystemIcons.Error.ToBitmap();

				this.Text        = StringResAccess.GetString("AppTitleLong");
				lblInfo.Text	 = StringResAccess.GetString("IDS_FINISHING_ACTIVATION");
				button1.Text	 = StringResAccess.GetString("CancelString");

				m_WanInterface   = WanInterface;
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message); 
			}

			Wantracelog.LogEntry(fcn + "Exited"); 
		}

		private void DisplayError(String ErrorText)
		{
			string fcn = "ActivationProgressDialog.DisplayError: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			try
			{
				SetLabelText(lblError, ErrorText);
				lblError.Visible = true;
				iconError.Visible = true;
				StopProgressBar(0);
				StopTimer();
				button1.Text = StringResAccess.GetString("CloseString");
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message); 
			}

			Wantracelog.LogEntry(fcn + "Exited"); 
		}

		private void StopProgressBar(int finalValue)
		{
			string fcn = "ActivationProgressDialog.StopProgressBar: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			try
			{
				progressBar1.Style = ProgressBarStyle.Continuous;
				progressBar1.Value = finalValue;
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message); 
			}

			Wantracelog.LogEntry(fcn + "Exited"); 
		}

		private void StopTimer()
		{
			string fcn = "ActivationProgressDialog.StopTimer: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			m_Timer.Stop();

			Wantracelog.LogEntry(fcn + "Exited"); 
		}

		private void SetStateMessage(String text)
		{
			string fcn = "ActivationProgressDialog.SetStateMessage: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			SetLabelText(lblState, text);

			Wantracelog.LogEntry(fcn + "Exited"); 
		}

		private void SetLabelText(RichTextBox labelId, String sText)
		{
			string fcn = "ActivationProgressDialog.SetLabelText: ";  
			Wantracelog.LogEntry(fcn + "Entered"); 

			labelId.Text = sText;

			Wantracelog.LogEntry(fcn + "Exited"); 
		}

		private string SessionStateToString()
		{
			string fcn = "ActivationProgressDialog.SessionStateToString: ";  
			Wantracelog.LogEntry(fcn + "Entered"); 

			String szState = "";

			try
			{
				switch(m_SessionState)
				{
					case 0x00:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_00");
					  break;
					case 0x01:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_01");
					  break;
					case 0x02:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_02");
					  break;
					case 0x03:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_03");
					  break;
					case 0x04:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_04");
					  break;
					case 0x05:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_05");
					  break;
					case 0x06:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_06");
					  break;
					case 0x07:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_07");
					  break;
					case 0x08:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_08");
					  break;
					case 0x09:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_09");
					  break;
					case 0x0A:
					  szState = StringResAccess.GetString("IDS_PROVISION_STATE_0A");
					  break;
				}
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message);
			}

			Wantracelog.LogEntry(fcn + "Exited: Session state = " + szState); 
			return szState;
		}

		private string FailureReasonToString()
		{
			string fcn = "ActivationProgressDialog.FailureReasonToString: ";  

			String szReason = "";
			System.Text.StringBuilder sbReason = new System.Text.StringBuilder(StringResAccess.GetString("IDS_SPRINT_ERROR"));
			
			sbReason.Append(Environment.NewLine);
			
			sbReason.Append(StringResAccess.GetString("IDS_ERROR"));
			sbReason.Append(" (");

			try
			{
				switch(m_FailureReason)
				{
					case 0x01:
						sbReason.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_01"));
						break;
					case 0x02:
						sbReason.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_02"));
						break;
					case 0x03:
						sbReason.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_03"));
						break;
					case 0x04:
						sbReason.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_04"));
						break;
					case 0x05:
						sbReason.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_05"));
						break;
					default:
						sbReason.Append(StringResAccess.GetString("IDS_ERROR_CODE"));
						sbReason.Append(m_FailureReason);
						break;
				}
				sbReason.Append(")");
				szReason = sbReason.ToString();	
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message);
			}

			return szReason;
		}

		private bool UpdateProvisioningStatus()
		{
			string fcn = "ActivationProgressDialog.UpdateProvisioningStatus: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			bool complete = false;

			try
			{
				DetectWanInterface.WanReturnCode retcode = DetectWanInterface.WanReturnCode.WRC_NO_ERROR;

				retcode = Wananc_common.GetProvisioningStatus(m_WanInterface, out m_SessionState, out m_FailureReason);

				SetStateMessage(SessionStateToString());

				if (retcode != DetectWanInterface.WanReturnCode.WRC_NO_ERROR)
				{
					m_FailureReason = (int) 1012;
					DisplayError(FailureReasonToString());
					complete = true;
				}
				else
				{
					complete = ((m_SessionState == 0)
								|| (m_SessionState == 1)
								|| (m_SessionState == 2));

					if (m_SessionState == 2)
					{
						DisplayError(FailureReasonToString());
					}
				}
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message);
			}

			Wantracelog.LogEntry(fcn + "Exited"); 

			return complete;
		}

		private void ProcessSystemColorsChanged() 
		{
			string fcn = "ActivationProgressDialog.ProcessSystemColorsChanged: ";
			Wantracelog.LogEntry(fcn + "Entered");

			lblError.ForeColor = System.Windows.Forms.SystemInformation.HighContrast ? SystemColors.WindowText : Color.Red;

			Wantracelog.LogEntry(fcn + "Exited");
		}

		private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
		{
			string fcn = "ActivationProgressDialog.SystemEvents_UserPreferenceChanged: ";
			Wantracelog.LogEntry(fcn + "Entered");
			
			ProcessSystemColorsChanged ();
			
			Wantracelog.LogEntry(fcn + "Exited");
		}

		private void ActivationProgressDialog_Load(object sender, System.EventArgs e)
		{
			string fcn = "ActivationProgressDialog.ActivationProgressDialog_Load: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			try
			{
				DetectWanInterface.WanReturnCode retcode = DetectWanInterface.WanReturnCode.WRC_NO_ERROR;

				ProcessSystemColorsChanged();

				m_Timer = new System.Windows.Forms.Timer();
				m_Timer.Interval = 1 * 1000;                   // 1*1000 millisecond = 1 second
				m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
				
				int errorcode;

				retcode = Wananc_common.ProvisionWanCard(m_WanInterface, out errorcode);

				if (retcode == DetectWanInterface.WanReturnCode.WRC_NO_ERROR)
				{
					UpdateProvisioningStatus();
					m_Timer.Start();
				}

				else
				{
					System.Text.StringBuilder sbErrcode = new System.Text.StringBuilder(StringResAccess.GetString("IDS_SPRINT_ERROR"));
					sbErrcode.Append(Environment.NewLine);
					sbErrcode.Append(StringResAccess.GetString("IDS_ERROR_CODE")); 
					sbErrcode.Append(errorcode);
					
					SetStateMessage("");
					DisplayError(sbErrcode.ToString());
				}
				lblInfo.Focus();
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message);
			}

			Wantracelog.LogEntry(fcn + "Exited"); 
		}

		private void m_Timer_Tick(object sender, System.EventArgs e)
		{
			string fcn = "ActivationProgressDialog.m_Timer_Tick: ";

			try
			{
				m_ProvisioningComplete = UpdateProvisioningStatus();
				if (m_ProvisioningComplete)
				{
					StopTimer();

					if (m_SessionState != 2)
					{
						StopProgressBar(100);
					}
	
					button1.Text = StringResAccess.GetString("CloseString");
				}
			}
			catch(Exception ex)
			{
				Wantracelog.LogEntry(fcn + "***Exception: " + ex.Message);
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			string fcn = "ActivationProgressDialog.button1_Click: "; 
			Wantracelog.LogEntry(fcn + "Entered"); 

			StopTimer();
			Close();

			Wantracelog.LogEntry(fcn + "Exited"); 
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
			this.progressBar1.Style = ProgressBarStyle.Marquee; 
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
			// ActivationProgressDialog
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
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.Name = "ActivationProgressDialog";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ActivationProgressDialog";
			this.Load += new System.EventHandler(this.ActivationProgressDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.iconError)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
