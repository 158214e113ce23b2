using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galritra.Data;
using SharedResources;
using Galritra.Messages;
using System.Windows.Threading;
using System.Threading;
using Galritra.Objects.StateVariablesIds;


namespace Galritra.Objects
{
    public class EncoderSwObj : SwitchObj
    {
        public enum EncoderModes : short
        {
            Frequency,
            Q,
            Percentage,
            Gain,
            dBGain,
            Pan,
            MicGain,
            Delay,
            FXDelay,
            Trim,
            DynAttack,
            DynRelease,
            DynRatio,
            Switch,
            // Encoder laws the main surface names; the setter has no table for them.
            EncCoarse,
            EncFine,
            EncGain,
            EncSwModMinMax,
            EncSwModMinMaxLin,
            EncSwModMinMaxLinFine,
            EncSwModMinMaxLog,
            EncSwModMinMaxLogFine,
            EncSwModMinMaxWrap,
            EncSwModToggle,
            EncSwModVintage,
            Frac,
            KNEE,
            Linear,
            Log,
            Rate,
            THRESHOLD,
            Time,
            Width,
            WrapIncrement
        }

        private DeviceManager MyDm; // copy of device manager for events
        private uint MaxValue; // max encoder table position allowed
        private uint MinValue; // min encoder table position allowed
        private dynamic ChangedD; // dynamic to hold changed state var
        private dynamic PositionD; // dynamic to hold position state var
        private bool rev; // indicates if Encoder position is reverse or forward 
        private EncoderModes _EncoderMode; // private prop for EncoderMode
        private static readonly Mutex MoveMutex = new Mutex(); // object to helpt lock down threads

        // sv for the change property of the encoder
        private dynamic ChangedSv = new StateVarsGain(0f,false,false);
        // sv for the position property of the encoder
        private dynamic PositionSv = new StateVarsGain(0f,false,false);
        // Sv for the Encoder types of the encoder
        private StateVarsSwitch EncoderTypeSv = new StateVarsSwitch(0,false,false);
        // sv for the change property for the roll switch of the encoder
        private StateVarsSwitch RollSwitchSv = new StateVarsSwitch(0,false,false);

        // Encoder position mapping table
        private Dictionary<uint, float> DataTable = new Dictionary<uint, float>();

        // Encoder position reverse mapping table
        private Dictionary<float, uint> ReverseDataTable = new Dictionary<float, uint>();

        // Flag to allow Motion to compute position
        // used to stop encoder motion while switch pressed as balance of encoder and switch chattering was to dificult.
        private bool CanMove = true; 

        // Determines the amount of rounding dependent on the encoderMode property.
        private int DecimalstoRound = 2;

        // Roll switch timer prop 
        public int MaxRoll { get; set; }
        // Times encoder expiry if switch prssed too long without releasing.
        public readonly DispatcherTimer RollbackTimer = new DispatcherTimer();
        // Flag to allow updating of data
        private bool UserMovedEncoder;

        // Flag to assertain if the necessary values have been updated
        private bool UpdateDone = false;

        // private varialb le for lock.
        private bool m_lock = false;

        // property to lock the encoder.
        public override bool IsLocked
        {
            get
            {
                return m_lock;
            }
            set
            {
                m_lock = value;
            }
        }

        // Encoder matps current position to parameter values to set.
        private uint CurrentPosition ;

        // Speed of encoder at different positions. 
        private short[] SpeedBand ;
        // Speed multiplier for encoder at different positions.
        private short[] SpeedControl;

        // dummy encoder flag for cal
        private readonly bool dummy = false;

        // HardwareFlag
        private byte HardwareFlag {get; set; }

        /// <summary>
        /// Factory method to create an encoder switch object.
        /// </summary>
        /// <param name="dm">Device manager</param>
        /// <param name="handle">Handle of the object</param>
        /// <param name="name">Name of the object</param>
        /// <returns>The new encoder switch object</returns>
        public static EncoderSwObj Factory(DeviceManager dm, ushort handle, string name)
        {
            // The handle and name are set straight after construction.
            return new EncoderSwObj(dm) { Handle = handle, Name = name };
        }

