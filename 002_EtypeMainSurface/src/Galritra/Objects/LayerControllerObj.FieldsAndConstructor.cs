/*
 * Holds the state of the layer controller for the main control surface and builds it in the
 * constructor. That state covers per-fader arrays of switch objects and state variables, lamp
 * colour choices, follow, popout and custom-layer bookkeeping, and two dispatcher timers. The
 * constructor registers each state variable twice: once in SvMap under its LayerCtlSvIds key, and
 * once in SvFunctionMap under the same id as a ushort with the handler that processes it. Layer,
 * scroll and multi-bus row ids mostly share LayerProcessor, while copy, cue ripple, safe, info,
 * user group and several multi-bus function ids get their own handlers. It also creates the info,
 * VCA info, user group and multi-bus switches through SwitchObj.Factory, giving each a consecutive
 * handle and entering it in the surface manager's handle and name maps. Debug window links, custom
 * state variables and functions follow, and only then does every SvMap entry get this object as
 * Parent, so the order of these steps matters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;



using GalritraNamespace;
using Galritra.MetersNamespace;
using Galritra.SpeakersNamespace;
using Galritra.Data;
using Galritra.MainSystemData;
using LorroFen;

using LayerCtlSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds;
using InputChannelSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds;
using Microsoft.Surface.Presentation.Controls;
using System.Threading;

using Etype_MainSurface;

using GalritraGlobals;

namespace Galritra.Objects
{
	public partial class LayerControllerObj : SurfaceObject
    {
        #region Mode Variables
        public bool FollowModeAutoUp { get; set; } = true;
        /// <summary>
        /// The four lettered popout channels all start at 255, the same starting value given to
        /// BUS_PopoutChannel and VCA_PopoutChannel below, while the selected index beside them
        /// starts at 0.
        /// </summary>
        private ushort BUS_PopoutChannelLayerA = 255;
        private ushort BUS_PopoutChannelLayerB = 255;
        private ushort BUS_PopoutChannelLayerC = 255;
        private ushort BUS_PopoutChannelLayerD = 255;
        private ushort BUS_PopoutChannelSelectedIndex = 0;

        #endregion

        #region Main Object Variables
        //Channel Faders
        private FaderObj[] faderArray = new FaderObj[BaseObject.NumberOfLayerFaders];
        /// <summary>
        /// Each per-fader array here is sized by BaseObject.NumberOfLayerFaders and holds null
        /// elements until filled. The constructor dereferences elements 0 to 15 of OnSwitchArray,
        /// SoloSwitchArray and SelectSwitchArray when linking debug windows, so those must be
        /// populated by then.
        /// </summary>
        private ColourOled96_96Obj[] OledArray = new ColourOled96_96Obj[BaseObject.NumberOfLayerFaders];
        private SwitchObj[] OnSwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        private SwitchObj[] SelectCopyArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        /// <summary>
        /// SelectSwitchArray is public, unlike the other per-fader switch arrays in this group, so
        /// code outside the class can reach the select switches directly.
        /// </summary>
        public SwitchObj[] SelectSwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        private SwitchObj[] SoloSwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];

        //track current fader values
        private float[] CurrentFaderdBsValues = new float[16] { -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f };
        /// <summary>
        /// Both dB arrays are fixed at 16 entries, each starting at -90, and are not sized from
        /// NumberOfLayerFaders like the other per-fader arrays; if the fader count changes, these
        /// lengths do not follow it.
        /// </summary>
        public float[] NewFaderdBsValues = new float[16] { -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f, -90f };

        /// <summary>
        /// Both private follow values start at 255, while the public GEQ frequency property beside
        /// them starts at 0.
        /// </summary>
        private int _FollowGEQProperty = 255;
        private int _FollowBusVCAProperty = 255;
        public int FollowGEQFreqProperty { get; set; } = 0;


        //map control surface
        public Dictionary<LayerCtlSvIds, StateVars> SvMap = new Dictionary<LayerCtlSvIds, StateVars>();
        /// <summary>
        /// Links channel-open ids to the debug windows object, sixteen entries added near the end
        /// of the constructor; it is separate from the WindObjMap each switch object carries.
        /// </summary>
        public Dictionary<LayerCtlSvIds, object> WindObjMap = new Dictionary<LayerCtlSvIds, object>();
        /// <summary>
        /// Prefilled by the constructor with true for every id from 0 to 306, so a lookup for any
        /// id in that range finds an entry from the start.
        /// </summary>
        private Dictionary<LayerCtlSvIds, bool> HardwareEnableMap = new Dictionary<LayerCtlSvIds, bool>();
        /// <summary>
        /// Keyed by the numeric value of a LayerCtlSvIds id so the same id can find its handler. An
        /// id present in SvMap but absent here, such as the solo switches, MapOnScreenChannelNames,
        /// or the upper input layers on some console types, has a state variable but no handler.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();

        /// <summary>
        /// A public 16 by 2 table initialised with 23 in every cell; its shape matches PreviousMode
        /// below.
        /// </summary>
        public float[,] testTable = new float[16, 2]
        {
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
            {23,23},
            {23,23},
        };
        #endregion

        #region Private vars
        //timers
        private readonly DispatcherTimer FaderDisableTimer = new DispatcherTimer();

        //debug window button key
        private const ushort DebugWindowButtonKey = 2;

        //Layer
        private StateVarsString ActivateSv = new StateVarsString(" ");
        /// <summary>
        /// The layer activate, deactivate and update state variables start with a single-space
        /// string, as does MapofOnScreenChannelNames; only the cue ripple data request starts
        /// empty.
        /// </summary>
        private StateVarsString DeActivateSv = new StateVarsString(" ");
        private StateVarsString UpdateLayerSv = new StateVarsString(" ");

        //follow mode
        private FollowModes BusFollowMode = FollowModes.NofollowMode;
        private bool Alt33_48 = false;
        private bool Alt65_80 = false;
        /// <summary>
        /// The saved bus, input channel and channel index start at 0xFFFF, the largest ushort,
        /// rather than 0, so a saved index of zero stays distinguishable from the starting value;
        /// SavedVcaLayer starts false.
        /// </summary>
        private ushort SavedOutputBus = 0xFFFF;
        private ushort SavedInputChannel = 0xFFFF;
        private ushort SavedChannelIndex = 0xFFFF;
        private bool SavedVcaLayer = false;
        private ushort CurrentBusIndex = 0;

        //Colours
        public int ModeSet = 1;
        /// <summary>
        /// The GEQ selection fields all start at zero; the selected index is a double while the
        /// starting number and selected switch are ushort.
        /// </summary>
        private double GEQ_SELECTEDINDEX = 0;
        private ushort GEQ_startingnumber = 0;
        private ushort GEQ_Selectedswitch = 0;
       

        /// <summary>
        /// Lamp colours are readonly and fixed at construction. Every Off colour here is OFF;
        /// select states use RED_LP or GREEN_LP; follow, ripple and scroll states use ROYAL_BLUE,
        /// ROUGE or SAPPHIRE; and an open channel switches between RED_HP and OFF.
        /// </summary>
        private readonly SwitchDrv.SwitchColours OffFollowColour = SwitchDrv.SwitchColours.OFF;
        private readonly SwitchDrv.SwitchColours OffScrollColour = SwitchDrv.SwitchColours.OFF;
        private readonly SwitchDrv.SwitchColours OffSingleColour = SwitchDrv.SwitchColours.OFF;
        private readonly SwitchDrv.SwitchColours OnDoubleColour = SwitchDrv.SwitchColours.RED_LP;
        private readonly SwitchDrv.SwitchColours OnVcaSelectColour = SwitchDrv.SwitchColours.RED_LP;
        private readonly SwitchDrv.SwitchColours OnSelectColour = SwitchDrv.SwitchColours.GREEN_LP;
        /// <summary>
        /// Ripple select and normal follow share ROYAL_BLUE, so those two states light a switch in
        /// the same colour.
        /// </summary>
        private readonly SwitchDrv.SwitchColours OnRippleSelectColour = SwitchDrv.SwitchColours.ROYAL_BLUE;
        private readonly SwitchDrv.SwitchColours OnFollowColour = SwitchDrv.SwitchColours.ROYAL_BLUE;
        private readonly SwitchDrv.SwitchColours OnAltFollowColour = SwitchDrv.SwitchColours.ROUGE;
        private readonly SwitchDrv.SwitchColours OnScrollColour = SwitchDrv.SwitchColours.SAPPHIRE;
        /// <summary>
        /// Scroll and single share SAPPHIRE, while sub single takes ROYAL_BLUE like follow.
        /// </summary>
        private readonly SwitchDrv.SwitchColours OnSingleColour = SwitchDrv.SwitchColours.SAPPHIRE;
        private readonly SwitchDrv.SwitchColours OnSubSingleColour = SwitchDrv.SwitchColours.ROYAL_BLUE;
        private readonly SwitchDrv.SwitchColours OnChannelOpen = SwitchDrv.SwitchColours.RED_HP;
        private readonly SwitchDrv.SwitchColours OffChannelOpen = SwitchDrv.SwitchColours.OFF;



        //Lock all console mode
        private StateVarsSwitch LockConsoleSv = new StateVarsSwitch(0);

        //Copy
        private StateVarsSwitch CopyAssignOnSV = new StateVarsSwitch(0);
        /// <summary>
        /// The copy, cue ripple and safe block state variables each start with one byte of content.
        /// They are readonly, so the references registered in SvMap stay fixed for the life of the
        /// controller.
        /// </summary>
        readonly StateVarsBlock CopyActivateSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        readonly StateVarsBlock CopyDataSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });

        //Cue Ripple
        readonly StateVarsBlock CueRippleActivateSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        readonly StateVarsBlock CueRippleDataSelectionSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        /// <summary>
        /// The only state variable in this class that starts with an empty string; the layer
        /// strings above start with a single space.
        /// </summary>
        readonly StateVarsString CueRippleChannelDataReqSV = new StateVarsString(string.Empty);
        readonly StateVarsBlock CueRippleData4ChannelSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        readonly StateVarsBlock CueRippleSelectedChannelsSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        /// <summary>
        /// The assign switches for copy, cue ripple and safe are not readonly, unlike the block
        /// state variables beside them, and each starts at 0.
        /// </summary>
        private StateVarsSwitch CueRippleAssignOnSV = new StateVarsSwitch(0);

        //Safe
        private StateVarsSwitch SafeAssignOnSV = new StateVarsSwitch(0);
        readonly StateVarsBlock SafeActivateSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        readonly StateVarsBlock SafeIndicationSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        readonly StateVarsBlock SafeDataSV = new StateVarsBlock(new byte[] { Convert.ToByte(80) });

        //Channel Select
        readonly StateVarsSwitch[] SelectCopySVArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        /// <summary>
        /// The array references are readonly, but the elements start null and are created in the
        /// constructor's per-fader loops before being registered in SvMap.
        /// </summary>
        readonly StateVarsSwitch[] SelectSwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];

        //Info Select
        readonly StateVarsSwitch[] InfoSwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        readonly StateVarsSwitch[] VcaInfoSwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];

        //User Groups
        readonly StateVarsSwitch[] UserGroupSwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        /// <summary>
        /// Filled in the constructor by SwitchObj.Factory with one switch per fader index, as are
        /// the four MultiBusRow switch arrays and both info switch arrays.
        /// </summary>
        public SwitchObj[] UserGroupSwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];

        //Multi Bus
        readonly StateVarsSwitch[] MultiBusRowA_SwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        readonly StateVarsSwitch[] MultiBusRowB_SwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        readonly StateVarsSwitch[] MultiBusRowC_SwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        readonly StateVarsSwitch[] MultiBusRowD_SwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        /// <summary>
        /// Rows A to D each pair a state variable array with a switch array, and both use the same
        /// index, so fader _i maps to element _i in every row.
        /// </summary>
        public SwitchObj[] MultiBusRowA_SwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        public SwitchObj[] MultiBusRowB_SwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        public SwitchObj[] MultiBusRowC_SwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        public SwitchObj[] MultiBusRowD_SwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];

        public SwitchObj[] InfoSwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        public SwitchObj[] VcaInfoSwitchArray = new SwitchObj[BaseObject.NumberOfLayerFaders];
        /// <summary>
        /// Each display status block is created with a one-byte zeroed array and is routed to
        /// DisplayDataBlockFunction.
        /// </summary>
        public StateVarsBlock[] DisplayStatusBlockSv = new StateVarsBlock[BaseObject.NumberOfLayerFaders];

        /// <summary>
        /// The names string gets an SvMap entry but no handler, while the switch beside it is
        /// routed to SendChannelNameMapFunction.
        /// </summary>
        private readonly StateVarsString MapofOnScreenChannelNames = new StateVarsString(" ");
        private readonly StateVarsSwitch MapofOnScreenChannelSv = new StateVarsSwitch(0);

        //Channel open
        readonly StateVarsSwitch[] SoloSwitchSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];


        /// <summary>
        /// Every channel-open state variable routes to ChannelOpen_Function, whereas the solo state
        /// variables above are registered in SvMap only.
        /// </summary>
        readonly StateVarsSwitch[] ChannelOpenSvArray = new StateVarsSwitch[BaseObject.NumberOfLayerFaders];
        
        /// <summary>
        /// Created here as a field initialiser, so the constructor only registers it under
        /// UpdateIORack with UpdateIORackFunction.
        /// </summary>
        private StateVarsSwitch UpdateIORack_SV = new StateVarsSwitch(0);
        #endregion

        #region public properties

        #endregion

        #region Private Properties
        ushort SwitchNumberIndex = 0;
        bool localMouseDown = false;
        /// <summary>
        /// Output strip and strip indexes are tracked separately, and both start at 0.
        /// </summary>
        ushort m_CurrentOutputStripIndex = 0;
        ushort m_CurrentStripIndex = 0;

        //Custom
        private List<CustomHardware> CustomHardwareList = new List<CustomHardware>();
        /// <summary>
        /// Both custom lists start empty rather than null.
        /// </summary>
        private List<LayerLibItem.Libitem> CurrentCustomLayer = new List<LayerLibItem.Libitem>();

        /// <summary>
        /// The custom-layer startup flags start false, and the current and previous main custom
        /// layer names start as empty strings.
        /// </summary>
        private bool CustomActiveatStart = false;
        private bool CustomStarted = false;
        private string CurrentMainCustomLayer = "";
        private string PreviousMainCustomLayer = "";

        private StateVarsSwitch LayershaveChanged = new StateVarsSwitch(0);
        /// <summary>
        /// A 16 by 2 byte table, all zero at start.
        /// </summary>
        private byte[,] PreviousMode = new byte[16, 2];

        /// <summary>
        /// A ushort, so incrementing it past 65535 wraps to 0 unless the code runs in a checked
        /// context.
        /// </summary>
        private ushort ScrollCounter = 0;
        /// <summary>
        /// Runs at Background dispatcher priority, so its ticks wait behind higher-priority
        /// dispatcher work such as input and rendering. It is public and readonly: the instance is
        /// fixed, but other code can start or stop it. Like FaderDisableTimer, it binds to the
        /// dispatcher of the thread that constructs this object.
        /// </summary>
        public readonly System.Windows.Threading.DispatcherTimer CustomQueueTimer = new DispatcherTimer(DispatcherPriority.Background);
        private bool QueueAccess = true;
        private byte m_EQIsShown_Position = 3;
        /// <summary>
        /// Public, so code outside the class can lock on the same object as this controller.
        /// </summary>
        public readonly Object syncLock = new Object();
        private bool RemoteVcaPopupActive = false;
        #endregion

        #region Public Properties
        /// <summary>
        /// The VCA and bus popout channels start at 255 and the popout flags start false.
        /// </summary>
        public bool ActivateVcaPopOut = false;
        public ushort VCA_PopoutChannel = 255;
        public ushort BUS_PopoutChannel = 255;
        private bool _VCA_PopoutActive = false;
        /// <summary>
        /// Stays null rather than empty until something assigns it.
        /// </summary>
        private byte[] _CueRippleSelectedChannels = null;

        public bool Automated_VCA_RecallActive { get; set; } = false;
        #endregion


        //*************************************************************************************
        public LayerControllerObj(DeviceManager dm) : base(dm)   //Constructor
        {
            // Throws InvalidCastException for any DeviceManager that is not a MainSurfaceDm.
            // MySurfaceDM is set first because every switch creation and map registration below
            // goes through it.
            MainSurfaceDm _local = (MainSurfaceDm)dm;
            MySurfaceDM = _local;

            // SelectedIndex starts at 255, the same starting value used for the popout channels,
            // and shift starts off.
            SelectedIndex = 255;
            IsShiftOn = false;
            //build a hardware enable map
            for (int _SvId = 0; _SvId < 307; _SvId++)
            {
                // Adds 307 keys, 0 through 306, each mapped to true. C# enum casts do not check
                // membership, so each integer becomes a key whether or not a named LayerCtlSvIds
                // member has that value.
                HardwareEnableMap.Add((LayerCtlSvIds)_SvId, true);
            }

            // Starting ids for the first bus are gain 167, pan 163, on 164, meter 172 and a second
            // id of 169; each later bus adds 10 to all five.
            int _BusMetersSvIncrementer = 169;
            int _BusGainSvIncementor = 10;
            int _CurrentBusGainSv = 167;
            int _CurrentBusPanSv = 163;
            int _CurrentBusOnSv = 164;
            int _CurrentBusMeterSv = 172;
            // _k indexes the gain and on arrays and moves twice per pass, while the loop counter
            // _i indexes the pan array once per pass.
            int _k = 0;

            // All three arrays are sized MaxOutputChannels.
            BusGainSvArray = new InputChannelSvIds[MaxOutputChannels];
            BusPanSvArray = new InputChannelSvIds[MaxOutputChannels];
            BusOnSvArray = new InputChannelSvIds[MaxOutputChannels];

            // Runs MaxOutputChannels/2 times. Pass 0 writes gain[0]=167, on[0]=164, gain[1]=172,
            // on[1]=169 and pan[0]=163. Pass 1 writes gain[2]=177, on[2]=174, gain[3]=182,
            // on[3]=179 and pan[1]=173. Only the first half of the pan array is written, and with
            // an odd MaxOutputChannels the last gain and on slots keep the default enum value 0.
            for (int _i = 0; _i < (MaxOutputChannels / 2); _i++)
            {
                BusGainSvArray[_k] = (InputChannelSvIds)_CurrentBusGainSv;
                BusOnSvArray[_k++] = (InputChannelSvIds)_CurrentBusOnSv;
                // Odd slots of the gain and on arrays take the meter id and the
                // _BusMetersSvIncrementer id instead of a further gain or on id.
                BusGainSvArray[_k] = (InputChannelSvIds)_CurrentBusMeterSv;
                BusOnSvArray[_k++] = (InputChannelSvIds)_BusMetersSvIncrementer;
                BusPanSvArray[_i] = (InputChannelSvIds)_CurrentBusPanSv;
                // All five counters step by the same 10, so each bus's ids sit ten above the
                // previous bus's.
                _CurrentBusGainSv += _BusGainSvIncementor;
                _CurrentBusMeterSv += _BusGainSvIncementor;
                _CurrentBusOnSv += _BusGainSvIncementor;
                _BusMetersSvIncrementer += _BusGainSvIncementor;
                _CurrentBusPanSv += _BusGainSvIncementor;
            }
            // Bus and multi-bus popouts and press-and-hold select all start off.
            BUS_PopoutActive = false;
            MultiBus_PopoutActive = false;

            PressandHoldSelectActive = false;

            // Fires every 4000 ms into FaderDisableCallback. It is only configured here, not
            // started, and because the parameterless DispatcherTimer takes the current thread's
            // dispatcher, its ticks run on the thread that constructed this controller.
            FaderDisableTimer.Interval = TimeSpan.FromMilliseconds(4000);
            FaderDisableTimer.Tick += FaderDisableCallback;

            //Grab Port Mapping References to use for IO limit vars
            InputSelectMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;
            // Parent is cast to MainSurfaceDm the same way dm was, so it must also be a main
            // surface manager at this point, or the cast throws.
            OutputSelectMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;


            #region Input Layer State Variables
            // Each layer switch follows three steps: create its state variable at 0, add it to
            // SvMap, then add LayerProcessor to SvFunctionMap under the same id. Dictionary.Add
            // throws ArgumentException on a repeated key, so each id can be registered only once
            // in each map.
            InputLayer1_16Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_1_16, InputLayer1_16Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_1_16, LayerProcessor);

            InputLayer17_32Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_17_32, InputLayer17_32Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_17_32, LayerProcessor);

            InputLayer33_48Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_33_48, InputLayer33_48Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_33_48, LayerProcessor);

            InputLayer49_64Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_49_64, InputLayer49_64Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_49_64, LayerProcessor);


            // Input layers 65 to 128 always get an SvMap entry, but their handler entries depend
            // on the console type below, so on other types these four switches have state and no
            // handler.
            InputLayer65_80Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_65_80, InputLayer65_80Sv);
            


            InputLayer81_96Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_81_96, InputLayer81_96Sv);
           

            InputLayer97_112Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_97_112, InputLayer97_112Sv);
            

            InputLayer113_128Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.InputModeSw_113_128, InputLayer113_128Sv);
          

            // Etype96O24 gets handlers for 65-80 and 81-96 only, while Etype64O48, caEtype800M and
            // CableControl get all four upper layers. Any other console type gets none of them, so
            // a new console type has to join one of these branches for its upper layers to be
            // processed.
            if (CDC_Consoletype == eCDC_ConsoleType.Etype96O24)
            {
                SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_65_80, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_81_96, LayerProcessor);
            }
            else if ((CDC_Consoletype == eCDC_ConsoleType.Etype64O48) || (CDC_Consoletype == eCDC_ConsoleType.caEtype800M) || (CDC_Consoletype == eCDC_ConsoleType.CableControl))
            {
                SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_65_80, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_81_96, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_97_112, LayerProcessor);
                SvFunctionMap.Add((ushort)LayerCtlSvIds.InputModeSw_113_128, LayerProcessor);
            }
            #endregion
            #region Output MeterasState Variables
            // Output layers 1 to 48 and LCR route to LayerProcessor, while the LCR status switch
            // below goes to LCRStatusSwitchFunction instead.
            OutputLayer1_16Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.OutputModeSw_1_16, OutputLayer1_16Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.OutputModeSw_1_16, LayerProcessor);

            OutputLayer17_32Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.OutputModeSw_17_32, OutputLayer17_32Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.OutputModeSw_17_32 , LayerProcessor);

            OutputLayer33_48Sv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.OutputModeSw_33_48, OutputLayer33_48Sv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.OutputModeSw_33_48 , LayerProcessor);

            OutputLayerLCRSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.OutputModeSw_LCR, OutputLayerLCRSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.OutputModeSw_LCR , LayerProcessor);

            OutputlayerLCRstatusSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.OutputLCRstatus, OutputlayerLCRstatusSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.OutputLCRstatus , LCRStatusSwitchFunction);

            // VCA layer, scroll, GEQ, follow, go-to-layer and screen-swipe switches all share
            // LayerProcessor; Swap alone in this group goes to SwapControls.
            VcaLayerSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.VcaLayer, VcaLayerSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.VcaLayer , LayerProcessor);

            ScrollLeftSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.ScrollLSw, ScrollLeftSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.ScrollLSw , LayerProcessor);

            ScrollRightSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.ScrollRSw, ScrollRightSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.ScrollRSw , LayerProcessor);

            GEQSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.GEQ, GEQSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GEQ , LayerProcessor);

            FollowSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.Follow, FollowSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.Follow , LayerProcessor);

            SwapSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.Swap, SwapSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.Swap , SwapControls);

            GoToLayerSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.GOTOLayer, GoToLayerSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.GOTOLayer , LayerProcessor);

            ScreenSwipeSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.ScreenSwipe, ScreenSwipeSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.ScreenSwipe, LayerProcessor);

            SvMap.Add(LayerCtlSvIds.UpdateIORack, UpdateIORack_SV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.UpdateIORack , UpdateIORackFunction);

            #endregion


            #region Copy,Cue,Safe State Variables
            // Copy, safe and cue ripple ids each get their own handler rather than LayerProcessor,
            // and pair with the field-initialised state variables declared above.
            SvMap.Add(LayerCtlSvIds.CopyActivate, CopyActivateSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CopyActivate , CopyActivateFunction);
            SvMap.Add(LayerCtlSvIds.CopyData, CopyDataSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CopyData , CopyDataFunction);
            SvMap.Add(LayerCtlSvIds.CopyAssignOnSw, CopyAssignOnSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CopyAssignOnSw, CopyAssignFunction);
            
            SvMap.Add(LayerCtlSvIds.SafeAssign, SafeAssignOnSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeAssign , SafeAssignFunction);

            SvMap.Add(LayerCtlSvIds.CueRippleActivate, CueRippleActivateSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleActivate , CueRippleActivateFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleDataSelection, CueRippleDataSelectionSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleDataSelection , CueRippleDataFunction);
            // A string state variable registered among block state variables, so SvMap holds mixed
            // StateVars subtypes under one key type.
            SvMap.Add(LayerCtlSvIds.CueRippleChannelDataReq, CueRippleChannelDataReqSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleChannelDataReq , CueRippleChannelDataReqFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleData4Channel, CueRippleData4ChannelSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleData4Channel , CueRippleData4ChannelFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleSelectedChannels, CueRippleSelectedChannelsSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleSelectedChannels, CueRippleSelectedChannelsFunction);
            SvMap.Add(LayerCtlSvIds.CueRippleAssignOnSw, CueRippleAssignOnSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.CueRippleAssignOnSw, CueRippleAssignFunction);

            SvMap.Add(LayerCtlSvIds.SafeActivate, SafeActivateSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeActivate, SafeActivateFunction);
            SvMap.Add(LayerCtlSvIds.SafeIndication, SafeIndicationSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeIndication , SafeIndicationFunction);
            SvMap.Add(LayerCtlSvIds.SafeData, SafeDataSV);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.SafeData, SafeDataFunction);
            #endregion

            
            
            // The names entry that follows is added to SvMap with no handler, unlike this switch
            // id.
            SvMap.Add(LayerCtlSvIds.MapOnScreenChannelSv, MapofOnScreenChannelSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MapOnScreenChannelSv, SendChannelNameMapFunction);
            SvMap.Add(LayerCtlSvIds.MapOnScreenChannelNames, MapofOnScreenChannelNames);


            SvMap.Add(LayerCtlSvIds.LockConsole, LockConsoleSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.LockConsole, LockConsoleFunction);

            // The debug links further down dereference the per-fader On, Solo and Select switch
            // elements and the layer switch objects, none of which this file creates. Whatever
            // populates them must run before those lines, so keep this call ahead of them.
            AttachSwitchObjects(MySurfaceDM);

            #region Solo,Channel Open,Select Object Processing
            // Registers solo at ChannelSoloSw01 + _i and channel open at ChannelOpen01 + _i, so
            // those enum members must be consecutive in fader order. For example, fader 3 (_i = 2)
            // uses ChannelSoloSw01 + 2 and ChannelOpen01 + 2. Solo ids get no handler here.
            for (int _i = 0; _i < (int)BaseObject.NumberOfLayerFaders; _i++)
            {
                SoloSwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.ChannelSoloSw01 + _i), SoloSwitchSvArray[_i]);


                ChannelOpenSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.ChannelOpen01 + _i), ChannelOpenSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.ChannelOpen01 + _i), ChannelOpen_Function);
            }

            for (int _i = 0; _i < (int)BaseObject.NumberOfLayerFaders; _i++)
            {
                // For each index _i this loop registers select, display block, info, VCA info,
                // user group and the four multi-bus rows. Each gets a state variable in SvMap with
                // its handler, and the switch-backed ones also get a factory-made SwitchObj.
                SelectSwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.ChannelSelectSw01 + _i), SelectSwitchSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.ChannelSelectSw01 + _i), SelectFunction);

                //Displaystatusblock Statusvariables
                DisplayStatusBlockSv[_i] = new StateVarsBlock(new byte[1]);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.DisplayDataBlock_01 + _i), DisplayStatusBlockSv[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.DisplayDataBlock_01 + _i), DisplayDataBlockFunction);


                InfoSwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.InfoSelect01 + _i), InfoSwitchSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.InfoSelect01 + _i), InfoSelectFunction);

                // currentHandle++ passes the current value and then advances it, so every switch
                // made in this constructor takes the next handle. The switch is then entered in
                // ObjectHandleMap by that handle and in ObjectNameMap by its name from the
                // BaseObject table at index _i.
                InfoSwitchArray[_i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.InfoSwNames[_i]);
                MySurfaceDM.ObjectHandleMap.Add(InfoSwitchArray[_i].Handle, InfoSwitchArray[_i]);
                MySurfaceDM.ObjectNameMap.Add(InfoSwitchArray[_i].Name, InfoSwitchArray[_i]);

                VcaInfoSwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.VcaInfoSelect01 + _i), VcaInfoSwitchSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.VcaInfoSelect01 + _i), VcaInfoSelectFunction);
                // The handle counter keeps rising across switch kinds, so each fader takes seven
                // consecutive handles: info, VCA info, user group and rows A to D. If the counter
                // were h at loop start, fader 0 would take h to h+6 and fader 1 h+7 to h+13.
                VcaInfoSwitchArray[_i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.VcaInfoSwNames[_i]);
                MySurfaceDM.ObjectHandleMap.Add(VcaInfoSwitchArray[_i].Handle, VcaInfoSwitchArray[_i]);
                MySurfaceDM.ObjectNameMap.Add(VcaInfoSwitchArray[_i].Name, VcaInfoSwitchArray[_i]);

                UserGroupSwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.UserGroup_Sw01 + _i), UserGroupSwitchSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.UserGroup_Sw01 + _i), UsergroupFunction);
                UserGroupSwitchArray[_i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.UserGroupsSwNames[_i]);
                MySurfaceDM.ObjectHandleMap.Add(UserGroupSwitchArray[_i].Handle, UserGroupSwitchArray[_i]);
                MySurfaceDM.ObjectNameMap.Add(UserGroupSwitchArray[_i].Name, UserGroupSwitchArray[_i]);




                MultiBusRowA_SwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.MultiBusRowA_Sw01 + _i), MultiBusRowA_SwitchSvArray[_i]);
                // All four multi-bus rows route to LayerProcessor, the same handler as the layer
                // switches.
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowA_Sw01 + _i), LayerProcessor);
                MultiBusRowA_SwitchArray[_i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_A_Names[_i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowA_SwitchArray[_i].Handle, MultiBusRowA_SwitchArray[_i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowA_SwitchArray[_i].Name, MultiBusRowA_SwitchArray[_i]);


                MultiBusRowB_SwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.MultiBusRowB_Sw01 + _i), MultiBusRowB_SwitchSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowB_Sw01 + _i), LayerProcessor);
                MultiBusRowB_SwitchArray[_i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_B_Names[_i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowB_SwitchArray[_i].Handle, MultiBusRowB_SwitchArray[_i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowB_SwitchArray[_i].Name, MultiBusRowB_SwitchArray[_i]);


                MultiBusRowC_SwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.MultiBusRowC_Sw01 + _i), MultiBusRowC_SwitchSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowC_Sw01 + _i), LayerProcessor);
                MultiBusRowC_SwitchArray[_i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_C_Names[_i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowC_SwitchArray[_i].Handle, MultiBusRowC_SwitchArray[_i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowC_SwitchArray[_i].Name, MultiBusRowC_SwitchArray[_i]);


                MultiBusRowD_SwitchSvArray[_i] = new StateVarsSwitch(0);
                SvMap.Add((LayerCtlSvIds)(LayerCtlSvIds.MultiBusRowD_Sw01 + _i), MultiBusRowD_SwitchSvArray[_i]);
                SvFunctionMap.Add((ushort)(LayerCtlSvIds.MultiBusRowD_Sw01 + _i), LayerProcessor);
                MultiBusRowD_SwitchArray[_i] = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBusSw_D_Names[_i]);
                MySurfaceDM.ObjectHandleMap.Add(MultiBusRowD_SwitchArray[_i].Handle, MultiBusRowD_SwitchArray[_i]);
                MySurfaceDM.ObjectNameMap.Add(MultiBusRowD_SwitchArray[_i].Name, MultiBusRowD_SwitchArray[_i]);
            }

            #endregion
            #region Multi Bus Function Razor
            // Nine multi-bus function switches follow, named from MultiBus_FunctionsSw_Names
            // entries 0 to 8 in order, with handles continuing after the last per-fader switch.
            // Collapse, bus VCA and the three GEQ switches go to LayerProcessor; copy from main,
            // copy from bus, paste and solo follow have their own functions.
            MultiBus_CollaspedSwitchSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_CollaspedSw, MultiBus_CollaspedSwitchSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_CollaspedSw, LayerProcessor);
            MultiBus_CollaspedSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[0]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_CollaspedSwitch.Handle, MultiBus_CollaspedSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_CollaspedSwitch.Name, MultiBus_CollaspedSwitch);

            MultiBus_CopyFromMainSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_CopyFromMainSw, MultiBus_CopyFromMainSv);
            // Copy from main and copy from bus are kept apart with separate handlers, and paste
            // below has a third.
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_CopyFromMainSw, MultiBusRow_CopyFromMain_Function);
            MultiBus_CopyFromMainSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[1]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_CopyFromMainSwitch.Handle, MultiBus_CopyFromMainSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_CopyFromMainSwitch.Name, MultiBus_CopyFromMainSwitch);

            MultiBus_CopyFromBusSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_CopyFromBusSw, MultiBus_CopyFromBusSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_CopyFromBusSw, MultiBusRow_CopyFromBus_Function);
            MultiBus_CopyFromBusSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[2]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_CopyFromBusSwitch.Handle, MultiBus_CopyFromBusSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_CopyFromBusSwitch.Name, MultiBus_CopyFromBusSwitch);

            MultiBus_PasteSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_PasteSw, MultiBus_PasteSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_PasteSw, MultiBusRow_Paste_Function);
            MultiBus_PasteSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[3]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_PasteSwitch.Handle, MultiBus_PasteSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_PasteSwitch.Name, MultiBus_PasteSwitch);

            
            MultiBus_SoloFollowSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_SoloFollowSw, MultiBus_SoloFollowSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_SoloFollowSw, MultiBusRow_SoloFollow_Function);
            MultiBus_SoloFollowSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[4]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_SoloFollowSwitch.Handle, MultiBus_SoloFollowSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_SoloFollowSwitch.Name, MultiBus_SoloFollowSwitch);

            MultiBus_BusVCASv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_BusVCASw, MultiBus_BusVCASv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_BusVCASw, LayerProcessor);
            MultiBus_BusVCASwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[5]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_BusVCASwitch.Handle, MultiBus_BusVCASwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_BusVCASwitch.Name, MultiBus_BusVCASwitch);

         

            MultiBus_BusGEQSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_BusGEQSw, MultiBus_BusGEQSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_BusGEQSw, LayerProcessor );
            MultiBus_BusGEQSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[6]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_BusGEQSwitch.Handle, MultiBus_BusGEQSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_BusGEQSwitch.Name, MultiBus_BusGEQSwitch);

            MultiBus_FreqGEQSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_FreqGEQSw, MultiBus_FreqGEQSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_FreqGEQSw, LayerProcessor);
            MultiBus_FreqGEQSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[7]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_FreqGEQSwitch.Handle, MultiBus_FreqGEQSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_FreqGEQSwitch.Name, MultiBus_FreqGEQSwitch);

            MultiBus_DoneGEQSv = new StateVarsSwitch(0);
            SvMap.Add(LayerCtlSvIds.MultiBus_DoneGEQSw, MultiBus_DoneGEQSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.MultiBus_DoneGEQSw, LayerProcessor);
            MultiBus_DoneGEQSwitch = SwitchObj.Factory(dm, MySurfaceDM.currentHandle++, BaseObject.MultiBus_FunctionsSw_Names[8]);
            MySurfaceDM.ObjectHandleMap.Add(MultiBus_DoneGEQSwitch.Handle, MultiBus_DoneGEQSwitch);
            MySurfaceDM.ObjectNameMap.Add(MultiBus_DoneGEQSwitch.Name, MultiBus_DoneGEQSwitch);
            #endregion



            // Each layer and function switch gets its debug control under DebugWindowButtonKey in
            // that switch's own WindObjMap, which is separate from this controller's WindObjMap
            // keyed by LayerCtlSvIds.
            InputLayerSw1_16.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer1_16);

            InputLayerSw17_32.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer17_32);

            InputLayerSw33_48.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer33_48);

            InputLayerSw49_64.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer49_64);

            InputLayerSw65_80.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer65_80);

            InputLayerSw81_96.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer81_96);

            InputLayerSw97_112.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer97_112);

            InputLayerSw113_128.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.IpLayer113_128);

            // Output layers 1 to 48 and the VCA layer each link to their own debug control.
            OutputLayerSw1_16.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OpLayer1_16);

            OutputLayerSw17_32.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OpLayer17_32);

            OutputLayerSw33_48.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OpLayer33_48);

            VcaLayerSw.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OpLayerVca);

            ScrollLeftSw.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.ScrollLeft);

            ScrollRightSw.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.ScrollRight);

            GEQSw.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.GEQ);

            FollowSw.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.Follow);

            SwapSw.WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.Swap);



            // The sixteen On switches pair index with control number, so index 0 links to OnSw01
            // and index 15 to OnSw16. These lines address indexes 0 to 15 explicitly rather than
            // looping over NumberOfLayerFaders.
            OnSwitchArray[0].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw01);

            OnSwitchArray[1].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw02);

            OnSwitchArray[2].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw03);

            OnSwitchArray[3].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw04);

            OnSwitchArray[4].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw05);

            OnSwitchArray[5].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw06);

            OnSwitchArray[6].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw07);

            OnSwitchArray[7].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw08);

            OnSwitchArray[8].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw09);

            OnSwitchArray[9].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw10);

            OnSwitchArray[10].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw11);

            OnSwitchArray[11].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw12);

            OnSwitchArray[12].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw13);

            OnSwitchArray[13].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw14);

            OnSwitchArray[14].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw15);

            OnSwitchArray[15].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.OnSw16);




            // Solo switches follow the same index pairing, 0 to SoloSw01 through 15 to SoloSw16.
            SoloSwitchArray[0].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw01);

            SoloSwitchArray[1].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw02);

            SoloSwitchArray[2].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw03);

            SoloSwitchArray[3].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw04);

            SoloSwitchArray[4].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw05);

            SoloSwitchArray[5].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw06);

            SoloSwitchArray[6].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw07);

            SoloSwitchArray[7].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw08);

            SoloSwitchArray[8].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw09);

            SoloSwitchArray[9].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw10);

            SoloSwitchArray[10].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw11);

            SoloSwitchArray[11].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw12);

            SoloSwitchArray[12].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw13);

            SoloSwitchArray[13].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw14);

            SoloSwitchArray[14].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw15);

            SoloSwitchArray[15].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SoloSw16);




            // Select switches follow the same pairing, 0 to SelectSw01 through 15 to SelectSw16.
            SelectSwitchArray[0].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw01);

            SelectSwitchArray[1].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw02);

            SelectSwitchArray[2].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw03);

            SelectSwitchArray[3].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw04);

            SelectSwitchArray[4].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw05);

            SelectSwitchArray[5].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw06);

            SelectSwitchArray[6].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw07);

            SelectSwitchArray[7].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw08);

            SelectSwitchArray[8].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw09);

            SelectSwitchArray[9].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw10);

            SelectSwitchArray[10].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw11);

            SelectSwitchArray[11].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw12);

            SelectSwitchArray[12].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw13);

            SelectSwitchArray[13].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw14);

            SelectSwitchArray[14].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw15);

            SelectSwitchArray[15].WindObjMap.Add(DebugWindowButtonKey, MySurfaceDM.MyDebugWindows.SelectSw16);



            // Maps ChannelOpen01 and the fifteen bank ids from 17_32 to 241_256, sixteen entries
            // in all, to the whole debug windows object rather than to a single control.
            WindObjMap.Add(LayerCtlSvIds.ChannelOpen01, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_17_32, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_33_48, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_49_64, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_65_80, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_81_96, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_97_112, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_113_128, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_129_144, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_145_160, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_161_176, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_177_192, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_193_208, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_209_224, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_225_240, MySurfaceDM.MyDebugWindows);
            WindObjMap.Add(LayerCtlSvIds.ChannelOpenSw_241_256, MySurfaceDM.MyDebugWindows);

            // Custom state variables and functions are added after the built-in ones and before
            // the Parent loop, so whatever ends up in SvMap from here also receives this object as
            // Parent.
            AddCustomsSvs();

            AddCustomFunctions();

            // Sets Parent on every state variable in SvMap. A state variable added to SvMap after
            // this loop would not get this object as Parent, so new registrations belong above it.
            foreach (KeyValuePair<LayerCtlSvIds, StateVars> sv in SvMap)
            {
                sv.Value.Parent = this;

            }


            // Each of the seven scroll task slots on the surface manager gets a started task
            // running dummytask, so they hold Task instances from construction onward instead of
            // null. StartNew queues the work on the current task scheduler, normally the thread
            // pool, rather than on the constructing thread.
            MySurfaceDM.ScrollTaskA = System.Threading.Tasks.Task.Factory.StartNew(() => dummytask());
            MySurfaceDM.ScrollTaskB = System.Threading.Tasks.Task.Factory.StartNew(() => dummytask());
            MySurfaceDM.ScrollTaskC = System.Threading.Tasks.Task.Factory.StartNew(() => dummytask());
            MySurfaceDM.ScrollTaskD = System.Threading.Tasks.Task.Factory.StartNew(() => dummytask());
            MySurfaceDM.ScrollTaskE = System.Threading.Tasks.Task.Factory.StartNew(() => dummytask());
            MySurfaceDM.ScrollTaskF = System.Threading.Tasks.Task.Factory.StartNew(() => dummytask());
            MySurfaceDM.ScrollTaskG = System.Threading.Tasks.Task.Factory.StartNew(() => dummytask());
        }


    }
}
