/*
 * Models the surface side of eight mute-group switches as automation state variables and wires
 * them to the audio racks. The constructor turns each SvIdInitTable row into a typed state
 * variable bound to the shared MuteGroupCtrlDevice, and stores it in SvMap under its ID.
 * ChannelLinkData pairs each of those IDs with a MuteController rack group. ActivateAssignments
 * sends those pairs either as an AssignmentSet or as a bulk subscription message; the overload
 * that takes a message also subscribes each state variable. Incoming data and audio-update
 * messages reach the variable named by their parameter ID, and cue store and recall hand SvMap to
 * the base class.
 */
namespace Etype_CentreSurface
{
    public class AutoMuteGroupCtlObj : Galritra.Objects.AutomationSurfaceObject
    {
        /// <summary>
        /// Backing field for MyDeviceManager. The constructor fills it with the same manager it
        /// passes to the base class, and every ActivateAssignments variant casts it to
        /// CentreSurfaceDm.
        /// </summary>
        private Galritra.Objects.DeviceManager m_DeviceManager = null;

        /// <summary>
        /// The assignment methods cast the manager to CentreSurfaceDm, so it must be one for them
        /// to work; the constructor itself does not check this.
        /// </summary>
        public AutoMuteGroupCtlObj(Galritra.Objects.DeviceManager dm) : base(dm)
        {
            SvMap = new System.Collections.Generic.Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs, Galritra.Objects.AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "MuteGroupControllers";
         
            // Each table row yields one state variable keyed by its AutoSvID. With the current
            // table all eight rows are SVT_SWITCH, so only the switch case runs and SvMap ends
            // with eight entries. A type code with no case here is passed over and gets no entry.
            int Entries = SvIdInitTable.Length;
            try
            {
                for (int i = 0; i < Entries; i++)
                {
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case Galritra.Objects.AutoStateVars.SVT_BYTE:
                            // All variables built here receive the same static MuteGroupCtrlDevice
                            // field by reference. Unlike the per-group object, no index selects a
                            // different device slot.
                            var aSVb = new Galritra.Objects.AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.MuteGroupCtrlDevice);
                            ushort SvIdb = SvIdInitTable[i].AutoSvID;
                            // The ushort ID is cast into the Galritra enum key. Dictionary.Add
                            // throws on a repeated ID, which jumps to the catch below and leaves
                            // the later rows unbuilt.
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvIdb, aSVb);
                            aSVb.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_FREQ:
                            var aSVf = new Galritra.Objects.AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.MuteGroupCtrlDevice);
                            ushort SvIdf = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvIdf, aSVf);
                            aSVf.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_GAIN:
                            var aSVg = new Galritra.Objects.AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.MuteGroupCtrlDevice);
                            ushort SvId = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvId, aSVg);
                            aSVg.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_GROUPLEVEL:
                            // Group-level entries are built as the same gain variable type as
                            // SVT_GAIN; only the table's type code differs.
                            var aSVgl = new Galritra.Objects.AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.MuteGroupCtrlDevice);
                            ushort SvIdgl = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvIdgl, aSVgl);
                            aSVgl.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_SWITCH:
                            var aSVsb = new Galritra.Objects.AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.MuteGroupCtrlDevice);
                            ushort SvIdsb = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvIdsb, aSVsb);
                            aSVsb.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_STRING:
                            var aSVs = new Galritra.Objects.AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.MuteGroupCtrlDevice);
                            ushort SvIds = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvIds, aSVs);
                            aSVs.Parent = this;
                            break;
                        case Galritra.Objects.AutoStateVars.SVT_TIME:
                            var aSVt = new Galritra.Objects.AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref Galritra.Objects.BaseObject.MuteGroupCtrlDevice);
                            ushort SvIdt = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvIdt, aSVt);
                            aSVt.Parent = this;
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure part-way leaves SvMap holding only the rows built before it. The
                // exception is logged, not rethrown, so construction still completes.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("CenterSurface Error in AutoMuteGroupCtlObj");
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Maps each mute-control state variable ID to its object; the message, subscription and
        /// getAutoSV paths all look variables up here.
        /// </summary>
        public System.Collections.Generic.Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs, Galritra.Objects.AutoStateVars> SvMap;

        public Galritra.Objects.DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }        
            set { m_DeviceManager = value; }      
        }      
        // Tables defining subscription any controls
        // Arrays defining control subscriptions
        public static ushort[,] ChannelLinkData = {
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController0, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp1Sv } , 
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController1, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp2Sv } , 
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController2, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp3Sv } , 
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController3, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp4Sv } , 
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController4, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp5Sv } , 
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController5, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp6Sv } , 
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController6, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp7Sv } , 
            { (ushort)CentreSurfaceDm.eAudioRackGroups.MuteController7, (ushort)StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp8Sv } , 
        };

        // Tables define per object static parameters 
        public static cSvDataTable[] SvIdInitTable = {
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp1Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp1Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp2Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp2Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp3Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp3Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp4Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp4Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp5Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp5Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp6Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp6Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp7Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp7Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true),
                        new cSvDataTable((ushort) StateVariable.StateVariableAutoIDs.AutoMuteCtrlGroupIDs.MuteGrp8Sv, Galritra.Objects.AutoStateVars.SVT_SWITCH, "MuteGrp8Sv", (Galritra.Objects.AutoStateVars.eAutomationReplaytypes)StateVariable.StateVariableDefinedReplaytypes.DEFAULT_REPLAY_SCOPE_BITS, true)
        };

        /// <summary>
        /// Pushes the eight ChannelLinkData pairs to the audio side. The manager's
        /// SingleAssignments flag chooses the route: an AssignmentSet activated in one call, or one
        /// BulkAudioSubscriptionMsg sent through the manager.
        /// </summary>
        public void ActivateAssignments()
        {
            // Throws InvalidCastException if the manager is not a CentreSurfaceDm.
            CentreSurfaceDm aMyCentreSurfaceDm = (CentreSurfaceDm)MyDeviceManager;

            // In the single path the manager is cast through object to SurfaceDevice. That detour
            // compiles for any class, but it fails at run time unless the manager really is a
            // SurfaceDevice.
            if (aMyCentreSurfaceDm.SingleAssignments)
            {
                // Create audio assignment object
                Galritra.Objects.AssignmentSet aAssignments = new Galritra.Objects.AssignmentSet("MuteGroupControllers", (Galritra.SurfaceDevice)(object)MyDeviceManager);
                // GetLength(0) counts rows, so Links is 8 here. Column 0 is the rack group and
                // column 1 the state variable ID.
                int Links = ChannelLinkData.GetLength(0);
                for (int i = 0; i < Links; i++)
                {
                    // Every row uses MuteControllerNames[0], so all eight links name one
                    // controller and differ only by group and ID; for example, row 0 links
                    // MuteController0 to MuteGrp1Sv.
                    aAssignments.AddAssignment(Galritra.Objects.BaseObject.MuteGroupCtrlDevice,
                                               Galritra.Objects.BaseObject.MuteControllerNames[0],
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
                // The message source is the manager's handle, while each link added below carries
                // this object's own Handle.
                OutMsg.SrcHandle = aMyCentreSurfaceDm.Handle;
                // Here the destination is looked up by the global audio rack name; the overload
                // that takes a message uses MuteControllerNames[0] instead.
                OutMsg.DestHandle = aMyCentreSurfaceDm.GetAudioHandle(Galritra.Globals.STR_AudioRackName);
                OutMsg.SourceServerID = aMyCentreSurfaceDm.DeviceServerID;
                for (int i = 0; i < Links; i++)
                {
                    OutMsg.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                }
                // Send the assignment commands to audio racks
                aMyCentreSurfaceDm.DmSendMessage(OutMsg);
            }
        }

        /// <summary>
        /// Fills and returns a caller-supplied bulk message without sending it. It replaces the
        /// message's source, destination and server ID, and it also subscribes each state variable,
        /// which the parameterless version does not do.
        /// </summary>
        public Galritra.Messages.BulkAudioSubscriptionMsg ActivateAssignments(Galritra.Messages.BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm aMyCentreSurfaceDm = (CentreSurfaceDm)MyDeviceManager;
            int Links = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = aMyCentreSurfaceDm.Handle;
            bulkAudioMessage.DestHandle = aMyCentreSurfaceDm.GetAudioHandle(Galritra.Objects.BaseObject.MuteControllerNames[0]);
            bulkAudioMessage.SourceServerID = aMyCentreSurfaceDm.DeviceServerID;
            for (int i = 0; i < Links; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                Galritra.Objects.AutoStateVars result;
                // The link ID is a StateVariable enum value cast through ushort into the Galritra
                // enum, so the lookup depends on both enums giving the same numbers. Every link ID
                // currently appears in SvIdInitTable, and the two tables must stay in step for
                // result to be found.
                SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)ChannelLinkData[i, 1], out result);
                // Subscribes the variable to the rack group from column 0, at the destination
                // handle just set, on the main audio server.
                result.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Galritra.Messages.Message.eServerIDs.MAIN_AUDIO_SERVER_ID);
            }
            // Returns the same instance it received, now holding eight more links.
            return bulkAudioMessage;
        }


        /// <summary>
        /// Dispatches by message type: data and audio-update messages go to the state variable
        /// named by their parameter ID, and anything else goes to AutoEntryPointMessage. Returns 0
        /// on every path.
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
                            // Only data messages are cast to DataMsg to read SvParamID; audio
                            // updates read it from the base Message directly.
                            Galritra.Messages.DataMsg objectDataMsg = (Galritra.Messages.DataMsg)message;
                            ParameterID = objectDataMsg.SvParamID;
                            Galritra.Objects.AutoStateVars result;
                            // An ID with no SvMap entry leaves result null, and it is passed to
                            // DecodeMessage as such.
                            SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)ParameterID, out result);
                            DecodeMessage(objectDataMsg, result);
                            break;
                        }
                    case Galritra.Messages.Message.eMsgType.E_MT_AUDIO_UPDATE:
                        ParameterID = message.SvParamID;
                        Galritra.Objects.AutoStateVars result2;
                        SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)ParameterID, out result2);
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
                // Any exception from decoding is reported and swallowed, so the caller still gets
                // 0.
                Galritra.Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the number has no entry, because TryGetValue sets the out value to its
        /// default.
        /// </summary>
        public override Galritra.Objects.AutoStateVars getAutoSV(ushort SvNumber)
        {
            Galritra.Objects.AutoStateVars result;
            SvMap.TryGetValue((Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoMuteCtrlGroupIDs)SvNumber, out result);
            return result;
        }
        /// <summary>
        /// Passes SvMap together with an object array holding the cue location first and the replay
        /// scope mask second.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {            
            base.RecallCueData(SvMap,
                new object[] { cueLocation, replayScopeMask });            
        }

        /// <summary>
        /// Stores every SvMap entry under the AUTOMUTE channel type; the per-group object uses
        /// AUTOMUTEGROUP for the same call.
        /// </summary>
        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            base.StoreCueItem(saveType, SvMap, SharedResources.StaticCueData.ChannelType.AUTOMUTE);
        }

    }
}
