/*
 * Holds the state variables of one FX unit screen, shows their values in a WPF window, drives the
 * surface encoder controllers and switches the unit's audio assignments on and off. The
 * constructor fills SvMap with one state variable per id. CreateAssignementSetForFxUnit builds the
 * assignment set and MapSVIdsToWndObjMap binds ids to window controls; both must run before
 * ShowFxWindow or UpdateFxWindow, which use the set and window without null checks.
 * EntryPointMessage decodes incoming messages into the matching state variable, runs any
 * registered handler, and queues UpdateSingleFxUnit on the control's dispatcher to copy the value
 * into the control. ShowFxWindow moves the window on or off screen, renames and activates or
 * deactivates this unit's assignments and those of its delay, reverb and modulation objects, and
 * sets the four encoder controllers.
 */
using System.Collections.Generic;
using System.Windows;
using Galritra.Messages;
using MelriRa.GUIControls;
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Etype_MainSurface;
using MelriRa.Properties;
using System.Xml;
using System.Xml.Serialization;
using Formatting = System.Xml.Formatting;

namespace Galritra.Objects
{
    /// <summary>This object handles all the State Variables(SV's) connected to a Single FX unit surface.
    /// It delivers values to the visual windows needed for complete setup of a single FX unit and routes all events within the system,
    /// and supply settings and events to surface hardware.
    /// </summary>
    public class SingleFxUnitSurfaceObj : SurfaceObject
    {
        public Window FxUnitSurface_Window;
        /// <summary>
        /// Device manager passed to the constructor; it is cast to MainSurfaceDm for encoder
        /// controllers and screen positions and to SurfaceDevice for the assignment set, so any
        /// other DeviceManager makes the constructor throw InvalidCastException.
        /// </summary>
        private readonly DeviceManager MyDm;
        //common
        public string FxUnitNameObject;
        /// <summary>
        /// Text of the source feeding this unit; the NewNumber setter rewrites it from the bus or
        /// input-channel name tables.
        /// </summary>
        private readonly StateVarsString FxSourceNameSv;
        //unit name
        private readonly StateVarsString UnitNameSv;
        //setup tab
        private readonly StateVarsSwitch FxUnitConfigurationSv;

        //outputs tab
        private readonly StateVarsGain DryLeftOutputMixSv;
        /// <summary>
        /// The output-mix gains here and the main-input gains below have no window control, no
        /// assignment and no UpdateSingleFxUnit case in this class; only SvMap holds them.
        /// </summary>
        private readonly StateVarsGain DryRightOutputMixSv;

        private readonly StateVarsGain DelayLeftOutputMixSv;
        private readonly StateVarsGain DelayRightOutputMixSv;

        private readonly StateVarsGain ReverbLeftOutputMixSv;
        private readonly StateVarsGain ReverbRightOutputMixSv;

        private readonly StateVarsGain ModulationLeftOutputMixSv;
        private readonly StateVarsGain ModulationRightOutputMixSv;

        private readonly StateVarsGain MainInputLeftDelaySv;
        private readonly StateVarsGain MainInputRightDelaySv;
        private readonly StateVarsGain MainInputLeftReverbSv;
        private readonly StateVarsGain MainInputRightReverbSv;
        private readonly StateVarsGain MainInputLeftModulationSv;
        private readonly StateVarsGain MainInputRightModulationSv;

        /// <summary>
        /// Pan and wet/dry are degree values; UpdateSingleFxUnit shows them on the bottom encoder
        /// control.
        /// </summary>
        private readonly StateVarsDegree FxOutputPanSv;
        private readonly StateVarsDegree FxWetDrySv;
        private readonly StateVarsGain FxOutputLevelSv;
        private readonly StateVarsSwitch FxOutputMuteSv;
        private readonly StateVarsSwitch FxOutputSoloSv;

        private readonly StateVarsGain FxReverbMixLevelSv;
        private readonly StateVarsGain FxDelayMixLevelSv;
        private readonly StateVarsGain FxModulationMixLevelSv;

        /// <summary>
        /// These "changed" variables are created and registered like the others, but no window
        /// control is mapped to them and their UpdateSingleFxUnit cases do nothing, so a message
        /// only updates the stored value.
        /// </summary>
        private readonly StateVarsDegree FxWetDryChangedSv;
        private readonly StateVarsDegree FxOutputPanChangedSv;
        private readonly StateVarsGain FxOutputLevelChangedSv;
        private readonly StateVarsSwitch FxOutputMuteChangedSv;
        private readonly StateVarsGain FxReverbMixLevelChangedSv;
        private readonly StateVarsGain FxDelayMixLevelChangedSv;
        private readonly StateVarsGain FxModulationMixLevelChangedSv;

        public readonly StateVarsSwitch Feed1_EnabledSv;
        private readonly StateVarsString Feed1_StringSv;
        private readonly StateVarsGain Feed1_GainSv;

        public readonly StateVarsSwitch Feed2_EnabledSv;
        private readonly StateVarsString Feed2_StringSv;
        private readonly StateVarsGain Feed2_GainSv;

        //feedback loop
        private readonly StateVarsSwitch FxReverbMuteSv;
        private readonly StateVarsSwitch FxDelayMuteSv;
        private readonly StateVarsSwitch FxModulationMuteSv;

