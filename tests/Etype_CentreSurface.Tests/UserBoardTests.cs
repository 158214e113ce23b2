using Galritra;
using Galritra.Objects;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class UserBoardTests
    {
        /// <summary>
        /// A button packet from the left user-layer board, read as SurfaceUsbClient hands a board's
        /// packets to the centre (a UsbComms named after the board, joined to the device), decoded
        /// through UserDefButtonArray into the id the automation controller registers.
        /// </summary>
        [Fact]
        public void A_user_board_button_reaches_the_switch_the_automation_controller_registers()
        {
            // The start registers the automation controller's hardware events and lifts the boot
            // lock.
            CentreSurfaceDm dm = CentreStart.Started();
            // The switch AddHardwareEventsIn names for HardwareAutoMenu, as CreateSurfaceButton
            // makes it (without its screen button), momentary so that its status shows the press.
            string name = BaseObject.AutomationControlNames[0]; // "MenuSwitch"
            BaseObject registered;
            if (!dm.ObjectNameMap.TryGetValue(name, out registered))
            {
                registered = SwitchObj.Factory(dm, dm.CurrentHandle++, name);
                dm.ObjectHandleMap.Add(registered.Handle, registered);
                dm.ObjectNameMap.Add(registered.Name, registered);
            }
            SwitchObj target = (SwitchObj)registered;
            target.setSwitchMode((byte)SwitchObj.SwitchModes.Momentary);

            UsbComms board = new UsbComms(BaseObject.CDC5UserDefinedButtonsLeftSurfaceUsbThreadString, System.Guid.Empty);
            board.setSurfaceDM(dm);
            using (new CentreStart.Harness())
            {
                // 'b', length 4, button 17 pressed: Encoder_CUE_1_Level, id 503 (HardwareAutoMenu).
                byte[] packet = new byte[64];
                packet[0] = (byte)'b';
                packet[1] = 4;
                packet[2] = 17;
                packet[3] = 1;
                board.ProcessFaderMessage(packet, 1);
            }

            Assert.Equal(1, target.getSwitchStatus());
        }
    }
}
