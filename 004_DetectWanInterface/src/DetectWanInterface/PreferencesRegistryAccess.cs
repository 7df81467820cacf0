using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Collections;
using System.Resources;
using System.Security.Principal;

using DetectWanIntUtils;
using Wananc;

namespace DetectWanInterface
{
    /// <summary>
    /// Preference flags are stored as two DWORD values under the current user's Options key.
    /// Startup, feature, version and model data are read from the local machine hive.
    /// </summary>
    public class PreferencesRegistryAccess
    {
        #region Registry keys and constants

        //prefences registry keys
        private const string REG_KEY_APPLICATION_DATA_PATH = @"SOFTWARE\Evritra\MobileBroadbandConnect\Options";
        /// <summary>
        /// This key is read only by GetMTM.
        /// </summary>
        private const string REG_KEY_MACHINE_INFO = @"SOFTWARE\Evritra\MachineInfo";
        /// <summary>
        /// The first bit-flag DWORD. The second one (Option2) holds a separate set of masks that
        /// reuse the same bit positions.
        /// </summary>
        private const string REG_VALUE_PREFERENCES = "Option1";
        private const string REG_VALUE_PREFERENCES_1 = "Option2";
        private const string REG_VALUE_VERSION = "Version";
        private const string REG_VALUE_MTM = "MTM";
        private const string REG_VALUE_REMINDER = "Reminder";
        private const string REG_VALUE_APPFEATURECONTROL = "FeatureControl";
        private const string RUN_KEY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// The value name used for the tool's entry under the machine-wide Run key.
        /// </summary>
        private const string REG_VALUE_WANLITECONNECT = @"Wanliteconnect";


        //prefences registry bit flags
        private const int BIT_MASK_RUN_AT_STARTUP = 0x00000001;
        private const int BIT_MASK_RUN_AT_STARTUP_MINIMIZE_TO_SYS_TRAY = 0x00000010;
        private const int BIT_MASK_AFTER_CONNNECT_MINIMIZE_TO_SYS_TRAY = 0x00000100;
        private const int BIT_MASK_TURN_OFF_RADIO_ON_CLOSE_APP = 0x00001000;
        private const int BIT_MASK_CONFIRM_DISCONNECT_ON_EXIT = 0x00010000;
        private const int BIT_MASK_AUTO_RECONNECT_ON_SYSTEM_RESUME = 0x00100000;
        private const int BIT_MASK_AUTO_CONNECT_AT_STARTUP = 0x01000000;
        private const int BIT_MASK_DISPLAY_WARNING_AFTER_3_MINS = 0x10000000;

        /// <summary>
        /// These masks apply to the "Option2" value. They reuse the nibble positions of the Option1
        /// masks, so a mask is meaningful only together with its value name.
        /// </summary>
        private const int BIT_MASK_PERFORM_NETWORK_UPDATE_DAYS = 0x00000001;
        private const int BIT_MASK_AFTER_CONNNECT_MINIMIZE_TO_TASK_BAR = 0x00000010;
        private const int BIT_MASK_RUN_IN_SYS_TRAY = 0x00000100;
        private const int BIT_MASK_MINIMIZE_TO_SYS_TRAY = 0x00001000;
        private const int BIT_MASK_PROVIDE_NOTIFICATION_NOT_ACTIVATED = 0x00010000;
        private const int BIT_MASK_AFTER_CONNECT_MIN_TO_SYS_INSTEAD_OF_TASKBAR = 0x00100000;
        
        //Bit flip value, to find bits that will be unset
        private const int BIT_FLIP_BITS = 0x11111111;

        //constants for default preferences values.
        private const int PREFERENCES_DEFAULT = 0x0000;
        /// <summary>
        /// The default for "Option1". It sets only BIT_MASK_TURN_OFF_RADIO_ON_CLOSE_APP (0x1000),
        /// so that preference starts out on.
        /// </summary>
        private const int PREFERENCES_DEFAULT_2 = 0x1000;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public PreferencesRegistryAccess()
        {
            //NO OP
        }
        #endregion

        #region Public methods

