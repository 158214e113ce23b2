/*
 * Keeps one rack's I/O controls as automation state variables and links them to the audio side.
 * The RackIndex constructor creates the output assignment, output name, phantom, line and gain
 * variables plus two whole-array block variables, and registers each in SvMap under a numeric ID.
 * ActivateAssignments then adds each variable to a bulk subscription message and subscribes it at
 * a paired audio address. Incoming data messages are routed back through SvMap by parameter ID,
 * and SvMap also feeds cue recall, cue store, ripple and live-data lookups.
 * ProcessPhantomPowerArray and ProcessMicGainArray push whole arrays into the two block variables
 * and notify subscribers.
 */
using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariableAuto;
using System.Windows;
using System.Windows.Controls;
using SharedResources;
using Galritra.Data;



namespace Etype_CentreSurface
{
    /// <summary>
    /// This class Handles the communication to/from the Audio
    /// relating to the IORack. It is a surface automation object ONLY I/Fs to the surface.
    /// </summary>
    public class AutoIORackControlObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Sized by the per-rack maximum but filled only up to MaxOutputs in the constructor, so
        /// later entries stay null; the input arrays below follow the same rule with MaxInputs.
        /// </summary>
        readonly private AutoStateVarsBlock[] AssignedOutputsSv = new AutoStateVarsBlock[MaxNumberOfOutputsPerRack];
        readonly private AutoStateVarsString[] CustomNameOutputSv = new AutoStateVarsString[MaxNumberOfOutputsPerRack];
        readonly private AutoStateVarsSwitch[] PhantomPowerSv = new AutoStateVarsSwitch[MaxNumberOfInputsPerRack];
        readonly private AutoStateVarsSwitch[] MicLineSwitchSv = new AutoStateVarsSwitch[MaxNumberOfInputsPerRack];
        readonly private AutoStateVarsGain[] MicGainSv = new AutoStateVarsGain[MaxNumberOfInputsPerRack];
        readonly private AutoStateVarsBlock PhantomPowerChannelArraySv;
        readonly private AutoStateVarsBlock MicGainChannelArraySv;

        /// <summary>
        /// Maps each automation ID to its state variable and is the lookup used by message routing,
        /// getAutoSV, cue and ripple handling. Each ID is a fixed base value plus the rack's offset
        /// plus the channel index.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoIORacksIDs, AutoStateVars> SvMap = new Dictionary<StateVariableAutoIDs.AutoIORacksIDs, AutoStateVars>();

        /// <summary>
        /// Channel counts and ID offsets are chosen from RackIndex in the constructor; they stay
        /// zero with the DeviceManager-only constructor.
        /// </summary>
        int MaxInputs = 0;
        int MaxOutputs = 0;
        UInt16 InputsOffset = 0;
        UInt16 OutputsOffset = 0;
        private ushort LocalRackIndex;

        /// <summary>
        /// All-zero array of MaxInputChannels bytes, written into a block variable when a null
        /// array reaches ProcessPhantomPowerArray or ProcessMicGainArray.
        /// </summary>
        private readonly byte[] BlankFilter;