        // private constructor to force use of Factory Method
        private EncoderSwObj(DeviceManager dm)
            : base(dm)
        {
            // to allow access to dm in events.
            MyDm = dm;

            // Add EncoderType to SvMap
            SvMap.Add((ushort)StateVariableIDs.EncoderSvIds.Position, PositionSv);
            SvMap.Add((ushort)StateVariableIDs.EncoderSvIds.Changed, ChangedSv);
            SvMap.Add((ushort)StateVariableIDs.EncoderSvIds.EncoderType, EncoderTypeSv);
            SvMap.Add((ushort)StateVariableIDs.EncoderSvIds.RollSwitch, RollSwitchSv);

            // Default speed band for encoders.
            SpeedBand = new short[] { 0, 300, 600, 800, 1000 };

            // default speed for positions of encoder.
            SpeedControl = new short[] { 1, 2, 5, 10 };

            // set the ChangedD and PositionD up so that they reflect the ChangedSV and the PositionSV  
            PositionD = new StateVarsGain(0f, false, false);
            // These holders start as gain state vars and are replaced whenever EncoderMode is set.
            ChangedD = new StateVarsGain(0f, false, false);

            // Make this object the parent of every state var.
            foreach (KeyValuePair<ushort, StateVars> kv in SvMap)
            {
                // The state vars are handled as dynamic here because Parent is set through the
                // runtime type.
                dynamic sv = kv.Value;
                sv.Parent = this;
            }

            //Add value changed SS funciton to the Sv Function map.
            SvFunctionMap.Add((ushort)StateVariableIDs.EncoderSvIds.Position, UpdatePositionFunction);
            SvFunctionMap.Add((ushort)StateVariableIDs.EncoderSvIds.RollSwitch, UpdateRollSwitch);


            // Add Encoder Timer for the roll switch to know when its expired
            RollbackTimer.Interval = TimeSpan.FromMilliseconds(2000);
            // The timer is created once and only ever stopped and restarted, so its two-second
            // interval is fixed for the object's lifetime.
            RollbackTimer.Tick += new EventHandler(RollbackTimerCallback);
        }

        /// <summary>
        /// Adds the Encoder Maps to the DataTable and ReverseDataTable dictionary, and assert the direction of the Encoder.
        /// </summary>
        /// <param name="ReverseTable">Incoming ReverseDataTable dictionary</param>
        /// <param name="Table">Incoming DataTable dictionary</param>
        public void AddEncoderMaps(Dictionary<float, uint> ReverseTable, Dictionary<uint, float> Table)
        {
            //Update Data Tables and base class references
            DataTable = Table; // set the encoderMap
            // The tables are replaced by reference and not copied, and any later EncoderMode set
            // overrides them.
            ReverseDataTable = ReverseTable; // set the reverse map

            // Determine the direction Forward/Backwards.
            CheckDirection();
        }

        /// <summary>
        /// Sets the minimum and maximum values allowed for the encoder.
        /// </summary>
        /// <param name="minimum">Minimum allowed</param>
        /// <param name="maximum">Maximum allowed</param>
        public void SetMinMaxValues(float minimum, float maximum)
        {
            if (!dummy)
            {
                // TryGetValue sets the out value to 0 on a miss, so a minimum or maximum that is
                // not in the table becomes position 0.
                ReverseDataTable.TryGetValue(minimum, out MinValue);
                ReverseDataTable.TryGetValue(maximum, out MaxValue);
                // Direction is recomputed because the new limits may be swapped or may span values
                // in the opposite order.
                CheckDirection();
            }
        }

