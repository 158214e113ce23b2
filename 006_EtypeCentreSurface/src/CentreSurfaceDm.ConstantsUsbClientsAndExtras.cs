/*
 * Sets up and releases the USB links to the centre surface's power-distribution and audio-control
 * boards, and adds console-specific extras to the surface device: the AES controller, a
 * user-button setup object and window on DALRIVIK5 consoles, and a number pad whose typed text is
 * held in a state variable. The USB clients live in static fields, so ThreadStartFunction starts
 * them once for the process, CallUsbWriteFunction and QueHardwareEventSwitch route data to them by
 * device id or surface number, and DisposeThread releases them. Number pad characters are appended
 * to the NumberPadString state variable by NumberPadUpdate, CmdNumberPadStringUpdate copies
 * non-empty values of it into the display window on the UI thread, and the display's Clear and
 * Enter actions reset both. It also holds the constants and fields that the rest of the partial
 * class shares.
 */
using BaseLib;
using Galritra;
using Galritra.Data;
using Galritra.Events;
using Galritra.Objects;
using Galritra.Properties;
using GalritraAudioRackDataObjectClass.DalrivikItems;
using MelriRa.Audio;
using MelriRa.Utils;
using LorroFen;
using GalritraDM;
using EcoIndependentWindows;
using EcoSharedUserControls;
using Etype_CentreSurface.DataObjects;
using Etype_CentreSurface.EventArgs;
using Etype_CentreSurface.Notifications;
using Global;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using winusbdotnet;
using WPFCentreDisplay;
using Constants = MelriRa.Constants;
using StateVariableIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs;
using Timer = System.Timers.Timer;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// Name given to the AES controller object when CreateExtraSurfaceObjects registers it with
        /// AddObject.
        /// </summary>
        private const string STR_AESCtrl = "AESCtrl";
        private AESobj aesController;
        /// <summary>
        /// Static, so one power client serves the whole process; it is set only when
        /// StartUsbPowerControlSurfaceClient finds a matching device, and DisposeThread sets it
        /// back to null.
        /// </summary>
        public static SurfaceUsbClient UsbPowerControlClientThread;
        /// <summary>
        /// Static like the power client, but only set when ThreadStartFunction runs on a console
        /// that is not DALRIVIK5.
        /// </summary>
        public static SurfaceUsbClient UsbDALRIVIK6424ControlClientThread;
        /// <summary>
        /// Created on the UI thread by CreateNumberPadDisplay; its NumberPadAction event is routed
        /// to numberPadDisplay_NumberPadAction.
        /// </summary>
        public NumberPadDisplay _numberPadDisplay;
        /// <summary>
        /// Four-byte block state variable built in ExtraAssignments and attached there to the
        /// NUMBER_PAD_GPIOTRANSFERCOMMAND id.
        /// </summary>
        internal StateVarsBlock GPIOtransferCommandSV;
        private const string STR_UserButtonSetup = "UserButtonSetup";
        public UserButtonObjW UserButtonSetup; // Object/Model for this extra window
        public UserDefinedButtonWnd UserButtonWndSetup; // Window associated with this Object/Model

        public PowerControlObj PowerControl;

        private const int AUTO_SAVE_INTERVAL_SECONDS = 60;
        private const int INT_DefaultBrightness = 50;
        private const int INT_defaultgain = 50;
        private const string STR_Drums = "Drums";
        private const string STR_AudioRackInitialising = "Virtual Audio initialising";
        private const int INT_MaxMetersBrightness = 679;
        private const int INT_MaxSurfaceBrightness = 679;
        private const int INT_MuteSetupLeftMargin = 40;
        private const int INT_NotSubscribed = 65535;
        private const int INT_RawMeterBlockDefault = 129;
        private const int INT_VCASetupLeftMargin = 40;
        private const string STR_AllFiles = "*.*";
        private const string STR_Askerisk = "*";
        private const string STR_BusesSetup = "BusesSetup";
        private const string STR_TalkBackSetup = "TalkBackSetup";
        private const string STR_SoloSafeSetup = "SoloSafeSetup";
        private const string STR_ChannelsSetup = "ChannelsSetup";
        private const string STR_ChannelsSelector = "ChannelsSelector";
        private const string STR_UserLayerSetup = "UserLayerSetup";
        private const string STR_AssignVCA = "AssignVCA";
        private const string STR_AutomationAssignments = "Automation Assignments";
        private const string STR_AutomationCtrl = "AutomationCtrl";
        private const string STR_BusAssignments = "Bus Assignments";
        private const string STR_BusA_LMode = "BusA_LMode";
        private const string STR_BusA_RMode = "BusA_RMode";
        private const string STR_BusA_Stereo = "BusA_Stereo";
        private const string STR_BusB_LMode = "BusB_LMode";
        private const string STR_BusB_RMode = "BusB_RMode";
        private const string STR_BusB_Stereo = "BusB_Stereo";
        private const string STR_BusC_LMode = "BusC_LMode";
        private const string STR_BusC_RMode = "BusC_RMode";
        private const string STR_BusC_Stereo = "BusC_Stereo";
        private const string STR_CannotImportShowFile = "Cannot Import Show File!";
        private const string STR_CentreSurface = "CentreSurface";
        private const string STR_Comma = ",";
        private const string STR_CouldNotCreateProject = "Could not create project!";
        private const string STR_CreateProject = "Create Project";
        private const string STR_CueCtrl = "CueCtrl";
        private const string STR_DeleteProject = "Delete Project";
        /// <summary>
        /// The gaps between letters are part of the string itself, so any place that shows this
        /// text shows them too.
        /// </summary>
        private const string STR_DELETING = "D e l e t i n g . . .";
        private const string STR_Copying = "C o p y i n g . . .";
        private const string STR_ExportingProject = "E x p o r t i n g   P r o j e c t . . .";
        private const string STR_ExportingShow = "E x p o r t i n g   S h o w . . .";
        /// <summary>
        /// Composite format that joins its two arguments and ends with a slash, e.g. "A" and "B"
        /// give "AB/".
        /// </summary>
        private const string STR_Format = "{0}{1}/";
        private const string STR_GPIOCtrl = "GPIOCtrl";
        private const string STR_SettingsLibObj = "SettingsLibObj";
        private const string STR_CueRippleObj = "CueRippleObj";
        private const string STR_ImportingShow = "I m p o r t i n g   S h o w . . .";
        private const string STR_ImportingProject = "I m p o r t i n g   P r o j e c t . . .";
        private const string STR_MonitorCtrl = "MonitorCtrl";
        private const string STR_MuteAssignments = "Mute Assignments";
        private const string STR_DelayGroupAssignments = "DelayGroup Assignments";
        private const string STR_MuteGrpCtrl = "MuteGrpCtrl";
        private const string STR_NewShow = "New Show";
        private const string STR_NewTmp = "NewTmp";
        private const string STR_OldTmp = "OldTmp";
        private const string STR_ProjectAlreadyExists = "Project already exists!";
        private const string STR_ProjectName = "ProjectName";
        private const string STR_Sample = "Sample";
        private const string STR_Settings = "Settings_*";
        private const string STR_ShowActivate = "ShowActivate";
        private const string STR_ShowName = "ShowName";
        private const string STR_SorryButTheProjectCouldNotBeDeleted = "Sorry, but the project could not be deleted!";
        private const string STR_SorryCannotDeleteAProjectThatContainsShows = "Sorry, cannot delete a project with shows!";
        private const string STR_SurfaceStartupThread = "Surface Startup Thread";
        private const string STR_SystemAssignments = "System Assignments";
        private const string STR_SystemCtrl = "SystemCtrl";
        private const string STR_TmpNew = "TmpNew";
        private const string STR_TmpOld = "TmpOld";
        private const string STR_USBKey = "USBKey";
        private const string STR_VCAAssignments = "VCA Assignments";
        private const string STR_VcaGrpCtrl = "VcaGrpCtrl";
        private const string STR_DG_GrpCtrl = "DG_GrpCtrl";
        private const string STR_VCASetup = "V C A   S E T U P";
        private const string STR_Xml = ".xml";

        private XmlByteSplitter _XmlByteSplitter;
        /// <summary>
        /// Static buffer allocated in InitAudioArrays at a fixed 64 bytes.
        /// </summary>
        private static byte[] MeterUsbOutputBuffer;
        /// <summary>
        /// Static array sized in InitAudioArrays to BaseObject.MaxInputChannels; its slots are not
        /// filled there, so they start null.
        /// </summary>
        private static StateVarsString[] channels;

        private readonly SvMapCentre svMap;

        private readonly StringBuilder xPath;

        private static CentreSurfaceDm instance;
        private AssignVCAObjIW AssignVCA;
        public TalkBackSetupObjIW TalkBackSetup;
        public BusesSetupObjIW BusesSetup; // BaseObject/Model that defines this extra window
        public ChannelsSetupObjIW ChannelsSetup;
        public UserLayerObjWcs UserLayerSetup;
        public SoloSafeObjW SoloSafeSetup;
        public ChannelSelectorObjW ChannelSelector;
        private string CopyFolderLocation;

        private string CopyFolderName;
        private GPIOObj gpioController;
        private SettingsLibObj settingsLibObj;
        private CueRippleObject cueRippleObj;
        private MonitorObj monitorController;
        public MuteGrpControllerObj muteGroupController;
        private VcaSetupWindowIW muteSetupWindow;
        private VcaSetupWindowIW DelayGroupSetupWindow;
        public PowerControlWindow PwrCtrlWnd;
        public MaintenanceWindow MaintenanceCtrlWnd;
        public RackDataWindow RackDataCtrlWnd;
        public SurfaceDataWindow SurfaceDataCtrlWnd;
        private bool muteWndCreate;
        private System.Windows.Input.Cursor savedCursor;
        private bool DelayGroupWndCreate;
        private Thread startupThread;
        private BackgroundWorker threadDeleteFolder;
        private BackgroundWorker threadCopyFolder;
        private DirectoryInfo usbGalritraExportsFolder;
        private DriveInfo usbKey;
        private VcaControllerObj vcaGroupController;
        private DelaygroupControllerObj DelayGroupGroupController;
        private VcaSetupWindowIW vcaSetupWindow;
        private bool vcaWndCreate;
        public MenuExtensionDALRIVIK5 MenuEx;
        public object notifactionBar;
        public TalkBackSetupWnd TalkBackSetupWnd; // Window associated with this Object/Model
        public BusesSetupWndIW busesSetupWnd; // Window associated with this Object/Model
        public ChannelsSetupWndIW channelsSetupWnd; // Window assciated with this Object/Model
        public UserDefinedLayerWindow UserLayerWndSetup; // Window associated with this Object/Model
        public SoloSafeSetupWnd SoloSafeSetupWnd; // Window associated with this Object/Model
        public ChannelsSelectorWnd ChannelSelectorWnd;// Window associated with this Object/Model

        private TestServer SurfaceTestServer;

        private MidiRxObj MidiReceiver;
        private MidiTxObj MidiTransmitter;
        private bool _autoDataReady;
        private bool longOperationInProgress;

        private DateTime timeOfRecall;

        /// <summary>
        /// Returns null until CreateExtraSurfaceObjects has created the controller.
        /// </summary>
        public AESobj AesController
        {
            get
            {
                return this.aesController;
            }
        }

        /// <summary>
        /// Unlike the power client, this does not enumerate devices first: it always builds a
        /// client for the 6424 control-surface GUID and starts its comms. The thread name is
        /// ipstring followed by " UsbThread".
        /// </summary>
        private static void StartUsbControlSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            UsbDALRIVIK6424ControlClientThread = new SurfaceUsbClient(BaseObject.CDC6424ControlSurfaceUsbThreadString, new Guid(BaseObject.CDC6424ControlSurfaceUsbGuid), 130, 1);
            UsbDALRIVIK6424ControlClientThread.setSurfaceDM(SurfaceDM);
            UsbDALRIVIK6424ControlClientThread.ThreadName = ipstring + " UsbThread";
            UsbDALRIVIK6424ControlClientThread.RunUsbComms();
        }

        /// <summary>
        /// Each AddObject call takes the next handle from CurrentHandle with a post-increment, e.g.
        /// with CurrentHandle at 10 the AES controller gets 10, the user-button object (on
        /// DALRIVIK5) gets 11, and CurrentHandle ends at 12.
        /// </summary>
        private void CreateExtraSurfaceObjects()
        {
            aesController = (AESobj)AddObject(new AESobj(this) { Handle = CurrentHandle++, Name = STR_AESCtrl });
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.DALRIVIK5)
            {
                UserButtonSetup = (UserButtonObjW)AddObject(new UserButtonObjW(this) { Handle = CurrentHandle++, Name = STR_UserButtonSetup });
            }
        }

        private void createExtraWindows()
        {
        }

        private void CreateWindowAssignments()
        {
        }

        /// <summary>
        /// Needs CreateExtraSurfaceObjects to have run first, because it uses aesController and, on
        /// DALRIVIK5, UserButtonSetup.
        /// </summary>
        private void InitialiseExtraSurfaceObjects()
        {
            aesController.AudioRackRunnin(); 
            // This must match the condition in CreateExtraSurfaceObjects, because UserButtonSetup
            // is only created on DALRIVIK5 consoles.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.DALRIVIK5)
            {
                // The window is created inside Dispatcher.Invoke so it is built on the UI thread;
                // Invoke waits for the lambda, so the window exists before the assignment calls
                // below use it.
                this.Dispatcher.Invoke(() =>
                {
                    this.UserButtonWndSetup = new UserDefinedButtonWnd(this, this.UserButtonSetup);
                    this.UserButtonWndSetup.Left = 0;
                    this.UserButtonWndSetup.Topmost = true;
                    // Hide these extra screens first with initial de-activated page settings...
                    this.UserButtonWndSetup.Top = -1900;
                });

                // Setup the assignments ...
                this.UserButtonSetup.MapSVIdsToWndObjMap(this.MyDeviceManager.UserButtonWndSetup);
                this.UserButtonSetup.CreateButtonWndAssignments(this.MyDeviceManager.UserButtonSetup.Name);
            }
        }

        /// <summary>
        /// Both device lists are enumerated up front, then the DALRIVIK5 power-distribution board
        /// is preferred; the 6424 power-control interface is used only when the first list yields
        /// no match. If neither matches, no client is created and the static field keeps its
        /// previous value.
        /// </summary>
        private static void StartUsbPowerControlSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            var ListGUID_DALRIVIK5PowerDistributionBoardUsb = new Guid(BaseObject.CDC5PowerDistributionBoardUsbGuid);
            var ListGUID_PowerControlDALRIVIK6424Usb = new Guid(BaseObject.PowerControlSurfaceUsbGiud);

            var FirstList = NativeMethods.EnumerateDevicesByInterface(ListGUID_DALRIVIK5PowerDistributionBoardUsb);
            var SecondList = NativeMethods.EnumerateDevicesByInterface(ListGUID_PowerControlDALRIVIK6424Usb);

            // We are only currently working with one device so we can assume a successful will return an item [0].
            if (FirstList.Length != 0 && FirstList[0]?.InterfaceGuid == ListGUID_DALRIVIK5PowerDistributionBoardUsb)
            {
                UsbPowerControlClientThread = new SurfaceUsbClient(BaseObject.CDC5PowerDistributionBoardUsbUsbThreadString, new Guid(BaseObject.CDC5PowerDistributionBoardUsbGuid), 130, 1);
                UsbPowerControlClientThread.setSurfaceDM(SurfaceDM);
                UsbPowerControlClientThread.ThreadName = ipstring + " UsbThread";
                UsbPowerControlClientThread.RunUsbComms();
            }
            else if (SecondList.Length != 0 && SecondList[0]?.InterfaceGuid == ListGUID_PowerControlDALRIVIK6424Usb)
            {
                UsbPowerControlClientThread = new SurfaceUsbClient(BaseObject.PowerControlSurfaceUsbThreadString, new Guid(BaseObject.PowerControlSurfaceUsbGiud), 130, 1);
                UsbPowerControlClientThread.setSurfaceDM(SurfaceDM);
                UsbPowerControlClientThread.ThreadName = ipstring + " UsbThread";
                UsbPowerControlClientThread.RunUsbComms();
            }
        }

        /// <summary>
        /// The power client is always tried first. The DALRIVIK6424 control client is only started
        /// on consoles that are not DALRIVIK5, so on DALRIVIK5 its static field stays null.
        /// </summary>
        public void ThreadStartFunction()

        {
            // The power client's thread is named "Power Control UsbThread" from this argument.
            StartUsbPowerControlSurfaceClient("Power Control", this);

            if (BaseObject.DALRIVIK_Consoletype != BaseObject.eDALRIVIK_ConsoleType.DALRIVIK5)
            {
                StartUsbControlSurfaceClient(BaseObject.CDC6424ControlSurfaceUsbThreadString, this);
            }
        }
        /// <summary>
        /// Each client is disposed and its field nulled, so a second call does nothing, and later
        /// writes through CallUsbWriteFunction are dropped by its null checks.
        /// </summary>
        public static void DisposeThread()
        {
            if (UsbPowerControlClientThread != null)
            {
                UsbPowerControlClientThread.Dispose();
                UsbPowerControlClientThread = null;
            }
            if (UsbDALRIVIK6424ControlClientThread != null)
            {
                UsbDALRIVIK6424ControlClientThread.Dispose();
                UsbDALRIVIK6424ControlClientThread = null;
            }
        }
        /// <summary>
        /// The two device ids are checked separately; when the matching client or its SurfaceUsbTD
        /// is null, the data is dropped with no error.
        /// </summary>
        public override void CallUsbWriteFunction(int device, byte[] data)
        {

            if (device == (int)BaseObject.HardwareInterfaceObjects.CentrePowDistUsb)
            {
                if (UsbPowerControlClientThread?.SurfaceUsbTD != null)
                {
                    UsbPowerControlClientThread.SurfaceUsbTD.WriteUsbData(data);
                }
            }


            if (device == (int)BaseObject.HardwareInterfaceObjects.CentreAudioControlUsb)
            {
                if (UsbDALRIVIK6424ControlClientThread?.SurfaceUsbTD != null)
                {
                    UsbDALRIVIK6424ControlClientThread.SurfaceUsbTD.WriteUsbData(data);
                }
            }
        }

        /// <summary>
        /// Packs the event id and data byte into a two-element ushort array, e.g. data 5 becomes
        /// [(ushort)HwID, 5]; surface 0 queues it on the power client, surface 1 on the control
        /// client, and any other number queues nothing. The chosen client and its SurfaceUsbTD must
        /// already exist when this is called.
        /// </summary>
        public void QueHardwareEventSwitch(BaseObject.HardwareEventIds HwID, byte data, int SurfaceNumber)
        {
            var data2 = new ushort[] { (ushort)HwID, (ushort)data };
            switch (SurfaceNumber)
            {
                case 0:
                    UsbPowerControlClientThread.SurfaceUsbTD.MessageQue.Enqueue(data2);
                    break;
                case 1:
                    UsbDALRIVIK6424ControlClientThread.SurfaceUsbTD.MessageQue.Enqueue(data2);
                    break;
            }
        }
        /// <summary>
        /// Showing clears the selected button, shows the window and slides Top to 0 over 0.2
        /// seconds, then builds the layer page and activates it; hiding sets Top to -5 and slides
        /// it to -3000.
        /// </summary>
        public void ShowLargeUserButtonWindow(bool Show)
        {

            if (Show)
            {
                DM.UserButtonWndSetup.clearSelectedButton();
                DM.UserButtonWndSetup.Show();
                // No From value is given, so the animation starts from the window's current Top,
                // which is -1900 after InitialiseExtraSurfaceObjects.
                var anim = new DoubleAnimation(0,  // The value to animate to
                                     new Duration(TimeSpan.FromSeconds(0.2)) // The duration of the animation
                    );
                DM.UserButtonWndSetup.BeginAnimation(Window.TopProperty, anim);
                DM.UserButtonWndSetup.CreateLayerPage();
                DM.UserButtonWndSetup.Activate();
            }
            else
            {
                var anim = new DoubleAnimation(-3000,  // The value to animate to
                     new Duration(TimeSpan.FromSeconds(0.2)) // The duration of the animation
    );

                DM.UserButtonWndSetup.Top = -5.0;
                DM.UserButtonWndSetup.BeginAnimation(Window.TopProperty, anim);
            }
        }

        /// <summary>
        /// Appends one character to the stored text and writes it back, e.g. "12" plus '3' gives
        /// "123"; if the stored value is null, C# concatenation treats it as empty, so the result
        /// is just "3".
        /// </summary>
        public void NumberPadUpdate(char inputChar)
        {
            var inputString = GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString);
            inputString += inputChar.ToString();
            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString, inputString, true);
        }

        /// <summary>
        /// Create the number pad display window. This window is displayed on the centre LCD when the numberpad is activated by the operator   
        /// </summary>
        private void CreateNumberPadDisplay()
        {
            this.Dispatcher.Invoke(() =>
            {
                // The display is built inside Invoke on the UI thread; the handler is attached
                // after Invoke returns, when _numberPadDisplay is set.
                this._numberPadDisplay = NumberPadDisplay.Factory(this.MyDeviceManager);
                this._numberPadDisplay.NumberPadString = string.Empty;
            });
            this._numberPadDisplay.NumberPadAction += this.numberPadDisplay_NumberPadAction;

        }

        /// <summary>
        /// Number pad string update function from engine.
        /// Sets the data in the number pad display window
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The sv event.
        /// </param>
        private void CmdNumberPadStringUpdate(object sender, SvEventArgs e)
        {
            // Null or empty values are ignored, so clearing the state variable does not reach the
            // display through here; the Clear and Enter paths clear the display themselves.
            if (e != null)
            {
                string value = ((StateVarsString)GetSV(e.SvId)).Data;
                if (!string.IsNullOrEmpty(value))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // When the cue list is on the centre screen, the active show cue window is
                        // displayed first, then the typed text is shown.
                        if (DM.CentreScreenStatus.CueListDisplay)
                        {
                            DM.DisplayActiveShowCueWindow();
                        }
                        this._numberPadDisplay.NumberPadString = value;
                    });

                }
            }
        }

        /// <summary>
        /// NumberPad action. Action contains information about what action has been selected by the user (i.e. 'Clear', 'Enter' etc.) and any data associated with that action
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// number pad event arguments
        /// </param>
        private void numberPadDisplay_NumberPadAction(object sender, NumberPadEventArgs e)
        {
            // Clear and Enter each reset both the display text and the NumberPadString state
            // variable, so the next typed character starts a new entry; any other command does
            // nothing here.
            switch (e.Command)
            {
                case NumberPadDisplay.PadAction.Clear:
                    this.Dispatcher.Invoke(() =>
                    {
                        this._numberPadDisplay.NumberPadString = string.Empty;
                    });
                    this.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString, string.Empty, true);
                    break;
                case NumberPadDisplay.PadAction.Enter:
                    this.Dispatcher.Invoke(() =>
                    {
                        // The display text is read before it is cleared in the same lambda, so the
                        // cue lookup receives what was typed, e.g. "12"; reversing these two lines
                        // would pass an empty string.
                        this.CueController.ShowModel.SelectNextCueByNumber(this._numberPadDisplay.NumberPadString);
                        this._numberPadDisplay.NumberPadString = string.Empty;
                    });
                    this.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString, string.Empty, true);

                    break;
            }
        }
        /// <summary>
        /// The GPIO block is created and given its parent before AttachSv, because AttachSv binds
        /// this object to the NUMBER_PAD_GPIOTRANSFERCOMMAND id that the preceding assignment links
        /// from ARC_WINDOW.
        /// </summary>
        private void ExtraAssignments(AssignmentSet setAsg)
        {
            this.GPIOtransferCommandSV = new StateVarsBlock(new byte[4], false, false);
            this.GPIOtransferCommandSV.Parent = this.Parent;

            AddAssign(setAsg, StateVariableIDs.AudioDeviceIDs.ARC_WINDOW, StateVariableIDs.CentreSurfaceDeviceIDs.NUMBER_PAD_GPIOTRANSFERCOMMAND);
            AttachSv(StateVariableIDs.CentreSurfaceDeviceIDs.NUMBER_PAD_GPIOTRANSFERCOMMAND, this.GPIOtransferCommandSV, null);
            AddAssign(setAsg, StateVariableIDs.AudioDeviceIDs.CueController, StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString);

 
        }

        /// <summary>
        /// Maps four centre-surface state-variable ids to their handlers; indexer assignment
        /// replaces any handler already stored for the same id.
        /// </summary>
        private void InitMeters()
        {
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MeterData] = new EventHandler<SvEventArgs>(this.MeterData_Function);
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MeterModes] = new EventHandler<SvEventArgs>(this.MeterModes_Function);
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.Rack1Present] = new EventHandler<SvEventArgs>(this.Rack1Present_Function);
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.Rack2Present] = new EventHandler<SvEventArgs>(this.Rack2Present_Function);
        }

        /// <summary>
        /// Returns the current console mode.
        /// </summary>
        public byte ConsoleMode
        {
            get
            {
                // Read straight from the state variable on each access; nothing is cached.
                return this.ConsoleModeSv.Data;
            }
        }

        /// <summary>
        /// Returns the current console type.
        /// </summary>
        public byte ConsoleType
        {
            get
            {
                return this.ConsoleTypeSv.Data;
            }
        }

        /// <summary>
        /// The current Headamp Console mode is being returned.
        /// </summary>
        public byte HeadAmpConsoleMode
        {
            get
            {
                return this.HeadAmpConsoleModeSv.Data;
            }
        }

        /// <summary>
        /// Sets and returns the state of the mic tracking.
        /// </summary>
        public byte MicTracking
        {
            get
            {
                return this.MicTrackingSv.Data;
            }

            // Data is set before NotifySubscriber so subscribers see the new value; there is no
            // equality check, so assigning the current value still notifies.
            set
            {
                this.MicTrackingSv.Data = value;
                this.MicTrackingSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Gets and returns the currently selected Mic Auto Null value.
        /// </summary>
        public ushort MicAutoNull
        {
            get
            {
                return this.MicAutoNullSv.Data;
            }

            // Same order as MicTracking: store the value, then notify, even when it has not
            // changed.
            set
            {
                this.MicAutoNullSv.Data = value;
                this.MicAutoNullSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Gets or sets the MonitorController
        /// </summary>
        public MonitorObj MonitorControllerProperty
        {
            get
            {
                return this.monitorController;
            }

            set
            {
            }
        }

        /// <summary>
        /// GetConsoleSize runs first so MaxMixChannels and MaxInputChannels reflect this console
        /// before they are read. With any mix channels the bus offset is 0, otherwise it is
        /// OutputChannelsOffset.
        /// </summary>
        private void InitAudioArrays()
        {
            BaseObject.GetConsoleSize();

            if (BaseObject.MaxMixChannels != 0)
            {
                BaseObject.GlobalBusOffset = 0;
            }
            else BaseObject.GlobalBusOffset = BaseObject.OutputChannelsOffset;

            // Fixed size, independent of the console size read above.
            var waSize = 64;

            MeterUsbOutputBuffer = new byte[waSize];

            channels = new StateVarsString[BaseObject.MaxInputChannels];
        }
    }
}
