//-----------------------------------------------------------------------

namespace Evritra.MobileBroadband
{
    using System;
    using System.Data;
    using System.Xml;
    using System.IO;
    using System.Diagnostics;
    using System.Collections;
    using System.Globalization;
    using Evritra.MobileBroadband.Logging;
    using Evritra.TVT.Core.Logging;
    using DetectWanInterface;
    using Evritra.MobileBroadband.Strings;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Diagnostics.CodeAnalysis;
    using WanXmlDecryptor = Wananc.WanXmlDecryptor;

    /// <summary>
    /// A data class to hold available provider data (from XML file)
    /// </summary>
    public class ServiceProviderXmlData
    {
        #region constants
        /// <summary>
        /// Bare file name of the provider data, with no directory part. ReadXmlDataFile passes it
        /// unchanged to WanXmlDecryptor.GetXmlTextReaderDecryptor each time Load runs, so every
        /// Load reads and decrypts this file again, even though the provider list itself is cached
        /// only once.
        /// </summary>
        private const string XmlFilePath = "wanancsp.dat";
        /// <summary>
        /// Used only by GetCarrierIdForMccmnc(string), and the test there is strict: the input must
        /// be longer than this value. A 5-character code such as "31041" is logged as too short and
        /// gives WanCarrierId.None, while a 6-character code such as "310410" goes on to the list
        /// scan.
        /// </summary>
        private const int MinimumMccMncLength = 5;

        /// <summary>
        /// ConvertTagToEnum upper-cases only its input before comparing, so these three tags must
        /// stay upper-case for "internet", "Ota" or "phone" in the XML to match them.
        /// </summary>
        private const string InternetTag = "INTERNET";
        private const string OtaTag = "OTA";
        private const string PhoneTag = "PHONE";

        /// <summary>
        /// Panel names from the activate row are compared with these using OrdinalIgnoreCase.
        /// STANDARD selects a single-entry fill for the phone, internet and OTA panels, and
        /// CDMAPHONE selects the multi-entry fill, which only the phone and internet panels accept.
        /// </summary>
        private const string StandardPanelName = "STANDARD";
        private const string CdmaPhonePanelName = "CDMAPHONE";

        /// <summary>
        /// Inclusive upper bound of the 1-based loops in PopulateCdmaPhonePanelEntries and
        /// PopulateCdmaInternetPanelEntires, so they read Entry1, Entry2 and Entry3. Raising it
        /// requires matching columns in the activate table, because reading a column the table
        /// lacks makes the DataRow indexer throw and the fill method return false.
        /// </summary>
        private const int CdmaPhonePanelNumEntries = 3;
        #endregion constants

        #region data
        /// <summary>
        /// Cache of one ServiceProviderInfo per usable serviceProvider row. It stays null until the
        /// first Load calls CacheProviderData and is never rebuilt after that. Until then, every
        /// lookup method returns its default value: None, -1 or _unSupportedProvider.
        /// </summary>
        private ArrayList _spInfoList = null;
        /// <summary>
        /// Default result of both GetServiceProviderInfo overloads. AddDataToProviderRecord sets it
        /// from the entry whose resolved ServiceName is "Unknown", so it stays null before the
        /// first Load or when the file has no such entry, and callers then get null back on a miss.
        /// </summary>
        private ServiceProviderInfo _unSupportedProvider = null;
        /// <summary>
        /// Fields from here through iconid hold the data for the one carrier that Load selected.
        /// ProcessCarrierInfoRecord writes most of them through the matching properties, and
        /// nothing clears them between Load calls, so a value from an earlier Load remains until a
        /// later one overwrites it.
        /// </summary>
        string _carrierId = null;
        /// <summary>
        /// Inside GetCarrierIdForMccmnc the name mccmnc means the parameter, and inside
        /// AddDataToProviderRecord it means a local, so those methods never read or write this
        /// field; only the Mccmnc property touches it.
        /// </summary>
        string mccmnc = null;
        string carrierName = null;
        /// <summary>
        /// ProcessChildRecord and ProcessCarrierInfoRecord each declare a local named serviceName
        /// that hides this field; only the ServiceName setter stores into it.
        /// </summary>
        string serviceName = null;
        string homepage = null;
        string country = null;
        string languages = null;
        string tagfile = null;
        string tagfileEx = null;

        /// <summary>
        /// Logo and welcome-page fields, filled by ProcessCarrierImageRecord and
        /// ProcessCarrierWelcomePageRecord from the "&lt;language&gt;_images" and
        /// "&lt;language&gt;_welcome" rows of the selected carrier.
        /// </summary>
        string logoImageOnBlack = null;
        string logoImageOnWhite = null;
        string welcomeText1 = null;
        string welcomeText2 = null;
        string welcomeText3 = null;
        string welcomeFootnoteText = null;

        /// <summary>
        /// Activation-page fields, assigned directly inside Load from the first
        /// "&lt;language&gt;_activate" row. A column with no value arrives as an empty string,
        /// because DBNull.ToString() returns "".
        /// </summary>
        string activateIntroText = null;
        string activateMethodText1 = null;
        string activateMethodText2 = null;
        string activateMethodText3 = null;
        string activateMethodText4 = null;
        string activateLinkText = null;
        string activateLinkTarget = null;
        string activateLinkAssociation = null;
        string activateButtonText = null;
        string activateButtonTarget = null;
        string activateButtonParameters = null;
        string activateButtonAssociation = null;
        string activateTandCFile = null;
        string activateRichText = null;
        string activateRichTextWithPlugIn = null;
        string m_ActivateChoice1Text = null;
        string m_ActivateChoice2Text = null;
        string m_ActivateChoice3Text = null;

        /// <summary>
        /// These start as None and are replaced by ConvertTagToEnum results in Load. A tag it does
        /// not recognise also gives None, so None means either no Load yet or an unknown or empty
        /// tag.
        /// </summary>
        ActivationChoice m_ActivationChoice1 = ActivationChoice.None;
        ActivationChoice m_ActivationChoice2 = ActivationChoice.None;
        ActivationChoice m_ActivationChoice3 = ActivationChoice.None;

        /// <summary>
        /// Created once in the constructor and never reassigned, so the three entry-list properties
        /// always return the same ArrayList instances. The Populate methods only clear and append
        /// to them.
        /// </summary>
        ArrayList m_PhoneActivationPanelEntries = null;
        ArrayList m_InternetActivationPanelEntries = null;
        ArrayList m_OtaActivationPanelEntries = null;
        /// <summary>
        /// Panel names read from the activate row. Load calls the matching Populate method only
        /// when a name is non-empty, so an empty name leaves that panel's entry list as it was.
        /// </summary>
        string m_PhoneActivationPanel = null;
        string m_InternetActivationPanel = null;
        string m_OtaActivationPanel = null;

        /// <summary>
        /// Support-page fields, filled by ProcessCarrierSupportPageRecord from the
        /// "&lt;language&gt;_support" row.
        /// </summary>
        string supportEvritraText = null;
        string supportEvritraURL = null;
        string supportEvritraPhoneNumber = null;
        string supportVendorText = null;
        string supportVendorURL = null;
        string supportVendorPhoneNumber = null;
        string supportVendorRichText = null;

        string gsmApn = null;
        string gsmUsername = null;
        string gsmPwd = null;
        string gsmDns1 = null;
        string gsmDns2 = null;
        string authType = null;
        string iconid = null;
        /// <summary>
        /// Filled with the other support fields from the supportFooterText and
        /// supportEvritraRichText columns.
        /// </summary>
        string m_SupportFooterText = null;
        string m_SupportEvritraRichText = null;
        /// <summary>
        /// Starts as an empty string rather than null, so ActivateButtonParameters2 reads "" before
        /// any Load. Load later overwrites it with the column text before running the
        /// %PROGRAM_FILES% replacement.
        /// </summary>
        string activateButtonParameters2 = "";

        /// <summary>
        /// SkipActivationChoices
        /// </summary>
        public bool SkipActivationChoices
        {
            // Set by ProcessCarrierInfoRecord from the SkipActivationChoices column, and false
            // when that text does not parse as a boolean.
            get;
            set;
        }
        /// <summary>
        /// Support Evritra Rich Text
        /// </summary>
        public string SupportEvritraRichText
        {
            get { return m_SupportEvritraRichText; }
            set { m_SupportEvritraRichText = value; }
        }

        /// <summary>
        /// Footer Text
        /// </summary>
        public string SupportFooterText
        {
            get { return m_SupportFooterText; }
            set { m_SupportFooterText = value; }
        }

        /// <summary>
        /// Activation Choice 1
        /// </summary>
        public ActivationChoice ActivationChoice1
        {
            get { return m_ActivationChoice1; }
            set { m_ActivationChoice1 = value; }
        }

