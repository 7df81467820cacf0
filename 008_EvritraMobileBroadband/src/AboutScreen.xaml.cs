/*
 * Shows an about window. When the window loads, it reads its version and build text from
 * local-machine registry values and takes its title from string resources. Clicking the window
 * closes it. Construction and loading both log any exception instead of passing it on, so a failed
 * step leaves the window open with whatever text was set before the failure.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Interaction logic for AboutScreen.xaml
    /// </summary>
    public sealed partial class AboutScreen : Window
    {
        #region Consts

        const string HKLM = "HKEY_LOCAL_MACHINE";
        const string APP_INST_BUILD_ID = "BuildID";
        const string APP_INST_VERSION = "Version";
        const string APP_INSTALL_BASE_REG_KEY = @"Software\Evritra\Application Name\Install";

        #endregion

        public AboutScreen()
        {
            try
            {
                // Exceptions from InitializeComponent are logged and swallowed, so the window
                // object is still created even if its XAML failed to load.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        
        #region Event handlers

        private void OnAboutScreenLBtnDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Pressing the left mouse button on the window is enough to dismiss it.
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                String buildID = "";
                String version = "";
                // BuildID is built up by appending, so it is cleared first. If only the build ID
                // is found, the text starts with the three-space separator.
                BuildID.Text = "";
                object regInfo = WanRegistryAccess.GetLocalMachineValue(LocalMachineRegistryValue.Version);
                if (regInfo != null)
                {
                    version = (string)regInfo;
                    BuildID.Text += StringResAccess.GetString("IDS_VERSION") + " " + version;
                    // Keeps the first three characters: "5.12.0" gives "5.1". A version shorter
                    // than three characters makes Substring throw; the catch logs it, and the
                    // build ID and AppName are then left unset.
                    AppVersion.Text = version.Substring(0, 3);
                }

                regInfo = WanRegistryAccess.GetLocalMachineValue(LocalMachineRegistryValue.BuildId);
                if (regInfo != null)
                {
                    buildID = (string)regInfo;
                    buildID = buildID.ToUpper();
                    BuildID.Text += "   " + StringResAccess.GetString("IDS_BUILD") + " " + buildID;
                }

                AppName.Text = StringResAccess.GetString("APP_TITLE");
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion
    }
}