        /// <summary>
        /// Assignment set made by CreateAssignementSetForFxUnit and null until then; ConnectToAudio
        /// and disconnectToAudio skip it while it is null, but ShowFxWindow and UpdateFxWindow use
        /// it without a check.
        /// </summary>
        private AssignmentSet AssSetFxUnit;
        /// <summary>
        /// Backing field of NewFxNumber. The number is zero-based, and each name or encoder call
        /// adds one to it.
        /// </summary>
        private ushort _NewFxNumber;
        /// <summary>
        /// Backing field of NewNumber, the bus or channel index whose name is shown as the FX
        /// source.
        /// </summary>
        private ushort _NewNumber;



        /// <summary>
        /// Puts the lower encoder controller in FxMain mode for unit NewFxNumber + 1 with an empty
        /// name; UpdateSingleFxUnit calls it only when the Feed 1 enable value differs from the
        /// last one seen.
        /// </summary>
        private void SetFeed1(int enable)
        {
            ((Etype_MainSurface.MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null, NewFxNumber + 1, false, "");

        }

        /// <summary>
        /// Same lower-encoder reset as SetFeed1, triggered by a change of the Feed 2 enable value.
        /// </summary>
        private void SetFeed2(int enable)
        {
            ((Etype_MainSurface.MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null, NewFxNumber + 1, false, "");
        }

        /// <summary>
        /// Sets the right encoder controller to FxMain mode with the name FxNames[FxNum]. FxNum
        /// must be 0, 1 or 2 (modulation, delay, reverb); any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void AddFxHardware(int FxNum)
        {
            string hs = SingleFxUnitSurfaceObj.FxNames[FxNum];
            ((Etype_MainSurface.MainSurfaceDm)MyDm).RightEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null, NewFxNumber + 1, false, hs);
        }

        /// <summary>
        /// Copied from the device manager at construction and not refreshed afterwards.
        /// </summary>
        public bool IsThistheLefthandSurface
        {
            get;
            set;
        }
        /// <summary>
        /// The shown position comes from the device manager's current screen; it is read at
        /// construction and read again in MapSVIdsToWndObjMap.
        /// </summary>
        private double ShownTopPosition
        {
            get;
            set;
        }

        private double ShownleftPosition
        {
            get;
            set;
        }

        /// <summary>
        /// The hidden position keeps the left edge but lies 2000 units below the screen top, so
        /// hiding moves the window rather than closing it; it is fixed at construction.
        /// </summary>
        private double HiddenTopPosition
        {
            get;
            set;
        }

        private double HiddenleftPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Set by ShowFxWindow: true after showing, false after hiding.
        /// </summary>
        public bool IsShown
        {
            get;
            set;
        }
        /// <summary>
        /// The delay, reverb and modulation sub-objects must be set before ShowFxWindow or
        /// UpdateFxWindow, which rename, connect and disconnect them together with this unit's own
        /// set.
        /// </summary>
        public SingleFxDelaySurfaceObj FxDelaySurfaceObj
        {
            get;
            set;
        }

        public SingleFxReverbSurfaceObj FxReverbSurfaceObj
        {
            get;
            set;
        }

        public SingleFxModulationSurfaceObj FXModulation
        {
            get;
            set;
        }

         /// <summary>
         /// The window given to MapSVIdsToWndObjMap; other members cast it to FxUnitExtendedWnd, so
         /// NewFxNumber, UpdateFxWindow and ShowFxWindow throw NullReferenceException while it is
         /// still null.
         /// </summary>
         public Window baseWindow
         {
             get;
             set;
         }

         /// <summary>
         /// Chooses the name table that the NewNumber setter reads: true for input channels, false
         /// for output buses. Set it before NewNumber, because the setter reads it at once.
         /// </summary>
         public bool NewIsChannel
         {
             get; 
             set;
         }

         /// <summary>
         /// Setting the number also recomputes FxSourceNameSv. For a bus, GlobalBusOffset + value
         /// is truncated to ushort and passed through the output-output mapping; if the offset were
         /// 16, a value of 3 would ask the mapping for 19. For a channel, the value goes straight
         /// through the input-output mapping. The mapped index selects a displayed-name entry, so a
         /// mapping outside the table throws.
         /// </summary>
         public ushort NewNumber
         {
             get { return _NewNumber; }
             set
             {
                 _NewNumber = value;
                 // The mappings come from Parent, not MyDm, so Parent must also be a
                 // MainSurfaceDm.
                 OutputOutputMappingObj oomap = ((Etype_MainSurface.MainSurfaceDm)Parent).O_O_MappingObj;
                 InputOutputMappingObj ioMapObj = ((Etype_MainSurface.MainSurfaceDm)Parent).I_O_MappingObj;
                 object fxSrcObj;
                 // When the window is not mapped yet, TryGetValue leaves fxSrcObj null, so the
                 // display step below is skipped and only the state variable changes.
                 WindObjMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxSourceName, out fxSrcObj);
                 UserControl FxSrcCtrl = (UserControl)fxSrcObj;
                 if (!NewIsChannel)
                 {
                     FxSourceNameSv.Data = BaseObject.DisplayedOutputBusNames[oomap.getMappedOutputChannel((ushort)(BaseObject.GlobalBusOffset + value))];
                 }
                 else
                 {
                     FxSourceNameSv.Data = BaseObject.DisplayedInputChannelMainNames[ioMapObj.getMappedInputChannel(value)];
                 }
                 if (FxSrcCtrl != null)
                 {
                     // BeginInvoke queues the update and returns at once; UpdateSingleFxUnit reads
                     // FxSourceNameSv when it runs, not the value at queue time.
                     FxSrcCtrl.Dispatcher.BeginInvoke(new SingleFxUnitSurfaceObj.UpdateSingleFxUnitStatus(this.UpdateSingleFxUnit), new object[]
                     {
                         FxSrcCtrl,
                         this.ObjType,
                         SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxSourceName
                     });
                 }

             }
         }

