using System;
using System.Linq;

namespace Galritra.Objects.StateVariablesIds
{
    /// <summary>
    /// StateVariable ID's shared by Surface and User Interface layers
    /// </summary>
    public partial class StateVariableIDs
    {

        /// <summary>
        /// Each member's value is its position, counting from Start_Of_Sv = 0, so inserting or
        /// reordering a member renumbers every member after it. Any peer that exchanges these
        /// values as raw numbers would then disagree about their meaning, so new members belong
        /// just before End_of_Sv.
        /// </summary>
        public enum LayerCtlSvIds : ushort
        {
            /// <summary>
            /// Start_Of_Sv and End_of_Sv bracket the real identifiers, so a valid identifier lies
            /// strictly between them. With End_of_Sv last, its numeric value equals the count of
            /// members before it.
            /// </summary>
            Start_Of_Sv = 0,
            Name,
            InputLayer_Current,
            InputLayer1_16,
            InputLayer17_32,
            InputLayer33_48,
            InputLayer49_64,
            InputLayer65_80,
            InputLayer81_96,
            InputLayer97_112,
            InputLayer113_128,
            OutputLayer1_16,
            OutputLayer17_32,
            OutputLayer33_48,
            OutputLayerLCR,
            OutputLayerMonitor,
            OutputLayerLCRStatus,
            GOTOLayer,
            ScreenSwipe,
            MeterLed1_32,
            MeterLed33_64,
            MeterLed65_96,
            MeterLed97_128,
            MeterLedBus1_32,
            MeterLedBus33_40,
            VcaLayer,
            ScreenChannelMapNotify,
            ScreenChannelNameMap,
            Shift,
            ScrollLeft,
            ScrollRight,
            GEQ,
            ChangeGEQ,
            Follow,
            TouchFollow,
            Swap,
            LockConsole,
            CustomLayerDeActivate,
            CustomLayerActivate,
            CustomLayerUpdate,
            CopyActivate,
            CopyData,
            CopyAssign,
            CueRippleActivate,
            CueRippleDataSelection,
            CueRippleChannelDataReq,
            CueRippleData4Channel,
            CueRippleSelectedChannels,
            CueRippleAssign,
            UpdateIORack,
            SafeAssign,
            SafeActivate,
            SafeData,
            SafeIndication,
            MenuSwitch,
            BackSwitch,
            CueSwitch,
            /// <summary>
            /// The per-channel runs below each hold 16 members numbered 01 to 16 in consecutive
            /// values. That allows the form ChannelSelect01 + (n - 1) for n in 1..16, so
            /// ChannelSelect01 + 4 is ChannelSelect05. Adding or removing a member inside a run
            /// breaks that arithmetic for every later run.
            /// </summary>
            ChannelSelect01,
            ChannelSelect02,
            ChannelSelect03,
            ChannelSelect04,
            ChannelSelect05,
            ChannelSelect06,
            ChannelSelect07,
            ChannelSelect08,
            ChannelSelect09,
            ChannelSelect10,
            ChannelSelect11,
            ChannelSelect12,
            ChannelSelect13,
            ChannelSelect14,
            ChannelSelect15,
            ChannelSelect16,
            InfoSelect01,
            InfoSelect02,
            InfoSelect03,
            InfoSelect04,
            InfoSelect05,
            InfoSelect06,
            InfoSelect07,
            InfoSelect08,
            InfoSelect09,
            InfoSelect10,
            InfoSelect11,
            InfoSelect12,
            InfoSelect13,
            InfoSelect14,
            InfoSelect15,
            InfoSelect16,
            VcaInfoSelect01,
            VcaInfoSelect02,
            VcaInfoSelect03,
            VcaInfoSelect04,
            VcaInfoSelect05,
            VcaInfoSelect06,
            VcaInfoSelect07,
            VcaInfoSelect08,
            VcaInfoSelect09,
            VcaInfoSelect10,
            VcaInfoSelect11,
            VcaInfoSelect12,
            VcaInfoSelect13,
            VcaInfoSelect14,
            VcaInfoSelect15,
            VcaInfoSelect16,
            FaderGain01,
            FaderGain02,
            FaderGain03,
            FaderGain04,
            FaderGain05,
            FaderGain06,
            FaderGain07,
            FaderGain08,
            FaderGain09,
            FaderGain10,
            FaderGain11,
            FaderGain12,
            FaderGain13,
            FaderGain14,
            FaderGain15,
            FaderGain16,
            FaderTouch01,
            FaderTouch02,
            FaderTouch03,
            FaderTouch04,
            FaderTouch05,
            FaderTouch06,
            FaderTouch07,
            FaderTouch08,
            FaderTouch09,
            FaderTouch10,
            FaderTouch11,
            FaderTouch12,
            FaderTouch13,
            FaderTouch14,
            FaderTouch15,
            FaderTouch16,
            ChannelOnSw01,
            ChannelOnSw02,
            ChannelOnSw03,
            ChannelOnSw04,
            ChannelOnSw05,
            ChannelOnSw06,
            ChannelOnSw07,
            ChannelOnSw08,
            ChannelOnSw09,
            ChannelOnSw10,
            ChannelOnSw11,
            ChannelOnSw12,
            ChannelOnSw13,
            ChannelOnSw14,
            ChannelOnSw15,
            ChannelOnSw16,
            ChannelSoloSw01,
            ChannelSoloSw02,
            ChannelSoloSw03,
            ChannelSoloSw04,
            ChannelSoloSw05,
            ChannelSoloSw06,
            ChannelSoloSw07,
            ChannelSoloSw08,
            ChannelSoloSw09,
            ChannelSoloSw10,
            ChannelSoloSw11,
            ChannelSoloSw12,
            ChannelSoloSw13,
            ChannelSoloSw14,
            ChannelSoloSw15,
            ChannelSoloSw16,
            ChannelSelectSw01,
            ChannelSelectSw02,
            ChannelSelectSw03,
            ChannelSelectSw04,
            ChannelSelectSw05,
            ChannelSelectSw06,
            ChannelSelectSw07,
            ChannelSelectSw08,
            ChannelSelectSw09,
            ChannelSelectSw10,
            ChannelSelectSw11,
            ChannelSelectSw12,
            ChannelSelectSw13,
            ChannelSelectSw14,
            ChannelSelectSw15,
            ChannelSelectSw16,
            ChannelOpen01,
            ChannelOpen02,
            ChannelOpen03,
            ChannelOpen04,
            ChannelOpen05,
            ChannelOpen06,
            ChannelOpen07,
            ChannelOpen08,
            ChannelOpen09,
            ChannelOpen10,
            ChannelOpen11,
            ChannelOpen12,
            ChannelOpen13,
            ChannelOpen14,
            ChannelOpen15,
            ChannelOpen16,
            UserGroup_Sw01,
            UserGroup_Sw02,
            UserGroup_Sw03,
            UserGroup_Sw04,
            UserGroup_Sw05,
            UserGroup_Sw06,
            UserGroup_Sw07,
            UserGroup_Sw08,
            UserGroup_Sw09,
            UserGroup_Sw10,
            UserGroup_Sw11,
            UserGroup_Sw12,
            UserGroup_Sw13,
            UserGroup_Sw14,
            UserGroup_Sw15,
            UserGroup_Sw16,
            /// <summary>
            /// The four MultiBus rows A to D each hold 16 consecutive switches, so row D switch 16
            /// sits 63 values after MultiBusRowA_Sw01.
            /// </summary>
            MultiBusRowA_Sw01,
            MultiBusRowA_Sw02,
            MultiBusRowA_Sw03,
            MultiBusRowA_Sw04,
            MultiBusRowA_Sw05,
            MultiBusRowA_Sw06,
            MultiBusRowA_Sw07,
            MultiBusRowA_Sw08,
            MultiBusRowA_Sw09,
            MultiBusRowA_Sw10,
            MultiBusRowA_Sw11,
            MultiBusRowA_Sw12,
            MultiBusRowA_Sw13,
            MultiBusRowA_Sw14,
            MultiBusRowA_Sw15,
            MultiBusRowA_Sw16,
            MultiBusRowB_Sw01,
            MultiBusRowB_Sw02,
            MultiBusRowB_Sw03,
            MultiBusRowB_Sw04,
            MultiBusRowB_Sw05,
            MultiBusRowB_Sw06,
            MultiBusRowB_Sw07,
            MultiBusRowB_Sw08,
            MultiBusRowB_Sw09,
            MultiBusRowB_Sw10,
            MultiBusRowB_Sw11,
            MultiBusRowB_Sw12,
            MultiBusRowB_Sw13,
            MultiBusRowB_Sw14,
            MultiBusRowB_Sw15,
            MultiBusRowB_Sw16,
            MultiBusRowC_Sw01,
            MultiBusRowC_Sw02,
            MultiBusRowC_Sw03,
            MultiBusRowC_Sw04,
            MultiBusRowC_Sw05,
            MultiBusRowC_Sw06,
            MultiBusRowC_Sw07,
            MultiBusRowC_Sw08,
            MultiBusRowC_Sw09,
            MultiBusRowC_Sw10,
            MultiBusRowC_Sw11,
            MultiBusRowC_Sw12,
            MultiBusRowC_Sw13,
            MultiBusRowC_Sw14,
            MultiBusRowC_Sw15,
            MultiBusRowC_Sw16,
            MultiBusRowD_Sw01,
            MultiBusRowD_Sw02,
            MultiBusRowD_Sw03,
            MultiBusRowD_Sw04,
            MultiBusRowD_Sw05,
            MultiBusRowD_Sw06,
            MultiBusRowD_Sw07,
            MultiBusRowD_Sw08,
            MultiBusRowD_Sw09,
            MultiBusRowD_Sw10,
            MultiBusRowD_Sw11,
            MultiBusRowD_Sw12,
            MultiBusRowD_Sw13,
            MultiBusRowD_Sw14,
            MultiBusRowD_Sw15,
            MultiBusRowD_Sw16,
            MultiBus_CollaspedSw,
            MultiBus_CopyFromMainSw,
            MultiBus_CopyFromBusSw,
            MultiBus_PasteSw,
            MultiBus_SoloFollowSw,
            MultiBus_BusVCASw,
            MultiBus_SelectBusVCASw,
            MultiBus_BusGEQSw,
            MultiBus_FreqGEQSw,
            MultiBus_DoneGEQSw,

