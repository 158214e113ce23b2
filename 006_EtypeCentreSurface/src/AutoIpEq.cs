/*
 * Builds the automation state variables for one input channel's parametric equaliser and wires
 * them to that channel's audio object. The constructor walks SvIdInitTable, makes one
 * AutoStateVars subclass per row from its type code, and stores it in SvMap under the row's ID.
 * The methods that touch a state variable find it through SvMap. Both ActivateAssignments
 * overloads walk ChannelLinkData, which pairs a source SV number on the channel with a target ID
 * in SvMap, to build an assignment set or a bulk subscription message. Incoming data messages are
 * routed by SvParamID, and cue and library calls hand SvMap to generic base-class helpers.
 */
namespace Etype_CentreSurface
{
    using Galritra.Data;
    using Galritra.Messages;
    using Galritra.Objects;
    using Galritra.Objects.StateVariableAuto;
    using System;
    using System.Collections.Generic;


    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using MelriRa.Properties;
    using SharedResources;
    using static SharedResources.StaticCueData;

    /*
     *  These SVs are exposed by each of the parametric equalisers:
         SV_ID_FT_EQ_BYPASS 
         SV_ID_MDN_EQ_LF_SHELF

         SV_ID_FT_HPF_BYPASS 
         SV_ID_FT_HPF_FREQ 

         SV_ID_FT_LF_EQ_BYPASS 
         SV_ID_FT_LF_EQ_FREQ 
         SV_ID_FT_LF_EQ_GAIN 
         SV_ID_FT_LF_EQ_Q 

         SV_ID_FT_LMF_EQ_BYPASS 
         SV_ID_FT_LMF_EQ_FREQ 
         SV_ID_FT_LMF_EQ_GAIN
         SV_ID_FT_LMF_EQ_Q 

         SV_ID_FT_HMF_EQ_FREQ
         SV_ID_FT_HMF_EQ_BYPASS 
         SV_ID_FT_HMF_EQ_GAIN 
         SV_ID_FT_HMF_EQ_Q 

         SV_ID_FT_HF_EQ_BYPASS 
         SV_ID_FT_HF_EQ_FREQ 
         SV_ID_FT_HF_EQ_GAIN 
         SV_ID_FT_HF_EQ_Q 

         SV_ID_FT_LPF_BYPASS 
         SV_ID_FT_LPF_FREQ
     */
    public class AutoIpEqObj : AutomationSurfaceObject
    {
        #region data types
        #endregion

        //========== CONSTRUCTOR ========

        #region Constructors

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// Holds the equaliser's state variables keyed by their table ID. The constructor fills it;
        /// lookups elsewhere use TryGetValue, so an ID with no entry yields null rather than an
        /// exception at the lookup itself.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds, AutoStateVars> SvMap;


        /// <summary>
        /// channelIndex selects the entry of BaseObject.SystemInputChannelNames that every state
        /// variable of this instance is built with, and ActivateAssignments must be given the same
        /// index to address the same channel.
        /// </summary>
        public AutoIpEqObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            // Created before the try block so SvMap is never null, even when building the entries
            // fails partway.
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds, AutoStateVars>();

            MyDeviceManager = dm;
            this.XmlAutoObjTag = "IpEQSequence";
            // The loop bound comes from the init table rather than ChannelLinkData; both tables
            // here have 24 rows and cover IDs 0 to 23 once each.
            int BuilderCount = AutoIpEqObj.SvIdInitTable.Length;

