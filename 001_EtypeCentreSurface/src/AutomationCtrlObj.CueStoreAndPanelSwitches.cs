/*
 * Saves a full cue by visiting each automation object in a fixed order, handing each the cue
 * location and a save type, then recording it by name through one cue master. It also handles the
 * centre-screen hardware switches. Each handler checks a flag in DM.CentreScreenStatus, calls into
 * DM or its cue controller, notifies the switch's state variable, raises a button-pressed event,
 * and re-syncs the switch lamps with CentreTouchScreenFunction. Last and Next start cue recalls on
 * the thread pool, and a press only proceeds once both recall tasks are absent or have run to
 * completion. StoreLibraryItem saves one EQ, dynamics, FX or graphic EQ preset the same way the
 * cue store does.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using Galritra.Data;
using Galritra.Objects;

using MelriRa.Properties;

using LorroFen;
using LorroFen.Model;



using Etype_CentreSurface.Properties;

using SharedResources;


namespace Etype_CentreSurface
{
	public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable
	{
		/// <summary>
		/// Returns the cue master's save-entry flag as it stands after all the SaveEtype calls; it
		/// starts from SaveCueEntry. The ref argument is only read here and is never written back.
		/// A ShowCueFileException is rethrown to the caller. Any other exception is logged and the
		/// method returns false, so a partly stored cue can end with a false result.
		/// </summary>
		public bool StoreCue(StaticCueData.CueSaveType saveType, string cueLocation, ref bool SaveCueEntry, string projectName = null, string showName = null)
		{
			bool result = false;
			// This one cue master carries the location and save flag shared by every SaveEtype
			// call below, so it must be set up before the loops start.
			CueMaster threadLocalCueMaster = GetThreadLocalCueMaster(saveType);
			threadLocalCueMaster.EType.CurrentCueLocation = cueLocation;

			threadLocalCueMaster.EType.EtypeSaveCueEntryFlag = SaveCueEntry;

			// The same thread can lock LockCueStore again without blocking, because Monitor locks
			// are re-entrant. The inner locks therefore only narrow what each group holds when
			// this outer lock is removed.
			lock (LockCueStore)
			{
				try
				{
					DateTime startTime = DateTime.Now;

					// Each pass covers one input channel, and all six of its automation objects
					// are stored before SaveEtype records the channel under its system name. The
					// range is half-open: with MinInputChannels 0 and MaxInputChannels 48, indices
					// 0 to 47 are stored.
					int i;
					for (i = MinInputChannels; i < MaxInputChannels; i++)
					{

						// Each group below sets EtypeLoadFlag to true again before its own
						// SaveEtype call, so every saved entry starts from the same flag state.
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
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
							threadLocalCueMaster.EType.SaveEtype(SystemInputChannelNames[i]);
						}
					}


					threadLocalCueMaster.EType.EtypeLoadFlag = true;
					lock (LockCueStore)
					{
						AutoAudioDeviceManager.CurrentCueLocation = cueLocation;
						AutoAudioDeviceManager.StoreCue(saveType);

						threadLocalCueMaster.EType.SaveEtype(Globals.STR_AudioDeviceName);
					}


					threadLocalCueMaster.EType.EtypeLoadFlag = true;
					lock (LockCueStore)
					{
						AutoMuteGrpCtl.CurrentCueLocation = cueLocation;
						AutoMuteGrpCtl.StoreCue(saveType);
						threadLocalCueMaster.EType.SaveEtype(AutoMuteGroupCtl);
					}
					// Exactly eight mute groups are stored, whatever the size of the other tables.
					for (i = 0; i < 8; i++)
					{
						lock (LockCueStore)
						{
							threadLocalCueMaster.EType.EtypeLoadFlag = true;
							AutoMuteGroupManager[i].CurrentCueLocation = cueLocation;
							AutoMuteGroupManager[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(AutoMuteGroup[i]);
						}
					}
					for (i = 0; i < MaxVcas; i++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							AutoVcaGroupManager[i].CurrentCueLocation = cueLocation;
							AutoVcaGroupManager[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(AutoVcaGroup[i]);
						}
					}
					for (i = 0; i < MaxDelayGroups; i++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							AutoDelayGroupManager[i].CurrentCueLocation = cueLocation;
							AutoDelayGroupManager[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(AutoDelayGroup[i]);
						}
					}
					for (i = 0; i < MaxNumberOfFx; i++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							AutoSingleFxUnitManager[i].CurrentCueLocation = cueLocation;
							AutoSingleFxUnitManager[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(AutoSingleFxUnitManager[i].Name);
						}
					}
					for (i = 0; i < MaxNumberOfFx; i++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							AutoFxReverbUnitManager[i].CurrentCueLocation = cueLocation;
							AutoFxReverbUnitManager[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(AutoFxReverbUnitManager[i].Name);
						}
					}
					for (i = 0; i < MaxNumberOfFx; i++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							AutoFxModulationUnitManager[i].CurrentCueLocation = cueLocation;
							AutoFxModulationUnitManager[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(AutoFxModulationUnitManager[i].Name);
						}
					}
					for (i = 0; i < MaxNumberOfFx; i++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							AutoFxDelayUnitManager[i].CurrentCueLocation = cueLocation;
							AutoFxDelayUnitManager[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(AutoFxDelayUnitManager[i].Name);
						}
					}
					// The output pass covers main outputs, then mixes, then extra slots as one
					// contiguous index range. With MinOutputChannels 0, 8 outputs, 4 mixes and 2
					// extra slots, j runs from 0 to 13. Each slot stores seven automation objects,
					// including graphic EQ, which the input pass does not store.
					for (ushort j = (ushort)MinOutputChannels; j < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; j++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							OpFaderAutoArray[j].CurrentCueLocation = cueLocation;
							OpFaderAutoArray[j].StoreCue(saveType);
							OpEqAutoArray[j].CurrentCueLocation = cueLocation;
							OpEqAutoArray[j].StoreCue(saveType);
							OpBusAutoArray[j].CurrentCueLocation = cueLocation;
							OpBusAutoArray[j].StoreCue(saveType);
							OpPanAutoArray[j].CurrentCueLocation = cueLocation;
							OpPanAutoArray[j].StoreCue(saveType);
							OpGainTrimAutoArray[j].CurrentCueLocation = cueLocation;
							OpGainTrimAutoArray[j].StoreCue(saveType);
							OpDynAutoArray[j].CurrentCueLocation = cueLocation;
							OpDynAutoArray[j].StoreCue(saveType);
							OpGEQAutoArray[j].CurrentCueLocation = cueLocation;
							OpGEQAutoArray[j].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(getSystemOutputChannelNames(j));
						}
					}

					for (i = 0; i < MaxNumberOfIoRacks; i++)
					{
						threadLocalCueMaster.EType.EtypeLoadFlag = true;
						lock (LockCueStore)
						{
							IORackControlObjArray[i].CurrentCueLocation = cueLocation;
							IORackControlObjArray[i].StoreCue(saveType);
							threadLocalCueMaster.EType.SaveEtype(IORackControlObjArray[i].Name);
						}
					}

					threadLocalCueMaster.EType.EtypeLoadFlag = true;
					lock (LockCueStore)
					{
						LocalIO_Rack.CurrentCueLocation = cueLocation;
						LocalIO_Rack.StoreCue(saveType);
						threadLocalCueMaster.EType.SaveEtype(LocalIO_Rack.Name);
					}

					// Stores that depend on the console type run last, inside the same outer lock
					// and with the same cue master.
					PlatformDependentStores(saveType, threadLocalCueMaster, cueLocation);

					DateTime endTime = DateTime.Now;
					TimeSpan duration = endTime - startTime;
					Logger.Write(string.Format("Store Cue duration: {0}", duration), MelriRa.Properties.ClassSettings.Default.ProcessName);

					result = threadLocalCueMaster.EType.EtypeSaveCueEntryFlag;
				}
				catch (ShowCueFileException)
				{
					throw;
				}
				catch (Exception ex)
				{
					Logger.Write("STORE CUE OPERATION FAILED due to Exception:");
					Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
				}

				return result;
			}
		}

		/// <summary>
		/// Only the managed path does work. _DM is set to null after it is disposed, so a second
		/// call skips it.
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
		/// When Back is not currently offered, the press only re-arranges the central windows on a
		/// running SurfaceStudio console, queued at ApplicationIdle, and nothing is notified.
		/// Otherwise it navigates back in the cue controller. A failure there is logged with a
		/// stack dump, and the notification, event and lamp refresh still follow.
		/// </summary>
		private void BackSwitchFunction(ushort SvID)
		{
			if (IsDispatcherThreadModal()) return;

			if (!DM.CentreScreenStatus.Back)
			{
				if (CDC_Consoletype == eCDC_ConsoleType.SurfaceStudio && this.RunningFlag)
				{
					GuiUpdate = delegate
					{
						DM.MenuEx?.MoveCentralWindows(true, true);
					};
					base.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
				}
				return;
			}
			try
			{
				if (this.RunningFlag)
				{
					this.DM.CueController.Local_mn.GoBack();
				}
			}
			catch (Exception ex)
			{
				Logger.Write(string.Format("BackSwitchFunction Error : {0}", ex.Message), MelriRa.Properties.ClassSettings.Default.ProcessName);
				dumpStack();
			}
			svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
			sv.NotifySubscriber();
			RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
			CentreTouchScreenFunction();
		}

		/// <summary>
		/// Always returns the constant false, so every guard that calls it lets the press through.
		/// </summary>
		private bool IsDispatcherThreadModal()
		{
			const bool checkState = false;

			return checkState;
		}

		/// <summary>
		/// Reprocesses the power-up snapshot only while running and while the cue-list
		/// press-and-hold state variable reads Switch_ON. RecallPowerDownFunction below does the
		/// same with no checks.
		/// </summary>
		public void CuePressandHoldSwitchFunction(ushort SvID)
		{
			if (this.RunningFlag && this.CueListPressHoldSV.Data == Switch_ON)
			{
				Console.WriteLine("CuePressandHoldSwitchFunction");
				DM.ReProcessPowerUpSnapshot();
			}
		}

		public void RecallPowerDownFunction()
		{
			DM.ReProcessPowerUpSnapshot();
		}

		/// <summary>
		/// When the cue list is already on display, the press notifies the switch and shows the
		/// active show/cue window. On SurfaceStudio it also queues the window move with false as
		/// the first argument, where the hidden-list path passes true. When the console is not
		/// running, CueListDisplay is cleared instead.
		/// </summary>
		private void CueSwitchFunction(ushort SvID)
		{
			if (IsDispatcherThreadModal()) return;

			if (!DM.CentreScreenStatus.CueListDisplay)
			{
				if (CDC_Consoletype == eCDC_ConsoleType.SurfaceStudio && this.RunningFlag)
				{
					GuiUpdate = delegate
					{
						DM.MenuEx?.MoveCentralWindows(true, true);
					};
					base.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
				}
				return;
			}
			svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
			sv.NotifySubscriber();
			if (RunningFlag)
			{
				DM.DisplayActiveShowCueWindow();
				if (CDC_Consoletype == eCDC_ConsoleType.SurfaceStudio && this.RunningFlag)
				{
					GuiUpdate = delegate
					{
						DM.MenuEx?.MoveCentralWindows(false, true);
					};
					base.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
				}
			}
			else
			{
				DM.CentreScreenStatus.CueListDisplay = false;
			}
			RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
			CentreTouchScreenFunction();
		}

		/// <summary>
		/// Scrolling is ignored unless CanScrollUp is set. The state variable is still notified
		/// when not running, but DM.UpPressed only runs while running.
		/// </summary>
		public void UpSwitchFunction(ushort SvID)
		{
			if (!DM.CentreScreenStatus.CanScrollUp || IsDispatcherThreadModal()) return;

			if (RunningFlag)
			{
				DM.UpPressed();
			}
			svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
			sv.NotifySubscriber();
			RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
		}

		/// <summary>
		/// Copies each centre-screen flag onto its switch lamp as 1 or 0 under the status lock, so
		/// lamps never show a half-updated mix of flags. It does nothing until a cue controller
		/// exists. SvID defaults to 0 so other handlers can call it with no argument.
		/// </summary>
		public void CentreTouchScreenFunction(ushort SvID = 0)
		{
			if (DM.CueController != null)
			{
				lock (CentreTouchScreenStatus._LockIt)
				{
					MenuDebugHelper(this.MenuSwitch, DM.CentreScreenStatus.MenuDisplay);
					MenuSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.MenuDisplay ? 1u : 0u));
					MenuDebugHelper(this.BackSwitch, DM.CentreScreenStatus.Back);
					BackSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.Back ? 1u : 0u));
					MenuDebugHelper(this.CueSwitch, DM.CentreScreenStatus.CueListDisplay);
					CueSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.CueListDisplay ? 1u : 0u));
					MenuDebugHelper(this.StoreSwitch, DM.CentreScreenStatus.Store);
					StoreSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.Store ? 1u : 0u));
					MenuDebugHelper(this.LastSwitch, DM.CentreScreenStatus.Previous);
					LastSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.Previous ? 1u : 0u));
					MenuDebugHelper(this.NextSwitch, DM.CentreScreenStatus.Next);
					NextSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.Next ? 1u : 0u));
					MenuDebugHelper(this.DownSwitch, DM.CentreScreenStatus.CanScrollDown);
					DownSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.CanScrollDown ? 1u : 0u));
					MenuDebugHelper(this.UpSwitch, DM.CentreScreenStatus.CanScrollUp);
					UpSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.CanScrollUp ? 1u : 0u));
					MenuDebugHelper(this.UpdateSwitch, DM.CentreScreenStatus.IsUpdateEnabled);
					UpdateSwitch.updateSwitchStatus((byte) (DM.CentreScreenStatus.Update ? 1u : 0u));
					if (CDC_Consoletype == eCDC_ConsoleType.SurfaceStudio)
					{
						DM.MonitorControllerProperty.UpdateMenuButtonColours();
					}

				}
			}
		}

		/// <summary>
		/// The Conditional attribute removes every call, and the evaluation of its arguments, from
		/// non-DEBUG builds. The body is empty either way.
		/// </summary>
		[Conditional("DEBUG")]
		private void MenuDebugHelper(SwitchObj Switch, bool Status)
		{}

		/// <summary>
		/// Frame 0 is this method, so logging starts at frame 1. It stops before frame 20, so at
		/// most 19 frames are written. A frame that comes back null is logged as a placeholder line
		/// rather than skipped.
		/// </summary>
		[Conditional("DEBUG")]
		private void LogStackTrace()
		{
			var st = new StackTrace(fNeedFileInfo: true);
			if (st != null)
			{
				for (int i = 1; i <= st.FrameCount; i++)
				{
					if (i >= 20) return;
					StackFrame sf = st.GetFrame(i);
					if (sf != null)
						Logger.Write(string.Format("Frame {0}: {1} (file: {2} line: {3}).", i, sf.GetMethod(), Path.GetFileName(sf.GetFileName()), sf.GetFileLineNumber()));
					else
						Logger.Write(string.Format("Frame {0}: *** NO ENTRY ***", i));
				}
			}
		}

		private void DownSwitchFunction(ushort SvID)
		{
			if (!DM.CentreScreenStatus.CanScrollDown || IsDispatcherThreadModal()) return;

			if (RunningFlag)
			{
				DM.DownPressed();
			}
			svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
			sv.NotifySubscriber();
			RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
		}

		/// <summary>
		/// The state variable is notified before the recall check, so the press is acknowledged
		/// even when no recall starts. LastSwitchTask runs only when each recall task is either
		/// null or RanToCompletion. A task that is still running, faulted or cancelled keeps the
		/// press from starting a recall.
		/// </summary>
		private void LastSwitchFunction(ushort SvID)
		{
			if (!DM.CentreScreenStatus.IsPreviousEnabled || IsDispatcherThreadModal()) return;

			svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
			sv.NotifySubscriber();
			if (RunningFlag)
			{

				if (DM.RecallLastCueTask == null)
				{
					if (DM.RecallNextCueTask != null)
					{
						if (DM.RecallNextCueTask.Status == TaskStatus.RanToCompletion)
						{
							LastSwitchTask();
						}
					}
					else
					{
						LastSwitchTask();
					}
				}
				else
				{
					if (DM.RecallLastCueTask.Status == TaskStatus.RanToCompletion)
					{
						if (DM.RecallNextCueTask != null)
						{
							if (DM.RecallNextCueTask.Status == TaskStatus.RanToCompletion)
							{
								LastSwitchTask();
							}
						}
						else
						{
							LastSwitchTask();
						}
					}
				}
			}
		}

        /// <summary>
        /// Rechecks the enable and lockout flags, because NextSwitchTask and other paths can change
        /// them after LastSwitchFunction tested them. CueReplayLockout is checked only here, not in
        /// LastSwitchFunction.
        /// </summary>
        private void LastSwitchTask()
        {
			if (!DM.CentreScreenStatus.IsPreviousEnabled || IsDispatcherThreadModal() || CueReplayLockout)
			{
				Console.WriteLine("Rejected Last Switch");
				return;
			}

            bool flag = false;
			if (DM.CueController == null || DM.CueController.ShowModel == null)
			{
				return;
			}
			// Returns whether an earlier cue was selected. The recall below reads that selection
			// through EcoProp.CurrentCueLocation, so this call must come first.
			flag = DM.CueController.ShowModel.GetPreviousCueToPlay();
			if (flag)
			{
				DM.RecallLastCueTask = Task.Run(() => DM.CueController.RecallCue(EcoProp.CurrentCueLocation));
				// The continuation runs however the recall ends, so recall progress is reset and
				// cue-list states are refreshed even after a failed recall.
				DM.RecallLastCueTask.ContinueWith(delegate(Task recl)
				{
					DM.CueController.ShowModel.ResetRecallProgress();
					_DM.CueController.ShowModel.UpDateStoredCueListStates();
				});
				// MIDI events for the newly active cue are sent at once, without waiting for the
				// recall task.
				List<CueEvent> MidiMessageList = DM.CueController.ShowModel.MidiMessages4ActiveCue;
				if (MidiMessageList != null)
					_DM.SendMidiEvents(MidiMessageList);
				DM.CentreScreenStatus.Previous = true;
				// Both Next and Previous are disabled, so further Last or Next presses are
				// rejected at their first check.
				DM.CentreScreenStatus.IsNextEnabled = false;
				DM.CentreScreenStatus.IsPreviousEnabled = false;
				RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
				CentreTouchScreenFunction();
			}
        }

        /// <summary>
        /// If the menu is hidden while the cue list shows, the press only moves windows on a
        /// running SurfaceStudio console. Otherwise, when both are hidden, the menu is shown and
        /// its button enabled before the normal press handling. Worked case: both hidden and
        /// running leads to MenuDisplay true, then MenuPressed, ending with CueListDisplay true and
        /// MenuDisplay false.
        /// </summary>
        private void MenuSwitchFunction(ushort SvID)
		{
			if (IsDispatcherThreadModal()) return;
			if (!DM.CentreScreenStatus.MenuDisplay && DM.CentreScreenStatus.CueListDisplay)
			{
				if (CDC_Consoletype == eCDC_ConsoleType.SurfaceStudio && this.RunningFlag)
				{
					GuiUpdate = delegate
					{
						DM.MenuEx?.MoveCentralWindows(true, true);
					};
					base.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, GuiUpdate);
				}
			}
			else
			{
				if (!DM.CentreScreenStatus.MenuDisplay && !DM.CentreScreenStatus.CueListDisplay)
				{
					DM.CentreScreenStatus.isMenuButtonEnabled = true;
					DM.CentreScreenStatus.MenuDisplay = true;
					CentreTouchScreenFunction();
				}
				if (DM.CentreScreenStatus.MenuDisplay)
					DM.CentreScreenStatus.isMenuButtonEnabled = true;
				
				// Reached with the button disabled only when the menu is hidden and
				// isMenuButtonEnabled was already false from elsewhere.
				if (!DM.CentreScreenStatus.isMenuButtonEnabled) return;
				if (IsDispatcherThreadModal()) return;

				svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
				sv.NotifySubscriber();
				if (RunningFlag)
				{
					DM.MenuPressed();
					DM.CentreScreenStatus.CueListDisplay = true;
					DM.CentreScreenStatus.MenuDisplay = false;
				}
				else
				{
					DM.CentreScreenStatus.CueListDisplay = false;
					DM.CentreScreenStatus.MenuDisplay = false;
				}
				RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
				CentreTouchScreenFunction();
			}
		}

		/// <summary>
		/// Unlike LastSwitchFunction, the lockout is checked here before notifying. The same
		/// both-tasks-finished rule then decides whether NextSwitchTask runs.
		/// </summary>
		private void NextSwitchFunction(ushort SvID)
		{
			if (!DM.CentreScreenStatus.IsNextEnabled || IsDispatcherThreadModal() || CueReplayLockout)
			{
				Console.WriteLine("Rejected Next Switch");
				return;
			}

			svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
			sv.NotifySubscriber();
			if (RunningFlag)
			{
				if (DM.RecallNextCueTask == null)
				{
					if (DM.RecallLastCueTask != null)
					{
						if (DM.RecallLastCueTask.Status == TaskStatus.RanToCompletion)
						{
							NextSwitchTask();
						}
					}
					else
					{
						NextSwitchTask();
					}
				}
				else
				{
					if (DM.RecallNextCueTask.Status == TaskStatus.RanToCompletion)
					{
						if (DM.RecallLastCueTask != null)
						{
							if (DM.RecallLastCueTask.Status == TaskStatus.RanToCompletion)
							{
								NextSwitchTask();
							}
						}
						else
						{
							NextSwitchTask();
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors LastSwitchTask, but selects the next cue and sets the Next flag. It does not
		/// recheck the enable or lockout flags.
		/// </summary>
		private void NextSwitchTask()
        {
			bool flag = false;
			if (DM.CueController == null || DM.CueController.ShowModel == null)
			{
				return;
			}

			flag = DM.CueController.ShowModel.GetNextCueToPlay();
			if (flag)
			{
				DM.RecallNextCueTask = Task.Run(() => DM.CueController.RecallCue(EcoProp.CurrentCueLocation));
				DM.RecallNextCueTask.ContinueWith(delegate(Task recl)
				{
					DM.CueController.ShowModel.ResetRecallProgress();
					_DM.CueController.ShowModel.UpDateStoredCueListStates();
				});

				List<CueEvent> MidiMessageList = DM.CueController.ShowModel.MidiMessages4ActiveCue;
				if (MidiMessageList != null) _DM.SendMidiEvents(MidiMessageList);
				DM.CentreScreenStatus.Next = true;
				DM.CentreScreenStatus.IsNextEnabled = false;			
				DM.CentreScreenStatus.IsPreviousEnabled = false;
				RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
				CentreTouchScreenFunction();
			}
        }

        /// <summary>
        /// Lamps are refreshed both before and after StorePressed, so the panel shows the status
        /// both going into the store and after it.
        /// </summary>
        private void StoreSwitchFunction(ushort SvID)
		{
			if (!DM.CentreScreenStatus.Store || IsDispatcherThreadModal()) return;

			if (RunningFlag)
			{
				CentreTouchScreenFunction();
				DM.StorePressed();
				CentreTouchScreenFunction();
			}
			svMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds)SvID, out var sv);
			sv.NotifySubscriber();
			RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
		}

		/// <summary>
		/// Input and front-output channel numbers are 1-based, so input channel 3 stores to
		/// IpEqAutoArray[2]. Front-fill, side and rear outputs ignore channelNumber and use the
		/// fixed slots MinOutputChannels, +1 and +2. For a channel type with no matching case,
		/// nothing is stored, but SaveEtype is still called with the stem.
		/// </summary>
		internal void StoreLibraryItem(SettingsLibItem.Types libType, SettingsLibManager.ChannelType channelType, int channelNumber, string libPath, string fileNameStem)
		{
			CueMaster threadLocalCueMaster = GetThreadLocalCueMaster();

			threadLocalCueMaster.EType.EtypeLoadFlag = true;

			switch (libType)
			{
				case SettingsLibItem.Types.AudioItemEq:
					switch (channelType)
					{
						case SettingsLibManager.ChannelType.InputChannel:
							IpEqAutoArray[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.FRONT_OUTPUT:
							OpEqAutoArray[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
							OpEqAutoArray[MinOutputChannels].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.SIDE_OUTPUT:
							OpEqAutoArray[MinOutputChannels + 1].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.REAR_OUTPUT:
							OpEqAutoArray[MinOutputChannels + 2].StoreLibraryItem(libPath, fileNameStem);
							break;
					}
					threadLocalCueMaster.EType.SaveEtype(fileNameStem);
					break;
				case SettingsLibItem.Types.Dynamics:
					switch (channelType)
					{
						case SettingsLibManager.ChannelType.InputChannel:
							IpDynAutoArray[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.FRONT_OUTPUT:
							OpDynAutoArray[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
							OpDynAutoArray[MinOutputChannels].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.SIDE_OUTPUT:
							OpDynAutoArray[MinOutputChannels + 1].StoreLibraryItem(libPath, fileNameStem);
							break;
						case SettingsLibManager.ChannelType.REAR_OUTPUT:
							OpDynAutoArray[MinOutputChannels + 2].StoreLibraryItem(libPath, fileNameStem);
							break;
					}
					threadLocalCueMaster.EType.SaveEtype(fileNameStem);
					break;
				// A multi-FX preset writes all four FX unit kinds for the same FX number under one
				// file stem. Each unit gets its own SaveEtype call, with the load flag set again
				// in between, as in StoreCue.
				case SettingsLibItem.Types.MultiFxItem:
					AutoSingleFxUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, SingleFxUnitName);
					threadLocalCueMaster.EType.SaveEtype(fileNameStem);
					threadLocalCueMaster.EType.EtypeLoadFlag = true;
					AutoFxReverbUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, SingleFxReverbName);
					threadLocalCueMaster.EType.SaveEtype(fileNameStem);
					threadLocalCueMaster.EType.EtypeLoadFlag = true;
					AutoFxModulationUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, SingleFxModulationName);
					threadLocalCueMaster.EType.SaveEtype(fileNameStem);
					threadLocalCueMaster.EType.EtypeLoadFlag = true;
					AutoFxDelayUnitManager[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem, SingleFxDelayName);
					threadLocalCueMaster.EType.SaveEtype(fileNameStem);
					break;
				case SettingsLibItem.Types.GRAPHIC_EQUALIZER:
					OpGEQAutoArray[channelNumber - 1].StoreLibraryItem(libPath, fileNameStem);
					threadLocalCueMaster.EType.SaveEtype(fileNameStem);
					break;

			}
		}
    }
}
