/*
 * Picks one of two main window buttons; Back is zero, the default.
 */
namespace Evritra.MobileBroadband 
{
    public enum MainWindowButton
    {
        Back, Next
    };
}
