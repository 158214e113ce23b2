/*
 * Defines the numeric codes the BaseObject hierarchy uses for audio patch points, input status
 * bits, switch and lamp indices, meter modes and data-buffer offsets. They are nested in
 * BaseObject, so other code names them as BaseObject.InputAudioPatch and so on. The value of each
 * member carries the meaning. The patch enums number every rack, local, effect and oscillator
 * point in one running sequence. The status bits pack single switches and a five-bit delay group
 * into one uint, and PatchingSourceID splits an id into a 0x1000-sized block and an index inside
 * it. A member without an explicit number takes the previous value plus one, so inserting or
 * reordering one moves every later value and any index or stored number built on them.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Galritra.Objects
{
    #region BaseObject Class which encapsulates the base class which defines a common set of properties

    /// <summary>
    /// This DispatcherObject class is the base class of all the object hierarchy which serves as a root for all of the common properties and methods of the library objects
    /// used throughout this library
    /// </summary>
    public partial class BaseObject : DispatcherObject
        {

        #region Enumerated Types

        /// <summary>
        /// Stored as a short. The implicit numbering gives NotSet 0, MasterHeadAmpControl 1 and
        /// SlaveHeadAmpControl 2, so a field that was never assigned reads as NotSet.
        /// </summary>
        public enum HeadAmpConsoleModes : short
            {
            NotSet = 0,
            MasterHeadAmpControl,
            SlaveHeadAmpControl
            }

        /// <summary>
        /// enum used to represent the audio output or input patching which is currently assigned to a source
        /// </summary>
        public enum InputAudioPatch : short
            {
            /// <summary>
            /// Zero is the default of any InputAudioPatch field or array element, so an unset patch
            /// reads as InputNotAssigned rather than as a real input.
            /// </summary>
            InputNotAssigned = 0,

            /// <summary>
            /// Rack 1 input n has the value n itself, giving 1 to 64.
            /// </summary>
            Rack_1_Input_1 = 1,
            Rack_1_Input_2 = 2,
            Rack_1_Input_3 = 3,
            Rack_1_Input_4 = 4,
            Rack_1_Input_5 = 5,
            Rack_1_Input_6 = 6,
            Rack_1_Input_7 = 7,
            Rack_1_Input_8 = 8,
            Rack_1_Input_9 = 9,
            Rack_1_Input_10 = 10,
            Rack_1_Input_11 = 11,
            Rack_1_Input_12 = 12,
            Rack_1_Input_13 = 13,
            Rack_1_Input_14 = 14,
            Rack_1_Input_15 = 15,
            Rack_1_Input_16 = 16,
            Rack_1_Input_17 = 17,
            Rack_1_Input_18 = 18,
            Rack_1_Input_19 = 19,
            Rack_1_Input_20 = 20,
            Rack_1_Input_21 = 21,
            Rack_1_Input_22 = 22,
            Rack_1_Input_23 = 23,
            Rack_1_Input_24 = 24,
            Rack_1_Input_25 = 25,
            Rack_1_Input_26 = 26,
            Rack_1_Input_27 = 27,
            Rack_1_Input_28 = 28,
            Rack_1_Input_29 = 29,
            Rack_1_Input_30 = 30,
            Rack_1_Input_31 = 31,
            Rack_1_Input_32 = 32,
            Rack_1_Input_33 = 33,
            Rack_1_Input_34 = 34,
            Rack_1_Input_35 = 35,
            Rack_1_Input_36 = 36,
            Rack_1_Input_37 = 37,
            Rack_1_Input_38 = 38,
            Rack_1_Input_39 = 39,
            Rack_1_Input_40 = 40,
            Rack_1_Input_41 = 41,
            Rack_1_Input_42 = 42,
            Rack_1_Input_43 = 43,
            Rack_1_Input_44 = 44,
            Rack_1_Input_45 = 45,
            Rack_1_Input_46 = 46,
            Rack_1_Input_47 = 47,
            Rack_1_Input_48 = 48,
            Rack_1_Input_49 = 49,
            Rack_1_Input_50 = 50,
            Rack_1_Input_51 = 51,
            Rack_1_Input_52 = 52,
            Rack_1_Input_53 = 53,
            Rack_1_Input_54 = 54,
            Rack_1_Input_55 = 55,
            Rack_1_Input_56 = 56,
            Rack_1_Input_57 = 57,
            Rack_1_Input_58 = 58,
            Rack_1_Input_59 = 59,
            Rack_1_Input_60 = 60,
            Rack_1_Input_61 = 61,
            Rack_1_Input_62 = 62,
            Rack_1_Input_63 = 63,
            Rack_1_Input_64 = 64,

            /// <summary>
            /// Rack 2 input n has the value 64 + n, giving 65 to 128; for example, Rack_2_Input_10
            /// = 74.
            /// </summary>
            Rack_2_Input_1 = 65,
            Rack_2_Input_2 = 66,
            Rack_2_Input_3 = 67,
            Rack_2_Input_4 = 68,
            Rack_2_Input_5 = 69,
            Rack_2_Input_6 = 70,
            Rack_2_Input_7 = 71,
            Rack_2_Input_8 = 72,
            Rack_2_Input_9 = 73,
            Rack_2_Input_10 = 74,
            Rack_2_Input_11 = 75,
            Rack_2_Input_12 = 76,
            Rack_2_Input_13 = 77,
            Rack_2_Input_14 = 78,
            Rack_2_Input_15 = 79,
            Rack_2_Input_16 = 80,
            Rack_2_Input_17 = 81,
            Rack_2_Input_18 = 82,
            Rack_2_Input_19 = 83,
            Rack_2_Input_20 = 84,
            Rack_2_Input_21 = 85,
            Rack_2_Input_22 = 86,
            Rack_2_Input_23 = 87,
            Rack_2_Input_24 = 88,
            Rack_2_Input_25 = 89,
            Rack_2_Input_26 = 90,
            Rack_2_Input_27 = 91,
            Rack_2_Input_28 = 92,
            Rack_2_Input_29 = 93,
            Rack_2_Input_30 = 94,
            Rack_2_Input_31 = 95,
            Rack_2_Input_32 = 96,
            Rack_2_Input_33 = 97,
            Rack_2_Input_34 = 98,
            Rack_2_Input_35 = 99,
            Rack_2_Input_36 = 100,
            Rack_2_Input_37 = 101,
            Rack_2_Input_38 = 102,
            Rack_2_Input_39 = 103,
            Rack_2_Input_40 = 104,
            Rack_2_Input_41 = 105,
            Rack_2_Input_42 = 106,
            Rack_2_Input_43 = 107,
            Rack_2_Input_44 = 108,
            Rack_2_Input_45 = 109,
            Rack_2_Input_46 = 110,
            Rack_2_Input_47 = 111,
            Rack_2_Input_48 = 112,
            Rack_2_Input_49 = 113,
            Rack_2_Input_50 = 114,
            Rack_2_Input_51 = 115,
            Rack_2_Input_52 = 116,
            Rack_2_Input_53 = 117,
            Rack_2_Input_54 = 118,
            Rack_2_Input_55 = 119,
            Rack_2_Input_56 = 120,
            Rack_2_Input_57 = 121,
            Rack_2_Input_58 = 122,
            Rack_2_Input_59 = 123,
            Rack_2_Input_60 = 124,
            Rack_2_Input_61 = 125,
            Rack_2_Input_62 = 126,
            Rack_2_Input_63 = 127,
            Rack_2_Input_64 = 128,

            /// <summary>
            /// Local rack inputs run in banks of eight from 129, with value 128 + 8 × bank + n,
            /// where bank A is 0 and bank H is 7. For example, LocalRack_Input_C3 = 128 + 16 + 3 =
            /// 147.
            /// </summary>
            LocalRack_Input_A1 = 129,
            LocalRack_Input_A2 = 130,
            LocalRack_Input_A3 = 131,
            LocalRack_Input_A4 = 132,
            LocalRack_Input_A5 = 133,
            LocalRack_Input_A6 = 134,
            LocalRack_Input_A7 = 135,
            LocalRack_Input_A8 = 136,

            LocalRack_Input_B1 = 137,
            LocalRack_Input_B2 = 138,
            LocalRack_Input_B3 = 139,
            LocalRack_Input_B4 = 140,
            LocalRack_Input_B5 = 141,
            LocalRack_Input_B6 = 142,
            LocalRack_Input_B7 = 143,
            LocalRack_Input_B8 = 144,

            LocalRack_Input_C1 = 145,
            LocalRack_Input_C2 = 146,
            LocalRack_Input_C3 = 147,
            LocalRack_Input_C4 = 148,
            LocalRack_Input_C5 = 149,
            LocalRack_Input_C6 = 150,
            LocalRack_Input_C7 = 151,
            LocalRack_Input_C8 = 152,

            LocalRack_Input_D1 = 153,
            LocalRack_Input_D2 = 154,
            LocalRack_Input_D3 = 155,
            LocalRack_Input_D4 = 156,
            LocalRack_Input_D5 = 157,
            LocalRack_Input_D6 = 158,
            LocalRack_Input_D7 = 159,
            LocalRack_Input_D8 = 160,

            LocalRack_Input_E1 = 161,
            LocalRack_Input_E2 = 162,
            LocalRack_Input_E3 = 163,
            LocalRack_Input_E4 = 164,
            LocalRack_Input_E5 = 165,
            LocalRack_Input_E6 = 166,
            LocalRack_Input_E7 = 167,
            LocalRack_Input_E8 = 168,

            LocalRack_Input_F1 = 169,
            LocalRack_Input_F2 = 170,
            LocalRack_Input_F3 = 171,
            LocalRack_Input_F4 = 172,
            LocalRack_Input_F5 = 173,
            LocalRack_Input_F6 = 174,
            LocalRack_Input_F7 = 175,
            LocalRack_Input_F8 = 176,

            LocalRack_Input_G1 = 177,
            LocalRack_Input_G2 = 178,
            LocalRack_Input_G3 = 179,
            LocalRack_Input_G4 = 180,
            LocalRack_Input_G5 = 181,
            LocalRack_Input_G6 = 182,
            LocalRack_Input_G7 = 183,
            LocalRack_Input_G8 = 184,

            LocalRack_Input_H1 = 185,
            LocalRack_Input_H2 = 186,
            LocalRack_Input_H3 = 187,
            LocalRack_Input_H4 = 188,
            LocalRack_Input_H5 = 189,
            LocalRack_Input_H6 = 190,
            LocalRack_Input_H7 = 191,
            LocalRack_Input_H8 = 192,

            /// <summary>
            /// From here the numbering no longer matches OutputAudioPatch. Value 193 is
            /// TalkBack_Mic_In here but MonitorCard_Output_Left there, so casting a number between
            /// the two patch enums keeps its meaning only up to 192, which is the H8 local point.
            /// </summary>
            TalkBack_Mic_In = 193,
            TalkBack_Line_In = 194,
            Monitor_L = 195,
            Monitor_R = 196,
            Monitor_W = 197,
            Talk_back = 198,
            Osc = 199,
            Phones_L = 200,
            Phones_R = 201,
            Monitor_8 = 202,
            /// <summary>
            /// Internal effect return n has the value 202 + n, giving 203 to 234.
            /// </summary>
            From_Int_Fx_1 = 203,
            From_Int_Fx_2 = 204,
            From_Int_Fx_3 = 205,
            From_Int_Fx_4 = 206,
            From_Int_Fx_5 = 207,
            From_Int_Fx_6 = 208,
            From_Int_Fx_7 = 209,
            From_Int_Fx_8 = 210,
            From_Int_Fx_9 = 211,
            From_Int_Fx_10 = 212,
            From_Int_Fx_11 = 213,
            From_Int_Fx_12 = 214,
            From_Int_Fx_13 = 215,
            From_Int_Fx_14 = 216,
            From_Int_Fx_15 = 217,
            From_Int_Fx_16 = 218,
            From_Int_Fx_17 = 219,
            From_Int_Fx_18 = 220,
            From_Int_Fx_19 = 221,
            From_Int_Fx_20 = 222,
            From_Int_Fx_21 = 223,
            From_Int_Fx_22 = 224,
            From_Int_Fx_23 = 225,
            From_Int_Fx_24 = 226,
            From_Int_Fx_25 = 227,
            From_Int_Fx_26 = 228,
            From_Int_Fx_27 = 229,
            From_Int_Fx_28 = 230,
            From_Int_Fx_29 = 231,
            From_Int_Fx_30 = 232,
            From_Int_Fx_31 = 233,
            From_Int_Fx_32 = 234,
            /// <summary>
            /// Waves return n has the value 234 + n, giving 235 to 298.
            /// </summary>
            From_Waves_1 = 235,
            From_Waves_2 = 236,
            From_Waves_3 = 237,
            From_Waves_4 = 238,
            From_Waves_5 = 239,
            From_Waves_6 = 240,
            From_Waves_7 = 241,
            From_Waves_8 = 242,
            From_Waves_9 = 243,
            From_Waves_10 = 244,
            From_Waves_11 = 245,
            From_Waves_12 = 246,
            From_Waves_13 = 247,
            From_Waves_14 = 248,
            From_Waves_15 = 249,
            From_Waves_16 = 250,
            From_Waves_17 = 251,
            From_Waves_18 = 252,
            From_Waves_19 = 253,
            From_Waves_20 = 254,
            From_Waves_21 = 255,
            From_Waves_22 = 256,
            From_Waves_23 = 257,
            From_Waves_24 = 258,
            From_Waves_25 = 259,
            From_Waves_26 = 260,
            From_Waves_27 = 261,
            From_Waves_28 = 262,
            From_Waves_29 = 263,
            From_Waves_30 = 264,
            From_Waves_31 = 265,
            From_Waves_32 = 266,
            From_Waves_33 = 267,
            From_Waves_34 = 268,
            From_Waves_35 = 269,
            From_Waves_36 = 270,
            From_Waves_37 = 271,
            From_Waves_38 = 272,
            From_Waves_39 = 273,
            From_Waves_40 = 274,
            From_Waves_41 = 275,
            From_Waves_42 = 276,
            From_Waves_43 = 277,
            From_Waves_44 = 278,
            From_Waves_45 = 279,
            From_Waves_46 = 280,
            From_Waves_47 = 281,
            From_Waves_48 = 282,
            From_Waves_49 = 283,
            From_Waves_50 = 284,
            From_Waves_51 = 285,
            From_Waves_52 = 286,
            From_Waves_53 = 287,
            From_Waves_54 = 288,
            From_Waves_55 = 289,
            From_Waves_56 = 290,
            From_Waves_57 = 291,
            From_Waves_58 = 292,
            From_Waves_59 = 293,
            From_Waves_60 = 294,
            From_Waves_61 = 295,
            From_Waves_62 = 296,
            From_Waves_63 = 297,
            From_Waves_64 = 298,
            /// <summary>
            /// The three oscillator sources close the list at 299 to 301. This is the largest value
            /// of the enum and sits well inside the short range.
            /// </summary>
            Oscillator_10Hz = 299,
            Oscillator_1kHz = 300,
            Oscillator_10KHz = 301
            }

        /// <summary>
        /// Stored as a short, numbered implicitly from UnAssigndeMode 0 to SlaveHeadAMP 8. The
        /// default value therefore reads as UnAssigndeMode.
        /// </summary>
        public enum InputGainControlModes : short
            {
            UnAssigndeMode = 0, 
            MicMode, 
            MadiMode, 
            LocalMode, 
            FxMode, 
            TalkBackMode, 
            DanteMode, 
            AesMode,
            SlaveHeadAMP
            }

        /// <summary>
        /// enum used to represent the status bits and the delay group of an Input
        /// </summary>
        [Flags]
        public enum InputStatusBits : uint
            {
            /// <summary>
            /// Bits 0 to 10 are each one switch. Combine them with the | operator, and test them
            /// with &amp; or HasFlag. The delay-group field above bit 26 is handled separately.
            /// </summary>
            Phantom = 0x00000001,
            Phase = 0x00000002,
            Delay = 0x00000004,
            Send = 0x00000008,
            Return = 0x00000010,
            Select_AB = 0x00000020,
            FX_Send = 0x00000040,
            FX_return = 0x00000080,
            Waves_Send = 0x00000100,
            Waves_return = 0x00000200,
            Direct_Out = 0x00000400,

            // input delay group assignment
            DelayGroup_A = 0x08000000,
            /// <summary>
            /// The delay group is a number held in bits 27 to 31, not one bit per group. For
            /// example, DelayGroup_C is 3 &lt;&lt; 27 = 0x18000000. That value contains
            /// DelayGroup_A's bit 0x08000000, so HasFlag(DelayGroup_A) is true for C. Read the
            /// group as (status &amp; DelayGroup_ALL) and compare it for equality.
            /// </summary>
            DelayGroup_B = 0x10000000,
            DelayGroup_C = 0x18000000,
            DelayGroup_D = 0x20000000,
            DelayGroup_E = 0x28000000,
            DelayGroup_F = 0x30000000,
            DelayGroup_G = 0x38000000,
            DelayGroup_H = 0x40000000,
            DelayGroup_I = 0x48000000,
            DelayGroup_J = 0x50000000,
            DelayGroup_K = 0x58000000,
            DelayGroup_L = 0x60000000,
            DelayGroup_M = 0x68000000,
            DelayGroup_N = 0x78000000,
            DelayGroup_O = 0x70000000,
            DelayGroup_P = 0xF8000000,  //full
            /// <summary>
            /// DelayGroup_ALL covers all five field bits, so masking a status with it isolates the
            /// group. It has the same value as DelayGroup_P and AllDelayFlags, so the three names
            /// compare equal.
            /// </summary>
            DelayGroup_ALL = 0xF8000000,
            AllDelayFlags = DelayGroup_ALL,
            /// <summary>
            /// These aliases reuse the switch bits above and add no new bits. ToString returns only
            /// one name for a value that has several, so a log can show either spelling. A switch
            /// statement cannot list both names as separate cases, because C# rejects duplicate
            /// case values.
            /// </summary>
            AuxSend_DirectOut = Direct_Out,
            AuxSend_Manual = Send,
            FXSend_Unit = FX_Send,
            WAVESSend_Unit = Waves_Send,
            AuxReturn_Manual = Return,
            FXReturn_Unit = FX_return,
            WAVESReturn_Unit = Waves_return,
            InputAB = Select_AB
            }

        /// <summary>
        /// Master switch enumerations used as data indices
        /// </summary>
        public enum MasterSwitchRef : int
            {
            /// <summary>
            /// The solo and on switches of each master fader interleave: solo n is 2(n − 1) and on
            /// n is 2n − 1. For example, MasterFaderOn3 = 5. All 24 members run without gaps from 0
            /// to 23, so an array of 24 entries covers every index.
            /// </summary>
            MasterFaderSolo1 = 0,
            MasterFaderOn1,
            MasterFaderSolo2,
            MasterFaderOn2,
            MasterFaderSolo3,
            MasterFaderOn3,
            MasterFaderSolo4,
            MasterFaderOn4,
            /// <summary>
            /// Mute group n has the index 7 + n, giving 8 to 15. User_n follows with 15 + n, giving
            /// 16 to 23.
            /// </summary>
            MuteGrp1,
            MuteGrp2,
            MuteGrp3,
            MuteGrp4,
            MuteGrp5,
            MuteGrp6,
            MuteGrp7,
            MuteGrp8,
            User_1,
            User_2,
            User_3,
            User_4,
            User_5,
            User_6,
            User_7,
            User_8
            };

        /// <summary>
        /// Meter ids are split into regions. An id belongs to a region when it is at or above that
        /// region's offset and below the next offset. That gives 10240 channel ids, 4320 output ids
        /// and 1808 misc ids, and EndOfMeters, 16368, is the first id past them all. The underlying
        /// type is long, so a cast is needed before an int index.
        /// </summary>
        public enum MeterID_Offset : long
            {
            ChannelMeterOffset = 0,
            /// <summary>
            /// Each meter offset here is 16 times the matching ModuleID_Offset value: 640 × 16 =
            /// 10240 and 910 × 16 = 14560.
            /// </summary>
            OutputMeterOffset = 10240,
            MiscMeterOffset = 14560,
            EndOfMeters = 16368
            }

        public enum MeterModes : short
            {
            /// <summary>
            /// The first eight modes, 0 to 7, are the POST set. The default value of a MeterModes
            /// field is Auto_In_Out_Mode_POST.
            /// </summary>
            Auto_In_Out_Mode_POST,
            Auto_ScreenFollow_POST,
            Input_Mode_1_POST,
            Input_Mode_2_POST,
            Input_Mode_3_POST,
            Input_Mode_4_POST,
            Output_Mode_1_POST,
            Output_Mode_2_POST,

            /// <summary>
            /// Each PRE mode is its POST mode plus 8. Subtracting 8 maps it back; for example,
            /// Input_Mode_3_PRE is 12 and 12 − 8 = 4 = Input_Mode_3_POST.
            /// </summary>
            Auto_In_Out_Mode_PRE, // same as 0
            Auto_ScreenFollow_PRE,// same as 1
            Input_Mode_1_PRE,// same as 2
            Input_Mode_2_PRE,// same as 3
            Input_Mode_3_PRE,// same as 4
            Input_Mode_4_PRE,// same as 5
            Output_Mode_1_PRE,// same as 6
            Output_Mode_2_PRE,// same as 7

            /// <summary>
            /// The bottom and bus-follow modes take 16 to 19 and have no PRE or POST partner eight
            /// away.
            /// </summary>
            Bottom_Mode_PREFADER, // used for master section ON switches
            Bottom_Mode_POSTFADER, // used for master section SOLO switches

            BusFollow_Mode_PREFADER, // used for master section ON switches
            BusFollow_Mode_POSTFADER, // used for master section SOLO switches
            /// <summary>
            /// The centre's meter options page reads the modes above under these names, its name
            /// arrays indexed by the mode less a fixed offset: auto 0-1 and 8-9, inputs 2-5 and
            /// 10-13, outputs 6-7 and 14-15, scribble strips 16-19.
            /// </summary>
            NormalAuto8 = Auto_In_Out_Mode_POST,
            /// <summary>
            /// The alias names add no new values. Enum.GetNames lists more names than there are
            /// distinct values, and every name here equals one of 0 to 19 above.
            /// </summary>
            NormalAuto16 = Auto_ScreenFollow_POST,
            GRAuto8 = Auto_In_Out_Mode_PRE,
            GRAuto16 = Auto_ScreenFollow_PRE,
            InputPrePan = Input_Mode_1_POST,
            InputPreTrim = Input_Mode_2_POST,
            InputPostPan = Input_Mode_3_POST,
            InputPostTrim = Input_Mode_4_POST,
            InputPrePanRight = Input_Mode_1_PRE,
            InputPreTrimRight = Input_Mode_2_PRE,
            InputPostPanRight = Input_Mode_3_PRE,
            InputPostTrimRight = Input_Mode_4_PRE,
            PreFader = Output_Mode_1_POST,
            PostFader = Output_Mode_2_POST,
            PreFaderRight = Output_Mode_1_PRE,
            PostFaderRight = Output_Mode_2_PRE,
            ScribbleStripInput = Bottom_Mode_PREFADER,
            ScribbleStripOutput = Bottom_Mode_POSTFADER,
            ScribbleStripInputRight = BusFollow_Mode_PREFADER,
            ScribbleStripOutputRight = BusFollow_Mode_POSTFADER,
            /// <summary>
            /// The main surface's meter bridge reads the modes above under these names: each
            /// bridge case takes a mode's POST and PRE value alike (auto in/out, screen follow,
            /// inputs 1-32 to 97-128, outputs 1 and 2); FollowPr is the bottom meters' pre-fader
            /// mode, FollowBu and PreInputA the bus-follow meters'. The member after them keeps
            /// its number.
            /// </summary>
            Lower4In41 = Auto_In_Out_Mode_POST,
            /// <summary>
            /// Each bridge name points at a POST or a PRE value, so a name and its partner differ
            /// by 8. For example, Lower8In8 is 5 and Lower8In41 is 13. FollowBu and PreInputA are
            /// both 18, so one switch cannot carry both as cases.
            /// </summary>
            Lower8In8 = Input_Mode_4_POST,
            Lower8In41 = Input_Mode_4_PRE,
            Lower4InS = Auto_In_Out_Mode_PRE,
            Follow41 = Auto_ScreenFollow_POST,
            FollowSc = Auto_ScreenFollow_PRE,
            Upper8In8 = Input_Mode_1_POST,
            Upper8In41 = Input_Mode_1_PRE,
            Mid8In8 = Input_Mode_2_POST,
            Mid8In41 = Input_Mode_2_PRE,
            Mid8Out8 = Input_Mode_3_POST,
            Mid8Out41 = Input_Mode_3_PRE,
            Out1Out8 = Output_Mode_1_POST,
            Out2Out8 = Output_Mode_2_POST,
            Out1Out = Output_Mode_1_PRE,
            Out2Out = Output_Mode_2_PRE,
            FollowPr = Bottom_Mode_PREFADER,
            FollowBu = BusFollow_Mode_PREFADER,
            PreInputA = BusFollow_Mode_PREFADER,
            /// <summary>
            /// Without the explicit 59, this member would take PreInputA + 1 = 19 and equal
            /// BusFollow_Mode_POSTFADER. From 59 the implicit run reaches FaderPreRight at 80, and
            /// no member has a value from 20 to 58.
            /// </summary>
            FaderPreLeft = 59,
            FaderPostLeft,
            BusFollowMeterPreLeft,
            BusFollowMeterPostLeft,
            AutoMetersLeft,
            AutoMetersRight,
            AutoMetersLeftPreFader,
            AutoMetersRightPreFader,
            /// <summary>
            /// The four input meter entries are consecutive at 67 to 70. Each PreFader twin is
            /// exactly 4 higher, at 71 to 74, so an offset added to InputMetersLeft also works from
            /// InputMetersLeftPreFader.
            /// </summary>
            InputMetersLeft,
            InputMetersLeft33to64,
            InputMetersLeft65to96,
            InputMetersLeft97to128,
            InputMetersLeftPreFader,
            InputMetersLeft33to64PreFader,
            InputMetersLeft65to96PreFader,
            InputMetersLeft97to128PreFader,
            /// <summary>
            /// The two output entries are 75 and 76, and their PreFader twins are 2 higher, at 77
            /// and 78.
            /// </summary>
            OutputMetersLeft,
            OutputMetersLeft33to56,
            OutputMetersLeftPreFader,
            OutputMetersLeft33to56PreFader,
            /// <summary>
            /// The right pair is declared post first, so FaderPostRight is 79 and FaderPreRight is
            /// 80. The left pair is the other way round, at 59 and 60. No single offset maps left
            /// to right: pre is +21 and post is +19.
            /// </summary>
            FaderPostRight,
            FaderPreRight
            };

        /// <summary>
        /// The values 0 to 2 follow the same order as MixTypes, so a cast between the two keeps
        /// left, right and centre. This one is ushort and MixTypes is int.
        /// </summary>
        public enum MixChannelNumbers : ushort
            {
            Mix_Left,
            Mix_Right,
            Mix_Centre
            }

        /// <summary>
        /// Channel module indices run from 0 to 639 and output indices from 640 to 909, which is
        /// 270 entries. Misc indices start at 910. Because the type is long, a cast is needed
        /// before array indexing.
        /// </summary>
        public enum ModuleID_Offset : long
            {
            ChannelOffset = 0,          // Channel module offsitidx: only of interest locally where the data buffers are read
            OutputOffset = 640,         // Output Module index: only of interest locally where the data buffers are read
            MiscChannelOffset = 910,    // Miscellaneous Channel module index:only of interest locally where the data buffers are read
            }

        /// <summary>
        /// The values 0 to 4 follow the same order as MonitorTypes, so a cast between the two keeps
        /// each listen or phones side.
        /// </summary>
        public enum MonitorChannelNumbers : ushort
            {
            ListenChannel_Left,
            ListenChannel_Right,
            ListenChannel_Centre,
            ListenPhones_Left,
            ListenPhones_Right
            }

        public enum MonitorSwitchRef : int
            {
            /// <summary>
            /// The first run has no gaps, from MUTE_ALL 0 to Power 29. Master fader select n is 12
            /// + n, giving 13 to 16.
            /// </summary>
            MUTE_ALL = 0,
            AutoMenu,
            AutoBack,
            Talkback_On,
            AutoCue,
            AutoStore,
            HardwareUPDATE,
            AutoLast,
            MuteGrpSetup,
            AutoNext,
            SoloClear,
            AutoUp,
            AutoDown,
            MasterFaderSEL1,
            MasterFaderSEL2,
            MasterFaderSEL3,
            MasterFaderSEL4,
            /// <summary>
            /// The numpad order is EX2 17, 0 at 18, EX1 19, and then digits 1 to 9 at 19 + d,
            /// giving 20 to 28. Digit d ≥ 1 is HardwareNumpad1 + (d − 1), but digit 0 is not
            /// HardwareNumpad1 − 1.
            /// </summary>
            HardwareNumpadEX2,
            HardwareNumpad0,
            HardwareNumpadEX1,
            HardwareNumpad1,
            HardwareNumpad2,
            HardwareNumpad3,
            HardwareNumpad4,
            HardwareNumpad5,
            HardwareNumpad6,
            HardwareNumpad7,
            HardwareNumpad8,
            HardwareNumpad9,
            Power,
            /// <summary>
            /// The explicit 42 leaves 30 to 41 without a name. ExtraBottom takes 42 to 44 and
            /// ExtraLeft takes 45 to 47.
            /// </summary>
            ExtraBottom_01 = 42,
            ExtraBottom_02 = 43,
            ExtraBottom_03 = 44,
            ExtraLeft_01 = 45,
            ExtraLeft_02 = 46,
            ExtraLeft_03 = 47,
            /// <summary>
            /// The automation keys' lamps under the names AutomationCtrlObj creates them by, each
            /// the data index its number gives (006's copy uses AutoMenu to AutoUp for the same
            /// keys); the members after them keep their numbers.
            /// </summary>
            MonitorSw_1 = AutoMenu,
            /// <summary>
            /// Only switches 1, 2, 4, 5, 7, 9, 11 and 12 get a MonitorSw name. Values 3, 6, 8 and
            /// 10 stay Talkback_On, HardwareUPDATE, MuteGrpSetup and SoloClear.
            /// </summary>
            MonitorSw_2 = AutoBack,
            MonitorSw_4 = AutoCue,
            MonitorSw_5 = AutoStore,
            MonitorSw_7 = AutoLast,
            MonitorSw_9 = AutoNext,
            MonitorSw_11 = AutoUp,
            MonitorSw_12 = AutoDown,
            /// <summary>
            /// Without the explicit 56, this member would follow MonitorSw_12 and take AutoDown + 1
            /// = 13, which is MasterFaderSEL1. Values 48 to 55 are unnamed. Everything from here to
            /// MASTER_SEL4_LED at 108 is implicit, so inserting a member shifts every later index.
            /// </summary>
            Back_btn = 56,
            TouchScreen,
            VIEW,
            Nav1Flash,
            /// <summary>
            /// The eleven context borders take 60 to 70, so column c is 59 + c.
            /// </summary>
            GP_ContextBorder_R1_C1_Surface,
            GP_ContextBorder_R1_C2_Surface,
            GP_ContextBorder_R1_C3_Surface,
            GP_ContextBorder_R1_C4_Surface,
            GP_ContextBorder_R1_C5_Surface,
            GP_ContextBorder_R1_C6_Surface,
            GP_ContextBorder_R1_C7_Surface,
            GP_ContextBorder_R1_C8_Surface,
            GP_ContextBorder_R1_C9_Surface,
            GP_ContextBorder_R1_C10_Surface,
            GP_ContextBorder_R1_C11_Surface,
            Nav2,
            Custom7_COL1_LowerButton,
            ThumbPage2,
            ThumbBank_A,
            ThumbBank_B,
            ThumbBank_Blank,
            MONITOR_LR,
            MONITOR_C,
            PHONES_ON,
            MONITORMODULE_ONOFF,
            LEVELLER_PHONES,
            LEVELLER_MONITOR_LR,
            LEVELLER_MONITOR_WEDGE,
            MONITOR_DIM,
            MONITOR_MONITOR_BUSSING,
            LCR_ON,
            MON_LCR_BUSSING_CHANGE,
            LCR_FADER_CHANGE,
            LEVELLER_C,
            TALK_TO_BUS,
            TALK_TO_BUSES,
            TALKBACK_LEVEL,
            EXT_TB_TO_MONITOR,
            EXT_TB_TO_PHONES,
            MON_TB,
            INT_TB_TO_PHONES,
            SOLOLED_RESET_SWITCH,
            SOLOLED_RESET_LED,
            EXT_TB_TRIM,
            MON_TB_TO_P_TRIM,
            TALKBACK_BUS_GROUP,
            SOLO_CLEAR_LED,
            TALKBACK_ON_LED,
            MUTE_ALL_LED,
            /// <summary>
            /// The select LEDs are 105 to 108, so LED n is 104 + n, while the matching
            /// MasterFaderSELn switch is 12 + n.
            /// </summary>
            MASTER_SEL1_LED,
            MASTER_SEL2_LED,
            MASTER_SEL3_LED,
            MASTER_SEL4_LED
            };

        public enum MultiBusCopyStates : int
            {
            /// <summary>
            /// The members mix separate sets of values. NoNameDefined is 0xFFFF, which is 65535,
            /// and zero is both MultiBusPasteMainMix and MultiBusButtonOpacity_Semi. Only the field
            /// a value came from tells which is meant.
            /// </summary>
            NoNameDefined = 0XFFFF,
            MultiBusPasteMainMix = 0,
            /// <summary>
            /// The opacity codes are Off 255, Semi 0 and Full 1, so they are not ordered by
            /// strength. Compare them for equality, not with &lt; or &gt;.
            /// </summary>
            MultiBusButtonOpacity_Off = 0xFF,
            MultiBusButtonOpacity_Semi = 0x00,
            MultiBusButtonOpacity_Full = 0x01
            }

        public enum MuteNameOffsets : ushort
            {
            /// <summary>
            /// The two control names take 0 and 1, and MuteGrpNN_Name is NN + 1. For example,
            /// MuteGrp10_Name = 11. There are 18 entries in all, from 0 to 17.
            /// </summary>
            MuteGrpCtlName = 0,
            MuteGrpSetupName,
            MuteGrp01_Name,
            MuteGrp02_Name,
            MuteGrp03_Name,
            MuteGrp04_Name,
            MuteGrp05_Name,
            MuteGrp06_Name,
            MuteGrp07_Name,
            MuteGrp08_Name,
            MuteGrp09_Name,
            MuteGrp10_Name,
            MuteGrp11_Name,
            MuteGrp12_Name,
            MuteGrp13_Name,
            MuteGrp14_Name,
            MuteGrp15_Name,
            MuteGrp16_Name
            }

        /// <summary>
        /// enum used to clear the status bits and the delay group of an Input
        /// </summary>
        [Flags]
        public enum NotInputStatusBits : uint
            {
            /// <summary>
            /// Each member is the complement of the InputStatusBits bit with the same name, and it
            /// is meant to be applied with &amp;. For example, 0x00000003 &amp; (uint)Phase =
            /// 0x00000003 &amp; 0xFFFFFFFD = 0x00000001, which clears Phase and keeps Phantom.
            /// </summary>
            Phantom = ~(uint)InputStatusBits.Phantom,
            Phase = ~(uint)InputStatusBits.Phase,
            Delay = ~(uint)InputStatusBits.Delay,
            Send = ~(uint)InputStatusBits.Send,
            Return = ~(uint)InputStatusBits.Return,
            Select_AB = ~(uint)InputStatusBits.Select_AB,
            FX_Send = ~(uint)InputStatusBits.FX_Send,
            FX_return = ~(uint)InputStatusBits.FX_return,
            Waves_Send = ~(uint)InputStatusBits.Waves_Send,
            Waves_return = ~(uint)InputStatusBits.Waves_return,
            Direct_Out = ~(uint)InputStatusBits.Direct_Out,
            /// <summary>
            /// Delay_Groups is ~0xF8000000 = 0x07FFFFFF and clears the whole group field. Clear the
            /// field before adding a new group. OR-ing DelayGroup_B onto a stored DelayGroup_A
            /// gives 0x08000000 | 0x10000000 = 0x18000000, which reads as DelayGroup_C.
            /// </summary>
            Delay_Groups = ~(uint)InputStatusBits.DelayGroup_ALL,
            }

        public enum OnNameOffsets : ushort
            {
            /// <summary>
            /// OnNameNN is NN − 1, so the sixteen names take 0 to 15.
            /// </summary>
            OnName01 = 0,
            OnName02,
            OnName03,
            OnName04,
            OnName05,
            OnName06,
            OnName07,
            OnName08,
            OnName09,
            OnName10,
            OnName11,
            OnName12,
            OnName13,
            OnName14,
            OnName15,
            OnName16
            }

        /// <summary>
        /// enum used to represent the audio output or input patching which is currently assigned to a source
        /// </summary>
        public enum OutputAudioPatch : short
            {
            /// <summary>
            /// Zero is the default of any OutputAudioPatch field, so an unset output reads as
            /// OutputNotAssigned.
            /// </summary>
            OutputNotAssigned = 0,

            /// <summary>
            /// Rack and local outputs use the same layout as the inputs. Rack 1 output n is n, Rack
            /// 2 output n is 64 + n, and local bank b output n is 128 + 8b + n, running to 192.
            /// </summary>
            Rack_1_Output_1 = 1,
            Rack_1_Output_2 = 2,
            Rack_1_Output_3 = 3,
            Rack_1_Output_4 = 4,
            Rack_1_Output_5 = 5,
            Rack_1_Output_6 = 6,
            Rack_1_Output_7 = 7,
            Rack_1_Output_8 = 8,
            Rack_1_Output_9 = 9,
            Rack_1_Output_10 = 10,
            Rack_1_Output_11 = 11,
            Rack_1_Output_12 = 12,
            Rack_1_Output_13 = 13,
            Rack_1_Output_14 = 14,
            Rack_1_Output_15 = 15,
            Rack_1_Output_16 = 16,
            Rack_1_Output_17 = 17,
            Rack_1_Output_18 = 18,
            Rack_1_Output_19 = 19,
            Rack_1_Output_20 = 20,
            Rack_1_Output_21 = 21,
            Rack_1_Output_22 = 22,
            Rack_1_Output_23 = 23,
            Rack_1_Output_24 = 24,
            Rack_1_Output_25 = 25,
            Rack_1_Output_26 = 26,
            Rack_1_Output_27 = 27,
            Rack_1_Output_28 = 28,
            Rack_1_Output_29 = 29,
            Rack_1_Output_30 = 30,
            Rack_1_Output_31 = 31,
            Rack_1_Output_32 = 32,
            Rack_1_Output_33 = 33,
            Rack_1_Output_34 = 34,
            Rack_1_Output_35 = 35,
            Rack_1_Output_36 = 36,
            Rack_1_Output_37 = 37,
            Rack_1_Output_38 = 38,
            Rack_1_Output_39 = 39,
            Rack_1_Output_40 = 40,
            Rack_1_Output_41 = 41,
            Rack_1_Output_42 = 42,
            Rack_1_Output_43 = 43,
            Rack_1_Output_44 = 44,
            Rack_1_Output_45 = 45,
            Rack_1_Output_46 = 46,
            Rack_1_Output_47 = 47,
            Rack_1_Output_48 = 48,
            Rack_1_Output_49 = 49,
            Rack_1_Output_50 = 50,
            Rack_1_Output_51 = 51,
            Rack_1_Output_52 = 52,
            Rack_1_Output_53 = 53,
            Rack_1_Output_54 = 54,
            Rack_1_Output_55 = 55,
            Rack_1_Output_56 = 56,
            Rack_1_Output_57 = 57,
            Rack_1_Output_58 = 58,
            Rack_1_Output_59 = 59,
            Rack_1_Output_60 = 60,
            Rack_1_Output_61 = 61,
            Rack_1_Output_62 = 62,
            Rack_1_Output_63 = 63,
            Rack_1_Output_64 = 64,

            Rack_2_Output_1 = 65,
            Rack_2_Output_2 = 66,
            Rack_2_Output_3 = 67,
            Rack_2_Output_4 = 68,
            Rack_2_Output_5 = 69,
            Rack_2_Output_6 = 70,
            Rack_2_Output_7 = 71,
            Rack_2_Output_8 = 72,
            Rack_2_Output_9 = 73,
            Rack_2_Output_10 = 74,
            Rack_2_Output_11 = 75,
            Rack_2_Output_12 = 76,
            Rack_2_Output_13 = 77,
            Rack_2_Output_14 = 78,
            Rack_2_Output_15 = 79,
            Rack_2_Output_16 = 80,
            Rack_2_Output_17 = 81,
            Rack_2_Output_18 = 82,
            Rack_2_Output_19 = 83,
            Rack_2_Output_20 = 84,
            Rack_2_Output_21 = 85,
            Rack_2_Output_22 = 86,
            Rack_2_Output_23 = 87,
            Rack_2_Output_24 = 88,
            Rack_2_Output_25 = 89,
            Rack_2_Output_26 = 90,
            Rack_2_Output_27 = 91,
            Rack_2_Output_28 = 92,
            Rack_2_Output_29 = 93,
            Rack_2_Output_30 = 94,
            Rack_2_Output_31 = 95,
            Rack_2_Output_32 = 96,
            Rack_2_Output_33 = 97,
            Rack_2_Output_34 = 98,
            Rack_2_Output_35 = 99,
            Rack_2_Output_36 = 100,
            Rack_2_Output_37 = 101,
            Rack_2_Output_38 = 102,
            Rack_2_Output_39 = 103,
            Rack_2_Output_40 = 104,
            Rack_2_Output_41 = 105,
            Rack_2_Output_42 = 106,
            Rack_2_Output_43 = 107,
            Rack_2_Output_44 = 108,
            Rack_2_Output_45 = 109,
            Rack_2_Output_46 = 110,
            Rack_2_Output_47 = 111,
            Rack_2_Output_48 = 112,
            Rack_2_Output_49 = 113,
            Rack_2_Output_50 = 114,
            Rack_2_Output_51 = 115,
            Rack_2_Output_52 = 116,
            Rack_2_Output_53 = 117,
            Rack_2_Output_54 = 118,
            Rack_2_Output_55 = 119,
            Rack_2_Output_56 = 120,
            Rack_2_Output_57 = 121,
            Rack_2_Output_58 = 122,
            Rack_2_Output_59 = 123,
            Rack_2_Output_60 = 124,
            Rack_2_Output_61 = 125,
            Rack_2_Output_62 = 126,
            Rack_2_Output_63 = 127,
            Rack_2_Output_64 = 128,

            LocalRack_Output_A1 = 129,
            LocalRack_Output_A2 = 130,
            LocalRack_Output_A3 = 131,
            LocalRack_Output_A4 = 132,
            LocalRack_Output_A5 = 133,
            LocalRack_Output_A6 = 134,
            LocalRack_Output_A7 = 135,
            LocalRack_Output_A8 = 136,

            LocalRack_Output_B1 = 137,
            LocalRack_Output_B2 = 138,
            LocalRack_Output_B3 = 139,
            LocalRack_Output_B4 = 140,
            LocalRack_Output_B5 = 141,
            LocalRack_Output_B6 = 142,
            LocalRack_Output_B7 = 143,
            LocalRack_Output_B8 = 144,

            LocalRack_Output_C1 = 145,
            LocalRack_Output_C2 = 146,
            LocalRack_Output_C3 = 147,
            LocalRack_Output_C4 = 148,
            LocalRack_Output_C5 = 149,
            LocalRack_Output_C6 = 150,
            LocalRack_Output_C7 = 151,
            LocalRack_Output_C8 = 152,

            LocalRack_Output_D1 = 153,
            LocalRack_Output_D2 = 154,
            LocalRack_Output_D3 = 155,
            LocalRack_Output_D4 = 156,
            LocalRack_Output_D5 = 157,
            LocalRack_Output_D6 = 158,
            LocalRack_Output_D7 = 159,
            LocalRack_Output_D8 = 160,

            LocalRack_Output_E1 = 161,
            LocalRack_Output_E2 = 162,
            LocalRack_Output_E3 = 163,
            LocalRack_Output_E4 = 164,
            LocalRack_Output_E5 = 165,
            LocalRack_Output_E6 = 166,
            LocalRack_Output_E7 = 167,
            LocalRack_Output_E8 = 168,

            LocalRack_Output_F1 = 169,
            LocalRack_Output_F2 = 170,
            LocalRack_Output_F3 = 171,
            LocalRack_Output_F4 = 172,
            LocalRack_Output_F5 = 173,
            LocalRack_Output_F6 = 174,
            LocalRack_Output_F7 = 175,
            LocalRack_Output_F8 = 176,

            LocalRack_Output_G1 = 177,
            LocalRack_Output_G2 = 178,
            LocalRack_Output_G3 = 179,
            LocalRack_Output_G4 = 180,
            LocalRack_Output_G5 = 181,
            LocalRack_Output_G6 = 182,
            LocalRack_Output_G7 = 183,
            LocalRack_Output_G8 = 184,

            LocalRack_Output_H1 = 185,
            LocalRack_Output_H2 = 186,
            LocalRack_Output_H3 = 187,
            LocalRack_Output_H4 = 188,
            LocalRack_Output_H5 = 189,
            LocalRack_Output_H6 = 190,
            LocalRack_Output_H7 = 191,
            LocalRack_Output_H8 = 192,

            /// <summary>
            /// From 193 to 200 the fixed outputs differ from the input list's numbering at the same
            /// values.
            /// </summary>
            MonitorCard_Output_Left = 193,
            MonitorCard_Output_Right = 194,
            MonitorCard_Output_Wedge = 195,
            TalkBack_Out = 196,
            OSC_Out = 197,
            MonitorCard_Output_Left_Phones = 198,
            MonitorCard_Output_Right_Phones = 199,
            Monitor8 = 200,
            /// <summary>
            /// Internal effect send n has the value 200 + n, giving 201 to 232. That is two lower
            /// than From_Int_Fx_n in InputAudioPatch.
            /// </summary>
            To_Int_Fx_1 = 201,
            To_Int_Fx_2 = 202,
            To_Int_Fx_3 = 203,
            To_Int_Fx_4 = 204,
            To_Int_Fx_5 = 205,
            To_Int_Fx_6 = 206,
            To_Int_Fx_7 = 207,
            To_Int_Fx_8 = 208,
            To_Int_Fx_9 = 209,
            To_Int_Fx_10 = 210,
            To_Int_Fx_11 = 211,
            To_Int_Fx_12 = 212,
            To_Int_Fx_13 = 213,
            To_Int_Fx_14 = 214,
            To_Int_Fx_15 = 215,
            To_Int_Fx_16 = 216,
            To_Int_Fx_17 = 217,
            To_Int_Fx_18 = 218,
            To_Int_Fx_19 = 219,
            To_Int_Fx_20 = 220,
            To_Int_Fx_21 = 221,
            To_Int_Fx_22 = 222,
            To_Int_Fx_23 = 223,
            To_Int_Fx_24 = 224,
            To_Int_Fx_25 = 225,
            To_Int_Fx_26 = 226,
            To_Int_Fx_27 = 227,
            To_Int_Fx_28 = 228,
            To_Int_Fx_29 = 229,
            To_Int_Fx_30 = 230,
            To_Int_Fx_31 = 231,
            To_Int_Fx_32 = 232,
            /// <summary>
            /// Waves send n has the value 232 + n, giving 233 to 296. To_Waves_64, at 296, is the
            /// largest value of the enum.
            /// </summary>
            To_Waves_1 = 233,
            To_Waves_2 = 234,
            To_Waves_3 = 235,
            To_Waves_4 = 236,
            To_Waves_5 = 237,
            To_Waves_6 = 238,
            To_Waves_7 = 239,
            To_Waves_8 = 240,
            To_Waves_9 = 241,
            To_Waves_10 = 242,
            To_Waves_11 = 243,
            To_Waves_12 = 244,
            To_Waves_13 = 245,
            To_Waves_14 = 246,
            To_Waves_15 = 247,
            To_Waves_16 = 248,
            To_Waves_17 = 249,
            To_Waves_18 = 250,
            To_Waves_19 = 251,
            To_Waves_20 = 252,
            To_Waves_21 = 253,
            To_Waves_22 = 254,
            To_Waves_23 = 255,
            To_Waves_24 = 256,
            To_Waves_25 = 257,
            To_Waves_26 = 258,
            To_Waves_27 = 259,
            To_Waves_28 = 260,
            To_Waves_29 = 261,
            To_Waves_30 = 262,
            To_Waves_31 = 263,
            To_Waves_32 = 264,
            To_Waves_33 = 265,
            To_Waves_34 = 266,
            To_Waves_35 = 267,
            To_Waves_36 = 268,
            To_Waves_37 = 269,
            To_Waves_38 = 270,
            To_Waves_39 = 271,
            To_Waves_40 = 272,
            To_Waves_41 = 273,
            To_Waves_42 = 274,
            To_Waves_43 = 275,
            To_Waves_44 = 276,
            To_Waves_45 = 277,
            To_Waves_46 = 278,
            To_Waves_47 = 279,
            To_Waves_48 = 280,
            To_Waves_49 = 281,
            To_Waves_50 = 282,
            To_Waves_51 = 283,
            To_Waves_52 = 284,
            To_Waves_53 = 285,
            To_Waves_54 = 286,
            To_Waves_55 = 287,
            To_Waves_56 = 288,
            To_Waves_57 = 289,
            To_Waves_58 = 290,
            To_Waves_59 = 291,
            To_Waves_60 = 292,
            To_Waves_61 = 293,
            To_Waves_62 = 294,
            To_Waves_63 = 295,
            To_Waves_64 = 296,
            }

        /// <summary>
        /// For 0 to 7, the value equals the sum of Route_L (1), Route_R (2) and Route_C (4) over
        /// the routes named. For example, Route_C_and_R = 4 + 2 = 6 and Route_C_and_R_and_L = 7.
        /// The enum is not marked Flags.
        /// </summary>
        public enum Pan_States : short
            {
            Pan_OFF,
            Route_L,
            Route_R,
            Route_L_and_R,
            Route_C,
            Route_C_and_L,
            Route_C_and_R,
            Route_C_and_R_and_L,
            /// <summary>
            /// From Route_LR at 8, the numbers follow declaration order only and are not bit sums.
            /// PVW to RESET take 13 to 18.
            /// </summary>
            Route_LR,
            Route_LR_and_C,
            Route_LCR,
            Route_LR_LR,
            Route_LR_LR_and_C,
            PVW,
            PGM,
            SHIFT,
            AUTO,
            TRIM,
            RESET
            }

        /// <summary>
        /// Each source kind owns a block of 0x1000 ids, and the block number is id &gt;&gt; 12; for
        /// example, AesRackIO &gt;&gt; 12 = 8. An id is built as block | index, so LocalIO | 5 =
        /// 0x01005.
        /// </summary>
        public enum PatchingSourceID : int
            {
            MicIO = 0x00000,        //0x00FFF  
            LocalIO = 0x01000,      //0x01FFF        
            TalkBackIO = 0x02000,   //0x02FFF       
            MonitorIO = 0x03000,    //0x03FFF    
            OscIO = 0x04000,        //0x04FFF         
            FxIO = 0x05000,         //0x05FFF     
            WavesIO = 0x06000,      //0x06FFF    
            DanteRackIO = 0x07000,  //0x07FFF 
            AesRackIO = 0x08000,    //0x08FFF 
            /// <summary>
            /// id &amp; PatchingMask gives the index inside the block, from 0 to 4095, and id &amp;
            /// ~PatchingMask gives the block base. For example, 0x01005 gives index 5 and base
            /// LocalIO.
            /// </summary>
            PatchingMask = 0xFFF
            }
        #endregion


        public enum IOVariableIds
        {
        }
        /// <summary>
        /// The offsets are implicit, from MenuBtnPress 0 to CueListBtnPressandHold 3.
        /// </summary>
        public enum MenuButtonOffsets
        {
            MenuBtnPress,
            BackBtnPress,
            CueListBtnPress,
            CueListBtnPressandHold
        }
        /// <summary>
        /// The values 0 to 2 match MixChannelNumbers position for position.
        /// </summary>
        public enum MixTypes
        {
            MIX_TYPE_LEFT,
            MIX_TYPE_RIGHT,
            MIX_TYPE_CENTER
        }
        /// <summary>
        /// The values 0 to 4 match MonitorChannelNumbers position for position.
        /// </summary>
        public enum MonitorTypes
        {
            MON_TYPE_MAIN_LEFT,
            MON_TYPE_MAIN_RIGHT,
            MON_TYPE_CENTER,
            MON_TYPE_PHONE_LEFT,
            MON_TYPE_PHONE_RIGHT
        }
        /// <summary>
        /// The implicit values run from MonoBus 0 to GControlStereo 5. A test such as value &gt;=
        /// StereoBus picks out exactly StereoBus and GControlStereo, as long as this order is kept.
        /// </summary>
        public enum OutputBusModes
        {
            MonoBus,
            GControlMono,
            SBusMono,
            MBusMono,
            StereoBus,
            GControlStereo
        }
        }

    #endregion
}
