/*
 * Holds the pan, bus fader and bus-on state of one bus strip as typed state variables, decodes
 * incoming data messages into them, and pushes the decoded value to the strip's control on that
 * control's UI thread. BusPanControlObj calls MapSVIdsToWndObjMap to bind the state ids to a
 * control; until then WindObjMap is empty and decoded values reach no control. Integer and float
 * data messages share the same path, except that only integer messages run the optional per-id
 * handler. The nested encoderData type turns encoder tick counts into positions in a table of
 * values, clamped to bounds found by scanning that table.
 */
namespace Galritra.Objects
{
    using Galritra.Messages;
    using Galritra.Objects.StateVariablesIds;
    using Etype_MainSurface;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using PanBusObjSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.PanBusObjSvIds;

    public class BusPanObj : PanBaseObj
    {
        public Window panleftright_wnd;
        private AssignmentSet AssChannelIpPanLeftRight;

        private readonly StateVarsDegree LeftRight_ChangedSV;
        private readonly StateVarsDegree LeftRight_StatusSV;
        private readonly StateVarsGain BusFaderPositionSv;
        private readonly StateVarsSwitch BusOnSv;

        private DeviceManager MyDm;
        private MultiBusInfoBar PopWnd;

        public int CurrentStripIndex { get; set; }

        public Dictionary<PanBusObjSvIds, CommandHandler> SvFunctionMap = new Dictionary<PanBusObjSvIds, CommandHandler>();
        public Dictionary<PanBusObjSvIds, StateVars> SvMap = new Dictionary<PanBusObjSvIds, StateVars>();
        public Dictionary<PanBusObjSvIds, object> WindObjMap = new Dictionary<PanBusObjSvIds, object>();

        public BusPanObj(DeviceManager dm)
            : base(dm)
        {
            this.MyDm = dm;

            //Initialise state variables
            LeftRight_ChangedSV = new StateVarsDegree(0f, false, false);
            LeftRight_StatusSV = new StateVarsDegree(0f, false, false);
            // The fader starts at DspDriver.Min_dBs and the bus-on switch at 0; both pan variables
            // start at 0.
            BusFaderPositionSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
            BusOnSv = new StateVarsSwitch((byte)0, false, false);

            //Map State Variables to SV map
            SvMap.Add(PanBusObjSvIds.LeftRight_Changed, LeftRight_ChangedSV);
            SvMap.Add(PanBusObjSvIds.LeftRight_Status, LeftRight_StatusSV);
            SvMap.Add(PanBusObjSvIds.BusFaderPosition, BusFaderPositionSv);
            SvMap.Add(PanBusObjSvIds.BusOn, BusOnSv);

            //Set the parent object for the state variables foreing keys to be set.
            foreach (var item in SvMap)
            {
                item.Value.Parent = this;
            }
        }

        public AssignmentSet PanLeftRightsAssignementSet
        {
            get
            {
                return AssChannelIpPanLeftRight;
            }

            set
            {
                AssChannelIpPanLeftRight = value;
            }
        }

        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    UInt16 nParam = message.SvParamID;
                    StateVars sv;

                    // A missing id leaves sv null, and it is handed to DecodeMessage unchanged.
                    SvMap.TryGetValue((PanBusObjSvIds)nParam, out sv);
                    this.DecodeMessage(message, sv);

                    //Call the update function in the main surface
                    CommandHandler commandHandler;
                    // Handlers are optional; an id without an entry only has its value decoded and
                    // shown.
                    SvFunctionMap.TryGetValue((PanBusObjSvIds)nParam, out commandHandler);
                    if (commandHandler != null)
                    {
                        commandHandler((PanBusObjSvIds)nParam);
                    }

                    object obj;
                    WindObjMap.TryGetValue((PanBusObjSvIds)nParam, out obj);
                    UserControl uc = (UserControl)obj;
                    int objtype = ObjType;

                    // Only ids bound by MapSVIdsToWndObjMap have a control; any other id stops
                    // after decoding.
                    if (uc != null)
                    {
                        // BeginInvoke queues the update on the control's dispatcher and returns at
                        // once, so the control receives the state variable's value as it is when
                        // the queued call runs, not when it was decoded.
                        uc.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), uc, objtype, (PanBusObjSvIds)nParam);
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    UInt16 nParam = message.SvParamID;
                    StateVars sv;

                    SvMap.TryGetValue((PanBusObjSvIds)nParam, out sv);
                    this.DecodeMessage(message, sv);

                    object obj;
                    WindObjMap.TryGetValue((PanBusObjSvIds)nParam, out obj);
                    UserControl uc = (UserControl)obj;
                    int objtype = ObjType;

