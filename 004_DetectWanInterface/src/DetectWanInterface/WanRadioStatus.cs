using System.Windows.Forms;

namespace DetectWanInterface
{
    public enum WanRadioStatus
    {
        Off = 0,
        On = 1,
        Unknown = 2,
        /// <summary>
        /// Distinguishes a physical radio switch from a software-off state, which Off covers.
        /// </summary>
        HardwareSwitchOff = 3, 
    }

    /// <summary>
    /// Result codes are grouped by range: 0-9 general, 10-19 connection, 20-29 SIM, 50 switch
    /// state, 512 upward activation.
    /// </summary>
    public enum WanReturnCode
    {
        Success = 0,
        InvalidParameter = 1,
        ErrorGeneral = 2,
        NotSupported = 3,
        ApiTimedOut = 4,
        ApiError = 5,
        ApiDllLoadFailed = 6,
        DeviceSwitchOff = 7,
        DeviceBusy = 8,
        DeviceNotFound = 9,

        WanReady = 10,
        WanConnectionNotInControl = 11,
        WanConnectionRetrying = 12,
        WanConnectionFailed = 13,
        WanConnectionNeedsInitializing = 19,

        SimPinNotRequired = 20,
        SimPinRequired = 21,
        SimBlocked = 22,
        SimPinNotValid = 23,
        SimUnblockCodeNotValid = 24,
        SimReadError = 25,
        SimNotInserted = 26,
        SimRemoved = 27,
        SimUnknown = 28,
        SimRejectedByNetwork = 29,

        /// <summary>
        /// Counterpart of DeviceSwitchOff, kept outside the general error block.
        /// </summary>
        DeviceSwitchOn = 50,

        WanNotActivated = 512,
        WanActivationUnknown = 513,
        WanInitializationFailed = 514,
        WanMccMncMismatch = 515,
        PrlUpdateFailed = 516,
    }
}
