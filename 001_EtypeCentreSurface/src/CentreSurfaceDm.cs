/*
 * Connects the centre surface to its USB boards, creates the AES and user-button objects, and
 * handles number pad input, meter handlers and audio array sizing. ThreadStartFunction starts the
 * power-board client first. On every console type but the 16x2 surface it then starts the CDC6424
 * control client. Both clients sit in static fields, so CallUsbWriteFunction,
 * QueHardwareEventSwitch and DisposeThread reach them without an instance. Number pad text is kept
 * in the NumberPadString state variable: CmdNumberPadStringUpdate copies it to the
 * NumberPadDisplay, and pad actions clear it or select a cue. CreateExtraSurfaceObjects must run
 * before InitialiseExtraSurfaceObjects, which uses the objects it creates.
 */
namespace Etype_CentreSurface
{
	using Galritra;
	using Galritra.Objects;
	using Galritra.Objects.StateVariablesIds;
    using LorroFen;
    using Etype_CentreSurface.EventArgs;
	using EcoIndependentWindows;
	using Microsoft.Practices.EnterpriseLibrary.Logging;
	using SharedUserControls;
	using System;
	using System.Collections.Concurrent;
	using System.ComponentModel;
	using System.IO;
	using System.IO.Ports;
    using System.Runtime.InteropServices;
	using System.Text;
	using System.Threading;
	using System.Timers;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;

    using NAudio.Utils;

	public partial class CentreSurfaceDm : Galritra.SurfaceDevice
	{
		#region STR_ Constants

		/// <summary>
		/// STR_AESCtrl and STR_UserButtonSetup are the Name values given to the objects created in
		/// CreateExtraSurfaceObjects.
		/// </summary>
		private const string STR_AESCtrl = "AESCtrl";
		private const string STR_UserButtonSetup = "UserButtonSetup";
		private const string STR_AllFiles = "*.*";
		private const string STR_Askerisk = "*";
		private const string STR_AssignVCA = "AssignVCA";
		private const string STR_AudioRackInitialising = "Virtual Audio initialising";
		private const string STR_AutomationAssignments = "Automation Assignments";
		private const string STR_AutomationCtrl = "AutomationCtrl";
		private const string STR_BusA_LMode = "BusA_LMode";
		private const string STR_BusA_RMode = "BusA_RMode";
		private const string STR_BusA_Stereo = "BusA_Stereo";
		private const string STR_BusAssignments = "Bus Assignments";
		private const string STR_BusB_LMode = "BusB_LMode";
		private const string STR_BusB_RMode = "BusB_RMode";
		private const string STR_BusB_Stereo = "BusB_Stereo";
		private const string STR_BusC_LMode = "BusC_LMode";
		private const string STR_BusC_RMode = "BusC_RMode";
		private const string STR_BusC_Stereo = "BusC_Stereo";
		private const string STR_BusesSetup = "BusesSetup";
		private const string STR_TalkBackSetup = "TalkBackSetup";
		private const string STR_SoloSafeSetup = "SoloSafeSetup";
		private const string STR_CannotImportShowFile = "Cannot Import Show File!";
		private const string STR_CentreSurface = "CentreSurface";
		private const string STR_ChannelsSetup = "ChannelsSetup";
		private const string STR_ChannelsSelector = "ChannelsSelector";
		private const string STR_UserLayerSetup = "UserLayerSetup";
		private const string STR_Comma = ",";
		private const string STR_CouldNotCreateProject = "Could not create project!";
		private const string STR_CreateProject = "Create Project";
		private const string STR_CueCtrl = "CueCtrl";
		private const string STR_DeleteProject = "Delete Project";
		private const string STR_DELETING = "D e l e t i n g . . .";
		private const string STR_Copying = "C o p y i n g . . .";
		private const string STR_ExportingProject = "E x p o r t i n g   P r o j e c t . . .";
		private const string STR_ExportingShow = "E x p o r t i n g   S h o w . . .";
		/// <summary>
		/// Composite format string that joins two values and adds a trailing slash, e.g. "A" and
		/// "B" give "AB/".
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

		#endregion

		#region Constants

		private const int AUTO_SAVE_INTERVAL_SECONDS = 60;
		private const int INT_DefaultBrightness = 50;
		private const int INT_defaultgain = 50;
		private const string STR_Drums = "Drums";
		private const int INT_MaxMetersBrightness = 679;
		private const int INT_MaxSurfaceBrightness = 679;
		private const int INT_MuteSetupLeftMargin = 40;
		private const int INT_NotSubscribed = 65535;
		private const int INT_RawMeterBlockDefault = 129;
		private const int INT_VCASetupLeftMargin = 40;

