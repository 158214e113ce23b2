/*
 * Builds the automation object for one numbered FX delay unit. The constructor turns each
 * SvIdInitTable row into a typed state variable and stores it in SvMap under its id, with this
 * object as its Parent. ActivateAssignments then fills a bulk audio subscription message from
 * ChannelLinkData, so SvMap must be filled first. EntryPointMessage routes incoming OBJ_DATA and
 * OBJ_AUDIO messages through SvMap to DecodeMessage and hands every other type to
 * AutoEntryPointMessage. The cue and library methods pass the whole SvMap to shared store and
 * recall helpers, tagged as an FX delay unit.
 */
using System;
using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

namespace Etype_CentreSurface
{
    class AutoFxDelayUnitObj : AutomationSurfaceObject
    {
        #region  Constructor    

        /// <summary>
        /// channelIndex is zero-based and only feeds the unit name. Errors while building SvMap are
        /// logged and not rethrown, so the object is still created. In that case SvMap holds only
        /// the variables added before the failing row.
        /// </summary>
        public AutoFxDelayUnitObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            SvMap = new Dictionary<StateVariableAutoIDs.FXDelayUnitIds, AutoStateVars>();

            MyDeviceManager = dm;
            XmlAutoObjTag = "SingleFxDelay";

            int numStateVariables = SvIdInitTable.Length;

            // D2 pads to two digits after adding one: channelIndex 0 gives FxDelayName followed by
            // 01, and channelIndex 11 gives FxDelayName followed by 12. ActivateAssignments builds
            // the same string from its Index, so both must get the same index for the handle
            // lookup to find this unit.
            var fxDelayUnitName = string.Format("{0}{1:D2}", FxDelayName, channelIndex + 1);

