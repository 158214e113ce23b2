using System;
using System.Collections.Generic;

namespace Galritra.Objects
{
    public partial class BaseObject : System.Windows.Threading.DispatcherObject
    {
        #region Input channel offset enumeration
        /// <summary>
        /// Values run from 0 (UndefinedSocketType) to 10 (Internal_OSC) in declaration order.
        /// Inserting a member shifts every later value.
        /// </summary>
        public enum RackInputSocketTypes : int
        {
            UndefinedSocketType = 0,
            Line,
            Mic_p5dbs,
            MicLine_Combi,
            AES,
            MADI,
            Dante,
            Waves,
            LocalFx,
            Mic_Slave_p5dbs,
            Internal_OSC,
            NotConnected,
            XLR_Microphone_P48,
            XLR_Microphone_20dBI_P48,
            None,
            Male,
            Female,
            Unkwnown,
            HAN,
            Combi,
            XLR,
            Jack,
            HanIn,
            Special,
            Last
        };

        #endregion

        #region Output channel offset enumeration
        /// <summary>
        /// Values run from 0 to 6 in declaration order.
        /// </summary>
        public enum RackOutputSocketTypes : int
        {
            UndefinedSocketType = 0,
            Line,
            AES,
            MADI,
            Dante,
            Waves,
            LocalFx,
        };
        #endregion
        #region Scroll order input channel enumeration
        /// <summary>
        /// Offsets run 0 to 143 for scroll positions 001 to 144, so a position equals its offset
        /// plus one.
        /// </summary>
        public enum ScrollOrderInputChannelOffsett : ushort
        {
            InputChannelScroll001 = 0,
            InputChannelScroll002,
            InputChannelScroll003,
            InputChannelScroll004,
            InputChannelScroll005,
            InputChannelScroll006,
            InputChannelScroll007,
            InputChannelScroll008,
            InputChannelScroll009,
            InputChannelScroll010,
            InputChannelScroll011,
            InputChannelScroll012,
            InputChannelScroll013,
            InputChannelScroll014,
            InputChannelScroll015,
            InputChannelScroll016,

            InputChannelScroll017,
            InputChannelScroll018,
            InputChannelScroll019,
            InputChannelScroll020,
            InputChannelScroll021,
            InputChannelScroll022,
            InputChannelScroll023,
            InputChannelScroll024,
            InputChannelScroll025,
            InputChannelScroll026,
            InputChannelScroll027,
            InputChannelScroll028,
            InputChannelScroll029,
            InputChannelScroll030,
            InputChannelScroll031,
            InputChannelScroll032,
            InputChannelScroll033,
            InputChannelScroll034,
            InputChannelScroll035,
            InputChannelScroll036,
            InputChannelScroll037,
            InputChannelScroll038,
            InputChannelScroll039,
            InputChannelScroll040,
            InputChannelScroll041,
            InputChannelScroll042,
            InputChannelScroll043,
            InputChannelScroll044,
            InputChannelScroll045,
            InputChannelScroll046,
            InputChannelScroll047,
            InputChannelScroll048,

            InputChannelScroll049,
            InputChannelScroll050,
            InputChannelScroll051,
            InputChannelScroll052,
            InputChannelScroll053,
            InputChannelScroll054,
            InputChannelScroll055,
            InputChannelScroll056,
            InputChannelScroll057,
            InputChannelScroll058,
            InputChannelScroll059,
            InputChannelScroll060,
            InputChannelScroll061,
            InputChannelScroll062,
            InputChannelScroll063,
            InputChannelScroll064,
            InputChannelScroll065,
            InputChannelScroll066,
            InputChannelScroll067,
            InputChannelScroll068,
            InputChannelScroll069,
            InputChannelScroll070,
            InputChannelScroll071,
            InputChannelScroll072,
            InputChannelScroll073,
            InputChannelScroll074,
            InputChannelScroll075,
            InputChannelScroll076,
            InputChannelScroll077,
            InputChannelScroll078,
            InputChannelScroll079,
            InputChannelScroll080,

            InputChannelScroll081,
            InputChannelScroll082,
            InputChannelScroll083,
            InputChannelScroll084,
            InputChannelScroll085,
            InputChannelScroll086,
            InputChannelScroll087,
            InputChannelScroll088,
            InputChannelScroll089,
            InputChannelScroll090,
            InputChannelScroll091,
            InputChannelScroll092,
            InputChannelScroll093,
            InputChannelScroll094,
            InputChannelScroll095,
            InputChannelScroll096,

            InputChannelScroll097,
            InputChannelScroll098,
            InputChannelScroll099,
            InputChannelScroll100,
            InputChannelScroll101,
            InputChannelScroll102,
            InputChannelScroll103,
            InputChannelScroll104,
            InputChannelScroll105,
            InputChannelScroll106,
            InputChannelScroll107,
            InputChannelScroll108,
            InputChannelScroll109,
            InputChannelScroll110,
            InputChannelScroll111,
            InputChannelScroll112,

            InputChannelScroll113,
            InputChannelScroll114,
            InputChannelScroll115,
            InputChannelScroll116,
            InputChannelScroll117,
            InputChannelScroll118,
            InputChannelScroll119,
            InputChannelScroll120,
            InputChannelScroll121,
            InputChannelScroll122,
            InputChannelScroll123,
            InputChannelScroll124,
            InputChannelScroll125,
            InputChannelScroll126,
            InputChannelScroll127,
            InputChannelScroll128,

            InputChannelScroll129,
            InputChannelScroll130,
            InputChannelScroll131,
            InputChannelScroll132,
            InputChannelScroll133,
            InputChannelScroll134,
            InputChannelScroll135,
            InputChannelScroll136,
            InputChannelScroll137,
            InputChannelScroll138,
            InputChannelScroll139,
            InputChannelScroll140,
            InputChannelScroll141,
            InputChannelScroll142,
            InputChannelScroll143,
            InputChannelScroll144,
        };

        #endregion

        #region Scroll order output channel enumeration
        /// <summary>
        /// The three mix outputs take offsets 0 to 2, so OutputScroll_001 is 3 and OutputScroll_072
        /// is 74. After them come BUSEND 75, monitors 76 to 78, phones 79 and 80, and
        /// OutputScroll_MAX 81, which can serve as the count.
        /// </summary>
        public enum ScrollOrderOutputChannelOffsett : ushort
        {
            OutputScroll_MixLeft = 0,
            OutputScroll_MixRight,
            OutputScroll_MixCentre,
            OutputScroll_001,
            OutputScroll_002,
            OutputScroll_003,
            OutputScroll_004,
            OutputScroll_005,
            OutputScroll_006,
            OutputScroll_007,
            OutputScroll_008,
            OutputScroll_009,
            OutputScroll_010,
            OutputScroll_011,
            OutputScroll_012,
            OutputScroll_013,
            OutputScroll_014,
            OutputScroll_015,
            OutputScroll_016,

            OutputScroll_017,
            OutputScroll_018,
            OutputScroll_019,
            OutputScroll_020,
            OutputScroll_021,
            OutputScroll_022,
            OutputScroll_023,
            OutputScroll_024,
            OutputScroll_025,
            OutputScroll_026,
            OutputScroll_027,
            OutputScroll_028,
            OutputScroll_029,
            OutputScroll_030,
            OutputScroll_031,
            OutputScroll_032,

            OutputScroll_033,
            OutputScroll_034,
            OutputScroll_035,
            OutputScroll_036,
            OutputScroll_037,
            OutputScroll_038,
            OutputScroll_039,
            OutputScroll_040,
            OutputScroll_041,
            OutputScroll_042,
            OutputScroll_043,
            OutputScroll_044,
            OutputScroll_045,
            OutputScroll_046,
            OutputScroll_047,
            OutputScroll_048,

