/*
 * Keeps one output channel's set of 32 automation state variables, an ON entry and 31 band
 * entries, and ties them to the matching audio parameters. The constructor walks SvIdInitTable,
 * builds one AutoStateVars subclass per entry according to its type code, and stores it in SvMap
 * under its ID. Every other method reads SvMap, so construction must come first.
 * ActivateAssignments walks ChannelLinkData to add a link per row to a bulk subscription message
 * and subscribe the mapped state variable. Incoming property replies and events are decoded into
 * the variable for their ID, and cue, library and ripple calls pass SvMap to generic base-class
 * helpers.
 */
using System;
using System.Collections.Generic;

using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using SharedResources;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using MelriRa.Properties;

//---------------------------------------------------------------------------
namespace Etype_CentreSurface
{
    public class AutoOpGEQObj : AutomationSurfaceObject
	{
		/// <summary>
		/// Backing field for MyDeviceManager; ActivateAssignments reads it through the property and
		/// casts it to CentreSurfaceDm.
		/// </summary>
		private DeviceManager m_DeviceManager;

        /// <summary>
        /// Each row pairs a surface-side ID in column 0 with the automation ID it drives in column
        /// 1, and ActivateAssignments handles the rows in this order. Every column-1 ID must also
        /// be a key that the constructor put into SvMap, or the lookup in ActivateAssignments
        /// yields null. Row 0 pairs EQPROCOut_ON with GEQ_ON, and each later row pairs band n with
        /// band n.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,]
        {
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_ON,      (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_ON },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_1,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_1 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_2,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_2 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_3,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_3 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_4,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_4 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_5,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_5 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_6,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_6 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_7,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_7 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_8,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_8 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_9,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_9 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_10,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_10 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_11,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_11 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_12,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_12 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_13,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_13 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_14,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_14 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_15,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_15 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_16,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_16 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_17,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_17 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_18,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_18 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_19,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_19 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_20,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_20 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_21,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_21 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_22,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_22 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_23,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_23 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_24,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_24 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_25,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_25 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_26,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_26 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_27,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_27 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_28,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_28 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_29,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_29 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_30,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_30 },
        { (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.EQPROCOut_BAND_31,  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs.GEQ_BAND_31 },
        };

