/*
 * Keeps the state variables of one two-sided bus on a control surface and wires them into the
 * parent's lookup tables. The constructor claims a block of 28 consecutive ids starting at
 * SvIDOffset + 28 × busNumber. It enters each state var in the parent's map under its status id,
 * and most under their event id too, and registers switch-return handlers for the switches.
 * CreateAssignments and AddToGUI_map key assignments and a BusControl to ids in that same block,
 * so their offsets must match the constructor's. At run time, processHardwareEvent takes hardware
 * events, processSv pushes status values to the BusControl, and processSwitchReturn stages a
 * toggled switch value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MelriRa;
using Galritra.Messages;
using MelriRa.GUIControls;

namespace Galritra.Objects
{
    public class SurfaceBusObj
    {
        /// <summary>
        /// Given to every state var as its Parent, and cast to BusObj in the constructor to reach
        /// that object's processSwitchReturn.
        /// </summary>
        public SurfaceObject Parent { get; set; }
        public UInt16 BusNumber { get; set; }
        /// <summary>
        /// Absolute id of eBusSvIds value 0 for this bus; adding an eBusSvIds value to it gives the
        /// key used in the parent's maps. Example: SvIDOffset 100 and bus 2 give 156, so
        /// BusPanStatus is 158 and BusPanEvent 159.
        /// </summary>
        public UInt16 SvStartOffset { get; set; }

        #region Enumerations
        /// <summary>
        /// Event numbers matched by processHardwareEvent. The right side has no PTG member, so 0 to
        /// 6 are the only values that match a case.
        /// </summary>
        private enum BusHardwareEvents
        {
            HardwareBus_LeftOn, // 0
            HardwareBus_LeftVCACtrl, // 1
            HardwareBus_LeftSource, // 2
            HardwareBus_LeftPTG, // 3 
            HardwareBus_RightOn, // 4
            HardwareBus_RightVCACtrl, // 5
            HardwareBus_RightSource, // 6
        }

        /// <summary>
        /// Layout of one bus's id block, relative to SvStartOffset. Each control has its status id
        /// on an even value and its event id on the next odd value. SizeOfBusSvIDs (28) equals the
        /// per-bus multiplier hard-coded in the constructor and AddToGUI_map. Reordering or
        /// inserting members shifts every id and no longer matches the numeric offsets the
        /// constructor uses.
        /// </summary>
        public enum eBusSvIds
        {
            BusStereoStatus, // 0
            BusStereoEvent, // 1
            BusPanStatus, // 2
            BusPanEvent, // 3
            BusNameLeftStatus, // 4
            BusNameLeftEvent, // 5
            BusOnLeftStatus, // 6
            BusOnLeftEvent, // 7
            BusGainLeftStatus, // 8
            BusGainLeftEvent, // 9
            BusSourceLeftStatus, // 10
            BusSourceLeftEvent, // 11
            BusVCACtrlLeftStatus, // 12
            BusVCACtrlLeftEvent, // 13
            BusPTGLeftStatus, // 14
            BusPTGLeftEvent, // 15
            BusNameRightStatus, // 16
            BusNameRightEvent, // 17
            BusOnRightStatus, // 18
            BusOnRightEvent, // 19
            BusGainRightStatus, // 20
            BusGainRightEvent, // 21
            BusSourceRightStatus, // 22
            BusSourceRightEvent, // 23
            BusVCACtrlRightStatus, // 24
            BusVCACtrlRightEvent, // 25
            BusPTGRightStatus, // 26
            BusPTGRightEvent, // 27
            SizeOfBusSvIDs, // 28       
        }
        #endregion

        /// <summary>
        /// Each state var is stored once and shared by the parent's map under both its status and
        /// its event id, so either key reaches the same object.
        /// </summary>
        private readonly StateVarsSwitch BusStereoSwitchSV;
        private readonly StateVarsDegree BusPanSv;

        private readonly StateVarsString LeftNameSv;
        private readonly StateVarsSwitch LeftOnSwitchSv;
        private readonly StateVarsGain LeftGainSv;
        private readonly StateVarsSwitch LeftSourceSwitchSV;
        private readonly StateVarsSwitch LeftVCACtrlSv;
        private readonly StateVarsSwitch LeftPTGSv;

        private readonly StateVarsString RightNameSv;
        private readonly StateVarsSwitch RightOnSwitchSv;
        private readonly StateVarsGain RightGainSv;
        private readonly StateVarsSwitch RightSourceSwitchSV;
        private readonly StateVarsSwitch RightVCACtrlSv;

        /// <summary>
        /// Parent must be a BusObj at run time: the cast through object compiles for any
        /// SurfaceObject but throws InvalidCastException otherwise. Every registration uses
        /// Dictionary.Add, so a block that overlaps a key already in either map throws
        /// ArgumentException. Buses given the same SvIDOffset therefore need distinct busNumber
        /// values.
        /// </summary>
        public SurfaceBusObj(SurfaceObject parent, UInt16 busNumber, UInt16 SvIDOffset, Dictionary<UInt16, StateVars> ParentSvMap, Dictionary <ushort, BusObj.BusCommandHandler> ParentFunctionMap)
        {
            Parent = parent;
            BusNumber = busNumber;

            // Bit in from parent start offset
            UInt16 svPrefix = (UInt16)(SvIDOffset + (28 * busNumber));
            // The int sum is cast to UInt16, which in the default unchecked context keeps only the
            // low 16 bits, so a large busNumber or offset can wrap onto low ids.
            SvStartOffset = svPrefix;

            // Stereo and pan take the first two status/event pairs (+0/+1 and +2/+3), and neither
            // gets a switch-return handler.
            BusStereoSwitchSV = new StateVarsSwitch(0, false, false) { Parent = Parent };
            ParentSvMap.Add(svPrefix, BusStereoSwitchSV);
            ParentSvMap.Add((ushort)(svPrefix+1), BusStereoSwitchSV);

            BusPanSv = new StateVarsDegree(0, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 2), BusPanSv);
            ParentSvMap.Add((ushort)(svPrefix + 3), BusPanSv);

            #region iniating variables
            LeftOnSwitchSv = new StateVarsSwitch(0, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 6), LeftOnSwitchSv);
            ParentSvMap.Add((ushort)(svPrefix + 7), LeftOnSwitchSv);
            // Switches register a handler under their status id only, and the handler is the
            // parent's processSwitchReturn rather than the method in this class.
            ParentFunctionMap.Add((ushort)(svPrefix + 6), ((BusObj)(object)Parent).processSwitchReturn);

            // Name state vars are entered under their status id alone (+4 here, +16 on the right),
            // with no event key.
            LeftNameSv = new StateVarsString("Test", false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 4), LeftNameSv);

            // Gains start at DspDriver.Min_dBs and, like pan, get no switch-return handler.
            LeftGainSv = new StateVarsGain(DspDriver.Min_dBs, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 8), LeftGainSv);
            ParentSvMap.Add((ushort)(svPrefix + 9), LeftGainSv);

            LeftSourceSwitchSV = new StateVarsSwitch(0, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 10), LeftSourceSwitchSV);
            ParentSvMap.Add((ushort)(svPrefix + 11), LeftSourceSwitchSV);
            ParentFunctionMap.Add((ushort)(svPrefix + 10), ((BusObj)(object)Parent).processSwitchReturn);
            
            // Registration order differs from id order (PTG +14 comes before VCA +12); only the
            // keys matter to the dictionaries.
            LeftPTGSv = new StateVarsSwitch(0, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 14), LeftPTGSv);
            ParentSvMap.Add((ushort)(svPrefix + 15), LeftPTGSv);
            ParentFunctionMap.Add((ushort)(svPrefix + 14), ((BusObj)(object)Parent).processSwitchReturn);

            LeftVCACtrlSv = new StateVarsSwitch(0, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 12), LeftVCACtrlSv);
            ParentSvMap.Add((ushort)(svPrefix + 13), LeftVCACtrlSv);
            ParentFunctionMap.Add((ushort)(svPrefix + 12), ((BusObj)(object)Parent).processSwitchReturn);

            // Right
            RightOnSwitchSv = new StateVarsSwitch(0, false, false) { Parent = Parent };
            // The right side repeats the left layout shifted by 12 ids (On +18 vs +6, Gain +20 vs
            // +8 and so on). It has no PTG entry, so +26 and +27 are not registered.
            ParentSvMap.Add((ushort)(svPrefix + 18), RightOnSwitchSv);
            ParentSvMap.Add((ushort)(svPrefix + 19), RightOnSwitchSv);
            ParentFunctionMap.Add((ushort)(svPrefix + 18), ((BusObj)(object)Parent).processSwitchReturn);

            RightGainSv = new StateVarsGain(DspDriver.Min_dBs, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 20), RightGainSv);
            ParentSvMap.Add((ushort)(svPrefix + 21), RightGainSv);

            RightSourceSwitchSV = new StateVarsSwitch(0, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 22), RightSourceSwitchSV);
            ParentSvMap.Add((ushort)(svPrefix + 23), RightSourceSwitchSV);
            ParentFunctionMap.Add((ushort)(svPrefix + 22), ((BusObj)(object)Parent).processSwitchReturn);

            RightVCACtrlSv = new StateVarsSwitch(0, false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 24), RightVCACtrlSv);
            ParentSvMap.Add((ushort)(svPrefix + 25), RightVCACtrlSv);
            ParentFunctionMap.Add((ushort)(svPrefix + 24), ((BusObj)(object)Parent).processSwitchReturn);

            RightNameSv = new StateVarsString("Test", false, false) { Parent = Parent };
            ParentSvMap.Add((ushort)(svPrefix + 16), RightNameSv);
            #endregion
        }

        /// <summary>
        /// Adds one assignment per control, pairing a control number from 163 to 172 (plus
        /// ChannelBussOffset) with this bus's absolute event and status ids. Left: 163 pan, 164 on,
        /// 165 source, 166 VCA, 167 gain, 168 PTG. Right: 169 on, 170 source, 171 VCA, 172 gain.
        /// Example: ChannelBussOffset 10 and SvStartOffset 156 give left gain control 177 with
        /// event id 165 and status id 164.
        /// </summary>
        public void CreateAssignments(ref AssignmentSet AssignmentSet, ushort ChannelBussOffset, string objname, string InputChannel)
        {
            // An eBusSvIds value plus SvStartOffset gives the same absolute id the constructor
            // used as a map key, so each assignment points at this bus's state vars.
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(163 + ChannelBussOffset), (UInt16)(eBusSvIds.BusPanEvent + SvStartOffset), (UInt16)(eBusSvIds.BusPanStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(163 + ChannelBussOffset), (UInt16)(eBusSvIds.BusPanEvent + SvStartOffset), (UInt16)(eBusSvIds.BusPanStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);

            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(164 + ChannelBussOffset), (UInt16)(eBusSvIds.BusOnLeftEvent + SvStartOffset), (UInt16)(eBusSvIds.BusOnLeftStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(167 + ChannelBussOffset), (UInt16)(eBusSvIds.BusGainLeftEvent + SvStartOffset), (UInt16)(eBusSvIds.BusGainLeftStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(165 + ChannelBussOffset), (UInt16)(eBusSvIds.BusSourceLeftEvent + SvStartOffset), (UInt16)(eBusSvIds.BusSourceLeftStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(168 + ChannelBussOffset), (UInt16)(eBusSvIds.BusPTGLeftEvent + SvStartOffset), (UInt16)(eBusSvIds.BusPTGLeftStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(166 + ChannelBussOffset), (UInt16)(eBusSvIds.BusVCACtrlLeftEvent + SvStartOffset), (UInt16)(eBusSvIds.BusVCACtrlLeftStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);

            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(169 + ChannelBussOffset), (UInt16)(eBusSvIds.BusOnRightEvent + SvStartOffset), (UInt16)(eBusSvIds.BusOnRightStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(172 + ChannelBussOffset), (UInt16)(eBusSvIds.BusGainRightEvent + SvStartOffset), (UInt16)(eBusSvIds.BusGainRightStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(170 + ChannelBussOffset), (UInt16)(eBusSvIds.BusSourceRightEvent + SvStartOffset), (UInt16)(eBusSvIds.BusSourceRightStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
            AssignmentSet.AddAssignment(objname, InputChannel, (UInt16)(171 + ChannelBussOffset), (UInt16)(eBusSvIds.BusVCACtrlRightEvent + SvStartOffset), (UInt16)(eBusSvIds.BusVCACtrlRightStatus + SvStartOffset), Message.eConnectionControlCodes.CH_PAN, Message.eEventMode.CH_ALLCHANGES);
        }

        /// <summary>
        /// Recomputes the block start from its own busNumber and SvIDOffset instead of reading
        /// SvStartOffset. Callers must pass the values given to the constructor, or the GUI keys
        /// will land on another bus's ids. Only status ids are mapped, all to the same BusControl,
        /// and Dictionary.Add throws if a key is already present.
        /// </summary>
        public void AddToGUI_map( int busNumber, BusControl Bus, UInt16 SvIDOffset, Dictionary<UInt16, Object> ParentGuiMap)
        {
            ushort SvOffset = (UInt16)(SvIDOffset + (28 * busNumber));
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusPanStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusOnLeftStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusGainLeftStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusSourceLeftStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusPTGLeftStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusVCACtrlLeftStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusOnRightStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusGainRightStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusSourceRightStatus), Bus);
            ParentGuiMap.Add((ushort)(SvOffset + (int)eBusSvIds.BusVCACtrlRightStatus), Bus);
        }

        /// <summary>
        /// Sends a hardware event number, read as a BusHardwareEvents value, to the matching state
        /// var's subscribers. Source events carry the selected value in DataBlock[0], which is
        /// copied into EventData before notifying, so DataBlock needs at least one byte for those.
        /// The other events ignore DataBlock.
        /// </summary>
        public void processHardwareEvent(UInt16 EventNumber, byte[] DataBlock)
        {
            switch ((BusHardwareEvents)EventNumber)
            {
                case BusHardwareEvents.HardwareBus_LeftOn:
                    LeftOnSwitchSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_LeftPTG:
                    LeftPTGSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_LeftVCACtrl:
                    LeftVCACtrlSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_LeftSource:
                    {
                        LeftSourceSwitchSV.EventData = DataBlock[0];
                        LeftSourceSwitchSV.NotifyEventSubscriber(); 
                        break;
                    }
                case BusHardwareEvents.HardwareBus_RightOn:
                    RightOnSwitchSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_RightVCACtrl:
                    RightVCACtrlSv.NotifyEventSubscriber();
                    break;
                case BusHardwareEvents.HardwareBus_RightSource:
                    {
                        RightSourceSwitchSV.EventData = DataBlock[0];
                        RightSourceSwitchSV.NotifyEventSubscriber();
                        break;
                    }
                // Any number outside 0 to 6 falls here and is only written to the console.
                default: Console.WriteLine("Invalid"); break;
            }
        }

        /// <summary>
        /// Copies one state var's Data into the matching property of r. r must be a BusControl, or
        /// the cast throws InvalidCastException. The second argument is compared with eBusSvIds
        /// values 0 to 27, so it must be the id relative to this bus's block (absolute id minus
        /// SvStartOffset), not the absolute key used in ParentGuiMap. Event ids and status ids with
        /// no case print "Invalid".
        /// </summary>
        public void processSv(UserControl r, UInt16 svStartOffset)
        {
            switch ((eBusSvIds)svStartOffset)
            {
                case eBusSvIds.BusPanStatus:
                    ((BusControl)r).BusAPan_Value = BusPanSv.Data;
                    break;

                // Switch Data is cast to int for the control's properties, while pan, gain and
                // name Data are assigned without a cast.
                case eBusSvIds.BusOnLeftStatus:
                    ((BusControl)r).BusA_LeftOn_Value = (int)LeftOnSwitchSv.Data;
                    break;
                case eBusSvIds.BusOnRightStatus:
                    ((BusControl)r).BusA_RightOn_Value = (int)RightOnSwitchSv.Data;
                    break;

                case eBusSvIds.BusGainLeftStatus:
                    ((BusControl)r).BusA_LeftGain_Value = LeftGainSv.Data;
                    break;
                case eBusSvIds.BusGainRightStatus:
                    ((BusControl)r).BusA_RightGain_Value = RightGainSv.Data;
                    break;

                case eBusSvIds.BusSourceLeftStatus:
                    ((BusControl)r).BusA_LeftSource_Value = (int)LeftSourceSwitchSV.Data;
                    break;
                case eBusSvIds.BusSourceRightStatus:
                    ((BusControl)r).BusA_RightSource_Value = (int)RightSourceSwitchSV.Data;
                    break;

                case eBusSvIds.BusPTGLeftStatus:
                    ((BusControl)r).BusA_LeftPTG_Value = (int)LeftPTGSv.Data;
                    break;

                case eBusSvIds.BusNameLeftStatus:
                    ((BusControl)r).BusA_LeftName_Value = LeftNameSv.Data;
                    break;

                case eBusSvIds.BusVCACtrlLeftStatus:
                    ((BusControl)r).BusA_LeftVCACtrl_Value = (int)LeftVCACtrlSv.Data;
                    break;

                case eBusSvIds.BusVCACtrlRightStatus:
                    ((BusControl)r).BusA_RightVCACtrl_Value = (int)RightVCACtrlSv.Data;
                    break;

                default: Console.WriteLine("Invalid"); break;
            }
        }

        /// <summary>
        /// Stages the opposite of a switch's current Data in its EventData: Data 1 gives 0, and any
        /// other value (0, 2, ...) gives 1. Data itself is not written here. StatusNumber is
        /// matched against the bus-relative eBusSvIds values, as in processSv, and an id with no
        /// case prints "Invalid".
        /// </summary>
        public void processSwitchReturn(UInt16 BusNumber, UInt16 StatusNumber)
        {
            switch ((eBusSvIds)StatusNumber)
            {
                case eBusSvIds.BusStereoStatus:
                    if (BusStereoSwitchSV.Data == 1)
                    { BusStereoSwitchSV.EventData = 0; }
                    else
                    { BusStereoSwitchSV.EventData = 1; }
                    break;

                case eBusSvIds.BusOnLeftStatus:
                    if (LeftOnSwitchSv.Data == 1)
                    { LeftOnSwitchSv.EventData = 0; }
                    else
                    { LeftOnSwitchSv.EventData = 1; }
                    break;

                case eBusSvIds.BusOnRightStatus:
                    if (RightOnSwitchSv.Data == 1)
                    { RightOnSwitchSv.EventData = 0; }
                    else
                    { RightOnSwitchSv.EventData = 1; }
                    break;

                case eBusSvIds.BusSourceLeftStatus:
                    if (LeftSourceSwitchSV.Data == 1)
                    { LeftSourceSwitchSV.EventData = 0; }
                    else
                    { LeftSourceSwitchSV.EventData = 1; }
                    break;
                case eBusSvIds.BusSourceRightStatus:
                    if (RightSourceSwitchSV.Data == 1)
                    { RightSourceSwitchSV.EventData = 0; }
                    else
                    { RightSourceSwitchSV.EventData = 1; }
                    break;

                case eBusSvIds.BusPTGLeftStatus:
                    if (LeftPTGSv.Data == 1)
                    { LeftPTGSv.EventData = 0; }
                    else
                    { LeftPTGSv.EventData = 1; }

                    break;

                case eBusSvIds.BusVCACtrlLeftStatus:
                    if (LeftVCACtrlSv.Data == 1)
                    { LeftVCACtrlSv.EventData = 0; }
                    else
                    { LeftVCACtrlSv.EventData = 1; }
                    break;

                case eBusSvIds.BusVCACtrlRightStatus:
                    if (RightVCACtrlSv.Data == 1)
                    { RightVCACtrlSv.EventData = 0; }
                    else
                    { RightVCACtrlSv.EventData = 1; }
                    break;

                default: Console.WriteLine("Invalid"); break;
            }
        }
    }
}
