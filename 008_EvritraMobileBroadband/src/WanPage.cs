/*
 * Provides a base class and static helpers that pages use to fill WPF controls: string-table text
 * with a carrier substitution, toggle buttons, RTF content, images from the configured image
 * resource, a hardware details panel and a single error control. For the hardware panel,
 * AddHardwareDetailsPanel picks a GSM or CDMA panel from WanConfiguration.IsCarrierGsm, loads it
 * into the given decorator and fills it from WanConfiguration. UpdateHardwareDetailsPanel later
 * refills the panel already placed there, so it must run after AddHardwareDetailsPanel. One static
 * WanError instance is shared by every page; DisplayError moves it between panels and RemoveError
 * detaches it. Every public static helper catches and logs its own exceptions and reports success
 * as a bool instead of throwing.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Security.Permissions;
using Evritra.TVT.Core.Logging;
using Evritra.MobileBroadband.Logging;
using System.Windows.Media.Imaging;
using Evritra.MobileBroadband.Strings;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Base class for the pages shown in Window1. Each page derives from WanPage and
    /// uses its helpers to initialize its controls.
    /// </summary>
    public class WanPage : UserControl
    {
        #region Properties/Attributes/Constants

        /// <summary>
        /// Built in the constructor from the system gray-text and control-text colors. The color
        /// values are read once, so each page keeps the colors that were current when it was
        /// created.
        /// </summary>
        private Brush _DisabledTextForgroundBrush;
        private Brush _EnabledTextForgroundBrush;
        /// <summary>
        /// Static, so one WanError control is shared by all pages. DisplayError creates it on first
        /// use and re-parents it on later calls, and RemoveError detaches it.
        /// </summary>
        private static WanError _ErrorControl;

        /// <summary>
        /// Reference to Window1
        /// </summary>
        public Window1 ParentWindow { get; set; }
        /// <summary>
        /// Attributes for setting text to a disabled state
        /// </summary>
        public Brush DisabledTextBrush { get { return _DisabledTextForgroundBrush; } }
        /// <summary>
        /// Attributes for setting text to a enabled state
        /// </summary>
        public Brush EnabledTextBrush { get { return _EnabledTextForgroundBrush; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor for WanPage
        /// </summary>
        public WanPage()
        {
            try
            {
                _DisabledTextForgroundBrush = new SolidColorBrush(SystemColors.GrayTextColor);
                if (_DisabledTextForgroundBrush == null)
                {
                    CLog.writeError("Unable to create disabled brush", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
                _EnabledTextForgroundBrush = new SolidColorBrush(SystemColors.ControlTextColor);
                if (_EnabledTextForgroundBrush == null)
                {
                    CLog.writeError("Unable to create enabled brush", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
                // Rethrown after logging, so a page whose brushes cannot be built is not
                // constructed.
                throw;
            }
        }

        /// <summary>
        /// Updates imei card id, adapter description, driver version, and firmware version
        /// and imsi, iccid for GSM or meid for CDMA.
        /// </summary>
        /// <param name="parent">Parent decorator</param>
        public static bool UpdateHardwareDetailsPanel(Decorator parent)
        {
            bool returnCode = false;
            try
            {
                // Before WAN initialization completes there is nothing to show, so the method
                // returns true without touching the panel.
                if (WanConfiguration.WanInitializationCompleted == true)
                {
                    if (parent != null)
                    {
                        // The decorator's child must already be the panel type that matches the
                        // carrier, as placed by AddHardwareDetailsPanel. A null child is logged
                        // below. A child of the other type makes the cast throw, which the catch
                        // logs, and the method returns false.
                        if (WanConfiguration.IsCarrierGsm == true)
                        {
                            // Child is of type GsmHardwareDetails.
                            GsmHardwareDetails gsmDetails = (GsmHardwareDetails)parent.Child;
                            if (gsmDetails != null)
                            {
                                returnCode = PopulateGsmDetails(gsmDetails);
                            }
                            else
                            {
                                CLog.writeError("gsmDetails is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                            }
                        }
                        else
                        {
                            // Child is of type CdmaHardwareDetails.
                            CdmaHardwareDetails cdmaDetails = (CdmaHardwareDetails)parent.Child;
                            if (cdmaDetails != null)
                            {
                                returnCode = PopulateCdmaDetails(cdmaDetails);
                            }
                            else
                            {
                                CLog.writeError("cdmaDetails is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                            }
                        }
                    }
                    else
                    {
                        CLog.writeError("HardwareInformationLocation is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                }
                else
                {
                    returnCode = true;
                }

            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Adds harware details panel for the parent indicated.
        /// </summary>
        /// <param name="parent">Parent decorator</param>
        public static bool AddHardwareDetailsPanel(Decorator parent)
        {
            bool returnCode = false;
            try
            {
                // Same guard as UpdateHardwareDetailsPanel: no panel is created until
                // initialization has completed, and true is returned meanwhile.
                if (WanConfiguration.WanInitializationCompleted == true)
                {
                    if (parent != null)
                    {
                        if (WanConfiguration.IsCarrierGsm == true)
                        {
                            // Each Create method builds a new panel and assigns it as the
                            // decorator's single child, replacing whatever child it had before.
                            returnCode = WanPage.CreateGsmDetailsPanel(parent);
                        }
                        else
                        {
                            // Non-GSM devices are considered CDMA.
                            returnCode = WanPage.CreateCdmaDetailsPanel(parent);
                        }
                    }
                    else
                    {
                        CLog.writeError("HardwareInformationLocation is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                }
                else
                {
                    returnCode = true;
                }

            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Removes error control from parent control.
        /// </summary>
        /// <param name="parent">Parent panel</param>
        /// <param name="allErrorTypes">Whether every error type is removed</param>
        public static bool RemoveError(Panel parent, bool allErrorTypes)
        {
            bool returnCode = false;
            try
            {
                if (parent != null)
                {
                    // If DisplayError has never created the shared control there is nothing to
                    // remove, and this still counts as success.
                    if (_ErrorControl != null)
                    {
                        // If allErrorTypes is false only the error types listed here are removed.
                        if ((allErrorTypes == true) || (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.Err_UnknownReturnCode) ||
                                (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.Err_SimAbsent) ||
                                    (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.Err_NoWanDevice) ||
                                        (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.Err_WanServicePermissions) ||
                                            (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.Err_RasPhoneBookFile))
                        {
                            // The removal uses the passed parent, so callers pass the panel the
                            // control was last added to by DisplayError.
                            parent.Children.Remove(_ErrorControl);
                        }
                    }
                    // With allErrorTypes false and a LastError not listed above, the control stays
                    // where it is and the method still returns true.
                    returnCode = true;
                }
                else
                {
                    CLog.writeError("parent control to display error message on is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Displays the error determined by WanError.DetermineError().
        /// All WanPage derivatives will refer to this control if there is an error as opposed to their respective data.
        /// </summary>
        /// <param name="parent">Parent panel</param>
        /// <param name="spacing">Spacing around the error control</param>
        [EnvironmentPermission(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        public static bool DisplayError(Panel parent, Nullable<Thickness> spacing)
        {
            bool returnCode = false;
            try
            {
                if (parent != null)
                {
                    // The shared control is detached from its current parent before being added again, so
                    // a repeated call does not add it twice. It is created with the first parent
                    // and spacing, and later calls keep that spacing.
                    if (_ErrorControl != null)
                    {
                        // A WPF element can have one logical parent, so the control is removed
                        // from whichever panel currently holds it.
                        Panel currentParent = _ErrorControl.Parent as Panel;
                        if (currentParent != null)
                        {
                            currentParent.Children.Remove(_ErrorControl);
                        }
                    }
                    else
                    {
                        // The parent is also handed to the WanError constructor here. On later
                        // calls only the parent argument of this method matters, as the panel the
                        // control is added to.
                        _ErrorControl = new WanError(parent, spacing);
                    }
                    if (_ErrorControl != null)
                    {
                        // Update error label to indicate what error there is to the user, 
                        // or if necessary update the action buttons that appear on WanError.
                        if (_ErrorControl.DetermineError() == true)
                        {
                            // The control is attached only when DetermineError succeeds. On
                            // failure it has already been detached from its previous panel, so no
                            // error control is shown anywhere.
                            parent.Children.Add(_ErrorControl);
                            returnCode = true;
                        }
                        else
                        {
                            CLog.writeError("unable to determine what the error was", HokusaiLogInfo.MethodName(), 0L, null, null);
                        }
                    }
                    else
                    {
                        CLog.writeError("unable to create WanError object", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                }
                else
                {
                    CLog.writeError("parent control to display error message on is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Sets textControl.Text to resourceToken's value from strings.resx with {$1}
        /// replaced by carrierInfo.
        /// </summary>
        /// <param name="textControl">TextBox control</param>
        /// <param name="resourceToken">Resource token</param>
        /// <param name="carrierInfo">Value to substitute {$1} for</param>
        public static bool SetCarrierDependantControlText(TextBox textControl, string resourceToken, string carrierInfo)
        {
            bool returnCode = false;
            try
            {
                // Both the token and the substitution value must be non-empty. When either is
                // missing, each empty one is logged separately below and false is returned.
                if (String.IsNullOrEmpty(resourceToken) == false && String.IsNullOrEmpty(carrierInfo) == false)
                {
                    // An empty lookup result, whether the token is absent or maps to an empty
                    // string, is logged as not found.
                    string text = StringResAccess.GetString(resourceToken);
                    if (String.IsNullOrEmpty(text) == false)
                    {
                        // Every {$1} occurrence is replaced. For example, a string "Call {$1} now"
                        // with carrierInfo "X" becomes "Call X now". textControl must be non-null:
                        // a null one throws at the assignment, the catch logs it, and the method
                        // returns false.
                        text = text.Replace("{$1}", carrierInfo);
                        textControl.Text = text;
                        returnCode = true;
                    }
                    else
                    {
                        CLog.writeError(resourceToken + " not found in string table", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(resourceToken) == true)
                    {
                        CLog.writeError("resourceToken is null or empty", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                    if (String.IsNullOrEmpty(carrierInfo) == true)
                    {
                        CLog.writeError("carrierInfo is null or empty", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Sets the toggle button's text, replacing \n's with NewLine characters, and its checked state.
        /// The toggle button is collapsed if there is no text.
        /// </summary>
        /// <param name="toggleControl">Toggle button control to manipulate</param>
        /// <param name="textControl">Text control showing the text</param>
        /// <param name="text">Text used to set content</param>
        /// <param name="isChecked">Whether the control should be set or not</param>
        public static bool SetToggleButton(ToggleButton toggleControl, TextBox textControl, string text, bool isChecked)
        {
            bool returnCode = false;
            try
            {
                if (toggleControl != null)
                {
                    // Only toggleControl is checked for null. textControl is written only when
                    // text is non-empty, and must then be non-null or the catch turns the failure
                    // into false.
                    if (String.IsNullOrEmpty(text) == false)
                    {
                        // Replaces each literal backslash followed by n, as it appears in resource
                        // text, so a value A\nB displays as A and B on separate lines.
                        textControl.Text = text.Replace("\\n", System.Environment.NewLine);
                        toggleControl.Visibility = Visibility.Visible;
                        toggleControl.IsChecked = isChecked;
                    }
                    else
                    {
                        // With no text the button is collapsed and takes no layout space. Neither
                        // its checked state nor the text box is changed in this case.
                        toggleControl.Visibility = Visibility.Collapsed;
                    }
                    returnCode = true;
                }
                else
                {
                    CLog.writeError("radioControl is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Loads RTF text into the target rich text control.
        /// </summary>
        /// <param name="richTextControl">Target rich text box control</param>
        /// <param name="text">Text to display.</param>
        public static bool SetRichTextBoxText(RichTextBox richTextControl, string text)
        {
            bool returnCode = false;
            try
            {
                if (richTextControl != null)
                {
                    if (String.IsNullOrEmpty(text) == false)
                    {
                        // The RTF string is turned into bytes with Encoding.Default so
                        // Selection.Load can read it from a stream.
                        MemoryStream stream = new MemoryStream(System.Text.Encoding.Default.GetBytes(text));
                        if (stream != null)
                        {
                            richTextControl.Visibility = Visibility.Visible;
                            // Selecting everything first makes Load replace the whole document
                            // instead of inserting at the caret.
                            richTextControl.SelectAll();
                            richTextControl.Selection.Load(stream, DataFormats.Rtf);
                            // Moving the caret to the selection start keeps it at the beginning of
                            // the newly loaded content.
                            richTextControl.CaretPosition = richTextControl.Selection.Start;
                            returnCode = true;
                        }
                        else
                        {
                            CLog.writeError("stream is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                        }
                    }
                    else
                    {
                        // Empty text hides the box while keeping its layout space. Its previous
                        // content stays in place, and this counts as success.
                        richTextControl.Visibility = Visibility.Hidden;
                        returnCode = true;
                    }
                }
                else
                {
                    CLog.writeError("RichTextControl is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Sets image control with image in resourceManager indicated by imageName.
        /// </summary>
        /// <param name="imageControl">Image control to set</param>
        /// <param name="imageName">Name of image</param>
        [EnvironmentPermission(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        public static bool SetImageSource(Image imageControl, string imageName)
        {
            bool returnCode = false;
            try
            {
                if (imageControl != null)
                {
                    if (String.IsNullOrEmpty(imageName) == false)
                    {
                        // ImageResource is queried by name with GetObject, and the result is cast
                        // to System.Drawing.Image. A resource of another type makes the cast
                        // throw, and the catch makes the method return false.
                        if (WanConfiguration.ImageResource != null)
                        {
                            System.Drawing.Image image = (System.Drawing.Image)WanConfiguration.ImageResource.GetObject(imageName);
                            if (image != null)
                            {
                                // The image is copied into a Bitmap because GetBitmapSource needs
                                // a Bitmap to obtain a GDI handle for the WPF conversion.
                                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image);
                                if (bitmap != null)
                                {
                                    BitmapSource bitmapSource = GetBitmapSource(bitmap);
                                    if (bitmapSource != null)
                                    {
                                        // The image becomes visible only once a converted source
                                        // is set, undoing any earlier hiding for an empty name.
                                        imageControl.Source = bitmapSource;
                                        imageControl.Visibility = Visibility.Visible;
                                        returnCode = true;
                                    }
                                    else
                                    {
                                        CLog.writeError("GetBitmapSource returned error on:" + imageName, HokusaiLogInfo.MethodName(), 0L, null, null);
                                    }
                                }
                                else
                                {
                                    CLog.writeError("Could not convert Image to Bitmap:" + imageName, HokusaiLogInfo.MethodName(), 0L, null, null);
                                }
                            }
                            else
                            {
                                CLog.writeError("Could not get image from DLL:" + imageName, HokusaiLogInfo.MethodName(), 0L, null, null);
                            }
                        }
                        else
                        {
                            CLog.writeError("WanConfiguration.ImageResource is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                        }
                    }
                    else
                    {
                        // An empty name hides the image control while keeping its layout space,
                        // and counts as success. The previous Source remains assigned.
                        imageControl.Visibility = Visibility.Hidden;
                        returnCode = true;
                    }
                }
                else
                {
                    CLog.writeError("imageControl is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Add GSM Details Panel.
        /// </summary>
        /// <param name="parent">Parent decorator</param>
        private static bool CreateGsmDetailsPanel(Decorator parent)
        {
            bool returnCode = false;
            try
            {
                // parent is used without a null check here; AddHardwareDetailsPanel verifies it
                // before calling.
                GsmHardwareDetails gsmDetails = new GsmHardwareDetails();
                if (gsmDetails != null)
                {
                    // The panel goes into the decorator only after Load succeeds, so a failed load
                    // leaves the decorator's previous child in place.
                    if (gsmDetails.Load() == true)
                    {
                        // The child is assigned before populating, so the new panel stays in the
                        // decorator even if populating then fails and false is returned.
                        parent.Child = gsmDetails;
                        returnCode = PopulateGsmDetails(gsmDetails);
                    }
                    else
                    {
                        CLog.writeError("gsmDetails.Load returned error", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                }
                else
                {
                    CLog.writeError("unable to allocate memory for GsmHardwareDetails object", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Add CDMA Details Panel.
        /// </summary>
        /// <param name="parent">Parent decorator</param>
        private static bool CreateCdmaDetailsPanel(Decorator parent)
        {
            bool returnCode = false;
            try
            {
                CdmaHardwareDetails cdmaDetails = new CdmaHardwareDetails();
                if (cdmaDetails != null)
                {
                    // Same order as the GSM path: load, then attach as the child, then fill the
                    // fields.
                    if (cdmaDetails.Load() == true)
                    {
                        parent.Child = cdmaDetails;
                        returnCode = PopulateCdmaDetails(cdmaDetails);
                    }
                    else
                    {
                        CLog.writeError("cdmaDetails.Load returned error", HokusaiLogInfo.MethodName(), 0L, null, null);
                    }
                }
                else
                {
                    CLog.writeError("unable to allocate memory for CdmaHardwareDetails object", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Populate CDMA Hardware Details Panel.
        /// </summary>
        /// <param name="cdmaDetails">CDMA details panel</param>
        private static bool PopulateCdmaDetails(CdmaHardwareDetails cdmaDetails)
        {
            bool returnCode = false;
            try
            {
                // The CDMA card id comes from the MEID, where the GSM panel uses the IMEI.
                // cdmaDetails is not checked for null here: a null argument throws at this
                // assignment and the catch turns it into false.
                cdmaDetails.CardId = WanConfiguration.Meid; 
                cdmaDetails.AdapterDescription = WanConfiguration.WanHardwareIdFriendlyName();
                cdmaDetails.DriverVersion = WanConfiguration.DriverVersion;
                cdmaDetails.FirmwareVersion = WanConfiguration.FirmwareVersion;
                returnCode = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Populate GSM Hardware Details Panel.
        /// </summary>
        /// <param name="gsmDetails">GSM details panel</param>
        private static bool PopulateGsmDetails(GsmHardwareDetails gsmDetails)
        {
            bool returnCode = false;
            try
            {
                if (gsmDetails != null)
                {
                    gsmDetails.CardId = WanConfiguration.Imei;
                    // An empty IMSI shows a fixed message instead of leaving the subscriber field
                    // blank.
                    if (String.IsNullOrEmpty(WanConfiguration.Imsi))
                    {
                        gsmDetails.SubscriberId = "SIM card found. Unable to retrieve IMSI";
                    }
                    else
                    {
                        gsmDetails.SubscriberId = WanConfiguration.Imsi;
                    }
                    gsmDetails.AdapterDescription = WanConfiguration.WanHardwareIdFriendlyName();
                    gsmDetails.DriverVersion = WanConfiguration.DriverVersion;
                    gsmDetails.FirmwareVersion = WanConfiguration.FirmwareVersion;
                    // SubscriberId is assigned above before this SIM check because one branch
                    // below overwrites it.
                    if (WanConfiguration.IsSimPresent == true)
                    {
                        gsmDetails.SimId = WanConfiguration.Iccid;
                    }
                    else if (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.Koodo)
                    {
                        gsmDetails.SimId = "Not Available";
                        gsmDetails.SubscriberId = "Not Available";
                    }
                    else
                    {
                        gsmDetails.SimId = StringResAccess.GetString("IDS_SIM_NOT_INSERTED");
                    }
                    returnCode = true;
                }
                else
                {
                    CLog.writeError("gsmDetails is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            return returnCode;
        }

        /// <summary>
        /// Imports the GDI call that frees the HBITMAP created by Bitmap.GetHbitmap.
        /// GetBitmapSource calls it in a finally block, so the handle is freed even when the
        /// conversion throws.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Convert Bitmap to BitmapSource.
        /// </summary>
        /// <param name="image">An image (nullable)</param>
        /// <returns>BitmapSource representing bitmap, null upon error.</returns>
        private static BitmapSource GetBitmapSource(System.Drawing.Bitmap image)
        {
            BitmapSource bitmap = null;
            try
            {
                // A null image is logged and leaves the result null.
                if (image != null)
                {
                    // Passing a zero palette, an empty rect and default size options converts the
                    // whole bitmap at its own size. The GDI handle from GetHbitmap is released
                    // after the conversion.
                    IntPtr hBitmap = image.GetHbitmap();
                    try
                    {
                        bitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                                                                System.IntPtr.Zero,
                                                                System.Windows.Int32Rect.Empty,
                                                                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }
                    finally
                    {
                        DeleteObject(hBitmap);
                    }
                }
                else
                {
                    CLog.writeError("image is null", HokusaiLogInfo.MethodName(), 0L, null, null);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0L, null, null);
            }
            // Returns null whenever the image is null or the conversion throws, and SetImageSource
            // treats null as failure.
            return bitmap;
        }

        #endregion
    }
}
