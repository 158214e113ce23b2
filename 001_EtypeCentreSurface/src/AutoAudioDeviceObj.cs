/*
 * Keeps the automation state variables (SVs) of the audio device and moves them between server
 * messages, cue files and audio channel assignments. The constructor walks SvIdInitTable once. For
 * each entry whose type has a case, it creates one typed AutoStateVars and registers it in
 * RecallSvMap, and also in StoreSvMap unless its ID lies in the channel mode range 243–307.
 * Message routing, getAutoSV, GetLiveData, GetInputChannelMode and RecallCue read RecallSvMap,
 * while StoreCue and StoreRippleData take StoreSvMap. ActivateAssignments filters the rows of
 * ChannelLinkData by MaxOutputChannels and sends the rest as one assignment set or one bulk
 * message. A bus name filter set by SetSelectedBusNameFilters is used by the next RecallCue and
 * then cleared.
 */
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Reflection;
using static Galritra.Objects.AutoStateVars;
using static Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using static SharedResources.StaticCueData;

namespace Etype_CentreSurface
{
	/// <summary>
	/// Holds the two SV maps, the assignment table and the SV definition table. The decoding and
	/// file work is done by helpers such as DecodeMessage, RecallCueData, StoreCueItem and
	/// GetAudioDataFromSV, which are called unqualified and receive these maps or single SVs as
	/// arguments.
	/// </summary>
	public class AutoAudioDeviceObj : AutomationSurfaceObject
	{
		/// <summary>
		/// XML tags for the five brightness SVs 238–242 in SvIdInitTable. These are the only tags
		/// there not written as literals, so changing a constant changes the AutoXmlTag those
		/// entries carry and that GetAutoXmlTagFromSVid returns.
		/// </summary>
		private const string STR_MasterBrightness = "MasterBrightness";
		private const string STR_MetersBrightness = "MetersBrightness";
		private const string STR_ScreenBrightness = "ScreenBrightness";
		private const string STR_SurfaceBrightness = "SurfaceBrightness";
		private const string STR_LampBrightness = "LampBrightness";

		// range of the channel mode SVs that are kept out of the cue store
		private const ushort SvChannelModeFirst = 243;
		/// <summary>
		/// Both bounds are inclusive, giving 65 IDs, which are exactly the IpChannelMode_001_002 to
		/// IpChannelMode_129_130 entries of SvIdInitTable. The constructor keeps them in
		/// RecallSvMap but leaves them out of StoreSvMap.
		/// </summary>
		private const ushort SvChannelModeLast = 307;
		// block SV holding the input modes of all channels
		private const ushort SvChannelModeBlock = 308;

		// columns of ChannelLinkData
		private const int InputColumn = 0;
		/// <summary>
		/// Each ChannelLinkData row is an {input, output} pair read through these two indexes.
		/// TestActivateAssignments judges a row only by its input value. ActivateAssignments passes
		/// both values, in this order, to the assignment or link it builds.
		/// </summary>
		private const int OutputColumn = 1;

		/// <summary>
		/// Backing field for MyDeviceManager. The constructor sets it to the same manager it hands
		/// to the base constructor, and ActivateAssignments reads it back.
		/// </summary>
		private DeviceManager m_DeviceManager;

		// Table of all SVs for this object: Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoAudioDevice -> Galritra.Objects.AutoStateVars
		public Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> RecallSvMap;
		// Table of all SVs capable of store/recall: Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoAudioDevice -> Galritra.Objects.AutoStateVars
		public Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> StoreSvMap;
		/// <summary>
		/// Table used to Activate or Deactivate all Assignments in Audio Channel
		/// </summary>
		public static ushort[,] ChannelLinkData = new ushort[,] {
                    {0, 0},
                    // monitor inputs
                    {133, 1}, {134, 2}, {135, 3}, {136, 4}, {137, 5}, {138, 6},
                    {139, 7}, {140, 8}, {141, 9}, {142, 10}, {143, 11}, {144, 12},
                    {145, 13}, {146, 14}, {147, 15}, {148, 16}, {149, 17}, {150, 18},
                    {151, 19}, {152, 20}, {153, 21}, {154, 22}, {155, 23}, {156, 24},
                    {157, 25}, {158, 26}, {159, 27}, {160, 28}, {161, 29}, {162, 30},
                    {163, 31}, {164, 32}, {165, 33}, {166, 34}, {167, 35}, {168, 36},
                    {169, 37}, {170, 38}, {171, 39}, {172, 40}, {173, 41}, {174, 42},
                    {175, 43}, {176, 44}, {177, 45}, {178, 46}, {179, 47}, {180, 48},
                    {181, 49}, {182, 50}, {183, 51}, {184, 52}, {185, 53}, {186, 54},
                    {187, 55}, {188, 56}, {189, 57}, {190, 58}, {191, 59}, {192, 60},
                    {193, 61}, {194, 62},

                    {274, 197}, {275, 198}, {276, 199}, {277, 200}, {278, 201}, {279, 202},
                    {280, 203}, {281, 204}, {282, 205}, {283, 206}, {284, 207}, {285, 208},
                    {286, 209}, {287, 210}, {288, 211}, {289, 212}, {290, 213}, {291, 214},
                    {292, 215}, {293, 216}, {294, 217}, {295, 218}, {296, 219}, {297, 220},
                    {298, 221}, {299, 222}, {300, 223}, {301, 224}, {302, 225}, {303, 226},
                    {304, 227},
                    {370, 228}, {371, 229}, {372, 230},

                    {205, 71}, {206, 72}, {207, 73}, {208, 74}, {209, 75}, {210, 76},
                    {211, 77}, {212, 78}, {213, 79}, {214, 80}, {215, 81}, {216, 82},
                    {217, 83}, {218, 84}, {219, 85}, {220, 86}, {221, 87}, {222, 88},
                    {223, 89}, {224, 90}, {225, 91}, {226, 92}, {227, 93}, {228, 94},
                    {229, 95}, {230, 96}, {231, 97}, {232, 98}, {233, 99}, {234, 100},
                    {235, 101}, {236, 102}, {237, 103}, {238, 104}, {239, 105}, {240, 106},
                    {241, 107}, {242, 108}, {243, 109}, {244, 110}, {245, 111}, {246, 112},
                    {247, 113}, {248, 114}, {249, 115}, {250, 116}, {251, 117}, {252, 118},
                    {253, 119}, {254, 120}, {255, 121}, {256, 122}, {257, 123}, {258, 124},
                    {259, 125}, {260, 126}, {261, 127}, {262, 128}, {263, 129}, {264, 130},
                    {265, 131}, {266, 132},
                    {269, 133}, {270, 134}, {271, 135}, {272, 137}, {273, 138},
                    {111, 238}, {108, 239}, {109, 240}, {110, 241}, {112, 242},

                    {413, 243}, {414, 244}, {415, 245}, {416, 246}, {417, 247}, {418, 248},
                    {419, 249}, {420, 250}, {421, 251}, {422, 252}, {423, 253}, {424, 254},
                    {425, 255}, {426, 256}, {427, 257}, {428, 258}, {429, 259}, {430, 260},
                    {431, 261}, {432, 262}, {433, 263}, {434, 264}, {435, 265}, {436, 266},
                    {437, 267}, {438, 268}, {439, 269}, {440, 270}, {441, 271}, {442, 272},
                    {443, 273}, {444, 274}, {445, 275}, {446, 276}, {447, 277}, {448, 278},
                    {449, 279}, {450, 280}, {451, 281}, {452, 282}, {453, 283}, {454, 284},
                    {455, 285}, {456, 286}, {457, 287}, {458, 288}, {459, 289}, {460, 290},
                    {461, 291}, {462, 292}, {463, 293}, {464, 294}, {465, 295}, {466, 296},
                    {467, 297}, {468, 298}, {469, 299}, {470, 300}, {471, 301}, {472, 302},
                    {473, 303}, {474, 304}, {475, 305}, {476, 306}, {477, 307}, {478, 308},
                    {601, 318}, {602, 317}, {607, 320}, {620, 321},
         };
		//---------------------------------------
		//---------------------------------------
		public DeviceManager MyDeviceManager
		{
			get { return m_DeviceManager; }
			// The manager can be replaced after construction. ActivateAssignments casts whatever
			// is stored here to CentreSurfaceDm, so a manager of another type makes that cast
			// throw InvalidCastException, and a null manager fails when its members are first
			// read.
			set { m_DeviceManager = value;  }
		}

