using System;
using Galritra.Objects;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Settings of the EQ bands of a channel and the calculation of their response for the EQ
    /// graphs: the gain in dBs of one band at points spread logarithmically over a frequency range.
    /// </summary>
    public class EQDATA_Class
    {
        /// <summary>
        /// A bell or shelving section. The band data are values (the controls reset a band with
        /// default(EQ_DATA) and then set its sections' fields in place).
        /// </summary>
        public struct BAND_DATA
        {
            public int bypass;
            public int type;
            public float freq;
            public float gain;
            public float q;
            public bool boValidFreqInit;
            public bool boValidGainInit;
            public bool boValidQInit;
        }

        /// <summary>
        /// A low cut (high pass) or high cut (low pass) section; slope is its order.
        /// </summary>
        public struct CUT_DATA
        {
            public int bypass;
            public int type;
            public int slope;
            public float freq;
            public float freqMin;
            public float freqMax;
            public bool boValidFreqInit;
        }

        /// <summary>
        /// One band: its bell, shelves and cuts; which one is drawn depends on the band.
        /// </summary>
        public struct EQ_DATA
        {
            public int numbell;
            public int numlc;
            public BAND_DATA bell;
            public BAND_DATA hs;
            public BAND_DATA ls;
            public CUT_DATA lc;
            public CUT_DATA hc;
        }

        public EQ_DATA eqdataHP;
        public EQ_DATA eqdataLowBand;
        public EQ_DATA eqdataLowMidBand;
        public EQ_DATA eqdataHighMidBand;
        public EQ_DATA eqdataHFMidBand;
        public EQ_DATA eqdataLP;

        /// <summary>
        /// One entry a band, in BaseObject.EQFilterTypes order.
        /// </summary>
        public EQ_DATA[] EQFilters = new EQ_DATA[Enum.GetValues(typeof(BaseObject.EQFilterTypes)).Length];

        public int NumberOfPoints { get; private set; }

        public EQDATA_Class(int numberOfPoints)
        {
            NumberOfPoints = numberOfPoints;
        }

        /// <summary>
        /// Writes the response of one band, in dBs, into Result from index Offset on: NumPoints
        /// points from FreqMin to FreqMax at the sample rate SampleRate. The high pass band (0) draws
        /// its low cut, the low pass band (5) its high cut; the low (1) and high (4) bands draw their
        /// shelf when Shelf is set, else their bell, as the mid bands do.
        /// </summary>
        public void CalcEQGraphicInd(EQ_DATA Data, float SampleRate, float FreqMin, float FreqMax, int NumPoints, int Offset, int FilterType, bool Shelf, float[] Result)
        {
            for (int i = 0; i < NumPoints; i++)
            {
                double f = FreqMin * Math.Pow(FreqMax / FreqMin, (NumPoints > 1) ? (double)i / (NumPoints - 1) : 0);
                double dB;
                switch ((BaseObject.EQFilterTypes)FilterType)
                {
                    case BaseObject.EQFilterTypes.EQ_HighPassFilter:
                        dB = CutResponse(Data.lc, f, true);
                        break;
                    case BaseObject.EQFilterTypes.EQ_LowPassFilter:
                        dB = CutResponse(Data.hc, f, false);
                        break;
                    case BaseObject.EQFilterTypes.EQ_LowBandFilter:
                        dB = Shelf ? BandResponse(Data.ls, f, SampleRate, ShelfKind.Low) : BandResponse(Data.bell, f, SampleRate, ShelfKind.None);
                        break;
                    case BaseObject.EQFilterTypes.EQ_HFBandFilter:
                        dB = Shelf ? BandResponse(Data.hs, f, SampleRate, ShelfKind.High) : BandResponse(Data.bell, f, SampleRate, ShelfKind.None);
                        break;
                    default:
                        dB = BandResponse(Data.bell, f, SampleRate, ShelfKind.None);
                        break;
                }
                Result[Offset + i] = (float)dB;
            }
        }

        private enum ShelfKind { None, Low, High }

        /// <summary>
        /// Gain in dBs at f of a peaking or shelving biquad (RBJ audio EQ cookbook).
        /// </summary>
        private static double BandResponse(BAND_DATA band, double f, double fs, ShelfKind kind)
        {
            if ((band.bypass != 0) || (band.freq <= 0) || (band.q <= 0))
                return 0.0;
            double A = Math.Pow(10.0, band.gain / 40.0);
            double w0 = 2.0 * Math.PI * Math.Min(band.freq, fs * 0.499) / fs;
            double cs = Math.Cos(w0), alpha = Math.Sin(w0) / (2.0 * band.q);
            double b0, b1, b2, a0, a1, a2;
            switch (kind)
            {
                case ShelfKind.Low:
                    {
                        double sq = 2.0 * Math.Sqrt(A) * alpha;
                        b0 = A * ((A + 1) - (A - 1) * cs + sq);
                        b1 = 2 * A * ((A - 1) - (A + 1) * cs);
                        b2 = A * ((A + 1) - (A - 1) * cs - sq);
                        a0 = (A + 1) + (A - 1) * cs + sq;
                        a1 = -2 * ((A - 1) + (A + 1) * cs);
                        a2 = (A + 1) + (A - 1) * cs - sq;
                    }
                    break;
                case ShelfKind.High:
                    {
                        double sq = 2.0 * Math.Sqrt(A) * alpha;
                        b0 = A * ((A + 1) + (A - 1) * cs + sq);
                        b1 = -2 * A * ((A - 1) + (A + 1) * cs);
                        b2 = A * ((A + 1) + (A - 1) * cs - sq);
                        a0 = (A + 1) - (A - 1) * cs + sq;
                        a1 = 2 * ((A - 1) - (A + 1) * cs);
                        a2 = (A + 1) - (A - 1) * cs - sq;
                    }
                    break;
                default:
                    b0 = 1 + alpha * A;
                    b1 = -2 * cs;
                    b2 = 1 - alpha * A;
                    a0 = 1 + alpha / A;
                    a1 = -2 * cs;
                    a2 = 1 - alpha / A;
                    break;
            }
            double w = 2.0 * Math.PI * f / fs;
            return 10.0 * Math.Log10(PowerAt(b0, b1, b2, w) / PowerAt(a0, a1, a2, w));
        }

        /// <summary>
        /// |b0 + b1 e^-jw + b2 e^-2jw|^2
        /// </summary>
        private static double PowerAt(double c0, double c1, double c2, double w)
        {
            double re = c0 + c1 * Math.Cos(w) + c2 * Math.Cos(2 * w);
            double im = -(c1 * Math.Sin(w) + c2 * Math.Sin(2 * w));
            return re * re + im * im;
        }

        /// <summary>
        /// Gain in dBs at f of a Butterworth cut of order slope.
        /// </summary>
        private static double CutResponse(CUT_DATA cut, double f, bool highPass)
        {
            if ((cut.bypass != 0) || (cut.freq <= 0))
                return 0.0;
            double ratio = highPass ? cut.freq / f : f / cut.freq;
            return -10.0 * Math.Log10(1.0 + Math.Pow(ratio, 2 * Math.Max(1, cut.slope)));
        }
    }
}
