/*
 * Declares the operations a wireless WAN backend must provide: setup and release, radio and
 * connection control, signal, coverage and card queries, and SIM PIN and PUK handling. Query
 * methods hand their data back through out parameters and return an int status. Their structures
 * and enums come from DetectWanInterface.
 */
namespace BelnoBex
{
    public interface IWWANDotNet
    {      
        int Initialize();

        int Release(int iFlag); 
        int IsReady();
        int Connect(DetectWanInterface.WC_CONNECTION_SETTING wcConnectSetting);
        int Disconnect();
        int GetRadioState (out DetectWanInterface.WanRadioStatus nRadioState);
        int SetRadioState(DetectWanInterface.WanRadioStatus nRadioState);
        int GetSignalStrength(out DetectWanInterface.WC_SIGNAL_INFO wcSignalInfo);
        int GetConnectState (out DetectWanInterface.WC_ConnectionState nConnectState);
        int GetConnectionStatus(out DetectWanInterface.WC_CONNECTION_STATUS wcStatus);
        int GetActivationState(out DetectWanInterface.WC_ActivationState nActivationState);
        /// <summary>
        /// The hardware id is an input that follows the out parameter, unlike the other queries,
        /// which take only out parameters.
        /// </summary>
        int GetWanProperties(out DetectWanInterface.WC_CARD_INFO wcProperty,DetectWanInterface.WanHardwareId m_HWID);
        int GetServiceCoverage(out DetectWanInterface.WC_COVERAGE_STATUS sCoverageStatus);
        int IsGSM(out int nIsGSM);
        /// <summary>
        /// One call yields three out values. C# requires an implementation to assign all three on
        /// every return path, including failure paths.
        /// </summary>
        int GetSIMStatus(out DetectWanInterface.SimStatus nSIMState, out int iEnableSimPin, out int nRetryCount);
        int GetSIMInfo(out int nMccMnc);
        int VerifySim(string strPin);
        int UnBlockSim(string strPUK, string strPIN);
        int DisableSimPin(string strSimPin);
        int EnableSimPin(string strSimPin);
        int ChangeSimPin(string strSimPin, string strSimNewPin);
        int GetCarrierID(out DetectWanInterface.CARRIER_ID carrierid);        
        int SetConnectState(DetectWanInterface.WC_ConnectionState nConnectState);
        /// <summary>
        /// Unlike the other members, this one takes no arguments and returns nothing, so it gives
        /// the caller no status.
        /// </summary>
        void _SimUnblockFailed();
        int GetCarrierNameFromSIMcard(out string strCarrierName);

    }
}
