using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Galritra;
using Galritra.Objects;
using MelriRa.Objects;
using EcoIndependentWindows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Surface.Presentation.Controls;
using SharedResources;
using SharedUserControls;
using Galritra.Objects.StateVariablesIds;
using System.Windows.Shapes;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for MainSurface.xaml
    /// </summary>
    public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
    {
        #region Public Fields

        /// <summary>
        ///     Declared here as it had to be initialised in MainSurface so other objects in other windows could access the thread
        ///     for the time being !!!
        ///     An instance of the UsB Client Window 1
        /// </summary>
        public static SurfaceUsbClient UsbCDC6424LayerClientThread;
        /// <summary>
        ///     An instance of the UsB Client Window 2
        /// </summary>
        public static SurfaceUsbClient UsbCDC6424LeftFaderClientThread;
        /// <summary>
        ///     An instance of the UsB Client Window 3
        /// </summary>
        public static SurfaceUsbClient UsbCDC6424RightFaderClientThread;
        /// <summary>
        ///     An instance of the UsB Client Window 4
        /// </summary>
        public static SurfaceUsbClient UsbCDC6424ControlClientThread;

        /// <summary>
        ///     An instance of the UsB Client Window 5
        /// </summary>
        public static SurfaceUsbClient UsbMasterFaderClientThread;

        /// <summary>
        ///     An instance of the UsB Client Window 6
        /// </summary>
        public static SurfaceUsbClient UsbUserLayerLeftClientThread;
        /// <summary>
        ///     An instance of the UsB Client Window 7
        /// </summary>
        public static SurfaceUsbClient UsbUserLayerRightClientThread;
        /// <summary>
        ///     An instance of the UsB Client Window 8
        /// </summary>
        public static SurfaceUsbClient Usb_PDB_SlaveClientThread;

        /// <summary>
        ///     Public Instance of a MasterFader Object
        /// </summary>
        public MasterFaderObj MasterFaderObject;

        /// <summary>
        ///     Public Instance of a user Object
        /// </summary>
        public UserDefsButtonsObj LeftUserDefsObject;

        /// <summary>
        ///     Public Instance of a user Object
        /// </summary>
        public UserDefsButtonsObj RightUserDefsObject;


        /// <summary>
        /// Public instance called in the startup manager
        /// </summary>
        public HozOledDisplay16 InputLayerOledDisplay;
        /// <summary>
        /// Public instance called in the startup manager
        /// </summary>
        public HozOledDisplay16 MasterfaderOledDisplay;
        /// <summary>
        /// Public instance called in the startup manager
        /// </summary>
        public HozOledDisplay16 UserOledDisplay;

        /// <summary>
        /// used for double buffer
        /// </summary>
        static System.Timers.Timer LeftFaderBuffertimer;
        /// <summary>
        /// used for double buffer
        /// </summary>
        static System.Timers.Timer RightFaderBuffertimer;
        /// <summary>
        /// used for double buffer
        /// </summary>
        static System.Timers.Timer MasterFaderBuffertimer;
        /// <summary>
        /// used for double buffer
        /// </summary>
        static System.Timers.Timer UserLayerLeftBuffertimer;
        /// <summary>
        /// used for double buffer
        /// </summary>
        static System.Timers.Timer UserLayerRightBuffertimer;

        /// <summary>
        /// BUGFIX 2261 & 2097 - don`t change
        /// </summary>
        private const int busextendedwndtop = 270;
        /// <summary>
        /// BUGFIX 2261 & 2097 - don`t change
        /// </summary>
        private double busextendedwndtopm = busextendedwndtop;


        /// <summary>
        /// A list for holding custom strip controls
        /// </summary>
        public List<InputChannelCtrlObj> CustomInputCtrls;
        /// <summary>
        /// A list for holding custom output controls
        /// </summary>
        public List<OutputChannelCtrlObj> CustomOutputCtrls;
        /// <summary>
        /// A list for holding custom busstrip controls
        /// </summary>
        public List<InputChannelCtrlObjBus> CustomBusCtrls;
        /// <summary>
        /// A list for holding custom matrix controls
        /// </summary>
        public List<OutputChannelCtrlObjBus> CustomMatrixCtrls;
        /// <summary>
        /// A list for holding custom VCA controls
        /// </summary>
        public List<VCADisplayObj> CustomVCACtrls;

        /// <summary>
        /// A list for holding custom strip controllers
        /// </summary>
        private List<BaseObject> CustomStripsinMap;

        /// <summary>
        /// A list for holding custom objects
        /// </summary>
        private List<InputChannelCtrlObj> CustomChannelObjects;

        /// <summary>
        /// A list for holding custom bus objects
        /// </summary>
        private List<InputChannelCtrlObjBus> CustomChannelBusObjects;

        /// <summary>
        /// A list for holding custom Output objects
        /// </summary>
        private List<OutputChannelCtrlObj> CustomOutputObjects;

        /// <summary>
        /// A list for holding custom Output Matrixobjects
        /// </summary>
        private List<OutputChannelCtrlObjBus> CustomOutputMatrixObjects;

        /// <summary>
        /// A list for holding custom VCA Objects
        /// </summary>
        private List<VCADisplayObj> CustomVCAObjects;
        /// <summary>
        /// Reference to custom assignment attempted
        /// </summary>
        public bool CustomassignmentsMade = false;

        #endregion Public Fields

        /// <summary>
        /// In the correct order for meter now reverse order,decoded
        /// From Module 1 -> Module 8
        /// </summary>
        public byte[] DecodedCompMeterData;
        /// <summary>
        /// Pre Input Meter Array Note is 3rd Lamp value see ShowMeterModes
        /// From Module 1 -> Module 8 only Post is stereo mode is 8 Modules
        /// </summary>
        public byte[] DecodedPreInputMeterDataA;

        /// <summary>
        /// Pre Input Meter Array
        /// From Module 1 -> Module 8
        /// </summary>
        public byte[] DecodedPreInputMeterDataB;

        /// <summary>
        /// Post Input Meter Array
        /// From Module 1 -> Module 8
        /// </summary>
        public byte[] DecodedPostInputMeterData;

        /// <summary>
        /// gate Meter Array
        /// From Module 1 -> Module 8
        /// </summary>
        public byte[] DecodedGateMeterData;

        /// <summary>
        /// Used to control the brightness of the meters and displays
        /// </summary>
        public StateVarsPercentage MetersBrightness;

        #region Meter Data Collection

        /// <summary>
        /// Used to collect the raw meter values
        /// </summary>
        public StateVarsBlock Meterdata;

        /// <summary>
        /// MeterMode switch variables to hold mode switch data
        /// </summary>
        public StateVarsSwitch MeterModesSv;
        /// <summary>
        /// MeterMode switch variables to hold mode switch data
        /// </summary>
         public StateVarsSwitch MeterModesRSv;
        /// <summary>
        /// MeterMode switch variables to hold mode switch data
        /// </summary>
         public StateVarsSwitch MeterModesBSv;
        /// <summary>
        /// MeterMode switch variables to hold mode switch data
        /// </summary>
         public StateVarsSwitch MeterModesBRSv;
        /// <summary>
        /// MeterMode switch variables to hold mode switch data
        /// </summary>
         public StateVarsSwitch MeterModesBusFollowLeftSv;
        /// <summary>
        /// MeterMode switch variables to hold mode switch data
        /// </summary>
         public StateVarsSwitch MeterModesBusFollowRightSv;

        /// <summary>
        /// The variable that holds unprocessed Input A Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockInputA;

        /// <summary>
        /// The variable that holds unprocessed Input B Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockInputB;

        /// <summary>
        /// The variable that holds unprocessed Input C Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockInputC;

        /// <summary>
        /// The variable that holds unprocessed Input Comp Meter Block (32bit);
        /// </summary>
        public byte[] RawMeterBlockInputComp;

        /// <summary>
        ///  The variable that holds unprocessed Input D Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockInputD  ;

        /// <summary>
        /// The variable that holds unprocessed GateState Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockInputGateState;

        /// <summary>
        ///  The variable that holds unprocessed LCR Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockLCR;

        /// <summary>
        ///  The variable that holds unprocessed monitor Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockMonitors;

        /// <summary>
        /// The variable that holds unprocessed Output A Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockOutputA;

        /// <summary>
        /// The variable that holds unprocessed Output B Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockOutputB;

        /// <summary>
        /// The variable that holds unprocessed Output Comp Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlockOutputComp;

        /// <summary>
        ///  The variable that holds unprocessed All Meter Block (32bit)
        /// </summary>
        public byte[] RawMeterBlock_All;

        #endregion Meter Data Collection

        /// <summary>
        /// used for showing which surface has focus
        /// </summary>
        private ushort LocalCurrentControllerStripIndex;

        /// <summary>
        /// local storage of active input layer state
        /// </summary>
        private bool localInputLayerActive = false;

        /// <summary>
        /// The Meter modes
        /// </summary>
        private int LocalmeterMods;

        /// <summary>
        /// Signed byte, so it holds -128 to 127. A wider value must be clamped before it is stored
        /// here, or the cast wraps it to the opposite sign.
        /// </summary>
        private sbyte RawLeftComp;
        /// <summary>
        /// Right-side partner of RawLeftComp, with the same signed byte range of -128 to 127.
        /// </summary>
        private sbyte RawRightComp;

        /// <summary>
        /// Signed byte, so it holds -128 to 127, the same range as the other raw comp fields.
        /// </summary>
        private sbyte RawLeftRgComp;
        /// <summary>
        /// Right-side partner of RawLeftRgComp, with the same signed byte range.
        /// </summary>
        private sbyte RawRightRgComp;

        #region Timers

        /// <summary>
        /// Timer for start up timing
        /// </summary>
        private HiResTimer timer;

        /// <summary>
        /// Enum used for gate being switched around stereo
        /// </summary>
        private int testChannel;

        /// <summary>
        /// Object for locking dispatcher
        /// </summary>
        public object DispatcherLock = new object();

        /// <summary>
        /// timer
        /// </summary>
        public DispatcherTimer WindowCreateTimer;
        #endregion Timers

        /// <summary>
        ///     A test server that will emulate the second surface
        /// </summary>
        private TestServer SurfaceTestServer;

        /// <summary>
        /// The synchronise lock
        /// </summary>
        public readonly object syncLock = new object();

        /// <summary>
        /// In SST shifts us up centre
        /// </summary>
        private int _ScreenOffsett;

        /// <summary>
        /// States 2 surfaces
        /// </summary>
        private StateVarsSwitch LeftScreenOffsettSv;

        /// <summary>
        /// States 2 surfaces
        /// </summary>
        private StateVarsSwitch RightScreenOffsettSv;

        /// <summary>
        /// List of custom layers saved
        /// </summary>
        private List<LorroFen.LayerLibItem.Libitem> SavedCustomLayer;

        /// <summary>
        /// Public and not initialised here, so it stays null until assigned. Callers must check for
        /// null or assign it before use.
        /// </summary>
        public  List<XDocument> CachedLayerFileList;

        /// <summary>
        /// A observable Collection
        /// </summary>
        private ObservableCollection<System.Windows.Controls.Image> leftFaderOLEDImages = new ObservableCollection<System.Windows.Controls.Image>();


        /// <summary>
        /// An array to hold the Value of the input cards
        /// </summary>
        public BaseObject.eLocal_I_O_RackCardNames[] ActiveInputCards = { BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off };

        /// <summary>
        /// An array to hold the Value of the Output cards
        /// </summary>
        public BaseObject.eLocal_I_O_RackCardNames[] ActiveOutputCards = { BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off, BaseObject.eLocal_I_O_RackCardNames.Off };

        /// <summary>
        /// State variable used to clear the input Rack
        /// </summary>
        public StateVarsSwitch16 ClearRackInputAssignSv;

        /// <summary>
        /// State variable used to clear the output Rack
        /// </summary>
        public StateVarsSwitch16 ClearRackOutputAssignSv;

        /// <summary>
        /// Assign socket range data block
        /// </summary>
        public StateVarsBlock AssignSocketRangeSv;
        /// <summary>
        /// Variable to hold the currently selected custom surface
        /// </summary>
        public List<LorroFen.LayerLibItem.Libitem> CurrentCustSurface;

        /// <summary>
        /// Flag to allow/prohibt output channel scrolling
        /// </summary>
        public bool AllowOutputChannelsBusScrollVertically = false;

        /// <summary>
        /// Flag to determine if display has been configured for custom layout
        /// </summary>
        private bool ProcessCustomLayers = false;

        /// <summary>
        /// Eventhandler for controlling the Switch of the Custom Input Layer
        /// </summary>
        private StateVarsSwitch CustomLayerSwitchtSv;

        /// <summary>
        /// state variable Holding the status of CustomLayerSwitch States
        /// </summary>
        private StateVarsSwitch CustomLayerSwitchStatusSv;

        /// <summary>
        /// Eventhandler for controlling the Switch that informs the input class that the custom Controls are ready for Objects
        /// </summary>
        public StateVarsBlock CurrentStripIndexSv;

        /// <summary>
        /// variable Holding the status of CustomLayerObject states This
        /// </summary>
        private StateVarsBlock CustomInputChannelLayoutSv;

        /// <summary>
        /// variable Holding the status of CustomLayerObject states This
        /// </summary>
        private StateVarsBlock DefaultInputChannelLayoutSv;

        /// <summary>
        /// eventHandler for controlling the EtypeInput class
        /// </summary>
        private StateVarsBlock VcaPopOutgroupSv;

        /// <summary>
        /// Public property for accessing the vca info bar
        /// </summary>
        public InformationBar VcaInfoBar;

        /// <summary>
        /// Public property for accessing the bus info bar
        /// </summary>
        public InformationBar BusInfoBar;

        /// <summary>
        /// Public property for accessing the multi bus info bar
        /// </summary>
        public MultiBusInfoBar BusBarMultiInfo;

        /// <summary>
        /// Public property for acccesing the fader data pop info bar
        /// </summary>
        public DataPopupInfoBar FaderDataPopupInfo;

        /// <summary>
        /// the Left surface statevars
        /// </summary>
        public StateVarsSwitch LeftSurfaceRunningSv;

        /// <summary>
        /// the EtypeCreate control
        /// </summary>
        public StateVarsSwitch ConsoleRestartSv;

        /// <summary>
        /// User option switch. It is public so other windows can read or change it.
        /// </summary>
        public StateVarsSwitch UserOption_BusHightLights;

        /// <summary>
        /// User option switch for focus highlights, public like the other UserOption switches.
        /// </summary>
        public StateVarsSwitch UserOption_FocusHightLights;

        /// <summary>
        /// User option switch, public like the other UserOption switches.
        /// </summary>
        public StateVarsSwitch UserOption_BusFocus_On_and_Up;

        /// <summary>
        /// User option switch for monitor follow.
        /// </summary>
        public StateVarsSwitch UserOption_MonitorFollow;

        /// <summary>
        /// User option switch for surface link.
        /// </summary>
        public StateVarsSwitch UserOption_SurfaceLink;

        /// <summary>
        /// User option switch for monitor solo select.
        /// </summary>
        public StateVarsSwitch UserOption_Monitor_Solo_select;

        /// <summary>
        /// User option switch for the VCA pop-out on the right screen.
        /// </summary>
        public StateVarsSwitch UserOption_VcaPopOut_RightOnScreen;
        /// <summary>
        ///   determins the assignment colour for the VCA strip colour
        /// </summary>
        public StateVarsSwitch UserOption_VCAColourSv;
        /// <summary>
        ///   determins how the Database handles fader moves
        /// </summary>
        public StateVarsSwitch UserOption_FaderDisplaySv;
        /// <summary>
        /// Used to select scoped = true / global = false Goto Scope
        /// </summary>
        public StateVarsSwitch UserOption_GoToSV;

        /// <summary>
        /// Holds the Scroll Lock for left layer
        /// </summary>
        public StateVarsSwitch ScrollLockforLeftSv;

        /// <summary>
        /// Holds the Scroll Lock for right
        /// </summary>
        public StateVarsSwitch ScrollLockforRightSv;

        /// <summary>
        /// holds the current assignment mode setting
        /// </summary>
        public StateVarsByte AssignMentSet_Status;

        /// <summary>
        /// allows timings to be added to automation calls
        /// </summary>
        public StateVarsSwitch Start_Of_AutoMationRecall;
        /// <summary>
        /// allows timings to be added to automation calls
        /// </summary>
        public StateVarsSwitch End_Of_AutoMationRecall;
        /// <summary>
        /// Holds the VCA recall status
        /// </summary>
        public StateVarsSwitch Start_Of_VCA_Recall;
        /// <summary>
        /// Closing partner of Start_Of_VCA_Recall. The pair brackets a VCA recall in the same way
        /// as the automation and DG start and end switches.
        /// </summary>
        public StateVarsSwitch End_Of_VCA_Recall;
        /// <summary>
        /// Holds the dynamics recall status
        /// </summary>
        public StateVarsSwitch Start_Of_DG_Recall;
        /// <summary>
        /// Holds the dynamics recall status
        /// </summary>
        public StateVarsSwitch End_Of_DG_Recall;

        /// <summary>
        /// Used to hold status of output extendedwindow window
        /// </summary>
        public StateVarsByte OutPutExtWindow;
        /// <summary>
        /// assignment for bus names
        /// </summary>
        public static string[] BusNamesArr = new string[8];

        /// <summary>
        /// Name of the busstrip currently being routed
        /// </summary>
        public StateVarsString Selected_Bus_Name;

        /// <summary>
        /// Name of the busstrip currently being routed
        /// </summary>
        public StateVarsSwitch Selected_Bus;

        /// <summary>
        /// Name of the busstrip currently being routed
        /// </summary>
        public StateVarsBlock Selected_Bus_Routed;

        /// <summary>
        /// Flag to trigger all the attributes of the selected output
        /// Main to other channels
        /// </summary>
        public StateVarsSwitch MultiBusCopyFromMain;

        /// <summary>
        /// Flag to trigger all the attributes of the selected output
        /// other channels to the main channel
        /// </summary>
        public StateVarsSwitch MultiBusCopyFromBus;

        /// <summary>
        /// Flag to trigger copy paste of the attributes of the selected output
        /// Control for the <b>transmit only</b>
        /// </summary>
        public StateVarsSwitch MultiBusPaste;

        /// <summary>
        /// Flag to indicate that process is to be triggered when the
        /// solo position is changed > assign the outputs to the new solo position
        /// </summary>
        public StateVarsSwitch MultiBusSoloFollow;

        /// <summary>
        ///To Hold the output number of the data source during
        /// </summary>
        public StateVarsSwitch16 MultiBusCopySource;

        /// <summary>
        /// To Hold the output number of the data source during
        /// copy from channels to the bus strip
        /// </summary>
        public StateVarsSwitch16 MultiBusCopyDest;

        /// <summary>
        /// To Hold the sutput number of the source exptended wondow copying from channels to the bus strip
        /// </summary>
        public StateVarsSwitch16 MultiBusCopySourceName;

        /// <summary>
        /// To Hold the sutput number of the source exptended wondow copying from channels to the bus strip
        /// </summary>
        public StateVarsSwitch16 MultiBusCopyDestName;

        /// <summary>
        /// Controls the popups of the VCA State Var switches
        /// Left DB25
        /// </summary>
        public StateVarsSwitch LeftVcaPopoutGroupSv;

        /// <summary>
        /// Controls the popups of the VCA State Var switches
        /// Right DB25
        /// </summary>
        public StateVarsSwitch RightVcaPopoutGroupSv;

        /// <summary>
        /// Controls the popups of the VCA State Var switches
        /// Right DB25
        /// </summary>
        public StateVarsSwitch ShowCentralWindowsSv;
        /// <summary>
        ///   Holds the names of the surface outputs
        /// </summary>
        private StateVarsString[] LocalIO_OutputNames;

        /// <summary>
        /// Array of output names
        /// </summary>
        private StateVarsString[] IO_RackOutputNames;

        /// <summary>
        /// Array of Input names
        /// </summary>
        private StateVarsString[] IO_RackInputNames;

        #region Public Fields
        /// <summary>
        /// Reference to the Left  Bus extended window
        /// </summary>
        public BusExtendedWnd busextendwnd_left;

        /// <summary>
        /// Reference to the right Bus extended window
        /// </summary>
        public BusExtendedWnd busextendwnd_right;
        /// <summary>
        /// Reference to the Left Matrix extended window output
        /// </summary>
        public BusExtendedWndOutput matrixextendwnd_left;
        /// <summary>
        /// Reference to the right matrix extended window  output
        /// </summary>
        public BusExtendedWndOutput matrixextendwnd_right;


        /// <summary>
        /// An instance of the Bus object for left region
        /// </summary>
        public BusObj BusLeft;

        /// <summary>
        /// An instance of the Bus output object for left region
        /// </summary>
        public BusObjOutput BusLeftOutput;
        /// <summary>
        /// An instance of the Bus object for right region
        /// </summary>
        public BusObj BusRight;

        /// <summary>
        /// An instance of the Bus output object for right region
        /// </summary>
        public BusObjOutput BusRightOutput;

        /// <summary>
        /// the bank channel names
        /// </summary>
        public StateVarsString ch1Name;

        /// <summary>
        /// Compressor gain reduction
        /// </summary>
        public StateVarsGain Compressor_GainReduction;

        /// <summary>
        /// Control for the compressor input or output - default to input
        /// </summary>
        public StateVarsSwitch Compressor_InOut;


        /// <summary>
        /// An instance for current handle
        /// </summary>
        public ushort currentHandle;

        /// <summary>
        /// An instance of the dynamics band GUI object
        /// </summary>
        public DynamicsObj Dynamics;

        /// <summary>
        /// An instance of the dynamics GUI object
        /// </summary>
        public DynamicsObjOutput DynamicsOutput;

        /// <summary>
        /// An instance of the graphic equaliser GUI object
        /// </summary>
        public GraphicEQObj GEQobj;

        /// <summary>Reference to "S"-level </summary>
        public FollowGEQObj FollowGEQobj;

        /// <summary>
        /// - Object additions for the follow buttons on GEQ>  copy band to following
        /// A 4 band extended graphic group window
        /// </summary>
        public SettingsLibCtlObj SettingsLibObj;

        /// <summary>
        /// Reference to eq section display window
        /// </summary>
        public EQSectionWindow EQSectionDisplay;

        /// <summary>
        /// Gate gain states
        /// </summary>
        public StateVarsBlock Gate_GateState;
        /// <summary>
        /// Control for the gate input or output - default to input
        /// </summary>
        public StateVarsSwitch Gate_InOut;

        /// <summary>
        /// An instance of the Input Gain Object
        /// </summary>
        public InputGainObj InputGainLeft;

        /// <summary>
        /// An instance of the Input right Gain Object
        /// </summary>
        public InputGainObj InputGainRight;

        /// <summary>
        /// Reference to the vca state vars
        /// </summary>
        public VCADisplayObj vcadisplayObj;


        /// <summary>
        /// Reference to the input gain extended window
        /// </summary>
        public InputGainExtendedWnd inputgainwnd_left;

        /// <summary>
        /// Reference to the Vca display window
        /// </summary>
        public VCADisplayWnd vcaDisplayWnd;


        /// <summary>
        /// Reference to the custom pan display window
        /// </summary>
        public SelectionFrameWnd cpwnd;

        /// <summary>
        /// Reference to the cue ripple parameter selection filter
        /// </summary>
        public CueRippleSelectionFrameWnd CueRippleParamsWnd;

        /// <summary>
        /// Reference to the Recall Safe parameter selection filter
        /// </summary>
        public SelectionFrameWnd RecallSafeWnd;

        /// <summary>
        /// Reference to the channels setup window
        /// </summary>
        public ChannelsSetupWndIW channelsSetupWndMain;

        /// <summary>
        /// Reference to the channels setup object
        /// </summary>
        public ChannelsSetupObjIW channelsSetup;

        /// <summary>
        /// Reference to the buses setup window
        /// </summary>
        public BusesSetupWndIW busesSetupWndMain;

        /// <summary>
        /// Reference to the buses setup object
        /// </summary>
        public BusesSetupObjIW busesSetup;

        /// <summary>
        /// Window half of the VCA setup pair. vcaSetup below is the object half, as with
        /// channelsSetupWndMain and channelsSetup.
        /// </summary>
        public VcaSetupWindowIW vcaSetupWndMain;

        /// <summary>
        /// Reference to the VCA assignment object
        /// </summary>
        public AssignVCAObjIW vcaSetup;

        /// <summary>
        /// Reference to the VCA assignment window
        /// </summary>
        public SwapWindow bottomswapwnd;
        /// <summary>
        /// Reference to the VCA swap window
        /// </summary>
        public SwapWindow topswapwnd;

        /// <summary>
        /// Reference to the custom bottom swap window
        /// </summary>
        public SwapWindow bottomswapwndCustom;
        /// <summary>
        /// Reference to the custom top swap window
        /// </summary>
        public SwapWindow topswapwndCustom;

        /// <summary>
        /// Reference to the GraphicEQ extended window
        /// </summary>
        public GraphicEQExtendedWnd GEQExtendedWnd;

        /// <summary>
        /// Reference to the input Gain extended window
        /// </summary>
        public InputGainExtendedWnd inputgainwnd_right;

        /// <summary>
        /// Reference to the dynamics extended window
        /// </summary>
        public DynamicsExtended dynext;

        /// <summary>
        /// Reference to the output dynamics extended window
        /// </summary>
        public DynamicsExtendedOutput dynextoutput;

        /// <summary>
        /// An instance of the bus pan controller object
        /// </summary>
        public BusPanControlObj BusPanControllerObject;

        /// <summary>
        /// An instance of the left bus input trim object
        /// </summary>
        public BusInputTrimObj inputTrimObjLeft;

        /// <summary>
        /// An instance of the right bus input trim object
        /// </summary>
        public BusInputTrimObj inputTrimObjRight;

        /// <summary>
        /// An array for holding the input controller objects
        /// </summary>
        public InputChannelCtrlObj[] IpCtlObjArray;

        /// <summary>
        /// An instance of the Input Output mapping object
        /// </summary>
        public InputOutputMappingObj I_O_MappingObj;

        /// <summary>
        /// An instance of the layer controller object
        /// </summary>
        public LayerControllerObj LayerController;

        /// <summary>
        /// An array for holding the input fader controller objects
        /// </summary>
        public InputFaderCtrlObj[] InputFaderControlArray;

        /// <summary>
        /// An instance of the assign controller object
        /// </summary>
        public AssignControllerObj AssignController;

        /// <summary>
        /// An instance of the vertical left encoder Object
        /// </summary>
        public VerticalLeftEncoderCtrlObj LeftEncoderCtrl;

        /// <summary>
        /// An instance of the lower encoder Object
        /// </summary>
        public LowerEncoderCtrlObj LowerEncoderCtrl;

        /// <summary>
        /// Reference to the outputpan extended window
        /// </summary>
        public OutputPanExtendedWnd Outputpanwnd;

        /// <summary>
        /// Reference to the input pan extended window
        /// </summary>
        public LeftRightPanExtendedWnd InputPanWnd;

        /// <summary>
        /// An instance of the socket remapper object
        /// </summary>
        public SocketRemapperObj SocketRemapper;

        /// <summary>
        /// An instance of the socket assign controller object
        /// </summary>
        public SocketAssignObj SocketAssignController;

        /// <summary>
        /// An instance of the single fx unit surface object
        /// </summary>
        public SingleFxUnitSurfaceObj SingleFXUnit;

        /// <summary>
        /// An instance of the single fx delay surface object
        /// </summary>
        public SingleFxDelaySurfaceObj SingleFXDelay;

        /// <summary>
        /// An instance of the single fx reverb surface object
        /// </summary>
        public SingleFxReverbSurfaceObj SingleFXReverb;

        /// <summary>
        /// An instance of the single fx modulation surface object
        /// </summary>
        public SingleFxModulationSurfaceObj SingleFXModulation;

        /// <summary>
        /// Reference to the fx unit extended window
        /// </summary>
        public FxUnitExtendedWnd FxExtendedWnd;

        /// <summary>
        /// Reference to the delegate mode of the left bus
        /// </summary>
        public Dictionary<int, StateVarsSwitch> MapBusOffsetToBusLeftMode;

        /// <summary>
        /// Reference to the delegate mode of the right bus
        /// </summary>
        public Dictionary<int, StateVarsSwitch> MapBusOffsetToBusRightMode;

        /// <summary>
        /// Reference to the stereo on or off value
        /// </summary>
        public Dictionary<int, StateVarsSwitch> MapBusOffsetToStereoValue;

        /// <summary>
        /// Maps the index of the source to it's name (scribble strip string)
        /// </summary>
        public Dictionary<int, StateVarsString> MapIndexName;

        /// <summary>
        /// hold the peak overload status for each of the input channels
        /// </summary>
        public StateVarsBlock OverloadsSv;

        /// <summary>
        /// is rack1 present(default)
        /// </summary>
        public StateVarsSwitch Rack1PresentSv;

        /// <summary>
        /// Is rack2 present
        /// </summary>
        public StateVarsSwitch Rack2PresentSv;

        /// <summary>
        /// Flag to trigger audio and relays to be switched over for analog and digital rack
        /// </summary>
        public StateVarsSwitch HeadAmpConsoleModeSv;

        /// <summary>
        /// Flag to trigger audio and relays to be switched over for analog and digital rack
        /// </summary>
        public StateVarsSwitch ConsoleModeSv;

        /// <summary>
        /// flag to enable the capturing of mic null values for all surface strips
        /// </summary>
        private StateVarsSwitch16 MicAutoNullSv;

        /// <summary>
        ///   Toggle to indicate track direct to digital,
        /// effect is to bypass the console electronics and route mic directly to the Waves FAP card
        /// </summary>
        private StateVarsSwitch MicTrackingSv;

        /// <summary>
        /// Flag to enable parameter select for cue ripples.
        /// </summary>
        private StateVarsSwitch ProcessWavesSv;

        /// <summary>
        /// Flag to enable parameter select for cue ripples.
        /// </summary>
        private StateVarsSwitch SelectCueRippleChannels_Sv;

        /// <summary>
        /// 0 = off affected by mute enable
        /// 1 = on as soon on the architecture dictates
        /// </summary>
        public StateVarsSwitch MutegrpSetupMode;

        /// <summary>
        /// The reference to the debug window
        /// </summary>
        public DebugWindow MyDebugWindows;

        /// <summary>
        /// The reference to the MainWindow
        /// </summary>
        public MainWindow MyMainWindows;

        /// <summary>
        /// The reference to the multichanne window
        /// </summary>
        public MultiChannelView MyMultiChannelWindow;

        /// <summary>
        /// An array for holding the output controller objects
        /// </summary>
        public OutputChannelCtrlObj[] OpCtlObjArray;

        /// <summary>
        ///   An instance of a output pan object
        /// </summary>
        public OutputPanObj outputPanObj;

        /// <summary>
        ///Reference to the output extended trim window
        /// </summary>
        public OutputTrimExtendedWnd outputtrimwnd_left;
        /// <summary>
        /// Reference to the output extended trim window
        /// </summary>
        public OutputTrimExtendedWnd outputtrimwnd_right;

        /// <summary>
        /// An instance of the Output modulemapping object
        /// </summary>
        public OutputOutputMappingObj O_O_MappingObj;

        /// <summary>
        /// An instance of pan left/right Object
        /// </summary>
        public PanLeftRightObj PanLeftRight;

        /// <summary>
        /// An instance of the vertical encoder Object
        /// </summary>
        public VerticalRightEncoderCtrlObj RightEncoderCtrl;
        /// <summary>
        /// Holds the thread scrolling functionwhen left meter scroll used
        /// This is used as there is no opportunity to use SendStateVariable update
        /// So this is achieved by sending channels serially to meter manager via a thread
        /// </summary>
        public Task ScrollTaskA;

        /// <summary>
        /// Holds the thread scrolling functionwhen left meter scroll used
        /// This is used as there is no opportunity to use SendStateVariable update
        /// So this is achieved by sending channels serially to meter manager via a thread
        /// </summary>
        public Task ScrollTaskB;

        /// <summary>
        /// Holds the thread scrolling functionwhen left meter scroll used
        /// This is used as there is no opportunity to use SendStateVariable update
        /// So this is achieved by sending channels serially to meter manager via a thread
        /// </summary>
        public Task ScrollTaskC;

        /// <summary>
        /// Holds the thread scrolling functionwhen left meter scroll used
        /// This is used as there is no opportunity to use SendStateVariable update
        /// So this is achieved by sending channels serially to meter manager via a thread
        /// </summary>
        public Task ScrollTaskD;

        /// <summary>
        /// Holds the thread scrolling functionwhen left meter scroll used
        /// This is used as there is no opportunity to use SendStateVariable update
        /// So this is achieved by sending channels serially to meter manager via a thread
        /// </summary>
        public Task ScrollTaskE;

        /// <summary>
        /// Holds the thread scrolling functionwhen left meter scroll used
        /// This is used as there is no opportunity to use SendStateVariable update
        /// So this is achieved by sending channels serially to meter manager via a thread
        /// </summary>
        public Task ScrollTaskF;

        /// <summary>
        /// Holds the thread scrolling functionwhen left meter scroll used
        /// This is used as there is no opportunity to use SendStateVariable update
        /// So this is achieved by sending channels serially to meter manager via a thread
        /// </summary>
        public Task ScrollTaskG;

        /// <summary>
        /// Holds the thread for whether the meter scroll task is running
        /// </summary>
        public Task ScrollTask;

        /// <summary>
        /// An instance of the graphic equaliser GUI object
        /// </summary>
        public SingleEqObj SingleEq;

        /// <summary>
        /// An instance of the single Eq extended GUI object
        /// </summary>
        public SingleEqObj SingleEqOutput;

        /// <summary>
        /// Map to all of our Command handlers to service
        /// </summary>
        public Dictionary<StateVariableIDs.SurfaceDeviceIDs, CommandHandler> SvFunctionMap;

        /// <summary>
        ///  A Dictionary mapping a BaseObject Source object to a State Variable
        /// </summary>
        public Dictionary<StateVariableIDs.SurfaceDeviceIDs, StateVars> SvMap;

        /// <summary>
        /// A Dictionary mapping the 8 bus indexes
        /// </summary>
        public Dictionary<StateVariableIDs.SurfaceDeviceIDs, int> SvMapBusControlIndex;

        /// <summary>
        /// Keyed by the same SurfaceDeviceIDs as SvMapBusControlIndex. An ID added to one map and
        /// not the other gives a missing-key lookup on the other.
        /// </summary>
        public Dictionary<StateVariableIDs.SurfaceDeviceIDs, bool> SvMapBusControlLeftBool;

        /// <summary>
        /// Overall surface Brightness for the surface
        /// </summary>
        public StateVarsPercentage SurfaceBrightness;

        /// <summary>
        /// An instance of the upper encoder Object
        /// </summary>
        public UpperEncoderCtrlObj UpperEncoderCtrl;

        /// <summary>
        /// Place holder Will be used to swap the layouts around between assignment windows
        /// </summary>
        public StateVarsSwitch VcaSetupMode;

        /// <summary>
        /// Flag to show VCA popout Used by ui when Vca button is pressed - VCA Popout
        /// </summary>
        public StateVarsSwitch FXSetupScreenSv;

        /// <summary>
        /// Used to catalog all of our objects that can send out commands.
        /// This allows us to route commands to the insance that we want after
        /// We lookup the object instance by base object type.
        /// </summary>
        public Dictionary<StateVariableIDs.SurfaceDeviceIDs, object> WindObjMap;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        ///  The name of the bus connected to the C mixbus's left region
        /// </summary>
        private readonly StateVarsString BusCMixLeftBusName;

        /// <summary>
        ///  Flag for indicating the Bus C Mon - Mix -  left control mode/Dest is a out put plugin
        /// </summary>
        private readonly StateVarsSwitch BusCMix_LeftControlMode;

        /// <summary>
        /// Flag for indicating the C mix width control mode is on/off
        /// </summary>
        private readonly StateVarsSwitch BusCSMix_WidthControl;

        /// <summary>
        /// Name of the right bus for listening - monitor - controller
        /// </summary>
        private readonly StateVarsString BusListenLeftBusName;

        /// <summary>
        ///  Name of the right bus for listening - monitor - controller
        /// </summary>
        private readonly StateVarsString BusListenRightBusName;

        /// <summary>
        /// Flag indicating the bus monitor - mix - left control is a out put plug in or a bus output
        /// </summary>
        private readonly StateVarsSwitch BusListen_LeftControlMode;

        /// <summary>
        /// Flag indicating the bus monitor - mix - right control is a out put plug in or a bus output
        /// </summary>
        private readonly StateVarsSwitch BusListen_RightControlMode;

        /// <summary>
        /// Flag indicating the width control state for Bus Monitor - Mix is on/off
        /// </summary>
        private readonly StateVarsSwitch BusListen_WidthControl;

        /// <summary>
        /// Name of the left bus for LMix
        /// </summary>
        private readonly StateVarsString BusLMixLeftBusName;

        /// <summary>
        /// The left control mode for the multibus LMix
        /// </summary>
        private readonly StateVarsSwitch BusLMix_LeftControlMode;

        /// <summary>
        /// The width mode for the LMix / RMix bus - {Stereo - Mono}
        /// </summary>
        private readonly StateVarsSwitch BusLRMix_WidthControl;

        /// <summary>
        ///  The name of the bus connected to the R mixbus's right region
        /// </summary>
        private readonly StateVarsString BusRMixRightBusName;

        /// <summary>
        /// The right control mode for the multibus RMix
        /// </summary>
        private readonly StateVarsSwitch BusRMix_RightControlMode;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca1Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca2Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca3Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca4Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca5Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca6Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca7Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca8Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca9Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca10Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca11Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca12Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca13Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca14Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca15Block;

        /// <summary>
        ///   vca block
        /// </summary>
        private readonly StateVarsBlock Vca16Block;

        /// <summary>
        /// Holds the list of VCACtrlVariables
        /// </summary>
        public readonly StateVarsBlock[] VcaDataBlock;

        /// <summary>
        /// Readonly, so it can only be assigned in a constructor or initialiser. It is the first of
        /// sixteen VCA setup names, numbered 1 to 16 like Vca1Block to Vca16Block.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv1;

        /// <summary>
        /// Second of the sixteen readonly VCA setup names. It is fixed once the constructor has
        /// run.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv2;

        /// <summary>
        /// Third of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv3;

        /// <summary>
        /// Fourth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv4;

        /// <summary>
        /// Fifth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv5;

        /// <summary>
        /// Sixth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv6;

        /// <summary>
        /// Seventh of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv7;

        /// <summary>
        /// Eighth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv8;

        /// <summary>
        /// Ninth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv9;

        /// <summary>
        /// Tenth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv10;

        /// <summary>
        /// Eleventh of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv11;

        /// <summary>
        /// Twelfth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv12;

        /// <summary>
        /// Thirteenth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv13;

        /// <summary>
        /// Fourteenth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv14;

        /// <summary>
        /// Fifteenth of the sixteen readonly VCA setup names.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv15;

        /// <summary>
        /// Sixteenth and last readonly VCA setup name, matching Vca16Block.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv16;

        /// <summary>
        /// A statevar to resort the vca names
        /// </summary>
        private readonly StateVarsString[] VcaNameBlock;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_A_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_B_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_C_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_D_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_E_Time;

        /// <summary>
        /// Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_F_Time;

        /// <summary>
        /// Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_G_Time;

        /// <summary>
        /// Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_H_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_I_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_J_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_K_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_L_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_M_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_N_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_O_Time;

        /// <summary>
        ///   Local Storage of the time variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsTime DelayGroup_P_Time;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_A_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_B_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_C_Name;

        /// <summary>
        /// Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_D_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_E_Name;

        /// <summary>
        ///    Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_F_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_G_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_H_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_I_Name;

        /// <summary>
        ///    Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_J_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_K_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_L_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_M_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_N_Name;

        /// <summary>
        ///   Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_O_Name;

        /// <summary>
        /// Local Storage of the name variable associated to the VCA Group
        /// </summary>
        private readonly StateVarsString DelayGroup_P_Name;

        /// <summary>
        ///   State Var to hold the status of channel mode data - datastatus
        /// </summary>
        private StateVarsBlock ChannelModeBlockDataEvent;

        /// <summary>
        /// State Var to hold the status of channel mode data - datastatus
        /// </summary>
        private StateVarsBlock ChannelModeBlockDataStatus;

        /// <summary>
        /// Object for Mix8 System
        /// Public Instances - for polling by the render object in channel
        /// Assignmentset - for adding objects to assignments
        /// </summary>
        private AssignmentSet AssChannelIpBuses;

        /// <summary>
        /// Assignment set kept apart from AssChannelIpBuses and setAsg, so meter objects can be
        /// grouped on their own.
        /// </summary>
        private AssignmentSet MeterAssignment;

        /// <summary>
        /// Readonly, so it is set once at construction. It is the rack 1 entry in the audio rack
        /// type switches, beside the FX, Local and Waves ones.
        /// </summary>
        private readonly StateVarsSwitch AudioRack_1_typeSv;

        /// <summary>
        /// Readonly rack 2 entry in the audio rack type switches. It is set once at construction.
        /// </summary>
        private readonly StateVarsSwitch AudioRack_2_typeSv;

        /// <summary>
        /// StateVar used for indicating audio type connection to FX cards
        /// </summary>
        readonly StateVarsSwitch AudioRack_FX_typeSv;

        /// <summary>
        /// independendant volatge control of the Local rack audio props
        /// </summary>
        private readonly StateVarsSwitch AudioRack_Local_typeSv;

        /// <summary>
        /// StateVar used for indicating audio type connection to FX cards
        /// </summary>
        private readonly StateVarsSwitch AudioRack_Waves_typeSv;

        /// <summary>
        /// indicates that extension rack 1 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_1;

        /// <summary>
        /// indicates that extension rack 2 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_2;

        /// <summary>
        /// indicates that extension rack 3 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_3;

        /// <summary>
        /// indicates that extension rack 4 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_4;

        /// <summary>
        /// indicates that extension rack 5 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_5;

        /// <summary>
        /// indicates that extension rack 6 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_6;

        /// <summary>
        /// indicates that extension rack 7 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_7;

        /// <summary>
        /// indicates that extension rack 8 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackIn_8;

        /// <summary>
        /// indicates that extension rack 1 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_1;

        /// <summary>
        /// indicates that extension rack 2 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_2;

        /// <summary>
        /// indicates that extension rack 3 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_3;

        /// <summary>
        /// indicates that extension rack 4 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_4;

        /// <summary>
        /// indicates that extension rack 5 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_5;

        /// <summary>
        /// indicates that extension rack 6 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_6;

        /// <summary>
        /// indicates that extension rack 7 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_7;

        /// <summary>
        /// indicates that extension rack 8 present and relays activated
        /// </summary>
        private readonly StateVarsSwitch ExtensionRackOut_8;

        /// <summary>
        /// eventHandler for controlling the Rename State variable
        /// </summary>
        public StateVarsSwitch RenameChannelWndCall;
        /// <summary>
        /// Reference to the Bus Name window
        /// </summary>
        public StateVarsSwitch RenameBusWndCall;

        /// <summary>
        /// eventHandler for controlling the Switch for WndopenOrClose from main window
        /// </summary>
        public StateVarsSwitch WndTopDisplay;

        /// <summary>
        /// Public switch alongside RenameChannelWndCall and RenameBusWndCall, which call up their
        /// windows in the same way.
        /// </summary>
        public StateVarsSwitch VCAWndCall;

        #endregion Private Fields

        /// <summary>
        /// Static, so every MainSurfaceDm instance shares this one value. Until something assigns
        /// it, it holds 0.
        /// </summary>
        public static int TestCompValue;

        #region Private Fields

        /// <summary>
        /// The channel scroll left counter.
        /// </summary>
        private int m_ChannelScrollLeftCounter = 0;

        /// <summary>
        /// The channel scroll right counter.
        /// </summary>
        private int m_ChannelScrollRightCounter = 0;

        /// <summary>
        /// The channel layer counter.
        /// </summary>
        private int m_ChannelLayerCounter = 1;

        /// <summary>
        /// The left and right wind up
        /// </summary>
        private ushort OpStartupCounter;

        /// <summary>
        /// The startup counter.
        /// </summary>
        private ushort StartupCounter = 0;

        /// <summary>
        /// Indicates that if a Goto is being used to change layers.
        /// </summary>
        public bool GoToUsed;

        /// <summary>
        /// A low priority , out of thread process that runs a switch case on Surfaceinitcounter
        /// </summary>
        private Thread StartupThread;

        /// <summary>
        /// The Assignment Set to hold delegate objects
        /// </summary>
        private AssignmentSet setAsg;

        /// <summary>
        /// Surface encoding - gain
        /// </summary>
        public EncoderCtrlObj MicGainEncoders;

        /// <summary>
        /// provison for pan mode control
        /// </summary>
        public EncoderCtrlObj PanEncoders;

        /// <summary>
        /// The saved channel mode block.
        /// </summary>
        private byte[] SavedChannelModeBlock;

        /// <summary>
        /// The int default meter brightness
        /// </summary>
        private const int INT_DefaultBrightness = 50;

        /// <summary>
        /// The int default gainstereo
        /// </summary>
        private const int INT_defaultgain = 50;

        /// <summary>
        /// The STR_Drums
        /// </summary>
        private const string STR_Drums = "Drums";

        /// <summary>
        /// The STR audio rack initialising
        /// </summary>
        private const string STR_AudioRackInitialising = "Virtual Audio initialising";

        /// <summary>
        /// The int max meters brightness
        /// </summary>
        private const int INT_MaxMetersBrightness = 679;

        /// <summary>
        /// The int max surface brightness
        /// </summary>
        private const int INT_MaxSurfaceBrightness = 679;

        /// <summary>
        /// The int mute setup left margin
        /// </summary>
        private const int INT_MuteSetupLeftMargin = 40;

        /// <summary>
        /// The int not subscribed
        /// </summary>
        private const int INT_NotSubscribed = 65535;

        /// <summary>
        /// The int raw meter block default
        /// </summary>
        private const int INT_RawMeterBlockDefault = 129;

        /// <summary>
        /// The int vca setup left margin
        /// </summary>
        private const int INT_VCASetupLeftMargin = 40;

        /// <summary>
        /// The str all files
        /// </summary>
        private const string STR_AllFiles = "*.*";

        /// <summary>
        /// The strings askerisk
        /// </summary>
        private const string STR_Askerisk = "*";

        /// <summary>
        /// Name text for the buses setup. It is kept as a constant so every use matches exactly.
        /// </summary>
        private const string STR_BusesSetup = "BusesSetup";

        /// <summary>
        /// Name text for the channels setup, kept as a constant for exact matching.
        /// </summary>
        private const string STR_ChannelsSetup = "ChannelsSetup";

        /// <summary>
        /// Name text for VCA assignment, kept as a constant for exact matching.
        /// </summary>
        private const string STR_AssignVCA = "AssignVCA";

        /// <summary>
        /// The str automation assignments
        /// </summary>
        private const string STR_AutomationAssignments = "Automation Assignments";

        /// <summary>
        /// The automation control
        /// </summary>
        private const string STR_AutomationCtrl = "AutomationCtrl";

        /// <summary>
        /// The str bus assignments
        /// </summary>
        private const string STR_BusAssignments = "Bus Assignments";

        /// <summary>
        /// The str bus a_ l mode
        /// </summary>
        private const string STR_BusA_LMode = "BusA_LMode";

        /// <summary>
        /// The str bus a_ r mode
        /// </summary>
        private const string STR_BusA_RMode = "BusA_RMode";

        /// <summary>
        /// The str bus a_ stereo
        /// </summary>
        private const string STR_BusA_Stereo = "BusA_Stereo";

        /// <summary>
        /// The str bus b_ l mode
        /// </summary>
        private const string STR_BusB_LMode = "BusB_LMode";

        /// <summary>
        /// The str bus b_ r mode
        /// </summary>
        private const string STR_BusB_RMode = "BusB_RMode";

        /// <summary>
        /// The str bus b_ stereo
        /// </summary>
        private const string STR_BusB_Stereo = "BusB_Stereo";

        /// <summary>
        /// The str bus c_ l mode
        /// </summary>
        private const string STR_BusC_LMode = "BusC_LMode";

        /// <summary>
        /// The str bus c_ r mode
        /// </summary>
        private const string STR_BusC_RMode = "BusC_RMode";

        /// <summary>
        /// The str bus c_ stereo
        /// </summary>
        private const string STR_BusC_Stereo = "BusC_Stereo";

        /// <summary>
        /// The str cannot import show file
        /// </summary>
        private const string STR_CannotImportShowFile = "Cannot Import Show File!";

        /// <summary>
        /// The str centre surface
        /// </summary>
        private const string STR_CentreSurface = "CentreSurface";

        /// <summary>
        /// The str comma
        /// </summary>
        private const string STR_Comma = ",";

        /// <summary>
        /// The str could not create project
        /// </summary>
        private const string STR_CouldNotCreateProject = "Could not create project!";

        /// <summary>
        /// The str create project
        /// </summary>
        private const string STR_CreateProject = "Create Project";

        /// <summary>
        /// The str cue ctrl
        /// </summary>
        private const string STR_CueCtrl = "CueCtrl";

        /// <summary>
        /// The str current project name
        /// </summary>
        private const string STR_CurrentProjectName = "CurrentProjectName";

        /// <summary>
        /// The str delete project
        /// </summary>
        private const string STR_DeleteProject = "Delete Project";

        /// <summary>
        /// The str deleting
        /// </summary>
        private const string STR_DELETING = "D e l e t i n g . . .";

        /// <summary>
        /// The str duplicating
        /// </summary>
        private const string STR_DUPLICATING = "D u p l i c a t i n g . . .";

        /// <summary>
        /// The str exporting project
        /// </summary>
        private const string STR_ExportingProject = "E x p o r t i n g   P r o j e c t . . .";

        /// <summary>
        /// The str exporting show
        /// </summary>
        private const string STR_ExportingShow = "E x p o r t i n g   S h o w . . .";

        /// <summary>
        /// The file
        /// </summary>
        private const string STR_File = "File";

        /// <summary>
        /// The Folder
        /// </summary>
        private const string STR_Folder = "Folder";

        /// <summary>
        /// The str format
        /// </summary>
        private const string STR_Format = "{0}{1}/";

        /// <summary>
        /// The str gpio ctrl
        /// </summary>
        private const string STR_GPIOCtrl = "GPIOCtrl";

        /// <summary>
        /// The str importing show
        /// </summary>
        private const string STR_ImportingShow = "I m p o r t i n g   S h o w . . .";

        /// <summary>
        /// The str importing project
        /// </summary>
        private const string STR_ImportingProject = "I m p o r t i n g   P r o j e c t . . .";

        /// <summary>
        /// The str key
        /// </summary>
        private const string STR_Key = "Key";

        /// <summary>
        /// The STR keyboard entryxml
        /// </summary>
        private const string STR_KeyBoardEntryxml = "KeyBoardEntry.xml";
        /// <summary>
        /// The STR buses keyboard entryxml
        /// </summary>
        private const string STR_BusesKeyBoardEntryxml = "BusesKeyBoardEntry.xml";
        /// <summary>
        /// The STR channels keyboard entryxml
        /// </summary>
        private const string STR_ChannelsKeyBoardEntryxml = "ChannelsKeyBoardEntry.xml";

        /// <summary>
        /// The str keyboard source
        /// </summary>
        private const string STR_KeyboardSource = "KeyboardSource";

        /// <summary>
        /// The str key entry
        /// </summary>
        private const string STR_KeyEntry = "KeyEntry";

        /// <summary>
        /// The str key name list
        /// </summary>
        private const string STR_KeyNameList = "KeyNameList";

        /// <summary>
        /// The monitor ctrl
        /// </summary>
        private const string STR_MonitorCtrl = "MonitorCtrl";

        /// <summary>
        /// The str mute assignments
        /// </summary>
        private const string STR_MuteAssignments = "Mute Assignments";

        /// <summary>
        /// The mute grp ctrl
        /// </summary>
        private const string STR_MuteGrpCtrl = "MuteGrpCtrl";

        /// <summary>
        /// The str name
        /// </summary>
        private const string STR_Name = "Name";

        /// <summary>
        /// The str new project name
        /// </summary>
        private const string STR_NewProjectName = "NewProjectName";

        /// <summary>
        /// The str new show
        /// </summary>
        private const string STR_NewShow = "New Show";

        /// <summary>
        /// The str temporary new
        /// </summary>
        private const string STR_NewTmp = "NewTmp";

        /// <summary>
        /// The str temporary old
        /// </summary>
        private const string STR_OldTmp = "OldTmp";

        /// <summary>
        /// The str path
        /// </summary>
        private const string STR_Path = "Path";

        /// <summary>
        /// The str percussion
        /// </summary>
        private const string STR_Percussion = "Percussion";

        /// <summary>
        /// The str project already exists
        /// </summary>
        private const string STR_ProjectAlreadyExists = "Project already exists!";

        /// <summary>
        /// The str project name
        /// </summary>
        private const string STR_ProjectName = "ProjectName";

        /// <summary>
        /// The str sample
        /// </summary>
        private const string STR_Sample = "Sample";

        /// <summary>
        /// The show activate
        /// </summary>
        private const string STR_ShowActivate = "ShowActivate";

        /// <summary>
        /// The str show file comment
        /// </summary>
        private const string STR_ShowFileComment = "V{0} GalritraCDCEight: Timestamp {1}";

        /// <summary>
        /// The str show name
        /// </summary>
        private const string STR_ShowName = "ShowName";

        /// <summary>
        /// The str sorry but the project could not be deleted
        /// </summary>
        private const string STR_SorryButTheProjectCouldNotBeDeleted = "Sorry, but the project could not be deleted!";

        /// <summary>
        /// The str sorry cannot delete a project that contains shows
        /// </summary>
        private const string STR_SorryCannotDeleteAProjectThatContainsShows = "Sorry, cannot delete a project with shows!";

        /// <summary>
        /// The str surface startup thread
        /// </summary>
        private const string STR_SurfaceStartupThread = "Surface Startup Thread";

        /// <summary>
        /// The str system assignments
        /// </summary>
        private const string STR_SystemAssignments = "System Assignments";

        /// <summary>
        /// The system ctrl
        /// </summary>
        private const string STR_SystemCtrl = "SystemCtrl";

        /// <summary>
        /// The str text
        /// </summary>
        private const string STR_Text = "Text";

        /// <summary>
        /// The str tmp new
        /// </summary>
        private const string STR_TmpNew = "TmpNew";

        /// <summary>
        /// The str tmp old
        /// </summary>
        private const string STR_TmpOld = "TmpOld";

        /// <summary>
        /// The str type
        /// </summary>
        private const string STR_Type = "Type";

        /// <summary>
        /// The str usb key
        /// </summary>
        private const string STR_USBKey = "USBKey";

        /// <summary>
        /// The str vca assignments
        /// </summary>
        private const string STR_VCAAssignments = "VCA Assignments";

        /// <summary>
        /// The str VCA grp ctrl
        /// </summary>
        private const string STR_VcaGrpCtrl = "VcaGrpCtrl";

        /// <summary>
        /// The str vca setup
        /// </summary>
        private const string STR_VCASetup = "V C A   S E T U P";

        /// <summary>
        /// The str xml
        /// </summary>
        private const string STR_Xml = ".xml";

        #endregion Private Fields

        /// <summary>
        /// is rack1 present(default)
        /// </summary>
        public BaseObject.eMegCommsRackTypes Rack1Present;

        /// <summary>
        /// is rack2 present(default)
        /// </summary>
        public BaseObject.eMegCommsRackTypes Rack2Present;

        /// <summary>
        /// No initialiser, so it starts false and cue ripple parameter select starts off.
        /// </summary>
        private bool _CueRippleParameterSelectFlag;

        /// <summary>
        /// Starts false. It is kept separate from the bus and multi-bus pop-out flags below.
        /// </summary>
        private bool LocalVcaPopOutActive;
        /// <summary>
        /// Starts false. It is independent of the VCA and multi-bus pop-out flags.
        /// </summary>
        private bool LocalBusPopOutActive;
        /// <summary>
        /// Starts false. It is independent of the VCA and bus pop-out flags.
        /// </summary>
        private bool LocalMultiBusPopOutActive;

        /// <summary>
        /// Unsigned 16-bit, so it holds 0 to 65535 and starts at 0.
        /// </summary>
        private ushort localSlotNumber;
        /// <summary>
        /// No initialiser, so this starts at Visibility.Visible, the enum's zero value. It does not
        /// start as Collapsed or Hidden.
        /// </summary>
        private Visibility localTalkbackVisibilty;

        /// <summary>
        /// Starts false. It is set explicitly here, which gives the same value as the default.
        /// </summary>
        private bool localStereoBusFlag = false;

        /// <summary>
        /// internal triggers to allow update of the matrix extended windows
        /// </summary>
        private bool triggerMatrixExtendedWndClose_Update = false;

        /// <summary>
        /// internal triggers to allow update of the matrix extended windows
        /// </summary>
        private bool triggerMatrixGUI_Update = false;
    }
}
