/*
 * Builds and runs the automation state for one delay-effect unit. The constructor reads
 * SvIdInitTable and, for each row, creates a typed AutoStateVars chosen by the row's type code. It
 * stores that object in SvMap under the row's ID and makes this unit its parent.
 * ActivateAssignments needs that map to be filled first: for each ChannelLinkData row it adds an
 * audio link to a bulk subscription message and subscribes the SvMap entry keyed by the row's
 * second column. Incoming control and data messages are routed to an entry by their SvParamID, and
 * cue and library storage hand the whole SvMap to inherited helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritra;
using Galritra.Objects;
using Galritra.Messages;

using Microsoft.Practices.EnterpriseLibrary.Logging;



namespace Etype_CentreSurface
{
	/// <summary>
	/// One instance per delay channel; the channel index given to the constructor only shapes the
	/// label name, so two units built with the same index share a label.
	/// </summary>
	class AutoFxDelayUnitObj : AutomationSurfaceObject
	{
		/// <summary>
		/// Backing store for MyDeviceManager, set from the constructor argument.
		/// </summary>
		private DeviceManager m_DeviceManager;

		#region Ctor

		/// <summary>
		/// Any exception while filling SvMap is logged and swallowed, so a constructed unit can
		/// hold only the entries added before the failure.
		/// </summary>
		public AutoFxDelayUnitObj(DeviceManager dm, int channelIndex) : base(dm)
		{
			//Create the Dictionary for addressing the Automation leaf-objects
			SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds, AutoStateVars>();

			// Set before the table loop so that ActivateAssignments can later cast it to
			// CentreSurfaceDm.
			MyDeviceManager = dm;

			//Assign a name to this unit-object that is also used in XML files
			this.XmlAutoObjTag = "SingleFxDelay";

			//Get Property Table data from generated constant Table
			int AutoValuePropCount = SvIdInitTable.Length;

			// Pass the Channel's Text-Label-Name to the constructor of the AutoStateVars
			string ChannelTextLabelName = string.Format("{0}{1:D2}", FxDelayName, channelIndex + 1);

			// SvMap.Add throws on a duplicate ID; the catch below then stops the loop, leaving the
			// later rows without state variables.
			try
			{
				//Create each SV (of type StateVariable<>) on behalf of the corresponding data in the TableDataIndex
				for (int i = 0; i < AutoValuePropCount; i++)
				{

					// AutoSvType is stored as a ushort code and compared against SArrayEnum values
					// cast to int; a code with no matching case creates nothing and adds no key.
					switch (SvIdInitTable[i].AutoSvType)
					{
						case (int) SArrayEnum.BYTE:
						{
							// The same label variable is passed by reference to every entry, so
							// each state variable of this unit gets the channel label built above.
							AutoStateVarsByte autoVal = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);

							// Add the Value under its object ID into 'SvMap' object (being a Dictionary)
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							// The parent link lets each leaf state variable reach this unit
							// object.
							autoVal.Parent = this;
							break;
						}
						case (int) SArrayEnum.DEGREE:
						{
							AutoStateVarsDegree autoVal = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						case (int) SArrayEnum.PERCENT:
						{
							AutoStateVarsPercentage autoVal = new AutoStateVarsPercentage(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						case (int) SArrayEnum.RATIO:
						{
							AutoStateVarsRatio autoVal = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						case (int) SArrayEnum.FREQ:
						{
							AutoStateVarsFreq autoVal = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						case (int) SArrayEnum.GAIN:
						{
							AutoStateVarsGain autoVal = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						// GAINAUTO rows get the same AutoStateVarsGain class as GAIN rows; only
						// the table's type code differs.
						case (int) SArrayEnum.GAINAUTO:
						{
							AutoStateVarsGain autoVal = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						case (int) SArrayEnum.SWITCH:
						{
							AutoStateVarsSwitch autoVal = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						// String state variables start with both audio-side fields set to empty
						// strings instead of their default.
						case (int) SArrayEnum.DATA:
						{
							AutoStateVarsString autoVal = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName)
							{
								DataFromAudio = string.Empty,
								DataToAudio = string.Empty
							};
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
						// Both TempoBpm and MainDelayTime come through here as AutoStateVarsTime.
						case (int) SArrayEnum.TIME:
						{
							AutoStateVarsTime autoVal = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag,
								ref ChannelTextLabelName);
							StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvIdInitTable[i].AutoSvID;
							SvMap.Add(variableID, autoVal);

							autoVal.Parent = this;
							break;
						}
					}
				}

			}
			catch (Exception exc)
			{
				// Only the exception is logged, not which table row failed.
				Logger.Write("CenterSurface Error in AutoModulationbUnitObj");
				Logger.Write(string.Format("Exception {0}", exc),
					MelriRa.Properties.ClassSettings.Default.ProcessName);
			}
		}

		#endregion


		#region Properties

		/// <summary>
		/// Keys are the AutoSvID values from SvIdInitTable cast to FXDelayUnitIds; lookups in this
		/// class cast raw ushort IDs the same way.
		/// </summary>
		public Dictionary<StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds, AutoStateVars> SvMap;

		public DeviceManager MyDeviceManager {
			get { return m_DeviceManager; }
			set { m_DeviceManager = value; }
		}

		/// <summary>
		/// Row i pairs with row i of SvIdInitTable: column 0 is the channel ID sent in the audio
		/// link, column 1 is the SvMap key to subscribe. They are equal in every row except the
		/// ninth, where audio channel 16 maps to state variable 18 (GlobalDelay). Each column-1
		/// value has to match an AutoSvID in SvIdInitTable, because ActivateAssignments uses the
		/// looked-up entry without a null check.
		/// </summary>
		public static UInt16[,] ChannelLinkData = new ushort[13, 2]
		{
			{ 8, 8 }, 
			{ 1, 1 }, //Text
			{ 2, 2 },
			{ 3, 3 },
			{ 4, 4 },
			{ 5, 5 },
			{ 6, 6 },
			{ 7, 7 },
			{ 16, 18 },
			{ 10, 10 },
			{ 11, 11 },
			{ 12, 12 },
			{ 13, 13 }
		};

		//Initialise Table array
		public static cSvDataTable[] SvIdInitTable = new cSvDataTable[13]
		{
			new cSvDataTable(8, (ushort) SArrayEnum.SWITCH,"FxDelayPresetNumber", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(1, (ushort) SArrayEnum.DATA,"DelayName", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(2, (ushort) SArrayEnum.FREQ, "HS_FilterFreq", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(3, (ushort) SArrayEnum.GAIN,"HS_FilterGain", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(4, (ushort) SArrayEnum.SWITCH,"HS_FilterIn", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(5, (ushort) SArrayEnum.FREQ,"LS_FilterFreq", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(6, (ushort) SArrayEnum.GAIN,"LS_FilterGain", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(7, (ushort) SArrayEnum.SWITCH,"LS_FilterIn", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(18, (ushort) SArrayEnum.SWITCH,"GlobalDelay", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(10, (ushort) SArrayEnum.TIME,"TempoBpm", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(11, (ushort) SArrayEnum.RATIO, "TempoFactor", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(12, (ushort) SArrayEnum.TIME, "MainDelayTime", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(13, (ushort) SArrayEnum.PERCENT, "FeedBackPercentage", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true)
		};

		#endregion



		#region Functions

		/// <summary>
		/// Adds 13 links to the caller's message, one per ChannelLinkData row, and returns that
		/// same message object, with its handles and server ID set, for further use or sending.
		/// </summary>
		public Galritra.Messages.BulkAudioSubscriptionMsg ActivateAssignments(int Index, Galritra.Messages.BulkAudioSubscriptionMsg bulkAudioMessage)
		{
			// This cast throws if the unit was built with a DeviceManager that is not a
			// CentreSurfaceDm.
			CentreSurfaceDm dm = (CentreSurfaceDm) MyDeviceManager;

			int AudSubs = ChannelLinkData.GetLength(0);
			// Built the same way as the constructor's label, so with Index 4 the suffix is "05";
			// the audio handle lookup therefore names the same unit the state variables were
			// labelled with.
			string myName = string.Format("{0}{1:D2}", FxDelayName, Index + 1);

			for (int i = 0; i < AudSubs; i++) //for every audio subscribtion
			{
				// Handles and server ID are reassigned on every pass but get the same values each
				// time, so the message ends with one source and one destination for all links.
				bulkAudioMessage.SrcHandle = dm.Handle;
				bulkAudioMessage.DestHandle = dm.GetAudioHandle(myName);
				bulkAudioMessage.SourceServerID = MyDeviceManager.DeviceServerID;
				// Example for the ninth row: the link carries channel 16 toward this unit's handle
				// and local ID 18.
				bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));
				AutoStateVars asv;
				SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds)ChannelLinkData[i, 1], out asv);
				// Each state variable subscribes to the audio-side channel ID from column 0 at the
				// destination handle, using the client-local server ID.
				asv.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.ClientLocal);
			}
			return bulkAudioMessage;
		}

		/// <summary>
		/// Routes a message by type. Control and data messages go to the SvMap entry named by
		/// SvParamID, and every other type goes to the base handler. It returns 0 in every case,
		/// including after an error.
		/// </summary>
		public override ushort EntryPointMessage(Message message)
		{
			ushort ID = 0;
			try
			{
				switch (message.MessageType)
				{
					case Message.eMsgType.ControlMsg:
					{
						ID = message.SvParamID;
						AutoStateVars autoVal;
						// An unknown SvParamID leaves autoVal null, and DecodeMessage is still
						// called with it.
						SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) ID, out autoVal);
						this.DecodeMessage(message, autoVal);
						break;
					}
					case Message.eMsgType.DataMsg:
					{
						// A message typed DataMsg must be a DataMsg instance; otherwise the cast
						// throws and the catch below reports it.
						DataMsg dataMessage = (DataMsg) message;
						ID = dataMessage.SvParamID;
						AutoStateVars autoVal;
						SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) ID, out autoVal);
						this.DecodeMessage(dataMessage, autoVal);
						break;
					}
					default:
						this.AutoEntryPointMessage(message);
						break;
				}
			}
			catch (Exception exc)
			{
				// Errors from decoding or from the cast are reported here rather than passed to
				// the caller.
				Globals.ReportMsgError(exc);
			}
			return 0;
		}

		/// <summary>
		/// Returns null when SvNumber is not a key in SvMap, because TryGetValue sets the out value
		/// to its default.
		/// </summary>
		public override AutoStateVars getAutoSV(ushort SvNumber)
		{
			AutoStateVars asv;
			SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXDelayUnitIds) SvNumber, out asv);

			return asv;
		}

		/// <summary>
		/// The argument array carries the cue location and replay scope mask, which differs in
		/// length and content from the three-item array RecallLibraryItem builds for the same
		/// helper.
		/// </summary>
		public void RecallCue(string cueLocation, ulong replayScopeMask)
		{
			RecallCueData(SvMap, new object[] {cueLocation, replayScopeMask});
		}

		/// <summary>
		/// Saves every state variable in SvMap under the DelayCue channel type.
		/// </summary>
		public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
		{
			StoreCueItem(saveType, SvMap, SharedResources.StaticCueData.ChannelType.DelayCue);
		}

		/// <summary>
		/// elementName may be null and is still passed as the third array item.
		/// </summary>
		public void RecallLibraryItem(string fileLocation, string fileName, string elementName = null)
		{
			RecallCueData(SvMap, new object[] {fileLocation, fileName, elementName});
		}

		public void StoreLibraryItem(string fileLocation, string fileNameStem, string fxElementName = null)
		{
			// The channel type passed here is DelayCue, the same as StoreCue passes.
			StoreLibraryItem(SvMap, SharedResources.StaticCueData.ChannelType.DelayCue, fileLocation, fileNameStem, fxElementName);
		}
		#endregion

	}
}
