#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

#endregion

namespace Etype_CentreSurface
{
    /// <summary>
    /// Automation surface object for Reverb units
    /// </summary>
    class AutoFxReverbUnitObj : AutomationSurfaceObject
    {
        #region DATA
        Galritra.Objects.DeviceManager m_DeviceManager;
        // server to surface data message routing map
        public static ushort[,] ChannelLinkData =
        {
            { 0x0009, 0x0009 },  //  Preset Number *
            { 0x0001, 0x0001 },  //  Reverb Name *

            // reverb        Surface Msg #
            { 0x0008, 0x0008 },  //  Pre Delay *
            { 0x0002, 0x0002 },  // Hi Shelf Freq  1 - reverb has Low Shelf Freq and Gain, Hi Shelf Freq and Gain, Time and delay
            { 0x0003, 0x0003 },  // Hi Shelf Gain  2
            { 0x0004, 0x0004 },  // Hi Shelf Switch 3
            { 0x0005, 0x0005 },  // Lo Shelf Freq  4 - surface only has High Shelf Freq and Gain, Low Shelf Freq and Gain, Time and DelayTime
            { 0x0006, 0x0006 },  // Lo Shelf Gain  5
            { 0x0007, 0x0007 },  // Lo Shelf Switch 6
            { 0x000B, 0x000B },  //  Delay Time *  
        };
      

        /// <summary>
        /// Keys are the ushort IDs from SvIdInitTable cast to the enum. The cast also accepts
        /// values the enum does not name.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoFxReverbUnitIds, AutoStateVars> SvMap;
        #endregion

        #region Constructor
        public AutoFxReverbUnitObj(Galritra.Objects.DeviceManager dm, int channelIndex) : base(dm)
        {
            int SvCount;

            // Created before the try, so SvMap is never null after construction, even when
            // building the entries fails.
            SvMap = new Dictionary<StateVariableAutoIDs.AutoFxReverbUnitIds, AutoStateVars>();
            MyDeviceManager = dm;
            XmlAutoObjTag = "SingleFxReverb";

            SvCount = SvIdInitTable.Length;
            // The zero-based channelIndex becomes a padded suffix. Index 0 gives FxReverbName
            // followed by "01" and index 11 gives "12". From index 99 on the suffix has three
            // digits.
            string title = string.Format("{0}{1:D2}", BaseObject.FxReverbName, channelIndex + 1); 
            // A duplicate AutoSvID makes SvMap.Add throw. The catch below only logs it, so the
            // loop stops and every later table row gets no state variable.
            try
            {
                // build the FxReverbUnit SOmr local parameter objects
                for (int i = 0; i < SvCount; i++)
                {
                    // A table type with no case here is skipped and its ID never enters SvMap.
                    switch ((AutoStateVarsTypes)SvIdInitTable[i].AutoSvType)
                    {

                        case AutoStateVarsTypes.AutoSvByte:
                                    AutoStateVarsByte halByte = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref title);

                                    SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, halByte);
                                    halByte.Parent = this;
                        break;
                            case AutoStateVarsTypes.AutoSvDegree:
                                    {
                                        AutoStateVarsDegree halDegree = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref title);

                                        SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, halDegree);
                                        halDegree.Parent = this;
                                    }
                                 break;

                        case AutoStateVarsTypes.AutoSvFreq:
                                    {
                                        AutoStateVarsFreq halFreq = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref title);

