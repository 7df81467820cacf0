/*
 * Drives the main window through sign-up, activation and SIM PIN scenarios on the single UI thread
 * that WanancTestHost provides. Each test sets the card with Card, starts MainForm with
 * StartMainForm, and acts on named controls through Find, Type and Click. It then checks what
 * Shown reports or what the card itself now returns. A finally block calls Card() with no
 * arguments, so the next test starts from the default card. Modal dialogs block the code that
 * opens them, so AnswerEach starts a WinForms timer before the trigger runs. The dialogs are
 * answered from that timer's ticks, which keep running inside the dialog's own message loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BelnoBex;
using DetectWanInterface;
using VistaButtonTest;
using Xunit;
using static Wananc.Tests.WanancTestHost;

namespace Wananc.Tests
{
    /// <summary>
    /// wananc.exe's sign-up, activation and SIM PIN jobs: the main window started on the card stand-in
    /// and used as a user does; its modal dialogs answered from a timer on the UI thread.
    /// </summary>
    public class SignupAndSimTests
    {
        /// <summary>
        /// Searches the whole tree under parent, because searchAllChildren is true, and takes the
        /// first match. A missing name throws IndexOutOfRangeException and a control of another
        /// type throws InvalidCastException, so a renamed control fails the test at once.
        /// </summary>
        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Sets Text directly instead of sending keys. Setting Text raises TextChanged, and the
        /// support-panel test relies on this when it reads whether OK became enabled after typing.
        /// </summary>
        static void Type(Control dialog, string box, string text)
        {
            Find<TextBox>(dialog, box).Text = text;
        }

        /// <summary>Runs the trigger and answers each opening of a T dialog in turn (the same dialog
        /// may open again); a dialog beyond the answers is closed and fails the test.</summary>
        internal static void AnswerEach<T>(Action trigger, params Action<T>[] answers) where T : Form
        {
            // Answers are used in order, one per opening, and an empty queue is also part of the
            // stop condition of the final Pump.
            var queue = new Queue<Action<T>>(answers);
            // Forms already open, such as the main window, are recorded first, so only windows
            // that appear after this call are answered. This matters when T is Form itself.
            var before = Application.OpenForms.Cast<Form>().ToList();
            T open = null;
            int hidden = 0, answered = -1;   // how often the dialog closed; at which count it was answered
            bool busy = false;
            Exception error = null;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Takes a visible instance of T that was not open before the call; windows of
                    // other types are ignored.
                    T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && !before.Contains(x));
                    // busy blocks re-entry: an answer that calls Pump, or clicks a button that
                    // opens another modal loop, lets this timer tick again while the answer is
                    // still running.
                    if (busy || f == null) return;
                    // One dialog object can open several times, so hidden counts its closings.
                    // Take a dialog that opens twice: on its first opening hidden is 0 and
                    // answered becomes 0. After it hides, hidden is 1. Its second opening then
                    // differs from answered and gets the next answer. The handler is attached once
                    // per instance.
                    if (f != open) { open = f; f.VisibleChanged += (o, a) => { if (!((Form)o).Visible) hidden++; }; }
                    if (answered == hidden) return;   // this opening is answered and still closing
                    answered = hidden;
                    busy = true;
                    // With the queue empty, an extra opening runs an answer that throws and names
                    // the dialog's title.
                    try { (queue.Count > 0 ? queue.Dequeue() : d => { throw new Exception("unexpected " + d.Text); })(f); }
                    catch (Exception ex) { error = error ?? ex; f.Close(); }
                    busy = false;
                };
                timer.Start();
                trigger();
                // Waits up to 20 seconds until every answer is used and the last answered dialog
                // is no longer visible, so the asserts that follow see the state after it closed.
                Pump(() => queue.Count == 0 && (open == null || !open.Visible), 20);
            }
            // A failure raised inside an answer surfaces here, wrapped, after the timer has been
            // disposed.
            if (error != null) throw new Exception("answering " + typeof(T).Name, error);
            // Fails when the trigger opened fewer dialogs than there were answers.
            Assert.Empty(queue);
        }

        /// <summary>
        /// Checks three things: a SIM with no known provider leaves the list at its prompt, a
        /// preset provider that differs from the SIM's shows an error until it is changed, and
        /// sign-up switches the firmware image before activation.
        /// </summary>
        [Fact]
        public void SignupShowsThePresetProviderItsSimMismatchAndOpensActivationAfterTheFirmwareSwitch()
        {
            OnUiThread(() =>
            {
                try
                {
                    // No provider for the SIM: nothing is chosen and sign-up stays off.
                    Card("WANCOM_MCCMNC", "505990");
                    using (MainForm form = StartMainForm())
                    {
                        Assert.Equal("Please select", Find<wanCombo>(form, "wanComboProviders").SelectedItem);
                        Assert.False(Find<VistaButton>(form, "btnSignup").ButtonEnabled);
                        form.Close();
                    }

                    // A Gobi Coral card with Bluebird's SIM, Rheinfunk preset by /c 262990.
                    Card("WANCOM_HWID", "108");
                    // setup runs before Show, so the preset provider is in place before the device
                    // start-up reads it.
                    using (MainForm form = StartMainForm(f => f.CommandLineMccMnc = "262990"))
                    {
                        Assert.Equal("Rheinfunk Mobil", Shown(form, "lblCarrier"));
                        Assert.NotNull(Shown(form, "wanError1"));
                        Assert.False(Find<VistaButton>(form, "btnSignup").ButtonEnabled);

                        // linkChange reveals the region and provider lists. Setting ItemIndex
                        // selects an item as the user would, and choosing the SIM's provider
                        // clears the mismatch error.
                        Click(form, "linkChange");
                        wanCombo region = Find<wanCombo>(form, "wanComboRegion");
                        wanCombo providers = Find<wanCombo>(form, "wanComboProviders");
                        region.ItemIndex = region.GetIndexFromTag("US");
                        providers.ItemIndex = providers.GetIndexFromName("Bluebird Mobile");
                        Assert.Null(Shown(form, "wanError1"));
                        Assert.Contains("Mobile broadband from Bluebird Mobile", Shown(form, "lblWelcome"));

                        // Bluebird needs firmware image 0: loaded (behind the progress dialog) before activation.
                        Click(form, "btnSignup");
                        // The switch runs behind a progress dialog, so the test waits up to 5
                        // seconds for the activation panel before it asks the card which image is
                        // loaded.
                        Assert.True(Pump(() => Find<Control>(form, "panelActivate").Visible, 5));
                        Assert.Equal(0, Wananc_common.GetCurrentFirmwareImage());
                        form.Close();
                    }
                }
                finally
                {
                    Card();
                }
            });
        }

        /// <summary>
        /// A card that is not yet activated lists its hardware rows, and finishing activation
        /// leaves the card itself reporting WC_ACTIVATED.
        /// </summary>
        [Fact]
        public void ActivationListsTheCardAndFinishActivationProvisionsItOverTheAir()
        {
            OnUiThread(() =>
            {
                try
                {
                    Card("WANCOM_GSM", "0", "WANCOM_ACTIVATED", "0");   // Northwind's CDMA card
                    using (MainForm form = StartMainForm())
                    {
                        Click(form, "btnSignup");
                        Control activate = Find<Control>(form, "panelActivate");
                        Assert.True(Pump(() => activate.Visible, 5));
                        ListView hw = Find<ListView>(activate, "listHWInfo");
                        // Rows are identified by their Tag, in display order; index 4 is the
                        // activation row.
                        Assert.Equal(new[] { "ESN", "HWID", "DRIVERVER", "FWVER", "ACTIVATION" }, hw.Items.Cast<ListViewItem>().Select(i => (string)i.Tag));
                        Assert.Equal("Not activated", hw.Items[4].SubItems[1].Text);
                        Assert.Single(activate.Controls.OfType<SignupMethodsControl>());
                        Assert.Equal("Activate on the web", Shown(activate, "linkActivateWebPage"));

                        string state = null;
                        // The progress dialog opens modally from the click. Its answer pumps until
                        // button1 reads Close, reads the final state text, then clicks to close
                        // it.
                        AnswerEach<ActivationProgressDialog>(() => Click(activate, "btnFinishActivation"), d =>
                        {
                            Pump(() => Find<Button>(d, "button1").Text == "Close", 5);
                            state = Find<RichTextBox>(d, "lblState").Text;
                            Click(d, "button1");
                        });
                        Assert.Equal("Activation is complete.", state);
                        WC_ActivationState activation;
                        // The card is queried directly, so the result is checked beyond what the
                        // dialog displayed.
                        Wananc_common.GetWanActivationState(new DetectWanIF(), out activation);
                        Assert.Equal(WC_ActivationState.WC_ACTIVATED, activation);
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
        public void CarrierButtonOpensThePagesOrProgramTheProviderDataNames()
        {
            OnUiThread(() =>
            {
                try
                {
                    // Alpina: a web page; Dalradex: its activation program, off while it is not installed.
                    foreach (string[] card in new[] { new[] { "WANCOM_MCCMNC", "228990", "WANCOM_CARRIER", "201" },
                                                      new[] { "WANCOM_GSM", "0", "WANCOM_CARRIER", "5" } })
                    {
                        Card(card);
                        using (MainForm form = StartMainForm())
                        {
                            Click(form, "btnSignup");
                            Button carrier = Find<Button>(form, "btnLaunchCarrierOTA");
                            Assert.True(Pump(() => carrier.Visible, 5));
                            // card[3] is the WANCOM_CARRIER value, and it selects both the
                            // expected caption and whether the button is enabled.
                            Assert.Equal(card[3] == "201" ? "Activate online" : "Start activation", carrier.Text);
                            Assert.Equal(card[3] == "201", carrier.Enabled);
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
        public void SimAskingForItsPinOpensWithTheRightOneAfterAWrongOne()
        {
            OnUiThread(() =>
            {
                try
                {
                    // The PIN dialog opens during StartMainForm itself, so the start-up is the
                    // trigger, and form is set only after both dialogs have been answered.
                    Card("WANCOM_SIM", "pin");
                    var seen = new List<string>();
                    MainForm form = null;
                    // The first opening has OK disabled and gets a wrong PIN; the same dialog then
                    // reopens with one fewer attempt and an error message, and gets 1234.
                    AnswerEach<PINRequestForm>(() => form = StartMainForm(),
                        d => { seen.Add(Shown(d, "lblRetry") + ", OK " + Find<Button>(d, "buttonOK").Enabled); Type(d, "txtPin", "1111"); Click(d, "buttonOK"); },
                        d => { seen.Add(Shown(d, "lblRetry") + ", " + Shown(d, "labelErrorMessage")); Type(d, "txtPin", "1234"); Click(d, "buttonOK"); });
                    using (form)
                    {
                        Assert.Equal(new[] { "Attempts left: 3, OK False", "Attempts left: 2, The PIN is not valid." }, seen);
                        Assert.Contains("Mobile broadband from Bluebird Mobile", Shown(form, "lblWelcome"));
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
        public void EricssonModuleWhoseSimWaitsForItsPinIsAskedForItAtStart()
        {
            OnUiThread(() =>
            {
                // The module is driven outside the form: it turns the SIM PIN on before start-up
                // and off again in finally, each time between Initialize and Release, so later
                // tests get a SIM without a PIN.
                ErGsmif2 module = new ErGsmif2();
                try
                {
                    Card("WANCOM_HWID", "110");
                    module.Initialize();
                    module.EnableSimPin("1234");
                    module.Release((int)enumReleaseFlags.INIT_DEVICE);
                    string retry = null;
                    MainForm form = null;
                    AnswerEach<PINRequestForm>(() => form = StartMainForm(),
                        d => { retry = Shown(d, "lblRetry"); Type(d, "txtPin", "1234"); Click(d, "buttonOK"); });
                    using (form)
                    {
                        Assert.Equal("Attempts left: 3", retry);
                        // The sign-up button is visible only once the PIN has been accepted.
                        Assert.NotNull(Shown(form, "btnSignup"));
                        form.Close();
                    }
                }
                finally
                {
                    module.Initialize();
                    module.DisableSimPin("1234");
                    module.Release((int)enumReleaseFlags.INIT_DEVICE);
                    Card();
                }
            });
        }

        [Fact]
        public void ThreeWrongPinsBlockTheSimWhichThenAsksForItsPuk()
        {
            OnUiThread(() =>
            {
                try
                {
                    Card("WANCOM_SIM", "pin");
                    Action<PINRequestForm> wrong = d => { Type(d, "txtPin", "1111"); Click(d, "buttonOK"); };
                    MainForm form = null;
                    // Three wrong PINs use up the three attempts; the type argument is inferred
                    // from wrong.
                    AnswerEach(() => form = StartMainForm(), wrong, wrong, wrong);
                    using (form)
                    {
                        Assert.Equal("The SIM card is blocked.", Shown(form, "lblMessage1"));
                        form.Close();
                    }

                    string retry = null;
                    // On the next start the blocked SIM opens PinChangeForm for its unblock code:
                    // first a wrong code, then one the card accepts, each time with the new PIN
                    // typed twice.
                    AnswerEach<PinChangeForm>(() => form = StartMainForm(),
                        d => { Type(d, "txtUnblockPin", "11111111"); Type(d, "txtNewPin", "5678"); Type(d, "txtVerifyPin", "5678"); Click(d, "buttonOK"); },
                        d => { retry = Shown(d, "lblRetry"); Type(d, "txtUnblockPin", "12345678"); Type(d, "txtNewPin", "5678"); Type(d, "txtVerifyPin", "5678"); Click(d, "buttonOK"); });
                    using (form)
                    {
                        // Read on the second opening, after one wrong code.
                        Assert.Equal("Attempts left: 9", retry);
                        Assert.Contains("Mobile broadband from Bluebird Mobile", Shown(form, "lblWelcome"));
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
        public void SupportPanelTurnsTheSimPinOnChangesItAndTurnsItOff()
        {
            OnUiThread(() =>
            {
                try
                {
                    Card();
                    using (MainForm form = StartMainForm())
                    {
                        DetectWanIF card = new DetectWanIF();
                        // Index 2 selects the tab that holds panelSupport, which becomes visible
                        // only after the change is processed.
                        Find<TabControl>(form, "tabMain").SelectedIndex = 2;
                        Assert.True(Pump(() => Find<Control>(form, "panelSupport").Visible, 5));
                        Action link = () => Click(Find<Control>(form, "panelSupport"), "linkChangeSimSecurity");
                        // okWhenEmpty starts true, so the assert that it is false also proves the
                        // answer ran.
                        bool okWhenEmpty = true, okWithPin = false;
                        AnswerEach<PinChangeForm>(link, d =>
                        {
                            Find<RadioButton>(d, "Enableradiobtn").Checked = true;
                            okWhenEmpty = Find<Button>(d, "buttonOK").Enabled;
                            Type(d, "txtUnblockPin", "1234");
                            okWithPin = Find<Button>(d, "buttonOK").Enabled;
                            Click(d, "buttonOK");
                        });
                        Assert.False(okWhenEmpty);
                        Assert.True(okWithPin);
                        Assert.Equal(1, Wananc_common.IsSIMPinEnabled(card));

                        // Changes the PIN from 1234 to 5678; the current PIN goes in txtUnblockPin
                        // and the new one in both remaining boxes.
                        AnswerEach<PinChangeForm>(link, d => { Type(d, "txtUnblockPin", "1234"); Type(d, "txtNewPin", "5678"); Type(d, "txtVerifyPin", "5678"); Click(d, "buttonOK"); });

                        string retry = null;
                        Action<PinChangeForm, string> disable = (d, pin) => { Find<RadioButton>(d, "Disableradiobtn").Checked = true; Type(d, "txtUnblockPin", pin); Click(d, "buttonOK"); };
                        // Turning the PIN off with the old 1234 fails and reopens the dialog with
                        // 2 attempts left; the current 5678 then succeeds.
                        AnswerEach<PinChangeForm>(link, d => disable(d, "1234"), d => { retry = Shown(d, "lblRetry"); disable(d, "5678"); });
                        Assert.Equal("Attempts left: 2", retry);
                        Assert.Equal(0, Wananc_common.IsSIMPinEnabled(card));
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
