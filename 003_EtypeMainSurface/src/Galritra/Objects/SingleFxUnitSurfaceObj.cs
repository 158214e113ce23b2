/*
 * Holds the state of one FX unit as typed state variables keyed by SingleFxUnitSurfaceSvIds,
 * writes incoming data messages into them and queues display updates to the WPF controls mapped to
 * each id. The constructor fills SvMap. CreateAssignementSetForFxUnit builds the AssignmentSet
 * that links those ids to the audio side. MapSVIdsToWndObjMap stores the FxUnitExtendedWnd and
 * maps ids to its controls. ShowFxWindow and UpdateFxWindow rename and activate or deactivate this
 * unit's set and those of its three detail objects, and switch the encoder controllers.
 * CreateAssignementSetForFxUnit, MapSVIdsToWndObjMap and the three detail properties must all be
 * set before either of those two methods runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.GUIControls;
using Etype_MainSurface;

namespace Galritra.Objects
{
    /// <summary>
    /// SingleFxUnit SurfaceObject
    /// </summary>
    public class SingleFxUnitSurfaceObj : SurfaceObject
    {
        #region Type definitions

        /// <summary>
        /// State Variable numbers
        /// </summary>
        public enum SingleFxUnitSurfaceSvIds : ushort                    
        { 
            /// <summary>
            /// These numeric values are what EntryPointMessage casts an incoming SvParamID to and
            /// what getSV receives, so renumbering an entry changes which state variable a message
            /// lands in. Dummy has no SvMap entry, so getSV(0) returns null.
            /// </summary>
            Dummy = 0,
            /// <summary>
            /// Shown through FxUnitControlLarge.FxUnit_Name when a UnitName message arrives.
            /// </summary>
            UnitName = 1,           // This name is used in the Setup screens
            FxUnitConfiguration = 2,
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
            /// <summary>
            /// Ids 17 to 24 are the plain values that UpdateSingleFxUnit shows on the bottom
            /// encoder control; FxOutputMute and FxOutputSolo have no window mapping and are never
            /// displayed.
            /// </summary>
            FxOutputPan = 17, // Control Value changed 
            FxWetDry = 18, // Control Value changed 
            FxOutputLevel = 19, // Control Value changed  
            FxOutputMute = 20, // Control Value changed  
            FxOutputSolo = 21, // Control Value changed  
            FxReverbMixLevel = 22, // Control Value changed 
            FxDelayMixLevel = 23, // Control Value changed  
            FxModulationMixLevel = 24, // Control Value changed  
            /// <summary>
            /// Ids 25 to 31 are paired with the plain ids 17 to 24 in
            /// CreateAssignementSetForFxUnit; UpdateSingleFxUnit does nothing for them.
            /// </summary>
            FxWetDryChanged = 25,
            FxOutputPanChanged = 26,
            FxOutputLevelChanged = 27,
            FxOutputMuteChanged = 28,
            FxReverbMixLevelChanged = 29,
            FxDelayMixLevelChanged = 30,
            FxModulationMixLevelChanged = 31,
            /// <summary>
            /// Set locally by the NewNumber setter from the mapped bus or channel name; no
            /// assignment is made for it in CreateAssignementSetForFxUnit.
            /// </summary>
            FxSourceName = 32, // This name shows the url and is not used in the Setup screens
            /// <summary>
            /// Each feed id is assigned with the same number in all three id positions of
            /// AddAssignment.
            /// </summary>
            Feed1Enable = 33,
            Feed1String = 34,
            Feed1Gain = 35,
            Feed2Enable = 36,
            Feed2String = 37,
            Feed2Gain = 38,
            /// <summary>
            /// The three effect mute ids are assigned with the raw numbers 32, 30 and 31, which
            /// differ from their enum values 39, 40 and 41.
            /// </summary>
            ModMute = 39,
            RevMute = 40,
            DelMute = 41,
        }

        /// <summary>
        /// Lower encoder are the last 16. And the 17 is wetdry.
        /// </summary>
        public enum FXUnitBottomEncoders : ushort
        {
            /// <summary>
            /// Numbers the bottom encoder positions 0 to 15; the header comment describes these as
            /// the last 16 encoders, with 13 (WetDry) as the seventeenth. Nothing in this class
            /// reads these values.
            /// </summary>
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
            OutputLevel = 15,
        }

        /// <summary>
        /// One LoH encoder is dummy
        /// </summary>
        public enum FXUnitReverbEncoders : ushort
        {
            /// <summary>
            /// Numbers 12 encoder positions, 0 to 11, for the reverb page. Nothing in this class
            /// reads these values.
            /// </summary>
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
        /// One LoH encoder is dummy
        /// </summary>
        public enum FXUnitDelayEncoders : ushort
        {
            /// <summary>
            /// Numbers 12 encoder positions, 0 to 11, for the delay page; positions 5 to 8 carry
            /// the tempo, time and feedback entries. Nothing in this class reads these values.
            /// </summary>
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
        /// One LoH encoder is dummy
        /// </summary>
        public enum FXUnitModEncoders : ushort
        {
            /// <summary>
            /// Numbers 12 encoder positions, 0 to 11, for the modulation page. Nothing in this
            /// class reads these values.
            /// </summary>
            Dummy1 = 0,
            HSGain = 1,
            HSFreq = 2,
            LSGain = 3,
            LSFreq = 4,
            Dummy6 = 5,       
            Speed = 6,        
            Intensity = 7,       
            Dummy9 = 8,        
            PreDelayMod =9,       
            Dummy11 =10,      
            Dummy12 =11
        }

        /// <summary>
        /// Method that can receive a message
        /// </summary>
        /// <param name="SvID">The id of the SV that changed</param>
        public delegate void CommandHandler(SingleFxUnitSurfaceSvIds SvID);

        #endregion

        #region Private Variables and Services

        /// <summary>
        /// Window members
        /// </summary>
        public Window FxUnitSurface_Window;

        /// <summary>
        /// Kept as the base DeviceManager type but cast to MainSurfaceDm wherever it is used,
        /// including in the constructor, so this object only works with a MainSurfaceDm.
        /// </summary>
        private readonly DeviceManager MyDm;

        /// <summary>
        /// Public field that this class neither sets nor reads.
        /// </summary>
        public string FxUnitNameObject;

        /// <summary>
        /// Generic FX names
        /// </summary>
        public static string[] FxNames = { "SingleFxModulation", "SingleFxDelay", "SingleFxReverb" };

        /// <summary>
        /// SV communication mapping
        /// </summary>
        public Dictionary<SingleFxUnitSurfaceSvIds, StateVars> SvMap = new Dictionary<SingleFxUnitSurfaceSvIds, StateVars>();
        
        /// <summary>
        /// Update function mapping. These can set the SV in the database or modulate hardware parameters
        /// </summary>
        public Dictionary<SingleFxUnitSurfaceSvIds, CommandHandler> SvFunctionMap = new Dictionary<SingleFxUnitSurfaceSvIds, CommandHandler>();
          
        /// <summary>
        /// Window. These should get the latest value from the database
        /// </summary>
        public Dictionary<SingleFxUnitSurfaceSvIds, object> WindObjMap = new Dictionary<SingleFxUnitSurfaceSvIds, object>();

        /// <summary>
        /// Mapping from hardware switch to audio instructions
        /// </summary>
        private Dictionary<HardwareEventIds, string> SavedHardwareEventMap = new Dictionary<HardwareEventIds, string>();
        
        /// <summary>
        /// Mapping from hardware switch to audio instructions
        /// </summary>
        private Dictionary<HardwareEventIds, string> FXSavedHardwareEventMap = new Dictionary<HardwareEventIds, string>();

        /// <summary>
        /// Services
        /// </summary>
        private readonly StateVarsString UnitNameSV = new StateVarsString("FX Test Name", false, false);

        /// <summary>
        /// Every field in this block is created once in the constructor and added to SvMap under
        /// its id, so SvMap, getSV and these fields all reach the same objects.
        /// </summary>
        private readonly StateVarsString UnitNameSv;
        private readonly StateVarsString FxSourceNameSv;
        private readonly StateVarsSwitch FxUnitConfigurationSv;
        private readonly StateVarsGain DryLeftOutputMixSv;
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
        private readonly StateVarsDegree FxOutputPanSv;
        private readonly StateVarsDegree FxWetDrySv;
        private readonly StateVarsGain FxOutputLevelSv;
        private readonly StateVarsSwitch FxOutputMuteSv;
        private readonly StateVarsSwitch FxOutputSoloSv;
        private readonly StateVarsGain FxReverbMixLevelSv;
        private readonly StateVarsGain FxDelayMixLevelSv;
        private readonly StateVarsGain FxModulationMixLevelSv;
        private readonly StateVarsDegree FxWetDryChangedSv;
        private readonly StateVarsDegree FxOutputPanChangedSv;
        private readonly StateVarsGain FxOutputLevelChangedSv;
        private readonly StateVarsSwitch FxOutputMuteChangedSv;
        private readonly StateVarsGain FxReverbMixLevelChangedSv;
        private readonly StateVarsGain FxDelayMixLevelChangedSv;
        private readonly StateVarsGain FxModulationMixLevelChangedSv;
        /// <summary>
        /// The two feed enable switches are public, unlike the other state variables here.
        /// </summary>
        public readonly StateVarsSwitch Feed1_EnabledSv;
        private readonly StateVarsString Feed1_StringSv;
        private readonly StateVarsGain Feed1_GainSv;
        public readonly StateVarsSwitch Feed2_EnabledSv;
        private readonly StateVarsString Feed2_StringSv;
        private readonly StateVarsGain Feed2_GainSv;
        private readonly StateVarsSwitch FxReverbMuteSv;
        private readonly StateVarsSwitch FxDelayMuteSv;
        private readonly StateVarsSwitch FxModulationMuteSv;

        /// <summary>
        /// For loop protection.
        /// </summary>
        private int Feed1_EnabledSave;
        /// <summary>
        /// Last enable value for which SetFeed2 ran. It starts at 0, so an incoming 0 never
        /// triggers SetFeed2 until a different value has been seen first.
        /// </summary>
        private int Feed2_EnabledSave;



        /// <summary>
        /// Encoder extension
        /// </summary>
        private void SetFeed1(int enable)
        {
            ((MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, "");
        }
        /// <summary>
        /// Reprograms the lower encoder controller for FX mode with the 1-based unit number
        /// NewFxNumber + 1 and an empty description. The call is the same whatever value is passed,
        /// as it is in SetFeed1.
        /// </summary>
        private void SetFeed2(int enable)
        {
            ((MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, "");
        }

        /// <summary>
        /// FxNum selects an FxNames entry: 0 gives modulation, 1 delay and 2 reverb. Any other
        /// value throws IndexOutOfRangeException. Only the right encoder controller is changed, and
        /// it uses NewFxNumber rather than FxNum for the unit number.
        /// </summary>
        public void AddFxHardware(int FxNum)
        {
            string encDesc = FxNames[FxNum];
            ((MainSurfaceDm)MyDm).RightEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, encDesc);
        }

        /// <summary>
        /// True if the SurfaceObject publishes as the lefthand instance
        /// </summary>
        public bool IsThistheLefthandSurface { get; set; }
        /// <summary>
        /// The shown positions are refreshed by MapSVIdsToWndObjMap. The hidden positions keep the
        /// constructor values, 2000 below the screen top, so hiding moves the window out of view
        /// rather than closing it.
        /// </summary>
        private double ShownTopPosition { get; set; }
        private double ShownleftPosition { get; set; }
        private double HiddenTopPosition { get; set; }
        private double HiddenleftPosition { get; set; }

        /// <summary>
        /// Set to true or false only at the end of each branch of ShowFxWindow.
        /// </summary>
        public bool IsShown { get; set; }

        /// <summary>
        /// Detailed window
        /// </summary>
        public SingleFxDelaySurfaceObj FxDelaySurfaceObj {get; set; }

        /// <summary>
        /// Detailed window
        /// </summary>
        public SingleFxReverbSurfaceObj FxReverbSurfaceObj { get; set; }

        /// <summary>
        /// Detailed window
        /// </summary>
        public SingleFxModulationSurfaceObj FXModulation { get; set; }

        /// <summary>
        /// The FX window
        /// </summary>
        public Window baseWindow { get; set; }

        #endregion

        #region Public Members
        /// <summary>
        /// Null until CreateAssignementSetForFxUnit runs. ConnectToAudio and disconnectToAudio
        /// check for null, but ShowFxWindow and UpdateFxWindow do not, so they throw
        /// NullReferenceException if called first.
        /// </summary>
        AssignmentSet AssSetFxUnit;

        /// <summary>
        /// Bus or channel number behind FxSourceName; NewIsChannel decides which kind it is.
        /// </summary>
        private ushort _NewNumber;
        /// <summary>
        /// New Number 
        /// </summary>
        public ushort NewNumber
        {
            get { return _NewNumber; }
            set {
                // The setter reads NewIsChannel, so set NewIsChannel first or the name is looked
                // up in the wrong table. Parent must be a MainSurfaceDm for the two mapping casts.
                _NewNumber = value;
                OutputOutputMappingObj oo_O = ((Etype_MainSurface.MainSurfaceDm)Parent).O_O_MappingObj;
                InputOutputMappingObj io_O = ((Etype_MainSurface.MainSurfaceDm)Parent).I_O_MappingObj;
                object wnd;
                // TryGetValue leaves wnd null before MapSVIdsToWndObjMap has run. The name is then
                // still stored in FxSourceNameSv, but no display update is queued.
                WindObjMap.TryGetValue(SingleFxUnitSurfaceSvIds.FxSourceName, out wnd);
                UserControl sourceControl = (UserControl)(wnd);
                // For a bus, the number is offset by GlobalBusOffset, passed through the output
                // mapping, and the mapped index selects DisplayedOutputBusNames. For example,
                // value 3 looks up the mapped output for GlobalBusOffset + 3. For a channel, value
                // goes through the input mapping into DisplayedInputChannelMainNames.
                if (!NewIsChannel)
                {
                    FxSourceNameSv.Data = BaseObject.DisplayedOutputBusNames[oo_O.getMappedOutputChannel((ushort)(BaseObject.GlobalBusOffset + value))];
                }
                else
                {
                    FxSourceNameSv.Data = BaseObject.DisplayedInputChannelMainNames[io_O.getMappedInputChannel(value)];
                }
                // BeginInvoke queues the update on the control's own dispatcher and returns at
                // once, so NewNumber can be set from a non-UI thread.
                if (sourceControl != null)
                    sourceControl.Dispatcher.BeginInvoke(new UpdateSingleFxUnitStatus(UpdateSingleFxUnit), sourceControl, ObjType, SingleFxUnitSurfaceSvIds.FxSourceName);
            }
        }

        /// <summary>
        /// New Number 
        /// </summary>
        public bool NewIsChannel { get; set; }

        /// <summary>
        /// Zero-based FX unit number. Every place that shows it or passes it to an encoder
        /// controller adds 1.
        /// </summary>
        private ushort _NewFxNumber;
        /// <summary>
        /// New Number 
        /// </summary>
        /// 
        public ushort NewFxNumber
        {
            get { return _NewFxNumber; }
            // The setter writes straight into the window's FxUnitCtrl, so baseWindow must already
            // hold an FxUnitExtendedWnd; otherwise this throws. It does not rename the assignment
            // sets, which ShowFxWindow and UpdateFxWindow do.
            set { _NewFxNumber = value;

                
                    ((FxUnitExtendedWnd)baseWindow).FxUnitCtrl.FxUnitNumber = _NewFxNumber;

            }
         }
        #endregion

        #region Constructor/Initialisation
        /// <summary>
        /// Builds every state variable with its initial value and registers it in SvMap. Window and
        /// audio links are made later by MapSVIdsToWndObjMap and CreateAssignementSetForFxUnit.
        /// </summary>
        public SingleFxUnitSurfaceObj(DeviceManager dm)
            : base(dm)
        {
            MyDm = dm;
            IsShown = false;
            // Copied once from the device manager, so later changes there are not seen here.
            IsThistheLefthandSurface = ((MainSurfaceDm)MyDm).IsThistheLefthandSurface;
            // These are overwritten in MapSVIdsToWndObjMap
            ShownTopPosition = ((MainSurfaceDm)MyDm).TopOfCurrentScreen;
            ShownleftPosition = ((MainSurfaceDm)MyDm).LeftOfCurrentScreen;
            // 2000 is added to the top coordinate only, so the hidden window keeps its horizontal
            // position and moves far below the current screen.
            HiddenTopPosition = ((MainSurfaceDm)MyDm).TopOfCurrentScreen + 2000;
            HiddenleftPosition = ((MainSurfaceDm)MyDm).LeftOfCurrentScreen;

            // Create Services   
            UnitNameSv = new StateVarsString("Test", false, false);
            // Dictionary.Add throws on a duplicate key, so each id can be registered only once. A
            // second Add for the same id would fail the constructor.
            SvMap.Add(SingleFxUnitSurfaceSvIds.UnitName, UnitNameSv);

            FxSourceNameSv = new StateVarsString("FX SOURCE", false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxSourceName, FxSourceNameSv);

            // Switches start at 0, strings at their literal text, and degree values at 0, except
            // FxWetDryChanged.
            FxUnitConfigurationSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxUnitConfiguration, FxUnitConfigurationSv);

            // Every gain state variable starts at DspDriver.Min_dBs.
            DryLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.DryLeftOutputMix, DryLeftOutputMixSv);

            DryRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.DryRightOutputMix, DryRightOutputMixSv);

            DelayLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.DelayLeftOutputMix, DelayLeftOutputMixSv);

            DelayRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.DelayRightOutputMix, DelayRightOutputMixSv);

            ReverbLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.ReverbLeftOutputMix, ReverbLeftOutputMixSv);

            ReverbRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.ReverbRightOutputMix, ReverbRightOutputMixSv);

            ModulationLeftOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.ModulationLeftOutputMix, ModulationLeftOutputMixSv);

            ModulationRightOutputMixSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.ModulationRightOutputMix, ModulationRightOutputMixSv);

            MainInputLeftDelaySv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.MainInputLeftDelay, MainInputLeftDelaySv);

            MainInputRightDelaySv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.MainInputRightDelay, MainInputRightDelaySv);

            MainInputLeftReverbSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.MainInputLeftReverb, MainInputLeftReverbSv);

            MainInputRightReverbSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.MainInputRightReverb, MainInputRightReverbSv);

            MainInputLeftModulationSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.MainInputLeftModulation, MainInputLeftModulationSv);

            MainInputRightModulationSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.MainInputRightModulation, MainInputRightModulationSv);

            FxOutputPanSv = new StateVarsDegree(0f, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxOutputPan, FxOutputPanSv);

            FxWetDrySv = new StateVarsDegree(0f, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxWetDry, FxWetDrySv);

            FxOutputLevelSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxOutputLevel, FxOutputLevelSv);

            FxOutputMuteSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxOutputMute, FxOutputMuteSv);

            FxOutputSoloSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxOutputSolo, FxOutputSoloSv);

            FxReverbMixLevelSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxReverbMixLevel, FxReverbMixLevelSv);

            FxDelayMixLevelSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxDelayMixLevel, FxDelayMixLevelSv);

            FxModulationMixLevelSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxModulationMixLevel, FxModulationMixLevelSv);

            FxOutputMuteChangedSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxOutputMuteChanged, FxOutputMuteChangedSv);

            // Unlike every other degree value here, FxWetDryChanged starts at 45 rather than 0.
            FxWetDryChangedSv = new StateVarsDegree(45f, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxWetDryChanged, FxWetDryChangedSv);

            FxOutputPanChangedSv = new StateVarsDegree(0f, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxOutputPanChanged, FxOutputPanChangedSv);

            FxOutputLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxOutputLevelChanged, FxOutputLevelChangedSv);

            FxReverbMixLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxReverbMixLevelChanged, FxReverbMixLevelChangedSv);

            FxDelayMixLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxDelayMixLevelChanged, FxDelayMixLevelChangedSv);

            FxModulationMixLevelChangedSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.FxModulationMixLevelChanged, FxModulationMixLevelChangedSv);

            Feed1_EnabledSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.Feed1Enable, Feed1_EnabledSv);

            Feed1_StringSv = new StateVarsString("", false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.Feed1String, Feed1_StringSv);

            Feed1_GainSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.Feed1Gain, Feed1_GainSv);

            Feed2_EnabledSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.Feed2Enable, Feed2_EnabledSv);

            Feed2_StringSv = new StateVarsString("", false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.Feed2String, Feed2_StringSv);

            Feed2_GainSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.Feed2Gain, Feed2_GainSv);

            // These three mute switches are not included in the FxOutputMute display path; each
            // has its own case in UpdateSingleFxUnit.
            FxDelayMuteSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.DelMute, FxDelayMuteSv);

            FxModulationMuteSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.ModMute, FxModulationMuteSv);

            FxReverbMuteSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(SingleFxUnitSurfaceSvIds.RevMute, FxReverbMuteSv);

            // Connect them to this object
            foreach (var item in SvMap)
            {
                // Runs after all Adds so that every registered state variable refers back to this
                // object. Ids without an SvMap entry, such as Dummy, get no state variable at all.
                item.Value.Parent = this;
            }
        }
        

        /// <summary>
        /// Create the parameter set for the FX unit 
        /// </summary>
        /// <returns>The assignment set that links SVs to LDs.</returns>
        public AssignmentSet CreateAssignementSetForFxUnit(string objname)
        {
            // Each call replaces any earlier set held in AssSetFxUnit without deactivating it.
            // ConnectToAudio, ShowFxWindow and UpdateFxWindow act only on the set built last.
            AssSetFxUnit = new AssignmentSet("Single FX Unit", MyDm);

            // Every assignment uses BaseObject.SingleFxUnitName, the caller's objname, all
            // connection parameters and continuous events. They differ only in the three numeric
            // arguments.
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceSvIds.UnitName,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.UnitName,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.UnitName,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);

            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceSvIds.FxUnitConfiguration,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxUnitConfiguration,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxUnitConfiguration,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);

            // For the output and mix entries, the first number differs from both ids. Here it is
            // 25, paired with FxOutputMuteChanged (28) and FxOutputMute (20).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)25,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputMuteChanged,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputMute,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 23 is paired with FxWetDryChanged (25) and FxWetDry (18).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)23,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDryChanged,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxWetDry,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 22 is paired with FxOutputPanChanged (26) and FxOutputPan (17).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)22,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputPanChanged,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputPan,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 24 is paired with FxOutputLevelChanged (27) and FxOutputLevel (19).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)24,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevelChanged,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxOutputLevel,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 27 is paired with FxReverbMixLevelChanged (29) and FxReverbMixLevel (22).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)27,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevelChanged,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxReverbMixLevel,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 28 is paired with FxDelayMixLevelChanged (30) and FxDelayMixLevel (23).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)28,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevelChanged,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxDelayMixLevel,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 29 is paired with FxModulationMixLevelChanged (31) and FxModulationMixLevel (24).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)29,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevelChanged,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.FxModulationMixLevel,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);

            // From here the feed entries pass the same id in all three positions. For Feed1Enable
            // that is 33 three times.
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Enable,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Enable,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Enable,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Gain,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Gain,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1Gain,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1String,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1String,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed1String,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Enable,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Enable,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Enable,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Gain,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Gain,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2Gain,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2String,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2String,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.Feed2String,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 31 is paired with DelMute (41) in both id positions.
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)31,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelMute,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelMute,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 32 is paired with ModMute (39).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)32,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModMute,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModMute,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // 30 is paired with RevMute (40).
            AssSetFxUnit.AddAssignment(BaseObject.SingleFxUnitName,
                                        objname,
                                        (ushort)30,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.RevMute,
                                        (ushort)SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.RevMute,
                                        Message.eConnectionControlCodes.AllConnectionParameters,
                                        Message.eEventMode.Continuous);
            // Returns the same instance stored in AssSetFxUnit, so the caller and this object
            // share one set, and activation through either side affects both.
            return AssSetFxUnit;
        } 

        /// <summary>
        /// Map all the SVIds as needed.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd )
        {
            // Stored before anything else, because NewFxNumber, UpdateSingleFxUnit and the show
            // and rename methods all cast baseWindow to FxUnitExtendedWnd.
            baseWindow = wnd;
            // Dispatcher.Invoke runs the lambda synchronously on this object's dispatcher thread,
            // so the shown position is updated before the method continues.
            Dispatcher.Invoke(
            (System.Action)(() =>
            {
                // Save the position of the current screen
                ShownTopPosition = ((MainSurfaceDm)MyDm).TopOfCurrentScreen;
                ShownleftPosition = ((MainSurfaceDm)MyDm).LeftOfCurrentScreen;
            }));
            // Create Window Object Map 
            WindObjMap.Clear();
            // Clear comes first so that calling this again with another window does not make Add
            // throw on existing keys. Several ids share one control, and UpdateSingleFxUnit picks
            // the property by id.
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.UnitName,             ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            // ConfigCtrl is the only entry later cast to FxConfigWindow, so it must be a
            // UserControl of that type.
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxUnitConfiguration,  ((FxUnitExtendedWnd)wnd).ConfigCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxSourceName,         ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            // Each id mapped to BottomUnitCtrl is cast to FxBottomEncoderControl in
            // UpdateSingleFxUnit.
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxOutputLevel,        ((FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxDelayMixLevel,      ((FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxModulationMixLevel, ((FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxReverbMixLevel,     ((FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxWetDry,             ((FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.FxOutputPan,          ((FxUnitExtendedWnd)wnd).BottomUnitCtrl);
            // Ids absent from this map, such as the Changed ids, FxOutputMute, FxOutputSolo and
            // the output mix gains, update their state variable but never trigger a display
            // update.
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.Feed1Enable,          ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.Feed1Gain,            ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.Feed1String,          ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.Feed2Enable,          ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.Feed2Gain,            ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.Feed2String,          ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.RevMute,              ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.DelMute,              ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
            WindObjMap.Add(SingleFxUnitSurfaceSvIds.ModMute,              ((FxUnitExtendedWnd)wnd).FxUnitCtrl);
        }

        /// <summary>
        /// Does nothing until CreateAssignementSetForFxUnit has built the set.
        /// </summary>
        public void ConnectToAudio()
        {
            if (AssSetFxUnit != null)
            {
                AssSetFxUnit.ActivateSet();
            }
        }

        /// <summary>
        /// Like ConnectToAudio, this is a no-op while no set exists.
        /// </summary>
        public void disconnectToAudio()
        {
            if (AssSetFxUnit != null)
            {
                AssSetFxUnit.DeActivateSet();
            }
        }

        #endregion

        #region Public Methods and Callbacks

        /// <summary>
        /// Decode incoming message 
        /// </summary>
        /// <param name="message">The message received</param>
        /// <returns>0 or status</returns>
        public override UInt16 EntryPointMessage(Message message)
        {
            // Any exception in decoding, a handler or a window cast is caught and logged, and the
            // method still returns 0.
            try
            {
                // Always this for a state variable 
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // Put the data in the dictionary
                    ushort key = message.SvParamID;
                    // An id with no SvMap entry leaves sv null, and that null is passed on to
                    // DecodeMessage.
                    StateVars sv;
                    SvMap.TryGetValue((SingleFxUnitSurfaceSvIds)key, out sv);
                    DecodeMessage(message, sv);

                    // If a optional handler is present, then call it
                    CommandHandler action;
                    // Nothing in this class adds to SvFunctionMap, so a handler runs only if other
                    // code has registered one for the id.
                    SvFunctionMap.TryGetValue((SingleFxUnitSurfaceSvIds)key, out action);
                    if (action != null)
                    {
                        // The handler runs synchronously on the calling thread, before the display
                        // update is queued.
                        action.Invoke((SingleFxUnitSurfaceSvIds)key);
                    } 

                    // Get the window object and call the display update
                    object wind;
                    WindObjMap.TryGetValue((SingleFxUnitSurfaceSvIds)key, out wind);
                    // A null map result passes through the cast and skips the update. A mapped
                    // object that is not a UserControl throws InvalidCastException, which the
                    // catch logs.
                    UserControl myWindow = (UserControl)wind;
                    // ObjType is read here and passed by value into the queued call.
                    int objType = ObjType;
                    if (myWindow != null) 
                           myWindow.Dispatcher.BeginInvoke(new UpdateSingleFxUnitStatus(UpdateSingleFxUnit), myWindow, objType, (SingleFxUnitSurfaceSvIds)key);
                }
                // Always this for an event 
                else if (message.MessageType == Message.eMsgType.DataFloatMsg )
                {
                    // Put the data in the dictionary
                    ushort key = message.SvParamID;
                    // Float messages follow the same decode-and-display path but never consult
                    // SvFunctionMap.
                    StateVars sv;
                    SvMap.TryGetValue((SingleFxUnitSurfaceSvIds)key, out sv);
                    DecodeMessage(message, sv);

                    // Get the window object and call the display update
                    object wind;
                    WindObjMap.TryGetValue((SingleFxUnitSurfaceSvIds)key, out wind);
                    UserControl myWindow = (UserControl)wind;
                    int objType = ObjType;
                    if (myWindow != null)
                        myWindow.Dispatcher.BeginInvoke(new UpdateSingleFxUnitStatus(UpdateSingleFxUnit), myWindow, objType, (SingleFxUnitSurfaceSvIds)key);
                }
                else
                {
                    // Every message type other than the two data kinds goes to the base
                    // SurfaceObject.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // The first line names the unit; the second logs the full exception text.
                Logger.Write(string.Format("Can't find SV in this Single FX Unit {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            // Always returns 0, whether or not the message was handled or an exception was caught.
            return 0;
        }

        /// <summary>
        /// The number is cast to the enum without a range check. Any value not in SvMap, including
        /// 0 or numbers above 41, returns null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((SingleFxUnitSurfaceSvIds)SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// Hardware Event never used in user control 
        /// </summary>
        /// <param name="DataBlock"></param>
        /// <param name="HardwareEvent"></param>
         public override void HardwareEvent(Byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }

        // This is the update method that takes in the UI object 
         private delegate void UpdateSingleFxUnitStatus(UserControl r, int objtype, SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds SvID);
         /// <summary>
         /// Runs on the control's dispatcher. r is the control mapped to SvID in WindObjMap, and
         /// each case casts it to the control type it expects. A mismatch throws on the UI thread,
         /// outside EntryPointMessage's catch.
         /// </summary>
         private void UpdateSingleFxUnit(UserControl r, int objtype, SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds SvID)
         {
             switch (SvID)
             {
                 // Configuration is written to two places: the baseWindow's FxUnitCtrl and the
                 // mapped ConfigCtrl.
                 case SingleFxUnitSurfaceSvIds.FxUnitConfiguration:
                     ((FxUnitExtendedWnd)baseWindow).FxUnitCtrl.FxUnit_Configuration = FxUnitConfigurationSv.Data;
                     ((FxConfigWindow)r).FxUnit_Configuration_Value_Update = FxUnitConfigurationSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.UnitName: ((FxUnitControlLarge)r).FxUnit_Name = UnitNameSv.Data;
                     break;
                 // Bottom encoders control values 
                 case SingleFxUnitSurfaceSvIds.FxOutputLevel:
                     ((FxBottomEncoderControl)r).LevelSV_Value = (int)FxOutputLevelSv.Data;
                     break;
                 // The (int) casts on these gain and degree values drop any fractional part before
                 // display.
                 case SingleFxUnitSurfaceSvIds.FxDelayMixLevel:
                     ((FxBottomEncoderControl)r).DelaySV_Value = (int)FxDelayMixLevelSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.FxModulationMixLevel:
                     ((FxBottomEncoderControl)r).ModSV_Value = (int)FxModulationMixLevelSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.FxReverbMixLevel:
                     ((FxBottomEncoderControl)r).ReverbSV_Value = (int)FxReverbMixLevelSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.FxWetDry:
                     ((FxBottomEncoderControl)r).WetDryPosition_Value = (int)FxWetDrySv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.FxOutputPan:
                     ((FxBottomEncoderControl)r).FXPanPosition_Value = (int)FxOutputPanSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.FxSourceName:
                     ((FxUnitControlLarge)r).FxSourceName_String = FxSourceNameSv.Data;
                     break;
                 // These set the encoders as well
                 case SingleFxUnitSurfaceSvIds.Feed1Enable:
                     ((FxUnitControlLarge)r).Feed1_Enable = (Visibility)Feed1_EnabledSv.Data;
                     // The switch value is cast to WPF Visibility, where 0 is Visible, 1 Hidden
                     // and 2 Collapsed, so 0 shows the feed. The encoders are refreshed only when
                     // the value differs from the saved one. For example, a first message of 2
                     // calls SetFeed1 once, and a repeated 2 does not.
                     int SaveEn1 = Feed1_EnabledSv.Data;
                     if (SaveEn1 != Feed1_EnabledSave)
                     {
                         // These should stack in the Queue.
                         this.SetFeed1(SaveEn1);
                         // Saving the value after the call keeps repeated messages with the same
                         // value from reprogramming the encoders again.
                         Feed1_EnabledSave = SaveEn1;
                     }
                     break;
                 // Gain and string values are passed to the control without conversion.
                 case SingleFxUnitSurfaceSvIds.Feed1Gain:
                     ((FxUnitControlLarge)r).Feed1_Value = Feed1_GainSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.Feed1String:
                     ((FxUnitControlLarge)r).Feed1_String = Feed1_StringSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.Feed2Enable:
                     ((FxUnitControlLarge)r).Feed2_Enable = (Visibility)Feed2_EnabledSv.Data;
                     int SaveEn2 = Feed2_EnabledSv.Data;
                     if (SaveEn2 != Feed2_EnabledSave)
                     {
                         // These should stack in the Queue.
                         this.SetFeed2(SaveEn2);
                         Feed2_EnabledSave = SaveEn2;
                     }
                     break;
                 case SingleFxUnitSurfaceSvIds.Feed2Gain:
                     ((FxUnitControlLarge)r).Feed2_Value = Feed2_GainSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.Feed2String:
                     ((FxUnitControlLarge)r).Feed2_String = Feed2_StringSv.Data;
                     break;
                 // Each effect mute switch is shown as-is on its FxUnitControlLarge property.
                 case SingleFxUnitSurfaceSvIds.ModMute:
                     ((FxUnitControlLarge)r).ModMute_Value = FxModulationMuteSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.DelMute:
                     ((FxUnitControlLarge)r).DelMute_Value = FxDelayMuteSv.Data;
                     break;
                 case SingleFxUnitSurfaceSvIds.RevMute:
                     ((FxUnitControlLarge)r).RevMute_Value = FxReverbMuteSv.Data;
                     break;
                 // Do nothing in this case  
                 case SingleFxUnitSurfaceSvIds.FxOutputMute:
                 // These ids, like any id without a case, leave the display unchanged. Most of
                 // them never arrive here, because they have no WindObjMap entry.
                 case SingleFxUnitSurfaceSvIds.FxOutputSolo:
                 case SingleFxUnitSurfaceSvIds.FxWetDryChanged:
                 case SingleFxUnitSurfaceSvIds.FxOutputPanChanged:
                 case SingleFxUnitSurfaceSvIds.FxOutputLevelChanged:
                 case SingleFxUnitSurfaceSvIds.FxOutputMuteChanged:
                 case SingleFxUnitSurfaceSvIds.FxReverbMixLevelChanged:
                 case SingleFxUnitSurfaceSvIds.FxDelayMixLevelChanged:
                 case SingleFxUnitSurfaceSvIds.FxModulationMixLevelChanged:
                 default:
                     break; 
             }
        }

        /// <summary>
        /// Handle a change in configuration and set the right hardware modes
        /// </summary>
        /// <param name="SvId"></param>
        private void processConfigurationType(SingleFxUnitSurfaceSvIds SvId)
        {
            // Change the hardware setup
        }

        /// <summary>
        /// Showing moves the window into view, renames the sets if the unit number changed,
        /// activates them and switches every encoder controller to FX mode. Hiding moves the window
        /// away, deactivates the sets and lets each encoder controller choose its own mode.
        /// </summary>
        public void ShowFxWindow(bool ShowWindow)
        {
            if (ShowWindow)
            {
                
                // Synchronous, so the window is in place before the audio sets are touched.
                Dispatcher.Invoke(
                (System.Action)(() =>
                {
                    baseWindow.Left = ShownleftPosition;
                    baseWindow.Top = ShownTopPosition;
                    baseWindow.Topmost = true;
                }));
                // "{0:00}" pads to at least two digits. NewFxNumber 0 gives "01" and 9 gives "10".
                string fxUnitNumber = string.Format("{0:00}", NewFxNumber + 1);
                string fxUnitNewName = BaseObject.FxUnitName + fxUnitNumber;

                // The first audio name in the set is compared with the name built from the current
                // number. The detail objects are renamed with the same two-digit string only when
                // these differ, so an unchanged number skips every rename.
                string oldFxUnitname = AssSetFxUnit.getFistAudioName();
                if (fxUnitNewName != oldFxUnitname)
                {
                    AssSetFxUnit.RenameAudioChannel(oldFxUnitname, fxUnitNewName);
                    FxReverbSurfaceObj.RenameAssignMents(fxUnitNumber);
                    FxDelaySurfaceObj.RenameAssignMents(fxUnitNumber);
                    FXModulation.RenameAssignMents(fxUnitNumber);
                }
                // Activation comes after renaming, so the active set uses the new name.
                AssSetFxUnit.ActivateSet();
                   FxReverbSurfaceObj.ConnectToAudio();
                   FxDelaySurfaceObj.ConnectToAudio();
                   // After this, all four encoder controllers get the FxNames entry for the
                   // selected tab: 0 is modulation, 1 delay and 2 reverb. A SelectedIndex of -1 or
                   // above 2 throws IndexOutOfRangeException.
                   FXModulation.ConnectToAudio();

                ((MainSurfaceDm)MyDm).UpperEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
                ((MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
                ((MainSurfaceDm)MyDm).RightEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
                ((MainSurfaceDm)MyDm).LeftEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
                // IsShown is set before FXSetupScreenSv is set to 1 and its subscribers are
                // notified.
                IsShown = true;
                ((MainSurfaceDm)MyDm).FXSetupScreenSv.Data = (byte)1;
                ((MainSurfaceDm)MyDm).FXSetupScreenSv.NotifySubscriber();
            }
            else
            {
                // The settings library is collapsed before the window is moved away.
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.MultiFxItem, Dispatcher);
                // Moves the window to the hidden position, 2000 below the screen top, instead of
                // closing it.
                Dispatcher.Invoke(
                (System.Action)(() =>
                {
                    baseWindow.Left = HiddenleftPosition;
                    baseWindow.Top = HiddenTopPosition;
                }));

                // No null check here, so hiding before CreateAssignementSetForFxUnit has run
                // throws NullReferenceException.
                AssSetFxUnit.DeActivateSet();
                // The detail objects are disconnected in the reverse of the order in which the
                // show branch connects them.
                FXModulation.disconnectToAudio(); ;
                FxDelaySurfaceObj.disconnectToAudio();
                FxReverbSurfaceObj.disconnectToAudio();

                ((MainSurfaceDm)MyDm).UpperEncoderCtrl.FindEncoderMode();
                ((MainSurfaceDm)MyDm).LowerEncoderCtrl.FindEncoderMode();
                ((MainSurfaceDm)MyDm).RightEncoderCtrl.FindEncoderMode();
                ((MainSurfaceDm)MyDm).LeftEncoderCtrl.FindEncoderMode();

                // Each encoder controller has already chosen its own mode through FindEncoderMode.
                // FXSetupScreenSv then goes to 0, and its subscribers are notified.
                IsShown = false;
                ((MainSurfaceDm)MyDm).FXSetupScreenSv.Data = (byte)0;
                ((MainSurfaceDm)MyDm).FXSetupScreenSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Called when FX unit is renamed
        /// </summary>
        /// <param name="FxNum"></param>
        public void UpdateFxWindow(int FxNum)
        {
            // FxNum is zero-based: 4 gives "05" and the name FxUnitName + "05".
            string fxUnitNumber = string.Format("{0:00}", FxNum + 1);
            string fxUnitNewName = BaseObject.FxUnitName + fxUnitNumber;
            // The old name is read before deactivation, and FxNum is pushed straight to the window
            // control without changing NewFxNumber.
            string oldFxUnitname = AssSetFxUnit.getFistAudioName();
            ((FxUnitExtendedWnd)baseWindow).FxUnitCtrl.FxUnitNumber = FxNum;

            // Everything is disconnected before any rename, so even an unchanged name goes through
            // a full deactivate and activate cycle.
            AssSetFxUnit.DeActivateSet();

            FXModulation.disconnectToAudio();
            FxDelaySurfaceObj.disconnectToAudio();
            FxReverbSurfaceObj.disconnectToAudio();
            // The rename follows the same rule and order as in ShowFxWindow.
            if (fxUnitNewName != oldFxUnitname)
                {
                    AssSetFxUnit.RenameAudioChannel(oldFxUnitname, fxUnitNewName);
                    FxReverbSurfaceObj.RenameAssignMents(fxUnitNumber);
                    FxDelaySurfaceObj.RenameAssignMents(fxUnitNumber);
                    FXModulation.RenameAssignMents(fxUnitNumber);
                }
            // The set is reactivated before the detail objects reconnect. The encoder calls after
            // this use NewFxNumber + 1, not FxNum.
            AssSetFxUnit.ActivateSet();
            FxReverbSurfaceObj.ConnectToAudio();
            FxDelaySurfaceObj.ConnectToAudio();
            FXModulation.ConnectToAudio();
            ((MainSurfaceDm)MyDm).UpperEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
            ((MainSurfaceDm)MyDm).LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
            ((MainSurfaceDm)MyDm).RightEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
            ((MainSurfaceDm)MyDm).LeftEncoderCtrl.setEncoderModes(EncoderControllerModes.FxUnit, null, (NewFxNumber + 1), false, FxNames[((FxUnitExtendedWnd)baseWindow).FXTabControl.SelectedIndex]);
        }

        /// <summary>
        /// This function is called by the window FxNone FxOne...
        /// </summary>
        /// <param name="Config"></param>
        public void SelectFxConfiguration(ushort Config)
        {
            // Ignored until MapSVIdsToWndObjMap has stored a window.
            if (baseWindow != null)
            {
                Console.WriteLine("SelectFxConfiguration {0}", Config);
                // The (byte) cast keeps only the low 8 bits in the default unchecked context, so
                // 256 becomes 0 and 258 becomes 2.
                FxUnitConfigurationSv.Data = (byte)Config;
                // Data is set first so that notified subscribers read the new configuration.
                FxUnitConfigurationSv.NotifySubscriber();
            }
        }

        #endregion
    }
}
