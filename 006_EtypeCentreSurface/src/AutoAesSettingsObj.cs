/*
 * Keeps automation state for eight AES settings, tagged as sample rate and clock source for AES 1
 * to 4, and connects them to the audio side. The constructor builds one state-variable object per
 * SvIdInitTable row and files it in SvMap under its control id. ActivateAssignments then walks
 * ChannelLinkData to send a single bulk subscription message and subscribe each mapped state
 * variable to its source id. EntryPointMessage routes incoming data to the state variable named by
 * the message's parameter id. Cue store and recall hand SvMap to base-class routines, so every
 * later call depends on SvMap having been filled by the constructor.
 */
using System;
using System.Collections.Generic;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Automation surface object for the AES settings; its state lives in SvMap, keyed by
    /// AutoAesControlIds values taken from SvIdInitTable.
    /// </summary>
    class AutoAesSettingsObj : AutomationSurfaceObject
    {

        /// <summary>
        /// main dictionary to hold ids and pointers to state variables 
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds, AutoStateVars> SvMap;


        #region Strings -------------------------------------------------------------------------
        private const string STR_AudioRack = "AudioRack";
        private const string STR_AudioDevice = "AudioDevice";
        /// <summary>
        /// Set from AESControllerName in the constructor and passed by ref to every state-variable
        /// constructor; ActivateAssignments also passes it to GetAudioHandle to find the
        /// destination for its subscriptions.
        /// </summary>
        private string NameSt;
        #endregion Strings


        #region Local Routed Channel Mapping Data Array
        /// <summary>
        /// Array to map between Aes A1 states, and Aes A2 states, 
        /// we use it locally, to program settings and linking between AES A1 <-> AES A2(mirrored)
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,] {   {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_1_SampleRateDependancy,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_1_SampleRateDependancy},
                                                                    {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_2A_SampleRateDependancy,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_2A_SampleRateDependancy}, 
                                                                    {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_3_SampleRateDependancy,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_3_SampleRateDependancy},
                                                                    {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_4_SampleRateDependancy,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_4_SampleRateDependancy},
                                                                    {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_1_ClockAutoDetectSourceIdx,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_1_ClockAutoDetectSourceIdx},
                                                                    {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_2A_ClockAutoDetectSourceIdx,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_2A_ClockAutoDetectSourceIdx},
                                                                    {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_3_ClockAutoDetectSourceIdx,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_3_ClockAutoDetectSourceIdx},
                                                                    {(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_4_ClockAutoDetectSourceIdx,(ushort)StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds.Aes_4_ClockAutoDetectSourceIdx}

                                                                };
        #endregion Local Routed Channel Mapping Data Array


        #region State Variable To Array table

        /// <summary>
        /// Each entry's AutoSvID becomes its SvMap key. Every id in ChannelLinkData must also
        /// appear here, because ActivateAssignments uses the lookup result without a null check.
        /// All eight entries are AutoSvByte with LocalCue replay, so only the AutoSvByte branch of
        /// the constructor runs for this table.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new[]
      {
            new cSvDataTable 
            (
                0,
                AutoStateVarsTypes.AutoSvByte,
                "AES_1_SampleRate",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            ),
            new cSvDataTable 
            (
                1,
                AutoStateVarsTypes.AutoSvByte,
                "AES_2_SampleRate",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            ),
            new cSvDataTable 
            (
                2,
                AutoStateVarsTypes.AutoSvByte,
                "AES_3_SampleRate",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            ),
            new cSvDataTable 
            (
                3,
                AutoStateVarsTypes.AutoSvByte,
                "AES_4_SampleRate",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            ),
             new cSvDataTable 
            (
                4,
                AutoStateVarsTypes.AutoSvByte,
                "AES_1_ClockSource",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            ),
            new cSvDataTable 
            (
                5,
                AutoStateVarsTypes.AutoSvByte,
                "AES_2_ClockSource",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            ),
            new cSvDataTable 
            (
                6,
                AutoStateVarsTypes.AutoSvByte,
                "AES_3_ClockSource",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            ),
            new cSvDataTable 
            (
                7,
                AutoStateVarsTypes.AutoSvByte,
                "AES_4_ClockSource",
                AutoStateVars.eAutomationReplaytypes.LocalCue,
          
                true
            
            )
    



    };

        #endregion State Variable To Array table
        
        /// <summary>
        /// Backing field for MyDeviceManager, which the constructor sets from the same
        /// DeviceManager it passes to the base class.
        /// </summary>
        private DeviceManager m_DeviceManager;


        #region Constructor

        public AutoAesSettingsObj(DeviceManager dm)
            : base(dm)
        {

            // Created before the table loop so that each new state variable can be added as it is
            // built.
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds, AutoStateVars>();


            MyDeviceManager = dm;

            // Tag that names this object in automation XML.
            XmlAutoObjTag = "AesSettings"; // AUTOMATION Relevance **********************************
            int svLen = SvIdInitTable.Length;

            //AESControllerName is in BaseObject
            NameSt = AESControllerName;

            // One try covers the whole loop, so an exception on any row stops the build there and
            // later rows never reach SvMap.
            try
            {

                for (int i = 0; i < svLen; i++)
                {
                    // Picks the state-variable class from the row's type; a type with no case here
                    // adds nothing to SvMap and raises no error.
                    switch ((AutoStateVarsTypes)SvIdInitTable[i].AutoSvType)
                    {
                        case AutoStateVarsTypes.AutoSvByte:
                            {
                                // Example: a row of type AutoSvByte yields an AutoStateVarsByte
                                // built from the row's XML tag and NameSt.
                                var LocalAutostate = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                // Dictionary.Add throws on a repeated key, so two rows with the
                                // same AutoSvID send control to the catch below and skip every
                                // later row.
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                // Copies the row's replay scope onto the state variable, and sets
                                // Parent so the state variable holds a reference back to this
                                // object.
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvDegree:
                            {
                                var LocalAutostate = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvPercentage:
                            {
                                var LocalAutostate = new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvRatio:
                            {
                                var LocalAutostate = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvFreq:
                            {
                                var LocalAutostate = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvGain:
                            {
                                var LocalAutostate = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        // This case builds the same AutoStateVarsGain class as the AutoSvGain case
                        // above.
                        case AutoStateVarsTypes.AutoSvGroupLevel:
                            {
                                var LocalAutostate = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvSwitch:
                            {
                                var LocalAutostate = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvTime:
                            {
                                var LocalAutostate = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref NameSt);
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                        case AutoStateVarsTypes.AutoSvString:
                            {
                                // The string state variable starts with empty text in both
                                // directions, not null.
                                var LocalAutostate = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref NameSt)
                                {
                                    DataFromAudio = String.Empty,
                                    DataToAudio = String.Empty
                                };
                                ushort addr = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)addr, LocalAutostate);
                                LocalAutostate.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                LocalAutostate.Parent = this;
                                break;
                            }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged; the constructor still completes, leaving SvMap with
                // whatever rows were added before the failure.
                Logger.Write("CenterSurface Error in AutoModulationbUnitObj");
                Logger.Write(String.Format("Exception {0}", e),
                             MelriRa.Properties.ClassSettings.Default.ProcessName);

            }



        }

        /// <summary>
        /// Set by the constructor; ActivateAssignments casts it to CentreSurfaceDm.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        #endregion Constructor


        /// <summary>
        /// Base call when program is started
        /// </summary>
        public void ActivateAssignments()
        {
            // An exception at any step, such as a failed cast or a null lookup result, stops the
            // method before the message is sent and is not reported.
            try
            {
                var device = (CentreSurfaceDm)MyDeviceManager;
                // reset subscriptions.
                int nofChannels = ChannelLinkData.GetLength(0);
                // One message carries every link: the device is the source, the audio handle found
                // by NameSt is the destination, and the device's server id is attached.
                var audioUpdate = new BulkAudioSubscriptionMsg
                {
                    SrcHandle = device.Handle, 
                    DestHandle = device.GetAudioHandle(NameSt),
                    SourceServerID = device.DeviceServerID
                };
                // ChannelLinkData has eight rows, so eight links and eight subscriptions are made.
                for (int i = 0; i < nofChannels; i++)
                {
                    // Column 0 is the source id and column 1 the local id; in every row shown both
                    // columns hold the same value, for example Aes_1_SampleRateDependancy on both
                    // sides.
                    audioUpdate.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                    AutoStateVars svHold;
                    // Column 1 selects the state variable, which then subscribes to the column-0
                    // id on the same destination handle the message uses.
                    SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)ChannelLinkData[i, 1], out svHold);
                    // subscribe to source... which is from central
                    svHold.SubscribeTo(ChannelLinkData[i, 0], audioUpdate.DestHandle);
                }
                // Sent only after the loop, so the audio side gets all eight links in a single
                // message.
                device.DmSendMessage(audioUpdate);
            }
            catch
            {
            }
        }

        /* ****************************************************************************************** */
        #region ENTRY POINT
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // Data and float-data messages both resolve their state variable by SvParamID and
                // decode into it; every other type goes to AutoEntryPointMessage.
                switch (message.MessageType)
                {
                    // Messages that use the AutoSvdId for reference

                    case Message.eMsgType.DataFloatMsg:
                        {
                            // getAutoSV gives null for an id not in SvMap, and that null is passed
                            // on to DecodeMessage.
                            AutoStateVars svHold = getAutoSV(message.SvParamID);
                            DecodeMessage(message, svHold);

                            break;
                        }
                    case Message.eMsgType.DataMsg:
                        {
                            AutoStateVars svHold1 = getAutoSV(message.SvParamID);
                            DecodeMessage(message, svHold1);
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

                // Exceptions from lookup, decoding or the base handler are reported here and not
                // rethrown.
                Galritra.Globals.ReportMsgError(e);
            }
            // Returns 0 whatever the message type and whether or not handling succeeded.
            return 0;
        }


        #endregion ENTRY POINT
        /* ****************************************************************************************** */
        #region GET SV STATEVAR POINTER
        public override  AutoStateVars getAutoSV(ushort SvNumber)
        {

            AutoStateVars svHold;
            // TryGetValue leaves svHold at its default, null, when the id is not a key, so callers
            // must allow for a null result.
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoAesControlIds)SvNumber, out svHold);
            return svHold;
        }
        #endregion GET SV STATEVAR POINTER
        /* ****************************************************************************************** */

        /* ****************************************************************************************** */
        #region CUE HANDLING


        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Location and replay mask travel packed in an object array, location first, to the
            // base recall routine with the full SvMap.
            RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask });
        }

        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            // Stores every entry of SvMap under the AesSettings channel type, using the save type
            // the caller supplies.
            StoreCueItem(saveType, SvMap, SharedResources.StaticCueData.ChannelType.AesSettings);
        }

        #endregion CUE HANDLING
        /* ****************************************************************************************** */

    }
}
