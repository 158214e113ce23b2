/*
 * Builds and serves the automation state variables for the output buses of one output channel. The
 * constructor fills SvMap with one SV per SvIdInitTable row for each of MaxOutputChannels / 2
 * buses. It numbers each SV AutoSvID + bus * 6 and prefixes its XML tag with a bus letter. Both
 * ActivateAssignments overloads link audio parameter numbers to those same SV numbers, and the
 * bulk overload also subscribes each SV, so both need SvMap fully built first. Messages, cue
 * storage and recall, live data and tag lookup all find an SV in SvMap by numeric ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra.Messages;
using Galritra.Objects;
using Galritra.Interfaces;
using Galritra.Instrument;
using Galritra.Data;
using CDC_Globals;
using Ecosystem.ScopeDataManager;
using SharedResources;
using StaticCueData = SharedResources.StaticCueData;
using Galritra;
using GraphicalCue;

namespace Etype_CentreSurface
{
    public class AutoOpBusObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Keyed by numeric SV number cast to the enum, so the key for bus b and table row r is
        /// r.AutoSvID + b * 6 whether or not the enum names that value.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs, AutoStateVars> SvMap;
        private DeviceManager m_DeviceManager;


        //Galritra.Interface access to parent
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        #region Static Variannles
        /// <summary>
        /// Bus prefixes indexed by bus number, 33 entries from A_ to AG_, so bus 0 tags read
        /// A_LeftEnable. A bus index of 33 or more throws IndexOutOfRangeException in the
        /// constructor and in GetAutoXmlTagFromSVid.
        /// </summary>
        private static string[] busIndexeStrings = new string[] { "A_", "B_", "C_", "D_", "E_", "F_", "G_", "H_", "I_", 
                       "J_", "K_", "L_", "M_", "N_", "O_", "P_", "Q_", "R_", "S_", "T_", "U_", "V_", "W_", "X_", "Y_", "Z_", "AA_", "AB_", "AC_", "AD_", "AE_", "AF_", "AG_"    };
        #endregion

        /// <summary>
        /// Each row pairs an audio parameter number (column 0) with an SV number within one bus
        /// (column 1). The SV numbers 0 to 5 equal the AutoSvID values in SvIdInitTable, which is
        /// what lets a link's SV number be found in SvMap. Audio numbers run from 95 to 102 with
        /// gaps at 96 and 100.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,] {
            {95, 0},
              {97, 1},
              {98, 2},
              {99, 3},
              {101,4},
              {102,5},
        };
        /// <summary>
        /// One row per state variable of a bus: its ID within the bus, a type code for the
        /// constructor's switch (4 builds a switch SV, 2 a gain SV) and its XML tag. The row count,
        /// 6, is also the SV stride between buses and the divisor in GetAutoXmlTagFromSVid.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]{
             new cSvDataTable(0,4,"LeftEnable",AutoStateVars.eAutomationReplaytypes.eVolumeEnable,true),
             new cSvDataTable(1,4,"LeftOn",AutoStateVars.eAutomationReplaytypes.eVolumeEnable,true),
             new cSvDataTable(2,2,"LeftGain",AutoStateVars.eAutomationReplaytypes.eVolumeEnable,true),
             new cSvDataTable(3,4,"RightEnable",AutoStateVars.eAutomationReplaytypes.eVolumeEnable,true),
             new cSvDataTable(4,4,"RightOn",AutoStateVars.eAutomationReplaytypes.eVolumeEnable,true),
             new cSvDataTable(5,2,"RightGain",AutoStateVars.eAutomationReplaytypes.eVolumeEnable,true),
    
        };
        /// <summary>
        /// Runs the whole table once per bus, so each bus gets its own set of six SVs. Any
        /// exception, such as a duplicate key from Dictionary.Add or a bus index past the prefix
        /// table, is logged and swallowed, leaving SvMap with only the entries added before it.
        /// </summary>
        public AutoOpBusObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs, AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "OutputBus";

            int numSvs = SvIdInitTable.Length;
            string outBusName;

            // Every SV of every bus gets this one channel name. It is passed by ref, so any change
            // an SV constructor makes to it carries over to the SVs built after it.
            outBusName = BaseObject.getSystemOutputChannelNames((ushort)channelIndex);

            try
            {
                for (int i = 0; i < BaseObject.MaxOutputChannels / 2; i++)
                {
                    for (int x = 0; x < numSvs; x++)
                    {
                        switch (SvIdInitTable[x].AutoSvType)
                        {
                            case 0:  // byte
                                 AutoStateVarsByte tByte = new AutoStateVarsByte(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag, ref outBusName);
                                 ushort byteSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)byteSvid, tByte);
                                tByte.Parent = this;
                                break;
                            case 1:  // frequency
                                 AutoStateVarsFreq tFreq = new AutoStateVarsFreq(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag, ref outBusName);
                                 ushort freqSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)freqSvid, tFreq);
                                tFreq.Parent = this;
                                break;
                            case 2:  // gain
                                 AutoStateVarsGain tGain = new AutoStateVarsGain(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag, ref outBusName);
                                 // For bus 1 and LeftGain (AutoSvID 2) this gives 2 + 1 * 6 = 8,
                                 // with tag B_LeftGain. GetAutoXmlTagFromSVid reverses the same
                                 // arithmetic.
                                 ushort gainSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)gainSvid, tGain);
                                tGain.Parent = this;
                                break;
                            case 8:  // Percentage
                                 AutoStateVarsPercentage perc = new AutoStateVarsPercentage(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag,ref outBusName );
                                 ushort perSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)perSvid, perc);
                                perc.Parent = this;
                                break;
                            case 3:  // q value
                                 AutoStateVarsQ tQ = new AutoStateVarsQ(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag, ref outBusName);
                                 ushort qSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)qSvid, tQ);
                                tQ.Parent = this;
                                break;
                            case 4:  //  Switch
                                 AutoStateVarsSwitch tSwitch = new AutoStateVarsSwitch(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag, ref outBusName);
                                 ushort switchSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)switchSvid, tSwitch);
                                tSwitch.Parent = this;
                                break;
                            case 6:  //  string
                                 AutoStateVarsString tString = new AutoStateVarsString(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag, ref outBusName);
                                 ushort stringSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)stringSvid, tString);
                                tString.Parent = this;
                                break;
                            case 7:  //  time
                                 AutoStateVarsTime tTime = new AutoStateVarsTime(busIndexeStrings[i] + SvIdInitTable[x].AutoXmlTag, ref outBusName);
                                 ushort timeSvid = (ushort)(SvIdInitTable[x].AutoSvID + i * numSvs);
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(int)timeSvid, tTime);
                                tTime.Parent = this;
                                break;
                                // A type code with no case adds no entry for that row, so later
                                // lookups of its SV number return null. The loop then goes on with
                                // the next row.
                                default:
                                Logger.Write(string.Format("Invalid TYPE"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write("CenterSurface Error in AutoOpBusObj");
                Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Adds input-bus assignments for every bus. Each bus shifts audio numbers by x times the
        /// audio span of ChannelLinkData (8) and SV numbers by x * 6, so bus 1's first link is
        /// 95+8 -&gt; 0+6. The dm cast throws if the manager is not a CentreSurfaceDm.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputBusAssignments)
        {
            int numLinks, x, audioSpan;
            ushort channelBusOffset, channelAudioOffset, i;
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;


            numLinks = ChannelLinkData.GetLength(0);
            // Taken from the first and last rows, which assumes column 0 is in ascending order.
            // Reordering the table would change every bus offset.
            audioSpan = ChannelLinkData[numLinks - 1, 0] - ChannelLinkData[0, 0] + 1;
            for (x = 0; x < BaseObject.MaxOutputChannels / 2; x++)
            {
                channelBusOffset = (ushort)(x * numLinks);
                channelAudioOffset = (ushort)(x * audioSpan);
                // Column 1 plus bus * 6 equals the SvMap key the constructor gave that bus's row,
                // so each assignment targets an SV that exists.
                for (i = 0; i < numLinks; i++)
                    InputBusAssignments.AddAssignment(BaseObject.InputChannelIpBusCltrNames[channelIndex],
                                                          BaseObject.SystemInputChannelNames[channelIndex],
                                                          (ushort)(channelAudioOffset + ChannelLinkData[i, 0]),
                                                          (ushort)(channelBusOffset + ChannelLinkData[i, 1]));
            }

            // The set passed in is returned with this object's assignments appended.
            return InputBusAssignments;
        }

        //******** ActivateAssignments  ****************************
        // This version of activate is for the VRSM object to establish
        // automatic audio links to the object
        //
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // Links are made three at a time from rows 0 to 2 of ChannelLinkData, shifting audio
            // numbers by 4 and SV numbers by 3 on each pass. Pass 1 yields 99, 101, 102 to SVs 3,
            // 4, 5, the table's other rows. Pass 2 yields 103, 105, 106 to 6, 7, 8, matching bus 1
            // in the AssignmentSet overload. So two passes cover one bus, and MaxOutputChannels
            // passes cover all buses.
            int numLinks, x;
            ushort channelAudioOffset, channelSvOffset;
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;

            numLinks = ChannelLinkData.GetLength(0);
            channelAudioOffset = 0;
            channelSvOffset = 0;

            // The message goes from the device manager's handle to the audio handle of this output
            // channel, while each link carries this object's own Handle.
            bulkAudioMessage.SrcHandle = dm.Handle;
            bulkAudioMessage.DestHandle = dm.GetAudioHandle(BaseObject.getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = dm.DeviceServerID;
            AutoStateVars sv;
            int y = 0;

            for (x = 0; x < BaseObject.MaxOutputChannels; x++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)(channelAudioOffset + ChannelLinkData[y, 0]), Handle, (ushort)(channelSvOffset + ChannelLinkData[y, 1])));
                // The SV must exist. TryGetValue leaves sv null for a missing key, and SubscribeTo
                // would then throw out of this method, which has no handler.
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(ushort)(channelSvOffset + ChannelLinkData[y, 1]), out sv);
                sv.SubscribeTo((ushort)(channelAudioOffset + ChannelLinkData[y, 0]), bulkAudioMessage.DestHandle, Message.eServerIDs.DefaultSrcHandle);
                y++;
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)(channelAudioOffset + ChannelLinkData[y, 0]), Handle, (ushort)(channelSvOffset + ChannelLinkData[y, 1])));
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(ushort)(channelSvOffset + ChannelLinkData[y, 1]), out sv);
                sv.SubscribeTo((ushort)(channelAudioOffset + ChannelLinkData[y, 0]), bulkAudioMessage.DestHandle, Message.eServerIDs.DefaultSrcHandle);
                y++;
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)(channelAudioOffset + ChannelLinkData[y, 0]), Handle, (ushort)(channelSvOffset + ChannelLinkData[y, 1])));
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(ushort)(channelSvOffset + ChannelLinkData[y, 1]), out sv);
                sv.SubscribeTo((ushort)(channelAudioOffset + ChannelLinkData[y, 0]), bulkAudioMessage.DestHandle, Message.eServerIDs.DefaultSrcHandle);
                // Only rows 0 to 2 are ever read, and resetting y keeps the next pass on them
                // while the offsets below move it to the next half bus.
                y = 0;
                channelAudioOffset += 4;
                channelSvOffset += 3;
            }


            return bulkAudioMessage;
        }



        //****************************************************************
        // Process a message - decode according to type and ID.
        //
        public override ushort EntryPointMessage(Message message)
        {
            ushort retVal=0;
            AutoStateVars tSV;
            DataMsg dataMessage;
            

            try
            {
                // Get requests and data indications are decoded against the SV named by SvParamID.
                // Every other message type goes to AutoEntryPointMessage.
                switch (message.MessageType)
                {
                    case (Message.eMsgType.RequestGetIndMsg):
                        {
                            retVal = message.SvParamID;
                            // An ID not in SvMap leaves tSV null, and DecodeMessage receives it as
                            // null.
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)retVal, out tSV);
                            DecodeMessage(message, tSV);
                            break;
                        }

                    case (Message.eMsgType.DataIndMsg):
                        {
                            // If a DataIndMsg is not a DataMsg, this cast throws
                            // InvalidCastException, which the catch below passes to
                            // Globals.ReportMsgError.
                            dataMessage = (DataMsg)message;
                            retVal = dataMessage.SvParamID;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)retVal, out tSV);
                            DecodeMessage(dataMessage, tSV);
                            break;
                        }
                    default:
                        {
                            AutoEntryPointMessage(message);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }

            // Returns 0 on every path, whatever the message type or outcome.
            return (0);
        }

       
        #region Cue Instrument
        /// <summary>
        /// Returns null when SvNumber is not a key in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars state;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)SvNumber, out state);
            return state;
        }

        /// <summary>
        /// Cue recall and store hand the whole SvMap to the base class, so one cue covers every bus
        /// of this object. Stores are tagged as output channel data.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            base.RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs>(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            base.StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs>(saveType, SvMap, StaticCueData.ChannelType.Output);
        }
        #endregion

        #region General Automation Functions
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // Inverts the constructor's numbering. SViD 8 gives bus 8 / 6 = 1 and offset 8 % 6 =
            // 2, found at the LeftGain row, so the result is B_LeftGain. Every offset 0 to 5 has a
            // row, but a bus index of 33 or more throws IndexOutOfRangeException.
            int busindex = (int)SViD / SvIdInitTable.Length;
            int svOffsetWithinBus = (int)SViD % SvIdInitTable.Length;
            int lookupIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == svOffsetWithinBus);
            string qualifiedXMLString = busIndexeStrings[busindex] + SvIdInitTable[lookupIndex].AutoXmlTag;
            return qualifiedXMLString;
        }

        public override string GetLiveData(uint SvID)
        {
            AutoStateVars SV;
            
            // SvID is cast to ushort before the lookup, and an unknown ID passes null to
            // GetAudioDataFromSV.
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs)(ushort)SvID, out SV);
            return (GetAudioDataFromSV(SV));
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, 
                                            string fileLocation,
                                            CueMaster myCueMaster)
        {
            // Ripple storage also works on the full SvMap, keyed by the output bus enum.
            base.StoreRippleData<StateVariableAuto.StateVariableAutoIDs.AutoOpBusIDs>(SvMap, 
                                                                                  SourceParameterList,
                                                                                  fileLocation,
                                                                                  myCueMaster);
        }
        #endregion General Automation Functions

    }
}
