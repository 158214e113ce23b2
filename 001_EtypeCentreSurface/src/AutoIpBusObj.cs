using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using static Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Input channel bus automation object
    /// </summary>
    public class AutoIpBusObj : AutomationSurfaceObject
    {

        //
        // A table identifying which objects and channels need to be connected up to each other for automation play back and learning
        // Channel index   Object names to interact with
        //    [0] [1]
        public static ushort[,] ChannelLinkData = {
                                                         {163,0},
                                                         {164,1},
                                                         {165,2},
                                                         {166,3},
                                                         {167,4},
                                                         {168,5},
                                                         {169,6},
                                                         {170,7},
                                                         {171,8},
                                                         {172,9},
                                                        };



        #region Automation State Variables
        /// <summary>
        /// Table of State Variables that are common to all objects of this type
        /// Each entry is: state variable id, AutoSvType, Xml tag, ReplayMask, learning allowed
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = {
                                                       new cSvDataTable(

                                                                        0,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvPercentage) ,
                                                                        "Pan",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        1,
                                                                        (ushort) (AutoStateVarsTypes.AutoSvSwitch) ,
                                                                        "LeftOn",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        2,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvSwitch) ,
                                                                        "LeftSource",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        3,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvSwitch) ,
                                                                        "LeftVCA",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        4,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvGain) ,
                                                                        "LeftGain",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        5,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvSwitch) ,
                                                                        "LeftPTG",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        6,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvSwitch) ,
                                                                        "RightOn",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        7,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvSwitch) ,
                                                                        "RightSource",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        8,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvSwitch) ,
                                                                        "RightVCA",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
                                                        new cSvDataTable(

                                                                        9,
			                                                            (ushort) (AutoStateVarsTypes.AutoSvGain) ,
                                                                        "RightGain",
                                                                         Galritra.Objects.AutoStateVars.eAutomationReplaytypes.Block ,
                                                                        true //LEARNING STATE possible always
                                                                        ),
};

        #endregion

        // internal array for managing the indexing of the A_ to AG_ strings
        private static string[] busIndexeStrings = {"A_","B_","C_","D_","E_","F_","G_","H_","I_","J_","K_","L_","M_","N_","O_","P_","Q_","R_","S_","T_","U_","V_","W_","X_","Y_","Z_","AA_","AB_","AC_","AD_","AE_","AF_","AG_"};

        /// <summary>
        /// Initialises a new instance of the <see cref="AutoIpBusObj"/> class.
        /// Constructor creates the automation state variables for every bus of the channel.
        /// </summary>
        /// <param name="dm">Reference to the CENTRE_SURFACE97 device manager</param>
        /// <param name="channelIndex">Virtual device input channel</param>
        public AutoIpBusObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            SvMap = new Dictionary<AutoIpBusIDs, AutoStateVars>();

            #region Instance and static Variable Initialisation

            // preset values for all instance and static variables in this class

            MyDeviceManager = dm;

            ////specific automation stuff
            XmlAutoObjTag = "InputBus";

            // The id spacing below is this count, so every bus owns a block of 10 consecutive ids,
            // from j * 10 up to j * 10 + 9. Bus 1's RightGain, for example, is 9 + 10 = 19, with
            // tag "B_RightGain".
            int numberOfAutoSvTableEntries = SvIdInitTable.Length;
            try
            {

                // Create AUTO STATE VARIABLES
                for (int j = 0; j < MaxOutputChannels / 2; j++)
                {
                    // The loop bound MaxOutputChannels / 2 must not exceed the 33 prefixes in
                    // busIndexeStrings. A larger value makes busIndexeStrings[j] throw, and the
                    // catch below then leaves SvMap filled only up to that bus.
                    for (int i = 0; i < numberOfAutoSvTableEntries; i++)
                    {
                        // Each table entry's type picks the state variable class. The cases differ
                        // only in that class; the id arithmetic, replay mask, map key and parent
                        // are the same in all of them.
                        switch (SvIdInitTable[i].AutoSvType)
                        {
                            case (ushort)(AutoStateVarsTypes.AutoSvByte):

                                // The AUT_SWITCH case builds AutoStateVarsByte, while AUT_QUESTION
                                // further down builds AutoStateVarsSwitch. The two mappings are
                                // not interchangeable when adding table rows.
                                AutoStateVarsByte asvc = new AutoStateVarsByte(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvc.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                // Dictionary.Add throws on a duplicate key. Table ids must
                                // therefore stay unique and below the table length, or one bus's
                                // ids run into the next bus's block.
                                SvMap.Add((AutoIpBusIDs)alterSvid, asvc);
                                asvc.Parent = this;
                                break;

                            // No row of SvIdInitTable uses this type at present. The case is
                            // reached only if a row with it is added.
                            case (ushort)(AutoStateVarsTypes.AutoSvFreq):
                                AutoStateVarsFreq asvf = new AutoStateVarsFreq(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterFreqSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvf.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((AutoIpBusIDs)alterFreqSvid, asvf);
                                asvf.Parent = this;
                                break;

                            case (ushort)(AutoStateVarsTypes.AutoSvGain):
                                AutoStateVarsGain asvg = new AutoStateVarsGain(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterGainSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvg.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((AutoIpBusIDs)alterGainSvid, asvg);
                                asvg.Parent = this;
                                break;

                            case (ushort)(AutoStateVarsTypes.AutoSvPercentage):
                                AutoStateVarsPercentage asvp = new AutoStateVarsPercentage(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterPercentageSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvp.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((AutoIpBusIDs)alterPercentageSvid, asvp);
                                asvp.Parent = this;
                                break;

                            case (ushort)(AutoStateVarsTypes.AutoSvQ):
                                AutoStateVarsQ asvq = new AutoStateVarsQ(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterQSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvq.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((AutoIpBusIDs)alterQSvid, asvq);
                                asvq.Parent = this;
                                break;

                            case (ushort)(AutoStateVarsTypes.AutoSvSwitch):
                                AutoStateVarsSwitch asvsw = new AutoStateVarsSwitch(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterSwSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvsw.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((AutoIpBusIDs)alterSwSvid, asvsw);
                                asvsw.Parent = this;
                                break;

                            case (ushort)(AutoStateVarsTypes.AutoSvString):
                                AutoStateVarsString asvs = new AutoStateVarsString(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterStringSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvs.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((AutoIpBusIDs)alterStringSvid, asvs);
                                asvs.Parent = this;
                                break;

                            case (ushort)(AutoStateVarsTypes.AutoSvTime):
                                AutoStateVarsTime asvt = new AutoStateVarsTime(busIndexeStrings[j] + SvIdInitTable[i].AutoXmlTag, ref SystemInputChannelNames[channelIndex]);

                                // set the svid to its unique value ( offset by the counter to ensure each svid is unique across all channels)
                                ushort alterTimeSvid = (ushort)(SvIdInitTable[i].AutoSvID + j * numberOfAutoSvTableEntries);
                                asvt.SvReplayMask = SvIdInitTable[i].ReplayScope;
                                SvMap.Add((AutoIpBusIDs)alterTimeSvid, asvt);
                                asvt.Parent = this;
                                break;

                            // An entry with an unlisted type is logged and skipped for that bus,
                            // leaving a gap in its block of ids. Construction still continues.
                            default:
                                Logger.Write(string.Format("Invalid TYPE"), ClassSettings.Default.ProcessName);
                                BaseObject.dumpStack();
                                break;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed here, so a constructed object may hold an
                // incomplete SvMap. Lookups for the missing ids then return null.
                Logger.Write("CenterSurface Error in AutoIpBusObj");
                Logger.Write(string.Format("Exception {0}", e), ClassSettings.Default.ProcessName);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Automation state variables keyed by their id
        /// </summary>
        public Dictionary<AutoIpBusIDs, AutoStateVars> SvMap;

        private DeviceManager m_DeviceManager;

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        #endregion Properties

        #region Control Surface audio Object methods

        /// <summary>
        /// Adds one link per table row per bus to the caller's set and returns that same set.
        /// Nothing is activated here.
        /// </summary>
        public AssignmentSet ActivateAssignments(int channelIndex, AssignmentSet InputBusAssignments)
        {
            CentreSurfaceDm csdm = (CentreSurfaceDm)MyDeviceManager;
            // The bus offset uses the link table's row count as its stride. The stride lines up
            // with the state variable ids only while ChannelLinkData and SvIdInitTable both have
            // 10 rows.
            int numAssignments = ChannelLinkData.GetLength(0);

            // for each link, send a link message to the virtual IO objects to the CS97
            for (int i = 0; i < MaxOutputChannels / 2; i++)
            {
                // The sum is cast to ushort. On bus 2, row 0 links remote parameter 163 + 20 = 183
                // to local id 0 + 20 = 20.
                ushort busOffsetIndex = (ushort)((i) * numAssignments);
                for (int j = 0; j < numAssignments; j++)
                {

                    // Column 0 of ChannelLinkData is the parameter on the channel object, and
                    // column 1 is this object's state variable id. Both get the same bus offset.
                    InputBusAssignments.AddAssignment(InputChannelIpBusCltrNames[channelIndex], SystemInputChannelNames[channelIndex], (ushort)(busOffsetIndex + ChannelLinkData[j, 0]), (ushort)(busOffsetIndex + ChannelLinkData[j, 1]));
                }
            }

            return InputBusAssignments;

        }

        /// <summary>
        /// Sends the links itself rather than returning them. The path is chosen by the device
        /// manager's SingleAssignments flag.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            // get audio handles of the virtual device channel objects on the CS97, create link messages between those object and this object
            CentreSurfaceDm csdm = (CentreSurfaceDm)MyDeviceManager;

            // Single-assignment mode gathers every bus into one named set and activates it once.
            if (csdm.SingleAssignments == true)
            {
                // Just create a set of assignments
                AssignmentSet s = new AssignmentSet("Bus Assignments " + channelIndex.ToString(), MyDeviceManager);
                int numAssignments = ChannelLinkData.GetLength(0);
                // for each link, send a link message to the virtual IO objects to the CS97
                for (int i = 0; i < MaxOutputChannels / 2; i++)
                {
                    ushort busOffsetIndex = (ushort)((i) * numAssignments);
                    for (int j = 0; j < numAssignments; j++)
                    {

                        s.AddAssignment(InputChannelIpBusCltrNames[channelIndex], SystemInputChannelNames[channelIndex], (ushort)(busOffsetIndex + ChannelLinkData[j, 0]), (ushort)(busOffsetIndex + ChannelLinkData[j, 1]));
                    }

                }

                // Activation happens only after all buses are added, so the whole channel goes out
                // as one set.
                s.ActivateSet();
            }
            else
            {

                // Bulk mode sends one subscription message per bus, each carrying that bus's 10
                // links.
                int numAssignments = ChannelLinkData.GetLength(0);
                // for each link, send a link message to the virtual IO objects to the CS97
                for (int i = 0; i < MaxOutputChannels / 2; i++)
                {
                    ushort busOffsetIndex = (ushort)((i) * numAssignments);
                    // A new message is built for every bus so that links from earlier buses are
                    // not sent again.
                    BulkAudioSubscriptionMsg bm = new BulkAudioSubscriptionMsg();
                    bm.SrcHandle = csdm.Handle;
                    // The destination is looked up by the channel's name on every pass and does
                    // not change between buses.
                    bm.DestHandle = csdm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
                    bm.SourceServerID = csdm.DeviceServerID;
                    for (int j = 0; j < numAssignments; j++)
                    {
                        bm.addedAudioChannelIn(new SingleAudioLink((ushort)(busOffsetIndex + ChannelLinkData[j, 0]), Handle, (ushort)(busOffsetIndex + ChannelLinkData[j, 1])));
                    }

                    csdm.DmSendMessage(bm);
                }
            }
        }

        /// <summary>
        /// Unlike the per-bus sends above, this fills the caller's single message with the links of
        /// every bus and returns it for the caller to send. It also subscribes each local state
        /// variable to its remote parameter.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // get audio handles of the virtual device channel objects on the CS97, create link messages between those object and this object
            CentreSurfaceDm csdm = (CentreSurfaceDm)MyDeviceManager;
            int numAssignments = ChannelLinkData.GetLength(0);
            // for each link, send a link message to the virtual IO objects to the CS97
            for (int i = 0; i < MaxOutputChannels / 2; i++)
            {
                ushort busOffsetIndex = (ushort)((i) * numAssignments);
                // The header fields are rewritten with the same values on each bus pass. The link
                // list keeps growing across all buses.
                bulkAudioMessage.SrcHandle = csdm.Handle;
                bulkAudioMessage.DestHandle = csdm.GetAudioHandle(SystemInputChannelNames[channelIndex]);
                bulkAudioMessage.SourceServerID = csdm.DeviceServerID;

                for (int j = 0; j < numAssignments; j++)
                {
                    bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink((ushort)(busOffsetIndex + ChannelLinkData[j, 0]), Handle, (ushort)(busOffsetIndex + ChannelLinkData[j, 1])));

                    AutoStateVars tmp;
                    // The local id must exist in SvMap, or tmp stays null. This holds only when
                    // the constructor built every id that column 1 plus the bus offset can
                    // produce.
                    SvMap.TryGetValue((AutoIpBusIDs)((ushort)(busOffsetIndex + ChannelLinkData[j, 1])), out tmp);
                    // The subscription uses the destination handle already set on the message, so
                    // the header must be set before this line.
                    tmp.SubscribeTo((ushort)(busOffsetIndex + ChannelLinkData[j, 0]), bulkAudioMessage.DestHandle);
                }
            }

            return bulkAudioMessage;
        }
        /// <summary>
        /// Entry point for receiving messages. All incoming messages must eventually pass through here
        /// </summary>
        /// <param name="message">message to process</param>
        /// <returns>Returns with ushort</returns>
        public override ushort EntryPointMessage(Message message)
        {
            // The method always returns 0, whatever the message. Failures are reported through
            // Globals rather than thrown to the caller.
            ushort targetSvid = 0;
            try
            {
                switch (message.MessageType)
                {

                    case Message.eMsgType.DataFloatMsg:
                        {
                            // The parameter id is used directly as the SvMap key, and the same id
                            // scheme as the constructor applies. An id with no entry passes a null
                            // state variable on to DecodeMessage.
                            targetSvid = message.SvParamID; // note that the SvID and the ParamId ids are the same
                            AutoStateVars tmp;
                            SvMap.TryGetValue((AutoIpBusIDs)targetSvid, out tmp);
                            DecodeMessage(message, tmp);
                        }
                        break;

                    case Message.eMsgType.DataMsg:
                        {
                            // Data requests are cast to DataMsg before decoding. A request of any
                            // other class throws, and the throw ends up in the catch below.
                            DataMsg mdr = (DataMsg)message;
                            targetSvid = mdr.SvParamID; // note that the SvID and the ParamId ids are the same
                            AutoStateVars tmp;
                            SvMap.TryGetValue((AutoIpBusIDs)targetSvid, out tmp);
                            DecodeMessage(mdr, tmp);
                        }
                        break;

                    default:
                        // Message types other than data change and data request go to the shared
                        // automation handler.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }

            return 0;
        }

        /// <summary>
        /// Returns null for an id that is not in SvMap.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars asvr;
            SvMap.TryGetValue((AutoIpBusIDs)SvNumber, out asvr);
            return asvr;

        }
        /// <summary>
        /// This reverses the constructor's numbering. SViD 23 gives bus 23 / 10 = 2 ("C_") and
        /// offset 3, whose table entry is "LeftVCA", so the result is "C_LeftVCA".
        /// </summary>
        public override string GetAutoXmlTagFromSVid(UInt32 SViD)
        {
            // assumes each bus object always holds the same number of state variables

            int busNumber = (int)SViD / SvIdInitTable.Length;
            // Offsets are matched by AutoSvID, not by array position. Table ids must therefore
            // cover every offset 0..9.
            int svOffsetWithinBus = (int)SViD % SvIdInitTable.Length;
            int tableIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == svOffsetWithinBus);

            // A bus number of 33 or more falls outside busIndexeStrings and throws.
            string prefix = busIndexeStrings[busNumber];
            string postfix = SvIdInitTable[tableIndex].AutoXmlTag;
            var result = prefix + postfix;

            return result;
        }
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // The cue location and replay scope mask are passed as a two-element object array in
            // this order. The base class recall reads them from it.
            RecallCueData<AutoIpBusIDs>(SvMap, new object[] { cueLocation, replayScopeMask });

        }
        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            // The whole SvMap is stored under the input channel type, whatever the save type.
            StoreCueItem(saveType, SvMap, SharedResources.StaticCueData.ChannelType.Input);
        }

        /// <summary>
        /// store only the specified ripple data, base class will call this to refine the overall ripple store based on destination ALL the history database
        /// </summary>
        /// <param name="SourceParameterList">all the parameters to store to the file</param>
        /// <param name="fileLocation">relative location ( path and extension but not filename )of the file to write to in the cuecontents directory</param>
        public override void StoreRippleData(List<Galritra.Objects.CueRippleParam> SourceParameterList, string fileLocation, Galritra.Data.CueMaster myCueMaster)
        {
            // The generic helper gets this object's whole map. It picks out the entries named in
            // SourceParameterList.
            StoreRippleData<AutoIpBusIDs>(SvMap, SourceParameterList, fileLocation, myCueMaster);

        }

        public override string GetLiveData(UInt32 SvID)
        {
            AutoStateVars psv;
            // The id is cut to ushort before the lookup. An id with no entry passes null on to
            // GetAudioDataFromSV.
            SvMap.TryGetValue((AutoIpBusIDs)((ushort)SvID), out psv);
            return GetAudioDataFromSV(psv);
        }

        #endregion

    }
}
