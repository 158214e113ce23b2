using Galritra;
using Galritra.Messages;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The start as the launcher runs it (/Name:LeftMasterSurface): the name through
    /// StartupParameters as MainWindow reads it, then the start-up thread's test port (the fixture
    /// runs them in that order). The dynamics step between them cannot run under Mono.
    /// </summary>
    [Collection("Test port")]
    public class StartPathTests
    {
        private readonly TestPortFixture port;

        public StartPathTests(TestPortFixture fixture)
        {
            port = fixture;
        }

        [Fact]
        public void The_launchers_left_surface_name_opens_the_left_test_port()
        {
            var parameters = port.Surface.Dm.MyMainWindows.ProcessParameters;
            Assert.Equal(Globals.STR_LeftMasterSurfaceName, parameters.IpProcessName);
            Assert.Equal(Message.eServerIDs.MasterConsoleLeftServeID, parameters.DeviceServerID);

            // The left surface's port (6666) answers with the surface's name.
            Assert.Equal("Hello from  " + port.HostName + " leftmastersurface", port.Hello);
        }
    }
}
