using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class DelayGroupTests
    {
        /// <summary>
        /// AudioRackRunnin assigns the engine's first delay-group controller (its Setup control) to
        /// the surface's DelayGroupSetupMode; a press there runs DelayGroupSetup_Function, which
        /// opens the delay-group window and so clears the VCA window's create switch.
        /// </summary>
        [Fact]
        public void The_engines_delay_group_setup_press_runs_its_handler()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            bool running = dm.AudioRunningFlag;
            try
            {
                dm.AudioRunningFlag = true;
                dm.SetSwitchValue(CentreSurfaceDeviceIDs.VCAWndCreate, 1);

                dm.EntryPointMessage(new DataMsg
                {
                    MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                    DestHandle = dm.Handle,
                    SvParamID = (ushort)CentreSurfaceDeviceIDs.DelayGroupSetupMode,
                    DataBlock = new byte[] { 1 }
                });

                Assert.Equal(1, dm.GetSwitchValue(CentreSurfaceDeviceIDs.DelayGroupSetupMode));
                Assert.Equal(0, dm.GetSwitchValue(CentreSurfaceDeviceIDs.VCAWndCreate));
            }
            finally
            {
                dm.SetSwitchValue(CentreSurfaceDeviceIDs.VCAWndCreate, 0);
                dm.AudioRunningFlag = running;
            }
        }
    }
}
