/*
 * Enumerations for activation button visibility, the chosen activation route and the activation
 * page being shown.
 */
namespace Evritra.MobileBroadband
{
    public enum ActivationButtonState
    {
        ButtonHidden,
        ButtonDisabled,
        ButtonEnabled
    }

    public enum ActivationChoice
    {
        /// <summary>
        /// None is zero, so an unset choice defaults to it.
        /// </summary>
        None,
        OverTheAir,
        ByInternet,
        ByPhone,
    }

    public enum ActivationPageDisplayed
    {
        ActivationWelcome,
        ActivationMethodSelector,
        ActivationMethodInstructions,
        ActivationSummary,
    }
}
