using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using DetectWanInterface;
namespace Wananc
{
      /// <summary>
      /// This is the main UserControl that will be displayed in the MainForm.
      /// It can be configure to display an icon, a message, a button and or a link with/without callbacks.
      /// </summary>
    public class ErrorPanel : UserControl
    {
        #region Constants
        private const string REG_KEY_ACC_CON_PATH = @"SOFTWARE\Evritra\Access Connections\Install";
        private const string ACC_CON_PROGRAM = @"\ACMainGUI.exe";
        #endregion

        #region Structures, Enumerations
        /// <summary>
        /// This struct will define all the messages and actions taken when a action is clicked
        /// OR when the Ok button is clicked.
        /// </summary>
        private struct ERRORTABLE
          {
              public WanReturnCode retCode;
              public Icon icon;
              public string strError;
              public string strLinkLabel;
              public string strOKButton;
              public string strCancelButton;
              public delegate void fLinkPressed(Object sender, EventArgs e);  // declare the delegate ( function ptr )
              public fLinkPressed linkPressedCallback;
              public USERCONTROLS controls;
              public Boolean bDisplayNoShow;

              public ERRORTABLE( WanReturnCode rCode, Icon ico, String sError, 
                  String sLink, String sOK, String sCancel, fLinkPressed d,
                  USERCONTROLS con, Boolean noshow)
              {
                  retCode = rCode;
                  icon = ico;
                  strError = sError;
                  strLinkLabel = sLink;
                  strOKButton = sOK;
                  strCancelButton = sCancel;
                  // The callback must not be null. Calling Invoke on a null delegate throws
                  // NullReferenceException here, before the entry is stored.
                  linkPressedCallback = new fLinkPressed(d.Invoke);
                  controls = con;
                  bDisplayNoShow = noshow;
              }          
          }

        
        /// <summary>
        /// This enum controls the various configurations of the ErrorPanel control.
        /// the action passed will decide which controls will be enabled and displayd.
        /// </summary>
        private enum USERCONTROLS
        {
            SHOW_NONE = 0,
            SHOW_LINK = 1,
            SHOW_YESNO_BUTTONS = 2,
            SHOW_OKCANCEL_BUTTONS = 3,
            SHOW_BUTTON = 4
         }
        #endregion

        #region Members

        private System.ComponentModel.IContainer components;
        private  LinkLabel lnkAction;
        private  PictureBox pctIcon;
        private Button btnOK;
        private Button btnCancel;
        private CheckBox cbNoShow;
        public TextBox lblMessage1;
        private Pen m_BorderPen;
        private Form m_Parent;
        private DetectWanInterface.DetectWanIF m_WanInterface;
        private System.Threading.Timer m_ConnectionStatusTimer;
        private AutoResetEvent m_AutoEvent = new AutoResetEvent(false);
        private USERCONTROLS m_ControlConfig = USERCONTROLS.SHOW_BUTTON;
        private System.Drawing.Size m_lblMessage1OriginalSize;
        private WanReturnCode m_retCode;
        private System.EventHandler m_ActionHandler;
        
