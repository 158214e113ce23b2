/*
 * Builds a per-instance dictionary, SvMap, of typed automation state variables from the static
 * SvIdInitTable, each bound by reference to the element of BaseObject.AutoVcaGroup picked by the
 * constructor index. Incoming data messages are routed by their parameter ID to the matching
 * variable. The same dictionary is handed to the base class cue helpers for store and recall. The
 * three ActivateAssignments overloads walk the static ChannelLinkData rows and turn each row into
 * an assignment or an audio link; one of them also subscribes the matching state variable. Both
 * static tables are shared by every instance, while SvMap belongs to one instance, so the
 * constructor must finish filling it before any lookup can find an entry.
 */
using System;
using System.Collections.Generic;
using Galritra;
using SharedResources;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using Galritra.Messages;

namespace Etype_CentreSurface
{
    using AutoVcaGroupCtrlGroupIDs =
        Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoVcaGroupCtrlGroupIDs;
    
    /// <summary>
    /// Automation surface object that owns one state variable per SvIdInitTable entry for a single
    /// VCA group slot. It links those variables to audio-side parameters through the
    /// ChannelLinkData rows.
    /// </summary>
    public class AutoVcaGroupObj : AutomationSurfaceObject
    {
        #region Constructors

        /// <summary>
        /// Fills SvMap by walking SvIdInitTable in order. For each entry it creates the state
        /// variable class that matches the entry's AutoSvType and binds it to
        /// BaseObject.AutoVcaGroup[ind_index] by reference. It keys the variable by the entry's ID
        /// and sets this object as its Parent. Example: the entry (4, AutoTypeGain,
        /// "BusVcaGain_01") becomes an AutoStateVarsGain stored under key 4. The try block wraps
        /// the whole loop, so the first exception ends it: entries after the failing one are never
        /// added, but the object is still constructed.
        /// </summary>
        public AutoVcaGroupObj(DeviceManager dm, int ind_index)
            : base(dm)
        {
            // Created before the loop so every case can add to it; stays empty if the first entry
            // throws.
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoVcaGroupCtrlGroupIDs,AutoStateVars>();


            // The stored manager is later cast to CentreSurfaceDm by all three ActivateAssignments
            // overloads, so dm must be that type or those calls throw InvalidCastException.
            MyDeviceManager = dm;
            XmlAutoObjTag = "VcaGroup";
            // Read once; the loop runs once per table row, 145 times with the table as shown.
            var svIdInitTableSize = SvIdInitTable.Length;

            try
            {
                for (var i = 0; i < svIdInitTableSize; i++)
                {

                    // Picks the state variable class from the entry's declared type; the XML tag
                    // from the entry is passed to its constructor.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case AutoType.AutoTypeBlock:
                            {
                                // An ind_index outside BaseObject.AutoVcaGroup throws here on the
                                // first entry, which leaves SvMap empty after the catch below.
                                var SVrec = new AutoStateVarsBlock(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                // Only the block case allocates the two-byte buffers in each
                                // direction; no other case sets these here.
                                SVrec.DataFromAudio = new byte[2];
                                SVrec.DataToAudio = new byte[2];
                                var id = (ushort)SvIdInitTable[i].AutoSvID;
                                // Dictionary.Add throws ArgumentException on a repeated ID, which
                                // would end the loop. IDs in SvIdInitTable are distinct, so this
                                // does not happen with the table as shown.
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs)id, SVrec);
                                SVrec.Parent = this;
                                break;
                            }
                        case AutoType.AutoTypeString:
                            {
                                var SVrec = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                var id = (ushort)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs)id, SVrec);
                                SVrec.Parent = this;
                                break;
                            }
                        case AutoType.AutoTypeFrequency:
                            {
                                var SVrec = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                var id = (ushort)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs)id, SVrec);
                                SVrec.Parent = this;
                                break;
                            }
                        case AutoType.AutoTypeGain:
                            {
                                var SVrec = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                var id = (ushort)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs)id, SVrec);
                                SVrec.Parent = this;
                                break;
                            }
                        case AutoType.AutoTypeGain16:
                            {
                                // Builds the same AutoStateVarsGain class as the AutoTypeGain
                                // case; the two types differ only in the enum value.
                                var SVrec = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                var id = (ushort)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs)id, SVrec);
                                SVrec.Parent = this;
                                break;
                            }
                        case AutoType.AutoTypeSwitch:
                            {
                                var SVrec = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                var id = (ushort)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs)id, SVrec);
                                SVrec.Parent = this;
                                break;
                            }
                        case AutoType.AutoTypeWideString:
                            {
                                var SVrec = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                var id = (ushort)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs)id, SVrec);
                                SVrec.Parent = this;
                                break;
                            }

                        // Entry types for time values get an AutoStateVarsTime bound to the same
                        // group element.
                        case AutoType.AutoTypeTime:
                            {
                                var SVrec =
                                    new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoVcaGroup[ind_index]);
                                var id = (ushort) SvIdInitTable[i].AutoSvID;
                                SvMap.Add((AutoVcaGroupCtrlGroupIDs) id, SVrec);
                                SVrec.Parent = this;
                                break;
                            } 
                        // A type not listed above gets no entry, so getAutoSV and message lookups
                        // for its ID find nothing and yield null.
                        default: 
                            break;  
                    }

                }
            }
            catch (Exception exception)
            {
                // A fixed text is written first, then the exception itself under the process name
                // category from ClassSettings; construction continues with whatever SvMap holds.
                Logger.Write(@"CenterSurface Error in AutoVcaGroupObj");
                Logger.Write(string.Format("Exception {0}",exception), ClassSettings.Default.ProcessName);
            }
        }


        #endregion


        #region Public Members

        /// <summary>
        /// Keyed by the group control ID enum cast from each table ID. Values are held as the
        /// AutoStateVars base type, whatever concrete class the constructor built.
        /// </summary>
        public Dictionary<AutoVcaGroupCtrlGroupIDs, AutoStateVars> SvMap;

        /// <summary>
        /// Backed by m_DeviceManager. The constructor sets it to the same manager passed to the
        /// base constructor.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// Adds one assignment per ChannelLinkData row to the caller's set. The group element and
        /// controller name come from Index, while the two row columns supply the link values.
        /// Example: Index 0 uses AutoVcaGroup[0] and VcaControllerNames[1]. The set is not
        /// activated here and is returned so calls can be chained.
        /// </summary>
        public AssignmentSet ActivateAssignments(int Index, AssignmentSet Assignments)
        {
            var myDm = (CentreSurfaceDm) MyDeviceManager;
            // GetLength(0) is the row count of the two-column table, 145 as shown.
            var numCLD = ChannelLinkData.GetLength(0);
            for (var ctr = 0; ctr < numCLD; ctr++)
            {
                // Controller names are read at 1 + Index, one position past the group element
                // index; Index must keep 1 + Index inside VcaControllerNames.
                Assignments.AddAssignment(BaseObject.AutoVcaGroup[Index],
                    BaseObject.VcaControllerNames[1 + Index],
                    ChannelLinkData[ctr, 0],
                    ChannelLinkData[ctr, (int)AutoLinkDataindices.LdDestCtrlGroup]);
            }
            // The same instance passed in is returned, now holding 145 more assignments.
            return Assignments;
        }
        /// <summary>
        /// Links every ChannelLinkData row for one input channel. The manager's SingleAssignments
        /// flag picks the route: either an assignment set that is built and activated at once, or
        /// one bulk subscription message sent through the manager.
        /// </summary>
        public void ActivateAssignments(int channelIndex)
        {
            var myDm = (CentreSurfaceDm)MyDeviceManager;
            if (myDm.SingleAssignments)
            {
                // The set name includes the channel index; both name arrays must have an element
                // at channelIndex.
                var assignments = new AssignmentSet("IP Gain Assignments " + channelIndex, (SurfaceDevice)MyDeviceManager);
                var numCLD = ChannelLinkData.GetLength(0);
                for (var ctr = 0; ctr < numCLD; ctr++)
                {
                    assignments.AddAssignment(BaseObject.InputChannelIpGainCltrNames[channelIndex],
                        BaseObject.SystemInputChannelNames[channelIndex],
                        ChannelLinkData[ctr, 0],
                        ChannelLinkData[ctr, (int)AutoLinkDataindices.LdDestCtrlGroup]);
                }
                // Activated inside the method, unlike the AssignmentSet overload, which leaves
                // activation to its caller.
                assignments.ActivateSet();
            }
            else
            {
                // The bulk path sends every row in a single message instead of one assignment per
                // row.
                var numCLD = ChannelLinkData.GetLength(0);

                var message = new BulkAudioSubscriptionMsg();
                message.SrcHandle = myDm.Handle;
                // The destination is the audio handle the manager returns for the input channel's
                // system name.
                message.DestHandle = myDm.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]);
                message.SourceServerID = myDm.DeviceServerID;

                for (var ctr = 0; ctr < numCLD; ctr++)
                {
                    // Each link carries the row's first column, this object's Handle and the row's
                    // LdDestCtrlGroup column.
                    message.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[ctr, 0], Handle,
                       ChannelLinkData[ctr, (int)AutoLinkDataindices.LdDestCtrlGroup]));
                }
                // Sent once after all rows are added; nothing is sent from inside the loop.
                myDm.DmSendMessage(message);
            }
        }
        /// <summary>
        /// Fills a caller-owned bulk message aimed at the VCA controller named at 1 + Index.
        /// SrcHandle, DestHandle and SourceServerID are overwritten, so earlier values in the
        /// message are lost. Links are appended per row, and each row's state variable is
        /// subscribed to the same destination. The filled message is returned and not sent here, so
        /// sending stays with the caller.
        /// </summary>
        public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            var myDm = (CentreSurfaceDm)MyDeviceManager;
            var numCLD = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = myDm.Handle;
            // Same off-by-one naming as the AssignmentSet overload: Index 0 resolves
            // VcaControllerNames[1].
            var destHandle = myDm.GetAudioHandle(BaseObject.VcaControllerNames[1 + Index]);

            bulkAudioMessage.DestHandle = destHandle;
            bulkAudioMessage.SourceServerID = myDm.DeviceServerID;

            for (var ctr = 0; ctr < numCLD; ctr++)
            {
                bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[ctr, 0], Handle,
                    ChannelLinkData[ctr, (int)AutoLinkDataindices.LdDestCtrlGroup]));
                // Looks up the state variable for the row's LdDestCtrlGroup value. The second
                // column of ChannelLinkData holds exactly the IDs of SvIdInitTable, so a complete
                // SvMap has an entry for every row. If construction stopped early, the lookup
                // yields null and the next call throws NullReferenceException, which is not caught
                // here.
                SvMap.TryGetValue((AutoVcaGroupCtrlGroupIDs)ChannelLinkData[ctr, (int) AutoLinkDataindices.LdDestCtrlGroup],
                    out AutoStateVars stateVariable);
                // Example row {20, 4}: the link (20, Handle, 4) is appended, then the gain
                // variable under key 4 subscribes to 20 on the message's destination with the
                // local server ID.
                stateVariable.SubscribeTo(
                    ChannelLinkData[ctr, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.SvrLocal);
            }
            return bulkAudioMessage;
        }

        /// <summary>
        /// Entry point for messages sent to this object. Both data message kinds are resolved
        /// through SvMap by their SvParamID and passed with the found state variable to
        /// DecodeMessage. Every other kind goes to AutoEntryPointMessage. Exceptions are reported
        /// through Globals.ReportMsgError rather than thrown to the caller.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            // Holds the parameter ID only for the lookup; it does not affect the returned value.
            ushort svID = 0;

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        {
                            svID = message.SvParamID;
                            // An ID with no SvMap entry leaves stateVariable null, and that null
                            // is what DecodeMessage receives.
                            SvMap.TryGetValue((AutoVcaGroupCtrlGroupIDs)svID, out AutoStateVars stateVariable);
                            DecodeMessage(message, stateVariable);
                            break;
                        }

                    case Message.eMsgType.DataMsg:
                        {
                            // The plain data kind is cast to DataMsg before its ID is read; the
                            // float kind is decoded straight from the base Message.
                            var msgin = (DataMsg)message;
                            svID = msgin.SvParamID;
                            SvMap.TryGetValue((AutoVcaGroupCtrlGroupIDs)svID, out AutoStateVars stateVariable);
                            DecodeMessage(msgin, stateVariable);
                            break;
                        }

                    default:
                        // Anything other than the two data kinds is left to the base handler
                        // without touching SvMap.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception exception)
            {
                Globals.ReportMsgError(exception);
            }
            // Returns 0 on every path, including after a reported exception.
            return 0;
        }

        /// <summary>
        /// Casts the number to the control group enum without checking its range and returns the
        /// matching variable. It returns null when there is no entry, such as for 144, which no
        /// table row defines.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            SvMap.TryGetValue((AutoVcaGroupCtrlGroupIDs)SvNumber, out AutoStateVars autoStateVar);

            return autoStateVar;
        }


        #endregion
        #region methods
        /// <summary>
        /// Passes SvMap and an object array holding the cue location and replay scope mask to the
        /// generic base recall helper, so only variables present in SvMap can be restored.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            RecallCueData<AutoVcaGroupCtrlGroupIDs>(SvMap, new object[] { cueLocation, replayScopeMask });
        }

        /// <summary>
        /// Saves every SvMap variable through the base helper, tagged with the VcaGroupCtrl channel
        /// type.
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.VcaGroupCtrl);
        }
        #endregion
                                                                              

        #region Static channel table


        /// <summary>
        /// Link rows shared by all instances: the first column is the value passed as a link's
        /// first argument, and the second equals an SvIdInitTable ID. There are 145 rows. Rows {3,
        /// 2} and {2, 3} cross, so 3 pairs with the gain ID 2 and 2 with the switch ID 3. From {20,
        /// 4} to {159, 143}, the first column is always the second plus 16. The last two rows are
        /// {1, 1} for the block ID and {11, 145}. The array is public and writable, so a change
        /// affects every instance.
        /// </summary>
        public static ushort[,] ChannelLinkData = 
        {
            {   0,   0 },
            {   3,   2 },
            {   2,   3 },

            {  20,   4 },
            {  21,   5 },
            {  22,   6 },
            {  23,   7 },
            {  24,   8 },
            {  25,   9 },
            {  26,  10 },
            {  27,  11 },
            {  28,  12 },
            {  29,  13 },
            {  30,  14 },
            {  31,  15 },
            {  32,  16 },
            {  33,  17 },
            {  34,  18 },
            {  35,  19 },
            {  36,  20 },
            {  37,  21 },
            {  38,  22 },
            {  39,  23 },
            {  40,  24 },
            {  41,  25 },
            {  42,  26 },
            {  43,  27 },
            {  44,  28 },
            {  45,  29 },
            {  46,  30 },
            {  47,  31 },
            {  48,  32 },
            {  49,  33 },
            {  50,  34 },
            {  51,  35 },
            {  52,  36 },
            {  53,  37 },
            {  54,  38 },
            {  55,  39 },
            {  56,  40 },
            {  57,  41 },
            {  58,  42 },
            {  59,  43 },
            {  60,  44 },
            {  61,  45 },
            {  62,  46 },
            {  63,  47 },
            {  64,  48 },
            {  65,  49 },
            {  66,  50 },
            {  67,  51 },
            {  68,  52 },
            {  69,  53 },
            {  70,  54 },
            {  71,  55 },
            {  72,  56 },
            {  73,  57 },
            {  74,  58 },
            {  75,  59 },
            {  76,  60 },
            {  77,  61 },
            {  78,  62 },
            {  79,  63 },
            {  80,  64 },
            {  81,  65 },
            {  82,  66 },
            {  83,  67 },
            {  84,  68 },
            {  85,  69 },
            {  86,  70 },
            {  87,  71 },
            {  88,  72 },
            {  89,  73 },
            {  90,  74 },
            {  91,  75 },
            {  92,  76 },
            {  93,  77 },
            {  94,  78 },
            {  95,  79 },
            {  96,  80 },
            {  97,  81 },
            {  98,  82 },
            {  99,  83 },
            { 100,  84 },
            { 101,  85 },
            { 102,  86 },
            { 103,  87 },
            { 104,  88 },
            { 105,  89 },
            { 106,  90 },
            { 107,  91 },
            { 108,  92 },
            { 109,  93 },
            { 110,  94 },
            { 111,  95 },
            { 112,  96 },
            { 113,  97 },
            { 114,  98 },
            { 115,  99 },
            { 116, 100 },
            { 117, 101 },
            { 118, 102 },
            { 119, 103 },
            { 120, 104 },
            { 121, 105 },
            { 122, 106 },
            { 123, 107 },
            { 124, 108 },
            { 125, 109 },
            { 126, 110 },
            { 127, 111 },
            { 128, 112 },
            { 129, 113 },
            { 130, 114 },
            { 131, 115 },
            { 132, 116 },
            { 133, 117 },
            { 134, 118 },
            { 135, 119 },
            { 136, 120 },
            { 137, 121 },
            { 138, 122 },
            { 139, 123 },
            { 140, 124 },
            { 141, 125 },
            { 142, 126 },
            { 143, 127 },
            { 144, 128 },
            { 145, 129 },
            { 146, 130 },
            { 147, 131 },
            { 148, 132 },
            { 149, 133 },
            { 150, 134 },
            { 151, 135 },
            { 152, 136 },
            { 153, 137 },
            { 154, 138 },
            { 155, 139 },
            { 156, 140 },
            { 157, 141 },
            { 158, 142 },
            { 159, 143 },

            {   1,   1 }, 
            {  11, 145 }

           
        };
        /// <summary>
        /// Entries in the order the constructor builds them: ID, state variable type, XML tag and
        /// replay type. There are 145 entries: three group-level ones, 70 gains with IDs 4 to 73,
        /// 70 switches with IDs 74 to 143, then the block with ID 1 and one switch with ID 145. ID
        /// 144 is absent, and every entry uses AutomationReplayBive. Each ID must stay unique
        /// because Dictionary.Add rejects repeats. Adding or removing an entry needs a matching
        /// ChannelLinkData row, or the bulk message overload will find a null.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
        {
            new cSvDataTable(  0, AutoType.AutoTypeWideString, "VcaGroupName", AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  2, AutoType.AutoTypeGain      , "VcaGainSV"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  3, AutoType.AutoTypeSwitch    , "VcaOnSwSV"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  4, AutoType.AutoTypeGain      , "BusVcaGain_01"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  5, AutoType.AutoTypeGain      , "BusVcaGain_02"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  6, AutoType.AutoTypeGain      , "BusVcaGain_03"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  7, AutoType.AutoTypeGain      , "BusVcaGain_04"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  8, AutoType.AutoTypeGain      , "BusVcaGain_05"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  9, AutoType.AutoTypeGain      , "BusVcaGain_06"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 10, AutoType.AutoTypeGain      , "BusVcaGain_07"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 11, AutoType.AutoTypeGain      , "BusVcaGain_08"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 12, AutoType.AutoTypeGain      , "BusVcaGain_09"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 13, AutoType.AutoTypeGain      , "BusVcaGain_10"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 14, AutoType.AutoTypeGain      , "BusVcaGain_11"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 15, AutoType.AutoTypeGain      , "BusVcaGain_12"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 16, AutoType.AutoTypeGain      , "BusVcaGain_13"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 17, AutoType.AutoTypeGain      , "BusVcaGain_14"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 18, AutoType.AutoTypeGain      , "BusVcaGain_15"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 19, AutoType.AutoTypeGain      , "BusVcaGain_16"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 20, AutoType.AutoTypeGain      , "BusVcaGain_17"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 21, AutoType.AutoTypeGain      , "BusVcaGain_18"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 22, AutoType.AutoTypeGain      , "BusVcaGain_19"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 23, AutoType.AutoTypeGain      , "BusVcaGain_20"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 24, AutoType.AutoTypeGain      , "BusVcaGain_21"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 25, AutoType.AutoTypeGain      , "BusVcaGain_22"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 26, AutoType.AutoTypeGain      , "BusVcaGain_23"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 27, AutoType.AutoTypeGain      , "BusVcaGain_24"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 28, AutoType.AutoTypeGain      , "BusVcaGain_25"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 29, AutoType.AutoTypeGain      , "BusVcaGain_26"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 30, AutoType.AutoTypeGain      , "BusVcaGain_27"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 31, AutoType.AutoTypeGain      , "BusVcaGain_28"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 32, AutoType.AutoTypeGain      , "BusVcaGain_29"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 33, AutoType.AutoTypeGain      , "BusVcaGain_30"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 34, AutoType.AutoTypeGain      , "BusVcaGain_31"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 35, AutoType.AutoTypeGain      , "BusVcaGain_32"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 36, AutoType.AutoTypeGain      , "BusVcaGain_33"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 37, AutoType.AutoTypeGain      , "BusVcaGain_34"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 38, AutoType.AutoTypeGain      , "BusVcaGain_35"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 39, AutoType.AutoTypeGain      , "BusVcaGain_36"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 40, AutoType.AutoTypeGain      , "BusVcaGain_37"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 41, AutoType.AutoTypeGain      , "BusVcaGain_38"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 42, AutoType.AutoTypeGain      , "BusVcaGain_39"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 43, AutoType.AutoTypeGain      , "BusVcaGain_40"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 44, AutoType.AutoTypeGain      , "BusVcaGain_41"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 45, AutoType.AutoTypeGain      , "BusVcaGain_42"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 46, AutoType.AutoTypeGain      , "BusVcaGain_43"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 47, AutoType.AutoTypeGain      , "BusVcaGain_44"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 48, AutoType.AutoTypeGain      , "BusVcaGain_45"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 49, AutoType.AutoTypeGain      , "BusVcaGain_46"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 50, AutoType.AutoTypeGain      , "BusVcaGain_47"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 51, AutoType.AutoTypeGain      , "BusVcaGain_48"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 52, AutoType.AutoTypeGain      , "BusVcaGain_49"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 53, AutoType.AutoTypeGain      , "BusVcaGain_50"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 54, AutoType.AutoTypeGain      , "BusVcaGain_51"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 55, AutoType.AutoTypeGain      , "BusVcaGain_52"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 56, AutoType.AutoTypeGain      , "BusVcaGain_53"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 57, AutoType.AutoTypeGain      , "BusVcaGain_54"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 58, AutoType.AutoTypeGain      , "BusVcaGain_55"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 59, AutoType.AutoTypeGain      , "BusVcaGain_56"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 60, AutoType.AutoTypeGain      , "BusVcaGain_57"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 61, AutoType.AutoTypeGain      , "BusVcaGain_58"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 62, AutoType.AutoTypeGain      , "BusVcaGain_59"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 63, AutoType.AutoTypeGain      , "BusVcaGain_60"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 64, AutoType.AutoTypeGain      , "BusVcaGain_61"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 65, AutoType.AutoTypeGain      , "BusVcaGain_62"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 66, AutoType.AutoTypeGain      , "BusVcaGain_63"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 67, AutoType.AutoTypeGain      , "BusVcaGain_64"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 68, AutoType.AutoTypeGain      , "BusVcaGain_65"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 69, AutoType.AutoTypeGain      , "BusVcaGain_66"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 70, AutoType.AutoTypeGain      , "BusVcaGain_67"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 71, AutoType.AutoTypeGain      , "BusVcaGain_68"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 72, AutoType.AutoTypeGain      , "BusVcaGain_69"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 73, AutoType.AutoTypeGain      , "BusVcaGain_70"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 74, AutoType.AutoTypeSwitch    , "BusVcaOn_01"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 75, AutoType.AutoTypeSwitch    , "BusVcaOn_02"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 76, AutoType.AutoTypeSwitch    , "BusVcaOn_03"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 77, AutoType.AutoTypeSwitch    , "BusVcaOn_04"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 78, AutoType.AutoTypeSwitch    , "BusVcaOn_05"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 79, AutoType.AutoTypeSwitch    , "BusVcaOn_06"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 80, AutoType.AutoTypeSwitch    , "BusVcaOn_07"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 81, AutoType.AutoTypeSwitch    , "BusVcaOn_08"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 82, AutoType.AutoTypeSwitch    , "BusVcaOn_09"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 83, AutoType.AutoTypeSwitch    , "BusVcaOn_10"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 84, AutoType.AutoTypeSwitch    , "BusVcaOn_11"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 85, AutoType.AutoTypeSwitch    , "BusVcaOn_12"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 86, AutoType.AutoTypeSwitch    , "BusVcaOn_13"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 87, AutoType.AutoTypeSwitch    , "BusVcaOn_14"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 88, AutoType.AutoTypeSwitch    , "BusVcaOn_15"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 89, AutoType.AutoTypeSwitch    , "BusVcaOn_16"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 90, AutoType.AutoTypeSwitch    , "BusVcaOn_17"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 91, AutoType.AutoTypeSwitch    , "BusVcaOn_18"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 92, AutoType.AutoTypeSwitch    , "BusVcaOn_19"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 93, AutoType.AutoTypeSwitch    , "BusVcaOn_20"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 94, AutoType.AutoTypeSwitch    , "BusVcaOn_21"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 95, AutoType.AutoTypeSwitch    , "BusVcaOn_22"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 96, AutoType.AutoTypeSwitch    , "BusVcaOn_23"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 97, AutoType.AutoTypeSwitch    , "BusVcaOn_24"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 98, AutoType.AutoTypeSwitch    , "BusVcaOn_25"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable( 99, AutoType.AutoTypeSwitch    , "BusVcaOn_26"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(100, AutoType.AutoTypeSwitch    , "BusVcaOn_27"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(101, AutoType.AutoTypeSwitch    , "BusVcaOn_28"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(102, AutoType.AutoTypeSwitch    , "BusVcaOn_29"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(103, AutoType.AutoTypeSwitch    , "BusVcaOn_30"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(104, AutoType.AutoTypeSwitch    , "BusVcaOn_31"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(105, AutoType.AutoTypeSwitch    , "BusVcaOn_32"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(106, AutoType.AutoTypeSwitch    , "BusVcaOn_33"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(107, AutoType.AutoTypeSwitch    , "BusVcaOn_34"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(108, AutoType.AutoTypeSwitch    , "BusVcaOn_35"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(109, AutoType.AutoTypeSwitch    , "BusVcaOn_36"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(110, AutoType.AutoTypeSwitch    , "BusVcaOn_37"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(111, AutoType.AutoTypeSwitch    , "BusVcaOn_38"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(112, AutoType.AutoTypeSwitch    , "BusVcaOn_39"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(113, AutoType.AutoTypeSwitch    , "BusVcaOn_40"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(114, AutoType.AutoTypeSwitch    , "BusVcaOn_41"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(115, AutoType.AutoTypeSwitch    , "BusVcaOn_42"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(116, AutoType.AutoTypeSwitch    , "BusVcaOn_43"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(117, AutoType.AutoTypeSwitch    , "BusVcaOn_44"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(118, AutoType.AutoTypeSwitch    , "BusVcaOn_45"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(119, AutoType.AutoTypeSwitch    , "BusVcaOn_46"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(120, AutoType.AutoTypeSwitch    , "BusVcaOn_47"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(121, AutoType.AutoTypeSwitch    , "BusVcaOn_48"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(122, AutoType.AutoTypeSwitch    , "BusVcaOn_49"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(123, AutoType.AutoTypeSwitch    , "BusVcaOn_50"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(124, AutoType.AutoTypeSwitch    , "BusVcaOn_51"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(125, AutoType.AutoTypeSwitch    , "BusVcaOn_52"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(126, AutoType.AutoTypeSwitch    , "BusVcaOn_53"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(127, AutoType.AutoTypeSwitch    , "BusVcaOn_54"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(128, AutoType.AutoTypeSwitch    , "BusVcaOn_55"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(129, AutoType.AutoTypeSwitch    , "BusVcaOn_56"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(130, AutoType.AutoTypeSwitch    , "BusVcaOn_57"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(131, AutoType.AutoTypeSwitch    , "BusVcaOn_58"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(132, AutoType.AutoTypeSwitch    , "BusVcaOn_59"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(133, AutoType.AutoTypeSwitch    , "BusVcaOn_60"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(134, AutoType.AutoTypeSwitch    , "BusVcaOn_61"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(135, AutoType.AutoTypeSwitch    , "BusVcaOn_62"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(136, AutoType.AutoTypeSwitch    , "BusVcaOn_63"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(137, AutoType.AutoTypeSwitch    , "BusVcaOn_64"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(138, AutoType.AutoTypeSwitch    , "BusVcaOn_65"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(139, AutoType.AutoTypeSwitch    , "BusVcaOn_66"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(140, AutoType.AutoTypeSwitch    , "BusVcaOn_67"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(141, AutoType.AutoTypeSwitch    , "BusVcaOn_68"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(142, AutoType.AutoTypeSwitch    , "BusVcaOn_69"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(143, AutoType.AutoTypeSwitch    , "BusVcaOn_70"   , AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(  1, AutoType.AutoTypeBlock     , "VcaAssignmentBlock"      ,AutoStateVars.eAutomationReplaytypes.AutomationReplayBive),
            new cSvDataTable(145, AutoType.AutoTypeSwitch    , "VcaChannelAssign"      ,AutoStateVars.eAutomationReplaytypes.AutomationReplayBive)
        };
        #endregion

        /// <summary>
        /// Backing field for MyDeviceManager; it is set only in the constructor or through the
        /// property setter.
        /// </summary>
        private DeviceManager m_DeviceManager;

    }
}
