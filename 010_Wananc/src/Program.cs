/*
 * Starts the Windows Forms user interface. It sets the working directory to the executable's
 * folder and loads the image resources. If AmIAlive.Running reports the instance mutex, it stops,
 * first bringing the earlier window forward unless the plugin mutex is also reported. When the
 * registry enables debugging, it opens a trace log, then builds MainForm and sets its flags from
 * the registry and the first one or two command-line arguments. It runs the message loop and
 * closes the trace log when the form exits.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Windows.Forms;

using DetectWanInterface;
using DetectWanIntUtils;

namespace Wananc
{
	/// <summary>
	/// Starting point for the Login/Signup/CreateAccount user interface.
    /// </summary>
	static class Program
	{              
        /// <summary>
        /// Builds one line such as "args = a b " from the non-null arguments, or "args = null", and
        /// writes it to the trace log; any exception is caught and ignored so logging cannot stop
        /// startup.
        /// </summary>
        private static void LogArgs(string[] args)
        {
            try
            {
                String s = "args = ";
                if (args != null)
                {
                    foreach (String arg in args)
                    {
                        if (arg != null)
                        {
                            s = s + arg + " ";
                        }
                    }
                }
                else
                {
                    s = s + "null";
                }
                Wantracelog.LogEntry(s);
            }
            catch
            {}
        }

		/// <summary>
		/// Application entry point.
        /// </summary>
        [STAThread]
		static void Main(string[] args)
		{
            String sInstMutex = "EvritraMobileBroadbandConnectionManager";
            String sPluginMutex = "EvritraMobileBroadbandPluginRunning";

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			Guid g;
			g = new Guid( 0xDDCC13F7, 0xC7B2, 0x40B9, 0xBC, 0xC7, 0xCC, 0x86, 0xED, 0x15, 0x94, 0xCF);

            // Go to local dir
            String sLoc;
            sLoc = DetectWanCommon.GetExecutableDir();
            // The relative name "wanancimgres.dll" given to Assembly.LoadFrom below is resolved
            // against the current directory, so this must come first.
            Directory.SetCurrentDirectory(sLoc);

			DetectWanInterface.DetectWanIF o_Wan;

			o_Wan = new DetectWanInterface.DetectWanIF();

            System.Resources.ResourceManager rmImages;
            rmImages = new System.Resources.ResourceManager("Wanancimgres", Assembly.LoadFrom("wanancimgres.dll"));

            String strCommancArgs = "";

            String strCarrierHex = "";
            // A true result for the instance mutex ends startup before any logging or form
            // creation.
            Boolean isContinuing = AmIAlive.Running(sInstMutex, true);
            Boolean isLiteRunning;
            if (isContinuing == true)
            {
                isLiteRunning = AmIAlive.Running(sPluginMutex, true);
                if (!isLiteRunning)
                {
                    ProcessUtils.SetFocusToPreviousInstance(StringResAccess.GetString("AppTitleLong"));
                }
                return;
            }

            // Override logging from registry
            if (DetectWanInterface.DetectWanIF.REG_IsDebugEnabled() == true)
            {
                String s_LogMyDocuments;

                // An empty desktop path falls back to a fixed public documents folder chosen by OS
                // major version: below 6 uses the all-users layout, 6 and above the Users\Public
                // one.
                s_LogMyDocuments = Wananc_common.GetUserDesktopPath();
                if (s_LogMyDocuments.Length < 1)
                {
                    OperatingSystem os = Environment.OSVersion;

                    // WinXP
                    if (os.Version.Major < 6)
                    {
                        Wantracelog.InitTraceLog( "C:\\Documents and Settings\\All Users\\Documents\\wanancui.log" );
                    }
                    else
                    {
                       Wantracelog.InitTraceLog( "c:\\Users\\Public\\Documents\\wanancui.log" );
                    }
                }
                else
                {
                    String url;
                    url = s_LogMyDocuments + "\\wanancui.log";
                    Wantracelog.InitTraceLog( url );
                }
            }
            // Written whether or not InitTraceLog ran above, because debug logging may be off in
            // the registry.
            Wantracelog.LogEntry("MAIN - logging started?");

            // The form is created before the arguments are parsed because the flags below are set
            // on it and must be in place before Application.Run shows it.
            MainForm m_main_form = new MainForm( o_Wan, rmImages );

            Wantracelog.LogEntry("MAIN - 1");

            LogArgs(args);

            // Command line parameters: /signup, /c <carrier>
            if (args.Length > 0)
            {
                // Only the first argument is treated as a switch; the second is read only for
                // "/c".
                strCommancArgs = (String)args.GetValue(0);
            }

            // Stays false unless REG_IsACInstalled returns true; its version and upgrade outputs
            // are not used here.
            m_main_form.ACIsInstalled = false;

            String strAcVersion;
            String strAcUpgrade;
            if (DetectWanInterface.RegistryAccess.REG_IsACInstalled(out strAcVersion, out strAcUpgrade) == true)
            {
                m_main_form.ACIsInstalled = true;
            }

            // Both sides are upper-cased, so "/signup", "/SIGNUP" and "/SignUp" all match.
            if (strCommancArgs.ToUpper() == "/signup".ToUpper())
            {
                m_main_form.SignupOnly = true;
            }
            else if (strCommancArgs.ToUpper() == "/C".ToUpper() && args.Length > 1) 
            {
				strCarrierHex = (String)args.GetValue(1);

				// Example: "/c 0x1A" has 4 characters and takes the numeric carrier path; "/c
				// 310410" has 6 and is passed to PadMNCWithZero as an MCC/MNC.
				if (strCarrierHex.Length < 5)  // Must have at least 5 characters to be MCCMNC
				{
					WanHardwareId whid = WanHardwareId.WHW_UNKNOWN;
					
					Wananc_common.WanGetHwID(o_Wan, out whid);
					
					// 3 Carries - and only these specific QC modules
					if ((whid == WanHardwareId.WHW_WP7502_QC8200) || (whid == WanHardwareId.WHW_WP7502_QC6085)
					 || (whid == WanHardwareId.WHW_WP7501_QC8280))
					{
						// Any "x" selects base 16, so Convert.ToInt32("0x1A", 16) gives 26;
						// otherwise "26" is read as decimal 26. Text that is not a number throws
						// here, and nothing in Main catches it.
						if (strCarrierHex.ToLower().Contains("x") == true)
						{
							// Has hex digit -> convert assume hex
							m_main_form.CommandLineCarrier = (CARRIER_ID)System.Convert.ToInt32(strCarrierHex, 16);
						}
						else
						{
							m_main_form.CommandLineCarrier = (CARRIER_ID)System.Convert.ToInt32(strCarrierHex);
						}
					}
				}
				else
				{
					m_main_form.CommandLineMccMnc = Wananc_common.PadMNCWithZero(strCarrierHex);
				}
            }
            Wantracelog.LogEntry("MAIN - after is installed?");
            // Blocks until the main form closes; CloseTraceLog runs only after that.
            Application.Run(m_main_form);
            Wantracelog.CloseTraceLog();
		}		
    }
}
