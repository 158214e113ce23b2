using System;
using System.Collections.Generic;
using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Data;
using CyneVex;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Threading;
using Galritra.Objects.StateVariableAuto;
using SharedResources;

namespace Etype_CentreSurface
{
    /// <summary>
    /// This is the automation object for one output channel's gain trim, its insert and direct
    /// fader sources, and its audio patches. The static tables are shared by every instance.
    /// </summary>
    public class AutoOpGainTrimObj : Galritra.Objects.AutomationSurfaceObject
   {

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// ChannelLinkData has a list of all the links to the SVs for the gain trim object.
        /// Index 0 is the audio signal location it is tapping from in CentreSurfaceDM,
        /// Index 1 is the enum(AutoOpPanIDs) it outputs to.
        /// Remeber to pair them correctly!, so the reticulation will link up correctly during a assignment change...
        /// </summary>
        public static ushort[,] ChannelLinkData =
            new ushort[,]{
            // Source From AudioSignalLocation  && Then Linking to AutoStateVarsID
            {27, (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertFaderInput },
            {28, (ushort)StateVariableAutoIDs.AutoOpPanIDs.MainFaderInput },
            {29, (ushort)StateVariableAutoIDs.AutoOpPanIDs.DirectFaderInput },
            {9, (ushort)StateVariableAutoIDs.AutoOpPanIDs.GainTrim },
            {10, (ushort)StateVariableAutoIDs.AutoOpPanIDs.DirectOutput },
            {11, (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertFaderOutput },
            {22, (ushort)StateVariableAutoIDs.AutoOpPanIDs.MainDetails },
            {23, (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertDetails },
            {24, (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertDetailsReturn },
            {25, (ushort)StateVariableAutoIDs.AutoOpPanIDs.DirectDetails },
            {12, (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertDynamicsSW },
        };


           /// <summary>
        /// SvIdInitTable has a list of all the list of SV's for the gain trim object. AutoSvID refers to AutoOpPanIDs, 
        /// as defined in class StateVariableAutoIDs, of which is the enum that has the Id of the SVs.
        /// AutoSvType selects which of the AutoStateVars SV types is created.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
            new cSvDataTable[]
            {
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertFaderInput,
                (ushort)AutoStateVarsTypes.AutoSvSwitch16,
                "InsertSendAudio_Source",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),

            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.MainFaderInput,
                (ushort)AutoStateVarsTypes.AutoSvSwitch16,
                "MainOutputAudio_Source",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.DirectFaderInput,
                (ushort)AutoStateVarsTypes.AutoSvSwitch16,
                "DirectOutputAudio_Source",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),

              new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.GainTrim,
                (ushort)AutoStateVarsTypes.AutoSvGain,
                "GainTrimValue",
                AutoStateVars.eAutomationReplaytypes.gainTrimOpDelay,
                true
                ),

                new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.DirectOutput,
                (ushort)AutoStateVarsTypes.AutoSvGain,
                "DirectOut",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),

              new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertFaderOutput,
                (ushort)AutoStateVarsTypes.AutoSvGain,
                "ReturnTrim",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),  


            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.MainDetails,
                (ushort)AutoStateVarsTypes.AutoSvSwitch16,
                "OutputPatch_AudioPatch",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),

              new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertDetails,
                (ushort)AutoStateVarsTypes.AutoSvSwitch16,
                "InsertSend_AudioPatch",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),

