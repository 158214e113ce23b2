/*
 * Parses one framed message from a USB-attached control-surface board and turns its payload into
 * hardware events on a DeviceManager. The constructor splits the raw bytes into a header
 * character, a payload copied into data, and any trailing bytes kept for SplitMessage. Decode then
 * picks one routine per message kind from the header. Those routines walk the payload in
 * fixed-size records, look up each control number in a static table chosen by the board name, and
 * pass the value bytes with the mapped event id to DeviceManager.HardwareEventFunction. bytecount
 * is shared working state: each routine strips the two frame bytes from it and then counts it down
 * record by record.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using Galritra.Objects;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Microsoft.Win32;

namespace Galritra
{
    /// <summary>
    /// Each instance holds exactly one frame. The static tables, FpgaProgramReady and
    /// FaderCalibrationArray are shared by every instance, so whatever one board's message writes
    /// there is seen by the decoders of all boards.
    /// </summary>
    class UsbMessageDecode : IDisposable
    {
        /// <summary>
        /// Set by the constructor. It is true when the frame was null, shorter than two bytes, had
        /// a zero header or length byte, or when its payload or trailing bytes could not be copied.
        /// It is false once both copies succeed. Decode reads data and bytecount without checking
        /// this flag, so Decode is meaningful only on an instance where it is false.
        /// </summary>
        public bool MessageError;
        /// <summary>
        /// After construction this equals the frame's length byte: the constructor stores the
        /// payload length, copies the payload, then adds the two frame bytes back. Each decode
        /// routine subtracts two to get the payload length and then counts it down as it consumes
        /// records. A second Decode on the same instance therefore does not see the original
        /// length. Being a byte, subtracting past zero wraps to a large value.
        /// </summary>
        private byte bytecount;
        /// <summary>
        /// Payload only: message[2] onward for the stated length, without the header and length
        /// bytes. Index 0 is the first payload byte in every decode routine.
        /// </summary>
        private byte[] data;
        /// <summary>
        /// First byte of the frame. Decode switches on it as an ASCII character ('b', 'c', 'd',
        /// 'e', 'f', 'p', 't', 'v', 'x').
        /// </summary>
        private byte header;
        /// <summary>
        /// The UsbComms passed to the constructor. It is stored before any validation, and Dispose
        /// disposes it.
        /// </summary>
        private UsbComms m_UsbComms = null;
        /// <summary>
        /// Bytes that follow this frame in the same buffer, beginning at the next frame's header
        /// byte. It stays null when the frame filled the buffer, when the next byte was zero, or
        /// when the frame length was 63 or more.
        /// </summary>
        private byte[] ReturnData;
        /// <summary>
        /// Layout selector for 'd' debug messages. Its numeric value is the first payload byte, so
        /// member order must match what the board sends: STRING_ONLY is 0 and STRING_BUF is 7.
        /// </summary>
        private enum UsbDebugFormat
        {
            STRING_ONLY,
            VAL_ONLY,
            STRING_VAL,
            VAL_STRING,
            STRING_BIN,
            STRING_BIN16,
            STRING_BIN8,
            /// <summary>
            /// Value 7. Any byte above this still converts to the enum and reaches the default
            /// branch of the 'd' routine.
            /// </summary>
            STRING_BUF,
        };

        /// <summary>
        /// Public view of bytecount. Writing it changes how far the decode routines read, since
        /// they derive the payload length from it by subtracting two.
        /// </summary>
        public byte Bytecount
        {
            get { return this.bytecount; }
            set { this.bytecount = value; }
        }
        /// <summary>
        /// Replaces the buffer the decode routines index. The routines bound their reads by both
        /// data.Length and bytecount, so a replacement should match Bytecount minus two.
        /// </summary>
        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }
        /// <summary>
        /// Writing this changes which routine Decode dispatches to.
        /// </summary>
        public byte Header
        {
            get { return this.header; }
            set { this.header = value; }
        }

        //CDC5UserDefinedButtonsLeftSurface
        public static BaseObject.HardwareEventIds[] UserDefButtonArray = new BaseObject.HardwareEventIds[]
                                                                                   {
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton1,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton2,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton3,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton4,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton5,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton6,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton7,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton8,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton9,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton10,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButtonCTalk,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButtonInPhaseOff,
                                                                                       BaseObject.HardwareEventIds.Encoder_Talkback_Externalgain, //510
                                                                                       BaseObject.HardwareEventIds.UnMapped,
                                                                                       BaseObject.HardwareEventIds.UnMapped,
                                                                                       BaseObject.HardwareEventIds.UnMapped,
                                                                                       BaseObject.HardwareEventIds.Encoder_AUDIO_Level, //625
                                                                                       BaseObject.HardwareEventIds.Encoder_CUE_1_Level, //503
                                                                                       BaseObject.HardwareEventIds.Encoder_Monitor_Mix_Level, //504
                                                                                       BaseObject.HardwareEventIds.Encoder_Monitor_Pan_Level, //505
                                                                                       BaseObject.HardwareEventIds.Encoder_Monitor_MonitorLevel_Level, //521
                                                                                       BaseObject.HardwareEventIds.Encoder_TB_Sidetone_Cough_Level, //603
                                                                                       BaseObject.HardwareEventIds.Button_Left_Hold, //467
                                                                                       BaseObject.HardwareEventIds.DUReductionButton, //470
                                                                                       BaseObject.HardwareEventIds.RemoveExternalSourcesButton, //471
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton11,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton12,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton13,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton14,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton15,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton16,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton17,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton18,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton19,
                                                                                       BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton20,
                                                                                       BaseObject.HardwareEventIds.Button_Fader_Info ,
                                                                                       BaseObject.HardwareEventIds.Button_MonitorMixer_Layer,
                                                                                       BaseObject.HardwareEventIds.Button_SpkB,
                                                                                       BaseObject.HardwareEventIds.UnMapped,
                                                                                       BaseObject.HardwareEventIds.UnMapped,
                                                                                       BaseObject.HardwareEventIds.UnMapped,
                                                                                       BaseObject.HardwareEventIds.Button_APFL_Right, //472
                                                                                       BaseObject.HardwareEventIds.Button_Right_Del, //475
                                                                                       BaseObject.HardwareEventIds.Button_Right_SAFL, //439
                                                                                       BaseObject.HardwareEventIds.Button_Right_Hold, //440
                                                                                       BaseObject.HardwareEventIds.Button_Right_Link, //441
                                                                                       BaseObject.HardwareEventIds.Button_Right_External_Ff, //442
                                                                                       BaseObject.HardwareEventIds.Button_Right_9_Mappings, //443
                                                                                       BaseObject.HardwareEventIds.Button_Right_10_Mappings, //444
                                                                                       BaseObject.HardwareEventIds.Button_Right_11_Mappings, //445
                                                                                       BaseObject.HardwareEventIds.Button_Right_12_Mappings, //446
                                                                                       BaseObject.HardwareEventIds.Button_Right_13_Mappings, //447
                                                                                       BaseObject.HardwareEventIds.Button_Right_14_Mappings, //448
                                                                                       BaseObject.HardwareEventIds.Button_Right_15_Mappings, //449
                                                                                       BaseObject.HardwareEventIds.Button_Right_16_Mappings, //450
                                                                                       BaseObject.HardwareEventIds.Button_Right_1_Mappings, //451
                                                                                       BaseObject.HardwareEventIds.Button_Right_2_Mappings, //452
                                                                                       BaseObject.HardwareEventIds.Button_Right_3_Mappings, //453
                                                                                       BaseObject.HardwareEventIds.Button_Right_4_Mappings, //454
                                                                                       BaseObject.HardwareEventIds.Button_APFL, //474
                                                                                       BaseObject.HardwareEventIds.Button_Right_Ins, //473
                                                                                       BaseObject.HardwareEventIds.Button_Right_Bank_Down, //469
                                                                                       BaseObject.HardwareEventIds.Button_Right_Bank_Up, //468
                                                                                       BaseObject.HardwareEventIds.Button_Dest_1, //29
                                                                                       BaseObject.HardwareEventIds.Button_Dest_2, //30
                                                                                       BaseObject.HardwareEventIds.Button_Dest_3, //31
                                                                                       BaseObject.HardwareEventIds.Button_Dest_4, //32
                                                                                       BaseObject.HardwareEventIds.Button_Dest_5, //33
                                                                                       BaseObject.HardwareEventIds.Button_Dest_6, //34
                                                                                       BaseObject.HardwareEventIds.Button_Dest_7, //35
                                                                                       BaseObject.HardwareEventIds.Button_Dest_8, //36
                                                                                       BaseObject.HardwareEventIds.Button_Source_8, //37
                                                                                       BaseObject.HardwareEventIds.Button_Source_7, //38
                                                                                       BaseObject.HardwareEventIds.Button_Source_6, //39
                                                                                       BaseObject.HardwareEventIds.Button_Source_5, //40
                                                                                       BaseObject.HardwareEventIds.Button_Source_4, //41
                                                                                       BaseObject.HardwareEventIds.Button_Source_3, //42
                                                                                       BaseObject.HardwareEventIds.Button_Source_2, //43
                                                                                       BaseObject.HardwareEventIds.Button_Source_1, //44
                                                                                       BaseObject.HardwareEventIds.Button_Dest_1_ST, //57
                                                                                       BaseObject.HardwareEventIds.Button_Dest_2_ST, //58
                                                                                       BaseObject.HardwareEventIds.Button_Dest_3_ST, //59
                                                                                       BaseObject.HardwareEventIds.Button_Dest_4_ST, //60
                                                                                       BaseObject.HardwareEventIds.Button_Dest_5_ST, //61
                                                                                       BaseObject.HardwareEventIds.Button_Dest_6_ST, //62
                                                                                       BaseObject.HardwareEventIds.Button_Dest_7_ST, //63
                                                                                       BaseObject.HardwareEventIds.Button_Dest_8_ST, //64
                                                                                       BaseObject.HardwareEventIds.Button_Left_Jump, //65
                                                                                       BaseObject.HardwareEventIds.Button_Left_Reset, //66
                                                                                       BaseObject.HardwareEventIds.Button_Right_Jump, //67
                                                                                       BaseObject.HardwareEventIds.Button_Right_Reset, //68
                                                                                       };

        //CDC5UserDefinedButtonsRightSurface
        public static BaseObject.HardwareEventIds[] UserDefEncoderArray = new BaseObject.HardwareEventIds[]
                                                                          {
                                                                              BaseObject.HardwareEventIds.Encoder_Right_8, //85
                                                                              BaseObject.HardwareEventIds.Encoder_Right_7,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_6,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_5,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_4,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_3,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_2,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_1,//92
                                                                              BaseObject.HardwareEventIds.Encoder_Left_8,//93
                                                                              BaseObject.HardwareEventIds.Encoder_Left_7,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_6,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_5,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_4,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_3,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_2,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_1,//100
                                                                              BaseObject.HardwareEventIds.Encoder_Left_16, //113
                                                                              BaseObject.HardwareEventIds.Encoder_Left_15,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_14,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_13,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_12,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_11,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_10,
                                                                              BaseObject.HardwareEventIds.Encoder_Left_9,//120
                                                                              BaseObject.HardwareEventIds.Encoder_Right_16,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_15,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_14,
                                                                              BaseObject.HardwareEventIds.Encoder_Right_13 //124
                                                                          };
        
        
        /// <summary>
        /// Sixteen calibration slots, one per fader across both fader boards. Left-board records
        /// land in slots 0 to 7 and right-board records in 8 to 15. Master-board records also use 0
        /// to 7, so they share slots with the left board, and whichever record arrives last stays.
        /// A slot remains null until a 'c' message with the 'f' subcommand fills it.
        /// </summary>
        public static UsbComms.FaderCalibrationTable[] FaderCalibrationArray = new UsbComms.FaderCalibrationTable[16];

        /// <summary>
        /// Fader-strip buttons, two per fader in B, A order: index 2k is FaderButtonB of fader k+1
        /// and index 2k+1 is its FaderButtonA. The left fader board indexes the first sixteen
        /// entries directly. The right board adds 16, so its button 0 maps to FaderButtonB_9.
        /// </summary>
        public static BaseObject.HardwareEventIds[] ButtonArray = new BaseObject.HardwareEventIds[]
                                                                  {
                                                                      BaseObject.HardwareEventIds.FaderButtonB_1, //423
                                                                      BaseObject.HardwareEventIds.FaderButtonA_1, //407
                                                                      BaseObject.HardwareEventIds.FaderButtonB_2, //424
                                                                      BaseObject.HardwareEventIds.FaderButtonA_2, //408
                                                                      BaseObject.HardwareEventIds.FaderButtonB_3, //425
                                                                      BaseObject.HardwareEventIds.FaderButtonA_3, //409
                                                                      BaseObject.HardwareEventIds.FaderButtonB_4, //426
                                                                      BaseObject.HardwareEventIds.FaderButtonA_4, //410
                                                                      BaseObject.HardwareEventIds.FaderButtonB_5, //427
                                                                      BaseObject.HardwareEventIds.FaderButtonA_5, //411
                                                                      BaseObject.HardwareEventIds.FaderButtonB_6, //428
                                                                      BaseObject.HardwareEventIds.FaderButtonA_6, //412
                                                                      BaseObject.HardwareEventIds.FaderButtonB_7, //429
                                                                      BaseObject.HardwareEventIds.FaderButtonA_7, //413
                                                                      BaseObject.HardwareEventIds.FaderButtonB_8, //430
                                                                      BaseObject.HardwareEventIds.FaderButtonA_8, //414
                                                                      BaseObject.HardwareEventIds.FaderButtonB_9, //431
                                                                      BaseObject.HardwareEventIds.FaderButtonA_9, //415
                                                                      BaseObject.HardwareEventIds.FaderButtonB_10, //432
                                                                      BaseObject.HardwareEventIds.FaderButtonA_10, //416
                                                                      BaseObject.HardwareEventIds.FaderButtonB_11, //433
                                                                      BaseObject.HardwareEventIds.FaderButtonA_11, //417
                                                                      BaseObject.HardwareEventIds.FaderButtonB_12, //434
                                                                      BaseObject.HardwareEventIds.FaderButtonA_12, //418
                                                                      BaseObject.HardwareEventIds.FaderButtonB_13, //435
                                                                      BaseObject.HardwareEventIds.FaderButtonA_13, //419
                                                                      BaseObject.HardwareEventIds.FaderButtonB_14, //436
                                                                      BaseObject.HardwareEventIds.FaderButtonA_14, //420
                                                                      BaseObject.HardwareEventIds.FaderButtonB_15, //437
                                                                      BaseObject.HardwareEventIds.FaderButtonA_15, //421
                                                                      BaseObject.HardwareEventIds.FaderButtonB_16, //438
                                                                      BaseObject.HardwareEventIds.FaderButtonA_16, //422
                                                                  };

        /// <summary>
        /// Map for the control-surface board in 'b' messages, where the board's control number is
        /// the index. Buttons, encoder ids and encoder push buttons share one numbering here, so
        /// inserting or reordering an entry changes the event raised by every control after it.
        /// </summary>
        public static BaseObject.HardwareEventIds[] CentreButtonArray = new BaseObject.HardwareEventIds[]
                                                                        {
                                                                            BaseObject.HardwareEventIds.Button_TB_Beeps, //793
                                                                            BaseObject.HardwareEventIds.Button_Carts_In  , //792
                                                                            BaseObject.HardwareEventIds.Button_Bar_Tone  , //791
                                                                            BaseObject.HardwareEventIds.Button_ProgramSequence, //790
                                                                            BaseObject.HardwareEventIds.Button_FW_FW_Engage, //789
                                                                            BaseObject.HardwareEventIds.Button_DipCaptureEngage, //788
                                                                            BaseObject.HardwareEventIds.Button_Dip_Beeps , //787
                                                                            BaseObject.HardwareEventIds.Button_0dB , //786
                                                                            BaseObject.HardwareEventIds.Button_4dB , //785
                                                                            BaseObject.HardwareEventIds.Button_3dB , //784
                                                                            BaseObject.HardwareEventIds.Button_6dB , //783
                                                                            BaseObject.HardwareEventIds.Button_PFL , //782
                                                                            BaseObject.HardwareEventIds.Button_DimOnConsole , //797
                                                                            BaseObject.HardwareEventIds.Button_Monitor_1 , //796
                                                                            BaseObject.HardwareEventIds.Button_SideTone , //795
                                                                            BaseObject.HardwareEventIds.Button_Cough, //794
                                                                            BaseObject.HardwareEventIds.Encoder_Talkback_ExternalSquelch,//509
                                                                            BaseObject.HardwareEventIds.Encoder_MainM1_Dim_Level,//508
                                                                            BaseObject.HardwareEventIds.Encoder_Monitor_MonitorLevel_Level, //521
                                                                            BaseObject.HardwareEventIds.Encoder_Monitor_2_Level, //507
                                                                            BaseObject.HardwareEventIds.Encoder_Talkback_Externalgain , //510
                                                                            BaseObject.HardwareEventIds.Encoder_Talkback_IntGainLevele , //506
                                                                            BaseObject.HardwareEventIds.Encoder_Monitor_Cut_Level, //769
                                                                            BaseObject.HardwareEventIds.Encoder_Monitor_1_Level, //502
                                                                            BaseObject.HardwareEventIds.Encoder_Monitor_Pan_Level, //505
                                                                            BaseObject.HardwareEventIds.Encoder_TB_Sidetone_Cough_Level, //603
                                                                            BaseObject.HardwareEventIds.Encoder_Monitor_Mix_Level,//504
                                                                            BaseObject.HardwareEventIds.Encoder_CUE_1_Level ,//503
                                                                            BaseObject.HardwareEventIds.Encoder_AUDIO_Level ,//625
                                                                            BaseObject.HardwareEventIds.Button_Encoder_Monitor_Mix , //598
                                                                            BaseObject.HardwareEventIds.Button_Mon3_9___DIM_Button , //599
                                                                            BaseObject.HardwareEventIds.Button_Encoder_Selective_Listen_Headphone , //600
                                                                            BaseObject.HardwareEventIds.Button_ReducePhones ,//595
                                                                            BaseObject.HardwareEventIds.Button_Monitor_3 ,//596
                                                                            BaseObject.HardwareEventIds.Button_Encoder_Cut //597
                                                                            };
        /// <summary>
        /// Master fader board positions for 'f' messages. Only indices 0 to 3 exist. The 'f'
        /// routine admits fader numbers 0 to 7, so numbers 4 to 7 from the master board raise an
        /// index exception, which that routine logs.
        /// </summary>
        public static BaseObject.HardwareEventIds[] CentreFaderPotArray = new BaseObject.HardwareEventIds[]
                                                                          {
                                                                              BaseObject.HardwareEventIds.Fader_Mon_1,
                                                                              BaseObject.HardwareEventIds.Fader_Mon_2,
                                                                              BaseObject.HardwareEventIds.Fader_MainM_1,
                                                                              BaseObject.HardwareEventIds.Fader_Dim               
                                                                          };
        /// <summary>
        /// Master fader board buttons for 'b' messages, indexed by button number. The user-script
        /// ids are not in sequence: button 0 raises User_Script_4 and button 5 raises
        /// User_Script_1.
        /// </summary>
        public static BaseObject.HardwareEventIds[] CentreFaderButtonArray = new BaseObject.HardwareEventIds[]
                                                                             {
                                                                                 BaseObject.HardwareEventIds.User_Script_4,
                                                                                 BaseObject.HardwareEventIds.User_Script_3,
                                                                                 BaseObject.HardwareEventIds.User_Script_8,
                                                                                 BaseObject.HardwareEventIds.User_Script_7,
                                                                                 BaseObject.HardwareEventIds.User_Script_2,
                                                                                 BaseObject.HardwareEventIds.User_Script_1,
                                                                                 BaseObject.HardwareEventIds.User_Script_6,
                                                                                 BaseObject.HardwareEventIds.User_Script_5,
                                                                                 BaseObject.HardwareEventIds.Button_MasterSeqEmp,
                                                                                 BaseObject.HardwareEventIds.Button_First_source,
                                                                                 BaseObject.HardwareEventIds.Button_FrontHold,
                                                                                 BaseObject.HardwareEventIds.Button_TalkOverv,
                                                                                 BaseObject.HardwareEventIds.Button_TalkOver,
                                                                                 BaseObject.HardwareEventIds.Button_Def_Layout,
                                                                                 BaseObject.HardwareEventIds.Button_TalkOverAll,
                                                                                 BaseObject.HardwareEventIds.PrintScreenButton
                                                                             };
        /// <summary>
        /// Encoder map for 'e' messages from every board except the right user-defined one, indexed
        /// by encoder number. Indices 0 to 7 are Encoder_Left_8 down to Left_1, 8 to 15 are Right_8
        /// down to Right_1, then come Left_16 down to Left_9 and Right_16 down to Right_13.
        /// UserDefEncoderArray holds the same ids with the first two groups of eight swapped.
        /// </summary>
        public static BaseObject.HardwareEventIds[] EncoderArray = new BaseObject.HardwareEventIds[]
                                                                   {
                                                                       BaseObject.HardwareEventIds.Encoder_Left_8,//93
                                                                       BaseObject.HardwareEventIds.Encoder_Left_7,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_6,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_5,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_4,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_3,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_2,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_1,//100
                                                                       BaseObject.HardwareEventIds.Encoder_Right_8, //85
                                                                       BaseObject.HardwareEventIds.Encoder_Right_7,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_6,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_5,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_4,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_3,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_2,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_1,//92
                                                                       BaseObject.HardwareEventIds.Encoder_Left_16, //113
                                                                       BaseObject.HardwareEventIds.Encoder_Left_15,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_14,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_13,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_12,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_11,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_10,
                                                                       BaseObject.HardwareEventIds.Encoder_Left_9,//120
                                                                       BaseObject.HardwareEventIds.Encoder_Right_16,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_15,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_14,
                                                                       BaseObject.HardwareEventIds.Encoder_Right_13,//124
                                                                   };

        /// <summary>
        /// Button map for 'b' messages from the layer board, indexed by button number; index 0 is
        /// DUReductionButton. Several ids here also appear in UserDefButtonArray, so the same event
        /// can be raised from either board.
        /// </summary>
        public static BaseObject.HardwareEventIds[] EncoderButtonArray = new BaseObject.HardwareEventIds[]
                                                                         {
                                                                             BaseObject.HardwareEventIds.DUReductionButton, //470
                                                                             BaseObject.HardwareEventIds.Button_Left_8_Mappings, //455
                                                                             BaseObject.HardwareEventIds.Button_Left_7_Mappings, //456
                                                                             BaseObject.HardwareEventIds.Button_Left_6_Mappings, //457
                                                                             BaseObject.HardwareEventIds.Button_Left_5_Mappings, //458
                                                                             BaseObject.HardwareEventIds.Button_Left_Del , //463
                                                                             BaseObject.HardwareEventIds.Button_Left_Ins, //464
                                                                             BaseObject.HardwareEventIds.Button_Left_Link, //465
                                                                             BaseObject.HardwareEventIds.Button_Left_Hold, //467
                                                                             BaseObject.HardwareEventIds.RemoveExternalSourcesButton, //471
                                                                             BaseObject.HardwareEventIds.Button_APFL, //474
                                                                             BaseObject.HardwareEventIds.Button_Right_Ins, //473
                                                                             BaseObject.HardwareEventIds.Button_Right_4_Mappings, //454
                                                                             BaseObject.HardwareEventIds.Button_Right_3_Mappings, //453
                                                                             BaseObject.HardwareEventIds.Button_Right_2_Mappings, //452
                                                                             BaseObject.HardwareEventIds.Button_Right_1_Mappings, //451
                                                                             BaseObject.HardwareEventIds.Button_Right_16_Mappings, //450
                                                                             BaseObject.HardwareEventIds.Button_Right_15_Mappings, //449
                                                                             BaseObject.HardwareEventIds.Button_Right_14_Mappings, //448
                                                                             BaseObject.HardwareEventIds.Button_Right_13_Mappings, //447
                                                                             BaseObject.HardwareEventIds.Button_Right_Del, //475
                                                                             BaseObject.HardwareEventIds.Button_Right_12_Mappings, //446
                                                                             BaseObject.HardwareEventIds.Button_Right_11_Mappings, //445
                                                                             BaseObject.HardwareEventIds.Button_Right_10_Mappings, //444
                                                                             BaseObject.HardwareEventIds.Button_Right_9_Mappings, //443
                                                                             BaseObject.HardwareEventIds.Button_Right_External_Ff, //442
                                                                             BaseObject.HardwareEventIds.Button_Right_Link, //441
                                                                             BaseObject.HardwareEventIds.Button_Right_Hold,//440
                                                                             BaseObject.HardwareEventIds.Button_Right_SAFL,//439
                                                                             BaseObject.HardwareEventIds.Button_Source_8,//37
                                                                             BaseObject.HardwareEventIds.Button_Source_7, //38
                                                                             BaseObject.HardwareEventIds.Button_Source_6,//39
                                                                             BaseObject.HardwareEventIds.Button_Source_5,//40
                                                                             BaseObject.HardwareEventIds.Button_Source_4, //41
                                                                             BaseObject.HardwareEventIds.Button_Source_3, //42
                                                                             BaseObject.HardwareEventIds.Button_Source_2, //43
                                                                             BaseObject.HardwareEventIds.Button_Source_1,//44
                                                                             BaseObject.HardwareEventIds.Button_Dest_1, //29
                                                                             BaseObject.HardwareEventIds.Button_Dest_2, //30
                                                                             BaseObject.HardwareEventIds.Button_Dest_3, //31
                                                                             BaseObject.HardwareEventIds.Button_Dest_4, //32
                                                                             BaseObject.HardwareEventIds.Button_Dest_5, //33
                                                                             BaseObject.HardwareEventIds.Button_Dest_6, //34
                                                                             BaseObject.HardwareEventIds.Button_Dest_7, //35
                                                                             BaseObject.HardwareEventIds.Button_Dest_8, //36
                                                                             BaseObject.HardwareEventIds.Button_Dest_1_ST,//57
                                                                             BaseObject.HardwareEventIds.Button_Dest_2_ST, //58
                                                                             BaseObject.HardwareEventIds.Button_Dest_3_ST, //59
                                                                             BaseObject.HardwareEventIds.Button_Dest_4_ST, //60
                                                                             BaseObject.HardwareEventIds.Button_Dest_5_ST, //61
                                                                             BaseObject.HardwareEventIds.Button_Dest_6_ST, //62
                                                                             BaseObject.HardwareEventIds.Button_Dest_7_ST,//63
                                                                             BaseObject.HardwareEventIds.Button_Dest_8_ST,//64
                                                                             BaseObject.HardwareEventIds.Button_Left_Jump, //65
                                                                             BaseObject.HardwareEventIds.Button_Left_Reset, //66
                                                                             BaseObject.HardwareEventIds.Button_Right_Jump, //67
                                                                             BaseObject.HardwareEventIds.Button_Right_Reset,//68
                                                                             BaseObject.HardwareEventIds.Button_Left_SAFL,//459
                                                                             BaseObject.HardwareEventIds.Button_Left_Bank_Up,//460
                                                                             BaseObject.HardwareEventIds.Button_Left_Bank_Down,//461
                                                                             BaseObject.HardwareEventIds.Button_Left_Ff,//462
                                                                             BaseObject.HardwareEventIds.Button_Right_Bank_Up,//468
                                                                             BaseObject.HardwareEventIds.Button_Right_Bank_Down,//469
                                                                             BaseObject.HardwareEventIds.Button_APFL_Right,//472
                                                                         };

        /// <summary>
        /// Fader position ids for 'f' messages. The left fader board uses indices 0 to 7 (Fader_1
        /// to Fader_8), and the right board adds 8 to reach Fader_9 to Fader_16.
        /// </summary>
        public static BaseObject.HardwareEventIds[] FaderArray = new BaseObject.HardwareEventIds[]
                                                                 {
                                                                     BaseObject.HardwareEventIds.Fader_1, //375
                                                                     BaseObject.HardwareEventIds.Fader_2, //376
                                                                     BaseObject.HardwareEventIds.Fader_3, //377
                                                                     BaseObject.HardwareEventIds.Fader_4, //378
                                                                     BaseObject.HardwareEventIds.Fader_5, //379
                                                                     BaseObject.HardwareEventIds.Fader_6, //380
                                                                     BaseObject.HardwareEventIds.Fader_7, //381
                                                                     BaseObject.HardwareEventIds.Fader_8, //382
                                                                     BaseObject.HardwareEventIds.Fader_9, //383
                                                                     BaseObject.HardwareEventIds.Fader_10, //384
                                                                     BaseObject.HardwareEventIds.Fader_11, //385
                                                                     BaseObject.HardwareEventIds.Fader_12, //386
                                                                     BaseObject.HardwareEventIds.Fader_13, //387
                                                                     BaseObject.HardwareEventIds.Fader_14, //388
                                                                     BaseObject.HardwareEventIds.Fader_15, //389
                                                                     BaseObject.HardwareEventIds.Fader_16 //390
                                                                 };

        /// <summary>
        /// Touch-sense ids in the same fader order as FaderArray: FaderTouch_1 at index 0 through
        /// FaderTouch_16 at index 15.
        /// </summary>
        public static BaseObject.HardwareEventIds[] TouchArray = new BaseObject.HardwareEventIds[]
                                                                 {
                                                                     BaseObject.HardwareEventIds.FaderTouch_1, //391
                                                                     BaseObject.HardwareEventIds.FaderTouch_2, //392
                                                                     BaseObject.HardwareEventIds.FaderTouch_3, //393
                                                                     BaseObject.HardwareEventIds.FaderTouch_4, //394
                                                                     BaseObject.HardwareEventIds.FaderTouch_5, //395
                                                                     BaseObject.HardwareEventIds.FaderTouch_6, //396
                                                                     BaseObject.HardwareEventIds.FaderTouch_7, //397
                                                                     BaseObject.HardwareEventIds.FaderTouch_8, //398
                                                                     BaseObject.HardwareEventIds.FaderTouch_9, //399
                                                                     BaseObject.HardwareEventIds.FaderTouch_10, //400
                                                                     BaseObject.HardwareEventIds.FaderTouch_11, //401
                                                                     BaseObject.HardwareEventIds.FaderTouch_12, //402
                                                                     BaseObject.HardwareEventIds.FaderTouch_13, //403
                                                                     BaseObject.HardwareEventIds.FaderTouch_14, //404
                                                                     BaseObject.HardwareEventIds.FaderTouch_15, //405
                                                                     BaseObject.HardwareEventIds.FaderTouch_16 //406
                                                                 };

        /// <summary>
        /// Set by 'c' messages with the 'p' subcommand: false when the byte after the subcommand is
        /// zero, true for any other value. Because it is static, it reflects the last such message
        /// from any board.
        /// </summary>
        public static bool FpgaProgramReady = false;

        /// <summary>
        /// Expects the layout [header][length][payload...][next frame...], where length counts the
        /// header and length bytes, so the payload is length minus two. Example: {'f', 5, 3, 0x10,
        /// 0x20, 'b', ...} gives header 'f', data {3, 0x10, 0x20}, Bytecount 5, and ReturnData
        /// starting at the 'b'.
        /// </summary>
        public UsbMessageDecode(Byte[] message, UsbComms UsbComms)
        {
            // Stored before validation, so even a rejected frame still disposes this UsbComms when
            // the decoder is disposed.
            m_UsbComms = UsbComms;
            if (message == null)
            {
                this.MessageError = true;
                return;
            }
            // Both the header and the length byte must exist before either can be read.
            if (message.Length < 2)
            {
                this.MessageError = true;
                return;
            }

            // Both bytes are known to exist here, so this block tests their values.
            if (message.Length>=2)
            {
                // A zero header or zero length byte means there is no frame. Returning here leaves
                // data null.
                if ((message == null) || (message[0] == 0) || (message[1] == 0))
                {
                    this.MessageError = true;
                    return;
                }
            }

            this.header = message[0];
            // Payload length. A length byte of 1 wraps to 255 through the byte cast, and the copy
            // below then fails into the catch whenever the buffer has fewer than 257 bytes.
            this.bytecount = (byte)(message[1] - 0x02);

            
            try
            {
                // Allocates data at the payload size inside the call. If the buffer is shorter
                // than two plus the stated payload, Array.Copy throws ArgumentException and the
                // frame is flagged.
                Array.Copy(message, 2, this.data = new byte[(int)this.bytecount], 0, (int)this.bytecount);
            }
            catch(Exception  ex)
            {
                this.MessageError = true;
                // The exception text is logged under the process name from
                // MelriRa.Properties.ClassSettings, the same log category the decode routines use
                // for their exceptions.
                Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                return;    
            }
            
            // Restores the full frame length, which is also the index of the first byte after this
            // frame. Each decode routine subtracts the two again.
            this.bytecount = (byte)(this.bytecount + 0x02);

            // A trailing frame is looked for only when this frame is shorter than 63 bytes. At 63
            // or above, ReturnData stays null and any bytes after the frame are not kept.
            if (this.bytecount < 63)
            {
                try
                {
                    // A further frame exists only if bytes remain past this one and the next byte
                    // is non-zero, the same rule the constructor applies to a zero header. In the
                    // example above, index 5 holds 'b', so ReturnData gets message[5] through the
                    // end of the buffer.
                    if (this.bytecount < message.Length && message[this.bytecount] != 0)
                    {
                        Array.Copy(message, this.bytecount, this.ReturnData = new byte[message.Length - this.bytecount], 0, message.Length - this.bytecount);
                    }
                }
                catch(Exception ex)
                {
                    this.MessageError = true;
                    Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    return;  
                }
            }
            // Reached only when the payload copy succeeded and the trailing copy either succeeded
            // or was not needed.
            this.MessageError = false;
        }

        /// <summary>
        /// Button events. The payload is a run of two-byte records, control number then state byte,
        /// and each is raised on the DeviceManager through the table that matches BoardName.
        /// Example on the left fader board: payload {3, 1, 7, 0} raises FaderButtonA_2 with 1, then
        /// FaderButtonA_4 with 0. A board name that matches none of the branches consumes the
        /// records without raising anything.
        /// </summary>
        void DecodeExtracted_Msg_b(DeviceManager dm, string BoardName)
        {
            // Back to the payload length, which equals data.Length for a frame built by the
            // constructor.
            this.bytecount = (byte)(this.bytecount - 0x02);

            // An odd payload cannot be split into pairs, so the whole message is logged and
            // dropped rather than decoded in part.
            if (this.bytecount % 2 == 0)
            {
                // count indexes data and advances two per record, while bytecount counts the
                // remaining payload down by two. The loop ends on bytecount, not on count.
                int
                    count = 0;

                // EVENT MESAGE 
                byte
                    []_bytes = new byte[1];

                while (this.bytecount >= 2)
                {
                    try
                    {
                        // Checks that both bytes of the record lie inside data. If they do not, a
                        // type-b error is logged, and the loop still subtracts two, so it still
                        // terminates.
                        if (count < data.Length - 1)
                        {
                            int cntrl = data[count++]; // button number
                            // One reused one-byte buffer carries the state byte for every record
                            // in the message.
                            _bytes[0] = data[count++]; // pressed or released

                            // BoardName is compared by string value against the thread-name
                            // constants in BaseObject. The match selects which table converts the
                            // control number and whether an offset is added.
                            if (BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                            {
                                if (cntrl < ButtonArray.Length)
                                {
                                    Console.WriteLine("Left Fader Board HardwareEventFunction {0}",cntrl);
                                    dm.HardwareEventFunction(_bytes, ButtonArray[cntrl]);
                                }
                                else
                                {
                                    Logger.Write(String.Format("Invalid Button Number {0} {1}",cntrl,BoardName));
                                }
                            }
                            else if (BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                            {
                                // The right fader board also numbers its buttons from 0. Adding 16
                                // moves them to the second half of ButtonArray. Numbers out of
                                // range here are dropped without a log entry.
                                if (cntrl + 16 < ButtonArray.Length)
                                {
                                    Console.WriteLine("Right Fader Board HardwareEventFunction {0}", cntrl);
                                    dm.HardwareEventFunction(_bytes, ButtonArray[cntrl + 16]);
                                }
                            }
                            else if (BoardName == BaseObject.CDC5UserDefinedButtonsLeftSurfaceUsbThreadString) // Left hand User Layer
                            {
                                if (cntrl < UserDefButtonArray.Length)
                                {
                                    Console.WriteLine("Left User Layer Board HardwareEventFunction {0}",cntrl);
                                    dm.HardwareEventFunction(_bytes, UserDefButtonArray[cntrl]);
                                }
                                else
                                {
                                    Logger.Write(String.Format("Invalid Button Number {0} {1}",cntrl,BoardName));
                                }
                            }
                            else if (BoardName == BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString) // right hand User Layer
                            {
                                // The outer check bounds cntrl using BaseObject.MaxUserDefButtons
                                // as the offset. The inner check uses the offset actually applied
                                // to the lookup. A number that fails either check is logged.
                                if (cntrl + BaseObject.MaxUserDefButtons < UserDefButtonArray.Length)
                                {
                                    Console.WriteLine("Right User Layer Board HardwareEventFunction {0}",cntrl);
                                    // The lookup offset is the position of
                                    // Button_StudioMonitorSourceSelectButton11 in
                                    // UserDefButtonArray, which is 25 as the array stands.
                                    // Right-board button 0 therefore raises
                                    // Button_StudioMonitorSourceSelectButton11, and button 3
                                    // raises Button_StudioMonitorSourceSelectButton14. Inserting
                                    // or removing entries before that id shifts every right-board
                                    // mapping.
                                    int ledCount = Array.IndexOf(UserDefButtonArray,BaseObject.HardwareEventIds.Button_StudioMonitorSourceSelectButton11);
                                    if ((cntrl + ledCount)  < UserDefButtonArray.Length)
                                    {
                                        dm.HardwareEventFunction(_bytes, UserDefButtonArray[cntrl + ledCount]);
                                    }
                                    else
                                    {
                                        Logger.Write(String.Format("Invalid Button Number {0} {1}", cntrl, BoardName));
                                    }
                                }
                                else
                                {
                                    Logger.Write(String.Format("Invalid Button Number {0} {1}",cntrl,BoardName));
                                }
                            }
                            else if (BoardName == BaseObject.CDC6424MasterFaderSurfaceUsbThreadString)
                            {
                                // Master board buttons index CentreFaderButtonArray directly, with
                                // no offset.
                                if (cntrl < CentreFaderButtonArray.Length)
                                {
                                    Console.WriteLine("Master Board HardwareEventFunction {0}",cntrl);
                                    dm.HardwareEventFunction(_bytes, CentreFaderButtonArray[cntrl]);
                                }
                                else
                                {
                                    Logger.Write(String.Format("Invalid Button Number {0} {1}",cntrl,BoardName));
                                }
                            }
                            else if (BoardName == BaseObject.CDC6424ControlSurfaceUsbThreadString)
                            {
                                // The control-surface board indexes CentreButtonArray directly, so
                                // one control number space covers its buttons and encoders.
                                if (cntrl < CentreButtonArray.Length)
                                {
                                    dm.HardwareEventFunction(_bytes, CentreButtonArray[cntrl]);
                                    Console.WriteLine("CentralLayer Board HardwareEventFunction {0}",cntrl);
                                }
                                else
                                {
                                    Logger.Write(String.Format("Invalid Button Number {0} {1}",cntrl,BoardName));
                                }
                            }
                            else if (BoardName == BaseObject.CDC6424LayerSurfaceUsbThreadString)
                            {
                                // The layer board indexes EncoderButtonArray directly.
                                if (cntrl < EncoderButtonArray.Length)
                                {
                                    dm.HardwareEventFunction(_bytes, EncoderButtonArray[cntrl]);
                                    Console.WriteLine("Encoder Board HardwareEventFunction {0}",cntrl);
                                }
                                else
                                {
                                    Logger.Write(String.Format("Invalid Button Number {0} {1}",cntrl,BoardName));
                                }
                            }
                        }
                        else
                        {
                            Logger.Write(String.Format("Message Type b Error"));
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one record is logged with a stack dump, and the loop moves
                        // on to the next pair instead of abandoning the message.
                        Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        BaseObject.dumpStack();
                    }

                    this.bytecount = (byte)(this.bytecount - 0x02);
                }
            }
            else
            {
                Logger.Write(String.Format("Message Type b Error odd bytes"));
            }
        }

        /// <summary>
        /// Command replies. The first payload byte is a subcommand character that decides how the
        /// rest is read. 'i' forwards two bytes to DeviceManager.ReceiveUSBMessage, 'p' sets
        /// FpgaProgramReady, 'v' and 'w' log or store board identification, 'f' loads fader
        /// calibration, and 'b' only steps past its bytes. Any other character is ignored.
        /// bytecount is cleared after the switch whatever the subcommand.
        /// </summary>
        void DecodeExtracted_Msg_c(DeviceManager dm, string BoardName)
        {
            // bytecount now holds the payload length including the subcommand byte. Branches
            // subtract what they consume, but the value is reset to zero after the switch anyway.
            this.bytecount = (byte)(this.bytecount - 0x02);
            int
                count = 0;

            // One try covers every subcommand. Where no inner catch exists, as in 'i' and 'p', a
            // payload too short for its reads ends in the outer log and stack dump.
            try
            {
                char
                    ch = (char)data[count++];

            // The switch uses data[0] read as a char. count is already 1, pointing at the first
            // byte after the subcommand.
            switch (ch)
            {
                // Steps over three bytes after the subcommand without reading them. Nothing is
                // raised or stored.
                case 'b': //E1
                    // Fader Calibration Routine
                    count += 3;
                    //count is 4 
                    bytecount = (byte)(bytecount - 3);
                    break;
                // Payload ['i', a, b, x]: a and b go to ReceiveUSBMessage in a fresh two-byte
                // array, and x is stepped over.
                case 'i':// EventNotify + command byte = 2 bytes
                    byte[]
                        headerdata = new byte[2];
                    headerdata[0] = data[count++];
                    headerdata[1] = data[count++];
                    dm.ReceiveUSBMessage(headerdata);
                    count++;
                    bytecount = (byte)(bytecount - 4);
                    break;
                // Reads the single byte right after 'p'. A payload holding only the 'p' makes that
                // read throw into the outer catch, leaving the flag unchanged.
                case 'p':
                    // Indicates the state of the FPGA program for control surface ready
                    if (data[count] == 0)
                    {
                        UsbMessageDecode.FpgaProgramReady = false;
                    }
                    else
                    {
                        UsbMessageDecode.FpgaProgramReady = true;
                    }
                    count++;
                    bytecount--;
                    break;
                // The board text starts at payload index 1, after the subcommand. bytecount is
                // first reduced by one so the length excludes that character. Newlines are turned
                // into spaces so the log entry stays on one line.
                case 'v':
                    // Indicates Board type found
                    // New Hardware Types are 
                    // IO PCB190165 = T2V05  Record = T3V05
                    // Hardware control surface PCB190166 = T2V02
                    bytecount--;
                    string
                        board = Encoding.ASCII.GetString(this.data,1,(int)bytecount);

                    board = board.Replace('\n',' ');
                    Logger.Write("::: USB Board Found ::: [" + board +"]");
                    break;
                // Payload ['w', n, then n bytes read as five-character groups]. Each group is
                // tested against three independent if/else pairs, one per board number 1 to 3, so
                // a single group can act in more than one of them.
                case 'w':
                    // Version Number for CDC5 Boards
                    int
                        numberOfBytes = (int)data[count++]; // how many bytes in the message
                    // Accounts for the count byte. The loop below is driven by numberOfBytes, not
                    // by bytecount.
                    bytecount--;

                    /* Returns
                     * T2V05 = Main I/O Board (FPGA add on) ...........  Main Control Surface Board(101005)
                     * T1V05 = Main I/O Board (no FPGA no add on) ...... Main Control Surface Board(101005)
                     * T0V05 = Main I/O Board (no FPGA with Add on )
                     * T3V05 = Recorder Board (FPGA add on) ............. Recorder Control Surface Board(101002)
                     * T2V02 = Control Surface Board(101005B) FPGA ON
                     * T1V02 = Control Surface Board(101005B) FPGA OFF
                     * T0V02  = Recorder Control Surface Board(101002) FPGA OFF
                     */

                    try
                    {
                        // A ten-slot buffer reused for every group. Only the first five slots are
                        // ever filled, and the Substring below cuts the unused '\0' characters
                        // off.
                        char[]  // T0V05T1V02T2V05 - T3V05T1V02T2V05
                            chrs = new char[10];
                        string
                            s;

                        // Values go under HKEY_CURRENT_USER\CDC_Hardware, opened for writing. The
                        // key is created if it is missing, so the first version reply on a machine
                        // creates it.
                        RegistryKey
                            rk = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true);
                        if (rk == null)
                        {
                            rk = Registry.CurrentUser.CreateSubKey("CDC_Hardware");
                        }
                        // hardware and HW_type carry over between groups. A group containing a T
                        // code sets the board name and part-number prefix, and a later group
                        // containing only the matching V code appends to that text and writes it,
                        // so the order of groups in the reply matters.
                        string 
                            hardware = "";  // Version 05  PCB190165 or Version 02  PCB190166 for I/O boards
                                            // xRecorder Version 05  PCB190165 or Recorder Version 02  PCB190166
                        string
                            HW_type = "";

                        // Each pass consumes five payload bytes, starting at index 2. The loop
                        // ends only when numberOfBytes reaches exactly zero, so it expects a
                        // positive multiple of 5. Any other count keeps reading until an index
                        // past data throws into the catch below.
                        do
                        {
                            chrs[0] = (char)data[count++];
                            chrs[1] = (char)data[count++];
                            chrs[2] = (char)data[count++];  // V
                            chrs[3] = (char)data[count++];
                            chrs[4] = (char)data[count++];
                            s = new string(chrs);
                            s = s.Substring(0,5);

                            // Example: group "T1V02" contains "T1", so HW_type becomes "Local I/O
                            // Board 1". Characters 3 and 4 are "02", so hardware becomes
                            // "PCB190166 ". Nothing is written to the registry at this step.
                            if (s.Contains("T1"))
                            {
                                HW_type = "Local I/O Board 1";
                                // Characters 3 and 4 pick the part number: "05" and "02" each have
                                // one, and anything else gives "Invalid type ". The trailing space
                                // separates it from the "Version " text a later group appends.
                                if (s.Substring(3, 2) == "05")
                                {
                                    hardware = "PCB190165 ";
                                }
                                else if (s.Substring(3, 2) == "02")
                                {
                                    hardware = "PCB190166 ";
                                }
                                else
                                {
                                    hardware = "Invalid type ";
                                }
                            }
                            else if (s.Contains("V1")) // T1V05 - T1V02 - T1V03
                            {                       
                                // Reached only for a group containing "V1" but not "T1". It
                                // appends "Version " and the group's characters at positions 2 and
                                // 3 to the text left by an earlier T1 group, then stores it under
                                // that HW_type, overwriting any existing value. If no T group came
                                // first, HW_type is still empty and the registry key's unnamed
                                // default value is written.
                                hardware += "Version ";
                                hardware += s.Substring(2,2);
                                rk.SetValue(HW_type, hardware);
                            }

                            // Same pattern for board 2, tested on every group independently of the
                            // board 1 pair above.
                            if (s.Contains("T2"))
                            {
                                HW_type = "Local I/O Board 2";
                                if (s.Substring(3, 2) == "05")
                                {
                                    hardware = "PCB190165 ";
                                }
                                else if (s.Substring(3, 2) == "02")
                                {
                                    hardware = "PCB190166 ";
                                }
                                else
                                {
                                    hardware = "Invalid type ";
                                }
                            }
                            else if (s.Contains("V2")) // T2V05 - T2V02 - T2V03
                            {                       
                                hardware += "Version ";
                                hardware += s.Substring(2, 2);
                                rk.SetValue(HW_type, hardware);
                            }
                            // Same pattern for board 3.
                            if (s.Contains("T3"))
                            {
                                // Record Board Hardware under CDC5 Main Panel Board
                                HW_type = "Local I/O Board 3"; ;
                                if (s.Substring(3, 2) == "05")
                                {
                                    hardware = "PCB190165 ";
                                }
                                else if (s.Substring(3, 2) == "02")
                                {
                                    hardware = "PCB190166 ";
                                }
                                else
                                {
                                    hardware = "Invalid type ";
                                }
                            }
                            else if (s.Contains("V3")) // T3V05 - T3V02 - T3V03
                            {                          
                                hardware += "Version ";
                                hardware += s.Substring(2, 2);
                                rk.SetValue(HW_type, hardware);
                            }
                            numberOfBytes = numberOfBytes - 5;
                            // Writes each group to the console with no separator, so the groups
                            // run together on one line.
                            Console.Write("{0}",s);
                        } while (numberOfBytes != 0);
                    }
                    catch (Exception exep)
                    {
                        // Catches index errors from a short or miscounted reply and any registry
                        // failure. Groups written to the registry before the error keep their
                        // values.
                        Logger.Write(String.Format("ERROR! USB gave invalid Version Number: {0}", exep));
                    }
                    break;

                // Calibration records. After the subcommand, each record is five bytes: fader
                // number, then two 16-bit little-endian values. Example: {2, 0x34, 0x12, 0x78,
                // 0x56} from the left board gives ftemp {4660, 22136} for slot 2.
                case 'f':
                    // 0X02 REG = 3 BYTES FOR 16 BITS
                    byte[]
                        _bytes = new byte[4];
                    float[]
                        ftemp = new float[2];

                    // Removes the subcommand byte from the count, so the loop sees only whole
                    // five-byte records. A leftover of one to four bytes is ignored.
                    this.bytecount -= 1;

                    while (this.bytecount >= 5)
                    {
                        try
                        {
                            int
                                cntrl = data[count++];
                            _bytes[0] = data[count++];
                            _bytes[1] = data[count++];
                            _bytes[2] = data[count++];
                            _bytes[3] = data[count++];

                            // The high byte is shifted up eight bits and OR'ed with the low byte.
                            // The int result is then stored as a float.
                            ftemp[0] = (_bytes[1] << 8) | _bytes[0];
                            ftemp[1] = (_bytes[3] << 8) | _bytes[2];
                            // Fader numbers outside 0 to 7 are logged and skipped. A record from a
                            // board name matching no branch is skipped without a log entry.
                            if ((cntrl < 8) && (cntrl >= 0))
                            {
                                if (BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                                {
                                    // A fresh table replaces whatever the slot held. SetCalibData
                                    // and SetupCalibration then run in that order with the same
                                    // index. The same ftemp array is passed for every record in
                                    // this message.
                                    FaderCalibrationArray[cntrl] = new UsbComms.FaderCalibrationTable();
                                    FaderCalibrationArray[cntrl].SetCalibData(cntrl, ftemp);
                                    FaderCalibrationArray[cntrl].SetupCalibration(dm, cntrl);
                                }
                                else if (BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString) 
                                {
                                    // Right-board fader n is stored in slot n + 8.
                                    FaderCalibrationArray[cntrl + 8] = new UsbComms.FaderCalibrationTable();
                                    FaderCalibrationArray[cntrl + 8].SetCalibData(cntrl + 8, ftemp);
                                    FaderCalibrationArray[cntrl + 8].SetupCalibration(dm, cntrl + 8);
                                }
                                else if (BoardName == BaseObject.CDC6424MasterFaderSurfaceUsbThreadString)
                                {
                                    FaderCalibrationArray[cntrl] = new UsbComms.FaderCalibrationTable();
                                    FaderCalibrationArray[cntrl].SetCalibData(cntrl, ftemp);
                                    FaderCalibrationArray[cntrl].SetupCalibration(dm, cntrl);

                                }
                            }
                            else
                            {
                                Logger.Write(String.Format("ERROR! USB gave invalid Fader Number: {0}", cntrl), MelriRa.Properties.ClassSettings.Default.ProcessName);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                            BaseObject.dumpStack();
                        }

                        // Each record consumes five bytes, whether it was applied, rejected or
                        // threw.
                        this.bytecount -= 5;
                    }
                    break;
            }
            // Clearing the count marks the frame as consumed for every subcommand, including
            // characters the switch does not handle.
            this.bytecount = 0x00;
            }
            catch (Exception ex)
            {
                // Catches index errors from any subcommand that reads past a short payload. The
                // reset above is skipped in that case, so bytecount keeps whatever value it had
                // when the exception occurred.
                Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Debug output from a board. The first payload byte selects a UsbDebugFormat, and the rest
        /// is printed to the console prefixed with BoardName. Text offsets are fixed per format:
        /// index 5 after a four-byte value, 3 after two bytes, 2 after one. Any length that runs
        /// past the payload throws and is logged by the catch.
        /// </summary>
        void DecodeExtracted_Msg_d(DeviceManager dm, string BoardName)
        {
            int
                count = 0;

            // After this, bytecount equals data.Length, and the text lengths below are computed
            // from it.
            this.bytecount = (byte)(this.bytecount - 0x02);

            try
            {
                // The first payload byte is cast straight to the enum. Values with no matching
                // member still convert and take the default branch.
                UsbDebugFormat
                    format = (UsbDebugFormat)data[count++];

                switch (format)
                {
                    // Decodes all of data as text, the format byte included.
                    case UsbDebugFormat.STRING_ONLY:
                        Console.WriteLine("{0}-> {1}", BoardName, Encoding.ASCII.GetString(data));
                        break;
                    // Bytes 1 to 4, least significant first. Example: {1, 0x10, 0x27, 0, 0} prints
                    // 10000.
                    case UsbDebugFormat.VAL_ONLY:
                        {
                            // little endian value
                            int
                                value = data[count++];
                            value |= data[count++] << 8;
                            value |= data[count++] << 16;
                            value |= data[count++] << 24;
                            Console.WriteLine("{0}-> {1}", BoardName, value);
                        }
                        break;
                    // The same four bytes read most significant first. Example: {2, 0, 0, 1, 0,
                    // 'A'} gives 256, printed after the text "A" even though the value comes first
                    // in the payload.
                    case UsbDebugFormat.STRING_VAL:
                        {
                            // big endian value followed by text
                            int
                                value = data[count++] << 24;
                            value |= data[count++] << 16;
                            value |= data[count++] << 8;
                            value |= data[count++];
                            // The text is bytecount - 5 bytes from index 5. A payload shorter than
                            // five bytes fails on the value reads or the text length and ends in
                            // the catch.
                            Console.WriteLine("{0}-> {1} = {2}", BoardName, Encoding.ASCII.GetString(data, 5, bytecount - 5), value);
                        }
                        break;
                    // Little-endian value as in VAL_ONLY, with the text from index 5 printed after
                    // the number.
                    case UsbDebugFormat.VAL_STRING:
                        {
                            // little endian value followed by text
                            int
                                value = data[count++];
                            value |= data[count++] << 8;
                            value |= data[count++] << 16;
                            value |= data[count++] << 24;
                            Console.WriteLine("{0}-> {1} {2}", BoardName, value, Encoding.ASCII.GetString(data, 5, bytecount - 5));
                        }
                        break;
                    // Each of four bytes becomes eight binary digits split 4 and 4, so 0xA5 shows
                    // as "1010 0101". PadLeft keeps leading zeros, so 0x05 shows as "0000 0101".
                    case UsbDebugFormat.STRING_BIN:
                        {
                            string[]
                                bits = new string[4];
                            for (int i = 0; i < bits.Length; i++)
                            {
                                bits[i] = Convert.ToString(data[count++], 2).PadLeft(8, '0').Insert(4, " ");
                            }
                            Console.WriteLine("{0}-> {1} = {2} {3} {4} {5}", BoardName, Encoding.ASCII.GetString(data, 5, bytecount - 5), bits[0], bits[1], bits[2], bits[3]);
                        }
                        break;
                    // Two bytes shown the same way; the text starts at index 3.
                    case UsbDebugFormat.STRING_BIN16:
                        {
                            string[]
                                bits = new string[2];
                            for (int i = 0; i < bits.Length; i++)
                            {
                                bits[i] = Convert.ToString(data[count++], 2).PadLeft(8, '0').Insert(4, " ");
                            }
                            Console.WriteLine("{0}-> {1} = {2} {3}", BoardName, Encoding.ASCII.GetString(data, 3, bytecount - 3), bits[0], bits[1]);
                        }
                        break;
                    // One byte shown the same way; the text starts at index 2.
                    case UsbDebugFormat.STRING_BIN8:
                        {
                            string
                                bits = Convert.ToString(data[count++], 2).PadLeft(8, '0').Insert(4, " ");
                            Console.WriteLine("{0}-> {1} = {2}", BoardName, Encoding.ASCII.GetString(data, 2, bytecount - 2), bits);
                        }
                        break;
                    // Byte 1 gives how many raw bytes follow. Each prints as 0x plus unpadded
                    // lowercase hex, and the text starts after them at length + 2. Example: length
                    // 2 with 0x05, 0xA5 prints "0x5 0xa5 ".
                    case UsbDebugFormat.STRING_BUF:
                        {
                            string
                                buffer = string.Empty;
                            byte
                                length = data[count++];
                            for (int i = 0; i < length; i++)
                            {
                                buffer += "0x";
                                buffer += Convert.ToString(data[count++], 16);
                                buffer += " ";
                            }
                            Console.WriteLine("{0}-> {1} = {2}", BoardName, Encoding.ASCII.GetString(data, length + 2, bytecount - (length + 2)), buffer);
                        }
                        break;
                    // An unknown format value prints the whole payload as text, the same as
                    // STRING_ONLY.
                    default:
                        Console.WriteLine("{0}-> {1}", BoardName, Encoding.ASCII.GetString(data));
                        break;
                }
                this.bytecount = 0x00;
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Encoder movement: two-byte records of encoder number and signed step. CheckSpeed derives
        /// a multiplier from EncoderCount and LastEncoderCount. Neither count changes inside the
        /// loop, so every record in the message gets the same multiplier. EncoderEventFunction
        /// scales, packs and routes each step.
        /// </summary>
        void DecodeExtracted_Msg_e(DeviceManager dm, string BoardName, long EncoderCount, long LastEncoderCount)
        {
            this.bytecount = (byte)(this.bytecount - 0x02);

            // An odd payload is logged and nothing is raised.
            if (this.bytecount % 2 == 0)
            {
                int
                    count = 0;

                // EVENT MESAGE
                byte[]
                    _bytes = new byte[2];


                while (this.bytecount >= 2)
                {
                    try
                    {
                        // Both bytes of a record must lie inside data. If either is missing, an
                        // error is logged and the loop still subtracts two.
                        if (count < data.Length)
                        {
                            int cntrl = data[count++]; // encoder number
                            if (count < data.Length)
                            {
                                Console.WriteLine("encoder count last {0} now {1} difference = {2}", LastEncoderCount,EncoderCount, EncoderCount - LastEncoderCount);

                                // EncoderEventFunction reads the step byte and returns the
                                // advanced index, so count moves two per record, as in the other
                                // routines.
                                count = EncoderEventFunction(dm, BoardName, count, _bytes, cntrl,CheckSpeed(LastEncoderCount,EncoderCount));
                            }
                            else
                            {
                                Logger.Write(String.Format("Message Type c Error"));
                            }
                        }
                        else
                        {
                            Logger.Write(String.Format("Message Type c Error"));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        BaseObject.dumpStack();
                    }

                    this.bytecount = (byte)(this.bytecount - 0x02);
                }

                LastEncoderCount = EncoderCount;
            }
            else
            {
                Logger.Write(String.Format("Message Type c Error odd bytes"));
            }
        }


        /// <summary>
        /// Inclusive bounds of the count difference tested by CheckSpeed, paired by position with
        /// SpeedControl: a difference inside band i maps to SpeedControl[i].
        /// </summary>
        Int16 []SpeedBand = new Int16[]{0,5,15,25,50};
        /// <summary>
        /// Multipliers per band: smaller differences get larger multipliers.
        /// </summary>
        Int16[] SpeedControl = new Int16[]{4,3,2,1,1};

        /// <summary>
        /// The difference newencoder - oldencoder is tested against [0,5], [5,15], [15,25] and
        /// [25,50] in order, so a shared edge goes to the earlier band. Examples: 5 gives 4, 10
        /// gives 3, 20 gives 2, 40 gives 1. Negative differences and anything above 50 fall through
        /// to 1.
        /// </summary>
        Int16 CheckSpeed(Int64 oldencoder, Int64 newencoder)
        {
            Int64 speedread = newencoder - oldencoder;

            for (int i = 0; i < SpeedBand.Length-1; i++)
            {
                if ((speedread >= SpeedBand[i]) && (speedread <= SpeedBand[i+1]))
                {
                    return SpeedControl[i];
                }
            }
            return (Int16)(1);
        }

        /// <summary>
        /// Reads the step at data[count] as a signed byte, multiplies it by speed, and stores the
        /// 16-bit result little-endian in encoderdata, which is reused across records. Example:
        /// 0xFE is -2; at speed 3 it becomes -6, stored as {0xFA, 0xFF}. Returns count advanced by
        /// one.
        /// </summary>
        int EncoderEventFunction(DeviceManager dm, string BoardName, int count, Byte[] encoderdata, int EncoderNumber, Int16 speed)
        {
            Int16 speedread = (Int16)(((SByte)data[count++])*speed); // signed byte x speed

            encoderdata[0] = (Byte)(speedread & 0xff);
            encoderdata[1] = (Byte)((speedread & 0xff00) >> 8);// signed will give additional bytes 0xff

            // Only the right user-defined board uses UserDefEncoderArray. Every other board name,
            // including names no other branch recognises, goes through EncoderArray.
            if (BoardName == BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString)
            {
                if (EncoderNumber < UserDefEncoderArray.Length)
                {
                    dm.HardwareEventFunction(encoderdata, UserDefEncoderArray[EncoderNumber]);
                }
                else
                {
                    Logger.Write(String.Format("Message Type c Error UserDefEncoderArray EncoderNumber"));
                }
            }
            else
            {
                // Encoder numbers at or beyond the table length are logged and not raised.
                if (EncoderNumber < EncoderArray.Length)
                {
                    dm.HardwareEventFunction(encoderdata, EncoderArray[EncoderNumber]);
                }
                else
                {
                    Logger.Write(String.Format("Message Type c Error EncoderArray EncoderNumber"));
                }
            }
            return count;
        }

        /// <summary>
        /// Fader positions: three-byte records of fader number and two value bytes, passed to
        /// HardwareEventFunction in received order under the id from the board's table. Unlike 'b'
        /// and 'e' there is no length check up front. Records are taken while at least three bytes
        /// remain, and one or two trailing bytes are left unread.
        /// </summary>
        void DecodeExtracted_Msg_f(DeviceManager dm, string BoardName)
        {
            this.bytecount = (byte)(this.bytecount - 0x02);

            // 0X02 REG = 3 BYTES FOR 16 BITS

                int
                    count = 0;

                // EVENT MESAGE 
                byte[]
                    _bytes = new byte[2];

                while (this.bytecount >= 3)
                {
                    try
                    {
                        // Requires all three bytes of the record to lie inside data before reading
                        // any of them.
                        if (count < data.Length-2)
                        {
                            int cntrl = data[count++]; // fader number
                            _bytes[0] = data[count++];
                            _bytes[1] = data[count++];
                            // Fader numbers outside 0 to 7 are logged and not raised. A board name
                            // matching none of the three branches raises nothing.
                            if ((cntrl < 8) && (cntrl >= 0))
                            {
                                if (BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                                {
                                    dm.HardwareEventFunction(_bytes, FaderArray[cntrl]);
                                }
                                else if (BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                                {
                                    // Right-board fader n maps to FaderArray[n + 8].
                                    dm.HardwareEventFunction(_bytes, FaderArray[cntrl + 8]);
                                }
                                else if (BoardName == BaseObject.CDC6424MasterFaderSurfaceUsbThreadString)
                                {   
                                    dm.HardwareEventFunction(_bytes, CentreFaderPotArray[cntrl]);
                                }
                            }
                            else
                            {
                                Logger.Write(String.Format("ERROR! USB gave invalid Fader Number: {0}", cntrl), MelriRa.Properties.ClassSettings.Default.ProcessName);
                            }
                        }
                        else
                        {
                            Logger.Write(String.Format("Message Type f Error odd bytes"));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        BaseObject.dumpStack();
                    }

                    // Each record consumes three bytes, whether it was raised, rejected or threw.
                    this.bytecount = (byte)(this.bytecount - 0x03);
                }
        }

        /// <summary>
        /// Power board messages. The first payload byte decides the action, and only a board named
        /// PowerControlSurfaceUsbThreadString triggers one. 0x01 raises PowerButtonPressedEvent
        /// with the whole payload. 0x02 runs the Windows shutdown command with /r /t 0, which
        /// restarts the machine with no delay.
        /// </summary>
        void DecodeExtracted_Msg_p(DeviceManager dm, string BoardName)
        {
            this.bytecount = (byte)(this.bytecount - 0x02);

            while (this.bytecount >= 1)
            {
                if (data[0] == 0x01) //Power Event
                {
                    if (BoardName == BaseObject.PowerControlSurfaceUsbThreadString) //Power Event
                    {
                        dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.PowerButtonPressedEvent);
                    }
                }
                else if ((data[0] == 0x02) && (BoardName == BaseObject.PowerControlSurfaceUsbThreadString)) //Restart Event
                {
                    // Process.Start returns without waiting. The restart itself is carried out by
                    // Windows.
                    Process.Start("shutdown", "/r /t 0");
                }
                this.bytecount = (byte)(this.bytecount - 0x01);
            }
        }

        /// <summary>
        /// Touch-sensor messages: two-byte records of fader number and state, read while at least
        /// two bytes remain. Fader numbers outside 0 to 7 are logged. An odd payload length is
        /// skipped without a log entry.
        /// </summary>
        void DecodeExtracted_Msg_t(DeviceManager dm, string BoardName)
        {
            this.bytecount = (byte)(this.bytecount - 0x02);

            if (this.bytecount % 2 == 0)
            {
                int
                    count = 0;

                // EVENT MESAGE 
                byte[]
                    _bytes = new byte[1];

                while (this.bytecount >= 2)
                {
                    try
                    {
                        if (count < data.Length - 2)
                        {
                            int cntrl = data[count++]; // fader number
                            _bytes[0] = data[count++];
                            if ((cntrl < 8) && (cntrl >= 0))
                            {
                                if (BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                                {
                                }
                                else if (BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                                {
                                }
                                else if (BoardName == BaseObject.CDC6424MasterFaderSurfaceUsbThreadString)
                                {
                                }
                            }
                            else
                            {
                                // The invalid number is logged and the loop continues with the
                                // next pair.
                                Logger.Write(String.Format("ERROR! USB gave invalid Fader Number: {0}", cntrl), MelriRa.Properties.ClassSettings.Default.ProcessName);
                            }

                        }
                        else
                        {
                            Logger.Write(String.Format("Message Type t Error bytes"));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        BaseObject.dumpStack();
                    }

                    this.bytecount = (byte)(this.bytecount - 0x02);
                }
            }
        }

        /// <summary>
        /// Board state notices. The payload is scanned one byte at a time until 's', 't' or 'v' is
        /// found; that raises USB_Restart, USB_Restarted or USB_Changed with the whole payload, and
        /// scanning stops. Bytes matching none are skipped, so {'x', 't'} raises USB_Restarted.
        /// </summary>
        void DecodeExtracted_Msg_v(DeviceManager dm, string BoardName)
        {
            int
                count = 0;

            this.bytecount = (byte)(this.bytecount - 0x02);
            // Runs at most once per payload byte. Each unmatched byte advances count and reduces
            // bytecount by one.
            while (this.bytecount >= 1)
            {
                if (count < data.Length)
                {
                    char
                        ch = (char)data[count++];
                    switch (ch)
                    {
                        case 's': //Restart Event
                            dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.USB_Restart);
                            // Clearing the count before returning marks the frame as consumed.
                            this.bytecount = 0x00;
                            return;
                        case 't': //Board Restarted Event
                            dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.USB_Restarted);
                            this.bytecount = 0x00;
                            return;
                        case 'v': // Board Changed State
                            dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.USB_Changed);
                            this.bytecount = 0x00;
                            return;
                    }
                }
                this.bytecount = (byte)(this.bytecount - 0x01);
            }
        }

        /// <summary>
        /// Error report from a board; only the first payload byte is read. The count is cleared
        /// first, so the frame counts as consumed even if that read fails. The value 42 is logged
        /// as a watchdog reset. Any other value is logged with BoardName as a USB error code. An
        /// empty payload throws on the read, and that exception is logged instead.
        /// </summary>
        void DecodeExtracted_msg_x(DeviceManager dm, string BoardName)
        {
            // ERROR from board
            this.bytecount = 0;
            try
            { 
            if (data[0] == 42)
            {
                Logger.Write(String.Format("<><><><><><>< Board {0} RESET After WatchDog timout", BoardName));
            }
            else
            {
                Logger.Write(String.Format("USB ERROR {0} : {1}", data[0], BoardName));
            }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Fallback for an unrecognised header. It logs the board name and discards the payload by
        /// clearing the count.
        /// </summary>
        void DecodeExtracted_msg_unknown(DeviceManager dm, string boardName, byte ipHeader)
        {
            Logger.Write(String.Format("Unknown USB msg from {0}",boardName));
            this.bytecount = 0x00;
        }

        /// <summary>
        /// Dispatches on the header character to the routine for that message kind. EncoderCount
        /// and LastEncoderCount are used only by 'e'. Every routine reduces and consumes bytecount,
        /// so Decode reads the frame once.
        /// </summary>
        public void Decode(DeviceManager dm, string BoardName, long EncoderCount, long LastEncoderCount)
        {
            switch (this.header)
            {
                case (byte)'b': // 0x62 very specific to cad5 - hardware
                    DecodeExtracted_Msg_b(dm, BoardName);
                    break;
                case (byte)'c': // 0x63 very specific to cad5 - hardware
                    DecodeExtracted_Msg_c(dm, BoardName);
                    break;
                case (byte)'d': // 0x64 Debug Text - mapped to command printf
                    DecodeExtracted_Msg_d(dm, BoardName);
                    break;
                case (byte)'e': // 0x65 Encoder inputs very specific to cad5 hardware
                    DecodeExtracted_Msg_e(dm, BoardName, EncoderCount, LastEncoderCount);
                    break;
                case (byte)'f': // 0x66 fader inputs very specific to cad5 hardware
                    DecodeExtracted_Msg_f(dm, BoardName);
                    break;
                case (byte)'p': // Power Event
                    DecodeExtracted_Msg_p(dm, BoardName);
                    break;
                case (byte)'t': // 0x74 touch sensor inputs very specific to cad5 hardware
                    DecodeExtracted_Msg_t(dm, BoardName);
                    break;
                case (byte)'v': // 0x76 Restart Event very specific to cad5 hardware
                    DecodeExtracted_Msg_v(dm, BoardName);
                    break;
                case (byte)'x': // 0x78 error message from controlsurface very specific to cad5 hardware
                    DecodeExtracted_msg_x(dm, BoardName);
                    break;
                default:
                    DecodeExtracted_msg_unknown(dm, BoardName, this.header);
                    break;
            }
        }

        /// <summary>
        /// Returns the bytes after this frame as found by the constructor, starting with the next
        /// frame's header and length, so they have the layout the constructor expects. Returns null
        /// when there is none. The same array is returned on every call.
        /// </summary>
        public Byte[] SplitMessage()
        {
            return this.ReturnData;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the UsbComms handed to the constructor, not only this object's reference to it,
        /// then clears the field. A second call finds the field null and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_UsbComms != null)
            {
                m_UsbComms.Dispose();
                m_UsbComms = null;
            }
        }

        #endregion


    }
}