         /// <summary>
         /// Setting the number also writes it, zero-based, to the window's FxUnitCtrl.FxUnitNumber,
         /// so baseWindow must already be mapped.
         /// </summary>
         public ushort NewFxNumber
         {
             get { return _NewFxNumber; }
             set { _NewFxNumber = value; ((FxUnitExtendedWnd)baseWindow).FxUnitCtrl.FxUnitNumber = (int)_NewFxNumber; }
         }

         /// <summary>
         /// These values are the SvParamID numbers carried by messages and the keys of SvMap,
         /// SvFunctionMap and WindObjMap. EntryPointMessage casts any incoming ushort to this enum,
         /// so an id with no member finds nothing in the maps.
         /// </summary>
         public enum SingleFxUnitSurfaceSvIds : ushort
         {
             Dummy = 0,
             //common
             UnitName = 1,
             FxUnitConfiguration = 2,

             //outputs tab
             DryLeftOutputMix = 3,
             DryRightOutputMix = 4,
             DelayLeftOutputMix = 5,
             DelayRightOutputMix = 6,
             ReverbLeftOutputMix = 7,
             ReverbRightOutputMix = 8,
             ModulationLeftOutputMix = 9,
             ModulationRightOutputMix = 10,

             MainInputLeftDelay = 11,
             MainInputRightDelay = 12,
             MainInputLeftReverb = 13,
             MainInputRightReverb = 14,
             MainInputLeftModulation = 15,
             MainInputRightModulation = 16,

             FxOutputPan = 17,
             FxWetDry = 18,
             FxOutputLevel = 19,
             FxOutputMute = 20,
             FxOutputSolo = 21,

             FxReverbMixLevel = 22,
             FxDelayMixLevel = 23,
             FxModulationMixLevel = 24,

             FxWetDryChanged = 25,
             FxOutputPanChanged = 26,
             FxOutputLevelChanged = 27,
             FxOutputMuteChanged = 28,

             FxReverbMixLevelChanged = 29,
             FxDelayMixLevelChanged = 30,
             FxModulationMixLevelChanged = 31,

             FxSourceName = 32,

             //Feedback tab
             Feed1Enable = 33,
             Feed1String = 34,
             Feed1Gain = 35,

             Feed2Enable = 36,
             Feed2String = 37,
             Feed2Gain = 38,

             ModMute = 39,
             RevMute = 40,
             DelMute = 41

         }

        

        /// <summary>
        /// Signature of the handlers in SvFunctionMap; each is called with the id of the state
        /// variable just decoded.
        /// </summary>
        public delegate void CommandHandler(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds SvID);

        /// <summary>
        /// Handlers that EntryPointMessage runs after decoding a state-variable message; an id with
        /// no entry gets no handler call.
        /// </summary>
        public Dictionary<SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds, SingleFxUnitSurfaceObj.CommandHandler> SvFunctionMap = new Dictionary<SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds, SingleFxUnitSurfaceObj.CommandHandler>();
        /// <summary>
        /// Filled once in the constructor with one state variable per id; Add throws on a duplicate
        /// id, so each id is registered exactly once.
        /// </summary>
        public Dictionary<SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds, StateVars> SvMap = new Dictionary<SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds, StateVars>();
        /// <summary>
        /// Maps each displayed id to its WPF control. MapSVIdsToWndObjMap rebuilds it from scratch,
        /// and ids without an entry are never shown.
        /// </summary>
        public Dictionary<SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds, object> WindObjMap = new Dictionary<SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds, object>();
        private Dictionary<BaseObject.HardwareEventIds, string> SavedHardwareEventMap = new Dictionary<BaseObject.HardwareEventIds, string>();
        private Dictionary<BaseObject.HardwareEventIds, string> FXSavedHardwareEventMap = new Dictionary<BaseObject.HardwareEventIds, string>();
        private readonly StateVarsString UnitNameSV = new StateVarsString("FX Test Name");
        /// <summary>
        /// Last Feed 1 enable value that triggered SetFeed1. It starts at 0, so a first value of 0
        /// triggers nothing.
        /// </summary>
        int Feed1_EnabledSave = 0;
        int Feed2_EnabledSave = 0;

        /// <summary>
        /// Indexed by the FX tab index and by AddFxHardware's argument: 0 is modulation, 1 delay, 2
        /// reverb.
        /// </summary>
        public static string[] FxNames = { "SingleFxModulation", "SingleFxDelay", "SingleFxReverb" };
        //Visual Window commands