            /// <summary>
            /// The display blocks follow the same 16-member pattern as the fader strip runs above.
            /// </summary>
            DisplayDataBlock_01,
            DisplayDataBlock_02,
            DisplayDataBlock_03,
            DisplayDataBlock_04,
            DisplayDataBlock_05,
            DisplayDataBlock_06,
            DisplayDataBlock_07,
            DisplayDataBlock_08,
            DisplayDataBlock_09,
            DisplayDataBlock_10,
            DisplayDataBlock_11,
            DisplayDataBlock_12,
            DisplayDataBlock_13,
            DisplayDataBlock_14,
            DisplayDataBlock_15,
            DisplayDataBlock_16,
            End_of_Sv,
        };





        /// <summary>
        /// Numbering starts at 84 rather than 0, so these values fit a range beginning at 84. Each
        /// later member counts up from there, so MonitorSourceC is 85 and MonitorOpen is 125. The
        /// last value has to stay within byte range.
        /// </summary>
        public enum MonitorControlIDs : byte
        {
            MonitorSourceLR = 84,
            MonitorSourceC,
            PhonesOn,
            MonitorOn,
            Phones_Fader,
            MonitorLR_Fader,
            MonitorWedge_Fader,
            MonitorDim,
            MonitorDimTrim,
            PFLtrim,
            MonitorMonoChk,
            LCR_On,
            LCR_Sel,
            LCR_Fader,
            Talk_To_Bus,
            Talk_To_Buses,
            Talkback_On,
            Talkback_level,
            Ext_TB_To_Monitor,
            Ext_TB_To_Phones,
            Int_TB_To_Phones,
            Ext_TB_Trim,
            TB_to_Phones,
            SoloClearSwitch,
            SoloClearColour,
            S_I_P,
            MUTE_ALL,
            LCR_SelStatus,
            ExtTBColour,
            TalkToBusesGroup,
            MonitorWedgeOn,
            OnOffStatusColour,
            ChannelSoloStatusColour,
            MonitorLCRName,
            MonitorLRName,
            MonitorWedgeName,
            MonitorPhoneName,
            MonitorMode,
            MonitorModeLCR,
            MonitorOpen,
            /// <summary>
            /// Dummy_EndofMonitorControlIDs marks the end of the list, and its value is one past
            /// MonitorOpen. New members belong before it so that the end marker keeps bounding the
            /// set.
            /// </summary>
            Dummy_EndofMonitorControlIDs,
        };

