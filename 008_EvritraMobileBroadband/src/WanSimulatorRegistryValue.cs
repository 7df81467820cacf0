/*
 * One enumeration naming WAN simulator registry values for device identity, SIM, network and
 * provisioning settings.
 */
namespace Evritra.MobileBroadband
{
    public enum WanSimulatorRegistryValue
    {
        /// <summary>
        /// Members take implicit values in order, from CurrentRegion at zero to ActivationState at
        /// nineteen, so reordering them changes their numbers.
        /// </summary>
        CurrentRegion,
        HardwareId,
        HardwareSwitchState,
        InternetAvailable,
        Meid,
        DriverVersion,
        FirmwareVersion,
        Imei,
        Iccid,
        Imsi,
        SimState,
        SimRetries,
        ReadyState,
        Mccmnc,
        SimPin,
        ProvisioningState,
        ProvisioningFailureReason,
        ProvisioningResult,
        PrlVersion,
        ActivationState,
    }
}
