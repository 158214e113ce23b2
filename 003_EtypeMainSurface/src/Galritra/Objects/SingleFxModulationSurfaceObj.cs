/*
 * Keeps the parameters of one FX modulation unit as state variables keyed by
 * SingleFXModulationSurfaceSvIds and mirrors their values into WPF controls. The constructor fills
 * SvMap with starting values, MapSVIdsToWndObjMap binds ids to the controls of an
 * FxUnitExtendedWnd, and CreateAssignementSetForFxModulation builds the assignment set that
 * ConnectToAudio, disconnectToAudio and RenameAssignMents act on. Incoming NotifySVData and
 * PresetRecall messages are decoded into the matching state variable, and a GUI refresh is then
 * queued on the control's dispatcher. Shelf filter button releases write into the switch variables
 * and notify subscribers.
 */
using Galritra.Messages;
using MelriRa;
using MelriRa.GUIControls;
using LorroFen;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MelriRa.WndObjects;

namespace Galritra.Objects
{
    /// <summary>
    /// Surface object for a single FX modulation unit, linking its state variables to the GUI controls.
    /// </summary>
    public class SingleFxModulationSurfaceObj : SurfaceObject
    {

        /// <summary>
        /// Set by MapSVIdsToWndObjMap to the window whose controls WindObjMap refers to.
        /// </summary>
        public Window FXModulationSurface_Window;
        public Window baseWindow { get; set; }
        /// <summary>
        /// Optional per-id callbacks, looked up only for NotifySVData messages and run after the
        /// value is decoded; ids with no entry are skipped.
        /// </summary>
        public Dictionary<SingleFXModulationSurfaceSvIds, CommandHandler> SvFunctionMap = new Dictionary<SingleFXModulationSurfaceSvIds, CommandHandler>();
        /// <summary>
        /// Filled in the constructor with one entry for every enum id except Dummy, so all thirteen
        /// parameter ids resolve to a state variable.
        /// </summary>
        public Dictionary<SingleFXModulationSurfaceSvIds, StateVars> SvMap = new Dictionary<SingleFXModulationSurfaceSvIds, StateVars>();
        /// <summary>
        /// Several ids point at the same control, and FxModulationPresetNumber has no entry.
        /// Messages for that id therefore take the "No Windows control" logging path.
        /// </summary>
        public Dictionary<SingleFXModulationSurfaceSvIds, object> WindObjMap = new Dictionary<SingleFXModulationSurfaceSvIds, object>();
        private Dictionary<BaseObject.HardwareEventIds, string> SavedHardwareEventMap = new Dictionary<BaseObject.HardwareEventIds, string>();

        /// <summary>
        /// Main surface device manager read from the main window's client thread; the constructor
        /// also takes the FX unit from it.
        /// </summary>
        private Etype_MainSurface.MainSurfaceDm sDm;
        private SingleFxUnitSurfaceObj FxUnit;

        /// <summary>
        /// Initialised inline rather than in the constructor, but it is still added to SvMap there
        /// like the others.
        /// </summary>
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


        /// <summary>
        /// Device manager passed to the constructor. It is cast through object to SurfaceDevice
        /// when the assignment set is built.
        /// </summary>
        private readonly DeviceManager MyDm;

        /// <summary>
        /// Null until CreateAssignementSetForFxModulation runs. ConnectToAudio and
        /// disconnectToAudio check for null, but RenameAssignMents does not, so it needs the set
        /// created first.
        /// </summary>
        private AssignmentSet AssSetFxModulation;

        /// <summary>
        /// The numeric values travel as SvParamID in messages and serve as parameter numbers in the
        /// assignment set, so renumbering them changes what the hardware and audio side address.
        /// </summary>
        public enum SingleFXModulationSurfaceSvIds : ushort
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
            OuputLevel = 13

        };

        /// <summary>
        /// Signature of the callbacks stored in SvFunctionMap; each receives the id that was just
        /// updated.
        /// </summary>
        public delegate void CommandHandler(SingleFXModulationSurfaceSvIds SvID);

