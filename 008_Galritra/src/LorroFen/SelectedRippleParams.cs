using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using SharedResources;

namespace LorroFen
{
    /// <summary>
    /// The channels and parameters picked for a cue ripple: the values of these parameters on
    /// these channels are copied from the current cue into the target cues.
    /// </summary>
    public class SelectedRippleParams
    {
        /// <summary>
        /// The parameters a ripple can carry. The main surface's selection frame sends them as one
        /// byte each and reads each section by its offset from the section's first member, so the
        /// members of a section stay together and in this order.
        /// </summary>
        public enum SelectableParams
        {
            SigGen_Offset,
            Rm_Offset,
            Linear_Trim,
            HPF_Posn,
            VCA_GainDB,
            VCA_Offset,
            Rm_Send,
            On_Off,
            VCA_Linked,
            Cust_Off_Function,
            EQ_On,
            EQ_Band1,
            EQ_Band2,
            EQ_Band3,
            EQ_Band4,
            EQ_Band5,
            EQ_Band6,
            Gate_Thres,
            Comp_Thres,
            LimiterThres,
            FB_Send,
            Bus_2,
            Bus_1,
            Pan,
            UserButton,
            CM_Off,
            VCA_GainDB_Out,
            On_Off_Out,
            EQ_On_Out,
            EQ_Band1_Out,
            EQ_Band2_Out,
            EQ_Band3_Out,
            EQ_Band4_Out,
            EQ_Band5_Out,
            EQ_Band6_Out,
            CompThres_Out,
            LimThres_Out,
            Bus_OnOff,
            Pan_Out,
            Bal,
            Mute,
            OnAir,
            UserButton1,
            UserButton2,
            INPUT_MODE,
            OUTPUT_MODE,
            EQ_BYPASS,
            OP_EQ_BYPASS,
            HPF_ON_OFF,
            OP_HPF_ON_OFF,
            LPF_ON_OFF,
            OP_LPF_ON_OFF,
            LO_Q,
            OP_LO_Q,
            HI_Q,
            OP_HI_Q,
            MID1_Q,
            OP_MID1_Q,
            MID2_Q,
            OP_MID2_Q,
            IpPan,
            OpPan,
            OpPframingInfo,
            GainA,
            GainB,
            VCA,
            Hpf,
            Hpa,
            Pad,
            Polar,
            AnalogueType,
            FluorescentFilter,
            Gate,
            WordLength,
            SrcFsTarget,
            DynamicTypeIP,
            ThresholdGainIP,
            CompressIP,
            DynamicTypeOP,
            CompressOP,
            BusSendMono,
            BusSendStereo,
            BusSendSum,
            MatrixInMix,
            Fader,
            OpFader,
            OpMute,
            OpGEQ,
            CH_IN_GLOBAL_EQ_Enable,
            OP_EQ_Enable,
            CH_IN_LPF_Enable,
            EQ_MAST_LoPassEnable,
            CH_IN_HPF_Enable,
            EQ_MAST_HiPassEnable,
            CH_IN_PEQ_FreqGain,
            EQ_MAST_Parametric_FG,
            CH_IN_PEQ_Q,
            EQ_MAST_Parametric_Q,
            CH_IN_HPF_EQ_Shelf,
            EQ_MAST_Shelf_FG,
            CH_IN_LPF_EQ_Shelf,
            EQ_MAST_LoPassSlope,
            INPUT_LEVEL,
            A_MUTE,
            B_MUTE,
            INPUT_RCM,
            INPUT_SOURCE_A,
            CLOCK_SLIP,
            SAMPLE_RATE_CONV,
            INPUT_GAIN,
            INPUT_EQ,
            DYNAMICS_ON,
            OUTPUT_TRIM,
            OUTPUT_TRIM_SETTINGS,
            DYNAMICS_PARAM_ENABLES,
            GATE_PARAM,
            DYNAMICS_PARAM,
            REDUCE_PARAM_ENABLES,
            REDUCE_PARAM,
            T_BUS_APP,
            X_BUS_APP,
            Y_BUS_APP,
            BUS_SENDS,
            FADER_A,
            FADER_B,
            OUTPUT_FADER_MUTE,
            OUTPUT_FADER_LEVEL,
            OUTGEQ,
            eIpGainParam,
            eOpGainParam,
            eOpDelayRipple
        }

        /// <summary>
        /// One channel of the ripple and the parameters taken from it.
        /// </summary>
        public class ChannelSelection
        {
            public ChannelSelection()
            {
                ParamsList = new List<SelectableParams>();
            }

            /// <summary>
            /// Zero-based channel index within its channel type.
            /// </summary>
            public int ChannelNo { get; set; }
            public StaticCueData.ChannelType ChannelType { get; set; }
            public List<SelectableParams> ParamsList { get; set; }
        }

        private const string STR_Channel = "Channel";
        private const string STR_No = "No";
        private const string STR_Type = "Type";
        private const string STR_Param = "Param";

        /// <summary>
        /// Reads the selection sent as XML: one Channel element (No, Type) a channel, holding one
        /// Param element a parameter name.
        /// </summary>
        public SelectedRippleParams(string xmlSelection)
        {
            SelectedItems = (from c in XElement.Parse(xmlSelection).Elements(STR_Channel)
                             select new ChannelSelection
                             {
                                 ChannelNo = (int)c.Attribute(STR_No),
                                 ChannelType = (StaticCueData.ChannelType)Enum.Parse(typeof(StaticCueData.ChannelType), (string)c.Attribute(STR_Type)),
                                 ParamsList = (from p in c.Elements(STR_Param)
                                               select (SelectableParams)Enum.Parse(typeof(SelectableParams), p.Value)).ToList()
                             }).ToList();
        }

        public List<ChannelSelection> SelectedItems { get; private set; }

        /// <summary>
        /// The selected channels block holds two bytes a selected channel: its channel type and
        /// its index. A null block selects nothing.
        /// </summary>
        public static bool IsChannelSelected(StaticCueData.ChannelType channelType, int channelIndex, byte[] selectedChannels)
        {
            if (selectedChannels == null)
                return false;

            for (int i = 0; i + 1 < selectedChannels.Length; i += 2)
            {
                if (selectedChannels[i] == (byte)channelType && selectedChannels[i + 1] == channelIndex)
                    return true;
            }
            return false;
        }
    }
}