        #endregion
        private ERRORTABLE[] m_ErrorTable = null;
        #region Override Functions
        /// <summary>
        /// This is an override function that will be invoked when our object
        /// has to cleanup resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {        

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// This function will be called by the constructor to initialize
        /// all our resources
          /// </summary>
        private void InitializeComponent()
        {
            this.lnkAction = new System.Windows.Forms.LinkLabel();
            this.pctIcon = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbNoShow = new System.Windows.Forms.CheckBox();
            this.lblMessage1 = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pctIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lnkAction
            // 
            this.lnkAction.AutoSize = true;
            this.lnkAction.Location = new System.Drawing.Point(50, 118);
            this.lnkAction.Margin = new System.Windows.Forms.Padding(5, 5, 5, 10);
            this.lnkAction.Name = "lnkAction";
            this.lnkAction.Size = new System.Drawing.Size(51, 13);
            this.lnkAction.TabIndex = 2;
            this.lnkAction.TabStop = true;
            this.lnkAction.Text = "lnkAction";
            // 
            // pctIcon
            // 
            this.pctIcon.Location = new System.Drawing.Point(13, 30);
            this.pctIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pctIcon.Name = "pctIcon";
            this.pctIcon.Size = new System.Drawing.Size(32, 32);
            this.pctIcon.TabIndex = 3;
            this.pctIcon.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnOK.Location = new System.Drawing.Point(95, 151);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Tag = "OK";
            this.btnOK.Text = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Location = new System.Drawing.Point(191, 151);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Tag = "CANCEL";
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            // 
            // cbNoShow
            // 
            this.cbNoShow.AutoSize = true;
            this.cbNoShow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbNoShow.Location = new System.Drawing.Point(13, 183);
            this.cbNoShow.Margin = new System.Windows.Forms.Padding(5);
            this.cbNoShow.Name = "cbNoShow";
            this.cbNoShow.Size = new System.Drawing.Size(79, 17);
            this.cbNoShow.TabIndex = 8;
            this.cbNoShow.Text = "cbNoShow";
            this.cbNoShow.UseVisualStyleBackColor = true;
            this.cbNoShow.Visible = false;
            // 
            // lblMessage1
            // 
            this.lblMessage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMessage1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblMessage1.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMessage1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMessage1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblMessage1.Location = new System.Drawing.Point(53, 30);
            this.lblMessage1.Margin = new System.Windows.Forms.Padding(5);
            this.lblMessage1.Multiline = true;
            this.lblMessage1.Name = "lblMessage1";
            this.lblMessage1.ReadOnly = true;
            this.lblMessage1.ShortcutsEnabled = false;
            this.lblMessage1.Size = new System.Drawing.Size(282, 82);
            this.lblMessage1.TabIndex = 3;
            this.lblMessage1.TabStop = false;
            this.lblMessage1.Text = "lblMessage1";
            // 
            // ErrorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblMessage1);
            this.Controls.Add(this.cbNoShow);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lnkAction);
            this.Controls.Add(this.pctIcon);
            this.Name = "ErrorPanel";
            this.Size = new System.Drawing.Size(377, 215);
            this.Load += new System.EventHandler(this.ErrorPanel_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ErrorPanel_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.pctIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Overrides 
        #region public functions
        /// <summary>
        /// This is the constructor for our ErrorPanel object.
        /// A DetectWanIF object must be passed to this control
        /// so that we may call the DetectWanIF functions from this
        /// class.
        /// </summary>
        public ErrorPanel(Form parent,DetectWanInterface.DetectWanIF WanInterface)
        {
            // A null parent throws here, outside the try, so the exception escapes the
            // constructor.
            Wantracelog.LogEntry("ErrorPanel Constructor Entered with parent =" + parent.ToString());
        
            // Exceptions here are only logged, so a panel can be returned with the table unfilled.
            // In that case SetErrorDisplay throws on the table's Length, and that exception is
            // caught and logged too.
            try
            {
                
                InitializeComponent();
                
                //Set our local variables
                m_Parent = parent;                
                m_WanInterface = WanInterface;

                FillErrorTable();

                // The size is captured after InitializeComponent, so it is the design size of
                // 282x82 that Load restores.
                m_lblMessage1OriginalSize = lblMessage1.Size;

            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("ErrorPanel Constructor  ***Exception*** " + ex.Message);
            }

            Wantracelog.LogEntry("ErrorPanel Constructor Exited");
        }


        /// <summary>
        /// This routine receives the return code and save it for
        /// processing by other routines.
        /// </summary>
        public void SetReturnCode(WanReturnCode retCode)
        {
            Wantracelog.LogEntry("ErrorPanel SetReturnCode Entered, retCode = " + retCode.ToString());
                     
            // SIMProblem_LinkClicked switches on this value. SetErrorDisplay also overwrites it,
            // so the later call wins.
            m_retCode = retCode;

            Wantracelog.LogEntry("ErrorPanel SetReturnCode Exited");
        }


        /// <summary>
        /// This function is called by the parent when an error occurs.
        /// This function will look up the return code passed in our ERRORTABLE
        /// structure and use the first entry that matches it.  If no entry
        /// matches, the generic failure entry is used.  We will then set up
        /// our picture control with an icon, the label control with an error
        /// message, the link label with an action, and finally set message
        /// actions for the btnOk, btnCancel buttons.
        /// </summary>
        public  void SetErrorDisplay(WanReturnCode retCode)
        {
            Wantracelog.LogEntry("SetErrorDisplay Entered");

            int temp;
            bool bFoundMatch = false;

            m_retCode = retCode;

            try
            {                                              
                //
                // Construct our pen for our error panel borde
                //
                Color c = System.Drawing.Color.FromArgb(255, 204, 0);
                // A new pen is created on every call, so the border colour and width can only be
                // changed here.
                m_BorderPen = new Pen(c, 8);

                // The search stops at the first entry whose code matches. When a code is listed
                // twice, as WC_NOT_ACTIVATED is, only the earlier entry is ever displayed. Table
                // order therefore decides the behaviour.
                for(temp = 0; temp < m_ErrorTable.Length; temp++)
                {
                    //look for a match on the return code.
                    if (m_retCode == (m_ErrorTable[temp].retCode))
                    {                       
                        bFoundMatch = true;
                        break;                        
                    }                    
                }
                
                //
                // didn't find a match
                // so lets route this to
                // our unknow error handler
                //
                if (!bFoundMatch)
                {
                    bFoundMatch = true;
                    // The fallback relies on index 3 of the table being the WC_SYSTEM_TEMP_ERROR
                    // entry, so unknown codes show "WC_Failed_MsgString". Inserting, removing or
                    // reordering the first four entries in FillErrorTable changes which entry
                    // unknown codes get. Because the index is always set here, the else branch
                    // that throws below is never reached.
                    temp = 3;
                }
                
                if (bFoundMatch)
                {
                    Wantracelog.LogEntry(String.Format("DEBUG: SetErrorDisplay: Error code {0} found at location {1}",
                        m_retCode.ToString(),
                        temp));

                    // 
                    // since we found a match in our table, setup our controls to 
                    // user the ones found in the table entry.
                    //

                    lblMessage1.Visible = true;

                    // detach the handler attached for the previously displayed error
                    lnkAction.Click -= m_ActionHandler;
                    btnOK.Click -= m_ActionHandler;
                    btnCancel.Click -= m_ActionHandler;
                    m_ActionHandler = new System.EventHandler(m_ErrorTable[temp].linkPressedCallback.Invoke);

                    // get our icon to display
                    Icon ico = new Icon(m_ErrorTable[temp].icon, 32,32);
                    // The 32x32 size is requested so the picture box, also 32x32, gets an image at
                    // its own size.
                    pctIcon.Image = ico.ToBitmap();

                    // Resource strings carry line breaks as the two characters backslash and n.
                    // They are turned into real newlines for the multiline text box.
                    lblMessage1.Text = StringResAccess.GetString(m_ErrorTable[temp].strError).Replace(@"\n", System.Environment.NewLine);
                    

                    // If the link label has a string , then we know we need
                    // to display it.
                    if (m_ErrorTable[temp].strLinkLabel.Length > 0 )
                    {
                        // An empty key leaves the link text as it was. A null key would throw on
                        // Length, and the exception is caught and logged at the end of this
                        // method.
                        lnkAction.Text = StringResAccess.GetString(m_ErrorTable[temp].strLinkLabel);
                    }

                    // Used to setup our MainForm buttons, we need to know
                    // if we have to disply 2 buttons with YES/NO or just 1 with OK
                    m_ControlConfig = m_ErrorTable[temp].controls;
                    
                    //
                    // If we are supposed to display the LinkLabel control
                    // set it up with the delegate to the proper call back function
                    if (m_ErrorTable[temp].controls == USERCONTROLS.SHOW_LINK)
                    {
                        lnkAction.Visible = true;                        
                        // Centres the link and places it just under the message box. With the
                        // design sizes 377 and 51: x = 188 - 25 = 163, y = 30 + 82 = 112.
                        lnkAction.Location = new Point((this.Size.Width / 2) - (lnkAction.Size.Width / 2),
                            lblMessage1.Location.Y+lblMessage1.Size.Height);                        
                        // The handler is attached with +=; the one attached by the previous call
                        // is removed above.
                        lnkAction.Click += m_ActionHandler;  
                    }
                    else
                    {
                        lnkAction.Visible = false;
                    }

                    //
                    // If we are supposed to disply the YESNO buttons,
                    // set it up accordingly.
                    if (m_ErrorTable[temp].controls == USERCONTROLS.SHOW_YESNO_BUTTONS)
                    {
                        btnOK.Text = StringResAccess.GetString(m_ErrorTable[temp].strOKButton);
                        btnCancel.Text = StringResAccess.GetString(m_ErrorTable[temp].strCancelButton);
                        btnOK.Visible = true;
                        btnCancel.Visible = true;
                        // Both buttons call the same callback, so only the sender tells them
                        // apart. Their Tag values are "OK" and "CANCEL".
                        btnOK.Click += m_ActionHandler;
                        btnCancel.Click += m_ActionHandler;
                    }
                    else
                    {
                        btnOK.Visible = false;
                        btnCancel.Visible = false;
                    }

                    //
                    // If we are supposed to display the Button control, set it up accordingly.
                    if (m_ErrorTable[temp].controls == USERCONTROLS.SHOW_BUTTON)
                    {
                        btnOK.Text = StringResAccess.GetString(m_ErrorTable[temp].strOKButton);
                        btnOK.Visible = true;
                        btnCancel.Visible = false;
                        btnOK.Click += m_ActionHandler;    
                        // Centres the single button horizontally. With 377 and 75: x = 188 - 37 =
                        // 151, and the design y is kept.
                        btnOK.Location = new Point((this.Size.Width / 2) - (btnOK.Size.Width / 2), btnOK.Location.Y);
                    }

                    // 
                    // If we're suppose to not show any of those controls,
                    // show the user the message only.
                    if (m_ErrorTable[temp].controls == USERCONTROLS.SHOW_NONE)
                    {
                        lblMessage1.Visible = true;
                        lnkAction.Visible = false;
                        btnOK.Visible = false;
                        btnCancel.Visible = false;
                        cbNoShow.Visible = false;
                    }

                    // if we need to display the noShow checkbox,
                    // display it here.
                    if (m_ErrorTable[temp].bDisplayNoShow)
                    {
                        // This check runs after the SHOW_NONE block, so the table flag alone
                        // decides whether the checkbox is shown, whatever the control layout.
                        cbNoShow.Visible = true;
                        cbNoShow.Text = StringResAccess.GetString("DoNotShowString");
                    }
                    else
                        cbNoShow.Visible = false;

                    // If we were asked to retry, start a timer background thread here
                    // to ping the device ready system every 5 seconds.
                    if (m_ErrorTable[temp].retCode == WanReturnCode.WC_RETRY)
                    {
                        System.Threading.TimerCallback timerDelegate = new System.Threading.TimerCallback(CheckReadyState);

                        // A due time of 0 runs the first check at once, then every 5000 ms. The
                        // callback runs on a thread-pool thread, not the UI thread. It repeats
                        // until CheckReadyState sees a result other than WC_RETRY.
                        m_ConnectionStatusTimer = new System.Threading.Timer(timerDelegate, m_AutoEvent, 0, 5000);
                    }
                                                         
                }
                else
                {
                    // ouch, we got caught with an error code
                    // we md not handle.
                    throw new Exception(String.Format("Return code not in table: Return code = {0}, Table Length = {1}",
                             m_retCode,
                             m_ErrorTable.Length));
                }
   
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("SetErrorDisplay ***Exception*** " + ex.Message);
            }

            Wantracelog.LogEntry("SetErrorDisplay Exited");
        }

        public DialogResult DisplayMessageBox(WCRETURN_CODE retCode)
        {
            MessageBoxButtons but;

            string capt = StringResAccess.GetString("AppTitleLong");
            
            // The buttons follow the layout from the most recent SetErrorDisplay, not the retCode
            // argument. Before any call the default is SHOW_BUTTON, giving OK. SHOW_LINK and
            // SHOW_NONE also give OK.
            switch (m_ControlConfig)
            {
                case USERCONTROLS.SHOW_BUTTON:
                    but = MessageBoxButtons.OK;
                    break;

                case USERCONTROLS.SHOW_OKCANCEL_BUTTONS:
                    but = MessageBoxButtons.OKCancel;
                    break;
                case USERCONTROLS.SHOW_YESNO_BUTTONS:
                    but = MessageBoxButtons.YesNo;
                    break;

                default:
                    but = MessageBoxButtons.OK;
                    break;
            }

            return MessageBox.Show(lblMessage1.Text,capt,but);
        }

        public DialogResult DisplayMessageBox(string ErrorMsg)
        {
            string capt = StringResAccess.GetString("AppTitleLong");

            return MessageBox.Show(ErrorMsg, capt, MessageBoxButtons.OK);
        }

        public string GetErrorMessage()
        {
            return lblMessage1.Text;
        }
        #endregion

        #region Private Functions

         /// <summary>
        /// This callback will be called when the control is loaded.
        /// It restores the message box to its original size.
        /// </summary>
        private void ErrorPanel_Load(object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel_Load Entered");
            // The message box is anchored left and right, so resizing the panel before Load
            // changes its width. This puts back the size captured in the constructor.
            lblMessage1.Size = m_lblMessage1OriginalSize;
            Wantracelog.LogEntry("ErrorPanel_Load Exited");
        }

        /// <summary>
        /// This is a callback used by a background thread to determine
        /// if we have a READY state as returned form the DialMgr.
        /// Once the state changes, the timer is stopped and the control
        /// is hidden.
        /// </summary>
        private  void CheckReadyState(Object stateInfo)
        {
            Wantracelog.LogEntry("ErrorPanel CheckReadyState Entered");

            try
            {
                WanReturnCode nRet = Wananc_common.WancardIsReady(m_WanInterface);

                // Only WC_RETRY keeps polling. Any other result, success or error, is passed to
                // the parent, stops the timer and hides the panel.
                if (nRet != WanReturnCode.WC_RETRY)
                {
                    m_ConnectionStatusTimer.Dispose();
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        ((MainForm)this.m_Parent).ReadyResult = nRet;
                        this.Visible = false;
                    });
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("ErrorPanel CheckReadyState ***Exception***" + ex.Message);
            }

            Wantracelog.LogEntry("ErrorPanel CheckReadyState Exited");
        }


