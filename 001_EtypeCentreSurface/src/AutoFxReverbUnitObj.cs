/*
 * Builds and runs the automation state for one FX reverb unit on the centre surface. The
 * constructor walks the static SvIdInitTable, creates one typed state variable per row, stores it
 * in SvMap under its id and points its Parent back to this object. ActivateAssignments then uses
 * ChannelLinkData to fill a bulk audio subscription message and to subscribe each linked state
 * variable to the audio handle for this unit's channel name. EntryPointMessage sends audio-signal
 * and text-control messages to the state variable whose id matches the message's SvParamID and
 * passes every other message type to AutoEntryPointMessage. Cue and library store and recall hand
 * SvMap to base helpers, so they act only on entries the constructor managed to add.
 */
using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using SharedResources.StaticCueData;
using Logger = Microsoft.Practices.EnterpriseLibrary.Logging.Logger;
using Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;


// ReSharper disable once CheckNamespace
namespace Etype_CentreSurface
{
    /// <summary>
    /// One instance exists per reverb channel; channelIndex is zero-based and becomes the one-based
    /// suffix of the channel name used here and in ActivateAssignments.
    /// </summary>
    class AutoFxReverbUnitObj: AutomationSurfaceObject
    {
        /// <summary>
        /// Backing field for MyDeviceManager, set in the constructor to the same manager passed to
        /// the base class.
        /// </summary>
        private DeviceManager m_DeviceManager;


