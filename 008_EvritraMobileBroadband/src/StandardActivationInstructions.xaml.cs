/*
 * Code-behind for a page that shows carrier activation instructions supplied as RTF. The
 * constructor builds the XAML content and a WanHyperlinkHandler. SetActivationContent then
 * attaches that handler's WebpageLauncher to the ActivationContent rich text box before loading
 * the text through WanPage.SetRichTextBoxText, so a click on a link in the instructions reaches
 * the handler.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using Evritra.TVT.Core.Logging;
using Evritra.MobileBroadband;
using Evritra.MobileBroadband.Logging;
using System.Windows.Controls;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Page showing the standard activation instructions.
    /// </summary>
    public sealed partial class StandardActivationInstructions : WanPage
    {
        #region Properties/Attributes/Constants

        /// <summary>
        /// Created in the constructor. SetActivationContent depends on it being set, because its
        /// WebpageLauncher is registered as the navigation handler for the document's hyperlinks.
        /// </summary>
        private WanHyperlinkHandler HyperlinkHandler;

        #endregion

        #region Public Methods

        /// <summary>
        /// StandardActivationInstructions constructor.
        /// </summary>
        public StandardActivationInstructions() 
        {
            try
            {
                InitializeComponent();
                HyperlinkHandler = new WanHyperlinkHandler();
                if (HyperlinkHandler == null)
                {
                    CLog.writeError("HyperlinkHandler is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
                // Rethrown after logging, so a page whose XAML or handler fails to initialize is
                // never constructed.
                throw;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the given RTF content in ActivationContent, with its hyperlinks opening in the browser.
        /// </summary>
        /// <returns>True on success</returns>
        public bool SetActivationContent(string richTextContent)
        {
            bool returnCode = false;
            try
            {
                // RequestNavigate raised by any Hyperlink inside the loaded document bubbles up to
                // the rich text box, where this handler receives it.
                ActivationContent.AddHandler(Hyperlink.RequestNavigateEvent, HyperlinkHandler.WebpageLauncher);
                // A RichTextBox only lets its embedded hyperlinks be clicked when
                // IsDocumentEnabled is true; otherwise the links behave as plain text.
                ActivationContent.IsDocumentEnabled = true;
                // When the content is empty, the helper hides the box and still returns true, so
                // this method reports success.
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
            // False means the helper failed or an exception was thrown; the exception is logged
            // here and not rethrown.
            return returnCode;
        }

        #endregion
    }
}
