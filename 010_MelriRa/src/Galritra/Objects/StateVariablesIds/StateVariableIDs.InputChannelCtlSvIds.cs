/*
 * Gives fixed numeric ids for an input channel's state variables, and a byte-sized set of
 * input-channel modes, inside the partial StateVariableIDs class. Apart from Mono = 0 and the two
 * aliases at the end, no member sets its own value. Each id therefore comes from its position: the
 * first member is 0 and each next member is one higher. Reordering, inserting or deleting a member
 * renumbers every member after it, and the aliases follow whatever value their targets then have.
 */
namespace Galritra.Objects.StateVariablesIds
{
    public partial class StateVariableIDs
    {
        /// <summary>
        /// The audio device's block of input channel modes (one InputChannelModes byte per pair),
        /// the SV 308 "ChannelModeBlockData" of the automation audio device.
        /// </summary>
        public const ushort INPUT_CHANNEL_MODES = 308;

        /// <summary>
        /// The first user-layer code of a user button's option: option codes from 23 on select user
        /// layer (code - 23).
        /// </summary>
        public const byte UserLayers0 = 23;

        /// <summary>
        /// Mode codes numbered by position from Mono = 0 up to RightChInLink = 20, so each fits in
        /// the single byte per pair that the INPUT_CHANNEL_MODES block holds.
        /// </summary>
        public enum InputChannelModes : byte
        {
            /// <summary>
            /// The explicit 0 anchors the numbering, and a zeroed mode byte reads back as Mono.
            /// </summary>
            Mono = 0,
            Linked_Pair,
            Stereo,
            VCA,
            TalkBack,
            StereoLeft,
            StereoRight,
            /// <summary>
            /// Linked_Pair_Left is 7 and Linked_Pair_Right is 8, right after StereoLeft 5 and
            /// StereoRight 6; moving any of these shifts every code after it.
            /// </summary>
            Linked_Pair_Left,
            Linked_Pair_Right,
            TalkBackSend,
            TalkBackReturn,
            Blank,
            Mix,
            GEQ,
            BusVCA,
            PopOutBus,
            MODE_B_FORMAT_Z,
            SINGLE_AS_TRACK_B,
            DisabledCrosspoint,
            Mcc3,
            /// <summary>
            /// RightChInLink is 20, the highest code, so a mode appended after it would get 21.
            /// </summary>
            RightChInLink

        }

        /// <summary>
        /// Per-channel state variable ids on a ushort base, in groups: input and gain settings 0 to
        /// 33, gate and compressor 34 to 39, EQ and filters 40 to 63, 32 bus sends 64 to 223, then
        /// mix pan, routing, status, metering and the Ip1 send ids up to 260.
        /// </summary>
        public enum InputChannelCtlSvIds : ushort
        {
            /// <summary>
            /// ChannelName is 0, so a default-valued id of this type reads as ChannelName.
            /// </summary>
            ChannelName,
            LeftInputStatus,
            RightInputStatus,
            SafeIndicator,
            StereoSwitch,
            PanSwitch,
            DanDuganSwStatus,
            MicGainChanged,
            MicGainStatus,
            TrimStatus,
            TrimStatusRight,
            InputGainControlMode,
            InputGainControlModeChanged,
            InputPadChanged,
            InputPadStatus,
            MainInputTypeLeft,
            MainInputTypeRight,
            DelayValStatus,
            FilterSwStatus,
            FilterFrequency,
            /// <summary>
            /// The right-channel gain ids start at 20 with MicGainRightChanged, right after
            /// FilterFrequency at 19.
            /// </summary>
            MicGainRightChanged,
            MicGainRightStatus,
            InputGainControlModeRight,
            InputGainControlModeRightChanged,
            Mix_PanRightStatus,
            Mix_PanRightChanged,
            Mix_BalanceStatus,
            Mix_BalanceChanged,
            /// <summary>
            /// From 28 to 33, each pair lists its Changed id before its Status id, the reverse of
            /// the mix pan pairs from 224 on.
            /// </summary>
            MicGainStereoOffsetChanged,
            MicGainStereoOffsetStatus,
            TrimStereoOffsetChanged,
            TrimStereoOffsetStatus,
            Mix_StereoBalanceSwChanged,
            Mix_StereoBalanceSwStatus,



            /// <summary>
            /// The blank lines before Gate_InOut reserve no numbers: Gate_InOut follows
            /// Mix_StereoBalanceSwStatus (33) directly as 34.
            /// </summary>
            Gate_InOut,
            Gate_ReleaseTime,
            Gate_HoldTime,

            /// <summary>
            /// Compressor_InOut is 37 and Compressor_GainReduction 38, and GateState comes after
            /// them at 39 rather than beside the other gate ids.
            /// </summary>
            Compressor_InOut,
            Compressor_GainReduction,
            GateState,

