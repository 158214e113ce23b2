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

        /// <summary>
        /// The assign controller's assign mode lights its top assign key (AssignTop) and makes it
        /// flash fast; leaving the mode turns the key off again.
        /// </summary>
        [Fact]
        public void Assign_mode_lights_and_flashes_the_top_assign_key_and_its_exit_clears_it()
        {
            var surface = new BoardSurface();
            var assign = new AssignControllerObj(surface);
            var top = (SwitchObj)surface.ObjectNameMap["AssignTop"];
            surface.Writes.Clear();

            assign.AssignFunction(0);

            Assert.Equal(1, ((StateVarsSwitch)top.getSV((ushort)StateVariableIDs.SwitchSvIds.Status)).Data);
            Assert.Contains(surface.Writes, cmd => (cmd[3] & 0x0F) == (int)SwitchDrv.SwitchFlash.LED_FAST_PHASE_1);

            assign.AssignExitFunction(0);

            Assert.Equal(0, ((StateVarsSwitch)top.getSV((ushort)StateVariableIDs.SwitchSvIds.Status)).Data);
        }
    }
}
