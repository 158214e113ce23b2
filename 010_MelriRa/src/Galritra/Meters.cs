using System;

namespace Galritra
{
    /// <summary>
    /// Turns a raw meter level from the audio engine (one byte, 0 to 255) into the number of lit
    /// steps of a meter display.
    /// </summary>
    public static class Meters
    {
        private const int MaxRawLevel = 255;

        private static int Scale(ushort rawLevel, int steps)
        {
            return Math.Min((int)rawLevel, MaxRawLevel) * steps / MaxRawLevel;
        }

        /// <summary>
        /// Steps of the channel strip meters, 0 to 90 (LeftRightControl's LMeterValue/RMeterValue).
        /// </summary>
        public static ushort getmeterLookup(ushort rawLevel)
        {
            return (ushort)Scale(rawLevel, 90);
        }

        /// <summary>
        /// Steps of the 55-step VCA meters.
        /// </summary>
        public static int getmeterLookup55(ushort rawLevel)
        {
            return Scale(rawLevel, 55);
        }

        /// <summary>
        /// A main-screen strip meter reading, on the raw scale that the strip objects hold their
        /// peaks in (they apply getmeterLookup to the held peak).
        /// </summary>
        public static ushort getMainScreenMeterLookup(ushort rawLevel)
        {
            return (ushort)Scale(rawLevel, MaxRawLevel);
        }

        /// <summary>
        /// A main-screen compressor gain-reduction reading, on the raw scale the gain-reduction bar
        /// takes (as UpdateDynamicsCompressor hands it the raw block value).
        /// </summary>
        public static ushort getMainScreenCompMeterLookup(ushort rawLevel)
        {
            return (ushort)Scale(rawLevel, MaxRawLevel);
        }

        /// <summary>
        /// The level sent to the hardware meter bridge, one byte a meter.
        /// </summary>
        public static int getmeterBridgeLookup(ushort rawLevel)
        {
            return Scale(rawLevel, MaxRawLevel);
        }
    }
}
