using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using SurfaceSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// Channel modes: the start-up thread's assignChannelMode ties the rack's channel mode block
    /// (SV 478, one mode byte per channel pair) to the surface's event (232) and status (233)
    /// blocks, and ProcessSetChannelBlockMode applies each status block to the input mapping that
    /// the strips and the meters read.
    /// </summary>
    public class ChannelModeTests
    {
        static ChannelModeTests()
        {
            // read from the console's licence at the program's start (BaseObject.GetConsoleSize)
            BaseObject.MaxInputChannels = 128;
        }

        private static void EngineSends(LayerFaderSurface surface, AudioSubscriptionMsg subscribed, byte[] block)
        {
            surface.ObjectHandleMap[subscribed.SurfaceSubscriberHandle].EntryPointMessage(new DataMsg
            {
                DestHandle = subscribed.SurfaceSubscriberHandle, DestServerID = surface.DeviceServerID,
                SvParamID = subscribed.SurfaceSubscriberSvID, DataBlock = block
            });
        }

        [Fact]
        public void A_channel_pair_the_engine_makes_stereo_is_mapped_as_one_stereo_channel()
        {
            var surface = new LayerFaderSurface();
            var modes = new AssignmentSet("CHANNEL MODES", surface);
            modes.AddAssignment(surface.Name, Globals.STR_AudioRackName, 478, 232, 233, Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
            modes.ActivateSet();
            var subscribed = Assert.IsType<AudioSubscriptionMsg>(Assert.Single(surface.ToEngine));
            // the engine's answer to the subscription: the modes at start, which the surface only counts
            EngineSends(surface, subscribed, new byte[BaseObject.MaxInputChannels / 2]);

            var block = new byte[BaseObject.MaxInputChannels / 2];
            block[2] = (byte)ChannelModeStatusFlags.Channel_Stereo;
            EngineSends(surface, subscribed, block);

            Assert.True(surface.I_O_MappingObj.TestChannelForStereo(5));
            Assert.Equal((ushort)4, surface.I_O_MappingObj.getMonoInputIndex(5));
            Assert.False(surface.I_O_MappingObj.TestChannelForStereo(6));
            Assert.Same(block, ((StateVarsBlock)surface.SvMap[SurfaceSv.ChannelModeBlockDataEvent]).Data);
        }
    }
}