                new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertDetailsReturn,
                (ushort)AutoStateVarsTypes.AutoSvSwitch16,
                "InsertReturn_AudioPatch",
                AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                true
                ),


            new cSvDataTable(
                 (ushort)StateVariableAutoIDs.AutoOpPanIDs.DirectDetails,
                 (ushort)AutoStateVarsTypes.AutoSvSwitch16,
                 "DirectOut_AudioPatch",
                 AutoStateVars.eAutomationReplaytypes.specialCopyCue,
                 true
                 ),

            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.InsertDynamicsSW,
                (ushort)AutoStateVarsTypes.AutoSvSwitch,
                "Insert",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),

            };

        //Maps the SV ids to their AutoStateVars
        public Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars> SvMap;



        /// <summary>
        /// Constructor for the output gain trim object
        /// </summary>
        /// <param name="dm">Device Manager Reference</param>
        /// <param name="channelIndex">Index of the output channel</param>
        public AutoOpGainTrimObj(Galritra.Objects.DeviceManager dm, int channelIndex ) : base(dm)
        {
            SvMap = new Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars>();
            MyDeviceManager = dm;

            // This tag names the object in stored automation data, so changing it affects how the
            // object is labelled when cues are written and read.
            XmlAutoObjTag = "OutputGainTrim";


            var nTableItems = SvIdInitTable.Length;
            // The channel name is worked out once and passed by ref to every SV constructor in the
            // loop below.
            string chanName = getSystemOutputChannelNames((ushort)channelIndex);

            // Add all SVs in the table to SvMap
            try
            {

            // Each table row becomes one SV keyed by AutoSvID. Dictionary.Add throws on a
            // duplicate ID, and that lands in the catch below, which means every later row is
            // skipped, so AutoSvIDs must be unique within the table.
            for (int tableIndex = 0; tableIndex < nTableItems; tableIndex++)
            {
                // Type cast each atribute so it forces class atributes to be correctly added to the dictionary...
                switch (SvIdInitTable[tableIndex].AutoSvType)
                {
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvDegree:
                        {
                                AutoStateVarsDegree tempSV = new AutoStateVarsDegree(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                // This copies the row's replay type onto the SV. That value sets
                                // which cue replay scopes the SV answers to, for example
                                // gainTrimOpDelay for the GainTrim row.
                                tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                                tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvByte:
                        {
                            AutoStateVarsByte tempSV = new AutoStateVarsByte(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvFreq:
                        {
                            AutoStateVarsFreq tempSV = new AutoStateVarsFreq(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvGain:
                        {
                            AutoStateVarsGain tempSV = new AutoStateVarsGain(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvPercentage:
                        {
                            AutoStateVarsPercentage tempSV = new AutoStateVarsPercentage(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvQ:
                        {
                            AutoStateVarsQ tempSV = new AutoStateVarsQ(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvSwitch:
                        {
                            AutoStateVarsSwitch tempSV = new AutoStateVarsSwitch(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                     case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvSwitch16:
                        {
                            AutoStateVarsSwitch16 tempSV = new AutoStateVarsSwitch16(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvString:
                        {
                            AutoStateVarsString tempSV = new AutoStateVarsString(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvTime:
                        {
                            AutoStateVarsTime tempSV = new AutoStateVarsTime(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                            ushort index = SvIdInitTable[tableIndex].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                            tempSV.SvReplayMask = SvIdInitTable[tableIndex].ReplayScope;
                            tempSV.Parent = this;
                        }
                        break;
                    // A type with no case here is only logged. Its ID then never enters SvMap, so
                    // later lookups for that ID return null.
                    default:
                        Logger.Write(string.Format("Invalid TYPE"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        break;
                }
            }
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in AutoOpGainTrimObj");
                Logger.Write(String.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        public DeviceManager MyDeviceManager
        {
            get
            {
                return this.m_DeviceManager;
            }
            set
            {
                this.m_DeviceManager = value;
            }
        }


        /// <summary>
        /// Used to correctly assign the Audio Patched into the audio channel to be used as source in the PatchAudio SV STATE
        /// as well as activate any reticulations. Mark Source as sort of header tag. Index 0 is Source, Index 1 is State Var
        /// </summary>
        /// <param name="channelIndex">the channel Mixer & Input Channels</param>
        /// <param name="bulkAudioMessage">Audio Msg used to send audio data across the network.</param>
        /// <returns>Last returned global instance of bulkAudioMessage</returns>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {            
            // This cast assumes the device manager passed to the constructor is a CentreSurfaceDm.
            // Any other manager makes the cast throw InvalidCastException.
            CentreSurfaceDm myDm = (CentreSurfaceDm)this.MyDeviceManager;
            // x is the number of source/SV pairs, that is, the number of rows in ChannelLinkData.
            var x = ChannelLinkData.GetLength(0);

            // assign message source
            bulkAudioMessage.SrcHandle = myDm.Handle;
            // assign link info for each channels audio signal
            bulkAudioMessage.DestHandle = myDm.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
            bulkAudioMessage.SourceServerID = myDm.DeviceServerID;

            // Every row is linked, in table order. Column 0 is the audio signal location and
            // column 1 is the SV ID, so a swapped pair subscribes an SV to the wrong source.
            for (int i = 0; i < x; i++)
            {
                // add link channel
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)ChannelLinkData[i, 0], (ushort)Handle, (ushort)ChannelLinkData[i, 1]));

                // get state variable
                AutoStateVars temp;
                // TryGetValue leaves temp null when the AutoOpPanIDs value in column 1 was never
                // added to SvMap. Every column-1 ID must therefore also appear in SvIdInitTable
                // with a type the constructor's switch handles, or the SubscribeTo call below
                // throws.
                SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)ChannelLinkData[i, 1], out temp);

                // set reticulations
                temp.SubscribeTo((ushort)ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, new Message.eServerIDs());
            }

            // The same message instance that came in is returned after being filled, so the caller
            // can pass it on to the next object's ActivateAssignments.
            return bulkAudioMessage;
        }

        /// <summary>
        /// Handles the messages sent to this object, derived from BaseObject class
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public override ushort EntryPointMessage(Message message)
        {
            ushort svNumber = 0;
            try
            {
           
                switch (message.MessageType)
                {
                   
                    case Message.eMsgType.DataFloatMsg:
                        {
                            svNumber = message.SvParamID;
                            AutoStateVars tempSv;
                            // An unknown SvParamID leaves tempSv null, and the null is passed on
                            // to DecodeMessage without any check.
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)svNumber, out tempSv);
                            DecodeMessage(message, tempSv);
                        }
                        break;

                    case Message.eMsgType.DataMsg:
                        {
                            // A data message must be a DataMsg. If it is not, the cast
                            // throws and the catch below reports the error.
                            DataMsg dataMessage = (DataMsg)message;
                            svNumber = dataMessage.SvParamID;
                            AutoStateVars tempSv;
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)svNumber, out tempSv);
                            DecodeMessage(dataMessage, tempSv);
                        }
                        break;

                    // Message types other than DataFloatMsg and DataMsg go to the base
                    // automation handler.
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                Galritra.Globals.ReportMsgError(e);
            }

            // The result is always 0, whether the message was handled or an error was reported.
            return 0;
        }


        #region IAutomationObject Members (some state specific)



        /// <summary>
        /// Used by the automation manager to get at the SV
        /// </summary>
        /// <param name="SvNumber">The SV to get the value from</param>
        /// <returns>The current value of the SV</returns>
     
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars temp;
            // The result is null when the ID is not in SvMap.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)SvNumber, out temp);
            return temp;
        }

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Only the SVs in SvMap take part in the recall, filtered by replayScopeMask.
            RecallCueData(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // The cue item is stored with ChannelType.Input, and only the SVs held in SvMap are
            // stored.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.Input);
        }

        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // FindIndex returns -1 when no table entry has this ID, and indexing the array with -1
            // then throws. Callers may only pass IDs that are listed in SvIdInitTable.
            var index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);

            return SvIdInitTable[index].AutoXmlTag;
        }

        public override string GetLiveData(uint SvID)
        {

            AutoStateVars temp;
            // The ID is narrowed to ushort before the enum cast, so only its low 16 bits select
            // the SV. An unknown ID passes null to GetAudioDataFromSV.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)(ushort)SvID, out temp);
            

            return GetAudioDataFromSV(temp);
        }

        #endregion

        /// <summary>
        /// Only SVs in SvMap are written to the ripple data.
        /// </summary>
        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }


      
    }
        /// <summary>
        /// This is the automation object for one output channel's pan, width, balance and output
        /// delay. The static tables are shared by every instance.
        /// </summary>
        public class AutoOpPanObj : Galritra.Objects.AutomationSurfaceObject
    {

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// ChannelLinkData has a list of all the links to the SVs for the Pan utility object.
        /// Index 0 is the audio signal location it is tapping from in CentreSurfaceDM,
        /// Index 1 is the enum(AutoOpPanIDs) it outputs to.
        /// Remeber to pair them correctly!, so the reticulation will link up correctly during a assignment change...
        /// </summary>
        public static ushort[,] ChannelLinkData =
            new ushort[,]{
            // Source From AudioSignalLocation  && Then Linking to AutoStateVarsID
            {449, (ushort)StateVariableAutoIDs.AutoOpPanIDs.Pan_State },
            {441, (ushort)StateVariableAutoIDs.AutoOpPanIDs.Pan_LeftRightValue },
            {442, (ushort)StateVariableAutoIDs.AutoOpPanIDs.Pan_Width },
            {443, (ushort)StateVariableAutoIDs.AutoOpPanIDs.Mix_BalanceSV },
            {594, (ushort)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySV },
            {593, (ushort)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySwSV },
            {595, (ushort)StateVariableAutoIDs.AutoOpPanIDs.OutputDelayUnitsSV },
            };


           /// <summary>
        /// SvIdInitTable has a list of all the list of SV's for the Pan utility object. AutoSvID refers to AutoOpPanIDs, 
        /// as defined in class StateVariableAutoIDs, of which is the enum that has the Id of the SVs in the Pan class.
        /// AutoSvType selects which of the AutoStateVars SV types is created.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
            new cSvDataTable[]
            {
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.Pan_State,
                (ushort)AutoStateVarsTypes.AutoSvSwitch,
                "PanState",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),

            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.Pan_LeftRightValue,
                (ushort)AutoStateVarsTypes.AutoSvDegree,
                "PanLeftRight",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.Pan_Width,
                (ushort)AutoStateVarsTypes.AutoSvPercentage,
                "PanWidth",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.Mix_BalanceSV,
                (ushort)AutoStateVarsTypes.AutoSvGain,
                "PanBalance",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySV,
                (ushort)AutoStateVarsTypes.AutoSvTime,
                "OutputDelaySV",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySwSV,
                (ushort)AutoStateVarsTypes.AutoSvSwitch,
                "OutputDelaySwSV",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),
            new cSvDataTable(
                (ushort)StateVariableAutoIDs.AutoOpPanIDs.OutputDelayUnitsSV,
                (ushort)AutoStateVarsTypes.AutoSvSwitch,
                "OutputDelayUnitsSV",
                AutoStateVars.eAutomationReplaytypes.activeCopyCue,
                true
                ),

            };

        //Maps the SV ids to their AutoStateVars
        public Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars> SvMap;



        /// <summary>
        /// Constructor for the output pan object
        /// </summary>
        /// <param name="dm">Device Manager Reference</param>
        /// <param name="channelIndex">Index of the output channel</param>
        public AutoOpPanObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            SvMap = new Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars>();
            MyDeviceManager = dm;

            // This tag names the object in stored automation data.
            XmlAutoObjTag = "OutputPan";


            var nTableItems = SvIdInitTable.Length;
            // This single channel name is shared by ref across all the SVs created for this
            // channel.
            string chanName = getSystemOutputChannelNames((ushort)channelIndex);

            // Add all SVs in the table to SvMap
            try
            {

                // A duplicate AutoSvID makes Add throw, and the catch then abandons all remaining
                // rows. Unlike the gain trim object, this loop never copies ReplayScope into
                // SvReplayMask, so each SV keeps whatever mask its constructor gives it.
                for (int tableIndex = 0; tableIndex < nTableItems; tableIndex++)
                {
                    // Type cast each atribute so it forces class atributes to be correctly added to the dictionary...
                    switch (SvIdInitTable[tableIndex].AutoSvType)
                    {
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvDegree:
                            {
                                AutoStateVarsDegree tempSV = new AutoStateVarsDegree(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvByte:
                            {
                                AutoStateVarsByte tempSV = new AutoStateVarsByte(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvFreq:
                            {
                                AutoStateVarsFreq tempSV = new AutoStateVarsFreq(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvGain:
                            {
                                AutoStateVarsGain tempSV = new AutoStateVarsGain(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvPercentage:
                            {
                                AutoStateVarsPercentage tempSV = new AutoStateVarsPercentage(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvQ:
                            {
                                AutoStateVarsQ tempSV = new AutoStateVarsQ(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvSwitch:
                            {
                                AutoStateVarsSwitch tempSV = new AutoStateVarsSwitch(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvString:
                            {
                                AutoStateVarsString tempSV = new AutoStateVarsString(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        case (ushort)Galritra.Objects.AutoStateVarsTypes.AutoSvTime:
                            {
                                AutoStateVarsTime tempSV = new AutoStateVarsTime(SvIdInitTable[tableIndex].AutoXmlTag, ref chanName);
                                ushort index = SvIdInitTable[tableIndex].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)index, tempSV);
                                tempSV.Parent = this;
                            }
                            break;
                        // An unhandled type is only logged, so its SV is missing from SvMap and
                        // any ChannelLinkData row that points to it fails in ActivateAssignments.
                        default:
                            Logger.Write(string.Format("Invalid TYPE"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in AutoOpPanObj");
                Logger.Write(String.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        public DeviceManager MyDeviceManager
        {
            get
            {
                return this.m_DeviceManager;
            }
            set
            {
                this.m_DeviceManager = value;
            }
        }


        /// <summary>
        /// Used to correctly assign the Audio Patched into the audio channel to be used as source in the PatchAudio SV STATE
        /// as well as activate any reticulations. Mark Source as sort of header tag. Index 0 is Source, Index 1 is State Var
        /// </summary>
        /// <param name="channelIndex">the channel Mixer & Input Channels</param>
        /// <param name="bulkAudioMessage">Audio Msg used to send audio data across the network.</param>
        /// <returns>Last returned global instance of bulkAudioMessage</returns>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {            
            // The cast requires that MyDeviceManager is a CentreSurfaceDm and throws otherwise.
            CentreSurfaceDm myDm = (CentreSurfaceDm)this.MyDeviceManager;
            var x = ChannelLinkData.GetLength(0);

            // assign message source
            bulkAudioMessage.SrcHandle = myDm.Handle;
            // assign link info for each channels audio signal
            bulkAudioMessage.DestHandle = myDm.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
            // For a channel beyond the output and mix ranges, this message header is still filled
            // in even though only the delay rows get linked below.
            bulkAudioMessage.SourceServerID = myDm.DeviceServerID;



            // Get the Tables index of patch SVs for Mixer
            // if index is a Mixer Channel strip else if it a surface channel strip
            int j = 0;
            // When the channel index lies beyond the output and mix channel ranges, the loop
            // starts at row 4, so the first four rows (PanState, PanLR, PanW, PanBal) get no audio
            // link and no subscription, and only the three output-delay rows are linked. This ties
            // row order to behaviour: rows that must be skipped for such channels have to stay in
            // the first four positions of ChannelLinkData.
            if (channelIndex >= MaxOutputChannels + MaxMixChannels) { j = 4; }

            // The row count is read from ChannelLinkData.GetLength(0), so adding a row needs a
            // matching entry in SvIdInitTable. If the SV is missing from SvMap, temp stays null
            // and SubscribeTo throws, and nothing in this method catches it.
            for (int i = j; i < x; i++)
            {
                // add link channel
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)ChannelLinkData[i, 0], (ushort)Handle, (ushort)ChannelLinkData[i, 1]));

                // get state variable
                AutoStateVars temp;
                // The same pairing rule applies here. A column-1 ID with no SvIdInitTable entry
                // leaves temp null, and the following SubscribeTo throws.
                SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)ChannelLinkData[i, 1], out temp);

                // set reticulations
                temp.SubscribeTo((ushort)ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, new Message.eServerIDs());
            }

            return bulkAudioMessage;
        }

        /// <summary>
        /// Handles the messages sent to this object, derived from BaseObject class
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public override ushort EntryPointMessage(Message message)
        {
            ushort svNumber = 0;
            try
            {
           
                switch (message.MessageType)
                {
                   
                    case Message.eMsgType.DataFloatMsg:
                        {
                            svNumber = message.SvParamID;
                            AutoStateVars tempSv;
                            // If SvParamID is not in SvMap, tempSv stays null and is handed to
                            // DecodeMessage as null.
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)svNumber, out tempSv);
                            DecodeMessage(message, tempSv);
                        }
                        break;

                    case Message.eMsgType.DataMsg:
                        {
                            // A data message is cast to DataMsg. Any other class
                            // throws here and is reported by the catch.
                            DataMsg dataMessage = (DataMsg)message;
                            svNumber = dataMessage.SvParamID;
                            AutoStateVars tempSv;
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)svNumber, out tempSv);
                            DecodeMessage(dataMessage, tempSv);
                        }
                        break;

                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                Galritra.Globals.ReportMsgError(e);
            }

            // The method always returns 0, even after an exception has been reported.
            return 0;
        }


        #region IAutomationObject Members (some state specific)



        /// <summary>
        /// Used by the automation manager to get at the SV
        /// </summary>
        /// <param name="SvNumber">The SV to get the value from</param>
        /// <returns>The current value of the SV</returns>
     
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars temp;
            // The result is null when SvNumber has no entry in SvMap.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)SvNumber, out temp);
            return temp;
        }

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            RecallCueData(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // This object stores its cue item under ChannelType.Input as well.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.Input);
        }

        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            // FindIndex gives -1 for an ID that is not in SvIdInitTable, and SvIdInitTable[-1]
            // then throws. Only IDs listed in the table are valid here.
            var index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);

            return SvIdInitTable[index].AutoXmlTag;
        }

        public override string GetLiveData(uint SvID)
        {

            AutoStateVars temp;
            // Only the low 16 bits of SvID are used, and a missing entry hands null to
            // GetAudioDataFromSV.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)(ushort)SvID, out temp);


            return GetAudioDataFromSV(temp);
        }

        #endregion

        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }


      
    }
}
