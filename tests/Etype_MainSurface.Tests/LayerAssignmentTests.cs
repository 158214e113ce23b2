using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using InputSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// A layer change of the faders as the layer controller makes it (createAssignmentAndRunInputFaderSet):
    /// the fader layer set is deactivated and cleared, filled for the new inputs and activated again,
    /// through MainSurfaceDm's AssignControlToAudio and UnAssignControlToAudio.
    /// </summary>
    public class LayerAssignmentTests
    {
        /// <summary>
        /// These are the engine handles of input 1 and input 17: 71 + 16 = 87.
        /// </summary>
        private const ushort Input1 = 71;
        private const ushort Input17 = 87;

        [Fact]
        public void A_layer_change_moves_the_fader_from_the_old_input_to_the_new_one()
        {
            var surface = new LayerFaderSurface();
            FaderObj fader = surface.AddLayerFader(0);
            // Each input's engine name is tied to its handle, so an assignment by channel name can
            // find it.
            surface.EngineNames(BaseObject.SystemInputChannelNames[0], Input1);
            surface.EngineNames(BaseObject.SystemInputChannelNames[16], Input17);
            var layer = new AssignmentSet("Fader Layer Assignments", surface);
            LayerFaderSurface.AddFaderAssignment(layer, 0, BaseObject.SystemInputChannelNames[0]);
            layer.ActivateSet();
            // The messages from the first activation are dropped, so only the layer change is
            // counted below.
            surface.ToEngine.Clear();

            // The order follows the layer controller: deactivate, clear, refill, then activate.
            // The unsubscribe from the old input goes out before the subscription to the new one.
            layer.DeActivateSet();
            layer.ClearSet();
            LayerFaderSurface.AddFaderAssignment(layer, 0, BaseObject.SystemInputChannelNames[16]);
            layer.ActivateSet();

            // Exactly two messages go out: first the unsubscribe of the fader from input 1's
            // GainLog10, then a subscription to input 17.
            var undone = Assert.IsType<AudioUnSubscribeMsg>(surface.ToEngine[0]);
            Assert.Equal(Input1, undone.DestHandle);
            Assert.Equal((ushort)InputSv.GainLog10, undone.AudioSubscriberSvID);
            Assert.Equal(fader.Handle, undone.SurfaceSubscriberHandle);
            var made = Assert.IsType<AudioSubscriptionMsg>(surface.ToEngine[1]);
            Assert.Equal(Input17, made.DestHandle);
            Assert.Equal(2, surface.ToEngine.Count);

            surface.ToEngine.Clear();
            // Moving the fader now sends its level to input 17 only.
            surface.MoveFader(0, 767);
            Message sent = Assert.Single(surface.ToEngine);
            Assert.Equal(Input17, sent.DestHandle);
            Assert.Equal((ushort)InputSv.GainLog10, sent.SvParamID);
        }

        [Fact]
        public void An_entry_for_a_fader_the_surface_lacks_is_skipped_and_the_rest_of_the_layer_is_assigned()
        {
            var surface = new LayerFaderSurface();
            FaderObj fader = surface.AddLayerFader(0);
            surface.EngineNames(BaseObject.SystemInputChannelNames[0], Input1);
            surface.EngineNames(BaseObject.SystemInputChannelNames[1], (ushort)(Input1 + 1));
            var layer = new AssignmentSet("Fader Layer Assignments", surface);
            // The surface has no fader 1, since only fader 0 was added. This entry is put first to
            // show that it does not stop the entries after it.
            LayerFaderSurface.AddFaderAssignment(layer, 1, BaseObject.SystemInputChannelNames[1]);
            LayerFaderSurface.AddFaderAssignment(layer, 0, BaseObject.SystemInputChannelNames[0]);

            layer.ActivateSet();

            // There is exactly one subscription, from fader 0 to input 1. Nothing is sent for
            // fader 1.
            var made = Assert.IsType<AudioSubscriptionMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal(Input1, made.DestHandle);
            Assert.Equal(fader.Handle, made.SurfaceSubscriberHandle);
            surface.ToEngine.Clear();
            surface.MoveFader(0, 767);
            Assert.Equal(new[] { Input1 }, surface.ToEngine.Select(m => m.DestHandle).ToArray());
        }
    }
}
