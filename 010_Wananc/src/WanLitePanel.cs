/*
 * Base user control holding state shared by the panels: the WAN interface, image resources, owning
 * form and tab, and the last known carrier, SIM, readiness, activation and hardware values.
 * Derived panels and callers read and fill these through plain get/set properties. Only HardwareID
 * does extra work, caching a display string for the hardware ID.
 */
using System;
using System.Windows.Forms;
using System.Resources;


using DetectWanInterface;

namespace Wananc
{
    public class WanLitePanel : UserControl
	{
		protected WanLiteTabPage m_ParentTab = null;

		protected DetectWanIF m_WanInterface = null;
		protected ResourceManager m_rmImages;
		protected MainForm m_MainForm;

		protected bool m_bSignupModeOnly;
		protected SPxmlData m_Wanspd = null;

		protected CARRIER_ID m_WanCarrierID;
		/// <summary>
		/// An int rather than a bool; WanGSMState passes it through unchanged, starting at 0.
		/// </summary>
		protected int m_WanIsGSM = 0;

		protected String m_TabTitle = "";
		protected WanReturnCode m_WanReadyResult;
		protected SimStatus m_WanSimState;
		/// <summary>
		/// Reads as WAS_Activating until a caller sets WanActivation.
		/// </summary>
		protected WC_ActivationState m_WanActivationState = WC_ActivationState.WAS_Activating;

		protected WanHardwareId m_HardwareID;
		/// <summary>
		/// Holds "-" until HardwareID is first assigned.
		/// </summary>
		protected String m_shwID = "-";

		public WanHardwareId HardwareID
		{
			get
			{
				return (m_HardwareID);
			}
			set
			{
				m_HardwareID = value;
				// Recomputed on every assignment, so after the first one m_shwID always matches
				// m_HardwareID.
				m_shwID = DetectWanStringValues.HwIDToString(m_HardwareID);
			}
		}

		public bool SignupOnly
		{
			get
			{
				return (m_bSignupModeOnly);
			}
			set
			{
				m_bSignupModeOnly = value;
			}
		}

		public SimStatus WanSimState
		{
			get
			{
				return (m_WanSimState);
			}
			set
			{
				m_WanSimState = value; 
			}		
		}

		public WanReturnCode WanReadyResult
		{
			get
			{
				return (m_WanReadyResult);
			}
			set
			{
				m_WanReadyResult = value;
			}
		}

		public WC_ActivationState WanActivation
		{
			get
			{
				return (m_WanActivationState);
			}
			set
			{
				m_WanActivationState = value;
			}
		}

		public CARRIER_ID WanCarrierID
		{
			get
			{
				return (m_WanCarrierID);
			}
			set
			{
				m_WanCarrierID = value;
			}
		}

		public int WanGSMState
		{
			get
			{
				return (m_WanIsGSM);
			}
			set
			{
				m_WanIsGSM = value;
			}
		}

		public String TabTitle
		{
			get
			{
				return (m_TabTitle);
			}
			set
			{
				m_TabTitle = value;
			} 
		}
	}
}