        /// <summary>
        /// Determines the data vars to use for the encoder.
        /// </summary>
        public EncoderModes EncoderMode
        {
            get
            {
                return _EncoderMode;
            }
            set
            {
                _EncoderMode = value;
                // The mode's numeric value is published through the EncoderType state var as a
                // byte.
                EncoderTypeSv.Data = (byte)(short)EncoderMode;
                // Moves are held back until the next Position update confirms a value for the new
                // mode.
                UpdateDone = false;
                // Select the required mapping table and default state vars, with a decimalstoround value.
                switch (EncoderMode)
                {
                    case EncoderModes.Frequency:
                        {
                            DataTable = DspDriver.SurfaceEqFreqMap;
                            ReverseDataTable = DspDriver.RevSurfaceEqFreqMap;
                            // The position and changed holders are rebuilt with the type that fits
                            // the mode, carrying over the current data.
                            PositionD = new StateVarsFreq(PositionSv.Data);
                            ChangedD = new StateVarsFreq(ChangedSv.Data);
                            DecimalstoRound = 2;
                            break;
                        }
                    case EncoderModes.Q:
                        {
                            DataTable = DspDriver.SurfaceEqQMap;
                            ReverseDataTable = DspDriver.RevSurfaceEqQMap;
                            PositionD = new StateVarsQ(PositionSv.Data);
                            ChangedD = new StateVarsQ(ChangedSv.Data);
                            DecimalstoRound = 2;
                            break;
                        }

                    case EncoderModes.Percentage:
                        {
                            DataTable = DspDriver.SurfacePercentageMap;
                            ReverseDataTable = DspDriver.RevSurfacePercentageMap;
                            PositionD = new StateVarsPercentage(PositionSv.Data);
                            ChangedD = new StateVarsPercentage(ChangedSv.Data);
                            DecimalstoRound = 0;
                            break;
                        }

                    case EncoderModes.Gain:
                        {
                            DataTable = DspDriver.SurfaceBusGainMap;
                            ReverseDataTable = DspDriver.RevSurfaceBusGainMap;
                            PositionD = new StateVarsGain(PositionSv.Data);
                            ChangedD = new StateVarsGain(ChangedSv.Data);
                            DecimalstoRound = 1;
                            break;
                        }
                    case EncoderModes.dBGain:
                        {
                            DataTable = DspDriver.SurfaceGain1dBMap;
                            ReverseDataTable = DspDriver.RevSurfaceGain1dBMap;
                            PositionD = new StateVarsGain(PositionSv.Data);
                            ChangedD = new StateVarsGain(ChangedSv.Data);
                            DecimalstoRound = 1;
                            break;
                        }
                    case EncoderModes.Pan:
                        {
                            DataTable = DspDriver.SurfaceBusPanMap;
                            ReverseDataTable = DspDriver.RevSurfaceBusPanMap;
                            PositionD = new StateVarsDegree(PositionSv.Data);
                            ChangedD = new StateVarsDegree(ChangedSv.Data);
                            DecimalstoRound = 0;
                            break;
                        }
                    case EncoderModes.MicGain:
                        {
                            DataTable = DspDriver.SurfaceMicGainMap;
                            ReverseDataTable = DspDriver.RevSurfaceMicGainMap;
                            PositionD = new StateVarsGain(PositionSv.Data);
                            ChangedD = new StateVarsGain(ChangedSv.Data);
                            DecimalstoRound = 1;
                            break;
                        }
                    case EncoderModes.Trim:
                        {
                            // Trim uses the same bus gain table as Gain.
                            DataTable = DspDriver.SurfaceBusGainMap;
                            ReverseDataTable = DspDriver.RevSurfaceBusGainMap;
                            PositionD = new StateVarsGain(PositionSv.Data);
                            ChangedD = new StateVarsGain(ChangedSv.Data);
                            DecimalstoRound = 1;
                            break;
                        }
                    case EncoderModes.Delay:
                        {
                            DataTable = DspDriver.SurfaceInputDelayMap;
                            ReverseDataTable = DspDriver.RevSurfaceInputDelayMap;
                            PositionD = new StateVarsTime(PositionSv.Data);
                            ChangedD = new StateVarsTime(ChangedSv.Data);
                            DecimalstoRound = 0;
                            break;
                        }
                    case EncoderModes.FXDelay:
                        {
                            DataTable = DspDriver.SurfaceFXDelayMap;
                            ReverseDataTable = DspDriver.RevSurfaceFXDelayMap;
                            PositionD = new StateVarsTime(PositionSv.Data);
                            ChangedD = new StateVarsTime(ChangedSv.Data);
                            DecimalstoRound = 0;
                            break;
                        }
                    case EncoderModes.DynAttack:
                        {
                            DataTable = DspDriver.SurfaceDynAttackTimeMap;
                            ReverseDataTable = DspDriver.RevSurfaceDynAttackTimeMap;
                            PositionD = new StateVarsTime(PositionSv.Data);
                            ChangedD = new StateVarsTime(ChangedSv.Data);
                            DecimalstoRound = 1;
                            break;
                        }
                    case EncoderModes.DynRelease:
                        {
                            DataTable = DspDriver.SurfaceDynReleaseTimeMap;
                            ReverseDataTable = DspDriver.RevSurfaceDynReleaseTimeMap;
                            PositionD = new StateVarsTime(PositionSv.Data);
                            ChangedD = new StateVarsTime(ChangedSv.Data);
                            DecimalstoRound = 1;
                            break;
                        }
                    case EncoderModes.DynRatio:
                        {
                            DataTable = DspDriver.SurfaceDynRatioMap;
                            ReverseDataTable = DspDriver.RevSurfaceDynRatioMap;
                            PositionD = new StateVarsRatio(PositionSv.Data);
                            ChangedD = new StateVarsRatio(ChangedSv.Data);
                            DecimalstoRound = 1;
                            break;
                        }
                    case EncoderModes.Switch:
                        {
                            DataTable = DspDriver.SurfacePercentageMap;
                            ReverseDataTable = DspDriver.RevSurfacePercentageMap;
                            // Switch mode holds byte data. The moved method relies on that to tell
                            // this mode apart.
                            PositionD = new StateVarsSwitch((byte)PositionSv.Data, false, false);
                            ChangedD = new StateVarsSwitch((byte)ChangedSv.Data, false, false);
                            DecimalstoRound = 0;
                            break;
                        }

                }

                

                // set the minimum value
                MinValue = 0;
                // set the maximum value depending on the mapping table selected.
                MaxValue = (uint)ReverseDataTable.Count - 1;

                // determine if the mapping table is forward or reverse.
                CheckDirection();
               
            }
        }

