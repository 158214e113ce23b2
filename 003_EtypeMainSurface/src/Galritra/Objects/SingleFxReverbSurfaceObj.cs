/*
 * Binds one effects-reverb unit's state variables to a surface window and to the audio back end.
 * The constructor builds SvMap from enum ids to typed state variables. MapSVIdsToWndObjMap then
 * links those ids to controls in an FxUnitExtendedWnd, and CreateAssignementSetForFxReverb builds
 * the assignment set that ConnectToAudio and disconnectToAudio switch on and off; that order must
 * be kept. EntryPointMessage decodes each incoming data word into the matching state variable,
 * then queues UpdateSingleFXReverb on the control's dispatcher to copy the value onto the screen.
 * Hardware events for the two filter switches write straight into their state variables.
 */
using System;
using System.Collections.Generic;

namespace Galritra.Objects
{
	using MelriRa.GUIControls;
	using Galritra.Messages;
	using EcoIndependentWindows;
	using Etype_MainSurface;
	using Microsoft.Practices.EnterpriseLibrary.Logging;
	using System.Windows;
	using System.Windows.Controls;

	public class SingleFxReverbSurfaceObj : SurfaceObject
	{
		#region Definitions
		/// <summary>
		/// Dummy takes 0, so real ids run from ReverbName = 1 to RevTimeString = 13; these numeric
		/// values are the SV addresses read from messages and passed to AddAssignment, so
		/// reordering members changes every address.
		/// </summary>
		public enum SingleFXReverbSurfaceSvIds : ushort
		{
			Dummy,
			ReverbName,
			HS_FilterFreq,
			HS_FilterGain,
			HS_FilterIn,          //Input_byte
			LS_FilterFreq,
			LS_FilterGain,
			LS_FilterIn,          //Input_byte
			ReverbPreDelay,
			FxReverbPresetNumber, //Input_byte
			ReverbTime,
			OuputPan,
			OuputLevel,
			RevTimeString,
		}

		/// <summary>
		/// Matches UpdateSingleFXReverb so that method can be queued with Dispatcher.BeginInvoke
		/// and run on the control's own UI thread.
		/// </summary>
		private delegate void UpdateSingleFXReverbStatus(UserControl r, int objtype, SingleFXReverbSurfaceSvIds SvID);

		/// <summary>
		/// Shape of the per-id handlers kept in SvFunctionMap; EntryPointMessage calls one only
		/// after the message has been decoded into its state variable.
		/// </summary>
		public delegate void CommandHandler(SingleFXReverbSurfaceSvIds SvID);

		/// <summary>
		/// Set by MapSVIdsToWndObjMap together with WindObjMap.
		/// </summary>
		public Window FXReverbSurface_Window;// this is the window which will interact with the UI bit of this object
		public Window baseWindow {get;set;}
		/// <summary>
		/// Maps the state variable enumeration in this object to its StateVar Address
		/// </summary>
		public Dictionary<SingleFXReverbSurfaceSvIds, StateVars> SvMap = new Dictionary<SingleFXReverbSurfaceSvIds, StateVars>();

		/// <summary>
		/// Maps state variable enumeration in this object to a local function to be called
		/// when the message is received. 
		/// </summary>
		public Dictionary<SingleFXReverbSurfaceSvIds, CommandHandler> SvFunctionMap = new Dictionary<SingleFXReverbSurfaceSvIds, CommandHandler>();

		/// <summary>
		/// This mapping show how the SV ids
		/// of this object are mapped to the GUI interface
		/// It maps id to an object
		/// </summary>
		public Dictionary<SingleFXReverbSurfaceSvIds, object> WindObjMap = new Dictionary<SingleFXReverbSurfaceSvIds, object>();
		private Dictionary<HardwareEventIds, string> SavedHardwareEventMap = new Dictionary<HardwareEventIds, string>();


		#endregion

		// These state variables appear in this class

		#region Filter Parameters

		private readonly StateVarsString ReverbNameSv = new StateVarsString("FX Test", false);


		/// <summary>
		/// Kept for CreateAssignementSetForFxReverb, which casts it to SurfaceDevice.
		/// </summary>
		private readonly DeviceManager MyDm;

		private readonly StateVarsFreq HS_FilterFreqSv;
		private readonly StateVarsGain HS_FilterGainSv;
		private readonly StateVarsSwitch HS_FilterInSv;               //Input_byte

