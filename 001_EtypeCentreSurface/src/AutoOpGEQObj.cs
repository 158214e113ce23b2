using System;
using System.Collections.Generic;
using System.Linq;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Galritra;
using static SharedResources.StaticCueData;

namespace Etype_CentreSurface
{
    #region GEQ AutomationxSurface Object

    public class AutoOpGEQObj : AutomationSurfaceObject
    {

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// Table of the master and slave parameters. In this case, a default "master" is assumed
        /// so only the slave parameters need to be specified here. The first item is the parameter to
        /// link and the last one specifies this object's slave parmeter to which the master is connected.
        /// </summary>
        public static UInt16[,] ChannelLinkData = new UInt16[32, 2]
            {
                { 466, 31 },
                { 469, 0 },
                { 470, 1 },
                { 471, 2 },
                { 472, 3 },
                { 473, 4 },
                { 474, 5 },
                { 475, 6 },
                { 476, 7 },
                { 477, 8 },
                { 478, 9 },
                { 479, 10 },
                { 480, 11 },
                { 481, 12 },
                { 482, 13 },
                { 483, 14 },
                { 484, 15 },
                { 485, 16 },
                { 486, 17 },
                { 487, 18 },
                { 488, 19 },
                { 489, 20 },
                { 490, 21 },
                { 491, 22 },
                { 492, 23 },
                { 493, 24 },
                { 494, 25 },
                { 495, 26 },
                { 496, 27 },
                { 497, 28 },
                { 498, 29 },
                { 499, 30 }
            };


        /// <summary>
        /// Within a cue, a derived car object must store the data that will be used as master and
        /// transfer these messages to the slave. In the case of this channel, there is only one
        /// pan unit on a channel, and this unit is directed automatically to the right module for slave
        /// operation, so the data will need to be stored to just one pan master.
        /// This table provides the names and data types of each of the variables that must
        /// be accumulated and restored in a cue operation. Every object must provide at
        /// least one element in this table in a SINGLE array.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoOpGEQIDs, AutoStateVars> SvMap;