        public enum MonitorModeIDs : byte
        {
            Selected_Bus,
            Selected_Bus_Name,
            Selected_Bus_Routed,
            MultiBusCopyFromMain,
            MultiBusCopyFromBus,
            MultiBusPaste,
            MultiBusSoloFollow,
            MultiBusAudioSoloFollow,
            MultiBusCopySource,
            MultiBusCopyDest,
            MultiBusCopySourceName,
            MultiBusCopyDestName,
        };

        /// <summary>
        /// These surface identifiers start at 0 and share names with MonitorControlIDs, but their
        /// numbering is separate. For example, Phones_Fader is 4 here and 88 in MonitorControlIDs,
        /// so values cannot be cast directly between the two enums.
        /// </summary>
        public enum MonitorSurfaceCtrlIDs : UInt16
        {
            MonitorSourceLR_SW,
            MonitorSourceC_SW,
            PhonesOn_SW,
            MonitorOn_SW,
            Phones_Fader,
            MonitorLR_Fader,
            MonitorWedge_Fader,
            MonitorDim_SW,
            MonitorMonoChk_SW,
            LCR_On_SW,
            LCR_Sel_SW,
            LCR_Fader,
            Talk_To_Bus_SW,
            Talk_To_Buses_SW,
            Talkback_On_SW,
            Talkback_level,
            Ext_TB_To_Monitor_SW,
            Ext_TB_To_Phones_SW,
            Int_TB_To_Phones_SW,
            Ext_TB_Trim,
            TB_to_Phones_Trim,
            SoloClearSwitch_SW,
            S_I_P_SW,
            MUTE_ALL_SW,
            TalkToBusesGroupStatus,
            TalkToBusesGroupChanged,
            TalktoBusUserOption,
            TalktoBusesUserOption,
            MenuSwitchColour,
            BackSwitchColour,
            CueListSwitchColour,
            MenuSwitch,
            BackSwitch,
            CueListSwitch,
            CueListSwitchPressandHold
        };

