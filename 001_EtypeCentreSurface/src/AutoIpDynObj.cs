/*
 * Gives one input channel's dynamics section a set of automation state variables, and links those
 * variables to the channel's audio parameters. The constructor walks the static SvIdInitTable and
 * builds one typed state-variable object per row into SvMap, keyed by its dynamics ID. The
 * ActivateAssignments overloads read the static ChannelLinkData pairs to subscribe the channel
 * either through assignment sets or through a bulk subscription message. Incoming audio messages
 * are routed through EntryPointMessage to the matching SvMap entry. The cue, library and ripple
 * methods hand SvMap to base-class routines, so the map must be built before any of them is
 * called.
 */
namespace Etype_CentreSurface
{
    using Galritra;
    using Galritra.Data;
    using Galritra.Messages;
    using Galritra.Objects;
    using MelriRa.Properties;
    using MelriRa;
    using Etype_WindowLib;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;


    using SharedResources;


    using System.Windows.Controls;
    using SharedUserControls;

    using AutoIpDynIds = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoIpDynIds;
    using AutoIpEqIds = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoIpEqIds;



    /// <summary>
    /// Automation object for one channel's dynamics (chain EQ, gate and compressor) parameters; all
    /// per-parameter state lives in SvMap.
    /// </summary>
    public class AutoIpDynObj : AutomationSurfaceObject
    {

        /// <summary>
        /// Backing store for MyDeviceManager, kept here in addition to the device manager passed to
        /// the base constructor.
        /// </summary>
        private DeviceManager m_DeviceManager;

        /// <summary>
        /// Fills SvMap from SvIdInitTable, naming each state variable with the channel name at
        /// channelIndex. Any exception stops the loop and is only logged, so construction still
        /// completes with just the entries added so far. A bad channelIndex or a duplicate ID in
        /// the table would leave a partial map.
        /// </summary>
        public AutoIpDynObj(DeviceManager dm, int channelIndex)
            : base(dm)

