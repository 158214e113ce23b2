using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace Etype_MainSurface
{
    public partial class MainSurfaceDm
    {
        /// <summary>
        /// The current meter mode, shared by every surface object: the meter decoding
        /// (MainSurfaceDm.Meters) and the layer faders' meter maps read it.
        /// </summary>
        public static int meterMods;

        /// <summary>
        /// Buses the vertical encoders show at once: the output buses take two encoders each from
        /// encoder 4 and the input buses two each from encoder 3, so with 12 vertical encoders 4 fit.
        /// </summary>
        public static int NumberOfVerticalBussesInScroll => (BaseObject.NumberofVerticalEncoders - 4) / 2;

        /// <summary>
        /// False while a pop-out window on that side (output trim, EQ) holds the bus encoders,
        /// so the encoder controller leaves them alone; true otherwise.
        /// </summary>
        public bool AllowBusEncodersLeft { get; set; } = true;
        /// <summary>
        /// This flag follows the same rule as AllowBusEncodersLeft, for the right side.
        /// </summary>
        public bool AllowBusEncodersRight { get; set; } = true;

        /// <summary>
        /// Guard the custom layer objects: CustomLayerMutexMS while custom strips are set up,
        /// CustomLayerMutexMeters while the meter thread walks them. Waiters give up after 5 s.
        /// </summary>
        private readonly Mutex CustomLayerMutexMS = new Mutex();
        /// <summary>
        /// The meter thread uses this separate mutex, so strip setup and meter reads lock different
        /// objects.
        /// </summary>
        private readonly Mutex CustomLayerMutexMeters = new Mutex();

        /// <summary>
        /// Creates the surface's own state variables and registers them in SvMap under their
        /// SurfaceDeviceIDs, with the handler of each ID that has one in SvFunctionMap, as the centre
        /// surface's device manager does for its own IDs. The maps and lists the surface objects
        /// fill later are created empty here.
        /// </summary>
        /// <param name="dm">The device manager that is making the request (null for the top one).</param>
        public MainSurfaceDm(DeviceManager dm)
            : base(dm)
        {
            // All maps are created before the SVs are registered below. The bus loops later fill
            // the bus maps through SvMap.TryGetValue, so SvMap must exist first.
            SvMap = new Dictionary<StateVariableIDs.SurfaceDeviceIDs, StateVars>();
            SvFunctionMap = new Dictionary<StateVariableIDs.SurfaceDeviceIDs, CommandHandler>();
            SvMapBusControlIndex = new Dictionary<StateVariableIDs.SurfaceDeviceIDs, int>();
            SvMapBusControlLeftBool = new Dictionary<StateVariableIDs.SurfaceDeviceIDs, bool>();
            WindObjMap = new Dictionary<StateVariableIDs.SurfaceDeviceIDs, object>();
            // The three MapBusOffsetTo* maps are keyed by bus number from 1, MapIndexName by half
            // index from 0.
            MapBusOffsetToBusLeftMode = new Dictionary<int, StateVarsSwitch>();
            MapBusOffsetToBusRightMode = new Dictionary<int, StateVarsSwitch>();
            MapBusOffsetToStereoValue = new Dictionary<int, StateVarsSwitch>();
            MapIndexName = new Dictionary<int, StateVarsString>();

            CustomInputCtrls = new List<InputChannelCtrlObj>();
            CustomOutputCtrls = new List<OutputChannelCtrlObj>();
            CustomBusCtrls = new List<InputChannelCtrlObjBus>();
            CustomMatrixCtrls = new List<OutputChannelCtrlObjBus>();
            CustomVCACtrls = new List<VCADisplayObj>();
            CustomStripsinMap = new List<BaseObject>();
            CustomChannelObjects = new List<InputChannelCtrlObj>();
            CustomChannelBusObjects = new List<InputChannelCtrlObjBus>();
            CustomOutputObjects = new List<OutputChannelCtrlObj>();
            CustomOutputMatrixObjects = new List<OutputChannelCtrlObjBus>();
            CustomVCAObjects = new List<VCADisplayObj>();
            SavedCustomLayer = new List<LorroFen.LayerLibItem.Libitem>();
            CurrentCustSurface = new List<LorroFen.LayerLibItem.Libitem>();

            InitSurfaceArrays();
            // Made on the thread that makes the device (the main window's), so its ticks build the
            // pop-out windows there; GoStartupThread sets its interval and handler.
            WindowCreateTimer = new System.Windows.Threading.DispatcherTimer();
            I_O_MappingObj = new InputOutputMappingObj();
            // At this point SvMap is created but still empty, because registration of the state
            // variables comes later in this constructor.
            Mapping_Dummy_Assignment_Set = new AssignmentSet("Mapping Dummy Assignments", this);
            O_O_MappingObj = new OutputOutputMappingObj();

            // Input meter blocks hold one byte per input, the output blocks two per output (as
            // InitMeters fills them); the monitor block holds the extra slots, and the assembled
            // block all of them in the order MainSurfaceDm.Meters copies them.
            RawMeterBlockInputA = new byte[BaseObject.MaxInputChannels];
            RawMeterBlockInputB = new byte[BaseObject.MaxInputChannels];
            RawMeterBlockInputC = new byte[BaseObject.MaxInputChannels];
            RawMeterBlockInputD = new byte[BaseObject.MaxInputChannels];
            RawMeterBlockInputComp = new byte[BaseObject.MaxInputChannels];
            RawMeterBlockInputGateState = new byte[BaseObject.MaxInputChannels];
            // The LCR block has the same two-bytes-per-output size as the output blocks.
            RawMeterBlockLCR = new byte[BaseObject.MaxOutputChannels * 2];
            RawMeterBlockOutputA = new byte[BaseObject.MaxOutputChannels * 2];
            RawMeterBlockOutputB = new byte[BaseObject.MaxOutputChannels * 2];
            RawMeterBlockOutputComp = new byte[BaseObject.MaxOutputChannels * 2];
            RawMeterBlockMonitors = new byte[BaseObject.NumberOfExtraSlots];
            // The assembled block counts inputs, mixes, outputs and extra slots once each. For
            // example, 96 + 24 + 16 + 8 gives 144 bytes.
            RawMeterBlock_All = new byte[BaseObject.MaxInputChannels + BaseObject.MaxMixChannels + BaseObject.MaxOutputChannels + BaseObject.NumberOfExtraSlots];
            DecodedPreInputMeterDataA = new byte[BaseObject.MaxInputChannels];
            DecodedPreInputMeterDataB = new byte[BaseObject.MaxInputChannels];
            DecodedPostInputMeterData = new byte[BaseObject.MaxInputChannels];
            DecodedCompMeterData = new byte[BaseObject.MaxInputChannels];
            DecodedGateMeterData = new byte[BaseObject.MaxInputChannels];
            // InitMeters fills the raw blocks, so it must come after they are allocated above.
            InitMeters();
            InitMeterBuffers();

            MetersBrightness = new StateVarsPercentage(0f);
            Meterdata = new StateVarsBlock(new byte[0]);
            MeterModesSv = new StateVarsSwitch((byte)0);
            MeterModesRSv = new StateVarsSwitch((byte)0);
            MeterModesBSv = new StateVarsSwitch((byte)0);
            MeterModesBRSv = new StateVarsSwitch((byte)0);
            MeterModesBusFollowLeftSv = new StateVarsSwitch((byte)0);
            MeterModesBusFollowRightSv = new StateVarsSwitch((byte)0);
            LeftScreenOffsettSv = new StateVarsSwitch((byte)0);
            RightScreenOffsettSv = new StateVarsSwitch((byte)0);
            ClearRackInputAssignSv = new StateVarsSwitch16((UInt16)0);
            ClearRackOutputAssignSv = new StateVarsSwitch16((UInt16)0);
            AssignSocketRangeSv = new StateVarsBlock(new byte[0]);
            CustomLayerSwitchtSv = new StateVarsSwitch((byte)0);
            CustomLayerSwitchStatusSv = new StateVarsSwitch((byte)0);
            // This block starts with 16 bytes, where the other blocks start empty.
            CurrentStripIndexSv = new StateVarsBlock(new byte[16]);
            CustomInputChannelLayoutSv = new StateVarsBlock(new byte[0]);
            DefaultInputChannelLayoutSv = new StateVarsBlock(new byte[0]);
            VcaPopOutgroupSv = new StateVarsBlock(new byte[0]);
            LeftSurfaceRunningSv = new StateVarsSwitch((byte)0);
            ConsoleRestartSv = new StateVarsSwitch((byte)0);
            UserOption_BusHightLights = new StateVarsSwitch((byte)0);
            UserOption_FocusHightLights = new StateVarsSwitch((byte)0);
            UserOption_BusFocus_On_and_Up = new StateVarsSwitch((byte)0);
            UserOption_MonitorFollow = new StateVarsSwitch((byte)0);
            UserOption_SurfaceLink = new StateVarsSwitch((byte)0);
            UserOption_Monitor_Solo_select = new StateVarsSwitch((byte)0);
            UserOption_VcaPopOut_RightOnScreen = new StateVarsSwitch((byte)0);
            UserOption_VCAColourSv = new StateVarsSwitch((byte)0);
            UserOption_FaderDisplaySv = new StateVarsSwitch((byte)0);
            UserOption_GoToSV = new StateVarsSwitch((byte)0);
            ScrollLockforLeftSv = new StateVarsSwitch((byte)0);
            ScrollLockforRightSv = new StateVarsSwitch((byte)0);
            AssignMentSet_Status = new StateVarsByte((byte)0);
            Start_Of_AutoMationRecall = new StateVarsSwitch((byte)0);
            End_Of_AutoMationRecall = new StateVarsSwitch((byte)0);
            Start_Of_VCA_Recall = new StateVarsSwitch((byte)0);
            End_Of_VCA_Recall = new StateVarsSwitch((byte)0);
            Start_Of_DG_Recall = new StateVarsSwitch((byte)0);
            End_Of_DG_Recall = new StateVarsSwitch((byte)0);
            OutPutExtWindow = new StateVarsByte((byte)0);
            Selected_Bus_Name = new StateVarsString(string.Empty);
            Selected_Bus = new StateVarsSwitch((byte)0);
            Selected_Bus_Routed = new StateVarsBlock(new byte[0]);
            MultiBusCopyFromMain = new StateVarsSwitch((byte)0);
            MultiBusCopyFromBus = new StateVarsSwitch((byte)0);
            MultiBusPaste = new StateVarsSwitch((byte)0);
            MultiBusSoloFollow = new StateVarsSwitch((byte)0);
            MultiBusCopySource = new StateVarsSwitch16((UInt16)0);
            MultiBusCopyDest = new StateVarsSwitch16((UInt16)0);
            MultiBusCopySourceName = new StateVarsSwitch16((UInt16)0);
            MultiBusCopyDestName = new StateVarsSwitch16((UInt16)0);
            LeftVcaPopoutGroupSv = new StateVarsSwitch((byte)0);
            RightVcaPopoutGroupSv = new StateVarsSwitch((byte)0);
            ShowCentralWindowsSv = new StateVarsSwitch((byte)0);
            ch1Name = new StateVarsString(string.Empty);
            Compressor_GainReduction = new StateVarsGain(0f);
            Compressor_InOut = new StateVarsSwitch((byte)0);
            Gate_GateState = new StateVarsBlock(new byte[0]);
            Gate_InOut = new StateVarsSwitch((byte)0);
            OverloadsSv = new StateVarsBlock(new byte[0]);
            Rack1PresentSv = new StateVarsSwitch((byte)0);
            Rack2PresentSv = new StateVarsSwitch((byte)0);
            HeadAmpConsoleModeSv = new StateVarsSwitch((byte)0);
            ConsoleModeSv = new StateVarsSwitch((byte)0);
            MicAutoNullSv = new StateVarsSwitch16((UInt16)0);
            MicTrackingSv = new StateVarsSwitch((byte)0);
            ProcessWavesSv = new StateVarsSwitch((byte)0);
            SelectCueRippleChannels_Sv = new StateVarsSwitch((byte)0);
            MutegrpSetupMode = new StateVarsSwitch((byte)0);
            SurfaceBrightness = new StateVarsPercentage(0f);
            VcaSetupMode = new StateVarsSwitch((byte)0);
            FXSetupScreenSv = new StateVarsSwitch((byte)0);
            BusCMixLeftBusName = new StateVarsString(string.Empty);
            BusCMix_LeftControlMode = new StateVarsSwitch((byte)0);
            BusCSMix_WidthControl = new StateVarsSwitch((byte)0);
            BusListenLeftBusName = new StateVarsString(string.Empty);
            BusListenRightBusName = new StateVarsString(string.Empty);
            BusListen_LeftControlMode = new StateVarsSwitch((byte)0);
            BusListen_RightControlMode = new StateVarsSwitch((byte)0);
            BusListen_WidthControl = new StateVarsSwitch((byte)0);
            BusLMixLeftBusName = new StateVarsString(string.Empty);
            BusLMix_LeftControlMode = new StateVarsSwitch((byte)0);
            BusLRMix_WidthControl = new StateVarsSwitch((byte)0);
            BusRMixRightBusName = new StateVarsString(string.Empty);
            BusRMix_RightControlMode = new StateVarsSwitch((byte)0);
            // Each VCA block starts as a single byte of 255, unlike the other blocks, which start
            // empty.
            Vca1Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca2Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca3Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca4Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca5Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca6Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca7Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca8Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca9Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca10Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca11Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca12Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca13Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca14Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca15Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            Vca16Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
            VcaSetupNameSv1 = new StateVarsString(string.Empty);
            VcaSetupNameSv2 = new StateVarsString(string.Empty);
            VcaSetupNameSv3 = new StateVarsString(string.Empty);
            VcaSetupNameSv4 = new StateVarsString(string.Empty);
            VcaSetupNameSv5 = new StateVarsString(string.Empty);
            VcaSetupNameSv6 = new StateVarsString(string.Empty);
            VcaSetupNameSv7 = new StateVarsString(string.Empty);
            VcaSetupNameSv8 = new StateVarsString(string.Empty);
            VcaSetupNameSv9 = new StateVarsString(string.Empty);
            VcaSetupNameSv10 = new StateVarsString(string.Empty);
            VcaSetupNameSv11 = new StateVarsString(string.Empty);
            VcaSetupNameSv12 = new StateVarsString(string.Empty);
            VcaSetupNameSv13 = new StateVarsString(string.Empty);
            VcaSetupNameSv14 = new StateVarsString(string.Empty);
            VcaSetupNameSv15 = new StateVarsString(string.Empty);
            VcaSetupNameSv16 = new StateVarsString(string.Empty);
            DelayGroup_A_Time = new StateVarsTime(0f);
            DelayGroup_B_Time = new StateVarsTime(0f);
            DelayGroup_C_Time = new StateVarsTime(0f);
            DelayGroup_D_Time = new StateVarsTime(0f);
            DelayGroup_E_Time = new StateVarsTime(0f);
            DelayGroup_F_Time = new StateVarsTime(0f);
            DelayGroup_G_Time = new StateVarsTime(0f);
            DelayGroup_H_Time = new StateVarsTime(0f);
            DelayGroup_I_Time = new StateVarsTime(0f);
            DelayGroup_J_Time = new StateVarsTime(0f);
            DelayGroup_K_Time = new StateVarsTime(0f);
            DelayGroup_L_Time = new StateVarsTime(0f);
            DelayGroup_M_Time = new StateVarsTime(0f);
            DelayGroup_N_Time = new StateVarsTime(0f);
            DelayGroup_O_Time = new StateVarsTime(0f);
            DelayGroup_P_Time = new StateVarsTime(0f);
            DelayGroup_A_Name = new StateVarsString(string.Empty);
            DelayGroup_B_Name = new StateVarsString(string.Empty);
            DelayGroup_C_Name = new StateVarsString(string.Empty);
            DelayGroup_D_Name = new StateVarsString(string.Empty);
            DelayGroup_E_Name = new StateVarsString(string.Empty);
            DelayGroup_F_Name = new StateVarsString(string.Empty);
            DelayGroup_G_Name = new StateVarsString(string.Empty);
            DelayGroup_H_Name = new StateVarsString(string.Empty);
            DelayGroup_I_Name = new StateVarsString(string.Empty);
            DelayGroup_J_Name = new StateVarsString(string.Empty);
            DelayGroup_K_Name = new StateVarsString(string.Empty);
            DelayGroup_L_Name = new StateVarsString(string.Empty);
            DelayGroup_M_Name = new StateVarsString(string.Empty);
            DelayGroup_N_Name = new StateVarsString(string.Empty);
            DelayGroup_O_Name = new StateVarsString(string.Empty);
            DelayGroup_P_Name = new StateVarsString(string.Empty);
            // There is one byte per two input channels, by integer division. For example, 96
            // channels give 48 bytes, and an odd count leaves the last channel without a byte of
            // its own.
            ChannelModeBlockDataEvent = new StateVarsBlock(new byte[BaseObject.MaxInputChannels / 2]);
            // Sized the same as the event block; ProcessSetChannelBlockMode is the handler for
            // this one.
            ChannelModeBlockDataStatus = new StateVarsBlock(new byte[BaseObject.MaxInputChannels / 2]);
            AudioRack_1_typeSv = new StateVarsSwitch((byte)0);
            AudioRack_2_typeSv = new StateVarsSwitch((byte)0);
            AudioRack_Local_typeSv = new StateVarsSwitch((byte)0);
            AudioRack_Waves_typeSv = new StateVarsSwitch((byte)0);
            ExtensionRackIn_1 = new StateVarsSwitch((byte)0);
            ExtensionRackIn_2 = new StateVarsSwitch((byte)0);
            ExtensionRackIn_3 = new StateVarsSwitch((byte)0);
            ExtensionRackIn_4 = new StateVarsSwitch((byte)0);
            ExtensionRackIn_5 = new StateVarsSwitch((byte)0);
            ExtensionRackIn_6 = new StateVarsSwitch((byte)0);
            ExtensionRackIn_7 = new StateVarsSwitch((byte)0);
            ExtensionRackIn_8 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_1 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_2 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_3 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_4 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_5 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_6 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_7 = new StateVarsSwitch((byte)0);
            ExtensionRackOut_8 = new StateVarsSwitch((byte)0);
            RenameChannelWndCall = new StateVarsSwitch((byte)0);
            RenameBusWndCall = new StateVarsSwitch((byte)244);
            WndTopDisplay = new StateVarsSwitch((byte)0);
            VCAWndCall = new StateVarsSwitch((byte)110);

            // These arrays hold the same objects that are registered in SvMap below. Index i is
            // VCA i + 1, so VcaDataBlock[0] is Vca1Block. The arrays must be built after the
            // fields are assigned, or they would hold nulls.
            VcaDataBlock = new[] { Vca1Block, Vca2Block, Vca3Block, Vca4Block, Vca5Block, Vca6Block, Vca7Block, Vca8Block, Vca9Block, Vca10Block, Vca11Block, Vca12Block, Vca13Block, Vca14Block, Vca15Block, Vca16Block };
            // Same layout as VcaDataBlock: VcaNameBlock[i] is the name of VCA i + 1.
            VcaNameBlock = new[] { VcaSetupNameSv1, VcaSetupNameSv2, VcaSetupNameSv3, VcaSetupNameSv4, VcaSetupNameSv5, VcaSetupNameSv6, VcaSetupNameSv7, VcaSetupNameSv8, VcaSetupNameSv9, VcaSetupNameSv10, VcaSetupNameSv11, VcaSetupNameSv12, VcaSetupNameSv13, VcaSetupNameSv14, VcaSetupNameSv15, VcaSetupNameSv16 };

            // SvMap.Add throws ArgumentException on a key already present, so each ID may appear
            // only once in this list. The bus loops further down use TryGetValue for that reason.
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MetersBrightness, MetersBrightness);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterData, Meterdata);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterModes, MeterModesSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterModesRight, MeterModesRSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterModesBottom, MeterModesBSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterModesBottomRight, MeterModesBRSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterModesBusFollowLeft, MeterModesBusFollowLeftSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterModesBusFollowRight, MeterModesBusFollowRightSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.LeftSideCustomLayerOffsett, LeftScreenOffsettSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.RightSideCustomLayerOffsett, RightScreenOffsettSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ClearRackInputAssign, ClearRackInputAssignSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ClearRackOutputAssign, ClearRackOutputAssignSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.AssignSocketRange, AssignSocketRangeSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.CustomLayerSwitch, CustomLayerSwitchtSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.CustomLayerSwitchStatus, CustomLayerSwitchStatusSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.CustomInputChannelLayout, CustomInputChannelLayoutSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DefaultInputChannelLayout, DefaultInputChannelLayoutSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VcaPopOutgroup, VcaPopOutgroupSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.LeftSurfaceRunning, LeftSurfaceRunningSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ConsoleRestart, ConsoleRestartSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_BusHightLights, UserOption_BusHightLights);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_FocusHightLights, UserOption_FocusHightLights);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_BusFocus_On_and_Up, UserOption_BusFocus_On_and_Up);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_MonitorFollow, UserOption_MonitorFollow);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_SurfaceLink, UserOption_SurfaceLink);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_Monitor_Solo_select, UserOption_Monitor_Solo_select);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_VcaPopOut_RightOnScreen, UserOption_VcaPopOut_RightOnScreen);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_VCAColour, UserOption_VCAColourSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_FaderDisplay, UserOption_FaderDisplaySv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.UserOption_GoTo, UserOption_GoToSV);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ScrollLockforLeft, ScrollLockforLeftSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ScrollLockforRight, ScrollLockforRightSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.AssignMentSet_Status, AssignMentSet_Status);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Start_Of_AutoMationRecall, Start_Of_AutoMationRecall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.End_Of_AutoMationRecall, End_Of_AutoMationRecall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Start_Of_VCA_Recall, Start_Of_VCA_Recall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.End_Of_VCA_Recall, End_Of_VCA_Recall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Start_Of_DG_Recall, Start_Of_DG_Recall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.End_Of_DG_Recall, End_Of_DG_Recall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Selected_Bus, Selected_Bus);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Selected_Bus_Routed, Selected_Bus_Routed);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusCopyFromMain, MultiBusCopyFromMain);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusCopyFromBus, MultiBusCopyFromBus);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusPaste, MultiBusPaste);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusSoloFollow, MultiBusSoloFollow);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusCopySource, MultiBusCopySource);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusCopyDest, MultiBusCopyDest);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusCopySourceName, MultiBusCopySourceName);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MultiBusCopyDestName, MultiBusCopyDestName);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.LeftVcaPopoutGroup, LeftVcaPopoutGroupSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.RightVcaPopoutGroup, RightVcaPopoutGroupSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ShowCentralWindows, ShowCentralWindowsSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Compressor_GainReduction, Compressor_GainReduction);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Compressor_InOut, Compressor_InOut);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.GateState, Gate_GateState);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.GateInOut, Gate_InOut);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Overloads, OverloadsSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Rack1Present, Rack1PresentSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Rack2Present, Rack2PresentSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.HeadAmpConsoleMode, HeadAmpConsoleModeSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ConsoleMode, ConsoleModeSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MicAutoNull, MicAutoNullSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MicTracking, MicTrackingSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ProcessWaves, ProcessWavesSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.SelectCueRippleParametersSw, SelectCueRippleChannels_Sv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.MutegrpSetupMode, MutegrpSetupMode);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.SurfaceBrightness, SurfaceBrightness);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VcaSetupMode, VcaSetupMode);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.FXSetupScreen, FXSetupScreenSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusCMix_LeftBusName, BusCMixLeftBusName);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusCMix_LeftControlMode, BusCMix_LeftControlMode);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusCSMix_WidthMode, BusCSMix_WidthControl);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusListen_LeftBusName, BusListenLeftBusName);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusListen_RightBusName, BusListenRightBusName);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusListen_LeftControlMode, BusListen_LeftControlMode);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusListen_RightControlMode, BusListen_RightControlMode);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusListen_WidthMode, BusListen_WidthControl);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusLMix_LeftBusName, BusLMixLeftBusName);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusLMix_LeftControlMode, BusLMix_LeftControlMode);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusLRMix_WidthMode, BusLRMix_WidthControl);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusRMix_RightBusName, BusRMixRightBusName);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.BusRMix_RightControlMode, BusRMix_RightControlMode);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca1Block, Vca1Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca2Block, Vca2Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca3Block, Vca3Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca4Block, Vca4Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca5Block, Vca5Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca6Block, Vca6Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca7Block, Vca7Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca8Block, Vca8Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca9Block, Vca9Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca10Block, Vca10Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca11Block, Vca11Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca12Block, Vca12Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca13Block, Vca13Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca14Block, Vca14Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca15Block, Vca15Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.Vca16Block, Vca16Block);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName1, VcaSetupNameSv1);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName2, VcaSetupNameSv2);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName3, VcaSetupNameSv3);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName4, VcaSetupNameSv4);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName5, VcaSetupNameSv5);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName6, VcaSetupNameSv6);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName7, VcaSetupNameSv7);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName8, VcaSetupNameSv8);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName9, VcaSetupNameSv9);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName10, VcaSetupNameSv10);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName11, VcaSetupNameSv11);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName12, VcaSetupNameSv12);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName13, VcaSetupNameSv13);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName14, VcaSetupNameSv14);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName15, VcaSetupNameSv15);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCASetupName16, VcaSetupNameSv16);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_A_Time, DelayGroup_A_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_B_Time, DelayGroup_B_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_C_Time, DelayGroup_C_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_D_Time, DelayGroup_D_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_E_Time, DelayGroup_E_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_F_Time, DelayGroup_F_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_G_Time, DelayGroup_G_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_H_Time, DelayGroup_H_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_I_Time, DelayGroup_I_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_J_Time, DelayGroup_J_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_K_Time, DelayGroup_K_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_L_Time, DelayGroup_L_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_M_Time, DelayGroup_M_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_N_Time, DelayGroup_N_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_O_Time, DelayGroup_O_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_P_Time, DelayGroup_P_Time);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_A_Name, DelayGroup_A_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_B_Name, DelayGroup_B_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_C_Name, DelayGroup_C_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_D_Name, DelayGroup_D_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_E_Name, DelayGroup_E_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_F_Name, DelayGroup_F_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_G_Name, DelayGroup_G_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_H_Name, DelayGroup_H_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_I_Name, DelayGroup_I_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_J_Name, DelayGroup_J_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_K_Name, DelayGroup_K_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_L_Name, DelayGroup_L_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_M_Name, DelayGroup_M_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_N_Name, DelayGroup_N_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_O_Name, DelayGroup_O_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.DelayGroup_P_Name, DelayGroup_P_Name);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ChannelModeBlockDataEvent, ChannelModeBlockDataEvent);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ChannelModeBlockDataStatus, ChannelModeBlockDataStatus);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.AudioRack_1_type, AudioRack_1_typeSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.AudioRack_2_type, AudioRack_2_typeSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.AudioRack_Local_type, AudioRack_Local_typeSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.AudioRack_Waves_type, AudioRack_Waves_typeSv);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_1, ExtensionRackIn_1);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_2, ExtensionRackIn_2);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_3, ExtensionRackIn_3);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_4, ExtensionRackIn_4);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_5, ExtensionRackIn_5);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_6, ExtensionRackIn_6);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_7, ExtensionRackIn_7);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackIn_8, ExtensionRackIn_8);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_1, ExtensionRackOut_1);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_2, ExtensionRackOut_2);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_3, ExtensionRackOut_3);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_4, ExtensionRackOut_4);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_5, ExtensionRackOut_5);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_6, ExtensionRackOut_6);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_7, ExtensionRackOut_7);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.ExtensionRackOut_8, ExtensionRackOut_8);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.RenameChannelWndCall, RenameChannelWndCall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.RenameBusWndCall, RenameBusWndCall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.WndTopDisplay, WndTopDisplay);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VCAWndCall, VCAWndCall);
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.CurrentInputLayerIndex, CurrentStripIndexSv);
            // VersionMain has no field: the new SV is reachable only through SvMap under this ID.
            SvMap.Add(StateVariableIDs.SurfaceDeviceIDs.VersionMain, new StateVarsString(string.Empty));

            // Only the IDs listed here get a handler; the rest stay in SvMap without one. The
            // indexer overwrites, so a repeated ID keeps the last handler.
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.SurfaceBrightness] = SurfaceBrightness_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MeterModes] = MeterModes_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MultiBusCopySourceName] = MultiBusCopySourceName_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MultiBusCopyDestName] = MultiBusCopyDestName_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Selected_Bus_Routed] = Selected_Bus_Routed_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Selected_Bus] = Selected_Bus_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MetersBrightness] = MetersBrightness_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Overloads] = Overloads_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Rack1Present] = Rack1Present_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Rack2Present] = Rack2Present_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.WndTopDisplay] = WndTopDisplay_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.HeadAmpConsoleMode] = HeadAmpConsoleMode_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MicTracking] = MicTracking_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.AssignMentSet_Status] = AssignMentSet_Status_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Start_Of_AutoMationRecall] = Start_Of_AutoMationRecall_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.End_Of_AutoMationRecall] = End_Of_AutoMationRecall_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Start_Of_VCA_Recall] = Start_Of_VCA_Recall_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.End_Of_VCA_Recall] = End_Of_VCA_Recall_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.Start_Of_DG_Recall] = Start_Of_DG_Recall_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.End_Of_DG_Recall] = End_Of_DG_Recall_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_MonitorFollow] = UserOption_MonitorFollow_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_SurfaceLink] = UserOption_SurfaceLink_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_Monitor_Solo_select] = UserOption_Monitor_Solo_select_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_VcaPopOut_RightOnScreen] = UserOption_VcaPopOut_RightOnScreen_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_BusHightLights] = UserOption_BusHightLights_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_FocusHightLights] = UserOption_FocusHightLights_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_BusFocus_On_and_Up] = UserOption_BusFocus_On_and_Up_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_VCAColour] = UserOption_VCAColour_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_FaderDisplay] = UserOption_FaderDisplay_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.UserOption_GoTo] = GoTo_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.CustomInputChannelLayout] = CustomInputChannelLayout_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.DefaultInputChannelLayout] = DefaultInputChannelLayout_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.CustomLayerSwitch] = CustomInputChannelLayoutSwitch_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MultiBusCopyFromMain] = MultiBusCopyFromMain_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MultiBusCopyFromBus] = MultiBusCopyFromBus_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MultiBusPaste] = MultiBusPaste_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MultiBusSoloFollow] = MultiBusSoloFollow_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.VcaSetupMode] = VcaSetup_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MutegrpSetupMode] = MuteGrpSetup_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.RenameChannelWndCall] = RenameChannelWndCallFunction;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.SelectCueRippleParametersSw] = CueRippleParameterSelect_Function;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.ChannelModeBlockDataStatus] = ProcessSetChannelBlockMode;
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MeterData] = MeterData_Function;

            // The bus name (left/right of each bus), control mode (left/right) and width SVs, one
            // run each (BusA_LeftBusName.., BusA_LeftControlMode.., BusA_WidthMode..). Those that
            // have their own field above are kept; the strips find them through MapIndexName
            // (from 0) and MapBusOffsetTo* (from 1), the bus controls through the two SvMapBusControl maps.
            int busHalves = StateVariableIDs.SurfaceDeviceIDs.BusA_LeftControlMode - StateVariableIDs.SurfaceDeviceIDs.BusA_LeftBusName;
            // n runs over bus halves in order: even n is a bus's left half and odd n its right
            // half.
            for (int n = 0; n < busHalves; n++)
            {
                // The n-th name and mode IDs are found by adding n to the first ID of each run, so
                // both runs must keep the same order of buses and sides.
                StateVariableIDs.SurfaceDeviceIDs nameId = (StateVariableIDs.SurfaceDeviceIDs)((int)StateVariableIDs.SurfaceDeviceIDs.BusA_LeftBusName + n);
                StateVariableIDs.SurfaceDeviceIDs modeId = (StateVariableIDs.SurfaceDeviceIDs)((int)StateVariableIDs.SurfaceDeviceIDs.BusA_LeftControlMode + n);
                StateVars sv;
                // An ID already registered above, such as one of the
                // BusListen/BusLMix/BusCMix/BusRMix names, keeps its own field object, so the
                // field and the map share one SV. SvMap.Add would throw on that duplicate key. The
                // cast below throws if that existing entry is not a StateVarsString.
                if (!SvMap.TryGetValue(nameId, out sv))
                {
                    sv = new StateVarsString(string.Empty);
                    SvMap.Add(nameId, sv);
                }
                // MapIndexName is keyed by the half index from 0: for example, n = 5 is the right
                // half of the third bus.
                MapIndexName[n] = (StateVarsString)sv;
                // sv is reused for the mode lookup. As with the name, an existing entry must be a
                // StateVarsSwitch or the cast below throws.
                if (!SvMap.TryGetValue(modeId, out sv))
                {
                    sv = new StateVarsSwitch((byte)0);
                    SvMap.Add(modeId, sv);
                }
                // Both mode maps are keyed by bus number from 1. For example, n = 0 and n = 1 give
                // left and right of bus 1, and n = 4 gives the left of bus 3.
                if (n % 2 == 0)
                    MapBusOffsetToBusLeftMode[n / 2 + 1] = (StateVarsSwitch)sv;
                else
                    MapBusOffsetToBusRightMode[n / 2 + 1] = (StateVarsSwitch)sv;
                // The name and the mode ID of a half both point at the same bus and side. This
                // lets one lookup serve either kind of event.
                foreach (StateVariableIDs.SurfaceDeviceIDs id in new[] { nameId, modeId })
                {
                    // Unlike the MapBusOffsetTo* maps, the bus index here counts from 0. For
                    // example, n = 5 gives index 2 and false (right side).
                    SvMapBusControlIndex[id] = n / 2;
                    SvMapBusControlLeftBool[id] = n % 2 == 0;
                }
                // Indexer assignment, so these handlers replace any set for the same IDs in the
                // handler list above.
                SvFunctionMap[nameId] = ProcessBusName_Function;
                SvFunctionMap[modeId] = ProcessBusMode_Function;
            }
            // There is one width ID per bus, so busHalves / 2. With an odd busHalves the integer
            // division drops the last half, which then gets no width SV.
            for (int b = 0; b < busHalves / 2; b++)
            {
                StateVariableIDs.SurfaceDeviceIDs widthId = (StateVariableIDs.SurfaceDeviceIDs)((int)StateVariableIDs.SurfaceDeviceIDs.BusA_WidthMode + b);
                StateVars sv;
                if (!SvMap.TryGetValue(widthId, out sv))
                {
                    sv = new StateVarsSwitch((byte)0);
                    SvMap.Add(widthId, sv);
                }
                // Keyed from 1 like the mode maps: b = 0 is bus 1.
                MapBusOffsetToStereoValue[b + 1] = (StateVarsSwitch)sv;
                SvFunctionMap[widthId] = ProcessBusWitdhMode_Function;
            }

            // Every registered state variable reports to this device, which the aggregation of
            // named variables depends on.
            foreach (KeyValuePair<StateVariableIDs.SurfaceDeviceIDs, StateVars> vi in SvMap)
            {
                // Parent is set on the shared objects themselves, so the fields,
                // VcaDataBlock/VcaNameBlock and the bus maps all see it.
                vi.Value.Parent = this;
            }
        }

        /// <summary>
        /// Registers the hardware events of the extra panel objects that AddExtraObjects created
        /// for this console (user button banks on a five-layer console, the master fader panel on
        /// the left-hand surface), as the layer and assign controllers register theirs.
        /// </summary>
        private void AddExtraObjectsHardware()
        {
            // The null-conditional calls skip any panel object that AddExtraObjects did not create
            // for this console type.
            LeftUserDefsObject?.addHardwareEventsIn();
            RightUserDefsObject?.addHardwareEventsIn();
            MasterFaderObject?.addHardwareEventsIn();
        }

        /// <summary>
        /// The VCA pop-out group shown on the left and right side: the VCA number, or 0xFF for none.
        /// Setting it only stores the value; the _Notify call sends it.
        /// </summary>
        public byte LeftVcaPopoutGroup_Property
        {
            // The value is a single byte. 0xFF means no group is shown, as the property summary
            // says.
            get { return LeftVcaPopoutGroupSv.Data; }
            set { LeftVcaPopoutGroupSv.Data = value; }
        }

        public byte RightVcaPopoutGroup_Property
        {
            get { return RightVcaPopoutGroupSv.Data; }
            set { RightVcaPopoutGroupSv.Data = value; }
        }

        /// <summary>
        /// This is a separate call so that a caller can set both sides before anything is sent.
        /// </summary>
        public void LeftVcaPopoutGroup_Notify()
        {
            LeftVcaPopoutGroupSv.NotifySubscriber();
        }

        public void RightVcaPopoutGroup_Notify()
        {
            RightVcaPopoutGroupSv.NotifySubscriber();
        }

        /// <summary>
        /// Shows the VCA info bar above the faders at the position MainWindow set for this console
        /// type; HideVcaPopoutgroup moves it off screen again without closing it.
        /// </summary>
        public void DisplayVcaPopOutgroup()
        {
            // Dispatcher.Invoke runs synchronously on the bar's UI thread and blocks the caller
            // until it finishes. Called from that UI thread, it runs inline.
            VcaInfoBar.Dispatcher.Invoke(new Action(() =>
            {
                VcaInfoBar.Top = MainScreen.VcaInfoBarPositionTop;
                // Left is cast to int, which drops any fraction. For example, a window at 1920.6
                // with an offset of 40 puts the bar at 1960.
                VcaInfoBar.Left = (int)MyMultiChannelWindow.Left + MainScreen.VcaInfoBarPositionLeft;
                // Topmost keeps the bar above the full-screen strip windows.
                VcaInfoBar.Topmost = true;
                VcaInfoBar.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Hiding moves only Top off screen. Visibility, Topmost and Left stay as they were, so the
        /// next Display brings the same window back.
        /// </summary>
        public void HideVcaPopoutgroup()
        {
            VcaInfoBar.Dispatcher.Invoke(new Action(() =>
            {
                // The window is not closed or collapsed, so it keeps its content and its handle
                // between showings.
                VcaInfoBar.Top = MainScreen.OffScreenPositionTop;
            }));
        }

        /// <summary>
        /// As the VCA bar, for the bus info bar.
        /// </summary>
        public void DisplayBusPopOutgroup()
        {
            // Synchronous on the bar's UI thread, as in DisplayVcaPopOutgroup.
            BusInfoBar.Dispatcher.Invoke(new Action(() =>
            {
                BusInfoBar.Top = MainScreen.BusInfoBarPositionTop;
                // The same int truncation of the window's Left as for the VCA bar.
                BusInfoBar.Left = (int)MyMultiChannelWindow.Left + MainScreen.BusInfoBarPositionLeft;
                BusInfoBar.Topmost = true;
                BusInfoBar.Visibility = Visibility.Visible;
            }));
        }

        public void HideBusPopoutgroup()
        {
            BusInfoBar.Dispatcher.Invoke(new Action(() =>
            {
                // As with the VCA bar, only Top changes, and the bar stays visible and topmost.
                BusInfoBar.Top = MainScreen.OffScreenPositionTop;
            }));
        }

        /// <summary>
        /// The five section switches of one strip (SetChannelModeView, SetCustomChannelModeView):
        /// each shows or hides its section through the control's IsControlVisible_Value, which keeps
        /// the section's space; the bus section has no such switch, so its canvas is hidden instead.
        /// </summary>
        private void UpdateInputVisible(TopControls topctrls, bool Status)
        {
            // IsControlVisible_Value hides the control but keeps its space, so the strip layout
            // does not shift.
            topctrls.TopControls_InputGainControl.IsControlVisible_Value = Status;
        }

        private void UpdateDynamicsVisible(TopControls topctrls, bool Status)
        {
            topctrls.TopControls_DynamicsControl.IsControlVisible_Value = Status;
        }

        private void UpdateEqVisible(TopControls topctrls, bool Status)
        {
            topctrls.TopControls_FGQControl.IsControlVisible_Value = Status;
        }

        private void UpdatePanVisible(BottomControls btmctrls, bool Status)
        {
            btmctrls.LeftRightCtrl.IsControlVisible_Value = Status;
        }

        private void UpdateBusesVisible(MiddleControls midctrls, bool Status)
        {
            // Hidden, not Collapsed, so the bus canvas keeps its space in the strip, as the other
            // sections do.
            midctrls.MiddleControls_Canvas.Visibility = Status ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
