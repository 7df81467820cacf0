using System;
using System.Windows;
using System.Windows.Documents;
using Evritra.TVT.Core.Logging;
using Evritra.MobileBroadband.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Page showing the CDMA activation instructions: the carrier's text, then the number to dial
    /// (ButtonText) drawn as a key with its caption (ButtonLabel) beside it. An empty number or
    /// caption is not shown.
    /// </summary>
    public sealed partial class CdmaPhoneActivationInstructions : WanPage
    {
        private WanHyperlinkHandler HyperlinkHandler;

        public CdmaPhoneActivationInstructions()
        {
            try
            {
                InitializeComponent();
                HyperlinkHandler = new WanHyperlinkHandler();
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
                throw;
            }
        }

        public string ButtonText
        {
            get { return DialButtonText.Text; }
            set
            {
                DialButtonText.Text = value ?? "";
                DialButton.Visibility = String.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string ButtonLabel
        {
            get { return DialButtonLabel.Text; }
            set
            {
                DialButtonLabel.Text = value ?? "";
                DialButtonLabel.Visibility = String.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the given RTF content in ActivationContent, with its hyperlinks opening in the browser.
        /// </summary>
        /// <returns>True on success</returns>
        public bool SetActivationContent(string richTextContent)
        {
            bool returnCode = false;
            try
            {
                ActivationContent.AddHandler(Hyperlink.RequestNavigateEvent, HyperlinkHandler.WebpageLauncher);
                ActivationContent.IsDocumentEnabled = true;
                if (WanPage.SetRichTextBoxText(ActivationContent, richTextContent) == true)
                {
                    returnCode = true;
                }
                else
                {
                    CLog.writeError("Error setting ActivationContent", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }
    }
}
