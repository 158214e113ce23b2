using Galritra.Objects;
using Xunit;
using FaderSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.FaderSvIds;

namespace MelriRa.Tests
{
    public class MsgTypeTests
    {
        /// <summary>
        /// A time SV sends its value as a float, as every other float SV does; the fader that
        /// subscribes to it on the same surface takes it.
        /// </summary>
        [Fact]
        public void A_time_sv_reaches_a_subscribed_fader_as_float_data()
        {
            TestSurface surface = new TestSurface();
            FaderObj fader = surface.Add(FaderObj.Factory(surface, surface.CurrentHandle++, "Fader"));
            StateVarsTime delay = new StateVarsTime(2.5f) { Parent = surface.AddSwitch("Delay") };
            delay.SubscribeTo((ushort)FaderSvIds.Position, fader.Handle, surface.DeviceServerID);

            delay.NotifySubscriber();

            Assert.Equal(2.5f, ((StateVarsGain)fader.getSV((ushort)FaderSvIds.Position)).Data);
            Assert.Empty(surface.ToEngine);
        }
    }
}