            OutputScroll_049,
            OutputScroll_050,
            OutputScroll_051,
            OutputScroll_052,
            OutputScroll_053,
            OutputScroll_054,
            OutputScroll_055,
            OutputScroll_056,
            OutputScroll_057,
            OutputScroll_058,
            OutputScroll_059,
            OutputScroll_060,
            OutputScroll_061,
            OutputScroll_062,
            OutputScroll_063,
            OutputScroll_064,

            OutputScroll_065,
            OutputScroll_066,
            OutputScroll_067,
            OutputScroll_068,
            OutputScroll_069,
            OutputScroll_070,
            OutputScroll_071,
            OutputScroll_072,
            /// <summary>
            /// This is the offset right after the last bus, usable as the end of the bus range.
            /// </summary>
            OutputScroll_BUSEND,

            OutputScroll_MonitorLeft,
            OutputScroll_MonitorRight,
            OutputScroll_MonitorCentre,

            OutputScroll_PhonesLeft,
            OutputScroll_PhonesRight,

            OutputScroll_MAX
        };

        #endregion

        #region VCA Name offset enumeration
        /// <summary>
        /// Offset 0 is the control name, so VcaNN_Name has the value NN. Example: Vca16_Name = 16.
        /// </summary>
        public enum VcaNameOffsets : ushort
        {
            VcaCtlName = 0,

            /// <summary>
            /// The numbered VCA names start at 1 because offset 0 is taken.
            /// </summary>
            Vca01_Name,
            Vca02_Name,
            Vca03_Name,
            Vca04_Name,
            Vca05_Name,
            Vca06_Name,
            Vca07_Name,
            Vca08_Name,
            Vca09_Name,
            Vca10_Name,

            Vca11_Name,
            Vca12_Name,
            Vca13_Name,
            Vca14_Name,
            Vca15_Name,
            Vca16_Name,
        };
        #endregion

        #region user def Name offset enumeration
        public enum UserDefNameOffsets : ushort
        {
            /// <summary>
            /// Offsets are zero-based, so UserDefNN_Name = NN - 1.
            /// </summary>
            UserDef01_Name = 0,
            UserDef02_Name,
            UserDef03_Name,
            UserDef04_Name,
            UserDef05_Name,
            UserDef06_Name,
            UserDef07_Name,
            UserDef08_Name,
            UserDef09_Name,
            UserDef10_Name,
        };
        #endregion
        #region Talkback channels
        public enum TalkBackChannels : int
        {
            TalkBackToStage = 0,
            TalkBackFromStage = 1,
        };
        #endregion
        #region Touch Name offset enumeration
        public enum TouchNameOffsets : ushort
        {
            /// <summary>
            /// Offsets are zero-based, so TouchNameNN = NN - 1.
            /// </summary>
            TouchName01 = 0,
            TouchName02,
            TouchName03,
            TouchName04,
            TouchName05,
            TouchName06,
            TouchName07,
            TouchName08,
            TouchName09,
            TouchName10,

            TouchName11,
            TouchName12,
            TouchName13,
            TouchName14,
            TouchName15,
            TouchName16,
        };
        #endregion
        #region Select mode enumeration
        /// <summary>
        /// Values are implicit: Auto_Select_Mode 0 through Select_Mult_Mode 2.
        /// </summary>
        public enum SelectModes : short
        {
            Auto_Select_Mode,
            Select_On_Mode,
            Select_Mult_Mode,
        };
        #endregion
        #region Select Name offset enumeration
        public enum SelectNameOffsets : ushort
        {
            /// <summary>
            /// Offsets are zero-based, so SelectNameNN = NN - 1.
            /// </summary>
            SelectName01 = 0,
            SelectName02,
            SelectName03,
            SelectName04,
            SelectName05,
            SelectName06,
            SelectName07,
            SelectName08,
            SelectName09,
            SelectName10,

            SelectName11,
            SelectName12,
            SelectName13,
            SelectName14,
            SelectName15,
            SelectName16,
        };
        #endregion
        #region Solo mode enumeration
        /// <summary>
        /// Values are implicit, from Auto_PFL_AFL_Mode 0 to SoloSafe_Mode 4.
        /// </summary>
        public enum SoloModes : short
        {
            Auto_PFL_AFL_Mode,
            PFL_Mode,
            AFL_Mode,
            SIP_Mode,
            SoloSafe_Mode,
            SoleSolo
        };
        #endregion
        #region Solo Name offset enumeration
        public enum SoloNameOffsets : ushort
        {
            /// <summary>
            /// Offsets are zero-based, so SoloNameNN = NN - 1.
            /// </summary>
            SoloName01 = 0,
            SoloName02,
            SoloName03,
            SoloName04,
            SoloName05,
            SoloName06,
            SoloName07,
            SoloName08,
            SoloName09,
            SoloName10,

            SoloName11,
            SoloName12,
            SoloName13,
            SoloName14,
            SoloName15,
            SoloName16,
        };
        #endregion


        #region Socketmapper Event Ids
        /// <summary>
        /// The SocketMapper Event List
        /// </summary>
        public enum SocketMapperEventIds : int
        {
            DefaultRack1Map_Event = 0,			//!< Event: DefaultRack1Map_Event.
            DefaultRack2Map_Event = 1,			//!< Event: DefaultRack2Map_Event.
            ClearRack1_Event = 2,				//!< Event: ClearRack1_Event.
            ClearRack2_Event = 3,				//!< Event: ClearRack2_Event.
            VirtualSocketDown_Event = 4,	 	//!< Event: VirtualSocketDown_Event.
            Rack1SocketDown_Event = 5,		  	//!< Event: Rack1SocketDown_Event.
            Rack2SocketDown_Event = 6,		  	//!< Event: Rack2SocketDown_Event.
            ChangeIpSlotSelection,
            EditCustomInputSocketName,
            EditCustomOutputSocketName,
            EditRealInputSocketName,
            EditRealOutputSocketName,
            TakeInput,
            TakeOutput,
            DefaultMapRack1 = DefaultRack1Map_Event,
            DefaultMapRack2 = DefaultRack2Map_Event,
            ClearMapRack1 = ClearRack1_Event,
            ClearMapRack2 = ClearRack2_Event,
            VirtualSockPress = VirtualSocketDown_Event,
            Rack1SockPress = Rack1SocketDown_Event,
            Rack2SockPress = Rack2SocketDown_Event,
            SptVirtualDown = VirtualSocketDown_Event,
            Rack1SocketsDown = Rack1SocketDown_Event,
            Rack2SocketsDown = Rack2SocketDown_Event,
            DefMap1LineDown = DefaultRack1Map_Event,
            DefMap2LineDown = DefaultRack2Map_Event,
            Clear1LineDown = ClearRack1_Event,
            Clear2LineDown = ClearRack2_Event
        };
        #endregion
        #region Mapping, source types
        public enum SocketSourceType : int
        {
            NoDefined = 0,
            MicIn = 1,
            InsertReturn = 2,
            DirectOut = 3,
            InsertSend = 4,
            MainOutputSend = 5,
            NotUsed,
            None,
            OutputBus,
            DirectOutSend,
            Returns,
            Console_32Fader,
            Weldon_Small,
            Rack_32Fader,
            Rack_Strip,
            RackPlayer_Strip,
            NotConnected,
            DirectOutput,
            DirectInput,
            AuxSend,
            SRC_NONE,
            SRC_INPUT,
            SRC_UNKNOWN,
            SRC_FLEXIAUX_PRE,
            SRC_FLEXIAUX_POST,
            Input,
            NotAssigned,
            InputEngineOut,
            InputDirect,
            InputSend,
            InputReturn,
            nothingSelected,
            Line_Mic,
            Insert_InPut
        };
        #endregion

