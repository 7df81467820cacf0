/*
 * Looks up localized strings in the embedded wanancres resources. The culture comes from a
 * CultureInfo value under the current user's Options registry key if one is set, and otherwise
 * from the thread's UI culture. It falls back to en when that language is not in the supported
 * list or when the lookup throws. InitResourceLanguageSupport should run first: until it does,
 * m_SupportedLanguages is null, nothing counts as supported and every lookup uses en. Failures are
 * logged and give back an empty string.
 */
using System;
using System.Text;
using System.Resources;
using System.Threading;
using System.Reflection;
using System.Globalization;
using Microsoft.Win32;


namespace Wananc
{
    public class StringResAccess
    {
        private const string BASE_NAME            = "Wananc" + ".wanancres";

        private const string REG_VALUE_CULTURE_INFO = "CultureInfo";
        private const string REG_KEY_APPLICATION_DATA_PATH = "SOFTWARE\\Evritra\\MobileBroadbandConnect\\Options";
        public const string DEFAULT_CULTURE       = "en";
        /// <summary>
        /// Filled by InitResourceLanguageSupport and compared by exact match, so the list "en, fr"
        /// yields " fr", whose leading space never matches any culture name.
        /// </summary>
        static private string[] m_SupportedLanguages;
        static private string m_CarrierLanguage;

        public static void SetCarrierLanguage(  string carrierLang   )
        {
            m_CarrierLanguage = carrierLang;
        }

        public static void InitResourceLanguageSupport( string strSupportedLanguages)
        {
            Wantracelog.LogEntry("StringResAccess.cs::strSupportedLanguages -- Enter, Supported languages = " + strSupportedLanguages);

            // Split keeps blank entries and spaces; a null argument throws here, after the entry
            // has already been logged.
            m_SupportedLanguages = strSupportedLanguages.Split(',');

            Wantracelog.LogEntry("StringResAccess.cs::strSupportedLanguages -- Exit");
        }

        static public string GetString( string strID )
        {
            string strReturnValue = "";
            bool bSupported = false;

            try
            {
                // A new ResourceManager is built on every call; nothing is cached between lookups.
                ResourceManager rm = new ResourceManager(BASE_NAME, Assembly.GetExecutingAssembly());
                CultureInfo ci;
                string cultureDebugKey = _GetCultureDebugKey();
                strReturnValue = "";
                
                // A non-empty registry value takes priority over the thread culture; a name the
                // platform does not know makes the constructor throw, and en is used instead.
                if (cultureDebugKey.Length > 0)
                {
                    try
                    {
                        ci = new CultureInfo(cultureDebugKey); 
                    }
                    catch (Exception e)
                    { 
                        ci = new CultureInfo(DEFAULT_CULTURE);

                        Wantracelog.LogEntry("Exception -" + e.Message);
                    }
                }
                else
                {
                    ci = Thread.CurrentThread.CurrentUICulture;
                }

                if (m_SupportedLanguages != null)
                {
                    foreach (string strSupportedLanguage in m_SupportedLanguages)
                    {
                        string strCiLanguage;
                        // Compares by neutral language: for fr-CA the parent is fr, so fr is
                        // matched; for a neutral culture such as fr the parent is the invariant
                        // culture with an empty name, so ci.Name is used.
                        if (ci.Parent.Name.Length > 0)
                        {
                           strCiLanguage = ci.Parent.Name;
                        }
                        else
                        {
                           strCiLanguage = ci.Name;
                        }


                        if (strSupportedLanguage == strCiLanguage)
                        {
                            bSupported = true;
                            break;
                        }
                    }
                }
                
                // No match, or no list set up yet, means en is used whatever culture was
                // requested.
                if ( !bSupported )
                {            
                   ci = null;
                   ci = new CultureInfo(DEFAULT_CULTURE);
                }
                try
                {
                    strReturnValue = rm.GetString(strID, ci);
                }
                catch
                {
                    // If the lookup for the chosen culture throws, it is retried once with en; an
                    // exception from this retry goes to the outer catch, and the result stays
                    // empty.
                    ci = null;
                    ci = new CultureInfo( DEFAULT_CULTURE ); 
                    strReturnValue = rm.GetString(strID, ci);
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("StringResAccess.cs::GetString Caught exception while trying to get the string: " + strID);
                Wantracelog.LogEntry("StringResAccess.cs::GetString ***Exception*** " + e.Message);
            }
            // This is empty after any caught failure; it can be null, because
            // ResourceManager.GetString returns null when strID is not in any resource set.
            return strReturnValue;
        }

        /// <summary>
        /// Reads the CultureInfo value under the current user's Options key and returns an empty
        /// string when the key or value is missing, when the value is not a string (the cast
        /// throws) or when opening the key throws.
        /// </summary>
        private static string _GetCultureDebugKey()
        {
            RegistryKey regKey = null;
            string      value = "";
            try
            {
                regKey = Registry.CurrentUser;
                regKey = regKey.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);
                if (regKey != null)
                {
                    value = (string)regKey.GetValue(REG_VALUE_CULTURE_INFO);
                    regKey.Close();
                }
            }
            catch (Exception e)
            {
                value = "";
                Wantracelog.LogEntry("_GetTestKey Exception: " + e.ToString());
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
            // GetValue gives null for a value that does not exist; this turns it into an empty
            // string so GetString can check Length safely.
            if (null == value)
            {
                value = "";
            }
            return value;
        }
    }
}
