/*
 * Holds the matrix on, gain and enable state variables for one output bus and registers them in a
 * parent's shared id maps. Each bus claims six consecutive SV ids from SvIDOffset + 6 × busNumber,
 * and each status/event pair in eBusSvIds shares one state variable. The constructor fills the
 * parent's SV and function maps, AddToGUI_map points the three status ids at the bus control, and
 * CreateAssignments links the pairs into an assignment set. processSv and processSwitchReturn take
 * ids relative to the bus start.
 */
using System;
using System.Collections.Generic;

namespace Galritra.Objects
{
	using MelriRa.GUIControls;
	using System.Windows.Controls;

	public class SurfaceOutBusObj
	{
		/// <summary>
		/// SizeOfBusSvIDs equals 6, the per-bus stride used by the constructor and AddToGUI_map.
		/// </summary>
		public enum eBusSvIds
		{
			Matrix_OnStatus,
			Matrix_OnEvent,
			MatrixGainStatus,
			MatrixGainEvent,
			MatrixEnableStatus,
			MatrixEnableEvent,
			SizeOfBusSvIDs
		}

		/// <summary>
		/// processHardwareEvent maps event number 0 to matrix on and 1 to matrix enable.
		/// </summary>
		private enum BusHardwareEvents
		{
			HardwareMatrixOn,
			HardwareMatrixEnable
		}

		public SurfaceObject Parent { get; set; }
		public ushort BusNumber { get; set; }
		public ushort SvStartOffset { get; set; }

		private readonly StateVarsSwitch MatrixOnSwitchSv;
		private readonly StateVarsGain   MatrixGainSv;
		private readonly StateVarsSwitch MatrixEnableSwitchSv;

		public SurfaceOutBusObj( SurfaceObject parent, ushort busNumber,
 ushort SvIDOffset,
		Dictionary<ushort, StateVars> ParentSvMap,
		Dictionary<ushort, BusObjOutput.BusCommandHandler> ParentFunctionMap
			)
		{
			ushort OurStartSv = SvIDOffset;
			this.Parent = parent;
			this.BusNumber = busNumber;
			// For example SvIDOffset 100 and busNumber 2 give ids 112 to 117; overlapping ranges
			// between buses make Dictionary.Add throw ArgumentException.
			OurStartSv += (ushort)(6 * busNumber);
			this.SvStartOffset = OurStartSv;

			this.MatrixOnSwitchSv = new StateVarsSwitch(0, false);
			this.MatrixOnSwitchSv.Parent = this.Parent;
			ParentSvMap.Add(OurStartSv, this.MatrixOnSwitchSv);
			ParentSvMap.Add((ushort)(OurStartSv + 1), this.MatrixOnSwitchSv);
			// Only the status ids +0 and +4 get a function entry, and it points to the parent's
			// processSwitchReturn; the cast throws if the parent is not a BusObjOutput.
			ParentFunctionMap.Add(OurStartSv, ((BusObjOutput)this.Parent).processSwitchReturn);

			this.MatrixGainSv = new StateVarsGain(DspDriver.Min_dBs, false);
			this.MatrixGainSv.Parent = this.Parent;
			ParentSvMap.Add((ushort)(OurStartSv + 2), this.MatrixGainSv);
			ParentSvMap.Add((ushort)(OurStartSv + 3), this.MatrixGainSv);

			this.MatrixEnableSwitchSv = new StateVarsSwitch(0, false);
			this.MatrixEnableSwitchSv.Parent = this.Parent;
			ParentSvMap.Add((ushort)(OurStartSv + 4), this.MatrixEnableSwitchSv);
			ParentSvMap.Add((ushort)(OurStartSv + 5), this.MatrixEnableSwitchSv);
			ParentFunctionMap.Add((ushort)(OurStartSv + 4), ((BusObjOutput)this.Parent).processSwitchReturn);

		}

