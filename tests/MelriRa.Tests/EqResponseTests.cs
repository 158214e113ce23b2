using MelriRa.GUIControls;
using Xunit;

namespace MelriRa.Tests
{
    public class EqResponseTests
    {
        /// <summary>
        /// The points are spaced logarithmically over 20 Hz to 20 kHz, so point 15 falls at sqrt(20
        /// × 20000) ≈ 632.5 Hz.
        /// </summary>
        private const int Points = 31;

        private static float[] Response(EQDATA_Class.EQ_DATA band, int filterType, bool shelf)
        {
            float[] result = new float[Points];
            // As these tests use filterType: 0 draws the low cut, 1 the low shelf (with shelf
            // true) and 2 the bell.
            new EQDATA_Class(Points).CalcEQGraphicInd(band, 44100f, 20f, 20000f, Points, 0, filterType, shelf, result);
            return result;
        }

        [Fact]
        public void A_bell_peaks_at_its_frequency_and_a_bypassed_band_is_flat()
        {
            EQDATA_Class.EQ_DATA band = new EQDATA_Class.EQ_DATA();
            band.bell.freq = 632.5f;    // point 15 of 20 Hz..20 kHz in 31 log steps
            band.bell.gain = 6f;
            band.bell.q = 1f;

            float[] bell = Response(band, 2, false);
            Assert.Equal(6f, bell[15], 1);
            // At two decades either side of a Q of 1 bell, the curve is almost back to 0 dB.
            Assert.True(bell[0] < 0.5f && bell[30] < 0.5f);

            band.bell.bypass = 1;
            Assert.All(Response(band, 2, false), dB => Assert.Equal(0f, dB, 3));
        }

        [Fact]
        public void The_low_band_draws_its_shelf_and_the_pass_bands_their_cuts()
        {
            EQDATA_Class.EQ_DATA band = new EQDATA_Class.EQ_DATA();
            band.ls.freq = 200f;
            band.ls.gain = -12f;
            band.ls.q = 0.7f;
            band.lc.freq = 632.5f;
            band.lc.slope = 2;

            float[] shelf = Response(band, 1, true);
            Assert.Equal(-12f, shelf[0], 0);
            Assert.Equal(0f, shelf[30], 0);

            float[] highPass = Response(band, 0, false);
            // At the cut frequency the curve is 3 dB down. Five octaves below it (632.5 / 20 ≈
            // 32), it is more than 40 dB down.
            Assert.Equal(-3f, highPass[15], 0);
            Assert.True(highPass[0] < -40f);
            Assert.Equal(0f, highPass[30], 0);
        }
    }
}
