using Galritra.Messages;
using Xunit;
using AutoSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs;

namespace Etype_AutoSurface.Tests
{
    public class MsgTypeTests
    {
        /// <summary>
        /// The engine's update of one of the device's SVs comes as a plain data message, as every
        /// string SV sends it: the device takes the value.
        /// </summary>
        [Fact]
        public void An_engine_data_message_sets_the_device_sv()
        {
            AutoSurfaceDm dm = AutoSurfaceDm.DM;

            dm.EntryPointMessage(new DataMsg { DestHandle = dm.Handle, SvParamID = (ushort)AutoSurfaceDeviceIDs.CmdLoadSnapShotReply, DataString = "Loaded" });

            Assert.Equal("Loaded", dm.GetStringValue(AutoSurfaceDeviceIDs.CmdLoadSnapShotReply));
        }
    }
}