        //Registry initialization method. This method will initalize the registry in the case that its not present
        public void InitializeCurrentUserData()
        {
            // Each call writes a default only when the value is absent, so running this again
            // keeps what the user has already chosen.
            _AddPreferencesValue(REG_VALUE_PREFERENCES);
            _AddPreferencesValue(REG_VALUE_PREFERENCES_1);
            _AddReminderValue();
        }

        /// <summary>
        /// Method to get the list of preferences offered to the user
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAvailablePreferences()
        {
            // Builds the list in display order: run at startup, then minimise to tray, then radio
            // off, then confirm disconnect. The numeric IDs do not follow that order.
            this._LogEntryEnterMethod();

            ArrayList list = new ArrayList();

            try
            {
                // The second argument must be one of the names handled in
                // GetRegistryValueFromPrefName, or the preference will always read false.
                this._AddToPrefItems(1, "PrefRunAtStartupString", list);
                this._AddToPrefItems(14, "PrefAfterConMinToSystrayInstdOfTaskbar", list);
                this._AddToPrefItems(4, "PrefTurnOffRadioOnCloseAppString", list);
                this._AddToPrefItems(5, "PrefConfirmDisconnectOnExit", list);
            }

            catch (Exception ex)
            {
                this._LogEntry(ex.ToString());
            }

            this._LogEntryExitMethod();

            return list;
        }

