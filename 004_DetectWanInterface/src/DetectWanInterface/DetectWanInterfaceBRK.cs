/*
 * Turns wireless-WAN device and connection data into readable text and writes it out as a
 * diagnostics report. DetectWanStringValues maps state names, hardware ids and carrier ids to
 * localized strings from StringResAccess, and returns an empty or "unknown" string instead of
 * throwing. DetectWanDiagnostics.WriteDiagnosticsToFile opens a text file in the user's
 * application data folder. It then writes the application, operating system, processor, system,
 * adapter, connection and SIM sections in that order, each in its own try block, so a failing
 * section is logged and the later ones still run. Machine details come from WMI queries, and the
 * _FormatString and _GetString helpers build each "label, tabs, value" line.
 */
using DetectWanIntUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using Wananc;
using static System.Net.Mime.MediaTypeNames;
namespace DetectWanInterface 
{
    /// <summary>
    /// Maps state names to string-resource ids. WriteDiagnosticsToFile passes the ToString text of
    /// card, connection and SIM fields as the name, and GetStringValue turns the id into display
    /// text.
    /// </summary>
    public class DetectWanStringValues
    {
        /// <summary>
        /// Filled once in the constructor and only read after that.
        /// </summary>
        Dictionary<string, string> m_strings;

        public DetectWanStringValues()
        {
            // Dictionary.Add throws on a repeated key, so every name added here must be unique or
            // construction fails. Several names map to the same id, IDS_UNKNOWN, so they all print
            // the same text.
            m_strings = new Dictionary<string, string>();
            m_strings.Add("WC_NOT_ACTIVATED", "IDS_WC_NOT_ACTIVATED");
            m_strings.Add("WC_ACTIVATED", "IDS_WC_ACTIVATED");
            m_strings.Add("WC_ACTIVATED_MAYBE", "IDS_WC_ACTIVATED_MAYBE");
            m_strings.Add("WC_ACTIVATION_UNKNOWN", "IDS_UNKNOWN");
            m_strings.Add("WC_USER_INDICATED_ACTIVATED", "IDS_WC_USER_INDICATED_ACTIVATED");
            m_strings.Add("WC_RESERVED", "IDS_WC_RESERVED");

            m_strings.Add("WC_NOT_CONNECTED", "IDS_WC_NOT_CONNECTED");
            m_strings.Add("WC_CONNECTED", "IDS_WC_CONNECTED");
            m_strings.Add("WC_CONNECTED_IDLE", "IDS_WC_CONNECTED_IDLE");
            m_strings.Add("WC_CONNECTING", "IDS_WC_CONNECTING");
            m_strings.Add("WC_STATE_UNKNOWN", "IDS_UNKNOWN");
            m_strings.Add("WC_DISCONNECTING", "IDS_WC_DISCONNECTING");
            m_strings.Add("WC_STATE_BUSY", "IDS_WC_STATE_BUSY");

            m_strings.Add("WC_COVERAGE_NONE", "IDS_WC_COVERAGE_NONE");
            m_strings.Add("WC_CDMA", "IDS_WC_CDMA");
            m_strings.Add("WC_CDMA_1X", "IDS_WC_CDMA_1X");
            m_strings.Add("WC_CDMA_EVDO", "IDS_WC_CDMA_EVDO");
            m_strings.Add("WC_CDMA_EVDO_REV_A", "IDS_WC_CDMA_EVDO_REV_A");
            m_strings.Add("WC_CDMA_EVDO_REV_B", "IDS_WC_CDMA_EVDO_REV_B");
            m_strings.Add("WC_GSM", "IDS_WC_GSM");
            m_strings.Add("WC_GSM_EDGE", "IDS_WC_GSM_EDGE");
            m_strings.Add("WC_GSM_GPRS", "IDS_WC_GSM_GPRS");
            m_strings.Add("WC_GSM_HSDPA", "IDS_WC_GSM_HSDPA");
            m_strings.Add("WC_GSM_HSPA", "IDS_WC_GSM_HSPA");
            m_strings.Add("WC_GSM_UMTS", "IDS_WC_GSM_UMTS");

            m_strings.Add("WC_Home", "IDS_WC_Home");
            m_strings.Add("WC_Roaming", "IDS_WC_Roaming");

            m_strings.Add("WC_SIMSTATUS_Failure", "IDS_WC_SIMSTATUS_Failure");
            m_strings.Add("WC_SIMSTATUS_Locked", "IDS_WC_SIMSTATUS_Locked");
            m_strings.Add("WC_SIMSTATUS_MEPLocked", "IDS_WC_SIMSTATUS_MEPLocked");
            m_strings.Add("WC_SIMSTATUS_NetworkReject", "IDS_WC_SIMSTATUS_NetworkReject");
            m_strings.Add("WC_SIMSTATUS_NotInserted", "IDS_WC_SIMSTATUS_NotInserted");
            m_strings.Add("WC_SIMSTATUS_OK", "IDS_WC_SIMSTATUS_OK");
            m_strings.Add("WC_SIMSTATUS_PIN1Blocked", "IDS_WC_SIMSTATUS_PIN1Blocked");
            m_strings.Add("WC_SIMSTATUS_PIN1Rejected", "IDS_WC_SIMSTATUS_PIN1Rejected");
            m_strings.Add("WC_SIMSTATUS_PIN2Blocked", "IDS_WC_SIMSTATUS_PIN2Blocked");
            m_strings.Add("WC_SIMSTATUS_PIN2Rejected", "IDS_WC_SIMSTATUS_PIN2Rejected");
            m_strings.Add("WC_SIMSTATUS_Removed", "IDS_WC_SIMSTATUS_Removed");
            m_strings.Add("WC_SIMSTATUS_Unknown", "IDS_UNKNOWN");




        }

