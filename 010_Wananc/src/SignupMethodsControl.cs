using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using System.Threading;

using DetectWanInterface;
using Wananc;

namespace Wananc
{
	/// <summary>
	/// Lists up to three activation methods in the positions the configuration assigns. The m_
	/// arrays below are indexed by position minus one.
	/// </summary>
	public class SignupMethodsControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnSignupNow;
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.LinkLabel linkInternet;
		public System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.Label lblInternet;
		public System.Windows.Forms.Label lblButton;
		private System.Windows.Forms.PictureBox bullet1;
		private System.Windows.Forms.PictureBox bullet2;
		private System.Windows.Forms.PictureBox bullet3;

		// The table for bullets and labels is to accommodate the scaling of the form
		// for DPI other than 96.
		public enum SIGNUP_METHODS {NONE, PHONE, INTERNET, BUTTON};
		/// <summary>
		/// Slots that no method claims stay NONE and unavailable, and layout skips them.
		/// </summary>
		private SIGNUP_METHODS [] m_Methods = new SIGNUP_METHODS[3];
		private Label [] m_Labels = new Label[3];
		private PictureBox []m_Bullets = new PictureBox[3];
		private bool []m_MethodAvail = new bool[3];

		// Some OEM may want the OEM unique plugin to be launched in addition to 
		// the BIG browser when signup now clicked.
		public const string DALRADEX_PLUGIN_SIERRA_ARGS = "-t \"Sierra Wireless MC5725 Modem Device\" -w \"C:\\Program Files\\Dalradex Wireless\\Self Activation\\WMCSWI.dll\"";
		public const string DALRADEX_PLUGIN_QUALCOM_ARGS = "-t \"Qualcomm HS-USB Modem 9202\" -w \"C:\\Program Files\\Dalradex Wireless\\Self Activation\\WMCQU2.dll\"";
		private string m_sSignupNowParameters = "";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private DetectWanInterface.DetectWanIF m_WanInterface;
		private MainForm m_mainForm;
		private ResourceManager m_rmImages;
		private SPxmlData m_Wanspd;

		public string SignupNowParmaters
		{
			get {return m_sSignupNowParameters;}
		}


		public SignupMethodsControl(ResourceManager rmImages, SPxmlData spd, DetectWanInterface.DetectWanIF WanInterface, MainForm mForm)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			 m_WanInterface = WanInterface;
			m_mainForm=mForm;

			m_rmImages = rmImages;
			m_Wanspd = spd;

