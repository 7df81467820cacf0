/*
 * Runs the signup page of the connection wizard. The user picks a region and a service provider,
 * and the page shows that provider's welcome text and logo. When signup is clicked, the page swaps
 * card firmware and reinitializes the card as needed. The constructor builds the region code list,
 * and the Load handler runs panelSignup_LoadStrings, which fills the region combo, picks any
 * preset carrier and draws the carrier text through DisplayCarrierData. Combo changes and outside
 * calls to UpdateHardwareCarrierInfo or UpdateDisplayedCarrierInfo update m_DisplayedCarrier,
 * m_HardwareCarrierID and the GSM flags, then redraw. Signup runs UpdateFirmware, which may run a
 * progress dialog on its own thread and initialization on a BackgroundWorker, then shows the
 * ACTIVATE panel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using DetectWanInterface;
using Microsoft.Win32;
using Wananc;
using Wananc.Source_Files;
using VistaButtonTest;
namespace Wananc
{
	/// <summary>
	/// Panel that keeps the chosen carrier in sync with the main form, because every provider
	/// change is pushed to m_MainForm before the page redraws.
	/// </summary>
	public class panelWin7Signup : WanLitePanel
	{
		/// <summary>
		/// Designer container; Dispose releases it only when it is non-null.
		/// </summary>
		private IContainer components;
		private WanLiteRichText lblWelcome;
		private VistaButton btnSignup;
		private PictureBox spLogo;
		private Label lblMoreInfo;
		private Label lblSystemStatus;
		private TableLayoutPanel tableLayoutPanel;
		private wanCombo wanComboRegion;
		private wanCombo wanComboProviders;
		private wanError wanError1;
		/// <summary>
		/// Summary control shown in place of both combos when a carrier is preset; its change link
		/// calls UserWantsToChangeProvider.
		/// </summary>
		private SelectedCarrier m_selectedCarrier;
		private LinkLabel linkUseRecommendedCarrier;
		private Label lblConnectIfActive;
		private FlowLayoutPanel flowLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel2;
		private RichTextBox WelcomeText;
		private FlowLayoutPanel flowLayoutPanel3;
		private BackgroundWorker m_workerThread;
		/// <summary>
		/// An empty string means no MCC/MNC was given; it is consulted only when CommandLineCarrier
		/// is UNKNOWN or CARRIER_OTHER.
		/// </summary>
		private string m_CommandLineMccMnc = "";

		/// <summary>
		/// Carrier reported by the card; starts as UNKNOWN and is compared with m_DisplayedCarrier
		/// to decide whether the SIM error is shown.
		/// </summary>
		private CARRIER_ID m_HardwareCarrierID;

		private CARRIER_ID m_TagFileCarrier;

		/// <summary>
		/// Carrier chosen on this page, whether preset, picked in the provider combo or pushed in
		/// by UpdateDisplayedCarrierInfo; it decides the firmware image needed and whether signup
		/// is enabled.
		/// </summary>
		private CARRIER_ID m_DisplayedCarrier;

		private CARRIER_ID m_CommandLineCarrier;

		/// <summary>
		/// When true and a carrier is preset, the summary hides its change link; a command-line
		/// carrier or a resolved MCC/MNC resets it to false.
		/// </summary>
		private bool m_ExclusiveCarrier;

		/// <summary>
		/// Provider info for a preset carrier; while null, panelSignup_LoadStrings selects the
		/// user's own region instead.
		/// </summary>
		private SpInfo m_EvritraProvider;

		/// <summary>
		/// Created on m_ProgressThread by DisplayProgressDialog and closed by UpdateFirmware or by
		/// aborting that thread in Win7_InitializeCompleted.
		/// </summary>
		private ProgressDialog m_ProgressDialog;

		private ThreadStart m_ts1;

		private Thread m_ProgressThread;

		/// <summary>
		/// Region codes in display order; each one becomes a region combo entry through RegionInfo.
		/// </summary>
		private ArrayList m_SupportedRegions;

		/// <summary>
		/// False until panelSignup_Load ends, even when loading fails; while false, providerChanged
		/// does not notify the main form and regionChanged also lists the displayed carrier
		/// whatever its country.
		/// </summary>
		private bool m_bLoaded;

		/// <summary>
		/// Set as soon as UpdateFirmware starts an initialization, so later calls do not start one
		/// again.
		/// </summary>
		private bool m_bInitialized;

		private bool m_ProviderIsGSM;

		/// <summary>
		/// When this equals SUCCESS after a successful firmware download, UpdateFirmware runs
		/// initialization synchronously.
		/// </summary>
		private WCRETURN_CODE m_MccMncReadStatus;

		public string CommandLineMccMnc
		{
			get
			{
				return this.m_CommandLineMccMnc;
			}
			set
			{
				this.m_CommandLineMccMnc = value;
			}
		}

		public CARRIER_ID HardwareCarrier
		{
			get
			{
				return this.m_HardwareCarrierID;
			}
			set
			{
				this.m_HardwareCarrierID = value;
			}
		}

		/// <summary>
		/// Takes priority over the MCC/MNC and the tag file carrier when presetting the page,
		/// unless it is UNKNOWN or CARRIER_OTHER.
		/// </summary>
		public CARRIER_ID CommandLineCarrier
		{
			get
			{
				return this.m_CommandLineCarrier;
			}
			set
			{
				this.m_CommandLineCarrier = value;
			}
		}

		public CARRIER_ID TagFileCarrier
		{
			get
			{
				return this.m_TagFileCarrier;
			}
			set
			{
				this.m_TagFileCarrier = value;
			}
		}

		public CARRIER_ID DisplayedCarrier
		{
			get
			{
				return this.m_DisplayedCarrier;
			}
			set
			{
				this.m_DisplayedCarrier = value;
			}
		}

		public bool ExclusiveCarrier
		{
			get
			{
				return this.m_ExclusiveCarrier;
			}
			set
			{
				this.m_ExclusiveCarrier = value;
			}
		}

		public bool SystemInitialized
		{
			get
			{
				return this.m_bInitialized;
			}
			set
			{
				this.m_bInitialized = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run first so that the controls exist; only the code list is
		/// built here, and the combos are filled at Load.
		/// </summary>
		public panelWin7Signup(SPxmlData spd, WanLiteTabPage ParentTab, DetectWanIF WanInterface, System.Resources.ResourceManager rmImages, MainForm mainPanel)
		{
			this.InitializeComponent();
			this.m_Wanspd = spd;
			this.m_ParentTab = ParentTab;
			this.m_WanInterface = WanInterface;
			this.m_rmImages = rmImages;
			this.m_MainForm = mainPanel;
			this.m_HardwareCarrierID = CARRIER_ID.UNKNOWN;
			this.m_HardwareID = WanHardwareId.HWID_UNKNOWN;
			this.PopulateRegionList();
		}

		/// <summary>
		/// Overwritten by panelSignup_LoadStrings, which clears this label, and by
		/// panelSignup_AddErrorMessage.
		/// </summary>
		public void SetInitText(string sText)
		{
			this.lblSystemStatus.Text = sText;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout with a four-row table: the heading text, then the combos beside the
		/// logo, then the welcome or error text, then the status label beside the signup button; it
		/// also wires the Load handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblWelcome = new WanLiteRichText();
			this.btnSignup = new VistaButton();
			this.spLogo = new PictureBox();
			this.lblMoreInfo = new Label();
			this.lblSystemStatus = new Label();
			this.tableLayoutPanel = new TableLayoutPanel();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.lblConnectIfActive = new Label();
			this.wanError1 = new wanError();
			this.flowLayoutPanel3 = new FlowLayoutPanel();
			this.wanComboRegion = new wanCombo();
			this.wanComboProviders = new wanCombo();
			this.linkUseRecommendedCarrier = new LinkLabel();
			this.m_selectedCarrier = new SelectedCarrier();
			this.flowLayoutPanel2 = new FlowLayoutPanel();
			this.WelcomeText = new RichTextBox();
			((ISupportInitialize)this.spLogo).BeginInit();
			this.tableLayoutPanel.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			base.SuspendLayout();
			this.lblWelcome.Anchor = AnchorStyles.Top;

			this.lblWelcome.BackColor = SystemColors.Window;
			this.lblWelcome.BorderStyle = BorderStyle.None;
			this.lblWelcome.Cursor = Cursors.Arrow;
			this.lblWelcome.ForeColor = SystemColors.WindowText;
			this.lblWelcome.Location = new Point(3, 3);
			this.lblWelcome.Name = "lblWelcome";
			this.lblWelcome.ReadOnly = true;

			this.lblWelcome.Size = new Size(756, 216);
			this.lblWelcome.TabIndex = 0;
			this.lblWelcome.Text = "";
			this.lblWelcome.LinkClicked += new LinkClickedEventHandler(this.lblWelcome_LinkClicked);
			this.btnSignup.Anchor = AnchorStyles.Right;
			this.btnSignup.BackColor = Color.Transparent;
			this.btnSignup.ButtonEnabled = true;
			this.btnSignup.ButtonText = "btnSignup";
			this.btnSignup.CornerRadius = 3;
			this.btnSignup.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnSignup.ForeColor = Color.WhiteSmoke;
			this.btnSignup.Location = new Point(654, 425);
			this.btnSignup.Margin = new Padding(7, 0, 7, 0);
			this.btnSignup.Name = "btnSignup";
			this.btnSignup.Size = new Size(110, 32);
			this.btnSignup.TabIndex = 3;
			this.btnSignup.Click += new EventHandler(this.btnSignup_Click);
			this.spLogo.Anchor = AnchorStyles.Top;
			this.spLogo.BackgroundImageLayout = ImageLayout.None;
			this.spLogo.Location = new Point(557, 57);
			this.spLogo.Name = "spLogo";
			this.spLogo.Size = new Size(150, 75);
			this.spLogo.SizeMode = PictureBoxSizeMode.Zoom;
			this.spLogo.TabIndex = 18;
			this.spLogo.TabStop = false;
			this.lblMoreInfo.Anchor = AnchorStyles.Top;
			this.lblMoreInfo.Location = new Point(74, 358);
			this.lblMoreInfo.Name = "lblMoreInfo";
			this.lblMoreInfo.Size = new Size(128, 19);
			this.lblMoreInfo.TabIndex = 20;
			this.lblMoreInfo.Text = "lblMoreInfo";
			this.lblMoreInfo.TextAlign = ContentAlignment.MiddleRight;
			this.lblSystemStatus.Anchor = AnchorStyles.Bottom;
			this.lblSystemStatus.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblSystemStatus.Location = new Point(8, 412);
			this.lblSystemStatus.Name = "lblSystemStatus";
			this.lblSystemStatus.Size = new Size(478, 59);
			this.lblSystemStatus.TabIndex = 21;
			this.lblSystemStatus.Text = "lblSystemStatus";
			this.lblSystemStatus.TextAlign = ContentAlignment.MiddleCenter;
			this.tableLayoutPanel.Anchor = AnchorStyles.Top;
			this.tableLayoutPanel.ColumnCount = 2;
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 64.11483f));
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35.88517f));
			this.tableLayoutPanel.Controls.Add(this.flowLayoutPanel1, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.flowLayoutPanel3, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.flowLayoutPanel2, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.btnSignup, 1, 3);

			this.tableLayoutPanel.Controls.Add(this.spLogo, 1, 1);
			this.tableLayoutPanel.Controls.Add(this.lblSystemStatus, 0, 3);
			this.tableLayoutPanel.Location = new Point(3, 3);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 4;
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 11.64773f));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 18.33616f));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 57.55518f));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 12.33933f));
			this.tableLayoutPanel.Size = new Size(771, 471);
			this.tableLayoutPanel.TabIndex = 22;
			this.tableLayoutPanel.SetColumnSpan(this.flowLayoutPanel1, 2);
			this.flowLayoutPanel1.Controls.Add(this.lblWelcome);
			this.flowLayoutPanel1.Controls.Add(this.lblConnectIfActive);
			this.flowLayoutPanel1.Controls.Add(this.wanError1);
			this.flowLayoutPanel1.Dock = DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new Point(3, 143);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(765, 265);
			this.flowLayoutPanel1.TabIndex = 2;
			this.lblConnectIfActive.Anchor = AnchorStyles.Top;
			this.lblConnectIfActive.Location = new Point(2, 222);
			this.lblConnectIfActive.Margin = new Padding(2, 0, 2, 0);
			this.lblConnectIfActive.Name = "lblConnectIfActive";
			this.lblConnectIfActive.Size = new Size(757, 42);
			this.lblConnectIfActive.TabIndex = 3;
			this.lblConnectIfActive.Text = "lblConnectIfActive";
			this.wanError1.Anchor = AnchorStyles.Left;
			this.wanError1.ErrorMessage = "";
			this.wanError1.Location = new Point(766, 4);
			this.wanError1.Margin = new Padding(4);
			this.wanError1.Name = "wanError1";
			this.wanError1.RtfErrorMessage = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Segoe UI;}}\r\n{\\colortbl ;\\red255\\green0\\blue0;}\r\n\\viewkind4\\uc1\\pard\\cf1\\f0\\fs18\\par\r\n}\r\n";
			this.wanError1.Size = new Size(750, 228);
			this.wanError1.TabIndex = 2;
			this.wanError1.Visible = false;
			this.flowLayoutPanel3.Controls.Add(this.wanComboRegion);
			this.flowLayoutPanel3.Controls.Add(this.wanComboProviders);
			this.flowLayoutPanel3.Controls.Add(this.linkUseRecommendedCarrier);
			this.flowLayoutPanel3.Controls.Add(this.m_selectedCarrier);
			this.flowLayoutPanel3.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutPanel3.Location = new Point(3, 57);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			this.flowLayoutPanel3.Size = new Size(488, 80);
			this.flowLayoutPanel3.TabIndex = 1;

			this.wanComboRegion.Anchor = AnchorStyles.Top;
			this.wanComboRegion.Caption = "caption";
			this.wanComboRegion.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.wanComboRegion.ItemIndex = -1;
			this.wanComboRegion.Location = new Point(4, 5);
			this.wanComboRegion.Margin = new Padding(4, 5, 4, 5);
			this.wanComboRegion.Name = "wanComboRegion";
			this.wanComboRegion.Size = new Size(411, 31);
			this.wanComboRegion.TabIndex = 0;
			this.wanComboProviders.Anchor = AnchorStyles.Top;
			this.wanComboProviders.Caption = "caption";
			this.wanComboProviders.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.wanComboProviders.ItemIndex = -1;
			this.wanComboProviders.Location = new Point(4, 46);
			this.wanComboProviders.Margin = new Padding(4, 5, 4, 5);
			this.wanComboProviders.Name = "wanComboProviders";
			this.wanComboProviders.Size = new Size(411, 27);
			this.wanComboProviders.TabIndex = 1;
			this.linkUseRecommendedCarrier.AutoSize = true;
			this.linkUseRecommendedCarrier.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.linkUseRecommendedCarrier.Location = new Point(422, 0);
			this.linkUseRecommendedCarrier.Name = "linkUseRecommendedCarrier";
			this.linkUseRecommendedCarrier.Size = new Size(62, 45);
			this.linkUseRecommendedCarrier.TabIndex = 3;
			this.linkUseRecommendedCarrier.TabStop = true;
			this.linkUseRecommendedCarrier.Text = "linkUseRecommendedCarrier";
			this.linkUseRecommendedCarrier.Visible = false;
			this.m_selectedCarrier.CarrierName = "m_Provider";
			this.m_selectedCarrier.Location = new Point(491, 4);
			this.m_selectedCarrier.Margin = new Padding(4);
			this.m_selectedCarrier.Name = "m_selectedCarrier";
			this.m_selectedCarrier.ProviderChangeLinkVisible = true;
			this.m_selectedCarrier.Size = new Size(302, 80);
			this.m_selectedCarrier.TabIndex = 2;
			this.m_selectedCarrier.Visible = false;
			this.flowLayoutPanel2.Anchor = AnchorStyles.Top;
			this.tableLayoutPanel.SetColumnSpan(this.flowLayoutPanel2, 2);
			this.flowLayoutPanel2.Controls.Add(this.WelcomeText);
			this.flowLayoutPanel2.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.flowLayoutPanel2.Location = new Point(8, 3);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new Size(754, 48);
			this.flowLayoutPanel2.TabIndex = 0;
			this.flowLayoutPanel2.TabStop = true;
			this.WelcomeText.BackColor = SystemColors.Window;
			this.WelcomeText.BorderStyle = BorderStyle.None;
			this.WelcomeText.Location = new Point(3, 3);
			this.WelcomeText.Name = "WelcomeText";
			this.WelcomeText.ReadOnly = true;
			this.WelcomeText.ScrollBars = RichTextBoxScrollBars.None;
			this.WelcomeText.Size = new Size(751, 45);
			this.WelcomeText.TabIndex = 1;
			this.WelcomeText.Text = "WelcomeText";
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;


			base.Controls.Add(this.tableLayoutPanel);
			base.Controls.Add(this.lblMoreInfo);
			base.Name = "panelWin7Signup";
			base.Size = new Size(778, 478);
			base.Load += new EventHandler(this.panelSignup_Load);
			((ISupportInitialize)this.spLogo).EndInit();
			this.tableLayoutPanel.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			base.ResumeLayout(false);

		}

		/// <summary>
		/// Returns true only when every step completes; any exception is logged and gives false,
		/// which makes panelSignup_Load skip DisplayCarrierData.
		/// </summary>
		public bool panelSignup_LoadStrings()
		{
			const string thisMethod = "Win7::panelSignup_LoadStrings: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			bool bReturn = false;
			try
			{
				lblSystemStatus.Text = "";
				btnSignup.ButtonText = StringResAccess.GetString("SignupString");
				btnSignup.AccessibleDescription = btnSignup.ButtonText;
				btnSignup.AccessibleName = btnSignup.ButtonText;

				this.wanComboRegion.Caption = StringResAccess.GetString("IDS_COUNTRY");
				this.wanComboProviders.Caption = StringResAccess.GetString("IDS_PROVIDER");
				// Runs after the captions are set because the combo positions are measured from
				// the caption text.
				AdjustComboControls();
				// Assignment rather than +=, so calling this method again replaces the handler
				// instead of adding a second one.
				this.wanComboProviders.ComboIndexChanged = new wanCombo.ComboBoxIndexChangedDelegate(this.providerChanged);
				// The resource string holds a format placeholder, filled with either a fixed name
				// or a localized string depending on ACIsInstalled.
				string str = StringResAccess.GetString("IDS_CONNECT_NO_CARRIER");
				if (m_MainForm.ACIsInstalled)
				{
					str = string.Format(str, "Access Connections");
				}
				else
				{
					str = string.Format(str, StringResAccess.GetString("IDS_CONNECT_WITH_WINDOWS"));
				}

				SetLabelText(lblConnectIfActive, str);

				// Cleared first so that calling this method again does not duplicate regions.
				this.wanComboRegion.ClearItems();

				foreach (string s in m_SupportedRegions)
				{
					if (s.Equals("IDS_EVERYWHERE"))
					{
						this.wanComboRegion.AddItem(StringResAccess.GetString("IDS_EVERYWHERE"), "");
					}
					else
					{
						// RegionInfo accepts two-letter codes; a code it does not know throws
						// ArgumentException, which ends this method with false.
						RegionInfo region = new RegionInfo(s);
						this.wanComboRegion.AddItem(region.DisplayName, s);
					}
				}
				this.wanComboRegion.ComboIndexChanged = new wanCombo.ComboBoxIndexChangedDelegate(this.regionChanged);


				this.linkUseRecommendedCarrier.Text = StringResAccess.GetString("IDS_USE_EVRITRA_PROVIDER");
				this.linkUseRecommendedCarrier.AccessibleDescription = linkUseRecommendedCarrier.Text;
				this.linkUseRecommendedCarrier.AccessibleName = linkUseRecommendedCarrier.Text;

				this.m_selectedCarrier.ChangeCarrierClicked = new SelectedCarrier.ChangeCarrierLinkClickedDelegate(this.UserWantsToChangeProvider);

				// Preset priority is the command-line carrier, then the carrier looked up from the
				// MCC/MNC, then the tag file carrier. Example: no command-line values,
				// DisplayedCarrier UNKNOWN and TagFileCarrier X give X; with DisplayedCarrier Y
				// and Y ≠ X, nothing is preset and the combos stay.
				bool bTagFileCarrierUsed = false;
				CARRIER_ID tempDisplayedCarrier = CARRIER_ID.UNKNOWN;
				if ((this.CommandLineCarrier != CARRIER_ID.UNKNOWN) &&
					(this.CommandLineCarrier != CARRIER_ID.CARRIER_OTHER))
				{
					bTagFileCarrierUsed = true;
					tempDisplayedCarrier = this.CommandLineCarrier;
					this.ExclusiveCarrier = false;
				}
				else if (this.CommandLineMccMnc != "")
				{
					// An MCC/MNC that does not resolve gives UNKNOWN and no preset, and the tag
					// file carrier is not consulted in that case.
					tempDisplayedCarrier = m_Wanspd.GetCarrierIDForMccMnc(this.CommandLineMccMnc);
					if (tempDisplayedCarrier != CARRIER_ID.UNKNOWN)
					{
						bTagFileCarrierUsed = true;
						this.ExclusiveCarrier = false;
					}
				}
				else
				{
					if ((DisplayedCarrier == CARRIER_ID.UNKNOWN) && (TagFileCarrier != CARRIER_ID.UNKNOWN))
					{
						bTagFileCarrierUsed = true;
						tempDisplayedCarrier = TagFileCarrier;

					}
					if ((TagFileCarrier == DisplayedCarrier) && (TagFileCarrier != CARRIER_ID.UNKNOWN))
					{
						bTagFileCarrierUsed = true;
						tempDisplayedCarrier = TagFileCarrier;
					}
				}
				// Preset path: select the provider's country, push the carrier to the main form,
				// then swap the combos for the summary control.
				if (bTagFileCarrierUsed)
				{
					this.DisplayedCarrier = tempDisplayedCarrier;

					m_EvritraProvider = m_Wanspd.GetServiceProviderInfo(tempDisplayedCarrier);
					if (m_EvritraProvider != null)
					{
						this.wanComboRegion.SelectItemFromTag(m_EvritraProvider.Country);
						processChangedCarrier(tempDisplayedCarrier, m_EvritraProvider);
						m_selectedCarrier.CarrierName = m_EvritraProvider.CarrierName;
					}


					this.wanComboProviders.Visible = false;
					this.wanComboRegion.Visible = false;
					this.linkUseRecommendedCarrier.Visible = false;
					this.m_selectedCarrier.Visible = true;
					// The change link is hidden only for an exclusive carrier.
					this.m_selectedCarrier.ProviderChangeLinkVisible = (ExclusiveCarrier == false);
					SetLabelText(this.WelcomeText, StringResAccess.GetString("Win7WelcomeTagFile"));
				}
				else
				{
					SetLabelText(this.WelcomeText, StringResAccess.GetString("Win7Welcome"));
				}
				// No preset provider was found, so the user's own region is selected.
				if (m_EvritraProvider == null)
				{
					int iRegion = wanComboRegion.GetIndexFromTag(Wananc_common.GetUsersRegion());
					wanComboRegion.ItemIndex = iRegion;
				}

				// setup the displayed/selected carrier
				int j = 0;
				// Looks up the provider row by its service name before any rename of "Unknown", so
				// the lookup uses the stored name.
				SpInfo spInfo = m_Wanspd.GetServiceProviderInfo(m_DisplayedCarrier);
				if (spInfo != null)
				{
					j = wanComboProviders.GetIndexFromName(spInfo.ServiceName);
					if (spInfo.ServiceName == "Unknown")
					{
						spInfo.ServiceName = StringResAccess.GetString("IDS_OTHER");
					}
				}
				else
				{
					j = 0;
				}
				// Row 0 is the "please select" entry that regionChanged adds first.
				wanComboProviders.ItemIndex = j;

				bReturn = true;
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}

			Wantracelog.LogEntry(thisMethod + "Exited");

			return bReturn;
		}

		/// <summary>
		/// Undoes the preset view so the user can choose again; the recommended-carrier link stays
		/// as it was.
		/// </summary>
		private void UserWantsToChangeProvider()
		{
			const string thisMethod = "UserWantsToChangeProvider: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			this.wanComboProviders.Visible = true;
			this.wanComboRegion.Visible = true;
			this.m_selectedCarrier.Visible = false;
			Wantracelog.LogEntry(thisMethod + "Exited");
		}


		/// <summary>
		/// Pushes the carrier ID and a GSM state of 1 or 0 to the main form, refreshes its tabs,
		/// then redraws this page. A null provider throws after the carrier ID has already been
		/// pushed, and the exception is only logged.
		/// </summary>
		private void processChangedCarrier(CARRIER_ID spID, SpInfo provider)
		{
			const string thisMethod = "processChagedCarrier: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				m_MainForm.MainForm_WanSetDisplayedCarrierID(spID);

				if (provider.IsGsm == true)
				{
					m_MainForm.MainForm_WanSetGSMState(1);
				}
				else
				{
					m_MainForm.MainForm_WanSetGSMState(0);
				}

				m_MainForm.MainForm_UpdateTabs();

				DisplayCarrierData(SystemInitialized);
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");

		}

		/// <summary>
		/// The selected item's tag holds the carrier ID as a decimal string, so tag "12" gives
		/// CARRIER_ID 12. The empty tag of the "please select" row leaves m_DisplayedCarrier
		/// unchanged. The region is stored on the main form in lower case.
		/// </summary>
		private void providerChanged()
		{
			const string thisMethod = "providerChanged";
			Wantracelog.LogEntry(thisMethod + "Entered: Index = " + wanComboProviders.ItemIndex);
			try
			{

				string selectedItemTag = wanComboProviders.SelectedItemTag.ToString();
				if (selectedItemTag.Length > 0)
				{
					m_DisplayedCarrier = (CARRIER_ID)(Convert.ToInt32(selectedItemTag));
					m_MainForm.CurrentSelectedRegion = wanComboRegion.SelectedItemTag.ToString().ToLower();
				}
				SpInfo SelectedProvider = m_Wanspd.GetServiceProviderInfo(m_DisplayedCarrier);
				if (SelectedProvider != null)
				{
					Wantracelog.LogEntry(thisMethod + " selected prover = " + SelectedProvider.CarrierName);
					// Before Load ends, the main form is not notified; the preset path calls
					// processChangedCarrier itself.
					if (m_bLoaded)
					{
						processChangedCarrier(m_DisplayedCarrier, SelectedProvider);
					}

					if (SelectedProvider.IsGsm == true)
					{
						m_ProviderIsGSM = true;
					}
					else
					{
						m_ProviderIsGSM = false;
					}

					// lblConnectIfActive is shown only for the provider whose CarrierID string is
					// "1".
					if (SelectedProvider.CarrierID == "1")
					{
						lblConnectIfActive.Visible = true;
					}
					else
					{
						lblConnectIfActive.Visible = false;
					}
				}
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
		}

		/// <summary>
		/// Forces an initializing firmware update; only when it reports success does it reread the
		/// hardware carrier, mark the page loaded and rerun providerChanged so the main form is
		/// notified.
		/// </summary>
		private void ResetWanCard()
		{
			const string thisMethod = "ResetWanCard";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				// restart the card
				bool bFirmwareDownloaded = UpdateFirmware(true);
				if (bFirmwareDownloaded)
				{
					Wananc_common.GetWanCarrierID(this.m_WanInterface,
						out m_HardwareCarrierID,
						false);
					m_bLoaded = true;
					providerChanged();
				}
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");

		}
		/// <summary>
		/// Rebuilds the provider list: a "please select" row with an empty tag, then the matching
		/// providers, then an "Other" row, and selects row 0. The region tag is tested as a
		/// substring of each provider's Country, so the empty tag of the "everywhere" entry matches
		/// every provider.
		/// </summary>
		private void regionChanged()
		{
			const string thisMethod = "regionChanged";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				int sel = wanComboRegion.ItemIndex;
				string tag = wanComboRegion.SelectedItemTag.ToString().ToLower();

				wanComboProviders.ClearItems();
				wanComboProviders.AddItem(StringResAccess.GetString("IDS_PLEASE_SELECT"), "");

				bool bAdd;
				foreach (SpInfo SPinfo in m_Wanspd.ServiceProviders)
				{
					bAdd = true;
					CARRIER_ID cid = (CARRIER_ID)Convert.ToInt32(SPinfo.CarrierID);
					// Before Load ends, the displayed carrier is also kept when its country does
					// not match, so that a preset stays selectable.
					if ((SPinfo.Country.ToLower().Contains(tag)) || (cid == this.m_DisplayedCarrier && !m_bLoaded))
					{
						// The provider with CarrierID "1" is never listed here.
						if (SPinfo.CarrierID.Equals("1"))
						{
							bAdd = false;
						}
						// Non-GSM providers are listed only when the hardware ID is HWID_GOBI,
						// HWID_GOBI_CORAL or HWID_GOBI_CORAL_QRD.
						if ((m_HardwareID != DetectWanInterface.WanHardwareId.HWID_GOBI) &&
							(m_HardwareID != DetectWanInterface.WanHardwareId.HWID_GOBI_CORAL) &&
							(m_HardwareID != DetectWanInterface.WanHardwareId.HWID_GOBI_CORAL_QRD) &&
							(SPinfo.IsGsm == false))
						{
							bAdd = false;
						}
						if (bAdd)
						{
							wanComboProviders.AddItem(SPinfo.ServiceName, SPinfo.CarrierID);
						}
					}
				}
				// The "Other" row carries the carrier ID of the first provider in the data; an
				// empty provider list throws here, which leaves the list without "Other" and the
				// index unset.
				SpInfo spInfo = (SpInfo)m_Wanspd.ServiceProviders[0];
				wanComboProviders.AddItem(StringResAccess.GetString("IDS_OTHER"), spInfo.CarrierID);
				wanComboProviders.ItemIndex = 0;
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
		}






		/// <summary>
		/// Reuses the list if it already exists; the order here is the order the regions appear in
		/// the combo.
		/// </summary>
		private void PopulateRegionList()
		{
			const string thisMethod = "PopulateRegionList: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			if (m_SupportedRegions == null)
			{
				m_SupportedRegions = new ArrayList();
			}
			else
			{
				m_SupportedRegions.Clear();
			}
			m_SupportedRegions.Add("US");
			m_SupportedRegions.Add("AR");
			m_SupportedRegions.Add("AU");
			m_SupportedRegions.Add("AT");
			m_SupportedRegions.Add("BE");
			m_SupportedRegions.Add("BO");
			m_SupportedRegions.Add("BR");
			m_SupportedRegions.Add("BG");
			m_SupportedRegions.Add("CA");
			m_SupportedRegions.Add("CL");
			m_SupportedRegions.Add("CN");
			m_SupportedRegions.Add("CO");
			m_SupportedRegions.Add("HR");
			m_SupportedRegions.Add("CZ");
			m_SupportedRegions.Add("DK");
			m_SupportedRegions.Add("EC");
			m_SupportedRegions.Add("EE");
			m_SupportedRegions.Add("FI");
			m_SupportedRegions.Add("FR");
			m_SupportedRegions.Add("DE");
			m_SupportedRegions.Add("GR");
			m_SupportedRegions.Add("HK");
			m_SupportedRegions.Add("HU");
			m_SupportedRegions.Add("IN");
			m_SupportedRegions.Add("ID");
			m_SupportedRegions.Add("IE");
			m_SupportedRegions.Add("IL");
			m_SupportedRegions.Add("IT");
			m_SupportedRegions.Add("JP");
			m_SupportedRegions.Add("KR");
			m_SupportedRegions.Add("LV");
			m_SupportedRegions.Add("LT");
			m_SupportedRegions.Add("MY");
			m_SupportedRegions.Add("MX");
			m_SupportedRegions.Add("NL");
			m_SupportedRegions.Add("NZ");
			m_SupportedRegions.Add("NO");
			m_SupportedRegions.Add("PY");
			m_SupportedRegions.Add("PE");
			m_SupportedRegions.Add("PH");
			m_SupportedRegions.Add("PL");
			m_SupportedRegions.Add("PT");
			m_SupportedRegions.Add("RO");
			m_SupportedRegions.Add("RU");
			m_SupportedRegions.Add("SA");
			m_SupportedRegions.Add("SG");
			m_SupportedRegions.Add("SK");
			m_SupportedRegions.Add("SI");
			m_SupportedRegions.Add("ZA");
			m_SupportedRegions.Add("ES");
			m_SupportedRegions.Add("SE");
			m_SupportedRegions.Add("CH");
			m_SupportedRegions.Add("TR");
			m_SupportedRegions.Add("AE");
			m_SupportedRegions.Add("GB");
			m_SupportedRegions.Add("UY");
			m_SupportedRegions.Add("VE");
			m_SupportedRegions.Add("VN");
			Wantracelog.LogEntry(thisMethod + "Exited");

		}
		/// <summary>
		/// Picks one of four views. A WelcomeText1 shorter than 2 characters gives the default
		/// unknown-carrier text. A displayed carrier ID above 99 with a non-GSM provider gives the
		/// SIM error, for example carrier 120 with m_ProviderIsGSM false. A GSM provider whose
		/// hardware carrier differs from the displayed one also gives the SIM error. Otherwise the
		/// three welcome texts are joined and shown.
		/// </summary>
		private void DisplayCarrierData(bool bInitCompleted)
		{
			string str = "";
			const string thisMethod = "DisplayCarrierData: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				lblMoreInfo.Text = m_Wanspd.WelcomeTandCLinkText;
				str = m_Wanspd.WelcomeText1;
				if (str.Length < 2)
				{
					Wantracelog.LogEntry("   Using Default strings for signup page (UnknownCarrierMessageString)");
					str = Environment.NewLine + Environment.NewLine + StringResAccess.GetString("UnknownCarrierMessageString");
					lblWelcome.Text = str;

				}
				else if ((Convert.ToInt16(m_DisplayedCarrier) > 99) &&
					(m_ProviderIsGSM == false))
				{
					wanError1.Visible = true;
					lblWelcome.Visible = false;
					wanError1.RtfErrorMessage = StringResAccess.GetString("IDS_GSM_SIM_ERROR");
					// Each error view disables signup.
					btnSignup.ButtonEnabled = false;
				}
				else if (((m_HardwareCarrierID != m_DisplayedCarrier) && (m_ProviderIsGSM == true)))
				{
					wanError1.Visible = true;
					lblWelcome.Visible = false;
					wanError1.RtfErrorMessage = StringResAccess.GetString("IDS_GSM_SIM_ERROR");
					btnSignup.ButtonEnabled = false;
				}
				else
				{
					Wantracelog.LogEntry("Using text from XML file");
					str = str + Environment.NewLine + Environment.NewLine;
					str = str + m_Wanspd.WelcomeText2;
					str = str + Environment.NewLine + Environment.NewLine;
					str = str + m_Wanspd.WelcomeText3;
					Wantracelog.LogEntry("Using text from XML file:" + Environment.NewLine + str);
					// The Rtf setter throws ArgumentException on text that is not valid RTF, which
					// falls through to the default text in the catch.
					lblWelcome.Rtf = str;
					lblWelcome.AccessibleName = lblWelcome.Text;

					// Signup is enabled only when a provider row other than "please select" is
					// chosen and the carrier is not CARRIER_OTHER.
					if ((wanComboProviders.ItemIndex != 0) && (m_DisplayedCarrier != CARRIER_ID.CARRIER_OTHER))
					{
						btnSignup.ButtonEnabled = true;
					}
					else
					{
						btnSignup.ButtonEnabled = false;
					}
				}
				if (m_Wanspd.LogoImageOnWhite != null)
				{
					// The logo is loaded by resource name through the image resource manager.
					spLogo.Image = (System.Drawing.Image)m_rmImages.GetObject(m_Wanspd.LogoImageOnWhite);
				}

			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
				str = Environment.NewLine + Environment.NewLine + StringResAccess.GetString("UnknownCarrierMessageString");
				lblWelcome.Text = str;
			}

			Wantracelog.LogEntry(thisMethod + "Exited");
		}




		/// <summary>
		/// Maps m_WanReadyResult to a red status message, then lets m_WanSimState overwrite the
		/// label text. READY clears the label but the return-code message is still returned. SIM
		/// states not listed keep the first message, and success with READY returns an empty
		/// string.
		/// </summary>
		public string panelSignup_AddErrorMessage()
		{
			const string thisMethod = "panelSignup_AddErrorMessage: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			string strMsg = "";
			try
			{
				// check the return code
				switch (m_WanReadyResult)
				{
					case WanReturnCode.RETURN_INTERFACE_ERROR:
						strMsg = StringResAccess.GetString("BroadbandStatusString3");
						lblSystemStatus.Text = strMsg;

						lblSystemStatus.ForeColor = Color.Red;
						break;
					case WanReturnCode.RETURN_SIM_LOCKED:
						strMsg = StringResAccess.GetString("SimLockedString");
						lblSystemStatus.Text = strMsg;
						lblSystemStatus.ForeColor = Color.Red;
						break;
					case WanReturnCode.RETURN_SIM_BLOCKED:
						strMsg = StringResAccess.GetString("SimBlockedString");
						lblSystemStatus.Text = strMsg;
						lblSystemStatus.ForeColor = Color.Red;
						break;
					case WanReturnCode.RETURN_SUCCESS:
						break;
					default:
						strMsg = StringResAccess.GetString("WC_Failed_MsgString");
						lblSystemStatus.Text = strMsg;
						lblSystemStatus.ForeColor = Color.Red;
						break;
				}

				switch (m_WanSimState)
				{
					case SimStatus.READY:
						lblSystemStatus.Text = "";
						break;
					case SimStatus.NOT_PRESENT:
						strMsg = StringResAccess.GetString("SimNotPresentString_Line1");
						lblSystemStatus.Text = strMsg;
						break;
					case SimStatus.REMOVED:
						strMsg = StringResAccess.GetString("SimErrorString_Line1");
						lblSystemStatus.Text = strMsg;
						break;
					case SimStatus.ERROR_SIMIO:
						strMsg = StringResAccess.GetString("SimErrorString_Line1");
						lblSystemStatus.Text = strMsg;
						break;
					case SimStatus.LOCKED:
						strMsg = StringResAccess.GetString("SimLockedString");
						lblSystemStatus.Text = strMsg;
						break;
					case SimStatus.BLOCKED:
						strMsg = StringResAccess.GetString("SimBlockedString");
						lblSystemStatus.Text = strMsg;
						break;
					case SimStatus.ERROR:
						strMsg = StringResAccess.GetString("SimErrorString_Line1");
						lblSystemStatus.Text = strMsg;
						break;
					case SimStatus.ERROR_NW_REJECT:
						strMsg = StringResAccess.GetString("IDS_WC_SIMSTATUS_NetworkReject");
						lblSystemStatus.Text = strMsg;
						break;
				}
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
			return strMsg;
		}

		/// <summary>
		/// Measures both caption widths, takes the larger one with a floor of 75 px, and places
		/// both combo boxes 5 px after it so they line up. Example: captions of 60 and 90 px give
		/// width 90 and a combo Left of caption.Left + 95.
		/// </summary>
		private void AdjustComboControls()
		{
			const string thisMethod = "Win7::panelSignup_LoadStrings: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				System.Drawing.Graphics g1 = wanComboRegion.CreateGraphics();
				System.Drawing.Graphics g2 = wanComboProviders.CreateGraphics();

				SizeF size1, size2;
				float width = 0;
				

				size1 = g1.MeasureString(wanComboRegion.m_caption.Text, wanComboRegion.m_caption.Font);
				size2 = g2.MeasureString(wanComboProviders.m_caption.Text, wanComboProviders.m_caption.Font);
				if (size1.Width > size2.Width)
				{
					width = size1.Width;
				}
				else
				{
					width = size2.Width;
				}
				if (width < 75)
				{
					width = 75;
				}

				wanComboRegion.comboBox1.Left = wanComboRegion.m_caption.Left + Convert.ToInt32(width) + 5;
				wanComboProviders.comboBox1.Left = wanComboProviders.m_caption.Left + Convert.ToInt32(width) + 5;


			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
		}

		/// <summary>
		/// m_bLoaded is set even after a failure, and signup stays disabled while no carrier is
		/// displayed.
		/// </summary>
		private void panelSignup_Load(object sender, System.EventArgs e)
		{
			const string thisMethod = "panelSignup_Load: ";
			Wantracelog.LogEntry(thisMethod + "Entered");

			try
			{
				wanError1.InitializeResourceManager(this.m_rmImages);
				if (!this.panelSignup_LoadStrings())
				{
					throw new Exception("Unable to load strings for panelSignup");

				}
				DisplayCarrierData(false);
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			m_bLoaded = true;

			if (m_DisplayedCarrier == CARRIER_ID.UNKNOWN)
			{
				btnSignup.ButtonEnabled = false;
			}

			Wantracelog.LogEntry(thisMethod + "Exited");
		}

		/// <summary>
		/// gsmState 1 means GSM; any other value is treated as non-GSM.
		/// </summary>
		public void UpdateHardwareCarrierInfo(SPxmlData spd, CARRIER_ID carrierID, int gsmState, bool bInitCompleted)
		{
			const string thisMethod = "UpdateHardwareCarrierInfo: ";
			Wantracelog.LogEntry(thisMethod +
				"Entered, CarrierID(passed in) = " + Wananc_common.ToString(carrierID) +
				" GSM = " + gsmState.ToString() +
				" Init completed = " + Wananc_common.ToString(bInitCompleted));

			m_Wanspd = spd;
			m_HardwareCarrierID = carrierID;
			m_WanIsGSM = gsmState;

			if (m_WanIsGSM == 1)
			{
				m_ProviderIsGSM = true;
			}
			else
			{
				m_ProviderIsGSM = false;
			}
			RefreshDisplay(bInitCompleted);
			Wantracelog.LogEntry(thisMethod + "Exited");
		}

		/// <summary>
		/// Changes the displayed carrier without changing the provider combo's selection.
		/// </summary>
		public void UpdateDisplayedCarrierInfo(SPxmlData spd, CARRIER_ID carrierID, int gsmState, bool bInitCompleted)
		{
			const string thisMethod = "UpdateDisplayedCarrierInfo: ";
			Wantracelog.LogEntry(thisMethod +
				"Entered, CarrierID(passed in) = " + Wananc_common.ToString(carrierID) +
				" GSM = " + gsmState.ToString() +
				" Init completed = " + Wananc_common.ToString(bInitCompleted));

			m_Wanspd = spd;
			m_DisplayedCarrier = carrierID;

			m_WanIsGSM = gsmState;
			if (m_WanIsGSM == 1)
			{
				m_ProviderIsGSM = true;
			}
			else
			{
				m_ProviderIsGSM = false;
			}
			RefreshDisplay(bInitCompleted);
			Wantracelog.LogEntry(thisMethod + "Exited");
		}
		/// <summary>
		/// CARRIER_OTHER disables signup, and UNKNOWN leaves the page as it is. Example: displayed
		/// carrier 150 with GSM state 1 shows the error only when the hardware carrier is not 150.
		/// When no error is shown, signup is enabled only for a real provider row, and
		/// DisplayCarrierData then decides again.
		/// </summary>
		private void RefreshDisplay(bool bInitCompleted)
		{
			const string thisMethod = "RefreshDisplay";
			Wantracelog.LogEntry(thisMethod + ": Entered");
			try
			{
				if (m_DisplayedCarrier == CARRIER_ID.CARRIER_OTHER)
				{
					btnSignup.ButtonEnabled = false;
				}
				if (m_DisplayedCarrier != CARRIER_ID.UNKNOWN)
				{
					if ((Convert.ToInt16(m_DisplayedCarrier) > 99) && (!m_ProviderIsGSM))
					{
						wanError1.Visible = true;
						lblWelcome.Visible = false;
						wanError1.RtfErrorMessage = StringResAccess.GetString("IDS_GSM_SIM_ERROR");
						btnSignup.ButtonEnabled = false;

					}
					else if (((m_HardwareCarrierID != m_DisplayedCarrier) && (m_WanIsGSM == 1)) && (Convert.ToInt16(m_DisplayedCarrier) > 99))
					{
						wanError1.Visible = true;
						lblWelcome.Visible = false;
						wanError1.RtfErrorMessage = StringResAccess.GetString("IDS_GSM_SIM_ERROR");
						btnSignup.ButtonEnabled = false;

					}
					else
					{

						wanError1.Visible = false;
						lblWelcome.Visible = true;
						if ((m_DisplayedCarrier != CARRIER_ID.CARRIER_OTHER) && (wanComboProviders.ItemIndex !=0))
						{
							btnSignup.ButtonEnabled = true;
						}
						DisplayCarrierData(bInitCompleted);
					}
				}
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + ": ***EXCEPTION***: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + ": Exited");
		}
		/// <summary>
		/// -1 from GetGobiFWValueForCarrier means no particular image is needed, so success is
		/// returned without a download; an exception leaves RETURN_UNKNOWN_ERROR.
		/// </summary>
		private WanReturnCode DownloadFirmwareToGobiCard()
		{
			WanReturnCode returnCode = WanReturnCode.RETURN_UNKNOWN_ERROR;
			const string thisMethod = "DownloadFirmwareToGobiCard";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				// if the requested carrier requires a firmware swap...
				// swap it
				int gobiFW = m_Wanspd.GetGobiFWValueForCarrier(m_DisplayedCarrier);
				if (gobiFW != -1)
				{
					returnCode = Wananc_common.DownloadFirmware(m_WanInterface, gobiFW);
				}
				else
				{
					returnCode = WanReturnCode.RETURN_SUCCESS;
				}
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
			return returnCode;
		}

		/// <summary>
		/// Runs on m_ProgressThread; ShowDialog blocks that thread until ByeBye closes the dialog
		/// or the thread is aborted.
		/// </summary>
		private void DisplayProgressDialog()
		{
			const string thisMethod = "DisplayProgressDialog";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				m_ProgressDialog = new ProgressDialog();
				m_ProgressDialog.ProgressMessage = StringResAccess.GetString("IDS_PLEASE_WAIT");
				m_ProgressDialog.ProgressTitle = StringResAccess.GetString("AppTitleLong");
				m_ProgressDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
		}

		/// <summary>
		/// The result of UpdateFirmware is not checked, and ACTIVATE is shown as soon as it
		/// returns, even while background initialization may still be running.
		/// </summary>
		private void btnSignup_Click(object sender, System.EventArgs e)
		{
			try
			{
				UpdateFirmware(false);
				m_ParentTab.ShowPanel("ACTIVATE");
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry("btnSignup_Click ***Exception:" + ex.Message);
			}
		}

		/// <summary>
		/// Update the firmware on the WWAN card.
		/// </summary>
		private bool UpdateFirmware(bool WantToInitialize)
		{
			bool bReturn = false;
			const string thisMethod = "UpdateFirmware";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				// Initialization is requested only when the caller asks for it and none has
				// happened yet.
				bool bInitializeSystem = WantToInitialize && !SystemInitialized;
				bool bDownloadedFirmware = false;
				bool bFirstStartup = false;
				bool bForceSignalCheck = false;
				//  SECTION 0: Decide if we should redo the startup sequence

				if (WantToInitialize)
				{
					// Marked before any work is done, so a later call does not start
					// initialization again.
					SystemInitialized = true;
				}
				int gobiFirmwareImageRunning = Wananc_common.GetCurrentFirmwareImage();
				// -1 means the carrier needs no particular image.
				int gobiFirmwareImageNeeded = m_Wanspd.GetGobiFWValueForCarrier(m_DisplayedCarrier);

				bool bShowProgress = bInitializeSystem;
				if ((m_HardwareID == WanHardwareId.HWID_GOBI_CORAL || m_HardwareID == WanHardwareId.HWID_GOBI_CORAL_QRD) &&
					(gobiFirmwareImageNeeded != gobiFirmwareImageRunning) &&
					(gobiFirmwareImageNeeded != -1))
				{
					bShowProgress = true;
				}
				// On the two CORAL hardware IDs, the first signup that finds no earlier
				// initialization forces a full startup: WantToInitialize false and
				// SystemInitialized false set all four flags.
				if ((m_HardwareID == WanHardwareId.HWID_GOBI_CORAL || m_HardwareID == WanHardwareId.HWID_GOBI_CORAL_QRD) &&
					(WantToInitialize == false) &&
					(SystemInitialized == false))
				{
					SystemInitialized = true;
					bShowProgress = true;
					bInitializeSystem = true;
					bFirstStartup = true;
				}




				// SECTION 1: Do whatever we have to do on the card to prepare it for activation 
				// Note: Displaying the "Please Wait" dialog could block this thread, so we create a 
				// a new thread for it and tell it to close when we're done

				if (bShowProgress)
				{
					// The dialog gets its own thread because ShowDialog would block this one.
					m_ts1 = new ThreadStart(this.DisplayProgressDialog);
					m_ProgressThread = new Thread(m_ts1);
					m_ProgressThread.Start();
				}

				// The firmware download happens only on the CORAL IDs. Any attempt, whether it
				// succeeds or not, forces initialization, but bReturn becomes true only on
				// success.
				if ((gobiFirmwareImageNeeded != gobiFirmwareImageRunning) &&
					(gobiFirmwareImageNeeded != -1))
				{
					if ((m_HardwareID == WanHardwareId.HWID_GOBI_CORAL) ||
						(m_HardwareID == WanHardwareId.HWID_GOBI_CORAL_QRD))
					{
						if (DownloadFirmwareToGobiCard() == WanReturnCode.RETURN_SUCCESS)
						{
							bDownloadedFirmware = true;
							bReturn = true;
						}
						bInitializeSystem = true;
					}
				}

				// SECTION 3: Start up the card again, populate the provider list, and grab the most recent signal strength reading
				if (bInitializeSystem)
				{
					// Initialization runs synchronously after a successful download with a
					// successful MCC/MNC read, or on first startup; otherwise it runs on a
					// BackgroundWorker that finishes in Win7_InitializeCompleted.
					if (bDownloadedFirmware && m_MccMncReadStatus == WCRETURN_CODE.SUCCESS)
					{
						bForceSignalCheck = true;
					}
					else
					{
						bForceSignalCheck = bFirstStartup;
					}
					if (bForceSignalCheck == true)
					{
						// The DoWork handler is called directly with null sender and arguments.
						m_MainForm.MainForm_DoInitialize(null, null);
						m_MainForm.MainForm_UpdateUIAfterInitializationCompleted();
						bReturn = true;
					}
					else
					{
						m_workerThread = new System.ComponentModel.BackgroundWorker();
						m_workerThread.DoWork +=
							new DoWorkEventHandler(m_MainForm.MainForm_DoInitialize);
						m_workerThread.RunWorkerCompleted +=
							new System.ComponentModel.RunWorkerCompletedEventHandler(this.Win7_InitializeCompleted);
						m_workerThread.RunWorkerAsync();
					}
				}

				// Only the synchronous path closes the dialog here, waiting up to 2 seconds for
				// its thread; the background path leaves that to Win7_InitializeCompleted.
				if (bShowProgress)
				{
					if (bForceSignalCheck == true)
					{
						Wantracelog.LogEntry("DEBUG: aborting Progress dialog thread");
						m_ProgressDialog.ByeBye();
						m_ProgressThread.Join(2000);
						Wantracelog.LogEntry("DEBUG: Progress dialog thread joined main thread");
					}

					m_MainForm.Focus();
					m_MainForm.BringToFront();
				}
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
			return bReturn;
		}




		/// <summary>
		/// Uses the link label's own text as the address to open.
		/// </summary>
		private void linkSpInfo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string strURL = ((LinkLabel)sender).Text;
			Wananc_common.LaunchWebSite(strURL);
		}

		/// <summary>
		/// Opens the link text that the rich text box detected in the welcome text.
		/// </summary>
		private void lblWelcome_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			Wantracelog.LogEntry("lblWelcome_LinkClicked Entered, Link clicked = " + e.LinkText);
			Wananc_common.LaunchWebSite(e.LinkText);
			Wantracelog.LogEntry("lblWelcome_LinkClicked Exited");
		}

		/// <summary>
		/// Runs when the worker finishes. It unhooks both handlers and drops the worker, so a later
		/// UpdateFirmware builds a fresh one. It then updates the main form and aborts the progress
		/// thread to close the dialog.
		/// </summary>
		private void Win7_InitializeCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			const string thisMethod = "Win7_InitializeCompleted: ";
			Wantracelog.LogEntry(thisMethod + "Entered");
			try
			{
				m_workerThread.DoWork -=
					new DoWorkEventHandler(m_MainForm.MainForm_DoInitialize);
				m_workerThread.RunWorkerCompleted -=
					new System.ComponentModel.RunWorkerCompletedEventHandler(this.Win7_InitializeCompleted);
				m_workerThread = null;
				m_MainForm.MainForm_UpdateUIAfterInitializationCompleted();


				m_ProgressThread.Abort();
				Wantracelog.LogEntry("DEBUG: closing Progress dialog thread");
				Wantracelog.LogEntry("DEBUG: Raising main window Z order");
				m_MainForm.Focus();
				m_MainForm.BringToFront();
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(thisMethod + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(thisMethod + "Exited");
		}
		/// <summary>
		/// Overloads for Label and RichTextBox, so callers set text the same way on both.
		/// </summary>
		private void SetLabelText(Label labelId, string sText)
		{
			labelId.Text = sText;
		}
		private void SetLabelText(RichTextBox labelId, string sText)
		{
			labelId.Text = sText;
		}
	}
}