        /// <summary>
        /// Lookup in two steps: name to resource id through m_strings, then id to localized text.
        /// For example, "WC_CONNECTED" gives "IDS_WC_CONNECTED" and then that resource's text. A
        /// name with no entry makes the indexer throw KeyNotFoundException, which is caught and
        /// logged, so the caller gets an empty string.
        /// </summary>
        public string GetStringValue(string strID)
        {
            string strString = "";

            try
            {
                string strKey = m_strings[strID];

                strString = StringResAccess.GetString(strKey);
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Exception -" + e.Message);

            }

            return strString;
        }

        /// <summary>
        /// Maps a hardware id to its localized adapter description. Ids without a case fall through
        /// to default and return an empty string, unlike CarrierIDToString, which returns the
        /// unknown text for unlisted ids.
        /// </summary>
        static public string HwIDToString(WanHardwareId hwID)
        {
            string strString = "";


            // The entry line is logged before the try, so it is written even when the lookup later
            // fails.
            Wantracelog.LogEntry("DetectWanIF HwIDToString Entered, HWID = " + hwID.ToString());

            try
            {
                switch (hwID)
                {
                    case WanHardwareId.WanHWUnknown:
                        strString = StringResAccess.GetString("Unknown_Wireless_HW");
                        break;

                    case WanHardwareId.WanHWQualcommQdl9202:
                        strString = StringResAccess.GetString("QUALCOMM_QDL9202_String");
                        break;

                    case WanHardwareId.WanHWQualcommQdl9205:
                        strString = StringResAccess.GetString("QUALCOMM_QDL9205_String");
                        break;

                    case WanHardwareId.WanHWQualcommQdl9013:
                        strString = StringResAccess.GetString("QUALCOMM_QDL9013_String");
                        break;

                    case WanHardwareId.WanHWEricssonF3507G:
                        strString = StringResAccess.GetString("ERICSSON_F3507G_String");
                        break;

                    case WanHardwareId.WanHWEricssonF3607GW:
                        strString = StringResAccess.GetString("ERICSSON_F3607GW_String");
                        break;

                    // Shares its resource id with the case above, so both ids show the same
                    // description.
                    case WanHardwareId.WanHWEricssonF3607GWVodafone:
                        strString = StringResAccess.GetString("ERICSSON_F3607GW_String");
                        break;

                    case WanHardwareId.WanHWEricssonF5521GW:
                        strString = StringResAccess.GetString("ERICSSON_F5521GW_String");
                        break;

                    case WanHardwareId.WanHWEricssonH5321GW:
                        strString = StringResAccess.GetString("ERICSSON_H5321GW_String");
                        break;

                    case WanHardwareId.WanHWQualcommMC7750:
                        strString = StringResAccess.GetString("QUALCOMM_MC7750_String");
                        break;

                    case WanHardwareId.WanHWQualcommMC7700:
                        strString = StringResAccess.GetString("QUALCOMM_MC7700_String");
                        break;

                    // Unlisted ids leave strString empty. A failed resource lookup also leaves it
                    // empty, because the assignment never completes.
                    default:
                        
                        break;


                }
            }

            catch (Exception e)
            {
                Wantracelog.LogEntry("DetectWanIF HwIDToString ***Exception*** " + e.Message);

            }



            // Logged after the catch, so the exit line and its result (possibly empty) appear for
            // failures too.
            Wantracelog.LogEntry("DetectWanIF HwIDToString Exited. returned " + strString);


            return strString;
        }



        /// <summary>
        /// Casts the raw integer to CARRIER_ID without a range check. An integer that matches no
        /// enum member still converts, and the enum overload then sends it to its default case.
        /// </summary>
        static public string CarrierIDToString(int iCarrierID)
        {
            string strString = "";


            CARRIER_ID carrierID = (CARRIER_ID)iCarrierID;

            strString = CarrierIDToString(carrierID);

            return strString;

        }


