/*
 * Stores the whole console state as a cue, and handles the centre-surface switches (Back, Cue,
 * Menu, Up, Down, Last, Next, Store) together with their switch lamps. StoreCue and
 * StoreLibraryItem share one pattern: set a cue location or library path on each automation
 * object, have it store itself, then call SaveEtype on the calling thread's CueMaster with the
 * object's name, setting EtypeLoadFlag to true before every SaveEtype call. The switch handlers
 * read and change the shared DM.CentreScreenStatus flags, pulse the matching state variable from
 * svMap, raise CentreScreenButtonPressed, and usually finish with CentreTouchScreenFunction, which
 * copies those flags onto the switch lamps. Last and Next start cue recalls as thread-pool tasks
 * kept in DM.RecallLastCueTask and DM.RecallNextCueTask, and each checks both tasks before
 * starting another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Threading;
using LorroFen;
using LorroFen.Model;
using Galritra;
using Galritra.Data;
using Galritra.Objects;
using static SharedResources.StaticCueData;

//------------------------------------------------------------------------------
namespace Etype_CentreSurface
{
    using AutomationCtrIds = StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds;

    public partial class AutomationCtrlObj : AutomationSurfaceObject, System.IDisposable
    {
        /// <summary>
        /// Walks every automation object in a fixed order: inputs, audio device, mute-group
        /// control, mute groups, VCAs, delay groups, the four FX families, outputs, IO racks, the
        /// local IO rack, then the platform-dependent stores. It returns the EType save-cue-entry
        /// flag as it stands after all of these stores. A ShowCueFileException propagates to the
        /// caller. Any other exception is logged and returns false, and objects stored before the
        /// failure keep what they wrote.
        /// </summary>
        public bool StoreCue(CueSaveType saveType, string cueLocation, ref bool SaveCueEntry, string projectName = null, string showName = null)
        {
            bool result = false;
            // The CueMaster is picked by save type for the current thread, and the cue location
            // and entry flag are set on its EType before any object saves through it.
            CueMaster LocalCueMaster = GetThreadLocalCueMaster(saveType);
            LocalCueMaster.EType.CurrentCueLocation = cueLocation;
            // The caller's SaveCueEntry value is the starting value of the flag that is returned
            // at the end.
            LocalCueMaster.EType.EtypeSaveCueEntryFlag = SaveCueEntry;

            // Monitor locks are re-entrant for the owning thread, so the inner lock(LockCueStore)
            // blocks below re-acquire this same lock and do not wait. Another thread calling
            // StoreCue waits here for the whole store.
            lock (LockCueStore)
            {
                try
                {
                    // Start time for the duration that is logged once every store has succeeded.
                    DateTime currentTime = DateTime.Now;

                    // MinInputChannels is inclusive and MaxInputChannels is exclusive. Each input
                    // channel stores six automation objects (fader, gain, EQ, pan, bus, dynamics)
                    // before one SaveEtype call under that channel's system name.
                    for (int i = BaseObject.MinInputChannels; i < BaseObject.MaxInputChannels; i++)
                    {
                        // Every SaveEtype call in this method follows a fresh set of EtypeLoadFlag
                        // to true, including each loop pass. Keep that pairing when adding
                        // objects.
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            // Each object gets the cue location set immediately before its own
                            // StoreCue call.
                            IPFaderArray[i].CurrentCueLocation = cueLocation;
                            IPFaderArray[i].StoreCue(saveType);
                            IpGainAutoArray[i].CurrentCueLocation = cueLocation;
                            IpGainAutoArray[i].StoreCue(saveType);
                            IpEqAutoArray[i].CurrentCueLocation = cueLocation;
                            IpEqAutoArray[i].StoreCue(saveType);
                            IpPanAutoArray[i].CurrentCueLocation = cueLocation;
                            IpPanAutoArray[i].StoreCue(saveType);
                            IpBusAutoArray[i].CurrentCueLocation = cueLocation;
                            IpBusAutoArray[i].StoreCue(saveType);
                            IpDynAutoArray[i].CurrentCueLocation = cueLocation;
                            IpDynAutoArray[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(BaseObject.SystemInputChannelNames[i]);
                        }
                    }

                    LocalCueMaster.EType.EtypeLoadFlag = true;
                    lock (LockCueStore)
                    {
                        // The audio device manager is stored once and saved under the shared
                        // audio-device name.
                        AutoAudioDeviceManager.CurrentCueLocation = cueLocation;
                        AutoAudioDeviceManager.StoreCue(saveType);
                        LocalCueMaster.EType.SaveEtype(Globals.STR_AudioDeviceName);
                    }

                    LocalCueMaster.EType.EtypeLoadFlag = true;
                    lock (LockCueStore)
                    {
                        AutoMuteGrpCtl.CurrentCueLocation = cueLocation;
                        AutoMuteGrpCtl.StoreCue(saveType);
                        LocalCueMaster.EType.SaveEtype(BaseObject.AutoMuteGroupCtl);
                    }

                    // The mute-group count is fixed at 8 here. VCAs, delay groups and FX units use
                    // the Max* limits instead.
                    for (int i = 0; i < 8; i++)
                    {
                        lock (LockCueStore)
                        {
                            // Here the flag is set inside the lock; in the other loops it is set
                            // just before the lock. Either way it is set before SaveEtype.
                            LocalCueMaster.EType.EtypeLoadFlag = true;
                            AutoMuteGroupManager[i].CurrentCueLocation = cueLocation;
                            AutoMuteGroupManager[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(BaseObject.AutoMuteGroup[i]);
                        }
                    }

                    for (int i = 0; i < MaxVcas; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            AutoVcaGroupManager[i].CurrentCueLocation = cueLocation;
                            AutoVcaGroupManager[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(BaseObject.AutoVcaGroup[i]);
                        }
                    }

                    for (int i = 0; i < MaxDelayGroups; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            AutoDelayGroupManager[i].CurrentCueLocation = cueLocation;
                            AutoDelayGroupManager[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(BaseObject.AutoDelayGroup[i]);
                        }
                    }

                    // The four FX loops each run MaxNumberOfFx times, and each saves under the
                    // unit manager's own Name rather than a BaseObject name table.
                    for (int i = 0; i < MaxNumberOfFx; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            AutoSingleFxUnitManager[i].CurrentCueLocation = cueLocation;
                            AutoSingleFxUnitManager[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(AutoSingleFxUnitManager[i].Name);
                        }
                    }

                    for (int i = 0; i < MaxNumberOfFx; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            AutoFxReverbUnitManager[i].CurrentCueLocation = cueLocation;
                            AutoFxReverbUnitManager[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(AutoFxReverbUnitManager[i].Name);
                        }
                    }

                    for (int i = 0; i < MaxNumberOfFx; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            AutoFxModulationUnitManager[i].CurrentCueLocation = cueLocation;
                            AutoFxModulationUnitManager[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(AutoFxModulationUnitManager[i].Name);
                        }
                    }

                    for (int i = 0; i < MaxNumberOfFx; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            AutoFxDelayUnitManager[i].CurrentCueLocation = cueLocation;
                            AutoFxDelayUnitManager[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(AutoFxDelayUnitManager[i].Name);
                        }
                    }

                    // Output slots run from MinOutputChannels up to, but not including, outputs
                    // plus mix channels plus extra slots. For example, with a minimum of 0 and 8,
                    // 4 and 2 for those three counts, indices 0 to 13 are stored. The index is a
                    // ushort because getSystemOutputChannelNames takes that index.
                    for (ushort i = (ushort)BaseObject.MinOutputChannels; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            // Each output slot stores seven objects (fader, EQ, bus, pan, gain
                            // trim, dynamics, graphic EQ) before one SaveEtype call.
                            OpFaderAutoArray[i].CurrentCueLocation = cueLocation;
                            OpFaderAutoArray[i].StoreCue(saveType);
                            OpEqAutoArray[i].CurrentCueLocation = cueLocation;
                            OpEqAutoArray[i].StoreCue(saveType);
                            OpBusAutoArray[i].CurrentCueLocation = cueLocation;
                            OpBusAutoArray[i].StoreCue(saveType);
                            OpPanAutoArray[i].CurrentCueLocation = cueLocation;
                            OpPanAutoArray[i].StoreCue(saveType);
                            OpGainTrimAutoArray[i].CurrentCueLocation = cueLocation;
                            OpGainTrimAutoArray[i].StoreCue(saveType);
                            OpDynAutoArray[i].CurrentCueLocation = cueLocation;
                            OpDynAutoArray[i].StoreCue(saveType);
                            OpGEQAutoArray[i].CurrentCueLocation = cueLocation;                            
                            OpGEQAutoArray[i].StoreCue(saveType);                            
                            LocalCueMaster.EType.SaveEtype(BaseObject.getSystemOutputChannelNames(i));
                        }
                    }

                    // External IO racks are stored by index and saved under each rack's Name. The
                    // local rack is handled separately just below.
                    for (int i = 0; i < MaxNumberOfIoRacks; i++)
                    {
                        LocalCueMaster.EType.EtypeLoadFlag = true;
                        lock (LockCueStore)
                        {
                            IORackControlObjArray[i].CurrentCueLocation = cueLocation;
                            IORackControlObjArray[i].StoreCue(saveType);
                            LocalCueMaster.EType.SaveEtype(IORackControlObjArray[i].Name);
                        }
                    }

                    LocalCueMaster.EType.EtypeLoadFlag = true;
                    lock (LockCueStore)
                    {
                        LocalIO_Rack.CurrentCueLocation = cueLocation;
                        LocalIO_Rack.StoreCue(saveType);
                        LocalCueMaster.EType.SaveEtype(LocalIO_Rack.Name);
                    }


                    // Runs last, after every shared object, using the same CueMaster and location.
                    PlatformDependentStores(saveType, LocalCueMaster, cueLocation);
                    // The duration is logged only when the whole store succeeds. The catch path
                    // skips this.
                    TimeSpan span = DateTime.Now - currentTime;
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Store Cue duration: {0}", span), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    result = LocalCueMaster.EType.EtypeSaveCueEntryFlag;
                }
                catch (ShowCueFileException)
                {
                    // Cue-file errors are not swallowed, so the caller sees them directly.
                    throw;
                }
                catch (Exception e)
                {
                    // Two log entries follow: a fixed failure banner, then the method name, the
                    // line taken from the exception by the CentreSurfaceDm helper, and the full
                    // exception text.
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("STORE CUE OPERATION FAILED due to Exception:");
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(e), e.ToString()));
                }

                return result;
            }
        }

        /// <summary>
        /// With disposing true it disposes _DM and clears the field, so a second call finds null
        /// and does nothing. With disposing false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_DM != null)
                {
                    _DM.Dispose();
                    _DM = null;
                }
            }
        }

        /// <summary>
        /// When the Back status is off, the press only moves the central windows back on a Wysiwyg
        /// console while running, and nothing is pulsed. When it is on, it navigates back in the
        /// local menu, then pulses the switch, raises the button event and refreshes the lamps.
        /// </summary>
        private void BackSwitchFunction(ushort SvID)
        {
            //Don't process if there is a dispatcher thread, and it's not this one.
            if (IsDispatcherThreadModal()) return;
            if (!DM.CentreScreenStatus.Back)
            {
                if (CDC_Consoletype == eCDC_ConsoleType.eCDC_ConsoleType_Wysiwyg)
                {
                    if (RunningFlag)
                    {
                        // GuiUpdate is a shared field, but BeginInvoke queues the delegate
                        // instance it is given, so a later reassignment by another handler does
                        // not change this queued update.
                        GuiUpdate = delegate ()
                        {
                            DM.MenuEx?.MoveCentralWindows(back: true, sideWindows: true);
                        };

                        // ApplicationIdle queues the window move behind higher-priority dispatcher
                        // work instead of running it on this thread.
                        Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
                    }
                }

                return;
            }

            try
            {
                // A failure in GoBack is logged and the stack is dumped. The switch pulse and lamp
                // refresh below still run.
                if (RunningFlag) { DM.CueController.Local_mn.GoBack(); }
            }
            catch (Exception e)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("BackSwitchFunction Error : {0}", e.Message), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }

            //Pulse it.
            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars BackPressSVM);
            // The pulse and lamp refresh happen whether or not the console is running, so the
            // surface shows the press either way.
            BackPressSVM.NotifySubscriber();
            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
            CentreTouchScreenFunction(0);
        }

        /// <summary>
        /// Every guard that calls this gets false and carries on.
        /// </summary>
        private bool IsDispatcherThreadModal()
        {
            return false;
        }

        /// <summary>
        /// Only acts while running and when the press-and-hold state variable reads Switch_ON. It
        /// then reprocesses the power-up snapshot through DM.
        /// </summary>
        public void CuePressandHoldSwitchFunction(ushort SvID)
        {
            if (RunningFlag && CueListPressHoldSV.Data == Switch_ON)
            {
                System.Console.WriteLine("CuePressandHoldSwitchFunction");
                DM.ReProcessPowerUpSnapshot();
            }
        }

        /// <summary>
        /// Unlike the press-and-hold handler, this reprocesses the power-up snapshot with no
        /// running or switch check.
        /// </summary>
        public void RecallPowerDownFunction()
        {
            DM.ReProcessPowerUpSnapshot();
        }

        /// <summary>
        /// When the cue list is not flagged for display, the press only moves the central windows
        /// back (Wysiwyg, running) and returns without pulsing. Otherwise it pulses, opens the
        /// active show cue window and moves the windows forward (back: false).
        /// </summary>
        private void CueSwitchFunction(ushort SvID)
        {
            //Don't process if there is a dispatcher thread, and it's not this one.
            if (IsDispatcherThreadModal()) return;
            if (!DM.CentreScreenStatus.CueListDisplay)
            {
                if (CDC_Consoletype == eCDC_ConsoleType.eCDC_ConsoleType_Wysiwyg)
                {
                    if (RunningFlag)
                    {
                        GuiUpdate = delegate ()
                        {
                            DM.MenuEx?.MoveCentralWindows(back: true, sideWindows: true);
                        };

                        Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
                    }
                }

                return;
            }

            //Display the cue list - its swtich ON at the beginning of this method.       
            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars CuePressSVM);
            // The pulse is sent before the window opens, so the switch reacts even when the
            // console is not running.
            CuePressSVM.NotifySubscriber();

            if (RunningFlag)
            {
                DM.DisplayActiveShowCueWindow();
                if (CDC_Consoletype == eCDC_ConsoleType.eCDC_ConsoleType_Wysiwyg)
                {
                    if (RunningFlag)
                    {
                        GuiUpdate = delegate ()
                        {
                            DM.MenuEx?.MoveCentralWindows(back: false, sideWindows: true);
                        };

                        Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
                    }

                }
            }
            else
            {
                // When not running, no window opens, so the flag is cleared to keep the status and
                // the lamp below in step.
                DM.CentreScreenStatus.CueListDisplay = false;
            }

            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
            CentreTouchScreenFunction(0);
        }

        /// <summary>
        /// Does nothing, not even a pulse, unless the status allows scrolling up. When not running,
        /// the press is pulsed and reported but no scroll happens.
        /// </summary>
        public void UpSwitchFunction(ushort SvID)
        {
            if (!DM.CentreScreenStatus.CanScrollUp || IsDispatcherThreadModal()) return;

            if (RunningFlag) { DM.UpPressed(); }

            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars UpPressSVM);
            UpPressSVM.NotifySubscriber();
            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
        }

        /// <summary>
        /// Centre Control Surface.
        /// </summary>
        public void CentreTouchScreenFunction(ushort SvID = 0)
        {
            // With no cue controller the lamps are left unchanged, so callers can invoke this
            // early without checks.
            if (DM.CueController == null)
                return;

            // Holding the status lock while reading all nine flags means another thread using the
            // same lock cannot change them partway through a refresh.
            lock (CentreTouchScreenStatus._LockIt)
            {
                MenuSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.MenuDisplay) ? 1 : 0));
                BackSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.Back) ? 1 : 0));
                CueSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.CueListDisplay) ? 1 : 0));
                StoreSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.Store) ? 1 : 0));
                // The Last and Next lamps follow the Previous and Next flags, which the recall
                // tasks set, not the IsPreviousEnabled and IsNextEnabled flags that gate the
                // presses.
                LastSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.Previous) ? 1 : 0));
                NextSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.Next) ? 1 : 0));
                DownSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.CanScrollDown) ? 1 : 0));
                UpSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.CanScrollUp) ? 1 : 0));
                UpdateSwitch.updateSwitchStatus((byte)((DM.CentreScreenStatus.Update) ? 1 : 0));
                // Only Wysiwyg consoles also recolour the on-screen menu buttons.
                if (CDC_Consoletype == eCDC_ConsoleType.eCDC_ConsoleType_Wysiwyg)
                {
                    DM.MonitorControllerProperty.UpdateMenuButtonColours();
                }
            }
        }

        /// <summary>
        /// Only compile method call if in Debug mode
        /// </summary>
        [Conditional("DEBUG")]
        private void MenuDebugHelper(SwitchObj Switch, bool Status)
        {
        }

        /// <summary>
        /// Triggers logging of the call stack.
        /// </summary>
        [Conditional("DEBUG")]
        private void LogStackTrace()
        {
            // Frame 0 is this method itself, so logging starts at frame 1. The break at 20 limits
            // output to frames 1 through 19.
            StackTrace st = new StackTrace(true);

            if (st != null)
            {
                for (int i = 1; i <= st.FrameCount; i++)
                {
                    if (i >= 20) { break; }

                    StackFrame f = st.GetFrame(i);
                    // A missing frame is logged with a placeholder so the numbering still shows
                    // the gap.
                    if (f != null)
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Frame {0}: {1} (file: {2} line: {3}).", i, f.GetMethod(), System.IO.Path.GetFileName(f.GetFileName()), f.GetFileLineNumber()));
                    }
                    else
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Frame {0}: *** NO ENTRY ***", i));
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors UpSwitchFunction for scrolling down: it is gated on CanScrollDown and only calls
        /// DownPressed while running.
        /// </summary>
        private void DownSwitchFunction(ushort SvID)
        {
            if (!DM.CentreScreenStatus.CanScrollDown || IsDispatcherThreadModal()) return;

            if (RunningFlag) { DM.DownPressed(); }

            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars DownPressSVM);
            DownPressSVM.NotifySubscriber();
            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
        }

        /// <summary>
        /// Unlike Next, the switch is pulsed before the replay lockout is checked in
        /// LastSwitchTask, so a press during lockout still pulses the Last switch.
        /// </summary>
        private void LastSwitchFunction(ushort SvID)
        {
            if (!DM.CentreScreenStatus.IsPreviousEnabled || IsDispatcherThreadModal()) { return; }

            // Pulse the button here, if preparation for the Last Cue fails below, the toggled state will be reset
            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars LastCuePressedSVM);
            // The pulse comes before any recall check, so the press always shows on the surface
            // once Previous is enabled.
            LastCuePressedSVM.NotifySubscriber();

            //If we are not running then there is no update but we need to make sure that the display is 
            //correct
            if (RunningFlag)
            {
                //If the previous recall is still in progress inhibit further recalls

                // Current asynchronous Task being run (that is justg running in the same thread) IS Complete. Regardless of the recall Progress
                if (DM.RecallLastCueTask == null)
                {
                    // Task is   Null which means this is the first touch.
                    if (DM.RecallNextCueTask != null)
                    {
                        // Check if the status has been complete, if it has then allow stuff through to the Last Switch task to start 
                        if (DM.RecallNextCueTask.Status == TaskStatus.RanToCompletion)
                        {
                            LastSwitchTask();
                            return;
                        }
                    }
                    else
                    {
                        LastSwitchTask();
                        return;
                    }
                }
                else if (DM.RecallLastCueTask.Status == TaskStatus.RanToCompletion)
                {
                    if (DM.RecallNextCueTask != null)
                    {
                        if (DM.RecallNextCueTask.Status == TaskStatus.RanToCompletion)
                        {
                            LastSwitchTask();
                            return;
                        }
                    }
                    else
                    {
                        // This branch has no return of its own, but the return after the if/else
                        // ends the method the same way.
                        LastSwitchTask();
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Rechecks the Previous gate and also the replay lockout, then asks the show model to
        /// select the previous cue. Only when that succeeds does it start the recall and change the
        /// status flags.
        /// </summary>
        private void LastSwitchTask()
        {
            if (!DM.CentreScreenStatus.IsPreviousEnabled || IsDispatcherThreadModal() || CueReplayLockout)
            {
                System.Console.WriteLine("Rejected Last Switch");
                return;
            }

            // With no controller or show model there is nothing to recall, and the status flags
            // stay as they are.
            if (DM.CueController == null || DM.CueController.ShowModel == null) return;

            if (DM.CueController.ShowModel.GetPreviousCueToPlay() == true)
            {
                // The lambda reads EcoProp.CurrentCueLocation when the task runs on the thread
                // pool, not when this line runs.
                DM.RecallLastCueTask = Task.Run(() => DM.CueController
                          .RecallCue(EcoProp.CurrentCueLocation));

                // need to continue once the cue recall is done
                DM.RecallLastCueTask.ContinueWith(recl =>
                {
                    DM.CueController.ShowModel.ResetRecallProgress(); // uses the AutomationController stored in the shared object DM
                    _DM.CueController.ShowModel.UpDateStoredCueListStates();   // Refreshes the Icon State 
                });

                // MIDI events for the active cue are sent right after the recall starts, without
                // waiting for it to finish.
                List<CueEvent> TempMidiMessages4ActiveCue = DM.CueController.ShowModel.MidiMessages4ActiveCue;

                if (TempMidiMessages4ActiveCue != null)
                {
                    _DM.SendMidiEvents(TempMidiMessages4ActiveCue);
                }

                // Both Previous and Next presses are disabled here. Nothing in this method enables
                // them again.
                DM.CentreScreenStatus.Previous = true;
                DM.CentreScreenStatus.IsNextEnabled = false;
                DM.CentreScreenStatus.IsPreviousEnabled = false;
                RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
                CentreTouchScreenFunction(0);
            }
        }

        /// <summary>
        /// With the menu hidden and the cue list shown, the press only moves the windows back
        /// (Wysiwyg, running) and returns. With both hidden, it first marks the menu as displayed
        /// and refreshes the lamps, then carries on to the MenuPressed path.
        /// </summary>
        private void MenuSwitchFunction(ushort SvID)
        {
            //Don't process if there is a dispatcher thread, and it's not this one.
            if (IsDispatcherThreadModal()) return;

            if ((!DM.CentreScreenStatus.MenuDisplay) && (DM.CentreScreenStatus.CueListDisplay == true))
            {
                //This is just so the menu moves if you press a button in the cuelist window and then press Menu.
                if (CDC_Consoletype == eCDC_ConsoleType.eCDC_ConsoleType_Wysiwyg)
                {
                    if (RunningFlag)
                    {
                        GuiUpdate = delegate ()
                        {
                            DM.MenuEx?.MoveCentralWindows(back: true, sideWindows: true);
                        };

                        Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
                    }
                }

                return;
            }
			
            // This step is reached only when the cue-list branch above did not return, so
            // CueListDisplay is false here.
            if ((!DM.CentreScreenStatus.MenuDisplay)  && (DM.CentreScreenStatus.CueListDisplay == false))
            {
                DM.CentreScreenStatus.isMenuButtonEnabled = true;
                DM.CentreScreenStatus.MenuDisplay = true;
                CentreTouchScreenFunction(0);
            }

            // At this point MenuDisplay is true on every path that got past the first return, so
            // the menu button is marked enabled.
            if (DM.CentreScreenStatus.MenuDisplay) { DM.CentreScreenStatus.isMenuButtonEnabled = true; }

            if (!DM.CentreScreenStatus.isMenuButtonEnabled)
            {
                return;
            }

            //Don't process if there is a dispatcher thread, and it's not this one.
            if (IsDispatcherThreadModal()) return;

            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars MenuSVM);
            MenuSVM.NotifySubscriber();

            // When running, MenuPressed is called and the status ends with the cue list shown and
            // the menu hidden. When not running, both are cleared.
            if (RunningFlag)
            {
                DM.MenuPressed(); // uses the AutomationController stored in the shared object DM

                DM.CentreScreenStatus.CueListDisplay = true;    //show the cue list 
                DM.CentreScreenStatus.MenuDisplay = false;
            }
            else
            {
                DM.CentreScreenStatus.CueListDisplay = false;   //show the menu
                DM.CentreScreenStatus.MenuDisplay = false;
            }

            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
            CentreTouchScreenFunction(0);
        }

        /// <summary>
        /// Checks the Next gate and the replay lockout before pulsing, so a rejected press does not
        /// pulse the switch. The task checks that follow are the same as in LastSwitchFunction,
        /// with the roles of the two tasks swapped.
        /// </summary>
        private void NextSwitchFunction(ushort SvID)
        {
            if (!DM.CentreScreenStatus.IsNextEnabled || IsDispatcherThreadModal() || CueReplayLockout)
            {
                System.Console.WriteLine("Rejected Next Switch");
                return;
            }

            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars NextCuePressedSVM);
            NextCuePressedSVM.NotifySubscriber();

            //If we are not running then there is no update but we need to make sure that the display is 
            //correct
            if (RunningFlag)
            {
                // Current asynchronous Task being run (that is justg running in the same thread) IS Complete. Regardless of the recall Progress
                if (DM.RecallNextCueTask == null)
                {
                    // Task is   Null which means this is the first touch.
                    if (DM.RecallLastCueTask != null)
                    {
                        // Check if the status has been complete, if it has then allow stuff through to the Next Switch task to start 
                        if (DM.RecallLastCueTask.Status == TaskStatus.RanToCompletion)
                        {
                            NextSwitchTask();
                            return;
                        }
                    }
                    else
                    {
                        NextSwitchTask();
                        return;
                    }
                }
                else if (DM.RecallNextCueTask.Status == TaskStatus.RanToCompletion)
                {
                    if (DM.RecallLastCueTask != null)
                    {
                        if (DM.RecallLastCueTask.Status == TaskStatus.RanToCompletion)
                        {
                            NextSwitchTask();
                            return;
                        }
                    }
                    else
                    {
                        NextSwitchTask();
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Same sequence as LastSwitchTask but selects the next cue and sets the Next flag. It does
        /// not recheck the gate or lockout, which the caller has already checked.
        /// </summary>
        private void NextSwitchTask() {
            if (DM.CueController == null || DM.CueController.ShowModel == null) return;

            if (DM.CueController.ShowModel.GetNextCueToPlay() == true)
            {
                // The recall location is read on the thread-pool thread when the task starts.
                DM.RecallNextCueTask = Task.Run(() => DM.CueController
                   .RecallCue(EcoProp.CurrentCueLocation));

                // need to continue once the cue recall is done
                DM.RecallNextCueTask.ContinueWith(recl =>
                {
                    DM.CueController.ShowModel.ResetRecallProgress(); // uses the AutomationController stored in the shared object DM
                    _DM.CueController.ShowModel.UpDateStoredCueListStates();   // Refreshes the Icon State 
                });

                List<CueEvent> TempMidiMessages4ActiveCue = DM.CueController.ShowModel.MidiMessages4ActiveCue;

                if (TempMidiMessages4ActiveCue != null)
                {
                    _DM.SendMidiEvents(TempMidiMessages4ActiveCue);
                }

                // Disabling both directions stops another Next or Last press from starting a
                // recall until the status is enabled again elsewhere.
                DM.CentreScreenStatus.Next = true;
                DM.CentreScreenStatus.IsNextEnabled = false;
                DM.CentreScreenStatus.IsPreviousEnabled = false;
                RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
                CentreTouchScreenFunction(0);
            }
        }

        /// <summary>
        /// Ignored unless the Store status is on. While running, the lamps are refreshed before and
        /// after StorePressed, so they show the status both when the store begins and after it
        /// returns.
        /// </summary>
        private void StoreSwitchFunction(ushort SvID)
        {
            if (!DM.CentreScreenStatus.Store || IsDispatcherThreadModal()) { return; }

            if (RunningFlag)
            {
                CentreTouchScreenFunction(0);

                //The cue is stored here.
                DM.StorePressed(); // uses the AutomationController stored in the shared object DM

                CentreTouchScreenFunction(0);
            }

            // The pulse and event happen even when not running, so the press still shows on the
            // surface.
            svMap.TryGetValue((AutomationCtrIds)SvID, out StateVars StoreCuePressedSVM);
            StoreCuePressedSVM.NotifySubscriber();

            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
        }

        /// <summary>
        /// Stores one library item through a CueMaster taken for the log-to-file save type.
        /// channelNumber is 1-based where it is used as an index, for example channel 3 maps to
        /// index 2, so 0 gives index -1 and throws. Front-fill, side and rear outputs ignore
        /// channelNumber and use fixed slots at MinOutputChannels, +1 and +2.
        /// </summary>
        internal void StoreLibraryItem(LorroFen.SettingsLibItem.Types libType, LorroFen.SettingsLibManager.ChannelType channelType, int channelNumber, string libPath, String fileNameStem)
        {
            CueMaster LocalCueMaster = GetThreadLocalCueMaster(CueSaveType.eCSTLogToFile);
            LocalCueMaster.EType.EtypeLoadFlag = true;

            // A library type not listed here stores nothing and does not call SaveEtype.
            switch (libType)
            {
                case LorroFen.SettingsLibItem.Types.AudioItemEq:
                    // A channel type not listed here stores nothing for the EQ, but SaveEtype is
                    // still called with the file name stem.
                    switch (channelType)
                    {
                        case LorroFen.SettingsLibManager.ChannelType.InputChannel:
                            IpEqAutoArray[channelNumber-1].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_OUTPUT:
                            OpEqAutoArray[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
                            OpEqAutoArray[BaseObject.MinOutputChannels].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.SIDE_OUTPUT:
                            OpEqAutoArray[BaseObject.MinOutputChannels + 1].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.REAR_OUTPUT:
                            OpEqAutoArray[BaseObject.MinOutputChannels + 2].StoreLibraryItem(libPath, fileNameStem);
                            break;
                    }
                    LocalCueMaster.EType.SaveEtype(fileNameStem);
                    break;

                case LorroFen.SettingsLibItem.Types.Dynamics:
                    switch (channelType)
                    {
                        case LorroFen.SettingsLibManager.ChannelType.InputChannel:
                            IpDynAutoArray[channelNumber-1].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_OUTPUT:
                            OpDynAutoArray[channelNumber-1].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
                            OpDynAutoArray[BaseObject.MinOutputChannels].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.SIDE_OUTPUT:
                            OpDynAutoArray[BaseObject.MinOutputChannels + 1].StoreLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.REAR_OUTPUT:
                            OpDynAutoArray[BaseObject.MinOutputChannels + 2].StoreLibraryItem(libPath, fileNameStem);
                            break;
                    }

                    LocalCueMaster.EType.SaveEtype(fileNameStem);
                    break;

                // A multi-FX item stores all four FX managers at the same index under their own
                // unit names. The load flag is set again before each of the later SaveEtype calls,
                // keeping the one-flag-per-save pairing used in StoreCue.
                case LorroFen.SettingsLibItem.Types.MultiFxItem:
                    AutoSingleFxUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, BaseObject.SingleFxUnitName);
                    LocalCueMaster.EType.SaveEtype(fileNameStem);
                    LocalCueMaster.EType.EtypeLoadFlag = true;
                    AutoFxReverbUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, BaseObject.SingleFxReverbName);
                    LocalCueMaster.EType.SaveEtype(fileNameStem);
                    LocalCueMaster.EType.EtypeLoadFlag = true;
                    AutoFxModulationUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, BaseObject.SingleFxModulationName);
                    LocalCueMaster.EType.SaveEtype(fileNameStem);
                    LocalCueMaster.EType.EtypeLoadFlag = true;
                    AutoFxDelayUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, BaseObject.SingleFxDelayName);
                    LocalCueMaster.EType.SaveEtype(fileNameStem);
                    break;

                // The graphic EQ uses channelNumber minus one directly into the output GEQ array,
                // with no special case for fill, side or rear outputs.
                case LorroFen.SettingsLibItem.Types.GRAPHIC_EQUALIZER: 
                        OpGEQAutoArray[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem);
                        LocalCueMaster.EType.SaveEtype(fileNameStem);
                    break;

            }
        }
    }
}
