/*
 * Mirrors one strip's trim panel on the device: input, send and return trims, insert switches,
 * output patch numbers and names, and direct and send source selects. Each value is a state
 * variable keyed by an InputTrimSvIds value in SvMap, with a left set and a right set for stereo.
 * EntryPointMessage decodes device messages into those variables, runs a toggle handler for six
 * switch statuses, and queues a refresh of the mapped WPF control on its dispatcher. HardwareEvent
 * turns encoder counts and button presses into new Changed or Event values through the DspDriver
 * bus gain maps and pushes them on with NotifySubscriber. MapSVIdsToWndObjMap must run with the
 * extended window before any screen refresh happens, and stereovalue picks which hardware events
 * are answered and how the strip name is chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Etype_MainSurface;
using OutputTrim = MelriRa.GUIControls.OutputTrim;

namespace Galritra.Objects
{
    /// <summary>
    /// Surface object for one strip. Incoming values land in the *_Status variables and outgoing
    /// requests go through the *_Changed and *_Event variables. The two directions are linked only
    /// through the Status-to-Changed toggle handlers, and through the encoder maths, which starts
    /// from the current Status value.
    /// </summary>
    public class BusInputTrimObj : SurfaceObject
    {
        #region Class_Private_Variables
        /// <summary>
        /// Set by MapSVIdsToWndObjMap to the same window whose controls fill WindObjMap.
        /// UpdateSingleInputTrimControl casts it to OutputTrimExtendedWnd in the ChannelName and
        /// Bus_Mode cases, so those refreshes depend on the mapping having been done first.
        /// </summary>
        public System.Windows.Window inputtrim_wnd;
        /// <summary>
        /// The left and right assignment sets are stored here and reached only through
        /// OutputTrimAssignementSet and OutputTrimAssignementSetRight; nothing else in this class
        /// reads them.
        /// </summary>
        private AssignmentSet AssChannelOpInputTrim;
        private AssignmentSet AssChannelOpInputTrimRight;

        /// <summary>
        /// Backs the ChannelName id. On a ChannelName refresh its text is appended after " : " to
        /// the window's lblIG label, and a null value is replaced with "No String" first.
        /// </summary>
        private StateVarsString ChannelSV;
        private StateVarsSwitch BusModeSv;
        /// <summary>
        /// The DirectOut_* gain variables are what the SendTrim_Event and SendTrim_Status ids map
        /// to. The Right pair backs SendTrimR_Event and SendtrinmR_Status. Send-trim knob turns and
        /// send-trim status therefore read and write these fields.
        /// </summary>
        private StateVarsGain DirectOut_ChangedSV;
        private StateVarsGain DirectOut_StatusSV;
        private StateVarsGain DirectOutRight_ChangedSV;
        private StateVarsGain DirectOutRight_StatusSV;
        /// <summary>
        /// For each switch pair, the Status variable holds the value last decoded from a message,
        /// and the process_* handlers set the Changed partner to the opposite value. Notifying the
        /// Changed variable therefore asks the device for the other state.
        /// </summary>
        private StateVarsSwitch InputTrim_ByPass_ChangedSV;
        private StateVarsSwitch InputTrim_ByPass_StatusSV;
        private StateVarsSwitch InputTrim_ByPassRight_ChangedSV;
        private StateVarsSwitch InputTrim_ByPassRight_StatusSV;
        private StateVarsGain InputTrim_Gain_ChangedSV;
        private StateVarsGain InputTrim_Gain_StatusSV;
        private StateVarsGain InputTrim_GainRight_ChangedSV;
        private StateVarsGain InputTrim_GainRight_StatusSV;
        private StateVarsSwitch InsertEnable_ChangedSV;
        private StateVarsSwitch InsertEnable_StatusSV;
        private StateVarsSwitch Insert_ChangedSV;
        private StateVarsSwitch Insert_StatusSV;
        /// <summary>
        /// The ReturnTrim pairs back the InsertReturnTrim_Event and InsertReturnTrim_Status ids
        /// (and their R counterparts). The return-gain encoder cases read the Status variable and
        /// write the Changed one.
        /// </summary>
        private StateVarsGain ReturnTrim_ChangedSV;
        private StateVarsGain ReturnTrim_StatusSV;
        private StateVarsSwitch InsertEnableRight_ChangedSV;
        private StateVarsSwitch InsertEnableRight_StatusSV;
        private StateVarsSwitch InsertRight_ChangedSV;
        private StateVarsSwitch InsertRight_StatusSV;
        private StateVarsGain ReturnTrimRight_ChangedSV;
        private StateVarsGain ReturnTrimRight_StatusSV;      

        /// <summary>
        /// Set once in the constructor by casting the DeviceManager. The FX display, the Waves
        /// flag, the multi-channel window and the socket-assign controller are all reached through
        /// it.
        /// </summary>
        public MainSurfaceDm MySurfaceDm { get; set; }
        /// <summary>
        /// Index of the strip this object shows. It selects the bus name from
        /// MainSurfaceDm.BusNamesArr, is passed to UpdateFxLargeStatusDisplay, and is handed to the
        /// window to read the bus mode and stereo flag.
        /// </summary>
        public ushort CurrentStripIndex { get; set; }


        /// <summary>
        /// These eight properties read and write the Data of the matching *_Status patch variables
        /// directly. The two groups of four are exactly the argument lists passed to
        /// SetupLeftOutputPatch and SetupRightOutputPatch when a patch or send-trim status is
        /// refreshed.
        /// </summary>
        public ushort MainAudioPatchLeft { get { return MainOutputPatchL_Status.Data; } set { MainOutputPatchL_Status.Data = value; } }
        public ushort ReturnAudioPatchLeft { get { return ReturnOutputPatchL_Status.Data; } set { ReturnOutputPatchL_Status.Data = value; } }
        public ushort SendOutputAudioPatchLeft { get { return SendOutputPatchL_Status.Data; } set { SendOutputPatchL_Status.Data = value; } }
        public ushort DirectOutputAudioPatchLeft { get { return DirectOutputPatchL_Status.Data; } set { DirectOutputPatchL_Status.Data = value; } }
        public ushort MainAudioPatchRight { get { return MainOutputPatchR_Status.Data; } set { MainOutputPatchR_Status.Data = value; } }
        public ushort ReturnAudioPatchRight { get { return ReturnOutputPatchR_Status.Data; } set { ReturnOutputPatchR_Status.Data = value; } }
        public ushort SendOutputAudioPatchRight { get { return SendOutputPatchR_Status.Data; } set { SendOutputPatchR_Status.Data = value; } }
        public ushort DirectOutputAudioPatchRight { get { return DirectOutputPatchR_Status.Data; } set { DirectOutputPatchR_Status.Data = value; } }
        #endregion
        #region Class_StringVariables_Setup
        /// <summary>
        /// Left patch names start as SurfaceObject.UnAssignedSystemSocketName. If a decoded name is
        /// null, the refresh writes "No String" back into the variable before showing it.
        /// </summary>
        private StateVarsString MainOutputNameL_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);
        private StateVarsString SendPatchNameL_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);
        private StateVarsString InsertReturnPatchNameL_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);
        private StateVarsString DirectOutPatchNameL_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);       

        /// <summary>
        /// Left patch numbers and their Event partners start at 1, while the right-hand set below
        /// starts at 0. The Status numbers are tested against fixed ranges in the Fx, Waves and
        /// icon methods: 0xC9–0xE8 for Fx, 0xE9–0x128 for Waves, and return patches use both ranges
        /// shifted up by 2.
        /// </summary>
        private StateVarsSwitch16 MainOutputPatchL_Status = new StateVarsSwitch16(1);
        private StateVarsSwitch16 DirectOutputPatchL_Status = new StateVarsSwitch16(1);
        private StateVarsSwitch16 SendOutputPatchL_Status = new StateVarsSwitch16(1);
        private StateVarsSwitch16 ReturnOutputPatchL_Status = new StateVarsSwitch16(1);
        private StateVarsSwitch16 MainOutputPatchL_Event = new StateVarsSwitch16(1);
        private StateVarsSwitch16 DirectOutputPatchL_Event = new StateVarsSwitch16(1);
        private StateVarsSwitch16 SendOutputPatchL_Event = new StateVarsSwitch16(1);
        private StateVarsSwitch16 ReturnOutputPatchL_Event = new StateVarsSwitch16(1);
        #endregion
        #region Class_StringVariables_SetupRight
        /// <summary>
        /// Right-side patch names. These follow the same initial value and null-to-"No String" rule
        /// as the left names above.
        /// </summary>
        private StateVarsString MainOutputNameR_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);
        private StateVarsString SendPatchNameR_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);
        private StateVarsString InsertReturnPatchNameR_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);
        private StateVarsString DirectOutPatchNameR_Status = new StateVarsString(SurfaceObject.UnAssignedSystemSocketName);

        /// <summary>
        /// Right-side patch numbers start at 0. They feed the same range tests as the left ones
        /// through the Right Fx, Waves and icon methods.
        /// </summary>
        private StateVarsSwitch16 MainOutputPatchR_Status = new StateVarsSwitch16(0);
        private StateVarsSwitch16 DirectOutputPatchR_Status = new StateVarsSwitch16(0);
        private StateVarsSwitch16 SendOutputPatchR_Status = new StateVarsSwitch16(0);
        private StateVarsSwitch16 ReturnOutputPatchR_Status = new StateVarsSwitch16(0);
        private StateVarsSwitch16 MainOutputPatchR_Event = new StateVarsSwitch16(0);
        private StateVarsSwitch16 DirectOutputPatchR_Event = new StateVarsSwitch16(0);
        private StateVarsSwitch16 SendOutputPatchR_Event = new StateVarsSwitch16(0);
        private StateVarsSwitch16 ReturnOutputPatchR_Event = new StateVarsSwitch16(0);
        #endregion

        #region Class_SourceSelect_Variables
        /// <summary>
        /// For each source select, the Status variable takes the decoded current source and the
        /// Event variable is written by the matching Process*Source method and then notified. The
        /// instances are readonly, so the SvMap entries always point at these objects.
        /// </summary>
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Event = new StateVarsSwitch16(0);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Status = new StateVarsSwitch16(0);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Event = new StateVarsSwitch16(0);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Status = new StateVarsSwitch16(0);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Event = new StateVarsSwitch16(0);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Status = new StateVarsSwitch16(0);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Event = new StateVarsSwitch16(0);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Status = new StateVarsSwitch16(0);
        /// <summary>
        /// The 16-bit status is cast to this enum. The select buttons step Send 0x0000 → PreEQ
        /// 0x0200 → PreFader 0x0100 → PostFader 0x0300 → Send, so the cycle order differs from the
        /// numeric order of the values.
        /// </summary>
        private enum MixerSourceSelect : Int16
        {
            PreFader = 0x0100,
            PostFader = 0x0300,
            PreEQ = 0x0200,
            Send = 0x0000
        }
        #endregion
        /// <summary>
        /// Encoder positions 0–8. Only 5, 6 and 7 carry the Trim, SendTrim and ReturnTrim names.
        /// </summary>
        public enum MonoInputGainEncoder : ushort
        {
            Dummy1 = 0,
            Dummy2 = 1,
            Dummy3 = 2,
            Dummy4 = 3,
            Dummy5 = 4,
            Trim = 5,
            SendTrim = 6,
            ReturnTrim = 7,
            Dummy9 = 8
        }

        /// <summary>
        /// In this layout each right-hand trim sits four positions after its left counterpart: Trim
        /// 3 → TrimRight 7, SendTrim 4 → SendTrimRight 8, ReturnTrim 5 → ReturnTrimRight 9.
        /// </summary>
        public enum StereoInputGainEncoder : ushort
        {
            Dummy1 = 0,
            Dummy2 = 1,
            Dummy3 = 2,
            Trim = 3,
            SendTrim = 4,
            ReturnTrim = 5,
            Dummy8 = 6,
            TrimRight = 7,
            SendTrimRight = 8,
            ReturnTrimRight = 9,
            Dummy11 = 10,
            Dummy12 = 11
        }        

        /// <summary>
        /// Message parameter ids. EntryPointMessage and getSV cast the raw SvParamID straight to
        /// this enum. The 58 values run from 0 to 57: 2–25 are the left events and statuses, 26–49
        /// the right ones, and 50–57 the source selects. Every one of them has an SvMap entry.
        /// </summary>
        public enum InputTrimSvIds : ushort
        {
            ChannelName = 0,
            Bus_Mode = 1,
            InputTrim_Gain_Changed = 2,
            InputTrim_ByPass_Changed = 3,
            SendTrim_Event = 4,
            InsertReturnTrim_Event = 5,
            Insert_Changed = 6,
            InsertEnable_Changed = 7,
            MainOutputPatchL_Event = 8,
            DirectOutputPatchL_Event = 9,
            SendPatchL_Event = 10,
            InsertReturnPatchL_Event = 11,
            InputTrim_Gain_Status = 12,
            InputTrim_ByPass_Status = 13,
            SendTrim_Status = 14,
            InsertReturnTrim_Status = 15,
            Insert_Status = 16,
            InsertEnable_Status = 17,
            MainOutputPatchNameL_Status = 18,
            DirectOutPatchNameL_Status = 19,
            SendPatchNameL_Status = 20,
            InsertReturnPatchNameL_Status = 21,
            MainOutputPatchL_Status = 22,
            DirectOutputPatchL_Status = 23,
            SendPatchL_Status = 24,
            InsertReturnPatchL_Status = 25,
            InputTrim_GainR_Changed = 26,
            InputTrim_ByPassRight_Changed = 27,
            SendTrimR_Event = 28,
            InsertReturnTrimR_Event = 29,
            InsertReturnR_Event = 30,
            InsertReturnEnableR_Changed = 31,
            MainOutputPatchR_Event = 32,
            DirectOutputPatchR_Event = 33,
            SendPatchR_Event = 34,
            InsertReturnPatchR_Event = 35,
            InputTrim_GainR_Status = 36,
            InputTrim_ByPassRight_Status = 37,
            SendtrinmR_Status = 38,
            InsertReturnTrimR_Status = 39,
            InsertReturnR_Status = 40,
            InsertReturnEnableR_Status = 41,
            SendPatchNameR_Status = 42,
            InsertReturnPatchNameR_Status = 43,
            MainOutputNameR_Status = 44,
            MainOutputPatchR_Status = 45,
            DirectOutputPatchR_Status = 46,
            SendPatchR_Status = 47,
            InsertReturnPatchR_Status = 48,
            DirectOutPatchNameR_Status = 49,
            DirectOutputAudio_SourceL_Event = 50,
            DirectOutputAudio_SourceL_Status = 51,
            DirectOutputAudio_SourceR_Event = 52,
            DirectOutputAudio_SourceR_Status = 53,
            SendAudio_SourceL_Event = 54,
            SendAudio_SourceL_Status = 55,
            SendAudio_SourceR_Event = 56,
            SendAudio_SourceR_Status = 57

        };

        /// <summary>
        /// Index into encoderPositions, which has a single slot.
        /// </summary>
        public enum encoderNumbers : ushort
        {
            /// <summary>controller number to adjust InputTrime Gain</summary>
            InputTrim_Gain_Vals = 0
        };

        /// <summary>
        /// Signature of the SvFunctionMap handlers. The id that triggered the call is passed in.
        /// </summary>
        public delegate void CommandHandler(InputTrimSvIds SvID);

        #region Class_Array_DataVariables        
        /// <summary>
        /// False gives mono handling: the plain fine-push and gain events are answered and the name
        /// is taken at CurrentStripIndex. True switches HardwareEvent to the Left/Right event set
        /// with the id shift, and the name lookup to the odd/even rule.
        /// </summary>
        public bool stereovalue = false;
        /// <summary>
        /// 21 entries from -10 to 10 in steps of 1, used as the table for the single encoderData
        /// built in the constructor.
        /// </summary>
        private float[] InputTrim_Gain_Values = new float[] { -10, -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        #endregion

        #region Class_AssignmentFunctions        
        /// <summary>
        /// Filled in the constructor with six handlers, one each for the left and right bypass,
        /// insert and insert-enable statuses. No other id gets a handler.
        /// </summary>
        public Dictionary<InputTrimSvIds, CommandHandler> SvFunctionMap = new Dictionary<InputTrimSvIds, CommandHandler>();
        /// <summary>
        /// Id to state variable for all 58 ids. The constructor sets Parent on every entry to this
        /// object.
        /// </summary>
        public Dictionary<InputTrimSvIds, StateVars> SvMap = new Dictionary<InputTrimSvIds, StateVars>();
        /// <summary>
        /// Id to the control refreshed when that id changes. It stays empty until
        /// MapSVIdsToWndObjMap runs, so until then incoming messages change state without touching
        /// the screen.
        /// </summary>
        public Dictionary<InputTrimSvIds, object> WindObjMap = new Dictionary<InputTrimSvIds, object>();
        /// <summary>
        /// One slot, indexed by encoderNumbers.InputTrim_Gain_Vals.
        /// </summary>
        private encoderData[] encoderPositions = new encoderData[1];
        #endregion

        #region Class_Constructor_Init        
        /// <summary>
        /// Builds every state variable, registers the six toggle handlers, fills SvMap, and points
        /// each variable's Parent back here. dm must be a MainSurfaceDm, or the cast on the next
        /// line throws InvalidCastException.
        /// </summary>
        public BusInputTrimObj(DeviceManager dm)
            : base(dm)
        {
            MySurfaceDm = (MainSurfaceDm)dm;

            // Traced through the encoderData constructor with this table: no entry is below -18
            // and none is above 18, so MinValue becomes -18 and MaxValue 18. The first entry above
            // 0 is index 11 (value 1), so CurrentPosition becomes 10, which holds 0.
            encoderPositions[(int)encoderNumbers.InputTrim_Gain_Vals] = new encoderData(InputTrim_Gain_Values, -18, 18, 0);


            // function map
            SvFunctionMap[InputTrimSvIds.InputTrim_ByPass_Status] = new CommandHandler(process_InputTrim_ByPass_Status);
            // With the bypass entry above, each handler here runs after its status is decoded and
            // sets the paired Changed variable to the inverse. A later push then sends the toggled
            // value without reading the status again.
            SvFunctionMap[InputTrimSvIds.Insert_Status] = new CommandHandler(process_Insert_Status);
            SvFunctionMap[InputTrimSvIds.InsertEnable_Status] = new CommandHandler(process_InsertEnable_Status);
            SvFunctionMap[InputTrimSvIds.InputTrim_ByPassRight_Status] = new CommandHandler(process_InputTrim_ByPassRight_Status);
            SvFunctionMap[InputTrimSvIds.InsertReturnR_Status] = new CommandHandler(process_InsertRight_Status);
            SvFunctionMap[InputTrimSvIds.InsertReturnEnableR_Status] = new CommandHandler(process_InsertEnableRight_Status); 

            // sv map
            ChannelSV = new StateVarsString("Test Name");
            // The gain variables start at 10 on both the Changed and Status sides; the other trims
            // and all switches start at 0.
            BusModeSv = new StateVarsSwitch(0);
            InputTrim_Gain_ChangedSV = new StateVarsGain(10);
            InputTrim_ByPass_ChangedSV = new StateVarsSwitch(0);
            DirectOut_ChangedSV = new StateVarsGain(0);
            ReturnTrim_ChangedSV = new StateVarsGain(0);
            Insert_ChangedSV = new StateVarsSwitch(0);
            InsertEnable_ChangedSV = new StateVarsSwitch(0);

            InputTrim_Gain_StatusSV = new StateVarsGain(10);
            InputTrim_ByPass_StatusSV = new StateVarsSwitch(0);
            DirectOut_StatusSV = new StateVarsGain(0);
            ReturnTrim_StatusSV = new StateVarsGain(0);
            Insert_StatusSV = new StateVarsSwitch(0);
            InsertEnable_StatusSV = new StateVarsSwitch(0);


            InputTrim_GainRight_ChangedSV = new StateVarsGain(10);
            InputTrim_ByPassRight_ChangedSV = new StateVarsSwitch(0);
            DirectOutRight_ChangedSV = new StateVarsGain(0);
            ReturnTrimRight_ChangedSV = new StateVarsGain(0);
            InsertRight_ChangedSV = new StateVarsSwitch(0);
            InsertEnableRight_ChangedSV = new StateVarsSwitch(0);


            InputTrim_GainRight_StatusSV = new StateVarsGain(10);
            InputTrim_ByPassRight_StatusSV = new StateVarsSwitch(0);
            DirectOutRight_StatusSV = new StateVarsGain(0);
            ReturnTrimRight_StatusSV = new StateVarsGain(0);
            InsertRight_StatusSV = new StateVarsSwitch(0);
            InsertEnableRight_StatusSV = new StateVarsSwitch(0);

            // Dictionary.Add throws on a duplicate key, so each id may be added only once.
            // Changed, Event and Status ids each get their own variable object.
            SvMap.Add(InputTrimSvIds.ChannelName, ChannelSV);
            SvMap.Add(InputTrimSvIds.Bus_Mode, BusModeSv);
            SvMap.Add(InputTrimSvIds.InputTrim_Gain_Changed, InputTrim_Gain_ChangedSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPass_Changed, InputTrim_ByPass_ChangedSV);
            // The SendTrim ids map to the DirectOut_* variables, and the InsertReturnTrim ids to
            // the ReturnTrim_* variables.
            SvMap.Add(InputTrimSvIds.SendTrim_Event, DirectOut_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrim_Event, ReturnTrim_ChangedSV);
            SvMap.Add(InputTrimSvIds.Insert_Changed, Insert_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertEnable_Changed, InsertEnable_ChangedSV);            

            SvMap.Add(InputTrimSvIds.InputTrim_Gain_Status, InputTrim_Gain_StatusSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPass_Status, InputTrim_ByPass_StatusSV);
            SvMap.Add(InputTrimSvIds.SendTrim_Status, DirectOut_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrim_Status, ReturnTrim_StatusSV);
            SvMap.Add(InputTrimSvIds.Insert_Status, Insert_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertEnable_Status, InsertEnable_StatusSV);
            SvMap.Add(InputTrimSvIds.MainOutputPatchNameL_Status, MainOutputNameL_Status);
            SvMap.Add(InputTrimSvIds.SendPatchNameL_Status, SendPatchNameL_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchNameL_Status, InsertReturnPatchNameL_Status);
            SvMap.Add(InputTrimSvIds.DirectOutPatchNameL_Status, DirectOutPatchNameL_Status);

            SvMap.Add(InputTrimSvIds.MainOutputPatchL_Status, MainOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchL_Status, DirectOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.SendPatchL_Status, SendOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchL_Status, ReturnOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.MainOutputPatchL_Event, MainOutputPatchL_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchL_Event, DirectOutputPatchL_Event);
            SvMap.Add(InputTrimSvIds.SendPatchL_Event, SendOutputPatchL_Event);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchL_Event, ReturnOutputPatchL_Event);

            SvMap.Add(InputTrimSvIds.InputTrim_GainR_Changed, InputTrim_GainRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPassRight_Changed, InputTrim_ByPassRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.SendTrimR_Event, DirectOutRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrimR_Event, ReturnTrimRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnR_Event, InsertRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnEnableR_Changed, InsertEnableRight_ChangedSV);

            SvMap.Add(InputTrimSvIds.InputTrim_GainR_Status, InputTrim_GainRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPassRight_Status, InputTrim_ByPassRight_StatusSV);
            SvMap.Add(InputTrimSvIds.SendtrinmR_Status, DirectOutRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrimR_Status, ReturnTrimRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnR_Status, InsertRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnEnableR_Status, InsertEnableRight_StatusSV);
            SvMap.Add(InputTrimSvIds.MainOutputNameR_Status, MainOutputNameR_Status);
            SvMap.Add(InputTrimSvIds.SendPatchNameR_Status, SendPatchNameR_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchNameR_Status, InsertReturnPatchNameR_Status);
            SvMap.Add(InputTrimSvIds.DirectOutPatchNameR_Status, DirectOutPatchNameR_Status);

            SvMap.Add(InputTrimSvIds.MainOutputPatchR_Status, MainOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchR_Status, DirectOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.SendPatchR_Status, SendOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchR_Status, ReturnOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.MainOutputPatchR_Event, MainOutputPatchR_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchR_Event, DirectOutputPatchR_Event);
            SvMap.Add(InputTrimSvIds.SendPatchR_Event, SendOutputPatchR_Event);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchR_Event, ReturnOutputPatchR_Event);

            //Add Source Select Variables
            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceL_Event, DirectOutputAudio_SourceL_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceL_Status, DirectOutputAudio_SourceL_Status);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceL_Event, SendAudio_SourceL_Event);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceL_Status, SendAudio_SourceL_Status);

            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceR_Event, DirectOutputAudio_SourceR_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceR_Status, DirectOutputAudio_SourceR_Status);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceR_Event, SendAudio_SourceR_Event);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceR_Status, SendAudio_SourceR_Status);
            
            // Every entry gets this object as its Parent, including the source-select variables
            // added last, so a new variable must be added to SvMap before this loop.
            foreach (KeyValuePair<InputTrimSvIds, StateVars> k in SvMap)
            {
                StateVars sv = (StateVars)k.Value;
                sv.Parent = this;
            }
        }
        #endregion

        #region pub_prop_inttrim_object
        /// <summary>
        /// Exposes the left AssignmentSet; the getter returns null until a value is set.
        /// </summary>
        public AssignmentSet OutputTrimAssignementSet
        {
            get { return AssChannelOpInputTrim; }
            set { AssChannelOpInputTrim = value; }
        }

        public AssignmentSet OutputTrimAssignementSetRight
        {
            get { return AssChannelOpInputTrimRight; }
            set { AssChannelOpInputTrimRight = value; }
        }
        #endregion
        //================================================================================================
        // CustomEntryPoint - called from surface DeviceDriver to send a message to this object
        //================================================================================================
        public override UInt16 EntryPointMessage(Galritra.Messages.Message message)
        {
            // Any exception from decoding, a handler, or queuing the refresh is caught below. A
            // refresh that fails later on the dispatcher thread is outside this try.
            try
            {
                // DataMsg runs the command handler before the UI refresh, so the Changed SVs are
                // already inverted when the screen updates. DataFloatMsg decodes and refreshes but
                // never runs a handler.
                if (message.MessageType == Galritra.Messages.Message.eMsgType.DataMsg)
                {
                    // Every id from 0 to 57 has an SvMap entry. Only a number outside that range
                    // leaves newsv null before DecodeMessage is called.
                    ushort sv = message.SvParamID;                 
                    StateVars newsv;
                    SvMap.TryGetValue((InputTrimSvIds)sv, out newsv);


                    // Decoding comes first so that the handler below reads the new Status value
                    // when it sets the Changed partner.
                    DecodeMessage(message, newsv);

                    #region EntryPointMessage_CommandInputTrim
                    CommandHandler command;
                    SvFunctionMap.TryGetValue((InputTrimSvIds)sv, out command);


                    // Only the six switch statuses in SvFunctionMap have a handler; every other id
                    // skips this step.
                    if (command != null)
                    {
                        command((InputTrimSvIds)sv);
                    }
                    #endregion

                    #region Update_WindObjMap_InputTrim
                    // Changed and Event ids are never in WindObjMap, and no id is before
                    // MapSVIdsToWndObjMap has run. Such messages update state only.
                    object wnd;
                    WindObjMap.TryGetValue((InputTrimSvIds)sv, out wnd);
                    UserControl wndx = (UserControl)wnd;
                    int typecontrol = this.ObjType;
                    if (wndx != null)
                    {
                        // BeginInvoke queues UpdateSingleInputTrimControl on the control's
                        // dispatcher and returns at once. The refresh therefore reads the state
                        // fields when it runs, which may be after later messages have changed
                        // them.
                        wndx.Dispatcher.BeginInvoke(new UpdateSingleInputGainStatus(UpdateSingleInputTrimControl), wndx, typecontrol, (InputTrimSvIds)sv);
                    }
                    #endregion
                }
                else if (message.MessageType == Galritra.Messages.Message.eMsgType.DataFloatMsg)
                {
                    // Same as the DataMsg branch minus the command handler. Changed partners of
                    // switch statuses are not re-inverted for messages of this type.
                    ushort sv = message.SvParamID;
                    StateVars newsv;
                    SvMap.TryGetValue((InputTrimSvIds)sv, out newsv);

                    DecodeMessage(message, newsv);

                    #region Update_WindObjMap_InputTrim
                    object wnd;
                    WindObjMap.TryGetValue((InputTrimSvIds)sv, out wnd);
                    UserControl windx = (UserControl)wnd;
                    int typecontrol = ObjType;
                    if (windx != null)
                    {
                        windx.Dispatcher.BeginInvoke(new UpdateSingleInputGainStatus(UpdateSingleInputTrimControl),
                            windx, typecontrol, (InputTrimSvIds)sv);
                    }
                    #endregion
                }
                else
                {
                    // Every other message type is left to SurfaceObject's own handling.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // The text says the SV was not found, but any exception in the try lands here. The
                // exception text is logged on the following line, and the message is dropped.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Can't find SV in this BusInputTrim object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            // Every message returns 0, including one whose handling threw.
            return 0;
        }

        #region STate_Var_Support_InputTrim        
        /// <summary>
        /// Casts the number to InputTrimSvIds and looks it up. A number outside 0–57 is logged and
        /// returns null, so callers must check for null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars tmp;
            SvMap.TryGetValue((InputTrimSvIds)SvNumber, out tmp);
            if (tmp == null)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Can't find SV ", MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return tmp;
        }
        #endregion
        #region Class_Assingment_methods_InputTrim
        /// <summary>
        /// Checks the left send patch, then main, then return, and acts on the first in its Fx
        /// range. It moves the input windows, then asks the surface for the large FX display with
        /// the send flag false for the send patch and true for main and return. The direct patch is
        /// not checked here.
        /// </summary>
        private void ProcessLeftFxButton()
        {
            if (SendOutputPatchL_Status.Data >= 0xC9 && SendOutputPatchL_Status.Data <= 0xE8)
            {
                // Two patch numbers share each unit: Send 0xD0 gives (0xD0 − 0xC9) / 2 = 7 / 2 =
                // 3, and 0xE8 gives 31 / 2 = 15, so the range covers units 0–15.
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                // This is one of the Fx Send's
                ushort FxUnitNumber = (ushort)((SendOutputPatchL_Status.Data - 0xC9) / 2);
                Console.WriteLine("FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex);

                // Left Side so Send side and not Return side
                MySurfaceDm.UpdateFxLargeStatusDisplay(false, CurrentStripIndex, FxUnitNumber);

            }
            else if (MainOutputPatchL_Status.Data >= 0xC9 && MainOutputPatchL_Status.Data <= 0xE8)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort FxUnitNumber = (ushort)((MainOutputPatchL_Status.Data - 0xC9) / 2);
                Console.WriteLine("FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex);

                // Main patch uses the same 0xC9 base as send. The first argument is true here, as
                // for the return patch below.
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
            else if (ReturnOutputPatchL_Status.Data >= 0xCB && ReturnOutputPatchL_Status.Data <= 0xEA)
            {
                // The return range starts two higher, so 0xCB gives unit 0 and 0xEA gives (0xEA −
                // 0xCB) / 2 = 15.
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort FxUnitNumber = (ushort)((ReturnOutputPatchL_Status.Data - 0xCB) / 2);
                Console.WriteLine("FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex);

                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
        }

        /// <summary>
        /// Right-side copy of ProcessLeftFxButton, reading the R patch statuses with the same
        /// ranges, order and display flags.
        /// </summary>
        private void ProcessRightFxButton()
        {
            if (SendOutputPatchR_Status.Data >= 0xC9 && SendOutputPatchR_Status.Data <= 0xE8)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                // This is one of the Fx Send's
                ushort FxUnitNumber = (ushort)((SendOutputPatchR_Status.Data - 0xC9) / 2);
                Console.WriteLine("FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex);

                MySurfaceDm.UpdateFxLargeStatusDisplay(false, CurrentStripIndex, FxUnitNumber);

            }
            else if (MainOutputPatchR_Status.Data >= 0xC9 && MainOutputPatchR_Status.Data <= 0xE8)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort FxUnitNumber = (ushort)((MainOutputPatchR_Status.Data - 0xC9) / 2);
                Console.WriteLine("FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex);

                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
            else if (ReturnOutputPatchR_Status.Data >= 0xCB && ReturnOutputPatchR_Status.Data <= 0xEA)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort FxUnitNumber = (ushort)((ReturnOutputPatchR_Status.Data - 0xCB) / 2);
                Console.WriteLine("FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex);

                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
        }

        /// <summary>
        /// Sets MySurfaceDm.ProcessWaves to 1 when the left send or main patch is in 0xE9–0x128 or
        /// the return patch is in 0xEB–0x12A. These ranges start right after the Fx ranges. Nothing
        /// is written when no patch matches.
        /// </summary>
        private void ProcessLeftWavesButton()
        {
            if (SendOutputPatchL_Status.Data >= 0xE9 && SendOutputPatchL_Status.Data <= 0x128)
            {              
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (MainOutputPatchL_Status.Data >= 0xE9 && MainOutputPatchL_Status.Data <= 0x128)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (ReturnOutputPatchL_Status.Data >= 0xEB && ReturnOutputPatchL_Status.Data <= 0x12A)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }

        /// <summary>
        /// Right-side copy of ProcessLeftWavesButton using the R patch statuses.
        /// </summary>
        private void ProcessRightWavesButton()
        {
            if (SendOutputPatchR_Status.Data >= 0xE9 && SendOutputPatchR_Status.Data <= 0x128)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (MainOutputPatchR_Status.Data >= 0xE9 && MainOutputPatchR_Status.Data <= 0x128)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (ReturnOutputPatchR_Status.Data >= 0xEB && ReturnOutputPatchR_Status.Data <= 0x12A)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }


        /// <summary>
        /// Handles hardware knobs and buttons for this strip. A first block resets trims on fine
        /// pushes, then a switch handles encoder turns, insert pushes, Fx and Waves buttons, and
        /// source selects. Requests are written to Changed or Event variables and sent with
        /// NotifySubscriber, while the Status variables are left for EntryPointMessage to update.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            #region switchevent_anyknobwitherrr
            // Mono mode answers only the unsided fine-push ids. The Left and Right variants are
            // answered only in stereo, in the else branch below.
            if (stereovalue == false)
            {
                if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Input_Fine_Pushed) ||
                    (HardwareEvent == HardwareEventIds.InputTrim_Input_Fine_Pushed))
                {
                    // Only a first byte of exactly 1 acts; any other value leaves the trim alone.
                    // The Changed variable is set to 0 and notified, and the Status variable keeps
                    // its old value until the device reports back.
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        // The lookup is on a fixed id that the constructor always adds. The cast
                        // then works because that entry is the StateVarsGain created for it.
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
                else if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Send_Fine_Pushed) ||
                         (HardwareEvent == HardwareEventIds.InputTrim_Send_Fine_Pushed))
                {
                    // Send fine push resets SendTrim_Event, which is the DirectOut_ChangedSV
                    // variable, to 0.
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
                else if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Return_Fine_Pushed) ||
                         (HardwareEvent == HardwareEventIds.InputTrim_Return_Fine_Pushed))
                {
                    // Return fine push resets InsertReturnTrim_Event, which is
                    // ReturnTrim_ChangedSV, to 0.
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
            }
            else
            {
                // In stereo the Left fine pushes reset the same left variables as the mono pushes.
                // This block runs before the id shift applied to the switch further down, so it
                // sees the event id exactly as received.
                if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Input_Left_Fine_Pushed) ||
                    (HardwareEvent == HardwareEventIds.InputTrim_Input_Left_Fine_Pushed))
                {
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
                else if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Send_Left_Fine_Pushed) ||
                         (HardwareEvent == HardwareEventIds.InputTrim_Send_Left_Fine_Pushed))
                {
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
                else if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Return_Left_Fine_Pushed) ||
                         (HardwareEvent == HardwareEventIds.InputTrim_Return_Left_Fine_Pushed))
                {
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
                else if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Input_Right_Fine_Pushed) ||
                         (HardwareEvent == HardwareEventIds.InputTrim_Input_Right_Fine_Pushed))
                {
                    // Right fine pushes reset the R variables: InputTrim_GainR_Changed,
                    // SendTrimR_Event and InsertReturnTrimR_Event.
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_GainR_Changed, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
                else if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Send_Right_Fine_Pushed) ||
                         (HardwareEvent == HardwareEventIds.InputTrim_Send_Right_Fine_Pushed))
                {
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrimR_Event, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
                else if ((HardwareEvent == HardwareEventIds.HardwareOutputTrim_Return_Right_Fine_Pushed) ||
                         (HardwareEvent == HardwareEventIds.InputTrim_Return_Right_Fine_Pushed))
                {
                    if (DataBlock[0] == 1)
                    {
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrimR_Event, out tmp);
                        ((StateVarsGain)tmp).Data = 0;
                        tmp.NotifySubscriber();
                    }
                }
            }
            #endregion

            #region switchevent_leftright_encoders
            // Encoder and button handling. Each gain case starts from the current Status value,
            // not the last requested Changed value, so two turns that arrive before a new status
            // is decoded both start from the same point.
            if (stereovalue == false)
            {
                switch (HardwareEvent)
                {
                    // Both the hardware-output and input-trim versions of this encoder drive the
                    // same input trim variables.
                    case HardwareEventIds.HardwareOutputTrim_Input_Gain:
                    case HardwareEventIds.InputTrim_Input_Gain:
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tmp);
                        StateVars currenttrim;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Status, out currenttrim);
                        uint newgainvalue;
                        float newgaindbvalue;
                        int cursorpostion;

                        uint uit_limitup, it_limitdown;
                        // The clamp bounds are the reverse-map positions for -20 and 20. The
                        // position for -20 is used as the ceiling and the position for 20 as the
                        // floor; the variable names reflect that use.
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out uit_limitup);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out it_limitdown);
                        // Turns the current status gain into a position in the same reverse map,
                        // so the encoder count can be applied as a step count.
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currenttrim).Data, out newgainvalue);
                        cursorpostion = (int)newgainvalue;
                        // DataBlock[1] is the high byte and DataBlock[0] the low byte of a signed
                        // 16-bit count. {0x03, 0x00} gives 3, and {0xFD, 0xFF} gives 0xFFFD, which
                        // is -3 as a short.
                        short datayyx = (Int16)(DataBlock[1] << 8);
                        datayyx |= DataBlock[0];

                        // The count is subtracted from the position: from position 100, a count of
                        // 3 gives 97 and a count of -3 gives 103.
                        cursorpostion -= datayyx;
                        // An int compared with a uint is promoted to long, so a negative position
                        // is less than any bound and lands on the floor instead of wrapping
                        // around.
                        if (cursorpostion > uit_limitup)
                        {
                            newgainvalue = uit_limitup;
                        }
                        else
                        {
                            if (cursorpostion < it_limitdown)
                            {
                                newgainvalue = it_limitdown;
                            }
                            else
                                newgainvalue = (uint)cursorpostion;
                        }


                        // The clamped position is mapped back to a gain through SurfaceBusGainMap,
                        // written to the Changed variable on the next line, and sent out. The
                        // Status variable is left alone.
                        DspDriver.SurfaceBusGainMap.TryGetValue(newgainvalue, out newgaindbvalue);
                        ((StateVarsGain)tmp).Data = newgaindbvalue;
                        tmp.NotifySubscriber();
                        break;
                    // Same position arithmetic as the input trim case, reading SendTrim_Status
                    // (DirectOut_StatusSV) and writing SendTrim_Event (DirectOut_ChangedSV).
                    case HardwareEventIds.HardwareOutputTrim_Send_Gain:
                    case HardwareEventIds.InputTrim_Send_Gain:
                        StateVars tmp2;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tmp2);
                        StateVars currentsendtrim;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Status, out currentsendtrim);
                        uint newsendvalue;
                        float newsenddbvalue;
                        int cursostter;
                        uint it_limitdownt, uit_limitup_t;
                        // Bounds come from the same -20 and 20 reverse lookups, in the same
                        // ceiling and floor roles as the input trim case.
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out uit_limitup_t);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out it_limitdownt);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currentsendtrim).Data, out newsendvalue);
                        cursostter = (int)newsendvalue;
                        short datayzz = (Int16)(DataBlock[1] << 8);
                        datayzz |= DataBlock[0];

                        cursostter -= datayzz;
                        if (cursostter > uit_limitup_t)
                        {
                            newsendvalue = uit_limitup_t;
                        }
                        else
                        {
                            if (cursostter < it_limitdownt)
                            {
                                newsendvalue = it_limitdownt;
                            }
                            else
                                newsendvalue = (uint)cursostter;
                        }



                        DspDriver.SurfaceBusGainMap.TryGetValue(newsendvalue, out newsenddbvalue);
                        ((StateVarsGain)tmp2).Data = newsenddbvalue;
                        tmp2.NotifySubscriber();
                        break;
                    // Same arithmetic again, reading InsertReturnTrim_Status and writing
                    // InsertReturnTrim_Event.
                    case HardwareEventIds.HardwareOutputTrim_Return_Gain:
                    case HardwareEventIds.InputTrim_Return_Gain:
                        StateVars tmp3;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tmp3);
                        StateVars currentreturntrim;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Status, out currentreturntrim);
                        uint newreturnvalue;
                        float newreturndbvalue;
                        int curropost;

                        uint it_down, it_uplimit;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out it_uplimit);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out it_down);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currentreturntrim).Data, out newreturnvalue);
                        curropost = (int)newreturnvalue;
                        short datayyxxz = (Int16)(DataBlock[1] << 8);
                        datayyxxz |= DataBlock[0];

                        curropost -= datayyxxz;
                        if (curropost > it_uplimit)
                        {
                            newreturnvalue = it_uplimit;
                        }
                        else
                        {
                            if (curropost < it_down)
                            {
                                newreturnvalue = it_down;
                            }
                            else
                                newreturnvalue = (uint)curropost;
                        }


                        DspDriver.SurfaceBusGainMap.TryGetValue(newreturnvalue, out newreturndbvalue);
                        ((StateVarsGain)tmp3).Data = newreturndbvalue;
                        tmp3.NotifySubscriber();
                        break;

                    // Sends Insert_Changed without changing it. process_Insert_Status has already
                    // set it to the inverse of the last decoded Insert_Status, so the push asks
                    // for the opposite state. If no status has arrived yet, it sends the initial
                    // 0.
                    case HardwareEventIds.InputTrim_Insert_Pushed:
                        StateVars tmp4;
                        SvMap.TryGetValue(InputTrimSvIds.Insert_Changed, out tmp4);
                        StateVarsSwitch temptmp = (StateVarsSwitch)tmp4;

                        tmp4.NotifySubscriber();
                        break;

                    // In mono mode the right insert button is accepted and does nothing.
                    case HardwareEventIds.InputTrim_InsertR_Pushed:
                        break;
                    #region Fx_Button_Event_Handler        
                    // Fx and Waves buttons print the event name to the console before acting on
                    // the matching side.
                    case HardwareEventIds.HardwareOutputTrim_Fx_Left:
                        Console.WriteLine("HardwareOutputTrim_Fx_Left");
                        ProcessLeftFxButton();
                        break;
                    case HardwareEventIds.HardwareOutputTrim_Fx_Right:
                        Console.WriteLine("HardwareOutputTrim_Fx_Right");
                        ProcessRightFxButton();
                        break;
                    #endregion
                    #region Waves_Button_Event_Handler        
                    case HardwareEventIds.HardwareOutputTrim_Waves_Left:
                        Console.WriteLine("HardwareOutputTrim_Waves_Left");
                        ProcessLeftWavesButton();
                        break;
                    case HardwareEventIds.HardwareOutputTrim_Waves_Right:
                        Console.WriteLine("HardwareOutputTrim_Waves_Right");
                        ProcessRightWavesButton();
                        break;
                    #endregion
                    #region Source_Select_Direct
                    // Each source-select button moves its selection one step round the cycle. The
                    // braces only scope the call.
                    case HardwareEventIds.InputTrim_Direct_SelectLeft:
                        {
                            ProcessLeftDirectSource();
                        }
                        break;
                    case HardwareEventIds.InputTrim_Direct_SelectRight:
                        {
                            ProcessRightDirectSource();
                        }
                        break;
                    #endregion
                    #region Source_Select_Sends
                    case HardwareEventIds.InputTrim_Send_SelectLeft:
                        {
                            ProcessLeftSendSource();
                        }
                        break;
                    case HardwareEventIds.InputTrim_Send_SelectRight:
                        {
                            ProcessRightSendSource();
                        }
                        break;
                    #endregion
                }
            }
            else
            {
                // In stereo, an id whose numeric value is from 0x65 to 0x7C inclusive is moved to
                // the next enum value. Every case in the switch below is matched against that
                // shifted id.
                if (((ushort)HardwareEvent >= 0x65) && ((ushort)HardwareEvent <= 0x7C))
                    HardwareEvent += 1;
                switch (HardwareEvent)
                {
                    // Left input trim in stereo uses the same variables and arithmetic as the mono
                    // input trim case.
                    case HardwareEventIds.HardwareOutputTrim_Input_Left_Gain:
                    case HardwareEventIds.InputTrim_Input_Left_Gain:
                        StateVars tmp;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tmp);
                        StateVars currenttrim;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Status, out currenttrim);
                        uint newgainvalue;
                        float newgaindbvalue;
                        int cursorpostion;

                        uint uit_limitup, it_limitdown;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out uit_limitup);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out it_limitdown);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currenttrim).Data, out newgainvalue);
                        cursorpostion = (int)newgainvalue;
                        short datayyx = (Int16)(DataBlock[1] << 8);
                        datayyx |= DataBlock[0];

                        cursorpostion -= datayyx;
                        if (cursorpostion > uit_limitup)
                        {
                            newgainvalue = uit_limitup;
                        }
                        else
                        {
                            if (cursorpostion < it_limitdown)
                            {
                                newgainvalue = it_limitdown;
                            }
                            else
                                newgainvalue = (uint)cursorpostion;
                        }

                        DspDriver.SurfaceBusGainMap.TryGetValue(newgainvalue, out newgaindbvalue);
                        ((StateVarsGain)tmp).Data = newgaindbvalue;
                        tmp.NotifySubscriber();
                        break;
                    // Left send trim in stereo uses the same variables and arithmetic as the mono
                    // send case.
                    case HardwareEventIds.HardwareOutputTrim_Send_Left_Gain:
                    case HardwareEventIds.InputTrim_Send_Left_Gain:
                        StateVars tmp2;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tmp2);
                        StateVars currentsendtrim;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Status, out currentsendtrim);
                        uint newsendvalue;
                        float newsenddbvalue;
                        int cursostter;
                        uint it_limitdownt, uit_limitup_t;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out uit_limitup_t);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out it_limitdownt);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currentsendtrim).Data, out newsendvalue);
                        cursostter = (int)newsendvalue;
                        short datayzz = (Int16)(DataBlock[1] << 8);
                        datayzz |= DataBlock[0];

                        cursostter -= datayzz;
                        if (cursostter > uit_limitup_t)
                        {
                            newsendvalue = uit_limitup_t;
                        }
                        else
                        {
                            if (cursostter < it_limitdownt)
                            {
                                newsendvalue = it_limitdownt;
                            }
                            else
                                newsendvalue = (uint)cursostter;
                        }

                        DspDriver.SurfaceBusGainMap.TryGetValue(newsendvalue, out newsenddbvalue);
                        ((StateVarsGain)tmp2).Data = newsenddbvalue;
                        tmp2.NotifySubscriber();
                        break;
                    // Left return trim in stereo uses the same variables and arithmetic as the
                    // mono return case.
                    case HardwareEventIds.HardwareOutputTrim_Return_Left_Gain:
                    case HardwareEventIds.InputTrim_Return_Left_Gain:
                        StateVars tmp3;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tmp3);
                        StateVars currentreturntrim;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Status, out currentreturntrim);
                        uint newreturnvalue;
                        float newreturndbvalue;
 
                        int curropost;

                        uint it_down, it_uplimit;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out it_uplimit);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out it_down);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currentreturntrim).Data, out newreturnvalue);
                        curropost = (int)newreturnvalue;
                        short datayyxxz = (Int16)(DataBlock[1] << 8);
                        datayyxxz |= DataBlock[0];

                        curropost -= datayyxxz;
                        if (curropost > it_uplimit)
                        {
                            newreturnvalue = it_uplimit;
                        }
                        else
                        {
                            if (curropost < it_down)
                            {
                                newreturnvalue = it_down;
                            }
                            else
                                newreturnvalue = (uint)curropost;
                        }

                        DspDriver.SurfaceBusGainMap.TryGetValue(newreturnvalue, out newreturndbvalue);
                        ((StateVarsGain)tmp3).Data = newreturndbvalue;
                        tmp3.NotifySubscriber();
                        break;

                    // In stereo the right insert button sends InsertReturnR_Event.
                    // process_InsertRight_Status has already set it to the inverse of
                    // InsertReturnR_Status, so the push asks for the opposite state.
                    case HardwareEventIds.InputTrim_InsertR_Pushed:
                        StateVars tmpr4;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnR_Event, out tmpr4);
                        StateVarsSwitch temptmpr4 = (StateVarsSwitch)tmpr4;

                        tmpr4.NotifySubscriber();
                        break;

                    // The left insert push behaves as in mono mode.
                    case HardwareEventIds.InputTrim_Insert_Pushed:
                        StateVars tmp4;
                        SvMap.TryGetValue(InputTrimSvIds.Insert_Changed, out tmp4);
                        StateVarsSwitch temptmp = (StateVarsSwitch)tmp4;

                        tmp4.NotifySubscriber();
                        break;              

                    // Right input trim reads InputTrim_GainR_Status and writes
                    // InputTrim_GainR_Changed, using the same bounds and arithmetic as the left
                    // side.
                    case HardwareEventIds.HardwareOutputTrim_Input_Right_Gain:
                    case HardwareEventIds.InputTrim_Input_Right_Gain:
                        StateVars tmp5;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_GainR_Changed, out tmp5);
                        StateVars currentright;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_GainR_Status, out currentright);
                        uint newrightvalue;
                        float newrightdbvalue;
                        int cursorrightpostion;
                        uint ir_limitup, ir_limitdown;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out ir_limitup);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out ir_limitdown);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currentright).Data, out newrightvalue);
                        cursorrightpostion = (int)newrightvalue;
                        short datarightgain = (Int16)(DataBlock[1] << 8);
                        datarightgain |= DataBlock[0];

                        cursorrightpostion -= datarightgain;
                        if (cursorrightpostion > ir_limitup)
                        {
                            newrightvalue = ir_limitup;
                        }
                        else
                        {
                            if (cursorrightpostion < ir_limitdown)
                            {
                                newrightvalue = ir_limitdown;
                            }
                            else
                                newrightvalue = (uint)cursorrightpostion;
                        }

                        DspDriver.SurfaceBusGainMap.TryGetValue(newrightvalue, out newrightdbvalue);
                        ((StateVarsGain)tmp5).Data = newrightdbvalue;
                        tmp5.NotifySubscriber();
                        break;
                    // Right send trim reads SendtrinmR_Status (DirectOutRight_StatusSV) and writes
                    // SendTrimR_Event (DirectOutRight_ChangedSV).
                    case HardwareEventIds.HardwareOutputTrim_Send_Right_Gain:
                    case HardwareEventIds.InputTrim_Send_Right_Gain:
                        StateVars tmpr2;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrimR_Event, out tmpr2);
                        StateVars currentrightsend;
                        SvMap.TryGetValue(InputTrimSvIds.SendtrinmR_Status, out currentrightsend);
                        uint newrighsendtvalue;
                        float newrighsenddbvalue;
                        int cursorrighsendttpostion;
                        uint sendir_limitup, sendir_limitdown;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out sendir_limitup);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out sendir_limitdown);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currentrightsend).Data, out newrighsendtvalue);
                        cursorrighsendttpostion = (int)newrighsendtvalue;
                        short datarightsend = (Int16)(DataBlock[1] << 8);
                        datarightsend |= DataBlock[0];

                        cursorrighsendttpostion -= datarightsend;
                        if (cursorrighsendttpostion > sendir_limitup)
                        {
                            newrighsendtvalue = sendir_limitup;
                        }
                        else
                        {
                            if (cursorrighsendttpostion < sendir_limitdown)
                            {
                                newrighsendtvalue = sendir_limitdown;
                            }
                            else
                                newrighsendtvalue = (uint)cursorrighsendttpostion;
                        }

                        DspDriver.SurfaceBusGainMap.TryGetValue(newrighsendtvalue, out newrighsenddbvalue);
                        ((StateVarsGain)tmpr2).Data = newrighsenddbvalue;
                        tmpr2.NotifySubscriber();
                        break;

                    // Right return trim reads InsertReturnTrimR_Status and writes
                    // InsertReturnTrimR_Event.
                    case HardwareEventIds.HardwareOutputTrim_Return_Right_Gain:
                    case HardwareEventIds.InputTrim_Return_Right_Gain:
                        StateVars tmpr3;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrimR_Event, out tmpr3);
                        StateVars currentrightr;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrimR_Status, out currentrightr);
                        uint newrightretvalue;
                        float newrighretdbvalue;
                        int cursorrightretpostion;
                        uint retir_limitup, retir_limitdown;
                        // The names are swapped relative to the other cases: retir_limitdown holds
                        // the -20 position and is used as the ceiling, and retir_limitup holds the
                        // 20 position and is used as the floor. The clamp is therefore the same as
                        // in every other gain case.
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(-20, out retir_limitdown);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(20, out retir_limitup);
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)currentrightr).Data, out newrightretvalue);
                        cursorrightretpostion = (int)newrightretvalue;
                        short datarightreturn = (Int16)(DataBlock[1] << 8);
                        datarightreturn |= DataBlock[0];

                        cursorrightretpostion -= datarightreturn;
                        if (cursorrightretpostion > retir_limitdown)
                        {
                            newrightretvalue = retir_limitdown;
                        }
                        else
                        {
                            if (cursorrightretpostion < retir_limitup)
                            {
                                newrightretvalue = retir_limitup;
                            }
                            else
                                newrightretvalue = (uint)cursorrightretpostion;
                        }

                        DspDriver.SurfaceBusGainMap.TryGetValue(newrightretvalue, out newrighretdbvalue);
                        ((StateVarsGain)tmpr3).Data = newrighretdbvalue;
                        tmpr3.NotifySubscriber();
                        break;
                    #region Fx_Button_Event_Handler        
                    // Fx, Waves and source-select buttons behave the same in stereo, but they are
                    // matched after the id shift above.
                    case HardwareEventIds.HardwareOutputTrim_Fx_Left:
                        Console.WriteLine("HardwareOutputTrim_Fx_Left");
                        ProcessLeftFxButton();
                        break;
                    case HardwareEventIds.HardwareOutputTrim_Fx_Right:
                        Console.WriteLine("HardwareOutputTrim_Fx_Right");
                        ProcessRightFxButton();
                        break;
                    #endregion
                    #region Waves_Button_Event_Handler        
                    case HardwareEventIds.HardwareOutputTrim_Waves_Left:
                        Console.WriteLine("HardwareOutputTrim_Waves_Left");
                        ProcessLeftWavesButton();
                        break;
                    case HardwareEventIds.HardwareOutputTrim_Waves_Right:
                        Console.WriteLine("HardwareOutputTrim_Waves_Right");
                        ProcessRightWavesButton();
                        break;
                    #endregion
                    #region Source_Select_Direct
                    case HardwareEventIds.InputTrim_Direct_SelectLeft:
                        {
                            ProcessLeftDirectSource();
                        }
                        break;
                    case HardwareEventIds.InputTrim_Direct_SelectRight:
                        {
                            ProcessRightDirectSource();
                        }
                        break;
                    #endregion
                    #region Source_Select_Sends
                    case HardwareEventIds.InputTrim_Send_SelectLeft:
                        {
                            ProcessLeftSendSource();
                        }
                        break;
                    case HardwareEventIds.InputTrim_Send_SelectRight:
                        {
                            ProcessRightSendSource();
                        }
                        break;
                    #endregion
                }
            }
            #endregion

        }

        /// <summary>
        /// Binds status ids to controls of the given window and remembers the window for the name
        /// and bus-mode refreshes. The window must be an OutputTrimExtendedWnd, or the casts throw
        /// InvalidCastException. Until this has run, EntryPointMessage finds no control for any id.
        /// </summary>
        public void MapSVIdsToWndObjMap(System.Windows.Window wnd)
        {
            inputtrim_wnd = wnd;
            // Clearing first lets this run again for a new window without Add throwing on a
            // duplicate key.
            WindObjMap.Clear();
            // Add here all channel strips input trim object controls
            WindObjMap.Add(InputTrimSvIds.Insert_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            // Neither bypass status is mapped. Their messages run the toggle handler but refresh
            // no control.
            WindObjMap.Add(InputTrimSvIds.InsertEnable_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnTrim_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendTrim_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InputTrim_Gain_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            // ChannelName and Bus_Mode go to BusNameText. The ChannelName refresh casts that
            // control to SizableTextControl, and the Bus_Mode refresh changes the window's buttons
            // instead of this control.
            WindObjMap.Add(InputTrimSvIds.ChannelName, ((OutputTrimExtendedWnd)wnd).BusNameText);
            WindObjMap.Add(InputTrimSvIds.Bus_Mode, ((OutputTrimExtendedWnd)wnd).BusNameText);
            WindObjMap.Add(InputTrimSvIds.MainOutputPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.MainOutputPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutputPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);

            // Right-side statuses share OutputTrimLargeCtrl with the left ones.
            // UpdateSingleInputTrimControl chooses the right-side property from the id.
            WindObjMap.Add(InputTrimSvIds.InputTrim_GainR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnEnableR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnTrimR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendtrinmR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl); 
            WindObjMap.Add(InputTrimSvIds.MainOutputNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);         
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutPatchNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.MainOutputPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutputPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);

            //Add Source Selects To Object map
            WindObjMap.Add(InputTrimSvIds.DirectOutputAudio_SourceL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            // The source-select statuses go to the same large control. Their Event ids stay
            // unmapped like every other outgoing id.
            WindObjMap.Add(InputTrimSvIds.SendAudio_SourceL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutputAudio_SourceR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendAudio_SourceR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
        }

        /// <summary>
        /// Runs after InputTrim_ByPass_Status is decoded. Changed becomes 0 when Status is 1 and 1
        /// for any other value, so Status 0 gives 1, Status 1 gives 0, and Status 2 also gives 1.
        /// </summary>
        private void process_InputTrim_ByPass_Status(InputTrimSvIds SvID)
        {
            if (InputTrim_ByPass_StatusSV.Data == 0x01)
            {
                InputTrim_ByPass_ChangedSV.Data = 0;
            }
            else
            {
                InputTrim_ByPass_ChangedSV.Data = 0x01;
            }
        }
        /// <summary>
        /// Same inversion for the left insert. Its result is what InputTrim_Insert_Pushed later
        /// sends.
        /// </summary>
        private void process_Insert_Status(InputTrimSvIds SvID)
        {
            if (Insert_StatusSV.Data == 0x01)
            {
                Insert_ChangedSV.Data = 0;
            }
            else
            {
                Insert_ChangedSV.Data = 0x01;
            }
        }
        /// <summary>
        /// Same inversion for the left insert enable.
        /// </summary>
        private void process_InsertEnable_Status(InputTrimSvIds SvID)
        {
            if (InsertEnable_StatusSV.Data == 0x01)
            {
                InsertEnable_ChangedSV.Data = 0;
            }
            else
            {
                InsertEnable_ChangedSV.Data = 0x01;
            }
        }
        /// <summary>
        /// Same inversion for the right bypass.
        /// </summary>
        private void process_InputTrim_ByPassRight_Status(InputTrimSvIds SvID)
        {
            if (InputTrim_ByPassRight_StatusSV.Data == 0x01)
            {
                InputTrim_ByPassRight_ChangedSV.Data = 0;
            }
            else
            {
                InputTrim_ByPassRight_ChangedSV.Data = 0x01;
            }
        }
        /// <summary>
        /// Same inversion for the right insert. Its result is what the stereo
        /// InputTrim_InsertR_Pushed later sends.
        /// </summary>
        private void process_InsertRight_Status(InputTrimSvIds SvID)
        {
            if (InsertRight_StatusSV.Data == 0x01)
            {
                InsertRight_ChangedSV.Data = 0;
            }
            else
            {
                InsertRight_ChangedSV.Data = 0x01;
            }
        }
        /// <summary>
        /// Same inversion for the right insert enable.
        /// </summary>
        private void process_InsertEnableRight_Status(InputTrimSvIds SvID)
        {
            if (InsertEnableRight_StatusSV.Data == 0x01)
            {
                InsertEnableRight_ChangedSV.Data = 0;
            }
            else
            {
                InsertEnableRight_ChangedSV.Data = 0x01;
            }
        }

        /// <summary>
        /// Sets the Waves and Fx flags on the OutputTrim control from all four left patch numbers,
        /// direct included. Waves ranges are tested first: when any patch is in one,
        /// WavesPatchedL_Value becomes 1 and FxPatchedL_Value is not written, so it keeps its
        /// earlier value. Otherwise Waves is set to 0 and the Fx flag follows the Fx ranges. For
        /// example, Send 0xD0 with the others at 1 gives Waves 0 and Fx 1.
        /// </summary>
        private void UpdateFxIconLeft(System.Windows.Controls.UserControl r)
        {
            if ((MainOutputPatchL_Status.Data >= 0xE9 && MainOutputPatchL_Status.Data <= 0x128)
                || (DirectOutputPatchL_Status.Data >= 0xE9 && DirectOutputPatchL_Status.Data <= 0x128)
                || (SendOutputPatchL_Status.Data >= 0xE9 && SendOutputPatchL_Status.Data <= 0x128)
                || (ReturnOutputPatchL_Status.Data >= 0xEB && ReturnOutputPatchL_Status.Data <= 0x12A))
            {
                ((MelriRa.GUIControls.OutputTrim)r).WavesPatchedL_Value = 0x01;
            }
            else
            {
                ((MelriRa.GUIControls.OutputTrim)r).WavesPatchedL_Value = 0x00;

                // Fx test: 0xC9–0xE8 for main, direct and send, and 0xCB–0xEA for return,
                // mirroring the two-higher return offset used in ProcessLeftFxButton.
                if ((MainOutputPatchL_Status.Data >= 0xC9 && MainOutputPatchL_Status.Data <= 0xE8)
                     || (DirectOutputPatchL_Status.Data >= 0xC9 && DirectOutputPatchL_Status.Data <= 0xE8)
                     || (SendOutputPatchL_Status.Data >= 0xC9 && SendOutputPatchL_Status.Data <= 0xE8)
                     || (ReturnOutputPatchL_Status.Data >= 0xCB && ReturnOutputPatchL_Status.Data <= 0xEA))
                {
                    ((MelriRa.GUIControls.OutputTrim)r).FxPatchedL_Value = 0x01;
                }
                else
                {
                    ((MelriRa.GUIControls.OutputTrim)r).FxPatchedL_Value = 0x00;
                }
            }
           
        }

        /// <summary>
        /// Right-side copy of UpdateFxIconLeft using the R patch statuses and the R flags on the
        /// control.
        /// </summary>
        private void UpdateFxIconRight(System.Windows.Controls.UserControl r)
        {
            if ((MainOutputPatchR_Status.Data >= 0xE9 && MainOutputPatchR_Status.Data <= 0x128)
                || (DirectOutputPatchR_Status.Data >= 0xE9 && DirectOutputPatchR_Status.Data <= 0x128)
                || (SendOutputPatchR_Status.Data >= 0xE9 && SendOutputPatchR_Status.Data <= 0x128)
                || (ReturnOutputPatchR_Status.Data >= 0xEB && ReturnOutputPatchR_Status.Data <= 0x12A))
            {
                ((MelriRa.GUIControls.OutputTrim)r).WavesPatchedR_Value = 0x01;
            }
            else
            {
                ((MelriRa.GUIControls.OutputTrim)r).WavesPatchedR_Value = 0x00;

                if ((MainOutputPatchR_Status.Data >= 0xC9 && MainOutputPatchR_Status.Data <= 0xE8)
                     || (DirectOutputPatchR_Status.Data >= 0xC9 && DirectOutputPatchR_Status.Data <= 0xE8)
                     || (SendOutputPatchR_Status.Data >= 0xC9 && SendOutputPatchR_Status.Data <= 0xE8)
                     || (ReturnOutputPatchR_Status.Data >= 0xCB && ReturnOutputPatchR_Status.Data <= 0xEA))
                {
                    ((MelriRa.GUIControls.OutputTrim)r).FxPatchedR_Value = 0x01;
                }
                else
                {
                    ((MelriRa.GUIControls.OutputTrim)r).FxPatchedR_Value = 0x00;
                }
            }
        }

        /// <summary>
        /// Moves the left direct-out source one step from the current Status: 0x0000 → 0x0200 →
        /// 0x0100 → 0x0300 → 0x0000. The result is written to the Event variable and notified, and
        /// the Status changes only when the device reports it.
        /// </summary>
        private void ProcessLeftDirectSource()
        {
            switch ((MixerSourceSelect)DirectOutputAudio_SourceL_Status.Data)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceL_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceL_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceL_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceL_Event.Data = 0x0000;
                    break;
                default:
                    // A status that is none of the four values restarts the cycle at 0x0000, the
                    // same as PostFader.
                    DirectOutputAudio_SourceL_Event.Data = 0x0000;
                    break;
            }
            DirectOutputAudio_SourceL_Event.NotifySubscriber();
        }

        /// <summary>
        /// Right direct-out copy of ProcessLeftDirectSource with the same cycle and default.
        /// </summary>
        private void ProcessRightDirectSource()
        {
            switch ((MixerSourceSelect)DirectOutputAudio_SourceR_Status.Data)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceR_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceR_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceR_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceR_Event.Data = 0x0000;
                    break;
                default:
                    DirectOutputAudio_SourceR_Event.Data = 0x0000;
                    break;
            }
            DirectOutputAudio_SourceR_Event.NotifySubscriber();
        }

        /// <summary>
        /// Left send source, cycled the same way from SendAudio_SourceL_Status into
        /// SendAudio_SourceL_Event.
        /// </summary>
        private void ProcessLeftSendSource()
        {
            switch ((MixerSourceSelect)SendAudio_SourceL_Status.Data)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceL_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceL_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceL_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceL_Event.Data = 0x0000;
                    break;
                default:
                    SendAudio_SourceL_Event.Data = 0x0000;
                    break;
            }
            SendAudio_SourceL_Event.NotifySubscriber();
        }
        /// <summary>
        /// Right send source, cycled the same way from SendAudio_SourceR_Status into
        /// SendAudio_SourceR_Event.
        /// </summary>
        private void ProcessRightSendSource()
        {
            switch ((MixerSourceSelect)SendAudio_SourceR_Status.Data)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceR_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceR_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceR_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceR_Event.Data = 0x0000;
                    break;
                default:
                    SendAudio_SourceR_Event.Data = 0x0000;
                    break;
            }
            SendAudio_SourceR_Event.NotifySubscriber();
        }

       

        /// <summary>
        /// Returns true for odd values, negatives included, since -3 % 2 is -1, which is not 0. The
        /// 1 and 0 checks give the same answers the modulo would.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1)
                return true;

            if (value == 0)
                return false;

            return value % 2 != 0;
        }
        #endregion
        #region Class_UI_UpdateSvIDs_InputTrim
        /// <summary>
        /// Signature used with BeginInvoke so the refresh can run on the control's dispatcher
        /// thread.
        /// </summary>
        private delegate void UpdateSingleInputGainStatus(UserControl r, int objtype, InputTrimSvIds SvID);
        /// <summary>
        /// Runs on the UI dispatcher and copies the state for one id onto its control. r is the
        /// control WindObjMap holds for that id. The patch and send-trim cases also push the
        /// current four patch numbers to the socket-assign controller when one exists.
        /// </summary>
        private void UpdateSingleInputTrimControl(UserControl r, int objtype, InputTrimSvIds SvID)
        {
            switch (SvID)
            {
                case InputTrimSvIds.ChannelName:                    
                    // Mono mode takes the name at CurrentStripIndex. For example, index 3 with
                    // eight names shows entry 3, and index 8 shows "Error 0001" and logs it.
                    if (stereovalue == false)
                    {
                        if (CurrentStripIndex < MainSurfaceDm.BusNamesArr.Length && CurrentStripIndex >= 0)
                        {
                            ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[CurrentStripIndex];
                        }
                        else
                        {
                            ((SizableTextControl)r).Text_Value = "Error 0001";
                            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Error 0001");
                        }
                    }
                    else
                    {
                        // In stereo with MaxMixChannels at 0, the name is still taken at
                        // CurrentStripIndex, and an out-of-range index shows "Error 0002".
                        if (BaseObject.MaxMixChannels == 0)
                        {
                            if (CurrentStripIndex < MainSurfaceDm.BusNamesArr.Length && CurrentStripIndex >= 0)
                            {
                                ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[CurrentStripIndex];
                            }
                            else
                            {
                                ((SizableTextControl)r).Text_Value = "Error 0002";
                                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Error 0002");
                            }
                        }
                        else
                        {
                            // With MaxMixChannels non-zero, an odd index uses its own name and an
                            // even index uses the one below. For example, index 5 shows entry 5,
                            // index 4 shows entry 3, and index 0 fails the ≥ 1 test and shows
                            // "Error 0003".
                            bool ishdxilinx = IsOdd(CurrentStripIndex);
                            if (ishdxilinx == true)
                            {
                                if (CurrentStripIndex < MainSurfaceDm.BusNamesArr.Length && CurrentStripIndex >= 0)
                                {
                                    ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[CurrentStripIndex];
                                }
                                else
                                {
                                    ((SizableTextControl)r).Text_Value = "Error 0002";
                                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Error 0002");
                                }
                            }
                            else
                            {
                                if ((CurrentStripIndex - 1) < MainSurfaceDm.BusNamesArr.Length && CurrentStripIndex >= 1)
                                {
                                    ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[CurrentStripIndex - 1];
                                }
                                else
                                {
                                    ((SizableTextControl)r).Text_Value = "Error 0003";
                                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Error 0003");
                                }
                            }
                        }
                    }
                    // Whatever happened above, the window's lblIG label is set from ChannelSV. A
                    // null value is stored back as "No String", so later refreshes also see that
                    // text.
                    if (ChannelSV.Data == null)
                    {
                        ChannelSV.Data = "No String";
                    }
                    ((OutputTrimExtendedWnd)inputtrim_wnd).lblIG.Content = " : " + ChannelSV.Data;
                    break;

                case InputTrimSvIds.Bus_Mode:
                    // Both are out arguments, so GetBusMode_StereoVal_FromIndex must assign them.
                    // The starting values of 4 and 0 never reach the switch.
                    int _busmode = 4;
                    int _stereo = 0;
                    ((OutputTrimExtendedWnd)inputtrim_wnd).GetBusMode_StereoVal_FromIndex(CurrentStripIndex, out _busmode, out _stereo);

                    ((OutputTrimExtendedWnd)inputtrim_wnd).btnAux.Visibility = Visibility.Visible;
                    ((OutputTrimExtendedWnd)inputtrim_wnd).btnGroup.Visibility = Visibility.Visible;
                    ((OutputTrimExtendedWnd)inputtrim_wnd).btnMatrix.Visibility = Visibility.Visible;
                    ((OutputTrimExtendedWnd)inputtrim_wnd).btnStereo.Visibility = Visibility.Visible;

                    // Modes 0, 1 and 2 show Aux, Group and Matrix at full opacity in turn, with
                    // the other two at 0.5.
                    switch (_busmode)
                    {
                        case 0:
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnAux.Opacity = 1;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnGroup.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnMatrix.Opacity = 0.5;
                            break;
                        case 1:
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnAux.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnGroup.Opacity = 1;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnMatrix.Opacity = 0.5;
                            break;
                        case 2:
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnAux.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnGroup.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnMatrix.Opacity = 1;
                            break;
                        default:
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnAux.Visibility = Visibility.Hidden;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnGroup.Visibility = Visibility.Hidden;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnMatrix.Visibility = Visibility.Hidden;
                            ((OutputTrimExtendedWnd)inputtrim_wnd).btnStereo.Visibility = Visibility.Hidden;
                            // Any other mode hides all four buttons and returns before the stereo
                            // handling, so the stereo button, StereoValue_Value and
                            // stckAllButtons_2 keep their previous state.
                            return;
                    }

                    // A stereo value above 0 lights the stereo button, marks the large control
                    // stereo, and shows the second button stack. Otherwise that stack is
                    // collapsed.
                    if (_stereo > 0)
                    {
                        ((OutputTrimExtendedWnd)inputtrim_wnd).btnStereo.Opacity = 1;

                        ((OutputTrimExtendedWnd)inputtrim_wnd).OutputTrimLargeCtrl.StereoValue_Value = true;
                        ((OutputTrimExtendedWnd)inputtrim_wnd).stckAllButtons_2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ((OutputTrimExtendedWnd)inputtrim_wnd).btnStereo.Opacity = 0.5;
                        ((OutputTrimExtendedWnd)inputtrim_wnd).OutputTrimLargeCtrl.StereoValue_Value = false;
                        ((OutputTrimExtendedWnd)inputtrim_wnd).stckAllButtons_2.Visibility = Visibility.Collapsed;
                    }

                    break;
                #region string_traces
                // Switch statuses are copied straight onto the matching left or right properties
                // of the OutputTrim control.
                case InputTrimSvIds.Insert_Status:
                    ((OutputTrim)r).InsertSV_Value = Insert_StatusSV.Data;
                    break;

                case InputTrimSvIds.InsertReturnR_Status:
                    ((OutputTrim)r).InsertSVRight_Value = InsertRight_StatusSV.Data;
                    break;
                case InputTrimSvIds.InsertEnable_Status:
                    ((OutputTrim)r).InsertEnableSV_Value = InsertEnable_StatusSV.Data;
                    break;


                case InputTrimSvIds.InsertReturnEnableR_Status:
                    ((OutputTrim)r).InsertEnableSVRight_Value = InsertEnableRight_StatusSV.Data;
                    break;

                // The send-trim status goes to the control's DirectOutSV_Value. It then resends
                // all four left patch numbers, read through the MainAudioPatchLeft group of
                // properties, to the socket-assign controller, which is skipped when that
                // controller is null.
                case InputTrimSvIds.SendTrim_Status:
                    ((OutputTrim)r).DirectOutSV_Value = DirectOut_StatusSV.Data;
                    if(MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(MainAudioPatchLeft, ReturnAudioPatchLeft, SendOutputAudioPatchLeft, DirectOutputAudioPatchLeft);
                    }
                    break;
                case InputTrimSvIds.SendtrinmR_Status:
                    ((OutputTrim)r).DirectOutSVRight_Value = DirectOutRight_StatusSV.Data;
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupRightOutputPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight);
                    }
                    break;
                // Every patch status case refreshes the Fx and Waves flags for its side and then
                // resends that side's four patch numbers. A change to any one patch therefore
                // updates the whole set.
                case InputTrimSvIds.MainOutputPatchL_Status:
                    UpdateFxIconLeft(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(MainAudioPatchLeft, ReturnAudioPatchLeft, SendOutputAudioPatchLeft, DirectOutputAudioPatchLeft);
                    }
                    break;

                case InputTrimSvIds.SendPatchL_Status:
                    UpdateFxIconLeft(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(MainAudioPatchLeft, ReturnAudioPatchLeft, SendOutputAudioPatchLeft, DirectOutputAudioPatchLeft);
                    }
                    break;
                case InputTrimSvIds.InsertReturnPatchL_Status:
                    UpdateFxIconLeft(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(MainAudioPatchLeft, ReturnAudioPatchLeft, SendOutputAudioPatchLeft, DirectOutputAudioPatchLeft);
                    }
                    break;
                //----------------------------
                case InputTrimSvIds.MainOutputPatchR_Status:
                    UpdateFxIconRight(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupRightOutputPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight);
                    }
                    break;
                case InputTrimSvIds.DirectOutputPatchR_Status:
                    UpdateFxIconRight(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupRightOutputPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight);
                    }
                    break;           
                case InputTrimSvIds.DirectOutputPatchL_Status:
                    UpdateFxIconLeft(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(MainAudioPatchLeft, ReturnAudioPatchLeft, SendOutputAudioPatchLeft, DirectOutputAudioPatchLeft);
                    }
                    break;
                case InputTrimSvIds.SendPatchR_Status:
                    UpdateFxIconRight(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupRightOutputPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight);
                    }
                    break;
                case InputTrimSvIds.InsertReturnPatchR_Status:
                    UpdateFxIconRight(r);
                    if (MySurfaceDm.SocketAssignController != null)
                    {
                        MySurfaceDm.SocketAssignController.SetupRightOutputPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight);
                    }
                    break;      
                //*******************
                case InputTrimSvIds.MainOutputPatchNameL_Status:
                    // Each name case replaces a null with "No String" in the state variable before
                    // copying it. The variable stays changed afterwards.
                    if (MainOutputNameL_Status.Data == null)
                    {
                        MainOutputNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).MainOutNameL_Value = MainOutputNameL_Status.Data;
                    break;
                case InputTrimSvIds.MainOutputNameR_Status:
                    if (MainOutputNameR_Status.Data == null)
                    {
                        MainOutputNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).MainOutputNameR_Value = MainOutputNameR_Status.Data;
                    break; 
                case InputTrimSvIds.SendPatchNameL_Status:
                    if (SendPatchNameL_Status.Data == null)
                    {
                        SendPatchNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).SendOutputNameL_Value = SendPatchNameL_Status.Data;
                    break;
                case InputTrimSvIds.SendPatchNameR_Status:
                    if (SendPatchNameR_Status.Data == null)
                    {
                        SendPatchNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).SendOutputNameR_Value = SendPatchNameR_Status.Data;
                    break;
                case InputTrimSvIds.InsertReturnPatchNameL_Status:
                    if (InsertReturnPatchNameL_Status.Data == null)
                    {
                        InsertReturnPatchNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).ReturnNameL_Value = InsertReturnPatchNameL_Status.Data;
                    break;
                case InputTrimSvIds.InsertReturnPatchNameR_Status:
                    if (InsertReturnPatchNameR_Status.Data == null)
                    {
                        InsertReturnPatchNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).ReturnNameR_Value = InsertReturnPatchNameR_Status.Data;
                    break;
                case InputTrimSvIds.DirectOutPatchNameL_Status:
                    if (DirectOutPatchNameL_Status.Data == null)
                    {
                        DirectOutPatchNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).DirectOutputNameL_Value = DirectOutPatchNameL_Status.Data;
                    break;
                case InputTrimSvIds.DirectOutPatchNameR_Status:
                    if (DirectOutPatchNameR_Status.Data == null)
                    {
                        DirectOutPatchNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).DirectOutputNameR_Value = DirectOutPatchNameR_Status.Data;
                    break;           
                case InputTrimSvIds.InsertReturnTrim_Status:
                    ((OutputTrim)r).ReturnTrimSV_Value = ReturnTrim_StatusSV.Data;
                    break;
                case InputTrimSvIds.InsertReturnTrimR_Status:
                    ((OutputTrim)r).ReturnTrimSVRight_Value = ReturnTrimRight_StatusSV.Data;
                    break;
                // Gain statuses are copied as decoded. The encoder cases in HardwareEvent read
                // these same variables as their starting point.
                case InputTrimSvIds.InputTrim_Gain_Status:
                    ((OutputTrim)r).TrimSV_Value = InputTrim_Gain_StatusSV.Data;
                    break;
                case InputTrimSvIds.InputTrim_GainR_Status:
                    ((OutputTrim)r).TrimSVright_Value = InputTrim_GainRight_StatusSV.Data;
                    break;
                #endregion
                #region Class_Source_SelectStatus_InputTrim
                // Source-select statuses are shown raw, as the 16-bit value decoded from the
                // message.
                case InputTrimSvIds.DirectOutputAudio_SourceL_Status:
                    ((OutputTrim)r).DirectOutSrcLeft_Value = DirectOutputAudio_SourceL_Status.Data;
                    break;
                case InputTrimSvIds.DirectOutputAudio_SourceR_Status:
                    ((OutputTrim)r).DirectOutSrcRight_Value = DirectOutputAudio_SourceR_Status.Data;
                    break;
                case InputTrimSvIds.SendAudio_SourceL_Status:
                    ((OutputTrim)r).SendSrcLeft_Value = SendAudio_SourceL_Status.Data;
                    break;
                case InputTrimSvIds.SendAudio_SourceR_Status:
                    ((OutputTrim)r).SendSrcRight_Value = SendAudio_SourceR_Status.Data;
                    break;
                #endregion
            }
        }
        #endregion
        #region Class_encoderData_InputTrim
        /// <summary>
        /// Keeps a position into a float table with MinValue and MaxValue bounds, and moves it by
        /// signed 16-bit counts. The bounds are set when it is built and can be changed later
        /// through the public setters.
        /// </summary>
        public class encoderData
        {
            private short m_CurrentPosition;
            private float[] m_DataTable;
            private short m_MaxValue;
            private short m_MinValue;

            /// <summary>
            /// Scans the whole table once, taking the first entry below Min, the first entry above
            /// Max, and the first entry above init. Each bound or position is set to one less than
            /// the index of the entry that triggered it.
            /// </summary>
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                m_DataTable = DataTable;
                float max = Max;
                float Min2 = Min;
                float Init = init;
                int cnt = DataTable.Length;
                bool minsearch = false, MaxSearch = false, currentsearch = false;
                // Each test stops after its first hit, so later entries cannot change a bound
                // already found. A table entry at index 0 that triggers a test gives -1.
                for (int i = 0; i < cnt; i++)
                {
                    if (minsearch == false)
                    {
                        if (m_DataTable[i] < Min2)
                        {
                            minsearch = true;
                            MinValue = (short)(i - 1);
                        }
                    }
                    if (MaxSearch == false)
                    {
                        if (m_DataTable[i] > max)
                        {
                            MaxSearch = true;
                            MaxValue = (short)(i - 1);
                        }
                    }
                    if (currentsearch == false)
                    {
                        if (m_DataTable[i] > Init)
                        {
                            currentsearch = true;
                            CurrentPosition = (short)(i - 1);
                        }
                    }
                }
                // If no entry exceeds Max or falls below Min, the raw limit is cast to short
                // instead, as with 18 and -18 for the trim table. If no entry exceeds init,
                // CurrentPosition stays 0.
                if (MaxSearch == false) MaxValue = (short)max;
                if (minsearch == false) MinValue = (short)Min2;
            }

            public short CurrentPosition { get { return m_CurrentPosition; } set { m_CurrentPosition = value; } }
            public short MaxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }
            public short MinValue { get { return m_MinValue; } set { m_MinValue = value; } }

            /// <summary>
            /// Reads the table at CurrentPosition, so the position must be from 0 to Length − 1;
            /// any other value throws IndexOutOfRangeException.
            /// </summary>
            public float getCurrent()
            {
                return m_DataTable[CurrentPosition];
            }

            /// <summary>
            /// The count is 16 bits, low byte first. A positive count moves up by that amount,
            /// and a negative count down by that amount; zero does not move.
            /// </summary>
            public void moved(Byte[] blockdata)
            {
                // {0x05, 0x00} gives 5. {0xFB, 0xFF} gives 0xFF00 cast to -256, plus 251, which is
                // -5.
                short cnt = (Int16)blockdata[1];
                cnt = (Int16)(cnt << 8);
                cnt += (Int16)blockdata[0];

                // A positive count is checked only against MaxValue, and a zero or negative count
                // only against MinValue. Starting at 10 with bounds -18 and 18, a count of 12
                // gives 18, and a count of -30 gives -18.
                if (cnt > 0)
                {
                    CurrentPosition += cnt;
                    if (CurrentPosition > MaxValue)
                    {
                        CurrentPosition = MaxValue;
                    }
                }
                else
                {
                    CurrentPosition += cnt;
                    if (CurrentPosition < MinValue)
                    {
                        CurrentPosition = MinValue;
                    }
                }
            }
        }
        #endregion
    }
}
