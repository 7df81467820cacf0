/*
 * Enumerations naming per-user and per-machine registry values.
 */
namespace Evritra.MobileBroadband
{
    public enum CurrentUserRegistryValue
    {
        CarrierId,
        CultureInfo,
        Imsi,
    }

    public enum LocalMachineRegistryValue
    {
        Version,
        BuildId,
        Path,
    }
}