            /// <summary>
            /// The EQ block starts at 40 with EQ_BypassStatus, then EQ_FlatStatus 41, HPF 42 and
            /// 43, LF 44 to 48 with a shelf id, LMF 49 to 52, HMF 53 to 56, HF 57 to 61 with a
            /// shelf id, and LPF 62 and 63.
            /// </summary>
            EQ_BypassStatus,
            EQ_FlatStatus,
            HPF_BypassStatus,
            HPF_FreqStatus,

            LF_BypassStatus,
            LF_FreqStatus,
            LF_GainStatus,
            LF_QStatus,
            LF_ShelfStatus,

            LMF_BypassStatus,
            LMF_FreqStatus,
            LMF_GainStatus,
            LMF_QStatus,

            HMF_BypassStatus,
            HMF_FreqStatus,
            HMF_GainStatus,
            HMF_QStatus,

            HF_BypassStatus,
            HF_FreqStatus,
            HF_GainStatus,
            HF_QStatus,
            HF_ShelfStatus,
            LPF_BypassStatus,
            LPF_FreqStatus,

            /// <summary>
            /// Each bus from A to AF takes five consecutive ids in the order pan, left on switch,
            /// left gain, right on switch, right gain, starting at 64. Bus n (A = 0) has its pan at
            /// 64 + 5n, so BusC_PanStatus is 64 + 10 = 74 and BusC_RightGainStatus is 78.
            /// </summary>
            BusA_PanStatus,
            BusA_leftOnSwStatus,
            BusA_leftGainStatus,
            BusA_RightOnSwStatus,
            BusA_RightGainStatus,

            BusB_PanStatus,
            BusB_leftOnSwStatus,
            BusB_leftGainStatus,
            BusB_RightOnSwStatus,
            BusB_RightGainStatus,

            BusC_PanStatus,
            BusC_leftOnSwStatus,
            BusC_leftGainStatus,
            BusC_RightOnSwStatus,
            BusC_RightGainStatus,

            BusD_PanStatus,
            BusD_leftOnSwStatus,
            BusD_leftGainStatus,
            BusD_RightOnSwStatus,
            BusD_RightGainStatus,

            BusE_PanStatus,
            BusE_leftOnSwStatus,
            BusE_leftGainStatus,
            BusE_RightOnSwStatus,
            BusE_RightGainStatus,

            BusF_PanStatus,
            BusF_leftOnSwStatus,
            BusF_leftGainStatus,
            BusF_RightOnSwStatus,
            BusF_RightGainStatus,

            BusG_PanStatus,
            BusG_leftOnSwStatus,
            BusG_leftGainStatus,
            BusG_RightOnSwStatus,
            BusG_RightGainStatus,

            BusH_PanStatus,
            BusH_leftOnSwStatus,
            BusH_leftGainStatus,
            BusH_RightOnSwStatus,
            BusH_RightGainStatus,

            BusI_PanStatus,
            BusI_leftOnSwStatus,
            BusI_leftGainStatus,
            BusI_RightOnSwStatus,
            BusI_RightGainStatus,

            BusJ_PanStatus,
            BusJ_leftOnSwStatus,
            BusJ_leftGainStatus,
            BusJ_RightOnSwStatus,
            BusJ_RightGainStatus,

            BusK_PanStatus,
            BusK_leftOnSwStatus,
            BusK_leftGainStatus,
            BusK_RightOnSwStatus,
            BusK_RightGainStatus,

            BusL_PanStatus,
            BusL_leftOnSwStatus,
            BusL_leftGainStatus,
            BusL_RightOnSwStatus,
            BusL_RightGainStatus,

            BusM_PanStatus,
            BusM_leftOnSwStatus,
            BusM_leftGainStatus,
            BusM_RightOnSwStatus,
            BusM_RightGainStatus,

            BusN_PanStatus,
            BusN_leftOnSwStatus,
            BusN_leftGainStatus,
            BusN_RightOnSwStatus,
            BusN_RightGainStatus,

            BusO_PanStatus,
            BusO_leftOnSwStatus,
            BusO_leftGainStatus,
            BusO_RightOnSwStatus,
            BusO_RightGainStatus,

            BusP_PanStatus,
            BusP_leftOnSwStatus,
            BusP_leftGainStatus,
            BusP_RightOnSwStatus,
            BusP_RightGainStatus,

            BusQ_PanStatus,
            BusQ_leftOnSwStatus,
            BusQ_leftGainStatus,
            BusQ_RightOnSwStatus,
            BusQ_RightGainStatus,

            BusR_PanStatus,
            BusR_leftOnSwStatus,
            BusR_leftGainStatus,
            BusR_RightOnSwStatus,
            BusR_RightGainStatus,

            BusS_PanStatus,
            BusS_leftOnSwStatus,
            BusS_leftGainStatus,
            BusS_RightOnSwStatus,
            BusS_RightGainStatus,

            BusT_PanStatus,
            BusT_leftOnSwStatus,
            BusT_leftGainStatus,
            BusT_RightOnSwStatus,
            BusT_RightGainStatus,

