/*
 * Sets up, refreshes or removes a per-user desktop shortcut to the installed application, driven
 * by the command line and by per-user registry values. Main does nothing when the OS version is
 * 6.1. Otherwise a first argument of -r deletes the per-user registry tree and the shortcut. Any
 * other call reads DesktopCarrierID and asks CheckForInstall whether the install directory's
 * creation time has changed. CreateDesktopShortcut runs when no carrier ID was stored or the
 * install changed, and on success it writes the carrier ID so that later runs skip it.
 */
using System;       // For OperatingSystem 
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using IWshRuntimeLibrary;          // ADDed Ref to COM --- windows script host

namespace UserShortcutCreator
{
    static class Program
    {
        /// <summary>
        /// Runs DetwanHw.exe from the install path, waits for it to exit, and stores its exit code
        /// as DesktopCarrierID. The shortcut is written only when no Mobile Broadband.lnk is on the
        /// desktop. The install path read from HKLM is joined to file names with no separator
        /// added, so it must end with one.
        /// </summary>
        private static void CreateDesktopShortcut(bool bRemoveExistingLink)
        {
            // Any failure, such as DetwanHw.exe not starting, skips the registry write at the end.
            // DesktopCarrierID then stays absent, so Main tries again on the next run.
            try
            {
                Wantracelog.LogEntry("CreateDesktopShortcut Entered");

                // Get the Install location from the registry
                string strPathToLmbC = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Evritra\MobileBroadbandConnect", "Path", "");

                // DetwanHw returns the value corresponding to the desktop Carrier ID based on registry and miniport ID
                Process detwanProcess = System.Diagnostics.Process.Start(strPathToLmbC + "DetwanHw.exe");

                // Wait for DetwanHw to exit
                detwanProcess.WaitForExit();

                // Create our shortcut
                WshShell shell = new WshShellClass();
                string DesktopFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

                Wantracelog.LogEntry("Desktop folder = " + DesktopFolderPath);

                // With bRemoveExistingLink set, an existing link is deleted here so that the block
                // below rebuilds it with the current target and working directory.
                if (bRemoveExistingLink && (File.Exists(DesktopFolderPath + @"\Mobile Broadband.lnk")))
                {
                    // Remove the existing link
                    Wantracelog.LogEntry("Removing existing link");
                    File.Delete(DesktopFolderPath + @"\Mobile Broadband.lnk");
                }

                // This is checked again after the optional delete. When bRemoveExistingLink is
                // false, a link that already exists is left untouched.
                if (!File.Exists(DesktopFolderPath + @"\Mobile Broadband.lnk"))
                {
                    // Create new shortcut here
                    Wantracelog.LogEntry("Shortcut does not currently exist - creating new one");
                    // CreateShortcut only builds the link object in memory. Nothing reaches the
                    // disk until Save is called.
                    IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(DesktopFolderPath + @"\Mobile Broadband.lnk");
                    shortcut.TargetPath = strPathToLmbC + @"wananc.exe";
                    shortcut.WorkingDirectory = strPathToLmbC;
                    Wantracelog.LogEntry("Saving shortcut");
                    shortcut.Save();
                }

                // Create a reg entry for the carrierId
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Evritra\MobileBroadbandConnect\Options",
                    "DesktopCarrierID",
                    detwanProcess.ExitCode,
                    RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller gets no sign that the step failed.
                Wantracelog.LogEntry("  ***EXCEPTION: " + ex.Message);
            }

            Wantracelog.LogEntry("CreateDesktopShortcut Exited");
        }

        /// <summary>
        /// Deletes the link without checking that it exists; File.Delete does not throw for a
        /// missing file, so a user with no shortcut is not an error.
        /// </summary>
        private static void DeleteDesktopShortcut()
        {
            try
            {
                Wantracelog.LogEntry("DeleteDesktopShortcut: Entered");
                string DesktopFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                Wantracelog.LogEntry("Desktop folder = " + DesktopFolderPath);
                File.Delete(DesktopFolderPath + @"\Mobile Broadband.lnk");
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("  ***EXCEPTION: " + ex.Message);
            }
            Wantracelog.LogEntry("DeleteDesktopShortcut: Exited");
        }