        /// <summary>
        /// Called to set the Roll switch Number of options. 
        /// </summary>
        /// <param name="NumberofOptions">Desired number of options to allow switch to roll over.</param>
        public void SetEncoderRollSwitch(int NumberofOptions)
        {
            SwitchModeSV.Data = (byte)SwitchModes.EncoderRoll;
            MaxRoll = NumberofOptions;
            // When the option count shrinks below the current roll value, the value resets to zero
            // and subscribers are told.
            if (RollSwitchSv.Data > (byte)MaxRoll)
            {
                RollSwitchSv.Data = 0;
                RollSwitchSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Rollswitch timeout event, in this case all it will do is roll back the 
        /// Roll switch value to zero.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RollbackTimerCallback(object sender, EventArgs e)
        {
            Console.WriteLine("Roll Switch");
            // Stop the timer to make sure it only gets called once.
            RollbackTimer.Stop();
            // The logic has the possibilty of getting in a weird state where it will call back after 
            // the unit has been destroyed, those the need for the if condition.
            if (MaxRoll > 0)
            {
                RollSwitchSv.Data = 0;
                RollSwitchSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Last place for messages to get to from the device manager.
        /// </summary>
        /// <param name="message">incoming message</param>
        /// <returns>parameter used by device manager</returns>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                        {
                            ushort id = message.SvParamID;     // get sv param being addressed
                            StateVars vars;
                            // If the id is not in SvMap, vars is null when passed to
                            // DecodeMessage.
                            SvMap.TryGetValue(id, out vars);
                            DecodeMessage(message, vars);     // decode and stash

                            CommandHandler ch;
                            SvFunctionMap.TryGetValue(id, out ch); // value changed function required after decoding message
                            // Only ids with a registered handler trigger one. Both Position and
                            // RollSwitch have one.
                            if (ch != null) ch(id);
                        }
                        break;
                    case Message.eMsgType.DataFloatMsg:
                        {
                            ushort id = message.SvParamID;     // get sv param being addressed
                            StateVars vars;
                            SvMap.TryGetValue(id, out vars);
                            DecodeMessage(message, vars);     // decode and stash

                            // A float message addressed to HardwareFlag is marked as moved by the
                            // user.
                            if (HardwareFlag == message.DestHandle)
                            {
                                UserMovedEncoder = true;
                            }

                            CommandHandler ch;
                            SvFunctionMap.TryGetValue(id, out ch); // value changed function required after decoding message
                            if (ch != null) ch(id);
                        }
                        break;
                    default:
                        // Message types other than data are left to the switch base class.
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }
            // The return value is always 0, including after an error.
            return 0;
        }

        /// <summary>
        /// Event handler for hardware events for this surface control.
        /// </summary>
        /// <param name="DataBlock">hardware provided data</param>
        /// <param name="HardwareEvent">hardware event id</param>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            try
            {
                // While locked, every hardware event is ignored, including the rollback timer
                // restart.
                if (!IsLocked)
                {
                    // Restarting on every event means the roll value falls back to zero only after
                    // two seconds with no activity at all, not two seconds after the first press.
                    RollbackTimer.Stop();
                    RollbackTimer.Start();
                    if (HardwareEvent >= HardwareEventIds.SwitchUpBegin && HardwareEvent <= HardwareEventIds.SwitchUpEnd)
                    {
                        switch (SwitchModeSV.Data)
                        {
                            case (byte)SwitchModes.EncoderRoll:
                                {
                                    // A first data byte of 1 means pressed. Any other value is
                                    // treated as a release.
                                    if (DataBlock[0] == 1)
                                    {
                                        // Dial movement is blocked from press until release, so
                                        // turning the knob while the switch is held does not
                                        // change the value.
                                        CanMove = false;
                                        Console.WriteLine("Switch {0} Pressed", Name);
                                        StateVars pressed;
                                        SvMap.TryGetValue((ushort)StateVariableIDs.SwitchSvIds.Pressed, out pressed);
                                        pressed.NotifySubscriber();
                                        PressAndHoldTimer.Start();
                                        // The roll value wraps around. With MaxRoll 3, presses
                                        // give 1, 2, 0, 1 and so on. With MaxRoll 0 or 1, every
                                        // press leaves it at 0.
                                        if (RollSwitchSv.Data < MaxRoll - 1) // triggered button
                                        {
                                            RollSwitchSv.Data++;
                                        }
                                        else
                                        {
                                            RollSwitchSv.Data = 0;
                                        }
                                        RollSwitchSv.NotifySubscriber();
                                    }
                                    else
                                    {
                                        Console.WriteLine("Switch {0} released", Name);
                                        StateVars released;
                                        SvMap.TryGetValue((ushort)StateVariableIDs.SwitchSvIds.Released, out released);
                                        released.NotifySubscriber();
                                        PressAndHoldTimer.Stop();
                                        CanMove = true;
                                    }
                                }
                                break;
                            // Switch modes other than roll are handled by the base switch logic.
                            default:
                                base.HardwareEvent(DataBlock, HardwareEvent);
                                break;
                        }
                    }
                    // This relies on the clockwise and counter-clockwise ids bounding the dial
                    // event range. Direction itself comes from the sign in DataBlock.
                    if (HardwareEvent >= HardwareEventIds.DialMovedCW && HardwareEvent <= HardwareEventIds.DialMovedCCW)
                    {
                        if (CanMove)
                        {
                            moved(DataBlock);
                        }
                    }

                }
             
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }
         }

