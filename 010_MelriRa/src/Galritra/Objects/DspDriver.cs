/*
 * Holds process-wide audio constants and lookup tables as public static fields of the partial
 * DspDriver class. Levels are floats in dB and channel states are byte flags. Fourteen forward
 * maps key a uint to a float value and start empty. Each gets a matching reverse map from float
 * back to uint, built once during type initialization, so the forward maps must be filled before
 * anything depends on the reverse ones. Every field is shared, mutable static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galritra.Objects
{
  public partial class DspDriver
  {
    /// <summary>
    /// The dB constants are plain mutable statics, not const or readonly. Any code can reassign
    /// them, and values derived from them below will not follow such changes.
    /// </summary>
    public static float Embedded_Mute = -1200f;
    public static float Min_dBs = -1000f;
    public static float Zero_dBs = 0.0f;
    public static float Max_dBs = 12f;
    public static float Min_DSP_dBs = -200f;
    public static float Min_Mic_dBs = -600f;
    /// <summary>
    /// Computed once when the type initializes from the value of Min_DSP_dBs at that moment: -200 -
    /// 1.5 = -201.5.
    /// </summary>
    public static float FaderCutoff_dBs = DspDriver.Min_DSP_dBs - 1.5f;
    /// <summary>
    /// Also fixed at type initialization from Max_dBs: 12 - 1.5 = 10.5. Changing Max_dBs later
    /// leaves this at 10.5.
    /// </summary>
    public static float BusFollowCutoff_dBs = DspDriver.Max_dBs - 1.5f;
    public static float MonoMix_dBs = -3.1f;
    public static float TripleMix_dBs = -9.5424f;
    /// <summary>
    /// Mute and ON share the value 1, and OFF and UnMute share 0. A stored byte alone cannot tell
    /// which pair it came from, so callers must know the context.
    /// </summary>
    public static byte Channel_Mute = 1;
    public static byte Channel_OFF = 0;
    public static byte Channel_ON = 1;
    public static byte Channel_UnMute = 0;
    /// <summary>
    /// The forward maps are created empty here and nothing in this class adds entries to them.
    /// Their contents come from code elsewhere that writes into these shared dictionaries.
    /// </summary>
    public static Dictionary<uint, float> SurfaceBusGainMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceBusPanMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceEqQMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfacePercentageMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceEqFreqMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceMicGainMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfacePFLTrimGainMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceDimTrimGainMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceInputDelayMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceDynAttackTimeMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceDynReleaseTimeMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceDynRatioMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceGain1dBMap = new Dictionary<uint, float>();
    public static Dictionary<uint, float> SurfaceFXDelayMap = new Dictionary<uint, float>();
    /// <summary>
    /// Static field initializers run in textual order, so this reads SurfaceBusGainMap only after
    /// the line above has assigned it. ToDictionary copies it into a new dictionary keyed by value,
    /// and entries added to the forward map later are not mirrored here. If two keys shared the
    /// same float value, ToDictionary would throw and type initialization would fail. Lookups need
    /// an exact float match, so 0.5f finds nothing if the stored value differs in its last bit.
    /// </summary>
    public static Dictionary<float, uint> RevSurfaceBusGainMap = DspDriver.SurfaceBusGainMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceBusPanMap = DspDriver.SurfaceBusPanMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceEqQMap = DspDriver.SurfaceEqQMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfacePercentageMap = DspDriver.SurfacePercentageMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceEqFreqMap = DspDriver.SurfaceEqFreqMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceMicGainMap = DspDriver.SurfaceMicGainMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfacePFLTrimGainMap = DspDriver.SurfacePFLTrimGainMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceDimTrimGainMap = DspDriver.SurfaceDimTrimGainMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceInputDelayMap = DspDriver.SurfaceInputDelayMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceDynAttackTimeMap = DspDriver.SurfaceDynAttackTimeMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceDynReleaseTimeMap = DspDriver.SurfaceDynReleaseTimeMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceDynRatioMap = DspDriver.SurfaceDynRatioMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    public static Dictionary<float, uint> RevSurfaceGain1dBMap = DspDriver.SurfaceGain1dBMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
    /// <summary>
    /// This is the last reverse map and follows the same snapshot rule as the others. Any new
    /// forward map needs its own line like this, placed after that map's declaration.
    /// </summary>
    public static Dictionary<float, uint> RevSurfaceFXDelayMap = DspDriver.SurfaceFXDelayMap.ToDictionary<KeyValuePair<uint, float>, float, uint>((Func<KeyValuePair<uint, float>, float>) (x => x.Value), (Func<KeyValuePair<uint, float>, uint>) (x => x.Key));
  }
}
