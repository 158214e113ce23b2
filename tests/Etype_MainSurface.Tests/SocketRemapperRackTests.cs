using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using MapperSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SocketMapperSvIDs;
using SurfaceSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The socket remapper names and counts a rack's sockets from the rack type the engine reports
    /// (the MegComms rack types, 0 for none), as the device and the remapper each take it.
    /// </summary>
    public class SocketRemapperRackTests
    {
        static SocketRemapperRackTests()
        {
            // read from the console's licence at the program's start (BaseObject.GetConsoleSize)
            BaseObject.MaxInputChannels = 128;
        }

        [Fact]
        public void A_madi_rack_takes_the_madi_socket_names_and_a_rack_not_fitted_keeps_its_sockets()
        {
            var surface = new LayerFaderSurface();
            var mapper = new SocketRemapperObj(surface) { Handle = surface.currentHandle++, Name = "SocketRemapper" };
            surface.ObjectHandleMap.Add(mapper.Handle, mapper);
            surface.ObjectNameMap.Add(mapper.Name, mapper);
            // the remote page button opens the remapping window
            mapper.HardwareEvent(new byte[2], BaseObject.HardwareEventIds.RemotePageButtonDesign);
            var window = (OutputSocketMapper)typeof(SocketRemapperObj).GetField("SocketMapperWindows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mapper);

            RackType(surface, (ushort)SurfaceSv.Rack1Present, 5);
            RackType(mapper, (ushort)MapperSv.Rack1Present, 5);
            RackType(surface, (ushort)SurfaceSv.Rack2Present, 0);
            RackType(mapper, (ushort)MapperSv.Rack2Present, 0);

            Assert.Equal(BaseObject.SystemOutPutMadiSocketNames[64], Text(window.Rack1SocketsArray[63]));
            Assert.Equal(Visibility.Visible, window.Rack1SocketsArray[63].Visibility);
            Assert.Equal(BaseObject.SystemOutPutSocketNames[128], Text(window.Rack2SocketsArray[63]));
            Assert.Equal(Visibility.Visible, window.Rack2SocketsArray[63].Visibility);
        }

        /// <summary>
        /// The engine maps virtual socket 1 to rack output 6: the window marks the virtual socket as
        /// having outputs.
        /// </summary>
        [Fact]
        public void A_virtual_socket_mapped_to_a_rack_output_is_marked_as_having_outputs()
        {
            var surface = new LayerFaderSurface();
            var mapper = new SocketRemapperObj(surface) { Handle = surface.currentHandle++, Name = "SocketRemapper" };
            surface.ObjectHandleMap.Add(mapper.Handle, mapper);
            surface.ObjectNameMap.Add(mapper.Name, mapper);
            mapper.HardwareEvent(new byte[2], BaseObject.HardwareEventIds.RemotePageButtonDesign);
            var window = (OutputSocketMapper)typeof(SocketRemapperObj).GetField("SocketMapperWindows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mapper);

            mapper.EntryPointMessage(new DataMsg { DestHandle = mapper.Handle, SvParamID = (ushort)MapperSv.AssignedOutputsRack1_0, DataBlock = new byte[] { 5 } });

            Assert.True(window.VirtualSocketsArray[0].HasOutputs_Property);
        }

        private static string Text(SocketDisplayBoxControl socket)
        {
            return ((TextBlock)socket.FindName("DisplayTextA")).Text;
        }

        private static void RackType(BaseObject target, ushort sv, byte rackType)
        {
            target.EntryPointMessage(new DataMsg { DestHandle = target.Handle, SvParamID = sv, DataBlock = new[] { rackType } });
        }
    }
}
