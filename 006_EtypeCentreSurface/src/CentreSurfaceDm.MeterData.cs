/*
 * Handles value-change events for the centre surface. Each meter packet from the DSP is split into
 * 5-byte records, and each record's lookup value goes into one of several raw meter block buffers.
 * Then one 32-byte slice, chosen by meterMods, is copied into MeterUsbOutputBuffer behind a
 * two-byte header. Rack 1 presence changes are turned into a rack type code for the notification
 * bar, and the last value handled is cached in Rack1Present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using Galritra.Surface;
using Galritra.Data;
using Galritra.Objects;
using Galritra.FaderPack;
using Galritra.Log;
using Etype_CentreSurface.Config_Files;
using Etype_CentreSurface.EventArgs;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        // Receive and process updated meter data bytes from DSP
        void MeterData_Function(object sender, SvEventArgs e)
        {
            try
            {
                // A packet of 16 bytes or fewer holds only the header and no mapping records, so
                // nothing is parsed and the output buffer is left as it was.
                if ((Meterdata.Data == null) || (Meterdata.Data.Length <= 16))
                    return;
                // Parsing reads from MeterdataCopy rather than Data. If MeterdataCopy is shorter
                // than Data, CopyTo throws and the catch below logs the error.
                Meterdata.Data.CopyTo(MeterdataCopy, 0);
                byte source_version = MeterdataCopy[6];
                byte source_build = MeterdataCopy[8];
                byte source_meter_mappingdatalen = MeterdataCopy[10];
                byte source_meter_mappingdataOffsets = MeterdataCopy[12];
                int dataindex = 0;
                UInt16 mappingdataLength = (ushort)(Meterdata.Data.Length - 16); // the first 16 bytes of the packet hold extra firmware data
                UInt16 offset = 16;
                // Each record is 5 bytes, and dataindex counts records. For example, a 66-byte
                // packet gives 50 mapping bytes, so byteindex runs 0, 5, …, 45: that is 10 records
                // read from offsets 16 to 65.
                for (int byteindex = 0; byteindex < mappingdataLength; dataindex++, byteindex += 5)
                {
                    byte mappingInfo1 = MeterdataCopy[offset++];
                    byte mappingInfo2 = MeterdataCopy[offset++];
                    byte meterData1 = MeterdataCopy[offset++];
                    byte meterData2 = MeterdataCopy[offset++];
                    byte meterDataIndex1 = MeterdataCopy[offset++];

                    // The Globals helpers map the record number to a target block and a position
                    // inside it. InputA, InputC, InputD and Output take the first record byte,
                    // while InputB, LCR and MixbusMetering take the third. A block number with no
                    // case is skipped.
                    switch (Galritra.Globals.meterMappingdataGetBufferNumber(dataindex))										 
                    {
                        case (Galritra.Globals.MeterBlockData.InputA): RawMeterBlockInputA[Galritra.Globals.meterMappingdataGetBufferOffset(dataindex)] = (byte)Galritra.Meters.getmeterBridgeLookup((ushort)mappingInfo1); break;
                        case (Galritra.Globals.MeterBlockData.InputB): RawMeterBlockInputB[Galritra.Globals.meterMappingdataGetBufferOffset(dataindex)] = (byte)Galritra.Meters.getmeterBridgeLookup((ushort)meterData1); break;
                        case (Galritra.Globals.MeterBlockData.LCR):    RawMeterBlockLCR[Galritra.Globals.meterMappingdataGetBufferOffset(dataindex)]    = (byte)Galritra.Meters.getmeterBridgeLookup((ushort)meterData1); break;
                        case (Galritra.Globals.MeterBlockData.MixbusMetering): RawMeterBlockLCR[Galritra.Globals.meterMappingdataGetBufferOffset(dataindex)]= (byte)Galritra.Meters.getmeterBridgeLookup((ushort)meterData1); break;

                        case (Galritra.Globals.MeterBlockData.InputC): RawMeterBlockInputC[Galritra.Globals.meterMappingdataGetBufferOffset(dataindex)] = (byte)Galritra.Meters.getmeterBridgeLookup((ushort)mappingInfo1); break;
                        case (Galritra.Globals.MeterBlockData.InputD): RawMeterBlockInputD[Galritra.Globals.meterMappingdataGetBufferOffset(dataindex)] = (byte)Galritra.Meters.getmeterBridgeLookup((ushort)mappingInfo1); break;                     

                        case (Galritra.Globals.MeterBlockData.Output): RawMeterBlockOutput[Galritra.Globals.meterMappingdataGetBufferOffset(dataindex)] = (byte)Galritra.Meters.getmeterBridgeLookup((ushort)mappingInfo1); break;
                    }
                } 
                // Output bytes 2–33 receive one 32-byte slice. InputB, InputC and InputD are read
                // from source offsets 32, 64 and 96. Output is sent as two halves (modes 4 and 5).
                // A meterMods value outside 0–6 leaves the previous slice in place.
                switch (meterMods) // selecting the meter block to send
                {
                    case 0:  Buffer.BlockCopy(RawMeterBlockInputA, 0, MeterUsbOutputBuffer, 2, 32); break;
                    case 1:  Buffer.BlockCopy(RawMeterBlockInputB, 32, MeterUsbOutputBuffer, 2, 32); break;
                    case 2:  Buffer.BlockCopy(RawMeterBlockInputC, 64, MeterUsbOutputBuffer, 2, 32); break;
                    case 3:  Buffer.BlockCopy(RawMeterBlockInputD, 96, MeterUsbOutputBuffer, 2, 32); break;
                    case 4:  Buffer.BlockCopy(RawMeterBlockOutput, 0, MeterUsbOutputBuffer, 2, 32); break;
                    case 5:  Buffer.BlockCopy(RawMeterBlockOutput, 32, MeterUsbOutputBuffer, 2, 32); break;
                    case 6:  Buffer.BlockCopy(RawMeterBlockLCR, 0, MeterUsbOutputBuffer, 2, 32); break;
                }

                // The header bytes are written after the slice. Bytes 0 and 1 are never touched by
                // the BlockCopy calls, which start at byte 2.
                MeterUsbOutputBuffer[0] = 0x4D;  // always the same
                MeterUsbOutputBuffer[1] = 0x8; // for 32 channels of data
            }
            catch (Exception err)
            {
                // The error is logged under the process name and the stack is dumped. The
                // exception is not rethrown, so the raw blocks may be left partly updated.
                Logger.Write(err.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        void MeterModes_Function(object sender, SvEventArgs e)
        {
        }
        
        /// <summary>
        /// Runs when the rack 1 presence value changes. Nothing happens until notifactionBar
        /// exists, and nothing happens if the value matches the cached Rack1Present.
        /// </summary>
        void Rack1Present_Function(object sender, SvEventArgs e)
        {
            // Check if there has been a change to the current setting
            //   if it hasnt changed or notificationBar object hasn't been created, return early.
            if (notifactionBar == null || Rack1Present == Rack1PresentSv.Data)
                return;

            // Rack: 0 refers to rack 1. RackType codes run from 1 to 5 for the listed interface
            // types, and 0 means not present.
            switch ((BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data)
            {
                case BaseObject.eMegCommsRackTypes.CDC_MEGCOMMS_32x16:  System.Console.WriteLine("Rack 1 CDC 32x16");   notifactionBar.UpdateConnections(Rack: 0, RackType: 1); break;
                case BaseObject.eMegCommsRackTypes.CDC_MEGCOMMS_MADI:   System.Console.WriteLine("Rack 1 CDC MADI");     notifactionBar.UpdateConnections(Rack: 0, RackType: 2); break;
                case BaseObject.eMegCommsRackTypes.CDC_MEGCOMMS_64x48:  System.Console.WriteLine("Rack 1 CDC 64x48");    notifactionBar.UpdateConnections(Rack: 0, RackType: 3); break;
                case BaseObject.eMegCommsRackTypes.CDC_MEGCOMMS_AES:    System.Console.WriteLine("Rack 1 CDC AES");        notifactionBar.UpdateConnections(Rack: 0, RackType: 4); break;
                case BaseObject.eMegCommsRackTypes.CDC_MEGCOMMS_DANTE:  System.Console.WriteLine("Rack 1 CDC Dante");      notifactionBar.UpdateConnections(Rack: 0, RackType: 5); break;
                case BaseObject.eMegCommsRackTypes.CAE_MEGCOMMS_NONE:   System.Console.WriteLine("Rack 1 NOT Present");    notifactionBar.UpdateConnections(Rack: 0, RackType: 0); break;                        
            }
            // The value is cached even when no case matched, so a repeat of an unlisted value
            // returns early next time.
            Rack1Present = Rack1PresentSv.Data;
        }
    }
}
