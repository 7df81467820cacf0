/*
 * Tests the WPF program's classes that load without WPF: the string table, the hardware id lookup,
 * the language and region settings, and the provider data file. Each change a test makes is paired
 * with an undo action, whether it is a registry value, an environment variable, a temp folder or a
 * private static field. Dispose runs these actions newest first, and xUnit disposes the class
 * instance after each test. Set captures an HKCU value's old contents, so its undo either restores
 * that value or deletes it when it did not exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DetectWanInterface;
using DetectWanIntUtils;
using Evritra.MobileBroadband;
using Microsoft.Win32;
using Xunit;

namespace Wananc.Tests
{
    // 005's table of the WPF program, not the library's Wananc.StringResAccess.
    using StringResAccess = Evritra.MobileBroadband.Strings.StringResAccess;

    /// <summary>
    /// The WPF program's (008, 005) classes that load without WPF. WanConfiguration does not load
    /// under Mono (its MainWindow is a WPF Window1), nor does what calls it, such as
    /// ServiceProviderXmlData.Load.
    /// </summary>
    public class EvritraMobileBroadbandTests : IDisposable
    {
        /// <summary>
        /// The tests write HardwareID and RegionInfo under this key, and the code under test reads
        /// it before other sources.
        /// </summary>
        private const string Testanc = @"Software\Evritra\MobileBroadbandConnect\Testanc";
        /// <summary>
        /// Folder of the test assembly, used as the program's folder so that wanancsp.dat is found
        /// next to it.
        /// </summary>
        private static readonly string Bin = Path.GetDirectoryName(typeof(EvritraMobileBroadbandTests).Assembly.Location);
        private readonly List<Action> undo = new List<Action>();

        [DllImport("libwancom.so")]
        private static extern void WancomStandInReset();

        public void Dispose()
        {
            // Reversed so that later changes are undone first. When the same value is set twice,
            // as HardwareID is, the second undo restores the first test value and the first undo
            // then restores the original.
            undo.Reverse();
            undo.ForEach(a => a());
        }

        /// <summary>Sets an HKCU value for this test; Dispose puts back what was there.</summary>
        private void Set(string key, string name, object value)
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
            {
                // Null means the value did not exist, so its undo deletes it instead of writing
                // null.
                object old = k.GetValue(name);
                undo.Add(() =>
                {
                    using (RegistryKey u = Registry.CurrentUser.CreateSubKey(key))
                    {
                        if (old == null) u.DeleteValue(name, false); else u.SetValue(name, old);
                    }
                });
                k.SetValue(name, value);
            }
        }

        [Fact]
        public void StringsComeFromTheProgramsTableInEnglishForAnyLanguage()
        {
            // Initialising for fr-FR succeeds, yet the lookup still returns the English text.
            Assert.True(StringResAccess.InitResourceLanguageSupport("fr-FR"));
            Assert.Equal("The PIN is incorrect. Try again.", StringResAccess.GetString("IDS_INCORRECT_PIN"));
        }

        [Fact]
        public void HardwareIdComesFromTheSimulatorKeyElseFromTheCard()
        {
            Set(Testanc, "HardwareID", (int)WanHardwareId.QUALCOMM_QDL901F);
            Assert.Equal(WanHardwareId.QUALCOMM_QDL901F, WanHardwareAbstraction.RetrieveHardwareId());

            // With -1 in the key, RetrieveHardwareId falls back to the card. After
            // WancomStandInReset the card takes its id from WANCOM_HWID.
            Set(Testanc, "HardwareID", -1);
            Environment.SetEnvironmentVariable("WANCOM_HWID", "118");
            WancomStandInReset();
            // Clears the variable and resets again, so the next test's card starts with its
            // default id.
            undo.Add(() => { Environment.SetEnvironmentVariable("WANCOM_HWID", null); WancomStandInReset(); });
            Assert.Equal(WanHardwareId.INTEL_EM7345, WanHardwareAbstraction.RetrieveHardwareId());
        }

        [Fact]
        public void LanguageAndRegionSettingsAreReadFromTheRegistry()
        {
            Set(@"Software\Evritra\MobileBroadbandConnect\Options", "CultureInfo", "de-DE");
            // de-DE is cut to its language part, de.
            Assert.Equal("de", new WanGlobalization().ParentCulture);
            Set(@"Software\Evritra\MobileBroadbandConnect\Options", "CultureInfo", "PT-BR");
            // PT-BR is not cut but returned whole, in lower case.
            Assert.Equal("pt-br", new WanGlobalization().ParentCulture);

            Set(Testanc, "RegionInfo", "GB");
            Assert.Equal("GB", WanGlobalization.GetUsersRegion());
        }

        /// <summary>
        /// ServiceProviderXmlData reads wanancsp.dat through WanXmlDecryptor and drops a provider
        /// whose serviceName key the string table lacks; its "Unknown" one is the default result.
        /// </summary>
        [Fact]
        public void EveryProviderInTheDataFileIsNamedFromTheStringTable()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            undo.Add(() => Directory.Delete(dir, true));
            // Local AppData is pointed at a fresh folder, which the undo deletes along with its
            // contents.
            Set(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Local AppData", dir);
            // The program's folder: under the test runner the executable is the runner.
            FieldInfo exeDir = typeof(DetectWanCommon).GetField("m_strExeDir", BindingFlags.NonPublic | BindingFlags.Static);
            // The field is private and static, so it is set by reflection; the undo clears it
            // again.
            exeDir.SetValue(null, Bin);
            undo.Add(() => exeDir.SetValue(null, ""));

            var decryptor = new WanXmlDecryptor();
            var data = new DataSet();
            // The file is read through the decryptor's reader into a DataSet, and the reader is
            // closed before the table is used.
            data.ReadXml(decryptor.GetXmlTextReaderDecryptor("wanancsp.dat"));
            decryptor.CloseXmlTextReader();

            Assert.True(StringResAccess.InitResourceLanguageSupport("en"));
            // Each carrierInfo row's serviceName is a string-table key. The asserts require more
            // than one name, no empty name, and one that reads Unknown.
            List<string> names = data.Tables["carrierInfo"].Rows.Cast<DataRow>()
                .Select(r => StringResAccess.GetString(r["serviceName"].ToString())).ToList();
            Assert.True(names.Count > 1);
            Assert.DoesNotContain(names, string.IsNullOrEmpty);
            Assert.Contains("Unknown", names);
        }
    }
}