            try
            {
                for (var i = 0; i < BuilderCount; i++)
                {
                    uint typ = SvIdInitTable[i].AutoSvType;
                    // Type codes map as 0 byte, 1 frequency, 2 gain, 3 Q, 4 switch, 6 string, 7
                    // time. A row with 5 or any other code matches no case and gets no SvMap
                    // entry. For example, the HPF_Freq row has type 1, so it becomes an
                    // AutoStateVarsFreq stored under ID 2.
                    switch (typ)
                    {
                        case 0:     // SV_BYTE - ON / OFF type
                            {
                                AutoStateVarsByte asv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                                UInt16 id = SvIdInitTable[i].AutoSvID;
                                // Dictionary.Add throws if an ID appears twice in the table. The
                                // catch below logs it and the loop ends, so rows after the
                                // duplicate are never added.
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)id, asv);
                                // The replay mask is copied from the row; every row in this table
                                // passes SNAPSHOT_FUNC.
                                asv.SvReplayMask = AutoIpEqObj.SvIdInitTable[i].ReplayScope;
                                // Parent lets the state variable reach back to this surface
                                // object.
                                asv.Parent = this;
                                // Inside the for loop, continue has the same effect as break
                                // would: the next table row is processed.
                                continue;
                            }
                        case 1:     // SV_FREQ  - Frequency based float
                            {
                                AutoStateVarsFreq asv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                                UInt16 id = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)id, asv);
                                asv.SvReplayMask = AutoIpEqObj.SvIdInitTable[i].ReplayScope;
                                asv.Parent = this;
                                continue;
                            }
                        case 2:     // SV_GAIN	- Level based float
                            {
                                AutoStateVarsGain asv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                                UInt16 id = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)id, asv);
                                asv.SvReplayMask = AutoIpEqObj.SvIdInitTable[i].ReplayScope;
                                asv.Parent = this;
                                continue;
                            }
                        case 3:     // SV_Q, simple float
                            {
                                AutoStateVarsQ asv = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                                UInt16 id = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)id, asv);
                                asv.SvReplayMask = AutoIpEqObj.SvIdInitTable[i].ReplayScope;
                                asv.Parent = this;
                                continue;
                            }
                        case 4:     // SV_SWITCH
                            {
                                AutoStateVarsSwitch asv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                                UInt16 id = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)id, asv);
                                asv.SvReplayMask = AutoIpEqObj.SvIdInitTable[i].ReplayScope;
                                asv.Parent = this;
                                continue;
                            }
                        case 6:     // SV_STRING
                            {
                                AutoStateVarsString asv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                                UInt16 id = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)id, asv);
                                asv.SvReplayMask = AutoIpEqObj.SvIdInitTable[i].ReplayScope;
                                asv.Parent = this;
                                continue;
                            }
                        case 7:     // SV_TIME
                            {
                                AutoStateVarsTime asv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                                UInt16 id = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)id, asv);
                                asv.SvReplayMask = AutoIpEqObj.SvIdInitTable[i].ReplayScope;
                                asv.Parent = this;
                                continue;
                            }
                    }

                }

            }
            catch (Exception ex)
            {
                // A failure is only logged, so the object is still constructed and SvMap holds
                // whatever rows were added before the exception.
                Logger.Write(string.Format("CenterSurface Error in AutoIpEqObj"));
                Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
            }


        }
        #endregion Constructors

        #region Public
        /// <summary>
        /// The backing field is set by the constructor. The ActivateAssignments methods cast it to
        /// CentreSurfaceDm, so assigning any other DeviceManager type makes those calls throw
        /// InvalidCastException.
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

        /// <summary>
        /// Fills the caller's message rather than a new one, adding one link per ChannelLinkData
        /// row. It also subscribes each target state variable to its source SV, then returns the
        /// same message unsent, so the caller can batch several channels before sending.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;
            // GetLength(0) is the number of rows; column 0 of a row is the source SV number and
            // column 1 is the target ID in SvMap.
            int rowLen = AutoIpEqObj.ChannelLinkData.GetLength(0);

            bulkAudioMessage.SrcHandle = myDm.Handle;
            // The destination is the audio object named by this channel's entry in
            // SystemInputChannelNames.
            bulkAudioMessage.DestHandle = myDm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = myDm.DeviceServerID;

            for (int i = 0; i < rowLen; i++)
            {
                // For row 0, the link runs from source SV 134 to this object's EQ_Bypass state
                // variable.
                bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(AutoIpEqObj.ChannelLinkData[i, 0], this.Handle, AutoIpEqObj.ChannelLinkData[i, 1]));
                AutoStateVars asv;
                // If the target ID has no SvMap entry, asv stays null and the SubscribeTo call
                // below throws NullReferenceException.
                this.SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)AutoIpEqObj.ChannelLinkData[i, 1], out asv);
                // The subscription uses the message's destination handle and marks the UI server,
                // so the state variable follows the channel's source value.
                asv.SubscribeTo(AutoIpEqObj.ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.UI);

            }

            return bulkAudioMessage;
        }

        /// <summary>
        /// With SingleAssignments set, one AssignmentSet per channel is built and activated.
        /// Otherwise it builds and sends a bulk message with the same links as the other overload,
        /// but without calling SubscribeTo on the state variables.
        /// </summary>
        public void ActivateAssignments(int channelIndex)   // for non multi-subscribe, single assigment sets
        {
            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;
            if (myDm.SingleAssignments)
            {
                // The set name embeds the index, e.g. channel 3 gives "EQ Assignments 3".
                AssignmentSet newSet = new AssignmentSet("EQ Assignments " + channelIndex.ToString(), myDm);
                int rowLen = AutoIpEqObj.ChannelLinkData.GetLength(0);
                for (int i = 0; i < rowLen; i++)
                {
                    // Each assignment pairs the channel's EQ controller name with its system input
                    // name and the row's source and target SV numbers.
                    newSet.AddAssignment(Galritra.Objects.BaseObject.InputChannelIpEqCltrNames[channelIndex], Galritra.Objects.BaseObject.SystemInputChannelNames[channelIndex]
                        , AutoIpEqObj.ChannelLinkData[i, 0], AutoIpEqObj.ChannelLinkData[i, 1]);
                }
                // Activation happens once after all rows are added, not per row.
                newSet.ActivateSet();
            }
            else        // we are using multi-subscribe
            {

                int rowLen = AutoIpEqObj.ChannelLinkData.GetLength(0);

                // A fresh message is made here, unlike the overload that receives one, and it is
                // sent right away through DmSendMessage.
                BulkAudioSubscriptionMsg bulkAudioMessage = new BulkAudioSubscriptionMsg();
                bulkAudioMessage.SrcHandle = myDm.Handle;
                bulkAudioMessage.DestHandle = myDm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
                bulkAudioMessage.SourceServerID = myDm.DeviceServerID;
                for (int i = 0; i < rowLen; i++)
                {
                    bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(AutoIpEqObj.ChannelLinkData[i, 0], this.Handle, AutoIpEqObj.ChannelLinkData[i, 1]));
                }
                myDm.DmSendMessage(bulkAudioMessage);
            }
        }

        /// <summary>
        /// Float and plain data messages both look up the state variable by SvParamID and hand it
        /// to DecodeMessage. Other message types go to the base AutoEntryPointMessage. Any
        /// exception is reported, not rethrown, and the return value is 0 in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {

                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        {
                            uint key = message.SvParamID;
                            AutoStateVars asv;
                            // An unknown SvParamID leaves asv null, and DecodeMessage receives
                            // null.
                            this.SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)key, out asv);
                            this.DecodeMessage(message, asv);
                            break;
                        }
                    case Message.eMsgType.DataMsg:
                        {
                            uint key = message.SvParamID;
                            AutoStateVars asv;
                            this.SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)key, out asv);
                            this.DecodeMessage(message, asv);
                            break;
                        }
                    default:
                        {
                            this.AutoEntryPointMessage(message);
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                Galritra.Globals.ReportMsgError(ex);
            }

            return 0;
        }

        /// <summary>
        /// Returns null when SvNumber has no entry in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
        {
            AutoStateVars asv;
            this.SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)SvNumber, out asv);


            return asv;
        }

        /// <summary>
        /// Looks the ID up in the init table, not in SvMap. For example, SViD 7 is found at index 4
        /// and gives "LF_Shelf".
        /// </summary>
        public override string GetAutoXmlTagFromSVid(UInt32 SViD)
        {
            // FindIndex returns -1 for an ID not in the table, and indexing the array with -1 then
            // throws IndexOutOfRangeException.
            int lineNumber = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[lineNumber].AutoXmlTag;
        }

        #endregion Public

        #region Cue
        /// <summary>
        /// The enum type argument lets the generic base helper key restored values the same way
        /// SvMap is keyed; replayScopeMask is passed on to it unchanged.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            base.RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds>(SvMap, cueLocation, replayScopeMask);

        }


        public void StoreCue(CueSaveType saveType)
        {
            // No channel type applies to the equaliser, so the enum's default value is passed.
            base.StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds>(saveType, SvMap, default(StaticCueData.ChannelType));
        }

        public void RecallLibraryItem(string fileLocation, string fileName)
        {
            // This overload of RecallCueData takes a file name where the cue version takes a
            // replay mask.
            base.RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds>(SvMap, fileLocation, fileName);

        }
        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {
            // As in StoreCue, the channel type argument is the default value; fileNameStem is
            // passed on to the base helper.
            base.StoreLibraryItem<StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds>(SvMap, default(StaticCueData.ChannelType), fileLocation, fileNameStem);
        }

        public override string GetLiveData(uint SvID)
        {
            AutoStateVars asv;
            // The uint ID is cut to 16 bits before the lookup, so 65543 (0x10007) becomes 7 and
            // finds LF_Shelf. An ID with no entry passes null to GetAudioDataFromSV.
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds)(ushort)SvID, out asv);
            return base.GetAudioDataFromSV(asv);
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            // Passes SvMap with the enum type so the base class can match the ripple source
            // parameters against this equaliser's state variables.
            base.StoreRippleData<StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds>(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }
        #endregion

        // ============= ATTRIBUTES ===========
        #region Attributes

        // --------- Assignment Data - Wiring -----------
        // These links are specific to this SINGLE instance of the the object, do not need an incoming parameter index value, 
        // but the element indices are their position in the source and target objects and AutoStateVars so resilient to change
        //  SourceObjectSvID,       TargetSvId
        public static ushort[,] ChannelLinkData = {   {134    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.EQ_Bypass},
                                                        {162    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.EQ_FreqRange},
                                                        {136    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HPF_Bypass}, 
                                                        {137    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HPF_Freq}, 

                                                        {142    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LF_Shelf},  
                                                        {138    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LF_Bypass},  
                                                        {139    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LF_Freq},  
                                                        {140    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LF_Gain},   
                                                        {141    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LF_Q},     

                                                        {144    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LMF_Bypass}, 
                                                        {145    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LMF_Freq}, 
                                                        {146    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LMF_Gain},  
                                                        {147    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LMF_Q},   

                                                        {149    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HMF_Bypass}, 
                                                        {150    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HMF_Freq}, 
                                                        {151    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HMF_Gain},  
                                                        {152    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HMF_Q},  

                                                        {158    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HF_Shelf},    
                                                        {154    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HF_Bypass}, 
                                                        {155    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HF_Freq}, 
                                                        {156    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HF_Gain},  
                                                        {157    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.HF_Q},  

                                                        {160    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LPF_Bypass}, 

                                                        {161    ,   (ushort)StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.LPF_Freq}
                                                    };

        // SvId, AutoSvType Type, ParameterName
        public static cSvDataTable[] SvIdInitTable = {    new cSvDataTable(  0, 4, "EQ_Bypass", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  23, 4, "EQ_FreqRange", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),

                                                        new cSvDataTable(  1, 4,"HPF_Bypass", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  2, 1,"HPF_Freq", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
 
                                                        new cSvDataTable(7, 4,"LF_Shelf", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),                                                        
                                                        new cSvDataTable(  3, 4,"LF_Bypass", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  4, 1,"LF_Freq", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  5, 2,"LF_Gain", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  6, 3,"LF_Q", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
 
                                                        new cSvDataTable(  8, 4,"LMF_Bypass", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  9, 1,"LMF_Freq", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  10, 2,"LMF_Gain", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  11, 3,"LMF_Q", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
 
                                                        new cSvDataTable(  12, 4, "HMF_Bypass", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  13, 1, "HMF_Freq", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  14, 2, "HMF_Gain", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  15, 3, "HMF_Q", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),

                                                        new cSvDataTable(  20, 4, "HF_Shelf", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  16, 4, "HF_Bypass", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  17, 1, "HF_Freq", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  18, 2, "HF_Gain", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  19, 3, "HF_Q", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),

                                                        new cSvDataTable(  21, 4,"LPF_Bypass", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                        new cSvDataTable(  22, 1,"LPF_Freq", AutoStateVars.eAutomationReplaytypes.SNAPSHOT_FUNC, true),
                                                    };
        #endregion Attributes
    }

    /// <summary>
    /// One row of a state-variable init table: an ID used as the SvMap key, a numeric type code
    /// that picks the AutoStateVars subclass, the XML tag given to that state variable, its replay
    /// scope, and a cue-save flag. The three constructors differ only in how the type code is
    /// supplied; each stores it as a uint.
    /// </summary>
    public class cSvDataTable
    {

        /// <summary>
        /// The state variable type of a row, for the tables that name it by this enum.
        /// </summary>
        public enum SV_Type
        {
            /// <summary>
            /// Members count up from 1, so cFloatSv is 2, cGainSv 3 and so on up to cTimeSv at 7.
            /// The SV_Type constructor stores these numbers unchanged in AutoSvType.
            /// </summary>
            cBoolSv = 1,
            cFloatSv,
            cGainSv,
            cQSv,
            cStringSv,
            cSwitchSv,
            cTimeSv,
        }

        /// <summary>
        /// The replay scope of assignment rows (001's AutoMuteGroupCtlObj table): input assignments.
        /// </summary>
        public const Galritra.Objects.AutoStateVars.eAutomationReplaytypes AUTOMATIONTYPE_ASSIGNMENTS = Galritra.Objects.AutoStateVars.eAutomationReplaytypes.InputAssignments;

        /// <summary>
        /// Used as the dictionary key after a cast to the owning object's ID enum, so it must be
        /// unique within a table.
        /// </summary>
        public ushort AutoSvID { get; set; }
        /// <summary>
        /// Read by AutoIpEqObj's constructor switch, where a code with no case creates no state
        /// variable.
        /// </summary>
        public uint AutoSvType { get; set; }
        /// <summary>
        /// Passed to the state variable's constructor and returned by GetAutoXmlTagFromSVid.
        /// </summary>
        public string AutoXmlTag { get; set; }
        /// <summary>
        /// Copied into the created state variable's SvReplayMask.
        /// </summary>
        public Galritra.Objects.AutoStateVars.eAutomationReplaytypes ReplayScope { get; set; }
        /// <summary>
        /// Set from pSaveInCue; every row in AutoIpEqObj's table passes true.
        /// </summary>
        public bool SaveInCueFile { get; set; }

        /// <summary>
        /// When a caller omits them, the replay scope defaults to ALL_FUNC and SaveInCueFile
        /// defaults to true.
        /// </summary>
        public cSvDataTable(ushort pAutoSvID, uint pAutoSvType, string pAutoXmlTag, Galritra.Objects.AutoStateVars.eAutomationReplaytypes pReplayScope = Galritra.Objects.AutoStateVars.eAutomationReplaytypes.ALL_FUNC
            , bool pSaveInCue = true)
        {
            this.AutoSvID = pAutoSvID;
            this.AutoSvType = pAutoSvType;
            this.AutoXmlTag = pAutoXmlTag;
            this.ReplayScope = pReplayScope;
            this.SaveInCueFile = pSaveInCue;
        }

        /// <summary>
        /// Converts the SV_Type member to its number, e.g. cQSv becomes 4, then defers to the uint
        /// constructor.
        /// </summary>
        public cSvDataTable(ushort pAutoSvID, SV_Type pAutoSvType, string pAutoXmlTag, Galritra.Objects.AutoStateVars.eAutomationReplaytypes pReplayScope = Galritra.Objects.AutoStateVars.eAutomationReplaytypes.ALL_FUNC
            , bool pSaveInCue = true)
            : this(pAutoSvID, (uint)pAutoSvType, pAutoXmlTag, pReplayScope, pSaveInCue)
        {
        }

        /// <summary>
        /// Casts the AutoStateVarsTypes value to uint and defers to the uint constructor, so the
        /// stored code is that enum member's numeric value.
        /// </summary>
        public cSvDataTable(ushort pAutoSvID, AutoStateVarsTypes pAutoSvType, string pAutoXmlTag, Galritra.Objects.AutoStateVars.eAutomationReplaytypes pReplayScope = Galritra.Objects.AutoStateVars.eAutomationReplaytypes.ALL_FUNC
            , bool pSaveInCue = true)
            : this(pAutoSvID, (uint)pAutoSvType, pAutoXmlTag, pReplayScope, pSaveInCue)
        {
        }
    }
}
