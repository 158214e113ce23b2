using Galritra.Objects;
using Xunit;
using GeqSv = Galritra.Objects.GraphicEQObj.GraphicEQSvIds;

namespace Etype_MainSurface.Tests
{
    public class MessageSitesTests
    {
        /// <summary>
        /// A switch SV's update (StateVarsSwitch.NotifySubscriber sends it as a plain data message)
        /// reaches the graphic EQ object that CreateSurfaceObjects makes: the bypass status is
        /// decoded and its handler sets the bypass switch's next value. The engine's GEQ object is
        /// not here; a switch SV on one of this surface's faders sends the same message.
        /// </summary>
        [Fact]
        public void A_switch_sv_update_reaches_the_graphic_eq_handler()
        {
            var surface = new LayerFaderSurface();
            var geq = new GraphicEQObj(surface) { Handle = surface.currentHandle++, Name = "GEQ" };
            surface.ObjectHandleMap.Add(geq.Handle, geq);
            var bypassOff = new StateVarsSwitch(0, false, false) { Parent = surface.AddLayerFader(0) };
            bypassOff.SubscribeTo((ushort)GeqSv.GEQ_BYPASS_StatusSV, geq.Handle, surface.DeviceServerID);

            bypassOff.NotifySubscriber();

            Assert.Equal((byte)1, ((StateVarsSwitch)geq.getSV((ushort)GeqSv.GEQ_BYPASS_ChangedSV)).Data);
        }
    }
}
