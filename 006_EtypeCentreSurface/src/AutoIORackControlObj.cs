/*
 * Creates and maps the state variables for one IO rack: an assignment and a name for each output,
 * phantom power, a mic/line switch and gain for each input, and two whole-rack array blocks. The
 * constructor stores each one in SvMap under an audio-side ID made from a fixed base plus the
 * rack's offset. ActivateAssignments later links those same audio IDs to Galritra numbers and
 * subscribes each variable, so the two sets of numbers must stay in step. Incoming Data and
 * AutomationData messages find their variable through SvMap, decode it and pass changes on with
 * SendToAudio. Cue recall and store, ripple storage and live-data queries also go through SvMap.
 */
using System;
using System.Collections.Generic;

using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;

using SharedResources;
using SharedUserControls;
using StateVariableAutoIDs = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using CueSaveType = SharedResources.StaticCueData.CueSaveType;
using ChannelType = SharedResources.StaticCueData.ChannelType;


namespace Etype_CentreSurface
{
    /// <summary>
    /// One instance stands for one rack. Rack index 0 uses the local limits and offsets, and every
    /// other index uses the external ones.
    /// </summary>
    public class AutoIORackControlObj : AutomationSurfaceObject 
    {
        /// <summary>
        /// The arrays are sized to the per-rack maximum, but the constructor fills only the first
        /// MaxOutputs or MaxInputs slots. Loops over them must be bounded by those counts, not by
        /// Length.
        /// </summary>
        private readonly AutoStateVarsBlock[] AssignedOutputsSv = new AutoStateVarsBlock[MaxNumberOfOutputsPerRack];
        private readonly AutoStateVarsString[] CustomNameOutputSv = new AutoStateVarsString[MaxNumberOfOutputsPerRack];
        private readonly AutoStateVarsSwitch[] PhantomPowerSv = new AutoStateVarsSwitch[MaxNumberOfInputsPerRack];
        private readonly AutoStateVarsSwitch[] MicLineSwitchSv = new AutoStateVarsSwitch[MaxNumberOfInputsPerRack];
        private readonly AutoStateVarsGain[] MicGainSv = new AutoStateVarsGain[MaxNumberOfInputsPerRack];
        private readonly AutoStateVarsBlock PhantomPowerChannelArraySv;
        private readonly AutoStateVarsBlock MicGainChannelArraySv;
        /// <summary>
        /// Keys are audio-side IDs: output assignments from 0, output names from 64, gains from
        /// 192, phantom from 256 and mic/line from 320, each plus its offset, along with the two
        /// named array IDs. Message handling, cue handling and live-data lookups all depend on this
        /// layout.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoIORacksIDs, AutoStateVars> SvMap = new Dictionary<StateVariableAutoIDs.AutoIORacksIDs, AutoStateVars>();
        private ushort LocalRackIndex;
        /// <summary>
        /// This is MaxInputChannels zero bytes. The two Process methods use it when they are given
        /// a null array.
        /// </summary>
        private readonly byte[] BlankFilter;
        private int MaxInputs;
        private int MaxOutputs;
        /// <summary>
        /// Both offsets are nonzero only on rack 0, where they come from the local-rack offset
        /// values. External racks use 0.
        /// </summary>
        private ushort InputsOffset;
        private ushort OutputsOffset;

