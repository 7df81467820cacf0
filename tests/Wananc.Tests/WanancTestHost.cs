using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DetectWanInterface;

namespace Wananc.Tests
{
    /// <summary>
    /// Runs wananc.exe's windows in the test process: all of them on one STA thread (Mono's
    /// WinForms serves one UI thread a process), with the card stand-in set up per test.
    /// </summary>
    static class WanancTestHost
    {
        [DllImport("libwancom.so")]
        static extern void WancomStandInReset();

        static readonly BlockingCollection<Action> s_work = new BlockingCollection<Action>();

        static WanancTestHost()
        {
            Thread ui = new Thread(() => { foreach (Action work in s_work.GetConsumingEnumerable()) work(); });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
        }

        /// <summary>Runs the checks on the UI thread and rethrows what they throw.</summary>
        public static void OnUiThread(ThreadStart checks)
        {
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                s_work.Add(() => { try { checks(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.WaitOne();
            }
            if (error != null) throw new Exception("on the UI thread", error);
        }

        /// <summary>Sets the card stand-in's starting state (WANCOM_* name, value pairs; the
        /// others back to their defaults) and starts a fresh card.</summary>
        public static void Card(params string[] settings)
        {
            foreach (string name in new[] { "WANCOM_HWID", "WANCOM_GSM", "WANCOM_RADIO", "WANCOM_SIM",
                                            "WANCOM_MCCMNC", "WANCOM_CARRIER", "WANCOM_ACTIVATED", "WANCOM_APN",
                                            "WANCOM_SIGNAL" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }
            for (int i = 0; i + 1 < settings.Length; i += 2)
            {
                Environment.SetEnvironmentVariable(settings[i], settings[i + 1]);
            }
            WancomStandInReset();
        }

        /// <summary>Pumps the window's messages until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            return condition();
        }

        /// <summary>Makes MainForm as Program.Main makes it for `wananc.exe /signup`, shows it and
        /// waits for its device start-up (setup, if given, runs before it is shown, as Program.Main's
        /// command line does). Call on the UI thread; close the form when done.</summary>
        public static MainForm StartMainForm(Action<MainForm> setup = null)
        {
            // The program's folder, where wanancsp.dat and wanancimgres.dll are (the test runner's
            // own folder is elsewhere).
            typeof(DetectWanIntUtils.DetectWanCommon).GetField("m_strExeDir", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, System.IO.Path.GetDirectoryName(typeof(MainForm).Assembly.Location));
            ResourceManager images = new ResourceManager("Wanancimgres", Assembly.LoadFrom("wanancimgres.dll"));
            MainForm form = new MainForm(new DetectWanIF(), images);
            form.SignupOnly = true;
            if (setup != null) setup(form);
            form.Show();
            Pump(() => form.SysInitializationCompleted);
            return form;
        }

        /// <summary>Clicks the named control as a user does (a link's first link).</summary>
        public static void Click(Control form, string name)
        {
            Control c = form.Controls.Find(name, true)[0];
            LinkLabel link = c as LinkLabel;
            string method = (link != null) ? "OnLinkClicked" : "OnClick";
            object args = (link != null) ? (object)new LinkLabelLinkClickedEventArgs(link.Links[0]) : EventArgs.Empty;
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new[] { args });
        }

        /// <summary>Runs the trigger and answers the first window of type T it opens (a modal dialog or
        /// message box, now or from a later timer tick): the answer reads it and closes it.</summary>
        public static void Answer<T>(Action trigger, Action<T> answer) where T : Form
        {
            var before = new System.Collections.Generic.List<Form>();
            foreach (Form f in Application.OpenForms) before.Add(f);
            bool answered = false;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 100;
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f is T && f.Visible && !before.Contains(f) && !answered)
                        {
                            answered = true;
                            timer.Stop();
                            answer((T)f);
                            break;
                        }
                    }
                };
                timer.Start();
                trigger();
                Pump(() => answered, 15);
            }
            if (!answered) throw new Exception("no " + typeof(T).Name + " opened");
        }

        /// <summary>The text of the named control, or null while it is hidden.</summary>
        public static string Shown(Control form, string name)
        {
            Control c = form.Controls.Find(name, true)[0];
            return c.Visible ? c.Text : null;
        }
    }
}
