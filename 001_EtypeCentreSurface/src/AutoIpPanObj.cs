/*
 * Gives one input channel a pan automation object, with a small set of typed state variables built
 * from the static SvIdInitTable and stored in SvMap by ID. The ActivateAssignments overloads link
 * those same IDs to audio, using the number pairs in ChannelLinkData, either one assignment at a
 * time or in one bulk subscription message. EntryPointMessage looks up the target state variable
 * by the message's parameter ID and decodes the message into it. The cue, live-data and ripple
 * members hand SvMap to the base class, which does the storing and recalling. Build the object
 * with the channel constructor before calling the other members, because the other constructor
 * fills nothing.
 */
using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Etype_CentreSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using SharedResources;


//********************* Input_Pan Surface Object ***********************
//
namespace Etype_CentreSurface
{
    // This is my state table initialiser
    // the rows of this table define Input_PanSvMap.
    //
    public class AutoIpPanObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Walks SvIdInitTable in order, builds a state variable of the row's type named by the
        /// row's XML tag and the channel's input name, stores it in SvMap under the row's ID and
        /// sets its Parent to this object. A duplicate ID makes Dictionary.Add throw, and the catch
        /// below then logs it, leaving only the rows added before it.
        /// </summary>
        public AutoIpPanObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            MyDeviceManager = dm;
            XmlAutoObjTag = "InputPan";
            // The loop bound is read once from the static table, so rows are fixed for the life of
            // the loop.
            int sizeOfSVid = SvIdInitTable.Length;
            try
            {
                for (var i = 0; i < sizeOfSVid; i++)
                {
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case (uint)AutoStateVarsTypes.AutoSvDegree:
                            // Example: the Pan_LeftRightValue row has type AutoSvDegree, so it
                            // becomes an AutoStateVarsDegree tagged "PanLeftRight" under key
                            // Pan_LeftRightValue.
                            var angleSv = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort svID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)svID, angleSv);
                            angleSv.Parent = this;
                            break;