        #region Multibus functions switch names
        /// <summary>
        /// Names of multibus functions switches
        /// </summary>
        public enum eMultiBus_FunctionsSw_Names : int
        {
            Collasped_Bus_Sw = 0, 		//!< Collasped_Bus_Sw
            CopyFromMain_Sw = 1,		//!< CopyFromMain_Sw
            CopyFromBus_Sw = 2,			//!< CopyFromBus_Sw
            MonitorPaste_Sw = 3,		//!< MonitorPaste_Sw
            SoloFollow_Sw = 4,			//!< SoloFollow_Sw
            BusVCA_Sw = 5,				//!< BusVCA_Sw
            BusGEQ_Sw = 6,				//!< BusGEQ_Sw
            FreqGEQ_Sw = 7,				//!< Frequency GEQ
            DoneGEQ_Sw = 8,				//!< click GEQ button command
        };
        #endregion
        #region User layer switch reference enumeration
        public enum UserLayerSwitchRef : int
        {
            /// <summary>
            /// The ten user layers take 0 to 9, and the three Top entries follow at 10 to 12.
            /// </summary>
            UserLayer_01 = 0,       //!< UserLayer_01
            UserLayer_02 = 1,       //!< UserLayer_02
            UserLayer_03 = 2,       //!< UserLayer_03
            UserLayer_04 = 3,       //!< UserLayer_04
            UserLayer_05 = 4,       //!< UserLayer_05
            UserLayer_06 = 5,       //!< UserLayer_06
            UserLayer_07 = 6,       //!< UserLayer_07
            UserLayer_08 = 7,       //!< UserLayer_08
            UserLayer_09 = 8,       //!< UserLayer_09
            UserLayer_10 = 9,       //!< UserLayer_10
            Top_1 = 10,				//!< Top_1
            Top_2 = 11,				//!< Top_2
            Top_3 = 12,				//!< Top_3
        };
        #endregion
        #region UI state flag, to indicate which changes to request notification when they occur
        /// <summary>
        /// Top bar enumeration.
        /// provide the functionality that enables toggling of the important top bar buttons (i.e. the 
        /// active button of each tabbed interface).
        /// </summary>
        public enum TopWindowIndex : int    //!< Enumeration to hold the index of the TopMappingWindow
        {
            //! Presence of this variable indicates that notifications are required when there is a change in any of the parameters it references.
            VCA_WND_TOP = 1,        //!< returned, if the user is navigating the VCA control/interface screen and pressing the multibuss switch opens the procesor (as well as collapsing the multibuss).
            /// <summary>
            /// Numbering starts from VCA_WND_TOP = 1, so this member is 2, and NONE_WND_TOP is 11.
            /// Value 0 is not a member.
            /// </summary>
            MUTE_WND_TOP,           //!< returned, if the user is navigating the Mute control/interface screen and pressing the multibuss switch opens the procesor (as well as collapsing the multibuss).
            BUSESSETUP_WND_TOP,     //!< returned, if the user is navigating the BusSetup control/interface screen and pressing the multibuss switch opens the procesor (as well as collapsing the multibuss).
            CHANNELSSETUP_WND_TOP,	//!< returned, if the user is navigating the ChannelSetup control/interface screen and pressing the multibuss switch opens the procesor (as well as collapsing the multibuss).
            PROJECTEDITOR_WND_TOP,  //!< returned, if the user is the project regestry section (to save or load a previously saved project file).
            NEWPROJECT_WND_TOP,     //!< returned, if the user is creating a new project file.
            CUEFILTERING_WND_TOP,   //!< returned, if the user is editing cue filters.
            CUELISTEDITOR_WND_TOP,  //!< returned, if the user is editing the cue list parameters.
            CUEEVENTEDITOR_WND_TOP,	//!< returned, if the user is editing the cue events.
            CUESELECTOR_WND_TOP,    //!< returned, if the user is navigating between the different cue interface options.
            NONE_WND_TOP,           //!< if there are no virtual channels selected a condition is forced to return  'NONE_WND_TOP', i.e. there are no changes in the properties of the virtual channels indicated when collapsed the multi bus is open.
        };
        #endregion
        #region Local I/O rack card types
        /// <summary>
        /// Rack card types
        /// </summary>
        public enum eLocal_I_O_CardType : short     //!< Rack card type
        {
            /// <summary>
            /// These values are not aligned with eLocal_I_O_RackCardNames. For example, Blank_Slot
            /// is 9 here but 10 there, so cards must be converted by name, not by value.
            /// </summary>
            Not_Fitted = 0,				//!< Not_Fitted	      NOT fitted empty slot
            TRS_8_Way = 1,				//!< TRS_8_Way		  TRS 8 way Line level in or out
            XLR_4_Way = 2,				//!< AES_2X4_Way	  XLR  4 way balanced
            Dtype_8_Way = 3,			//!< Dual_Fx_Board	  Dual 8 way Digital FX Card
            XLR_8_Way = 4,				//!< XLR_8_Way		  XLR  8 way Balanced in or out
            Out_XLR_8_Way = 5,			//!< Output_XLR_8_Way Special - XLR 8 way output card
            AES_IP_4_XLR = 6,			//!< Input AES card, 4 x XLR  
            AES_OP_4_XLR = 7,			//!< Output AES card, 4 x XLR
            Mic_8_XLR = 8,				//!< Microphone card, 8 x XLR
            Blank_Slot = 9,				//!< a simple blank slot
            AES_IP_8_XLR_CDC6 = 10,		//! < AES_IP_8_XLR_CDC6 - 8 way AES input for CDC6 appliance
            AES_OP_8_XLR_CDC6 = 11,     //! < AES_OP_8_XLR_CDC6 - 8 way AES output for CDC6 appliance
            MIC_IP_8_XLR_CDC6 = 12,     //! < MIC_IP_8_XLR_CDC6 - 8 way Mic line inputs for CDC6 appliance
            LINE_OUT_XLR_8_Way_CDC6 = 13, //! < LINE_OUT_XLR_8_Way_CDC6 - 8 way Line outputs for CDC6 appliance

        };
        #endregion
        #region Local rack card UI
        /// <summary>
        /// Card options for UI drop down
        /// </summary>
        public enum eLocal_I_O_RackCardNames : short
        {
            /// <summary>
            /// Unknown_Card takes value 1 here, which shifts the values against
            /// eLocal_I_O_CardType.
            /// </summary>
            Not_Fitted = 0,					//!< Not_Fitted
            Unknown_Card = 1,				//!< Unknown_Card
            LineIn_TRS = 2,					//!< LineIn_TRS
            LineOut_TRS = 3,				//!< LineOut_TRS
            FxSend = 4,						//!< FxSend
            FxReturn = 5,					//!< FxReturn
            AESEBUXLR = 6,					//!< AESEBUXLR
            AESEBUDSub = 7,					//!< AESEBUDSub
            MicIn_XLR = 8,					//!< MicIn_XLR
            LineOut_XLR = 9,				//!< LineOut_XLR
            Blank_Slot = 10,				//!< Blank_Slot
            AES_IP_8_XLR_CDC6 = 11,         //! < AES_IP_8_XLR_CDC6
            AES_OP_8_XLR_CDC6 = 12,         //! < AES_OP_8_XLR_CDC6
            MIC_IP_8_XLR_CDC6 = 13,         //! < MIC_IP_8_XLR_CDC6
            LINE_OUT_XLR_8_Way_CDC6 = 14,   //! < LINE_OUT_XLR_8_Way_CDC6
            Off
        };
        #endregion
        #region CDC Type
        /// <summary>
        /// CDC Console type
        /// </summary>
        public enum eCDC_ConsoleType : int
        {
            /// <summary>
            /// The number in each member name does not equal its value from Console_Type_CDC6s on.
            /// Example: Console_Type_CDC7 = 8.
            /// </summary>
            CDC_TYPE_NOT_SET = 0,       //!< CDC Console type not set yet.
            Console_Type_CDC1 = 1,      //!< CDC Console type 1.
            Console_Type_CDC2 = 2,      //!< CDC Console type 2.
            Console_Type_CDC3 = 3,      //!< CDC Console type 3.
            Console_Type_CDC4 = 4,      //!< CDC Console type 4.
            Console_Type_CDC5 = 5,      //!< CDC Console type 5.
            Console_Type_CDC6 = 6,      //!< CDC Console type 6.
            Console_Type_CDC6s = 7,     //!< CDC Console type 6s.
            Console_Type_CDC7 = 8,      //!< CDC Console type 7.
            Console_Type_CDC7s = 9,     //!< CDC Console type 7s.
            Console_Type_CDC8 = 10,     //!< CDC Console type 8.
            Console_Type_CDC9 = 11,     //!< CDC Console type 9.
            Console_Type_CDC10 = 12,     //!< CDC Console type 10.
            cdc_six_s = Console_Type_CDC6s,
            cdc_seven = Console_Type_CDC7,
            cdc_seven_s = Console_Type_CDC7s,
            cdc_eight = Console_Type_CDC8,
            Hills = 17,
            SurfaceStudio,
            NG_C54DESKU,
            CDC5 = Console_Type_CDC5,
            CDC6 = Console_Type_CDC6,
            CDC7 = Console_Type_CDC7,
            CDC8 = Console_Type_CDC8,
            CDC9 = Console_Type_CDC9,
            CDC16 = 25,
            CDC32,
            CDC64,
            CDC_SURFACE_16x2,
            x31PMaster,
            ECO5 = Console_Type_CDC5,
            ECO6 = Console_Type_CDC6,
            ECO7 = Console_Type_CDC7,
            ECO8 = Console_Type_CDC8,
            ECO6S = Console_Type_CDC6s,
            ECO7S = Console_Type_CDC7s,
            EC24Master = 36,
            EC32Master,
            EC24Slave,
            EC32Slave,
            CDC_Surface,
            CDC_Silver,
            CDC4_SIX = Console_Type_CDC5,
            CDC5_SIX = Console_Type_CDC6,
            CDC6_SIXS = Console_Type_CDC6s,
            CDC7_SEVEN = Console_Type_CDC7,
            CDC7s_SEVEN = Console_Type_CDC7s,
            CDC8_EIGHT = Console_Type_CDC8,
            eTouch5 = Console_Type_CDC5,
            eTouch6 = Console_Type_CDC6,
            eTouch7 = Console_Type_CDC7,
            eTouch8 = Console_Type_CDC8,
            eTouch6S = Console_Type_CDC6s,
            eTouch7S = Console_Type_CDC7s,
            CDC7_3840x1080_SinglePC = 54,
            CDC8_3840x1080_SinglePC,
            STU24,
            CDC16R_1PC,
            CDC32R_2PC,
            CDC64R_1PC,
            CDC64R_2PC,
            CDC8_12_1PC,
            CDC8_16_1PC,
            layer5 = Console_Type_CDC5,
            CDCTC_STD = 64,
            CDCTC_BASIC,
            CDCTC_EX,
            CDCTC_LX,
            CDC6s = Console_Type_CDC6s,
            CDC7s = Console_Type_CDC7s,
            Apollo_Elo = 70,
            CDC_Large,
            CDC_5d_V03,
            OneToOne,
            MB,
            CDC16S,
            L_Etype,
            M_Etype,
            S_Etype,
            XI_Etype,
            MLX_Etype,
            Etype64O48,
            Etype96O24,
            caEtype800M,
            CableControl,
            OC_Sub,
            Console_Tef_8,
            Console_Tef_10,
            Console_Tef_12,
            Console_Tef_14,
            Console_CDC5_12,
            eCDC_SURFACE_40,
            CDC_Six = Console_Type_CDC6,
            Nano = 93,
            CDC_Console66iX32,
            CDC_Console66iX32XT,
            CDC_Console66iX32Host,
            CDC_Console66iX32RX32HX,
            CDC_iX8,
            CS1003,
            FortyEight,
            SixtyFour,
            SixtyFourFOH,
            CC64,
            cdcSFC,
            CDC_SCHAKT,
            GalritraOne,
            NodeTest,
            eCDC_ConsoleType_Wysiwyg,
            CM192,
            TP_C5,
            CDC_FIVE = Console_Type_CDC5,
            CDC_SEVEN_PLUS = 112,
            CDC_SEVEN_PLUS_S,
            MC2Digital,
            MC2Centre,
            DuelRemote8,
            GalritraGig,
            Naiad,
            Type_E_FCC_SOTLAMP_CONSOLE,
            Five,
            Six,
            SixS,
            Seven,
            Virtual7,
            Eight,
            MULTI_CONT,
            CDC10s_CONT,
            Pridetec_BottomSurface,
            Pridetec_TopSurface,
            Pridetec_Meter,
            CDC_Consoletype_5 = Console_Type_CDC5,
            CDC_Consoletype_6 = Console_Type_CDC6,
            eCDC_InvalidType = CDC_TYPE_NOT_SET,
            ACP_MTR02 = 134
        }
        #endregion
        #region Local and External rack enumeration
        /// <summary>
        /// Master enumeration for Local and External Rack Identifiers   
        /// </summary>
        public enum e_I_O_Racks : int
        {
            Local_IO_Rack = 0,      //!< Local_IO_Rack enum
            Fx_IO_Rack = 1,         //!< Fx_IO_Rack enum
            External_Rack_1 = 2,    //!< External_Rack_1 enum
            External_Rack_2 = 3,    //!< External_Rack_2 enum
            Waves_FX = 4,           //!< Waves_FX enum
            Aux_Rack = 5,           //!< Aux_Rack
            /// <summary>
            /// NoOFRacks is the count of the rack entries above, 6.
            /// </summary>
            NoOFRacks = 6,          //!< NoOFRacks enum
            None,
            RackStandard,
            MixRem32,
            StudioIo64,
            RackStudioIo,
            RackHotSurfaceStudio,
            MAIN_Rack,
            LOCAL_Rack,
            BOX_Rack,
            BOXIN_Rack,
            Megacomms_Rack,
            Megacomms_In_Rack,
            // The six racks' controllers (SocketAssignObj makes one per rack, named from the
            // six-entry RackControllerNames).
            RackController_0 = Local_IO_Rack,
            RackController_1 = Fx_IO_Rack,
            RackController_2 = External_Rack_1,
            RackController_3 = External_Rack_2,
            RackController_4 = Waves_FX,
            RackController_5 = Aux_Rack
        };
        #endregion
        #region Local and External tab mode enumeration.
        /// <summary>
        /// Note this is NOT a flag, just a general enumeration for a tab selection for general rack handling tabs. 
        /// <para><b>NOT_Selected</b> = 7</para>
        ///	<para> Used for naviagating the rack stuff  - Rack selection within the tabs.</para>
        ///	<br><para> In this case the value <b>NOT_Selected</b> follows on from the enumeration e_I_O_Racks. </para>
        /// </summary> 
        public enum TabMode : int
        { // !> For selecting UI tabs for the different rack functions/tasks/etc.
            /// <summary>
            /// Tab values match e_I_O_Racks, so a rack id can be cast to a tab. Note that Local_Fx
            /// (3) lines up with External_Rack_2, not with Fx_IO_Rack.
            /// </summary>
            Local_IO = e_I_O_Racks.Local_IO_Rack,	//!< Local_IO - Tab mode for local IO racks
            Rack1 = 1,	                            //!< Rack1	 - Tab mode for rack 1 (external)
            Rack2 = 2,	                            //!< Rack2	 - Tab mode for rack 2 (external)
            Local_Fx = 3,		                    //!< Local_Fx - Tab mode for local Fx Racks
            Waves = e_I_O_Racks.Waves_FX,			//!< Waves - Tab mode for waves
            Aux = e_I_O_Racks.Aux_Rack,				//!< Aux - Tab mode for aux connectors
            NoOfRacks = e_I_O_Racks.NoOFRacks,		//!< NoOfRacks - Tab mode for no of racks
            /// <summary>
            /// This evaluates to 7, one past NoOfRacks.
            /// </summary>
            Not_Selected = e_I_O_Racks.NoOFRacks + 1,//!< Not_Selected - Tab mode for not selected
            Out_Rack_0,
            Out_Rack_1,
            Out_Rack_2,
            Out_Rack_3,
            Out_Rack_4,
            Out_Rack_5,
            LOCAL_TAB,
            BOXIN_TAB,
            MAIN_TAB,
            MADI_TAB,
            MEGACOMMS_IN_TAB,
            AUX_TAB,
            Ctype_ModSlots_00,
            Ctype_ModSlots_01,
            Ctype_ModSlots_02,
            Ctype_ModSlots_03,
            Ctype_ModSlots_04,
            Ctype_ModSlots_05,
            OmniMicSelect,
            MainInputSelect,
            AmpInputSelect,
            AesInputSelect,
            DanteInputSelect,
            AuxInputSelect
        }
        #endregion
        #region Meg Comms (HiQnet Scoket ModP ) connected rack types
        /// <summary>
        /// HiQnet racks are not rack cards and are connected to the serial port
        /// these racks will be external racks
        /// </summary>
        public enum eMegCommsRackTypes : short		//!< MegComms connected rack types
        {
            /// <summary>value of type <B>short</B> containing 0</summary>
            NoRackType = 0,
            /// <summary>value of type <B>short</B> containing 4</summary>
            CDC_32x16 = 4,
            /// <summary>value of type <B>short</B> containing 5</summary>
            CDC_MADI = 5,
            /// <summary>value of type <B>short</B> containing 6</summary>
            CDC_64x48 = 6,
            /// <summary>value of type <B>short</B> containing 7</summary>
            CDC_64x64_AES = 7,
            /// <summary>value of type <B>short</B> containing 8</summary>
            CDC_64x64_Dante = 8,
            /// <summary>value of type <B>short</B> containing 9</summary>
            CDC_40x16 = 9,
            /// <summary>
            /// This is kept well apart from the numbered rack types 4 to 9.
            /// </summary>
            CustomRack = 128,
            GalritraDsp32x16 = CDC_32x16,
            GalritraDsp64x48 = CDC_64x48,
            GalritraMadi = CDC_MADI,
            GalritraDspAes432x32intf = CDC_64x64_AES,
            GalritraDante32x32 = CDC_64x64_Dante,
            NOT_CONNECTED = NoRackType,
            kDalrivik_32x16 = CDC_32x16,
            kDalrivik_64x48 = CDC_64x48,
            kMadi = CDC_MADI,
            kDalrivik_Aes = CDC_64x64_AES,
            Dalrivik_Dante = CDC_64x64_Dante,
            RACK_CDC_32r = CDC_32x16,
            RACK_CDC_MADI = CDC_MADI,
            RACK_CDC_64x48 = CDC_64x48,
            RACK_CDC_AES = CDC_64x64_AES,
            RACK_CDC_DANTE = CDC_64x64_Dante,
            RACK_NOT_PRESENT = NoRackType,
            Modwave28 = 146,
            OutboardWhite,
            MADI,
            RevetIO,
            AES,
            Dante,
            NotPresent,
            Custom,
            eNotFitted = NoRackType,
            eAnalogue,
            eAes,
            eMadi,
            eDante,
            eMadi512,
            eSlot8,
            eAes16,
            eDante64,
            Rack_032x016 = CDC_32x16,
            Rack_040x016 = CDC_40x16,
            Rack_064x048 = CDC_64x48,
            Rack_MADI = CDC_MADI,
            Rack_AES = CDC_64x64_AES,
            Rack_Dante = CDC_64x64_Dante,
            NoRackPresent = NoRackType,
            CDC_MEGCOMMS_32x16 = 170,
            CDC_MEGCOMMS_64x48,
            CDC_MEGCOMMS_MADI,
            CDC_MEGCOMMS_AES,
            CDC_MEGCOMMS_DANTE,
            CAE_MEGCOMMS_NONE,
            RT_DALRIVIK_32x16_2RU,
            RT_DALRIVIK_64x48_3RU,
            RT_DALRIVIK_MADI,
            RT_DALRIVIK_AES,
            RT_DALRIVIK_DANTE,
            RT_None
        };
        #endregion
        #region Rack types
        /// <summary>
        /// Rack types
        /// </summary>
        public enum eRackType : short 		//!< Rack types
        {
            /// <summary>
            /// The numbering differs from e_I_O_Racks. For example, Waves_FX is 7 here but 4 there.
            /// </summary>
            NotSetup = 0,
            Local_CDC6_IO = 1,
            Local_CDC8_IO = 2,
            FX_Rack = 3,
            Ext_Analogue_64_48 = 4,
            Ext_Analogue_32_16 = 5,
            Ext_Digital_64_64 = 6,
            Waves_FX = 7,
            Aux_Rack = 8,
            Local_CDC5_IO = 9,
            Ext_Dig_Ana_40_16 = 10
        }
        #endregion

