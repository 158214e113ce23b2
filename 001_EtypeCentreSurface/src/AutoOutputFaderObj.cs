/*
 * Builds the automation state variables for one output-channel fader and links them to the audio
 * side. The constructor turns each row of the static init table into a typed state variable, kept
 * in svMap under its ID. The link table pairs control numbers with those same IDs. The
 * ActivateAssignments overloads use that table either to add assignments to a set or to add audio
 * links to a bulk subscription message. Incoming state-variable and data messages, cue recall and
 * storage, and live-data queries all find their state variable through svMap by ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Data;
using Galritra;

namespace Etype_CentreSurface
{
    public class AutoOutputFaderObj : AutomationSurfaceObject
    {
        #region Member Variables
        private DeviceManager m_DeviceManager;
        /// <summary>
        /// Filled once in the constructor, with one entry per init-table row whose type code has a
        /// branch there; TryGetValue on an ID missing from it yields null.
        /// </summary>
        private Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs, AutoStateVars> svMap;

        /// <summary>
        /// Each row pairs a control number (column 0) with the ID of a state variable in
        /// svIdInitTable (column 1). Every ID here needs a row in svIdInitTable, because the
        /// bulk-message overload of ActivateAssignments calls SubscribeTo on the looked-up state
        /// variable without a null check.
        /// </summary>
        private static ushort[,] channelLinkData =
        new ushort[,]
        {
            //Halcon Cltr,   Auto Composite SV
            { 425,    (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.Fader },
            { 427,    (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.Mute },
            { 433,    (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.HardMuteStatus },
            { 430,    (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.AutoOutputFaderMuteSwitchStatus },
        };

        /// <summary>
        /// Row order is creation order. Each row gives the ID, the type code that picks the
        /// state-variable class in the constructor switch, the XML tag, the replay scope and
        /// whether the value is saved in cue files. IDs must be unique, since svMap.Add throws on a
        /// repeat.
        /// </summary>
        private static cSvDataTable[] svIdInitTable =
       {
            //  AutoSvID                                                                           SaveInCueFile
            //           SvType                                                                          ReplayScope
            new cSvDataTable((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.Fader,       (int)(AutoStateVarsTypes.AutoSvGain), "Fader", AutoStateVars.eAutomationReplaytypes.ReplayPan, true),
            new cSvDataTable((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.Mute,   (int)(AutoStateVarsTypes.AutoSvSwitch), "Mute", AutoStateVars.eAutomationReplaytypes.ReplaySurround, true),        
            new cSvDataTable((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.HardMuteStatus,   (int)(AutoStateVarsTypes.AutoSvSwitch), "HardMute", AutoStateVars.eAutomationReplaytypes.None,  false),        
            new cSvDataTable((ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs.AutoOutputFaderMuteSwitchStatus,   (int)(AutoStateVarsTypes.AutoSvSwitch),"OutputMutePressandHoldStatus" ,AutoStateVars.eAutomationReplaytypes.None,  false),        
        };
        #endregion


        #region Member Methods
        //Init Constructor
        public AutoOutputFaderObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            // Created before anything that can fail, so svMap is never null for later lookups even
            // if the loop below stops part way.
            svMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs, AutoStateVars>();
            Debug.Assert(dm != null, "dm is null.");

            // Stored here as well as handed to the base constructor; the ActivateAssignments
            // overloads read it back through MyDeviceManager.
            MyDeviceManager = dm;
            XmlAutoObjTag = "OutputFader";
            int len = svIdInitTable.Length;
            // Every state variable of this fader is built with this channel name; it is passed by
            // ref, so a constructor can change it for the rows after its own.
            string outChanName = getSystemOutputChannelNames((ushort)channelIndex);

            // An exception here, such as a duplicate ID from svMap.Add, is logged and ends the
            // loop, leaving only the earlier rows in svMap.
            try
            {
                //**************************Only enable the above composite auto obj and mux SV's in Auto Sv Init Table*****************
                for (int i = 0; i < len; i++)
                {
                    // Every branch takes the same steps: create the class matching the type code,
                    // add it under its ID, copy the replay mask and cue flag, and set this object
                    // as parent. The current table uses only the gain and switch branches; for
                    // example, the Fader row (AutoSvGain) builds an AutoStateVarsGain under the
                    // Fader ID.
                    switch (svIdInitTable[i].AutoSvType)
                    {
                        case (int)AutoStateVarsTypes.AutoSvByte:
                            AutoStateVarsByte SVb;
                            SVb = new AutoStateVarsByte(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvFaderType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvFaderType, SVb);
                            SVb.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVb.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVb.Parent = this;
                            break;
                        case (int)AutoStateVarsTypes.AutoSvFreq:
                            AutoStateVarsFreq SVf;
                            SVf = new AutoStateVarsFreq(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvFreqType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvFreqType, SVf);
                            SVf.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVf.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVf.Parent = this;
                            break;
                        case (int)AutoStateVarsTypes.AutoSvGain://Gain Type
                            AutoStateVarsGain SVg;
                            SVg = new AutoStateVarsGain(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvGainType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvGainType, SVg);
                            SVg.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVg.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVg.Parent = this;
                            break;
                        case (int)AutoStateVarsTypes.AutoSvPercentage:
                            AutoStateVarsPercentage SVper;
                            SVper = new AutoStateVarsPercentage(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvPerType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvPerType, SVper);
                            SVper.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVper.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVper.Parent = this;
                            break;
                        case (int)AutoStateVarsTypes.AutoSvQ:
                            AutoStateVarsQ SVq;
                            SVq = new AutoStateVarsQ(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvQFactType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvQFactType, SVq);
                            SVq.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVq.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVq.Parent = this;
                            break;
                        case (int)AutoStateVarsTypes.AutoSvSwitch:
                            AutoStateVarsSwitch SVsw;
                            SVsw = new AutoStateVarsSwitch(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvSwitchType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvSwitchType, SVsw);
                            SVsw.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVsw.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVsw.Parent = this;
                            break;
                        case (int)AutoStateVarsTypes.AutoSvString:
                            AutoStateVarsString SVstr;
                            SVstr = new AutoStateVarsString(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvStrType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvStrType, SVstr);
                            SVstr.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVstr.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVstr.Parent = this;
                            break;
                        case (int)AutoStateVarsTypes.AutoSvTime:
                            AutoStateVarsTime SVt;
                            SVt = new AutoStateVarsTime(
                                svIdInitTable[i].AutoXmlTag,
                                ref outChanName);
                            ushort theSvTimeType = svIdInitTable[i].AutoSvID;
                            svMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)theSvTimeType, SVt);
                            SVt.SvReplayMask = (AutoStateVars.eAutomationReplaytypes)SvIdInitTable[i].ReplayScope;
                            SVt.SaveInCueFile = SvIdInitTable[i].SaveInCueFile;
                            SVt.Parent = this;
                            break;
                        // A type code with no branch is logged and its row skipped, so that ID
                        // gets no svMap entry.
                        default:
                            Logger.Write(string.Format("Invalid TYPE"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("CenterSurface Error in AutoOutputFaderObj"));
                Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName,
                                    0, 0, TraceEventType.Critical);
            }

        }

        /// <summary>
        /// Returns the shared static array itself, so a change made through it affects every
        /// instance and every later assignment.
        /// </summary>
        public static ushort[,] ChannelLinkData
        {
            get { return channelLinkData; }
        }

        //Static method to get SV table for Audio State Variable linking
        static public cSvDataTable[] SvIdInitTable
        {
            // The same array the constructor reads; its rows decide which IDs can exist in any
            // instance's svMap.
            get { return svIdInitTable; }
        }

        /// <summary>
        /// The ActivateAssignments overloads cast this to CentreSurfaceDm, so it must hold one by
        /// the time they run.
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

        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs, AutoStateVars> SvMap
        {
            get { return svMap; }
        }

        /// <summary>
        /// Adds one assignment per link-table row (four with the current table) to the caller's set
        /// without activating it. It returns that same set, so several faders can be gathered and
        /// activated together.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet OutputFaderAssignments)
        {
            Debug.Assert(OutputFaderAssignments != null, "OutputFaderAssignments is null.");

            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;
            int linkArraySize = channelLinkData.GetLength(0);
            for (int i = 0; i < linkArraySize; i++)
            {
                OutputFaderAssignments.AddAssignment(OutputChannelOpFaderCltrNames[channelIndex], getSystemOutputChannelNames((ushort)channelIndex),
                    channelLinkData[i, 0], channelLinkData[i, 1]);
            }
            return OutputFaderAssignments;
        }

        /// <summary>
        /// Links this channel at once. With SingleAssignments set, it builds and activates its own
        /// assignment set. Otherwise it sends one bulk subscription message from this device
        /// manager to the channel's audio handle, carrying one link per table row.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;
            if (myDm.SingleAssignments == true)
            {
                AssignmentSet OutputFaderAssignments = new AssignmentSet("Fader Assignments " + channelIndex.ToString(), MyDeviceManager);

                int linkArraySize = channelLinkData.GetLength(0);
                for (int i = 0; i < linkArraySize; i++)
                {
                    OutputFaderAssignments.AddAssignment(OutputChannelOpFaderCltrNames[channelIndex], getSystemOutputChannelNames((ushort)channelIndex),
                        channelLinkData[i, 0], channelLinkData[i, 1]);
                }
                OutputFaderAssignments.ActivateSet();
            }
            else
            {
                ushort mlinkArraySize = (ushort)channelLinkData.GetLength(0);
                BulkAudioSubscriptionMsg theMsg = new BulkAudioSubscriptionMsg();
                theMsg.SrcHandle = myDm.Handle;
                theMsg.DestHandle = myDm.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
                theMsg.SourceServerID = myDm.DeviceServerID;
                for (int i = 0; i < mlinkArraySize; i++)
                {
                    // Each link carries the control number, this object's handle and the
                    // state-variable ID.
                    theMsg.addedAudioChannelIn(new SingleAudioLink(channelLinkData[i, 0], Handle, channelLinkData[i, 1]));
                }
                myDm.DmSendMessage(theMsg);
            }
            return;
        }

        /// <summary>
        /// Fills the caller's bulk message for this channel without sending it: it sets source,
        /// destination and server ID and appends one link per row. Unlike the other overloads, it
        /// also subscribes each matching state variable to the same control on the destination
        /// handle.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            Debug.Assert(bulkAudioMessage != null, "bulkAudioMessage is null.");

            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;
            ushort linkArraySize = (ushort)channelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = myDm.Handle;
            bulkAudioMessage.DestHandle = myDm.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = myDm.DeviceServerID;
            for (int i = 0; i < linkArraySize; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(channelLinkData[i, 0], Handle, channelLinkData[i, 1]));
                AutoStateVars theSV;
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)channelLinkData[i, 1], out theSV);
                // theSV is null if the row's ID has no svMap entry, and this call then throws;
                // keeping both tables in step keeps every ID present.
                theSV.SubscribeTo(channelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.eNone);
            }
            return bulkAudioMessage;
        }
        #region State Variables




        /// <summary>
        /// Sends state-variable and data messages to DecodeMessage with the state variable found by
        /// the message's SvParamID, which is null for an unmapped ID. Other message types go to the
        /// shared AutoEntryPointMessage. Exceptions are reported rather than thrown, and the return
        /// value is always 0.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            Debug.Assert(message != null, "message is null.");
            ushort svType = 0;

            try
            {
                switch (message.MessageType)
                {
                    case (Message.eMsgType.eStateVariableMsg):
                        {
                            svType = message.SvParamID;
                            AutoStateVars SV;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)svType, out SV);
                            DecodeMessage(message, SV);
                            break;
                        }

                    case (Message.eMsgType.DataMsg):
                        {
                            // The cast assumes a message tagged DataMsg is a DataMsg instance; if
                            // not, it throws InvalidCastException, which the catch reports.
                            DataMsg theMessage = (DataMsg)message;
                            svType = theMessage.SvParamID;
                            AutoStateVars SV;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)svType, out SV);
                            DecodeMessage(theMessage, SV);
                            break;
                        }
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }
            return 0;
        }//end EntryPointMessage

        /// <summary>
        /// Returns null when SvNumber has no entry in svMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars myReply;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)SvNumber, out myReply);
            return myReply;
        }

        /// <summary>
        /// The base RecallCueData receives the map plus the location and the mask, packed into an
        /// object array in that order.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            Debug.Assert(!string.IsNullOrEmpty(cueLocation), "cueLocation is null or empty.");
            RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs>(SvMap, new object[] { cueLocation, replayScopeMask });
        }

        /// <summary>
        /// Searches the static table, not svMap, so it also answers for rows the constructor
        /// skipped. An ID absent from the table gives index -1, and the array access then throws.
        /// For example, the Mute ID returns "Mute".
        /// </summary>
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            int index = Array.FindIndex(SvIdInitTable, x => (x.AutoSvID == SViD));
            return SvIdInitTable[index].AutoXmlTag;
        }

        /// <summary>
        /// The ID is cut to its low 16 bits before the lookup, so 0x10000 + n finds the same entry
        /// as n. An unmapped ID passes null to GetAudioDataFromSV.
        /// </summary>
        public override string GetLiveData(uint SvID)
        {
            AutoStateVars mySv;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs)(ushort)SvID,out mySv );
            return GetAudioDataFromSV(mySv);
        }

        /// <summary>
        /// Both storage calls hand svMap to generic base routines, so only state variables the
        /// constructor created are stored.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
            => StoreRippleData<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs>(SvMap, SourceParameterList, fileLocation, myCueMaster);

        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
            => StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoOpFaderIDs>(saveType, SvMap,SharedResources.StaticCueData.ChannelType.Midi);
        #endregion

        #endregion
    }   //End of AutoOutputFaderObj Class
}//*** End of Namespace ***
