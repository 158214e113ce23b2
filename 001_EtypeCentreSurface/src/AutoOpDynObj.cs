/*
 * Holds the automation state variables for the dynamics of one output channel, whose tags begin
 * Chain_ and Compressor_, one SV per SvIdInitTable row keyed directly by its AutoSvID.
 * ActivateAssignments links each ChannelLinkData audio number to its SV number and subscribes that
 * SV. This means the constructor must first have built every SV the link table names. Messages,
 * cue and library storage and recall, live data and tag lookup all find an SV in SvMap by numeric
 * ID. Unlike the output bus object, there is no bus prefix or ID offset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Messages;
using Galritra.Objects;

using Galritra.Data;
using CDC_Globals;
using SharedResources;
using StaticCueData = SharedResources.StaticCueData;
using Galritra;

namespace Etype_CentreSurface
{
    public class AutoOpDynObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Keys are the AutoSvID values themselves, running from 0 to 15 with no entries for 6, 11
        /// and 12.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds, AutoStateVars> SvMap;
        private DeviceManager m_DeviceManager;


        //Galritra.Interface access to parent
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }


        /// <summary>
        /// Each row pairs an audio parameter number with an SV number. Every SV number here is an
        /// AutoSvID in SvIdInitTable, which ActivateAssignments needs because it subscribes the SV
        /// it finds for each row. Audio numbers are not in ascending order, since 76 comes last.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,] {
                    {65, 0}, //outputchainengage
                    {66, 1}, //chainfrequency
                    {67, 2}, //chaingain
                    {68, 3}, //chainq
                    {69, 4}, //chainshelf
                    {70, 5}, //chainhighend
                    {72, 7}, //compressonoff
                    {73, 8}, //Compressor_ThresholdLevel
                    {74, 9}, //Compressor_AttackTime
                    {75, 10}, //Compressor_Ratio
                    {78, 13}, //Compressor_ReleaseTime
                    {79, 14}, //compressorMakeupgain
                    {76, 15} //Compressor_VintageMode
             
        };
        /// <summary>
        /// The type codes read by the constructor's switch are 1 frequency, 2 gain, 3 Q, 4 switch,
        /// 7 time and 9 ratio. IDs are not contiguous, so GetAutoXmlTagFromSVid searches by ID
        /// instead of indexing.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]{
               new cSvDataTable(0,1,"Chain_Freq",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(1,2,"Chain_CutBoost",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(2,3,"Chain_Q",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(3,4,"Chain_InOut",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(4,4,"Chain_Shelf",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(5,4,"Chain_HIGH_Shelf",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(7,4,"Compressor_InOut",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(8,2,"Compressor_ThresholdLevel",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(9,7,"Compressor_AttackTime",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(10,9,"Compressor_Ratio",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(13,7,"Compressor_ReleaseTime",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(14,2,"Compressor_MakeUpGain",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
               new cSvDataTable(15,4,"Compressor_Vintage",AutoStateVars.eAutomationReplaytypes.eVolumeDynChain,true),
     
        };
        /// <summary>
        /// Builds one SV per table row for the single channel named by channelIndex. Unlike the
        /// output bus object, each SV also gets the row's ReplayScope as its replay mask. Any
        /// exception, such as a duplicate ID, is logged and ends filling the map early.
        /// </summary>
        public AutoOpDynObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds, AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "OutputDynSequence";

            int numSvs = SvIdInitTable.Length;
            string outChannelName;

            // Every SV shares this channel name. It is passed by ref, so a change one SV
            // constructor makes to it carries over to the SVs built after it.
            outChannelName = BaseObject.getSystemOutputChannelNames((ushort)channelIndex);

            try
            {
                for (int i = 0; i < numSvs; i++)
                {
                    // This switch has no default case, so a type code without a case adds no entry
                    // and logs nothing. Later lookups of that ID then return null.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case 0:  // byte
                            AutoStateVarsByte tByte = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort byteSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)byteSvid, tByte);
                            // The row's ReplayScope becomes the SV's replay mask, and each case
                            // below repeats this step for its own SV type.
                            tByte.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tByte.Parent = this;
                            break;
                        case 1:  // frequency
                            AutoStateVarsFreq tFreq = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort freqSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)freqSvid, tFreq);
                            tFreq.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tFreq.Parent = this;
                            break;
                        case 2:  // gain
                            AutoStateVarsGain tGain = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort gainSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)gainSvid, tGain);
                            tGain.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tGain.Parent = this;
                            break;
                        // In the current table, type 9 appears only on the Compressor_Ratio row,
                        // ID 10.
                        case 9:  // ratio
                            AutoStateVarsRatio ratio = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort ratioSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)ratioSvid, ratio);
                            ratio.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            ratio.Parent = this;
                            break;
                        case 3:  // q value
                            AutoStateVarsQ tQ = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort qSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)qSvid, tQ);
                            tQ.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tQ.Parent = this;
                            break;
                        case 4:  //  Switch
                            AutoStateVarsSwitch tSwitch = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort switchSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)switchSvid, tSwitch);
                            tSwitch.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tSwitch.Parent = this;
                            break;
                        case 6:  //  string
                            AutoStateVarsString tString = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort stringSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)stringSvid, tString);
                            tString.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tString.Parent = this;
                            break;
                        case 7:  //  time
                            AutoStateVarsTime tTime = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref outChannelName);
                            ushort timeSvid = (ushort)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)timeSvid, tTime);
                            tTime.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tTime.Parent = this;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write("CenterSurface Error in AutoOpDynObj");
                Logger.Write(string.Format("Exception {0}", e),MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

      
        //******** ActivateAssignments  ****************************
        // This version of activate is for the VRSM object to establish
        // automatic audio links to the object
        //
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            int numLinks, x;
            // The cast throws InvalidCastException unless the DeviceManager is a CentreSurfaceDm,
            // and nothing in this method catches it.
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;

            numLinks = ChannelLinkData.GetLength(0);

            // The message goes from the device manager's handle to this output channel's audio
            // handle, while each link carries this object's own Handle.
            bulkAudioMessage.SrcHandle = dm.Handle;
            bulkAudioMessage.DestHandle = dm.GetAudioHandle(BaseObject.getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = dm.DeviceServerID;
            // No offsets are applied. Row 10, for example, links audio 78 to SV 13 and subscribes
            // SV 13 to audio 78.
            for (x = 0; x < numLinks; x++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[x, 0],
                                                                                Handle,
                                                                                ChannelLinkData[x, 1]));
                AutoStateVars sv;
                // If a row's SV number is not in SvMap, sv stays null and SubscribeTo then throws
                // out of this method.
                SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)ChannelLinkData[x, 1], out sv);
                sv.SubscribeTo(ChannelLinkData[x, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.DefaultSrcHandle);
            }
            return bulkAudioMessage;
        }



        //****************************************************************
        // Process a message - decode according to type and ID.
        //
        public override ushort EntryPointMessage(Message message)
        {
            AutoStateVars tSV;
       
            try
            {
                // This object decodes DataFloatMsg and DataMsg, unlike the request and indication
                // types the output bus object decodes. Both are handled the same way, and every
                // other type goes to AutoEntryPointMessage.
                switch (message.MessageType)
                {
                    case (Message.eMsgType.DataFloatMsg):
                        {
                            ushort svId = message.SvParamID;


                            // An ID not in SvMap passes a null SV to DecodeMessage.
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)svId, out tSV);
     
                            DecodeMessage(message, tSV);
                            break;
                        }

                    case (Message.eMsgType.DataMsg):
                        {
                            ushort svId = message.SvParamID;

                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)svId, out tSV);
        
                            DecodeMessage(message, tSV);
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

            // Exceptions are caught and passed to Globals.ReportMsgError, and 0 is returned on
            // every path.
            return (0);
        }

        //************* Cue Recall Functions ***************************
        #region Cue Instrument
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            // Null when SvNumber is not a key in SvMap.
            AutoStateVars state;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvNumber, out state);
            return state;
        }

       	/// <summary>
       	/// Cue recall and store, like the library functions below, pass the whole SvMap to the base
       	/// class, so every SV of this object takes part.
       	/// </summary>
       	public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            base.RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds>(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            base.StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds>(saveType, SvMap,StaticCueData.ChannelType.Output);
        }
        #endregion Cue Instrument



        #region Library Item Functions

        /// <summary>
        /// Uses the RecallCueData overload that takes a file location and file name in place of a
        /// replay scope mask.
        /// </summary>
        public void RecallLibraryItem(string fileLocation, string fileName)
        {
            base.RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds>(SvMap,fileLocation,fileName);
        }
        #endregion Library Item Functions


        //**************** General Automation Functions *****************
        #region General Automation Functions
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {

            // Searches by ID because the IDs have gaps: SViD 10 is found at row 9,
            // Compressor_Ratio. An ID with no row, such as 6, gives -1, and indexing with it
            // throws IndexOutOfRangeException.
            int lookupIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[lookupIndex].AutoXmlTag;
        }

        public override string GetLiveData(uint SvID)
        {
            AutoStateVars SV;
            
            // SvID is cast to ushort before the lookup, and an unknown ID passes null to
            // GetAudioDataFromSV.
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)(ushort)SvID, out SV);
            return (GetAudioDataFromSV(SV));
        }

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, 
                                            string fileLocation,
                                            CueMaster myCueMaster)
        {
            base.StoreRippleData<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds>(SvMap, 
                                                                                  SourceParameterList,
                                                                                  fileLocation,
                                                                                  myCueMaster);
        }

        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {
            // Hands the whole SvMap, the location and the name stem to the base library store.
            base.StoreLibraryItem<StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds>(SvMap,
                                                                               StaticCueData.ChannelType.Input,
                                                                               fileLocation,
                                                                               fileNameStem, null);
        }
        #endregion General Automation Functions



        /// <summary>
        /// Calls to this method are compiled only when DEBUG is defined. It takes an AutoIpEqIds
        /// value, looks it up by its numeric value in this object's map and writes the matching
        /// SV's DataFromAudio into the text box.
        /// </summary>
        [Conditional("DEBUG")]
        private void UpdateSwitch(TextBox r, StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds SvID)
        {
            AutoStateVars SV;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpDynIds)SvID, out SV);
            // Each case casts to the SV type it expects, so the SV found must be of that type. A
            // null SV makes the property read throw, and an ID with no case leaves the text box
            // unchanged.
            switch (SvID)
            {
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.StateVarChainEngage:
                    {
                        AutoStateVarsSwitch sw = (AutoStateVarsSwitch)SV;
                        r.Text = (sw.DataFromAudio).ToString();
                        break;
                    }
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.ChainFrequency:
                    {
                        AutoStateVarsFreq f = (AutoStateVarsFreq)SV;
                        r.Text = (f.DataFromAudio).ToString();
                        break;
                    }
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.ChainGain:
                    {
                        AutoStateVarsGain g = (AutoStateVarsGain)SV;
                        r.Text = (g.DataFromAudio).ToString();
                        break;
                    }
                case StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds.Chain_Q:
                    {
                        AutoStateVarsQ q = (AutoStateVarsQ)SV;
                        r.Text = (q.DataFromAudio).ToString();
                        break;
                    }
            }
        }

    }
}