        /// <summary>
        /// Encoder moved logic, this is where the encoder detection logic is and associated changes.
        /// This is a single threaded logic so that the SS message that gets sent back is the same 
        /// as the one that got sent by he user.
        /// </summary>
        /// <param name="DataBlock">Block containing the amount of movement and direction from surface.</param>
        public void moved(byte[] DataBlock)
        {
            
            // Don't update anything if this is a dummy control.
            if (dummy) return;

            // Moves are ignored after a mode change until a Position update arrives and
            // UpdatePositionFunction sets UpdateDone. Otherwise the step would start from a
            // position value that belongs to the previous mode.
            if (!UpdateDone) return;

           // Grab Move Mutex to single thread the excution of this logic, and prevent nonsense.
            MoveMutex.WaitOne();
            try
            {
                // get the current parameter value from the state var
                var vars = (float)Math.Round(PositionSv.Data, DecimalstoRound);
                // The value is not a table key, so snap it to a nearby table position before
                // applying the step.
                if( ! ReverseDataTable.TryGetValue(vars, out CurrentPosition)  )
                {
                    //Handling if parameter value is different from mapping value
                    KeyValuePair<float, uint> minEntry = ReverseDataTable.ElementAt(0);
                    KeyValuePair<float, uint> maxEntry = ReverseDataTable.ElementAt(ReverseDataTable.Count - 1);

                    float minParamValue = minEntry.Key;
                    float maxParamValue = maxEntry.Key;
                 

                    // A value below the first entry maps to the first entry. A value at or above
                    // the last entry maps to the last entry.
                    if (PositionSv.Data < minParamValue) 
                        CurrentPosition = minEntry.Value;
                    else if (PositionSv.Data >= maxParamValue)
                        CurrentPosition = maxEntry.Value;
                    else
                    {
                        //Search the Reverse Data Table
                        for (int i = 0; i < ReverseDataTable.Count; i++)
                        {
                            // Entries are walked in enumeration order. The first key greater than
                            // the value selects the entry before it, so a value that falls between
                            // two keys takes the lower one.
                            KeyValuePair<float, uint> entry = ReverseDataTable.ElementAt(i);
                            float key = entry.Key;

                            if (PositionSv.Data<key)
                            {
                                // At i == 0 there is no previous entry, so the current entry is
                                // used.
                                if (i == 0)
                                    entry = ReverseDataTable.ElementAt(i);
                                else if (i > ReverseDataTable.Count() )
                                    entry = ReverseDataTable.ElementAt(ReverseDataTable.Count() ); 
                                else
                                    entry = ReverseDataTable.ElementAt(i-1);


                                // The key came from the table, so this lookup finds it. If it did
                                // not, the move is dropped without sending anything.
                                if (!ReverseDataTable.TryGetValue(entry.Key, out CurrentPosition))
                                {
                                    Console.WriteLine("Value out of Range for Encoder");
                                    return;
                                }
                                    break;
                            }
                        }
                    }
                }

                // Get Add or subtract value depending on direction
                var tempPosition = (int)CurrentPosition;
                // Two bytes form one signed 16-bit step count, with DataBlock[1] as the high byte
                // and DataBlock[0] as the low byte. For example, {0x03,0x00} gives +3 and
                // {0xFE,0xFF} gives -2.
                var tempValue = (short)(DataBlock[1] << 8);
                tempValue |= DataBlock[0];
                // When rev is true, parameter values rise with table position, so a positive step
                // count adds. Otherwise the step count is subtracted.
                if (rev) tempPosition += tempValue;
                else tempPosition -= tempValue;

                // Check if the result is above the minimum or maximum and make sure we are in range
                if (tempPosition > MaxValue) CurrentPosition = (uint)MaxValue;
                else if (tempPosition < MinValue) CurrentPosition = (uint)MinValue;
                else CurrentPosition = (uint)tempPosition;

                // find the parameter value for the incrimented value
                float cv;
                // If CurrentPosition has no entry, cv stays 0.
                DataTable.TryGetValue(CurrentPosition, out cv);

                // check if state var is not dynamic
                if (ChangedD.Data.GetType() == typeof(byte))
                {

                    // update static changed object
                    ChangedSv.Data = (byte)cv;
                    ChangedD.Data = (byte)cv;
                    ChangedD.SubscriberList = ChangedSv.SubscriberList;
                    ChangedD.Parent = ChangedSv.Parent;
                }
                else
                {
                    // update data accordingly
                    ChangedSv.Data = cv;
                    // In the other modes ChangedD becomes the same object as ChangedSv, so the
                    // NotifySubscriber call below sends ChangedSv itself.
                    ChangedD = ChangedSv;
                }

                // send changed data across network
                ChangedD.NotifySubscriber();

                // release mutex
                MoveMutex.ReleaseMutex();
            }

            // possible dynamic cast issue
            catch (Exception ex)
            {
                // Errors here, including failed dynamic binding, are logged and the move is
                // dropped. The mutex is still released.
                Console.WriteLine("Dynamic cast may have failed to compile at runtime.");
                Console.WriteLine(ex);

                // release mutex on return
                MoveMutex.ReleaseMutex();
            }

        }