        /// <summary>
        /// Activation Text 1
        /// </summary>
        public string ActivationChoice1Text
        {
            get { return m_ActivateChoice1Text; }
            set { m_ActivateChoice1Text = value; }
        }

        /// <summary>
        /// Activation Choice 2
        /// </summary>
        public ActivationChoice ActivationChoice2
        {
            get { return m_ActivationChoice2; }
            set { m_ActivationChoice2 = value; }
        }

        /// <summary>
        /// Activation Text 2
        /// </summary>
        public string ActivationChoice2Text
        {
            get { return m_ActivateChoice2Text; }
            set { m_ActivateChoice2Text = value; }
        }

        /// <summary>
        /// Activation Choice 3
        /// </summary>
        public ActivationChoice ActivationChoice3
        {
            get { return m_ActivationChoice3; }
            set { m_ActivationChoice3 = value; }
        }

        /// <summary>
        /// Activation Text 3
        /// </summary>
        public string ActivationChoice3Text
        {
            get { return m_ActivateChoice3Text; }
            set { m_ActivateChoice3Text = value; }
        }

        /// <summary>
        /// Carrier Id
        /// </summary>
        public string CarrierId
        {
            get { return _carrierId; }
            set { _carrierId = value; }
        }

        /// <summary>
        /// MCC/MNC
        /// </summary>
        public string Mccmnc
        {
            get { return mccmnc; }
            set { mccmnc = value; }
        }

        /// <summary>
        /// Carrier Name
        /// </summary>
        public string CarrierName
        {
            get { return carrierName; }
            set { carrierName = value; }
        }

        /// <summary>
        /// Service Name
        /// </summary>
        public string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }

        /// <summary>
        /// Home Page
        /// </summary>
        public string Homepage
        {
            get { return homepage; }
            set { homepage = value; }
        }

        /// <summary>
        /// Country
        /// </summary>
        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        /// <summary>
        /// TagFile
        /// </summary>
        public string TagFile
        {
            get { return tagfile; }
            set { tagfile = value; }
        }

        /// <summary>
        /// ExclusiveTagFile
        /// </summary>
        public string ExclusiveTagFile
        {
            get { return tagfileEx; }
            set { tagfileEx = value; }
        }

        /// <summary>
        /// Languages
        /// </summary>
        public string Languages
        {
            get { return languages; }
            set { languages = value; }
        }

        /// <summary>
        /// Icon Id
        /// </summary>
        public string IconId
        {
            get { return iconid; }
            set { iconid = value; }
        }

        /// <summary>
        /// Logo Image On Black
        /// </summary>
        public string LogoImageOnBlack
        {
            get { return logoImageOnBlack; }
            set { logoImageOnBlack = value; }
        }

        /// <summary>
        /// Logo Image On White
        /// </summary>
        public string LogoImageOnWhite
        {
            get { return logoImageOnWhite; }
            set { logoImageOnWhite = value; }
        }

        /// <summary>
        /// Welcome Text 1
        /// </summary>
        public string WelcomeText1
        {
            get { return welcomeText1; }
            set { welcomeText1 = value; }
        }

        /// <summary>
        /// Welcome Text 2
        /// </summary>
        public string WelcomeText2
        {
            get { return welcomeText2; }
            set { welcomeText2 = value; }
        }

        /// <summary>
        /// Welcome Text 3
        /// </summary>
        public string WelcomeText3
        {
            get { return welcomeText3; }
            set { welcomeText3 = value; }
        }

        /// <summary>
        /// Welcome Footnote Text
        /// </summary>
        public string WelcomeFootnoteText
        {
            get { return welcomeFootnoteText; }
            set { welcomeFootnoteText = value; }
        }

        /// <summary>
        /// Activate Intro Text
        /// </summary>
        public string ActivateIntroText
        {
            get { return activateIntroText; }
            set { activateIntroText = value; }
        }

        /// <summary>
        /// Activate Method Text 1
        /// </summary>
        public string ActivateMethodText1
        {
            get { return activateMethodText1; }
            set { activateMethodText1 = value; }
        }

        /// <summary>
        /// Activate Method Text 2
        /// </summary>
        public string ActivateMethodText2
        {
            get { return activateMethodText2; }
            set { activateMethodText2 = value; }
        }

        /// <summary>
        /// Activate Method Text 3
        /// </summary>
        public string ActivateMethodText3
        {
            get { return activateMethodText3; }
            set { activateMethodText3 = value; }
        }

        /// <summary>
        /// Activate Method Text 4
        /// </summary>
        public string ActivateMethodText4
        {
            get { return activateMethodText4; }
            set { activateMethodText4 = value; }
        }

        /// <summary>
        /// Activate Link Text
        /// </summary>
        public string ActivateLinkText
        {
            get { return activateLinkText; }
            set { activateLinkText = value; }
        }

        /// <summary>
        /// Activate Link Target
        /// </summary>
        public string ActivateLinkTarget
        {
            get { return activateLinkTarget; }
            set { activateLinkTarget = value; }
        }

        /// <summary>
        /// Activate Link Association
        /// </summary>
        public string ActivateLinkAssociation
        {
            get { return activateLinkAssociation; }
            set { activateLinkAssociation = value; }
        }

        /// <summary>
        /// Activate Button Text
        /// </summary>
        public string ActivateButtonText
        {
            get { return activateButtonText; }
            set { activateButtonText = value; }
        }

        /// <summary>
        /// Activate Button Target
        /// </summary>
        public string ActivateButtonTarget
        {
            get { return activateButtonTarget; }
            set { activateButtonTarget = value; }
        }

        /// <summary>
        /// Activate Button Parameters
        /// </summary>
        public string ActivateButtonParameters
        {
            get { return activateButtonParameters; }
            set { activateButtonParameters = value; }
        }

        /// <summary>
        /// ActivateButtonParameters2
        /// </summary>
        public string ActivateButtonParameters2
        {
            get { return activateButtonParameters2; }
            set { activateButtonParameters2 = value; }
        }

        /// <summary>
        /// Activate Button Association
        /// </summary>
        public string ActivateButtonAssociation
        {
            get { return activateButtonAssociation; }
            set { activateButtonAssociation = value; }
        }

        /// <summary>
        /// Activate Terms And Conditions File
        /// </summary>
        public string ActivateTermsAndConditionsFile
        {
            get { return activateTandCFile; }
            set { activateTandCFile = value; }
        }

        /// <summary>
        /// Activate Methods With Plug-In
        /// </summary>
        public string ActivateMethodsWithPlugIn
        {
            get { return activateRichTextWithPlugIn; }
            set { activateRichTextWithPlugIn = value; }
        }

        /// <summary>
        /// Activate Methods
        /// </summary>
        public string ActivateMethods
        {
            get { return activateRichText; }
            set { activateRichText = value; }
        }

        /// <summary>
        /// Support Evritra Text
        /// </summary>
        public string SupportEvritraText
        {
            get { return supportEvritraText; }
            set { supportEvritraText = value; }
        }

        /// <summary>
        /// Support Evritra Site
        /// </summary>
        public string SupportEvritraSite
        {
            get { return supportEvritraURL; }
            set { supportEvritraURL = value; }
        }

        /// <summary>
        /// Support Evritra Phone Number
        /// </summary>
        public string SupportEvritraPhoneNumber
        {
            get { return supportEvritraPhoneNumber; }
            set { supportEvritraPhoneNumber = value; }
        }

        /// <summary>
        /// Support Vendor Text
        /// </summary>
        public string SupportVendorText
        {
            get { return supportVendorText; }
            set { supportVendorText = value; }
        }

        /// <summary>
        /// supportVendorRichText
        /// </summary>
        public string SupportVendorRichText
        {
            get { return supportVendorRichText; }
            set { supportVendorRichText = value; }
        }

        /// <summary>
        /// Support Vendor Site
        /// </summary>
        public string SupportVendorSite
        {
            get { return supportVendorURL; }
            set { supportVendorURL = value; }
        }

        /// <summary>
        /// Support Vendor Phone Number
        /// </summary>
        public string SupportVendorPhoneNumber
        {
            get { return supportVendorPhoneNumber; }
            set { supportVendorPhoneNumber = value; }
        }

        /// <summary>
        /// GSM APN
        /// </summary>
        public string GsmApn
        {
            get { return gsmApn; }
            set { gsmApn = value; }
        }

        /// <summary>
        /// GSM_Username
        /// </summary>
        public string GsmUserName
        {
            get { return gsmUsername; }
            set { gsmUsername = value; }
        }

        /// <summary>
        /// GSM_Password
        /// </summary>
        public string GsmPassword
        {
            get { return gsmPwd; }
            set { gsmPwd = value; }
        }

