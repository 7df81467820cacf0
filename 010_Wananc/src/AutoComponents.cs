using System;
using System.Windows.Forms;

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