        public enum SorceDeviceRackIndex
        {
            Rack1,
            Rack2
        }
        public enum eDALRIVIK_ConsoleType
        {
            // Licensed types take their eCDC_ConsoleType values (DALRIVIK_Consoletype is that type
            // cast), so the others start past them and a type with no name here reads as none.
            empora_pod = 13,
            EIW,
            DALRIVIK5,
            Surface,
            Tablet,
            Icon,
            FaderLess,
            Matrix,
            D,
            Mixsurface_1218_R,
            DALRIVIK_five = (int)eCDC_ConsoleType.Console_Type_CDC5,
            DALRIVIK_six = (int)eCDC_ConsoleType.Console_Type_CDC6,
            DALRIVIK_sixs = (int)eCDC_ConsoleType.Console_Type_CDC6s,
            DALRIVIK_seven = (int)eCDC_ConsoleType.Console_Type_CDC7,
            DALRIVIK_sevens = (int)eCDC_ConsoleType.Console_Type_CDC7s,
            DALRIVIK_eight = (int)eCDC_ConsoleType.Console_Type_CDC8,
            Alice_Cabernet_72 = 23,
            Alice_Merlot_72,
            Alice_72_Conca_FirstGen,
            AliceFontana,
            Tango,
            FareastSplit,
            FOH_PM10,
            DALRIVIK_MD4,
            Five,
            Six,
            SixS,
            Seven,
            SevenS,
            Eight,
            MainNarrowConsole,
            C_Type_5,
            CT1,
            Wix48,
            DALRIVIK_NEWAGE,
            Kiosk,
            EcoEngine5,
            INDEPENDENT_20IN,
            eDALRIVIK_T2v3P,
            CT_DA21,
            CONSOLE_SURFACEDUO,
            Core_250Surface,
            DP48,
            CS_PreMaster,
            Mixing,
            HiQ
        }
        public enum eGroupWindow
        {
            Empty_Group
        }
    };

