/*
 * Connects one bus strip of the control surface with device messages, hardware controls and a WPF
 * window. Each setting is a state variable kept in SvMap under an InputTrimSvIds key and parented
 * to this object: a status filled from device reports, paired with a changed or event variable
 * that this object sets and sends. EntryPointMessage decodes incoming reports into those
 * variables. For six statuses it then runs an SvFunctionMap handler, and it queues
 * UpdateSingleInputTrimControl on the control that WindObjMap holds for the id. HardwareEvent
 * turns encoder, fader and button input into new event values, works them out from the last
 * reported status, and pushes them out with NotifySubscriber. GUI updates need MapSVIdsToWndObjMap
 * to have been called with the window first, and stereovalue chooses the mono or stereo hardware
 * ids and the rule for naming the strip.
 */
using Galritra;
using Galritra.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Threading;
using DALRIVIK_Globals;
using MelriRa.Properties;
using System.Windows;
using System.Windows.Controls;
using Galritra.Objects;
using Etype_MainSurface;
using MelriRa.GUIControls;
using Etype_MainSurface;

#pragma warning disable

namespace Galritra.Objects
{
    /// <summary>
    /// Holds a left and a right copy of gain, bypass, insert, insert enable, send trim and return
    /// trim, plus four output patches, patch names and two audio sources per side. The right-side
    /// gain, send and return trims are only driven from hardware when stereovalue is true.
    /// </summary>
    public class BusInputTrimObj : SurfaceObject
    {
        /// <summary>
        /// Set once in the constructor by casting the DeviceManager it receives. The FX display,
        /// waves flag, window moves and socket patch setup all go through it.
        /// </summary>
        public Etype_MainSurface.MainSurfaceDm MySurfaceDm { get; set; }

        /// <summary>
        /// Index of the bus strip this object serves. It selects the name in BusNamesArr, the bus
        /// mode looked up for the window, and the strip passed to the FX large display. Being a
        /// ushort it can never be negative.
        /// </summary>
        public ushort CurrentStripIndex {get;set;}

        /// <summary>
        /// False makes HardwareEvent match the INCH1_ ids and drive only the left trims. True
        /// matches the INBUS_ ids including the _RIGHT ones, and changes which BusNamesArr entry
        /// names the strip.
        /// </summary>
        public bool stereovalue = false;

        /// <summary>
        /// Window given to MapSVIdsToWndObjMap. The ChannelName and Bus_Mode GUI updates cast it to
        /// OutputTrimExtendedWnd and use it directly, so it must be set before those reports
        /// arrive.
        /// </summary>
        public Window inputtrim_wnd;

        /// <summary>
        /// Backing fields for OutputTrimAssignementSet and OutputTrimAssignementSetRight; the
        /// properties store and return them with no checks.
        /// </summary>
        private AssignmentSet AssChannelOpInputTrim;
        private AssignmentSet AssChannelOpInputTrimRight;

        /// <summary>
        /// All created in the constructor and registered in SvMap. DecodeMessage fills the
        /// _StatusSV variables from reports, while this object writes the _ChangedSV ones and sends
        /// them with NotifySubscriber. The DirectOut pair is registered under the SendTrim ids, so
        /// it carries the send trim.
        /// </summary>
        private StateVarsString ChannelSV;
        private StateVarsSwitch BusModeSv;
        private StateVarsGain DirectOut_ChangedSV;
        private StateVarsGain DirectOut_StatusSV;
        private StateVarsGain DirectOutRight_ChangedSV;
        private StateVarsGain DirectOutRight_StatusSV;
        private StateVarsSwitch InputTrim_ByPass_ChangedSV;
        private StateVarsSwitch InputTrim_ByPass_StatusSV;
        private StateVarsSwitch InputTrim_ByPassRight_ChangedSV;
        private StateVarsSwitch InputTrim_ByPassRight_StatusSV;
        private StateVarsGain InputTrim_Gain_ChangedSV;
        private StateVarsGain InputTrim_Gain_StatusSV;
        private StateVarsGain InputTrim_GainRight_ChangedSV;
        private StateVarsGain InputTrim_GainRight_StatusSV;
        private StateVarsSwitch InsertEnable_ChangedSV;
        private StateVarsSwitch InsertEnable_StatusSV;
        private StateVarsSwitch Insert_ChangedSV;
        private StateVarsSwitch Insert_StatusSV;
        private StateVarsGain ReturnTrim_ChangedSV;
        private StateVarsGain ReturnTrim_StatusSV;
        private StateVarsSwitch InsertEnableRight_ChangedSV;
        private StateVarsSwitch InsertEnableRight_StatusSV;
        private StateVarsSwitch InsertRight_ChangedSV;
        private StateVarsSwitch InsertRight_StatusSV;
        private StateVarsGain ReturnTrimRight_ChangedSV;
        private StateVarsGain ReturnTrimRight_StatusSV;

        #region encoderchangedata
        /// <summary>
        /// Keeps a position into a sorted table of allowed values and moves it by relative encoder
        /// clicks, holding it between MinValue and MaxValue. The constructor finds the starting
        /// position and both limits in a single pass over the table.
        /// </summary>
        public class encoderData
        {
            // Implemented raw unprocessed because encoders are platform dependent so
            // should be used/interrogated with access/api class
            private float[] m_DataTable;
            private short m_CurrentPosition;
            private short m_MaxValue;
            private short m_MinValue;


            /// <summary>
            /// Defines how the encoder behaves and should be called from SvArray class of the Object
            /// call with Datatable defining the values allowed, min and maximum valuse in 'float' datatype
            /// and the initial value
            /// </summary>
            /// <param name="DataTable"> Array of float values</param>
            /// <param name="Min">Min float value</param>
            /// <param name="Max">Max float value</param>
            /// <param name="init">Initial float value</param>
            public encoderData(float[] DataTable, float Min, float Max, float init)
            {
                // The array is stored by reference, so getCurrent reads the caller's array as it
                // is at the time of the call.
                m_DataTable = DataTable;

                // A limit or starting position is the index just before the first entry that
                // passes it, so the search expects the table in ascending order.
                short i;
                float MaxVal = Max;
                float MinVal = Min;
                float InitVal = init;
                int table_length = DataTable.Length;
                bool MinValueFound = false;
                bool MaxValueFound = false;
                bool InitValueFound = false;

                // One pass sets all three results, and each flag stops its own search at the first
                // hit. For the constructor's call on the 21-step table with Min -18, Max 18 and
                // init 0: no entry is below -18 or above 18, and the first entry above 0 is 1.0 at
                // index 11. CurrentPosition therefore becomes 10, which is the 0.0 entry.
                for (i = 0; i < table_length; i++)
                {
                    if (MinValueFound == false)
                    {
                        if (m_DataTable[i] < MinVal)
                        {
                            MinValueFound = true;
                            // A hit at index 0 stores -1, since the stored value is always one
                            // less than the index of the hit.
                            MinValue = (short)(i - 1);
                        }
                    }
                    if (MaxValueFound == false)
                    {
                        if (m_DataTable[i] > MaxVal)
                        {
                            MaxValueFound = true;
                            MaxValue = (short)(i - 1);
                        }
                    }
                    if (InitValueFound == false)
                    {
                        if (m_DataTable[i] > InitVal)
                        {
                            InitValueFound = true;
                            // If init is at or above every entry nothing passes, and
                            // CurrentPosition keeps its default of 0.
                            CurrentPosition = (short)(i - 1);
                        }
                    }
                }

                // With no entry past a limit, the limit value itself, truncated to short, is
                // stored instead of a table index. For the constructor's call this gives MaxValue
                // 18 and MinValue -18.
                if (MaxValueFound == false)
                {
                    MaxValue = (short)MaxVal;
                }
                if (MinValueFound == false)
                {
                    MinValue = (short)MinVal;
                }

            }

            // Normalised Datatable index
            public short CurrentPosition
            {
                get { return m_CurrentPosition; }
                set { m_CurrentPosition = value; }
            }
            /// <summary>
            /// moved compares MaxValue and MinValue directly with CurrentPosition, so there they
            /// act as table indexes.
            /// </summary>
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

            // Returns the current data
            public float getCurrent()
            {
                // Indexes the table directly; a position outside 0 to Length - 1 throws
                // IndexOutOfRangeException.
                return m_DataTable[(short)CurrentPosition];
            }

            /// <summary>
            /// Moves CurrentPosition by a signed click count read from the first two bytes of
            /// blockdata. A block shorter than two bytes throws IndexOutOfRangeException.
            /// </summary>
            public void moved(byte[] blockdata)
            {
                // The high byte is shifted into the top of the short and the low byte is then
                // added, which gives a little-endian signed 16-bit count.
                short NoOfclicks = blockdata[1];
                NoOfclicks = (short)(NoOfclicks << 8);

                NoOfclicks += blockdata[0];

                // Positive counts advance by the full count and clamp at MaxValue. Negative
                // counts step back by the full count and clamp at MinValue; zero does not move.
                // {0x02,0x00} moves +2, and {0xFE,0xFF} moves back 2.
                if (NoOfclicks > 0)
                {
                    CurrentPosition += NoOfclicks;
                    if (CurrentPosition > MaxValue)
                    {
                        CurrentPosition = MaxValue;
                    }
                }
                else
                {
                    // A count of 0 also takes this branch; adding 0 keeps the position unless it
                    // already lies below MinValue, in which case it is pulled up to MinValue.
                    CurrentPosition += NoOfclicks;
                    if (CurrentPosition < MinValue)
                    {
                        CurrentPosition = MinValue;
                    }
                }
            }
        }


        /// <summary>
        /// Names the single slot of encoderPositions.
        /// </summary>
        public enum encoderNumbers : ushort
        {
            InputTrim_Gain_Vals = 0,
        }