        /// <summary>
        /// MuteGrp1 to MuteGrp8 are consecutive from 3, so group n is MuteGrp1 + (n - 1).
        /// </summary>
        public enum MuteGroupCtrlIDs : byte
        {
            ChannelName,
            MuteGrpSetup,
            CLEAR_ALL,
            MuteGrp1,
            MuteGrp2,
            MuteGrp3,
            MuteGrp4,
            MuteGrp5,
            MuteGrp6,
            MuteGrp7,
            MuteGrp8,
        };

        public enum MuteGroupIDs : byte
        {
            Name,
            AssignmentsBlock,
            AssignChannelInd,
            ON,
            OnOffColourStatus,
            ResetInd,
            SetAllInd,
        };




        /// <summary>
        /// MuteGrp1 is 1 here, so the group number equals the value. The explicit values 9 and 17
        /// match what counting on would give anyway, but they pin LayerAct1 and GoTo1 if a member
        /// is added earlier in the list.
        /// </summary>
        public enum MuteGroupSurfaceCtrlIDs : Byte
        {
            MuteGrpSetup,
            MuteGrp1,
            MuteGrp2,
            MuteGrp3,
            MuteGrp4,
            MuteGrp5,
            MuteGrp6,
            MuteGrp7,
            MuteGrp8,

            /// <summary>
            /// LayerAct1 to LayerAct8 take values 9 to 16.
            /// </summary>
            LayerAct1 = 9,
            LayerAct2,
            LayerAct3,
            LayerAct4,
            LayerAct5,
            LayerAct6,
            LayerAct7,
            LayerAct8,

            /// <summary>
            /// GoTo1 to GoTo40 take values 17 to 56.
            /// </summary>
            GoTo1 = 17,
            GoTo2,
            GoTo3,
            GoTo4,
            GoTo5,
            GoTo6,
            GoTo7,
            GoTo8,
            GoTo9,
            GoTo10,
            GoTo11,
            GoTo12,
            GoTo13,
            GoTo14,
            GoTo15,
            GoTo16,
            GoTo17,
            GoTo18,
            GoTo19,
            GoTo20,
            GoTo21,
            GoTo22,
            GoTo23,
            GoTo24,
            GoTo25,
            GoTo26,
            GoTo27,
            GoTo28,
            GoTo29,
            GoTo30,
            GoTo31,
            GoTo32,
            GoTo33,
            GoTo34,
            GoTo35,
            GoTo36,
            GoTo37,
            GoTo38,
            GoTo39,
            GoTo40,
        };


