/*
 * Models one mute group as three automation state variables (an assignment block, a name and a
 * channel indicator), each bound to the AutoMuteGroup slot chosen by the constructor's index. The
 * constructor builds them from SvIdInitTable into SvMap, and ChannelLinkData pairs each one with a
 * numeric audio-side parameter. The public ActivateAssignments overload fills a bulk subscription
 * message aimed at MuteControllerNames[index + 2] and subscribes each variable. Two private
 * overloads build an AssignmentSet or send their own message. Incoming data and audio-update
 * messages reach the variable named by their parameter ID, and cue store and recall pass SvMap to
 * the base class.
 */
namespace Etype_CentreSurface
{
    #region cAutoMute
    public class AutoMuteGrouplObj : Galritra.Objects.AutomationSurfaceObject
    {
        /// <summary>
        /// Backing field for MyDeviceManager, set from the constructor's dm. The
        /// ActivateAssignments methods cast it to CentreSurfaceDm, which throws if it is another
        /// manager type.
        /// </summary>
        private Galritra.Objects.DeviceManager m_DeviceManager = null;

        /// <summary>
        /// muteindex picks the AutoMuteGroup element every state variable is bound to. An index
        /// outside that array throws on the first row inside the try; the error is only logged, and
        /// SvMap is left empty.
        /// </summary>
        public AutoMuteGrouplObj(Galritra.Objects.DeviceManager dm, int muteindex) : base(dm)
        {
            SvMap = new System.Collections.Generic.Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs, Galritra.Objects.AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "MuteGroup";

            // The table has three rows, of types SVT_BLOCK, SVT_STRING and SVT_BYTE. Only those
            // three cases run, and SvMap ends with three entries; the other cases apply only if
            // the table changes.
            int Entries = SvIdInitTable.Length;
            try
            {
                for (int i = 0; i < Entries; i++)
                {
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case Galritra.Objects.AutoStateVars.SVT_BLOCK:
                            // Bound by ref to AutoMuteGroup[muteindex], so objects built with
                            // different indexes refer to different elements of the same static
                            // array.
                            var aSVbk = new Galritra.Objects.AutoStateVarsBlock(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            // Block variables get a two-byte buffer for each direction, assigned
                            // after construction.
                            aSVbk.DataFromAudio = new byte[2];
                            aSVbk.DataToAudio = new byte[2];
                            ushort SvIdbk = SvIdInitTable[i].AutoSvID;
                            // Dictionary.Add throws on a repeated ID, which jumps to the catch and
                            // leaves the later rows unbuilt.
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvIdbk, aSVbk);
                            aSVbk.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_BYTE:
                            var aSVb = new Galritra.Objects.AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            ushort SvIdb = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvIdb, aSVb);
                            aSVb.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_FREQ:
                            var aSVf = new Galritra.Objects.AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            ushort SvIdf = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvIdf, aSVf);
                            aSVf.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_GAIN:
                            var aSVg = new Galritra.Objects.AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            ushort SvId = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvId, aSVg);
                            aSVg.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_GROUPLEVEL:
                            // Group-level entries reuse the gain variable type; only the table's
                            // type code tells them apart.
                            var aSVgl = new Galritra.Objects.AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            ushort SvIdgl = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvIdgl, aSVgl);
                            aSVgl.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_SWITCH:
                            var aSVsb = new Galritra.Objects.AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            ushort SvIdsb = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvIdsb, aSVsb);
                            aSVsb.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_STRING:
                            var aSVs = new Galritra.Objects.AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            ushort SvIds = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvIds, aSVs);
                            aSVs.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_TIME:
                            var aSVt = new Galritra.Objects.AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.AutoMuteGroup[muteindex]);
                            ushort SvIdt = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvIdt, aSVt);
                            aSVt.Parent = this;
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged and not rethrown, so the object is still constructed with
                // whatever SvMap held at that point.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Keyed by the AutoMuteGroupCtrlGroupIDs enum; every lookup below casts a ushort into that
        /// key.
        /// </summary>
        public System.Collections.Generic.Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs, Galritra.Objects.AutoStateVars> SvMap;
        public Galritra.Objects.DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }          
             set { m_DeviceManager = value; }        
        }        
        
        // Tables defining subscription any controls
        // Arrays defining control subscriptions
        public static ushort[,] ChannelLinkData = {
            { 1, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs.AssignmentBlock } ,
            { 0, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs.Name } ,
            { 2, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs.AssignChannelInd } , 
        };
         
        // Tables define per object static parameters 
        public static cSvDataTable[] SvIdInitTable = {
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs.AssignmentBlock, Galritra.Objects.AutoStateVars.SVT_BLOCK, "MuteAssignementBlock", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs.Name, Galritra.Objects.AutoStateVars.SVT_STRING, "MuteName", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs.AssignChannelInd, Galritra.Objects.AutoStateVars.SVT_BYTE, "MuteAssignChannelInd", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true) 
        };


        /// <summary>
        /// Appends the three ChannelLinkData links for group Index to an existing set and returns
        /// that same set, without activating it. The controller name is offset by two: Index 0 uses
        /// MuteControllerNames[2], and Index 3 uses MuteControllerNames[5].
        /// </summary>
        private Galritra.Objects.AssignmentSet ActivateAssignments(int Index, Galritra.Objects.AssignmentSet Assignments)
        {
            CentreSurfaceDm aMyCentreSurfaceDm = (CentreSurfaceDm)MyDeviceManager;
            // Links is 3, one per row. Column 0 is the audio-side parameter number and column 1
            // the state variable ID.
            int Links = ChannelLinkData.GetLength(0);
            for (int i = 0; i < Links; i++)
            {
                Assignments.AddAssignment(Galritra.Objects.BaseObject.AutoMuteGroup[Index],
                                            Galritra.Objects.BaseObject.MuteControllerNames[2 + Index],
                                            ChannelLinkData[i, 0],
                                            ChannelLinkData[i, 1]);
            }
            return Assignments;
        }
      

        /// <summary>
        /// Works per input channel. The single path names entries from InputChannelIpGainCltrNames
        /// and SystemInputChannelNames at channelIndex, and the bulk path sends to the handle of
        /// that input channel name, so channelIndex must be valid for those arrays.
        /// </summary>
        private void ActivateAssignments(int channelIndex)
        {
            CentreSurfaceDm aMyCentreSurfaceDm = (CentreSurfaceDm)MyDeviceManager;
            
            // SingleAssignments selects between activating an AssignmentSet and sending one
            // BulkAudioSubscriptionMsg through the manager.
            if (aMyCentreSurfaceDm.SingleAssignments)
            {
                // Create audio assignment object
                Galritra.Objects.AssignmentSet aAssignments = new Galritra.Objects.AssignmentSet("IP Gain Assignments " + channelIndex.ToString(), (Galritra.SurfaceDevice)(object)MyDeviceManager);
                int Links = ChannelLinkData.GetLength(0);
                for (int i = 0; i < Links; i++)
                {
                    aAssignments.AddAssignment(Galritra.Objects.BaseObject.InputChannelIpGainCltrNames[channelIndex],
                                                Galritra.Objects.BaseObject.SystemInputChannelNames[channelIndex],
                                                ChannelLinkData[i, 0],
                                                ChannelLinkData[i, 1]);
                }
                // Send the assignment commands to audio racks
                aAssignments.ActivateSet();
            }
            else
            {
                int Links = ChannelLinkData.GetLength(0);
                Galritra.Messages.BulkAudioSubscriptionMsg OutMsg = new Galritra.Messages.BulkAudioSubscriptionMsg();
                OutMsg.SrcHandle = aMyCentreSurfaceDm.Handle;
                // The destination handle comes from the input channel name, not from a mute
                // controller name as in the public overload.
                OutMsg.DestHandle = aMyCentreSurfaceDm.GetAudioHandle(Galritra.Objects.BaseObject.SystemInputChannelNames[channelIndex]);
                OutMsg.SourceServerID = aMyCentreSurfaceDm.DeviceServerID;
                for (int i = 0; i < Links; i++)
                {
                    // Each link carries this object's own Handle, while the message source is the
                    // manager's handle.
                    OutMsg.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                }
                // Send the assignment commands to audio racks
                aMyCentreSurfaceDm.DmSendMessage(OutMsg);
            }
        }

        /// <summary>
        /// Fills and returns a caller-supplied bulk message without sending it, and replaces its
        /// source, destination and server ID. Index picks the controller two places on; for
        /// example, Index 1 targets MuteControllerNames[3].
        /// </summary>
        public Galritra.Messages.BulkAudioSubscriptionMsg ActivateAssignments(int Index, Galritra.Messages.BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm aMyCentreSurfaceDm = (CentreSurfaceDm)MyDeviceManager;
            int Links = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = aMyCentreSurfaceDm.Handle;
            bulkAudioMessage.DestHandle = aMyCentreSurfaceDm.GetAudioHandle(Galritra.Objects.BaseObject.MuteControllerNames[Index + 2]);
            bulkAudioMessage.SourceServerID = aMyCentreSurfaceDm.DeviceServerID;
            for (int i = 0; i < Links; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                Galritra.Objects.AutoStateVars result;
                // The column 1 ID is cast through ushort from the StateVariable enum into the
                // Galritra enum. All three IDs appear in SvIdInitTable, so the lookup finds an
                // entry only while the two tables stay in step and both enums give the same
                // numbers.
                SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)ChannelLinkData[i, 1], out result);
                // Subscribes each variable to its audio-side parameter, at the controller handle
                // just set, on the main audio server.
                result.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Galritra.Messages.Message.eServerIDs.MAIN_AUDIO_SERVER_ID);
            }
            // Returns the same instance that was passed in, now holding three more links.
            return bulkAudioMessage;
        }


        /// <summary>
        /// Routes data and audio-update messages to the state variable for their SvParamID and
        /// passes other types to AutoEntryPointMessage. Returns 0 on every path.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            ushort ParameterID = 0;
            try
            {                   
                // Receive and decode audio update messages/subscribed messages from devices
                switch (message.MessageType)
                {
                    case Galritra.Messages.Message.eMsgType.E_MT_DATA:
                        {
                            // Only data messages are cast to DataMsg; audio updates read SvParamID
                            // from the base Message.
                            Galritra.Messages.DataMsg objectDataMsg = (Galritra.Messages.DataMsg)message;
                            ParameterID = objectDataMsg.SvParamID;
                            Galritra.Objects.AutoStateVars result;
                            SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)ParameterID, out result);
                            DecodeMessage(objectDataMsg, result);
                            break;
                        }
                    case Galritra.Messages.Message.eMsgType.E_MT_AUDIO_UPDATE:
                        ParameterID = message.SvParamID;
                        Galritra.Objects.AutoStateVars result2;
                        SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)ParameterID, out result2);
                        DecodeMessage(message, result2);
                        break;
                    default:
                        {
                            // Unknown Msg to process
                            // send to parent object
                            AutoEntryPointMessage(message);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions during decoding are reported and swallowed, so the caller still
                // receives 0.
                Galritra.Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns null for a number with no entry, because TryGetValue leaves the out value at its
        /// default.
        /// </summary>
        public override Galritra.Objects.AutoStateVars getAutoSV(ushort SvNumber)
        {
            Galritra.Objects.AutoStateVars result;
            SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteGroupCtrlGroupIDs)SvNumber, out result);
            return result;
        }
        /// <summary>
        /// The base method gets SvMap plus an object array holding the cue location first and the
        /// replay scope mask second.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {            
            base.RecallCueData(SvMap,
                new object[] { cueLocation, replayScopeMask });            
        }

        /// <summary>
        /// Stores every SvMap entry under the AUTOMUTEGROUP channel type, while the controller
        /// object uses AUTOMUTE for the same call.
        /// </summary>
        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            base.StoreCueItem(saveType, SvMap, SharedResources.StaticCueData.ChannelType.AUTOMUTEGROUP);
        }
                
    }
    #endregion
}
