using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Objects;
using Galritra.Messages;
using SharedResources;
namespace Etype_CentreSurface
{
    /// <summary>
    /// Automation object for the EQ on one system output channel. It owns one AutoStateVars per EQ
    /// parameter in SvMap. Cue, ripple and library storage, and incoming parameter messages, all
    /// work through that map.
    /// </summary>
    public class AutoOpEqObj : AutomationSurfaceObject
    {
        #region Static Data Declarations
        // This must contain one entry corresponding to each outer member of the channelIndex
        public static ushort[,] ChannelLinkData = 
        {
           // Routing Source Param and EQ Op Eq SV
            {35, 
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.EQ_Bypass},

            {63,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.EQ_FreqRange},

            {37,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HPF_Bypass},

            {38,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HPF_Freq},

            {39,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Bypass},

            {40,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Freq},

            {41,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Gain},

            {42,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Q},

            {43, 
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Shelf},

            {45,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Bypass},

            {46,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Freq},

            {47,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Gain},

            {48,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Q},

             {50, 
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Bypass},

            {51,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Freq},

            {52,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Gain},

            {53,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Q},

             {55,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Bypass},

            {56,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Freq},

            {57,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Gain},

            {58,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Q},

            {59, 
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Shelf},

            {61,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LPF_Bypass},

            {62,
             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LPF_Freq},
        };

        /// <summary>
        /// Each row creates one state variable, keyed by its ID, in the constructor. Every ID in
        /// column 1 of ChannelLinkData needs a row here. Otherwise SvMap has no entry for it, and
        /// the bulk subscription overload calls SubscribeTo on a null reference. IDs must be
        /// unique, because a repeated ID makes SvMap.Add throw. All rows use the same replay scope,
        /// deltaEngineSetups.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
        {
                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.EQ_Bypass,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "EQ_Bypass", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.EQ_FreqRange,        
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "EQ_FreqRange", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HPF_Bypass,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "HPF_Bypass", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HPF_Freq,           
                                                cSvDataTable.SV_Type.cFloatSv, 
                                                "HPF_Freq", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Bypass,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "LF_Bypass", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Freq,           
                                                cSvDataTable.SV_Type.cFloatSv, 
                                                "LF_Freq", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Gain,           
                                                cSvDataTable.SV_Type.cGainSv, 
                                                "LF_Gain", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Q,           
                                                cSvDataTable.SV_Type.cQSv, 
                                                "LF_Q", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LF_Shelf,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "LF_Shelf", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Bypass,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "LMF_Bypass", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Freq,           
                                                cSvDataTable.SV_Type.cFloatSv, 
                                                "LMF_Freq", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Gain,           
                                                cSvDataTable.SV_Type.cGainSv, 
                                                "LMF_Gain", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LMF_Q,           
                                                cSvDataTable.SV_Type.cQSv, 
                                                "LMF_Q", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true),

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Bypass,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "HMF_Bypass", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Freq,           
                                                cSvDataTable.SV_Type.cFloatSv, 
                                                "HMF_Freq", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Gain,           
                                                cSvDataTable.SV_Type.cGainSv, 
                                                "HMF_Gain", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HMF_Q,           
                                                cSvDataTable.SV_Type.cQSv, 
                                                "HMF_Q", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Bypass,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "HF_Bypass", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Freq,           
                                                cSvDataTable.SV_Type.cFloatSv, 
                                                "HF_Freq", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Gain,           
                                                cSvDataTable.SV_Type.cGainSv, 
                                                "HF_Gain", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Q,           
                                                cSvDataTable.SV_Type.cQSv, 
                                                "HF_Q", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.HF_Shelf,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "HF_Shelf", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LPF_Bypass,           
                                                cSvDataTable.SV_Type.cSwitchSv, 
                                                "LPF_Bypass", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 

                new cSvDataTable ((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds.LPF_Freq,           
                                                cSvDataTable.SV_Type.cFloatSv, 
                                                "LPF_Freq", AutoStateVars.eAutomationReplaytypes.deltaEngineSetups, true), 
        };
        



        #endregion

        #region Constructor Code
        private DeviceManager m_DeviceManager;
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds, AutoStateVars> SvMap;
        /// <summary>
        /// channelIndex is cast to ushort for the name lookups. The same channel name is then
        /// passed by ref to every state variable built below.
        /// </summary>
        public AutoOpEqObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds, AutoStateVars>();
            // The device manager is kept here as well as in the base class, because the
            // ActivateAssignments methods cast it to CentreSurfaceDm.
            MyDeviceManager = dm;

            // XML tag under which this object's automation data is stored.
            XmlAutoObjTag = "OpEQSequence";

            int tableSize = SvIdInitTable.Length;