        /// <summary>
        /// Maps a carrier id to a display name from the string resources, logging entry and exit.
        /// If the resource lookup throws, the exception is logged and an empty string is returned.
        /// </summary>
        static public string CarrierIDToString(CARRIER_ID iCarrierID)
        {
            string strString = "";


            Wantracelog.LogEntry("DetectWanIF CarrierIDToString Entered, CarrierID = " + iCarrierID.ToString());

            try
            {
                switch (iCarrierID)
                {
                    case CARRIER_ID.WAN_CARRIER_UNKNOWN:
                        strString = StringResAccess.GetString("IDS_UNKNOWN");
                        break;

                    case CARRIER_ID.WAN_CARRIER_GSM_UNKNOWN:
                        strString = StringResAccess.GetString("IDS_UNKNOWN");
                        break;


                    case CARRIER_ID.WAN_CARRIER_TELUS:
                        strString = StringResAccess.GetString("CarrierNameTELUS");
                        break;

                    case CARRIER_ID.WAN_CARRIER_DALRADEX:
                        strString = StringResAccess.GetString("CarrierNameDalradexWireless");
                        break;

                    case CARRIER_ID.WAN_CARRIER_CINGULAR:
                        strString = StringResAccess.GetString("CarrierNameATTBroadbandConnect");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_AUSTRALIA:
                        strString = StringResAccess.GetString("CarrierNameVodafoneAustralia");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_GERMANY:
                        strString = StringResAccess.GetString("CarrierNameVodafoneGermany");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_GREECE:
                        strString = StringResAccess.GetString("CarrierNameVodafoneGreece");
                        break;

                    case CARRIER_ID.WAN_CARRIER_SFR_FRANCE:
                        strString = StringResAccess.GetString("CarrierNameSFRFrance");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_IRELAND:
                        strString = StringResAccess.GetString("CarrierNameVodafoneIreland");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_ITALY:
                        strString = StringResAccess.GetString("CarrierNameVodafoneItaly");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_NETHERLAND:
                        strString = StringResAccess.GetString("CarrierNameVodafoneNetherlands");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_NEWZEALAND:
                        strString = StringResAccess.GetString("CarrierNameVodafoneNewZealand");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_PORTUGAL:
                        strString = StringResAccess.GetString("CarrierNameVodafonePortugal");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_SPAIN:
                        strString = StringResAccess.GetString("CarrierNameVodafoneSpain");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_SOUTHAFRICA:
                        strString = StringResAccess.GetString("CarrierNameVodacomSouthAfrica");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_SWEDEN:
                        strString = StringResAccess.GetString("CarrierNameVodafoneSweden");
                        break;

                    case CARRIER_ID.WAN_CARRIER_VODAFONE_UK:
                        strString = StringResAccess.GetString("CarrierNameVodafoneUK");
                        break;


                    case CARRIER_ID.WAN_CARRIER_SMARTONE_HONGKONG:
                        strString = StringResAccess.GetString("CarrierIDSmarToneHongKong");
                        break;

                    case CARRIER_ID.WAN_CARRIER_SWISSCOM:
                        strString = StringResAccess.GetString("CarrierNameSwisscom");
                        break;

                    case CARRIER_ID.WAN_CARRIER_TELENOR_SWEDEN:
                        strString = StringResAccess.GetString("CarrierNameTelenorSweden");
                        break;

                    case CARRIER_ID.WAN_CARRIER_TELENOR_NORWAY:
                        strString = StringResAccess.GetString("CarrierNameTelenorNorway");
                        break;

                    case CARRIER_ID.WAN_CARRIER_SONOFON_DENMARK:
                        strString = StringResAccess.GetString("CarrierNameSonofonDenmark");
                        break;
                    case CARRIER_ID.WAN_CARRIER_KPN_NETHERLAND:
                        strString = StringResAccess.GetString("CarrierNameKPNNetherland");
                        break;
                    case CARRIER_ID.WAN_CARRIER_EVRITRA_MOBILE_ACCESS:
                        strString = StringResAccess.GetString("CarrierNameEvritraMobileAccess");
                        break;
                    case CARRIER_ID.WAN_CARRIER_T_MOBILE:
                        strString = StringResAccess.GetString("CarrierNameTMobile");
                        break;

                    // The test carrier returns fixed English text rather than a resource, so this
                    // one name is not localized.
                    case CARRIER_ID.WAN_CARRIER_TEST:
                        strString = "Test Broadband";
                        break;


                    // Any id without its own case, including values cast from unlisted integers,
                    // resolves to the same IDS_UNKNOWN text as the two explicit unknown ids.
                    default:
                        strString = StringResAccess.GetString("IDS_UNKNOWN");
                        break;


                }
            }

            catch (Exception e)
            {
                Wantracelog.LogEntry("DetectWanIF CarrierIDToString ***Exception*** " + e.Message);

            }



            Wantracelog.LogEntry("DetectWanIF CarrierIDToString Exited. returned " + strString);


            return strString;
        }

    }