        /// <summary>
        /// The list has two mute group runs. The first holds 8 members, MuteGroup1 to MuteGroup8
        /// with values 0 to 7. The second holds 16 members, MuteGrp1 to MuteGrp16 with values 24 to
        /// 39, sitting after END_OF_UserOption. END_OF_UserOption has value 23, so it is not the
        /// last member, and members placed after it take values above it.
        /// </summary>
        public enum MuteGroupUserOptions : byte
        {
            MuteGroup1_UserOption,
            MuteGroup2_UserOption,
            MuteGroup3_UserOption,
            MuteGroup4_UserOption,
            MuteGroup5_UserOption,
            MuteGroup6_UserOption,
            MuteGroup7_UserOption,
            MuteGroup8_UserOption,
            GlobalDelay_UserOption,
            FXWindow_UserOption,
            GlobalInputB_UserOption,
            LayerWnd_UserOption,
            FastVcaLeft_UserOption,
            FastVcaRight_UserOption,
            TalktoBus_UserOption,
            TalktoBuses_UserOption,
            WavesLarge_UserOption,
            WavesSmall_UserOption,
            Dummy_UserOption,
            FlipButton_UserOption,
            LastButton_UserOption,
            NextButton_UserOption,
            GoTo_UserOption,
            END_OF_UserOption,
            MuteGrp1_UserOptions,
            MuteGrp2_UserOptions,
            MuteGrp3_UserOptions,
            MuteGrp4_UserOptions,
            MuteGrp5_UserOptions,
            MuteGrp6_UserOptions,
            MuteGrp7_UserOptions,
            MuteGrp8_UserOptions,
            MuteGrp9_UserOptions,
            MuteGrp10_UserOptions,
            MuteGrp11_UserOptions,
            MuteGrp12_UserOptions,
            MuteGrp13_UserOptions,
            MuteGrp14_UserOptions,
            MuteGrp15_UserOptions,
            MuteGrp16_UserOptions,
            GlobalDelay_Status,
            GoTo_UserOptionStatus,
        };





        /// <summary>
        /// Enumerated type for Layer controls Requests from user interface. 
        /// </summary>
        public enum MasterLayerCtrl : byte
        {
            /// <summary>
            /// The first explicit value is 125, so UserOption_MuteGroup16 ends at 140, which is
            /// directly before the pinned ButtonFlip_UserButton = 141. Adding a member to the mute
            /// group run would give it the value 141, the same value as ButtonFlip_UserButton.
            /// </summary>
            UserOption_MuteGroup1 = 125,                // Mute Groups
            UserOption_MuteGroup2,
            UserOption_MuteGroup3,
            UserOption_MuteGroup4,
            UserOption_MuteGroup5,
            UserOption_MuteGroup6,
            UserOption_MuteGroup7,
            UserOption_MuteGroup8,
            UserOption_MuteGroup9,
            UserOption_MuteGroup10,
            UserOption_MuteGroup11,
            UserOption_MuteGroup12,
            UserOption_MuteGroup13,
            UserOption_MuteGroup14,
            UserOption_MuteGroup15,
            UserOption_MuteGroup16,

            /// <summary>
            /// The members from 141 through InputChannel_ModeChange4 fill 141 to 155 exactly, up to
            /// the pinned LayerAct1 = 156. Inserting a member into this run creates a duplicate
            /// value with LayerAct1, and C# permits that duplicate without any error.
            /// </summary>
            ButtonFlip_UserButton = 141,                // Flip Button
            SelectMaster1P,                             // Select Password Master 1
            SelectMaster2P,                             // Select Password Master 2
            SelectMaster3P,                             // Select Password Master 3
            SelectMaster4P,                             // Select Password Master 4
            SelectMaster1S,                             // Select Software Lock
            SelectMaster2S,
            SelectMaster3S,
            SelectMaster4S,                             // Select Software Lock
            UserLayer_Activate,                         // Activate User Layer
            RemoteLayer_Activate,                       // Activate Remote Layer
            InputChannel_ModeChange1,                   // Input Channel mode change
            InputChannel_ModeChange2,                   // Input Channel mode change
            InputChannel_ModeChange3,                   // Input Channel mode change
            InputChannel_ModeChange4,                   // Input Channel mode change