		private readonly StateVarsFreq LS_FilterFreqSv;
		private readonly StateVarsGain LS_FilterGainSv;
		private readonly StateVarsSwitch LS_FilterInSv;               //Input_byte

		private readonly StateVarsTime PreDelay_ReverbSv;
		private readonly StateVarsSwitch FxReverbPresetNumberSv;      //Input_byte
		private readonly StateVarsTime ReverbTimeSv;
		private readonly StateVarsDegree OuputPanSv;
		private readonly StateVarsGain OuputLevelSv;
		private readonly StateVarsString RevTimeStringSv;

		#endregion
		/// <summary>
		/// Null until CreateAssignementSetForFxReverb runs; ConnectToAudio and disconnectToAudio do
		/// nothing while it is null, but RenameAssignMents dereferences it without a check.
		/// </summary>
		private AssignmentSet AssSetFxReverb;

		//constructor
		public SingleFxReverbSurfaceObj(DeviceManager dm) : base(dm)
		{
			this.MyDm = dm;

			this.ReverbNameSv = new StateVarsString("Fx Reverb", false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.ReverbName, this.ReverbNameSv);

			// The HS frequency starts at 20 and the LS frequency at 15000, both gains at
			// DspDriver.Zero_dBs and both in-switches at 0.
			this.HS_FilterFreqSv = new StateVarsFreq(20f, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterFreq, this.HS_FilterFreqSv);
			// Only the six filter ids get a SvFunctionMap entry; every other id is decoded and
			// shown without a handler call.
			this.SvFunctionMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterFreq, HS_FilterFreqFunction);

			this.HS_FilterGainSv = new StateVarsGain(DspDriver.Zero_dBs, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterGain, this.HS_FilterGainSv);
			this.SvFunctionMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterGain, HS_FilterGainFunction);

