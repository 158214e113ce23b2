/*
 * Holds the audio device's automation state as typed state variables and links that state to the
 * audio rack. The constructor turns the static SvIdInitTable into two maps that share the same
 * variable objects: RecallSvMap with every entry, and StoreSvMap without the input channel modes.
 * Data messages, live-data queries and cue recall look ids up in RecallSvMap, while cue and ripple
 * storage use StoreSvMap. SetSelectedBusNameFilters arms a bus-name filter that the next RecallCue
 * uses up. ActivateAssignments walks ChannelLinkData and links each row that
 * TestActivateAssignments keeps for the current output channel count.
 */
using System;
using System.Collections.Generic;

using Galritra;
using Galritra.Messages;
using Galritra.Data;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using LorroFen;
using LorroFen.Model;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Automation object for the audio device. It depends on the static tables below being
    /// initialised before any instance is built, which C# static field initialisers guarantee. It
    /// sets itself as Parent of every state variable it registers.
    /// </summary>
    public class AutoAudioDeviceObj : AutomationSurfaceObject
    {
        /// <summary>
        /// XML tags for the five brightness rows of SvIdInitTable. Being constants, they can be
        /// used inside that static initialiser.
        /// </summary>
        private const string STR_MasterBrightness = "MasterBrightness";
        private const string STR_MetersBrightness = "MetersBrightness";
        private const string STR_ScreenBrightness = "ScreenBrightness";
        private const string STR_SurfaceBrightness = "SurfaceBrightness";
        private const string STR_LampBrightness = "LampBrightness";

        /// <summary>
        /// Type codes matched against AutoSvType in the constructor's switch. Codes 5 and 9 have no
        /// constant here, so a row carrying them, or any other unlisted code, falls to the default
        /// branch and gets no state variable.
        /// </summary>
        private const ushort SVTYPE_BYTE = 0;
        private const ushort SVTYPE_FREQ = 1;
        private const ushort SVTYPE_GAIN = 2;
        private const ushort SVTYPE_Q = 3;
        private const ushort SVTYPE_SWITCH = 4;
        private const ushort SVTYPE_STRING = 6;
        private const ushort SVTYPE_TIME = 7;
        private const ushort SVTYPE_PERCENTAGE = 8;
        private const ushort SVTYPE_BLOCK = 10;

        /// <summary>
        /// Backing field of MyDeviceManager; the same manager is also passed to the base
        /// constructor. ActivateAssignments casts it to CentreSurfaceDm and to SurfaceDevice, so it
        /// must be both for that method to work.
        /// </summary>
        private DeviceManager m_DeviceManager;
		/// <summary>
		/// Every state variable built from SvIdInitTable, keyed by its id. It serves message
		/// decoding, getAutoSV, GetLiveData and cue recall.
		/// </summary>
		public Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> RecallSvMap;
		/// <summary>
		/// Subset of RecallSvMap used when storing cues and ripple data. Both maps hold the same
		/// objects, so a value decoded through one is seen through the other.
		/// </summary>
		public Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> StoreSvMap;
		
		/// <summary>
		/// One flag per bus-name id, counted from BusA_LeftBusName; true means that id is left out
		/// of the next recall. Null means no filter is armed, and filterOutBusNames sets it back to
		/// null after one use.
		/// </summary>
		private bool[] _BusNameChannelSelections;

        /// <summary>
        /// Plain accessor over m_DeviceManager. ActivateAssignments and EntryPointMessage's helpers
        /// read the manager through it at call time, so a later assignment takes effect on the next
        /// call.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get
            {
                return m_DeviceManager;
            }
            set
            {
                m_DeviceManager = value;
            }
        }

        /// <summary>
        /// Builds one state variable per SvIdInitTable row, with the class chosen by the row's type
        /// code. Each variable is registered under its id in RecallSvMap and, unless it is an input
        /// channel mode, also in StoreSvMap. Every variable is created with the device name and
        /// gets the row's replay scope and this object as parent.
        /// </summary>
        public AutoAudioDeviceObj(DeviceManager dm)
            : base(dm)
        {
            RecallSvMap = new Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars>();
            StoreSvMap = new Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars>();
            MyDeviceManager = dm;
            // Same device name that is passed by reference to every state variable created below.
            base.XmlAutoObjTag = Globals.STR_AudioDeviceName;

            // Decided per row. Ids 243 to 307 are the 65 IpChannelMode switches, covering channel
            // pairs 001_002 up to 129_130. ChannelModeBlockData at 308 lies outside that range and
            // is stored.
            bool storeIt = false;
            // Read once; the table is static and is not resized here.
            int svCount = SvIdInitTable.Length;
            try
            {
                // Rows are handled in table order, which is not id order: widths from 197 come
                // before control modes from 71. The maps are keyed, so order only decides which
                // rows are already registered if the loop stops on an exception.
                for (int i = 0; i < svCount; i++)
                {
                    ushort svId = SvIdInitTable[i].AutoSvID;
                    // Input channel modes are recalled only, never stored
                    storeIt = !(svId >= 243 && svId <= 307);

                    string xmlTag = SvIdInitTable[i].AutoXmlTag;
                    AutoStateVars newStateVar;
                    // The switch only creates the variable. Registration, replay scope and parent
                    // are set after it, the same way for every type.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        // The only rows of this type are ids 308, 318, 320 and 321.
                        case SVTYPE_BLOCK:
                            AutoStateVarsBlock blockVar = new AutoStateVarsBlock(xmlTag, ref Globals.STR_AudioDeviceName);
                            // Both directions start as two-byte buffers. GetInputChannelMode reads
                            // DataToAudio of the ChannelModeBlockData entry, so while these
                            // buffers are in place only channel indexes 0 to 3 map to a stored
                            // byte.
                            blockVar.DataFromAudio = new byte[2];
                            blockVar.DataToAudio = new byte[2];
                            newStateVar = blockVar;
                            break;
                        case SVTYPE_BYTE:
                            newStateVar = new AutoStateVarsByte(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        case SVTYPE_FREQ:
                            newStateVar = new AutoStateVarsFreq(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        case SVTYPE_GAIN:
                            newStateVar = new AutoStateVarsGain(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        case SVTYPE_Q:
                            newStateVar = new AutoStateVarsQ(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        case SVTYPE_SWITCH:
                            newStateVar = new AutoStateVarsSwitch(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        case SVTYPE_STRING:
                            newStateVar = new AutoStateVarsString(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        case SVTYPE_TIME:
                            newStateVar = new AutoStateVarsTime(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        case SVTYPE_PERCENTAGE:
                            newStateVar = new AutoStateVarsPercentage(xmlTag, ref Globals.STR_AudioDeviceName);
                            break;
                        // continue skips the registration and setup below. An entry with an
                        // unlisted type code is therefore in neither map, and getAutoSV returns
                        // null for its id.
                        default:
                            continue;
                    }

                    // Dictionary.Add throws ArgumentException on a repeated id. The catch below
                    // would then end the loop, leaving every later row unregistered.
                    RecallSvMap.Add((StateVariableAutoIDs.AutoAudioDevice)svId, newStateVar);
                    if (storeIt)
                    {
                        // The same object as in RecallSvMap, not a copy.
                        StoreSvMap.Add((StateVariableAutoIDs.AutoAudioDevice)svId, newStateVar);
                    }
                    // The replay scope comes from the row. It is busNAme for the bus-name strings,
                    // busMatrix for ids 317, 318, 320 and 321, and normalReplayable for every
                    // other row.
                    newStateVar.SvReplayMask = SvIdInitTable[i].ReplayScope;
                    newStateVar.Parent = this;
                }
            }
            catch (Exception ex)
            {
                // Construction does not rethrow: the object comes back holding whatever rows were
                // registered before the failure. The first write has no category; the second
                // carries the full exception text under the ProcessName category.
                Logger.Write("CenterSurface Error in AutoAudioDeviceObj");
                Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Each row's second value is an id that appears in SvIdInitTable: bus names, control
        /// modes, widths, brightness, input channel modes and the block entries. The first value is
        /// the id it is paired with. ActivateAssignments reads the pair through eArrayIndex.AUTO
        /// and eArrayIndex.HW. Every row that TestActivateAssignments does not skip becomes one
        /// link.
        /// </summary>
        static public UInt16[,] ChannelLinkData = 
        {
                {0, 0},
                {133, 1},
                {134, 2},
                {135, 3},
                {136, 4},
                {137, 5},
                {138, 6},
                {139, 7},
                {140, 8},
                {141, 9},
                {142, 10},
                {143, 11},
                {144, 12},
                {145, 13},
                {146, 14},
                {147, 15},
                {148, 16},
                {149, 17},
                {150, 18},
                {151, 19},
                {152, 20},
                {153, 21},
                {154, 22},
                {155, 23},
                {156, 24},
                {157, 25},
                {158, 26},
                {159, 27},
                {160, 28},
                {161, 29},
                {162, 30},
                {163, 31},
                {164, 32},
                {165, 33},
                {166, 34},
                {167, 35},
                {168, 36},
                {169, 37},
                {170, 38},
                {171, 39},
                {172, 40},
                {173, 41},
                {174, 42},
                {175, 43},
                {176, 44},
                {177, 45},
                {178, 46},
                {179, 47},
                {180, 48},
                {181, 49},
                {182, 50},
                {183, 51},
                {184, 52},
                {185, 53},
                {186, 54},
                {187, 55},
                {188, 56},
                {189, 57},
                {190, 58},
                {191, 59},
                {192, 60},
                {193, 61},
                {194, 62},
                {274, 197},
                {275, 198},
                {276, 199},
                {277, 200},
                {278, 201},
                {279, 202},
                {280, 203},
                {281, 204},
                {282, 205},
                {283, 206},
                {284, 207},
                {285, 208},
                {286, 209},
                {287, 210},
                {288, 211},
                {289, 212},
                {290, 213},
                {291, 214},
                {292, 215},
                {293, 216},
                {294, 217},
                {295, 218},
                {296, 219},
                {297, 220},
                {298, 221},
                {299, 222},
                {300, 223},
                {301, 224},
                {302, 225},
                {303, 226},
                {304, 227},
                {370, 228},
                {371, 229},
                {372, 230},
                {205, 71},
                {206, 72},
                {207, 73},
                {208, 74},
                {209, 75},
                {210, 76},
                {211, 77},
                {212, 78},
                {213, 79},
                {214, 80},
                {215, 81},
                {216, 82},
                {217, 83},
                {218, 84},
                {219, 85},
                {220, 86},
                {221, 87},
                {222, 88},
                {223, 89},
                {224, 90},
                {225, 91},
                {226, 92},
                {227, 93},
                {228, 94},
                {229, 95},
                {230, 96},
                {231, 97},
                {232, 98},
                {233, 99},
                {234, 100},
                {235, 101},
                {236, 102},
                {237, 103},
                {238, 104},
                {239, 105},
                {240, 106},
                {241, 107},
                {242, 108},
                {243, 109},
                {244, 110},
                {245, 111},
                {246, 112},
                {247, 113},
                {248, 114},
                {249, 115},
                {250, 116},
                {251, 117},
                {252, 118},
                {253, 119},
                {254, 120},
                {255, 121},
                {256, 122},
                {257, 123},
                {258, 124},
                {259, 125},
                {260, 126},
                {261, 127},
                {262, 128},
                {263, 129},
                {264, 130},
                {265, 131},
                {266, 132},
                {269, 133},
                {270, 134},
                {271, 135},
                {272, 137},
                {273, 138},

                {111, 238},
                {108, 239},
                {109, 240},
                {110, 241},
                {112, 242},

                {413, 243},
                {414, 244},
                {415, 245},
                {416, 246},
                {417, 247},
                {418, 248},
                {419, 249},
                {420, 250},
                {421, 251},
                {422, 252},
                {423, 253},
                {424, 254},
                {425, 255},
                {426, 256},
                {427, 257},
                {428, 258},
                {429, 259},
                {430, 260},
                {431, 261},
                {432, 262},
                {433, 263},
                {434, 264},
                {435, 265},
                {436, 266},
                {437, 267},
                {438, 268},
                {439, 269},
                {440, 270},
                {441, 271},
                {442, 272},
                {443, 273},
                {444, 274},
                {445, 275},
                {446, 276},
                {447, 277},
                {448, 278},
                {449, 279},
                {450, 280},
                {451, 281},
                {452, 282},
                {453, 283},
                {454, 284},
                {455, 285},
                {456, 286},
                {457, 287},
                {458, 288},
                {459, 289},
                {460, 290},
                {461, 291},
                {462, 292},
                {463, 293},
                {464, 294},
                {465, 295},
                {466, 296},
                {467, 297},
                {468, 298},
                {469, 299},
                {470, 300},
                {471, 301},
                {472, 302},
                {473, 303},
                {474, 304},
                {475, 305},
                {476, 306},
                {477, 307},
                {478, 308},
                {601, 318},
                {602, 317},
                {607, 320},
                {620, 321},
        };

        /// <summary>
        /// Master list of this object's state variables: id, type code, XML tag, replay scope and a
        /// trailing flag that the constructor does not read. Ids are not contiguous: 63 to 70, 141
        /// to 196, 232 to 237, 309 to 316 and 319 are absent. Row order sets construction order and
        /// decides which row GetAutoXmlTagFromSVid finds first.
        /// </summary>
        static public cSvDataTable[] SvIdInitTable =
        {
            new cSvDataTable(0      ,SVTYPE_STRING      ,"ConsoleTypeString"            ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(1      ,SVTYPE_STRING      ,"BusA_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(2      ,SVTYPE_STRING      ,"BusA_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(3      ,SVTYPE_STRING      ,"BusB_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(4      ,SVTYPE_STRING      ,"BusB_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(5      ,SVTYPE_STRING      ,"BusC_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(6      ,SVTYPE_STRING      ,"BusC_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(7      ,SVTYPE_STRING      ,"BusD_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(8      ,SVTYPE_STRING      ,"BusD_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(9      ,SVTYPE_STRING      ,"BusE_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(10     ,SVTYPE_STRING      ,"BusE_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(11     ,SVTYPE_STRING      ,"BusF_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(12     ,SVTYPE_STRING      ,"BusF_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(13     ,SVTYPE_STRING      ,"BusG_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(14     ,SVTYPE_STRING      ,"BusG_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(15     ,SVTYPE_STRING      ,"BusH_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(16     ,SVTYPE_STRING      ,"BusH_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(17     ,SVTYPE_STRING      ,"BusI_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(18     ,SVTYPE_STRING      ,"BusI_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(19     ,SVTYPE_STRING      ,"BusJ_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(20     ,SVTYPE_STRING      ,"BusJ_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(21     ,SVTYPE_STRING      ,"BusK_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(22     ,SVTYPE_STRING      ,"BusK_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(23     ,SVTYPE_STRING      ,"BusL_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(24     ,SVTYPE_STRING      ,"BusL_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(25     ,SVTYPE_STRING      ,"BusM_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(26     ,SVTYPE_STRING      ,"BusM_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(27     ,SVTYPE_STRING      ,"BusN_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(28     ,SVTYPE_STRING      ,"BusN_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(29     ,SVTYPE_STRING      ,"BusO_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(30     ,SVTYPE_STRING      ,"BusO_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(31     ,SVTYPE_STRING      ,"BusP_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(32     ,SVTYPE_STRING      ,"BusP_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(33     ,SVTYPE_STRING      ,"BusQ_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(34     ,SVTYPE_STRING      ,"BusQ_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(35     ,SVTYPE_STRING      ,"BusR_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(36     ,SVTYPE_STRING      ,"BusR_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(37     ,SVTYPE_STRING      ,"BusS_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(38     ,SVTYPE_STRING      ,"BusS_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(39     ,SVTYPE_STRING      ,"BusT_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(40     ,SVTYPE_STRING      ,"BusT_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(41     ,SVTYPE_STRING      ,"BusU_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(42     ,SVTYPE_STRING      ,"BusU_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(43     ,SVTYPE_STRING      ,"BusV_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(44     ,SVTYPE_STRING      ,"BusV_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(45     ,SVTYPE_STRING      ,"BusW_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(46     ,SVTYPE_STRING      ,"BusW_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(47     ,SVTYPE_STRING      ,"BusX_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(48     ,SVTYPE_STRING      ,"BusX_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(49     ,SVTYPE_STRING      ,"BusY_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(50     ,SVTYPE_STRING      ,"BusY_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(51     ,SVTYPE_STRING      ,"BusZ_LeftBusName"             ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(52     ,SVTYPE_STRING      ,"BusZ_RightBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(53     ,SVTYPE_STRING      ,"BusAA_LeftBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(54     ,SVTYPE_STRING      ,"BusAA_RightBusName"           ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(55     ,SVTYPE_STRING      ,"BusAB_LeftBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(56     ,SVTYPE_STRING      ,"BusAB_RightBusName"           ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(57     ,SVTYPE_STRING      ,"BusAC_LeftBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(58     ,SVTYPE_STRING      ,"BusAC_RightBusName"           ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(59     ,SVTYPE_STRING      ,"BusAD_LeftBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(60     ,SVTYPE_STRING      ,"BusAD_RightBusName"           ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(61     ,SVTYPE_STRING      ,"BusAE_LeftBusName"            ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),
            new cSvDataTable(62     ,SVTYPE_STRING      ,"BusAE_RightBusName"           ,AutoStateVars.eAutomationReplaytypes.busNAme   ,true),

                //Width
            new cSvDataTable(197    ,SVTYPE_SWITCH      ,"BusA_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(198    ,SVTYPE_SWITCH      ,"BusB_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(199    ,SVTYPE_SWITCH      ,"BusC_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(200    ,SVTYPE_SWITCH      ,"BusD_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(201    ,SVTYPE_SWITCH      ,"BusE_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(202    ,SVTYPE_SWITCH      ,"BusF_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(203    ,SVTYPE_SWITCH      ,"BusG_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(204    ,SVTYPE_SWITCH      ,"BusH_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(205    ,SVTYPE_SWITCH      ,"BusI_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(206    ,SVTYPE_SWITCH      ,"BusJ_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(207    ,SVTYPE_SWITCH      ,"BusK_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(208    ,SVTYPE_SWITCH      ,"BusL_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(209    ,SVTYPE_SWITCH      ,"BusM_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(210    ,SVTYPE_SWITCH      ,"BusN_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(211    ,SVTYPE_SWITCH      ,"BusO_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(212    ,SVTYPE_SWITCH      ,"BusP_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(213    ,SVTYPE_SWITCH      ,"BusQ_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(214    ,SVTYPE_SWITCH      ,"BusR_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(215    ,SVTYPE_SWITCH      ,"Buss_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(216    ,SVTYPE_SWITCH      ,"BusT_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(217    ,SVTYPE_SWITCH      ,"BusU_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(218    ,SVTYPE_SWITCH      ,"BusV_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(219    ,SVTYPE_SWITCH      ,"BusW_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(220    ,SVTYPE_SWITCH      ,"BusX_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(221    ,SVTYPE_SWITCH      ,"BusY_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(222    ,SVTYPE_SWITCH      ,"BusZ_Width"                   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(223    ,SVTYPE_SWITCH      ,"BusAA_Width"                  ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(224    ,SVTYPE_SWITCH      ,"BusAB_Width"                  ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(225    ,SVTYPE_SWITCH      ,"BusAC_Width"                  ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(226    ,SVTYPE_SWITCH      ,"BusAD_Width"                  ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(227    ,SVTYPE_SWITCH      ,"BusAF_Width"                  ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(228    ,SVTYPE_SWITCH      ,"BusLRMix_Width"               ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(229    ,SVTYPE_SWITCH      ,"BusCSMix_Width"               ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(230    ,SVTYPE_SWITCH      ,"BusListen_Width"              ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(231    ,SVTYPE_SWITCH      ,"BusPlaycack_Width"            ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
                //Control Mode
            new cSvDataTable(71     ,SVTYPE_SWITCH      ,"BusA_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(72     ,SVTYPE_SWITCH      ,"BusA_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(73     ,SVTYPE_SWITCH      ,"BusB_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(74     ,SVTYPE_SWITCH      ,"BusB_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(75     ,SVTYPE_SWITCH      ,"BusC_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(76     ,SVTYPE_SWITCH      ,"BusC_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(77     ,SVTYPE_SWITCH      ,"BusD_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(78     ,SVTYPE_SWITCH      ,"BusD_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(79     ,SVTYPE_SWITCH      ,"BusE_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(80     ,SVTYPE_SWITCH      ,"BusE_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(81     ,SVTYPE_SWITCH      ,"BusF_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(82     ,SVTYPE_SWITCH      ,"BusF_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(83     ,SVTYPE_SWITCH      ,"BusG_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(84     ,SVTYPE_SWITCH      ,"BusG_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(85     ,SVTYPE_SWITCH      ,"BusH_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(86     ,SVTYPE_SWITCH      ,"BusH_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(87     ,SVTYPE_SWITCH      ,"BusI_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(88     ,SVTYPE_SWITCH      ,"BusI_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(89     ,SVTYPE_SWITCH      ,"BusJ_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(90     ,SVTYPE_SWITCH      ,"BusJ_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(91     ,SVTYPE_SWITCH      ,"BusK_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(92     ,SVTYPE_SWITCH      ,"BusK_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(93     ,SVTYPE_SWITCH      ,"BusL_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(94     ,SVTYPE_SWITCH      ,"BusL_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(95     ,SVTYPE_SWITCH      ,"BusM_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(96     ,SVTYPE_SWITCH      ,"BusM_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(97     ,SVTYPE_SWITCH      ,"BusN_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(98     ,SVTYPE_SWITCH      ,"BusN_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(99     ,SVTYPE_SWITCH      ,"BusO_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(100    ,SVTYPE_SWITCH      ,"BusO_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(101    ,SVTYPE_SWITCH      ,"BusP_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(102    ,SVTYPE_SWITCH      ,"BusP_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(103    ,SVTYPE_SWITCH      ,"BusQ_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(104    ,SVTYPE_SWITCH      ,"BusQ_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(105    ,SVTYPE_SWITCH      ,"BusR_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(106    ,SVTYPE_SWITCH      ,"BusR_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(107    ,SVTYPE_SWITCH      ,"BusS_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(108    ,SVTYPE_SWITCH      ,"BusS_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(109    ,SVTYPE_SWITCH      ,"BusT_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(110    ,SVTYPE_SWITCH      ,"BusT_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(111    ,SVTYPE_SWITCH      ,"BusU_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(112    ,SVTYPE_SWITCH      ,"BusU_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(113    ,SVTYPE_SWITCH      ,"BusV_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(114    ,SVTYPE_SWITCH      ,"BusV_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(115    ,SVTYPE_SWITCH      ,"BusW_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(116    ,SVTYPE_SWITCH      ,"BusW_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(117    ,SVTYPE_SWITCH      ,"BusX_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(118    ,SVTYPE_SWITCH      ,"BusX_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(119    ,SVTYPE_SWITCH      ,"BusY_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(120    ,SVTYPE_SWITCH      ,"BusY_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(121    ,SVTYPE_SWITCH      ,"BusZ_LeftControlMode"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(122    ,SVTYPE_SWITCH      ,"BusZ_RightControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(123    ,SVTYPE_SWITCH      ,"BusAA_LeftControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(124    ,SVTYPE_SWITCH      ,"BusAA_RightControlMode"       ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(125    ,SVTYPE_SWITCH      ,"BusAB_LeftControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(126    ,SVTYPE_SWITCH      ,"BusAB_RightControlMode"       ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(127    ,SVTYPE_SWITCH      ,"BusAC_LeftControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(128    ,SVTYPE_SWITCH      ,"BusAC_RightControlMode"       ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(129    ,SVTYPE_SWITCH      ,"BusAD_LeftControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(130    ,SVTYPE_SWITCH      ,"BusAD_RightControlMode"       ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(131    ,SVTYPE_SWITCH      ,"BusAE_LeftControlMode"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(132    ,SVTYPE_SWITCH      ,"BusAE_RightControlMode"       ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(133    ,SVTYPE_SWITCH      ,"BusLMix_LeftControlMode"      ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(134    ,SVTYPE_SWITCH      ,"BusRMix_RightControlMode"     ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(135    ,SVTYPE_SWITCH      ,"BusCMix_LeftControlMode"      ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(136    ,SVTYPE_SWITCH      ,"BusSMix_RightControlMode"     ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(137    ,SVTYPE_SWITCH      ,"BusListen_LeftControlMode"    ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(138    ,SVTYPE_SWITCH      ,"BusListen_RightControlMode"   ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(139    ,SVTYPE_SWITCH      ,"BusPlayback_LeftControlMode"  ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(140    ,SVTYPE_SWITCH      ,"BusPlayback_RightControlMode" ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),

                //Brightness
            new cSvDataTable(238    ,SVTYPE_PERCENTAGE  ,STR_MasterBrightness           ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(239    ,SVTYPE_PERCENTAGE  ,STR_MetersBrightness           ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(241    ,SVTYPE_PERCENTAGE  ,STR_ScreenBrightness           ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(240    ,SVTYPE_PERCENTAGE  ,STR_SurfaceBrightness          ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(242    ,SVTYPE_PERCENTAGE  ,STR_LampBrightness             ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),

                //IO Channel
            new cSvDataTable(243    ,SVTYPE_SWITCH      ,"IpChannelMode_001_002"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(244    ,SVTYPE_SWITCH      ,"IpChannelMode_003_004"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(245    ,SVTYPE_SWITCH      ,"IpChannelMode_005_006"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(246    ,SVTYPE_SWITCH      ,"IpChannelMode_007_008"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(247    ,SVTYPE_SWITCH      ,"IpChannelMode_009_010"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(248    ,SVTYPE_SWITCH      ,"IpChannelMode_011_012"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(249    ,SVTYPE_SWITCH      ,"IpChannelMode_013_014"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(250    ,SVTYPE_SWITCH      ,"IpChannelMode_015_016"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(251    ,SVTYPE_SWITCH      ,"IpChannelMode_017_018"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(252    ,SVTYPE_SWITCH      ,"IpChannelMode_019_020"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(253    ,SVTYPE_SWITCH      ,"IpChannelMode_021_022"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(254    ,SVTYPE_SWITCH      ,"IpChannelMode_023_024"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(255    ,SVTYPE_SWITCH      ,"IpChannelMode_025_026"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(256    ,SVTYPE_SWITCH      ,"IpChannelMode_027_028"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(257    ,SVTYPE_SWITCH      ,"IpChannelMode_029_030"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(258    ,SVTYPE_SWITCH      ,"IpChannelMode_031_032"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(259    ,SVTYPE_SWITCH      ,"IpChannelMode_033_034"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(260    ,SVTYPE_SWITCH      ,"IpChannelMode_035_036"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(261    ,SVTYPE_SWITCH      ,"IpChannelMode_037_038"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(262    ,SVTYPE_SWITCH      ,"IpChannelMode_039_040"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(263    ,SVTYPE_SWITCH      ,"IpChannelMode_041_042"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(264    ,SVTYPE_SWITCH      ,"IpChannelMode_043_044"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(265    ,SVTYPE_SWITCH      ,"IpChannelMode_045_046"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(266    ,SVTYPE_SWITCH      ,"IpChannelMode_047_048"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(267    ,SVTYPE_SWITCH      ,"IpChannelMode_049_050"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(268    ,SVTYPE_SWITCH      ,"IpChannelMode_051_052"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(269    ,SVTYPE_SWITCH      ,"IpChannelMode_053_054"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(270    ,SVTYPE_SWITCH      ,"IpChannelMode_055_056"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(271    ,SVTYPE_SWITCH      ,"IpChannelMode_057_058"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(272    ,SVTYPE_SWITCH      ,"IpChannelMode_059_060"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(273    ,SVTYPE_SWITCH      ,"IpChannelMode_061_062"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(274    ,SVTYPE_SWITCH      ,"IpChannelMode_063_064"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(275    ,SVTYPE_SWITCH      ,"IpChannelMode_065_066"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(276    ,SVTYPE_SWITCH      ,"IpChannelMode_067_068"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(277    ,SVTYPE_SWITCH      ,"IpChannelMode_069_070"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(278    ,SVTYPE_SWITCH      ,"IpChannelMode_071_072"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(279    ,SVTYPE_SWITCH      ,"IpChannelMode_073_074"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(280    ,SVTYPE_SWITCH      ,"IpChannelMode_075_076"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(281    ,SVTYPE_SWITCH      ,"IpChannelMode_077_078"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(282    ,SVTYPE_SWITCH      ,"IpChannelMode_079_080"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(283    ,SVTYPE_SWITCH      ,"IpChannelMode_081_082"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(284    ,SVTYPE_SWITCH      ,"IpChannelMode_083_084"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(285    ,SVTYPE_SWITCH      ,"IpChannelMode_085_086"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(286    ,SVTYPE_SWITCH      ,"IpChannelMode_087_088"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(287    ,SVTYPE_SWITCH      ,"IpChannelMode_089_090"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(288    ,SVTYPE_SWITCH      ,"IpChannelMode_091_092"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(289    ,SVTYPE_SWITCH      ,"IpChannelMode_093_094"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(290    ,SVTYPE_SWITCH      ,"IpChannelMode_095_096"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(291    ,SVTYPE_SWITCH      ,"IpChannelMode_097_098"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(292    ,SVTYPE_SWITCH      ,"IpChannelMode_099_100"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(293    ,SVTYPE_SWITCH      ,"IpChannelMode_101_102"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(294    ,SVTYPE_SWITCH      ,"IpChannelMode_103_104"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(295    ,SVTYPE_SWITCH      ,"IpChannelMode_105_106"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(296    ,SVTYPE_SWITCH      ,"IpChannelMode_107_108"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(297    ,SVTYPE_SWITCH      ,"IpChannelMode_109_110"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(298    ,SVTYPE_SWITCH      ,"IpChannelMode_111_112"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(299    ,SVTYPE_SWITCH      ,"IpChannelMode_113_114"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(300    ,SVTYPE_SWITCH      ,"IpChannelMode_115_116"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(301    ,SVTYPE_SWITCH      ,"IpChannelMode_117_118"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(302    ,SVTYPE_SWITCH      ,"IpChannelMode_119_120"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(303    ,SVTYPE_SWITCH      ,"IpChannelMode_121_122"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(304    ,SVTYPE_SWITCH      ,"IpChannelMode_123_124"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(305    ,SVTYPE_SWITCH      ,"IpChannelMode_125_126"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(306    ,SVTYPE_SWITCH      ,"IpChannelMode_127_128"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(307    ,SVTYPE_SWITCH      ,"IpChannelMode_129_130"        ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),

                //Channel mode block data
            new cSvDataTable(308    ,SVTYPE_BLOCK       ,"ChannelModeBlockData"         ,AutoStateVars.eAutomationReplaytypes.normalReplayable ,true),
            new cSvDataTable(318    ,SVTYPE_BLOCK       ,"CustomInputChannelLayout"     ,AutoStateVars.eAutomationReplaytypes.busMatrix ,true),
            new cSvDataTable(317    ,SVTYPE_SWITCH      ,"CustomLayerSwitch"            ,AutoStateVars.eAutomationReplaytypes.busMatrix ,true),
            new cSvDataTable(320    ,SVTYPE_BLOCK       ,"TalkToBusesGroup"             ,AutoStateVars.eAutomationReplaytypes.busMatrix ,true),
            new cSvDataTable(321    ,SVTYPE_BLOCK       ,"AB_SwitchingGroup"            ,AutoStateVars.eAutomationReplaytypes.busMatrix ,true),
    };

        /// <summary>
        /// Returns the mode byte for a channel pair from the ChannelModeBlockData block. Two
        /// channels share one byte: channelIndex 6 and 7 both read index 3. An index past the end
        /// of DataToAudio returns DisabledCrosspoint. With the constructor's two-byte buffer,
        /// channelIndex 4 already gives index 2 and falls back.
        /// </summary>
        public StateVariablesIds.StateVariableIDs.InputChannelModes GetInputChannelMode(int channelIndex)
		{
			StateVariablesIds.StateVariableIDs.InputChannelModes retMode = StateVariablesIds.StateVariableIDs.InputChannelModes.DisabledCrosspoint;
			// Found through getAutoSV, which searches RecallSvMap. The entry has to be registered
			// as a block, since the as-cast yields null for any other type.
			AutoStateVarsBlock conModes = getAutoSV((ushort)StateVariableAutoIDs.AutoAudioDevice.ChannelModeBlockData) as AutoStateVarsBlock;
			// Integer division pairs neighbouring channels, matching the pairwise IpChannelMode
			// entries.
			int index = channelIndex / 2;
			// The byte is cast straight to InputChannelModes with no range check, so an undefined
			// byte value comes back as an unnamed enum value.
			if (index < conModes.DataToAudio.Length)
				retMode = (StateVariablesIds.StateVariableIDs.InputChannelModes)conModes.DataToAudio[index];
			return retMode;
			
		}

		/// <summary>
		/// Sets skipit to true when the row's AUTO value is beyond what the current
		/// BaseObject.MaxOutputChannels allows. It never sets skipit back to false, so callers
		/// reset it before each row. Counts other than 24, 30, 48, 54, 56 and 62 skip nothing. The
		/// ranges follow one rule: a row is dropped when its AUTO value is from 133 + count to 194,
		/// from 205 + count to 266, or from 274 + count / 2 to 304.
		/// </summary>
		private static void TestActivateAssignments(ref bool skipit, int linkIndex)
		{
 
                // Worked example for 24 outputs. AUTO 160 is dropped because it falls in 157 to
                // 194, and 250 is dropped because it falls in 229 to 266. 280 is kept because the
                // middle range starts at 286 = 274 + 12.
                if (BaseObject.MaxOutputChannels == 24)
                {
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 157 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 194)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 286 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 304)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 229 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 266)
                    {
                        skipit = true;
                    }

                }
                else if (BaseObject.MaxOutputChannels == 30)
                {
                    // 30 outputs: 163 = 133 + 30, 289 = 274 + 15 and 235 = 205 + 30.
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 163 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 194)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 289 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 304)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 235 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 266)
                    {
                        skipit = true;
                    }
                }
                else if (BaseObject.MaxOutputChannels == 48)
                {
                    // 48 outputs: 181 = 133 + 48, 298 = 274 + 24 and 253 = 205 + 48.
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 181 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 194)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 298 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 304)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 253 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 266)
                    {
                        skipit = true;
                    }

                }
                else if (BaseObject.MaxOutputChannels == 54)
                {
                    // 54 outputs: the ranges start at 187, 301 and 259. This count is also the
                    // only one besides 62 that drops the eight single values checked next.
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 187 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 194)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 301 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 304)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 259 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 266)
                    {
                        skipit = true;
                    }
                    // These eight values are dropped only for 54 and 62 outputs. 197, 198 and 199
                    // are compared against the AUTO value like the others.
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 269 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 270 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 271 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 370 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 371 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 197 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 198 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 199)
                    {
                        skipit = true;
                    }
                }
                else if (BaseObject.MaxOutputChannels == 56)
                {
                    // 56 outputs: the ranges start at 189, 302 and 261. Unlike 54 and 62, the
                    // eight single values are kept.
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 189 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 194)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 302 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 304)
                    {
                        skipit = true;
                    }
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] >= 261 && ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] <= 266)
                    {
                        skipit = true;
                    }
                }
                else if (BaseObject.MaxOutputChannels == 62)
                {
                    // 62 outputs: 133 + 62 = 195 and 205 + 62 = 267 already pass 194 and 266, and
                    // 274 + 31 = 305 passes 304. So only the listed values are dropped.
                    if (ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 269 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 270 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 271 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 370 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 371 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 197 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 198 ||
                        ChannelLinkData[linkIndex, (int)eArrayIndex.AUTO] == 199) 
                    {
                        skipit = true;
                    }
                }
		}



        /// <summary>
        /// Links the ChannelLinkData rows to the audio rack in one of two ways, chosen by the
        /// device manager's SingleAssignments flag. One way is an AssignmentSet activated locally;
        /// the other is a single BulkAudioSubscriptionMsg sent through the device manager. Both
        /// paths run TestActivateAssignments on each row, so the output-channel rules keep the same
        /// rows either way.
        /// </summary>
        public void ActivateAssignments()
        {
            // Throws InvalidCastException if the manager is not a CentreSurfaceDm. The first
            // branch also casts it to SurfaceDevice.
            CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;
            if (dm.SingleAssignments)
            {
                bool skipit = false;
                AssignmentSet audioMetersAssignSet = new AssignmentSet(Globals.STR_AudioDeviceName, (SurfaceDevice)MyDeviceManager);
                // The loop bound is the length of the ChannelLinkData dimension that
                // eArrayIndex.AUTO selects.
                int AudioAssignmentsCount = ChannelLinkData.GetLength((int)eArrayIndex.AUTO);

                for (int i = 0; i < AudioAssignmentsCount; i++)
                {
                    // Reset for every row, because TestActivateAssignments only ever sets the
                    // flag.
                    skipit = false;
                    TestActivateAssignments(ref skipit, i);
                    // Each kept row becomes one assignment from the audio device name to the audio
                    // rack name, with the AUTO value first and the HW value second.
                    if (!skipit)
                    audioMetersAssignSet.AddAssignment(Globals.STR_AudioDeviceName,
                                                       Globals.STR_AudioRackName,
                                                       ChannelLinkData[i, (int)eArrayIndex.AUTO],
                                                       ChannelLinkData[i, (int)eArrayIndex.HW]);
                }
                // Activated once, after all kept rows have been added.
                audioMetersAssignSet.ActivateSet();
            }
            else
            {
                // Same loop bound as the assignment-set branch.
                int sendingAudioAssignmentsCount = ChannelLinkData.GetLength((int)eArrayIndex.AUTO);
                // Addressed from this device manager's handle to the handle it reports for the
                // audio rack, carrying the manager's server id.
                BulkAudioSubscriptionMsg bulkMsg = new BulkAudioSubscriptionMsg()
                {
                    SrcHandle = MyDeviceManager.Handle,
                    DestHandle = dm.GetAudioHandle(Globals.STR_AudioRackName),
                    SourceServerID = dm.DeviceServerID
                };
                bool skipit = false;

                for (int i = 0; i < sendingAudioAssignmentsCount; i++)
                {
                    skipit = false;
					// Same per-row filter as the other branch; skipit is reset just before.
					TestActivateAssignments(ref skipit, i);  
                    // Each link puts this object's handle between the AUTO and HW values.
                    if (!skipit)
                        bulkMsg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, (int)eArrayIndex.AUTO],
                                                                        this.Handle,
                                                                        ChannelLinkData[i, (int)eArrayIndex.HW]));
                }
                // Every kept row goes out in this one message.
                MyDeviceManager.DmSendMessage(bulkMsg);
            }
        }

        /// <summary>
        /// DataFloatMsg and DataMsg both resolve the id against RecallSvMap, the full set, so
        /// recall-only input channel modes are answered too. All other message types go to
        /// AutoEntryPointMessage.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            // Any exception raised while decoding is passed to Globals.ReportMsgError and not
            // rethrown, so a bad message does not reach the caller.
            try
            {
                Message.eMsgType MsgType = message.MessageType;
                switch (MsgType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        {
                            ushort sv_id = message.SvParamID;
                            AutoStateVars SelStateVariable;
                            // For an unknown id, TryGetValue leaves SelStateVariable null, and
                            // DecodeMessage is still called with that null.
                            RecallSvMap.TryGetValue((StateVariableAutoIDs.AutoAudioDevice)sv_id, out SelStateVariable);
                            DecodeMessage(message, SelStateVariable);
                            break;
                        }
                    case Message.eMsgType.DataMsg:
                        ushort SV = message.SvParamID;
                        AutoStateVars selStateVariableReq;
                        // Same lookup as the float case. The two branches differ only in the
                        // message type they match.
                        RecallSvMap.TryGetValue((StateVariableAutoIDs.AutoAudioDevice)SV, out selStateVariableReq);
                        DecodeMessage(message, selStateVariableReq);
                        break;

                    default:
                        AutoEntryPointMessage(message);
                        break;

                }
            }
            catch (Exception g)
            {
                Globals.ReportMsgError(g);
            }
            // Returns 0 whether decoding succeeded or failed.
            return 0;
        }

        //Automation function, must be specified. Takes an STATEVARIABLE, finds it in the appropriate map,
        //and returns it.
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            // Returns null for an id not in RecallSvMap, which includes any row with an unlisted
            // type code. Because RecallSvMap holds the full set, input channel modes and
            // ChannelModeBlockData are found here too.
            AutoStateVars selRecallVar;
            RecallSvMap.TryGetValue((StateVariableAutoIDs.AutoAudioDevice)SvNumber, out selRecallVar);
            return selRecallVar;
        }

        public override string GetAutoXmlTagFromSVid(uint SViD)
        {
            int CurrentSV = 0;
            // Searches the static table, not the maps, so it also answers for rows the constructor
            // skipped, and the first matching row wins. For an id absent from the table, FindIndex
            // returns -1 and indexing with -1 throws IndexOutOfRangeException.
            CurrentSV = Array.FindIndex(SvIdInitTable, x => x.AutoSvID == SViD);
            return SvIdInitTable[CurrentSV].AutoXmlTag;

        }

        /// <summary>
        /// Arms a one-shot bus-name filter for the next RecallCue. Only entries of the bus-name type
        /// (OutputChanNames, the type of the cue list's bus names filter) count, and if several are
        /// given, the last one wins. A null or empty list, or one with no bus-name entry, leaves no filter.
        /// </summary>
        public void SetSelectedBusNameFilters(List<CueFilterSelection> filterSelection)
		{
			// Cleared first, so a call without a bus-name entry also removes a filter left from
			// an earlier call.
			_BusNameChannelSelections = null;
			// With a null or empty list the loop is skipped and the filter stays cleared.
			if (filterSelection != null && filterSelection.Count > 0)
			{
				foreach (var type in filterSelection)
				{
					// Type is compared as a uint against the OutputChanNames value. Entries of any
					// other type are ignored here.
					if (type.Type == (uint)Galritra.Objects.AutoStateVars.eAutomationReplaytypes.OutputChanNames)
					{
						// The flag array takes the length of Selection, so the filter covers
						// exactly that many ids counted from BusA_LeftBusName. A later matching
						// entry replaces the whole array.
						_BusNameChannelSelections = new bool[type.Selection.Length];
						for (int i = 0; i < type.Selection.Length; i++)
						{
							// Only values above zero set a flag. Example: Selection {0, 2, 0}
							// gives flags false, true, false.
							_BusNameChannelSelections[i] = type.Selection[i] > 0;
						}
					}

				}
			}
		}

		/// <summary>
		/// Returns svMap itself when no filter is armed. With a filter, it builds a new dictionary
		/// holding every entry except the flagged bus-name ids, then clears the filter so it
		/// applies to one recall only. Example with flags false, true, false: the key one past
		/// BusA_LeftBusName is left out and the keys at offsets 0 and 2 stay. Keys below the start
		/// or at offset 3 and beyond also stay.
		/// </summary>
		private Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> filterOutBusNames(Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> svMap)
		{
			// Not a copy: without a filter the caller gets RecallSvMap itself.
			var filteredSessionDictionary = svMap;

			//filters set
			if (_BusNameChannelSelections != null)
			{

				try
				{
					// A new dictionary is built so that filtering never removes entries from
					// RecallSvMap itself.
					filteredSessionDictionary = new Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars>();

					// The flags are indexed from this enum value, so flag k belongs to the key
					// whose value is beginning + k.
					var beginning = (ulong)StateVariableAutoIDs.AutoAudioDevice.BusA_LeftBusName;
					foreach (var kvp in svMap)
					{
						bool includeSVinRecall = true;
						var value = (uint)kvp.Key;
						// Any key outside beginning to beginning + flag count - 1 is kept whatever
						// the flags say.
						if (value >= beginning && value < (beginning + (ulong)_BusNameChannelSelections.Length))
						{
							// A set flag drops the entry, so true means this bus name is not
							// recalled.
							if (_BusNameChannelSelections[value - beginning])
							{
								includeSVinRecall = false;
							}
						}

						if (includeSVinRecall)
						{
							filteredSessionDictionary.Add(kvp.Key, kvp.Value);
						}

					}

					// Cleared only after the whole map has been copied. If the copy throws,
					// control goes to the catch first and the flags stay armed for the next
					// recall.
					_BusNameChannelSelections = null;

				}
				catch (Exception e)
				{
					// After a failure the method still returns the entries copied so far, not the
					// unfiltered map.
					Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
					System.Reflection.MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(e), e.ToString()));
				}

			}

			return filteredSessionDictionary;
        }

        /// <summary>
        /// Recalls a cue into the variables of RecallSvMap, first applying and using up any armed
        /// bus-name filter. SetSelectedBusNameFilters has to be called before each recall that
        /// should be filtered.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
		{
			Dictionary<StateVariableAutoIDs.AutoAudioDevice, AutoStateVars> sessionSvs = null;
			//Filter out BusNames if set
			sessionSvs = filterOutBusNames(RecallSvMap);
			// cueLocation and replayScopeMask are passed to RecallCueData packed in an object
			// array in that order. RecallCueData works on the filtered dictionary, which may be
			// RecallSvMap itself.
			RecallCueData(sessionSvs, new object[] { cueLocation, replayScopeMask });
		}

        /// <summary>
        /// Stores a cue from StoreSvMap, so input channel modes are not written, under the
        /// BusMatrix channel type.
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            base.StoreCueItem<StateVariableAutoIDs.AutoAudioDevice>(saveType, StoreSvMap, StaticCueData.ChannelType.BusMatrix);
        }

        /// <summary>
        /// SvID is narrowed to ushort before the lookup, so in the default unchecked context only
        /// its low 16 bits count: 65537 looks up id 1. A missing id passes null to
        /// GetAudioDataFromSV.
        /// </summary>
        public override string GetLiveData(uint SvID)
        {
            AutoStateVars selLiveVar;
            // Uses RecallSvMap, so live data can be read for recall-only input channel modes as
            // well.
            RecallSvMap.TryGetValue((StateVariableAutoIDs.AutoAudioDevice)(ushort)SvID, out selLiveVar);
            return base.GetAudioDataFromSV(selLiveVar);
        }

		/// <summary>
		/// Ripple data, like stored cues, leaves out the input channel modes.
		/// </summary>
		public override void StoreRippleData(List<CueRippleParam> SourceParamChannelPairs, string fileLocation, CueMaster myCueMaster)
		{
			// Calls the four-argument StoreRippleData overload, not this method, passing
			// StoreSvMap as the variable set.
			StoreRippleData(StoreSvMap, SourceParamChannelPairs, fileLocation, myCueMaster);
		}

	}
}
