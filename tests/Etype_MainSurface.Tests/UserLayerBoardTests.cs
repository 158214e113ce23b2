using System.Reflection;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// Button packets from the user-layer boards of a five-layer console, decoded through
    /// UserDefButtonArray into the ids that the user button banks register.
    /// </summary>
    public class UserLayerBoardTests : IClassFixture<SurfaceFixture>
    {
        private readonly SurfaceFixture f;

        public UserLayerBoardTests(SurfaceFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// A user button switch as UserDefsButtonsObj.Initdata creates it, momentary so that its
        /// status shows the press.
        /// </summary>
        private SwitchObj UserButton(int nameIndex)
        {
            var sw = f.Add(SwitchObj.Factory(f.Dm, 0, BaseObject.UserDefButtonsNames[nameIndex]), BaseObject.UserDefButtonsNames[nameIndex]);
            sw.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.Momentary;
            return sw;
        }

        [Fact]
        public void UserBoardButtons_ReachTheUserButtonsTheirBankRegisters()
        {
            // the two banks as MainSurfaceDm.AddExtraObjects creates them and AddExtraObjectsHardware registers them
            new UserDefsButtonsObj(f.Dm, true) { BaseAddress = 0 }.addHardwareEventsIn();
            new UserDefsButtonsObj(f.Dm, false) { BaseAddress = 1 }.addHardwareEventsIn();
            var left8 = UserButton(7);
            var right5 = UserButton(BaseObject.MaxUserDefButtons + 4);

            // 'b', length 4, button 7 pressed on the left board: CDC5_LCD_Button_8, the left bank's button 8
            f.Board(BaseObject.CDC5UserDefinedButtonsLeftSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'b', 4, 7, 1), 1);
            // the right board counts from CDC5_EncoderHWButton1: its button 4 is CDC5_LCD_Button_17, the right bank's button 5
            f.Board(BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString).ProcessFaderMessage(SurfaceFixture.Packet((byte)'b', 4, 4, 1), 1);

            Assert.Equal(1, left8.getSwitchStatus());
            Assert.Equal(1, right5.getSwitchStatus());
        }

        /// <summary>
        /// Set 2 chosen before Set 1 ever was leaves the set switches and the replayed buttons at
        /// Set 1 (UserSetFunction), so Set 1 stays the active set, whose buttons 0 to 9 take their
        /// texts. The bank's button texts hold no text yet, so the replay draws nothing.
        /// </summary>
        [Fact]
        public void Set2BeforeSet1_KeepsSet1Active()
        {
            var bank = new UserDefsButtonsObj(f.Dm, false);
            for (int x = 0; x < BaseObject.MaxUserDefButtons; x++)
            {
                bank.SvMap[(StateVariableIDs.UserDefButtonsCtrl)x] = new StateVarsString(null);
            }

            bank.UserSetFunction((ushort)StateVariableIDs.UserDefButtonsCtrl.UserSet2);

            Assert.Equal(StateVariableIDs.UserDefButtonsCtrl.UserSet1, typeof(UserDefsButtonsObj).GetField("WhichSet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bank));
        }
    }
}
