/*
 * Models one input channel's fader level and mute as automation state variables that are built
 * from a static table, linked to surface controls and recalled from cue files. The constructor
 * turns each SvIdInitTable row into a typed state-variable object keyed in SvMap. The
 * ActivateAssignments overloads pair the first column of each ChannelLinkData row with the
 * state-variable ID in its second column, either as assignments or as audio links in a bulk
 * subscription message. Incoming set and read requests reach DecodeMessage through SvMap.
 * RecallCue reads the saved level and mute under CueLock, joins them once both are read, can queue
 * a crossfade on the controller's XfadeGainlist, and notifies subscribers.
 */
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using MelriRa.Properties;
using Etype_CentreSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;

namespace Etype_CentreSurface
{
    /// <summary>
    /// One instance serves one input channel. The channelIndex passed to the constructor and to
    /// ActivateAssignments selects that channel's entries in SystemInputChannelNames and
    /// InputChannelIpFaderCltrNames, so callers must pass the same index each time.
    /// </summary>
    public class AutoInputFaderObj : AutomationSurfaceObject
    {
        /// <summary>
        /// The most recent gain state variable seen by RecallCue. It is kept in a field rather than
        /// a local so that the switch branch can still reach it after the gain branch has run on an
        /// earlier pass through SvMap.
        /// </summary>
        private AutoStateVarsGain FaderGainSv;
        /// <summary>
        /// The most recent mute state variable seen by RecallCue. The gain branch reads it when it
        /// completes the level and mute pair, so the mute must already have been read by then.
        /// </summary>
        private AutoStateVarsSwitch faderMuteSv;
        /// <summary>
        /// Gotfader and GotMute are cleared at the start of each RecallCue. They record which half
        /// of the level and mute pair has been read.
        /// </summary>
        private bool Gotfader;
        private bool GotMute;
        /// <summary>
        /// Backing field for MyDeviceManager. The ActivateAssignments overloads and RecallCue cast
        /// it to CentreSurfaceDm, so it must hold that type.
        /// </summary>
        private DeviceManager m_DeviceManager;


        /// <summary>
        /// Each row pairs a number in column 0 with a state-variable ID in column 1. Both
        /// ActivateAssignments overloads turn every row into one link. Every ID in column 1 also
        /// appears in SvIdInitTable, which lets the bulk-message overload find an SvMap entry for
        /// each row.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,]
                                                      {
                                                    { 592, (ushort)StateVariable.AutoInpFaderIDs.Fader },
                                                    { 593, (ushort)StateVariable.AutoInpFaderIDs.Mute },
                                                    { 597, (ushort)StateVariable.AutoInpFaderIDs.CHANNEL_MUTE_VAL },
                                                    { 595, (ushort)StateVariable.AutoInpFaderIDs.STEREO_MUTE }
                                                      };
        /// <summary>
        /// Each row gives a state-variable ID, its value type, its XML tag, a replay type cast from
        /// a plain number, and whether it is saved in cue files. With these rows only Fader and
        /// Mute have the save flag set, so RecallCue acts on just those two. Only the GAIN and
        /// SWITCH branches of the constructor run for these rows.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
                                                     {
                                                                new cSvDataTable((ushort)StateVariable.AutoInpFaderIDs.Fader, (ushort) StateVariable.SVDATATABLETYPES.SVTYPE_GAIN,   "Fader",(AutoStateVars.eAutomationReplaytypes) 8,true),
                                                                new cSvDataTable((ushort)StateVariable.AutoInpFaderIDs.Mute,  (ushort) StateVariable.SVDATATABLETYPES.SVTYPE_SWITCH,   "Mute",(AutoStateVars.eAutomationReplaytypes) 16,true),
                                                                new cSvDataTable((ushort)StateVariable.AutoInpFaderIDs.CHANNEL_MUTE_VAL,  (ushort) StateVariable.SVDATATABLETYPES.SVTYPE_SWITCH,   "HardMute",(AutoStateVars.eAutomationReplaytypes) 0,false),
                                                                new cSvDataTable((ushort)StateVariable.AutoInpFaderIDs.STEREO_MUTE,  (ushort) StateVariable.SVDATATABLETYPES.SVTYPE_SWITCH,   "ChannelMutePressandHold",(AutoStateVars.eAutomationReplaytypes) 0,false),
                                                     };


