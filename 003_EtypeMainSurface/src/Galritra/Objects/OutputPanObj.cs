/*
 * Models one output panner strip on a control surface: it keeps state variables keyed by numeric
 * ids, fills the status ones from incoming messages, and pushes the changed ones to subscribers
 * when hardware buttons fire. EntryPointMessage decodes a message into the state variable named by
 * its parameter id, runs any handler registered for that id, then posts an update to the WPF
 * control bound to that id on that control's dispatcher thread. Controls are bound by
 * MapSVIdsToWndObjMap, so screen updates happen only after it has been called. Pan buttons compute
 * the next pan state from the current status through a table and publish it on a separate changed
 * variable. The nested encoderData turns encoder deltas into a clamped position within a table of
 * values.
 */
using Galritra.Messages;
using MelriRa.GUIControls;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Galritra.Objects
{
    /// <summary>
    /// OutputPanObj contains all of the OutputPanObj state variables and functions
    /// for an OutputPan object
    /// </summary>
    public class OutputPanObj : PanBaseObj
    {
        /// <summary>
        /// The window passed to MapSVIdsToWndObjMap, kept after its controls are bound into
        /// WindObjMap.
        /// </summary>
        public Window outputpan_wnd;
        /// <summary>
        /// Built by CreateAssignementSetForOutputPan or replaced through OutputPanAssignementSet;
        /// both read and write this same field.
        /// </summary>
        AssignmentSet AssChannelOpOutputPan;
        StateVarsString ChannelSV;
        StateVarsDegree LeftRight_ChangedSV;
        StateVarsDegree LeftRight_StatusSV;
        /// <summary>
        /// Kept as the concrete device so it can later be cast to SurfaceDevice for assignment sets
        /// and to MainSurfaceDm for pan encoder routing.
        /// </summary>
        DeviceManager MyDm;
        StateVarsTime OutputPan_DelaySV_Status;
        /// <summary>
        /// The Status variables here are filled by decoded messages; the Changed variables are what
        /// HardwareEvent and processSwitchReturn set and publish to subscribers.
        /// </summary>
        StateVarsTime OutputPan_DelaySV_Status_Changed;
        StateVarsSwitch OutputPan_DelaySwSV_Status;
        StateVarsSwitch OutputPan_DelaySwSV_Status_Changed;
        StateVarsSwitch OutputPan_DelayUnitsSV_Status;
        StateVarsSwitch OutputPan_DelayUnitsSV_Changed;
        StateVarsPercentage Width_ChangedSV;
        StateVarsPercentage Width_StatusSV;
        StateVarsSwitch Pan_State_ChangedSV;
        StateVarsSwitch Pan_State_StatusSV;

        /// <summary>
        /// Strip index passed to the pan encoders when the delay switch status is shown; it is cast
        /// to ushort for one call and used as int for the other.
        /// </summary>
        public int CurrentStripIndex
        { get; set; }

        /// <summary>
        /// Together with CustomLoc, forwarded unchanged to the pan encoders to pick the output pan
        /// routing.
        /// </summary>
        public bool IsCustom
        { get; set; }

        public int CustomLoc
        { get; set; }

        /// <summary>
        /// Indexed by encoderNumbers; the constructor fills slots 0 and 1.
        /// </summary>
        private encoderData[] encoderPositions = new encoderData[3];
        /// <summary>
        /// Handlers run by EntryPointMessage after a resetStateVar message for the same id has been
        /// decoded.
        /// </summary>
        public Dictionary<OutputPanSvIds, CommandHandler> SvFunctionMap = new Dictionary<OutputPanSvIds, CommandHandler>();
        /// <summary>
        /// Message ids resolve to state variables here; ids with no entry, such as Width_Status and
        /// LeftRight_Status, give null from getSV and EntryPointMessage.
        /// </summary>
        public Dictionary<OutputPanSvIds, StateVars> SvMap = new Dictionary<OutputPanSvIds, StateVars>();
        /// <summary>
        /// Filled by MapSVIdsToWndObjMap; an id with no control here is decoded but never shown.
        /// </summary>
        public Dictionary<OutputPanSvIds, object> WindObjMap = new Dictionary<OutputPanSvIds, object>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dm"></param>
        public OutputPanObj(DeviceManager dm) : base(dm)
        {
            MyDm = dm;

            // Each encoder converts its value limits into positions in its table; LeftRight spans
            // -45 to 92 and Width 0 to 100, both starting at 0.
            encoderPositions[(ushort)encoderNumbers.LeftRight] = new encoderData(PanLeftRight_LeftRight, -45, 92, 0);
            encoderPositions[(ushort)encoderNumbers.Width] = new encoderData(PanLeftRight_Width, 0, 100, 0);

            // Only the delay switch status has a handler, so each decoded delay switch status
            // recomputes the toggled value the next switch press will publish.
            SvFunctionMap[(OutputPanSvIds)(OutputPanSvIds.OutputPan_DelaySwSV_Status)] = processSwitchReturn;

            ChannelSV = new StateVarsString("Test Name");
            Width_ChangedSV = new StateVarsPercentage();
            LeftRight_ChangedSV = new StateVarsDegree();
            Width_StatusSV = new StateVarsPercentage();
            LeftRight_StatusSV = new StateVarsDegree();
            Pan_State_ChangedSV = new StateVarsSwitch();
            Pan_State_StatusSV = new StateVarsSwitch();
            OutputPan_DelaySwSV_Status_Changed = new StateVarsSwitch();
            OutputPan_DelaySV_Status_Changed = new StateVarsTime();
            OutputPan_DelaySwSV_Status = new StateVarsSwitch();
            OutputPan_DelaySV_Status = new StateVarsTime();
            OutputPan_DelayUnitsSV_Changed = new StateVarsSwitch(1);
            OutputPan_DelayUnitsSV_Status = new StateVarsSwitch(1);

            SvMap.Add(OutputPanSvIds.ChannelName, ChannelSV);
            SvMap.Add(OutputPanSvIds.Width_Changed, Width_ChangedSV);
            SvMap.Add(OutputPanSvIds.LeftRight_Changed, LeftRight_ChangedSV);
            SvMap.Add(OutputPanSvIds.OutputPan_DelaySV_Status_Changed, OutputPan_DelaySV_Status_Changed);
            SvMap.Add(OutputPanSvIds.OutputPan_DelaySwSV_Status_Changed, OutputPan_DelaySwSV_Status_Changed);
            SvMap.Add(OutputPanSvIds.OutputPan_DelayUnitsSV_Changed, OutputPan_DelayUnitsSV_Changed);
            SvMap.Add(OutputPanSvIds.OutputPan_DelaySV_Status, OutputPan_DelaySV_Status);
            SvMap.Add(OutputPanSvIds.OutputPan_DelaySwSV_Status, OutputPan_DelaySwSV_Status);
            SvMap.Add(OutputPanSvIds.OutputPan_DelayUnitsSV_Status, OutputPan_DelayUnitsSV_Status);
            SvMap.Add(OutputPanSvIds.Pan_State_Changed, Pan_State_ChangedSV);
            SvMap.Add(OutputPanSvIds.Pan_State_Status, Pan_State_StatusSV);

            // loop thru map and set the parent of each sv in the map to this object
            foreach (KeyValuePair<OutputPanSvIds, StateVars> kvp in SvMap)
                kvp.Value.Parent = this;

            // Dictionary.Add throws if a key is already present, so these sixteen hardware events
            // must not also be added elsewhere before this runs.
            MapIndexToHardwareEventID.Add(HardwareEventIds.fromAdcIc114, 1);
            MapIndexToHardwareEventID.Add(HardwareEventIds.fromAdcIc115, 2);
            MapIndexToHardwareEventID.Add(HardwareEventIds.fromIoIc44, 3);
            MapIndexToHardwareEventID.Add(HardwareEventIds.fromIoIc55, 4);
            MapIndexToHardwareEventID.Add(HardwareEventIds.fromIoIc56, 5);
            MapIndexToHardwareEventID.Add(HardwareEventIds.fromIoIc61, 6);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CW_32, 7);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CCW_32, 8);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CW_16, 9);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CCW_16, 10);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CW_8, 11);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CCW_8, 12);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CW_4, 13);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CCW_4, 14);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CW_2, 15);
            MapIndexToHardwareEventID.Add(HardwareEventIds.rotate_CCW_2, 16);
        }

        public AssignmentSet OutputPanAssignementSet
        {
            get { return AssChannelOpOutputPan; }
            set { AssChannelOpOutputPan = value; }
        }

        /// <summary>
        /// Replaces any earlier set held by this object and returns it. All five assignments target
        /// the first system output channel name and differ only in their numeric codes.
        /// </summary>
        public AssignmentSet CreateAssignementSetForOutputPan(string objname)
        {
            AssChannelOpOutputPan = new AssignmentSet("OutputPan", (SurfaceDevice)MyDm);

            AssChannelOpOutputPan.AddAssignment(objname, getSystemOutputChannelNames(0), 0x0001, 0x00, 0x00,
                    Message.eConnectionControlCodes.allow, Message.eEventMode.alwaysClear);
            AssChannelOpOutputPan.AddAssignment(objname, getSystemOutputChannelNames(0), 0x01C1, 0x06, 0x0C,
                    Message.eConnectionControlCodes.allow, Message.eEventMode.alwaysClear);
            AssChannelOpOutputPan.AddAssignment(objname, getSystemOutputChannelNames(0), 0x0252, 0x03, 0x09,
                    Message.eConnectionControlCodes.allow, Message.eEventMode.alwaysClear);
            AssChannelOpOutputPan.AddAssignment(objname, getSystemOutputChannelNames(0), 0x0251, 0x04, 0x0A,
                    Message.eConnectionControlCodes.allow, Message.eEventMode.alwaysClear);
            AssChannelOpOutputPan.AddAssignment(objname, getSystemOutputChannelNames(0), 0x0253, 0x05, 0x0B,
                    Message.eConnectionControlCodes.allow, Message.eEventMode.alwaysClear);
            return AssChannelOpOutputPan;
        }

        /// <summary>
        /// Every failure, including a control in WindObjMap that is not a UserControl, is logged
        /// with the object's name, and the method always returns 0.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.resetStateVar)
                {
                    ushort x = message.SvParamID;
                    StateVars sv;
                    // An unknown id leaves sv null, and it is still passed to DecodeMessage.
                    SvMap.TryGetValue((OutputPanSvIds)x, out sv);
                    DecodeMessage(message, sv);

                    // The handler runs after decoding so it sees the new value, and before the UI
                    // post so both changes land before the screen refresh.
                    CommandHandler ch;
                    SvFunctionMap.TryGetValue((OutputPanSvIds)x, out ch);
                    if (ch != null)
                        ch.Invoke((OutputPanSvIds)x);

                    object aa;
                    WindObjMap.TryGetValue((OutputPanSvIds)x, out aa);
                    UserControl ctrl = (UserControl)aa;
                    int t = ObjType;
                    if (ctrl != null)
                        ctrl.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), ctrl, t, (OutputPanSvIds)x);
                }
                else if (message.MessageType == Message.eMsgType.requestRespondVersion)
                {
                    ushort x = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((OutputPanSvIds)x, out sv);
                    DecodeMessage(message, sv);

                    object aa;
                    WindObjMap.TryGetValue((OutputPanSvIds)x, out aa);
                    UserControl ctrl = (UserControl)aa;
                    int t = ObjType;
                    if (ctrl != null)
                        ctrl.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), ctrl, t, (OutputPanSvIds)x);
                }
                else
                    base.EntryPointMessage(message);
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this PanLeftRight object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format("{0}", e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Returns null for any id not added to SvMap in the constructor.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((OutputPanSvIds)SvNumber, out sv);
            return sv;
        }

        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            int index = 0;
            // For events not in the map, index stays 0.
            MapIndexToHardwareEventID.TryGetValue(HardwareEvent, out index);
            switch (HardwareEvent)
            {
                // Data is not set here: processSwitchReturn already stored the inverse of the last
                // decoded switch status, so a press publishes that toggle. Example: status 1
                // stored 0 in the changed variable, so subscribers receive 0.
                case HardwareEventIds.OutputPan_DelaySw:
                    StateVars aa;
                    SvMap.TryGetValue((OutputPanSvIds)OutputPanSvIds.OutputPan_DelaySwSV_Status_Changed, out aa);
                    StateVarsSwitch time = (StateVarsSwitch)aa;
                    aa.NotifySubscriber();
                    break;
                case HardwareEventIds.OutputPan_DelayUnits:
                    // The first byte of the hardware data becomes the requested delay units value.
                    StateVars bb;
                    SvMap.TryGetValue((OutputPanSvIds)OutputPanSvIds.OutputPan_DelayUnitsSV_Changed, out bb);
                    StateVarsSwitch shift = (StateVarsSwitch)bb;
                    shift.Data = DataBlock[0];
                    shift.NotifySubscriber();
                    break;
                case HardwareEventIds.OutputPan_Pvw:
                    // The next state is PanStateTable indexed by current status and pressed
                    // button. Only the changed variable is set and published; Pan_State_StatusSV
                    // keeps its value until a message for Pan_State_Status is decoded.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, (int)Pan_States.PVW];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.OutputPan_Pgm:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, (int)Pan_States.PGM];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.OutputPan_Shift:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, (int)Pan_States.SHIFT];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.OutputPan_Auto:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, (int)Pan_States.AUTO];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.OutputPan_Trim:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, (int)Pan_States.TRIM];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.OutputPan_Reset:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, (int)Pan_States.RESET];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                default:
                    // don't process any hardware events directly - let the dsp-so handle this
                    break;
            }
        }

        /// <summary>
        /// The window must be an OutputPanExtendedWnd or the cast throws. All four status ids share
        /// the same large panner control.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            outputpan_wnd = wnd;
            // Clearing first lets this be called again for a new window, since Add would throw on
            // ids already present.
            WindObjMap.Clear();
            WindObjMap.Add(OutputPanSvIds.Pan_State_Status, ((Etype_MainSurface.OutputPanExtendedWnd)wnd).OutputPanLarge);
            WindObjMap.Add(OutputPanSvIds.OutputPan_DelaySwSV_Status, ((Etype_MainSurface.OutputPanExtendedWnd)wnd).OutputPanLarge);
            WindObjMap.Add(OutputPanSvIds.OutputPan_DelaySV_Status, ((Etype_MainSurface.OutputPanExtendedWnd)wnd).OutputPanLarge);
            WindObjMap.Add(OutputPanSvIds.OutputPan_DelayUnitsSV_Status, ((Etype_MainSurface.OutputPanExtendedWnd)wnd).OutputPanLarge);
        }

        /// <summary>
        /// Any status other than 1, including 0, sets the changed switch to 1; a status of 1 sets
        /// it to 0.
        /// </summary>
        public void processSwitchReturn(OutputPanSvIds SvID)
        {
            try
            {
                if (SvID == OutputPanSvIds.OutputPan_DelaySwSV_Status)
                {
                    StateVars aa;
                    SvMap.TryGetValue((OutputPanSvIds)OutputPanSvIds.OutputPan_DelaySwSV_Status, out aa);
                    StateVarsSwitch tyme = (StateVarsSwitch)aa;
                    if (tyme.Data == 1)
                    {
                        OutputPan_DelaySwSV_Status_Changed.Data = 0;
                    }
                    else
                    {
                        OutputPan_DelaySwSV_Status_Changed.Data = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("{0}", ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// This method actually Handle the (Control,  Class, State Variable Name)
        /// </summary>
        /// <param name="r"></param>
        /// <param name="objtype"></param>
        /// <param name="SvID"></param>
        private delegate void UpdateSinglePanLeftRightStatus(UserControl r, int objtype, OutputPanSvIds SvID);
        /// <summary>
        /// Runs on the control's dispatcher thread and reads the state variables' current values
        /// then, not the ones present when the update was queued.
        /// </summary>
        private void UpdateSinglePanLeftRightControl(UserControl r, int objtype, OutputPanSvIds SvID)
        {
            OutputPanSvIds sid = SvID;
            switch (sid)
            {
                // The control must be a TextControl here and an OutputPanLarge in the other cases,
                // or the cast throws.
                case OutputPanSvIds.ChannelName:
                    string a = ChannelSV.Data.ToString();
                    ((TextControl)r).Content = a;
                    break;
                case OutputPanSvIds.Pan_State_Status:
                    ((OutputPanLarge)r).Pan_State_Value = Pan_State_StatusSV.Data;
                    break;
                case OutputPanSvIds.OutputPan_DelaySwSV_Status:
                    ((OutputPanLarge)r).TimeDelaySwValue = OutputPan_DelaySwSV_Status.Data;

                    // Routing
                    // Added hardware output panner routing function
                    ushort out_signal;
                    // The routing call requires MyDm to be a MainSurfaceDm. It first asks the pan
                    // encoders for the output signal and switch state of this strip, then feeds
                    // them back to rebuild that strip's pan assignment.
                    EncoderCtrlObj.PanSwitchStates pan_LS;
                    ((Etype_MainSurface.MainSurfaceDm)MyDm).PanEncoders.ReturnOutputPanTypes((ushort)CurrentStripIndex, CustomLoc, IsCustom, out out_signal, out pan_LS);

                    ((Etype_MainSurface.MainSurfaceDm)MyDm).PanEncoders.UpdateAssignmentSetPan(CurrentStripIndex, out_signal, true, pan_LS, IsCustom, CustomLoc);
                    break;
                case OutputPanSvIds.OutputPan_DelaySV_Status:
                    ((OutputPanLarge)r).TimeDelayValue = (int)OutputPan_DelaySV_Status.Data;
                    break;
                case OutputPanSvIds.OutputPan_DelayUnitsSV_Status:
                    ((OutputPanLarge)r).TimeDelayUnitsValue = (ushort)OutputPan_DelayUnitsSV_Status.Data;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Positions in encoderPositions, and the values cast to ushort when indexing it.
        /// </summary>
        public enum encoderNumbers : ushort
        {
            LeftRight = 0,
            Width = 1
        }

        /// <summary>
        /// Values 0 to 6 are Changed ids and 7 to 12 Status ids; these numbers are what incoming
        /// messages carry as SvParamID.
        /// </summary>
        public enum OutputPanSvIds : ushort
        {
            ChannelName = 0,
            Width_Changed = 1,
            LeftRight_Changed = 2,
            OutputPan_DelaySV_Status_Changed = 3,
            OutputPan_DelaySwSV_Status_Changed = 4,
            OutputPan_DelayUnitsSV_Changed = 5,
            Pan_State_Changed = 6,
            Width_Status = 7,
            LeftRight_Status = 8,
            OutputPan_DelaySV_Status = 9,
            OutputPan_DelaySwSV_Status = 10,
            OutputPan_DelayUnitsSV_Status = 11,
            Pan_State_Status = 12
        }

        /// <summary>
        /// Signature of the entries in SvFunctionMap, receiving the id whose message was just
        /// decoded.
        /// </summary>
        public delegate void CommandHandler(OutputPanSvIds SvID);

        public class encoderData
        {
            short m_CurrentPosition;
            /// <summary>
            /// Refers to the caller's array, so later changes to that array change what getCurrent
            /// returns.
            /// </summary>
            float[] m_DataTable;
            short m_MinValue, m_MaxValue;

            /// <summary>
            /// Turns the value limits Min, Max and init into table indices. Min takes the first entry
            /// at or above it; Max and init the index just before the first entry above them. With table
            /// {0,25,50,75,100,125}, Max 100 hits 125 at i=5, so MaxValue is 4, and init 0 hits 25
            /// at i=1, so CurrentPosition is 0.
            /// </summary>
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                m_DataTable = DataTable;

                // search for Min Value
                float tmpmax = Max, tmpmin = Min, tmpcur = init;
                // With an empty table the loop does not run, MaxValue becomes -1 and MinValue the
                // cast Min.
                int items = DataTable.Length;
                bool foundmin = false, foundmax = false, foundcur = false;

                // A single pass sets each limit from its first match only; the flags stop later
                // entries from overwriting it.
                for (int i = 0; i < items; i++)
                {
                    if ((foundmin == false) && (m_DataTable[i] >= tmpmin))
                    {
                        foundmin = true;
                        MinValue = (short)i;
                    }
                    if ((foundmax == false) && (m_DataTable[i] > tmpmax))
                    {
                        foundmax = true;
                        MaxValue = (short)(i - 1);
                    }
                    // If the first entry already exceeds init, CurrentPosition becomes -1.
                    if ((foundcur == false) && (m_DataTable[i] > tmpcur))
                    {
                        foundcur = true;
                        CurrentPosition = (short)(i - 1);
                    }
                }

                // When no entry is above Max, the last index is the limit. When no entry reaches Min,
                // the raw limit is cast and used as the index. If no entry exceeds init,
                // CurrentPosition stays at its default of 0.
                if(foundmax==false)
                    MaxValue = (short)(items - 1);

                if (foundmin == false)
                    MinValue = (short)tmpmin;
            }

            /// <summary>
            /// Positions are table indices, not values; getCurrent converts one into a value.
            /// </summary>
            public short CurrentPosition { get { return m_CurrentPosition; } set { m_CurrentPosition = value; } }
            public short MaxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }
            public short MinValue { get { return m_MinValue; } set { m_MinValue = value; } }

            /// <summary>
            /// Throws IndexOutOfRangeException if the position lies outside the table.
            /// </summary>
            public float getCurrent()
            {
                return (m_DataTable[m_CurrentPosition]);
            }

            public void moved(byte[] blockdata)
            {
                // The two bytes form a little-endian signed 16-bit delta, high byte second.
                // Example: {0xFE, 0xFF} gives -256 + 254 = -2; {0x02, 0x00} gives 2.
                short changedelta = blockdata[1];
                changedelta = (short)(changedelta << 8);
                changedelta += blockdata[0];
                // A positive delta moves up by its full size and is clamped to MaxValue. A zero or
                // negative delta moves down by its full size (zero does not move) and is clamped
                // to MinValue.
                if (changedelta > 0)
                {
                    // Example: position 3, MaxValue 4, delta 2 gives 5, clamped to 4.
                    m_CurrentPosition += changedelta;
                    if (m_CurrentPosition > m_MaxValue)
                        m_CurrentPosition = m_MaxValue;
                }
                else
                {
                    // Example: position 1, MinValue 0, delta -2 gives -1, clamped to 0.
                    m_CurrentPosition += changedelta;
                    if (m_CurrentPosition < m_MinValue)
                        m_CurrentPosition = m_MinValue;
                }
            }
        }
    }
}
