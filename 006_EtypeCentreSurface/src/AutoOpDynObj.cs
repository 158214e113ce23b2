/*
 * Builds and drives the automation state variables for the chain and compressor controls of one
 * output channel. The constructor creates one state variable per SvIdInitTable row, keyed in SvMap
 * by the row ID alone and given the row's tag and replay scope. ActivateAssignments turns each
 * ChannelLinkData row into one audio link and subscribes the state variable whose ID equals that
 * link's destination. Incoming messages, live data reads and cue, library and ripple storage all
 * reach the state variables through SvMap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;

using Galritra;
using Galritra.Data;
using Galritra.Objects;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

namespace Etype_CentreSurface
{
    public class AutoOpDynObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Keyed directly by table ID, so IDs 6, 11 and 12, which no row uses, never have entries.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds, AutoStateVars> SvMap;

        /// <summary>
        /// Each row pairs two link numbers read through eIndexes. The destination column holds the
        /// same thirteen IDs as SvIdInitTable, so every link has a matching state variable once the
        /// constructor finishes without error.
        /// </summary>
        public static UInt16[,] ChannelLinkData =
            new ushort[,]
            {
                                                  
												{ 65,0 },
												{ 66,1 },
												{ 67,2 },
												{ 68,3 },
												{ 69,4 },
												{ 70,5 },
												{ 72,7 },
												{ 73,8 },
												{ 74,9 },
												{ 75,10 },
												{ 78,13 },
												{ 79,14 },
												{ 76,15 }
            };

        /// <summary>
        /// IDs here are final keys with no per-bus offset, and the type codes are the literals
        /// switched on in the constructor, for example 9 for the ratio row and 7 for the two time
        /// rows.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
        {
          
            new cSvDataTable(0, 1,  "Chain_Freq", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(1, 2,  "Chain_CutBoost", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(2, 3,  "Chain_Q", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(3, 4,  "Chain_InOut", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(4, 4,  "Chain_Shelf", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(5, 4,  "Chain_HIGH_Shelf", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(7, 4, "Compressor_InOut", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(8, 2, "Compressor_ThresholdLevel", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(9,7, "Compressor_AttackTime", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(10,9, "Compressor_Ratio", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(13, 7, "Compressor_ReleaseTime", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(14,2, "Compressor_MakeUpGain", AutoStateVars.eAutomationReplaytypes.opDyn, true),
            new cSvDataTable(15, 4, "Compressor_Vintage", AutoStateVars.eAutomationReplaytypes.opDyn, true)
        

        };

        // Local storage
        private DeviceManager m_DeviceManager;

        /// <summary>
        /// Walks the table once. For each row the type code picks the class, and the new variable
        /// is keyed by the row ID, given the row's ReplayScope as its replay mask and parented to
        /// this object. Example: row (13, 7, "Compressor_ReleaseTime") creates a time variable
        /// under key 13.
        /// </summary>
        public AutoOpDynObj(DeviceManager dm, int channelIndex) :
            base(dm)
        {
            this.SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds, AutoStateVars>();
            this.MyDeviceManager = dm;
            XmlAutoObjTag = "OutputDynSequence";


            int myArrayLeng = SvIdInitTable.Length;
            String channelNameString;

            // Resolved once and passed by reference to every variable.
            channelNameString = getSystemOutputChannelNames((ushort)channelIndex);
            try
            {
                for (int SvInitIndex = 0; SvInitIndex < myArrayLeng; SvInitIndex++)
                {

                    UInt16 tempStemp = SvIdInitTable[SvInitIndex].AutoSvType;
                    switch (tempStemp)
                    {
                        case 0:
                            {
                                AutoStateVarsByte myVarClass = new AutoStateVarsByte((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }
                            break;
                        case 1:
                            {
                                AutoStateVarsFreq myVarClass = new AutoStateVarsFreq((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }
                            break;
                        case 2:
                            {
                                AutoStateVarsGain myVarClass = new AutoStateVarsGain((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }
                            break;
                        case 9:
                            {
                                AutoStateVarsRatio myVarClass = new AutoStateVarsRatio((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }
                            break;
                        case 3:
                            {
                                AutoStateVarsQ myVarClass = new AutoStateVarsQ((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }
                            break;
                        case 4:
                            {
                                AutoStateVarsSwitch myVarClass = new AutoStateVarsSwitch((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }

                            break;
                        case 6:
                            {
                                AutoStateVarsString myVarClass = new AutoStateVarsString((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }
                            break;
                        case 7:
                            {
                                AutoStateVarsTime myVarClass = new AutoStateVarsTime((SvIdInitTable[SvInitIndex].AutoXmlTag), ref (channelNameString));
                                UInt16 SvID = (SvIdInitTable[SvInitIndex].AutoSvID);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, myVarClass);
                                myVarClass.SvReplayMask = SvIdInitTable[SvInitIndex].ReplayScope;
                                myVarClass.Parent = this;
                            }
                            break;
                        // Codes with no case, such as 5 or 8, leave that ID out of SvMap without
                        // logging; any row whose ID is also a link destination must use a handled
                        // code.
                        default:
                            break;
                    }

                }
            }
            catch (Exception exception)
            {
                // Logs and lets construction finish; rows after the failing one get no entries,
                // and a duplicate table ID would throw from SvMap.Add and land here.
                Logger.Write("CenterSurface Error in AutoOpDynObj");
                Logger.Write(String.Format("Exception {0}", exception), ClassSettings.Default.ProcessName);

            }
        }


        /// <summary>
        /// ActivateAssignments casts this to CentreSurfaceDm, which throws for any other manager
        /// type.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// Sets the message's source handle and server ID from the device manager and its
        /// destination handle from this channel's name. It then adds one link per ChannelLinkData
        /// row, with the numbers taken unchanged. Example: row {72,7} adds a link from 72 to 7 and
        /// subscribes the variable with ID 7 (Compressor_InOut) to source 72.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm Dm = (CentreSurfaceDm)MyDeviceManager;
            int linkDataLength = ChannelLinkData.GetLength(0);

            bulkAudioMessage.SrcHandle = Dm.Handle;
            bulkAudioMessage.DestHandle = Dm.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = Dm.DeviceServerID;

            // Now work through all of the possibles for this instance
            for (int offset = 0; offset < linkDataLength; offset++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[offset, (int)eIndexes.SourceIndex], Handle, ChannelLinkData[offset, (int)eIndexes.DestIndex]));
                AutoStateVars myVarClass;
                // The result is used without a null check, so this relies on the destination IDs
                // matching the table as noted on ChannelLinkData.
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)ChannelLinkData[offset, (int)eIndexes.DestIndex], out myVarClass);
                myVarClass.SubscribeTo(ChannelLinkData[offset, (int)eIndexes.SourceIndex], bulkAudioMessage.DestHandle, Message.eServerIDs.server1);

            }
            return bulkAudioMessage;
        }

        /// <summary>
        /// Data and RequestData messages both go to DecodeMessage with the variable named by
        /// SvParamID, or null if that ID has no entry; every other type goes to the base handler.
        /// Exceptions are reported and swallowed, and the result is always 0.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {

            try
            {
                switch (message.MessageType)
                {

                    case Message.eMsgType.Data:
                        {
                            UInt16 SvID = message.SvParamID;
                            AutoStateVars SvObjVar;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, out SvObjVar);
                            DecodeMessage(message, SvObjVar);
                        }
                        break;

                    //Data Request
                    case Message.eMsgType.RequestData:
                        {
                            UInt16 SvID = message.SvParamID;
                            AutoStateVars SvObjVar;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, out SvObjVar);

                            DecodeMessage(message, SvObjVar);
                        }
                        break;

                    default:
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
        /// Returns null for any number with no entry.
        /// </summary>
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
        {
            AutoStateVars tempSvVar;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvNumber, out tempSvVar);

            return tempSvVar;
        }

        /// <summary>
        /// Hands the map to the base cue loader, with the location and replay scope mask packed
        /// into an object array.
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
        /// Uses the same base loader as RecallCue, but the object array carries a file location and
        /// file name instead of a location and scope mask.
        /// </summary>
        public void RecallLibraryItem(string fileLocation, string fileName)
        {
            RecallCueData(SvMap, new object[] { fileLocation, fileName });
        }


        /// <summary>
        /// Finds the row by exact ID and returns its tag without a prefix. An ID not in the table,
        /// such as 6, makes FindIndex return -1, and the index then throws.
        /// </summary>
        public override String GetAutoXmlTagFromSVid(UInt32 SViD)
        {
            int SvTypeIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return (SvIdInitTable[SvTypeIndex].AutoXmlTag);
        }

        /// <summary>
        /// Only the low 16 bits of SvID select the entry; a missing entry passes null to
        /// GetAudioDataFromSV.
        /// </summary>
        public override String GetLiveData(UInt32 SvID)
        {
            AutoStateVars SvObjVar;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)(UInt16)SvID, out SvObjVar);
            return (GetAudioDataFromSV(SvObjVar));
        }


        /// <summary>
        /// Delegates to the base overload with this object's map.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

        /// <summary>
        /// Stores every entry under the DynAudioObject channel type with the given location and
        /// name stem; the last argument is null.
        /// </summary>
        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {
            StoreLibraryItem(SvMap, SharedResources.StaticCueData.ChannelType.DynAudioObject, fileLocation, fileNameStem, null);
        }

        /// <summary>
        /// Calls to this method are kept only in builds that define DEBUG. It looks the ID up in
        /// this map by its numeric value, casts the entry to the class of its case and writes that
        /// entry's DataFromAudio into the box. IDs with no case leave the box unchanged, and an
        /// entry of another class makes the cast throw.
        /// </summary>
        [Conditional("DEBUG")]
        private void UpdateSwitch(TextBox r, StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds SvID)
        {
            AutoStateVars SvObjVar;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, out SvObjVar);
            switch (SvID)
            {
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.Chain_InOut:
                    r.Text = ((AutoStateVarsSwitch)SvObjVar).DataFromAudio.ToString();
                    break;
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.Chain_Freq:
                    r.Text = ((AutoStateVarsFreq)SvObjVar).DataFromAudio.ToString();
                    break;
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.Chain_CutBoost:
                    r.Text = ((AutoStateVarsGain)SvObjVar).DataFromAudio.ToString();
                    break;
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.Chain_Q:
                    r.Text = ((AutoStateVarsQ)SvObjVar).DataFromAudio.ToString();
                    break;
            }
        }
    }

}