        /// <summary>
        /// One encoderData per encoderNumbers value, filled in the constructor.
        /// </summary>
        encoderData[] encoderPositions = new encoderData[1];
        /// <summary>
        /// 21 gains from -10 to 10 in steps of 1; index 10 holds 0.0, which the constructor picks
        /// as the starting position.
        /// </summary>
        float[] InputTrim_Gain_Values = {-10.0f, -9.0f, -8.0f, -7.0f, -6.0f, -5.0f,
                                      -4.0f, -3.0f, -2.0f, -1.0f, 0.0f, 1.0f, 
                                      2.0f, 3.0f, 4.0f, 5.0f, 6.0f, 7.0f, 
                                      8.0f, 9.0f, 10.0f};

#endregion
        public enum MonoInputGainEncoder : ushort
        {
            Dummy1 = 0, 
            Dummy2 = 1,
            Dummy3 = 2,
            Dummy4 = 3,
            Dummy5=4,
            Trim=5,
            SendTrim=6,
            ReturnTrim=7,
            Dummy9=8,
        };
        public enum StereoInputGainEncoder : ushort
        {
            Dummy1 = 0,
            Dummy2 = 1,
            Dummy3 = 2,
            Trim = 3,
            SendTrim = 4,
            ReturnTrim = 5,
            Dummy8 = 6,
            TrimRight = 7,
            SendTrimRight = 8,
            ReturnTrimRight = 9,
            Dummy11 = 10,
            Dummy12 = 11
        };

        /// <summary>
        /// Keys for SvMap, WindObjMap and SvFunctionMap. EntryPointMessage casts a message's
        /// SvParamID straight to this type, so these numbers must match the ids carried in device
        /// messages. Left-side ids run from 0 to 25, right-side ids from 26 to 49, and audio source
        /// ids from 50 to 57.
        /// </summary>
        public enum InputTrimSvIds : ushort
        {
            ChannelName = 0,
            Bus_Mode = 1,
            InputTrim_Gain_Changed = 2,
            InputTrim_ByPass_Changed = 3,
            SendTrim_Event = 4,
            InsertReturnTrim_Event = 5,
            Insert_Changed = 6,
            InsertEnable_Changed = 7,
            MainOutputPatchL_Event = 8,
            DirectOutputPatchL_Event = 9,
            SendPatchL_Event = 10,
            InsertReturnPatchL_Event = 11,
            InputTrim_Gain_Status = 12,
            InputTrim_ByPass_Status = 13,
            SendTrim_Status = 14,
            InsertReturnTrim_Status = 15,
            Insert_Status = 16,
            InsertEnable_Status = 17,
            MainOutputPatchNameL_Status = 18,
            DirectOutPatchNameL_Status = 19,
            SendPatchNameL_Status = 20,
            InsertReturnPatchNameL_Status = 21,
            MainOutputPatchL_Status = 22,
            DirectOutputPatchL_Status = 23,
            SendPatchL_Status = 24,
            InsertReturnPatchL_Status = 25,
            InputTrim_GainR_Changed = 26,
            InputTrim_ByPassRight_Changed = 27,
            SendTrimR_Event = 28,
            InsertReturnTrimR_Event = 29,
            InsertReturnR_Event = 30,
            InsertReturnEnableR_Changed = 31,
            MainOutputPatchR_Event = 32,
            DirectOutputPatchR_Event = 33,
            SendPatchR_Event = 34,
            InsertReturnPatchR_Event = 35,
            InputTrim_GainR_Status = 36,
            InputTrim_ByPassRight_Status = 37,
            SendtrinmR_Status = 38,
            InsertReturnTrimR_Status = 39,
            InsertReturnR_Status = 40,
            InsertReturnEnableR_Status = 41,
            SendPatchNameR_Status = 42,
            InsertReturnPatchNameR_Status = 43,
            MainOutputNameR_Status = 44,
            MainOutputPatchR_Status = 45,
            DirectOutputPatchR_Status = 46,
            SendPatchR_Status = 47,
            InsertReturnPatchR_Status = 48,
            DirectOutPatchNameR_Status = 49,
            DirectOutputAudio_SourceL_Event = 50,
            DirectOutputAudio_SourceL_Status = 51,
            DirectOutputAudio_SourceR_Event = 52,
            DirectOutputAudio_SourceR_Status = 53,
            SendAudio_SourceL_Event = 54,
            SendAudio_SourceL_Status = 55,
            SendAudio_SourceR_Event = 56,
            SendAudio_SourceR_Status = 57
        };
       
        /// <summary>
        /// Patch names start as BaseObject.UnAssignedSystemSocketName until a report overwrites
        /// them. The GUI update then replaces a null name with "No String".
        /// </summary>
        StateVarsString MainOutputNameL_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        StateVarsString SendPatchNameL_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        StateVarsString InsertReturnPatchNameL_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        StateVarsString DirectOutPatchNameL_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        /// <summary>
        /// Left patch numbers start at 1 and the right-side ones start at 0. The FX and waves
        /// methods test these values against fixed ranges, so neither start value falls in any of
        /// those ranges.
        /// </summary>
        StateVarsSwitch16 MainOutputPatchL_Status = new StateVarsSwitch16(1, false, false);
        StateVarsSwitch16 DirectOutputPatchL_Status = new StateVarsSwitch16(1, false, false);
        StateVarsSwitch16 SendOutputPatchL_Status = new StateVarsSwitch16(1, false, false);
        StateVarsSwitch16 ReturnOutputPatchL_Status = new StateVarsSwitch16(1, false, false);
        StateVarsSwitch16 MainOutputPatchL_Event = new StateVarsSwitch16(1, false, false);
        StateVarsSwitch16 DirectOutputPatchL_Event = new StateVarsSwitch16(1, false, false);
        StateVarsSwitch16 SendOutputPatchL_Event = new StateVarsSwitch16(1, false, false);
        StateVarsSwitch16 ReturnOutputPatchL_Event = new StateVarsSwitch16(1, false, false);

        /// <summary>
        /// Expose the left patch statuses as plain numbers; SetupLeftOutputPatch is always handed
        /// all four together. Setting one of them writes straight into the status variable's Data.
        /// </summary>
        public ushort MainAudioPatchLeft { get { return this.MainOutputPatchL_Status.Data; } set { this.MainOutputPatchL_Status.Data = value; } }
        public ushort ReturnAudioPatchLeft { get { return this.ReturnOutputPatchL_Status.Data; } set { this.ReturnOutputPatchL_Status.Data = value; } }
        public ushort SendOutputAudioPatchLeft { get { return this.SendOutputPatchL_Status.Data; } set { this.SendOutputPatchL_Status.Data = value; } }
        public ushort DirectOutputAudioPatchLeft { get { return this.DirectOutputPatchL_Status.Data; } set { this.DirectOutputPatchL_Status.Data = value; } }
        


        StateVarsString MainOutputNameR_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        StateVarsString SendPatchNameR_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        StateVarsString InsertReturnPatchNameR_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        StateVarsString DirectOutPatchNameR_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        /// <summary>
        /// Right-side patch statuses and events, all starting at 0.
        /// </summary>
        StateVarsSwitch16 MainOutputPatchR_Status = new StateVarsSwitch16(0, false, false);
        StateVarsSwitch16 DirectOutputPatchR_Status = new StateVarsSwitch16(0, false, false);
        StateVarsSwitch16 SendOutputPatchR_Status = new StateVarsSwitch16(0, false, false);
        StateVarsSwitch16 ReturnOutputPatchR_Status = new StateVarsSwitch16(0, false, false);
        StateVarsSwitch16 MainOutputPatchR_Event = new StateVarsSwitch16(0, false, false);
        StateVarsSwitch16 DirectOutputPatchR_Event = new StateVarsSwitch16(0, false, false);
        StateVarsSwitch16 SendOutputPatchR_Event = new StateVarsSwitch16(0, false, false);
        StateVarsSwitch16 ReturnOutputPatchR_Event = new StateVarsSwitch16(0, false, false);

        /// <summary>
        /// Right-side counterparts of the left patch properties, passed together to
        /// SetupRightOutputPatch.
        /// </summary>
        public ushort MainAudioPatchRight { get { return this.MainOutputPatchR_Status.Data; } set { this.MainOutputPatchR_Status.Data = value; } }
        public ushort ReturnAudioPatchRight { get { return this.ReturnOutputPatchR_Status.Data; } set { this.ReturnOutputPatchR_Status.Data = value; } }
        public ushort SendOutputAudioPatchRight { get { return this.SendOutputPatchR_Status.Data; } set { this.SendOutputPatchR_Status.Data = value; } }
        public ushort DirectOutputAudioPatchRight { get { return this.DirectOutputPatchR_Status.Data; } set { this.DirectOutputPatchR_Status.Data = value; } }

        /// <summary>
        /// Audio source pairs for direct out and send on each side. The Process...Source methods
        /// translate the device's _Status value into the _Event value that is sent back.
        /// </summary>
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Status = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Status = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Status = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Status = new StateVarsSwitch16(0, false, false);
        

        // command dictionary
        public delegate void CommandHandler(InputTrimSvIds SvID);
        /// <summary>
        /// Filled in the constructor with exactly six entries: bypass, insert and insert-enable
        /// statuses for each side. Each handler keeps the matching changed variable opposite to the
        /// reported status.
        /// </summary>
        public Dictionary<InputTrimSvIds, CommandHandler> SvFunctionMap = new Dictionary<InputTrimSvIds, CommandHandler>();

        // Map of SvId vs state vars
        public Dictionary<InputTrimSvIds , StateVars> SvMap = new Dictionary<InputTrimSvIds, StateVars>();

        // Map of SV id's vs window objects
        public Dictionary<InputTrimSvIds, object> WindObjMap = new Dictionary<InputTrimSvIds, object>();

