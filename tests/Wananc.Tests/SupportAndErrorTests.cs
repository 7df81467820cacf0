/*
 * Checks the Support tab's texts and tasks, the error texts and links the main window shows for
 * card states, and a separate run of wananc.exe that writes a trace log. The in-process tests use
 * the same host as the sign-up tests: Card sets the card, StartMainForm starts the window, and
 * Answer or AnswerEach replies to its dialogs. Registry values under Testanc change what the card
 * reports at start-up. Finally blocks put the card, those registry values and the desktop folder
 * back as they were.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DetectWanInterface;
using Microsoft.Win32;
using Xunit;
using static Wananc.Tests.SignupAndSimTests;
using static Wananc.Tests.WanancTestHost;

namespace Wananc.Tests
{
    /// <summary>
    /// wananc.exe's Support tab, the ErrorPanel over the main window for each state of the card, and
    /// the trace log that the registry's DebugLog turns on.
    /// </summary>
    public class SupportAndErrorTests
    {
        /// <summary>
        /// Key under HKEY_CURRENT_USER whose ReadyState and InitializeDelay values change the
        /// card's start-up in the test below.
        /// </summary>
        private const string Testanc = @"SOFTWARE\Evritra\MobileBroadbandConnect\Testanc";

        /// <summary>
        /// Reads the PRL version from the card's properties, so the network-parameter update can be
        /// seen to take effect.
        /// </summary>
        static int PrlVersion()
        {
            WC_CARD_INFO info;
            new DetectWanIF().DWIFWcGetWanProperties(out info);
            return info.nPRLVersion;
        }

        [Fact]
        public void SupportPanelShowsTheProvidersSupportAndRunsItsTasks()
        {
            OnUiThread(() =>
            {
                try
                {
                    Card("WANCOM_GSM", "0");   // Northwind's CDMA card: its network parameters come over the air
                    using (MainForm form = StartMainForm())
                    {
                        Find<TabControl>(form, "tabMain").SelectedIndex = 2;
                        Control support = Find<Control>(form, "panelSupport");
                        Assert.True(Pump(() => support.Visible, 5));
                        Assert.Equal("Northwind Wireless support: 555-0199, http://www.example.com/support", Shown(support, "lblVendorSupportRichText"));
                        Assert.Equal("http://www.example.com/evritra/support", Shown(support, "linkEvritraSupport"));
                        Assert.Equal("Version: 3.0.0.0", Shown(support, "lblVersion"));
                        Assert.Equal("Mobile Broadband Connect", Shown(support, "lblAppName"));

                        string title = null;
                        // Answer takes the first FormStatusDetails that opens; the answer reads
                        // its title and closes it.
                        Answer<FormStatusDetails>(() => Click(support, "linkStatusDetails"), d => { title = d.Text; d.Close(); });
                        Assert.Equal("Status details", title);

                        int prl = PrlVersion();
                        // The update opens two windows, matched as any Form. The first is a
                        // confirmation, and setting its DialogResult closes it as Yes. The second
                        // is a result box whose text is read from its private msgbox_text field
                        // before it is closed.
                        AnswerEach<Form>(() => Click(support, "linkUpdateNwParam"),
                            box => box.DialogResult = DialogResult.Yes,
                            box => { title = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box); box.Close(); });
                        Assert.Equal("The network parameters were updated.", title);
                        // One update raises the PRL version by exactly one.
                        Assert.Equal(prl + 1, PrlVersion());
                        form.Close();
                    }
                }
                finally
                {
                    Card();
                }
            });
        }

        [Fact]
        public void ErrorPanelShowsEachCardStateWithItsLinkOrButton()
        {
            OnUiThread(() =>
            {
                try
                {
                    // Each row holds the variable, its value, the expected lblMessage1, the
                    // expected lnkAction text (null means hidden) and the expected end of
                    // welcomeText.
                    foreach (string[] state in new[] {
                        new[] { "WANCOM_RADIO", "hwoff", "The wireless radio is switched off. Turn on the wireless switch of your computer.", null, "Please wait..." },
                        new[] { "WANCOM_SIM", "absent", "No SIM card is inserted, or it is faulty.", "How to insert a SIM card",
                                 "Please wait..." + Environment.NewLine + Environment.NewLine + "No SIM card is inserted, or it is faulty." } })
                    {
                        Card(state[0], state[1]);
                        using (MainForm form = StartMainForm())
                        {
                            Assert.Equal(state[2], Shown(form, "lblMessage1"));
                            Assert.Equal(state[3], Shown(form, "lnkAction"));
                            // EndsWith allows other text at the start; for the missing SIM, the
                            // message follows Please wait... after two line breaks.
                            Assert.EndsWith(state[4], Shown(form, "welcomeText"));
                            form.Close();
                        }
                    }
                }
                finally
                {
                    Card();
                }
            });
        }

        [Fact]
        public void AnotherManagersCardKeepsDontShowAgainAndARetryingCardIsPolledUntilReady()
        {
            OnUiThread(() =>
            {
                try
                {
                    Card();
                    // WC_NOT_IN_CONTROL makes the card report that another connection manager
                    // holds it.
                    Registry.CurrentUser.CreateSubKey(Testanc).SetValue("ReadyState", (int)WanReturnCode.WC_NOT_IN_CONTROL);
                    using (MainForm form = StartMainForm())
                    {
                        Assert.Equal("Another connection manager is using the mobile broadband card.", Shown(form, "lblMessage1"));
                        // Ticking the box and pressing OK stores the do-not-show setting, which is
                        // read back here and reset in finally.
                        Find<CheckBox>(form, "cbNoShow").Checked = true;
                        Click(form, "btnOK");
                        Assert.Equal(1, DetectWanIF.REG_GetDoNotDisplay3rdPartyCMErrors());
                        form.Close();
                    }

                    Registry.CurrentUser.CreateSubKey(Testanc).SetValue("ReadyState", (int)WanReturnCode.WC_RETRY);
                    using (MainForm form = StartMainForm())
                    {
                        Assert.Equal("The mobile broadband card is starting. Please wait...", Shown(form, "lblMessage1"));
                        // The Connect tab, opened while the card starts, refreshes during the slow
                        // start-up that follows and can connect once it has ended.
                        Find<TabControl>(form, "tabMain").SelectedIndex = 1;
                        // Pumps for one second so the Connect tab refreshes while the card is
                        // still retrying.
                        Pump(() => false, 1);
                        Find<TabControl>(form, "tabMain").SelectedIndex = 0;
                        // The delay is set before ReadyState is removed, so the card becomes ready
                        // only through a slow start-up that the form keeps polling. The 12-second
                        // wait below covers it.
                        Registry.CurrentUser.CreateSubKey(Testanc).SetValue("InitializeDelay", 2500);
                        Registry.CurrentUser.CreateSubKey(Testanc).DeleteValue("ReadyState");
                        // ?? turns the null from a hidden label into an empty string.
                        Assert.True(Pump(() => (Shown(form, "lblWelcome") ?? "").Contains("Mobile broadband from Bluebird Mobile"), 12));
                        Assert.Null(Shown(form, "lblMessage1"));
                        Assert.True(Pump(() => Find<VistaButtonTest.VistaButton>(form, "btnConDiscon").ButtonEnabled, 3));
                        form.Close();
                    }
                }
                finally
                {
                    // Deletes without throwing on a missing value, so cleanup works whether or not
                    // the test got that far.
                    Registry.CurrentUser.CreateSubKey(Testanc).DeleteValue("ReadyState", false);
                    Registry.CurrentUser.CreateSubKey(Testanc).DeleteValue("InitializeDelay", false);
                    DetectWanIF.REG_SetDoNotDisplay3rdPartyCMErrors(false);
                }
            });
        }

        [Fact]
        public void DebugLogInTheRegistryWritesTheTraceLogOnTheDesktopWhereAStartWithoutSignupOpensTheConnectTab()
        {
            // A fresh folder under the temp path is made the desktop, so the log is easy to find
            // and is removed afterwards.
            string desktop = Path.Combine(Path.GetTempPath(), "desktop-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(desktop);
            string bin = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
            using (RegistryKey folders = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders"))
            using (RegistryKey options = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Evritra\MobileBroadbandConnect\Options"))
            {
                // The previous Desktop value is kept so it can be restored, or removed if there
                // was none.
                object before = folders.GetValue("Desktop");
                try
                {
                    folders.SetValue("Desktop", desktop);
                    options.SetValue("DebugLog", 1);
                    // Flushes the values to the registry before the child process starts and reads
                    // them.
                    folders.Flush();
                    options.Flush();
                    // wananc.exe runs under mono in its own process, without /signup, so it reads
                    // DebugLog at start-up. MONO_IOMAP=all makes Mono match file paths without
                    // regard to case.
                    var start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "wananc.exe") + "\"") { UseShellExecute = false };
                    start.EnvironmentVariables["MONO_IOMAP"] = "all";
                    string log = Path.Combine(desktop, "wanancui.log");
                    using (Process p = Process.Start(start))
                    {
                        // Without /signup, the activated card's window opens on the Connect tab, whose
                        // panel loads when shown.
                        Func<bool> written = () => File.Exists(log) && File.ReadAllText(log).Contains("MainForm Constructor Exited") &&
                                                   File.ReadAllText(log).Contains("panelConnect_Load: Entered");
                        // Polls for up to 10 seconds and stops early if the process exits; a
                        // process still running is killed because its window would stay open.
                        DateTime end = DateTime.Now.AddSeconds(10);
                        while (!written() && !p.HasExited && DateTime.Now < end) System.Threading.Thread.Sleep(100);
                        if (!p.HasExited) p.Kill();
                        Assert.True(written());
                    }
                }
                finally
                {
                    if (before != null) folders.SetValue("Desktop", before); else folders.DeleteValue("Desktop", false);
                    options.DeleteValue("DebugLog", false);
                    // Removes the folder and the log inside it.
                    Directory.Delete(desktop, true);
                }
            }
        }
    }
}
