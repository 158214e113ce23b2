/*
 * Keeps a map of automation state variables for AES settings: sample rate and clock source for AES
 * 1 to 4. It is filled from a static init table and keyed by automation ID. The constructor turns
 * each table row into a typed variable that gets the shared controller name and points back to
 * this object as its parent. ActivateAssignments links audio channels to those variables and sends
 * all the links in one bulk subscription message. EntryPointMessage decodes incoming mode-data and
 * switch messages into the matching variable, and the cue methods hand the same map to base-class
 * recall and store routines. The constructor must fill the map before any lookup, and unknown IDs
 * come back as null.
 */
#region R2R-Namespace-Disclaimer

using System;
using System.Collections.Generic;
using System.Windows;
using Galritra;
using Galritra.Messages;
using SharedResources;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariablesIds;
using Galritra.Objects.StateVariableAuto;


#endregion

namespace Etype_CentreSurface
{
    /// <summary>
    /// Each instance builds its own SvMap, while ChannelLinkData and SvIdInitTable are static and
    /// shared by every instance.
    /// </summary>
    internal class AutoAesSettingsObj : AutomationSurfaceObject
    {
        #region Constants

        /// <summary>
        /// Audio rack string
        /// </summary>
        private const string STR_AudioRack = "AudioRack";

        /// <summary>
        /// Audio device string
        /// </summary>
        private const string STR_AudioDevice = "AudioDevice";

        #endregion
        /// <summary>
        /// local name
        /// </summary>
        private string NameSt;

        /// <summary>
        /// Backing field for MyDeviceManager; ActivateAssignments casts it to CentreSurfaceDm, so
        /// it must hold that type before assignments are activated.
        /// </summary>
        private DeviceManager m_DeviceManager;

        public AutoAesSettingsObj(DeviceManager dm)
            : base(dm)
        {
            // The map must exist before the loop below adds to it.
            SvMap = new Dictionary<StateVariableAutoIDs.AutoAesControlIds, AutoStateVars>();
            MyDeviceManager = dm;

            XmlAutoObjTag = "AesSettings";
            // The loop covers every row of the static table, eight in the table as shown.
            int numberOfElements = SvIdInitTable.Length;
            // The name is set before the loop because each state variable receives it by
            // reference; ActivateAssignments later uses the same name to fetch the audio handle.
            NameSt = BaseObject.AESControllerName;
            try
            {
                for (int i = 0; i < numberOfElements; i++)
                {
                    // Dispatch on the row's declared type; a row whose type matches no case gets
                    // no variable, so getAutoSV returns null for its ID.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case CommonStateVars.Byte:
                            AutoStateVarsByte tempSvByte =
                                new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            // Dictionary.Add throws ArgumentException on a duplicate ID; the catch
                            // below then ends construction with only the earlier rows in the map.
                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvByte);

                            // Each variable keeps the replay scope from its table row, which is
                            // CentreSurfacePersistent for every current row.
                            tempSvByte.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvByte.Parent = this;
                            break;

                        case CommonStateVars.Degree:
                            AutoStateVarsDegree tempSvDegree =
                              new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvDegree);

                            tempSvDegree.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvDegree.Parent = this;
                            break;

                        case CommonStateVars.Percentage:
                            AutoStateVarsPercentage tempSvPercentage =
                              new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvPercentage);

                            tempSvPercentage.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvPercentage.Parent = this;
                            break;

                        case CommonStateVars.Ratio:
                            AutoStateVarsRatio tempSvRatio =
                              new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvRatio);

