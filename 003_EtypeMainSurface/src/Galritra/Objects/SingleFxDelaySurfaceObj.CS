namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    using Galritra.Messages;

    using MelriRa.GUIControls;
    using MelriRa.Properties;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    using Etype_MainSurface;

    /// <summary>
    /// Handles a single delay unit
    /// </summary>
    public class SingleFxDelaySurfaceObj : SurfaceObject
    {
        #region Fields

        /// <summary>
        /// The single fx delay surface id's
        /// </summary>
        public enum SingleFXDelaySurfaceSvIds : ushort
        {
            /// <summary>
            /// None of 'em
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
        }

        /// <summary>
        /// Variable for the control window
        /// </summary>
        public Window FXDelaySurface_Window;

        /// <summary>
        /// State Variable For the DelayPan
        /// </summary>
        private readonly StateVarsDegree DelayPanSV;

        /// <summary>
        /// State Variable For the OutLevel
        /// </summary>
        private readonly StateVarsGain DelayOutSv;

        /// <summary>
        /// State Variable For the TempoFactor
        /// </summary>
        private readonly StateVarsRatio TempoFactorSv;

        private readonly StateVarsRatio TempoBpmSv;

        private readonly StateVarsPercentage FeedBackPercentageSV;

        private readonly StateVarsTime DelayTimeSv;

        private readonly StateVarsTime DelayTimeChangedSv;

        private readonly StateVarsRatio TempoBpmChangedSv;

        private readonly StateVarsFreq HS_FreqSv;

        private readonly StateVarsGain HS_GainSv;

        private readonly StateVarsSwitch HS_InSv;

        private readonly StateVarsFreq LS_FreqSv;

        private readonly StateVarsGain LS_GainSv;

        private readonly StateVarsSwitch LS_InSv;

        private readonly StateVarsSwitch TapTempoInSv;

        private readonly StateVarsSwitch TapTempoOutSv;

        private readonly StateVarsSwitch FxDelayPresetNumberSv;

        private readonly StateVarsByte GlobalDelaySv;

        private readonly StateVarsString DelayNameSV = new StateVarsString("FX Test", false, false);

        private float GlobalBPM;

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "MyDm", Justification = "This handle refers to the DM object, don't own it don't dispose")] private readonly DeviceManager MyDm;

        private AssignmentSet AssSetFxDelay;

        #endregion // Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleFxDelaySurfaceObj"/> class. 
        /// </summary>
        /// <param name="dm">DeviceManager Required for AssignmentSets</param>
        public SingleFxDelaySurfaceObj(DeviceManager dm)
            : base(dm)
        {
            MyDm = dm;
            SvMap.Add(SingleFXDelaySurfaceSvIds.DelayName, DelayNameSV);

            HS_FreqSv = new StateVarsFreq(20f, false, false); // Default to 20 Hz
            SvMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterFreq, HS_FreqSv);

            HS_GainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterGain, HS_GainSv);

            HS_InSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.HS_FilterIn, HS_InSv);

            LS_FreqSv = new StateVarsFreq(15000f, false, false); // Default to 15kHz
            SvMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterFreq, LS_FreqSv);

            LS_GainSv = new StateVarsGain(DspDriver.Zero_dBs, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterGain, LS_GainSv);

            LS_InSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.LS_FilterIn, LS_InSv);

            DelayTimeSv = new StateVarsTime(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoTime, DelayTimeSv);

            FeedBackPercentageSV = new StateVarsPercentage(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.FeedBackPercentage, FeedBackPercentageSV);

            TempoFactorSv = new StateVarsRatio(8, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoFactor, TempoFactorSv);

            TempoBpmSv = new StateVarsRatio(50, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoBpm, TempoBpmSv);

            DelayOutSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.OuputLevel, DelayOutSv);

            DelayPanSV = new StateVarsDegree(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.OuputPan, DelayPanSV);

            TapTempoInSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TapTempoIn, TapTempoInSv);

            TapTempoOutSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TapTempoOut, TapTempoOutSv);

            FxDelayPresetNumberSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.FxDelayPresetNumber, FxDelayPresetNumberSv);

            DelayTimeChangedSv = new StateVarsTime(0, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoTimeChanged, DelayTimeChangedSv);

            TempoBpmChangedSv = new StateVarsRatio(50, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.TempoBpmChanged, TempoBpmChangedSv);

            GlobalDelaySv = new StateVarsByte(1, false, false);
            SvMap.Add(SingleFXDelaySurfaceSvIds.GlobalDelayBool, GlobalDelaySv);

            foreach (KeyValuePair<SingleFXDelaySurfaceSvIds, StateVars> svList in SvMap)
            {
                svList.Value.Parent = this;
            }
        }

        #endregion // Constructors and Destructors

        #region Delegates

        /// <summary>
        /// Delegate for Function calls when recieving a message message
        /// </summary>
        /// <param name="SvID">
        /// The Mixer column Sv Id.
        /// </param>
        public delegate void CommandHandler(SingleFXDelaySurfaceSvIds SvID);

        /// <summary>
        /// Invokes the GUI update.
        /// </summary>
        /// <param name="r">
        /// The Gui Control to update
        /// </param>
        /// <param name="objtype">
        /// The type of GUI Control 
        /// </param>
        /// <param name="SvID">
        /// The Mixer Column SvID
        /// </param>
        private delegate void UpdateSingleFXDelayStatus(UserControl r, int objtype, SingleFXDelaySurfaceSvIds SvID);

        #endregion // Delegates

        #region Public Properties

        /// <summary>
        /// Gets or sets baseWindow.
        /// </summary>
        public Window baseWindow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GlobalDelay.
        /// </summary>
        public bool GlobalDelay
        {
            get { return Convert.ToBoolean(GlobalDelaySv.Data); } // Delay is Global if GlobalDelaySv is 1
            set
            {
                GlobalDelaySv.Data = Convert.ToByte(value); // true = Global Delay = 1
                GlobalDelaySv.NotifySubscriber();
                if (value)
                {
                    TempoBpmChangedSv.Data = GlobalBPM; // If the box is checked we go back to global tempo
                    TempoBpmChangedSv.NotifySubscriber();
                }
            }
        }

        #endregion // Public Properties

        #region Public Indexers

        /// <summary>
        /// SvFunctionMap.
        /// </summary>
        public Dictionary<SingleFXDelaySurfaceSvIds, CommandHandler> SvFunctionMap = new Dictionary<SingleFXDelaySurfaceSvIds, CommandHandler>();

        /// <summary>
        /// SvMap.
        /// </summary>
        public Dictionary<SingleFXDelaySurfaceSvIds, StateVars> SvMap = new Dictionary<SingleFXDelaySurfaceSvIds, StateVars>();

        /// <summary>
        /// WindObjMap.
        /// </summary>
        public Dictionary<SingleFXDelaySurfaceSvIds, Object> WindObjMap = new Dictionary<SingleFXDelaySurfaceSvIds, object>();

        #endregion // Public Indexers

        #region Properties

        /// <summary>
        /// Contains Saved Hardware Event Message for non used commands
        /// </summary>
        private Dictionary<HardwareEventIds, string> SavedHardwareEventMap = new Dictionary<HardwareEventIds, string>();

        #endregion // Properties

        #region Public Methods

        /// <summary>
        /// Creates the assignment sets for this object
        /// </summary>
        /// <param name="objname">
        /// The objname.
        /// </param>
        /// <returns>
        /// AssignmentSet that will tie the GUI to the DM
        /// </returns>
        public AssignmentSet CreateAssignementSetForFxDelay(string objname)
        {
            AssSetFxDelay = new AssignmentSet("Single FX Delay", MyDm);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.DelayName, (ushort)BaseObject.fxdelaySingleSVIds.DelayName, (ushort)BaseObject.fxdelaySingleSVIds.DelayName, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.HS_FilterFreq, (ushort)BaseObject.fxdelaySingleSVIds.HS_FilterFreq, (ushort)BaseObject.fxdelaySingleSVIds.HS_FilterFreq, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.HS_FilterGain, (ushort)BaseObject.fxdelaySingleSVIds.HS_FilterGain, (ushort)BaseObject.fxdelaySingleSVIds.HS_FilterGain, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.HS_FilterIn, (ushort)BaseObject.fxdelaySingleSVIds.HS_FilterIn, (ushort)BaseObject.fxdelaySingleSVIds.HS_FilterIn, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.LS_FilterFreq, (ushort)BaseObject.fxdelaySingleSVIds.LS_FilterFreq, (ushort)BaseObject.fxdelaySingleSVIds.LS_FilterFreq, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.LS_FilterGain, (ushort)BaseObject.fxdelaySingleSVIds.LS_FilterGain, (ushort)BaseObject.fxdelaySingleSVIds.LS_FilterGain, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.LS_FilterIn, (ushort)BaseObject.fxdelaySingleSVIds.LS_FilterIn, (ushort)BaseObject.fxdelaySingleSVIds.LS_FilterIn, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.FxDelayPresetNumber, (ushort)BaseObject.fxdelaySingleSVIds.FxDelayPresetNumber, (ushort)BaseObject.fxdelaySingleSVIds.FxDelayPresetNumber, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.TempoFactor, (ushort)BaseObject.fxdelaySingleSVIds.TempoBpmChanged, (ushort)BaseObject.fxdelaySingleSVIds.TempoBpm, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.TempoTime, (ushort)BaseObject.fxdelaySingleSVIds.TempoFactor, (ushort)BaseObject.fxdelaySingleSVIds.TempoFactor, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.FeedBackPercentage, (ushort)BaseObject.fxdelaySingleSVIds.TempoTimeChanged, (ushort)BaseObject.fxdelaySingleSVIds.TempoTime, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.OuputPan, (ushort)BaseObject.fxdelaySingleSVIds.FeedBackPercentage, (ushort)BaseObject.fxdelaySingleSVIds.FeedBackPercentage, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.OuputLevel, (ushort)BaseObject.fxdelaySingleSVIds.TapTempoIn, (ushort)BaseObject.fxdelaySingleSVIds.TapTempoIn, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.TempoTimeChanged, (ushort)BaseObject.fxdelaySingleSVIds.TapTempoOut, (ushort)BaseObject.fxdelaySingleSVIds.TapTempoOut, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            AssSetFxDelay.AddAssignment(SingleFxDelayName, objname, (ushort)SingleFXDelaySurfaceSvIds.TempoBpmChanged, (ushort)BaseObject.fxdelaySingleSVIds.GlobalDelayBool, (ushort)BaseObject.fxdelaySingleSVIds.GlobalDelayBool, Message.eConnectionControlCodes.ConnectAndUpdate, Message.eEventMode.Normal);
            return AssSetFxDelay;
        }

        /// <summary>
        /// Called when the BaseObject receives a message. 
        /// <param name="message">
        /// The message.
        /// </param>
        /// <returns>
        /// 0 for Success
        /// </returns>
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.GuiSvStatus)
                {
                    ushort SvIndex = message.SvParamID;

                    StateVars sv;
                    SvMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvIndex, out sv);
                    DecodeMessage(message, sv);

                    CommandHandler ch;
                    SvFunctionMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvIndex, out ch);
                    if (ch != null)
                    {
                        ch((SingleFXDelaySurfaceSvIds)SvIndex);
                    }

                    object Wo;
                    WindObjMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvIndex, out Wo);
                    var r = (UserControl)Wo;
                    int ngp = ObjType;
                    if (r != null)
                    {
                        r.Dispatcher.BeginInvoke(new UpdateSingleFXDelayStatus(UpdateSingleFXDelay), r, ngp, (SingleFXDelaySurfaceSvIds)SvIndex);
                    }
                    else
                    {
                        Logger.Write($"No Windows control attached to this object {Name}");
                    }
                }
                else if (message.MessageType == Message.eMsgType.GuiBump)
                {
                    // A bump message was received
                    StateVars sv;
                    ushort SvIndex = message.SvParamID;
                    SvMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvIndex, out sv);
                    DecodeMessage(message, sv);

                    object Wo;
                    WindObjMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvIndex, out Wo);
                    var r = (UserControl)Wo;
                    int ngp = ObjType;
                    if (r != null)
                    {
                        r.Dispatcher.BeginInvoke(new UpdateSingleFXDelayStatus(UpdateSingleFXDelay), r, ngp, (SingleFXDelaySurfaceSvIds)SvIndex);
                    }
                    else
                    {
                        Logger.Write($"No Windows control attached to this object {Name}");
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write($"Can't find SV in this Single FX Unit {Name}", ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// Gets the state var's pointer
        /// </summary>
        /// <param name="SvNumber">
        /// The state var id.
        /// </param>
        /// <returns>
        /// StateVar's pointer
        /// </returns>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((SingleFXDelaySurfaceSvIds)SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// Call this routine to connect to the audio routing so it will update the GUIs
        /// </summary>
        public void ConnectToAudio()
        {
            if (AssSetFxDelay != null)
            {
                UpdateSurface();
                AssSetFxDelay.ActivateSet();
            }
        }

        /// <summary>
        /// This routine will dis-connect the surface from receiving data from the audio
        /// This is so we can connect surface objects to one another and keep the same updates
        /// </summary>
        public void disconnectToAudio()
        {
            if (AssSetFxDelay != null)
            {
                AssSetFxDelay.DeActivateSet();
            }
        }

        /// <summary>
        /// Changes the fxnum for the assignment sets and get the AudioName from the object
        /// </summary>
        /// <param name="fxnum">
        /// The fxnum.
        /// </param>
        public void RenameAssignMents(string fxnum)
        {
            string FxFilter = FxDelayName + fxnum;
            string audioname = AssSetFxDelay.getFistAudioName();
            AssSetFxDelay.RenameAudioChannel(audioname, FxFilter);
        }

        /// <summary>
        /// This routine will update the necessary controls that comprise the combo control
        /// Since these objects are in a combo control, they must know about each other
        /// and must receive the messages to keep these controls updated on the surface
        /// </summary>
        private void UpdateSurface()
        {
            // Update the filter controls so the combo controls will work
            // LOW
            object Wo;
            WindObjMap.TryGetValue(SingleFXDelaySurfaceSvIds.LS_FilterIn, out Wo);
            FXLSEQFilter f1 = (FXLSEQFilter)(UserControl)Wo;
            f1.LF_SurfaceObjectSV_Value = this;

            // HIGH
            WindObjMap.TryGetValue(SingleFXDelaySurfaceSvIds.HS_FilterIn, out Wo);
            FXHSEQFilter f2 = (FXHSEQFilter)(UserControl)Wo;
            f2.HF_SurfaceObjectSV_Value = this;
        }

        /// <summary>
        /// general hardware event for this object
        /// </summary>
        /// <param name="DataBlock">
        /// The data block being sent - the contents represent gui locations
        /// </param>
        /// <param name="HardwareEvent">
        /// The hardware event id.
        /// </param>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            // These hardware events will not have an associated GUI to be updated
            if (((ushort)HardwareEvent >= (ushort)HardwareEventIds.QuickHpfComboFilterButtonR1C1) && ((ushort)HardwareEvent <= (ushort)HardwareEventIds.QuickHpfComboFilterButtonR1C16)) return;
            if (((ushort)HardwareEvent >= (ushort)HardwareEventIds.QuickBothComboFilterButtonR1C1) && ((ushort)HardwareEvent <= (ushort)HardwareEventIds.QuickBothComboFilterButtonR1C16)) return;
            if (((ushort)HardwareEvent >= (ushort)HardwareEventIds.MixerEffectsFxButtonR9C1) && ((ushort)HardwareEvent <= (ushort)HardwareEventIds.MixerEffectsFxButtonR9C12)) return;
            if (((ushort)HardwareEvent >= (ushort)HardwareEventIds.MixerEffectsFx2ButtonR9C1) && ((ushort)HardwareEvent <= (ushort)HardwareEventIds.MixerEffectsFx2ButtonR9C12)) return;

            if (HardwareEvent == HardwareEventIds.DualFxDelayHighPassFilterEnable)
            {
                HS_InSv.Data = DataBlock[0];
                HS_InSv.NotifySubscriber();
            }
            else if (HardwareEvent == HardwareEventIds.LowPassFilterOn)
            {
                LS_InSv.Data = DataBlock[0];
                LS_InSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Set up a pointer to the window object that has the StateVarId as the key
        /// </summary>
        /// <param name="wnd">
        /// The wnd.
        /// </param>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            FXDelaySurface_Window = wnd;

            WindObjMap.Clear();
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.FeedBackPercentage, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.FxDelayPresetNumber, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.TempoBpm, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.TempoFactor, ((FxUnitExtendedWnd)wnd).FactorCtl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.TempoTime, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.DelayName, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.OuputLevel, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
            WindObjMap.Add(SingleFXDelaySurfaceSvIds.OuputPan, ((FxUnitExtendedWnd)wnd).DelayUnitCtrl);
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
        /// Sends Tap tempo message to engine
        /// </summary>
        public void TapTempo()
        {
            TapTempoInSv.Data = 1;
            TapTempoInSv.NotifySubscriber();
        }

        /// <summary>
        /// Call when User Selects a Preset
        /// </summary>
        /// <param name="Preset">
        /// The preset.
        /// </param>
        /// <param name="Name">
        /// The name.
        /// </param>
        public void UpdatePreset(int Preset, string Name)
        {
            FxDelayPresetNumberSv.Data = (byte)Preset;
            FxDelayPresetNumberSv.NotifySubscriber();
        }

        /// <summary>
        /// Updates the gui Single FX Delay based on message
        /// </summary>
        /// <param name="r">
        /// Gui Control
        /// </param>
        /// <param name="objtype">
        /// Type of Gui control
        /// </param>
        /// <param name="SvID">
        /// Mixer Column ID
        /// </param>
        private void UpdateSingleFXDelay(UserControl r, int objtype, SingleFXDelaySurfaceSvIds SvID)
        {
            switch (SvID)
            {
                case SingleFXDelaySurfaceSvIds.FeedBackPercentage:
                    ((FxDelayControlLarge)r).FeedbackSV_Value = (int)FeedBackPercentageSV.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.TempoBpm:
                    ((FxDelayControlLarge)r).TempoSV_Value = (int)TempoBpmSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.DelayName:
                    ((FxDelayControlLarge)r).DelayName_String = DelayNameSV.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.TempoFactor:
                    ((DelayFactor)r).FactorSV_Value = (int)TempoFactorSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.TempoTime:
                    ((FxDelayControlLarge)r).TimeSV_Value = (float)DelayTimeSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.OuputLevel:
                    ((FxDelayControlLarge)r).DelayOutSV_Value = (float)DelayOutSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.OuputPan:
                    ((FxDelayControlLarge)r).DelayPan_Value = (int)DelayPanSV.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.LS_FilterIn:
                    ((FXLSEQFilter)r).LF_ByPassSV_Value = LS_InSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.LS_FilterGain:
                    ((FXLSEQFilter)r).LF_GainSV_Value = (float)LS_GainSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.LS_FilterFreq:
                    ((FXLSEQFilter)r).LF_FreqSV_Value = (float)LS_FreqSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.HS_FilterIn:
                    ((FXHSEQFilter)r).HF_ByPassSV_Value = HS_InSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.HS_FilterGain:
                    ((FXHSEQFilter)r).HF_GainSV_Value = (float)HS_GainSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.HS_FilterFreq:
                    ((FXHSEQFilter)r).HF_FreqSV_Value = (float)HS_FreqSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.TapTempoOut:
                    ((FxDelayControlLarge)r).TapTempo_Value = TapTempoOutSv.Data;
                    break;
                case SingleFXDelaySurfaceSvIds.GlobalDelayBool:
                    ((FxDelayControlLarge)r).GlobalDelay_Value = GlobalDelaySv.Data;
                    if (Convert.ToBoolean(GlobalDelaySv.Data))
                    {
                        GlobalBPM = TempoBpmSv.Data;
                    }

                    break;
                case SingleFXDelaySurfaceSvIds.FxDelayPresetNumber:
                case SingleFXDelaySurfaceSvIds.TempoTimeChanged:
                case SingleFXDelaySurfaceSvIds.TempoBpmChanged:
                case SingleFXDelaySurfaceSvIds.TapTempoIn:
                default:
                    break;
            }
        }

        #endregion // Methods
    }
}
