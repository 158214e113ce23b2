using System.Linq;
using Galritra.Objects;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The socket assignment controller, the first object CreateSurfaceObjects makes after the
    /// socket remapper: it makes one rack map per rack, named from RackControllerNames and set up
    /// for that rack's type.
    /// </summary>
    public class SocketAssignTests
    {
        [Fact]
        public void The_socket_assignment_makes_a_map_for_each_of_the_six_racks()
        {
            var surface = new SurfaceFixture();

            surface.Add(new SocketAssignObj(surface.Dm), "SocketAssignCtl");

            RackMapObj[] racks = BaseObject.RackControllerNames.Select(name => Assert.IsType<RackMapObj>(surface.Dm.ObjectNameMap[name])).ToArray();
            Assert.Equal(new[] { BaseObject.e_I_O_Racks.Local_IO_Rack, BaseObject.e_I_O_Racks.Fx_IO_Rack, BaseObject.e_I_O_Racks.External_Rack_1,
                BaseObject.e_I_O_Racks.External_Rack_2, BaseObject.e_I_O_Racks.Waves_FX, BaseObject.e_I_O_Racks.Aux_Rack }, racks.Select(r => r.RackType).ToArray());
            // the aux rack takes its own socket counts
            Assert.Equal(BaseObject.AuxRackMaxInput, racks[5].MaxInputs);
            Assert.Equal(BaseObject.AuxRackMaxOutput, racks[5].MaxOutputs);
        }
    }
}
