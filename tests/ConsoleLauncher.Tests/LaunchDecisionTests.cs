using Galritra.Objects;
using Xunit;

namespace ConsoleLauncher.Tests
{
    /// <summary>
    /// The launch decision: MainWindow's constructor sets the boards and titles of the licensed
    /// console type; an unlicensed one opens the invalid-setup window instead, and then onLoaded
    /// starts neither WindowDisableTimer nor launchTimer.
    /// </summary>
    public class LaunchDecisionTests
    {
        [Fact]
        public void LicensedCdc5_TakesTheCdc5LaunchBranch()
        {
            // What GetConsoleSize sets for a CDC5 licence of 48x24 (no licence is in this
            // machine's registry, so the constructor's own call leaves these as they are).
            BaseObject.CDC_Consoletype = BaseObject.eCDC_ConsoleType.Console_Type_CDC5;
            BaseObject.ConsoletypeShortString = "CDC5";
            BaseObject.MaxOutputChannels = 24;
            MainWindow.iSErrorMsgWindowActive = false;

            var window = new MainWindow();

            Assert.False(MainWindow.iSErrorMsgWindowActive);
            Assert.StartsWith("CDC5 Console Launcher", window.Title);
            Assert.Equal("CDC5 48x24 Loader", window.Loader_Title.Content);
            Assert.Equal(BaseObject.CDC5PowerDistributionBoardUsbUsbThreadString, MainWindow.PwrDispUsbThreadString);
        }
    }
}
