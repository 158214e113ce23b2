using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Xunit;
using Ids = Galritra.Objects.BaseObject.HardwareEventIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// Fader calibration: the boards' calibration replies kept for SetupCalibration, and the
    /// calibration tables (FaderCalData.faderDataTable) the faders convert their positions with.
    /// </summary>
    public class CalibrationTests : IClassFixture<SurfaceFixture>
    {
        private readonly SurfaceFixture f;

        public CalibrationTests(SurfaceFixture fixture)
        {
            f = fixture;
        }

        /// <summary>'c' 'f': records of fader number and two 16-bit values, low byte first.</summary>
        private static byte[] CalibrationReply(params byte[] records)
        {
            var message = new byte[3 + records.Length];
            message[0] = (byte)'c';
            message[1] = (byte)message.Length;
            message[2] = (byte)'f';
            records.CopyTo(message, 3);
            return SurfaceFixture.Packet(message);
        }

        [Fact]
        public void CalibrationReply_IsKeptPerFaderForSetupCalibration()
        {
            f.Board(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString).ProcessFaderMessage(
                CalibrationReply(1, 0x10, 0x27, 0xD0, 0x07, 2, 0xE8, 0x03, 0x64, 0x00), 1);
            f.Board(BaseObject.CDC6424RightFaderSurfaceUsbThreadString).ProcessFaderMessage(
                CalibrationReply(0, 0xFF, 0x03, 0x0A, 0x00), 1);

            UsbComms.FaderCalibrationTable[] tables = UsbComms.fadercalib();
            Assert.Equal(new[] { 10000f, 2000f }, new[] { tables[1].Table[1, 0], tables[1].Table[1, 1] });
            Assert.Equal(new[] { 1000f, 100f }, new[] { tables[2].Table[2, 0], tables[2].Table[2, 1] });
            // the right board's faders are kept after the left board's eight
            Assert.Equal(new[] { 1023f, 10f }, new[] { tables[8].Table[8, 0], tables[8].Table[8, 1] });
        }

        [Fact]
        public void CalibrationReply_ForAFaderTheBoardHasNot_IsNotKept()
        {
            // fader 13 of a board with 8, then a record cut short
            f.Board(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString).ProcessFaderMessage(
                CalibrationReply(13, 0x10, 0x27, 0xD0, 0x07, 5, 0x10, 0x27), 1);

            Assert.Null(UsbComms.fadercalib()[5]);
            Assert.Null(UsbComms.fadercalib()[13]);
        }

        [Fact]
        public void TableRowWritten_IsReadBackByTheFaderItCalibrates()
        {
            var table = new FaderCalData.faderDataTable();
            var fader = f.Add(new FaderObj(f.Dm), "CalibratedFader4", Ids.AnalogFader4);

            // this fader reaches 0 dB at 700 rather than 767
            table.setData(2, 700, 0);
            fader.CalibrateFader(table.Table_10dBs, 0);
            f.Board(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'f', 5, 3, 0xBC, 0x02), 1);

            Assert.Equal(new[] { 700f, 0f }, new[] { table.Table_0dBs[2, 0], table.Table_0dBs[2, 1] });
            Assert.Equal(0f, ((StateVarsGain)fader.getSV((ushort)StateVariableIDs.FaderSvIds.Position)).Data);
        }
    }
}
