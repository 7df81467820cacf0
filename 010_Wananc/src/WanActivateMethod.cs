namespace Wananc
{
    /// <summary>
    /// What the carrier button on panelActivate does, as numbered in the provider data's
    /// activateButtonAssociation; 0 there means the carrier has no button.
    /// </summary>
    public enum WanActivateMethod
    {
        AM_STARTCARRIERPLUGIN = 1,
        AM_BROWSERLAUNCH = 2
    }
}