        /// <summary>
        /// GSM_DNS1
        /// </summary>
        public string GsmDns1
        {
            get { return gsmDns1; }
            set { gsmDns1 = value; }
        }

        /// <summary>
        /// GSM_DNS2
        /// </summary>
        public string GsmDns2
        {
            get { return gsmDns2; }
            set { gsmDns2 = value; }
        }

        /// <summary>
        /// Auth_type
        /// </summary>
        public string AuthType
        {
            get { return authType; }
            set { authType = value; }
        }

        /// <summary>
        /// List of all available service providers
        /// </summary>
        public ArrayList ServiceProviders
        {
            // Returns the live cache itself, not a snapshot. It is null before the first Load, and
            // anything a caller adds or removes also changes what the lookup methods scan.
            get { return _spInfoList; }
        }

        /// <summary>
        /// List of all Phone Activation Panel Entries found in the XML
        /// </summary>
        public ArrayList PhoneActivationPanelEntries
        {
            // Same instance for the life of the object. It is cleared and refilled by the phone
            // panel fill methods, so a reference kept by a caller changes when Load runs again.
            get { return m_PhoneActivationPanelEntries; }
        }

        /// <summary>
        /// List of all Internet Activation Panel Entries found in the XML
        /// </summary>
        public ArrayList InternetActivationPanelEntries
        {
            // Same instance for the life of the object, filled by the internet panel methods
            // chosen from InternetActivationPanel.
            get { return m_InternetActivationPanelEntries; }
        }

        /// <summary>
        /// List of all OTA Activation Panel Entries found in the XML
        /// </summary>
        public ArrayList OverTheAirActivationPanelEntries
        {
            // Same instance for the life of the object, filled only for a STANDARD OTA panel.
            get { return m_OtaActivationPanelEntries; }
        }

        /// <summary>
        /// Phone Activation Panel Name found in the XML
        /// </summary>
        public string PhoneActivationPanel
        {
            get { return m_PhoneActivationPanel; }
            set { m_PhoneActivationPanel = value; }
        }

        /// <summary>
        /// Internet Activation Panel Name found in the XML
        /// </summary>
        public string InternetActivationPanel
        {
            get { return m_InternetActivationPanel; }
            set { m_InternetActivationPanel = value; }
        }

        /// <summary>
        /// OTA Activation Panel name found in the XML
        /// </summary>
        public string OverTheAirActivationPanel
        {
            get { return m_OtaActivationPanel; }
            set { m_OtaActivationPanel = value; }
        }
        #endregion data

        #region functions

