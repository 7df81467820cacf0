/*
 * Gathers constants under readable names, and most repeat values found in DWIConstants, such as
 * 512, 80, 129 and 5.6. Being const, they are compiled into every caller, so a change means
 * rebuilding those callers.
 */
namespace DetectWanInterface
{
	public sealed class WanInterfaceConstants
	{
        // program name constants
        public const string Win7WanAppName = @"CreateWin7WanProfile.exe";

        public const int LargeBuffer = 512;
        public const int SmallBuffer = 80;
        public const double MinACVersion = 5.6;

        public const string QCTrayCreateWanProfile = @"/CreateDefaultWANProfile";
        public const string QCTrayName = @"QcTray.exe";

        //registry strings
        public const string RegKeyApplicationPath = @"SOFTWARE\Evritra\MobileBroadbandConnect";
        public const string RegWanKey = @"SOFTWARE\Evritra\ActivateWan";
        public const string RegWanValueHWId = @"HardwareID";
        public const string Startup = @"/startup";
        public const string Signup = @"/signup";
        public const string MccSpecifier = @"/c";
        public const int ServiceProviderMaxNameSize = 129;
        public const string RegWanValuePath = @"Path";

        public const string ApplicationName = @"Wananc.exe";
        public const string RegValuePath = @"Path";

        /// <summary>
        /// The private constructor and the sealed modifier mean no instance or subclass can be
        /// made. Members are reached only through the type name.
        /// </summary>
        private WanInterfaceConstants() {}
	}
}