        // input trim obj constructor
        public BusInputTrimObj(DeviceManager dm)
            : base(dm)
        {
            // Throws InvalidCastException if dm is some other DeviceManager type, before any state
            // variable is built.
            MySurfaceDm = (Etype_MainSurface.MainSurfaceDm)dm;
            //  Create new encoder objects that defines the encoder behaviour.
            encoderPositions[0] = new encoderData(InputTrim_Gain_Values, -18.0f, 18f, 0.0f);

           
            // add sv functions
            SvFunctionMap[InputTrimSvIds.InputTrim_ByPass_Status] = process_InputTrim_ByPass_Status;
            SvFunctionMap[InputTrimSvIds.Insert_Status] = process_Insert_Status;
            SvFunctionMap[InputTrimSvIds.InsertEnable_Status] = process_InsertEnable_Status;
            SvFunctionMap[InputTrimSvIds.InputTrim_ByPassRight_Status] = process_InputTrim_ByPassRight_Status;
            SvFunctionMap[InputTrimSvIds.InsertReturnR_Status] = process_InsertRight_Status;
            SvFunctionMap[InputTrimSvIds.InsertReturnEnableR_Status] = process_InsertEnableRight_Status;

            // create state variables
            ChannelSV = new StateVarsString("Test Name", false, false);
            // Gain variables start at 10.0 and every other variable at 0 until the first report
            // arrives. HardwareEvent steps from the _Status gains, so a turn made before any
            // report starts from 10.0.
            BusModeSv = new StateVarsSwitch(0, false, false);
            InputTrim_Gain_ChangedSV = new StateVarsGain(10.0f, false,false);
            InputTrim_ByPass_ChangedSV = new StateVarsSwitch(0, false, false);
            DirectOut_ChangedSV = new StateVarsGain(0f, false, false);
            ReturnTrim_ChangedSV = new StateVarsGain(0f, false, false);
            Insert_ChangedSV = new StateVarsSwitch(0, false, false);
            InsertEnable_ChangedSV = new StateVarsSwitch(0, false, false);
            InputTrim_Gain_StatusSV = new StateVarsGain(10.0f, false, false);
            InputTrim_ByPass_StatusSV = new StateVarsSwitch(0, false, false);
            DirectOut_StatusSV = new StateVarsGain(0f, false, false);
            ReturnTrim_StatusSV = new StateVarsGain(0f, false, false);
            Insert_StatusSV = new StateVarsSwitch(0, false, false);
            InsertEnable_StatusSV = new StateVarsSwitch(0, false, false);

            InputTrim_GainRight_ChangedSV = new StateVarsGain(10.0f, false, false);
            InputTrim_ByPassRight_ChangedSV = new StateVarsSwitch(0, false, false);
            DirectOutRight_ChangedSV = new StateVarsGain(0f, false, false);
            ReturnTrimRight_ChangedSV = new StateVarsGain(0f, false, false);
            InsertRight_ChangedSV = new StateVarsSwitch(0, false, false);
            InsertEnableRight_ChangedSV = new StateVarsSwitch(0, false, false);
            InputTrim_GainRight_StatusSV = new StateVarsGain(10.0f, false, false);
            InputTrim_ByPassRight_StatusSV = new StateVarsSwitch(0, false, false);
            DirectOutRight_StatusSV = new StateVarsGain(0f, false, false);
            ReturnTrimRight_StatusSV = new StateVarsGain(0f, false, false);
            InsertRight_StatusSV = new StateVarsSwitch(0, false, false);
            InsertEnableRight_StatusSV = new StateVarsSwitch(0, false, false);


            // create the sv map
            SvMap.Add(InputTrimSvIds.ChannelName, ChannelSV);
            // Dictionary.Add throws ArgumentException on a repeated key, so each id may be added
            // once. Every InputTrimSvIds value from 0 to 57 gets an entry here, which lets SvMap
            // lookups for in-range ids succeed.
            SvMap.Add(InputTrimSvIds.Bus_Mode, BusModeSv);
            SvMap.Add(InputTrimSvIds.InputTrim_Gain_Changed, InputTrim_Gain_ChangedSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPass_Changed, InputTrim_ByPass_ChangedSV);
            // The SendTrim ids point at the DirectOut variables, which is why the send trim status
            // later appears as DirectOutSV_Value on the control.
            SvMap.Add(InputTrimSvIds.SendTrim_Event, DirectOut_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrim_Event, ReturnTrim_ChangedSV);
            SvMap.Add(InputTrimSvIds.Insert_Changed, Insert_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertEnable_Changed, InsertEnable_ChangedSV);
            SvMap.Add(InputTrimSvIds.InputTrim_Gain_Status, InputTrim_Gain_StatusSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPass_Status, InputTrim_ByPass_StatusSV);
            SvMap.Add(InputTrimSvIds.SendTrim_Status, DirectOut_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrim_Status, ReturnTrim_StatusSV);
            SvMap.Add(InputTrimSvIds.Insert_Status, Insert_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertEnable_Status, InsertEnable_StatusSV);
            SvMap.Add(InputTrimSvIds.MainOutputPatchNameL_Status, MainOutputNameL_Status);
            SvMap.Add(InputTrimSvIds.SendPatchNameL_Status, SendPatchNameL_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchNameL_Status, InsertReturnPatchNameL_Status);
            SvMap.Add(InputTrimSvIds.DirectOutPatchNameL_Status, DirectOutPatchNameL_Status);
            SvMap.Add(InputTrimSvIds.MainOutputPatchL_Status, MainOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchL_Status, DirectOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.SendPatchL_Status, SendOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchL_Status, ReturnOutputPatchL_Status);
            SvMap.Add(InputTrimSvIds.MainOutputPatchL_Event, MainOutputPatchL_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchL_Event, DirectOutputPatchL_Event);
            SvMap.Add(InputTrimSvIds.SendPatchL_Event, SendOutputPatchL_Event);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchL_Event, ReturnOutputPatchL_Event);

