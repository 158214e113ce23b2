/*
 * Turns incoming meter data into 32-byte slices that are written out over USB, and passes changes
 * in rack presence on to the notification bar. The meter handler walks five-byte records that
 * follow a 16-byte header. The mapping tables route each record into one of several raw meter
 * blocks. The handler then copies the slice chosen by meterMods into MeterUsbOutputBuffer and
 * writes it out. The raw blocks are fields, so any entry not written in one update keeps its
 * earlier value. The rack handler compares the new rack type with the cached Rack1Present and
 * sends a notification only when the type has changed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using Galritra.Objects;
using MelriRa.Properties;
using Etype_CentreSurface.EventArgs;
#pragma warning disable 1591

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
       /// <summary>
       /// Reads all of Meterdata.Data on each call and ends with one USB write when the data is
       /// longer than 16 bytes. Null or shorter data sends nothing. Any exception is logged and
       /// swallowed.
       /// </summary>
       private void MeterData_Function(object sender, SvEventArgs e)
        {
            try
            {
              if (Meterdata.Data != null)
                {
                  if (Meterdata.Data.Length > 16)
                    {
                        // MeterdataCopy must be at least as long as the incoming data, or CopyTo
                        // throws and control goes to the catch below.
                        Meterdata.Data.CopyTo(MeterdataCopy,0);
                        int idx = 0;
                        // The bytes after the 16-byte header are five-byte records. For example,
                        // 26 bytes gives totalbytes 10, so the loop runs for i = 0 and i = 5 and
                        // reads bytes 16–20 and then 21–25.
                        ushort totalbytes = (ushort)(Meterdata.Data.Length - 16);
                        // j steps through the copy one byte at a time, while i counts in records.
                        // idx also counts records and is the key into the mapping tables.
                        ushort j = 16;
                        {
                          for (int i = 0; i < totalbytes; i += 5)
                          {
                             // The fields in a record are Dsp, MasterType, BusMaster, BusOffset
                             // and Meterdata. MasterType, BusOffset and the local Meterdata are
                             // read only to move j forward.
                             byte Dsp = MeterdataCopy[j++];
                             byte MasterType = MeterdataCopy[j++];
                             byte BusMaster = MeterdataCopy[j++];
                             byte BusOffset = MeterdataCopy[j++];
                             byte Meterdata = MeterdataCopy[j++];
                             // The buffer number and offset for a record come from the mapping
                             // tables, so one record lands in at most one raw block; Dummy and
                             // MonitorMeters records are read but discarded.
                             switch (Globals.meterMappingdataGetBufferNumber(idx))
                              {
                              case Globals.MeterBlockData.InputMetersA:
                                  // Input and output blocks take the Dsp byte, while the B and LCR
                                  // blocks take the BusMaster byte; each is passed through the
                                  // meter-bridge lookup before storing.
                                  RawMeterBlockInputA[(int)Globals.meterMappingdataGetBufferOffset(idx)] = (byte)Meters.getmeterBridgeLookup(Dsp);
                                   break;

                              case Globals.MeterBlockData.InputMetersB:
                                  RawMeterBlockInputB[(int)Globals.meterMappingdataGetBufferOffset(idx)] = (byte)Meters.getmeterBridgeLookup(BusMaster);
                                   break;

                              case Globals.MeterBlockData.LCRMeters:
                                  RawMeterBlockLCR[(int)Globals.meterMappingdataGetBufferOffset(idx)] = (byte)Meters.getmeterBridgeLookup(BusMaster);
                                   break;

                              case Globals.MeterBlockData.InputMetersC:
                                  RawMeterBlockInputC[(int)Globals.meterMappingdataGetBufferOffset(idx)] = (byte)Meters.getmeterBridgeLookup(Dsp);
                                   break;

                              case Globals.MeterBlockData.InputMetersD:
                                  RawMeterBlockInputD[(int)Globals.meterMappingdataGetBufferOffset(idx)] = (byte)Meters.getmeterBridgeLookup(Dsp);
                                   break;

                              // Both output groups go into one block, at whatever offset the
                              // mapping gives. Modes 4 and 5 later send its first 32 bytes and its
                              // next 32 bytes.
                              case Globals.MeterBlockData.OutputMetersA:
                              case Globals.MeterBlockData.OutputMetersB:
                                  RawMeterBlockOutput[(int)Globals.meterMappingdataGetBufferOffset(idx)] = (byte)Meters.getmeterBridgeLookup(Dsp);
                                   break;

                              case Globals.MeterBlockData.Dummy:
                                   break;

                              case Globals.MeterBlockData.MonitorMeters:
                                   break;
                              }
                              // idx goes up for every record, Dummy and MonitorMeters ones
                              // included, so each mapping entry stays matched to the record at the
                              // same position.
                              idx++;
                          }

                            // meterMods chooses which 32-byte slice goes out on this call. The
                            // input B, C and D blocks are read from offsets 32, 64 and 96, so each
                            // of those arrays must hold at least that offset plus 32 bytes.
                            switch (meterMods)
                            {
                            case 0:
                                   // The payload starts at index 2, which leaves the first two
                                   // bytes for the header that is set after this switch.
                                   System.Buffer.BlockCopy(RawMeterBlockInputA, 0, MeterUsbOutputBuffer, 2, 32);
                                   break;

                            case 1:
                                   System.Buffer.BlockCopy(RawMeterBlockInputB, 32, MeterUsbOutputBuffer, 2, 32);
                                   break;

                            case 2:
                                   System.Buffer.BlockCopy(RawMeterBlockInputC, 64, MeterUsbOutputBuffer, 2, 32);
                                   break;

                            case 3:
                                   System.Buffer.BlockCopy(RawMeterBlockInputD, 96, MeterUsbOutputBuffer, 2, 32);
                                   break;

                            case 4:
                                   System.Buffer.BlockCopy(RawMeterBlockOutput, 0, MeterUsbOutputBuffer, 2, 32);
                                   break;

                            case 5:
                                   System.Buffer.BlockCopy(RawMeterBlockOutput, 32, MeterUsbOutputBuffer, 2, 32);
                                   break;

                            case 6:
                                   System.Buffer.BlockCopy(RawMeterBlockLCR, 0, MeterUsbOutputBuffer, 2, 32);
                                   break;
                            default:
                                   // With an unknown mode, only debug builds stop here. In release
                                   // builds the earlier payload bytes stay in the buffer and are
                                   // still written below.
                                   Debug.Assert(false, "Unhandled switch case");
                                   break;
                            }
                        }


                        // The header fills indices 0 and 1, which no payload copy writes to.
                        MeterUsbOutputBuffer[0] = 77;
                        MeterUsbOutputBuffer[1] = 8;
                        // This write runs even when no record was mapped, and it resends the
                        // chosen slice as it stands.
                        this.CallUsbWriteFunction(0, MeterUsbOutputBuffer);

                    }




                }
            }
            catch (Exception ex)
            {
                // The error is logged with the process name and the stack is dumped, but it is not
                // rethrown, so the caller sees a normal return.
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }



      /// <summary>
      /// This handler is empty, so a change in meter mode does nothing here. MeterData_Function
      /// uses whatever value meterMods holds.
      /// </summary>
      private void MeterModes_Function(object sender, SvEventArgs e)
        {
        }

      /// <summary>
      /// Turns the rack 1 type into a number code for rack index 0 on the notification bar: 32x16
      /// is 1, MADI 2, 64x48 3, AES 4, Dante 5, and not connected 0.
      /// </summary>
      private void Rack1Present_Function(object sender, SvEventArgs e)
      {

         // With no notification bar, Rack1Present is left unchanged, so the change still counts as
         // new on a later call once the bar exists.
         if (notifactionBar!= null )
         {
              if (Rack1Present !=Rack1PresentSv.Data)
              {

                 // A rack type with no case here sends nothing to the bar, but it is still cached
                 // below, so it will not be reported later.
                 switch ((BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data)
                 {
                   case BaseObject.eMegCommsRackTypes.GalritraDsp32x16:
                       Console.WriteLine("Rack 1 CDC 32x16");
                      notifactionBar.UpdateConnections(Rack: 0, RackType: 1);
                      break;

                   case BaseObject.eMegCommsRackTypes.GalritraMadi:
                       Console.WriteLine("Rack 1 CDC MADI");
                     notifactionBar.UpdateConnections(Rack: 0, RackType: 2);
                      break;

                   case BaseObject.eMegCommsRackTypes.GalritraDsp64x48:
                       Console.WriteLine("Rack 1 CDC 64x48");
                     notifactionBar.UpdateConnections(Rack: 0, RackType: 3);
                      break;

                   case BaseObject.eMegCommsRackTypes.GalritraDspAes432x32intf:
                       Console.WriteLine("Rack 1 CDC AES");
                     notifactionBar.UpdateConnections(Rack: 0, RackType: 4);
                      break;

                   case BaseObject.eMegCommsRackTypes.GalritraDante32x32:
                       Console.WriteLine("Rack 1 CDC Dante");
                     notifactionBar.UpdateConnections(Rack: 0, RackType: 5);
                      break;

                   case BaseObject.eMegCommsRackTypes.NOT_CONNECTED:
                       Console.WriteLine("Rack 1 NOT Present");
                     notifactionBar.UpdateConnections(Rack: 0, RackType: 0);
                      break;


                  }

                  // Caching the value means later notifications with the same rack type do
                  // nothing.
                  Rack1Present = Rack1PresentSv.Data;
              }

        }


      }

    }
}
