using Galritra.Objects;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// A drag of a band's thumb on the EQ window's graph: the window hands the frequency under
    /// the thumb, 20 * 10^(x / 240) Hz, to the EQ object it was opened with, which snaps it to
    /// the nearest frequency step it knows and sets the band's Changed SV.
    /// </summary>
    public class EqGraphTests
    {
        [Fact]
        public void A_graph_drag_sets_the_bands_frequency_to_the_dragged_frequency()
        {
            var surface = new LayerFaderSurface();
            var eq = new SingleEqObj(surface, false) { Handle = surface.currentHandle++, Name = "SingleEq" };

            // the low-mid thumb dragged to x = 480: 2000 Hz
            eq.UpdateEncodersFromGraphMove(BaseObject.EQFilterTypes.EQ_LowMidBandFilter, true, 2000);

            Assert.Equal(2000f, ((StateVarsFreq)eq.getSV((ushort)SingleEqObj.SingleEqSvIds.LMF_Freq_Changed)).Data);
        }
    }
}