    #region AutoStateVars Class
    /// <summary>
    /// An auto state variable object 
    /// </summary>
    public class AutoStateVars
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public AutoStateVars()
        {
            // SvReplayMask is not set here, so it keeps the enum default of 0 rather than Reset.
            Parent = null;
            SaveInCueFile = true;
        }

        /// <summary>
        /// Constructor accepting a BaseObject as a parameter
        /// </summary>
        /// <param name="p">Reference to a BaseObject</param>
        public AutoStateVars(BaseObject p)
        {
            Parent = p;
            // Reset (1) marks the variable as replaying under the Reset rule in NotifySubscriber.
            SvReplayMask = eAutomationReplaytypes.Reset;
            SaveInCueFile = true;
        }

        /// <summary>
        /// Constructor accepting a string as a parameter, being an XML tag
        /// </summary>
        /// <param name="s">Reference to a string</param>
        public AutoStateVars(string s)
        {
            XmlTag = s;
            SvReplayMask = eAutomationReplaytypes.Reset;
            SaveInCueFile = true;
        }

        /// <summary>
        /// Constructor accepting a string as a parameter, being an XML tag, and a string containing the
        /// channel's name
        /// </summary>
        /// <param name="s">Reference to a string</param>
        /// <param name="c">Reference to a string</param>
        public AutoStateVars(string s, ref string c)
        {
            XmlTag = s;
            ChannelName = c;
            SvReplayMask = eAutomationReplaytypes.Reset;
            SaveInCueFile = true;
        }