    /// <summary>
    /// Static helpers that gather machine and device details and write them into the diagnostics
    /// text file. The public constructor holds no state, and all work goes through the static
    /// WriteDiagnosticsToFile.
    /// </summary>
    public  class DetectWanDiagnostics
    {
        /// <summary>
        /// Text returned by _GetTrueFalseString.
        /// </summary>
        const string STRING_TRUE = "True";
        const string STRING_FALSE = "False";

        /// <summary>
        /// Joined to the per-user application data folder in WriteDiagnosticsToFile. Because the
        /// name is fixed, each call targets the same file.
        /// </summary>
        private const string DIAGNOTSICS_FILE_NAME = "MobileBroadbandConnectInfo.txt";
        private const string REG_KEY_MACHINE_INFO = @"SOFTWARE\Evritra\MachineInfo";
        /// <summary>
        /// Key read by _GetMBCInformation, together with REG_VALUE_VERSION.
        /// </summary>
        private const string REG_KEY_MOBILE_BROADBAND_CONNECT = @"SOFTWARE\Evritra\MobileBroadbandConnect";
        private const string REG_VALUE_VERSION = "Version";
        private const string REG_VALUE_DESCRIPTION = "Description";
        private const string MBC_NAME = "Evritra Mobile Broadband Manager";

        public DetectWanDiagnostics()
        { }


        /// <summary>
        /// Writes the exception's full ToString text (type, message and stack trace) to the trace
        /// log. It also looks at the calling method through StackFrame(1). Any failure during that
        /// inspection is caught and logged by message only, so the error path does not throw back
        /// into the caller's catch block.
        /// </summary>
        private static void _LogError(Exception e)
        {
            try
            {
                StackFrame sF = new StackFrame(1);
                MethodBase mB = sF.GetMethod();
                string strPackage = mB.DeclaringType.Assembly.GetName().Name;

                string strRoutine = "Method name: " + mB.DeclaringType.Name + "." + mB.Name + "()";

                string strMessage = e.ToString();

                Wantracelog.LogEntry("Error in Detectwandiagnostic: " + e.ToString());
            }
            catch (Exception ex)
            {
                
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }

        }


        /// <summary>
        /// Converts a C-style flag: 0 gives "False", and any other value, including a negative one,
        /// gives "True".
        /// </summary>
        private static string _GetTrueFalseString(int iValue)
        {
            string strValue = STRING_TRUE;

            if (iValue == 0)
                strValue = STRING_FALSE;

            return strValue;
        }

