/*
 * Keeps the state of one FX modulation unit on the control surface and links that state to audio
 * assignments and to controls in the extended FX unit window. Each parameter is held in a typed
 * state variable registered in SvMap under an enum id. EntryPointMessage decodes incoming data
 * messages into those variables and posts a UI refresh to the control that WindObjMap links to the
 * same id. MapSVIdsToWndObjMap must run before any refresh can reach a control, and before
 * ConnectToAudio. CreateAssignementSetForFxModulation must run before the connect, disconnect and
 * rename calls have any effect.
 */
using Galritra;
using Galritra.Messages;
using MelriRa.GUIControls;
using Galritra.Objects;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Etype_MainSurface;

namespace Galritra.Objects
{
	/// <summary>
	/// This object type controls the surface for a single FX Unit Modulation.  
	/// </summary>
	public class SingleFxModulationSurfaceObj : SurfaceObject
	{
		/// <summary>
		/// Holds the window last passed to MapSVIdsToWndObjMap.
		/// </summary>
		public Window FXModulationSurface_Window;
			
		/// <summary>
		/// Surface device manager taken from the client thread in the constructor; the FX unit
		/// handle below is read from it.
		/// </summary>
		private MainSurfaceDm sDm;

		//Handle for the control box surface object
		private SingleFxUnitSurfaceObj FxUnit;
			
		#region delegates
		/// <summary>
		/// Signature for optional per-parameter callbacks kept in SvFunctionMap; the id that fired
		/// is passed back in.
		/// </summary>
		public delegate void CommandHandler(SingleFXModulationSurfaceSvIds SvID);
			
		#endregion

		#region SV and SV Id's

		/// <summary>
		/// SV id when object type ==  HardwareObject_SingleFxModulation
		/// </summary>
		public enum SingleFXModulationSurfaceSvIds:ushort
		{
			Dummy = 0,
			ModulationName = 1,
			HS_FilterFreq = 2,
			HS_FilterGain = 3,
			HS_FilterIn = 4,
			LS_FilterFreq = 5,
			LS_FilterGain = 6,
			LS_FilterIn = 7,
			PreDelay_Modulation = 8,
			FxModulationPresetNumber = 9,
			Moudlation = 10,
			Intensity = 11,
			OuputPan = 12,
			OuputLevel = 13,
		};

		/// <summary>
		/// Consulted only for DataMsg messages in EntryPointMessage; an id with no entry is
		/// skipped.
		/// </summary>
		public Dictionary<SingleFXModulationSurfaceSvIds, CommandHandler> SvFunctionMap = new Dictionary<SingleFXModulationSurfaceSvIds, CommandHandler>();
		/// <summary>
		/// Filled once in the constructor; getSV and EntryPointMessage look values up here, so an
		/// id missing from this map decodes against a null state variable.
		/// </summary>
		public Dictionary<SingleFXModulationSurfaceSvIds, StateVars> SvMap = new Dictionary<SingleFXModulationSurfaceSvIds, StateVars>();
		/// <summary>
		/// Filled by MapSVIdsToWndObjMap; several ids share one control, so one control receives
		/// refreshes for each of its parameters.
		/// </summary>
		public Dictionary<SingleFXModulationSurfaceSvIds, object> WindObjMap = new Dictionary<SingleFXModulationSurfaceSvIds, object>();
		Dictionary<HardwareEventIds, string> SavedHardwareEventMap = new Dictionary<HardwareEventIds, string>();
		public Window baseWindow { get; set; }
		#endregion

