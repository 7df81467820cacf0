// Stand-in for DetwanHw.exe, the carrier-detection program that UserShortcutCreator (009) starts
// from the install folder and whose exit code it stores as DesktopCarrierID. It finds the card
// through the project's own DetectWanIF (on the card stand-in wancom) and exits with the carrier
// id of that card, the way wananc.exe works it out: a GSM card's SIM MCC/MNC looked up in
// wanancsp.dat, a CDMA card's id read from the card. 0 (unknown) when no card answers.
using DetectWanInterface;
using Wananc;

namespace DetwanHw
{
    static class Program
    {
        static int Main(string[] args)
        {
            CARRIER_ID carrierId = CARRIER_ID.WAN_CARRIER_UNKNOWN;
            DetectWanIF wanInterface = new DetectWanIF();

            try
            {
                if (wanInterface.InitializeAPI() &&
                    wanInterface.DWIFWcInitialize(false) == WanReturnCode.Success)
                {
                    int isGsm;
                    wanInterface.DWIFWcIsGSM(out isGsm);
                    if (isGsm == 1)
                    {
                        int mccMnc;
                        wanInterface.DWIFWcGetSIMInfo(out mccMnc);
                        carrierId = new SPxmlData("en").GetCarrierID(mccMnc);
                    }
                    else
                    {
                        wanInterface.DWIFWcGetCDMACarrierID(out carrierId);
                    }
                    // 1: keep the radio on, as DetectWanIF itself releases.
                    wanInterface.DWIFWcRelease(1, 0);
                }
            }
            catch (System.Exception)
            {
                // No card driver answers (wancom.dll missing): no card found.
            }
            return (int)carrierId;
        }
    }
}
