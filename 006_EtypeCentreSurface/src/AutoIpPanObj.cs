namespace Etype_CentreSurface
{
    using Galritra.Data;
    using Galritra.Messages;
    using Galritra.Objects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SharedResources.StaticCueData;
	using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Galritra.Objects.StateVariableAuto;

	public class AutoIpPanObj : AutomationSurfaceObject
	{
        /// <summary>
        /// Holds all the types of state variables declared for this control
        ///  and indexes them by the DIO Object handle number
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoIpPanIDs, AutoStateVars> SvMap = new Dictionary<StateVariableAutoIDs.AutoIpPanIDs, AutoStateVars>();

		public AutoIpPanObj(DeviceManager dm, int channelIndex) :base(dm)
		{
            ushort SvMapType;
            SvMap = new Dictionary<StateVariableAutoIDs.AutoIpPanIDs, AutoStateVars>();
            MyDeviceManager = dm;

            XmlAutoObjTag = "InputPan";

            int svNumberOfEntries = SvIdInitTable.Length;
            try
            {
                // SvMap is filled in SvIdInitTable order, one state variable per row, each tagged
                // with its XML name and parented to this object.
                for (int Index = 0; Index < svNumberOfEntries; Index++)
                {
                    SvMapType = SvIdInitTable[Index].AutoSvType;
                    switch (SvMapType)
                    {
                        case AutoStateVars.VariableTypeDegree:
                            // The channel name array element is passed by reference, not as a
                            // copied string.
                            var tmpDegree = new AutoStateVarsDegree(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort AutoSvDegreeParameter = SvIdInitTable[Index].AutoSvID;
                            // A duplicate ID or an out-of-range channelIndex throws here. The
                            // catch below logs it and returns, leaving SvMap holding only the
                            // entries added before the failure.
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)AutoSvDegreeParameter, tmpDegree);
                            tmpDegree.Parent = this;
                            break;

                        case AutoStateVars.VariableTypeByte:
                            var tmpByte = new AutoStateVarsByte(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex2 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex2, tmpByte);
                            tmpByte.Parent = this;
                            break;

                        case AutoStateVars.VariableTypeFrequency:
                            var tmpFreq = new AutoStateVarsFreq(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex3 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex3, tmpFreq);
                            tmpFreq.Parent = this;
                            break;

                        case AutoStateVars.VariableTypeGain:
                            var tmpGain = new AutoStateVarsGain(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex4 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex4, tmpGain);
                            tmpGain.Parent = this;
                            break;

                        case AutoStateVars.VariableTypePercentage:
                            var tmpPercent = new AutoStateVarsPercentage(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex5 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex5, tmpPercent);
                            tmpPercent.Parent = this;
                            break;

                        case AutoStateVars.VariableTypeQ:
                            var tmpQ = new AutoStateVarsQ(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex6 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex6, tmpQ);
                            tmpQ.Parent = this;
                            break;

                        case AutoStateVars.VariableTypeSwitch:
                            var tmpSwitch = new AutoStateVarsSwitch(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex7 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex7, tmpSwitch);
                            tmpSwitch.Parent = this;
                            break;

                        case AutoStateVars.VariableTypeString:
                            var tmpString = new AutoStateVarsString(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex9 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex9, tmpString);
                            tmpString.Parent = this;
                            break;

                        case AutoStateVars.VariableTypeTime:
                            var tmpTime = new AutoStateVarsTime(SvIdInitTable[Index].AutoXmlTag, ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort tmpIndex10 = SvIdInitTable[Index].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)tmpIndex10, tmpTime);
                            tmpTime.Parent = this;
                            break;

                        default:
                            // An unknown type is logged and skipped, so that SV ID never enters
                            // SvMap and later lookups of it return null.
                            Logger.Write("Invalid TYPE", MelriRa.Properties.ClassSettings.Default.ProcessName);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in AutoIpPanObj");
                Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
		}

        /// <summary>
        /// This constructor leaves SvMap empty and MyDeviceManager unset, so SV lookups return null
        /// until the map is filled elsewhere.
        /// </summary>
        public AutoIpPanObj(DeviceManager dm) : base(dm)
        {
        }

        /// <summary>
        /// Definition of system audio Source and destination parameters
        /// </summary>
        public static ushort[,] ChannelLinkData =
        {
  //           Src-Type        Dest-type
			{ 611 , 9},	// AutomationPanState
            { 607 , 0},	// AutomationLeftRightPanValue
            { 610 , 1},	// AutomationPanSubLeftRight
            { 608 , 2},	// AutomationPanWidth
            { 609 , 3}	// AutomationPanBalance

		};

		/// <summary>
		/// The SV ID in column 1 becomes the SvMap key. IDs must be unique, because SvMap.Add
		/// throws on a duplicate. ChannelLinkData's dest-type column relies on these IDs.
		/// </summary>
		public static cSvDataTable[] SvIdInitTable =
		{
            // SV ID     SV Type     XML file name        Automationtype.       Storable      
            new cSvDataTable(9,     AutoStateVars.VariableTypeSwitch,       "PanState",      AutoStateVars.eAutomationReplaytypes.Crosfade,     true),
			new cSvDataTable(0,     AutoStateVars.VariableTypeDegree,       "PanLeftRight",  AutoStateVars.eAutomationReplaytypes.Crosfade,     true),
			new cSvDataTable(1,     AutoStateVars.VariableTypeDegree,       "SubPanLeftRight",AutoStateVars.eAutomationReplaytypes.Crosfade,    true),
			new cSvDataTable(2,     AutoStateVars.VariableTypePercentage,   "PanWidth",      AutoStateVars.eAutomationReplaytypes.Crosfade,     true),
			new cSvDataTable(3,     AutoStateVars.VariableTypeDegree,       "PanBalance",    AutoStateVars.eAutomationReplaytypes.Crosfade,     true)

		};

        /// <summary>
        /// Device Manager object used to communicate between the shared resources.
        /// </summary>
        public DeviceManager MyDeviceManager { get; set; }

        /// <summary>
        /// Overload for the Activation of assignments to be used by the Custom Application Panel
        /// It takes a reference to the AssignmentSet object passed in by the Application Panel
        /// and uses that to start the audio flow.
        /// Only applicable for FDR Disabled systems.
        /// </summary>
        /// <param name="channelIndex">Channel Index number.</param>
        /// <param name="InputPanAssignments">Assignment Set object passed in by the calling object.</param>
        /// <returns>Returns a reference to the passed in AssignmentSet object populated with this objects audio values.</returns>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputPanAssignments)
        {
            CentreSurfaceDm _dm = (CentreSurfaceDm)MyDeviceManager;
            // ChannelLinkData has one row per pan parameter, so ItemCount is 5 and one assignment
            // is added per row.
            int ItemCount = ChannelLinkData.GetLength(0);

            // Add assignments to supplied assignment Set
            for (int Index = 0; Index < ItemCount; Index++)
            {
                // The caller's set is filled but not activated here. Activating it is left to the
                // caller.
                InputPanAssignments.AddAssignment(InputChannelIpPanCltrNames[channelIndex], SystemInputChannelNames[channelIndex], ChannelLinkData[Index, 0], ChannelLinkData[Index, 1]);
            }
            return InputPanAssignments;
        }

        /// <summary>
        /// Overload for the Activation of assignments to be used by the Custom Application Panel.
        /// This works for systems that have the FDR built and enabled. This version works in with
        /// the FDR disabled and passes a single big audio subscription message to the Device Manager.
        /// </summary>
        /// <param name="channelIndex">Channel Index number.</param>
        /// <param name="bulkAudioMessage">Empty ref to the Audio Message Obj passed in by the calling object.</param>
        /// <returns>Returns a reference to the passed in BulkAudioSubscriptionMsg object populated with this objects audio values.</returns>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm _dm = (CentreSurfaceDm)MyDeviceManager;
            int ItemCount = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = _dm.Handle;
            // DestHandle must be set before the loop because SubscribeTo below reads it for every
            // link.
            bulkAudioMessage.DestHandle = _dm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = _dm.DeviceServerID;

            for (int i = 0; i < ItemCount; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                AutoStateVars _audioSV;
                // Column 1 of ChannelLinkData is used as the SvMap key, so every dest-type value
                // must match an SV ID in SvIdInitTable (9, 0, 1, 2 and 3 today). If one has no
                // match, TryGetValue leaves _audioSV null and the next line throws.
                SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs)ChannelLinkData[i, 1], out _audioSV);
                // Each state variable is subscribed to its source parameter from column 0, e.g.
                // row { 607, 0 } subscribes the PanLeftRight SV to source 607.
                _audioSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
            }
            return bulkAudioMessage;
        }

        /// <summary>Method for the activation of assignments to be used by the Custom Application Panel
        /// Only applicable for FDR Disabled systems.</summary>
        /// <param name="channelIndex">Channel Index number.</param>
        /// <remarks>This version of the method will generate an assignment set and activate it.</remarks>
        public void ActivateAssignments(int channelIndex)
        {
            CentreSurfaceDm _dm = (CentreSurfaceDm)MyDeviceManager;
            AssignmentSet InputPanAssignments;
            int ItemCount;
            // SingleAssignments chooses between an AssignmentSet activated at once and one bulk
            // subscription message sent through the device manager.
            if (_dm.SingleAssignments == true)
            {
                InputPanAssignments = new AssignmentSet("Pan Assignments " + channelIndex.ToString(), (Galritra.SurfaceDevice)MyDeviceManager);
                ItemCount = ChannelLinkData.GetLength(0);
                for (int Index = 0; Index < ItemCount; Index++)
                {
                    InputPanAssignments.AddAssignment(InputChannelIpPanCltrNames[channelIndex], SystemInputChannelNames[channelIndex], ChannelLinkData[Index, 0], ChannelLinkData[Index, 1]);
                }
                InputPanAssignments.ActivateSet();
            }
            else
            {
                int ItemCount1 = ChannelLinkData.GetLength(0);

                BulkAudioSubscriptionMsg bulkAudioMessage = new BulkAudioSubscriptionMsg();
                bulkAudioMessage.SrcHandle = _dm.Handle;
                bulkAudioMessage.DestHandle = _dm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
                bulkAudioMessage.SourceServerID = _dm.DeviceServerID;

                // Unlike the BulkAudioSubscriptionMsg overload, this path adds the links but does
                // not call SubscribeTo on the state variables.
                for (int i = 0; i < ItemCount1; i++)
                {
                    bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                }
                // The message is sent here, whereas the bulk overload returns it to the caller to
                // send.
                _dm.DmSendMessage(bulkAudioMessage);
            }
        }

        /// <summary>Entry point for all the messages directed to this object/class</summary>
        /// <param name="message">The message we are receiving</param>
        /// <returns>Not currently used, set at zero</returns>
        public override ushort EntryPointMessage(Message message)
        {
            ushort SvNumber = 0;
            try
            {
                AutoStateVars Sv;
                switch (message.MessageType)
                {
                    case Message.eMsgType.AudioSubscription:
                        SvNumber = message.SvParamID;
                        // An ID with no entry gives a null Sv, which is still handed to
                        // DecodeMessage.
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs)SvNumber, out Sv);
                        DecodeMessage(message, Sv);
                        break;

                    case Message.eMsgType.DataMessageExtended:
                        // A DataMessageExtended is expected to be a DataMsg. Any other type makes
                        // this cast throw, and the exception is reported by the catch below.
                        DataMsg TempMsg = (DataMsg)message;
                        SvNumber = TempMsg.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs)SvNumber, out Sv);
                        DecodeMessage(TempMsg, Sv);
                        break;

                    default:
                        // Message types other than audio and extended data go to the shared
                        // automation handler.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception Ex)
            {
                // Exceptions are reported and swallowed, so the caller always gets 0 whether
                // decoding worked or not.
                Galritra.Globals.ReportMsgError(Ex);
            }
            return 0;
        }

        /// <summary>
        /// Returns a reference to the State Variable at the location indicated
        /// by the SvNumber
        /// </summary>
        /// <param name="SvNumber">State Variable number to locate</param>
        /// <returns></returns>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars Sv;
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs)SvNumber, out Sv);
            // Returns null when SvNumber has no entry in SvMap.
            return Sv;
        }

        /// <param name="cueLocation">XML or database table path and file name</param>
        /// <param name="replayScopeMask">The scope mask from the cue</param>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Only state variables present in SvMap take part in the recall, filtered by
            // replayScopeMask.
            RecallCueData<StateVariableAutoIDs.AutoIpPanIDs>(this.SvMap, cueLocation, replayScopeMask);
        }

        /// <summary>
        /// Takes the StateVariable ID to locate the XmlTag associated and returns that.
        /// Used to parse the CueData.
        /// </summary>
        /// <param name="SViD">ID of state variable to get the tag of</param>
        /// <returns></returns>
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // FindIndex returns -1 when SViD is not in the table, and indexing with -1 throws
            // IndexOutOfRangeException. Callers must pass an ID from SvIdInitTable.
            int tmpSvCount = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[tmpSvCount].AutoXmlTag;
        }

        /// <summary>
        /// Takes the ScopeStore message data goes through the map of the state variables for 
        /// the auto object and calls the 'store cue data' method.
        /// </summary>
        /// <param name="saveType">The type of cue to save and thus the scoping to be applied</param>
        public void StoreCue(CueSaveType saveType)
        {
            // Every SvMap entry is offered for storing. All rows in SvIdInitTable are marked
            // storable.
            StoreCueItem<StateVariableAutoIDs.AutoIpPanIDs>(saveType, this.SvMap, ChannelType.Standard);
        }

        /// <summary>
        /// Take the Handle/SV ID passed in get the SV and send back the appropriate 
        /// data string from the real time current audio data.
        /// </summary>
        /// <param name="SvID">Handle/ID of the SV to look up</param>
        /// <returns>Returns the data string based on the cont type.</returns>
        public override String GetLiveData(UInt32 SvID)
        {
            // Get the state variable that was passed in
            AutoStateVars Sv;
            // Only the low 16 bits of SvID are kept, e.g. 65539 (0x10003) looks up ID 3
            // (PanBalance).
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs)(ushort)SvID, out Sv);
            // An unknown ID gives a null Sv, which is passed on as is.
            return GetAudioDataFromSV(Sv);
        }

        /// <summary>
        /// Calls the appropriate method to save the specific ripple data for this object.
        /// </summary>
        /// <param name="SourceParameterList">The list of ripple parameters to save from</param>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, String fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData<StateVariableAutoIDs.AutoIpPanIDs>(this.SvMap, SourceParameterList, fileLocation, myCueMaster);
        }
    }
}