		/// <summary>
		/// Drives the constructor, which reads each entry's ID, type code and XML tag and maps
		/// entries in array order. GetAutoXmlTagFromSVid searches it by ID. IDs must be distinct,
		/// since a repeated one makes the constructor's Dictionary.Add throw.
		/// </summary>
		public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
			{
			new cSvDataTable (31, 4, "GEQ_ON", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (0, 2, "GEQ_BAND_1", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (1, 2, "GEQ_BAND_2", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (2, 2, "GEQ_BAND_3", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (3, 2, "GEQ_BAND_4", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (4, 2, "GEQ_BAND_5", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (5, 2, "GEQ_BAND_6", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (6, 2, "GEQ_BAND_7", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (7, 2, "GEQ_BAND_8", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (8, 2, "GEQ_BAND_9", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (9, 2, "GEQ_BAND_10", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (10, 2, "GEQ_BAND_11", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (11, 2, "GEQ_BAND_12", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (12, 2, "GEQ_BAND_13", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (13, 2, "GEQ_BAND_14", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (14, 2, "GEQ_BAND_15", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (15, 2, "GEQ_BAND_16", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (16, 2, "GEQ_BAND_17", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (17, 2, "GEQ_BAND_18", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (18, 2, "GEQ_BAND_19", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (19, 2, "GEQ_BAND_20", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (20, 2, "GEQ_BAND_21", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (21, 2, "GEQ_BAND_22", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (22, 2, "GEQ_BAND_23", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (23, 2, "GEQ_BAND_24", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (24, 2, "GEQ_BAND_25", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (25, 2, "GEQ_BAND_26", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (26, 2, "GEQ_BAND_27", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (27, 2, "GEQ_BAND_28", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (28, 2, "GEQ_BAND_29", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (29, 2, "GEQ_BAND_30", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable (30, 2, "GEQ_BAND_31", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			};
        #region Implementation

        //----------------------------------------------------------------------------------
        public AutoOpGEQObj(DeviceManager dm, int channelIndex) : base(dm)
        {
            // Kept here as well as being handed to the base, because ActivateAssignments later
            // reads it back through MyDeviceManager.
            MyDeviceManager = dm;
            XmlAutoObjTag = "GEQ";
            // SvMap must exist before the loop. It is keyed by the enum form of each table ID, not
            // by the entry's position in the table.
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs, AutoStateVars>();

            int length = SvIdInitTable.Length;
            // Every state variable gets this same channel name as its owner. ActivateAssignments
            // resolves its destination handle from the same call, so both sides name the same
            // output channel.
            string Owner = getSystemOutputChannelNames((ushort)channelIndex);

            // A throw inside the loop ends it. Entries after the failing one are not added, and
            // the exception is logged rather than rethrown, so construction still completes with a
            // partial SvMap.
            try
            {
                for (int i = 0; i < length; i++)
                {
                    ushort type = SvIdInitTable[i].AutoSvType;

                    // A type code with no case here is skipped without error, which leaves that ID
                    // out of SvMap. GetLiveData, getAutoSV and the message handlers then get null
                    // for it.
                    switch (type)
                    {
                        case (ushort)eAutoTypes.byte_type:
                            {
                                // Every case repeats the same three steps: build the class chosen
                                // by the type, add it under the entry's ID, and set Parent back to
                                // this object. Only the class created differs.
                                AutoStateVarsByte v = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                // Dictionary.Add throws ArgumentException on a repeated ID, and
                                // that exception ends the loop through the catch below.
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                        case (ushort)eAutoTypes.freq_type:
                            {
                                AutoStateVarsFreq v = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                        case (ushort)eAutoTypes.gain_type:
                            {
                                AutoStateVarsGain v = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                        case (ushort)eAutoTypes.q_type:
                            {
                                AutoStateVarsQ v = new AutoStateVarsQ(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                        case (ushort)eAutoTypes.switch_type:
                            {
                                AutoStateVarsSwitch v = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                        case (ushort)eAutoTypes.string_type:
                            {
                                AutoStateVarsString v = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                        case (ushort)eAutoTypes.time_type:
                            {
                                AutoStateVarsTime v = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                        case (ushort)eAutoTypes.percentage_type:
                            {
                                AutoStateVarsPercentage v = new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)sv, v);
								v.Parent = this;
							}
                            break;
                    }
				} //for(i ... 
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in AutoAudioDeviceObj");
                Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Public, and filled once by the constructor. Each lookup in this class uses TryGetValue,
        /// so an unknown ID yields null instead of throwing at the lookup.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs, AutoStateVars> SvMap;

		//----------------------------------------------------------------------------------
		public override string GetAutoXmlTagFromSVid(uint SViD)
		{
			// FindIndex returns -1 when no entry has this ID. Indexing the array with -1 then
			// throws IndexOutOfRangeException, so callers must pass an ID the table contains.
			int index = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
			return (SvIdInitTable[index].AutoXmlTag);
		}
		/// <summary>
		/// Method : GetLiveData
		///<para>The Method returns the string value for the desired parameter</para>
		///</summary>
		///<param name="SvID">- the id of the required parameter</param>
		/// <returns>String with requested parameter data</returns>
		//----------------------------------------------------------------------------------
		public override string GetLiveData(uint SvID)
		{
			AutoStateVars pAutoSV;
			// The uint is narrowed to ushort before the enum cast, so only its low 16 bits count:
			// 65541 (0x10005) looks up ID 5. An ID missing from SvMap leaves pAutoSV null, and it
			// is passed on unchanged.
			SvMap.TryGetValue(((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)(ushort)SvID), out pAutoSV);
			return GetAudioDataFromSV(pAutoSV);
		}

		//-----------------------------------------------------------
		public DeviceManager MyDeviceManager
		{
			get { return m_DeviceManager; }
			set { m_DeviceManager = value; }
		}

		//-----------------------------------------------------------
		public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
		{
			// Throws InvalidCastException if the manager given to the constructor is not a
			// CentreSurfaceDm.
			CentreSurfaceDm ownerDevMan = (CentreSurfaceDm)MyDeviceManager;
			// GetLength(0) is the number of rows in the two-column table, 32 here.
			int LinkDataLength = ChannelLinkData.GetLength(0);

			bulkAudioMessage.SrcHandle = ownerDevMan.Handle;
			// Looked up by the same output channel name that the constructor used as Owner. The
			// index passed here must therefore be the one this object was built with.
			bulkAudioMessage.DestHandle = ownerDevMan.GetAudioHandle(BaseObject.getSystemOutputChannelNames((ushort)channelIndex));
			bulkAudioMessage.SourceServerID = ownerDevMan.DeviceServerID;
			for(int i = 0; i < LinkDataLength; i++)
			{
				// Each row adds a link from the surface ID to this object's Handle and automation
				// ID. The state variable for that automation ID is then subscribed to the same
				// surface ID on the destination handle.
				bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
				AutoStateVars pAutoSV;
				SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)ChannelLinkData[i, 1], out pAutoSV);
				// Relies on the lookup above succeeding. An ID missing from SvMap makes this call
				// throw NullReferenceException, which propagates to the caller because this method
				// has no catch.
				pAutoSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.MIDI);
			}

			// Returns the caller's own message object, now carrying the header fields and all of
			// the links.
			return bulkAudioMessage;
		}

		//-----------------------------------------------------------
		//Called by combination with an existing secondary select function,
		//to recall an Audio DeviceBank cue  
		//-----------------------------------------------------------
		public void RecallCue(string cueLocation, ulong replayScopeMask)
		{
			// Replays the cue through the generic base helper over the whole of SvMap, passing the
			// scope mask through unchanged.
			RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, cueLocation, replayScopeMask);
		}

		//-----------------------------------------------------------
		public void StoreCue(StaticCueData.CueSaveType saveType)
        {
			// Stored under ChannelType.AUTO_OUT, whereas StoreLibraryItem below files the same map
			// under ChannelType.AUTO.
			StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs>(saveType, SvMap, StaticCueData.ChannelType.AUTO_OUT);
        }

		//-----------------------------------------------------------
		//Called by combination with an existing secondary select function,
		//to recall an Audio DeviceBank cue  
		//-----------------------------------------------------------
		public void RecallLibraryItem(string fileLocation, string fileName)
		{
			// Uses the same base helper as RecallCue, through its overload that takes a file name
			// where RecallCue passes a scope mask.
			RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, fileLocation, fileName);
		}
		public void StoreLibraryItem(string fileLocation, string fileNameStem)
		{
			// The trailing null fills the base helper's element-name argument, which this class
			// passes as null.
			StoreLibraryItem<StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, StaticCueData.ChannelType.AUTO, fileLocation, fileNameStem, null);
		}

		public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars pAutoSV;
            // Returns null for an ID that is not in SvMap, so callers must check the result before
            // using it.
            SvMap.TryGetValue(((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)SvNumber), out pAutoSV);
            return pAutoSV;
        }

        //----------------------------------------------------------------------------------
        /// <summary> 
        /// method : handlemessage
        /// <para> The method is used to handle the incoming messages</para>
        /// </summary>
        /// <param name="message">
        /// The incoming message object
        /// </param>
        //----------------------------------------------------------------------------------
        public override ushort EntryPointMessage(Message message)
        {
            ushort svId = 0;

            try
            {
                // Property replies and property events are decoded into the state variable for
                // their ID. Every other message type goes to the base AutoEntryPointMessage.
                switch (message.MessageType)
                {
                    case Message.eMsgType.PROPERTY_REPLY_MSG:
                        {
                            // The cast throws InvalidCastException if a reply is not a DataMsg;
                            // the catch below reports it.
                            DataMsg dataMsg = (DataMsg)message;
                            svId = dataMsg.SvParamID;
                            AutoStateVars pAutoSV;
                            SvMap.TryGetValue(((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)svId), out pAutoSV);
                            // An ID that is not in SvMap passes null to DecodeMessage.
                            DecodeMessage(dataMsg, pAutoSV);
                        }
                        break;

                    case Message.eMsgType.PROPERTY_EVENT:
                        svId = message.SvParamID;
                        AutoStateVars pAutoSVv;
                        SvMap.TryGetValue(((StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs)svId), out pAutoSVv);
                        // Events are decoded from the base Message as is, without the DataMsg cast
                        // used for replies.
                        DecodeMessage(message, pAutoSVv);
                        break;

                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from the handlers is reported here and not rethrown.
                Globals.ReportMsgError(e);
            }
            // The method returns 0 whether the message was handled, forwarded or failed.
            return 0;
        }

		//-----------------------------------------------------------
		//Called to store a ripple cue
		//-----------------------------------------------------------
		public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
		{
			// Hands SvMap and the caller's arguments to the generic base ripple helper.
			StoreRippleData<StateVariableAuto.StateVariableAutoIDs.AutoOpGEQIDs>(SvMap, SourceParameterList, fileLocation, myCueMaster);
        }

		//----------------------------------------------------------------------------------
		#endregion
	}
    //------------------------------------------------------------------------------
}
