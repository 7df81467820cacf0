/*
 * Runs as an install and uninstall helper for the mobile broadband software. Main reads one
 * command-line switch and the software's folder from the local-machine registry, then branches on
 * the Windows version. On 6.1 it swaps a control-panel resource DLL in another product's folder
 * when that product is registered, and it adds or removes a Start Menu shortcut. On any other
 * version, install does nothing and uninstall deletes matching shortcuts from every profile
 * folder. Every step reports through Wantracelog, and any exception reaching Main is logged and
 * ends the run quietly.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace LMBCHelper
{
    static class Program
    {
        // This is needed to know the CommonStartMenu folder   
        private const Int32 CSIDL_COMMON_PROGRAMS = 0x17;
        /// <summary>
        /// Capacity of the StringBuilder that SHGetSpecialFolderPath fills; the native call needs a
        /// buffer of at least this many characters.
        /// </summary>
        private const Int32 MAX_PATH = 260;
        /// <summary>
        /// The native call writes the folder path into the caller's buffer; passing fCreate false
        /// means a missing folder is not created.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate); 

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string [] args)
        {
            // Covers the whole run, so a failure in any step (registry read, file copy, shortcut
            // creation, folder scan) skips all remaining steps and is only written to the log.
            try
            {
                // Must come before any LogEntry call, because entries are discarded until
                // InitTraceLog turns logging on.
                Wantracelog.InitTraceLog(@"C:\SWTOOLS\LMBC_Install.log");
                Wantracelog.LogEntry("LMBCHelper: Starting");

                String option = "";
                bool install = false;
                bool uninstall = false;
                // Registry.GetValue gives null if the key is absent and "" if only the value is
                // missing. The result is joined straight to file names (mbcPath + "AcCplRes.dll"),
                // so the stored path must end with a backslash.
                String mbcPath = (String)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Evritra\\MobileBroadbandConnect", "Path", "");

                // With no arguments, nothing happens beyond logging start and exit.
                if (args.Length > 0)
                {
                    OperatingSystem osV;
                    osV = Environment.OSVersion;
                    // Only version 6.1 takes the first branch; every other version, older or
                    // newer, takes the XP/Vista branch.
                    Boolean win7 = (osV.Version.Major == 6) && (osV.Version.Minor == 1);


                    // Only the first argument is read, and it is compared case-sensitively. Any
                    // other value leaves both flags false, so the version branch still does its
                    // path lookups but no install or uninstall work.
                    option = (String)args.GetValue(0);
                    if (option == "-uninstall")
                    {
                        uninstall = true;
                    }
                    else if (option == "-install")
                    {
                        install = true;
                    }


                    if (win7)
                    {
                        // Called even when neither flag is set; it yields null or "" when the
                        // other product is not registered.
                        String acPath = ACInstallPath();
                        String smPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + 
                                        @"\Microsoft\Windows\Start Menu\Programs\Evritra ThinkVantage Tools";

                        if (install)
                        {
                            Wantracelog.LogEntry("Running Win-7 install tasks");
                            // Only a length above 1 counts as installed, so null, empty and
                            // one-character values all skip the DLL copy.
                            if (acPath != null && acPath.Length > 1)
                            {
                                Wantracelog.LogEntry("AC Installed copying MBC DLL");
                                String acCopySrcFile = "AcCplRes.dll";
                                String acCopyDstFile = @"\AcCplRes.dll";
                                // Overwrite is true, so this replaces whatever resource DLL
                                // already sits at the destination.
                                File.Copy(mbcPath + acCopySrcFile, acPath + acCopyDstFile, true);
                            }

                            Wantracelog.LogEntry("Adding Shortcut to ThinkVantage Tools");
                            if (!Directory.Exists(smPath))
                            {
                                // CreateDirectory also creates any missing parent folders.
                                Directory.CreateDirectory(smPath);
                            }
                            IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
                            // An existing shortcut is left untouched, so reinstalling does not
                            // update its target or working folder.
                            if (!File.Exists(smPath + @"\Mobile Broadband.lnk"))
                            {
                                // CreateShortcut only builds the shortcut object in memory;
                                // nothing is written until Save.
                                IWshRuntimeLibrary.WshShortcut sc = (IWshRuntimeLibrary.WshShortcut)wsh.CreateShortcut(smPath + @"\Mobile Broadband.lnk");
                                sc.TargetPath = mbcPath + @"wananc.exe";
                                sc.WorkingDirectory = mbcPath + @"";
                                sc.Save();
                            }
                        }
                        if (uninstall)
                        {
                            Wantracelog.LogEntry("Running Win-7 uninstall tasks");
                            if (acPath != null && acPath.Length > 1)
                            {
                                Wantracelog.LogEntry("1. AC Installed copying NoMBC DLL");
                                String acCopySrcFile = "AcCplRes_nombc.dll";
                                String acCopyDstFile = @"\AcCplRes.dll";
                                // Puts the _nombc variant under the same destination name the
                                // install step used, replacing the DLL copied there.
                                File.Copy(mbcPath + acCopySrcFile, acPath + acCopyDstFile, true);
                            }

                            Wantracelog.LogEntry("Remove Shortcut from ThinkVantage Folder");
                            // Only this fixed path is checked on this version; copies elsewhere
                            // are not searched for.
                            if (File.Exists(smPath + @"\Mobile Broadband.lnk"))
                            {
                                File.Delete(smPath + @"\Mobile Broadband.lnk");
                            }

                        }
                    }
                    else    // Logic for XP/Vista
                    {
                        RegistryKey localMachine = Registry.LocalMachine;

                        // Obtain the CommonStartMenu
                        
                        StringBuilder sb = new StringBuilder(MAX_PATH);
                        // Fills sb with the common Programs folder, and the subfolder name is
                        // appended after it.
                        SHGetSpecialFolderPath(System.IntPtr.Zero, sb, CSIDL_COMMON_PROGRAMS, false);
                        sb.Append(@"\ThinkVantage");
                        String ThinkVantageFolderFile = sb.ToString();

                        if (install)
                        {
                            Wantracelog.LogEntry("Running XP/Vista install tasks: Nothing needed, already done by installer");
                        }
                        if (uninstall)
                        {
                            Wantracelog.LogEntry("Running XP/Vista uninstall tasks");

                            Wantracelog.LogEntry("1. Remove LMBA Shortcuts from every users desktop");
                            // The scan covers every subfolder of every profile, not only desktops.
                            RemoveAllDesktopShortcuts();
                        }
                    }
                }
                Wantracelog.LogEntry("LMBCHelper: Exiting");
            }
            catch (Exception e)
            {
                // Only the message is logged, without the exception type or stack trace.
                Wantracelog.LogEntry("  ***EXCEPTION: " + e.Message);
            }
        }

        /// <summary>
        /// Takes the parent of USERPROFILE as the profiles root (C:\Users\&lt;name&gt; gives
        /// C:\Users) and treats each directory there as a user. It searches each immediate
        /// subfolder recursively for .lnk files and deletes those whose path matches. Delete
        /// failures are logged per file, access denials skip the folder being searched, and other
        /// enumeration exceptions propagate to Main's handler.
        /// </summary>
        private static void RemoveAllDesktopShortcuts()
        {
            string pathToRemove = Environment.GetEnvironmentVariable("USERPROFILE");

            if (string.IsNullOrEmpty(pathToRemove))
            {
                LMBCHelper.Wantracelog.LogEntry("Error: homeFolder of current user is null or empty!");
            }
            else
            {
                DirectoryInfo parentFolder = Directory.GetParent(pathToRemove);
                if (String.IsNullOrEmpty(parentFolder.FullName))
                {
                    LMBCHelper.Wantracelog.LogEntry("Error: Parent of " + pathToRemove + "is null or empty!");
                }
                else
                {
                    // Every directory under the root is searched, including shared or system
                    // profile folders.
                    string[] users = Directory.GetDirectories(parentFolder.FullName);

                    if (users == null)
                    {
                        LMBCHelper.Wantracelog.LogEntry("Error: Unable to get user's folders under " + parentFolder.FullName);
                    }
                    else
                    {
                        foreach (string user in users)
                        {
                            try
                            {
                                LMBCHelper.Wantracelog.LogEntry("Looking in: " + user);

                                // Throws UnauthorizedAccessException for a profile the process
                                // cannot read, and the outer catch then skips that whole profile.
                                string[] sub_dirs = Directory.GetDirectories(user);
                                foreach (string sub_dir in sub_dirs)
                                {
                                    LMBCHelper.Wantracelog.LogEntry("Looking in: " + sub_dir);

                                    try
                                    {
                                        // AllDirectories walks the entire tree. A denied folder
                                        // anywhere inside it aborts this call, so the rest of this
                                        // subfolder is not examined and the loop moves on to the
                                        // next one.
                                        string[] filesLnk = Directory.GetFiles(sub_dir, "*.lnk", SearchOption.AllDirectories);
                                        foreach (String s in filesLnk)
                                        {
                                            if (String.IsNullOrEmpty(s))
                                            {
                                                continue;
                                            }
                                            // The test is case-insensitive and runs on the full
                                            // path, so a name like "Old Mobile Broadband.lnk" also
                                            // matches.
                                            if (s.ToUpperInvariant().Contains("MOBILE BROADBAND.LNK"))
                                            {
                                                // A failed delete, such as on a read-only or in-use
                                                // file, is logged and the scan continues with the
                                                // next file.
                                                try
                                                {
                                                    LMBCHelper.Wantracelog.LogEntry("Removing: " + s);
                                                    File.Delete(s);
                                                }
                                                catch (Exception e)
                                                {
                                                    LMBCHelper.Wantracelog.LogEntry("Unable to delete: " + s);
                                                    LMBCHelper.Wantracelog.LogEntry("Exception: " + e.Message);
                                                }
                                            }
                                        }
                                    }
                                    catch (System.UnauthorizedAccessException)
                                    {
                                        // Cannot access this folder - just ignore and move along.
                                    }
                                }
                            }
                            catch (System.UnauthorizedAccessException)
                            {
                                // Cannot access this folder - just ignore and move along.
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return the path where AC was installed - or empty if not!
        /// </summary>
        /// <returns></returns>
        private static String ACInstallPath()
        {
            String MethodName = "ACInstallPath";

            Wantracelog.LogEntry(MethodName + ": Entered");

            String acPath = "";

            try
            {
                // Gives "" when the value is missing and null when the key is missing. A
                // non-string value makes the cast throw, which is logged and leaves acPath as "".
                acPath = (String)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Evritra\\Access Connections\\Install", "Path", "");
            }

            catch (Exception e) {
                Wantracelog.LogEntry(MethodName + ": ***EXCEPTION: " + e.Message);
            }

            Wantracelog.LogEntry(MethodName + ": Exited, acPath = " + acPath);

            return acPath;

        }


    }
}
