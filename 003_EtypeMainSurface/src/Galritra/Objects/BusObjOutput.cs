namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using MelriRa.GUIControls;
    using Etype_MainSurface;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Galritra;
    using Galritra.Messages;

    /// <summary>
    /// class for an output bus object on the mainsurface level
    /// </summary>	
    public class BusObjOutput : SurfaceObject
    {
        /// <summary>
        /// Delegate for handling the assignment functions in this object when the bus sdoes a change
        /// Is meant to be over ridden in the parent class inherting this class.
        /// </summary>
        /// <param name="SvID">The id of the StateVariable that was modified.</param>
        public delegate void BusCommandHandler(ushort SvID);

        /// <summary>
        /// Enum for the different encoders on  the mixing surface
        /// </summary>
        public enum BusEncoders : ushort
        {
            Dummy1 = 0,
            Dummy2 = 1,
            Dummy3 = 2,
            Dummy4 = 3,
            /// <summary>
            /// Bus1 is 4 here, one higher than in BusObj; no member of this class reads these
            /// values.
            /// </summary>
            Bus1 = 4,
            Bus2 = 5,
            Bus3 = 6,
            Bus4 = 7,
            Bus5 = 8,
            Bus6 = 9,
            Bus7 = 10,
            Bus8 = 11,
        }

        /// <summary>
        /// what 0f the data read from on the bus config parameters does the bus objectr have
        /// </summary>
        public enum BusStateVarsTypes : ushort
        {
            /// <summary>
            /// bus only sv that maps to bytes
            /// </summary>
            BusSvByte = 0,

            /// <summary>
            /// bus only sv that maps to floats
            /// </summary>
            BusSvFreq = 1,

            /// <summary>
            /// bus only sv that maps to floats
            /// </summary>
            BusSvGain = 2,

            /// <summary>
            /// bus only sv that maps to floats
            /// </summary>
            BusSvQ = 3,

            /// <summary>
            /// bus only sv that maps to bytes
            /// </summary>
            BusSvSwitch = 4,

            /// <summary>
            /// bus only sv that maps to string
            /// </summary>
            BusSvString = 5,
            
            /// <summary>
            /// bus only sv that maps to floats
            /// </summary>
            BusSvTime = 6,
        }

        /// <summary>
        /// the ids of the non generic Svs in the object
        /// </summary>
        private enum BusSvIds : ushort
        {
            /// <summary>
            /// the channel name
            /// </summary>
            ChannelName = 0,

            /// <summary>
            /// list of last sv to use to compare the next id in the table when building
            /// </summary>
            EndOfLocalSv = 1,
        }

        /// <summary>
        /// table to hold the ID numbers for the bus state variables.
        /// this table is used to connect the required data from the bus structure read
        /// each row holds the sv id and the type of its data
        /// </summary>
        public static ushort[,] SvDataTable = new ushort[,]
        {
            {0, (ushort)BusStateVarsTypes.BusSvString},  //Bus Name, content_text
            // non generic items started from 1
        };

        /// <summary>
        /// the number of sv ids in a bus
        /// </summary>
        private int NumberOfSvIDsInBus = 6;

        /// <summary>
        /// Delegate for handling the assignment functions in child classes of this class.
        /// The array of function maps 
        /// </summary>
        public Dictionary<ushort, BusCommandHandler> SvFunctionMap = new Dictionary<ushort, BusCommandHandler>();

        /// <summary>
        /// Simple Storage of the AssignmentSet for this Object.  THis should be created in the child class
        /// if it is used.  Ie: different object will have a nul value.
        /// </summary>
        private AssignmentSet AssChannelOpBuses;

        /// <summary>
        /// Set by MapSVIdsToWndObjMap and not read elsewhere in this class.
        /// </summary>
        public Window bus_wnd;
        /// <summary>
        /// The MixerManager this processing unit is attached to.
        /// </summary>
        private DeviceManager MyDm;

        /// <summary>
        /// Bus Info
        /// </summary>
        private readonly SurfaceOutBusObj[] SurfaceBusObjArray;

        /// <summary>
        /// temp attribute for offset in row for bus,later ,may not be required
        /// </summary>
        private int offset;

        /// <summary>
        /// Map an offset idindex to the object index
        /// </summary>
        public Dictionary<int, int> MapOffsetToIndex = new Dictionary<int, int>();

        /// <summary>
        /// Mapping the sv to value object(WPF User controls) dictionaires
        /// we may have to make a new window map array to map SV to the wnd which this object hold
        /// later we can add the 
        /// </summary>
        public Dictionary<ushort, object> WindObjMap = new Dictionary<ushort, object>();

        /// <summary>
        /// The table used to build the state variables in this object.  This maps an SV Id to a StateVars
        /// sub class that supports a certain data type
        /// class scope variable used to map sv to statevariable
        /// </summary>
        public Dictionary<ushort, StateVars> SvMap = new Dictionary<ushort, StateVars>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dm"></param>
        public BusObjOutput(DeviceManager dm)
            : base(dm)
        {
            this.MyDm = dm;

            // The table has one row (2 elements), so the loop builds just the channel name at id
            // 0.
            int numberofrecord = SvDataTable.Length / 2; //Length of SVdata table will have svid and svdatatype to identify
            //the svid for the individual strip are listed first
            //after the strip details svIds are started 
            //each row contains svid and type of svdata
            //the below loop is to update the 
            try
            {
                var countbyte = 0;
                for (var i = 0; i < numberofrecord; i++)
                {
                    var databyte = SvDataTable[i, 1];
                    switch (databyte)
                    {
                        case (ushort)BusStateVarsTypes.BusSvByte:
                            {
                                var tempsv = new StateVarsByte(0, false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                // A duplicate id makes Add throw. The catch below only logs it,
                                // and SurfaceBusObjArray is then left unassigned.
                                this.SvMap.Add(svid, tempsv);//update the global map 
                                tempsv.Parent = this;
                                break;
                            }

                        case (ushort)BusStateVarsTypes.BusSvFreq:
                            {
                                var tempsv = new StateVarsFreq(0, false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                this.SvMap.Add(svid, tempsv);//update the global map
                                tempsv.Parent = this;
                                break;
                            }

                        case (ushort)BusStateVarsTypes.BusSvGain:
                            {
                                var tempsv = new StateVarsGain(55, false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                this.SvMap.Add(svid, tempsv);
                                tempsv.Parent = this;
                                break;
                            }

                        case (ushort)BusStateVarsTypes.BusSvQ:
                            {
                                var tempsv = new StateVarsQ(1, false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                this.SvMap.Add(svid, tempsv);
                                tempsv.Parent = this;
                                break;
                            }

                        case (ushort)BusStateVarsTypes.BusSvSwitch:
                            {
                                var tempsv = new StateVarsSwitch(1, false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                this.SvMap.Add(svid, tempsv);
                                tempsv.Parent = this;
                                break;
                            }

                        case (ushort)BusStateVarsTypes.BusSvString:
                            {
                                var tempsv = new StateVarsString("Test Name LEFT A", false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                this.SvMap.Add(svid, tempsv);
                                tempsv.Parent = this;
                                break;
                            }

                        case (ushort)BusStateVarsTypes.BusSvTime:
                            {
                                var tempsv = new StateVarsTime(0, false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                this.SvMap.Add(svid, tempsv);
                                tempsv.Parent = this;
                                break;
                            }
                    }
                }

                //place holder for the number of elements that make up the  
                this.SurfaceBusObjArray = new SurfaceOutBusObj[BaseObject.MaxOutputChannels];
                //we have to read the bus structure one by one for the number of buses we have
                var begIndex = (ushort)BusObjOutput.BusSvIds.EndOfLocalSv;
                // One strip per output channel here, not half as in BusObj. begIndex 1 is the
                // first id after the channel name.
                for (ushort i = 0; i < (BaseObject.MaxOutputChannels); i++)
                {
                    this.SurfaceBusObjArray[i] = new SurfaceOutBusObj(this, i, begIndex, this.SvMap, this.SvFunctionMap);
                }
            }
            catch (Exception ex)
            {
                // Logged only; construction continues with whatever was built.
                Logger.Write(
                        string.Format("Exception {0}", ex), 
                        MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Accessor and setter of the assignment set for the output buses.
        /// </summary>
        public AssignmentSet BusesAssignementSet
        {
            get
            {
                return this.AssChannelOpBuses;
            }

            set
            {
                // Assigning here skips the DeActivateSet and ClearSet that
                // CreateAssignementSetForBuses runs on the previous set.
                this.AssChannelOpBuses = value;
            }
        }

        /// <summary>
        /// Accessor and setter of the offset for the input channels.
        /// </summary>
        public int Offset
        {
            get
            {
                return this.offset;
            }

            set
            {
                this.offset = value;
            }
        }

        /// <summary>
        /// method to return assignment set for bus surface
        /// </summary>
        /// <param name="objname">the current object name</param>
        /// <param name="OutputChannel">output channel</param>
        /// <param name="wnd">wnd for the object</param>
        /// <returns>returns the bus assignment set</returns>
        public AssignmentSet CreateAssignementSetForBuses(string objname, string OutputChannel, Window wnd)
        {

            // Repeat calls deactivate and clear the previous set before replacing it, so its
            // assignments stop acting.
            if (this.AssChannelOpBuses == null)
            {
                this.AssChannelOpBuses = new AssignmentSet("BusesOutput", this.MyDm);
            }
            else
            {
                this.AssChannelOpBuses.DeActivateSet();
                this.AssChannelOpBuses.ClearSet();
                this.AssChannelOpBuses = new AssignmentSet("BusesOutput", this.MyDm);
            }

            // Strips start at multiples of 4: strip 0 at 0, strip 1 at 4, strip 11 at 44. Unlike
            // BusObj, no local assignments are added first, so the channel name at id 0 gets none
            // here.
            ushort offset = 0;
            ushort Max = 4;
            for (ushort i = 0; i < BaseObject.MaxOutputChannels; i++)
            {
                // By ref so a strip can replace the set and the field sees it.
                this.SurfaceBusObjArray[i].CreateAssignments(ref this.AssChannelOpBuses, offset, objname, OutputChannel);
                offset = (ushort)(offset + Max);
            }

            return this.AssChannelOpBuses;
        }

        /// <summary>
        /// Mixer and Bus Manager Messages route  these messages to this method.
        /// </summary>
        /// <param name="message">Message to process.</param>
        /// <returns>Return 0:Acknowledged, 1 means no ack</returns>
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                // Same order as the input buses: decode into the state variable, then any handler,
                // then the UI refresh. No handler is registered in this class itself, so one runs
                // only if something else has added it to the public SvFunctionMap.
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    var svId = message.SvParamID;
                    StateVars tmpSV;
                    this.SvMap.TryGetValue(svId, out tmpSV);
                    base.DecodeMessage(message, tmpSV);                  
                    BusCommandHandler handler;
                    this.SvFunctionMap.TryGetValue(svId, out handler);
                    if (handler != null)
                    {
                        handler(svId);
                    }

                    object obj;
                    WindObjMap.TryGetValue(svId, out obj);
                    // A missing key casts to null and skips the refresh. A mapped value that is
                    // not a UserControl throws into the catch below.
                    UserControl matchbtn = (UserControl)obj;
                    int objType = base.ObjType;
                    if (matchbtn != null)
                    {
                        // Queued to the control's UI thread, so this method returns 0 before the
                        // display is refreshed.
                        matchbtn.Dispatcher.BeginInvoke(
                                                      new UpdateSingleBusStatus(this.UpdateSingleBusControl),
                                                      new object[] { matchbtn, objType, (BusSvIds)svId });
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // Get requests only decode and refresh the UI; no handler runs.
                    var svId = message.SvParamID;
                    StateVars tmpSV;
                    this.SvMap.TryGetValue(svId, out tmpSV);
                    base.DecodeMessage(message, tmpSV);

                    object obj;
                    WindObjMap.TryGetValue(svId, out obj);
                    UserControl matchbtn = (UserControl)obj;

                    int objType = base.ObjType;
                    if (matchbtn != null)
                    {
                        matchbtn.Dispatcher.BeginInvoke(
                                                      new UpdateSingleBusStatus(this.UpdateSingleBusControl),
                                                      new object[] { matchbtn, objType, (BusSvIds)svId });
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception Ex)
            {
                // All failures are only logged and the method still returns 0, so callers always
                // see an acknowledgement.
                Logger.Write(
                             string.Format("Can't find SV in this BusObjOutput object {0}", this.Name), 
                             MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(
                            string.Format("{0}", Ex.ToString()), 
                            MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// Method to get the requested SV from this Mixing Surface level bus Object.This is needed to get the 
        /// the desired state variable in the bus structure list lisfed in the super class surface object
        /// </summary>
        /// <param name="SvNumber">The SValue to get And send to the result parameter value.</param>
        /// <returns>return the requested state variable</returns>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars tempSV;
            // Returns null when SvNumber is not in SvMap.
            this.SvMap.TryGetValue(SvNumber, out tempSV);
            return tempSV;
        }

        /// <summary>
        /// we have to implement this here as it is abstract in child class ..no idea why this abstract method... putting in 
        /// busobj as it will the most common of all the objects
        /// currently we are only checking switches bcz we are taking only encoders and switches here for controlling
        /// and display
        /// this method is had implementation in postion object where it is checking fader nad switch both
        /// in layer control oobject only switches are allowed no faders found in ui
        /// </summary>
        /// <param name="DataBlock">The data</param>
        /// <param name="HardwareEvent">The event Id</param>
        public void GUISwitchesHardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            //when we received the hardware command the command remains same for all the channels
            //hence we need to add an offset depending on the strip number

            var StripSize = 1; //no of hardware ids associated with each output channel
            // With StripSize 1 each event id is its own strip. Event 530 gives strip 530-522 = 8
            // and offset 530, so SvNum is 0. SvNum is therefore always 0, and every strip receives
            // item 0 only.
            var StripNum = (ushort)((ushort)((ushort)HardwareEvent - 522) / StripSize);
            var offSet = (ushort)(StripNum * StripSize);
            offSet += 522; //offset will be different for differenct strip
            var SvNum = (ushort)(((ushort)HardwareEvent) - offSet); //svnum will be common for all the strip

            if (StripNum < this.SurfaceBusObjArray.Length)
            {
                this.SurfaceBusObjArray[StripNum]?.processHardwareEvent(SvNum, DataBlock);
            }
        }

        /// <summary>
        /// this method will handle the hardware event for the bus or may be individual assignment functions
        /// in child classes
        /// </summary>
        /// <param name="DataBlock">array of data</param>
        /// <param name="HardwareEvent">the hardware id</param>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            // Only events 522 to 577 inclusive are handled, which covers strips 0 to 55. Strips
            // from MaxOutputChannels up are dropped in GUISwitchesHardwareEvent.
            if (((ushort)HardwareEvent >= 522) &&
                ((ushort)HardwareEvent <= 577))
            {
                this.GUISwitchesHardwareEvent(DataBlock, HardwareEvent);
            }
        }

        /// <summary>
        /// The wnd control and the  statevariable need to be linked.
        /// The creation of the Window settings
        /// Done by create the wnd hash map that contains  
        /// key = sv id and value =WPF user controls like button
        /// Ex: user clicks the mute action for sv defined and the particular button need tobe colored
        /// And for this mutual linkage required so the given object map is required
        /// override in child class if needed
        /// 
        /// </summary>
        /// <param name="wnd">the wnd to make the control sets for</param>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            this.bus_wnd = wnd;
            // The offset map is rebuilt from the same window before the control map, so both
            // reflect the window passed here.
            this.UpdateMapOffsetsToIndexes(wnd);
            var end = (ushort)BusObjOutput.BusSvIds.EndOfLocalSv;
            // Cleared so a repeat call rebinds the controls instead of adding to old entries.
            this.WindObjMap.Clear();
            // BusList must hold at least MaxOutputChannels controls. Strip i binds to busCtrl[i]
            // by position whether or not that control is visible.
            BusControlOutput[] busCtrl = ((BusExtendedWndOutput)wnd).BusList.ToArray();

            for (var i = 0; i < (BaseObject.MaxOutputChannels); i++)
            {
                // end is 1, the first id after the channel name; null strips are skipped.
                this.SurfaceBusObjArray[i]?.AddToGUI_map(i, busCtrl[i], end, this.WindObjMap);
            }
        }

        /// <summary>
        /// Rebuild Dictionary linking the Index of an object to its offset index
        /// It is used when we need to convert the Sv is passed to update a button on the Gui
        /// to an index in a array building the GUi
        /// </summary>
        /// <param name="wnd"></param>
        public void UpdateMapOffsetsToIndexes(Window wnd)
        {
            // Cleared first so rebuilding does not throw on duplicate offsets.
            this.MapOffsetToIndex.Clear();
            var offsetIndex = 0;
            var index = 0;
            foreach (var item in ((BusExtendedWndOutput)wnd).BusList)
            {
                if(item.Visibility == System.Windows.Visibility.Visible)
                {
                    // Only visible controls get an offset, numbered from 0 without gaps. If the
                    // control at index 1 is hidden, offsets 0, 1 and 2 map to indexes 0, 2 and 3.
                    // A later visibility change is picked up only when this runs again.
                    this.MapOffsetToIndex.Add(offsetIndex, index);
                    offsetIndex++;
                }

                index++;
            }
        }
        /// <summary>
        /// this will take the return message from the MLC for a requested switch to be set on.
        /// This is only used in the switches that this system knows the outcome of. ie: with
        /// checks and two button radios. Not encoders. Not touch buttons
        /// </summary>
        /// <param name="SvID">The sv of the switch that the return is for</param>
        public override void processSwitchReturn(ushort SvID)
        {
            if (SvID >= (ushort)BusObjOutput.BusSvIds.EndOfLocalSv)
            {
                var fullSvID = SvID; //full value of the ID as listed in the table this needs offset setting at few places
                // Output strips use blocks of 6 ids, and the remainder is reduced by EndOfLocalSv
                // (1). For example, SvID 13 gives strip 13/6 = 2 and item 13%6 - 1 = 0. The 6 here
                // must agree with the 6 in UpdateSingleBusControl.
                int bitsPerBus = 6;//how many bits we required to process a strip
                int StripNum = fullSvID / bitsPerBus; //returns the strip index by deviding with 6 i.e index of the strip 0-11
                var SvNum = fullSvID % bitsPerBus;
                //Adjust the svnum to be the ID's offset in the strip.
                SvNum -= (ushort)BusObjOutput.BusSvIds.EndOfLocalSv;

                if (StripNum < this.SurfaceBusObjArray.Length)
                {
                    this.SurfaceBusObjArray[StripNum].processSwitchReturn((ushort)StripNum, (ushort)SvNum);
                }
            }
        }

        /// <summary>
        /// Runs on the control's UI thread, queued by BeginInvoke from EntryPointMessage.
        /// </summary>
        private void UpdateSingleBusControl(UserControl r, int objtype, BusSvIds SvID)
        {
            // Id 0, the channel name, falls through and changes nothing here. Strip ids decode
            // with the 6-id block: SvID 20 gives strip 3 and item 20%6 - 1 = 1.
            if (SvID >= BusSvIds.EndOfLocalSv)
            {
                var fullSvID = (ushort)SvID;
                var bitsPerBus = 6;
                var StripNum = fullSvID / bitsPerBus;
                var SvNum = fullSvID % bitsPerBus;
                //Adjust the svnum to be the ID's offset in the strip.
                SvNum -= (ushort)BusObjOutput.BusSvIds.EndOfLocalSv;

                if (StripNum < this.SurfaceBusObjArray.Length)
                {
                    this.SurfaceBusObjArray[StripNum].processSv(r, (ushort)SvNum);
                }
            }
        }

        /// <summary>
        /// the single bus update for the bus output
        /// </summary>
        /// <param name="r">the window</param>
        /// <param name="objtype">the objecttype</param>
        /// <param name="SvID">the svid</param>
        private delegate void UpdateSingleBusStatus(UserControl r, int objtype, BusSvIds SvID);
    }
}