        #endregion
		private Galritra.Objects.AESobj aesController;
		/// <summary>
		/// Static so the static start and dispose methods can set it and clear it. It is null until
		/// a power board interface is found, and DisposeThread sets it back to null.
		/// </summary>
		public static Galritra.SurfaceUsbClient UsbPowerControlClientThread;
		/// <summary>
		/// Set only when the console is not the 16x2 surface, so on that surface it stays null.
		/// </summary>
		public static Galritra.SurfaceUsbClient UsbCDC6424ControlClientThread;
		/// <summary>
		/// Four-byte block created in ExtraAssignments and attached to the GPIOtransferCommand id.
		/// </summary>
		internal StateVarsBlock GPIOtransferCommandSV;
		public EcoIndependentWindows.UserButtonObjW UserButtonSetup;
		public EcoIndependentWindows.UserDefinedButtonWnd UserButtonWndSetup;
		public PowerControlObj PowerControl;
		/// <summary>
		/// Allocated as 64 bytes in InitAudioArrays and null before that.
		/// </summary>
		private static byte[] MeterUsbOutputBuffer;
        private readonly SvMapCentre svMap;
        private readonly StringBuilder xPath;
		private static CentreSurfaceDm instance;
        private EcoIndependentWindows.AssignVCAObjIW AssignVCA;
		public EcoIndependentWindows.TalkBackSetupObjIW TalkBackSetup;

		// Bus Windows
		public BusesSetupObjIW BusesSetup;

		public ChannelsSetupObjIW ChannelsSetup;
		public UserLayerObjWcs UserLayerSetup;
		public SoloSafeObjW SoloSafeSetup;

		public ChannelSelectorObjW ChannelSelector;

		/// <summary>
		/// Sized to MaxInputChannels in InitAudioArrays. Only the array is created there and its
		/// elements start as null.
		/// </summary>
		private static Galritra.Objects.StateVarsString[] channels;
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
        private Cursor savedCursor;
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
		public MenuExtensionCDC5 MenuEx;
		public dynamic notifactionBar;
        public TalkBackSetupWnd TalkBackSetupWnd;
        public BusesSetupWndIW busesSetupWnd;

        public ChannelsSetupWndIW channelsSetupWnd;
        public UserDefinedLayerWindow UserLayerWndSetup;
        public SoloSafeSetupWnd SoloSafeSetupWnd;

        public ChannelsSelectorWnd ChannelSelectorWnd;

	    private TestServer SurfaceTestServer;
	    private MidiRxObj MidiReceiver;
	    private MidiTxObj MidiTransmitter;
        bool _autoDataReady;
	    private DateTime timeOfRecall;

        /// <summary>
        /// Null until CreateExtraSurfaceObjects has run.
        /// </summary>
        public AESobj AesController
		{
			get { return aesController; }
		}

		/// <summary>
		/// Creates the CDC6424 client for the interface GUID held in BaseObject and binds it to the
		/// given device manager. It names the client's thread with ipstring plus " UsbThread", then
		/// starts its communication.
		/// </summary>
		static void StartUsbControlSurfaceClient(String ipstring, Galritra.SurfaceDevice SurfaceDM)
		{
			UsbCDC6424ControlClientThread = new Galritra.SurfaceUsbClient(Galritra.Objects.BaseObject.CDC6424ControlSurfaceUsbThreadString, new Guid(Galritra.Objects.BaseObject.CDC6424ControlSurfaceUsbGuid), 130, 1);

			UsbCDC6424ControlClientThread.setSurfaceDM(SurfaceDM);

			UsbCDC6424ControlClientThread.ThreadName = ipstring + " UsbThread";

			UsbCDC6424ControlClientThread.RunUsbComms();
		}

        private void CreateExtraSurfaceObjects()
        {
		    // AddObject returns the object it registers, and the result is cast back to AESobj.
		    // CurrentHandle++ gives each new object the next handle, so the order of creation
		    // fixes the handle values.
		    aesController = (AESobj)AddObject(new Galritra.Objects.AESobj(this)
		                                       {
		                                           Handle = CurrentHandle++,
		                                           Name   = STR_AESCtrl
		                                       });

            // The user-button object exists only on the 16x2 surface. On other consoles
            // UserButtonSetup stays null and InitialiseExtraSurfaceObjects skips the matching
            // window.
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_SURFACE_16x2)
            {
                UserButtonSetup = (UserButtonObjW)AddObject(new EcoIndependentWindows.UserButtonObjW(this)
                                                            {
                                                                Handle = CurrentHandle++,
                                                                Name = STR_UserButtonSetup
                                                            });
            }

        }