        /// <summary>
        /// Builds the diagnostics report and returns its full path, or an empty string when the
        /// file cannot be opened. The caller supplies the carrier name, the elapsed connection time
        /// used for GSM cards, the card and connection snapshot, and the hardware id. Each section
        /// catches its own exceptions, so a partly filled file is still closed and its path
        /// returned.
        /// </summary>
        public static string WriteDiagnosticsToFile(string strCarrierName, TimeSpan ts, 
            WC_DIAGNOSTIC_INFO wcDiagnosticInfo , WanHardwareId hwid)
        {

            // UserAppDataPath is the per-user data folder that Windows Forms derives for this
            // application.
            string strFileName = System.Windows.Forms.Application.UserAppDataPath + "\\" + DIAGNOTSICS_FILE_NAME;

            FileStream fs = null;
            StreamWriter sw = null;
            DetectWanStringValues detectWanStringValues = new DetectWanStringValues();

            Wantracelog.LogEntry("WriteDiagnosticsToFile Entered");

            try
            {
                // FileMode.Create truncates an existing report or creates a new one, so earlier
                // contents are replaced, not appended to.
                fs = new FileStream(strFileName, FileMode.Create);

                if (fs != null)
                    sw = new StreamWriter(fs);

                detectWanStringValues = new DetectWanStringValues();


            }
            catch(Exception e)
            {
                // Clearing the name signals to the caller that no report exists. Any writer or
                // stream created before the failure is closed first.
                strFileName = "";
                
                if (sw != null)
                    sw.Close();
                
                if (fs != null)
                    fs.Close();

                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured. File stream");
                _LogError(e);

                return strFileName;
            }
               

            // From here on each section is independent: an exception is logged through _LogError,
            // and writing resumes at the next section.
            try
            {
                // Write WWan application info
                sw.WriteLine("*** APPLICATION INFORMATION ***");
                sw.WriteLine(_FormatString("ApplicationNameString", 2) + StringResAccess.GetString("AppNameLong") );
                sw.WriteLine(_FormatString("VersionString", 3) + RegistryAccess.REG_GetWanancVersion());

            }
            catch(Exception e)
            {
                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured APPLICATION INFORMATION information");
                _LogError(e);

                              
            }




            // Get operating system info
            OPERATION_SYSTEM_INFO os;

            try
            {
                // GetOperatingSystemInfo catches its own WMI errors. On failure the labels are
                // still printed, and _GetString turns unset string fields into empty values.
                os = GetOperatingSystemInfo();

                sw.WriteLine("");
                sw.WriteLine("*** OPERATING SYSTEM INFORMATION ***");
                sw.WriteLine(_FormatString("OperatingSystemString", 2) + _GetString(os.Caption));
                sw.WriteLine(_FormatString("ServicePackString", 3) + _GetString(os.CSDVersion));
                sw.WriteLine(_FormatString("StringManufacturer", 3) + _GetString(os.Manufacturer));
                sw.WriteLine(_FormatString("CountryCodeString", 3) + _GetString(os.CountryCode));
                sw.WriteLine(_FormatString("LocaleIDString", 3) + _GetString(os.OSLanguage));
                sw.WriteLine(_FormatString("VersionString", 3) + _GetString(os.Version));

                // Flushing after each section pushes the buffered lines to the file, so completed
                // sections are saved even if a later step fails.
                sw.Flush();
            }

            catch(Exception e)
            {
                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured .OS information");
                _LogError(e);

                
            }

            // Get processor information
            PROCESSOR_INFORMATION pi;

            try
            {


                // GetProcessorInfo reports only the first Win32_Processor instance.
                pi = GetProcessorInfo();

                sw.WriteLine("");
                sw.WriteLine("*** PROCESSOR INFORMATION ***");
                sw.WriteLine(_FormatString("StringManufacturer", 3) + _GetString(pi.Manufacturer));
                sw.WriteLine(_FormatString("ProcessorString", 3) + _GetString(pi.Name));

                Wantracelog.LogEntry("!!! diag file name " + strFileName);

                sw.Flush();
            }
            catch(Exception e)
            {
                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured .Processor information");

              
                _LogError(e);

                
            }



            SYSTEM_INFORMATION si;

            try
            {
                si.Manufacturer = "";
                si.Model = "";
                si.Name = "";
                si.SerialNumber = "";
                si.TotalPhysicalMemory = "";

                // The returned value replaces every field set just above. Only Manufacturer and
                // Model are printed.
                si = GetSystemInformation();

                sw.WriteLine("");
                sw.WriteLine("*** SYSTEM INFORMATION ***");
                sw.WriteLine(_FormatString("StringManufacturer", 3) + _GetString(si.Manufacturer));
                sw.WriteLine(_FormatString("ModelMTMString", 3) + _GetString(si.Model));
                sw.Flush();


            }
            catch(Exception e)
            {
                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured .system information --");
                _LogError(e);

                
            }

            
            try
            {

                sw.WriteLine("");
                sw.WriteLine("*** WAN ADAPTER INFORMATION ***");
                // strCarrierName is appended as given. A null name leaves the value blank, because
                // string concatenation treats null as empty.
                sw.WriteLine(_FormatString("ServiceProviderString", 2) +  strCarrierName);
                sw.WriteLine(_FormatString("CarrierIDString", 3) + wcDiagnosticInfo.sWanCardInfo.nCarrierID.ToString());
                // An id with no description case produces an empty description line, while the raw
                // id is still printed on the next line.
                string wwanAdapterDesc = DetectWanStringValues.HwIDToString(hwid);
                sw.WriteLine(_FormatString("AdapterDescrString", 2) + wwanAdapterDesc);
                sw.WriteLine(_FormatString("StringHardwareID", 3) + hwid.ToString());
                sw.WriteLine(_FormatString("DriverVersionString", 3) + _GetString(wcDiagnosticInfo.sWanCardInfo.strDriverVersion));

                string strFirmwareVersion = _GetString(wcDiagnosticInfo.sWanCardInfo.strFirmwareVersion);

                // Keeps only the text before the first space, e.g. "1.2.3 extra" becomes "1.2.3".
                // No space (-1) or a leading space (index 0) leaves the string unchanged.
                int iIndex = strFirmwareVersion.IndexOf(" ");
                if (iIndex > 0)
                {
                    strFirmwareVersion = strFirmwareVersion.Remove(iIndex);
                }

                sw.WriteLine(_FormatString("FirmwareVersionString", 2) + strFirmwareVersion);

                // Activation, connection, coverage, roaming and SIM values pass through ToString
                // and then GetStringValue. A value whose text has no dictionary entry prints as an
                // empty value.
                sw.WriteLine(_FormatString("ActivationStatusString", 2) + detectWanStringValues.GetStringValue(wcDiagnosticInfo.sWanCardInfo.nActivationState.ToString()));

                // When nIsGSM is 0, the ESN, PRL, SID/NID, NAM and phone-number lines are written.
                // Any other value writes the IMEI, IMSI and ICCID lines instead.
                if (wcDiagnosticInfo.sWanCardInfo.nIsGSM == 0)
                {
                    sw.WriteLine(_FormatString("CardIDStringUNDP", 1) + _GetString(wcDiagnosticInfo.sWanCardInfo.strESN));
                    sw.WriteLine(_FormatString("PRLVersionString", 3) + _GetString(wcDiagnosticInfo.sWanCardInfo.nPRLVersion));
                    sw.WriteLine(_FormatString("HomeSIDString", 3) + _GetString(wcDiagnosticInfo.sWanCardInfo.nHomeSID));
                    sw.WriteLine(_FormatString("HomeNIDString", 3) + _GetString(wcDiagnosticInfo.sWanCardInfo.nHomeNID));
                    sw.WriteLine(_FormatString("NamString", 4) + _GetString(wcDiagnosticInfo.sWanCardInfo.nNam));
                    sw.WriteLine(_FormatString("PhoneNumberString", 2) + _GetString(wcDiagnosticInfo.sWanCardInfo.strPhoneNumber));
                }
                else
                {
                    sw.WriteLine(_FormatString("CardIDStringGSM", 1) + _GetString(wcDiagnosticInfo.sWanCardInfo.strImei));
                    sw.WriteLine(_FormatString("SubscriberIDString", 0) + _GetString(wcDiagnosticInfo.sWanCardInfo.strImsi));
                    sw.WriteLine(_FormatString("SIMIDString", 1) + _GetString(wcDiagnosticInfo.sWanCardInfo.strIccId));
                }


                

                
            

                sw.Flush();
            }

            catch(Exception e)
            {
                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured .card information");
                _LogError(e);
                
            }

            try
            {
               

                sw.WriteLine("");
                sw.WriteLine("*** CONNECTION STATUS ***");
                sw.WriteLine(_FormatString("StringNetworkName", 3) + _GetString(wcDiagnosticInfo.sConnectionStatus.strNetworkName));
                sw.WriteLine(_FormatString("StringConnectionState", 2) + detectWanStringValues.GetStringValue(wcDiagnosticInfo.sConnectionStatus.nConnectionState.ToString()));
                sw.WriteLine(_FormatString("StringSignalInfoBar", 2) + _GetString(wcDiagnosticInfo.sConnectionStatus.sSignalInfo.nSignalbar));
                sw.WriteLine(_FormatString("StringSignalInfoDbm", 2) + _GetString(wcDiagnosticInfo.sConnectionStatus.sSignalInfo.nSignalDbm));
                sw.WriteLine(_FormatString("StringSignalInfoPerc", 2) + _GetString(wcDiagnosticInfo.sConnectionStatus.sSignalInfo.nSignalPerc));
                sw.WriteLine(_FormatString("StringCoverageMode", 3) + detectWanStringValues.GetStringValue(wcDiagnosticInfo.sConnectionStatus.nCoverageMode.ToString()));
                sw.WriteLine(_FormatString("StringRoamingMode", 3) + detectWanStringValues.GetStringValue(wcDiagnosticInfo.sConnectionStatus.nRoamingMode.ToString()));
                // Cards with nIsGSM of 0 report the card's own nConnectionTime. All others use the
                // ts argument supplied by the caller.
                if (wcDiagnosticInfo.sWanCardInfo.nIsGSM == 0)
                {
                    sw.WriteLine(_FormatString("ConnectionString", 2) + _GetTimeString(wcDiagnosticInfo.sConnectionStatus.nConnectionTime));
                }
                else
                {
                    sw.WriteLine(_FormatString("ConnectionString", 2) + _GetTimeString(ts));
                }
                sw.WriteLine(_FormatString("StringBytesSent", 3) + _GetString(wcDiagnosticInfo.sConnectionStatus.nBytesSent));
                sw.WriteLine(_FormatString("StringBytesReceived", 3) + _GetString(wcDiagnosticInfo.sConnectionStatus.nBytesReceived));



                

               

                sw.Flush();
            }

            catch(Exception e)
            {
                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured .Connection status");

               

                _LogError(e);

                
            }


            try
            {


                // This checks for exactly 1, unlike the card block's check for 0. A value such as
                // 2 therefore writes the GSM identity lines but no SIM section.
                if (wcDiagnosticInfo.sWanCardInfo.nIsGSM == 1)
                {
                    sw.WriteLine("");
                    sw.WriteLine("*** SIM STATUS ***");
                    sw.WriteLine(_FormatString("SimStatusString", 3) + detectWanStringValues.GetStringValue(wcDiagnosticInfo.eSimStatus.ToString()));
                }

                
                
                sw.Flush();

            }

            catch(Exception e)
            {
                Wantracelog.LogEntry("#### WriteDiagnosticsToFile Exception occured .sim status");

                _LogError(e);
            }


            try
            {
                // Closing the writer also closes the FileStream it wraps, so the later fs.Close
                // acts on an already-closed stream, which FileStream allows.
                if (sw != null)
                {
                    sw.Close();
                    Wantracelog.LogEntry("WriteDiagnosticsToFile Exiting close stream");
                }


                if (fs != null)
                {
                    fs.Close();
                    Wantracelog.LogEntry("WriteDiagnosticsToFile Exiting close file");
                }

                
            }


            catch (Exception e)
            {

                Wantracelog.LogEntry("Exception -" + e.Message);

            }

            // The path is returned even when some sections failed. Only a failure to open the file
            // returns an empty name.
            Wantracelog.LogEntry("!!! Returning file name " + strFileName);


            return strFileName;


        }


