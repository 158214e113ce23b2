/*
 * Keeps the state of one channel equalizer in pairs of state variables for each parameter: a
 * Changed one that the surface and GUI write, and a Status one that incoming messages fill. Every
 * pair is reachable by SingleEqSvIds through SvMap. EntryPointMessage decodes each data message
 * into its map entry, runs any handler registered in SvFunctionMap on the calling thread, then
 * queues UpdateSingleEq on the dispatcher of the control that MapSVIdsToWndObjMap registered for
 * that ID. For switch status IDs, one or both of those steps store the inverse of the reported
 * state in the matching Changed variable, while HardwareEvent, SwitchFrequencyRange and
 * UpdateEncodersFromGraphMove write or notify Changed variables. MapSVIdsToWndObjMap has to run
 * before status messages can reach the window, because until then WindObjMap is empty and no
 * update is queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using MelriRa;
using MelriRa.GUIControls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Galritra;
using Galritra.Messages;

namespace Galritra.Objects
{
    /// <summary>
    /// Overrides EntryPointMessage, getSV and HardwareEvent of SurfaceObject; Switch_ON,
    /// Switch_OFF, Name and ObjType used below are not declared here and come from the base class
    /// chain.
    /// </summary>
    public class SingleEqObj : SurfaceObject
    {
        #region Private Members

        /// <summary>
        /// Backing field of SingleEQAssignementSet; null until a caller assigns that property.
        /// </summary>
        private AssignmentSet AssChannelIpEq;
        /// <summary>
        /// Holds the channel name text under ChannelName; UpdateSingleEq shows it as ChName_string
        /// for input strips and as Name_string for output strips.
        /// </summary>
        private StateVarsString ChannelSV;

        // Changed state variables
        // state variables with "Changed suffix" contains the value applied by WPF GUI events (Double Tapping , Changing values ...etc)to the equalizers, these values are not the actual values outputted by the digital equalizer as they contains the target values and they are constrained by the attack and decay properties of the digital equalizer.
        StateVarsSwitch EQ_ByPassChangedSV;
        /// <summary>
        /// Status variables are readonly, so the object that SvMap holds under each Status ID stays
        /// the same one for the life of this instance; EntryPointMessage hands that object to
        /// DecodeMessage when a message with its ID arrives.
        /// </summary>
        private readonly StateVarsSwitch EQ_ByPassStatusSV;

        StateVarsSwitch EQ_FlatChangedSV;
        private readonly StateVarsSwitch EQ_FlatStatusSV;

        StateVarsSwitch HPF_ByPassChangedSV;
        private readonly StateVarsSwitch HPF_ByPassStatusSV;

        StateVarsFreq HPF_FreqChangedSV;
        private readonly StateVarsFreq HPF_FreqStatusSV;

        StateVarsSwitch LF_ByPassChangedSV;
        /// <summary>
        /// Pair for the frequency range view: SwitchFrequencyRange writes and notifies the Changed
        /// one, and the Status one sets the window's Classic flag in UpdateSingleEq.
        /// </summary>
        private readonly StateVarsSwitch FreqRangeChangedSV;
        private readonly StateVarsSwitch FreqRangeStatusSV;

        private readonly StateVarsSwitch LF_ByPassStatusSV;

        StateVarsFreq LF_FreqChangedSV;
        private readonly StateVarsFreq LF_FreqStatusSV;

        StateVarsGain LF_GainChangedSV;
        private readonly StateVarsGain LF_GainStatusSV;

        StateVarsQ LF_QChangedSV;
        private readonly StateVarsQ LF_QStatusSV;

        StateVarsSwitch LF_ShelfChangedSV;
        private readonly StateVarsSwitch LF_ShelfStatusSV;

        StateVarsSwitch LMF_ByPassChangedSV;

        private readonly StateVarsSwitch LMF_ByPassStatusSV;

        StateVarsFreq LMF_FreqChangedSV;
        private readonly StateVarsFreq LMF_FreqStatusSV;

        StateVarsGain LMF_GainChangedSV;
        private readonly StateVarsGain LMF_GainStatusSV;

        StateVarsQ LMF_QChangedSV;
        private readonly StateVarsQ LMF_QStatusSV;

        StateVarsSwitch HMF_ByPassChangedSV;
        private readonly StateVarsSwitch HMF_ByPassStatusSV;

        StateVarsFreq HMF_FreqChangedSV;
        private readonly StateVarsFreq HMF_FreqStatusSV;

        StateVarsGain HMF_GainChangedSV;
        private readonly StateVarsGain HMF_GainStatusSV;

        StateVarsQ HMF_QChangedSV;
        private readonly StateVarsQ HMF_QStatusSV;

        StateVarsSwitch HF_ByPassChangedSV;
        private readonly StateVarsSwitch HF_ByPassStatusSV;

        StateVarsFreq HF_FreqChangedSV;
        private readonly StateVarsFreq HF_FreqStatusSV;

        StateVarsGain HF_GainChangedSV;
        private readonly StateVarsGain HF_GainStatusSV;

        StateVarsQ HF_QChangedSV;
        private readonly StateVarsQ HF_QStatusSV;

        StateVarsSwitch HF_ShelfChangedSV;
        private readonly StateVarsSwitch HF_ShelfStatusSV;

        StateVarsSwitch LPF_ByPassChangedSV;

        private readonly StateVarsSwitch LPF_ByPassStatusSV;

        StateVarsFreq LPF_FreqChangedSV;
        private readonly StateVarsFreq LPF_FreqStatusSV;

        /// <summary>
        /// Same DeviceManager instance that the constructor passes to the base class.
        /// </summary>
        DeviceManager MyDm = null;

        #endregion Private Members
        /// <summary>
        /// Index into SystemInputChannelNames for input equalizers, or into BusNamesArr for output
        /// ones, when UpdateSingleEq builds the name labels; it must lie inside the array used, or
        /// that update throws IndexOutOfRangeException.
        /// </summary>
        public int EQStripIndex { get; set; }

        #region Properties
        bool eQ_FREQUENCYRANGE_Value = false;

        /// <summary>
        /// Optional per-ID handlers that EntryPointMessage runs for DataMsg only, before it queues
        /// the UI update; the constructor registers processSwitchReturn for five switch status IDs.
        /// </summary>
        public Dictionary<SingleEqSvIds, CommandHandler> SvFunctionMap = new Dictionary<SingleEqSvIds, CommandHandler>();
        /// <summary>
        /// The constructor fills it with one entry for each of the 52 SingleEqSvIds members, so any
        /// SvParamID from 0 to 51 finds a state variable.
        /// </summary>
        public Dictionary<SingleEqSvIds, StateVars> SvMap = new Dictionary<SingleEqSvIds, StateVars>();
        /// <summary>
        /// Maps status IDs to the window control whose dispatcher runs their update; it is empty
        /// until MapSVIdsToWndObjMap runs, and an ID that is missing here gets no UI update.
        /// </summary>
        public Dictionary<SingleEqSvIds, Object> WindObjMap = new Dictionary<SingleEqSvIds, Object>();

        #endregion
        #region Constructor

        /// <summary>
        /// Field initialisers run before the constructor body, so this object is already set when
        /// the constructor adds it to SvMap under EQOnScreenPosition.
        /// </summary>
        public StateVarsSwitch PositionOnScreen = new StateVarsSwitch(MainScreen.EQ_DefaultStartPosition, false, false);
        /// <summary>
        /// Signature of the SvFunctionMap handlers; the handler receives the ID of the message that
        /// was just decoded.
        /// </summary>
        public delegate void CommandHandler(SingleEqObj.SingleEqSvIds SvID);
        /// <summary>
        /// Chooses output bus naming over input channel naming in the ChannelName case of
        /// UpdateSingleEq; the constructor overwrites this default with IsOutput.
        /// </summary>
        public bool OutputEQ = true;
        /// <summary>
        /// Builds every state variable with its start value, registers each in SvMap and makes this
        /// object the Parent of each; the keys must be distinct, because Dictionary.Add throws
        /// ArgumentException on a repeated key.
        /// </summary>
        public SingleEqObj(DeviceManager dm, bool IsOutput) : base(dm)
        {
            MyDm = dm;
            OutputEQ = IsOutput;
            EncoderOffset = 0;

            // Needed if the GUI has processing, because it has animations....
            SvFunctionMap[SingleEqSvIds.EQ_Flat_Status] = new CommandHandler(processSwitchReturn);
            // Indexer assignment replaces any earlier handler for the same ID instead of throwing,
            // unlike the SvMap.Add calls below.
            SvFunctionMap[SingleEqSvIds.FreqRangeStatus] = new CommandHandler(processSwitchReturn);
            SvFunctionMap[SingleEqSvIds.EQ_Bypass_Status] = new CommandHandler(processSwitchReturn);
            SvFunctionMap[SingleEqSvIds.LF_Shelf_Status] = new CommandHandler(processSwitchReturn);
            SvFunctionMap[SingleEqSvIds.HF_Shelf_Status] = new CommandHandler(processSwitchReturn);

            // Create SV parameters
            ChannelSV = new StateVarsString("Test Name", false, false);
            // Start values: switches are 0 except the LF, LMF, HMF and HF bypass switches, which
            // start at 1; frequencies start at 20, gains at 0 and Q at 1.0.
            EQ_ByPassChangedSV = new StateVarsSwitch((byte)0, false, false);
            EQ_FlatChangedSV = new StateVarsSwitch((byte)0, false, false);
            HPF_ByPassChangedSV = new StateVarsSwitch((byte)0, false, false);
            HPF_FreqChangedSV = new StateVarsFreq(20f, false, false);
            LF_ByPassChangedSV = new StateVarsSwitch((byte)1, false, false);
            LF_FreqChangedSV = new StateVarsFreq(20f, false, false);
            LF_GainChangedSV = new StateVarsGain(0f, false, false);
            LF_QChangedSV = new StateVarsQ((float)1.0, false, false);
            LF_ShelfChangedSV = new StateVarsSwitch((byte)0, false, false);
            FreqRangeChangedSV = new StateVarsSwitch((byte)0, false, false);
            FreqRangeStatusSV = new StateVarsSwitch((byte)0, false, false);
            LMF_ByPassChangedSV = new StateVarsSwitch((byte)1, false, false);
            LMF_FreqChangedSV = new StateVarsFreq(20f, false, false);
            LMF_GainChangedSV = new StateVarsGain(0f, false, false);
            LMF_QChangedSV = new StateVarsQ((float)1.0, false, false);
            HMF_ByPassChangedSV = new StateVarsSwitch((byte)1, false, false);
            HMF_FreqChangedSV = new StateVarsFreq(20f, false, false);
            HMF_GainChangedSV = new StateVarsGain(0f, false, false);
            HMF_QChangedSV = new StateVarsQ((float)1.0, false, false);
            HF_ByPassChangedSV = new StateVarsSwitch((byte)1, false, false);
            HF_FreqChangedSV = new StateVarsFreq(20f, false, false);
            HF_GainChangedSV = new StateVarsGain(0f, false, false);
            HF_QChangedSV = new StateVarsQ((float)1.0, false, false);
            HF_ShelfChangedSV = new StateVarsSwitch((byte)0, false, false);
            LPF_ByPassChangedSV = new StateVarsSwitch((byte)0, false, false);
            LPF_FreqChangedSV = new StateVarsFreq(20f, false, false);
            // Each Status variable starts with the same value as its Changed partner, so before
            // the first message arrives every pair agrees.
            EQ_ByPassStatusSV = new StateVarsSwitch((byte)0, false, false);
            EQ_FlatStatusSV = new StateVarsSwitch((byte)0, false, false);
            HPF_ByPassStatusSV = new StateVarsSwitch((byte)0, false, false);
            HPF_FreqStatusSV = new StateVarsFreq(20f, false, false);
            LF_ByPassStatusSV = new StateVarsSwitch((byte)1, false, false);
            LF_FreqStatusSV = new StateVarsFreq(20f, false, false);
            LF_GainStatusSV = new StateVarsGain(0f, false, false);
            LF_QStatusSV = new StateVarsQ((float)1.0, false, false);
            LF_ShelfStatusSV = new StateVarsSwitch((byte)0, false, false);
            LMF_ByPassStatusSV = new StateVarsSwitch((byte)1, false, false);
            LMF_FreqStatusSV = new StateVarsFreq(20f, false, false);
            LMF_GainStatusSV = new StateVarsGain(0f, false, false);
            LMF_QStatusSV = new StateVarsQ((float)1.0, false, false);
            HMF_ByPassStatusSV = new StateVarsSwitch((byte)1, false, false);
            HMF_FreqStatusSV = new StateVarsFreq(20f, false, false);
            HMF_GainStatusSV = new StateVarsGain(0f, false, false);
            HMF_QStatusSV = new StateVarsQ((float)1.0, false, false);
            HF_ByPassStatusSV = new StateVarsSwitch((byte)1, false, false);
            HF_FreqStatusSV = new StateVarsFreq(20f, false, false);
            HF_GainStatusSV = new StateVarsGain(0f, false, false);
            HF_QStatusSV = new StateVarsQ((float)1.0, false, false);
            HF_ShelfStatusSV = new StateVarsSwitch((byte)0, false, false);
            LPF_ByPassStatusSV = new StateVarsSwitch((byte)0, false, false);
            LPF_FreqStatusSV = new StateVarsFreq(20f, false, false);

            // Add Parameters to Map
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
            // EQOnScreenPosition shares the public PositionOnScreen object, so a change made
            // through either reference is seen through the other.
            SvMap.Add(SingleEqSvIds.EQOnScreenPosition, PositionOnScreen);

            // Add Parameter Subscribers (Callbacks)
            foreach (KeyValuePair<SingleEqSvIds, StateVars> sp in SvMap)
            {
                StateVars caller = sp.Value;
                // Parent is set on every entry present at this point, PositionOnScreen included;
                // an entry added to SvMap after construction does not get a Parent here.
                caller.Parent = this;
            }
        }

        public int EncoderOffset
        {
            get => m_encoderoffset;
            set => m_encoderoffset = value;
        }

        public bool EQ_FREQUENCYRANGE_Value { get; set; }

        /// <summary>
        /// Plain accessor for AssChannelIpEq; nothing else in this class reads or writes that
        /// field.
        /// </summary>
        public AssignmentSet SingleEQAssignementSet
        {
            get { return AssChannelIpEq; }
            set { AssChannelIpEq = value; }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Handles DataMsg and DataFloatMsg itself and passes any other message type to the base;
        /// it returns 0 on every path, including after a logged exception, and discards the base
        /// method's result.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // The ID is cast straight to SingleEqSvIds, so the number on the message must
                    // follow the member order of that enum; for example, 28 reaches
                    // FreqRangeStatus, whose handler and window update both run.
                    UInt16 SvNumber = message.SvParamID;

                    // With an unknown ID the lookup leaves Sv null, and DecodeMessage is still
                    // called with it.
                    SvMap.TryGetValue((SingleEqSvIds)SvNumber, out StateVars Sv);
                    DecodeMessage(message, Sv);

                    // The handler runs on this thread before the UI update is queued, so for the
                    // five switch IDs the Changed variable already holds the inverted value when
                    // UpdateSingleEq runs.
                    SvFunctionMap.TryGetValue((SingleEqSvIds)SvNumber, out CommandHandler caller);

                    if (caller != null)
                    {
                        caller(((SingleEqSvIds)SvNumber));
                    }
                    WindObjMap.TryGetValue((SingleEqSvIds)SvNumber, out Object Outobj);
                    // The cast requires every WindObjMap value to be a UserControl; a control of
                    // another type makes it throw, and the exception lands in the catch below.
                    UserControl fwndObj = (UserControl)Outobj;
                    int objtype = ObjType;

                    if (fwndObj != null)
                    {
                        // BeginInvoke queues UpdateSingleEq on the control's UI thread and returns
                        // at once, so the update runs later, reads the Status variable as it is at
                        // that time, and is outside this try block.
                        fwndObj.Dispatcher.BeginInvoke(new UpdateSingleEqStatus(UpdateSingleEq), fwndObj, objtype, (SingleEqSvIds)SvNumber);
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // Float data messages follow the same path but skip SvFunctionMap, so no
                    // handler runs for them even when their ID has one.
                    UInt16 SvNumber = message.SvParamID;

                    SvMap.TryGetValue((SingleEqSvIds)SvNumber, out StateVars Sv);
                    DecodeMessage(message, Sv);

                    WindObjMap.TryGetValue((SingleEqSvIds)SvNumber, out Object Outobj);
                    UserControl fwndObj = (UserControl)Outobj;
                    int objtype = ObjType;

                    if (fwndObj != null)
                    {
                        fwndObj.Dispatcher.BeginInvoke(new UpdateSingleEqStatus(UpdateSingleEq), fwndObj, objtype, (SingleEqSvIds)SvNumber);
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception stateExp)
            {
                // Logs a fixed text with the object Name, then the exception text, for any
                // exception thrown by the lookup, decode, handler or cast above.
                Logger.Write("Can't find SV in this Single Eq object " + Name, MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(stateExp.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Returns the SvMap entry for the number, or logs and returns null when there is none,
        /// which with the constructor's map happens for 52 and above.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            SvMap.TryGetValue((SingleEqSvIds)SvNumber, out StateVars s);
            if (s == null)
            {
                Logger.Write("Can't find SV " , MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return s;
        }

        /// <summary>
        /// Maps ten switch bank events to the Changed switch variables and calls NotifySubscriber
        /// without altering their data, so at notify time each holds whatever processSwitchReturn
        /// or UpdateSingleEq last stored, which is the inverse of the last handled status. Other
        /// event IDs match no case and do nothing.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            switch (HardwareEvent)
            {
                case HardwareEventIds.SWITCH_BANK_11:// 125
                    SvMap.TryGetValue(SingleEqSvIds.EQ_Bypass_Changed, out StateVars RX_1);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_1_Data = (StateVarsSwitch)RX_1;
                    // Each key looked up in this switch is added in the constructor, so the lookup
                    // finds an entry; if the entry is taken out of the public SvMap, this call
                    // throws NullReferenceException.
                    RX_1.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_12://126
                    SvMap.TryGetValue(SingleEqSvIds.EQ_Flat_Changed, out StateVars RX_2);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_2_Data = (StateVarsSwitch)RX_2;
                    RX_2.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_13://127
                    SvMap.TryGetValue(SingleEqSvIds.HPF_Bypass_Changed, out StateVars RX_3);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_3_Data = (StateVarsSwitch)RX_3;
                    RX_3.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_14://128
                    SvMap.TryGetValue(SingleEqSvIds.LF_Bypass_Changed, out StateVars RX_4);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_4_Data = (StateVarsSwitch)RX_4;
                    RX_4.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_19://133
                    SvMap.TryGetValue(SingleEqSvIds.LF_Shelf_Changed, out StateVars RX_5);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_5_Data = (StateVarsSwitch)RX_5;
                    RX_5.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_15://129
                    SvMap.TryGetValue(SingleEqSvIds.LMF_Bypass_Changed, out StateVars RX_6);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_6_Data = (StateVarsSwitch)RX_6;
                    RX_6.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_16://130
                    SvMap.TryGetValue(SingleEqSvIds.HMF_Bypass_Changed, out StateVars RX_7);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_7_Data = (StateVarsSwitch)RX_7;
                    RX_7.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_17://131
                    SvMap.TryGetValue(SingleEqSvIds.HF_Bypass_Changed, out StateVars RX_8);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_8_Data = (StateVarsSwitch)RX_8;
                    RX_8.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_20://134
                    SvMap.TryGetValue(SingleEqSvIds.HF_Shelf_Changed, out StateVars RX_9);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_9_Data = (StateVarsSwitch)RX_9;
                    RX_9.NotifySubscriber();
                    break;

                case HardwareEventIds.SWITCH_BANK_18://132
                    SvMap.TryGetValue(SingleEqSvIds.LPF_Bypass_Changed, out StateVars RX_10);// Since, the values updated by the Surafce are the changed SVs not the original ones:
                    StateVarsSwitch RX_10_Data = (StateVarsSwitch)RX_10;
                    RX_10.NotifySubscriber();
                    break;

            }
        }
        #endregion Public Methods

        /// <summary>
        /// Writes rangeval into FreqRangeChanged as given, with no range check, and notifies it.
        /// The window's Classic flag changes only later, when a FreqRangeStatus message arrives and
        /// UpdateSingleEq runs.
        /// </summary>
        public void SwitchFrequencyRange(byte rangeval)
        {
            SvMap.TryGetValue(SingleEqSvIds.FreqRangeChanged, out StateVars rangeSV);// Since, the values updated by the Surafce are the changed SVs not the original ones:
            StateVarsSwitch rangeSVValue = (StateVarsSwitch)rangeSV;
            rangeSVValue.Data = rangeval;
            rangeSV.NotifySubscriber();
        }
        #region Private Methods

        /// <summary>
        /// Members are numbered 0 to 51 in declaration order, and message SvParamIDs are cast
        /// straight to them, so inserting, removing or reordering a member changes which variable
        /// each incoming ID reaches. ChannelName is 0, the Changed IDs are 1 to 25, the Status IDs
        /// are 26 to 50 and EQOnScreenPosition is 51.
        /// </summary>
        public enum SingleEqSvIds : UInt16
        {
            ChannelName,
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
        #region Enumarations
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

        /// <summary>
        /// Numbered 0 to 15, with the bands ordered from HPF to LPF and Gain, Freq and Q in each
        /// band; HPBlank and LPBlank mark the encoder positions in the pass filter rows that carry
        /// no parameter.
        /// </summary>
        public enum EncoderObjNumbers : ushort
        {
            HPF_Freq,
            HPBlank,
            LF_Gain,
            LF_Freq,
            LF_Q,
            LMF_Gain,
            LMF_Freq,
            LMF_Q,
            HMF_Gain,
            HMF_Freq,
            HMF_Q,
            HF_Gain,
            HF_Freq,
            HF_Q,
            LPBlank,
            LPF_Freq
        }

        #endregion Enumarations

        #region Private Members

        /// <summary>
        /// Signature used to queue UpdateSingleEq through Dispatcher.BeginInvoke; EntryPointMessage
        /// passes the control, ObjType and the ID in this order.
        /// </summary>
        private delegate void UpdateSingleEqStatus(UserControl r, int objtype, SingleEqSvIds SvID);

        #endregion Private Members
        public Dictionary<UInt16, AssignmentSet> eqAssignements;

        /// <summary>
        /// Set by MapSVIdsToWndObjMap and cast to EQSectionWindow by UpdateSingleEq; with the map
        /// that method builds, updates are queued only after this field is set.
        /// </summary>
        public System.Windows.Window eq_wnd;

        #region Properties
        private int m_encoderoffset = 0;

        #endregion Properties

        // Classic = 1
        // Polar = 0

        public EncoderObjNumbers[] VerticalEncoderNumber = new EncoderObjNumbers[18]
        {
            EncoderObjNumbers.LPF_Freq, EncoderObjNumbers.LPBlank, EncoderObjNumbers.LPBlank,
            EncoderObjNumbers.HF_Gain,EncoderObjNumbers.HF_Freq, EncoderObjNumbers.HF_Q,
             EncoderObjNumbers.HMF_Gain,EncoderObjNumbers.HMF_Freq,EncoderObjNumbers.HMF_Q,
             EncoderObjNumbers.LMF_Gain,EncoderObjNumbers.LMF_Freq, EncoderObjNumbers.LMF_Q,
             EncoderObjNumbers.LF_Gain,EncoderObjNumbers.LF_Freq,  EncoderObjNumbers.LF_Q,
             EncoderObjNumbers.HPBlank,EncoderObjNumbers.HPBlank, EncoderObjNumbers.HPF_Freq
        };

        /// <summary>
        /// Runs index for index with VerticalEncoderNumber and VertEncoderModes over 18 encoder
        /// positions, from the LPF row at 0 to 2 down to the HPF row at 15 to 17; for example,
        /// index 4 is HF frequency, here EQ_HF_FREQ_ID, and the reserved IDs sit where the blanks
        /// are.
        /// </summary>
        public StateVariablesIds.StateVariableIDs.InputChannelSvIds[] InputEQVert = new StateVariablesIds.StateVariableIDs.InputChannelSvIds[18]
        {
            StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LP_FREQ_ID,     StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LP_RESERVED_1_ID,StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LP_RESERVED_2_ID,
            StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HF_LEVEL_ID,      StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HF_FREQ_ID, StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HF_Q_ID,
             StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HMID_LEVEL_ID,      StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HMID_FREQ_ID, StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HMID_Q_ID,
              StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LMID_LEVEL_ID,      StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LMID_FREQ_ID, StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LMID_Q_ID,
               StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LF_LEVEL_ID,      StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LF_FREQ_ID, StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_LF_Q_ID,
                StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HP_RESERVED_1_ID,       StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HP_RESERVED_2_ID,StateVariablesIds.StateVariableIDs.InputChannelSvIds.EQ_HP_FREQ_ID,

        };

        /// <summary>
        /// Same 18 positions as InputEQVert, but with output channel IDs; for example, index 4 is
        /// EQO_HF_FREQ_ID and index 17 is EQO_HP_FREQ_ID.
        /// </summary>
        public StateVariablesIds.StateVariableIDs.OutputChannelSvIds[] OutputEQVert = new StateVariablesIds.StateVariableIDs.OutputChannelSvIds[18]
        {
            StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LP_FREQ_ID,     StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LP_RESERVED_1_ID,StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LP_RESERVED_2_ID,
            StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HF_LEVEL_ID,      StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HF_FREQ_ID, StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HF_Q_ID,
             StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HMID_LEVEL_ID,      StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HMID_FREQ_ID, StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HMID_Q_ID,
              StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LMID_LEVEL_ID,      StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LMID_FREQ_ID, StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LMID_Q_ID,
               StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LF_LEVEL_ID,      StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LF_FREQ_ID, StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_LF_Q_ID,
                StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HP_RESERVED_1_ID,       StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HP_RESERVED_2_ID,StateVariablesIds.StateVariableIDs.OutputChannelSvIds.EQO_HP_FREQ_ID,

        };

        /// <summary>
        /// Encoder mode for each position: EncGain for levels and blank positions, EncCoarse for
        /// frequencies and EncFine for Q. For example, index 4 (HF frequency) is EncCoarse and
        /// index 5 (HF Q) is EncFine; a change to the row layout means changing all four arrays
        /// together.
        /// </summary>
        public EncoderSwObj.EncoderModes[] VertEncoderModes = new EncoderSwObj.EncoderModes[18]
        {
            EncoderSwObj.EncoderModes.EncCoarse, EncoderSwObj.EncoderModes.EncGain, EncoderSwObj.EncoderModes.EncGain,
            EncoderSwObj.EncoderModes.EncGain, EncoderSwObj.EncoderModes.EncCoarse,EncoderSwObj.EncoderModes.EncFine,
            EncoderSwObj.EncoderModes.EncGain, EncoderSwObj.EncoderModes.EncCoarse,EncoderSwObj.EncoderModes.EncFine,
            EncoderSwObj.EncoderModes.EncGain, EncoderSwObj.EncoderModes.EncCoarse,EncoderSwObj.EncoderModes.EncFine,
            EncoderSwObj.EncoderModes.EncGain, EncoderSwObj.EncoderModes.EncCoarse,EncoderSwObj.EncoderModes.EncFine,
            EncoderSwObj.EncoderModes.EncGain, EncoderSwObj.EncoderModes.EncGain, EncoderSwObj.EncoderModes.EncCoarse
        };

        #region Methods
        /// <summary>
        /// Stores the window and rebuilds WindObjMap from its controls. Clearing first lets a
        /// second call, with the same or another window, replace the entries instead of throwing on
        /// duplicate keys; wnd must be an EQSectionWindow, or each cast throws
        /// InvalidCastException.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            eq_wnd = wnd;
            WindObjMap.Clear();
            // These three equalizer-wide IDs, and FreqRangeStatus two lines below, are keyed to
            // the high pass control, whose dispatcher then queues their update; UpdateSingleEq
            // handles them through eq_wnd and does not touch that control.
            WindObjMap.Add(SingleEqSvIds.EQ_Bypass_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.EQ_Flat_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.HPF_Freq_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.HPF_Bypass_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.FreqRangeStatus, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighPassFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Freq_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Gain_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Q_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Bypass_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LF_Shelf_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowBandFilter);
            WindObjMap.Add(SingleEqSvIds.LMF_Freq_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.LMF_Gain_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.LMF_Q_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.LMF_Bypass_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HMF_Freq_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HMF_Gain_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HMF_Q_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HMF_Bypass_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HighMidBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Freq_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Gain_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Q_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Bypass_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.HF_Shelf_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_HFBandFilter);
            WindObjMap.Add(SingleEqSvIds.LPF_Freq_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowPassFilter);
            WindObjMap.Add(SingleEqSvIds.LPF_Bypass_Status, ((Etype_MainSurface.EQSectionWindow)eq_wnd).EQ_LowPassFilter);

            // ChannelName is keyed to the name text control, while UpdateSingleEq writes the names
            // through eq_wnd. Changed IDs and EQOnScreenPosition get no entry, so messages for
            // them cause no window update.
            WindObjMap.Add(SingleEqSvIds.ChannelName, ((Etype_MainSurface.EQSectionWindow)eq_wnd).ChannelNameText);
        }

        /// <summary>
        /// Runs on the message thread for the five IDs that the constructor registers, and stores
        /// the inverse of the status just decoded in the matching Changed switch. For example, a
        /// Status of 1 makes the Changed value 0, and any other value makes it 1; other IDs match
        /// no case.
        /// </summary>
        public void processSwitchReturn(SingleEqSvIds SvID)
        {
            try
            {
                switch (SvID)
                {
                    case SingleEqSvIds.EQ_Flat_Status:
                        SvMap.TryGetValue(SingleEqSvIds.EQ_Flat_Status, out StateVars RX_EQ_Flat_Status);
                        StateVarsSwitch Value_EQ_Flat_Status = (StateVarsSwitch)RX_EQ_Flat_Status;
                        if (Value_EQ_Flat_Status.Data == 1)
                        {
                            EQ_FlatChangedSV.Data = (byte)0;
                        }
                        else
                        {
                            EQ_FlatChangedSV.Data = (byte)1;
                        }
                        break;
                    case SingleEqSvIds.FreqRangeStatus:
                        SvMap.TryGetValue(SingleEqSvIds.FreqRangeStatus, out StateVars RX_FreqRangeStatus);
                        StateVarsSwitch Value_FreqRangeStatus = (StateVarsSwitch)RX_FreqRangeStatus;

                        if (Value_FreqRangeStatus.Data == 1)
                        {
                            FreqRangeChangedSV.Data = (byte)0;
                        }
                        else
                        {
                            FreqRangeChangedSV.Data = (byte)1;
                        }
                        // The range case is the only one that notifies, and it notifies the Status
                        // variable rather than the Changed one it has just set.
                        RX_FreqRangeStatus.NotifySubscriber();
                        break;
                    case SingleEqSvIds.EQ_Bypass_Status:
                        SvMap.TryGetValue(SingleEqSvIds.EQ_Bypass_Status, out StateVars RX_EQ_Bypass_Status);
                        StateVarsSwitch Value_EQ_Bypass_Status = (StateVarsSwitch)RX_EQ_Bypass_Status;
                        if (Value_EQ_Bypass_Status.Data == 1)
                        {
                            EQ_ByPassChangedSV.Data = (byte)0;
                        }
                        else
                        {
                            EQ_ByPassChangedSV.Data = (byte)1;
                        }
                        break;
                    case SingleEqSvIds.LF_Shelf_Status:
                        SvMap.TryGetValue(SingleEqSvIds.LF_Shelf_Status, out StateVars RX_LF_Shelf_Status);
                        StateVarsSwitch Value_LF_Shelf_Status = (StateVarsSwitch)RX_LF_Shelf_Status;
                        if (Value_LF_Shelf_Status.Data == 1)
                        {
                            LF_ShelfChangedSV.Data = (byte)0;
                        }
                        else
                        {
                            LF_ShelfChangedSV.Data = (byte)1;
                        }
                        break;
                    case SingleEqSvIds.HF_Shelf_Status:
                        SvMap.TryGetValue(SingleEqSvIds.HF_Shelf_Status, out StateVars RX_HF_Shelf_Status);
                        StateVarsSwitch Value_HF_Shelf_Status = (StateVarsSwitch)RX_HF_Shelf_Status;
                        if (Value_HF_Shelf_Status.Data == 1)
                        {
                            HF_ShelfChangedSV.Data = (byte)0;
                        }
                        else
                        {
                            HF_ShelfChangedSV.Data = (byte)1;
                        }
                        break;
                }
            }
            catch (Exception exc)
            {

                // The exception is logged and not rethrown, so EntryPointMessage still goes on to
                // queue the UI update.
                Logger.Write(string.Format(exc.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }
        /// <summary>
        /// Runs on the UI thread through the dispatcher and copies the current Status value into
        /// the window: band values go to the EQ_GenericFilter r, and equalizer-wide values go to
        /// eq_wnd. For each bypass ID it first stores the inverse in the Changed switch, using
        /// Switch_ON and Switch_OFF; IDs without a case do nothing.
        /// </summary>
        private void UpdateSingleEq(UserControl r, int objtype, SingleEqSvIds SvID)
        {
            switch (SvID)
            {
                case SingleEqSvIds.ChannelName:
                    if (!OutputEQ)
                    {
                        // Input strip: the SV text goes to ChName_string, and the system input
                        // name without its first six characters becomes Name_string with " :"
                        // appended.
                        string tmpChannelName = ChannelSV?.Data;
                        ((Etype_MainSurface.EQSectionWindow)eq_wnd).ChName_string = tmpChannelName;
                        string tmp55 = BaseObject.SystemInputChannelNames[this.EQStripIndex];
                        // Remove(0, 6) throws ArgumentOutOfRangeException for a name shorter than
                        // six characters. A name of exactly six characters leaves an empty string,
                        // and Name_string then keeps its old value; a seven-character name leaves
                        // its last character, shown with " :".
                        string tmp66 = tmp55.Remove(0, 6);
                        if (!string.IsNullOrEmpty(tmp66))
                            ((Etype_MainSurface.EQSectionWindow)eq_wnd).Name_string = tmp66 + " :";
                    }
                    else
                    {
                        // Output strip: the roles swap. The SV text plus " :" becomes Name_string,
                        // so null Data shows just " :", and the bus name at
                        // BusNamesArr[EQStripIndex] becomes ChName_string.
                        var tmpChannelName = ChannelSV?.Data;
                        ((Etype_MainSurface.EQSectionWindow)eq_wnd).Name_string = tmpChannelName + " :";
                        tmpChannelName = Etype_MainSurface.MainSurfaceDm.BusNamesArr[this.EQStripIndex].ToString();
                        ((Etype_MainSurface.EQSectionWindow)eq_wnd).ChName_string = tmpChannelName;
                    }
                    break;
                case SingleEqSvIds.FreqRangeStatus:
                    string x = FreqRangeStatusSV.Data.ToString();
                    if (FreqRangeStatusSV.Data == 0)
                        ((Etype_MainSurface.EQSectionWindow)eq_wnd).Classic = false;
                    else
                        ((Etype_MainSurface.EQSectionWindow)eq_wnd).Classic = true;
                    break;
                case SingleEqSvIds.EQ_Flat_Status:
                    string y = EQ_FlatStatusSV.Data.ToString();
                    break;
                case SingleEqSvIds.EQ_Bypass_Status:
                    // EQ bypass is inverted twice, once here and once in processSwitchReturn; the
                    // first comparison uses Switch_ON, the other one uses 1.
                    if (EQ_ByPassStatusSV.Data == Switch_ON)
                    {
                        EQ_ByPassChangedSV.Data = Switch_OFF;
                    }
                    else
                    {
                        EQ_ByPassChangedSV.Data = Switch_ON;
                    }
                    ((Etype_MainSurface.EQSectionWindow)eq_wnd).UpdateBypass(EQ_ByPassStatusSV.Data);
                    break;
                case SingleEqSvIds.HPF_Bypass_Status:
                    // Band bypass IDs have no SvFunctionMap handler, so the Changed switch is
                    // inverted only here, and only after WindObjMap maps the ID.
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
                // Shelf IDs only update the filter here; their Changed inversion is done earlier
                // by processSwitchReturn.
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
        /// <summary>
        /// Writes a value from a drag on the graph into the Changed variable of the given filter,
        /// then notifies it. Frequencies are first moved to a key of DspDriver.RevSurfaceEqFreqMap,
        /// while gains are written as given; a gain for the high or low pass filter, or any
        /// unlisted filter type, matches no case and does nothing.
        /// </summary>
        public void UpdateEncodersFromGraphMove(BaseObject.EQFilterTypes Filternumber, bool IsFrequency, float Data)
        {
            // Frequency Update
            if (IsFrequency)
            {
                // destroys logarthimic resolution being used as a hzvalue for SetEqFrequencyFromLUT...then the result is mapped to null and 0db applied instead.

                if (!DspDriver.RevSurfaceEqFreqMap.ContainsKey(Data))
                {

                    // get the value on both sides of the lookup key
                    // less than
                    float less = DspDriver.RevSurfaceEqFreqMap.Keys.Where(x => x < Data).LastOrDefault();

                    // more than
                    float more = DspDriver.RevSurfaceEqFreqMap.Keys.Where(x => x > Data).FirstOrDefault();

                    // is closer to the less?
                    float l = Data - less;

                    // is closer to the more?
                    float m = more - Data;

                    // On a tie the lower key wins. Example with neighbouring keys 100 and 125:
                    // Data 112.5 gives l = 12.5 and m = 12.5, so Data becomes 100; Data 113 gives
                    // l = 13 and m = 12, so Data becomes 125. Below the lowest key less is 0, and
                    // above the highest more is 0; the nearest end key is then taken.
                    if (less != 0 && (more == 0 || l <= m))
                    {
                        // less and more are taken in key enumeration order, so they are the true
                        // neighbours of Data only when the keys enumerate in ascending order.
                        Data = less;
                    }
                    else if (more != 0)
                    {
                        // When less and more are both 0, neither branch runs and Data keeps the
                        // value passed in.
                        Data = more;
                    }

                }



                // Data is already one of the lookup keys here, unless the map is empty.
                switch (Filternumber)
                {
                    // Each of the six filters writes its own Changed frequency variable, so a drag
                    // on one band never moves another.
                    case BaseObject.EQFilterTypes.EQ_HighPassFilter:
                        HPF_FreqChangedSV.Data = Data;
                        HPF_FreqChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_LowBandFilter:
                        LF_FreqChangedSV.Data = Data;
                        LF_FreqChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_LowMidBandFilter:
                        LMF_FreqChangedSV.Data = Data;
                        LMF_FreqChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_HighMidBandFilter:
                        HMF_FreqChangedSV.Data = Data;
                        HMF_FreqChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_HFBandFilter:
                        HF_FreqChangedSV.Data = Data;
                        HF_FreqChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_LowPassFilter:
                        LPF_FreqChangedSV.Data = Data;
                        LPF_FreqChangedSV.NotifySubscriber();
                        break;
                }
            }
            else  // GAIN UPDATE
            {
                switch (Filternumber)
                {
                    case BaseObject.EQFilterTypes.EQ_LowBandFilter:
                        LF_GainChangedSV.Data = Data;
                        LF_GainChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_LowMidBandFilter:
                        LMF_GainChangedSV.Data = Data;
                        LMF_GainChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_HighMidBandFilter:
                        HMF_GainChangedSV.Data = Data;
                        HMF_GainChangedSV.NotifySubscriber();
                        break;
                    case BaseObject.EQFilterTypes.EQ_HFBandFilter:
                        HF_GainChangedSV.Data = Data;
                        HF_GainChangedSV.NotifySubscriber();
                        break;
                }
            }
        }
        #endregion Methods

        #endregion Private Methods

    }
}