        public AutoIORackControlObj(DeviceManager dm, int RackIndex) : base(dm)
        {
            this.MyDeviceManager = dm;
            XmlAutoObjTag = Globals.STR_AudioRackName;

            // Rack index 0 takes the local limits and offsets; any other index takes the external
            // limits with both offsets zero, so external racks number their IDs from each base.
            LocalRackIndex = (ushort)RackIndex;
            if (RackIndex == 0) // Rack 1
            {
                MaxInputs =  LocalRackMaxInput;
                MaxOutputs = LocalRackMaxOutput;
                InputsOffset = (ushort)LocalRackInputOffset;
                OutputsOffset = (ushort)LocalRackOutputOffset;
            }
            else
            {
                MaxInputs = ExternRackMaxInput ;
                MaxOutputs = ExternRackMaxOutput ;

                InputsOffset = 0;
                OutputsOffset = 0;
            }


            //Initalise blank filters
            BlankFilter = new byte[MaxInputChannels];
            for (int c = 0; c < BlankFilter.Length; c++) 
                BlankFilter[c] = 0;

            // Dictionary.Add throws on a repeated ID; the catch then logs the exception, and any
            // variables not yet created stay null.
            try
            {
                // Output assignment IDs start at OutputsOffset, so with offset 0 and three outputs
                // they are 0, 1 and 2. Each assignment starts as the single byte 0xFF in both
                // directions.
                StateVariableAutoIDs.AutoIORacksIDs oaParamID = (StateVariableAutoIDs.AutoIORacksIDs)(0 + OutputsOffset);
                for (UInt16 index = 0; index < MaxOutputs; index++)
                {
                    AssignedOutputsSv[index] = new AutoStateVarsBlock(string.Format("OutputAssignment_{0}", index + 1), ref RackCltrNames[RackIndex]);
                    AssignedOutputsSv[index].DataFromAudio = new byte[] { 0xFF };
                    AssignedOutputsSv[index].DataToAudio = new byte[] { 0xFF };

                    SvMap.Add(oaParamID, AssignedOutputsSv[index]);
                    AssignedOutputsSv[index].Parent = this;
                    oaParamID += 1;
                }

                // Output name IDs start 64 above the assignment IDs and begin as empty strings.
                oaParamID = (StateVariableAutoIDs.AutoIORacksIDs)(64 + OutputsOffset);
                for (UInt16 index = 0; index < MaxOutputs; index++)
                {
                    CustomNameOutputSv[index] = new AutoStateVarsString(string.Format("OutputName_{0}", index + 1), ref RackCltrNames[RackIndex]);
                    CustomNameOutputSv[index].DataFromAudio = "";
                    CustomNameOutputSv[index].DataToAudio = "";

                    SvMap.Add(oaParamID, CustomNameOutputSv[index]);
                    CustomNameOutputSv[index].Parent = this;
                    oaParamID += 1;
                }

                // Phantom IDs start at 256 plus InputsOffset, begin switched off and carry the
                // PhantomPower replay mask, unlike the line and gain variables, which use IoRacks.
                oaParamID = (StateVariableAutoIDs.AutoIORacksIDs)(256 + InputsOffset);
                for (UInt16 index = 0; index < MaxInputs; index++)
                {
                    PhantomPowerSv[index] = new AutoStateVarsSwitch(string.Format("Phantom_{0}", index + 1), ref RackCltrNames[RackIndex]);
                    PhantomPowerSv[index].DataFromAudio = Switch_OFF;
                    PhantomPowerSv[index].DataToAudio = Switch_OFF;
                    PhantomPowerSv[index].SvReplayMask = AutoStateVars.eAutomationReplaytypes.PhantomPower;

                    SvMap.Add(oaParamID, PhantomPowerSv[index]);
                    PhantomPowerSv[index].Parent = this;
                    oaParamID += 1;
                }

                // Line switch IDs start at 320 plus InputsOffset and begin switched off.
                oaParamID = (StateVariableAutoIDs.AutoIORacksIDs)(320 + InputsOffset);
                for (UInt16 index = 0; index < MaxInputs; index++)
                {
                    MicLineSwitchSv[index] = new AutoStateVarsSwitch(string.Format("Line_{0}", index + 1), ref RackCltrNames[RackIndex]);
                    MicLineSwitchSv[index].DataFromAudio = Switch_OFF;
                    MicLineSwitchSv[index].DataToAudio = Switch_OFF;
                    MicLineSwitchSv[index].SvReplayMask = AutoStateVars.eAutomationReplaytypes.IoRacks;

                    SvMap.Add(oaParamID, MicLineSwitchSv[index]);
                    MicLineSwitchSv[index].Parent = this;
                    oaParamID += 1;
                }

                // Gain IDs start at 192 plus InputsOffset, below the phantom range, and begin at
                // DspDriver.Zero_dBs.
                oaParamID = (StateVariableAutoIDs.AutoIORacksIDs)(192 + InputsOffset);
                for (UInt16 index = 0; index < MaxInputs; index++)
                {
                    MicGainSv[index] = new AutoStateVarsGain(string.Format("Gain_{0}", index + 1), ref RackCltrNames[RackIndex]);
                    MicGainSv[index].DataFromAudio = DspDriver.Zero_dBs;
                    MicGainSv[index].DataToAudio = DspDriver.Zero_dBs;
                    MicGainSv[index].SvReplayMask = AutoStateVars.eAutomationReplaytypes.IoRacks;

                    SvMap.Add(oaParamID, MicGainSv[index]);
                    MicGainSv[index].Parent = this;
                    oaParamID += 1;
                }


                // The two array variables use fixed IDs, take no rack name and are marked not to
                // be saved in cue files; each starts as one zero byte until a Process method
                // replaces it.
                this.PhantomPowerChannelArraySv = new AutoStateVarsBlock(string.Format("PhantomPowerArray"));
                this.PhantomPowerChannelArraySv.Parent = this;
                this.PhantomPowerChannelArraySv.SaveInCueFile = false;
                SvMap.Add(StateVariableAutoIDs.AutoIORacksIDs.PhantomPowerArray, this.PhantomPowerChannelArraySv);
                this.PhantomPowerChannelArraySv.DataFromAudio = new byte[] { Convert.ToByte(0)};
                this.PhantomPowerChannelArraySv.DataToAudio = new byte[] { Convert.ToByte(0) };

                this.MicGainChannelArraySv = new AutoStateVarsBlock(string.Format("MicGainArray"));
                this.MicGainChannelArraySv.Parent = this;
                this.MicGainChannelArraySv.SaveInCueFile = false;
                SvMap.Add(StateVariableAutoIDs.AutoIORacksIDs.MicGainArray, this.MicGainChannelArraySv);
                this.MicGainChannelArraySv.DataFromAudio = new byte[] { Convert.ToByte(0) };
                this.MicGainChannelArraySv.DataToAudio = new byte[] { Convert.ToByte(0) };
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in AutoIORackControlObj");
                Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Leaves the arrays, the array variables and SvMap empty; ActivateAssignments and the
        /// Process methods need the RackIndex constructor to have run.
        /// </summary>
        public AutoIORackControlObj(DeviceManager dm) : base(dm)
        {
        }

        public DeviceManager MyDeviceManager { get; set; }
        /// <summary>
        /// Subscribe to the Audio Output Display and the Audio Input listener objects for numeric 00 data
        /// </summary>
        /// <param name="bulkAudioMessage"></param>
        /// <returns></returns>
        public BulkAudioSubscriptionMsg ActivateAssignments(int RackIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // The cast requires the manager to be a CentreSurfaceDm, otherwise it throws
            // InvalidCastException. The destination handle is chosen from the RackIndex argument,
            // not from the index given to the constructor.
            CentreSurfaceDm MyDeviceManager = (CentreSurfaceDm)this.MyDeviceManager;

            bulkAudioMessage.SrcHandle = MyDeviceManager.Handle;
            bulkAudioMessage.DestHandle = MyDeviceManager.GetAudioHandle(BaseObject.RackControllerNames[RackIndex]);
            bulkAudioMessage.SourceServerID = MyDeviceManager.DeviceServerID;

            // Each loop pairs an audio address with a channel number that counts up in step with
            // the IDs the constructor gave the same variables, then subscribes the variable at
            // that address. With OutputsOffset 0, output 1 gets address 218 and channel 0, and
            // output 2 gets address 219 and channel 1.
            UInt16 addr = (UInt16)(218 + OutputsOffset);
            UInt16 channelNum = (UInt16)(0 + OutputsOffset);
            for (UInt16 index = 0; index < MaxOutputs; index++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(addr, Handle, channelNum++));
                AssignedOutputsSv[index].SubscribeTo(addr++, bulkAudioMessage.DestHandle, Message.eServerIDs.LocalDevice);
            }

            // Inputs use InputsOffset for both address and channel, so phantom input 1 on an
            // external rack gets address 730 and channel 256, matching its SvMap ID.
            addr = (UInt16)(730 + InputsOffset);
            channelNum = (UInt16)(256 + InputsOffset);
            for (UInt16 index = 0; index < MaxInputs; index++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(addr, Handle, channelNum++));
                PhantomPowerSv[index].SubscribeTo(addr++, bulkAudioMessage.DestHandle, Message.eServerIDs.LocalDevice);
            }

            addr = (UInt16)(666 + InputsOffset);
            channelNum = (UInt16)(192 + InputsOffset);
            for (UInt16 index = 0; index < MaxInputs; index++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(addr, Handle, channelNum++));
                MicGainSv[index].SubscribeTo(addr++, bulkAudioMessage.DestHandle, Message.eServerIDs.LocalDevice);
            }