		private readonly DeviceManager MyDm;
		private AssignmentSet AssSetFxModulation;
		private readonly StateVarsString ModulationNameSV = new StateVarsString("FX Test", false, false);		 
		private readonly StateVarsDegree ModulationPanSV;
		private readonly StateVarsRatio ModulationSV;
		private readonly StateVarsTime PreDelay_ModulationSv;
		private readonly StateVarsRatio IntensitySv;
		private readonly StateVarsGain ModulationOutSv;
		private readonly StateVarsFreq HS_FreqSv;
		private readonly StateVarsGain HS_GainSv;
		private readonly StateVarsSwitch HS_InSv;
		private readonly StateVarsFreq LS_FreqSv;
		private readonly StateVarsGain LS_GainSv;
		private readonly StateVarsSwitch LS_InSv;
		private readonly StateVarsSwitch FxModulationPresetNumberSv;
		public SingleFxModulationSurfaceObj(DeviceManager dm)
			: base(dm)
		{
			MyDm = dm;
			// The cast requires the client thread's surface device manager to be a MainSurfaceDm,
			// or construction throws.
			sDm = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
			FxUnit = sDm.SingleFXUnit;			
			#region Initialize all state var
			//Add all the SingleFXModulationSurfaceSvIds entries to the Sv Map
			SvMap.Add(SingleFXModulationSurfaceSvIds.ModulationName, ModulationNameSV);			
			// Default values differ per parameter: the filter gains start at DspDriver.Zero_dBs,
			// the output level at DspDriver.Min_dBs, the two ratios at 50, and the switches at 0.
			PreDelay_ModulationSv = new StateVarsTime(0, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.PreDelay_Modulation, PreDelay_ModulationSv);
			// The high shelf frequency starts at 20 and the low shelf frequency starts at 15000.
			HS_FreqSv = new StateVarsFreq(20, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterFreq, HS_FreqSv);
			HS_GainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterGain, HS_GainSv);
			HS_InSv = new StateVarsSwitch(0, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterIn, HS_InSv);
			LS_FreqSv = new StateVarsFreq(15000, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterFreq, LS_FreqSv);
			LS_GainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterGain, LS_GainSv);
			LS_InSv = new StateVarsSwitch(0, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterIn, LS_InSv);
			ModulationSV = new StateVarsRatio(50, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.Moudlation, ModulationSV);
			ModulationOutSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.OuputLevel, ModulationOutSv);
			ModulationPanSV = new StateVarsDegree(0, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.OuputPan, ModulationPanSV);
			IntensitySv = new StateVarsRatio(50, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.Intensity, IntensitySv);
			FxModulationPresetNumberSv = new StateVarsSwitch(0, false, false);
			SvMap.Add(SingleFXModulationSurfaceSvIds.FxModulationPresetNumber, FxModulationPresetNumberSv);			
			//Tell all the Sv's who their parent is so there will be correct debugging information written when State Vars are Notified 
			foreach (KeyValuePair<SingleFXModulationSurfaceSvIds, StateVars> pair in SvMap)
			{
				var SV = pair.Value;
				// Each registered variable gets this object as its parent, so notifications can
				// name their owner.
				SV.Parent = this;
			}
			#endregion
		}
		/// <summary>
		/// Stores the preset number and pushes it to subscribers of the preset state variable.
		/// </summary>
		public void UpdatePreset(int Preset, string Name)
		{
			// The cast keeps only the low byte in an unchecked context, so a preset of 256 is
			// stored as 0.
			FxModulationPresetNumberSv.Data = (byte)Preset;
			FxModulationPresetNumberSv.NotifySubscriber();
		}
		#region Assignment
		/// <summary>
		/// Builds a new assignment set on each call and replaces any set stored earlier. Every
		/// entry uses FullAssignment with DefaultRateAlert and passes three ids taken from the
		/// enum.
		/// </summary>
		public AssignmentSet CreateAssignementSetForFxModulation(string objname)
		{
			AssSetFxModulation = new AssignmentSet("Single FX Modulation", MyDm);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.ModulationName, (ushort)SingleFXModulationSurfaceSvIds.ModulationName, (ushort)SingleFXModulationSurfaceSvIds.ModulationName, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.HS_FilterFreq, (ushort)SingleFXModulationSurfaceSvIds.HS_FilterFreq, (ushort)SingleFXModulationSurfaceSvIds.HS_FilterFreq, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.HS_FilterGain, (ushort)SingleFXModulationSurfaceSvIds.HS_FilterGain, (ushort)SingleFXModulationSurfaceSvIds.HS_FilterGain, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.HS_FilterIn, (ushort)SingleFXModulationSurfaceSvIds.HS_FilterIn, (ushort)SingleFXModulationSurfaceSvIds.HS_FilterIn, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.LS_FilterFreq, (ushort)SingleFXModulationSurfaceSvIds.LS_FilterFreq, (ushort)SingleFXModulationSurfaceSvIds.LS_FilterFreq, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.LS_FilterGain, (ushort)SingleFXModulationSurfaceSvIds.LS_FilterGain, (ushort)SingleFXModulationSurfaceSvIds.LS_FilterGain, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.LS_FilterIn, (ushort)SingleFXModulationSurfaceSvIds.LS_FilterIn, (ushort)SingleFXModulationSurfaceSvIds.LS_FilterIn, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
				AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.FxModulationPresetNumber, (ushort)SingleFXModulationSurfaceSvIds.FxModulationPresetNumber, (ushort)SingleFXModulationSurfaceSvIds.FxModulationPresetNumber, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.PreDelay_Modulation, (ushort)SingleFXModulationSurfaceSvIds.PreDelay_Modulation, (ushort)SingleFXModulationSurfaceSvIds.PreDelay_Modulation, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.Intensity, (ushort)SingleFXModulationSurfaceSvIds.Moudlation, (ushort)SingleFXModulationSurfaceSvIds.Moudlation, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			AssSetFxModulation.AddAssignment(SingleFxModulationName, objname,
				(ushort)SingleFXModulationSurfaceSvIds.OuputPan, (ushort)SingleFXModulationSurfaceSvIds.Intensity, (ushort)SingleFXModulationSurfaceSvIds.Intensity, Message.eConnectionControlCodes.FullAssignment, Message.eEventMode.DefaultRateAlert);
			return AssSetFxModulation;
		}
	
		#endregion
		/// <summary>
		/// Always returns 0; any exception, including a cast of a mapped control that is not a
		/// UserControl, is caught and logged instead of being rethrown.
		/// </summary>
		public override ushort EntryPointMessage(Message message)
		{
			try
			{
				if (message.MessageType == Message.eMsgType.DataMsg)
				{
					// Casting to the enum never fails, even for an undefined number. TryGetValue
					// then leaves sv null, and that null is passed to DecodeMessage.
					var svNumber = (ushort)message.SvParamID;
					StateVars sv;
					SvMap.TryGetValue((SingleFXModulationSurfaceSvIds)svNumber, out sv);
					DecodeMessage(message, sv);

					CommandHandler svFn;
					SvFunctionMap.TryGetValue((SingleFXModulationSurfaceSvIds)svNumber, out svFn);
					
					// Callbacks run before the UI refresh is queued, on the thread that delivered
					// the message.
					if (svFn != null)
					{
						
					  svFn((SingleFXModulationSurfaceSvIds)svNumber);
					}

					object obj;
					 WindObjMap.TryGetValue((SingleFXModulationSurfaceSvIds)svNumber, out obj);
						 // A missing entry leaves obj null, and the cast of null yields null. The
						 // else branch below then logs it.
						 var wndObj = (UserControl)obj;
						 var t = ObjType;
						 if (wndObj != null)
						 {
							 // BeginInvoke queues the refresh on the control's own dispatcher, so
							 // controls are touched only on their UI thread and this method does
							 // not wait for them.
							 wndObj.Dispatcher.BeginInvoke(new UpdateSingleFXModulationStatus(UpdateSingleFXModulation), wndObj,t, (SingleFXModulationSurfaceSvIds)svNumber);
						 }
						 else
						 {
							 Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("No Windows control attached to this object {0}", Name));
						 }					
				}
				else if (message.MessageType == Message.eMsgType.DataFloatMsg)
				{
					var svNumber = (ushort)message.SvParamID;
					StateVars sv;
					SvMap.TryGetValue((SingleFXModulationSurfaceSvIds)svNumber, out sv);
					DecodeMessage(message, sv);
					object obj;
					WindObjMap.TryGetValue((SingleFXModulationSurfaceSvIds)svNumber, out obj);
					var wndObj = (UserControl)obj;
					var t = ObjType;
					if (wndObj != null)
					{
						wndObj.Dispatcher.BeginInvoke(new UpdateSingleFXModulationStatus(UpdateSingleFXModulation), wndObj,t, (SingleFXModulationSurfaceSvIds)svNumber);
					}
					else
					{
						Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("No Windows control attached to this object {0}", Name));
					}	
				}
				else
				{
					// Any other message type goes to the base surface object.
					base.EntryPointMessage(message);
				}
			}
			catch(Exception e)
			{
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Can't find SV in this Single FX Unit {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(e.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
			}
			return 0;
		}
		/// <summary>
		/// Returns null and logs when the number has no entry; for example, SvNumber 0 maps to
		/// Dummy, which is never added to SvMap.
		/// </summary>
		public override StateVars getSV(ushort SvNumber)
		{
			StateVars con;
			 SvMap.TryGetValue((SingleFXModulationSurfaceSvIds)SvNumber, out con);
			 if (con == null)
			 {
				 Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
			 }
			return con;
		}
		/// <summary>
		/// Does nothing until an assignment set exists. The surface controls are bound before the
		/// set is activated.
		/// </summary>
		public void ConnectToAudio()
		{
			if (AssSetFxModulation != null)
			{
				UpdateSurface();
				AssSetFxModulation.ActivateSet();				
			}
		}
		/// <summary>
		/// Does nothing if no assignment set has been created.
		/// </summary>
		public void disconnectToAudio()
		{
			if (AssSetFxModulation != null)
			{
				AssSetFxModulation.DeActivateSet();				
			}
		}
		/// <summary>
		/// Appends fxnum to BaseObject.FxModulationName and renames the set's first audio channel
		/// to the result. AssSetFxModulation must already exist, or this throws.
		/// </summary>
		public void RenameAssignMents( string fxnum)
		{
			var TempStr = BaseObject.FxModulationName + fxnum;
			var PrevName = AssSetFxModulation.getFistAudioName();
			AssSetFxModulation.RenameAudioChannel(PrevName, TempStr);

		}
		/// <summary>
		/// Hands this object to the low and high shelf filter controls. WindObjMap must already
		/// hold LS_FilterIn and HS_FilterIn as FXLSEQFilter and FXHSEQFilter; otherwise the null or
		/// mismatched cast throws.
		/// </summary>
		void UpdateSurface()
		{
			//update LSEQ
			object obj;
			WindObjMap.TryGetValue((SingleFXModulationSurfaceSvIds)SingleFXModulationSurfaceSvIds.LS_FilterIn, out obj);
			var wndObj = (UserControl)obj;
			((FXLSEQFilter)wndObj).LF_SurfaceObjectSV_Value = this;
			//update HSEQ
			WindObjMap.TryGetValue((SingleFXModulationSurfaceSvIds)SingleFXModulationSurfaceSvIds.HS_FilterIn, out obj);
		    wndObj = (UserControl)obj;
			((FXHSEQFilter)wndObj).HF_SurfaceObjectSV_Value = this;
		}
		/// <summary>
		/// The range tests rely on the numeric order of HardwareEventIds. Events inside these
		/// ranges take the empty first branch, so they never reach the shelf toggle checks.
		/// </summary>
		public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
		{
			//note: only using  subset of HardwareEvent
			if ((HardwareEvent >= HardwareEventIds.EtypeSingleButton_Yellow && HardwareEvent <= HardwareEventIds.EtypeSingleButton_Pattern15) 
				|| (HardwareEvent >= HardwareEventIds.UsnSingleButton_WhiteL && HardwareEvent <= HardwareEventIds.EtypeSingleButton_Copy)
				|| (HardwareEvent >= HardwareEventIds.SGUI_KnobTouched_Pan_Paramter && HardwareEvent <= HardwareEventIds.SGUI_Knob_TouchedParam1)
				|| (HardwareEvent >= HardwareEventIds.SGUI_KnobTouchedReleased_1 && HardwareEvent <= HardwareEventIds.SGUI_KnobTouched_Pan_Paramter4))
			{
			}
			else if (HardwareEvent == HardwareEventIds.SGUI_HighShelfInToggled)
			{
				// Reads the first byte of DataBlock, so an empty block throws
				// IndexOutOfRangeException.
				HS_InSv.Data = DataBlock[0];
				HS_InSv.NotifySubscriber();
			}
			else if (HardwareEvent == HardwareEventIds.SGUI_LowShelfInToggled)
			{
				// Same as the high shelf case, applied to the low shelf switch.
				LS_InSv.Data = DataBlock[0];
				LS_InSv.NotifySubscriber();
			}

		}
		/// <summary>
		/// Matches UpdateSingleFXModulation so it can be queued through Dispatcher.BeginInvoke.
		/// </summary>
		private delegate void UpdateSingleFXModulationStatus(UserControl r,int objtype,SingleFXModulationSurfaceSvIds SvID);
		/// <summary>
		/// Maps Sv Ids to a  SGUI control 
		/// called once the SGUI is loaded.
		/// </summary>
		public void MapSVIdsToWndObjMap(Window wnd)
		{
			// Clearing first lets a reloaded window be mapped again without duplicate-key
			// exceptions from Add.
			FXModulationSurface_Window = wnd;
			WindObjMap.Clear();
			// Each cast requires wnd to be an FxUnitExtendedWnd. The intensity, modulation, name,
			// level and pan ids share ModUnitCtrl.
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.Intensity, ((FxUnitExtendedWnd)wnd).ModUnitCtrl);
			
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.Moudlation, ((FxUnitExtendedWnd)wnd).ModUnitCtrl);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.ModulationName, ((FxUnitExtendedWnd)wnd).ModUnitCtrl);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.OuputLevel, ((FxUnitExtendedWnd)wnd).ModUnitCtrl);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.OuputPan, ((FxUnitExtendedWnd)wnd).ModUnitCtrl);
			// The low and high shelf ids each share one filter control, and those controls are the
			// ones UpdateSurface casts later.
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterIn, ((FxUnitExtendedWnd)wnd).ModulationLS);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterGain, ((FxUnitExtendedWnd)wnd).ModulationLS);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterFreq, ((FxUnitExtendedWnd)wnd).ModulationLS);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterIn, ((FxUnitExtendedWnd)wnd).ModulationHS);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterGain,((FxUnitExtendedWnd)wnd).ModulationHS);
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterFreq, ((FxUnitExtendedWnd)wnd).ModulationHS);
			// Pre-delay is the only id routed to FxUnitCtrl; the preset number gets no control, so
			// its messages are logged as unattached.
			WindObjMap.Add(SingleFXModulationSurfaceSvIds.PreDelay_Modulation, ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
		}
		/// <summary>
		/// Runs on the control's dispatcher and reads each state variable's Data when it runs, not
		/// when the message arrived, so the latest value is shown.
		/// </summary>
		void UpdateSingleFXModulation(UserControl r, int objtype, SingleFXModulationSurfaceSvIds SvID)
		{//update user control dependent on its state var and its value										
			// Each case casts r to the control type that MapSVIdsToWndObjMap stored for that id;
			// ids with no case, such as the preset number, change nothing.
			switch (SvID)
			{
				// ModUnitCtrl must be an FxModulationControlLarge for this case and the next four.
				case SingleFXModulationSurfaceSvIds.Intensity:
					{
						((FxModulationControlLarge)r).IntensitySV_Value = IntensitySv.Data;										
					}
					break;
				case SingleFXModulationSurfaceSvIds.Moudlation:
					{
						((FxModulationControlLarge)r).ModSV_Value = ModulationSV.Data;			
					}
					break;
				case SingleFXModulationSurfaceSvIds.ModulationName:
					((FxModulationControlLarge)r).ModName_String = ModulationNameSV.Data;
					break;
				case SingleFXModulationSurfaceSvIds.OuputLevel:
					((FxModulationControlLarge)r).ModOutSV_Value = ModulationOutSv.Data;			
					break;
				case SingleFXModulationSurfaceSvIds.OuputPan:
					((FxModulationControlLarge)r).ModulationPan_Value = ModulationPanSV.Data;
					break;
				// The switch value is written to the control's bypass property.
				case SingleFXModulationSurfaceSvIds.LS_FilterIn:
					((FXLSEQFilter)r).LF_ByPassSV_Value = LS_InSv.Data;			
					break;
				case SingleFXModulationSurfaceSvIds.LS_FilterGain:
					((FXLSEQFilter)r).LF_GainSV_Value = LS_GainSv.Data;			
					break;
				case SingleFXModulationSurfaceSvIds.LS_FilterFreq:
					((FXLSEQFilter)r).LF_FreqSV_Value = LS_FreqSv.Data;
					break;
				// As with the low shelf, the In switch drives the bypass property.
				case SingleFXModulationSurfaceSvIds.HS_FilterIn:
					((FXHSEQFilter)r).HF_ByPassSV_Value = HS_InSv.Data;
					break;
				case SingleFXModulationSurfaceSvIds.HS_FilterGain:
					((FXHSEQFilter)r).HF_GainSV_Value = HS_GainSv.Data;
					break;
				case SingleFXModulationSurfaceSvIds.HS_FilterFreq:
					((FXHSEQFilter)r).HF_FreqSV_Value = HS_FreqSv.Data;
					break;
				// FxUnitCtrl must be an FxUnitControlLarge; it shows the pre-delay value.
				case SingleFXModulationSurfaceSvIds.PreDelay_Modulation:
					((FxUnitControlLarge)r).ModPreDelay_Value = PreDelay_ModulationSv.Data;
			        break;	
				
			}
		}
	}
}