        /// <summary>
        /// Surface Object FX Unit
        /// </summary>
        /// <param name="dm">Device Manager that controls this device.</param>
        public SingleFxModulationSurfaceObj(DeviceManager dm)
            : base(dm)
        {
            // Kept for building the assignment set later.
            MyDm = dm;

            // Get main surface controler
            sDm = (Etype_MainSurface.MainSurfaceDm)Etype_MainSurface.MainWindow.ClientThread.SurfaceDM;
            // The main surface device manager must already exist on the client thread when this
            // object is constructed, because the cast and member access happen here.
            FxUnit = sDm.SingleFXUnit;



            // Modulation Name parameter 
            SvMap.Add(SingleFXModulationSurfaceSvIds.ModulationName, ModulationNameSV);

            // Predelay parameter
            PreDelay_ModulationSv = new StateVarsTime(0, false, false);
            // Each parameter gets its starting value here, and that value holds until a message,
            // preset recall or hardware event overwrites it.
            SvMap.Add(SingleFXModulationSurfaceSvIds.PreDelay_Modulation, PreDelay_ModulationSv);

            // High Shelf EQ parameters
            HS_FreqSv = new StateVarsFreq(20, false, false);
            // The high shelf starts at frequency 20 and the low shelf further down at 15000, both
            // with Zero_dBs gain and the switch at 0.
            SvMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterFreq, HS_FreqSv);

