/*
 * Gives names to the numeric codes the rest of BaseObject works with: console models and modes,
 * zero-based slots into the channel, fader, encoder, group and rack name lists, switch and encoder
 * button codes, DSP parameter ids, bus source kinds, and aliases onto state variable ids. Every
 * type here is a nested enum of the partial BaseObject class, so callers write
 * BaseObject.ConsoleTypes and the like. Each member compiles to its constant number, so
 * renumbering one changes the value at every use and in anything already held as that number.
 * Several enums share values, either between their own members or with a sibling enum, as noted at
 * those members.
 */
using System.Linq;
using Logging = Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    /// <summary>
    /// Defines the <see cref="BaseObject" />
    /// </summary>
    public partial class BaseObject : System.Windows.Threading.DispatcherObject
    {
        /// <summary>
        /// Defines the <see cref="AutoPatchData" />
        /// </summary>
        public enum AutoPatchData
        {
            /// <summary>
            /// Defines the <see cref="CommandByte_1" />
            /// </summary>
            CommandByte_1,
            /// <summary>
            /// Defines the <see cref="CommandByte_2" />
            /// </summary>
            CommandByte_2,
            /// <summary>
            /// Defines the <see cref="CommandByte_3" />
            /// </summary>
            CommandByte_3,
            /// <summary>
            /// Defines the <see cref="CommandByte_4" />
            /// </summary>
            CommandByte_4,

            /// <summary>
            /// Defines the <see cref="ChannelCount_MSB" />
            /// </summary>
            ChannelCount_MSB,

            /// <summary>
            /// Defines the <see cref="ChannelCount_LSB" />
            /// </summary>
            ChannelCount_LSB,

            /// <summary>
            /// Defines the <see cref="StartingPatch" />
            /// </summary>
            StartingPatch,

            /// <summary>
            /// Defines the <see cref="EndPatch" />
            /// </summary>
            EndPatch,

            /// <summary>
            /// Defines the <see cref="AssCount" />
            /// </summary>
            AssCount,
            /// <summary>
            /// Defines the <see cref="BuffserSize" />
            /// </summary>
            BuffserSize
        }

        /// <summary>
        /// Defines the <see cref="ConsoleTypes" />
        /// </summary>
        public enum ConsoleTypes : int
        {
            /// <summary>
            /// Explicit values run from 0 upward with no gaps, so a model's number is its place in
            /// the list. An int outside the defined range still casts to ConsoleTypes without
            /// error; it simply has no name.
            /// </summary>
            CDC8_32_1PC = 0,
            CDC8_32_2PC_LEFT = 1,
            CDC8_32_2PC_RIGHT = 2,
            CDC8_16 = 3,
            CDC8_16_SIDECAR_A = 4,
            CDC8_16_SIDECAR_B = 5,
            CDC8_DEMO_SIDECAR = 6,
            CDC5_16 = 7,
            CDC6_16 = 8,
            CDC6s_16 = 9,
            CDC7_32_1PC = 10,
            CDC7s_32_1PC = 11,
            CDC6_SIDECAR_A = 12,
            CDC6_SIDECAR_B = 13,
            CDC5_SIDECAR_A = 14,
            CDC5_SIDECAR_B = 15,
            CDC8_DUFF = 16,
            /// <summary>
            /// x51 and AlphaLite carry no initializer, so each takes one more than the member
            /// before it: x51 is 17 and AlphaLite is 18. Adding a member straight after CDC8_DUFF
            /// would shift both.
            /// </summary>
            x51,
            AlphaLite
        }

        /// <summary>
        /// Defines the <see cref="ConsoleModes" /> Enums holding console modes
        /// </summary>
        public enum ConsoleModes : short
        {
            /// <summary>
            /// Defines NotSet equals 0
            /// </summary>
            NotSet = 0,
            /// <summary>
            /// Defines Master55 equals 1
            /// </summary>
            Master55 = 1,
            /// <summary>
            /// Defines Slave55 equals 2
            /// </summary>
            Slave55 = 2
        }

        /// <summary>
        /// Defines the <see cref="ChannelNameOffsets" /> Offsets for amFadersControlArray
        /// </summary>
        public enum ChannelNameOffsets : ushort
        {
            /// <summary>
            /// Each member is a zero-based slot: InputChannelNameNNN sits at NNN minus 1, so
            /// channel 1 is slot 0 and channel 144 is slot 143. A number past 143 still casts to
            /// this ushort-backed type, but it maps to no name and Enum.IsDefined reports false for
            /// it.
            /// </summary>
            InputChannelName001 = 0,
            InputChannelName002 = 1,
            InputChannelName003 = 2,
            InputChannelName004 = 3,
            InputChannelName005 = 4,
            InputChannelName006 = 5,
            InputChannelName007 = 6,
            InputChannelName008 = 7,
            InputChannelName009 = 8,
            InputChannelName010 = 9,
            InputChannelName011 = 10,
            InputChannelName012 = 11,
            InputChannelName013 = 12,
            InputChannelName014 = 13,
            InputChannelName015 = 14,
            InputChannelName016 = 15,
            InputChannelName017 = 16,
            InputChannelName018 = 17,
            InputChannelName019 = 18,
            InputChannelName020 = 19,
            InputChannelName021 = 20,
            InputChannelName022 = 21,
            InputChannelName023 = 22,
            InputChannelName024 = 23,
            InputChannelName025 = 24,
            InputChannelName026 = 25,
            InputChannelName027 = 26,
            InputChannelName028 = 27,
            InputChannelName029 = 28,
            InputChannelName030 = 29,
            InputChannelName031 = 30,
            InputChannelName032 = 31,
            InputChannelName033 = 32,
            InputChannelName034 = 33,
            InputChannelName035 = 34,
            InputChannelName036 = 35,
            InputChannelName037 = 36,
            InputChannelName038 = 37,
            InputChannelName039 = 38,
            InputChannelName040 = 39,
            InputChannelName041 = 40,
            InputChannelName042 = 41,
            InputChannelName043 = 42,
            InputChannelName044 = 43,
            InputChannelName045 = 44,
            InputChannelName046 = 45,
            InputChannelName047 = 46,
            InputChannelName048 = 47,
            InputChannelName049 = 48,
            InputChannelName050 = 49,
            InputChannelName051 = 50,
            InputChannelName052 = 51,
            InputChannelName053 = 52,
            InputChannelName054 = 53,
            InputChannelName055 = 54,
            InputChannelName056 = 55,
            InputChannelName057 = 56,
            InputChannelName058 = 57,
            InputChannelName059 = 58,
            InputChannelName060 = 59,
            InputChannelName061 = 60,
            InputChannelName062 = 61,
            InputChannelName063 = 62,
            InputChannelName064 = 63,
            InputChannelName065 = 64,
            InputChannelName066 = 65,
            InputChannelName067 = 66,
            InputChannelName068 = 67,
            InputChannelName069 = 68,
            InputChannelName070 = 69,
            InputChannelName071 = 70,
            InputChannelName072 = 71,
            InputChannelName073 = 72,
            InputChannelName074 = 73,
            InputChannelName075 = 74,
            InputChannelName076 = 75,
            InputChannelName077 = 76,
            InputChannelName078 = 77,
            InputChannelName079 = 78,
            InputChannelName080 = 79,
            InputChannelName081 = 80,
            InputChannelName082 = 81,
            InputChannelName083 = 82,
            InputChannelName084 = 83,
            InputChannelName085 = 84,
            InputChannelName086 = 85,
            InputChannelName087 = 86,
            InputChannelName088 = 87,
            InputChannelName089 = 88,
            InputChannelName090 = 89,
            InputChannelName091 = 90,
            InputChannelName092 = 91,
            InputChannelName093 = 92,
            InputChannelName094 = 93,
            InputChannelName095 = 94,
            InputChannelName096 = 95,
            InputChannelName097 = 96,
            InputChannelName098 = 97,
            InputChannelName099 = 98,
            InputChannelName100 = 99,
            InputChannelName101 = 100,
            InputChannelName102 = 101,
            InputChannelName103 = 102,
            InputChannelName104 = 103,
            InputChannelName105 = 104,
            InputChannelName106 = 105,
            InputChannelName107 = 106,
            InputChannelName108 = 107,
            InputChannelName109 = 108,
            InputChannelName110 = 109,
            InputChannelName111 = 110,
            InputChannelName112 = 111,
            InputChannelName113 = 112,
            InputChannelName114 = 113,
            InputChannelName115 = 114,
            InputChannelName116 = 115,
            InputChannelName117 = 116,
            InputChannelName118 = 117,
            InputChannelName119 = 118,
            InputChannelName120 = 119,
            InputChannelName121 = 120,
            InputChannelName122 = 121,
            InputChannelName123 = 122,
            InputChannelName124 = 123,
            InputChannelName125 = 124,
            InputChannelName126 = 125,
            InputChannelName127 = 126,
            InputChannelName128 = 127,
            InputChannelName129 = 128,
            InputChannelName130 = 129,
            InputChannelName131 = 130,
            InputChannelName132 = 131,
            InputChannelName133 = 132,
            InputChannelName134 = 133,
            InputChannelName135 = 134,
            InputChannelName136 = 135,
            InputChannelName137 = 136,
            InputChannelName138 = 137,
            InputChannelName139 = 138,
            InputChannelName140 = 139,
            InputChannelName141 = 140,
            InputChannelName142 = 141,
            InputChannelName143 = 142,
            InputChannelName144 = 143
        }

        /// <summary>
        /// Defines the <see cref="ChannelNameOffsetsOutputChannels" /> Offsets for amFadersControlArray
        /// </summary>
        public enum ChannelNameOffsetsOutputChannels : ushort
        {
            /// <summary>
            /// The layout matches the input list: OutputChannelNameNNN is slot NNN minus 1, from 0
            /// to 143. The numbers are the same as the input slots, so once a value is held as a
            /// plain ushort, only the enum type tells an input name slot from an output one.
            /// </summary>
            OutputChannelName001 = 0,
            OutputChannelName002 = 1,
            OutputChannelName003 = 2,
            OutputChannelName004 = 3,
            OutputChannelName005 = 4,
            OutputChannelName006 = 5,
            OutputChannelName007 = 6,
            OutputChannelName008 = 7,
            OutputChannelName009 = 8,
            OutputChannelName010 = 9,
            OutputChannelName011 = 10,
            OutputChannelName012 = 11,
            OutputChannelName013 = 12,
            OutputChannelName014 = 13,
            OutputChannelName015 = 14,
            OutputChannelName016 = 15,
            OutputChannelName017 = 16,
            OutputChannelName018 = 17,
            OutputChannelName019 = 18,
            OutputChannelName020 = 19,
            OutputChannelName021 = 20,
            OutputChannelName022 = 21,
            OutputChannelName023 = 22,
            OutputChannelName024 = 23,
            OutputChannelName025 = 24,
            OutputChannelName026 = 25,
            OutputChannelName027 = 26,
            OutputChannelName028 = 27,
            OutputChannelName029 = 28,
            OutputChannelName030 = 29,
            OutputChannelName031 = 30,
            OutputChannelName032 = 31,
            OutputChannelName033 = 32,
            OutputChannelName034 = 33,
            OutputChannelName035 = 34,
            OutputChannelName036 = 35,
            OutputChannelName037 = 36,
            OutputChannelName038 = 37,
            OutputChannelName039 = 38,
            OutputChannelName040 = 39,
            OutputChannelName041 = 40,
            OutputChannelName042 = 41,
            OutputChannelName043 = 42,
            OutputChannelName044 = 43,
            OutputChannelName045 = 44,
            OutputChannelName046 = 45,
            OutputChannelName047 = 46,
            OutputChannelName048 = 47,
            OutputChannelName049 = 48,
            OutputChannelName050 = 49,
            OutputChannelName051 = 50,
            OutputChannelName052 = 51,
            OutputChannelName053 = 52,
            OutputChannelName054 = 53,
            OutputChannelName055 = 54,
            OutputChannelName056 = 55,
            OutputChannelName057 = 56,
            OutputChannelName058 = 57,
            OutputChannelName059 = 58,
            OutputChannelName060 = 59,
            OutputChannelName061 = 60,
            OutputChannelName062 = 61,
            OutputChannelName063 = 62,
            OutputChannelName064 = 63,
            OutputChannelName065 = 64,
            OutputChannelName066 = 65,
            OutputChannelName067 = 66,
            OutputChannelName068 = 67,
            OutputChannelName069 = 68,
            OutputChannelName070 = 69,
            OutputChannelName071 = 70,
            OutputChannelName072 = 71,
            OutputChannelName073 = 72,
            OutputChannelName074 = 73,
            OutputChannelName075 = 74,
            OutputChannelName076 = 75,
            OutputChannelName077 = 76,
            OutputChannelName078 = 77,
            OutputChannelName079 = 78,
            OutputChannelName080 = 79,
            OutputChannelName081 = 80,
            OutputChannelName082 = 81,
            OutputChannelName083 = 82,
            OutputChannelName084 = 83,
            OutputChannelName085 = 84,
            OutputChannelName086 = 85,
            OutputChannelName087 = 86,
            OutputChannelName088 = 87,
            OutputChannelName089 = 88,
            OutputChannelName090 = 89,
            OutputChannelName091 = 90,
            OutputChannelName092 = 91,
            OutputChannelName093 = 92,
            OutputChannelName094 = 93,
            OutputChannelName095 = 94,
            OutputChannelName096 = 95,
            OutputChannelName097 = 96,
            OutputChannelName098 = 97,
            OutputChannelName099 = 98,
            OutputChannelName100 = 99,
            OutputChannelName101 = 100,
            OutputChannelName102 = 101,
            OutputChannelName103 = 102,
            OutputChannelName104 = 103,
            OutputChannelName105 = 104,
            OutputChannelName106 = 105,
            OutputChannelName107 = 106,
            OutputChannelName108 = 107,
            OutputChannelName109 = 108,
            OutputChannelName110 = 109,
            OutputChannelName111 = 110,
            OutputChannelName112 = 111,
            OutputChannelName113 = 112,
            OutputChannelName114 = 113,
            OutputChannelName115 = 114,
            OutputChannelName116 = 115,
            OutputChannelName117 = 116,
            OutputChannelName118 = 117,
            OutputChannelName119 = 118,
            OutputChannelName120 = 119,
            OutputChannelName121 = 120,
            OutputChannelName122 = 121,
            OutputChannelName123 = 122,
            OutputChannelName124 = 123,
            OutputChannelName125 = 124,
            OutputChannelName126 = 125,
            OutputChannelName127 = 126,
            OutputChannelName128 = 127,
            OutputChannelName129 = 128,
            OutputChannelName130 = 129,
            OutputChannelName131 = 130,
            OutputChannelName132 = 131,
            OutputChannelName133 = 132,
            OutputChannelName134 = 133,
            OutputChannelName135 = 134,
            OutputChannelName136 = 135,
            OutputChannelName137 = 136,
            OutputChannelName138 = 137,
            OutputChannelName139 = 138,
            OutputChannelName140 = 139,
            OutputChannelName141 = 140,
            OutputChannelName142 = 141,
            OutputChannelName143 = 142,
            OutputChannelName144 = 143
        }

        /// <summary>
        /// Defines the <see cref="FaderNameOffsets" /> Offsets for amFadersControlArray
        /// </summary>
        public enum FaderNameOffsets : ushort
        {
            /// <summary>
            /// FaderNameNN is slot NN minus 1, so the sixteen faders fill slots 0 to 15. For
            /// example, FaderName16 is 15.
            /// </summary>
            FaderName01 = 0,
            FaderName02 = 1,
            FaderName03 = 2,
            FaderName04 = 3,
            FaderName05 = 4,
            FaderName06 = 5,
            FaderName07 = 6,
            FaderName08 = 7,
            FaderName09 = 8,
            FaderName10 = 9,
            FaderName11 = 10,
            FaderName12 = 11,
            FaderName13 = 12,
            FaderName14 = 13,
            FaderName15 = 14,
            FaderName16 = 15
        }

        /// <summary>
        /// Defines the <see cref="EncoderNameOffsets" /> Offsets for amFadersControlArray
        /// </summary>
        public enum EncoderNameOffsets : ushort
        {
            /// <summary>
            /// Encoders follow the fader rule: EncoderNameNN is slot NN minus 1, from 0 to 15.
            /// </summary>
            EncoderName01 = 0,
            EncoderName02 = 1,
            EncoderName03 = 2,
            EncoderName04 = 3,
            EncoderName05 = 4,
            EncoderName06 = 5,
            EncoderName07 = 6,
            EncoderName08 = 7,
            EncoderName09 = 8,
            EncoderName10 = 9,
            EncoderName11 = 10,
            EncoderName12 = 11,
            EncoderName13 = 12,
            EncoderName14 = 13,
            EncoderName15 = 14,
            EncoderName16 = 15
        }

        /// <summary>
        /// Defines the <see cref="DGNameOffsets" /> Offsets for amFadersControlArray
        /// </summary>
        public enum DGNameOffsets : ushort
        {
            /// <summary>
            /// Unlike the fader and encoder lists, slot 0 goes to DGCtlName, so DGnn_Name sits at
            /// nn itself rather than nn minus 1. DG01_Name is 1 and DG16_Name is 16, giving 17
            /// slots in all. Code that applies the minus-one rule from the other lists here lands
            /// one slot early.
            /// </summary>
            DGCtlName = 0,
            DG01_Name = 1,
            DG02_Name = 2,
            DG03_Name = 3,
            DG04_Name = 4,
            DG05_Name = 5,
            DG06_Name = 6,
            DG07_Name = 7,
            DG08_Name = 8,
            DG09_Name = 9,
            DG10_Name = 10,
            DG11_Name = 11,
            DG12_Name = 12,
            DG13_Name = 13,
            DG14_Name = 14,
            DG15_Name = 15,
            DG16_Name = 16
        }

        /// <summary>
        /// Defines the <see cref="AutomationControlNamesOffset" /> Offsets for amAutomation control
        /// </summary>
        public enum AutomationControlNamesOffset : ushort
        {
            /// <summary>
            /// Slots 0 to 9 hold the named switches and the centre screen, and the numeric pad
            /// starts straight after them.
            /// </summary>
            MenuSwitchName = 0,
            BackSwitchName = 1,
            CueSwitchName = 2,
            StoreSwitchName = 3,
            LastSwitchName = 4,
            NextSwitchName = 5,
            UpSwitchName = 6,
            DownSwitchName = 7,
            SoloClearSwitchName = 8,
            CentreTouchScreenName = 9,
            /// <summary>
            /// Digit d of the pad sits at 10 plus d, so Numpad7 is 17 and Numpad9 is 19. The two
            /// extra pad keys take 20 and 21.
            /// </summary>
            Numpad0 = 10,
            Numpad1 = 11,
            Numpad2 = 12,
            Numpad3 = 13,
            Numpad4 = 14,
            Numpad5 = 15,
            Numpad6 = 16,
            Numpad7 = 17,
            Numpad8 = 18,
            Numpad9 = 19,
            NumpadEX1 = 20,
            NumpadEX2 = 21,
            /// <summary>
            /// UpdateSwitchName is 22, and the extra left and bottom entries take 23 to 28, giving
            /// 29 slots in all.
            /// </summary>
            UpdateSwitchName = 22,
            ExtraLeft_01 = 23,
            ExtraLeft_02 = 24,
            ExtraLeft_03 = 25,
            ExtraBottom_01 = 26,
            ExtraBottom_02 = 27,
            ExtraBottom_03 = 28
        }

        /// <summary>
        /// Defines the <see cref="ExtensionRackInputNameOffsets" /> Offsets for amExtensionsControlArray
        /// </summary>
        public enum ExtensionRackInputNameOffsets : ushort
        {
            /// <summary>
            /// ExtRackName_In_n is slot n minus 1, from 0 to 7.
            /// </summary>
            ExtRackName_In_1 = 0,
            ExtRackName_In_2 = 1,
            ExtRackName_In_3 = 2,
            ExtRackName_In_4 = 3,
            ExtRackName_In_5 = 4,
            ExtRackName_In_6 = 5,
            ExtRackName_In_7 = 6,
            ExtRackName_In_8 = 7
        }

        /// <summary>
        /// Defines the <see cref="ExtensionRackOutputNameOffsets" /> Offsets for amExtensionsControlArray
        /// </summary>
        public enum ExtensionRackOutputNameOffsets : ushort
        {
            /// <summary>
            /// The output rack names repeat the input numbering, 0 to 7, so as with the channel
            /// lists only the type tells them apart.
            /// </summary>
            ExtRackName_Out_1 = 0,
            ExtRackName_Out_2 = 1,
            ExtRackName_Out_3 = 2,
            ExtRackName_Out_4 = 3,
            ExtRackName_Out_5 = 4,
            ExtRackName_Out_6 = 5,
            ExtRackName_Out_7 = 6,
            ExtRackName_Out_8 = 7
        }

        /// <summary>
        /// Defines the members of ChannelEQFilterTypes
        /// Its made up from eqFilterTypeType = 4 (1 bit)
        ///                  eqFilterFreqResult= 256 (8 bits)
        ///                  eqFilterTypeGain = 4096 (((21 bits -  11both0))?)
        /// less 2 used NPLFilter and NPHFilter
        /// </summary>
        public enum EQFilterTypes : byte
        {
            /// <summary>
            /// The six distinct values, 0 to 5, run in the same order as the EQ blocks in
            /// DspParameterIDs: HPF, LF, LMF, HMF, HF, LPF. For a band value b, the Gain id there
            /// is therefore 7 plus 4 times b. For example, EQ_HighMidBandFilter is 3, which gives
            /// HMF_Gain at 19.
            /// </summary>
            EQ_HighPassFilter = 0,
            EQ_LowBandFilter = 1,
            EQ_LowMidBandFilter = 2,
            EQ_HighMidBandFilter = 3,
            EQ_HFBandFilter = 4,
            EQ_LowPassFilter = 5,
            /// <summary>
            /// The last four members are aliases, not new values. LOW_CUT equals EQ_HighPassFilter
            /// (0), HIGH_CUT equals EQ_LowPassFilter (5), the low shelf equals the low band (1) and
            /// the high shelf equals the HF band (4). Because they share numbers, a switch cannot
            /// list a member and its alias as separate case labels, and ToString on such a value
            /// may return either name.
            /// </summary>
            LOW_CUT = EQ_HighPassFilter,
            HIGH_CUT = EQ_LowPassFilter,
            EQ_LowShelfFilter = EQ_LowBandFilter,
            EQ_HighShelfFilter = EQ_HFBandFilter
        }

        /// <summary>
        /// Defines the <see cref="CDC_AudioLayout" /> Enums for the Audio Layout
        /// </summary>
        public enum CDC_AudioLayout : int
        {
            /// <summary>
            /// Channel counts and bus counts are mixed in one enum, and ChannelCount_48 and
            /// BusCount_FOH_48 share the value 48. The number alone therefore does not say which
            /// kind it is, and Enum.GetName or ToString on 48 may return either name. The values
            /// are the counts themselves, not indexes, so casting 96 yields ChannelCount_96.
            /// </summary>
            ChannelCount_48 = 48,
            ChannelCount_80 = 80,
            ChannelCount_96 = 96,
            ChannelCount_128 = 128,
            BusCount_FOH_24 = 24,
            BusCount_FOH_48 = 48,
            BusCount_FOH_56 = 56,
            /// <summary>
            /// Each Mon count is six more than the FOH count in the same position: 24 and 30, 48
            /// and 54, 56 and 62.
            /// </summary>
            BusCount_Mon_30 = 30,
            BusCount_Mon_54 = 54,
            BusCount_Mon_62 = 62
        }

        /// <summary>
        /// Defines the <see cref="FaderSwitchRef" />
        /// </summary>
        public enum FaderSwitchRef : int
        {
            /// <summary>
            /// Leading zeros such as 010 are decimal in C#, which has no octal literals, so 010 is
            /// ten. Each fader has a solo code and an on code side by side: FDn_SOLO is 2 times (n
            /// minus 1) and FDn_ON is one more, so FD5 gives solo 8 and on 9.
            /// </summary>
            FD1_SOLO = 000,
            FD1_ON = 001,
            FD2_SOLO = 002,
            FD2_ON = 003,
            FD3_SOLO = 004,
            FD3_ON = 005,
            FD4_SOLO = 006,
            FD4_ON = 007,
            FD5_SOLO = 008,
            FD5_ON = 009,
            FD6_SOLO = 010,
            FD6_ON = 011,
            FD7_SOLO = 012,
            FD7_ON = 013,
            FD8_SOLO = 014,
            FD8_ON = 015,
            /// <summary>
            /// USER_DEF1 to USER_DEF8 continue at 16 to 23, straight after FD8_ON at 15.
            /// </summary>
            USER_DEF1 = 016,
            USER_DEF2 = 017,
            USER_DEF3 = 018,
            USER_DEF4 = 019,
            USER_DEF5 = 020,
            USER_DEF6 = 021,
            USER_DEF7 = 022,
            USER_DEF8 = 023,
            /// <summary>
            /// BUTTON_MAX is 24, one past USER_DEF8, which equals the number of members from 0 up
            /// to it. The EXT codes start at 25, so a loop or count bounded by BUTTON_MAX covers
            /// the fader and user codes and stops before any EXT code.
            /// </summary>
            BUTTON_MAX = 24,

            /// <summary>
            /// EXTn is 24 plus n, so EXT1 is 25 and EXT12 is 36.
            /// </summary>
            EXT1 = 025,
            EXT2 = 026,
            EXT3 = 027,
            EXT4 = 028,
            EXT5 = 029,
            EXT6 = 030,
            EXT7 = 031,
            EXT8 = 032,
            EXT9 = 033,
            EXT10 = 034,
            EXT11 = 035,
            EXT12 = 036,

            /// <summary>
            /// UNUSED1 to UNUSED4 take 37 to 40, the highest values in this enum.
            /// </summary>
            UNUSED1 = 037,
            UNUSED2 = 038,
            UNUSED3 = 039,
            UNUSED4 = 040
        }

        /// <summary>
        /// Defines the <see cref="GPIOSwitchRef" />
        /// </summary>
        public enum GPIOSwitchRef : int
        {
            /// <summary>
            /// Numbering starts at 1, so 0, the default of any GPIOSwitchRef field, has no name.
            /// The outputs follow the inputs: GPOn is n plus 8, so GPO3 is 11.
            /// </summary>
            GPI1 = 1,
            GPI2 = 2,
            GPI3 = 3,
            GPI4 = 4,
            GPI5 = 5,
            GPI6 = 6,
            GPI7 = 7,
            GPI8 = 8,
            GPO1 = 9,
            GPO2 = 10,
            GPO3 = 11,
            GPO4 = 12,
            GPO5 = 13,
            GPO6 = 14,
            GPO7 = 15,
            GPO8 = 16
        }

        /// <summary>
        /// Defines the <see cref="EncoderSwitchRef" />
        /// All buttons that are enocders
        /// </summary>
        public enum EncoderSwitchRef : int
        {
            /// <summary>
            /// As in FaderSwitchRef, leading zeros are decimal. The layer, VCA, follow, GEQ and
            /// assign codes take 0 to 11. The SEL keys then run backwards: SELn is 28 minus n, so
            /// SEL16 is 12 and SEL1 is 27.
            /// </summary>
            Input_Layer1 = 000,
            Input_Layer2 = 001,
            Input_Layer3 = 002,
            Input_Layer4 = 003,
            Output_Layer1 = 004,
            Output_Layer2 = 005,
            Output_Layer3 = 006,
            VCA = 007,
            Fader_Follow = 008,
            GEQ = 009,
            AssignBottom = 010,
            AssignTop = 011,
            SEL16 = 012,
            SEL15 = 013,
            SEL14 = 014,
            SEL13 = 015,
            SEL12 = 016,
            SEL11 = 017,
            SEL10 = 018,
            SEL9 = 019,
            SEL8 = 020,
            SEL7 = 021,
            SEL6 = 022,
            SEL5 = 023,
            SEL4 = 024,
            SEL3 = 025,
            SEL2 = 026,
            SEL1 = 027,
            /// <summary>
            /// EncoderSwap is 28, and BUTTON_MAX is 29, the count of members from 0 to 28.
            /// </summary>
            EncoderSwap = 028,
            BUTTON_MAX = 29,
            /// <summary>
            /// Input_Layer5 to Input_Layer8 jump to 57 to 60, leaving 30 to 56 unnamed. These four
            /// sit outside any range that stops at BUTTON_MAX.
            /// </summary>
            Input_Layer5 = 057,
            Input_Layer6 = 058,
            Input_Layer7 = 059,
            Input_Layer8 = 060,
            /// <summary>
            /// The last four members carry no initializer and count on from Input_Layer8:
            /// LAYER_SWITCH_1_16 is 61, LAYER_SWITCH_17_32 is 62, Swap_Copy_Asgn is 63 and
            /// Release_Safe_Asgn is 64. Adding a member after Input_Layer8 would shift all four.
            /// </summary>
            LAYER_SWITCH_1_16,
            LAYER_SWITCH_17_32,
            Swap_Copy_Asgn,
            Release_Safe_Asgn
        }

        /// <summary>
        /// Defines the <see cref="CDC5EncoderSwitchRef" />
        /// </summary>
        public enum CDC5EncoderSwitchRef : int
        {
            /// <summary>
            /// Numbering begins at 16 with Shift. Names are shared with EncoderSwitchRef but values
            /// are not: EncoderSwap is 17 here and 28 there, and SEL1 is 18 here and 27 there.
            /// Casting one enum to the other through int keeps the number but changes the key.
            /// </summary>
            Shift = 16,
            EncoderSwap = 017,
            /// <summary>
            /// The SEL keys run forwards here: SELn is 17 plus n, so SEL16 is 33.
            /// </summary>
            SEL1 = 018,
            SEL2 = 019,
            SEL3 = 020,
            SEL4 = 021,
            SEL5 = 022,
            SEL6 = 023,
            SEL7 = 024,
            SEL8 = 025,
            SEL9 = 026,
            SEL10 = 027,
            SEL11 = 028,
            SEL12 = 029,
            SEL13 = 030,
            SEL14 = 031,
            SEL15 = 032,
            SEL16 = 033,
            AssignBottom = 034,
            AssignTop = 035,
            /// <summary>
            /// MoveRight and MoveLeft take 36 and 37. ASSIGN and SAFE have no initializer, so they
            /// become 38 and 39.
            /// </summary>
            MoveRight = 036,
            MoveLeft = 037,
            ASSIGN,
            SAFE
        }

        /// <summary>
        /// Defines the <see cref="CDC5SideSwitchRef" />
        /// </summary>
        public enum CDC5SideSwitchRef : int
        {
            /// <summary>
            /// Values 16 to 24 overlap those of CDC5EncoderSwitchRef, from Shift through SEL7. An
            /// int code therefore needs its enum type to say which switch it is: 16 is MUTE_ALL
            /// here but Shift there.
            /// </summary>
            MUTE_ALL = 16,
            AutoMenu = 017,
            AutoBack = 018,
            AutoCue = 019,
            SoloClear = 020,
            Talkback_On = 021,
            VCA = 022,
            GEQ = 023,
            Fader_Follow = 024
        }

        /// <summary>
        /// Defines the <see cref="DspParameterIDs" /> Enums for DSP commands
        /// slightly obfuscated
        /// </summary>
        public enum DspParameterIDs : int
        {
            /// <summary>
            /// Ids 0 to 6 cover the mic and input stage, one id for each setting.
            /// </summary>
            MicGain = 0,
            MicPhase = 1,
            MicDelay = 2,
            MicPower = 3,
            MicIdent = 4,
            InputPad = 5,
            Input_trim = 6,
            /// <summary>
            /// The EQ follows in six blocks of four ids, each in the order Gain, Freq, Q, Type. The
            /// blocks start at 7 and move by 4: HPF at 7, LF at 11, LMF at 15, HMF at 19, HF at 23
            /// and LPF at 27. The Type id of a block is its Gain id plus 3.
            /// </summary>
            HPF_Gain = 7,
            HPF_Freq = 8,
            HPF_Q = 9,
            HPF_Type = 10,
            LF_Gain = 11,
            LF_Freq = 12,
            LF_Q = 13,
            LF_Type = 14,
            LMF_Gain = 15,
            LMF_Freq = 16,
            LMF_Q = 17,
            LMF_Type = 18,
            HMF_Gain = 19,
            HMF_Freq = 20,
            HMF_Q = 21,
            HMF_Type = 22,
            HF_Gain = 23,
            HF_Freq = 24,
            HF_Q = 25,
            HF_Type = 26,
            LPF_Gain = 27,
            LPF_Freq = 28,
            LPF_Q = 29,
            LPF_Type = 30,
            /// <summary>
            /// Twenty-four buses, A to X, follow in blocks of four: left gain, right gain, left
            /// source, right source. Counting A as 0, the block for bus i starts at 31 plus 4 times
            /// i. Bus C (i = 2) gives BusC_Left_Gain 39 and BusC_Right_Source 42, and bus X (i =
            /// 23) starts at 123.
            /// </summary>
            BusA_Left_Gain = 31,
            BusA_Right_Gain = 32,
            BusA_Left_Source = 33,
            BusA_Right_Source = 34,
            BusB_Left_Gain = 35,
            BusB_Right_Gain = 36,
            BusB_Left_Source = 37,
            BusB_Right_Source = 38,
            BusC_Left_Gain = 39,
            BusC_Right_Gain = 40,
            BusC_Left_Source = 41,
            BusC_Right_Source = 42,
            BusD_Left_Gain = 43,
            BusD_Right_Gain = 44,
            BusD_Left_Source = 45,
            BusD_Right_Source = 46,
            BusE_Left_Gain = 47,
            BusE_Right_Gain = 48,
            BusE_Left_Source = 49,
            BusE_Right_Source = 50,
            BusF_Left_Gain = 51,
            BusF_Right_Gain = 52,
            BusF_Left_Source = 53,
            BusF_Right_Source = 54,
            BusG_Left_Gain = 55,
            BusG_Right_Gain = 56,
            BusG_Left_Source = 57,
            BusG_Right_Source = 58,
            BusH_Left_Gain = 59,
            BusH_Right_Gain = 60,
            BusH_Left_Source = 61,
            BusH_Right_Source = 62,
            BusI_Left_Gain = 63,
            BusI_Right_Gain = 64,
            BusI_Left_Source = 65,
            BusI_Right_Source = 66,
            BusJ_Left_Gain = 67,
            BusJ_Right_Gain = 68,
            BusJ_Left_Source = 69,
            BusJ_Right_Source = 70,
            BusK_Left_Gain = 71,
            BusK_Right_Gain = 72,
            BusK_Left_Source = 73,
            BusK_Right_Source = 74,
            BusL_Left_Gain = 75,
            BusL_Right_Gain = 76,
            BusL_Left_Source = 77,
            BusL_Right_Source = 78,
            BusM_Left_Gain = 79,
            BusM_Right_Gain = 80,
            BusM_Left_Source = 81,
            BusM_Right_Source = 82,
            BusN_Left_Gain = 83,
            BusN_Right_Gain = 84,
            BusN_Left_Source = 85,
            BusN_Right_Source = 86,
            BusO_Left_Gain = 87,
            BusO_Right_Gain = 88,
            BusO_Left_Source = 89,
            BusO_Right_Source = 90,
            BusP_Left_Gain = 91,
            BusP_Right_Gain = 92,
            BusP_Left_Source = 93,
            BusP_Right_Source = 94,
            BusQ_Left_Gain = 95,
            BusQ_Right_Gain = 96,
            BusQ_Left_Source = 97,
            BusQ_Right_Source = 98,
            BusR_Left_Gain = 99,
            BusR_Right_Gain = 100,
            BusR_Left_Source = 101,
            BusR_Right_Source = 102,
            BusS_Left_Gain = 103,
            BusS_Right_Gain = 104,
            BusS_Left_Source = 105,
            BusS_Right_Source = 106,
            BusT_Left_Gain = 107,
            BusT_Right_Gain = 108,
            BusT_Left_Source = 109,
            BusT_Right_Source = 110,
            BusU_Left_Gain = 111,
            BusU_Right_Gain = 112,
            BusU_Left_Source = 113,
            BusU_Right_Source = 114,
            BusV_Left_Gain = 115,
            BusV_Right_Gain = 116,
            BusV_Left_Source = 117,
            BusV_Right_Source = 118,
            BusW_Left_Gain = 119,
            BusW_Right_Gain = 120,
            BusW_Left_Source = 121,
            BusW_Right_Source = 122,
            BusX_Left_Gain = 123,
            BusX_Right_Gain = 124,
            BusX_Left_Source = 125,
            BusX_Right_Source = 126,
            /// <summary>
            /// ChannelFader, at 127, is the first id after the last bus block (31 plus 4 times 24).
            /// The fader, pan, monitor and phones ids run on to 135, the highest value in this
            /// enum.
            /// </summary>
            ChannelFader = 127,
            ChannelPanLeft = 128,
            ChannelPanRight = 129,
            ChannelPanCentre = 130,
            ChannelMonitorLeft = 131,
            ChannelMonitorRight = 132,
            ChannelMonitorWedge = 133,
            ChannelPhonesLeft = 134,
            ChannelPhonesRight = 135
        }

        /// <summary>
        /// Defines the types of <see cref="BusSource" />
        /// </summary>
        public enum BusSource : short
        {
            /// <summary>
            /// NullSource is 0, so a BusSource field that is never set reads as NullSource. The
            /// values 0 to 4 fit the short base type with room to spare.
            /// </summary>
            NullSource = 0,
            PostFaderSource = 1,
            PreEqSource = 2,
            PreFaderSource = 3,
            PerFaderPostMute = 4
        }
        /// <summary>
        /// The rack's SVs the centre's monitor object links as "Audio Rack": the rack's own ids
        /// (AudioDeviceIDs), which the main surface's layer controller links by number for its
        /// Mute All (388) and Menu, Back and Cue keys (655 to 661). The master selects' presses are
        /// the rack's MasterSel1P..4P, beside the MasterSel1S..4S the same switches read back
        /// (CentSurfSoftwareSVs).
        /// </summary>
        public enum AudioRackHardwareEvents
        {
            /// <summary>
            /// queryMaster takes the value of AudioDeviceIDs.Master_MuteMode rather than a number
            /// of its own, so it moves whenever that id changes.
            /// </summary>
            queryMaster = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.Master_MuteMode,
            /// <summary>
            /// Only MonitorSelect1_Hw is pinned to MasterSel1P. The next three have no initializer,
            /// so they take one, two and three more than it. They match MasterSel2P to MasterSel4P
            /// only as long as those ids run straight after MasterSel1P.
            /// </summary>
            MonitorSelect1_Hw = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.MasterSel1P,
            MonitorSelect2_Hw,
            MonitorSelect3_Hw,
            MonitorSelect4_Hw,
            /// <summary>
            /// From here on, each member copies one AudioDeviceIDs value, so the numbers live with
            /// those ids and this enum only renames them. Two members whose source ids share a
            /// number would share it here too.
            /// </summary>
            TalkToBusUserOption = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.TalktoBus_UserOption,
            TalkToBusesUserOption = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.TalktoBuses_UserOption,
            MenuBtn = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.MenuSwitch,
            BackBtn = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.BackSwitch,
            CueBtn = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.CueSwitch,
            CueBtnPressandHold = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.CueSwitchPressandHold,
            MenuBtnColour = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.MenuSwitchColour,
            BackBtnColour = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.BackSwitchColour,
            CueBtnColour = StateVariablesIds.StateVariableIDs.AudioDeviceIDs.CueSwitchColour
        }
        /// <summary>
        /// This enum has no members. Its default, 0, has no name, and any int still casts to the
        /// type.
        /// </summary>
        public enum BusModeSelectorOptions
        {
        }
        /// <summary>
        /// buttondown is the only member, so it takes 0, the default. An uninitialised ButtonDownUp
        /// field therefore already reads as buttondown.
        /// </summary>
        public enum ButtonDownUp
        {
            buttondown
        }
        /// <summary>
        /// Click is the only member and sits at 0, the default, so an unset field reads as Click.
        /// </summary>
        public enum ButtonPressTypes
        {
            Click
        }
        /// <summary>
        /// Like BusModeSelectorOptions, this enum is empty: values can be cast to it, but none has
        /// a name.
        /// </summary>
        public enum ControlVariableIds
        {
        }
        /// <summary>
        /// This enum is empty with a ushort base. A cast from any ushort is allowed, but
        /// Enum.IsDefined reports false for every value.
        /// </summary>
        public enum CueSvIds : ushort
        {
        }
        /// <summary>
        /// The surface SV an encoder serves the strip's control object from when its roll switch
        /// picks the mic gain or pan (002's copy subscribes the encoders' SV 11).
        /// </summary>
        public enum SurfaceHandles : ushort
        {
            /// <summary>
            /// Encoders takes RollSwitch's value through a constant cast to ushort. The compiler
            /// checks that cast, so the build fails rather than wrapping if that id lies outside 0
            /// to 65535.
            /// </summary>
            Encoders = (ushort)StateVariablesIds.StateVariableIDs.EncoderSvIds.RollSwitch
        }
    }
}
