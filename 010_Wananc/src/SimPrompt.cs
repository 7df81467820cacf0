/*
 * Runs the SIM PIN dialogs for a WAN device. Each method reads the SIM retry count, either from
 * the device or from REGTEST_GetSimRetries when REGTEST_GetSimStatus returns nonzero. It then
 * loops: show a PIN form, call a Wananc_common operation, and stop on success, on cancel or when
 * retries reach zero. Both methods share m_SavedPIN: a successful verify or unblock stores a PIN,
 * and while it is set PromptForPin submits it without showing its form. Both return the last
 * DialogResult, not the WAN result code.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using DetectWanInterface;

namespace Wananc
{
    public class SimPrompt
    {
        /// <summary>
        /// Device interface used to read the SIM status and passed to every Wananc_common call.
        /// </summary>
        private DetectWanInterface.DetectWanIF m_WanInterface;
        /// <summary>
        /// Set after a successful verify in PromptForPin or a successful unblock in EnterNewPin,
        /// and cleared after a failed verify or unblock; while non-null, PromptForPin skips its
        /// dialog.
        /// </summary>
        private string m_SavedPIN;

        /// <summary>
        /// Chooses which Wananc_common operation EnterNewPin runs on each OK press; the value is
        /// also handed to PinChangeForm.
        /// </summary>
        public enum PIN_REQUEST_MODE
        {
            SIM_Verify_PinChange = 0,
            SIM_Enable_Pin = 1,
            SIM_Unblock = 2,
            SIM_Verify = 3
        }

        public SimPrompt(DetectWanIF WanInterface)
        {
            m_WanInterface = WanInterface;
        }

        /// <summary>
        /// PromptForPin
        /// Prompts the user to enter a SIM PIN.
        /// </summary>
        /// <param name="rmImages">Resource Manager for localizing messages.</param>
        /// <param name="retries">Initial retry count; only logged, then replaced by the value read from the device.</param>
        /// <returns>A DialogResult object that signifies whether the PIN entry form
        /// was displayed (DialogResult.OK) or not (DialogResult.Cancel).</returns>
        public DialogResult PromptForPin(ResourceManager rmImages, int retries)
        {
            // The incoming retries value is only logged here, because both branches below
            // overwrite it before the loop.
            Wantracelog.LogEntry("SimPrompt PromptForPin Entered, retries = " + retries.ToString());
            DialogResult res = DialogResult.OK;
            int SimPinState = 0;
            DetectWanInterface.WanReturnCode WanRes = WanReturnCode.WCRESULT_SUCCESS;
            DetectWanInterface.SimStatus simStatus = SimStatus.WCSIM_NOT_READY;
            // A result of 0 means the real device is queried; of that call's outputs, only retries
            // drives the loop below.
            if (DetectWanInterface.DetectWanIF.REGTEST_GetSimStatus() == 0)
            {
                WanRes =
                    m_WanInterface.DWIFWcGetSIMStatus(out simStatus,
                    out SimPinState,
                    out retries);
            }
            else
            {
                retries = DetectWanInterface.DetectWanIF.REGTEST_GetSimRetries();
            }
            PINRequestForm pin = new PINRequestForm(rmImages);

            try
            {
                // If retries is 0 or less, no form is shown and res stays OK, so the method
                // returns OK without prompting.
                while (retries > 0)
                {
                    pin.SetRetries(retries);
                    // With a saved PIN the dialog is skipped and res keeps its previous value,
                    // which is OK on the first pass.
                    if (m_SavedPIN == null)
                    {
                        res = pin.ShowDialog();
                    }

                    if (DialogResult.OK != res)
                    {
                        break;
                    }

                    Cursor.Current = Cursors.WaitCursor;

                    // get the entered PIN
                    String lPin;
                    if (m_SavedPIN == null)
                    {
                        lPin = pin.GetPin();
                    }
                    else
                    {
                        // use the one saved from the last try
                        lPin = m_SavedPIN;
                    }

                    WanRes = Wananc_common.VerifySimPin(m_WanInterface, lPin);

                    Cursor.Current = Cursors.Default;

                    // A failure costs one retry and clears the saved PIN, so the next pass shows
                    // the dialog again; with retries = 3, three bad entries end the loop and the
                    // method still returns OK.
                    if (WanRes != WanReturnCode.WCRESULT_SUCCESS)
                    {
                        pin.SetUIState(DetectWanInterface.CurrentUIState.Error_InvalidPinMessage);

                        --retries;
                        m_SavedPIN = null;
                    }
                    else
                    {
                        pin.SetUIState(DetectWanInterface.CurrentUIState.SimPinEntry_Darken);

                        // Keeping the verified PIN lets later calls submit it without asking the
                        // user.
                        m_SavedPIN = lPin;

                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                // Restores the cursor if the exception came while the verify call was pending.
                if (Cursor.Current == Cursors.WaitCursor)
                {
                    Cursor.Current = Cursors.Default;
                }
                Wantracelog.LogEntry("SimPrompt PromptForPin ***Exception***"
                    + ex.Message);
                // The returned value is res, the last dialog result, not WanRes.
                WanRes = WanReturnCode.UNKNOWN_REASON;
            }
            Wantracelog.LogEntry("SimPrompt PromptForPin Exited");
            return res;
        }

        /// <summary>
        /// This is used if the user wants to change, enable, disable, verify or unblock the PIN.
        /// </summary>
        /// <returns>The result of the last PIN dialog shown.</returns>
        public DialogResult EnterNewPin(PIN_REQUEST_MODE request, ResourceManager rmImages)
        {
            Wantracelog.LogEntry("SimPrompt EnterNewPin Entered");

            DialogResult res = DialogResult.OK;
            // This default is replaced by the device or REGTEST count before the loop uses it.
            int retries = 3;
            int SimPinState = 0;
            DetectWanInterface.WanReturnCode WanRes = WanReturnCode.WCRESULT_SUCCESS;
            DetectWanInterface.SimStatus simStatus = SimStatus.WCSIM_NOT_READY;
            if (DetectWanInterface.DetectWanIF.REGTEST_GetSimStatus() == 0)
            {
                WanRes =
                    m_WanInterface.DWIFWcGetSIMStatus(out simStatus,
                    out SimPinState,
                    out retries);
            }
            else
            {
                retries = DetectWanInterface.DetectWanIF.REGTEST_GetSimRetries();
            }
            PinChangeForm pin = new PinChangeForm(request, rmImages);
            Wantracelog.LogEntry("SimPrompt retries" + retries);
            try
            {
                // Every pass that neither succeeds nor is cancelled consumes one retry through the
                // loop step; with retries = 2, two failures end the loop.
                for (; retries > 0; retries--)
                {
                    pin.SetRetries(retries);
                    // Unlike PromptForPin, this dialog is always shown and m_SavedPIN is not
                    // consulted.
                    res = pin.ShowDialog();
                    if (DialogResult.OK != res)
                    {
                        // did not press OK - exit 
                        break;
                    }

                    Cursor.Current = Cursors.WaitCursor;

                    // There is no default case, so for any other mode WanRes keeps its earlier
                    // value.
                    switch (request)
                    {
                        case PIN_REQUEST_MODE.SIM_Verify:
                            Wantracelog.LogEntry("DEBUG: Verifing PIN");
                            WanRes = Wananc_common.VerifySimPin(m_WanInterface, pin.GetCurrentPin());
                            break;
                        case PIN_REQUEST_MODE.SIM_Unblock:
                            Wantracelog.LogEntry("DEBUG: Unblocking PIN");
                            WanRes = Wananc_common.UnblockSim(m_WanInterface, pin.GetCurrentPin(), pin.GetNewPin());
                            if (WanRes != WanReturnCode.WCRESULT_SUCCESS)
                            {
                                // A SIM that is not blocked gets its own message; any other
                                // failure shows the generic change-failure message.
                                if (WanRes == WanReturnCode.SIM_PUC_NOT_BLOCKED)
                                {
                                    pin.SetUIState(DetectWanInterface.CurrentUIState.Error_SIMNotBlocked);
                                }
                                else
                                {
                                    pin.SetUIState(DetectWanInterface.CurrentUIState.Error_PinChangeFailure);
                                }
                                m_SavedPIN = null;
                            }
                            else // we succeeded so save the pin for reenable of pin
                            {
                                pin.SetUIState(DetectWanInterface.CurrentUIState.SimPinEntry_Darken);

                                // Stores the new PIN so that PromptForPin can submit it later
                                // without showing its dialog.
                                m_SavedPIN = pin.GetNewPin();
                            }
                            break;
                        case PIN_REQUEST_MODE.SIM_Verify_PinChange:
                            Wantracelog.LogEntry("DEBUG: Changing PIN");

                            // An empty new-PIN field disables PIN protection using the current
                            // PIN; otherwise the PIN is changed.
                            if (pin.GetNewPin().Length < 1)
                            {
                                WanRes = Wananc_common.DisableSimPin(m_WanInterface, pin.GetCurrentPin());
                            }
                            else
                            {
                                WanRes = Wananc_common.ChangeSimPin(m_WanInterface, pin.GetCurrentPin(), pin.GetNewPin());
                            }
                            break;

                        case PIN_REQUEST_MODE.SIM_Enable_Pin:
                            Wantracelog.LogEntry("DEBUG: Enabling PIN");
                            // With a current PIN of one character or none, no call is made and
                            // WanRes keeps its earlier value; if that value was WCRESULT_SUCCESS,
                            // the loop ends as though enabling succeeded.
                            if (pin.GetCurrentPin().Length > 1)
                            {
                                WanRes = Wananc_common.EnableSimPin(m_WanInterface, pin.GetCurrentPin());
                            }
                            break;
                    }

                    Cursor.Current = Cursors.Default;
                    Wantracelog.LogEntry("SimPrompt returned after API call result=" + WanRes);
                    if (WanRes == WanReturnCode.WCRESULT_SUCCESS)
                    {
                        // quit if success
                        break;
                    }

                    Wantracelog.LogEntry("Sim PIN failed retries" + retries);
                }
            }
            catch (Exception ex)
            {
                // Resets the cursor in case the exception came during a WAN call.
                Cursor.Current = Cursors.Default;
                Wantracelog.LogEntry("SimPrompt EnterNewPin ***Exception***"
                    + ex.Message);
                WanRes = WanReturnCode.UNKNOWN_REASON;
            }
            Wantracelog.LogEntry("SimPrompt EnterNewPin Exited");
            // Returns the last dialog result; success or failure of the SIM operation is only
            // logged.
            return res;
        }
    }
}