		private void createExtraWindows()
		{

        }

		private void CreateWindowAssignments()
		{

		}

        private void InitialiseExtraSurfaceObjects()
        {
            // Relies on aesController from CreateExtraSurfaceObjects; if that has not run, this
            // call throws NullReferenceException.
            aesController.AudioRackRunnin();

		    if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_SURFACE_16x2)
            {
				// The WPF window has to be created on the dispatcher thread. Invoke blocks until
				// the window exists, so the mapping calls after it can run. A Top of -1900 places
				// the window past the top edge until ShowLargeUserButtonWindow slides it in.
				Dispatcher.Invoke(new Action((() => {
					UserButtonWndSetup = new EcoIndependentWindows.UserDefinedButtonWnd(this, UserButtonSetup);

					UserButtonWndSetup.Left = 0;
					UserButtonWndSetup.Topmost = true;
					UserButtonWndSetup.Top = -1900;
				})));
				UserButtonSetup.MapSVIdsToWndObjMap(MyDeviceManager.UserButtonWndSetup);
				UserButtonSetup.CreateButtonWndAssignments(MyDeviceManager.UserButtonSetup.Name);
			}
		}

		/// <summary>
		/// Probes two USB interface GUIDs, the power distribution board first and then the power
		/// control board. The first enumeration that returns a device with a matching interface
		/// GUID gets the client. If neither matches, no client is created and
		/// UsbPowerControlClientThread keeps its current value.
		/// </summary>
		private static void StartUsbPowerControlSurfaceClient(String ipstring, Galritra.SurfaceDevice SurfaceDM)
		{
		    var guid = new Guid(BaseObject.CDC5PowerDistributionBoardUsbGuid);
		    var guid1 = new Guid(BaseObject.PowerControlSurfaceUsbGiud);

            var powerDist = winusbdotnet.NativeMethods.EnumerateDevicesByInterface(guid);
		    var powerComm = winusbdotnet.NativeMethods.EnumerateDevicesByInterface(guid1);

		    // The ?. operator makes a null first entry fail the check and fall through to the next
		    // branch instead of throwing.
		    if (powerDist.Length != 0 && powerDist[0]?.InterfaceGuid == guid)
		    {
                UsbPowerControlClientThread = new Galritra.SurfaceUsbClient(Galritra.Objects.BaseObject.CDC5PowerDistributionBoardUsbUsbThreadString, new Guid(BaseObject.CDC5PowerDistributionBoardUsbGuid), 130, 1);

                UsbPowerControlClientThread.setSurfaceDM(SurfaceDM);

                UsbPowerControlClientThread.ThreadName = ipstring + " UsbThread";


                UsbPowerControlClientThread.RunUsbComms();
            }
		    else if (powerComm.Length != 0 &&  powerComm[0]?.InterfaceGuid == guid1)
		    {
                UsbPowerControlClientThread = new Galritra.SurfaceUsbClient(Galritra.Objects.BaseObject.PowerControlSurfaceUsbThreadString, new Guid(BaseObject.PowerControlSurfaceUsbGiud), 130, 1);

                UsbPowerControlClientThread.setSurfaceDM(SurfaceDM);

                UsbPowerControlClientThread.ThreadName = ipstring + " UsbThread";


                UsbPowerControlClientThread.RunUsbComms();
            }

        }

		/// <summary>
		/// The CDC6424 client is given its own thread string as ipstring, so its thread name is
		/// that string plus " UsbThread".
		/// </summary>
		public void ThreadStartFunction()
		{

			StartUsbPowerControlSurfaceClient("Power Control", this);
            if (Galritra.Objects.BaseObject.CDC_Consoletype != Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_SURFACE_16x2)
            {
                StartUsbControlSurfaceClient(Galritra.Objects.BaseObject.CDC6424ControlSurfaceUsbThreadString, this);
            }


        }

		/// <summary>
		/// Disposes each client that exists and then nulls its field, so calling this twice, or
		/// before start-up, does nothing.
		/// </summary>
		public static void DisposeThread()
		{
			if (CentreSurfaceDm.UsbPowerControlClientThread != null)
			{
				CentreSurfaceDm.UsbPowerControlClientThread.Dispose();
				CentreSurfaceDm.UsbPowerControlClientThread = null;
			}

            if (CentreSurfaceDm.UsbCDC6424ControlClientThread != null)
            {
                CentreSurfaceDm.UsbCDC6424ControlClientThread.Dispose();
                CentreSurfaceDm.UsbCDC6424ControlClientThread = null;
            }

        }

        /// <summary>
        /// Device 1 routes to the power client and device 0 to the CDC6424 client. Other device
        /// numbers, a missing client, or a client without a SurfaceUsbTD drop the data with no
        /// error.
        /// </summary>
        public override void CallUsbWriteFunction(int device, byte[] data)
        {

            if (device == 1)
            {
                if (UsbPowerControlClientThread?.SurfaceUsbTD != null)
                {
                    UsbPowerControlClientThread.SurfaceUsbTD.WriteUsbData(data);
                }
            }

            if (device == 0)
            {
                if (UsbCDC6424ControlClientThread?.SurfaceUsbTD != null)
                {
                    UsbCDC6424ControlClientThread.SurfaceUsbTD.WriteUsbData(data);
                }
            }
        }

        /// <summary>
        /// Packs the hardware event id and the data byte into a two-element ushort array, e.g. id 5
        /// with data 3 gives {5, 3}. Surface 0 queues to the power client and surface 1 to the
        /// CDC6424 client, the reverse of the device numbers in CallUsbWriteFunction. Here there is
        /// no null check, so a missing client throws NullReferenceException. Other surface numbers
        /// drop the event.
        /// </summary>
        public void QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds HwID, byte data, int SurfaceNumber)
        {
            var events = new[] { (ushort)HwID, data };

            switch (SurfaceNumber)
            { 
                case 0:
                    UsbPowerControlClientThread.SurfaceUsbTD.MessageQue.Enqueue(events);
                    break;
                case 1:
                    UsbCDC6424ControlClientThread.SurfaceUsbTD.MessageQue.Enqueue(events);
                    break;
            }
            

        }

        /// <summary>
        /// When showing, the selection is cleared and the window is made visible before it animates
        /// from its current Top to 0 over 0.2 s; the layer page is then built and the window
        /// activated. When hiding, Top is first set to -5 and then animated to -3000, off the top
        /// edge, and the window is not closed.
        /// </summary>
        public void ShowLargeUserButtonWindow(bool Show)
        {
            if(Show)
            {
                DM.UserButtonWndSetup.clearSelectedButton();
                DM.UserButtonWndSetup.Show();
                var anim = new DoubleAnimation(0, (Duration)TimeSpan.FromSeconds(0.2)); //animate Window ontop
                DM.UserButtonWndSetup.BeginAnimation(System.Windows.Window.TopProperty, anim);
                DM.UserButtonWndSetup.CreateLayerPage();
                DM.UserButtonWndSetup.Activate();
            }
            else
            {
                DoubleAnimation anim = new DoubleAnimation(-3000, (Duration)TimeSpan.FromSeconds(0.2)); //animate Window ontop
                DM.UserButtonWndSetup.Top = -5;
                DM.UserButtonWndSetup.BeginAnimation(System.Windows.Window.TopProperty, anim);
            }
        }

        /// <summary>
        /// Appends a character to the number pad string.
        /// </summary>
        /// <param name="inputChar">The input character.</param>
        public void NumberPadUpdate(char inputChar)
        {
            // Reads the current string, appends the character and writes the result back with
            // notification, e.g. "12" plus '3' becomes "123".
            var value = GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString);
            value += inputChar;
            
            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString, value, true);
        }

        public NumberPadDisplay _numberPadDisplay;

        private void CreateNumberPadDisplay()
        {

			// Invoke waits for the dispatcher, so _numberPadDisplay is set before the handler is
			// attached on the next statement.
			Dispatcher.Invoke(new Action((() =>
			                              {
				                              _numberPadDisplay = NumberPadDisplay.Factory(MyDeviceManager);
				                              _numberPadDisplay.NumberPadString = string.Empty;
			                              })));
			_numberPadDisplay.NumberPadAction += numberPadDisplay_NumberPadAction;
        }

        /// <summary>
        /// Ignores null arguments and empty strings, so a cleared value never reaches the display
        /// through this path. That is why numberPadDisplay_NumberPadAction clears the display
        /// itself.
        /// </summary>
        private void CmdNumberPadStringUpdate(object sender, SvEventArgs e)
        {
            if (e != null)
            {
                var value = ((StateVarsString)GetSV(e.SvId)).Data;

                if (!String.IsNullOrEmpty(value))
                {
                    Dispatcher.Invoke(new Action((() =>
                    {
                        // While the cue list is showing, the active show cue window is brought up
                        // before the new number is displayed.
                        if(DM.CentreScreenStatus.CueListDisplay)
                            DM.DisplayActiveShowCueWindow();


                        _numberPadDisplay.NumberPadString = value;

                    })));
                }
            }
        }

        /// <summary>
        /// Clear empties both the display and the state variable. Enter first passes the typed
        /// string to SelectNextCueByNumber and then empties both. The display changes on the
        /// dispatcher thread; the state variable is written after Invoke returns. Any other command
        /// is ignored.
        /// </summary>
        private void numberPadDisplay_NumberPadAction(object sender, NumberPadEventArgs e)
        {
            switch (e.Command)
            {
                case NumberPadDisplay.PadAction.Clear:
					// The display is emptied directly because the empty value written to
					// NumberPadString below is skipped by CmdNumberPadStringUpdate.
					Dispatcher.Invoke(new Action((() =>
					{
						_numberPadDisplay.NumberPadString = string.Empty;
					})));
					SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString, string.Empty, true);
                    break;
                case NumberPadDisplay.PadAction.Enter:
					Dispatcher.Invoke(new Action((() =>
					{
						// The string is read before it is cleared, so the cue number that was
						// typed is the one selected.
						CueController.ShowModel.SelectNextCueByNumber(_numberPadDisplay.NumberPadString);
						_numberPadDisplay.NumberPadString = string.Empty;
					})));
					SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString, string.Empty, true);
                    break;
            }
        }

        /// <summary>
        /// Creates the GPIO command block and pairs the rack's GPIO command id with the surface's
        /// transfer id. The block is attached only after the assignment is added.
        /// </summary>
        private void ExtraAssignments(Galritra.Objects.AssignmentSet setAsg)
        {
            GPIOtransferCommandSV = new StateVarsBlock(new byte[4], false, false) { Parent = Parent };
            AddAssign(setAsg, StateVariableIDs.AudioDeviceIDs.GPIO_CommandFromSurface, StateVariableIDs.CentreSurfaceDeviceIDs.GPIOtransferCommand);
            AttachSv(StateVariableIDs.CentreSurfaceDeviceIDs.GPIOtransferCommand, GPIOtransferCommandSV, null);

            // Number Pad support
            AddAssign(setAsg, StateVariableIDs.AudioDeviceIDs.ConsoleNumberPadCmdFromRacks, StateVariableIDs.CentreSurfaceDeviceIDs.NumberPadString);
        }

        #region Meters

        /// <summary>
        /// Registers handlers in svFunctionMap keyed by state variable id, which gives the meter
        /// data, meter modes and both rack-present ids one handler each.
        /// </summary>
        private void InitMeters()
		{

            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MeterData] = MeterData_Function;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.MeterModes] = MeterModes_Function;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.Rack1Present] = Rack1Present_Function;
			svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.Rack2Present] = Rack2Present_Function;
		}

		/// <summary>
		/// These read-only properties return the current Data of their backing state variables and
		/// notify nobody.
		/// </summary>
		public byte ConsoleMode => ConsoleModeSv.Data;

		public byte ConsoleType => ConsoleTypeSv.Data;

		public byte HeadAmpConsoleMode => HeadAmpConsoleModeSv.Data;

		/// <summary>
		/// The setter writes Data first and then calls NotifySubscriber, so subscribers see the new
		/// value. The getter only reads it.
		/// </summary>
		public byte MicTracking
		{
			get
			{
				return MicTrackingSv.Data;
			}
			set
			{
				MicTrackingSv.Data = value;
				MicTrackingSv.NotifySubscriber();
			}
		}

		public ushort MicAutoNull
		{
			get
			{
				return MicAutoNullSv.Data;
			}
			set
			{
				MicAutoNullSv.Data = value;
				MicAutoNullSv.NotifySubscriber();
			}
		}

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

		#endregion Meters

        #region Audio Objects Initialisation

        /// <summary>
        /// GetConsoleSize is called first because the channel counts read below are taken after it
        /// runs.
        /// </summary>
        private void InitAudioArrays()
        {

            BaseObject.GetConsoleSize();

            // A non-zero MaxMixChannels gives a global bus offset of 0. When it is zero, the
            // offset takes OutputChannelsOffset, e.g. an OutputChannelsOffset of 48 gives a
            // GlobalBusOffset of 48.
            if (BaseObject.MaxMixChannels != 0)
            {
                Galritra.Objects.BaseObject.GlobalBusOffset = 0;
            }
            else
            {
                //CDC5 mix counts are not the real world value
                //we need to count all outputs to get a correct global bus offset
                Galritra.Objects.BaseObject.GlobalBusOffset = BaseObject.OutputChannelsOffset;
            }

			MeterUsbOutputBuffer = new byte[64];
			
            channels = new Galritra.Objects.StateVarsString[Galritra.Objects.BaseObject.MaxInputChannels];
        }

        #endregion

    }
}