        /// <summary>
        /// Builds a MOBILE_BROADBAND_CONNECT_INFORMATION holding only the Version value, read
        /// through PreferencesRegistryAccess from REG_KEY_MOBILE_BROADBAND_CONNECT.
        /// </summary>
        private static MOBILE_BROADBAND_CONNECT_INFORMATION _GetMBCInformation()
        {
            MOBILE_BROADBAND_CONNECT_INFORMATION mbc = new MOBILE_BROADBAND_CONNECT_INFORMATION();
            mbc.Version = PreferencesRegistryAccess.GetRegistryValue(REG_KEY_MOBILE_BROADBAND_CONNECT, REG_VALUE_VERSION);
            return (mbc);
        }


        /// <summary>
        /// Reads the first Win32_ComputerSystem instance from WMI; the break after the inner loop
        /// stops there. Null string properties become empty through _GetString, and
        /// TotalPhysicalMemory is formatted by _GetRAM. SerialNumber is not filled here. A failed
        /// query or cast is logged, and the fields filled so far are returned.
        /// </summary>
        private static SYSTEM_INFORMATION GetSystemInformation()
        {
            SYSTEM_INFORMATION si = new SYSTEM_INFORMATION();

            try
            {

                ArrayList dataCollections = new ArrayList();

                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem");
                PropertyDataCollection propCollection;

                foreach (ManagementObject m in searcher.Get())
                {
                    
                    propCollection = m.Properties;

                    foreach (PropertyData propData in propCollection)
                    {
                        si.Manufacturer = _GetString((string)propCollection["Manufacturer"].Value);
                        si.Model = _GetString((string)propCollection["Model"].Value);
                        si.Name = _GetString((string)propCollection["Name"].Value);
                        // Unboxing Value to ulong throws if the property is null or of another
                        // type. That ends the read through the catch below.
                        si.TotalPhysicalMemory = _GetRAM((ulong)propCollection["TotalPhysicalMemory"].Value);

                    }

                    break;

                }

                
            }

            catch (Exception e)
            {

                Wantracelog.LogEntry("Exception -" + e.Message);

            }

            return (si);
        }