        //This method returns the value from the regustry depending on the passed in PrefName param.
        // The possible PrefName values are below:
        //      case "PrefRunAtStartupString":
        //      case "PrefRunAtStartupMinToSysTrayString":
        //      case "PrefAfterConnectMinToSysTrayString":
        //      case "PrefTurnOffRadioOnCloseAppString":
        //      case "PrefConfirmDisconnectOnExit":
        //      case "PrefReconnectOnSystemResume":
        //      case "PrefAutoConnectAtStartup":
        //      case "PrefDisplayWarningAfter3Mins":
        //      case "PrefNetworkUpdateAfterDays":           
        //      case "PrefAfterConnectMinToTaskBar":
        //      case "PrefRunInSysTray":
        //      case "PrefMinimizeToSysTray":
        //      case "PrefProvideNotificationIfNotActivated":
        //      case "PrefAfterConMinToSystrayInstdOfTaskbar":
        public bool GetRegistryValueFromPrefName(string strPrefName)
        {
            // Unknown names, and any read failure, return false instead of throwing.
            this._LogEntryEnterMethod();

            bool bValue = false;

            try
            {
                // The match is exact and case-sensitive. A null name matches no case and also
                // yields false.
                switch (strPrefName)
                {

                    case "PrefRunAtStartupString":
                        bValue = this.GetRunAtStartUp();
                        break;

                    case "PrefRunAtStartupMinToSysTrayString":
                        bValue = this.RunAtStartupMinimizeToSysTray;
                        break;

                    case "PrefAfterConnectMinToSysTrayString":
                        bValue = this.AfterConnectMinimizeToSystemTray;
                        break;

                    case "PrefTurnOffRadioOnCloseAppString":
                        bValue = this.TurnOffRadioOnCloseApplication;
                        break;

                    case "PrefConfirmDisconnectOnExit":
                        bValue = this.ConfirmDisconnectOnExit;
                        break;

                    case "PrefReconnectOnSystemResume":
                        bValue = this.AutoReconnectOnSystemResume;
                        break;

                    case "PrefAutoConnectAtStartup":
                        bValue = this.AutoConnectAtStartup;
                        break;

                    case "PrefDisplayWarningAfter3Mins":
                        bValue = this.DisplayWarningAfter3MinsInactivity;
                        break;
                    
                    case "PrefNetworkUpdateAfterDays":
                        bValue = this.PerformNetworkUpdateEveryDays;
                        break;

                    case "PrefAfterConnectMinToTaskBar":
                        bValue = this.AfterConnectMinimizeToTaskBar;
                        break;

                    case "PrefRunInSysTray":
                        bValue = this.RunInSysTray;
                        break;

                    case "PrefMinimizeToSysTray":
                        bValue = this.MinimizeToSysTray;
                        break;

                    case "PrefProvideNotificationIfNotActivated":
                        bValue = this.ProvideNotificationIfNotActivated;
                        break;

                    case "PrefAfterConMinToSystrayInstdOfTaskbar":
                        bValue = this.AfterConnectMinToSysTrayInsteadOfTaskbar;
                        break;

                }
            }

            catch (Exception ex)
            {
                this._LogEntry(ex.ToString());
            }

            this._LogEntryExitMethod();

            return bValue;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with RunAtStartupMinimizeToSysTray preference
        /// </summary>
        public bool RunAtStartupMinimizeToSysTray
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_RUN_AT_STARTUP_MINIMIZE_TO_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
            set { this._SetPreferenceBit(value, BIT_MASK_RUN_AT_STARTUP_MINIMIZE_TO_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with AfterConnectMinToSysTrayInsteadOfTaskbar preference
        /// </summary>
        public bool AfterConnectMinToSysTrayInsteadOfTaskbar
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_AFTER_CONNECT_MIN_TO_SYS_INSTEAD_OF_TASKBAR, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
            set { this._SetPreferenceBit(value, BIT_MASK_AFTER_CONNECT_MIN_TO_SYS_INSTEAD_OF_TASKBAR, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with NotActivatedNotification preference
        /// </summary>
        public bool ProvideNotificationIfNotActivated
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_PROVIDE_NOTIFICATION_NOT_ACTIVATED,PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
            set { this._SetPreferenceBit(value, BIT_MASK_PROVIDE_NOTIFICATION_NOT_ACTIVATED, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with MimimizeToSysTray preference
        /// </summary>        
        public bool MinimizeToSysTray
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_MINIMIZE_TO_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
            set { this._SetPreferenceBit(value, BIT_MASK_MINIMIZE_TO_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with RunInSystemTray preference
        /// </summary>   
        public bool RunInSysTray
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_RUN_IN_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
            set { this._SetPreferenceBit(value, BIT_MASK_RUN_IN_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with AfterConnectMinimizeToTaskBar preference
        /// </summary> 
        public bool AfterConnectMinimizeToTaskBar
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_AFTER_CONNNECT_MINIMIZE_TO_TASK_BAR, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
            set { this._SetPreferenceBit(value, BIT_MASK_AFTER_CONNNECT_MINIMIZE_TO_TASK_BAR, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
        }
        
        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with AfterConnectMinimizeToSystemTray preference
        /// </summary> 
        public bool AfterConnectMinimizeToSystemTray
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_AFTER_CONNNECT_MINIMIZE_TO_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
            set { this._SetPreferenceBit(value, BIT_MASK_AFTER_CONNNECT_MINIMIZE_TO_SYS_TRAY, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with TurnOffRadioOnCloseApplication preference
        /// </summary> 
        public bool TurnOffRadioOnCloseApplication
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_TURN_OFF_RADIO_ON_CLOSE_APP, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
            set { this._SetPreferenceBit(value, BIT_MASK_TURN_OFF_RADIO_ON_CLOSE_APP, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
        }
        
        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with ConfirmDisconnectOnExit preference
        /// </summary> 
        public bool ConfirmDisconnectOnExit
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_CONFIRM_DISCONNECT_ON_EXIT, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
            set { this._SetPreferenceBit(value, BIT_MASK_CONFIRM_DISCONNECT_ON_EXIT, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with AutoReconnectOnSystemResume preference
        /// </summary> 
        public bool AutoReconnectOnSystemResume
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_AUTO_RECONNECT_ON_SYSTEM_RESUME, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
            set { this._SetPreferenceBit(value, BIT_MASK_AUTO_RECONNECT_ON_SYSTEM_RESUME, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with AutoConnectAtStartup preference
        /// </summary> 
        public bool AutoConnectAtStartup
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_AUTO_CONNECT_AT_STARTUP, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
            set { this._SetPreferenceBit(value, BIT_MASK_AUTO_CONNECT_AT_STARTUP, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with DisplayWarningAfter3MinsInactivity preference
        /// </summary> 
        public bool DisplayWarningAfter3MinsInactivity
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_DISPLAY_WARNING_AFTER_3_MINS, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
            set { this._SetPreferenceBit(value, BIT_MASK_DISPLAY_WARNING_AFTER_3_MINS, PreferencesRegistryAccess.REG_VALUE_PREFERENCES); }
        }

        /// <summary>
        /// Method to get the bit held in registry for the RunAtStartup preference and return it as a bool value.
        /// </summary> 
        public bool GetRunAtStartUp()
        {
            return this._IsPreferenceBitSet(BIT_MASK_RUN_AT_STARTUP, PreferencesRegistryAccess.REG_VALUE_PREFERENCES);
        }

        /// <summary>
        /// bUpdateRunkey lets a caller change the stored bit without touching the machine-wide Run
        /// entry.
        /// </summary>
        public void SetRunAtStartUp(bool bRunAtStartup, bool bUpdateRunkey)
        {
            this._SetPreferenceBit(bRunAtStartup, BIT_MASK_RUN_AT_STARTUP, PreferencesRegistryAccess.REG_VALUE_PREFERENCES);

            // The Run key lives under LocalMachine, so writing it can fail without admin rights.
            // That failure is only logged, and the preference bit above is already saved by then.
            if (bUpdateRunkey)
            {
                if (bRunAtStartup)
                {
                    PreferencesRegistryAccess.AddToWindowsStartupRunKey();
                }

                else
                    PreferencesRegistryAccess.RemoveFromWindowsStartupRunKey();
            }
        }

        /// <summary>
        /// Property to get the bit held in registry, converts these bits to value and returns the value.
        /// Similarly, to set the bit, convert the bool value to bits and store in registry.
        /// This property specifically deals with PerformNetworkUpdateEveryDays preference
        /// </summary> 
        public bool PerformNetworkUpdateEveryDays
        {
            get { return this._IsPreferenceBitSet(BIT_MASK_PERFORM_NETWORK_UPDATE_DAYS, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
            set { this._SetPreferenceBit(value, BIT_MASK_PERFORM_NETWORK_UPDATE_DAYS, PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1); }
        }
        #endregion

        #region Public static methods

        /// <summary>
        /// Static method to check if the application's entry exists under the given registry key
        /// </summary>
        /// <param name="keyType">registery hive type</param>
        /// <param name="strKeyPath">registry key path</param>
        /// <returns>bool value</returns>
        private static bool _DoesRegKeyExist(RegistryKey keyType, string strKeyPath)
        {
            // Returns true only when the Run value exists and equals the current run-key string,
            // ignoring case. An empty string, which is what RemoveFromWindowsStartupRunKey writes,
            // therefore counts as absent.
            RegistryKey subkey = null;
            bool bRegKeyExist = false;

            try
            {
                subkey = keyType.OpenSubKey(strKeyPath);

                if (subkey != null)
                {
                    // This cast throws if the value is not a string type. The exception is caught
                    // below and the method returns false.
                    string szRunkeyValue = (string)subkey.GetValue(PreferencesRegistryAccess.REG_VALUE_WANLITECONNECT);

                    if (szRunkeyValue != null)
                    {
                        string strMyAppValue = DetectWanCommon.GetRunkeyString();

                        // Both sides are upper-cased so that differences in path casing between
                        // writer and reader still match.
                        if (szRunkeyValue.ToUpper() == strMyAppValue.ToUpper())
                        {
                            bRegKeyExist = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            return bRegKeyExist;
        }

        /// <summary>
        /// This methods checks if the entry in run registry key "RUN_KEY_PATH" is present
        /// </summary>
        /// <returns>True on success, if Run key access denied, returns false</returns>
        public static bool IsRunkeySet()
        {
            bool bRegKeyExist = _DoesRegKeyExist(Registry.LocalMachine, PreferencesRegistryAccess.RUN_KEY_PATH);

            return bRegKeyExist;
        }


        /// <summary>
        /// To Remove the registry Run key to "RUN_KEY_PATH", in the registry LocalMachine
        /// </summary>
        public static void RemoveFromWindowsStartupRunKey()
        {
            RegistryKey regkey = null;
            RegistryKey subkey = null;
           
            try
            {
                regkey = Registry.LocalMachine;
                subkey = regkey.OpenSubKey(PreferencesRegistryAccess.RUN_KEY_PATH, true);
                // If the Run key cannot be opened for writing, nothing is changed and no error is
                // raised.
                if (subkey != null)
                {
                	// Setting the key value as string("") instead of removing it.
                	subkey.SetValue(PreferencesRegistryAccess.REG_VALUE_WANLITECONNECT,""); 
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }          
        }

        /// <summary>
        /// To add a registry Run key to "RUN_KEY_PATH", in the registry LocalMachine
        /// </summary>
        public static void AddToWindowsStartupRunKey()
        {
            RegistryKey regkey = null;
            RegistryKey subkey = null;

            try
            {
                string szMyAppValue = DetectWanCommon.GetRunkeyString();
                regkey = Registry.LocalMachine;
                subkey = regkey.OpenSubKey(PreferencesRegistryAccess.RUN_KEY_PATH, true);
                
                if (subkey != null)
                {
                    // Overwrites any existing value, so repeated calls leave a single entry.
                    subkey.SetValue(PreferencesRegistryAccess.REG_VALUE_WANLITECONNECT, szMyAppValue);
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }
        }

        /// <summary>
        /// This method reads a value from the mentioned strKey in the CurrentUser registry hive
        /// </summary>
        /// <param name="strKey">key to be accesssed</param>
        /// <param name="strValue">name of the value</param>
        /// <returns>value read from the key</returns>
        public static string GetRegistryValue(string strKey, string strValue)
        {
            string strKeyValue = "";
            RegistryKey rk = null;
            RegistryKey subkey = null;

            try
            {
                rk = Registry.CurrentUser;
                subkey = rk.OpenSubKey(strKey);
                strKeyValue = (string)subkey.GetValue(strValue);
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            return strKeyValue;
        }

        /// <summary>
        /// This method retrives the appfeaturecontrol value from the registry.
        /// </summary>
        /// <returns>return type APPFEATURE_CONTROL with the value from the "FeatureControl" value of the application key in the registry</returns>
        public APPFEATURE_CONTROL GetAppFeatureControlValue()
        {
            //Default the returned value to APPFEATURE_CONTROL.Full
            APPFEATURE_CONTROL controlValue = APPFEATURE_CONTROL.Full;
            int iValue = 0;
            RegistryKey rk = null;
            RegistryKey subkey = null;

            try
            {
                rk = Registry.LocalMachine;
                subkey = rk.OpenSubKey(@"SOFTWARE\Evritra\MobileBroadbandConnect");

                if (subkey != null)
                {
                    // The default of 0 covers a missing value. A value of a non-int type throws on
                    // the cast and falls through to Full.
                    iValue = (int) subkey.GetValue(PreferencesRegistryAccess.REG_VALUE_APPFEATURECONTROL, 0);

                    switch (iValue)
                    {
                        case 0:
                            controlValue = APPFEATURE_CONTROL.Full;
                            break;

                        case 1:
                            controlValue = APPFEATURE_CONTROL.NoConnectFeature;
                            break;
                        
                        case 2:
                            controlValue = APPFEATURE_CONTROL.OnlyConnectFeature;
                            break;

                        case 3:
                            controlValue = APPFEATURE_CONTROL.OnlyWelcomeSplash;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            return controlValue;
        }

        /// <summary>
        /// Get machine type and machine model from registry
        /// </summary>
        /// <returns>MachineTypeModel</returns>
        public static string GetMTM()
        {
            string strKeyValue = "";
            RegistryKey rk = null;
            RegistryKey subkey = null;

            try
            {
                rk = Registry.LocalMachine;
                subkey = rk.OpenSubKey(PreferencesRegistryAccess.REG_KEY_MACHINE_INFO);
                
                if (subkey != null)
                {
                    strKeyValue = (string)subkey.GetValue(PreferencesRegistryAccess.REG_VALUE_MTM, "");
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            return strKeyValue;
        }

        /// <summary>
        /// To get the Mobile Broadband Connect application version from the registry
        /// </summary>
        /// <returns>version number</returns>
        public static string GetMobileBroadBandVersion()
        {
            string strKeyValue = "";
            RegistryKey rk = null;
            RegistryKey subkey = null;

            try
            {
                rk = Registry.LocalMachine;
                subkey = rk.OpenSubKey(@"SOFTWARE\Evritra\MobileBroadbandConnect");
                
                if (subkey != null)
                {
                    strKeyValue = (string)subkey.GetValue(PreferencesRegistryAccess.REG_VALUE_VERSION, "");
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            return strKeyValue;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// To log in with PreferencesRegistryAccess as context and Method as entry
        /// </summary>
        private void _LogEntryEnterMethod()
        {
            try
            {
                StackTrace st = new StackTrace();
                StackFrame sf = st.GetFrame(1);
                string strMethodName = sf.GetMethod().Name;

                Wantracelog.LogEntry("Class: RegistryPreferences -- Method: " + strMethodName + " -- Log: Enter...");
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
        }

        /// <summary>
        /// To log in with PreferencesRegistryAccess as context and Method as exit
        /// </summary>
        ///
        private void _LogEntryExitMethod()
        {
            try
            {
                StackTrace st = new StackTrace();
                StackFrame sf = st.GetFrame(1);
                string strMethodName = sf.GetMethod().Name;

                Wantracelog.LogEntry("Class: RegistryPreferences -- Method: " + strMethodName + " -- Log: Exit...");
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
        }

        /// <summary>
        /// Log entry in with PreferencesRegistryAccess as context and Method as followed by addition message
        /// </summary>
        /// <param name="strAdditionMessage">String </param>
        ///
        private void _LogEntry(string strAdditionMessage)
        {
            try
            {

                StackTrace st = new StackTrace();
                StackFrame sf = st.GetFrame(1);
                string strMethodName = sf.GetMethod().Name;

                Wantracelog.LogEntry("Class: RegistryPreferences -- Method: " + strMethodName + " -- Log: " + strAdditionMessage);
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
        }

        /// <summary>
        /// theArray is assumed to be non-null. If it is null, the failure is logged and the item is
        /// returned without being added.
        /// </summary>
        private PreferenceItem _AddToPrefItems(int iUniqueID, string strPrefNameID,
            ArrayList theArray)
        {
            this._LogEntryEnterMethod();

            PreferenceItem newPrefItem = null;

            try
            {
                newPrefItem = new PreferenceItem();
                newPrefItem.PreferenceStringID = strPrefNameID;
                newPrefItem.UniqueID = iUniqueID;

                theArray.Add(newPrefItem);
            }
            catch (Exception ex)
            {
                this._LogEntry(ex.ToString());
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }

            this._LogEntryExitMethod();

            return newPrefItem;
        }

        /// <summary>
        /// Method to set and unset a bit in the preferences bit mask
        /// </summary>
        /// <param name="value">bool value</param>
        /// <param name="iBitMask">iBitMask</param>
        /// <param name="strRegistryValue">strRegistryValue</param>
        private void _SetPreferenceBit(bool value, int iBitMask, string strRegistryValue)
        {
            this._LogEntryEnterMethod();

            try
            {
                // A missing or unreadable value reads as 0, so the first write can replace the old
                // contents with a single bit.
                int iPrefBits = this._GetPreferenceBits(strRegistryValue);
                
                if (value)
                {
                    // Example: bits 0x1000 with mask 0x0010 become 0x1010.
                    iPrefBits |= iBitMask;
                }
                else
                {
                    int iFlippedMask = (iBitMask ^ PreferencesRegistryAccess.BIT_FLIP_BITS);
                    iPrefBits &= iFlippedMask;
                }

                this._UpdatePreferencesData(iPrefBits, strRegistryValue);
            }

            catch (Exception ex)
            {
                this._LogEntry(ex.ToString());
            }

            this._LogEntryExitMethod();
        }

        /// <summary>
        /// Method to whether a bit has been set or not in the preferences bit mask
        /// </summary>
        /// <param name="iMask">iMask</param>
        /// <param name="strRegistryValue">strRegistryValue</param>
        /// <returns>bool value</returns>
        private bool _IsPreferenceBitSet(int iMask, string strRegistryValue)
        {
            this._LogEntryEnterMethod();
            bool bValue = false;

            try
            {
                int iPrefBits = this._GetPreferenceBits(strRegistryValue);

                if ((iPrefBits & iMask) > 0)
                {
                    bValue = true;
                }
            }

            catch (Exception ex)
            {
                this._LogEntry(ex.ToString());
            }

            this._LogEntryExitMethod();

            return bValue;
        }

        /// <summary>
        /// Method to set the values in the registry
        /// </summary>
        /// <param name="iPrefBits">iPrefBits</param>
        /// <param name="strRegistrKey">strRegistryKey</param>
        private void _UpdatePreferencesData(int iPrefBits, string strRegistrKey)
        {
            this._LogEntryEnterMethod();

            RegistryKey subkey = null;

            try
            {
                //open the registry key corresponding to application name
                RegistryKey rk = Registry.CurrentUser;
                subkey = rk.OpenSubKey(PreferencesRegistryAccess.REG_KEY_APPLICATION_DATA_PATH, true);

                //update the registry with new preference bits
                if (subkey != null)
                {
                    subkey.SetValue(strRegistrKey, iPrefBits);
                }
            }
            catch (Exception ex)
            {
                this._LogEntry(ex.ToString());
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            this._LogEntryExitMethod();
        }

        /// <summary>
        /// Method to initialize the registry with default reminder value
        /// </summary>
        private static void _AddReminderValue()
        {

            RegistryKey subkey = null;
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                subkey = rk.CreateSubKey(PreferencesRegistryAccess.REG_KEY_APPLICATION_DATA_PATH);

                if (subkey != null)
                {
                    int iKeyValue = (int)subkey.GetValue(PreferencesRegistryAccess.REG_VALUE_REMINDER);
                }
            }
            catch (Exception ex)
            {
                // Runs only from the catch block. It relies on subkey having been created before
                // the cast failed.
                subkey.SetValue(PreferencesRegistryAccess.REG_VALUE_REMINDER, 2);
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }
        }

        /// <summary>
        /// Method to initialize the registry with default preference value
        /// </summary>
        private static void _AddPreferencesValue(string strValueName)
        {
            RegistryKey subkey = null;

            try
            {
                RegistryKey rk = Registry.CurrentUser;
                subkey = rk.CreateSubKey(PreferencesRegistryAccess.REG_KEY_APPLICATION_DATA_PATH);

                if (subkey != null)
                {
                    int iKeyValue = (int)subkey.GetValue(strValueName);
                }
            }
            catch (Exception ex)
            {
                // "Option2" starts at 0, so all of its flags are off. "Option1" starts at 0x1000.
                if (strValueName == PreferencesRegistryAccess.REG_VALUE_PREFERENCES_1)
                {
                    subkey.SetValue(strValueName, PreferencesRegistryAccess.PREFERENCES_DEFAULT);
                }

                else
                {
                    subkey.SetValue(strValueName, PreferencesRegistryAccess.PREFERENCES_DEFAULT_2);
                }
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }
        }

        /// <summary>
        /// Method to get the preferences bit set in the registry
        /// </summary>
        /// <param name="strRegistryValue">strRegistryValue</param>
        /// <returns></returns>
        private int _GetPreferenceBits(string strRegistryValue)
        {
            int iValue = 0;

            RegistryKey subkey = null;

            this._LogEntryEnterMethod();
            
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                subkey = rk.OpenSubKey(PreferencesRegistryAccess.REG_KEY_APPLICATION_DATA_PATH);

                if (subkey != null)
                {
                    iValue = (int)subkey.GetValue(strRegistryValue);
                }
            }
            catch (Exception ex)
            {
                
                this._LogEntry(ex.ToString());                
            }
            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            this._LogEntryExitMethod();

            return iValue;
        }
        #endregion
    }
}
