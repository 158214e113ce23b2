/*
 * Builds and drives the automation state variables for a set of output buses on one output
 * channel. The constructor creates one state variable per bus for each SvIdInitTable row. Each is
 * keyed in SvMap by the row ID plus the bus index times the row count, and tagged with a bus
 * letter prefix plus the row tag. The two ActivateAssignments overloads turn ChannelLinkData rows
 * into routing entries; the bulk one also subscribes the state variable whose ID equals each
 * link's destination. Incoming messages, live data reads and cue and ripple storage all reach the
 * state variables through SvMap.
 */
using System;
using System.Collections.Generic;

using Galritra;
using Galritra.Data;
using Galritra.Objects;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

namespace Etype_CentreSurface
{
    /// <summary>
    /// The channel index given to the constructor is used there only to look up the channel name
    /// handed to every state variable.
    /// </summary>
    public class AutoOpBusObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Static table shared by every instance; each row pairs two link numbers, read by column
        /// through eIndexes.SourceIndex and eIndexes.DestIndex, and its destinations 0 to 5 line up
        /// with the IDs in SvIdInitTable.
        /// </summary>
        public static UInt16[,] ChannelLinkData =
            new ushort[,]
            {
                                        { 95,0 },
                                        { 97,1 },
                                        { 98,2 },
                                        { 99,3 },
                                        { 101,4},
                                        { 102,5}
            };

        /// <summary>
        /// Holds every state variable the constructor managed to build, keyed by the computed ID
        /// cast to the bus ID enum; TryGetValue on an absent ID yields null.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs, AutoStateVars> SvMap;

        /// <summary>
        /// One row per control of a single bus, giving the AutoSvID, AutoSvType and AutoXmlTag read
        /// by the constructor plus a replay type and a flag. The row count (6) is the stride
        /// between buses in the ID space, so adding or removing a row shifts every ID from bus 1 on
        /// and changes what GetAutoXmlTagFromSVid decodes.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
        {
            new cSvDataTable(0, 4,  "LeftEnable", AutoStateVars.eAutomationReplaytypes.brdc, true),
            new cSvDataTable(1, 4,  "LeftOn", AutoStateVars.eAutomationReplaytypes.brdc, true),
            new cSvDataTable(2, 2,  "LeftGain", AutoStateVars.eAutomationReplaytypes.brdc, true),
            new cSvDataTable(3, 4,  "RightEnable", AutoStateVars.eAutomationReplaytypes.brdc, true),
            new cSvDataTable(4, 4,  "RightOn", AutoStateVars.eAutomationReplaytypes.brdc, true),
            new cSvDataTable(5, 2,  "RightGain", AutoStateVars.eAutomationReplaytypes.brdc, true),
        };

        /// <summary>
        /// Tag prefixes indexed by bus number, 33 entries; the constructor and
        /// GetAutoXmlTagFromSVid both index it by bus, so the bus count must stay within its length
        /// or the index throws.
        /// </summary>
        private static String[] busIndexeStrings =
        {
            "A_",
            "B_",
            "C_",
            "D_",
            "E_",
            "F_",
            "G_",
            "H_",
            "I_",
            "J_",
            "K_",
            "L_",
            "M_",
            "N_",
            "O_",
            "P_",
            "Q_",
            "R_",
            "S_",
            "T_",
            "U_",
            "V_",
            "W_",
        "X_",
        "Y_",
        "Z_",
        "AA_",
        "AB_",
        "AC_",
        "AD_",
        "AE_",
        "AF_",
        "AG_"
        };

        // Local storage
        private DeviceManager m_DeviceManager;

        /// <summary>
        /// Fills SvMap for MaxOutputChannels / 2 buses. Example: bus index 1 with the LeftGain row
        /// (ID 2) gives key 2 + 1 * 6 = 8 and tag "B_LeftGain".
        /// </summary>
        public AutoOpBusObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            this.SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs, AutoStateVars>();
            this.MyDeviceManager = dm;
            XmlAutoObjTag = "OutputBus";

