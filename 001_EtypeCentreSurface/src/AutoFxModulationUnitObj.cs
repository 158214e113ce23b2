/*
 * Builds and runs the automation state for one modulation-effect unit. The constructor reads
 * SvIdInitTable and, for each row, creates a typed AutoStateVars chosen by the row's type code. It
 * keys that object in SvMap by the row's ID and makes this unit its parent. ActivateAssignments
 * depends on that map: for each ChannelLinkData row it adds an audio link to a bulk subscription
 * message and subscribes the SvMap entry keyed by the row's second column. Control and data
 * messages reach an entry by SvParamID, while cue and library storage pass the whole SvMap to
 * inherited helpers.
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
	/// One instance per modulation channel; the channel index only shapes the label name used by
	/// its state variables.
	/// </summary>
	class AutoFxModulationUnitObj : AutomationSurfaceObject
	{
		/// <summary>
		/// Backing store for MyDeviceManager, set from the constructor argument.
		/// </summary>
		private DeviceManager m_DeviceManager;

		#region Ctor

		/// <summary>
		/// Exceptions while filling SvMap are logged and swallowed, so the map may hold only the
		/// rows added before a failure.
		/// </summary>
		public AutoFxModulationUnitObj(DeviceManager dm, int channelIndex) : base(dm)
		{
			//Create the Dictionary for addressing the Automation leaf-objects
			SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds, AutoStateVars>();

			// Stored before the loop; ActivateAssignments later casts it to CentreSurfaceDm.
			MyDeviceManager = dm;

			//Assign a name to this unit-object that is also used in XML files
			this.XmlAutoObjTag = "SingleFxModulation";

			//Get Property Table data from generated constant Table
			int AutoValuePropCount = SvIdInitTable.Length;

			// Pass the Channel's Text-Label-Name to the constructor of the AutoStateVars
			string ChannelTextLabelName = string.Format("{0}{1:D2}", FxModulationName, channelIndex + 1);

			// A duplicate AutoSvID makes SvMap.Add throw, and the catch below then ends the loop
			// for the remaining rows.
			try
			{
				//Create each SV (of type StateVariable<>) on behalf of the corresponding data in the TableDataIndex
				for (int i = 0; i < AutoValuePropCount; i++)
				{
					// A type code with no case here, such as PERCENT, produces no state variable
					// and no SvMap key.
					switch (SvIdInitTable[i].AutoSvType)
					{
						case (int)SArrayEnum.BYTE:
							{
								// The shared label variable is passed by reference to each entry,
								// so all of them receive this unit's channel label.
								AutoStateVarsByte autoVal = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);

								// Add the Value under its object ID into 'SvMap' object (being a Dictionary)
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								// Parent links the leaf state variable back to this unit object.
								autoVal.Parent = this;
								break;
							}
						case (int)SArrayEnum.DEGREE:
							{
								AutoStateVarsDegree autoVal = new AutoStateVarsDegree(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
						case (int)SArrayEnum.RATIO:
							{
								// Speed and Intensity both come through here as ratio state
								// variables.
								AutoStateVarsRatio autoVal = new AutoStateVarsRatio(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
						case (int)SArrayEnum.FREQ:
							{
								AutoStateVarsFreq autoVal = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
						case (int)SArrayEnum.GAIN:
							{
								AutoStateVarsGain autoVal = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
						// GAINAUTO rows use the same AutoStateVarsGain class as GAIN rows.
						case (int)SArrayEnum.GAINAUTO:
							{
								AutoStateVarsGain autoVal = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
						case (int)SArrayEnum.SWITCH:
							{
								AutoStateVarsSwitch autoVal = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
						case (int)SArrayEnum.DATA:
							{
								// String state variables start with empty audio-side strings
								// instead of their default.
								AutoStateVarsString autoVal = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName) { DataFromAudio = string.Empty, DataToAudio = string.Empty };
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
						case (int)SArrayEnum.TIME:
							{
								// Only ModulationPreDelay uses this time type in the current
								// table.
								AutoStateVarsTime autoVal = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref ChannelTextLabelName);
								StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds variableID = (StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)SvIdInitTable[i].AutoSvID;
								SvMap.Add(variableID, autoVal);

								autoVal.Parent = this;
								break;
							}
					}
				}

			}
			catch (Exception exc)
			{
				Logger.Write("CenterSurface Error in AutoModulationbUnitObj");
				Logger.Write(string.Format("Exception {0}", exc),
					MelriRa.Properties.ClassSettings.Default.ProcessName);
			}
		}
		#endregion


		#region Properties

		/// <summary>
		/// Keys are AutoSvID values cast to FXModulationUnitIds; getAutoSV and the message handlers
		/// cast incoming ushort IDs the same way.
		/// </summary>
		public Dictionary<StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds, AutoStateVars> SvMap;

		public DeviceManager MyDeviceManager
		{
			get { return m_DeviceManager; }
			set { m_DeviceManager = value; }
		}

		/// <summary>
		/// Row i lines up with row i of SvIdInitTable: column 0 is the audio-side channel ID and
		/// column 1 the SvMap key, and here both are equal in all 11 rows. Every column-1 value
		/// must exist as an AutoSvID, since ActivateAssignments subscribes the looked-up entry
		/// without a null check.
		/// </summary>
		public static UInt16[,] ChannelLinkData = new ushort[11, 2] { 
		{ 9, 9 }, 
		{ 1, 1 }, //Text
		{ 8, 8 },
		{ 2, 2 },
		{ 3, 3 }, 
		{ 4, 4 }, 
		{ 5, 5 }, 
		{ 6, 6 }, 
		{ 7, 7 }, 
		{ 11, 11 },
		{ 12, 12 }
		};

		//Initialise Table array
		public static cSvDataTable[] SvIdInitTable = new cSvDataTable[11]
		{
			new cSvDataTable(9, (ushort) SArrayEnum.SWITCH,"FxModulationPresetNumber", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(1, (ushort) SArrayEnum.DATA,"ModulationName", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(8, (ushort) SArrayEnum.TIME, "ModulationPreDelay", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(2, (ushort) SArrayEnum.FREQ, "HS_FilterFreq", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(3, (ushort) SArrayEnum.GAIN,"HS_FilterGain", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(4, (ushort) SArrayEnum.SWITCH,"HS_FilterIn", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(5, (ushort) SArrayEnum.FREQ,"LS_FilterFreq", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(6, (ushort) SArrayEnum.GAIN,"LS_FilterGain", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(7, (ushort) SArrayEnum.SWITCH,"LS_FilterIn", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(11, (ushort) SArrayEnum.RATIO,"Speed", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true),
			new cSvDataTable(12, (ushort) SArrayEnum.RATIO,"Intensity", AutoStateVars.eAutomationReplaytypes.PrestoreCues, true)

		};

		#endregion

		#region Functions

		/// <summary>
		/// Adds 11 links to the caller's message, one per ChannelLinkData row, subscribes the
		/// matching state variables, and returns that same message.
		/// </summary>
		public Galritra.Messages.BulkAudioSubscriptionMsg ActivateAssignments(int Index, Galritra.Messages.BulkAudioSubscriptionMsg bulkAudioMessage)
		{
			// This cast throws if the unit's DeviceManager is not a CentreSurfaceDm.
			CentreSurfaceDm dm = (CentreSurfaceDm) MyDeviceManager;

			int AudSubs = ChannelLinkData.GetLength(0);
			// Matches the constructor's label format, so with Index 0 the suffix is "01" and the
			// audio handle lookup names the same unit.
			string myName = string.Format("{0}{1:D2}", FxModulationName, Index + 1);

			for (int i = 0; i < AudSubs; i++) //for every audio subscribtion
			{
				// Reassigned on each pass with the same values, so all links share one source and
				// destination.
				bulkAudioMessage.SrcHandle = dm.Handle;
				bulkAudioMessage.DestHandle = dm.GetAudioHandle(myName);
				bulkAudioMessage.SourceServerID = MyDeviceManager.DeviceServerID;
				bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));
				AutoStateVars asv;
				SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds)ChannelLinkData[i, 1], out asv);
				// Subscribes the state variable to its audio-side channel ID at the destination
				// handle on the client-local server ID.
				asv.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.ClientLocal);
			}
			return bulkAudioMessage;
		}

		/// <summary>
		/// Routes control and data messages to the SvMap entry for SvParamID and every other type
		/// to the base handler, then returns 0 whether or not handling failed.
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
						// An unknown SvParamID gives a null autoVal, which is still passed to
						// DecodeMessage.
						SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds) ID, out autoVal);
						this.DecodeMessage(message, autoVal);
						break;
					}
					case Message.eMsgType.DataMsg:
					{
						// The cast throws if a DataMsg-typed message is some other class, and the
						// catch below reports it.
						DataMsg dataMessage = (DataMsg) message;
						ID = dataMessage.SvParamID;
						AutoStateVars autoVal;
						SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds) ID, out autoVal);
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
				// Handling errors stop here and are not passed to the caller.
				Globals.ReportMsgError(exc);
			}
			return 0;
		}

		/// <summary>
		/// Returns null for an SvNumber that is not in SvMap.
		/// </summary>
		public override AutoStateVars getAutoSV(ushort SvNumber)
		{
			AutoStateVars asv;
			SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.FXModulationUnitIds) SvNumber, out asv);

			return asv;
		}

		/// <summary>
		/// The two-item array of cue location and scope mask is what sets this apart from
		/// RecallLibraryItem's three-item array passed to the same helper.
		/// </summary>
		public void RecallCue(string cueLocation, ulong replayScopeMask)
		{
			RecallCueData(SvMap, new object[] {cueLocation, replayScopeMask});
		}

		/// <summary>
		/// Saves all of SvMap under the ModulationCue channel type.
		/// </summary>
		public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
		{
			StoreCueItem(saveType, SvMap, SharedResources.StaticCueData.ChannelType.ModulationCue);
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
			// Stores under channel type ModulationCue, as StoreCue does.
			StoreLibraryItem(SvMap, SharedResources.StaticCueData.ChannelType.ModulationCue, fileLocation, fileNameStem, fxElementName);
		}

		#endregion


	}
}
