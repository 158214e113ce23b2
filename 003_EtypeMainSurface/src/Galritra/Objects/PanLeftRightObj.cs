/*
 * Keeps the pan state of one channel strip as a set of state variables keyed by an enum. Incoming
 * demand and change messages are written into these variables, and the affected values are pushed
 * to window controls on the UI thread. Hardware button events pick a new pan state from
 * PanStateTable, using the current status variable as the row, and notify subscribers of the
 * changed variable. The constructor fills SvMap; MapSVIdsToWndObjMap must be called with a
 * LeftRightPanExtendedWnd before any control gets updates, and CreateAssignementSetForPanLeftRight
 * builds the assignments that tie the enum ids to remote parameters. The nested encoderData class
 * turns encoder step counts into a clamped index into a float table.
 */
#region using
using System;
using System.Collections.Generic;
using MelriRa;
using System.Windows.Controls;
using System.Windows;
using Galritra;
using MelriRa.GUIControls;
using Galritra.Messages;
using Galritra.Objects;
using MelriRa.Properties;
using Etype_MainSurface;
#endregion

namespace Galritra.Objects
{
    #region Class objects
    public class PanLeftRightObj : PanBaseObj
	{
        #region enums
        /// <summary>
        /// Values run from 0 (ChannelName) to 6 (Pan_State_Status). They are cast to ushort when
        /// assignments are built and cast back from message.SvParamID when messages arrive, so
        /// their numbers must stay in step with both.
        /// </summary>
        public enum PanLeftRightSvIds : ushort
        {
            ChannelName = 0,
            Width_Changed,
            LeftRight_Changed,
            Pan_State_Changed,
            Width_Status,
            LeftRight_Status,
            Pan_State_Status
        };
        #endregion
        #region variables
        public Window panleftright_wnd;
		private AssignmentSet AssChannelIpPanLeftRight;

        #region State vars
        private StateVarsString ChannelSV = null;
        private StateVarsDegree LeftRight_ChangedSV = null;
        private StateVarsDegree LeftRight_StatusSV = null;
        private StateVarsPercentage Width_ChangedSV = null;
        private StateVarsPercentage Width_StatusSV = null;
        private StateVarsSwitch Pan_State_ChangedSV = null;
        private StateVarsSwitch Pan_State_StatusSV = null;
        #endregion StateVars
        private DeviceManager MyDm;
        public int CurrentStripIndex { get; set; }
        /// <summary>
        /// Signature used with Dispatcher.BeginInvoke, so control updates run on the thread that
        /// owns the control, not on the thread delivering messages.
        /// </summary>
        private delegate void UpdateSinglePanLeftRightStatus(UserControl r, int objtype, PanLeftRightSvIds SvID);
        /// <summary>
        /// Optional per-id callbacks. They run only after a demand message is decoded, and an id
        /// with no entry is skipped.
        /// </summary>
        public Dictionary<PanLeftRightSvIds, CommandHandler> SvFunctionMap = new Dictionary<PanLeftRightSvIds, CommandHandler>();
        public Dictionary<PanLeftRightSvIds, StateVars> SvMap = new Dictionary<PanLeftRightSvIds, StateVars>();
        /// <summary>
        /// Every value must be a UserControl, because EntryPointMessage casts it to one before
        /// queuing an update.
        /// </summary>
        public Dictionary<PanLeftRightSvIds, object> WindObjMap = new Dictionary<PanLeftRightSvIds, object>();
        #endregion

