using Galritra.Objects;
using Xunit;
using AutoIpGainIds = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class MessageSitesTests
    {
        /// <summary>
        /// An input gain automation object, registered as AutomationCtrlObj registers it, takes the
        /// values that state variables it is subscribed to send: a gain comes as a float data
        /// message, a switch as a plain data message.
        /// </summary>
        [Fact]
        public void State_variable_updates_reach_the_input_gain_automation_values()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            AutoIpGainObj gain = new AutoIpGainObj(dm, 2);
            gain.Handle = dm.CurrentHandle++;
            dm.ObjectHandleMap.Add(gain.Handle, gain);
            try
            {
                StateVarsGain trim = new StateVarsGain(0f) { Parent = gain };
                StateVarsSwitch phase = new StateVarsSwitch() { Parent = gain };
                trim.SubscribeTo((ushort)AutoIpGainIds.A_Trim, gain.Handle, dm.DeviceServerID);
                phase.SubscribeTo((ushort)AutoIpGainIds.A_PhaseSW, gain.Handle, dm.DeviceServerID);

                trim.Data = -6.5f;
                trim.NotifySubscriber();
                phase.Data = 1;
                phase.NotifySubscriber();

                Assert.Equal(-6.5f, ((AutoStateVarsGain)gain.RecallSvMap[AutoIpGainIds.A_Trim]).DataFromAudio);
                Assert.Equal(1, ((AutoStateVarsSwitch)gain.RecallSvMap[AutoIpGainIds.A_PhaseSW]).DataFromAudio);
            }
            finally
            {
                dm.ObjectHandleMap.Remove(gain.Handle);
            }
        }
    }
}