        #endregion
        #region Public Interface
        /// <summary>
        /// Every value is a distinct power of two, so masks are combined with bitwise OR and tested
        /// with AND. Example: InputFaders | InputEQ = 8 | 32 = 40. A new flag must take the next
        /// free bit, 33554432.
        /// </summary>
        public enum eAutomationReplaytypes : ulong
        {
            Reset = 1,
            Configuration = 2,
            Snapshot = 4,
            InputFaders = 8,
            InputMuteButtons = 16,
            InputEQ = 32,
            InputGains = 64,
            InputDynamicResponse = 128,
            Phantom = 256,
            InputSends = 512,
            Inserts = 1024,
            ABToggle = 2048,
            OutputFaders = 4096,
            OutputMuteButtons = 8192,
            OutputEQ = 16384,
            OutputGains = 32768,
            OutputDynamicResponse = 65536,
            OutputSends = 131072,
            InputFadersXfade = 262144,
            OutputFadersXfade = 524288,
            InputChannelNames = 1048576,
            OutputChanNames = 2097152,
            InputBussAssignments = 4194304,
            DelayGroups = 8388608,
            InputAssignments = 16777216,
            CentreSurfacePersistent,
            TRIGGER_SCENE_RECALL,
            TRIGGER_GUI_CHANGE,
            TRIGGER_LIVE,
            RecallTypeNotRecallable,
            NotReplayable,
            PrestoreCues,
            State,
            PhantomPower,
            IoRacks,
            A1_Fader,
            A2_Mute,
            None,
            Block,
            MixerContexts,
            BaseData,
            USER_CUE,
            Momentary,
            eVolumeEnable,
            eVolumeDynChain,
            ButtonsGroup5,
            RESPOND,
            specialCopyCue,
            gainTrimOpDelay,
            activeCopyCue,
            ReplayPan,
            ReplaySurround,
            RecallWithCue,
            AutomationReplayBive,
            AUDIO_PHANTOM_POWERON,
            AUDIO_MICINPUT_GAINSEND,
            LocalCue,
            normalReplayable,
            busNAme,
            busMatrix,
            REPLAY_TYPE_INSTANT,
            Console,
            CueReplay,
            Global,
            SnapshotReplay_On,
            Mic_Line_Replay_On,
            SelectedChannels,
            Input_GainTopBar,
            OverRideSingle,
            Min,
            SNAPSHOT_FUNC,
            ALL_FUNC,
            Crosfade,
            brdc,
            opDyn,
            deltaEngineSetups,
            T_SV_autoreplay,
            SV_REPLAY_AUDIO_ROUTING_PARAM,
            SV_REPLAY_OUTPUT_LEVEL,
            SV_REPLAY_AUDIO_PARAM,
            FADER,
            MUTE,
            ReplayAlways
            //!< Reset - no replay
            //!< InputFaders - replay input faders
            //!< InputMuteButtons - replay input mute manual (last changeable) buttons
            //!< InputGains - replay gain settings
            //!< InputDynamicResponse - replay dynamic response settings
            //!< Phantom - replay phantom settings
            //!< InputSends - replay input sends
            //!< Inserts - replay input inserts
            //!< ABToggle - replay AB toggle
            //!< OutputFaders  - replay output faders
            //!< OutputMuteButtons  - replay output mute manual (last changeable) buttons
            //!< OutputGains - replay gain settings
            //!< OutputDynamicResponse - replay dynamic response settings
            //!< InputFadersXfade - replay input fader X-Fade
            //!< OutputFadersXfade - replay output fader X-Fade
            //!< InputChannelNames - replay input channel names
            //!< OutputChanNames - replay output channel names
            //!< InputBussAssignments - replay input buss assignments
            //!< DelayGroups - replay delay groups
            //!< InputAssignments - replay input assingments
            //!< InputEQ - replay input EQ
            //!< OutputEQ - replay output EQ
        };
        #endregion

        #region Attributes

        /// <summary>
        /// Bit value 1, the same as eAutomationReplaytypes.Reset.
        /// </summary>
        private const ulong _Base = 1;
        /// <summary>
        /// Subscriber list iterator.
        /// This is a LinkedList of Subscribers
        /// </summary>
        public LinkedList<Subscriber> SubscriberList = new LinkedList<Subscriber>();

        /// <summary>
        /// A <b>LinkedList</b> of <c>Subscriber</c> records that are temporarily disbled.
        /// </summary>
        private readonly LinkedList<Subscriber> DisableSubscriberList = new LinkedList<Subscriber>();

        #endregion
        #region Properties

        /// <summary>
        /// Channel name property
        /// </summary>
        public string ChannelName { get; set; }

        /// <summary>
        /// Parent property.
        /// This is a reference to a BaseObject
        /// </summary>
        public BaseObject Parent { get; set; }

        /// <summary>
        /// Mask property
        /// </summary>
        public eAutomationReplaytypes SvReplayMask { get; set; }

        /// <summary>
        /// Save flag property to indicate whether the element would need to be saved in a cue file
        /// </summary>
        public bool SaveInCueFile { get; set; }

        /// <summary>
        /// Property to hold the XML tag string
        /// </summary>
        public string XmlTag { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Virtual method to represent the interface to the NotifySubscriber function
        /// </summary>
        /// <param name="OnChange">Flag to indicate that a notification needs to be sent</param>
        /// <param name="ReplayMask">Mask to determine how the virtual channel should be replayed</param>
        /// <param name="automationFlag">Flag to indicate if the notification is a result of automation</param>
        public virtual void NotifySubscriber(bool OnChange = true, ulong ReplayMask = 0, bool automationFlag = true)
        {
        }

        /// <summary>
        /// Method to subscribe to automation changes
        /// </summary>
        /// <param name="subscriberSvID">Server variable Id of the requestor</param>
        /// <param name="subscriberHandle">Handle of the requestor</param>
        /// <param name="subscriberServerID">Server Id of the requestor</param>
        public void SubscribeTo(UInt16 subscriberSvID, UInt16 subscriberHandle, Messages.Message.eServerIDs subscriberServerID = Messages.Message.eServerIDs.AudioServeID)
        {
            // Duplicates are not checked, so subscribing twice with the same ids adds two entries,
            // and each gets its own message.
            Subscriber SubscriberToAdd = new Subscriber(subscriberSvID, subscriberHandle, subscriberServerID);
            SubscriberList.AddLast(SubscriberToAdd);
        }

        /// <summary>
        /// Method to disable subscription to automation changes
        /// </summary>
        /// <param name="subscriberSvID">Server variable Id of the requestor</param>
        /// <param name="subscriberHandle">Handle of the requestor</param>
        /// <param name="subscriberServerID">Server Id of the requestor</param>
        public void DisableSubscribe(UInt16 subscriberSvID, UInt16 subscriberHandle, Messages.Message.eServerIDs subscriberServerID)
        {
            // Only the first matching entry moves, and the break ends the loop straight after
            // Remove, so the enumerator is never advanced over the changed list. A fresh
            // Subscriber with the same three ids is stored in the disabled list. With no match
            // nothing changes.
            foreach (Subscriber subscribe in SubscriberList)
            {
                if (subscriberSvID == subscribe.SubscriberSvID && subscriberHandle == subscribe.SubscriberHandle
                    && subscriberServerID == subscribe.SubscriberServerID)
                {
                    SubscriberList.Remove(subscribe);
                    Subscriber SubscriberToAdd = new Subscriber(subscriberSvID, subscriberHandle, subscriberServerID);
                    DisableSubscriberList.AddLast(SubscriberToAdd);
                    break;
                }
            }
        }

        /// <summary>
        /// Method to enable subscription to automation changes
        /// </summary>
        /// <param name="subscriberSvID">Server variable Id of the requestor</param>
        /// <param name="subscriberHandle">Handle of the requestor</param>
        /// <param name="subscriberServerID">Server Id of the requestor</param>
        public void EnableSubscribe(UInt16 subscriberSvID, UInt16 subscriberHandle, Messages.Message.eServerIDs subscriberServerID)
        {
            // This is the reverse of DisableSubscribe. The first match moves back to the end of
            // SubscriberList, so notification order can differ from the original subscription
            // order.
            foreach (Subscriber subscribe in DisableSubscriberList)
            {
                if (subscriberSvID == subscribe.SubscriberSvID && subscriberHandle == subscribe.SubscriberHandle
                    && subscriberServerID == subscribe.SubscriberServerID)
                {
                    DisableSubscriberList.Remove(subscribe);
                    Subscriber SubscriberToAdd = new Subscriber(subscriberSvID, subscriberHandle, subscriberServerID);
                    SubscriberList.AddLast(SubscriberToAdd);
                    break;
                }
            }
        }

        /// <summary>
        /// Method to disable subscription to automation changes
        /// </summary>
        /// <param name="subscriberSvID">Server variable Id of the requestor</param>
        /// <param name="subscriberHandle">Handle of the requestor</param>
        /// <param name="subscriberServerID">Server Id of the requestor</param>
        public bool UnSubscribe(UInt16 subscriberSvID,
            UInt16 subscriberHandle, Messages.Message.eServerIDs subscriberServerID)
        {
            // Only the first match is removed, and the method returns at once, so enumeration
            // never continues after the list changes. Entries in the disabled list are not
            // searched, so a disabled subscriber returns false here.
            foreach (Subscriber subscribe in SubscriberList)
            {
                if (subscriberSvID == subscribe.SubscriberSvID && subscriberHandle == subscribe.SubscriberHandle
                    && subscriberServerID == subscribe.SubscriberServerID)
                {
                    SubscriberList.Remove(subscribe);
                    return true;
                }
            }
            return false;
        }

        #endregion
    }