            SvMap.Add(InputTrimSvIds.InputTrim_GainR_Changed, InputTrim_GainRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPassRight_Changed, InputTrim_ByPassRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.SendTrimR_Event, DirectOutRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrimR_Event, ReturnTrimRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnR_Event, InsertRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InsertReturnEnableR_Changed, InsertEnableRight_ChangedSV);
            SvMap.Add(InputTrimSvIds.InputTrim_GainR_Status, InputTrim_GainRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InputTrim_ByPassRight_Status, InputTrim_ByPassRight_StatusSV);
            SvMap.Add(InputTrimSvIds.SendtrinmR_Status, DirectOutRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnTrimR_Status, ReturnTrimRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnR_Status, InsertRight_StatusSV);
            SvMap.Add(InputTrimSvIds.InsertReturnEnableR_Status, InsertEnableRight_StatusSV);
            SvMap.Add(InputTrimSvIds.SendPatchNameR_Status, SendPatchNameR_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchNameR_Status, InsertReturnPatchNameR_Status);
            SvMap.Add(InputTrimSvIds.MainOutputNameR_Status, MainOutputNameR_Status);
            SvMap.Add(InputTrimSvIds.DirectOutPatchNameR_Status, DirectOutPatchNameR_Status);
            SvMap.Add(InputTrimSvIds.MainOutputPatchR_Status, MainOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchR_Status, DirectOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.SendPatchR_Status, SendOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchR_Status, ReturnOutputPatchR_Status);
            SvMap.Add(InputTrimSvIds.MainOutputPatchR_Event, MainOutputPatchR_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputPatchR_Event, DirectOutputPatchR_Event);
            SvMap.Add(InputTrimSvIds.SendPatchR_Event, SendOutputPatchR_Event);
            SvMap.Add(InputTrimSvIds.InsertReturnPatchR_Event, ReturnOutputPatchR_Event);

            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceL_Event, DirectOutputAudio_SourceL_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceL_Status, DirectOutputAudio_SourceL_Status);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceL_Event, SendAudio_SourceL_Event);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceL_Status, SendAudio_SourceL_Status);
            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceR_Event, DirectOutputAudio_SourceR_Event);
            SvMap.Add(InputTrimSvIds.DirectOutputAudio_SourceR_Status, DirectOutputAudio_SourceR_Status);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceR_Event, SendAudio_SourceR_Event);
            SvMap.Add(InputTrimSvIds.SendAudio_SourceR_Status, SendAudio_SourceR_Status);
           

            // set parents to this
            foreach (KeyValuePair<InputTrimSvIds, StateVars> entry in SvMap)
            {
                // Runs after all Add calls, so every registered variable gets this object as
                // parent, including the field-initialised patch and source variables.
                entry.Value.Parent = this;// Child SvArrays have this object as parent
            }
        }  
        /// <summary>
        /// Plain pass-throughs with no check on the assigned value.
        /// </summary>
        public AssignmentSet OutputTrimAssignementSet { get { return AssChannelOpInputTrim; } set { AssChannelOpInputTrim = value; } }
        public AssignmentSet OutputTrimAssignementSetRight { get { return AssChannelOpInputTrimRight; } set { AssChannelOpInputTrimRight = value; } }

        // Decode message and select SVs, selection from dictionary or directly to a state variable
        public override UInt16 EntryPointMessage(Message message)
        {
            // Any exception in here is logged with this object's Name and then swallowed,
            // including a failed cast of a mapped window object. The method returns 0 on every
            // path.
            try
            {
                StateVars s;
                switch (message.MessageType)
                {
                    case Message.eMsgType.StateReport:
                        {
                            // SvParamID is cast to InputTrimSvIds without a range check. An id
                            // with no SvMap entry leaves s null, and DecodeMessage is then called
                            // with that null.
                            UInt16 msgnumber = message.SvParamID;

                            // decode message
                            // select SV
                            SvMap.TryGetValue((InputTrimSvIds)msgnumber, out s);
                            DecodeMessage(message, s);
                            // call function in SV class to process status changes

                            // Use dictionary to find function to call to update StateVars
                            CommandHandler theDelegate;
                            // Decoding comes first so that the handler reads the freshly reported
                            // status. A handler only sets the matching changed variable's Data and
                            // sends nothing.
                            SvFunctionMap.TryGetValue((InputTrimSvIds)msgnumber, out theDelegate);

                            if (theDelegate != null)
                            {
                                theDelegate((InputTrimSvIds)msgnumber);
                            }

                            object o;
                            int objtype;

                            // Ids absent from WindObjMap skip the GUI step entirely; these include
                            // every _Changed and _Event id and both bypass statuses.
                            WindObjMap.TryGetValue((InputTrimSvIds)msgnumber, out o);
                            // Throws InvalidCastException if a mapped object is not a UserControl;
                            // the catch below logs it and the rest of this message is dropped.
                            UserControl windowObj = (UserControl)o;
                            objtype = this.ObjType;
                            if (windowObj != null)
                            {
                                // BeginInvoke queues the update on the control's own dispatcher
                                // and returns immediately. The GUI reads the state variables when
                                // that work item runs, which may be after later reports have
                                // changed them.
                                windowObj.Dispatcher.BeginInvoke((UpdateSingleInputGainStatus)this.UpdateSingleInputTrimControl,
                                    windowObj, objtype, (InputTrimSvIds)msgnumber);
                            }
                        }
                        break;
                    case Message.eMsgType.EventReport:
                        {
                            // Event reports get the same decode and GUI step as state reports but
                            // no SvFunctionMap handler.
                            UInt16 msgnumber = message.SvParamID;
                            // decode message
                            // select SV
                            SvMap.TryGetValue((InputTrimSvIds)msgnumber, out s);
                            DecodeMessage(message, s);
                            // call function in SV class to process status changes

                            object o;
                            int objtype;

                            WindObjMap.TryGetValue((InputTrimSvIds)msgnumber, out o);
                            UserControl windowObj = (UserControl)o;
                            objtype = this.ObjType;
                            if (windowObj != null)
                            {
                                windowObj.Dispatcher.BeginInvoke((UpdateSingleInputGainStatus)this.UpdateSingleInputTrimControl,
                                    windowObj, objtype, (InputTrimSvIds)msgnumber);
                            }

                            break;
                        }

                    default:
                        // Other message types go to SurfaceObject's own handling.
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Write(String.Format("Can't find SV in this BusInputTrim object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
            }
            return 0;
        }
        // get state variable
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sender;
            // Returns null instead of throwing when the number has no entry.
            SvMap.TryGetValue((InputTrimSvIds)SvNumber, out sender);
            return sender;
        }
        /// <summary>
        /// Checks the send patch, then the main patch, then the return patch, and acts only on the
        /// first one that lies in an FX range; the return range starts 2 higher. srcId is half the
        /// offset from the range start: send patch 205 gives (205 - 201) / 2 = 2, and return patch
        /// 207 gives (207 - 203) / 2 = 2. The first argument to UpdateFxLargeStatusDisplay is false
        /// only in the send case.
        /// </summary>
        private void ProcessLeftFxButton()
        {
            if (SendOutputPatchL_Status.Data >= 201  && SendOutputPatchL_Status.Data <= 232)//FX_SEND_BASE_PATCH
            {
               MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort srcId = (ushort)((SendOutputPatchL_Status.Data - 201) / 2);
                MySurfaceDm.UpdateFxLargeStatusDisplay(false, this.CurrentStripIndex, srcId);
            }
            else if (MainOutputPatchL_Status.Data >= 201 && MainOutputPatchL_Status.Data <= 232)//FX_MAIN_BASE_PATCH
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort srcId = (ushort)((MainOutputPatchL_Status.Data - 201) / 2);
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, this.CurrentStripIndex, srcId);
            }
            else if (ReturnOutputPatchL_Status.Data >= 203 && ReturnOutputPatchL_Status.Data <= 234)//FX_RETURN_BASE_PATCH          
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort srcId = (ushort)((ReturnOutputPatchL_Status.Data - 203) / 2);
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, this.CurrentStripIndex, srcId);
            }
        }

        /// <summary>
        /// Same order, ranges and srcId arithmetic as ProcessLeftFxButton, applied to the
        /// right-side patch statuses.
        /// </summary>
        private void ProcessRightFxButton()
        {
            if (SendOutputPatchR_Status.Data >= 201 && SendOutputPatchR_Status.Data <= 232)//FX_SEND_BASE_PATCH
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort srcId = (ushort)((SendOutputPatchR_Status.Data - 201) / 2);
                MySurfaceDm.UpdateFxLargeStatusDisplay(false, this.CurrentStripIndex, srcId);
            }
            else if (MainOutputPatchR_Status.Data >= 201 && MainOutputPatchR_Status.Data <= 232)//FX_MAIN_BASE_PATCH
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort srcId = (ushort)((MainOutputPatchR_Status.Data - 201) / 2);
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, this.CurrentStripIndex, srcId);
            }
            else if (ReturnOutputPatchR_Status.Data >= 203 && ReturnOutputPatchR_Status.Data <= 234)//FX_RETURN_BASE_PATCH          
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort srcId = (ushort)((ReturnOutputPatchR_Status.Data - 203) / 2);
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, this.CurrentStripIndex, srcId);
            }
        }
        /// <summary>
        /// Sets ProcessWaves to 1 when the send, main or return patch lies in its waves range: 233
        /// to 296, or 235 to 298 for the return. Otherwise ProcessWaves is left unchanged, so this
        /// method never clears it.
        /// </summary>
        private void ProcessLeftWavesButton()
        {
            if (SendOutputPatchL_Status.Data >= 233 && SendOutputPatchL_Status.Data <= 296)//SND_WAVES_BASE_PATCH
            {
                MySurfaceDm.ProcessWaves = 1;   
            }
            else if (MainOutputPatchL_Status.Data >= 233 && MainOutputPatchL_Status.Data <= 296)//MAIN_WAVES_BASE_PATCH
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (ReturnOutputPatchL_Status.Data >= 235 && ReturnOutputPatchL_Status.Data <= 298)//RET_WAVES_BASE_PATCH
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }
        /// <summary>
        /// Same test as ProcessLeftWavesButton on the right-side patch statuses.
        /// </summary>
        private void ProcessRightWavesButton()
        {
            if (SendOutputPatchR_Status.Data >= 233 && SendOutputPatchR_Status.Data <= 296)//SND_WAVES_BASE_PATCH
            {
                MySurfaceDm.ProcessWaves = 1;   
            }
            else if (MainOutputPatchR_Status.Data >= 233 && MainOutputPatchR_Status.Data <= 296)//MAIN_WAVES_BASE_PATCH
            {
                MySurfaceDm.ProcessWaves = 1;  
            }
            else if (ReturnOutputPatchR_Status.Data >= 235 && ReturnOutputPatchR_Status.Data <= 298)//RET_WAVES_BASE_PATCH
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }
        /// <summary>
        /// Works in two passes on every call. The first pass handles reset presses. The second
        /// handles turns, mute presses, the global FX and waves buttons, and source selection. The
        /// second pass's _DOWN cases do nothing, so presses are acted on only in the first pass.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {

            // Mono mode uses the INCH1_ ids and resets only gain, send and return on the left
            // side.
            if (stereovalue == false)
            {
                if (HardwareEvent == HardwareEventIds.INCH1_VOLPU_DOWN || HardwareEvent == HardwareEventIds.INCH1_VOLPU_DOWN_FADER)
                {
                    // Only a first byte of 1 triggers the reset; any other byte on the same id
                    // does nothing. The reset writes 0 into the changed variable and notifies it
                    // whatever the current status is.
                    if (DataBlock[0] == 0x1)
                    {
                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }

                else if (HardwareEvent == HardwareEventIds.INCH1_SEND_DOWN || HardwareEvent == HardwareEventIds.INCH1_SEND_DOWN_FADER)
                {
                    if (DataBlock[0] == 0x1)
                    {

                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }

                else if (HardwareEvent == HardwareEventIds.INCH1_RETN_DOWN || HardwareEvent == HardwareEventIds.INCH1_RETN_DOWN_FADER)
                {
                    if (DataBlock[0] == 0x1)
                    {

                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }
            }
            else
            {
                // Stereo resets cover gain, send and return on both sides. This pass sees the
                // hardware id before the 101 to 124 shift that the second pass applies.
                if (HardwareEvent == HardwareEventIds.INBUS_VOLPU_DOWN || HardwareEvent == HardwareEventIds.INBUS_VOLPU_DOWN_FADER)
                {
                    if (DataBlock[0] == 0x1)
                    {
                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }

                else if (HardwareEvent == HardwareEventIds.INBUS_SEND_DOWN || HardwareEvent == HardwareEventIds.INBUS_SEND_DOWN_FADER)
                {
                    if (DataBlock[0] == 0x1)
                    {
                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }

                else if (HardwareEvent == HardwareEventIds.INBUS_RETN_DOWN || HardwareEvent == HardwareEventIds.INBUS_RETN_DOWN_FADER)
                {
                    if (DataBlock[0] == 0x1)
                    {
                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.INBUS_VOLPU_DOWN_RIGHT || HardwareEvent == HardwareEventIds.INBUS_VOLPU_DOWN_FADER_RIGHT)
                {
                    if (DataBlock[0] == 0x1)
                    {
                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.InputTrim_GainR_Changed, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.INBUS_SEND_DOWN_RIGHT || HardwareEvent == HardwareEventIds.INBUS_SEND_DOWN_FADER_RIGHT)
                {
                    if (DataBlock[0] == 0x1)
                    {
                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.SendTrimR_Event, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.INBUS_RETN_DOWN_RIGHT || HardwareEvent == HardwareEventIds.INBUS_RETN_DOWN_FADER_RIGHT)
                {
                    if (DataBlock[0] == 0x1)
                    {
                        StateVars tempDm;
                        SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrimR_Event, out tempDm);
                        ((StateVarsGain)tempDm).Data = 0f; // set to unity gain
                        tempDm.NotifySubscriber();
                    }
                }
            }
            




            // Second pass: each pot or fader turn becomes a relative step through the DspDriver
            // bus gain maps, working from the last reported status.
            if (stereovalue == false)
            {
                switch (HardwareEvent)
                {
                    case HardwareEventIds.INCH1_VOLPU_DOWN:
                        break;

                    case HardwareEventIds.INCH1_VOLPU_POT:
                    case HardwareEventIds.INCH1_VOLPU_FADER:
                        {
                            // A turn applies to the last reported status, not to the last value
                            // sent. The status gain is looked up in RevSurfaceBusGainMap to get
                            // its index, and the signed click count from DataBlock is subtracted.
                            // The result is then clamped between the indexes of -20 and +20. The
                            // clamp treats the -20 index as the largest allowed, so subtracting a
                            // positive count moves toward the +20 end.
                            StateVars tempDm;
                            SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit,lowerbLimit;
                            

                            // A gain missing from the map leaves the out value at 0. A status gain
                            // with no entry therefore starts the step from index 0, and a missing
                            // limit gives a limit of 0.
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            // Same two-byte count as encoderData.moved: {0x03,0x00} is 3 and
                            // {0xFD,0xFF} is -3.
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            // For a status index of 50 and a count of 3, trackVal becomes 47. If
                            // 47 lies between the two limits it becomes the new index; otherwise
                            // the nearer limit is used.
                            trackVal -= temp;
                           
                            // trackVal is an int and the limits are uints, so C# compares them as
                            // long. A negative trackVal is therefore caught by the upper-limit
                            // branch instead of wrapping to a large uint.
                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;

                        
                            // Converts the clamped index back into a gain; an index with no entry
                            // gives 0f.
                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            // Subscribers receive the new value; the _Status variable is not
                            // written here, so the next turn still steps from the last reported
                            // status.
                            tempDm.NotifySubscriber();
                            break;
                        }

                    case HardwareEventIds.INCH1_SEND_DOWN:
                        break;

                    case HardwareEventIds.INCH1_SEND_POT:
                    case HardwareEventIds.INCH1_SEND_FADER:
                        {
                            StateVars tempDm;
                            // Same arithmetic as the gain case, applied to the send trim:
                            // SendTrim_Event is written, and SendTrim_Status, the DirectOut
                            // status, is read.
                            SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.SendTrim_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            tempDm.NotifySubscriber();

                            break;
                        }

                    case HardwareEventIds.INCH1_RETN_DOWN:
                        break;

                    case HardwareEventIds.INCH1_RETN_POT:
                    case HardwareEventIds.INCH1_RETN_FADER:
                        {
                            StateVars tempDm;
                            // Same arithmetic on the insert-return trim pair.
                            SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            tempDm.NotifySubscriber();

                            break;
                        }

                    // Notifies Insert_Changed without writing it. process_Insert_Status has
                    // already set it opposite to the last reported Insert_Status (1 becomes 0,
                    // anything else becomes 1), so each press requests the opposite of the current
                    // state.
                    case HardwareEventIds.INCH1_MUTE_DOWN:
                        {
                            StateVars tempDm;
                            SvMap.TryGetValue(InputTrimSvIds.Insert_Changed, out tempDm);

                            StateVarsSwitch status = (StateVarsSwitch)tempDm;

                            tempDm.NotifySubscriber();
                        }
                        break;

                    // The global FX and waves buttons are handled the same way in both modes and
                    // act on this strip's current patch statuses.
                    case HardwareEventIds.GLOBAL_LEFT_FX_BUTTON_CLEAR:
                        ProcessLeftFxButton();
                        break;

                    case HardwareEventIds.GLOBAL_RIGHT_FX_BUTTON_CLEAR:
                        ProcessRightFxButton();
                        break;

                    case HardwareEventIds.GLOBAL_LEFT_WAVES_BUTTON_CLEAR:
                        ProcessLeftWavesButton();
                        break;

                    case HardwareEventIds.GLOBAL_RIGHT_WAVES_BUTTON_CLEAR:
                        ProcessRightWavesButton();
                        break;

                    // Source selection also runs in both modes; each call translates the current
                    // source status into an event value and notifies it.
                    case HardwareEventIds.INBUS_MUTE_POT_LEFT:
                        ProcessLeftDirectSource();
                        break;

                    case HardwareEventIds.INBUS_MUTE_POT_RIGHT:
                        ProcessRightDirectSource();
                        break;

                    case HardwareEventIds.INBUS_SEND_SELECT_DN:
                        ProcessLeftSendSource();
                        break;

                    case HardwareEventIds.INBUS_SEND_SELECT_DN_RIGHT:
                        ProcessRightSendSource();
                        break;
                }
            }
            else
            {
                // In stereo mode, hardware ids 101 to 124 inclusive are raised by one before
                // matching, so the switch below compares against the shifted id; ids outside that
                // range pass through unchanged.
                if ((ushort)HardwareEvent >= 101 && (ushort)HardwareEvent <= 124)
                {
                    HardwareEvent = (HardwareEventIds)((ushort)HardwareEvent + 1);
                }

                switch (HardwareEvent)
                {
                    case HardwareEventIds.INBUS_VOLPU_DOWN:
                        break;

                    case HardwareEventIds.INBUS_VOLPU_POT:
                    case HardwareEventIds.INBUS_VOLPU_FADER:
                        {
                            // Stereo left gain, with the same index stepping and clamping as the
                            // mono gain case.
                            StateVars tempDm;
                            SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Changed, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.InputTrim_Gain_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;


                            tempDm.NotifySubscriber();
                            break;
                        }

                    case HardwareEventIds.INBUS_SEND_DOWN:
                        break;

                    case HardwareEventIds.INBUS_SEND_POT:
                    case HardwareEventIds.INBUS_SEND_FADER:
                        {
                            StateVars tempDm;
                            SvMap.TryGetValue(InputTrimSvIds.SendTrim_Event, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.SendTrim_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            tempDm.NotifySubscriber();

                            break;
                        }

                    case HardwareEventIds.INBUS_RETN_DOWN:
                        break;

                    case HardwareEventIds.INBUS_RETN_POT:
                    case HardwareEventIds.INBUS_RETN_FADER:
                        {
                            StateVars tempDm;
                            // Stereo left return trim, stepping from InsertReturnTrim_Status just
                            // as in mono mode.
                            SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Event, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrim_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            tempDm.NotifySubscriber();

                            break;
                        }

                    // Stereo left insert press, using the same inversion scheme as the mono mute
                    // press.
                    case HardwareEventIds.INBUS_MUTE_DOWN:
                        {

                            StateVars tempDm;
                            SvMap.TryGetValue(InputTrimSvIds.Insert_Changed, out tempDm);

                            StateVarsSwitch status = (StateVarsSwitch)tempDm;

                            tempDm.NotifySubscriber();
                        }
                        break;
                    // Right-side press notifies InsertReturnR_Event; process_InsertRight_Status
                    // keeps that value opposite to InsertReturnR_Status.
                    case HardwareEventIds.INBUS_MUTE_DOWN_RIGHT:
                        {

                            StateVars tempDm;
                            SvMap.TryGetValue(InputTrimSvIds.InsertReturnR_Event, out tempDm);

                            StateVarsSwitch status = (StateVarsSwitch)tempDm;

                            tempDm.NotifySubscriber();
                        }
                        break;
                    case HardwareEventIds.INBUS_VOLPU_DOWN_RIGHT:
                        break;

                    case HardwareEventIds.INBUS_VOLPU_POT_RIGHT:
                    case HardwareEventIds.INBUS_VOLPU_FADER_RIGHT:
                        {
                            // Right-side gain steps from InputTrim_GainR_Status and writes
                            // InputTrim_GainR_Changed, with the same limits as the left side.
                            StateVars tempDm;
                            SvMap.TryGetValue(InputTrimSvIds.InputTrim_GainR_Changed, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.InputTrim_GainR_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            tempDm.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.INBUS_SEND_DOWN_RIGHT:
                        break;

                    case HardwareEventIds.INBUS_SEND_POT_RIGHT:
                    case HardwareEventIds.INBUS_SEND_FADER_RIGHT:
                        {
                            StateVars tempDm;
                            // The right send trim reads SendtrinmR_Status, which is the right send
                            // status id, and writes SendTrimR_Event.
                            SvMap.TryGetValue(InputTrimSvIds.SendTrimR_Event, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.SendtrinmR_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            tempDm.NotifySubscriber();

                            break;
                        }

                    case HardwareEventIds.INBUS_RETN_DOWN_RIGHT:
                        break;

                    case HardwareEventIds.INBUS_RETN_POT_RIGHT:
                    case HardwareEventIds.INBUS_RETN_FADER_RIGHT:
                        {
                            StateVars tempDm;
                            // The right return trim reads InsertReturnTrimR_Status and writes
                            // InsertReturnTrimR_Event.
                            SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrimR_Event, out tempDm);
                            StateVars tempStatus;
                            SvMap.TryGetValue(InputTrimSvIds.InsertReturnTrimR_Status, out tempStatus);
                            uint busIndex;
                            float fResult;
                            int trackVal;
                            uint upperbLimit, lowerbLimit;


                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)-20.0f, out lowerbLimit);
                            DspDriver.RevSurfaceBusGainMap.TryGetValue((float)20.0f, out upperbLimit);

                            DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)tempStatus).Data, out busIndex);
                            trackVal = (int)busIndex;
                            short temp = (short)(((int)DataBlock[1]) << 8);
                            temp += (short)DataBlock[0];

                            trackVal -= temp;

                            if (trackVal > lowerbLimit)
                                busIndex = lowerbLimit;
                            else if (trackVal < upperbLimit)
                                busIndex = upperbLimit;
                            else
                                busIndex = (uint)trackVal;


                            DspDriver.SurfaceBusGainMap.TryGetValue(busIndex, out fResult);

                            ((StateVarsGain)tempDm).Data = fResult;
                            tempDm.NotifySubscriber();

                            break;
                        }

                    // The FX, waves and source cases repeat the mono branch unchanged.
                    case HardwareEventIds.GLOBAL_LEFT_FX_BUTTON_CLEAR:
                        ProcessLeftFxButton();
                        break;

                    case HardwareEventIds.GLOBAL_RIGHT_FX_BUTTON_CLEAR:
                        ProcessRightFxButton();
                        break;

                    case HardwareEventIds.GLOBAL_LEFT_WAVES_BUTTON_CLEAR:
                        ProcessLeftWavesButton();
                        break;

                    case HardwareEventIds.GLOBAL_RIGHT_WAVES_BUTTON_CLEAR:
                        ProcessRightWavesButton();
                        break;

                    case HardwareEventIds.INBUS_MUTE_POT_LEFT:
                        ProcessLeftDirectSource();
                        break;

                    case HardwareEventIds.INBUS_MUTE_POT_RIGHT:
                        ProcessRightDirectSource();
                        break;

                    case HardwareEventIds.INBUS_SEND_SELECT_DN:
                        ProcessLeftSendSource();
                        break;

                    case HardwareEventIds.INBUS_SEND_SELECT_DN_RIGHT:
                        ProcessRightSendSource();
                        break;
                }
            }



        }

        #region Window Object Mapping
        // Maps SV Ids to Window Object
        public void MapSVIdsToWndObjMap(Window wnd)
        {

            // Replace with instance of output trim object
            inputtrim_wnd = wnd;

            // Make sure any old data is removed
            WindObjMap.Clear();

            ///// Map SvIds to Window object, used when sending state vars to GUI /////

            // One to one mapping

            WindObjMap.Add(InputTrimSvIds.InsertEnable_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            // Every entry casts wnd to OutputTrimExtendedWnd. With another window type the first
            // cast throws, which leaves the map empty while inputtrim_wnd already holds the
            // window.
            WindObjMap.Add(InputTrimSvIds.Insert_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnTrim_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendTrim_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InputTrim_Gain_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            
            // ChannelName and Bus_Mode go to BusNameText, which UpdateSingleInputTrimControl casts
            // to SizableTextControl. Every other mapped id goes to OutputTrimLargeCtrl, which it
            // casts to OutputTrim.
            WindObjMap.Add(InputTrimSvIds.ChannelName, ((OutputTrimExtendedWnd)wnd).BusNameText);

            WindObjMap.Add(InputTrimSvIds.Bus_Mode, ((OutputTrimExtendedWnd)wnd).BusNameText);
            WindObjMap.Add(InputTrimSvIds.MainOutputPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutPatchNameL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);

            WindObjMap.Add(InputTrimSvIds.MainOutputPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutputPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);


            // Right-side statuses share the single large control with the left side;
            // UpdateSingleInputTrimControl tells them apart by SvID.
            WindObjMap.Add(InputTrimSvIds.InsertReturnEnableR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnTrimR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendtrinmR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InputTrim_GainR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);

            WindObjMap.Add(InputTrimSvIds.MainOutputNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutPatchNameR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);

            WindObjMap.Add(InputTrimSvIds.MainOutputPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutputPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.InsertReturnPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendPatchR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);

            // Source statuses are mapped so that a reported source change reaches the control;
            // their _Event ids stay unmapped.
            WindObjMap.Add(InputTrimSvIds.DirectOutputAudio_SourceL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.DirectOutputAudio_SourceR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendAudio_SourceL_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);
            WindObjMap.Add(InputTrimSvIds.SendAudio_SourceR_Status, ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl);

        }

        //The following are functions that are associated with a state variable and are called when
        // in response to a status change of the state variable

        private void process_InputTrim_ByPass_Status(InputTrimSvIds SvID)
        {
            // look for state change, call related function, 
            if (this.InputTrim_ByPass_StatusSV.Data == 0x1)
            {
                // Stores the inverse of the reported bypass: status 1 gives 0, and any other
                // status gives 1. Only Data is set here; nothing is notified.
                this.InputTrim_ByPass_ChangedSV.Data = 0;
            }
            else
            {
                this.InputTrim_ByPass_ChangedSV.Data = 1;
            }
        }
        /// <summary>
        /// Keeps Insert_Changed opposite to Insert_Status, ready for the mute press in
        /// HardwareEvent to send: status 1 gives 0, and anything else gives 1.
        /// </summary>
        private void process_Insert_Status(InputTrimSvIds SvID)
        {
            // look for state change, call related function, 
            if (this.Insert_StatusSV.Data == 0x1)
            {
                this.Insert_ChangedSV.Data = 0;
            }
            else
            {
                this.Insert_ChangedSV.Data = 1;
            }
        }
        /// <summary>
        /// Same inversion for insert enable: status 1 gives 0, and anything else gives 1.
        /// </summary>
        private void process_InsertEnable_Status(InputTrimSvIds SvID)
        {
            // look for state change, call related function, 
            if (this.InsertEnable_StatusSV.Data == 0x1)
            {
                this.InsertEnable_ChangedSV.Data = 0;
            }
            else
            {
                this.InsertEnable_ChangedSV.Data = 1;
            }
        }
        /// <summary>
        /// Same inversion for the right-side bypass.
        /// </summary>
        private void process_InputTrim_ByPassRight_Status(InputTrimSvIds SvID)
        {
            // look for state change, call related function, 
            if (this.InputTrim_ByPassRight_StatusSV.Data == 0x1)
            {
                this.InputTrim_ByPassRight_ChangedSV.Data = 0;
            }
            else
            {
                this.InputTrim_ByPassRight_ChangedSV.Data = 1;
            }
        }
        /// <summary>
        /// Keeps InsertReturnR_Event opposite to InsertReturnR_Status for the right-side mute
        /// press.
        /// </summary>
        private void process_InsertRight_Status(InputTrimSvIds SvID)
        {
            // look for state change, call related function, 
            if (this.InsertRight_StatusSV.Data == 0x1)
            {
                this.InsertRight_ChangedSV.Data = 0;
            }
            else
            {
                this.InsertRight_ChangedSV.Data = 1;
            }
        }
        /// <summary>
        /// Same inversion for the right-side insert enable.
        /// </summary>
        private void process_InsertEnableRight_Status(InputTrimSvIds SvID)
        {
            // look for state change, call related function, 
            if (this.InsertEnableRight_StatusSV.Data == 0x1)
            {
                this.InsertEnableRight_ChangedSV.Data = 0;
            }
            else
            {
                this.InsertEnableRight_ChangedSV.Data = 1;
            }
        }
       
        /// <summary>
        /// Sets the left waves flag when any of the four left patches lies in a waves range. The FX
        /// flag is recomputed only when none does, so while the waves icon shows, the FX flag keeps
        /// its previous value. A main patch of 240, for example, sets WavesPatchedL_Value to 1 and
        /// skips the FX test.
        /// </summary>
        private void UpdateFxIconLeft(UserControl r)
        {
             if ((MainOutputPatchL_Status.Data >= 233 && MainOutputPatchL_Status.Data <= 296) ||
                 (DirectOutputPatchL_Status.Data >= 233 && DirectOutputPatchL_Status.Data <= 296) ||
                 (SendOutputPatchL_Status.Data >= 233 && SendOutputPatchL_Status.Data <= 296) ||
                 (ReturnOutputPatchL_Status.Data >= 235 && ReturnOutputPatchL_Status.Data <= 298))
             {
                ((OutputTrim)r).WavesPatchedL_Value = 1;
             }
             else
             {
                 ((OutputTrim)r).WavesPatchedL_Value = 0;

                 if((MainOutputPatchL_Status.Data >= 201 && MainOutputPatchL_Status.Data <= 232) ||
                 (DirectOutputPatchL_Status.Data >= 201 && DirectOutputPatchL_Status.Data <= 232) ||
                 (SendOutputPatchL_Status.Data >= 201 && SendOutputPatchL_Status.Data <= 232) ||
                 (ReturnOutputPatchL_Status.Data >= 203 && ReturnOutputPatchL_Status.Data <= 234))
                 ((OutputTrim)r).FxPatchedL_Value = 1;
                 else
                     ((OutputTrim)r).FxPatchedL_Value = 0;
             }
        }
        
        /// <summary>
        /// Right-side counterpart, setting the R waves and FX flags on the same control from the
        /// right patch statuses, again testing FX only when waves is not set.
        /// </summary>
        private void UpdateFxIconRight(UserControl r)
        {
            if ((MainOutputPatchR_Status.Data >= 235 && MainOutputPatchR_Status.Data <= 298) ||
                (DirectOutputPatchR_Status.Data >= 233 && DirectOutputPatchR_Status.Data <= 296) ||
                (SendOutputPatchR_Status.Data >= 233 && SendOutputPatchR_Status.Data <= 296) ||
                (ReturnOutputPatchR_Status.Data >= 235 && ReturnOutputPatchR_Status.Data <= 298))
            {
                ((OutputTrim)r).WavesPatchedR_Value = 1;
            }
            else
            {
                ((OutputTrim)r).WavesPatchedR_Value = 0;
                if ((MainOutputPatchR_Status.Data >= 201 && MainOutputPatchR_Status.Data <= 232) ||
                (DirectOutputPatchR_Status.Data >= 201 && DirectOutputPatchR_Status.Data <= 232) ||
                (SendOutputPatchR_Status.Data >= 201 && SendOutputPatchR_Status.Data <= 232) ||
                (ReturnOutputPatchR_Status.Data >= 203 && ReturnOutputPatchR_Status.Data <= 234))
                    ((OutputTrim)r).FxPatchedR_Value = 1;
                else
                    ((OutputTrim)r).FxPatchedR_Value = 0;
            }
        }
        /// <summary>
        /// Translates the reported direct-out source into the code to send. Status 0x0000 (Send)
        /// gives 0x0200, 0x0200 (PreEQ) gives 0x0100, 0x0100 (PreFader) gives 0x0300, 0x0300
        /// (PostFader) gives 0x0000, and any other status gives 0x0000. The event is notified every
        /// time, even when the result matches the previous one.
        /// </summary>
        private void ProcessLeftDirectSource()
        {
            // The ushort passes through Int16 to match the enum's base type. Values above 0x7FFF
            // become negative and fall to the default case.
            MixerSourceSelect myEvent = (MixerSourceSelect)(Int16)(this.DirectOutputAudio_SourceL_Status.Data);
            switch (myEvent)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)0x0200; //DIR OUT = SEND OUT TRACK SRC
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)0x0100; //DIR OUT = PRE EQ TRACK SRC
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)0x0300; //DIR OUT = PRE FADER TRACK SRC
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)0x0000; //DIR OUT = POST FADER TRACK SRC
                    break;
                default:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)0x0000; //POST FADER
                    break;
            }
            DirectOutputAudio_SourceL_Event.NotifySubscriber();
        }
        /// <summary>
        /// Right-side direct-out source, using the same status-to-event table.
        /// </summary>
        private void ProcessRightDirectSource()
        {
            MixerSourceSelect myEvent = (MixerSourceSelect)(Int16)(this.DirectOutputAudio_SourceR_Status.Data);
            switch (myEvent)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)0x0200; //DIR OUT = SEND OUT TRACK SRC
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)0x0100; //DIR OUT = PRE EQ TRACK SRC
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)0x0300; //DIR OUT = PRE FADER TRACK SRC
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)0x0000; //DIR OUT = POST FADER TRACK SRC
                    break;
                default:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)0x0000; //POST FADER
                    break;
            }
            DirectOutputAudio_SourceR_Event.NotifySubscriber();
        }
        /// <summary>
        /// Same status-to-event table for the left send source.
        /// </summary>
        private void ProcessLeftSendSource()
        {

            MixerSourceSelect myEvent = (MixerSourceSelect)(Int16)(this.SendAudio_SourceL_Status.Data);
            switch (myEvent)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceL_Event.Data = (ushort)0x0200; //SEND OUT = SEND OUT TRACK SRC
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceL_Event.Data = (ushort)0x0100; //SEND OUT = PRE EQ TRACK SRC
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceL_Event.Data = (ushort)0x0300; //SEND OUT = PRE FADER TRACK SRC
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceL_Event.Data = (ushort)0x0000; //SEND OUT = POST FADER TRACK SRC
                    break;
                default:
                    SendAudio_SourceL_Event.Data = (ushort)0x0000; //POST FADER
                    break;
            }
            SendAudio_SourceL_Event.NotifySubscriber();
        }
        /// <summary>
        /// Same table for the right send source.
        /// </summary>
        private void ProcessRightSendSource()
        {
            MixerSourceSelect myEvent = (MixerSourceSelect)(Int16)(this.SendAudio_SourceR_Status.Data);
            switch (myEvent)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceR_Event.Data = (ushort)0x0200; //SEND OUT = SEND OUT TRACK SRC
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceR_Event.Data = (ushort)0x0100; //SEND OUT = PRE EQ TRACK SRC
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceR_Event.Data = (ushort)0x0300; //SEND OUT = PRE FADER TRACK SRC
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceR_Event.Data = (ushort)0x0000; //SEND OUT = POST FADER TRACK SRC
                    break;
                default:
                    SendAudio_SourceR_Event.Data = (ushort)0x0000; //POST FADER
                    break;
            }
            SendAudio_SourceR_Event.NotifySubscriber();
        }
        /// <summary>
        /// Labels for values read from a source status; each is sent back as a different code by
        /// the Process...Source methods.
        /// </summary>
        private enum MixerSourceSelect : Int16
        {
            PreFader = 0x0100,
            PostFader = 0x0300,
            PreEQ = 0x0200,
            Send = 0x0000
        }
        //This function is required because gui controls seem to need to run on main thread dispatcher 
        //   and not our surfacetask in this class
        private delegate void UpdateSingleInputGainStatus(UserControl r, int objtype, InputTrimSvIds SvID);
        /// <summary>
        /// Returns true for odd values. 0 and 1 are answered directly, and a negative odd value
        /// leaves a remainder of -1, which is nonzero, so it also counts as odd.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1)
            {
                return true;
            }
            else if (value == 0)
            {
                return false;
            }
            else
            {
                return ((value % 2) != 0);
            }
        }
        /// <summary>
        /// Runs on the control's dispatcher and copies one state variable, chosen by SvID, into the
        /// GUI. It reads the variable's current Data, not a copy taken when the message arrived.
        /// Ids with no case, and the objtype argument, have no effect.
        /// </summary>
        private void UpdateSingleInputTrimControl(UserControl r, int objtype, InputTrimSvIds SvID)
        {


            switch (SvID)
            {
                case InputTrimSvIds.ChannelName:

                    // Mono strips, and stereo strips when MaxMixChannels is 0, use their own
                    // index. In stereo with mix channels, an odd index uses its own entry and an
                    // even index uses the one before it. Strip 5 is named from BusNamesArr[5],
                    // strip 4 from BusNamesArr[3], and strip 0 shows "Error 0003".
                    if (!stereovalue)
                    {
                        if (CurrentStripIndex < MainSurfaceDm.BusNamesArr.Length & CurrentStripIndex >= 0)

                            ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[(int)CurrentStripIndex];
                        else
                        {
                            ((SizableTextControl)r).Text_Value = "Error 0001";
                            Logger.Write("Error 0001");
                        }
                    }

                    else if (BaseObject.MaxMixChannels == 0)
                    {
                        if (CurrentStripIndex < MainSurfaceDm.BusNamesArr.Length & CurrentStripIndex >= 0)
                            ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[(int)CurrentStripIndex];
                        else
                        {
                            ((SizableTextControl)r).Text_Value = "Error 0002";
                            Logger.Write("Error 0002");
                        }
                    }
                    else if (IsOdd(CurrentStripIndex))
                    {
                        if (CurrentStripIndex<MainSurfaceDm.BusNamesArr.Length & CurrentStripIndex>=0)
                            ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[(int)CurrentStripIndex];
                        else
                        {
                            ((SizableTextControl)r).Text_Value = "Error 0002";
                            Logger.Write("Error 0002");
                        }
                    }
                    else
                    {
                        // An even strip needs an index of at least 1 because its name comes from
                        // the entry before it.
                        if ((CurrentStripIndex - 1) < MainSurfaceDm.BusNamesArr.Length & CurrentStripIndex >= 1)
                            ((SizableTextControl)r).Text_Value = MainSurfaceDm.BusNamesArr[CurrentStripIndex - 1];
                        else
                        {
                            ((SizableTextControl)r).Text_Value = "Error 0003";
                            Logger.Write("Error 0003");
                        }

                    }

                    // A null channel name is replaced inside the state variable itself, so later
                    // reads also see "No String". The label then shows it after " : ".
                    if (ChannelSV.Data == null)
                    {
                        ChannelSV.Data = "No String";
                    }

                    ((OutputTrimExtendedWnd)this.inputtrim_wnd).lblIG.Content = " : " + this.ChannelSV.Data;
                  
                    break;
                case InputTrimSvIds.Bus_Mode:
                    {
                        
                        // Both starting values are overwritten by the out parameters.
                        int myBusMode = 4;
                        int stereoVal = 0;

                        ((OutputTrimExtendedWnd)this.inputtrim_wnd).GetBusMode_StereoVal_FromIndex(this.CurrentStripIndex, out myBusMode, out stereoVal);

                        ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnAux.Visibility = System.Windows.Visibility.Visible;
                        ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnGroup.Visibility = System.Windows.Visibility.Visible;
                        ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnMatrix.Visibility = System.Windows.Visibility.Visible;
                        ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnStereo.Visibility = System.Windows.Visibility.Visible;

                        // The selected mode's button is shown at full opacity and the other two at
                        // 0.5. A mode other than AUX, GROUP or MATRIX hides all four buttons and
                        // returns before the stereo settings are touched.
                        if (myBusMode == (int)Dalrivik_SurfaceBusMode.AUX)
                        {
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnAux.Opacity = 1;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnGroup.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnMatrix.Opacity = 0.5;
                        }
                        else if (myBusMode == (int)Dalrivik_SurfaceBusMode.GROUP)
                        {
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnAux.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnGroup.Opacity = 1;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnMatrix.Opacity = 0.5;
                        }
                        else if (myBusMode == (int)Dalrivik_SurfaceBusMode.MATRIX)
                        {
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnAux.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnGroup.Opacity = 0.5;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnMatrix.Opacity = 1;
                        }

                        else
                        {
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnAux.Visibility = System.Windows.Visibility.Hidden;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnGroup.Visibility = System.Windows.Visibility.Hidden;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnMatrix.Visibility = System.Windows.Visibility.Hidden;
                            ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnStereo.Visibility = System.Windows.Visibility.Hidden;
                            return;

                        }
                            // A positive stereoVal marks the bus as stereo on the large control
                            // and shows the second button stack. Zero or a negative value
                            // collapses the stack so it takes no layout space.
                            if (stereoVal > 0)
                            {
                                ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnStereo.Opacity = 1;
                                ((OutputTrimExtendedWnd)this.inputtrim_wnd).OutputTrimLargeCtrl.StereoValue_Value = true;
                                ((OutputTrimExtendedWnd)this.inputtrim_wnd).stckAllButtons_2.Visibility = System.Windows.Visibility.Visible;

                         }
                        else
                            {
                                ((OutputTrimExtendedWnd)this.inputtrim_wnd).btnStereo.Opacity = 0.5;
                                ((OutputTrimExtendedWnd)this.inputtrim_wnd).OutputTrimLargeCtrl.StereoValue_Value = false;
                                ((OutputTrimExtendedWnd)this.inputtrim_wnd).stckAllButtons_2.Visibility = System.Windows.Visibility.Collapsed;
                         
                            }
                    

                    }
                    break;
                   
                // Insert and insert-enable statuses for each side are copied to the control as
                // ints.
                case InputTrimSvIds.Insert_Status:
                    ((OutputTrim)r).InsertSV_Value = (int)this.Insert_StatusSV.Data;
                    break;
                case InputTrimSvIds.InsertReturnR_Status:
                    ((OutputTrim)r).InsertSVRight_Value = (int)this.InsertRight_StatusSV.Data;
                    break;
                case InputTrimSvIds.InsertEnable_Status:

                    ((OutputTrim)r).InsertEnableSV_Value = (int)this.InsertEnable_StatusSV.Data;
                    break;
                case InputTrimSvIds.InsertReturnEnableR_Status:
                    ((OutputTrim)r).InsertEnableSVRight_Value = (int)this.InsertEnableRight_StatusSV.Data;
                    break;
                // The send trim status updates the control and also resends all four left patch
                // numbers to SocketAssignController when one exists.
                case InputTrimSvIds.SendTrim_Status:
                    ((OutputTrim)r).DirectOutSV_Value = (float)this.DirectOut_StatusSV.Data;
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(this.MainAudioPatchLeft,
                            this.ReturnAudioPatchLeft,
                            this.SendOutputAudioPatchLeft,
                            this.DirectOutputAudioPatchLeft);
                    break;
                case InputTrimSvIds.SendtrinmR_Status:
                    ((OutputTrim)r).DirectOutSVRight_Value = (float)this.DirectOutRight_StatusSV.Data;
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupRightOutputPatch(this.MainAudioPatchRight,
                            this.ReturnAudioPatchRight,
                            this.SendOutputAudioPatchRight,
                            this.DirectOutputAudioPatchRight);
                    break;
                // process output patch state changes
                case InputTrimSvIds.MainOutputPatchL_Status:
                    // Each left patch status refreshes the FX and waves icons, then passes all
                    // four left patch numbers to SetupLeftOutputPatch, not only the one that
                    // changed.
                    UpdateFxIconLeft(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(this.MainAudioPatchLeft,
                            this.ReturnAudioPatchLeft,
                            this.SendOutputAudioPatchLeft,
                            this.DirectOutputAudioPatchLeft);
                    break;
                case InputTrimSvIds.SendPatchL_Status:
                    UpdateFxIconLeft(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(this.MainAudioPatchLeft,
                            this.ReturnAudioPatchLeft,
                            this.SendOutputAudioPatchLeft,
                            this.DirectOutputAudioPatchLeft);
                    break;
                case InputTrimSvIds.InsertReturnPatchL_Status:
                    UpdateFxIconLeft(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(this.MainAudioPatchLeft,
                            this.ReturnAudioPatchLeft,
                            this.SendOutputAudioPatchLeft,
                            this.DirectOutputAudioPatchLeft);
                    break;

                // process output patch state changes right
                case InputTrimSvIds.MainOutputPatchR_Status:
                    // Right patches do the same through UpdateFxIconRight and
                    // SetupRightOutputPatch.
                    UpdateFxIconRight(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupRightOutputPatch(this.MainAudioPatchRight,
                            this.ReturnAudioPatchRight,
                            this.SendOutputAudioPatchRight,
                            this.DirectOutputAudioPatchRight);
                    break;
                case InputTrimSvIds.DirectOutputPatchR_Status:
                    UpdateFxIconRight(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupRightOutputPatch(this.MainAudioPatchRight,
                            this.ReturnAudioPatchRight,
                            this.SendOutputAudioPatchRight,
                            this.DirectOutputAudioPatchRight);
                    break;
                // The left direct-out patch case sits among the right-side cases but follows the
                // left path.
                case InputTrimSvIds.DirectOutputPatchL_Status:
                    UpdateFxIconLeft(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupLeftOutputPatch(this.MainAudioPatchLeft,
                            this.ReturnAudioPatchLeft,
                            this.SendOutputAudioPatchLeft,
                            this.DirectOutputAudioPatchLeft);
                    break;

                case InputTrimSvIds.SendPatchR_Status:
                    UpdateFxIconRight(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupRightOutputPatch(this.MainAudioPatchRight,
                            this.ReturnAudioPatchRight,
                            this.SendOutputAudioPatchRight,
                            this.DirectOutputAudioPatchRight);
                    break;

                case InputTrimSvIds.InsertReturnPatchR_Status:
                    UpdateFxIconRight(r);
                    if (this.MySurfaceDm.SocketAssignController != null) this.MySurfaceDm.SocketAssignController.SetupRightOutputPatch(this.MainAudioPatchRight,
                            this.ReturnAudioPatchRight,
                            this.SendOutputAudioPatchRight,
                            this.DirectOutputAudioPatchRight);
                    break;
                // process output patch name changes
                case InputTrimSvIds.MainOutputPatchNameL_Status:
                    // Each name case replaces a null with "No String" in the state variable before
                    // copying it to the control.
                    if (this.MainOutputNameL_Status.Data == null)
                    {
                        this.MainOutputNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).MainOutNameL_Value = MainOutputNameL_Status.Data;
                    break;

                case InputTrimSvIds.MainOutputNameR_Status:
                    if (this.MainOutputNameR_Status.Data == null)
                    {
                        this.MainOutputNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).MainOutputNameR_Value = MainOutputNameR_Status.Data;
                    break;

                case InputTrimSvIds.SendPatchNameL_Status:

                    if (this.SendPatchNameL_Status.Data == null)
                    {
                        this.SendPatchNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).SendOutputNameL_Value = SendPatchNameL_Status.Data;
                    break;

                case InputTrimSvIds.SendPatchNameR_Status:
                    if (this.SendPatchNameR_Status.Data == null)
                    {
                        this.SendPatchNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).SendOutputNameR_Value = SendPatchNameR_Status.Data;
                    break;

                case InputTrimSvIds.InsertReturnPatchNameL_Status:
                    if (this.InsertReturnPatchNameL_Status.Data == null)
                    {
                        this.InsertReturnPatchNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).ReturnNameL_Value = InsertReturnPatchNameL_Status.Data;
                    break;

                case InputTrimSvIds.InsertReturnPatchNameR_Status:
                    if (this.InsertReturnPatchNameR_Status.Data == null)
                    {
                        this.InsertReturnPatchNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).ReturnNameR_Value = InsertReturnPatchNameR_Status.Data;
                    break;
                case InputTrimSvIds.DirectOutPatchNameL_Status:
                    if (this.DirectOutPatchNameL_Status.Data == null)
                    {
                        this.DirectOutPatchNameL_Status.Data = "No String";
                    }
                    ((OutputTrim)r).DirectOutputNameL_Value =  DirectOutPatchNameL_Status.Data;
                    break;

                case InputTrimSvIds.DirectOutPatchNameR_Status:
                    if (this.DirectOutPatchNameR_Status.Data == null)
                    {
                        this.DirectOutPatchNameR_Status.Data = "No String";
                    }
                    ((OutputTrim)r).DirectOutputNameR_Value = DirectOutPatchNameR_Status.Data;
                    break;

                // Trim and gain statuses are copied to the control as floats.
                case InputTrimSvIds.InsertReturnTrim_Status:
                    ((OutputTrim)r).ReturnTrimSV_Value = (float)this.ReturnTrim_StatusSV.Data;
                    break;
                case InputTrimSvIds.InsertReturnTrimR_Status:
                    ((OutputTrim)r).ReturnTrimSVRight_Value = (float)this.ReturnTrimRight_StatusSV.Data;
                    break;
                case InputTrimSvIds.InputTrim_Gain_Status:
                    ((OutputTrim)r).TrimSV_Value = (float)this.InputTrim_Gain_StatusSV.Data;
                    break;

                case InputTrimSvIds.InputTrim_GainR_Status:
                    ((OutputTrim)r).TrimSVright_Value = (float)this.InputTrim_GainRight_StatusSV.Data;
                    break;

                // Source statuses reach the control as the raw reported codes, without the
                // translation used when sending events.
                case InputTrimSvIds.DirectOutputAudio_SourceL_Status:
                    ((OutputTrim)r).DirectOutSrcLeft_Value = this.DirectOutputAudio_SourceL_Status.Data;
                    break;

                case InputTrimSvIds.DirectOutputAudio_SourceR_Status:
                    ((OutputTrim)r).DirectOutSrcRight_Value = this.DirectOutputAudio_SourceR_Status.Data;
                    break;

                case InputTrimSvIds.SendAudio_SourceL_Status:
                    ((OutputTrim)r).SendSrcLeft_Value = this.SendAudio_SourceL_Status.Data;
                    break;

                case InputTrimSvIds.SendAudio_SourceR_Status:
                    ((OutputTrim)r).SendSrcRight_Value = this.SendAudio_SourceR_Status.Data;
                    break;

                default:
                    break;
            }
        }
        #endregion

    }
}
