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
    /// class for a bus object on the mainsurface level
    /// </summary>
    public class BusObj : SurfaceObject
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
            /// <summary>
            /// Bus1 is 3, and processSwitchReturn takes this value as the lowest SvID it forwards
            /// to a strip. Renumbering the members moves that bound.
            /// </summary>
            Bus1 = 3,
            Bus2 = 4,
            Bus3 = 5,
            Bus4 = 6,
            Bus5 = 7,
            Bus6 = 8,
            Bus7 = 9,
            Bus8 = 10,
            Dummy12 = 11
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

            /// <summary>
            /// bus only sv that maps to floats
            /// </summary>
            BusSvDegrees = 7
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
            /// channel mode data all off / all on
            /// </summary>
            ChannelMode = 1,

            /// <summary>
            /// vca group data
            /// </summary>
            AssignedVcaGrp = 2,

            /// <summary>
            /// list of last sv to use to compare the next id in the table when building
            /// </summary>
            EndOfLocalSv = 3,
        }

        /// <summary>
        /// the number of bus encoders
        /// </summary>
        public static int NumberofBusEncoders = 8;

        /// <summary>
        /// table to hold the ID numbers for the bus state variables.
        /// this table is used to connect the required data from the bus structure read
        /// each row holds the sv id and the type of its data
        /// </summary>
        public static ushort[,] SvDataTable = new ushort[,]
        {
            {0, (ushort)BusStateVarsTypes.BusSvString},  //Bus Name, content_text
            {1, (ushort)BusStateVarsTypes.BusSvSwitch},    //ChannelMode
            {2, (ushort)BusStateVarsTypes.BusSvSwitch}    //Assignment group
            // non generic items started from 3......NumberOfNCem sv
        };

        /// <summary>
        /// Delegate for handling the assignment functions in child classes of this class.
        /// The array of function maps 
        /// </summary>
        private readonly Dictionary<ushort, BusCommandHandler> SvFunctionMap = new Dictionary<ushort, BusCommandHandler>();

        /// <summary>
        /// Simple Storage of the AssignmentSet for this Object.  THis should be created in the child class
        /// if it is used.  Ie: different object will have a nul value.
        /// </summary>
        private AssignmentSet AssChannelIpBuses;

        /// <summary>
        /// Set by MapSVIdsToWndObjMap. processVcaAssignMents and processChannelMode cast it to
        /// BusExtendedWnd, so it must hold one before any message for ids 1 or 2 arrives.
        /// </summary>
        public Window bus_wnd;

        /// <summary>
        /// The MixerManager this processing unit is attached to.
        /// </summary>
        private readonly DeviceManager MyDm;

        /// <summary>
        /// Bus Info
        /// </summary>
        private readonly SurfaceBusObj[] SurfaceBusObjArray;

        /// <summary>
        /// temp attribute for offset in row for bus,later ,may not be required
        /// </summary>
        private int offset;

        /// <summary>
        /// Mapping the sv to value object(WPF User controls) dictionaires
        /// we may have to make a new window map array to map SV to the wnd which this object hold
        /// later we can add the 
        /// </summary>
        private readonly Dictionary<ushort, object> WindObjMap = new Dictionary<ushort, object>();

        /// <summary>
        /// The table used to build the state variables in this object.  This maps an SV Id to a StateVars
        /// sub class that supports a certain data type
        /// class scope variable used to map sv to statevariable
        /// </summary>
        private readonly Dictionary<ushort, StateVars> SvMap = new Dictionary<ushort, StateVars>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dm"></param>
        public BusObj(DeviceManager dm)
            : base(dm)
        {
            this.MyDm = dm;

            // Length of a two-dimensional array counts every element, so dividing by the two
            // columns gives the row count. 3 rows hold 6 elements, giving 3 records.
            int numberofrecord = SvDataTable.Length / 2; //Length of SVdata table will have svid and svdatatype to identify
            //the svid for the individual strip are listed first
            //after the strip details svIds are started 
            //each row contains svid and type of svdata
            //the below loop is to update the 
            try
            {
                // countbyte is not changed in the loop, so every svid equals the id in column 0 of
                // its row (0, 1 and 2 here).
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
                                // Dictionary.Add throws on an id already in SvMap. The catch below
                                // only logs it, and SurfaceBusObjArray is then left unassigned.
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

                        case (ushort)BusStateVarsTypes.BusSvDegrees:
                            {
                                var tempsv = new StateVarsDegree(0, false, false);
                                var svid = (ushort)(SvDataTable[i, 0] + (countbyte * numberofrecord));
                                this.SvMap.Add(svid, tempsv);
                                tempsv.Parent = this;
                                break;
                            }
                    }
                }

                //place holder for the number of elements that make up the  
                this.SurfaceBusObjArray = new SurfaceBusObj[BaseObject.MaxOutputChannels / 2];
                //we have to read the bus structure one by one for the number of buses we have
                var begIndex = (ushort)BusObj.BusSvIds.EndOfLocalSv;
                // Builds MaxOutputChannels / 2 strips, each handed the same SvMap and
                // SvFunctionMap instances. Whatever a strip puts in them is therefore what
                // EntryPointMessage looks up. begIndex 3 is the first id after the local ones.
                for (ushort i = 0; i < (BaseObject.MaxOutputChannels / 2); i++)
                {
                    this.SurfaceBusObjArray[i] = new SurfaceBusObj(this, i, begIndex, this.SvMap, this.SvFunctionMap);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and construction carries on, so the object exists even
                // if its maps or strips were only partly built.
                Logger.Write(
                        string.Format("Exception {0}", ex),
                        MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            //updating the VCA Assignment bus command handler in this busobj
            SvFunctionMap[(ushort)BusObj.BusSvIds.AssignedVcaGrp] = this.processVcaAssignMents;
            // These indexer writes run after the strips are built and outside the try. They
            // replace any handler already registered for ids 1 and 2, and they are set even when
            // the table build threw. Both handlers cast the state variable to StateVarsSwitch,
            // which matches SvDataTable typing ids 1 and 2 as BusSvSwitch.
            SvFunctionMap[(ushort)BusObj.BusSvIds.ChannelMode] = this.processChannelMode;
        }

        /// <summary>
        /// this will take the return message from the MLC for a requested switch to be set on.
        /// This is only used in the switches that this system knows the outcome of. ie: with
        /// checks and two button radios. Not encoders. Not touch buttons
        /// </summary>
        /// <param name="SvID">The sv of the switch that the return is for</param>
        public override void processSwitchReturn(ushort SvID)
        {
            //Check to see if the Sv is in the ranges that apply to this object
            if (SvID >= (ushort)BusObj.BusEncoders.Bus1)
            {
                //Fastest way to Decode it
                var fullSvID = SvID; //full value of the ID as listed in the table this needs offset setting at few places
                // Each strip owns a block of 28 consecutive SvIDs, and 3 is taken off the
                // remainder to match EndOfLocalSv. For example, SvID 61 gives strip 61/28 = 2 and
                // item 61%28 - 3 = 2. UpdateSingleBusControl uses the same 28 and 3, so they must
                // change together.
                int bitsPerBus = 28;//how many bits we required to process a strip
                int StripNum = fullSvID / bitsPerBus; //returns the strip index by deviding with 28 i.e index of the strip
                var SvNum = fullSvID % bitsPerBus;
                //Adjust the svnum to be the ID's offset in the strip.
                SvNum -= (ushort)0x03;

                // Strip numbers past the end of the array are dropped without logging.
                if (StripNum < this.SurfaceBusObjArray.Length)
                {
                    this.SurfaceBusObjArray[StripNum].processSwitchReturn((ushort)StripNum, (ushort)SvNum);
                }
            }
        }

        /// <summary>
        /// Accessor and setter of the assignment set for the buses.
        /// </summary>
        public AssignmentSet BusesAssignementSet
        {
            get
            {
                return this.AssChannelIpBuses;
            }

            set
            {
                // Assigning here skips the DeActivateSet and ClearSet that
                // CreateAssignementSetForBuses runs on the previous set.
                this.AssChannelIpBuses = value;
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
        /// <param name="InputChannel">input channel</param>
        /// <param name="wnd">wnd for the object</param>
        /// <returns>returns the bus assignment set</returns>
        public AssignmentSet CreateAssignementSetForBuses(string objname, string InputChannel, Window wnd)
        {

            // On a repeat call the old set is deactivated and cleared before a fresh one replaces
            // it, so no assignment from the earlier set stays active.
            if (this.AssChannelIpBuses == null)
            {
                this.AssChannelIpBuses = new AssignmentSet("Buses", this.MyDm);
            }
            else
            {
                this.AssChannelIpBuses.DeActivateSet();
                this.AssChannelIpBuses.ClearSet();
                this.AssChannelIpBuses = new AssignmentSet("Buses", this.MyDm);
            }

            //initially making an assignment set andadd in the following lines
            //additional we might have to in the reg set like other ip channel requirements
            this.AssChannelIpBuses.AddAssignment( objname, InputChannel, 0, 0, 0, Message.eConnectionControlCodes.Unary, Message.eEventMode.Forced);
            this.AssChannelIpBuses.AddAssignment(objname, InputChannel, 1, 1, 1, Message.eConnectionControlCodes.Unary, Message.eEventMode.Forced);
            this.AssChannelIpBuses.AddAssignment(objname, InputChannel, 602, 2, 2, Message.eConnectionControlCodes.Unary, Message.eEventMode.Forced);


            // Each strip starts its assignments at a multiple of 10: strip 0 at 0, strip 1 at 10,
            // strip 3 at 30. The three local assignments above are added before any strip's.
            ushort offset = 0;
            const ushort Max = 10;//this will be the count row 10 sv ids in the svdatatable
            for (ushort i = 0; i < BaseObject.MaxOutputChannels / 2; i++)
            {
                // Passed by ref so a strip can replace the set and the field sees the new one.
                this.SurfaceBusObjArray[i].CreateAssignments(ref this.AssChannelIpBuses, offset, objname, InputChannel);
                offset = (ushort)(offset + Max);
            }

            return this.AssChannelIpBuses;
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
                // Order matters here. DecodeMessage writes the new value into the state variable
                // first. The handler then reads it, since processVcaAssignMents and
                // processChannelMode read gs.Data. Only after that is the UI refresh queued.
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    //set the Sv with the new data and find any processing
                    //functions required to execute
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

                    //update wpf user controls
                    object obj;
                    WindObjMap.TryGetValue(svId, out obj);
                    // A missing key leaves obj null, which casts to a null UserControl and skips
                    // the refresh. A mapped value that is not a UserControl throws and ends up in
                    // the catch below.
                    UserControl matchbtn = (UserControl)obj;

                    //this is used to handle renaming the window's channel name that is attached to this object.
                    int objType = base.ObjType;
                    if (matchbtn != null)
                    {
                        // BeginInvoke queues UpdateSingleBusControl onto the control's UI thread
                        // and returns at once, so the display catches up after this method has
                        // returned 0. The svId is cast to BusSvIds even when it has no named
                        // member, and UpdateSingleBusControl then decodes it numerically.
                        matchbtn.Dispatcher.BeginInvoke(
                                                      new UpdateSingleBusStatus(this.UpdateSingleBusControl),
                                                      new object[] { matchbtn, objType, (BusSvIds)svId });
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    //Get the Sv for the item requested
                    //Load the result into the payload 
                    //Send the return message.
                    var svId = message.SvParamID;
                    // Get requests decode into the state variable the same way but never run the
                    // SvFunctionMap handlers; only the UI refresh follows.
                    StateVars tmpSV;
                    this.SvMap.TryGetValue(svId, out tmpSV);
                    base.DecodeMessage(message, tmpSV);
                    object obj;
                    WindObjMap.TryGetValue(svId, out obj);
                    UserControl matchbtn = (UserControl)obj;

                    //this is used to handle renaming the window's channel name that is attached to this object.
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
                    // Message types other than Set and Get go to the base class.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception Ex)
            {
                // Every failure in either branch lands here and is only logged. The method still
                // returns 0, so the caller always sees an acknowledgement.
                Logger.Write(
                             string.Format("Can't find SV in this Bus object {0}", this.Name), 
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

            var StripSize = 7;                                    //the number of encoders we are implementing in busobj
            // Maps the shared event range onto strips of 7 ids each. Event 172 gives strip
            // (172-158)/7 = 2 and offset 2*7+158 = 172, so SvNum is 0. Event 160 gives strip 0 and
            // SvNum 2. SvNum therefore always falls in 0 to 6 and means the same control on every
            // strip.
            var StripNum = (ushort)((ushort)((ushort)HardwareEvent - 158) / StripSize);
            var offSet = (ushort)(StripNum * StripSize);
            offSet += 158; //offset will be different for differenct strip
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
            // Only events 158 to 374 inclusive reach the strips; anything else is dropped here
            // without logging. At 7 ids each that span covers strips 0 to 30, and
            // GUISwitchesHardwareEvent drops any strip past the end of SurfaceBusObjArray.
            if (((ushort)HardwareEvent >= 158) &&
                ((ushort)HardwareEvent <= 374))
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
            // Must run before messages for ids 1 or 2 arrive, since their handlers read bus_wnd.
            // wnd has to be a BusExtendedWnd; any other window throws InvalidCastException here,
            // and this method does not catch it.
            this.bus_wnd = wnd;
            ushort end = (ushort)BusObj.BusSvIds.EndOfLocalSv;
            // Cleared first so a second call does not throw on adding ChannelName again.
            this.WindObjMap.Clear();

            //adding the extra wpf user control item to windobjmap
            this.WindObjMap.Add((ushort)BusObj.BusSvIds.ChannelName, ((BusExtendedWnd)wnd).Buses_channelName);

            // BusList needs at least MaxOutputChannels / 2 controls, since strip i is bound to
            // busCtrl[i] by position.
            BusControl[] busCtrl = ((BusExtendedWnd)wnd).BusList.ToArray();

            for (var i = 0; i < (BaseObject.MaxOutputChannels / 2); i++)
            {
                // end (3) is the first strip id after the local ones; null strips are skipped.
                this.SurfaceBusObjArray[i]?.AddToGUI_map(i, busCtrl[i], end, this.WindObjMap);
            }
        }

        /// <summary>
        /// Handler for the Vca Assignment button.
        /// </summary>
        /// <param name="SvID">The SvId for the Vca Control.</param>
        private void processVcaAssignMents(ushort SvID)
        {
            StateVars tempSV;
            this.SvMap.TryGetValue(SvID, out tempSV);
            StateVarsSwitch gs = (StateVarsSwitch)tempSV;

            bool flag = true;
            // Only the value 255 gives false; every other switch value passes true to
            // ChannelVcaActive.
            if (gs.Data == 255)
            { 
                flag = false;
            }

            BusExtendedWnd r = (BusExtendedWnd)this.bus_wnd;
            int objType = this.ObjType;

            // The handler runs on the thread that called EntryPointMessage, so the window update
            // is queued to the window's dispatcher rather than done directly.
            r.Dispatcher.BeginInvoke(
                                           new UpdateSingleVcaStatus(this.UpdateVcaControl),
                                           new object[] { r, objType, flag });
        }

        /// <summary>
        /// process channel mode
        /// </summary>
        /// <param name="SvID">the sv id</param>
        private void processChannelMode(ushort SvID)
        {
            StateVars tempSV;
            this.SvMap.TryGetValue(SvID, out tempSV);
            StateVarsSwitch gs = (StateVarsSwitch)tempSV;
            bool flag = false;
            // Only the values 2, 6 and 5 give true for ChannelMode; every other value gives false.
            if (gs.Data == 2 ||
                gs.Data == 6 ||
                gs.Data == 5)
            {              
                flag = true;
            }

            BusExtendedWnd r = (BusExtendedWnd)this.bus_wnd;
            int objType = this.ObjType;

            r.Dispatcher.BeginInvoke(
                                           new UpdateChannelStatus(this.UpdateChannelMode),
                                           new object[] { r, flag });
        }

        /// <summary>
        /// Update the Vca Control.
        /// </summary>
        /// <param name="r">The Bus Control</param>
        /// <param name="objtype">The type of the object.</param>
        /// <param name="flag">The flag for the colour.</param>
        private void UpdateVcaControl(BusExtendedWnd r, int objtype, bool flag)
        {
            ((BusExtendedWnd)r).ChannelVcaActive(flag);
        }

        /// <summary>
        /// updateing the channel mode
        /// </summary>
        /// <param name="r"> the bus extended wnd</param>
        /// <param name="mode">the chanmode flag</param>
        private void UpdateChannelMode(BusExtendedWnd r, bool mode)
        {
            ((BusExtendedWnd)r).ChannelMode(mode);
        }

        /// <summary>
        /// we colour code the buttons as per the mode set
        /// also the text of the buttons
        /// </summary>
        /// <param name="r">The control</param>
        /// <param name="objtype">The object type</param>
        /// <param name="SvID">The Sv id</param>
        private void UpdateSingleBusControl(UserControl r, int objtype, BusSvIds SvID)
        {  
            // Ids from EndOfLocalSv up are strip ids and use the same 28-id block and offset of 3
            // as processSwitchReturn. For example, SvID 33 gives strip 1 and item 33%28 - 3 = 2.
            // Ids 1 and 2 fall through and change nothing here; their handlers update the window
            // instead.
            if (SvID >= BusSvIds.EndOfLocalSv)
            {
                var fullSvID = (ushort)SvID;
                var bitsPerBus = 28;
                var StripNum = fullSvID / bitsPerBus;
                var SvNum = fullSvID % bitsPerBus;
                //Adjust the svnum to be the ID's offset in the strip.
                SvNum -= 0x03;
                if (StripNum < this.SurfaceBusObjArray.Length)
                {
                    this.SurfaceBusObjArray[StripNum].processSv(r, (ushort)SvNum);//invoke main wnd updation
                }
            }
            else if (SvID == (BusSvIds.ChannelName))
            {
                StateVars tempSV;
                // ChannelName is mapped to Buses_channelName in MapSVIdsToWndObjMap, so r is that
                // TextControl. A missing state variable sets the content to null.
                this.SvMap.TryGetValue((ushort)SvID, out tempSV);//get the sv
                ((TextControl)r).Content = ((StateVarsString)tempSV)?.Data;//update the wnd contents
            }
        }

        /// <summary>
        /// delegate for handling a command for an sv
        /// </summary>
        /// <param name="SvID">The Sv id</param>
        private delegate void CommandHandler(BusSvIds SvID);

        /// <summary>
        /// delegate to mock mode of the bus control
        /// </summary>
        /// <param name="r"> the extended bus wnd to control channel buttons</param>
        /// <param name="mode">the bool flag</param>
        private delegate void UpdateChannelStatus(BusExtendedWnd r, bool mode);

        /// <summary>
        /// the single bus update for the buses
        /// </summary>
        /// <param name="r">the window</param>
        /// <param name="objtype">the objecttype</param>
        /// <param name="SvID">the svid</param>
        private delegate void UpdateSingleBusStatus(UserControl r, int objtype, BusSvIds SvID);

        /// <summary>
        /// delegate to update the vca b utton
        /// </summary>
        /// <param name="r">the bus extended window</param>
        /// <param name="objtype">the bus object</param>
        /// <param name="flag">the bool flag for mocking</param>
        private delegate void UpdateSingleVcaStatus(BusExtendedWnd r, int objtype, bool flag);

        /// <summary>
        /// Enum for the encoder numbers
        /// </summary>
        public enum encoderNumbers : ushort
        {
            /// <summary>
            /// The Encoder id for the Mix Gain Encoder
            /// </summary>
            Mic_Gain = 0,

            /// <summary>
            /// The Encoder id for the Trim Gain
            /// </summary>
            Trim_Gain = 1
        }
    }
}
