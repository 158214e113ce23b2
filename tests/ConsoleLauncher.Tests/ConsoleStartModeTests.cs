using Xunit;

namespace ConsoleLauncher.Tests
{
    /// <summary>
    /// The cold/warm start decision from the last shutdown record (Id 1074) of the System log and
    /// the power switch board's reset warning.
    /// </summary>
    public class ConsoleStartModeTests
    {
        // A 1074 record as the event log gives it: the shutdown type is the fifth Data element.
        private static string ShutdownRecord(string shutdownType)
        {
            // param5 is the only part the cases vary; the other Data values are the same in every
            // record.
            return "<Event xmlns=\"http://schemas.microsoft.com/win/2004/08/events/event\">" +
                   "<System><EventID Qualifiers=\"32768\">1074</EventID></System>" +
                   "<EventData>" +
                   "<Data Name=\"param1\">C:\\Windows\\system32\\shutdown.exe (CONSOLE)</Data>" +
                   "<Data Name=\"param2\">CONSOLE</Data>" +
                   "<Data Name=\"param3\">No title for this reason could be found</Data>" +
                   "<Data Name=\"param4\">0x800000ff</Data>" +
                   "<Data Name=\"param5\">" + shutdownType + "</Data>" +
                   "<Data Name=\"param6\"></Data>" +
                   "</EventData></Event>";
        }

        /// <summary>
        /// A restart is warm by itself. A power off or shutdown is warm only with the board's reset
        /// warning, and an unrecognised type stays cold even with it.
        /// </summary>
        [Theory]
        [InlineData("Power off", false, false, "Hard Power OFF")]
        [InlineData("Power off", true, true, "Hard Power OFF + PS")]
        [InlineData("Restart", false, true, "User Restart")]
        [InlineData("Shutdown", false, false, "Soft Power Down")]
        [InlineData("Shutdown", true, true, "Soft Power Down + PS")]
        [InlineData("Sleep", true, false, "Unknown Power Code")]
        public void A_shutdown_record_and_the_board_warning_decide_warm_or_cold(string shutdownType, bool warnResetStatus, bool warm, string lastStart)
        {
            string shown;

            bool warmStart = ConsoleStartMode.WarmStart(ConsoleStartMode.ShutdownActionType(ShutdownRecord(shutdownType)), warnResetStatus, out shown);

            Assert.Equal(warm, warmStart);
            Assert.Equal(lastStart, shown);
        }

        [Fact]
        public void A_record_without_a_shutdown_type_gives_none_and_so_a_cold_start()
        {
            // There is only one Data element, so there is no fifth one to read the type from.
            string record = "<Event xmlns=\"http://schemas.microsoft.com/win/2004/08/events/event\"><EventData><Data>only one</Data></EventData></Event>";
            string shown;

            string shutdownType = ConsoleStartMode.ShutdownActionType(record);

            Assert.Null(shutdownType);
            // An empty type goes the unknown way: it is cold although the warning is set.
            Assert.False(ConsoleStartMode.WarmStart("", true, out shown));
            Assert.Equal("Unknown Power Code", shown);
        }
    }
}
