/*
 * Holds one FX delay unit's state variables, keyed by an ID enum, along with the assignment set
 * that links them to audio and the WPF controls that show them. EntryPointMessage decodes each
 * incoming data message into its state variable, runs any handler registered in SvFunctionMap and
 * queues UpdateSingleFXDelay on the control's dispatcher to refresh the screen. Tap tempo, preset,
 * hardware filter switches and the GlobalDelay flag flow the other way: they write Data and call
 * NotifySubscriber. ConnectToAudio needs the set from CreateAssignementSetForFxDelay and the
 * controls bound by MapSVIdsToWndObjMap.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galritra.Messages;
using MelriRa.GUIControls;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using Etype_MainSurface;

namespace Galritra.Objects
{
    /// <summary>
    /// A single FX delay unit surface object.
    /// </summary>
    /// 
    public class SingleFxDelaySurfaceObj : SurfaceObject
    {
        /// <summary>
        /// Delegate called when a state variable has been updated by a received message.
        /// </summary>
        public delegate void CommandHandler(SingleFXDelaySurfaceSvIds SvID);

        /// <summary>
        /// This enumerated type can be used to improve code readability for state variables in this object.
        /// </summary>
        public enum SingleFXDelaySurfaceSvIds : ushort
        {
            /// <summary>
            /// The values are implicit, from Dummy as 0 up to GlobalDelayBool as 19.
            /// EntryPointMessage and getSV cast raw ushort IDs straight to this enum, so inserting
            /// or reordering members changes which state variable an incoming ID reaches.
            /// </summary>
            Dummy,
            DelayName,
            HS_FilterFreq,
            HS_FilterGain,
            HS_FilterIn,
            LS_FilterFreq,
            LS_FilterGain,
            LS_FilterIn,
            FxDelayPresetNumber,
            TempoBpm,
            TempoFactor,
            TempoTime,
            FeedBackPercentage,
            OuputPan,
            OuputLevel,
            TempoTimeChanged,
            TempoBpmChanged,
            TapTempoIn,
            TapTempoOut,
            GlobalDelayBool
        };

        /// <summary>
        /// Main Window for this FX channel.
        /// </summary>
        public Window FXDelaySurface_Window;

        /// <summary>
        /// Dictionary mapping received messages to method calls
        /// </summary>
        public Dictionary<SingleFXDelaySurfaceSvIds, CommandHandler> SvFunctionMap = new ();

        /// <summary>
        /// Dictionary mapping State Variable Ids to StateVarsLib classes
        /// </summary>
        public Dictionary<SingleFXDelaySurfaceSvIds, StateVars> SvMap = new ();

        /// <summary>
        /// A dictionary mapping State variable IDs to Windows Controls
        /// </summary>
        public Dictionary<SingleFXDelaySurfaceSvIds, object> WindObjMap = new ();

        private Dictionary<HardwareEventIds, string> SavedHardwareEventMap = new ();

        // State Variables for each column
        private readonly StateVarsString DelayNameSV = new ("FX Test", false, false);
        private readonly StateVarsFreq HS_FreqSv;
        private readonly StateVarsGain HS_GainSv;
        private readonly StateVarsSwitch HS_InSv;
        private readonly StateVarsFreq LS_FreqSv;

        private readonly StateVarsGain LS_GainSv;
        private readonly StateVarsSwitch LS_InSv;
        private readonly StateVarsSwitch TapTempoInSv;
        private readonly StateVarsSwitch TapTempoOutSv;
        private readonly StateVarsSwitch FxDelayPresetNumberSv;
        private readonly StateVarsGain DelayOutSv;

        private readonly StateVarsDegree DelayPanSV;
        private readonly StateVarsRatio TempoFactorSv;
        private readonly StateVarsRatio TempoBpmSv;
        private readonly StateVarsPercentage FeedBackPercentageSV;
        private readonly StateVarsTime DelayTimeSv;
        /// <summary>
        /// Neither this nor TempoBpmChangedSv is bound to a control in MapSVIdsToWndObjMap, so
        /// messages for them are decoded but bring no screen update. TempoBpmChangedSv is written
        /// by the GlobalDelay setter.
        /// </summary>
        private readonly StateVarsTime DelayTimeChangedSv;
        private readonly StateVarsRatio TempoBpmChangedSv;
        /// <summary>
        /// Stores the GlobalDelay flag as a byte. Read through Convert.ToBoolean, 0 means off and
        /// any non-zero value means on. It starts at 1, so a new object reports GlobalDelay as
        /// true.
        /// </summary>
        private readonly StateVarsByte GlobalDelaySv;
        private readonly DeviceManager MyDm;
        private AssignmentSet AssSetFxDelay;
        /// <summary>
        /// Copied from TempoBpmSv when a GlobalDelayBool update with a non-zero value is shown on
        /// screen. It stays 0 until then, so setting GlobalDelay to true before any such update
        /// sends 0 through TempoBpmChangedSv.
        /// </summary>
        private float GlobalBPM = 0;

        public Window baseWindow { get; set; }
        /// <summary>
        /// Reading converts the stored byte, so 0 gives false and 1 gives true. Writing stores 1 or
        /// 0 and notifies the subscribers of GlobalDelaySv.
        /// </summary>
        public bool GlobalDelay
        {
            get { return Convert.ToBoolean(GlobalDelaySv.Data); }
            set
            {
                GlobalDelaySv.Data = Convert.ToByte(value);
                GlobalDelaySv.NotifySubscriber();
                // Only switching on pushes the remembered tempo. For example, if a GlobalDelayBool
                // update arrived while TempoBpmSv held 120, GlobalBPM is 120, and setting true
                // sends 120 through TempoBpmChangedSv. Switching off sends nothing more.
                if (value)
                {
                    TempoBpmChangedSv.Data = GlobalBPM;
                    TempoBpmChangedSv.NotifySubscriber();
                }
            }
        }

        /// <summary>
        /// Constructor to build this surface object
        /// </summary>
        /// 
        /// <param name="dm">
        /// A reference to Device Manager that will be used to create and manage Assignments.
        /// </param>
        public SingleFxDelaySurfaceObj(DeviceManager dm)
            : base(dm)
        {
            // Kept for the assignment set built later in CreateAssignementSetForFxDelay.
            MyDm = dm;

            SvMap.Add(SingleFXDelaySurfaceSvIds.DelayName, DelayNameSV);

            // Each state variable is created with its starting value and added under its ID.
            // Dictionary.Add throws on a repeated key, so each ID may appear only once.
            HS_FreqSv = new StateVarsFreq(20.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterFreq, HS_FreqSv);

            HS_GainSv = new StateVarsGain(DspDriver.Zero_dBs);
            SvMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterGain, HS_GainSv);

            HS_InSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterIn, HS_InSv);

            LS_FreqSv = new StateVarsFreq(15000f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterFreq, LS_FreqSv);

            LS_GainSv = new StateVarsGain(DspDriver.Zero_dBs);
            SvMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterGain, LS_GainSv);

            LS_InSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterIn, LS_InSv);

            DelayTimeSv = new StateVarsTime(0.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoTime, DelayTimeSv);

            FeedBackPercentageSV = new StateVarsPercentage(0.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.FeedBackPercentage, FeedBackPercentageSV);

            TempoFactorSv = new StateVarsRatio(8.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoFactor, TempoFactorSv);

            TempoBpmSv = new StateVarsRatio(50.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoBpm, TempoBpmSv);

            DelayOutSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFXDelaySurfaceSvIds.OuputLevel, DelayOutSv);

            DelayPanSV = new StateVarsDegree(0.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.OuputPan, DelayPanSV);

            TapTempoInSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TapTempoIn, TapTempoInSv);

            TapTempoOutSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TapTempoOut, TapTempoOutSv);

            FxDelayPresetNumberSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFXDelaySurfaceSvIds.FxDelayPresetNumber, FxDelayPresetNumberSv);

            DelayTimeChangedSv = new StateVarsTime(0.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoTimeChanged, DelayTimeChangedSv);

            TempoBpmChangedSv = new StateVarsRatio(50.0f);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoBpmChanged, TempoBpmChangedSv);

            GlobalDelaySv = new StateVarsByte(1);
            SvMap.Add(SingleFXDelaySurfaceSvIds.GlobalDelayBool, GlobalDelaySv);
            // tell all SV's who there parent is
            //
            foreach (KeyValuePair<SingleFXDelaySurfaceSvIds, StateVars> kvp in SvMap)
            {
                // Runs after the last Add, so a state variable added to SvMap after this loop
                // would be left without a Parent.
                StateVars sv = kvp.Value;
                sv.Parent = this;
            }
        }

        #region object manipulation and message decoding methods

        /// <summary>
        /// Create an assignment set for this FX Delay.
        /// </summary>
        /// 
        /// <param name="objname">
        /// A string containing the name that this object instance will use.
        /// </param>
        /// 
        /// <returns>
        /// A reference to the assignment set created for this object.
        /// </returns>
        public AssignmentSet CreateAssignementSetForFxDelay(string objname)
        {
            // Each call replaces the stored set, so ConnectToAudio, disconnectToAudio and
            // RenameAssignMents act on the most recently created one.
            AssSetFxDelay = new AssignmentSet("Single FX Delay", MyDm);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)1, (ushort)1, (ushort)1, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)2, (ushort)2, (ushort)2, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)3, (ushort)3, (ushort)3, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)4, (ushort)4, (ushort)4, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)5, (ushort)5, (ushort)5, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)6, (ushort)6, (ushort)6, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)7, (ushort)7, (ushort)7, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)8, (ushort)8, (ushort)8, Message.eConnectionControlCodes.ArMultiPart);
            // The rows above repeat one number three times. From this row on the three numbers
            // differ, such as 10, 16 and 9, and they are passed to AddAssignment exactly as
            // listed.
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)10, (ushort)16, (ushort)9, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)11, (ushort)10, (ushort)10, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)12, (ushort)15, (ushort)11, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)13, (ushort)12, (ushort)12, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)14, (ushort)17, (ushort)17, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)15, (ushort)18, (ushort)18, Message.eConnectionControlCodes.ArMultiPart);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)16, (ushort)19, (ushort)19, Message.eConnectionControlCodes.ArMultiPart);
            // Also stored in AssSetFxDelay, which the connect, disconnect and rename methods read.
            return AssSetFxDelay;
        }

        /// <summary>
        /// Routine to process a messages received.
        ///
        /// This will decode the message, calling the appropriate SV class to update the class instance to match the message, then call the appropriate method for the SV that changed.
        ///
        /// Both IPB and ARMP messages use the same mechanism.
        /// </summary>
        /// 
        /// <param name="message">
        /// A reference to Message containing the SPI message received.
        /// </param>
        ///
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // Integer data messages take the full path: decode, run a registered handler, then
                // refresh the screen.
                if (message.MessageType == Message.eMsgType.DataMsg)
                {

                    //First look up SV Number in State Vars Map
                    ushort SvParamId = message.SvParamID;
                    // TryGetValue leaves aStateVar null for an ID missing from SvMap, and that
                    // null is passed to DecodeMessage as is.
                    SvMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvParamId, out StateVars aStateVar);
                    DecodeMessage(message, aStateVar);

                    // Runs after decoding, so a handler registered in SvFunctionMap sees the new
                    // value. IDs with no handler are skipped by the null-conditional call.
                    SvFunctionMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvParamId, out CommandHandler aCommand);
                    aCommand?.Invoke((SingleFXDelaySurfaceSvIds)SvParamId);

                    // A missing ID leaves o null, and casting null to UserControl gives null, so
                    // the else branch logs instead of throwing. A control of another type would
                    // throw InvalidCastException, which is caught below.
                    WindObjMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvParamId, out var o);
                    UserControl aSFD_UC = (UserControl)o;
                    // ObjType is read into a local before queueing, so the queued call gets the
                    // value as it was when the message arrived.
                    int MyObjType = ObjType;
                    if (aSFD_UC != null)
                    {
                        // BeginInvoke queues the update on the control's own dispatcher thread,
                        // which WPF requires before touching the control. It returns without
                        // waiting, so the screen may refresh after this method has already
                        // returned.
                        aSFD_UC.Dispatcher.BeginInvoke(new UpdateSingleFXDelayStatus(UpdateSingleFXDelay), aSFD_UC,
                            MyObjType, (SingleFXDelaySurfaceSvIds)SvParamId);
                    }
                    else
                    {
                        // Logged once per message, so IDs with no bound control, such as
                        // TempoTimeChanged or TapTempoIn, add a log entry each time they arrive.
                        Logger.Write(string.Format("No Windows control attached to this object {0}", Name));
                    }
                }
                else
                {
                    // Float data messages are decoded and shown in the same way, but they never
                    // run a handler from SvFunctionMap.
                    if (message.MessageType == Message.eMsgType.DataFloatMsg)
                    {
                        ushort SvParamId = message.SvParamID;
                        SvMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvParamId, out StateVars aStateVar);
                        DecodeMessage(message, aStateVar);

                        WindObjMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvParamId, out var o);
                        UserControl aFx_UC = (UserControl)o;
                        int MyObjType = ObjType;
                        if (aFx_UC != null)
                        {
                            aFx_UC.Dispatcher.BeginInvoke(new UpdateSingleFXDelayStatus(UpdateSingleFXDelay), aFx_UC, MyObjType,
                                (SingleFXDelaySurfaceSvIds)SvParamId);
                        }
                        else
                        {
                            Logger.Write(string.Format("No Windows control attached to this object {0}", Name));
                        }
                    }
                    else
                    {
                        // Any other message type goes to the base class, and its return value is
                        // discarded.
                        base.EntryPointMessage(message);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from decoding, handlers or casts ends here and is logged rather
                // than passed to the caller.
                Logger.Write(string.Format("Can't find SV in this Single FX Unit {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
            }

            // Every path, including errors and messages handed to the base class, returns 0.
            return 0;
        }

        /// <summary>
        /// This method returns a reference to a State Var class identified by the SV number given.
        /// </summary>
        /// 
        /// <param name="SvNumber">
        /// A UShort containing the number of the state variable being
        /// requested.
        /// </param>
        /// <returns>
        /// A reference to a StateVars class requested.
        /// </returns>
        public override StateVars getSV(ushort SvNumber)
        {
            // An unknown number leaves sv null, which is logged and returned, so callers must
            // check for null.
            SvMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvNumber, out StateVars sv);

            if (sv == null)
            {
                Logger.Write(string.Format("Can't find SV "), ClassSettings.Default.ProcessName);
            }

            return sv;
        }

        /// <summary>
        /// Method to connect or activate this object to the audio.
        /// </summary>
        public void ConnectToAudio()
        {
        // Does nothing until CreateAssignementSetForFxDelay has built the set.
        if (AssSetFxDelay != null)
        {
            // Runs before activation so the filter controls already point at this object when the
            // set goes live. It reads WindObjMap, so MapSVIdsToWndObjMap must have been called
            // first.
            UpdateSurface();
            AssSetFxDelay.ActivateSet();
          }
        }

        /// <summary>
        /// Method to disconnect or de-activate this object to the audio.
        /// </summary>
        public void disconnectToAudio()
        {
        // Likewise does nothing when no set has been created.
        if (AssSetFxDelay != null)
        {
            AssSetFxDelay.DeActivateSet();
        }
        }

        /// <summary>
        /// Rename the name of output from the FXDelay in the DSP.
        /// </summary>
        /// 
        /// <param name="fxnum">
        /// A string containing the number to add to the FX Audio channel name.
        /// </param> 
        ///
        public void RenameAssignMents(string fxnum)
        {
            // For example, fxnum "3" appends "3" to FxDelayName. AssSetFxDelay must already exist,
            // because it is dereferenced without a null check.
            string s = FxDelayName + fxnum;
            string s2 = AssSetFxDelay.getFistAudioName();
            AssSetFxDelay.RenameAudioChannel(s2, s);
        }

        /// <summary>
        /// Hands this object to the FXLSEQFilter and FXHSEQFilter controls found under LS_FilterIn
        /// and HS_FilterIn. If either entry is missing, the cast gives null and the property
        /// assignment throws NullReferenceException.
        /// </summary>
        private void UpdateSurface()
        {
            WindObjMap.TryGetValue(SingleFXDelaySurfaceSvIds.LS_FilterIn, out var o);
            UserControl aControl = (UserControl)o;
            ((FXLSEQFilter)aControl).LF_SurfaceObjectSV_Value = this;

            WindObjMap.TryGetValue(SingleFXDelaySurfaceSvIds.HS_FilterIn, out o);
            aControl = (UserControl)o;
            ((FXHSEQFilter)aControl).HF_SurfaceObjectSV_Value = this;

        }

        /// <summary>
        /// This method is called by the device manager upon hardware event e.g. button push,
        /// or LED state only.  
        ///
        /// Note: That if a button has LED function set then
        /// the LED on the hardware device will update automatically
        /// </summary>
        /// 
        /// <param name="DataBlock">
        /// A reference to a Byte[] containing event data.
        /// </param>
        /// 
        /// <param name="HardwareEvent">
        /// A HardwareEventIds containing the event ID.
        /// </param>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            if (HardwareEvent >= HardwareEventIds.LEDCh1 && HardwareEvent <= HardwareEventIds.LEDCh16)
            {

            }
            else if (HardwareEvent >= HardwareEventIds.BtnCh1 && HardwareEvent <= HardwareEventIds.BtnCh16)
            {

            }
            else if (HardwareEvent >= HardwareEventIds.RecordCh1 &&
                     HardwareEvent <= HardwareEventIds.RecordCh16)
            {

            }
            else if (HardwareEvent >= HardwareEventIds.PhantomCh1 && HardwareEvent <= HardwareEventIds.PhantomCh16)
            {

            }
            else if (HardwareEvent == HardwareEventIds.SingleFilter_HFSw)
            {
                // The first byte of DataBlock becomes the switch state and is sent to subscribers.
                // An empty DataBlock throws IndexOutOfRangeException here.
                HS_InSv.Data = DataBlock[0];
                HS_InSv.NotifySubscriber();
            }
            else if (HardwareEvent == HardwareEventIds.SingleFilter_LFSw)
            {
                LS_InSv.Data = DataBlock[0];
                LS_InSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Binds one window's controls to the IDs whose values they show. Several IDs share
        /// DelayUnitCtrl, and UpdateSingleFXDelay picks which property to set by ID.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            FXDelaySurface_Window = wnd;

            // Clearing first lets the method be called again with a new window, since Add would
            // otherwise throw on the existing keys.
            WindObjMap.Clear();

            // Every cast requires wnd to be an FxUnitExtendedWnd, or InvalidCastException is
            // thrown. The controls stored here must also match the casts in UpdateSingleFXDelay:
            // FxDelayControlLarge for DelayUnitCtrl and DelayFactor for FactorCtl.
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.FeedBackPercentage, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.FxDelayPresetNumber, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.TempoBpm, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.TempoFactor, ((FxUnitExtendedWnd)wnd).FactorCtl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.TempoTime, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.DelayName, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.OuputLevel, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.OuputPan, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);

            // DelayLS and DelayHS are cast to FXLSEQFilter and FXHSEQFilter in UpdateSurface and
            // UpdateSingleFXDelay, so they must be those types.
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterIn, ((FxUnitExtendedWnd)wnd).DelayLS);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterGain, ((FxUnitExtendedWnd)wnd).DelayLS);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterFreq, ((FxUnitExtendedWnd)wnd).DelayLS);

            WindObjMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterIn, ((FxUnitExtendedWnd)wnd).DelayHS);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterGain, ((FxUnitExtendedWnd)wnd).DelayHS);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterFreq, ((FxUnitExtendedWnd)wnd).DelayHS);

            WindObjMap.Add(SingleFXDelaySurfaceSvIds.TapTempoOut, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.GlobalDelayBool, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
        }

        /// <summary>
        /// Writes 1 to TapTempoInSv and notifies its subscribers on every call.
        /// </summary>
        public void TapTempo()
        {
            TapTempoInSv.Data = 1;
            TapTempoInSv.NotifySubscriber();
        }

        /// <summary>
        /// The preset is narrowed to a byte without a range check, so in an unchecked context 300
        /// becomes 44. Only FxDelayPresetNumberSv is written.
        /// </summary>
        public void UpdatePreset(int Preset, string Name)
        {
            FxDelayPresetNumberSv.Data = (byte)Preset;
            FxDelayPresetNumberSv.NotifySubscriber();
        }
        /// <summary>
        /// Its signature matches UpdateSingleFXDelay so that method can be wrapped for
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateSingleFXDelayStatus(UserControl r, int objtype, SingleFXDelaySurfaceSvIds SvID);

        /// <summary>
        /// Runs on the control's dispatcher thread. It reads the state variable already updated by
        /// DecodeMessage and casts r to the control type bound to that ID in MapSVIdsToWndObjMap.
        /// IDs with no case leave the control unchanged.
        /// </summary>
        private void UpdateSingleFXDelay(UserControl r, int objtype, SingleFXDelaySurfaceSvIds SvID)
        {
            switch (SvID)
            {
                // The (float)(int) casts drop any fractional part before display, so 72.6 is shown
                // as 72. OuputLevel, TempoTime and the filter gain and frequency values keep their
                // fractions.
                case SingleFXDelaySurfaceSvIds.FeedBackPercentage:
                    ((FxDelayControlLarge)r).FeedbackSV_Value = (float)(int)FeedBackPercentageSV.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.TempoBpm:
                    ((FxDelayControlLarge)r).TempoSV_Value = (float)(int)TempoBpmSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.DelayName:
                    ((FxDelayControlLarge)r).DelayName_String = DelayNameSV.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.TempoFactor:
                    ((DelayFactor)r).FactorSV_Value = (float)(int)TempoFactorSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.TempoTime:
                    ((FxDelayControlLarge)r).TimeSV_Value = (float)DelayTimeSv.Data;
                    break;

                // Preset number updates are accepted but change nothing on screen.
                case SingleFXDelaySurfaceSvIds.FxDelayPresetNumber:
                    break;

                case SingleFXDelaySurfaceSvIds.OuputLevel:
                    ((FxDelayControlLarge)r).DelayOutSV_Value = (float)DelayOutSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.OuputPan:
                    ((FxDelayControlLarge)r).DelayPan_Value = (float)(int)DelayPanSV.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.LS_FilterIn:
                    ((FXLSEQFilter)r).LF_ByPassSV_Value = (int)LS_InSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.LS_FilterGain:
                    ((FXLSEQFilter)r).LF_GainSV_Value = (float)LS_GainSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.LS_FilterFreq:
                    ((FXLSEQFilter)r).LF_FreqSV_Value = (float)LS_FreqSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.HS_FilterIn:
                    ((FXHSEQFilter)r).HF_ByPassSV_Value = (int)HS_InSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.HS_FilterGain:
                    ((FXHSEQFilter)r).HF_GainSV_Value = (float)HS_GainSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.HS_FilterFreq:
                    ((FXHSEQFilter)r).HF_FreqSV_Value = (float)HS_FreqSv.Data;
                    break;

                case SingleFXDelaySurfaceSvIds.TapTempoOut:
                    ((FxDelayControlLarge)r).TapTempo_Value = (int)TapTempoOutSv.Data;
                    break;

                // Besides showing the flag, a non-zero value copies the current TempoBpmSv value
                // into GlobalBPM, which the GlobalDelay setter resends later.
                case SingleFXDelaySurfaceSvIds.GlobalDelayBool:
                    ((FxDelayControlLarge)r).GlobalDelay_Value = GlobalDelaySv.Data;
                    if (Convert.ToBoolean(GlobalDelaySv.Data))
                    {
                        GlobalBPM = TempoBpmSv.Data;
                    }
                    break;
            }
        }
    

        #endregion
    }
}