        /// <summary>
        /// This callback is fired when our control
        /// is drawn on the screen. It draws a border around it.
        /// </summary>
        private void ErrorPanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r1 = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
            // The pen is created in SetErrorDisplay, so that must run before the first paint. The
            // 8-pixel pen is centred on the rectangle edges, and the right and bottom edges lie at
            // Width and Height. About 4 pixels of each edge therefore fall inside the control.
            e.Graphics.DrawRectangle(m_BorderPen, r1);
        }

        private void FillErrorTable()
        {
            // Each entry gives the code to match, the icon, resource keys for the message, link,
            // OK and Cancel text, a callback, the controls to show, and whether to show the
            // checkbox. Keys must be non-null, because an empty string means "none" and
            // SetErrorDisplay reads Length. Position matters: see the fallback to index 3 in
            // SetErrorDisplay and the first-match search.
            this.m_ErrorTable = new ERRORTABLE[]{

            new ERRORTABLE(WanReturnCode.WC_NO_DEVICE_FOUND, System.Drawing.SystemIcons.Exclamation, 
              "WC_DevNotFound_MsgString", "", "" ,"",
              new ERRORTABLE.fLinkPressed(DeviceNotFoundCallback),
              USERCONTROLS.SHOW_NONE,
              false),

            new ERRORTABLE(WanReturnCode.WC_NOT_IN_CONTROL, System.Drawing.SystemIcons.Exclamation, 
              "WC_NotInControl_MsgString", "", "IDS_WC_SIMSTATUS_OK" ,"",
              new ERRORTABLE.fLinkPressed(ThirdPartyCMFoundCallback),
              USERCONTROLS.SHOW_BUTTON,
              true),

            new ERRORTABLE(WanReturnCode.WC_RETRY, System.Drawing.SystemIcons.Exclamation, 
              "WC_Retry_MsgString", "", "" ,"",
              new ERRORTABLE.fLinkPressed(DeviceNotFoundCallback),
              USERCONTROLS.SHOW_NONE,
              false),

            new ERRORTABLE(WanReturnCode.WC_SYSTEM_TEMP_ERROR , System.Drawing.SystemIcons.Exclamation, 
              "WC_Failed_MsgString", "", "" ,"",
              new ERRORTABLE.fLinkPressed(DeviceNotFoundCallback),
              USERCONTROLS.SHOW_NONE,
              false),

            new ERRORTABLE(WanReturnCode.WC_STS_SimStatusLock, System.Drawing.SystemIcons.Exclamation, 
              "SimLockedString_Line1", "SimLockedString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(SIMProblem_LinkClicked),
              USERCONTROLS.SHOW_LINK,
              false),


            new ERRORTABLE(WanReturnCode.WC_STS_SimStatusBlocked, System.Drawing.SystemIcons.Exclamation, 
              "SimBlockedString_Line1", "SimBlockedString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(SIMProblem_LinkClicked),
              USERCONTROLS.SHOW_LINK,
              false),

            new ERRORTABLE(WanReturnCode.WC_STS_InvalidPIN, System.Drawing.SystemIcons.Exclamation, 
              "SimPinCodeNotValidString_Line1", "SimLockedString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(SIMProblem_LinkClicked),
              USERCONTROLS.SHOW_LINK,
              false),

            new ERRORTABLE(WanReturnCode.WC_STS_InvalidPUK, System.Drawing.SystemIcons.Exclamation, 
              "SimUnblockCodeNotValidString_Line1", "SimBlockedString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(SIMProblem_LinkClicked),
              USERCONTROLS.SHOW_LINK,
              false),

            new ERRORTABLE(WanReturnCode.WC_SIM_CARD_UNKNOWN, System.Drawing.SystemIcons.Exclamation, 
              "SimErrorString_Line1", "SimErrorString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(DeviceNotFoundCallback),
              USERCONTROLS.SHOW_NONE,
              false),

            new ERRORTABLE(WanReturnCode.WC_SIM_NOT_PRESENT, System.Drawing.SystemIcons.Exclamation, 
              "SimNotPresentString_Line1", "SimNotPresentString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(SimNotFoundCallback),
              USERCONTROLS.SHOW_LINK,
              false),

            new ERRORTABLE(WanReturnCode.WC_SIM_NOT_INSERTED   , System.Drawing.SystemIcons.Exclamation, 
              "SimNotPresentString_Line1", "SimNotPresentString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(SimNotFoundCallback),
              USERCONTROLS.SHOW_LINK,
              false),

            new ERRORTABLE(WanReturnCode.WC_PROBLEM_WITH_SIM , System.Drawing.SystemIcons.Exclamation, 
              "SimErrorString_Line1", "SimErrorString_Line2", "" ,"",
              new ERRORTABLE.fLinkPressed(DeviceNotFoundCallback),
              USERCONTROLS.SHOW_NONE,
              false),

            new ERRORTABLE(WanReturnCode.WC_WIRELESS_SERVICE_NOT_AVAILABLE, System.Drawing.SystemIcons.Exclamation, 
              "SimRejectedByNetwork_Line1", "WC_DevNotFound_LinkString", "" ,"",
              new ERRORTABLE.fLinkPressed(DeviceNotFoundCallback),
              USERCONTROLS.SHOW_NONE,
              false),

            new ERRORTABLE(WanReturnCode.WC_NOT_ACTIVATED, System.Drawing.SystemIcons.Exclamation, 
              "NotSignedUpString", "GetStartedString", "" ,"",
              new ERRORTABLE.fLinkPressed(NotActivatedCallback),
              USERCONTROLS.SHOW_LINK,
              false),

            new ERRORTABLE(WanReturnCode.WC_NOT_ACTIVATED, System.Drawing.SystemIcons.Exclamation, 
              "UnknownActivationString", "", "YesString" ,"NoString",
              new ERRORTABLE.fLinkPressed(ActivationUnknownCallback),
              USERCONTROLS.SHOW_YESNO_BUTTONS,
              false),

            new ERRORTABLE(WanReturnCode.WC_HARDWARE_TURNED_OFF, System.Drawing.SystemIcons.Exclamation, 
              "HardwareSwitchOffString", "", "" ,"",
              new ERRORTABLE.fLinkPressed(HwSwitchOffCallback),
              USERCONTROLS.SHOW_NONE,
              false),


            new ERRORTABLE(WanReturnCode.WC_LOAD_DRIVER_FAILED, System.Drawing.SystemIcons.Exclamation, 
              "DriverLoadFailedString", "", "" ,"",
              new ERRORTABLE.fLinkPressed(HwSwitchOffCallback),
              USERCONTROLS.SHOW_NONE,
              false)


            };
        }

