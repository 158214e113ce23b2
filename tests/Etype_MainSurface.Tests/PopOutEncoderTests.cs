using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// A pop-out's encoder binding: the FX unit window's tab change calls AddFxHardware, which
    /// hands the right encoder controller the FX unit's mode under its own name.
    /// </summary>
    public class PopOutEncoderTests
    {
        [Fact]
        public void Fx_tab_change_links_the_right_encoders_to_the_fx_unit()
        {
            var surface = new LayerFaderSurface();
            // the right encoders as MainSurfaceDm's object creation makes them
            var right = new VerticalRightEncoderCtrlObj(surface) { Handle = surface.currentHandle++, Name = "Right Encoder Controller" };
            surface.ObjectHandleMap.Add(right.Handle, right);
            surface.ObjectNameMap.Add(right.Name, right);
            surface.RightEncoderCtrl = right;
            var fxUnit = new SingleFxUnitSurfaceObj(surface);
            // unit 1's reverb, as the engine names it
            surface.EngineNames(BaseObject.FxReverbName + "01", 300);

            fxUnit.AddFxHardware(2);

            var links = surface.ToEngine.OfType<AudioSubscriptionMsg>().Where(m => m.DestHandle == 300).ToList();
            Assert.NotEmpty(links);
            BaseObject encoder = surface.ObjectNameMap[BaseObject.RightEncoderNames[2]];
            Assert.Contains(links, m => m.SurfaceSubscriberHandle == encoder.Handle && m.AudioSubscriberSvID == 2);
        }
    }
}
