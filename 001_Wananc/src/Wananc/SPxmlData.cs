/*
 * Loads the decrypted service-provider XML and exposes it in two ways. The carrier-and-language
 * constructor reads the file into a DataSet and builds a list of SpInfo summaries, one per
 * provider with a usable name. It then copies one provider's settings, images and localized texts
 * into string properties, falling back to carrier 1 and to English when the requested ones are
 * missing. The lookup methods scan that list by name, carrier ID or MCC-MNC. The language-only
 * constructor keeps the whole file as an XmlDocument instead, which GetCarrierID queries by XPath
 * and caches after its first hit; both constructors log and swallow any failure.
 */
using System;
using System.Xml;
using DetectWanIntUtils;
using System.Collections;
using System.Data;

namespace Wananc
{
    public class SPxmlData
    {

        // -------------------------------------------------------------------
        private string activateButtonParameters2 = "";


        #region read from xml file
        //
        //
        //
        public DetectWanInterface.CARRIER_ID GetCarrierIDForProvider(string ProviderName)
        {
            // Returns the carrier ID of the first list entry whose resolved service name equals
            // ProviderName exactly (case-sensitive), or 0 cast to CARRIER_ID when none matches;
            // the list is filled only by the carrier-and-language constructor.
            DetectWanInterface.CARRIER_ID id = (DetectWanInterface.CARRIER_ID)0;

            foreach (SpInfo info in spInfoList)
            {
                if (info.ServiceName.Equals(ProviderName))
                {
                    // CarrierID is kept as the XML text, so it is parsed here; a non-numeric value
                    // throws out of this method, which has no catch.
                    int iID = Convert.ToInt32(info.CarrierID);
                    id = (DetectWanInterface.CARRIER_ID)iID;
                    break;
                }
            }

            return id;
        }
        //
        //
        public DetectWanInterface.CARRIER_ID GetCarrierIDForMccMnc(string mccmnc)
        {
            // Stays 0 when the input is null, has five characters or fewer, or matches no entry.
            DetectWanInterface.CARRIER_ID id = (DetectWanInterface.CARRIER_ID)0;
            string szFunctRef = "GetCarrierIDForMccMnc";

            Wantracelog.LogEntry(szFunctRef + " Entered, MCCMNC = " + mccmnc);

            try
            {
                // Only strings longer than five characters are tried, e.g. "310410" is scanned
                // while "31041" returns 0 at once.
                if ((mccmnc != null) && (mccmnc.Length > 5))
                {
                    foreach (SpInfo info in spInfoList)
                    {
                        // MccMnc holds the raw comma-separated list from the XML, so this is a
                        // substring test: "310410" matches an entry whose list is "310150,310410".
                        if (info.MccMnc.Contains(mccmnc))
                        {
                            int idTemp = Convert.ToInt32(info.CarrierID);
                            id = (DetectWanInterface.CARRIER_ID)idTemp;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(szFunctRef + " ***Exception *** " + ex.Message);
            }

            Wantracelog.LogEntry(szFunctRef + " Exited, Carrier = " + id.ToString());

            return id;
        }
        //
        //
        public SpInfo GetServiceProviderInfo(string providerName)
        {
            // Starts from the copy of the provider named "Unknown", so a name with no match
            // returns that entry; it is null if no such provider was loaded.
            SpInfo info = unSupportedProvider;

            foreach (SpInfo si in spInfoList)
            {
                if (si.ServiceName.Equals(providerName))
                {
                    info = si;
                    break;
                }
            }

            return info;
        }
        //
        //
        public SpInfo GetServiceProviderInfo(DetectWanInterface.CARRIER_ID id)
        {
            // Same fallback as the name lookup; each entry's text carrier ID is parsed before
            // comparing, so "05" and "5" both match carrier 5.
            SpInfo info = unSupportedProvider;
            DetectWanInterface.CARRIER_ID item;
            
            foreach (SpInfo si in spInfoList)
            {
                item = (DetectWanInterface.CARRIER_ID)Convert.ToInt32(si.CarrierID);
                if (item == id)
                {
                    info = si;
                    break;
                }
            }

            return info;
        }
        //
        //
        public int GetGobiFWValueForCarrier(DetectWanInterface.CARRIER_ID id)
        {
            Wantracelog.LogEntry("SPxmlData.GetGobiFWValueForCarrier Entered, carrier ID = " + id.ToString());
            // -1 is returned when no provider has this carrier ID; an entry whose GobiFWID did not
            // parse also carries -1.
            int value = -1;
            DetectWanInterface.CARRIER_ID item;

            foreach (SpInfo si in spInfoList)
            {
                item = (DetectWanInterface.CARRIER_ID)Convert.ToInt32(si.CarrierID);
                if (item == id)
                {
                    value = si.FirmwareValue;
                    break;
                }
            }
            Wantracelog.LogEntry("SPxmlData.GetGobiFWValueForCarrier Exited, FWID = " + value.ToString());

            return value;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructors
        /// </summary>
        public SPxmlData(int carrierID, string language)
        {
            Wantracelog.LogEntry("SPxmlData Constructor Entered, carrier ID = " + carrierID.ToString() + ", language = " + language);

            try
            {
                WanXmlDecryptor wanDecrytp = new WanXmlDecryptor();
                XmlTextReader xmlReader = wanDecrytp.GetXmlTextReaderDecryptor(XML_FILE_PATH);
                // ReadXml turns nested elements into tables joined by relations named
                // "parent_child", e.g. "serviceProvider_carrierInfo", and every child lookup below
                // goes through such a name.
                DataSet xmlData = new DataSet();
                xmlData.ReadXml(xmlReader);
                // The reader can be closed right after ReadXml because the DataSet holds all the
                // content from here on.
                wanDecrytp.CloseXmlTextReader();
                DataRowCollection serviceProviders = xmlData.Tables["serviceProvider"].Rows;

                // The summary list is built here and nowhere else; the lookup methods depend on
                // it.
                if (spInfoList == null)
                {
                    spInfoList = new ArrayList();
                    foreach (System.Data.DataRow sp in serviceProviders)
                    {
                        DataRow[] carInfo = sp.GetChildRows("serviceProvider_carrierInfo");
                        // Only the first carrierInfo child is read; a provider without one throws
                        // IndexOutOfRangeException, which ends the whole load in the outer catch.
                        DataRow row = carInfo[0];

                        SpInfo info = new SpInfo();

                        string ServiceName = row["serviceName"].ToString();
                        // The XML name is a key into the string resources; a name of one character
                        // or less becomes "" and, through the check further down, keeps the
                        // provider out of the list.
                        if (ServiceName.Length > 1)
                        {
                            info.ServiceName = StringResAccess.GetString(ServiceName);
                        }
                        else
                        {
                            info.ServiceName = "";
                        }

                        info.CarrierName = row["carrierName"].ToString();
                        info.Country = row["country"].ToString();
                        info.TagfileName = row["TagFile"].ToString();
                        info.ExclusiveTagfileName = row["ExclusiveTagFile"].ToString();
                        string strTempFW = row["GobiFWID"].ToString();
                        info.CarrierID = sp["carrierId"].ToString();
                        try
                        {
                            // An empty or non-numeric GobiFWID makes Convert.ToInt32 throw, e.g.
                            // "" gives FormatException, and the entry keeps -1 as its firmware
                            // value.
                            info.FirmwareValue = Convert.ToInt32(strTempFW);
                        }
                        catch
                        {
                            info.FirmwareValue = -1;
                        }
                        // The test uses the resolved name, so a key whose resource string is one
                        // character or shorter also drops the provider.
                        if (info.ServiceName.Length > 1)
                        {
                            string iColon = row["mccmnc"].ToString();
                            // A provider whose mccmnc text equals its carrier ID is marked
                            // non-GSM; any other value, such as "310410" for carrier "5", marks it
                            // GSM.
                            if (info.CarrierID != iColon)
                            {
                                info.IsGsm = true;
                            }
                            else
                            {
                                info.IsGsm = false;
                            }
                            info.MccMnc = iColon;
                            spInfoList.Add(info);
                            if (info.ServiceName == "Unknown")
                            {
                                // The copy becomes the fallback returned by both
                                // GetServiceProviderInfo overloads; if several rows resolve to
                                // "Unknown", the last one wins.
                                unSupportedProvider = new SpInfo(info);
                            }
                        }
                    }
                }

                // An unlisted carrierID is replaced by 1 before the detail pass, so the loop below
                // finds a row whenever carrier 1 is in the file.
                if (!carrierExistsInXML(serviceProviders, carrierID))
                {
                    carrierID = 1;
                }

                foreach (System.Data.DataRow sp in serviceProviders)
                {
                    // Carrier IDs are compared as text, so a row with carrierId "07" does not
                    // match carrierID 7.
                    if (sp["carrierId"].ToString().Equals(carrierID.ToString()))
                    {
                        DataRow[] carInfo = sp.GetChildRows("serviceProvider_carrierInfo");
                        // Each section is read from child row [0]; a missing section throws, and
                        // the outer catch leaves every later property unset.
                        DataRow row = carInfo[0];

                        CarrierId = carrierID.ToString();
                        Mccmnc = row["mccmnc"].ToString();
                        CarrierName = row["carrierName"].ToString();
                        ServiceName = row["serviceName"].ToString();
                        Homepage = row["homepage"].ToString();
                        Country = row["country"].ToString();
                        Tagfile = row["TagFile"].ToString();
                        ExclusiveTagfile = row["ExclusiveTagFile"].ToString();
                        Languages = row["languages"].ToString();
                        iconID = row["iconID"].ToString();

                        carInfo = sp.GetChildRows("serviceProvider_connectSetting");
                        row = carInfo[0];

                        CdmaConnectStr = row["cdmaConnectStr"].ToString();
                        CdmaPlmnStr = row["cdmaPlmnStr"].ToString();
                        GsmApn = row["gsmApn"].ToString();
                        GsmUsername = row["gsmUsername"].ToString();
                        GsmPwd = row["gsmPwd"].ToString();
                        GsmDns1 = row["gsmDns1"].ToString();
                        GsmDns2 = row["gsmDns2"].ToString();

                        authType = row["authType"].ToString();

                        // Switches to "en" when the provider has no section for the requested
                        // language, using the same lowercased relation name as the lookup below.
                        if (!langExistsForSP(sp, language))
                        {
                            language = "en";
                        }

                        // Relation names are built from the language code, e.g. "de" gives
                        // "serviceProvider_de" here and "de_images", "de_welcome", "de_activate",
                        // "de_connect" and "de_support" below.
                        string temp = "serviceProvider_" + language.ToLower();
                        DataRow[] lang = sp.GetChildRows(temp);
                        DataRow row1 = lang[0];

                        string traslation = language + "_images";
                        carInfo = row1.GetChildRows(traslation);
                        row = carInfo[0];

                        LogoImageOnBlack = row["logoImageOnBlack"].ToString();
                        LogoImageOnWhite = row["logoImageOnWhite"].ToString();
                        WelcomeWatermark = row["welcomeWatermark"].ToString();
                        SignupWatermark = row["signupWatermark"].ToString();
                        ConnectWatermark = row["connectWatermark"].ToString();
                        SupportWatermark = row["supportWatermark"].ToString();
                        WelcomeVerticalBanner = row["welcomeVerticalBanner"].ToString();

                        traslation = language + "_welcome";
                        carInfo = row1.GetChildRows(traslation);
                        row = carInfo[0];

                        WelcomeText1 = row["welcomeText1"].ToString();
                        WelcomeText2 = row["welcomeText2"].ToString();
                        WelcomeText3 = row["welcomeText3"].ToString();
                        WelcomeFootnoteText = row["welcomeFootnoteText"].ToString();
                        WelcomeTandCText = row["welcomeTandCText"].ToString();
                        WelcomeTandCLinkText = row["welcomeTandCLinkText"].ToString();
                        WelcomeTandCLinkTarget = row["welcomeTandCLinkTarget"].ToString();

                        traslation = language + "_activate";
                        carInfo = row1.GetChildRows(traslation);
                        row = carInfo[0];

                        ActivateIntroText = row["activateIntroText"].ToString();
                        ActivateMethodText1 = row["activateMethodText1"].ToString();
                        ActivateMethodText2 = row["activateMethodText2"].ToString();
                        ActivateMethodText3 = row["activateMethodText3"].ToString();
                        ActivateMethodText4 = row["activateMethodText4"].ToString();
                        ActivateLinkText = row["activateLinkText"].ToString();
                        ActivateLinkTarget = row["activateLinkTarget"].ToString();
                        ActivateLinkAssociation = row["activateLinkAssociation"].ToString();
                        ActivateButtonText = row["activateButtonText"].ToString();
                        ActivateButtonTarget = row["activateButtonTarget"].ToString();
                        ActivateButtonParameters = row["activateButtonParameters"].ToString();
                        ActivateButtonParameters2 = row["activateButtonParameters2"].ToString();
                        ActivateButtonAssociation = row["activateButtonAssociation"].ToString();
                        ActivateTandCFile = row["activateTandCFile"].ToString();
                        ActivateMethods = row["activateRichText"].ToString();
                        ActivateMethodsWithPlugin = row["activateRichTextWithPlugIn"].ToString();

                        traslation = language + "_connect";
                        carInfo = row1.GetChildRows(traslation);
                        row = carInfo[0];

                        ConnectText1 = row["connectText1"].ToString();
                        ConnectText2 = row["connectText2"].ToString();
                        ConnectDownloadLinkText = row["connectDownloadLinkText"].ToString();
                        ConnectDownloadLinkTarget = row["connectDownloadLinkTarget"].ToString();
                        ConnectDownloadLinkAssociation = row["connectDownloadLinkAssociation"].ToString();

                        traslation = language + "_support";
                        carInfo = row1.GetChildRows(traslation);
                        row = carInfo[0];

                        SupportEvritraText = row["supportEvritraText"].ToString();
                        SupportEvritraURL = row["supportEvritraURL"].ToString();
                        SupportEvritraPhoneNumber = row["supportEvritraPhoneNumber"].ToString();
                        SupportVendorText = row["supportVendorText"].ToString();
                        SupportVendorURL = row["supportVendorURL"].ToString();
                        SupportVendorPhoneNumber = row["supportVendorPhoneNumber"].ToString();
                        SupportVendorRichText = row["supportVendorRichText"].ToString();
                        // Stops after the first matching provider row, so later rows with the same
                        // carrier ID are ignored.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // A missing file, column or section is only logged; the object stays usable with
                // whatever properties were set before the exception.
                Wantracelog.LogEntry("SPxmlData Constructor ***Exception" + e.Message);
            }

            Wantracelog.LogEntry("SPxmlData Constructor Exited");
        }
        // This constructor is used to read the MCC-MNC in the IU
        public SPxmlData(string language)
        {
            Wantracelog.LogEntry("SPxmlData(string language) Constructor Entered. language = " + language);

            try
            {
                WanXmlDecryptor wanDecrytp = new WanXmlDecryptor();
                XmlTextReader xmlReader = wanDecrytp.GetXmlTextReaderDecryptor(XML_FILE_PATH);

                // The document is loaded only when none is held yet; GetCarrierID queries this
                // document, so this constructor must run before it.
                if (m_xmlDoc == null)
                {
                    m_xmlDoc = new XmlDocument();
                    m_xmlDoc.Load(xmlReader);
                }
                // Closing releases the decrypted stream and the copied file; the XmlDocument keeps
                // the parsed content.
                wanDecrytp.CloseXmlTextReader();

            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("SPxmlData Constructor ***Exception" + e.Message);
            }

            Wantracelog.LogEntry("SPxmlData Constructor Exited");
        }

        // This routine will get the carrier ID based upon the specified MCC-MNC
        public DetectWanInterface.CARRIER_ID GetCarrierID(int iMccMnc)
        {
            string strCarrierID = "";
            DetectWanInterface.CARRIER_ID eCarrierID = DetectWanInterface.CARRIER_ID.CARRIER_ID_UNKNOWN;

            string iMccMncStr = iMccMnc.ToString();
            char[] delimiterChars = { ',' };

            string strTemp;

            XmlNamespaceManager nsmgr;
            int iTemp;

            // The first successful match is cached, so later calls return it whatever iMccMnc they
            // pass.
            if (m_bCarrierIDSet)
            {
                return m_enumCarrierID;
            }

            // Zero means no MCC-MNC and returns CARRIER_ID_UNKNOWN without touching the document.
            if (iMccMnc == 0)
            {
                return eCarrierID;
            }

            try
            {
                // The file's elements live in a namespace, so the XPath needs a prefix bound to
                // it; "ab" is only the local alias used in the XPATH constants.
                nsmgr = new XmlNamespaceManager(m_xmlDoc.NameTable);
                nsmgr.AddNamespace(XML_TEMP_NAMESPACE_NAME, XML_NAMESPACE);

                XmlNodeList nodeList = m_xmlDoc.SelectNodes(XPATH_SERVICE_PROVIDERS, nsmgr);
                bool bFound = false;
                foreach (XmlNode node in nodeList)
                {
                    XmlNodeList nodeChildList = node.SelectNodes(XPATH_MCCMNC, nsmgr);
                    if (nodeChildList.Count == 0)
                    {
                        continue;
                    }
                    XmlNode nodeChild = nodeChildList[0];
                    iMccMncStr = nodeChild.InnerText;
                    if ((iMccMncStr == null) || (iMccMncStr.Length == 0))
                    {
                        continue;
                    }
                    // Each provider's mccmnc text is a comma-separated list, and every item is
                    // parsed as an integer, so for iMccMnc 310410 the list "310150,310410" matches
                    // on its second item.
                    string[] arrMmc = iMccMncStr.Split(delimiterChars);

                    foreach (string strMmc in arrMmc)
                    {
                        // An empty or non-numeric item, e.g. from a trailing comma in "310410,",
                        // throws FormatException; the catch logs it and the method returns
                        // CARRIER_ID_UNKNOWN without caching.
                        iTemp = Convert.ToInt32(strMmc);
                        if (iMccMnc == iTemp)
                        {
                            // now read the carrier ID
                            XmlNodeList nodeCarrierId = node.SelectNodes(XPATH_CARRIERID, nsmgr);
                            // A matching provider with no carrierId element is not taken, and the
                            // scan goes on through the remaining items and providers.
                            if (nodeCarrierId.Count != 0)
                            {
                                XmlNode arrayCarrierId = nodeCarrierId[0];
                                strCarrierID = arrayCarrierId.InnerText;
                                bFound = true;
                                break;
                            }
                        }
                    }
                    if (bFound)
                    {
                        // The cache flag is set only after the carrier ID parses, so a failed
                        // lookup is tried again on the next call.
                        eCarrierID = (DetectWanInterface.CARRIER_ID)Convert.ToInt32(strCarrierID);
                        m_enumCarrierID = eCarrierID;
                        m_bCarrierIDSet = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_common::GetCarrierID ***Exception" + e.Message);
            }

            return eCarrierID;
        }

        /// <summary>
        /// Returns true when any provider row's carrierId text equals carrierID.ToString(), and
        /// false otherwise, including after a logged exception; false makes the constructor fall
        /// back to carrier 1.
        /// </summary>
        private bool carrierExistsInXML(System.Data.DataRowCollection serviceProviders, int carrierID)
        {
            Wantracelog.LogEntry("SPxmlData carrierExistsInXML Entered, carrierID = " + carrierID.ToString());

            try
            {
                foreach (System.Data.DataRow sp in serviceProviders)
                {
                    if (sp["carrierId"].ToString().Equals(carrierID.ToString()))
                    {
                        Wantracelog.LogEntry("SPxmlData.carrierExistsInXML: Requested carrier, carrier " + carrierID.ToString() + ", found in XML.");
                        Wantracelog.LogEntry("SPxmlData.carrierExistsInXML Exited");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("SPxmlData.carrierExistsInXML ***Exception" + e.Message);
            }
            Wantracelog.LogEntry("SPxmlData.carrierExistsInXML: Requested carrier , carrier " + carrierID.ToString() + ", does not exist in XML; defaulting to carrier 1 (unknown carrier).");
            Wantracelog.LogEntry("SPxmlData.carrierExistsInXML Exited");
            return false;
        }

        /// <summary>
        /// Checks for a child section under the same lowercased relation name the constructor uses;
        /// if no relation has that name, the lookup ends in the catch and also yields false, so the
        /// caller switches to "en".
        /// </summary>
        private bool langExistsForSP(System.Data.DataRow sp, string language)
        {
            Wantracelog.LogEntry("SPxmlData langExistsForSP Entered, language = " + language.ToString());
            try
            {
                string temp = "serviceProvider_" + language.ToLower();
                DataRow[] lang = sp.GetChildRows(temp);

                if (lang.Length > 0)
                {
                    Wantracelog.LogEntry("SPxmlData: Requested language " + language.ToUpper() + " found; loading.");
                    Wantracelog.LogEntry("SPxmlData langExistsForSP Exited");
                    return true;
                }
                else
                {
                    Wantracelog.LogEntry("SPxmlData: Requested language " + language.ToUpper() + " does not exist for this service provider; defaulting to EN.");
                    Wantracelog.LogEntry("SPxmlData langExistsForSP Exited");
                    return false;
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("SPxmlData langExistsForSP ***Exception " + e.Message);
            }
            Wantracelog.LogEntry("SPxmlData langExistsForSP Exited");
            return false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Properties
        /// </summary>
        public string CarrierId
        {
            // The string properties are filled only by the carrier-and-language constructor and
            // stay null when it is not used or fails before reaching them.
            get { return carrierId; }
            set { carrierId = value; }
        }

        public string Mccmnc
        {
            get { return mccmnc; }
            set { mccmnc = value; }
        }

        public string CarrierName
        {
            get { return carrierName; }
            set { carrierName = value; }
        }

        public string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }

        public string Homepage
        {
            get { return homepage; }
            set { homepage = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        public string Tagfile
        {
            get { return tagfile; }
            set { tagfile = value; }
        }

        /// <summary>
        /// Backed by tagfileEx, which is read from the ExclusiveTagFile column.
        /// </summary>
        public string ExclusiveTagfile
        {
            get { return tagfileEx; }
            set { tagfileEx = value; }
        }

        public string Languages
        {
            get { return languages; }
            set { languages = value; }
        }

        public string iconID
        {
            get { return iconid; }
            set { iconid = value; }
        }

        public string LogoImageOnBlack
        {
            get { return logoImageOnBlack; }
            set { logoImageOnBlack = value; }
        }

        public string LogoImageOnWhite
        {
            get { return logoImageOnWhite; }
            set { logoImageOnWhite = value; }
        }

        public string WelcomeWatermark
        {
            get { return welcomeWatermark; }
            set { welcomeWatermark = value; }
        }

        public string SignupWatermark
        {
            get { return signupWatermark; }
            set { signupWatermark = value; }
        }

        public string ConnectWatermark
        {
            get { return connectWatermark; }
            set { connectWatermark = value; }
        }

        public string SupportWatermark
        {
            get { return supportWatermark; }
            set { supportWatermark = value; }
        }
        public string WelcomeVerticalBanner
        {
            get { return welcomeVerticalBanner; }
            set { welcomeVerticalBanner = value; }
        }

        public string WelcomeText1
        {
            get { return welcomeText1; }
            set { welcomeText1 = value; }
        }

        public string WelcomeText2
        {
            get { return welcomeText2; }
            set { welcomeText2 = value; }
        }

        public string WelcomeText3
        {
            get { return welcomeText3; }
            set { welcomeText3 = value; }
        }

        public string WelcomeFootnoteText
        {
            get { return welcomeFootnoteText; }
            set { welcomeFootnoteText = value; }
        }

        public string WelcomeTandCText
        {
            get { return welcomeTandCText; }
            set { welcomeTandCText = value; }
        }

        public string WelcomeTandCLinkText
        {
            get { return welcomeTandCLinkText; }
            set { welcomeTandCLinkText = value; }
        }

        public string WelcomeTandCLinkTarget
        {
            get { return welcomeTandCLinkTarget; }
            set { welcomeTandCLinkTarget = value; }
        }

        public string ActivateIntroText
        {
            get { return activateIntroText; }
            set { activateIntroText = value; }
        }

        public string ActivateMethodText1
        {
            get { return activateMethodText1; }
            set { activateMethodText1 = value; }
        }

        public string ActivateMethodText2
        {
            get { return activateMethodText2; }
            set { activateMethodText2 = value; }
        }

        public string ActivateMethodText3
        {
            get { return activateMethodText3; }
            set { activateMethodText3 = value; }
        }

        public string ActivateMethodText4
        {
            get { return activateMethodText4; }
            set { activateMethodText4 = value; }
        }

        public string ActivateLinkText
        {
            get { return activateLinkText; }
            set { activateLinkText = value; }
        }

        public string ActivateLinkTarget
        {
            get { return activateLinkTarget; }
            set { activateLinkTarget = value; }
        }

        public string ActivateLinkAssociation
        {
            get { return activateLinkAssociation; }
            set { activateLinkAssociation = value; }
        }

        public string ActivateButtonText
        {
            get { return activateButtonText; }
            set { activateButtonText = value; }
        }

        public string ActivateButtonTarget
        {
            get { return activateButtonTarget; }
            set { activateButtonTarget = value; }
        }

        public string ActivateButtonParameters
        {
            get { return activateButtonParameters; }
            set { activateButtonParameters = value; }
        }

        public string ActivateButtonParameters2
        {
            get { return activateButtonParameters2; }
            set { activateButtonParameters2 = value; }
        }

        public string ActivateButtonAssociation
        {
            get { return activateButtonAssociation; }
            set { activateButtonAssociation = value; }
        }

        public string ActivateTandCFile
        {
            get { return activateTandCFile; }
            set { activateTandCFile = value; }
        }

        /// <summary>
        /// Exposes the activateRichTextWithPlugIn column, while ActivateMethods below exposes
        /// activateRichText.
        /// </summary>
        public string ActivateMethodsWithPlugin
        {
            get { return activateRichTextWithPlugIn; }
            set { activateRichTextWithPlugIn = value; }
        }

        public string ActivateMethods
        {
            get { return activateRichText; }
            set { activateRichText = value; }
        }

        public string ConnectText1
        {
            get { return connectText1; }
            set { connectText1 = value; }
        }

        public string ConnectText2
        {
            get { return connectText2; }
            set { connectText2 = value; }
        }

        public string ConnectDownloadLinkText
        {
            get { return connectDownloadLinkText; }
            set { connectDownloadLinkText = value; }
        }

        public string ConnectDownloadLinkTarget
        {
            get { return connectDownloadLinkTarget; }
            set { connectDownloadLinkTarget = value; }
        }

        public string ConnectDownloadLinkAssociation
        {
            get { return connectDownloadLinkAssociation; }
            set { connectDownloadLinkAssociation = value; }
        }

        public string SupportEvritraText
        {
            get { return supportEvritraText; }
            set { supportEvritraText = value; }
        }

        public string SupportEvritraURL
        {
            get { return supportEvritraURL; }
            set { supportEvritraURL = value; }
        }

        public string SupportEvritraPhoneNumber
        {
            get { return supportEvritraPhoneNumber; }
            set { supportEvritraPhoneNumber = value; }
        }

        public string SupportVendorText
        {
            get { return supportVendorText; }
            set { supportVendorText = value; }
        }

        public string SupportVendorRichText
        {
            get { return supportVendorRichText; }
            set { supportVendorRichText = value; }
        }

        public string SupportVendorURL
        {
            get { return supportVendorURL; }
            set { supportVendorURL = value; }
        }

        public string SupportVendorPhoneNumber
        {
            get { return supportVendorPhoneNumber; }
            set { supportVendorPhoneNumber = value; }
        }

        // Connectivity settings
        public string CdmaConnectStr
        {
            get { return cdmaConnectStr; }
            set { cdmaConnectStr = value; }
        }

        public string CdmaPlmnStr
        {
            get { return cdmaPlmnStr; }
            set { cdmaPlmnStr = value; }
        }

        public string GsmApn
        {
            get { return gsmApn; }
            set { gsmApn = value; }
        }

        public string GsmUsername
        {
            get { return gsmUsername; }
            set { gsmUsername = value; }
        }

        public string GsmPwd
        {
            get { return gsmPwd; }
            set { gsmPwd = value; }
        }

        public string GsmDns1
        {
            get { return gsmDns1; }
            set { gsmDns1 = value; }
        }

        public string GsmDns2
        {
            get { return gsmDns2; }
            set { gsmDns2 = value; }
        }


        public string AuthType
        {
            get { return authType; }
            set { authType = value; }
        }


        /// <summary>
        /// Returns the list object itself, so callers that change it change what the lookup methods
        /// scan; it is null when only the language-only constructor ran.
        /// </summary>
        public ArrayList ServiceProviders
        {
            get { return spInfoList; }
        }
        #endregion

        #region Members

        /// <summary>
        /// A relative name, resolved against the executable's directory by the decryptor before it
        /// copies the file.
        /// </summary>
        private const string XML_FILE_PATH = "wanancsp.dat";

        private const string XML_TEMP_NAMESPACE_NAME = "ab";
        private const string XML_NAMESPACE = "http://www.evritra.com/wanancsp.xsd";

        /// <summary>
        /// Selects every serviceProvider element; the two paths below are evaluated relative to
        /// each match.
        /// </summary>
        private const string XPATH_SERVICE_PROVIDERS = "//ab:wanlite/ab:serviceProviders/ab:serviceProvider";
        private const string XPATH_MCCMNC = "ab:carrierInfo/ab:mccmnc";
        private const string XPATH_CARRIERID = "ab:carrierId";

        /// <summary>
        /// Summaries in file order; the lookups return the first match.
        /// </summary>
        private ArrayList spInfoList;
        /// <summary>
        /// Fallback entry, a copy of the provider named "Unknown".
        /// </summary>
        private SpInfo unSupportedProvider;

        // Service Provider settings
        private string carrierId;
        private string mccmnc;
        private string carrierName;
        private string serviceName;
        private string homepage;
        private string country;
        private string languages;
        private string tagfile;
        private string tagfileEx;

        // Images
        private string logoImageOnBlack;
        private string logoImageOnWhite;
        private string welcomeWatermark;
        private string signupWatermark;
        private string connectWatermark;
        private string supportWatermark;
        private string welcomeVerticalBanner;

        // Text
        private string welcomeText1;
        private string welcomeText2;
        private string welcomeText3;
        private string welcomeFootnoteText;
        private string welcomeTandCText;
        private string welcomeTandCLinkText;
        private string welcomeTandCLinkTarget;

        private string activateIntroText;
        private string activateMethodText1;
        private string activateMethodText2;
        private string activateMethodText3;
        private string activateMethodText4;
        private string activateLinkText;
        private string activateLinkTarget;
        private string activateLinkAssociation;
        private string activateButtonText;
        private string activateButtonTarget;
        private string activateButtonParameters;
        private string activateButtonAssociation;
        private string activateTandCFile;
        private string activateRichText;
        private string activateRichTextWithPlugIn;

        private string connectText1;
        private string connectText2;
        private string connectDownloadLinkText;
        private string connectDownloadLinkTarget;
        private string connectDownloadLinkAssociation;


        private string supportEvritraText;
        private string supportEvritraURL;
        private string supportEvritraPhoneNumber;
        private string supportVendorText;
        private string supportVendorURL;
        private string supportVendorPhoneNumber;
        private string supportVendorRichText;

        // Connectivity settings.
        private string cdmaConnectStr;
        private string cdmaPlmnStr;
        private string gsmApn;
        private string gsmUsername;
        private string gsmPwd;
        private string gsmDns1;
        private string gsmDns2;
        private string authType;

        // Others
        private string iconid;

        /// <summary>
        /// Held for GetCarrierID and loaded by the language-only constructor.
        /// </summary>
        private XmlDocument m_xmlDoc;
        /// <summary>
        /// Cache for GetCarrierID; m_bCarrierIDSet stays false until a lookup succeeds, and only
        /// then is m_enumCarrierID meaningful.
        /// </summary>
        DetectWanInterface.CARRIER_ID m_enumCarrierID;
        bool m_bCarrierIDSet;

        #endregion
    };


    #region SpInfo data container
    /// <summary>
    /// Holds one provider's summary for SPxmlData's list; CarrierID and MccMnc stay as XML text and
    /// are parsed by the lookups.
    /// </summary>
    public class SpInfo
    {
        public string Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        public string TagfileName
        {
            get { return m_TagFile; }
            set { m_TagFile = value; }
        }

        public string ExclusiveTagfileName
        {
            get { return m_TagFileEx; }
            set { m_TagFileEx = value; }
        }


        public string ServiceName
        {
            get { return m_ServiceName; }
            set { m_ServiceName = value; }
        }

        public string CarrierName
        {
            get { return m_CarrierName; }
            set { m_CarrierName = value; }
        }

        public string CarrierID
        {
            get { return m_CarrierID; }
            set { m_CarrierID = value; }
        }

        public string MccMnc
        {
            get { return m_MccMnc; }
            set { m_MccMnc = value; }
        }

        /// <summary>
        /// Set by SPxmlData to true when the provider's mccmnc text differs from its carrier ID.
        /// </summary>
        public bool IsGsm
        {
            get { return m_GSM; }
            set { m_GSM = value; }
        }

        /// <summary>
        /// -1 when the provider had no firmware value or its value did not parse.
        /// </summary>
        public int FirmwareValue
        {
            get { return m_FwValue; }
            set { m_FwValue = value; }
        }


        /// <summary>
        /// Every string starts as "" and FirmwareValue as -1, so a fresh entry has no null fields.
        /// </summary>
        public SpInfo()
        {
            this.m_FwValue = -1;
            this.m_Country = "";
            this.m_TagFile = "";
            this.m_TagFileEx = "";
            this.m_CarrierName = "";
            this.m_CarrierID = "";
            this.m_ServiceName = "";
            this.m_GSM = false;
            this.m_MccMnc = "";
        }
        /// <summary>
        /// Copies field by field; strings are immutable, so later assignments to either object do
        /// not show in the other.
        /// </summary>
        public SpInfo(SpInfo info)
        {
            this.m_FwValue = info.m_FwValue;
            this.m_Country = info.m_Country;
            this.m_TagFile = info.m_TagFile;
            this.m_TagFileEx = info.m_TagFileEx;
            this.m_CarrierName = info.m_CarrierName;
            this.m_CarrierID = info.m_CarrierID;
            this.m_ServiceName = info.m_ServiceName;
            this.m_GSM = info.m_GSM;
            this.m_MccMnc = info.m_MccMnc;
        }

        #region Class member
        private int m_FwValue;
        private string m_Country;
        private string m_TagFile;
        private string m_TagFileEx;
        private string m_CarrierName;
        private string m_CarrierID;
        private string m_ServiceName;
        private bool m_GSM;
        private string m_MccMnc;
        #endregion Class member

    }
    #endregion SpInfo data container
   
}