        /// <summary>
        /// Each row gives an SV ID, its type code, its XML tag and its replay mode. The ID must
        /// also appear as a slave ID in ChannelLinkData, because ActivateAssignments looks each
        /// linked ID up in SvMap. Here 31 is the on switch and 0 to 30 are the 31 bands, so there
        /// are 32 rows, matching the 32 link rows.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
            {
                new cSvDataTable(31, 4, "GEQ_ON", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(0, 2, "GEQ_BAND_1", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(1, 2, "GEQ_BAND_2", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(2, 2, "GEQ_BAND_3", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(3, 2, "GEQ_BAND_4", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(4, 2, "GEQ_BAND_5", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(5, 2, "GEQ_BAND_6", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(6, 2, "GEQ_BAND_7", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(7, 2, "GEQ_BAND_8", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(8, 2, "GEQ_BAND_9", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(9, 2, "GEQ_BAND_10", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(10, 2, "GEQ_BAND_11", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(11, 2, "GEQ_BAND_12", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(12, 2, "GEQ_BAND_13", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(13, 2, "GEQ_BAND_14", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(14, 2, "GEQ_BAND_15", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(15, 2, "GEQ_BAND_16", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(16, 2, "GEQ_BAND_17", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(17, 2, "GEQ_BAND_18", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(18, 2, "GEQ_BAND_19", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(19, 2, "GEQ_BAND_20", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(20, 2, "GEQ_BAND_21", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(21, 2, "GEQ_BAND_22", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(22, 2, "GEQ_BAND_23", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(23, 2, "GEQ_BAND_24", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(24, 2, "GEQ_BAND_25", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(25, 2, "GEQ_BAND_26", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(26, 2, "GEQ_BAND_27", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(27, 2, "GEQ_BAND_28", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(28, 2, "GEQ_BAND_29", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(29, 2, "GEQ_BAND_30", AutoStateVars.eAutomationReplaytypes.RESPOND),
                new cSvDataTable(30, 2, "GEQ_BAND_31", AutoStateVars.eAutomationReplaytypes.RESPOND)
            };

        /// <summary>
        /// This is the constructor called for every instance of this object.
        /// </summary>
        public AutoOpGEQObj(DeviceManager dm, int channelIndex)
            : base(dm)
        {
            SvMap = new Dictionary<StateVariableAutoIDs.AutoOpGEQIDs, AutoStateVars>();
            MyDeviceManager = dm;       //Store this for later.
            // Create all of the SV objects from the master and slave tables above.
            // Set the instance handle and parent handle for all objects. Call any setup needed
            // for the element types.
            XmlAutoObjTag = "GEQ";

            // One SvMap entry is added per table row. Any type code that no case matches is
            // skipped silently, and that ID then has no SV.
            int numSvsNeeded = SvIdInitTable.Length;

            // This name is passed by ref to every SV, so all the SVs of one GEQ share the same
            // output channel name.
            string CarObjectName = getSystemOutputChannelNames((UInt16)(channelIndex));

            // A duplicate ID makes Dictionary.Add throw. That aborts the loop, so every row after
            // it is left out of SvMap, and the error is only logged.
            try
            {
                for (int i = 0; i < numSvsNeeded; i++)
                {
                    switch ((AutoStateVarsTypes)SvIdInitTable[i].AutoSvType)
                    {
                        case AutoStateVarsTypes.AutoSvByte:
                            AutoStateVarsByte byteSv;
                            byteSv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 oPanID = (UInt16)SvIdInitTable[i].AutoSvID;
                            // The cast to the enum keeps the numeric ID unchanged, so the table
                            // IDs must equal the AutoOpGEQIDs values.
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)oPanID, byteSv as AutoStateVars);
                            byteSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvFreq:
                            AutoStateVarsFreq freqSv;
                            freqSv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pOffID = (UInt16)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)pOffID, freqSv as AutoStateVars);
                            freqSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvGain:
                            AutoStateVarsGain gainSv;
                            gainSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pWidID = (UInt16)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)pWidID, gainSv as AutoStateVars);
                            gainSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvQ:
                            AutoStateVarsQ qSv;
                            qSv = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pInsID = (UInt16)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)pInsID, qSv as AutoStateVars);
                            qSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvSwitch:
                            AutoStateVarsSwitch swSv;
                            swSv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pTypeID = (UInt16)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)pTypeID, swSv as AutoStateVars);
                            swSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvString:
                            AutoStateVarsString strSv;
                            strSv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 geqpTypeID = (UInt16)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)geqpTypeID, strSv as AutoStateVars);
                            strSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvTime:
                            AutoStateVarsTime timSv;
                            timSv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pTimID = (UInt16)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)pTimID, timSv as AutoStateVars);
                            timSv.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvPercentage:
                            AutoStateVarsPercentage perSv;
                            perSv = new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag, ref CarObjectName);
                            UInt16 pPerID = (UInt16)SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpGEQIDs)pPerID, perSv as AutoStateVars);
                            perSv.Parent = this;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("CenterSurface Error in AutoAudioDeviceObj");
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// This routine is used to get an XML tag from the object's list of SVs by SVid
        /// </summary>
        /// <param name="SViD">The SViD of the AutoSV item from the table </param>
        /// <returns>The xml tag, if found, else an empty string</returns>
        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // This searches the static table rather than SvMap, so it gives the tag even for a row
            // whose SV failed to build.
            int iIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            if (iIndex < 0)
                return string.Empty;
            return SvIdInitTable[iIndex].AutoXmlTag;
        }

        /// <summary>
        /// This routine finds the AutoSV pertaining to the SvId and returns the string value of that SV.
        /// </summary>
        /// <param name="SvID"></param>
        /// <returns>Live data for the given SvID as a string</returns>
        /// NOTE MAY need to override this routine in drived classes if there are some cases
        /// that don't map exactly one SV into one bit of audio data.
        /// 
        public override string GetLiveData(UInt32 SvID)
        {
            AutoStateVars foundSv;

            // An unknown ID leaves foundSv null, and GetAudioDataFromSV then receives null.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpGEQIDs)(UInt16)SvID, out foundSv);
            // The SvID is cut to 16 bits before lookup, so 0x10000 reads the same SV as 0.
            return GetAudioDataFromSV(foundSv);
        }

        /// <summary>
        /// This routine is used to store all of the data in a Ripple object. The list is built by the SelectCuesToStore routine.
        /// This function actually represents one of the XML blocks producing one audio device's state so is very
        /// much like the SelectCuestoStore routine. It is very device dependent.
        /// </summary>
        /// <param name="SourceParameterList">List of parameters in which to store data</param>
        /// <param name="fileLocation">File to store the data</param>
        /// <param name="myCueMaster"></param>
        /// 
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData<StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, SourceParameterList, fileLocation, myCueMaster);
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
        /// <param name="channelIndex"></param>
        /// <param name="bulkAudioMessage">The message to use to request automation audio data</param>
        /// <returns>The message with audio data added</returns>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm dMan = MyDeviceManager as CentreSurfaceDm;

            //  Number of master parameters to subscribe to
            int numSubscriptions = ChannelLinkData.GetLength(0);

            // Fill in the source and destination handles
            bulkAudioMessage.SrcHandle = dMan.Handle;
            // The destination is looked up from the output channel name, so it must resolve to the
            // same name the constructor gave the SVs.
            bulkAudioMessage.DestHandle = dMan.GetAudioHandle(getSystemOutputChannelNames((UInt16)channelIndex));
            bulkAudioMessage.SourceServerID = MyDeviceManager.DeviceServerID;

            // The handles are set once, before the loop, because every link in this message goes
            // to the same channel.
            for (uint i = 0; i < numSubscriptions; i++)
            {
                {
                    // The link carries the audio parameter ID, and the slave ID is the SV ID that
                    // later audio messages will carry as SvParamID.
                    bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((UInt16)ChannelLinkData[i, 0],
                        this.Handle, ChannelLinkData[i, 1]));

                    AutoStateVars archSV;
                    // If a slave ID has no SvMap entry, archSV is null and the next line throws,
                    // leaving the message only partly filled.
                    SvMap.TryGetValue((StateVariableAutoIDs.AutoOpGEQIDs)ChannelLinkData[i, 1], out archSV);
                    archSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
                }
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

                // DataFloatMsg and DataMsg messages go to the SV named by SvParamID, and any other type goes
                // to the base handler. The result is always 0.
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        matchedSv = message.SvParamID;
                        // An unmatched ID hands a null SV to DecodeMessage.
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoOpGEQIDs)matchedSv, out foundSv);
                        DecodeMessage(message, foundSv);
                        break;
                    case Message.eMsgType.DataMsg:
                        DataMsg dataMessage;
                        // If the message is not a DataMsg, this gives null and the next line
                        // throws. The catch below reports that.
                        dataMessage = message as DataMsg;
                        matchedSv = dataMessage.SvParamID;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoOpGEQIDs)matchedSv, out foundSv);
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
        /// <param name="SVNumber">The parameter ID</param>
        /// <returns>The AutoSV</returns>
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
        {
            AutoStateVars foundSv;

            // Returns null for an ID with no SV.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpGEQIDs)SvNumber, out foundSv);
            return foundSv;
        }

        #region Cue messaging methods

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // The location and mask are passed packed in one object array.
            RecallCueData<StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, new object[] { cueLocation, replayScopeMask });
        }

        public void StoreCue(CueSaveType saveType)
        {
            StoreCueItem<StateVariableAutoIDs.AutoOpGEQIDs>(saveType, SvMap, ChannelType.OPAL_GEQ);
        }

        public void RecallLibraryItem(string fileLocation, string fileName)
        {
            RecallCueData<StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, new object[] { fileLocation, fileName });
        }

        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {
            // Library items are stored under ChannelType.GEQ, while cues are stored under
            // OPAL_GEQ.
            StoreLibraryItem<StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, ChannelType.GEQ, fileLocation, fileNameStem);
        }

        #endregion
        #endregion
    }
    #endregion
}
