/*
 * Shows four hardware details of a CDMA adapter, each exposed as a string property that reads and
 * writes the Text of its value field directly, beside labels whose text comes from string
 * resources. Load fills the labels and reports success as a bool, logging errors rather than
 * throwing. The constructor logs and rethrows, so a control that failed to build is never handed
 * out.
 */
using System;
using System.Windows.Controls;

using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Interaction logic for CdmaHardwareDetails.xaml
    /// </summary>
    public sealed partial class CdmaHardwareDetails : UserControl
    {
        #region Public Properties

        public string CardId
        {
            // No copy is kept: the property is the control's text itself, so a value set before
            // Load stays in place, since Load only touches the labels.
            get { return CardIdData.Text; }
            set { CardIdData.Text = value; }
        }
        public string AdapterDescription
        {
            get { return AdapterDescriptionData.Text; }
            set { AdapterDescriptionData.Text = value; }
        }
        public string DriverVersion
        {
            get { return DriverVersionData.Text; }
            set { DriverVersionData.Text = value; }
        }
        public string FirmwareVersion
        {
            get { return FirmwareVersionData.Text; }
            set { FirmwareVersionData.Text = value; }
        }
        #endregion

        //
        // Constructor
        //
        public CdmaHardwareDetails()
        {
            try
            {
                // Rethrows after logging, so the caller sees the failure instead of receiving a
                // half-built control.
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
                throw;
            }
        }

        //
        // Called after forecePopulate has been called to signal that controls
        // may be made visible or hidden
        // 
        public bool Load()
        {
            // Returns true only when LoadStrings succeeds. A false from it is logged here as a
            // further error, on top of any exception LoadStrings already logged.
            bool rtnValue = false;

            try
            {
                if (LoadStrings())
                {
                    rtnValue = true;
                }
                else
                {
                    CLog.writeError("LoadStrings returned error",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }
        #region Private methods
        private bool LoadStrings()
        {
            bool rtnValue = false;

            try
            {
                // Labels are set in order, so if a later lookup throws, the earlier labels keep
                // their new text and the method returns false.
                CardIdLabel.Text = StringResAccess.GetString("IDS_CARD_ID_LABEL_CDMA");
                AdapterDescriptionLabel.Text = StringResAccess.GetString("IDS_ADAPTER_DESCRIPTION");
                DriverVersionLabel.Text = StringResAccess.GetString("IDS_DRIVER_VERSION");
                FirmwareVersionLabel.Text = StringResAccess.GetString("IDS_FIRMWARE_VERSION");
                rtnValue = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }

        #endregion

    }
}
