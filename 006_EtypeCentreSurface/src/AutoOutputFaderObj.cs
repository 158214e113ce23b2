/*
 * Wraps one output channel's fader as an automation object: it builds typed state variables from a
 * static table, links them to the channel's audio parameters, and routes incoming audio messages
 * and cue operations to them. The constructor fills svMap from SvIdInitTable, one entry per table
 * row keyed by that row's ID, and the later lookups read that map. channelLinkData pairs a number
 * with a state-variable ID. The ActivateAssignments overloads turn each pair into either an
 * assignment or a link in a bulk subscription message. Cue store, recall and ripple calls hand
 * svMap to base-class helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using Galritra.Data;

namespace Etype_CentreSurface
{
    #region AutoObject Code

    public class AutoOutputFaderObj : AutomationSurfaceObject
    {

        /// <summary>
        /// Needs a DeviceManager and a channel index; the index selects the channel name, which is
        /// passed by ref to each state variable's constructor.
        /// </summary>
        public AutoOutputFaderObj(DeviceManager dm, int channelIndex) :
            base(dm)
        {
            //....contruct the state variables
            MyDeviceManager = dm;
            XmlAutoObjTag = "OutputFader";

            cSvDataTable[] svTable = SvIdInitTable;

            int indexMax = svTable.Length;

            // get the channel name
            string useChanName = getSystemOutputChannelNames((ushort)channelIndex);

            // Any exception ends the loop and is only logged, so the object is still constructed
            // but svMap holds just the entries added before the failure; a duplicate ID in the
            // table would do this, since Dictionary.Add throws on an existing key.
            try {
                for ( int nn = 0 ; nn < indexMax ; nn++ ) {
                    ushort aType = svTable[nn].AutoSvType;
                    // The type code picks the state-variable class; each case builds it, registers
                    // it under the row's ID and copies the row's replay scope and cue-save flag.
                    // With the current table that gives one Gain variable (row 0) and three Switch
                    // variables (rows 1 to 3).
                    switch ( aType ) {
                        case 0: // Byte
                            AutoStateVarsByte svBytePtr =
                                new AutoStateVarsByte(svTable[nn].AutoXmlTag, ref useChanName);
                            ushort ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svBytePtr);


                            svBytePtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svBytePtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svBytePtr.Parent = this;
                            break;

                        case 1: // Freq
                            AutoStateVarsFreq svFreqPtr =
                                new AutoStateVarsFreq(svTable[nn].AutoXmlTag, ref useChanName);
                            ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svFreqPtr);


                            svFreqPtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svFreqPtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svFreqPtr.Parent = this;
                            break;

                        case 2: // Gain
                            AutoStateVarsGain svGainPtr =
                                new AutoStateVarsGain(svTable[nn].AutoXmlTag, ref useChanName);
                            ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svGainPtr);


                            svGainPtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svGainPtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svGainPtr.Parent = this;
                            break;

                        case 8: // Percentage
                            AutoStateVarsPercentage svPercentPtr =
                                new AutoStateVarsPercentage(svTable[nn].AutoXmlTag, ref useChanName);
                            ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svPercentPtr);


                            svPercentPtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svPercentPtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svPercentPtr.Parent = this;
                            break;

                        case 3: // Q
                            AutoStateVarsQ svFaderPtr =
                                new AutoStateVarsQ(svTable[nn].AutoXmlTag, ref useChanName);
                            ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svFaderPtr);


                            svFaderPtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svFaderPtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svFaderPtr.Parent = this;
                            break;

                        case 4: // Switch
                            AutoStateVarsSwitch svCheckPtr =
                                new AutoStateVarsSwitch(svTable[nn].AutoXmlTag, ref useChanName);
                            ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svCheckPtr);


                            svCheckPtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svCheckPtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svCheckPtr.Parent = this;
                            break;

                        case 6: // String
                            AutoStateVarsString svStringPtr =
                                new AutoStateVarsString(svTable[nn].AutoXmlTag, ref useChanName);
                            ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svStringPtr);


                            svStringPtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svStringPtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svStringPtr.Parent = this;
                            break;

                        case 7: // Time
                            AutoStateVarsTime svTimerPtr =
                                new AutoStateVarsTime(svTable[nn].AutoXmlTag, ref useChanName);
                            ID = svTable[nn].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)ID, svTimerPtr);


                            svTimerPtr.SvReplayMask = SvIdInitTable[nn].ReplayScope;

                            svTimerPtr.SaveInCueFile = SvIdInitTable[nn].SaveInCueFile;
                            svTimerPtr.Parent = this;
                            break;
                        // Rows with any other type code are logged and skipped, leaving no map
                        // entry for their ID.
                        default:
                            Logger.Write(string.Format("Invalid TYPE"), ClassSettings.Default.ProcessName);
                            break;
                    }
                }
            } catch(Exception ex ) {
                Logger.Write("CenterSurface Error in AutoOutputFaderObj");
                Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName, 0, 0,
                    TraceEventType.Critical);

            }
        }

 #region Private Data Members

        /// <summary>
        /// Holds the state variables keyed by fader ID; only the constructor adds to it, and a
        /// lookup of a missing key below yields null.
        /// </summary>
        private Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs, AutoStateVars> svMap = new
            Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs, AutoStateVars>();

 #endregion

 #region Properties

        //....this link data is specific to this object and is stored with it
        private static ushort[,] channelLinkData =
                        {
                            {(ushort)425,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.Fader},     //....fader level
                            {(ushort)427,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.Mute},     //....mute 
                            {(ushort)433,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.AUTO_OP_UNMUTE},   //....unmute
                            {(ushort)430,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.OutputMutePressandHold},     //....PushButton status
                        };
        /// <summary>
        /// Shared by every instance: column 0 is the number passed as each link's first argument,
        /// and column 1 is the state-variable ID that receives it. The getter returns the array
        /// itself, so writes through it change the links for all channels.
        /// </summary>
        public static ushort[,] ChannelLinkData
        {
            get { return channelLinkData; }
        }


        /// <summary>
        /// Each row gives the state-variable ID, the type code the constructor switches on (2 Gain,
        /// 4 Switch, as noted inline), the XML tag, the replay scope and whether the value is saved
        /// in cue files; only Fader and Mute have a replay scope and are saved.
        /// </summary>
        private static cSvDataTable[] svIdInitTable = 
        {
                new cSvDataTable( 0, 2, // Gain
                    "Fader", AutoStateVars.eAutomationReplaytypes.FADER, true),

                new cSvDataTable( 1, 4, // Switch
                    "Mute", AutoStateVars.eAutomationReplaytypes.MUTE, true ),

                new cSvDataTable( 2, 4, // Switch
                    "HardMute", AutoStateVars.eAutomationReplaytypes.None, false ),
            
                new cSvDataTable(3, 4, // Switch
                    "OutputMutePressandHoldStatus", AutoStateVars.eAutomationReplaytypes.None, false ),

        };
        
        /// <summary>
        /// Returns the shared array, not a copy; the constructor and GetAutoXmlTagFromSVid both
        /// read it.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable
        {
            get { return svIdInitTable; }
        }

        // Saving a special ref to DM
        private DeviceManager m_DeviceManager;

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// Exposes the live map, not a copy, so callers see and can change the registered state
        /// variables.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs, AutoStateVars> SvMap
        {
            get { return svMap;}
        }

 #endregion
        // this is used by the AutomationObject to set up the
        // assignments that link subscriptions to these properties
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet OutputFaderAssignments)
        {
            CentreSurfaceDm dmPtr = (CentreSurfaceDm)MyDeviceManager;

            // Adds one assignment per link row to the caller's set, using this channel's control
            // name and output channel name; the set is returned but not activated here, so the
            // caller decides when to activate it.
            int numCircuits = channelLinkData.GetLength(0);

            for (int nn = 0; nn < numCircuits; nn++)
            {
                OutputFaderAssignments.AddAssignment(OutputChannelOpFaderCltrNames[channelIndex], getSystemOutputChannelNames((ushort)channelIndex),
                    channelLinkData[nn, 0], channelLinkData[nn, 1]);
            }

            return OutputFaderAssignments;
        }


        /// <summary>
        /// Links one channel in one of two ways. When the device manager asks for single
        /// assignments, it builds a new AssignmentSet and activates it at once. Otherwise it builds
        /// one BulkAudioSubscriptionMsg carrying every row and sends it in a single DmSendMessage
        /// call. Neither branch calls SubscribeTo on the state variables, which the bulk-message
        /// overload below does.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            CentreSurfaceDm dmPtr = (CentreSurfaceDm)MyDeviceManager;
            if (dmPtr.SingleAssignments)
            {
                // The set name carries the index, e.g. channel 3 gives "Fader Assignments 3".
                AssignmentSet assignment = new AssignmentSet("Fader Assignments " + channelIndex.ToString(), (SurfaceDevice)MyDeviceManager);

                int numCircuits = channelLinkData.GetLength(0);

                for (int nn = 0; nn < numCircuits; nn++)
                {
                    assignment.AddAssignment(OutputChannelOpFaderCltrNames[channelIndex], getSystemOutputChannelNames((ushort)channelIndex),
                        channelLinkData[nn, 0], channelLinkData[nn, 1]);
                }

                assignment.ActivateSet();
            }
            else
            {
                //....routine is overloaded to activate assignments without
                //    individually creating an assignment set...used to limit todal
                //    number of message packets sent
                int numCircuits = channelLinkData.GetLength(0);

                //....make the bulk message here
                BulkAudioSubscriptionMsg msg = new BulkAudioSubscriptionMsg();
                msg.SrcHandle = dmPtr.Handle;
                // The destination is the audio handle looked up from the channel name, and each
                // link names this object's Handle as the receiver of its state-variable ID.
                msg.DestHandle = dmPtr.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
                msg.SourceServerID = dmPtr.DeviceServerID;
                for (int nn = 0; nn < numCircuits; nn++)
                {
                    msg.addedAudioChannelIn(new SingleAudioLink(channelLinkData[nn, 0], Handle, channelLinkData[nn, 1]));
                }
                // send the packed message

                dmPtr.DmSendMessage(msg);
            }
        }
        /// <summary>
        /// Fills a caller-supplied bulk message for this channel, overwriting its source,
        /// destination and server fields, then appends one link per row; the message is returned
        /// without being sent.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex,
            BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm dmPtr = (CentreSurfaceDm)MyDeviceManager;

            int numCircuits = channelLinkData.GetLength(0);

            //....make the bulk message here
            bulkAudioMessage.SrcHandle = dmPtr.Handle;
            bulkAudioMessage.DestHandle = dmPtr.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = dmPtr.DeviceServerID;

            for (int nn = 0; nn < numCircuits; nn++)
            {
                // add the subscritions to the bulk message
                bulkAudioMessage.addedAudioChannelIn(
                    new SingleAudioLink(channelLinkData[nn, 0], Handle, channelLinkData[nn, 1]));

                AutoStateVars autoSV;
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)channelLinkData[nn, 1], out autoSV);
                // Each row's state variable is also subscribed to the same destination handle; the
                // ID in column 1 must exist in SvMap, because the looked-up value is used without
                // a null check.
                autoSV.SubscribeTo(channelLinkData[nn, 0], bulkAudioMessage.DestHandle, (Message.eServerIDs)0);

            }
            return bulkAudioMessage;
        }

        /// <summary>
        /// Data and broken-link messages go to DecodeMessage with the state variable named by the
        /// message's SvParamID, which is null if the ID is not in the map; every other message type
        /// goes to AutoEntryPointMessage. Exceptions are reported and swallowed, and the return
        /// value is 0 in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort svID;
            AutoStateVars autoSV;

            // all messages being directed to the svEntryPoint of the device
            try
            {

                switch (message.MessageType)
                {
                    case Message.eMsgType.AUDIO_MSG_DATA:
                        DataMsg dataMsg = (DataMsg)message;
                        svID = dataMsg.SvParamID;
                        SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)svID, out autoSV);
                        DecodeMessage(dataMsg, autoSV);
                        break;


                    case Message.eMsgType.BROKEN_AUDIO_LINK:
                        svID = message.SvParamID;
                        SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)svID, out autoSV);
                        DecodeMessage(message, autoSV);
                        break;
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }

            }
            catch (Exception exc)
            {
                Globals.ReportMsgError(exc);
            }

            return 0;
        }

        /// <summary>
        /// Returns null when SvNumber has no entry, since TryGetValue sets the out value to its
        /// default on a miss.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars autoSV;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)SvNumber, out autoSV);
            return autoSV;
        }


        /// <summary>
        /// Packs the cue location and replay mask into an object array for the base RecallCueData,
        /// which receives the whole map.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask )
        {
            RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask });
        }




        /// <summary>
        /// Finds the table row whose ID matches, e.g. SViD 2 gives "HardMute"; an ID with no row
        /// makes FindIndex return -1, and the indexing then throws IndexOutOfRangeException.
        /// </summary>
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            int index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[index].AutoXmlTag;
        }


        /// <summary>
        /// The ID is narrowed to ushort, which in the default unchecked context keeps only the low
        /// 16 bits, so 65538 looks up ID 2; an unknown ID passes null to GetAudioDataFromSV.
        /// </summary>
        public override string GetLiveData(uint SvID)
        {
            AutoStateVars autoSV;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)(ushort)SvID, out autoSV);
            return GetAudioDataFromSV(autoSV);
        }


        /// <summary>
        /// Forwards to the base overload with this object's map.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

        /// <summary>
        /// Saves the map as one cue item tagged with the OUTPUT channel type.
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.OUTPUT);
        }
    }

    #endregion
}