                                        SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, halFreq);
                                        halFreq.Parent = this;
                                    }
                            break;
                                    case AutoStateVarsTypes.AutoSvGain:
                                        {
                                            AutoStateVarsGain halGain = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref title);

                                            SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, halGain);
                                            halGain.Parent = this;
                                        }
                                break;
                                    case AutoStateVarsTypes.AutoSvGroupLevel:
                                        {
                                            AutoStateVarsGain halLevel = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref title);

                                            SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, halLevel);
                                            halLevel.Parent = this;
                                        }
                                break;
                            case AutoStateVarsTypes.AutoSvSwitch:
                                        {
                                            AutoStateVarsSwitch halSwitch = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref title);

                                            SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, halSwitch);
                                            halSwitch.Parent = this;
                                        }
                                break;
                            case AutoStateVarsTypes.AutoSvString:
                                        {
                                            AutoStateVarsString haSaveRecallString = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag,
                                                    ref title) { DataFromAudio = string.Empty, DataToAudio = string.Empty };
                                            SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, haSaveRecallString);
                                            haSaveRecallString.Parent = this;
                                        }
                                break;

                                    case AutoStateVarsTypes.AutoSvTime:
                                        AutoStateVarsTime halTime = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref title);

                                        SvMap.Add((StateVariableAutoIDs.AutoFxReverbUnitIds)SvIdInitTable[i].AutoSvID, halTime);
                                        halTime.Parent = this;

                                        break; // end of case Time

                                
                    }  //e nd switch

                }
                 } 
            catch (Exception e)
            {
                Logger.Write("CenterSurface Error in AutoFxReverbUnitObj");
                Logger.Write(String.Format("Exception {0}",e.ToString()), ClassSettings.Default.ProcessName ); 

            }
        } 
        #endregion

        #region MEMBER VARIABLES

        public Galritra.Objects.DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }
        #endregion

        #region Methods

        public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // Throws InvalidCastException unless the constructor was given a CentreSurfaceDm.
            CentreSurfaceDm cmdm = (CentreSurfaceDm)MyDeviceManager; // first cast the device mgr to the centre surface type;

            int c = ChannelLinkData.GetLength(0);
            // Built with the same format as the constructor's title. Index must therefore be the
            // same zero-based channelIndex for the handle lookup to name this unit.
            string fxObjName = string.Format("{0}{1:D2}", BaseObject.FxReverbName, Index + 1);
            // One link and one subscription per row. The handle and server fields get the same
            // values on every pass.
            for (int i = 0; i < c; i++)
            {
                
                bulkAudioMessage.SrcHandle = cmdm.Handle;
                // DestHandle has to be set before the SubscribeTo call below, which reads it back
                // from the message.
                bulkAudioMessage.DestHandle = cmdm.GetAudioHandle(fxObjName);  // handle depends on server to which we want to subscribe to 
                bulkAudioMessage.SourceServerID = cmdm.DeviceServerID; // which server do we want to subscribe to??
                // Pairs the engine ID in column 0 with the surface ID in column 1 and this
                // object's Handle.
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                // subscription
                AutoStateVars auto;
                // Every ID in column 1 of ChannelLinkData must also be an AutoSvID in
                // SvIdInitTable. Otherwise auto stays null and the SubscribeTo call below throws
                // out of this method, which has no catch.
                SvMap.TryGetValue((StateVariableAutoIDs.AutoFxReverbUnitIds)ChannelLinkData[i, 1], out auto);
                auto.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, 0);

            }

            return bulkAudioMessage;
        }

        
            /// <summary>
        /// Decode Data messages we received and assigns them to the state variables. 
            /// </summary>
            /// <param name="message">Galritra Message to decode</param>
            /// <returns>Always 0</returns>
        public override UInt16 EntryPointMessage(Message message)
        {
            UInt16 n = 0;
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                        {
                            DataMsg dm = (DataMsg)message; // cast as data message
                            n = dm.SvParamID;
                            AutoStateVars sv;
                            // sv is null when SvParamID is not in SvMap, and it is still passed to
                            // DecodeMessage.
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoFxReverbUnitIds)n, out sv);
                            DecodeMessage(dm, sv);
                    }
                        
                        break; // end of case message type DataMessage

                    case Message.eMsgType.AutoDataMessage:
                        {
                            // Read from the base Message without a cast, unlike the DataMessage
                            // case.
                            n = message.SvParamID;
                            AutoStateVars asv;
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoFxReverbUnitIds)n, out asv);
                            DecodeMessage(message, asv);
                        }

                        break; // end of case message type AutoDataMessage

                    default:
                        // Other message types go to the base class handler.
                        AutoEntryPointMessage(message);
                        break; // end of default for message types
                } // end of switch on message type
            } // end of try decode server message
            catch (Exception ex)
            {
                // Errors are reported and swallowed, so callers get 0 whether or not decoding
                // succeeded.
                Globals.ReportMsgError(ex);
            }

            return 0; //nothing changed 
        }
      
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
        {
            AutoStateVars sv;
            // Any ushort casts to the key type, so only the lookup decides whether it is an
            // automation parameter.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoFxReverbUnitIds)SvNumber, out sv);
            return sv;  // return null if SvNumber does not represent an auto sv

        }

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Two elements, cue location then scope mask. RecallLibraryItem sends three file
            // elements through the same RecallCueData, so keep the element order of each array.
            object[] parms = { cueLocation, replayScopeMask };  // parameter array with cue location
            RecallCueData(SvMap, parms);
        }

        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            StoreCueItem(saveType, this.SvMap, SharedResources.StaticCueData.ChannelType.FxReverbUnit);
        }

        // File Recall and File Store apply to Strip level Surface Objects
        /**************** RECALL LIBRARY ITEM ***************************/
        /// <summary>
        /// Called from DM type object to recall data form XML file
        /// </summary>
        /// <param name="fileLocation">Source Fiel path</param>
        /// <param name="fileName">Source File </param>
        public void RecallLibraryItem(string fileLocation, string fileName, string elementName = null)
        {
            // The order is location, name, element, and elementName may be null.
            object[] fileParms = { fileLocation, fileName, elementName };  // parameters for file access 
            RecallCueData(SvMap, fileParms);
        }

        /**************** STORE LIBRARY ITEM ***************************/
        public void StoreLibraryItem(string fileLocation, string fileNameStem, string fxElementName = null)
        {
            // With five arguments this calls the inherited StoreLibraryItem, not this method.
            // Library files are stored with ChannelType.None, while StoreCue uses FxReverbUnit.
            StoreLibraryItem(SvMap, SharedResources.StaticCueData.ChannelType.None, fileLocation, fileNameStem, fxElementName);
        }


        #endregion

        #region XmlAutomation records
        /// <summary>
        /// Static, so it is filled before any constructor runs. Each AutoSvID becomes a key in
        /// SvMap, so IDs must be unique and each row's type needs a case in the constructor's
        /// switch.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
        {
            new cSvDataTable(0x0009,  // Object State Variable 
                AutoStateVarsTypes.AutoSvSwitch,   // Object State Variable
                "FxReverbPresetNumber",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x0001,  //  1// Object State Variable 
                AutoStateVarsTypes.AutoSvString,   // Object State Variable
                "ReverbName",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType

            new cSvDataTable(0x0008,  // Object State Variable 
                AutoStateVarsTypes.AutoSvTime,   // Object State Variable
                "ReverbPreDelay",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x0002,  //  2// Object State Variable 
                AutoStateVarsTypes.AutoSvFreq,   // Object State Variable
                "HS_FilterFreq",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x0003,  //  3// Object State Variable 
                AutoStateVarsTypes.AutoSvGain,   // Object State Variable
                "HS_FilterGain",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x0004,  //  4// Object State Variable 
                AutoStateVarsTypes.AutoSvSwitch,   // Object State Variable
                "HS_FilterIn",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x0005,  //  5// Object State Variable 
                AutoStateVarsTypes.AutoSvFreq,   // Object State Variable
                "LS_FilterFreq",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x0006,  //  6// Object State Variable 
                AutoStateVarsTypes.AutoSvGain,   // Object State Variable
                "LS_FilterGain",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x0007,  //  7// Object State Variable 
                AutoStateVarsTypes.AutoSvSwitch,   // Object State Variable
                "LS_FilterIn",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType
            new cSvDataTable(0x000B,  // Object State Variable 
                AutoStateVarsTypes.AutoSvTime,   // Object State Variable
                "ReverbTime",             // XML tag name
                AutoStateVars.eAutomationReplaytypes.Global, true),  // MidiType

        };
        #endregion
    }
}