        /// <summary>
        /// constructor
        /// </summary>
        public ServiceProviderXmlData ()
        {
            try 
            {
                // The three entry lists are allocated here so the Populate methods and the list
                // properties can rely on non-null instances without checking.
                m_InternetActivationPanelEntries = new ArrayList();
                m_OtaActivationPanelEntries = new ArrayList();
                m_PhoneActivationPanelEntries = new ArrayList();
            
                if (m_InternetActivationPanelEntries == null ||
                    m_OtaActivationPanelEntries == null ||
                    m_PhoneActivationPanelEntries == null )
                {
                    CLog.writeError("Unable to allocate memory for Activation panel entries",
                        HokusaiLogInfo.MethodName(), 0, null, null);
                }
            }
            catch(Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                    0, null, null);
                // The constructor is the only method here that rethrows. Every other method
                // catches, logs through CLog.writeException and returns a default value instead.
                throw;
            }
        }

        /// <summary>
        /// Lookup WanCarrierId id based on providerName
        /// </summary>
        /// <param name="providerName">Service Provider Name</param>
        /// <returns>WanCarrierId for service provider</returns>
        public WanCarrierId GetCarrierIdForProvider(string providerName)
        {
            // Linear scan of the cached list in file order, where the first entry whose
            // ServiceName equals providerName exactly (ordinal and case-sensitive) wins. The
            // stored ServiceName is the text that StringResAccess.GetString resolved, not the raw
            // XML key, so callers must pass that resolved text.
            WanCarrierId carrierId = WanCarrierId.None;
            try  
            {
                if (!string.IsNullOrEmpty(providerName))
                {
                    if (HokusaiLogInfo.IsArrayValid(_spInfoList))
                    {
                        foreach (ServiceProviderInfo provider in _spInfoList)
                        {
                            if (provider != null && provider.ServiceName.Equals(providerName))
                            {
                                // CarrierId is stored as column text. For example, "12" converts
                                // to 12 and is cast to WanCarrierId even if 12 is not a named
                                // member. Non-numeric or empty text throws FormatException, which
                                // the catch below turns into a None result.
                                int iCarrierId = Convert.ToInt32(
                                                    provider.CarrierId, 
                                                    CultureInfo.InvariantCulture);
                                carrierId = (WanCarrierId)iCarrierId;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    CLog.writeError("providerName is null or empty", HokusaiLogInfo.MethodName(), 
                                    0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            // None here covers all of these cases: empty name, list not yet cached, no match, or a
            // conversion failure.
            return carrierId;
        }

        /// <summary>
        /// GetCarrierIdForMccmnc
        /// </summary>
        /// <param name="mccmnc"></param>
        /// <returns></returns>
        public WanCarrierId GetCarrierIdForMccmnc(string mccmnc)
        {
            // Maps a textual MCC/MNC to a carrier by scanning the cache in file order and taking
            // the first entry whose stored mccmnc contains the input.
            WanCarrierId carrierId = WanCarrierId.None;
            try 
            {
                if (!string.IsNullOrEmpty(mccmnc))
                {
                    // Strict length test against MinimumMccMncLength, so a 5-character code is
                    // rejected and only 6 or more characters are looked up.
                    if (mccmnc.Length > MinimumMccMncLength)
                    {
                        if (HokusaiLogInfo.IsArrayValid(_spInfoList))
                        {
                            foreach (ServiceProviderInfo provider in _spInfoList)
                            {
                                // Contains is a substring test. A stored value that holds several
                                // codes in one string, or a longer code that embeds the input,
                                // also matches. An entry with an empty mccmnc column holds "" and
                                // never matches, because empty input was already rejected above.
                                if (provider != null && provider.Mccmnc.Contains(mccmnc))
                                {
                                    int iCarrierId = Convert.ToInt32(
                                                    provider.CarrierId,
                                                    CultureInfo.InvariantCulture);
                                    carrierId = (WanCarrierId)iCarrierId;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        CLog.writeError("mccmnc is too short: mccmnc = " + mccmnc, 
                                        HokusaiLogInfo.MethodName(), 0, null, null);
                    }
                }
                else
                {
                    CLog.writeError("mccmnc is null or empty", HokusaiLogInfo.MethodName(), 0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return carrierId;
        }

        /// <summary>
        /// Lookup WanCarrierId id based on mccmnc
        /// </summary>
        /// <param name="mccmnc">MCC/MNC</param>
        /// <returns>WanCarrierId for service provider</returns>
        public WanCarrierId GetCarrierIdForMccmnc(int mccmnc)
        {
            // The string overload catches its own exceptions and returns None on any miss, so its
            // result replaces this NotGsmCdma default. The default shows only if the conversion
            // line itself throws.
            WanCarrierId carrierId = WanCarrierId.NotGsmCdma;
            try
            {
                // Integer formatting drops leading zeros. For example, 310410 becomes "310410" and
                // passes the length test, but a code written "00101" arrives as 101, becomes
                // "101", and is rejected as too short.
                carrierId = GetCarrierIdForMccmnc(mccmnc.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return carrierId;
        }

        /// <summary>
        /// Public interface to return XML attributes
        /// </summary>
        /// <param name="providerName">providerName</param>
        /// <returns>W1500 Service Provider Info</returns>
        public ServiceProviderInfo GetServiceProviderInfo(string providerName)
        {
            // Returns the cached entry whose ServiceName equals providerName exactly, or
            // _unSupportedProvider when nothing matches, the name is empty, the list is not
            // cached, or an exception occurs. That fallback can itself be null.
            ServiceProviderInfo provider = this._unSupportedProvider;
            
            try 
            {
                if (!string.IsNullOrEmpty(providerName))
                {
                    if (HokusaiLogInfo.IsArrayValid(_spInfoList))
                    {
                        foreach (ServiceProviderInfo checker in _spInfoList)
                        {
                            if (checker != null)
                            {
                                // An entry without a ServiceName is logged and skipped, and the
                                // scan goes on to the next entry instead of failing.
                                if ( checker.ServiceName != null)
                                {
                                    if (checker.ServiceName.Equals(providerName))
                                    {
                                        provider = checker;
                                        break;
                                    }
                                }
                                else
                                {
                                    CLog.writeError("ServiceName for a provider is null",
                                        HokusaiLogInfo.MethodName(),0, null, null);
                                }
                            }
                        }
                    }
                }
                else
                {
                    CLog.writeError("providerName is null or empty", HokusaiLogInfo.MethodName(),0, 
                                    null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
            }
            return provider;
        }

        /// <summary>
        /// GetServiceProviderInfo
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ServiceProviderInfo GetServiceProviderInfo(WanCarrierId id)
        {
            // Looks up a cached entry by converting each CarrierId text to an int and comparing it
            // with id. The conversion sits inside the single try, so one non-numeric or empty
            // carrierId ends the whole scan with the fallback, even if a later entry would have
            // matched.
            ServiceProviderInfo provider = this._unSupportedProvider;
            
            try 
            {
                if (HokusaiLogInfo.IsArrayValid(_spInfoList))
                {
                    foreach (ServiceProviderInfo checker in _spInfoList)
                    {
                        if (checker != null)
                        {
                            if (checker.CarrierId != null)
                            {
                                    WanCarrierId foundId = (WanCarrierId)Convert.ToInt32(
                                                    checker.CarrierId, 
                                                    CultureInfo.InvariantCulture);
                                    // The first match in file order wins. For example, two rows
                                    // with carrierId "4" both map to WanCarrierId 4, and only the
                                    // earlier one is returned.
                                    if (foundId == id)
                                    {
                                        provider = checker;
                                        break;
                                    }
                            }
                            else
                            {
                                CLog.writeError("CarrierId for a provider is null",
                                    HokusaiLogInfo.MethodName(), 0, null, null);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 0, null, null);
            }
            return provider;
        }

        /// <summary>
        /// Get FW value (if any) for a given carrier
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetGobiFWValueForCarrier(WanCarrierId id)
        {
            // -1 is returned both when no entry matches id and when the matching entry's GobiFWID
            // column was not a number, because AddDataToProviderRecord stores -1 in that case.
            // Callers cannot tell these two cases apart.
            int carrierGobiFwVal = -1;
            
            try
            {
                if (HokusaiLogInfo.IsArrayValid(_spInfoList))
                {
                    foreach (ServiceProviderInfo checker in _spInfoList)
                    {
                        if (checker != null)
                        {
                            if (checker.CarrierId != null)
                            {
                                // Same text-to-int conversion as
                                // GetServiceProviderInfo(WanCarrierId), so one bad carrierId also
                                // aborts this scan and leaves -1.
                                WanCarrierId foundId = (WanCarrierId)Convert.ToInt32(
                                                checker.CarrierId, 
                                                CultureInfo.InvariantCulture);
                                if (foundId == id)
                                {
                                    carrierGobiFwVal = checker.FirmwareValue;
                                    break;
                                }
                            }
                            else
                            {
                                CLog.writeError("CarrierId for a provider is null",
                                    HokusaiLogInfo.MethodName(), 0, null, null);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return carrierGobiFwVal;
        }

        /// <summary>
        /// Load provider xml data from encrypted xml file
        /// </summary>
        /// <param name="wanCarrier">WanCarrierId</param>
        /// <param name="language">language</param>
        /// <returns>true if data loaded successfully false otherwise</returns>
        public bool Load(
            WanCarrierId wanCarrier,
            string language)
        {
            // Returns true once the carrier's language row is found and every section has been
            // attempted. Failures in the image, welcome, activate, panel or support sections are
            // only logged and do not turn the result false.
            bool bLoaded = false;
            try
            {
                // Only a null language is rejected here. Any other value, including an empty
                // string, goes on to langExistsForSP, which falls back to "en" when the relation
                // it builds has no rows or cannot be resolved.
                if (language != null)
                {
                    // Decrypts and parses the whole file on every call. A null result means the
                    // decryptor or reader could not be created, and Load then returns false after
                    // logging.
                    DataSet decryptedData = ReadXmlDataFile();
                    if (decryptedData != null)
                    {
                        // DataSet.ReadXml infers one table per repeated element and names the
                        // nesting relations parent_child. That is where the table and relation
                        // names used below, such as serviceProvider_carrierInfo, come from.
                        DataRowCollection serviceProviders =
                            decryptedData.Tables["serviceProvider"].Rows;

                        if (serviceProviders != null)
                        {
                            // Convert.ToInt32 on an enum value yields its underlying integer,
                            // which is then compared as invariant text with each row's carrierId
                            // column.
                            int iCarrierId = Convert.ToInt32(wanCarrier, 
                                                             CultureInfo.InvariantCulture);
                            
                            // The cache is built before the carrier lookup, so the lookup methods
                            // work after the first Load even when this carrier has no usable data.
                            // Only the first Load on an object actually builds it.
                            if (!CacheProviderData(serviceProviders))
                            {
                                CLog.writeError("Error caching service provider data",
                                                HokusaiLogInfo.MethodName(), 0, null, null);
                            }

                            //If invalid WanCarrierId provide value for Not GSM/CDMA
                            if (!carrierExistsInXML(serviceProviders, iCarrierId))
                            {
                                // An id absent from the file is replaced by the NotGsmCdma value,
                                // so that entry's data is loaded instead. If the file lacks that
                                // entry as well, the loop below finds no row and Load returns
                                // false.
                                iCarrierId = (int)WanCarrierId.NotGsmCdma;
                            }

                            // The loop stops at the first row with this carrierId that also has a
                            // language row. A matching row without one is logged, and the scan
                            // goes on to any later row with the same carrierId.
                            foreach (DataRow dr in serviceProviders)
                            {
                                if (dr != null)
                                {
                                    if (dr["carrierId"].ToString().Equals(
                                        iCarrierId.ToString(CultureInfo.InvariantCulture)))
                                    {
                                         DataRow[] childRows =
                                             dr.GetChildRows("serviceProvider_carrierInfo");

                                        if (childRows != null)
                                        {
                                            // Only the first carrierInfo row of the
                                            // serviceProvider is used.
                                            DataRow child = childRows[0];

                                            // Get .NET WAN API info

                                            if (!ProcessCarrierInfoRecord(child, iCarrierId))
                                            {
                                                CLog.writeError("ProcessCarrierInfoRecord returned error for carrier: " + 
                                                                iCarrierId.ToString(CultureInfo.InvariantCulture),
                                                                HokusaiLogInfo.MethodName(), 0, null, null);
                                            }

                                            // match the requested language, if available
                                            // this simply verifies that the language exists
                                            if (!langExistsForSP(dr, language))
                                            {
                                                // if the requested language does not exist, fall back
                                                // to English, which is expected to always exist
                                                language = "en";
                                            }

                                            // Built after the possible fallback, so the requested
                                            // language decides the name. For example, "de" gives
                                            // "serviceProvider_DE" when that relation has rows,
                                            // and "serviceProvider_EN" otherwise.
                                            string parentChildRelationship = 
                                                "serviceProvider_" + language.ToUpperInvariant();

                                            DataRow[] logoChildRows = 
                                                dr.GetChildRows(parentChildRelationship);

                                            // Only the first language row is used. The section
                                            // readers below all build their relation names from
                                            // the same possibly replaced language, for example
                                            // "en_images", "en_welcome", "en_activate" and
                                            // "en_support".
                                            if (logoChildRows != null && logoChildRows[0] != null)
                                            {
                                                DataRow lc = logoChildRows[0];

                                                // Get Logo Images
                                                if (!ProcessCarrierImageRecord(language, lc))
                                                {
                                                    CLog.writeError("ProcessCarrierImageRecord returned error for carrier:" + 
                                                                    iCarrierId.ToString(
                                                                        CultureInfo.InvariantCulture),
                                                                    HokusaiLogInfo.MethodName(), 
                                                                    0, null, null);
                                                }

                                                // Get Welcome Page
                                                if (!ProcessCarrierWelcomePageRecord(language, lc))
                                                {
                                                    CLog.writeError("ProcessCarrierWelcomePageRecord returned error for carrier:" + 
                                                                    iCarrierId.ToString(CultureInfo.InvariantCulture),
                                                                    HokusaiLogInfo.MethodName(), 
                                                                    0, null, null);
                                                }
                                                // Get Activiation Page
                                                string lang3Letter = language + "_activate";

                                                childRows =
                                                    lc.GetChildRows(lang3Letter);

                                                if (childRows != null && childRows[0] != null)
                                                {
                                                    child = childRows[0];

                                                    // Each read indexes a column by name. If the
                                                    // activate table lacks any one of these columns, the
                                                    // indexer throws, Load's outer catch logs it and
                                                    // Load returns false, with the fields assigned
                                                    // before that point already changed.
                                                    ActivateIntroText =
                                                        child["activateIntroText"].ToString();
                                                    ActivateMethodText1 =
                                                        child["activateMethodText1"].ToString();
                                                    ActivateMethodText2 =
                                                        child["activateMethodText2"].ToString();
                                                    ActivateMethodText3 =
                                                        child["activateMethodText3"].ToString();
                                                    ActivateMethodText4 =
                                                        child["activateMethodText4"].ToString();
                                                    ActivateLinkText =
                                                        child["activateLinkText"].ToString();
                                                    ActivateLinkTarget =
                                                        child["activateLinkTarget"].ToString();
                                                    ActivateLinkAssociation =
                                                        child["activateLinkAssociation"].ToString();
                                                    ActivateButtonText =
                                                        child["activateButtonText"].ToString();
                                                    ActivateButtonTarget =
                                                        child["activateButtonTarget"].ToString();
                                                    ActivateButtonParameters =
                                                        child["activateButtonParameters"].ToString();
                                                    ActivateButtonParameters2 =
                                                        child["activateButtonParameters2"].ToString();

                                                    // The %PROGRAM_FILES% token is replaced in the
                                                    // button target and both parameter strings only,
                                                    // after all three are read. For example,
                                                    // "%PROGRAM_FILES%\\App\\run.exe" becomes
                                                    // "C:\\Program Files (x86)\\App\\run.exe" when
                                                    // Is64BitOS is true and "C:\\Program
                                                    // Files\\App\\run.exe" otherwise. The match is
                                                    // case-sensitive, so "%program_files%" stays
                                                    // unchanged.
                                                    if (WanConfiguration.Is64BitOS())
                                                    {
                                                        //Treat as a 64-bit OS.

                                                        ActivateButtonTarget =
                                                            ActivateButtonTarget.Replace("%PROGRAM_FILES%", "C:\\Program Files (x86)");
                                                        ActivateButtonParameters =
                                                            ActivateButtonParameters.Replace("%PROGRAM_FILES%", "C:\\Program Files (x86)");
                                                        ActivateButtonParameters2 =
                                                            ActivateButtonParameters2.Replace("%PROGRAM_FILES%", "C:\\Program Files (x86)");
                                                    }
                                                    else
                                                    {
                                                        //Treat as a 32-bit OS or earlier.

                                                        ActivateButtonTarget =
                                                            ActivateButtonTarget.Replace("%PROGRAM_FILES%", "C:\\Program Files");
                                                        ActivateButtonParameters =
                                                            ActivateButtonParameters.Replace("%PROGRAM_FILES%", "C:\\Program Files");
                                                        ActivateButtonParameters2 =
                                                            ActivateButtonParameters2.Replace("%PROGRAM_FILES%", "C:\\Program Files");
                                                    }

                                                    // The association, terms file and rich-text fields
                                                    // are read after the substitution and keep their
                                                    // text exactly as stored.
                                                    ActivateButtonAssociation =
                                                        child["activateButtonAssociation"].ToString();
                                                    ActivateTermsAndConditionsFile =
                                                        child["activateTandCFile"].ToString();
                                                    ActivateMethods =
                                                        child["activateRichText"].ToString();
                                                    ActivateMethodsWithPlugIn =
                                                        child["activateRichTextWithPlugIn"].ToString();
                                                    // Tags map through ConvertTagToEnum. For example,
                                                    // "ota" gives OverTheAir, and "" or any other word
                                                    // gives None.
                                                    ActivationChoice1 = ConvertTagToEnum(child["activateChoice1Tag"].ToString());
                                                    ActivationChoice2 = ConvertTagToEnum(child["activateChoice2Tag"].ToString());
                                                    ActivationChoice3 = ConvertTagToEnum(child["activateChoice3Tag"].ToString());
                                                    ActivationChoice1Text = child["activateChoice1Text"].ToString();
                                                    ActivationChoice2Text = child["activateChoice2Text"].ToString();
                                                    ActivationChoice3Text = child["activateChoice3Text"].ToString();
                                                    
                                                    // These names choose which Populate method runs
                                                    // below, and each is stored even when it is empty.
                                                    PhoneActivationPanel = 
                                                        child["activatePhoneInstructionPanel"].ToString();
                                                    InternetActivationPanel = 
                                                        child["activateInternetInstructionPanel"].ToString();
                                                    OverTheAirActivationPanel = 
                                                        child["activateOtaInstructionPanel"].ToString();
                                                    
                                                    // An empty panel name skips population entirely, so
                                                    // the entry list keeps whatever an earlier Load or
                                                    // fill left in it.
                                                    if (!string.IsNullOrEmpty(PhoneActivationPanel))
                                                    {
                                                        if (!PopulatePhoneActivationEntries(
                                                            PhoneActivationPanel, child))
                                                        {
                                                            CLog.writeError("PopulatePhoneActivationEntries returned error" + 
                                                                        iCarrierId.ToString(
                                                                    CultureInfo.InvariantCulture),
                                                                    HokusaiLogInfo.MethodName(), 
                                                                    0, null, null);
                                                        }
                                                    }

                                                    if(!string.IsNullOrEmpty(InternetActivationPanel))
                                                    {
                                                        if (!PopulateInternetActivationEntries(
                                                            InternetActivationPanel, child))
                                                        {
                                                            CLog.writeError("PopulateInternetActivationEntries returned error" + 
                                                                        iCarrierId.ToString(
                                                                    CultureInfo.InvariantCulture),
                                                                    HokusaiLogInfo.MethodName(), 
                                                                    0, null, null);
                                                        }
                                                    }

                                                    if (!string.IsNullOrEmpty(OverTheAirActivationPanel))
                                                    {

                                                        if (!PopulateOtaActivationEntries(
                                                            OverTheAirActivationPanel, child))
                                                        {
                                                            CLog.writeError("PopulateOtaActivationEntries returned error" + 
                                                                        iCarrierId.ToString(
                                                                    CultureInfo.InvariantCulture),
                                                                    HokusaiLogInfo.MethodName(), 
                                                                    0, null, null);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // A missing activate row is logged, but the support
                                                    // page is still read and Load still returns true.
                                                    CLog.writeError("cannot find element "
                                                        + lang3Letter + " for carrier" +
                                                        iCarrierId.ToString(
                                                        CultureInfo.InvariantCulture),
                                                        HokusaiLogInfo.MethodName(), 
                                                        0, null, null);
                                                }
                                                // Get Support Page
                                                if (!ProcessCarrierSupportPageRecord(language, lc))
                                                {
                                                    CLog.writeError("ProcessCarrierSupportPageRecord returned error for carrier " + 
                                                                    iCarrierId.ToString(
                                                                        CultureInfo.InvariantCulture),
                                                                    HokusaiLogInfo.MethodName(), 
                                                                    0, null, null);
                                                }

                                                // data loaded
                                                bLoaded = true;
                                                // Stops at the first fully processed row, so later
                                                // duplicate carrierId rows are never read.
                                                break;
                                            }
                                            else
                                            {
                                                CLog.writeError("cannot find element "
                                                + parentChildRelationship + " for carrier" +
                                                iCarrierId.ToString(
                                                CultureInfo.InvariantCulture),
                                                HokusaiLogInfo.MethodName(), 
                                                0, null, null);
                                            }
                                        }
                                        else
                                        {
                                            CLog.writeError("no data exists for carrier: " + 
                                                                iCarrierId.ToString(
                                                            CultureInfo.InvariantCulture),
                                                            HokusaiLogInfo.MethodName(), 
                                                            0, null, null);
                                        }
                                    }
                                }
                                else
                                {
                                    CLog.writeError("empty service provider exists in XML data",
                                                    HokusaiLogInfo.MethodName(), 0, null, null);
                                }
                            }
                        }
                        else
                        {
                            CLog.writeError("serviceProviders is null (unable to find serviceProvider in XML data)",
                                        HokusaiLogInfo.MethodName(), 0, null, null);
                        }
                    }
                    else
                    {
                        CLog.writeError("Unable to decrypt service provider XML data",
                                        HokusaiLogInfo.MethodName(), 0, null, null);
                    }
                }
                else
                {
                    CLog.writeError("language is null", HokusaiLogInfo.MethodName(), 0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            // False covers null language, decryption failure, no matching row with a language row,
            // or an exception anywhere above.
            return bLoaded;
        }
        
        /// <summary>
        /// Cache provider data (if not already cached)
        /// </summary>
        /// <param name="serviceProviders">available providers/carriers</param>
        /// <returns>true if cached successfully false otherwise</returns>
        private bool CacheProviderData(DataRowCollection serviceProviders)
        {
            // Builds _spInfoList from every serviceProvider row on the first call only. The result
            // reflects just the last row's ProcessChildRecord outcome, because each iteration
            // overwrites success.
            bool success = false;

            try 
            {   
                // The list is assigned before any row is read. If an exception stops the loop
                // partway, later calls find a non-null list and return true, treating the partly
                // filled list as complete.
                if (_spInfoList == null)
                {
                    _spInfoList = new ArrayList();

                    if (serviceProviders != null && _spInfoList != null)
                    {
                        // Row processing continues only when HokusaiLogInfo.IsArrayValid accepts
                        // the newly created list.
                        if (HokusaiLogInfo.IsArrayValid(_spInfoList))
                        {
                            foreach (DataRow serviceProvider in serviceProviders)
                            {
                                DataRow[] childRows = serviceProvider.GetChildRows(
                                                        "serviceProvider_carrierInfo");

                                if (childRows != null)
                                {
                                    // Only the first carrierInfo row of each serviceProvider
                                    // becomes a cache entry.
                                    DataRow child = childRows[0];

                                    success = ProcessChildRecord(serviceProvider , child);
                                }
                                else
                                {
                                    CLog.writeError("unable to find serviceProvider_carrierInfo in XML data",
                                                    HokusaiLogInfo.MethodName(), 0, null, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        CLog.writeError("serviceProviders or spInfoList is null",
                                        HokusaiLogInfo.MethodName(), 0, null, null);
                    }
                }
                else
                {
                    // Already cached, so the rows passed in are ignored and the list keeps the
                    // contents from the first Load.
                    success = true;
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return success;
        }

        /// <summary>
        /// Add provider data 
        /// </summary>
        /// <param name="provider">provider</param>
        /// <param name="serviceProvider">serviceProvider</param>
        /// <param name="child">child</param>
        private bool AddDataToProviderRecord(
            ServiceProviderInfo provider,
            DataRow serviceProvider,
            DataRow child)
        {
            // Copies the carrier-level columns into provider, appends it to the cache, and records
            // it as the fallback when its resolved ServiceName is "Unknown". Returns false only if
            // a column read or a step after it throws.
            bool addOk = false;
            try 
            {
                string fwId = child["GobiFWID"].ToString();
                
                provider.CarrierName = child["carrierName"].ToString();
                provider.Country = child["country"].ToString();
                provider.TagFileName = child["TagFile"].ToString();
                provider.ExclusiveTagFileName = child["ExclusiveTagFile"].ToString();
                provider.CarrierId = serviceProvider["carrierId"].ToString();
                try
                {
                    // Conversion failures leave -1 through the bare catch. For example, "12" gives
                    // 12, while "" or "abc" (FormatException) and an out-of-range value such as
                    // "99999999999" (OverflowException) all give -1.
                    provider.FirmwareValue = Convert.ToInt32(fwId, CultureInfo.InvariantCulture);
                }
                catch
                {
                    provider.FirmwareValue = -1;
                }

                string mccmnc = child["mccmnc"].ToString();
                // An entry whose mccmnc text equals its carrierId text is marked non-GSM. For
                // example, carrierId "5" with mccmnc "5" gives false, and carrierId "5" with
                // mccmnc "310410" gives true.
                provider.IsGsm = (mccmnc != provider.CarrierId);
                provider.Mccmnc = mccmnc;
                // Appended only after every field is set, so a failed column read above leaves the
                // entry out of the cache.
                _spInfoList.Add(provider);
                
                // Compares the resolved ServiceName, so it matches only when StringResAccess
                // returns exactly "Unknown" for the entry's key. The fallback is built with the
                // ServiceProviderInfo(provider) constructor, and a later "Unknown" entry replaces
                // an earlier one.
                if (provider.ServiceName == "Unknown")
                {
                    this._unSupportedProvider = new ServiceProviderInfo(provider);
                }
                addOk = true;
            }
            catch (Exception e)
            {
                    CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return addOk;
        }

        /// <summary>
        /// Process child record
        /// </summary>
        /// <param name="serviceProvider">serviceProvider</param>
        /// <param name="child">child</param>
        /// <returns>bool</returns>
        private bool ProcessChildRecord(DataRow serviceProvider , DataRow child)
        {
            // Turns one serviceProvider row and its carrierInfo row into a cache entry. It reports
            // success for any non-null pair, including rows it decides to skip and rows whose
            // AddDataToProviderRecord call failed.
            bool success = false;

            try
            {
                if (child != null && serviceProvider != null)
                {
                    ServiceProviderInfo spInfo = new ServiceProviderInfo();

                    if (spInfo != null)
                    {
                        string serviceName = child["serviceName"].ToString();
                        if ( !string.IsNullOrEmpty(serviceName) )
                        {
                            // The raw serviceName column is a key that StringResAccess.GetString
                            // resolves. The resolved text is what the name-based lookups later
                            // compare against.
                            spInfo.ServiceName = StringResAccess.GetString( serviceName );
                        }
                        else
                        {
                            spInfo.ServiceName = "";
                        }
                        
                        // An entry whose resolved name is empty is never added. Such a carrier
                        // stays out of the cache and cannot be found by any lookup, although Load
                        // can still select it by carrierId.
                        if ( !string.IsNullOrEmpty(spInfo.ServiceName)  )
                        {
                            if (!AddDataToProviderRecord(spInfo, serviceProvider, child))
                            {
                                CLog.writeError("AddDataToProviderRecord returned error",
                                HokusaiLogInfo.MethodName(), 0, null, null);
                            }
                        }

                        success = true;
                    }
                    else
                    {
                        CLog.writeError("Unable to allocate memory for provider",
                                        HokusaiLogInfo.MethodName(), 0, null, null);
                    }
                }
                else
                {
                    CLog.writeError("child or serviceProvider is null", HokusaiLogInfo.MethodName(), 
                                    0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return success;
        }
        
        /// <summary>
        /// Process carrier info
        /// </summary>
        /// <param name="child">child</param>
        /// <param name="carrierId">carrierId</param>
        /// <returns>bool</returns>
        private bool ProcessCarrierInfoRecord(
            DataRow child,
            int carrierId)
        {
            // Copies the selected carrier's carrierInfo columns into this object's public
            // properties. A column the table lacks throws inside the try, and the method returns
            // false with only the properties before it updated.
            bool success = false;

            try
            {
                if (child != null)
                {
                    // CarrierId is taken from the id that Load resolved, not from the row, so it
                    // matches the substituted NotGsmCdma value when the fallback was used.
                    CarrierId = carrierId.ToString(CultureInfo.InvariantCulture);
                    Mccmnc = child["mccmnc"].ToString();
                    CarrierName = child["carrierName"].ToString();
                    string serviceName = child["serviceName"].ToString();
                    if ( !string.IsNullOrEmpty(serviceName) )
                    {
                        // Resolved through StringResAccess.GetString as in ProcessChildRecord, so
                        // ServiceName here matches the cache entry's name for the same row.
                        ServiceName = StringResAccess.GetString( serviceName );
                    }
                    else
                    {
                        ServiceName = "";
                    }
                    Homepage = child["homepage"].ToString();
                    Country = child["country"].ToString();
                    TagFile = child["TagFile"].ToString();
                    ExclusiveTagFile = child["ExclusiveTagFile"].ToString();
                    Languages = child["languages"].ToString();
                    IconId = child["iconID"].ToString();
                    string ActivationChoicesSet = child["SkipActivationChoices"].ToString();
                    try
                    {
                        // Convert.ToBoolean accepts "True" or "false" in any letter case. Empty
                        // text or "1" throws FormatException, and the catch turns that into false,
                        // so only an explicit true value sets the flag.
                        SkipActivationChoices = Convert.ToBoolean(ActivationChoicesSet, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        SkipActivationChoices = false;
                    }

                    success = true;
                }
                else
                {
                    CLog.writeError("cannot find element serviceProvider_carrierInfo for carrier" +
                                    carrierId.ToString(CultureInfo.InvariantCulture),
                                    HokusaiLogInfo.MethodName(), 
                                    0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return success;
        }

        /// <summary>
        /// Process Logo Images
        /// </summary>
        /// <param name="language">language</param>
        /// <param name="lc">lc</param>
        /// <returns>bool</returns>
        private bool ProcessCarrierImageRecord(
            string language,
            DataRow lc)
        {
            // Reads the two logo columns from the first "<language>_images" row under the selected
            // language row. The language passed in is already the fallback value when Load had to
            // use "en".
            bool success = false;

            try
            {
                if (language != null && lc != null)
                {
                    string lang_Images = language + "_images";
                    DataRow[] childRows = lc.GetChildRows(lang_Images);

                    // A relation that yields no rows is logged and returns false. Load only logs
                    // that false result, so the logo properties keep their earlier values.
                    if (childRows != null && childRows[0] != null)
                    {
                        DataRow child = childRows[0];

                        LogoImageOnBlack = child["logoImageOnBlack"].ToString();
                        LogoImageOnWhite = child["logoImageOnWhite"].ToString();
                        success = true;
                    }
                    else
                    {
                        CLog.writeError("cannot find element " + lang_Images, HokusaiLogInfo.MethodName(), 
                                        0, null, null);
                    }
                }
                else
                {
                    CLog.writeError("language or lc is null", HokusaiLogInfo.MethodName(), 0, 
                                    null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e,
                                    0, null, null);
            }
            return success;
        }

        /// <summary>
        /// Process Welcome Page
        /// </summary>
        /// <param name="language">language</param>
        /// <param name="lc">lc</param>
        /// <returns></returns>
        private bool ProcessCarrierWelcomePageRecord(
            string language,
            DataRow lc)
        {
            // Reads the three welcome texts and the footnote from the first "<language>_welcome"
            // row, for example "en_welcome".
            bool success = false;

            try
            {
                if (language != null && lc != null)
                {
                    string lang_Welcome = language + "_welcome";

                    DataRow[] childRows = lc.GetChildRows(lang_Welcome);

                    if (childRows != null && childRows[0] != null)
                    {
                        DataRow child = childRows[0];

                        WelcomeText1 = child["welcomeText1"].ToString();
                        WelcomeText2 = child["welcomeText2"].ToString();
                        WelcomeText3 = child["welcomeText3"].ToString();
                        WelcomeFootnoteText = child["welcomeFootnoteText"].ToString();
                        success = true;
                    }
                    else
                    {
                        CLog.writeError("cannot find element " + lang_Welcome, HokusaiLogInfo.MethodName(), 
                                        0, null, null);
                    }
                }
                else
                {
                    CLog.writeError("language or lc is null", HokusaiLogInfo.MethodName(), 0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e,
                                    0, null, null);
            }
            return success;
        }

        /// <summary>
        /// Process Activation Choices Page (always returns false)
        /// </summary>
        /// <param name="language">language</param>
        /// <param name="lc">lc</param>
        /// <returns></returns>
        private bool ProcessCarrierActivationChoicesPageRecord(
            string language,
            DataRow lc)
        {
            bool success = false;

            return success;
        }

        /// <summary>
        /// Process Support Page
        /// </summary>
        /// <param name="language">language</param>
        /// <param name="lc">lc</param>
        /// <returns>bool</returns>
        private bool ProcessCarrierSupportPageRecord(
            string language,
            DataRow lc)
        {
            // Reads every support field from the first "<language>_support" row. Unlike the image
            // and welcome readers, it does not check language or lc for null, and a relation with
            // no row returns false without a log entry of its own, leaving Load to log it.
            bool success = false;

            try
            {
                string lang_Support = language + "_support";

                DataRow[] childRows = lc.GetChildRows(lang_Support);

                if (childRows != null && childRows[0] != null)
                {
                    DataRow child = childRows[0];

                    SupportEvritraText = child["supportEvritraText"].ToString();
                    SupportEvritraSite = child["supportEvritraURL"].ToString();
                    SupportEvritraPhoneNumber = child["supportEvritraPhoneNumber"].ToString();
                    SupportVendorText = child["supportVendorText"].ToString();
                    SupportVendorSite = child["supportVendorURL"].ToString();
                    SupportVendorPhoneNumber = child["supportVendorPhoneNumber"].ToString();
                    SupportVendorRichText = child["supportVendorRichText"].ToString();
                    SupportFooterText = child["supportFooterText"].ToString();
                    SupportEvritraRichText = child["supportEvritraRichText"].ToString();
                    success = true;
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return success;
        }

        /// <summary>
        /// Read and decrypt XML data file
        /// </summary>
        /// <returns>serviceProviders</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Target = "xmlFileReader")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Target = "xmlDecryptor")]
        private static System.Data.DataSet ReadXmlDataFile()
        {
            // Returns the parsed DataSet, or null when the decryptor, reader or DataSet could not
            // be obtained or an exception occurred before the DataSet was created.
            System.Data.DataSet xmlDataSet = null;

            try
            {
                WanXmlDecryptor xmlDecryptor = new WanXmlDecryptor();
                if (xmlDecryptor != null)
                {
                    XmlTextReader xmlFileReader =
                        xmlDecryptor.GetXmlTextReaderDecryptor(XmlFilePath);

                    if (xmlFileReader != null)
                    {
                        // With no resolver, the XmlTextReader does not fetch external DTDs or
                        // entities referenced by the document while ReadXml parses it.
                        xmlFileReader.XmlResolver = null;
                        xmlDataSet = new System.Data.DataSet();
                        if (xmlDataSet != null)
                        {
                            // Makes the DataSet's string comparisons independent of the machine's
                            // culture.
                            xmlDataSet.Locale = CultureInfo.InvariantCulture;
                            // ReadXml infers the schema from the data. Element nesting therefore
                            // decides the relation names, such as serviceProvider_carrierInfo and
                            // "<language>_activate", that Load and the section readers look up by
                            // string.
                            xmlDataSet.ReadXml(xmlFileReader);

                            // CloseXmlTextReader runs only after a successful read. If ReadXml
                            // throws, the catch below still returns the DataSet object assigned
                            // above, so a non-null result does not by itself show the read
                            // completed.
                            xmlDecryptor.CloseXmlTextReader();
                        }
                        else
                        {
                            CLog.writeError("unable to create local data set", 
                                HokusaiLogInfo.MethodName(), 
                                0, null, null);
                        }
                    }
                    else
                    {
                        CLog.writeError("unable to create xmlFileReader", 
                            HokusaiLogInfo.MethodName(), 
                            0, null, null);
                    }
                }
                else
                {
                    CLog.writeError("unable to create xmlDectyptor", 
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return xmlDataSet;
        }

        /// <summary>
        /// Check if provider for carrier ID exists within xml file
        /// </summary>
        /// <param name="serviceProviders">serviceProviders</param>
        /// <param name="carrierID">carrierID</param>
        /// <returns>carrier existence</returns>
        private static bool carrierExistsInXML(
            DataRowCollection serviceProviders,
            int carrierID)
        {
            // Compares each row's carrierId text with the id's invariant text, so matching is
            // textual. For example, id 7 matches "7" but not "07" or " 7".
            try
            {
                foreach (DataRow sp in serviceProviders)
                {
                    if (sp["carrierId"].ToString().Equals(carrierID.ToString(CultureInfo.InvariantCulture)))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // A null collection or a row without a carrierId column lands here and yields
                // false, which makes Load fall back to NotGsmCdma.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return false;
        }

        /// <summary>
        /// Check if a specific language exists for a given provider
        /// </summary>
        /// <param name="sp">sp</param>
        /// <param name="language">language</param>
        /// <returns>language exists</returns>
        private static bool langExistsForSP(
            DataRow sp,
            string language)
        {
            // True only when the relation "serviceProvider_" plus the upper-cased language (for
            // example "fr" gives "serviceProvider_FR") returns at least one row. Any exception
            // during the lookup also yields false, which sends Load to its "en" fallback.
            bool exist = false;

            try
            {
                if (sp != null)
                {
                    if (language != null)
                    {
                        string parentChildRel = 
                            "serviceProvider_" + language.ToUpperInvariant();
                        DataRow[] langChildren = sp.GetChildRows(parentChildRel);

                        if (langChildren != null)
                        {
                            if (langChildren.Length > 0)
                            {
                                exist = true;
                            }
                        }
                        else
                        {
                            CLog.writeError("langChildren is null for parent: " + parentChildRel,
                                HokusaiLogInfo.MethodName(), 0, null, null);
                        }
                    }
                    else
                    {
                        CLog.writeError("language is null", HokusaiLogInfo.MethodName(), 0, null, null);
                    }
                }
                else
                {
                    CLog.writeError("sp is null", HokusaiLogInfo.MethodName(), 0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return exist;
        }
        /// <summary>
        /// Convert the Tag to the enum value.
        /// </summary>
        /// <param name="activationTag">String value for the enum.</param>
        /// <returns>The enum value for the string tag.</returns>
        private static ActivationChoice ConvertTagToEnum(string activationTag)
        {
            // Upper-cases the tag once per comparison and matches it against INTERNET, OTA and
            // PHONE. For example, "Phone" gives ByPhone, while " OTA" with a leading space, "sms",
            // empty or null all give None.
            ActivationChoice choice = ActivationChoice.None;
            try
            {
                if (!string.IsNullOrEmpty(activationTag))
                {
                    if (activationTag.ToUpperInvariant().Equals(InternetTag))
                    {
                        choice = ActivationChoice.ByInternet;
                    }
                    else if (activationTag.ToUpperInvariant().Equals(OtaTag))
                    {
                        choice = ActivationChoice.OverTheAir;
                    }
                    else if (activationTag.ToUpperInvariant().Equals(PhoneTag))
                    {
                        choice = ActivationChoice.ByPhone;
                    }
                }
            }
            catch (Exception e)
            {
                                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return choice;
        }

        /// <summary>
        /// Fill for a STANDARD phone panel. It clears the list first and then adds only the Entry1
        /// column, so an empty Entry1 leaves the list empty and returns false.
        /// </summary>
        private bool PopulateStandardPhonePanelEntries(DataRow child)
        {
            bool bAdded = false;
            try
            {
                if ((child != null) && (m_PhoneActivationPanelEntries != null))
                {
                    m_PhoneActivationPanelEntries.Clear();

                    string tagEntry = child["activatePhoneInstructionPanelEntry1"].ToString();
                    if (!string.IsNullOrEmpty(tagEntry))
                    {
                        m_PhoneActivationPanelEntries.Add(tagEntry);
                        bAdded = true;
                    }
                    else
                    {
                        CLog.writeError(
                            "activatePhoneInstructionPanelEntry1 not found in XML file",
                            HokusaiLogInfo.MethodName(), 
                            0, null, null);
                    }
                }
                else
                {
                    CLog.writeError(
                        "m_PhoneActivationPanelEntries or child is null",
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }
            }
            catch(Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return bAdded;
        }

        /// <summary>
        /// Fill for a CDMAPHONE phone panel. It clears the list and adds each non-empty Entry1 to
        /// Entry3 in order, for example "A", "", "C" gives ["A", "C"], and it returns true even
        /// when all three are empty.
        /// </summary>
        private bool PopulateCdmaPhonePanelEntries(DataRow child)
        {
            bool bAdded = false;
            try
            {
                if ((child != null) && (m_PhoneActivationPanelEntries != null))
                {
                    m_PhoneActivationPanelEntries.Clear();
                    for(int i=1; i<= CdmaPhonePanelNumEntries; i++)
                    {
                        string tagKey =
                            (
                            "activatePhoneInstructionPanelEntry" +
                            i.ToString(CultureInfo.InvariantCulture)
                            );

                        string tagEntry = child[tagKey].ToString();
                        if (!string.IsNullOrEmpty(tagEntry))
                        {
                            m_PhoneActivationPanelEntries.Add(tagEntry);
                        }
                    }
                    bAdded = true;
                }
                else
                {
                    CLog.writeError(
                        "m_PhoneActivationPanelEntries or child is null",
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return bAdded;
        }
        
        
        /// <summary>
        /// Chooses the phone fill by panel name, ignoring case. A name other than STANDARD or
        /// CDMAPHONE is logged and leaves the list untouched, so entries from an earlier Load
        /// remain.
        /// </summary>
        private bool PopulatePhoneActivationEntries(string panelName, DataRow child)
        {
            bool bAdded = false;
            try
            {
                if ((child != null) && (panelName != null))
                {
                    if (panelName.Equals(
                        StandardPanelName,
                        StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        if (PopulateStandardPhonePanelEntries(child))
                        {
                            bAdded = true;
                        }
                        else
                        {
                            CLog.writeError(
                                "PopulateStandardPhonePanelEntries returned error",
                                HokusaiLogInfo.MethodName(), 
                                0, null, null);
                        }
                    }
                    else if (panelName.Equals(
                        CdmaPhonePanelName,
                        StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        if (PopulateCdmaPhonePanelEntries(child))
                        {
                            bAdded = true;
                        }
                        else
                        {
                            CLog.writeError(
                                "PopulateCdmaPhonePanelEntries returned error",
                                HokusaiLogInfo.MethodName(), 
                                0, null, null);
                        }
                    }
                    else
                    {
                        CLog.writeError(
                            panelName + "not found in XML file",
                            HokusaiLogInfo.MethodName(), 
                            0, null, null);                        
                    }
                }
                else
                {
                    CLog.writeError("panelName or child is null",
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }
            }
            catch(Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return bAdded;
        }

        /// <summary>
        /// Fill for a STANDARD internet panel. It appends the Entry1 column when that column is
        /// non-empty and returns false otherwise.
        /// </summary>
        private bool PopulateStandardInternetPanelEntires(DataRow child)
        {
            bool bAdded = false;
            try
            {
                if (child != null)
                {
                    if (m_InternetActivationPanelEntries != null)
                    {

                        string tagEntry =
                            child["activateInternetInstructionPanelEntry1"].ToString();

                        if (!string.IsNullOrEmpty(tagEntry))
                        {
                            m_InternetActivationPanelEntries.Add(tagEntry);
                            bAdded = true;
                        }
                        else
                        {
                            CLog.writeError(
                                "activateInternetInstructionPanelEntry1 not found in XML file",
                                HokusaiLogInfo.MethodName(), 
                                0, null, null);
                        }
                    }
                    else
                    {
                        CLog.writeError(
                            "m_InternetActivationPanelEntries is null",
                            HokusaiLogInfo.MethodName(), 
                            0, null, null);
                    }
                }
                else
                {
                    CLog.writeError(
                        "child row is null",
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }

            }
            catch(Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return bAdded;
        }

        /// <summary>
        /// Fill for a CDMAPHONE internet panel. It clears the list and adds each non-empty Entry1
        /// to Entry3, reusing the phone panel's entry count, and returns true even if nothing was
        /// added.
        /// </summary>
        private bool PopulateCdmaInternetPanelEntires(DataRow child)
        {
            bool bAdded = false;
            try
            {
                if ((child != null) && (m_InternetActivationPanelEntries != null))
                {
                    m_InternetActivationPanelEntries.Clear();
                    for(int i=1; i<= CdmaPhonePanelNumEntries; i++)
                    {
                        string tagKey =
                            (
                            "activateInternetInstructionPanelEntry" +
                            i.ToString(CultureInfo.InvariantCulture)
                            );

                        string tagEntry = child[tagKey].ToString();
                        if (!string.IsNullOrEmpty(tagEntry))
                        {
                            m_InternetActivationPanelEntries.Add(tagEntry);
                        }

                    }
                    bAdded = true;
                }
                else
                {
                    CLog.writeError(
                        "m_PhoneActivationPanelEntries or child is null",
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return bAdded;
        }

        /// <summary>
        /// Chooses the internet fill by panel name, ignoring case, and returns the chosen fill's
        /// result directly. An unknown name is logged and returns false.
        /// </summary>
        private bool PopulateInternetActivationEntries(string panelName, DataRow child)
        {
            bool bAdded = false;
            try
            {
                if ((child != null) && (panelName != null))
                {
                    if (panelName.Equals(
                        StandardPanelName,
                        StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        bAdded = PopulateStandardInternetPanelEntires(child);
                    }
                    else if (panelName.Equals(
                        CdmaPhonePanelName,
                        StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        bAdded = PopulateCdmaInternetPanelEntires(child);
                    }
                    else
                    {
                        CLog.writeError(
                            panelName + "not found in XML file",
                            HokusaiLogInfo.MethodName(), 
                            0, null, null);                        
                    }
                }
                else
                {
                    CLog.writeError("child or panelName is null",
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return bAdded;
        }

        /// <summary>
        /// OTA panels accept only STANDARD, which appends the Entry1 column when it is non-empty.
        /// Any other name, including CDMAPHONE, is logged as not found and returns false.
        /// </summary>
        private bool PopulateOtaActivationEntries(string panelName, DataRow child)
        {
            bool bAdded = false;
            try
            {
                if ( (child != null) && (panelName != null) )
                {
                    if (panelName.Equals(
                        StandardPanelName,
                        StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        if (m_OtaActivationPanelEntries != null)
                        {
                            string tagEntry = 
                                child["activateOtaInstructionPanelEntry1"].ToString();

                            if (!string.IsNullOrEmpty(tagEntry))
                            {
                                m_OtaActivationPanelEntries.Add(tagEntry);
                                bAdded = true;
                            }
                            else
                            {
                                CLog.writeError(
                                    "activateOtaInstructionPanelEntry1 not found in XML file",
                                    HokusaiLogInfo.MethodName(), 
                                    0, null, null);
                            }
                        }
                        else
                        {
                            CLog.writeError(
                                "m_OtaActivationPanelEntries is null",
                                HokusaiLogInfo.MethodName(), 
                                0, null, null);
                        }
                    }
                    else
                    {
                        CLog.writeError(
                            panelName + "not found in XML file",
                            HokusaiLogInfo.MethodName(), 
                            0, null, null);                        
                    }
                }
                else
                {
                    CLog.writeError("child or panelName is null",
                        HokusaiLogInfo.MethodName(), 
                        0, null, null);
                }
            }
            catch(Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e, 
                                    0, null, null);
            }
            return bAdded;
        }
        #endregion functions
    }
}
