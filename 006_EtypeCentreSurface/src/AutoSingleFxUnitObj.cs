/*
 * Holds the automation state variables for one FX unit, whose owner name is a unit prefix plus a
 * two-digit, one-based unit number, and ties them to that unit's audio parameters. The constructor
 * builds one AutoStateVars subclass per SvIdInitTable entry according to its type code and stores
 * it in SvMap under its ID. ActivateAssignments walks ChannelLinkData to add links to a bulk
 * subscription message and subscribe each mapped variable. Incoming property replies and events
 * are decoded into the variable for their ID, and cue and library calls pass SvMap to generic base
 * helpers. The constructor and ActivateAssignments build the owner name the same way, so the index
 * given to each must match.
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
    internal class AutoSingleFxUnitObj : AutomationSurfaceObject
	{
		private DeviceManager m_DeviceManager;

		/// <summary>
		/// Has 13 rows, each pairing a surface-side ID in column 0 with the automation ID it drives
		/// in column 1. Each column-1 ID must be a key of SvMap by the time ActivateAssignments
		/// runs.
		/// </summary>
		public static ushort[,] ChannelLinkData = new ushort[,]
			{
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_UNIT_NAME,                  (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.UnitName },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_UNIT_CONFIGURATION,         (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxUnitConfiguration },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_FEED1_GAIN,                 (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.Feed1_Gain },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_FEED2_GAIN,                 (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.Feed2_Gain },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_INPUT_LEFTLEVEL,            (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.InputLeftlevel },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_INPUT_RIGHTLEVEL,           (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.InputRightlevel },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_OUTPUT_PAN,                 (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxOutputPan },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_PERCENTAGE_WET,             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxPercentageWet },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_OUTPUT_LEVEL,               (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxOutputLevel },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_OUTPUT_MUTE,                (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxOutputMute },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_REVERB_MIXLEVEL,            (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxReverbMixLevel },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_DELAY_MIXLEVEL,             (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxDelayMixLevel },
			{ (ushort)AutomationSurfaceIDs.AutomationSurfaceSvIDs.FX_MODULATION_MIXLEVEL,        (ushort)StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds.FxModulationMixLevel }
			};

		/// <summary>
		/// The constructor reads each entry's ID, type code and XML tag in array order. The map is
		/// keyed by ID, so gaps between IDs need no special handling, but a repeated ID makes
		/// Dictionary.Add throw.
		/// </summary>
		public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]
			{
			new cSvDataTable(0, 6, "UnitName", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(1, 4, "FxUnitConfiguration", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(2, 2, "InputLeftlevel", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(3, 2, "InputRightlevel", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(10, 11, "FxOutputPan", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(11, 11, "FxPercentageWet", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(12, 2, "FxOutputLevel", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(13, 4, "FxOutputMute", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(15, 2, "FxReverbMixLevel", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(16, 2, "FxDelayMixLevel", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(17, 2, "FxModulationMixLevel", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(18, 2, "Feed1Gain", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			new cSvDataTable(19, 2, "Feed2Gain", AutoStateVars.eAutomationReplaytypes.T_SV_autoreplay,  true),
			};

		/// <summary>
		/// Filled once by the constructor. Each lookup in this class uses TryGetValue, so an
		/// unknown ID yields null instead of throwing at the lookup.
		/// </summary>
		public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds, AutoStateVars> SvMap;

		//------------------------------------------------------------
		public AutoSingleFxUnitObj(DeviceManager dm, int channelIndex) : base(dm)
        {
			SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds, AutoStateVars>();
			// Kept here as well as being handed to the base, because ActivateAssignments casts it
			// back to CentreSurfaceDm.
			MyDeviceManager = dm;
			XmlAutoObjTag = "SingleFxUnit";
			int length = SvIdInitTable.Length;

			// The index is made one-based and then padded to at least two digits: channelIndex 0
			// gives the suffix 01, 9 gives 10, and 99 gives 100.
			string Owner = string.Format("{0}{1:D2}", BaseObject.FxUnitName, channelIndex + 1);

			// A throw inside the loop ends it. Entries after the failing one are not added, and
			// the exception is logged rather than rethrown, so the object is still built with a
			// partial SvMap.
			try
            {
                for (int i = 0; i < length; i++)
                {
                    ushort type = SvIdInitTable[i].AutoSvType;


                    // A type code with no case here is skipped without error, leaving that ID out
                    // of SvMap.
                    switch (type)
                    {
                        case (ushort)eAutoTypes.byte_type:
                            {
                                AutoStateVarsByte v = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
								// Dictionary.Add throws ArgumentException on a repeated ID, which
								// ends the loop through the catch below.
								SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;

                        case (ushort)eAutoTypes.degree_type:
                            {
                                AutoStateVarsDegree v = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;

                        case (ushort)eAutoTypes.freq_type:
                            {
                                AutoStateVarsFreq v = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref Owner);
                                ushort sv = SvIdInitTable[i].AutoSvID;
								SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;

                        case (ushort)eAutoTypes.gain_type:
                            {
                                AutoStateVarsGain v = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref Owner);
								ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;

                        case (ushort)eAutoTypes.level_type:
                            {
                                // level_type builds the same AutoStateVarsGain class as gain_type,
                                // so both codes behave alike from here on.
                                AutoStateVarsGain v = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref Owner);
								ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;

                        case (ushort)eAutoTypes.switch_type:
                            {
                                AutoStateVarsSwitch v = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref Owner);
								ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;

                        case (ushort)eAutoTypes.string_type:
                            {
                                // String variables start with both DataFromAudio and DataToAudio
                                // set to empty strings rather than left at their defaults.
                                AutoStateVarsString v = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref Owner)
                                {
                                    DataFromAudio = string.Empty,
                                    DataToAudio = string.Empty
                                };
								ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;

                        case (ushort)eAutoTypes.time_type:
                            {
                                AutoStateVarsTime v = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref Owner);
								ushort sv = SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)sv, v);
								v.Parent = this;
							}
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in AutoSingleFxUnitObj");
                Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
            }
        }


		//-----------------------------------------------------------
		public DeviceManager MyDeviceManager
		{
			get { return m_DeviceManager; }
			set { m_DeviceManager = value; }
		}

		//---------------------------------------------------------------------------
		/// <summary>
		/// method : ActivateAssignments
		/// <para>Sets up the subscription requirements between the auto and associated audio object</para>
		/// </summary>
		public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
		{
			// Throws InvalidCastException if the manager given to the constructor is not a
			// CentreSurfaceDm.
			CentreSurfaceDm ownerDevMan = (CentreSurfaceDm)MyDeviceManager;
			int LinkDataLength = ChannelLinkData.GetLength(0);

			// Built with the same format as the constructor's Owner. Index must equal the
			// channelIndex this object was built with, so that the destination is the unit whose
			// name the variables carry.
			string Owner = string.Format("{0}{1:D2}", BaseObject.FxUnitName, Index + 1);

			for (int i = 0; i < LinkDataLength; i++)
			{
				// The three header fields are assigned on every pass, with the same values each
				// time. If ChannelLinkData had no rows, they would not be set at all.
				bulkAudioMessage.SrcHandle = ownerDevMan.Handle;
				bulkAudioMessage.DestHandle = ownerDevMan.GetAudioHandle(Owner);
				bulkAudioMessage.SourceServerID = ownerDevMan.DeviceServerID;
				// Adds a link from the surface ID to this object's Handle and the automation ID
				// from the same row.
				bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
				AutoStateVars pAutoSV;
				SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)ChannelLinkData[i, 1], out pAutoSV);
				// Relies on the lookup above succeeding. An ID missing from SvMap makes this call
				// throw NullReferenceException, which propagates because this method has no catch.
				pAutoSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.MIDI);
			}
			// Returns the caller's own message object, now filled.
			return bulkAudioMessage;
		}

		//---------------------------------------------------------------------------
		/// <summary> 
		/// method : handlemessage
		/// <para> The method is used to handle the incoming messages</para>
		/// </summary>
		/// <param name="message">
		/// The incoming message object
		/// </param>
		//---------------------------------------------------------------------------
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
                            SvMap.TryGetValue(((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)svId), out pAutoSV);
                            // An ID that is not in SvMap passes null to DecodeMessage.
                            DecodeMessage(dataMsg, pAutoSV);
                        }
                        break;

                    case Message.eMsgType.PROPERTY_EVENT:
                        svId = message.SvParamID;
                        AutoStateVars pAutoSVv;
                        SvMap.TryGetValue(((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)svId), out pAutoSVv);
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
            // The method returns 0 in every case.
            return 0;
        }

		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------
		public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars pAutoSV;
			// Returns null for an ID that is not in SvMap, so callers must check the result.
			SvMap.TryGetValue(((StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds)SvNumber), out pAutoSV);
            return pAutoSV;
		}

		//---------------------------------------------------------------------------
		//Called by combination with an existing secondary select function,
		//to recall an Audio FX cue  
		//---------------------------------------------------------------------------
		public void RecallCue(string cueLocation, ulong replayScopeMask)
		{
			// Replays the cue through the generic base helper over all of SvMap, with the scope
			// mask passed through unchanged.
			RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds>(SvMap, cueLocation, replayScopeMask);
		}

		//---------------------------------------------------------------------------
		public void StoreCue(StaticCueData.CueSaveType saveType)
        {
			// Stored under ChannelType.FX, whereas library items below use ChannelType.LIBRARY.
			StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds>(saveType, SvMap, StaticCueData.ChannelType.FX);
		}

		//-----------------------------------------------------------
		public void RecallLibraryItem(string fileLocation, string fileName, string elementName = null)
		{
			// elementName defaults to null and is passed straight through to the base overload
			// that takes a file name.
			RecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds>(SvMap, fileLocation, fileName, elementName);
		}
		public void StoreLibraryItem(string fileLocation, string fileNameStem, string fxElementName = null)
		{
			// Filed under ChannelType.LIBRARY, with the optional element name passed through to
			// the base helper.
			StoreLibraryItem<StateVariableAuto.StateVariableAutoIDs.AutoSingleFxUnitIds>(SvMap, StaticCueData.ChannelType.LIBRARY, fileLocation, fileNameStem, fxElementName);
		}
	}
	//-----------------------------------------------------------
}
