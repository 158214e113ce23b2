using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using SwitchSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SwitchSvIds;

namespace MelriRa.Tests
{
    /// <summary>
    /// A surface switch linked to an audio object's SV through an assignment set, as the device
    /// managers link their controls.
    /// </summary>
    public class SubscriptionTests
    {
        private const ushort AudioSv = 17;
        private const BaseObject.HardwareEventIds MuteKey = BaseObject.HardwareEventIds.Menu_ButtonEventID;

        /// <summary>
        /// Mute1 is on the key, the engine knows audioName as handle 40, and the set links the
        /// switch's Pressed SV to audio SV 17. The engine answers on the switch's Status SV.
        /// </summary>
        private static TestSurface Surface(out SwitchObj mute, out AssignmentSet set, string audioName)
        {
            TestSurface surface = new TestSurface();
            mute = surface.AddSwitch("Mute1");
            surface.HardwareEventMap.Add(MuteKey, "Mute1");
            surface.EngineNames(audioName, 40);
            set = new AssignmentSet("Inputs", surface);
            set.AddAssignment("Mute1", audioName, AudioSv, (ushort)SwitchSv.Pressed, (ushort)SwitchSv.Status);
            return surface;
        }

        private static DataMsg Press(TestSurface surface)
        {
            surface.ToEngine.Clear();
            surface.HardwareEventFunction(new byte[] { 1 }, MuteKey);
            return Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine));
        }

        [Fact]
        public void An_active_assignment_sends_presses_to_the_audio_sv_and_decodes_the_engines_reply()
        {
            TestSurface surface = Surface(out SwitchObj mute, out AssignmentSet set, "Input 1");
            // Activating the set sends one subscription request to handle 40, so the engine sends
            // SV 17's changes to Mute1's Status.
            set.ActivateSet();

            AudioSubscriptionMsg request = Assert.IsType<AudioSubscriptionMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal((ushort)40, request.DestHandle);
            Assert.Equal(AudioSv, request.AudioSubscriberSvID);
            Assert.Equal((ushort)SwitchSv.Status, request.SurfaceSubscriberSvID);
            Assert.Equal(mute.Handle, request.SurfaceSubscriberHandle);

            // A press goes straight to the audio object's handle and SV.
            DataMsg press = Press(surface);
            Assert.Equal((ushort)40, press.DestHandle);
            Assert.Equal(AudioSv, press.SvParamID);
            Assert.Equal(mute.Handle, press.SrcHandle);
            Assert.Equal(new byte[] { 1 }, press.DataBlock);

            // the engine answers on the switch's status SV and wants an ack
            surface.ToEngine.Clear();
            // The ack goes back to the sender, handle 40.
            surface.DmSendMessage(new DataMsg
            {
                DestServerID = surface.DeviceServerID, DestHandle = mute.Handle, SvParamID = (ushort)SwitchSv.Status,
                SourceServerID = Message.eServerIDs.AudioServeID, SrcHandle = 40, DataBlock = new byte[] { 1 }, AckFlag = true
            });
            Assert.Equal(1, mute.getSwitchStatus());
            DataMsg ack = Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal(Message.eMsgType.AckMsg, ack.MessageType);
            Assert.Equal((ushort)40, ack.DestHandle);

            // the switch is on, so its handler makes the next press turn it off
            Assert.Equal(new byte[] { 0 }, Press(surface).DataBlock);
        }

        [Fact]
        public void Deactivating_the_set_unsubscribes_both_ways()
        {
            TestSurface surface = Surface(out SwitchObj mute, out AssignmentSet set, "Input 2");
            set.ActivateSet();
            surface.ToEngine.Clear();

            // Deactivating the set sends one unsubscribe to handle 40. After that a press has
            // nowhere to go.
            set.DeActivateSet();

            AudioUnSubscribeMsg request = Assert.IsType<AudioUnSubscribeMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal((ushort)40, request.DestHandle);
            Assert.Equal(mute.Handle, request.SurfaceSubscriberHandle);
            surface.ToEngine.Clear();
            surface.HardwareEventFunction(new byte[] { 1 }, MuteKey);
            Assert.Empty(surface.ToEngine);
        }

        [Fact]
        public void Renaming_the_audio_channel_moves_the_link_to_the_new_object()
        {
            TestSurface surface = Surface(out SwitchObj mute, out AssignmentSet set, "Input 5");
            // Both names are known before the rename, so the new name resolves to handle 41.
            surface.EngineNames("Input 6", 41);
            set.ActivateSet();
            surface.ToEngine.Clear();

            // Between them, the rename and the reactivation unsubscribe from 40 first, then
            // subscribe to 41.
            set.RenameAudioChannel("Input 5", "Input 6");
            set.ActivateSet();

            Assert.Equal((ushort)40, Assert.IsType<AudioUnSubscribeMsg>(surface.ToEngine[0]).DestHandle);
            Assert.Equal((ushort)41, Assert.IsType<AudioSubscriptionMsg>(surface.ToEngine[1]).DestHandle);
            Assert.Equal("Input 6", set.getFistAudioName());
            Assert.Equal((ushort)41, Press(surface).DestHandle);
        }

        [Fact]
        public void The_engine_naming_the_audio_rack_starts_the_device_once()
        {
            TestSurface surface = new TestSurface();

            // The second naming of the rack must not start the device again. The handle from the
            // naming is kept.
            surface.EngineNames(Globals.STR_AudioRackName, 3);
            surface.EngineNames(Globals.STR_AudioRackName, 3);

            Assert.Equal(1, surface.RackStarts);
            Assert.Equal((ushort)3, surface.GetAudioHandle(Globals.STR_AudioRackName));
        }

        [Fact]
        public void A_reply_or_an_assignment_for_an_unknown_object_is_dropped()
        {
            TestSurface surface = Surface(out SwitchObj mute, out AssignmentSet set, "Input 3");

            // Handle 999 is no object on the surface, so the reply is dropped with no ack, even
            // though one was asked for.
            surface.DmSendMessage(new DataMsg
            {
                DestServerID = surface.DeviceServerID, DestHandle = 999, SvParamID = (ushort)SwitchSv.Status,
                SrcHandle = 40, DataBlock = new byte[] { 1 }, AckFlag = true
            });
            // An assignment whose surface object does not exist sends no subscription.
            set.AddandActivateAssignment("NoSuchSwitch", "Input 3", AudioSv, (ushort)SwitchSv.Pressed, (ushort)SwitchSv.Status);

            Assert.Empty(surface.ToEngine);
            Assert.Equal(0, mute.getSwitchStatus());
        }

        [Fact]
        public void A_reply_or_a_subscription_for_an_unknown_sv_leaves_the_switch_as_it_was()
        {
            TestSurface surface = Surface(out SwitchObj mute, out AssignmentSet set, "Input 4");
            const ushort NoSuchSv = 99;

            // The switch has no SV 99: the value is not taken, and the subscription for it is not
            // made, so the key still sends nothing.
            surface.DmSendMessage(new DataMsg
            {
                DestServerID = surface.DeviceServerID, DestHandle = mute.Handle, SvParamID = NoSuchSv,
                SrcHandle = 40, DataBlock = new byte[] { 1 }, AckFlag = true
            });
            surface.DmSendMessage(new SurfaceSubscriptionMsg
            {
                DestServerID = surface.DeviceServerID, DestHandle = mute.Handle,
                SurfaceSubscriberSvID = NoSuchSv, AudioSubscriberSvID = AudioSv, AudioSubscriberHandle = 40
            });

            Assert.Empty(surface.ToEngine);     // no ack for a value that was not taken
            Assert.Equal(0, mute.getSwitchStatus());
            surface.HardwareEventFunction(new byte[] { 1 }, MuteKey);
            Assert.Empty(surface.ToEngine);
        }
    }
}
