namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Each mode picks what the dialog asks for; only SimBlocked takes a PUK instead of a PIN.
    /// </summary>
    public enum PinEntryDialogMode
    {
        SimLocked,      // user enters pin to unlock sim
        SimBlocked,     // user enters PUK to unblock sim
        RemovePin,      // user removes pin from sim for quasi "pinless" operation
        SetPin,         // user sets pin on sim for now-pin controlled operation
        ChangePin       // user assigns new pin after successfully entering existing pin
    }

    public enum PinEntryDialogButton
    {
        Cancel,
        Ok
    }
}
