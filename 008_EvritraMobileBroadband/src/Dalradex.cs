using Evritra.MobileBroadband;
using Evritra.MobileBroadband.Logging;
using Evritra.TVT.Core.Logging;
using System;

namespace Evritra.MobileBroadband
{
    // Class Name:          EvritraDalradexMobileBroadband
    // Description:         This class provides access to Dalradex-specific 
    //                      methods to the HMBB modules.
    public sealed class Dalradex
    {
        #region Private Constants
        private const int Off = 0;
        private const int On = 1;
        #endregion
        #region Public Methods
        /// <summary>
        ///  Provisions the WAN card with a preferred roaming list from a remote server.
        /// </summary>
        /// <returns>True if successful; otherwise, false.</returns>
        public static bool ProvisionWanCard()
        {
            // Stays false if the dialog flow throws, so callers see an exception as a failed
            // provision.
            bool returnValue = false;

            try
            {
                returnValue = UpdatePreferredRoamingList();
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            return returnValue;
        }

        // Function Name:       LaunchActivationTool ()
        // Description:         Releases the WAN card and launches the activation tool.
        // Input:               None
        // Output:              None
        // Return values:       True if successful; otherwise, false.
        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        public static bool LaunchActivationTool()
        {
            bool returnValue = false;

            try
            {
                string filename = WanConfiguration.CarrierContent.ActivateButtonTarget;
                string parameters = "";
                // The 4200 hardware takes the alternate parameter set; every other card uses the
                // default one.
                if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.GobiEvritra4200)
                parameters =  WanConfiguration.CarrierContent.ActivateButtonParameters2;
                else
                parameters =  WanConfiguration.CarrierContent.ActivateButtonParameters;
                // The card is released before the tool is started; if the release fails, nothing
                // is launched and false is returned.
                if (WanHardwareAbstraction.ReleaseWanCard(On, On))
                {
                    // If the target is missing, the user sees the path in a message box and the
                    // method returns false.
                    if (System.IO.File.Exists(filename))
                    {
                        System.Diagnostics.Process.Start(filename, parameters);
                        returnValue = true;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(Strings.StringResAccess.GetString("IDS_OTA_APP_NOT_FOUND") + Environment.NewLine  + filename, 
                            Strings.StringResAccess.GetString("APP_TITLE"),
                            System.Windows.MessageBoxButton.OK, 
                            System.Windows.MessageBoxImage.Hand);
                    }
                }
                else
                {
                    CLog.writeError("ReleaseRadio returned error", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
            
            return returnValue;
        }
        #endregion

        #region Private Methods

        // Function Name:       UpdatePreferredRoamingList ()
        // Description:         Update preferred roaming list from remote server.
        // Input:               None
        // Output:              None
        // Return values:       True if successful; otherwise, false.
        private static bool UpdatePreferredRoamingList()
        {
            bool returnValue = false;
            try
            {
                PrlUpdateProgressDialog dialogPrlUpdate = new PrlUpdateProgressDialog();
                if (dialogPrlUpdate != null)
                {
                    // Blocks until the dialog closes, whether the update finished, failed or was
                    // cancelled.
                    dialogPrlUpdate.ShowDialog();

                    // The result comes only from RetrievePrlVersion after the dialog closes, not
                    // from what the dialog showed.
                    returnValue = WanHardwareAbstraction.RetrievePrlVersion();
                }
                else
                {
                    CLog.writeError("Could not allocate memory for PrlUpdateProgressDialog", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            return returnValue;
        }

        /// <summary>
        /// Private constructor: the class exposes only static members and is never instantiated.
        /// </summary>
        Dalradex()
        {
        }


        #endregion
    }
}