        {
            // The map is created before the loop so that every case can add to it, even if the
            // loop later throws.
            SvMap = new Dictionary<AutoIpDynIds, AutoStateVars>();

            // Stores the device manager so ActivateAssignments can cast it to CentreSurfaceDm
            // later.
            MyDeviceManager = dm;
    

            this.XmlAutoObjTag = "DynSequence";

            // Get the size of the table
            int tableSize = SvIdInitTable.Length;


            // Initialise all the data
            try
            {
                // One state variable is created per table row, in table order; the table currently
                // has 20 rows.
                for (int i = 0; i < tableSize; i++)

                {



                    // The row's AutoSvType picks the concrete state-variable class. A type value
                    // with no matching case (for example 5 or 8) adds nothing to the map, and a
                    // later lookup for that ID returns null.
                    switch (SvIdInitTable[i].AutoSvType)
                    {

                        // Each case follows the same steps: construct, add under the row's ID,
                        // then set the replay mask and the parent back-reference.
                        case 0:
                            // Simple byte data SV


                            AutoStateVarsByte autoStateVarByte = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex = SvIdInitTable[i].AutoSvID;
                            // Dictionary.Add throws on a repeated ID, which ends the whole loop
                            // through the catch below.
                            SvMap.Add((AutoIpDynIds)tmpIndex, autoStateVarByte);
                            // The replay scope decides which replays touch this variable; in the
                            // table only Compressor_Ratio uses BaseData, all other rows use
                            // MixerContexts.
                            autoStateVarByte.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            // The parent link lets the state variable reach this object.
                            autoStateVarByte.Parent = this;


                            break;


                        // Frequency-valued state variable.
                        case 1:
                            // Simple singleFreq data SV

                            AutoStateVarsFreq autoStateVarSingle = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex1 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((AutoIpDynIds)tmpIndex1, autoStateVarSingle);
                            autoStateVarSingle.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            autoStateVarSingle.Parent = this;


                            break;


                        // Gain-valued state variable, used for levels, thresholds and depth in the
                        // table.
                        case 2:
                            // Simple singleFloat data SV

                            AutoStateVarsGain autoStateVarFloat = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex2 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((AutoIpDynIds)tmpIndex2, autoStateVarFloat);
                            autoStateVarFloat.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            autoStateVarFloat.Parent = this;


                            break;


                        // Ratio state variable; the case order differs from the numeric order, but
                        // the switch matches by value, so this has no effect.
                        case 9:
                            // Simple ratio data SV

                            AutoStateVarsRatio autoStateVarRatio = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex3 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((AutoIpDynIds)tmpIndex3, autoStateVarRatio);
                            autoStateVarRatio.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            autoStateVarRatio.Parent = this;


                            break;


                        // Q-valued state variable.
                        case 3:
                            // Simple Q data SV

                            AutoStateVarsQ autoStateVarQ = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex4 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((AutoIpDynIds)tmpIndex4, autoStateVarQ);
                            autoStateVarQ.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            autoStateVarQ.Parent = this;


                            break;




                        // On/off state variable, used for the InOut, shelf and vintage rows.
                        case 4:
                            // Simple singleBool data SV

                            AutoStateVarsSwitch autoStateVarBool = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex5 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((AutoIpDynIds)tmpIndex5, autoStateVarBool);
                            autoStateVarBool.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            autoStateVarBool.Parent = this;


                            break;

                        // String state variable; no current table row uses it.
                        case 6:
                            // Simple String data SV

                            AutoStateVarsString autoStateVarString = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex6 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((AutoIpDynIds)tmpIndex6, autoStateVarString);
                            autoStateVarString.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            autoStateVarString.Parent = this;


                            break;




                        // Time state variable, used for the attack, release and hold rows.
                        case 7:
                            // Simple Time data SV

                            AutoStateVarsTime autoStateVarTime = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                            ushort tmpIndex7 = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((AutoIpDynIds)tmpIndex7, autoStateVarTime);
                            autoStateVarTime.SvReplayMask = SvIdInitTable[i].ReplayScope;
                            autoStateVarTime.Parent = this;


                            break;



                    }

                }
            }

            catch (Exception e)
            {
                // Logged twice: a fixed marker line, then the full exception text tagged with the
                // process name.
                Logger.Write("CenterSurface Error in AutoIpDynObj");
                Logger.Write(string.Format("Exception {0}", e), ClassSettings.Default.ProcessName);
            }

        }

        // Create the dictionary that will access the data assigned to each SV - MAXSVS = numer of SVs
        public Dictionary<AutoIpDynIds, AutoStateVars> SvMap;


        // Subscription table - audioID - id list of input audio SVs sent by automation panel - all subscribed ones go to second index == 1


        public static ushort[,] ChannelLinkData = new ushort[,] { { 85, 0 }, { 86, 1 }, { 87, 2 }, { 88, 3 },
                { 89, 4 }, { 90, 5 },  { 92, 7 },

                { 97, 8 }, { 93, 9 }, { 94, 10 }, { 95, 11 }, { 98, 12 }, { 100, 14 }, { 101, 15 }, { 102, 16 }, { 103, 17 }, { 104, 18 }, { 106, 21 },
                { 107, 22 }
            };