            BusU_PanStatus,
            BusU_leftOnSwStatus,
            BusU_leftGainStatus,
            BusU_RightOnSwStatus,
            BusU_RightGainStatus,

            BusV_PanStatus,
            BusV_leftOnSwStatus,
            BusV_leftGainStatus,
            BusV_RightOnSwStatus,
            BusV_RightGainStatus,

            BusW_PanStatus,
            BusW_leftOnSwStatus,
            BusW_leftGainStatus,
            BusW_RightOnSwStatus,
            BusW_RightGainStatus,

            BusX_PanStatus,
            BusX_leftOnSwStatus,
            BusX_leftGainStatus,
            BusX_RightOnSwStatus,
            BusX_RightGainStatus,

            BusY_PanStatus,
            BusY_leftOnSwStatus,
            BusY_leftGainStatus,
            BusY_RightOnSwStatus,
            BusY_RightGainStatus,

            BusZ_PanStatus,
            BusZ_leftOnSwStatus,
            BusZ_leftGainStatus,
            BusZ_RightOnSwStatus,
            BusZ_RightGainStatus,

            BusAA_PanStatus,
            BusAA_leftOnSwStatus,
            BusAA_leftGainStatus,
            BusAA_RightOnSwStatus,
            BusAA_RightGainStatus,

            BusAB_PanStatus,
            BusAB_leftOnSwStatus,
            BusAB_leftGainStatus,
            BusAB_RightOnSwStatus,
            BusAB_RightGainStatus,

            BusAC_PanStatus,
            BusAC_leftOnSwStatus,
            BusAC_leftGainStatus,
            BusAC_RightOnSwStatus,
            BusAC_RightGainStatus,

            BusAD_PanStatus,
            BusAD_leftOnSwStatus,
            BusAD_leftGainStatus,
            BusAD_RightOnSwStatus,
            BusAD_RightGainStatus,

            BusAE_PanStatus,
            BusAE_leftOnSwStatus,
            BusAE_leftGainStatus,
            BusAE_RightOnSwStatus,
            BusAE_RightGainStatus,

            /// <summary>
            /// BusAF is bus 31, so its pan id is 64 + 155 = 219 and its right gain 223, the last
            /// bus id.
            /// </summary>
            BusAF_PanStatus,
            BusAF_leftOnSwStatus,
            BusAF_leftGainStatus,
            BusAF_RightOnSwStatus,
            BusAF_RightGainStatus,

            /// <summary>
            /// Mix pan ids resume at 224, with each Status id followed directly by its Changed id.
            /// </summary>
            Mix_PanStatus,
            Mix_PanChanged,
            Mix_WidthStatus,
            Mix_WidthChanged,
            Mix_SubPanStatus,
            Mix_SubPanChanged,

            /// <summary>
            /// PanToGrpStatus is 230 and Mix_Routing_Status 231, the values the Feed and SignalType
            /// aliases below share.
            /// </summary>
            PanToGrpStatus,
            Mix_Routing_Status,
            VCA_Status,
            Mute_Status,
            ChannelOpenStatus,
            MeterLeft,
            MeterRight,
            InputSocketType,
            InputSocketModeControl,
            InputStatus,
            SafeStateStatus,
            /// <summary>
            /// DelayValue (241) and FilterOn (242) are ids separate from DelayValStatus (17) and
            /// FilterSwStatus (18) earlier in the list.
            /// </summary>
            DelayValue,
            FilterOn,
            TrimSVRightStatus,
            StereoSwitchChangedStatus,
            StereoBalanceSwStatus,
            PanLeftRightStatus,
            PanLeftRightChanged,
            SubPanLeftRightStatus,
            SubPanLeftRightChanged,
            PanWidthStatus,
            PanWidthChanged,
            PanToGroupActiveStatus,
            PanRightChannelStatus,
            PanRightChannelChanged,
            LeftRightControlStatus,
            /// <summary>
            /// Ip1Pan is 256, the first id that does not fit in a byte, which the ushort base type
            /// allows. The Ip1 ids run to Ip1RightGain at 260 in the same five-field order as each
            /// bus block.
            /// </summary>
            Ip1Pan,
            Ip1LeftOnSwitch,
            Ip1LeftGain,
            Ip1RightOnSwitch,
            Ip1RightGain,
            /// <summary>
            /// The pan lookup's names for the strip's routing (8 to 12, as UpdatePanSwitch tests
            /// it) and its pan-to-group flag (1, the byte the strip's 230 handler re-reads it on).
            /// </summary>
            SignalType = Mix_Routing_Status,
            /// <summary>
            /// Feed and SignalType add no new numbers, so the last distinct id stays 260. Because
            /// 230 and 231 each carry two names, Enum.ToString or Enum.GetName on those values may
            /// return either name.
            /// </summary>
            Feed = PanToGrpStatus
        }

    }
}