			// This must follow InitializeComponent, because the bullet fields are null before it.
			m_Bullets[0] = bullet1;
			m_Bullets[1] = bullet2;
			m_Bullets[2] = bullet3;
		}

		public bool AddSignupMethods()
		{
			string method = "AddSignupMethods: ";
			Wantracelog.LogEntry(method + "Entered");
			bool retVal=false;


			// When associations are identical, then, one or both of the methods
			// will not be associated. Call it right brain logic to escape double
			// errors.
			int def_assoc=0;
			int internet_assoc=0;
			int button_assoc=0;
			string []sLabelText = new string[3];
			try
			{
				//  Activation
				// Important!! For Internet and Button, there could be one more location
				// info e.g. m_Wanspd.link_loc_rh. However, there is no point to listen to,
				// because, at either location, the info should be same. This is special case
				// arrangement, exceptional to the norm. Remember the SPxml being flat.
				if((m_Wanspd.ActivateLinkAssociation != null) && (m_Wanspd.ActivateLinkAssociation.Length > 0))
				{
					// A non-numeric value throws here and the catch below returns false before
					// anything is laid out.
					internet_assoc = Convert.ToInt32(m_Wanspd.ActivateLinkAssociation);
				}
				if((m_Wanspd.ActivateButtonAssociation != null) && (m_Wanspd.ActivateButtonAssociation.Length > 0))
				{
					button_assoc = Convert.ToInt32(m_Wanspd.ActivateButtonAssociation);
				}
				
				// Picks the first position from 1 to 3 that neither the link nor the button
				// claims. With both unset it is 1, and with link 1 and button 2 it is 3.
				for(int i=1; i<4; i++)
				{
					if((i != internet_assoc) && (i != button_assoc))
					{
						def_assoc = i;
						break;
					}
				}

				// Replace \n with dotnet enviroment representation.
				sLabelText[0] = m_Wanspd.ActivateMethodText1.Replace ("\\n", Environment.NewLine);
				// A literal backslash-n in the configuration text becomes a real line break.
				sLabelText[1] = m_Wanspd.ActivateMethodText2.Replace ("\\n", Environment.NewLine);
				sLabelText[2] = m_Wanspd.ActivateMethodText3.Replace ("\\n", Environment.NewLine);

				
				// Print the header, e.g. to activate this device
				this.SetHeaderString(m_Wanspd.ActivateIntroText);
			
				// Text N goes with whichever method sits at position N. A position outside 1 to 3
				// matches nothing, so that method stays hidden.
				for(int i=1; i<4; i++)
				{
					// Check if any default to association...
					if(def_assoc == i)
					{
						this.SetPhoneLabelString(sLabelText[i-1], i);
					}
					// Set internet now
					if(internet_assoc == i)
					{
						this.SetInternetLabelString(sLabelText[i-1], i);
						this.SetActivateInternetWebsiteText(m_Wanspd.ActivateLinkText);
						this.SetActivateInternetWebsiteTarget(m_Wanspd.ActivateLinkTarget);

					}
					// Set signup now button
					if(button_assoc == i)
					{
						this.SetButtonLabelString(sLabelText[i-1], i);
					}

				} // of for

				Resize_Panel();
				
				retVal = true;
			}
			catch(Exception e)
			{
				Wantracelog.LogEntry(method + "***Exception: " + e.Message);
			}

			Wantracelog.LogEntry(method + "Exited");
			return retVal;
		}

		/// <summary>
		/// Enables or disables the SignupNow button.
		/// </summary>
		/// <param name="enabled">Enable or disable the button</param>
		public void EnableSignupButton(bool enabled)
		{
		} 

		/// <summary>
		/// Controls the text displayed in the header. 
		/// The header is the title bar for SignupMethodsControl,
		/// which is the blue bar at the top.
		/// </summary>
		/// <param name="s">String value to display in the header</param>
        public void SetHeaderString(String s)
		{
			lblHeader.Text = s;
		} 

		/// <summary> 
		/// Controls the text displayed in the activate by phone sign up method text box.
		/// </summary>
		/// <param name="s">String value to display in the text box</param>
        public void SetPhoneLabelString(String s, int position)
		{
			lblPhone.Text = s;
			lblPhone.Visible = true;

			// position must be 1 to 3, or this throws before the bullet is shown.
			m_Methods[position-1] = SIGNUP_METHODS.PHONE;
			m_Labels[position-1] = lblPhone;
			m_Bullets[position-1].Visible = true;
			m_MethodAvail[position-1] = true;
		}

		/// <summary> 
		/// Controls the text displayed in the activate by Internet sign up method text box.
		/// </summary>
		/// <param name="s">String value to display in the text box</param>
        public void SetInternetLabelString(String s, int position)
		{
			lblInternet.Text = s;
			lblInternet.Visible = true;
			linkInternet.Visible = true;

			m_Methods[position-1] = SIGNUP_METHODS.INTERNET;
            m_Labels[position-1] = lblInternet;
			m_Bullets[position-1].Visible = true;
			m_MethodAvail[position-1] = true;

			// The tab order follows the display position.
			linkInternet.TabIndex = position;

		}

		/// <summary> 
		/// Controls the text displayed in the activate by Internet website text box.
		/// </summary>
		/// <param name="s">String value to display in the text box</param>
        public void SetActivateInternetWebsiteText(String s)
		{
			linkInternet.Text = s;
		}

		/// <summary> 
		/// Controls the URL of the link label.  This value must be a valid URL
		/// to the OEM activation link.
		/// </summary>
		/// <param name="s">String value to display in the text box</param>
		public void SetActivateInternetWebsiteTarget(String s)
		{
			linkInternet.Tag = s;
		}
		
		/// <summary> 
		/// Controls the text displayed in the activate by button sign up method text box.
		/// </summary>
		/// <param name="s">String value to display in the text box</param>
        public void SetButtonLabelString(String s, int position)
		{
			lblButton.Text = s;
			lblButton.Visible = true;

			m_Methods[position-1] = SIGNUP_METHODS.BUTTON;
			m_Labels[position-1] = lblButton;
			m_Bullets[position-1].Visible = true;
			m_MethodAvail[position-1] = true;
			btnSignupNow.TabIndex = position;

		}

		/// <summary> 
		/// Controls the text displayed on the sign up now button.
		/// </summary>
		/// <param name="s">String value to display in the button</param>
        public void SetActivateButtonText(String s)
		{
			btnSignupNow.Text = s;		
		}

		/// <summary>
		/// Sets the URL of the activation method button
		/// </summary>
		/// <param name="s">String value for the URL to launch when the button is clicked</param>
		public void SetActivateButtonTarget(String s)
		{
			btnSignupNow.Tag = s;
		}

		public void Resize_Panel()
		{
			Wantracelog.LogEntry("SignupmethodsControl Resize_Panel Entered");
		
			try
			{
				// DPI Greater or less than normal, scale the panel
				if(Wananc_common.DPI != 96)
				{
					// Each call scales the current width again, so calling this twice compounds. A
					// ratio of 1.25 turns 577 into 721, truncating 721.25.
					Width = (int)((float)Width * Wananc_common.DPI_Ratio);
				}
		
				// Based upon the label and the button AV, compute the new location of the bullet_x
				for(int i=0; i<3; i++)
				{
					//If previous item exists, relocate this one first
					if((i>0) && (m_MethodAvail[i-1]))
					{
						// Bullet i sits 5 px below the bottom of the previous label. With label 1
						// at Y 24 and 34 px high, bullet 2 goes to Y 63. The previous label must
						// already be placed, so this runs inside the same pass.
						m_Bullets[i].Location = new Point(m_Bullets[i-1].Location.X, 
										m_Labels[i-1].Location.Y + m_Labels[i-1].Size.Height + 5);
					}


					switch (m_Methods[i])
					{
					
						case SIGNUP_METHODS.PHONE:
							// Location
							lblPhone.Location = new Point(m_Bullets[i].Location.X+10, m_Bullets[i].Location.Y-3);
							break;

						case SIGNUP_METHODS.INTERNET:
							// Location
							lblInternet.Location = new Point(m_Bullets[i].Location.X + 10, m_Bullets[i].Location.Y-3);
							// The link follows the label directly. lblInternet is AutoSize, so its
							// width tracks its text.
							linkInternet.Location = new Point((lblInternet.Location.X + lblInternet.Size.Width), 
												lblInternet.Location.Y);
							break;

						case SIGNUP_METHODS.BUTTON:
							// Location
							lblButton.Location = new Point(m_Bullets[i].Location.X + 10, m_Bullets[i].Location.Y-3);
							// The button is right-aligned to the width already scaled above.
							btnSignupNow.Location = new Point((this.Size.Width - btnSignupNow.Size.Width), 
												lblButton.Location.Y -1);
							break;
						
						case SIGNUP_METHODS.NONE:
						default:
							break;
					}

				} 



				// Resize the actual panel
				if(bullet3.Visible)
				{
					if(m_Methods[2] == SIGNUP_METHODS.PHONE)
					{
						this.Size = new Size(this.Size.Width, (lblPhone.Location.Y + lblPhone.Size.Height + 5) );

					}
					else if(m_Methods[2] == SIGNUP_METHODS.INTERNET)
					{
						this.Size = new Size(this.Size.Width, (lblInternet.Location.Y + lblInternet.Size.Height + 5) );
					}
					else
					{
						this.Size = new Size(this.Size.Width, (lblButton.Location.Y + lblButton.Size.Height + 5) );
					}
				}
				else if(bullet2.Visible)
				{
					if(m_Methods[1] == SIGNUP_METHODS.PHONE)
					{
						this.Size = new Size(this.Size.Width, (lblPhone.Location.Y + lblPhone.Size.Height + 5) );

					}
					else if(m_Methods[1] == SIGNUP_METHODS.INTERNET)
					{
						this.Size = new Size(this.Size.Width, (lblInternet.Location.Y + lblInternet.Size.Height + 5) );
					}
					else
					{
						this.Size = new Size(this.Size.Width, (lblButton.Location.Y + lblButton.Size.Height + 5) );
					}

				}
				else
				{
					if(m_Methods[0] == SIGNUP_METHODS.PHONE)
					{
						this.Size = new Size(this.Size.Width, (lblPhone.Location.Y + lblPhone.Size.Height + 5) );

					}
					else if(m_Methods[0] == SIGNUP_METHODS.INTERNET)
					{
						this.Size = new Size(this.Size.Width, (lblInternet.Location.Y + lblInternet.Size.Height + 5) );
					}
					else
					{
						this.Size = new Size(this.Size.Width, (lblButton.Location.Y + lblButton.Size.Height + 5) );
					}

				}

			}
			catch(Exception e)
			{
				Wantracelog.LogEntry("SignupmethodsControl Resize_Panel ***Exception***" + e.Message);
			}

			Wantracelog.LogEntry("SignupmethodsControl Resize_Panel Exited");					
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSignupNow = new System.Windows.Forms.Button();
			this.lblHeader = new System.Windows.Forms.Label();
			this.lblPhone = new System.Windows.Forms.Label();
			this.lblInternet = new System.Windows.Forms.Label();
			this.linkInternet = new System.Windows.Forms.LinkLabel();
			this.lblButton = new System.Windows.Forms.Label();
			this.bullet1 = new System.Windows.Forms.PictureBox();
			this.bullet2 = new System.Windows.Forms.PictureBox();
			this.bullet3 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.bullet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bullet2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bullet3)).BeginInit();
			this.SuspendLayout();
			// 
			// btnSignupNow
			// 
			this.btnSignupNow.Enabled = false;
			this.btnSignupNow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSignupNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSignupNow.Location = new System.Drawing.Point(279, 65);
			this.btnSignupNow.Name = "btnSignupNow";
			this.btnSignupNow.Size = new System.Drawing.Size(168, 24);
			this.btnSignupNow.TabIndex = 1;
			this.btnSignupNow.Text = "btnSignupNow";
			this.btnSignupNow.Visible = false;
			this.btnSignupNow.Click += new System.EventHandler(this.btnSignupNow_Click);
			// 
			// lblHeader
			// 
			this.lblHeader.AutoSize = true;
			this.lblHeader.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblHeader.Location = new System.Drawing.Point(3, 0);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(52, 13);
			this.lblHeader.TabIndex = 1;
			this.lblHeader.Text = "lblHeader";
			// 
			// lblPhone
			// 
			this.lblPhone.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblPhone.Location = new System.Drawing.Point(27, 23);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(546, 34);
			this.lblPhone.TabIndex = 2;
			this.lblPhone.Text = "lblPhone";
			this.lblPhone.Visible = false;
			// 
			// lblInternet
			// 
			this.lblInternet.AutoSize = true;
			this.lblInternet.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblInternet.Location = new System.Drawing.Point(27, 60);
			this.lblInternet.Name = "lblInternet";
			this.lblInternet.Size = new System.Drawing.Size(53, 13);
			this.lblInternet.TabIndex = 3;
			this.lblInternet.Text = "lblInternet";
			this.lblInternet.Visible = false;
			// 
			// linkInternet
			// 
			this.linkInternet.AutoSize = true;
			this.linkInternet.Location = new System.Drawing.Point(107, 60);
			this.linkInternet.Name = "linkInternet";
			this.linkInternet.Size = new System.Drawing.Size(59, 13);
			this.linkInternet.TabIndex = 0;
			this.linkInternet.TabStop = true;
			this.linkInternet.Text = "linkInternet";
			this.linkInternet.Visible = false;
			this.linkInternet.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkInternet_LinkClicked);
			// 
			// lblButton
			// 
			this.lblButton.AutoSize = true;
			this.lblButton.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblButton.Location = new System.Drawing.Point(27, 81);
			this.lblButton.Name = "lblButton";
			this.lblButton.Size = new System.Drawing.Size(48, 13);
			this.lblButton.TabIndex = 5;
			this.lblButton.Text = "lblButton";
			this.lblButton.Visible = false;
			// 
			// bullet1
			// 
			this.bullet1.Location = new System.Drawing.Point(17, 27);
			this.bullet1.Name = "bullet1";
			this.bullet1.Size = new System.Drawing.Size(8, 8);
			this.bullet1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.bullet1.TabIndex = 6;
			this.bullet1.TabStop = false;
			this.bullet1.Visible = false;
			// 
			// bullet2
			// 
			this.bullet2.Location = new System.Drawing.Point(17, 63);
			this.bullet2.Name = "bullet2";
			this.bullet2.Size = new System.Drawing.Size(8, 8);
			this.bullet2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.bullet2.TabIndex = 7;
			this.bullet2.TabStop = false;
			this.bullet2.Visible = false;
			// 
			// bullet3
			// 
			this.bullet3.Location = new System.Drawing.Point(17, 84);
			this.bullet3.Name = "bullet3";
			this.bullet3.Size = new System.Drawing.Size(8, 8);
			this.bullet3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.bullet3.TabIndex = 8;
			this.bullet3.TabStop = false;
			this.bullet3.Visible = false;
			// 
			// SignupMethodsControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.bullet3);
			this.Controls.Add(this.bullet2);
			this.Controls.Add(this.bullet1);
			this.Controls.Add(this.lblButton);
			this.Controls.Add(this.linkInternet);
			this.Controls.Add(this.lblInternet);
			this.Controls.Add(this.lblPhone);
			this.Controls.Add(this.lblHeader);
			this.Controls.Add(this.btnSignupNow);
			this.Name = "SignupMethodsControl";
			this.Size = new System.Drawing.Size(577, 113);
			this.Load += new System.EventHandler(this.SignupMethodsControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.bullet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bullet2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bullet3)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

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
			base.Dispose(disposing);
		}

		private void SignupMethodsControl_LoadStrings()
		{
			Wantracelog.LogEntry("SignupmethodsControl SignupMethodsControl_LoadStrings Entered");
			try
			{			
				// these strings come from the Wananc dll.  May come from non-volatile
				// memory at a later release.
				this.btnSignupNow.Text = StringResAccess.GetString("SignUpNowString");
				lblPhone.Text = "";
				lblInternet.Text = "";
				lblButton.Text = "";
				linkInternet.Text = "";
				// Stays unassigned if the carrier check below fails, and then the hardware
				// comparison does not match.
				DetectWanInterface.WanHardwareId hwID = DetectWanInterface.WanHardwareId.VMAL_UNASSIGNED_HARDWARE_ID ;
				// SPxml data hasn't been read, thus can't read Carrier ID from XML
				if(Wananc_common.GetCarrierID(m_WanInterface) == DetectWanInterface.CARRIER_ID.CARRIER_ID_DALRADEX)
				{
					// To determine Qualcomm or Sierra Wireless and if Sierra Wireless, don't do any args
					m_WanInterface.DWIFWcGetHwID(out hwID);
					// For this carrier, only this hardware gets plugin arguments. Anything else
					// leaves the parameters empty.
					if(hwID == WanHardwareId.VMAL_QUALCOMM_ULTIMATE_USB_CDMA_DIVERSITY_2_WATT_HARDWARE_ID)
						m_sSignupNowParameters = DALRADEX_PLUGIN_QUALCOM_ARGS;
				}
				else
				{
					// Carrier supporting launching SignupNow button argument.
					m_sSignupNowParameters = m_Wanspd.ActivateButtonParameters.ToString();
				}
			}
			catch(Exception e)
			{
				Wantracelog.LogEntry("SignupmethodsControl SignupMethodsControl_LoadStrings ***Exception***" + e.Message);
			}
			Wantracelog.LogEntry("SignupmethodsControl SignupMethodsControl_LoadStrings Exited");
		}

		private void SignupMethodsControl_Load(object sender, System.EventArgs e)
		{
			Wantracelog.LogEntry("SignupmethodsControl SignupMethodsControl_Load Entered");
			try
			{
				// Must run before AddSignupMethods, because it blanks the label texts that
				// AddSignupMethods then fills.
				SignupMethodsControl_LoadStrings();
				bullet1.Image =  (System.Drawing.Image)m_rmImages.GetObject("GreenRectangle");
				// All three bullets share one image instance.
				bullet2.Image = bullet1.Image;
				bullet3.Image = bullet1.Image;

				// Control's Backcolor
				this.BackColor = Wananc_common.GetBackgroundSolidColor();

				AddSignupMethods();
			}
			catch(Exception err)
			{
				Wantracelog.LogEntry("SignupmethodsControl SignupMethodsControl_Load ***Exception***" + err.Message);
			}
			Wantracelog.LogEntry("SignupmethodsControl SignupMethodsControl_Load Exited");
		}

		private void linkInternet_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Wantracelog.LogEntry("SignupmethodsControl linkInternet_LinkClicked Entered");
			try
			{
				// If no target was ever set, Tag is null and the exception is only logged.
				Wananc_common.LaunchWebSite(linkInternet.Tag.ToString());
			}
			catch(Exception err)
			{
				Wantracelog.LogEntry("SignupmethodsControl linkInternet_LinkClicked ***Exception***" + err.Message);
			}
			Wantracelog.LogEntry("SignupmethodsControl linkInternet_LinkClicked Exited");
		}

		private void btnSignupNow_Click(object sender, System.EventArgs e)
		{
			Wantracelog.LogEntry("SignupmethodsControl btnSignupNow_Click Entered");
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// The program launches only when a target is set. The application exits either way
				// unless an earlier step throws.
				if (btnSignupNow.Tag != null && btnSignupNow.Tag.ToString().Length > 0)
				{
					Wantracelog.LogEntry(btnSignupNow.Tag.ToString());
					Wantracelog.LogEntry(m_Wanspd.ActivateButtonParameters.ToString());
					Wantracelog.LogEntry("Calling to disable NIC mode");
					// Keep this order. The modem leaves NIC mode and is released, then there is a
					// one-second pause before the program starts.
					Wananc_common.SetNICMode(m_WanInterface, 0);
					Wananc_common.ReleaseWithRadioOn(m_WanInterface);
					Thread.Sleep(1000);
					Process.Start(btnSignupNow.Tag.ToString(), m_sSignupNowParameters);
				}

				// Terminate BigBrowser
				m_mainForm.MainForm_ExitApp();

				Cursor.Current = Cursors.Default;
			}
			catch(Exception err)
			{
				Wantracelog.LogEntry("SignupmethodsControl btnSignupNow_Click ***Exception***" + err.Message);
			}
			Wantracelog.LogEntry("SignupmethodsControl btnSignupNow_Click Exited");
		}

	}
}