        /// <summary>
        /// Returns true when any argument, at any position, exactly equals -log (case-sensitive);
        /// an empty array gives false. For example, "-r -log" enables logging and still uninstalls,
        /// because -r is looked for only in the first argument.
        /// </summary>
        private static bool EnableLogging(string[] args)
        {
            bool retVal = false;

            try {

                foreach(string s in args)
                {
                    if (s == "-log")
                    {
                        retVal = true;
                        break;                        
                    }
                }
               
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Runs the main thread as a single-threaded COM apartment, where the WshShell shortcut
        /// objects are created.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Logging has to be initialised before the first LogEntry; until then, LogEntry writes
            // nothing.
            if (EnableLogging(args))
            {
                Wantracelog.InitTraceLog(@"C:\SWTOOLS\LMBC_Install.log");
            }
                Wantracelog.LogEntry("UserShortCutCreator (0310.1011): Starting");
            string bConnectBroadband = "";
            // -1 means no carrier ID has been stored, and it matches the default used when
            // DesktopCarrierID is read below.
            int carrierID = -1;
            bool bRemoveLink = false;
            RegistryKey baseKeyUser = Registry.CurrentUser;
            RegistryKey subKeyUser = null;
            try
            {
                // Check OS version now. For Windows 7 (version = 6.1) we should do nothing
                OperatingSystem osInfo = Environment.OSVersion;
                // Both major 6 and minor 1 must match for the version to be skipped; any other
                // version, such as 6.2 or 10.0, takes the normal path.
                bool bOSIsWindows7 = ((osInfo.Version.Major == 6) && (osInfo.Version.Minor == 1));
                if (!bOSIsWindows7)
                {
                    if (args.Length > 0)
                    {
                        // Only the first argument can request uninstall. With "-log -r", logging
                        // is enabled but the install branch runs.
                        bConnectBroadband = ((String)(args.GetValue(0)));
                        Wantracelog.LogEntry("Parameter passed in = " + bConnectBroadband);

                        if (bConnectBroadband == "-r")
                        {
                            bRemoveLink = true;
                        }
                    }

                    // check for uninstall
                    if (bRemoveLink)
                    {
                        // remove the entire key for our application
                        Wantracelog.LogEntry("   Uninstall branch");

                        try
                        {
                            // Removing the whole per-user tree also clears DesktopCarrierID and
                            // LastInstallDate, so a later run treats this user as new. If the key
                            // is missing, the exception is logged and the shortcut is still
                            // deleted.
                            baseKeyUser.DeleteSubKeyTree(@"SOFTWARE\Evritra\MobileBroadbandConnect");
                        }
                        catch (Exception ex)
                        {
                            Wantracelog.LogEntry("  ***DeleteSubKeyTree EXCEPTION: " + ex.Message);
                        }

                        // Also, delete the desktop shortcut if it exists
                        DeleteDesktopShortcut();
                    }
                    else
                    {
                        // OK, this wasn't an uninstall... we're done plumbing, go ahead and check to see if we've already done the work for this user
                        Wantracelog.LogEntry("Checking if we created shortcut");

                        subKeyUser = baseKeyUser.OpenSubKey(@"SOFTWARE\Evritra\MobileBroadbandConnect\Options", true);
                        try
                        {
                            if (subKeyUser != null)
                            {
                                // DesktopCarrierID is written as a DWord, so it comes back as a
                                // boxed int. A value of another type throws here and is logged,
                                // and carrierID stays -1.
                                carrierID = (int)(subKeyUser.GetValue("DesktopCarrierID", -1));
                            }
                        }
                        catch (Exception ex)
                        {
                            Wantracelog.LogEntry("Exception -" + ex.Message);
                        }
                        finally
                        {
                            // The key is closed whether or not the read succeeded.
                            if (subKeyUser != null)
                            {
                                subKeyUser.Close();
                            }
                        }


                        // Determine where LMBA has been updated
                        bool bInstalledOrUpdated = false;
                        // CheckForInstall is called even when carrierID is -1, so the first run
                        // records the install date. A later run that finds the same date then
                        // reports no change.
                        bInstalledOrUpdated = CheckForInstall();

                        // Determine whether to create a desktop shortcut (first use after install or upgrade)
                        if ((carrierID == -1) || bInstalledOrUpdated)
                        {
                            // A link is deleted and rebuilt only after an install change. When
                            // only the carrier ID is missing, an existing link is kept and just
                            // the ID is written.
                            CreateDesktopShortcut(bInstalledOrUpdated);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("  ***EXCEPTION: " + ex.Message);
            }

            Wantracelog.LogEntry("UserShortCutCreator: Exiting");
        }

        /// <summary>
        /// Reports whether the install directory's creation time differs from the LastInstallDate
        /// stored for this user, and stores the new time when it does. retVal starts true, so a
        /// missing Options key, a missing value, or an exception before the comparison all count as
        /// a change. For example, a stored value equal to the directory's time text gives false and
        /// nothing is written. Any other text gives true and the stored value is overwritten.
        /// </summary>
        private static bool CheckForInstall()
        {
            bool retVal = true;

            try
            {

                RegistryKey baseKeyUser = Registry.CurrentUser;
                RegistryKey subKeyUser = null;

                Wantracelog.LogEntry("Checking for prior installation of 4.0");
                subKeyUser = baseKeyUser.OpenSubKey(@"SOFTWARE\Evritra\MobileBroadbandConnect\Options", true);

                try
                {
                    // Get the Install location from the registry
                    string strPathToLmbC = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Evritra\MobileBroadbandConnect", "Path", "");

                    // Get creation date of the install directory
                    DateTime dt = Directory.GetCreationTime(strPathToLmbC);

                    Wantracelog.LogEntry("LMBA Install date = " + dt.ToString());

                    // Check if registry key exists
                    if (subKeyUser != null)
                    {
                        // A null default tells an absent value apart from a stored one.
                        Object oPdateTime = subKeyUser.GetValue("LastInstallDate", null);

                        if (oPdateTime != null)
                        {
                            string prevInstallDate = ((string)oPdateTime);
                            Wantracelog.LogEntry("Prior LMBA Install date = " + prevInstallDate.ToString());
                            // Both sides come from DateTime.ToString, so formatted text is
                            // compared, not DateTime values.
                            if (prevInstallDate.Equals(dt.ToString(), StringComparison.InvariantCultureIgnoreCase)) // If there is no change in install dates
                            {
                                retVal = false;
                            }
                        }
                    }

                    // Store this install date if different from previously installed date
                    if (retVal)
                    {
                        // Registry.SetValue creates the Options key when it is absent, so the
                        // first run can store the date even though subKeyUser was null.
                        Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Evritra\MobileBroadbandConnect\Options",
                            "LastInstallDate", 
                            dt.ToString(),
                            RegistryValueKind.String);
                    }
                }
                catch (Exception ex)
                {
                    Wantracelog.LogEntry("Exception -" + ex.Message);
                }
            finally
            {
                if (subKeyUser != null)
                {
                    subKeyUser.Close();
                }
            }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("  ***EXCEPTION: " + ex.Message);
            }
            return retVal;
        }
    }
}
