using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using MelriRa;
using Galritra.Objects.StateVariableAuto;
using static SharedResources.StaticCueData;

namespace Etype_CentreSurface
{
    internal class AutoSingleFxUnitObj : AutomationSurfaceObject
    {
        #region FX data declarations

        /// <summary>
        /// Table of the master and slave parameters. In this case, a default "master" is assumed
        /// so only the slave parameters need to be specified here. The first item is the parameter to
        /// link and the last one specifies this object's slave parameter to which the master is connected.
        /// </summary>
        public static UInt16[,] ChannelLinkData = new UInt16[13, 2]
        {
            { 1,  0 },
            { 2,  1 },
            { 35, 18 },
            { 38, 19 },
            { 4,  2 },
            { 5,  3 },
            { 22, 10 },
            { 23, 11 },
            { 24, 12 },
            { 25, 13 },
            { 27, 15 },
            { 28, 16 },
            { 29, 17 }
        };


        /// <summary>
        /// Within a cue, a derived class object must store the data that will be used as master and
        /// transfer these messages to the slave. In the case of this channel, there is only one
        /// pan unit on a channel, and this unit is directed automatically to the right module for slave
        /// operation, so the data will need to be stored to just one pan master.
        /// This table provides the names and data types of each of the variables that must
        /// be accumulated and restored in a cue operation. Every object must provide at
        /// least one element in this table in a SINGLE array.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoSingleFxUnitIds, AutoStateVars> SvMap;

        /// <summary>
        /// Replay mode defines how the cue will restore this SV. RESPOND means it will
        /// automatically assume that the mode is fixed. COMMIT means that the preset
        /// cue will need to call the commit method to force the data to over-write what is in the console.
        /// The state of the channel may change and forcing reset of scene/snapshot mode could
        /// affect other parameters unnecessarily if not needed.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[13]     // Array of structures defining all variables = table contains summary of all modules
        {
            // Each entry in the table is a single state variable or DSP variable that needs to be located inside
            // an object.
                new cSvDataTable(0, AutoStateVarsTypes.AutoSvString, "UnitName", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(1, AutoStateVarsTypes.AutoSvSwitch, "FxUnitConfiguration", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(2, AutoStateVarsTypes.AutoSvGain, "InputLeftlevel", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(3, AutoStateVarsTypes.AutoSvGain, "InputRightlevel", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(10, AutoStateVarsTypes.AutoSvDegree, "FxOutputPan", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(11, AutoStateVarsTypes.AutoSvDegree, "FxPercentageWet", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(12, AutoStateVarsTypes.AutoSvGain, "FxOutputLevel", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(13, AutoStateVarsTypes.AutoSvSwitch, "FxOutputMute", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(15, AutoStateVarsTypes.AutoSvGain, "FxReverbMixLevel", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(16, AutoStateVarsTypes.AutoSvGain, "FxDelayMixLevel", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(17, AutoStateVarsTypes.AutoSvGain, "FxModulationMixLevel", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(18, AutoStateVarsTypes.AutoSvGain, "Feed1Gain", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(19, AutoStateVarsTypes.AutoSvGain, "Feed2Gain", AutoStateVars.eAutomationReplaytypes.RESPOND)
        };

        #endregion


        public DeviceManager MyDeviceManager
        {
            get => m_DeviceManager;
            set => m_DeviceManager = value;
        }

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// This is the constructor called for every instance of this object.
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="channelIndex"></param>
        ///
        public AutoSingleFxUnitObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            SvMap = new Dictionary<StateVariableAutoIDs.AutoSingleFxUnitIds, AutoStateVars>();
            MyDeviceManager = dm;       //Store this for later.

            XmlAutoObjTag = "SingleFxUnit";

            // Create all of the SV objects from the master and slave tables above.
            // Set the instance handle and parent handle for all objects. Call any setup needed
            // for the data types.
            int numSvsNeeded = SvIdInitTable.Length;

            // The format is the base name followed by a two-digit, one-based unit number. For
            // example, channelIndex 0 gives name plus "01", and 9 gives name plus "10".
            string CarObjectName = string.Format("{0}{1:D2}", FxUnitName, (channelIndex + 1));

            try
            {
                // A duplicate ID throws in Add and stops the loop, leaving every later row out of
                // SvMap. The error is only logged.
                for (int i = 0; i < numSvsNeeded; i++)
                {
                    switch ((AutoStateVarsTypes)SvIdInitTable[i].AutoSvType)
                    {
                        case AutoStateVarsTypes.AutoSvByte:
                            AutoStateVarsByte byteSv;
                            byteSv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            ushort bID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)bID, byteSv);
                            byteSv.Parent = this;
                            break;
                        // DEGREE_TYPE is handled here, and that type is used by pan and wet
                        // percentage. PERCENTAGE_TYPE has no case in this class, so a row of that
                        // type would get no SV.
                        case AutoStateVarsTypes.AutoSvDegree:
                            AutoStateVarsDegree degSv;
                            degSv = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pPanID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)pPanID, degSv);
                            degSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvFreq:
                            AutoStateVarsFreq freqSv;
                            freqSv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            ushort pOffID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)pOffID, freqSv);
                            freqSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvGain:
                            AutoStateVarsGain gainSv;
                            gainSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            ushort pWidID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)pWidID, gainSv);
                            gainSv.Parent = this;
                            break;
                        // Q-factor rows build a gain SV in this class.
                        case AutoStateVarsTypes.AutoSvQ:
                            AutoStateVarsGain qSv;
                            qSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            ushort pInsID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)pInsID, qSv);
                            qSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvSwitch:
                            AutoStateVarsSwitch swSv;
                            swSv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            ushort pTypeID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)pTypeID, swSv);
                            swSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvString:
                            AutoStateVarsString strSv;
                            strSv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            // Both string directions start out empty, so a store made before any
                            // audio arrives writes empty strings.
                            strSv.DataFromAudio = string.Empty;
                            strSv.DataToAudio = string.Empty;
                            ushort FxUnitID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)FxUnitID, strSv);
                            strSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvTime:
                            AutoStateVarsTime timSv;
                            timSv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pTimID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoSingleFxUnitIds)pTimID, timSv);
                            timSv.Parent = this;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("CenterSurface Error in AutoSingleFxUnitObj");
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        #region Audio message generating methods

