/*
 * Enumerations naming a provisioning failure cause and a provisioning state.
 */
namespace Evritra.MobileBroadband
{
    public enum ProvisioningFailure
    {
        /// <summary>
        /// Success is zero, so an unset failure value reads as Success.
        /// </summary>
        Success,
        NetworkUnavailable,
        ServerUnavailable,
        AuthenticationFailed,
        MaximumRetryCountExceeded,
        SessionCanceled,
        GeneralError
    }

    public enum ProvisioningState
    {
        CompleteInfoAvailable,
        CompleteInfoUnavailable,
        Failed,
        Retrying,
        Connecting,
        Connected,
        Authenticating,
        MdnDownloaded,
        MsidDownloaded,
        PrlDownloaded,
        MipProfileDownloaded,
        /// <summary>
        /// Unknown is last, not zero, so an unset state defaults to CompleteInfoAvailable.
        /// </summary>
        Unknown,
    }
}
