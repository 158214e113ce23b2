using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using SettingsLibIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.SettingsLibIDs;

namespace Etype_MainSurface.Tests
{
    public class MsgTypeTests
    {
        /// <summary>
        /// The rack's settings-library command SV reaches the surface's settings-library object as
        /// a plain data message, as every string SV sends it: the object takes the text.
        /// </summary>
        [Fact]
        public void A_settings_library_command_from_the_rack_is_taken()
        {
            var surface = new LayerFaderSurface();
            var library = new SettingsLibCtlObj(surface) { Handle = surface.currentHandle++ };
            surface.ObjectHandleMap[library.Handle] = library;

            surface.DmSendMessage(new DataMsg
            {
                DestHandle = library.Handle, DestServerID = surface.DeviceServerID,
                SvParamID = (ushort)SettingsLibIDs.XSettingsLibCmd, DataString = "<Cmd/>"
            });

            Assert.Equal("<Cmd/>", library.SettinglibCommand_Sv.Data);
        }
    }
}
