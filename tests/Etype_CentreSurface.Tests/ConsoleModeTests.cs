using Galritra.Messages;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// Stands where the notification bar window sits; keeps whether it shows the racks.
    /// </summary>
    public sealed class RackNotificationBarEnd
    {
        public bool EnableRacks { get; set; }
    }

    [Collection("CentreSurfaceDm")]
    public class ConsoleModeTests
    {
        private static void SendConsoleMode(CentreSurfaceDm dm, byte mode)
        {
            dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = (ushort)CentreSurfaceDeviceIDs.ConsoleMode,
                DataBlock = new[] { mode }
            });
        }

        /// <summary>
        /// The engine's console mode: only mode 1 lets the notification bar show the racks.
        /// </summary>
        [Fact]
        public void The_engine_console_mode_turns_the_racks_on_the_notification_bar_on_and_off()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            RackNotificationBarEnd bar = new RackNotificationBarEnd();
            dm.notifactionBar = bar;

            SendConsoleMode(dm, 1);
            Assert.True(bar.EnableRacks);

            SendConsoleMode(dm, 2);
            Assert.False(bar.EnableRacks);
        }
    }
}
