/*
 * Links one output pan channel's state variables to incoming messages, a window's controls and the
 * surface's hardware events. The constructor builds the state variables, registers them in SvMap
 * with this object as parent, sets up two lookup-table encoders and maps sixteen hardware event
 * ids to indices. A data message is decoded into the state variable named by its parameter id, an
 * optional handler runs, and if MapSVIdsToWndObjMap has tied that id to a control, the control is
 * updated on its dispatcher thread. Hardware presses write a requested value into a "Changed"
 * state variable and notify its subscribers, while the "Status" variables are read to show state
 * and to choose the next request. CreateAssignementSetForOutputPan builds the assignment set
 * pairing these ids with the first system output channel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MelriRa;
using Etype_MainSurface;
using MelriRa.Properties;
using LorroFen;
using Galritra;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.GUIControls;

namespace Galritra.Objects
{
    public class OutputPanObj : PanBaseObj
    {
        /// <summary>
        /// CurrentStripIndex, CustomLoc and IsCustom are passed to PanEncoders when a delay switch
        /// status arrives, so they must describe this object's strip before such a message is
        /// handled.
        /// </summary>
        public int CurrentStripIndex { get; set; }
        public bool IsCustom { get; set; }
        public int CustomLoc { get; set; }
        /// <summary>
        /// Set by MapSVIdsToWndObjMap; the window's OutputPanLarge control is the target of the
        /// status updates.
        /// </summary>
        public Window outputpan_wnd;
        #region SvIds
        #region SvIds
        /// <summary>
        /// Ids 1 to 6 name requested values and 7 to 12 the matching status, each status being its
        /// request plus six (Width 1/7, Pan_State 6/12); ChannelName 0 has no pair. Incoming
        /// SvParamID values are cast to this enum with no range check.
        /// </summary>
        public enum OutputPanSvIds : ushort {
            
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
			Pan_State_Status = 12,

        }

		#endregion

		/// <summary>
		/// Holds only the most recent set; each call to CreateAssignementSetForOutputPan replaces
		/// it.
		/// </summary>
		private AssignmentSet AssChannelOpOutputPan;

        public AssignmentSet OutputPanAssignementSet
        {
            get { return AssChannelOpOutputPan; }
            set { AssChannelOpOutputPan = value; }
        }

        /// <summary>
        /// Each call builds a new set from objname and stores it in AssChannelOpOutputPan as well
        /// as returning it. In each call, the two numbers before the control code match an
        /// OutputPanSvIds request and status pair: 6 and 12 are Pan_State, 3 and 9 the delay time,
        /// 4 and 10 the delay switch, and 5 and 11 the delay units. Width and LeftRight ids get no
        /// assignment here.
        /// </summary>
        public AssignmentSet CreateAssignementSetForOutputPan(string objname)
        {
            AssChannelOpOutputPan = new AssignmentSet("OutputPan", (SurfaceDevice)MyDm);

            // Both id numbers here are 0, which is ChannelName, the only id without a
            // request/status pair.
            AssChannelOpOutputPan.AddAssignment(objname, BaseObject.getSystemOutputChannelNames(0), 1, 0, 0, Galritra.Messages.Message.eConnectionControlCodes.RackConfigurationCommit, Message.eEventMode.Normal);
            AssChannelOpOutputPan.AddAssignment(objname, BaseObject.getSystemOutputChannelNames(0), 449, 6, 12, Galritra.Messages.Message.eConnectionControlCodes.RackConfigurationCommit, Message.eEventMode.Normal);
            AssChannelOpOutputPan.AddAssignment(objname, BaseObject.getSystemOutputChannelNames(0), 594, 3, 9, Galritra.Messages.Message.eConnectionControlCodes.RackConfigurationCommit, Message.eEventMode.Normal);
            AssChannelOpOutputPan.AddAssignment(objname, BaseObject.getSystemOutputChannelNames(0), 593, 4, 10, Galritra.Messages.Message.eConnectionControlCodes.RackConfigurationCommit, Message.eEventMode.Normal);
            AssChannelOpOutputPan.AddAssignment(objname, BaseObject.getSystemOutputChannelNames(0), 595, 5, 11, Galritra.Messages.Message.eConnectionControlCodes.RackConfigurationCommit, Message.eEventMode.Normal);
            return AssChannelOpOutputPan;
        }
		/// <summary>
		/// Handlers run after the message has been decoded, and only for DataMsg messages, not
		/// DataFloatMsg.
		/// </summary>
		public Dictionary<OutputPanSvIds, CommandHandler> SvFunctionMap = new Dictionary<OutputPanSvIds, CommandHandler>();
        /// <summary>
        /// Holds the state variables that incoming messages and getSV can reach; an id with no
        /// entry gives a null lookup.
        /// </summary>
        public Dictionary<OutputPanSvIds, StateVars> SvMap = new Dictionary<OutputPanSvIds, StateVars>();
        /// <summary>
        /// Filled only by MapSVIdsToWndObjMap; ids without an entry get no UI update.
        /// </summary>
        public Dictionary<OutputPanSvIds, Object> WindObjMap = new Dictionary<OutputPanSvIds, Object>();
        
        /// <summary>
        /// Handlers receive the id alone and fetch the value from SvMap or the fields themselves.
        /// </summary>
        public delegate void CommandHandler(OutputPanSvIds SvID);
        

        #endregion

        #region StateVars

        /// <summary>
        /// Fields ending in Changed hold values to send on a hardware request; the Status fields
        /// hold decoded incoming values. A Changed field and its Status field are separate objects.
        /// </summary>
        private StateVarsString ChannelSV;
        private StateVarsPercentage Width_ChangedSV;
        private StateVarsDegree LeftRight_ChangedSV;
        private StateVarsTime OutputPan_DelaySV_Status_Changed;
        private StateVarsSwitch OutputPan_DelaySwSV_Status_Changed;
        private StateVarsSwitch OutputPan_DelayUnitsSV_Changed;
        private StateVarsSwitch Pan_State_ChangedSV;
        private StateVarsPercentage Width_StatusSV;
        private StateVarsDegree LeftRight_StatusSV;
        private StateVarsTime OutputPan_DelaySV_Status;
        private StateVarsSwitch OutputPan_DelaySwSV_Status;
        private StateVarsSwitch OutputPan_DelayUnitsSV_Status;
        private StateVarsSwitch Pan_State_StatusSV;

        

        /// <summary>
        /// Kept as a DeviceManager and cast to SurfaceDevice or MainSurfaceDm where needed; those
        /// casts throw if the manager is another type.
        /// </summary>
        private DeviceManager MyDm;

        

        /// <summary>
        /// The encoderPositions array already exists here, because field initializers run before
        /// the base constructor and this body.
        /// </summary>
        public OutputPanObj(DeviceManager dm) : base(dm)
        {
            MyDm = dm;
            // Slots 0 and 1 match encoderNumbers.LeftRight and Width; slot 2 stays null.
            encoderPositions[0] = new encoderData(PanLeftRight_LeftRight, -45, 92, 0);
            encoderPositions[1] = new encoderData(PanLeftRight_Width, 0, 100, 0);
            // Only the delay switch status has a handler, so a delay switch status message also
            // prepares the next switch request.
            SvFunctionMap[OutputPanSvIds.OutputPan_DelaySwSV_Status] = processSwitchReturn;
            
            ChannelSV = new StateVarsString("Test Name", false, false);
            Width_ChangedSV = new StateVarsPercentage(0, false, false);
            LeftRight_ChangedSV = new StateVarsDegree(0, false, false);
            OutputPan_DelaySV_Status_Changed = new StateVarsTime(0, false, false);
            OutputPan_DelaySwSV_Status_Changed = new StateVarsSwitch(0, false, false);
            // The two delay units switches start at 1; every other switch starts at 0.
            OutputPan_DelayUnitsSV_Changed = new StateVarsSwitch(1, false, false);
            Pan_State_ChangedSV = new StateVarsSwitch(0, false, false);
            Width_StatusSV = new StateVarsPercentage(0, false, false);
            LeftRight_StatusSV = new StateVarsDegree(0, false, false);
            OutputPan_DelaySV_Status = new StateVarsTime(0, false, false);
            OutputPan_DelaySwSV_Status = new StateVarsSwitch(0, false, false);
            OutputPan_DelayUnitsSV_Status = new StateVarsSwitch(1, false, false);
            Pan_State_StatusSV = new StateVarsSwitch(0, false, false);
            // Dictionary.Add throws on a repeated key, so each id can be added only once.
            // Width_StatusSV and LeftRight_StatusSV are built above but not added here, so they
            // get no Parent and no lookup reaches them.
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
            // Setting Parent on each mapped variable lets it refer back to this object.
            foreach (var item in SvMap)
            {

                var SI = item.Value;
                SI.Parent = this;
            }
			
			// Add throws if an event id is already present in MapIndexToHardwareEventID, so these
			// sixteen ids must not already be in it.
			MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_1_percent_down, 1);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_1_percent_Up, 2);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_1_Percent_Track, 3);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_point1_percent_down, 4);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_point1_percent_Up, 5);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_point1_percent_Track, 6);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_Delay_Switch_On, 7);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_Delay_Switch_Off, 8);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_Delay_Switch_Toggle, 9);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_Delay_Unit_seconds, 10);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_Delay_Unit_metres, 11);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_Delay_Unit_feet, 12);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_Width_Delay_Unit_frames, 13);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_Down, 14);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_Up, 15);
            MapIndexToHardwareEventID.Add(BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_Track, 16);
        }

        

        /// <summary>
        /// The cast throws InvalidCastException unless wnd is an OutputPanExtendedWnd. All four
        /// status ids point to the same OutputPanLarge control, and UpdateSinglePanLeftRightControl
        /// picks the property to set from the id.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            outputpan_wnd = wnd;
            // Clearing first lets a new window be bound without Add throwing on the four keys
            // already present.
            WindObjMap.Clear();
            WindObjMap.Add(OutputPanSvIds.OutputPan_DelaySwSV_Status, ((OutputPanExtendedWnd)wnd).OutputPanLarge);
            WindObjMap.Add(OutputPanSvIds.OutputPan_DelaySV_Status, ((OutputPanExtendedWnd)wnd).OutputPanLarge);
            WindObjMap.Add(OutputPanSvIds.OutputPan_DelayUnitsSV_Status, ((OutputPanExtendedWnd)wnd).OutputPanLarge);
            WindObjMap.Add(OutputPanSvIds.Pan_State_Status, ((OutputPanExtendedWnd)wnd).OutputPanLarge);
        }


        #endregion


        /// <summary>
        /// Every path returns 0, including after an exception. Any failure here, such as a bad
        /// cast, is logged with this object's Name and the message is dropped.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort SvID = message.SvParamID;
                    StateVars SV = null;

                    // For an unknown id, TryGetValue leaves SV null, and DecodeMessage is still
                    // called with that null.
                    SvMap.TryGetValue((OutputPanSvIds)SvID, out SV);
                    // Decoding comes first so that the handler and the queued UI update read the
                    // new value.
                    DecodeMessage(message, SV);
                    CommandHandler handler = null;
                    SvFunctionMap.TryGetValue((OutputPanSvIds)SvID, out handler);

                    if (handler != null)
                       handler((OutputPanSvIds)SvID);
                    
                    Object obj = null;
                    WindObjMap.TryGetValue((OutputPanSvIds)SvID, out obj);
                    // Casting a null object to UserControl gives null, so an id with no control
                    // skips the update below.
                    UserControl wndobj = (UserControl)obj;

                    var objtype = ObjType;
                    if (wndobj != null)
                    {
                       // BeginInvoke only queues the call. The update reads the state variable
                       // when it runs on the control's thread, so it shows the newest value at
                       // that time. Exceptions there are not caught by this method's try block.
                       wndobj.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), new object[] { wndobj, objtype, (OutputPanSvIds)SvID });
                    }

                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // Same decoding and UI path as DataMsg, but SvFunctionMap handlers are not run
                    // for float messages.
                    ushort SvID = message.SvParamID;
                    StateVars SV = null;

                    SvMap.TryGetValue((OutputPanSvIds)SvID, out SV);
                    DecodeMessage(message, SV);
                    Object obj = null;
                    WindObjMap.TryGetValue((OutputPanSvIds)SvID, out obj);
                    UserControl wndobj = (UserControl)obj;

                    var objtype = ObjType;
                    if (wndobj != null)
                    {
                        wndobj.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), new object[] { wndobj, objtype, (OutputPanSvIds)SvID });
                    }

                }
                else
                {
                    // Message types other than the two data types are handled by the base class.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception err)
            {


                Logger.Write(String.Format("Can't find SV in this PanLeftRight object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(String.Format(err.ToString()), ClassSettings.Default.ProcessName);

            }
            // The return value never signals success or failure; callers learn nothing from it.
            return 0;
        }

        #region HardwareEventHandling
        /// <summary>
        /// Values match the slots in encoderPositions that the constructor fills.
        /// </summary>
        public enum encoderNumbers : ushort
        {
            LeftRight = 0,
            Width = 1
        }

        /// <summary>
        /// Maps an encoder's step position to a value in a lookup table, keeping the position
        /// between MinValue and MaxValue.
        /// </summary>
        public class encoderData
        {
            private short m_CurrentPosition;

            public short CurrentPosition
            {
                get { return m_CurrentPosition; }
                set { m_CurrentPosition = value; }
            }
            /// <summary>
            /// The caller's array is stored, not copied, so later changes to that array change
            /// getCurrent's results.
            /// </summary>
            private float[] m_DataTable;
            private short m_MaxValue;

            public short MaxValue
            {
                get { return m_MaxValue; }
                set { m_MaxValue = value; }
            }
            private short m_MinValue;

            public short MinValue
            {
                get { return m_MinValue; }
                set { m_MinValue = value; }
            }

            /// <summary>
            /// Max and init become the index just before the first entry above them, and Min becomes
            /// the index of the first entry at or above it. With the
            /// table {0, 10, 20, 30}, Max 15 and init 0, the first entry above 15 is index 2, so
            /// MaxValue is 1. The first entry above 0 is index 1, so CurrentPosition is 0. If the
            /// first entry is already above Max or init, that index comes out as -1.
            /// </summary>
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                m_DataTable = DataTable;
                float max = Max;
                float min = Min;
                float init_value = init;


                int size = DataTable.Length;
                bool minDef = false;
                bool maxDef = false;
                bool currDef = false;
                for (int i = 0; i < size; i++)
                {
                    // This test uses the first entry at or above min, so it assumes the table is
                    // in ascending order for this scan to find the lower edge.
                    if (!minDef && m_DataTable[i] >= min)
                    {
                        minDef = true;
                        MinValue = (short)i;
                    }
                    if (!maxDef && m_DataTable[i] > max)
                    {
                        maxDef = true;
                        MaxValue = (short)(i - 1);
                    }
                    // If no entry is above init, CurrentPosition keeps its default of 0.
                    if (!currDef && m_DataTable[i] > init_value)
                    {
                        currDef = true;
                        CurrentPosition = (short)(i - 1);
                    }
                }
                // If no entry is above Max, the last index of the table is the limit. If no entry
                // reaches Min, the raw Min value is cast to short and used as the index, unchecked.
                if (!maxDef)
                    MaxValue = (short)(size - 1);
                if (!minDef)
                    MinValue = (short)min;
            }
            /// <summary>
            /// Indexes the table directly, so a position of -1 from the constructor makes this
            /// throw IndexOutOfRangeException.
            /// </summary>
            public float getCurrent()
            {
                return m_DataTable[CurrentPosition];
            }
            /// <summary>
            /// The delta arrives as a little-endian 16-bit count in blockdata[0..1]. For {3, 0},
            /// dir is 3 and the position moves up three steps. For {0xFE, 0xFF}, dir is -2 and the
            /// position moves down two steps; a zero delta does not move it.
            /// </summary>
            public void moved(byte[] blockdata)
            {

                // The high byte is shifted into place and cast to short before the low byte is
                // added, which is what makes 0xFF in blockdata[1] produce a negative delta.
                short dir = blockdata[1];
                dir = (short)(dir << 8);
                dir += blockdata[0];

                // A zero delta takes the else branch. A position already below MinValue, such as
                // -1 from the constructor with MinValue 0, is then raised to MinValue.
                if (dir > 0)
                {
                    CurrentPosition = (short)(CurrentPosition + dir);
                    if (CurrentPosition > MaxValue)
                    {
                        CurrentPosition = MaxValue;
                    }
                }
                else
                {
                    CurrentPosition = (short)(CurrentPosition + dir);
                    if (CurrentPosition < MinValue)
                    {
                        CurrentPosition = MinValue;
                    }
                }

            }
        }


        /// <summary>
        /// Three slots are allocated, but the constructor fills only indices 0 and 1.
        /// </summary>
        encoderData[] encoderPositions = new encoderData[3];


		/// <summary>
		/// Logs and returns null for any id without an SvMap entry; callers must handle the null.
		/// </summary>
		public override StateVars getSV(ushort SvNumber)
        {
            StateVars SV = null;
            SvMap.TryGetValue((OutputPanSvIds)SvNumber, out SV);
            if (SV == null)
            {
                Logger.Write(String.Format("Can't find SV "), ClassSettings.Default.ProcessName);
            }
            return SV;
        }

        /// <summary>
        /// Runs after each delay switch status message. It reads the new status and stores the
        /// opposite value in the request variable: 1 becomes 0, and any other value becomes 1. It
        /// does not notify. A later Delay_Switch_Press then sends that prepared value, so each
        /// press asks for the inverse of the last reported state.
        /// </summary>
        public void processSwitchReturn(OutputPanSvIds SvID)
        {
            try
            {
                StateVars SV = null;
                switch (SvID)
                {
                    case OutputPanSvIds.OutputPan_DelaySwSV_Status:
                        SvMap.TryGetValue(OutputPanSvIds.OutputPan_DelaySwSV_Status, out SV);
                        StateVarsSwitch sv = (StateVarsSwitch)SV;
                        // If the status variable were missing, sv would be null and the
                        // NullReferenceException would be logged by the catch below.
                        if (sv.Data == 1)
                            OutputPan_DelaySwSV_Status_Changed.Data = 0;
                        else
                            OutputPan_DelaySwSV_Status_Changed.Data = 1;
                        break;
                    default:
                        break;
                }

            }
            catch (Exception err)
            {
                Logger.Write(String.Format(err.ToString()), ClassSettings.Default.ProcessName);
            }
        }



        private delegate void UpdateSinglePanLeftRightStatus(UserControl r, int objtype, OutputPanObj.OutputPanSvIds SvID);

        /// <summary>
        /// Runs on the control's dispatcher thread through BeginInvoke. It casts r to the control
        /// type expected for the id, so the id must have been mapped to a matching control. Ids
        /// without a case are ignored, and objtype is not read here.
        /// </summary>
        private void UpdateSinglePanLeftRightControl(UserControl r, int objtype, OutputPanSvIds SvID)
        {


            switch (SvID)
            {

                case (OutputPanSvIds.ChannelName):
                    {
                        // This case needs r to be a TextControl; the OutputPanLarge mapping never
                        // sends ChannelName here.
                        var ch = ChannelSV.Data.ToString();
                        ((TextControl)r).Content = ch;
                        break;
                    }

               
                case (OutputPanSvIds.Pan_State_Status):
                    {
                        ((OutputPanLarge)r).Pan_State_Value = Pan_State_StatusSV.Data;
                        break;
                    }
                case (OutputPanSvIds.OutputPan_DelaySwSV_Status):
                    {
                        ((OutputPanLarge)r).TimeDelaySwValue = OutputPan_DelaySwSV_Status.Data;
                        // After the switch display changes, PanEncoders is asked for this strip's
                        // pan type and switch state, and the pan assignment set is rebuilt from
                        // them. This relies on MyDm being a MainSurfaceDm.
                        ushort pantype;
                        EncoderCtrlObj.PanSwitchStates panstate;
                        ((MainSurfaceDm)MyDm).PanEncoders.ReturnOutputPanTypes((ushort)CurrentStripIndex, CustomLoc, IsCustom, out pantype, out panstate);
                       ((MainSurfaceDm)MyDm).PanEncoders.UpdateAssignmentSetPan(CurrentStripIndex, pantype, true, panstate, IsCustom, CustomLoc);
                        break;

                    }
                // The value is converted to int before double, so the control always receives a
                // whole number.
                case (OutputPanSvIds.OutputPan_DelaySV_Status):
                    {
                        ((OutputPanLarge)r).TimeDelayValue = (double)(int)OutputPan_DelaySV_Status.Data;
                        break;
                    }
                case (OutputPanSvIds.OutputPan_DelayUnitsSV_Status):
                    {
                        ((OutputPanLarge)r).TimeDelayUnitsValue = OutputPan_DelayUnitsSV_Status.Data;
                        break;
                    }
            }
         }

      


        /// <summary>
        /// Index is looked up from MapIndexToHardwareEventID and is 0 for an unmapped event. The
        /// switch runs on the event id itself.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
            


            int Index = 0;
            MapIndexToHardwareEventID.TryGetValue(HardwareEvent, out Index);
            switch (HardwareEvent)
            {

				// Sends the value processSwitchReturn last prepared; no value is computed here.
				case BaseObject.HardwareEventIds.OutputPan_Width_Delay_Switch_Press:
				{
					StateVars SV = null;
					SvMap.TryGetValue(OutputPanSvIds.OutputPan_DelaySwSV_Status_Changed, out SV);
					StateVarsSwitch sv = (StateVarsSwitch)SV;
					sv.NotifySubscriber();
					break;
				}
					
                case BaseObject.HardwareEventIds.OutputPan_Width_Delay_Unit_Select:
                    {
                        StateVars SV = null;
                        SvMap.TryGetValue(OutputPanSvIds.OutputPan_DelayUnitsSV_Changed, out SV);
                        StateVarsSwitch sv = (StateVarsSwitch)SV;
                        // The requested unit comes straight from the first byte of the hardware
                        // data, with no range check.
                        sv.Data = DataBlock[0];
                        sv.NotifySubscriber();

                        break;
                    }
                
                case BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_LeftPress:
                    {
                        // The next pan state is looked up in PanStateTable, with the current
                        // reported state as the row. The column is fixed for each press: 10 for
                        // left, 8 for right, 4 for centre, 1 for P1 and 2 for P2. The result is
                        // cast to byte, stored and sent.
                        Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 10];
                        Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                        Pan_State_ChangedSV.NotifySubscriber();
                        break;

                    }

                case BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_RightPress:
                    {
                        Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 8];
                        Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                        Pan_State_ChangedSV.NotifySubscriber();
                        break;

                    }

                case BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_CentrePress:
                    {
                        Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 4];
                        Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                        Pan_State_ChangedSV.NotifySubscriber();
                        break;

                    }

                case BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_P1:
                    {
                        Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 1];
                        Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                        Pan_State_ChangedSV.NotifySubscriber();
                        break;

                    }

                case BaseObject.HardwareEventIds.OutputPan_LeftRight_0_95_degree_P2:
                    {
                        Pan_State_ChangedSV.Data = (byte)PanStateTable[Pan_State_StatusSV.Data, 2];
                        Console.WriteLine("Current {0} new {1}", (Pan_States)Pan_State_StatusSV.Data, (Pan_States)Pan_State_ChangedSV.Data);
                        Pan_State_ChangedSV.NotifySubscriber();
                        break;

                    }
                // Any event without a case above is ignored by this method.
                default:
                    break;

            }
        }


        #endregion
    }
}