        /// <summary>
        /// This call back is used when the link associated with 
        /// a sim problem, locked, blocked, etc is clicked.
        /// </summary>
        private void SIMProblem_LinkClicked(object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel SIMProblem_LinkClicked Entered");

            // The switch depends on m_retCode still holding the code that was displayed. A later
            // SetReturnCode or SetErrorDisplay changes which case runs.
            switch (m_retCode)
            {
                case WanReturnCode.WC_STS_SimStatusLock:
                    break;

                case WanReturnCode.WC_STS_SimStatusBlocked:
                    break;

                case WanReturnCode.WC_STS_InvalidPIN:
                    break;

                case WanReturnCode.WC_STS_InvalidPUK:
                    break;

                default:
                    break;
            }

            Wantracelog.LogEntry("ErrorPanel SIMProblem_LinkClicked Exited");
        
        }

         /// <summary>
        /// This callback is called when the Activate link button
        /// is clicked from the main form.
        /// </summary>
        private void NotActivatedCallback(Object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel NotActivatedCallback Entered");

            Wantracelog.LogEntry("ErrorPanel NotActivatedCallback Exited");
        }

        /// <summary>
        /// This callback is called when the OK button is pressed from the
        /// ErrorPanel control when the activation state is unknown.
        /// </summary>
        private void ActivationUnknownCallback(Object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel ActivationUnknownCallback Entered");

            Wantracelog.LogEntry("ErrorPanel ActivationUnknownCallback Exited");
        }