			this.HS_FilterInSv = new StateVarsSwitch(0, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterIn, this.HS_FilterInSv);
			this.SvFunctionMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterIn, HS_FilterInFunction);

			this.LS_FilterFreqSv = new StateVarsFreq(15000f, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterFreq, this.LS_FilterFreqSv);
			this.SvFunctionMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterFreq, LS_FilterFreqFunction);

			this.LS_FilterGainSv = new StateVarsGain(DspDriver.Zero_dBs, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterGain, this.LS_FilterGainSv);
			this.SvFunctionMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterGain, LS_FilterGainFunction);

			this.LS_FilterInSv = new StateVarsSwitch(0, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterIn, this.LS_FilterInSv);
			this.SvFunctionMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterIn, LS_FilterInFunction);

			// From here on the ids get a state variable but no handler.
			this.PreDelay_ReverbSv = new StateVarsTime(0f, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.ReverbPreDelay, this.PreDelay_ReverbSv);

			this.FxReverbPresetNumberSv = new StateVarsSwitch(0, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, this.FxReverbPresetNumberSv);

			this.ReverbTimeSv = new StateVarsTime(0f, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.ReverbTime, this.ReverbTimeSv);

			this.OuputPanSv = new StateVarsDegree(0f, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.OuputPan, this.OuputPanSv);

			// Output level starts at DspDriver.Min_dBs, not at zero dB like the filter gains.
			this.OuputLevelSv = new StateVarsGain(DspDriver.Min_dBs, false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.OuputLevel, this.OuputLevelSv);

			this.RevTimeStringSv = new StateVarsString("0.0 s", false);
			this.SvMap.Add(SingleFXReverbSurfaceSvIds.RevTimeString, this.RevTimeStringSv);

			// Runs after every SvMap.Add, so each state variable, the name included, reports this
			// object as its parent.
			foreach (var p in this.SvMap)
			{
				p.Value.Parent = this;            //Make sure the object has a valid parent
			}

		}

		#region CreateAssignementSet
		/// <summary>
		/// Fx Reverb name is FxReverbObject
		/// </summary>
		/// <param name="objname"></param>
		/// <returns></returns>
		public AssignmentSet CreateAssignementSetForFxReverb(string objname)
		{

			// Throws InvalidCastException if the DeviceManager given to the constructor is not a
			// SurfaceDevice; each call replaces the stored set, so ConnectToAudio always uses the
			// latest one.
			this.AssSetFxReverb = new AssignmentSet("Single FX Reverb", (SurfaceDevice)this.MyDm);

			// Each call adds one assignment under the object name BaseObject.SingleFxReverbName
			// for the audio object objname, passing numeric enum values as the three ushort ids.
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.ReverbName, (ushort)SingleFXReverbSurfaceSvIds.ReverbName, (ushort)SingleFXReverbSurfaceSvIds.ReverbName);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterFreq);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterGain);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterIn);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterFreq);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterGain);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterIn);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.ReverbPreDelay, (ushort)SingleFXReverbSurfaceSvIds.ReverbPreDelay, (ushort)SingleFXReverbSurfaceSvIds.ReverbPreDelay);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, (ushort)SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, (ushort)SingleFXReverbSurfaceSvIds.FxReverbPresetNumber);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.OuputPan, (ushort)SingleFXReverbSurfaceSvIds.ReverbTime, (ushort)SingleFXReverbSurfaceSvIds.ReverbTime);
			AssSetFxReverb.AddAssignment(BaseObject.SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.OuputLevel, (ushort)SingleFXReverbSurfaceSvIds.RevTimeString, (ushort)SingleFXReverbSurfaceSvIds.RevTimeString);

			return AssSetFxReverb;
		}
		#endregion


		/// <summary>
		/// Entry point for managing the Surface Object
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public override ushort EntryPointMessage(Message message)
		{
			try
			{
				// Plain SV messages decode the value, run the id's handler if it has one, then
				// refresh the GUI.
				if (message.MessageType == Message.eMsgType.SvMessageType)
				{
					ushort SvAddress = message.SvParamID;   //Get the address of the target SV
					StateVars sv;

					// Leaves sv null for an id with no entry, such as Dummy = 0.
					this.SvMap.TryGetValue((SingleFXReverbSurfaceSvIds)SvAddress, out sv);        //Get State variable reference indexed by SV address
					// Decoding comes first so the handler and the queued GUI update both see the
					// new value.
					base.DecodeMessage(message, sv);   //Decode the incoming message. Retrieve dataword into SV, lookup the meaning of the return command code

					CommandHandler ObjectFunction;
					this.SvFunctionMap.TryGetValue((SingleFXReverbSurfaceSvIds)SvAddress, out ObjectFunction);      //Decide what to do with the message
					// Null for every id outside the six filter entries.
					if (ObjectFunction != null)
					{
						ObjectFunction((SingleFXReverbSurfaceSvIds)SvAddress);                                  //This function performs the task suggested by the Return message
					}

					object r;
					// A missing entry casts to a null control and goes to the log branch; a stored
					// object that is not a UserControl throws InvalidCastException and lands in
					// the catch.
					this.WindObjMap.TryGetValue((SingleFXReverbSurfaceSvIds)SvAddress, out r);        // Find the GUI object that this parameter maps to in the GUI and return an object reference to it.
					UserControl w = (UserControl)r;
					int ot = this.ObjType;


				if (w != null)
				{
					// BeginInvoke returns at once; UpdateSingleFXReverb reads the state variable's
					// Data only when it runs, so two quick messages for one id may both display
					// the newer value.
					w.Dispatcher.BeginInvoke(new UpdateSingleFXReverbStatus(UpdateSingleFXReverb), new object[] { w, ot, (SingleFXReverbSurfaceSvIds)SvAddress });
				}

				else
				{
					Logger.Write(string.Format("No Windows control attached to this object {0}", Name));
				}
				}

				else if (message.MessageType == Message.eMsgType.SvSetMessageType)
				{
					// Set messages take the same decode-and-display path as above but never run a
					// SvFunctionMap handler.
					ushort SvAddress = message.SvParamID;   //Get the address of the target SV
					StateVars sv;

					this.SvMap.TryGetValue((SingleFXReverbSurfaceSvIds)SvAddress, out sv);        //Get State variable reference indexed by SV address
					base.DecodeMessage(message, sv);   //Decode the incoming message. Retrieve dataword into SV, lookup the meaning of the return command code


					object r;
					this.WindObjMap.TryGetValue((SingleFXReverbSurfaceSvIds)SvAddress, out r);        // Find the GUI object that this parameter maps to in the GUI and return an object reference to it.
					UserControl w = (UserControl)r;
					int ot = this.ObjType;


					if (w != null)
					{
						w.Dispatcher.BeginInvoke(new UpdateSingleFXReverbStatus(UpdateSingleFXReverb), new object[] { w, ot, (SingleFXReverbSurfaceSvIds)SvAddress });
					}

					else
					{
						Logger.Write(string.Format("No Windows control attached to this object {0}", Name));
					}
				}

				else
				{
					// Every other message type is handled by the base class.
					base.EntryPointMessage(message);
				}
			}
			catch (Exception ex)
			{
				// Any exception from a bad cast or from DecodeMessage is logged with the object
				// name and stack trace and not rethrown; the method returns 0 either way.
				Logger.Write(string.Format("Can't find SV in this Single FX Unit {0}", this.Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
				Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
			}
			return 0;
		}

		/// <summary>
		/// Returns null for a number with no SvMap entry.
		/// </summary>
		public override StateVars getSV(ushort SvNumber)
		{
			StateVars sv;
			this.SvMap.TryGetValue((SingleFXReverbSurfaceSvIds)SvNumber, out sv);
			return sv;
		}
		///<summary>
		///Connect this object's GUI to the back end SV based objects
		///</summary>
		public void ConnectToAudio()
		{
			if (AssSetFxReverb != null)
			{
				// UpdateSurface reads the LS_FilterIn and HS_FilterIn controls from WindObjMap, so
				// MapSVIdsToWndObjMap must have run first or the null control throws
				// NullReferenceException.
				this.UpdateSurface();
				AssSetFxReverb.ActivateSet();
			}
		}

		///<summary>
		///Disconnect this object's GUI to the back end SV based objects
		///</summary>
		public void disconnectToAudio()
		{
			if (AssSetFxReverb != null)
			{
				AssSetFxReverb.DeActivateSet();
			}
		}

		///<summary>
		///Rename the Fx unit incase the rack has changed
		///</summary>
		public void RenameAssignMents(string fxnum)
		{
			// For example fxnum "2" gives BaseObject.FxReverbName + "2", which replaces the first
			// audio name in the set; the set must already exist.
			string newname = BaseObject.FxReverbName + fxnum;

			var a = this.AssSetFxReverb.getFistAudioName();

			AssSetFxReverb.RenameAudioChannel(a, newname);
		}

		
		/// <summary>
		/// Hands this object to the LS and HS filter controls through their SurfaceObjectSV_Value
		/// properties before the set is activated.
		/// </summary>
		private void UpdateSurface()
		{
			object ob;

			this.WindObjMap.TryGetValue(SingleFXReverbSurfaceSvIds.LS_FilterIn, out ob);
			FXLSEQFilter L = (FXLSEQFilter)(UserControl)ob;
			L.LF_SurfaceObjectSV_Value = this;

			this.WindObjMap.TryGetValue(SingleFXReverbSurfaceSvIds.HS_FilterIn, out ob);
			FXHSEQFilter H = (FXHSEQFilter)(UserControl)ob;
			H.HF_SurfaceObjectSV_Value = this;
		}


		/// <summary>
		/// The four range tests assume each button group is contiguous in HardwareEventIds; screen
		/// select, output selector, shift function and function button events return without
		/// touching any state.
		/// </summary>
		public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
		{
			//Was this button event one of the screen controls?
			if ((HardwareEvent >= HardwareEventIds.SelectScreen1) && (HardwareEvent <= HardwareEventIds.SelectScreen16))
				return;

			if ((HardwareEvent >= HardwareEventIds.OutputSelector1) && (HardwareEvent <= HardwareEventIds.OutputSelector16))
				return;

			//Was this button event one of the function buttons?
			if ((HardwareEvent >= HardwareEventIds.ShiftFunctionButton1) && (HardwareEvent <= HardwareEventIds.ShiftFunctionButton12))
				return;

			if ((HardwareEvent >= HardwareEventIds.FunctionButton1) && (HardwareEvent <= HardwareEventIds.FunctionButton12))
				return;

			// Only the two filter-on events change state; every other event falls through and is
			// ignored.
			switch (HardwareEvent)
			{
				case HardwareEventIds.SingleFxReverb_SIGNAL_4_HFilterOn:

					// Only the first byte of DataBlock is read, so the block must hold at least
					// one byte or IndexOutOfRangeException is thrown.
					this.HS_FilterInSv.Data = DataBlock[0];
					this.HS_FilterInSv.NotifySubscriber();     // This will flash the GUI button
					break;

				case HardwareEventIds.SingleFxReverb_SIGNAL_7_LFilterOn:

					this.LS_FilterInSv.Data = DataBlock[0];
					this.LS_FilterInSv.NotifySubscriber();     // This will flash the GUI button
					break;
			}
		}

		/// <summary>
		/// Throws InvalidCastException for any window that is not an FxUnitExtendedWnd. Clearing
		/// first lets the method be called again with a new window without Add failing on duplicate
		/// keys.
		/// </summary>
		public void MapSVIdsToWndObjMap(Window wnd)
		{
			this.FXReverbSurface_Window = wnd;

			this.WindObjMap.Clear();

			//------------- Single FX Reverb Object
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.ReverbTime, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
			// OuputPan gets no control here, so its messages always reach the "No Windows control"
			// log branch.
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.OuputLevel, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.ReverbName, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);

			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterIn  , ((FxUnitExtendedWnd)wnd).ReverbHS);
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterGain, ((FxUnitExtendedWnd)wnd).ReverbHS);
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterFreq, ((FxUnitExtendedWnd)wnd).ReverbHS);

			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterFreq, ((FxUnitExtendedWnd)wnd).ReverbLS);
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterGain, ((FxUnitExtendedWnd)wnd).ReverbLS);
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterIn, ((FxUnitExtendedWnd)wnd).ReverbLS);

			// Pre-delay is the only id routed to FxUnitCtrl; UpdateSingleFXReverb casts it to
			// FxUnitControlLarge to match.
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.ReverbPreDelay, ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.RevTimeString, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
			this.WindObjMap.Add(SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
		}

		public void UpdatePreset(int Preset,string Name)
		{
			// The byte cast keeps only the low 8 bits, so Preset 300 is stored as 44;
			// NotifySubscriber then pushes the value to its subscribers.
			this.FxReverbPresetNumberSv.Data = (byte)Preset;
			this.FxReverbPresetNumberSv.NotifySubscriber();
		}

		private void UpdateSingleFXReverb(UserControl r, int objtype, SingleFXReverbSurfaceSvIds SvID)
		{
			// Each case casts to the control type that MapSVIdsToWndObjMap stored for that id; ids
			// with no case (Dummy, OuputPan) change nothing.
			switch (SvID)
			{
				case SingleFXReverbSurfaceSvIds.OuputLevel:
					((FxReverbControlLarge)r).RevSV_Value         = this.OuputLevelSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.ReverbTime:
					((FxReverbControlLarge)r).RevTimeSV_Value      = this.ReverbTimeSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.ReverbName:
					((FxReverbControlLarge)r).ReverbName_String    = this.ReverbNameSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.HS_FilterIn:
					((FXHSEQFilter)r).HF_ByPassSV_Value           = this.HS_FilterInSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.HS_FilterGain:
					((FXHSEQFilter)r).HF_GainSV_Value             = this.HS_FilterGainSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.HS_FilterFreq:
					((FXHSEQFilter)r).HF_FreqSV_Value             = this.HS_FilterFreqSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.LS_FilterIn:
					((FXLSEQFilter)r).LF_ByPassSV_Value           = this.LS_FilterInSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.LS_FilterGain:
					((FXLSEQFilter)r).LF_GainSV_Value             = this.LS_FilterGainSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.LS_FilterFreq:
					((FXLSEQFilter)r).LF_FreqSV_Value             = this.LS_FilterFreqSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.FxReverbPresetNumber:
					((FxReverbControlLarge)r).RevPreset_Value     = this.FxReverbPresetNumberSv.Data;
					break;
				case SingleFXReverbSurfaceSvIds.ReverbPreDelay:
					((FxUnitControlLarge)r).RevPreDelay_Value    = this.PreDelay_ReverbSv.Data;
					break;

				case SingleFXReverbSurfaceSvIds.RevTimeString:
					((FxReverbControlLarge)r).RevTime_String     = this.RevTimeStringSv.Data;
					break;
			}

		}

		private void HS_FilterFreqFunction(SingleFXReverbSurfaceSvIds SvId)
		{
		}
		private void HS_FilterGainFunction(SingleFXReverbSurfaceSvIds SvId)
		{
		}
		private void HS_FilterInFunction(SingleFXReverbSurfaceSvIds SvId)
		{
		}
		private void LS_FilterFreqFunction(SingleFXReverbSurfaceSvIds SvId)
		{
		}
		private void LS_FilterGainFunction(SingleFXReverbSurfaceSvIds SvId)
		{
		}
		private void LS_FilterInFunction(SingleFXReverbSurfaceSvIds SvId)
		{
		}
	}
}
