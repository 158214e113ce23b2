/*
 * Declares the state the centre surface device manager keeps: many state-variable objects (switch,
 * 16-bit switch, block and string kinds) covering user options, recall start/end pairs, mute, VCA
 * and DG group setups, cue remote calls and surface roles. Each field owns one value object that
 * is created here with its starting value. A lazily built shared instance is reached through the
 * static DM property. AssignControlToAudio links a named surface control to an audio channel by
 * sending one or two subscription messages. The Attach*Sv helpers each wrap a default value in the
 * matching state-variable type and hand it, with an optional change handler, to AttachSv.
 */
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

        /// <summary>
        /// Starts at the parameterless default, like most switches here that are not given an
        /// explicit starting value.
        /// </summary>
        private StateVarsSwitch ProcessWavesSv = new StateVarsSwitch();

        private StateVarsSwitch LeftSurfaceRunningSv = new StateVarsSwitch();
        private StateVarsSwitch ConsoleRestartSv = new StateVarsSwitch();
        private StateVarsSwitch ConsoleModeSv = new StateVarsSwitch();
        private StateVarsSwitch ConsoleTypeSv = new StateVarsSwitch();
        private StateVarsSwitch HeadAmpConsoleModeSv = new StateVarsSwitch();
        private StateVarsSwitch MicTrackingSv = new StateVarsSwitch();
        /// <summary>
        /// The only 16-bit switch among these fields; every other switch in this file is a
        /// StateVarsSwitch.
        /// </summary>
        private StateVarsSwitch16 MicAutoNullSv = new StateVarsSwitch16();

        /// <summary>
        /// Public and not readonly, so outside code can read it and can also replace the switch
        /// object itself, not just its value.
        /// </summary>
        public StateVarsSwitch LayerPage_openSv = new StateVarsSwitch();
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher thread it belongs to; because it is
        /// created in a field initializer, that is the dispatcher of the thread that constructs the
        /// instance. Being readonly, the timer object is never replaced, though its interval and
        /// handlers can still be changed.
        /// </summary>
        private readonly DispatcherTimer RecallSafeTimer = new DispatcherTimer();

        /// <summary>
        /// One declaration holds all the user option switches, each starting at the parameterless
        /// default. Readonly fixes the object references; the switch values inside them can still
        /// change at run time.
        /// </summary>
        private readonly StateVarsSwitch UpdateProjectSettingsSv = new StateVarsSwitch(),
            UserOption_AutoMuteVCASv = new StateVarsSwitch(),
            UserOption_AutoOnVCASv = new StateVarsSwitch(),
            UserOption_RecallSafeFaderVCASv = new StateVarsSwitch(),
            UserOption_RecallSafeMuteVCASv = new StateVarsSwitch(),
            UserOption_RecallSafeIO_PatchingInSv = new StateVarsSwitch(),
            UserOption_RecallSafeIO_PatchingOutSv = new StateVarsSwitch(),
            UserOption_RecallSafeOutputsSv = new StateVarsSwitch(),
            UserOption_RecallSafeChannelModesSv = new StateVarsSwitch(),
            UserOption_RecallSafeBusModesSv = new StateVarsSwitch(),
            UserOption_RecallSafeHeadAmpSv = new StateVarsSwitch(),
            UserOption_RecallSafeBrightnessSv = new StateVarsSwitch(),
            UserOption_BusHightLightsSv = new StateVarsSwitch(),
            UserOption_FocusHightLightsSv = new StateVarsSwitch(),
            UserOption_BusFocus_On_and_UpSv = new StateVarsSwitch(),
            UserOption_Global_B_InputSv = new StateVarsSwitch(),
            UserOption_MonitorFollowSv = new StateVarsSwitch(),
            UserOption_SurfaceLinkSv = new StateVarsSwitch(),
            UserOption_VcaPopOut_RightOnScreenSv = new StateVarsSwitch(),
            UserOption_AutoSaveSv = new StateVarsSwitch(),
            UserOption_Monitor_Solo_selectSv = new StateVarsSwitch(),
            UserOption_OSC_FreqSv = new StateVarsSwitch(),
            UserOption_VCAColoursSv = new StateVarsSwitch(),
            UserOption_FaderDisplaySv = new StateVarsSwitch();

        /// <summary>
        /// The recall markers come in start/end pairs, one pair each for automation, buses, VCA and
        /// DG recall; all start at the parameterless default.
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
        /// Eight mute setup switches, numbered 1 to 8, each created with a starting value of 255
        /// instead of the parameterless default.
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
        /// Sixteen VCA setup switches, numbered 1 to 16 and declared in string order (1, 10 to 16,
        /// then 2 to 9), all starting at 255.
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
        /// <summary>
        /// Sixteen DG setup switches lettered A to P, matching the sixteen VCA ones in count and
        /// starting value.
        /// </summary>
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

        /// <summary>
        /// Holds a single switch with the default starting value.
        /// </summary>
        private readonly StateVarsSwitch
            AudioRackStatus = new StateVarsSwitch();

        /// <summary>
        /// These fields have no access modifier, so they are private by C# default. Unlike the
        /// groups above they are not readonly, so the objects can be swapped at run time.
        /// </summary>
        StateVarsSwitch RenameChannelWndCall = new StateVarsSwitch() ;
        /// <summary>
        /// Starts at 244, cast to byte so that the byte overload of the constructor is picked.
        /// </summary>
        StateVarsSwitch RenameBusWndCall = new StateVarsSwitch((byte)244)  ;
        StateVarsSwitch WndTopDisplay = new StateVarsSwitch()  ;
        StateVarsSwitch FactoryResetSW = new StateVarsSwitch()   ;
        StateVarsSwitch SafeResetSW = new StateVarsSwitch()   ;
        StateVarsSwitch UserOptionResetSW = new StateVarsSwitch()  ;
        /// <summary>
        /// Starts at 110; the other call switches that have an explicit start use small values or
        /// the default.
        /// </summary>
        StateVarsSwitch VCAWndCall = new StateVarsSwitch((byte)110)   ;
        /// <summary>
        /// Both the next-cue and last-cue call switches start at 3, not at the default.
        /// </summary>
        StateVarsSwitch NextCueRemoteCall = new StateVarsSwitch((byte)3)   ;
        StateVarsSwitch LastCueRemoteCall = new StateVarsSwitch((byte)3)   ;
        StateVarsSwitch UpCueRemoteCall = new StateVarsSwitch()    ;
        StateVarsSwitch DownCueRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch UpCueGetRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch DownCueGetRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch CurrentCueIndexGetCall = new StateVarsSwitch()   ;
        /// <summary>
        /// The cue list string starts as the literal text INIT, not as an empty string.
        /// </summary>
        StateVarsString CueListStringRemoteCall = new StateVarsString("INIT")   ;
        /// <summary>
        /// Starts as one printable symbol character, which is neither an empty string nor a real
        /// null character.
        /// </summary>
        StateVarsString CueRenameRemoteCall = new StateVarsString("␀")   ;
        StateVarsSwitch CueDeleteRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch CueAddRemoteCall = new StateVarsSwitch()    ;
        StateVarsSwitch CueUpdateRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch CueInsertRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch LoadCueRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch CueSelectionChangedCall = new StateVarsSwitch()   ;
        StateVarsSwitch TotalNumberOfCues = new StateVarsSwitch()   ;
        StateVarsSwitch IsCurrentRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch IsNextRemoteCall = new StateVarsSwitch()   ;
        StateVarsSwitch IsLastRemoteCall = new StateVarsSwitch()   ;
        /// <summary>
        /// Starts with the same one-character symbol as the cue rename string.
        /// </summary>
        StateVarsString BridgeClientData = new StateVarsString("␀")   ;

        /// <summary>
        /// Public surface role switches, three masters and three slaves per side plus remote, auto
        /// and a master/slave pair. Being public, non-readonly fields, both their values and the
        /// objects can be changed from outside the class.
        /// </summary>
        public StateVarsSwitch LeftMasterSurface = new StateVarsSwitch(), RightMasterSurface = new StateVarsSwitch(), CentreMasterSurface = new StateVarsSwitch();
        public StateVarsSwitch LeftSlaveSurface = new StateVarsSwitch(), RightSlaveSurface = new StateVarsSwitch(), CentreSlaveSurface = new StateVarsSwitch();
        public StateVarsSwitch RemoteSurface = new StateVarsSwitch();
        public StateVarsSwitch AutoSurface = new StateVarsSwitch();
        public StateVarsSwitch SamMasterSurface = new StateVarsSwitch(), SamSlaveSurface = new StateVarsSwitch();
        /// <summary>
        /// Separate scroll-lock switches for the left and right side, both at the default starting
        /// value.
        /// </summary>
        private StateVarsSwitch ScrollLockforLeftSV = new StateVarsSwitch(), ScrollLockforRightSV = new StateVarsSwitch();
        /// <summary>
        /// Starts at 1, unlike the neighbouring role switches that use the parameterless default.
        /// </summary>
        private StateVarsSwitch ShowCentralWindowsSV = new StateVarsSwitch(1);

        

        /// <summary>
        /// Begins as a one-byte block; Convert.ToByte(80) just gives the byte 80, so the starting
        /// data is that single byte.
        /// </summary>
        private readonly StateVarsBlock Meterdata = new StateVarsBlock(new Byte[] { Convert.ToByte(80) });
        private readonly StateVarsSwitch Rack1PresentSv = new StateVarsSwitch(),
            Rack2PresentSv = new StateVarsSwitch();
        /// <summary>
        /// Eight mute group data blocks, each starting as its own new one-byte array holding 80, so
        /// no two blocks share a buffer.
        /// </summary>
        private readonly StateVarsBlock MuteBlockSv1 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            MuteBlockSv2 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            MuteBlockSv3 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            MuteBlockSv4 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            MuteBlockSv5 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            MuteBlockSv6 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            MuteBlockSv7 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            MuteBlockSv8 = new StateVarsBlock(new byte[] { Convert.ToByte(80) });
        /// <summary>
        /// The mute clear-all switch starts at 255 while the setup mode switch starts at the
        /// default.
        /// </summary>
        private readonly StateVarsSwitch MuteCLEAR_AllSv1 = new StateVarsSwitch(255), MutegrpSetupMode = new StateVarsSwitch();
        /// <summary>
        /// Mute reset and set-all switches, eight of each, numbered like the mute setup switches
        /// and all starting at 255.
        /// </summary>
        private readonly StateVarsSwitch MuteResetSv1 = new StateVarsSwitch(255),
            MuteResetSv2 = new StateVarsSwitch(255),
            MuteResetSv3 = new StateVarsSwitch(255),
            MuteResetSv4 = new StateVarsSwitch(255),
            MuteResetSv5 = new StateVarsSwitch(255),
            MuteResetSv6 = new StateVarsSwitch(255),
            MuteResetSv7 = new StateVarsSwitch(255),
            MuteResetSv8 = new StateVarsSwitch(255);
        private readonly StateVarsSwitch MuteSetAllSv1 = new StateVarsSwitch(255),
            MuteSetAllSv2 = new StateVarsSwitch(255),
            MuteSetAllSv3 = new StateVarsSwitch(255),
            MuteSetAllSv4 = new StateVarsSwitch(255),
            MuteSetAllSv5 = new StateVarsSwitch(255),
            MuteSetAllSv6 = new StateVarsSwitch(255),
            MuteSetAllSv7 = new StateVarsSwitch(255),
            MuteSetAllSv8 = new StateVarsSwitch(255);
        /// <summary>
        /// Eight mute group names, each starting as an empty string.
        /// </summary>
        private readonly StateVarsString MuteSetupNameSv1 = new StateVarsString(""),
            MuteSetupNameSv2 = new StateVarsString(""),
            MuteSetupNameSv3 = new StateVarsString(""),
            MuteSetupNameSv4 = new StateVarsString(""),
            MuteSetupNameSv5 = new StateVarsString(""),
            MuteSetupNameSv6 = new StateVarsString(""),
            MuteSetupNameSv7 = new StateVarsString(""),
            MuteSetupNameSv8 = new StateVarsString("");
        /// <summary>
        /// Public and mutable: callers can add or remove windows or replace the whole list.
        /// </summary>
        public List<Window> CentralWindows = new List<Window>();

        /// <summary>
        /// Data blocks for sixteen VCA groups and sixteen DG groups, each starting as its own
        /// one-byte array holding 80.
        /// </summary>
        private readonly StateVarsBlock VcaBlockSv1 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv10 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv11 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv12 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv13 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv14 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv15 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv16 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv2 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv3 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv4 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv5 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv6 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv7 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv8 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            VcaBlockSv9 = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvA = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvB = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvC = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvD = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvE = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvF = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvG = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvH = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvI = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvJ = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvK = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvL = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvM = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvN = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvO = new StateVarsBlock(new byte[] { Convert.ToByte(80) }),
            DG_BlockSvP = new StateVarsBlock(new byte[] { Convert.ToByte(80) });

        /// <summary>
        /// The VCA clear-all switch and the reset switches for sixteen VCA and sixteen DG groups,
        /// all starting at 255.
        /// </summary>
        private readonly StateVarsSwitch VcaCLEAR_AllSv1 = new StateVarsSwitch(255),
            VcaResetSv1 = new StateVarsSwitch(255),
            VcaResetSv10 = new StateVarsSwitch(255),
            VcaResetSv11 = new StateVarsSwitch(255),
            VcaResetSv12 = new StateVarsSwitch(255),
            VcaResetSv13 = new StateVarsSwitch(255),
            VcaResetSv14 = new StateVarsSwitch(255),
            VcaResetSv15 = new StateVarsSwitch(255),
            VcaResetSv16 = new StateVarsSwitch(255),
            VcaResetSv2 = new StateVarsSwitch(255),
            VcaResetSv3 = new StateVarsSwitch(255),
            VcaResetSv4 = new StateVarsSwitch(255),
            VcaResetSv5 = new StateVarsSwitch(255),
            VcaResetSv6 = new StateVarsSwitch(255),
            VcaResetSv7 = new StateVarsSwitch(255),
            VcaResetSv8 = new StateVarsSwitch(255),
            VcaResetSv9 = new StateVarsSwitch(255),
            DG_ResetSvA = new StateVarsSwitch(255),
            DG_ResetSvB = new StateVarsSwitch(255),
            DG_ResetSvC = new StateVarsSwitch(255),
            DG_ResetSvD = new StateVarsSwitch(255),
            DG_ResetSvE = new StateVarsSwitch(255),
            DG_ResetSvF = new StateVarsSwitch(255),
            DG_ResetSvG = new StateVarsSwitch(255),
            DG_ResetSvH = new StateVarsSwitch(255),
            DG_ResetSvI = new StateVarsSwitch(255),
            DG_ResetSvJ = new StateVarsSwitch(255),
            DG_ResetSvK = new StateVarsSwitch(255),
            DG_ResetSvL = new StateVarsSwitch(255),
            DG_ResetSvM = new StateVarsSwitch(255),
            DG_ResetSvN = new StateVarsSwitch(255),
            DG_ResetSvO = new StateVarsSwitch(255),
            DG_ResetSvP = new StateVarsSwitch(255);

        /// <summary>
        /// Set-all switches for sixteen VCA and sixteen DG groups, all starting at 255, mirroring
        /// the mute set-all group.
        /// </summary>
        private readonly StateVarsSwitch VcaSetAllSv1 = new StateVarsSwitch(255),
            VcaSetAllSv10 = new StateVarsSwitch(255),
            VcaSetAllSv11 = new StateVarsSwitch(255),
            VcaSetAllSv12 = new StateVarsSwitch(255),
            VcaSetAllSv13 = new StateVarsSwitch(255),
            VcaSetAllSv14 = new StateVarsSwitch(255),
            VcaSetAllSv15 = new StateVarsSwitch(255),
            VcaSetAllSv16 = new StateVarsSwitch(255),
            VcaSetAllSv2 = new StateVarsSwitch(255),
            VcaSetAllSv3 = new StateVarsSwitch(255),
            VcaSetAllSv4 = new StateVarsSwitch(255),
            VcaSetAllSv5 = new StateVarsSwitch(255),
            VcaSetAllSv6 = new StateVarsSwitch(255),
            VcaSetAllSv7 = new StateVarsSwitch(255),
            VcaSetAllSv8 = new StateVarsSwitch(255),
            VcaSetAllSv9 = new StateVarsSwitch(255),
            DG_SetAllSvA = new StateVarsSwitch(255),
            DG_SetAllSvB = new StateVarsSwitch(255),
            DG_SetAllSvC = new StateVarsSwitch(255),
            DG_SetAllSvD = new StateVarsSwitch(255),
            DG_SetAllSvE = new StateVarsSwitch(255),
            DG_SetAllSvF = new StateVarsSwitch(255),
            DG_SetAllSvG = new StateVarsSwitch(255),
            DG_SetAllSvH = new StateVarsSwitch(255),
            DG_SetAllSvI = new StateVarsSwitch(255),
            DG_SetAllSvJ = new StateVarsSwitch(255),
            DG_SetAllSvK = new StateVarsSwitch(255),
            DG_SetAllSvL = new StateVarsSwitch(255),
            DG_SetAllSvM = new StateVarsSwitch(255),
            DG_SetAllSvN = new StateVarsSwitch(255),
            DG_SetAllSvO = new StateVarsSwitch(255),
            DG_SetAllSvP = new StateVarsSwitch(255);

        /// <summary>
        /// The VCA setup mode switch starts at the default, as the mute setup mode switch does.
        /// </summary>
        private readonly StateVarsSwitch VcaSetupMode = new StateVarsSwitch();
        /// <summary>
        /// Names for sixteen VCA and sixteen DG groups, all starting as empty strings.
        /// </summary>
        private readonly StateVarsString VcaSetupNameSv1 = new StateVarsString(""),
            VcaSetupNameSv10 = new StateVarsString(""),
            VcaSetupNameSv11 = new StateVarsString(""),
            VcaSetupNameSv12 = new StateVarsString(""),
            VcaSetupNameSv13 = new StateVarsString(""),
            VcaSetupNameSv14 = new StateVarsString(""),
            VcaSetupNameSv15 = new StateVarsString(""),
            VcaSetupNameSv16 = new StateVarsString(""),
            VcaSetupNameSv2 = new StateVarsString(""),
            VcaSetupNameSv3 = new StateVarsString(""),
            VcaSetupNameSv4 = new StateVarsString(""),
            VcaSetupNameSv5 = new StateVarsString(""),
            VcaSetupNameSv6 = new StateVarsString(""),
            VcaSetupNameSv7 = new StateVarsString(""),
            VcaSetupNameSv8 = new StateVarsString(""),
            VcaSetupNameSv9 = new StateVarsString(""),
            DG_SetupNameSvA = new StateVarsString(""),
            DG_SetupNameSvB = new StateVarsString(""),
            DG_SetupNameSvC = new StateVarsString(""),
            DG_SetupNameSvD = new StateVarsString(""),
            DG_SetupNameSvE = new StateVarsString(""),
            DG_SetupNameSvF = new StateVarsString(""),
            DG_SetupNameSvG = new StateVarsString(""),
            DG_SetupNameSvH = new StateVarsString(""),
            DG_SetupNameSvI = new StateVarsString(""),
            DG_SetupNameSvJ = new StateVarsString(""),
            DG_SetupNameSvK = new StateVarsString(""),
            DG_SetupNameSvL = new StateVarsString(""),
            DG_SetupNameSvM = new StateVarsString(""),
            DG_SetupNameSvN = new StateVarsString(""),
            DG_SetupNameSvO = new StateVarsString(""),
            DG_SetupNameSvP = new StateVarsString("");

        /// <summary>
        /// The delay group clear-all switch starts at 255 and its setup mode at the default, the
        /// same pattern as the mute and VCA pairs.
        /// </summary>
        private readonly StateVarsSwitch DelayGroupCLEAR_ALL = new StateVarsSwitch(255),
            DelayGroupSetupMode = new StateVarsSwitch();

        /// <summary>
        /// The two automation mode switches start explicitly at BaseObject.Switch_OFF. The two
        /// waves options use the parameterless default.
        /// </summary>
        public readonly StateVarsSwitch
            AutoMationPreviewModeSv = new StateVarsSwitch(Galritra.Objects.BaseObject.Switch_OFF),
            AutoMationDefaultModeSv = new StateVarsSwitch(Galritra.Objects.BaseObject.Switch_OFF),
            UserOption_WavesLargeSv = new StateVarsSwitch(),
            UserOption_WavesSmallSv = new StateVarsSwitch()
            ;

        /// <summary>
        /// Readonly with no initializer, so only a constructor of this class can assign it.
        /// </summary>
        private readonly FileSystemWatcher watcher;
        private DispatcherTimer timerStartupStatus;
        private CentreTouchScreenStatus centreScreenStatus;
        /// <summary>
        /// Plain bool with no lock or volatile marker, unlike AutoDataReady, whose setter writes
        /// under a lock.
        /// </summary>
        private bool longOperationInProgress;

        #endregion

        #region Private static methods

        /// <summary>
        /// Static, so every handler added here is shared by all CentreSurfaceDm instances and stays
        /// attached while the type is loaded, not per object.
        /// </summary>
        private static event EventHandler<SvEventArgs> SvEvent;

        #endregion

        #region Public static methods

        /// <summary>
        /// Lazily built shared instance: the first read builds one with a null argument and caches
        /// it, and later reads return the cached object.
        /// </summary>
        public static CentreSurfaceDm DM
        {
            get
            {
                return instance ?? (instance = new CentreSurfaceDm(null)) ;
            }
            // The assigned value is ignored; any assignment only clears the cache, so the next
            // read builds a fresh instance.
            set
            {
                instance = null;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Finalizer that follows the dispose pattern, passing false to signal that cleanup is
        /// running from finalization rather than from an explicit Dispose call.
        /// </summary>
        ~CentreSurfaceDm()
        {
            Dispose(false);
        }

        #endregion

        #region Public properties

        public Menu MainMenu { get; set; }
        public CueObj CueController { get; private set; }
        public ushort CurrentHandle { get; set; }
        public MainWindow MyMainWindows { get; set; }
        public Task RecallLastCueTask { get; set; }
        public Task RecallNextCueTask { get; set; }
        
        /// <summary>
        /// Pure pass-through with no value of its own; reading or writing it while
        /// AutomationController is null throws NullReferenceException.
        /// </summary>
        public bool SingleAssignments
        {
            get { return AutomationController.SingleAssignments; }
            set { AutomationController.SingleAssignments = value; }
        }

        /// <summary>
        /// Static, so the locked flag is shared across all instances, not held per object.
        /// </summary>
        private static bool SurfaceLocked { get; set; }
        
        private static bool HardwareBootLocked { get; set; }
        
        /// <summary>
        /// The setter writes the backing field while holding a lock on this instance, so the write
        /// is serialized with any other code that locks the same object.
        /// </summary>
        private bool AutoDataReady
        {
            get { return _autoDataReady; }
            set
            {
                lock (this)
                {
                    _autoDataReady = value;
                }
            }
        }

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
        private CentreSurfaceDm MyDeviceManager { get; set; }
        private SystemControllerObj SystemController { get; set; }

        #region Properties

        /// <summary>
        /// Read-only access to the svMap field; callers cannot replace the map through this
        /// property.
        /// </summary>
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
        /// Links a surface control to an audio channel. The audio subscription is always sent
        /// first; a second message subscribes the surface control to events only when
        /// surfaceEventSvID is not INT_NotSubscribed.
        /// </summary>
        public override void AssignControlToAudio(string surfaceCtrlName, string audioChannelName, ushort audioSubscriberSvID, ushort surfaceEventSvID, ushort surfaceStatusSvID, Message.eEventMode EventMode)
        {
            try
            {
                // TryGetValue leaves baseObject null for an unknown control name. The first use of
                // baseObject.Handle then throws, which the catch below logs, so no message is
                // sent.
                BaseObject baseObject;
                ObjectNameMap.TryGetValue(surfaceCtrlName, out baseObject);
                // The audio side is told which surface object and status state variable to report
                // to: SurfaceSubscriberHandle comes from the looked-up control and
                // SurfaceSubscriberSvID is the status id.
                var assignmentMsg = new AudioSubscriptionMsg
                {
                    SrcHandle = Handle,
                    DestHandle = GetAudioHandle(audioChannelName),
                    SourceServerID = DeviceServerID,
                    AudioSubscriberSvID = audioSubscriberSvID,
                    SurfaceSubscriberSvID = surfaceStatusSvID,
                    SurfaceSubscriberHandle = baseObject.Handle
                };

                DmSendMessage(assignmentMsg);
                // When the event id is the not-subscribed marker, only the one-way audio
                // subscription is set up.
                if (surfaceEventSvID != INT_NotSubscribed)
                {
                    // Here the surface object is the destination and the audio channel handle is
                    // looked up again. Source and destination server ids are both this device's,
                    // since the control lives in this device.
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

                    // If this second send throws, the audio subscription already sent is not
                    // undone.
                    DmSendMessage(surfaceAssignmentMsg);
                }
            }
            catch (Exception e)
            {
                // All failures are logged under the process name, followed by the full exception
                // text and a stack dump; nothing is rethrown, so callers get no signal that the
                // assignment failed.
                Logger.Write("Assignment Error", ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Wraps the default percentage in a StateVarsPercentage before attaching; with no
        /// arguments it starts at 0.0 and has no change handler.
        /// </summary>
        public void AttachPercentageSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID, float defaultPercent = 0.0f,
            EventHandler<SvEventArgs> handler = null)
        {
            AttachSv(svID, new StateVarsPercentage(defaultPercent), handler);
        }

        /// <summary>
        /// The default text is a single space, not an empty string; the handler comes before the
        /// default here, unlike the percentage and gain helpers.
        /// </summary>
        public void AttachStringSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID,
            EventHandler<SvEventArgs> handler = null,
            string DefaultData = @" ")
        {
            AttachSv(svID, new StateVarsString(DefaultData), handler);
        }

        /// <summary>
        /// A null default is replaced by an empty byte array, so StateVarsBlock is never built from
        /// null.
        /// </summary>
        public void AttachBlockSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID,
            EventHandler<SvEventArgs> handler = null,
            byte[] defaultData = null)
        {
            if (defaultData == null) defaultData = new byte[0];
                AttachSv(svID, new StateVarsBlock(defaultData), handler);
        }

        /// <summary>
        /// The switch starts at 0 unless a byte is given; for example AttachSwitchSv(id, h, 1)
        /// attaches a switch that starts at 1 and reports to h.
        /// </summary>
        public void AttachSwitchSv(
            StateVariableIDs.CentreSurfaceDeviceIDs svID,
            EventHandler<SvEventArgs> handler = null,
            byte DefaultData = 0)
        {
            AttachSv(svID, new StateVarsSwitch(DefaultData), handler);
        }

        /// <summary>
        /// Same argument order as the percentage helper: id, default value, then optional handler;
        /// the gain starts at 0.0 when none is given.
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
