using System.Collections.Generic;

namespace Galritra.Objects
{
    public partial class DspDriver
    {
        /// <summary>
        /// These levels are 0 until assigned, which reads as 0 dB rather than as a limit.
        /// </summary>
        public static float Embedded_Mute;
        public static float Min_dBs;
        public static float Zero_dBs;
        public static float Max_dBs;
        public static float Min_DSP_dBs;
        public static float Min_Mic_dBs;
        public static float FaderCutoff_dBs;
        public static float BusFollowCutoff_dBs;
        public static float MonoMix_dBs;
        public static float TripleMix_dBs;
        
        public static byte Channel_Mute;
        public static byte Channel_OFF;
        public static byte Channel_ON;
        public static byte Channel_UnMute;

        /// <summary>
        /// These maps are static and shared by every DspDriver. Each stays null until assigned, and
        /// a lookup before then throws.
        /// </summary>
        public static Dictionary<uint, float> SurfaceBusGainMap;
        public static Dictionary<uint, float> SurfaceBusPanMap;
        public static Dictionary<uint, float> SurfaceEqQMap;
        public static Dictionary<uint, float> SurfacePercentageMap;
        public static Dictionary<uint, float> SurfaceEqFreqMap;
        public static Dictionary<uint, float> SurfaceMicGainMap;
        public static Dictionary<uint, float> SurfacePFLTrimGainMap;
        public static Dictionary<uint, float> SurfaceDimTrimGainMap;
        public static Dictionary<uint, float> SurfaceInputDelayMap;
        public static Dictionary<uint, float> SurfaceDynAttackTimeMap;
        public static Dictionary<uint, float> SurfaceDynReleaseTimeMap;
        public static Dictionary<uint, float> SurfaceDynRatioMap;
        public static Dictionary<uint, float> SurfaceGain1dBMap;
        public static Dictionary<uint, float> SurfaceFXDelayMap;

        /// <summary>
        /// Keys are floats, so a lookup finds only a value exactly equal to the stored key, and a
        /// recomputed level that differs by rounding is not found. Each value maps back to one
        /// surface position only, so positions that share a value cannot all round-trip.
        /// </summary>
        public static Dictionary<float, uint> RevSurfaceBusGainMap;
        public static Dictionary<float, uint> RevSurfaceBusPanMap;
        public static Dictionary<float, uint> RevSurfaceEqQMap;
        public static Dictionary<float, uint> RevSurfacePercentageMap;
        public static Dictionary<float, uint> RevSurfaceEqFreqMap;
        public static Dictionary<float, uint> RevSurfaceMicGainMap;
        public static Dictionary<float, uint> RevSurfacePFLTrimGainMap;
        public static Dictionary<float, uint> RevSurfaceDimTrimGainMap;
        public static Dictionary<float, uint> RevSurfaceInputDelayMap;
        public static Dictionary<float, uint> RevSurfaceDynAttackTimeMap;
        public static Dictionary<float, uint> RevSurfaceDynReleaseTimeMap;
        public static Dictionary<float, uint> RevSurfaceDynRatioMap;
        public static Dictionary<float, uint> RevSurfaceGain1dBMap;
        public static Dictionary<float, uint> RevSurfaceFXDelayMap;
    }
}
