/*
 * Drives the upper row of encoder switches on the surface. The constructor builds one encoder
 * object per multi-channel slot and registers each in the device manager's handle and name maps.
 * An assignment set decides what the encoders control, and it is swapped whenever the encoder mode
 * or strip changes. setEncoderModes and ShiftToStrip share one static mutex with a five-second
 * wait; they deactivate the current set, build or rename a set for the new mode and strip, then
 * activate it. Gain and pan modes also add per-screen assignments from the custom surface.
 * ResetEncoderMode and FindEncoderMode work out the output flag from the layer controller's
 * current strip and delegate to setEncoderModes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using System.Threading;
using Galritra;
using LorroFen;
using Galritra.Messages;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    public class UpperEncoderCtrlObj : EncoderCtrlObj
    {
		#region Member properties

		/// <summary>
		/// Empty set that CurrentSet starts as and falls back to in NONE mode, so deactivate and
		/// clear calls always have a target.
		/// </summary>
		AssignmentSet AssBlank;
		/// <summary>
		/// Holds the mode after any gain/pan swap. ShiftToStrip and ResetEncoderMode read it to
		/// decide what to do.
		/// </summary>
		public SurfaceObject.EncoderControllerModes CurrentEncoderMode;
		/// <summary>
		/// The set now driving the encoders. Each create call receives it and returns the set that
		/// replaces it.
		/// </summary>
		AssignmentSet CurrentSet;
		AssignmentSet UpperEncoderSet;

		/// <summary>
		/// Static, so every instance shares one lock. A Mutex must be released by the thread that
		/// acquired it, which is why each release sits in a finally on the same call path.
		/// </summary>
		private static Mutex UpperEncoderAssignmentMutex = new Mutex();


        /// <summary>
        /// One encoder per slot. Slot i is created with UpperEncoderNames[i], and later code relies
        /// on that pairing.
        /// </summary>
        EncoderSwObj[] EncoderArray = new EncoderSwObj[NumberOfMultiChannelSlots];

		private ushort m_CurrentChannelIndex;
		BaseObject[] LastAssigned = new BaseObject[NumberOfMultiChannelSlots];

	#endregion


	public UpperEncoderCtrlObj(DeviceManager dm)
        : base(dm)
        {
			MyDeviceManager = dm;

			// Points every state variable in this controller's SvMap back at this object as its
			// parent.
			foreach(KeyValuePair<EncCtrlSvIds, StateVars> pair in SvMap)
			{
				pair.Value.Parent = this;
			}

			AssBlank = new AssignmentSet("Blank Set", MyDeviceManager);
            CurrentSet = AssBlank;
			
            for (int i = 0; i < NumberOfMultiChannelSlots; i++)
            {
                // The post-increment hands out consecutive handles. For example, if currentHandle
                // is 100, slot 0 gets 100, slot 1 gets 101, and currentHandle ends at 100 plus the
                // slot count.
                EncoderArray[i] = EncoderSwObj.Factory(dm, ((MainSurfaceDm)MyDeviceManager).currentHandle++, UpperEncoderNames[i]);

				// Registered under both handle and name, so a lookup by either finds the same
				// encoder object.
				MyDeviceManager.ObjectHandleMap.Add(EncoderArray[i].Handle, EncoderArray[i]);
				MyDeviceManager.ObjectNameMap.Add(EncoderArray[i].Name, EncoderArray[i]);
				
                StateVars tmp;
                // The switch-mode state variable is looked up by id and forced to 3 before the
                // interval change; the result of TryGetValue is not checked.
                EncoderArray[i].SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out tmp);
				((StateVarsSwitch)tmp).Data = 3;
				EncoderArray[i].ChangeInterval(600);
            }
        }


		public ushort CurrentChannelIndex
		{
			get { return m_CurrentChannelIndex; }
			set
			{
				m_CurrentChannelIndex = value;
			}
		}

        #region Overrides

		/// <summary>
		/// SET_PARAMETER messages are decoded against this class's own SvMap; every other message
		/// type goes to the base class. Any exception is reported through Globals.ReportMsgError,
		/// and the method returns 0 in every case.
		/// </summary>
		public override ushort EntryPointMessage(Message message)
		{
			try
			{
				if (message.MessageType == Message.eMsgType.SET_PARAMETER)
				{
					ushort svId = message.SvParamID;
					StateVars sv;
					// An id missing from SvMap leaves sv null, and that null is passed on to
					// DecodeMessage.
					SvMap.TryGetValue((EncCtrlSvIds)svId, out sv);
					DecodeMessage(message, sv);
				}
				else
				{
					base.EntryPointMessage(message);
				}
			}
			catch (Exception emsg)
			{
				Globals.ReportMsgError(emsg);
			}

			return 0;
		}
		/// <summary>
		/// Returns null when the id has no entry in SvMap.
		/// </summary>
		public override StateVars getSV(ushort SvNumber)
		{
			StateVars sv;
			SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out sv);

			return sv;
		}
        /// <summary>
        /// Only logs the event id under the configured process name; no encoder or assignment state
        /// changes here.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareID)
        {
            try
            {
				Logger.Write($"HardwareID {HardwareID}", MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            catch (Exception emsg)
            {
                Globals.ReportMsgError(emsg);
            }
        }


		#endregion



		/// <summary>
		/// Adds one assignment per custom-surface screen position to CurrentSet, chaining each
		/// result back into CurrentSet. Only GAINMODE and PANMODE are handled; any other mode
		/// leaves the set untouched. An exception prints its stack trace and keeps any assignments
		/// added before the failure.
		/// </summary>
		public void SetCustomEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode)
		{
			try
			{
				int index = 0;
				int presetslotnum = 0;
				switch (EncoderMode)
				{
					case SurfaceObject.EncoderControllerModes.GAINMODE:
						{
							int screenindex = 0;
							foreach (var item in ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface)
							{
								if (((MainSurfaceDm)MyDeviceManager).CustomScreenSideIsLeft)
								{
									index = screenindex;
								}
								else
								{
									// On the right side, screen positions move toward the end of
									// the encoder row. If the slot count were 16 and ScreenOffsett
									// 4, screen position 0 would map to encoder 12 and position 3
									// to encoder 15.
									index = screenindex + NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett;
								}

								switch(item.Type)
								{
									// Empty positions get no assignment, but screenindex still
									// advances below, so later items keep their screen position.
									case LayerLibItem.Libitem.Types.Empty:
										break;
									case LayerLibItem.Libitem.Types.InputChannel:
										CurrentSet = CreateSingleMicGainAssignment(CurrentSet, (ushort)item.Number, false, index, screenindex, EncoderArray[index], UpperEncoderNames[index], true);
										break;
									case LayerLibItem.Libitem.Types.OutputChannel:
									case LayerLibItem.Libitem.Types.MasterChannel:
										// Outputs or masters with these four names get no gain
										// assignment on the upper encoders.
										if (((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "LCR" &&
											((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "Wedge" &&
											((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "Phones" &&
												((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "Monitor LR"
											)
										{
											var strippn = item.Number;
											// Output numbers are rebased to an output-relative
											// index. If MaxInputChannels were 48, item number 50
											// would become output strip 2.
											if (strippn >= MaxInputChannels)
											{
												strippn -= MaxInputChannels;
											}

											CurrentSet = CreateSingleMicGainAssignment(CurrentSet, (ushort)strippn, true, index, screenindex, EncoderArray[index], UpperEncoderNames[index], true);
										}

										break;
								}
								screenindex++; 
							}
						}

						break;


					// Same position mapping and filtering as the gain branch, but it builds pan
					// assignments.
					case SurfaceObject.EncoderControllerModes.PANMODE:
						{
							int screenindex = 0;
							foreach (var item in ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface)
							{
								if (((MainSurfaceDm)MyDeviceManager).CustomScreenSideIsLeft)
								{
									index = screenindex;
								}
								else
								{
									index = screenindex + NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett;
								}

								switch (item.Type)
								{
									case LayerLibItem.Libitem.Types.Empty:
										break;
									case LayerLibItem.Libitem.Types.InputChannel:
										CurrentSet = createSinglePanAssignmentSet(CurrentSet, (ushort)item.Number, false, index, screenindex, EncoderArray[index], UpperEncoderNames[index], true);
										break;
									case LayerLibItem.Libitem.Types.OutputChannel:
									case LayerLibItem.Libitem.Types.MasterChannel:
										if (((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "LCR" &&
											((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "Wedge" &&
											((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "Phones" &&
												((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[screenindex].Name != "Monitor LR"
											)
										{
											var strippn = item.Number;
											if (strippn >= MaxInputChannels)
											{
												strippn -= MaxInputChannels;
											}

											CurrentSet = createSinglePanAssignmentSet(CurrentSet, (ushort)strippn, true, index, screenindex, EncoderArray[index], UpperEncoderNames[index], true);
										}

										break;
								}
								screenindex++;
							}
						}
						break;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.StackTrace);
			}
		}

		/// <summary>
		/// Changes what the upper encoders control for the given strip. The old set is deactivated,
		/// a new set is built for the mode, it is activated, and CurrentSet and CurrentEncoderMode
		/// are updated. The whole change runs under the shared mutex, and any exception only prints
		/// its stack trace.
		/// </summary>
		public override void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool output, string FXNum = "")
		{
			try
			{
				// If the mutex is not acquired within five seconds, the timeout is thrown before
				// the inner try, so ReleaseMutex is never called on a mutex this thread does not
				// own. The outer catch then drops the mode change.
				if (!UpperEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
				{
					throw new TimeoutException("UpperEncoderAssignmentMutex Mutex timed out.");
				}

				try
				{
					// While the swap view is shown, gain and pan trade places. CurrentEncoderMode
					// stores the swapped value, and all other modes pass through unchanged.
					if (((MainSurfaceDm)MyDeviceManager).SwapIsShown == true)
					{
						switch (EncoderMode)
						{
							case SurfaceObject.EncoderControllerModes.GAINMODE:
								EncoderMode = SurfaceObject.EncoderControllerModes.PANMODE;
								break;
							case SurfaceObject.EncoderControllerModes.PANMODE:
								EncoderMode = SurfaceObject.EncoderControllerModes.GAINMODE;
								break;
						}
					}

					CurrentEncoderMode = EncoderMode;
					switch (EncoderMode)
					{
						// Clears the current set and the single-EQ window object map, then returns
						// to the blank set.
						case SurfaceObject.EncoderControllerModes.NONE:

							if (CurrentSet != null)
							{
								CurrentSet.DeActivateSet();
								CurrentSet.ClearSet();
							}
							(MyDeviceManager as MainSurfaceDm).SingleEq.WindObjMap.Clear();

							CurrentSet = AssBlank;
							break;
						// Unlike PANMODE and FXMODE, the old set is only deactivated here, not
						// cleared, before it is handed to the builder.
						case SurfaceObject.EncoderControllerModes.GAINMODE:

							if (CurrentSet != null)
							{
								CurrentSet.DeActivateSet();
							}

							// Both branches make the same call. The only difference is that output
							// strip indices are first rebased below MaxInputChannels.
							if (output)
							{
								if (stripindex >= MaxInputChannels)
								{
									stripindex -= MaxInputChannels;
								}
								CurrentSet = createAssignmentSetMicGain
															(CurrentSet,
																 (ushort)stripindex, output,
																 EncoderArray, UpperEncoderNames);
								CurrentSet.ActivateSet();
							}
							else
							{
								CurrentSet = createAssignmentSetMicGain
															(CurrentSet,
																					  (ushort)stripindex, output,
																					  EncoderArray, UpperEncoderNames);
								CurrentSet.ActivateSet();
							}

							// After the strip's own set is active, the custom-surface screen
							// assignments are chained onto it.
							SetCustomEncoderModes(SurfaceObject.EncoderControllerModes.GAINMODE);
							break;
						case SurfaceObject.EncoderControllerModes.PANMODE:

							if (CurrentSet != null)
							{
								CurrentSet.DeActivateSet();
								CurrentSet.ClearSet();
							}

							if (output)
							{
								if (stripindex >= MaxInputChannels)
								{
									stripindex -= MaxInputChannels;
								}
								CurrentSet = createAssignmentSetPan
															(CurrentSet,
																					  (ushort)stripindex,
																					  output,
																					  EncoderArray, UpperEncoderNames);
								CurrentSet.ActivateSet();
							}
							else
							{
								CurrentSet = createAssignmentSetPan
															(CurrentSet,
																					  (ushort)stripindex,
																					  output,
																					  EncoderArray, UpperEncoderNames);
								CurrentSet.ActivateSet();
							}

							SetCustomEncoderModes(SurfaceObject.EncoderControllerModes.PANMODE);
							break;
						// EQ mode picks the output or input single-EQ object and removes roll
						// switches from the encoders. It maps the window's state variables and
						// points each EQ filter at that EQ object, then builds the set from the
						// object's encoder offset and frequency range. wnd must be an
						// EQSectionWindow; if not, the cast yields null, and the loop throws into
						// the outer catch.
						case SurfaceObject.EncoderControllerModes.EQGAIN:

							if (CurrentSet != null)
							{
								CurrentSet.DeActivateSet();
							}

							if (output)
							{
								RemoveAllRollSwitchesonEncoder(EncoderArray);
								(MyDeviceManager as MainSurfaceDm).SingleEqOutput.MapSVIdsToWndObjMap(wnd);
								foreach (var item in (wnd as EQSectionWindow).EQFilters)
								{
									item.SurfaceObjectSV_Value = (SurfaceObject)(MyDeviceManager as MainSurfaceDm).SingleEqOutput;
								}

								CurrentSet = createAssignmentSetEQOutput
									(CurrentSet,
									(MyDeviceManager as MainSurfaceDm
									).SingleEqOutput.Name,
									getSystemOutputChannelNames(
										(ushort)stripindex),
									(MyDeviceManager as MainSurfaceDm
									).SingleEqOutput.EncoderOffset,
									EncoderArray,
									UpperEncoderNames,
									"Upper", false
									, (MyDeviceManager as MainSurfaceDm
									).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
								(MyDeviceManager as MainSurfaceDm).SingleEqOutput.EQStripIndex = stripindex;
								// The EQ object's EQStripIndex is stored before activation;
								// ShiftToStrip later reads it as the old channel name when
								// renaming.
								CurrentSet.ActivateSet();
							}
							else
							{
								RemoveAllRollSwitchesonEncoder(EncoderArray);
								(MyDeviceManager as MainSurfaceDm).SingleEq.MapSVIdsToWndObjMap(wnd);
								foreach (var item in (wnd as EQSectionWindow).EQFilters)
								{
									item.SurfaceObjectSV_Value = (SurfaceObject)(MyDeviceManager as MainSurfaceDm).SingleEq;
								}

								CurrentSet = createAssignmentSetEQInput
									(CurrentSet,
									(MyDeviceManager as MainSurfaceDm
									).SingleEq.Name,
									SystemInputChannelNames[stripindex],
									(MyDeviceManager as MainSurfaceDm
									).SingleEq.EncoderOffset,
									EncoderArray,
									UpperEncoderNames,
									"Upper", false
									, (MyDeviceManager as MainSurfaceDm
									).SingleEq.EQ_FREQUENCYRANGE_Value);
								(MyDeviceManager as MainSurfaceDm).SingleEq.EQStripIndex = stripindex;
								CurrentSet.ActivateSet();
							}

							break;
						// The old set is cleared and roll switches are removed before the FX set
						// is built.
						case SurfaceObject.EncoderControllerModes.FXMODE:
							{
								if (CurrentSet != null)
								{
									CurrentSet.DeActivateSet();
									CurrentSet.ClearSet();
								}
								RemoveAllRollSwitchesonEncoder(EncoderArray);
								// Formats the strip as two digits, so strip 7 becomes "07"; that
								// string and FXNum identify the FX target.
								string strippn = string.Format("{0:00}", stripindex);
								CurrentSet = createAssignmentSetFXUpper(CurrentSet, strippn, FXNum, EncoderArray, UpperEncoderNames);
								CurrentSet.ActivateSet();
							}
							break;
					}
                }
				finally
				{
					// Released in finally, so a failure inside a mode branch does not keep
					// ShiftToStrip or other callers waiting on the lock.
					UpperEncoderAssignmentMutex.ReleaseMutex();
				}
            }
            catch (Exception emsg)
            {
                Console.WriteLine(emsg.StackTrace);
            }
        }

		/// <summary>
		/// Re-applies a mode only while the encoders are in gain or pan; other modes are left
		/// alone. It passes a null window, which the gain and pan branches never use.
		/// </summary>
		public override void ResetEncoderMode(SurfaceObject.EncoderControllerModes EncoderMode)
		{
			bool output = false;

			if (CurrentEncoderMode == SurfaceObject.EncoderControllerModes.GAINMODE || CurrentEncoderMode == SurfaceObject.EncoderControllerModes.PANMODE)
			{
				// Strip indices at or above MaxInputChannels are treated as output strips.
				if (((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= MaxInputChannels)
				{
					output = true;
				}

				setEncoderModes(EncoderMode, null, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, output);
			}

		}

		/// <summary>
		/// Asks the device manager whether an EQ channel sits in position 3. If one does, the
		/// returned window (Item3) and strip index (Item2) select EQ mode; otherwise the current
		/// strip falls back to gain mode.
		/// </summary>
		public override void FindEncoderMode()
		{
			bool output = false;

			if (((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= MaxInputChannels)
			{
				output = true;
			}

			var res = ((MainSurfaceDm)MyDeviceManager).IsEQChannelInPosition(3, output);
			if (res.Item1)
			{
				setEncoderModes(SurfaceObject.EncoderControllerModes.EQGAIN, res.Item3, res.Item2, output);
			}
			else
			{


				setEncoderModes(SurfaceObject.EncoderControllerModes.GAINMODE, null, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, output);
			}
		}

		/// <summary>
		/// Applies the lock flag to each upper encoder.
		/// </summary>
		public override void LockEncoders(bool IsLocked)
		{
			foreach (var item in EncoderArray)
			{
				item.IsLocked = IsLocked;
			}
		}

		public virtual void UpdateEQFrequency(bool IsClassic, int EncoderOffset)
		{
			// Forwards to the shared EQ-frequency update with this controller's encoder array.
			UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, false, IsClassic);
		}
		
		/// <summary>
		/// Adds no handles of its own; the upper encoders already took handles from currentHandle
		/// in the constructor.
		/// </summary>
		public override ushort setupSubObjects(ushort StartingHandle, string Name)
		{
			ushort handle = StartingHandle;

			handle = base.setupSubObjects(handle, Name);



			return handle;
		}

		public override void ShiftStripData(int datatype)
		{


		}

		/// <summary>
		/// Moves the encoders to another strip under the same mutex as setEncoderModes. The current
		/// set is always deactivated. Only in EQGAIN mode is it renamed from the stored EQ strip's
		/// channel name to the new strip's name and reactivated; in any other mode it stays
		/// deactivated after this call.
		/// </summary>
		public override void ShiftToStrip(int stripindex, bool output = false)
		{
			try
			{
				if (!UpperEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
				{
					throw new TimeoutException("UpperEncoderAssignmentMutex Mutex timed out.");
				}
				try
				{
					if (CurrentSet != null)
					{
						CurrentSet.DeActivateSet();
					}

					if (CurrentEncoderMode == SurfaceObject.EncoderControllerModes.EQGAIN)
					{
						if (output)
						{
							// The old name comes from the EQStripIndex recorded by setEncoderModes
							// or an earlier shift. The index is then updated, so the next shift
							// renames from this strip.
							CurrentSet.RenameAudioChannel
								(getSystemOutputChannelNames(
									(ushort)(MyDeviceManager as MainSurfaceDm
									).SingleEqOutput.EQStripIndex),
									getSystemOutputChannelNames(
									(ushort)stripindex));
							(MyDeviceManager as MainSurfaceDm).SingleEqOutput.EQStripIndex = stripindex;
							CurrentSet.ActivateSet();
						}
						else
						{
							CurrentSet.RenameAudioChannel
													(SystemInputChannelNames[
														(MyDeviceManager as MainSurfaceDm
														).SingleEq.EQStripIndex],
														SystemInputChannelNames[stripindex]);
							(MyDeviceManager as MainSurfaceDm).SingleEq.EQStripIndex = stripindex;
							CurrentSet.ActivateSet();
						}
					}
				}
				finally
				{
					UpperEncoderAssignmentMutex.ReleaseMutex();
				}
			}
			catch (Exception emsg)
			{
				Console.WriteLine(emsg.StackTrace);
			}
		}

		/// <summary>
		/// Routes each upper encoder's move event and switch event to the same encoder name. It
		/// assumes UpperEncoderNames has at least 16 entries. Dictionary.Add throws on a duplicate
		/// key, so a second call on the same map fails at the first entry.
		/// </summary>
		public void addHardwareEventsIn()
		{
			Dictionary<HardwareEventIds, string> map;

			map = MyDeviceManager.HardwareEventMap;

			map.Add(HardwareEventIds.EncoderMoveEventID_U01, UpperEncoderNames[0]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U02, UpperEncoderNames[1]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U03, UpperEncoderNames[2]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U04, UpperEncoderNames[3]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U05, UpperEncoderNames[4]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U06, UpperEncoderNames[5]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U07, UpperEncoderNames[6]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U08, UpperEncoderNames[7]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U09, UpperEncoderNames[8]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U10, UpperEncoderNames[9]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U11, UpperEncoderNames[10]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U12, UpperEncoderNames[11]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U13, UpperEncoderNames[12]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U14, UpperEncoderNames[13]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U15, UpperEncoderNames[14]);
			map.Add(HardwareEventIds.EncoderMoveEventID_U16, UpperEncoderNames[15]);

			// Switch-press ids map to the same names as the move ids above, so both kinds of event
			// reach the same encoder object.
			map.Add(HardwareEventIds.EncoderSwEventID_U01, UpperEncoderNames[0]);
			map.Add(HardwareEventIds.EncoderSwEventID_U02, UpperEncoderNames[1]);
			map.Add(HardwareEventIds.EncoderSwEventID_U03, UpperEncoderNames[2]);
			map.Add(HardwareEventIds.EncoderSwEventID_U04, UpperEncoderNames[3]);
			map.Add(HardwareEventIds.EncoderSwEventID_U05, UpperEncoderNames[4]);
			map.Add(HardwareEventIds.EncoderSwEventID_U06, UpperEncoderNames[5]);
			map.Add(HardwareEventIds.EncoderSwEventID_U07, UpperEncoderNames[6]);
			map.Add(HardwareEventIds.EncoderSwEventID_U08, UpperEncoderNames[7]);
			map.Add(HardwareEventIds.EncoderSwEventID_U09, UpperEncoderNames[8]);
			map.Add(HardwareEventIds.EncoderSwEventID_U10, UpperEncoderNames[9]);
			map.Add(HardwareEventIds.EncoderSwEventID_U11, UpperEncoderNames[10]);
			map.Add(HardwareEventIds.EncoderSwEventID_U12, UpperEncoderNames[11]);
			map.Add(HardwareEventIds.EncoderSwEventID_U13, UpperEncoderNames[12]);
			map.Add(HardwareEventIds.EncoderSwEventID_U14, UpperEncoderNames[13]);
			map.Add(HardwareEventIds.EncoderSwEventID_U15, UpperEncoderNames[14]);
			map.Add(HardwareEventIds.EncoderSwEventID_U16, UpperEncoderNames[15]);
		}

    }
}