        /// <summary>
        /// RackIndex also indexes RackCltrNames, so it must be within that array's range. It is
        /// stored as a ushort.
        /// </summary>
        public AutoIORackControlObj(DeviceManager dm, int RackIndex)
            : base(dm)
        {
            MyDeviceManager = dm;
            XmlAutoObjTag = Globals.STR_AudioRackName;
            LocalRackIndex = (ushort)RackIndex;
            if (RackIndex == 0)
            {
                MaxInputs = LocalRackMaxInput;
                MaxOutputs = LocalRackMaxOutput;
                InputsOffset = (ushort)LocalRackInputOffset;
                OutputsOffset = (ushort)LocalRackOutputOffset;
            }
            else
            {
                MaxInputs = ExternRackMaxInput;
                MaxOutputs = ExternRackMaxOutput;
                InputsOffset = 0;
                OutputsOffset = 0;
            }
            BlankFilter = new byte[MaxInputChannels];
            for (var ch = 0; ch < BlankFilter.Length; ch++)
            {
                BlankFilter[ch] = 0;
            }
            try
            {
                // With an output offset of 4 and three outputs, the assignments take keys 4, 5 and
                // 6, and the names below take 68, 69 and 70.
                var svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)(0 + OutputsOffset);
                for (ushort i = 0; i < MaxOutputs; i++)
                {
                    AssignedOutputsSv[i] = new AutoStateVarsBlock(String.Format("OutputAssignment_{0}", i + 1), ref RackCltrNames[RackIndex]);
                    // Output assignments start as the single byte 255 in both directions until the
                    // audio side reports a value.
                    AssignedOutputsSv[i].DataFromAudio = new byte[] { 255 };
                    AssignedOutputsSv[i].DataToAudio = new byte[] { 255 };
                    // A duplicate key makes Add throw. The catch below then logs it, and none of
                    // the later variables are created.
                    SvMap.Add(svAudioSvNumb, AssignedOutputsSv[i]);
                    AssignedOutputsSv[i].Parent = this;
                    svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)((int)svAudioSvNumb + 1);
                }

                svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)(64 + OutputsOffset);
                for (ushort i = 0; i < MaxOutputs; i++)
                {
                    CustomNameOutputSv[i] = new AutoStateVarsString(String.Format("OutputName_{0}", i + 1), ref RackCltrNames[RackIndex]);
                    CustomNameOutputSv[i].DataFromAudio = "";
                    CustomNameOutputSv[i].DataToAudio = "";
                    SvMap.Add(svAudioSvNumb, CustomNameOutputSv[i]);
                    CustomNameOutputSv[i].Parent = this;
                    svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)((int)svAudioSvNumb + 1);
                }

                // Creation order does not match key order: gain keys, at 192, are created after
                // mic/line. Only the key values matter for lookup.
                svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)(256 + InputsOffset);
                for (ushort i = 0; i < MaxInputs; i++)
                {
                    PhantomPowerSv[i] = new AutoStateVarsSwitch(String.Format("Phantom_{0}", i + 1), ref RackCltrNames[RackIndex]);
                    PhantomPowerSv[i].DataFromAudio = Switch_OFF;
                    PhantomPowerSv[i].DataToAudio = Switch_OFF;
                    // Phantom power uses the snapshot replay mask. Mic/line and gain use
                    // Mic_Line_Replay_On.
                    PhantomPowerSv[i].SvReplayMask = AutoStateVars.eAutomationReplaytypes.SnapshotReplay_On;
                    SvMap.Add(svAudioSvNumb, PhantomPowerSv[i]);
                    PhantomPowerSv[i].Parent = this;
                    svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)((int)svAudioSvNumb + 1);
                }

                svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)(320 + InputsOffset);
                for (ushort i = 0; i < MaxInputs; i++)
                {
                    MicLineSwitchSv[i] = new AutoStateVarsSwitch(String.Format("Line_{0}", i + 1), ref RackCltrNames[RackIndex]);
                    MicLineSwitchSv[i].DataFromAudio = Switch_OFF;
                    MicLineSwitchSv[i].DataToAudio = Switch_OFF;
                    MicLineSwitchSv[i].SvReplayMask = AutoStateVars.eAutomationReplaytypes.Mic_Line_Replay_On;
                    SvMap.Add(svAudioSvNumb, MicLineSwitchSv[i]);
                    MicLineSwitchSv[i].Parent = this;
                    svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)((int)svAudioSvNumb + 1);
                }

                svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)(192 + InputsOffset);
                for (ushort i = 0; i < MaxInputs; i++)
                {
                    MicGainSv[i] = new AutoStateVarsGain(String.Format("Gain_{0}", i + 1), ref RackCltrNames[RackIndex]);
                    // Gain starts at DspDriver.Zero_dBs in both directions.
                    MicGainSv[i].DataFromAudio = DspDriver.Zero_dBs;
                    MicGainSv[i].DataToAudio = DspDriver.Zero_dBs;
                    MicGainSv[i].SvReplayMask = AutoStateVars.eAutomationReplaytypes.Mic_Line_Replay_On;
                    SvMap.Add(svAudioSvNumb, MicGainSv[i]);
                    MicGainSv[i].Parent = this;
                    svAudioSvNumb = (StateVariableAutoIDs.AutoIORacksIDs)((int)svAudioSvNumb + 1);
                }


                // The two array blocks are left out of cue files, use named IDs instead of offset
                // ranges, and start as a single zero byte.
                PhantomPowerChannelArraySv = new AutoStateVarsBlock(string.Format("PhantomPowerArray"));
                PhantomPowerChannelArraySv.Parent = this;
                PhantomPowerChannelArraySv.SaveInCueFile = false;
                SvMap.Add(StateVariableAutoIDs.AutoIORacksIDs.PhantomPowerArray, PhantomPowerChannelArraySv);
                PhantomPowerChannelArraySv.DataFromAudio = new byte[] { Convert.ToByte(0) };
                PhantomPowerChannelArraySv.DataToAudio = new byte[] { Convert.ToByte(0) };

                MicGainChannelArraySv = new AutoStateVarsBlock(string.Format("MicGainArray"));
                MicGainChannelArraySv.Parent = this;
                MicGainChannelArraySv.SaveInCueFile = false;
                SvMap.Add(StateVariableAutoIDs.AutoIORacksIDs.MicGainArray, MicGainChannelArraySv);
                MicGainChannelArraySv.DataFromAudio = new byte[] { Convert.ToByte(0) };
                MicGainChannelArraySv.DataToAudio = new byte[] { Convert.ToByte(0) };
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the object still exists, possibly with
                // only some variables created and mapped.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("CenterSurface Error in AutoIORackControlObj");
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);

            }
        }

        /// <summary>
        /// This overload leaves SvMap empty, the arrays unfilled, BlankFilter null and
        /// MyDeviceManager unset.
        /// </summary>
        public AutoIORackControlObj(DeviceManager dm) : base(dm)
        {
        }

        public DeviceManager MyDeviceManager { get; set; }

        /// <summary>
        ///
        /// </summary>
        /// <param name="RackIndex"></param>
        /// <param name="bulkAudioMessage"></param>
        /// <returns></returns>
        public BulkAudioSubscriptionMsg ActivateAssignments(int RackIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // The device manager must be a CentreSurfaceDm, or this cast throws.
            var cdm = ((CentreSurfaceDm)MyDeviceManager);
            bulkAudioMessage.SrcHandle = cdm.Handle;
            // The destination is the audio module whose handle belongs to this rack's controller
            // name.
            bulkAudioMessage.DestHandle = cdm.GetAudioHandle(RackControllerNames[RackIndex]);
            bulkAudioMessage.SourceServerID = cdm.DeviceServerID;
            // For outputs, Galritra numbers run 218 above the audio numbers. With offset 0, output 1
            // links Galritra 218 to audio 0, and its name links 282 to audio 64. Audio numbers must
            // match the SvMap keys built in the constructor.
            ushort GalritraSvNumber = (ushort)(218 + OutputsOffset);
            ushort AudioSvNumber = (ushort)(0 + OutputsOffset);
            for (ushort i = 0; i < MaxOutputs; ++i)
            {
                // Each link pairs a Galritra number with this object's Handle and an audio number.
                // Both counters go up by one per channel, so their gap stays fixed.
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(GalritraSvNumber, Handle, AudioSvNumber++));
                AssignedOutputsSv[i].SubscribeTo(GalritraSvNumber++, bulkAudioMessage.DestHandle);
            }
            // For phantom power, Galritra starts at 730 and audio at 256, a gap of 474. With an
            // input offset of 0, input 3 links Galritra 732 to audio 258.
            GalritraSvNumber = (ushort)(730 + InputsOffset);
            AudioSvNumber = (ushort)(256 + InputsOffset);
            for (ushort i = 0; i < MaxInputs; ++i)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(GalritraSvNumber, Handle, AudioSvNumber++));
                PhantomPowerSv[i].SubscribeTo(GalritraSvNumber++, bulkAudioMessage.DestHandle);
            }
            // For gain, Galritra starts at 666 and audio at 192.
            GalritraSvNumber = (ushort)(666 + InputsOffset);
            AudioSvNumber = (ushort)(192 + InputsOffset);
            for (ushort i = 0; i < MaxInputs; ++i)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(GalritraSvNumber, Handle, AudioSvNumber++));
                MicGainSv[i].SubscribeTo(GalritraSvNumber++, bulkAudioMessage.DestHandle);
            }
            // For mic/line, Galritra starts at 794 and audio at 320.
            GalritraSvNumber = (ushort)(794 + InputsOffset);
            AudioSvNumber = (ushort)(320 + InputsOffset);
            for (ushort i = 0; i < MaxInputs; ++i)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(GalritraSvNumber, Handle, AudioSvNumber++));
                MicLineSwitchSv[i].SubscribeTo(GalritraSvNumber++, bulkAudioMessage.DestHandle);
            }
            // For output names, Galritra starts at 282 and audio at 64. This uses the output
            // offset, not the input offset.
            GalritraSvNumber = (ushort)(282 + OutputsOffset);
            AudioSvNumber = (ushort)(64 + OutputsOffset);
            for (ushort i = 0; i < MaxOutputs; ++i)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(GalritraSvNumber, Handle, AudioSvNumber++));
                CustomNameOutputSv[i].SubscribeTo(GalritraSvNumber++, bulkAudioMessage.DestHandle);
            }
            // The two array blocks use fixed numbers with no offset: 858 to 384 and 859 to 385.
            GalritraSvNumber = (ushort)(858);
            AudioSvNumber = (ushort)(384);
            bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(GalritraSvNumber, Handle, AudioSvNumber));
            PhantomPowerChannelArraySv.SubscribeTo(GalritraSvNumber, bulkAudioMessage.DestHandle);

            GalritraSvNumber = (ushort)(859);
            AudioSvNumber = (ushort)(385);
            bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(GalritraSvNumber, Handle, AudioSvNumber));
            MicGainChannelArraySv.SubscribeTo(GalritraSvNumber, bulkAudioMessage.DestHandle);

            // The message passed in is filled in place and returned, so the caller can keep adding
            // other racks' links to it.
            return bulkAudioMessage;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public override ushort EntryPointMessage(Message message)
        {
            uint SourceSVID = 0;
            try
            {
                AutoStateVars SourceSV;
                switch (message.MessageType)
                {
                    case Message.eMsgType.Data:
                        var dm = (DataMsg)message; // cast to correct type

                        SourceSVID = dm.SvParamID;
                        // SvParamID is cast to the enum. An ID that is not in SvMap leaves
                        // SourceSV null, and DecodeMessage receives that null.
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)(int)SourceSVID, out SourceSV);
                        bool AckReplyRequired;
                        var UpdateLocalParams = DecodeMessage(message, SourceSV, out AckReplyRequired);
                        // New data is forwarded to audio. Otherwise, if DecodeMessage asks for an
                        // acknowledgement, a reply carrying the same SvParamID goes back to the
                        // sender.
                        if (UpdateLocalParams) // Only set control on previous data messages not ack
                            SendToAudio(SourceSV);
                        else if (AckReplyRequired)
                            SendDataResponse(message.SourceHandle, message.DestModuleType, dm.SvParamID); // Send Reply
                        break;

                    // On this path no reply is ever sent, even when AutoAckReplyRequired is set.
                    // Only new data is forwarded.
                    case Message.eMsgType.AutomationData:
                        var am = (AutomationDataMsg)message; // cast to correct type
                        SourceSVID = am.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)(int)SourceSVID, out SourceSV);
                        bool AutoAckReplyRequired;
                        var AutoUpdateLocalParams = DecodeMessage(am, SourceSV, out AutoAckReplyRequired);
                        if (AutoUpdateLocalParams) // Only set control on previous data messages not ack
                            SendToAudio(SourceSV);
                        break;

                    default:
                        // All other message types go to the base class's general handler.
                        AutoEntryPointMessage(message); // general message handling
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported but not rethrown. The method returns 0 in every case.
                Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when SvNumber is not a key in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber )
        {
            AutoStateVars SourceSV;
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)(int)SvNumber, out SourceSV);
            return SourceSV;
        }

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // The whole SvMap and the replay mask go to the base class. The replay mask works
            // together with each variable's SvReplayMask set in the constructor.
            base.RecallCueData(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(CueSaveType saveType)
        {
            // Every variable in SvMap is offered for storing under the IoRack channel type.
            base.StoreCueItem(saveType, SvMap, ChannelType.IoRack);
        }

        public override string GetAutoXmlTagFromSVid(uint SvID)
        {
            AutoStateVars SourceSV;
            // The cast to ushort keeps only the low 16 bits. For example, 0x10040 becomes 0x40,
            // which is 64, the name of output 1 at offset 0. The ID must be mapped, or SourceSV is
            // null when XmlTag is read.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)(int)(ushort)SvID, out SourceSV);
            return SourceSV.XmlTag;
        }
        public override string GetLiveData(uint SvID)
        {
            AutoStateVars SourceSV;
            // An unmapped ID passes null on to GetAudioDataFromSV.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)(int)(ushort)SvID, out SourceSV);
            return GetAudioDataFromSV(SourceSV);
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            // Passes SvMap to the base class so it can match the source parameters against this
            // rack's variables.
            base.StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

        /// <summary>
        /// The caller's array is stored by reference in both directions, and then subscribers are
        /// notified. PhantomPowerArray must have been mapped by the constructor, or tmpSv is null
        /// here.
        /// </summary>
        public void ProcessPhantomPowerArray(byte[] M48V)
        {

            AutoStateVars tmpSv;
            if (M48V != null)
            {
                SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.PhantomPowerArray, out tmpSv);
                ((AutoStateVarsBlock)tmpSv).DataToAudio = M48V;
                ((AutoStateVarsBlock)tmpSv).DataFromAudio = M48V;
                tmpSv.NotifySubscriber();
            }
            else
            {
                // For null input, the shared BlankFilter instance is stored in both directions, so
                // the block reports MaxInputChannels zero bytes.
                SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.PhantomPowerArray, out tmpSv);
                ((AutoStateVarsBlock)tmpSv).DataToAudio = BlankFilter;
                ((AutoStateVarsBlock)tmpSv).DataFromAudio = BlankFilter;
                tmpSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// This works the same way as ProcessPhantomPowerArray, but on the MicGainArray block. The
        /// caller's array is stored as it is in both directions.
        /// </summary>
        public void ProcessMicGainArray(byte[] MicGain)
        {
            AutoStateVars tmpSv;
            if (MicGain != null)
            {
                SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.MicGainArray, out tmpSv);
                ((AutoStateVarsBlock)tmpSv).DataToAudio = MicGain;
                ((AutoStateVarsBlock)tmpSv).DataFromAudio = MicGain;
                tmpSv.NotifySubscriber();
            }
            else
            {
                // For null input, the block gets the same shared BlankFilter instance as the
                // phantom array, not a separate copy.
                SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.MicGainArray, out tmpSv);
                ((AutoStateVarsBlock)tmpSv).DataToAudio = BlankFilter;
                ((AutoStateVarsBlock)tmpSv).DataFromAudio = BlankFilter;
                tmpSv.NotifySubscriber();
            }
        }
    }
}
