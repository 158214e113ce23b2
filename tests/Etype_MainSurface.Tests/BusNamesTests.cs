using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using SurfaceSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The engine's bus name updates (one name SV per output bus from BusA_LeftBusName, then the
    /// mixes from BusLMix_LeftBusName) run ProcessBusName_Function, which keeps each name in
    /// MainSurfaceDm.BusNamesArr at its output strip's index: the mixes first, then the buses. The
    /// pop-outs (bus sends, output trim, GEQ, dynamics out) read it there through getBusName.
    /// </summary>
    public class BusNamesTests
    {
        [Fact]
        public void An_engine_bus_name_update_is_kept_at_its_output_strip_index()
        {
            var surface = new LayerFaderSurface();

            FromEngine(surface, SurfaceSv.BusC_LeftBusName, "Drums");
            FromEngine(surface, SurfaceSv.BusRMix_RightBusName, "Main R");

            // Bus C's left half is output bus 5 (index 4), shown after the mix strips.
            Assert.Equal("Drums", surface.getBusName(BaseObject.MaxMixChannels + 4));
            Assert.Equal("Main R", surface.getBusName((int)BaseObject.MixTypes.MIX_TYPE_RIGHT));
            Assert.Equal("Bus Error", surface.getBusName(BaseObject.MaxMixChannels + 5));
        }

        private static void FromEngine(LayerFaderSurface surface, SurfaceSv sv, string name)
        {
            var update = new DataMsg { DataString = name, SvParamID = (ushort)sv, DestHandle = surface.Handle, DestServerID = surface.DeviceServerID };
            surface.ObjectHandleMap[update.DestHandle].EntryPointMessage(update);
        }
    }
}
