using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using SurfaceSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The start: the role the launcher gives the process on its command line, and the start-up
    /// thread's report of the surface software's version to the rack.
    /// </summary>
    public class StartupTests
    {
        /// <summary>
        /// The launcher starts the right-hand surface with "/Name:RightMasterSurface ...
        /// /ScreenNumber:3"; MainWindow reads /Name into StartupParameters and processes it for
        /// screen index 2, and OnMainLoaded gives the device manager the server id it yields; the
        /// name is kept lower-cased, as the surface's name checks compare it.
        /// </summary>
        [Fact]
        public void The_launchers_surface_name_gives_the_process_its_role_and_server_id()
        {
            var parameters = new StartupParameters { IpProcessName = "RightMasterSurface", IpServerName = "local" };

            parameters.ProcessForCurrentNode(2);

            Assert.Equal(Globals.STR_RightMasterSurfaceName, parameters.IpProcessName);
            Assert.Equal(Message.eServerIDs.MasterConsoleRightServeID, parameters.DeviceServerID);
            Assert.Equal(Globals.ConcoleNode.MainRightScreen, parameters.ConsoleNodeType);
            Assert.Equal(2, parameters.ScreenIndex);
        }

        /// <summary>
        /// The start-up thread's system assignments tie surface SV 260 to the rack's version SV
        /// (593), and after the assignment sets it writes the surface's version into that SV.
        /// </summary>
        [Fact]
        public void The_start_up_thread_reports_the_surface_version_to_the_rack()
        {
            var surface = new LayerFaderSurface();
            surface.MyDeviceManager = surface;
            surface.Parent = surface.MyDeviceManager;
            var sys = new AssignmentSet("System Assignments", surface);
            sys.AddAssignment(surface.Name, Globals.STR_AudioRackName, 593, 260, 260, Message.eConnectionControlCodes.PutGetAndSubscribe, Message.eEventMode.Update);
            sys.ActivateSet();
            surface.ToEngine.Clear();

            surface.SetStringValue(SurfaceSv.VersionMain, "1.2.3");

            var sent = Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal((ushort)593, sent.SvParamID);
            Assert.Equal("1.2.3", sent.DataString);
        }
    }
}
