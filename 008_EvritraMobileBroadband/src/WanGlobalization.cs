/*
 * Works out which culture name the program uses and which region the user is in. The constructor
 * reads an optional culture override from the current user's options through WanRegistryAccess.
 * With no override it takes the parent of the thread's UI culture; with one it derives the parent
 * through GetParentCulture. The result is stored in ParentCulture. GetUsersRegion is static and
 * separate from the constructor: it prefers a region string from the testing registry key and
 * otherwise asks the system for the current region.
 */
using System;

using Evritra.MobileBroadband.Logging;

namespace Evritra.MobileBroadband
{
    public class WanGlobalization
    {
        /// <summary>
        /// Returned by GetParentCulture only when its input is null or empty.
        /// </summary>
        const string DefaultCulture = "EN";

        /// <summary>
        /// Setup the globalization fucntionality for this program/session
        /// </summary>
        public WanGlobalization()
        {
            try
            {
                // The cast accepts null, which GetCurrentUserValue returns when the options key is
                // absent or on error; the IsNullOrEmpty check below treats that like an unset
                // override.
                string overriddenCulture = (string)WanRegistryAccess.GetCurrentUserValue(CurrentUserRegistryValue.CultureInfo);

                if (string.IsNullOrEmpty(overriddenCulture))
                {
                    // If user didnt specify an override, we want to use the UI culture (which is based on OS language)

                    System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    // For UI culture en-US this gives en. For a neutral UI culture such as en, the
                    // parent is the invariant culture with an empty Name, and this branch keeps
                    // that empty string.
                    ParentCulture = currentCulture.Parent.Name;

                    // zh-Hans/zh-Hant are wanted and they're otherwise CHS/CHT
                    if (ParentCulture.Equals("zh-CHS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ParentCulture = "zh-Hans";
                    }
                    else if (ParentCulture.Equals("zh-CHT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ParentCulture = "zh-Hant";
                    }
                }
                else
                {
                    // User did specify an override, use that!
                    // pt-BR is mapped directly instead of using its parent culture
                    if (overriddenCulture.Equals("PT-BR", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ParentCulture = "pt-br";
                    }
                    else
                    {
                        // For fr-FR this yields fr. An unknown name makes GetParentCulture log and
                        // return an empty string, so ParentCulture ends up empty.
                        ParentCulture = GetParentCulture(overriddenCulture);
                    }
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
                // Unlike the other methods here, the constructor rethrows after logging, so
                // construction fails instead of leaving ParentCulture unset.
                throw;
            }
        }

        public static string GetUsersRegion()
        {
            string users_region = ""; //e.g. US

            try
            {
                // If the testing value is stored as a non-string type, the cast throws and the
                // catch returns the empty string.
                users_region = (string)WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.CurrentRegion);
                if (String.IsNullOrEmpty(users_region))
                {
                    // RegionInfo.ToString gives the region name, for example US.
                    users_region = System.Globalization.RegionInfo.CurrentRegion.ToString();
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return users_region;
        }

        /// <summary>
        /// Returns the parent culture name, or the culture's own name when it is neutral (de gives
        /// de). It returns DefaultCulture for empty input, and an empty string when the name is not
        /// a known culture, because the constructor's exception is caught and logged.
        /// </summary>
        private static string GetParentCulture(string culture)
        {
            string parent_culture = "";
            try
            {
                    if (!string.IsNullOrEmpty(culture))
                    {
                        //e.g. culture="en-US", parent_culture="en"
                        System.Globalization.CultureInfo culture_info = new System.Globalization.CultureInfo(culture);
                        if (null != culture_info)
                        {
                            if (null != culture_info.Parent)
                            {
                                if (!string.IsNullOrEmpty(culture_info.Parent.Name))
                                {
                                    parent_culture = culture_info.Parent.Name;
                                }
                                else
                                {
                                    // when culture = "en", parent_culture = "", so just assign "en"
                                    parent_culture = culture_info.Name;
                                }
                            }
                            else
                            {
                                TVT.Core.Logging.CLog.writeError("culture's parent culture null. using " + culture, HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            TVT.Core.Logging.CLog.writeError("unable to create CultureInfo object using " + culture, HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        parent_culture = DefaultCulture;
                    }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return parent_culture;
        }

        public string ParentCulture { get; set; }
    }
}
