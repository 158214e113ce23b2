/*
 * Models one matrix output bus inside a parent BusObjOutput. The constructor registers the bus's
 * three state variables in the parent's shared maps under ids offset by bus number. The other
 * methods use the same offsets to add audio assignments, map GUI controls, and route hardware
 * events or status updates back to those state variables. The parent supplies the maps and handles
 * incoming messages.
 */
using System;
using System.Collections.Generic;
using Galritra.Messages;
using System.Windows.Controls;
using MelriRa.GUIControls;

namespace Galritra.Objects
{
   public class SurfaceOutBusObj
   {
      /// <summary>
      /// The ids are relative to a bus's start offset, with status and event ids alternating.
      /// SizeOfBusSvIDs (6) is the stride from one bus to the next.
      /// </summary>
      public enum eBusSvIds
      {
         Matrix_OnStatus = 0,
         Matrix_OnEvent,
         MatrixGainStatus,
         MatrixGainEvent,
         MatrixEnableStatus,
         MatrixEnableEvent,
         SizeOfBusSvIDs,
      };


      public SurfaceObject Parent { get; set; }

      public UInt16 BusNumber { get; set; }
      public UInt16 SvStartOffset { get; set; }

      private readonly StateVarsSwitch MatrixOnSwitchSv;
      private readonly StateVarsGain MatrixGainSv;
      private readonly StateVarsSwitch MatrixEnableSwitchSv;


      public SurfaceOutBusObj(SurfaceObject parent, UInt16 busNumber, UInt16 SvIDOffset, Dictionary<UInt16, StateVars> ParentSvMap, Dictionary<UInt16, BusObjOutput.BusCommandHandler> ParentFunctionMap)
      {
         Parent = parent;
         BusNumber = busNumber;

         /* Calculate the channel offset for the svids */
         UInt16 SvID = SvIDOffset;
         // With SvIDOffset 100 and busNumber 2, SvID = 100 + 6 * 2 = 112, so this bus owns ids 112
         // to 117. The ushort cast wraps if the sum exceeds 65535.
         SvID = (ushort)(SvID + ((int)eBusSvIds.SizeOfBusSvIDs * busNumber));
         SvStartOffset = SvID;

         MatrixOnSwitchSv = new StateVarsSwitch(0, false, false);
         MatrixOnSwitchSv.Parent = Parent;
         // The status id and the event id both map to the same state variable. Dictionary.Add
         // throws ArgumentException if another bus already took either key.
         ParentSvMap.Add(SvID++, MatrixOnSwitchSv);
         ParentSvMap.Add(SvID++, MatrixOnSwitchSv);
         // SvID has advanced by two, so SvID - 2 is the Matrix_OnStatus id (112 in the example).
         // Parent must be a BusObjOutput, or this cast throws InvalidCastException.
         ParentFunctionMap.Add((ushort)(SvID - 2), ((BusObjOutput)Parent).processSwitchReturn);


         MatrixGainSv = new StateVarsGain(DspDriver.Min_dBs, false, false);
         MatrixGainSv.Parent = Parent;
         ParentSvMap.Add(SvID++, MatrixGainSv);
         ParentSvMap.Add(SvID++, MatrixGainSv);


         MatrixEnableSwitchSv = new StateVarsSwitch(0, false, false);
         MatrixEnableSwitchSv.Parent = Parent;
         ParentSvMap.Add(SvID++, MatrixEnableSwitchSv);
         ParentSvMap.Add(SvID++, MatrixEnableSwitchSv);
         // This registers the MatrixEnableStatus id (116 in the example). The gain ids get no
         // handler.
         ParentFunctionMap.Add((ushort)(SvID - 2), ((BusObjOutput)Parent).processSwitchReturn);

      }