        /// <summary>
        /// Called at update confirmation to arrange some data after the update is done should something happen. 
        /// This is because P8 does not send a position update along with a Changed Update back. 
        /// </summary>
        /// <param name="ID">Incoming Message ID for position</param> 
        private void UpdatePositionFunction(ushort ID)
        {
            StateVars temp;
            SvMap.TryGetValue(ID, out temp);
            // Subscribers are told of the new position, because the other side sends no position
            // update together with a Changed update.
            temp.NotifySubscriber();
            // Encoder moves become possible from here on.
            UpdateDone = true;
        }

        /// <summary>
        /// Called at update confirmation to arrange some data after the update is done should something happen. 
        /// Same reasoning as UpdatePositionFunction.
        /// </summary>
        /// <param name="ID">Incoming Message ID for RollSwitch</param>
        private void UpdateRollSwitch(ushort ID)
        {
            StateVars temp;
            SvMap.TryGetValue(ID, out temp);
            temp.NotifySubscriber();
        }

        /// <summary>
        /// Determines if the mapping table is forward or reverse, and sets a flag to indicate the Position to mapping association. 
        /// </summary>
        private void CheckDirection()
        {
            float first, second;
            // sometimes the final output is reversed since the range was set in reverse.
            if (MinValue > MaxValue)
            {
                var temp = MinValue;
                MinValue = MaxValue;
                MaxValue = temp;
            }
            DataTable.TryGetValue(MinValue, out first);
            DataTable.TryGetValue(MaxValue, out second);
            // If the value at MinValue is greater than the value at MaxValue, values fall as
            // position rises and rev is false. Equal values give rev true.
            if (first > second) rev = false;
            else rev = true;
        }

        /// <summary>
        /// Checks the speed of the encoder at different positions. 
        /// </summary>
        /// <param name="CurPos">CurrentPosition of the encoder</param>
        /// <returns>Speed multiplier to use.</returns>
        private short CheckSpeed(uint CurPos)
        {
            // A null or empty band array means no speed scaling.
            if (SpeedBand == null) // no speed band just increment normally
                return 1; 
            if (SpeedBand.Length != 0)
            {
                // find the speed band
                for (int i = 0; i < SpeedBand.Length - 1; i++)
                {
                    // Band edges are inclusive, so the lower band wins at a shared edge. For
                    // example, position 300 gives 1, position 450 gives 2, and position 900 gives
                    // 10. Positions above the last band edge return 1.
                    if (CurPos >= SpeedBand[i] && CurPos <= SpeedBand[i + 1])
                        return SpeedControl[i];
                }
            }
            return 1; // by default increment normally
        }
    }
}
