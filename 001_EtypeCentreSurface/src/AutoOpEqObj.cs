/*
 * Builds, for one system output channel, a set of automation state variables from SvIdInitTable
 * and links them to that channel's output EQ parameters using the row pairs in ChannelLinkData.
 * The constructor fills SvMap, and every later lookup goes through it. These lookups include
 * message decoding, live data, cue and library storage and recall, and subscriptions.
 * ActivateAssignments either adds business-logic assignments to a set or builds a bulk audio
 * subscription message. The choice depends on the overload and on the device manager's
 * SingleAssignments flag. Cue, library and ripple operations hand SvMap to base-class helpers.
 */
using System;
using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources.StaticCueData;
using Galritra;
using Galritra.Data;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Operation System Output Equaliser Sequence Object
    /// </summary>
    public class AutoOpEqObj : Galritra.Objects.AutomationSurfaceObject
    {
        #region SequenceLinkDataArray

        /*  ===================================================================================
            Operational Equaliser Assignement Data Array
            Contains a list of Operational EQ tyle state variables that repeat for each and 
            every Operational EQ Channel
           
            ===================================================================================
        */

        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]{new cSvDataTable(0, 4, "EQ_Bypass", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(23, 4, "EQ_FreqRange", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(1, 4, "HPF_Bypass", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(2, 1,"HPF_Freq", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(3, 4, "LF_Bypass", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(4, 1, "LF_Freq", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(5, 2, "LF_Gain", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(6, 3, "LF_Q", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(7, 4, "LF_Shelf", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5 ,true),
   new cSvDataTable(8, 4, "LMF_Bypass", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(9, 1, "LMF_Freq", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(10, 2, "LMF_Gain", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(11, 3, "LMF_Q", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(12, 4, "HMF_Bypass", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(13, 1, "HMF_Freq", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(14, 2, "HMF_Gain", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(15, 3, "HMF_Q", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5,true),
   new cSvDataTable(16, 4, "HF_Bypass", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(17, 1, "HF_Freq", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(18, 2, "HF_Gain", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5, true),
   new cSvDataTable(19, 3, "HF_Q", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5,true),
   new cSvDataTable(20, 4, "HF_Shelf", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5,true),
   new cSvDataTable(21, 4, "LPF_Bypass", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5,true),
   new cSvDataTable(22, 1, "LPF_Freq", AutoStateVars.eAutomationReplaytypes.ButtonsGroup5,true)
        };
        /* ===================================================================================
            Operational Equaliser Assignement Data Array
            Contains a list of Operational EQ source object and destination object mappings
            that repeat for every Operational EQ Channel (Sequence).
            Each sequence contains entries for all of the SvIdInitTable
           
           ===================================================================================
           */

        public static ushort[,] ChannelLinkData = new ushort[,] { { 35, 0 },
        { 63, 23 },
            { 37, 1 },
            { 38, 2 },
            { 39, 3 },
            { 40, 4 },
            { 41, 5 },
            { 42, 6 },
            { 43, 7 },
            { 45, 8 },
            { 46, 9 },
            { 47, 10 },
            { 48, 11 },
            { 50, 12 },
            { 51, 13 },
            { 52, 14 },
            { 53, 15 },
            { 55, 16 },
            { 56, 17 },
            { 57, 18 },
            { 58, 19 },
            { 59, 20 },
            { 61, 21 },
            { 62, 22 }
        };
        #endregion

        /// <summary>
        /// Backing field for MyDeviceManager; the ActivateAssignments overloads cast it to
        /// CentreSurfaceDm, so the manager passed to the constructor must be of that type for those
        /// calls to succeed.
        /// </summary>
        DeviceManager m_DeviceManager;

        /// <summary>
        /// channelIndex is used here only to resolve the channel name that every state variable
        /// receives; it is not stored, so ActivateAssignments must be given the index again.
        /// </summary>
        public AutoOpEqObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            // The map must exist before the loop below adds to it; its keys are the table IDs cast
            // to AutoOpEqIds.
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds, AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "OpEQSequence";

            int numSvs = SvIdInitTable.Length;

            // The name is resolved once and the same string is passed by reference to every state
            // variable constructor in the loop.
            string channelLinkName = getSystemOutputChannelNames((ushort)channelIndex);
            try
            {

                for (int i = 0; i < numSvs; i++)//Create all of the required SVs for navigation the sequence
                {
                    // Entries whose type matches none of the cases are skipped without error, so
                    // no state variable exists for that ID and later TryGetValue lookups for it
                    // return null.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case (ushort)AutoStateVarsTypes.AutoSvByte:
                            AutoStateVarsByte ssByte = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref  channelLinkName);
                            ushort kk = SvIdInitTable[i].AutoSvID;
                            // Dictionary.Add throws on a repeated ID; the exception leaves the
                            // loop, so entries after the duplicate are never created.
                            this.SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)kk, ssByte);
                            // The table's replay scope becomes the variable's replay mask, which
                            // cue recall can later test against the replayScopeMask passed to
                            // RecallCue.
                            ssByte.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ssByte.Parent = this;
                            break;

                        case (ushort)AutoStateVarsTypes.AutoSvFreq:
                            AutoStateVarsFreq ssFreq = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref  channelLinkName);
                            ushort kf = SvIdInitTable[i].AutoSvID;
                            this.SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)kf, ssFreq);
                            ssFreq.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ssFreq.Parent = this;
                            break;

                        case (ushort)AutoStateVarsTypes.AutoSvGain:
                            AutoStateVarsGain ssGain = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref  channelLinkName);
                            ushort kg = SvIdInitTable[i].AutoSvID;
                            this.SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)kg, ssGain);
                            ssGain.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ssGain.Parent = this;
                            break;

                        case (ushort)AutoStateVarsTypes.AutoSvQ:
                            AutoStateVarsQ ssQ = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref  channelLinkName);
                            ushort kq = SvIdInitTable[i].AutoSvID;
                            this.SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)kq, ssQ);
                            ssQ.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ssQ.Parent = this;
                            break;

                        case (ushort)AutoStateVarsTypes.AutoSvSwitch:
                            AutoStateVarsSwitch ssOnOff = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref  channelLinkName);
                            ushort ks = SvIdInitTable[i].AutoSvID;
                            this.SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)ks, ssOnOff);
                            ssOnOff.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ssOnOff.Parent = this;
                            break;

                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvString:
                            AutoStateVarsString ssString = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref  channelLinkName);
                            ushort kst = SvIdInitTable[i].AutoSvID;
                            this.SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)kst, ssString);
                            ssString.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ssString.Parent = this;
                            break;

                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvTime:
                            AutoStateVarsTime ssTime = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref  channelLinkName);
                            ushort km = SvIdInitTable[i].AutoSvID;
                            this.SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)km, ssTime);
                            ssTime.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ssTime.Parent = this;
                            break;


                    }
                }
            }
            catch (Exception ex)
            {

                // Any failure is logged and swallowed, so construction completes with SvMap
                // holding only the entries created before the exception.
                Logger.Write("CenterSurface Error in AutoOpEqObj");
                Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);

            }
        }
        /// <summary>
        /// Lookup from parameter ID to state variable; every message, cue and live-data path finds
        /// its variable here.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds, AutoStateVars> SvMap;
        public DeviceManager MyDeviceManager
        {
            get { return this.m_DeviceManager; }
            set { this.m_DeviceManager = value; }
        }
        /// <summary>
        /// Appends one assignment per ChannelLinkData row to the caller's set and returns that same
        /// set without activating it, so the caller decides when to call ActivateSet.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet OutputEqAssignments)
        {
            CentreSurfaceDm cs = (CentreSurfaceDm)this.MyDeviceManager;
            // GetLength(0) is the row count of the two-column table, 24 here. Column 0 is the
            // value sent as the first link ID, and column 1 is the local parameter ID.
            int lim = ChannelLinkData.GetLength(0);
            for (int jj = 0; jj < lim; jj++)
                OutputEqAssignments.AddAssignment(getOutputChannelOpEqCltrNames((ushort)channelIndex), getSystemOutputChannelNames((ushort)channelIndex), ChannelLinkData[jj, 0], ChannelLinkData[jj, 1]);
            return OutputEqAssignments;
        }
        /// <summary>
        /// Fills the message header and adds one audio link per row, returning the message unsent.
        /// Unlike the void overload, it also subscribes each matching state variable to its linked
        /// ID.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm cs = (CentreSurfaceDm)this.MyDeviceManager;
            int lim = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = cs.Handle;
            // The destination handle is looked up by the channel name, so it is the
            // channel-specific part of the message; the source handle and server ID come from the
            // device manager.
            bulkAudioMessage.DestHandle = cs.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = cs.DeviceServerID;
            for (var jj = 0; jj < lim; jj++)
            {
                // For row {63, 23}, the link carries 63, this object's handle and 23.
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[jj, 0], this.Handle, ChannelLinkData[jj, 1]));

                AutoStateVars auto;
                // The column-1 value is the SvMap key. Row {63, 23} fetches the variable
                // registered under ID 23, so every column-1 value must have a matching map entry
                // for SubscribeTo to be callable.
                SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)ChannelLinkData[jj, 1], out auto);
                auto.SubscribeTo(ChannelLinkData[jj, 0], bulkAudioMessage.DestHandle);

            }
            return bulkAudioMessage;
        }

        /// <summary>
        /// Chooses the linking style from cs.SingleAssignments and completes it immediately, either
        /// by activating a new assignment set or by sending a bulk message. It does not call
        /// SubscribeTo on the state variables.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            CentreSurfaceDm cs = (CentreSurfaceDm)this.MyDeviceManager;
            int lim = ChannelLinkData.GetLength(0);
            AssignmentSet OutputEqAssignments;


            if (cs.SingleAssignments)// If SingleAssignments is set to true then we need to create business logic assignment sets
            {

                // The set name embeds the channel index, for example "Op EQ Assignments 3". The
                // device manager is cast through object to SurfaceDevice.
                OutputEqAssignments = new AssignmentSet("Op EQ Assignments " + channelIndex.ToString(), (SurfaceDevice)(object)MyDeviceManager);
                for (int jj = 0; jj < lim; jj++)
                    OutputEqAssignments.AddAssignment(getOutputChannelOpEqCltrNames((ushort)channelIndex), getSystemOutputChannelNames((ushort)channelIndex), ChannelLinkData[jj, 0], ChannelLinkData[jj, 1]);

                // Activation happens here, once all rows have been added.
                OutputEqAssignments.ActivateSet();

            }
            else// Else we we need to create individual device to device assignments (Not BL assingnments)
            {
                BulkAudioSubscriptionMsg bulkAudioMessage = new BulkAudioSubscriptionMsg();
                bulkAudioMessage.SrcHandle = cs.Handle;
                bulkAudioMessage.DestHandle = cs.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
                bulkAudioMessage.SourceServerID = cs.DeviceServerID;
   
                for (int jj = 0; jj < lim; jj++)
                {
                    bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[jj, 0], this.Handle, ChannelLinkData[jj, 1]));
                }
                // The message is sent only after all links are added, so the links go out in one
                // bulk message.
                cs.DmSendMessage(bulkAudioMessage);
       
            }
        }


        /// <summary>
        /// Routes state-change and subscribe messages to the state variable for message.SvParamID
        /// and passes other message types to the base handler. Exceptions are reported rather than
        /// rethrown, and the return value is 0 on every path.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Galritra.Messages.Message.eMsgType.eStateChanged:
                        {

                        ushort map = message.SvParamID;

                        AutoStateVars v;
                        // If the ID is not in SvMap, TryGetValue sets v to null and DecodeMessage
                        // receives null.
                        SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)map, out v);

                        DecodeMessage(message, v);

                    }
   
                   
                    break;

                    case Galritra.Messages.Message.eMsgType.eStateSubscribe:
                    {
                        ushort map = message.SvParamID;

                        AutoStateVars v;
                        // Subscribe messages take the same lookup and decode path as state
                        // changes; DecodeMessage is given the message itself, so any difference in
                        // handling rests on its type.
                        SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)map, out v);

                        DecodeMessage(message, v);

                        break;

                    }

                    default:

                        
                        // Message types other than state change and subscribe are not handled
                        // here.
                        base.AutoEntryPointMessage(message);

                        break;
                }



            }
            catch (Exception ex)
            {

                Galritra.Globals.ReportMsgError(ex);

            }

            return 0;
        }

        /// <summary>
        /// Returns null when SvNumber has no entry, because TryGetValue sets the out value to its
        /// default on a miss.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars v;
            SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)SvNumber, out v);
            return v;

        }


        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {

            // Location and replay mask are packed into an object array for the shared base recall
            // routine, which receives the whole map.
            RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask });

        }

        /// <summary>
        /// Gets the Live Audio Data that updates the read only audio data within the LogicInSight
        /// </summary>
        public override string GetLiveData(uint SvID)
        {
         

                // The uint ID is narrowed to ushort before casting to the key enum, so only its
                // low 16 bits select the entry; a missing ID passes null to GetAudioDataFromSV.
                AutoStateVars ssAuto;
                SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds)(ushort)SvID, out ssAuto);
                return GetAudioDataFromSV(ssAuto);
           

        }

        public override string GetAutoXmlTagFromSVid(uint SViD)
        {


            // Searches the static table rather than SvMap, so it works even for entries the
            // constructor skipped. SViD 23 matches the table row whose ID is 23; the row holding
            // "EQ_FreqRange" has 23 as its first constructor value.
            int index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);



            // FindIndex returns -1 when nothing matches, and indexing with -1 throws
            // IndexOutOfRangeException out of this method.
            return SvIdInitTable[index].AutoXmlTag;
        }


        public void StoreCue(StaticCueData.CueSaveType saveType)
        {

            // Saves every mapped variable under the output-channel cue type; entries absent from
            // SvMap are not stored.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.CH_OP_OUTPUT);

        }

        public  void RecallLibraryItem(string fileLocation, string fileName)
        {
               // Uses the same recall routine as RecallCue, but the second array element is a file
               // name string instead of a ulong replay mask.
               RecallCueData(SvMap, new object[] { fileLocation, fileName });
        }


        /// <summary>
        /// Rippled data needs updating and needs to updated custom SV type parameters
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {

            // The enum type argument tells the generic base routine how SvMap is keyed.
            StoreRippleData<StateVariableAuto.StateVariableAutoIDs.AutoOpEqIds>(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }


        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {

            // Library storage uses the same map and channel type as StoreCue, with a caller-chosen
            // folder and file name stem.
            StoreLibraryItem(SvMap, StaticCueData.ChannelType.CH_OP_OUTPUT, fileLocation, fileNameStem);

        }

    }



}