    #endregion

    #region AutoStateVarsBlock Class
    /// <summary>
    /// An auto state variable block object derived from AutoStateVars.
    /// </summary>
    public class AutoStateVarsBlock : AutoStateVars
    {
        #region Constructors
        /// <summary>
        /// Constructor 
        /// </summary>
        public AutoStateVarsBlock()
        {
            // One-byte arrays are allocated so the properties are never null after this
            // constructor. Callers replace them with arrays of the real size.
            Data = new byte[1];
            DataFromAudio = new byte[1];
            DataToAudio = new byte[1];
        }

        /// <summary>
        /// Constructor accepting a BaseObject as a parameter
        /// </summary>
        /// <param name="p">Reference to a BaseObject</param>
        public AutoStateVarsBlock(BaseObject p)
            : base(p)
        {
            Data = new byte[1];
            DataFromAudio = new byte[1];
            DataToAudio = new byte[1];
        }

        /// <summary>
        /// Constructor accepting a string as a parameter, being an XML tag
        /// </summary>
        /// <param name="s">Reference to a string</param>
        public AutoStateVarsBlock(string s, ref string ChName)
            : base(s, ref ChName)
        {
            Data = new byte[1];
            DataFromAudio = new byte[1];
            DataToAudio = new byte[1];
        }

        /// <summary>
        /// Only XmlTag and the mask are set here. Data, DataFromAudio and DataToAudio stay null,
        /// unlike in the other constructors, which allocate one-byte arrays.
        /// </summary>
        public AutoStateVarsBlock(string s) : base(s) { }

        #endregion
        #region Properties

        /// <summary>
        /// Data property
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// DataFromAudio property
        /// </summary>
        public byte[] DataFromAudio { get; set; }

        /// <summary>
        /// DataToAudio property
        /// </summary>
        public byte[] DataToAudio { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Notify method
        /// </summary>
        /// <param name="OnChange">Flag to indicate that a notification needs to be sent</param>
        /// <param name="ReplayMask">Mask to determine how the virtual channel should be replayed</param>
        /// <param name="automationFlag">Flag to indicate if the notification is a result of automation</param>
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1,
            bool automationFlag = true)
        {
            // Subscribers are sent the value when SvReplayMask is exactly Reset, or when it shares
            // no bit with ReplayMask. Example: SvReplayMask = InputFaders | InputMuteButtons (8 |
            // 16 = 24). A replay with ReplayMask 8 gives 24 & 8 = 8, so nothing is sent. A replay
            // with ReplayMask 32 (InputEQ) gives 0, so every subscriber is sent the value.
            if (SvReplayMask == eAutomationReplaytypes.Reset ||
                ((ulong)(SvReplayMask & (eAutomationReplaytypes)ReplayMask)) == 0)
            {
                // One message is built per subscriber, so each destination gets its own handle and
                // SvParamID. An empty SubscriberList sends nothing.
                foreach (Subscriber s in SubscriberList)
                {
                    // Parent and Parent.Parent must be set before any subscriber exists. The
                    // default constructor leaves Parent null, and reading Parent.Handle would then
                    // throw NullReferenceException.
                    Messages.DataMsg msg = new Messages.DataMsg
                    {
                        AutomationFlag = automationFlag,
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataBlock = DataToAudio
                    };

                    Parent.Parent.DmSendMessage(msg);
                }
            }
        }

        #endregion
    }

    #endregion

    #region AutoStateVarsByte Class
    /// <summary>
    /// An auto state variable byte object derived from AutoStateVars.
    /// </summary>
    public class AutoStateVarsByte : AutoStateVars
    {
        #region Constructors
        /// <summary>
        /// Constructor accepting no parameters, and sets references to zero.
        /// </summary>
        public AutoStateVarsByte()
        {
            DataFromAudio = 0;
            DataToAudio = 0;
        }

        /// <summary>
        /// Constructor accepting a BaseObject as a parameter
        /// </summary>
        /// <param name="p">Reference to a BaseObject</param>
        public AutoStateVarsByte(BaseObject p)
            : base(p)
        {
        }

        /// <summary>
        /// Constructor accepting a string as a parameter, being an XML tag
        /// </summary>
        /// <param name="s">Reference to a string</param>
        public AutoStateVarsByte(string s)
            : base(s)
        {
        }

        /// <summary>
        /// Constructor accepting a string as a parameters, being an xml tag and a string containing the channel name
        /// </summary>
        /// <param name="s">Reference to a string</param>
        /// <param name="ChName">Reference to a string containing the channel name</param>
        public AutoStateVarsByte(string s, ref string ChName)
            : base(s, ref ChName)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// DataFromAudio property
        /// </summary>
        public byte DataFromAudio { get; set; }