            HS_GainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
            SvMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterGain, HS_GainSv);

            HS_InSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterIn, HS_InSv);

            // Low Shelf EQ parameters
            LS_FreqSv = new StateVarsFreq(15000, false, false);
            SvMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterFreq, LS_FreqSv);

            LS_GainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
            SvMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterGain, LS_GainSv);

            LS_InSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterIn, LS_InSv);

            // Modulation parameters
            ModulationSV = new StateVarsRatio(50, false, false); //parameter 10
            SvMap.Add(SingleFXModulationSurfaceSvIds.Moudlation, ModulationSV);

            // Output level starts at DspDriver.Min_dBs, while both shelf gains start at Zero_dBs.
            ModulationOutSv = new StateVarsGain(DspDriver.Min_dBs, false, false); //parameter 13
            SvMap.Add(SingleFXModulationSurfaceSvIds.OuputLevel, ModulationOutSv);

            ModulationPanSV = new StateVarsDegree(0, false, false); // parameter 12
            SvMap.Add(SingleFXModulationSurfaceSvIds.OuputPan, ModulationPanSV);

            IntensitySv = new StateVarsRatio(50, false, false);  // parameter 11
            SvMap.Add(SingleFXModulationSurfaceSvIds.Intensity, IntensitySv);

            //Preset Number recall parameter
            FxModulationPresetNumberSv = new StateVarsSwitch(0, false, false);   // parameter 9
            SvMap.Add(SingleFXModulationSurfaceSvIds.FxModulationPresetNumber, FxModulationPresetNumberSv);

            // Runs after every Add, so each of the thirteen state variables, including the inline
            // ModulationNameSV, gets this object as Parent.
            foreach (var item in SvMap) item.Value.Parent = this;


        }

        public AssignmentSet CreateAssignementSetForFxModulation(string objname)
        {
            // Replaces any earlier set on each call; the returned set is also the one
            // ConnectToAudio activates.
            AssSetFxModulation = new AssignmentSet("Single FX Modulation", (SurfaceDevice)(object)MyDm);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 1, (ushort) SingleFXModulationSurfaceSvIds.ModulationName, 1, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 2, (ushort) SingleFXModulationSurfaceSvIds.HS_FilterFreq, 2, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 3, (ushort) SingleFXModulationSurfaceSvIds.HS_FilterGain, 3, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 4, (ushort) SingleFXModulationSurfaceSvIds.HS_FilterIn, 4, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 5, (ushort) SingleFXModulationSurfaceSvIds.LS_FilterFreq, 5, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 6, (ushort) SingleFXModulationSurfaceSvIds.LS_FilterGain, 6, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 7, (ushort) SingleFXModulationSurfaceSvIds.LS_FilterIn, 7, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 9, (ushort) SingleFXModulationSurfaceSvIds.FxModulationPresetNumber, 9, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 8, (ushort) SingleFXModulationSurfaceSvIds.PreDelay_Modulation, 8, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            // The last two calls pass raw ids 10 (Moudlation) and 11 (Intensity) against parameter
            // numbers 11 and 12. OuputPan and OuputLevel get no assignment in this set.
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 11, 10, 10, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            AssSetFxModulation.AddAssignment(BaseObject.SingleFxModulationName, objname, 12, 11, 11, Galritra.Messages.Message.eConnectionControlCodes.Uni, Message.eEventMode.Relative);
            return AssSetFxModulation;
        }

        /// <summary>
        /// Swith for Entry Messages
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            // Every failure inside, including an invalid cast of a mapped control, is caught and
            // logged, so callers always get 0.
            try
            {
                if (message.MessageType == Message.eMsgType.NotifySVData)
                {
                    // Get SV
                    var sv = message.SvParamID;
                    StateVars basestatevar;
                    // For an id not in SvMap, basestatevar stays null and is handed to
                    // DecodeMessage as is.
                    SvMap.TryGetValue((SingleFXModulationSurfaceSvIds) sv, out basestatevar);
                    // The value is decoded before the handler and the GUI update so that both read
                    // the new value.
                    DecodeMessage(message, basestatevar);

                    // execute Handler on object side
                    CommandHandler handler;
                    SvFunctionMap.TryGetValue((SingleFXModulationSurfaceSvIds) sv, out handler);
                    if (handler != null)
                    {
                        handler((SingleFXModulationSurfaceSvIds) sv);
                    }

                    // return info to object GUI
                    object wndObj;
                    WindObjMap.TryGetValue((SingleFXModulationSurfaceSvIds) sv, out wndObj);
                    // An id with no mapped control gives null here and falls to the logging
                    // branch; a mapped object that is not a UserControl throws and lands in the
                    // catch.
                    var usrcontrol = (UserControl) wndObj;
                    var objtype = ObjType;
                    if (usrcontrol != null)
                    {
                        // BeginInvoke only queues the update on the UI thread.
                        // UpdateSingleFXModulation reads the state variable when it runs, so it
                        // shows the latest value rather than the one from this message.
                        usrcontrol.Dispatcher.BeginInvoke(
                            new UpdateSingleFXModulationStatus(UpdateSingleFXModulation),
                            new object[] {usrcontrol, objtype, (SingleFXModulationSurfaceSvIds) sv});
                    }
                    else
                    {
                        Logger.Write(string.Format("No Windows control attached to this object {0}", Name));
                    }
                }
                else if (message.MessageType == Message.eMsgType.PresetRecall)
                {
                    // Get SV
                    var sv = message.SvParamID;
                    // Preset recall follows the same decode-then-refresh path, but it does not run
                    // any SvFunctionMap handler.
                    StateVars basestatevar;
                    SvMap.TryGetValue((SingleFXModulationSurfaceSvIds) sv, out basestatevar);
                    DecodeMessage(message, basestatevar);

                    // return info to object GUI
                    object wndObj;
                    WindObjMap.TryGetValue((SingleFXModulationSurfaceSvIds) sv, out wndObj);
                    var usrcontrol = (UserControl) wndObj;
                    var objtype = ObjType;
                    if (usrcontrol != null)
                    {
                        usrcontrol.Dispatcher.BeginInvoke(
                            new UpdateSingleFXModulationStatus(UpdateSingleFXModulation),
                            new object[] {usrcontrol, objtype, (SingleFXModulationSurfaceSvIds)sv});
                    }
                    else
                    {
                        Logger.Write(string.Format("No Windows control attached to this object {0}", Name));
                    }
                }
                else
                {
                    // Execute base class entry point method
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with this generic message followed by the exception
                // text.
                Logger.Write(string.Format("Can't find SV in this Single FX Unit {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }
            // The return value is 0 in every path, so callers cannot tell from it whether the
            // message was applied.
            return 0;
        }

        /// <summary>
        /// Return StateVars of this object
        /// </summary>
        /// <param name="SvNumber">State variable index</param>
        public override StateVars getSV(UInt16 SvNumber)
        {
            // An unknown number is cast to the enum without a check, and the method then returns
            // null.
            StateVars basestatevar;
            SvMap.TryGetValue((SingleFXModulationSurfaceSvIds)SvNumber, out basestatevar);
            return basestatevar;
        }

        public void ConnectToAudio()
        {
            // Does nothing until an assignment set has been created.
            if (null != AssSetFxModulation)
            {
                // Points the filter controls at this object before the set is activated. This
                // requires MapSVIdsToWndObjMap to have run; otherwise the casted control is null
                // and the property set throws.
                UpdateSurface();
                AssSetFxModulation.ActivateSet();
            }
        }

        public void disconnectToAudio()
        {
            if (null != AssSetFxModulation)
            {
                // Only the set built by CreateAssignementSetForFxModulation is deactivated.
                AssSetFxModulation.DeActivateSet();
            }
        }

        public void RenameAssignMents(string fxnum)
        {
            // The name is BaseObject.FxModulationName followed by fxnum; for fxnum "2" that is
            // FxModulationName + "2".
            var newname = BaseObject.FxModulationName + fxnum;
            // Only the first audio channel name in the set is looked up, and that channel is
            // renamed to the new name.
            var oldname = AssSetFxModulation.getFistAudioName();
            AssSetFxModulation.RenameAudioChannel(oldname, newname);
        }

        /// <summary>
        /// Gives the LS and HS filter controls a reference to this object so they can reach its
        /// state variables.
        /// </summary>
        private void UpdateSurface()
        {
            // Update LS Filter UI for the current parameters
            object wndobj;
            // The LS_FilterIn entry is used as the key for the whole low shelf control, since all
            // three LS ids map to the same ModulationLS control.
            WindObjMap.TryGetValue(SingleFXModulationSurfaceSvIds.LS_FilterIn, out wndobj);
            ((FXLSEQFilter) ((UserControl) wndobj)).LF_SurfaceObjectSV_Value = this;
            // Update HS Filter UI for the current parameters
            WindObjMap.TryGetValue(SingleFXModulationSurfaceSvIds.HS_FilterIn, out wndobj);
            ((FXHSEQFilter) ((UserControl) wndobj)).HF_SurfaceObjectSV_Value = this;
        }

        #region HardwareEvents

        /// <summary>
        /// Fader button and channel select press/release events in the listed ranges hit an empty
        /// branch, so they are consumed without effect and never reach the shelf checks. For
        /// example, FaderButton3Press falls in the first range and is ignored.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
            //FX Control Flipper Buttons
            if (((BaseObject.HardwareEventIds.FaderButton1Press <= HardwareEvent) &&
                (HardwareEvent <= BaseObject.HardwareEventIds.FaderButton16Press)) ||
                ((BaseObject.HardwareEventIds.FaderButton1Release <= HardwareEvent) &&
                (HardwareEvent <= BaseObject.HardwareEventIds.FaderButton16Release)) ||
                ((BaseObject.HardwareEventIds.ChannelSelectButtonPress1 <= HardwareEvent) &&
                (HardwareEvent <= BaseObject.HardwareEventIds.ChannelSelectButtonPress12)) ||
                ((BaseObject.HardwareEventIds.ChannelSelectButtonRelease1 <= HardwareEvent) &&
                (HardwareEvent <= BaseObject.HardwareEventIds.ChannelSelectButtonRelease12)))
            {
            }
            // Hight Shelv filter enable
            else if (HardwareEvent == BaseObject.HardwareEventIds.HighShelveFilterRelease)
            {
                // Only release events are handled. The first byte of DataBlock becomes the switch
                // value, so the block must hold at least one byte, and subscribers are notified
                // after the write.
                HS_InSv.Data = DataBlock[0];
                HS_InSv.NotifySubscriber();
            }
            // Low Shelv filter enable
            else if (HardwareEvent == BaseObject.HardwareEventIds.LowShelveFilterRelease)
            {
                // Same as the high shelf case, but for the low shelf switch.
                LS_InSv.Data = DataBlock[0];
                LS_InSv.NotifySubscriber();
            }
        }

        #endregion // HardwareEvents
        #region MapSVIdsToWndObjMap
        /// <summary>
        /// The window must be an FxUnitExtendedWnd, or the first cast throws InvalidCastException.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            FXModulationSurface_Window = wnd;

            // Clearing first lets the method be called again for a new window; otherwise the Add
            // calls would throw on duplicate keys.
            WindObjMap.Clear();

            // Five modulation ids share ModUnitCtrl, which UpdateSingleFXModulation casts to
            // FxModulationControlLarge.
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.Intensity, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModUnitCtrl);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.Moudlation, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModUnitCtrl);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.ModulationName, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModUnitCtrl);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.OuputLevel, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModUnitCtrl);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.OuputPan, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModUnitCtrl);

            // All three low shelf ids go to ModulationLS and all three high shelf ids to
            // ModulationHS. These are cast to FXLSEQFilter and FXHSEQFilter respectively.
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterIn, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModulationLS);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterGain, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModulationLS);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.LS_FilterFreq, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModulationLS);

            WindObjMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterIn, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModulationHS);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterGain, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModulationHS);
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.HS_FilterFreq, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ModulationHS);

            // Pre-delay is shown on the FX unit control, not on the modulation control, and is
            // cast to FxUnitControlLarge when updated.
            WindObjMap.Add(SingleFXModulationSurfaceSvIds.PreDelay_Modulation, ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
        }
        #endregion 

        #region UpdatePreset
        public void UpdatePreset(int Preset, string Name)
        {
            // The preset number is narrowed to a byte; in the default unchecked context, 257
            // becomes 1. Subscribers are notified after the store.
            FxModulationPresetNumberSv.Data = (byte) Preset;
            FxModulationPresetNumberSv.NotifySubscriber();
        }
        #endregion // UpdatePreset

        #region UpdateSingleFXModulation
        /// <summary>
        /// Parameter order matches the object array passed to BeginInvoke: control, object type,
        /// id.
        /// </summary>
        private delegate void UpdateSingleFXModulationStatus(UserControl r, int objtype, SingleFXModulationSurfaceSvIds SvID);

        private void UpdateSingleFXModulation(UserControl r, int objtype, SingleFXModulationSurfaceSvIds SvID)
        {
            // Each case casts r to the control type that MapSVIdsToWndObjMap stored for that id.
            // If a case and the mapping disagree, the cast throws on the UI thread rather than
            // inside EntryPointMessage's try block.
            switch (SvID)
            {
                case SingleFXModulationSurfaceSvIds.Intensity:
                   ((FxModulationControlLarge)r).IntensitySV_Value = (float) IntensitySv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.Moudlation:
                    ((FxModulationControlLarge)r).ModSV_Value = (float)ModulationSV.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.ModulationName:
                   ((FxModulationControlLarge)r).ModName_String = ModulationNameSV.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.OuputLevel:
                   ((FxModulationControlLarge)r).ModOutSV_Value = (float)ModulationOutSv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.OuputPan:
                   ((FxModulationControlLarge)r).ModulationPan_Value = (float)ModulationPanSV.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.LS_FilterIn:
                    ((FXLSEQFilter)r).LF_ByPassSV_Value =(int) LS_InSv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.LS_FilterGain:
                    ((FXLSEQFilter)r).LF_GainSV_Value =(float) LS_GainSv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.LS_FilterFreq:
                    ((FXLSEQFilter)r).LF_FreqSV_Value =(float) LS_FreqSv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.HS_FilterIn:
                    ((FXHSEQFilter)r).HF_ByPassSV_Value =(int) HS_InSv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.HS_FilterGain:
                    ((FXHSEQFilter)r).HF_GainSV_Value = (float)HS_GainSv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.HS_FilterFreq:
                    ((FXHSEQFilter)r).HF_FreqSV_Value = (float)HS_FreqSv.Data;
                    break;
                case SingleFXModulationSurfaceSvIds.PreDelay_Modulation:
                    ((FxUnitControlLarge)r).ModPreDelay_Value = PreDelay_ModulationSv.Data;
                    break;
                // The preset number has no control mapping and is deliberately left out of GUI
                // updates, as are Dummy and any unknown ids.
                case SingleFXModulationSurfaceSvIds.FxModulationPresetNumber:
                default:
                    // Don't pass SV updates to GUI control 
                    break;
            }
        }
        #endregion // UpdateSingleFXModulation

    }
}
