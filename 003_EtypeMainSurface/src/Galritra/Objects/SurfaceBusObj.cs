/*
 * Gives one bus of a surface object its state variables and connects them to the parent's lookup
 * tables, to hardware events and to an on-screen bus control. The constructor creates the bus's
 * switch, pan, gain and name state variables. It registers each one in the parent's state-variable
 * map under ids in a 28-id block chosen by bus number, and adds the parent's switch-return handler
 * for most switches. CreateAssignments then uses the stored block start to add
 * event-to-state-variable assignments, so it must run after construction, and AddToGUI_map maps
 * status ids to a BusControl. At run time, processHardwareEvent notifies state variables from
 * hardware events, processSv copies a state variable's Data into the control, and
 * processSwitchReturn stages the inverted switch value in EventData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelriRa;
using MelriRa.GUIControls;
using Galritra.Messages;
using Galritra.Objects;

namespace Galritra.Objects
{
    /// <summary>
    /// Busses in Surface object. 
    /// </summary>
    public class SurfaceBusObj
    {
        /// <summary>
        /// Hardware event numbers for a bus, 0 to 6 in declared order: LeftOn 0, LeftVCACtrl 1,
        /// LeftSource 2, LeftPTG 3, RightOn 4, RightVCACtrl 5, RightSource 6. processHardwareEvent
        /// casts the raw number straight to this enum, so reordering members changes which state
        /// variable a number reaches. The order differs from eBusSvIds, where Source comes before
        /// VCACtrl.
        /// </summary>
        private enum BusHardwareEvents
        {
            HardwareBus_LeftOn,
            HardwareBus_LeftVCACtrl,
            HardwareBus_LeftSource,      
            HardwareBus_LeftPTG,
            HardwareBus_RightOn,      
            HardwareBus_RightVCACtrl,
            HardwareBus_RightSource
        }

        /// <summary>
        /// Bus-relative state-variable ids: each quantity takes a status id at an even offset and
        /// its event id at the next odd offset. The constructor and CreateAssignments repeat these
        /// offsets as literal numbers, while AddToGUI_map, processSv and processSwitchReturn use
        /// the members, so moving a member must be matched in all of them.
        /// </summary>
        public enum eBusSvIds
        {
            //Bus 1
            BusStereoStatus,            //SvStartOffset + 0
            BusStereoEvent,             //SvStartOffset + 1
            BusPanStatus,               //SvStartOffset + 2
            BusPanEvent,                //SvStartOffset + 3
            BusNameLeftStatus,          //SvStartOffset + 4
            BusNameLeftEvent,           //SvStartOffset + 5
            BusOnLeftStatus,            //SvStartOffset + 6
            BusOnLeftEvent,             //SvStartOffset + 7
            BusGainLeftStatus,          //SvStartOffset + 8
            BusGainLeftEvent,           //SvStartOffset + 9
            BusSourceLeftStatus,        //SvStartOffset + 10
            BusSourceLeftEvent,         //SvStartOffset + 11
            BusVCACtrlLeftStatus,       //SvStartOffset + 12
            BusVCACtrlLeftEvent,        //SvStartOffset + 13
            BusPTGLeftStatus,           //SvStartOffset + 14
            BusPTGLeftEvent,            //SvStartOffset + 15
            BusNameRightStatus,         //SvStartOffset + 16
            BusNameRightEvent,          //SvStartOffset + 17
            BusOnRightStatus,           //SvStartOffset + 18
            BusOnRightEvent,            //SvStartOffset + 19
            BusGainRightStatus,         //SvStartOffset + 20
            BusGainRightEvent,          //SvStartOffset + 21
            BusSourceRightStatus,       //SvStartOffset + 22
            BusSourceRightEvent,        //SvStartOffset + 23
            BusVCACtrlRightStatus,      //SvStartOffset + 24
            BusVCACtrlRightEvent,       //SvStartOffset + 25
            BusPTGRightStatus,          //SvStartOffset + 26
            BusPTGRightEvent,           //SvStartOffset + 27
			/// <summary>
			/// Count of ids per bus, 28. Multiplied by the bus number it gives each bus its own
			/// block, so bus 0 uses relative ids 0 to 27 and bus 1 starts at 28.
			/// </summary>
			SizeOfBusSvIDs,
        }

		/// <summary>
		/// Each state variable below is one object stored in the parent map under both its status
		/// id and its event id, names only under their status id, so a lookup by either id reaches
		/// the same instance.
		/// </summary>
		readonly StateVarsSwitch BusStereoSwitchSV;
		/// <summary>
		/// Pan is held as a degree-typed state variable; processSv copies its Data to
		/// BusAPan_Value.
		/// </summary>
		readonly StateVarsDegree BusPanSv;
        readonly StateVarsString LeftNameSv;
        readonly StateVarsSwitch LeftOnSwitchSv;
        readonly StateVarsGain  LeftGainSv;
        readonly StateVarsSwitch LeftSourceSwitchSV;
        readonly StateVarsSwitch LeftVCACtrlSv;
        readonly StateVarsSwitch LeftPTGSv;

        readonly StateVarsString RightNameSv;
        readonly StateVarsSwitch RightOnSwitchSv;
        readonly StateVarsGain RightGainSv;
        readonly StateVarsSwitch RightSourceSwitchSV;
        readonly StateVarsSwitch RightVCACtrlSv;
        public SurfaceObject Parent {get;set;}
        public UInt16 BusNumber { get; set; }
        /// <summary>
        /// Absolute id of this bus's first state variable, set once by the constructor and read by
        /// CreateAssignments to build its StateVar and Byte Number ids.
        /// </summary>
        public UInt16 SvStartOffset { get; set; }

        /// <summary>
        /// Constructor for SurfaceBusObj
        /// </summary>
        public SurfaceBusObj(SurfaceObject parent, UInt16 busNumber, UInt16 SvIDOffset,
            Dictionary<UInt16, StateVars> ParentSvMap, Dictionary<UInt16, BusObj.BusCommandHandler> ParentFunctionMap)
        {
            // Parent must be set before the state variables are created, because each object
            // initializer copies Parent into the new state variable; assigning it later would
            // leave their Parent unset.
            Parent = parent;

            BusNumber = busNumber;

            // Block start is the caller's base plus 28 per bus. For example, SvIDOffset 100 and
            // busNumber 2 give 156, so the stereo switch lands at 156 and 157 and the right VCA
            // control at 180 and 181.
            UInt16 thisSvMapOffset = SvIDOffset;
            thisSvMapOffset += (UInt16)((int)eBusSvIds.SizeOfBusSvIDs * busNumber);
            // Stored so CreateAssignments can rebuild the same absolute ids without the
            // constructor arguments.
            SvStartOffset = thisSvMapOffset;

            //Bus Stereo Switch;
            BusStereoSwitchSV = new StateVarsSwitch() { Parent = Parent };
            // Dictionary.Add throws ArgumentException on a key already present, so two buses whose
            // blocks overlap, or the same bus built twice into one map, stop construction at the
            // first clash.
            ParentSvMap.Add(thisSvMapOffset, BusStereoSwitchSV);

            // The event id maps to the same switch object as the status id, not to a separate
            // copy.
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 1), BusStereoSwitchSV);

            //Bus Pan 
            BusPanSv = new StateVarsDegree() { Parent = Parent };
            ParentSvMap.Add((UInt16) (thisSvMapOffset + 2), BusPanSv);
            ParentSvMap.Add((UInt16) (thisSvMapOffset + 3), BusPanSv);

            //On Left / Mono Switch
            LeftOnSwitchSv = new StateVarsSwitch() { Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 6), LeftOnSwitchSv);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 7), LeftOnSwitchSv);
            // Only a switch's status id gets the parent's processSwitchReturn handler. The stereo
            // switch, pan, gains and names get no handler here.
            ParentFunctionMap.Add((UInt16)(thisSvMapOffset + 6), parent.processSwitchReturn);

            //Left Name
            LeftNameSv = new StateVarsString("Test"){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 4), LeftNameSv);

            //Left Gain
            LeftGainSv = new StateVarsGain(DspDriver.Min_dBs){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 8), LeftGainSv);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 9), LeftGainSv);

            //Left Source
            LeftSourceSwitchSV = new StateVarsSwitch(){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 10), LeftSourceSwitchSV);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 11), LeftSourceSwitchSV);
            ParentFunctionMap.Add((UInt16)(thisSvMapOffset + 10), parent.processSwitchReturn);

            //Left PTG
            LeftPTGSv = new StateVarsSwitch(){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 14), LeftPTGSv);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 15), LeftPTGSv);
            ParentFunctionMap.Add((UInt16)(thisSvMapOffset + 14), parent.processSwitchReturn);

            //Left VCA Ctrl
            LeftVCACtrlSv = new StateVarsSwitch(){ Parent = Parent };
            // Registered after PTG even though its ids 12 and 13 come before PTG's 14 and 15. The
            // dictionary is looked up by key, so the order of these Add calls has no effect on
            // lookups.
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 12), LeftVCACtrlSv);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 13), LeftVCACtrlSv);
            ParentFunctionMap.Add((UInt16)(thisSvMapOffset + 12), parent.processSwitchReturn);

            //Right On (RightOnSv)
            RightOnSwitchSv = new StateVarsSwitch(){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 18), RightOnSwitchSv);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 19), RightOnSwitchSv);
            ParentFunctionMap.Add((UInt16)(thisSvMapOffset + 18), parent.processSwitchReturn);

            //Right Gain
            RightGainSv = new StateVarsGain(DspDriver.Min_dBs){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 20), RightGainSv);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 21), RightGainSv);

            //Right Source
            RightSourceSwitchSV = new StateVarsSwitch(){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 22), RightSourceSwitchSV);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 23), RightSourceSwitchSV);
            ParentFunctionMap.Add((UInt16)(thisSvMapOffset + 22), parent.processSwitchReturn);

            //Right VCA Ctrl
            RightVCACtrlSv = new StateVarsSwitch(){ Parent = Parent };
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 24), RightVCACtrlSv);
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 25), RightVCACtrlSv);
            ParentFunctionMap.Add((UInt16)(thisSvMapOffset + 24), parent.processSwitchReturn);

            //Right Name
            RightNameSv = new StateVarsString("Test"){ Parent = Parent };
            // Right name takes relative id 16 only; id 17 is left unregistered, matching the left
            // name at 4 without 5.
            ParentSvMap.Add((UInt16)(thisSvMapOffset + 16), RightNameSv);
        }

        /// <summary>
        /// Function to create assignments from hardware to StateVars
        /// </summary>
        public void CreateAssignments(ref AssignmentSet AssignmentSet, UInt16 ChannelBussOffset, string objname, string InputChannel )
        {
            //Bus On
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(163 + ChannelBussOffset), //EventID
                (UInt16)(3 + SvStartOffset),//StateVar 
                (UInt16)(2 + SvStartOffset),               //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Bus Pan
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(163 + ChannelBussOffset), //EventID
                (UInt16)(3 + SvStartOffset),//StateVar 
                (UInt16)(2 + SvStartOffset),               //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Left On
            AssignmentSet.AddAssignment(
                objname,                     //ObjName
                InputChannel,                //SenderName
                (UInt16)(164 + ChannelBussOffset), //EventID
                (UInt16)(7 + SvStartOffset),  //StateVar
                (UInt16)(6 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Left Gain
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(167 + ChannelBussOffset), //EventID
                (UInt16)(9 + SvStartOffset), //StateVar
                (UInt16)(8 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Left Source
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(165 + ChannelBussOffset), //EventID
                (UInt16)(11 + SvStartOffset), //StateVar
                (UInt16)(10 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Left PTG
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(168 + ChannelBussOffset), //EventID
                (UInt16)(15 + SvStartOffset), //StateVar
                (UInt16)(14 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Left VCA
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(166 + ChannelBussOffset), //EventID
                (UInt16)(13 + SvStartOffset), //StateVar
                (UInt16)(12 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Right On
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(169 + ChannelBussOffset), //EventID
                (UInt16)(19 + SvStartOffset), //StateVar
                (UInt16)(18 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Right Gain
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(172 + ChannelBussOffset), //EventID
                (UInt16)(21 + SvStartOffset), //StateVar
                (UInt16)(20 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Right Source
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(170 + ChannelBussOffset), //EventID
                (UInt16)(23 + SvStartOffset), //StateVar
                (UInt16)(22 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);

            //Right VCA
            AssignmentSet.AddAssignment(
                objname,                    //ObjName
                InputChannel,               //SenderName
                (UInt16)(171 + ChannelBussOffset), //EventID
                (UInt16)(25 + SvStartOffset), //StateVar
                (UInt16)(24 + SvStartOffset),                //Byte Number
                Message.eConnectionControlCodes.ccc_Assignment, //Control Code
                Message.eEventMode.This_Group);
        }

        /// <summary>
        /// Maps ten status ids of this bus to the same BusControl in the parent GUI map, so
        /// processSv can later be called with that control for any of them. The block start is
        /// recomputed from the arguments rather than read from SvStartOffset. Callers must pass the
        /// same base and bus number as the constructor, or these keys will not line up with the
        /// state-variable map.
        /// </summary>
        public void AddToGUI_map(int busNumber, BusControl Bus, UInt16 SvIDOffset,
            Dictionary<ushort, object> ParentGuiMap)
        {
            UInt16 thisSvIdOffset = SvIDOffset;
            // For example, busNumber 1 with SvIDOffset 0 gives 28, so left gain status lands at
            // key 36. Add throws on a key already present, so calling this twice for one bus fails
            // on the first entry.
            thisSvIdOffset += (UInt16)((int)eBusSvIds.SizeOfBusSvIDs * busNumber);

            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusPanStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusOnLeftStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusGainLeftStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusSourceLeftStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusPTGLeftStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusVCACtrlLeftStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusOnRightStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusGainRightStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusSourceRightStatus), Bus);
            ParentGuiMap.Add((UInt16)(thisSvIdOffset + (int)eBusSvIds.BusVCACtrlRightStatus), Bus);
        }

        /// <summary>
        /// EventNumber is read as a bus-relative BusHardwareEvents value, 0 to 6, not as an
        /// absolute id. Most cases only notify the matching switch's subscribers, while the two
        /// source cases first copy the payload's first byte into EventData.
        /// </summary>
        public void processHardwareEvent(UInt16 EventNumber, byte[] DataBlock)
        {
            // Casting an integer to an enum never fails in C#, so numbers outside 0 to 6 reach the
            // default branch instead of throwing.
            switch ((BusHardwareEvents)EventNumber)
            {
                case BusHardwareEvents.HardwareBus_LeftOn:
                    // EventData is left as it was here, for instance holding a value that
                    // processSwitchReturn staged earlier.
                    LeftOnSwitchSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_LeftPTG:
                    LeftPTGSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_LeftVCACtrl:
                    LeftVCACtrlSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_LeftSource:
                    // The source value comes from the first payload byte and is stored before
                    // notifying. DataBlock must hold at least one byte, or indexing throws
                    // IndexOutOfRangeException.
                    LeftSourceSwitchSV.EventData = DataBlock[0];
                    LeftSourceSwitchSV.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_RightOn:
                    RightOnSwitchSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_RightVCACtrl:
                    RightVCACtrlSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_RightSource:
                    RightSourceSwitchSV.EventData = DataBlock[0];
                    RightSourceSwitchSV.NotifyEventSubscriber();
                    break;
                default:
                    // An unknown event only prints "Invalid" to the console; no state variable
                    // changes and no exception is raised.
                    System.Console.WriteLine("Invalid");
                    break;
            }
        }
        /// <summary>
        /// svStartOffset is a bus-relative status id cast straight to eBusSvIds, so an absolute id
        /// must have the bus block start subtracted first. For example, absolute 36 on a bus
        /// starting at 28 becomes 8, BusGainLeftStatus. r must be a BusControl, or each cast throws
        /// InvalidCastException. Each case copies the state variable's current Data into the
        /// matching control property.
        /// </summary>
        public void processSv(UserControl r, UInt16 svStartOffset)
        {
            switch ((eBusSvIds) svStartOffset)
            {
                case eBusSvIds.BusPanStatus:
                    ((BusControl) r).BusAPan_Value = BusPanSv.Data;
                    break;
                case eBusSvIds.BusOnLeftStatus:
                    ((BusControl) r).BusA_LeftOn_Value = LeftOnSwitchSv.Data;
                    break;
                case eBusSvIds.BusOnRightStatus:
                    ((BusControl) r).BusA_RightOn_Value = RightOnSwitchSv.Data;
                    break;
                case eBusSvIds.BusGainLeftStatus:
                    ((BusControl) r).BusA_LeftGain_Value = LeftGainSv.Data;
                    break;
                case eBusSvIds.BusGainRightStatus:
                    ((BusControl) r).BusA_RightGain_Value = RightGainSv.Data;
                    break;
                case eBusSvIds.BusSourceLeftStatus:
                    ((BusControl) r).BusA_LeftSource_Value = LeftSourceSwitchSV.Data;
                    break;
                case eBusSvIds.BusSourceRightStatus:
                    ((BusControl)r).BusA_RightSource_Value = RightSourceSwitchSV.Data;
                    break;
                case eBusSvIds.BusPTGLeftStatus:
                    ((BusControl) r).BusA_LeftPTG_Value = LeftPTGSv.Data;
                    break;
                case eBusSvIds.BusNameLeftStatus:
                    ((BusControl) r).BusA_LeftName_Value = LeftNameSv.Data;
                    break;
                case eBusSvIds.BusVCACtrlLeftStatus:
                    ((BusControl) r).BusA_LeftVCACtrl_Value = LeftVCACtrlSv.Data;
                    break;
                case eBusSvIds.BusVCACtrlRightStatus:
                    ((BusControl) r).BusA_RightVCACtrl_Value = RightVCACtrlSv.Data;
                    break;
                // Ids without a case, including every odd event id and the stereo status, print
                // "Invalid" and leave the control untouched.
                default:
                    System.Console.WriteLine("Invalid");
                    break;
            }
        }

        /// <summary>
        /// StatusNumber is a bus-relative status id. Each case reads the switch's Data and writes
        /// the opposite value into EventData.
        /// </summary>
        public void processSwitchReturn(ushort BusNumber, ushort StatusNumber)
        {
            switch ((eBusSvIds)StatusNumber)
            {
                case (eBusSvIds.BusStereoStatus):
                    // Only exactly 1 counts as on. Data 1 stages 0, and any other Data, such as 0
                    // or 2, stages 1.
                    if (BusStereoSwitchSV.Data == 1)
                    {
                        // Only EventData changes. Data stays as it was and no notification is sent
                        // from this method.
                        BusStereoSwitchSV.EventData = 0;
                    }
                    else
                    {
                        BusStereoSwitchSV.EventData = 1;
                    }
                    break;
                case (eBusSvIds.BusOnLeftStatus):
                    if (LeftOnSwitchSv.Data == 1)
                    {
                        LeftOnSwitchSv.EventData = 0;
                    }
                    else
                    {
                        LeftOnSwitchSv.EventData = 1;
                    }
                    break;
                case (eBusSvIds.BusOnRightStatus):
                    if (RightOnSwitchSv.Data == 1)
                    {
                        RightOnSwitchSv.EventData = 0;
                    }
                    else
                    {
                        RightOnSwitchSv.EventData = 1;
                    }
                    break;
                case (eBusSvIds.BusSourceLeftStatus):
                    if (LeftSourceSwitchSV.Data == 1)
                    {
                        LeftSourceSwitchSV.EventData = 0;
                    }
                    else
                    {
                        LeftSourceSwitchSV.EventData = 1;
                    }
                    break;
                case (eBusSvIds.BusSourceRightStatus):
                    if (RightSourceSwitchSV.Data == 1)
                    {
                        RightSourceSwitchSV.EventData = 0;
                    }
                    else
                    {
                        RightSourceSwitchSV.EventData = 1;
                    }
                    break;
                case (eBusSvIds.BusPTGLeftStatus):
                    if (LeftPTGSv.Data == 1)
                    {
                        LeftPTGSv.EventData = 0;
                    }
                    else
                    {
                        LeftPTGSv.EventData = 1;
                    }
                    break;
                case eBusSvIds.BusVCACtrlLeftStatus:
                    if (LeftVCACtrlSv.Data == 1)
                    {
                        LeftVCACtrlSv.EventData = 0;
                    }
                    else
                    {
                        LeftVCACtrlSv.EventData = 1;
                    }
                    break;
                case (eBusSvIds.BusVCACtrlRightStatus):
                    if (RightVCACtrlSv.Data == 1)
                    {
                        RightVCACtrlSv.EventData = 0;
                    }
                    else
                    {
                        RightVCACtrlSv.EventData = 1;
                    }
                    break;
                // Ids with no case here, such as pan, gains, names and right PTG, print "Invalid"
                // and stage nothing.
                default:
                    System.Console.WriteLine("Invalid");
                    break;
            }
        }
    }
}