                            tempSvRatio.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvRatio.Parent = this;
                            break;
                        case CommonStateVars.Freq:
                            AutoStateVarsFreq tempSvFreq =
                              new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvFreq);

                            tempSvFreq.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvFreq.Parent = this;
                            break;

                        // Dbu and DeltaDb both produce an AutoStateVarsGain, so the two types are
                        // told apart only by their table rows.
                        case CommonStateVars.Dbu:
                            AutoStateVarsGain tempSvGain =
                                new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvGain);

                            tempSvGain.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvGain.Parent = this;
                            break;

                        case CommonStateVars.DeltaDb:
                            AutoStateVarsGain tempSvDeltaGain =
                                new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvDeltaGain);

                            tempSvDeltaGain.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvDeltaGain.Parent = this;
                            break;

                        case CommonStateVars.OnOff:
                            AutoStateVarsSwitch tempSvOnOff =
                                new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvOnOff);

                            tempSvOnOff.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvOnOff.Parent = this;
                            break;

                        case CommonStateVars.String:
                            // String variables start with empty data in both directions rather
                            // than null.
                            AutoStateVarsString tempSvString =
                                new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref NameSt)
                                    {
                                        DataFromAudio = String.Empty,
                                        DataToAudio = String.Empty
                                    };

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvString);

                            tempSvString.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvString.Parent = this;
                            break;

                        case CommonStateVars.Time:
                            AutoStateVarsTime tempSvTime =
                                new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref NameSt);

                            SvMap.Add((StateVariableAutoIDs.AutoAesControlIds)SvIdInitTable[i].AutoSvID, tempSvTime);

                            tempSvTime.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            tempSvTime.Parent = this;
                            break;

                    }
                }
            }
            catch (Exception e)
            {
                // Logging is the only handling: the object stays usable with whatever rows were
                // added before the failure.
                Logger.Write("CenterSurface Error in AutoModulationbUnitObj");
                Logger.Write(string.Format("Exception {0}", e),
                             MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        #region Public fields
        /// <summary>
        /// Dictionary of all available state variable auto values 
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoAesControlIds, AutoStateVars> SvMap;

        #endregion
        #region Member fields
        /// <summary>
        /// Each row pairs an audio channel number (column 0) with a state variable ID (column 1);
        /// all eight rows map channel n to ID n, e.g. {5,5} links channel 5 to ID 5.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,]
        {
            {0,0},
            {1,1},
            {2,2},
            {3,3},
            {4,4},
            {5,5},
            {6,6},
            {7,7},
        };
        /// <summary>
        /// Each row gives the ID used as the SvMap key and the XML tag of its variable; four
        /// sample-rate rows come first, then four clock-source rows.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
        {
           new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_1_SampleRate, 0,"AES_1_SampleRate", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),
            new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_2_SampleRate, 0,"AES_2_SampleRate", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),
            new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_3_SampleRate, 0,"AES_3_SampleRate", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),
            new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_4_SampleRate, 0,"AES_4_SampleRate", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),

            new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_1_ClockSource, 0,"AES_1_ClockSource", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),
            new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_2_ClockSource, 0,"AES_2_ClockSource", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),
            new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_3_ClockSource, 0,"AES_3_ClockSource", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),
           new cSvDataTable ((ushort)StateVariableAutoIDs.AutoAesControlIds.AES_4_ClockSource, 0, "AES_4_ClockSource", AutoStateVars.eAutomationReplaytypes.CentreSurfacePersistent, true),
        };
        #endregion


        #region Properties

        /// <summary>
        /// Plain accessor over m_DeviceManager; the constructor sets it from the same manager it
        /// passes to the base class.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
            
        }
        #endregion
        #region Interface implementations

        /// <summary>
        /// Subscribes the audio channels and sends the assignments
        /// </summary>
        public void ActivateAssignments()
        {

     // The cast throws InvalidCastException if the manager is not a CentreSurfaceDm, and nothing
     // in this method catches it.
     CentreSurfaceDm myDeviceManager = (CentreSurfaceDm) MyDeviceManager;

            int AssignmentCount = ChannelLinkData.GetLength(0);
            // A single message collects every link; its destination is the audio handle looked up
            // by this object's controller name.
            var  audioSubscriptions = new BulkAudioSubscriptionMsg
                                                 {
                                                     SrcHandle = myDeviceManager.Handle,
                                                     DestHandle = myDeviceManager.GetAudioHandle(NameSt),
                                                     SourceServerID = myDeviceManager.DeviceServerID,
                                                 };

            // One pass per ChannelLinkData row, eight in all.
            for (int SvNum=0; SvNum < AssignmentCount; SvNum++)
            {
                // The link joins the row's channel number to this object's Handle and the row's
                // state variable ID.
                audioSubscriptions.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[SvNum, 0],Handle,ChannelLinkData[SvNum, 1]));
                // The row's ID must be in SvMap; otherwise tempSv stays null and SubscribeTo
                // throws a NullReferenceException out of this method.
                AutoStateVars tempSv = this.getAutoSV(ChannelLinkData[SvNum,1]);
                SvMap.TryGetValue((StateVariableAutoIDs.AutoAesControlIds)ChannelLinkData[SvNum,1], out tempSv);
                tempSv.SubscribeTo(ChannelLinkData[SvNum, 0], audioSubscriptions.DestHandle, Message.eServerIDs.None);
            }
            // The message is sent only after the loop, so a failed lookup earlier means no links
            // are sent at all.
            myDeviceManager.DmSendMessage(audioSubscriptions);
        }

        /// <summary>
        /// Message parsing
        /// </summary>
        /// <returns></returns>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    // Mode data: decode into the variable for the message's ID, then log it.
                    case Message.eMsgType.ModeDataReq:
                        {
                            AutoStateVars svToBeSend = this.getAutoSV(message.SvParamID);
                            DecodeMessage(message,svToBeSend);
                            // The log line needs a non-null variable and a DataMsg; either failure
                            // throws and is handled by the catch below. The ID is also printed as
                            // its AESSurfaceCtrlIDs name.
                            Logger.Write ( string.Format ( "AES Automation MSG:  SvID = {0} ({1}), XML Tag = \"{2}\", Value = {3}.",
                                                                      message.SvParamID,
                                                                      (StateVariableIDs.AESSurfaceCtrlIDs) message.SvParamID,
                                                                      svToBeSend.XmlTag,
                                                                      ((DataMsg) message).DataBlock[0]));

                        }
                        break;
                    // Switch data is decoded the same way but not logged.
                    case  Message.eMsgType.switchData:
                        {
                            AutoStateVars svToBeSend = this.getAutoSV(message.SvParamID);
                            DecodeMessage(message, svToBeSend);
                          
                        }
                        break;
                    // Any other message type is handed to the base class handler.
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed, so the caller never sees an exception from
                // this method.
                Globals.ReportMsgError(ex);
            }
            // The result is always 0, whether or not handling succeeded.
            return 0;
        }
        /// <summary>
        /// Returns a autoStateVar by its ID
        /// </summary>
        /// <param name="SvNumber">Sv Number</param>
        /// <returns></returns>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars result;
            // TryGetValue leaves result null for an ID not in the map, so a missing ID gives null
            // rather than an exception.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoAesControlIds)SvNumber, out result);
            return result;

        }
        #endregion
        #region Member Functions
        /// <summary>
        /// Recalls the cue data into the state variables
        /// </summary>
        /// <param name="cueLocation"></param>
        /// <param name="replayScopeMask"></param>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {

            // The location and scope mask are packed into an object array in that order for the
            // base-class generic recall over SvMap.
            this.RecallCueData<StateVariableAutoIDs.AutoAesControlIds>(SvMap,new object[] { cueLocation, replayScopeMask });
        }
        public void StoreCue ( StaticCueData.CueSaveType saveType)
        {
            // Stores every variable in SvMap under the AES device channel type, using the caller's
            // save type.
            this.StoreCueItem<StateVariableAutoIDs.AutoAesControlIds>(saveType, SvMap, StaticCueData.ChannelType.Aesdevice);
        }
        #endregion
    }
}