		public void CreateAssignments(
			ref AssignmentSet AssignmentSet,
			ushort ChannelBussOffset,
			string objname,
			string OutputChannel
		)
		{
			// Each assignment pairs an event id with its status id from this bus's block: +5/+4
			// for enable, +1/+0 for on and +3/+2 for gain.
			AssignmentSet.AddAssignment(objname, OutputChannel, (ushort)(95 + ChannelBussOffset), (ushort)(5 + this.SvStartOffset), (ushort)(4 + this.SvStartOffset));
			AssignmentSet.AddAssignment(objname, OutputChannel, (ushort)(97 + ChannelBussOffset), (ushort)(1 + this.SvStartOffset), (ushort)(0 + this.SvStartOffset));
			AssignmentSet.AddAssignment(objname, OutputChannel, (ushort)(98 + ChannelBussOffset), (ushort)(3 + this.SvStartOffset), (ushort)(2 + this.SvStartOffset));
		}

		/// <summary>
		/// Must receive the same busNumber and SvIDOffset as the constructor so these keys line up
		/// with the ids in ParentSvMap.
		/// </summary>
		public void AddToGUI_map(int busNumber, BusControlOutput Bus, ushort SvIDOffset, Dictionary<ushort, object> ParentGuiMap)
		{
			ushort OurStartSv = SvIDOffset;
			OurStartSv += (ushort)(6 * busNumber);
			ParentGuiMap.Add((ushort)(OurStartSv + 0), Bus);
			ParentGuiMap.Add((ushort)(OurStartSv + 4), Bus);
			ParentGuiMap.Add((ushort)(OurStartSv + 2), Bus);
		}

		public void processHardwareEvent(ushort EventNumber, byte[] DataBlock)
		{
			switch ((BusHardwareEvents)EventNumber)
			{
				case BusHardwareEvents.HardwareMatrixOn:
					this.MatrixOnSwitchSv.NotifyEventSubscriber();
					break;

				case BusHardwareEvents.HardwareMatrixEnable:
					this.MatrixEnableSwitchSv.NotifyEventSubscriber();
					break;

				default:
					System.Console.WriteLine("Invalid");
					break;
			}
		}

		public void processSv(UserControl r, ushort svStartOffset)
		{
			// The value is compared with eBusSvIds, so it must be relative to the bus start; only
			// the three status ids update the control, and anything else prints "Invalid".
			switch ((eBusSvIds)svStartOffset)
			{
				case eBusSvIds.MatrixEnableStatus:
					((BusControlOutput)r).BusA_LeftEnable_Value = this.MatrixEnableSwitchSv.Data;
					break;

				case eBusSvIds.MatrixGainStatus:
					((BusControlOutput)r).BusA_LeftGain_Value = this.MatrixGainSv.Data;
					break;

				case eBusSvIds.Matrix_OnStatus:
					((BusControlOutput)r).BusA_LeftOn_Value = this.MatrixOnSwitchSv.Data;
					break;

				default:
					System.Console.WriteLine("Invalid");
					break;
			}
		}
		public void processSwitchReturn( ushort BusNumber, ushort StatusNumber )
		{
			switch ( ( eBusSvIds )StatusNumber )
			{
				case eBusSvIds.Matrix_OnStatus:
					// EventData is set to the opposite of the current state, so Data 1 requests 0
					// and any other Data requests 1.
					if ( this.MatrixOnSwitchSv.Data == 1 )
					{
						this.MatrixOnSwitchSv.EventData = 0;
					}
					else
					{
						this.MatrixOnSwitchSv.EventData = 1;
					}
					break;

				case eBusSvIds.MatrixGainStatus:
					System.Console.WriteLine( "Not sure" );
					break;

				case eBusSvIds.MatrixEnableStatus:
					if ( this.MatrixEnableSwitchSv.Data == 1 )
					{
						this.MatrixEnableSwitchSv.EventData = 0;
					}
					else
					{
						this.MatrixEnableSwitchSv.EventData = 1;
					}
					break;

				default:
					System.Console.WriteLine( "Invalid" );
					break;
			}

		}
	}
}
