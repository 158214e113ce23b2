/*
 * Builds the automation state variables for one output channel's gain trim, insert and audio
 * routing controls, then routes their live data and cue storage. The constructor reads the static
 * SvIdInitTable, creates one typed AutoStateVars per row and keys it by its SV id in SvMap, which
 * every later method reads. ActivateAssignments uses ChannelLinkData to fill a bulk audio
 * subscription message and subscribe each SV, so the constructor must have filled SvMap first.
 * Incoming messages, cue recall and store, ripple storage and live-data queries all resolve an SV
 * id through SvMap and hand the matched SV to base-class helpers.
 */
using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using SharedResources;
using Galritra.Objects.StateVariableAuto;

namespace Etype_CentreSurface
{
	public class AutoOpGainTrimObj : AutomationSurfaceObject
	{
		#region CONSTRUCTOR and SV Id Remapping
		/// <summary>
		/// Filled once in the constructor, with keys taken from the table's SV ids cast to
		/// AutoOpPanIDs; each id may appear only once, because Dictionary.Add throws on a repeated
		/// key.
		/// </summary>
		public Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars> SvMap; // Map referencing GalritraSV ID for key value and Auto SV for value

		/// <summary>
		/// Each row gives the SV id, the value type that picks the AutoStateVars subclass, the XML
		/// tag and the replay scope copied into SvReplayMask. The eleven rows are three 16-way
		/// source switches, three gains, four 16-way patch switches and one two-way insert switch.
		/// </summary>
		static public cSvDataTable[] SvIdInitTable = new[]{	// Specification of Auto SV types to setup
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputSourceAudioLevelIn),
					ST.SV_SWITCH_16W,		"InsertSendAudio_Source", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputSourceAudioLevelOut),
					ST.SV_SWITCH_16W,		"MainOutputAudio_Source", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputSourceAudioLevelStereoPostFader),
					ST.SV_SWITCH_16W,		"DirectOutputAudio_Source", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),

			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoGainTrimValue),
					ST.SV_GAIN,							"GainTrimValue", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_OUTPUT_LEVEL,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoDirectOut),
					ST.SV_GAIN,							"DirectOut", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoReturnTrim),
					ST.SV_GAIN,							"ReturnTrim", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),

			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputPortInput),
					ST.SV_SWITCH_16W,				"OutputPatch_AudioPatch", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoInsertSendOutput),
					ST.SV_SWITCH_16W,				"InsertSend_AudioPatch", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoInsertReturnInput),
					ST.SV_SWITCH_16W,				"InsertReturn_AudioPatch", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoDirectOutputOutput),
					ST.SV_SWITCH_16W,				"DirectOut_AudioPatch", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_ROUTING_PARAM,true),

			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.AutoInsert),
			ST.SV_SWITCH_2W,					"Insert", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),

		};

		public AutoOpGainTrimObj(DeviceManager dm, int channelIndex) : base(dm)
		{
			SvMap = new Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars>();

			// Stored so that ActivateAssignments can cast it to CentreSurfaceDm for handles and
			// the server id.
			MyDeviceManager = dm;
			XmlAutoObjTag = "OutputGainTrim";

			int   numberOfTables = SvIdInitTable.Length;		// No of SVs to register
			// The name is computed once and passed by ref to every SV constructor, so all SVs of
			// this object get the same channel name.
			String name = getSystemOutputChannelNames((ushort)channelIndex);

			/*
			 * The following code populates the SvMap with the SV type and replay settings 
			 * */
			try
			{
				for (int thisSvcloop = 0; thisSvcloop < numberOfTables; thisSvcloop++)
				{
					ushort thisSvtype = SvIdInitTable[thisSvcloop].AutoSvType;

	                switch (thisSvtype)
						{
						// Every case follows the same four steps: construct the subclass with the
						// row's XML tag and the channel name, add it under the row's SV id, copy
						// the row's ReplayScope into SvReplayMask, and set Parent to this object.
						case ST.SV_DEGREE:
							AutoStateVarsDegree newDegreeSV = new AutoStateVarsDegree(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newDegreeSV);
							newDegreeSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newDegreeSV.Parent = this;
							break;
						case ST.SV_BYTE:
							AutoStateVarsByte newByteSV = new AutoStateVarsByte(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newByteSV);
							newByteSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newByteSV.Parent = this;
							break;
						case ST.SV_FREQUENCY:
							AutoStateVarsFreq newFreqSV = new AutoStateVarsFreq(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newFreqSV);
							newFreqSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newFreqSV.Parent = this;
							break;
						case ST.SV_GAIN:
							AutoStateVarsGain newGainSV = new AutoStateVarsGain(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newGainSV);
							newGainSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newGainSV.Parent = this;
							break;
						case ST.SV_PERCENT:
							AutoStateVarsPercentage newGpercentSV = new AutoStateVarsPercentage(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newGpercentSV);
							newGpercentSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newGpercentSV.Parent = this;
							break;
						case ST.SV_Q:
							AutoStateVarsQ newQSV = new AutoStateVarsQ(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newQSV);
							newQSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newQSV.Parent = this;
							break;
						case ST.SV_SWITCH_2W:
							AutoStateVarsSwitch newSwitchSV = new AutoStateVarsSwitch(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newSwitchSV);
							newSwitchSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newSwitchSV.Parent = this;
							break;
						// The source and patch rows of the table all land here as
						// AutoStateVarsSwitch16.
						case ST.SV_SWITCH_16W:
							AutoStateVarsSwitch16 newSwitch16SV = new AutoStateVarsSwitch16(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newSwitch16SV);
							newSwitch16SV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newSwitch16SV.Parent = this;
							break;
						case ST.SV_STRING:
							AutoStateVarsString newStringSV = new AutoStateVarsString(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newStringSV);
							newStringSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newStringSV.Parent = this;
							break;
						case ST.SV_TIME:
							AutoStateVarsTime newTimeSV = new AutoStateVarsTime(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newTimeSV);
							newTimeSV.SvReplayMask = SvIdInitTable[thisSvcloop].ReplayScope;
							newTimeSV.Parent = this;
							break;

						// A type with no case is logged and skipped, so that SV id gets no entry
						// in SvMap and later lookups for it yield null.
						default:
							Logger.Write(string.Format("Invalid TYPE", new object[]{}), ClassSettings.Default.ProcessName);
							break;
					}
				}
			}
			catch (Exception e)
            {
				// An exception stops the loop; SVs added before it stay in SvMap, later rows are
				// never built, and the constructor still returns normally.
				Logger.Write("CenterSurface Error in AutoOpGainTrimObj");
				Logger.Write(string.Format("Exception {0}", e), ClassSettings.Default.ProcessName);
            }
		}
		#endregion

		#region Activate Assignments
		/// <summary>
		/// Each row pairs a number, passed as the first argument to SingleAudioLink and
		/// SubscribeTo, with the SV id that keys SvMap. Every id here has a row in SvIdInitTable,
		/// though in a different order; the row {9, AutoGainTrimValue}, for example, links number 9
		/// to the GainTrimValue SV.
		/// </summary>
		static public UInt16[,] ChannelLinkData = new UInt16[,]{
			{27,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputSourceAudioLevelIn},
			{28,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputSourceAudioLevelOut},
			{29,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputSourceAudioLevelStereoPostFader},
			{9,			(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoGainTrimValue},
			{10,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoDirectOut},
			{11,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoReturnTrim},
			{22,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoOutputPortInput},
			{23,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoInsertSendOutput},
			{24,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoInsertReturnInput},
			{25,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoDirectOutputOutput},
			{12,		(UInt16)StateVariableAutoIDs.AutoOpPanIDs.AutoInsert},
		};

		public DeviceManager MyDeviceManager 
        {
			get;
			set; 
        }

		/// <summary>
		/// Fills the caller's message in place and returns that same object. Source handle and
		/// server id come from the surface device manager, and the destination handle is the audio
		/// handle for this channel's output name. Each ChannelLinkData row then adds one link from
		/// its number to this object's handle and SV id, and subscribes the SV to that number at
		/// the destination handle.
		/// </summary>
		public BulkAudioSubscriptionMsg ActivateAssignments(int channelIndex, BulkAudioSubscriptionMsg bulkAudioMessage)
		{
			// The cast throws InvalidCastException unless the constructor was given a
			// CentreSurfaceDm.
			CentreSurfaceDm surfaceDm = (CentreSurfaceDm)this.MyDeviceManager;
			int NumOfLinks = ChannelLinkData.GetLength(0);
			bulkAudioMessage.SrcHandle = surfaceDm.Handle;
			bulkAudioMessage.DestHandle = surfaceDm.GetAudioHandle(getSystemOutputChannelNames((ushort)channelIndex));
			bulkAudioMessage.SourceServerID = surfaceDm.DeviceServerID;

			for (Int32 i = 0; i < NumOfLinks; i++)
			{
				bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i,0],this.Handle,ChannelLinkData[i,1]));

				AutoStateVars audioDataSourceSV;
				// TryGetValue leaves the SV null when the id is absent, and the next call would
				// then throw, so every linked id needs an SV built by the constructor.
				SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)ChannelLinkData[i,1], out audioDataSourceSV);
				audioDataSourceSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
			}

			return bulkAudioMessage;
		}
		#endregion

		#region Process Received data
		/// <summary>
		/// Always returns 0; the message type chooses between decoding against one of this object's
		/// SVs and the base handler.
		/// </summary>
		public override ushort EntryPointMessage(Message message)
		{
			UInt16 SvDataID = 0x0000;

			try
			{
				// Handle messages
				switch (message.MessageType)
				{
					// Parameter messages are cast to DataMsg to read SvParamID; an id with no SV
					// gives a null SenderSv, which DecodeMessage still receives.
					case Message.eMsgType.parameterDataMsg://8
						{
							DataMsg dataMessage = (DataMsg)message;
							SvDataID = dataMessage.SvParamID;
							AutoStateVars SenderSv;
							SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)SvDataID, out SenderSv);
							DecodeMessage(dataMessage, SenderSv);
						}
						break;	

					// Bulk audio messages carry SvParamID on the base Message, so no cast is
					// needed here.
					case Message.eMsgType.bulkAudioDataMsg://9
						SvDataID = message.SvParamID;
						AutoStateVars SenderSvAudio;
						SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)SvDataID, out SenderSvAudio);
						DecodeMessage(message, SenderSvAudio);
						break;

					default:
						AutoEntryPointMessage(message);
						break;
				}
			}
			catch (Exception e)
			{
				// Any exception, an invalid cast included, is reported and swallowed, and the
				// caller still gets 0.
				Globals.ReportMsgError(e);
			}

			return (0);
		}
		#endregion

		/// <summary>
		/// Returns null when SvNumber has no SV in SvMap.
		/// </summary>
		public override AutoStateVars getAutoSV(ushort SvNumber)
		{
			AutoStateVars autoSv;
			SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)SvNumber, out autoSv);
			return autoSv;
		}

		#region SetDataFromCue()       

		public void RecallCue(string cueLocation, ulong replayScopeMask)
		{
			RecallCueData<StateVariableAutoIDs.AutoOpPanIDs>(SvMap, cueLocation, replayScopeMask);
		}
		#endregion

		#region Create xml from cue       

		public void StoreCue(StaticCueData.CueSaveType saveType)
		{
			StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.OUTPUT);
		}
		#endregion

		/// <summary>
		/// Searches the init table rather than SvMap, returning the XML tag of the first row whose
		/// AutoSvID equals SViD.
		/// </summary>
		public override string GetAutoXmlTagFromSVid(UInt32 SViD)
		{
			int autoSvTableIndex = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
			return ((string)SvIdInitTable[autoSvTableIndex].AutoXmlTag);
		}

		/// <summary>
		/// Only the low 16 bits of SvID are kept by the cast, so 0x10009 looks up the same key as
		/// 9; a missing id passes null to GetAudioDataFromSV.
		/// </summary>
		public override String GetLiveData(UInt32 SvID)
		{
			AutoStateVars autoSV;
			SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)((UInt16)SvID), out autoSV);
			return GetAudioDataFromSV(autoSV);
			
		}

		#region Store Ripple Data
		/// <summary>
		/// Passes the whole SvMap so that the base routine can match the ripple parameters against
		/// this object's SVs.
		/// </summary>
		public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
		{
			StoreRippleData<StateVariableAutoIDs.AutoOpPanIDs>(SvMap, SourceParameterList, fileLocation, myCueMaster);
		}

		#endregion
	}
}
