using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// A pop-out's encoder binding: the FX unit window's tab change calls AddFxHardware, which
    /// hands the right encoder controller the FX unit's mode under its own name; the EQ window's
    /// strip shift rebuilds the lower encoders' EQ set.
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

        /// <summary>
        /// The EQ window's strip shift (ShiftToSelectedIndex: ShiftStripData(4), then ShiftToStrip)
        /// links the input EQ object to the strip's input: its bypass status (26) follows the
        /// input's EQ_BYPASS (134), the SV 002's copy of the set links to that pair.
        /// </summary>
        [Fact]
        public void Eq_strip_shift_links_the_eq_bypass_to_the_inputs_bypass_sv()
        {
            var surface = new LayerFaderSurface();
            // the EQ objects and lower encoders as MainSurfaceDm's object creation makes them
            surface.SingleEq = new SingleEqObj(surface, false) { Handle = surface.currentHandle++, Name = "SingleEq" };
            surface.SingleEqOutput = new SingleEqObj(surface, true) { Handle = surface.currentHandle++, Name = "SingleEqOutput" };
            var lower = new LowerEncoderCtrlObj(surface) { Handle = surface.currentHandle++, Name = "Bottom Encoder Controller" };
            foreach (BaseObject obj in new BaseObject[] { surface.SingleEq, surface.SingleEqOutput, lower })
            {
                surface.ObjectHandleMap.Add(obj.Handle, obj);
                surface.ObjectNameMap.Add(obj.Name, obj);
            }
            surface.currentHandle = lower.setupSubObjects(surface.currentHandle, "EncoderB");
            surface.EngineNames(BaseObject.SystemInputChannelNames[0], 71);

            lower.ShiftStripData(4);
            lower.ShiftToStrip(0, false);

            Assert.Contains(surface.ToEngine.OfType<AudioSubscriptionMsg>(), m => (m.DestHandle == 71) && (m.SurfaceSubscriberHandle == surface.SingleEq.Handle)
                && (m.SurfaceSubscriberSvID == 26) && (m.AudioSubscriberSvID == 134));
        }
    }
}
