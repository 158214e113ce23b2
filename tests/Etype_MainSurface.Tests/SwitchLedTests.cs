using System.Collections.Generic;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The key colours the main surface sets (the layer controller's select keys, the master
    /// fader keys) reach the switch board as the colour nibble of its LED command.
    /// </summary>
    public class SwitchLedTests
    {
        private sealed class BoardSurface : MainSurfaceDm
        {
            public readonly List<byte[]> Writes = new List<byte[]>();

            public BoardSurface() : base(null)
            {
            }

            public override void CallUsbWriteFunction(int device, byte[] data)
            {
                Writes.Add((byte[])data.Clone());
            }
        }

        /// <summary>
        /// A select key lit as the layer controller lights a ripple-select key (OnRippleSelectColour,
        /// GreenOn; other keys take RED and OFF) sends green, the colour the board knows.
        /// </summary>
        [Fact]
        public void A_ripple_select_key_lights_green_on_the_board()
        {
            var surface = new BoardSurface();
            SwitchObj key = SwitchObj.Factory(surface, surface.currentHandle++, "Select 1");
            key.AddDriverFunction((ushort)StateVariableIDs.SwitchSvIds.Status, new SwitchDrv(surface, 0, BaseObject.FaderSwitchRef.FD1_SOLO));
            ((StateVarsSwitch)key.getSV((ushort)StateVariableIDs.SwitchSvIds.Status)).Data = 1;
            surface.Writes.Clear();

            key.SetupSwitchColours(SwitchDrv.SwitchColours.GreenOn, SwitchDrv.SwitchColours.SwitchOffColour);

            Assert.NotEmpty(surface.Writes);
            Assert.All(surface.Writes, cmd => Assert.Equal((int)SwitchDrv.SwitchColours.GREEN, cmd[3] >> 4));
        }
    }
}