        //###################################   Lookup tables for SV based data
        // THe tables order must correspond to the AutoStateVars.AutoIpDynIds


        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
         {

           // AutoSvID, AutoSvType, XmlAutoTag, ReplayScope

                    new cSvDataTable((ushort) AutoIpDynIds.Chain_Freq , (ushort) cSvTypes.SvAutoFreq , "Chain_Freq" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Chain_CutBoost , (ushort) cSvTypes.SvAutoGain , "Chain_CutBoost" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Chain_Q , (ushort) cSvTypes.SvAutoQ , "Chain_Q" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Chain_InOut , (ushort) cSvTypes.SvAutoSwitch , "Chain_InOut" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Chain_Shelf , (ushort) cSvTypes.SvAutoSwitch , "Chain_Shelf" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Chain_HIGH_Shelf , (ushort) cSvTypes.SvAutoSwitch , "Chain_HIGH_Shelf" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),

                    new cSvDataTable((ushort) AutoIpDynIds.Gate_InOut , (ushort) cSvTypes.SvAutoSwitch , "Gate_InOut" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Gate_Threshold , (ushort) cSvTypes.SvAutoGain , "Gate_Threshold" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Gate_AttackTime , (ushort) cSvTypes.SvAutoTime , "Gate_AttackTime" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Gate_ReleaseTime , (ushort) cSvTypes.SvAutoTime , "Gate_ReleaseTime" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Gate_HoldTime , (ushort) cSvTypes.SvAutoTime , "Gate_HoldTime" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Gate_Depth , (ushort) cSvTypes.SvAutoGain , "Gate_Depth" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),

                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_InOut , (ushort) cSvTypes.SvAutoSwitch , "Compressor_InOut" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_ThresholdLevel , (ushort) cSvTypes.SvAutoGain , "Compressor_ThresholdLevel" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_AttackTime , (ushort) cSvTypes.SvAutoTime , "Compressor_AttackTime" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_Ratio , (ushort) cSvTypes.SvAutoRatio , "Compressor_Ratio" , AutoStateVars.eAutomationReplaytypes.BaseData ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_Vintage , (ushort) cSvTypes.SvAutoSwitch , "Compressor_Vintage" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_CompHoldTime , (ushort) cSvTypes.SvAutoTime , "Compressor_CompHoldTime" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_ReleaseTime , (ushort) cSvTypes.SvAutoTime , "Compressor_ReleaseTime" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),
                    new cSvDataTable((ushort) AutoIpDynIds.Compressor_MakeUpGain , (ushort) cSvTypes.SvAutoGain , "Compressor_MakeUpGain" , AutoStateVars.eAutomationReplaytypes.MixerContexts ,true ),

         };