        /// <summary>
        /// Builds SvMap by walking SvIdInitTable. Each branch creates the state-variable class that
        /// matches the row's type, passing the row's XML tag and this channel's name by reference.
        /// It then copies the row's replay mask and cue-file flag and sets Parent to this object,
        /// which RecallCue later uses to find XmlAutoObjTag.
        /// </summary>
        public AutoInputFaderObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            // SvMap is created before the loop so that any entries added before an exception
            // survive. The catch below only logs, so the map can be left with fewer entries than
            // the table.
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs, AutoStateVars>();
            MyDeviceManager = dm;
            // RecallCue passes this tag to CueMaster.ReadCueValue as the object section of the cue
            // entry, by way of each state variable's Parent.
            XmlAutoObjTag = "InputFader";

            var lenght = SvIdInitTable.Length;
            try
            {
                for (int i = 0; i < lenght; i++)
                {
                    // Rows are matched on their numeric type code. Each key is cast to the enum
                    // used by SvMap. A duplicate ID would make Dictionary.Add throw, and that
                    // exception ends the loop for every later row.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_BYTE:
                   
                            AutoStateVarsByte svByte = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var Byteklyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)Byteklyuch, svByte);
                            svByte.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svByte.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svByte.Parent = this;
                            break;
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_FREQ:
                        