            int MyBusArrayLeng = SvIdInitTable.Length;
            String channelNameString;

            // The name is looked up once and passed by reference to every state variable built
            // below.
            channelNameString = getSystemOutputChannelNames((ushort)channelIndex);
            try
            {
                for (int busIndex = 0; busIndex < (MaxOutputChannels / 2); busIndex++)
                {
                    for (int SvInitIndex = 0; SvInitIndex < MyBusArrayLeng; SvInitIndex++)
                    {
                        // The row's type code picks the state variable class; every branch then
                        // computes the same key and sets Parent to this object.
                        switch (SvIdInitTable[SvInitIndex].AutoSvType)
                        {
                            case (ushort)AutoStateVarsTypes.AutoSvByte:
                                {

                                    AutoStateVarsByte myVarClass = new AutoStateVarsByte((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);
                                    myVarClass.Parent = this;

                                }
                                break;
                            case (ushort)AutoStateVarsTypes.AutoSvFreq:
                                {


                                    AutoStateVarsFreq myVarClass = new AutoStateVarsFreq((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);
                                    myVarClass.Parent = this;
                                }
                                break;
                            case (ushort)AutoStateVarsTypes.AutoSvGain:
                                {
                                    AutoStateVarsGain myVarClass = new AutoStateVarsGain((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);
                                    myVarClass.Parent = this;
                                }
                                break;

                            case (ushort)AutoStateVarsTypes.AutoSvPercentage:
                                {
                                    AutoStateVarsPercentage myVarClass = new AutoStateVarsPercentage((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);
                                    myVarClass.Parent = this;
                                }
                                break;

                            case (ushort)AutoStateVarsTypes.AutoSvQ:
                                {
                                    AutoStateVarsQ myVarClass = new AutoStateVarsQ((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);
                                    myVarClass.Parent = this;
                                }
                                break;
                            case (ushort)AutoStateVarsTypes.AutoSvSwitch:
                                {
                                    AutoStateVarsSwitch myVarClass = new AutoStateVarsSwitch((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);

                                    myVarClass.Parent = this;
                                }
                                break;

                            case (ushort)AutoStateVarsTypes.AutoSvString:
                                {
                                    AutoStateVarsString myVarClass = new AutoStateVarsString((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);
                                    myVarClass.Parent = this;
                                }
                                break;

                            case (ushort)AutoStateVarsTypes.AutoSvTime:
                                {

                                    AutoStateVarsTime myVarClass = new AutoStateVarsTime((busIndexeStrings[busIndex] + SvIdInitTable[SvInitIndex].AutoXmlTag),
                                        ref (channelNameString));
                                    UInt16 SvID = (UInt16)((SvIdInitTable[SvInitIndex].AutoSvID) + (busIndex * MyBusArrayLeng));
                                    SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, myVarClass);

                                    myVarClass.Parent = this;

                                }
                                break;
                            // An unknown code creates nothing for this row and bus, so that ID
                            // stays absent from SvMap and later lookups of it yield null.
                            default:
                                Logger.Write(String.Format("Invalid TYPE"), ClassSettings.Default.ProcessName);
                                break;
                        }

                    }
                }
            }
            catch (Exception exception)
            {
                // The exception leaves both loops, so the map keeps only entries added before it
                // (a duplicate key from SvMap.Add would end up here too); the object is still
                // constructed.
                Logger.Write("CenterSurface Error in AutoOpBusObj");
                Logger.Write( String.Format("Exception {0}", exception), ClassSettings.Default.ProcessName);

            }
        }

        /// <summary>
        /// Set in the constructor from the same manager given to the base; both ActivateAssignments
        /// overloads cast it to CentreSurfaceDm, which throws for any other manager type.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// Adds one assignment per link row per bus. The destination steps by the row count (6) per
        /// bus and the source by 8, as in the bulk subscription. Example: bus index 1 with row
        /// {95,0} gives source 103 and destination 6.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputBusAssignments)
        {
            CentreSurfaceDm Dm = (CentreSurfaceDm)MyDeviceManager;

            int linkDataLength = ChannelLinkData.GetLength(0);
            // Uses the constructor's bus count, so each bus gets one entry per link row.
            for (int busIndex = 0; busIndex < (MaxOutputChannels / 2); busIndex++)
            {
                ushort busOffset = (ushort)(busIndex * linkDataLength);
                ushort busSourceOffset = (ushort)(busIndex * 2 * 4);
                for (int linkOffset = 0; linkOffset < linkDataLength; linkOffset++)
                {
                    // Every entry carries the same control and channel names for the given channel
                    // index; only the two link numbers change from entry to entry.
                    InputBusAssignments.AddAssignment(InputChannelIpBusCltrNames[channelIndex], SystemInputChannelNames[channelIndex],
                        (UInt16)(busSourceOffset + ChannelLinkData[linkOffset, (int)eIndexes.SourceIndex]), (UInt16)(busOffset + ChannelLinkData[linkOffset, (int)eIndexes.DestIndex]));

                }
            }

            return InputBusAssignments;
        }


        /// <summary>
        /// Fills a bulk subscription for this output channel: source handle and server ID come from
        /// the device manager, the destination handle from the channel's name. Each pass adds three
        /// links from the first three ChannelLinkData rows and subscribes the state variable keyed
        /// by each destination, then moves sources on by 4 and destinations by 3. Example: on the
        /// second pass row {97,1} gives source 101 and destination 4.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm Dm = (CentreSurfaceDm)MyDeviceManager;
            int linkDataLength = ChannelLinkData.GetLength(0);
            ushort busSourceOffset = 0;
            ushort busIndexOffset = 0;

            bulkAudioMessage.SrcHandle = Dm.Handle;
            bulkAudioMessage.DestHandle = Dm.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = Dm.DeviceServerID;


            // Now work through all of the possibles for this instance
            int linkOffset = 0;
            // Runs MaxOutputChannels passes, so destinations reach 3 * (MaxOutputChannels - 1) +
            // 2, and each of them must have an SvMap entry.
            for (int offset = 0; offset < MaxOutputChannels; offset++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)(busSourceOffset + ChannelLinkData[linkOffset, (int)eIndexes.SourceIndex]), Handle,
                    (ushort)(busIndexOffset + ChannelLinkData[linkOffset, (int)eIndexes.DestIndex])));
                AutoStateVars myVarClass;
                // TryGetValue leaves myVarClass null when the destination has no entry; the call
                // below then throws out of this method, since nothing here catches it.
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(UInt16)(busIndexOffset + ChannelLinkData[linkOffset, (int)eIndexes.DestIndex]), out myVarClass);
                myVarClass.SubscribeTo((UInt16)(busSourceOffset + ChannelLinkData[linkOffset, (int)eIndexes.SourceIndex]),
                    bulkAudioMessage.DestHandle, Message.eServerIDs.server1);
                linkOffset++;

                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)(busSourceOffset + ChannelLinkData[linkOffset, (int)eIndexes.SourceIndex]), Handle,
             (ushort)(busIndexOffset + ChannelLinkData[linkOffset, (int)eIndexes.DestIndex])));
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(UInt16)(busIndexOffset + ChannelLinkData[linkOffset, (int)eIndexes.DestIndex]), out myVarClass);
                myVarClass.SubscribeTo((UInt16)(busSourceOffset + ChannelLinkData[linkOffset, (int)eIndexes.SourceIndex]),
                    bulkAudioMessage.DestHandle, Message.eServerIDs.server1);
                linkOffset++;

                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)(busSourceOffset + ChannelLinkData[linkOffset, (int)eIndexes.SourceIndex]), Handle,
                (ushort)(busIndexOffset + ChannelLinkData[linkOffset, (int)eIndexes.DestIndex])));
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(UInt16)(busIndexOffset + ChannelLinkData[linkOffset, (int)eIndexes.DestIndex]), out myVarClass);
                myVarClass.SubscribeTo((UInt16)(busSourceOffset + ChannelLinkData[linkOffset, (int)eIndexes.SourceIndex]),
                    bulkAudioMessage.DestHandle, Message.eServerIDs.server1);
                // Back to the first row, so every pass reads only rows 0 to 2 of ChannelLinkData.
                linkOffset = 0;

                    // Shift the input channel and the output bus indexes appropritately.
                busSourceOffset += 4; // Although there are only two used pe bus, but to make sorting each out easier on the DSP, the gap is included.
                // With three links per pass the destinations stay contiguous: pass 0 uses 0 to 2,
                // pass 1 uses 3 to 5.
                busIndexOffset += 3;
            }

            return bulkAudioMessage;
        }


        /// <summary>
        /// DataMsg and DataFloatMsg go to the state variable named by SvParamID; an ID with no entry
        /// passes null to DecodeMessage. Any exception is reported and swallowed, including a Data
        /// message that is not a DataMsg. The return value is always 0.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {

                    case Message.eMsgType.DataMsg:
                        {
                            DataMsg dataMsg = (DataMsg)message;

                            UInt16 SvID = (UInt16)dataMsg.SvParamID;

                            AutoStateVars SvObjVar;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, out SvObjVar);
                            DecodeMessage(dataMsg, SvObjVar);
                        }

                        break;

                    //Data Request
                    case Message.eMsgType.DataFloatMsg:
                        {
                            UInt16 SvID = message.SvParamID;
                            AutoStateVars SvObjVar;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvID, out SvObjVar);
                            DecodeMessage(message, SvObjVar);
                        }
                        break;
                    default:
                        // Every other message type goes to the base handler unchanged.
                        AutoEntryPointMessage(message);
                        break;

                }
            }
            catch (Exception exception)
            {
                Globals.ReportMsgError(exception);
            }

            return (0);
        }

        /// <summary>
        /// Returns null for any number with no entry, including IDs of buses whose construction
        /// stopped early.
        /// </summary>
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
        {
            AutoStateVars tempSvVar;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvNumber, out tempSvVar);

            return tempSvVar;
        }

        /// <summary>
        /// Hands the whole map to the base cue loader, with the location and scope mask packed into
        /// an object array.
        /// </summary>
        public void RecallCue(string cueLocation, UInt64 replayScopeMask)
        {
            RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask });
        }

        /// <summary>
        /// Stores every entry under the BusChannel channel type.
        /// </summary>
        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            StoreCueItem(saveType, SvMap, SharedResources.StaticCueData.ChannelType.BusChannel);
        }

        /// <summary>
        /// Reverses the constructor's key formula. Example: ID 8 gives bus 8 / 6 = 1 and remainder
        /// 2, so "B_" plus the LeftGain tag. Since the table IDs run 0 to 5, every remainder finds
        /// a row; a bus quotient past the end of the prefix array throws.
        /// </summary>
        public override String GetAutoXmlTagFromSVid(UInt32 SViD)
        {
            int busIndex = (int)SViD / SvIdInitTable.Length;
            int svOffsetWithinBus = (int)SViD % SvIdInitTable.Length;
            int SvTypeIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == svOffsetWithinBus);



            return (busIndexeStrings[busIndex] + SvIdInitTable[SvTypeIndex].AutoXmlTag);
        }

        /// <summary>
        /// Only the low 16 bits of SvID select the entry, so 65544 reads the same variable as 8; a
        /// missing entry passes null to GetAudioDataFromSV.
        /// </summary>
        public override String GetLiveData(UInt32 SvID)
        {
            AutoStateVars SvObjVar;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(UInt16)SvID, out SvObjVar);
            return (GetAudioDataFromSV(SvObjVar));
        }


        /// <summary>
        /// Delegates to the base overload with this object's map.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }


    }
}
