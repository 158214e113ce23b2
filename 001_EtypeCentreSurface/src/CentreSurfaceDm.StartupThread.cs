/*
 * Runs the centre surface's startup sequence on a worker thread. It first registers a fixed system
 * assignment set that links this device to the audio rack and to the controller objects. It then
 * brings each controller's hardware input online and blocks until the audio status switch reports
 * Ready. Next it builds hidden setup windows on the UI dispatcher, checks settings, waits for
 * automation data, and resolves an active project, show and cue, creating defaults where stored
 * paths are missing. Later steps bind those windows to their setup objects, release the hardware
 * boot lock and start a low-priority backup thread. The power report and USB packets at the end
 * sit outside the try block, so they are sent even when startup throws.
 */
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa;
using MelriRa.Objects;
using MelriRa.Properties;
using LorroFen;
using EcoIndependentWindows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using Etype_CentreSurface.ViewModel;
using Ionic.Zip;
using System.Net.Sockets;
using System.Management;
using CyneVex;
using NAudio.Midi;
using NAudio.Wave;
using Visibility = System.Windows.Visibility;
using static Galritra.Globals;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// The whole sequence runs inside one try block. Any exception is logged as critical with a
        /// stack dump, and every remaining step in the block is skipped, but the power and USB
        /// sends after the catch still run.
        /// </summary>
        private void GoStartupThread()
        {
            // These buffers are declared outside the try because they are only filled and written
            // after it.
            byte[] data;
            byte[] usbData;
            try
            {
                Logger.Write("Running Startup Thread", ClassSettings.Default.ProcessName, 0, 0, TraceEventType.Information);
                AudioRunningFlag = true;
                // This sets the device-manager reference to this instance and makes the device its
                // own parent. Every assignment set, window and factory below receives
                // MyDeviceManager, so this has to come before them.
                MyDeviceManager = this;
                this.Parent = MyDeviceManager;
                // All the assignments below are collected into one set under the
                // system-assignments name and go live together when ActivateSet is called.
                AssignmentSet sas = new AssignmentSet(STR_SystemAssignments, MyDeviceManager);
                // Each call pairs this device's name with a target name and three numeric ids,
                // tagged as an audio-device connection that fires when a value changes. The ids
                // are kept exactly as given.
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 625, 408, 408, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 626, 409, 409, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 624, 407, 407, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 627, 410, 410, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 628, 411, 411, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 629, 412, 412, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 605, 405, 405, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 606, 406, 406, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged); 
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 117, 68, 68, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 118, 69, 69, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 123, 74, 74, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 124, 75, 75, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 119, 70, 70, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 120, 71, 71, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 121, 72, 72, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 122, 73, 73, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 376, 109, 109, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 378, 111, 111, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 379, 112, 112, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 392, 113, 113, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 578, 377, 377, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 579, 378, 378, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 653, 421, 421, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, Globals.STR_AudioRackName, 654, 422, 422, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);

                // Same pattern, aimed at the first entry of the VCA, mute and delay-group
                // controller name arrays, so each of those arrays must hold at least one name by
                // this point.
                sas.AddAssignment(this.Name, BaseObject.VcaControllerNames[0], 1, 114, 114, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, BaseObject.VcaControllerNames[0], 3, 277, 277, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, BaseObject.MuteControllerNames[0], 2, 279, 279, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, BaseObject.MuteControllerNames[0], 1, 115, 115, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[0], 1, 116, 116, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                sas.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[0], 3, 278, 278, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                // This monitor-controller assignment is always added. The five below are added
                // only when the mix-channel count is non-zero.
                sas.AddAssignment(this.Name, BaseObject.MonitorControllerName, 93, 401, 401, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                if (BaseObject.MaxMixChannels != 0)
                {
                    sas.AddAssignment(this.Name, BaseObject.MonitorControllerName, 92, 404, 404, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                    sas.AddAssignment(this.Name, BaseObject.MonitorControllerName, 91, 415, 415, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                    sas.AddAssignment(this.Name, BaseObject.MonitorControllerName, 85, 414, 414, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                    sas.AddAssignment(this.Name, BaseObject.MonitorControllerName, 84, 413, 413, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                    sas.AddAssignment(this.Name, BaseObject.MonitorControllerName, 94, 416, 416, Message.eConnectionControlCodes.AudioDevice, Message.eEventMode.ValueChanged);
                }
                // The set is activated only after every assignment, including the conditional
                // monitor ones, has been added.
                sas.ActivateSet();
                // Each controller registers its hardware input events and is then told the audio
                // rack is running. The pairs run in this fixed sequence, with ThreadStartFunction
                // between the power control and the mute group controller.
                AutomationController.AddHardwareEventsIn();
                PowerControl.addHardwareEventsIn();
                ThreadStartFunction();
                muteGroupController.addHardwareEventsIn();
                muteGroupController.AudioRackRunnin();
                vcaGroupController.addHardwareEventsIn();
                vcaGroupController.AudioRackRunnin();
                DelayGroupGroupController.addHardwareEventsIn();
                DelayGroupGroupController.AudioRackRunnin();
                SystemController.addHardwareEventsIn();
                SystemController.AudioRackRunnin();
                monitorController.addHardwareEventsIn();
                monitorController.AudioRackRunnin(); gpioController.addHardwareEventsIn();
                gpioController.AudioRackRunnin();
                // The settings library and cue ripple objects only get the rack-running call, with
                // no hardware event registration.
                settingsLibObj.AudioRackRunnin();
                cueRippleObj.AudioRackRunnin();
                // Extra surface objects are initialised and the VCA, mute, delay-group, automation
                // and miscellaneous assignments are made only after the controllers above are
                // live.
                InitialiseExtraSurfaceObjects();
                AssignVCASetup1();
                AssignMuteSetup1();
                AssignDelayGroupSetup1();
                AssignAutomation();
                AssignMisc();
                // Publishes the executing assembly's friendly version string into the CDC version
                // state variable.
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CdcVersionSV, SharedResources.Utils.GetFriendlyVersion(System.Reflection.Assembly.GetExecutingAssembly()), true);
                // Automation gets its rack-running notification here, after the assignments above,
                // unlike the other controllers.
                AutomationController.AudioRackRunning();
                // usbKey is assigned only when a drive letter is known, and the key is monitored
                // only if that drive reports ready.
                if (!string.IsNullOrEmpty(MainWindow.UsbDriveLetter))
                {
                    usbKey = new DriveInfo(MainWindow.UsbDriveLetter);
                    if (usbKey.IsReady)
                    {
                        MonitorUsbKey(MainWindow.UsbDriveLetter);
                    }
                }
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.AudioRuningCountSV, 1);
                DefaultDictionaries.CreateDefaultSettings();
                // Polls the audio status switch once a second with no timeout. The thread stays
                // here until the status equals Ready, so the window setup below starts only after
                // the rack has reported ready once.
                for (var audioStatus = (AudioDeviceStatus)GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.AudioStatusSWSV); audioStatus != AudioDeviceStatus.Ready; audioStatus = (AudioDeviceStatus)GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.AudioStatusSWSV))
                {
                    Console.WriteLine("Waiting Globals.AudioDeviceStatus.Ready");
                    Thread.Sleep(1000);
                }
                // WPF windows must be created on the dispatcher thread. Invoke blocks until each
                // window exists, so the window fields are set before the setup objects use them
                // further down. Top = -1900 with Left = 0 parks each window above the visible
                // area.
                Dispatcher.Invoke(() =>
                {
                    busesSetupWnd = new BusesSetupWndIW(MyDeviceManager);
                    busesSetupWnd.Left = 0;
                    busesSetupWnd.Topmost = true;
                    busesSetupWnd.Top = -1900;
                    busesSetupWnd.BusesSetupControl = BusesSetup;
                });
                Dispatcher.Invoke(() =>
                {
                    TalkBackSetupWnd = new TalkBackSetupWnd(MyDeviceManager);
                    TalkBackSetupWnd.Left = 0;
                    TalkBackSetupWnd.Topmost = true;
                    TalkBackSetupWnd.Top = -1900;
                    TalkBackSetupWnd.BusesSetupControl = TalkBackSetup;

                    // The talkback window is seeded from the monitor controller's state variable
                    // 24, read as a block, and keeps the controller's handle for later use.
                    StateVarsBlock TalkbackSetup = (StateVarsBlock)monitorController.getSV(24);
                    TalkBackSetupWnd.setupTalkbackGroup(TalkbackSetup.Data);
                    TalkBackSetupWnd.TalkbackObjHandle = monitorController.Handle;
                });
                Dispatcher.Invoke(() =>
                {
                    UserLayerWndSetup = new UserDefinedLayerWindow(MyDeviceManager, UserLayerSetup);
                    UserLayerWndSetup.Left = 0;
                    UserLayerWndSetup.Topmost = true;
                    UserLayerWndSetup.Top = -1900;
                });
                Dispatcher.Invoke(() =>
                {
                    SoloSafeSetupWnd = new SoloSafeSetupWnd(MyDeviceManager);
                    SoloSafeSetupWnd.Left = 0;
                    SoloSafeSetupWnd.Topmost = true;
                    SoloSafeSetupWnd.Top = -1900;
                    SoloSafeSetupWnd.SoloSetupControl = SoloSafeSetup;
                });
                // The selector is sized 1920×1080, then its Left is overwritten with its own
                // negative width (−1920) and it is hidden. It sits just off-screen to the left
                // rather than above like the others.
                Dispatcher.Invoke(() =>
                {
                    ChannelSelectorWnd = new ChannelsSelectorWnd(MyDeviceManager);
                    ChannelSelectorWnd.Height = 1080;
                    ChannelSelectorWnd.Width = 1920;
                    ChannelSelectorWnd.Left = ChannelSelectorWnd.Top = 0;
                    ChannelSelectorWnd.Left = -ChannelSelectorWnd.Width;
                    ChannelSelectorWnd.Visibility = Visibility.Hidden;
                    ChannelSelectorWnd.ChannelSelectorControl = ChannelSelector;
                });
                // This flag becomes true whenever a default project, show or location has to be
                // substituted. At the end it only decides whether EcoProp is saved.
                bool dontConvertAutomation = false;
                // When the counter check is enabled and fails, the throw jumps straight to the
                // catch, so no project, show or UI setup below takes place.
                if (EcoProp.PerformanceCounterCheck)
                {
                    if (PerfCountersCheck.Check())
                        Logger.Write("Registry performance counter check successful.");
                    else
                        throw new Exception("Registry performance counter check failed, try running command: loctrl /R");
                }
                else
                {
                    Logger.Write("Registry performance counter check DISABLED in user config");
                }
                // Sanity check the projects/shows
                if (EcoProp.SanityCheck())
                    Logger.Write("Application Settings Sanity Check failed - settings ignored.");
                // The active-or-selected switch is forced to Active before the project folders are
                // ensured and counted.
                EcoProp.ActiveOrSelectedSw = EcoProp.ActiveOrSelected.Active;
                // Ensures the project folder structure exists so that the project count and
                // lookups below have somewhere to read.
                EtypeDataCreator.EnsureProjectFoldersExist();
                // Wait for the Automation Data setup to be ready
                var sw = new Stopwatch();
                sw.Start();
                // Like the audio wait, this polls AutoDataReady every second with no timeout and
                // logs on each pass. The stopwatch only feeds the log line after the loop.
                while (AutoDataReady == false)
                {
                    Thread.Sleep(1000);
                    Logger.Write("Wait for AutoDataReady to be ready ");
                }
                Logger.Write($"Waited {(sw.Elapsed).Seconds} secs. for Automation Data");
                // Create Default Projects/Shows + Set Active project+show
                if (EtypeDataCreator.GetProjectsCount() == 0)
                {
                    // We don't have any projects so create a default one and show then save it all
                    Project.CreateProjectAndShow();
                    // With no projects at all, a default project and show are created. The
                    // location string returned by SetStringValue is then used to find that
                    // project's first show, whose name and location seed the show state variables.
                    string activeProjLocation = SetStringValue(CentreSurfaceDeviceIDs.ProjectLocationSV, Project.GetFirstProjectLocation(), true);
                    SetStringValue(CentreSurfaceDeviceIDs.TempStoreProjectNameDDSV, GetStringValue(CentreSurfaceDeviceIDs.ProjectName), true);
                    SetStringValue(CentreSurfaceDeviceIDs.ProjectNameDDSV, GetStringValue(CentreSurfaceDeviceIDs.ShowNameDDSV), true);
                    string showFileName = SetStringValue(CentreSurfaceDeviceIDs.ShowNameSV, Show.GetFirstShow(activeProjLocation).Name, true);
                    SetStringValue(CentreSurfaceDeviceIDs.TempStoreShowNameSV, showFileName, true);
                    SetStringValue(CentreSurfaceDeviceIDs.ShowLocationSV, Show.GetFirstShowLocation(activeProjLocation), true);
                    dontConvertAutomation = true;
                }
                else
                {
                    // When projects exist, a project and show are created only if no first project
                    // location can be found. The state variables are then loaded from EcoProp's
                    // stored active values, with temp-store copies taken from the freshly set
                    // names.
                    if (Project.GetFirstProjectLocation() == null)
                    {
                        Project.CreateProjectAndShow();
                    }
                    SetStringValue(CentreSurfaceDeviceIDs.ProjectLocationSV, EcoProp.ProjectActiveLocation, false);
                    SetStringValue(CentreSurfaceDeviceIDs.ProjectName, EcoProp.ProjectActiveName, false);
                    SetStringValue(CentreSurfaceDeviceIDs.TempStoreProjectNameDDSV, GetStringValue(CentreSurfaceDeviceIDs.ProjectName), true);

                    SetStringValue(CentreSurfaceDeviceIDs.ShowLocationSV, EcoProp.ShowActiveLocation, false);
                    SetStringValue(CentreSurfaceDeviceIDs.ShowNameSV, EcoProp.ShowActiveName, false);
                    SetStringValue(CentreSurfaceDeviceIDs.TempStoreShowNameSV, GetStringValue(CentreSurfaceDeviceIDs.ShowNameSV), true);

                }
                // Repairs a stale project path. If the stored location is empty or the directory
                // is gone, the first project is used, together with its first show location, or
                // with a newly created show when none is found.
                if (string.IsNullOrEmpty(EcoProp.ProjectActiveLocation) || !Directory.Exists(EcoProp.ProjectActiveLocation))
                {
                    SetStringValue(CentreSurfaceDeviceIDs.ProjectLocationSV, Project.GetFirstProjectLocation(), true);
                    var strFirstShowLocation = Show.GetFirstShowLocation(EcoProp.ProjectActiveLocation);
                    if (strFirstShowLocation != string.Empty)
                    {
                        SetStringValue(CentreSurfaceDeviceIDs.ShowLocationSV, strFirstShowLocation, true);
                    }
                    else
                    {
                        string shwFileName = Show.CreateShow(EcoProp.ProjectActiveName);
                    }
                    dontConvertAutomation = true;
                }
                // The project name is the last segment of the active location; for example, a
                // location ending in Projects\Demo gives "Demo".
                SetStringValue(CentreSurfaceDeviceIDs.ProjectName, Path.GetFileName(EcoProp.ProjectActiveLocation), true);

                // Repairs a stale show path the same way. A project and show are created, then the
                // first show location is used, or a new show is created when the lookup returns an
                // empty string.
                if (string.IsNullOrEmpty(EcoProp.ShowActiveLocation) || !File.Exists(EcoProp.ShowActiveLocation))
                {
                    Project.CreateProjectAndShow();
                    var strFirstShowLocation = Show.GetFirstShowLocation(EcoProp.ProjectActiveLocation);
                    if (strFirstShowLocation != string.Empty)
                    {
                        SetStringValue(CentreSurfaceDeviceIDs.ShowLocationSV, strFirstShowLocation, true);
                    }
                    else
                    {
                        SetStringValue(CentreSurfaceDeviceIDs.ShowLocationSV, Show.CreateShow(EcoProp.ProjectActiveName), true);
                    }
                    dontConvertAutomation = true;
                }
                // The show name is the file name without its extension; for example, Opening.show
                // gives "Opening". The temp-store copy is refreshed from it.
                SetStringValue(CentreSurfaceDeviceIDs.ShowNameSV, Path.GetFileNameWithoutExtension(EcoProp.ShowActiveLocation), true);
                SetStringValue(CentreSurfaceDeviceIDs.TempStoreShowNameSV, GetStringValue(CentreSurfaceDeviceIDs.ShowNameSV), true);


                // A missing or empty cue location is replaced by the first cue found under the
                // active project location combined with the active show name.
                if (string.IsNullOrEmpty(EcoProp.CurrentCueLocation) || !File.Exists(EcoProp.CurrentCueLocation))
                {
                    EcoProp.CurrentCueLocation = GetFirstCueLocation(Path.Combine(EcoProp.ProjectActiveLocation, EcoProp.ShowActiveName));
                }
                // EcoProp is persisted only when one of the branches above substituted a default.
                if (dontConvertAutomation)
                {
                    EcoProp.Save();
                }

                // The dump and the project/show refresh run before the resolved values are logged,
                // so the log reflects the final active state.
                AutoDump();
                RefreshProjectsAndShows();
                Logger.Write(string.Empty);
                Logger.Write($"ProjectActiveLocation  : {EcoProp.ProjectActiveLocation}");
                Logger.Write($"CurrentProjectName      : {EcoProp.ProjectActiveName}");
                Logger.Write($"ShowActiveLocation     : {EcoProp.ShowActiveLocation}");
                Logger.Write($"ShowActiveName         : {EcoProp.ShowActiveName}");
                Logger.Write($"CurrentCueLocation      : {EcoProp.CurrentCueLocation}");
                Logger.Write($"CurrentCueNumber        : {EcoProp.CurrentCueNumber}");
                Logger.Write($"CurrentCueName          : {EcoProp.CurrentCueName}");
                Logger.Write($"CurrentRecalledCue      : {EcoProp.CurrentRecalledCue}");
                // BeginInvoke only queues this UI work, so the worker carries on to
                // CreateNumberPadDisplay without waiting. CDC5 consoles get the CDC5 notification
                // bar plus menu extension buttons and LED refresh; other types get the standard
                // bar.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // need To have DM loaded before can set CentreScreenStatus
                    DisplayMainMenu();
                    NewShowVM.DisplayCuelist(MyDeviceManager);
                    if (CDC_Consoletype == eCDC_ConsoleType.CDC5)
                    {
                        notifactionBar = NotificationBarCDC5.Factory(MyDeviceManager);
                        ((NotificationBarCDC5)notifactionBar).Show();
                        DisplayMenuExtensionButtons();
                        MonitorControllerProperty.MenuClosedUpdateLeds(MenuEx.IShown);
                    }
                    else
                    {
                        notifactionBar = NotificationBar.Factory(MyDeviceManager);
                        ((NotificationBar)notifactionBar).Show();
                    }
                    // Racks are enabled on the notification bar only when ConsoleMode equals 1;
                    // every other mode disables them.
                    if (MyDeviceManager.ConsoleMode == 1)
                        notifactionBar.EnableRacks = true;
                    else
                        notifactionBar.EnableRacks = false;
                }));
                CreateNumberPadDisplay();
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The splash moves to 75 with the audio-rack initialising text.
                    Splasher.UpdateSplash(75, STR_AudioRackInitialising);
                }));
                // The status is read again rather than assumed. The splash closes, and the fader
                // and menu block further down runs, only when it is still Ready at this moment.
                var audioSuccess = (AudioDeviceStatus)GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.AudioStatusSWSV);
                if (audioSuccess == AudioDeviceStatus.Ready)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Splasher.CloseSplash();
                    }));
                }
                // store references in all the windows in DM
                BusesSetup.MapSVIdsToWndObjMap(MyDeviceManager.busesSetupWnd);
                // Each setup object first maps its state variable ids onto its window, which the
                // Invoke calls above have already created, and then builds an assignment set under
                // its own name.
                BusesSetup.CreateAssignementSetForBusesSetup(MyDeviceManager.BusesSetup.Name);
                TalkBackSetup.MapSVIdsToWndObjMap(MyDeviceManager.TalkBackSetupWnd);
                TalkBackSetup.CreateAssignementSetForBusesSetup(MyDeviceManager.TalkBackSetup.Name);
                SoloSafeSetup.MapSVIdsToWndObjMap(MyDeviceManager.SoloSafeSetupWnd);
                SoloSafeSetup.CreateAssignementSetForChannelsSetup(MyDeviceManager.SoloSafeSetup.Name);
                ChannelSelector.MapSVIdsToWndObjMap(MyDeviceManager.ChannelSelectorWnd);
                ChannelSelector.CreateAssignementSetForChannelsSetup(MyDeviceManager.ChannelSelector.Name);
                UserLayerSetup.MapSVIdsToWndObjMap(MyDeviceManager.UserLayerWndSetup);
                UserLayerSetup.CreateAssignementSetForPageSetup(MyDeviceManager.UserLayerSetup.Name);
                ChannelsSetup.MapSVIdsToWndObjMap(MyDeviceManager.channelsSetupWnd);
                ChannelsSetup.CreateAssignementSetForChannelsSetup(MyDeviceManager.ChannelsSetup.Name);

                Dispatcher.Invoke(() =>
                {
                    // The brightness window is created synchronously on the UI thread for the
                    // screen index held by App.
                    BrightnessWindow.Factory(App.ScreenIndex, MyDeviceManager);
                });
                DateTime lastSave;
                // When no snapshot is found, autosave is enabled and the project-settings state
                // variable is set to 1 and its subscribers notified.
                if (!AutoSnapshots.CheckForSnapShot(out lastSave))
                {
                    AutoSnapshots.EnableAutoSave = true;
                    UpdateProjectSettingsSv.Data = 1;
                    UpdateProjectSettingsSv.NotifySubscriber();
                }
                // The test server is created only when TestShutDown returns false.
                if (!BaseObject.TestShutDown())
                {
                    SurfaceTestServer = new TestServer(this);
                }
                // Local control is switched on before the boot lock is cleared, so hardware input
                // is accepted from here on.
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.LocalControlSW, 1);
                HardwareBootLocked = false;
                Logger.Write("Released HardwareBootLockout");
                // The power switch status is reset to 0, given red for off and green for on, then
                // set to 1. The null-conditionals skip these calls when the control or its switch
                // is null.
                PowerControl?.Power_SW?.updateSwitchStatus(0);
                PowerControl?.Power_SW?.SetOffOnColours(SwitchDrv.SwitchColours.RED, SwitchDrv.SwitchColours.GREEN);
                PowerControl?.Power_SW?.updateSwitchStatus(1);
                PowerControl.Power_SW?.updateSwitchStatus(1);
                // Runs the power control's shutdown handling with the PoweringOn type.
                PowerControl.ShutdownFunction(PowerControlObjects.Power.ShutdownType.PoweringOn);
                if (audioSuccess == AudioDeviceStatus.Ready)
                {
                    // Only with audio Ready: a fader driver built with zero arguments checks
                    // status, the centre screen enables and shows the menu, and the cue list is
                    // shown only on CDC5. Hardware switches are then refreshed and a default
                    // snapshot is saved.
                    FaderDrv fad = new FaderDrv(MyDeviceManager, 0, 0);
                    fad.CheckStatus();
                    DM.CentreScreenStatus.isMenuButtonEnabled = true;
                    DM.CentreScreenStatus.MenuDisplay = true;
                    DM.CentreScreenStatus.CueListDisplay = false;
                    if (CDC_Consoletype == eCDC_ConsoleType.CDC5)
                    {
                        DM.CentreScreenStatus.CueListDisplay = true;
                    }
                    DM.UpdateHWSwitches();
                    AutoSnapshots.SaveDefaultSnapshot(AutomationController);
                }

                // Automation backups run on their own thread at the lowest priority, so they
                // compete as little as possible with surface work. This thread starts only if
                // nothing above threw.
                var t1 = new Thread(() => AutoBackupThread(AutomationController));
                t1.Priority = System.Threading.ThreadPriority.Lowest;
                t1.Start();
            }
            catch (Exception ex)
            {
                // The exception is logged and the stack dumped but not rethrown, so execution
                // continues to the power and USB sends below.
                Logger.Write($"Exception {ex}", EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }

            // Send power info to audio rack
            PowerControl.ReportPowerStats(true);
            // Both calls pass true and run whether or not startup succeeded.
            PowerControl.SendUSB_ErrorTestCommand(true);

            // Two small packets are built whose second byte equals their own length (4 and 3).
            data = new byte[4] { (byte)'C', 4, (byte)'T', 1 };
            usbData = new byte[3] { (byte)'C', 3, (byte)'V' };
            // The four-byte packet goes to both the CDC6424 control client and the power control
            // client, and the three-byte packet only to the power client. Each write is skipped
            // when that client thread is null.
            UsbCDC6424ControlClientThread?.SurfaceUsbTD.WriteUsbData(data);
            UsbPowerControlClientThread?.SurfaceUsbTD.WriteUsbData(usbData);
            UsbPowerControlClientThread?.SurfaceUsbTD.WriteUsbData(data);
        }
    }
}
