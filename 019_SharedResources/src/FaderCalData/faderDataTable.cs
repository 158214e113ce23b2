/*
 * Holds three calibration tables of 11 rows each. Column 0 holds values falling from 1023, and
 * column 1 holds the paired gain. Two fader tables differ mainly in their top gain, +10 versus 0.
 * A third table maps values to a symmetric ±16 range. setData overwrites one row in both fader
 * tables only, and getTableSize reports the row count.
 */
using System;


namespace FaderCalData
{
    public class faderDataTable
    {
        /// <summary>
        /// 1023 maps to +10 and 767 to 0; lower rows step further apart, e.g. 378 to -20 and 10 to
        /// -80.
        /// </summary>
        public float[,] Table_10dBs = new float[,] { { 1023, 10 },
                                                            { 895, 5 },
                                                            { 767, 0 },
                                                            { 639, -5 },
                                                            { 531, -10 },
                                                            { 378, -20 },
                                                            { 265, -30 },
                                                            { 163, -40 },
                                                            { 81, -50 },
                                                            { 40, -60 },
                                                            { 10, -80 }                                                            
                                                   };

        /// <summary>
        /// Falls in steps of 4 from +16 down to 163 at -12, then by fractional steps to -16; its
        /// last value is 0 rather than 10.
        /// </summary>
        public float[,] GEQGainTable = new float[,] { { 1023, 16 },
                                                            { 895, 12 },
                                                            { 767, 8 },
                                                            { 639, 4 },
                                                            { 531, 0 },
                                                            { 378, -4 },
                                                            { 265, -8 },
                                                            { 163, -12 },
                                                            { 81, -13.35f },
                                                            { 40, -14.65f },
                                                            { 0, -16 }                                                            
                                                   };

        /// <summary>
        /// 1023 maps to 0 here; the row at index 7 is 185, where Table_10dBs has 163.
        /// </summary>
        public float[,] Table_0dBs = new float[,] { { 1023, 0 },
                                                            { 895, -5 },
                                                            { 767, -10 },
                                                            { 639, -20 },
                                                            { 531, -25 },
                                                            { 378, -30 },
                                                            { 265, -40 },
                                                            { 185, -50 },
                                                            { 81, -60 },
                                                            { 40, -70 },
                                                            { 10, -80 }                                                            
                                                   };

        /// <summary>
        /// Writes the same pair into both fader tables, so that afterwards row Index matches in
        /// each; GEQGainTable is left unchanged, and an Index outside 0 to 10 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void setData(int Index, float Bits, float Gain) {            
            Table_10dBs[Index, 0] = Bits; Table_10dBs[Index, 1] = Gain;
            Table_0dBs[Index, 0] = Bits; Table_0dBs[Index, 1] = Gain;            
        }

        /// <summary>
        /// Length counts all 22 elements of the 11-by-2 array, so halving gives 11 rows.
        /// </summary>
        public int getTableSize() {
            return Table_10dBs.Length / 2;
        }
    }    
}