                        case (uint)AutoStateVarsTypes.AutoSvByte:
                            var byteSv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort sv = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)sv, byteSv);
                            byteSv.Parent = this;
                            break;

                        case (uint) AutoStateVarsTypes.AutoSvFreq:
                            // freqArrayPosition is just the current row index i, so the tag and
                            // the ID come from the same row.
                            int freqArrayPosition = i;
                            var freqSv = new AutoStateVarsFreq(SvIdInitTable[freqArrayPosition].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort freqID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)freqID, freqSv);
                            freqSv.Parent = this;
                            break;

                        case (uint)AutoStateVarsTypes.AutoSvGain:
                            var gainSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort gainSvID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)gainSvID, gainSv);
                            gainSv.Parent = this;
                            break;

                        case (uint)AutoStateVarsTypes.AutoSvPercentage:
                            var percentSv = new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort PercentSvId = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)PercentSvId, percentSv);
                            percentSv.Parent = this;
                            break;

                        case (uint)AutoStateVarsTypes.AutoSvQ:
                            var qSV = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort qID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)qID, qSV);
                            qSV.Parent = this;
                            break;

                        case (uint) AutoStateVarsTypes.AutoSvSwitch:
                            var switchSv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort switchID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)switchID, switchSv);
                            switchSv.Parent = this;
                            break;

                        case (uint)AutoStateVarsTypes.AutoSvString:
                            var textSv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort textSvID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)textSvID, textSv);
                            textSv.Parent = this;
                            break;

                        case (uint) AutoStateVarsTypes.AutoSvTime:
                            var timeSv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag,
                                ref BaseObject.SystemInputChannelNames[channelIndex]);
                            ushort timeID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoIpPanIDs)timeID, timeSv);
                            timeSv.Parent = this;
                            break;

                        // A row whose type matches no case gets no state variable, and the
                        // constructor moves on to the next row. The current table uses only the
                        // Switch, Degree and Percentage types.
                        default:
                            Logger.Write("Invalid TYPE", ClassSettings.Default.ProcessName);
                            break;
                    }
                }
            }
            catch (Exception except)
            {
                // Any exception ends the whole loop, so SvMap keeps only the entries added up to
                // the failing row.
                Logger.Write("CenterSurface Error in AutoIpPanObj");
                Logger.Write(string.Format("Exception {0}", except), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Keyed by the pan ID enum, so the ushort IDs from messages and ChannelLinkData must be
        /// cast before lookup. TryGetValue on a missing key yields null.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoIpPanIDs, AutoStateVars>
            SvMap =
                new
                    Dictionary
                        <StateVariableAutoIDs.AutoIpPanIDs, AutoStateVars>
            ();


        /// <summary>
        /// Sets neither MyDeviceManager nor any SvMap entry, so the lookup members find nothing on
        /// an object built this way.
        /// </summary>
        public AutoIpPanObj(DeviceManager dm) : base(dm)
        {
        }


        /// <summary>
        /// Set only by the channel constructor. Every ActivateAssignments overload casts it to
        /// CentreSurfaceDm.
        /// </summary>
        public DeviceManager MyDeviceManager { get; set; }

        // static to be accessed via the Lhs manager
        // and if I need to extend in the future.
        // Should be private, public for troubleshooting purposes. Leave for a while.


        // This is my state table initialiser
        public static cSvDataTable[] SvIdInitTable =
        {
            new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_State,
                (uint)AutoStateVarsTypes.AutoSvSwitch, "PanState",
                AutoStateVars.eAutomationReplaytypes.Momentary),
            new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_LeftRightValue, (uint)AutoStateVarsTypes.AutoSvDegree,
                "PanLeftRight"),
            new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpPanIDs.SubPan_LeftRightValue,
                (uint)AutoStateVarsTypes.AutoSvDegree, "SubPanLeftRight"),
            new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_Width,
                (uint)AutoStateVarsTypes.AutoSvPercentage, "PanWidth"),
            new cSvDataTable((ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_Balance,
                (uint)AutoStateVarsTypes.AutoSvDegree, "PanBalance")
        };


        // Now activate the audio connections to other surface objects
        // for all the audio data for LhsBusAssignments
        // for the pass-thru assignments.


        public static ushort[,] ChannelLinkData =
        {
            {611, (ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_State},
            {607, (ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_LeftRightValue},
            {610, (ushort)StateVariableAutoIDs.AutoIpPanIDs.SubPan_LeftRightValue},
            {608, (ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_Width},
            {609, (ushort)StateVariableAutoIDs.AutoIpPanIDs.Pan_Balance},
        };


        /// <summary>
        /// Adds one assignment per ChannelLinkData row to the caller's set but does not activate
        /// it; the caller decides when. It returns the same set so calls for several objects can be
        /// chained.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputPanAssignments)
        {
            var myDM = (CentreSurfaceDm) MyDeviceManager;

            var size = ChannelLinkData.GetLength(0);

            for (var i = 0; i < size; i++)
            {
                // The control name and the system input name are both indexed by channelIndex, so
                // the index must be valid in both arrays.
                InputPanAssignments.AddAssignment(DeviceManager.InputChannelIpPanCltrNames[channelIndex], DeviceManager.SystemInputChannelNames[channelIndex], ChannelLinkData[i, 0],
                   ChannelLinkData[i, 1]);
            }

            return InputPanAssignments;
        }


        /// <summary>
        /// The device manager's SingleAssignments flag chooses the path. If set, the method builds
        /// its own assignment set and activates it at once. Otherwise it sends all five links in
        /// one bulk subscription message.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            var myDM = (CentreSurfaceDm) MyDeviceManager;

            if (myDM.SingleAssignments)
            {
                var InputPanAssignments = new AssignmentSet("Pan Assignments " + channelIndex,MyDeviceManager);

                var size = ChannelLinkData.GetLength(0);

                for (var i = 0; i < size; i++)
                {
                    InputPanAssignments.AddAssignment(DeviceManager.InputChannelIpPanCltrNames[channelIndex], DeviceManager.SystemInputChannelNames[channelIndex], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
                }

                // Activation comes after the loop so the set is applied with every row in it.
                InputPanAssignments.ActivateSet();
            }
            else
            {
                var size = ChannelLinkData.GetLength(0);
                var bulkAudioMessage = new BulkAudioSubscriptionMsg();

                // The header names this surface as source and the channel's audio handle as
                // destination, and is shared by every link added below.
                bulkAudioMessage.SrcHandle = myDM.Handle; // Source handle is centre surface
                bulkAudioMessage.DestHandle = myDM.GetAudioHandle(DeviceManager.SystemInputChannelNames[channelIndex]);
                bulkAudioMessage.SourceServerID = myDM.DeviceServerID;

                for (var i = 0; i < size; i++)
                {
                    // Handle is this object's own handle, placed between the linked number and the
                    // pan ID in each link.
                    bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                }

                // One message carries all rows, so the links for this channel are sent together.
                myDM.DmSendMessage(bulkAudioMessage);
            }
        }


        /// <summary>
        /// Fills the caller's bulk message and also subscribes each state variable, so the
        /// automation objects of one channel can be batched into one message before it is sent.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex,BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            var myDM = (CentreSurfaceDm) MyDeviceManager;
            var size = ChannelLinkData.GetLength(0);
         
            bulkAudioMessage.SrcHandle =  myDM.Handle; // Source handle is centre surface
            // DestHandle must be set before the loop, because each SubscribeTo call below reads it
            // from the message.
            bulkAudioMessage.DestHandle = myDM.GetAudioHandle(DeviceManager.SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = myDM.DeviceServerID;

            for (var i = 0; i < size; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0],Handle,
                    ChannelLinkData[i, 1]));
                // The pan ID in column 1 finds the state variable, which then subscribes to the
                // column 0 number at the destination handle.
                SvMap.TryGetValue(
                    (StateVariableAutoIDs.AutoIpPanIDs) ChannelLinkData[i, 1],
                    out var sourceSV);
                sourceSV.SubscribeTo(ChannelLinkData[i, 0],
                    bulkAudioMessage.DestHandle);
            }

            // The message is returned unsent, so the caller can add other objects' links first and
            // then send it.
            return bulkAudioMessage;
        }




        // =================================================  Main entry point for GALRITRA messages =========================================
        //
        public override ushort EntryPointMessage(Message message)
        {
            var msgType = message.MessageType;
            ushort SvNumber = 0;

            // Handle Control System messages
            try
            {
                // Handle standard PC control messages
                switch (msgType)
                {
                    case Message.eMsgType.DataFloatMsg:
                    {
                        // A DataFloatMsg is read through the base Message, whereas a DataMsg is
                        // cast first. Both paths then decode into the state variable found by
                        // SvParamID, which is null when the ID is not in SvMap.
                        SvNumber = message.SvParamID;

                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs) SvNumber, out var sv);
                        DecodeMessage(message, sv);
                    }
                        break;

                    case Message.eMsgType.DataMsg:
                    {
                        var ctrlMsg = (DataMsg) message;
                        SvNumber = ctrlMsg.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs) SvNumber, out var sv);
                        DecodeMessage(ctrlMsg, sv);
                    }
                        break;

                    default:
                        // Message types other than the two data types go to the base class
                        // handler.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception except)
            {
                // Exceptions are reported and not rethrown, and the method returns 0 whatever
                // happens.
                Globals.ReportMsgError(except);
            }

            return 0;
        }


        /// <summary>
        /// Returns null when the number matches no entry in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs) SvNumber, out var retSv);
            return retSv;
        }


        //----------------------------------------------------------------------------------------------



        // these functions below overwrite functions in AutomationSurfaceObject 
        // these functions are used by the cuesheet to recall or store data
        //This function goes thorugh the pan Dictionary and applies the correct cues to the pan States


        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // The base method does the recall over every state variable in SvMap, limited by
            // replayScopeMask.
            RecallCueData(SvMap, cueLocation, replayScopeMask);
        }




        //here we pass in the actual name of the SV for the vrous IP PAN objects. 
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // FindIndex returns the first row whose ID matches. For example, the Pan_Width ID
            // gives row 3 and the tag "PanWidth".
            var ArrayPosition = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[ArrayPosition].AutoXmlTag;
        }


        // This function goes through the PAN dictionary and puts the seleced SV into the cue xml tree
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Stores every entry in SvMap through the base class, with the channel marked as MONO.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.MONO);
        }

        // This is called by the cuesheets number box to add SV values to the number box on the cue sheet
        public override string GetLiveData(uint SvID)
        {
            // SvID is cut to 16 bits before the enum cast, so 0x10001 looks up ID 1.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoIpPanIDs)(ushort) SvID, out var ThisAuto_SV);
            return GetAudioDataFromSV(ThisAuto_SV);
        }


        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            // Calls the base overload that also takes SvMap, so ripple data covers this object's
            // state variables.
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }
    }
}
