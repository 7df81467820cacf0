using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DetectWanInterface;
using Xunit;

namespace Wananc.Tests
{
    /// <summary>
    /// wananc.exe's start-up: MainForm made as Program.Main makes it, shown, and its device start-up
    /// run against the card stand-in; then what the main window shows.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        [DllImport("libwancom.so")]
        static extern void WancomStandInReset();

        public void Dispose() { Card(null); }

        static void Card(string hwid)
        {
            Environment.SetEnvironmentVariable("WANCOM_HWID", hwid);
            WancomStandInReset();
        }

        /// <summary>Shows the window until its start-up is done; returns the texts of the named
        /// controls that are then visible (null for a hidden one).</summary>
        static string[] StartAndRead(params string[] names)
        {
            // The program's folder, where wanancsp.dat and wanancimgres.dll are (the test runner's
            // own folder is elsewhere).
            typeof(DetectWanIntUtils.DetectWanCommon).GetField("m_strExeDir", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, System.IO.Path.GetDirectoryName(typeof(MainForm).Assembly.Location));
            ResourceManager images = new ResourceManager("Wanancimgres", Assembly.LoadFrom("wanancimgres.dll"));
            string[] texts = new string[names.Length];
            using (MainForm form = new MainForm(new DetectWanIF(), images))
            {
                form.SignupOnly = true;
                form.Show();
                DateTime end = DateTime.Now.AddSeconds(30);
                while (!form.SysInitializationCompleted && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Application.DoEvents();
                for (int i = 0; i < names.Length; i++)
                {
                    Control c = form.Controls.Find(names[i], true)[0];
                    texts[i] = c.Visible ? c.Text : null;
                }
                form.Close();
            }
            return texts;
        }

        /// <summary>Runs the checks on one STA thread, as the program runs its window.</summary>
        static void OnUiThread(ThreadStart checks)
        {
            Exception error = null;
            Thread ui = new Thread(() => { try { checks(); } catch (Exception e) { error = e; } });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            if (error != null) throw new Exception("on the UI thread", error);
        }

        [Fact]
        public void StartupShowsTheSignupPanelOfTheSimsProviderOrTheNoCardError()
        {
            OnUiThread(() =>
            {
                Card(null);
                string[] shown = StartAndRead("lblWelcome", "lblMessage1");
                Assert.Contains("Mobile broadband from Bluebird Mobile", shown[0]);
                Assert.Null(shown[1]);

                Card("0");
                shown = StartAndRead("lblWelcome", "lblMessage1");
                Assert.Null(shown[0]);
                Assert.Equal("No mobile broadband card was found in this computer.", shown[1]);
            });
        }
    }
}
