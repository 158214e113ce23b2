/*
 * Represents one bus pan strip: it holds four state variables for the pan change, pan status, bus
 * fader gain and bus on/off switch, keyed by PanBusObjSvIds. Poll and change messages are decoded
 * into these variables, and the new value is then queued onto the UI thread of the bound
 * BusPanControl. MapSVIdsToWndObjMap must run first for anything to reach the screen. It binds
 * three ids to the window's control at one index, and LeftRight_Changed has no binding. The nested
 * encoderData turns relative encoder counts into a position in a value table that stays between
 * the table limits.
 */
using System;
using System.Collections.Generic;
using Galritra.Messages;
using System.Windows.Controls;
using EcoIndependentWindows.Helpers;
using FloatDict = System.Collections.Generic.Dictionary<double, double>;
using R = EcoIndependentWindows.Resources.AbstractResources;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using EcoResources = Etype_MainSurface.Resources;
using Environment = DALRIVIK.Globals.Environments.Environment;
using Etype_MainSurface;
using Galritra.Objects.StateVariablesIds;
using System.Security.RightsManagement;

namespace Galritra.Objects
{
    public class BusPanObj : PanBaseObj
    {
        public Window panleftright_wnd;
        AssignmentSet AssChannelIpPanLeftRight;

        /// <summary>
        /// The readonly fields are the same instances stored in SvMap, so decoding through the map
        /// changes the values that UpdateSinglePanLeftRightControl reads.
        /// </summary>
        private readonly StateVarsDegree LeftRight_ChangedSV;
        private readonly StateVarsDegree LeftRight_StatusSV;
        private readonly StateVarsGain BusFaderPositionSv;
        private readonly StateVarsSwitch BusOnSv;

        private DeviceManager MyDm;
        MultiBusInfoBar PopWnd;

        public int CurrentStripIndex { get; set; }

        public Dictionary<StateVariableIDs.PanBusObjSvIds, CommandHandler> SvFunctionMap = new Dictionary<StateVariableIDs.PanBusObjSvIds, CommandHandler>();
        public Dictionary<StateVariableIDs.PanBusObjSvIds, StateVars> SvMap = new Dictionary<StateVariableIDs.PanBusObjSvIds, StateVars>();
        public Dictionary<StateVariableIDs.PanBusObjSvIds, Object> WindObjMap = new Dictionary<StateVariableIDs.PanBusObjSvIds, Object>();

        public BusPanObj(DeviceManager dm)
            : base(dm)
        {
            MyDm = dm;

            LeftRight_ChangedSV = new StateVarsDegree(0f, false, false);
            LeftRight_StatusSV = new StateVarsDegree(0f, false, false);
            // The fader starts at DspDriver.Min_dBs, while both pan values and the on switch start
            // at zero.
            BusFaderPositionSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            BusOnSv = new StateVarsSwitch((byte)0, false, false);

            SvMap.Add(StateVariableIDs.PanBusObjSvIds.LeftRight_Changed, LeftRight_ChangedSV);
            SvMap.Add(StateVariableIDs.PanBusObjSvIds.LeftRight_Status, LeftRight_StatusSV);
            SvMap.Add(StateVariableIDs.PanBusObjSvIds.BusFaderPosition, BusFaderPositionSv);
            SvMap.Add(StateVariableIDs.PanBusObjSvIds.BusOn, BusOnSv);

            foreach (var kvp in SvMap)
            {
                var sv = kvp.Value;
                // Every variable added above gets this object as Parent.
                sv.Parent = this;
            }
        }

        public AssignmentSet PanLeftRightsAssignementSet
        {
            get { return AssChannelIpPanLeftRight; }
            set { AssChannelIpPanLeftRight = value; }
        }

