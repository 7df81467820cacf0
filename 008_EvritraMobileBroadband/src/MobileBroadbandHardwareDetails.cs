/*
 * Defines two independent types: a plain data holder for card details whose string fields carry
 * marshalling sizes, and a WPF user control that shows GSM card details. WanCardInformation is
 * only fields with get/set properties, several exposed under names that differ from their fields.
 * GsmHardwareDetails exposes each shown value as a property that reads and writes the Text of a
 * control in its XAML half, and Load fills the captions from localized resources. Load and the
 * value properties are independent: Load sets only the caption labels, the properties only the
 * value controls.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Controls;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    #region Class: WanCardInformation

    /// <summary>
    /// Each MarshalAs ByValTStr attribute declares its string as an inline character buffer of
    /// SizeConst characters when the type is marshalled, so text longer than SizeConst minus one
    /// for the terminator is cut off.
    /// </summary>
    public class WanCardInformation
    {
        /// <summary>
        /// An int, exposed unchanged through IsGsm with no conversion to bool.
        /// </summary>
        private int _IsGSM;
        private int _CarrierId;
        private int _PRLVersion;
        private int _HomeSID;
        private int _HomeNID;
        private int _Nam;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        private string _ESN;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        private string _IMEI;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        private string _IMSI;

        /// <summary>
        /// Uses a 512-character buffer instead of the 80 used by most other strings; ReservedBuffer
        /// uses the same size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        private string _IccId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        private string _PhoneNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        private string _DriverVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        private string _FirmwareVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        private string _ReservedBuffer;

        /// <summary>
        /// Every property is a plain pass-through with no checks; null strings and any int values
        /// are stored as given.
        /// </summary>
        public int IsGsm
        {
            get { return _IsGSM; }
            set { _IsGSM = value; }
        }

        public int CarrierId
        {
            get { return _CarrierId; }
            set { _CarrierId = value; }
        }

        public string Esn
        {
            get { return _ESN; }
            set { _ESN = value; }
        }

        /// <summary>
        /// Exposes _PRLVersion under a longer name; Esn, Imei, Imsi, Iccid and IsGsm differ from
        /// their fields only in casing.
        /// </summary>
        public int PreferredRoamingListVersion
        {
            get { return _PRLVersion; }
            set { _PRLVersion = value; }
        }

        public int HomeSid
        {
            get { return _HomeSID; }
            set { _HomeSID = value; }
        }

        public int HomeNid
        {
            get { return _HomeNID; }
            set { _HomeNID = value; }
        }

        public int Nam
        {
            get { return _Nam; }
            set { _Nam = value; }
        }

        public string Imei
        {
            get { return _IMEI; }
            set { _IMEI = value; }
        }

        public string Imsi
        {
            get { return _IMSI; }
            set { _IMSI = value; }
        }

        public string Iccid
        {
            get { return _IccId; }
            set { _IccId = value; }
        }

        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; }
        }

        public string DriverVersion
        {
            get { return _DriverVersion; }
            set { _DriverVersion = value; }
        }

        public string FirmwareVersion
        {
            get { return _FirmwareVersion; }
            set { _FirmwareVersion = value; }
        }

        public string ReservedBuffer
        {
            get { return _ReservedBuffer; }
            set { _ReservedBuffer = value; }
        }
    }

    #endregion

    /// <summary>
    /// Interaction logic for GsmHardwareDetails.xaml
    /// </summary>
    public sealed partial class GsmHardwareDetails : System.Windows.Controls.UserControl
    {
        #region Public Properties

        /// <summary>
        /// CardId
        /// </summary>
        public String CardId
        {
            // No field of its own: each value property reads and writes the Text of the matching
            // control in the XAML half of this partial class, so the value lives in that control.
            get { return CardIdData.Text; }
            set { CardIdData.Text = value; }
        }

        /// <summary>
        /// SimId
        /// </summary>
        public String SimId
        {
            get { return SimIdData.Text; }
            set { SimIdData.Text = value; }
        }

        /// <summary>
        /// SubscriberId
        /// </summary>
        public String SubscriberId
        {
            get { return SubscriberIdData.Text; }
            set { SubscriberIdData.Text = value; }
        }

        /// <summary>
        /// AdapterDescription
        /// </summary>
        public String AdapterDescription
        {
            get { return AdapterDescriptionData.Text; }
            set { AdapterDescriptionData.Text = value; }
        }

        /// <summary>
        /// DriverVersion
        /// </summary>
        public String DriverVersion
        {
            get { return DriverVersionData.Text; }
            set { DriverVersionData.Text = value; }
        }

        /// <summary>
        /// FirmwareVersion
        /// </summary>
        public String FirmwareVersion
        {
            get { return FirmwareVersionData.Text; }
            set { FirmwareVersionData.Text = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// GsmHardwareDetails
        /// </summary>
        public GsmHardwareDetails()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // Unlike Load, a construction failure is logged and then rethrown, so a caller
                // never gets a half-built control.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);

                // re-throw the exception because the app cannot recover from this error - just want to see if we need to log it and investigate deeper
                throw;
            }
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            bool retVal = false;

            try
            {
                // Returns false, after logging, when LoadStrings reports a failure; it never
                // throws, because exceptions are caught and logged.
                if (LoadStrings())
                {
                    retVal = true;
                }
                else
                {
                    CLog.writeError("LoadStrings returned error", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        #endregion

        #region Private Methods

        private bool LoadStrings()
        {
            bool retVal = false;

            try
            {
                //  Apply localized strings from the current resource pack.
                SubscriberIdLabel.Text = StringResAccess.GetString("IDS_SUBSCRIBER_ID");
                SimIdLabel.Text = StringResAccess.GetString("IDS_SIM_ID");
                // The card-id caption uses the GSM-specific resource key, unlike the other
                // captions.
                CardIdLabel.Text = StringResAccess.GetString("IDS_CARD_ID_LABEL_GSM");
                AdapterDescriptionLabel.Text = StringResAccess.GetString("IDS_ADAPTER_DESCRIPTION");
                DriverVersionLabel.Text = StringResAccess.GetString("IDS_DRIVER_VERSION");
                FirmwareVersionLabel.Text = StringResAccess.GetString("IDS_FIRMWARE_VERSION");

                retVal = true;
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        #endregion
    }
}
