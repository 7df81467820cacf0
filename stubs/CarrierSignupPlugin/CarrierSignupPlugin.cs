// Stand-in for the carrier's sign-up plug-in: the sign-up service of the CDMA carrier
// CARRIER_DALRADEX_WIRELESS. DetectWanIF starts the program named in HKLM under its
// REG_KEY_DALRADEX_PLGIN_PATH, value AppPath (build.sh points it here), and reads its exit code.
// Asked "-postconnect" after a connect, it answers 1: the user is not signed up. Its other
// requests (-forceexpire, the activation launch) have nothing to change here and end with 0.
namespace CarrierSignupPlugin
{
    static class Program
    {
        static int Main(string[] args)
        {
            return (args.Length > 0 && args[0] == "-postconnect") ? 1 : 0;
        }
    }
}
