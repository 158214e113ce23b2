/*
 * Keeps the bus-send state of one input channel: for each of MaxOutputChannels buses it holds a
 * pan, a left on switch, a left gain, a right on switch and a right gain state variable, all
 * registered in SvMap under IDs that step by five from the Ip1 IDs. The constructor allocates the
 * per-bus arrays, and addSvToMap fills them and the map. Incoming messages go through
 * EntryPointMessage or EntryPointMessageCustom, which decode the value into the mapped state
 * variable, may run a handler from SvFunctionMap, and queue UpdateIpCtrl on the dispatcher of the
 * control found in WindObjMap. UpdateIpCtrl turns the ID back into a bus index and slot and copies
 * the stored value onto a BusControlSmall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galritra.Objects;
using MelriRa.GUIControls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds.StateVariableIDs;



namespace Galritra.Objects
{
	public class InputChannelCtrlObjBus : SurfaceObject
	{
		public int IpObjIndex { get; set; }
		private DeviceManager m_DeviceManager;


		public static UInt16[,] ChannelLinkData = new UInt16[,] {
																	{(UInt16)163,	(UInt16)64},
																	{(UInt16)164,	(UInt16)65},
																	{(UInt16)167,	(UInt16)66},
																	{(UInt16)169,	(UInt16)67},
																	{(UInt16)172,	(UInt16)68},
																};


		public delegate void CommandHandler(InputChannelCtlSvIds SvID);

		/// <summary>
		/// Optional per-ID handlers, run only for StateUpdateRequest messages. This class only
		/// reads this map, so its entries come from the code that holds the object.
		/// </summary>
		public Dictionary<InputChannelCtlSvIds, CommandHandler> SvFunctionMap = new Dictionary<InputChannelCtlSvIds, CommandHandler>();
		public Dictionary<InputChannelCtlSvIds, StateVars> SvMap = new Dictionary<InputChannelCtlSvIds, StateVars>();
		/// <summary>
		/// Per-ID control to refresh. An entry must be a UserControl for the entry points and a
		/// BusControlSmall for UpdateIpCtrl; a missing entry only produces a log line.
		/// </summary>
		public Dictionary<InputChannelCtlSvIds, Object> WindObjMap = new Dictionary<InputChannelCtlSvIds, Object>();
		/// <summary>
		/// One element per bus, indexed by the bus index that UpdateIpCtrl derives from an ID. The
		/// same objects are the values in SvMap, so decoding into an SvMap entry changes what
		/// UpdateIpCtrl later reads.
		/// </summary>
		private readonly StateVarsDegree[] Bus_PanStatusArray;
		private readonly StateVarsGain[] Bus_RightGainStatusArray;
		private readonly StateVarsSwitch[] Bus_RightOnSwStatusArray;
		private readonly StateVarsGain[] Bus_leftGainStatusArray;
		private readonly StateVarsSwitch[] Bus_leftOnSwStatusArray;

		/// <summary>
		/// Matches UpdateIpCtrl's signature so it can be passed with its three arguments to
		/// Dispatcher.BeginInvoke.
		/// </summary>
		private delegate void UpdateIpChControllerStatus(UserControl ctrlframe, int objtype, InputChannelCtlSvIds SvID);

		public InputChannelCtrlObjBus(DeviceManager dm, int index)
			: base(dm)
		{
			MyDeviceManager = dm;
			IpObjIndex = index;
			// The arrays must exist before addSvToMap runs, because it stores its new state
			// variables into their elements.
			Bus_PanStatusArray = new StateVarsDegree[MaxOutputChannels];
			Bus_RightGainStatusArray = new StateVarsGain[MaxOutputChannels];
			Bus_RightOnSwStatusArray = new StateVarsSwitch[MaxOutputChannels];
			Bus_leftGainStatusArray = new StateVarsGain[MaxOutputChannels];
			Bus_leftOnSwStatusArray = new StateVarsSwitch[MaxOutputChannels];

			addSvToMap(SvMap);

			// Sets Parent on every mapped SV; these are the same objects addSvToMap has already
			// parented.
			foreach (var i in SvMap)
			{
				i.Value.Parent = this;
			}

		}

		/// <summary>
		/// Runs on the control's dispatcher thread. The ID's offset from Ip1Pan is split into a bus
		/// index (offset / 5) and a slot (offset minus 5 times the bus index). For example, an
		/// offset of 7 gives bus index 1, base 5 and slot 2, so the left gain of bus 1 is shown.
		/// </summary>
		private void UpdateIpCtrl(UserControl ctrlframe, int objtype, InputChannelCtlSvIds SvID)
		{
			const UInt16 NR_STATE_VARS = (UInt16)5;

			UInt16 ValueSet;
			UInt16 BaseSet;
			// An ID below Ip1Pan wraps around in the UInt16 cast. Like any offset of 5 *
			// MaxOutputChannels or more, it yields a bus index outside the arrays, which throws
			// here on the dispatcher rather than inside the entry point's try block.
			UInt16 SvNumber = (UInt16)((UInt16)SvID - (UInt16)InputChannelCtlSvIds.Ip1Pan);
			UInt16 busindex = (UInt16)((SvNumber / NR_STATE_VARS));
			BaseSet = (UInt16)(NR_STATE_VARS * busindex);
			ValueSet = (UInt16)(SvNumber - BaseSet);

			// Slots 0 to 4 follow the order in which addSvToMap adds its five SVs per bus. The
			// same BusA properties are set whatever the bus index, so which bus is shown depends
			// on the control that WindObjMap holds for the ID.
			switch (ValueSet)
			{
				case 0:
					((BusControlSmall)ctrlframe).BusAPan_Value = Bus_PanStatusArray[busindex].Data;
					break;
				case 1:
					((BusControlSmall)ctrlframe).BusA_LeftOn_Value = Bus_leftOnSwStatusArray[busindex].Data;
					break;
				case 2:
					((BusControlSmall)ctrlframe).BusA_LeftGain_Value = Bus_leftGainStatusArray[busindex].Data;
					break;
				case 3:
					((BusControlSmall)ctrlframe).BusA_RightOn_Value = Bus_RightOnSwStatusArray[busindex].Data;
					break;
				case 4:
					((BusControlSmall)ctrlframe).BusA_RightGain_Value = Bus_RightGainStatusArray[busindex].Data;
					break;
				default:
					return;
			}
		}


		/// <summary>
		/// Creates fresh state variables for every bus and adds five entries per bus, advancing
		/// each of the five IDs by 5 after each bus: bus 0 uses the Ip1 IDs, bus 1 the Ip1 IDs plus
		/// 5, and so on. Dictionary.Add throws ArgumentException on a repeated key, so calling this
		/// again on a map that already holds these IDs, or any overlap between the five ID runs,
		/// throws.
		/// </summary>
		public void addSvToMap(Dictionary<InputChannelCtlSvIds, StateVars> MapforSV)
		{

			UInt16 currentPan = (UInt16)InputChannelCtlSvIds.Ip1Pan;
			UInt16 currentLeftOnSwitch = (UInt16)InputChannelCtlSvIds.Ip1LeftOnSwitch;
			UInt16 currentLeftGain = (UInt16)InputChannelCtlSvIds.Ip1LeftGain;
			UInt16 currentRightOnSwitch = (UInt16)InputChannelCtlSvIds.Ip1RightOnSwitch;
			UInt16 currentRightGain = (UInt16)InputChannelCtlSvIds.Ip1RightGain;

			const UInt16 NR_STATE_VARS = (UInt16)5;

			for (int i = 0; i < MaxOutputChannels; i++)
			{
				Bus_PanStatusArray[i] = new StateVarsDegree((float)0, false, false);
				Bus_PanStatusArray[i].Parent = this;

				Bus_RightGainStatusArray[i] = new StateVarsGain((float)17, false, false);
				Bus_RightGainStatusArray[i].Parent = this;

				Bus_RightOnSwStatusArray[i] = new StateVarsSwitch((byte)0, false, false);
				Bus_RightOnSwStatusArray[i].Parent = this;

				Bus_leftGainStatusArray[i] = new StateVarsGain((float)25, false, false);
				Bus_leftGainStatusArray[i].Parent = this;

				Bus_leftOnSwStatusArray[i] = new StateVarsSwitch((byte)0, false, false);
				Bus_leftOnSwStatusArray[i].Parent = this;

				MapforSV.Add((InputChannelCtlSvIds)currentPan, Bus_PanStatusArray[i]);
				MapforSV.Add((InputChannelCtlSvIds)currentLeftOnSwitch, Bus_leftOnSwStatusArray[i]);
				MapforSV.Add((InputChannelCtlSvIds)currentLeftGain, Bus_leftGainStatusArray[i]);
				MapforSV.Add((InputChannelCtlSvIds)currentRightOnSwitch, Bus_RightOnSwStatusArray[i]);
				MapforSV.Add((InputChannelCtlSvIds)currentRightGain, Bus_RightGainStatusArray[i]);

				currentPan += NR_STATE_VARS;
				currentLeftOnSwitch += NR_STATE_VARS;
				currentLeftGain += NR_STATE_VARS;
				currentRightOnSwitch += NR_STATE_VARS;
				currentRightGain += NR_STATE_VARS;

			}

		}

		/// <summary>
		/// Wraps m_DeviceManager, which the constructor sets in addition to passing dm to the base
		/// class.
		/// </summary>
		public DeviceManager MyDeviceManager
		{
			get { return m_DeviceManager; }
			set { m_DeviceManager = value; }
		}

		/// <summary>
		/// Handles incoming messages to change the state of an SV held by this object, 
		/// then checks for a handler in a map for the state change and, if one is found, executes it,
		/// and finally updates the attached display UI.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public override UInt16 EntryPointMessage(Message message)
		{
			// Read before the try so the catch block can log the ID that was being handled.
			UInt16 svParamID = message.SvParamID;

			try
			{
				switch (message.MessageType)
				{
					case Message.eMsgType.StateUpdateRequest:
						svParamID = message.SvParamID;
						StateVars sv;
						// TryGetValue leaves sv null for an unknown ID, and that null is still
						// passed to DecodeMessage.
						SvMap.TryGetValue((InputChannelCtlSvIds)svParamID, out sv);
						DecodeMessage(message, sv);

						CommandHandler h;
						SvFunctionMap.TryGetValue((InputChannelCtlSvIds)svParamID, out h);
						if (h != null)
							h((InputChannelCtlSvIds)svParamID);

						Object WindObj;
						WindObjMap.TryGetValue((InputChannelCtlSvIds)svParamID, out WindObj);
						// The cast throws InvalidCastException if the map holds something other
						// than a UserControl; the catch below logs it.
						UserControl window_ = (UserControl)WindObj;
						int objtype = ObjType;
						// BeginInvoke only queues UpdateIpCtrl on the control's UI thread. It
						// therefore reads the state arrays when it runs, possibly after this
						// method has returned, and an exception it throws is not caught here.
						if (window_ != null)
							window_.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), window_, objtype, (InputChannelCtlSvIds)svParamID);
						else
							Logger.Write(String.Format("No Windows control attached to this object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
						break;

					// Handled like a request, except that no SvFunctionMap handler runs.
					case Message.eMsgType.StateUpdateResponse:
						svParamID = message.SvParamID;
						StateVars sv1;
						SvMap.TryGetValue((InputChannelCtlSvIds)svParamID, out sv1);
						DecodeMessage(message, sv1);

						Object WindObj1;
						WindObjMap.TryGetValue((InputChannelCtlSvIds)svParamID, out WindObj1);
						UserControl window_1 = (UserControl)WindObj1;
						int objtype1 = ObjType;
						if (window_1 != null)
							window_1.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), window_1, objtype1, (InputChannelCtlSvIds)svParamID);
						else
							Logger.Write(String.Format("No Windows control attached to this object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
						break;

					// Meter messages are accepted and ignored.
					case Message.eMsgType.MeterUpdateRequest:
						break;


					case Message.eMsgType.MeterUpdateResponse:
						break;
					default:
						// Other message types go to SurfaceObject; its return value is dropped.
						base.EntryPointMessage(message);
						break;
				}
			}
			catch (System.Exception e)
			{
				// Any exception from decoding, the handler, the cast or the base call ends up here
				// and is only logged. The SV is looked up again so that its string form is logged
				// too.
				Logger.Write(String.Format("Can't find SV {1} in this InputChannelCtrlObjBus object {0}", Name, svParamID), MelriRa.Properties.ClassSettings.Default.ProcessName);
				Logger.Write(String.Format("{0}", e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
				StateVars sv;
				SvMap.TryGetValue((InputChannelCtlSvIds)svParamID, out sv);
				Logger.Write(string.Format("SV {0}", sv), MelriRa.Properties.ClassSettings.Default.ProcessName);
			}
			// Returns 0 for every message, whether or not handling succeeded.
			return 0;
		}

		/// <summary>
		/// Handles custom messages sent as commands from the GUI. Both state update requests and
		/// responses run the mapped handler and update the attached display UI.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public UInt16 EntryPointMessageCustom(Message message)
		{
			// Differs from EntryPointMessage only in the switch: meter messages have no case of
			// their own here and so reach the base class.
			UInt16 svParamID = message.SvParamID;

			try
			{
				switch (message.MessageType)
				{
					case Message.eMsgType.StateUpdateRequest:
						svParamID = message.SvParamID;
						StateVars sv;
						SvMap.TryGetValue((InputChannelCtlSvIds)svParamID, out sv);
						DecodeMessage(message, sv);

						CommandHandler h;
						SvFunctionMap.TryGetValue((InputChannelCtlSvIds)svParamID, out h);
						if (h != null)
							h((InputChannelCtlSvIds)svParamID);

						Object WindObj;
						WindObjMap.TryGetValue((InputChannelCtlSvIds)svParamID, out WindObj);
						UserControl window_ = (UserControl)WindObj;
						int objtype = ObjType;
						if (window_ != null)
							window_.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), window_, objtype, (InputChannelCtlSvIds)svParamID);
						else
							Logger.Write(String.Format("No Windows control attached to this object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
						break;

					// As in EntryPointMessage, a response decodes the value and refreshes the
					// control but runs no SvFunctionMap handler.
					case Message.eMsgType.StateUpdateResponse:
						svParamID = message.SvParamID;
						StateVars sv1;
						SvMap.TryGetValue((InputChannelCtlSvIds)svParamID, out sv1);
						DecodeMessage(message, sv1);

						Object WindObj1;
						WindObjMap.TryGetValue((InputChannelCtlSvIds)svParamID, out WindObj1);
						UserControl window_1 = (UserControl)WindObj1;
						int objtype1 = ObjType;
						if (window_1 != null)
							window_1.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), window_1, objtype1, (InputChannelCtlSvIds)svParamID);
						else
							Logger.Write(String.Format("No Windows control attached to this object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
						break;

					default:
						base.EntryPointMessage(message);
						break;
				}
			}
			catch (System.Exception e)
			{
				Logger.Write(String.Format("Can't find SV {1} in this InputChannelCtrlObjBus object {0}", Name, svParamID), MelriRa.Properties.ClassSettings.Default.ProcessName);
				Logger.Write(String.Format("{0}", e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
				StateVars sv;
				SvMap.TryGetValue((InputChannelCtlSvIds)svParamID, out sv);
				Logger.Write(string.Format("SV {0}", sv), MelriRa.Properties.ClassSettings.Default.ProcessName);
			}
			return 0;
		}

		#region StateVariable Stuff

		/// <summary>
		/// Returns null when the number is not a key in SvMap.
		/// </summary>
		public override StateVars getSV(UInt16 SvNumber)
		{
			StateVars sv;
			SvMap.TryGetValue((InputChannelCtlSvIds)SvNumber, out sv);

			return sv;
		}
		#endregion


		#region Event Handlers

		/// <summary>
		/// Only logs the hardware ID; an exception thrown while logging is passed to
		/// Globals.ReportMsgError.
		/// </summary>
		public override void HardwareEvent(Byte[] DataBlock, HardwareEventIds HardwareID)
		{
			try
			{
				Logger.Write(String.Format("HardwareID {0}", HardwareID), MelriRa.Properties.ClassSettings.Default.ProcessName);
			}
			catch (Exception ex)
			{
				Globals.ReportMsgError(ex);
			}
		}

		#endregion
	}
}
