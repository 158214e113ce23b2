using Galritra.Messages;
using Galritra.Objects;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class HardwareEventTests
    {
        /// <summary>
        /// The engine's remote "next cue" call (first-commit id 89) presses the automation
        /// controller's Next switch, the one AddHardwareEventsIn maps the Next key under.
        /// </summary>
        [Fact]
        public void A_remote_next_cue_call_presses_the_next_switch()
        {
            // The start maps the keys (AddHardwareEventsIn) and lifts the boot lock.
            CentreSurfaceDm dm = CentreStart.Started();
            SwitchObj next = (SwitchObj)dm.ObjectNameMap[BaseObject.AutomationControlNames[5]];
            next.setSwitchMode((byte)SwitchObj.SwitchModes.Momentary);
            using (new CentreStart.Harness())
            {
                dm.EntryPointMessage(new DataMsg
                {
                    MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                    DestHandle = dm.Handle,
                    SvParamID = 89,
                    DataBlock = new byte[] { 1 }
                });
            }

            Assert.Equal(1, next.getSwitchStatus());
        }
    }
}
