/*
 * Declares the state variables of the centre control surface device and the private constructor
 * that brings the device up. The state variables cover console modes, user options, mute, VCA and
 * DG group pages, cue remote calls, surface roles and meters, and are switches, strings or byte
 * blocks. The constructor runs in this order: cache the shared touch-screen status, publish itself
 * through instance, and push the input channel count into the cue classes. It then sets the lock
 * flags, builds svMap, runs the Init steps and gives every SvMap entry this device as Parent.
 * Last, it clears two lock files, subscribes to USB key events and creates the MIDI receiver and
 * transmitter. All fields are public and mutable, and other parts of this partial class read and
 * write them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Galritra;
using Galritra.Classes;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds.StateVariableIDs;
using LorroFen;
using LorroFen.CueClasses;
using LorroFen.DataAccess;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Windows.Markup;
#pragma warning disable CA1303

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// Public, mutable switches with no initial argument; later groups are constructed with an
        /// explicit starting value where one is needed.
        /// </summary>
        public StateVarsSwitch ProcessWavesSv = new StateVarsSwitch();

        public StateVarsSwitch LeftSurfaceRunningSv = new StateVarsSwitch();
        #region Console Mode Selectors

        /// <summary>
        /// Console-level selectors. ConsoleTypeSv is the one given a value during construction,
        /// from BaseObject.CurrentConsoleTypes.
        /// </summary>
        public StateVarsSwitch ConsoleRestartSv = new StateVarsSwitch();

        public StateVarsSwitch ConsoleModeSv = new StateVarsSwitch();

        public StateVarsSwitch ConsoleTypeSv = new StateVarsSwitch();

        public StateVarsSwitch HeadAmpConsoleModeSv = new StateVarsSwitch();

        public StateVarsSwitch MicTrackingSv = new StateVarsSwitch();

        /// <summary>
        /// The only StateVarsSwitch16 here; every other switch in this class is a plain
        /// StateVarsSwitch.
        /// </summary>
        public StateVarsSwitch16 MicAutoNullSv = new StateVarsSwitch16();

        /// <summary>
        /// Created with the field initializers, so a default DispatcherTimer binds to the
        /// dispatcher of the constructing thread and raises Tick there. The constructor sets its
        /// interval and handler but does not start it.
        /// </summary>
        public DispatcherTimer RecallSafeTimer = new DispatcherTimer();

        #endregion
        /// <summary>
        /// User option switches, one per option, all built with the parameterless constructor.
        /// </summary>
        public StateVarsSwitch UpdateProjectSettingsSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_AutoMuteVCASv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_AutoOnVCASv = new StateVarsSwitch();

        /// <summary>
        /// Recall-safe options. Each category (VCA fader, VCA mute, IO patching in and out,
        /// outputs, channel modes, bus modes, head amp, brightness) has its own switch, so each can
        /// be set on its own.
        /// </summary>
        public StateVarsSwitch UserOption_RecallSafeFaderVCASv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_RecallSafeMuteVCASv = new StateVarsSwitch();


        public StateVarsSwitch UserOption_RecallSafeIO_PatchingInSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_RecallSafeIO_PatchingOutSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_RecallSafeOutputsSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_RecallSafeChannelModesSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_RecallSafeBusModesSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_RecallSafeHeadAmpSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_RecallSafeBrightnessSv = new StateVarsSwitch();


        public StateVarsSwitch UserOption_BusHightLightsSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_FocusHightLightsSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_BusFocus_On_and_UpSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_Global_B_InputSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_MonitorFollowSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_SurfaceLinkSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_VcaPopOut_RightOnScreenSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_AutoSaveSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_Monitor_Solo_selectSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_OSC_FreqSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_VCAColoursSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_FaderDisplaySv = new StateVarsSwitch();
        public StateVarsSwitch LayerPage_openSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_WavesLargeSv = new StateVarsSwitch();
        public StateVarsSwitch UserOption_WavesSmallSv = new StateVarsSwitch();
        /// <summary>
        /// Start/End switches come in matching pairs, one pair each for automation recall, buses,
        /// VCA recall and DG recall.
        /// </summary>
        public StateVarsSwitch Start_Of_AutoMationRecallSV = new StateVarsSwitch();
        public StateVarsSwitch End_Of_AutoMationRecallSV = new StateVarsSwitch();

        public StateVarsSwitch Start_Of_BusesSV = new StateVarsSwitch();
        public StateVarsSwitch End_Of_BusesSV = new StateVarsSwitch();
        public StateVarsSwitch Start_Of_VCA_Recall_SV = new StateVarsSwitch();
        public StateVarsSwitch End_Of_VCA_Recall_SV = new StateVarsSwitch();
        public StateVarsSwitch Start_Of_DG_Recall_SV = new StateVarsSwitch();
        public StateVarsSwitch End_Of_DG_Recall_SV = new StateVarsSwitch();



        /// <summary>
        /// Not assigned by the constructor, so it stays null until other code sets it.
        /// </summary>
        internal Galritra.Objects.TransportDeckObj MyTransportDeck;
        /// <summary>
        /// Private, so only code inside this class can create an instance. The same object is
        /// passed to the base constructor as a DeviceManager and later stored in MyDeviceManager.
        /// </summary>
        private CentreSurfaceDm(CentreSurfaceDm dm) : base((DeviceManager)dm)
        {
            // Caches the shared touch-screen status object once, so every later use reads the same
            // singleton.
            centreScreenStatus = CentreTouchScreenStatus.SingletonInstance;
            // Set before any Init call, so code those steps reach through instance already finds
            // this object, even though it is only partly built.
            instance = this;
            // Runs ahead of the timer set-up and all other Init steps. It is the only Init call
            // made before svMap is created.
            InitAudioArrays();
            // The recall-safe timer fires ten seconds after it is started, and each tick goes to
            // RecallSafeTimeoutCallBack. Tick handlers add up, so running this wiring twice on one
            // timer would call the callback twice per tick.
            this.RecallSafeTimer.Interval = TimeSpan.FromSeconds(10);
            this.RecallSafeTimer.Tick += new EventHandler(RecallSafeTimeoutCallBack);
            // CueDescriptor and CueRepository both get BaseObject.MaxInputChannels, so cue data
            // and the repository agree on the channel count. Both are set before the Init steps
            // run.
            CueDescriptor.NumberOfChannels = BaseObject.MaxInputChannels;
            // Starts with automation data not ready and the hardware boot lock engaged;
            // SurfaceLocked is cleared a few lines later.
            AutoDataReady = false;
            HardwareBootLocked = true;
            CueRepository.NoOfChannels = BaseObject.MaxInputChannels;
            // The console type is narrowed to a byte for the switch's Data. With the default
            // unchecked context, a value above 255 would wrap rather than throw.
            ConsoleTypeSv.Data = (byte)BaseObject.CurrentConsoleTypes;
            SurfaceLocked = false;

            // The state-variable map is built before MyDeviceManager is set and before the Init
            // steps. The Parent loop below depends on it being populated by then.
            svMap = SvMapCentre.Create();
            // A fresh, empty StringBuilder per construction; nothing is appended here.
            xPath = new System.Text.StringBuilder();

            // Stores the same object that was passed to the base constructor.
            this.MyDeviceManager = dm;
            // Fixed order: meter buffers, channel arrays, VCAs, mutes, locals, automation, meters,
            // then misc. InitMeterBuffers runs before InitMeters, and InitMisc runs last.
            InitMeterBuffers();
            InitializingChannelArrays();
            InitVCAs();
            InitMutes();
            InitLocals();
            InitAutomation();
            InitMeters();
            InitMisc();
            // Runs only after every Init step, so each entry in SvMap at that point gets this
            // device as Parent. An entry added to the map later would not be covered by this loop.
            foreach (KeyValuePair<CentreSurfaceDeviceIDs, StateVars> i in this.SvMap)
            {
                i.Value.Parent = this;
            }

            // The lock file paths join UserSettingsFolder.UserSettingsPath, a backslash and the
            // file name. For example, a settings path of C:\S gives C:\S\CHANNEL.LOCK.
            string filepathChn = LorroFen.UserSettingsFolder.UserSettingsPath + @"\" + "CHANNEL.LOCK";
            // Deleting during construction means a new device starts with no CHANNEL.LOCK present.
            // An IO or permission error from File.Delete would propagate out of the constructor.
            if (File.Exists(filepathChn))
            {
                File.Delete(filepathChn);
            }
            // Same treatment for BUS.LOCK: it is removed if present, so construction leaves
            // neither lock file behind.
            string filepathBus = LorroFen.UserSettingsFolder.UserSettingsPath + @"\" + "BUS.LOCK";
            if (File.Exists(filepathBus))
            {
                File.Delete(filepathBus);
            }
            // Subscribes HandleUsbKeyEvent to MainWindow.RaiseUsbKeyEvent. Each construction adds
            // one more handler.
            MainWindow.RaiseUsbKeyEvent += new EventHandler<UsbKeyEventArgs>(HandleUsbKeyEvent);



            // Both MIDI objects are created last and given this device, so they see a device whose
            // Init steps, parents and lock-file clean-up are already done.
            this.MidiReceiver = new MidiRxObj(this);
            this.MidiTransmitter = new MidiTxObj(this);
        }

        /// <summary>
        /// Eight mute setup switches, each constructed with 255. The reset, set-all and clear-all
        /// switches for mute, VCA and DG groups are built with the same value.
        /// </summary>
        public StateVarsSwitch AssignedMuteSetupSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedMuteSetupSv2 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedMuteSetupSv3 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedMuteSetupSv4 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedMuteSetupSv5 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedMuteSetupSv6 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedMuteSetupSv7 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedMuteSetupSv8 = new StateVarsSwitch(255);
        //Vca
        public StateVarsSwitch AssignedVcaSetupSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv10 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv11 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv12 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv13 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv14 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv15 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv16 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv2 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv3 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv4 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv5 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv6 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv7 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv8 = new StateVarsSwitch(255);
        public StateVarsSwitch AssignedVcaSetupSv9 = new StateVarsSwitch(255);
        /// <summary>
        /// Sixteen DG setup switches, lettered A to P, all constructed with 255 like the VCA ones.
        /// </summary>
        public StateVarsSwitch Assigned_DG_SetupSvA = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvB = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvC = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvD = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvE = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvF = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvG = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvH = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvI = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvJ = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvK = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvL = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvM = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvN = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvO = new StateVarsSwitch(255);
        public StateVarsSwitch Assigned_DG_SetupSvP = new StateVarsSwitch(255);

        public StateVarsSwitch AudioRackStatus = new StateVarsSwitch();

        /// <summary>
        /// Window-call switches. RenameChannelWndCall uses the parameterless constructor, while
        /// RenameBusWndCall and VCAWndCall start from the explicit byte values 244 and 110.
        /// </summary>
        public StateVarsSwitch RenameChannelWndCall = new StateVarsSwitch();
        public StateVarsSwitch RenameBusWndCall = new StateVarsSwitch((byte)244);
        public StateVarsSwitch WndTopDisplay = new StateVarsSwitch();
        public StateVarsSwitch FactoryResetSW = new StateVarsSwitch();
        public StateVarsSwitch SafeResetSW = new StateVarsSwitch();
        public StateVarsSwitch UserOptionResetSW = new StateVarsSwitch();
        public StateVarsSwitch VCAWndCall = new StateVarsSwitch((byte)110);
        /// <summary>
        /// Next and last cue remote calls both start at 3; the other cue switches below use the
        /// parameterless constructor.
        /// </summary>
        public StateVarsSwitch NextCueRemoteCall = new StateVarsSwitch((byte)3);
        public StateVarsSwitch LastCueRemoteCall = new StateVarsSwitch((byte)3);
        public StateVarsSwitch UpCueRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch DownCueRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch UpCueGetRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch DownCueGetRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch CurrentCueIndexGetCall = new StateVarsSwitch();
        /// <summary>
        /// The cue list remote string starts as the literal INIT, while CueRenameRemoteCall starts
        /// from a different literal.
        /// </summary>
        public StateVarsString CueListStringRemoteCall = new StateVarsString("INIT");
        public StateVarsString CueRenameRemoteCall = new StateVarsString("␀");
        public StateVarsSwitch CueDeleteRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch CueAddRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch CueUpdateRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch CueInsertRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch LoadCueRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch CueSelectionChangedCall = new StateVarsSwitch();
        public StateVarsSwitch TotalNumberOfCues = new StateVarsSwitch();
        public StateVarsSwitch IsCurrentRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch IsNextRemoteCall = new StateVarsSwitch();
        public StateVarsSwitch IsLastRemoteCall = new StateVarsSwitch();

        /// <summary>
        /// String state variable for bridge client data, given a non-empty initial literal.
        /// </summary>
        public StateVarsString BridgeClientData = new StateVarsString("␀");

        /// <summary>
        /// One switch per surface role (left, right, centre, each master and slave, remote, auto,
        /// and the two Sam roles), plus scroll locks for the left and right sides.
        /// </summary>
        public StateVarsSwitch LeftMasterSurface = new StateVarsSwitch();
        public StateVarsSwitch RightMasterSurface = new StateVarsSwitch();
        public StateVarsSwitch CentreMasterSurface = new StateVarsSwitch();
        public StateVarsSwitch LeftSlaveSurface = new StateVarsSwitch();
        public StateVarsSwitch RightSlaveSurface = new StateVarsSwitch();
        public StateVarsSwitch CentreSlaveSurface = new StateVarsSwitch();
        public StateVarsSwitch RemoteSurface = new StateVarsSwitch();
        public StateVarsSwitch AutoSurface = new StateVarsSwitch();
        public StateVarsSwitch SamMasterSurface = new StateVarsSwitch();
        public StateVarsSwitch SamSlaveSurface = new StateVarsSwitch();
        public StateVarsSwitch ScrollLockforLeftSV = new StateVarsSwitch();
        public StateVarsSwitch ScrollLockforRightSV = new StateVarsSwitch();
        /// <summary>
        /// The only switch in this group given an explicit starting value, 1.
        /// </summary>
        public StateVarsSwitch ShowCentralWindowsSV = new StateVarsSwitch(1);

        /// <summary>
        /// A plain bool, not a state variable, so it starts false and is not wrapped like the
        /// fields around it.
        /// </summary>
        public bool flipMaster;







        #region METERS

        /// <summary>
        /// Meter data starts as a one-byte block holding 80, the same one-byte start used by every
        /// mute, VCA and DG block below.
        /// </summary>
        public StateVarsBlock Meterdata = new StateVarsBlock(new Byte[] { Convert.ToByte(80) });

        /// <summary>
        /// Presence switches for two racks, both built with the parameterless constructor.
        /// </summary>
        public StateVarsSwitch Rack1PresentSv = new StateVarsSwitch();
        public StateVarsSwitch Rack2PresentSv = new StateVarsSwitch();


        #endregion METERS

        #region MuteGroupPages
        /// <summary>
        /// Each mute block gets its own new array from its initializer, so the eight blocks never
        /// share one byte buffer.
        /// </summary>
        public StateVarsBlock MuteBlockSv1 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock MuteBlockSv2 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock MuteBlockSv3 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock MuteBlockSv4 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock MuteBlockSv5 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock MuteBlockSv6 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock MuteBlockSv7 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock MuteBlockSv8 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        /// <summary>
        /// A single clear-all switch covers the mute pages, while reset and set-all come one per
        /// page, eight of each.
        /// </summary>
        public StateVarsSwitch MuteCLEAR_AllSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch MutegrpSetupMode = new StateVarsSwitch();
        public StateVarsSwitch MuteResetSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteResetSv2 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteResetSv3 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteResetSv4 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteResetSv5 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteResetSv6 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteResetSv7 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteResetSv8 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv2 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv3 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv4 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv5 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv6 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv7 = new StateVarsSwitch(255);
        public StateVarsSwitch MuteSetAllSv8 = new StateVarsSwitch(255);
        /// <summary>
        /// Mute setup names start as empty strings, one per page.
        /// </summary>
        public StateVarsString MuteSetupNameSv1 = new StateVarsString("");
        public StateVarsString MuteSetupNameSv2 = new StateVarsString("");
        public StateVarsString MuteSetupNameSv3 = new StateVarsString("");
        public StateVarsString MuteSetupNameSv4 = new StateVarsString("");
        public StateVarsString MuteSetupNameSv5 = new StateVarsString("");
        public StateVarsString MuteSetupNameSv6 = new StateVarsString("");
        public StateVarsString MuteSetupNameSv7 = new StateVarsString("");
        public StateVarsString MuteSetupNameSv8 = new StateVarsString("");
        #endregion MuteGroupPages


        /// <summary>
        /// Starts empty; nothing in this constructor adds a window.
        /// </summary>
        public List<Window> CentralWindows = new List<Window>();
        #region VCAPagesSvs
        /// <summary>
        /// Sixteen VCA blocks and sixteen DG blocks. Each starts from its own one-byte array
        /// holding 80, so none of them share a buffer.
        /// </summary>
        public StateVarsBlock VcaBlockSv1 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv10 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv11 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv12 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv13 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv14 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv15 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv16 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv2 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv3 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv4 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv5 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv6 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv7 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv8 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock VcaBlockSv9 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvA = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvB = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvC = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvD = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvE = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvF = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvG = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvH = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvI = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvJ = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvK = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvL = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvM = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvN = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvO = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        public StateVarsBlock DG_BlockSvP = new StateVarsBlock(new byte[] { Convert.ToByte(80) });

        /// <summary>
        /// One clear-all switch for VCAs, then sixteen VCA resets (1 to 16) and sixteen DG resets
        /// (A to P), each constructed with 255.
        /// </summary>
        public StateVarsSwitch VcaCLEAR_AllSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv10 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv11 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv12 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv13 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv14 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv15 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv16 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv2 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv3 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv4 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv5 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv6 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv7 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv8 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaResetSv9 = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvA = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvB = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvC = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvD = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvE = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvF = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvG = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvH = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvI = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvJ = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvK = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvL = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvM = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvN = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvO = new StateVarsSwitch(255);
        public StateVarsSwitch DG_ResetSvP = new StateVarsSwitch(255);
        /// <summary>
        /// Set-all switches, one per VCA and one per DG group. They use the same 255 start and the
        /// same string-ordered numbering as the resets.
        /// </summary>
        public StateVarsSwitch VcaSetAllSv1 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv10 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv11 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv12 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv13 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv14 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv15 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv16 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv2 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv3 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv4 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv5 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv6 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv7 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv8 = new StateVarsSwitch(255);
        public StateVarsSwitch VcaSetAllSv9 = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvA = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvB = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvC = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvD = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvE = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvF = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvG = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvH = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvI = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvJ = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvK = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvL = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvM = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvN = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvO = new StateVarsSwitch(255);
        public StateVarsSwitch DG_SetAllSvP = new StateVarsSwitch(255);
        /// <summary>
        /// VCA setup names start empty, one for each of the sixteen VCAs, followed by sixteen DG
        /// names lettered A to P.
        /// </summary>
        public StateVarsSwitch VcaSetupMode = new StateVarsSwitch();
        public StateVarsString VcaSetupNameSv1 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv10 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv11 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv12 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv13 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv14 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv15 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv16 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv2 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv3 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv4 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv5 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv6 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv7 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv8 = new StateVarsString("");
        public StateVarsString VcaSetupNameSv9 = new StateVarsString("");
        public StateVarsString DG_SetupNameSvA = new StateVarsString("");
        public StateVarsString DG_SetupNameSvB = new StateVarsString("");
        public StateVarsString DG_SetupNameSvC = new StateVarsString("");
        public StateVarsString DG_SetupNameSvD = new StateVarsString("");
        public StateVarsString DG_SetupNameSvE = new StateVarsString("");
        public StateVarsString DG_SetupNameSvF = new StateVarsString("");
        public StateVarsString DG_SetupNameSvG = new StateVarsString("");
        public StateVarsString DG_SetupNameSvH = new StateVarsString("");
        public StateVarsString DG_SetupNameSvI = new StateVarsString("");
        public StateVarsString DG_SetupNameSvJ = new StateVarsString("");
        public StateVarsString DG_SetupNameSvK = new StateVarsString("");
        public StateVarsString DG_SetupNameSvL = new StateVarsString("");
        public StateVarsString DG_SetupNameSvM = new StateVarsString("");
        public StateVarsString DG_SetupNameSvN = new StateVarsString("");
        public StateVarsString DG_SetupNameSvO = new StateVarsString("");
        public StateVarsString DG_SetupNameSvP = new StateVarsString("");
        /// <summary>
        /// Delay-group clear-all starts at 255 like the other clear-all switches; its setup-mode
        /// switch uses the parameterless constructor.
        /// </summary>
        public StateVarsSwitch DelayGroupCLEAR_ALL = new StateVarsSwitch(255);
        public StateVarsSwitch DelayGroupSetupMode = new StateVarsSwitch();

        #endregion VCAPagesSvs

        /// <summary>
        /// Automation preview and default modes both start at BaseObject.Switch_OFF instead of a
        /// literal, so they follow whatever value BaseObject defines.
        /// </summary>
        public StateVarsSwitch AutoMationPreviewModeSv = new StateVarsSwitch(Galritra.Objects.BaseObject.Switch_OFF);
        public StateVarsSwitch AutoMationDefaultModeSv = new StateVarsSwitch(Galritra.Objects.BaseObject.Switch_OFF);
    } //end class CentreSurfaceDm
}