        /// <summary>
        /// This callback is  called when the OK button is pressed from the
        /// ErrorPanel control.  for the WC_NO_DEVICE_FOUND error
        /// </summary>
        private void DeviceNotFoundCallback(Object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel DeviceNotFoundCallback Entered");

            Wantracelog.LogEntry("ErrorPanel DeviceNotFoundCallback Exited");
        }

        /// <summary>
        /// This callback is called when the OK button is pressed from the
        /// ErrorPanel control.  For WC_HARDWARE_TURNED_OFF.,
        /// This does nothing.
        /// </summary>
        private void HwSwitchOffCallback(Object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel HwSwitchOffCallback Entered");

            Wantracelog.LogEntry("ErrorPanel HwSwitchOffCallback Exited");
        }


        /// <summary>
        /// This callback is called when the OK button is pressed from the
        /// ErrorPanel control.  For WC_NOT_IN_CONTROL,
        /// this function will disable the 3rdPartyCM Scan, based on user 
        /// selection.
        /// </summary>
        private void ThirdPartyCMFoundCallback(Object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel ThirdPartyCMFoundCallback Entered");

            DetectWanIF.REG_SetDoNotDisplay3rdPartyCMErrors(cbNoShow.Checked);

            Wantracelog.LogEntry("ErrorPanel ThirdPartyCMFoundCallback Exited");
        }
         

        /// <summary>
        /// This callback opens the help file so the end user
        /// can seek support.
        /// </summary>
        private void SimNotFoundCallback(Object sender, EventArgs e)
        {
            Wantracelog.LogEntry("ErrorPanel SimNotFoundCallback Entered");
            
            try
            {
                // The help file name is relative, so it is resolved from the current directory. It
                // opens with whatever program the file type is associated with. A missing file or
                // association only gets logged.
                Process.Start("wananchlp.chm");                
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("ErrorPanel SimNotFoundCallback ***Exception***" + ex.Message); 
            }

            Wantracelog.LogEntry("ErrorPanel SimNotFoundCallback Exited");        
        }

        #endregion
    }
}
