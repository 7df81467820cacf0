/*
 * Runs a modal dialog that asks for the SIM's PIN, its PUK, or a new PIN, depending on
 * DisplayMode. Window_Loaded reads DisplayMode, RetriesRemaining and PinError once, when the
 * window loads, so the caller must set them before ShowDialog. From the mode it picks the prompt
 * and label resource keys and shows only the boxes that AsksCurrentPin and AsksNewPin allow.
 * OkButton_Click copies out only the boxes that were shown, so whatever the caller reads after
 * ShowDialog matches what was asked.
 */
using System;
using System.Globalization;
using System.Windows;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// The SIM PIN/PUK dialog. The caller sets DisplayMode, RetriesRemaining and PinError, calls
    /// ShowDialog, then reads ButtonPressed, CurrentPin (the PIN, or the PUK when blocked) and
    /// NewPin.
    /// </summary>
    public sealed partial class PinEntryDialog : Window
    {
        /// <summary>
        /// Read in Window_Loaded and again in OkButton_Click through AsksCurrentPin and AsksNewPin,
        /// so it decides both what is shown and what is returned.
        /// </summary>
        public PinEntryDialogMode DisplayMode { get; set; }

        /// <summary>
        /// Zero or less hides the retries line; a positive count such as 3 is formatted into the
        /// IDS_RETRIES_REMAINING string.
        /// </summary>
        public int RetriesRemaining { get; set; }

        /// <summary>
        /// A null or empty value hides the error line (see ShowError).
        /// </summary>
        public string PinError { get; set; }

        /// <summary>
        /// Stays Cancel unless the user presses OK.
        /// </summary>
        public PinEntryDialogButton ButtonPressed { get; private set; }

        /// <summary>
        /// Stays "" after Cancel, and also after OK when the mode hides the current box.
        /// </summary>
        public string CurrentPin { get; private set; }

        /// <summary>
        /// Stays "" after Cancel, and also after OK in any mode that does not show the new box.
        /// </summary>
        public string NewPin { get; private set; }

        public PinEntryDialog()
        {
            try
            {
                InitializeComponent();
                // Set here so that a closed or cancelled dialog still gives the caller Cancel and
                // empty strings.
                ButtonPressed = PinEntryDialogButton.Cancel;
                CurrentPin = "";
                NewPin = "";
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
                throw;
            }
        }

        private bool AsksCurrentPin
        {
            // Only SetPin hides the current box; every other mode asks for it.
            get { return DisplayMode != PinEntryDialogMode.SetPin; }
        }

        private bool AsksNewPin
        {
            get
            {
                // Any other mode, RemovePin among them, shows the current box alone.
                return DisplayMode == PinEntryDialogMode.SimBlocked || DisplayMode == PinEntryDialogMode.SetPin ||
                    DisplayMode == PinEntryDialogMode.ChangePin;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Title = StringResAccess.GetString("APP_TITLE");
                OkButton.Content = StringResAccess.GetString("IDS_OK");
                CancelButton.Content = StringResAccess.GetString("IDS_CANCEL");

                // These defaults stay for any mode the switch does not match: the unlock prompt
                // with the plain PIN label.
                string prompt = "IDS_PIN_PROMPT_UNLOCK";
                string currentLabel = "IDS_PIN_LABEL";
                switch (DisplayMode)
                {
                    case PinEntryDialogMode.SimBlocked:
                        prompt = "IDS_PIN_PROMPT_UNBLOCK";
                        // A blocked SIM is opened with its PUK, so the current box is labelled as
                        // the PUK while its value still goes to CurrentPin.
                        currentLabel = "IDS_PUK_LABEL";
                        break;
                    case PinEntryDialogMode.RemovePin:
                        prompt = "IDS_PIN_PROMPT_DISABLE";
                        break;
                    case PinEntryDialogMode.SetPin:
                        prompt = "IDS_PIN_PROMPT_ENABLE";
                        break;
                    case PinEntryDialogMode.ChangePin:
                        prompt = "IDS_PIN_PROMPT_CHANGE";
                        currentLabel = "IDS_CURRENT_PIN_LABEL";
                        break;
                }
                PromptText.Text = StringResAccess.GetString(prompt);
                CurrentPinLabel.Content = StringResAccess.GetString(currentLabel);
                // In SetPin the new box is the only one shown, so it gets the plain PIN label
                // rather than the "new PIN" label.
                NewPinLabel.Content = StringResAccess.GetString(
                    DisplayMode == PinEntryDialogMode.SetPin ? "IDS_PIN_LABEL" : "IDS_NEW_PIN_LABEL");

                Visibility current = AsksCurrentPin ? Visibility.Visible : Visibility.Collapsed;
                Visibility newPin = AsksNewPin ? Visibility.Visible : Visibility.Collapsed;
                CurrentPinLabel.Visibility = current;
                CurrentPinBox.Visibility = current;
                NewPinLabel.Visibility = newPin;
                NewPinBox.Visibility = newPin;

                if (RetriesRemaining > 0)
                {
                    RetriesText.Text = String.Format(CultureInfo.CurrentCulture,
                        StringResAccess.GetString("IDS_RETRIES_REMAINING"), RetriesRemaining);
                }
                else
                {
                    RetriesText.Visibility = Visibility.Collapsed;
                }
                ShowError(PinError);

                // Focus goes to the first visible box; in SetPin that is the new box, since the
                // current box is collapsed.
                if (AsksCurrentPin)
                {
                    CurrentPinBox.Focus();
                }
                else
                {
                    NewPinBox.Focus();
                }
            }
            catch (Exception ex)
            {
                // Load errors are logged and not rethrown, so the dialog still opens with whatever
                // was set before the failure.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // A hidden box's content is discarded, so a caller never gets a value for something
            // that was not asked.
            CurrentPin = AsksCurrentPin ? CurrentPinBox.Password : "";
            NewPin = AsksNewPin ? NewPinBox.Password : "";
            ButtonPressed = PinEntryDialogButton.Ok;
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ButtonPressed = PinEntryDialogButton.Cancel;
            // Setting DialogResult to false closes the window; ShowDialog returns false.
            DialogResult = false;
        }

        private void ShowError(string text)
        {
            ErrorText.Text = text ?? "";
            // The error line takes space only when there is text to show.
            ErrorText.Visibility = String.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