        private delegate void UpdateSingleFxUnitStatus(UserControl r, int objtype, SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds SvID);

        /// <summary>
        /// Creates each mapped state variable with its default value: gains at DspDriver.Min_dBs,
        /// switches at 0, strings with fixed text. It registers each variable in SvMap under its id
        /// and then sets this object as its Parent.
        /// </summary>
        public SingleFxUnitSurfaceObj(DeviceManager dm)
            : base(dm)
        {
            this.MyDm = dm;
            this.IsShown = false;
            this.IsThistheLefthandSurface = ((Etype_MainSurface.MainSurfaceDm)MyDm).IsThistheLefthandSurface;
            this.ShownTopPosition = ((Etype_MainSurface.MainSurfaceDm)MyDm).TopOfCurrentScreen;
            this.ShownleftPosition = ((Etype_MainSurface.MainSurfaceDm)MyDm).LeftOfCurrentScreen;
            this.HiddenTopPosition = ((Etype_MainSurface.MainSurfaceDm)MyDm).TopOfCurrentScreen + 2000;
            this.HiddenleftPosition = ((Etype_MainSurface.MainSurfaceDm)MyDm).LeftOfCurrentScreen;
            UnitNameSv = new StateVarsString("Test");
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.UnitName, UnitNameSv);
            FxSourceNameSv = new StateVarsString("FX SOURCE");
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxSourceName, FxSourceNameSv);


            FxUnitConfigurationSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxUnitConfiguration, FxUnitConfigurationSv);

            DryLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DryLeftOutputMix, DryLeftOutputMixSv);
            DryRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DryRightOutputMix, DryRightOutputMixSv);
            DelayLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelayLeftOutputMix, DelayLeftOutputMixSv);
            DelayRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelayRightOutputMix, DelayRightOutputMixSv);
            ReverbLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ReverbLeftOutputMix, ReverbLeftOutputMixSv);
            ReverbRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ReverbRightOutputMix, ReverbRightOutputMixSv);
            ModulationLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModulationLeftOutputMix, ModulationLeftOutputMixSv);
            ModulationRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModulationRightOutputMix, ModulationRightOutputMixSv);

            MainInputLeftDelaySv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.MainInputLeftDelay, MainInputLeftDelaySv);
            MainInputRightDelaySv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.MainInputRightDelay, MainInputRightDelaySv);
            MainInputLeftReverbSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.MainInputLeftReverb, MainInputLeftReverbSv);
            MainInputRightReverbSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.MainInputRightReverb, MainInputRightReverbSv);
            MainInputLeftModulationSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.MainInputLeftModulation, MainInputLeftModulationSv);
            MainInputRightModulationSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.MainInputRightModulation, MainInputRightModulationSv);

            FxOutputPanSv = new StateVarsDegree(0.0f);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputPan, FxOutputPanSv);
            FxWetDrySv = new StateVarsDegree(0.0f);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDry, FxWetDrySv);
            FxOutputLevelSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevel, FxOutputLevelSv);
            FxOutputMuteSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputMute, FxOutputMuteSv);
            FxOutputSoloSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputSolo, FxOutputSoloSv);

            FxReverbMixLevelSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevel, FxReverbMixLevelSv);
            FxDelayMixLevelSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevel, FxDelayMixLevelSv);
            FxModulationMixLevelSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevel, FxModulationMixLevelSv);

            FxOutputMuteChangedSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputMuteChanged, FxOutputMuteChangedSv);

            // The wet/dry "changed" variable starts at 45 degrees, while the other degree
            // variables start at 0.
            FxWetDryChangedSv = new StateVarsDegree(45);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDryChanged, FxWetDryChangedSv);
            FxOutputPanChangedSv = new StateVarsDegree(0.0f);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputPanChanged, FxOutputPanChangedSv);
            FxOutputLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevelChanged, FxOutputLevelChangedSv);
            FxReverbMixLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevelChanged, FxReverbMixLevelChangedSv);
            FxDelayMixLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevelChanged, FxDelayMixLevelChangedSv);
            FxModulationMixLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevelChanged, FxModulationMixLevelChangedSv);

            Feed1_EnabledSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Enable, Feed1_EnabledSv);
            Feed1_StringSv = new StateVarsString("");
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1String, Feed1_StringSv);
            Feed1_GainSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Gain, Feed1_GainSv);

            Feed2_EnabledSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Enable, Feed2_EnabledSv);
            Feed2_StringSv = new StateVarsString("");
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2String, Feed2_StringSv);
            Feed2_GainSv = new StateVarsGain(DspDriver.Min_dBs);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Gain, Feed2_GainSv);

            FxDelayMuteSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelMute, FxDelayMuteSv);

            FxModulationMuteSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModMute, FxModulationMuteSv);

            FxReverbMuteSv = new StateVarsSwitch(0);
            SvMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.RevMute, FxReverbMuteSv);

            // The loop runs after the last Add so every registered variable gets this object as
            // Parent; a variable added after the loop would have none.
            foreach (KeyValuePair<SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds, StateVars> kvp in SvMap)
            {
                StateVars someSv = kvp.Value;
                someSv.Parent = this;
            }
        }

        /// <summary>
        /// Creates a new assignment set named "Single FX Unit" on the device manager and adds one
        /// indirect connection per listed id under the audio name objname. It stores the set in
        /// AssSetFxUnit and returns it. The two numbers after each id are passed to AddAssignment
        /// as given. Ids that are not listed, such as FxOutputPan, FxWetDry and the ModMute,
        /// RevMute and DelMute switches, get no connection from this set. A second call replaces
        /// the stored reference and leaves the earlier set as it was.
        /// </summary>
        public AssignmentSet CreateAssignementSetForFxUnit(string objname)
        {
            AssSetFxUnit = new AssignmentSet("Single FX Unit", (SurfaceDevice)this.MyDm);

            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.UnitName), 1, 1, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxUnitConfiguration), 2, 2, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);

            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDryChanged), 28, 20, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevel), 25, 18, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevel), 26, 17, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevel), 27, 19, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevelChanged), 29, 22, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputMuteChanged), 30, 23, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevelChanged), 31, 24, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);

            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Enable), 33, 33, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Gain), 35, 35, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1String), 34, 34, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);

            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Enable), 36, 36, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Gain), 38, 38, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2String), 37, 37, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);

            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevelChanged), 41, 41, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxSourceName), 39, 39, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            AssSetFxUnit.AddAssignment(SingleFxUnitName, objname, (ushort)(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevelChanged), 40, 40, Message.eConnectionControlCodes.EstablishIndirectConnection, Message.eEventMode.NotUsed);
            return AssSetFxUnit;
        }

        /// <summary>
        /// Stores wnd as baseWindow and binds each displayed id to the control that shows it; wnd
        /// must be an FxUnitExtendedWnd or the first cast throws. The shown position is re-read
        /// synchronously on this object's dispatcher, so later ShowFxWindow calls use the screen
        /// that was current at mapping time.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            baseWindow = wnd;
            Dispatcher.Invoke(new Action(() =>
            {
                ShownTopPosition = ((Etype_MainSurface.MainSurfaceDm)MyDm).TopOfCurrentScreen;
                ShownleftPosition = ((Etype_MainSurface.MainSurfaceDm)MyDm).LeftOfCurrentScreen;
            }));
            // Clearing first lets the method run again for a new window without Add throwing on
            // existing keys.
            WindObjMap.Clear();

            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.UnitName,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxUnitConfiguration,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).ConfigCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxSourceName,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);

            // Six ids share the bottom encoder control; UpdateSingleFxUnit picks which of its
            // properties to set from the id.
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevel,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevel,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevel,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevel,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDry,
                            ((Etype_MainSurface.FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputPan,
                            ((Etype_MainSurface.FxUnitExtendedWnd)wnd).BottomUnitCtrl);

            //feed back loop

            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Enable,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Gain,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1String,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);

            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Enable,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Gain,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2String,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);

            // The feed and mute ids all go to the large unit control, which UpdateSingleFxUnit
            // casts to FxUnitControlLarge.
            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.RevMute,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelMute,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(Galritra.Objects.SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModMute,
                           ((Etype_MainSurface.FxUnitExtendedWnd)wnd).FxUnitCtrl);
        }

        /// <summary>
        /// Activates the stored assignment set and does nothing before
        /// CreateAssignementSetForFxUnit has run; unlike ShowFxWindow, it leaves the sub-objects
        /// and encoders alone.
        /// </summary>
        public void ConnectToAudio()
        {
            if (AssSetFxUnit != null)
            {
                AssSetFxUnit.ActivateSet();
            }
        }

        /// <summary>
        /// Counterpart of ConnectToAudio: deactivates the set if one exists.
        /// </summary>
        public void disconnectToAudio()
        {
            if (AssSetFxUnit != null)
            {
                AssSetFxUnit.DeActivateSet();
            }

        }


        /// <summary>
        /// State-variable and diagnostic messages are decoded into the state variable named by
        /// SvParamID, and the control mapped to that id, if any, gets an asynchronous update. Only
        /// state-variable messages also run a handler from SvFunctionMap. Other message types go to
        /// the base class. Any exception is logged with the object name and swallowed, and the
        /// method returns 0 on every path.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.StateVariable)
                {
                    ushort SvId = message.SvParamID;
                    StateVars aSv;
                    // For an id with no state variable, TryGetValue leaves aSv null, and that null
                    // is passed to DecodeMessage as it is.
                    this.SvMap.TryGetValue((SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId, out aSv);
                    // Decoding comes first so the handler and the queued display update both see
                    // the new value.
                    this.DecodeMessage(message, aSv);
                    SingleFxUnitSurfaceObj.CommandHandler aHandler;
                    this.SvFunctionMap.TryGetValue((SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId, out aHandler);
                    if (aHandler != null)
                    {
                        aHandler((SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId);
                    }
                    object uciObject;
                    this.WindObjMap.TryGetValue((SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId, out uciObject);
                    UserControl aFxUnitCtrl = (UserControl)uciObject;
                    int ObjType = this.ObjType;
                    if (aFxUnitCtrl != null)
                    {
                        // The queued update reads the state variable when the dispatcher runs it,
                        // so two messages in quick succession may both display the second value.
                        aFxUnitCtrl.Dispatcher.BeginInvoke(new SingleFxUnitSurfaceObj.UpdateSingleFxUnitStatus(this.UpdateSingleFxUnit), new object[]
		                {
			                aFxUnitCtrl,
			                ObjType,
			                (SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId
		                });
                    }
                }
                else if (message.MessageType == Message.eMsgType.DiagnosticMessage)
                {
                    ushort SvId = message.SvParamID;
                    StateVars aSv;
                    this.SvMap.TryGetValue((SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId, out aSv);
                    this.DecodeMessage(message, aSv);
                    object obj;
                    this.WindObjMap.TryGetValue((SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId, out obj);
                    UserControl aFxUnitCtrl = (UserControl)obj;
                    int ObjType = this.ObjType;
                    if (aFxUnitCtrl != null)
                    {
                        aFxUnitCtrl.Dispatcher.BeginInvoke(new SingleFxUnitSurfaceObj.UpdateSingleFxUnitStatus(this.UpdateSingleFxUnit), new object[]
		                {
			                aFxUnitCtrl,
			                ObjType,
			                (SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvId
		                });
                    }
                }
                else
                {
                    // Message types other than state variable and diagnostic are handed to
                    // SurfaceObject.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception msg)
            {
                // Failures from decoding, a handler or the UserControl cast all end here, and the
                // caller receives the same 0 as on success.
                Logger.Write(string.Format("Can't find SV in this Single FX Unit {0}", this.Name), ClassSettings.Default.ProcessName);
                Logger.Write(msg.ToString(), ClassSettings.Default.ProcessName);
            }
            return 0;
        }
        /// <summary>
        /// Returns the state variable for SvNumber, or null after logging when the id is not in
        /// SvMap.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars aSv;
            this.SvMap.TryGetValue((SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds)SvNumber, out aSv);
            if (aSv == null)
            {
                Logger.Write(string.Format("Can't find SV ", new object[0]), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return aSv;
        }

        /// <summary>
        /// Hardware events reach this object but change nothing here.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
        }

        /// <summary>
        /// Runs on the control's dispatcher thread and copies one state variable into the control
        /// r. It casts r to the type WindObjMap holds for that id: FxConfigWindow for the
        /// configuration, FxBottomEncoderControl for levels, wet/dry and pan, and
        /// FxUnitControlLarge for name, source, feeds and mutes. An id with no case updates
        /// nothing.
        /// </summary>
        private void UpdateSingleFxUnit(UserControl r, int objtype, SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds SvID)
        {

            switch (SvID)
            {
                // The configuration goes to two places: the unit control in baseWindow and the
                // configuration window passed as r.
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxUnitConfiguration:
                    ((FxUnitExtendedWnd)baseWindow).FxUnitCtrl.FxUnit_Configuration = FxUnitConfigurationSv.Data;
                    ((FxConfigWindow)r).FxUnit_Configuration_Value_Update = FxUnitConfigurationSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.UnitName:
                    ((FxUnitControlLarge)r).FxUnit_Name = UnitNameSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevel:
                    ((FxBottomEncoderControl)r).LevelSV_Value = (float)(int)FxOutputLevelSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevel:
                    ((FxBottomEncoderControl)r).DelaySV_Value = (float)(int)FxDelayMixLevelSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevel:
                    ((FxBottomEncoderControl)r).ModSV_Value = (float)(int)FxModulationMixLevelSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevel:
                    ((FxBottomEncoderControl)r).ReverbSV_Value = (float)(int)FxReverbMixLevelSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDry:
                    ((FxBottomEncoderControl)r).WetDryPosition_Value = (float)(int)FxWetDrySv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputPan:
                    ((FxBottomEncoderControl)r).FXPanPosition_Value = (float)(int)FxOutputPanSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxSourceName:
                    ((FxUnitControlLarge)r).FxSourceName_String = FxSourceNameSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Enable:
                    {
                        ((FxUnitControlLarge)r).Feed1_Enable = (Visibility)Feed1_EnabledSv.Data;
                        int val = Feed1_EnabledSv.Data;
                        // SetFeed1 runs only when the value changed since the last call; the
                        // sequence 0, 1, 1 calls it once, at the 1.
                        if (val != Feed1_EnabledSave)
                        {
                            SetFeed1(val);
                            Feed1_EnabledSave = val;
                        }
                    }
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Gain:
                    ((FxUnitControlLarge)r).Feed1_Value = Feed1_GainSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1String:
                    ((FxUnitControlLarge)r).Feed1_String = Feed1_StringSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Enable:
                    {
                        ((FxUnitControlLarge)r).Feed2_Enable = (Visibility)Feed2_EnabledSv.Data;
                        int val = Feed2_EnabledSv.Data;
                        // Same change test as Feed 1, using Feed2_EnabledSave.
                        if (val != Feed2_EnabledSave)
                        {
                            SetFeed2(val);
                            Feed2_EnabledSave = val;
                        }
                    }
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Gain:
                    ((FxUnitControlLarge)r).Feed2_Value = Feed2_GainSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2String:
                    ((FxUnitControlLarge)r).Feed2_String = Feed2_StringSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModMute:
                    ((FxUnitControlLarge)r).ModMute_Value = FxModulationMuteSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelMute:
                    ((FxUnitControlLarge)r).DelMute_Value = FxDelayMuteSv.Data;
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.RevMute:
                    ((FxUnitControlLarge)r).RevMute_Value = FxReverbMuteSv.Data;
                    break;
                // The mute, solo and "changed" ids have cases that leave the display untouched.
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputMute:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputSolo:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDryChanged:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputPanChanged:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevelChanged:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputMuteChanged:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevelChanged:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevelChanged:
                    break;
                case SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevelChanged:
                    break;
            }
        }

        /// <summary>
        /// Writes a trace line to the console and changes no state; its signature matches
        /// CommandHandler.
        /// </summary>
        private void processConfigurationType(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds SvId)
        {
            Console.WriteLine("processConfigurationType");
        }

        /// <summary>
        /// Showing places the window at the shown position on top and renames the assignments if
        /// the unit number changed. It activates this unit's set and its three sub-objects, points
        /// all four encoder controllers at the selected FX tab, and sets FXSetupScreenSv to 1.
        /// Hiding collapses the multi-FX item of the settings library and moves the window to the
        /// hidden position. It deactivates everything, lets each encoder controller find its own
        /// mode, and sets FXSetupScreenSv to 0.
        /// </summary>
        public void ShowFxWindow(bool ShowWindow)
        {

            if (ShowWindow == true)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    baseWindow.Left = ShownleftPosition;
                    baseWindow.Top = ShownTopPosition;
                    baseWindow.Topmost = true;
                }));

                // The unit number is one-based and two digits wide: NewFxNumber 0 gives "01" and
                // 11 gives "12". Appended to FxUnitName, it forms the audio name the set should
                // carry.
                string NewFxNumStr = String.Format("{0:00}", NewFxNumber + 1);
                string newName = BaseObject.FxUnitName + NewFxNumStr;
                string oldName = AssSetFxUnit.getFistAudioName();

                // The rename happens only when the set's current name differs, so showing the same
                // unit twice renames nothing; the sub-objects receive only the number string.
                if (newName != oldName)
                {

                    AssSetFxUnit.RenameAudioChannel(oldName, newName);
                    FxReverbSurfaceObj.RenameAssignMents(NewFxNumStr);
                    FxDelaySurfaceObj.RenameAssignMents(NewFxNumStr);
                    FXModulation.RenameAssignMents(NewFxNumStr);
                }

                // Activation comes after the rename, so the set is activated with the new name
                // already in place.
                AssSetFxUnit.ActivateSet();
                FxReverbSurfaceObj.ConnectToAudio();
                FxDelaySurfaceObj.ConnectToAudio();
                FXModulation.ConnectToAudio();

                ((Etype_MainSurface.MainSurfaceDm)MyDm).UpperEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                    NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
                ((Etype_MainSurface.MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                    NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
                ((Etype_MainSurface.MainSurfaceDm)MyDm).RightEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                    NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
                ((Etype_MainSurface.MainSurfaceDm)MyDm).LeftEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                    NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);

                // The four encoder calls above index FxNames with FXTabControl.SelectedIndex,
                // which must be 0 to 2. NotifySubscriber then passes the new FXSetupScreenSv value
                // to the device manager's subscribers.
                IsShown = true;
                ((Etype_MainSurface.MainSurfaceDm)MyDm).FXSetupScreenSv.Data = 1;
                ((Etype_MainSurface.MainSurfaceDm)MyDm).FXSetupScreenSv.NotifySubscriber();
            }
            else
            {
                // Hiding starts by collapsing the multi-FX item of the settings library, passing
                // this object's Dispatcher.
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem, Dispatcher);
                Dispatcher.Invoke(new Action(() =>
                {
                    baseWindow.Left = HiddenleftPosition;
                    baseWindow.Top = HiddenTopPosition;
                }));
                // Deactivation runs in this order: this unit's set, then modulation, delay and
                // reverb. The encoder controllers then choose their modes through FindEncoderMode
                // instead of being forced to FxMain.
                AssSetFxUnit.DeActivateSet();
                FXModulation.disconnectToAudio();
                FxDelaySurfaceObj.disconnectToAudio();
                FxReverbSurfaceObj.disconnectToAudio();
                ((Etype_MainSurface.MainSurfaceDm)MyDm).UpperEncoderCtrl.FindEncoderMode();
                ((Etype_MainSurface.MainSurfaceDm)MyDm).LowerEncoderCtrl.FindEncoderMode();
                ((Etype_MainSurface.MainSurfaceDm)MyDm).RightEncoderCtrl.FindEncoderMode();
                ((Etype_MainSurface.MainSurfaceDm)MyDm).LeftEncoderCtrl.FindEncoderMode();
                // The flag and screen variable are cleared only after everything is disconnected
                // and the encoders are reset.
                IsShown = false;
                ((Etype_MainSurface.MainSurfaceDm)MyDm).FXSetupScreenSv.Data = 0;
                ((Etype_MainSurface.MainSurfaceDm)MyDm).FXSetupScreenSv.NotifySubscriber();
            }
        }
        /// <summary>
        /// Switches an already shown window to the zero-based unit FxNum. It writes FxNum to the
        /// unit control and deactivates everything. It renames the assignments if the name built
        /// from FxNum + 1 differs, then reactivates everything and resets the four encoders. The
        /// encoders get NewFxNumber + 1, and _NewFxNumber is not changed here, so the encoder
        /// number follows whatever NewFxNumber last held.
        /// </summary>
        public void UpdateFxWindow(int FxNum)
        {
            string NewFxNumStr = String.Format("{0:00}", FxNum + 1);
            string newName = BaseObject.FxUnitName + NewFxNumStr;
            string oldName = AssSetFxUnit.getFistAudioName();
            ((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FxUnitCtrl.FxUnitNumber = (int)FxNum;
            // Everything is deactivated before the rename check and reactivated after it, even
            // when the name is unchanged.
            AssSetFxUnit.DeActivateSet();
            FXModulation.disconnectToAudio();
            FxDelaySurfaceObj.disconnectToAudio();
            FxReverbSurfaceObj.disconnectToAudio();

            if (newName != oldName)
            {
                AssSetFxUnit.RenameAudioChannel(oldName, newName);
                FxReverbSurfaceObj.RenameAssignMents(NewFxNumStr);
                FxDelaySurfaceObj.RenameAssignMents(NewFxNumStr);
                FXModulation.RenameAssignMents(NewFxNumStr);
            }

            AssSetFxUnit.ActivateSet();
            FxReverbSurfaceObj.ConnectToAudio();
            FxDelaySurfaceObj.ConnectToAudio();
            FXModulation.ConnectToAudio();

            ((Etype_MainSurface.MainSurfaceDm)MyDm).UpperEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                    NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
            ((Etype_MainSurface.MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
            ((Etype_MainSurface.MainSurfaceDm)MyDm).RightEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
            ((Etype_MainSurface.MainSurfaceDm)MyDm).LeftEncoderCtrl.setEncoderModes(SurfaceObject.EncoderControllerModes.FxMain, null,
                NewFxNumber + 1, false, FxNames[((Etype_MainSurface.FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);

        }

        /// <summary>
        /// Does nothing until a window is mapped. Config is cast to byte, which in an unchecked
        /// context keeps the low eight bits, so 258 becomes 2; the new value is then pushed to
        /// subscribers.
        /// </summary>
        public void SelectFxConfiguration(ushort Config)
        {
            if (baseWindow != null)
            {
                Console.WriteLine("SelectFxConfiguration {0}", Config);
                FxUnitConfigurationSv.Data = (byte)Config;
                FxUnitConfigurationSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// The four encoder enums share one pattern: values run from 0 upward without gaps, and
        /// Dummy members fill the values that carry no named parameter, so each named member keeps
        /// a fixed number.
        /// </summary>
        public enum FXUnitModEncoders : ushort
        {
            Dummy1 = 0,
            HSGain = 1,
            HSFreq = 2,
            LSGain = 3,
            LSFreq = 4,
            Dummy6 = 5,
            Speed = 6,
            Intensity = 7,
            Dummy9 = 8,
            PreDelayMod = 9,
            Dummy11 = 10,
            Dummy12 = 11,
        }

        /// <summary>
        /// Reverb keeps HSGain to LSFreq at 1 to 4 as in the other two enums, with ReverbTime at 7
        /// and PreDelayRev at 9.
        /// </summary>
        public enum FXUnitReverbEncoders : ushort
        {
            Dummy1 = 0,
            HSGain = 1,
            HSFreq = 2,
            LSGain = 3,
            LSFreq = 4,
            Dummy6 = 5,
            Dummy7 = 6,
            ReverbTime = 7,
            Dummy9 = 8,
            PreDelayRev = 9,
            Dummy11 = 10,
            Dummy12 = 11,
        }

        /// <summary>
        /// Delay uses 5 for TempoFactor and 8 for FeedBackPercentage, values that are Dummy members
        /// in the modulation and reverb enums.
        /// </summary>
        public enum FXUnitDelayEncoders : ushort
        {
            Dummy1 = 0,
            HSGain = 1,
            HSFreq = 2,
            LSGain = 3,
            LSFreq = 4,
            TempoFactor = 5,
            TempoBpm = 6,
            DelayTime = 7,
            FeedBackPercentage = 8,
            Dummy10 = 9,
            Dummy11 = 10,
            Dummy12 = 11,
        }

        /// <summary>
        /// Bottom encoders run from 0 to 15. These numbers differ from SingleFxUnitSurfaceSvIds for
        /// similar controls; for example, WetDry is 13 here while FxWetDry is 18 there.
        /// </summary>
        public enum FXUnitBottomEncoders : ushort
        {
            Dummy1 = 0,
            Feed1 = 1,
            Feed2 = 2,
            Dummy4 = 3,
            Dummy5 = 4,
            ModMixLevel = 5,
            Dummy7 = 6,
            Dummy8 = 7,
            DelayMixLevel = 8,
            Dummy10 = 9,
            Dummy11 = 10,
            ReverbMixLevel = 11,
            Dummy13 = 12,
            WetDry = 13,
            OutputPan = 14,
            OutputLevel = 15
        }
    }
}