        public AutoFxReverbUnitObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            // The map must exist before the loop below, because each table row is added to it as
            // it is built.
            SvMap = new Dictionary<AutoFxReverbUnitIds, AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "SingleFxReverb";
            int tableLength = SvIdInitTable.Length;
            // Zero-based index to one-based, at least two digits: channelIndex 2 gives
            // FxReverbName followed by "03", and 99 gives "100". ActivateAssignments builds the
            // name the same way, so the two formats must stay matched for the audio handle lookup
            // to find this channel.
            string runningChannelName = string.Format("{0}{1:D2}", FxReverbName, channelIndex + 1);
            // Dictionary.Add throws on a duplicate id. The catch below logs and swallows it, so
            // the object is still built, but SvMap holds only the rows added before the failure.
            try
            {
                for (int loop = 0; loop < tableLength; loop++)
                {
                    // AutoSvType picks the concrete state variable class. The table uses codes 1,
                    // 2, 4, 6 and 7. A code with no case adds nothing, which leaves that id
                    // missing from SvMap.
                    switch (SvIdInitTable[loop].AutoSvType)
                    {
                        case 0:
                            {
                                // runningChannelName is passed by ref, so any change a state
                                // variable constructor makes to it is seen by every later row.
                                AutoStateVarsByte stateExample = new AutoStateVarsByte(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName);
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }
                        case 11:
                            {
                                AutoStateVarsDegree stateExample = new AutoStateVarsDegree(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName);
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }

                        case 1:
                            {
                                AutoStateVarsFreq stateExample = new AutoStateVarsFreq(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName);
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }
                        case 2:
                            {
                                AutoStateVarsGain stateExample = new AutoStateVarsGain(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName);
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }
                        // Code 3 builds the same gain type as code 2.
                        case 3:
                            {
                                AutoStateVarsGain stateExample = new AutoStateVarsGain(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName);
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }
                        case 4:
                            {
                                AutoStateVarsSwitch stateExample = new AutoStateVarsSwitch(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName);
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }
                        case 6:
                            {
                                // The string variant starts with both its audio-side and
                                // control-side text empty rather than null.
                                AutoStateVarsString stateExample = new AutoStateVarsString(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName) { DataFromAudio = string.Empty, DataToAudio = string.Empty };
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }
                        case 7:
                            {
                                AutoStateVarsTime stateExample = new AutoStateVarsTime(SvIdInitTable[loop].AutoXmlTag, ref runningChannelName);
                                ushort index = SvIdInitTable[loop].AutoSvID;
                                SvMap.Add((AutoFxReverbUnitIds)index, stateExample);
                                stateExample.Parent = this;
                                break;
                            }
                    }
                }
            }
            catch (Exception exc)
            {
                // The first entry marks where the error happened; the second carries the full
                // exception under the process name category.
                Logger.Write("CenterSurface Error in AutoFxReverbUnitObj");
                Logger.Write(string.Format("Exception {0}", exc), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

        }  // End of public AutoFxReverbUnitObj

        // This table is defined the orders of OBJECT message ports within an instance of this type
        // ie: the audio that this device will be subscribing for
        public static ushort[,] ChannelLinkData = new ushort[,] 
                            { { (ushort)AutoFxReverbUnitIds.FxReverbPresetNumber, (ushort)AutoFxReverbUnitIds.FxReverbPresetNumber },
                        { (ushort)AutoFxReverbUnitIds.ReverbName,(ushort)AutoFxReverbUnitIds.ReverbName},
                        { (ushort)AutoFxReverbUnitIds.ReverbPreDelay,(ushort)AutoFxReverbUnitIds.ReverbPreDelay},
                        { (ushort)AutoFxReverbUnitIds.HS_FilterFreq ,(ushort)AutoFxReverbUnitIds.HS_FilterFreq},
                        { (ushort)AutoFxReverbUnitIds.HS_FilterGain ,(ushort)AutoFxReverbUnitIds.HS_FilterGain},
                        { (ushort)AutoFxReverbUnitIds.HS_FilterIn ,(ushort)AutoFxReverbUnitIds.HS_FilterIn},
                        { (ushort)AutoFxReverbUnitIds.LS_FilterFreq ,(ushort)AutoFxReverbUnitIds.LS_FilterFreq},
                        { (ushort)AutoFxReverbUnitIds.LS_FilterGain ,(ushort)AutoFxReverbUnitIds.LS_FilterGain},
                        { (ushort)AutoFxReverbUnitIds.LS_FilterIn ,(ushort)AutoFxReverbUnitIds.LS_FilterIn},
                        { (ushort)AutoFxReverbUnitIds.ReverbTime ,(ushort)AutoFxReverbUnitIds.ReverbTime}, }; // End of ChannelLinkData

        // We keep a table of state variables that can be of a specific type
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[] 
                                {   
                    // {SvId, SvType, Xml Tag, ReplayType, Published}
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.FxReverbPresetNumber, 4, "FxReverbPresetNumber", AutoStateVars.eAutomationReplaytypes.State  ,  true ), 
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.ReverbName, 6, "ReverbName", AutoStateVars.eAutomationReplaytypes.State  ,  true ), 
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.ReverbPreDelay, 7, "ReverbPreDelay", AutoStateVars.eAutomationReplaytypes.State  ,  true ), 
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.HS_FilterFreq, 1, "HS_FilterFreq", AutoStateVars.eAutomationReplaytypes.State  ,  true ), 
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.HS_FilterGain, 2, "HS_FilterGain", AutoStateVars.eAutomationReplaytypes.State  ,  true ),
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.HS_FilterIn, 4, "HS_FilterIn", AutoStateVars.eAutomationReplaytypes.State  ,  true ),
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.LS_FilterFreq, 1, "LS_FilterFreq", AutoStateVars.eAutomationReplaytypes.State  ,  true ), 
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.LS_FilterGain, 2, "LS_FilterGain", AutoStateVars.eAutomationReplaytypes.State  ,  true ), 
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.LS_FilterIn, 4, "LS_FilterIn", AutoStateVars.eAutomationReplaytypes.State  ,  true ),
                    new cSvDataTable((ushort)AutoFxReverbUnitIds.ReverbTime, 7, "ReverbTime", AutoStateVars.eAutomationReplaytypes.State  ,  true ),

                    }; // End of SvIdInitTable

        // This dictionary contains entries for ALL AutoFxReverbUnitIds that are defined for this EType
        public Dictionary<AutoFxReverbUnitIds, AutoStateVars> SvMap;

        /// <summary>
        /// Must hold a CentreSurfaceDm when ActivateAssignments runs, because that method casts it
        /// without a check.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }


        /// <summary>
        /// Index should be the channelIndex given to the constructor, since it rebuilds the same
        /// channel name. The incoming message is filled in and returned, and one audio link is
        /// added per ChannelLinkData row.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;

            // GetLength(0) counts rows. Each row pairs an audio-side port (column 0) with this
            // object's state variable id (column 1).
            int tableLength = ChannelLinkData.GetLength(0);
            string runningChannelName = string.Format("{0}{1:D2}", FxReverbName, Index + 1);


            for (int loop = 0; loop < tableLength; loop++)
            {

                // The source, destination and server fields come out the same on every pass; only
                // the added link changes from row to row.
                bulkAudioMessage.SrcHandle = dm.Handle;
                bulkAudioMessage.DestHandle = dm.GetAudioHandle(runningChannelName);
                bulkAudioMessage.SourceServerID = dm.DeviceServerID;
                // Links the audio port in column 0 to the id in column 1 on this object's Handle.
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[loop, 0], Handle, ChannelLinkData[loop, 1]));

                AutoStateVars assignedObj;
                // Every id in column 1 must be in SvMap. A missing one leaves assignedObj null,
                // and the SubscribeTo call below then throws.
                SvMap.TryGetValue((AutoFxReverbUnitIds)ChannelLinkData[loop, 1], out assignedObj);
                // Binds the state variable to the audio port and to the destination handle found
                // for this channel name.
                assignedObj.SubscribeTo(ChannelLinkData[loop, 0], bulkAudioMessage.DestHandle);
            }           
            
            return bulkAudioMessage;
        }  // End of ActivateAssignments


        /// <summary>
        /// The return value is always 0. Exceptions are passed to Globals.ReportMsgError and are
        /// not rethrown.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort stateVariableID = 0;

            try
            {

                // Messages can come from either Control or Audio servers
                switch (message.MessageType)
                {
                    case Message.eMsgType.Audio_Signal:
                        stateVariableID = message.SvParamID;
                        AutoStateVars signalAnswer;
                        // An id not in SvMap leaves signalAnswer null, and it is still passed on
                        // to DecodeMessage.
                        SvMap.TryGetValue((AutoFxReverbUnitIds)stateVariableID, out signalAnswer);
                        DecodeMessage(message, signalAnswer);
                        break;
                    case Message.eMsgType.Text_Control:
                        // A text-control message that is not a DataMsg makes this cast throw, and
                        // the catch below reports it.
                        DataMsg msg = (DataMsg)message;
                        stateVariableID = msg.SvParamID;
                        AutoStateVars answer;
                        SvMap.TryGetValue((AutoFxReverbUnitIds)stateVariableID, out answer);
                        DecodeMessage(msg, answer);
                        break;

                    default:
                        // Message types other than these two go to the shared handling in the base
                        // class.
                        AutoEntryPointMessage(message);
                        break;
                }
            }

            catch (Exception exc)
            {
                Globals.ReportMsgError(exc);
            }

            return 0;
        }

             
        /// <summary>
        /// Returns null for any id not in SvMap, including ids whose table row failed during
        /// construction.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars value;
            SvMap.TryGetValue((AutoFxReverbUnitIds)SvNumber, out value);
            return value;
        } // end of getAutoSV


        // *************  Begin S4 Cue Recall and save code *************

       public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // The replay scope mask is passed straight to the base recall along with the full
            // state variable map.
            RecallCueData(SvMap, cueLocation, replayScopeMask);
        }


        public void StoreCue(CueSaveType saveType)
        {
            // Cues are saved tagged as Fx_Reverb, while library items below are saved with
            // ChannelType.None.
            StoreCueItem(saveType, SvMap, ChannelType.Fx_Reverb);
        }

        public void RecallLibraryItem(string fileLocation, string fileName, string elementName = null)
        {
            // elementName is optional and is passed as null when omitted, selecting which element
            // of the library file to read.
            RecallCueData(SvMap, fileLocation, fileName, elementName);
        }


        public void StoreLibraryItem(string fileLocation, string fileNameStem, string fxElementName = null)
        {
            // Calls the base overload that takes the map; the arguments mirror RecallLibraryItem,
            // with fileNameStem as the file name base.
            StoreLibraryItem(SvMap, ChannelType.None, fileLocation, fileNameStem, fxElementName);
        }

        // *************  End of S4 Cue Recall and save code *************



    } // End of Class AutoFxReverbUnitObj
}  // End of Namespace Etype_CentreSurface
