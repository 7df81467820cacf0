/*
 * Dialog window that shows a message in one of two overlapping areas, plain text or rich text,
 * with BannerText standing for the window title. Each setter hides the other area before filling
 * its own, so at most one area is visible after a successful call, and an empty or null message
 * leaves both hidden. Both setters return false instead of throwing: a missing control or any
 * exception raised while loading content is logged.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public sealed partial class ProgressDialog : Window
    {
        #region Public Properties

        public String BannerText
        {
            get
            {
                // Reads and writes Window.Title, so the banner text is the dialog's caption.
                return this.Title;
            }
            set
            {
                this.Title = value;
            }

        }

        #endregion

        //
        // Constructor
        // 
        public ProgressDialog()
        {
            try
            {
                // Rethrows after logging, so a dialog whose XAML failed to load is never returned
                // to the caller.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
                throw;
            }
        }

        //
        // Called to place text in the escribable region
        //
        public bool SetDisplayContentWithStandardText(string text)
        {
            bool rtnValue = false;
            try
            {
                if (null != DisplayPlainTextContent)
                {
                    // The rich area is hidden even when the text is empty, so an empty call clears
                    // the dialog and still returns true.
                    DisplayRichTextContent.Visibility = Visibility.Hidden;
                    if (!string.IsNullOrEmpty(text))
                    {
                        DisplayPlainTextContent.Visibility = Visibility.Visible;
                        DisplayPlainTextContent.Text = text;
                    }
                    else
                    {
                        DisplayPlainTextContent.Visibility = Visibility.Hidden;
                    }

                    rtnValue = true;
                }
                else
                {
                    CLog.writeError("DisplayPlainTextContent is null", HokusaiLogInfo.MethodName());
                }

            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }

        //
        // Called to place text in the escribable region
        //
        public bool SetDisplayContentWithRichText(string text)
        {
            bool rtnValue = false;
            
            try
            {
                if (null != DisplayRichTextContent)
                {
                    DisplayPlainTextContent.Visibility = Visibility.Hidden;
                    
                    if (!string.IsNullOrEmpty(text))
                    {
                        // The string is turned into bytes and loaded as RTF, so callers must pass
                        // RTF markup, not plain text.
                        MemoryStream stream = new System.IO.MemoryStream(UTF8Encoding.Default.GetBytes(text));
                        if (null != stream)
                        {
                            DisplayRichTextContent.Visibility = Visibility.Visible;
                            // Selecting all first makes Selection.Load replace the whole existing
                            // document instead of inserting at the caret.
                            DisplayRichTextContent.SelectAll();
                            DisplayRichTextContent.Selection.Load(stream, System.Windows.DataFormats.Rtf);
                            // Puts the caret at the start of the newly loaded content.
                            DisplayRichTextContent.CaretPosition = DisplayRichTextContent.Selection.Start;

                            rtnValue = true;
                        }
                        else
                        {
                            CLog.writeError("stream is null",
                                            HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // Empty rich text hides the area but counts as success, matching the
                        // plain-text setter.
                        DisplayRichTextContent.Visibility = Visibility.Hidden;
                        rtnValue = true;
                    }
                }
                else
                {
                    CLog.writeError("DisplayPlainTextContent is null", HokusaiLogInfo.MethodName());
                }
                
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }
    }
}
