/*
 * Runs the built helper programs as separate mono processes inside a temporary folder of their
 * own, and checks what they leave behind: files, install-log lines and registry values. The
 * registry here is Mono's file-based one, so the tests write and read keys directly as values.xml
 * files through KeyFile, SetReg and GetReg. The constructor makes the folders and the registry
 * values the programs read. Run starts a program with environment variables that point every
 * lookup into the folder, and Dispose deletes the folder with everything the runs created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Wananc.Tests
{
    /// <summary>
    /// The three helper programs, each started as its README start command does (mono X.exe args,
    /// MONO_IOMAP=all) in a temporary folder with its own HOME (HKCU, Desktop) and
    /// MONO_REGISTRY_PATH (HKLM). Mono reports the kernel's version, so these take the
    /// not-Windows-7 branches.
    /// </summary>
    public class HelperProgramsTests : IDisposable
    {
        private static readonly string Bin = Path.GetDirectoryName(typeof(HelperProgramsTests).Assembly.Location);
        private const string MbcKey = @"SOFTWARE\Evritra\MobileBroadbandConnect";
        private const string OptionsKey = MbcKey + @"\Options";
        /// <summary>
        /// Each instance gets a new GUID, and xUnit creates one instance per test, so no two tests
        /// share a folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "helpers-" + Guid.NewGuid().ToString("N"));
        private string Home { get { return Path.Combine(dir, "home"); } }
        private string Shortcut { get { return Path.Combine(Home, "Desktop", "Mobile Broadband.lnk"); } }
        /// <summary>
        /// The install log is expected in a folder literally named "C:" inside dir, which is the
        /// working directory Run gives each program.
        /// </summary>
        private string InstallLog { get { return Path.Combine(dir, "C:", "SWTOOLS", "LMBC_Install.log"); } }

        public HelperProgramsTests()
        {
            Directory.CreateDirectory(Path.Combine(Home, "Desktop"));
            Directory.CreateDirectory(Path.GetDirectoryName(InstallLog));
            // The install folder is the build output, where DetwanHw.exe and the card stand-in are.
            SetReg(false, MbcKey, "Path", Bin + "/");
            // Where WanXmlDecryptor puts its copy of wanancsp.dat (set by Windows for every user).
            SetReg(true, @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Local AppData", dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // Mono's registry: one folder per key (lower case), its values in values.xml.
        private string KeyFile(bool user, string key)
        {
            // HKCU lives under HOME/.mono/registry/CurrentUser, matching the HOME that Run sets,
            // and HKLM lives under dir/hklm/LocalMachine, matching its MONO_REGISTRY_PATH. A key
            // path is lower-cased and its backslashes become slashes, so each part of the key is
            // one folder.
            string root = user ? Path.Combine(Home, ".mono", "registry", "CurrentUser") : Path.Combine(dir, "hklm", "LocalMachine");
            return Path.Combine(root, key.ToLowerInvariant().Replace('\\', '/'), "values.xml");
        }

        private void SetReg(bool user, string key, string name, object value)
        {
            string file = KeyFile(user, key);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The whole values.xml is rewritten with only this one value, replacing any values
            // already saved under the key. An int is tagged as int; anything else is tagged as
            // string.
            new XElement("values", new XElement("value", new XAttribute("name", name),
                new XAttribute("type", value is int ? "int" : "string"), value)).Save(file);
        }

        private string GetReg(bool user, string key, string name)
        {
            string file = KeyFile(user, key);
            // Returns null when either the key file or the named value is missing, so an unset
            // value can be told apart from an empty one.
            return File.Exists(file) ? XDocument.Load(file).Root.Elements("value")
                .Where(v => (string)v.Attribute("name") == name).Select(v => v.Value).FirstOrDefault() : null;
        }

        private int Run(string exe, params string[] args)
        {
            // The exe path is quoted, but the arguments are joined with plain spaces and no
            // quoting.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = dir,
            };
            // Each variable points one lookup into dir: HOME for the user registry and Desktop,
            // MONO_REGISTRY_PATH for HKLM, USERPROFILE for a profile under dir/Users, and
            // WANCOM_PROFILE_LOG for the file the card library writes created profiles to.
            psi.EnvironmentVariables["HOME"] = Home;
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "hklm");
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["USERPROFILE"] = Path.Combine(dir, "Users", "alice");
            psi.EnvironmentVariables["WANCOM_PROFILE_LOG"] = Path.Combine(dir, "profiles.log");
            using (Process p = Process.Start(psi))
            {
                // The wait has no timeout, so a program that hangs also hangs the test.
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void CreateWin7WanProfile_CreatesTheProvidersProfileOrABlankOneForNoMatch()
        {
            // One run with a known code and one with an unknown code. The log must hold the
            // provider's profile for the first run and a blank non-GSM "Other provider" profile
            // for the second, in that order.
            Run("CreateWin7WanProfile.exe", "/CreateDefaultWANProfile", "310990");
            Run("CreateWin7WanProfile.exe", "/CreateDefaultWANProfile", "99999");

            Assert.Equal(new[]
            {
                "profile=Bluebird Mobile gsm=1 mccmnc=310990 apn=internet.bluebird.example user=guest password=(set)",
                "profile=Other provider gsm=0 mccmnc=99999 apn= user= password=",
            }, File.ReadAllLines(Path.Combine(dir, "profiles.log")));
        }

        [Fact]
        public void LMBCHelper_UninstallSweepsTheShortcutFromEveryProfile()
        {
            // Two matching shortcuts in different profiles, one inside a subfolder of Desktop,
            // plus a differently named .lnk that has to survive the uninstall.
            string alice = Path.Combine(dir, "Users", "alice", "Desktop", "Mobile Broadband.lnk");
            string bob = Path.Combine(dir, "Users", "bob", "Desktop", "Work", "Mobile Broadband.lnk");
            string other = Path.Combine(dir, "Users", "bob", "Desktop", "Other.lnk");
            foreach (string f in new[] { alice, bob, other })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(f));
                File.WriteAllText(f, "");
            }

            // -install leaves existing shortcuts in place. -uninstall then deletes every Mobile
            // Broadband.lnk under the profiles, subfolders included, and writes to the install
            // log.
            Run("LMBCHelper.exe", "-install");
            Assert.True(File.Exists(alice) && File.Exists(bob));

            Run("LMBCHelper.exe", "-uninstall");
            Assert.False(File.Exists(alice) || File.Exists(bob));
            Assert.True(File.Exists(other));
            Assert.Contains("Running XP/Vista uninstall tasks", File.ReadAllText(InstallLog));
        }

        [Fact]
        public void UserShortcutCreator_FirstRunMakesTheShortcutAndKeepsDetwanHwsCarrier()
        {
            // A first run makes a desktop shortcut to wananc.exe in the install folder set by the
            // constructor, records DesktopCarrierID 101 and LastInstallDate, and with -log writes
            // to the install log.
            Run("UserShortcutCreator.exe", "-log");

            Assert.Contains("TargetPath=" + Bin + "/wananc.exe", File.ReadAllText(Shortcut));
            Assert.Equal("101", GetReg(true, OptionsKey, "DesktopCarrierID"));
            Assert.NotNull(GetReg(true, OptionsKey, "LastInstallDate"));
            Assert.Contains("Saving shortcut", File.ReadAllText(InstallLog));
        }

        [Fact]
        public void UserShortcutCreator_DoesNothingMoreOnceTheInstallIsRecorded()
        {
            // The first run records the install. The second run finds that record and does not
            // make the shortcut again, even though it was deleted.
            Run("UserShortcutCreator.exe");
            File.Delete(Shortcut);

            Run("UserShortcutCreator.exe");
            Assert.False(File.Exists(Shortcut));
        }

        [Fact]
        public void UserShortcutCreator_RemoveDeletesTheUsersKeyAndShortcut()
        {
            // -r deletes the shortcut and removes the whole product key folder from the user
            // registry, not only its Options subkey.
            SetReg(true, OptionsKey, "DesktopCarrierID", 101);
            File.WriteAllText(Shortcut, "");

            Run("UserShortcutCreator.exe", "-r");

            Assert.False(File.Exists(Shortcut));
            Assert.False(Directory.Exists(Path.GetDirectoryName(KeyFile(true, MbcKey))));
        }
    }
}
