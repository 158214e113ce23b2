/*
 * Models the IP bus controls of one input channel as automation state variables, one block per
 * bus, and links them to the input channel's controls. The constructor expands SvIdInitTable into
 * SvMap once per bus. Each entry's key is its table ID plus the bus index times the table length,
 * and its name is the bus prefix plus the table's XML tag. The ActivateAssignments overloads use
 * ChannelLinkData with the same per-bus stride to link source IDs to those keys, either as an
 * assignment set or inside bulk audio subscription messages. Message handling, cue store and
 * recall, ripple data, XML tag lookup and live data all find their state variables through SvMap,
 * so the constructor must have filled it first.
 */
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.NamedInputChannelApp;
using Galritra.Objects.StateVariableAuto;
using Galritra.Events;
using Galritra.Properties;
using MelriRa.Properties;
using EcoIndependentWindows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;

#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable IDE0063 // Use simple 'using' statement
#pragma warning disable IDE0090

namespace Etype_CentreSurface
{
    /// <summary>
    /// Automation surface object for the IP bus block of a single input channel; every cue, message
    /// and lookup method below goes through SvMap.
    /// </summary>
    public class AutoIpBusObj : AutomationSurfaceObject
    {
        //===========================================================================
        #region Constructors
        public AutoIpBusObj(DeviceManager dm, int channelIndex) : base(dm)
        {

            // Created before the loop so that every bus adds to one map; for example, bus 2
            // (prefix C_) entry RightOn with ID 6 gets key 6 + 2 * 10 = 26.
            SvMap = new Dictionary<StateVariableAutoIDs.AutoIpBusIDs, AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "InputBus";

            // The table length is also the stride between buses, so keys of different buses do not
            // overlap while every AutoSvID stays below it; the table's IDs 0 to 9 fill each
            // ten-wide block exactly.
            int svInitTableLength = SvIdInitTable.Length;

            // Any exception ends the loop and is logged at the catch below, leaving SvMap with
            // only the entries added so far. Examples are a duplicate key from SvMap.Add or a bus
            // index past the 33 prefixes in busIndexeStrings.
            try
            {
                // The bus count is half of MaxOutputChannels using integer division, so an odd
                // count rounds down; busIndex also selects the name prefix, with bus 0 being A_.
                for (int busIndex = 0; busIndex < MaxOutputChannels / 2; busIndex++)
                {


                    for (int i = 0; i < svInitTableLength; i++)
                    {
                        // The table's type code picks which state variable class is built; every
                        // case below does the same steps with a different class: name, key, replay
                        // scope, map insert and parent link.
                        ushort SvType = SvIdInitTable[i].AutoSvType;

                        switch (SvType)
                        {

                            case Globals.AUTO_SVTYPE_BYTE:      // byte value   (single byte)

                                // The name joins the bus prefix and the XML tag, e.g. A_Pan for
                                // bus 0, and is the same string GetAutoXmlTagFromSVid rebuilds
                                // from the key.
                                AutoStateVarsByte svByte = new AutoStateVarsByte(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                // Stride key: with ten table rows, bus 3 entry LeftOn (ID 1)
                                // becomes 1 + 3 * 10 = 31, the D_LeftOn variable.
                                ushort svByteIndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svByte.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svByteIndex, svByte);
                                svByte.Parent = this;
                                break;

                            case Globals.AUTO_SVTYPE_FREQ:         // freq value   (2 bytes)

                                AutoStateVarsFreq svFreq = new AutoStateVarsFreq(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                ushort svFreqIndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svFreq.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svFreqIndex, svFreq);
                                svFreq.Parent = this;
                                break;

                            case Globals.AUTO_SVTYPE_GAIN:         // 2 byte Gain

                                AutoStateVarsGain svGain = new AutoStateVarsGain(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                ushort svGainIndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svGain.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svGainIndex, svGain);
                                svGain.Parent = this;
                                break;

                            case Globals.AUTO_SVTYPE_PERCENTAGE:

                                AutoStateVarsPercentage svPercentage = new AutoStateVarsPercentage(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                ushort svPercentageIndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svPercentage.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svPercentageIndex, svPercentage);
                                svPercentage.Parent = this;
                                break;

                            case Globals.AUTO_SVTYPE_Q:         // Q
                                AutoStateVarsQ svQ = new AutoStateVarsQ(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                ushort svQndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svQ.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svQndex, svQ);
                                svQ.Parent = this;
                                break;

                            case Globals.AUTO_SVTYPE_SWITCH:         // byte value (on/off only)

                                AutoStateVarsSwitch svSwitch = new AutoStateVarsSwitch(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                ushort svSwitchIndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svSwitch.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svSwitchIndex, svSwitch);
                                svSwitch.Parent = this;
                                break;


                            case Globals.AUTO_SVTYPE_STRING:
                                AutoStateVarsString svString = new AutoStateVarsString(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                ushort svStringIndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svString.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svStringIndex, svString);
                                svString.Parent = this;
                                break;

                            case Globals.AUTO_SVTYPE_TIME:
                                AutoStateVarsTime svTime = new AutoStateVarsTime(busIndexeStrings[busIndex] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);
                                ushort svTimeIndex = (ushort)(SvIdInitTable[i].AutoSvID + (busIndex * svInitTableLength));
                                svTime.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((StateVariableAutoIDs.AutoIpBusIDs)svTimeIndex, svTime);
                                svTime.Parent = this;
                                break;

                            default:

                                // An unknown type code is logged with a stack dump and skipped, so
                                // its key never enters SvMap and later lookups for it yield null.
                                Logger.Write(string.Format("Invalid TYPE"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                                Galritra.Objects.BaseObject.dumpStack();
                                break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Logged without rethrow, so the caller still gets an object, whose SvMap may be
                // incomplete.
                Logger.Write("CenterSurface Error in AutoIpBusObj");
                Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        #endregion

        #region Data members & Lookup tables
        //===============
        //
        // Data members
        //
        //===============

        private DeviceManager m_DeviceManager;
        /// <summary>
        /// Filled in the constructor; with every entry built, the keys run from 0 up to the bus
        /// count times ten minus one.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoIpBusIDs, AutoStateVars> SvMap;

        //
        // Properties
        //
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }


        //============================
        //
        // Activate Assignments
        //         
        //============================

        public static ushort[,] ChannelLinkData = {
                {163, 0},
                {164, 1},
                {165, 2},
                {166, 3},
                {167, 4},
                {168, 5},

                {169, 6},
                {170, 7},
                {171, 8},
                {172, 9},
              };



        /// <summary>
        /// Adds the links of every bus to the caller's assignment set and returns that same set
        /// without activating it, leaving activation to the caller. Each ChannelLinkData row pairs
        /// a first-column ID with a second-column ID, and both are shifted by busIndex times the
        /// row count; e.g. row {165, 2} on bus 1 becomes 175 and 12.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputBusAssignments)
        {
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;

            // The row count of ChannelLinkData (ten) is the per-bus stride; it equals the
            // SvIdInitTable length, which keeps the shifted second column equal to the SvMap keys.
            int linkDataLength = ChannelLinkData.GetLength(0);

            for (int busIndex = 0; busIndex < MaxOutputChannels / 2; busIndex++)
            {
                ushort baseOffset = (ushort)(busIndex * linkDataLength);

                // Adds one assignment per row, using the channel's IP bus control name and system
                // input channel name, and links the shifted first-column ID to the shifted
                // second-column ID.
                for (int i = 0; i < linkDataLength; i++)
                    InputBusAssignments.AddAssignment(BaseObject.InputChannelIpBusCltrNames[channelIndex],
                                                      SystemInputChannelNames[channelIndex],
                                                      (ushort)(baseOffset + ChannelLinkData[i, 0]),
                                                      (ushort)(baseOffset + ChannelLinkData[i, 1]));

            }

            // This is the same instance that came in, so the caller's own reference already sees
            // the added links.
            return InputBusAssignments;
        }





        /// <summary>
        /// //  Used to Auto Connect the Ip Bus controls to the corresponding input channel controls.
        /// </summary>
        /// <param name="channelIndex"></param>
        public void ActivateAssignments(int channelIndex)
        {
            // Chooses between activating one self-contained assignment set and sending bulk audio
            // subscription messages, depending on the device manager's SingleAssignments flag.
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;

            if (dm.SingleAssignments)
            {
                // A new set is made for each call and named after the channel index, e.g. "Bus
                // Assignments 3"; it gathers the links of every bus before the single ActivateSet
                // call below.
                AssignmentSet Assignment = new AssignmentSet("Bus Assignments " + channelIndex.ToString(), (SurfaceDevice)MyDeviceManager);

                int linkDataLength = ChannelLinkData.GetLength(0);

                for (int busIndex = 0; busIndex < MaxOutputChannels / 2; busIndex++)
                {
                    ushort baseOffset = (ushort)(busIndex * linkDataLength);

                    for (int i = 0; i < linkDataLength; i++)
                        Assignment.AddAssignment(BaseObject.InputChannelIpBusCltrNames[channelIndex],
                                                          SystemInputChannelNames[channelIndex],
                                                          (ushort)(baseOffset + ChannelLinkData[i, 0]),
                                                          (ushort)(baseOffset + ChannelLinkData[i, 1]));
                }

                // Activated once, after all buses have been added, not once per bus.
                Assignment.ActivateSet();

            }
            else
            {
                //start bulk 

                int linkDataLength = ChannelLinkData.GetLength(0);

                // In bulk mode one message is built and sent per bus, each carrying ten links,
                // instead of one combined set.
                for (int busIndex = 0; busIndex < MaxOutputChannels / 2; busIndex++)
                {
                    ushort baseOffset = (ushort)(busIndex * linkDataLength);

                    //send audio subscription to list

                    BulkAudioSubscriptionMsg bulkAudioMessage = new BulkAudioSubscriptionMsg();
                    // The source is the device manager's handle and the destination is the audio
                    // handle looked up from this channel's system input name; both are the same
                    // for every bus.
                    bulkAudioMessage.SrcHandle = dm.Handle;
                    bulkAudioMessage.DestHandle = dm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
                    bulkAudioMessage.SourceServerID = dm.DeviceServerID;

                    // Each link carries the shifted first-column ID, this object's Handle, and the
                    // shifted second-column ID.
                    for (int i = 0; i < linkDataLength; i++)
                        bulkAudioMessage.addedAudioChannelIn((new SingleAudioLink((ushort)(baseOffset + ChannelLinkData[i, 0]), Handle, (ushort)(baseOffset + ChannelLinkData[i, 1]))));

                    // Sent inside the loop, so N buses send N messages.
                    dm.DmSendMessage(bulkAudioMessage);
                }
            }
        }


        /// <summary>
        ///  Use to create the assignments but send them as part of a larger message.
        /// </summary>
        /// <param name="channelIndex"></param>
        /// <param name="bulkAudioMessage"></param>
        /// <returns></returns>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // Appends the links for every bus to a message the caller owns and sends. Unlike the
            // bulk path above, it also subscribes each matching state variable here.
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;
            int linkDataLength = ChannelLinkData.GetLength(0);

            for (int busIndex = 0; busIndex < MaxOutputChannels / 2; busIndex++)
            {
                ushort baseOffset = (ushort)(busIndex * linkDataLength);

                // The header fields are rewritten on each bus pass with the same values, so the
                // last write equals the first.
                bulkAudioMessage.SrcHandle = dm.Handle;
                bulkAudioMessage.DestHandle = dm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
                bulkAudioMessage.SourceServerID = dm.DeviceServerID;

                for (int i = 0; i < linkDataLength; i++)
                {
                    bulkAudioMessage.addedAudioChannelIn((new SingleAudioLink((ushort)(baseOffset + ChannelLinkData[i, 0]), Handle, (ushort)(baseOffset + ChannelLinkData[i, 1]))));

                    AutoStateVars asv;
                    // The key is the shifted second-column ID, which matches the constructor's key
                    // for the same bus and entry; e.g. row {170, 7} on bus 1 gives key 17, the
                    // B_RightSource variable.
                    SvMap.TryGetValue((StateVariableAutoIDs.AutoIpBusIDs)(ushort)(baseOffset + ChannelLinkData[i, 1]), out asv);

                    // The variable is subscribed to the shifted first-column ID on the destination
                    // audio handle set above.
                    asv.SubscribeTo(
                        (ushort)(baseOffset + ChannelLinkData[i, 0]),
                        bulkAudioMessage.DestHandle
                    );
                }
            }


            // Returned so the caller can extend the message further or send it.
            return bulkAudioMessage;
        }

        #endregion

        #region Cue Item Lookup tables

        /// <summary>
        /// This array contains the StateVariable ID, and Replay scope Mask for each 
        /// state variable that will be included in cue data.
        /// 
        /// </summary>
        /// 

        public static cSvDataTable[] SvIdInitTable =
            {
                                      //ID  TYPE                            XML tag      Replay scope
			                          new cSvDataTable(0, Globals.AUTO_SVTYPE_PERCENTAGE,		"Pan",       AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,		true    ),
                                      new cSvDataTable(1, Globals.AUTO_SVTYPE_SWITCH,			"LeftOn",    AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,	    true    ),
                                      new cSvDataTable(2, Globals.AUTO_SVTYPE_SWITCH,			"LeftSource",AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,		true    ),
                                      new cSvDataTable(3, Globals.AUTO_SVTYPE_SWITCH,            "LeftVCA",   AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,	    true    ),
                                      new cSvDataTable(4, Globals.AUTO_SVTYPE_GAIN,			    "LeftGain",  AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,	    true    ),
			                          new cSvDataTable(5, Globals.AUTO_SVTYPE_SWITCH, 			"LeftPTG",   AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,		true    ),

			                          new cSvDataTable(6, Globals.AUTO_SVTYPE_SWITCH,		    "RightOn",    AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,	    true    ),
                                      new cSvDataTable(7, Globals.AUTO_SVTYPE_SWITCH,		    "RightSource",AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,	    true    ),
                                      new cSvDataTable(8, Globals.AUTO_SVTYPE_SWITCH,			"RightVCA",   AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,	    true    ),
                                      new cSvDataTable(9, Globals.AUTO_SVTYPE_GAIN,			    "RightGain",  AutoStateVars.eAutomationReplaytypes.Input_GainTopBar,	    true    ),

                                   };


        #endregion

        #region Recall / Store Data and Lookup table
        /// <summary>
        /// Bus name prefixes indexed by bus number. With 33 entries, bus indices 0 to 32 have a
        /// prefix; GetAutoXmlTagFromSVid uses the same array to turn keys back into XML tags.
        /// </summary>
        private static string[] busIndexeStrings = new string[]
        {
            "A_" , "B_" , "C_" , "D_" , "E_" , "F_" , "G_" , "H_" , "I_" , "J_" , "K_" ,
            "L_" , "M_" , "N_" , "O_" , "P_" , "Q_" , "R_" , "S_" , "T_" , "U_" , "V_" ,
            "W_" , "X_" , "Y_" , "Z_" , "AA_", "AB_", "AC_", "AD_", "AE_", "AF_", "AG_"
        };

        /// <summary>
        /// Passes the whole map to the base RecallCueData helper, with the cue location and scope
        /// mask packed into an object array.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask });
        }


        /// <summary>
        /// Stores every bus variable in SvMap through the base helper, using the given save type.
        /// </summary>
        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            StoreCueItem(saveType, SvMap);
        }

        /// <summary>
        /// Forwards to the base overload that takes SvMap, so the ripple data covers every bus.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

        #endregion

        #region EntryPoint

        /// <summary>
        /// Routes each incoming message to the state variable named by its SvParamID. It always
        /// returns 0, and exceptions go to Globals.ReportMsgError instead of being thrown.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort SvID = 0;

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.LOCAL_STATUS_REQ:
                        {
                            // Status requests are cast to DataMsg before decoding; a message of
                            // another class here throws InvalidCastException, which the catch
                            // below reports.
                            DataMsg dataMsg = (DataMsg)message;
                            SvID = dataMsg.SvParamID;

                            // TryGetValue leaves asv null when the ID has no entry, and that null
                            // is passed on to DecodeMessage.
                            AutoStateVars asv; SvMap.TryGetValue((StateVariableAutoIDs.AutoIpBusIDs)SvID, out asv);

                            DecodeMessage(dataMsg, asv);
                        }
                        break;

                    case Message.eMsgType.LOCAL_CONTROL_REQ:
                        {
                            // Control requests are decoded from the base Message as received, with
                            // no cast.
                            SvID = message.SvParamID;

                            AutoStateVars asv; SvMap.TryGetValue((StateVariableAutoIDs.AutoIpBusIDs)SvID, out asv);

                            DecodeMessage(message, asv);
                        }
                        break;

                    default:
                        // Any other message type goes to the base automation handler.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }

            return 0;

        }

        #endregion

        #region Overrides

        /// <summary>
        /// This returns the Auto State Variable object that associated with the given SV ID.
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            // Returns null for an ID that is not in SvMap instead of throwing.
            AutoStateVars asv; SvMap.TryGetValue((StateVariableAutoIDs.AutoIpBusIDs)SvNumber, out asv);
            return asv;
        }

        /// <summary>
        /// Convert the State variable ID to the correct XML Cude item location
        /// This is required when an instant and null replay message arrives to 
        /// identify the Cueitem that must be stored.
        /// </summary>
        /// <param name="SViD">State variable ID</param>
        /// <returns>Cue listitem location Xml tag </returns>
        /// 
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            //First convert the sv to an index within a given bus.
            int busIndex = (int)SViD / SvIdInitTable.Length;
            // This reverses the constructor's key formula; e.g. SViD 14 gives bus 14 / 10 = 1 and
            // offset 14 % 10 = 4, which finds LeftGain and returns B_LeftGain. FindIndex matches
            // by ID, so the order of the table rows does not have to follow their IDs.
            int svOffsetWithinBus = (int)SViD % SvIdInitTable.Length;

            //lookup the index for this SV in the bus
            int svNdx = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == svOffsetWithinBus);

            //return the string for this item
            return busIndexeStrings[busIndex] + SvIdInitTable[svNdx].AutoXmlTag;
        }

        


        /// <summary>
        /// Converts a Given SV value to a human readable values for cue list
        /// </summary>
        /// <param name="SvID"></param>
        /// <returns></returns>
        /// 
        public override string GetLiveData(uint SvID)
        {
            // The uint ID is narrowed to ushort before the lookup, so only its low 16 bits select
            // the entry; a missing entry passes null to GetAudioDataFromSV.
            AutoStateVars asv; SvMap.TryGetValue((StateVariableAutoIDs.AutoIpBusIDs)(ushort)SvID, out asv);
            return GetAudioDataFromSV(asv);
        }
        #endregion
    }
}