      public void CreateAssignments(ref AssignmentSet AssignmentSet, UInt16 ChannelBussOffset,  string objname,string OutputChannel)
      {
          // The first id is a fixed base plus ChannelBussOffset. The other two are this bus's
          // event and status ids; with SvStartOffset 112 they are 117 and 116.
          AssignmentSet.AddAssignment(objname, OutputChannel, (ushort)(95 + ChannelBussOffset), (ushort)((ushort)eBusSvIds.MatrixEnableEvent + SvStartOffset), (ushort)((ushort)eBusSvIds.MatrixEnableStatus + SvStartOffset), Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);    
          AssignmentSet.AddAssignment(objname, OutputChannel, (ushort)(97 + ChannelBussOffset), (ushort)((ushort)eBusSvIds.Matrix_OnEvent + SvStartOffset), (ushort)((ushort)eBusSvIds.Matrix_OnStatus + SvStartOffset), Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);       
          AssignmentSet.AddAssignment(objname, OutputChannel, (ushort)(98 + ChannelBussOffset), (ushort)((ushort)eBusSvIds.MatrixGainEvent + SvStartOffset), (ushort)((ushort)eBusSvIds.MatrixGainStatus + SvStartOffset), Message.eConnectionControlCodes.AskCurrentValue_AllDestinationsCcCode, Message.eEventMode.NoTracking);    
      }


      public void AddToGUI_map(Int32 busNumber, BusControlOutput Bus, UInt16 SvIDOffset, Dictionary<UInt16, Object> ParentGuiMap)
      {
         /* Calculate the channel offset for the svids */
         UInt16 SvID = SvIDOffset;
         // The same formula as the constructor, so busNumber and SvIDOffset must match the
         // constructor's arguments for these keys to line up with the state-variable ids.
         SvID = (ushort)(SvID + ((int)eBusSvIds.SizeOfBusSvIDs * busNumber));

         // Only the three status ids map to the control; the event ids have no GUI entry.
         ParentGuiMap.Add((UInt16)((UInt16)eBusSvIds.Matrix_OnStatus + SvID), Bus);
         ParentGuiMap.Add((UInt16)((UInt16)eBusSvIds.MatrixEnableStatus + SvID), Bus);
         ParentGuiMap.Add((UInt16)((UInt16)eBusSvIds.MatrixGainStatus + SvID), Bus);
      }


      private enum BusHardwareEvents
      {
         HardwareMatrixOn = 0,
         HardwareMatrixEnable,
      };

      public void processHardwareEvent(UInt16 EventNumber, Byte[] DataBlock)
      {
         // 0 notifies the on switch's event subscribers and 1 the enable switch's; any other
         // number only prints "Invalid".
         switch ((BusHardwareEvents)EventNumber)
         {
            case BusHardwareEvents.HardwareMatrixOn:
               MatrixOnSwitchSv.NotifyEventSubscriber();
               break;
            case BusHardwareEvents.HardwareMatrixEnable:
               MatrixEnableSwitchSv.NotifyEventSubscriber();
               break;
            default:
               Console.WriteLine("Invalid");
               break;
         }
      }


      public void processSv(UserControl r, UInt16 svStartOffset)
      {
         // Matches only the relative ids 0, 2 and 4, so the caller must pass the id minus this
         // bus's start offset. An absolute id such as 112 falls to the default.
         switch ((eBusSvIds)svStartOffset)
         {
            case eBusSvIds.MatrixEnableStatus:
               ((BusControlOutput)r).BusA_LeftEnable_Value = MatrixEnableSwitchSv.Data;
               break;
            case eBusSvIds.MatrixGainStatus:
               ((BusControlOutput)r).BusA_LeftGain_Value = MatrixGainSv.Data;
               break;
            case eBusSvIds.Matrix_OnStatus:
               ((BusControlOutput)r).BusA_LeftOn_Value = MatrixOnSwitchSv.Data;
               break;
            default:
               Console.WriteLine("Invalid");
               break;
         }
      }

      public void processSwitchReturn(UInt16 BusNumber, UInt16 StatusNumber)
      {
         // A status number of 0 or 4 asks for the opposite of the current Data as the switch's
         // event value: Data 1 gives 0, and any other value gives 1.
         switch ((eBusSvIds)StatusNumber)
         {
            case eBusSvIds.Matrix_OnStatus:
               if (MatrixOnSwitchSv.Data == 1)
               {
                  MatrixOnSwitchSv.EventData = 0;
               }
               else
               {
                  MatrixOnSwitchSv.EventData = 1;
               }
               break;
            case eBusSvIds.MatrixGainStatus:
               Console.WriteLine("Not sure");
               break;
            case eBusSvIds.MatrixEnableStatus:
               if (MatrixEnableSwitchSv.Data == 1)
               {
                  MatrixEnableSwitchSv.EventData = 0;
               }
               else
               {
                  MatrixEnableSwitchSv.EventData = 1;
               }
               break;
            default:
               Console.WriteLine("Invalid");
               break;
         }
      }

   }
}