            // The name is looked up once, before the loop, so every state variable shares the same
            // channel name.
            string sysOutChannelName = BaseObject.getSystemOutputChannelNames((ushort)channelIndex);

            try
            {
                // Any exception in this loop goes to the catch below, which logs it and returns
                // normally. SvMap then holds only the entries built before the failing row, and
                // later lookups for the rest return null.
                for (int svIndex = 0; svIndex < tableSize; svIndex++)
                {
                    uint svType = SvIdInitTable[svIndex].AutoSvType;
                    // A row whose type has no case here is skipped silently, so SvMap gets no
                    // entry for that ID.
                    switch (svType)
                    {
                        case (ushort)cSvDataTable.SV_Type.cBoolSv:
                            {
                                // cBoolSv rows produce an AutoStateVarsByte, not a switch
                                // variable.
                                AutoStateVarsByte sV = new AutoStateVarsByte(SvIdInitTable[svIndex].AutoXmlTag, ref sysOutChannelName);
                                ushort autoSvID = SvIdInitTable[svIndex].AutoSvID;
                                // Dictionary.Add throws ArgumentException on a duplicate key. That
                                // ends the whole loop, not just this row.
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)autoSvID, sV);
                                // Set the Replay Scope
                                sV.SvReplayMask = SvIdInitTable[svIndex].ReplayScope;
                                // Parent lets each state variable reach back to this object.
                                sV.Parent = this;
                                break;
                            }
                        case (ushort)cSvDataTable.SV_Type.cFloatSv:
                            {
                                AutoStateVarsFreq sV = new AutoStateVarsFreq(SvIdInitTable[svIndex].AutoXmlTag, ref sysOutChannelName);
                                ushort autoSvID = SvIdInitTable[svIndex].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)autoSvID, sV);
                                // Set the Replay Scope
                                sV.SvReplayMask = SvIdInitTable[svIndex].ReplayScope;
                                sV.Parent = this;
                                break;
                            }
                        case (ushort)cSvDataTable.SV_Type.cGainSv:
                            {
                                AutoStateVarsGain sV = new AutoStateVarsGain(SvIdInitTable[svIndex].AutoXmlTag, ref sysOutChannelName);
                                ushort autoSvID = SvIdInitTable[svIndex].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)autoSvID, sV);
                                // Set the Replay Scope
                                sV.SvReplayMask = SvIdInitTable[svIndex].ReplayScope;
                                sV.Parent = this;
                                break;
                            }
                        case (ushort)cSvDataTable.SV_Type.cQSv:
                            {
                                AutoStateVarsQ sV = new AutoStateVarsQ(SvIdInitTable[svIndex].AutoXmlTag, ref sysOutChannelName);
                                ushort autoSvID = SvIdInitTable[svIndex].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)autoSvID, sV);
                                // Set the Replay Scope
                                sV.SvReplayMask = SvIdInitTable[svIndex].ReplayScope;
                                sV.Parent = this;
                                break;
                            }
                        case (ushort)cSvDataTable.SV_Type.cSwitchSv:
                            {
                                AutoStateVarsSwitch sV = new AutoStateVarsSwitch(SvIdInitTable[svIndex].AutoXmlTag, ref sysOutChannelName);
                                ushort autoSvID = SvIdInitTable[svIndex].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)autoSvID, sV);
                                // Set the Replay Scope
                                sV.SvReplayMask = SvIdInitTable[svIndex].ReplayScope;
                                sV.Parent = this;
                                break;
                            }
                        case (ushort)cSvDataTable.SV_Type.cStringSv:
                            {
                                AutoStateVarsString sV = new AutoStateVarsString(SvIdInitTable[svIndex].AutoXmlTag, ref sysOutChannelName);
                                ushort autoSvID = SvIdInitTable[svIndex].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)autoSvID, sV);
                                // Set the Replay Scope
                                sV.SvReplayMask = SvIdInitTable[svIndex].ReplayScope;
                                sV.Parent = this;
                                break;
                            }
                        case (ushort)cSvDataTable.SV_Type.cTimeSv:
                            {
                                AutoStateVarsTime sV = new AutoStateVarsTime(SvIdInitTable[svIndex].AutoXmlTag, ref sysOutChannelName);
                                ushort autoSvID = SvIdInitTable[svIndex].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)autoSvID, sV);
                                // Set the Replay Scope
                                sV.SvReplayMask = SvIdInitTable[svIndex].ReplayScope;
                                sV.Parent = this;
                                break;
                            }
                    }

                }
            }
            catch (Exception ex)
            {
                // The first entry marks where the failure happened, and the second records the
                // exception detail under the process name.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("CenterSurface Error in AutoOpEqObj");
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex),
                    MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        #endregion

        #region Property Interface code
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

        #region Method Interface Code
        /// <summary>
        /// This Method Activates the assignments that show the active OpEQs in use
        /// when the mixer admin setup controls an assignment
        /// Called only when SingleAssignments is True
        /// </summary>
        /// <param name="channelIndex"></param>
        /// <param name="OutputEqAssignments"></param>
        /// <returns></returns>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet OutputEqAssignments)
        {
            // called when surface controls assignments in an effor to cut down the number of messages passed between the surface and the server.
            CentreSurfaceDm MyDm = (CentreSurfaceDm)this.MyDeviceManager;
            // GetLength(0) is the row count, 24 rows. Column 0 is the routing source parameter and
            // column 1 is the state variable ID. Each row becomes one assignment.
            int numOfRoutingLinks = ChannelLinkData.GetLength(0);
            for (int index = 0; index < numOfRoutingLinks; index++)
            { 
                // Build up the assignment set for an OfflineEQ. Group in one message. 
                OutputEqAssignments.AddAssignment(BaseObject.getOutputChannelOpEqCltrNames((ushort)channelIndex),
                    BaseObject.getSystemOutputChannelNames((ushort)channelIndex), ChannelLinkData[index,0], ChannelLinkData[index, 1]);
            }
            // The set is only filled here, not activated. The caller must activate it.
            return OutputEqAssignments;

        }

        /// <summary>
        /// This Method Updates the BulkAudioMessage with the subscription that are needed for the OpEQ
        /// EQ when the Mixer Admin setup controls the assignments
        /// Called only when SingleAssignments is true
        /// </summary>
        /// <param name="channelIndex">
        /// This method is rarely used so to do the conversions on the fly
        /// </param>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // called when surface controls assignments in an effor to cut down the number of messages passed between the surface and the server.
            CentreSurfaceDm MyDm = (CentreSurfaceDm)this.MyDeviceManager;
             int numOfRoutingLinks = ChannelLinkData.GetLength(0);
            // add the logiocal message fields
            bulkAudioMessage.SrcHandle      = MyDm.Handle;                              // Surface Manager
            // DestHandle must be set before the loop, because each SubscribeTo call below reads
            // it.
            bulkAudioMessage.DestHandle     = MyDm.GetAudioHandle(BaseObject.getSystemOutputChannelNames((ushort)channelIndex));  // The Objects that is being sent to
            bulkAudioMessage.SourceServerID = MyDm.DeviceServerID;

            for (int index = 0; index < numOfRoutingLinks; index++)
            {
                // Build up the assignment set for an op EQ. Group in one message. 
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[index, 0], this.Handle, ChannelLinkData[index, 1]));

                // Now subscribe to the audio link. ALI responsible for the EQ.
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)ChannelLinkData[index, 1], out AutoStateVars autoSV);
                // autoSV is null when the ID in column 1 has no entry in SvMap. Nothing in this
                // method catches the resulting exception, so the caller sees it after part of the
                // message has been built.
                autoSV.SubscribeTo(ChannelLinkData[index,0], bulkAudioMessage.DestHandle, Message.eServerIDs.cServerAppMixer);
            }
            // The message is only filled here, not sent. The caller must send it.
            return bulkAudioMessage;

        }


        /// <summary>
        /// SingleAssignments chooses the transport. When true, an AssignmentSet is built and
        /// activated here. Otherwise one BulkAudioSubscriptionMsg is built and sent. Both paths
        /// send the same 24 links from ChannelLinkData.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            // Only do the Activate Assignment if Single Assignments is set and true
            CentreSurfaceDm MyDm = (CentreSurfaceDm)this.MyDeviceManager;

            if (MyDm.SingleAssignments)
            {
                // called when surface controls assignments in an effor to cut down the number of messages passed between the surface and the server.
                AssignmentSet OutputEqAssignments = new AssignmentSet("Op EQ Assignments " + channelIndex.ToString(), (SurfaceDevice)MyDeviceManager);
                int numOfRoutingLinks = ChannelLinkData.GetLength(0);
                for (int index = 0; index < numOfRoutingLinks; index++)
                {
                    // Build up the assignment set for an OfflineEQ. Group in one message. 
                    OutputEqAssignments.AddAssignment(BaseObject.getOutputChannelOpEqCltrNames((ushort)channelIndex),
                        BaseObject.getSystemOutputChannelNames((ushort)channelIndex), ChannelLinkData[index, 0], ChannelLinkData[index, 1]);
                }
                // Now that all of the Assignments are in the set, activate the set.
                OutputEqAssignments.ActivateSet();
            }
            else
            {
                // called when surface controls assignments in an effor to cut down the number of messages passed between the surface and the server.
                int numOfRoutingLinks = ChannelLinkData.GetLength(0);
                // Create a bulk assignment message to send from the surface to the server which will cut down on the number of messages.
                BulkAudioSubscriptionMsg msg = new BulkAudioSubscriptionMsg();

                // add the logiocal message fields
                msg.SrcHandle = MyDm.Handle;                               // Surface Manager
                // The destination is the audio object for this channel's system output name, the
                // same lookup the bulk overload uses.
                msg.DestHandle = MyDm.GetAudioHandle(BaseObject.getSystemOutputChannelNames((ushort)channelIndex)); // The Objects that is being sent to
                msg.SourceServerID = MyDm.DeviceServerID;

                for ( int index = 0; index < numOfRoutingLinks; index++)
                {
                    // Build up the assignment set for an op EQ. Group in one message. 
                    msg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[index, 0], this.Handle, ChannelLinkData[index, 1]));
                }

                // Now that all of the Assignments are in the set, activate the set.
                MyDm.DmSendMessage(msg);
            }
        }
        /// <summary>
        /// Parameter reads and auditions go to the state variable named by SvParamID. All other
        /// message types go to the shared handler. Exceptions are reported rather than thrown, and
        /// the return value is always 0.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                Message.eMsgType memType = message.MessageType;

                switch (memType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        {
                            ushort paramID = message.SvParamID;
                            // An unknown parameter ID leaves outSv null, and it is still passed to
                            // DecodeMessage.
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)paramID, out AutoStateVars outSv);
                            DecodeMessage(message, outSv);
                            break;
                        }
                    case Message.eMsgType.DataMsg:
                        {
                            ushort paramID = message.SvParamID;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)paramID, out AutoStateVars outSv);
                            DecodeMessage(message, outSv);
                            break;
                        }
                    default:
                        {
                            AutoEntryPointMessage(message);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the number has no entry in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)SvNumber, out AutoStateVars autoObj);
            return autoObj;
        }

        /// <summary>
        /// This method recalls the cue for each of the controlled items within this object
        /// </summary>
        /// <param name="cueLocation"></param>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Replays only the state variables whose replay mask matches replayScopeMask.
            RecallCueData(SvMap, cueLocation, replayScopeMask);
        }

        /// <summary>
        /// This returns the live data based on th StateVariable number
        /// </summary>
        /// <param name="SvID"></param>
        /// <returns></returns>
        public override string GetLiveData(uint SvID)
        {
            // SvID is cut to 16 bits before the lookup. For example, 65541 (0x10005) is looked up
            // as 5, so IDs above 65535 can match an unrelated entry.
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)(ushort)SvID, out AutoStateVars svObj);
            return GetAudioDataFromSV(svObj);
        }
        /// <summary>
        /// This function takes a SViD and figures out what the Xml identifier should be
        /// of the cue structure.
        /// </summary>
        /// <param name="SViD"></param>
        /// <returns></returns>
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // Find the index in the structure
            int index = Array.FindIndex(SvIdInitTable, s => s.AutoSvID == SViD);
            // FindIndex returns -1 when no row matches. Indexing with -1 then throws
            // IndexOutOfRangeException. The search runs over the static table, not SvMap, so an ID
            // still resolves even if its state variable failed to build.
            return SvIdInitTable[index].AutoXmlTag;
        }
        /// <summary>
        /// This method stores the cue for each of the controlled items within this object
        /// </summary>
        /// <param name="saveType"></param>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Passes cInput as the channel type, the same value StoreLibraryItem uses below.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.Input);
        }
        /// <summary>
        /// This method recalls a library item and parses the resultant data to the 
        /// respective fields
        /// </summary>
        /// <param name="fileLocation"></param>
        /// <param name="fileName"></param>
        public void RecallLibraryItem(string fileLocation, string fileName)
        {
            // Uses the file-name overload of RecallCueData, with no replay mask.
            RecallCueData(SvMap, fileLocation, fileName);
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, Galritra.Data.CueMaster myCueMaster)
        {
            // Hands SvMap to the base implementation, so every parameter in the map takes part in
            // ripple edits.
            base.StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

        /// <summary>
        /// This method stores a library item into the cue tables and then recalls it and parses the
        /// resultant data to the respective fields
        /// </summary>
        /// <param name="fileLocation"></param>
        /// <param name="fileNameStem"></param>
        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {
            // called when cue system is going to store the Cue data. 
            StaticCueData.ChannelType channelType = StaticCueData.ChannelType.Input;// Any channel will do  just need the count.
            StoreLibraryItem(SvMap, (StaticCueData.ChannelType)channelType, fileLocation, fileNameStem, null);
        }


        #endregion


    }
}
