/*
 * Runs the surface's whole startup sequence on the calling thread. It registers and activates the
 * system assignments to the audio rack and the first group controllers, then hooks each
 * controller's hardware events and tells it the rack is running. It waits by polling for the
 * global Ready status, then builds the setup windows through blocking Dispatcher.Invoke calls. It
 * waits for automation data, then settles the current project, show and cue locations into state
 * variables and EcoProp, saving EcoProp once if a fallback ran. Finally it shows the menu, maps
 * each setup object to its window, releases the hardware boot lockout and starts a low-priority
 * backup thread.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Ionic.Zip;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Threading;
using System.Diagnostics;
using EcoIndependentWindows;
using System.Reflection;
using SharedUserControls;
using SharedResources;
using LorroFen;
using LorroFen.Data;
using Etype_CentreSurface.Events;
using Etype_CentreSurface.ViewModel;
using Microsoft.Surface.Presentation.Controls;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// Steps run strictly in order inside one try block, so an exception at any step skips
        /// every later step in the block. It is logged at Critical with a stack dump and not
        /// rethrown. The power statistics and USB enable writes after the catch run in both cases.
        /// </summary>
        private void GoStartupThread()
        {
            try
            {
                Logger.Write("Running Startup Thread", MelriRa.Properties.ClassSettings.Default.ProcessName, 0, 0, TraceEventType.Information);

                base.AudioRunningFlag = true;
                // The device acts as its own manager and parent, so MyDeviceManager must be set
                // before the AssignmentSet below is constructed with it.
                MyDeviceManager = this;
                base.Parent = this;
                // Each AddAssignment call takes this device's name, a remote name, three numbers
                // and a bidirectional, normal-event mode; in every entry here the last two numbers
                // are equal. Entries link this device to the audio rack and to index 0 of the VCA,
                // mute and delay group controller name arrays, plus the monitor controller.
                AssignmentSet assigsetSysAssigs = new AssignmentSet(STR_SystemAssignments, MyDeviceManager);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 625, 408, 408, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 626, 409, 409, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 624, 407, 407, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 627, 410, 410, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 628, 411, 411, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 629, 412, 412, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 605, 405, 405, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 606, 406, 406, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 117, 68, 68, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 118, 69, 69, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 123, 74, 74, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 124, 75, 75, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 119, 70, 70, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 120, 71, 71, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 121, 72, 72, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 122, 73, 73, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 376, 109, 109, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 378, 111, 111, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 379, 112, 112, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 392, 113, 113, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 578, 377, 377, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 579, 378, 378, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 653, 421, 421, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, Globals.STR_AudioRackName, 654, 422, 422, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, VcaControllerNames[0],      1, 114, 114, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, VcaControllerNames[0],      3, 277, 277, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, MuteControllerNames[0],     2, 279, 279, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, MuteControllerNames[0],     1, 115, 115, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, DelaygroupControllerNames[0], 1, 116, 116, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, DelaygroupControllerNames[0], 3, 278, 278, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                assigsetSysAssigs.AddAssignment(Name, MonitorControllerName, 93, 401, 401, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                // The five extra monitor assignments are added only when MaxMixChannels is
                // non-zero; with zero mix channels the monitor controller gets just the single
                // assignment above.
                if (MaxMixChannels!=0)
                {
                    assigsetSysAssigs.AddAssignment(Name, MonitorControllerName, 92, 404, 404, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                    assigsetSysAssigs.AddAssignment(Name, MonitorControllerName, 91, 415, 415, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                    assigsetSysAssigs.AddAssignment(Name, MonitorControllerName, 85, 414, 414, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                    assigsetSysAssigs.AddAssignment(Name, MonitorControllerName, 84, 413, 413, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                    assigsetSysAssigs.AddAssignment(Name, MonitorControllerName, 94, 416, 416, Message.eConnectionControlCodes.Bidirectional, Message.eEventMode.Normal);
                }
                // Activation comes after every addition, including the conditional monitor
                // entries, so the set is complete when activated.
                assigsetSysAssigs.ActivateSet();
                AutomationController.AddHardwareEventsIn();

                PowerControl.addHardwareEventsIn();
                ThreadStartFunction();
                // Each group controller first has its hardware events hooked and then gets
                // AudioRackRunnin, in pairs and in a fixed order: mute, VCA, delay group, system,
                // monitor and GPIO.
                muteGroupController.addHardwareEventsIn();
                muteGroupController.AudioRackRunnin();

                vcaGroupController.addHardwareEventsIn();
                vcaGroupController.AudioRackRunnin();

                DelayGroupGroupController.addHardwareEventsIn();
                DelayGroupGroupController.AudioRackRunnin();

                SystemController.addHardwareEventsIn();
                SystemController.AudioRackRunnin();

                monitorController.addHardwareEventsIn();
                monitorController.AudioRackRunnin();

                gpioController.addHardwareEventsIn();
                gpioController.AudioRackRunnin();

                // The settings library and cue ripple objects get only AudioRackRunnin, with no
                // hardware event hookup.
                settingsLibObj.AudioRackRunnin();
                cueRippleObj.AudioRackRunnin();

                // Extra surface objects are initialised after every controller above has been told
                // the rack is running and before the VCA, mute and delay group setups are
                // assigned.
                InitialiseExtraSurfaceObjects();

                AssignVCASetup1();
                AssignMuteSetup1();
                AssignDelayGroupSetup1();

                AssignAutomation();
                AssignMisc();

                // Assign the friendly version to the Surface
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SurfVersionStr, SharedResources.Utils.GetFriendlyVersion(Assembly.GetExecutingAssembly()));
                
                // Unlike the other controllers, the automation controller is told the rack is
                // running only after the version string and the Assign calls, not right after its
                // event hookup.
                AutomationController.AudioRackRunning();

                // With a drive letter supplied, usbKey is set even if the drive is not ready.
                // Monitoring starts only when DriveInfo reports IsReady.
                if (!string.IsNullOrEmpty(MainWindow.UsbDriveLetter))
                {
                    usbKey = new DriveInfo(MainWindow.UsbDriveLetter);
                    if (usbKey.IsReady)
                        MonitorUsbKey(MainWindow.UsbDriveLetter);              
                }
                // MainAppLoaded is published before the wait loop below, which polls the global
                // status switch until it reads Ready.
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MainAppGlobal_OK, (byte)Galritra.Globals.AudioDeviceStatus.MainAppLoaded);
                DefaultDictionaries.CreateDefaultSettings();

                // Polls once a second with no timeout. If the status never reaches Ready, this
                // thread blocks here and nothing after it runs, including window creation.
                while (GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CDC630_Global_OK) != (byte)Galritra.Globals.AudioDeviceStatus.Ready)
                {
                    Console.WriteLine("Waiting Globals.AudioDeviceStatus.Ready");
                    Thread.Sleep(1000);
                }

                // Each setup window is created through Dispatcher.Invoke, which blocks until the
                // UI thread has built it. The windows therefore exist before they are mapped to
                // state variables further down. A Top of -1900 places them far above the screen
                // origin.
                Dispatcher.Invoke(new Action(() =>
                {
                    busesSetupWnd = new BusesSetupWndIW(this);
                    busesSetupWnd.Left = 0;
                    busesSetupWnd.Topmost = true;
                    busesSetupWnd.Top = -1900;

                    busesSetupWnd.BusesSetupControl = this.BusesSetup;
                }));

                Dispatcher.Invoke(new Action(() =>
                {
                    this.TalkBackSetupWnd = new TalkBackSetupWnd(this);

                    TalkBackSetupWnd.Left = 0;
                    TalkBackSetupWnd.Topmost = true;
                    TalkBackSetupWnd.Top = -1900;
                    TalkBackSetupWnd.BusesSetupControl = this.TalkBackSetup;
                    // State variable 24 of the monitor controller is cast to StateVarsBlock; a
                    // different type there would throw InvalidCastException and end startup
                    // through the catch. Its Data seeds the talkback group, and the window keeps
                    // the controller's handle.
                    var sv = (StateVarsBlock)monitorController.getSV(24);
                    TalkBackSetupWnd.setupTalkbackGroup(sv.Data);
                    TalkBackSetupWnd.TalkbackObjHandle = monitorController.Handle;

                }));

                Dispatcher.Invoke(new Action(() =>
                {
                    this.UserLayerWndSetup = new UserDefinedLayerWindow(this, this.UserLayerSetup);
                    UserLayerWndSetup.Left = 0;
                    UserLayerWndSetup.Topmost = true;
                    UserLayerWndSetup.Top = -1900;
                }));


                Dispatcher.Invoke(new Action(() =>
                {
                    this.SoloSafeSetupWnd = new SoloSafeSetupWnd(this);

                    SoloSafeSetupWnd.Left = 0;
                    SoloSafeSetupWnd.Topmost = true;
                    SoloSafeSetupWnd.Top = -1900;

                    SoloSafeSetupWnd.SoloSetupControl = this.SoloSafeSetup;
                }));

                // Unlike the other windows, the channel selector is sized 1920 by 1080 at the
                // origin and hidden, instead of being moved off screen.
                Dispatcher.Invoke(new Action(() =>
                {
                    this.ChannelSelectorWnd = new ChannelsSelectorWnd(this);

                    ChannelSelectorWnd.Height = 1080;
                    ChannelSelectorWnd.Width = 1920;
                    ChannelSelectorWnd.Left = ChannelSelectorWnd.Top = 0;

                    ChannelSelectorWnd.Visibility = Visibility.Hidden;

                    this.ChannelSelectorWnd.ChannelSelectorControl = this.ChannelSelector;
                }));

                // Becomes true when any project or show fallback below runs; a cue location change
                // alone does not set it. EcoProp is then saved at most once, after all fallbacks.
                bool needForSave = false;

                // When the check is enabled, a failed check throws. That skips the rest of the try
                // block, so no project resolution, menu or boot lockout release follows.
                if(EcoProp.PerformanceCounterCheck)
                {
                    if (PerfCountersCheck.Check())
                        Logger.Write("Registry performance counter check successful.");
                    else
                        throw new Exception("Registry performance counter check failed, try running command: loctrl /R");
                } else
                {
                    Logger.Write("Registry performance counter check DISABLED in user config");
                }

                // A true result from SanityCheck is treated as failure, but only a log line is
                // written and startup continues.
                if (EcoProp.SanityCheck())
                {
                    Logger.Write("Application Settings Sanity Check failed - settings ignored.");
                }                

                EcoProp.ActiveOrSelectedSw = EcoProp.ActiveOrSelected.Selected;

                EtypeDataCreator.EnsureProjectFoldersExist();

                /* Test for the automation data ready
                 * 
                 */
                DateTime startTest = DateTime.Now;
                // Polls AutoDataReady every second with no timeout, logging each pass. The elapsed
                // time is logged in whole seconds because the cast to int truncates; for example,
                // 3.7 seconds logs as 3.
                while (!AutoDataReady)
                {
                    //wait for the automation data to be ready
                    Thread.Sleep(1000);
                    Logger.Write("Wait for AutoDataReady to be ready ");
                }

                Logger.Write($"Waited {((int)(DateTime.Now - startTest).TotalSeconds).ToString()} secs. for Automation Data");

                // With no projects, a default project and show are created and their first
                // locations are copied into the current project and show state variables. The
                // return values of SetStringValue feed projLocation and showName.
                if (EtypeDataCreator.GetProjectsCount() == 0)
                {
                    //There are no projects, build a default Project and Show and save it to disk!!

                    Project.CreateProjectAndShow();

                    var projLocation = SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProjectLocation, Project.GetFirstProjectLocation());

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProjectFileName, GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProject));

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowFileName, GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShow));

                    var showName = SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowActiveName, Show.GetFirstShow(projLocation).Name);

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowName, showName);

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowLocation, Show.GetFirstShowLocation(projLocation));

                    needForSave = true;

                }
                else
                {
                    // Even when projects exist, a default project and show are created if no first
                    // project location can be found.
                    if (Project.GetFirstProjectLocation() == null)
                    {
                        Project.CreateProjectAndShow();
                    }

                    // The stored EcoProp project and show values are loaded into the state
                    // variables. The third argument is false for direct values and true for the
                    // two entries copied from other state variables.
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProjectLocation, EcoProp.ProjectActiveLocation, false);

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProject, EcoProp.ProjectActiveName, false);

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProjectFileName, GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProject), true);

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowLocation, EcoProp.ShowActiveLocation, false);

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowActiveName, EcoProp.ShowActiveName, false);

                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowName, GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowActiveName), true);

                }

                
                // Fallback for an empty or missing project folder. The first project location
                // becomes current and its first show is used. When GetFirstShowLocation returns an
                // empty string, a show is created instead and CurrentShowLocation is left
                // unchanged here.
                if (String.IsNullOrEmpty(EcoProp.ProjectActiveLocation) || !Directory.Exists(EcoProp.ProjectActiveLocation))
                {
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProjectLocation, Project.GetFirstProjectLocation(), true);

                    var showLocation = Show.GetFirstShowLocation(EcoProp.ProjectActiveLocation);
                    

                    if (showLocation != String.Empty)
                    {
                        SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowLocation, showLocation, true);
                    } else
                    {
                        //There are no show folders!! auto make one
                        Show.CreateShow(EcoProp.ProjectActiveName);
                        
                    }

                    needForSave = true;
                }

                // The project name is rederived from the last segment of ProjectActiveLocation;
                // for example, a location ending in Projects\Demo gives Demo.
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProject, Path.GetFileName(EcoProp.ProjectActiveLocation), true);

                // An empty or missing show file triggers CreateProjectAndShow, then the first show
                // in the active project becomes current. When there is none, the location returned
                // by CreateShow is stored instead.
                if (String.IsNullOrEmpty(EcoProp.ShowActiveLocation) || !File.Exists(EcoProp.ShowActiveLocation))
                {
                    Project.CreateProjectAndShow();

                    var showLocation = Show.GetFirstShowLocation(EcoProp.ProjectActiveLocation);

                    if (showLocation != String.Empty)
                    {
                        SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowLocation, showLocation);
                    }
                    else
                    {
                        SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowLocation, Show.CreateShow(EcoProp.ProjectActiveName));
                    }
                    needForSave = true;
                }

                // Show names are rederived from the show file name without its extension; for
                // example, Main.xml gives Main. CurrentShowName is then copied from
                // CurrentShowActiveName.
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowActiveName, Path.GetFileNameWithoutExtension(EcoProp.ShowActiveLocation));
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowName, GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentShowActiveName));

                // A missing cue file is replaced by the first cue found under the active project
                // folder combined with the active show name.
                if (String.IsNullOrEmpty(EcoProp.CurrentCueLocation) || !File.Exists(EcoProp.CurrentCueLocation))
                {
                    EcoProp.CurrentCueLocation = GetFirstCueLocation(Path.Combine(EcoProp.ProjectActiveLocation, EcoProp.ShowActiveName));
                }

                if (needForSave)
                {
                    EcoProp.Save();
                }

                // The auto dump and project and show refresh run only after every path above is
                // settled, and the final values are logged for diagnosis.
                AutoDump();
                RefreshProjectsAndShows();

                Logger.Write(string.Empty);
                Logger.Write(string.Format("ProjectActiveLocation  : {0}", EcoProp.ProjectActiveLocation));
                Logger.Write(string.Format("CurrentProjectName      : {0}", EcoProp.ProjectActiveName));
                Logger.Write(string.Format("ShowActiveLocation     : {0}", EcoProp.ShowActiveLocation));
                Logger.Write(string.Format("ShowActiveName         : {0}", EcoProp.ShowActiveName));
                Logger.Write(string.Format("CurrentCueLocation      : {0}", EcoProp.CurrentCueLocation));
                Logger.Write(string.Format("CurrentCueNumber        : {0}", EcoProp.CurrentCueNumber));
                Logger.Write(string.Format("CurrentCueName          : {0}", EcoProp.CurrentCueName));
                Logger.Write(string.Format("CurrentRecalledCue      : {0}", EcoProp.CurrentRecalledCue));

                // BeginInvoke queues the menu and notification bar setup without waiting, so the
                // steps after it may run before this UI work finishes.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    DisplayMainMenu();

                    NewShowVM.DisplayCuelist(MyDeviceManager);

                    // TP_C5 consoles get the CDC5 notification bar, the menu extension buttons and
                    // a monitor LED update; every other console type gets the standard bar.
                    if ((BaseObject.eCDC_ConsoleType)Galritra.Objects.BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.TP_C5)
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

                    // Racks are enabled on the notification bar only when ConsoleMode is exactly
                    // 1.
                    if (MyDeviceManager.ConsoleMode == 1)
                        notifactionBar.EnableRacks = true;
                    else
                        notifactionBar.EnableRacks = false;
                }));

                CreateNumberPadDisplay();

                // The splash update is queued without waiting, like the splash close below.
                Dispatcher.BeginInvoke(new Action(() => {
                    Splasher.UpdateSplash(75, STR_AudioRackInitialising); }));

                // The global status is read once and reused, both to close the splash and to gate
                // the fader check and snapshot block near the end.
                var globalStatus = GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CDC630_Global_OK);

                // The splash is closed only when the status reads Ready at this read; otherwise it
                // stays at 75.
                if (globalStatus == (byte)Galritra.Globals.AudioDeviceStatus.Ready)
                {
                    //all OK dont show the splash
                    Dispatcher.BeginInvoke(new Action(() => { Splasher.CloseSplash(); }));
                }

                ((BusCommonObj)BusesSetup).MapSVIdsToWndObjMap(MyDeviceManager.busesSetupWnd);
                // Each setup object maps its state variable IDs to its window and then builds an
                // assignment set under its own name. The blocking Invoke calls above ensure those
                // windows exist by now.
                BusesSetup.CreateAssignementSetForBusesSetup(MyDeviceManager.BusesSetup.Name);

                ((BusCommonObj)TalkBackSetup).MapSVIdsToWndObjMap(MyDeviceManager.TalkBackSetupWnd);
                TalkBackSetup.CreateAssignementSetForBusesSetup(MyDeviceManager.TalkBackSetup.Name);

                SoloSafeSetup.MapSVIdsToWndObjMap(MyDeviceManager.SoloSafeSetupWnd);
                SoloSafeSetup.CreateAssignementSetForChannelsSetup(MyDeviceManager.SoloSafeSetup.Name);

                ChannelSelector.MapSVIdsToWndObjMap(MyDeviceManager.ChannelSelectorWnd);
                ChannelSelector.CreateAssignementSetForChannelsSetup(MyDeviceManager.ChannelSelector.Name);

                UserLayerSetup.MapSVIdsToWndObjMap(MyDeviceManager.UserLayerWndSetup);
                UserLayerSetup.CreateAssignementSetForPageSetup(MyDeviceManager.UserLayerSetup.Name);

                ChannelsSetup.MapSVIdsToWndObjMap(MyDeviceManager.channelsSetupWnd);
                ChannelsSetup.CreateAssignementSetForChannelsSetup(MyDeviceManager.ChannelsSetup.Name);

                // The brightness window is created synchronously on the UI thread for the screen
                // index held by App.ScreenIndex.
                Dispatcher.Invoke(new Action(() =>
                {
                    BrightnessWindow.Factory(App.ScreenIndex,MyDeviceManager);
                    
                }));
                
                DateTime pointInTime;
                // When no snapshot is found, autosave is enabled. Writing 1 to
                // UpdateProjectSettingsSv and notifying its subscriber then triggers a save.
                if (!AutoSnapshots.CheckForSnapShot(out pointInTime))
                {
                    AutoSnapshots.EnableAutoSave = true;
                    UpdateProjectSettingsSv.Data = 0x01;                // trigger the autosave
                    UpdateProjectSettingsSv.NotifySubscriber();
                }

                // The test server is created only when TestShutDown returns false.
                if (!BaseObject.TestShutDown())
                    SurfaceTestServer = new TestServer(this);

                // Setting HardwareStart and clearing HardwareBootLocked end the boot lockout. The
                // power switch is then written off, given off and on colours, and written on.
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.HardwareStart, 0x01);
                HardwareBootLocked = false;

                Logger.Write("Released HardwareBootLockout");
                // The null-conditional operators skip the switch calls when PowerControl or its
                // Power_SW is null.
                PowerControl?.Power_SW?.updateSwitchStatus(0x00);
                PowerControl?.Power_SW?.SetOffOnColours(SwitchDrv.SwitchColours.OFF,SwitchDrv.SwitchColours.On);             
                PowerControl?.Power_SW?.updateSwitchStatus(0x01);
                PowerControl.Power_SW?.updateSwitchStatus(0x01);

                PowerControl.ShutdownFunction(3);
                // Runs only when the status read earlier was Ready. It checks fader status, shows
                // the menu with the cue list hidden except on TP_C5, updates the hardware switches
                // and saves a default snapshot.
                if (globalStatus == (byte)Galritra.Globals.AudioDeviceStatus.Ready)
                {
                    var cl = new FaderDrv(MyDeviceManager, 0, 0);
                    cl.CheckStatus();
                    DM.CentreScreenStatus.isMenuButtonEnabled = true;
                    DM.CentreScreenStatus.MenuDisplay = true;
                    DM.CentreScreenStatus.CueListDisplay = false;
                    if ((BaseObject.eCDC_ConsoleType)Galritra.Objects.BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.TP_C5)
                    {
                        DM.CentreScreenStatus.CueListDisplay = true;
                    }
                    DM.UpdateHWSwitches();
                    AutoSnapshots.SaveDefaultSnapshot(this.AutomationController);
                }

                // Automatic backups run on a separate lowest-priority thread started last. It is
                // not marked as background, so as a foreground thread it can keep the process
                // alive.
                var thread = new Thread(new ThreadStart(() => AutoBackupThread(this.AutomationController)));
                thread.Priority = ThreadPriority.Lowest;
                thread.Start();

            }
            catch (Exception excp)
            {
                // Logs the full exception at Critical under the process name, then dumps the
                // stack. Execution continues after the catch instead of rethrowing.
                Logger.Write(String.Format("Exception {0}", excp), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
                BaseObject.dumpStack();
            }

            // These calls run whether or not the try block completed.
            PowerControl.ReportPowerStats(true);
            PowerControl.SendUSB_ErrorTestCommand(true);

            // Two fixed command byte sequences are prepared. The control sequence goes to both the
            // CDC6424 control client and the power control client, and the status sequence only to
            // the power control client.
            var cdc6424controlenable = new byte[] { 0x43, 0x04, 0x54, 0x01 };
            var cdc6424statusenable = new byte[] { 0x43, 0x03, 0x56 };

            // Each write is skipped when its client thread is null.
            UsbCDC6424ControlClientThread?.SurfaceUsbTD.WriteUsbData(cdc6424controlenable);
            UsbPowerControlClientThread?.SurfaceUsbTD.WriteUsbData(cdc6424statusenable);
            UsbPowerControlClientThread?.SurfaceUsbTD.WriteUsbData(cdc6424controlenable);

        }

    }
}
