using System;
using System.Windows.Forms;

namespace Wananc
{
	/// <summary>
	/// Contains operator information, including country, code files,
	/// service provider name, and firmware values.
	/// </summary>
	
	public class SpInfo
	{
		private int m_FwValue;	// Firmware value expected for this carrier
		private string m_Country;		// Country (not necessarily Country Profile)
		private string m_TagFile;		// Code file ("Tag") name for an unrestricted carrier
		private string m_TagFileEx;	// Exclusive code file ("Tag") name for restricted carrier

		private string m_CarrierName; // Carrier (NSP) name, "for display only"
		private string m_CarrierID;	// Carrier's account identifier, used for SIMlocking, etc.
		private string m_ServiceName;	// ServiceName, used to create directory names under \Com
		private bool m_GSM;			// GSM flag

		private string m_MccMnc;	// Mobile Country Code / Mobile Network Code from the SIM
		
		// These are simple accessor methods; the new carrier-specific
		// value(s) are passed into them.
		
		/// <summary>
		/// Client country 
		/// </summary>
		public string Country
		{
			get {return m_Country;}
			set {m_Country = value;}
		}

		/// <summary>
		/// Name of unrestricted code/recovery file
		/// </summary>
		public string TagfileName
		{
			get { return m_TagFile; }
			set { m_TagFile = value; }
		}

		/// <summary>
		/// Name of exclusive code/recovery file
		/// </summary>
		public string ExclusiveTagfileName
		{
			get { return m_TagFileEx;}
			set { m_TagFileEx = value;}

		}

		/// <summary>
		/// Carrier's service name
		/// Used for creation of NVRAM directory name
		/// </summary>
		public string ServiceName
		{
			get { return m_ServiceName;}
			set { m_ServiceName = value; }
		}

		/// <summary>
		/// Carrier's name (for display only)
		/// </summary>
		public string CarrierName
		{
			get { return m_CarrierName;}
			set { m_CarrierName = value; }
		}

		/// <summary>
		/// Carrier's account identifier
		/// </summary>
		public string CarrierID
		{
			get { return m_CarrierID;}
			set { m_CarrierID = value; }
		}

		public string MccMnc
		{
			get { return m_MccMnc;}
			set { m_MccMnc = value; }
		}
			
		/// <summary>
		/// Is the phone's current firmware GSM
		/// </summary>
		public bool IsGsm
		{
			get { return m_GSM;}
			set { m_GSM = value;}
		}

		public int FirmwareValue
		{
			get { return m_FwValue;}
			set { m_FwValue = value;}
		}

			
		/// <summary>
		/// SpInfo constructor
		/// </summary>
		public SpInfo()
		{
			// FirmwareValue reads -1 until assigned. Strings start empty, so getters return null
			// only if a caller assigns null.
			m_FwValue = -1;
			m_Country = "";
			m_TagFile = "";
			m_TagFileEx = "";
			m_CarrierName = "";
			m_CarrierID = "";
			m_ServiceName = "";
			m_GSM = false;
			m_MccMnc = "";
		}

		/// <summary>
		/// SpInfo copy constructor
		/// </summary>
		public SpInfo(SpInfo info)
		{
			// info must not be null. All fields are strings, a bool or an int, so the copy and the
			// source share no mutable state.
			m_FwValue = info.m_FwValue;
			m_Country = info.m_Country;
			m_TagFile = info.m_TagFile;
			m_TagFileEx = info.m_TagFileEx;
			m_CarrierName = info.m_CarrierName;
			m_CarrierID = info.m_CarrierID;
			m_ServiceName = info.m_ServiceName;
			m_GSM = info.m_GSM;
			m_MccMnc = info.m_MccMnc;
		}
	}
}

namespace Wananc
{
	/// <summary>
	/// Extends System.Windows.Forms.TabPage with some Wananc-specific features,
	/// including ability to locate and display a WanLitePanel using a string identifier.
	/// 
	/// ShowPanel("Tag")
	/// GetPanelIndex("Tag")
	/// </summary>
	
	public class WanLiteTabPage : System.Windows.Forms.TabPage
	{
		/// <summary>
		/// WanLiteTabPage constructor
		/// </summary>
		public WanLiteTabPage()
		{
		}

		/// <summary>
		/// Retrieves the index of a control on the panel using its string identifier
		/// </summary>
		/// <param name="Tag">A string descriptor of the control</param>
		/// <returns>Input control's index number, or -1 if not found</returns>
		public int GetPanelIndex(string Tag)
		{
			string FName = "WanLiteTabPage_GetPanelIndex: ";
			int index, i;
		
		Wantracelog.LogEntry(FName + "Entered, page = " + this.ToString() + " requested panel = " + Tag);

		index = -1;
		
			try
		{
				// Seek the requested tab page
				for (i = 0; i < this.Controls.Count; i++)
				{
					// Every control on the page must carry a non-null Tag. A null Tag throws here,
					// ending the search early, so the method returns -1 even if a later control
					// matches.
					if (this.Controls[i].Tag.ToString() == Tag)
					{
						// If several controls share a tag, the first one in Controls order wins.
						index = i;
						break;
					}
				}

				
			}		// try

			catch (System.Exception e)
			{
				Wantracelog.LogEntry(FName + "***Exception: " + e.Message);
			}

			// This is logged on both normal and exception paths, so every Entered line has a
			// matching Exited line.
			Wantracelog.LogEntry (FName + "Exited");
			return index;
		}

		/// <summary>
		/// Alternated between multiple WanLitePanels based on
		/// a string descriptor rather than panel index number
		/// </summary>
		/// <param name="panelTag">This page's panel tag string</param>
		/// <returns>Indication of success or failure - true/false</returns>
		public bool ShowPanel(string panelTag)
		{
			string FName = "WanLiteTabPage_ShowTabPanel: ";
			int pageIx;	
			bool retcode;
			int i;
		
			Wantracelog.LogEntry (FName + "Entered, page = " + this.ToString() + " requested panel = " + panelTag);

		pageIx = -1;
			retcode = false;
			i = 0;
				
			try
			{
				pageIx = GetPanelIndex (panelTag);
				if (pageIx < 0)
				{
					// This is thrown into the local catch, so a missing panel is only logged and
					// the caller sees false.
					throw new System.Exception ("Panel " + panelTag + " not found in tab "+ this.ToString());
				}

				// Active panel; make it visible and set header. All
				// others are inactivated.
				for (i = 0; i< this.Controls.Count; i++)
				{
					if (i == pageIx)
					{
						this.Controls[i].Visible = true;
						// The matching control must be a WanLitePanel. Otherwise this cast throws
						// after earlier controls were already hidden, leaving the page with no
						// visible panel and returning false.
						this.Text = "   " + ((WanLitePanel) this.Controls[i]).TabTitle + "   " ;
					}
					else
					{
						// Only one control stays visible, so any non-panel control on the page is
						// hidden too.
						this.Controls[i].Visible = false;
					}
				}

				retcode = true;
			}				// try

			catch (System.Exception e)
			{
				Wantracelog.LogEntry (FName + "***Exception: " + e.Message);
			}

			Wantracelog.LogEntry (FName + "Exited");
			return retcode;
		}
	}

}
