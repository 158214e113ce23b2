/*
 * Keeps one channel's EQ section as typed state variables keyed by SingleEqSvIds, and keeps them
 * in step with host messages, hardware switches and an on-screen EQ window. Host set requests and
 * push-button messages are decoded into the matching variable. Set requests may also run a handler
 * from SvFunctionMap. Both kinds then queue UpdateSingleEq on the mapped control's dispatcher.
 * Hardware switch events, graph drags and SwitchFrequencyRange notify subscribers of the matching
 * Changed variable, and incoming Status switch values set their paired Changed switch to the
 * opposite value. Until MapSVIdsToWndObjMap runs, WindObjMap is empty and no window update is
 * queued.
 */
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using MelriRa;
using MelriRa.GUIControls;
using Etype_MainSurface;
using Microsoft.Expression.Drawing.Core;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Galritra.Objects
{
    /// <summary>
    /// One instance serves one EQ strip. OutputEQ chooses where the channel names shown in the
    /// window come from, and EQStripIndex selects the entry in that source.
    /// </summary>
    public class SingleEqObj : SurfaceObject
    {
        /// <summary>
        /// Set only by MapSVIdsToWndObjMap, which also fills WindObjMap, so any UpdateSingleEq call
        /// queued through a mapped control finds it already set.
        /// </summary>
        public Window eq_wnd;
        public enum encoderEqControlType
        {
            FreqBand1,
            FreqBand2,
            FreqBand3,
            FreqBand4,
            FreqBand5,
            FreqBand6,
            GainControl,
            QControl
        }
        // ~*~*~*~*~*
        // this enum determines the state variable number for each single eq object.
        // ~*~*~*~*~*
        public delegate void CommandHandler(SingleEqSvIds SvID);

        /// <summary>
        /// Matches UpdateSingleEq so that method can be queued through Dispatcher.BeginInvoke with
        /// the control, object type and parameter ID as its arguments.
        /// </summary>
        private delegate void UpdateSingleEqStatus(UserControl r, int objtype, SingleEqSvIds SvID);

        /// <summary>
        /// Values run from 0 in declaration order: ChannelName and the Changed IDs take 0 to 25,
        /// the Status IDs 26 to 50, and EQOnScreenPosition 51. EntryPointMessage and getSV cast raw
        /// numbers straight to this enum, so inserting or reordering members changes which incoming
        /// ID reaches which state variable.
        /// </summary>
        public enum SingleEqSvIds : ushort
        {
            ChannelName = 0,
            EQ_Bypass_Changed,
            EQ_Flat_Changed,
            FreqRangeChanged,
            HPF_Bypass_Changed,
            HPF_Freq_Changed,
            LF_Bypass_Changed,
            LF_Freq_Changed,
            LF_Gain_Changed,
            LF_Q_Changed,
            LF_Shelf_Changed,
            LMF_Bypass_Changed,
            LMF_Freq_Changed,
            LMF_Gain_Changed,
            LMF_Q_Changed,
            HMF_Bypass_Changed,
            HMF_Freq_Changed,
            HMF_Gain_Changed,
            HMF_Q_Changed,
            HF_Bypass_Changed,
            HF_Freq_Changed,
            HF_Gain_Changed,
            HF_Q_Changed,
            HF_Shelf_Changed,
            LPF_Bypass_Changed,
            LPF_Freq_Changed,
            EQ_Bypass_Status,
            EQ_Flat_Status,
            FreqRangeStatus,
            HPF_Bypass_Status,
            HPF_Freq_Status,
            LF_Bypass_Status,
            LF_Freq_Status,
            LF_Gain_Status,
            LF_Q_Status,
            LF_Shelf_Status,
            LMF_Bypass_Status,
            LMF_Freq_Status,
            LMF_Gain_Status,
            LMF_Q_Status,
            HMF_Bypass_Status,
            HMF_Freq_Status,
            HMF_Gain_Status,
            HMF_Q_Status,
            HF_Bypass_Status,
            HF_Freq_Status,
            HF_Gain_Status,
            HF_Q_Status,
            HF_Shelf_Status,
            LPF_Bypass_Status,
            LPF_Freq_Status,
            EQOnScreenPosition
        }

        /// <summary>
        /// Each parametric band takes three consecutive values, ordered gain, frequency, Q. HPBlank
        /// and LPBlank sit beside the single-knob filters, giving 16 values from 0 to 15.
        /// </summary>
        public enum EncoderObjNumbers : ushort
        {
            HPF_Freq = 0,
            HPBlank = 1,

            LF_Gain = 2, LF_Freq = 3, LF_Q = 4,

            LMF_Gain = 5, LMF_Freq = 6, LMF_Q = 7,

            HMF_Gain = 8, HMF_Freq = 9, HMF_Q = 10,

            HF_Gain = 11, HF_Freq = 12, HF_Q = 13,

            LPBlank = 14,
            LPF_Freq = 15
        }

        /// <summary>
        /// Handlers that EntryPointMessage runs after decoding a host set request. The constructor
        /// registers processSwitchReturn for five switch Status IDs only.
        /// </summary>
        public Dictionary<SingleEqSvIds, CommandHandler> SvFunctionMap =
            new Dictionary<SingleEqSvIds, CommandHandler>();

        /// <summary>
        /// The constructor fills this with one state variable for every SingleEqSvIds member, so a
        /// lookup by any defined ID finds an entry and only numbers above 51 miss.
        /// </summary>
        public Dictionary<SingleEqSvIds, StateVars> SvMap = new Dictionary<SingleEqSvIds, StateVars>();
        /// <summary>
        /// Holds only the Status IDs and ChannelName, each mapped to the window control that shows
        /// it. Changed IDs have no entry, so messages for them update state but queue no UI work.
        /// </summary>
        public Dictionary<SingleEqSvIds, object> WindObjMap = new Dictionary<SingleEqSvIds, object>();
        private bool eQ_FREQUENCYRANGE_Value;
        private AssignmentSet AssChannelIpEq;
        private StateVarsString ChannelSV;
        /// <summary>
        /// Parameters come in pairs. The Changed variable is what this class writes and notifies
        /// outward. The Status variable is the one mapped to window controls. The constructor gives
        /// both members of each pair the same default.
        /// </summary>
        private StateVarsSwitch EQ_ByPassChangedSV, EQ_FlatChangedSV, HPF_ByPassChangedSV;
        private readonly StateVarsSwitch EQ_ByPassStatusSV, EQ_FlatStatusSV, HPF_ByPassStatusSV;
        private readonly StateVarsFreq HPF_FreqChangedSV, HPF_FreqStatusSV;
        private StateVarsSwitch LF_ByPassChangedSV;
        private readonly StateVarsSwitch FreqRangeChangedSV, FreqRangeStatusSV;
        private readonly StateVarsSwitch LF_ByPassStatusSV;
        private readonly StateVarsFreq LF_FreqChangedSV, LF_FreqStatusSV;
        private readonly StateVarsGain LF_GainChangedSV, LF_GainStatusSV;
        private readonly StateVarsQ LF_QChangedSV, LF_QStatusSV;
        private readonly StateVarsSwitch LF_ShelfChangedSV, LF_ShelfStatusSV;
        private StateVarsSwitch LMF_ByPassChangedSV, HMF_ByPassChangedSV;
        private readonly StateVarsSwitch LMF_ByPassStatusSV, HMF_ByPassStatusSV;
        private readonly StateVarsFreq LMF_FreqChangedSV, LMF_FreqStatusSV, HMF_FreqChangedSV, HMF_FreqStatusSV;
        private readonly StateVarsGain LMF_GainChangedSV, LMF_GainStatusSV, HMF_GainChangedSV, HMF_GainStatusSV;
        private readonly StateVarsQ LMF_QChangedSV, LMF_QStatusSV, HMF_QChangedSV, HMF_QStatusSV;
        private StateVarsSwitch HF_ByPassChangedSV, LPF_ByPassChangedSV;
        private readonly StateVarsSwitch HF_ByPassStatusSV, LPF_ByPassStatusSV;
        private readonly StateVarsFreq HF_FreqChangedSV, HF_FreqStatusSV;
        private readonly StateVarsGain HF_GainChangedSV, HF_GainStatusSV;
        private readonly StateVarsQ HF_QChangedSV, HF_QStatusSV;
        private readonly StateVarsSwitch HF_ShelfChangedSV, HF_ShelfStatusSV;
        private readonly StateVarsFreq LPF_FreqChangedSV, LPF_FreqStatusSV;
        /// <summary>
        /// Kept from the constructor argument, which is also handed to the base class.
        /// </summary>
        private readonly DeviceManager MyDm;
        private int m_encoderoffset;

        /// <summary>
        /// Starts at MainScreen.EQ_DefaultStartPosition and is registered under EQOnScreenPosition,
        /// so host messages with that ID decode into it. It has no window mapping.
        /// </summary>
        public StateVarsSwitch PositionOnScreen = new StateVarsSwitch(MainScreen.EQ_DefaultStartPosition);

        /// <summary>
        /// Index into SystemInputChannelNames or MainSurfaceDm.BusNamesArr when ChannelName is
        /// shown. It must lie within the bounds of the chosen array, or UpdateSingleEq throws on
        /// the UI thread.
        /// </summary>
        public int EQStripIndex { get; set; }

        /// <summary>
        /// True makes UpdateSingleEq take bus names and false takes input channel names. The
        /// constructor overwrites this default with its IsOutput argument.
        /// </summary>
        public bool OutputEQ = true;

        // 18 valid EQ Encoders
        public EncoderObjNumbers[] VerticalEncoderNumber =
{
    EncoderObjNumbers.LPF_Freq,EncoderObjNumbers.LPBlank,EncoderObjNumbers.LPBlank,
    EncoderObjNumbers.HF_Gain,EncoderObjNumbers.HF_Freq,EncoderObjNumbers.HF_Q,
    EncoderObjNumbers.HMF_Gain,EncoderObjNumbers.HMF_Freq,EncoderObjNumbers.HMF_Q,
    EncoderObjNumbers.LMF_Gain,EncoderObjNumbers.LMF_Freq,EncoderObjNumbers.LMF_Q,
    EncoderObjNumbers.LF_Gain,EncoderObjNumbers.LF_Freq,EncoderObjNumbers.LF_Q,
    EncoderObjNumbers.HPBlank,EncoderObjNumbers.HPBlank,EncoderObjNumbers.HPF_Freq
};

        /// <summary>
        /// Parallel to VerticalEncoderNumber by index, in six rows of three from the low-pass
        /// filter down to the high-pass filter. For example, index 4 is HF_Freq there and
        /// EQ_HF_FREQ_CHANGED here, and the blank slots map to EQ_NOT_USED.
        /// </summary>
        public StateVariableIDs.InputChannelSvIds[] InputEQVert =
{
    StateVariableIDs.InputChannelSvIds.EQ_LPF_FREQ_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_NOT_USED,StateVariableIDs.InputChannelSvIds.EQ_NOT_USED,
    StateVariableIDs.InputChannelSvIds.EQ_HF_GAIN_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_HF_FREQ_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_HF_Q_CHANGED,
    StateVariableIDs.InputChannelSvIds.EQ_HMF_GAIN_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_HMF_FREQ_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_HMF_Q_CHANGED,
    StateVariableIDs.InputChannelSvIds.EQ_LMF_GAIN_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_LMF_FREQ_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_LMF_Q_CHANGED,
    StateVariableIDs.InputChannelSvIds.EQ_LF_GAIN_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_LF_FREQ_CHANGED,StateVariableIDs.InputChannelSvIds.EQ_LF_Q_CHANGED,
    StateVariableIDs.InputChannelSvIds.EQ_NOT_USED,StateVariableIDs.InputChannelSvIds.EQ_NOT_USED,StateVariableIDs.InputChannelSvIds.EQ_HPF_FREQ_CHANGED
};

        /// <summary>
        /// Same layout as InputEQVert but using output channel IDs, so a given index names the same
        /// control in both tables.
        /// </summary>
        public StateVariableIDs.OutputChannelSvIds[] OutputEQVert =
{
    StateVariableIDs.OutputChannelSvIds.EQ_LPF_FREQ_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_NOT_USED,StateVariableIDs.OutputChannelSvIds.EQ_NOT_USED,
    StateVariableIDs.OutputChannelSvIds.EQ_HF_GAIN_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_HF_FREQ_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_HF_Q_CHANGED,
    StateVariableIDs.OutputChannelSvIds.EQ_HMF_GAIN_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_HMF_FREQ_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_HMF_Q_CHANGED,
    StateVariableIDs.OutputChannelSvIds.EQ_LMF_GAIN_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_LMF_FREQ_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_LMF_Q_CHANGED,
    StateVariableIDs.OutputChannelSvIds.EQ_LF_GAIN_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_LF_FREQ_CHANGED,StateVariableIDs.OutputChannelSvIds.EQ_LF_Q_CHANGED,
    StateVariableIDs.OutputChannelSvIds.EQ_NOT_USED,StateVariableIDs.OutputChannelSvIds.EQ_NOT_USED,StateVariableIDs.OutputChannelSvIds.EQ_HPF_FREQ_CHANGED
};

        /// <summary>
        /// Has 18 entries, the same count as the three encoder tables above.
        /// </summary>
        public EncoderSwObj.EncoderModes[] VertEncoderModes =
{
    EncoderSwObj.EncoderModes.Dual_Gain,EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,
    EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,
    //next
    EncoderSwObj.EncoderModes.Dual_Gain, EncoderSwObj.EncoderModes.Default,
    EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,
    //next
    EncoderSwObj.EncoderModes.Dual_Gain, EncoderSwObj.EncoderModes.Default,
    EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,
    //next
    EncoderSwObj.EncoderModes.Dual_Gain, EncoderSwObj.EncoderModes.Default,
    EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,
    //next
    EncoderSwObj.EncoderModes.Dual_Gain, EncoderSwObj.EncoderModes.Default,
    EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,
    //next
    EncoderSwObj.EncoderModes.Dual_Gear_FinePlus,
    EncoderSwObj.EncoderModes.Dual_Gain
};

        /// <summary>
        /// Builds every state variable with its default, registers each in SvMap and sets this
        /// object as each one's Parent. The readonly fields can be assigned only here. SvMap.Add
        /// throws on a repeated key, so each ID may appear only once in the registration list.
        /// </summary>
        public SingleEqObj(DeviceManager dm, bool IsOutput) : base(dm)
        {
            MyDm = dm;
            OutputEQ = IsOutput;
            EncoderOffset = 0;

            // Only these five switch Status IDs get a handler, so processSwitchReturn runs for
            // them after decoding. Every other ID is only decoded.
            SvFunctionMap[SingleEqSvIds.EQ_Flat_Status] = processSwitchReturn;
            SvFunctionMap[SingleEqSvIds.FreqRangeStatus] = processSwitchReturn;
            SvFunctionMap[SingleEqSvIds.EQ_Bypass_Status] = processSwitchReturn;
            SvFunctionMap[SingleEqSvIds.LF_Shelf_Status] = processSwitchReturn;
            SvFunctionMap[SingleEqSvIds.HF_Shelf_Status] = processSwitchReturn;

            // Defaults are switches 0 or 1, frequencies 20, gains 0 and Q 1. The four parametric
            // bands' bypass switches start at 1, while EQ, HPF and LPF bypass start at 0.
            ChannelSV = new StateVarsString("Test Name");
            EQ_ByPassChangedSV = new StateVarsSwitch(0);
            EQ_FlatChangedSV = new StateVarsSwitch(0);
            HPF_ByPassChangedSV = new StateVarsSwitch(0);
            HPF_FreqChangedSV = new StateVarsFreq(20);
            LF_ByPassChangedSV = new StateVarsSwitch(1);
            LF_FreqChangedSV = new StateVarsFreq(20);
            LF_GainChangedSV = new StateVarsGain(0);
            LF_QChangedSV = new StateVarsQ(1);
            LF_ShelfChangedSV = new StateVarsSwitch(0);
            FreqRangeChangedSV = new StateVarsSwitch(0);
            FreqRangeStatusSV = new StateVarsSwitch(0);
            LMF_ByPassChangedSV = new StateVarsSwitch(1);
            LMF_FreqChangedSV = new StateVarsFreq(20);
            LMF_GainChangedSV = new StateVarsGain(0);
            LMF_QChangedSV = new StateVarsQ(1);
            HMF_ByPassChangedSV = new StateVarsSwitch(1);
            HMF_FreqChangedSV = new StateVarsFreq(20);
            HMF_GainChangedSV = new StateVarsGain(0);
            HMF_QChangedSV = new StateVarsQ(1);
            HF_ByPassChangedSV = new StateVarsSwitch(1);
            HF_FreqChangedSV = new StateVarsFreq(20);
            HF_GainChangedSV = new StateVarsGain(0);
            HF_QChangedSV = new StateVarsQ(1);
            HF_ShelfChangedSV = new StateVarsSwitch(0);
            LPF_ByPassChangedSV = new StateVarsSwitch(0);
            LPF_FreqChangedSV = new StateVarsFreq(20);
            EQ_ByPassStatusSV = new StateVarsSwitch(0);
            EQ_FlatStatusSV = new StateVarsSwitch(0);
            HPF_ByPassStatusSV = new StateVarsSwitch(0);
            HPF_FreqStatusSV = new StateVarsFreq(20);
            LF_ByPassStatusSV = new StateVarsSwitch(1);
            LF_FreqStatusSV = new StateVarsFreq(20);
            LF_GainStatusSV = new StateVarsGain(0);
            LF_QStatusSV = new StateVarsQ(1);
            LF_ShelfStatusSV = new StateVarsSwitch(0);
            LMF_ByPassStatusSV = new StateVarsSwitch(1);
            LMF_FreqStatusSV = new StateVarsFreq(20);
            LMF_GainStatusSV = new StateVarsGain(0);
            LMF_QStatusSV = new StateVarsQ(1);
            HMF_ByPassStatusSV = new StateVarsSwitch(1);
            HMF_FreqStatusSV = new StateVarsFreq(20);
            HMF_GainStatusSV = new StateVarsGain(0);
            HMF_QStatusSV = new StateVarsQ(1);
            HF_ByPassStatusSV = new StateVarsSwitch(1);
            HF_FreqStatusSV = new StateVarsFreq(20);
            HF_GainStatusSV = new StateVarsGain(0);
            HF_QStatusSV = new StateVarsQ(1);
            HF_ShelfStatusSV = new StateVarsSwitch(0);
            LPF_ByPassStatusSV = new StateVarsSwitch(0);
            LPF_FreqStatusSV = new StateVarsFreq(20);

            // Registration makes each variable reachable by ID from EntryPointMessage, getSV and
            // the handlers. A variable created above but left out of this list could never receive
            // decoded data.
            SvMap.Add(SingleEqSvIds.ChannelName, ChannelSV);
            SvMap.Add(SingleEqSvIds.FreqRangeChanged, FreqRangeChangedSV);
            SvMap.Add(SingleEqSvIds.FreqRangeStatus, FreqRangeStatusSV);
            SvMap.Add(SingleEqSvIds.EQ_Bypass_Changed, EQ_ByPassChangedSV);
            SvMap.Add(SingleEqSvIds.EQ_Flat_Changed, EQ_FlatChangedSV);
            SvMap.Add(SingleEqSvIds.HPF_Bypass_Changed, HPF_ByPassChangedSV);
            SvMap.Add(SingleEqSvIds.HPF_Freq_Changed, HPF_FreqChangedSV);
            SvMap.Add(SingleEqSvIds.LF_Bypass_Changed, LF_ByPassChangedSV);
            SvMap.Add(SingleEqSvIds.LF_Freq_Changed, LF_FreqChangedSV);
            SvMap.Add(SingleEqSvIds.LF_Gain_Changed, LF_GainChangedSV);
            SvMap.Add(SingleEqSvIds.LF_Q_Changed, LF_QChangedSV);
            SvMap.Add(SingleEqSvIds.LF_Shelf_Changed, LF_ShelfChangedSV);
            SvMap.Add(SingleEqSvIds.LMF_Bypass_Changed, LMF_ByPassChangedSV);
            SvMap.Add(SingleEqSvIds.LMF_Freq_Changed, LMF_FreqChangedSV);
            SvMap.Add(SingleEqSvIds.LMF_Gain_Changed, LMF_GainChangedSV);
            SvMap.Add(SingleEqSvIds.LMF_Q_Changed, LMF_QChangedSV);
            SvMap.Add(SingleEqSvIds.HMF_Bypass_Changed, HMF_ByPassChangedSV);
            SvMap.Add(SingleEqSvIds.HMF_Freq_Changed, HMF_FreqChangedSV);
            SvMap.Add(SingleEqSvIds.HMF_Gain_Changed, HMF_GainChangedSV);
            SvMap.Add(SingleEqSvIds.HMF_Q_Changed, HMF_QChangedSV);
            SvMap.Add(SingleEqSvIds.HF_Bypass_Changed, HF_ByPassChangedSV);
            SvMap.Add(SingleEqSvIds.HF_Freq_Changed, HF_FreqChangedSV);
            SvMap.Add(SingleEqSvIds.HF_Gain_Changed, HF_GainChangedSV);
            SvMap.Add(SingleEqSvIds.HF_Q_Changed, HF_QChangedSV);
            SvMap.Add(SingleEqSvIds.HF_Shelf_Changed, HF_ShelfChangedSV);
            SvMap.Add(SingleEqSvIds.LPF_Bypass_Changed, LPF_ByPassChangedSV);
            SvMap.Add(SingleEqSvIds.LPF_Freq_Changed, LPF_FreqChangedSV);
            SvMap.Add(SingleEqSvIds.EQ_Bypass_Status, EQ_ByPassStatusSV);
            SvMap.Add(SingleEqSvIds.EQ_Flat_Status, EQ_FlatStatusSV);
            SvMap.Add(SingleEqSvIds.HPF_Bypass_Status, HPF_ByPassStatusSV);
            SvMap.Add(SingleEqSvIds.HPF_Freq_Status, HPF_FreqStatusSV);
            SvMap.Add(SingleEqSvIds.LF_Bypass_Status, LF_ByPassStatusSV);
            SvMap.Add(SingleEqSvIds.LF_Freq_Status, LF_FreqStatusSV);
            SvMap.Add(SingleEqSvIds.LF_Gain_Status, LF_GainStatusSV);
            SvMap.Add(SingleEqSvIds.LF_Q_Status, LF_QStatusSV);
            SvMap.Add(SingleEqSvIds.LF_Shelf_Status, LF_ShelfStatusSV);
            SvMap.Add(SingleEqSvIds.LMF_Bypass_Status, LMF_ByPassStatusSV);
            SvMap.Add(SingleEqSvIds.LMF_Freq_Status, LMF_FreqStatusSV);
            SvMap.Add(SingleEqSvIds.LMF_Gain_Status, LMF_GainStatusSV);
            SvMap.Add(SingleEqSvIds.LMF_Q_Status, LMF_QStatusSV);
            SvMap.Add(SingleEqSvIds.HMF_Bypass_Status, HMF_ByPassStatusSV);
            SvMap.Add(SingleEqSvIds.HMF_Freq_Status, HMF_FreqStatusSV);
            SvMap.Add(SingleEqSvIds.HMF_Gain_Status, HMF_GainStatusSV);
            SvMap.Add(SingleEqSvIds.HMF_Q_Status, HMF_QStatusSV);
            SvMap.Add(SingleEqSvIds.HF_Bypass_Status, HF_ByPassStatusSV);
            SvMap.Add(SingleEqSvIds.HF_Freq_Status, HF_FreqStatusSV);
            SvMap.Add(SingleEqSvIds.HF_Gain_Status, HF_GainStatusSV);
            SvMap.Add(SingleEqSvIds.HF_Q_Status, HF_QStatusSV);
            SvMap.Add(SingleEqSvIds.HF_Shelf_Status, HF_ShelfStatusSV);
            SvMap.Add(SingleEqSvIds.LPF_Bypass_Status, LPF_ByPassStatusSV);
            SvMap.Add(SingleEqSvIds.LPF_Freq_Status, LPF_FreqStatusSV);
            SvMap.Add(SingleEqSvIds.EQOnScreenPosition, PositionOnScreen);

            // Runs after all registrations, so every registered variable, PositionOnScreen
            // included, gets this object as Parent.
            foreach (var s in SvMap)
            {
                s.Value.Parent = this;
            }
        }

        /// <summary>
        /// Plain wrapper over m_encoderoffset with no range check. The constructor starts it at 0.
        /// </summary>
        public int EncoderOffset
        {
            get => m_encoderoffset;
            set => m_encoderoffset = value;
        }

        /// <summary>
        /// Auto-property with its own hidden backing field, separate from the private
        /// eQ_FREQUENCYRANGE_Value field declared above.
        /// </summary>
        public bool EQ_FREQUENCYRANGE_Value { get; set; }

        /// <summary>
        /// Stores the reference in AssChannelIpEq as given, with no validation, so null is
        /// accepted.
        /// </summary>
        public AssignmentSet SingleEQAssignementSet
        {
            set => AssChannelIpEq = value;
            get => AssChannelIpEq;
        }

        /// <summary>
        /// Set requests and push-button messages are decoded into this object's state variables and
        /// may queue a window update. All other message types go to the base class. Every path
        /// returns 0, including when an exception is caught and logged.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.HOST_SET_SV_REQ)
                {
                    // The raw ushort is cast to SingleEqSvIds without a range check. An unknown ID
                    // leaves stateVar null when DecodeMessage is called.
                    var svParamID = message.SvParamID;
                    SvMap.TryGetValue((SingleEqSvIds)svParamID, out var stateVar);
                    DecodeMessage(message, stateVar);

                    // The handler runs synchronously after decoding, so processSwitchReturn sees
                    // the new Status value. For example, an EQ_Bypass_Status decoded as 1 sets
                    // EQ_ByPassChangedSV to 0 before any UI work is queued.
                    if (SvFunctionMap.TryGetValue((SingleEqSvIds)svParamID, out var func))
                    {
                        func((SingleEqSvIds)svParamID);
                    }

                    // After MapSVIdsToWndObjMap, only Status IDs and ChannelName have a control.
                    // For any other ID ctrl is null and nothing is queued.
                    WindObjMap.TryGetValue((SingleEqSvIds)svParamID, out var winObj);
                    var ctrl = (UserControl)winObj;
                    var t = ObjType;

                    if (!(ctrl is null))
                    {
                        // BeginInvoke queues UpdateSingleEq on the control's UI thread and returns
                        // at once. UpdateSingleEq therefore reads the state variables when it
                        // runs, not when the message arrived. An exception it throws is not caught
                        // by the catch below.
                        ctrl.Dispatcher.BeginInvoke(new UpdateSingleEqStatus(UpdateSingleEq),
                            ctrl, t, (SingleEqSvIds)svParamID);
                    }

                }
                else if (message.MessageType == Message.eMsgType.HOST_PUSH_BUTTON)
                {
                    // Push-button messages take the same decode and UI path but skip
                    // SvFunctionMap, so processSwitchReturn does not run. UpdateSingleEq still
                    // runs for mapped IDs.
                    var svParamID = message.SvParamID;
                    SvMap.TryGetValue((SingleEqSvIds)svParamID, out var stateVar);
                    DecodeMessage(message, stateVar);

                    WindObjMap.TryGetValue((SingleEqSvIds)svParamID, out var winObj);
                    var ctrl = (UserControl)winObj;
                    var t = ObjType;

                    if (!(ctrl is null))
                    {
                        ctrl.Dispatcher.BeginInvoke(new UpdateSingleEqStatus(UpdateSingleEq),
                            ctrl, t, (SingleEqSvIds)svParamID);
                    }
                }
                else
                {
                    // The base result is discarded, and this method returns 0 regardless.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the branches above is logged with this text, for example a
                // failed cast or an error inside DecodeMessage. An unknown ID by itself does not
                // throw here.
                Logger.Write($"Can't find SV in this Single Eq object {Name}", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write($"{ex.ToString()}", MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// Returns null for numbers with no registered entry. For 0 to 51 it returns the variable
        /// the constructor registered.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            SvMap.TryGetValue((SingleEqSvIds)SvNumber, out var stvar);
            return stvar;
        }

        /// <summary>
        /// Each handled switch event notifies subscribers of the matching Changed switch with the
        /// value it already holds. DataBlock is not read, and event IDs without a case are ignored.
        /// The value sent is the one set by processSwitchReturn or UpdateSingleEq. For example,
        /// after processSwitchReturn handles an EQ_Bypass_Status of 1, an EQ_BYPASS_HWEV notifies
        /// with 0.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            switch (HardwareEvent)
            {
                case HardwareEventIds.EQ_BYPASS_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.EQ_Bypass_Changed, out var sVar1);
                    // The constructor registered this ID as a StateVarsSwitch, so the cast
                    // succeeds. Replacing the entry with another type would make it throw
                    // InvalidCastException.
                    var sv = (StateVarsSwitch)sVar1;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.EQ_FLAT_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.EQ_Flat_Changed, out var sVar2);
                    var sv1 = (StateVarsSwitch)sVar2;
                    sv1.NotifySubscriber();
                    break;

                // ~*~*~*~*~*~*~*~*~*~*~
                // ~*~*~*~*~*~*~*~*~*~*~
                // High pass filter switch
                case HardwareEventIds.HPF_BYPASS_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.HPF_Bypass_Changed, out var sVar3);
                    // HPF bypass has no processSwitchReturn handler. Its Changed value is inverted
                    // only by UpdateSingleEq, once an HPF_Bypass_Status update has run on the UI
                    // thread.
                    var sv2 = (StateVarsSwitch)sVar3;
                    sv2.NotifySubscriber();
                    break;

                case HardwareEventIds.LF_BYPASS_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.LF_Bypass_Changed, out var sVar4);
                    var sv3 = (StateVarsSwitch)sVar4;
                    sv3.NotifySubscriber();
                    break;

                case HardwareEventIds.LF_SHELF_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.LF_Shelf_Changed, out var sVar5);
                    // LF shelf is inverted by processSwitchReturn on LF_Shelf_Status.
                    // UpdateSingleEq only displays it.
                    var sv4 = (StateVarsSwitch)sVar5;
                    sv4.NotifySubscriber();
                    break;

                case HardwareEventIds.LMF_BYPASS_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.LMF_Bypass_Changed, out var sVar6);
                    var sv5 = (StateVarsSwitch)sVar6;
                    sv5.NotifySubscriber();
                    break;

                case HardwareEventIds.HMF_BYPASS_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.HMF_Bypass_Changed, out var sVar7);
                    var sv6 = (StateVarsSwitch)sVar7;
                    sv6.NotifySubscriber();
                    break;

                case HardwareEventIds.HF_BYPASS_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.HF_Bypass_Changed, out var sVar8);
                    var sv7 = (StateVarsSwitch)sVar8;
                    sv7.NotifySubscriber();
                    break;

                case HardwareEventIds.HF_SHELF_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.HF_Shelf_Changed, out var sVar9);
                    // HF shelf follows the LF shelf pattern: processSwitchReturn inverts it and
                    // UpdateSingleEq only displays it.
                    var sv8 = (StateVarsSwitch)sVar9;
                    sv8.NotifySubscriber();
                    break;

                case HardwareEventIds.LPF_BYPASS_HWEV:
                    // switch state change
                    SvMap.TryGetValue(SingleEqSvIds.LPF_Bypass_Changed, out var sVar10);
                    var sv9 = (StateVarsSwitch)sVar10;
                    sv9.NotifySubscriber();
                    break;
            }
        }

        /// <summary>
        /// Writes rangeval into FreqRangeChanged and notifies at once, unlike the hardware events,
        /// which send the stored value. Decoding a FreqRangeStatus set request later overwrites
        /// FreqRangeChanged, via processSwitchReturn, with the inverse of that status.
        /// </summary>
        public void SwitchFrequencyRange(byte rangeval)
        {
            SvMap.TryGetValue(SingleEqSvIds.FreqRangeChanged, out var sVar);
            var sv = (StateVarsSwitch)sVar;
            sv.Data = rangeval;
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Snaps a dragged frequency to the nearest key of DspDriver.RevSurfaceEqFreqMap, then
        /// writes the frequency or gain into the band's Changed variable and notifies. Gains are
        /// passed through unsnapped, and no Q variable is written.
        /// </summary>
        public void UpdateEncodersFromGraphMove(EQFilterTypes Filternumber, bool IsFrequency, float Data)
        {
            if (IsFrequency && !DspDriver.RevSurfaceEqFreqMap.ContainsKey(Data))
            {
                // LastOrDefault and FirstOrDefault only find the neighbours if Keys enumerate in
                // ascending order. Below the lowest key, smaller falls back to 0 and the lowest key
                // is taken; above the highest key, larger falls back to 0 and the highest is taken.
                var smaller = DspDriver.RevSurfaceEqFreqMap.Keys.Where(x => x < Data).LastOrDefault();
                var larger = DspDriver.RevSurfaceEqFreqMap.Keys.Where(x => x > Data).FirstOrDefault();

                var smallerdiff = Data - smaller;
                var largerdiff = larger - Data;

                // Worked example with keys 100 and 125. Data 120 gives smallerdiff 20 and
                // largerdiff 5, so 125 is taken. Data 110 gives 10 and 15, so 100 is taken. An
                // exact tie keeps the smaller key. With an empty map both neighbours are 0, so
                // Data becomes 0.
                if ((smallerdiff > largerdiff && larger > Data) || smaller == 0)
                {
                    Data = larger;
                }
                else
                {
                    Data = smaller;
                }
            }

            // A filter type with no case here leaves every state variable unchanged.
            if (IsFrequency)
            {
                switch (Filternumber)
                {
                    case EQFilterTypes.EQ_HighPassFilter:
                        HPF_FreqChangedSV.Data = Data;
                        HPF_FreqChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_LowBandFilter:
                        LF_FreqChangedSV.Data = Data;
                        LF_FreqChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_LowMidBandFilter:
                        LMF_FreqChangedSV.Data = Data;
                        LMF_FreqChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_HighMidBandFilter:
                        HMF_FreqChangedSV.Data = Data;
                        HMF_FreqChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_HFBandFilter:
                        HF_FreqChangedSV.Data = Data;
                        HF_FreqChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_LowPassFilter:
                        LPF_FreqChangedSV.Data = Data;
                        LPF_FreqChangedSV.NotifySubscriber();

                        break;
                }
            }
            else // gain
            {
                // Only the four parametric bands carry gain. A gain move on the high-pass or
                // low-pass filter matches no case and does nothing.
                switch (Filternumber)
                {
                    case EQFilterTypes.EQ_LowBandFilter:
                        LF_GainChangedSV.Data = Data;
                        LF_GainChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_LowMidBandFilter:
                        LMF_GainChangedSV.Data = Data;
                        LMF_GainChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_HighMidBandFilter:
                        HMF_GainChangedSV.Data = Data;
                        HMF_GainChangedSV.NotifySubscriber();
                        break;

                    case EQFilterTypes.EQ_HFBandFilter:
                        HF_GainChangedSV.Data = Data;
                        HF_GainChangedSV.NotifySubscriber();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets eq_wnd, then clears and refills WindObjMap. If the window is not an
        /// EQSectionWindow, the first cast throws after eq_wnd is set and the map cleared, leaving
        /// no mappings. Calling it again points every later update at the new window.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            eq_wnd = wnd;
            WindObjMap.Clear();
            // control buttons
            WindObjMap.Add(SingleEqSvIds.EQ_Bypass_Status, ((EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.EQ_Flat_Status, ((EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            // HPF
            WindObjMap.Add(SingleEqSvIds.HPF_Freq_Status, ((EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.HPF_Bypass_Status, ((EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.FreqRangeStatus, ((EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            // LF
            WindObjMap.Add(SingleEqSvIds.LF_Freq_Status, ((EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Gain_Status, ((EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Q_Status, ((EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Bypass_Status, ((EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Shelf_Status, ((EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            // LMF
            WindObjMap.Add(SingleEqSvIds.LMF_Freq_Status, ((EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.LMF_Gain_Status, ((EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.LMF_Q_Status, ((EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.LMF_Bypass_Status, ((EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            // HMF
            WindObjMap.Add(SingleEqSvIds.HMF_Freq_Status, ((EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HMF_Gain_Status, ((EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HMF_Q_Status, ((EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HMF_Bypass_Status, ((EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            // HF
            WindObjMap.Add(SingleEqSvIds.HF_Freq_Status, ((EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Gain_Status, ((EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Q_Status, ((EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Bypass_Status, ((EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Shelf_Status, ((EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            // LPF
            WindObjMap.Add(SingleEqSvIds.LPF_Bypass_Status, ((EQSectionWindow)eq_wnd).EQ_LowPassFilter);
            WindObjMap.Add(SingleEqSvIds.LPF_Freq_Status, ((EQSectionWindow)eq_wnd).EQ_LowPassFilter);
            // names
            WindObjMap.Add(SingleEqSvIds.ChannelName, ((EQSectionWindow)eq_wnd).ChannelNameText);
        }

        //[0]=normal, 1=bypass
        public void processSwitchReturn(SingleEqSvIds SvID)
        {
            // Sets the Changed switch paired with the given Status to its opposite. A Status of 1
            // gives 0, and any other value gives 1, so a Status of 2 also gives 1. Exceptions such
            // as a failed cast are logged and swallowed.
            try
            {
                switch (SvID)
                {             
                    case SingleEqSvIds.EQ_Flat_Status:
                        SvMap.TryGetValue(SingleEqSvIds.EQ_Flat_Status, out var sVar5);
                        if ((((StateVarsSwitch)sVar5).Data) == 1)
                        {
                            EQ_FlatChangedSV.Data = 0;
                        }
                        else
                        {
                            EQ_FlatChangedSV.Data = 1;
                        }
                        break;
                    // Only this case notifies, and it notifies subscribers of FreqRangeStatusSV
                    // itself rather than FreqRangeChangedSV.
                    case SingleEqSvIds.FreqRangeStatus:
                        SvMap.TryGetValue(SingleEqSvIds.FreqRangeStatus, out var sVar4);
                        var sv3 = (StateVarsSwitch)sVar4;
                        if (sv3.Data == 1)
                        {
                            FreqRangeChangedSV.Data = 0;
                        }
                        else
                        {
                            FreqRangeChangedSV.Data = 1;
                        }
                        sv3.NotifySubscriber();
                        break;
                    // UpdateSingleEq repeats this inversion for EQ bypass on the UI thread,
                    // comparing against Switch_ON instead of 1.
                    case SingleEqSvIds.EQ_Bypass_Status:
                        SvMap.TryGetValue(SingleEqSvIds.EQ_Bypass_Status, out var sVar6);
                        if ((((StateVarsSwitch)sVar6).Data) == 1)
                        {
                            EQ_ByPassChangedSV.Data = 0;
                        }
                        else
                        {
                            EQ_ByPassChangedSV.Data = 1;
                        }
                        break;
                    case SingleEqSvIds.LF_Shelf_Status:
                        SvMap.TryGetValue(SingleEqSvIds.LF_Shelf_Status, out var sVar7);
                        if ((((StateVarsSwitch)sVar7).Data) == 1)
                        {
                            LF_ShelfChangedSV.Data = 0;
                        }
                        else
                        {
                            LF_ShelfChangedSV.Data = 1;
                        }
                        break;
                    case SingleEqSvIds.HF_Shelf_Status:
                        SvMap.TryGetValue(SingleEqSvIds.HF_Shelf_Status, out var sVar8);
                        if ((((StateVarsSwitch)sVar8).Data) == 1)
                        {
                            HF_ShelfChangedSV.Data = 0;
                        }
                        else
                        {
                            HF_ShelfChangedSV.Data = 1;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write($"{ex.ToString()}", MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Runs on the UI thread via BeginInvoke and pushes one Status value into the window.
        /// EQ-wide items go through eq_wnd, and band items through r cast to EQ_GenericFilter. IDs
        /// without a case, including every Changed ID, do nothing. Exceptions thrown here fall
        /// outside EntryPointMessage's try block.
        /// </summary>
        private void UpdateSingleEq(UserControl r, int objtype, SingleEqSvIds SvID)
        {
            switch (SvID)
            {
                case SingleEqSvIds.ChannelName:
                    // Input strips show ChannelSV in ChName_string and the system input name,
                    // minus its first six characters, in Name_string. Output strips swap the
                    // roles: ChannelSV goes to Name_string and the bus name to ChName_string.
                    if (OutputEQ == false)
                    {
                        var tmp = ChannelSV?.Data;
                        ((EQSectionWindow)eq_wnd).ChName_string = tmp;

                        // Remove(0, 6) throws ArgumentOutOfRangeException for names shorter than
                        // six characters. A 10-character name keeps its last four characters. A
                        // name of exactly six leaves an empty string, so Name_string keeps its
                        // previous value.
                        var tmp2 = BaseObject.SystemInputChannelNames[EQStripIndex].Remove(0,6);
                        if (!string.IsNullOrEmpty(tmp2))
                            ((EQSectionWindow)eq_wnd).Name_string = tmp2 + " :";
                    }
                    else
                    {
                        // No empty check on this path, and concatenation treats a null Data as
                        // empty, so Name_string becomes " :".
                        var tmp = ChannelSV?.Data;
                        ((EQSectionWindow)eq_wnd).Name_string = tmp + " :"; 

                        tmp = Etype_MainSurface.MainSurfaceDm.BusNamesArr[EQStripIndex].ToString();
                        ((EQSectionWindow)eq_wnd).ChName_string = tmp;
                    }

                    break;

                case SingleEqSvIds.FreqRangeStatus:
                    // 0 clears Classic and any other value sets it, so 2 also counts as set.
                    if (FreqRangeStatusSV.Data == 0)
                    {
                        ((EQSectionWindow)eq_wnd).Classic = false;
                    }
                    else
                    {
                        ((EQSectionWindow)eq_wnd).Classic = true;
                    }

                    break;

                // Flat status changes nothing in the window. Its Changed inversion happens only in
                // processSwitchReturn.
                case SingleEqSvIds.EQ_Flat_Status:
                    break;

                case SingleEqSvIds.EQ_Bypass_Status:
                    // Any Status other than Switch_ON sets the Changed switch to Switch_ON.
                    // UpdateBypass then receives the raw Status, not the inverted value.
                    if (EQ_ByPassStatusSV.Data == Switch_ON)
                    {
                        EQ_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        EQ_ByPassChangedSV.Data = Switch_ON;
                    }

                    ((EQSectionWindow)eq_wnd).UpdateBypass(EQ_ByPassStatusSV.Data);

                    break;

                // Band bypass follows the same pattern: the Changed switch becomes the opposite of
                // the Status, then the control's ByPassSV_Value receives the Status.
                // MapSVIdsToWndObjMap decides which control r is for each band.
                case SingleEqSvIds.HPF_Bypass_Status:
                    if (HPF_ByPassStatusSV.Data == Switch_ON)
                    {
                        HPF_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        HPF_ByPassChangedSV.Data = Switch_ON;
                    }

                    ((EQ_GenericFilter)r).ByPassSV_Value = HPF_ByPassStatusSV.Data;
                    break;

                case SingleEqSvIds.HPF_Freq_Status:
                    ((EQ_GenericFilter)r).FreqSV_Value = HPF_FreqStatusSV.Data;
                    break;

                // Shelf status is only displayed. For set requests, processSwitchReturn has
                // already inverted the Changed switch before this runs.
                case SingleEqSvIds.LF_Shelf_Status:
                    ((EQ_GenericFilter)r).ShelfSV_Value = LF_ShelfStatusSV.Data;
                    break;

                case SingleEqSvIds.LF_Bypass_Status:
                    if (LF_ByPassStatusSV.Data == Switch_ON)
                    {
                        LF_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        LF_ByPassChangedSV.Data = Switch_ON;
                    }

                    ((EQ_GenericFilter)r).ByPassSV_Value = LF_ByPassStatusSV.Data;

                    break;

                case SingleEqSvIds.LF_Freq_Status:
                    ((EQ_GenericFilter)r).FreqSV_Value = LF_FreqStatusSV.Data;
                    break;

                // Gain, frequency and Q status values go straight to the control, with no
                // inversion or snapping.
                case SingleEqSvIds.LF_Gain_Status:
                    ((EQ_GenericFilter)r).GainSV_Value = LF_GainStatusSV.Data;
                    break;

                case SingleEqSvIds.LF_Q_Status:
                    ((EQ_GenericFilter)r).QSV_Value = LF_QStatusSV.Data;
                    break;

                case SingleEqSvIds.LMF_Bypass_Status:
                    if (LMF_ByPassStatusSV.Data == Switch_ON)
                    {
                        LMF_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        LMF_ByPassChangedSV.Data = Switch_ON;
                    }

                    ((EQ_GenericFilter)r).ByPassSV_Value = LMF_ByPassStatusSV.Data;
                    break;

                case SingleEqSvIds.LMF_Freq_Status:
                    ((EQ_GenericFilter)r).FreqSV_Value = LMF_FreqStatusSV.Data;
                    break;

                case SingleEqSvIds.LMF_Gain_Status:
                    ((EQ_GenericFilter)r).GainSV_Value = LMF_GainStatusSV.Data;
                    break;

                case SingleEqSvIds.LMF_Q_Status:
                    ((EQ_GenericFilter)r).QSV_Value = LMF_QStatusSV.Data;
                    break;

                case SingleEqSvIds.HMF_Bypass_Status:
                    if (HMF_ByPassStatusSV.Data == Switch_ON)
                    {
                        HMF_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        HMF_ByPassChangedSV.Data = Switch_ON;
                    }

                    ((EQ_GenericFilter)r).ByPassSV_Value = HMF_ByPassStatusSV.Data;

                    break;

                case SingleEqSvIds.HMF_Freq_Status:
                    ((EQ_GenericFilter)r).FreqSV_Value = HMF_FreqStatusSV.Data;
                    break;

                case SingleEqSvIds.HMF_Gain_Status:
                    ((EQ_GenericFilter)r).GainSV_Value = HMF_GainStatusSV.Data;
                    break;

                case SingleEqSvIds.HMF_Q_Status:
                    ((EQ_GenericFilter)r).QSV_Value = HMF_QStatusSV.Data;
                    break;

                case SingleEqSvIds.HF_Bypass_Status:
                    if (HF_ByPassStatusSV.Data == Switch_ON)
                    {
                        HF_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        HF_ByPassChangedSV.Data = Switch_ON;
                    }

                    ((EQ_GenericFilter)r).ByPassSV_Value = HF_ByPassStatusSV.Data;
                    break;

                case SingleEqSvIds.HF_Freq_Status:
                    ((EQ_GenericFilter)r).FreqSV_Value = HF_FreqStatusSV.Data;
                    break;

                case SingleEqSvIds.HF_Gain_Status:
                    ((EQ_GenericFilter)r).GainSV_Value = HF_GainStatusSV.Data;
                    break;

                case SingleEqSvIds.HF_Q_Status:
                    ((EQ_GenericFilter)r).QSV_Value = HF_QStatusSV.Data;
                    break;

                case SingleEqSvIds.HF_Shelf_Status:
                    ((EQ_GenericFilter)r).ShelfSV_Value = HF_ShelfStatusSV.Data;
                    break;

                // The low-pass filter has only bypass and frequency, matching its two WindObjMap
                // entries.
                case SingleEqSvIds.LPF_Bypass_Status:
                    if (LPF_ByPassStatusSV.Data == Switch_ON)
                    {
                        LPF_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        LPF_ByPassChangedSV.Data = Switch_ON;
                    }

                    ((EQ_GenericFilter)r).ByPassSV_Value = LPF_ByPassStatusSV.Data;
                    break;

                case SingleEqSvIds.LPF_Freq_Status:
                    ((EQ_GenericFilter)r).FreqSV_Value = LPF_FreqStatusSV.Data;
                    break;
            }
        }
    }
}
