/*
 * Builds the automation state variables for one output channel's pan, width, balance and output
 * delay controls and keeps them in SvMap, keyed by SV id. The constructor turns each SvIdInitTable
 * row into a typed AutoStateVars. ActivateAssignments later walks ChannelLinkData through SvMap to
 * subscribe those SVs and fill a bulk audio subscription message, skipping the pan rows for high
 * channel indexes. Message handling, cue recall and store, ripple storage and live-data queries
 * resolve an SV id through SvMap and pass the SV to base-class helpers.
 */
using System;
using System.Linq;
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
	/// <summary>
	/// This class is used to manage changes to the pan and output delay controls of an output channel.
	/// </summary>
	public class AutoOpPanObj : AutomationSurfaceObject
	{
		#region CONSTRUCTOR and SV Id Remapping
		/// <summary>
		/// Filled once in the constructor and read by every other method; a missing key yields a
		/// null SV from TryGetValue.
		/// </summary>
		public Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars> SvMap; // Map referencing GalritraSV ID for key value and Auto SV for value

		/// <summary>
		/// Each row gives the SV id, the value type that picks the AutoStateVars subclass, the XML
		/// tag and a replay scope; the constructor reads only the id, type and tag.
		/// </summary>
		static public cSvDataTable[] SvIdInitTable = new[]{	// Specification of Auto SV types to setup
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.Pan_State), 
			ST.SV_SWITCH_2W,					"PanState", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.Pan_LeftRightValue),		
			ST.SV_DEGREE,							"PanLeftRight", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.Pan_Width),			
			ST.SV_PERCENT,						"PanWidth", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.Mix_BalanceSV),		
			ST.SV_GAIN,							"PanBalance", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySV),					
			ST.SV_TIME,							"OutputDelaySV", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySV),					
			ST.SV_SWITCH_2W,							"OutputDelaySwSV", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),
			new cSvDataTable((ushort)((UInt32)StateVariableAutoIDs.AutoOpPanIDs.OutputDelayUnitsSV),					
			ST.SV_SWITCH_2W,							"OutputDelayUnitsSV", AutoStateVars.eAutomationReplaytypes.SV_REPLAY_AUDIO_PARAM,true),

		};

		/// <summary>
		/// Uses the same table-driven build as the gain trim object, except that each case only
		/// constructs the SV, adds it under the row's id and sets Parent; SvReplayMask is not
		/// assigned here.
		/// </summary>
		public AutoOpPanObj(DeviceManager dm, int channelIndex) : base(dm)
		{
			SvMap = new Dictionary<StateVariableAutoIDs.AutoOpPanIDs, AutoStateVars>();

			MyDeviceManager = dm;
			XmlAutoObjTag = "OutputPan";

			int   numberOfTables = SvIdInitTable.Length;		// No of SVs to register
			// Computed once and passed by ref to every SV constructor, so all SVs of this object
			// share one channel name.
			String name = getSystemOutputChannelNames((ushort)channelIndex);

			/*
			 * The following code populates the SvMap with the SV types 
			 * */
			try
			{
				for (int thisSvcloop = 0; thisSvcloop < numberOfTables; thisSvcloop++)
				{
					ushort thisSvtype = SvIdInitTable[thisSvcloop].AutoSvType;

	                // This switch has no SV_SWITCH_16W case, so a row of that type would fall to
	                // the default branch.
	                switch (thisSvtype)
						{
						case ST.SV_DEGREE:
							AutoStateVarsDegree newDegreeSV = new AutoStateVarsDegree(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newDegreeSV);
							newDegreeSV.Parent = this;
							break;
						case ST.SV_BYTE:
							AutoStateVarsByte newByteSV = new AutoStateVarsByte(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newByteSV);
							newByteSV.Parent = this;
							break;
						case ST.SV_FREQUENCY:
							AutoStateVarsFreq newFreqSV = new AutoStateVarsFreq(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newFreqSV);
							newFreqSV.Parent = this;
							break;
						case ST.SV_GAIN:
							AutoStateVarsGain newGainSV = new AutoStateVarsGain(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newGainSV);
							newGainSV.Parent = this;
							break;
						case ST.SV_PERCENT:
							AutoStateVarsPercentage newGpercentSV = new AutoStateVarsPercentage(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newGpercentSV);
							newGpercentSV.Parent = this;
							break;
						case ST.SV_Q:
							AutoStateVarsQ newQSV = new AutoStateVarsQ(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newQSV);
							newQSV.Parent = this;
							break;
						case ST.SV_SWITCH_2W:
							AutoStateVarsSwitch newSwitchSV = new AutoStateVarsSwitch(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newSwitchSV);
							newSwitchSV.Parent = this;
							break;
						case ST.SV_STRING:
							AutoStateVarsString newStringSV = new AutoStateVarsString(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newStringSV);
							newStringSV.Parent = this;
							break;
						case ST.SV_TIME:
							AutoStateVarsTime newTimeSV = new AutoStateVarsTime(SvIdInitTable[thisSvcloop].AutoXmlTag, ref name);
							SvMap.Add((StateVariableAutoIDs.AutoOpPanIDs)SvIdInitTable[thisSvcloop].AutoSvID, newTimeSV);
							newTimeSV.Parent = this;
							break;

						// A type with no case is logged and skipped, leaving that id without an SV
						// in SvMap.
						default:
							Logger.Write(string.Format("Invalid TYPE", new object[]{}), ClassSettings.Default.ProcessName);
							break;
					}
				}
			}
			catch (Exception e)
			{
				// An exception stops the loop; SVs already added stay in SvMap, later rows are
				// never built, and construction still completes.
				Logger.Write("CenterSurface Error in AutoOpPanObj");
				Logger.Write(string.Format("Exception {0}", e), ClassSettings.Default.ProcessName);
			}
		}
		#endregion

		#region Activate Assignments
		/// <summary>
		/// The first column is the number passed to SingleAudioLink and SubscribeTo, and the second
		/// is the SvMap key. The first four rows are the pan controls (state, left-right, width,
		/// balance), and ActivateAssignments starts at row 4 for high channel indexes, so these
		/// rows must stay ahead of the delay rows.
		/// </summary>
		static public UInt16[,] ChannelLinkData = new UInt16[,]{
			{449,
                (UInt16)StateVariableAutoIDs.AutoOpPanIDs.Pan_State},   // ele 8
			{441,
                (UInt16)StateVariableAutoIDs.AutoOpPanIDs.Pan_LeftRightValue},  // ele 0
			{442,
                (UInt16)StateVariableAutoIDs.AutoOpPanIDs.Pan_Width},  // ele 1
			{443,
                (UInt16)StateVariableAutoIDs.AutoOpPanIDs.Mix_BalanceSV},  // ele 2
			{594,       
                (UInt16)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySV},  // ele 9   output delay
			{593,       
                (UInt16)StateVariableAutoIDs.AutoOpPanIDs.OutputDelaySV},  // ele 10
			{595,       
                (UInt16)StateVariableAutoIDs.AutoOpPanIDs.OutputDelayUnitsSV},  // ele 11
			
			};

		public DeviceManager MyDeviceManager 
        {
			get;
			set; 
        }

		/// <summary>
		/// Fills the caller's message in place and returns it: source handle and server id come
		/// from the surface device manager, and the destination is the audio handle for this
		/// channel's output name. Each selected link row adds one link and subscribes its SV at
		/// that destination.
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

			int linkOffset = 0;
			// Channels at or past MaxOutputChannels + MaxMixChannels start at row 4, so of the
			// seven rows only the delay links 594, 593 and 595 are added and subscribed; lower
			// channels get all seven.
			if (channelIndex >= (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels))
				linkOffset = 4;
			for (Int32 i = linkOffset; i < NumOfLinks; i++)
			{
				bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i,0], this.Handle, ChannelLinkData[i,1]));

				AutoStateVars audioDataSourceSV;
				// A null SV here would make SubscribeTo throw, so each linked id needs an SV built
				// by the constructor.
				SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)ChannelLinkData[i,1], out audioDataSourceSV);
				audioDataSourceSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle);
			}

			return bulkAudioMessage;
		}
		#endregion

		#region Process Received data
		/// <summary>
		/// Always returns 0; parameter and bulk audio messages are decoded against the SV found by
		/// their SvParamID, and other types go to the base handler.
		/// </summary>
		public override ushort EntryPointMessage(Message message)
		{
			UInt16 SvDataID = 0x0000;

			try
			{
				// Handle messages
				switch (message.MessageType)
				{
					case Message.eMsgType.parameterDataMsg://8
						{
							// The cast to DataMsg throws for a mismatched object, and the catch
							// below reports that.
							DataMsg dataMessage = (DataMsg)message;
							SvDataID = dataMessage.SvParamID;
							AutoStateVars SenderSv;
							SvMap.TryGetValue((StateVariableAutoIDs.AutoOpPanIDs)SvDataID, out SenderSv);
							DecodeMessage(dataMessage, SenderSv);
						}
						break;	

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
				// Exceptions are reported and swallowed rather than passed to the caller.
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
			// The mask is passed through unchanged, so any filtering by replay scope happens in
			// the base routine.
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
		/// The UInt16 cast keeps only the low 16 bits of SvID, so 0x10009 maps to the same key as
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
		/// Passes the whole SvMap so that the base routine can match ripple parameters against this
		/// object's SVs.
		/// </summary>
		public override void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
		{
			StoreRippleData<StateVariableAutoIDs.AutoOpPanIDs>(SvMap, SourceParameterList, fileLocation, myCueMaster);
		}
		#endregion
	}
}
