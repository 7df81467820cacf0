using System;
using Microsoft.Win32;
using System.Windows;
using DetectWanInterface;
using DetectWanIntUtils;

using Evritra.MobileBroadband.Logging;

using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Interop;
using System.Media;
using System.Linq;
using System.Windows.Controls;
using Evritra.TVT.Core.Logging;
using System.Globalization;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private const int WM_PAINT = 0x000F;
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVNODESCHANGED = 0x0007;
        private const int WM_USER = 0x0400;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_CLOSE = 0x0010;
        private const int WM_USER_ARG1 = 0x0400 + 5;
        private const int WM_DWMCOMPOSITIONCHANGED = 0x0031E;
        /// <summary>
        /// Compared ignoring case, so "/c" is accepted as well.
        /// </summary>
        private const string MccmncSpecifier = @"/C";
        private const int MinimumMccmncLength = 5;

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking every dispatcher exception as handled keeps the application running. Nothing
            // is logged at this point.
            e.Handled = true;
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                WanConfiguration.HardwareId = WanHardwareAbstraction.RetrieveHardwareId();
                // When the hardware id detect utility doesn't know the hardware, it reports one of
                // the general hardware ids; fall back to a default carrier for each of them.
                if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.GeneralFiHsUsb)
                {
                    WanConfiguration.CommandLineCarrier = DetectWanInterface.WanCarrierId.Sprint;
                }
                else if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.GeneralFiUsb)
                {
                    WanConfiguration.CommandLineCarrier = DetectWanInterface.WanCarrierId.GcfDocomo;
                }

                // The general-hardware default carrier is set before the arguments are read, so a
                // /C carrier id replaces it.
                if (e != null)
                {
                    if (ProcessExecutionCommands(e.Args))
                    {
                        if (e.Args.Length > 0)
                        {
                            if (!ProcessCommandLineArgs(e.Args))
                            {
                                CLog.writeError("ProcessCommandLineArgs returned error",
                                    HokusaiLogInfo.MethodName());
                            }
                        }
                    }
                    else
                    {
                        CLog.writeError("ProcessExecutionCommands returned error",
                            HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        private static bool ProcessCarrier(string carrier)
        {
            bool carrierFound = false;
            try
            {
                if (!String.IsNullOrEmpty(carrier))
                {
                    // An MCC is three digits and an MNC two or three, so an mccmnc is at least 5
                    // characters long. Anything shorter is treated as a carrier id, e.g. "0x1A" is
                    // read as hex 26 and "12" as decimal 12.
                    if (carrier.Length < MinimumMccmncLength)
                    {
                        // A short value is a carrier id rather than an mccmnc. The same carrier option
                        // may ship on more than one device, so the carrier id is applied on the
                        // hardware id level using the hardware abstraction data.
                        WanConfiguration.HardwareId = WanHardwareAbstraction.RetrieveHardwareId();
                        // On hardware without CDMA support a carrier id is ignored, yet
                        // carrierFound is still set to true.
                        if (WanConfiguration.DoesHardwareSupportCdma)
                        {
                            // A carrier id containing an X is given in hexadecimal.
                            if (carrier.ToUpperInvariant().Contains("X"))
                            {
                                // Any value containing an X takes the hex path, but the digits
                                // must still form a valid hex number. On a parse failure the
                                // exception skips carrierFound, so the method returns false.
                                WanConfiguration.CommandLineCarrier = (DetectWanInterface.WanCarrierId)Convert.ToInt32(carrier, 16);
                            }
                            else
                            {
                                WanConfiguration.CommandLineCarrier = (DetectWanInterface.WanCarrierId)Convert.ToInt32(carrier, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else
                    {
                        // Values of 5 characters or more are stored as an mccmnc after
                        // PadMncWithZero. The carrier id is left unchanged.
                        WanConfiguration.CommandLineMccmnc = WanConfiguration.PadMncWithZero(carrier);
                    }
                    carrierFound = true;
                }
                else
                {
                    // carrier is null or an empty string
                    CLog.writeError("carrier is null or empty",
                            HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return carrierFound;
        }

        private static IntPtr GetMainWindowHandle(Process[] AppProcessInfo)
        {
            IntPtr mainWindowHandle = IntPtr.Zero;
            try
            {
                if (AppProcessInfo != null)
                {
                    for (int i = 0; i < AppProcessInfo.Length; i++)
                    {
                        if (AppProcessInfo[i].MainWindowHandle != IntPtr.Zero)
                        {
                            mainWindowHandle = AppProcessInfo[i].MainWindowHandle;
                            break;
                        }
                    }
                }
                else
                {
                    CLog.writeError("AppProcessInfo is null",
                        HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return mainWindowHandle;
        }

        // Finds the already-running instance of this program and sends it a command so that it can interpret
        // the user's attempt to execute this program.
        private static bool HandleSecondInstance(string[] commandLineArgs, Process[] AppProcessInfo)
        {
            bool continueWithExecution = true;
            try
            {
                if (AppProcessInfo != null)
                {
                    // This is the first process in the list with a non-zero main window handle,
                    // which may be this process itself. It is IntPtr.Zero if none has a window
                    // yet.
                    IntPtr mainWindowHandle = GetMainWindowHandle(AppProcessInfo);
                    if (commandLineArgs != null && commandLineArgs.Length > 0)
                    {
                        // Arguments are checked independently and in order, so "focus close" posts
                        // both messages. Unrecognised arguments post nothing, but this instance
                        // still shuts down.
                        foreach (string cmd in commandLineArgs)
                        {
                            if (cmd != null)
                            {
                                // Show the window and set focus
                                if (cmd.Equals("focus", StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    if (!NativeMethods.PostMessage(
                                        mainWindowHandle,
                                        (uint)WM_SETFOCUS,
                                        (IntPtr)0,
                                        (IntPtr)0))
                                    {
                                        CLog.writeError("Post Message Failed: Message = WM_SETFOCUS, GetLastError = " +
                                            HokusaiLogInfo.LastW32Error(),
                                            HokusaiLogInfo.MethodName());
                                    }
                                }

                                // Close the application
                                if (cmd.Equals("close", StringComparison.OrdinalIgnoreCase) == true ||
                                    cmd.Equals("x", StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    if (!NativeMethods.PostMessage(
                                        mainWindowHandle,
                                        (uint)WM_CLOSE,
                                        (IntPtr)0,
                                        (IntPtr)0))
                                    {
                                        CLog.writeError("Post Message Failed: Message = WM_CLOSE, GetLastError = " +
                                            HokusaiLogInfo.LastW32Error(),
                                            HokusaiLogInfo.MethodName());
                                    }
                                }
                            }
                        }
                    }
                    // No arguments, bring existing app to the foreground
                    else
                    {
                        if (!NativeMethods.PostMessage(
                            mainWindowHandle,
                            (uint)WM_SETFOCUS,
                            (IntPtr)0,
                            (IntPtr)0))
                        {
                            CLog.writeError("Post Message Failed: Message = WM_SETFOCUS, GetLastError = " +
                                HokusaiLogInfo.LastW32Error(),
                                HokusaiLogInfo.MethodName());
                        }
                    }
                    // No matter what, we don't want to launch another instance
                    Application.Current.Shutdown();
                    continueWithExecution = false;
                }
                else
                {
                    CLog.writeError("AppProcessInfo is null",
                        HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return continueWithExecution;
        }

        // Checks for another instance of this application and, if one is running,
        // passes the command line arguments on to it.
        // Returns true if the check could be carried out.
        private static bool ProcessExecutionCommands(string[] commandLineArgs)
        {
            bool continueWithExecution = true;
            bool success = false;
            try
            {
                int applicationInstanceCount = 0;
                // Processes are matched by name only, so the list also holds copies running in
                // other user sessions.
                Process[] AppProcessInfo = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                if (AppProcessInfo != null)
                {
                    // find out if there's already an instance running.
                    if (AppProcessInfo.Length > 1)
                    {
                        // We have multiple processes with the same process name, so only count those in the same session.
                        Process curr = Process.GetCurrentProcess();
                        for (int i = 0; i < AppProcessInfo.Length; i++)
                        {
                            if (AppProcessInfo[i].SessionId == curr.SessionId)
                            {
                                applicationInstanceCount++;
                            }
                        }
                    }

                    // If the Application is already running, then handle the second instance appropriately
                    if (applicationInstanceCount > 1)
                    {
                        continueWithExecution = HandleSecondInstance(commandLineArgs, AppProcessInfo);
                    }

                    // If other processes with the same name exist, shut this instance down
                    // so that we don't have multiple processes running.
                    if (continueWithExecution && AppProcessInfo.Length > 1)
                    {
                        Application.Current.Shutdown();
                    }
                    success = true;
                }
                else
                {
                    CLog.writeError("AppProcessInfo is null (could not find current process in list)",
                        HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            // Success reports only that the check ran, not whether execution should continue.
            // App_Startup still parses the arguments after Shutdown has been requested.
            return success;
        }

        private static bool ProcessCarrierCommandLineArgs(string[] commandLineArgs)
        {
            bool carrierCommandLineSpecified = false;
            try
            {
                string cmd = @"";
                if (commandLineArgs != null && commandLineArgs.Length > 0)
                {
                    // A null first argument throws here. The catch below then returns false.
                    cmd = commandLineArgs[0].ToString();
                    // Only the first argument is checked for /C. Any other first argument, such as
                    // "focus", leaves the result false and App_Startup logs an error.
                    if (cmd.Equals(MccmncSpecifier, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        if (commandLineArgs.Length > 1)
                        {
                            carrierCommandLineSpecified = ProcessCarrier(commandLineArgs[1]);
                        }
                        else
                        {
                            // User needs to specify MCCMNC
                            CLog.writeError("User specified /c parameter, but did not specify carrier ID (or mccmnc)",
                                       HokusaiLogInfo.MethodName());
                        }
                    }
                }
                else // There were no command line arguments specified, which means there is no carrier ID.  This can still be a valid scenario,
                // carrierCommandLineSpecified is therefore set to true
                {
                    // No arguments is a valid case with no carrier requested, so it counts as
                    // success.
                    carrierCommandLineSpecified = true;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return carrierCommandLineSpecified;
        }

        // Returns true if the carrier configuration requested on the command line was accepted.
        private static bool ProcessCommandLineArgs(string[] commandLineArgs)
        {
            bool configurationRequestSuccessful = false;
            try
            {
                #region Process /c for mccmnc specifications
                configurationRequestSuccessful = ProcessCarrierCommandLineArgs(commandLineArgs);
                #endregion Process /c for mccmnc specifications
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return configurationRequestSuccessful;
        }
    }
}
