using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;

namespace MelriRa.Tests
{
    public class StateVarsTests
    {
        private const Message.eServerIDs Audio = Message.eServerIDs.AudioServeID;
        private const Message.eServerIDs Centre = Message.eServerIDs.MasterConsoleCentreServeID;

        [Fact]
        public void A_subscriber_is_held_once_and_each_unsubscribe_removes_one_entry()
        {
            StateVarsGain level = new StateVarsGain(0f);

            // A repeat of the same SV, handle and server is refused. The same SV with another
            // handle is a new entry, which makes 3.
            Assert.True(level.SubscribeTo(5, 40, Audio));
            Assert.False(level.SubscribeTo(5, 40, Audio));
            Assert.True(level.SubscribeTo(5, 41, Audio));
            Assert.True(level.SubscribeTo(6, 42, Centre));
            Assert.Equal(3, level.SubscriberList.Count);

            // An unsubscribe has to match the server too. UnSubscribeAll then removes the one
            // remaining Audio entry (5, 41) and returns false once none are left.
            Assert.False(level.UnSubscribe(5, 40, Centre));
            Assert.True(level.UnSubscribe(5, 40, Audio));
            Assert.True(level.UnSubscribeAll(Audio));
            Assert.False(level.UnSubscribeAll(Audio));
            Assert.True(level.UnSubscribeSv(6));
            Assert.Empty(level.SubscriberList);
        }

        /// <summary>
        /// Sends the SV's value to one subscriber as the surface does and decodes the message into
        /// an SV of the same type as the receiving object does.
        /// </summary>
        private static T Relay<T>(T sent, T received) where T : StateVars
        {
            TestSurface surface = new TestSurface();
            // The SV needs a parent on the surface for its notify to reach ToEngine.
            sent.Parent = surface.AddSwitch("Owner");
            sent.SubscribeTo(5, 40, Audio);
            sent.NotifySubscriber();
            DataMsg message = Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal((ushort)5, message.SvParamID);
            sent.Parent.DecodeMessage(message, received);
            return received;
        }

        [Fact]
        public void Each_kind_of_sv_arrives_as_the_value_it_was_sent_with()
        {
            Assert.Equal((byte)200, Relay(new StateVarsSwitch(200), new StateVarsSwitch(0)).Data);
            Assert.Equal((ushort)0xBEEF, Relay(new StateVarsSwitch16(0xBEEF), new StateVarsSwitch16(0)).Data);
            Assert.Equal(0x12345678u, Relay(new StateVarsSwitch32(0x12345678), new StateVarsSwitch32(0)).Data);
            Assert.Equal(-12.5f, Relay(new StateVarsGain(-12.5f), new StateVarsGain(0f)).Data);
            Assert.Equal(2.25f, Relay(new StateVarsTime(2.25f), new StateVarsTime(0f)).Data);
            Assert.Equal("Vox,Kick", Relay(new StateVarsString("Vox,Kick"), new StateVarsString("")).Data);
            Assert.Equal(new byte[] { 1, 2, 3 }, Relay(new StateVarsBlock(new byte[] { 1, 2, 3 }), new StateVarsBlock(new byte[0])).Data);
        }

        [Fact]
        public void A_change_goes_to_every_subscriber_and_a_new_one_gets_the_current_value_alone()
        {
            TestSurface surface = new TestSurface();
            StateVarsSwitch mute = new StateVarsSwitch(1) { Parent = surface.AddSwitch("Owner") };
            mute.SubscribeTo(5, 40, Audio);

            // The last argument sends the current value to the new subscriber alone. Repeating the
            // subscribe adds nothing and sends nothing, so only one message goes out.
            mute.SubscribeTo(6, 41, Message.eServerIDs.AutoControlServerID, true);
            mute.SubscribeTo(6, 41, Message.eServerIDs.AutoControlServerID, true);
            DataMsg current = Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal(new ushort[] { 41, 6 }, new[] { current.DestHandle, current.SvParamID });
            Assert.Equal(new byte[] { 1 }, current.DataBlock);

            surface.ToEngine.Clear();
            // SetAndNotify sends Data and NotifyEventSubscriber sends EventData. Each goes to
            // every subscriber, in the order they subscribed.
            mute.SetAndNotify(0);
            mute.EventData = 7;
            mute.NotifyEventSubscriber();
            Assert.Equal(new[] { "40:5=0", "41:6=0", "40:5=7", "41:6=7" },
                surface.ToEngine.Cast<DataMsg>().Select(m => m.DestHandle + ":" + m.SvParamID + "=" + m.DataBlock[0]));
        }

        /// <summary>
        /// A cue recall with a 450 ms down fade, as AutoInputFaderObj starts it: the fader, at
        /// +5 dB, heads for -5 dB, and the automation timer steps it once per 45 ms tick.
        /// </summary>
        [Fact]
        public void A_fade_down_from_a_level_above_0_dB_reaches_its_target_in_the_fade_time()
        {
            AutoStateVarsGain fader = new AutoStateVarsGain { DownfadeTime = 450, DataFromAudio = 5f, EnableXfad = true };
            // The fade starts from the level now sent to audio, +5 dB.
            fader.DataToAudio = fader.DataFromAudio;
            fader.AutofadTarget = -5f;

            // 450 ms at one step per 45 ms tick is 10 ticks. The range allows one tick either way,
            // and the cap of 100 ends the loop if the fade never finishes.
            int ticks = 1;
            while (!fader.process_XFade() && ticks < 100)
                ticks++;

            Assert.Equal(-5f, fader.DataToAudio);
            Assert.InRange(ticks, 9, 11);
        }

        [Fact]
        public void An_automation_value_for_an_automation_safe_sv_is_not_taken_nor_acked()
        {
            TestSurface surface = new TestSurface();
            SwitchObj owner = surface.AddSwitch("Owner");
            StateVarsGain safe = new StateVarsGain(-10f, false, true);

            // An automation-flagged value for this SV is refused. The SV keeps -10 dB, and no ack
            // goes out even though one was asked for.
            bool taken = owner.DecodeMessage(new DataMsg(Message.eMsgType.DataFloatMsg)
            {
                DataFloat = 0f, AutomationFlag = true, AckFlag = true, SrcHandle = 40, SourceServerID = Audio
            }, safe);

            Assert.False(taken);
            Assert.Equal(-10f, safe.Data);
            Assert.Empty(surface.ToEngine);
        }
    }
}
