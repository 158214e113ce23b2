/*
 * Declares the centre surface device manager's state variable fields and the helpers that create
 * them. The fields cover system status, user options, automation markers, mute/VCA/delay-group
 * setups, cue remote calls, surface link modes, display windows and meters. It also holds the
 * lazily built shared instance behind DM and a few pass-through properties. AssignControlToAudio
 * ties a named surface control to an audio channel by sending one or two subscription messages.
 * The Attach*Sv helpers wrap a default value in the matching typed state variable object and hand
 * it, with an optional handler, to AttachSv.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;
using System.Windows.Controls;
using System.IO;
using System.Windows;
using Ionic.Zip;
using SharedUserControls;
using System.Xml.Serialization;
using Galritra;
using GalritraEventArgs = Etype_CentreSurface.EventArgs.SvEventArgs;

using Galritra.Data;
using MelriRa.Properties;

using SvId = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using CDC_Globals;
using SoundObjects;
using SharedResources;
using MelriRa;
using SharedUserControls.Common;
using System.Threading.Tasks;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Etype_CentreSurface {
  public partial class CentreSurfaceDm : SurfaceDevice 
  {
    #region SV DECLARATIONS ////////////////////////////////////////////////////////////
    // Local surface system status
    private Galritra.Objects.StateVarsSwitch ProcessWavesSv;
    private Galritra.Objects.StateVarsSwitch LeftSurfaceRunningSv;             // not used in dotnet surfaces
    // local surface object/element control
    private Galritra.Objects.StateVarsSwitch ConsoleRestartSv;
    private Galritra.Objects.StateVarsSwitch ConsoleModeSv;
    private Galritra.Objects.StateVarsSwitch ConsoleTypeSv;
    private Galritra.Objects.StateVarsSwitch HeadAmpConsoleModeSv;
    private Galritra.Objects.StateVarsSwitch MicTrackingSv;                    // not used in dotnet surfaces
    /// <summary>
    /// Unlike its neighbours this is a StateVarsSwitch16 rather than a StateVarsSwitch, so code
    /// reading or writing it must use that type's API.
    /// </summary>
    private Galritra.Objects.StateVarsSwitch16 MicAutoNullSv;
    
    /// <summary>
    /// Being readonly, this timer can only be assigned in a constructor or initializer. A
    /// DispatcherTimer raises Tick on the dispatcher thread it belongs to, so its handler can touch
    /// WPF elements directly.
    /// </summary>
    private readonly DispatcherTimer RecallSafeTimer;
    private readonly Galritra.Objects.StateVarsSwitch UpdateProjectSettingsSv;

    #region User options
    /// <summary>
    /// Every user option switch in this region is readonly: the field cannot be repointed after
    /// construction, although the state variable object it refers to still changes value at run
    /// time.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch UserOption_AutoMuteVCASv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_AutoOnVCASv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeFaderVCASv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeMuteVCASv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeIO_PatchingInSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeIO_PatchingOutSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeOutputsSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeChannelModesSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeBusModesSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeHeadAmpSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_RecallSafeBrightnessSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_BusHightLightsSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_FocusHightLightsSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_BusFocus_On_and_UpSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_Global_B_InputSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_MonitorFollowSv;            // not used in dotnet surfaces
    private readonly Galritra.Objects.StateVarsSwitch UserOption_SurfaceLinkSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_VcaPopOut_RightOnScreenSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_AutoSaveSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_Monitor_Solo_selectSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_OSC_FreqSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_VCAColoursSv;
    private readonly Galritra.Objects.StateVarsSwitch UserOption_FaderDisplaySv;
    /// <summary>
    /// Public and not readonly, unlike the options around it, so code outside this class can
    /// replace the object this field refers to.
    /// </summary>
    public Galritra.Objects.StateVarsSwitch LayerPage_openSv;
    /// <summary>
    /// The two Waves size options are public readonly: other classes can read and subscribe to them
    /// but cannot swap the objects.
    /// </summary>
    public readonly Galritra.Objects.StateVarsSwitch UserOption_WavesLargeSv;
    public readonly Galritra.Objects.StateVarsSwitch UserOption_WavesSmallSv;
    #endregion

    #region AUTOMATION SV's
    /// <summary>
    /// Automation markers are declared in start/end pairs, one pair per line, for automation
    /// recall, buses, VCA recall and delay-group recall.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch Start_Of_AutoMationRecallSV,   End_Of_AutoMationRecallSV;
    private readonly Galritra.Objects.StateVarsSwitch Start_Of_BusesSV,              End_Of_BusesSV;
    private readonly Galritra.Objects.StateVarsSwitch Start_Of_VCA_Recall_SV,        End_Of_VCA_Recall_SV;
    private readonly Galritra.Objects.StateVarsSwitch Start_Of_DG_Recall_SV,         End_Of_DG_Recall_SV;
    #endregion

    #region MUTE SETUPS SV's
    /// <summary>
    /// Eight assigned mute setup switches, numbered 1 to 8, matching the eight mute blocks, resets,
    /// set-alls and names declared further down.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch AssignedMuteSetupSv1,      AssignedMuteSetupSv2,       AssignedMuteSetupSv3,     AssignedMuteSetupSv4;
    private readonly Galritra.Objects.StateVarsSwitch AssignedMuteSetupSv5,      AssignedMuteSetupSv6,       AssignedMuteSetupSv7,     AssignedMuteSetupSv8;

    #endregion

    #region VCA SETUP SV's
    /// <summary>
    /// Sixteen assigned VCA setup switches, numbered 1 to 16.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch AssignedVcaSetupSv1,       AssignedVcaSetupSv2,        AssignedVcaSetupSv3,      AssignedVcaSetupSv4;
    private readonly Galritra.Objects.StateVarsSwitch AssignedVcaSetupSv5,       AssignedVcaSetupSv6,        AssignedVcaSetupSv7,      AssignedVcaSetupSv8;
    private readonly Galritra.Objects.StateVarsSwitch AssignedVcaSetupSv9,       AssignedVcaSetupSv10,      AssignedVcaSetupSv11,     AssignedVcaSetupSv12;
    private readonly Galritra.Objects.StateVarsSwitch AssignedVcaSetupSv13,      AssignedVcaSetupSv14,      AssignedVcaSetupSv15,     AssignedVcaSetupSv16;
    #endregion

    #region DELAY GROUP SETUP SV's
    /// <summary>
    /// Sixteen assigned delay-group setup switches, lettered A to P rather than numbered.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch Assigned_DG_SetupSvA,      Assigned_DG_SetupSvB,      Assigned_DG_SetupSvC,     Assigned_DG_SetupSvD;
    private readonly Galritra.Objects.StateVarsSwitch Assigned_DG_SetupSvE,      Assigned_DG_SetupSvF,      Assigned_DG_SetupSvG,     Assigned_DG_SetupSvH;
    private readonly Galritra.Objects.StateVarsSwitch Assigned_DG_SetupSvI,      Assigned_DG_SetupSvJ,      Assigned_DG_SetupSvK,     Assigned_DG_SetupSvL;
    private readonly Galritra.Objects.StateVarsSwitch Assigned_DG_SetupSvM,      Assigned_DG_SetupSvN,      Assigned_DG_SetupSvO,     Assigned_DG_SetupSvP;
    #endregion

    #region MISC METERS
    /// <summary>
    /// Readonly, so it is assigned once during construction.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch AudioRackStatus;
    #endregion

    #region DISPLAY WINDOWS
    /// <summary>
    /// These window and reset switches are not readonly and may be assigned outside the
    /// constructor.
    /// </summary>
    private Galritra.Objects.StateVarsSwitch              RenameChannelWndCall,            RenameBusWndCall,             WndTopDisplay,
                                                       FactoryResetSW,                  SafeResetSW,                  UserOptionResetSW, 
                                                       VCAWndCall;
    #endregion

    #region CUES
    /// <summary>
    /// Seventeen cue-related switches share this one declaration. The navigation, edit, query and
    /// selection calls are all plain switches; only the list text and rename below are strings.
    /// </summary>
    private Galritra.Objects.StateVarsSwitch NextCueRemoteCall, LastCueRemoteCall, UpCueRemoteCall, DownCueRemoteCall, UpCueGetRemoteCall, DownCueGetRemoteCall,
                                          CurrentCueIndexGetCall, CueDeleteRemoteCall, CueAddRemoteCall, CueUpdateRemoteCall, CueInsertRemoteCall, LoadCueRemoteCall, 
                                          CueSelectionChangedCall, TotalNumberOfCues, IsCurrentRemoteCall, IsNextRemoteCall, IsLastRemoteCall;
    /// <summary>
    /// No access modifier is given, so C# makes these two string state variables private.
    /// </summary>
    Galritra.Objects.StateVarsString CueListStringRemoteCall, CueRenameRemoteCall;

    #endregion

    #region Bridge

    /// <summary>
    /// String state variable, so any payload it carries travels as text.
    /// </summary>
    private Galritra.Objects.StateVarsString BridgeClientData;

    #endregion
    #region SURFACE LINK
    // surface link modes used to pass physical surface mode to other surfaces
    public Galritra.Objects.StateVarsSwitch LeftMasterSurface, RightMasterSurface, CentreMasterSurface, LeftSlaveSurface, RightSlaveSurface, CentreSlaveSurface, RemoteSurface, AutoSurface;

    /// <summary>
    /// Declared apart from the other surface link modes but, like them, public and reassignable.
    /// </summary>
    public Galritra.Objects.StateVarsSwitch SamMasterSurface;
    public Galritra.Objects.StateVarsSwitch SamSlaveSurface;

    /// <summary>
    /// Private and reassignable, unlike the public link modes above.
    /// </summary>
    private Galritra.Objects.StateVarsSwitch ScrollLockforLeftSV, ScrollLockforRightSV, ShowCentralWindowsSV;
    #endregion

    /// <summary>
    /// A block state variable, so its value is a byte array rather than a switch or string.
    /// </summary>
    private readonly Galritra.Objects.StateVarsBlock Meterdata;

    /// <summary>
    /// One presence switch per rack; the class declares exactly two racks.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch Rack1PresentSv;
    private readonly Galritra.Objects.StateVarsSwitch Rack2PresentSv;

    #region MUTE SETUP
    /// <summary>
    /// One mute block per mute setup, numbered 1 to 8 like AssignedMuteSetupSv1 to
    /// AssignedMuteSetupSv8.
    /// </summary>
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv1;
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv2;
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv3;
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv4;
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv5;
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv6;
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv7;
    private readonly Galritra.Objects.StateVarsBlock MuteBlockSv8;
    /// <summary>
    /// A single clear-all switch, not one per setup, unlike the reset and set-all switches below.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch MuteCLEAR_AllSv1;
    private readonly Galritra.Objects.StateVarsSwitch MutegrpSetupMode;
    /// <summary>
    /// One reset switch for each of the eight mute setups.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv1;
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv2;
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv3;
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv4;
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv5;
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv6;
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv7;
    private readonly Galritra.Objects.StateVarsSwitch MuteResetSv8;
    /// <summary>
    /// One set-all switch for each of the eight mute setups.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv1;
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv2;
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv3;
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv4;
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv5;
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv6;
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv7;
    private readonly Galritra.Objects.StateVarsSwitch MuteSetAllSv8;
    /// <summary>
    /// Setup names are string state variables, one per mute setup.
    /// </summary>
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv1;
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv2;
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv3;
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv4;
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv5;
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv6;
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv7;
    private readonly Galritra.Objects.StateVarsString MuteSetupNameSv8;
    #endregion

    #region CENTRAL WINDOWS
    /// <summary>
    /// Public and not readonly, and it has no initializer here, so it stays null until some code
    /// assigns a list.
    /// </summary>
    public List<Window> CentralWindows;
    #endregion

    #region VCA SETUP
    /// <summary>
    /// VCA fields are declared in text order (1, 10 to 16, then 2 to 9). Field order has no effect
    /// here because none of these fields has an initializer.
    /// </summary>
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv1;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv10;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv11;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv12;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv13;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv14;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv15;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv16;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv2;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv3;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv4;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv5;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv6;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv7;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv8;
    private readonly Galritra.Objects.StateVarsBlock VcaBlockSv9;
    /// <summary>
    /// Delay-group blocks are lettered A to P, sixteen in all, matching the sixteen VCA blocks.
    /// </summary>
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvA;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvB;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvC;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvD;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvE;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvF;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvG;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvH;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvI;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvJ;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvK;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvL;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvM;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvN;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvO;
    private readonly Galritra.Objects.StateVarsBlock DG_BlockSvP;
    /// <summary>
    /// A single clear-all switch shared by all sixteen VCA setups.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch VcaCLEAR_AllSv1;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv1;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv10;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv11;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv12;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv13;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv14;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv15;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv16;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv2;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv3;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv4;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv5;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv6;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv7;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv8;
    private readonly Galritra.Objects.StateVarsSwitch VcaResetSv9;
    /// <summary>
    /// Delay-group reset switches, one for each letter A to P.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvA;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvB;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvC;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvD;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvE;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvF;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvG;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvH;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvI;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvJ;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvK;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvL;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvM;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvN;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvO;
    private readonly Galritra.Objects.StateVarsSwitch DG_ResetSvP;
    /// <summary>
    /// VCA set-all switches, one per VCA setup 1 to 16, again in text order.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv1;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv10;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv11;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv12;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv13;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv14;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv15;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv16;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv2;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv3;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv4;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv5;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv6;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv7;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv8;
    private readonly Galritra.Objects.StateVarsSwitch VcaSetAllSv9;
    /// <summary>
    /// Delay-group set-all switches, one for each letter A to P.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvA;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvB;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvC;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvD;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvE;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvF;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvG;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvH;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvI;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvJ;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvK;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvL;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvM;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvN;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvO;
    private readonly Galritra.Objects.StateVarsSwitch DG_SetAllSvP;
    /// <summary>
    /// The VCA setup mode switch; the delay-group mode switch is declared separately below.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch VcaSetupMode;
    /// <summary>
    /// VCA setup names as string state variables, one per setup 1 to 16.
    /// </summary>
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv1;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv10;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv11;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv12;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv13;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv14;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv15;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv16;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv2;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv3;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv4;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv5;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv6;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv7;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv8;
    private readonly Galritra.Objects.StateVarsString VcaSetupNameSv9;
    /// <summary>
    /// Delay-group setup names, one per letter A to P.
    /// </summary>
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvA;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvB;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvC;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvD;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvE;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvF;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvG;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvH;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvI;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvJ;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvK;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvL;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvM;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvN;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvO;
    private readonly Galritra.Objects.StateVarsString DG_SetupNameSvP;
    #endregion

    #region DELAY GROUP
    /// <summary>
    /// Delay groups have their own clear-all and setup-mode switches, separate from the VCA ones
    /// above.
    /// </summary>
    private readonly Galritra.Objects.StateVarsSwitch DelayGroupCLEAR_ALL;
    private readonly Galritra.Objects.StateVarsSwitch DelayGroupSetupMode;
    #endregion

    /// <summary>
    /// Public readonly automation mode switches: readable from other classes but fixed to one
    /// object after construction.
    /// </summary>
    public readonly Galritra.Objects.StateVarsSwitch AutoMationPreviewModeSv;
    public readonly Galritra.Objects.StateVarsSwitch AutoMationDefaultModeSv;
    #endregion

    #region WORKING FILE WATCHER, TIMERS ////////////////////////////////////////
    /// <summary>
    /// FileSystemWatcher raises its events on thread-pool threads, not the WPF dispatcher, so
    /// handlers that touch UI must marshal back to the dispatcher.
    /// </summary>
    private readonly FileSystemWatcher watcher;
    /// <summary>
    /// Starts null and holds a timer only once one is created.
    /// </summary>
    private DispatcherTimer timerStartupStatus = null;
    #endregion

    /// <summary>
    /// Static, so one event is shared by every CentreSurfaceDm instance rather than each instance
    /// having its own.
    /// </summary>
    private static event System.EventHandler<GalritraEventArgs> SvEvent;

    // get and re-set the instance of CentreSurfaceDm
    #region DM INSTANCE
    public static CentreSurfaceDm DM {
      // The first read builds a CentreSurfaceDm by calling the constructor with null and caches it
      // in instance. Every later read returns that same object until the setter clears it.
      get { return instance ?? (instance = new CentreSurfaceDm(null)); }
      // The assigned value is ignored and any assignment just clears the cache. For example, after
      // DM = someDm, the next read of DM constructs and returns a new instance, not someDm.
      set { instance = null; }
    }
    #endregion

    public Menu MainMenu { get; set; }

    /// <summary>
    /// Only code inside this class can replace the cue controller; other classes can only read it.
    /// </summary>
    public CueObj CueController { get; private set; }


    public ushort CurrentHandle { get; set; }

    public MainWindow MyMainWindows { get; set; }

    #region Recall Cues

    /// <summary>
    /// Holds the task for a last-cue recall so other code can check or await it; it is null until
    /// assigned.
    /// </summary>
    public Task RecallLastCueTask { get; set; }

    public Task RecallNextCueTask { get; set; }

    #endregion
    private CentreTouchScreenStatus centreScreenStatus = null;

    /// <summary>
    /// A plain pass-through to centreScreenStatus, which stays null until a caller sets it.
    /// </summary>
    public CentreTouchScreenStatus CentreScreenStatus {
      get { return centreScreenStatus; }
      set { centreScreenStatus = value; }
    }

   

    /// <summary>
    /// The finalizer passes false to Dispose. In the usual dispose pattern, false marks a finalizer
    /// call, where other managed objects must not be touched.
    /// </summary>
    ~CentreSurfaceDm() { Dispose(false); }

    #region SingleAssignments

    /// <summary>
    /// Reads and writes go straight to AutomationController, so using this before
    /// AutomationController is set throws NullReferenceException.
    /// </summary>
    public bool SingleAssignments {
      get { return AutomationController.SingleAssignments; }
      set { AutomationController.SingleAssignments = value; }
    }

    #endregion

    #region SURFACE LOCK ////////////////////////////////////////////////////////
    /// <summary>
    /// a number of system control functions lock surface gui updates and interaction
    /// </summary>
    private static bool SurfaceLocked { get; set; }
    /// <summary>
    /// Static like SurfaceLocked, so the lock state is shared across all instances.
    /// </summary>
    private static bool HardwareBootLocked { get; set; }
    #endregion
    /// <summary>
    /// Only the setter takes lock(this). Writes are therefore serialized with any other lock(this)
    /// section in the class, while reads are not locked.
    /// </summary>
    private bool AutoDataReady {
      get { return _autoDataReady;}
      set
      {
        lock(this)
        {
          _autoDataReady = value;
        }
      }
    }
    public static string SystemVersion {
      get {
        Version AppVersion = Assembly.GetExecutingAssembly().GetName().Version;
        return $"{AppVersion.Major}.{AppVersion.Minor}.{AppVersion.Build}.{AppVersion.Revision}";
      }
    }

    #region Automation Managment

    public AutomationCtrlObj AutomationController { get; set; }

    #endregion

    #region BUTTON HANDLERS ////////////////////////////////////////////////////////////////////////////////////////
    #endregion

    #region LONG OPERATION //////////////////////////////////////////////////////////////
    SharedUserControls.LongOperationVM LongOperationVM { get; set; }
    SharedUserControls.LongOperation  LongOperationWindow { get; set; }
    #endregion

    private CentreSurfaceDm MyDeviceManager { get; set; }

    /// <summary>
    /// A read-only view of svMap; callers cannot replace the map through this property.
    /// </summary>
    public SvMapCentre SvMap { get { return svMap; } }

    Galritra.Objects.SystemControllerObj SystemController { get; set; }

    // actually asigns services to all contols on the surface.  ut adds symentics of seting up a particular source and additional services to each control
    // inparative to default assignments

    public override void AssignControlToAudio(string surfaceCtrlName, string audioChannelName, ushort audioSubscriberSvID, ushort surfaceEventSvID, ushort surfaceStatusSvID, Galritra.Messages.Message.eEventMode EventMode) {
      // Any exception in the lookup or in either send is caught below and logged, never rethrown,
      // so the caller cannot tell the assignment failed.
      try {
        Galritra.Objects.BaseObject AC_Object;
        // TryGetValue leaves AC_Object null when surfaceCtrlName is not in ObjectNameMap. Reading
        // AC_Object.Handle below then throws, so an unknown control name ends in the logged error
        // and no message is sent.
        this.ObjectNameMap.TryGetValue(surfaceCtrlName, out AC_Object);
        // The first message goes to the audio channel's handle. It carries audioSubscriberSvID
        // together with the control's handle and surfaceStatusSvID.
        AudioSubscriptionMsg Msg = new AudioSubscriptionMsg {
          SrcHandle = Handle,
          DestHandle = GetAudioHandle(audioChannelName),
          SourceServerID = DeviceServerID,

          AudioSubscriberSvID = audioSubscriberSvID,

          SurfaceSubscriberSvID = surfaceStatusSvID,
          SurfaceSubscriberHandle = AC_Object.Handle
        };
        this.DmSendMessage(Msg);
        // The second message is sent only when surfaceEventSvID is not INT_NotSubscribed. It goes
        // to the control itself, with both server IDs set to this device, and carries the audio
        // handle, audioSubscriberSvID and the requested EventMode.
        if (surfaceEventSvID != INT_NotSubscribed) {
          SurfaceSubscriptionMsg Msg2 = new SurfaceSubscriptionMsg {
            SrcHandle = Handle,
            DestHandle = AC_Object.Handle,
            SourceServerID = DeviceServerID,
            DestServerID = DeviceServerID,

            SurfaceSubscriberSvID = surfaceEventSvID,

            AudioSubscriberSvID = audioSubscriberSvID,
            AudioSubscriberHandle = GetAudioHandle(audioChannelName),
            EventMode = EventMode
          };
          DmSendMessage(Msg2);
        }
      } catch (Exception e) {
        // Writes two log entries under the process name: a fixed "Assignment Error" line and then
        // the exception text. A stack dump follows. If the first message was already sent before
        // the failure, it is not withdrawn.
        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Assignment Error", ClassSettings.Default.ProcessName);
        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
        Galritra.Objects.BaseObject.dumpStack();
      }
    }

    /// <summary>
    /// A helper method used to attach some state variables.
    /// If the device is a stand alone device then the state variable is just added to the list of state variables that are
    /// processed by the device event handler.
    /// If this device is part of a surface it will create a mapping for  a surface state variable to the audio device state variable.
    /// </summary>
    /// <param name="svID">The device state variable id</param>
    /// <param name="svObj">The state variable object</param>
    /// <param name="handler">An optional handler you can attach to the event handler.  You can do this anytime though</param>
    public void AttachPercentageSv(CentreSurfaceDeviceIDs svID, float defaultPercent = 0f, System.EventHandler<GalritraEventArgs> handler = null) {
      // The percentage state variable starts at defaultPercent, which is 0 unless the caller
      // passes another value.
      AttachSv(svID, new Galritra.Objects.StateVarsPercentage(defaultPercent), handler);
    }
    public void AttachStringSv(CentreSurfaceDeviceIDs svID, System.EventHandler<GalritraEventArgs> handler = null, string DefaultData = " ")
    {
      // The default text is a single space, not an empty string, unless DefaultData is supplied.
      AttachSv(svID, new Galritra.Objects.StateVarsString(DefaultData), handler);
      
    }

    public void AttachBlockSv(CentreSurfaceDeviceIDs svID, System.EventHandler<GalritraEventArgs> handler = null, byte[] defaultData = null){
      // A null defaultData is replaced by a zero-length array, so StateVarsBlock is always built
      // from a real array.
      if (defaultData == null) {
        defaultData = new byte[0];
      }
      AttachSv(svID, new Galritra.Objects.StateVarsBlock(defaultData), handler);
    }
    /// <summary>
    /// see AttachedStateVars;
    /// </summary>
    public void AttachSwitchSv(CentreSurfaceDeviceIDs svID, System.EventHandler<GalritraEventArgs> handler = null, byte DefaultData = 0){
      // A switch state variable that starts at DefaultData, 0 when omitted.
      AttachSv(svID, new Galritra.Objects.StateVarsSwitch(DefaultData), handler);
    }
     public void AttachGainSv(CentreSurfaceDeviceIDs svID, float defaultgain=0f, System.EventHandler<GalritraEventArgs> handler = null) {
      // A gain state variable that starts at defaultgain, 0f when omitted; the handler goes to
      // AttachSv unchanged.
      AttachSv(svID, new Galritra.Objects.StateVarsGain(defaultgain), handler);
    }
  }
}
