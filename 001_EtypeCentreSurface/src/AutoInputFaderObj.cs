/*
 * Builds and drives the automation state for one input channel's fader strip. The constructor
 * turns the static SvIdInitTable into a map of state variables keyed by fader ID, each given the
 * channel's system name. The ActivateAssignments overloads link the rows of ChannelLinkData to the
 * channel, either as assignment sets or as a bulk audio subscription sent through the
 * CentreSurfaceDm device manager. Incoming data messages are routed by parameter ID to the
 * matching state variable. Cue recall reads the fader and mute values as a pair, folds the mute
 * into the fader level, and either sends them at once or hands the fader to the automation
 * controller's crossfade list; the Gotfader, GotMute, FaderGainSv and faderMuteSv fields carry
 * that pairing between loop iterations.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

using Galritra;
using MelriRa.Properties;

using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;

namespace Etype_CentreSurface
{
    public class AutoInputFaderObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Set during a cue recall once a fader value has been read. Together with GotMute it
        /// decides when the pair is complete, and both are reset when the pair is sent and at the
        /// start of every recall.
        /// </summary>
        private  bool Gotfader;
        private bool GotMute;
        /// <summary>
        /// Last gain and switch state variables met during a recall. The pair block in each case of
        /// the recall switch uses the other field, which was set by an earlier iteration or an
        /// earlier recall.
        /// </summary>
        private AutoStateVarsGain FaderGainSv;
        private AutoStateVarsSwitch faderMuteSv;        
        private DeviceManager m_DeviceManager;

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }
        /// <summary>
        /// When false, recalled fader moves get zero up and down fade times, so they never start a
        /// crossfade.
        /// </summary>
        public bool AutofadeChannelSelection { get; set; }
        /// <summary>
        /// One row per link. Column 0 is passed as the first value of each assignment,
        /// SingleAudioLink and subscription. Column 1 is the link's second value and, cast to
        /// AutoInpFaderIDs, the SvMap key, so its values must match the IDs in SvIdInitTable (here
        /// 0 to 3).
        /// </summary>
        public static ushort[,] ChannelLinkData = {{592, 0},
                                                   {593, 1},
                                                   {597, 2},
                                                   {595, 3}};

        /// <summary>
        /// Filled by the constructor; adding a duplicate ID throws, which stops construction of the
        /// remaining entries.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs, AutoStateVars> SvMap;

        /// <summary>
        /// Drives the constructor: each entry yields one state variable of its AutoSvType under its
        /// AutoSvID, with its XML tag, replay scope and SaveInCueFile flag assigned to it. As
        /// listed, entry 0 becomes a gain and entries 1 to 3 become switches.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = {   new cSvDataTable(0, (ushort)AutoStateVarsTypes.AutoSvGain, "Fader",  AutoStateVars.eAutomationReplaytypes.A1_Fader, true),
                                                         new cSvDataTable(1, (ushort)AutoStateVarsTypes.AutoSvSwitch, "Mute", AutoStateVars.eAutomationReplaytypes.A2_Mute,  true),
                                                         new cSvDataTable(2, (ushort)AutoStateVarsTypes.AutoSvSwitch, "HardMute", AutoStateVars.eAutomationReplaytypes.None,  false),
                                                         new cSvDataTable(3, (ushort)AutoStateVarsTypes.AutoSvSwitch, "ChannelMutePressandHold",  AutoStateVars.eAutomationReplaytypes.None,  false)

                                                     };
        /// <summary>
        /// channelIndex selects the entry of SystemInputChannelNames that is passed by reference to
        /// every state variable. An index outside that array throws, which the catch below logs,
        /// leaving SvMap empty.
        /// </summary>
        public AutoInputFaderObj(DeviceManager dm,int channelIndex) : base(dm)
        {
            Gotfader = false;
            GotMute = false;
            SvMap = new Dictionary<StateVariableAutoIDs.AutoInpFaderIDs, AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "InputFader";
            var max = SvIdInitTable.Length;
            try
            {
                // A single try surrounds the whole loop, so the first failing entry ends the loop
                // and later entries get no state variable.
                for (int a = 0; a < max; a++)
                {
                    switch (SvIdInitTable[a].AutoSvType)
                    {
                        case (ushort)AutoStateVarsTypes.AutoSvByte:
                            var svByte = new AutoStateVarsByte(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svByte);
                            svByte.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svByte.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svByte.Parent = this;
                            break;
                        case (ushort)AutoStateVarsTypes.AutoSvFreq:
                            var svShort = new AutoStateVarsFreq(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svShort);
                            svShort.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svShort.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svShort.Parent = this;
                            break;
                        case (ushort)AutoStateVarsTypes.AutoSvGain:
                            var svfader1 = new AutoStateVarsGain(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svfader1);
                            svfader1.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svfader1.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svfader1.Parent = this;
                            // The fader range is capped at 10 at the top and at the driver's
                            // minimum at the bottom.
                            svfader1.MaxGain = 10;
                            svfader1.MinGain = DspDriver.Min_dBs;
                            break;
                        case (ushort)AutoStateVarsTypes.AutoSvPercentage:
                            var svPerc = new AutoStateVarsPercentage(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svPerc);
                            svPerc.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svPerc.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svPerc.Parent = this;
                            break;
                        case (ushort)AutoStateVarsTypes.AutoSvQ:
                            var svQ = new AutoStateVarsQ(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svQ);
                            svQ.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svQ.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svQ.Parent = this;
                            break;
                        case (ushort)AutoStateVarsTypes.AutoSvSwitch:
                            var svSwitch = new AutoStateVarsSwitch(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svSwitch);
                            svSwitch.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svSwitch.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svSwitch.Parent = this;
                            break;

                        case (ushort)AutoStateVarsTypes.AutoSvString:
                            var svstr = new AutoStateVarsString(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svstr);
                            svstr.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svstr.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svstr.Parent = this;
                            break;
                        case (ushort)AutoStateVarsTypes.AutoSvTime:
                            var svt = new AutoStateVarsTime(SvIdInitTable[a].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            SvMap.Add((StateVariableAutoIDs.AutoInpFaderIDs)SvIdInitTable[a].AutoSvID, svt);
                            svt.SvReplayMask = SvIdInitTable[a].ReplayScope;
                            svt.SaveInCueFile = SvIdInitTable[a].SaveInCueFile;
                            svt.Parent = this;
                            break;
                            
                        // Unknown types are logged and skipped, so that ID has no entry in SvMap
                        // and lookups for it return null.
                        default:
                            Logger.Write(String.Format("Invalid {0}", ("TYPE")), ClassSettings.Default.ProcessName);
                            break;
                    }
                }
            }
            catch (Exception E)
            {
                Logger.Write("CenterSurface Error in AutoInputFaderObj");
                Logger.Write(String.Format("Exception {0}", E), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Adds one assignment per ChannelLinkData row to the caller's set, using this channel's
        /// controller name and system channel name. It returns the same set, so several channels
        /// can be gathered before the caller activates it.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputFaderAssignments)
        {
            var centreDm = (CentreSurfaceDm)MyDeviceManager;            
            var count = ChannelLinkData.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                InputFaderAssignments.AddAssignment(InputChannelIpFaderCltrNames[channelIndex],SystemInputChannelNames[channelIndex],ChannelLinkData[i,0], ChannelLinkData[i,1]);
            }            
            return InputFaderAssignments;
        }
        /// <summary>
        /// Chooses by the device manager's SingleAssignments flag. When set, a set named after the
        /// channel index is built and activated at once. Otherwise all links go into one bulk audio
        /// subscription whose destination is the channel's audio handle, sent as a single message.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            var centreDm = (CentreSurfaceDm)MyDeviceManager;
            if (centreDm.SingleAssignments)
            {
                AssignmentSet fader = new AssignmentSet("Fader Assignments " + channelIndex.ToString(), centreDm);

                var count = ChannelLinkData.GetLength(0);
                for (int i = 0; i < count; i++)
                {
                    fader.AddAssignment(InputChannelIpFaderCltrNames[channelIndex], SystemInputChannelNames[channelIndex], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
                }
                fader.ActivateSet();
            }
            else
            {
                var count = ChannelLinkData.GetLength(0);
                        var DestAreaHandle = centreDm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
                        var bulkAudio = new BulkAudioSubscriptionMsg
                        {
                            SrcHandle = centreDm.Handle,
                            DestHandle = DestAreaHandle,
                            SourceServerID = centreDm.DeviceServerID
                        };
                        for (int b = 0; b < count; b++)
                        {
                            bulkAudio.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[b, 0], Handle, ChannelLinkData[b, 1]));
                        }
                        centreDm.DmSendMessage(bulkAudio);
            }
        }

        /// <summary>
        /// Fills a caller-supplied bulk message with this device's source handle and server ID and
        /// the channel's destination handle. It then adds each link and subscribes the matching
        /// state variable to the same destination. It relies on every column-1 value of
        /// ChannelLinkData having an entry in SvMap, since the looked-up state variable is called
        /// directly. The message is not sent here.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            var centreDm = (CentreSurfaceDm)MyDeviceManager;
            var count = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = centreDm.Handle;
            bulkAudioMessage.DestHandle = centreDm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = centreDm.DeviceServerID;
            for (int b = 0; b < count; b++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[b, 0], Handle, ChannelLinkData[b, 1]));
                AutoStateVars sv;
                SvMap.TryGetValue((StateVariableAutoIDs.AutoInpFaderIDs)ChannelLinkData[b, 1], out sv);
                sv.SubscribeTo(ChannelLinkData[b, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.None);
            }
            return (bulkAudioMessage);
        }

        /// <summary>
        /// Float and plain data messages are decoded into the state variable whose ID is the
        /// message's SvParamID; an unknown ID passes null to DecodeMessage. Every other message
        /// type goes to the shared automation handler. Errors are reported and swallowed, and the
        /// result is 0 in every case.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            ushort id = 0;
            try
            {                
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        id = message.SvParamID;
                        AutoStateVars ReqSV;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoInpFaderIDs)id, out ReqSV);
                        DecodeMessage(message, ReqSV);
                        break;
                    case Message.eMsgType.DataMsg:
                        var dataResponse = (DataMsg)message;
                        id = dataResponse.SvParamID;
                        AutoStateVars ResponseSV;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoInpFaderIDs)id, out ResponseSV);
                        DecodeMessage(dataResponse, ResponseSV);
                        break;
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
           }
            catch (Exception theException)
            {
                Globals.ReportMsgError(theException);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when no state variable has that number.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars AutoSv;
            SvMap.TryGetValue((StateVariableAutoIDs.AutoInpFaderIDs)SvNumber, out AutoSv);
            return AutoSv;
        }

        /// <summary>
        /// Clears the static reportOnDiff flag for the duration, so every recalled value is sent
        /// even when it equals the current audio value. The flag is shared by all automation
        /// objects and is set back to true afterwards, not to its earlier value. The cue location
        /// and scope mask reach the overload below as OptParams[0] and OptParams[1].
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            AutomationSurfaceObject.reportOnDiff = false;
            RecallCue(SvMap, cueLocation, replayScopeMask);
            AutomationSurfaceObject.reportOnDiff = true;
        }

        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // FindIndex yields -1 for an unknown ID, and indexing with it throws, so callers must
            // pass an ID present in the table.
            var index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return (SvIdInitTable[index].AutoXmlTag);
        }

        public override string GetLiveData(uint SvID)
        {
            AutoStateVars tmpvar;
            // The ID is narrowed to ushort first, so in an unchecked context values above 65535
            // wrap: 65537 looks up ID 1.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoInpFaderIDs)(ushort)SvID, out tmpvar);
            return (GetAudioDataFromSV(tmpvar));
        }
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Writes the mapped state variables through the shared cue store, keyed by fader ID.
            StoreCueItem<StateVariableAutoIDs.AutoInpFaderIDs>(saveType, SvMap, 0);
        }

        /// <summary>
        /// Recalls the fader and its mute from a cue as one pair while holding CueLock.
        /// OptParams[0] is the cue location and OptParams[1] the replay scope mask. Levels are only
        /// sent once both values have been read, by whichever case completes the pair.
        /// </summary>
        public void RecallCue(Dictionary<StateVariableAutoIDs.AutoInpFaderIDs, AutoStateVars> SvMap, params object[] OptParams)
        {
            // Bit masks tested against optParam. A1FaderMask is also sent in place of optParam
            // when a blanked value is re-sent unchanged.
            const ulong A1FilterMask = 262144;
            const ulong A1BlankCuesMask = 8;
            const ulong A2BlankCuesMask = 16;
            const ulong A1FaderMask = 1;
            string Value = null;
            var A1FiltIsTrue = false;            
            lock (CueLock)
            {
                Gotfader = false;
                GotMute = false;
                ulong optParam = Convert.ToUInt64(OptParams[1]);
                // A zero mask is raised to 1. The next statement keeps only bits 0 to 2 of the
                // caller's mask (& binds tighter than |) and adds FilterMask when it is set. For
                // example, a caller mask of 24 with FilterMask 0 becomes 24 & 7 = 0, so the
                // blank-cue bits (8, 16) and the A1FilterMask bit can only come from FilterMask.
                if (optParam < 1) optParam = 1; //Dont acceptif no Mask Value
                //Filter optional parameter if it is set as a system parameter.
                optParam = FilterMask > 0 ? FilterMask | optParam & 0x7 : optParam & 0x7;
                
                // Entries are visited in the dictionary's enumeration order; entries not saved in
                // cue files are skipped.
                foreach (var item in SvMap)
                {
                    AutoStateVars av = item.Value;
                    if (!av.SaveInCueFile) continue;
                    var svType = av.GetType();

                    // Each entry has its own try, so a bad value is logged and the loop goes on to
                    // the next entry.
                    try
                    {
                    switch (av.GetType().Name)
                    {
                        case "AutoStateVarsGain":
                            FaderGainSv = (AutoStateVarsGain) av;
                            var auto = (AutomationSurfaceObject) av.Parent;
                            string autoTag = auto.XmlAutoObjTag;                            
                            // An empty or missing value leaves Gotfader false, so no level or mute
                            // is sent for this pair in this recall.
                            CueMaster.ReadCueValue(OptParams[0].ToString(), null, av.ChannelName, autoTag, FaderGainSv.XmlTag, out Value);
                            if (string.IsNullOrEmpty(Value))
                                break;

                            bool fadeTimesOn;
                            // Fade times apply only when autofade is selected. A gain whose replay
                            // mask is not exactly 1 also needs the A1FilterMask bit clear in the
                            // filtered mask.
                            if (!AutofadeChannelSelection)
                                fadeTimesOn = false;
                            else if ((long)FaderGainSv.SvReplayMask != 1)
                                fadeTimesOn = (optParam & A1FilterMask) == 0;
                            else
                                fadeTimesOn = true;
                            
                            if (fadeTimesOn)
                            {
                                FaderGainSv.UpfadeTime = ((CentreSurfaceDm)MyDeviceManager).AutomationController.UpFaderTime_mS;
                                FaderGainSv.DownfadeTime = ((CentreSurfaceDm)MyDeviceManager).AutomationController.DownFaderTime_mS;
                                
                            }                            
                            else
                            {
                                // Zero times make the switch case below skip the crossfade and
                                // send the level directly.
                                FaderGainSv.DownfadeTime = FaderGainSv.UpfadeTime = 0f;
                            }
                            FaderGainSv.DataToAudio = Convert.ToSingle(Value, CultureNumberFormat);
                            Gotfader = true;
                            // These four lines of code convert set range number in range 20 to -179.9 to the related actual fader value -79.9 to 20
                            if (FaderGainSv.DataToAudio < -9000f)
                            {
                                // Stored levels below -9000 carry a mute offset of -10000. Adding
                                // it back and rounding to 0.1 gives the plain level, for example
                                // -10012.5 becomes -12.5.
                                FaderGainSv.DataToAudio += 10000;
                                FaderGainSv.DataToAudio = (float) Math.Round(FaderGainSv.DataToAudio, 1);
                            }

                            // Anything still below -200 is clamped to -80.
                            if (FaderGainSv.DataToAudio < -200f)
                            {
                                FaderGainSv.DataToAudio = -80f;
                            }
                            if (FaderGainSv.DataToAudio != FaderGainSv.DataFromAudio || !reportOnDiff)
                            {
                                // Reached only when the mute was read before the fader, so the
                                // gain case completes the pair. A mute value of 0 pushes the level
                                // back down by 10000 before both are sent with the filtered mask.
                                if (Gotfader && GotMute)
                                {
                                 GotMute = false;
                                 Gotfader = false;
                                 if(faderMuteSv.DataToAudio==0)
                                 {
                                     FaderGainSv.DataToAudio += -10000f;
                                     FaderGainSv.DataToAudio = (float) Math.Round(FaderGainSv.DataToAudio, 1);
                                 }

                                 FaderGainSv.NotifySubscriber(true, optParam, true);
                                 faderMuteSv.NotifySubscriber(true, optParam, true);
                                }
                            }

                            break;
                        case "AutoStateVarsSwitch":

                            // Any saved switch is taken as the fader's mute partner.
                            faderMuteSv = (AutoStateVarsSwitch)av;

                            var muteObj = (AutomationSurfaceObject)av.Parent;
                            string muteObjTag = muteObj.XmlAutoObjTag;
                            CueMaster.ReadCueValue(OptParams[0].ToString(), null, av.ChannelName, muteObjTag, faderMuteSv.XmlTag, out Value);                            
                            if (String.IsNullOrEmpty(Value))
                                break;
                            // The cue value is parsed as a float and narrowed to a byte.
                            faderMuteSv.DataToAudio = (byte)Convert.ToSingle(Value, CultureNumberFormat);
                            GotMute = true;

                            if (faderMuteSv.DataToAudio != faderMuteSv.DataFromAudio || !reportOnDiff)
                            {
                                // The fader has already been read, so the pair is complete. The
                                // flags are cleared and, when the mute is 0, the 10000 offset is
                                // applied to the level as in the gain case.
                                if (Gotfader && GotMute)
                                {
                                    GotMute = false;
                                    Gotfader = false;
                                    if (faderMuteSv.DataToAudio == 0)
                                    {
                                        FaderGainSv.DataToAudio += -10000f;
                                        FaderGainSv.DataToAudio = (float)Math.Round(FaderGainSv.DataToAudio, 1);
                                    }

                                    // xx is the level compared with the current audio value.
                                    // Levels above -200 are used as they are; lower, offset levels
                                    // have DspDriver.Embedded_Mute added. The result is then
                                    // rounded to 0.1.
                                    var xx = (FaderGainSv.DataToAudio > -200) ? FaderGainSv.DataToAudio : FaderGainSv.DataToAudio + DspDriver.Embedded_Mute;
                                    xx = (float) Math.Round(xx, 1);
                                    // A rise with a non-zero up time starts a crossfade.
                                    // DataToAudio is held at the current value so the send below
                                    // does not jump, and the target goes into AutofadTarget. The
                                    // gain is added to the controller's XfadeGainlist once,
                                    // matched by reference.
                                    if (xx > FaderGainSv.DataFromAudio && FaderGainSv.UpfadeTime!=0)
                                    {
                                        Console.WriteLine("Fader UP");
                                        FaderGainSv.EnableXfad = true;
                                        FaderGainSv.DataToAudio = FaderGainSv.DataFromAudio;
                                        FaderGainSv.AutofadTarget = xx;

                                        AutoStateVarsGain tmp = ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Find(x => ReferenceEquals(x, FaderGainSv));                                        
                                        if (tmp == null) { ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Add(FaderGainSv); }

                                    }
                                    else if (xx < FaderGainSv.DataFromAudio && FaderGainSv.DownfadeTime!=0)
                                    {
                                        // A fall with a non-zero down time fades the same way.
                                        // When the mute is off, the mute state variable is
                                        // attached to the gain and A1FiltIsTrue is set, so the
                                        // mute send below is skipped.
                                        Console.WriteLine("Fader Down");
                                        FaderGainSv.EnableXfad = true;
                                        FaderGainSv.DataToAudio = FaderGainSv.DataFromAudio;
                                        FaderGainSv.AutofadTarget = xx;
                                        if (faderMuteSv.DataToAudio == Switch_OFF)
                                        {
                                            FaderGainSv.setLocalMuteSv(ref faderMuteSv);
                                            A1FiltIsTrue = true;
                                        }
                                        else
                                        {
                                            A1FiltIsTrue = false;
                                            FaderGainSv.ClearLocalMuteSv();
                                        }
                                        
                                        AutoStateVarsGain tmp = ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Find(x => ReferenceEquals(x, FaderGainSv));
                                        if (tmp == null) { ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Add(FaderGainSv); }
                                        
                                    }
                                    else // Fader is the same level as the DataToAudio from the CueVlaue. (i.e. for Fade up occitions where the A1 filter is blankable)
                                    {
                                        // Reached for the same level, or for a fade time of zero.
                                        // The gain leaves the crossfade list and its crossfade is
                                        // disabled, so the level is sent directly.
                                        AutoStateVarsGain tmp = ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Find(x => ReferenceEquals(x, FaderGainSv));                                        
                                        if (tmp != null) { ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Remove(FaderGainSv); }
                                        FaderGainSv.EnableXfad = false;
                                    }

                                    // With the A1 blank bit clear, the level goes out under the
                                    // filtered mask. With it set, the current value is re-sent
                                    // under A1FaderMask instead of the cue level.
                                    if ((optParam & A1BlankCuesMask) == 0)
                                    {
                                        FaderGainSv.NotifySubscriber(true, optParam, true);
                                    }
                                    else
                                    {
                                        Console.WriteLine("");                                        
                                        FaderGainSv.DataToAudio = FaderGainSv.DataFromAudio;
                                        FaderGainSv.NotifySubscriber(true, A1FaderMask, true);
                                    }


                                    // The mute is sent only when it was not attached to a
                                    // down-fading gain. The A2 blank bit works like the A1 bit
                                    // above.
                                    if (!A1FiltIsTrue)
                                    {
                                        if ((optParam & A2BlankCuesMask) == 0)
                                        {
                                            faderMuteSv.NotifySubscriber(true, optParam, true);
                                        }
                                        else
                                        {
                                            Console.WriteLine("");
                                            faderMuteSv.DataToAudio = faderMuteSv.DataFromAudio;
                                            faderMuteSv.NotifySubscriber(true, A1FaderMask, true);
                                        }
                                    }
                                } 
                            }
                            
                            
                            break;
                        default:
                            break;
                    }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(ex, ClassSettings.Default.ProcessName);
                    }
                }
            }
        }
        
    }
}