            try
            {
                // Rows are handled in table order. A row whose AutoSvType matches no case below,
                // such as 5 or 10, leaves the switch without adding anything. A repeated AutoSvID
                // makes Dictionary.Add throw, which ends the loop at the catch.
                for (int i = 0; i < numStateVariables; i++)
                {
                    // The type code picks the state variable class: 0 byte, 1 frequency, 2 and 3
                    // gain, 4 switch, 6 string, 7 time, 8 percentage, 9 ratio, 11 degree.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case 0: //byte
                            var byteSv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index0 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index0, byteSv);
                            byteSv.Parent = this;
                            break;
                        case 11:
                            var degreeSv = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index11 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index11, degreeSv);
                            degreeSv.Parent = this;
                            break;
                        case 8:
                            var percSv = new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index8 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index8, percSv);
                            percSv.Parent = this;
                            break;
                        case 9:
                            var ratioSv = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index9 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index9, ratioSv);
                            ratioSv.Parent = this;
                            break;
                        case 1: //Freq
                            var freqSv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index1 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index1, freqSv);
                            freqSv.Parent = this;
                            break;
                        case 2: //Gain
                            var gainSv1 = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index2 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index2, gainSv1);
                            gainSv1.Parent = this;
                            break;
                        case 3: //Gain
                            var gainSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index3 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index3, gainSv);
                            gainSv.Parent = this;
                            break;
                        case 4: //signalflow switch
                            var swSv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index4 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index4, swSv);
                            swSv.Parent = this;
                            break;
                        case 6://string
                            // String variables are the only kind given starting values here: both
                            // DataFromAudio and DataToAudio begin as string.Empty.
                            var nameSv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName)
                            {
                                DataFromAudio = string.Empty,
                                DataToAudio = string.Empty
                            };
                            ushort index6 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index6, nameSv);
                            nameSv.Parent = this;
                            break;
                        case 7://time
                            var timeSv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref fxDelayUnitName);
                            ushort index7 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXDelayUnitIds)index7, timeSv);
                            timeSv.Parent = this;
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                // The failure is written twice: first a fixed text line, then the full exception
                // under the ProcessName category taken from the application settings.
                Logger.Write("CenterSurface Error in AutoModulationbUnitObj");
                Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }
        #endregion

        #region Parameters

        /// <summary>
        /// Keys are each row's AutoSvID cast to FXDelayUnitIds. ActivateAssignments,
        /// EntryPointMessage, getAutoSV and the cue and library methods all read this map. Because
        /// the field is public, other code can also replace or change it.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.FXDelayUnitIds, AutoStateVars> SvMap;

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// Set in the constructor. ActivateAssignments casts it to CentreSurfaceDm, so a device
        /// manager of any other type makes that method throw InvalidCastException.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// Thirteen rows, one per linked parameter. Column 0 is passed to SingleAudioLink and
        /// SubscribeTo along with the unit's audio handle, and column 1 is the SvMap key it feeds.
        /// Most rows pair equal numbers, but {16, 18} links 16 to SvMap entry 18. Every column 1
        /// value must be a key in SvMap, or the indexer in ActivateAssignments throws
        /// KeyNotFoundException.
        /// </summary>
        public static ushort[,] ChannelLinkData = {
                                                      {8, 8},
                                                      {1, 1},
                                                      {2, 2}, //Frequency
                                                      {3, 3}, //Gain
                                                      {4, 4}, 
                                                      {5, 5},  
                                                      {6, 6}, 
                                                      {7, 7}, 
                                                      {16, 18},  
                                                      {10, 10}, 
                                                      {11, 11}, 
                                                      {12, 12}, 
                                                      {13, 13}, 
                                                  };

        /// <summary>
        /// The constructor reads only AutoSvID, AutoSvType and AutoXmlTag from each entry. All 13
        /// entries pass CueReplay and true.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = {
                                                         new cSvDataTable(8,4, "FxDelayPresetNumber", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(1, 6, "DelayName", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(2, 1, "HS_FilterFreq", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(3, 2, "HS_FilterGain", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(4, 4, "HS_FilterIn", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(5, 1, "LS_FilterFreq", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(6, 2, "LS_FilterGain", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(7, 4, "LS_FilterIn", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(18,4, "GlobalDelay", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(10,7, "TempoBpm", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(11,9, "TempoFactor", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(12,7, "MainDelayTime", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(13,8, "FeedBackPercentage", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                     };


        #endregion

        #region  Methods       

        //Assigns handles to audio subscriptions
        //message;  Parameter sent with the message holds audio subscriptions
        public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            //This method should subscripe to all the parameters
            //that are required for automation

            var dm = (CentreSurfaceDm)MyDeviceManager;

            // GetLength(0) counts the rows of the two-dimensional array (13), not its 26 elements.
            var Cnt = ChannelLinkData.GetLength(0);

            var handleName = string.Format("{0}{1:D2}", FxDelayName, Index + 1);

            // Every row sets the same three header fields to the same values, because handleName
            // does not change inside the loop. Each row then adds one link and one subscription to
            // the same message.
            for (int i = 0; i < Cnt; i++)
            {
                //Subscribe to delay unit parameter
                bulkAudioMessage.SrcHandle = dm.Handle;
                bulkAudioMessage.DestHandle = dm.GetAudioHandle(handleName);
                bulkAudioMessage.SourceServerID = dm.DeviceServerID;

                //Link delay unit parameter to central switcher to automation object variable                
                var audioLink = new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]);
                // Links build up on the message and nothing is sent here. The caller gets the
                // filled message back as the return value.
                bulkAudioMessage.addedAudioChannelIn(audioLink);

                //Subscribe delay unit parameter automation object variable                 
                var stateVar = SvMap[(StateVariableAutoIDs.FXDelayUnitIds)ChannelLinkData[i, 1]];
                // SubscribeTo gets the DestHandle just set above, so the state variable uses the
                // same audio handle as the link.
                stateVar.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
            }

            // Returns the same instance that was passed in, now holding one link per row.
            return bulkAudioMessage;
        }

        //Message entrypoint for automateion object handle messages sent from
        //devices it is subscribed to
        //
        public override ushort EntryPointMessage(Message message)
        {
            ushort svId = 0;

            try
            {
                switch (message.MessageType)
                {                    
                    case Message.eMsgType.OBJ_DATA:                      
                        // The cast throws InvalidCastException if an OBJ_DATA message is not a
                        // DataMsg. The catch below reports that exception.
                        var dataMsg = (DataMsg)message;
                        svId = dataMsg.SvParamID;
                        AutoStateVars var;
                        // The result of TryGetValue is ignored. An id with no SvMap entry sets var
                        // to null, and DecodeMessage is still called with it.
                        SvMap.TryGetValue((StateVariableAutoIDs.FXDelayUnitIds)svId, out var);
                        DecodeMessage(dataMsg, var);
                        break;
                    case Message.eMsgType.OBJ_AUDIO:                       
                        svId = message.SvParamID;
                        // The var declared in the OBJ_DATA section is in scope for the whole
                        // switch block, so this section reuses it. Here SvParamID is read from the
                        // base Message without a cast.
                        SvMap.TryGetValue((StateVariableAutoIDs.FXDelayUnitIds)svId, out var);
                        DecodeMessage(message, var);
                        break;
                    default:                       
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception E)
            {
                // Exceptions from the cast, lookup or decoding are reported and not rethrown, so
                // the caller never sees them.
                Globals.ReportMsgError(E);
            }
            // The result is 0 whether the message was handled, unmatched or failed.
            return 0;
        }

        /// <summary>
        /// Returns the automation state variable for the given id, or null if there is none.
        /// </summary>
        ///
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars var;
            // SvNumber is cast to the enum without a range check; an unknown number simply misses
            // the lookup.
            SvMap.TryGetValue((StateVariableAutoIDs.FXDelayUnitIds)SvNumber, out var);
            return var;
        }

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Cue recall and library recall both go through RecallCueData with SvMap and differ
            // only in the argument array. Here it holds two values, location and scope mask;
            // RecallLibraryItem passes three.
            this.RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask});
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            this.StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.FxDelayUnit);
        }

        public void RecallLibraryItem(string fileLocation, string fileName, string elementName = null)
        {
            // elementName may stay null; it is still placed as the third array element.
            this.RecallCueData(SvMap, new object[] { fileLocation, fileName, elementName});
        }

        public void StoreLibraryItem(string fileLocation, string fileNameStem, string fxElementName = null)
        {
            // This calls a different StoreLibraryItem overload, which takes SvMap and the channel
            // type first, so the method does not call itself.
            this.StoreLibraryItem(SvMap, StaticCueData.ChannelType.FxDelayUnit, fileLocation, fileNameStem, fxElementName);
        }
        #endregion
    }
}