        #region PANNER SPECIFIC VARS
        public enum encoderNumbers : ushort
        {
            LeftRight = 0,
            Width
        };
        /// <summary>
        /// Indexed by an encoderNumbers value cast to int.
        /// </summary>
        private encoderData[] encoderPositions = new encoderData[3];
        #endregion
        public delegate void CommandHandler(PanLeftRightSvIds SvID);
		public PanLeftRightObj(DeviceManager dm) : base(dm)
		{
            MyDm = dm;
            #region encoders
            // The limits -45 and 92 and the start value 0 are values, not indexes; encoderData
            // searches the table to turn them into index limits.
            encoderPositions[(int)(encoderNumbers.LeftRight)] = new encoderData(PanLeftRight_LeftRight, -45f, 92f, 0f);
            encoderPositions[(int)(encoderNumbers.Width)] = new encoderData(PanLeftRight_Width, 0f, 100f, 0f);
            #endregion
            #region State vars
            ChannelSV = new StateVarsString("Test Name", false, false);
            Width_ChangedSV = new StateVarsPercentage(0.0f, false, false);
            LeftRight_ChangedSV = new StateVarsDegree(0.0f, false, false);
            Pan_State_ChangedSV = new StateVarsSwitch(0, false, false);
            Width_StatusSV = new StateVarsPercentage(0.0f, false, false);
            LeftRight_StatusSV = new StateVarsDegree(0.0f, false, false);
            Pan_State_StatusSV = new StateVarsSwitch(0, false, false);
            SvMap.Add(PanLeftRightSvIds.ChannelName, ChannelSV);
            SvMap.Add(PanLeftRightSvIds.Width_Changed, Width_ChangedSV);
            SvMap.Add(PanLeftRightSvIds.LeftRight_Changed, LeftRight_ChangedSV);
            SvMap.Add(PanLeftRightSvIds.Pan_State_Changed, Pan_State_ChangedSV);
            SvMap.Add(PanLeftRightSvIds.Width_Status, Width_StatusSV);
            SvMap.Add(PanLeftRightSvIds.LeftRight_Status, LeftRight_StatusSV);
            SvMap.Add(PanLeftRightSvIds.Pan_State_Status, Pan_State_StatusSV);
            #endregion
            // Sets this object as Parent on every state variable registered above, so any variable
            // added to SvMap must be added before this loop.
            foreach (KeyValuePair<PanLeftRightSvIds, StateVars> pair in SvMap)
            {
                pair.Value.Parent = this;
            }
        }
        public AssignmentSet PanLeftRightsAssignementSet
        {
            get { return AssChannelIpPanLeftRight; }
            set { AssChannelIpPanLeftRight = value; }
        }
        #region MapSvFunction
        /// <summary>
        /// Clearing first means attaching a new window replaces the old mappings. The cast throws
        /// if wnd is not a LeftRightPanExtendedWnd. Only ChannelName and Pan_State_Status get a
        /// control; other ids still update their state variable but no control.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            panleftright_wnd = wnd;
            WindObjMap.Clear();
            WindObjMap.Add(PanLeftRightSvIds.ChannelName, ((LeftRightPanExtendedWnd)wnd).ChannelNameText);
            WindObjMap.Add(PanLeftRightSvIds.Pan_State_Status, ((LeftRightPanExtendedWnd)wnd).PanLeftRightLarge);
        }
        #endregion

        #region MessageProcessing
        #region CreateAssignmentSet method
        /// <summary>
        /// Replaces any earlier set held in the field. Each assignment links the object name and
        /// channel to a parameter number and to the ids for the changed and status variables; the
        /// channel name uses its own id for all three.
        /// </summary>
        public AssignmentSet CreateAssignementSetForPanLeftRight(String objname)
        {
            AssChannelIpPanLeftRight = new AssignmentSet("PanLeftRight", MyDm);
            AssChannelIpPanLeftRight.AddAssignment(objname, "Input_CH001", (ushort)(PanLeftRightSvIds.ChannelName), (ushort)(PanLeftRightSvIds.ChannelName), (ushort)(PanLeftRightSvIds.ChannelName), Message.eConnectionControlCodes.Release, Message.eEventMode.Demand);
            AssChannelIpPanLeftRight.AddAssignment(objname, "Input_CH001", (ushort)608, (ushort)(PanLeftRightSvIds.Width_Changed), (ushort)(PanLeftRightSvIds.Width_Status), Message.eConnectionControlCodes.Release, Message.eEventMode.Demand);
            AssChannelIpPanLeftRight.AddAssignment(objname, "Input_CH001", (ushort)607, (ushort)(PanLeftRightSvIds.LeftRight_Changed), (ushort)(PanLeftRightSvIds.LeftRight_Status), Message.eConnectionControlCodes.Release, Message.eEventMode.Demand);
            AssChannelIpPanLeftRight.AddAssignment(objname, "Input_CH001", (ushort)611, (ushort)(PanLeftRightSvIds.Pan_State_Changed), (ushort)(PanLeftRightSvIds.Pan_State_Status), Message.eConnectionControlCodes.Release, Message.eEventMode.Demand);
            return AssChannelIpPanLeftRight;
        }
        #endregion