                            AutoStateVarsFreq svFreq = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var Frequenciklyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)Frequenciklyuch, svFreq);
                            svFreq.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svFreq.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svFreq.Parent = this;
                            break;
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_GAIN:
                           
                            AutoStateVarsGain svGain = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var Gainklyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)Gainklyuch, svGain);
                            svGain.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svGain.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svGain.Parent = this;
                            // The fader gain is limited to a range from DspDriver.Min_dBs up to
                            // 10.0. No other branch sets limits.
                            svGain.MaxGain = 10.0f;
                            svGain.MinGain = DspDriver.Min_dBs;
                            break;
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_PERCENT:
                           
                            AutoStateVarsPercentage svPercent = new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var Percentklyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)Percentklyuch, svPercent);
                            svPercent.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svPercent.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svPercent.Parent = this;
                            break;
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_Q:
                       
                            AutoStateVarsQ svQ = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var Qklyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)Qklyuch, svQ);
                            svQ.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svQ.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svQ.Parent = this;
                            break;
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_SWITCH:
                           
                            AutoStateVarsSwitch svSwitch = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var klyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)klyuch, svSwitch);
                            svSwitch.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svSwitch.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svSwitch.Parent = this;
                            break;
                        
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_STRING:
                           
                            AutoStateVarsString svString = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var Stringklyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)Stringklyuch, svString);
                            svString.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svString.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svString.Parent = this;
                            break;
                        case (ushort)StateVariable.SVDATATABLETYPES.SVTYPE_SWITCH_TIME:
                          

                            AutoStateVarsTime svTime = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            var timeklyuch = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)timeklyuch, svTime);
                            svTime.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            svTime.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            svTime.Parent = this;
                            break;
                        // A row with a type code that has no branch is logged and skipped, so it
                        // gets no SvMap entry.
                        default:
                            Logger.Write(String.Format("Invalid TYPE", ""), ClassSettings.Default.ProcessName);
                            break;
                    }
                }
            }

            catch (Exception e)
            {
                // Any exception, for example from a duplicate key or from a channelIndex that lies
                // outside SystemInputChannelNames, is written to the log and not rethrown. The
                // object is still created.
                Logger.Write("CenterSurface Error in AutoInputFaderObj");
                Logger.Write(String.Format("Exception {0}", e), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Keyed by state-variable ID. Message handling, live-data reads, cue storage and both
        /// RecallCue overloads all work through this map.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs, AutoStateVars> SvMap;

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }

            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// When true, RecallCue can give the fader the controller's up and down fade times. When
        /// false, both fade times are set to zero, so no crossfade is queued.
        /// </summary>
        public bool AutofadeChannelSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Adds one assignment to the caller's set for each ChannelLinkData row and returns that
        /// same set. Activating the set is left to the caller, which lets several channels share
        /// one set.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputFaderAssignments)
        {

            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;
            var ctrlLinkLength = ChannelLinkData.GetLength(0);


            for (int loop = 0; loop < ctrlLinkLength; loop++)
            {
                InputFaderAssignments.AddAssignment(BaseObject.InputChannelIpFaderCltrNames[channelIndex], SystemInputChannelNames[channelIndex], ChannelLinkData[loop, 0], ChannelLinkData[loop, 1]);
            }

            return InputFaderAssignments;
        }


        /// <summary>
        /// Links this channel's controls right away. In single-assignment mode it builds and
        /// activates one AssignmentSet for the channel. Otherwise it sends one bulk audio
        /// subscription message that carries a link for every ChannelLinkData row.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {

            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;


            if (dm.SingleAssignments)
            {
                // The set's name combines a fixed text with the channel index, for example "Fader
                // Assignments 3" for index 3.
                AssignmentSet assignmentSet = new AssignmentSet("Fader Assignments " + channelIndex.ToString(), dm);
                var ctrlLinkLength = ChannelLinkData.GetLength(0);

                for (int loop = 0; loop < ctrlLinkLength; loop++)
                {

                    assignmentSet.AddAssignment(BaseObject.InputChannelIpFaderCltrNames[channelIndex], SystemInputChannelNames[channelIndex], ChannelLinkData[loop, 0], ChannelLinkData[loop, 1]);

                }

                assignmentSet.ActivateSet();
            }



            else
            {
                var ctrlLinkLength = ChannelLinkData.GetLength(0);

                // The destination is the audio handle that the device manager looks up for this
                // channel's name. Each link added below pairs the row's number with this object's
                // Handle and the row's state-variable ID.
                BulkAudioSubscriptionMsg bulkAudioMessage = new BulkAudioSubscriptionMsg()
                {
                    SrcHandle = dm.Handle,
                    DestHandle = dm.GetAudioHandle(SystemInputChannelNames[channelIndex]),
                    SourceServerID = dm.DeviceServerID
                };
                for (int loop = 0; loop < ctrlLinkLength; loop++)
                {
                    bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[loop, 0], this.Handle, ChannelLinkData[loop, 1]));

                }

                dm.DmSendMessage(bulkAudioMessage);


            }

        }

        /// <summary>
        /// Fills a bulk message that the caller supplies and returns it. The source, destination
        /// and server ID are overwritten with this channel's values. For each row it adds the audio
        /// link and also makes the matching state variable subscribe to the row's number at the
        /// destination handle.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {


            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;
            var ctrlLinkLength = ChannelLinkData.GetLength(0);



            bulkAudioMessage.SrcHandle = dm.Handle;
            bulkAudioMessage.DestHandle = dm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = dm.DeviceServerID;


            for (int loop = 0; loop < ctrlLinkLength; loop++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[loop, 0], this.Handle, ChannelLinkData[loop, 1]));
                AutoStateVars svsa;
                // The lookup relies on the constructor having added every ID listed in
                // ChannelLinkData.
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)ChannelLinkData[loop, 1], out svsa);
                svsa.SubscribeTo(ChannelLinkData[loop, 0], bulkAudioMessage.DestHandle);
            }

            return bulkAudioMessage;
        }

        
        #region OVERRIDE FUNCTIONS

        /// <summary>
        /// Routes a message by its type. Set requests are cast to DataMsg and read requests are
        /// not, but both are sent to DecodeMessage with the SvMap entry for the message's parameter
        /// ID. Any other type goes to AutoEntryPointMessage. Exceptions are reported and not
        /// rethrown, and the method returns 0 in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort svID = 0;

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.RequestToSetSv:
                        {
                            var dataMsg = (DataMsg)message;
                            svID = dataMsg.SvParamID;
                            AutoStateVars av;
                            // When the ID has no SvMap entry, TryGetValue leaves av null and null
                            // is passed on to DecodeMessage.
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)svID,out av );
                            DecodeMessage(dataMsg, av);
                        }
                        break;
                    case Message.eMsgType.RequestToReadSv:
                        svID = message.SvParamID;
                        AutoStateVars av1;
                        SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)svID, out av1);
                        DecodeMessage(message, av1);
                        break;


                    default:
                        AutoEntryPointMessage(message);
                        break;

                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }

            return 0;
        }

        /// <summary>
        /// Returns the SvMap entry for the given number, or null when there is none.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars av;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)SvNumber, out av);
            return av;
        }

        /// <summary>
        /// Clears reportOnDiff for the whole recall. The checks in the overload below then notify
        /// subscribers even when the cue value equals the current audio value. The flag is set back
        /// to true afterwards.
        /// </summary>
        public void RecallCue(String cueLocation, ulong replayScopeMask)
        {
            reportOnDiff = false;
            RecallCue(SvMap, cueLocation, replayScopeMask);
            reportOnDiff = true;
        }
        /// <summary>
        /// Looks up the row whose AutoSvID matches and returns its XML tag. The search uses the
        /// static table, not SvMap, so it works even for rows that did not make it into the map.
        /// </summary>
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // Find the SvID And Convert it to its Listing Position
            int loop = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[loop].AutoXmlTag;
        }

        /// <summary>
        /// Passes the matching state variable, or null if none exists, to GetAudioDataFromSV to
        /// produce the text of its live value.
        /// </summary>
        public override string GetLiveData(uint SvID)
        {
            AutoStateVars av;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs)SvID, out av);
            return GetAudioDataFromSV(av);
        }

        /// <summary>
        /// Passes this object's SvMap to the base implementation, so ripple data covers this
        /// object's state variables.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, Galritra.Data.CueMaster myCueMaster)
        {
            base.StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

        /// <summary>
        /// Stores every state variable in SvMap through the base method, tagged as belonging to an
        /// input channel.
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            base.StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.InputChannel);
        }

        /// <summary>
        /// OptParams[0] is the cue location and OptParams[1] is the replay scope mask. The gain and
        /// mute are read separately, and only the branch that finishes the pair acts. When the mute
        /// is read last it can set up a crossfade; when the gain is read last it notifies at once
        /// with no fade logic. Each state variable has its own try and catch, so a bad value for
        /// one does not stop the other from being read.
        /// </summary>
        public void RecallCue(Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs, AutoStateVars> SvMap, params object[] OptParams)
        {
            String readValue;
            bool target0muting = false;
            lock (CueLock)
            {
                // Both flags start false so that a pair from an earlier recall cannot complete
                // this one.
                Gotfader = false;
                GotMute = false;
                // A mask below 1 is raised to 1. Only its low three bits are kept, and they are
                // ORed with FilterMask when that is set (& binds tighter than |). For example, a
                // mask of 0x1A with FilterMask 0x20 gives 0x20 | 0x02 = 0x22, and a mask of 0 with
                // no filter gives 1.
                ulong maskAppend = Convert.ToUInt64(OptParams[1]);
                if (maskAppend < 1)
                    maskAppend = 1;
                if (FilterMask > 0)
                    maskAppend = FilterMask | maskAppend & 0x07;
                else maskAppend = maskAppend & 0x07;
                foreach (KeyValuePair<StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs, AutoStateVars> cuelist in SvMap)
                {
                    AutoStateVars sv = cuelist.Value;
                    // State variables without the cue-file flag, such as HardMute and
                    // ChannelMutePressandHold in the table, are passed over.
                    if (sv.SaveInCueFile)
                    {
                        Type myClassType = sv.GetType();
                        try
                        {
                            // Dispatch is on the runtime class name. A new state-variable class
                            // added to SvMap therefore needs its own case here, or it is ignored.
                            switch (myClassType.Name)
                            {
                                case "AutoStateVarsGain":
                                    {
                                        FaderGainSv = (AutoStateVarsGain)sv;
                                        string gainObjTag = ((AutomationSurfaceObject)sv.Parent).XmlAutoObjTag;
                                        Galritra.Data.CueMaster.ReadCueValue(OptParams[0].ToString(),  null, sv.ChannelName, gainObjTag, FaderGainSv.XmlTag, out readValue);


                                        // An empty or missing cue value exits the switch with
                                        // Gotfader still false, so the pair is never completed in
                                        // this recall.
                                        if (String.IsNullOrEmpty(readValue))
                                            break;


                                        if (AutofadeChannelSelection)
                                        {
                                            // Fade times are used when the gain's replay mask is
                                            // SelectedChannels, or when the Faderscope bit is
                                            // clear in the combined mask. Otherwise both times are
                                            // zero, and the switch branch then takes its no-fade
                                            // path.
                                            if (FaderGainSv.SvReplayMask == AutoStateVars.eAutomationReplaytypes.SelectedChannels|| (maskAppend & AutomationController.Faderscope) == 0)
                                            {
                                                FaderGainSv.UpfadeTime = ((CentreSurfaceDm)MyDeviceManager).AutomationController.UpFaderTime_mS;
                                                FaderGainSv.DownfadeTime = ((CentreSurfaceDm)MyDeviceManager).AutomationController.DownFaderTime_mS;
                                            }
                                            else
                                                FaderGainSv.UpfadeTime = FaderGainSv.DownfadeTime = 0;
                                        }
                                        else
                                            FaderGainSv.UpfadeTime = FaderGainSv.DownfadeTime = 0;




                                        FaderGainSv.DataToAudio = Convert.ToSingle(readValue, CultureNumberFormat);
                                        Gotfader = true;
                                        // Values below -9000 carry a -10000 offset that marks a
                                        // muted level. Adding 10000 and rounding recovers the
                                        // level, so -10012.5 becomes -12.5.
                                        if (FaderGainSv.DataToAudio < -9000)
                                        {
                                            FaderGainSv.DataToAudio = FaderGainSv.DataToAudio + 10000;
                                            FaderGainSv.DataToAudio = (float)Math.Round(FaderGainSv.DataToAudio, 1);
                                        }
                                        // Any value that is still below -200 is set to -80.
                                        if (FaderGainSv.DataToAudio < -200)
                                            FaderGainSv.DataToAudio = -80;
                                        if (FaderGainSv.DataToAudio != FaderGainSv.DataFromAudio || !reportOnDiff)
                                        {
                                            if (Gotfader == true && GotMute == true)
                                            {
                                                GotMute = false;
                                                Gotfader = false;
                                                // A mute value of 0 puts the -10000 offset back on
                                                // the gain before it is sent. For example, -12.5
                                                // becomes -10012.5 again.
                                                if (faderMuteSv.DataToAudio == 0)
                                                {
                                                    FaderGainSv.DataToAudio = FaderGainSv.DataToAudio + (-10000);
                                                    FaderGainSv.DataToAudio = (float)Math.Round(FaderGainSv.DataToAudio, 1);

                                                }
                                                ((AutoStateVars)FaderGainSv).NotifySubscriber(true,maskAppend, true);
                                                ((AutoStateVars)faderMuteSv).NotifySubscriber(true, maskAppend, true);
                                            }
                                          
                                        }




                                    }
                                    break;
                                case "AutoStateVarsSwitch":
                                    {
                                        // This branch runs for every switch state variable that
                                        // has the cue-file flag. With the table as built, that is
                                        // only Mute.
                                        faderMuteSv = (AutoStateVarsSwitch)sv;
                                        string muteObjTag = ((AutomationSurfaceObject)sv.Parent).XmlAutoObjTag;
                                        Galritra.Data.CueMaster.ReadCueValue(OptParams[0].ToString(), null, sv.ChannelName, muteObjTag, faderMuteSv.XmlTag, out readValue);
                                        if (!String.IsNullOrEmpty(readValue))
                                        {
                                            // The parsed value is cast to Byte, so a fractional
                                            // value such as 1.0 becomes 1.
                                            faderMuteSv.DataToAudio = (Byte)Convert.ToSingle(readValue, CultureNumberFormat);

                                            GotMute = true;
                                            if (faderMuteSv.DataToAudio != faderMuteSv.DataFromAudio || !reportOnDiff)
                                            {
                                                if (Gotfader == true && GotMute == true)
                                                {
                                                    GotMute = false;
                                                    Gotfader = false;
                                                    if (faderMuteSv.DataToAudio == 0)
                                                    {
                                                        FaderGainSv.DataToAudio = FaderGainSv.DataToAudio + (-10000);
                                                        FaderGainSv.DataToAudio = (float)Math.Round(FaderGainSv.DataToAudio, 1);
                                                    }

                                                    // The fade target is the gain with any mute offset
                                                    // kept. At or below -200, DspDriver.Embedded_Mute is
                                                    // added instead, and the result is rounded to one
                                                    // decimal place.
                                                    float myPreMuteInt;
                                                    if (FaderGainSv.DataToAudio <= -200)
                                                        myPreMuteInt = FaderGainSv.DataToAudio + DspDriver.Embedded_Mute;
                                                    else
                                                        myPreMuteInt = FaderGainSv.DataToAudio;

                                                    myPreMuteInt = (float)Math.Round(myPreMuteInt, 1);

                                                    // A fade up needs a target above the current audio
                                                    // value and a non-zero up time. The gain is held at
                                                    // its current value and the target is stored, and
                                                    // the gain is added to XfadeGainlist only if it is
                                                    // not already in it, which avoids duplicates.
                                                    if ((myPreMuteInt > FaderGainSv.DataFromAudio) && (FaderGainSv.UpfadeTime != 0))
                                                    {
                                                        Console.WriteLine("Fader UP");
                                                        FaderGainSv.EnableXfad = true;
                                                        FaderGainSv.DataToAudio = FaderGainSv.DataFromAudio;
                                                        FaderGainSv.AutofadTarget = myPreMuteInt;
                                                        
                                                        
                                                        if (((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Find(x => x == FaderGainSv) == null)
                                                            ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Add(FaderGainSv);
                                                      
                                                    }
                                                    else if ((myPreMuteInt < FaderGainSv.DataFromAudio) && (FaderGainSv.DownfadeTime != 0))
                                                    {
                                                        Console.WriteLine("Fader Down");
                                                        FaderGainSv.EnableXfad = true;
                                                        FaderGainSv.DataToAudio = FaderGainSv.DataFromAudio;
                                                        FaderGainSv.AutofadTarget = myPreMuteInt;
                                                        
                                                        if (faderMuteSv.DataToAudio == BaseObject.Switch_OFF)
                                                        {
                                                            FaderGainSv.setLocalMuteSv(ref faderMuteSv);
                                                            target0muting = true;
                                                        }
                                                        else
                                                        {
                                                            target0muting = false;
                                                            FaderGainSv.ClearLocalMuteSv();
                                                        }

                                                        if (((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Find(x => x == FaderGainSv) == null)
                                                            ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Add(FaderGainSv);
                                                    }
                                                    else
                                                    {
                                                        // With no fade to run, the gain is taken off
                                                        // XfadeGainlist and its crossfade is disabled, so a
                                                        // fade left over from an earlier recall stops.
                                                        if (((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Find(x => x == FaderGainSv) != null)
                                                            ((CentreSurfaceDm)MyDeviceManager).AutomationController.XfadeGainlist.Remove(FaderGainSv);
                                                        FaderGainSv.EnableXfad = false;

                                                    }

                                                    // If the FaderAudio bit is clear, the gain is sent
                                                    // with the combined mask. If the bit is set, the
                                                    // gain is first reset to its current audio value and
                                                    // then sent with mask 1, so the level does not
                                                    // change.
                                                    if ((maskAppend & AutomationController.FaderAudio) == 0)
                                                    {
                                                        ((AutoStateVars)FaderGainSv).NotifySubscriber(true, maskAppend, true);
                                                    }
                                                    else
                                                    {
                                                      Console.WriteLine("");
                                                        FaderGainSv.DataToAudio = FaderGainSv.DataFromAudio;
                                                        ((AutoStateVars)FaderGainSv).NotifySubscriber(true, 1, true);
                                                    }

                                                    // The mute is sent only when it was not attached to
                                                    // a fade down. Its SwitchAudio bit is handled the
                                                    // same way as the FaderAudio bit of the gain.
                                                    if (!target0muting)
                                                    {
                                                        if ((maskAppend & AutomationController.SwitchAudio) == 0)
                                                        {
                                                            ((AutoStateVars)faderMuteSv).NotifySubscriber(true, maskAppend, true);
                                                        }
                                                        else
                                                        {
                                                            Console.WriteLine("");
                                                            faderMuteSv.DataToAudio = faderMuteSv.DataFromAudio;
                                                            ((AutoStateVars)faderMuteSv).NotifySubscriber(true, 1, true);
                                                        }
                                                    }
                                                    

                                                }
                                            }
                                        }

                                    }
                                    break;
                            }

                        }
                        catch (Exception e)
                        {
                            // Exceptions from a single state variable, such as a cue value that
                            // cannot be parsed, are logged. The loop then moves on to the next
                            // entry.
                            Logger.Write(e, ClassSettings.Default.ProcessName);
                        }
                    }
                }
            }
        }


        #endregion

      
    }

   
    
}
