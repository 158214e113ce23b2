/*
 * Handles the centre surface's recall notifications and its user-option and state-variable
 * callbacks. A recall start records the time, sets the cue-replay lockout and starts
 * RecallSafeTimer. Either that timer's callback or End_Of_AudioRecall_Function with value 2 clears
 * the lockout and re-enables next/previous on a background task. The other Notify methods set a
 * switch state variable to 1 and notify its subscribers. The user-option handlers refresh pages on
 * MainMenu only when the menu and page exist, and some create the user options page through its
 * factory. SendMidiEvents turns cue events into MIDI transmissions or GPIO hardware events.
 */
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using LorroFen.Model;
using CyneVex;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region Constant

        static readonly int meterMods = 6;

        /// <summary>
        /// Static buffers of one byte per input meter channel, shared by every instance of the
        /// class.
        /// </summary>
        static readonly byte[] RawMeterBlockInputA = new byte[BaseObject.MaxInputMeterChannels];
        static readonly byte[] RawMeterBlockInputB = new byte[BaseObject.MaxInputMeterChannels];

        static readonly byte[] RawMeterBlockInputC = new byte[BaseObject.MaxInputMeterChannels];

        static readonly byte[] RawMeterBlockInputComp = new byte[BaseObject.MaxInputMeterChannels];

        static readonly byte[] RawMeterBlockInputD = new byte[BaseObject.MaxInputMeterChannels];

        /// <summary>
        /// This block and the ones after it hold twice the input meter channel count.
        /// </summary>
        static readonly byte[] RawMeterBlockInputGateState = new byte[BaseObject.MaxInputMeterChannels * 2];

        static readonly byte[] RawMeterBlockLCR = new byte[BaseObject.MaxInputMeterChannels * 2];

        static readonly byte[] RawMeterBlockMonitors = new byte[BaseObject.MaxInputMeterChannels * 2];

        static readonly byte[] RawMeterBlockOutput = new byte[BaseObject.MaxInputMeterChannels * 2];

        static readonly byte[] RawMeterBlockOutputComp = new byte[BaseObject.MaxInputMeterChannels * 2];

        /// <summary>
        /// Static map from state variable id to handler; it starts empty and is shared by all
        /// instances.
        /// </summary>
        static readonly Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, EventHandler<EventArgs.SvEventArgs>> svFunctionMap =
            new Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, EventHandler<EventArgs.SvEventArgs>>();

        #endregion
        #region class variables
        /// <summary>
        /// Public and static, so any code that locks on it takes the same lock across instances.
        /// </summary>
        public static object CueListLock = new object();
        public static object ExportFileLock = new object();
        private static bool AudioInitFlag = false;
        private static byte[] MeterdataCopy = new byte[1000];
        private static byte Rack1Present = 0;
        private static byte Rack2Present = 0;

        #endregion
        public void NotifyStartOfRecall()
        {
            Logger.Write(String.Format("Notify Start Of Recall Time :  {0}:{1}", DateTime.Now.Second, DateTime.Now.Millisecond));
            // NotifyEndOfRecall subtracts this time to report how long the recall took.
            timeOfRecall = DateTime.Now;
            // The entry must exist and be a StateVarsSwitch, or the cast and Data write below
            // throw.
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.AutomationRecallStarted, out StateVars Lock_sv);
            // The lockout stays set until RecallSafeTimeoutCallBack or End_Of_AudioRecall_Function
            // with value 2 clears it.
            AutomationController.CueReplayLockout = true;
            RecallSafeTimer.Start();
            ((StateVarsSwitch)Lock_sv).Data = 1;
            Lock_sv.NotifySubscriber();
        }

        public void RecallSafeTimeoutCallBack(object sender, System.EventArgs e)
        {
            Logger.Write(String.Format("RecallSafeTimeoutCallBack Event"));

            // Stopping the timer makes the callback run once per recall start instead of
            // repeating.
            RecallSafeTimer.Stop();
            AutomationController.CueReplayLockout = false;
            // The UI reset runs on a thread-pool task, so this callback returns without waiting
            // for UpdateHWSwitches.
            System.Threading.Tasks.Task.Run(() =>
            {
                DM.CentreScreenStatus.IsNextEnabled = true;
                DM.CentreScreenStatus.IsPreviousEnabled = true;
                DM.CentreScreenStatus.Next = false;
                DM.CentreScreenStatus.Previous = false;
                UpdateHWSwitches();
            });


        }

        /// <summary>
        /// Only sets the open flag to 1; NotifyEndOfBuses signals closing on a separate state
        /// variable and never resets this one.
        /// </summary>
        public void NotifyStartOfBuses()
        {
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BusConnectionsWindowIsOpen, out StateVars swV);
            ((StateVarsSwitch)swV).Data = 1;
            swV.NotifySubscriber();
        }

        public void NotifyEndOfBuses()
        {
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BusConnectionsWindowClosed, out StateVars swV);
            ((StateVarsSwitch)swV).Data = 1;
            swV.NotifySubscriber();
        }

        public void NotifyEndOfRecall(bool RecallStatus)
        {

            // The elapsed time is computed even when RecallStatus is false, but it is only logged
            // on success. Example: start at 10.000 s and end at 12.345 s logs 2.345 seconds.
            TimeSpan elapsedTime = (DateTime.Now - timeOfRecall);
            // A failed recall (false) produces no log line and no finished notification.
            if (RecallStatus)
            {
                Logger.Write(String.Format("Notify End Of Recall Time :  {0}:{1} - Total Recall Time : {2:F3} seconds. ", DateTime.Now.Second, DateTime.Now.Millisecond, (float)elapsedTime.TotalMilliseconds / 1000.0));
                SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.AutomationRecallFinished, out StateVars swV);
                ((StateVarsSwitch)swV).Data = 1;
                swV.NotifySubscriber();
            }
        }

        public void End_Of_AudioRecall_Function(object sender, EventArgs.SvEventArgs e)
        {
            // Values 0 and 1 are only logged; only 2 releases the recall lockout.
            switch (End_Of_AutoMationRecallSV.Data)
            {
                case 0:
                    Console.WriteLine("End_Of_AudioRecall_Function 0");
                    break;
                case 1:
                    Console.WriteLine("End_Of_AudioRecall_Function 1");
                    break;
                case 2:
                    Console.WriteLine("End_Of_AudioRecall_Function 2");
                    // Setting Data back to 1 here does not call NotifySubscriber, so subscribers
                    // are not told of the change.
                    End_Of_AutoMationRecallSV.Data = 1;
                    AutomationController.CueReplayLockout = false;
                    // Repeats the UI reset done by RecallSafeTimeoutCallBack, on a background
                    // task.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        DM.CentreScreenStatus.IsNextEnabled = true;
                        DM.CentreScreenStatus.IsPreviousEnabled = true;
                        DM.CentreScreenStatus.Next = false;
                        DM.CentreScreenStatus.Previous = false;
                        UpdateHWSwitches();
                    });
                    break;
                default:
                    Console.WriteLine("End_Of_AudioRecall_Function default");
                    break;
            }

        }

        /// <summary>
        /// The VCA and DG start and end methods follow the bus pattern: set 1 and notify, with no
        /// reset to 0.
        /// </summary>
        public void NotifyStartOf_VCA_Recall()
        {
            Start_Of_VCA_Recall_SV.Data = 1;
            Start_Of_VCA_Recall_SV.NotifySubscriber();
        }

        public void NotifyEndOf_VCA_Recall(bool RecallStatus)
        {
            End_Of_VCA_Recall_SV.Data = 1;
            End_Of_VCA_Recall_SV.NotifySubscriber();
        }

        public void NotifyStartOf_DG_Recall()
        {
            Start_Of_DG_Recall_SV.Data = 1;
            Start_Of_DG_Recall_SV.NotifySubscriber();
        }

        public void NotifyEndOf_DG_Recall(bool RecallStatus)
        {
            End_Of_DG_Recall_SV.Data = 1;
            End_Of_DG_Recall_SV.NotifySubscriber();
        }

        /// <summary>
        /// Calls to this method are dropped unless DEBUG is defined at the call site. The caller
        /// attributes fill in the path and line of the caller, but the body is empty.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugCueLock([CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
        }

        public void ShowCentralWindowsFunction(object sender, EventArgs.SvEventArgs e)
        {
            // The state variable that raised the event is read as a switch; any nonzero value
            // moves the central windows with true.
            SvMap.TryGetValue(e.SvId, out StateVars sv);
            MenuEx?.MoveCentralWindows(Convert.ToBoolean(((StateVarsSwitch)sv).Data), true);


        }

        public void UpdateProjectSettingsFunction(object sender, EventArgs.SvEventArgs e)
        {
        }


        public void UserOption_UpdateFunction(object sender, EventArgs.SvEventArgs e)
        {
            // The page is refreshed only when both MainMenu and its RecallSafewindowIsat page
            // exist; otherwise nothing happens.
            if (MainMenu != null)
                if (MainMenu?.RecallSafewindowIsat != null)
                    MainMenu?.RecallSafewindowIsat.updatePage();
        }

        public void UserOption_UserPageUpdateFunction(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
                if (MainMenu?.UserOptionPage != null)
                    MainMenu?.UserOptionPage.updatePage();
        }

        /// <summary>
        /// Refreshes the layer page and, if the mute group window exists, rebuilds its layer page
        /// and flips buttons for the English assignments. It then notifies that state variable's
        /// subscribers.
        /// </summary>
        public void UserLayer_UpdatePage(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
                if (MainMenu?.UserLayerPage != null)
                {
                    MainMenu?.UserLayerPage.updatePage(false);
                    if (MainMenu.MuteGroupWindow != null)
                    {
                        MainMenu.MuteGroupWindow.CreateLayerPage();
                        MainMenu.MuteGroupWindow.UpdateButtonFlip(StateVariableIDs.CentreSurfaceDeviceIDs.SafeUserKeysEnglishAssignments);
                        SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.SafeUserKeysEnglishAssignments, out StateVars Eng_v);
                        // Notifying after the rebuild lets subscribers see the English assignment
                        // state against the new layer page.
                        Eng_v.NotifySubscriber();
                    }
                }

        }

        public void UserLayer_RemoteActivate(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
                if (MainMenu?.UserLayerPage != null)
                {
                    // The raising state variable must be a StateVarsString; its text is taken as
                    // the layer name to activate.
                    SvMap.TryGetValue(e.SvId, out StateVars Svar);
                    MainMenu.UserLayerPage.ActivateLayerbyName(((StateVarsString)Svar).Data);
                }
        }

        /// <summary>
        /// Toggles the user layer page: central windows are first moved with false. If the page is
        /// open it goes back and publishes 0 on LayerPage_openSv; otherwise it opens the page
        /// without writing that variable.
        /// </summary>
        public void Open_LayerPageFunction(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
            {
                MenuEx?.MoveCentralWindows(false, true);
                if (MainMenu.CheckWindowisOpen(MainMenu.UserLayerPage))
                {
                    MainMenu.GoBack();
                    LayerPage_openSv.Data = 0;
                    LayerPage_openSv.NotifySubscriber();
                }
                else
                    MainMenu.OpenUserLayerPage();
            }

        }

        public void FlipButtonsFunction(object sender, EventArgs.SvEventArgs e)
        {
            // The raising id is passed on so the mute group window knows which button set to flip.
            if (MainMenu != null)
                if (MainMenu.MuteGroupWindow != null)
                    MainMenu.MuteGroupWindow.UpdateButtonFlip(e.SvId);
        }


        public void UserOption_AutoSaveFunction(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.UserOptionPage != null)

                    MainMenu.UserOptionPage.updatePage();
            }
            // This read runs even when MainMenu is null, so autosave follows the option without
            // any UI. Any nonzero value enables it; for example Data 2 gives true.
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.SafeRecallAutoSaveEnable, out StateVars sv);
            AutoSnapshots.EnableAutoSave = ((StateVarsSwitch)sv).Data == 0 ? false : true;
        }

        public void UserOption_VcaPopOut_RightOnScreenFunction(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
                if (MainMenu.UserOptionPage != null)

                    MainMenu.UserOptionPage.updatePage();
        }

        public void UserOption_Monitor_Solo_selectFunction(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
                if (MainMenu.UserOptionPage != null)

                    MainMenu.UserOptionPage.updatePage();
        }

        public void UserOption_UpdateMuteGroupOptions(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
                if (MainMenu.MuteGroupWindow != null)
                    MainMenu.MuteGroupWindow.UpdateUserButtons(e.SvId);

        }

        public void UpdateUserButtonMutenames(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
                if (MainMenu.MuteGroupWindow != null)
                    MainMenu.MuteGroupWindow.UpdateMuteNames(e.SvId);
        }

        public void UserOption_WavesLarge(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
            {
                // If the options page does not exist yet, it is created with the factory and
                // stored on MainMenu, so later calls reuse it.
                if (MainMenu.UserOptionPage != null)
                    MainMenu.UserOptionPage.SetWavesMaximised();
                else
                {
                    MainMenu.UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, DM);
                    MainMenu.UserOptionPage.SetWavesMaximised();
                }
            }

        }

        public void UserOption_WavesSmall(object sender, EventArgs.SvEventArgs e)
        {
            if (MainMenu != null)
            {
                // Same create-on-demand pattern as UserOption_WavesLarge, but minimises Waves
                // instead.
                if (MainMenu.UserOptionPage != null)
                    MainMenu.UserOptionPage.SetWavesMinimised();
                else
                {
                    MainMenu.UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, DM);
                    MainMenu.UserOptionPage.SetWavesMinimised();
                }
            }
        }

        public void SendMidiEvents(List<CueEvent> midiEvents)
        {
            // Returns at once when MIDI transmit is off in the configuration, so GPIO events in
            // the list are skipped too.
            if (ConfigClass.Instance.IsMidiTx == false)
                return;
            // The whole loop is inside the try, so an exception stops the remaining events in the
            // list; it is logged rather than rethrown.
            try
            {
                // One-byte buffer reused for every GPIO event in the list; each case writes it
                // just before use.
                byte[] switchData = new byte[1];
                SpoofSwitch SpoofSwitch_ = new SpoofSwitch(gpioController);

                foreach (CueEvent cueEvent in midiEvents)
                {
                    switch (cueEvent.Code)
                    {
                        case (int)MidiOutputMessageNumbers.KDMChnNoteOn_Mono__144:
                            {
                                MidiTransmitter.TransmitNoteOnMidiEvent(cueEvent.ChannelNo, cueEvent.Parameter1, cueEvent.Parameter2);

                                break;
                            }

                        case (int)MidiOutputMessageNumbers.KDMChnOff_Mono____128:
                            {
                                MidiTransmitter.TransmitNoteOffMidiEvent(cueEvent.ChannelNo, cueEvent.Parameter1);
                                break;
                            }
                        case (int)MidiOutputMessageNumbers.CDMChnKeyAfterTouch_160:
                            {
                                MidiTransmitter.TransmitKeyAftertouchMidiEvent(cueEvent.ChannelNo, cueEvent.Parameter1, cueEvent.Parameter2);
                                break;
                            }
                        case (int)MidiOutputMessageNumbers.KDMChnControlChange_176:
                            {
                                // Parameter1 is cast to the NAudio controller enum, so it carries
                                // the controller number and Parameter2 the value.
                                MidiTransmitter.TransmitControlChangeMidiEvent(cueEvent.ChannelNo, (NAudio.Midi.MidiController)cueEvent.Parameter1, cueEvent.Parameter2);
                                break;
                            }
                        // The case named with 192 sends a patch change, using Parameter1 as the
                        // patch number.
                        case (int)MidiOutputMessageNumbers.CDMChnControlChange_192:
                            {
                                MidiTransmitter.TransmitPatchChangeMidiEvent(cueEvent.ChannelNo, cueEvent.Parameter1);
                                break;
                            }
                        // The case named with 208 sends channel aftertouch, using Parameter1 as
                        // the pressure value.
                        case (int)MidiOutputMessageNumbers.CDMChnPatchChange_208:
                            {
                                MidiTransmitter.TransmitChannelAftertouchMidiEvent(cueEvent.ChannelNo, cueEvent.Parameter1);
                                break;
                            }
                        case (int)MidiOutputMessageNumbers.CDMChnPitchBendChange_224:
                            {
                                // Pitch bend packs Parameter1 into the high 7 bits and Parameter2
                                // into the low 7 bits. For example, Parameter1 0x40 and Parameter2
                                // 0x00 give 0x2000 (8192).
                                MidiTransmitter.TransmitPitchWheelMidiEvent(cueEvent.ChannelNo, (cueEvent.Parameter1 << 7) | cueEvent.Parameter2);
                                break;
                            }

                        case (int)MidiOutputMessageNumbers.GPIO_Out_1_ON_256:
                            {
                                switchData[0] = SwitchObj.Switch_ON;
                                // The hardware event id is 616 plus the zero-based channel, so
                                // ChannelNo must be 1-based: channel 1 gives 616 and channel 3
                                // gives 618.
                                HardwareEventFunction(switchData, (BaseObject.HardwareEventIds)(616 + (cueEvent.ChannelNo - 1)));
                                break;
                            }

                        case (int)MidiOutputMessageNumbers.GPIO_Out_1_OFF_257:
                            {
                                switchData[0] = SwitchObj.Switch_OFF;
                                HardwareEventFunction(switchData, (BaseObject.HardwareEventIds)(616 + (cueEvent.ChannelNo - 1)));
                                break;
                            }
                        case (int)MidiOutputMessageNumbers.GPIO_Out_1_PUL_258:
                            {
                                // A pulse switches the output on, then starts that channel's pulse
                                // timer with Parameter1. ChannelNo - 1 indexes GPIOPulses, so
                                // channel 1 uses entry 0.
                                switchData[0] = SwitchObj.Switch_ON;
                                HardwareEventFunction(switchData, (BaseObject.HardwareEventIds)(616 + (cueEvent.ChannelNo - 1)));
                                gpioController.GPIOPulses[cueEvent.ChannelNo - 1].SetandStartTimer(cueEvent.Parameter1);
                                break;
                            }
                        default:
                            {
                                // An unknown code is logged and skipped, and the loop goes on with
                                // the next event.
                                Logger.Write("Unexpected MIDI/GPIO message number requested.");
                                break;
                            }
                    }
                }
            }
            catch (Exception Exx)
            {
                // The line number comes from ExceptionHelper.GetExceptionLine, not from the
                // GetExceptionLine defined in this class.
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(Exx).ToString(),
                                                Exx.ToString()));
                Logger.Write("Unexpected error When sending midi command.");
            }
        }

        /// <summary>
        /// use with Microsoft.Practices.EnterpriseLibrary.Logging for order of events and what the line number is
        ///  Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, 
        ///  ExceptionHelper.GetExceptionLine(Exx).ToString(), Exx.ToString()));
        /// </summary>
        public static int GetExceptionLine(Exception ex)
        {
            int line = 0;
            // Passing true loads file and line information where symbols are available.
            StackTrace st = new StackTrace(ex, true);
            if (st != null)
            {
                // Frame 0 of an exception's stack trace is the method where it was thrown, so the
                // line points at the throw site.
                StackFrame sf = st.GetFrame(0);
                if (sf != null)
                    line = sf.GetFileLineNumber();
            }
            return line;
        }


        void process_ConsoleMode(object sender, EventArgs.SvEventArgs e)
        {
            // Only the value 1 enables the racks on the notification bar; any other value disables
            // them. Nothing happens when the bar is null.
            if (ConsoleModeSv.Data == 1)
            {
                if (notifactionBar != null)
                {
                    notifactionBar.EnableRacks = true;
                }
            }
            else
            {
                if (notifactionBar != null)
                {
                    notifactionBar.EnableRacks = false;
                }
            }
        }

        void process_HeadAmpConsoleMode(object sender, EventArgs.SvEventArgs e)
        {
            Console.WriteLine("process_HeadAmpConsoleMode {0}", HeadAmpConsoleModeSv.Data);
        }

        void process_ConsoleType(object sender, EventArgs.SvEventArgs e)
        {
            Console.WriteLine("process_ConsoleType {0}", ConsoleTypeSv.Data);
        }

        void process_Waves(object sender, EventArgs.SvEventArgs e)
        {
            Console.WriteLine("process_Waves {0}", ProcessWavesSv.Data);
            // Only the value 1 launches Waves in small mode, creating the options page first if
            // needed, as in UserOption_WavesSmall.
            if (ProcessWavesSv.Data == 1)
                if (MainMenu != null)
                {
                    if (MainMenu.UserOptionPage != null)
                        MainMenu.UserOptionPage.LaunchWavesSmall();
                    else
                    {
                        MainMenu.UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, DM);
                        MainMenu.UserOptionPage.LaunchWavesSmall();
                    }
                }
        }
        private void LockCentreConsole_Function(object sender, EventArgs.SvEventArgs e)
        {
            // The lock state comes from the state variable that raised the event; any nonzero
            // value locks.
            bool IsConsoleLocked = Convert.ToBoolean(((StateVarsSwitch)GetSV(e.SvId)).Data);
            // ToList takes a snapshot, so changes to ObjectNameMap while locking do not break the
            // enumeration.
            foreach (KeyValuePair<string, BaseObject> KVP in ObjectNameMap.ToList())
                if (((KVP.Value).GetType()) == typeof(SwitchObj))
                    ((SwitchObj)KVP.Value).IsLocked = IsConsoleLocked;

            PowerControl.IsLocked = IsConsoleLocked;

            // Only unlocking touches the lock page; locking sets the flags but does not show the
            // page from here.
            if (!IsConsoleLocked)
                MainMenu?.LockPage?.UnlockScreen();

        }

        void processLeftSurfaceRunning(object sender, EventArgs.SvEventArgs e)
        {

            // Only the value 1 triggers the recall power-down; other values are ignored.
            if (LeftSurfaceRunningSv.Data == 1)
            {
                Console.WriteLine("processLeftSurfaceRunning {0}", LeftSurfaceRunningSv.Data);
                AutomationController.RecallPowerDownFunction();
            }
        }





        /// <summary>
        /// The loop never ends, so this method must run on its own thread. The first snapshot is
        /// saved one minute after start, then one every 60 seconds.
        /// </summary>
        private static void AutoBackupThread(AutomationCtrlObj AutoController)
        {
            Thread.CurrentThread.Name = "AutoBackup_Starter";

            while (true)
            {
                Thread.Sleep(60000);
                AutoSnapshots.SaveSnapshot(AutoController, false);
            }
        }

        void OpenUserOptionsdWindow(object sender, EventArgs.SvEventArgs e)
        {
            // The large user button window opens only while audio is running and MainMenu exists,
            // with the SafeUserKeysStatus switch passed as a bool.
            if (AudioRunningFlag)
                if (MainMenu != null)
                {
                    svMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.SafeUserKeysStatus, out StateVars sv);
                    ShowLargeUserButtonWindow(Convert.ToBoolean(((StateVarsSwitch)sv).Data));
                }
        }

        private void CreateBusesSetupWindow()
        {
            // The window is given this device, placed at Left 0 and Top -1900, kept topmost, and
            // given the BusesSetup control.
            busesSetupWnd = new EcoIndependentWindows.BusesSetupWndIW(this);
            busesSetupWnd.Left = 0;
            busesSetupWnd.Topmost = true;
            busesSetupWnd.Top = -1900;
            busesSetupWnd.BusesSetupControl = BusesSetup;
        }

        private void CreateTalkBackSetupWindow()
        {
            TalkBackSetupWnd = new EcoIndependentWindows.TalkBackSetupWnd(this);
            TalkBackSetupWnd.Left = 0;
            TalkBackSetupWnd.Topmost = true;
            TalkBackSetupWnd.Top = -1900;
            TalkBackSetupWnd.BusesSetupControl = TalkBackSetup;
            // monitorController's state variable 24 must be a StateVarsBlock; its Data sets up the
            // talkback group, and the controller's handle is kept on the window.
            StateVarsBlock talkbackGroupSv = (StateVarsBlock)monitorController.getSV(24);
            TalkBackSetupWnd.setupTalkbackGroup(talkbackGroupSv.Data);
            TalkBackSetupWnd.TalkbackObjHandle = ((BaseObject)monitorController).Handle;
        }

    }
}