        /// <summary>
        /// Takes only the first Win32_Processor instance, so on a machine that reports several
        /// processors, only the first one's manufacturer and name are returned.
        /// </summary>
        private static PROCESSOR_INFORMATION GetProcessorInfo()
        {
            PROCESSOR_INFORMATION pi = new PROCESSOR_INFORMATION();

            try
            {
                ArrayList dataCollections = new ArrayList();

                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                PropertyDataCollection propCollection;

                foreach (ManagementObject m in searcher.Get())
                {
                    propCollection = m.Properties;

                    pi.Manufacturer = _GetString((string)propCollection["Manufacturer"].Value);
                    pi.Name = _GetString((string)propCollection["Name"].Value);

                    break;

                }
            }
            catch (Exception e)
            {

                Wantracelog.LogEntry("Exception -" + e.Message);

            }

            return (pi);
        }


        /// <summary>
        /// Reads the first Win32_OperatingSystem instance. Each property is unboxed to the type WMI
        /// reports: string, uint for OSLanguage, and ushort for the service-pack numbers. A type
        /// mismatch or a null numeric value throws and is logged, and the fields after that point
        /// stay unset.
        /// </summary>
        private static OPERATION_SYSTEM_INFO GetOperatingSystemInfo()
        {
            OPERATION_SYSTEM_INFO os = new OPERATION_SYSTEM_INFO();

            try
            {
                ArrayList dataCollections = new ArrayList();

                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                PropertyDataCollection propCollection;

                foreach (ManagementObject m in searcher.Get())
                {
                    propCollection = m.Properties;


                    // - Strings
                    os.Caption = _GetString((string)propCollection["Caption"].Value);
                    os.CountryCode = _GetString((string)propCollection["CountryCode"].Value);
                    os.CSDVersion = _GetString((string)propCollection["CSDVersion"].Value);
                    os.Locale = _GetString((string)propCollection["Locale"].Value);
                    os.Manufacturer = _GetString((string)propCollection["Manufacturer"].Value);
                    os.Name = _GetString((string)propCollection["Name"].Value);

                    // - UInt32 values
                    os.OSLanguage = _GetString((uint)propCollection["OSLanguage"].Value);


                    // - UInt16 values
                    os.ServicePackMajorVersion = _GetString((ushort)propCollection["ServicePackMajorVersion"].Value);
                    os.ServicePackMinorVersion = _GetString((ushort)propCollection["ServicePackMinorVersion"].Value);
                    os.Version = _GetString((string)propCollection["Version"].Value);


                    break;

                }
            }
            catch (Exception e)
            {

                Wantracelog.LogEntry("Exception -" + e.Message);

            }



            return (os);
        }




