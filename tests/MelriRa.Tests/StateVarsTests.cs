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

            Assert.True(level.SubscribeTo(5, 40, Audio));
            Assert.False(level.SubscribeTo(5, 40, Audio));
            Assert.True(level.SubscribeTo(5, 41, Audio));
            Assert.True(level.SubscribeTo(6, 42, Centre));
            Assert.Equal(3, level.SubscriberList.Count);

            Assert.False(level.UnSubscribe(5, 40, Centre));
            Assert.True(level.UnSubscribe(5, 40, Audio));
            Assert.True(level.UnSubscribeAll(Audio));
            Assert.False(level.UnSubscribeAll(Audio));
            Assert.True(level.UnSubscribeSv(6));
            Assert.Empty(level.SubscriberList);
        }
    }
}