            addr = (UInt16)(794 + InputsOffset);
            channelNum = (UInt16)(320 + InputsOffset);
            for (UInt16 index = 0; index < MaxInputs; index++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(addr, Handle, channelNum++));
                MicLineSwitchSv[index].SubscribeTo(addr++, bulkAudioMessage.DestHandle, Message.eServerIDs.LocalDevice);
            }

            addr = (UInt16)(282 + OutputsOffset);
            channelNum = (UInt16)(64 + OutputsOffset);
            for (UInt16 index = 0; index < MaxOutputs; index++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(addr, Handle, channelNum++));
                CustomNameOutputSv[index].SubscribeTo(addr++, bulkAudioMessage.DestHandle, Message.eServerIDs.LocalDevice);
            }

            // The two array links ignore both offsets, so every rack uses the same addresses, 858
            // and 859, and channels 384 and 385.
            addr = 2 * 429 ;
            channelNum = 384  ;
            bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(addr, Handle, channelNum));
            this.PhantomPowerChannelArraySv.SubscribeTo(addr, bulkAudioMessage.DestHandle, Message.eServerIDs.LocalDevice);

            addr = 2 * 429 + 1;
            channelNum = 385;
            bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(addr, Handle, channelNum));
            this.MicGainChannelArraySv.SubscribeTo(addr, bulkAudioMessage.DestHandle, Message.eServerIDs.LocalDevice);

            // The message object that was passed in is returned with these links appended.
            return bulkAudioMessage;
        }


        /// <summary>
        /// Generic handling of all incoming Automation Messages from the audio
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public override ushort EntryPointMessage(Message message)
        {
            // Holds the incoming parameter ID for both data message types; the method returns 0
            // whatever happens.
            UInt16 queueTime = 0;
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        {
                            queueTime = message.SvParamID;
                            AutoStateVars SV;
                            // An unknown ID leaves SV null, and it is still passed to
                            // DecodeMessage. Only DataFloatMsg and DataMsg are routed here; other
                            // types go to AutoEntryPointMessage.
                            this.SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)queueTime, out SV);
                            this.DecodeMessage(message, SV);
                        }
                        break;
                    case Message.eMsgType.DataMsg:
                        {
                            DataMsg dataMsg = (DataMsg)message;

                            queueTime = dataMsg.SvParamID;
                            AutoStateVars SV;
                            this.SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)queueTime, out SV);
                            this.DecodeMessage(dataMsg, SV);
                        }
                        break;
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from lookup, casting or decoding are reported and not rethrown.
                Globals.ReportMsgError(ex);
            }

            return 0;
        }

        /// <summary>
        /// returns the automation state variable for this SV number
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars SV;
            // Returns null when the number is not a key in SvMap.
            this.SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)SvNumber, out SV);
            return SV;
        }
        /// <summary>
        /// Recall this cue and send automation messages to all subscribers
        /// </summary>
        /// <param name="cueLocation">filename + path</param>
        /// <param name="replayScopeMask">group bit mask</param>
        public void RecallCue(string cueLocation, UInt64 replayScopeMask)
        {
            // Recall, store and ripple all work over the whole of SvMap through the base class's
            // generic helpers keyed by AutoIORacksIDs.
            this.RecallCueData<StateVariableAutoIDs.AutoIORacksIDs>(this.SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Entries are stored under channel type D8XX.
            this.StoreCueItem<StateVariableAutoIDs.AutoIORacksIDs>(saveType, this.SvMap, StaticCueData.ChannelType.D8XX);
        }

        public override string GetAutoXmlTagFromSVid(UInt32 SvID)
        {
            AutoStateVars SV;
            // The ID is cut to 16 bits before lookup, so 65541 finds the same variable as 5. An ID
            // with no entry leaves SV null, and reading XmlTag then throws NullReferenceException.
            this.SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)(UInt16)SvID, out SV);

            return SV.XmlTag;
        }

        public override string GetLiveData(UInt32 SvID)
        {
            AutoStateVars SV;
            // Uses the same 16-bit lookup as GetAutoXmlTagFromSVid and hands the result, null for
            // an unknown ID, to GetAudioDataFromSV.
            this.SvMap.TryGetValue((StateVariableAutoIDs.AutoIORacksIDs)(UInt16)SvID, out SV);
            return GetAudioDataFromSV(SV);
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            this.StoreRippleData<StateVariableAutoIDs.AutoIORacksIDs>(this.SvMap, SourceParameterList, fileLocation, myCueMaster);
        }


        /// <summary>
        /// Writes the same array into both directions of the PhantomPowerArray variable and then
        /// notifies its subscribers; a null array is replaced by BlankFilter, so it is sent as all
        /// zeros.
        /// </summary>
        public void ProcessPhantomPowerArray(byte[] M48V)
        {
            if (M48V != null)
            {
                AutoStateVars sv;
                this.SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.PhantomPowerArray, out sv);
                ((AutoStateVarsBlock)sv).DataToAudio = M48V;
                ((AutoStateVarsBlock)sv).DataFromAudio = M48V;
                sv.NotifySubscriber();
            }
            else
            {
                AutoStateVars sv;
                this.SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.PhantomPowerArray, out sv);
                ((AutoStateVarsBlock)sv).DataToAudio = BlankFilter;
                ((AutoStateVarsBlock)sv).DataFromAudio = BlankFilter;
                sv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Same as the phantom power handling but for MicGainArray. A null array again falls back to
        /// BlankFilter.
        /// </summary>
        public void ProcessMicGainArray(byte[] MicGain)
        {
            if (MicGain != null)
            {
                AutoStateVars sv;
                this.SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.MicGainArray, out sv);
                ((AutoStateVarsBlock)sv).DataToAudio = MicGain;
                ((AutoStateVarsBlock)sv).DataFromAudio = MicGain;
                // Notification comes after both assignments so subscribers read the new array.
                sv.NotifySubscriber();
            }
            else
            {
                AutoStateVars sv;
                this.SvMap.TryGetValue(StateVariableAutoIDs.AutoIORacksIDs.MicGainArray, out sv);
                ((AutoStateVarsBlock)sv).DataToAudio = BlankFilter;
                ((AutoStateVarsBlock)sv).DataFromAudio = BlankFilter;
                sv.NotifySubscriber();
            }
        }


    }

}
