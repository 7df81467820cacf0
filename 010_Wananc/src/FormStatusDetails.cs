/*
 * Fills a two-column list of label and value rows from a card-info structure, a connection-status
 * structure and a hardware id, then shows it modally. DisplayStatusDialog localizes the title and
 * button, rebuilds the columns, and adds each row through AddRow, which turns a resource key into
 * the label. nIsGSM chooses between the GSM identity rows and the single ESN row. If filling
 * fails, the exception is logged and the dialog still opens with the rows added up to that point.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using DetectWanInterface;

namespace Wananc
{
    /// <summary>
    /// The "Status details" dialog of panelConnect and panelSupport: one row per card and
    /// connection value the caller has read from the card.
    /// </summary>
    public class FormStatusDetails : Form
    {
        private ResourceManager m_rmImages;
        private ListView listDetails;
        private Button btnClose;

        public FormStatusDetails(ResourceManager rmImages)
        {
            InitializeComponent();
            m_rmImages = rmImages;
        }

        /// <summary>
        /// Fills the rows and shows the dialog modally.
        /// </summary>
        public void DisplayStatusDialog(WC_CARD_INFO cardInfo, WC_CONNECTION_STATUS connStatus, WanHardwareId hwID)
        {
            Wantracelog.LogEntry("FormStatusDetails.DisplayStatusDialog Entered");
            try
            {
                this.Text = StringResAccess.GetString("FormStatusDetailTitle");
                btnClose.Text = StringResAccess.GetString("CloseString");

                // ListView.Clear removes the columns as well as the items, so repeated calls do
                // not stack duplicate columns.
                listDetails.Clear();
                // Each column gets half of the width minus 4 pixels; with the 420-pixel list that
                // is (420 - 4) / 2 = 208.
                listDetails.Columns.Add("PropertyName", (listDetails.Width - 4) / 2, HorizontalAlignment.Left);
                listDetails.Columns.Add("PropertyValue", (listDetails.Width - 4) / 2, HorizontalAlignment.Left);

                AddRow("AdapterDescrString", DetectWanStringValues.HwIDToString(hwID));
                // A value of 1 shows IMEI, ICCID and IMSI; any other value shows only the ESN row.
                if (cardInfo.nIsGSM == 1)
                {
                    AddRow("CardIDStringGSM", Wananc_common.GetIMEI(cardInfo));
                    AddRow("SIMIDString", Wananc_common.GetICCID(cardInfo));
                    AddRow("SubscriberIDString", Wananc_common.GetIMSI(cardInfo));
                }
                else
                {
                    AddRow("CardIDStringUNDP", Wananc_common.GetESN(cardInfo));
                }
                AddRow("DriverVersionString", cardInfo.strDriverVersion);
                AddRow("FirmwareVersionString", Wananc_common.GetFWVersion(cardInfo));
                AddRow("ActivationStatusString", Wananc_common.ToString(cardInfo.nActivationState));
                AddRow("StringNetworkName", Wananc_common.WanGetNetworkName(connStatus));
                AddRow("IDS_ROAMING_STATE", StringResAccess.GetString(
                    (connStatus.nRoamingMode == WC_RoamingState.WC_Roaming) ? "IDS_WC_Roaming" : "IDS_WC_Home"));
                // nConnectionTime is treated as seconds; 3725, for example, is shown as 01:02:05.
                AddRow("ConnectionString", TimeSpan.FromSeconds((long)connStatus.nConnectionTime).ToString());

                double sent, received;
                string sentUnits, receivedUnits;
                Wananc_common.ConvertData(connStatus.nBytesSent, true, out sent, out sentUnits);
                Wananc_common.ConvertData(connStatus.nBytesReceived, false, out received, out receivedUnits);
                // The "0.##" format keeps at most two decimals and drops trailing zeros: 1.5 gives
                // "1.5" and 2.0 gives "2".
                AddRow("TxRxString", sent.ToString("0.##") + " " + sentUnits + " / " + received.ToString("0.##") + " " + receivedUnits);
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("FormStatusDetails.DisplayStatusDialog ***Exception: " + ex.Message);
            }
            // This call sits outside the try, so the dialog opens even when filling threw.
            this.ShowDialog();
            Wantracelog.LogEntry("FormStatusDetails.DisplayStatusDialog Exited");
        }

        private void AddRow(string labelKey, string value)
        {
            // The label is localized here, and Tag keeps the unlocalized key so the row can be
            // identified independently of language.
            ListViewItem li = new ListViewItem(StringResAccess.GetString(labelKey));
            li.SubItems.Add(value);
            li.Tag = labelKey;
            listDetails.Items.Add(li);
        }

        /// <summary>
        /// The Close button returns OK and serves as both AcceptButton and CancelButton, so Enter
        /// and Esc both close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.listDetails = new System.Windows.Forms.ListView();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listDetails
            // 
            this.listDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listDetails.Location = new System.Drawing.Point(12, 12);
            this.listDetails.MultiSelect = false;
            this.listDetails.Name = "listDetails";
            this.listDetails.Size = new System.Drawing.Size(420, 230);
            this.listDetails.TabIndex = 0;
            this.listDetails.UseCompatibleStateImageBehavior = false;
            this.listDetails.View = System.Windows.Forms.View.Details;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(357, 250);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // FormStatusDetails
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(444, 284);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.listDetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStatusDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormStatusDetails";
            this.ResumeLayout(false);
        }
    }
}
