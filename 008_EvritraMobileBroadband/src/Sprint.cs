using System;
using System.Windows;
using Evritra.TVT.Core.Logging;
using Evritra.MobileBroadband.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Deals with all Sprint activities
    /// </summary>
    public sealed class Sprint
    {
        /// <summary>
        /// The private constructor prevents instances, so this class is used only through its
        /// static members.
        /// </summary>
        private Sprint()
        {
        }

        /// <summary>
        /// Provisions the wan card through the activation progress dialog
        /// </summary>
        public static bool ProvisionWanCard()
        {
            bool result = false;

            try
            {
                // create the nested dialog
                ActivationProgressDialog progress = new ActivationProgressDialog();
                if (progress != null)
                {
                    // wait for the user to cancel
                    progress.ShowDialog();
                    result = true;
                }
                else
                {
                    CLog.writeError("Could not allocate memory for ActivationProgressDialog", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return result;
        }
    }
}
