using System.Reflection;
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
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            if (!dm.HardwareEventMap.ContainsKey(BaseObject.HardwareEventIds.HardwareAutoMenu))
            {
                dm.AutomationController.AddHardwareEventsIn();
            }
            SwitchObj next = (SwitchObj)dm.ObjectNameMap[BaseObject.AutomationControlNames[5]];
            next.setSwitchMode((byte)SwitchObj.SwitchModes.Momentary);
            // The boot lock that GoStartupThread releases at its end.
            PropertyInfo bootLock = typeof(CentreSurfaceDm).GetProperty("HardwareBootLocked", BindingFlags.NonPublic | BindingFlags.Static);
            object locked = bootLock.GetValue(null);
            bootLock.SetValue(null, false);
            try
            {
                dm.EntryPointMessage(new DataMsg
                {
                    MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                    DestHandle = dm.Handle,
                    SvParamID = 89,
                    DataBlock = new byte[] { 1 }
                });
            }
            finally
            {
                bootLock.SetValue(null, locked);
            }

            Assert.Equal(1, next.getSwitchStatus());
        }
    }
}