        public delegate void CommandHandler(StateVariableIDs.PanBusObjSvIds SvID);

        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.POLL_SV_MSG)
                {
                    var svID = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((StateVariableIDs.PanBusObjSvIds)svID, out sv);
                    // An id outside the map leaves sv null when it is passed to DecodeMessage.
                    this.DecodeMessage(message, sv);
                    CommandHandler ch;
                    // Only poll messages run a registered handler, and change messages skip this
                    // step.
                    SvFunctionMap.TryGetValue((StateVariableIDs.PanBusObjSvIds)svID, out ch);
                    if (ch != null)
                    {
                        ch((StateVariableIDs.PanBusObjSvIds)svID);
                    }
                    
                    object windObj;
                    WindObjMap.TryGetValue((StateVariableIDs.PanBusObjSvIds)svID, out windObj);
                    var r = (UserControl)windObj;
                    var objType = this.ObjType;
                    if (r != null)
                    {
                        // BeginInvoke queues the update on the control's dispatcher and returns at
                        // once. The update reads the variable when it runs, so a newer decode that
                        // lands first is what gets shown.
                        r.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), r, objType, (StateVariableIDs.PanBusObjSvIds)svID);
                    }
                }
                else if (message.MessageType == Message.eMsgType.CHNG_SV_MSG)
                {
                    var svID = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((StateVariableIDs.PanBusObjSvIds)svID, out sv);
                    this.DecodeMessage(message, sv);
                    
                    object windObj;
                    WindObjMap.TryGetValue((StateVariableIDs.PanBusObjSvIds)svID, out windObj);
                    var r = (UserControl)windObj;
                    var objType = this.ObjType;
                    if (r != null)
                    {
                        r.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), r, objType, (StateVariableIDs.PanBusObjSvIds)svID);
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                var msgString0 = string.Format("Can't find SV in this PanLeftRight object {0}", Name);
                Logger.Write(msgString0, MelriRa.Properties.ClassSettings.Default.ProcessName);

                var msgString1 = string.Format("{0}", e.ToString());
                Logger.Write(msgString1, MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((StateVariableIDs.PanBusObjSvIds)SvNumber, out sv);

            if (sv == null)
            {
                var msgString0 = string.Format("Can't find SV ");
                Logger.Write(msgString0, MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return sv;
        }

        public void MapSVIdsToWndObjMap(Window wnd, int Index)
        {
            PopWnd = (MultiBusInfoBar)wnd;
            // The map is rebuilt on every call, so binding again to another window replaces the
            // earlier controls.
            WindObjMap.Clear();

            // All three ids point to the same control, and the switch in
            // UpdateSinglePanLeftRightControl chooses which property each id sets.
            WindObjMap.Add(StateVariableIDs.PanBusObjSvIds.LeftRight_Status, ((MultiBusInfoBar)wnd).BusPanArray[Index]);
            WindObjMap.Add(StateVariableIDs.PanBusObjSvIds.BusFaderPosition, ((MultiBusInfoBar)wnd).BusPanArray[Index]);
            WindObjMap.Add(StateVariableIDs.PanBusObjSvIds.BusOn, ((MultiBusInfoBar)wnd).BusPanArray[Index]);
        }

        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }

        private delegate void UpdateSinglePanLeftRightStatus(UserControl r, int objtype, StateVariableIDs.PanBusObjSvIds SvID);

        private void UpdateSinglePanLeftRightControl(UserControl r, int objtype, StateVariableIDs.PanBusObjSvIds SvID)
        {
            // Ids with no case, such as LeftRight_Changed, leave the control unchanged.
            switch (SvID)
            {
                case StateVariableIDs.PanBusObjSvIds.BusOn:
                   ((BusPanControl)r).BusOn_Value = BusOnSv.Data;
                    break;
                case StateVariableIDs.PanBusObjSvIds.LeftRight_Status:
                    ((BusPanControl)r).LeftRightValue = LeftRight_StatusSV.Data;
                    break;
                case StateVariableIDs.PanBusObjSvIds.BusFaderPosition:
                    ((BusPanControl)r).Fader_Value = BusFaderPositionSv.Data;
                    break;
            }
        }

        /// <summary>
        /// Keeps an index into a float table and holds it between MinValue and MaxValue as encoder
        /// movement arrives. getCurrent returns the table value at that index.
        /// </summary>
        public class encoderData
        {
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                m_DataTable = DataTable;
                var maxIn = Max;
                var minIn = Min;
                var initIn = init;
                // With an empty table the loop is skipped, so all three indices become -1.
                var len = DataTable.Length;
                var minFound = false;
                var maxFound = false;
                var initFound = false;
                // MaxValue and CurrentPosition are the index just before the first entry above the
                // limit, and MinValue is the first index at or above Min. For
                // example, with the table {-10,-5,0,5,10}, Max 6 and init 0: the first entry above
                // 6 is at index 4, so MaxValue is 3. The first entry above 0 is at index 3, so
                // CurrentPosition is 2, which is the value 0.
                for (var lupe = 0; lupe < len; lupe++)
                {
                    // Each limit keeps only its first hit in table order, so the results are
                    // ordered positions only if the table ascends.
                    if (!minFound && m_DataTable[lupe] >= minIn)
                    {
                        minFound = true;
                        MinValue = (short)lupe;
                    }
                    if (!maxFound && m_DataTable[lupe] > maxIn)
                    {
                        maxFound = true;
                        // If the first entry already exceeds Max, MaxValue becomes -1. With
                        // {-10,-5,0,5,10} and Min 6, the first entry at or above 6 is at index 4,
                        // so MinValue is 4.
                        MaxValue = (short)(lupe - 1);
                    }
                    // If no entry exceeds init, CurrentPosition becomes the last index after the loop.
                    if (!initFound && m_DataTable[lupe] > initIn)
                    {
                        initFound = true;
                        // Math.Max keeps the position at 0 when the very first entry is already
                        // above init.
                        CurrentPosition = (short)Math.Max(lupe - 1, 0);
                    }
                }
                // When no entry passes a limit, the bound becomes the last index of the table.
                if (!maxFound) MaxValue = (short)(len - 1);
                if (!minFound) MinValue = (short)(len - 1);
                if (!initFound) CurrentPosition = (short)(len - 1);
            }

            public short CurrentPosition { get { return m_CurrentPosition; } set { m_CurrentPosition = value; } }
            public short MaxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }
            public short MinValue { get { return m_MinValue; } set { m_MinValue = value; } }

            public float getCurrent()
            {
                return m_DataTable[CurrentPosition];
            }

            public void moved(byte[] blockdata)
            {
                // The two bytes form a 16-bit two's-complement count, with the low byte first. For
                // example, {3,0} gives 3, and {0xFE,0xFF} gives 0xFF00, which is -256 as a short,
                // plus 254, which is -2.
                short moves = blockdata[1];
                moves <<= 8;
                moves += blockdata[0];

                // A positive count is clamped only at MaxValue. For example, position 2 with
                // MaxValue 3 and 3 moves reaches 5 and is clamped to 3.
                if (moves > 0)
                {
                    CurrentPosition += moves;

                    if ((CurrentPosition > MaxValue))
                    {
                        CurrentPosition = MaxValue;
                    }
                }
                else
                {
                    // A zero or negative count is clamped only at MinValue. For example, position
                    // 1 with MinValue 0 and -4 moves reaches -3 and is clamped to 0.
                    CurrentPosition += moves;

                    if ((CurrentPosition < MinValue))
                    {
                        CurrentPosition = MinValue;
                    }
                }
            }

            private short m_CurrentPosition;
            private float[] m_DataTable;
            private short m_MaxValue;
            private short m_MinValue;
        }

        public enum encoderNumbers : ushort
        {
            LeftRight,
            Width
        }
    }
}
