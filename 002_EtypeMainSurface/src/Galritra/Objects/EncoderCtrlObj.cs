/*
 * Builds and rebuilds the assignments that tie the surface's rotary encoders to state variables of
 * input channels, output channels, buses, dynamics, EQ and effects units. It also sets each
 * encoder's mode, value range and roll limit to suit the chosen target. Most createAssignmentSet
 * methods reuse or create an AssignmentSet, fill it, and store it in CurrentSetCtl, with the
 * encoder array kept in EncoderArrayCtl and the first shown channel in LeftChannelIndex. The
 * single-strip Update and Find methods then edit those stored objects, so a full rebuild has to
 * run first. Two static mutexes serialize mic-gain and pan changes, and two lists record which
 * encoders carry roll-switch subscriptions.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Messages;
using Etype_MainSurface;
using Galritra.Objects.StateVariablesIds;

namespace Galritra.Objects
{

    /// <summary>
    /// Unqualified members used below, such as NumberOfMultiChannelSlots, NumberofVerticalEncoders,
    /// the channel-name tables, FreqBandMapRefMinMax, DecodeMessage and Parent, come from
    /// SurfaceObject or its own bases. A subclass is expected to override the empty virtual hooks
    /// further down and to call the createAssignmentSet builders it needs.
    /// </summary>
    public class EncoderCtrlObj : SurfaceObject
    {
        /// <summary>
        /// Key type of SvMap. EntryPointMessage and getSV cast a raw UInt16 id to this enum, and
        /// that cast succeeds for any value, so an id that is not listed simply misses the
        /// dictionary lookup instead of failing.
        /// </summary>
        public enum EncCtrlSvIds : UInt16
        {
            Dummy                   //Dummy placeholder for now
        };

        /// <summary>
        /// Gives names to the sixteen EQ control positions. VerticalEncoderNumber lists one of
        /// these names for each vertical encoder position, and UpdateEQFreqencyEncoders switches on
        /// those names to pick each encoder's range. The numeric values themselves are never used
        /// as array indices in this class.
        /// </summary>
        public enum EncoderObjNumbers : ushort
        {   //update these as subscriptions are updated
            HPF_Freq = 0, // Indices used to lookup galritra ids in functions in this class
            HPBlank = 1,
            LF_Gain = 2,
            LF_Freq = 3,
            LF_Q = 4,
            LMF_Gain = 5,
            LMF_Freq = 6,
            LMF_Q = 7,
            HMF_Gain = 8,
            HMF_Freq = 9,
            HMF_Q = 10,
            HF_Gain = 11,
            HF_Freq = 12,
            HF_Q = 13,
            LPBlank = 14,
            LPF_Freq = 15

        }

        /// <summary>
        /// Read by UpdateAssignmentSetPan to choose an encoder mode, and reported by
        /// ReturnOutputPanTypes: DelayControl only for the output-extension strip, PanControl in
        /// every other case. NoClick matches no switch case, so it falls to the default branches
        /// and acts like PanControl.
        /// </summary>
        public enum PanSwitchStates : int { NoClick = 0, PanControl = 1, WidthControl = 2, DelayControl = 3 };

        public delegate void UpdateEncoders();

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode;
        /// <summary>
        /// Sixteen is the length of every horizontal EQ table below, so the horizontal loops may
        /// cover at most this many encoders.
        /// </summary>
        protected const int HorizEncoderCount = 16;
        /// <summary>
        /// Also used directly as encoder index 12 in the horizontal branch of
        /// UpdateEQFreqencyEncoders, where position 12 is the HF frequency encoder. Changing this
        /// constant therefore moves that range onto a different encoder.
        /// </summary>
        protected const int VertEncoderCount = 12;

        /// <summary>
        /// Looked up by EntryPointMessage and getSV. Both use TryGetValue, so a missing key gives
        /// null rather than an exception.
        /// </summary>
        public Dictionary<EncCtrlSvIds, StateVars> SvMap = new Dictionary<EncCtrlSvIds, StateVars>();

        /// <summary>
        /// The encoder array passed to the most recent EQ, mic-gain, pan or bus-follow builder. The
        /// Find*Type and Update* methods index it by strip slot, and the single-assignment methods
        /// overwrite one entry. It must therefore be set before any of those run; otherwise they
        /// throw NullReferenceException, which the mutex-guarded callers catch and print.
        /// </summary>
        private EncoderSwObj[] EncoderArrayCtl;
        /// <summary>
        /// The set that the most recent storing builder produced. The Update* methods remove and
        /// add bindings on this set directly. createAssignmentSetInputGainTrimCtrl,
        /// createAssignmentSetPanCtrl, createAssignmentSetBusEncoders and the two pass-through FX
        /// builders leave it unchanged.
        /// </summary>
        private AssignmentSet CurrentSetCtl;


        /// <summary>
        /// Channel number shown on the first encoder slot, set by createAssignmentSetMicGain and
        /// createAssignmentSetPan. Slots are derived as channel minus this value, plus
        /// ScreenOffsett when CustomScreenSideIsLeft. For example, channel 21 with LeftChannelIndex
        /// 16 lands on slot 5, or on slot 9 with a screen offset of 4 on the left side.
        /// </summary>
        private ushort LeftChannelIndex = 0;
        /// <summary>
        /// Encoders that currently hold the mic-gain roll subscription made with the numbers 11 and
        /// 4. The list lets the Remove methods unsubscribe exactly those encoders before a rebuild,
        /// and lets the Add methods skip removal when it is empty.
        /// </summary>
        private List<EncoderSwObj> MicSwitcheEncoders = new List<EncoderSwObj>();
        /// <summary>
        /// Encoders holding a pan roll subscription: 11 and 5 for input channels, 11 and 20 for
        /// outputs. The list does not record which pair was used, so every removal undoes both
        /// pairs.
        /// </summary>
        private List<EncoderSwObj> PanSwitcheEncoders = new List<EncoderSwObj>();
        private DeviceManager m_DeviceManager;
        /// <summary>
        /// Static, so one lock covers pan changes from every EncoderCtrlObj instance in the
        /// process. A System.Threading.Mutex belongs to the thread that acquired it and is
        /// re-entrant for that thread. Other threads wait up to the 5-second timeout the callers
        /// pass to WaitOne, and ReleaseMutex must run on the acquiring thread.
        /// </summary>
        private static readonly Mutex PanEncoderAssignmentMutex = new Mutex(); 
        /// <summary>
        /// Guards the mic-gain builders and updates in the same way. It is independent of the pan
        /// lock: each lock serializes only the methods that take it.
        /// </summary>
        private static readonly Mutex MicGainEncoderAssignmentMutex = new Mutex();

        /// <summary>
        /// Field initializers, including SvMap's, run before this body. Entries added later, for
        /// example in a subclass constructor body, do not get their Parent set by this loop.
        /// </summary>
        public EncoderCtrlObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
            foreach (KeyValuePair<EncCtrlSvIds, StateVars> de in SvMap)
            {
                StateVars sv = de.Value;
                sv.Parent = this;
            }
        }

        /// <summary>
        /// Source of the mapping objects, screen offset, side flag, window state, bus maps and the
        /// object-name map used by every builder and lookup in this class.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        private int offset = 0;
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }



        /// <summary>
        /// Vertical-layout ids for positions 0 to 17: LPF first, two NONE gaps, then HF, HMF, LMF
        /// and LF as gain/frequency/Q triples, two more gaps, and HPF last. Position k here lines
        /// up with position k in InputEQVertPressHold, VertEncoderModes and VerticalEncoderNumber,
        /// so all four tables must be edited together. Encoder i reads position i + EncoderOffset,
        /// so EncoderOffset plus NumberofVerticalEncoders may not exceed 18.
        /// </summary>
        private StateVariableIDs.InputChannelSvIds[] InputEQVert = new StateVariableIDs.InputChannelSvIds[]{
            StateVariableIDs.InputChannelSvIds.InputLpfFreqAdv, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqHfGain, StateVariableIDs.InputChannelSvIds.InputEqHfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqHfQ,
            StateVariableIDs.InputChannelSvIds.InputEqHmfGain, StateVariableIDs.InputChannelSvIds.InputEqHmfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqHmfQ, StateVariableIDs.InputChannelSvIds.InputEqLmfGain, StateVariableIDs.InputChannelSvIds.InputEqLmfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqLmfQ,
            StateVariableIDs.InputChannelSvIds.InputEqLfGain, StateVariableIDs.InputChannelSvIds.InputEqLfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqLfQ, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputHpfFreqAdv};

        /// <summary>
        /// Same layout and position rules as InputEQVert, holding the output channel's ids.
        /// </summary>
        private StateVariableIDs.OutputChannelSvIds[] OutputEQVert = new StateVariableIDs.OutputChannelSvIds[]{
            StateVariableIDs.OutputChannelSvIds.OutputLpfFreqAdv, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqHfGain, StateVariableIDs.OutputChannelSvIds.OutputEqHfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqHfQ,
            StateVariableIDs.OutputChannelSvIds.OutputEqHmfGain, StateVariableIDs.OutputChannelSvIds.OutputEqHmfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqHmfQ, StateVariableIDs.OutputChannelSvIds.OutputEqLmfGain, StateVariableIDs.OutputChannelSvIds.OutputEqLmfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqLmfQ,
            StateVariableIDs.OutputChannelSvIds.OutputEqLfGain, StateVariableIDs.OutputChannelSvIds.OutputEqLfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqLfQ, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputHpfFreqAdv};

        /// <summary>
        /// Press-and-hold ids for the same eighteen positions; NONE means no press binding. In each
        /// band the gain position carries the band's flat switch, the frequency position carries
        /// its Q flat switch, and the Q position is NONE. LPF and HPF carry their Q flat switches.
        /// </summary>
        private StateVariableIDs.InputChannelSvIds[] InputEQVertPressHold = new StateVariableIDs.InputChannelSvIds[]{
            StateVariableIDs.InputChannelSvIds.InputLpfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqHfFlatSw, StateVariableIDs.InputChannelSvIds.InputEqHfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE,
            StateVariableIDs.InputChannelSvIds.InputEqHmfFlatSw, StateVariableIDs.InputChannelSvIds.InputEqHmfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqLmfFlatSw, StateVariableIDs.InputChannelSvIds.InputEqLmfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE,
            StateVariableIDs.InputChannelSvIds.InputEqLfFlatSw, StateVariableIDs.InputChannelSvIds.InputEqLfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputHpfQFlatSw};

        /// <summary>
        /// Output counterpart of InputEQVertPressHold, matching it position for position.
        /// </summary>
        private StateVariableIDs.OutputChannelSvIds[] OutputEQVertPressHold = new StateVariableIDs.OutputChannelSvIds[]{
            StateVariableIDs.OutputChannelSvIds.OutputLpfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqHfFlatSw, StateVariableIDs.OutputChannelSvIds.OutputEqHfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE,
            StateVariableIDs.OutputChannelSvIds.OutputEqHmfFlatSw, StateVariableIDs.OutputChannelSvIds.OutputEqHmfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqLmfFlatSw, StateVariableIDs.OutputChannelSvIds.OutputEqLmfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE,
            StateVariableIDs.OutputChannelSvIds.OutputEqLfFlatSw, StateVariableIDs.OutputChannelSvIds.OutputEqLfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputHpfQFlatSw};

        /// <summary>
        /// Mode for each vertical position. Read against InputEQVert: the LPF and HPF ends and each
        /// band frequency get LogControl, each gain gets FreqControl, each Q gets QControl, and the
        /// NONE gaps get FreqControl.
        /// </summary>
        private EncoderSwObj.EncoderModes[] VertEncoderModes = new EncoderSwObj.EncoderModes[]
                                                                    {   EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.FreqControl,
                                                                        EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl, 
                                                                        EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl, 
                                                                        EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl, 
                                                                        EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl,
                                                                        EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.LogControl
                                                                    };

        /// <summary>
        /// Names each vertical position for UpdateEQFreqencyEncoders. The blank names sit where the
        /// id tables hold NONE, and the range switch has no case for them, so those encoders keep
        /// their previous range.
        /// </summary>
        public EncoderObjNumbers[] VerticalEncoderNumber = new EncoderObjNumbers[]{EncoderObjNumbers.LPF_Freq,EncoderObjNumbers.LPBlank,EncoderObjNumbers.LPBlank,EncoderObjNumbers.HF_Gain,
            EncoderObjNumbers.HF_Freq,EncoderObjNumbers.HF_Q,EncoderObjNumbers.HMF_Gain,EncoderObjNumbers.HMF_Freq,
            EncoderObjNumbers.HMF_Q,EncoderObjNumbers.LMF_Gain,EncoderObjNumbers.LMF_Freq,EncoderObjNumbers.LMF_Q,
            EncoderObjNumbers.LF_Gain,EncoderObjNumbers.LF_Freq,EncoderObjNumbers.LF_Q,EncoderObjNumbers.HPBlank,
            EncoderObjNumbers.HPBlank,EncoderObjNumbers.HPF_Freq};

        /// <summary>
        /// The horizontal order runs the other way: HPF at position 0, a gap at 1, LF, LMF, HMF and
        /// HF triples at 2 to 13, a gap at 14, and LPF at 15. The horizontal branches force the
        /// offset to 0, and the fixed encoder indices in UpdateEQFreqencyEncoders assume exactly
        /// this order.
        /// </summary>
        private StateVariableIDs.InputChannelSvIds[] InputEQHoriz = new StateVariableIDs.InputChannelSvIds[]{
                StateVariableIDs.InputChannelSvIds.InputHpfFreqAdv, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqLfGain, StateVariableIDs.InputChannelSvIds.InputEqLfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqLfQ, StateVariableIDs.InputChannelSvIds.InputEqLmfGain,
                StateVariableIDs.InputChannelSvIds.InputEqLmfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqLmfQ, StateVariableIDs.InputChannelSvIds.InputEqHmfGain, StateVariableIDs.InputChannelSvIds.InputEqHmfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqHmfQ, StateVariableIDs.InputChannelSvIds.InputEqHfGain,
                StateVariableIDs.InputChannelSvIds.InputEqHfFreqAdv, StateVariableIDs.InputChannelSvIds.InputEqHfQ, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputLpfFreqAdv};

        /// <summary>
        /// Output counterpart of InputEQHoriz, matching it position for position.
        /// </summary>
        private StateVariableIDs.OutputChannelSvIds[] OutputEQHoriz = new StateVariableIDs.OutputChannelSvIds[]{
                StateVariableIDs.OutputChannelSvIds.OutputHpfFreqAdv, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqLfGain, StateVariableIDs.OutputChannelSvIds.OutputEqLfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqLfQ, StateVariableIDs.OutputChannelSvIds.OutputEqLmfGain,
                StateVariableIDs.OutputChannelSvIds.OutputEqLmfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqLmfQ, StateVariableIDs.OutputChannelSvIds.OutputEqHmfGain, StateVariableIDs.OutputChannelSvIds.OutputEqHmfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqHmfQ, StateVariableIDs.OutputChannelSvIds.OutputEqHfGain,
                StateVariableIDs.OutputChannelSvIds.OutputEqHfFreqAdv, StateVariableIDs.OutputChannelSvIds.OutputEqHfQ, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputLpfFreqAdv};

        /// <summary>
        /// Horizontal press ids, following the vertical pattern: gain → flat switch, frequency → Q
        /// flat switch, Q → NONE, and the Q flat switch at each filter end.
        /// </summary>
        private StateVariableIDs.InputChannelSvIds[] InputEQHorizPressHold = new StateVariableIDs.InputChannelSvIds[]{
                StateVariableIDs.InputChannelSvIds.InputHpfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqLfFlatSw, StateVariableIDs.InputChannelSvIds.InputEqLfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqLmfFlatSw,
                StateVariableIDs.InputChannelSvIds.InputEqLmfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqHmfFlatSw, StateVariableIDs.InputChannelSvIds.InputEqHmfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputEqHfFlatSw,
                StateVariableIDs.InputChannelSvIds.InputEqHfQFlatSw, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.NONE, StateVariableIDs.InputChannelSvIds.InputLpfQFlatSw };

        /// <summary>
        /// Output counterpart of InputEQHorizPressHold.
        /// </summary>
        private StateVariableIDs.OutputChannelSvIds[] OutputEQHorizPressHold = new StateVariableIDs.OutputChannelSvIds[]{
                StateVariableIDs.OutputChannelSvIds.OutputHpfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqLfFlatSw, StateVariableIDs.OutputChannelSvIds.OutputEqLfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqLmfFlatSw,
                StateVariableIDs.OutputChannelSvIds.OutputEqLmfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqHmfFlatSw, StateVariableIDs.OutputChannelSvIds.OutputEqHmfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputEqHfFlatSw,
                StateVariableIDs.OutputChannelSvIds.OutputEqHfQFlatSw, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.NONE, StateVariableIDs.OutputChannelSvIds.OutputLpfQFlatSw };

        /// <summary>
        /// Read against InputEQHoriz: HPF, LPF and band frequencies get LogControl, gains get
        /// FreqControl, Q positions get QControl, and the two gaps get FreqControl.
        /// </summary>
        private EncoderSwObj.EncoderModes[] HorizEncoderModes = new EncoderSwObj.EncoderModes[]
                                                                    {   EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.FreqControl,
                                                                        EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl, EncoderSwObj.EncoderModes.FreqControl,
                                                                        EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl, EncoderSwObj.EncoderModes.FreqControl,
                                                                        EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl, EncoderSwObj.EncoderModes.FreqControl,
                                                                        EncoderSwObj.EncoderModes.LogControl, EncoderSwObj.EncoderModes.QControl, EncoderSwObj.EncoderModes.FreqControl, EncoderSwObj.EncoderModes.LogControl
                                                                    };

        /// <summary>
        /// FreqBand1 to FreqBand6 serve as row numbers into FreqBandMapRefMinMax. In the
        /// non-classic layout FreqBand1 bounds HPF, FreqBand2 to FreqBand5 bound LF to HF, and
        /// FreqBand6 bounds LPF.
        /// </summary>
        public enum encoderEqControlType : int { FreqBand1 = 0, FreqBand2 = 1, FreqBand3 = 2, FreqBand4 = 3, FreqBand5 = 4, FreqBand6 = 5, GainControl = 6, QControl = 7 };


        /// <summary>
        /// Sets the encoder's mode first and then binds the encoder, by its name, to the given id
        /// of the FX object. The caller sets the range afterwards.
        /// </summary>
        private void AssignFxEncoder(AssignmentSet CurrentSet, EncoderSwObj Encoder, string EncoderName, string objectname, UInt16 SvId, EncoderSwObj.EncoderModes Mode)
        {
            Encoder.EncoderMode = Mode;
            // Each FX turn binding uses the numbers 9 and 8 with Add and ON_CHANGE, the same pair
            // the EQ, gain and pan builders use for their turn bindings.
            CurrentSet.AddAssignment(EncoderName, objectname, SvId, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
        }

        /// <summary>
        /// Binds encoders 2, 1, 4 and 3 to ids 2, 3, 5 and 6 of the FX object, and is shared by all
        /// three effect types in createAssignmentSetFXRight. Encoders 2 and 4 get LogControl with
        /// ranges 1500–15000 and 20–200; encoders 1 and 3 get FreqControl with −18 to 18. The
        /// effect-specific encoders in the caller use slots 5 to 9, so these four keep their
        /// settings.
        /// </summary>
        private void AssignFxCommonEncoders(AssignmentSet CurrentSet, string objectname, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            AssignFxEncoder(CurrentSet, EncoderArray[2], EncoderNames[2], objectname, 2, EncoderSwObj.EncoderModes.LogControl);
            EncoderArray[2].SetMinMaxValues(1500f, 15000f);
            AssignFxEncoder(CurrentSet, EncoderArray[1], EncoderNames[1], objectname, 3, EncoderSwObj.EncoderModes.FreqControl);
            EncoderArray[1].SetMinMaxValues(-18f, 18f);
            AssignFxEncoder(CurrentSet, EncoderArray[4], EncoderNames[4], objectname, 5, EncoderSwObj.EncoderModes.LogControl);
            EncoderArray[4].SetMinMaxValues(20f, 200f);
            AssignFxEncoder(CurrentSet, EncoderArray[3], EncoderNames[3], objectname, 6, EncoderSwObj.EncoderModes.FreqControl);
            EncoderArray[3].SetMinMaxValues(-18f, 18f);
        }

        /// <summary>
        /// Unlike the EQ and gain builders, an existing set is not reused. It is deactivated,
        /// emptied and then replaced by a new object, so the caller must keep the returned set
        /// rather than the one it passed in.
        /// </summary>
        public AssignmentSet createAssignmentSetFXLower(AssignmentSet CurrentSet, string objectname, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("FX Assignment Lower", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
                CurrentSet = new AssignmentSet("FX Assignment Lower", MyDeviceManager);
            }

            // The FxUnitName prefix turns the passed name into the target object's name. The same
            // suffix therefore addresses a different object in the modulation, delay and reverb
            // builders, which each use their own prefix.
            objectname = FxUnitName + objectname;

            // Encoders 11, 8, 5 and 15 follow ids 27, 28, 29 and 24, each with a range from
            // DspDriver.Min_dBs to 10. Encoders 13 and 14 follow ids 23 and 22 in PanControl and
            // get no range here, so they keep whatever range they had.
            AssignFxEncoder(CurrentSet, EncoderArray[11], EncoderNames[11], objectname, 27, EncoderSwObj.EncoderModes.FreqControl);
            EncoderArray[11].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            AssignFxEncoder(CurrentSet, EncoderArray[8], EncoderNames[8], objectname, 28, EncoderSwObj.EncoderModes.FreqControl);
            EncoderArray[8].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            AssignFxEncoder(CurrentSet, EncoderArray[5], EncoderNames[5], objectname, 29, EncoderSwObj.EncoderModes.FreqControl);
            EncoderArray[5].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            AssignFxEncoder(CurrentSet, EncoderArray[13], EncoderNames[13], objectname, 23, EncoderSwObj.EncoderModes.PanControl);
            AssignFxEncoder(CurrentSet, EncoderArray[14], EncoderNames[14], objectname, 22, EncoderSwObj.EncoderModes.PanControl);
            AssignFxEncoder(CurrentSet, EncoderArray[15], EncoderNames[15], objectname, 24, EncoderSwObj.EncoderModes.FreqControl);
            EncoderArray[15].SetMinMaxValues(DspDriver.Min_dBs, 10f);

            // The unit is found by SingleFxUnitName, not by the prefixed object name, in order to
            // read its feed-enable flags. If the map has no such entry, bo stays null, the cast
            // passes null through, and the Feed1 read throws out of this method because nothing
            // here catches it.
            BaseObject bo;
            MyDeviceManager.ObjectNameMap.TryGetValue(SingleFxUnitName, out bo);
            SingleFxUnitSurfaceObj FxUnit = (SingleFxUnitSurfaceObj)bo;

            // Convert.ToBoolean treats any nonzero Data as enabled, and only then is encoder 1
            // bound to id 35. With the feed off, encoder 1 gets no binding in this set.
            if (Convert.ToBoolean(FxUnit.Feed1_EnabledSv.Data))
            {
                AssignFxEncoder(CurrentSet, EncoderArray[1], EncoderNames[1], objectname, 35, EncoderSwObj.EncoderModes.FreqControl);
                EncoderArray[1].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            }

            // Same rule for the second feed: only when it is enabled is encoder 2 bound to id 38.
            if (Convert.ToBoolean(FxUnit.Feed2_EnabledSv.Data))
            {
                AssignFxEncoder(CurrentSet, EncoderArray[2], EncoderNames[2], objectname, 38, EncoderSwObj.EncoderModes.FreqControl);
                EncoderArray[2].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            }

            // Stored so that later single-strip updates act on this set.
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// The new set is created under the name "FX Assignment Left". An existing set is
        /// deactivated, emptied and replaced, exactly as in createAssignmentSetFXLower.
        /// </summary>
        public AssignmentSet createAssignmentSetFXRight(AssignmentSet CurrentSet, string objectname, string FXName, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("FX Assignment Left", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
                CurrentSet = new AssignmentSet("FX Assignment Left", MyDeviceManager);
            }

            // FXName selects both the effect type and the object-name prefix. A name that matches
            // no case leaves the new set empty, yet it is still stored and returned, so the
            // encoders end up with no FX bindings at all.
            switch (FXName)
            {
                // On top of the four common encoders: encoders 6 and 7 follow ids 11 and 12 in
                // RateControl with 50–200, and encoder 9 follows id 8 in DelayControl with 0–100.
                case "SingleFxModulation":
                    objectname = FxModulationName + objectname;
                    AssignFxCommonEncoders(CurrentSet, objectname, EncoderArray, EncoderNames);
                    AssignFxEncoder(CurrentSet, EncoderArray[6], EncoderNames[6], objectname, 11, EncoderSwObj.EncoderModes.RateControl);
                    EncoderArray[6].SetMinMaxValues(50f, 200f);
                    AssignFxEncoder(CurrentSet, EncoderArray[7], EncoderNames[7], objectname, 12, EncoderSwObj.EncoderModes.RateControl);
                    EncoderArray[7].SetMinMaxValues(50f, 200f);
                    AssignFxEncoder(CurrentSet, EncoderArray[9], EncoderNames[9], objectname, 8, EncoderSwObj.EncoderModes.DelayControl);
                    EncoderArray[9].SetMinMaxValues(0f, 100f);
                    break;

                // On top of the common encoders: encoder 5 follows id 11 in DelayControl with
                // 0–15. Encoders 6, 8 and 7 follow ids 10, 13 and 12 in TimeControl with ranges
                // 40–240, 0–90 and 0–2000.
                case "SingleFxDelay":
                    objectname = FxDelayName + objectname;
                    AssignFxCommonEncoders(CurrentSet, objectname, EncoderArray, EncoderNames);
                    AssignFxEncoder(CurrentSet, EncoderArray[5], EncoderNames[5], objectname, 11, EncoderSwObj.EncoderModes.DelayControl);
                    EncoderArray[5].SetMinMaxValues(0f, 15f);
                    AssignFxEncoder(CurrentSet, EncoderArray[6], EncoderNames[6], objectname, 10, EncoderSwObj.EncoderModes.TimeControl);
                    EncoderArray[6].SetMinMaxValues(40f, 240f);
                    AssignFxEncoder(CurrentSet, EncoderArray[8], EncoderNames[8], objectname, 13, EncoderSwObj.EncoderModes.TimeControl);
                    EncoderArray[8].SetMinMaxValues(0f, 90f);
                    AssignFxEncoder(CurrentSet, EncoderArray[7], EncoderNames[7], objectname, 12, EncoderSwObj.EncoderModes.TimeControl);
                    EncoderArray[7].SetMinMaxValues(0f, 2000f);
                    break;

                // On top of the common encoders: encoder 7 follows id 11 with 0–15 and encoder 9
                // follows id 8 with 0–100, both in DelayControl. Reverb uses no RateControl or
                // TimeControl encoder.
                case "SingleFxReverb":
                    objectname = FxReverbName + objectname;
                    AssignFxCommonEncoders(CurrentSet, objectname, EncoderArray, EncoderNames);
                    AssignFxEncoder(CurrentSet, EncoderArray[7], EncoderNames[7], objectname, 11, EncoderSwObj.EncoderModes.DelayControl);
                    EncoderArray[7].SetMinMaxValues(0f, 15f);
                    AssignFxEncoder(CurrentSet, EncoderArray[9], EncoderNames[9], objectname, 8, EncoderSwObj.EncoderModes.DelayControl);
                    EncoderArray[9].SetMinMaxValues(0f, 100f);
                    break;
            }

            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// Returns the set passed in without touching it or any encoder, and leaves CurrentSetCtl
        /// as it was.
        /// </summary>
        public AssignmentSet createAssignmentSetFXLeft(AssignmentSet CurrentSet, string objectname, string FXName, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            return CurrentSet;
        }

        /// <summary>
        /// Same pass-through as createAssignmentSetFXLeft.
        /// </summary>
        public AssignmentSet createAssignmentSetFXUpper(AssignmentSet CurrentSet, string objectname, string FXName, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            return CurrentSet;
        }

        /// <summary>
        /// StateVars messages go to DecodeMessage together with the SvMap entry for the message's
        /// parameter id, or with null when there is no entry. Every other message type goes to the
        /// base handler. An exception from either path is reported through Globals.ReportMsgError
        /// and swallowed, and the method returns 0 in every case.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {

            try
            {
                if (message.MessageType == Message.eMsgType.StateVars)
                {
                    UInt16 index = message.SvParamID;  // Use for U16 style hash tables

                    StateVars sv;
                    // The cast to EncCtrlSvIds never fails for a UInt16, so an unknown id only
                    // misses the lookup and DecodeMessage receives null.
                    SvMap.TryGetValue((EncCtrlSvIds)index, out sv); // general Sv handler
                    DecodeMessage(message, sv);
                }
                else base.EntryPointMessage(message);
            }
            catch (Exception ex)
            {
                Galritra.Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns the entry. When the number is missing it first writes a log line under the
        /// process name from ClassSettings and then returns null, so callers must handle null.
        /// </summary>
        public override StateVars getSV(UInt16 SvNumber)
        { //Use for SC (Scroll) to get state variable.
            StateVars sv;
            SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out sv);
            if (sv == null)
                Logger.Write(string.Format("Can't find SV "), ClassSettings.Default.ProcessName);
            return sv;
        }

        // this is a helper function to set the users assignment set. 
        //please inherit this class and call the createAssignmentSetXXX you need

        //to empty set and fill with new data dependent on ctrlmode...
        //MA : CTRL_MODE_
        //	FX : FX_MASTER
        //	IG : INPUT_GAIN
        //	IP : EQ_INPUT
        //	OP : EQ_OUTPUT
        //	DY : DYNAMICS

        //this method seems strange, however we have to account for the hardware constraint that 16 encoders
        //share a single encoder mode. Therefore it might happen that some controller one expects a certain response to operation
        //of an encoder that will fail because fifteen other encoders share the same operation mode.
        //say we want to set 15 assignments and one operation gives us minmax values depending on number of cuts of
        //low pass filter .. minmax might be not constant within the group of encoders..
        //a possible setting is to leave the encoder inactive until we check on what type of set we have.

        public virtual void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool output, string FXNum = "")
        {

        }

        /// <summary>
        /// Empty in this class. A subclass that needs this behaviour must override it; calling the
        /// base version does nothing.
        /// </summary>
        public virtual void FindEncoderMode()
        {

        }

        /// <summary>
        /// Empty hook: the base version ignores the mode it is given.
        /// </summary>
        public virtual void ResetEncoderMode(EncoderControllerModes EncoderMode)
        {
        }

        /// <summary>
        /// Empty hook: the base version neither locks nor unlocks anything.
        /// </summary>
        public virtual void LockEncoders(bool IsLocked)
        {

        }

        /// <summary>
        /// The base version creates no sub-objects and returns StartingHandle unchanged, meaning no
        /// handles were used.
        /// </summary>
        public virtual UInt16 setupSubObjects(UInt16 StartingHandle, string Name)
        {
            UInt16 handle = StartingHandle;
            return handle;
        }

        /// <summary>
        /// Empty hook: the base version ignores datatype.
        /// </summary>
        public virtual void ShiftStripData(int datatype)
        {

        }

        /// <summary>
        /// Empty hook: the base version does not move to any strip.
        /// </summary>
        public virtual void ShiftToStrip(int stripindex, bool output = false)
        {

        }

        /// <summary>
        /// Empty hook. The classic/non-classic range choice itself lives in
        /// UpdateEQFreqencyEncoders, which the EQ builders call directly.
        /// </summary>
        public virtual void UpdateEQFrequency(bool IsClassic)
        {

        }

        /// <summary>
        /// An existing set is reused after being deactivated and emptied; otherwise a new set named
        /// after WhichSide is created. The steps run in this order: object-level bindings, then one
        /// turn binding and an optional press binding per encoder from the vertical or horizontal
        /// tables, then ranges through UpdateEQFreqencyEncoders. CurrentSetCtl is set only at the
        /// end.
        /// </summary>
        public AssignmentSet createAssignmentSetEQInput(AssignmentSet CurrentSet, string objectname, string AudioChannelName, int EncoderOffset, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide, bool IsVertical, bool IsClassic)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet(WhichSide + " EQ Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }

            // Kept for the Find*Type and Update* methods, which index this array by strip slot.
            EncoderArrayCtl = EncoderArray;


            CurrentSet.AddAssignment(objectname, AudioChannelName, 0, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);  // Clear the encoder state.. Spin

            // Binds the objectname control to the channel's EQ ids 134–162 in a fixed order. In
            // every one of these lines the third number is the second plus 25, and the second
            // numbers 1 to 25 each appear once. Each id is exactly 99 above the id on the matching
            // line of createAssignmentSetEQOutput, which repeats this list line for line.
            CurrentSet.AddAssignment(objectname, AudioChannelName, 134, 1, 26, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 135, 2, 27, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 162, 3, 28, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 158, 23, 48, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 142, 10, 35, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 160, 24, 49, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 154, 19, 44, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 149, 15, 40, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 144, 11, 36, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 138, 6, 31, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 136, 4, 29, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 137, 5, 30, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 139, 7, 32, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 140, 8, 33, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 141, 9, 34, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 145, 12, 37, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 146, 13, 38, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 147, 14, 39, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 150, 16, 41, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 151, 17, 42, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 152, 18, 43, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 155, 20, 45, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 156, 21, 46, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 157, 22, 47, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 161, 25, 50, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

            // Vertical layout: encoder i takes table position i + EncoderOffset. An offset of 6
            // starts encoder 0 on position 6 (HMF gain, FreqControl) and puts encoder 3 on
            // position 9 (LMF gain). The caller's offset is passed on unchanged to
            // UpdateEQFreqencyEncoders, so the ranges match the same positions.
            if (IsVertical)
            {
                for (int i = 0; i < NumberofVerticalEncoders; i++)
                {
                    // The mode goes onto the physical encoder i, and the binding uses that
                    // encoder's name EncoderNames[i]. EncoderArray and EncoderNames must therefore
                    // list the encoders in the same order.
                    EncoderArray[i].EncoderMode = VertEncoderModes[i + EncoderOffset];
                    // The turn binding is added for every position, including NONE positions,
                    // which are bound with NONE's numeric value, because only the press binding
                    // below checks for NONE.
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQVert[i + EncoderOffset], 9, 0x8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    if (InputEQVertPressHold[i + EncoderOffset] != StateVariableIDs.InputChannelSvIds.NONE)
                    {
                        // The branch depends on the enum member's name: an id whose name contains
                        // "Flat" gets one press binding with 4 and 4, and any other id gets two
                        // bindings with 0/0 and 1/1. Renaming a member can therefore change which
                        // branch runs.
                        if (InputEQVertPressHold[i + EncoderOffset].ToString().Contains("Flat"))
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQVertPressHold[i + EncoderOffset], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQVertPressHold[i + EncoderOffset], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQVertPressHold[i + EncoderOffset], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                    }
                }
            }
            else
            {
                // The horizontal layout always starts at table position 0. The caller's
                // EncoderOffset is overwritten, and this 0 is what reaches
                // UpdateEQFreqencyEncoders. NumberOfMultiChannelSlots must not exceed the 16
                // entries of the horizontal tables.
                EncoderOffset = 0;
                for (int i = 0; i < NumberOfMultiChannelSlots; i++)
                {
                    EncoderArray[i].EncoderMode = HorizEncoderModes[i + EncoderOffset];
                    // Same turn binding and press-binding rule as the vertical loop, reading the
                    // horizontal tables at position i.
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQHoriz[i + EncoderOffset], 9, 0x8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    if (InputEQHorizPressHold[i + EncoderOffset] != StateVariableIDs.InputChannelSvIds.NONE)
                    {
                        if (InputEQHorizPressHold[i + EncoderOffset].ToString().Contains("Flat"))
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQHorizPressHold[i + EncoderOffset], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQHorizPressHold[i + EncoderOffset], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)InputEQHorizPressHold[i + EncoderOffset], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                    }
                }
            }

            // Ranges are applied after all bindings, using the same offset and layout. IsClassic
            // selects wide shared frequency ranges or per-band ranges.
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, IsVertical, IsClassic);
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// Mirror of createAssignmentSetEQInput for an output channel. It has the same structure
        /// and the same second and third numbers, but uses output ids and the Output tables, and
        /// its first object binding uses id 1 instead of 0.
        /// </summary>
        public AssignmentSet createAssignmentSetEQOutput(AssignmentSet CurrentSet, string objectname, string AudioChannelName, int EncoderOffset, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide, bool IsVertical, bool IsClassic)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet(WhichSide + " EQ Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }

            EncoderArrayCtl = EncoderArray;

            CurrentSet.AddAssignment(objectname, AudioChannelName, 1, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);  // Clear the encoder state.. Spin

            // Ids 35–63, each 99 below the id on the matching line of createAssignmentSetEQInput.
            // The third number is again the second plus 25.
            CurrentSet.AddAssignment(objectname, AudioChannelName, 35, 1, 26, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 36, 2, 27, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 63, 3, 28, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 59, 23, 48, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 43, 10, 35, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 61, 24, 49, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 55, 19, 44, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 50, 15, 40, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 45, 11, 36, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 39, 6, 31, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 37, 4, 29, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 38, 5, 30, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 40, 7, 32, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 41, 8, 33, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 42, 9, 34, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 46, 12, 37, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 47, 13, 38, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 48, 14, 39, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 51, 16, 41, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 52, 17, 42, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 53, 18, 43, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 56, 20, 45, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 57, 21, 46, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 58, 22, 47, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            CurrentSet.AddAssignment(objectname, AudioChannelName, 62, 25, 50, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

            // Vertical handling matches the input builder step for step: encoder i reads position
            // i + EncoderOffset of OutputEQVert, OutputEQVertPressHold and VertEncoderModes.
            if (IsVertical)
            {
                for (int i = 0; i < NumberofVerticalEncoders; i++)
                {
                    EncoderArray[i].EncoderMode = VertEncoderModes[i + EncoderOffset];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQVert[i + EncoderOffset], 9, 0x8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    if (OutputEQVertPressHold[i + EncoderOffset] != StateVariableIDs.OutputChannelSvIds.NONE)
                    {
                        // The same name-based rule applies: "Flat" ids get one 4/4 press binding,
                        // any others get 0/0 and 1/1.
                        if (OutputEQVertPressHold[i + EncoderOffset].ToString().Contains("Flat"))
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQVertPressHold[i + EncoderOffset], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQVertPressHold[i + EncoderOffset], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQVertPressHold[i + EncoderOffset], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                    }
                }
            }
            else
            {
                // As in the input builder, the horizontal layout always starts at position 0,
                // whatever offset the caller passed.
                EncoderOffset = 0;
                for (int i = 0; i < NumberOfMultiChannelSlots; i++)
                {
                    EncoderArray[i].EncoderMode = HorizEncoderModes[i + EncoderOffset];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQHoriz[i + EncoderOffset], 9, 0x8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    if (OutputEQHorizPressHold[i + EncoderOffset] != StateVariableIDs.OutputChannelSvIds.NONE)
                    {
                        if (OutputEQHorizPressHold[i + EncoderOffset].ToString().Contains("Flat"))
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQHorizPressHold[i + EncoderOffset], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQHorizPressHold[i + EncoderOffset], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)OutputEQHorizPressHold[i + EncoderOffset], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        }
                    }
                }
            }


            // Ranges follow the same rules as for inputs, since the vertical and horizontal
            // position layouts are shared.
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, IsVertical, IsClassic);
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }


        /// <summary>
        /// Sets only value ranges; the callers have already set the modes. Classic gives all four
        /// band frequencies one shared span, from FreqBand2's minimum to FreqBand6's maximum, and Q
        /// 0.3–15. Non-classic confines each band to its own FreqBand row and uses Q 1–3. Gains are
        /// −18 to 18 in both styles.
        /// </summary>
        public void UpdateEQFreqencyEncoders(EncoderSwObj[] EncoderArray, int EncoderOffset, bool IsVertical, bool IsClassic)
        {

            if (IsVertical)
            {
                if (IsClassic)
                {
                    for (int i = 0; i < NumberofVerticalEncoders; i++)
                    {
                        // Switching on the position name keeps the ranges correct for any
                        // EncoderOffset. LPBlank and HPBlank have no case, so encoders on those
                        // positions keep their earlier range.
                        switch (VerticalEncoderNumber[i + EncoderOffset])
                        {
                            case EncoderObjNumbers.LF_Freq:
                                // Classic: every band frequency spans FreqBand2's minimum to
                                // FreqBand6's maximum, so all four bands can sweep the same range.
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LF_Q:
                                EncoderArray[i].SetMinMaxValues(.3f, 15f);
                                break;
                            case EncoderObjNumbers.LMF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LMF_Q:
                                EncoderArray[i].SetMinMaxValues(.3f, 15f);
                                break;
                            case EncoderObjNumbers.HMF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.HMF_Q:
                                EncoderArray[i].SetMinMaxValues(.3f, 15f);
                                break;
                            case EncoderObjNumbers.HF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.HF_Q:
                                EncoderArray[i].SetMinMaxValues(.3f, 15f);
                                break;
                            case EncoderObjNumbers.HPF_Freq:
                                // Classic HPF and LPF both span FreqBand1's minimum to FreqBand6's
                                // maximum, reaching lower than the band frequencies do.
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LPF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LF_Gain:
                            case EncoderObjNumbers.LMF_Gain:
                            case EncoderObjNumbers.HMF_Gain:
                            case EncoderObjNumbers.HF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18f, 18f);
                                break;

                        }
                    }
                }
                else
                {
                    // Non-classic: LF, LMF, HMF, HF, HPF and LPF use rows FreqBand2, 3, 4, 5, 1
                    // and 6, taking both minimum and maximum from the same row, so each control
                    // stays inside its own band.
                    for (int i = 0; i < NumberofVerticalEncoders; i++)
                    {

                        switch (VerticalEncoderNumber[i + EncoderOffset])
                        {
                            case EncoderObjNumbers.LF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LF_Q:
                                // Q narrows to 1–3 here, compared with 0.3–15 in the classic
                                // layout.
                                EncoderArray[i].SetMinMaxValues(1, 3);
                                break;
                            case EncoderObjNumbers.LMF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand3, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand3, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LMF_Q:
                                EncoderArray[i].SetMinMaxValues(1, 3);
                                break;
                            case EncoderObjNumbers.HMF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand4, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand4, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.HMF_Q:
                                EncoderArray[i].SetMinMaxValues(1, 3);
                                break;
                            case EncoderObjNumbers.HF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand5, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand5, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.HF_Q:
                                EncoderArray[i].SetMinMaxValues(1, 3);
                                break;
                            case EncoderObjNumbers.HPF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LPF_Freq:
                                EncoderArray[i].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                                break;
                            case EncoderObjNumbers.LF_Gain:
                            case EncoderObjNumbers.LMF_Gain:
                            case EncoderObjNumbers.HMF_Gain:
                            case EncoderObjNumbers.HF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18f, 18f);
                                break;

                        }
                    }
                }

            }
            else
            {
                // Horizontal indices are fixed to match InputEQHoriz: 3, 6, 9 and 12 are the LF,
                // LMF, HMF and HF frequencies, 4, 7, 10 and 13 their Q controls, 0 is HPF and 15
                // is LPF. Index 12 is written as VertEncoderCount, which equals 12. The gaps at 1
                // and 14 get no range.
                if (IsClassic)
                {
                    EncoderArray[3].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[4].SetMinMaxValues((float).3, 15);
                    EncoderArray[6].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[7].SetMinMaxValues((float).3, 15);
                    EncoderArray[9].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[10].SetMinMaxValues((float).3, 15);
                    EncoderArray[VertEncoderCount].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[13].SetMinMaxValues((float).3, 15);
                    EncoderArray[0].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[15].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                }
                else
                {
                    // Non-classic horizontal ranges: FreqBand2 to FreqBand5 for the four bands,
                    // FreqBand1 for HPF at 0, FreqBand6 for LPF at 15, and Q 1–3.
                    EncoderArray[3].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand2, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[4].SetMinMaxValues((float)1, 3);
                    EncoderArray[6].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand3, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand3, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[7].SetMinMaxValues((float)1, 3);
                    EncoderArray[9].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand4, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand4, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[10].SetMinMaxValues((float)1, 3);
                    EncoderArray[VertEncoderCount].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand5, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand5, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[13].SetMinMaxValues((float)1, 3);
                    EncoderArray[0].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand1, (int)FreqMinMaxIndex.FreqMax]);
                    EncoderArray[15].SetMinMaxValues((float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMin], (float)FreqBandMapRefMinMax[(int)encoderEqControlType.FreqBand6, (int)FreqMinMaxIndex.FreqMax]);
                }

                // The gain encoders at 2, 5, 8 and 11 get −18 to 18 whichever style is chosen.
                EncoderArray[11].SetMinMaxValues(-18f, 18f);
                EncoderArray[8].SetMinMaxValues(-18f, 18f);
                EncoderArray[2].SetMinMaxValues(-18f, 18f);
                EncoderArray[5].SetMinMaxValues(-18f, 18f);
            }
        }

        /// <summary>
        /// Rebuilds the mic-gain set for a screen of channels starting at LeftIndexChannel while
        /// holding the mic-gain lock. If the lock is not free within 5 seconds, the
        /// TimeoutException is thrown before the inner try, so the finally never releases a lock
        /// this thread did not take. The outer catch prints the stack trace and the set is
        /// returned, possibly only partly filled.
        /// </summary>
        public AssignmentSet createAssignmentSetMicGain(AssignmentSet CurrentSet, UInt16 LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
     
            try
            {
                // WaitOne with a TimeSpan returns false on timeout rather than throwing; the
                // explicit throw routes that case to the outer catch.
                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }

                try
                {

                    // An existing set has this array's mic-gain roll subscriptions removed before
                    // it is deactivated and emptied, so the encoders stop following the previous
                    // channels' switches.
                    if (CurrentSet == null)
                    {
                        CurrentSet = new AssignmentSet("Mic Gain Assignment", MyDeviceManager);
                    }
                    else
                    {
                        RemoveMicGainControl(EncoderArray);
                        CurrentSet.DeActivateSet();
                        CurrentSet.ClearSet();
                    }

                    // Both fields must be set before FindInputMicGainType runs in the loop below,
                    // because it computes the encoder slot from LeftChannelIndex and writes that
                    // slot of EncoderArrayCtl.
                    EncoderArrayCtl = EncoderArray;

                    LeftChannelIndex = LeftIndexChannel;

                    // Subscribes the roll switches first, which sets MaxRoll to 3.
                    // FindInputMicGainType runs afterwards and may lower it to 2, so this order
                    // decides the final value.
                    AddMicGainControl(LeftIndexChannel, IsOutput, EncoderArray);

                    int offset = 0;

                    if (IsOutput)
                    {
                        OutputOutputMappingObj Mapping = MyDeviceManager.O_O_MappingObj;

                        // One encoder per visible channel, NumberOfMultiChannelSlots minus
                        // ScreenOffsett of them. With 16 slots and an offset of 4, channels
                        // LeftIndexChannel to LeftIndexChannel + 11 use encoders 4–15 when the
                        // custom screen side is left, and encoders 0–11 otherwise.
                        for (int i = 0; i < NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett; i++)
                        {
                            offset = i;
                            // check for my encoders now on the other display - adjust to correct encoders
                            if (MyDeviceManager.CustomScreenSideIsLeft)
                                offset = i + MyDeviceManager.ScreenOffsett;

                            // The channel number is mapped through O_O_MappingObj before
                            // getScrollOrderOutputChannelNames turns it into a name. The turn
                            // binding is id 9 and the press binding is id 14.
                            CurrentSet.AddAssignment(EncoderNames[offset], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + LeftIndexChannel))), 9, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            CurrentSet.AddAssignment(EncoderNames[offset], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + LeftIndexChannel))), 14, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);


                            // Output encoders get their mode and range directly here; input
                            // encoders get theirs from FindInputMicGainType.
                            EncoderArray[offset].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                            EncoderArray[offset].SetMinMaxValues(-20f, 20f);
                        }
                    }
                    else
                    {
                        InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;
                        UInt16 ctrlindex = 0;

                        for (int fxhelper1 = 0; fxhelper1 < NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett; fxhelper1++)
                        {
                            offset = fxhelper1;

                            // check for my encoders now on the other display - adjust to correct encoders
                            if (MyDeviceManager.CustomScreenSideIsLeft)
                                offset = fxhelper1 + MyDeviceManager.ScreenOffsett;

                            ctrlindex = (UInt16)((fxhelper1 + LeftIndexChannel));
                            // FindInputMicGainType picks the id from the channel's socket types
                            // and, as a side effect, sets the encoder's mode, range and MaxRoll.
                            // Only ids 55, 56 and 77 get the extra press binding to id 81.
                            UInt16 micgaintype = FindInputMicGainType(ctrlindex);
                            // The binding targets the mapped input channel's name, while the
                            // lookup above reads the control object at the unmapped index from
                            // IpCtlObjArray.
                            CurrentSet.AddAssignment(EncoderNames[offset], (string)SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)], micgaintype, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                            switch (micgaintype)
                            {
                                case 55:
                                case 56:
                                case 77:
                                    CurrentSet.AddAssignment(EncoderNames[offset], (string)SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)], 81, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                                    break;
                            }
                        }
                    }

                    CurrentSetCtl = CurrentSet;

                }
                finally
                {
                    // Ensure that the mutex is released.
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }
            } catch (Exception ex)
            {
                // The failure only reaches the console; the caller still receives CurrentSet.
                Console.WriteLine(ex.StackTrace);
            }

            return CurrentSet;
        }


        /// <summary>
        /// Rebinds a single encoder under the mic-gain lock instead of a whole screen.
        /// EncoderArrayCtl must already exist, because its slot encnumber is overwritten with
        /// Encoder. LeftChannelIndex is left unchanged, so for normal strips FindInputMicGainType
        /// still computes the slot from the last full rebuild; encnumber should equal that slot so
        /// the mode lands on this encoder.
        /// </summary>
        public AssignmentSet CreateSingleMicGainAssignment(AssignmentSet CurrentSet, UInt16 ChannelNumber, bool IsOutput, int encnumber, int custnumber, EncoderSwObj Encoder, string EncoderName, bool IsCustom = false)
        {

            try
            {
                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }

                try
                {
                    if (CurrentSet == null)
                    {
                        CurrentSet = new AssignmentSet("Mic Gain Assignment", MyDeviceManager);
                    }
                    else
                    {
                        // Drops only this encoder's mic roll subscription; other encoders in the
                        // list keep theirs.
                        RemoveSingleMicGainControl(Encoder);

                        // Calls RemoveandDeactivateAssignment for this encoder name at least once
                        // and repeats while it returns 1. This clears every binding the encoder
                        // had in the set, just as the while loops in the Update methods do.
                        for (int i = 1; i == 1; i = CurrentSet.RemoveandDeactivateAssignment(EncoderName)) ;
                    }

                    // A null EncoderArrayCtl throws here, after the encoder's old bindings are
                    // already gone. The outer catch prints the exception.
                    EncoderArrayCtl[encnumber] = Encoder;

                    // Subscribes before the id lookup, so the MaxRoll of 2 that
                    // FindInputMicGainType can choose overrides the 3 set here.
                    AddSingleMicGainControl(ChannelNumber, IsOutput, Encoder, IsCustom, custnumber);


                    if (IsOutput)
                    {
                        OutputOutputMappingObj Mapping = MyDeviceManager.O_O_MappingObj;
                        // Bindings are added and activated one by one, rather than being collected
                        // and activated with the set.
                        CurrentSet.AddandActivateAssignment(EncoderName, getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel(ChannelNumber)), 9, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        CurrentSet.AddandActivateAssignment(EncoderName, getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel(ChannelNumber)), 14, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        Encoder.EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                        Encoder.SetMinMaxValues(-20f, 20f);

                    }
                    else
                    {
                        InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;
                        UInt16 ctrlindex = ChannelNumber;

                        // Custom strips look up the name by the raw channel number instead of
                        // going through the input mapping that normal strips use.
                        string useName = SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)];
                        if (IsCustom)
                            useName = SystemInputChannelNames[ctrlindex];

                        // custnumber serves as the strip location. It decides the encoder slot and
                        // the "Custom Input" object name only when IsCustom is set.
                        UInt16 micgaintype = FindInputMicGainType(ctrlindex, custnumber, IsCustom);

                        CurrentSet.AddandActivateAssignment(EncoderName, useName, micgaintype, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                        switch (micgaintype)
                        {
                            case 55:
                            case 56:
                            case 77:
                                CurrentSet.AddandActivateAssignment(EncoderName, useName,
                                    81, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                                break;

                        }

                    }

                    CurrentSetCtl = CurrentSet;
                }
                finally
                {
                    // Ensure that the mutex is released.
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return CurrentSet;
        }


        /// <summary>
        /// Chooses the id that an input's gain encoder follows, using the channel's stereo mode and
        /// its left and right socket types. As side effects it sets that encoder's MaxRoll, mode
        /// and range, clears the control object's FromEncoder flag, and for stereo channels resets
        /// the encoder's switch state 11. The result is 650 exactly when the left socket is not
        /// connected and, for stereo, the right socket is not a mic type.
        /// </summary>
        public UInt16 FindInputMicGainType(UInt16 index, int striplocation = 0, bool Iscustom = false)
        {

            UInt16 micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputLineGain;
            StateVars sv;
            InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;
            bool IsStereo = false;
            // Slot for a normal strip: channel minus LeftChannelIndex, plus ScreenOffsett when the
            // custom screen side is left. For example, index 20 with LeftChannelIndex 16 and an
            // offset of 4 on the left side gives slot 8.
            int offset = index - LeftChannelIndex;
            if (MyDeviceManager.CustomScreenSideIsLeft)
                offset = index - LeftChannelIndex + MyDeviceManager.ScreenOffsett;


            InputChannelCtrlObj InputCtrl = MyDeviceManager.IpCtlObjArray[index];

            // Custom strips ignore the channel offset. The slot is striplocation on the left side,
            // or striplocation + MaxInputChannels − ScreenOffsett otherwise, and the control
            // object becomes the "Custom Input" entry. IpCtlObjArray[index] is read first
            // regardless, so index must be valid for that array here too.
            if (Iscustom)
            {
                if (MyDeviceManager.CustomScreenSideIsLeft)
                {
                    offset = striplocation;
                }
                else
                {
                    offset = striplocation + MaxInputChannels - MyDeviceManager.ScreenOffsett;
                }
                BaseObject bt;
                string name = "Custom Input" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(name, out bt);
                InputCtrl = (InputChannelCtrlObj)bt;
            }

            // GetSocketMode(true) gives the value kept as the left socket type and
            // GetSocketMode(false) the right; both are narrowed to bytes and compared with
            // InputChannelSocketTypes values.
            byte SocketModeLeft = (byte)InputCtrl.GetSocketMode(true);
            byte SocketModeRight = (byte)InputCtrl.GetSocketMode(false);
            InputCtrl.FromEncoder = false;
            int ctrlindex = index - LeftChannelIndex;
            IsStereo = InputCtrl.InputChannelStereoMode;
            bool MicGain = true;
            // Default roll limit is 3; only the branches below that assign 2 change it.
            EncoderArrayCtl[offset].MaxRoll = 3;

            // Below, "mic type" means XLR_Microphone_P48 or XLR_Microphone_20dBI_P48. MicGain
            // starts true and only some branches clear it; at the end it chooses MicLevel 0–63 or
            // GainControl −20 to 20.
            if (IsStereo)
            {
                if (SocketModeLeft != (byte)StateVariableIDs.InputChannelSocketTypes.NotConnected)
                {   //left is connected
                    if (SocketModeRight != (byte)StateVariableIDs.InputChannelSocketTypes.NotConnected)
                    {
                        // Both sockets connected: a mic on both gives InputRackMicLevel with
                        // MaxRoll 2, and a mic on the left only gives InputRackPhantomMicLevel
                        // with MaxRoll 3.
                        if (SocketModeLeft == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_P48 || SocketModeLeft == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_20dBI_P48)
                        {
                            if (SocketModeRight == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_P48 || SocketModeRight == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_20dBI_P48)
                            {
                                micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputRackMicLevel;
                                EncoderArrayCtl[offset].MaxRoll = 2;
                            }
                            else
                                micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputRackPhantomMicLevel;
                        }
                        else
                        {
                            // Left socket not a mic type: a mic on the right gives
                            // InputRackPhantomMicLevel with MaxRoll 2, but in GainControl mode
                            // because MicGain is cleared.
                            if (SocketModeRight == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_P48 || SocketModeRight == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_20dBI_P48)
                            {
                                micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputRackPhantomMicLevel;
                                EncoderArrayCtl[offset].MaxRoll = 2;
                                MicGain = false;
                            }
                            else
                                micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputLineGain;
                        }
                    }
                    else
                    {   //left is connected, right is not
                        // Right socket unconnected: a left mic gives InputRackMicLevel in MicLevel
                        // mode, and any other left type gives InputLineGain in GainControl mode.
                        if (SocketModeLeft == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_P48 || SocketModeLeft == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_20dBI_P48)
                            micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputRackMicLevel;
                        else
                        {
                            micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputLineGain;
                            MicGain = false;
                        }
                    }
                }
                else
                {   //left is not connected
                    // Left socket unconnected: the right socket alone decides, giving
                    // InputRackPhantomMicLevel for a mic and 650 otherwise. Both outcomes keep
                    // MicLevel mode.
                    if (SocketModeRight != (byte)StateVariableIDs.InputChannelSocketTypes.NotConnected)
                    {
                        if (SocketModeRight == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_P48 || SocketModeRight == (byte)StateVariableIDs.InputChannelSocketTypes.XLR_Microphone_20dBI_P48)
                            micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputRackPhantomMicLevel;
                        else
                            micgaintype = 650;
                    }
                    else
                    {   //both are unconnected
                        micgaintype = 650;
                    }
                }
            }
            else
            {
                // Mono channels look only at the left socket: unconnected gives 650, a mic type
                // gives InputRackPhantomMicLevel, and anything else gives InputLineGain in
                // GainControl mode.
                switch ((RackInputSocketTypes)SocketModeLeft)
                {
                    case RackInputSocketTypes.NotConnected:
                        micgaintype = 650;
                        break;

                    case RackInputSocketTypes.XLR_Microphone_P48:
                    case RackInputSocketTypes.XLR_Microphone_20dBI_P48:
                        micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputRackPhantomMicLevel;
                        break;

                    default:
                        micgaintype = (UInt16)StateVariableIDs.InputChannelSvIds.InputLineGain;
                        MicGain = false;
                        break;
                }

            }

            // Mode and range are applied after the id is chosen, on the slot computed above, which
            // may differ from the slot the caller binds if the caller's LeftChannelIndex or side
            // assumption differs.
            if (MicGain)
            {
                EncoderArrayCtl[offset].EncoderMode = EncoderSwObj.EncoderModes.MicLevel;
                EncoderArrayCtl[offset].SetMinMaxValues(0, 63);
            }
            else
            {
                EncoderArrayCtl[offset].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                EncoderArrayCtl[offset].SetMinMaxValues(-20, 20);
            }
            // For stereo channels the encoder's switch state 11 is set to 0 and its subscribers
            // are notified, so they see the reset each time an id is chosen. The encoder must be a
            // SwitchObj whose SvMap holds a StateVarsSwitch under 11, or the casts throw.
            if (IsStereo)
            {

                ((SwitchObj)EncoderArrayCtl[offset]).SvMap.TryGetValue(11, out sv);
                ((StateVarsSwitch)sv).Data = 0;
                sv.NotifySubscriber();
            }
            return micgaintype;
        }

        /// <summary>
        /// Rebinds one input channel's gain encoder in CurrentSetCtl. It returns without changes
        /// when the current strip index is at or beyond MaxInputChannels (checked before the lock
        /// is taken), when the channel lies left of LeftChannelIndex, or when the window for the
        /// shown row is open. Returns from inside the inner try still release the lock through
        /// finally.
        /// </summary>
        public void UpdateAssignmentSingleMicGain(int Index, bool Iscustom, int customstripno)  // this is for when theInputCtrl is not on screen.
        {
            
            try
            {

                    if ((MyDeviceManager.LayerController.CurrentStripIndex >= MaxInputChannels) && !Iscustom)
                    return; // we are not looking at current strips.. bail now..

                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }


                try {
                    // Checked under the lock. Returning here passes through the finally, so the
                    // mutex is still released.
                    if (Index < LeftChannelIndex && !Iscustom)
                    {
                        return;
                    }


                    // Mic gain sits on the upper row normally and on the lower row when
                    // SwapIsShown, the reverse of the pan methods. The window code checked is 0
                    // with the swap and 3 without, also the reverse of pan.
                    string[] WhichNames = UpperEncoderNames;
                    if (MyDeviceManager.SwapIsShown)
                    {
                        WhichNames = LowerEncoderNames;
                        if (MyDeviceManager.IsAnyWindowOpen(0, false))
                            return;
                    }
                    else
                    {
                        if (MyDeviceManager.IsAnyWindowOpen(3, false))
                            return;
                    }

                    // Slot for a normal strip is Index − LeftChannelIndex, plus ScreenOffsett on
                    // the left side. Custom strips use customstripno on the left side, or
                    // customstripno + NumberOfMultiChannelSlots − ScreenOffsett otherwise; strip 2
                    // with 16 slots and an offset of 4 gives slot 14.
                    int offset = MyDeviceManager.ScreenOffsett;

                    int StripOffsett = Index - LeftChannelIndex;
                    if (MyDeviceManager.CustomScreenSideIsLeft)
                    {
                        StripOffsett = Index - LeftChannelIndex + offset;
                    }

                    if (Iscustom)
                    {
                        if (MyDeviceManager.CustomScreenSideIsLeft)
                        {
                            StripOffsett = customstripno;
                        }
                        else
                        {
                            StripOffsett = customstripno + NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett;
                        }

                    }


                 InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;
            int Result = 1;
                // Clears every binding on this encoder name before the new binding goes in, so the
                // encoder holds only the bindings added below.
                while(Result == 1)
                {
                    Result = CurrentSetCtl.RemoveandDeactivateAssignment(WhichNames[StripOffsett]);
                }

            // Runs after the removal, so its mode, range and MaxRoll changes apply to the encoder
            // being rebound.
            UInt16 micgaintype = FindInputMicGainType((UInt16)Index, customstripno, Iscustom);

            // The row chosen above together with StripOffsett selects the physical encoder by
            // name, and the channel name comes from the mapped input.
            CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)Index)], micgaintype, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

            switch (micgaintype)
            {
                case 55:
                case 56:
                case 77:
                    CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)Index)], 81, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    break;
                }
                }
                finally
                {
                    // Ensure that the mutex is released.
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }


        /// <summary>
        /// Like UpdateAssignmentSingleMicGain, except that the caller supplies the id and the
        /// mic-level flag. No socket lookup runs, and there is no strip-index or open-window check.
        /// The mode and range are set after the rebinding.
        /// </summary>
        public void UpdateAssignmentSetMicGainSwitch(int Index, UInt16 SvtoSubscribe, bool MicGain, bool Iscustom, int customstripno)
        {
            
            try
            {
                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }

                try
                {

                    if (Index < LeftChannelIndex && !Iscustom)
                    {
                        return;
                    }


                    string[] WhichNames = UpperEncoderNames;
                    if (MyDeviceManager.SwapIsShown)
                        WhichNames = LowerEncoderNames;

                    int offset = MyDeviceManager.ScreenOffsett;

                    int StripOffsett = Index - LeftChannelIndex;
                    if (MyDeviceManager.CustomScreenSideIsLeft)
                    {
                        StripOffsett = Index - LeftChannelIndex + offset;
                    }

                    if (Iscustom)
                    {
                        if (MyDeviceManager.CustomScreenSideIsLeft)
                        {
                            StripOffsett = customstripno;
                        }
                        else
                        {
                            StripOffsett = customstripno + NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett;
                        }

                    }

                    InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;
                    int Result = 1;
                    while (Result == 1)
                    {
                        Result = CurrentSetCtl.RemoveandDeactivateAssignment(WhichNames[StripOffsett]);
                    }

                    // The same 55/56/77 rule adds the press binding to id 81.
                    CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)Index)], SvtoSubscribe, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    switch (SvtoSubscribe)
                    {
                        case 55:
                        case 56:
                        case 77:
                            CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)Index)],
                                81, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            break;

                    }
                    // MaxRoll is left alone here, so it keeps whatever the last lookup or
                    // AddMicGainControl set.
                    if(MicGain)
                    {
                        EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.MicLevel;
                        EncoderArrayCtl[StripOffsett].SetMinMaxValues(0, 63);
                    }
                    else
                    {
                        EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                        EncoderArrayCtl[StripOffsett].SetMinMaxValues(-20, 20);
                    }
                }
                finally
                {
                    // Ensure that the mutex is released.
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }


        /// <summary>
        /// Clears any earlier mic or pan roll subscriptions on these encoders. For input channels
        /// it then gives each visible encoder a subscription to its channel's control object, after
        /// setting the encoder's switch state 3 to 4 and MaxRoll to 3. Output channels get no roll
        /// subscription, although the earlier ones are still removed.
        /// </summary>
        public void AddMicGainControl(UInt16 LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray)
        {
            if (MicSwitcheEncoders.Count != 0)
            {
                // Removing both kinds first keeps an encoder in this array from carrying a mic and
                // a pan roll subscription at the same time.
                RemoveMicGainControl(EncoderArray);
            }

            if (PanSwitcheEncoders.Count != 0)
            {
                RemovePanControl(EncoderArray);
            }

            if (IsOutput)
            {

            }
            else
            {
                BaseObject b;
                int offset = 0;
                // Only the visible channels are subscribed, NumberOfMultiChannelSlots minus
                // ScreenOffsett of them, shifted by ScreenOffsett on the left side as in
                // createAssignmentSetMicGain.
                for (int i = 0; i < NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett; i++)
                {

                    offset = i;
                    // check for my encoders now on the other display - adjust to correct encoders
                    if (MyDeviceManager.CustomScreenSideIsLeft)
                        offset = i + MyDeviceManager.ScreenOffsett;

                    // The control object is found by the unmapped channel number LeftIndexChannel
                    // + i. The name table and the object map must both hold every visible channel,
                    // or the cast and the Handle read fail.
                    MyDeviceManager.ObjectNameMap.TryGetValue(InputChannelCltrNames[LeftIndexChannel + i], out b);
                    ((InputChannelCtrlObj)b).FromEncoder = false;

                    EncoderSwObj Enc = EncoderArray[offset];
                    // Recorded before subscribing, so RemoveMicGainControl can find the encoder
                    // later.
                    MicSwitcheEncoders.Add(Enc);
                    StateVars Sv;
                    ((SwitchObj)Enc).SvMap.TryGetValue(3, out Sv);
                    ((StateVarsSwitch)Sv).Data = 4;
                    Enc.MaxRoll = 3;

                    // Subscribes using the control object's handle and Parent.DeviceServerID. The
                    // 11 and 4 pair must match the pair passed to SurfaceUnSubscription in the
                    // removal methods.
                    Enc.SurfaceSubscription(((SwitchObj)Enc).SvMap, 11, 4, b.Handle, Parent.DeviceServerID);
                }
            }
        }

        /// <summary>
        /// Single-encoder version of AddMicGainControl. It removes only this encoder's mic and pan
        /// subscriptions and, for inputs, subscribes it to the channel's control object, or to
        /// "Custom Input" plus customstrip when IsCustom is set.
        /// </summary>
        public void AddSingleMicGainControl(UInt16 ChannelNumber, bool IsOutput, EncoderSwObj Encoder, bool IsCustom, int customstrip)
        {
            if (MicSwitcheEncoders.Count != 0)
            {
                RemoveSingleMicGainControl(Encoder);
            }

            if (PanSwitcheEncoders.Count != 0)
            {
                RemoveSinglePanControl(Encoder);
            }

            if (IsOutput)
            {

            }
            else
            {
                BaseObject b;
                string WhichName = InputChannelCltrNames[ChannelNumber];
                if (IsCustom)
                    WhichName = "Custom Input" + customstrip.ToString();
                    MyDeviceManager.ObjectNameMap.TryGetValue(WhichName, out b);
                ((InputChannelCtrlObj)b).FromEncoder = false;

                EncoderSwObj Enc = Encoder;
                MicSwitcheEncoders.Add(Enc);
                StateVars Sv;
                ((SwitchObj)Enc).SvMap.TryGetValue(3, out Sv);
                ((StateVarsSwitch)Sv).Data = 4;
                Enc.MaxRoll = 3;

                Enc.SurfaceSubscription(((SwitchObj)Enc).SvMap, 11, 4, b.Handle, Parent.DeviceServerID);

            }
        }

        /// <summary>
        /// Unsubscribes and forgets only encoders that are both in EncoderArray and in
        /// MicSwitcheEncoders; encoders recorded from another array stay subscribed. Removing from
        /// the list inside the loop works because the loop enumerates the array, not the list.
        /// </summary>
        public void RemoveMicGainControl(EncoderSwObj[] EncoderArray)
        {
            if (MicSwitcheEncoders.Count != 0)
            {
                if (MicSwitcheEncoders.Count != 0)
                {
                    foreach (EncoderSwObj Enc in EncoderArray)
                    {
                        if (MicSwitcheEncoders.Contains(Enc))
                        {
                            Enc.SurfaceUnSubscription(((SwitchObj)Enc).SvMap, 11, 4);
                            MicSwitcheEncoders.Remove(Enc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for an encoder that is not recorded, so callers can use it before
        /// resubscribing without checking first.
        /// </summary>
        public void RemoveSingleMicGainControl(EncoderSwObj Encoder)
        {
            if (MicSwitcheEncoders.Count != 0)
            {
                if (MicSwitcheEncoders.Count != 0)
                {
                    if (MicSwitcheEncoders.Contains(Encoder))
                    {
                        Encoder.SurfaceUnSubscription(((SwitchObj)Encoder).SvMap, 11, 4);
                        MicSwitcheEncoders.Remove(Encoder);
                    }
                }
            }
        }

        /// <summary>
        /// Binds only the objectname control to a strip's gain and trim ids. No encoder is bound
        /// here, and CurrentSetCtl keeps the previous set. An existing set is reused after being
        /// deactivated and emptied.
        /// </summary>
        public AssignmentSet createAssignmentSetInputGainTrimCtrl(AssignmentSet CurrentSet, string objectname, UInt16 Stripindex, bool stereo, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Gain or Trim Assignment Ctrl " + WhichSide, MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }

            if (IsOutput)
            {
                OutputOutputMappingObj Mapping = MyDeviceManager.O_O_MappingObj;
                // For output strips, a stereo pair must start on an even offset from
                // MaxMixChannels. Stripindex = MaxMixChannels + 5 in stereo gives offset 5, which
                // is odd, so it becomes 4 and the pair is MaxMixChannels + 4 and + 5. In mono,
                // offset 5 stays and the second name is resolved for + 6, so that strip must also
                // map.
                int Stripoffsett1 = Stripindex - MaxMixChannels;
                if (stereo)
                {
                    if (IsOdd(Stripoffsett1))
                    {
                        Stripoffsett1 = Stripoffsett1 - 1;
                    }
                }
                // Adding MaxMixChannels back turns the even offset into an absolute strip number,
                // and Stripoffsett2 is always the strip after it.
                Stripoffsett1 = Stripoffsett1 + MaxMixChannels;
                int Stripoffsett2 = Stripoffsett1 + 1;

                string SystemName1 = getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)Stripoffsett1));
                string SystemName2 = getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)Stripoffsett2));

                // The first strip's bindings use third numbers 0–25 plus 51 and 55. The stereo
                // block uses 36–49 plus 53 and 57 for the second strip, so the two groups never
                // share a third number.
                CurrentSet.AddAssignment(objectname, SystemName1, 1, 65535, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 2, 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 20, 65535, 18, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 12, 6, 16, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 13, 7, 17, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 18, 65535, 21, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 24, 11, 25, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 11, 5, 15, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 23, 10, 24, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 17, 65535, 20, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 10, 4, 14, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 22, 8, 22, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 9, 2, 12, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 25, 9, 23, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 19, 65535, 19, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 29, 50, 51, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 27, 54, 55, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);


                if (stereo)
                {

                    CurrentSet.AddAssignment(objectname, SystemName2, 20, 65535, 44, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 22, 32, 45, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 9, 26, 36, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 12, 30, 40, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 13, 31, 41, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 18, 65535, 43, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 24, 35, 48, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 11, 29, 39, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 23, 34, 47, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 17, 65535, 42, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 10, 28, 38, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 25, 33, 46, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 19, 65535, 49, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 29, 52, 53, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 27, 56, 57, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                }

            }
            else
            {
                // Input names come straight from SystemInputChannelNames without the input
                // mapping. Stripindex + 1 is read even in mono, so Stripindex must not be the
                // table's last entry.
                string SystemName1 = SystemInputChannelNames[Stripindex];
                
                string SystemName2 = SystemInputChannelNames[Stripindex + 1];



                // enable on switch
                CurrentSet.AddAssignment(objectname, SystemName1, 0, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                // Bindings for the first input strip. Pairs such as 5/107 and 75/73 give second
                // and third numbers outside the stereo block's 82–106 range of third numbers.
                CurrentSet.AddAssignment(objectname, SystemName1, 5, 107, 107, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 1, 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 2, 65535, 72, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 60, 65535, 71, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 61, 65535, 104, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 50, 14, 67, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 51, 65535, 65, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 49, 4, 49, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 54, 17, 50, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 57, 5, 51, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 59, 9, 55, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 52, 6, 52, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 55, 7, 53, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 58, 10, 56, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 62, 11, 57, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 6, 8, 54, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 64, 2, 3, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 66, 32, 59, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 74, 45, 46, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 71, 65535, 63, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 8, 16, 69, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 10, 18, 70, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 73, 65535, 66, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 16, 74, 75, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 14, 78, 79, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 75, 73, 73, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 67, 33, 60, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 68, 34, 61, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 70, 35, 62, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 72, 65535, 64, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 7, 15, 68, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, SystemName1, 11, 19, 20, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                if (stereo)
                {

                    // Adds the second strip's bindings for a stereo pair. The ids mostly repeat
                    // the first strip's list in a different order, with their own second and third
                    // numbers.
                    CurrentSet.AddAssignment(objectname, SystemName2, 5, 108, 108, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName1, 2, 65535, 105, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 50, 40, 100, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 51, 65535, 98, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 49, 23, 82, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 54, 43, 83, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 57, 24, 84, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 59, 28, 88, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 52, 25, 85, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 55, 26, 86, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 58, 29, 89, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 62, 30, 90, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 6, 27, 87, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 64, 2, 3, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 66, 36, 92, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 74, 47, 48, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 71, 65535, 96, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 8, 42, 102, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 75, 106, 106, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 10, 44, 103, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 73, 65535, 99, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 16, 76, 77, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 14, 80, 81, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 67, 37, 93, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 68, 38, 94, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 70, 39, 95, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 72, 65535, 97, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 7, 41, 101, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(objectname, SystemName2, 11, 21, 22, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                }

    

            }

            return CurrentSet;
        }

        /// <summary>
        /// Binds several encoders of one strip, or of a stereo pair, to gain-related ids and sets
        /// their modes and ranges; this set becomes CurrentSetCtl. The output side forms the pair
        /// exactly as createAssignmentSetInputGainTrimCtrl does.
        /// </summary>
        public AssignmentSet createAssignmentSetInputGainTrim(AssignmentSet CurrentSet, string objectname, UInt16 Stripindex, bool stereo, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Input Gain or Trim Assignment " + WhichSide, MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }

            if (IsOutput)
            {
                OutputOutputMappingObj Mapping = MyDeviceManager.O_O_MappingObj;
                // Same even-offset pairing: an odd offset from MaxMixChannels in stereo is moved
                // down by one.
                int Stripoffsett1 = Stripindex - MaxMixChannels;
                if (stereo)
                {
                    if (IsOdd(Stripoffsett1))
                    {
                        Stripoffsett1 = Stripoffsett1 - 1;
                    }
                }
                Stripoffsett1 = Stripoffsett1 + MaxMixChannels;
                int Stripoffsett2 = Stripoffsett1 + 1;

                string SystemName1 = getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)Stripoffsett1));
                string SystemName2 = getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)Stripoffsett2));

                // Every encoder in the array is set to GainControl −20 to 20 first, including
                // encoders not bound below.
                foreach (EncoderSwObj Enc in EncoderArray)  //set all encoders to gain, 
                {
                    Enc.EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    Enc.SetMinMaxValues(-20,20);
                }

                // Stereo outputs: encoders 3–5 follow ids 9, 10 and 11 of the first strip and
                // encoders 7–9 the same ids of the second, with press bindings to ids 14, 15 and
                // 16 in the same order.
                if (stereo)
                {
                    CurrentSet.AddAssignment(EncoderNames[3], SystemName1, 9, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[4], SystemName1, 10, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 11, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    CurrentSet.AddAssignment(EncoderNames[7], SystemName2, 9, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[8], SystemName2, 10, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[9], SystemName2, 11, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    CurrentSet.AddAssignment(EncoderNames[3], SystemName1, 14, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[4], SystemName1, 15, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 16, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    CurrentSet.AddAssignment(EncoderNames[7], SystemName2, 14, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[8], SystemName2, 15, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[9], SystemName2, 16, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                }
                else
                {
                    // Mono outputs use encoders 5–7 on the first strip only, with the same ids and
                    // press ids.
                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 9, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[6], SystemName1, 10, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[7], SystemName1, 11, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 14, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[6], SystemName1, 15, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[7], SystemName1, 16, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                }




            }
            else
            {
                // Input names again skip the mapping, and Stripindex + 1 is read even for mono.
                string SystemName1 = SystemInputChannelNames[Stripindex];
                
                string SystemName2 = SystemInputChannelNames[Stripindex + 1];

                // Stereo inputs: encoders 1–5 follow ids 52, 55, 58, 66 and 67 of the first strip,
                // and encoders 6–10 the same ids of the second. Only the GainControl encoders get
                // a range; the MicLevel and DelayControl encoders keep their earlier range. Press
                // bindings 81, 82 and 83 go on encoders 2, 4 and 5 and on 7, 9 and 10.
                if (stereo)
                {
                    EncoderArray[1].EncoderMode = EncoderSwObj.EncoderModes.MicLevel;
                    CurrentSet.AddAssignment(EncoderNames[1], SystemName1, 52, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[2].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[2].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[2], SystemName1, 55, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[3].EncoderMode = EncoderSwObj.EncoderModes.DelayControl;
                    CurrentSet.AddAssignment(EncoderNames[3], SystemName1, 58, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[4].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[4].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[4], SystemName1, 66, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[5].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[5].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 67, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[6].EncoderMode = EncoderSwObj.EncoderModes.MicLevel;
                    CurrentSet.AddAssignment(EncoderNames[6], SystemName2, 52, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[7].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[7].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[7], SystemName2, 55, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[8].EncoderMode = EncoderSwObj.EncoderModes.DelayControl;
                    CurrentSet.AddAssignment(EncoderNames[8], SystemName2, 58, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[9].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[9].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[9], SystemName2, 66, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[10].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[10].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[10], SystemName2, 67, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    CurrentSet.AddAssignment(EncoderNames[2], SystemName1, 81, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[4], SystemName1, 82, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 83, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[7], SystemName2, 81, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[9], SystemName2, 82, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[10], SystemName2, 83, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                }
                else
                {
                    // Mono inputs: the same five ids on encoders 4–8, with press bindings 81, 82
                    // and 83 on encoders 5, 7 and 8.
                    EncoderArray[4].EncoderMode = EncoderSwObj.EncoderModes.MicLevel;
                    CurrentSet.AddAssignment(EncoderNames[4], SystemName1, 52, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[5].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[5].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 55, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[6].EncoderMode = EncoderSwObj.EncoderModes.DelayControl;
                    CurrentSet.AddAssignment(EncoderNames[6], SystemName1, 58, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[7].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[7].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[7], SystemName1, 66, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    EncoderArray[8].EncoderMode = EncoderSwObj.EncoderModes.GainControl;
                    EncoderArray[8].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[8], SystemName1, 67, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    CurrentSet.AddAssignment(EncoderNames[5], SystemName1, 81, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[7], SystemName1, 82, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[8], SystemName1, 83, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                }

            }
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// Binds the objectname control to the channel's dynamics ids, and each encoder slot to the
        /// id, mode, range and reset id listed in the device manager's DynamicsOutput table
        /// (outputs) or Dynamics table (inputs). A row whose first min/max value is −0xff (−255)
        /// leaves that encoder's range untouched. All NumberOfMultiChannelSlots encoders are bound,
        /// with no screen-offset shift.
        /// </summary>
        public AssignmentSet createAssignmentSetDynamics(AssignmentSet CurrentSet, string objectname, string AudioChannelName, bool Isoutput, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Dynamics Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }

            if (Isoutput)
            {
                CurrentSet.AddAssignment(objectname, AudioChannelName, 1, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);  // Clear the encoder state.. Spin
                // Output object bindings: ids 65–79, with the third number equal to the second
                // plus 16; the second number skips 12.
                CurrentSet.AddAssignment(objectname, AudioChannelName, 65, 1, 17, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 66, 2, 18, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 67, 3, 19, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 68, 4, 20, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 69, 5, 21, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 70, 6, 22, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 71, 7, 23, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 72, 8, 24, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 73, 9, 25, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 74, 10, 26, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 75, 11, 27, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 76, 13, 29, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 77, 14, 30, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 78, 15, 31, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 79, 16, 32, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                for (int i = 0; i < NumberOfMultiChannelSlots; i++)
                {
                    // The output side reads its reset ids from DynamicsEncoder_Reset, while the
                    // input side reads DynamicsEncoderReset on Dynamics.
                    EncoderArray[i].EncoderMode = MyDeviceManager.DynamicsOutput.DynamicEncoderModes[i];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)MyDeviceManager.DynamicsOutput.DynamicsEncoder[i], 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    if (MyDeviceManager.DynamicsOutput.DynamicMinMax[i, 0] != -0xff)
                    {
                        EncoderArray[i].SetMinMaxValues(MyDeviceManager.DynamicsOutput.DynamicMinMax[i, 0], MyDeviceManager.DynamicsOutput.DynamicMinMax[i, 1]);
                    }
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)MyDeviceManager.DynamicsOutput.DynamicsEncoder_Reset[i], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                }
            }
            else
            {
                CurrentSet.AddAssignment(objectname, AudioChannelName, 0, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);  // Clear the encoder state.. Spin
                // Input object bindings: ids 85–107 without 96. The second numbers run 1–23
                // without 19, with 97 and 98 taking 13 and 12 in swapped order.
                CurrentSet.AddAssignment(objectname, AudioChannelName, 85, 1, 24, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 86, 2, 25, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 87, 3, 26, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 88, 4, 27, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 89, 5, 28, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 90, 6, 29, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 91, 7, 30, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 92, 8, 31, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 93, 9, 32, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 94, 10, 33, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 95, 11, 34, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 97, 13, 35, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 98, 12, 36, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 99, 14, 37, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 100, 15, 38, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 101, 16, 39, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 102, 17, 40, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 103, 18, 41, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 104, 20, 43, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 105, 21, 44, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 106, 22, 45, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                CurrentSet.AddAssignment(objectname, AudioChannelName, 107, 23, 46, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                for (int i = 0; i < NumberOfMultiChannelSlots; i++)
                {
                    EncoderArray[i].EncoderMode = MyDeviceManager.Dynamics.DynamicEncoderModes[i];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)MyDeviceManager.Dynamics.DynamicsEncoder[i], 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    if (MyDeviceManager.Dynamics.DynamicMinMax[i, 0] != -0xff)
                    {
                        EncoderArray[i].SetMinMaxValues(MyDeviceManager.Dynamics.DynamicMinMax[i, 0], MyDeviceManager.Dynamics.DynamicMinMax[i, 1]);
                    }
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (UInt16)MyDeviceManager.Dynamics.DynamicsEncoderReset[i], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                }
            }
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// Binds only the objectname control to a channel's pan-related ids, reusing PanSet after
        /// deactivating and emptying it. No encoder is touched and CurrentSetCtl is not changed.
        /// Outputs use ids 1, 449 and 593–595; inputs use 0, 607, 608 and 611.
        /// </summary>
        public AssignmentSet createAssignmentSetPanCtrl(AssignmentSet PanSet, string objectname, string AudioChannelName, bool isoutput)
        {
            if (PanSet == null)
            {
                PanSet = new AssignmentSet("Pan Ctrl Assignment", MyDeviceManager);
            }
            else
            {
                PanSet.DeActivateSet();
                PanSet.ClearSet();
            }

            if (isoutput)
            {
                
                PanSet.AddAssignment(objectname, AudioChannelName, 1, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                PanSet.AddAssignment(objectname, AudioChannelName, 449, 6, 12, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                PanSet.AddAssignment(objectname, AudioChannelName, 594, 3, 9, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                PanSet.AddAssignment(objectname, AudioChannelName, 593, 4, 10, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                PanSet.AddAssignment(objectname, AudioChannelName, 595, 5, 11, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            }
            else
            {
                PanSet.AddAssignment(objectname, AudioChannelName, 0, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                PanSet.AddAssignment(objectname, AudioChannelName, 608, 1, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                PanSet.AddAssignment(objectname, AudioChannelName, 607, 2, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                PanSet.AddAssignment(objectname, AudioChannelName, 611, 3, 6, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
            }

            return PanSet;
        }

        /// <summary>
        /// Rebuilds the pan row for the visible channels under the pan lock, with the same timeout
        /// and catch handling as createAssignmentSetMicGain. LeftChannelIndex and EncoderArrayCtl
        /// are set before AddPanControl and before the pan-type lookups, because the lookups
        /// compute slots from LeftChannelIndex and write into EncoderArrayCtl.
        /// </summary>
        public AssignmentSet createAssignmentSetPan(AssignmentSet CurrentSet, UInt16 LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            try
            {
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex Mutex timed out.");
                }

                try
                {
                    if (CurrentSet == null)
                    {
                        CurrentSet = new AssignmentSet("Pan Assignment", MyDeviceManager);
                    }
                    else
                    {
     

                        // Unsubscribes this array's pan roll switches before the set is
                        // deactivated and emptied.
                        RemovePanControl(EncoderArray);
                        CurrentSet.DeActivateSet();
                        CurrentSet.ClearSet();
                    }

                    LeftChannelIndex = LeftIndexChannel;

                    EncoderArrayCtl = EncoderArray;

                    // Subscribes first and sets MaxRoll 0, so the lookups in the loop can raise
                    // MaxRoll afterwards.
                    AddPanControl(LeftIndexChannel, IsOutput, EncoderArray);


            int offset = 0;

                    if (IsOutput)
                    {
                        OutputOutputMappingObj Mapping = MyDeviceManager.O_O_MappingObj;
                        UInt16 ctrlindex = 0;
                        int offsetindex = 0;


                        // offsetindex rises in step with the loop counter, so channel
                        // LeftIndexChannel + k goes to slot k, or to slot k + ScreenOffsett on the
                        // left side.
                        for (int fxhelper2 = 0; fxhelper2 < NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett; fxhelper2++)
                        {
                            offset = fxhelper2;
                            // check for my encoders now on the other display - adjust to correct encoders
                            if (MyDeviceManager.CustomScreenSideIsLeft)
                                offset = fxhelper2 + MyDeviceManager.ScreenOffsett;

            ctrlindex = (UInt16)((offsetindex + LeftIndexChannel));

                            // FindOutputPanType is evaluated as an argument and sets mode and
                            // MaxRoll on the slot it computes. The press binding is always id 451.
                            CurrentSet.AddAssignment(EncoderNames[offset], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel(ctrlindex)), FindOutputPanType(ctrlindex), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            CurrentSet.AddAssignment(EncoderNames[offset], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel(ctrlindex)),
                                451, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                            offsetindex = offsetindex + 1;
                        }
                    }
                    else
                    {
                        InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;
                        UInt16 ctrlindex = 0;
                        int offsetindex = 0;

                        for (int fxhelper3 = 0; fxhelper3 < NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett; fxhelper3++)
                        {

                            offset = fxhelper3;
                            // check for my encoders now on the other display - adjust to correct encoders
                            if (MyDeviceManager.CustomScreenSideIsLeft)
                                offset = fxhelper3 + MyDeviceManager.ScreenOffsett;

                            ctrlindex = (UInt16)(offsetindex + LeftIndexChannel);
                            // After FindInputPanType has set MaxRoll, and in one case MicLevel
                            // with 0–63, the mode is overwritten with PanControl while the range
                            // chosen by the lookup stays. The press binding is id 613.
                            CurrentSet.AddAssignment(EncoderNames[offset], SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)], FindInputPanType(ctrlindex), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            EncoderArray[offset].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                            CurrentSet.AddAssignment(EncoderNames[offset],
                                    SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)], 613, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                            offsetindex = offsetindex + 1;
                        }
                    }

                    CurrentSetCtl = CurrentSet;


                }
                finally
                {
                    // Ensure that the mutex is released.
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            } catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }

            return CurrentSet;
        }

        /// <summary>
        /// Rebinds one pan encoder under the pan lock. Its old roll subscription and all bindings
        /// for EncoderName are removed, the encoder is stored at slot encodernum of
        /// EncoderArrayCtl, and new bindings are added and activated immediately. stripnumber is
        /// the custom strip location handed to the lookups; encodernum should match the slot they
        /// compute.
        /// </summary>
        public AssignmentSet createSinglePanAssignmentSet(AssignmentSet CurrentSet, UInt16 ChannelNum, bool IsOutput, int encodernum, int stripnumber, EncoderSwObj Encoder, string EncoderName, bool IsCustom)
        {

            try
            {
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex Mutex timed out.");
                }

           
                try
                {
                    if (CurrentSet == null)
                    {
                        CurrentSet = new AssignmentSet("Pan Assignment", MyDeviceManager);
                    }
                    else
                    {

                        RemoveSinglePanControl(Encoder);
                        // Clears every binding for this encoder name, calling the removal at least
                        // once and repeating while it returns 1.
                        for (int i = 1; i == 1; i = CurrentSet.RemoveandDeactivateAssignment(EncoderName));

                    }

                    // EncoderArrayCtl must already hold an array with a slot encodernum. Only that
                    // entry is replaced; the array itself stays the same.
                    EncoderArrayCtl[encodernum] = Encoder;

                    AddSinglePanControl(ChannelNum, IsOutput, Encoder, IsCustom, stripnumber);

                    if (IsOutput)
                    {

                        OutputOutputMappingObj Mapping = MyDeviceManager.O_O_MappingObj;
                        UInt16 ctrlindex = 0;
                        int offsetindex = 0;


                        ctrlindex = ChannelNum;

                        // The strip location and custom flag let FindOutputPanType resolve the
                        // "Custom Output" object and its slot.
                        CurrentSet.AddandActivateAssignment(EncoderName, getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel(ctrlindex)), FindOutputPanType(ctrlindex, stripnumber, IsCustom), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        CurrentSet.AddandActivateAssignment(EncoderName, getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel(ctrlindex)), 
                            451, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);


                        offsetindex = offsetindex + 1;
                    }
                    else
                    {
                        InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;
                        UInt16 ctrlindex = 0;
                        int offsetindex = 0;

                        ctrlindex = (ChannelNum);

                        string useName = SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)];

                        // Custom input strips take the name by raw channel number, as in
                        // CreateSingleMicGainAssignment.
                        if (IsCustom)
                            useName = SystemInputChannelNames[ctrlindex];

                        CurrentSet.AddandActivateAssignment(EncoderName, useName, FindInputPanType(ctrlindex, stripnumber, IsCustom), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        Encoder.EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        CurrentSet.AddandActivateAssignment(EncoderName, useName, 613, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        offsetindex = offsetindex + 1;
                    }

                    CurrentSetCtl = CurrentSet;

                }
                finally
                {
                    // Ensure that the mutex is released.
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            } catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return CurrentSet;
        }

        /// <summary>
        /// Chooses the id an input pan encoder follows and sets that encoder's MaxRoll, plus its
        /// mode and range in one case. It returns 650 without changing any encoder when the strip
        /// is outside the encoder row, when the control object is missing, or when the socket-mode
        /// value is not 1 and the socket-type value is not 8–12.
        /// </summary>
        public UInt16 FindInputPanType(UInt16 index, int striplocation = 0, bool Iscustom = false)
        {
            UInt16 toreturn = 650;

            // A normal strip must lie between LeftChannelIndex and LeftChannelIndex +
            // LowerEncoderNames.Length − 1; with 16 names and LeftChannelIndex 8, channels 8–23
            // pass.
            if (!Iscustom)
            {
                if (index < LeftChannelIndex)
                    return toreturn;

                if (index - LeftChannelIndex > LowerEncoderNames.Length - 1)
                    return toreturn;
            }

            StateVars Sv, SvMic;
            // IpCtlObjArray is indexed before the custom check, so index must be valid for that
            // array even for custom strips.
            InputChannelCtrlObj InputCtrl = MyDeviceManager.IpCtlObjArray[index];
            int offset = MyDeviceManager.ScreenOffsett;
            int encoderindex = (int)(index - LeftChannelIndex);

            bool IsStereo;

            // Custom strips map to slot striplocation on the left side, or striplocation +
            // NumberOfMultiChannelSlots − ScreenOffsett otherwise; strip 1 with 16 slots and an
            // offset of 4 gives 13. A slot of NumberOfMultiChannelSlots or more returns 650.
            if (Iscustom)
            {
                if (MyDeviceManager.CustomScreenSideIsLeft)
                {
                    encoderindex = striplocation;
                }
                else
                {
                    encoderindex = striplocation + NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett;
                }
                BaseObject bt;
                string name = "Custom Input" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(name, out bt);
                InputCtrl = (InputChannelCtrlObj)bt;

                if (encoderindex >= NumberOfMultiChannelSlots)
                    return toreturn;
            }
            else
            {
                // On the left side the slot shifts by ScreenOffsett and is checked again. With an
                // offset of 4 and 16 names, channel LeftChannelIndex + 13 gives slot 17 and
                // returns 650.
                if (MyDeviceManager.CustomScreenSideIsLeft)
                {
                    encoderindex = (int)(index - LeftChannelIndex + offset);

                    if (encoderindex > LowerEncoderNames.Length - 1)
                        return toreturn;
                }
            }

            // A missing control object is logged with the index, slot and custom flag, and 650 is
            // returned without touching the encoder.
            if (InputCtrl == null)
            {
                Logger.Write(string.Format("InputCtrl null in FindInputPanType,  index is: {0}  encoderoffsett is: {1}  iscustom is: {2}  Exception for Morgan!!", index, encoderindex, Iscustom));
                return toreturn;
            }

            // Both values come from the control object's own SvMap, not this class's, and must be
            // a StateVarsSwitch and a StateVarsByte respectively, or the casts below throw.
            InputCtrl.SvMap.TryGetValue(StateVariableIDs.InputChannelCtlSvIds.InputSocketType, out Sv);
            InputCtrl.SvMap.TryGetValue(StateVariableIDs.InputChannelCtlSvIds.InputSocketModeControl, out SvMic);
            IsStereo = (bool)InputCtrl.InputChannelStereoMode;

            // The strip qualifies when the socket-mode value is 1 or the socket-type value is 8,
            // 9, 10, 11 or 12.
            if ((((StateVarsByte)SvMic).Data == 1) || (((StateVarsSwitch)Sv).Data == 10) || (((StateVarsSwitch)Sv).Data == 9) ||
                (((StateVarsSwitch)Sv).Data == 11) || (((StateVarsSwitch)Sv).Data == 8) || (((StateVarsSwitch)Sv).Data == 12))
            {
                // Stereo: types 8, 9 and 10 give 609 with MaxRoll 0; any other qualifying case
                // (11, 12, or mode 1) gives 612 with MicLevel 0–63 and MaxRoll 3. Mono always
                // gives 607, with MaxRoll 2 for type 10 and 0 otherwise.
                if (IsStereo)
                {
                    if ((((StateVarsSwitch)Sv).Data == 10) || (((StateVarsSwitch)Sv).Data == 8) || (((StateVarsSwitch)Sv).Data == 9))
                    {
                        toreturn = 609;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                    }
                    else
                    {
                        toreturn = 612;

                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.MicLevel;
                        EncoderArrayCtl[encoderindex].SetMinMaxValues(0f, 63f);

                        EncoderArrayCtl[encoderindex].MaxRoll = 3;
                    }
                }
                else
                {
                    if (((StateVarsSwitch)Sv).Data == 10)
                    {
                        toreturn = 607;
                        EncoderArrayCtl[encoderindex].MaxRoll = 2;
                    }
                    else
                    {
                        toreturn = 607;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                    }
                }
            }
            return toreturn;
        }

        /// <summary>
        /// Output counterpart of FindInputPanType, defaulting to 600. Custom strips use "Custom
        /// Output" plus striplocation. Out-of-row strips, a missing control object, or a state
        /// matching no case all leave 600 and do not touch the encoder.
        /// </summary>
        public UInt16 FindOutputPanType(UInt16 index, int striplocation = 0, bool Iscustom = false)
        {
            UInt16 toreturn = 600;
            if (!Iscustom)
            {
                if (index < LeftChannelIndex)
                    return toreturn;

                if (index - LeftChannelIndex > LowerEncoderNames.Length - 1)
                    return toreturn;
            }

            StateVars Sv, SvBusMode;
            int offset = MyDeviceManager.ScreenOffsett;
            // OpCtlObjArray is indexed before the custom check, so index must be valid for it even
            // for custom strips.
            OutputChannelCtrlObj OutputCtrl = MyDeviceManager.OpCtlObjArray[index];
            int encoderindex = (int)(index - LeftChannelIndex);

            if (Iscustom)
            {
                if (MyDeviceManager.CustomScreenSideIsLeft)
                {
                    encoderindex = striplocation;
                }
                else
                {
                    encoderindex = striplocation + NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett;
                }
                BaseObject bo;
                string name = "Custom Output" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(name, out bo);
                OutputCtrl = (OutputChannelCtrlObj)bo;

                // Custom slots at or past NumberOfMultiChannelSlots return 600.
                if (encoderindex >= NumberOfMultiChannelSlots)
                    return toreturn;

            }
            else
            {
                if (MyDeviceManager.CustomScreenSideIsLeft)
                {
                    encoderindex = index - LeftChannelIndex + offset;
                }
            }

            if (OutputCtrl == null)
            {
                Logger.Write(string.Format("OutputCtl null in FindOutputPanType,  index is: {0}  encoderoffsett is: {1}  iscustom is: {2}  Exception for Morgan!!", index, encoderindex, Iscustom));
                return toreturn;
            }

            OutputCtrl.SvMap.TryGetValue(StateVariableIDs.OutputChannelCtlSvIds.OutputBusMode, out Sv);
            OutputCtrl.SvMap.TryGetValue(StateVariableIDs.OutputChannelCtlSvIds.OutputMonoStereoMode, out SvBusMode);
            byte ChannelMode = MyDeviceManager.GetBusMode(index);

            // Qualifies when the value under OutputMonoStereoMode is 1, or the value under
            // OutputBusMode is 8, 9 or 10. When the first value is 1: the strip named by
            // OutPutExtWindow gets 594 in DelayControl with MaxRoll 0; otherwise 10 gives 441 in
            // PanControl with MaxRoll 2, 8 or 9 gives 441 with MaxRoll 0, and any other value
            // keeps 600. When it is not 1, 441 in PanControl with MaxRoll 2 for 10, else 0.
            if ((((StateVarsSwitch)SvBusMode).Data == 1) || (((StateVarsSwitch)Sv).Data == 10) ||
                (((StateVarsSwitch)Sv).Data == 9) || (((StateVarsSwitch)Sv).Data == 8))
            {
                if (((StateVarsSwitch)SvBusMode).Data == 1)
                {
                    // OutPutExtWindow.Data is compared with the strip index, so only that one
                    // strip is given 594 and DelayControl.
                    if (MyDeviceManager.OutPutExtWindow.Data == index)
                    {
                        toreturn = 594;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.DelayControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                    }
                    else if (((StateVarsSwitch)Sv).Data == 10)
                    {
                        toreturn = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 2;
                    }
                    else if ((((StateVarsSwitch)Sv).Data == 9) || (((StateVarsSwitch)Sv).Data == 8))
                    {
                        toreturn = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                    }
                }
                else
                {
                    if (((StateVarsSwitch)Sv).Data == 10)
                    {
                        toreturn = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 2;
                    }
                    else
                    {
                        toreturn = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                    }
                }
            }
            return toreturn;
        }

        /// <summary>
        /// Makes the same decision as FindOutputPanType, but reports the id through SubSv and the
        /// switch state through Width, which is DelayControl only in the 594 case. Extra guards
        /// keep the defaults, 600 and PanControl, when index reaches MaxOutputChannels +
        /// MaxMixChannels + NumberOfExtraSlots or the slot is past the end of EncoderArrayCtl.
        /// </summary>
        public void ReturnOutputPanTypes(UInt16 index, int striplocation, bool Iscustom, out UInt16 SubSv, out PanSwitchStates Width)
        {
            SubSv = 600;
            Width = PanSwitchStates.PanControl;
            if (!Iscustom)
            {
                if (index < LeftChannelIndex)
                    return;

                if (index - LeftChannelIndex > LowerEncoderNames.Length - 1)
                    return;
            }

            StateVars Sv, SvBusMode;
            int offset = MyDeviceManager.ScreenOffsett;

            if (index >= MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots)
            {
                Console.WriteLine("Exception for morgan, index out of range in ReturnOutputPan.  Index for OpCtlObjArray: {0}", index);
                return;
            }

            OutputChannelCtrlObj OutputCtrl = MyDeviceManager.OpCtlObjArray[index];
            int encoderindex = (int)(index - LeftChannelIndex);

            // Here the left-side shift is applied before the custom branch, which then replaces
            // the slot for custom strips.
            if (MyDeviceManager.CustomScreenSideIsLeft)
            {
                encoderindex = index - LeftChannelIndex + offset;
            }

            if (Iscustom)
            {
                if (MyDeviceManager.CustomScreenSideIsLeft)
                {
                    encoderindex = striplocation;
                }
                else
                {
                    encoderindex = striplocation + NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett;
                }
                BaseObject bo;
                string name = "Custom Output" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(name, out bo);
                OutputCtrl = (OutputChannelCtrlObj)bo;

                if (encoderindex >= NumberOfMultiChannelSlots)
                    return;

            }

            // Guards the encoder writes below against slots past the array end, writing a console
            // line and keeping the defaults.
            if(encoderindex >= EncoderArrayCtl.Length)
            {
                Console.WriteLine("Exception for morgan, index out of range in ReturnOutputPan.  encoderOffsett for EncoderArrayCtl: {1} index: {0}  iscustom: {2}", index, encoderindex, Iscustom);
                return;
            }

            if (OutputCtrl == null)
            {
                Logger.Write(string.Format("OutputCtl null in ReturnOutputPanTypes,  index is: {0}  encoderoffsett is: {1}  iscustom is: {2}  Exception for Morgan!!", index, encoderindex, Iscustom)); 
                return;
            }

            OutputCtrl.SvMap.TryGetValue(StateVariableIDs.OutputChannelCtlSvIds.OutputBusMode, out Sv);
            OutputCtrl.SvMap.TryGetValue(StateVariableIDs.OutputChannelCtlSvIds.OutputMonoStereoMode, out SvBusMode);
            byte ChannelMode = MyDeviceManager.GetBusMode(index);

            if ((((StateVarsSwitch)SvBusMode).Data == 1) || (((StateVarsSwitch)Sv).Data == 10) ||
                (((StateVarsSwitch)Sv).Data == 9) || (((StateVarsSwitch)Sv).Data == 8))
            {
                if (((StateVarsSwitch)SvBusMode).Data == 1)
                {
                    if (MyDeviceManager.OutPutExtWindow.Data == index)
                    {
                        SubSv = 594;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.DelayControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                        Width = PanSwitchStates.DelayControl;
                    }
                    else if (((StateVarsSwitch)Sv).Data == 10)
                    {
                        SubSv = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 2;
                    }
                    else if ((((StateVarsSwitch)Sv).Data == 9) || (((StateVarsSwitch)Sv).Data == 8))
                    {
                        SubSv = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                    }
                }
                else
                {
                    if (((StateVarsSwitch)Sv).Data == 10)
                    {
                        SubSv = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 2;
                    }
                    else
                    {
                        SubSv = 441;
                        EncoderArrayCtl[encoderindex].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        EncoderArrayCtl[encoderindex].MaxRoll = 0;
                    }
                }
            }
        }


        /// <summary>
        /// Entry point for input-channel changes. If the pan window for the shown row is open it
        /// returns; otherwise it looks up the id with FindInputPanType outside the pan lock and
        /// rebinds through UpdateAssignmentSetPan as an input in PanControl. isOutput here only
        /// selects which window is checked.
        /// </summary>
        public void UpdatePanAssignmentfromCtrl(int Index, bool isOutput, bool IsCustom, int customstriplocation)
        {
            if (MyDeviceManager.SwapIsShown)
            {
                if (MyDeviceManager.IsAnyWindowOpen(3, isOutput))  //if pan ctrl is open
                    return;
            }
            else
            {
                if (MyDeviceManager.IsAnyWindowOpen(0, isOutput))  //if pan ctrl is open
                    return;
            }

            UInt16 SvtoSubscribe = FindInputPanType((UInt16)Index, customstriplocation, IsCustom);
            UpdateAssignmentSetPan(Index, SvtoSubscribe, false, PanSwitchStates.PanControl,IsCustom, customstriplocation);
        }

        /// <summary>
        /// Rebinds one pan encoder of CurrentSetCtl under the pan lock. It returns without changes
        /// when the shown row's pan window is open, when the bus-bar multi view shows bus pans, or
        /// when the strip is outside the row. Pan sits on the lower row unless SwapIsShown, the
        /// reverse of mic gain.
        /// </summary>
        public void UpdateAssignmentSetPan(int Index, UInt16 SvtoSubscribe, bool isOutput, PanSwitchStates Widthcontrol = PanSwitchStates.PanControl, bool IsCustom = false, int stripLoc = 0)
        {

            try
            {
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex timed out.");
                }

                try
                {
                    string[] WhichNames = LowerEncoderNames;
                    if (MyDeviceManager.SwapIsShown)
                    {
                        WhichNames = UpperEncoderNames;
                        if (MyDeviceManager.IsAnyWindowOpen(3, isOutput))  //if pan ctrl is open
                            return;
                    }
                    else
                    {
                        if (MyDeviceManager.IsAnyWindowOpen(0, isOutput))  //if pan ctrl is open
                            return;
                    }

                    if (MyDeviceManager.BusBarMultiInfo.ShowBusPans)
                    {
                        return; // busbar Multi is open so skip this pan display update
                    }


                    int offset = MyDeviceManager.ScreenOffsett;
                    int StripOffsett = 0;

                    if (!IsCustom)
                    {
                        // The range check always adds ScreenOffsett, whichever side is used, so
                        // only channels up to LeftChannelIndex + WhichNames.Length − 1 −
                        // ScreenOffsett pass. The slot itself adds the offset only on the left
                        // side.
                        if (Index - LeftChannelIndex + offset > WhichNames.Length - 1 || Index < LeftChannelIndex)
                        {
                            return;
                        }

                        StripOffsett = Index - LeftChannelIndex;
                        if (MyDeviceManager.CustomScreenSideIsLeft)
                            StripOffsett = Index - LeftChannelIndex + offset;
                    }
                    else
                    {
                        if (MyDeviceManager.CustomScreenSideIsLeft)
                        {
                            StripOffsett = stripLoc;
                        }
                        else
                        {
                            StripOffsett = stripLoc + NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett;
                        }
                        // Custom slots at or past the last encoder slot are skipped.
                        if (StripOffsett >= NumberOfMultiChannelSlots)
                            return;
                    }

                    if (isOutput)
                    {
                        // Output: Widthcontrol chooses PanControl, WidthControl or DelayControl,
                        // and NoClick gives PanControl. Only the mode is set before rebinding;
                        // ranges are not changed.
                        switch (Widthcontrol)
                        {
                            case PanSwitchStates.PanControl:
                                EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                                break;
                            case PanSwitchStates.WidthControl:
                                EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.WidthControl;
                                break;
                            case PanSwitchStates.DelayControl:
                                EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.DelayControl;
                                break;

                            default:
                                EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                                break;
                        }

                        OutputOutputMappingObj Mapping = MyDeviceManager.O_O_MappingObj;

                        // Clears all current bindings for this encoder name before the new turn
                        // binding and the id-451 press binding go in.
                        int Result = 1;
                        while (Result == 1)
                        {
                            Result = CurrentSetCtl.RemoveandDeactivateAssignment(WhichNames[StripOffsett]);
                        }

                        CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)Index)),
                            SvtoSubscribe, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                        CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)Index)),
                            451, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    }
                    else
                    {

                        // Input: id 612 forces MicLevel 0–63 whatever Widthcontrol says. Otherwise
                        // the mode is Pan or Width, and DelayControl, which has no input case,
                        // falls to PanControl.
                        if (SvtoSubscribe == 612)
                        {
                            EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.MicLevel;
                            EncoderArrayCtl[StripOffsett].SetMinMaxValues(0, 63);
                        }
                        else
                        {
                            switch (Widthcontrol)
                            {
                                case PanSwitchStates.PanControl:
                                    EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                                    break;
                                case PanSwitchStates.WidthControl:
                                    EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.WidthControl;
                                    break;

                                default:
                                    EncoderArrayCtl[StripOffsett].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                                    break;
                            }
                        }

                        InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;

                        int Result = 1;
                        while (Result == 1)
                        {
                            // Same removal loop as the output path, followed by the turn binding
                            // and the id-613 press binding on the mapped input channel.
                            Result = CurrentSetCtl.RemoveandDeactivateAssignment(WhichNames[StripOffsett]);
                        }

                        CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)Index)],  SvtoSubscribe, 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);


                        CurrentSetCtl.AddandActivateAssignment(WhichNames[StripOffsett], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)Index)], 
                            613, 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);

                    }

                }
                finally
                {
                    // Ensure that the mutex is released.
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            } catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }


        /// <summary>
        /// Clears any earlier pan or mic roll subscriptions on these encoders. Then, for each
        /// visible channel, it clears the control object's FromPanEncoder flag, records the
        /// encoder, sets its switch state 3 to 4 and MaxRoll to 0, and subscribes it to the control
        /// object with 11 and 20 for outputs or 11 and 5 for inputs.
        /// </summary>
        public void AddPanControl(UInt16 LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray)
        {
            if (PanSwitcheEncoders.Count != 0)
            {
                RemovePanControl(EncoderArray);
            }

            if (MicSwitcheEncoders.Count != 0)
            {
                RemoveMicGainControl(EncoderArray);

            }

            int offset = 0;
            BaseObject b;

            if (IsOutput == true)
            {
                // Same visible-channel loop and left-side shift as in AddMicGainControl.
                for (int i = 0; i < NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett; i++)
                {

                    offset = i;
                    // check for my encoders now on the other display - adjust to correct encoders
                    if (MyDeviceManager.CustomScreenSideIsLeft)
                        offset = i + MyDeviceManager.ScreenOffsett;

                    // Output control objects are named through getOutputChannelCltrNames using the
                    // unmapped channel number; inputs use InputChannelCltrNames.
                    MyDeviceManager.ObjectNameMap.TryGetValue(getOutputChannelCltrNames((UInt16)(LeftIndexChannel + i)), out b);
                    ((OutputChannelCtrlObj)b).FromPanEncoder = false;

                    EncoderSwObj Enc = EncoderArray[offset];
                    PanSwitcheEncoders.Add(Enc);
                    StateVars Sv;
                    ((SwitchObj)Enc).SvMap.TryGetValue(3, out Sv);
                    ((StateVarsSwitch)Sv).Data = 4;
                    // Every pan encoder starts at MaxRoll 0. createAssignmentSetPan's lookups run
                    // after this and raise it to 2 or 3 where the channel state calls for it.
                    Enc.MaxRoll = 0;

                    Enc.SurfaceSubscription(((SwitchObj)Enc).SvMap, 11, 20, b.Handle, Parent.DeviceServerID);// WE JUST SUBSCRIBE   TO THE INPUT CONTROL OBJECT KEEP FROM SPAMING
                }
            }
            else
            {
                for (int i = 0; i < NumberOfMultiChannelSlots - MyDeviceManager.ScreenOffsett; i++)
                {
                    offset = i;
                    // check for my encoders now on the other display - adjust to correct encoders
                    if (MyDeviceManager.CustomScreenSideIsLeft)
                        offset = i + MyDeviceManager.ScreenOffsett;

                    MyDeviceManager.ObjectNameMap.TryGetValue(InputChannelCltrNames[LeftIndexChannel + i], out b);
                    ((InputChannelCtrlObj)b).FromPanEncoder = false;
                    EncoderSwObj Enc = EncoderArray[offset];
                    PanSwitcheEncoders.Add(Enc);
                    StateVars Sv;
                    ((SwitchObj)Enc).SvMap.TryGetValue(3, out Sv);
                    ((StateVarsSwitch)Sv).Data = 4;
                    Enc.MaxRoll = 0;
                    Enc.SurfaceSubscription(((SwitchObj)Enc).SvMap, 11, 5, b.Handle, Parent.DeviceServerID);// WE JUST SUBSCRIBE   TO THE INPUT CONTROL OBJECT KEEP FROM SPAMING
                }
            }
        }

        /// <summary>
        /// Single-encoder version of AddPanControl. It removes only this encoder's earlier pan and
        /// mic subscriptions, and custom strips subscribe to "Custom Output" or "Custom Input" plus
        /// customstrip.
        /// </summary>
        public void AddSinglePanControl(UInt16 ChannelNum, bool IsOutput, EncoderSwObj Encoder, bool IsCustom, int customstrip)
        {
            if (PanSwitcheEncoders.Count != 0)
            {
                RemoveSinglePanControl(Encoder);
            }

            if (MicSwitcheEncoders.Count != 0)
            {
                RemoveSingleMicGainControl(Encoder);

            }

            BaseObject b;

            if (IsOutput == true)
            {
                string temp = getOutputChannelCltrNames(ChannelNum);
                if (IsCustom)
                    temp = "Custom Output" + customstrip.ToString();


                MyDeviceManager.ObjectNameMap.TryGetValue(temp, out b);
                ((OutputChannelCtrlObj)b).FromPanEncoder = false;

                PanSwitcheEncoders.Add(Encoder);
                StateVars Sv;
                ((SwitchObj)Encoder).SvMap.TryGetValue(3, out Sv);
                ((StateVarsSwitch)Sv).Data = 4;
                Encoder.MaxRoll = 0;
                Encoder.SurfaceSubscription(((SwitchObj)Encoder).SvMap, 11, 20, b.Handle, Parent.DeviceServerID);// WE JUST SUBSCRIBE   TO THE INPUT CONTROL OBJECT KEEP FROM SPAMING
            }
            else
            {
    
                string temp = InputChannelCltrNames[ChannelNum];
                if (IsCustom)
                    temp = "Custom Input" + customstrip.ToString();


                MyDeviceManager.ObjectNameMap.TryGetValue(temp, out b);
                ((InputChannelCtrlObj)b).FromPanEncoder = false;
                PanSwitcheEncoders.Add(Encoder);
                StateVars Sv;
                ((SwitchObj)Encoder).SvMap.TryGetValue(3, out Sv);
                ((StateVarsSwitch)Sv).Data = 4;
                Encoder.MaxRoll = 0;
                Encoder.SurfaceSubscription(((SwitchObj)Encoder).SvMap, 11, 5, b.Handle, Parent.DeviceServerID);// WE JUST SUBSCRIBE   TO THE INPUT CONTROL OBJECT KEEP FROM SPAMING
            }
        }

        /// <summary>
        /// Both subscription pairs are removed because the list does not record whether an encoder
        /// was set up for an input (11, 5) or an output (11, 20). Encoders outside EncoderArray
        /// stay recorded.
        /// </summary>
        public void RemovePanControl(EncoderSwObj[] EncoderArray)
        {
            if (PanSwitcheEncoders.Count != 0)
            {
                foreach (EncoderSwObj Enc in EncoderArray)
                {
                    if (PanSwitcheEncoders.Contains(Enc))
                    {
                        Enc.SurfaceUnSubscription(((SwitchObj)Enc).SvMap, 11, 5);
                        Enc.SurfaceUnSubscription(((SwitchObj)Enc).SvMap, 11, 20);
                        PanSwitcheEncoders.Remove(Enc);
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing for an encoder that is not recorded.
        /// </summary>
        public void RemoveSinglePanControl(EncoderSwObj Encoder)
        {
            if (PanSwitcheEncoders.Count != 0)
            {
                if (PanSwitcheEncoders.Contains(Encoder))
                {
                    Encoder.SurfaceUnSubscription(((SwitchObj)Encoder).SvMap, 11, 5);
                    Encoder.SurfaceUnSubscription(((SwitchObj)Encoder).SvMap, 11, 20);
                    PanSwitcheEncoders.Remove(Encoder);
                }
            }
        }

        /// <summary>
        /// Removes both kinds of roll subscription from the given encoders, doing the work of
        /// RemoveMicGainControl and RemovePanControl in one call.
        /// </summary>
        public void RemoveAllRollSwitchesonEncoder(EncoderSwObj[] EncoderArray)
        {
            if (MicSwitcheEncoders.Count != 0)
            {
                if (MicSwitcheEncoders.Count != 0)
                {
                    foreach (EncoderSwObj Enc in EncoderArray)
                    {
                        if (MicSwitcheEncoders.Contains(Enc))
                        {
                            Enc.SurfaceUnSubscription(((SwitchObj)Enc).SvMap, 11, 4);
                            MicSwitcheEncoders.Remove(Enc);
                        }
                    }
                }
            }

            if (PanSwitcheEncoders.Count != 0)
            {
                foreach (EncoderSwObj Enc in EncoderArray)
                {
                    if (PanSwitcheEncoders.Contains(Enc))
                    {
                        Enc.SurfaceUnSubscription(((SwitchObj)Enc).SvMap, 11, 5);
                        Enc.SurfaceUnSubscription(((SwitchObj)Enc).SvMap, 11, 20);
                        PanSwitcheEncoders.Remove(Enc);
                    }
                }
            }
        }

        /// <summary>
        /// Under the pan lock, binds every encoder slot, with no screen-offset shift, to one bus
        /// pan id on consecutive input channels starting at LeftIndexChannel. Buses pair up:
        /// BusNumber 4 and 5 both give StartStripSv 20 and turn id 183, while the press ids are 483
        /// + BusNumber + 1, that is 488 or 489.
        /// </summary>
        public AssignmentSet createAssignmentSetBusFollowPan(AssignmentSet CurrentSet, int LeftIndexChannel, int BusNumber, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {

            try
            {
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex Mutex timed out.");
                }

       
                    try

            {

                    if (CurrentSet == null)
                    {
                        CurrentSet = new AssignmentSet("Bus Follow Assignment", MyDeviceManager);
                    }
                    else
                    {
                        CurrentSet.DeActivateSet();
                        CurrentSet.ClearSet();
                    }

                    EncoderArrayCtl = EncoderArray;


                    InputOutputMappingObj Mapping = MyDeviceManager.I_O_MappingObj;

                    UInt16 ctrlindex = 0;

                    UInt16 Stride = 10;

                    int StartStripSv = (BusNumber / 2) * Stride;

                    // Slots start at 0 with no ScreenOffsett shift, so NumberOfMultiChannelSlots
                    // consecutive channels from LeftIndexChannel must exist in the mapping and the
                    // name table.
                    for (UInt16 i = 0; i < NumberOfMultiChannelSlots; i++)
                    {
                        ctrlindex = (UInt16)(i + LeftIndexChannel);
                        // Every encoder gets the same turn id, which matches the id FindBusType
                        // gives the second encoder of a stereo bus at index BusNumber / 2. No
                        // range is set here.
                        CurrentSet.AddAssignment(EncoderNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)], (UInt16)(163 + (UInt16)StartStripSv), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        CurrentSet.AddAssignment(EncoderNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel(ctrlindex)], (UInt16)(483 + (UInt16)(BusNumber + 1)), 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                        EncoderArray[i].EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                    }
                    CurrentSetCtl = CurrentSet;

                }
                finally
                {
                    // Ensure that the mutex is released.
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            } catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }

            return CurrentSet;
        }

        /// <summary>
        /// Binds bus level encoders for the buses in view, and for inputs also the bus pan
        /// encoders. An existing set is reused after being emptied. The output side needs a
        /// non-null MapOffsetToIndex. CurrentSetCtl is not updated.
        /// </summary>
        public AssignmentSet createAssignmentSetBusEncoders(AssignmentSet CurrentSet, string objectname, UInt16 BusOffsett, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames, Dictionary<int, int> MapOffsetToIndex = null)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Bus Encoder Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }

            if (IsOutput)
            {
                UInt16 BusOutputstride = 4;
                int BusActiveMapOut;
                UInt16 BusOffsetActualOut;

                // Output: the map gives the active bus index for BusOffsett + i, or 0 when the key
                // is missing. Encoder 4 + i is bound to id 98 + 4 × index, with press id 351 +
                // index; index 3 gives 110 and 354. The loop returns early after twice
                // NumberOfVerticalBussesInScroll entries.
                for (int i = 0; i < MapOffsetToIndex.Count; i++)
                {
                    if (i >= (Etype_MainSurface.MainSurfaceDm.NumberOfVerticalBussesInScroll * 2))
                        return CurrentSet;
                    MapOffsetToIndex.TryGetValue(BusOffsett + i, out BusActiveMapOut);
                    BusOffsetActualOut = (UInt16)(BusActiveMapOut * BusOutputstride);

                    EncoderArray[4 + i].EncoderMode = EncoderSwObj.EncoderModes.FreqControl;
                    EncoderArray[4 + i].SetMinMaxValues(-80, 10);
                    CurrentSet.AddAssignment(EncoderNames[4 + i], objectname, (UInt16)(98 + BusOffsetActualOut), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[4 + i], objectname,
                        (UInt16)(351 + (UInt16)BusActiveMapOut), 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                }
            }
            else
            {
                // Input: each bus takes two consecutive encoders from slot 3, the first for
                // FindBusType's left result and the second for its right. Press ids are 483 + 2 ×
                // bus and 484 + 2 × bus, so bus 2 on encoders 3 and 4 gets 487 and 488.
                int encoderindex = 0;
                for(int i = 0; i < Etype_MainSurface.MainSurfaceDm.NumberOfVerticalBussesInScroll; i++)
                {

                    // FindBusType also sets the mode and range of the encoder passed in, so that
                    // encoder must be the one whose name is bound here.
                    CurrentSet.AddAssignment(EncoderNames[3 + encoderindex], objectname, FindBusType((UInt16)(BusOffsett + i), EncoderArray[3 + encoderindex], true), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[3 + encoderindex], objectname, (UInt16)(483 + (UInt16)((BusOffsett + i) * 2)), 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    encoderindex++;
                    CurrentSet.AddAssignment(EncoderNames[3 + encoderindex], objectname, FindBusType((UInt16)(BusOffsett + i), EncoderArray[3 + encoderindex], false), 9, 8, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    CurrentSet.AddAssignment(EncoderNames[3 + encoderindex], objectname, (UInt16)(484 + (UInt16)((BusOffsett + i) * 2)), 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.ON_CHANGE);
                    encoderindex++;

                }
            }

            return CurrentSet;
        }

        /// <summary>
        /// Picks the id for one of a bus's two encoders from three per-bus values and sets the
        /// encoder's mode and range. It returns 650 and leaves the encoder alone when the relevant
        /// mode value is 1. Ids step by 10 per bus. For index 2 the first encoder gets 187 in
        /// FreqControl −80 to 10, and the second gets 183 in PanControl −45 to 45 when the stereo
        /// value is 1, else 192 in FreqControl −80 to 10.
        /// </summary>
        private UInt16 FindBusType(UInt16 index, EncoderSwObj Encoder, bool IsFirst)
        {
            UInt16 toreturn = 650;
            StateVarsSwitch ChannelMode = new StateVarsSwitch(0);
            StateVarsSwitch ChannelMode2 = new StateVarsSwitch(0);
            StateVarsSwitch stereomode = new StateVarsSwitch(0);
            // The maps are keyed by index + 1, so bus 0 is found under key 1 in all three.
            MyDeviceManager.MapBusOffsetToStereoValue.TryGetValue(index + 1, out stereomode);
            MyDeviceManager.MapBusOffsetToBusLeftMode.TryGetValue(index + 1, out ChannelMode);
            MyDeviceManager.MapBusOffsetToBusRightMode.TryGetValue(index + 1, out ChannelMode2);

            int index2 = index * 2;
            UInt16 Stride = 10;
            int StartStripSv = 0;
            StartStripSv = index * Stride;

            if (!IsFirst)
            {
                if (ChannelMode2.Data != 1)
                {
                    if (stereomode.Data == 1)
                    {
                        Encoder.EncoderMode = EncoderSwObj.EncoderModes.PanControl;
                        Encoder.SetMinMaxValues(-45, 45);
                        toreturn = (UInt16)(163 + (UInt16)StartStripSv);

                    }
                    else
                    {
                        Encoder.EncoderMode = EncoderSwObj.EncoderModes.FreqControl;
                        Encoder.SetMinMaxValues(-80, 10);
                        toreturn = (UInt16)(172 + (UInt16)StartStripSv);
                    }
                }
            }
            else
            {
                if (ChannelMode.Data != 1)
                {
                    Encoder.EncoderMode = EncoderSwObj.EncoderModes.FreqControl;
                    Encoder.SetMinMaxValues(-80, 10);
                    toreturn = (UInt16)(167 + (UInt16)StartStripSv);
                }
            }
            return toreturn;

        }

        /// <summary>
        /// Used to snap an output strip offset down to the even start of a stereo pair. C# gives
        /// the remainder the dividend's sign, so −3 % 2 is −1 and negative odd values also return
        /// true.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1)
                return true;
            else if (value == 0)
                return false;
            return ((value % 2) != 0);
        }

    }
}
