using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using FaderSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.FaderSvIds;
using HwId = Galritra.Objects.BaseObject.HardwareEventIds;
using SwitchSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SwitchSvIds;

namespace MelriRa.Tests
{
    /// <summary>
    /// Events read from the surface boards, routed through the device's HardwareEventMap to the
    /// object that owns the control.
    /// </summary>
    public class HardwareEventTests
    {
        private const Message.eServerIDs Audio = Message.eServerIDs.AudioServeID;

        /// <summary>
        /// Clears the outbox first, so the single message checked is the one this event produced.
        /// </summary>
        private static DataMsg Sent(TestSurface surface, HwId id, params byte[] data)
        {
            surface.ToEngine.Clear();
            surface.HardwareEventFunction(data, id);
            return Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine));
        }

        [Fact]
        public void An_event_reaches_the_switch_mapped_to_it_and_a_release_its_released_sv()
        {
            TestSurface surface = new TestSurface();
            SwitchObj up = surface.AddSwitch("Up");
            SwitchObj down = surface.AddSwitch("Down");
            surface.HardwareEventMap.Add(HwId.Up_ButtonEventID, "Up");
            surface.HardwareEventMap.Add(HwId.Down_ButtonEventID, "Down");
            up.getSV((ushort)SwitchSv.Pressed).SubscribeTo(1, 40, Audio);
            up.getSV((ushort)SwitchSv.Released).SubscribeTo(2, 40, Audio);
            down.getSV((ushort)SwitchSv.Pressed).SubscribeTo(3, 40, Audio);

            // A data byte of 1 is a press and goes out on the Pressed subscriber's SV (1). A 0 is
            // a release and goes out on the Released one (2).
            DataMsg press = Sent(surface, HwId.Up_ButtonEventID, 1);
            Assert.Equal(up.Handle, press.SrcHandle);
            Assert.Equal((ushort)1, press.SvParamID);
            Assert.Equal((ushort)2, Sent(surface, HwId.Up_ButtonEventID, 0).SvParamID);
            DataMsg other = Sent(surface, HwId.Down_ButtonEventID, 1);
            Assert.Equal(down.Handle, other.SrcHandle);
            Assert.Equal((ushort)3, other.SvParamID);
        }

        [Fact]
        public void A_momentary_switch_is_on_while_held_and_a_locked_one_ignores_the_key()
        {
            TestSurface surface = new TestSurface();
            SwitchObj talk = surface.AddSwitch("Talk");
            surface.HardwareEventMap.Add(HwId.Menu_ButtonEventID, "Talk");
            // In momentary mode the status follows the key: on while it is held, off when it is
            // let go.
            talk.setSwitchMode((byte)SwitchObj.SwitchModes.Momentary);

            surface.HardwareEventFunction(new byte[] { 1 }, HwId.Menu_ButtonEventID);
            Assert.Equal(1, talk.getSwitchStatus());
            surface.HardwareEventFunction(new byte[] { 0 }, HwId.Menu_ButtonEventID);
            Assert.Equal(0, talk.getSwitchStatus());

            // A locked switch ignores the key, so its status stays 0.
            talk.IsLocked = true;
            surface.HardwareEventFunction(new byte[] { 1 }, HwId.Menu_ButtonEventID);
            Assert.Equal(0, talk.getSwitchStatus());
        }

        [Fact]
        public void A_fader_move_sends_its_calibrated_level_and_the_engines_level_drives_the_motor()
        {
            TestSurface surface = new TestSurface();
            FaderObj fader = surface.Add(FaderObj.Factory(surface, surface.CurrentHandle++, "Fader1"));
            fader.AddDriverFunction((ushort)FaderSv.Position, new FaderDrv(surface, 1, 4));
            // Two calibration points: raw 0 is -90 dB and raw 1000 is +10 dB. Raw 500 lies halfway
            // between them and reads -40 dB.
            fader.CalibrateFader(new float[,] { { 0, -90f }, { 1000, 10f } });
            surface.HardwareEventMap.Add(HwId.HardwareEventID_1, "Fader1");
            fader.getSV((ushort)FaderSv.Position).SubscribeTo(5, 40, Audio);

            // The two bytes come low byte first: 0xF4 + 0x01 × 256 = 500.
            DataMsg level = Sent(surface, HwId.HardwareEventID_1, 0xF4, 0x01);   // raw 500
            Assert.Equal(-40f, level.DataFloat, 3);

            surface.DmSendMessage(new DataMsg(Message.eMsgType.DataFloatMsg)
            {
                DestServerID = surface.DeviceServerID, DestHandle = fader.Handle,
                SvParamID = (ushort)FaderSv.Motor, DataFloat = 0f
            });
            // The motor frame carries the fader number and then the raw position, high byte first.
            // 0 dB maps through the same calibration to raw 900 (-90 + 100 × 900 / 1000).
            byte[] motor = Assert.Single(surface.ToBoards);
            Assert.Equal(new byte[] { 4, 0x03, 0x84 }, new[] { motor[2], motor[3], motor[4] });   // fader 4 to raw 900
        }

        [Fact]
        public void An_event_with_no_mapped_surface_object_is_dropped()
        {
            TestSurface surface = new TestSurface();
            surface.AddSwitch("Up").getSV((ushort)SwitchSv.Pressed).SubscribeTo(1, 40, Audio);
            // Three ways to miss: Up has no map entry, Down names an object that does not exist,
            // and Back names the surface itself.
            surface.HardwareEventMap.Add(HwId.Down_ButtonEventID, "NoSuchSwitch");
            surface.HardwareEventMap.Add(HwId.Back_ButtonEventID, surface.Name);

            surface.HardwareEventFunction(new byte[] { 1 }, HwId.Up_ButtonEventID);
            surface.HardwareEventFunction(new byte[] { 1 }, HwId.Down_ButtonEventID);
            surface.HardwareEventFunction(new byte[] { 1 }, HwId.Back_ButtonEventID);

            Assert.Empty(surface.ToEngine);
        }
    }
}