        /// <summary>
        /// Demand messages are decoded, passed to an optional callback and then shown. Change
        /// messages are decoded and shown without the callback, and other types go to the base
        /// class. Any exception is logged and swallowed, and the result is 0 in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.RxDemand)
                {
                    ushort SvId = message.SvParamID;
                    StateVars svl;
                    // For an id not in SvMap, svl stays null and that null is passed on to
                    // DecodeMessage.
                    SvMap.TryGetValue((PanLeftRightSvIds)SvId, out svl);
                    DecodeMessage(message, svl);
                    CommandHandler TheFunction;
                    SvFunctionMap.TryGetValue((PanLeftRightSvIds)SvId, out TheFunction);
                    if (TheFunction != null)
                        TheFunction((PanLeftRightSvIds)SvId);
                    object thiswindow;
                    WindObjMap.TryGetValue((PanLeftRightSvIds)SvId, out thiswindow);

                    // uc is null when no control is mapped for the id, and no update is queued. A
                    // mapped value that is not a UserControl throws here and lands in the catch
                    // below.
                    UserControl uc = (UserControl)thiswindow;
                    // ObjType is read on the calling thread and handed to the queued update as an
                    // argument.
                    int objtype = ObjType;
                    if (uc != null)
                        uc.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), new object[] { uc, objtype, (PanLeftRightSvIds)SvId });
                }
                else
                    if (message.MessageType == Message.eMsgType.RxChange)
                {
                    ushort SvId = message.SvParamID;
                    StateVars svl;
                    SvMap.TryGetValue((PanLeftRightSvIds)SvId, out svl);
                    // Unlike the demand branch, SvFunctionMap is not consulted here.
                    DecodeMessage(message, svl);
                    {
                        object thiswindow;
                        WindObjMap.TryGetValue((PanLeftRightSvIds)SvId, out thiswindow);
                        UserControl uc = (UserControl)thiswindow;
                        int objtype = ObjType;
                        if (uc != null)
                            uc.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), new object[] { uc, objtype, (PanLeftRightSvIds)SvId });
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // The text names a missing SV, but any exception from the decode, callback or cast
                // steps is reported this way.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Can't find SV in this PanLeftRight object {0}", Name), ClassSettings.Default.ProcessName);
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(ex.ToString()), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Returns null for a number that has no state variable in SvMap.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((PanLeftRightSvIds)SvNumber, out sv);
            return sv;
        }

        #region MessageProcessing

        /// <summary>
        /// Runs on the control's dispatcher. Each case casts r to the control type that
        /// MapSVIdsToWndObjMap stores for that id, so the two methods must agree. Ids without a
        /// case do nothing.
        /// </summary>
        private void UpdateSinglePanLeftRightControl(UserControl r, int objtype, PanLeftRightSvIds SvID)
        {
            PanLeftRightSvIds PanLeftRightSv = SvID;
            switch (PanLeftRightSv)
            {
                case PanLeftRightSvIds.ChannelName:
                    {
                        // Reads the state variable when the update runs, so a later message may
                        // already have changed the value that gets shown.
                        String StripName = ChannelSV.Data.ToString();
                        TextControl MyTextControl = (TextControl)(r);
                        MyTextControl.Content = StripName;
                        break;
                    }
                case PanLeftRightSvIds.Pan_State_Status:
                    {
                        LeftRightControlLarge MyLeftRightControl = (LeftRightControlLarge)(r);
                        MyLeftRightControl.Pan_State_Value = Pan_State_StatusSV.Data;
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Each button picks a column of PanStateTable, and the current status value picks the row.
        /// The result goes into the changed variable, not the status variable, and subscribers are
        /// then notified. Event ids not listed are ignored, and DataBlock is not read here.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            switch (HardwareEvent)
            {
                #region encoders
                case HardwareEventIds.panleftright_left:
                    // The left button uses column 10. For example, if the status holds 3, the new
                    // state is PanStateTable[3, 10] cast to byte.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 10];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();

                    break;
                case HardwareEventIds.panleftright_right:
                    // The right button uses column 8.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 8];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.PAN_LEFTRIGHT_FRONT:
                    // The front button uses column 11.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 11];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.PAN_LEFTRIGHT_REVERSE:
                    // The reverse button uses column 4.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 4];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.PAN_LEFTRIGHT_CENTER:
                    // The center button uses column 1.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 1];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                case HardwareEventIds.PAN_LEFTRIGHT_WIDTH:
                    // The width button uses column 2.
                    Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 2];
                    Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                    Pan_State_ChangedSV.NotifySubscriber();
                    break;
                    #endregion
            }
        }

        #region encoderData
        /// <summary>
        /// class to handle all encoder data
        /// </summary>
        public class encoderData
        {
            private short m_CurrentPosition;

            private float[] m_DataTable;

            private short m_MaxValue;

            private short m_MinValue;
            /// <summary>
            /// Keeps a reference to DataTable rather than a copy. The start position uses the same
            /// search as Max: with entries -10, 0, 10 and init 0, the first entry above 0 is at
            /// index 2, so CurrentPosition is 1, the 0 entry.
            /// </summary>
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                //set variables
                this.m_DataTable = DataTable;


                float minVal = Min;
                float maxVal = Max;
                float theInitVal = init;
                // work out what the max and min values are
                int elems = DataTable.Length;
                bool maxgot = false, mingot = false, initgot = false;
                // Each limit takes the index just before the first entry that passes it, which is
                // the last entry still inside. For example, with entries 80, 90, 95, a Max of 92
                // is first passed at index 2, so MaxValue is 1. If index 0 already passes Max,
                // the result is -1. If index 0 is below Min, MinValue is the first entry not below Min.
                for (int i = 0; i < elems; i++)
                {
                    //min even if in reverse!
                    if (DataTable[i] < minVal && mingot == false)
                    {
                        mingot = true;
                        MinValue = (short)(i - 1); //0 based table
                        if (i == 0)
                        {
                            int j = 0;
                            while (j < elems - 1 && DataTable[j] < minVal) j++;
                            MinValue = (short)j;
                        }
                    }
                    if (DataTable[i] > maxVal && maxgot == false)
                    {
                        maxgot = true;
                        MaxValue = (short)(i - 1); //0 based table
                    }
                    if (DataTable[i] > theInitVal && initgot == false)
                    {
                        initgot = true;
                        CurrentPosition = (short)(i - 1); //0 based table
                    }
                }
                // If no entry passes a limit, the end of the table on that side is used.
                // CurrentPosition stays 0 if no entry passes init.
                if (maxgot == false) MaxValue = (short)(elems - 1);
                if (mingot == false) MinValue = 0;
            }
            public short CurrentPosition
            {
                get { return m_CurrentPosition; }
                set { m_CurrentPosition = value; }
            }

            public short MaxValue
            {
                get { return m_MaxValue; }
                set { m_MaxValue = value; }
            }

            public short MinValue
            {
                get { return m_MinValue; }
                set { m_MinValue = value; }
            }
            /// <summary>
            /// Returns the table value at CurrentPosition; the index is not checked here.
            /// </summary>
            public float getCurrent()
            {
                return m_DataTable[this.CurrentPosition];
            }
            /// <summary>
            /// blockdata[0] is the low byte and blockdata[1] the high byte of a signed 16-bit step
            /// count. For example, bytes 0xFE, 0xFF give -2. A zero count takes the else branch,
            /// which still clamps to MinValue.
            /// </summary>
            public void moved(Byte[] blockdata)
            {
                // more goes forward 
                Int16 incdec = (Int16)((blockdata[1] << 8) + blockdata[0]);
                if (incdec > 0)
                {
                    // The addition is cast back to short. For example, position 5 plus 3 steps
                    // with MaxValue 6 gives 8, which is then clamped to 6.
                    this.CurrentPosition += incdec;
                    if (CurrentPosition > MaxValue)
                        this.CurrentPosition = this.MaxValue;
                }
                else
                {
                    // Negative steps move toward the start of the table, and the result is held at
                    // MinValue or above.
                    this.CurrentPosition += incdec;
                    if (this.CurrentPosition < this.MinValue)
                        this.CurrentPosition = this.MinValue;
                }
            }
        }
        #endregion
    }
    #endregion
}