                    if (uc != null)
                    {
                        uc.Dispatcher.BeginInvoke(new UpdateSinglePanLeftRightStatus(UpdateSinglePanLeftRightControl), uc, objtype, (PanBusObjSvIds)nParam);
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged under the process name and swallowed, and the method
                // still returns 0.
                Logger.Write(string.Format("Can't find SV in this PanLeftRight object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString(), new object[0]), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        public override StateVars getSV(UInt16 SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((PanBusObjSvIds)SvNumber, out sv);
            return sv;
        }

        public void MapSVIdsToWndObjMap(Window wnd, int Index)
        {
            PopWnd = (MultiBusInfoBar)wnd;

            // Clearing before the Add calls lets the method run again for a new window without
            // Dictionary.Add throwing on a key that already exists.
            WindObjMap.Clear();

            // All three ids point at the same control, the window's BusPanArray entry at Index;
            // LeftRight_Changed is left unbound, so decoding it updates no control.
            WindObjMap.Add(PanBusObjSvIds.LeftRight_Status, PopWnd.BusPanArray[Index]); //Bus Pan LeftRight
            WindObjMap.Add(PanBusObjSvIds.BusFaderPosition, PopWnd.BusPanArray[Index]); //Bus Fader Position
            WindObjMap.Add(PanBusObjSvIds.BusOn, PopWnd.BusPanArray[Index]); //Bus On
        }

        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }

        /// <summary>
        /// Runs on the control's UI thread: casts the control to BusPanControl and copies the
        /// current value of the state variable named by SvID into the matching property. Ids
        /// outside these three cases are ignored.
        /// </summary>
        private void UpdateSinglePanLeftRightControl(UserControl r, int objtype, PanBusObjSvIds SvID)
        {
            PanBusObjSvIds nWhere = SvID;
            switch (nWhere)
            {
                case PanBusObjSvIds.BusOn: ((BusPanControl)r).BusOn_Value = BusOnSv.Data; break;
                case PanBusObjSvIds.LeftRight_Status: ((BusPanControl)r).LeftRightValue = LeftRight_StatusSV.Data; break;
                case PanBusObjSvIds.BusFaderPosition: ((BusPanControl)r).Fader_Value = BusFaderPositionSv.Data; break;
            }
        }

        public delegate void CommandHandler(PanBusObjSvIds SvID);

        /// <summary>
        /// Matches UpdateSinglePanLeftRightControl so that method can be queued through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateSinglePanLeftRightStatus(UserControl r, int objtype, PanBusObjSvIds SvID);

        public enum encoderNumbers : ushort
        {
            LeftRight,
            Width,
        }

        /// <summary>
        /// Tracks an index into a table of values; the index moves by encoder ticks and is clamped
        /// between MinValue and MaxValue.
        /// </summary>
        public class encoderData
        {
            private short m_CurrentPosition;
            private float[] m_DataTable;
            private short m_MaxValue;
            private short m_MinValue;

            /// <summary>
            /// Scans the table once, and for each bound takes the index just before the first entry
            /// that crosses it. For example, with table {0,1,2,3,4}, Min 1, Max 3 and init 2: index
            /// 0 is below 1, so MinValue = max(-1,0) = 0; index 4 is the first above 3, so MaxValue
            /// = 3; index 3 is the first above 2, so CurrentPosition = 2 and getCurrent returns 2.
            /// </summary>
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                this.m_DataTable = DataTable;

                float fMax = Max;
                float fMin = Min;
                float nInit = init;
                int lUbound = DataTable.Length;
                Boolean minexit = false;
                Boolean maxexit = false;
                Boolean valexit = false;

                for (int loop = 0; loop < lUbound; loop++)
                {
                    if ((!minexit) && (this.m_DataTable[loop] < fMin))
                    {
                        minexit = true;
                        MinValue = (short)Math.Max(loop - 1, 0);
                    }

                    if ((!maxexit) && (this.m_DataTable[loop] > fMax))
                    {
                        maxexit = true;
                        MaxValue = (short)(loop - 1);
                    }

                    if ((!valexit) && (this.m_DataTable[loop] > nInit))
                    {
                        valexit = true;
                        // If the first entry already exceeds init this gives -1; if no entry
                        // exceeds init, CurrentPosition keeps its default of 0.
                        CurrentPosition = (short)(loop - 1);
                    }
                }

                // When no entry crosses a bound, the raw bound value truncated to short is used
                // instead, for example 3.7 becomes 3; the maximum is kept within the last index.
                if (!maxexit)
                {
                    MaxValue = (short)Math.Min(fMax, lUbound - 1);
                }

                if (!minexit)
                {
                    MinValue = (short)fMin;
                }
            }

            public short CurrentPosition
            {
                get
                {
                    return this.m_CurrentPosition;
                }

                set
                {
                    this.m_CurrentPosition = value;
                }
            }

            public short MaxValue
            {
                get
                {
                    return this.m_MaxValue;
                }
                set
                {
                    this.m_MaxValue = value;
                }
            }

            public short MinValue
            {
                get
                {
                    return this.m_MinValue;
                }
                set
                {
                    this.m_MinValue = value;
                }
            }

            public float getCurrent()
            {
                // Indexes the table directly with CurrentPosition.
                return this.m_DataTable[CurrentPosition];
            }

            public void moved(byte[] blockdata)
            {
                // blockdata[1] is the high byte and blockdata[0] the low byte of a signed 16-bit
                // two's-complement tick count, so at least two bytes are read. For example, {0x03,
                // 0x00} gives 3, and {0xFE, 0xFF} gives -256 + 254 = -2.
                Int16 nTicks = (Int16)blockdata[1];
                nTicks <<= 8;
                nTicks += (Int16)blockdata[0];

                // Positive counts are clamped only against MaxValue, and zero or negative counts
                // only against MinValue, so a zero count can still lift a position that sits below
                // MinValue.
                if (nTicks > 0)
                {
                    this.CurrentPosition += nTicks;
                    if (CurrentPosition > MaxValue)
                    {
                        CurrentPosition = MaxValue;
                    }
                }
                else
                {
                    this.CurrentPosition += nTicks;
                    if (CurrentPosition < MinValue)
                    {
                        CurrentPosition = MinValue;
                    }
                }
            }
        }
    }
}
