/*
 * Looks up localized strings from one embedded resource set for a culture chosen at start-up,
 * falling back to "en" when needed. Either InitResourceLanguageSupport overload sets the shared
 * static DesiredCulture, but only the single-argument overload also creates the ResourceManager,
 * so that one must run before GetString. GetString reads both statics and may replace
 * DesiredCulture with the default culture. Most failures are logged and reported as false or an
 * empty string instead of being thrown.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Evritra.MobileBroadband.Logging;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband.Strings
{
  public sealed class StringResAccess
  {
    #region Constants

    /// <summary>
    /// Resource base name passed to ResourceManager together with the executing assembly.
    /// </summary>
    const string BaseName = "Evritra.MobileBroadband.Strings.EvritraApplicationResource";

    // The default culture to be used if a version for the desired culture is not present
    const string DefaultCulture = "en";

    #endregion // Constants

    #region Member Fields

    /// <summary>
    /// Created by InitResourceLanguageSupport(string) and null until that call.
    /// </summary>
    static ResourceManager ResMgr;
    /// <summary>
    /// Shared by every caller; GetString can overwrite it with the default culture after a failed
    /// lookup.
    /// </summary>
    static CultureInfo m_DesiredCulture;

    #endregion // Member Fields

    #region Member Properties

    static CultureInfo DesiredCulture
    {
      get
      {
        return m_DesiredCulture;
      }
      set
      {
        m_DesiredCulture = value;
      }
    }
    #endregion // Member Properties

    #region Member Methods

    public static bool InitResourceLanguageSupport(string requestedLanguages, string osLanguage)
    {
      bool isResourceLanguageSupportInitialized = false;

      try
      {
        if (requestedLanguages != null)
        {
          char[] charSeparators = { ',' };
          // A list such as "en,de" yields "en" and "de"; empty entries from doubled commas are
          // skipped below.
          string[] RequestLangauges = requestedLanguages.Split(charSeparators);

          if (!string.IsNullOrEmpty(osLanguage))
          {
            // An unknown culture name throws here and lands in the outer catch, so the method
            // returns false.
            CultureInfo osCulture = new CultureInfo(osLanguage);
            string parentLanguage;

            bool useDesiredLanguage = false;
            foreach (string language in RequestLangauges)
            {
              if (!string.IsNullOrEmpty(language))
              {
                // For "de-DE" the parent is "de"; for a neutral culture such as "de" the parent is
                // the invariant culture with an empty name, so the culture's own name is compared
                // instead.
                if (osCulture.Parent != null && !string.IsNullOrEmpty(osCulture.Parent.Name))
                {
                  parentLanguage = osCulture.Parent.Name;
                }
                else
                {
                  parentLanguage = osCulture.Name;
                }

                if (language == parentLanguage)
                {
                  useDesiredLanguage = true;
                  break;
                }
              }
            }

            useDesiredLanguage = true;
            if (useDesiredLanguage)
            {
              // The full OS culture, such as "de-DE", is stored rather than its parent.
              DesiredCulture = osCulture;
            }
            else
            {
              DesiredCulture = new CultureInfo(DefaultCulture);
            }

            // This overload stores only the culture and does not create ResMgr.
            isResourceLanguageSupportInitialized = true;
          }
          else
          {
            CLog.writeError("osLanguage is null or empty", HokusaiLogInfo.MethodName(), 0, null, null);
          }
        }
        else
        {
          CLog.writeError("requestedLanguages is null", HokusaiLogInfo.MethodName(), 0, null, null);
        }
      }
      catch (Exception Ex)
      {
        CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), Ex, 0, null, null);
      }

      return isResourceLanguageSupportInitialized;
    }

    public static bool InitResourceLanguageSupport(string requestedLanguage)
    {
      bool isResourceLanguageSupportInitialized = false;

      try
      {
        if (!string.IsNullOrEmpty(requestedLanguage))
        {
          try
          {
            // An unrecognized name throws, and the culture falls back to "en" instead of failing
            // the call.
            DesiredCulture = new CultureInfo(requestedLanguage);
          }
          catch
          {
            DesiredCulture = new CultureInfo(DefaultCulture);
          }

          if (DesiredCulture != null)
          {
            // Replaces any earlier ResourceManager; the culture is not bound to it but passed with
            // each lookup in GetString.
            ResMgr = new ResourceManager(BaseName, System.Reflection.Assembly.GetExecutingAssembly());
            if (ResMgr != null)
            {
              isResourceLanguageSupportInitialized = true;
            }
            else
            {
              CLog.writeError("Could not create ResourceManager object for baseName: " + BaseName, HokusaiLogInfo.MethodName(), 0, null, null);
            }
          }
          else
          {
            CLog.writeError("DesiredCulture is null", HokusaiLogInfo.MethodName(), 0, null, null);
          }
        }
        else
        {
          CLog.writeError("requestedLanguage is null or empty", HokusaiLogInfo.MethodName(), 0, null, null);
        }
      }
      catch (Exception Ex)
      {
        CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), Ex, 0, null, null);
      }

      return isResourceLanguageSupportInitialized;
    }

    public static string GetString(string id)
    {
      // Returned unchanged when id is empty or both lookups fail.
      String tempString = "";

      try
      {
        if (!string.IsNullOrEmpty(id))
        {
          #region Try solution when access is intially defined for Root Culture, such as "en"

          try
          {
            if (DesiredCulture != null)
            {
              // ResourceManager returns null when no resource has this id, so the result can be
              // null as well as empty.
              tempString = ResMgr.GetString(id, DesiredCulture);
            }
            else
            {
              CLog.writeError("DesiredCulture is null", HokusaiLogInfo.MethodName(), 0, null, null);
            }
          }
          #endregion // Try solution when access is intially defined for Root Culture, such as "en"

          #region Catch solution when access is intially defined for Language Specicif Culture, such as "ru-RU"

          catch
          {
            // If the lookup with the desired culture fails, retry it with the default culture.
            DesiredCulture = null;
            // The switch to "en" persists in the static field, so every later GetString call uses
            // the default culture too.
            DesiredCulture = new CultureInfo(DefaultCulture);
            if (DesiredCulture != null)
            {
              // If this lookup also throws, the exception reaches the outer catch, which logs it
              // with the id and returns the empty string.
              tempString = ResMgr.GetString(id, DesiredCulture);
            }
            else
            {
              CLog.writeError("DesiredCulture is null (DefaultCulture)", HokusaiLogInfo.MethodName(), 0, null, null);
            }
          }
          #endregion // Catch solution when access is intially defined for Language Specicif Culture, such as "ru-RU"
        }
        else
        {
          CLog.writeError("strId is null or empty", HokusaiLogInfo.MethodName(), 0, null, null);
        }
      }

      catch (Exception Ex)
      {
        CLog.writeException("Unhandled exception for ID: " + id, HokusaiLogInfo.MethodName(), Ex, 0, null, null);
      }

      return tempString;
    }
    #endregion // Member Methods

    /// <summary>
    /// The private constructor keeps the class from being instantiated, since all its members are
    /// static.
    /// </summary>
    private StringResAccess()
    {
    }
  }
}