		/// <summary>
		/// Constructor, SvIdInitTable -> { (SV ID) -> parameter } conversion table
		/// </summary>
		/// <param name="dm">Device Manager</param>
		public AutoAudioDeviceObj(DeviceManager dm) : base(dm)
		{
			// Both maps are keyed by the AutoAudioDevice enum. Casting a ushort ID to an enum
			// always succeeds in C#, even for values the enum does not name, so every table ID can
			// become a key.
			RecallSvMap = new Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars>();
			StoreSvMap = new Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars>();

			// dm is already typed DeviceManager, so this as-cast yields the same reference, and it
			// is null only when dm itself is null.
			MyDeviceManager = dm as DeviceManager;

			// Same device name that each SV constructor below receives by ref and that
			// ActivateAssignments uses as the source device of its assignments.
			XmlAutoObjTag = Globals.STR_AudioDeviceName;

			bool CueStoreState = false;
			// SvIdInitTable is a static field, so it is initialised before any instance
			// constructor runs, even though it is declared at the end of the class.
			int tabsize = SvIdInitTable.Length;
			// The whole loop sits in one try. If any entry throws, the loop stops and the error is
			// logged. The object is still constructed, but only the entries before the failing one
			// are in the maps.
			try
			{
				for (int tableindex = 0; tableindex < tabsize; tableindex++)
				{
					// enable cue-store
					ushort SvNr = SvIdInitTable[tableindex].AutoSvID;
					// Reset for every entry so that the previous entry's decision never carries
					// over.
					CueStoreState = false;
					// Inclusive test. For example, ID 243 or 307 stays out of the cue store, while
					// 242 (LampBrightness) and 308 (ChannelModeBlockData) are stored. Only the
					// per-pair channel mode SVs are excluded; block SV 308, which holds the modes
					// of all channels, is still stored.
					if (((SvNr >= SvChannelModeFirst)
							&& (SvNr <= SvChannelModeLast)))
					{
						// set to false for the channel mode selection resources that have been shuffled around to avoid FLEX color changes
						CueStoreState = false;
					}
					else
					{
						// everything else with included in UI cue store
						CueStoreState = true;
					}
					// Every case does the same steps for its own SV class: build it with the
					// table's XML tag, copy ReplayScope into SvReplayMask, set Parent to this
					// object, add it to RecallSvMap, and add it to StoreSvMap when CueStoreState
					// is true. A type without a case falls to default and is registered nowhere.
					switch (SvIdInitTable[tableindex].AutoSvType)
					{
						case (ushort)SvIdType.SVT_BLOCK:
							// The block entries in the table are 308 (ChannelModeBlockData), 318,
							// 320 and 321; only these get data buffers.
							AutoStateVarsBlock svb = new AutoStateVarsBlock(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							// expected count of data for the audio version
							svb.DataFromAudio = new Byte[2];
							// Each block SV starts with two zero bytes in each direction.
							// GetInputChannelMode reads DataToAudio of SV 308, so how many
							// channels it can answer depends on this length until the array is
							// replaced.
							svb.DataToAudio = new Byte[2];
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)svb).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)svb).Parent = this;
							// Dictionary.Add throws ArgumentException when the key already exists,
							// so each AutoSvID may appear only once in SvIdInitTable. A repeated
							// ID ends the loop through the catch below.
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svb);
							// An SV with CueStoreState false stays reachable for messages, lookups
							// and RecallCue, but is not passed to StoreCue or StoreRippleData.
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svb);
							}
							break;
						case (ushort)SvIdType.SVT_BYTE:
							// Same steps as the block case, but without data buffers; the
							// remaining cases below follow the same pattern.
							AutoStateVarsByte sv = new AutoStateVarsByte(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)sv).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)sv).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)sv);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)sv);
							}
							break;
						case (ushort)SvIdType.SVT_FREQ:
							AutoStateVarsFreq svf = new AutoStateVarsFreq(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)svf).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)svf).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svf);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svf);
							}
							break;
						case (ushort)SvIdType.SVT_GAIN:
							AutoStateVarsGain svgn = new AutoStateVarsGain(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)svgn).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)svgn).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svgn);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svgn);
							}
							break;
						case (ushort)SvIdType.SVT_Q:
							AutoStateVarsQ svq = new AutoStateVarsQ(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)svq).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)svq).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svq);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svq);
							}
							break;
						case (ushort)SvIdType.SVT_SWITCH:
							// Switch entries in the table are the bus widths 197–231, the bus
							// control modes 71–140, the channel modes 243–307 and the custom layer
							// switch 317.
							AutoStateVarsSwitch sws = new AutoStateVarsSwitch(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)sws).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)sws).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)sws);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)sws);
							}
							break;
						case (ushort)SvIdType.SVT_STRING:
							// String entries are the console type string at ID 0 and the bus names
							// 1–62. The bus names are the SVs that filterOutBusNames can drop from
							// a recall.
							AutoStateVarsString sstr = new AutoStateVarsString(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)sstr).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)sstr).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)sstr);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)sstr);
							}
							break;
						case (ushort)SvIdType.SVT_TIME:
							AutoStateVarsTime svt = new AutoStateVarsTime(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)svt).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)svt).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svt);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svt);
							}
							break;
						case (ushort)SvIdType.SVT_PERCENTAGE:
							// Percentage entries are the five brightness SVs 238–242 named by the
							// constants at the top of the class.
							AutoStateVarsPercentage svp = new AutoStateVarsPercentage(SvIdInitTable[tableindex].AutoXmlTag, ref Globals.STR_AudioDeviceName);
							SvNr = SvIdInitTable[tableindex].AutoSvID;
							((AutoStateVars)svp).SvReplayMask = SvIdInitTable[tableindex].ReplayScope;
							((AutoStateVars)svp).Parent = this;
							RecallSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svp);
							if (CueStoreState)
							{
								StoreSvMap.Add((AutoAudioDevice)SvNr, (AutoStateVars)svp);
							}
							break;
						// An entry whose type has no case gets no SV object. getAutoSV,
						// GetLiveData and message routing then find nothing for its ID, although
						// GetAutoXmlTagFromSVid still returns its tag from SvIdInitTable.
						default:
							// leave recall and store out
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// Two log entries: a fixed marker line, then the exception text under the process
				// name from ClassSettings.
				Logger.Write("CenterSurface Error in AutoAudioDeviceObj");
				Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
			}
		}
		//---------------------------------------
		/// <summary>
		/// Test and skip if we need to, can happen for 24/48 and 30/56 configurations
		/// </summary>
		/// <param name="skipit">set to true when the assignment must be skipped</param>
		/// <param name="linkIndex">assinment index</param>
		private static void TestActivateAssignments(ref bool skipit, int linkIndex)
		{
			// Only the input column is judged. skipit is only ever set to true here and never
			// cleared, so the caller must reset it before each call. For a MaxOutputChannels value
			// without a branch below, no row is skipped.
			ushort input = ChannelLinkData[linkIndex, InputColumn];
			// In every branch, the monitor rows kept from 133 on equal the channel count, and so
			// do the rows kept from 205 on. The rows kept from 274 on are half the channel count.
			// For 24 channels, inputs 133–156 (outputs 1–24), 274–285 (12 rows) and 205–228 (24
			// rows) stay. Any row whose input is 157–194, 286–304 or 229–266 goes, including rows
			// such as {243, 109}, because only the input value is tested.
			if (MaxOutputChannels == 24)
			{
				if ((input >= 157) && (input <= 194))
					skipit = true;
				if ((input >= 286) && (input <= 304))
					skipit = true;
				if ((input >= 229) && (input <= 266))
					skipit = true;
			}
			else if (MaxOutputChannels == 30)
			{
				// For 30 channels, inputs 133–162 (30 rows), 274–288 (15 rows) and 205–234 (30
				// rows) stay. For example, row {163, 31} is the first monitor row dropped.
				if ((input >= 163) && (input <= 194))
					skipit = true;
				if ((input >= 289) && (input <= 304))
					skipit = true;
				if ((input >= 235) && (input <= 266))
					skipit = true;
			}
			else if (MaxOutputChannels == 48)
			{
				// For 48 channels, inputs 133–180 (48 rows), 274–297 (24 rows) and 205–252 (48
				// rows) stay. For example, row {298, 221} is dropped.
				if ((input >= 181) && (input <= 194))
					skipit = true;
				if ((input >= 298) && (input <= 304))
					skipit = true;
				if ((input >= 253) && (input <= 266))
					skipit = true;
			}
			else if (MaxOutputChannels == 54)
			{
				// For 54 channels, inputs 133–186 (54 rows), 274–300 (27 rows) and 205–258 (54
				// rows) stay before the single-value checks below.
				if ((input >= 187) && (input <= 194))
					skipit = true;
				if ((input >= 301) && (input <= 304))
					skipit = true;
				if ((input >= 259) && (input <= 266))
					skipit = true;
				// On top of the ranges, 54 channels also drops the rows with input 269, 270, 271,
				// 370 or 371. For example, {370, 228} is dropped while {372, 230} and {272, 137}
				// stay.
				if ((input == 269)
					|| (input == 270)
					|| (input == 271)
					|| (input == 370)
					|| (input == 371)
					|| (input == 197)
					|| (input == 198)
					|| (input == 199))
					skipit = true;
			}
			else if (MaxOutputChannels == 56)
			{
				// For 56 channels, inputs 133–188 (56 rows), 274–301 (28 rows) and 205–260 (56
				// rows) stay; no single values are dropped.
				if ((input >= 189) && (input <= 194))
					skipit = true;
				if ((input >= 302) && (input <= 304))
					skipit = true;
				if ((input >= 261) && (input <= 266))
					skipit = true;
			}
			else if (MaxOutputChannels == 62)
			{
				// For 62 channels, no range is cut, so all monitor rows 133–194, 274–304 and
				// 205–266 stay. Only the same single inputs as in the 54 case are dropped, for
				// example {269, 133}, {271, 135} and {371, 229}.
				if ((input == 269)
					|| (input == 270)
					|| (input == 271)
					|| (input == 370)
					|| (input == 371)
					|| (input == 197)
					|| (input == 198)
					|| (input == 199))
					skipit = true;
			}
		}
		//----------------------------------------
		/// <summary>
		/// Standard activation of cross device assignments for this object
		/// </summary>
		public void ActivateAssignments()
		{
			// Throws InvalidCastException when the stored manager is not a CentreSurfaceDm. Both
			// branches need its SingleAssignments flag or its handles and server ID.
			CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;
			//
			// multiple signals configured
			// We use message because might be several assignment sets on Audio 
			// depending on number of signals we have to move
			//
			bool skipit;
			// Both branches run the same row filter over the whole table and differ only in how
			// the result is sent: one AssignmentSet activated once, or one
			// BulkAudioSubscriptionMsg sent once.
			if (dm.SingleAssignments)
			{
				AssignmentSet linkSet = new AssignmentSet(Globals.STR_AudioDeviceName, MyDeviceManager);
				// The row count includes the leading {0, 0} row, which no skip range matches, so
				// that row is always added.
				int linkSize = ChannelLinkData.GetLength(0);
				for (int n = 0; n < linkSize; n++)
				{
					// Must be cleared on every row because TestActivateAssignments can only set
					// it.
					skipit = false;
					TestActivateAssignments(ref skipit, n);
					if (skipit == false)
						linkSet.AddAssignment(Globals.STR_AudioDeviceName, Globals.STR_AudioRackName, ChannelLinkData[n, InputColumn], ChannelLinkData[n, OutputColumn]);
				}
				// Activated once after all rows are added, so the whole filtered table goes out as
				// one set.
				linkSet.ActivateSet();
			}
			else
			{
				//
				// Send bulk message
				//
				int linkSize = ChannelLinkData.GetLength(0);
				// The source is the manager's own handle, the destination is the handle the
				// manager returns for the audio rack name, and the message carries the manager's
				// server ID.
				BulkAudioSubscriptionMsg msg = new BulkAudioSubscriptionMsg()
				{
					SrcHandle = ((BaseObject)dm).Handle,
					DestHandle = dm.GetAudioHandle(Globals.STR_AudioRackName),
					SourceServerID = dm.DeviceServerID,
				};
				for (int n = 0; n < linkSize; n++)
				{
					// Cleared on every row for the same reason as in the assignment branch.
					skipit = false;
					TestActivateAssignments(ref skipit, n);
					// Unlike the assignment branch, which names both devices by string, each link
					// carries this object's handle between the input and output values.
					if (skipit == false)
						msg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[n, InputColumn], this.Handle, ChannelLinkData[n, OutputColumn]));
				}
				// The bulk message is sent once, after every kept row has been added to it.
				dm.DmSendMessage(msg);
			}
		}
		//---------------------------------------
		//---------------------------------------
		// Handle messages from Server for Audio Data Device
		//---------------------------------------
		public override ushort EntryPointMessage(Message message)
		{
			AutoStateVars stateVariable;

			try
			{
				// SV server updates and LCD text both carry an SV ID in SvParamID and go through
				// the same lookup and DecodeMessage. Every other message type is handed to
				// AutoEntryPointMessage.
				switch (message.MessageType)
				{
					case Message.eMsgType.MSG_SVSERVER:
						ushort SvNumber = message.SvParamID;
						// When the ID is not in RecallSvMap, TryGetValue sets stateVariable to
						// null and DecodeMessage is still called with it. The channel mode IDs
						// 243–307 are found here, even though they are kept out of StoreSvMap.
						RecallSvMap.TryGetValue((AutoAudioDevice)SvNumber, out stateVariable);
						DecodeMessage(message, stateVariable);
						break;
					case Message.eMsgType.MSG_LCD_TEXT:
						ushort LcdMessageNo = message.SvParamID;
						// LCD text numbers share the SV ID space of RecallSvMap, so an LCD message
						// number must match a table ID to reach an SV.
						RecallSvMap.TryGetValue((AutoAudioDevice)LcdMessageNo, out stateVariable);
						DecodeMessage(message, stateVariable);
						break;
					default:
						AutoEntryPointMessage(message);
						break;
				}
			}
			catch (Exception ex)
			{
				// Any exception from the lookup, decoding or the default handler is reported here
				// and not rethrown.
				Globals.ReportMsgError(ex);
			}
			// Returns 0 in every case: decoded, unknown ID or failed.
			return 0;
		}
		/// <summary>
		/// Direct access to SVs indexed by SV ID
		/// </summary>
		/// <param name="SvNumber">SV ID</param>
		/// <returns>State variable</returns>
		public override AutoStateVars getAutoSV(ushort SvNumber)
		{
			AutoStateVars stateVariable;
			// Null when the ID is not registered. This includes IDs whose type fell to default in
			// the constructor and entries skipped after a constructor exception.
			RecallSvMap.TryGetValue((AutoAudioDevice)SvNumber, out stateVariable);
			return stateVariable;
		}
		/// <summary>
		/// Returns Automation XmlTag matchin the specified SV ID
		/// </summary>
		/// <param name="SViD"></param>
		/// <returns></returns>
		public override String GetAutoXmlTagFromSVid(UInt32 SViD)
		{
			// Searches the static table, not the maps, so SVs that were never created still have a
			// tag. The UInt32 argument is compared with AutoSvID after widening. FindIndex returns
			// -1 when nothing matches, and indexing with -1 throws IndexOutOfRangeException, so an
			// unknown ID ends in an exception rather than null.
			Int32 position = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
			return SvIdInitTable[position].AutoXmlTag;
		}
		// channel index [0-127]
		public StateVariableIDs.InputChannelModes GetInputChannelMode(int channelIndex)
		{
			// Returned unchanged when the channel's byte lies beyond DataToAudio.
			StateVariableIDs.InputChannelModes inputMode = StateVariableIDs.InputChannelModes.MODE_B_FORMAT_Z;
			// the start address for the block
			AutoStateVars sv = getAutoSV(SvChannelModeBlock);
			// the block data from the surface
			AutoStateVarsBlock sb = sv as AutoStateVarsBlock;
			// get the actual channel input mode
			// two channels per, so...
			int index = channelIndex / 2;
			// Two channels share one byte: channelIndex 0 and 1 read byte 0, and 5 reads byte 2.
			// With the two-byte buffer the constructor gives block SVs, only indexes 0–3 reach a
			// byte until DataToAudio is replaced. If SV 308 is missing or is not a block, sb is
			// null and this line throws NullReferenceException. The byte is cast to the enum with
			// no range check.
			if (index < sb.DataToAudio.Length) inputMode = (StateVariableIDs.InputChannelModes)sb.DataToAudio[index];

			return inputMode;
		}

		//  filter bus names by levels, so we can make the bus labels sensitive
		//  they will be transparent but sensivite to the high bits set

		private bool[] _BusNameChannelSelections;
		/// <summary>
		/// Used for possibility to filter selection on certain shared variables
		/// </summary>
		/// <param name="filterSelection">List of filters, containing which subset of channels is selected in view</param>
		public void SetSelectedBusNameFilters(List<CueFilterSelection> filterSelection)
		{
			// Clearing first means that a null or empty list, or one without a bus name entry,
			// leaves no filter, and the next recall uses the full map.
			_BusNameChannelSelections = null;

			if (filterSelection != null && filterSelection.Count > 0)
			{
				// If several entries have the bus name type, each one replaces the array, so the
				// last one wins.
				foreach (var f in filterSelection)
				{
					if (f.Type == (UInt64)SurfaceLibrary.FilterType.AUTOMATION_BUS_NAMES)
					{
						// The selection length decides how many bus name IDs, counting up from 1,
						// filterOutBusNames checks.
						_BusNameChannelSelections = new bool[f.Selection.Length];
						// Entries greater than zero mark that position as selected, and all others
						// leave it unselected.
						for (int i = 0; i < f.Selection.Length; i++)
							_BusNameChannelSelections[i] = (f.Selection[i] > 0) ? true : false;
					}
				}
			}
		}

		/// <summary>
		/// Returns svMap itself, the same instance, when no selection is set. Otherwise it builds a
		/// new map without the selected bus name SVs and clears the selection, so one selection
		/// affects one recall.
		/// </summary>
		private Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> filterOutBusNames(Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> svMap)
		{
			Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> filteredSvMap = svMap; //Return unchanged map by default
			if (_BusNameChannelSelections != null)
			{
				try
				{
					filteredSvMap = new Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars>();
					// Selection position i stands for SV ID i + 1, so ID 0 (ConsoleTypeString) is
					// never filtered.
					UInt64 firstChannelId = 1;  // first bus name SV

					// Get over all sv:s stored in device
					foreach (var sv in svMap)
					{
						bool addToMap = true;

						// Filter out channel settings if locked from store
						UInt32 id = (UInt32)sv.Key;
						// For example, a selection {0, 1, 0, 1} checks IDs 1–4 and leaves out 2
						// and 4 (BusA_RightBusName and BusB_RightBusName). ID 0 and IDs 5 and
						// above pass. A selection longer than 62 would also reach non-bus-name IDs
						// such as the control modes from 71.
						if (id >= firstChannelId && id < firstChannelId + (UInt64)_BusNameChannelSelections.Length)
						{
							// Leave out the bus names of the channels in the selection
							if (_BusNameChannelSelections[(id - firstChannelId)])
							{
								addToMap = false;
							}
						}
						// Entries are copied by reference, so the filtered map holds the same SV
						// objects as RecallSvMap.
						if (addToMap)
							filteredSvMap.Add(sv.Key, sv.Value);
					}

					 // Cleared only after the loop finishes, so each filtered recall needs a new
					 // call to SetSelectedBusNameFilters.
					 _BusNameChannelSelections = null;   // we should use this once per store/recall
				}
				catch (Exception ex)
				{
					// On an exception, the partly filled map is returned and the selection stays
					// set for the next call.
					Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
				}
			}
			return filteredSvMap;
		}
		//----------------------------------------
		// -- Cuestore functions ---
		// Standard recall, replay scope check handled by the base class
		public void RecallCue(string cueLocation, UInt64 replayScopeMask)
		{
			// note, these may be dynamically nulled on bus name selections
			Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> FilteredStoreSvMap = null;

			// Starts from RecallSvMap, so the channel mode SVs 243–307 that StoreSvMap lacks are
			// still offered to the recall, together with everything else except the bus names
			// selected by the current filter.
			FilteredStoreSvMap = filterOutBusNames(RecallSvMap);

			// The replay scope mask goes through unchanged with the map. Each SV in it carries the
			// SvReplayMask copied from its table ReplayScope in the constructor.
			RecallCueData<StateVariableAutoIDs.AutoAudioDevice>(FilteredStoreSvMap, cueLocation, replayScopeMask);
		}

		//----------------------------------------
		// Normal store to file
		/// <summary>
		/// Stores cue in cuefile
		/// </summary>
		/// <param name="saveType"></param>
		public void StoreCue(CueSaveType saveType)
		{
			// Ignores the bus name filter and uses StoreSvMap, so the channel modes 243–307 are
			// not written while block SV 308 is. The channel type is always AUDIO_DEV_CHNL.
			StoreCueItem<AutoAudioDevice>(saveType, StoreSvMap, ChannelType.AUDIO_DEV_CHNL);
		}

		//----------------------------------------
		// For automation purposes, translate the data stored in the state variables to a string
		public override string GetLiveData(UInt32 SvID)
		{
			AutoStateVars sv;
			// SvID is truncated to ushort before the lookup, so 65537 becomes 1
			// (BusA_LeftBusName). An unknown ID reaches GetAudioDataFromSV as null.
			RecallSvMap.TryGetValue((AutoAudioDevice)(ushort)SvID, out sv);
			return GetAudioDataFromSV(sv);
		}

		//----------------------------------------
		// New generic parameter store/recall to file
		public override void StoreRippleData(List<CueRippleParam> SourceParamChannelPairs, string fileLocation, CueMaster myCueMaster)
		{
			// Uses the same StoreSvMap as StoreCue, so SVs kept out of cue storage are also kept
			// out of ripple storage. The pairs, file location and cue master are passed through
			// unchanged.
			StoreRippleData<AutoAudioDevice>(StoreSvMap, SourceParamChannelPairs, fileLocation, myCueMaster);
		}

		// Table mapping SV ID to SV type
		public static cSvDataTable[] SvIdInitTable =
		{
			// Console Type
			new cSvDataTable(0, (UInt16)SvIdType.SVT_STRING, "ConsoleTypeString", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			// Bus names
			new cSvDataTable(1, (UInt16)SvIdType.SVT_STRING, "BusA_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(2, (UInt16)SvIdType.SVT_STRING, "BusA_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(3, (UInt16)SvIdType.SVT_STRING, "BusB_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(4, (UInt16)SvIdType.SVT_STRING, "BusB_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(5, (UInt16)SvIdType.SVT_STRING, "BusC_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(6, (UInt16)SvIdType.SVT_STRING, "BusC_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(7, (UInt16)SvIdType.SVT_STRING, "BusD_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(8, (UInt16)SvIdType.SVT_STRING, "BusD_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(9, (UInt16)SvIdType.SVT_STRING, "BusE_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(10, (UInt16)SvIdType.SVT_STRING, "BusE_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(11, (UInt16)SvIdType.SVT_STRING, "BusF_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(12, (UInt16)SvIdType.SVT_STRING, "BusF_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(13, (UInt16)SvIdType.SVT_STRING, "BusG_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(14, (UInt16)SvIdType.SVT_STRING, "BusG_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(15, (UInt16)SvIdType.SVT_STRING, "BusH_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(16, (UInt16)SvIdType.SVT_STRING, "BusH_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(17, (UInt16)SvIdType.SVT_STRING, "BusI_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(18, (UInt16)SvIdType.SVT_STRING, "BusI_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(19, (UInt16)SvIdType.SVT_STRING, "BusJ_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(20, (UInt16)SvIdType.SVT_STRING, "BusJ_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(21, (UInt16)SvIdType.SVT_STRING, "BusK_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(22, (UInt16)SvIdType.SVT_STRING, "BusK_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(23, (UInt16)SvIdType.SVT_STRING, "BusL_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(24, (UInt16)SvIdType.SVT_STRING, "BusL_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(25, (UInt16)SvIdType.SVT_STRING, "BusM_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(26, (UInt16)SvIdType.SVT_STRING, "BusM_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(27, (UInt16)SvIdType.SVT_STRING, "BusN_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(28, (UInt16)SvIdType.SVT_STRING, "BusN_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(29, (UInt16)SvIdType.SVT_STRING, "BusO_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(30, (UInt16)SvIdType.SVT_STRING, "BusO_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(31, (UInt16)SvIdType.SVT_STRING, "BusP_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(32, (UInt16)SvIdType.SVT_STRING, "BusP_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(33, (UInt16)SvIdType.SVT_STRING, "BusQ_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(34, (UInt16)SvIdType.SVT_STRING, "BusQ_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(35, (UInt16)SvIdType.SVT_STRING, "BusR_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(36, (UInt16)SvIdType.SVT_STRING, "BusR_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(37, (UInt16)SvIdType.SVT_STRING, "BusS_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(38, (UInt16)SvIdType.SVT_STRING, "BusS_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(39, (UInt16)SvIdType.SVT_STRING, "BusT_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(40, (UInt16)SvIdType.SVT_STRING, "BusT_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(41, (UInt16)SvIdType.SVT_STRING, "BusU_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(42, (UInt16)SvIdType.SVT_STRING, "BusU_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(43, (UInt16)SvIdType.SVT_STRING, "BusV_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(44, (UInt16)SvIdType.SVT_STRING, "BusV_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(45, (UInt16)SvIdType.SVT_STRING, "BusW_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(46, (UInt16)SvIdType.SVT_STRING, "BusW_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(47, (UInt16)SvIdType.SVT_STRING, "BusX_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(48, (UInt16)SvIdType.SVT_STRING, "BusX_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(49, (UInt16)SvIdType.SVT_STRING, "BusY_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(50, (UInt16)SvIdType.SVT_STRING, "BusY_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(51, (UInt16)SvIdType.SVT_STRING, "BusZ_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(52, (UInt16)SvIdType.SVT_STRING, "BusZ_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(53, (UInt16)SvIdType.SVT_STRING, "BusAA_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(54, (UInt16)SvIdType.SVT_STRING, "BusAA_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(55, (UInt16)SvIdType.SVT_STRING, "BusAB_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(56, (UInt16)SvIdType.SVT_STRING, "BusAB_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(57, (UInt16)SvIdType.SVT_STRING, "BusAC_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(58, (UInt16)SvIdType.SVT_STRING, "BusAC_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(59, (UInt16)SvIdType.SVT_STRING, "BusAD_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(60, (UInt16)SvIdType.SVT_STRING, "BusAD_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(61, (UInt16)SvIdType.SVT_STRING, "BusAE_LeftBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			new cSvDataTable(62, (UInt16)SvIdType.SVT_STRING, "BusAE_RightBusName", eAutomationReplaytypes.TRIGGER_GUI_CHANGE, true),
			// Bus widths (Mono/Stereo)
			new cSvDataTable(197, (UInt16)SvIdType.SVT_SWITCH, "BusA_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(198, (UInt16)SvIdType.SVT_SWITCH, "BusB_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(199, (UInt16)SvIdType.SVT_SWITCH, "BusC_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(200, (UInt16)SvIdType.SVT_SWITCH, "BusD_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(201, (UInt16)SvIdType.SVT_SWITCH, "BusE_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(202, (UInt16)SvIdType.SVT_SWITCH, "BusF_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(203, (UInt16)SvIdType.SVT_SWITCH, "BusG_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(204, (UInt16)SvIdType.SVT_SWITCH, "BusH_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(205, (UInt16)SvIdType.SVT_SWITCH, "BusI_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(206, (UInt16)SvIdType.SVT_SWITCH, "BusJ_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(207, (UInt16)SvIdType.SVT_SWITCH, "BusK_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(208, (UInt16)SvIdType.SVT_SWITCH, "BusL_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(209, (UInt16)SvIdType.SVT_SWITCH, "BusM_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(210, (UInt16)SvIdType.SVT_SWITCH, "BusN_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(211, (UInt16)SvIdType.SVT_SWITCH, "BusO_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(212, (UInt16)SvIdType.SVT_SWITCH, "BusP_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(213, (UInt16)SvIdType.SVT_SWITCH, "BusQ_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(214, (UInt16)SvIdType.SVT_SWITCH, "BusR_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(215, (UInt16)SvIdType.SVT_SWITCH, "Buss_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(216, (UInt16)SvIdType.SVT_SWITCH, "BusT_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(217, (UInt16)SvIdType.SVT_SWITCH, "BusU_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(218, (UInt16)SvIdType.SVT_SWITCH, "BusV_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(219, (UInt16)SvIdType.SVT_SWITCH, "BusW_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(220, (UInt16)SvIdType.SVT_SWITCH, "BusX_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(221, (UInt16)SvIdType.SVT_SWITCH, "BusY_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(222, (UInt16)SvIdType.SVT_SWITCH, "BusZ_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(223, (UInt16)SvIdType.SVT_SWITCH, "BusAA_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(224, (UInt16)SvIdType.SVT_SWITCH, "BusAB_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(225, (UInt16)SvIdType.SVT_SWITCH, "BusAC_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(226, (UInt16)SvIdType.SVT_SWITCH, "BusAD_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(227, (UInt16)SvIdType.SVT_SWITCH, "BusAF_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(228, (UInt16)SvIdType.SVT_SWITCH, "BusLRMix_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(229, (UInt16)SvIdType.SVT_SWITCH, "BusCSMix_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(230, (UInt16)SvIdType.SVT_SWITCH, "BusListen_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(231, (UInt16)SvIdType.SVT_SWITCH, "BusPlaycack_Width", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			// Bus metering I/O control modes
			new cSvDataTable(71, (UInt16)SvIdType.SVT_SWITCH, "BusA_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(72, (UInt16)SvIdType.SVT_SWITCH, "BusA_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(73, (UInt16)SvIdType.SVT_SWITCH, "BusB_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(74, (UInt16)SvIdType.SVT_SWITCH, "BusB_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(75, (UInt16)SvIdType.SVT_SWITCH, "BusC_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(76, (UInt16)SvIdType.SVT_SWITCH, "BusC_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(77, (UInt16)SvIdType.SVT_SWITCH, "BusD_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(78, (UInt16)SvIdType.SVT_SWITCH, "BusD_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(79, (UInt16)SvIdType.SVT_SWITCH, "BusE_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(80, (UInt16)SvIdType.SVT_SWITCH, "BusE_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(81, (UInt16)SvIdType.SVT_SWITCH, "BusF_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(82, (UInt16)SvIdType.SVT_SWITCH, "BusF_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(83, (UInt16)SvIdType.SVT_SWITCH, "BusG_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(84, (UInt16)SvIdType.SVT_SWITCH, "BusG_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(85, (UInt16)SvIdType.SVT_SWITCH, "BusH_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(86, (UInt16)SvIdType.SVT_SWITCH, "BusH_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(87, (UInt16)SvIdType.SVT_SWITCH, "BusI_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(88, (UInt16)SvIdType.SVT_SWITCH, "BusI_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(89, (UInt16)SvIdType.SVT_SWITCH, "BusJ_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(90, (UInt16)SvIdType.SVT_SWITCH, "BusJ_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(91, (UInt16)SvIdType.SVT_SWITCH, "BusK_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(92, (UInt16)SvIdType.SVT_SWITCH, "BusK_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(93, (UInt16)SvIdType.SVT_SWITCH, "BusL_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(94, (UInt16)SvIdType.SVT_SWITCH, "BusL_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(95, (UInt16)SvIdType.SVT_SWITCH, "BusM_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(96, (UInt16)SvIdType.SVT_SWITCH, "BusM_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(97, (UInt16)SvIdType.SVT_SWITCH, "BusN_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(98, (UInt16)SvIdType.SVT_SWITCH, "BusN_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(99, (UInt16)SvIdType.SVT_SWITCH, "BusO_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(100, (UInt16)SvIdType.SVT_SWITCH, "BusO_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(101, (UInt16)SvIdType.SVT_SWITCH, "BusP_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(102, (UInt16)SvIdType.SVT_SWITCH, "BusP_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(103, (UInt16)SvIdType.SVT_SWITCH, "BusQ_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(104, (UInt16)SvIdType.SVT_SWITCH, "BusQ_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(105, (UInt16)SvIdType.SVT_SWITCH, "BusR_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(106, (UInt16)SvIdType.SVT_SWITCH, "BusR_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(107, (UInt16)SvIdType.SVT_SWITCH, "BusS_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(108, (UInt16)SvIdType.SVT_SWITCH, "BusS_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(109, (UInt16)SvIdType.SVT_SWITCH, "BusT_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(110, (UInt16)SvIdType.SVT_SWITCH, "BusT_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(111, (UInt16)SvIdType.SVT_SWITCH, "BusU_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(112, (UInt16)SvIdType.SVT_SWITCH, "BusU_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(113, (UInt16)SvIdType.SVT_SWITCH, "BusV_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(114, (UInt16)SvIdType.SVT_SWITCH, "BusV_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(115, (UInt16)SvIdType.SVT_SWITCH, "BusW_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(116, (UInt16)SvIdType.SVT_SWITCH, "BusW_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(117, (UInt16)SvIdType.SVT_SWITCH, "BusX_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(118, (UInt16)SvIdType.SVT_SWITCH, "BusX_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(119, (UInt16)SvIdType.SVT_SWITCH, "BusY_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(120, (UInt16)SvIdType.SVT_SWITCH, "BusY_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(121, (UInt16)SvIdType.SVT_SWITCH, "BusZ_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(122, (UInt16)SvIdType.SVT_SWITCH, "BusZ_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(123, (UInt16)SvIdType.SVT_SWITCH, "BusAA_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(124, (UInt16)SvIdType.SVT_SWITCH, "BusAA_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(125, (UInt16)SvIdType.SVT_SWITCH, "BusAB_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(126, (UInt16)SvIdType.SVT_SWITCH, "BusAB_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(127, (UInt16)SvIdType.SVT_SWITCH, "BusAC_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(128, (UInt16)SvIdType.SVT_SWITCH, "BusAC_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(129, (UInt16)SvIdType.SVT_SWITCH, "BusAD_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(130, (UInt16)SvIdType.SVT_SWITCH, "BusAD_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(131, (UInt16)SvIdType.SVT_SWITCH, "BusAE_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(132, (UInt16)SvIdType.SVT_SWITCH, "BusAE_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(133, (UInt16)SvIdType.SVT_SWITCH, "BusLMix_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(134, (UInt16)SvIdType.SVT_SWITCH, "BusRMix_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(135, (UInt16)SvIdType.SVT_SWITCH, "BusCMix_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(136, (UInt16)SvIdType.SVT_SWITCH, "BusSMix_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(137, (UInt16)SvIdType.SVT_SWITCH, "BusListen_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(138, (UInt16)SvIdType.SVT_SWITCH, "BusListen_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(139, (UInt16)SvIdType.SVT_SWITCH, "BusPlayback_LeftControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(140, (UInt16)SvIdType.SVT_SWITCH, "BusPlayback_RightControlMode", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			// Surface brightness
			new cSvDataTable(238, (UInt16)SvIdType.SVT_PERCENTAGE, STR_MasterBrightness, eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(239, (UInt16)SvIdType.SVT_PERCENTAGE, STR_MetersBrightness, eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(241, (UInt16)SvIdType.SVT_PERCENTAGE, STR_ScreenBrightness, eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(240, (UInt16)SvIdType.SVT_PERCENTAGE, STR_SurfaceBrightness, eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(242, (UInt16)SvIdType.SVT_PERCENTAGE, STR_LampBrightness, eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			// Input modes saved to config for recall when changed
			new cSvDataTable(243, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_001_002", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(244, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_003_004", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(245, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_005_006", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(246, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_007_008", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(247, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_009_010", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(248, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_011_012", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(249, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_013_014", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(250, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_015_016", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(251, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_017_018", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(252, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_019_020", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(253, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_021_022", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(254, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_023_024", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(255, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_025_026", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(256, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_027_028", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(257, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_029_030", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(258, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_031_032", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(259, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_033_034", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(260, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_035_036", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(261, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_037_038", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(262, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_039_040", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(263, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_041_042", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(264, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_043_044", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(265, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_045_046", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(266, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_047_048", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(267, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_049_050", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(268, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_051_052", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(269, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_053_054", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(270, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_055_056", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(271, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_057_058", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(272, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_059_060", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(273, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_061_062", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(274, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_063_064", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(275, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_065_066", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(276, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_067_068", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(277, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_069_070", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(278, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_071_072", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(279, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_073_074", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(280, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_075_076", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(281, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_077_078", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(282, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_079_080", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(283, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_081_082", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(284, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_083_084", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(285, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_085_086", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(286, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_087_088", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(287, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_089_090", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(288, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_091_092", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(289, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_093_094", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(290, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_095_096", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(291, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_097_098", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(292, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_099_100", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(293, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_101_102", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(294, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_103_104", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(295, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_105_106", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(296, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_107_108", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(297, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_109_110", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(298, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_111_112", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(299, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_113_114", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(300, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_115_116", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(301, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_117_118", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(302, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_119_120", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(303, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_121_122", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(304, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_123_124", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(305, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_125_126", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(306, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_127_128", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			new cSvDataTable(307, (UInt16)SvIdType.SVT_SWITCH, "IpChannelMode_129_130", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			// Input modes saved in single SV for all input channels
			new cSvDataTable(308, (UInt16)SvIdType.SVT_BLOCK, "ChannelModeBlockData", eAutomationReplaytypes.TRIGGER_SCENE_RECALL, true),
			// Custom Input Channel Layout
			new cSvDataTable(318, (UInt16)SvIdType.SVT_BLOCK, "CustomInputChannelLayout", eAutomationReplaytypes.TRIGGER_LIVE, true),
			// Custom Layer Switch
			new cSvDataTable(317, (UInt16)SvIdType.SVT_SWITCH, "CustomLayerSwitch", eAutomationReplaytypes.TRIGGER_LIVE, true),
			new cSvDataTable(320, (UInt16)SvIdType.SVT_BLOCK, "TalkToBusesGroup", eAutomationReplaytypes.TRIGGER_LIVE, true),
			// A/B Switching configurations Source / Destination
			new cSvDataTable(321, (UInt16)SvIdType.SVT_BLOCK, "AB_SwitchingGroup", eAutomationReplaytypes.TRIGGER_LIVE, true)
		};
	}
}
