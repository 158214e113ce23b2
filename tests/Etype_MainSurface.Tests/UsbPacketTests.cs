using System.Linq;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Xunit;
using Ids = Galritra.Objects.BaseObject.HardwareEventIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// Packets read from the surface boards, decoded by UsbComms/UsbMessageDecode into hardware
    /// events that MainSurfaceDm hands to the object registered for them.
    /// </summary>
    public class UsbPacketTests : IClassFixture<SurfaceFixture>
    {
        private readonly SurfaceFixture f;

        public UsbPacketTests(SurfaceFixture fixture)
        {
            f = fixture;
        }

        private static float Position(FaderObj fader)
        {
            return ((StateVarsGain)fader.getSV((ushort)StateVariableIDs.FaderSvIds.Position)).Data;
        }

        [Fact]
        public void FaderMessage_MovesTheFaderOfItsBoard_InDbOfItsCalibrationTable()
        {
            var table = new FaderCalData.faderDataTable();
            var left1 = f.Add(new FaderObj(f.Dm), "UsbLeftFader1", Ids.AnalogFader1);
            var right1 = f.Add(new FaderObj(f.Dm), "UsbRightFader1", Ids.AnalogFader9);
            left1.CalibrateFader(table.Table_10dBs, 0);
            right1.CalibrateFader(table.Table_10dBs, 0);

            // 'f', length 5, fader 0 at 767 (0x02FF): the 0 dB row of the table
            f.Board(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'f', 5, 0, 0xFF, 0x02), 1);
            // the right board numbers its faders from 0 too; they are faders 9 to 16
            f.Board(BaseObject.CDC6424RightFaderSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'f', 5, 0, 0xFF, 0x03), 1);

            Assert.Equal(0f, Position(left1));
            Assert.Equal(10f, Position(right1));
        }

        [Fact]
        public void ButtonMessages_InOnePacket_ReachTheSwitchesOfTheirBoard()
        {
            var select2 = f.Add(new SwitchObj(f.Dm), "UsbSelect2", Ids.CDC6_SelectButton2);
            select2.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.Momentary;
            var probe = f.Add(new EventProbe(f.Dm), "UsbButtons", Ids.CDC6_TouchSenseKey2, Ids.CDC6_SelectButton9, Ids.ParButtonRight);

            // two 'b' messages packed in one read: select 2 pressed, touch key 2 released
            f.Board(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'b', 4, 2, 1, (byte)'b', 4, 3, 0), 1);
            // the right fader board's buttons follow the left board's 16
            f.Board(BaseObject.CDC6424RightFaderSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'b', 4, 0, 1), 1);
            f.Board(BaseObject.CDC6424MasterFaderSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'b', 4, 1, 1), 1);

            Assert.Equal(1, select2.getSwitchStatus());
            Assert.Equal(new[] { Ids.CDC6_TouchSenseKey2, Ids.CDC6_SelectButton9, Ids.ParButtonRight }, probe.Events.Select(e => e.Key).ToArray());
            Assert.Equal(new byte[] { 0 }, probe.Events[0].Value);
        }

        [Fact]
        public void EncoderMessage_SendsTheStepTimesTheSpeed_ToItsEncoder()
        {
            var probe = f.Add(new EventProbe(f.Dm), "UsbEncoders", Ids.Encoder1, Ids.CDC5_EncoderKnob2);

            // encoder 12 of the layer board one step back, read 10 reads after the previous one: speed 3
            f.Board(BaseObject.CDC6424LayerSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'e', 4, 12, 0xFE), 10);
            // the right user board has its own encoder table; the first read counts from 0: speed 2
            f.Board(BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'e', 4, 1, 1), 20);

            Assert.Equal(Ids.Encoder1, probe.Events[0].Key);
            Assert.Equal(new byte[] { 0xFA, 0xFF }, probe.Events[0].Value);
            Assert.Equal(Ids.CDC5_EncoderKnob2, probe.Events[1].Key);
            Assert.Equal(new byte[] { 2, 0 }, probe.Events[1].Value);
        }

        [Fact]
        public void PowerBoardMessages_ReachThePowerEvents()
        {
            var probe = f.Add(new EventProbe(f.Dm), "UsbPower", Ids.PowerControlSurfaceBatteryPowerOn051,
                Ids.PowerControlSurfaceShortButtonPressed051, Ids.PowerControlSurfaceLongButtonPressed051, Ids.PowerControlSurfaceInitOK051);
            var power = f.Board(BaseObject.PowerControlSurfaceUsbThreadString);

            power.ProcessFaderMessage(SurfaceFixture.Packet((byte)'p', 3, 1), 1);
            power.ProcessFaderMessage(SurfaceFixture.Packet((byte)'v', 3, (byte)'s', (byte)'v', 3, (byte)'t', (byte)'v', 3, (byte)'v'), 2);

            Assert.Equal(new[] { Ids.PowerControlSurfaceBatteryPowerOn051, Ids.PowerControlSurfaceShortButtonPressed051,
                Ids.PowerControlSurfaceLongButtonPressed051, Ids.PowerControlSurfaceInitOK051 }, probe.Events.Select(e => e.Key).ToArray());
        }

        [Fact]
        public void DebugTimeoutAndErrorMessages_SendNoEvent_AndTheMessageBehindThemIsStillDecoded()
        {
            var probe = f.Add(new EventProbe(f.Dm), "UsbAfterLogOnly", Ids.CDC6_SelectButton4, Ids.CDC6_TouchSenseKey4, Ids.CDC6_SelectButton5);
            var left = f.Board(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString);

            // 'd' text print, 't' touch record, 'x' board reset after watchdog, then select 4 pressed
            left.ProcessFaderMessage(SurfaceFixture.Packet((byte)'d', 5, 0, (byte)'o', (byte)'k',
                (byte)'t', 4, 3, 1, (byte)'x', 3, 0x2A, (byte)'b', 4, 6, 1), 1);

            Assert.Equal(new[] { Ids.CDC6_SelectButton4 }, probe.Events.Select(e => e.Key).ToArray());
        }

        [Fact]
        public void MalformedPackets_SendNoEvent()
        {
            var probe = f.Add(new EventProbe(f.Dm), "UsbMalformed", Ids.CDC6_SelectButton6, Ids.CDC6_TouchSenseKey6, Ids.AnalogFader6);
            var left = f.Board(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString);

            left.ProcessFaderMessage(new byte[] { (byte)'b' }, 1);                          // shorter than type and length
            left.ProcessFaderMessage(new byte[] { (byte)'b', 6, 10, 1 }, 1);                // length beyond the read
            left.ProcessFaderMessage(SurfaceFixture.Packet((byte)'b', 5, 10, 1, 11), 1);   // odd button payload
            left.ProcessFaderMessage(SurfaceFixture.Packet((byte)'f', 5, 8, 0xFF, 0x02), 1); // fader number past the board's 8
            left.ProcessFaderMessage(SurfaceFixture.Packet((byte)'q', 3, 1), 1);            // unknown type

            Assert.Empty(probe.Events);
        }
    }
}
