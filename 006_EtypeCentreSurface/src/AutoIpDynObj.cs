/*
 * Keeps the automation state for one input channel's dynamics section: the chain EQ, gate and
 * compressor parameters. The constructor walks SvIdInitTable and builds one typed state variable
 * per entry, keyed by ID in SvMap. The ActivateAssignments overloads then link each row of
 * ChannelLinkData, an audio controller ID paired with a state variable ID, to the channel's audio.
 * They do this through an assignment set or a bulk audio subscription message. After that,
 * incoming data messages are routed through SvMap to the matching state variable, and the cue,
 * library and ripple methods hand the whole SvMap to generic helpers in the base class.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Galritra.Data;
using Galritra.Objects;
using static Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using Galritra.Messages;
using SharedResources;
using static SharedResources.StaticCueData;
using System.Linq;
using System.Windows.Controls;
using Galritra.Objects.StateVariableAuto;
using CyneVex;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Automation Surface Automation class for Input Dynamics (Chain EQ, Gate, Compressor)
    /// </summary>
    public class AutoIpDynObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Backing field for MyDeviceManager; the constructor sets it and the ActivateAssignments
        /// overloads cast it to CentreSurfaceDm.
        /// </summary>
        private DeviceManager m_DeviceManager;

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoIpDynObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            // SvMap must exist before the loop below adds to it; everything else in the class
            // reads state variables only through this dictionary.
            SvMap = new Dictionary<AutoIpDynIds, AutoStateVars>();
            MyDeviceManager = dm;
            // Tag under which this object's data is grouped in XML cue and library files.
            XmlAutoObjTag = "DynSequence";

            // The loop is driven by the table's length, so adding a row to SvIdInitTable is enough
            // to create and register a new state variable here.
            var NumberOfSvs = SvIdInitTable.Length;
            // Any exception is logged and swallowed, so construction still succeeds. SvMap then
            // holds only the entries added before the failure. A repeated AutoSvID in the table
            // makes Dictionary.Add throw, and every later row is skipped.
            try
            {
                for (var i = 0; i < NumberOfSvs; i++)
                {
                    // Chooses the concrete state variable class from the row's type code; a type
                    // code with no matching case adds nothing to SvMap.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case (ushort)AutoStateVarsTypes.AutoSvByte:
                            {
                                // Each state variable gets its XML tag and the channel's system
                                // input name, so every channel's variables are tied to that
                                // channel.
                                var sv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                // The replay mask copied from the table decides how this variable
                                // is replayed on recall; setting Parent lets the variable refer
                                // back to this object.
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;
                            case (ushort)AutoStateVarsTypes.AutoSvFreq:
                            {
                                var sv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;
                            case (ushort)AutoStateVarsTypes.AutoSvGain:
                            {
                                var sv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;
                            case (ushort)AutoStateVarsTypes.AutoSvRatio:
                            {
                                var sv = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;
                            case (ushort)AutoStateVarsTypes.AutoSvQ:
                            {
                                var sv = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;
                            case (ushort)AutoStateVarsTypes.AutoSvSwitch:
                            {
                                var sv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;
                            case (ushort)AutoStateVarsTypes.AutoSvTime:
                            {
                                var sv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;
                            case (ushort)AutoStateVarsTypes.AutoSvString:
                            {
                                var sv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                var svId = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoIpDynIds)svId, sv);
                                sv.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                sv.Parent = this;
                            }
                            break;                      
                    }
                }
            }
            catch (Exception ex)
            {
                // Both lines go to the Enterprise Library logger; the second includes the full
                // exception text and the process name from settings.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("CenterSurface Error in AutoIpDynObj");
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex),
                   MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Maps each dynamics parameter ID to its state variable. It is filled once by the
        /// constructor and read by message routing, subscription, cue, library, ripple and
        /// live-data methods.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoIpDynIds, AutoStateVars> SvMap;

        /// <summary>
        /// Return the DeviceManager
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set {m_DeviceManager = value; }
        }


        /// <summary>
        /// Create and activate the necessary assignments
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputDynAssignments)
        {
            // Casting to CentreSurfaceDm throws if the device manager is of another type.
            var DM = (CentreSurfaceDm)MyDeviceManager; //downcast

            //Input Dynamics Automation
            var NumberOfLinks = ChannelLinkData.GetLength(0);
            // Adds one assignment per link row from the channel's dynamics controller name to its
            // system input name. It does not activate the set, and it returns the caller's set so
            // several channels can fill one set before it is activated elsewhere.
            for (int i = 0; i < NumberOfLinks; i++)
            {
                InputDynAssignments.AddAssignment(BaseObject.InputChannelIpDynCltrNames[channelIndex], SystemInputChannelNames[channelIndex],
                    ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
            }

            return InputDynAssignments;
        }

        /// <summary>
        /// Activates this channel's links directly, by one of two routes chosen by the device
        /// manager's SingleAssignments flag.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            var dm = (CentreSurfaceDm)MyDeviceManager;
            // When SingleAssignments is set, the channel gets its own named set, such as "Dyn
            // Assignments 3" for channel 3. The set is activated at once and the bulk message
            // route below is skipped.
            if (dm.SingleAssignments)
            {
                var myDynAssignments = new AssignmentSet("Dyn Assignments " + channelIndex, dm);//create new assignment set
                var numberOfLinks = ChannelLinkData.GetLength(0);

                for (int i = 0; i < numberOfLinks; i++)
                {
                    myDynAssignments.AddAssignment(BaseObject.InputChannelIpDynCltrNames[channelIndex],
                        BaseObject.SystemInputChannelNames[channelIndex], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
                }
                myDynAssignments.ActivateSet();
                return;
            }

            // Otherwise every link is packed into a single BulkAudioSubscriptionMsg and sent in
            // one DmSendMessage call.
            var numLinks = ChannelLinkData.GetLength(0);

            var bulkAudioMessage = new BulkAudioSubscriptionMsg(); //need to create new to add audio links
            bulkAudioMessage.SrcHandle = dm.Handle;
            // The destination is the audio handle looked up from the channel's system input name.
            bulkAudioMessage.DestHandle = dm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = dm.DeviceServerID; //using a atereote handle means that we have to set ServerID
            for (ushort i = 0; i < numLinks; i++)
            {
                // Each link carries the audio controller ID (column 0), this object's Handle and
                // the state variable ID (column 1), so replies can be routed back here by
                // SvParamID.
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0],
                    Handle, ChannelLinkData[i, 1]));
            }
            dm.DmSendMessage(bulkAudioMessage);
        }
        
        /// <summary>
        /// Fills a message supplied by the caller instead of sending one, and also subscribes each
        /// state variable. The caller sends the returned message. Its source, destination and
        /// server ID are overwritten with this channel's values.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            var dm = (CentreSurfaceDm)MyDeviceManager;
            var numLinks = ChannelLinkData.GetLength(0);

            bulkAudioMessage.SrcHandle = dm.Handle;
            // DestHandle has to be set before the loop, because each SubscribeTo call below uses
            // it.
            bulkAudioMessage.DestHandle = dm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = dm.DeviceServerID; //using a atereote handle means that we have to set ServerID

            for (ushort i = 0; i < numLinks; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0],
                    Handle, ChannelLinkData[i, 1]));
                // Column 1 of the row gives the SvMap key; for example, the Gate_Depth row
                // subscribes the Gate_Depth variable to the inputDRE_Gate_Depth controller.
                SvMap.TryGetValue((AutoIpDynIds)ChannelLinkData[i, 1],out AutoStateVars sv);
                sv.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
            }
            return bulkAudioMessage;
        }

        /// <summary>
        /// Handle incoming messages.
        /// </summary>
        /// <param name="message"></param>
        public override ushort EntryPointMessage(Message message)
        {
            // Any exception thrown while routing or decoding is passed to ReportMsgError and does
            // not propagate.
            try
            {
                switch (message.MessageType)
                {
                    // Float data and plain data messages are handled the same way: SvParamID is
                    // cast to an AutoIpDynIds key and the message is decoded into that state
                    // variable.
                    case Message.eMsgType.DataFloatMsg:
                        {
                            ushort svId = message.SvParamID;
                            // For an ID not in SvMap, TryGetValue leaves sv null, and that null is
                            // what DecodeMessage receives.
                            SvMap.TryGetValue((AutoIpDynIds)svId, out AutoStateVars sv);
                            DecodeMessage(message, sv);
                        }
                        break;
                    case Message.eMsgType.DataMsg:
                        {
                            ushort svId = message.SvParamID;
                            SvMap.TryGetValue((AutoIpDynIds)svId, out AutoStateVars sv);
                            DecodeMessage(message, sv);
                        }
                        break;
                    default:
                        // Every other message type goes to the base class's automation handler.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Galritra.Globals.ReportMsgError(ex);
            }

            // Returns 0 in every case, including after an exception.
            return 0;
        }

        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            // Returns null for an ID that has no state variable.
            SvMap.TryGetValue((AutoIpDynIds)SvNumber, out var sv);
            return sv;
        }

        public void RecallCue(string cueLocation, UInt64 replayScopeMask)
        {
            // The cue path and scope mask are packed into an object array for the generic recall
            // helper. The scope mask is a 64-bit value, so it can be set against each variable's
            // SvReplayMask.
            RecallCueData<AutoIpDynIds>(SvMap, new object[] { cueLocation, replayScopeMask });

        }
        public void StoreCue(CueSaveType saveType)
        {
            // Stores all of SvMap as one cue item under ChannelType.DRE.
            StoreCueItem<AutoIpDynIds>(saveType,SvMap, ChannelType.DRE);
        }

        public void RecallLibraryItem(string fileLocation, string fileName,List<string> tagList = null)
        {
            // Uses the same generic recall helper as RecallCue, but with a three-item argument
            // array: the file location, the file name and an optional tag list, which may be null.
            RecallCueData<AutoIpDynIds>(SvMap, new object[] { fileLocation, fileName,tagList });
        }

        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {
            // Saves SvMap as a library item of ChannelType.DRE, named from the given file name
            // stem.
            StoreLibraryItem<AutoIpDynIds>(SvMap, ChannelType.DRE, fileLocation, fileNameStem);
        }

        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // Searches the table by ID. If no row matches, FindIndex returns -1 and the indexing
            // on the next line throws IndexOutOfRangeException.
            var svIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[svIndex].AutoXmlTag;
        }

        public override string GetLiveData(uint SvID)
        {
            // The uint ID is cut to ushort before lookup, so only the low 16 bits count; for
            // example, 0x10005 looks up the same entry as 5.
            SvMap.TryGetValue((AutoIpDynIds)(ushort)SvID, out var sv);
            return GetAudioDataFromSV(sv);
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            // Hands SvMap and the ripple parameter list to the generic ripple helper in the base
            // class, together with the cue file location and cue master.
            StoreRippleData<AutoIpDynIds>(SvMap,SourceParameterList, fileLocation, myCueMaster);
        }

        /// <summary>
        /// Each row pairs an audio controller ID (column 0) with a state variable ID (column 1).
        /// The ActivateAssignments overloads use every row, in order, with GetLength(0) as the row
        /// count, which is 19 here. Each column 1 value must be a key in SvMap.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,]
        {
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Freq1 , (ushort)AutoIpDynIds.Chain_Freq },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_CutBoost1 , (ushort)AutoIpDynIds.Chain_CutBoost },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Q1 , (ushort)AutoIpDynIds.Chain_Q },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_InOut1 , (ushort)AutoIpDynIds.Chain_InOut},
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Shelf1, (ushort)AutoIpDynIds.Chain_Shelf },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_HIGH_Shelf, (ushort)AutoIpDynIds.Chain_HIGH_Shelf },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Gate_InOut , (ushort)AutoIpDynIds.Gate_InOut },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Gate_DoubleThresholdLevel , (ushort)AutoIpDynIds.Gate_Threshold },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Gate_AttackTime , (ushort)AutoIpDynIds.Gate_AttackTime },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Gate_ReleaseTime, (ushort)AutoIpDynIds.Gate_ReleaseTime },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Gate_HoldTime , (ushort)AutoIpDynIds.Gate_HoldTime },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Gate_Depth , (ushort)AutoIpDynIds.Gate_Depth },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Compressor_InOut , (ushort)AutoIpDynIds.Compressor_InOut },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Compressor_ThresholdLevel , (ushort)AutoIpDynIds.Compressor_ThresholdLevel },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Compressor_AttackTime , (ushort)AutoIpDynIds.Compressor_AttackTime},
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Compressor_Ratio , (ushort)AutoIpDynIds.Compressor_Ratio},
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Compressor_Vintage, (ushort)AutoIpDynIds.Compressor_Vintage },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Compressor_ReleaseTime, (ushort)AutoIpDynIds.Compressor_ReleaseTime },
            {(ushort) AutoIpDynAudioControllerIds.inputDRE_Compressor_MakeUpGain , (ushort)AutoIpDynIds.Compressor_MakeUpGain },
        };

        /// <summary>
        /// Each entry gives a state variable ID, its type code, its XML tag, its replay type and a
        /// flag. The constructor builds SvMap from these rows, and GetAutoXmlTagFromSVid searches
        /// them by ID. IDs must not repeat, because the constructor adds each one to a dictionary.
        /// Compressor_Ratio is the only entry whose replay type is Min; all the others use
        /// OverRideSingle.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
        {
            new cSvDataTable ((ushort) AutoIpDynIds.Chain_Freq, (ushort) AutoStateVarsTypes.AutoSvFreq , "Chain_Freq",
                    (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Chain_CutBoost , (ushort) AutoStateVarsTypes.AutoSvGain , "Chain_CutBoost",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Chain_Q, (ushort) AutoStateVarsTypes.AutoSvQ , "Chain_Q",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Chain_InOut ,(ushort) AutoStateVarsTypes.AutoSvSwitch, "Chain_InOut",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Chain_Shelf, (ushort) AutoStateVarsTypes.AutoSvSwitch , "Chain_Shelf",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Chain_HIGH_Shelf , (ushort) AutoStateVarsTypes.AutoSvSwitch, "Chain_HIGH_Shelf",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Gate_InOut , (ushort) AutoStateVarsTypes.AutoSvSwitch, "Gate_InOut",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Gate_Threshold , (ushort) AutoStateVarsTypes.AutoSvGain, "Gate_Threshold",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Gate_AttackTime , (ushort) AutoStateVarsTypes.AutoSvTime, "Gate_AttackTime",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Gate_ReleaseTime, (ushort) AutoStateVarsTypes.AutoSvTime, "Gate_ReleaseTime",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Gate_HoldTime, (ushort) AutoStateVarsTypes.AutoSvTime, "Gate_HoldTime",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Gate_Depth , (ushort) AutoStateVarsTypes.AutoSvGain, "Gate_Depth",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_InOut , (ushort) AutoStateVarsTypes.AutoSvSwitch, "Compressor_InOut",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_ThresholdLevel, (ushort) AutoStateVarsTypes.AutoSvGain, "Compressor_ThresholdLevel",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_AttackTime , (ushort) AutoStateVarsTypes.AutoSvTime, "Compressor_AttackTime",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_Ratio , (ushort) AutoStateVarsTypes.AutoSvRatio, "Compressor_Ratio",
                (AutoStateVars.eAutomationReplaytypes.Min),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_Vintage, (ushort) AutoStateVarsTypes.AutoSvSwitch, "Compressor_Vintage",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_CompHoldTime, (ushort) AutoStateVarsTypes.AutoSvTime, "Compressor_CompHoldTime",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_ReleaseTime , (ushort) AutoStateVarsTypes.AutoSvTime, "Compressor_ReleaseTime",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
            new cSvDataTable ((ushort) AutoIpDynIds.Compressor_MakeUpGain , (ushort) AutoStateVarsTypes.AutoSvGain, "Compressor_MakeUpGain",
                (AutoStateVars.eAutomationReplaytypes.OverRideSingle),true),
        };

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are dropped unless DEBUG is defined. The
        /// method writes a state variable's DataFromAudio value into a text box.
        /// </summary>
        [Conditional("DEBUG")]
        private void UpdateSwitch(TextBox r, AutoIpEqIds SvID)
        {
            // The ID is cast to AutoIpDynIds for lookup; sv is null if that value is not a key in
            // SvMap.
            SvMap.TryGetValue((AutoIpDynIds)SvID, out var sv);

            switch (SvID)
            {
                case AutoIpEqIds.inputDRE_Gate_InOut:
                    // Each case casts sv to the class that matches its case label before reading
                    // DataFromAudio. If the stored object is of another class, the cast throws
                    // InvalidCastException.
                    r.Text = ((AutoStateVarsSwitch)sv).DataFromAudio.ToString();
                    break;
                case AutoIpEqIds.inputDRE_Freq1:
                    r.Text = ((AutoStateVarsFreq)sv).DataFromAudio.ToString();
                    break;
                case AutoIpEqIds.inputDRE_CutBoost1:
                    r.Text = ((AutoStateVarsGain)sv).DataFromAudio.ToString();
                    break;
                case AutoIpEqIds.inputDRE_Q1:
                    r.Text = ((AutoStateVarsQ)sv).DataFromAudio.ToString();
                    break;
                // Any other ID leaves the text box unchanged.
                default:
                    break;
            }
        }
    }

}
