/*
 * Runs a channel's pan left/right, width and pan-state controls on a surface. It keeps seven state
 * variables keyed by PanLeftRightSvIds and routes incoming data messages into them. Values with a
 * bound window control are then pushed onto that control on its UI thread. Button events go
 * through HardwareEvent, which picks the next pan state from the current status state and the
 * pressed button, then publishes it through the Changed variable. encoderData turns encoder step
 * counts into a clamped index into a float table. WindObjMap stays empty, so no control is
 * updated, until MapSVIdsToWndObjMap has bound a window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Etype_MainSurface;
using MelriRa;
using MelriRa.GUIControls;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class PanLeftRightObj : PanBaseObj
    {
        /// <summary>
        /// Each value is the slot of that encoder in encoderPositions.
        /// </summary>
        public enum encoderNumbers : ushort { LeftRight = 0, Width };

        /// <summary>
        /// Each value is both the key in SvMap, SvFunctionMap and WindObjMap and the SV number
        /// carried in messages and assignments. HardwareEvent writes requested pan states into
        /// Pan_State_Changed and reads the current one from Pan_State_Status.
        /// </summary>
        public enum PanLeftRightSvIds : ushort
        {
            ChannelName = 0,
            Width_Changed = 1,
            LeftRight_Changed = 2,
            Pan_State_Changed = 3,
            Width_Status = 4,
            LeftRight_Status = 5,
            Pan_State_Status = 6,
        }

        /// <summary>
        /// Holds an encoder position as an index into a float table, kept between the index limits
        /// the constructor works out; getCurrent maps the index back to its table value.
        /// </summary>
        public class encoderData
        {
            private short m_CurrentPosition;

            private float[] m_DataTable;

            private short m_MaxValue;

            private short m_MinValue;

            /// <summary>
            /// Turns float limits into index limits within DataTable. The maximum becomes the index
            /// just before the first entry above it, and the minimum the first entry at or above it.
            /// A limit that no entry passes falls back to an end of the table.
            /// </summary>
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                m_DataTable = DataTable;
                var max = Max;
                var min = Min;
                var initial = init;

                var len = DataTable.Length;

                bool minfound = false, maxfound = false, initfound = false;

                // Worked example with a rising table {-50, -45, 0, 45, 92, 100} and Min -45, Max
                // 92, init 0: MinValue is 1 (-45 is the first entry at or above -45), MaxValue is
                // 4 (100 at index 5 is the first above 92) and CurrentPosition is 2 (45 at index 3
                // is the first above 0).
                for (int i = 0; i < len; i++)
                {
                    if ((!minfound) && (m_DataTable[i] >= min))
                    {
                        minfound = true;
                        // The table is scanned in index order, so this takes the first entry at or
                        // above the minimum. With a rising table that is the lowest allowed index.
                        MinValue = (short) i;
                    }

                    if ((!maxfound) && (m_DataTable[i] > max))
                    {
                        maxfound = true;
                        MaxValue = (short) (i - 1);
                    } 

                    // The start position is the last index before the first entry above init. If
                    // no entry is above init, CurrentPosition keeps its default of zero.
                    if ((!initfound) && (m_DataTable[i] > initial))
                    {
                        initfound = true;
                        CurrentPosition = (short) (i - 1);
                    }
                    
                }

                // With no entry above Max, the last index of the table becomes the index limit.
                // With no entry at or above Min, the first index is used.
                if (!maxfound)
                    MaxValue = (short)(len - 1);
                if (!minfound)
                    MinValue = 0;
            }

            public short CurrentPosition
            {
                get
                {
                    return m_CurrentPosition;
                }

                set
                {
                    m_CurrentPosition = value;
                }
            }

            public short MaxValue
            {
                get
                {
                    return m_MaxValue;
                }

                set
                {
                    m_MaxValue = value;
                }
            }

            public short MinValue
            {
                get
                {
                    return m_MinValue;
                }

                set
                {
                    m_MinValue = value;
                }
            }

            /// <summary>
            /// Returns the table value at the current index.
            /// </summary>
            public float getCurrent()
            {
                return m_DataTable[CurrentPosition];
            }

            /// <summary>
            /// Reads a 16-bit step count from the first two bytes, low byte first, adds it to the
            /// position and clamps the result. A move up is clamped only at MaxValue, and a move
            /// down or a zero step only at MinValue.
            /// </summary>
            public void moved(byte[] blockdata)
            {
                // Building the count in a short makes the two bytes a two's complement value:
                // {0x03, 0x00} gives 3, while {0xFE, 0xFF} gives 0xFF00 (-256) plus 254, which is
                // -2.
                var steps = (short) blockdata[1];
                steps <<= 8;
                steps += blockdata[0];

                // A zero step takes the else branch. It leaves the position as it is unless it
                // already lies below MinValue.
                if (steps > 0)
                {
                    CurrentPosition = (short) (CurrentPosition + steps);

                    if (CurrentPosition > MaxValue)
                    { 
                        CurrentPosition = MaxValue;
                    }
                }
                else
                {
                    CurrentPosition = (short) (CurrentPosition + steps);
                    if (CurrentPosition < MinValue)
                    {
                        CurrentPosition = MinValue;
                    }
                }
            }
        }

        public System.Windows.Window panleftright_wnd;
        private AssignmentSet AssChannelIpPanLeftRight;
        private StateVarsString ChannelSV;
        private StateVarsDegree LeftRight_ChangedSV;
        private StateVarsDegree LeftRight_StatusSV;
        private StateVarsPercentage Width_ChangedSV;
        private StateVarsPercentage Width_StatusSV;
        private StateVarsSwitch Pan_State_ChangedSV;
        private StateVarsSwitch Pan_State_StatusSV;
        private DeviceManager MyDm;
        public int CurrentStripIndex { get; set; }
        /// <summary>
        /// Optional handler per SV id. EntryPointMessage calls it only for DataMsg messages, after
        /// the state variable has been decoded.
        /// </summary>
        public Dictionary<PanLeftRightSvIds, CommandHandler> SvFunctionMap = new Dictionary<PanLeftRightSvIds, CommandHandler>();
        public Dictionary<PanLeftRightSvIds, StateVars> SvMap = new Dictionary<PanLeftRightSvIds, StateVars>();
        /// <summary>
        /// Window control per SV id, filled by MapSVIdsToWndObjMap. Ids with no entry get no UI
        /// update.
        /// </summary>
        public Dictionary<PanLeftRightSvIds, object> WindObjMap = new Dictionary<PanLeftRightSvIds, object>();
        /// <summary>
        /// Signature used to queue UpdateSinglePanLeftRightControl on a control's Dispatcher.
        /// </summary>
        private delegate void UpdateSinglePanLeftRightStatus(UserControl r, int objtype,
                                                  PanLeftRightSvIds SvID);

        /// <summary>
        /// Indexed by encoderNumbers. The constructor fills the LeftRight and Width slots.
        /// </summary>
        private encoderData[] encoderPositions = new encoderData[3];

        public delegate void CommandHandler(PanLeftRightSvIds SvID);

        public PanLeftRightObj(DeviceManager dm) : base(dm)
        {
            MyDm = dm;
            // Each encoder gets its own table and float limits. The constructor of encoderData
            // turns them into index limits and a start index.
            encoderPositions[(int) encoderNumbers.LeftRight] = new encoderData(PanLeftRight_LeftRight, -45f, 92f, 0f);
            encoderPositions[(int) encoderNumbers.Width] = new encoderData(PanLeftRight_Width, 0f, 100f, 0f);

            ChannelSV = new StateVarsString("Test Name", false, false);
            Width_ChangedSV = new StateVarsPercentage(0, false, false);
            LeftRight_ChangedSV = new StateVarsDegree(0, false, false);
            Pan_State_ChangedSV = new StateVarsSwitch(0, false, false);

            Width_StatusSV = new StateVarsPercentage(0, false, false);
            LeftRight_StatusSV = new StateVarsDegree(0, false, false);
            Pan_State_StatusSV = new StateVarsSwitch(0, false, false);

            // Every id in PanLeftRightSvIds gets an entry, so lookups by any of the seven ids
            // succeed.
            SvMap.Add(PanLeftRightSvIds.ChannelName, ChannelSV);
            SvMap.Add(PanLeftRightSvIds.Width_Changed, Width_ChangedSV);
            SvMap.Add(PanLeftRightSvIds.LeftRight_Changed, LeftRight_ChangedSV);
            SvMap.Add(PanLeftRightSvIds.Pan_State_Changed, Pan_State_ChangedSV);

            SvMap.Add(PanLeftRightSvIds.Width_Status, Width_StatusSV);
            SvMap.Add(PanLeftRightSvIds.LeftRight_Status, LeftRight_StatusSV);
            SvMap.Add(PanLeftRightSvIds.Pan_State_Status, Pan_State_StatusSV);

            // Each state variable gets this object as its Parent.
            foreach (var k in SvMap)
            {
                var sv = k.Value;
                sv.Parent = this;
            }
        }

        public AssignmentSet PanLeftRightsAssignementSet
        {
            get { return AssChannelIpPanLeftRight; }

            set { AssChannelIpPanLeftRight = value; }
        }

        /// <summary>
        /// Builds a new set that replaces any earlier one. It links four remote ids on
        /// "Input_CH001" to a change id and a status id each. The channel name uses the same id for
        /// both, while width, left/right and pan state pair their Changed and Status ids.
        /// </summary>
        public AssignmentSet CreateAssignementSetForPanLeftRight(string objname)
        {
            AssChannelIpPanLeftRight = new AssignmentSet("PanLeftRight", this.MyDm);
            AssChannelIpPanLeftRight.AddAssignment(objname,
                                                   "Input_CH001",
                                                   (UInt16) PanBaseObj.PanLeftRightIds.ChannelName,
                                                   (UInt16) PanLeftRightSvIds.ChannelName,
                                                   (UInt16) PanLeftRightSvIds.ChannelName,
                                                   Message.eConnectionControlCodes.Bidirectional,
                                                   Message.eEventMode.ON_CHANGE);
            AssChannelIpPanLeftRight.AddAssignment(objname,
                                                   "Input_CH001",
                                                   (UInt16) PanBaseObj.PanLeftRightIds.Width,
                                                   (UInt16) PanLeftRightSvIds.Width_Changed,
                                                   (UInt16) PanLeftRightSvIds.Width_Status,
                                                   Message.eConnectionControlCodes.Bidirectional,
                                                   Message.eEventMode.ON_CHANGE);
            AssChannelIpPanLeftRight.AddAssignment(objname,
                                                   "Input_CH001",
                                                   (UInt16) PanBaseObj.PanLeftRightIds.LeftRight,
                                                   (UInt16) PanLeftRightSvIds.LeftRight_Changed,
                                                   (UInt16) PanLeftRightSvIds.LeftRight_Status,
                                                   Message.eConnectionControlCodes.Bidirectional,
                                                   Message.eEventMode.ON_CHANGE);
            AssChannelIpPanLeftRight.AddAssignment(objname,
                                                   "Input_CH001",
                                                   (UInt16) PanBaseObj.PanLeftRightIds.PanState,
                                                   (UInt16) PanLeftRightSvIds.Pan_State_Changed,
                                                   (UInt16) PanLeftRightSvIds.Pan_State_Status,
                                                   Message.eConnectionControlCodes.Bidirectional,
                                                   Message.eEventMode.ON_CHANGE);
            return AssChannelIpPanLeftRight;
        }

        /// <summary>
        /// Handles one incoming message and always returns 0. DataMsg and DataFloatMsg messages
        /// carry an SV id; the message is decoded into that state variable, and the bound control,
        /// if any, is queued for an update. Any other message type goes to the base class.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    var MsgSvID = message.SvParamID;
                    StateVars tmpSV;
                    // TryGetValue leaves tmpSV null when the id is not in SvMap, and that null is
                    // passed on to DecodeMessage.
                    SvMap.TryGetValue((PanLeftRightSvIds) MsgSvID, out tmpSV);
                    DecodeMessage(message, tmpSV);
                    CommandHandler thefunctiontocall;
                    SvFunctionMap.TryGetValue((PanLeftRightSvIds) MsgSvID, out thefunctiontocall);
                    if (thefunctiontocall != null)
                    {
                        thefunctiontocall((PanLeftRightSvIds) MsgSvID);
                    }
                    object UserControlToUpdate;
                    WindObjMap.TryGetValue((PanLeftRightSvIds) MsgSvID, out UserControlToUpdate);
                    var thecontroltoupdate = (UserControl) UserControlToUpdate;
                    var myobjtype = ObjType;
                    if (thecontroltoupdate != null)
                    {
                        // BeginInvoke queues the update on the control's UI thread and returns at
                        // once. The update therefore reads the state variable when it runs, not
                        // when this message arrived.
                        thecontroltoupdate.Dispatcher.BeginInvoke(
                            new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl),
                            new object[] {thecontroltoupdate, myobjtype, (PanLeftRightSvIds) MsgSvID});
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    var MsgSvID = message.SvParamID;
                    StateVars tmpSV;
                    SvMap.TryGetValue((PanLeftRightSvIds)MsgSvID, out tmpSV);
                    DecodeMessage(message, tmpSV);

                    object UserControlToUpdate;
                    WindObjMap.TryGetValue((PanLeftRightSvIds)MsgSvID, out UserControlToUpdate);
                    var thecontroltoupdate = (UserControl)UserControlToUpdate;
                    var myobjtype = ObjType;
                    if (thecontroltoupdate != null)
                    {
                        thecontroltoupdate.Dispatcher.BeginInvoke(
                            new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl),
                            new object[] { thecontroltoupdate, myobjtype, (PanLeftRightSvIds)MsgSvID });
                    }
                }

                else //control message from some other object
                {
                    base.EntryPointMessage(message); //have to call base class for control messages (active/local etc)
                }
            }

            catch (Exception ex)
            {
                // The log names this object and then records the full exception text.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                    string.Format(@"Can't find SV in this PanLeftRight object {0}",
                                  Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                    string.Format("{0}", ex),
                    MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Returns null, after logging, when the number has no entry in SvMap.
        /// </summary>
        public override StateVars getSV(UInt16 SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((PanLeftRightSvIds) SvNumber, out sv);
            if (sv == null)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                    string.Format(@"Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return sv;
        }

        /// <summary>
        /// Each pan button takes the row of the current Pan_State_StatusSV value and the column of
        /// its button id in PanStateTable, stores the result in Pan_State_ChangedSV and notifies
        /// subscribers. The status variable itself is not changed here, and event ids without a
        /// case are ignored.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            switch (HardwareEvent)
            {
                case HardwareEventIds.panleftright_left:
                    // For example, with status state 1 and the left button, the new value is
                    // PanStateTable[1, buttonLeft], cast to a byte.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[(int)Pan_State_StatusSV.Data, (int)Buttons.EventButtonId.buttonLeft];
                    System.Console.WriteLine("Current {0} new {1}", (Pan_States)(Pan_State_StatusSV.Data), (Pan_States)(Pan_State_ChangedSV.Data));
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;

                case HardwareEventIds.panleftright_right:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[(int)Pan_State_StatusSV.Data, (int)Buttons.EventButtonId.buttonRight];
                    System.Console.WriteLine("Current {0} new {1}", (Pan_States)(Pan_State_StatusSV.Data), (Pan_States)(Pan_State_ChangedSV.Data));
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;

                case HardwareEventIds.panleftright_cen:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[(int)Pan_State_StatusSV.Data, (int)Buttons.EventButtonId.buttonCen];
                    System.Console.WriteLine("Current {0} new {1}", (Pan_States)(Pan_State_StatusSV.Data), (Pan_States)(Pan_State_ChangedSV.Data));
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;

                case HardwareEventIds.panleftright_full:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[(int)Pan_State_StatusSV.Data, (int)Buttons.EventButtonId.buttonFull];
                    System.Console.WriteLine("Current {0} new {1}", (Pan_States)(Pan_State_StatusSV.Data), (Pan_States)(Pan_State_ChangedSV.Data));
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;

                case HardwareEventIds.panleftright_bin:
                    // The bin and replay events use the columns of the Assign1 and Assign2
                    // buttons.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[(int)Pan_State_StatusSV.Data, (int)Buttons.EventButtonId.buttonAssign1];
                    System.Console.WriteLine("Current {0} new {1}", (Pan_States)(Pan_State_StatusSV.Data), (Pan_States)(Pan_State_ChangedSV.Data));
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;

                case HardwareEventIds.panleftright_replay:
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[(int)Pan_State_StatusSV.Data, (int)Buttons.EventButtonId.buttonAssign2];
                    System.Console.WriteLine("Current {0} new {1}", (Pan_States)(Pan_State_StatusSV.Data), (Pan_States)(Pan_State_ChangedSV.Data));
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
            }
        }

        /// <summary>
        /// Clearing first lets a later call rebind to a new window without duplicate-key errors
        /// from Add. The window must be a LeftRightPanExtendedWnd, otherwise the cast throws an
        /// InvalidCastException. Only the channel name text and the large pan control are bound.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            panleftright_wnd = wnd;
            WindObjMap.Clear();
            WindObjMap.Add(PanLeftRightSvIds.ChannelName, ((Etype_MainSurface.LeftRightPanExtendedWnd)wnd).ChannelNameText);
            WindObjMap.Add(PanLeftRightSvIds.Pan_State_Status, ((Etype_MainSurface.LeftRightPanExtendedWnd)wnd).PanLeftRightLarge);

        }

        /// <summary>
        /// Runs on the control's dispatcher thread. The control is cast to the type that
        /// MapSVIdsToWndObjMap bound for that id, and any other id falls through with no change.
        /// </summary>
        private void UpdateSinglePanLeftRightControl(UserControl r, int objtype,
                                                      PanLeftRightSvIds SvID)
        {
            switch (SvID)
            {
                case PanLeftRightSvIds.ChannelName:
                    // The text is read from ChannelSV when this runs, so a later message that
                    // arrived first decides what is shown.
                    var strobj = ChannelSV.Data.ToString();
                    ((TextControl) r).Content = strobj;
                    break;

                case PanLeftRightSvIds.Pan_State_Status:
                    ((LeftRightControlLarge)r).Pan_State_Value = (int)Pan_State_StatusSV.Data;
                    break;
            }
        }
    }
}