        /// <summary>
        /// Device manager as given to the constructor; the ActivateAssignments methods cast it to
        /// CentreSurfaceDm and so require that type.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get => this.m_DeviceManager;
            set => this.m_DeviceManager = value;
        }


        // Provides overwrite of assignment data (in base class) with channel specific data
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputDynAssignments)
        {

            // THis is where the inputDynAssigments object is populated with the data that defines the desired input subscriptions
            // The data is taken from the local ChannelLinkData variable - defined in this object (AutoIpDynObj.cs)

            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;

            // ChannelLinkData has one row per link, pairing an audio-side ID (column 0) with a
            // dynamics state-variable ID (column 1); its 19 rows give Links = 19.
            int Links = ChannelLinkData.GetLength(0);

            for (int i = 0; i < Links; i++)
            {

                // Adds each link to the caller's set without activating it, so the caller must
                // call ActivateSet itself. The same set is returned, which allows several objects
                // to add to it in turn.
                InputDynAssignments.AddAssignment(InputChannelIpDynCltrNames[channelIndex], SystemInputChannelNames[channelIndex], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
            }


            return InputDynAssignments;

        }




        /// <summary>
        /// Subscribes this channel's dynamics links right away, by one of two paths chosen by the
        /// device manager's SingleAssignments flag.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {

            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;

            // Single-assignment path: builds a private set named after the channel, for example
            // "Dyn Assignments 3" for channelIndex 3, fills it with all links and activates it at
            // once.
            if (myDm.SingleAssignments)
            {
                AssignmentSet dynAssignmentSet;

                // Create a dynamics assignment set
                dynAssignmentSet = new AssignmentSet("Dyn Assignments " + channelIndex.ToString(), MyDeviceManager);



                int Links = ChannelLinkData.GetLength(0);

                for (int i = 0; i < Links; i++)
                {

                    dynAssignmentSet.AddAssignment(InputChannelIpDynCltrNames[channelIndex], SystemInputChannelNames[channelIndex], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
                }


                // Activation happens only after all 19 links are added, so the set goes out
                // complete.
                dynAssignmentSet.ActivateSet();
            }
            else
            {
                // Bulk path: every link goes into one message, so the channel is subscribed with a
                // single send.
                int tot = ChannelLinkData.GetLength(0);

                BulkAudioSubscriptionMsg bulkAudioSubscriptionmsg = new BulkAudioSubscriptionMsg();


                // Source is the device manager and destination is the audio handle found from this
                // channel's system input name.
                bulkAudioSubscriptionmsg.SrcHandle = myDm.Handle;
                bulkAudioSubscriptionmsg.DestHandle = myDm.GetAudioHandle(SystemInputChannelNames[channelIndex]);

                bulkAudioSubscriptionmsg.SourceServerID = myDm.DeviceServerID;

                for (int i = 0; i < tot; i++)
                {
                    // Each link carries the audio ID, this object's handle as the receiver, and
                    // the state-variable ID.
                    bulkAudioSubscriptionmsg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));
                }

                // Unlike the overload that takes a message, this path does not call SubscribeTo on
                // the state variables.
                myDm.DmSendMessage(bulkAudioSubscriptionmsg);

            }


        }





        /// <summary>
        /// Adds this channel's links to a bulk message owned by the caller and sets its handles,
        /// without sending it; the caller sends the returned message.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {

            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;

            int tot = ChannelLinkData.GetLength(0);

            // The header fields are overwritten on every call, so a shared message takes the
            // handles of the last channel added.
            bulkAudioMessage.SrcHandle = myDm.Handle;
            bulkAudioMessage.DestHandle = myDm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
            bulkAudioMessage.SourceServerID = myDm.DeviceServerID;

            for (int i = 0; i < tot; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));

                // We don't have to use lookup here since the enums are the same as the address, but we we shoudl to be consistent
                AutoStateVars stateData;
                // Requires every column-1 ID in ChannelLinkData to be a key in SvMap. A missing
                // key leaves stateData null and the next line throws.
                SvMap.TryGetValue((AutoIpDynIds)ChannelLinkData[i, 1], out stateData);

                // Records on the state variable which audio ID and destination handle it is
                // subscribed to; here DestHandle has already been set above.
                stateData.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);



            }



            return bulkAudioMessage;
        }



        /// <summary>
        /// Routes a message by type. Audio data goes to the state variable whose ID is in
        /// SvParamID, and everything else goes to the base handler. Always returns 0; exceptions
        /// are reported rather than thrown.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort status = 0;

            try
            {

                // Decode the message type and handle data packets address - only Data packets are breakdown for dealing with audio data
                // Set SVs get trapped by higher level functems as they don't (right now) have to deal with conv for output
                switch (message.MessageType)
                {



                    // Live audio data for one parameter.
                    case Message.eMsgType.PrimaryAudio:
                        {
                            ushort tmpAudioIndex = message.SvParamID;

                            // Look up index in table using specific enumerator
                            AutoStateVars svData;
                            // An ID that is not in SvMap leaves svData null, and that null is
                            // passed to DecodeMessage.
                            SvMap.TryGetValue((AutoIpDynIds)tmpAudioIndex, out svData);

                            this.DecodeMessage(message, svData);
                        }

                        break;




                    // Initial audio values take the same lookup and decode path as live data.
                    case Message.eMsgType.InitAudio:
                        {
                            ushort tmpAudioIndex = message.SvParamID;

                            // Look up index in table using specific enumerator
                            AutoStateVars svData;
                            SvMap.TryGetValue((AutoIpDynIds)tmpAudioIndex, out svData);

                            this.DecodeMessage(message, svData);
                        }


                        break;



                    // Set only reaches here if SV cannot otherwise be found

                    default:
                        {

                            // Non-audio messages, for example Set messages that were not handled
                            // at a higher level, fall through to the shared automation handler.
                            this.AutoEntryPointMessage(message);

                        }

                        break;


                }



            }

            catch (Exception e)
            {
                // Report the error at its correct point of origin
                Globals.ReportMsgError(e);
            }

            return status;

        }










        /// <summary>
        /// Returns the state variable for a dynamics ID, or null when the ID is not in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {

            AutoStateVars returnStateData;
            SvMap.TryGetValue((AutoIpDynIds)SvNumber, out returnStateData);

            return returnStateData;


        }



        // Methods to process any cue data



        // Recall a cue data
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {

            // Recall is filtered by replayScopeMask against each variable's SvReplayMask inside
            // the base routine.
            RecallCueData(SvMap, cueLocation, replayScopeMask);
        }

        // Store a cue data
        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {

            // Stores every variable in SvMap as one cue item using the given save type.
            StoreCueItem(saveType, SvMap);
        }



        //  methods for dealing with library items
        public void RecallLibraryItem(string fileLocation, string fileName, List<string> tagList = null)
        {

            // tagList is optional; null is passed on unchanged to the base routine.
            RecallCueData(SvMap, fileLocation, fileName, tagList);

        }

        public void StoreLibraryItem(string fileLocation, string fileNameStem)
        {

            // Library items from this object are stored with the Mono channel type.
            base.StoreLibraryItem(SvMap, StaticCueData.ChannelType.Mono, fileLocation, fileNameStem);
        }


        public override string GetAutoXmlTagFromSVid(uint SViD)
        {

            // Searches the init table, not SvMap. An ID that is not in the table gives index -1,
            // and the next line then throws IndexOutOfRangeException.
            int index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[index].AutoXmlTag;

        }


        public override string GetLiveData(uint SvID)
        {

            AutoStateVars svData;
            // The double cast keeps only the low 16 bits of the ID, so 65539 (65536 + 3) looks up
            // ID 3.
            SvMap.TryGetValue((AutoIpDynIds)(ushort)SvID, out svData);

            // A missing ID passes null to GetAudioDataFromSV.
            return GetAudioDataFromSV(svData);

        }




        public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {


            // Calls the base overload that also takes SvMap, so all this object's variables are
            // checked for ripple.
            StoreRippleData(SvMap, SourceParameterList, fileLocation, myCueMaster);

        }



        /// <summary>
        /// THis implementation is specific to these booleans textbboxes. The enum is always an int
        /// </summary>
        /// <param name="r"></param>
        /// <param name="SvID"></param>
        [Conditional("DEBUG")]
        private void UpdateSwitch(TextBox r, AutoIpEqIds SvID)
        {


            // Calls to this method only take effect in builds that define DEBUG. The equaliser-ID
            // value is reused as a key in this dynamics map.
            AutoStateVars rippleData;

            // Figure ou what type of ripple data we're dealing with using the SV enumerator
            SvMap.TryGetValue((AutoIpDynIds)SvID, out rippleData);

            // The case picks the concrete state-variable class, so the right DataFromAudio is
            // shown in the text box.
            switch (SvID)
            {
                case AutoIpEqIds.GATE_INOUT:

                    // The cast throws if the entry found is not of the expected class, or is null.
                    r.Text = ((AutoStateVarsSwitch)rippleData).DataFromAudio.ToString();
                    break;


                case AutoIpEqIds.COMPRESSOR_ATTACK:

                    r.Text = ((AutoStateVarsFreq)rippleData).DataFromAudio.ToString();
                    break;

                case AutoIpEqIds.Compressor_ThresholdLevel:

                    r.Text = ((AutoStateVarsGain)rippleData).DataFromAudio.ToString();
                    break;

                case AutoIpEqIds.COMPRESSOR_RELEASE:

                    r.Text = ((AutoStateVarsQ)rippleData).DataFromAudio.ToString();
                    break;

                // Any other ID leaves the text box unchanged.
                default:

                    break;



            }




        }

    }

}
