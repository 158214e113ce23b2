using System.Threading.Tasks;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using FaderSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.FaderSvIds;
using InputSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// A layer fader's moves, from the hardware event MainSurfaceDm receives to the message it
    /// sends the engine through the link the fader layer assignment made.
    /// </summary>
    public class FaderTests
    {
        private const ushort Input4 = 77;

        private static LayerFaderSurface AssignedSurface(out FaderObj fader)
        {
            var surface = new LayerFaderSurface();
            fader = surface.AddLayerFader(0);
            surface.EngineNames(BaseObject.SystemInputChannelNames[3], Input4);
            var layer = new AssignmentSet("Fader Layer Assignments", surface);
            LayerFaderSurface.AddFaderAssignment(layer, 0, BaseObject.SystemInputChannelNames[3]);
            layer.ActivateSet();
            return surface;
        }

        [Fact]
        public void A_move_of_an_assigned_fader_sets_the_gain_of_its_input()
        {
            LayerFaderSurface surface = AssignedSurface(out FaderObj fader);

            // the engine is asked to send the input's gain back to the fader's motor
            var link = Assert.IsType<AudioSubscriptionMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal(Input4, link.DestHandle);
            Assert.Equal((ushort)InputSv.GainLog10, link.AudioSubscriberSvID);
            Assert.Equal(fader.Handle, link.SurfaceSubscriberHandle);
            Assert.Equal((ushort)FaderSv.Motor, link.SurfaceSubscriberSvID);

            surface.ToEngine.Clear();
            surface.MoveFader(0, 767);   // the 0 dB row of the default table
            surface.MoveFader(0, 531);   // -10 dB

            Assert.Equal(2, surface.ToEngine.Count);
            foreach (Message sent in surface.ToEngine)
            {
                Assert.Equal(Message.eServerIDs.AudioServeID, sent.DestServerID);
                Assert.Equal(Input4, sent.DestHandle);
                Assert.Equal((ushort)InputSv.GainLog10, sent.SvParamID);
            }
            Assert.Equal(0f, ((DataMsg)surface.ToEngine[0]).DataFloat, 3);
            Assert.Equal(-10f, ((DataMsg)surface.ToEngine[1]).DataFloat, 3);
        }

        [Fact]
        public void A_fader_event_with_no_fader_behind_it_is_dropped_and_the_next_event_still_gets_through()
        {
            LayerFaderSurface surface = AssignedSurface(out FaderObj fader);
            // fader 2's event is mapped (addHardwareEventsIn maps all sixteen) but no fader 2 was made
            surface.HardwareEventMap.Add(LayerFaderSurface.FaderEvent(1), BaseObject.LayerFaderNames[1]);
            surface.ToEngine.Clear();

            surface.MoveFader(1, 767);
            surface.MoveFader(2, 767);   // not mapped at all
            Assert.Empty(surface.ToEngine);

            // the failed event released the surface's event lock: an event from another thread
            // (the other fader board's receive thread) still gets through
            Assert.True(Task.Run(() => surface.MoveFader(0, 767)).Wait(5000));
            Assert.Equal(Input4, Assert.Single(surface.ToEngine).DestHandle);
        }
    }
}
