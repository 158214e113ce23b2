/*
 * Decodes one raw meter packet into per-kind meter arrays and fans the levels out to the control
 * surface and the on-screen displays. setMetersCol first snapshots the side-specific meter modes
 * and the layer controller state. It then splits each 5-byte record into the Decoded* arrays and
 * the RawMeterBlock* bridge blocks, merges those into RawMeterBlock_All, and sends a selected
 * 32-byte slice of MeterUsbOutputBuffer over USB. After that it updates strip, dynamics,
 * custom-layer, bus-popout and VCA meters, mostly through Dispatcher.Invoke. Fader values are
 * processed at the end of every pass, and InMeters marks the pass while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritra;
using static Galritra.Meters;
using static Galritra.Globals;

using MelriRa;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;
using Etype_MainSurface;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using static Galritra.Objects.BaseObject;
using Galritra.Objects;
using System.Windows.Media.Effects;
using System.Threading;
using MelriRa.GUIControls;

namespace Etype_MainSurface
{
    //************************************************************************************************************************
    //  Main device class that has our surface message queue, meter queue and our GUI
    //************************************************************************************************************************
    public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
    {
        /// <summary>
        /// Private exception type with no message or data of its own; its only constructor forwards
        /// to the base parameterless constructor.
        /// </summary>
        private class MyException : Exception
        {

            public MyException() :
                base() { }

        }

        #region METERS and ECO VCA discovery

        /// <summary>
        /// Runs one full meter pass. Bytes 0 to 15 of the packet are a header, and the payload
        /// after it is a sequence of 5-byte records. Record n's destination block and index come
        /// from meterMappingdataGetBufferNumber(n) and the two offset lookups, not from n itself.
        /// Any exception is logged and swallowed, so a bad packet only loses that pass.
        /// </summary>
        void setMetersCol()
        {
            MeterModes BusFollowMeters;
            // Set for the whole pass. Because the catch below swallows exceptions, the reset at
            // the end is also reached after a logged failure.
            InMeters = true;
            bool rememSceneInMeter = false;
            MeterModes tSurfMetMod;
            MeterModes tBridgeMetMod;

            // The left and right surfaces keep separate settings for the surface meter mode, the
            // bridge meter mode and the bus-follow mode.
            if (IsThistheLefthandSurface)
            {
                tSurfMetMod = (MeterModes)MeterModesSv.Data;
                tBridgeMetMod = (MeterModes)MeterModesBSv.Data;
                BusFollowMeters = (MeterModes)MeterModesBusFollowLeftSv.Data;
            }
            else
            {
                tSurfMetMod = (MeterModes)MeterModesRSv.Data;
                tBridgeMetMod = (MeterModes)MeterModesBRSv.Data;
                BusFollowMeters = (MeterModes)MeterModesBusFollowRightSv.Data;
            }


            // Layer state and meterMods are copied once, so every step of this pass works from the
            // same strip index, layer and mode, even if they change meanwhile.
            LocalCurrentControllerStripIndex = this.LayerController.CurrentStripIndex;
            localInputLayerActive = LayerController.InputLayerActive;
            LocalmeterMods = meterMods;
            try
            {

                // When there is no packet, all decoding and meter output is skipped, but fader
                // processing further down still runs.
                if (Meterdata.Data != null)
                {
                    // Every input bridge slot is refilled with 128 on each pass, so any input that
                    // no record maps to keeps that fill value instead of a stale level.
                    for (int idx = 0; idx < RawMeterBlockInputA.Length; idx++)
                    { RawMeterBlockInputA[idx] = 128; }
                    // A packet of 16 bytes or fewer is only a header, so none of the meter
                    // distribution below runs for it.
                    if (Meterdata.Data.Length > 16)
                    {
                        // Array.CopyTo throws when MeterdataCopy is shorter than the packet. That
                        // exception lands in the catch below and the pass is dropped.
                        Meterdata.Data.CopyTo(MeterdataCopy, 0);// just in case it changes while we are running!
                        // Header fields sit at even offsets 0 to 12 of the copy; each is a single
                        // byte widened to short or int.
                        short local_MBuff_read = MeterdataCopy[0];
                        short local_MBuff_drop = MeterdataCopy[2];
                        short local_MBuff_write = MeterdataCopy[4];
                        short local_LostBytes = MeterdataCopy[6];
                        short local_MaxBytes = MeterdataCopy[8];
                        short local_MBuff_levelMax = MeterdataCopy[10];

                        int local_meter_micseq = MeterdataCopy[12];
                        int ipOffsetCounter = 0;

                        // Payload length after the header. For example, a 116-byte packet gives
                        // 100 bytes, which is 20 records of 5 bytes.
                        UInt16 MetersizeBytes = (UInt16)(Meterdata.Data.Length - 16);
                        UInt16 metercounter = 16;
                        byte tmpPreIpMtr1;
                        byte tmpPreIpMtr2;
                        byte tmpPostIpMtr;
                        byte tmpCompMeterData;
                        byte tmpGateMeterData;
                        // meterpackcounter counts payload bytes consumed, while metercounter walks
                        // the copy itself starting just past the header. Both advance by 5 per
                        // record.
                        for (int meterpackcounter = 0; meterpackcounter < MetersizeBytes; meterpackcounter += 5)
                        {
                            tmpPreIpMtr1 = MeterdataCopy[metercounter++];
                            tmpPreIpMtr2 = MeterdataCopy[metercounter++];
                            tmpPostIpMtr = MeterdataCopy[metercounter++];
                            tmpGateMeterData = MeterdataCopy[metercounter++];
                            tmpCompMeterData = MeterdataCopy[metercounter++];
                            // All five decoded arrays use the same mapped index, so one channel's
                            // pre A, pre B, post, gate and comp values sit at the same position in
                            // each array.
                            DecodedPreInputMeterDataA[meterMappingdataGetIpBufferOffset(ipOffsetCounter)] = tmpPreIpMtr1;
                            DecodedPreInputMeterDataB[meterMappingdataGetIpBufferOffset(ipOffsetCounter)] = tmpPreIpMtr2;
                            DecodedPostInputMeterData[meterMappingdataGetIpBufferOffset(ipOffsetCounter)] = tmpPostIpMtr;
                            DecodedCompMeterData[meterMappingdataGetIpBufferOffset(ipOffsetCounter)] = tmpCompMeterData;
                            DecodedGateMeterData[meterMappingdataGetIpBufferOffset(ipOffsetCounter)] = tmpGateMeterData;
                            byte tmpPreIpMtr;
                            // Surface modes whose numeric value is below 8 put the post value on
                            // the bridge, and all other modes use pre value A. For example, a mode
                            // valued 3 takes tmpPostIpMtr.
                            if ((int)tSurfMetMod < 8)
                            { tmpPreIpMtr = tmpPostIpMtr; }
                            else
                            { tmpPreIpMtr = tmpPreIpMtr1; }

                            // The mapping's buffer number picks which bridge block receives the
                            // looked-up level. Records whose buffer number is not listed are only
                            // kept in the decoded arrays.
                            switch (meterMappingdataGetBufferNumber(ipOffsetCounter))
                            {     //*** INPUTS
                                case MeterBlockData.InputMetersA:
                                case MeterBlockData.InputMetersB:
                                case MeterBlockData.InputMetersC:
                                case MeterBlockData.InputMetersD:
                                    if (ipOffsetCounter == testChannel)
                                    { Console.WriteLine(""); }

                                    // Input records are routed through the I/O mapping to a mono
                                    // input index. Only indexes below MaxInputChannels are stored;
                                    // the rest are dropped.
                                    ushort uOffset = (ushort)(meterMappingdataGetIpBufferOffset(ipOffsetCounter));
                                    byte I_O_index = (byte)I_O_MappingObj.getMonoInputIndex(uOffset);
                                    if (I_O_index < Galritra.Objects.BaseObject.MaxInputChannels)
                                    { RawMeterBlockInputA[I_O_index] = (byte)getmeterBridgeLookup(tmpPreIpMtr); }
                                    break;
                                case MeterBlockData.LCRMeters:
                                    // LCR, output and monitor records use the mapping's buffer
                                    // offset directly as the slot in their block.
                                    RawMeterBlockLCR[(ushort)meterMappingdataGetBufferOffset(ipOffsetCounter)] = (byte)getmeterBridgeLookup(tmpPreIpMtr);
                                    break;
                                case MeterBlockData.OutputMetersA:
                                    RawMeterBlockOutputA[(ushort)meterMappingdataGetBufferOffset(ipOffsetCounter)] = (byte)getmeterBridgeLookup(tmpPreIpMtr);
                                    break;
                                case MeterBlockData.OutputMetersB:
                                    RawMeterBlockOutputB[(ushort)meterMappingdataGetBufferOffset(ipOffsetCounter)] = (byte)getmeterBridgeLookup(tmpPreIpMtr);
                                    break;
                                //********************************---MONITORS 1R---********************************
                                case MeterBlockData.MonitorMeters:
                                    RawMeterBlockMonitors[(ushort)meterMappingdataGetBufferOffset(ipOffsetCounter)] = (byte)getmeterBridgeLookup(tmpPreIpMtr);
                                    break;
                                default:
                                    break;
                            }
                            ipOffsetCounter++;
                        }

                        int numberofpacks = Galritra.Objects.BaseObject.MaxInputChannels / 4;

                        // RawMeterBlock_All holds inputs first, then MaxMixChannels mix slots,
                        // then MaxOutputChannels output slots, then NumberOfExtraSlots monitor
                        // slots. Fader-less consoles skip the OutputB copy, so output slots from
                        // 32 upward keep whatever they held before.
                        if (DALRIVIK_Consoletype == eDALRIVIK_ConsoleType.FaderLess)
                        {
                            Buffer.BlockCopy(RawMeterBlockInputA, 0, RawMeterBlock_All, 0, MaxInputChannels);
                            Buffer.BlockCopy(RawMeterBlockLCR, 0, RawMeterBlock_All, MaxInputChannels, MaxMixChannels);
                            Buffer.BlockCopy(RawMeterBlockOutputA, 0, RawMeterBlock_All, MaxMixChannels + MaxInputChannels, 32);
                            Buffer.BlockCopy(RawMeterBlockMonitors, 0, RawMeterBlock_All, MaxMixChannels + MaxInputChannels + MaxOutputChannels, NumberOfExtraSlots);
                        }
                        else
                        {
                            // Output slots 0 to 31 come from OutputA and the remaining
                            // MaxOutputChannels - 32 slots come from OutputB. BlockCopy counts
                            // bytes, which equals elements here because the blocks are byte
                            // arrays.
                            Buffer.BlockCopy(RawMeterBlockInputA, 0, RawMeterBlock_All, 0, MaxInputChannels);
                            Buffer.BlockCopy(RawMeterBlockLCR, 0, RawMeterBlock_All, MaxInputChannels, MaxMixChannels);
                            Buffer.BlockCopy(RawMeterBlockOutputA, 0, RawMeterBlock_All, MaxMixChannels + MaxInputChannels, 32);
                            Buffer.BlockCopy(RawMeterBlockOutputB, 0, RawMeterBlock_All, MaxMixChannels + MaxInputChannels + 32, MaxOutputChannels - 32);
                            Buffer.BlockCopy(RawMeterBlockMonitors, 0, RawMeterBlock_All, MaxMixChannels + MaxInputChannels + MaxOutputChannels, NumberOfExtraSlots);
                        }
                        // Master fader meters exist only on consoles with faders.
                        if (DALRIVIK_Consoletype != eDALRIVIK_ConsoleType.FaderLess)
                        { UpdateMasterFaders(RawMeterBlock_All, RawMeterBlockLCR, RawMeterBlockMonitors); }

                        // Each mode places 32 bytes into MeterUsbOutputBuffer starting at byte 2,
                        // because bytes 0 and 1 are written just before the send. It also tells
                        // MeterLedIndicatorUpdate which bank is showing.
                        switch (tSurfMetMod)
                        {
                            case MeterModes.Lower4In41:
                            case MeterModes.Lower4InS:
                                // meterMods 0 to 3 pick the input bank at byte 32 × mods, so a
                                // value of 2 sends input bytes 64 to 95. Values 4 and 5 pick
                                // OutputA or OutputB, 6 suppresses this pass's USB write, and any
                                // other value leaves the buffer as the previous pass left it.
                                switch (LocalmeterMods)
                                {
                                    case 0: Buffer.BlockCopy(RawMeterBlockInputA, 0, MeterUsbOutputBuffer, 2, 32); break;
                                    case 1: Buffer.BlockCopy(RawMeterBlockInputA, 32, MeterUsbOutputBuffer, 2, 32); break;
                                    case 2: Buffer.BlockCopy(RawMeterBlockInputA, 64, MeterUsbOutputBuffer, 2, 32); break;
                                    case 3: Buffer.BlockCopy(RawMeterBlockInputA, 96, MeterUsbOutputBuffer, 2, 32); break;

                                    case 4: Buffer.BlockCopy(RawMeterBlockOutputA, 0, MeterUsbOutputBuffer, 2, 32); break;
                                    case 5: Buffer.BlockCopy(RawMeterBlockOutputB, 0, MeterUsbOutputBuffer, 2, 32); break;
                                    case 6: rememSceneInMeter = true; break;
                                }
                                MeterLedIndicatorUpdate((ushort)LocalmeterMods);
                                break;
                            case MeterModes.Follow41:
                            case MeterModes.FollowSc:
                                // When meterMods is 6 the write is suppressed. Otherwise the strip
                                // index is folded modulo MaxInputChannels, so an output-layer
                                // index of MaxInputChannels + 5 becomes 5. The buffer reference is
                                // then replaced by whatever UpdateScreenFollowMeters returns.
                                if (LocalmeterMods == 6) { rememSceneInMeter = true; }
                                else
                                {
                                    MeterUsbOutputBuffer = UpdateScreenFollowMeters(RawMeterBlock_All, (ushort)(LocalCurrentControllerStripIndex % (ushort)Galritra.Objects.BaseObject.MaxInputChannels), MeterUsbOutputBuffer, localInputLayerActive, RawMeterBlockLCR, RawMeterBlockMonitors);
                                    MeterLedIndicatorUpdate((ushort)LocalmeterMods);
                                }
                                break;
                            // Fixed-bank modes ignore meterMods. Each sends one fixed 32-byte
                            // slice and passes its own LED index, 0 to 5.
                            case MeterModes.Upper8In41:
                            case MeterModes.Upper8In8:
                                Buffer.BlockCopy(RawMeterBlockInputA, 0, MeterUsbOutputBuffer, 2, 32);
                                MeterLedIndicatorUpdate(0);
                                break;
                            case MeterModes.Mid8In41:
                            case MeterModes.Mid8In8:
                                Buffer.BlockCopy(RawMeterBlockInputA, 32, MeterUsbOutputBuffer, 2, 32);
                                MeterLedIndicatorUpdate(1);
                                break;
                            case MeterModes.Mid8Out41:
                            case MeterModes.Mid8Out8:
                                // The Mid8Out modes copy input bank bytes 64 to 95 and light LED
                                // index 2.
                                Buffer.BlockCopy(RawMeterBlockInputA, 64, MeterUsbOutputBuffer, 2, 32);
                                MeterLedIndicatorUpdate(2);
                                break;
                            case MeterModes.Lower8In41:
                            case MeterModes.Lower8In8:
                                Buffer.BlockCopy(RawMeterBlockInputA, 96, MeterUsbOutputBuffer, 2, 32);
                                MeterLedIndicatorUpdate(3);
                                break;
                            case MeterModes.Out1Out8:
                            case MeterModes.Out1Out: // 4-1 and 8-1 meters
                                Buffer.BlockCopy(RawMeterBlockOutputA, 0, MeterUsbOutputBuffer, 2, 32);
                                MeterLedIndicatorUpdate(4);
                                break;
                            case MeterModes.Out2Out8:
                            case MeterModes.Out2Out:
                                Buffer.BlockCopy(RawMeterBlockOutputB, 0, MeterUsbOutputBuffer, 2, 32);
                                MeterLedIndicatorUpdate(5);
                                break;
                        }
                        // rememSceneInMeter is set only by meterMods 6 in the Lower4In and Follow
                        // modes. In every other case the two leading bytes are rewritten right
                        // before each send, so they overwrite anything the follow routine or an
                        // earlier pass left there.
                        if (!rememSceneInMeter)
                        {
                            MeterUsbOutputBuffer[0] = 77;
                            MeterUsbOutputBuffer[1] = 34;
                            this.CallUsbWriteFunction(5, MeterUsbOutputBuffer);
                        }

                        // Strip, dynamics and custom-layer meters are updated only while the VCA
                        // window exists and is hidden. When vcaDisplayWnd is null, none of this
                        // block runs.
                        if (vcaDisplayWnd != null)
                        {
                            if (!vcaDisplayWnd.IsShown)
                            {
                                // The number of visible strips is the multichannel slot count
                                // minus ScreenOffsett. For example, 16 slots with an offset of 4
                                // gives 12 strips starting at the current strip index.
                                ushort tmpMeterscreensize = (ushort)(NumberOfMultiChannelSlots - ScreenOffsett);
                                ushort lcsi2 = LocalCurrentControllerStripIndex;
                                ushort preip1;
                                ushort preip2;
                                ushort meterExstrip;
                                ushort preipB1;
                                ushort meterExstripB1;
                                ushort meterExstrip1;
                                ushort preipB2;

                                ushort meterExstripB2;
                                ushort meterExstrip2;
                                if (localInputLayerActive)
                                {
                                    // An output-range index is folded back into the input range by
                                    // a single subtraction before strips are walked.
                                    if (lcsi2 >= MaxInputChannels) { lcsi2 = (ushort)(lcsi2 - MaxInputChannels); }
                                    // The > 0 guard is needed because a do-while with a count of 0
                                    // would run once and then wrap the ushort to 65535.
                                    if (tmpMeterscreensize > 0)
                                    {
                                        do
                                        {
                                            // A stereo channel reads its mapped channel and the
                                            // next index as left and right. A mono channel passes
                                            // zeros for the second side and false.
                                            if (I_O_MappingObj.getMappedInputChannelFlag(lcsi2) == ChannelModeTypeFlags.Stereo)
                                            {
                                                // Bridge mode FollowPr makes the main strip level
                                                // pre value A; any other mode uses the post value. B
                                                // and comp values go through their lookups, and gate
                                                // values are passed through raw.
                                                if (tBridgeMetMod == MeterModes.FollowPr)
                                                {
                                                    preip1 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[I_O_MappingObj.getMappedInputChannel(lcsi2)]);
                                                    preip2 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[I_O_MappingObj.getMappedInputChannel(lcsi2) + 1]);
                                                }
                                                else
                                                {
                                                    preip1 = getMainScreenMeterLookup(DecodedPostInputMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2)]);
                                                    preip2 = getMainScreenMeterLookup(DecodedPostInputMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2) + 1]);
                                                }
                                                preipB1 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[I_O_MappingObj.getMappedInputChannel(lcsi2)]);
                                                preipB2 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[I_O_MappingObj.getMappedInputChannel(lcsi2) + 1]);
                                                meterExstrip1 = getMainScreenCompMeterLookup(DecodedCompMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2)]);
                                                meterExstrip2 = getMainScreenCompMeterLookup(DecodedCompMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2) + 1]);
                                                meterExstripB1 = DecodedGateMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2)];
                                                meterExstripB2 = DecodedGateMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2) + 1];
                                                IpCtlObjArray[lcsi2].updateMeters(preip1, preip2, meterExstrip1, meterExstrip2, meterExstripB1, meterExstripB2, preipB1, preipB2, true);

                                            }
                                            else
                                            {
                                                if (tBridgeMetMod == MeterModes.FollowPr)
                                                { preip1 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[I_O_MappingObj.getMappedInputChannel(lcsi2)]); }
                                                else
                                                { preip1 = getMainScreenMeterLookup(DecodedPostInputMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2)]); }
                                                preipB1 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[I_O_MappingObj.getMappedInputChannel(lcsi2)]);
                                                meterExstrip1 = getMainScreenCompMeterLookup(DecodedCompMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2)]);
                                                meterExstripB1 = DecodedGateMeterData[I_O_MappingObj.getMappedInputChannel(lcsi2)];
                                                IpCtlObjArray[lcsi2].updateMeters(preip1, 0, meterExstrip1, 0, meterExstripB1, 0, preipB1, 0, false);
                                            }
                                            lcsi2++;
                                            tmpMeterscreensize--;
                                        } while (tmpMeterscreensize != 0);
                                    }
                                }
                                else // standard output layer
                                {
                                    if (lcsi2 >= MaxInputChannels) { lcsi2 = (ushort)(lcsi2 - MaxInputChannels); }
                                    if (tmpMeterscreensize > 0)
                                    {
                                        do
                                        {
                                            // Strips past the output, mix and extra-slot count are
                                            // skipped, but the index and remaining count still
                                            // advance so the loop ends on time.
                                            if (lcsi2 < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots)
                                            {
                                                meterExstrip = 0;
                                                // Output records sit after the input meter channels
                                                // in the decoded arrays, so the mapped output
                                                // channel is shifted by MaxInputMeterChannels.
                                                ushort offset = (ushort)(O_O_MappingObj.getMappedOutputChannel(lcsi2) + MaxInputMeterChannels);
                                                meterExstrip = getMainScreenCompMeterLookup(DecodedCompMeterData[offset]);
                                                if (tBridgeMetMod == MeterModes.FollowPr)
                                                { preip1 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[offset]); }
                                                else
                                                { preip1 = getMainScreenMeterLookup(DecodedPostInputMeterData[offset]); }
                                                preipB1 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[offset]);
                                                OpCtlObjArray[lcsi2].updateMeters(preip1, 0, meterExstrip, 0, preipB1, 0);
                                            }
                                            lcsi2++;
                                            tmpMeterscreensize--;
                                        } while (tmpMeterscreensize != 0);
                                    }
                                }

                                if (dynext != null)
                                {
                                    if (dynext.IsShown)
                                    {
                                        // The input dynamics window indexes the decoded arrays
                                        // with Dynamics.CurrentStripIndex directly and
                                        // reinterprets the bytes as sbyte. For a mono channel the
                                        // right side is fixed at -127 and its gain reduction at 0.
                                        if (I_O_MappingObj.TestChannelForStereo((ushort)Dynamics.CurrentStripIndex))
                                        {
                                            RawLeftComp = (sbyte)DecodedPreInputMeterDataA[(ushort)Dynamics.CurrentStripIndex];
                                            RawRightComp = (sbyte)DecodedPreInputMeterDataA[(ushort)Dynamics.CurrentStripIndex + 1];
                                            RawLeftRgComp = (sbyte)DecodedCompMeterData[(ushort)Dynamics.CurrentStripIndex];
                                            RawRightRgComp = (sbyte)DecodedCompMeterData[(ushort)Dynamics.CurrentStripIndex + 1];

                                        }
                                        else
                                        {
                                            RawLeftComp = (sbyte)DecodedPreInputMeterDataA[(ushort)Dynamics.CurrentStripIndex];
                                            RawRightComp = (sbyte)-127;
                                            RawLeftRgComp = (sbyte)DecodedCompMeterData[(ushort)Dynamics.CurrentStripIndex];
                                            RawRightRgComp = 0;
                                        }


                                        dynext.DynamicsLargeCtrl.Dynamics_Values(RawLeftComp, RawRightComp, RawLeftRgComp, RawRightRgComp);
                                    }

                                }

                                if (dynextoutput != null)
                                {
                                    if (dynextoutput.IsShown)
                                    {
                                        // The output dynamics index is the mapped output channel
                                        // plus MaxInputMeterChannels. Strips at or beyond outputs
                                        // plus mixes add MonitorOffsett on top. Only the left side
                                        // carries data.
                                        ushort tmpttmp_stripindex = (ushort)(O_O_MappingObj.getMappedOutputChannel((ushort)DynamicsOutput.CurrentStripIndex) + MaxInputMeterChannels);
                                        if (DynamicsOutput.CurrentStripIndex >= MaxOutputChannels + MaxMixChannels) { tmpttmp_stripindex += (ushort)MonitorOffsett; }
                                        RawLeftComp = (sbyte)DecodedPreInputMeterDataA[tmpttmp_stripindex];
                                        RawRightComp = (sbyte)-127;
                                        RawLeftRgComp = (sbyte)DecodedCompMeterData[tmpttmp_stripindex];
                                        RawRightRgComp = 0;
                                        dynextoutput.DynamicsLargeCtrlOutput.Dynamics_Values(RawLeftComp, RawRightComp, RawLeftRgComp, RawRightRgComp);
                                    }
                                }

                                // now for the slots
                                if (ScreenOffsett > 0)
                                {
                                    // For custom input controls, levels use item.IpObjIndex as the
                                    // array index. The stereo flag comes from the mapped input
                                    // index i, and in the stereo case the gate values come from
                                    // i's mapped channel.
                                    foreach (var item in this.CustomInputCtrls)
                                    {
                                        ushort i = I_O_MappingObj.getMappedInputIndex((ushort)item.IpObjIndex);
                                        if (I_O_MappingObj.getMappedInputChannelFlag(i) == ChannelModeTypeFlags.Stereo)
                                        {
                                            if (tBridgeMetMod == MeterModes.FollowPr)
                                            {
                                                preip1 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[item.IpObjIndex]);
                                                preip2 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[item.IpObjIndex + 1]);
                                            }
                                            else
                                            {
                                                preip1 = getMainScreenMeterLookup(DecodedPostInputMeterData[item.IpObjIndex]);
                                                preip2 = getMainScreenMeterLookup(DecodedPostInputMeterData[item.IpObjIndex + 1]);
                                            }
                                            preipB1 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[item.IpObjIndex]);
                                            preipB2 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[item.IpObjIndex + 1]);
                                            meterExstrip1 = getMainScreenCompMeterLookup(DecodedCompMeterData[item.IpObjIndex]);
                                            meterExstrip2 = getMainScreenCompMeterLookup(DecodedCompMeterData[item.IpObjIndex + 1]);
                                            meterExstripB1 = DecodedGateMeterData[I_O_MappingObj.getMappedInputChannel(i)];
                                            meterExstripB2 = DecodedGateMeterData[I_O_MappingObj.getMappedInputChannel(i) + 1];
                                            item.updateMeters(preip1, preip2, meterExstrip1, meterExstrip2, meterExstripB1, meterExstripB2, preipB1, preipB2, true);

                                        }
                                        else
                                        {
                                            if (tBridgeMetMod == MeterModes.FollowPr)
                                            { preip1 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[item.IpObjIndex]); }
                                            else
                                            { preip1 = getMainScreenMeterLookup(DecodedPostInputMeterData[item.IpObjIndex]); }
                                            preipB1 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[item.IpObjIndex]);
                                            meterExstrip1 = getMainScreenCompMeterLookup(DecodedCompMeterData[item.IpObjIndex]);
                                            meterExstripB1 = DecodedGateMeterData[item.IpObjIndex];
                                            item.updateMeters(preip1, 0, meterExstrip1, 0, meterExstripB1, 0, preipB1, 0, false);
                                        }
                                    }

                                    // Custom output controls use the same offset scheme as the
                                    // output layer above.
                                    foreach (var item in this.CustomOutputCtrls)
                                    {
                                        meterExstrip = 0;
                                        ushort offset = (ushort)(O_O_MappingObj.getMappedOutputChannel((ushort)item.OpObjIndex) + MaxInputMeterChannels);
                                        meterExstrip = getMainScreenCompMeterLookup(DecodedCompMeterData[offset]);
                                        if (tBridgeMetMod == MeterModes.FollowPr)
                                        { preip1 = getMainScreenMeterLookup(DecodedPreInputMeterDataA[offset]); }
                                        else
                                        { preip1 = getMainScreenMeterLookup(DecodedPostInputMeterData[offset]); }
                                        preipB1 = getMainScreenMeterLookup(DecodedPreInputMeterDataB[offset]);
                                        item.updateMeters(preip1, 0, meterExstrip, 0, preipB1, 0);
                                    }
                                }
                            }
                        }
                        // The bus popout is fed on its UI thread. Dispatcher.Invoke blocks this
                        // pass until that call finishes. Bus-follow mode FollowBu passes pre array
                        // A; any other mode passes the post array.
                        if (LayerController.MultiBus_PopoutActive)
                        {
                            if (BusBarMultiInfo != null)
                            {
                                BusBarMultiInfo.Dispatcher.Invoke(() =>
                                {

                                    if (BusFollowMeters == MeterModes.FollowBu)
                                    { BusBarMultiInfo.ProcessMeterVaules(DecodedPreInputMeterDataA); }
                                    else
                                    { BusBarMultiInfo.ProcessMeterVaules(DecodedPostInputMeterData); }
                                });
                            }
                        }

                        int ret = ScreenOffsett;
                        if (vcaDisplayWnd != null)
                        {
                            // A shown VCA window gets the post-level array reference on every
                            // strip, through a blocking call on its dispatcher.
                            if (vcaDisplayWnd.IsShown)
                            {
                                vcaDisplayWnd.Dispatcher.Invoke(() =>
                                {
                                    foreach (var item in this.vcaDisplayWnd.VCAStrips)
                                    { item.MetersVals = DecodedPostInputMeterData; }
                                });
                            }

                            else if (ret > 0) // user layer called from m/f
                            {
                                // Custom VCA meters update only after custom assignments exist.
                                // Each control's first displayed strip is captured before the
                                // dispatcher call.
                                if (this.CustomassignmentsMade)
                                {
                                    // already mutexed for when there could be a change!
                                    if (!this.CustomLayerMutexMeters.WaitOne((TimeSpan.FromSeconds(5))))
                                    { throw new TimeoutException("CustomLayerMutexMeters Mutex timed out."); }
                                    try
                                    {
                                        for (int uc = 0; uc < this.CustomVCACtrls.Count; uc++)
                                        {
                                            VCAstrip strip = this.CustomVCACtrls[uc].DisplayedVCAStrips[0];
                                            this.CustomVCACtrls[uc].Dispatcher.Invoke(() =>
                                            {
                                                strip.MetersVals = DecodedPostInputMeterData;
                                            });

                                        }

                                    }
                                    finally { this.CustomLayerMutexMeters.ReleaseMutex(); }
                                }
                            }
                        }

                    } // metter array not blank
                }

                // When the fader display option is anything other than 1, every layer fader's dB
                // value is overwritten with 10000 before processing.
                if (UserOption_FaderDisplaySv.Data != 1)
                {
                    for (int voffset = 0; voffset < NumberOfLayerFaders; voffset++)
                    { LayerController.NewFaderdBsValues[voffset] = 10000; }
                }

                #region new
                // This runs on every pass that gets this far, whether or not a meter packet was
                // decoded.
                this.LayerController.ProcessFaderValues(); 
                #endregion
            }
            catch (Exception ex)   // Ensures execution continues even after an exception is raised!
            {
                // The full exception text is logged under the process name, and the stack is
                // dumped. Control then falls through to clear InMeters.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                dumpStack();
            }

            InMeters = false;
        }

        /// <summary>
        /// Assigns the post-level array to every strip of the VCA window on the calling thread,
        /// without Dispatcher.Invoke. vcaDisplayWnd must be non-null here.
        /// </summary>
        void UpdateVcaDisplayMeters()
        {
            foreach (var item in this.vcaDisplayWnd.VCAStrips)
            { item.MetersVals = DecodedPostInputMeterData; }
        }

        #endregion  // Meters and ECO

        #region Column Processing (Adapted directly from old LS code)
        /// <summary>
        /// Turns a bridge byte into a signed fader meter value. Shift binds tighter than &amp;, so
        /// the byte is halved and then 64 is subtracted, mapping 0 to 255 onto -64 to 63. For
        /// example, 200 becomes 100, then 36. Nothing happens on GUI-only or fader-less setups, or
        /// when Toffset is 255.
        /// </summary>
        private void UpdateMasterFaders(byte[] inputToMonoA, byte[] iToLCRA, byte[] monitorA)
        {
            if (!this.FaderlessOrGUIOnly)
            {
                if ((byte)vmc.Toffset != 255)
                {
                    int offsettrim = (int)vmc.Toffset;
                    int valTrim = 0;
                    // For non-mul matrix consoles that are not loading, the value is computed into
                    // valTrim only. A column index above 95 reads the monitor block, and any other
                    // index reads the LCR block.
                    if (nonMatrixMulType && DALRIVIK_Consoletype == eDALRIVIK_ConsoleType.Matrix && sloading == false)
                    {
                        if (lastColumnCSI > 95)
                        {   // Monitors
                            valTrim = ((byte)(0x00ff & monitorA[offsettrim] >> 1)) - 64;
                        }
                        else
                        {   // Mixers
                            valTrim = ((byte)(0x00ff & iToLCRA[offsettrim] >> 1)) - 64;
                        }
                    }
                    else
                    {
                        // In the other case the value goes straight to the fader at Toffset.
                        // Monitor columns read monitorA at Toffset - 32, and other columns read
                        // the combined block at Toffset.
                        if (lastColumnCSI > 95)
                        {
                            vmc.OutputArray1[offsettrim].updateFader((sbyte)(((byte)(0x00ff & monitorA[(offsettrim - 32)] >> 1)) - 64));
                        }
                        else
                        {
                            vmc.OutputArray1[offsettrim].updateFader((sbyte)(((byte)(0x00ff & inputToMonoA[offsettrim] >> 1)) - 64));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the same snapshot fields that setMetersCol takes at its start (strip index,
        /// input-layer flag and meterMods) without decoding any meters.
        /// </summary>
        private void setscreenValues()
        {
            MeterModes tBridgeMetMod;

            if (IsThistheLefthandSurface)
            {
                tBridgeMetMod = (MeterModes)MeterModesBSv.Data;
            }
            else
            {
                tBridgeMetMod = (MeterModes)MeterModesBRSv.Data;
            }
            LocalCurrentControllerStripIndex = this.LayerController.CurrentStripIndex;
            localInputLayerActive = LayerController.InputLayerActive;
            LocalmeterMods = meterMods;
        }

        #endregion
    }


}