        /// <summary>
        /// Converts bytes to whole megabytes by integer division, then switches to gigabytes of
        /// 1000 MB once the size exceeds 1000 MB. For example, 8,589,934,592 bytes is 8192 MB,
        /// giving 8.192 and the text "8.2GB". 1024 MB prints "1GB" because the #.# pattern drops a
        /// zero decimal. 536,870,912 bytes prints "512MB", and exactly 1000 MB stays "1000MB".
        /// </summary>
        private static string _GetRAM(ulong bytes)
        {
            string strMemory = "";

            try
            {
                ulong memSize = bytes / 1024 / 1024;

                if (memSize > 1000.0)
                {
                    strMemory = (memSize / 1000.0).ToString("#.#") + "GB";
                }
                else
                {
                    strMemory = memSize.ToString() + "MB";
                }
            }
            catch (Exception e)
            {
                
                Wantracelog.LogEntry("Exception -" + e.Message);
            }




            return strMemory;
        }


        /// <summary>
        /// Builds the label part of a report line: the localized resource text followed by iNumTabs
        /// tab characters, with the caller appending the value. For example, ("VersionString", 3)
        /// gives the version label plus three tabs, while 0 or a negative count adds none. If the
        /// resource lookup throws, the error is logged and an empty label is returned.
        /// </summary>
        private static string _FormatString(string strResourceID, int iNumTabs)
        {
            string strFmtString = "";

            try
            {
                strFmtString = StringResAccess.GetString(strResourceID);

                for (int i = 0; i < iNumTabs; i++)
                {

                    strFmtString += "\t";


                }



            }

            
            catch (Exception e)
            {
                _LogError(e);

            }
            

            return strFmtString;


        }
        
        /// <summary>
        /// Uses TimeSpan's default pattern, e.g. 1 hour 2 minutes 5 seconds prints "01:02:05".
        /// Spans of a day or more gain a leading day count, as in "1.02:00:00".
        /// </summary>
        private static string _GetTimeString(TimeSpan ts)
        {
            string strTime = "";

            try
            {
               
                strTime = ts.ToString();
            }

            catch (Exception e)
            {
                strTime = "";
                _LogError(e);

            }


            return strTime;

        }


        /// <summary>
        /// Treats the value as seconds, so 3725 becomes "01:02:05". NaN, or a value too large for a
        /// TimeSpan, makes FromSeconds throw; that is logged and yields an empty string.
        /// </summary>
        private static string _GetTimeString(double iSeconds)
        {
            string strTime = "";

            try
            {
                TimeSpan ts = TimeSpan.FromSeconds(iSeconds);

                strTime = ts.ToString();
            }

            catch(Exception e)
            {
                strTime = "";
                _LogError(e);

            }


            return strTime;

        }



        /// <summary>
        /// The "{0:0}" format rounds to a whole number with no decimals, e.g. 12.6 prints "13" and
        /// -85.2 prints "-85".
        /// </summary>
        private static string _GetString(double dValue)
        {
            string strTemp = "";

            try
            {
                strTemp = String.Format("{0:0}", dValue);

            }
            catch(Exception e)
            {
                strTemp = "";
                _LogError(e);

            }

            
            return strTemp;


        }

        /// <summary>
        /// Plain decimal text of the integer, with a leading minus sign for negatives, e.g. -5
        /// gives "-5".
        /// </summary>
        private static string _GetString(int iValue)
        {
            string strTemp = "";

            try
            {
                strTemp = iValue.ToString();

            }
            catch (Exception e)
            {
                strTemp = "";
                _LogError(e);

            }


            return strTemp;


        }

        /// <summary>
        /// GetOperatingSystemInfo passes the unboxed ushort service-pack numbers here; the result
        /// is their plain decimal text.
        /// </summary>
        private static string _GetString(ushort id)
        {
            string strTemp = "";

            try
            {
                strTemp = id.ToString();
            }
            catch(Exception e)
            {
                strTemp = "";
                _LogError(e);

            }

            return strTemp;
        }

        /// <summary>
        /// Receives the unboxed uint OSLanguage value from GetOperatingSystemInfo and returns its
        /// decimal text.
        /// </summary>
        private static string _GetString(uint id)
        {
            string strTemp = "";


            try
            {
                strTemp = id.ToString();
            }

            catch(Exception e)
            {
                strTemp = "";
                _LogError(e);

            }

            return strTemp;
        }



        /// <summary>
        /// Turns null into an empty string and returns any other text unchanged, including empty or
        /// whitespace-only text.
        /// </summary>
        private static string _GetString(string strTemp)
        {
            try
            {
                 if (strTemp == null)
                     return("");

            }
            catch(Exception e)
            {
                _LogError(e);
            }
            
            return strTemp;
        }
    }
}
