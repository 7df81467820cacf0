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
        private const int MinimumPinLength = 4;
        private const int MaximumPinLength = 8;
        private const int PukLength = 8;

        public PinEntryDialogMode DisplayMode { get; set; }

        public int RetriesRemaining { get; set; }

        public string PinError { get; set; }

        /// <summary>
        /// Stays Cancel unless the user accepts entries that pass the checks.
        /// </summary>
        public PinEntryDialogButton ButtonPressed { get; private set; }

        public string CurrentPin { get; private set; }

        public string NewPin { get; private set; }

        public PinEntryDialog()
        {
            try
            {
                InitializeComponent();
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
            get { return DisplayMode != PinEntryDialogMode.SetPin; }
        }

        private bool AsksNewPin
        {
            get
            {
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

                string prompt = "IDS_PIN_PROMPT_UNLOCK";
                string currentLabel = "IDS_PIN_LABEL";
                switch (DisplayMode)
                {
                    case PinEntryDialogMode.SimBlocked:
                        prompt = "IDS_PIN_PROMPT_UNBLOCK";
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
                NewPinLabel.Content = StringResAccess.GetString(
                    DisplayMode == PinEntryDialogMode.SetPin ? "IDS_PIN_LABEL" : "IDS_NEW_PIN_LABEL");
                ConfirmPinLabel.Content = StringResAccess.GetString("IDS_CONFIRM_PIN_LABEL");

                Visibility current = AsksCurrentPin ? Visibility.Visible : Visibility.Collapsed;
                Visibility newPin = AsksNewPin ? Visibility.Visible : Visibility.Collapsed;
                CurrentPinLabel.Visibility = current;
                CurrentPinBox.Visibility = current;
                NewPinLabel.Visibility = newPin;
                NewPinBox.Visibility = newPin;
                ConfirmPinLabel.Visibility = newPin;
                ConfirmPinBox.Visibility = newPin;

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
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string current = CurrentPinBox.Password;
                string newPin = NewPinBox.Password;
                string error = null;

                if (AsksCurrentPin)
                {
                    if (DisplayMode == PinEntryDialogMode.SimBlocked)
                    {
                        if (!IsDigits(current, PukLength, PukLength))
                        {
                            error = "IDS_PUK_FORMAT";
                        }
                    }
                    else if (!IsDigits(current, MinimumPinLength, MaximumPinLength))
                    {
                        error = "IDS_PIN_FORMAT";
                    }
                }
                if (error == null && AsksNewPin)
                {
                    if (!IsDigits(newPin, MinimumPinLength, MaximumPinLength))
                    {
                        error = "IDS_PIN_FORMAT";
                    }
                    else if (newPin != ConfirmPinBox.Password)
                    {
                        error = "IDS_PIN_MISMATCH";
                    }
                }

                if (error != null)
                {
                    ShowError(StringResAccess.GetString(error));
                }
                else
                {
                    CurrentPin = AsksCurrentPin ? current : "";
                    NewPin = AsksNewPin ? newPin : "";
                    ButtonPressed = PinEntryDialogButton.Ok;
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ButtonPressed = PinEntryDialogButton.Cancel;
            DialogResult = false;
        }

        private void ShowError(string text)
        {
            ErrorText.Text = text ?? "";
            ErrorText.Visibility = String.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
        }

        private static bool IsDigits(string text, int minimumLength, int maximumLength)
        {
            if (text == null || text.Length < minimumLength || text.Length > maximumLength)
            {
                return false;
            }
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }
    }
}
