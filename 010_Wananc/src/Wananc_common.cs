using System;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Windows.Forms;
using DetectWanInterface;

using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Drawing;

namespace Wananc
{
    /// <summary>
    /// Every member is static, so the fields below are shared by all callers in the process.
    /// </summary>
    public class Wananc_common
    {
        /// <summary>
        /// What IsSIMPinEnabled returns: 1 when the SIM asks for its PIN.
        /// </summary>
        public enum SIM_PIN_STATUS
        {
            SIM_PIN_ENABLED = 1
        }

        #region Private Constants

        /// <summary>
        /// Value names read from each subkey of the class key below: ComponentId is matched against
        /// a PnP hardware ID, and NetCfgInstanceId is the GUID string returned for the match, which
        /// GetIPAddressInformation later compares with NetworkInterface.Id.
        /// </summary>
        private const string COMP_ID   = "ComponentId";
        private const string NETVAL    = "NetCfgInstanceId";
        /// <summary>
        /// GetDeviceGuidString opens each subkey of this HKLM key in turn, looking for the adapter
        /// whose ComponentId holds a given PnP ID.
        /// </summary>
        private const string REG_KEY_NETCLASS = @"SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002bE10318}";
        /// <summary>
        /// HKLM key and value name read by GetHelpInstallPath; the error message in that method
        /// spells the same key path out again, so both must change together.
        /// </summary>
        private const string HelpInstallKey = @"SOFTWARE\Evritra\userguides";
        private const string Path = "Path";
        #endregion

        #region private member variables


        /// <summary>
        /// Per-user key read by GetUserDesktopPath and GetUserAppDataPath, under the value names
        /// Desktop and Local AppData.
        /// </summary>
        private const string REG_KEY_USER_SHELL_FOLDERS = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

        #endregion

        #region Help Installation Registry Access
        //get install path
        public static string GetHelpInstallPath()
        {
            // Returns the Path value of the help key, or an empty string when the key is missing,
            // the value is absent, or anything throws. A value that is not a string, such as a
            // DWORD, makes the cast throw InvalidCastException, which the catch logs before the
            // empty string is returned.
            string functionName = "GetHelpInstallPath";

            string retVal = "";

            RegistryKey Key = null;

            try {

                RegistryKey localReg = Registry.LocalMachine;
                Key = localReg.OpenSubKey(HelpInstallKey);
                if (Key != null)
                {
                    // A missing value yields the default empty string, so the method returns ""
                    // rather than null.
                    object val = Key.GetValue(Path, "");
                    if (val != null)
                    {
                        retVal = (string)val;
                    }
                }
                else
                {
                    string errMsg = @"Error Opening subkey: SOFTWARE\Evritra\userguides";
                    Wantracelog.LogEntry(functionName + " ***Error: " + errMsg);
                }

            }
            catch (Exception e)
            {
                Wantracelog.LogEntry(functionName + " ***Exception" + e.Message);
            }
            finally
            {
                // Closing in finally releases the registry handle on every path, including after
                // the cast throws.
                if (Key != null)
                {
                    Key.Close();
                }
            }
            return retVal;

        }

