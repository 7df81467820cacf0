/*
 * Drives the main window the way a user would, mostly through its Connect tab. Each test runs
 * inside OnUiThread, sets how the card behaves with Card(...), opens the window, then clicks
 * buttons and links and reads back labels, list rows, the signal indicator and registry settings
 * through DetectWanIF. Controls are looked up by name with Controls.Find(name, true)[0], so a
 * renamed control fails with an index error rather than a null. A click that raises a dialog or
 * message box goes through Answer, which gets the click and a callback that works the new form.
 * Tests that change the card, preferences or registry put them back in finally blocks, so a failed
 * assertion does not carry settings into later tests.
 */
using System.Reflection;
using System.Windows.Forms;
using DetectWanInterface;
using Xunit;
using static Wananc.Tests.WanancTestHost;

namespace Wananc.Tests
{
    /// <summary>
    /// wananc.exe's Connect tab: the main window started on the card stand-in, its Connect tab opened
    /// and used as a user does.
    /// </summary>
    public class ConnectTests
    {
        /// <summary>Starts the main window and opens its Connect tab once the card's state shows.</summary>
        static MainForm OpenConnectTab(string expectedStatus = "Not connected")
        {
            // Index 1 is the Connect tab. The wait holds until the status label reads the expected
            // text, and on timeout the assertion message is the label's actual text, which shows
            // what state the window reached instead.
            MainForm form = StartMainForm();
            ((TabControl)form.Controls.Find("tabMain", true)[0]).SelectedIndex = 1;
            Assert.True(Pump(() => Shown(form, "lblConnectedStatus") == expectedStatus, 10), Shown(form, "lblConnectedStatus"));
            return form;
        }

        /// <summary>The value of a row of the connection list, or null while the row is not shown.</summary>
        static string Row(Control form, string tag)
        {
            // Rows are matched by their Tag rather than their position, and the value is read from
            // the third column. Returning null when no row has the tag lets a test prove that a
            // row was removed from the list, not just blanked.
            foreach (ListViewItem item in ((ListView)form.Controls.Find("listWanInfo", true)[0]).Items)
            {
                if ((string)item.Tag == tag) return item.SubItems[2].Text;
            }
            return null;
        }

        static SignalStrengthIndicator Signal(Control form)
        {
            return (SignalStrengthIndicator)form.Controls.Find("signalStrength", true)[0];
        }

