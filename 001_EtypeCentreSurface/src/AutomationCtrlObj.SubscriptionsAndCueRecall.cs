/*
 * Brings the automation control object into service and replays stored cues through it.
 * AddHardwareEventsIn maps panel hardware events to switch names. AudioRackRunning then builds one
 * BulkAudioSubscriptionMsg per channel, group, FX unit or IO rack, lets each automation object add
 * its assignments, and sends it through DM. After that it subscribes the panel switches and sets
 * RunningFlag. EntryPointMessage resolves incoming parameter ids through svMap and svFunctionMap.
 * RecallCue validates the cue data and recalls every automation object in a fixed order, with
 * buses first, bracketed by start and end notifications to the parent CentreSurfaceDm.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management; // for WMI
using System.Reflection;
using System.Runtime;
using System.Security.Cryptography;
using System.Threading;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Threading;


using Microsoft.Win32;
using Microsoft.Practices.EnterpriseLibrary.Logging;


using MelriRa.Properties;

using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using LorroFen;
using LorroFen.Model;

using StateVariableAutoIDs = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;


namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable
    {

		#region Private Methods

		/// <summary>
		/// CentreSurfaceDm handle
		/// </summary>
		public ushort CentreTouchScreenHandle { get;  private set; }

        /// <summary>
        /// DeviceManager
        /// </summary>
        private CentreSurfaceDm DM
        {
            // Returns the backing field with no check, so reading DM before it has been assigned
            // gives null.
            get { return _DM; }
            set
            {
                // Debug.Assert is compiled out of release builds, so there a null value is stored
                // without complaint.
                Debug.Assert(value != null, "value is null.");
                _DM = value;
            }
        }

        /// <summary>
        /// Is the system running?
        /// </summary>
        private bool RunningFlag { get; set; }

        /// <summary>
        /// The finalizer passes false so that Dispose(bool) can tell a finalizer call from an
        /// explicit Dispose call.
        /// </summary>
        ~AutomationCtrlObj()
        {
            Dispose(false);
        }

		#endregion Private Methods

		#region Public Methods

		public bool SingleAssignments
        {
            get
            {
                return singleAssignments;
            }
            set
            {
                singleAssignments = value;
            }
        }
        /// <summary>
        /// Handlers in this map run from EntryPointMessage after a DataMsg has been decoded. They
        /// are keyed by the raw ushort parameter id and receive that id as their argument.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap
        {
            get
            {
                return svFunctionMap;
            }
            set
            {
                Debug.Assert(value != null, "value is null.");
                svFunctionMap = value;
            }
        }
        /// <summary>
        /// EntryPointMessage and getSV look up state variables here by casting the incoming ushort
        /// id to AutomationCtrIds.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutomationCtrIds, StateVars> SvMap
        {
            get
            {
                return svMap;
            }
            set
            {
                Debug.Assert(value != null, "value is null.");
                svMap = value;
            }
        }
        /// <summary>
        /// Like the other map setters, this rejects null only through a debug-build assertion.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutomationCtrIds, Object> WindObjMap
        {
            get
            {
                return windObjMap;
            }
            set
            {
                Debug.Assert(value != null, "value is null.");
                windObjMap = value;
            }
        }




		public void AddHardwareEventsIn()
        {
            // Each event id is paired with its switch's position in AutomationControlNames
            // (Menu, Back, Cue, Store, Last, Next, Up, Down).
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoCue, BaseObject.AutomationControlNames[2]);
            // The Add calls are not in index order, so a new switch must be paired with its own
            // position in the names array, not with the next free one.
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoDown, BaseObject.AutomationControlNames[7]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoLast, BaseObject.AutomationControlNames[4]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoBack, BaseObject.AutomationControlNames[1]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoMenu, BaseObject.AutomationControlNames[0]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoNext, BaseObject.AutomationControlNames[5]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoStore, BaseObject.AutomationControlNames[3]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareAutoUp, BaseObject.AutomationControlNames[6]);
            // The number pad and extra switch mappings are added only after the eight panel
            // switches are in the map.
            AddNumberPadSwitches();
            AddExtraHardwareSwitches();
        }

        /// <summary>
        /// Called once the audio rack reports it is running. Each subscription message is built in
        /// a set order: input channels, output/mix/extra channels, mute groups, mute group control,
        /// VCAs, delay groups, FX units, IO racks, then the local rack. After that come the device
        /// manager and the panel switches. The crossfade timer is configured last.
        /// </summary>
        public void AudioRackRunning()
        {
            BulkAudioSubscriptionMsg msg;
            Logger.Write("Audio Rack is running.");
            // BeginInvoke queues the splash update on the UI dispatcher and returns at once, so
            // the subscription work below does not wait for the screen to redraw.
            Dispatcher.BeginInvoke(new Action(delegate ()
			{
                //Update the splash screen. 
 

                Splasher.UpdateSplash(50, "Virtual Audio Initialising");
            }));
            
            DM.SingleAssignments = true;

                        
            Logger.Write("Activating Assignment Sets...");
            // One message per input channel, from MinInputChannels up to but not including
            // MaxInputChannels.
            for (int i = BaseObject.MinInputChannels; i < BaseObject.MaxInputChannels; i++)
            {
                msg = new BulkAudioSubscriptionMsg();
                // Only the input channel messages are addressed here, with source handle,
                // destination audio handle for the channel name and server id. The later loops do
                // not set these fields themselves.
                msg.SrcHandle = DM.Handle;
                msg.DestHandle = DM.GetAudioHandle(BaseObject.SystemInputChannelNames[i]);
                msg.SourceServerID = DM.DeviceServerID;

                // Each object receives the message, adds its assignments and returns it, and the
                // result feeds the next object. One channel's fader, gain, EQ, pan, bus and
                // dynamics therefore travel in a single message.
                msg = IPFaderArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
				msg = IpGainAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = IpEqAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
				msg = IpPanAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = IpBusAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = IpDynAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                DM.DmSendMessage(msg);
            }

			

			// The index range spans output, mix and extra-slot entries together. For example, with
			// MinOutputChannels 0, 16 outputs, 8 mixes and 2 extra slots, it visits indices 0 to
			// 25.
			for (int i = BaseObject.MinOutputChannels; i < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots); i++)
			{
                msg = new BulkAudioSubscriptionMsg();

                msg = OpEqAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
				msg = OpPanAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = OpGainTrimAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = OpBusAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = OpDynAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = OpFaderAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);
                msg = OpGEQAutoArray[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);

			}

            // The number of mute groups subscribed here is fixed at eight rather than taken from a
            // constant.
            for (int i = 0; i < 8; i++)
            {
                msg = new BulkAudioSubscriptionMsg();

                msg = AutoMuteGroupManager[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);
            }

            msg = new BulkAudioSubscriptionMsg();

            // The mute group control object takes no index and gets a message of its own.
            msg = AutoMuteGrpCtl.ActivateAssignments((BulkAudioSubscriptionMsg)msg);

            DM.DmSendMessage(msg);


            for (int i = 0; i < BaseObject.MaxVcas; i++)
            {
                msg = new BulkAudioSubscriptionMsg();

                msg = AutoVcaGroupManager[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);
            }

            for (int i = 0; i < BaseObject.MaxDelayGroups; i++)
            {
                msg = new BulkAudioSubscriptionMsg();

                msg = AutoDelayGroupManager[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);
            }


            for (int i = 0; i < BaseObject.MaxNumberOfFx; i++)
            {
                msg = new BulkAudioSubscriptionMsg();

                msg = AutoSingleFxUnitManager[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);
            }

            for (int i = 0; i < BaseObject.MaxNumberOfFx; i++)
            {
                msg = new BulkAudioSubscriptionMsg();

                msg = AutoFxReverbUnitManager[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);
            }

            for (int i = 0; i < BaseObject.MaxNumberOfFx; i++)
            {
                msg = new BulkAudioSubscriptionMsg();

                msg = AutoFxModulationUnitManager[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);
            }

            for (int i = 0; i < BaseObject.MaxNumberOfFx; i++)
            {
                msg = new BulkAudioSubscriptionMsg();

                msg = AutoFxDelayUnitManager[i].ActivateAssignments(i, (BulkAudioSubscriptionMsg)msg);

                DM.DmSendMessage(msg);
            }


            for (int i = 0; i < BaseObject.MaxNumberOfIoRacks; i++)
            {
                msg = new BulkAudioSubscriptionMsg();
                // IO rack subscriptions are numbered from 2 upward, while the local rack uses 0.
                msg = IORackControlObjArray[i].ActivateAssignments(2 + i, (BulkAudioSubscriptionMsg)msg);
                DM.DmSendMessage(msg);
            }
            msg = new BulkAudioSubscriptionMsg();
            msg = LocalIO_Rack.ActivateAssignments(0, (BulkAudioSubscriptionMsg)msg);
            DM.DmSendMessage(msg);

            Logger.Write(string.Format("Activating Assignment AutoAudioDeviceManager Sets..."));
            // The audio device manager activates its assignments directly; no message is built or
            // sent here for it.
            AutoAudioDeviceManager.ActivateAssignments();

           
			Logger.Write(string.Format("Activating Assignment Automation switches Sets..."));
			//Subscribe to the panel switches
			MenuSwitch.SurfaceSubscriptionNoNotify(MenuSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedMenu.MENU, Handle, Parent.DeviceServerID);
			BackSwitch.SurfaceSubscriptionNoNotify(BackSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedBack.BACK, Handle, Parent.DeviceServerID);
			CueSwitch.SurfaceSubscriptionNoNotify(CueSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedCUE.CUE, Handle, Parent.DeviceServerID);
			// Cue is subscribed a second time in LED mode, so both its switch and its LED id are
			// tied to CueSwitch.
			CueSwitch.SurfaceSubscriptionNoNotify(CueSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_LED, (ushort)StateVariableAutoIDs.debouncedCUE.CUELEDB, Handle, Parent.DeviceServerID);
			StoreSwitch.SurfaceSubscriptionNoNotify(StoreSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedSTORE.STORE, Handle, Parent.DeviceServerID);
			LastSwitch.SurfaceSubscriptionNoNotify(LastSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedLast.LAST, Handle, Parent.DeviceServerID);
			NextSwitch.SurfaceSubscriptionNoNotify(NextSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedNext.NEXT, Handle, Parent.DeviceServerID);
			UpSwitch.SurfaceSubscriptionNoNotify(UpSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedUpX.UPX, Handle, Parent.DeviceServerID);
			DownSwitch.SurfaceSubscriptionNoNotify(DownSwitch.SvMap, (ushort)StateVariableAutoIDs.autoPanelSwitchMode.SWITCH_MODE_TOGGLE, (ushort)StateVariableAutoIDs.debouncedDownX.DOWNX, Handle, Parent.DeviceServerID);


            //Subscribe to the number pad using the existing automation switches and controls
            Logger.Write(string.Format("Activating Assignment NumberPadSwitchSubscriptions Sets..."));
            // Number pad, extra switch and extra automation subscriptions follow the panel
            // switches, in this order.
            NumberPadSwitchSubscriptions();

            ExtraSwitchSubscriptions();

            ActivateExtraAutomationSubscriptions();

            // RunningFlag becomes true only after every subscription above has been sent.
            RunningFlag = true;
            Logger.Write(string.Format("Activating RunningFlag..."));
            // The interval is 45 ms, and AutoReset makes the timer fire repeatedly. The timer is
            // only configured here; RecallCue starts it.
            XFadeSendTimer.Interval = 45;
            XFadeSendTimer.Elapsed += UpdateXFadeStatusCallBackTimeout;
            XFadeSendTimer.AutoReset = true;

		}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Always returns 0, whether or not the message was handled or an exception was caught.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            Debug.Assert(message != null);

            try
            {
                switch (message.MessageType)
                {
                    // Data messages are decoded and then passed to the handler registered for the
                    // parameter id, if there is one. When the id is not in svMap, DecodeMessage
                    // receives a null state variable.
                    case Message.eMsgType.DataMsg:
					{
						// The id is cast to AutomationCtrIds for the svMap lookup. The raw ushort
						// is used for svFunctionMap.
						var svParamId = message.SvParamID;
						StateVars sv;
						svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds)svParamId, out sv);
						DecodeMessage(message, sv);
						CommandHandler handler;
						// A missing entry leaves handler null, so ids with no registered function
						// are only decoded.
						svFunctionMap.TryGetValue(svParamId, out handler);
						if (handler != null)
						{
							handler(svParamId);
						}
						break;
					}
                    // State variable control messages are decoded the same way but never reach
                    // svFunctionMap.
                    case Message.eMsgType.StateVarControl:
					{
						var svParamId = message.SvParamID;
						StateVars sv;
						svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds)svParamId, out sv);
						DecodeMessage(message, sv);
						break;
					}
                    default:
						{
							// Every other message type goes to AutoEntryPointMessage unchanged.
							AutoEntryPointMessage(message);
							break;
						}
                }
            }
            catch (Exception ex)
            {
                // Exceptions from decoding or handlers are reported and the stack dumped instead
                // of propagating to the caller.
                Globals.ReportMsgError(ex);
                BaseObject.dumpStack();
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the id is not in svMap. The log line then names this object, not the
        /// missing id.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds)SvNumber, out sv);
            if (sv == null)
            {
                Logger.Write(String.Format("Can't find SV {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return sv;
        }

		/// <summary>
		/// Replays a stored cue. The replay scope mask and, per channel, the filter selection and
		/// autofade choices limit what is applied. Only objects that appear in the loops below are
		/// recalled.
		/// </summary>
		public void RecallCue(string cueLocation, ulong replayScopeMask, float UpFadeTime, float DownFadeTime, byte[] AutoFadeSelectedChannels, List<CueFilterSelection> FilterSelection)
		{
			Debug.Assert(!string.IsNullOrEmpty(cueLocation), "cueLocation is null or empty.");
			Logger.Write($">>>>>>>>>>>>>Upfade time = {UpFadeTime.ToString()}; DownFade time = {DownFadeTime.ToString()}");
			// The fade times are kept in fields for later use by the recall and crossfade code.
			// Nothing here converts their units.
			UpFaderTime_mS = UpFadeTime;
			DownFaderTime_mS = DownFadeTime;
            
            // The thread-local master cue for the SaveCurrent type has its load flag set before
            // any object is recalled.
            CueMaster masterCue = GetThreadLocalCueMaster(SharedResources.StaticCueData.CueSaveType.SaveCurrent);
			DateTime startTime = DateTime.Now;

			var cancelSource = new CancellationTokenSource();
			try
			{
				// When validation fails, nothing is recalled and no start or end notification is
				// sent; only the duration is logged.
				if (CueMaster.XmlValidateAll())
				{
					masterCue.EType.EtypeLoadFlag = true;

					try
					{
						RegistryKey childKey;
						// The key is opened writable. If it or its start-mode value is absent, the
						// warm start step is skipped.
						if ((childKey = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
						{
							string warmStart = (string)childKey.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode);

							if (warmStart != null)
							{
								// In warm start mode, the parent's first persistent status switch
								// is set off and its subscribers are notified before the recall
								// continues.
								if (warmStart == CDC_Globals.CDC_Strings.STR_CDC_WarmStartFlag)
								{
									StateVars sv;
									((CentreSurfaceDm)this.Parent).SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.PRESIST_STATUS_VAR_1, out sv);
									((StateVarsSwitch)sv).Data = Galritra.Objects.BaseObject.Switch_OFF;
									sv.NotifySubscriber();
									// This blocks the calling thread for one second after the
									// notification.
									Thread.Sleep(1000);
									Logger.Write("Console Set Into Warm Start Mode", "General");
								}

							}
						}
					}
					catch (Exception cex)
					{
						// Registry or warm start errors are logged here, and the recall goes on
						// without failing.
						Logger.Write(cex, "General");
					}
					((CentreSurfaceDm)Parent).NotifyStartOfRecall();
					//Filter the bus names for the Audio Device Manager
					((CentreSurfaceDm)Parent).NotifyStartOfBuses();
					//AudioBuses have to be recalled before channels, mute groups, vca groups and delay groups because there is runtime code enforcement to check the bus is defined.  eg you can't assign channel input pool 2 if pool 2 has a name of the default value "" in CueMaster SetSourcePoolAssnN
					AutoAudioDeviceManager.SetSelectedBusNameFilters(FilterSelection);
					 // Bus names are filtered before this recall and bracketed by start and end
					 // bus notifications.
					 AutoAudioDeviceManager.RecallCue(cueLocation, replayScopeMask);
					((CentreSurfaceDm)Parent).NotifyEndOfBuses();

					// Mute groups are recalled after buses but outside any start or end group
					// notification.
					for (int i = 0; i < MaxMuteGrps; i++)
					{
						AutoMuteGroupManager[i].RecallCue(cueLocation, replayScopeMask);
					}


					
					((CentreSurfaceDm)Parent).NotifyStartOf_VCA_Recall();

					for (int i = 0; i < MaxVcas; i++)
					{
						AutoVcaGroupManager[i].RecallCue(cueLocation, replayScopeMask);
					}

                    ((CentreSurfaceDm)Parent).NotifyEndOf_VCA_Recall(true);
					((CentreSurfaceDm)Parent).NotifyStartOf_DG_Recall();

					for (int i = 0; i < MaxDelayGroups; i++)
					{
						AutoDelayGroupManager[i].RecallCue(cueLocation, replayScopeMask);
					}
					((CentreSurfaceDm)Parent).NotifyEndOf_DG_Recall(true);

					// For each input channel, the autofade flag is cleared and then set from the
					// caller's byte array. Channels beyond the array's length stay unselected. In
					// SINGLE_AS_TRACK_B mode, an unselected odd channel copies its even partner's
					// flag. For example, with AutoFadeSelectedChannels [1,0], channel 1 inherits
					// true from channel 0. This works because the loop runs upward.
					for (int i = MinInputChannels; i < MaxInputChannels; i++)
					{
						// The reset stops a selection from an earlier recall from carrying over
						// when the array is null or shorter.
						IPFaderArray[i].AutofadeChannelSelection = false;

						if (AutoFadeSelectedChannels != null)
						{
							if (i < AutoFadeSelectedChannels.Length)
							{
								if (AutoFadeSelectedChannels[i] > 0)
								{
									IPFaderArray[i].AutofadeChannelSelection = true;
								}
								else if (AutoAudioDeviceManager.GetInputChannelMode(i) == StateVariablesIds.StateVariableIDs.InputChannelModes.SINGLE_AS_TRACK_B)
								{
									//we have a fader 2 as -oo which has no knobs
									//if the odd channel (1,3,5...) has been tagged for fading then mark the even channel for fading as well
									if ((i > 0) && (SharedResources.Utils.IsOdd(i)))
									{
										if (IPFaderArray[i - 1].AutofadeChannelSelection)
											IPFaderArray[i].AutofadeChannelSelection = true;
									}
								}
							}
						}

						// Filters are attached before RecallCue so that the recall sees this
						// channel's filter list.
						SetSelectedFiltersForChannel(i, IPFaderArray[i], FilterSelection);

						IPFaderArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinInputChannels; i < MaxInputChannels; i++)
					{
						SetSelectedFiltersForChannel(i, IpGainAutoArray[i], FilterSelection);
						IpGainAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinInputChannels; i < MaxInputChannels; i++)
					{
						SetSelectedFiltersForChannel(i, IpEqAutoArray[i], FilterSelection);
						IpEqAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					// Pan gets no filter call, so any list it already holds is left as is.
					for (int i = MinInputChannels; i < MaxInputChannels; i++)
					{
						IpPanAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinInputChannels; i < MaxInputChannels; i++)
					{
						SetSelectedFiltersForChannel(i, IpBusAutoArray[i], FilterSelection);
						IpBusAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinInputChannels; i < MaxInputChannels; i++)
					{
						SetSelectedFiltersForChannel(i, IpDynAutoArray[i], FilterSelection);
						IpDynAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

                    // The four FX unit families are recalled one family at a time, each over all
                    // MaxNumberOfFx units.
                    for (int i = 0; i < MaxNumberOfFx; i++)
                    {
                        AutoSingleFxUnitManager[i].RecallCue(cueLocation, replayScopeMask);
                    }

                    for (int i = 0; i < MaxNumberOfFx; i++)
					{
						AutoFxReverbUnitManager[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = 0; i < MaxNumberOfFx; i++)
					{
						AutoFxModulationUnitManager[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = 0; i < MaxNumberOfFx; i++)
					{
						AutoFxDelayUnitManager[i].RecallCue(cueLocation, replayScopeMask);
					}

					// Fader recall excludes the extra slots. Only indices in the output band get
					// filters, shifted down by MaxMixChannels. For example, with 8 mixes, i = 10
					// uses filter column 2. Mix indices keep whatever filter list they already
					// had.
					for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels; i++)
					{
						if ((i >= BaseObject.MaxMixChannels) && (i < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)))
						{
							//output channel bus
							int opChannelIndex = i - MaxMixChannels;
							SetSelectedFiltersForChannel(opChannelIndex, OpFaderAutoArray[i], FilterSelection);
						}
						OpFaderAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
					{
						if ((i >= BaseObject.MaxMixChannels) && (i < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)))
						{
							//output channel bus
							int opChannelIndex = i - MaxMixChannels;
							 SetSelectedFiltersForChannel(opChannelIndex, OpEqAutoArray[i], FilterSelection);
						}
						OpEqAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					// Output bus recall covers outputs and mixes only, with no filter call.
					for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels; i++)
					{
						OpBusAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
					{
						if ((i >= BaseObject.MaxMixChannels) && (i < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)))
						{
							//output channel bus
							int opChannelIndex = i - MaxMixChannels;
							SetSelectedFiltersForChannel(opChannelIndex, OpDynAutoArray[i], FilterSelection);
						}
						OpDynAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
					{
						if ((i >= BaseObject.MaxMixChannels) && (i < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)))
						{
							//output channel bus
							int opChannelIndex = i - MaxMixChannels;
							SetSelectedFiltersForChannel(opChannelIndex, OpGainTrimAutoArray[i], FilterSelection);
						}
						OpGainTrimAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
					{
						OpPanAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
					{
						OpGEQAutoArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					// Each IO rack first has its phantom power and mic gain selections cleared
					// with null. Then every filter of the matching type supplies its Selection
					// array before the rack is recalled.
					for (int i = 0; i < MaxNumberOfIoRacks; i++)
					{
						IORackControlObjArray[i].ProcessPhantomPowerArray(null);
                        IORackControlObjArray[i].ProcessMicGainArray(null);
						//Get the filter for current cue
						if(FilterSelection != null)
                        {
							List<AutoStateVars.eAutomationReplaytypes> ioRackPhantomFilterList = new List<AutoStateVars.eAutomationReplaytypes>();
							foreach (CueFilterSelection selectedFilter in FilterSelection)
							{
								//check for phantom power
								if (selectedFilter.Type == ((ulong)AutoStateVars.eAutomationReplaytypes.AUDIO_PHANTOM_POWERON))
								{
									IORackControlObjArray[i].ProcessPhantomPowerArray(selectedFilter.Selection);
								}
								//check for mic gain
								if (selectedFilter.Type == ((ulong)AutoStateVars.eAutomationReplaytypes.AUDIO_MICINPUT_GAINSEND))
								{
									IORackControlObjArray[i].ProcessMicGainArray(selectedFilter.Selection);
								}
							}
						}
						IORackControlObjArray[i].RecallCue(cueLocation, replayScopeMask);
					}

					// The local rack and platform-specific recalls run after the IO racks and
					// before the successful end notification.
					LocalIO_Rack.RecallCue(cueLocation, replayScopeMask);
                    PlatformDependentRecalls(cueLocation, replayScopeMask);
                    ((CentreSurfaceDm)Parent).NotifyEndOfRecall(true);
					// Both flags are set only after a recall that reached this point without an
					// exception.
					reportOnDiff = true;
					FirstCall = true;
					// The crossfade timer starts only when gains are waiting in XfadeGainlist.
					// Once started, it keeps firing every 45 ms.
					if (XfadeGainlist.Count != 0)
					{
						XFadeSendTimer.Start();
					}

				}
			}
			catch (Exception ex)
			{
				// Any exception in the main recall stops the remaining steps, is logged with its
				// line, and is reported to the parent as an unsuccessful end of recall.
				Logger.Write("RECALL CUE FAILED due to Exception:");
				Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
				((CentreSurfaceDm)Parent).NotifyEndOfRecall(false);
			}
			finally
			{
				cancelSource.Dispose();
			}

			// The duration is measured from before validation, so it is logged for successful,
			// failed and skipped recalls alike.
			DateTime endTime = DateTime.Now;

			TimeSpan duration = endTime - startTime;

			Logger.Write($"Recall Cue Duration: {duration}", MelriRa.Properties.ClassSettings.Default.ProcessName);

		}

		/// <summary>
		/// Builds the list of filter types enabled for one channel index. A type is included when
		/// its Selection entry at that index is above zero. For example, two filters with
		/// Selection[3] values 1 and 0 give channel 3 a one-item list. Each Selection array is
		/// expected to have more than index entries.
		/// </summary>
		private void SetSelectedFiltersForChannel(int index, AutomationSurfaceObject automationObject, List<CueFilterSelection> filterSelection)
		{
			//if we have filters inline before processing, then reset any existing filter states that are present in the object
			//The presence of the list in the channel object enables state change notifications - thus improving recall performance.

			if (automationObject.ListOfFiltersEnabled != null)
			{
				// The old list is cleared and dropped first. A null filterSelection therefore
				// leaves the object with no list at all.
				automationObject.ListOfFiltersEnabled.Clear();
				automationObject.ListOfFiltersEnabled = null;
			}

			if (filterSelection != null)
			{
				List<AutoStateVars.eAutomationReplaytypes> enabledList = new List<AutoStateVars.eAutomationReplaytypes>();
				foreach (CueFilterSelection selectedFilter in filterSelection)
				{
					if (selectedFilter.Selection[index] > 0)
						enabledList.Add((AutoStateVars.eAutomationReplaytypes)selectedFilter.Type);
				}
				// An empty result becomes null, so a channel with no enabled filters is treated
				// like one with no list.
				if (!(enabledList.Count > 0))
					enabledList = null;
				automationObject.ListOfFiltersEnabled = enabledList;
			}

		}

        #endregion Public Methods

    }
}