        /// <summary>
        /// Opens webSite in a browser. On OS major version 5 it builds the browser path from the
        /// http open command under HKEY_CLASSES_ROOT and starts that program directly with the URL
        /// as its argument; on every other version Process.Start hands the URL to the shell.
        /// Failures are only logged; a missing key, for example, makes Registry.GetValue return
        /// null, so ToLowerInvariant throws into the catch.
        /// </summary>
        public static void LaunchWebSite(string webSite)
        {
            string functionName = "LaunchWebSite";
            try
            {
                OperatingSystem os = System.Environment.OSVersion;
                // Only a major version of exactly 5 takes the registry path; 6 and above go to the
                // shell branch.
                bool vista_or_later = os.Version.Major == 5 ? true : false;
                if (vista_or_later)
                {
                    string strRegPath = "HKEY_CLASSES_ROOT\\http\\shell\\open\\command";
                    string regString = (string)Registry.GetValue(strRegPath, "", "");
                    regString = regString.ToLowerInvariant();
                    // The path is cut from the character after the opening quote through the e of
                    // .exe. Example: for a command that starts with a quote followed by
                    // c:\app\b.exe, IndexOf finds .exe at 9, index becomes 12, and Substring(1,
                    // 12) yields c:\app\b.exe without the quotes or the arguments.
                    int index = regString.IndexOf(".exe") + 3;
                    regString = regString.Substring(1, index);
                    System.Diagnostics.Process informationProcess = new System.Diagnostics.Process();
                    // With UseShellExecute false, FileName must be the executable itself, which is
                    // why the path was extracted above.
                    informationProcess.StartInfo.UseShellExecute = false;
                    informationProcess.StartInfo.FileName = regString;
                    informationProcess.StartInfo.Arguments = webSite;
                    informationProcess.Start();
                }
                else
                {
                    // Process.Start with a URL lets the shell open it with the registered handler.
                    Process.Start(webSite);
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry(functionName + " ***Exception" + e.Message);
            }
        }

        #endregion

        #region Wan Provisioning
        // ProvisionWanCard

        public static WanReturnCode ProvisionWanCard(DetectWanIF WanInterface, out int pProvisionError)
        {
            // Starts provisioning on the card and returns its result code, with the card's
            // detailed error in pProvisionError. When an exception is thrown it is logged and the
            // initial return value 0 comes back.
            Wantracelog.LogEntry("Wananc_common ProvisionWanCard Entered");
            WanReturnCode XOutput = 0;
            pProvisionError = 0;
            try
            {
                // Only the exact simulation value 256 switches to canned results; any other value,
                // 0 included, calls the card. In that mode any nonzero REGTEST result becomes
                // ErrorGeneral.
                if (DetectWanIF.REGTEST_GetProvisionSimulation() == 256) // for testing only
                {
                    pProvisionError = DetectWanIF.REGTEST_GetProvisionResult();
                    if (pProvisionError != 0)
                    {
                        XOutput = WanReturnCode.ErrorGeneral;
                    }
                }
                else
                {
                    XOutput = WanInterface.DWIFWcProvisionWanCard(out pProvisionError);
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_common ProvisionWanCard ***Exception" + e.Message);
            }
            return XOutput;
        } // end ProvisionWanCard

        // GetProvisioningStatus

        public static WanReturnCode GetProvisioningStatus(DetectWanIF WanInterface, out int pSessionState, out int pFailureReason)
        {
            // Reads the provisioning session state and failure reason, both zeroed first so they
            // hold 0 if the simulation read throws. The same 256 switch as ProvisionWanCard
            // applies: the two REGTEST values are returned, and a nonzero failure reason gives
            // ErrorGeneral. The exit log records the final out values on every path.
            Wantracelog.LogEntry("Wananc_common GetPrivisioningStatus Entered");
            WanReturnCode XOutput = 0;
            pSessionState = 0;
            pFailureReason = 0;
            try
            {
                if (DetectWanIF.REGTEST_GetProvisionSimulation() == 256) // for testing only
                {
                    pSessionState = DetectWanIF.REGTEST_GetProvisionState();
                    pFailureReason = DetectWanIF.REGTEST_GetProvisionFailure();
                    if (pFailureReason != 0)
                    {
                        XOutput = WanReturnCode.ErrorGeneral;
                    }
                }
                else
                {
                    XOutput = WanInterface.DWIFWcGetProvisioningStatus(out pSessionState, out pFailureReason);
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_common GetProvisioningStatus ***Exception" + e.Message);
            }
            Wantracelog.LogEntry("Wananc_common GetProvisioningStatus Exited, SessionState = " + pSessionState.ToString() + " FailureReason = " + pFailureReason.ToString());
            return XOutput;
        } // end GetProvisioningStatus
        #endregion

        #region Firmware related functions

        // DownloadFirmware


        public static WanReturnCode DownloadFirmware(DetectWanIF WanInterface, int FirmwareImage)
        {
            // Asks the card to load FirmwareImage and, only when the result is Success, records it
            // in CurrentFirmware. Any other result or an exception leaves the recorded image
            // unchanged, and an exception returns the initial 0.
            WanReturnCode ret = 0;
            string LOGPREFIX = "Wananc_Common.DownloadFirmware: ";
            Wantracelog.LogEntry(LOGPREFIX + "Entered; Firmware = " + FirmwareImage.ToString());
            // Download firmware
            try
            {
                ret = WanInterface.DWIFWcUpdateFW(FirmwareImage);
                if (ret == WanReturnCode.Success)
                {
                    CurrentFirmware = FirmwareImage;  // track which image was last successfully downloaded
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry(LOGPREFIX + "***Exception:" + e.Message);
            }
            Wantracelog.LogEntry(LOGPREFIX + "Exited, retCode = " + ret.ToString());
            return ret;
        }

        /// <summary>
        /// Last image recorded by DownloadFirmware or SetCurrentFirmwareImage; -1 until either has
        /// run.
        /// </summary>
        private static int CurrentFirmware = -1;  // current FW image

        /// <summary>
        /// Returns the recorded image without asking the card, so it reflects only what this class
        /// has been told.
        /// </summary>
        public static int GetCurrentFirmwareImage()
        {
            return CurrentFirmware;
        }

        /// <summary>
        /// Overwrites the recorded image directly; no card call is made.
        /// </summary>
        public static void SetCurrentFirmwareImage(int FirmwareImage)
        {
            string LOGPREFIX = "Wananc_Common.SetCurrentFirmwareImage";
            Wantracelog.LogEntry(LOGPREFIX + "Entered; Firmware = " + FirmwareImage.ToString());
            CurrentFirmware = FirmwareImage;
            Wantracelog.LogEntry(LOGPREFIX + "Exited");
        }


        #endregion

        /// <summary>
        /// Works out the IP-level connection state of the WAN adapter. It maps the card's hardware
        /// ID to up to five PnP IDs, resolves the first one found in the registry to an adapter
        /// GUID, and classifies that adapter from its operational status and addresses. ipaddress
        /// and gwaddress are returned empty on every path; the addresses found go only into the
        /// log.
        /// </summary>
        public static WC_ConnectionState IsIPConnected(DetectWanIF wanIntf, out string ipaddress, out string gwaddress)
        {
            WC_ConnectionState connectState = WC_ConnectionState.Unknown;
            ipaddress = "";
            gwaddress = "";

            // if not already connected
            connectState = (WC_ConnectionState)DetectWanIF.REGTEST_GetConnectState();
            // Only NotConnected continues to the real check; any other override, such as
            // Connected, is returned as the answer.
            if (connectState == WC_ConnectionState.NotConnected)
            {
                WanHardwareId hwID = WanHardwareId.Unknown;
                WanGetHwID(wanIntf, out hwID);
                int i = 0;
                // All five slots start empty so the search loop can skip unused ones; only the
                // GobiE and MC5720 cases fill any.
                string[] deviceIds = new string[5];
                for (i = 0; i < 5; i++)
                {
                    deviceIds[i] = "";
                }
                Wantracelog.LogEntry("IsIPConnected: HwId:" + hwID);

                // Unknown or unlisted hardware leaves every slot empty, which ends in an Unknown
                // state.
                switch (hwID)
                {
                    case WanHardwareId.GobiE:
                        deviceIds[0] = PNP_HW_IDS.HW_PNP_ID_106;
                        break;
                    case WanHardwareId.MC5720:
                        deviceIds[0] = PNP_HW_IDS.HW_PNP_ID_107;
                        deviceIds[1] = PNP_HW_IDS.HW_PNP_ID_1071;
                        break;
                    default:
                        deviceIds[0] = "";
                        break;
                }

                OperationalStatus operState = OperationalStatus.Unknown;
                // Provisional value; every branch of the status check below overwrites it.
                connectState = WC_ConnectionState.ConnectedLocaline;
                string ipAddress = "";
                string gatewayAddress = "";
                string deviceId = "";
                // Stops at the first PnP ID that resolves to a GUID. deviceId keeps its value
                // between iterations, so once a GUID is found the loop breaks. If none resolves,
                // deviceId stays empty, no interface matches, operState stays Unknown and the
                // result is Unknown.
                for (i = 0; i < 5; i++)
                {
                    if (deviceIds[i] != "")
                    {
                        deviceId = GetDeviceGuidString(deviceIds[i]);
                    }
                    if (deviceId != "")
                    {
                        break;
                    }
                }
                Wantracelog.LogEntry("GetDeviceGuidString: deviceguid:" + deviceId + "- PNPID:" + deviceIds);
                // With an empty deviceId no interface matches, so the local flag comes back false
                // and operState stays Unknown.
                bool bLocal = GetIPAddressInformation(deviceId, out ipAddress, out gatewayAddress, out operState);
                Wantracelog.LogEntry("IsIPConnected: deviceguid:" + deviceId + "- operational#" + operState.ToString() + " Local#" + bLocal.ToString() + " IP#" + ipAddress + " Gateway#" + gatewayAddress);
                // Up or Dormant counts as connected, split by the local flag: false gives
                // Connected, true gives ConnectedLocaline. Down and NotPresent give NotConnected;
                // any other status, including Unknown, gives Unknown.
                if (operState == OperationalStatus.Up || operState == OperationalStatus.Dormant)
                {
                    if (!bLocal)
                    {
                        connectState = WC_ConnectionState.Connected;
                    }
                    else
                    {
                        connectState = WC_ConnectionState.ConnectedLocaline;
                    }
                }
                else if (operState == OperationalStatus.Down || operState == OperationalStatus.NotPresent)
                {
                    connectState = WC_ConnectionState.NotConnected;
                }
                else
                {
                    connectState = WC_ConnectionState.Unknown;
                }
            }
            return connectState;
        }

        /// <summary>
        /// Finds the NetworkInterface whose Id equals deviceId and reports its status and its last
        /// unicast and gateway addresses. The return value is the local-access flag, not whether
        /// the interface was found: it is false when no interface matches or the match is neither
        /// Up nor Dormant. deviceId must not be null, since Equals is called on it.
        /// </summary>
        public static bool GetIPAddressInformation(string deviceId, out string ipaddress, out string gatewayaddress, out OperationalStatus operstatus)
        {

            bool Success = false;
            bool localAccess = false;
            ipaddress = "";
            gatewayaddress = "";
            operstatus = OperationalStatus.Unknown;

            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface ni in interfaces)
            {
                // The loop does not stop at the match, so if two interfaces shared the Id the
                // later one's values would win; a mismatch leaves earlier results untouched.
                Success = deviceId.Equals(ni.Id);
                if (Success)
                {
                    operstatus = ni.OperationalStatus;
                    if (operstatus == OperationalStatus.Up || operstatus == OperationalStatus.Dormant)
                    {
                        IPInterfaceProperties ip = ni.GetIPProperties();
                        GatewayIPAddressInformationCollection gateways = ip.GatewayAddresses;
                        UnicastIPAddressInformationCollection uni = ip.UnicastAddresses;

                        if (uni.Count > 0)
                        {
                            foreach (UnicastIPAddressInformation uc in uni)
                            {
                                ipaddress = uc.Address.ToString();
                                if (uc.Address.GetAddressBytes()[0].ToString().Equals("169"))
                                {
                                    localAccess = true;
                                }
                                else
                                {
                                    localAccess = false;
                                }
                                Wantracelog.LogEntry("IPAddress = " + ipaddress);
                            }
                        }
                        if (gateways.Count > 0)
                        {
                            foreach (GatewayIPAddressInformation gw in gateways)
                            {
                                gatewayaddress = gw.Address.ToString();
                                if ("0.0.0.0" == gatewayaddress)
                                {
                                    localAccess = true;
                                }
                                else
                                {
                                    localAccess = false;
                                }
                                Wantracelog.LogEntry("GatewayIPAddress = " + gatewayaddress);
                            }
                        }
                        else
                        {
                            // A connected adapter with no gateway at all counts as local-only,
                            // whatever its address.
                            localAccess = true;
                        }
                    }
                }
            }
            Wantracelog.LogEntry("Local access = " + localAccess.ToString());
            return localAccess;
        }

        /// <summary>
        /// Turns a six-digit MCC+MNC into five digits by dropping a leading zero from the
        /// three-digit MNC. Example: 310030 becomes 310 + 30 = 31030, while 310410 and the
        /// five-digit 31026 come back unchanged. A null argument throws at the Length check.
        /// </summary>
        public static string StripLeadingZeroFromMNC(string MccMnc)
        {
            string retVal = MccMnc;
            if (MccMnc.Length == 6)
            {
                string mcc = MccMnc.Substring(0, 3);
                string mnc = MccMnc.Substring(3, 3);
                if (mnc[0] == '0')
                {
                    mnc = mnc.Substring(1, 2);
                }
                retVal = mcc + mnc;
            }
            return retVal;
        }

        /// <summary>
        /// For strings longer than four characters, everything after the first three is the MNC,
        /// and a two-digit MNC gets a leading zero. Example: 31026 becomes 310026; 310410 and any
        /// string of four or fewer characters come back unchanged.
        /// </summary>
        public static string PadMNCWithZero(string MccMnc)
        {
            string retVal = MccMnc;
            if (MccMnc.Length > 4)
            {
                string mcc = MccMnc.Substring(0, 3);
                string mnc = MccMnc.Substring(3, MccMnc.Length - 3);
                if (mnc.Length == 2)
                {
                    mnc = "0" + mnc;
                }
                retVal = mcc + mnc;
            }
            return retVal;
        }


        /// <summary>
        /// Maps a PnP hardware ID to an adapter GUID string by scanning the class key's subkeys for
        /// a ComponentId that contains the ID. Returns the first match's NetCfgInstanceId, or an
        /// empty string when no subkey matches; subkeys without a ComponentId are skipped by the
        /// null check.
        /// </summary>
        public static string GetDeviceGuidString(string strpnpId)
        {
            string strComponentId = "";
            string netValue = "";

            RegistryKey localReg = null;
            RegistryKey netReg = null;

            //  Class key reference 
            // [HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002bE10318}]

            localReg = Registry.LocalMachine;
            // OpenSubKey with one argument opens the key read-only, as it does for each subkey
            // below.
            localReg = localReg.OpenSubKey(REG_KEY_NETCLASS);

            foreach (string subKeyName in localReg.GetSubKeyNames())
            {
                netReg = localReg.OpenSubKey(subKeyName);
                strComponentId = (string)netReg.GetValue(COMP_ID);
                // strpnpId is lower-cased but ComponentId is not, and Contains is ordinal, so a
                // stored ID with upper-case letters does not match.
                if (strComponentId != null && strComponentId.Contains(strpnpId.ToLower()))
                {
                    netValue = (string)netReg.GetValue(NETVAL);
                    break;
                }
            }
            return netValue;
        }

        /// <summary>
        /// Integer division, so the result is rounded down: 2047 bytes gives 1, 1023 gives 0, and
        /// negative inputs round toward zero.
        /// </summary>
        public static int ConvertToKilobytes(int nBytesSent)
        {
            int rValue = nBytesSent / 1024;
            return rValue;
        }

        /// <summary>
        /// Scales a byte count to the largest decimal unit it exceeds, using powers of 1000 rather
        /// than 1024, and picks the sent or received label from the string resources. The
        /// comparisons are strict, so a value exactly at a boundary stays in the smaller unit.
        /// Example: 1,500,000 gives 1.5 with the MB label, 1,000,000 gives 1000 with the KB label,
        /// and 1000 gives 1000 with the bytes label.
        /// </summary>
        public static void ConvertData(double inBytes, bool bDataSent, out double DataVal, out string DataUnits)
        {
            double KBPOWER = 1000;
            double MBPOWER = 1000000;
            double GBPOWER = 1000000000;

            // Checked from the largest unit down, so the first bound that is strictly exceeded
            // wins.
            if (inBytes > GBPOWER)
            {
                DataVal = inBytes / GBPOWER;
                DataUnits = bDataSent ? StringResAccess.GetString("IDS_GB_SENT") : StringResAccess.GetString("IDS_GB_RECEIVED");
            }
            else if (inBytes > MBPOWER)
            {
                DataVal = inBytes / MBPOWER;
                DataUnits = bDataSent ? StringResAccess.GetString("IDS_MB_SENT") : StringResAccess.GetString("IDS_MB_RECEIVED");
            }
            else if (inBytes > KBPOWER)
            {
                DataVal = inBytes / KBPOWER;
                DataUnits = bDataSent ? StringResAccess.GetString("IDS_KB_SENT") : StringResAccess.GetString("IDS_KB_RECEIVED");
            }
            else
            {
                DataVal = inBytes;
                DataUnits = bDataSent ? StringResAccess.GetString("StringBytesSent") : StringResAccess.GetString("StringBytesReceived");

            }
        }

        /// <summary>
        /// Translates a SIM status into a WanReturnCode. A value that matches no case keeps the
        /// starting WanReady.
        /// </summary>
        public static WanReturnCode ConvertSIMResultToReturnCode(DetectWanInterface.SimStatus simResult)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WanReady;
            DetectWanInterface.SimStatus simStatusResult = simResult;
            switch (simStatusResult)
            {
                case SimStatus.Failure:
                    ret = WanReturnCode.SimReadError;
                    break;
                case SimStatus.Locked:
                    ret = WanReturnCode.SimPinRequired;
                    break;
                // MEPLocked shares the network-rejected code with NetworkReject, so callers cannot
                // tell the two apart from the result.
                case SimStatus.MEPLocked:
                    ret = WanReturnCode.SimRejectedByNetwork;
                    break;
                case SimStatus.NetworkReject:
                    ret = WanReturnCode.SimRejectedByNetwork;
                    break;
                case SimStatus.NotInserted:
                    ret = WanReturnCode.SimNotInserted;
                    break;
                case SimStatus.OK:
                    ret = WanReturnCode.Success;
                    break;
                case SimStatus.PIN1Blocked:
                    ret = WanReturnCode.SimBlocked;
                    break;
                case SimStatus.PIN1Rejected:
                    ret = WanReturnCode.SimPinNotValid;
                    break;
                case SimStatus.Removed:
                    ret = WanReturnCode.SimRemoved;
                    break;
                case SimStatus.Unknown:
                    ret = WanReturnCode.SimUnknown;
                    break;

            }
            return ret;
        }

        /// <summary>
        /// Linear search for the first item whose Tag text equals tag, using ordinal,
        /// case-sensitive string equality. An item with a null Tag throws inside the loop; the
        /// exception is logged and false is returned, with itemIndex at that item's position.
        /// </summary>
        public static bool ItemInListView(string tag, ListView listView, out int itemIndex)
        {
            Wantracelog.LogEntry("wananc_common ItemInListView Entered");
            int index = 0;
            bool Success = false;

            try
            {
                for (index = 0; index < listView.Items.Count; index++)
                {
                    if (listView.Items[index].Tag.ToString() == tag)
                    {
                        Success = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("wananc_common ItemInListView ***Exception***" + e.Message);
            }
            // Set after the loop, so it is the match position when found and otherwise the item
            // count, e.g. 3 for a three-item list with no match.
            itemIndex = index;
            Wantracelog.LogEntry("wananc_common ItemInListView Exited, tag = " + tag + ": Found = " + Success.ToString() + ", index = " + itemIndex.ToString());
            return Success;
        }

        #region  Screen Size Helpers

        /// <summary>
        /// Win32 imports used only by the DPI property, to read one capability of the screen device
        /// context.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern IntPtr GetDC(HandleRef hWnd);

        [DllImport("User32.dll")]
        private static extern int ReleaseDC(HandleRef hWnd, HandleRef hDC);

        [DllImport("GDI32.dll")]
        private static extern int GetDeviceCaps(HandleRef hDC, int nIndex);

        /// <summary>
        /// Lazy caches in which 0 and 0.0 mean not yet read, so each is computed once per process
        /// and later DPI changes are not picked up.
        /// </summary>
        private static int _dpi = 0;
        private static double _ratio = 0.0;

        /// <summary>
        /// Reads device capability 88 from the device context of the whole screen, taken with a
        /// zero window handle, and caches it.
        /// </summary>
        public static int DPI   
        {
            get
            {
                if (_dpi == 0)
                {
                    HandleRef hWnd = new HandleRef(null, IntPtr.Zero);
                    HandleRef hDC = new HandleRef(null, GetDC(hWnd));
                    _dpi = GetDeviceCaps(hDC, 88);
                    // Releasing the screen DC straight after the single read keeps no GDI handle
                    // open between calls.
                    ReleaseDC(hWnd, hDC);

                }
                return _dpi;

            }
        }

        /// <summary>
        /// Scale factor against 96 DPI, computed from DPI on first use and then cached: 144 DPI
        /// gives 1.5, 96 gives 1.0.
        /// </summary>
        public static double DPI_Ratio
        {
            get
            {
                if (_ratio == 0.0)
                {
                    _ratio = DPI / 96.0;
                }
                return _ratio;
            }
        }

        /// <summary>
        /// Converts physical pixels to 96-DPI units: 150 pixels at 144 DPI gives 150 * 96 / 144 =
        /// 100. The result is not cached, but DPI itself is.
        /// </summary>
        public static double ConvertPixelsToDIPixels(int pixels)
        {
            return pixels * 96.0 / DPI;
        }

        #endregion  // Screen Size Helpers
        /// <summary>
        /// Current user's Desktop folder from the Shell Folders key, or an empty string when the
        /// key cannot be opened; the key is closed once read.
        /// </summary>
        public static string GetUserDesktopPath()
        {
            string szPath = "";

            RegistryKey localReg = Registry.CurrentUser;
            RegistryKey Key = localReg.OpenSubKey(REG_KEY_USER_SHELL_FOLDERS);

            if (Key != null)
            {
                szPath = (string)Key.GetValue("Desktop", "");
                Key.Close();
            }
            return szPath;
        }

        /// <summary>
        /// A non-empty REGTEST region overrides the system value; otherwise the current RegionInfo
        /// is used, whose ToString gives its Name, e.g. US.
        /// </summary>
        public static string GetUsersRegion()
        {
            string retVal = DetectWanInterface.DetectWanIF.REGTEST_GetRegion();
            if(retVal == "")
            {
            retVal = System.Globalization.RegionInfo.CurrentRegion.ToString();
            }
            return retVal;
        }

        #region Carrier Routines

        /// <summary>
        /// Value DWIFWcIsGSM reports for GSM cards; any other value sends GetCarrierID down the
        /// CDMA path.
        /// </summary>
        private static int GSM_VALUE = 1;  // Function WanIsGSM(DWORD& dwIsGSM) returns 1 for GSM cards

        /// <summary>
        /// Last carrier ID stored by GetCarrierID, starting as WAN_CARRIER_UNKNOWN. The SP_ signup
        /// wrappers pass it to the card, so they see the unknown carrier unless GetCarrierID has
        /// run first.
        /// </summary>
        private static CARRIER_ID m_carrierID = CARRIER_ID.WAN_CARRIER_UNKNOWN;
        /// <summary>
        /// While true, GetCarrierID returns m_carrierID without querying the card.
        /// </summary>
        private static bool m_bCarrierIDSet = false;

        /// <summary>
        /// Resolves the carrier for the current card. GSM cards read the SIM's numeric MCC/MNC and
        /// look it up in the service provider XML data for the current culture; other cards get
        /// their carrier from DWIFWcGetCDMACarrierID. The final value is stored in m_carrierID.
        /// There is no exception handling here, so card or XML errors reach the caller.
        /// </summary>
        public static CARRIER_ID GetCarrierID(DetectWanIF WanInterface)
        {

            string LOGPREFIX = "GetCarrierID(WanInterface): ";
            Wantracelog.LogEntry(LOGPREFIX + "Entered");

            int dwIsGSM;
            CARRIER_ID carrierID = CARRIER_ID.WAN_CARRIER_UNSUPPORTED;

            // The cached value is used only while m_bCarrierIDSet is true; otherwise every call
            // queries the card again.
            if (m_bCarrierIDSet == true)
            {
                carrierID = m_carrierID;
            }
            else
            {
                // Get card information

                WanInterface.DWIFWcIsGSM(out dwIsGSM);  // use DetectWanIF interface

                int CarrierSimInfo;

                // GSM cards
                if (dwIsGSM == GSM_VALUE)
                {
                // The SIM info is a single integer holding the MCC and MNC digits;
                // GetCarrierMccMnc turns the same value into its string form.
                WanInterface.DWIFWcGetSIMInfo(out CarrierSimInfo);

                Wantracelog.LogEntry("   DEBUG: MccMnc = " + CarrierSimInfo.ToString());
                    // If SIM is not in, we might get a 0 or -1 (bad data)
                    if (CarrierSimInfo <= 0) 
                    {
                        // A SIM value of 0 or below gives WAN_CARRIER_UNKNOWN without any XML
                        // lookup.
                        carrierID = CARRIER_ID.WAN_CARRIER_UNKNOWN;
                    }
                    else
                    {
                // The culture string from GetCurrentCulture is passed to SPxmlData, so the culture
                // debug key read there also reaches this lookup.
                String tempCulture = GetCurrentCulture();
                SPxmlData spdata = new SPxmlData(tempCulture);
                carrierID = spdata.GetCarrierID(CarrierSimInfo);
                    Wantracelog.LogEntry("   DEBUG: Carrier ID = " + ToString(carrierID));
                    }
            }
            else
            {
                // CDMA cards
                WanInterface.DWIFWcGetCDMACarrierID(out carrierID );  // this accesses the registry
            }
            

            // Check to see if this could be a supported VPN provider
            if (carrierID == CARRIER_ID.WAN_CARRIER_UNKNOWN)
            {
                    // CarrierSimInfo is reused to hold the custom service provider value; any
                    // nonzero value marks the carrier as unsupported rather than unknown.
                    CarrierSimInfo = RegistryAccess.GetCustomServiceProvider();
                    if (CarrierSimInfo != 0)
                    {
                        carrierID = CARRIER_ID.WAN_CARRIER_UNSUPPORTED;
                }
            }
                // Stored even when the result is UNKNOWN or UNSUPPORTED, so the signup calls
                // always get the latest lookup.
                m_carrierID = carrierID;
            }

            Wantracelog.LogEntry(LOGPREFIX + "Exited");
            return carrierID;
            
        }



        #endregion

        /// <summary>
        /// A non-empty REGTEST ESN replaces the card's strESN; otherwise the card value is returned
        /// as it is.
        /// </summary>
        public static string GetESN(WC_CARD_INFO wcProperties)
        {
            string regoverrideStr = "";
            string retval = "";

            // Check for a regoverride value
            regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetESN();

            if (regoverrideStr.Length > 0)
            {
                retval = regoverrideStr;
            }
            else
            {
                retval = wcProperties.strESN;
            }

            return retval;
        }

        /// <summary>
        /// Same override rule as GetESN, applied to the IMEI.
        /// </summary>
        public static string GetIMEI(WC_CARD_INFO wcProperties)
        {
            string regoverrideStr = "";
            string retval = "";

            // Check for a regoverride value
            regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetIMEI();

            if (regoverrideStr.Length > 0)
            {
                retval = regoverrideStr;
            }
            else
            {
                retval = wcProperties.strImei;
            }

            return retval;
        }

        // Get ICCID

        public static string GetICCID(WC_CARD_INFO wcProperties)
        {
            // Same override rule as GetESN, applied to the ICCID.
            string regoverrideStr = "";
            string retval = "";

            // Check for a regoverride value
            regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetICCID();

            if (regoverrideStr.Length > 0)
            {
                retval = regoverrideStr;
            }
            else
            {
                retval = wcProperties.strIccId;
            }

            return retval;
        }

        /// <summary>
        /// Same override rule as GetESN, applied to the IMSI.
        /// </summary>
        public static string GetIMSI(WC_CARD_INFO wcProperties)
        {
            string regoverrideStr = "";
            string retval = "";

            // Check for a regoverride value
            regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetIMSI();

            if (regoverrideStr.Length > 0)
            {
                retval = regoverrideStr;
            }
            else
            {
                retval = wcProperties.strImsi;
            }
            // The chosen IMSI is written back through REG_SetIMSI, so every call refreshes that
            // stored value, even when the value came from the override.
            DetectWanInterface.DetectWanIF.REG_SetIMSI(retval);

            return retval;
        }

        public static string GetFWVersion(WC_CARD_INFO wcProperties)
        {
            string sFWRev = "";
            if (wcProperties.strFirmwareVersion != null)
            {
                // Get the firmware revision.
                int index = wcProperties.strFirmwareVersion.IndexOf(" ");
                // A space at index 0, or no space at all, keeps the whole string; otherwise only
                // the text before the first space is kept, e.g. 1.2.3 build 45 gives 1.2.3. A null
                // version gives an empty string.
                if (index > 0)
                {
                    sFWRev = wcProperties.strFirmwareVersion.Remove(index);
                }
                else
                {
                    sFWRev = wcProperties.strFirmwareVersion;
                }
            }
            return sFWRev;
        }

        /// <summary>
        /// Current user's Local AppData folder from the same Shell Folders key, or empty when the
        /// key is missing.
        /// </summary>
        public static string GetUserAppDataPath()
        {
            string szPath = "";

            RegistryKey localReg = Registry.CurrentUser;
            RegistryKey Key = localReg.OpenSubKey(REG_KEY_USER_SHELL_FOLDERS);

            if (Key != null)
            {
                szPath = (string)Key.GetValue("Local AppData", "");
                Key.Close();
            }
            return szPath;
        }


        /// <summary>
        /// Returns the parent culture's name, or the culture's own name when the parent is the
        /// invariant culture, whose name is empty. Examples: fr-CA gives fr, and fr gives fr. A
        /// name that CultureInfo rejects throws, and the catch falls back to en.
        /// </summary>
        private static string _GetParentCulture(string strCultureID)
        {
            string rValue = "";
            try
            {
                CultureInfo cul = new CultureInfo(strCultureID);
                rValue = cul.Parent.Name;
                if (rValue.Length == 0)
                {
                    rValue = cul.Name;
                }
            }
            catch (Exception e)
            {
                rValue = "en";
                Wantracelog.LogEntry("Exception -" + e.Message);
            }
            return rValue;
        }

        /// <summary>
        /// Sleeps the calling thread for the REGTEST delay in milliseconds; 0 skips it. The call
        /// blocks, so on the UI thread the window stops responding for that time.
        /// </summary>
        public static void InitializeDelay()
        {
            int delay = DetectWanInterface.DetectWanIF.REGTEST_GetInitializeDelay();

            if (delay != 0) System.Threading.Thread.Sleep(delay);

        }

        /// <summary>
        /// Passes nMode to the card unchanged; an exception is logged and swallowed, so callers get
        /// no failure signal.
        /// </summary>
        public static void SetNICMode(DetectWanIF WanInterface, int nMode)
        {
            Wantracelog.LogEntry("Wananc_Common SetNICMode Entered: nMode = " + nMode.ToString());
            try
            {
                WanInterface.DWIFWcSetNICMode(nMode);
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_Common SetNICMode **Exception" + e.Message);
            }
            Wantracelog.LogEntry("Wananc_Common SetNICMode Exited");
        }

        /// <summary>
        /// Drops the data connection while leaving the radio on; exceptions are logged and
        /// swallowed.
        /// </summary>
        public static void ReleaseWithRadioOn(DetectWanIF WanInterface)
        {
            Wantracelog.LogEntry("Wananc_common ReleaseWithRadioOn Entered");
            try
            {
                WanInterface.DWIFWcRelease(1, 0); // release connection, keep radio on
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_common ReleaseWithRadioOn **Exception" + e.Message);

            }
            Wantracelog.LogEntry("Wananc_common ReleaseWithRadioOn Exited");
        }
        
        /// <summary>
        /// A REGTEST network name of two or more characters replaces the card's name; shorter
        /// overrides, including a single character, are ignored.
        /// </summary>
        public static string WanGetNetworkName(WC_CONNECTION_STATUS wcStatus)
        {
            string netName = DetectWanInterface.DetectWanIF.REGTEST_GetNetworkName();
            if(netName.Length < 2)
            {
                netName = wcStatus.strNetworkName;
            }
            return netName;
        }

        /// <summary>
        /// Coverage-status variant of the rule above; it reads szNetworkName instead of
        /// strNetworkName.
        /// </summary>
        public static string WanGetNetworkName(WC_COVERAGE_STATUS wcStatus)
        {
            string netName = DetectWanInterface.DetectWanIF.REGTEST_GetNetworkName();
            if(netName.Length < 2)
            {
                netName = wcStatus.szNetworkName;
            }
            return netName;
        }


        /// <summary>
        /// Builds the argument /CreateDefaultWANProfile followed by an MCC/MNC or a carrier number
        /// and hands it to up to two helper programs, started without waiting for them. The first
        /// helper runs only when REG_IsACInstalled reports version 5.6 or later; the second runs
        /// only on OS version 6.1 (Win-7). The two checks are independent, so neither, either or
        /// both helpers may start. An exception is logged and stops the remaining steps.
        /// </summary>
        public static void CreateWanProfile(DetectWanIF WanInterface, CARRIER_ID CarrierID)
        {
            string functionName = "CreateWanProfile";
            // Carrier IDs above 99 take the SIM's MCC/MNC with the MNC's leading zero stripped; 99
            // and below use the carrier ID's own number, so carrier 5 gives the argument
            // /CreateDefaultWANProfile 5.
            string mccMnc = "";
            Wantracelog.LogEntry(functionName + " Entered");
            try
            {
                // USS enhanced carrier MCCMNC
                if (Convert.ToInt32(CarrierID) > 99)
                {
                    // Get the SIM mcc/mnc
                    mccMnc = GetCarrierMccMnc(WanInterface, true);
                }
                else
                {
                    mccMnc = Convert.ToInt32(CarrierID).ToString();
                }

                // Check for version of AC installed
                string ACpath, ACversion;
                // The same argument string is passed to both helpers.
                string arguments = "/CreateDefaultWANProfile " + mccMnc;

                if (RegistryAccess.REG_IsACInstalled(out ACpath, out ACversion))
                {
                    // The version string is parsed with the invariant number format, whatever
                    // the user's locale. Anything from 5.6 upward runs the helper.
                    double canVersion = Convert.ToDouble(ACversion, CultureInfo.InvariantCulture);
                    if (canVersion >= 5.6)
                    {
                        Wantracelog.LogEntry("     Calling QcTray.exe " + arguments);

                        // Now start the process
                        ProcessStartInfo QcTray = new ProcessStartInfo();
                        QcTray.FileName = "QcTray.exe";
                        QcTray.Arguments = arguments;
                        // With UseShellExecute false and no directory in FileName, the executable
                        // has to be found from the working directory or the search path.
                        QcTray.UseShellExecute = false;
                        QcTray.CreateNoWindow = true;
                        // Started without waiting or checking the exit code, so the profile may
                        // not exist yet when this method returns.
                        System.Diagnostics.Process.Start(QcTray);
                    }
                    else
                    {
                        Wantracelog.LogEntry(functionName + ": AC version not correct. Current AC version = " + ACversion);
                    }
                }
                else
                {
                    Wantracelog.LogEntry(functionName + ": AC not installed");
                }

                // Now, if Win-7, run helper program to create profile
                OperatingSystem os = System.Environment.OSVersion;
                // Only major 6 with minor 1 runs this helper; every other version is only logged.
                bool win7 = (os.Version.Major == 6 && os.Version.Minor == 1) ? true : false;
                if (win7)
                {
                    Wantracelog.LogEntry("     Running on Win-7, Calling CreateWin7WanProfile.exe " + arguments);
                    // Now start the process
                    ProcessStartInfo CreateWanProfile = new ProcessStartInfo();
                    CreateWanProfile.FileName = "CreateWin7WanProfile.exe";
                    CreateWanProfile.Arguments = arguments;
                    CreateWanProfile.UseShellExecute = false;
                    CreateWanProfile.CreateNoWindow = true;
                    System.Diagnostics.Process.Start(CreateWanProfile);
                }
                else
                {
                    Wantracelog.LogEntry(functionName + ": not running on Win-7");
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry(functionName + " ***Exception" + e.Message);
            }
            Wantracelog.LogEntry(functionName + " Exited");
        }

        /// <summary>
        /// Returns the SIM's MCC/MNC as a decimal string, optionally with the MNC's leading zero
        /// dropped. Example: a SIM value of 310030 gives 31030 when stripping and 310030 otherwise.
        /// An exception from the card call returns an empty string.
        /// </summary>
        public static string GetCarrierMccMnc(DetectWanIF WanInterface, bool stripLeadingZeros)
        {
            String retVal = "";
            Wantracelog.LogEntry("Wananc_common GetCarrierMccMnc Entered");
            try
            {

                int mccmnc = DetectWanIF.REGTEST_GetCarrierSimInfo();
                // A zero override means read the SIM; any nonzero override, negative ones
                // included, is used as the MCC/MNC.
                if (mccmnc == 0)
                {
                    WanInterface.DWIFWcGetSIMInfo(out mccmnc);
                }
                retVal = mccmnc.ToString();
                if (stripLeadingZeros)
                {
                    retVal = StripLeadingZeroFromMNC(retVal);
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_common GetCarrierMccMnc ***Exception" + e.Message);
            }
            Wantracelog.LogEntry("Wananc_common GetCarrierMccMnc Exited");
            return retVal;
        } // End  GetCarrierMccMnc

        /// <summary>
        /// Reads the SIM's MCC/MNC and firmware type as numbers. A zero REGTEST value means ask the
        /// card and return its code; a positive override is returned with WC_SUCCESS. When an
        /// exception is logged, nMccMnc stays 0.
        /// </summary>
        public static WCRETURN_CODE GetCarrierSimInfo(DetectWanIF WanInterface, out int nMccMnc, out int fwType)
        {
            Wantracelog.LogEntry("Wananc_common GetCarrierSimInfo Entered");
            WCRETURN_CODE retVal = WCRETURN_CODE.WC_SUCCESS;
            nMccMnc = 0;
            fwType = 0;
            try
            {

                int mccmnc = DetectWanIF.REGTEST_GetCarrierSimInfo();
                if (mccmnc == 0)
                {
                    retVal = WanInterface.DWIFWcGetCarrierSIMInfo(out mccmnc, out fwType);
                }
                else
                {
                    // A negative override returns WC_ERR_GENERAL with the sign removed, e.g.
                    // -310410 gives 310410 and an error, so a failed read still comes with a
                    // carrier value.
                    if (mccmnc < 1)
                    {
                        retVal = WCRETURN_CODE.WC_ERR_GENERAL;
                        mccmnc = -mccmnc;// Use this for testing the unknown or mismatch dialog
                    }
                    // In both override cases the firmware type comes from its own REGTEST value
                    // instead of the card.
                    fwType = DetectWanIF.REGTEST_GetFWType();
                }
                nMccMnc = mccmnc;

            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_common GetCarrierSimInfo ***Exception" + e.Message);
            }
            Wantracelog.LogEntry("Wananc_common GetCarrierSimInfo Exited, mccmnc = " + nMccMnc.ToString() + " fwType = " + fwType.ToString());
            return retVal;
        } // End  GetCarrierSimInfo

        #region WiMax Routines
        /// <summary>
        /// Reports whether WiMax hardware is present. A REGTEST value of 0 defers to the card, and
        /// any other value is returned as the presence flag together with Success. Most WiMax
        /// getters below follow the same 0/99 rule.
        /// </summary>
        public static WanReturnCode WiMaxIsPresent(DetectWanIF WanInterface, out int WiMaxPresent)
        {
            WanReturnCode retVal = WanReturnCode.Success;
            int testValue = 0;
            testValue = DetectWanIF.REGTEST_WiMaxIsPresent();
            if (testValue == 0)
            {
                retVal = WanInterface.DWIFWcWiMaxIsWiMaxPresent(out WiMaxPresent);
            }
            else
            {
                // Example: override 5 gives WiMaxPresent 5. Override 99 gives 0, a result that a
                // zero override cannot express, because 0 means ask the card.
                WiMaxPresent = (testValue == 99) ? 0 : testValue;
            }
            return retVal;
        }  // end WiMaxIsPresent


        // WiMaxGetCarrierID

        public static WanReturnCode WiMaxGetCarrierID(DetectWanIF WanInterface, out WIMAX_CARRIER_ID WiMaxCarrierID)
        {
            // Carrier variant: a nonzero override is cast straight to WIMAX_CARRIER_ID, with 99
            // becoming 0.
            WanReturnCode retVal = WanReturnCode.Success;
            int testValue = 0;
            testValue = DetectWanIF.REGTEST_WiMaxGetCarrierID();
            if (testValue == 0)
            {
                retVal = WanInterface.DWIFWcWiMaxGetCarrierID(out WiMaxCarrierID);
            }
            else
            {
                WiMaxCarrierID = (WIMAX_CARRIER_ID)((testValue == 99) ? 0 : testValue);
            }
            return retVal;
        }//end WiMaxGetCarrierID

        /// <summary>
        /// Here the override is itself a return code: Success means initialize the real card, 99
        /// means report Success without touching it, and any other value is returned unchanged as a
        /// simulated failure.
        /// </summary>
        public static DetectWanInterface.WanReturnCode WiMaxInitialize(DetectWanIF wanIntf)
        {
            WanReturnCode retCode = (WanReturnCode)DetectWanIF.REGTEST_WiMaxInitialize();
            if (retCode == WanReturnCode.Success)
            {
                retCode = wanIntf.DWIFWcWiMaxInitialize();
                if (retCode != WanReturnCode.Success)
                {
                    Wantracelog.LogEntry("WancardInitialize: DWIFWcWiMaxInitialize failed, return code = " + retCode.ToString());
                }
            }
            else if ((WanReturnCode)99 == retCode)
            {
                retCode = WanReturnCode.Success;
            }

            return retCode;
        } // end WiMaxInitialize

        /// <summary>
        /// Same override scheme as WiMaxInitialize. The card's own answer counts as good only when
        /// it is WanReady; anything else, Success included, is logged.
        /// </summary>
        public static WanReturnCode WiMaxIsReady(DetectWanIF wanIntf)
        {
            WanReturnCode retCode = (WanReturnCode)DetectWanIF.REGTEST_WiMaxIsReady();
            if (retCode == WanReturnCode.Success)
            {

                retCode = wanIntf.DWIFWcWiMaxIsReady();
                if (WanReturnCode.WanReady != retCode)
                {
                    Wantracelog.LogEntry("WiMaxIsReady: DWIFWcWiMaxIsReady failed, return code = " + retCode.ToString());
                }
            }
            else if ((WanReturnCode)99 == retCode)
            {
                retCode = WanReturnCode.Success;
            }

            return retCode;
        } // end WiMaxIsReady

        public static WanReturnCode WiMaxGetHwID(DetectWanIF WanInterface, out WanHardwareId WiMaxHwID)
        {
            WanReturnCode retCode = WanReturnCode.Success;
            WiMaxHwID = WanHardwareId.Unknown;

            DetectWanIF.REGTEST_WiMaxGetHwID();

            return retCode;
        } // End  GetHwId

        /// <summary>
        /// Activation state with the usual override: 0 asks the card, 99 gives 0, and other values
        /// are cast to WC_ActivationState.
        /// </summary>
        public static WCRETURN_CODE WiMaxGetActivationState(DetectWanIF WanInterface, out WC_ActivationState WiMaxActivation)
        {
            WCRETURN_CODE retVal = WCRETURN_CODE.WC_SUCCESS;
            int testValue = 0;
            testValue = DetectWanIF.REGTEST_WiMaxGetActivationState();
            if (testValue == 0)
            {
                retVal = WanInterface.DWIFWcWiMaxGetActivationState(out WiMaxActivation);
            }
            else
            {
                WiMaxActivation = (WC_ActivationState)((testValue == 99) ? 0 : testValue);
            }
            return retVal;
        } // End

        /// <summary>
        /// Connection state with the same override; 99 maps to enum value 0.
        /// </summary>
        public static WCRETURN_CODE WiMaxGetConnectState(DetectWanIF WanInterface, out WC_ConnectionState WiMaxConnectState)
        {
            WCRETURN_CODE retVal = WCRETURN_CODE.WC_SUCCESS;
            int testValue = 0;
            testValue = DetectWanIF.REGTEST_WiMaxGetConnectionState();
            if (testValue == 0)
            {
                retVal = WanInterface.DWIFWcWiMaxGetConnectState(out WiMaxConnectState);
            }
            else
            {
                WiMaxConnectState = (WC_ConnectionState)((testValue == 99) ? 0 : testValue);
            }
            return retVal;
        } // End WiMaxGetConnectState
        /// <summary>
        /// Any nonzero override fills the coverage struct from separate REGTEST values for device
        /// state, coverage mode, roaming mode and network name; the override's own value decides
        /// only which path is taken.
        /// </summary>
        public static WCRETURN_CODE WiMaxGetServiceCoverage(DetectWanIF WanInterface, out WC_COVERAGE_STATUS WiMaxServiceCoverage)
        {
            WCRETURN_CODE retVal = WCRETURN_CODE.WC_SUCCESS;
            int testValue = 0;
            testValue = DetectWanIF.REGTEST_WiMaxGetServiceCoverage();
            if (testValue == 0)
            {
                retVal = WanInterface.DWIFWcWiMaxGetServiceCoverage(out WiMaxServiceCoverage);
            }
            else
            {
                WiMaxServiceCoverage.nDeviceState = (WCRETURN_CODE)DetectWanIF.REGTEST_WiMaxGetServiceCoverage_DeviceState();
                WiMaxServiceCoverage.ncoverageMode = (WC_CoverageMode)DetectWanIF.REGTEST_WiMaxGetServiceCoverage_CoverageMode();
                WiMaxServiceCoverage.nRoamingMode = (WC_RoamingState)DetectWanIF.REGTEST_WiMaxGetServiceCoverage_RoamingMode();
                WiMaxServiceCoverage.szNetworkName = DetectWanIF.REGTEST_WiMaxGetServiceCoverage_NetworkName();

            }
            return retVal;
        } // End WiMaxGetServiceCoverage

        public static WCRETURN_CODE WiMaxGetConnectionStatus(DetectWanIF WanInterface, out WC_CONNECTION_STATUS WiMaxStatus)
        {
            WCRETURN_CODE retVal = WCRETURN_CODE.WC_SUCCESS;
            int testValue = 0;
            testValue = DetectWanIF.REGTEST_WiMaxGetConnectionStatus();
            if (testValue == 0)
            {
                retVal = WanInterface.DWIFWcWiMaxGetConnectionStatus(out WiMaxStatus);
            }
            else
            {
                // Connection state comes from the same REGTEST value as WiMaxGetConnectState, so
                // both calls agree in simulation; device state, coverage and roaming reuse the
                // service coverage test values.
                WiMaxStatus.nConnectionState = (WC_ConnectionState)DetectWanIF.REGTEST_WiMaxGetConnectionState();
                WiMaxStatus.sSignalInfo.nSignalbar = 2;
                WiMaxStatus.sSignalInfo.nSignalDbm = 100;
                WiMaxStatus.sSignalInfo.nSignalPerc = 40;
                WiMaxStatus.nDeviceState = (WCRETURN_CODE)DetectWanIF.REGTEST_WiMaxGetServiceCoverage_DeviceState();
                WiMaxStatus.nCoverageMode = (WC_CoverageMode)DetectWanIF.REGTEST_WiMaxGetServiceCoverage_CoverageMode();
                WiMaxStatus.nRoamingMode = (WC_RoamingState)DetectWanIF.REGTEST_WiMaxGetServiceCoverage_RoamingMode();
                WiMaxStatus.nRadioState = (WanRadioStatus)DetectWanIF.REGTEST_WiMaxGetRadioState();
                WiMaxStatus.nConnectionTime = 0;
                // Fixed simulated byte counts. Through ConvertData, 100000 sent shows as 100 KB,
                // and 1000000 received is not above 1,000,000, so it shows as 1000 KB rather than
                // 1 MB.
                WiMaxStatus.nBytesSent = 100000;
                WiMaxStatus.nBytesReceived = 1000000;
                WiMaxStatus.nReserved1 = 0;
                WiMaxStatus.nReserved2 = 0;
                WiMaxStatus.strNetworkName = DetectWanIF.REGTEST_WiMaxGetServiceCoverage_NetworkName();
                WiMaxStatus.strReservedBuffer = "";

            }
            return retVal;
        } // End  WiMaxGetConnectionStatus

        // WiMaxGetRadioState
        public static WCRETURN_CODE WiMaxGetRadioState(DetectWanIF WanInterface, out WanRadioStatus WiMaxRadioState)
        {
            // Radio state with the usual override; 99 maps to enum value 0.
            WCRETURN_CODE retVal = WCRETURN_CODE.WC_SUCCESS;
            int testValue = 0;
            testValue = DetectWanIF.REGTEST_WiMaxGetRadioState();
            if (testValue == 0)
            {
                retVal = WanInterface.DWIFWcWiMaxGetRadioState(out WiMaxRadioState);
            }
            else
            {
                WiMaxRadioState = (WanRadioStatus)((testValue == 99) ? 0 : testValue);
            }
            return retVal;
        }  //End WiMaxGetRadioState

        /// <summary>
        /// Gated by the same REGTEST value as WiMaxInitialize: Success runs the real release with
        /// KeepRadioOn passed through, 99 reports WC_SUCCESS without a call, and other values are
        /// returned unchanged.
        /// </summary>
        public static WCRETURN_CODE WiMaxRelease(DetectWanIF wanIntf, int KeepRadioOn)
        {
            WCRETURN_CODE retCode = (WCRETURN_CODE)DetectWanIF.REGTEST_WiMaxInitialize();
            if (retCode == WCRETURN_CODE.WC_SUCCESS)
            {
                retCode = wanIntf.DWIFWcWiMaxRelease(KeepRadioOn);
                if (retCode != WCRETURN_CODE.WC_SUCCESS)
                {
                    Wantracelog.LogEntry("WiMaxRelease: DWIFWcWiMaxRelease failed, return code = " + retCode.ToString());
                }
            }
            else if ((WCRETURN_CODE)99 == retCode)
            {
                retCode = WCRETURN_CODE.WC_SUCCESS;
            }

            return retCode;
        } // end WiMaxRelease
        #endregion // End WiMax Routines

        #region SIM Card Related Functions


        // Description: Read the SIM State
        // 

        public static DetectWanInterface.SimStatus ReadSIMStatus(DetectWanIF WanInterface, out int nRetryCount)
        {
            // Reads the SIM status and the remaining PIN retries. The card's minimum-retries value
            // is read into a local and discarded.
            string LOGPREFIX = "Wananc_Common.ReadSIMStatus: ";
            Wantracelog.LogEntry(LOGPREFIX + "Entered");
            int minRetries = 0;
            nRetryCount = 0;
            // Here the override sentinel is SimStatus.OK: when the REGTEST value equals OK the
            // card is asked; any other value is taken as the status.
            DetectWanInterface.SimStatus SimState = (DetectWanInterface.SimStatus)DetectWanInterface.DetectWanIF.REGTEST_GetSimStatus();
            if (SimState == DetectWanInterface.SimStatus.OK)
            {
                //Call the DLL
                WanInterface.DWIFWcGetSIMStatus(out SimState, out minRetries, out nRetryCount);
            }
            else
            {
                // 99 maps to status value 0, and the retry count then comes from
                // REGTEST_GetSimRetries instead of the card.
                SimState = (DetectWanInterface.SimStatus)((int)SimState == 99 ? 0 : (int)SimState);
                //Get test value
                nRetryCount = DetectWanInterface.DetectWanIF.REGTEST_GetSimRetries();
            }

            Wantracelog.LogEntry(LOGPREFIX + "Exited, SimState = " + ToString(SimState));
            return SimState;
        }

        // Description: Enabled/Disable SIM Pin
        // 
        public static int IsSIMPinEnabled(DetectWanIF WanInterface)
        {

            // Filled from the second out slot of DWIFWcGetSIMStatus, the slot ReadSIMStatus stores
            // as minRetries; the status and the third slot are discarded.
            int pinEnable; // will be set to 1 if PIN is required
            DetectWanInterface.SimStatus SimState = DetectWanInterface.SimStatus.OK;

            // A nonzero override is taken as the answer without asking the card, with 99 giving 0.
            pinEnable = DetectWanInterface.DetectWanIF.REGTEST_IsSimPinEnable();
            int minRetries = 0; // not used
            if (pinEnable == 0)
            {
                //Call the DLL
                WanInterface.DWIFWcGetSIMStatus(out SimState, out pinEnable, out minRetries);
            }
            else
            {
                pinEnable = (pinEnable == 99 ? 0 : pinEnable);
            }
            return pinEnable;
        }
        // Description: Verify Sim Pin
        // 

        public static WanReturnCode VerifySimPin(DetectWanIF WanInterface, string userPin)
        {
            // Checks a PIN. An empty REGTEST PIN sends it to the card; a non-empty one is the PIN
            // to compare against, so the exact string gives Success and anything else gives
            // SimPinNotValid, with no retry counting. DisableSimPin, EnableSimPin and ChangeSimPin
            // use the same override.
            WanReturnCode ret = (WanReturnCode)0;

            // Only return failure when we get a specific test value or get a failure back from the DLL
            string regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetSimPin();
            if (regoverrideStr.Length < 1)
            {
                ret = WanInterface.DWIFWcVerifySim(userPin);
            }
            else
            {
                if (regoverrideStr == userPin) // Enter your PIN to match
                {
                    ret = WanReturnCode.Success;
                }
                else
                {
                    ret = WanReturnCode.SimPinNotValid;
                }
            }
            return ret;
        }

        // Description: Unblock Sim 
        // 

        public static WanReturnCode UnblockSim(DetectWanIF WanInterface, string userPuk, string newPin)
        {
            // With a REGTEST PUK set, only userPuk is compared and newPin is ignored; a mismatch
            // gives SimUnblockCodeNotValid. Without one, both codes go to the card.
            WanReturnCode ret = 0;

            // Only return failure when we get a specific test value or get a failure back from the DLL
            string regoverrideStr = "";
            regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetSimPuk();

            if (regoverrideStr.Length < 1)
            {
                ret = WanInterface.DWIFWcUnBlockSim(userPuk, newPin);
            }
            else
            {
                if (regoverrideStr == userPuk) // Enter your new PUK to match
                {
                    ret = WanReturnCode.Success;
                }
                else
                {
                    ret = WanReturnCode.SimUnblockCodeNotValid;
                }
            }
            return ret;
        }
        // Description: Disable Sim Pin
        // 
        public static WanReturnCode DisableSimPin(DetectWanIF WanInterface, string userPin)
        {
            // Disables PIN checking on the card, or in simulation returns Success only when
            // userPin equals the REGTEST PIN.
            WanReturnCode ret = 0;

            // Only return failure when we get a specific test value or get a failure back from the DLL
            string regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetSimPin();
            if (regoverrideStr.Length < 1)
            {
                ret = WanInterface.DWIFWcDisableSimPin(userPin);
            }
            else
            {
                if (regoverrideStr == userPin) // Enter your PIN to match
                {
                    ret = WanReturnCode.Success;
                }
                else
                {
                    ret = WanReturnCode.SimPinNotValid;
                }
            }
            return ret;

        } // End GA3 Integration

        // GA3 Integration 
        public static WanReturnCode EnableSimPin(DetectWanIF WanInterface, string userPin)
        {
            // Enables PIN checking; the simulated check is the same as DisableSimPin's.
            WanReturnCode ret = 0;

            // Only return failure when we get a specific test value or get a failure back from the DLL
            string regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetSimPin();
            if (regoverrideStr.Length < 1)
            {
                ret = WanInterface.DWIFWcEnableSimPin(userPin);
            }
            else
            {
                if (regoverrideStr == userPin) // Enter your PIN to match
                {
                    ret = WanReturnCode.Success;
                }
                else
                {
                    ret = WanReturnCode.SimPinNotValid;
                }
            }
            return ret;

        } // End GA3 Integration

        // GA3 Integration 
        public static WanReturnCode ChangeSimPin(DetectWanIF WanInterface, string currentPin, string newPin)
        {
            // In simulation only currentPin is compared; newPin is neither checked nor stored, so
            // the REGTEST PIN stays the same after a simulated change.
            WanReturnCode ret = 0;

            // Only return failure when we get a specific test value or get a failure back from the DLL
            string regoverrideStr = "";
            regoverrideStr = DetectWanInterface.DetectWanIF.REGTEST_GetSimPin();
            if (regoverrideStr.Length < 1)
            {
                ret = WanInterface.DWIFWcChangeSimPin(currentPin, newPin);
            }
            else
            {
                if (regoverrideStr == currentPin) // Enter your current PIN to match
                {
                    ret = WanReturnCode.Success;
                }
                else
                {
                    ret = WanReturnCode.SimPinNotValid;
                }
            }
            return ret;

        } // End  GA3 Integration

        #endregion

        /// <summary>
        /// Gets the signup type for the cached carrier. A nonzero REGTEST value is returned
        /// instead, with 99 giving 0, and the return code then stays WC_SUCCESS.
        /// </summary>
        public static WCRETURN_CODE SP_GetSignupType(DetectWanIF WanInterface, out int signuptype)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.WC_SUCCESS;
            // for signup debug only
            signuptype = DetectWanInterface.DetectWanIF.REGTEST_SP_GetSignupType();
            if (signuptype == 0)
            {
                // m_carrierID is whatever GetCarrierID last stored, or WAN_CARRIER_UNKNOWN before
                // its first run.
                ret = WanInterface.SP_GetSignupType(out signuptype, m_carrierID);
            }
            else
            {
                signuptype = (signuptype == 99 ? 0 : signuptype);
            }
            return ret;
        }
        public static WCRETURN_CODE SP_ResetSignup(DetectWanIF WanInterface)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.WC_SUCCESS;
            // testVal starts at 0 and is not changed before the test, so the card call with
            // m_carrierID is the path that runs.
            int testVal = 0;
            // for signup debug only
            if (testVal == 0)
            {
                ret = WanInterface.SP_ResetSignup(m_carrierID);
            }
            else
            {
                testVal = (testVal == 99 ? 0 : testVal);
            }
            return ret;
        }

        /// <summary>
        /// Waits up to iTimeoutInMilliseconds for the card's post-connect check for m_carrierID;
        /// the outs report the connection type and whether the wait timed out.
        /// </summary>
        public static WCRETURN_CODE SP_DetectPostConnectStatus(DetectWanIF WanInterface, int iTimeoutInMilliseconds,
           out int iConnectionType,     // Ipv4 or Ipv6 or both 
           out bool bTimedOut)          // true if timed out   
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.WC_SUCCESS;
            bTimedOut = false;
            // iConnectionType is 0 when tested just below, so the card call is the path that runs.
            iConnectionType = 0;
            // for testing only
            if (iConnectionType == 0)
            {
                ret = WanInterface.SP_DetectPostConnectStatus((iTimeoutInMilliseconds), out iConnectionType, out bTimedOut, m_carrierID);
            }
            else
            {
                iConnectionType = (iConnectionType == 99 ? 0 : iConnectionType);
            }
            return ret;
        }
        #region Misc Routines

        /// <summary>
        /// Returns the culture name used for localized data; GetCarrierID passes it on to
        /// SPxmlData.
        /// </summary>
        public static string GetCurrentCulture()
        {
            string currentCulture;
            // A non-empty debug key wins and is reduced to its parent culture, so fr-CA gives fr;
            // an empty string means use the system culture.
            string cultureStr = DetectWanInterface.DetectWanIF.REG_GetCultureDebugKey(); // for debug only, read value from registry
            if (cultureStr.Length == 0)
            {
                int langID;
                DetectWanInterface.DetectWanIF.GetCurrentCultureInfo(out langID, out cultureStr, out currentCulture);
                // When the system call returns an empty third string, the second one is used
                // instead.
                if (currentCulture.Length == 0)
                {
                    currentCulture = cultureStr;
                }
            }
            else
            {
                currentCulture = _GetParentCulture(cultureStr);
            }

            return currentCulture;
        }


        #endregion

        /// <summary>
        /// Get information on the activation state for the WAN card
        /// </summary>
        /// <param name="WanInterface">DetectWanIF interface</param>
        /// <param name="ActivationStatus">returns the activation state</param>
        /// <returns name="0">success</returns>
        public static WCRETURN_CODE GetWanActivationState(DetectWanIF WanInterface, out WC_ActivationState ActivationStatus)
        {
            // Reads the activation state. Callers get 0 back whatever happens, so only
            // ActivationStatus carries the outcome; the card call's own return code is not kept.
            string LOGPREFIX = "Wananc_common.GetWanActivationState: ";
            Wantracelog.LogEntry(LOGPREFIX + "Entered");

            WCRETURN_CODE XOutput = 0;

            int testValue = 0;
            // This registry value is checked before the test override and the card, so when it
            // equals 0x00001000 neither of them is consulted.
            testValue = DetectWanIF.REG_GetWancardActivated();
            switch (testValue)
            {
			  case 0x00001000:
                    ActivationStatus = WC_ActivationState.Activated;
                    break;

                default:
                    // Otherwise the usual override applies: 0 asks the card, 99 gives 0, and other
                    // values are cast to the state.
                    testValue = DetectWanIF.REGTEST_IsWancardActivated();
                    if (testValue == 0)
                    {
                        WanInterface.DWIFWcGetActivationState(out ActivationStatus);
                    }
                    else
                    {
                        //convert test value to activate
                        testValue = (testValue == 99 ? 0 : testValue);
                        ActivationStatus = (WC_ActivationState)testValue;
                    }
                    break;
            }
            Wantracelog.LogEntry(LOGPREFIX + "Exited, Activation state = " + ToString(ActivationStatus));
            return XOutput;
        } // end GetWanActivationState



        // WancardInitialize

        public static WanReturnCode WancardInitialize(DetectWanIF wanIntf)
        {
            // Initializes the card through its DLL. The starting ErrorGeneral is returned only if
            // reading the test value throws.
            WanReturnCode retCode = WanReturnCode.ErrorGeneral;
            Wantracelog.LogEntry("Wananc_common WancardInitialize Entered");
            try
            {
                // The override is a return code: Success runs the real initialize, 99 reports
                // Success without it, and any other value comes back unchanged as a simulated
                // failure.
                retCode = (WanReturnCode)DetectWanIF.REGTEST_WcInitialize();
                if (retCode == WanReturnCode.Success)
                {
                    Wantracelog.LogEntry("DEBUG: Wananc_common Using WANCOM DLL for WAN initialization");
                    retCode = wanIntf.DWIFWcInitialize(false);
                    Wantracelog.LogEntry("DEBUG: Wananc_common DWIFWcInitialize returned: " + retCode);

                    if (retCode != WanReturnCode.Success)
                    {
                        Wantracelog.LogEntry("WancardInitialize: DWIFWcInitialize failed, return code = " + retCode.ToString());
                    }
                }
                else if ((WanReturnCode)99 == retCode)
                {
                    retCode = WanReturnCode.Success;
                }

            } // End try
            catch (Exception e)
            {
                Wantracelog.LogEntry("Wananc_common WancardInitialize ***Exception" + e.Message);
            }
            Wantracelog.LogEntry("Wananc_common WancardInitialize Exited");
            return retCode;
        } // end WancardInitialize

        // WancardIsReady

        public static WanReturnCode WancardIsReady(DetectWanIF wanIntf)
        {
            // Same override scheme as WancardInitialize, but without exception handling.
            WanReturnCode retCode = (WanReturnCode)DetectWanInterface.DetectWanIF.REGTEST_WcIsReady();
            if (retCode == WanReturnCode.Success)
            {

                retCode = wanIntf.DWIFWcIsReady();
                // From the card, both Success and WanReady count as ready and are not logged; any
                // other code is logged and returned.
                if ((WanReturnCode.Success != retCode) && (WanReturnCode.WanReady != retCode))
                {
                    Wantracelog.LogEntry("WancardIsReady: DWIFWcIsReady failed, return code = " + ToString(retCode));
                }
            }
            else if ((WanReturnCode)99 == retCode)
            {
                retCode = WanReturnCode.Success;
            }
            return retCode;

        }// end WancardIsReady




        /// <summary>
        /// Reports whether a card is present from its hardware ID. A failing card call returns its
        /// code with HardwareFound false.
        /// </summary>
        public static WanReturnCode GetWanDetected(DetectWanIF wanIntf, out bool HardwareFound)
        {
            WanReturnCode retCode = WanReturnCode.Success;
            int testValue = 0;
            HardwareFound = false;

            testValue = DetectWanIF.REGTEST_IsWancardDetected();
            if (testValue == 0)
            {
                WanHardwareId hardwareId;
                retCode = wanIntf.DWIFWcGetHwID(out hardwareId);
                if (retCode == WanReturnCode.Success)
                {
                    // Both the Unknown member and a raw 0 count as no hardware.
                    if (hardwareId == WanHardwareId.Unknown || (int)hardwareId == 0)
                    {
                        HardwareFound = false;
                    }
                    else
                    {
                        HardwareFound = true;
                    }
                }
            }
            else if (99 != testValue)
            {
                // A nonzero override skips the card: 99 means not found, any other value means
                // found, and both return Success.
                HardwareFound = true;

            }
            return retCode;
        }

        /// <summary>
        /// GSM check with the usual override: 0 asks the card, 99 gives 0, and other values are
        /// returned as they are.
        /// </summary>
        public static WCRETURN_CODE IsGSM(DetectWanIF wanIntf, out int WanIsGSM)
        {

            WCRETURN_CODE retcode = WCRETURN_CODE.WC_SUCCESS;
            int testValue = 0;

            testValue = DetectWanInterface.DetectWanIF.REGTEST_IsGSM();
            if (testValue == 0)
            {
                retcode = wanIntf.DWIFWcIsGSM(out WanIsGSM);
            }
            else
            {
                WanIsGSM = (testValue == 99) ? 0 : testValue;
            }
            return retcode;
        }

        /// <summary>
        /// Resolves the carrier in up to three steps. Only the last step updates m_carrierID, so
        /// the SP_ wrappers do not see carriers taken from the override or the registry cache. The
        /// return code is WC_SUCCESS unless GetCarrierID throws.
        /// </summary>
        public static WCRETURN_CODE GetWanCarrierID(DetectWanIF WanInterface, out CARRIER_ID CarrierID, bool bCheckRegCache)
        {
            WCRETURN_CODE retVal = DetectWanInterface.WCRETURN_CODE.WC_SUCCESS;
            int testValue = 0;

            testValue = DetectWanInterface.DetectWanIF.REGTEST_GetCarrierID();
            if (testValue == 0)
            {
                // When bCheckRegCache is true, a nonzero REG_GetCarrierID value is used and the
                // card is not queried; otherwise GetCarrierID asks the card.
                if (bCheckRegCache)
                {
                    testValue = DetectWanInterface.DetectWanIF.REG_GetCarrierID();
                }

                if (testValue == 0)
                {
                    CarrierID = GetCarrierID(WanInterface);
                }
                else
                {
                    CarrierID = (CARRIER_ID)testValue;
                }
            }
            else
            {
                // A nonzero carrier override wins; this override uses 999, not 99, as its marker
                // for 0.
                testValue = (testValue == 999) ? 0 : testValue;
                CarrierID = (CARRIER_ID)testValue;
            }
            return retVal;
        }
        /// <summary>
        /// Returns true only for Connected or ConnectedIdle. A failing card call is logged and
        /// gives false, as does an exception.
        /// </summary>
        public static bool IsWanConnected(DetectWanIF m_WanInterface)
        {

            Wantracelog.LogEntry("wananc_common IsWanConnected Entered");
            WC_ConnectionState connectState;
            bool ret_value = false;
            DetectWanInterface.WCRETURN_CODE retvalue = (DetectWanInterface.WCRETURN_CODE)0;
            try
            {
                // The override comes from the same REGTEST connect state as IsIPConnected:
                // NotConnected means ask the card, 99 is read as NotConnected, and any other value
                // is used directly with a success code.
                connectState = (DetectWanInterface.WC_ConnectionState)DetectWanInterface.DetectWanIF.REGTEST_GetConnectState();
                if (connectState == WC_ConnectionState.NotConnected)
                {
                    retvalue = m_WanInterface.DWIFWcGetConnectState(out connectState);
                }
                else if (connectState == (WC_ConnectionState)99)  // test value 99, correct to 0
                {
                    connectState = WC_ConnectionState.NotConnected;
                }
                if (retvalue == WCRETURN_CODE.WC_SUCCESS)
                {
                    Wantracelog.LogEntry("wananc_common: Call to [DWIFWcGetConnectState], ConnectState= " + connectState.ToString());
                    // ConnectedLocaline, Connecting and every other state count as not connected.
                    if (connectState == WC_ConnectionState.Connected ||
                        connectState == WC_ConnectionState.ConnectedIdle)
                    {
                        ret_value = true;
                    }
                }
                else
                {
                    Wantracelog.LogEntry("wananc_common: Call to [DWIFWcGetConnectState], returned: " + retvalue.ToString());
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("wananc_common IsWanConnected ***Exception***" + e.Message);
            }
            Wantracelog.LogEntry("wananc_common IsWanConnected Exited, returned: " + ret_value.ToString());
            return ret_value;
        }  // End IsWanConnected
        ///<summary> WanConnectState
        /// Determines Wan device connect state
        /// </summary>
        /// <param name="m_WanInterface">DetectWanIF interface</param>
        /// <returns>name=return_value;value=int32; returns WCRETURN_CODE. Returns value from DWIFWcGetConnectState(connectState).</returns>
        /// <param name="connectState">returns the connect state</param>
        public static WCRETURN_CODE WanConnectState(DetectWanIF m_WanInterface, out WC_ConnectionState connectState)
        {

            // Same state lookup as IsWanConnected, but returns the raw state and the card's code;
            // with an override other than NotConnected the code is 0 and the card is not asked.
            Wantracelog.LogEntry("wananc_common WanConnectState Entered");
            WCRETURN_CODE ret_value = 0;
            connectState = WC_ConnectionState.Unknown;
            try
            {
                connectState = (DetectWanInterface.WC_ConnectionState)DetectWanInterface.DetectWanIF.REGTEST_GetConnectState();
                if (connectState == WC_ConnectionState.NotConnected)
                {
                    ret_value = m_WanInterface.DWIFWcGetConnectState(out connectState);
                }
                else if (connectState == (WC_ConnectionState)99)  // test value 99, correct to 0
                {
                    connectState = WC_ConnectionState.NotConnected;
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("wananc_common IsWanConnected ***Exception***" + e.Message);
            }
            Wantracelog.LogEntry("wananc_common IsWanConnected Exited");
            return ret_value;
        } // End WanConnectState
        /// <summary>
        /// Maps an authentication name to its number: NONE 0, PAP 1, CHAP 2, PAPCHAP 3. Matching is
        /// exact and case-sensitive, so pap, an unknown name or null also gives 0, the same as
        /// NONE.
        /// </summary>
        public static int ConvertGsmAuthString(string sAuth)
        {
            Wantracelog.LogEntry("wananc_common ConvertGsmAuthString Entered");
            int nAuth = 0;
            switch (sAuth)
            {
                case "NONE":
                    nAuth = 0;
                    break;
                case "PAP":
                    nAuth = 1;
                    break;
                case "CHAP":
                    nAuth = 2;
                    break;
                case "PAPCHAP":
                    nAuth = 3;
                    break;

            } // End switch
            Wantracelog.LogEntry("wananc_common ConvertGsmAuthString Exited");
            return nAuth;
        }

        public static WCRETURN_CODE WanGetCoverageMode(DetectWanIF WanInterface, out WC_CoverageMode coverageMode)
        {

            WCRETURN_CODE retCode = WCRETURN_CODE.WC_SUCCESS;
            coverageMode = default(WC_CoverageMode);
            return retCode;
        } // WanGetCoverageMode

        public static WCRETURN_CODE WanGetSignalStrength(DetectWanIF WanInterface, out WC_SIGNAL_INFO signalInfo)
        {

            WCRETURN_CODE retCode = WCRETURN_CODE.WC_SUCCESS;
            signalInfo.nSignalPerc = 0;
            signalInfo.nSignalDbm = 0;
            signalInfo.nSignalbar = 0;
            return retCode;
        } // WanGetSignalStrength

        /// <summary>
        /// A nonzero REGTEST hardware ID is cast and returned, and 0 asks the card. There is no 99
        /// rule here, so 99 becomes hardware ID 99.
        /// </summary>
        public static WCRETURN_CODE WanGetHwID(DetectWanIF WanInterface, out WanHardwareId hwID)
        {
            Wantracelog.LogEntry("wananc_common WanGetHwID Entered");
            WCRETURN_CODE XOutput = WCRETURN_CODE.WC_ERR_GENERAL;
            int testValue = 0;
            hwID = WanHardwareId.Unknown;
            try
            {
                testValue = DetectWanIF.REGTEST_GetHardwareID();
                if (testValue == 0)
                {
                    WanInterface.DWIFWcGetHwID(out hwID);
                }
                else
                {
                    hwID = (WanHardwareId)testValue;
                }
                // Reached once either path finishes, so the result is 0 whatever the card
                // reported; WC_ERR_GENERAL remains only after an exception, with hwID left at
                // Unknown.
                XOutput = 0;
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("wananc_common WanGetHwID ***Exception***" + e.Message);
            }
            Wantracelog.LogEntry("wananc_common WanGetHwID Exited, returned: " + hwID.ToString());
            return XOutput;
        }  // End WanGetHwID

        /// <summary>
        /// Localized text for Activated and NotActivated; every other value, including one cast
        /// from a test number, gets the localized unknown text.
        /// </summary>
        public static String ToString(WC_ActivationState nActivation)
        {
            string retStr = "";
            WC_ActivationState nValue = nActivation;
            switch (nValue)
            {
                case (WC_ActivationState)DetectWanInterface.WC_ActivationState.Activated:
                    retStr = StringResAccess.GetString("IDS_WC_ACTIVATED");
                    break;
                case (WC_ActivationState)DetectWanInterface.WC_ActivationState.NotActivated:
                    retStr = StringResAccess.GetString("IDS_WC_NOT_ACTIVATED");
                    break;
                default:
                    retStr = StringResAccess.GetString("IDS_UNKNOWN");
                    break;
            } // End   
            return retStr;

        }

        // Convert

        public static String ToString(WC_ConnectionState connectState)
        {
            // Fixed English text for logs; a value that matches no case returns an empty string.
            string retStr = "";
            WC_ConnectionState nValue = connectState;
            switch (nValue)
            {
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.Connected:
                    retStr = "Connected";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.ConnectedIdle:
                    retStr = "Connected Idle";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.Connecting:
                    retStr = "Connecting";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.Disconnecting:
                    retStr = "Disconnecting";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.NotConnected:
                    retStr = "Not connected";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.Ready:
                    retStr = "Ready";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.Scanning:
                    retStr = "Scanning";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.Busy:
                    retStr = "Busy";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.Unknown:
                    retStr = "Unknown";
                    break;
                case (WC_ConnectionState)DetectWanInterface.WC_ConnectionState.ConnectedLocaline:
                    retStr = "Connected - Local only";
                    break;
                case (WC_ConnectionState)WC_ConnectionState.OTAStarted:
                    retStr = "OTA Started";
                    break;

                case (WC_ConnectionState)WC_ConnectionState.OTAProgrammed:
                    retStr = "OTA Programmed";
                    break;

                case (WC_ConnectionState)WC_ConnectionState.OTAEnded:
                    retStr = "OTA Ended";
                    break;

                case (WC_ConnectionState)WC_ConnectionState.OTAFailed:
                    retStr = "OTA Failed";
                    break;
            } // End   
            return retStr;

        }

        // ToString

        public static String ToString(WCRETURN_CODE retCode)
        {
            // Names each listed WCRETURN_CODE for logging.
            string retStr = "";
            WCRETURN_CODE nValue = retCode;
            switch (nValue)
            {
                case WCRETURN_CODE.WC_DEVICE_HW_SWITCH_ON:

                    retStr = "WC_DEVICE_HW_SWITCH_ON";
                    break;
                case WCRETURN_CODE.WC_ERR_API_DLL_LOAD_FAILED:

                    retStr = "WC_ERR_API_DLL_LOAD_FAILED";
                    break;
                case WCRETURN_CODE.WC_ERR_API_ERROR:

                    retStr = "WC_ERR_API_ERROR";
                    break;
                case WCRETURN_CODE.WC_ERR_API_TIMED_OUT:

                    retStr = "WC_ERR_API_TIMED_OUT";
                    break;
                case WCRETURN_CODE.WC_ERR_DEVICE_BUSY:

                    retStr = "WC_ERR_DEVICE_BUSY";
                    break;
                case WCRETURN_CODE.WC_ERR_DEVICE_NOT_FOUND:

                    retStr = "WC_ERR_DEVICE_NOT_FOUND";
                    break;
                case WCRETURN_CODE.WC_ERR_DEVICE_SWITCH_OFF:

                    retStr = "WC_ERR_DEVICE_SWITCH_OFF";
                    break;
                case WCRETURN_CODE.WC_ERR_GENERAL:

                    retStr = "WC_ERR_GENERAL";
                    break;
                case WCRETURN_CODE.WC_ERR_INVALID_PARAM:

                    retStr = "WC_ERR_INVALID_PARAM";
                    break;
                case WCRETURN_CODE.WC_ERR_NOT_SUPPORTED:

                    retStr = "WC_ERR_NOT_SUPPORTED";
                    break;
                case WCRETURN_CODE.WC_OTHER_ACTIVATION_UNKNOWN:

                    retStr = "WC_OTHER_ACTIVATION_UNKNOWN";
                    break;
                case WCRETURN_CODE.WC_OTHER_NOTACTIVATED:

                    retStr = "WC_OTHER_NOTACTIVATED";
                    break;
                case WCRETURN_CODE.WC_SIM_BLOCKED:

                    retStr = "WC_SIM_BLOCKED";
                    break;
                case WCRETURN_CODE.WC_SIM_NETWORK_REJECT:

                    retStr = "WC_SIM_NETWORK_REJECT";
                    break;
                case WCRETURN_CODE.WC_SIM_NOT_INSERTED:

                    retStr = "WC_SIM_NOT_INSERTED";
                    break;
                case WCRETURN_CODE.WC_SIM_PIN_CODE_NOT_VALID:

                    retStr = "WC_SIM_PIN_CODE_NOT_VALID";
                    break;
                case WCRETURN_CODE.WC_SIM_PIN_NOT_REQUIRED:

                    retStr = "WC_SIM_PIN_NOT_REQUIRED";
                    break;
                case WCRETURN_CODE.WC_SIM_PIN_REQUIRED:

                    retStr = "WC_SIM_PIN_REQUIRED";
                    break;
                case WCRETURN_CODE.WC_SIM_READ_ERROR:

                    retStr = "WC_SIM_READ_ERROR";
                    break;
                case WCRETURN_CODE.WC_SIM_REMOVED:

                    retStr = "WC_SIM_REMOVED";
                    break;
                case WCRETURN_CODE.WC_SIM_UNBLOCK_CODE_NOT_VALID:

                    retStr = "WC_SIM_UNBLOCK_CODE_NOT_VALID";
                    break;
                case WCRETURN_CODE.WC_SIM_UNKNOWN:

                    retStr = "WC_SIM_UNKNOWN";
                    break;
                case WCRETURN_CODE.WC_SUCCESS:

                    retStr = "WC_SUCCESS";
                    break;
                case WCRETURN_CODE.WC_WANCON_FAILED:

                    retStr = "WC_WANCON_FAILED";
                    break;
                case WCRETURN_CODE.WC_WANCON_NEED_INITIALIZE:

                    retStr = "WC_WANCON_NEED_INITIALIZE";
                    break;
                case WCRETURN_CODE.WC_WANCON_NOT_IN_CONTROL:

                    retStr = "WC_WANCON_NOT_IN_CONTROL";
                    break;
                case WCRETURN_CODE.WC_WANCON_NOT_IN_CONTROL_BUT_ACWANPROFILE_ACTIVE:

                    retStr = "WC_WANCON_NOT_IN_CONTROL_BUT_ACWANPROFILE_ACTIVE";
                    break;
                case WCRETURN_CODE.WC_WANCON_READY:

                    retStr = "WC_WANCON_READY";
                    break;
                case WCRETURN_CODE.WC_WANCON_READY_BUT_3CMWAN_DETECTED:

                    retStr = "WC_WANCON_READY_BUT_3CMWAN_DETECTED";
                    break;
                case WCRETURN_CODE.WC_WANCON_READY_BUT_AC_DETECTED:

                    retStr = "WC_WANCON_READY_BUT_AC_DETECTED";
                    break;
                case WCRETURN_CODE.WC_WANCON_READY_BUT_ACWANPROFILE_ACTIVE:

                    retStr = "WC_WANCON_READY_BUT_ACWANPROFILE_ACTIVE";
                    break;
                case WCRETURN_CODE.WC_WANCON_READY_BUT_ACWANPROFILE_DETECTED:

                    retStr = "WC_WANCON_READY_BUT_ACWANPROFILE_DETECTED";
                    break;
                case WCRETURN_CODE.WC_WANCON_RETRY:

                    retStr = "WC_WANCON_RETRY";
                    break;
                // Values not listed above fall back to the enum's own ToString, which gives the
                // member name if defined and the number otherwise.
                default:
                    retStr = retCode.ToString();
                    break;

            } // End  switch

            return retStr;
        }

        /// <summary>
        /// WanReturnCode version of the overload above; unlisted codes, such as a simulated test
        /// value, use the enum's ToString, so 99 prints as 99 if no member has that value.
        /// </summary>
        public static String ToString(WanReturnCode retCode)
        {
            string retStr = "";
            WanReturnCode nValue = retCode;
            switch (nValue)
            {
                case WanReturnCode.DeviceSwitchOn:
                    retStr = "DeviceSwitchOn";
                    break;
                case WanReturnCode.ApiDllLoadFailed:
                    retStr = "ApiDllLoadFailed";
                    break;
                case WanReturnCode.ApiError:
                    retStr = "ApiError";
                    break;
                case WanReturnCode.ApiTimedOut:
                    retStr = "ApiTimedOut";
                    break;
                case WanReturnCode.DeviceBusy:
                    retStr = "DeviceBusy";
                    break;
                case WanReturnCode.DeviceNotFound:
                    retStr = "DeviceNotFound";
                    break;
                case WanReturnCode.DeviceSwitchOff:
                    retStr = "DeviceSwitchOff";
                    break;
                case WanReturnCode.ErrorGeneral:
                    retStr = "ErrorGeneral";
                    break;
                case WanReturnCode.InvalidParameter:
                    retStr = "InvalidParameter";
                    break;
                case WanReturnCode.NotSupported:
                    retStr = "NotSupported";
                    break;
                case WanReturnCode.SimBlocked:
                    retStr = "SimBlocked";
                    break;
                case WanReturnCode.SimRejectedByNetwork:
                    retStr = "SimRejectedByNetwork";
                    break;
                case WanReturnCode.SimNotInserted:
                    retStr = "SimNotInserted";
                    break;
                case WanReturnCode.SimPinNotValid:
                    retStr = "SimPinNotValid";
                    break;
                case WanReturnCode.SimPinNotRequired:
                    retStr = "SimPinNotRequired";
                    break;
                case WanReturnCode.SimPinRequired:
                    retStr = "SimPinRequired";
                    break;
                case WanReturnCode.SimReadError:
                    retStr = "SimReadError";
                    break;
                case WanReturnCode.SimRemoved:
                    retStr = "SimRemoved";
                    break;
                case WanReturnCode.SimUnblockCodeNotValid:
                    retStr = "SimUnblockCodeNotValid";
                    break;
                case WanReturnCode.SimUnknown:
                    retStr = "SimUnknown";
                    break;
                case WanReturnCode.Success:
                    retStr = "Success";
                    break;
                case WanReturnCode.WanConnectionFailed:
                    retStr = "WanConnectionFailed";
                    break;
                case WanReturnCode.WanConnectionNeedsInitializing:
                    retStr = "WanConnectionNeedsInitializing";
                    break;
                case WanReturnCode.WanConnectionNotInControl:
                    retStr = "WanConnectionNotInControl";
                    break;
                case WanReturnCode.WanReady:
                    retStr = "WanReady";
                    break;
                case WanReturnCode.WanConnectionRetrying:
                    retStr = "WanConnectionRetrying";
                    break;
                default:
                    retStr = retCode.ToString();
                    break;

            } // End  switch

            return retStr;
        }
        // ToString

        public static String ToString(CARRIER_ID carrierID)
        {
            // Names known carriers for logs.
            string retStr = "";
            CARRIER_ID nCarrierID = carrierID;

            switch (nCarrierID)
            {
                case CARRIER_ID.WAN_CARRIER_UNKNOWN:

                    retStr = "WAN_CARRIER_UNKNOWN";
                    break;
                case CARRIER_ID.WAN_CARRIER_UNSUPPORTED:

                    retStr = "WAN_CARRIER_UNSUPPORTED";
                    break;
                case CARRIER_ID.WAN_CARRIER_TELUS:

                    retStr = "WAN_CARRIER_TELUS";
                    break;
                case CARRIER_ID.WAN_CARRIER_DALRADEX:

                    retStr = "WAN_CARRIER_DALRADEX";
                    break;

                case CARRIER_ID.WAN_CARRIER_GSM_UNKNOWN:

                    retStr = "WAN_CARRIER_GSM_UNKNOWN";
                    break;

                case CARRIER_ID.WAN_CARRIER_CINGULAR:

                    retStr = "WAN_CARRIER_CINGULAR";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_AUSTRALIA:

                    retStr = "WAN_CARRIER_VODAFONE_AUSTRALIA";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_GERMANY:

                    retStr = "WAN_CARRIER_VODAFONE_GERMANY";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_GREECE:

                    retStr = "WAN_CARRIER_VODAFONE_GREECE";
                    break;
                case CARRIER_ID.WAN_CARRIER_SFR_FRANCE:

                    retStr = "WAN_CARRIER_SFR_FRANCE";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_IRELAND:

                    retStr = "WAN_CARRIER_VODAFONE_IRELAND";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_ITALY:

                    retStr = "WAN_CARRIER_VODAFONE_ITALY";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_NETHERLAND:

                    retStr = "WAN_CARRIER_VODAFONE_NETHERLAND";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_NEWZEALAND:

                    retStr = "WAN_CARRIER_VODAFONE_NEWZEALAND";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_PORTUGAL:

                    retStr = "WAN_CARRIER_VODAFONE_PORTUGAL";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_SPAIN:

                    retStr = "WAN_CARRIER_VODAFONE_SPAIN";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_SOUTHAFRICA:

                    retStr = "WAN_CARRIER_VODAFONE_SOUTHAFRICA";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_SWEDEN:

                    retStr = "WAN_CARRIER_VODAFONE_SWEDEN";
                    break;
                case CARRIER_ID.WAN_CARRIER_VODAFONE_UK:

                    retStr = "WAN_CARRIER_VODAFONE_UK";
                    break;
                case CARRIER_ID.WAN_CARRIER_SMARTONE_HONGKONG:

                    retStr = "WAN_CARRIER_SMARTONE_HONGKONG";
                    break;
                case CARRIER_ID.WAN_CARRIER_SWISSCOM:

                    retStr = "WAN_CARRIER_SWISSCOM";
                    break;
                case CARRIER_ID.WAN_CARRIER_TELENOR_SWEDEN:

                    retStr = "WAN_CARRIER_TELENOR_SWEDEN";
                    break;
                case CARRIER_ID.WAN_CARRIER_TELENOR_NORWAY:

                    retStr = "WAN_CARRIER_TELENOR_NORWAY";
                    break;
                case CARRIER_ID.WAN_CARRIER_SONOFON_DENMARK:

                    retStr = "WAN_CARRIER_SONOFON_DENMARK";
                    break;
                case CARRIER_ID.WAN_CARRIER_KPN_NETHERLAND:

                    retStr = "WAN_CARRIER_KPN_NETHERLAND";
                    break;
                // For Testing
                case CARRIER_ID.WAN_CARRIER_TEST:

                    retStr = "WAN_CARRIER_TEST";
                    break;
                // For testing only, allow user to enter carrier id in reg edit
                default:
                    // Any other value, such as one entered for testing, gives UNKNOWN, value =
                    // followed by the enum's ToString.
                    retStr = "UNKNOWN, value = " + carrierID.ToString();
                    break;
            } // End switch

            return retStr;
        }
        // ToString

        public static String ToString(SimStatus simResult)
        {
            // Log names for SIM states; unmatched values, such as one cast from a test number,
            // give an empty string.
            string retStr = "";
            SimStatus resultValue = simResult;

            switch (resultValue)
            {

                case SimStatus.Failure:

                    retStr = "WC_SIMSTATUS_Failure";
                    break;
                case SimStatus.Locked:

                    retStr = "WC_SIMSTATUS_Locked";
                    break;
                case SimStatus.MEPLocked:

                    retStr = "WC_SIMSTATUS_MEPLocked";
                    break;
                case SimStatus.NetworkReject:

                    retStr = "WC_SIMSTATUS_NetworkReject";
                    break;
                case SimStatus.NotInserted:

                    retStr = "WC_SIMSTATUS_NotInserted";
                    break;
                case SimStatus.OK:

                    retStr = "WC_SIMSTATUS_OK";
                    break;
                case SimStatus.PIN1Blocked:

                    retStr = "WC_SIMSTATUS_PIN1Blocked";
                    break;
                case SimStatus.PIN1Rejected:

                    retStr = "WC_SIMSTATUS_PIN1Rejected";
                    break;
                case SimStatus.Removed:

                    retStr = "WC_SIMSTATUS_Removed";
                    break;
                case SimStatus.Unknown:

                    retStr = "WC_SIMSTATUS_Unknown";
                    break;
            } // End switch

            return retStr;
        }
        /// <summary>
        /// Lower-case true or false, unlike bool.ToString, which capitalizes the first letter.
        /// </summary>
        public static string ToString(bool bResult)
        {
            string retStr = "";

            if (bResult == true)
            {
                retStr = "true";
            }
            else
            {
                retStr = "false";
            }
            return retStr;


        }  // End ToString


        /// <summary>
        /// Follows the system Window colour, so it tracks the user's theme, unlike the fixed
        /// colours below.
        /// </summary>
        public static System.Drawing.Color GetBackgroundSolidColor()
        {
            return System.Drawing.SystemColors.Window;
        }

        /// <summary>
        /// Named colour; the helpers that follow build opaque colours (alpha 255) from fixed RGB
        /// values, so all callers share one palette.
        /// </summary>
        public static Color GetColor_Red()
        {
            return Color.Red;
        }
        public static Color GetColor_Green()
        {
            return Color.FromArgb(255, 104, 173, 5);
        }
        public static Color GetColor_PaleGreen()
        {
            return Color.FromArgb(255, 231, 244, 195);
        }
        public static Color GetColor_LightGreen()
        {
            return Color.FromArgb(255, 199, 234, 122);
        }
        public static Color GetColor_Grey()
        {
            return Color.FromArgb(255, 124, 122, 113);
        }
        public static Color GetColor_DkGrey()
        {
            return Color.FromArgb(255, 65, 65, 60);
        }
        public static Color GetColor_DarkGrey()
        {
            return Color.FromArgb(255, 102, 102, 102);
        }
        public static Color GetColor_SilverGrey()
        {
            return Color.FromArgb(255, 158, 162, 164);
        }
        public static Color GetColor_MediumGrey()
        {
            return Color.FromArgb(255, 125, 125, 127);
        }
    }
}