            LayerAct1 = 156,
            LayerAct2,
            LayerAct3,
            LayerAct4,
            LayerAct5,
            LayerAct6,
            LayerAct7,
            LayerAct8,

            /// <summary>
            /// GoTo1 to GoTo40 occupy 164 to 203, and a byte allows values up to 255. This enum's
            /// values differ from MuteGroupSurfaceCtrlIDs by a fixed offset of 147, for example
            /// LayerAct1 is 156 here and 9 there, and GoTo1 is 164 here and 17 there.
            /// </summary>
            GoTo1 = 164,                                // Layer GoTo
            GoTo2,
            GoTo3,
            GoTo4,
            GoTo5,
            GoTo6,
            GoTo7,
            GoTo8,
            GoTo9,
            GoTo10,
            GoTo11,
            GoTo12,
            GoTo13,
            GoTo14,
            GoTo15,
            GoTo16,
            GoTo17,
            GoTo18,
            GoTo19,
            GoTo20,
            GoTo21,
            GoTo22,
            GoTo23,
            GoTo24,
            GoTo25,
            GoTo26,
            GoTo27,
            GoTo28,
            GoTo29,
            GoTo30,
            GoTo31,
            GoTo32,
            GoTo33,
            GoTo34,
            GoTo35,
            GoTo36,
            GoTo37,
            GoTo38,
            GoTo39,
            GoTo40
        };


        public enum OLEDGroupSvIDs : UInt16
        {
            Status,
            Brightness,
        };




        /// <summary>
        /// NotSet comes last, so its value is 12 rather than 0. A default-initialised field of this
        /// type therefore reads as AuxBusMode, not NotSet.
        /// </summary>
        public enum OutputChannelBusModes : UInt16
        {
            AuxBusMode,
            GroupBusMode,
            MatrixBusMode,
            ListenBusMode,
            PlaybackBusMode,
            MixLeftBusMode,
            MixRightBusMode,
            MixCentreBusMode,
            AuxLeft,
            AuxRight,
            GroupLeft,
            GroupRight,
            NotSet,
        };

        /// <summary>
        /// A default-initialised field of this type reads as MonoBus. StereoBusLeft and
        /// StereoBusRight follow StereoBus in the list.
        /// </summary>
        public enum OutputChannelBusWidths : UInt16
        {
            MonoBus,
            StereoBus,
            StereoBusLeft,
            StereoBusRight,
        };

        /// <summary>
        /// None is 0, so a default-initialised field of this type reads as None. The four
        /// FaderDisplay text members and the four mode members each run consecutively, so display n
        /// is FaderDisplay1_Mode + (n - 1).
        /// </summary>
        public enum OLedSvIds : UInt16
        {
            None,
            DisplayType,
            FaderDisplay_Text1,
            FaderDisplay_Text2,
            FaderDisplay_Text3,
            FaderDisplay_Text4,
            FaderDisplay1_Mode,
            FaderDisplay2_Mode,
            FaderDisplay3_Mode,
            FaderDisplay4_Mode,
            BusDisplay1_Mode,
            BusDisplay2_Mode,
            BusDisplay3_Mode,
            BusDisplay4_Mode,
            BoarderColour,
            PopMode,
            UserDisplay_Text1,
            UserDisplay_Text2,
            UserDisplay_Text1_Mode,
            UserDisplay_Text2_Mode,
        };


        /// <summary>
        /// OLEDSvIDs and OLedSvIds differ only in letter case, and each is a separate enum with its
        /// own numbering starting at 0. Here TextTop is 0, while in OLedSvIds the value 0 belongs
        /// to None.
        /// </summary>
        public enum OLEDSvIDs : UInt16
        {
            TextTop,
            TextBottom,
            TextTopColour,
            TextBottomColour,
            BackgroundColour,
            Pressed,
            Released,
            Status,
            SwitchMode,
            PressedAndHold,
            SwitchOnOffColour,
            FlashStateOnOff,
            PressAndHoldStatus,
        };
    }
}
