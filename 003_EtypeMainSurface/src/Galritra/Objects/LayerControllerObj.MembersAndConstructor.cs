/*
 * Builds the layer controller's state and wiring for a mixing surface. The constructor registers
 * every state variable in SvMap under its LayerCtlSvIds key, and pairs many of those ids with a
 * handler delegate in SvFunctionMap keyed by the id's ushort value. It also creates per-strip
 * switch objects with handles taken from MySurfaceDM.currentHandle and records them in the device
 * manager's handle and name maps. Then it precomputes bus gain, pan and on id tables, sets this
 * object as Parent of every mapped state variable, and seeds the device manager's seven scroll
 * task slots. Field initializers run before the constructor body, so every array and state
 * variable it fills or registers already exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using LorroFen;
using SharedResources;
using CDC_Globals;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using Etype_MainSurface;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using static Galritra.Objects.SwitchDrv;
using static System.Net.Mime.MediaTypeNames;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        #region private members
        /// <summary>
        /// One slot per strip; all the per-strip arrays here share the NumberOfLayerFaders length,
        /// so one strip index addresses every one of them.
        /// </summary>
        private FaderObj[] faderArray = new FaderObj[NumberOfLayerFaders];
        private ColourOled96_96Obj[] OledArray = new ColourOled96_96Obj[NumberOfLayerFaders];
        private SwitchObj[] OnSwitchArray = new SwitchObj[NumberOfLayerFaders];
        private SwitchObj[] SelectCopyArray = new SwitchObj[NumberOfLayerFaders];
        public SwitchObj[] SelectSwitchArray = new SwitchObj[NumberOfLayerFaders];
        private SwitchObj[] SoloSwitchArray = new SwitchObj[NumberOfLayerFaders];
        /// <summary>
        /// The literal holds exactly 16 entries, unlike the NumberOfLayerFaders-sized arrays, so
        /// any strip index used here must stay below 16; every entry starts at -90 dB.
        /// </summary>
        private float[] CurrentFaderdBsValues = new float[]
           {
                -90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f, 
                -90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f
           };
        /// <summary>
        /// Public counterpart to CurrentFaderdBsValues with the same 16 entries and the same -90 dB
        /// start, so the two arrays compare equal for every strip until one of them is written.
        /// </summary>
        public float[] NewFaderdBsValues = new float[]
           {
                -90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,
                -90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f,-90.0f
           };
        StateVarsString ActivateSv = new StateVarsString(" ", false, false);
        StateVarsString DeActivateSv = new StateVarsString(" ", false, false);
        StateVarsString UpdateLayerSv = new StateVarsString(" ", false, false);
        List<CustomHardware> CustomHardwareList = new List<CustomHardware>();
        List<LayerLibItem.Libitem> CurrentCustomLayer = new List<LayerLibItem.Libitem>();
        string CurrentMainCustomLayer = "";
        string PreviousMainCustomLayer = "";
        StateVarsSwitch LayershaveChanged = new StateVarsSwitch(0, false, false);
        /// <summary>
        /// Sixteen rows of two bytes, all zero at start, matching the 16-entry shape of the fader
        /// dB tables.
        /// </summary>
        byte[,] PreviousMode = new byte[16, 2];
        /// <summary>
        /// timer used to set the pull down queue.
        /// </summary>
        public readonly DispatcherTimer CustomQueueTimer = new DispatcherTimer(DispatcherPriority.Background);
        /// <summary>
        /// Starts true, so the custom queue is open to access before any code has changed it.
        /// </summary>
        private bool QueueAccess = true;
        /// <summary>
        /// timer used to disable Faders functionality.
        /// </summary>
        readonly DispatcherTimer FaderDisableTimer = new DispatcherTimer();
        /// <summary>
        /// Public lock object, so code outside this class can serialise with this controller by
        /// locking the same instance.
        /// </summary>
        public readonly object syncLock = new object();
        #endregion
        #region public members
        /// <summary>
        /// Defaults to true until a caller sets it otherwise.
        /// </summary>
        public bool FollowModeAutoUp { get; set; } = true;
        /// <summary>
        /// Filled in the constructor with true for each hardware id from ControllerIniitDone up to
        /// but not including CustomLayersSvsIds.
        /// </summary>
        private Dictionary<LayerCtlSvIds, bool> HardwareEnableMap = new Dictionary<LayerCtlSvIds, bool>();
        /// <summary>
        /// Public so outside code can look up the handler for an incoming id; several ids share one
        /// delegate (LayerProcessor), so a handler must tell ids apart itself.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Both popout channels start at 255, the same value the constructor gives SelectedIndex.
        /// </summary>
        public ushort VCA_PopoutChannel = 255;
        public ushort BUS_PopoutChannel = 255;
        /// <summary>
        /// The per-layer bus popout channels start at 255 as well.
        /// </summary>
        ushort BUS_PopoutChannelLayerA = 255;
        ushort BUS_PopoutChannelLayerB = 255;
        ushort BUS_PopoutChannelLayerC = 255;
        ushort BUS_PopoutChannelLayerD = 255;
        /// <summary>
        /// Holds each registered state variable once; Dictionary.Add throws ArgumentException on a
        /// repeated id, so each LayerCtlSvIds value can be registered only once across the
        /// constructor and the custom additions.
        /// </summary>
        public Dictionary<LayerCtlSvIds, StateVars> SvMap = new Dictionary<LayerCtlSvIds, StateVars>();
        public Dictionary<LayerCtlSvIds, object> WindObjMap = new Dictionary<LayerCtlSvIds, object>();
        /// <summary>
        /// Both follow fields start at 255, like the popout channels above.
        /// </summary>
        private int _FollowGEQProperty = 255;
        private int _FollowBusVCAProperty = 255;
        public float[,] testTable = {  { 23, 23 },
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23},
                                {23,23} };
        /// <summary>
        /// The saved bus, input and index values start at 65535, the largest ushort value.
        /// </summary>
        private ushort SavedOutputBus = 65535;
        private ushort SavedInputChannel = 65535;
        private ushort SavedChannelIndex = 65535;
        /// <summary>
        /// Starts at 1 until other code changes it.
        /// </summary>
        public int ModeSet = 1;
        #endregion    
        #region ctor
        /// <summary>
        /// Wires every state variable and handler, then creates the info, user-group and multi-bus
        /// switch objects. dm must be a MainSurfaceDm: the as-cast gives null otherwise, and the
        /// first MySurfaceDM use then throws.
        /// </summary>
        public LayerControllerObj(DeviceManager dm) : base(dm)
        {
            #region LayerControllerBlock
            // Keeps the typed device manager so later steps can read and advance currentHandle and
            // fill ObjectHandleMap and ObjectNameMap.
            MySurfaceDM = (dm as MainSurfaceDm);
            // 255 is the starting selection index, before any strip has been selected.
            SelectedIndex = 255;
            IsShiftOn = false;
            /* enable all layer controller hardware ids */
            for (LayerCtlSvIds i = LayerCtlSvIds.ControllerIniitDone; i < LayerCtlSvIds.CustomLayersSvsIds; i++)
                HardwareEnableMap.Add(i, true);
            // Starting ids for the id tables; each later bus's ids sit gain_Spacing enum values
            // further on.
            int iGain = (int)InputChannelSvIds.MrsGain1;
            int iBusGain = (int)InputChannelSvIds.Bus1MrsGain;
            int iBusPan = (int)InputChannelSvIds.Bus1MrsPan;
            int iOn = (int)InputChannelSvIds.Mrs1On;
            int iBusOn = (int)InputChannelSvIds.Bus1MrsOn;

            // Ids for consecutive buses are 10 enum values apart. Example: at g = 0, slot 0 gets
            // MrsGain1 and Mrs1On and slot 1 gets Bus1MrsGain and Bus1MrsOn; at g = 1, slots 2 and
            // 3 get the same ids plus 10.
            int gain_Spacing = 10;
            int indexI = 0;
            BusGainSvArray = new InputChannelSvIds[MaxOutputChannels];
            BusPanSvArray = new InputChannelSvIds[MaxOutputChannels];
            BusOnSvArray = new InputChannelSvIds[MaxOutputChannels];
            // Runs MaxOutputChannels / 2 times, and each pass fills two gain and on slots, so
            // those tables are filled in pairs; with an odd MaxOutputChannels their last slot
            // keeps the default enum value.
            for (int g = 0; g < (MaxOutputChannels >> 1); g++)
            {
                BusGainSvArray[indexI] = (InputChannelSvIds)(ushort)iGain;
                BusOnSvArray[indexI++] = (InputChannelSvIds)(ushort)iOn;
                BusGainSvArray[indexI] = (InputChannelSvIds)(ushort)iBusGain;
                BusOnSvArray[indexI++] = (InputChannelSvIds)(ushort)iBusOn;

                // Pan is indexed by g, not indexI, so only the first half of BusPanSvArray is
                // filled; the rest keeps the enum's zero value.
                BusPanSvArray[g] = (InputChannelSvIds)(ushort)iBusPan;
                iGain += gain_Spacing;
                iBusGain += gain_Spacing;
                iOn += gain_Spacing;
                iBusOn += gain_Spacing;
                iBusPan += gain_Spacing;
            }
            // All popout and press-and-hold flags start cleared.
            BUS_PopoutActive = false;
            MultiBus_PopoutActive = false;
            PressandHoldSelectActive = false;
            // FaderDisableCallback fires every 4 seconds once the timer is started; this
            // constructor sets the interval and handler but does not start it.
            FaderDisableTimer.Interval = TimeSpan.FromMilliseconds(4000);
            FaderDisableTimer.Tick += FaderDisableCallback;
            // Explicit casts of Parent throw InvalidCastException if Parent is not a
            // MainSurfaceDm.
            InputSelectMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;
            OutputSelectMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;
            /* InputLayer1_16 */
            InputLayer1_16Sv = new StateVarsSwitch(0, false, false);
            // Each layer button's state variable goes into SvMap, and its id is sent to
            // LayerProcessor through SvFunctionMap.
            SvMap.Add(LayerCtlSvIds.GoToInputLayers1_16, InputLayer1_16Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers1_16, LayerProcessor);
            /* InputLayer17_32 */
            InputLayer17_32Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToInputLayers17_32, InputLayer17_32Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers17_32, LayerProcessor);
            /* InputLayer33_48 */
            InputLayer33_48Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToInputLayers33_48, InputLayer33_48Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers33_48, LayerProcessor);
            /* InputLayer49_64 */
            InputLayer49_64Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToInputLayers49_64, InputLayer49_64Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers49_64, LayerProcessor);
            /* InputLayer65_80 */
            InputLayer65_80Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToInputLayers65_80, InputLayer65_80Sv);
            // Layers 65 to 128 are always in SvMap, but they get handlers only on the console
            // types checked below.
            InputLayer81_96Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToInputLayers81_96, InputLayer81_96Sv);
            InputLayer97_112Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToInputLayers97_112, InputLayer97_112Sv);
            InputLayer113_128Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToInputLayers113_128, InputLayer113_128Sv);
            // FortyEight adds handlers for 65 to 96; SixtyFour, SixtyFourFOH and CC64 add handlers
            // for 65 to 128; any other type leaves those four ids without a handler.
            if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.FortyEight)
            {
                SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers65_80, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers81_96, LayerProcessor);
            }
            else if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.SixtyFour || CDC_Consoletype == BaseObject.eCDC_ConsoleType.SixtyFourFOH 
                  || CDC_Consoletype == BaseObject.eCDC_ConsoleType.CC64)
            {
                SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers65_80, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers81_96, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers97_112, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToInputLayers113_128, LayerProcessor);
            }

            /* OutputLayer1_16 */
            OutputLayer1_16Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToOutputLayers1_16, OutputLayer1_16Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToOutputLayers1_16, LayerProcessor);
            /* OutputLayer17_32 */
            OutputLayer17_32Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToOutputLayers17_32, OutputLayer17_32Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToOutputLayers17_32, LayerProcessor);
            /* OutputLayer33_48 */
            OutputLayer33_48Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToOutputLayers33_48, OutputLayer33_48Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToOutputLayers33_48, LayerProcessor);
            OutputLayerLCRSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToOutputLayersLCR, OutputLayerLCRSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToOutputLayersLCR, LayerProcessor);
            // The LCR status id goes to its own LCRStatusSwitchFunction rather than
            // LayerProcessor.
            OutputlayerLCRstatusSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToOutputLayersLCRStatus, OutputlayerLCRstatusSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToOutputLayersLCRStatus, LCRStatusSwitchFunction);
            VcaLayerSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToVcaLayer, VcaLayerSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToVcaLayer, LayerProcessor);
            ScrollLeftSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.ScrollLeft, ScrollLeftSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.ScrollLeft, LayerProcessor);
            ScrollRightSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.ScrollRight, ScrollRightSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.ScrollRight, LayerProcessor);
            GEQSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GEQ, GEQSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GEQ, LayerProcessor);
            FollowSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.Follow, FollowSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.Follow, LayerProcessor);
            // Swap is handled by SwapControls, unlike the surrounding navigation ids.
            SwapSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.Swap, SwapSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.Swap, SwapControls);
            GoToLayerSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.GoToLayerMessage, GoToLayerSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GoToLayerMessage, LayerProcessor);
            ScreenSwipeSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.ScreenSwipeGestureMessage, ScreenSwipeSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.ScreenSwipeGestureMessage, LayerProcessor);
            // The meter LED state variables are registered in SvMap only; no SvFunctionMap handler
            // is added for them here.
            MeterLed1_32Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MeterLed1_32, MeterLed1_32Sv);
            MeterLed33_64Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MeterLed33_64, MeterLed33_64Sv);
            MeterLed65_96Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MeterLed65_96, MeterLed65_96Sv);
            MeterLed97_128Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MeterLed97_128, MeterLed97_128Sv);
            MeterLedBus1_32Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MeterLedBus1_32, MeterLedBus1_32Sv);
            MeterLedBus33_40Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MeterLedBus33_40, MeterLedBus33_40Sv);
            // UpdateIORack_SV and the copy, safe and cue-ripple variables below come from field
            // initializers, so they are non-null when added here.
            SvMap.Add(LayerCtlSvIds.UpdateIORack, UpdateIORack_SV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.UpdateIORack, UpdateIORackFunction);
            /* Copy Functions */
            SvMap.Add(LayerCtlSvIds.CopyActivate, CopyActivateSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CopyActivate, CopyActivateFunction);
            // Copy activation and copy data are separate block variables, each with its own
            // handler.
            SvMap.Add(LayerCtlSvIds.CopyData, CopyDataSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CopyData, CopyDataFunction);
            SvMap.Add(LayerCtlSvIds.CopyAssignOnSw, CopyAssignOnSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CopyAssignOnSw, CopyAssignFunction);
            /* Safe Functions */
            SvMap.Add(LayerCtlSvIds.SafeAssignOn, SafeAssignOnSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeAssignOn, SafeAssignFunction);
            /* Cue / Ripple Functions */
            SvMap.Add(LayerCtlSvIds.CueRippleActivate, CueRippleActivateSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleActivate, CueRippleActivateFunction);
            // The cue-ripple ids split between block variables and one string variable
            // (CueRippleChannelDataReq), each paired with its own handler.
            SvMap.Add(LayerCtlSvIds.CueRippleDataSelection, CueRippleDataSelectionSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleDataSelection, CueRippleDataFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleChannelDataReq, CueRippleChannelDataReqSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleChannelDataReq, CueRippleChannelDataReqFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleData4Channel, CueRippleData4ChannelSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleData4Channel, CueRippleData4ChannelFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleSelectedChannels, CueRippleSelectedChannelsSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleSelectedChannels, CueRippleSelectedChannelsFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleAssignOnSw, CueRippleAssignOnSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleAssignOnSw, CueRippleAssignFunction);
            /* handle safe functions here */
            SvMap.Add(LayerCtlSvIds.SafeActivate, SafeActivateSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeActivate, SafeActivateFunction);
            SvMap.Add(LayerCtlSvIds.SafeIndication, SafeIndicationSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeIndication, SafeIndicationFunction);
            SvMap.Add(LayerCtlSvIds.SafeData, SafeDataSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeData, SafeDataFunction);
            /* Channel name map function handling*/
            SvMap.Add(LayerCtlSvIds.MapofOnScreenChannels, MapofOnScreenChannelSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MapofOnScreenChannels, SendChannelNameMapFunction);
            SvMap.Add(LayerCtlSvIds.SendNameMap, MapofOnScreenChannelNames);
            /* Console controls */
            SvMap.Add(LayerCtlSvIds.LockConsole, LockConsoleSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.LockConsole, LockConsoleFunction);
            /* attach switches objects to handle solo, Select, ShowEQType, UserGroup and Hardware and setup their StateVar to function maps */
            AttachSwitchObjects(MySurfaceDM);
            // Strip ids are computed as a base id plus i, so each per-strip id group must be
            // contiguous in LayerCtlSvIds. Solo variables are registered without a handler; only
            // ChannelOpen gets one.
            for (int i = 0; i < SoloSwitchArray.Length; i++)
            {
                SoloSwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add((LayerCtlSvIds.ChannelSoloSw01 + (ushort)i), SoloSwitchSvArray[i]);
                ChannelOpenSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add((LayerCtlSvIds.ChannelOpen01 + (ushort)i), ChannelOpenSvArray[i]);

                SvFunctionMap.Add((ushort)(LayerCtlSvIds.ChannelOpen01 + (ushort)i), ChannelOpen_Function);
            }

            // Loop bound is SelectSwitchSvArray.Length, the same NumberOfLayerFaders length as
            // every array filled inside it.
            for (int i = 0; i < SelectSwitchSvArray.Length; i++)
            {
                SelectSwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add((LayerCtlSvIds.ChannelSelectSw01 + (ushort)i), SelectSwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.ChannelSelectSw01 + (ushort)i), SelectFunction);
                // Each strip's display block starts as a single zero byte.
                DisplayStatusBlockSv[i] = new StateVarsBlock(new byte[1],false,false);
                SvMap.Add((LayerCtlSvIds.DisplayDataBlock_01 + (ushort)i), DisplayStatusBlockSv[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.DisplayDataBlock_01 + (ushort)i), DisplayDataBlockFunction);
                InfoSwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add((LayerCtlSvIds.InfoSelect01 + (ushort)i), InfoSwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.InfoSelect01 + (ushort)i), InfoSelectFunction);

                // currentHandle++ hands out the current value and then advances it, so each strip
                // uses seven handles in a fixed order. Example: if currentHandle is 100, strip 0
                // gets info 100, VCA info 101, user group 102 and multi-bus rows A to D 103 to
                // 106, and strip 1 starts at 107. Both map Adds throw on a repeated handle or
                // name.
                InfoSwitchArray[i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.InfoSwNames[i]);
                MySurfaceDM.ObjectHandleMap.Add(InfoSwitchArray[i].Handle, InfoSwitchArray[i]);
                MySurfaceDM.ObjectNameMap.Add(InfoSwitchArray[i].Name, InfoSwitchArray[i]);

                // The VCA info switches follow the same pattern as info: variable, handler
                // VcaInfoSelectFunction, then a factory-made switch registered by handle and name.
                VcaInfoSwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add((LayerCtlSvIds.VcaInfoSelect01 + (ushort)i), VcaInfoSwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.VcaInfoSelect01 + (ushort)i), VcaInfoSelectFunction);

                VcaInfoSwitchArray[i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.VcaInfoSwNames[i]);
                MySurfaceDM.ObjectHandleMap.Add(VcaInfoSwitchArray[i].Handle, VcaInfoSwitchArray[i]);
                MySurfaceDM.ObjectNameMap.Add(VcaInfoSwitchArray[i].Name, VcaInfoSwitchArray[i]);

                UserGroupSwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                // Strip i is mapped to UserGroup_Sw01 + i.
                SvMap.Add(LayerCtlSvIds.UserGroup_Sw01 + (ushort)i, UserGroupSwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.UserGroup_Sw01 + (ushort)i), UsergroupFunction);

                UserGroupSwitchArray[i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.UserGroupsSwNames[i]);
                MySurfaceDM.ObjectHandleMap.Add(UserGroupSwitchArray[i].Handle, UserGroupSwitchArray[i]);
                MySurfaceDM.ObjectNameMap.Add(UserGroupSwitchArray[i].Name, UserGroupSwitchArray[i]);

                // All four multi-bus rows send their per-strip ids to LayerProcessor, and each row
                // takes switch names from its own name table.
                MultiBusRowA_SwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add(LayerCtlSvIds.MultiBusRowA_Sw01 + (ushort)i, MultiBusRowA_SwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowA_Sw01 + (ushort)i), LayerProcessor);

                MultiBusRowA_SwitchArray[i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_A_Names[i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowA_SwitchArray[i].Handle, MultiBusRowA_SwitchArray[i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowA_SwitchArray[i].Name, MultiBusRowA_SwitchArray[i]);

                MultiBusRowB_SwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add(LayerCtlSvIds.MultiBusRowB_Sw01 + (ushort)i, MultiBusRowB_SwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowB_Sw01 + (ushort)i), LayerProcessor);

                MultiBusRowB_SwitchArray[i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_B_Names[i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowB_SwitchArray[i].Handle, MultiBusRowB_SwitchArray[i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowB_SwitchArray[i].Name, MultiBusRowB_SwitchArray[i]);

                MultiBusRowC_SwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add(LayerCtlSvIds.MultiBusRowC_Sw01 + (ushort)i, MultiBusRowC_SwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowC_Sw01 + (ushort)i), LayerProcessor);

                MultiBusRowC_SwitchArray[i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_C_Names[i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowC_SwitchArray[i].Handle, MultiBusRowC_SwitchArray[i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowC_SwitchArray[i].Name, MultiBusRowC_SwitchArray[i]);

                MultiBusRowD_SwitchSvArray[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add(LayerCtlSvIds.MultiBusRowD_Sw01 + (ushort)i, MultiBusRowD_SwitchSvArray[i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowD_Sw01 + (ushort)i), LayerProcessor);

                MultiBusRowD_SwitchArray[i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_D_Names[i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowD_SwitchArray[i].Handle, MultiBusRowD_SwitchArray[i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowD_SwitchArray[i].Name, MultiBusRowD_SwitchArray[i]);
            }
            // The multi-bus function switches take ids at fixed offsets from MultiBus_CollaspedSw
            // and names from MultiBus_FunctionsSw_Names in order.
            MultiBus_CollaspedSwitchSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw, MultiBus_CollaspedSwitchSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw), LayerProcessor);
            MultiBus_CollaspedSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[0]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_CollaspedSwitch.Handle, MultiBus_CollaspedSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_CollaspedSwitch.Name, MultiBus_CollaspedSwitch);

            MultiBus_CopyFromMainSv = new StateVarsSwitch(0, false, false);
            // Offsets +1 to +3 go to the copy-from-main, copy-from-bus and paste handlers, and +4
            // goes to solo-follow.
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw+1, MultiBus_CopyFromMainSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw+1), MultiBusRow_CopyFromMain_Function);
            MultiBus_CopyFromMainSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[1]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_CopyFromMainSwitch.Handle, MultiBus_CopyFromMainSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_CopyFromMainSwitch.Name, MultiBus_CopyFromMainSwitch);

            MultiBus_CopyFromBusSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw+2, MultiBus_CopyFromBusSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw + 2), MultiBusRow_CopyFromBus_Function);
            MultiBus_CopyFromBusSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[2]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_CopyFromBusSwitch.Handle, MultiBus_CopyFromBusSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_CopyFromBusSwitch.Name, MultiBus_CopyFromBusSwitch);

            MultiBus_PasteSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw + 3, MultiBus_PasteSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw + 3), MultiBusRow_Paste_Function);
            MultiBus_PasteSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[3]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_PasteSwitch.Handle, MultiBus_PasteSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_PasteSwitch.Name, MultiBus_PasteSwitch);

            MultiBus_SoloFollowSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw + 4, MultiBus_SoloFollowSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw + 4), MultiBusRow_SoloFollow_Function);
            MultiBus_SoloFollowSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[4]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_SoloFollowSwitch.Handle, MultiBus_SoloFollowSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_SoloFollowSwitch.Name, MultiBus_SoloFollowSwitch);

            // Bus VCA at offset +5 is sent to LayerProcessor.
            MultiBus_BusVCASv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw + 5, MultiBus_BusVCASv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw + 5), LayerProcessor);
            MultiBus_BusVCASwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[5]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_BusVCASwitch.Handle, MultiBus_BusVCASwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_BusVCASwitch.Name, MultiBus_BusVCASwitch);
            // Offset +6 is not registered here, so from BusGEQ onward the name index is one less
            // than the id offset: +7 uses name 6, +8 uses name 7 and +9 uses name 8.
            MultiBus_BusGEQSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw + 7, MultiBus_BusGEQSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw + 7), LayerProcessor);
            MultiBus_BusGEQSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[6]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_BusGEQSwitch.Handle, MultiBus_BusGEQSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_BusGEQSwitch.Name, MultiBus_BusGEQSwitch);

            MultiBus_FreqGEQSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw + 8, MultiBus_FreqGEQSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw + 8), LayerProcessor);
            MultiBus_FreqGEQSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[7]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_FreqGEQSwitch.Handle, MultiBus_FreqGEQSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_FreqGEQSwitch.Name, MultiBus_FreqGEQSwitch);

            MultiBus_DoneGEQSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw + 9, MultiBus_DoneGEQSv);
            SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBus_CollaspedSw + 9), LayerProcessor);
            MultiBus_DoneGEQSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[8]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_DoneGEQSwitch.Handle, MultiBus_DoneGEQSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_DoneGEQSwitch.Name, MultiBus_DoneGEQSwitch);
            /* additional Custom State Variable and Function mapping  */
            AddCustomsSvs();
            // Custom variables and functions are added before the Parent loop, so custom entries
            // in SvMap get Parent set as well.
            AddCustomFunctions();
            /* Connect each Sv to parent */
            foreach (var item in SvMap)
            {
                // Only variables in SvMap get Parent here; fields such as ActivateSv or
                // LayershaveChanged that were never added to SvMap keep whatever Parent they had.
                item.Value.Parent = this;
            }
            #endregion

            //------------------------------------------------------------------------------------------------------
            #region Setup ScrollTask
            /* Setup ScrollTask for each layer touch only screen*/
            MySurfaceDM.ScrollTaskA = Task.Factory.StartNew<int>(() => { return dummytask(); });
            // Each of the seven scroll slots on the device manager gets a task started with
            // Task.Factory.StartNew running dummytask, so none of the slots is left null.
            MySurfaceDM.ScrollTaskB = Task.Factory.StartNew<int>(() => { return dummytask(); });
            MySurfaceDM.ScrollTaskC = Task.Factory.StartNew<int>(() => { return dummytask(); });
            MySurfaceDM.ScrollTaskD = Task.Factory.StartNew<int>(() => { return dummytask(); });
            MySurfaceDM.ScrollTaskE = Task.Factory.StartNew<int>(() => { return dummytask(); });
            MySurfaceDM.ScrollTaskF = Task.Factory.StartNew<int>(() => { return dummytask(); });
            MySurfaceDM.ScrollTaskG = Task.Factory.StartNew<int>(() => { return dummytask(); });
            #endregion
        }
        #endregion
        //------------------------------------------------------------------------------------------------------
        #region User Controls

        readonly SwitchColours OnDoubleColour = SwitchColours.PurpleOn;
        /// <summary>
        /// Several roles share a colour: double and VCA select are purple, ripple select, follow
        /// and sub-single are green, scroll and single are blue.
        /// </summary>
        readonly SwitchColours OnVcaSelectColour = SwitchColours.PurpleOn;
        readonly SwitchColours OnSelectColour = SwitchColours.RedOn;
        readonly SwitchColours OnRippleSelectColour = SwitchColours.GreenOn;
        readonly SwitchColours OnFollowColour = SwitchColours.GreenOn;
        readonly SwitchColours OnAltFollowColour = SwitchColours.YellowOn;
        readonly SwitchColours OnScrollColour = SwitchColours.BlueOn;
        readonly SwitchColours OnSingleColour = SwitchColours.BlueOn;
        readonly SwitchColours OnSubSingleColour = SwitchColours.GreenOn;
        readonly SwitchColours OnChannelOpen = SwitchColours.RedHalfBright;
        /* Lock console*/
        StateVarsSwitch LockConsoleSv = new StateVarsSwitch(0, false, false);
        /* Copy Functions members */
        StateVarsSwitch CopyAssignOnSV = new StateVarsSwitch(0, false, false);
        /// <summary>
        /// The block variables each start with a one-byte payload built by Convert.ToByte.
        /// </summary>
        readonly StateVarsBlock CopyActivateSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        readonly StateVarsBlock CopyDataSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        /* Cue Ripple members */
        readonly StateVarsBlock CueRippleActivateSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        readonly StateVarsBlock CueRippleDataSelectionSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        readonly StateVarsString CueRippleChannelDataReqSV = new StateVarsString(string.Empty, false, false);
        readonly StateVarsBlock CueRippleData4ChannelSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        readonly StateVarsBlock CueRippleSelectedChannelsSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        StateVarsSwitch CueRippleAssignOnSV = new StateVarsSwitch(0, false, false);
        /* Safe feature state variables */
        StateVarsSwitch SafeAssignOnSV = new StateVarsSwitch(0, false, false);
        readonly StateVarsBlock SafeActivateSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        readonly StateVarsBlock SafeIndicationSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);
        readonly StateVarsBlock SafeDataSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);

        /// <summary>
        /// Declared readonly, so the array references stay fixed; only their elements change. The
        /// constructor fills the other per-strip variable arrays in its loops.
        /// </summary>
        readonly StateVarsSwitch[] SelectCopySVArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] SelectSwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] InfoSwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] VcaInfoSwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] UserGroupSwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] MultiBusRowA_SwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] MultiBusRowB_SwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] MultiBusRowC_SwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        readonly StateVarsSwitch[] MultiBusRowD_SwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        /// <summary>
        /// These switch arrays are public and are filled by the constructor from SwitchObj.Factory,
        /// one switch per strip.
        /// </summary>
        public SwitchObj[] UserGroupSwitchArray = new SwitchObj[NumberOfLayerFaders];
        public SwitchObj[] MultiBusRowA_SwitchArray = new SwitchObj[NumberOfLayerFaders];
        public SwitchObj[] MultiBusRowB_SwitchArray = new SwitchObj[NumberOfLayerFaders];
        public SwitchObj[] MultiBusRowC_SwitchArray = new SwitchObj[NumberOfLayerFaders];
        public SwitchObj[] MultiBusRowD_SwitchArray = new SwitchObj[NumberOfLayerFaders];
        public SwitchObj[] InfoSwitchArray = new SwitchObj[NumberOfLayerFaders];
        public SwitchObj[] VcaInfoSwitchArray = new SwitchObj[NumberOfLayerFaders];
        /// <summary>
        /// Public per-strip display blocks, each registered under DisplayDataBlock_01 plus the
        /// strip index.
        /// </summary>
        public StateVarsBlock[] DisplayStatusBlockSv = new StateVarsBlock[NumberOfLayerFaders];
        readonly StateVarsString MapofOnScreenChannelNames = new StateVarsString(" ", false, false);
        /// <summary>
        /// This switch variable is the one wired to SendChannelNameMapFunction;
        /// MapofOnScreenChannelNames carries the names.
        /// </summary>
        readonly StateVarsSwitch MapofOnScreenChannelSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// Solo and channel-open variables are created per strip in the constructor's first loop,
        /// with a handler only for channel-open.
        /// </summary>
        readonly StateVarsSwitch[] SoloSwitchSvArray = new StateVarsSwitch[NumberOfLayerFaders];

        readonly StateVarsSwitch[] ChannelOpenSvArray = new StateVarsSwitch[NumberOfLayerFaders];
        /// <summary>
        /// Registered under UpdateIORack and handled by UpdateIORackFunction.
        /// </summary>
        private StateVarsSwitch UpdateIORack_SV = new StateVarsSwitch(0, false, false);
        private byte m_EQIsShown_Position = 3;
        #endregion     
        //------------------------------------------------------------------------------------------------------
    }
}