        /// <summary>
        /// DataToAudio property
        /// </summary>
        public byte DataToAudio { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Notify method, overrides <see cref="NotifySubscriber"/> from AutoStateVars super class.
        /// </summary>
        /// <param name="OnChange">Flag to indicate that a notification needs to be sent</param>
        /// <param name="ReplayMask">Mask to determine how the virtual channel should be replayed</param>
        /// <param name="automationFlag">Flag to indicate if the notification is a result of automation</param>
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1,
            bool automationFlag = true)
        {
            // This test is the same rule as in the other NotifySubscriber overrides, written
            // without the enum cast. The default ReplayMask of 1 equals the Reset bit, so a call
            // with no mask is sent whenever SvReplayMask lacks bit 1.
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    Messages.DataMsg msg = new Messages.DataMsg
                    {
                        AutomationFlag = automationFlag,
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataBlock = new[] { DataToAudio }
                    };

                    Parent.Parent.DmSendMessage(msg);
                }
            }
        }

        #endregion
    }

    #endregion

    #region AutoStateVarsDegree Class
    /// <summary>
    /// An auto state variable degree object derived from AutoStateVars.
    /// </summary>
    public class AutoStateVarsDegree : AutoStateVars
    {
        #region Constructors

        /// <summary>
        /// Constructor accepting no parameters, and setting references to zero.
        /// </summary>
        public AutoStateVarsDegree()
        {
            DataFromAudio = 0.0f;
            DataToAudio = 0.0f;
        }

        /// <summary>
        /// Constructor accepting a BaseObject as a parameter
        /// </summary>
        /// <param name="p">Reference to a BaseObject</param>
        public AutoStateVarsDegree(BaseObject p)
            : base(p)
        {
        }

        /// <summary>
        /// Constructor accepting a string as a parameter, being an XML tag
        /// </summary>
        /// <param name="s">Reference to a string</param>
        public AutoStateVarsDegree(string s)
            : base(s)
        {
        }

        /// <summary>
        /// Constructor accepting a string as a parameters, being an xml tag 
        /// and a string containing the channel name
        /// </summary>
        /// <param name="s">Reference to a string</param>
        /// <param name="ChName">Reference to a string containing the channel name</param>
        public AutoStateVarsDegree(string s, ref string ChName)
            : base(s, ref ChName)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// DataFromAudio property
        /// </summary>
        public float DataFromAudio { get; set; }

        /// <summary>
        /// DataToAudio property
        /// </summary>
        public float DataToAudio { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Notify method, overrides NotifySubscriber from AutoStateVars super class.
        /// </summary>
        /// <param name="OnChange">Flag to indicate that a notification needs to be sent</param>
        /// <param name="ReplayMask">Mask to determine how the virtual channel should be replayed</param>
        /// <param name="automationFlag">Flag to indicate if the notification is a result of automation</param>
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1,
            bool automationFlag = true)
        {
            // Sending follows the same Reset-or-no-shared-bit rule as the block and byte variants.
            if (SvReplayMask == eAutomationReplaytypes.Reset ||
                ((ulong)(SvReplayMask & (eAutomationReplaytypes)ReplayMask)) == 0)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    Messages.DataMsg msg = new Messages.DataMsg
                    {
                        AutomationFlag = automationFlag,
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                    };

                    // The float is sent through DataFloat rather than DataBlock.
                    msg.DataFloat = DataToAudio;
                    Parent.Parent.DmSendMessage(msg);
                }
            }
        }

        #endregion
    }

    #endregion

    #region AutoStateVarsFloat Class
    /// <summary>
    /// An auto state variable for float object derived from AutoStateVars.
    /// </summary> 
    public class AutoStateVarsFloat : AutoStateVars
    {
        #region Constructors
        /// <summary>
        /// Constructor accepting no parameters, and sets references to zero.
        /// </summary>
        public AutoStateVarsFloat()
        {
            DataFromAudio = 0;
            DataToAudio = 0;
        }

        /// <summary>
        /// Constructor accepting a BaseObject as a parameter
        /// </summary>
        /// <param name="p">Reference to a BaseObject</param>
        public AutoStateVarsFloat(BaseObject p)
            : base(p)
        {
        }

        /// <summary>
        /// Constructor accepting a string as a parameter, being an XML tag
        /// </summary>
        /// <param name="s">Reference to a string</param>
        public AutoStateVarsFloat(string s)
        {
            // This constructor chains to the default base constructor, not base(s). Parent is
            // therefore null, and SvReplayMask keeps its default value 0 instead of Reset. With a
            // mask of 0 the shared-bit test is always 0, so every replay mask passes.
            XmlTag = s;
        }

        /// <summary>
        /// Constructor accepting a string as a parameters, being an xml tag and a string containing the
        /// channel name
        /// </summary>
        /// <param name="s">Reference to a string</param>
        /// <param name="ChName">Reference to a string containing the channel name</param>
        public AutoStateVarsFloat(string s, ref string ChName)
            : base(s, ref ChName)
        {
        }

        #endregion
        #region Properties
        /// <summary>
        /// DataFromAudio property
        /// </summary>
        public float DataFromAudio { get; set; }

        /// <summary>
        /// DataToAudio property
        /// </summary>
        public float DataToAudio { get; set; }

        #endregion
        #region Methods
        /// <summary>
        /// Notify method, overrides NotifySubscriber from AutoStateVars super class.
        /// </summary>
        /// <param name="OnChange">Flag to indicate that a notification needs to be sent</param>
        /// <param name="ReplayMask">Mask to determine how the virtual channel should be replayed</param>
        /// <param name="automationFlag">Flag to indicate if the notification is a result of automation</param>
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1,
            bool automationFlag = true)
        {
            // Sending follows the same Reset-or-no-shared-bit rule as the other variants.
            if (SvReplayMask == eAutomationReplaytypes.Reset ||
                ((ulong)(SvReplayMask & (eAutomationReplaytypes)ReplayMask)) == 0)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    Messages.DataMsg msg = new Messages.DataMsg
                    {
                        AutomationFlag = automationFlag,
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                    };

                    // Sending a float goes through DataFloat, the same as in AutoStateVarsDegree.
                    msg.DataFloat = DataToAudio;
                    Parent.Parent.DmSendMessage(msg);
                }
            }
        }

        #endregion
    }

    #endregion

    #region AutoStateVarsFreq Class
    /// <summary>
    /// An auto state variable frequency object derived from AutoStateVars.
    /// </summary>
    public class AutoStateVarsFreq : AutoStateVars
    {
        #region Constructors

        /// <summary>
        /// Constructor accepting no parameters, and sets references to zero.
        /// </summary>
        public AutoStateVarsFreq()
        {
            DataFromAudio = 0;
            DataToAudio = 0;
        }

        /// <summary>
        /// Constructor accepting a BaseObject as a parameter
        /// </summary>
        /// <param name="p">Reference to a BaseObject</param>
        public AutoStateVarsFreq(BaseObject p)
            : base(p)
        {
        }

        /// <summary>
        /// Constructor accepting a string as a parameters, being an XML tag
        /// </summary>
        /// <param name="s">Reference to a string</param>
        public AutoStateVarsFreq(string s)
        {
            // This constructor chains to the default base constructor. SvReplayMask stays 0, so
            // every replay mask passes the notify test, and Parent stays null until it is
            // assigned.
            XmlTag = s;
        }
        /// <summary>
        /// Constructor accepting a string as a parameters, being an xml tag and a string containing the
        /// channel name
        /// </summary>
        /// <param name="s">Reference to a string</param>
        /// <param name="ChName">Reference to a string containing the channel name</param>
        public AutoStateVarsFreq(string s, ref string ChName)
            : base(s, ref ChName)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// DataFromAudio property
        /// </summary>
        public float DataFromAudio { get; set; }

        /// <summary>
        /// DataToAudio property
        /// </summary>
        public float DataToAudio { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Notify method, overrides NotifySubscriber from AutoStateVars super class.
        /// </summary>
        /// <param name="OnChange">Flag to indicate that a notification needs to be sent</param>
        /// <param name="ReplayMask">Mask to determine how the virtual channel should be replayed</param>
        /// <param name="automationFlag">Flag to indicate if the notification is a result of automation</param>
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1,
            bool automationFlag = true)
        {
            // Sending follows the same Reset-or-no-shared-bit rule as the other variants.
            if (SvReplayMask == eAutomationReplaytypes.Reset ||
                ((ulong)(SvReplayMask & (eAutomationReplaytypes)ReplayMask)) == 0)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    Messages.DataMsg msg = new Messages.DataMsg
                    {
                        AutomationFlag = automationFlag,
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                    };

                    msg.DataFloat = DataToAudio;
                    Parent.Parent.DmSendMessage(msg);
                }
            }
        }

        #endregion
    }

    #endregion
}
