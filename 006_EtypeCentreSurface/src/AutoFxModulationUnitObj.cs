/*
 * Builds the automation object for one numbered FX modulation unit. The constructor turns each
 * SvIdInitTable row into a typed state variable in SvMap, keyed by id and parented to this object.
 * ActivateAssignments walks ChannelLinkData to fill a bulk audio subscription: for each row it
 * adds an audio link to this object's handle and subscribes the matching SvMap variable to the
 * unit's audio handle. EntryPointMessage routes data and audio messages to DecodeMessage by their
 * SvParamID. Cue and library storage and recall pass SvMap to shared helpers tagged as an FX
 * modulation unit.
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
    class AutoFxModulationUnitObj : AutomationSurfaceObject
    {
        #region  Constructor    

        /// <summary>
        /// The zero-based channelIndex affects only the unit name. If building SvMap throws, the
        /// exception is logged and the object keeps whatever variables were added before the
        /// failing row.
        /// </summary>
        public AutoFxModulationUnitObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            SvMap = new Dictionary<StateVariableAutoIDs.FXModulationUnitIds, AutoStateVars>();

            MyDeviceManager = dm;
            XmlAutoObjTag = "SingleFxModulation";

            int numStateVariables = SvIdInitTable.Length;

            // Example: channelIndex 3 gives FxModulationName followed by 04. ActivateAssignments
            // rebuilds this name from its own Index to look up the audio handle, so the two
            // indexes must match.
            var fxModulationUnitName = string.Format("{0}{1:D2}", FxModulationName, channelIndex + 1);

            try
            {
                // Entries are processed in table order. A type code with no case below adds
                // nothing. A duplicate AutoSvID makes Dictionary.Add throw and stops the loop at
                // the catch.
                for (int i = 0; i < numStateVariables; i++)
                {
                    // Handled codes: 0 byte, 1 frequency, 2 and 3 gain, 4 switch, 6 string, 7
                    // time, 9 ratio, 11 degree. There is no case 8 here, and no entry in this
                    // table uses 8.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case 0: //byte
                            var byteSv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index0 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index0, byteSv);
                            byteSv.Parent = this;
                            break;
                        case 11:
                            var degreeSv = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index11 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index11, degreeSv);
                            degreeSv.Parent = this;
                            break;
                        case 9:
                            var ratioSv = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index9 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index9, ratioSv);
                            ratioSv.Parent = this;
                            break;
                        case 1: //Freq
                            var freqSv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index1 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index1, freqSv);
                            freqSv.Parent = this;
                            break;
                        case 2: //Gain
                            var gainSv1 = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index2 = SvIdInitTable[i].AutoSvID;                            
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index2, gainSv1);
                            gainSv1.Parent = this;
                            break;
                        case 3: //Gain
                            var gainSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index3 = SvIdInitTable[i].AutoSvID;                            
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index3, gainSv);
                            gainSv.Parent = this;
                            break;
                        case 4: //signalflow switch
                            var swSv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index4 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index4, swSv);
                            swSv.Parent = this;
                            break;
                        case 6://string
                            // Only string variables get starting values, with both directions
                            // empty.
                            var nameSv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName)
                            {
                                DataFromAudio = string.Empty,
                                DataToAudio = string.Empty
                            };
                            ushort index6 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index6, nameSv);
                            nameSv.Parent = this;
                            break;
                        case 7://time
                            var timeSv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref fxModulationUnitName);
                            ushort index7 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.FXModulationUnitIds)index7, timeSv);
                            timeSv.Parent = this;
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                // Logs a fixed line, then the full exception under the ProcessName category from
                // the application settings.
                Logger.Write("CenterSurface Error in AutoModulationbUnitObj");
                Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }
        #endregion

        #region Parameters

        /// <summary>
        /// Keyed by each entry's AutoSvID cast to FXModulationUnitIds. It is filled once in the
        /// constructor and read by every method below.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.FXModulationUnitIds, AutoStateVars> SvMap;

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// ActivateAssignments casts this to CentreSurfaceDm, so it must hold that type when that
        /// method runs.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// Eleven rows, all pairing equal numbers. Column 0 goes to SingleAudioLink and
        /// SubscribeTo, and column 1 selects the SvMap variable. Each column 1 value must exist as
        /// a key in SvMap, or ActivateAssignments throws KeyNotFoundException.
        /// </summary>
        public static ushort[,] ChannelLinkData = {
                                                      {9, 9},
                                                      {1, 1},
                                                      {8, 8},
                                                      {2, 2}, //Frequency
                                                      {3, 3}, //Gain
                                                      {4, 4}, 
                                                      {5, 5},  
                                                      {6, 6}, 
                                                      {7, 7}, 
                                                      {11, 11},
                                                      {12, 12},  //ratio
                                                  };

        /// <summary>
        /// The constructor uses AutoSvID, AutoSvType and AutoXmlTag from each of the 11 entries.
        /// Every entry passes CueReplay and true.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = {
                                                         new cSvDataTable(9,4, "FxModulationPresetNumber", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(1, 6, "ModulationName", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(8, 7, "ModulationPreDelay", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(2, 1, "HS_FilterFreq", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(3, 2, "HS_FilterGain", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(4, 4, "HS_FilterIn", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(5, 1, "LS_FilterFreq", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(6, 2, "LS_FilterGain", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(7, 4, "LS_FilterIn", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(11, 9, "Speed", AutoStateVars.eAutomationReplaytypes.CueReplay, true),
                                                         new cSvDataTable(12, 9, "Intensity", AutoStateVars.eAutomationReplaytypes.CueReplay, true)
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

            // Row count of the link table, 11 here.
            var Cnt = ChannelLinkData.GetLength(0);

            // Same format as the constructor's unit name; for example, Index 0 looks up
            // FxModulationName followed by 01.
            var handleName = string.Format("{0}{1:D2}", FxModulationName, Index + 1);

            // The three header fields get identical values on every pass. Only the links and
            // subscriptions build up on the message, one of each per row.
            for (int i = 0; i < Cnt; i++)
            {
                //Subscribe to modulation unit parameter
                bulkAudioMessage.SrcHandle = dm.Handle;
                bulkAudioMessage.DestHandle = dm.GetAudioHandle(handleName);
                bulkAudioMessage.SourceServerID = dm.DeviceServerID;

                //Link modulation unit parameter to central switcher to automation object variable                
                var audioLink = new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]);
                // Nothing is sent here; the filled message is returned to the caller.
                bulkAudioMessage.addedAudioChannelIn(audioLink);

                //Subscribe modulation unit parameter automation object variable                 
                var stateVar = SvMap[(StateVariableAutoIDs.FXModulationUnitIds)ChannelLinkData[i, 1]];
                // The variable subscribes with the DestHandle set in this same pass, matching the
                // handle used for the link.
                stateVar.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
            }

            // The caller gets back the same message object it passed in.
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
                        // A message marked OBJ_DATA that is not a DataMsg throws
                        // InvalidCastException here, which is reported by the catch.
                        var dataMsg = (DataMsg)message;
                        svId = dataMsg.SvParamID;
                        AutoStateVars var;
                        // If the id is missing, var is null and DecodeMessage still receives it.
                        SvMap.TryGetValue((StateVariableAutoIDs.FXModulationUnitIds)svId, out var);
                        DecodeMessage(dataMsg, var);
                        break;
                    case Message.eMsgType.OBJ_AUDIO:                       
                        svId = message.SvParamID;
                        // This reuses the var declared in the OBJ_DATA section, which is in scope
                        // for the whole switch block.
                        SvMap.TryGetValue((StateVariableAutoIDs.FXModulationUnitIds) svId, out var);
                        DecodeMessage(message, var);
                        break;
                    default:                       
                        // Every other message type goes to AutoEntryPointMessage unchanged.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception E)
            {
                // Exceptions are reported and not rethrown.
                Globals.ReportMsgError(E);
            }
            // Always 0, regardless of message type or outcome.
            return 0;
        }

        /// <summary>
        /// Returns the automation state variable for the given id, or null if there is none.
        /// </summary>
        ///
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars var;
            SvMap.TryGetValue((StateVariableAutoIDs.FXModulationUnitIds)SvNumber, out var);
            return var;
        }

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Shares RecallCueData with RecallLibraryItem. This call passes a two-element array of
            // location and scope mask, while the library call passes three elements.
            this.RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask });
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Same store call as the delay unit, but tagged ChannelType.FxModulationUnit.
            this.StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.FxModulationUnit);
        }

        public void RecallLibraryItem(string fileLocation, string fileName, string elementName = null)
        {
            // A null elementName is still passed as the third array element.
            this.RecallCueData(SvMap, new object[] { fileLocation, fileName, elementName });
        }

        public void StoreLibraryItem(string fileLocation, string fileNameStem, string fxElementName = null)
        {
            // Resolves to a different overload that takes SvMap and the channel type first, so
            // this is not a recursive call.
            this.StoreLibraryItem(SvMap, StaticCueData.ChannelType.FxModulationUnit, fileLocation, fileNameStem, fxElementName);
        }

        #endregion
    }
}
