/*
 * Builds and serves the automation state variables for one input channel's gain section. The
 * constructor turns each row of the static init table into a typed state-variable object and files
 * it under its ID in a recall map. It also adds the object to a store map unless the ID is one of
 * six excluded ones. The ActivateAssignments overloads wire the channel's audio links from the
 * static link table in one of three ways: as an assignment set, as a bulk subscription message
 * sent at once, or by filling a caller's message. Incoming float and data messages are routed by
 * parameter ID to the matching recall-map entry for decoding; cue recall goes through the recall
 * map, while cue store, ripple store and live data read the store map. Both maps hold the same
 * objects, so values recalled into an entry are what a later store writes.
 */
using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Objects;
using Galritra.Messages;
using System.Windows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using Galritra.Data;

namespace Etype_CentreSurface
{    
    /// <summary>
    /// Hands its two maps to the inherited helpers RecallCueData, StoreCueItem and StoreRippleData,
    /// and its recall-map entries to DecodeMessage and SubscribeTo.
    /// </summary>
    public class AutoIpGainObj : AutomationSurfaceObject
    {       
        /// <summary>
        /// Each automation block needs a map for each StateVariables that we would like to recall and store
        /// Some file types support the storing and recalling of different automation data, but for the centerSurface we are smart and do not need to
        /// Any data recalled can automatically be re-stored back to the file store by simply keeping the recalled data state for future store operation
        /// Hence we can havetwo dictionaries and loading into the incoming map will overwrite the store automatically.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds, AutoStateVars> RecallSvMap; //Our state variable map
        /// <summary>
        /// Holds the subset of RecallSvMap entries that cue stores, ripple stores and GetLiveData
        /// use; these are the same instances added to RecallSvMap, filled only by the constructor,
        /// with the phantom, mic gain and pad IDs left out.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds, AutoStateVars> StoreSvMap;
        /// <summary>
        /// Backing field of MyDeviceManager; all three ActivateAssignments overloads cast it to
        /// CentreSurfaceDm, so they need the constructor to have been given a manager of that type.
        /// </summary>
        private DeviceManager m_DeviceManager;
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="channelIndex"></param>
        public AutoIpGainObj(DeviceManager dm, int channelIndex) : base(dm)        
        {
            // Both maps are created before the try, so even if building fails part-way the object
            // has non-null, possibly partial, maps.
            RecallSvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds, AutoStateVars>();
            StoreSvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds, AutoStateVars>();

            // Our Parent Device Manager
            // We may need this later to send local messages around
            MyDeviceManager = dm;

            // This will add an xml automation tag group that will contain all our SV<N> entries
            // So that we can easily identify that this group contains all the StateVariables for input channelIndex                
            XmlAutoObjTag = "InputGain";

            // Recomputed for every row from the ID alone; the final flag in each table row, true
            // in all of them, is not consulted here.
            bool bStoreable = false;
            try
            {
                // One pass over SvIdInitTable. A duplicate AutoSvID would make Dictionary.Add
                // throw and end the loop in the catch, with only earlier rows mapped; the current
                // table's IDs are all distinct.
                for (int i = 0; i < SvIdInitTable.Length; i++)
                {
                    var autoSvId = SvIdInitTable[i].AutoSvID;
                    //Need to check if store is valid for current sv
                    switch (autoSvId)
                    {
                        // These six IDs still go into RecallSvMap, so they can be recalled and
                        // decoded, but they skip StoreSvMap and are never written to a cue.
                        case 2:  // A_PhantomSw
                        case 3:  // B_PhantomSw
                        case 6:  // A_MicGain
                        case 7:  // B_MicGain
                        case 10: // A_Pad
                        case 11: // B_Pad
                            // Does not appear to alter sv_data_table[x].Storeable flag hence have to do this....
                            bStoreable = false;
                            break;
                        // Every other ID is both recalled and stored.
                        default:
                            {
                                bStoreable = true;
                                break;
                            }
                    }
                    // AutoSvType picks the class: 0 byte, 1 frequency, 2 and 3 gain, 4 switch, 5
                    // Switch16, 6 string, 7 time; a type outside 0–7 matches no case and that row
                    // is absent from both maps. Example: row (19, 1, "FrequencySw") builds an
                    // AutoStateVarsFreq keyed 19 and, as 19 is not excluded, puts it in both maps.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case 0:
                            {
                                // Each object gets the row's XML tag and a ref to this channel's
                                // slot in SystemInputChannelNames; a channelIndex outside that
                                // array throws here on the first row, leaving both maps empty.
                                AutoStateVarsByte s = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[(int)channelIndex])
                                {
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                // Replay mask and parent are set after the Adds; because the maps
                                // hold references, both maps see them. Every case below repeats
                                // this same sequence.
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                        case 1:
                            {
                                AutoStateVarsFreq s = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[(int)channelIndex])
                                {
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                        case 2:
                            {
                                AutoStateVarsGain s = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[(int)channelIndex])
                                {
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                        // Type 3 builds the same gain class as type 2.
                        case 3:
                            {
                                AutoStateVarsGain s = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[(int)channelIndex])
                                {
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                        case 4:
                            {
                                AutoStateVarsSwitch s = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[(int)channelIndex]) {
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)autoSvId, s);
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                        case 5:
                            {
                                AutoStateVarsSwitch16 s = new AutoStateVarsSwitch16(SvIdInitTable[i].AutoXmlTag,ref SystemInputChannelNames[(int)channelIndex])
                                {
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds) autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds) autoSvId, s);
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                        case 6:
                            {
                                // String state variables start with empty strings in both
                                // directions rather than null.
                                AutoStateVarsString s = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[(int)channelIndex])
                                {
                                    DataFromAudio = string.Empty,
                                    DataToAudio = string.Empty
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds) autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds) autoSvId, s);
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                        case 7:
                            {
                                AutoStateVarsTime s = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[(int)channelIndex])
                                {
                                };
                                RecallSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds) autoSvId, s);
                                if (bStoreable)
                                    StoreSvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds) autoSvId, s);
                                s.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                s.Parent = this;
                                break;
                            }
                    }
                }
            }
            catch (Exception c) {
                // Failures are logged and swallowed, so construction never throws; the object
                // keeps whatever entries were added before the exception.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("CenterSurface Error in AutoIpGainObj");
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", c),MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Each row is a link pair. Column 0 is passed first to AddAssignment, SingleAudioLink and
        /// SubscribeTo; column 1 is passed second and used as the local state-variable key. Every
        /// column-1 value is an AutoSvID in SvIdInitTable, so after a complete construction the
        /// lookups in the bulk overload find an entry.
        /// </summary>
        public static ushort[,] ChannelLinkData = {
            { 0,0 },
            { 14,34},
            { 15,35},
            { 16,36},
            { 18,28},
            { 19,29},
            { 68,26},
            { 7,30},
            { 8,31},
            { 10,32},
            { 9,33},
            { 32,6},
            { 33,7},
            { 26,8},
            { 27,9},
            { 24,10},
            { 25,11},
            { 30,2},
            { 31,3},
            { 36,4},
            { 37,5},
            { 38,14},
            { 39,15},
            { 40,12},
            { 41,13},
            { 64,22},
            { 42,16},
            { 43,17},
            { 6,1},
            { 66,23},
            { 74,25},
            { 67,24},
      };

        /// <summary>
        /// Columns as read by the constructor: AutoSvID, AutoSvType, AutoXmlTag, ReplayScope, then
        /// a flag. Lookups are by ID, so row order only sets the order of insertion;
        /// GetAutoXmlTagFromSVid searches this table too.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = {
            new cSvDataTable(0, 6, "UserChannelName", AutoStateVars.eAutomationReplaytypes.InputChannelNames, true),
            new cSvDataTable(34, 5, "InsertSendAudio_Source", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(35, 5, "MainOutputAudio_Source", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(36, 5, "DirectOutputAudio_Source", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(6, 2, "A_MicGain", AutoStateVars.eAutomationReplaytypes.InputGains, true),
            new cSvDataTable(7, 2, "B_MicGain", AutoStateVars.eAutomationReplaytypes.InputGains, true),
            new cSvDataTable(8, 2, "A_Trim", AutoStateVars.eAutomationReplaytypes.InputGains, true),
            new cSvDataTable(9, 2, "B_Trim", AutoStateVars.eAutomationReplaytypes.InputGains, true),
            new cSvDataTable(10, 4, "A_Pad", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(11, 4, "B_Pad", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(28, 5, "InputMainA_AudioPatch", AutoStateVars.eAutomationReplaytypes.InputAssignments, true),
            new cSvDataTable(29, 5, "InputMainB_AudioPatch", AutoStateVars.eAutomationReplaytypes.InputAssignments, true),
            new cSvDataTable(2, 4, "A_PhantomSw", AutoStateVars.eAutomationReplaytypes.Phantom, true),
            new cSvDataTable(3, 4, "B_PhantomSw", AutoStateVars.eAutomationReplaytypes.Phantom, true),
            new cSvDataTable(4, 4, "A_PhaseSW", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(5, 4, "B_PhaseSW", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(14, 7, "A_DelayVal", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(15, 7, "B_DelayVal", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(12, 4, "A_DelaySw", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(13, 4, "B_DelaySw", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(16, 4, "InputA_DelayGroup", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(17, 4, "InputB_DelayGroup", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(22, 4, "DelayUnits", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(1, 4, "InputAB_Mode", AutoStateVars.eAutomationReplaytypes.ABToggle, true),
            new cSvDataTable(18, 4, "FilterSw", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(19, 1, "FrequencySw", AutoStateVars.eAutomationReplaytypes.Reset, true),
            new cSvDataTable(24, 2, "ReturnTrim", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(23, 2, "DirectOut", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(25, 4, "SendTrimEnable", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(30, 5, "InputReturn_AudioPatch", AutoStateVars.eAutomationReplaytypes.Inserts, true),
            new cSvDataTable(31, 5, "InsertSendOutput_AudioPatch", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(32, 5, "DirectOutputAudio_Patch", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(33, 5, "MainOutputAudio_Patch", AutoStateVars.eAutomationReplaytypes.InputSends, true),
            new cSvDataTable(26, 4, "Insert", AutoStateVars.eAutomationReplaytypes.Inserts, true),
      };

        /// <summary>
        /// Adds one assignment per ChannelLinkData row, using the channel's gain control name and
        /// system input name, and returns the caller's set without activating it, leaving
        /// activation to the caller.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputGainAssignments)
        {
            CentreSurfaceDm cm = (CentreSurfaceDm)MyDeviceManager;
            for (int i = 0; i < ChannelLinkData.GetLength(0); i++)
            {
                InputGainAssignments.AddAssignment
                        (
                          InputChannelIpGainCltrNames[channelIndex],
                          SystemInputChannelNames[channelIndex],
                          ChannelLinkData[i, 0],
                          ChannelLinkData[i, 1]
                        );
            }
            return InputGainAssignments;
        }
        /// <summary>
        /// Sends this channel's links straight away, choosing the mechanism by the manager's
        /// SingleAssignments flag.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            CentreSurfaceDm cm = (CentreSurfaceDm)MyDeviceManager;

            if (cm.SingleAssignments)
            {
                // A fresh set per channel, e.g. "IP Gain Assignments 3" for channelIndex 3,
                // holding every link row, activated immediately.
                AssignmentSet myInpGainAssignments = new AssignmentSet("IP Gain Assignments " + channelIndex.ToString(), MyDeviceManager);
                for (int i = 0; i < ChannelLinkData.GetLength(0); i++)
                {
                    myInpGainAssignments.AddAssignment
                        (
                          InputChannelIpGainCltrNames[channelIndex],
                          SystemInputChannelNames[channelIndex],
                          ChannelLinkData[i, 0],
                          ChannelLinkData[i, 1]
                        );
                }
                myInpGainAssignments.ActivateSet();
                return;
            }
            else
            {
                // Otherwise one bulk message, from the manager's handle to the channel's audio
                // handle, carries every link; unlike the third overload, no state variable is
                // subscribed here.
                int noDevices = ChannelLinkData.GetLength(0);
                BulkAudioSubscriptionMsg BulkMsg = new BulkAudioSubscriptionMsg(){
                SrcHandle = cm.Handle,
                DestHandle = cm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]),
                SourceServerID = cm.DeviceServerID
                };
                for (int i = 0; i < noDevices; i++)
                {
                    // Each link puts this object's Handle between the column-0 value and the local
                    // state-variable ID from column 1.
                    BulkMsg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                }
                // Sent through the device manager, not returned.
                cm.DmSendMessage(BulkMsg);
            }
        }
        /// <summary>
        /// Fills a caller-supplied message with its addressing and all links, subscribes each
        /// linked state variable, and returns the message unsent so the caller can batch channels.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm cm = (CentreSurfaceDm)MyDeviceManager;
            int noDevices = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = cm.Handle;
            // DestHandle must be set before the loop because SubscribeTo reads it back from the
            // message.
            bulkAudioMessage.DestHandle = cm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = cm.DeviceServerID;
                
            for (int i = 0; i < noDevices; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                AutoStateVars sv;
                // Column 1 cast to the enum finds the local object. Example: row {14,34} finds
                // InsertSendAudio_Source (ID 34) and subscribes it to 14 at the channel's audio
                // handle.
                RecallSvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)ChannelLinkData[i, 1], out sv);
                sv.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
            }
            return bulkAudioMessage;
        }
        /// <summary>
        /// Routes incoming messages by type; it returns 0 on every path, including after an
        /// exception.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            ushort SvNum = 0;
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        // Float messages carry the parameter ID on the base Message, so no cast is
                        // needed.
                        SvNum = message.SvParamID;
                        AutoStateVars AudioSv;
                        // An ID with no entry leaves AudioSv null, and that null is what
                        // DecodeMessage receives.
                        RecallSvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)SvNum, out AudioSv);
                        DecodeMessage(message, AudioSv);
                        break;
                    case Message.eMsgType.DataMsg:
                        // Data messages are expected to be DataMsg; any other type
                        // throws here and goes to the catch.
                        DataMsg dataMessage = (DataMsg)message;
                        SvNum = dataMessage.SvParamID;
                        AutoStateVars sv;
                        RecallSvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)SvNum, out sv);
                        DecodeMessage(dataMessage, sv);
                        break;
                    default:
                        // Any other message type is handed unchanged to the base class handler.
                        base.AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the cast, lookup or decoding are reported and swallowed, so one
                // bad message does not reach the sender.
                Globals.ReportMsgError(ex);
            }
            return 0;
        }
        /// <summary>
        /// Looks in RecallSvMap, so all built IDs are found, including those not stored; unknown
        /// IDs give null.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars value;
            RecallSvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)SvNumber, out value);
            return value;
        }
        /// <summary>
        /// Recall targets RecallSvMap, so phantom, mic gain and pad values can be loaded from a
        /// cue, subject to replayScopeMask.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds>(RecallSvMap, cueLocation, replayScopeMask);
        }

        /// <summary>
        /// Writes only StoreSvMap entries, tagged as an input channel; the six excluded IDs are
        /// never saved.
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds>(saveType, StoreSvMap, StaticCueData.ChannelType.InputChannel);
        }

        public override string GetAutoXmlTagFromSVid(UInt32 SViD)
        {
            // Linear search of the init table by ID; e.g. 19 returns "FrequencySw".
            int ix = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[ix].AutoXmlTag;
        }

        public override string GetLiveData(UInt32 SvID)
        {
            AutoStateVars value;
            // SvID is narrowed to ushort before the enum cast and read from StoreSvMap, so an
            // excluded ID such as 6 (A_MicGain) yields a null value passed to GetAudioDataFromSV.
            StoreSvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds)(ushort)SvID, out value);
            return GetAudioDataFromSV(value);
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            // Passes the store map so ripple updates cover the same entries StoreCue writes.
            base.StoreRippleData(StoreSvMap, SourceParameterList, fileLocation, myCueMaster);
        }
        #endregion

        #region Private
        /// <summary>
        /// Set by the constructor from its dm argument.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get
            {
                return m_DeviceManager;
            }
            set
            {
                m_DeviceManager = value;
            }
        }
        #endregion
    }
}
