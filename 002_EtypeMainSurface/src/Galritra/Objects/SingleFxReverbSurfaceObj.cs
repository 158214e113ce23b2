/*
 * Holds the state variables for one reverb effect unit and keeps a settings window in step with
 * them. Incoming data messages are decoded into the state variable matching their id. For plain
 * data messages the id's optional handler then runs, and a redraw of the matching control is
 * queued on its UI thread. MapSVIdsToWndObjMap has to run before ConnectToAudio, because
 * UpdateSurface reads the filter controls out of WindObjMap. CreateAssignementSetForFxReverb has
 * to run before ConnectToAudio, disconnectToAudio or RenameAssignMents can reach an assignment
 * set. Two hardware switch events write straight into the filter In switches and notify their
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galritra;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using MelriRa.GUIControls;
using Etype_MainSurface;

namespace Galritra.Objects
{
   public class SingleFxReverbSurfaceObj : SurfaceObject
   {
      /// <summary>
      /// Passed both to the base class and to the AssignmentSet built in
      /// CreateAssignementSetForFxReverb.
      /// </summary>
      private readonly DeviceManager MyDm;


      private readonly StateVarsFreq HS_FilterFreqSv;
      private readonly StateVarsGain HS_FilterGainSv;
      private readonly StateVarsSwitch HS_FilterInSv;

      private readonly StateVarsFreq LS_FilterFreqSv;
      private readonly StateVarsGain LS_FilterGainSv;
      private readonly StateVarsSwitch LS_FilterInSv;
 
      private readonly StateVarsTime PreDelay_ReverbSv;
      private readonly StateVarsSwitch FxReverbPresetNumberSv;
      private readonly StateVarsTime ReverbTimeSv;
      private readonly StateVarsDegree OuputPanSv;
      private readonly StateVarsGain OuputLevelSv;

      private readonly StateVarsString RevTimeStringSv;
      private readonly StateVarsString ReverbNameSv = new StateVarsString("FX Test", false, false);

      /// <summary>
      /// Null until CreateAssignementSetForFxReverb runs; ConnectToAudio and disconnectToAudio do
      /// nothing while it is null.
      /// </summary>
      private AssignmentSet AssSetFxReverb;

      public Window FXReverbSurface_Window;

      public Window baseWindow { get; set; }

      /// <summary>
      /// The numeric values are the ids carried in a message's SvParamID. EntryPointMessage casts
      /// that ushort straight to this enum to look up all three maps. Dummy (0) has no state
      /// variable.
      /// </summary>
      public enum SingleFXReverbSurfaceSvIds : ushort
      {
         Dummy = 0,
         ReverbName = 1,
         HS_FilterFreq = 2,
         HS_FilterGain = 3,
         HS_FilterIn = 4,
         LS_FilterFreq = 5,
         LS_FilterGain = 6,
         LS_FilterIn = 7,
         ReverbPreDelay = 8,
         FxReverbPresetNumber = 9,
         ReverbTime = 10,
         OuputPan = 11,
         OuputLevel = 12,
         RevTimeString = 13
      };

      public delegate void CommandHandler(SingleFXReverbSurfaceSvIds SvID);
      /// <summary>
      /// Only the six filter ids get a handler here. For any other id the lookup yields null and
      /// the handler step is skipped.
      /// </summary>
      public Dictionary<SingleFXReverbSurfaceSvIds, CommandHandler> SvFunctionMap = new Dictionary<SingleFXReverbSurfaceSvIds, CommandHandler>();

      /// <summary>
      /// Holds the thirteen state variables built in the constructor, keyed by id.
      /// </summary>
      public Dictionary<SingleFXReverbSurfaceSvIds, StateVars> SvMap = new Dictionary<SingleFXReverbSurfaceSvIds, StateVars>();
      /// <summary>
      /// Filled by MapSVIdsToWndObjMap with twelve entries, several of which share one control.
      /// OuputPan has no entry, so a message for it only logs that no control is attached.
      /// </summary>
      public Dictionary<SingleFXReverbSurfaceSvIds, object> WindObjMap = new Dictionary<SingleFXReverbSurfaceSvIds, object>();

      /* New hardware interface development */
      Dictionary<HardwareEventIds, string> SavedHardwareEventMap = new Dictionary<HardwareEventIds, string>();

      /* Update Some GUI Functions duting the dispatch */
      private delegate void UpdateSingleFXReverbStatus(UserControl r, int objtype, SingleFXReverbSurfaceSvIds SvID);

      public SingleFxReverbSurfaceObj(DeviceManager dm)
         : base(dm)
      {
         MyDm = dm;

         // A readonly field may still be reassigned in the constructor, so the name starts as "Fx
         // Reverb" rather than the field initializer's value.
         ReverbNameSv = new StateVarsString("Fx Reverb", false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.ReverbName, ReverbNameSv);

         // The HS frequency starts at 20.0 and the LS frequency at 15000.0. Both gains start at
         // DspDriver.Zero_dBs and both In switches at 0.
         HS_FilterFreqSv = new StateVarsFreq(20.0f, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.HS_FilterFreq, HS_FilterFreqSv);
         SvFunctionMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.HS_FilterFreq, HS_FilterFreqFunction);

         HS_FilterGainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.HS_FilterGain, HS_FilterGainSv);
         SvFunctionMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.HS_FilterGain, HS_FilterGainFunction);

         HS_FilterInSv = new StateVarsSwitch(0, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.HS_FilterIn, HS_FilterInSv);
         SvFunctionMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.HS_FilterIn, HS_FilterInFunction);


         LS_FilterFreqSv = new StateVarsFreq(15000.0f, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.LS_FilterFreq, LS_FilterFreqSv);
         SvFunctionMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.LS_FilterFreq, LS_FilterFreqFunction);

         LS_FilterGainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.LS_FilterGain, LS_FilterGainSv);
         SvFunctionMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.LS_FilterGain, LS_FilterGainFunction);

         LS_FilterInSv = new StateVarsSwitch(0, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.LS_FilterIn, LS_FilterInSv);
         SvFunctionMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.LS_FilterIn, LS_FilterInFunction);
         
         PreDelay_ReverbSv = new StateVarsTime(0.0f, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.ReverbPreDelay, PreDelay_ReverbSv);


         FxReverbPresetNumberSv = new StateVarsSwitch(0, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, FxReverbPresetNumberSv);


         ReverbTimeSv = new StateVarsTime(0.0f, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.ReverbTime, ReverbTimeSv);

         OuputPanSv = new StateVarsDegree(0.0f, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.OuputPan, OuputPanSv);

         // Output level starts at DspDriver.Min_dBs, unlike the filter gains, which start at
         // Zero_dBs.
         OuputLevelSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.OuputLevel, OuputLevelSv);

         RevTimeStringSv = new StateVarsString("0.0 s", false, false);
         SvMap.Add((SingleFXReverbSurfaceSvIds)SingleFXReverbSurfaceSvIds.RevTimeString, RevTimeStringSv);


         //Set the parent
         foreach (var i in SvMap)
         {
            // Only SvMap entries get this object as parent, so a new state variable has to be
            // added to SvMap before this loop to be covered.
            StateVars state = i.Value;
            state.Parent = this;
         }


      }

      public AssignmentSet CreateAssignementSetForFxReverb(string objname)
      {
         // Replaces any earlier set held in the field, so later connect, disconnect and rename
         // calls act on the newest one.
         AssSetFxReverb = new AssignmentSet("Single FX Reverb", MyDm);

         //Functional Controls 
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.ReverbName, (ushort)SingleFXReverbSurfaceSvIds.ReverbName, (ushort)SingleFXReverbSurfaceSvIds.ReverbName, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);

         // Each of these lines passes the same enum id in all three id positions. Eleven ids are
         // assigned in all, with none for OuputPan or OuputLevel.
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterFreq, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterGain, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.HS_FilterIn, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);

         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterFreq, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterFreq, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterGain, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterGain, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterIn, (ushort)SingleFXReverbSurfaceSvIds.LS_FilterIn, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.ReverbPreDelay, (ushort)SingleFXReverbSurfaceSvIds.ReverbPreDelay, (ushort)SingleFXReverbSurfaceSvIds.ReverbPreDelay, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, (ushort)SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, (ushort)SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         // Unlike the lines above, the first id here is a literal and differs from the ReverbTime
         // id (10) given in the other two positions. The same holds for RevTimeString on the next
         // line.
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)11, (ushort)SingleFXReverbSurfaceSvIds.ReverbTime, (ushort)SingleFXReverbSurfaceSvIds.ReverbTime, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         AssSetFxReverb.AddAssignment(SingleFxReverbName, objname, (ushort)12, (ushort)SingleFXReverbSurfaceSvIds.RevTimeString, (ushort)SingleFXReverbSurfaceSvIds.RevTimeString, Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);
         return AssSetFxReverb;
      }



      /// <summary>
      /// DataMsg and DataFloatMsg both decode into the state variable and queue a redraw. Only
      /// DataMsg also runs the SvFunctionMap handler.
      /// </summary>
      public override UInt16 EntryPointMessage(Message message)
      {
         try
         {
            ushort svid;

            if (message.MessageType == Message.eMsgType.DataMsg)
            {
               svid = message.SvParamID;

               StateVars state;
               // TryGetValue leaves state null for an id missing from SvMap. If DecodeMessage then
               // throws, the outer catch logs it.
               SvMap.TryGetValue((SingleFXReverbSurfaceSvIds)svid, out state);
               DecodeMessage(message, state);

               //Call function to do necessary updates
               CommandHandler handler;
               // Runs after decoding, so a handler sees the state variable already updated.
               SvFunctionMap.TryGetValue((SingleFXReverbSurfaceSvIds)svid, out handler);
               if (handler != null)
               {
                  handler((SingleFXReverbSurfaceSvIds)svid);
               }


               object obj;
               WindObjMap.TryGetValue((SingleFXReverbSurfaceSvIds)svid, out obj);

               // A missing entry casts to null and falls to the log branch below.
               UserControl ct = (UserControl)obj;
               int objtype = ObjType;


               if (ct != null)
               {
                  // BeginInvoke queues the update on the control's UI thread and returns at once.
                  // UpdateSingleFXReverb reads the state variable's Data only when it runs, so it
                  // shows the latest value rather than the value at queue time.
                  ct.Dispatcher.BeginInvoke(new UpdateSingleFXReverbStatus(UpdateSingleFXReverb), ct, objtype, (SingleFXReverbSurfaceSvIds)svid);
               }
               else
               {
                  Logger.Write(string.Format("No Windows control attached to this object {0}", this.Name));
               }

            }
            else if (message.MessageType == Message.eMsgType.DataFloatMsg)
            {
               // Float values update the state and the display but do not run the
               // SvFunctionMap handler.
               svid = message.SvParamID;

               StateVars state;
               SvMap.TryGetValue((SingleFXReverbSurfaceSvIds)svid, out state);
               DecodeMessage(message, state);

               object obj;
               WindObjMap.TryGetValue((SingleFXReverbSurfaceSvIds)svid, out obj);

               UserControl ct = (UserControl)obj;
               int objtype = ObjType;


               if (ct != null)
               {
                  ct.Dispatcher.BeginInvoke(new UpdateSingleFXReverbStatus(UpdateSingleFXReverb), ct, objtype, (SingleFXReverbSurfaceSvIds)svid);
               }
               else
               {
                  Logger.Write(string.Format("No Windows control attached to this object {0}", this.Name));
               }
            }
            else
            {
               // Messages of any other type go to the base class.
               base.EntryPointMessage(message);
            }
         }
         catch (Exception e)
         {
            // Any exception from either branch ends up here. It is logged together with the unit's
            // name, and the method still returns 0.
            Logger.Write(string.Format("Can't find SV in this Single FX Unit {0}", Name), ClassSettings.Default.ProcessName);
            Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
         }

         // The result is 0 on every path, including after a caught exception.
         return 0;
      }

      /// <summary>
      /// Looks the number up as a SingleFXReverbSurfaceSvIds. For an id not in SvMap it logs and
      /// returns null, so callers must check for null.
      /// </summary>
      public override StateVars getSV(ushort SvNumber)
      {
         StateVars state;
         SvMap.TryGetValue((SingleFXReverbSurfaceSvIds)SvNumber, out state);
         if (state == null)
         {
            Logger.Write(string.Format("Can't find SV "), ClassSettings.Default.ProcessName);
         }
         return state;
      }

      public void ConnectToAudio()
      {
         if (AssSetFxReverb != null)
         {
            // The filter controls receive their reference back to this object before the set is
            // activated. This needs MapSVIdsToWndObjMap to have run first.
            UpdateSurface();
            AssSetFxReverb.ActivateSet();
         }
      }

      public void disconnectToAudio()
      {
         if (AssSetFxReverb != null)
         {
            // Does nothing if no assignment set has been created.
            AssSetFxReverb.DeActivateSet();
         }
      }

      public void RenameAssignMents(string fxnum)
      {
         // The label is BaseObject.FxReverbName with fxnum appended, so fxnum "2" adds "2" to its
         // end. AssSetFxReverb must already exist, or the next line throws NullReferenceException.
         string newlabel = BaseObject.FxReverbName + fxnum;
         string name = AssSetFxReverb.getFistAudioName();
         AssSetFxReverb.RenameAudioChannel(name, newlabel);
      }



      /* Any control  that has any extended functionality  or changes the channel select when something happens to it needs to be initalized here */
      private void UpdateSurface()
      {

         object obj;
         UserControl ct;

         // Expects WindObjMap to hold an FXLSEQFilter for LS_FilterIn and an FXHSEQFilter for
         // HS_FilterIn. A missing entry casts to null, and the property set then throws
         // NullReferenceException.
         WindObjMap.TryGetValue(SingleFXReverbSurfaceSvIds.LS_FilterIn, out obj);
         ct = (UserControl)obj;
         ((FXLSEQFilter)ct).LF_SurfaceObjectSV_Value = this;

         WindObjMap.TryGetValue(SingleFXReverbSurfaceSvIds.HS_FilterIn, out obj);
         ct = (UserControl)obj;
         ((FXHSEQFilter)ct).HF_SurfaceObjectSV_Value = this;
      }


     /* Hardware handle function */
      public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
      {
         // The four ranges are inclusive, so the numeric order of HardwareEventIds decides which
         // events fall inside them.
         if ((HardwareEvent >= HardwareEventIds.EvtFxReverbHfEpFreqEpEncTrimmed && HardwareEvent <= HardwareEventIds.EvtFxReverbHfEpFreqEpDispButtonReleased) ||
                           (HardwareEvent >= HardwareEventIds.EvtFxReverbLfEpFreqEpEncTrimmed && HardwareEvent <= HardwareEventIds.EvtFxReverbLfEpFreqEpDispButtonReleased) ||
                           (HardwareEvent >= HardwareEventIds.EvtFxReverbHfEpFreqEpTftTouchZone1 && HardwareEvent <= HardwareEventIds.EvtFxReverbHfEpFreqEpDispTouchReleased) ||
                           (HardwareEvent >= HardwareEventIds.EvtFxReverbLfEpFreqEpTftTouchZone1 && HardwareEvent <= HardwareEventIds.EvtFxReverbLfEpFreqEpDispTouchReleased)
                           )
         {

            /*
             * Disable all theses events since they are handled in FXHSEQ and FXLSEQ OCX Controls.It is not really necessary but since the SV Controls already written we can leave it like this.
             */
         }
         else if (HardwareEvent == HardwareEventIds.EvtFxReverbHfEpSwCh1InOnOff)
         {
            // The switch state is taken from the first byte of DataBlock, so an empty block throws
            // IndexOutOfRangeException. Events that match no branch are ignored.
            HS_FilterInSv.Data = DataBlock[0];
            HS_FilterInSv.NotifySubscriber();
         }
         else if (HardwareEvent == HardwareEventIds.EvtFxReverbLfEpSwCh1InOnOff)
         {
            LS_FilterInSv.Data = DataBlock[0];
            LS_FilterInSv.NotifySubscriber();
         }

      }

      /// <summary>
      /// wnd must be an FxUnitExtendedWnd, or each cast below throws InvalidCastException.
      /// </summary>
      public void MapSVIdsToWndObjMap(Window wnd)
      {
         FXReverbSurface_Window = wnd;

         // Clearing first lets the method be called again for a new window without Add throwing on
         // a duplicate key.
         WindObjMap.Clear();


         // UpdateSingleFXReverb casts the control for these ids to FxReverbControlLarge, so
         // ReverbUnitCtrl has to be of that type.
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.ReverbTime, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.OuputLevel, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.ReverbName, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);

         WindObjMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterIn, ((FxUnitExtendedWnd)wnd).ReverbHS);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterGain, ((FxUnitExtendedWnd)wnd).ReverbHS);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.HS_FilterFreq, ((FxUnitExtendedWnd)wnd).ReverbHS);

         WindObjMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterIn, ((FxUnitExtendedWnd)wnd).ReverbLS);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterGain, ((FxUnitExtendedWnd)wnd).ReverbLS);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.LS_FilterFreq, ((FxUnitExtendedWnd)wnd).ReverbLS);


         // PreDelay is the only id sent to FxUnitCtrl, which the dispatch switch casts to
         // FxUnitControlLarge.
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.ReverbPreDelay, ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.RevTimeString, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
         WindObjMap.Add(SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, ((FxUnitExtendedWnd)wnd).ReverbUnitCtrl);
      }


      //Function  Method that are call by an API method or by the client
      public void UpdatePreset(int Preset, string Name)
      {

         // The byte cast keeps only the low eight bits, so preset 300 is stored as 44.
         FxReverbPresetNumberSv.Data = (byte)Preset;
         FxReverbPresetNumberSv.NotifySubscriber();
      }


      /** Dispatch method for Windows */

      private void UpdateSingleFXReverb(UserControl r, int objtype, SingleFXReverbSurfaceSvIds SvID)
      {

         // Runs on the UI thread through BeginInvoke. Each case casts r to the control type that
         // MapSVIdsToWndObjMap stored for that id, so the two must agree. Ids without a case, such
         // as OuputPan, change nothing.
         switch (SvID)
         {

            case SingleFXReverbSurfaceSvIds.OuputLevel:
               ((FxReverbControlLarge)r).RevSV_Value = OuputLevelSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.ReverbTime:
               ((FxReverbControlLarge)r).RevTimeSV_Value = ReverbTimeSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.ReverbName:
               ((FxReverbControlLarge)r).ReverbName_String = ReverbNameSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.HS_FilterIn:
           
                  ((FXHSEQFilter)r).HF_ByPassSV_Value = HS_FilterInSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.HS_FilterGain:
                  ((FXHSEQFilter)r).HF_GainSV_Value = HS_FilterGainSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.HS_FilterFreq:
                  ((FXHSEQFilter)r).HF_FreqSV_Value = HS_FilterFreqSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.LS_FilterIn:

                  ((FXLSEQFilter)r).LF_ByPassSV_Value = LS_FilterInSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.LS_FilterGain:
                  ((FXLSEQFilter)r).LF_GainSV_Value = LS_FilterGainSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.LS_FilterFreq:
                  ((FXLSEQFilter)r).LF_FreqSV_Value = LS_FilterFreqSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.FxReverbPresetNumber:
               ((FxReverbControlLarge)r).RevPreset_Value = FxReverbPresetNumberSv.Data;
               break;

            // The only case that goes to an FxUnitControlLarge rather than a reverb or filter
            // control.
            case SingleFXReverbSurfaceSvIds.ReverbPreDelay:
               ((FxUnitControlLarge)r).RevPreDelay_Value = PreDelay_ReverbSv.Data;
               break;

            case SingleFXReverbSurfaceSvIds.RevTimeString:
               ((FxReverbControlLarge)r).RevTime_String = RevTimeStringSv.Data;
               break;

         }

      }

      /** Command Function  Methods */
      void HS_FilterFreqFunction(SingleFXReverbSurfaceSvIds SvId)
      {

      }

      void HS_FilterGainFunction(SingleFXReverbSurfaceSvIds SvId)
      {

      }
      void HS_FilterInFunction(SingleFXReverbSurfaceSvIds SvId)
      {

      }

      void LS_FilterFreqFunction(SingleFXReverbSurfaceSvIds SvId)
      {

      }

      void LS_FilterGainFunction(SingleFXReverbSurfaceSvIds SvId)
      {

      }
      /// <summary>
      /// Called from EntryPointMessage after the LS_FilterIn state has been decoded from a DataMsg.
      /// </summary>
      void LS_FilterInFunction(SingleFXReverbSurfaceSvIds SvId)
      {

      }

      

   }



}
