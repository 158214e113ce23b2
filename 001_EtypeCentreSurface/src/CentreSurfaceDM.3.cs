using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using MelriRa.Utils;
using Etype_CentreSurface.EventArgs;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedUserControls;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        XmlByteSplitter _XmlByteSplitter;

        #region Class Variables

        private StateVarsSwitch ProcessWavesSv = new StateVarsSwitch();

        private StateVarsSwitch LeftSurfaceRunningSv = new StateVarsSwitch();
        private StateVarsSwitch ConsoleRestartSv = new StateVarsSwitch();
        private StateVarsSwitch ConsoleModeSv = new StateVarsSwitch();
        private StateVarsSwitch ConsoleTypeSv = new StateVarsSwitch();
        private StateVarsSwitch HeadAmpConsoleModeSv = new StateVarsSwitch();
        private StateVarsSwitch MicTrackingSv = new StateVarsSwitch();
        private StateVarsSwitch16 MicAutoNullSv = new StateVarsSwitch16();

        public StateVarsSwitch LayerPage_openSv = new StateVarsSwitch();
        /// <summary>
        /// Readonly, so it can only be created in the constructor and cannot be swapped later.
        /// </summary>
        private readonly DispatcherTimer RecallSafeTimer = new DispatcherTimer();

        private readonly StateVarsSwitch UpdateProjectSettingsSv,
            UserOption_AutoMuteVCASv,
            UserOption_AutoOnVCASv,
            UserOption_RecallSafeFaderVCASv,
            UserOption_RecallSafeMuteVCASv,
            UserOption_RecallSafeIO_PatchingInSv,
            UserOption_RecallSafeIO_PatchingOutSv,
            UserOption_RecallSafeOutputsSv,
            UserOption_RecallSafeChannelModesSv,
            UserOption_RecallSafeBusModesSv,
            UserOption_RecallSafeHeadAmpSv,
            UserOption_RecallSafeBrightnessSv,
            UserOption_BusHightLightsSv,
            UserOption_FocusHightLightsSv,
            UserOption_BusFocus_On_and_UpSv,
            UserOption_Global_B_InputSv,
            UserOption_MonitorFollowSv,
            UserOption_SurfaceLinkSv,
            UserOption_VcaPopOut_RightOnScreenSv,
            UserOption_AutoSaveSv,
            UserOption_Monitor_Solo_selectSv,
            UserOption_OSC_FreqSv,
            UserOption_VCAColoursSv,
            UserOption_FaderDisplaySv;

        /// <summary>
        /// The start and end switches come in pairs, one pair each for automation, buses, VCA and
        /// delay-group recall.
        /// </summary>
        private readonly StateVarsSwitch Start_Of_AutoMationRecallSV = new StateVarsSwitch();
        private readonly StateVarsSwitch End_Of_AutoMationRecallSV = new StateVarsSwitch();

        private readonly StateVarsSwitch Start_Of_BusesSV = new StateVarsSwitch();
        private readonly StateVarsSwitch End_Of_BusesSV = new StateVarsSwitch();

        private readonly StateVarsSwitch Start_Of_VCA_Recall_SV = new StateVarsSwitch();
        private readonly StateVarsSwitch End_Of_VCA_Recall_SV = new StateVarsSwitch();

        private readonly StateVarsSwitch Start_Of_DG_Recall_SV = new StateVarsSwitch();
        private readonly StateVarsSwitch End_Of_DG_Recall_SV = new StateVarsSwitch();

        /// <summary>
        /// Eight mute groups, numbered 1 to 8. Each one has a matching block, reset, set-all and
        /// name variable declared below.
        /// </summary>
        private readonly StateVarsSwitch AssignedMuteSetupSv1 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedMuteSetupSv2 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedMuteSetupSv3 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedMuteSetupSv4 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedMuteSetupSv5 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedMuteSetupSv6 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedMuteSetupSv7 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedMuteSetupSv8 = new StateVarsSwitch(255);
        /// <summary>
        /// Sixteen VCA groups, numbered 1 to 16, and sixteen delay groups, lettered A to P. Each
        /// group has matching block, reset, set-all and name variables. The declarations are in
        /// string-sort order, so 10 to 16 come before 2.
        /// </summary>
        private readonly StateVarsSwitch AssignedVcaSetupSv1 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv10 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv11 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv12 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv13 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv14 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv15 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv16 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv2 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv3 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv4 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv5 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv6 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv7 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv8 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch AssignedVcaSetupSv9 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvA = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvB = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvC = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvD = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvE = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvF = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvG = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvH = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvI = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvJ = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvK = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvL = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvM = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvN = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvO = new StateVarsSwitch(255);
        private readonly StateVarsSwitch Assigned_DG_SetupSvP = new StateVarsSwitch(255);

        private readonly StateVarsSwitch
            AudioRackStatus;

        StateVarsSwitch RenameChannelWndCall ;
        StateVarsSwitch RenameBusWndCall  ;
        StateVarsSwitch WndTopDisplay  ;
        StateVarsSwitch FactoryResetSW   ;
        StateVarsSwitch SafeResetSW   ;
        StateVarsSwitch UserOptionResetSW  ;
        StateVarsSwitch VCAWndCall   ;
        StateVarsSwitch NextCueRemoteCall   ;
        StateVarsSwitch LastCueRemoteCall   ;
        StateVarsSwitch UpCueRemoteCall    ;
        StateVarsSwitch DownCueRemoteCall   ;
        StateVarsSwitch UpCueGetRemoteCall   ;
        StateVarsSwitch DownCueGetRemoteCall   ;
        StateVarsSwitch CurrentCueIndexGetCall   ;
        StateVarsString CueListStringRemoteCall   ;
        StateVarsString CueRenameRemoteCall   ;
        StateVarsSwitch CueDeleteRemoteCall   ;
        StateVarsSwitch CueAddRemoteCall    ;
        StateVarsSwitch CueUpdateRemoteCall   ;
        StateVarsSwitch CueInsertRemoteCall   ;
        StateVarsSwitch LoadCueRemoteCall   ;
        StateVarsSwitch CueSelectionChangedCall   ;
        StateVarsSwitch TotalNumberOfCues   ;
        StateVarsSwitch IsCurrentRemoteCall   ;
        StateVarsSwitch IsNextRemoteCall   ;
        StateVarsSwitch IsLastRemoteCall   ;
        StateVarsString BridgeClientData   ;

        /// <summary>
        /// Surface role switches are public so other classes can read or change which surface plays
        /// which role.
        /// </summary>
        public StateVarsSwitch LeftMasterSurface = new StateVarsSwitch(), RightMasterSurface = new StateVarsSwitch(), CentreMasterSurface = new StateVarsSwitch();
        public StateVarsSwitch LeftSlaveSurface = new StateVarsSwitch(), RightSlaveSurface = new StateVarsSwitch(), CentreSlaveSurface = new StateVarsSwitch();
        public StateVarsSwitch RemoteSurface = new StateVarsSwitch();
        public StateVarsSwitch AutoSurface = new StateVarsSwitch();
        public StateVarsSwitch SamMasterSurface = new StateVarsSwitch(), SamSlaveSurface = new StateVarsSwitch();
        private StateVarsSwitch ScrollLockforLeftSV = new StateVarsSwitch(), ScrollLockforRightSV = new StateVarsSwitch();
        private StateVarsSwitch ShowCentralWindowsSV = new StateVarsSwitch(1);

        

        private readonly StateVarsBlock Meterdata;
        private readonly StateVarsSwitch Rack1PresentSv,
            Rack2PresentSv;
        private readonly StateVarsBlock MuteBlockSv1,
            MuteBlockSv2,
            MuteBlockSv3,
            MuteBlockSv4,
            MuteBlockSv5,
            MuteBlockSv6,
            MuteBlockSv7,
            MuteBlockSv8;
        private readonly StateVarsSwitch MuteCLEAR_AllSv1 = new StateVarsSwitch(255), MutegrpSetupMode = new StateVarsSwitch();
        private readonly StateVarsSwitch MuteResetSv1,
            MuteResetSv2,
            MuteResetSv3,
            MuteResetSv4,
            MuteResetSv5,
            MuteResetSv6,
            MuteResetSv7,
            MuteResetSv8;
        private readonly StateVarsSwitch MuteSetAllSv1,
            MuteSetAllSv2,
            MuteSetAllSv3,
            MuteSetAllSv4,
            MuteSetAllSv5,
            MuteSetAllSv6,
            MuteSetAllSv7,
            MuteSetAllSv8;
        private readonly StateVarsString MuteSetupNameSv1,
            MuteSetupNameSv2,
            MuteSetupNameSv3,
            MuteSetupNameSv4,
            MuteSetupNameSv5,
            MuteSetupNameSv6,
            MuteSetupNameSv7,
            MuteSetupNameSv8;
        /// <summary>
        /// Public and mutable. Any holder of the instance can add or remove windows.
        /// </summary>
        public List<Window> CentralWindows = new List<Window>();

        private readonly StateVarsBlock VcaBlockSv1,
            VcaBlockSv10,
            VcaBlockSv11,
            VcaBlockSv12,
            VcaBlockSv13,
            VcaBlockSv14,
            VcaBlockSv15,
            VcaBlockSv16,
            VcaBlockSv2,
            VcaBlockSv3,
            VcaBlockSv4,
            VcaBlockSv5,
            VcaBlockSv6,
            VcaBlockSv7,
            VcaBlockSv8,
            VcaBlockSv9,
            DG_BlockSvA,
            DG_BlockSvB,
            DG_BlockSvC,
            DG_BlockSvD,
            DG_BlockSvE,
            DG_BlockSvF,
            DG_BlockSvG,
            DG_BlockSvH,
            DG_BlockSvI,
            DG_BlockSvJ,
            DG_BlockSvK,
            DG_BlockSvL,
            DG_BlockSvM,
            DG_BlockSvN,
            DG_BlockSvO,
            DG_BlockSvP;

        private readonly StateVarsSwitch VcaCLEAR_AllSv1,
            VcaResetSv1,
            VcaResetSv10,
            VcaResetSv11,
            VcaResetSv12,
            VcaResetSv13,
            VcaResetSv14,
            VcaResetSv15,
            VcaResetSv16,
            VcaResetSv2,
            VcaResetSv3,
            VcaResetSv4,
            VcaResetSv5,
            VcaResetSv6,
            VcaResetSv7,
            VcaResetSv8,
            VcaResetSv9,
            DG_ResetSvA,
            DG_ResetSvB,
            DG_ResetSvC,
            DG_ResetSvD,
            DG_ResetSvE,
            DG_ResetSvF,
            DG_ResetSvG,
            DG_ResetSvH,
            DG_ResetSvI,
            DG_ResetSvJ,
            DG_ResetSvK,
            DG_ResetSvL,
            DG_ResetSvM,
            DG_ResetSvN,
            DG_ResetSvO,
            DG_ResetSvP;

        private readonly StateVarsSwitch VcaSetAllSv1,
            VcaSetAllSv10,
            VcaSetAllSv11,
            VcaSetAllSv12,
            VcaSetAllSv13,
            VcaSetAllSv14,
            VcaSetAllSv15,
            VcaSetAllSv16,
            VcaSetAllSv2,
            VcaSetAllSv3,
            VcaSetAllSv4,
            VcaSetAllSv5,
            VcaSetAllSv6,
            VcaSetAllSv7,
            VcaSetAllSv8,
            VcaSetAllSv9,
            DG_SetAllSvA,
            DG_SetAllSvB,
            DG_SetAllSvC,
            DG_SetAllSvD,
            DG_SetAllSvE,
            DG_SetAllSvF,
            DG_SetAllSvG,
            DG_SetAllSvH,
            DG_SetAllSvI,
            DG_SetAllSvJ,
            DG_SetAllSvK,
            DG_SetAllSvL,
            DG_SetAllSvM,
            DG_SetAllSvN,
            DG_SetAllSvO,
            DG_SetAllSvP;

        private readonly StateVarsSwitch VcaSetupMode = new StateVarsSwitch();
        private readonly StateVarsString VcaSetupNameSv1,
            VcaSetupNameSv10,
            VcaSetupNameSv11,
            VcaSetupNameSv12,
            VcaSetupNameSv13,
            VcaSetupNameSv14,
            VcaSetupNameSv15,
            VcaSetupNameSv16,
            VcaSetupNameSv2,
            VcaSetupNameSv3,
            VcaSetupNameSv4,
            VcaSetupNameSv5,
            VcaSetupNameSv6,
            VcaSetupNameSv7,
            VcaSetupNameSv8,
            VcaSetupNameSv9,
            DG_SetupNameSvA,
            DG_SetupNameSvB,
            DG_SetupNameSvC,
            DG_SetupNameSvD,
            DG_SetupNameSvE,
            DG_SetupNameSvF,
            DG_SetupNameSvG,
            DG_SetupNameSvH,
            DG_SetupNameSvI,
            DG_SetupNameSvJ,
            DG_SetupNameSvK,
            DG_SetupNameSvL,
            DG_SetupNameSvM,
            DG_SetupNameSvN,
            DG_SetupNameSvO,
            DG_SetupNameSvP;

        private readonly StateVarsSwitch DelayGroupCLEAR_ALL,
            DelayGroupSetupMode;

        public readonly StateVarsSwitch
            AutoMationPreviewModeSv,
            AutoMationDefaultModeSv,
            UserOption_WavesLargeSv,
            UserOption_WavesSmallSv
            ;

        /// <summary>
        /// Readonly, so it can only be created in the constructor and cannot be swapped later.
        /// </summary>
        private readonly FileSystemWatcher watcher;
        private DispatcherTimer timerStartupStatus;
        private CentreTouchScreenStatus centreScreenStatus;
        private bool longOperationInProgress;

        #endregion

        #region Private static methods

        /// <summary>
        /// Static, so handlers added here are shared across every instance the DM property creates.
        /// They stay attached after DM is reset.
        /// </summary>
        private static event EventHandler<SvEventArgs> SvEvent;

        #endregion

        #region Public static methods

        public static CentreSurfaceDm DM
        {
            get
            {
                // Lazily creates the single instance on first read, passing null to the
                // constructor. The check and the assignment are not synchronised, so first access
                // is expected from one thread.
                return instance ?? (instance = new CentreSurfaceDm(null)) ;
            }
            // The assigned value is ignored. Any assignment, even a non-null one, clears the
            // instance so the next read builds a fresh one.
            set
            {
                instance = null;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The finalizer passes false so that Dispose does not touch other managed objects, which
        /// may already have been finalized on the finalizer thread.
        /// </summary>
        ~CentreSurfaceDm()
        {
            Dispose(false);
        }

        #endregion

        #region Public properties

        public Menu MainMenu { get; set; }
        /// <summary>
        /// Only this class can replace the cue controller. Others can only read it.
        /// </summary>
        public CueObj CueController { get; private set; }
        public ushort CurrentHandle { get; set; }
        public MainWindow MyMainWindows { get; set; }
        public Task RecallLastCueTask { get; set; }
        public Task RecallNextCueTask { get; set; }
        
        /// <summary>
        /// Forwards straight to AutomationController. Reading or writing this before the controller
        /// is assigned throws NullReferenceException.
        /// </summary>
        public bool SingleAssignments
        {
            get { return AutomationController.SingleAssignments; }
            set { AutomationController.SingleAssignments = value; }
        }

        private static bool SurfaceLocked { get; set; }
        
        private static bool HardwareBootLocked { get; set; }
        
        private bool AutoDataReady
        {
            get { return _autoDataReady; }
            set
            {
                // Only the write is taken under the lock on this instance. Reads of _autoDataReady
                // go through unlocked.
                lock (this)
                {
                    _autoDataReady = value;
                }
            }
        }

        /// <summary>
        /// Rebuilt from the executing assembly on each read, always as four dot-separated parts,
        /// for example 2.1.0.5.
        /// </summary>
        public static string SystemVersion
        {
            get
            {
                Version vers = Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("{0}.{1}.{2}.{3}", vers.Major, vers.Minor, vers.Build, vers.Revision);
            }
        }

        public AutomationCtrlObj AutomationController { get; set; }

        #endregion

        #region Properties

        private LongOperationVM LongOperationVM { get; set; }
        private LongOperation LongOperationWindow { get; set; }
        /// <summary>
        /// Holds a reference of this class's own type, separate from the static instance behind DM.
        /// </summary>
        private CentreSurfaceDm MyDeviceManager { get; set; }
        private SystemControllerObj SystemController { get; set; }

        #region Properties

        public SvMapCentre SvMap
        {
            get { return svMap; }
        }

        #endregion

        public CentreTouchScreenStatus CentreScreenStatus
        {
            get { return centreScreenStatus; }
            set { centreScreenStatus = value; }
        }

        #endregion

        #region Public voids

        /// <summary>
        /// Sends up to two messages. The audio-side subscription always goes first. The
        /// surface-side subscription follows only when surfaceEventSvID is not INT_NotSubscribed.
        /// Errors are logged and swallowed, so the caller cannot tell whether the assignment
        /// happened.
        /// </summary>
        public override void AssignControlToAudio(string surfaceCtrlName, string audioChannelName, ushort audioSubscriberSvID, ushort surfaceEventSvID, ushort surfaceStatusSvID, Message.eEventMode EventMode)
        {
            try
            {
                BaseObject baseObject;
                // An unknown control name leaves baseObject null. Reading baseObject.Handle in the
                // initializer then throws before anything is sent, and the catch below logs it.
                ObjectNameMap.TryGetValue(surfaceCtrlName, out baseObject);
                var assignmentMsg = new AudioSubscriptionMsg
                {
                    SrcHandle = Handle,
                    DestHandle = GetAudioHandle(audioChannelName),
                    SourceServerID = DeviceServerID,
                    AudioSubscriberSvID = audioSubscriberSvID,
                    SurfaceSubscriberSvID = surfaceStatusSvID,
                    SurfaceSubscriberHandle = baseObject.Handle
                };

                // If this send throws, the surface subscription below is skipped, leaving neither
                // or only the audio side linked.
                DmSendMessage(assignmentMsg);
                // The event id decides whether the control also gets audio events back. The status
                // id is always sent in the audio message above.
                if (surfaceEventSvID != INT_NotSubscribed)
                {
                    var surfaceAssignmentMsg = new SurfaceSubscriptionMsg
                    {
                        SrcHandle = Handle,
                        DestHandle = baseObject.Handle,
                        SourceServerID = DeviceServerID,
                        DestServerID = DeviceServerID,
                        SurfaceSubscriberSvID = surfaceEventSvID,
                        AudioSubscriberSvID = audioSubscriberSvID,
                        AudioSubscriberHandle = GetAudioHandle(audioChannelName),
                        EventMode = EventMode
                    };

                    DmSendMessage(surfaceAssignmentMsg);
                }
            }
            catch (Exception e)
            {
                Logger.Write("Assignment Error", ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Wraps a percentage state variable, default 0, and attaches it under svID with an
        /// optional change handler.
        /// </summary>
        public void AttachPercentageSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID, float defaultPercent = 0.0f,
            EventHandler<SvEventArgs> handler = null)
        {
            AttachSv(svID, new StateVarsPercentage(defaultPercent), handler);
        }

        /// <summary>
        /// The default string is a single space character, not an empty string.
        /// </summary>
        public void AttachStringSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID,
            EventHandler<SvEventArgs> handler = null,
            string DefaultData = @" ")
        {
            AttachSv(svID, new StateVarsString(DefaultData), handler);
        }

        public void AttachBlockSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID,
            EventHandler<SvEventArgs> handler = null,
            byte[] defaultData = null)
        {
            // A null default is replaced with a zero-length array, so StateVarsBlock always
            // receives an array.
            if (defaultData == null) defaultData = new byte[0];
                AttachSv(svID, new StateVarsBlock(defaultData), handler);
        }

        /// <summary>
        /// Switch state variables start at 0 unless a byte default is given.
        /// </summary>
        public void AttachSwitchSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID,
            EventHandler<SvEventArgs> handler = null,
            byte DefaultData = 0)
        {
            AttachSv(svID, new StateVarsSwitch(DefaultData), handler);
        }

        /// <summary>
        /// The gain default is 0.0 in whatever units StateVarsGain uses.
        /// </summary>
        public void AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs svID,
                                 float defaultgain = 0.0f,
                                 EventHandler<SvEventArgs> handler = null)
        {
            AttachSv(svID, new StateVarsGain(defaultgain), handler);
        }

        #endregion
    }
}