        static string MessageText(Form box)
        {
            // The box reaches the callback typed only as Form, so its text is read by reflection
            // from the private instance field msgbox_text. If that field is not found, GetField
            // returns null and GetValue throws NullReferenceException.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        static void ConnectAndWait(MainForm form, string expectedStatus)
        {
            // The same button both connects and disconnects, so the expected status is what tells
            // which way a given call goes.
            Click(form, "btnConDiscon");
            Assert.True(Pump(() => Shown(form, "lblConnectedStatus") == expectedStatus, 10), Shown(form, "lblConnectedStatus"));
        }

        [Fact]
        public void ConnectShowsTheConnectionAndDisconnectEndsIt()
        {
            OnUiThread(() =>
            {
                // Card() with no settings gives the default card, whose coverage, network name and
                // 80 percent signal are what the first three asserts expect.
                Card();
                using (MainForm form = OpenConnectTab())
                {
                    Assert.Equal("HSPA", Row(form, "Coverage"));
                    Assert.Equal("Simulated Network 310990", Row(form, "NetworkName"));
                    Assert.Equal(80, Signal(form).PercentSignalStrength);

                    // Once connected, the provider row appears. TxRx and ConnectTime start at
                    // their zero texts and are polled until the running connection has moved both.
                    ConnectAndWait(form, "Connected");
                    Assert.True(Signal(form).Connected);
                    Assert.Equal("Bluebird Mobile", Row(form, "ServiceProvider"));
                    Assert.True(Pump(() => Row(form, "TxRx") != "0 / 0" && Row(form, "ConnectTime") != "00:00:00", 5));

                    ConnectAndWait(form, "Not connected");
                    Assert.False(Signal(form).Connected);
                    // Null means the ConnectTime row has been taken out of the list after
                    // disconnecting.
                    Assert.Null(Row(form, "ConnectTime"));
                    form.Close();
                }
            });
        }

        [Fact]
        public void ConnectionPropertiesAreSavedAndUsedByTheNextConnect()
        {
            OnUiThread(() =>
            {
                try
                {
                    // The network takes only custom.apn: the provider's APN is refused.
                    Card("WANCOM_APN", "custom.apn");
                    using (MainForm form = OpenConnectTab())
                    {
                        // This first connect uses the provider's APN, which the card is set to
                        // refuse, so the status stays Not connected.
                        ConnectAndWait(form, "Not connected");
                        // Choosing custom settings, typing the APN and pressing OK writes both
                        // choices to the registry. The next two lines read them back through
                        // DetectWanIF, before any connect uses them.
                        Answer<gsmConnectProperties>(() => Click(form, "linkModifyProperties"), dialog =>
                        {
                            ((RadioButton)dialog.Controls.Find("rbCustomSettings", true)[0]).Checked = true;
                            dialog.Controls.Find("txtAPN", true)[0].Text = "custom.apn";
                            ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
                        });
                        Assert.True(DetectWanIF.REG_GetUseCustomSettings());
                        Assert.Equal("custom.apn", DetectWanIF.REG_GetGsmAPN());
                        // This second connect now succeeds, which shows that Connect sends the
                        // saved custom APN.
                        ConnectAndWait(form, "Connected");
                        form.Close();
                    }

                    // With WANCOM_GSM set to 0 the card is not GSM, and the same link then opens
                    // the CDMA properties dialog instead of the GSM one.
                    Card("WANCOM_GSM", "0");
                    using (MainForm form = OpenConnectTab())
                    {
                        Answer<cdmaConnectProperties>(() => Click(form, "linkModifyProperties"), dialog =>
                        {
                            ((ComboBox)dialog.Controls.Find("listRoaming", true)[0]).SelectedIndex = 1;
                            ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
                        });
                        // Roaming list index 1 is stored as WC_ROAM_INTL_OK, so this ties the
                        // list's order to the enum values.
                        Assert.Equal((int)WC_RoamingState.WC_ROAM_INTL_OK, DetectWanIF.REG_GetRoaming());
                        form.Close();
                    }
                }
                finally
                {
                    // These registry values outlive the test, so they are reset even when an
                    // assertion fails. Otherwise later tests would connect with custom.apn or a
                    // changed roaming choice.
                    DetectWanIF.REG_SetUseCustomSettings(false);
                    DetectWanIF.REG_SetGsmAPN("");
                    DetectWanIF.REG_SetRoaming(0);
                    Card();
                }
            });
        }

        [Fact]
        public void StatusDetailsShowTheCardAndTheConnection()
        {
            OnUiThread(() =>
            {
                Card();
                using (MainForm form = OpenConnectTab())
                {
                    ConnectAndWait(form, "Connected");
                    string details = "";
                    // Each dialog row is joined into a "label value" line, so the checks below
                    // match substrings and do not depend on row order.
                    Answer<FormStatusDetails>(() => Click(form, "linkStatusDetails"), dialog =>
                    {
                        foreach (ListViewItem item in ((ListView)dialog.Controls.Find("listDetails", true)[0]).Items)
                        {
                            details += item.Text + " " + item.SubItems[1].Text + "\n";
                        }
                        dialog.Close();
                    });
                    Assert.Contains("IMEI: 359999000000017", details);
                    Assert.Contains("Network: Simulated Network 310990", details);
                    Assert.Contains("KB received", details);
                    form.Close();
                }
            });
        }

        [Fact]
        public void ConnectMinimizesToTheTrayWhenPreferredAndDisconnectBringsTheWindowBack()
        {
            OnUiThread(() =>
            {
                PreferencesRegistryAccess preferences = new PreferencesRegistryAccess();
                // The preference is written before the window starts. The finally clears it again
                // because it is stored outside the test and would change every later connect.
                try
                {
                    preferences.AfterConnectMinToSysTrayInsteadOfTaskbar = true;
                    Card();
                    using (MainForm form = OpenConnectTab())
                    {
                        // The tray icon is private, so it is read by reflection from m_NotifyIcon.
                        NotifyIcon tray = (NotifyIcon)typeof(MainForm).GetField("m_NotifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        Click(form, "btnConDiscon");
                        // With the preference on, connecting hides the window and shows the tray
                        // icon, whose text carries the new status.
                        Assert.True(Pump(() => !form.Visible, 5));
                        Assert.True(tray.Visible);
                        Assert.Equal("Mobile Broadband Connect - Connected", tray.Text);

                        // The window is shown again so its button can be clicked. After
                        // disconnecting, the tray icon is hidden and its text follows the Not
                        // connected status.
                        form.Show();
                        ConnectAndWait(form, "Not connected");
                        Assert.False(tray.Visible);
                        Assert.Equal("Mobile Broadband Connect - Not connected", tray.Text);
                        form.Close();
                    }
                }
                finally
                {
                    preferences.AfterConnectMinToSysTrayInsteadOfTaskbar = false;
                }
            });
        }

        [Fact]
        public void NotSignedUpWithTheCarriersSignupServiceEndsTheConnection()
        {
            OnUiThread(() =>
            {
                try
                {
                    // A non-GSM card with WANCOM_CARRIER set to 5 makes connect raise a message
                    // box instead of leaving the connection up.
                    Card("WANCOM_GSM", "0", "WANCOM_CARRIER", "5");
                    using (MainForm form = OpenConnectTab())
                    {
                        string message = null;
                        // The box appears during the click. Its text is kept and the box is
                        // closed, after which the form must fall back to Not connected.
                        Answer<Form>(() => Click(form, "btnConDiscon"), box => { message = MessageText(box); box.Close(); });
                        Assert.StartsWith("You are not signed up", message);
                        Assert.True(Pump(() => Shown(form, "lblConnectedStatus") == "Not connected", 5));
                        WC_ConnectionState state;
                        // The card itself is asked too, which proves the connection was ended and
                        // not only that the label changed.
                        new DetectWanIF().DWIFWcGetConnectState(out state);
                        Assert.Equal(WC_ConnectionState.NotConnected, state);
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
        public void RadioOffAndNoCoverageShowOnTheConnectTab()
        {
            OnUiThread(() =>
            {
                try
                {
                    // With the radio off, opening the tab raises a message box, so the tab switch
                    // itself is the action given to Answer. OpenConnectTab cannot be used here
                    // because it waits for Not connected.
                    Card("WANCOM_RADIO", "off");
                    using (MainForm form = StartMainForm())
                    {
                        string message = null;
                        Answer<Form>(() => ((TabControl)form.Controls.Find("tabMain", true)[0]).SelectedIndex = 1,
                                     box => { message = MessageText(box); box.Close(); });
                        Assert.Equal("The wireless radio is switched off. Turn on the wireless switch of your computer.", message);
                        Assert.Equal("Radio off", Shown(form, "lblConnectedStatus"));
                        Assert.False(((VistaButtonTest.VistaButton)form.Controls.Find("btnConDiscon", true)[0]).ButtonEnabled);
                        form.Close();
                    }

                    // Zero signal shows as 0 percent but still leaves the button enabled: the
                    // connect is tried and ends at Not connected.
                    Card("WANCOM_SIGNAL", "0");
                    using (MainForm form = OpenConnectTab())
                    {
                        Assert.Equal(0, Signal(form).PercentSignalStrength);
                        ConnectAndWait(form, "Not connected");
                        Assert.True(((VistaButtonTest.VistaButton)form.Controls.Find("btnConDiscon", true)[0]).ButtonEnabled);
                        form.Close();
                    }
                }
                finally
                {
                    Card();
                }
            });
        }
    }
}
