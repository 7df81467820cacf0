/*
 * Provides a RequestNavigate handler that opens a hyperlink's target by handing its URI string to
 * Process.Start. WebpageLauncher builds a new delegate over the private handler on every read. The
 * handler logs failures instead of throwing, so a bad link leaves the page as it is.
 */
using System;
using System.Diagnostics;

using Evritra.MobileBroadband.Logging;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    //
    // Handles web page requests
    //
    public sealed class WanHyperlinkHandler
    {
        #region Public Properties

        //
        // Property used to navigate to web page hyperlink
        // 
        public System.Windows.Navigation.RequestNavigateEventHandler WebpageLauncher
        {
            // Wraps HandleRequestNavigate bound to this instance, so the handler object stays
            // reachable for as long as the delegate is attached.
            get { return new System.Windows.Navigation.RequestNavigateEventHandler(HandleRequestNavigate); }
        }
        #endregion

        #region Private Members

        //
        // EventHandler for navigating to a hyperlink
        //
        private System.Windows.Navigation.RequestNavigateEventHandler HyperlinkHandler;
        #endregion

        //
        // Constructor
        //
        public WanHyperlinkHandler()
        {
            try
            {
                HyperlinkHandler = new System.Windows.Navigation.RequestNavigateEventHandler(HandleRequestNavigate);
                if (HyperlinkHandler == null)
                {
                    CLog.writeError("HyperlinkHandler is null",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
                throw;
            }
        }

        //
        // Event to trap navigation to a specified hyperlink
        //
        private void HandleRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs args)
        {
            try
            {
                if (args != null && null != args.Uri)
                {
                    // The whole URI, scheme included, is passed as the name to start. Any
                    // exception from starting it is caught and logged below.
                    Process.Start(args.Uri.ToString());
                }
                else
                {
                    CLog.writeError("args or args.Uri is null",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
    }
}
