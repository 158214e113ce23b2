/*
 * Builds and serves the automation state for one input channel's EQ. The constructor reads the
 * static SvIdInitTable and creates one typed state variable per row, keyed by its EQ ID in SvMap
 * and tied to that channel's name. ChannelLinkData pairs control IDs with those same EQ IDs, and
 * both ActivateAssignments overloads walk it to link controls to the channel's audio. After setup,
 * cue and library storage, cue messages and live-data reads all find their state variable through
 * SvMap. As a result, every ID in ChannelLinkData must also appear in SvIdInitTable.
 */
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using MelriRa.Properties;
using CDC_Globals;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using CentreSurfaceDeviceManager;
using SharedResources;
using Galritra.Objects.Support_files.AssignmentControls;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Automation object for one input channel's EQ; each instance is bound to a single channel
    /// index at construction.
    /// </summary>
    public class AutoIpEqObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Backing store for MyDeviceManager, set once in the constructor.
        /// </summary>
        private DeviceManager m_DeviceManager;
        /// <summary>
        /// Maps each EQ ID to the state variable built for it; filled only by the constructor, and
        /// read by every lookup below.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoIpEqIds, AutoStateVars> SvMap;
        /// <summary>
        /// channelIndex selects this channel's entry in SystemInputChannelNames, so it must be a
        /// valid index into that array.
        /// </summary>
        public AutoIpEqObj( DeviceManager dm, int channelIndex)
            : base(dm)
        {
            // Must exist before the loop, which adds to it.
            SvMap = new Dictionary<StateVariableAutoIDs.AutoIpEqIds, AutoStateVars>();
            MyDeviceManager = dm;
            // Tag used for this object in automation XML.
            base.XmlAutoObjTag = "IpEQSequence";
            int arraydim = SvIdInitTable.Length; //get the number of elements in the init table

            // Any exception is logged and swallowed, so a half-built object can survive. A
            // duplicate ID makes Add throw and a bad channelIndex throws on the array access;
            // either way the loop stops and later rows are never added.
            try
            {
                for (int index = 0; index < arraydim; index++)
                {
                    // A type code with no case here is skipped without notice, so its ID never
                    // enters SvMap and lookups for it return null.
                    switch (SvIdInitTable[index].AutoSvType)
                    {
                        case AutoStateVars.AUTO_TYPE_BYTE:
                            // The channel name is passed by ref, so the state variable gets the
                            // array slot itself rather than only the string in it.
                            AutoStateVarsByte bsv = new AutoStateVarsByte(SvIdInitTable[index].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            // The table stores IDs as ushort; the cast turns them back into map
                            // keys.
                            StateVariableAutoIDs.AutoIpEqIds sid = (StateVariableAutoIDs.AutoIpEqIds)SvIdInitTable[index].AutoSvID;
                            SvMap.Add(sid, bsv);
                            // Each variable takes its replay scope from its table row.
                            bsv.SvReplayMask = SvIdInitTable[index].ReplayScope;
                            // Back-reference so the state variable can reach this object.
                            bsv.Parent = this;
                            break;
                        // Each remaining case repeats the same steps; only the state variable
                        // class differs.
                        case AutoStateVars.AUTO_TYPE_FREQ:
                            AutoStateVarsFreq fsv = new AutoStateVarsFreq(SvIdInitTable[index].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            StateVariableAutoIDs.AutoIpEqIds fid = (StateVariableAutoIDs.AutoIpEqIds)SvIdInitTable[index].AutoSvID;
                            SvMap.Add(fid, fsv);
                            fsv.SvReplayMask = SvIdInitTable[index].ReplayScope;
                            fsv.Parent = this;
                            break;
                        case AutoStateVars.AUTO_TYPE_GAIN:
                            AutoStateVarsGain gsv = new AutoStateVarsGain(SvIdInitTable[index].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            StateVariableAutoIDs.AutoIpEqIds gid = (StateVariableAutoIDs.AutoIpEqIds)SvIdInitTable[index].AutoSvID;
                            SvMap.Add(gid, gsv);
                            gsv.SvReplayMask = SvIdInitTable[index].ReplayScope;
                            gsv.Parent = this;
                            break;
                        case AutoStateVars.AUTO_TYPE_Q:
                            AutoStateVarsQ qsv = new AutoStateVarsQ(SvIdInitTable[index].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            StateVariableAutoIDs.AutoIpEqIds qid = (StateVariableAutoIDs.AutoIpEqIds)SvIdInitTable[index].AutoSvID;
                            SvMap.Add(qid, qsv);
                            qsv.SvReplayMask = SvIdInitTable[index].ReplayScope;
                            qsv.Parent = this;
                            break;
                        case AutoStateVars.AUTO_TYPE_SWITCH:
                            AutoStateVarsSwitch sv = new AutoStateVarsSwitch(SvIdInitTable[index].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            StateVariableAutoIDs.AutoIpEqIds swid = (StateVariableAutoIDs.AutoIpEqIds)SvIdInitTable[index].AutoSvID;
                            SvMap.Add(swid, sv);
                            sv.SvReplayMask = SvIdInitTable[index].ReplayScope;
                            sv.Parent = this;
                            break;

                        case AutoStateVars.AUTO_TYPE_TEXT:
                            AutoStateVarsString tsv = new AutoStateVarsString(SvIdInitTable[index].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            StateVariableAutoIDs.AutoIpEqIds txtid = (StateVariableAutoIDs.AutoIpEqIds)SvIdInitTable[index].AutoSvID;
                            SvMap.Add(txtid, tsv);
                            tsv.SvReplayMask = SvIdInitTable[index].ReplayScope;
                            tsv.Parent = this;
                            break;
                        case AutoStateVars.AUTO_TYPE_TIME:
                            AutoStateVarsTime asvt = new AutoStateVarsTime(SvIdInitTable[index].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                            StateVariableAutoIDs.AutoIpEqIds tmid = (StateVariableAutoIDs.AutoIpEqIds)SvIdInitTable[index].AutoSvID;
                            SvMap.Add(tmid, asvt);
                            asvt.SvReplayMask = SvIdInitTable[index].ReplayScope;
                            asvt.Parent = this;
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                // Two log entries: a fixed marker, then the full exception under the configured
                // process name.
                Logger.Write("CenterSurface Error in AutoIpEqObj");
                Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Typed as the base DeviceManager; the methods below cast it to CentreSurfaceDm.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }
        /// <summary>
        /// Fills a message supplied by the caller instead of sending one, and also subscribes each
        /// linked state variable to its control. The caller sends the message.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // Throws InvalidCastException if the manager passed to the constructor is not a
            // CentreSurfaceDm.
            CentreSurfaceDm tdm = (CentreSurfaceDm)MyDeviceManager;
            // Row count of the link table; it currently has 24 rows, one for each entry in
            // SvIdInitTable.
            int len = ChannelLinkData.GetLength(0);
            // Any source, destination or server ID already in the caller's message is overwritten
            // here.
            bulkAudioMessage.SrcHandle = MyDeviceManager.Handle;
            bulkAudioMessage.DestHandle = tdm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = tdm.DeviceServerID;
            for (int index = 0; index < len; index++)
            {
                // Each link carries the control ID from column 0, this object's handle and the EQ
                // ID from column 1. For the row {134, 0}, control 134 links to EQ ID 0.
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[index, 0], Handle, ChannelLinkData[index, 1]));
                AutoStateVars asv;
                // The result is not checked: if column 1 holds an ID missing from SvMap, asv stays
                // null and the next line throws.
                SvMap.TryGetValue((StateVariableAutoIDs.AutoIpEqIds)ChannelLinkData[index, 1], out asv);
                // Subscribes the state variable to its control at the channel's audio handle.
                asv.SubscribeTo(ChannelLinkData[index, 0], bulkAudioMessage.DestHandle);
            }
            return bulkAudioMessage;
        }

        /// <summary>
        /// Links this channel's EQ controls in one of two ways, picked by the device manager's
        /// SingleAssignments setting.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            CentreSurfaceDm tdm = (CentreSurfaceDm)MyDeviceManager;
            if (tdm.SingleAssignments)
            {
                // Builds one named set per channel, for example "EQ Assignments 3" for channel 3,
                // holding one assignment per ChannelLinkData row.
                AssignmentSet AssignSet = new AssignmentSet("EQ Assignments " + channelIndex.ToString(), (SurfaceDevice)MyDeviceManager);
                int len = ChannelLinkData.GetLength(0);
                for (int index = 0; index < len; index++)
                {
                    // Each assignment pairs the channel's EQ control name and input name with one
                    // control ID and EQ ID pair.
                    AssignSet.AddAssignment(BaseObject.InputChannelIpEqCltrNames[channelIndex], BaseObject.SystemInputChannelNames[channelIndex], ChannelLinkData[index, 0], ChannelLinkData[index, 1]);
                }
                // Activated only after all rows are added, so the whole set goes live together.
                AssignSet.ActivateSet();
            }
            else
            {
                // Other path: one bulk message for all rows, sent straight away. Unlike the other
                // overload, this path does not call SubscribeTo on the state variables.
                int len = ChannelLinkData.GetLength(0);
                BulkAudioSubscriptionMsg bulkAudioMessage = new BulkAudioSubscriptionMsg();
                bulkAudioMessage.SrcHandle = tdm.Handle;
                bulkAudioMessage.DestHandle = tdm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
                bulkAudioMessage.SourceServerID = tdm.DeviceServerID;
                for (int index = 0; index < len; index++)
                {
                    // The link carries this object's handle, while the message source is the
                    // device manager's handle.
                    bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[index, 0], this.Handle, ChannelLinkData[index, 1]));
                }
                // Sent only after every link has been added.
                tdm.DmSendMessage(bulkAudioMessage);
            }
        }
        //These are the EQ control Ids
        public static UInt16[,] ChannelLinkData = new UInt16[,] { 
        {  134, 0}, {162, 23},
        {  136, 1},{ 137, 2},{142, 7},{138, 3},{139, 4},{140, 5},{141, 6},
        {  144, 8},{145, 9},{146,10},{147,11},
        {  149,12},{150,13},{151,14},{152,15},{158,20},
        {  154,16},{155,17},{156,18},{157,19},
        {  160,21},{161,22},
        };
        /// <summary>
        /// One row per EQ state variable: its ID, value type, XML tag and replay scope. The
        /// constructor builds variables in this order, and GetAutoXmlTagFromSVid searches it. Every
        /// row sets Snapshot scope and leaves SaveInCueFile at its default of true.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
            {
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.EQ_Bypass,AutoStateVars.AUTO_TYPE_SWITCH, "EQ_Bypass", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.EQ_FreqRange, AutoStateVars.AUTO_TYPE_SWITCH, "EQ_FreqRange", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HPF_Bypass,AutoStateVars.AUTO_TYPE_SWITCH, "HPF_Bypass", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HPF_Freq,AutoStateVars.AUTO_TYPE_FREQ,"HPF_Freq", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LF_Shelf, AutoStateVars.AUTO_TYPE_SWITCH, "LF_Shelf", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LF_Bypass,AutoStateVars.AUTO_TYPE_SWITCH, "LF_Bypass", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LF_Freq,AutoStateVars.AUTO_TYPE_FREQ, "LF_Freq", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LF_Gain,AutoStateVars.AUTO_TYPE_GAIN, "LF_Gain", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LF_Q,AutoStateVars.AUTO_TYPE_Q,"LF_Q", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LMF_Bypass,AutoStateVars.AUTO_TYPE_SWITCH, "LMF_Bypass", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LMF_Freq,AutoStateVars.AUTO_TYPE_FREQ,"LMF_Freq", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LMF_Gain,AutoStateVars.AUTO_TYPE_GAIN,"LMF_Gain", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LMF_Q,AutoStateVars.AUTO_TYPE_Q,"LMF_Q", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HMF_Bypass,AutoStateVars.AUTO_TYPE_SWITCH, "HMF_Bypass", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HMF_Freq,AutoStateVars.AUTO_TYPE_FREQ,"HMF_Freq", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HMF_Gain,AutoStateVars.AUTO_TYPE_GAIN,"HMF_Gain", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HMF_Q,AutoStateVars.AUTO_TYPE_Q,"HMF_Q", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HF_Shelf, AutoStateVars.AUTO_TYPE_SWITCH, "HF_Shelf", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HF_Bypass,AutoStateVars.AUTO_TYPE_SWITCH, "HF_Bypass", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HF_Freq,AutoStateVars.AUTO_TYPE_FREQ,"HF_Freq", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HF_Gain,AutoStateVars.AUTO_TYPE_GAIN,"HF_Gain", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.HF_Q,AutoStateVars.AUTO_TYPE_Q,"HF_Q", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LPF_Bypass,AutoStateVars.AUTO_TYPE_SWITCH, "LPF_Bypass", AutoStateVars.eAutomationReplaytypes.Snapshot),
                new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpEqIds.LPF_Freq,AutoStateVars.AUTO_TYPE_FREQ,"LPF_Freq", AutoStateVars.eAutomationReplaytypes.Snapshot),
            };

        /// <summary>
        /// Handles cue messages itself by looking up the state variable for the message's parameter
        /// ID; every other message type goes to the base handler.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.SnapshotCue:
                        // recall cue
                        AutoStateVars svr;
                        // The parameter ID is cut to ushort before lookup. An unknown ID leaves
                        // svr null, and that null is still passed to DecodeMessage.
                        ushort sid = (ushort)message.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIpEqIds)sid, out svr);
                        DecodeMessage(message, svr);
                        break;
                    // Same lookup and decode as the recall branch; DecodeMessage is given the
                    // message itself.
                    case Message.eMsgType.StoreCue:
                        // store cue
                        AutoStateVars sv;
                        ushort id = (ushort)message.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIpEqIds)id, out sv);
                        DecodeMessage(message, sv);
                        break;
                    default:
                        // Message types this class does not handle go to the base automation
                        // handler.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported rather than rethrown, and the method returns 0 whatever the
                // outcome.
                Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the ID has no entry in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars sv;
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIpEqIds)SvNumber, out sv);
            return sv;
        }


        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // FindIndex returns -1 when no row has this ID, and the next line then throws
            // IndexOutOfRangeException. The ushort field is widened to uint for the comparison.
            int index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return (SvIdInitTable[index].AutoXmlTag);

        }
        /// <summary>
        /// The base helper does the work over this object's map, limited by replayScopeMask.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            RecallCueData<StateVariableAutoIDs.AutoIpEqIds>(SvMap, cueLocation, replayScopeMask);
        }
        /// <summary>
        /// Stores every entry of SvMap through the base helper, using the given save type.
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            StoreCueItem<StateVariableAutoIDs.AutoIpEqIds>(saveType, SvMap);
        }
        /// <summary>
        /// Same generic recall helper, called with a file name instead of a scope mask.
        /// </summary>
        public void RecallLibraryItem(string fileLocation, string fileName)
        {
            RecallCueData<StateVariableAutoIDs.AutoIpEqIds>(SvMap, fileLocation, fileName);
        }
        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {
            // Passes the default ChannelType value, since this object has no channel type of its
            // own.
            StoreLibraryItem<StateVariableAutoIDs.AutoIpEqIds>(SvMap, default(StaticCueData.ChannelType), fileLocation, fileNameStem);
        }
        public override string GetLiveData(UInt32 SvID)
        {
            AutoStateVars sv;
            // The double cast keeps only the low 16 bits in the default unchecked context: 0x10005
            // looks up ID 5. A missing ID passes null on to GetAudioDataFromSV.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIpEqIds)(ushort)SvID, out sv);
            return GetAudioDataFromSV(sv);
        }
        
        /// <summary>
        /// Hands ripple storage to the base helper, using this object's map.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        => StoreRippleData<StateVariableAutoIDs.AutoIpEqIds>(SvMap, SourceParameterList, fileLocation, myCueMaster);

    }
    /// <summary>
    /// One row of a state variable init table, read by the constructor above.
    /// </summary>
    public class cSvDataTable
    {
        public ushort AutoSvID { get; set; }
        public ushort AutoSvType { get; set; }
        public string AutoXmlTag { get; set; }
        public AutoStateVars.eAutomationReplaytypes ReplayScope { get; set; }
        /// <summary>
        /// Defaults to true; no shown code reads it.
        /// </summary>
        public Boolean SaveInCueFile { get; set; }
        /// <summary>
        /// Only the first three values are required: replay scope defaults to USER_CUE and
        /// SaveInCueFile to true.
        /// </summary>
        public cSvDataTable(ushort pAutoSvID, ushort pAutoSvType, string pAutoXmlTag, AutoStateVars.eAutomationReplaytypes pReplayScope = AutoStateVars.eAutomationReplaytypes.USER_CUE, Boolean pSaveInCue = true)
        {
            AutoSvID = pAutoSvID;
            AutoSvType = pAutoSvType;
            AutoXmlTag = pAutoXmlTag;
            ReplayScope = pReplayScope;
            SaveInCueFile = pSaveInCue;
        }
    }
}