        /// <summary>
        /// Subscribe to all of the audio data needed by this object from the server and fill it in with
        /// stored data.
        /// The bulkAudio message to use has already been allocated and the correct source handle and
        /// scope applied so this code just needs to fill in the service handle and server id's
        /// for each specific audio parameter.
        /// 
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="bulkAudioMessage">The bulkAudio message to use</param>
        /// <returns>The message to send</returns>
        /// 
        public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm dMan = MyDeviceManager as CentreSurfaceDm;

            //  Number of master parameters to subscribe to
            int numSubscriptions = ChannelLinkData.GetLength(0);
            // This must match the name built in the constructor, or the destination handle will
            // not belong to these SVs.
            string fxUnitName = string.Format("{0}{1:D2}", FxUnitName, (Index + 1));

            // The handles are the same on every pass. They are reassigned inside the loop, so with
            // an empty table they would never be set at all.
            for (int i = 0; i < numSubscriptions; i++)
            {
                // Fill in the source and destination handles
                bulkAudioMessage.SrcHandle = dMan.Handle;
                bulkAudioMessage.DestHandle = dMan.GetAudioHandle(fxUnitName);
                bulkAudioMessage.SourceServerID = MyDeviceManager.DeviceServerID;

                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0],
                    Handle, ChannelLinkData[i, 1]));

                AutoStateVars archSV;
                // A slave ID missing from SvMap gives a null archSV, which throws on the next
                // line.
                SvMap.TryGetValue((StateVariableAutoIDs.AutoSingleFxUnitIds)ChannelLinkData[i, 1], out archSV);
                archSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);

            }
            return bulkAudioMessage;
        }

        /// <summary>
        /// Overridden to direct message to the correct SV within the object. Route these into the SV value handling
        /// routines defined above or get the latest data from the processor engine to fill in this external uiObject.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        /// 
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                AutoStateVars foundSv;
                UInt16 matchedSv = 0;

                // DataFloatMsg and DataMsg messages go to the SV named by SvParamID, and other types go to
                // the base handler. The result is always 0.
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        matchedSv = message.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoSingleFxUnitIds)matchedSv, out foundSv);
                        DecodeMessage(message, foundSv);
                        break;
                    case Message.eMsgType.DataMsg:
                        DataMsg dataMessage;
                        // If the message is not a DataMsg, this gives null and the next line
                        // throws. The catch below reports that.
                        dataMessage = message as DataMsg;
                        matchedSv = dataMessage.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoSingleFxUnitIds)matchedSv, out foundSv);
                        DecodeMessage(dataMessage, foundSv);
                        break;

                    default:
                        AutoEntryPointMessage(message);
                        return 0;
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Given a parameter ID, return the AutoSV reference so that it can be accessed for its automation data
        /// and xml information.
        /// </summary>
        /// <param name="SvNumber">The parameter ID</param>
        /// <returns></returns>
        /// 
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
        {
            AutoStateVars foundSv;

            // Returns null for an ID with no SV.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoSingleFxUnitIds)SvNumber, out foundSv);
            return foundSv;
        }

        #region Cue messaging methods

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            RecallCueData<StateVariableAutoIDs.AutoSingleFxUnitIds>(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(CueSaveType saveType)
        {
            StoreCueItem<StateVariableAutoIDs.AutoSingleFxUnitIds>(saveType, SvMap, ChannelType.FX_UNIT);
        }

        public void RecallLibraryItem(string fileLocation, string fileName, string elementName = null)
        {
            // elementName is passed through as given, so a null picks whatever the base method
            // does for an absent element.
            RecallCueData<StateVariableAutoIDs.AutoSingleFxUnitIds>(SvMap, fileLocation, fileName, elementName);
        }

        public void StoreLibraryItem(string fileLocation, string fileNameStem, string fxElementName=null)
        {
            // Library items for this unit are stored under ChannelType.FX_UNIT, as its cues are.
            StoreLibraryItem<StateVariableAutoIDs.AutoSingleFxUnitIds>(SvMap, ChannelType.FX_UNIT, fileLocation, fileNameStem, fxElementName);
        }
        #endregion
        #endregion
    }
}
