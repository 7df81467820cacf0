using DetectWanInterface;
using Xunit;
using static Wananc.Tests.WanancTestHost;

namespace Wananc.Tests
{
    /// <summary>
    /// wananc.exe's start-up: MainForm made as Program.Main makes it, shown, and its device start-up
    /// run against the card stand-in; then what the main window shows.
    /// </summary>
    public class MainFormTests
    {
        [Fact]
        public void StartupShowsTheSignupPanelOfTheSimsProviderOrTheNoCardError()
        {
            OnUiThread(() =>
            {
                try
                {
                    Card();
                    using (MainForm form = StartMainForm())
                    {
                        Assert.Contains("Mobile broadband from Bluebird Mobile", Shown(form, "lblWelcome"));
                        Assert.Null(Shown(form, "lblMessage1"));
                        form.Close();
                    }

                    Card("WANCOM_HWID", "0");
                    using (MainForm form = StartMainForm())
                    {
                        Assert.Null(Shown(form, "lblWelcome"));
                        Assert.Equal("No mobile broadband card was found in this computer.", Shown(form, "lblMessage1"));
                        form.Close();
                    }
                }
                finally
                {
                    Card();
                }
            });
        }
    }
}
