/*
 * Keeps the state of a user-defined layer page as numbered state vars and acts on them. The
 * constructor builds the state vars in SvMap and wires six layer commands to handlers, and
 * MapSVIdsToWndObjMap ties the display ids to one window. Data messages reach EntryPointMessage,
 * which passes the message and the matching state var to DecodeMessage. It then either queues a
 * refresh on the mapped window's dispatcher or, for ids with no window, runs a command handler.
 * Handlers, SaveLayer and UpdateLayer queue their layer-library work on this object's Dispatcher
 * through the shared DataUpdate field, while AddtoLayer fills NewLayer and
 * CreateAssignementSetForPageSetup links the same ids to other objects by name.
 */
namespace EcoIndependentWindows
{
    /// <summary>
    /// Inherits the members used here but not declared in it: MaxOutputChannels, MaxInputChannels,
    /// MaxVcas and MaxMixChannels set every loop count, and Name, ObjType, DecodeMessage and
    /// Dispatcher carry the message and threading plumbing.
    /// </summary>
    public class UserLayerObjWcs : Galritra.Objects.SurfaceObject
    {
        private static string _SettingsPath = (@"C:\Galritra\GalritraLayers");

#region Variables

        /// <summary>
        /// Created near the end of the constructor. Every save, update, delete, activate,
        /// deactivate and find call goes through it, so it stays null if the constructor throws
        /// before that step.
        /// </summary>
        private LorroFen.LayerLibrary MyLib;
        /// <summary>
        /// Holds the most recent work item queued on the Dispatcher. Each command method overwrites
        /// it just before BeginInvoke, and BeginInvoke keeps the delegate it was given, so a later
        /// overwrite does not change work that is already queued.
        /// </summary>
        public UpdateLayerData DataUpdate;
        /// <summary>
        /// The set last built by CreateAssignementSetForPageSetup; each call replaces it with a new
        /// one.
        /// </summary>
        private Galritra.Objects.AssignmentSet AssforPage;

        public System.Type ObjectType { get; set; }
        /// <summary>
        /// The device manager passed to the constructor. CreateAssignementSetForPageSetup casts it
        /// to a surface device, and that cast throws if the manager is of another type.
        /// </summary>
        public Galritra.Objects.DeviceManager MyDeviceManager { get; set; }

        /// <summary>
        /// The layer being assembled. AddtoLayer writes its item slots, SaveLayer gives it a
        /// default name and stores it, and UpdateLayer gives it the file name of a matching
        /// existing layer. The constructor sets its colour and type once.
        /// </summary>
        public LorroFen.LayerLibItem NewLayer = new LorroFen.LayerLibItem();

        /// <summary>
        /// Layers as last reported by the library. FindLayers replaces the whole list and
        /// UpdateLayer searches it by name, so it is only as current as the most recent FindLayers
        /// call.
        /// </summary>
        public System.Collections.Generic.List<LorroFen.LayerLibItem> CurrentLayers = new System.Collections.Generic.List<LorroFen.LayerLibItem>();

        /// <summary>
        /// Handlers keyed by command id. EntryPointMessage consults this map only for ids that have
        /// no window in WindObjMap.
        /// </summary>
        public System.Collections.Generic.Dictionary<
            LayerSvIds, CommandHandler
            > SvFunctionMap = new System.Collections.Generic.Dictionary<
                LayerSvIds, CommandHandler
                >();

        /// <summary>
        /// One state var per id, filled in the constructor. Lookups elsewhere use TryGetValue, so
        /// an id with no entry yields null at the lookup instead of an exception.
        /// </summary>
        public System.Collections.Generic.Dictionary<
            LayerSvIds, Galritra.Objects.StateVars
            > SvMap = new System.Collections.Generic.Dictionary<
                LayerSvIds, Galritra.Objects.StateVars
                >();

        /// <summary>
        /// Ids whose changes redraw a window, filled by MapSVIdsToWndObjMap. EntryPointMessage
        /// sends any id found here to UpdateLayerSetupControl instead of to a command handler.
        /// </summary>
        public System.Collections.Generic.Dictionary<
            LayerSvIds, object
            > WindObjMap = new System.Collections.Generic.Dictionary<
            LayerSvIds, object
            >();

        /// <summary>
        /// Values run consecutively from 0 in declaration order. Every map in this class computes
        /// ids as a base entry plus an index, and UpdateLayerSetupControl tests ranges between
        /// entries. Inserting, removing or reordering a member therefore shifts every later id and
        /// breaks that arithmetic.
        /// </summary>
        public enum LayerSvIds : ushort
        {
            /// <summary>
            /// Ids 0 to 5 are the layer commands. Each gets a string state var that holds a layer
            /// name and a handler in SvFunctionMap.
            /// </summary>
            ActivateLayer,
            DeActivateLayer,
            UpdateLayer,
            DeleteLayer,
            ActivateScreen,
            DeactivateUpdate,
            /// <summary>
            /// Channel1Name is id 6, so channel n has the name id 5 + n. The constructor, the
            /// window map and the assignment set all count from this entry.
            /// </summary>
            Channel1Name,
            Channel2Name,
            Channel3Name,
            Channel4Name,
            Channel5Name,
            Channel6Name,
            Channel7Name,
            Channel8Name,
            Channel9Name,
            Channel10Name,
            Channel11Name,
            Channel12Name,
            Channel13Name,
            Channel14Name,
            Channel15Name,
            Channel16Name,
            Channel17Name,
            Channel18Name,
            Channel19Name,
            Channel20Name,
            Channel21Name,
            Channel22Name,
            Channel23Name,
            Channel24Name,
            Channel25Name,
            Channel26Name,
            Channel27Name,
            Channel28Name,
            Channel29Name,
            Channel30Name,
            Channel31Name,
            Channel32Name,
            Channel33Name,
            Channel34Name,
            Channel35Name,
            Channel36Name,
            Channel37Name,
            Channel38Name,
            Channel39Name,
            Channel40Name,
            Channel41Name,
            Channel42Name,
            Channel43Name,
            Channel44Name,
            Channel45Name,
            Channel46Name,
            Channel47Name,
            Channel48Name,
            Channel49Name,
            Channel50Name,
            Channel51Name,
            Channel52Name,
            Channel53Name,
            Channel54Name,
            Channel55Name,
            Channel56Name,
            Channel57Name,
            Channel58Name,
            Channel59Name,
            Channel60Name,
            Channel61Name,
            Channel62Name,
            Channel63Name,
            Channel64Name,
            Channel65Name,
            Channel66Name,
            Channel67Name,
            Channel68Name,
            Channel69Name,
            Channel70Name,
            Channel71Name,
            Channel72Name,
            Channel73Name,
            Channel74Name,
            Channel75Name,
            Channel76Name,
            Channel77Name,
            Channel78Name,
            Channel79Name,
            Channel80Name,
            Channel81Name,
            Channel82Name,
            Channel83Name,
            Channel84Name,
            Channel85Name,
            Channel86Name,
            Channel87Name,
            Channel88Name,
            Channel89Name,
            Channel90Name,
            Channel91Name,
            Channel92Name,
            Channel93Name,
            Channel94Name,
            Channel95Name,
            Channel96Name,
            Channel97Name,
            Channel98Name,
            Channel99Name,
            Channel100Name,
            Channel101Name,
            Channel102Name,
            Channel103Name,
            Channel104Name,
            Channel105Name,
            Channel106Name,
            Channel107Name,
            Channel108Name,
            Channel109Name,
            Channel110Name,
            Channel111Name,
            Channel112Name,
            Channel113Name,
            Channel114Name,
            Channel115Name,
            Channel116Name,
            Channel117Name,
            Channel118Name,
            Channel119Name,
            Channel120Name,
            Channel121Name,
            Channel122Name,
            Channel123Name,
            Channel124Name,
            Channel125Name,
            Channel126Name,
            Channel127Name,
            Channel128Name,
            /// <summary>
            /// Each mode id covers one channel pair, named for that pair. UpdateLayerSetupControl
            /// turns offset t into channels 2t + 1 and 2t + 2, so IpChannelMode_003_004 at offset 1
            /// drives channels 3 and 4.
            /// </summary>
            IpChannelMode_001_002,
            IpChannelMode_003_004,
            IpChannelMode_005_006,
            IpChannelMode_007_008,
            IpChannelMode_009_010,
            IpChannelMode_011_012,
            IpChannelMode_013_014,
            IpChannelMode_015_016,
            IpChannelMode_017_018,
            IpChannelMode_019_020,
            IpChannelMode_021_022,
            IpChannelMode_023_024,
            IpChannelMode_025_026,
            IpChannelMode_027_028,
            IpChannelMode_029_030,
            IpChannelMode_031_032,
            IpChannelMode_033_034,
            IpChannelMode_035_036,
            IpChannelMode_037_038,
            IpChannelMode_039_040,
            IpChannelMode_041_042,
            IpChannelMode_043_044,
            IpChannelMode_045_046,
            IpChannelMode_047_048,
            IpChannelMode_049_050,
            IpChannelMode_051_052,
            IpChannelMode_053_054,
            IpChannelMode_055_056,
            IpChannelMode_057_058,
            IpChannelMode_059_060,
            IpChannelMode_061_062,
            IpChannelMode_063_064,
            IpChannelMode_065_066,
            IpChannelMode_067_068,
            IpChannelMode_069_070,
            IpChannelMode_071_072,
            IpChannelMode_073_074,
            IpChannelMode_075_076,
            IpChannelMode_077_078,
            IpChannelMode_079_080,
            IpChannelMode_081_082,
            IpChannelMode_083_084,
            IpChannelMode_085_086,
            IpChannelMode_087_088,
            IpChannelMode_089_090,
            IpChannelMode_091_092,
            IpChannelMode_093_094,
            IpChannelMode_095_096,
            IpChannelMode_097_098,
            IpChannelMode_099_100,
            IpChannelMode_101_102,
            IpChannelMode_103_104,
            IpChannelMode_105_106,
            IpChannelMode_107_108,
            IpChannelMode_109_110,
            IpChannelMode_111_112,
            IpChannelMode_113_114,
            IpChannelMode_115_116,
            IpChannelMode_117_118,
            IpChannelMode_119_120,
            IpChannelMode_121_122,
            IpChannelMode_123_124,
            IpChannelMode_125_126,
            IpChannelMode_127_128,
            IpChannelMode_129_130,
            /// <summary>
            /// VCA name ids. UpdateLayerSetupControl passes offset + 1 as the VCA number, so the
            /// range covers 1 to 16.
            /// </summary>
            VcaSetupNameSv1,
            VcaSetupNameSv2,
            VcaSetupNameSv3,
            VcaSetupNameSv4,
            VcaSetupNameSv5,
            VcaSetupNameSv6,
            VcaSetupNameSv7,
            VcaSetupNameSv8,
            VcaSetupNameSv9,
            VcaSetupNameSv10,
            VcaSetupNameSv11,
            VcaSetupNameSv12,
            VcaSetupNameSv13,
            VcaSetupNameSv14,
            VcaSetupNameSv15,
            VcaSetupNameSv16,
            /// <summary>
            /// The three mix-name ids are consecutive, so BusLMix_LeftBusName + index reaches each
            /// of them. Offset + 1 numbers the monitor control.
            /// </summary>
            BusLMix_LeftBusName,
            BusRMix_RightBusName,
            BusCMix_LeftBusName,
            /// <summary>
            /// Names alternate left and right for each bus, so BusA_LeftName + k counts sides: k 0
            /// is BusA left, k 1 is BusA right and k 2 is BusB left. The mode and source blocks
            /// below use the same layout.
            /// </summary>
            BusA_LeftName,
            BusA_RightName,
            BusB_LeftName,
            BusB_RightName,
            BusC_LeftName,
            BusC_RightName,
            BusD_LeftName,
            BusD_RightName,
            BusE_LeftName,
            BusE_RightName,
            BusF_LeftName,
            BusF_RightName,
            BusG_LeftName,
            BusG_RightName,
            BusH_LeftName,
            BusH_RightName,
            BusI_LeftName,
            BusI_RightName,
            BusJ_LeftName,
            BusJ_RightName,
            BusK_LeftName,
            BusK_RightName,
            BusL_LeftName,
            BusL_RightName,
            BusM_LeftName,
            BusM_RightName,
            BusN_LeftName,
            BusN_RightName,
            BusO_LeftName,
            BusO_RightName,
            BusP_LeftName,
            BusP_RightName,
            BusQ_LeftName,
            BusQ_RightName,
            BusR_LeftName,
            BusR_RightName,
            BusS_LeftName,
            BusS_RightName,
            BusT_LeftName,
            BusT_RightName,
            BusU_LeftName,
            BusU_RightName,
            BusV_LeftName,
            BusV_RightName,
            BusW_LeftName,
            BusW_RightName,
            BusX_LeftName,
            BusX_RightName,
            BusY_LeftName,
            BusY_RightName,
            BusZ_LeftName,
            BusZ_RightName,
            BusAA_LeftName,
            BusAA_RightName,
            BusAB_LeftName,
            BusAB_RightName,
            BusAC_LeftName,
            BusAC_RightName,
            BusAD_LeftName,
            BusAD_RightName,
            BusAE_LeftName,
            BusAE_RightName,
            BusAF_LeftName,
            BusAF_RightName,
            BusA_LeftMode,
            BusA_RightMode,
            BusB_LeftMode,
            BusB_RightMode,
            BusC_LeftMode,
            BusC_RightMode,
            BusD_LeftMode,
            BusD_RightMode,
            BusE_LeftMode,
            BusE_RightMode,
            BusF_LeftMode,
            BusF_RightMode,
            BusG_LeftMode,
            BusG_RightMode,
            BusH_LeftMode,
            BusH_RightMode,
            BusI_LeftMode,
            BusI_RightMode,
            BusJ_LeftMode,
            BusJ_RightMode,
            BusK_LeftMode,
            BusK_RightMode,
            BusL_LeftMode,
            BusL_RightMode,
            BusM_LeftMode,
            BusM_RightMode,
            BusN_LeftMode,
            BusN_RightMode,
            BusO_LeftMode,
            BusO_RightMode,
            BusP_LeftMode,
            BusP_RightMode,
            BusQ_LeftMode,
            BusQ_RightMode,
            BusR_LeftMode,
            BusR_RightMode,
            BusS_LeftMode,
            BusS_RightMode,
            BusT_LeftMode,
            BusT_RightMode,
            BusU_LeftMode,
            BusU_RightMode,
            BusV_LeftMode,
            BusV_RightMode,
            BusW_LeftMode,
            BusW_RightMode,
            BusX_LeftMode,
            BusX_RightMode,
            BusY_LeftMode,
            BusY_RightMode,
            BusZ_LeftMode,
            BusZ_RightMode,
            BusAA_LeftMode,
            BusAA_RightMode,
            BusAB_LeftMode,
            BusAB_RightMode,
            BusAC_LeftMode,
            BusAC_RightMode,
            BusAD_LeftMode,
            BusAD_RightMode,
            BusAE_LeftMode,
            BusAE_RightMode,
            BusAF_LeftMode,
            BusAF_RightMode,
            /// <summary>
            /// One width id per bus, so there are half as many width ids as name, mode or source
            /// ids.
            /// </summary>
            BusA_WidthMode,
            BusB_WidthMode,
            BusC_WidthMode,
            BusD_WidthMode,
            BusE_WidthMode,
            BusF_WidthMode,
            BusG_WidthMode,
            BusH_WidthMode,
            BusI_WidthMode,
            BusJ_WidthMode,
            BusK_WidthMode,
            BusL_WidthMode,
            BusM_WidthMode,
            BusN_WidthMode,
            BusO_WidthMode,
            BusP_WidthMode,
            BusQ_WidthMode,
            BusR_WidthMode,
            BusS_WidthMode,
            BusT_WidthMode,
            BusU_WidthMode,
            BusV_WidthMode,
            BusW_WidthMode,
            BusX_WidthMode,
            BusY_WidthMode,
            BusZ_WidthMode,
            BusAA_WidthMode,
            BusAB_WidthMode,
            BusAC_WidthMode,
            BusAD_WidthMode,
            BusAE_WidthMode,
            BusAF_WidthMode,
            /// <summary>
            /// Sources use the same alternating layout as names and modes, and they are the last
            /// and largest ids in the enum.
            /// </summary>
            BusA_LeftSource,
            BusA_RightSource,
            BusB_LeftSource,
            BusB_RightSource,
            BusC_LeftSource,
            BusC_RightSource,
            BusD_LeftSource,
            BusD_RightSource,
            BusE_LeftSource,
            BusE_RightSource,
            BusF_LeftSource,
            BusF_RightSource,
            BusG_LeftSource,
            BusG_RightSource,
            BusH_LeftSource,
            BusH_RightSource,
            BusI_LeftSource,
            BusI_RightSource,
            BusJ_LeftSource,
            BusJ_RightSource,
            BusK_LeftSource,
            BusK_RightSource,
            BusL_LeftSource,
            BusL_RightSource,
            BusM_LeftSource,
            BusM_RightSource,
            BusN_LeftSource,
            BusN_RightSource,
            BusO_LeftSource,
            BusO_RightSource,
            BusP_LeftSource,
            BusP_RightSource,
            BusQ_LeftSource,
            BusQ_RightSource,
            BusR_LeftSource,
            BusR_RightSource,
            BusS_LeftSource,
            BusS_RightSource,
            BusT_LeftSource,
            BusT_RightSource,
            BusU_LeftSource,
            BusU_RightSource,
            BusV_LeftSource,
            BusV_RightSource,
            BusW_LeftSource,
            BusW_RightSource,
            BusX_LeftSource,
            BusX_RightSource,
            BusY_LeftSource,
            BusY_RightSource,
            BusZ_LeftSource,
            BusZ_RightSource,
            BusAA_LeftSource,
            BusAA_RightSource,
            BusAB_LeftSource,
            BusAB_RightSource,
            BusAC_LeftSource,
            BusAC_RightSource,
            BusAD_LeftSource,
            BusAD_RightSource,
            BusAE_LeftSource,
            BusAE_RightSource,
            BusAF_LeftSource,
            BusAF_RightSource

        }

        /// <summary>
        /// Each row is an id and a type, with seven rows per bus in this order: left name, left
        /// mode, width, left source, right name, right mode, right source. That gives 32 buses and
        /// 224 rows. Length counts both columns, so Length / 2 is the row count. Only the string
        /// and switch types appear.
        /// </summary>
        public static ushort[,] SvDataTable = {
              { (ushort) LayerSvIds.BusA_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusA_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusA_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusA_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusA_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusA_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusA_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusB_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusB_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusB_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusB_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusB_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusB_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusB_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusC_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusC_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusC_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusC_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusC_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusC_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusC_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusD_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusD_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusD_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusD_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusD_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusD_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusD_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusE_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusE_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusE_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusE_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusE_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusE_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusE_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusF_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusF_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusF_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusF_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusF_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusF_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusF_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusG_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusG_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusG_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusG_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusG_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusG_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusG_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusH_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusH_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusH_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusH_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusH_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusH_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusH_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusI_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusI_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusI_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusI_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusI_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusI_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusI_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusJ_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusJ_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusJ_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusJ_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusJ_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusJ_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusJ_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusK_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusK_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusK_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusK_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusK_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusK_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusK_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusL_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusL_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusL_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusL_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusL_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusL_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusL_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusM_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusM_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusM_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusM_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusM_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusM_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusM_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusN_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusN_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusN_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusN_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusN_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusN_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusN_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusO_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusO_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusO_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusO_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusO_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusO_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusO_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusP_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusP_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusP_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusP_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusP_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusP_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusP_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusQ_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusQ_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusQ_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusQ_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusQ_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusQ_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusQ_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusR_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusR_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusR_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusR_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusR_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusR_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusR_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusS_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusS_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusS_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusS_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusS_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusS_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusS_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusT_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusT_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusT_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusT_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusT_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusT_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusT_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusU_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusU_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusU_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusU_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusU_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusU_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusU_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusV_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusV_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusV_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusV_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusV_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusV_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusV_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusW_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusW_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusW_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusW_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusW_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusW_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusW_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusX_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusX_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusX_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusX_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusX_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusX_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusX_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusY_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusY_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusY_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusY_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusY_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusY_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusY_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusZ_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusZ_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusZ_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusZ_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusZ_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusZ_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusZ_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAA_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAA_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAA_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAA_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAA_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAA_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAA_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAB_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAB_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAB_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAB_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAB_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAB_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAB_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAC_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAC_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAC_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAC_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAC_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAC_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAC_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAD_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAD_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAD_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAD_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAD_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAD_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAD_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAE_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAE_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAE_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAE_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAE_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAE_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAE_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAF_LeftName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAF_LeftMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAF_WidthMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAF_LeftSource, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAF_RightName, (ushort) BusStateVarsTypes.BusSvString},
              { (ushort) LayerSvIds.BusAF_RightMode, (ushort) BusStateVarsTypes.BusSvSwitch},
              { (ushort) LayerSvIds.BusAF_RightSource, (ushort) BusStateVarsTypes.BusSvSwitch},
        };

        /// <summary>
        /// Chooses which state var class and starting value the constructor creates for a table
        /// row. The values follow declaration order from 0 and are stored as ushort in the table's
        /// second column.
        /// </summary>
        public enum BusStateVarsTypes : ushort
        {
            BusSvByte,
            BusSvFreq,
            BusSvGain,
            BusSvQ,
            BusSvSwitch,
            BusSvString,
            BusSvTime,
            BusSvDegrees
        }



        /// <summary>
        /// Signature of the entries in SvFunctionMap. A handler receives the id that triggered it
        /// and reads its layer name from that id's state var.
        /// </summary>
        public delegate void CommandHandler(
            LayerSvIds SvID
        );

        /// <summary>
        /// Parameterless work item type stored in DataUpdate and queued on the Dispatcher.
        /// </summary>
        public delegate void UpdateLayerData(
        );
        #endregion

        /// <summary>
        /// Builds every state var first, then the command map, the library and the layer list. All
        /// of it runs in one try, so an exception part-way, such as SvMap.Add rejecting a duplicate
        /// id, is logged and skips every later step.
        /// </summary>
        public UserLayerObjWcs(Galritra.Objects.DeviceManager dm) : base(dm)
        {
            this.MyDeviceManager = dm;

            // With MaxOutputChannels at 64 this is 32 × 7 = 224, which covers the whole table. A
            // smaller count makes the loop stop after fewer buses' rows.
            int entrylength = (MaxOutputChannels / 2) * 7; // per bus pair: left and right name, mode and source, plus width
            // The table's row count: 448 elements / 2 columns = 224.
            int hitem = SvDataTable.Length / 2;
            try
            {
                // m is never changed, so m * hitem always adds 0 and each state var is keyed by
                // the id stored in its table row.
                int m = 0;
                for (int i = 0; i < entrylength; i++)
                {
                    // The row's type column picks the state var class and its starting value. With
                    // the current table only the switch case (start 1) and the string case run.
                    switch (SvDataTable[i, 1])
                    {
                        case (ushort)BusStateVarsTypes.BusSvByte:
                            Galritra.Objects.StateVarsByte svByte = new Galritra.Objects.StateVarsByte(0, false, false);
                            ushort svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svByte);
                            svByte.Parent = this;
                            break;
                        case (ushort)BusStateVarsTypes.BusSvFreq:
                            Galritra.Objects.StateVarsFreq svFreq = new Galritra.Objects.StateVarsFreq(0, false, false);
                            svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svFreq);
                            svFreq.Parent = this;
                            break;
                        case (ushort)BusStateVarsTypes.BusSvGain:
                            Galritra.Objects.StateVarsGain svGain = new Galritra.Objects.StateVarsGain(55, false, false);
                            svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svGain);
                            svGain.Parent = this;
                            break;
                        case (ushort)BusStateVarsTypes.BusSvQ:
                            Galritra.Objects.StateVarsQ svQ = new Galritra.Objects.StateVarsQ(1.0f, false, false);
                            svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svQ);
                            svQ.Parent = this;
                            break;
                        case (ushort)BusStateVarsTypes.BusSvSwitch:
                            Galritra.Objects.StateVarsSwitch svBsw = new Galritra.Objects.StateVarsSwitch(1, false, false);
                            svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svBsw);
                            svBsw.Parent = this;
                            break;
                        case (ushort)BusStateVarsTypes.BusSvString:
                            // Every bus name, left or right, starts with this same text.
                            Galritra.Objects.StateVarsString svBSt = new Galritra.Objects.StateVarsString("Test Name LEFT A", false, false);
                            svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svBSt);
                            svBSt.Parent = this;
                            break;
                        case (ushort)BusStateVarsTypes.BusSvTime:
                            Galritra.Objects.StateVarsTime svBt = new Galritra.Objects.StateVarsTime(0, false, false);
                            svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svBt);
                            svBt.Parent = this;
                            break;
                        case (ushort)BusStateVarsTypes.BusSvDegrees:
                            Galritra.Objects.StateVarsDegree svBd = new Galritra.Objects.StateVarsDegree(0, false, false);
                            svnumb = (ushort)(SvDataTable[i, 0] + (ushort)(m * hitem));
                            SvMap.Add((LayerSvIds)svnumb, svBd);
                            svBd.Parent = this;
                            break;
                    }
                }

                // Channels
                for (ushort mtu = 0; mtu < MaxInputChannels; mtu++)
                {
                    // Channel n gets id Channel1Name + (n - 1); with 128 inputs this fills ids 6
                    // to 133.
                    Galritra.Objects.StateVarsString ctName = new Galritra.Objects.StateVarsString("INIT", false, false);
                    ushort svnumb = (ushort)(LayerSvIds.Channel1Name + (ushort)mtu);
                    SvMap.Add((LayerSvIds)svnumb, ctName);
                    ctName.Parent = this;
                }

                // Channel byte
                for (ushort cm = 0; cm < MaxInputChannels / 2; cm++)
                {
                    // One mode switch per input pair, each starting at 0, so 128 inputs give 64
                    // switches counted from IpChannelMode_001_002.
                    Galritra.Objects.StateVarsSwitch svCm = new Galritra.Objects.StateVarsSwitch(0, false, false);
                    ushort svnumb = (ushort)(LayerSvIds.IpChannelMode_001_002 + (ushort)cm);
                    SvMap.Add((LayerSvIds)svnumb, svCm);
                    svCm.Parent = this;
                }

                //VCA
                for (ushort v = 0; v < MaxVcas; v++)
                {
                    // MaxVcas names counted from VcaSetupNameSv1, all starting with the same text.
                    Galritra.Objects.StateVarsString svV = new Galritra.Objects.StateVarsString("VCA", false, false);
                    ushort svnumb = (ushort)(LayerSvIds.VcaSetupNameSv1 + (ushort)v);
                    SvMap.Add((LayerSvIds)svnumb, svV);
                    svV.Parent = this;
                }

                // mix

                for (ushort mix = 0; mix < MaxMixChannels; mix++)
                {
                    // MaxMixChannels names counted from BusLMix_LeftBusName; the enum declares
                    // three such ids.
                    Galritra.Objects.StateVarsString svm = new Galritra.Objects.StateVarsString("MON", false, false);
                    ushort svnumb = (ushort)(LayerSvIds.BusLMix_LeftBusName + (ushort)mix);
                    SvMap.Add((LayerSvIds)svnumb, svm);
                    svm.Parent = this;
                }
                //layer
                ushort svnum = 0;
                // Each of the six command ids gets a string state var starting as INIT. They are
                // added in the order 0, 4, 1, 5, 2, 3, which does not affect lookups. The handlers
                // later read their layer names from these vars.
                Galritra.Objects.StateVarsString svS = new Galritra.Objects.StateVarsString("INIT", false, false);
                svnum = 0;
                SvMap.Add((LayerSvIds)svnum, svS);
                svS.Parent = this;
                svS = new Galritra.Objects.StateVarsString("INIT", false, false);
                svnum = 4;
                SvMap.Add((LayerSvIds)svnum, svS);
                svS.Parent = this;
                svS = new Galritra.Objects.StateVarsString("INIT", false, false);
                svnum = 1;
                SvMap.Add((LayerSvIds)svnum, svS);
                svS.Parent = this;
                svS = new Galritra.Objects.StateVarsString("INIT", false, false);
                svnum = 5;
                SvMap.Add((LayerSvIds)svnum, svS);
                svS.Parent = this;
                svS = new Galritra.Objects.StateVarsString("INIT", false, false);
                svnum = 2;
                SvMap.Add((LayerSvIds)svnum, svS);
                svS.Parent = this;
                svS = new Galritra.Objects.StateVarsString("INIT", false, false);
                svnum = 3;
                SvMap.Add((LayerSvIds)svnum, svS);
                svS.Parent = this;

                //Activate lay
                SvFunctionMap.Add(LayerSvIds.ActivateLayer, ActivateLayerFunction);
                //DeActivate lay
                SvFunctionMap.Add(LayerSvIds.DeActivateLayer, DeActivateLayerFunction);
                //Update lay
                SvFunctionMap.Add(LayerSvIds.UpdateLayer, UpdateLayerFunction);
                //Delete lay
                SvFunctionMap.Add(LayerSvIds.DeleteLayer, DeleteLayerFunction);
                // Activate screen
                SvFunctionMap.Add(LayerSvIds.ActivateScreen, ActivateScreenFunction);
                // deactivate and update
                SvFunctionMap.Add(LayerSvIds.DeactivateUpdate, DeActivateLayerUpdateFileFunction);

                // Created after the state vars and handlers, and before FindLayers needs it a few
                // lines below.
                MyLib = new LorroFen.LayerLibrary();

                // Every layer this object builds starts with colour 4 and the common layer type;
                // AddtoLayer changes only its items.
                NewLayer.Colour = 4;
                NewLayer.Type = LorroFen.LayerLibItem.LayerType.COM_LAYER;

                // Loads the current layer list once at construction, with FromImport left false.
                this.FindLayers();
            }
            catch (System.Exception ex)
            {
                // Logs the exception under the process name. The object stays with whatever was
                // built before the failure.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Points each display id at the given window so that EntryPointMessage redraws it.
        /// Clearing first lets the method run again for a new window without duplicate-key errors
        /// from Add. Ids after the bus loops are stored after a cast to UserDefinedLayerWindow,
        /// which throws for any other window type and leaves the map only part-filled.
        /// </summary>
        public void MapSVIdsToWndObjMap(
            System.Windows.Window wnd
        )
        {
            this.WindObjMap.Clear();

            //  Busses
            for (ushort kv = 0; kv < MaxOutputChannels; kv++)
            {
                // Because names alternate sides, kv from 0 to MaxOutputChannels - 1 walks through
                // the bus names in enum order. The mode line does the same for modes.
                this.WindObjMap.Add(
                   (LayerSvIds)(ushort)((ushort)LayerSvIds.BusA_LeftName + kv),
                   wnd
                );
                this.WindObjMap.Add(
                   (LayerSvIds)(ushort)((ushort)LayerSvIds.BusA_LeftMode + kv),
                   wnd
                );
                // Counts from BusA_RightSource, so kv 0 maps BusA's right source and kv 1 maps
                // BusB's left source.
                this.WindObjMap.Add(
                    (LayerSvIds)(ushort)((ushort)LayerSvIds.BusA_RightSource + kv),
                    wnd
                );
            }
            // Width ids are one per bus, so this loop covers half the output count.
            for (ushort kv = 0; kv < MaxOutputChannels / 2; kv++)
            {
                this.WindObjMap.Add(
                   (LayerSvIds)(ushort)((ushort)LayerSvIds.BusA_WidthMode + kv),
                   wnd
                );
            }

            // Channels
            for (ushort mtu = 0; mtu < MaxInputChannels; mtu++)
            {
                // Channel n's name id is mapped here so that UpdateLayerSetupControl can refresh
                // that channel's name control.
                WindObjMap.Add(
                    (LayerSvIds)(ushort)(LayerSvIds.Channel1Name + (ushort)mtu),
                    (UserDefinedLayerWindow)wnd
                );
            }

            // Channel byte
            for (ushort cm = 0; cm < MaxInputChannels / 2; cm++)
            {
                // One entry per channel pair, matching the mode switches created in the
                // constructor.
                WindObjMap.Add(
                    (LayerSvIds)(ushort)(LayerSvIds.IpChannelMode_001_002 + (ushort)cm),
                    (UserDefinedLayerWindow)wnd
                );
            }

            //VCA
            for (ushort v = 0; v < MaxVcas; v++)
            {
                WindObjMap.Add(
                    (LayerSvIds)(ushort)(LayerSvIds.VcaSetupNameSv1 + (ushort)v),
                    (UserDefinedLayerWindow)wnd
                );
            }

            // mix

            for (ushort m = 0; m < MaxMixChannels; m++)
            {
                WindObjMap.Add(
                    (LayerSvIds)(ushort)(LayerSvIds.BusLMix_LeftBusName + (ushort)m),
                    (UserDefinedLayerWindow)wnd
                );
            }
        }

        /// <summary>
        /// Uses the remainder, which keeps the sign of value in C#. So -3 gives -1 and is still
        /// reported odd, while 0 and other even numbers give false.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// Builds an assignment set that links this object's ids to other objects, activates it,
        /// stores it in AssforPage and returns it. Each AddAssignment call passes an object name, a
        /// second name, a number, the same local id twice, and the same connection and event flags.
        /// </summary>
        public Galritra.Objects.AssignmentSet CreateAssignementSetForPageSetup(string objname)
        {
            // Casts the device manager to a surface device; a manager of another type makes this
            // throw before any assignment is added.
            AssforPage = new Galritra.Objects.AssignmentSet(objname, (Galritra.SurfaceDevice)this.MyDeviceManager);

            // Busses

            for (ushort bl = 0; bl < MaxOutputChannels; bl++)
            {
                // Bus rows use the inherited Name instead of objname and pair a fixed base plus bl
                // with the id at the same offset. For bl 3, this pairs 208 with BusA_LeftMode + 3,
                // which is BusB_RightMode.
                AssforPage.AddAssignment(Name,
                                           Galritra.Globals.STR_AudioRackName,
                                           (ushort)((ushort)205 + bl),
                                           (ushort)((ushort)LayerSvIds.BusA_LeftMode + bl),
                                           (ushort)((ushort)LayerSvIds.BusA_LeftMode + bl),
                                           Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                           Galritra.Messages.Message.eEventMode.NoSetLocalEvent);

                // Names use base 133 with the same side-counting offset, so bl 0 links
                // BusA_LeftName and bl 1 links BusA_RightName.
                AssforPage.AddAssignment(Name,
                                           Galritra.Globals.STR_AudioRackName,
                                           (ushort)((ushort)133 + bl),
                                           (ushort)((ushort)LayerSvIds.BusA_LeftName + bl),
                                           (ushort)((ushort)LayerSvIds.BusA_LeftName + bl),
                                           Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                           Galritra.Messages.Message.eEventMode.NoSetLocalEvent);

                // Sources count from BusA_LeftSource with base 306, so bl 0 links BusA's left
                // source.
                AssforPage.AddAssignment(Name,
                                            Galritra.Globals.STR_AudioRackName,
                                            (ushort)((ushort)306 + (ushort)bl),
                                            (ushort)((ushort)LayerSvIds.BusA_LeftSource + (ushort)bl),
                                            (ushort)((ushort)LayerSvIds.BusA_LeftSource + (ushort)bl),
                                            Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                            Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            }
            // Widths are one per bus, so this loop covers half as many entries, with base 274.
            for (ushort bl = 0; bl < MaxOutputChannels / 2; bl++)
            {
                AssforPage.AddAssignment(Name,
                                           Galritra.Globals.STR_AudioRackName,
                                           (ushort)((ushort)274 + bl),
                                           (ushort)((ushort)LayerSvIds.BusA_WidthMode + bl),
                                           (ushort)((ushort)LayerSvIds.BusA_WidthMode + bl),
                                           Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                           Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            }

            // mix
            for (ushort m = 0; m < MaxMixChannels; m++)
            {
                // Mix names use base 197 for each of the MaxMixChannels entries.
                AssforPage.AddAssignment(Name,
                                            Galritra.Globals.STR_AudioRackName,
                                            (ushort)((ushort)197 + (ushort)m),
                                            (ushort)((ushort)LayerSvIds.BusLMix_LeftBusName + (ushort)m),
                                            (ushort)((ushort)LayerSvIds.BusLMix_LeftBusName + (ushort)m),
                                            Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                            Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            }

            // Channels
            for (ushort mtu = 0; mtu < MaxInputChannels; mtu++)
            {
                // Each input channel name links to the object named at the same index in
                // SystemInputChannelNames, with number 0. That array therefore needs at least
                // MaxInputChannels entries or the index throws.
                AssforPage.AddAssignment(
                    objname,
                    Galritra.Objects.BaseObject.SystemInputChannelNames[mtu],
                    (ushort)0,
                    (ushort)((ushort)LayerSvIds.Channel1Name + mtu),
                    (ushort)((ushort)LayerSvIds.Channel1Name + mtu),
                    Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                    Galritra.Messages.Message.eEventMode.NoSetLocalEvent
                );
            }

            // Channel byte
            for (ushort cm = 0; cm < MaxInputChannels / 2; cm++)
            {
                // One row per channel pair, with base 413, matching the mode switches in SvMap.
                AssforPage.AddAssignment(Name,
                                           Galritra.Globals.STR_AudioRackName,
                                           (ushort)((ushort)413 + (ushort)cm),
                                           (ushort)((ushort)LayerSvIds.IpChannelMode_001_002 + (ushort)cm),
                                           (ushort)((ushort)LayerSvIds.IpChannelMode_001_002 + (ushort)cm),
                                           Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                           Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            }

            // vca
            for (ushort v = 0; v < MaxVcas; v++)
            {
                // Reads VcaControllerNames from index 1, so v 0 uses element 1 and the array needs
                // MaxVcas + 1 entries.
                AssforPage.AddAssignment(
                    objname,
                    Galritra.Objects.BaseObject.VcaControllerNames[v + 1],
                    (ushort)0,
                    (ushort)((ushort)LayerSvIds.VcaSetupNameSv1 + v),
                    (ushort)((ushort)LayerSvIds.VcaSetupNameSv1 + v),
                    Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                    Galritra.Messages.Message.eEventMode.NoSetLocalEvent
                );
            }

            // layer
            AssforPage.AddAssignment(objname,
                                       Galritra.Globals.STR_AudioRackName,
                                       (ushort)78,
                                       (ushort)LayerSvIds.DeActivateLayer,
                                       (ushort)LayerSvIds.DeActivateLayer,
                                       Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                       Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            // The command ids pair with fixed numbers: ActivateLayer 77, DeActivateLayer 78,
            // UpdateLayer 79, DeleteLayer 80, ActivateScreen 81 and DeactivateUpdate 82. Like the
            // first layer row, they use objname.
            AssforPage.AddAssignment(objname,
                                       Galritra.Globals.STR_AudioRackName,
                                       (ushort)77,
                                       (ushort)LayerSvIds.ActivateLayer,
                                       (ushort)LayerSvIds.ActivateLayer,
                                       Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                       Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            AssforPage.AddAssignment(objname,
                                       Galritra.Globals.STR_AudioRackName,
                                       (ushort)81,
                                       (ushort)LayerSvIds.ActivateScreen,
                                       (ushort)LayerSvIds.ActivateScreen,
                                       Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                       Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            AssforPage.AddAssignment(objname,
                                       Galritra.Globals.STR_AudioRackName,
                                       (ushort)82,
                                       (ushort)LayerSvIds.DeactivateUpdate,
                                       (ushort)LayerSvIds.DeactivateUpdate,
                                       Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                       Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            AssforPage.AddAssignment(objname,
                                       Galritra.Globals.STR_AudioRackName,
                                       (ushort)79,
                                       (ushort)LayerSvIds.UpdateLayer,
                                       (ushort)LayerSvIds.UpdateLayer,
                                       Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                       Galritra.Messages.Message.eEventMode.NoSetLocalEvent);
            AssforPage.AddAssignment(objname,
                                       Galritra.Globals.STR_AudioRackName,
                                       (ushort)80,
                                       (ushort)LayerSvIds.DeleteLayer,
                                       (ushort)LayerSvIds.DeleteLayer,
                                       Galritra.Messages.Message.eConnectionControlCodes.bModeConnection,
                                       Galritra.Messages.Message.eEventMode.NoSetLocalEvent);

            // ActivateSet runs only after every assignment has been added, and the same instance
            // is then returned.
            AssforPage.ActivateSet();

            return AssforPage;
        }


        /// <summary>
        /// Returns 0 on every path, including after handing a non-data message to the base, whose
        /// return value is dropped. Any exception is logged along with this object's Name and not
        /// rethrown.
        /// </summary>
        public override ushort EntryPointMessage(
            Galritra.Messages.Message message
        )
        {

            try
            {
                if (message.MessageType == Galritra.Messages.Message.eMsgType.DataMsg)
                {
                    // The message's parameter id is used directly as the LayerSvIds key for all
                    // three maps.
                    ushort sv = message.SvParamID;

                    Galritra.Objects.StateVars state;

                    // An unknown id leaves state null, and that null is passed on to DecodeMessage
                    // as it is.
                    SvMap.TryGetValue((LayerSvIds)sv, out state);

                    // DecodeMessage runs before the window refresh is queued or the handler is
                    // called, and both of those then read their data from this same state var.
                    DecodeMessage(
                        message,
                        state
                    );
                    object valObj;
                    WindObjMap.TryGetValue((LayerSvIds)sv, out valObj);

                    // The as cast gives null for a missing entry or a non-window value, which
                    // sends the id down the command path.
                    System.Windows.Window w = (valObj as System.Windows.Window);

                    int seq = ObjType;
                    if (w != null)
                    {

                        // Queues UpdateLayerSetupControl on the window's own dispatcher and
                        // returns at once. The refresh runs later on that thread, so this method's
                        // catch does not see its exceptions.
                        w.Dispatcher.BeginInvoke(
                            new UpdateLayerSetupStatus(UpdateLayerSetupControl),
                            w,
                            seq,
                            (LayerSvIds)sv);

                    }
                    else
                    {

                        // Only ids without a window reach this point. The constructor registers
                        // handlers just for the six command ids, so any other id ends here with no
                        // action.
                        CommandHandler cmdHandler;
                        SvFunctionMap.TryGetValue((LayerSvIds)sv, out cmdHandler);

                        if (cmdHandler != null)
                        {
                            // Runs on the thread that delivered the message; the non-empty
                            // handlers just queue their work on this object's Dispatcher.
                            cmdHandler((LayerSvIds)sv);
                        }
                    }

                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (System.Exception ex)
            {
                // Writes two log entries: first the object's name, then the full exception text.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Can't find SV in this BusesSetup object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Returns the state var for an id, or null when SvMap has no entry, so callers must check
        /// for null.
        /// </summary>
        public override
            Galritra.Objects.StateVars getSV(
            ushort SvNumber
            )
        {
            Galritra.Objects.StateVars state;
            SvMap.TryGetValue((LayerSvIds)SvNumber, out state);

            return state;
        }

        /// <summary>
        /// Replaces CurrentLayers with the library's current list and passes FromImport through. On
        /// failure it logs at critical level and dumps the stack, and CurrentLayers keeps its
        /// previous contents.
        /// </summary>
        public void FindLayers(bool FromImport = false)
        {
            try
            {
                CurrentLayers = MyLib.FindCurrentLayers(FromImport);
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), LorroFen.EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
                Galritra.Objects.BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Creates one library item and stores it in NewLayer's slot at position, replacing
        /// whatever was there. Inside this method Name is the parameter, not the inherited object
        /// name. Type is bound dynamically, so it must expose ModeforLayers, plus TitletextLeft for
        /// VCA items, or the call fails at run time.
        /// </summary>
        public void AddtoLayer(int position, string Name, object Type, int channelNum)
        {

            LorroFen.LayerLibItem.Libitem litem = new LorroFen.LayerLibItem.Libitem();
            dynamic libtype = Type;
            litem.Name = Name;

            // Casting to the enum accepts any numeric value. A value that matches no case below
            // leaves Number at its default.
            LorroFen.LayerLibItem.Libitem.Types ta = (LorroFen.LayerLibItem.Libitem.Types)libtype.ModeforLayers;
            litem.Type = ta;

            // Converts channelNum to the item's Number by type: output and master subtract 1,
            // input adds 1, VCA subtracts 1 and monitor keeps the value. For channelNum 4, an
            // output gives 3 and an input gives 5.
            switch (litem.Type)
            {
                case LorroFen.LayerLibItem.Libitem.Types.OutputChannel:
                case LorroFen.LayerLibItem.Libitem.Types.MasterChannel:
                    litem.Number = channelNum - 1;
                    break;
                case LorroFen.LayerLibItem.Libitem.Types.InputChannel:
                    litem.Number = channelNum + 1;
                    break;
                case LorroFen.LayerLibItem.Libitem.Types.VCASetup:

                    // VCA items take their name from the control's TitletextLeft, which replaces
                    // the Name argument.
                    litem.Name = libtype.TitletextLeft;
                    litem.Number = channelNum - 1;

                    break;
                case LorroFen.LayerLibItem.Libitem.Types.Monitor:
                    litem.Number = channelNum;
                    break;
            }
            NewLayer.LayeritemList[position] = litem;
        }

        /// <summary>
        /// Stores NewLayer as a new layer, naming it New Layer when no name was set. The save, the
        /// state var change and the list reload run later on this object's Dispatcher at Send
        /// priority, the highest, and not on the caller's thread.
        /// </summary>
        public void SaveLayer()
        {
            if (NewLayer.Name == null)
            {
                NewLayer.Name = "New Layer";
            }
            DataUpdate = () =>
        {
            // After saving, writes NewLayer's name into the UpdateLayer state var, notifies its
            // subscribers and reloads the list. The cast expects that entry to be the string var
            // made in the constructor.
            MyLib.SaveLayer(NewLayer);
            Galritra.Objects.StateVars valu;
            SvMap.TryGetValue(LayerSvIds.UpdateLayer, out valu);
            ((Galritra.Objects.StateVarsString)valu).Data = NewLayer.Name;
            valu.NotifySubscriber();
            FindLayers();
        };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                    DataUpdate
            );

        }
        /// <summary>
        /// Writes NewLayer over an existing layer file. NewName, which defaults to NewLayer.Name,
        /// is used only to find that layer; NewLayer.Name itself is not changed.
        /// </summary>
        public void UpdateLayer(string NewName = null)
        {
            if (NewName == null)
            {
                NewName = NewLayer.Name;
            }
            // Copies the file name of every matching layer in turn, so with duplicate names the
            // last match wins. With no match, NewLayer keeps the file name it already had.
            foreach (LorroFen.LayerLibItem item in CurrentLayers)
            {
                if (item.Name == NewName)
                {
                    NewLayer.FileName = item.FileName;
                }

            }
            DataUpdate = () =>
        {
            // Then announces NewLayer.Name, not NewName, through the UpdateLayer state var and
            // reloads the list.
            MyLib.UpdateLayer(NewLayer);
            Galritra.Objects.StateVars valu;
            SvMap.TryGetValue(LayerSvIds.UpdateLayer, out valu);
            ((Galritra.Objects.StateVarsString)valu).Data = NewLayer.Name;
            valu.NotifySubscriber();
            FindLayers();
        };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                    DataUpdate
            );

        }

        /// <summary>
        /// Deletes the layer named in the DeleteLayer state var. Only when the library reports
        /// success are UpdateLayer's subscribers notified, with that var's value unchanged, and the
        /// list reloaded.
        /// </summary>
        private void DeleteLayerFunction(LayerSvIds SvID)
        {
            DataUpdate = () =>
        {
            Galritra.Objects.StateVars Svval;
            SvMap.TryGetValue(SvID, out Svval);
            bool valres = MyLib.DeleteLayer(((Galritra.Objects.StateVarsString)Svval).Data);
            if (valres == true)
            {
                SvMap.TryGetValue(LayerSvIds.UpdateLayer, out Svval);
                Svval.NotifySubscriber();
                FindLayers();
            }
        };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                    DataUpdate
            );
        }


        private void UpdateLayerFunction(LayerSvIds SvID)
        {

        }

        /// <summary>
        /// Makes the layer named in the ActivateLayer state var active, then copies that name into
        /// the ActivateScreen state var and notifies its subscribers. Unlike
        /// ActivateScreenFunction, it does not reload the layer list.
        /// </summary>
        private void ActivateLayerFunction(LayerSvIds SvID)
        {
            DataUpdate = () =>
        {
            Galritra.Objects.StateVars Svval;
            SvMap.TryGetValue(SvID, out Svval);
            MyLib.MakeLayerActive(((Galritra.Objects.StateVarsString)Svval).Data);
            Galritra.Objects.StateVars Svn;
            SvMap.TryGetValue(LayerSvIds.ActivateScreen, out Svn);
            ((Galritra.Objects.StateVarsString)Svn).Data = ((Galritra.Objects.StateVarsString)Svval).Data;
            Svn.NotifySubscriber();
        };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                    DataUpdate
            );
        }

        /// <summary>
        /// Makes the layer named in the ActivateScreen state var active, then reloads the list so
        /// CurrentLayers reflects the change.
        /// </summary>
        private void ActivateScreenFunction(LayerSvIds SvID)
        {
            DataUpdate = () =>
        {
            Galritra.Objects.StateVars Svval;
            SvMap.TryGetValue(SvID, out Svval);
            MyLib.MakeLayerActive(((Galritra.Objects.StateVarsString)Svval).Data);
            FindLayers();
        };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                    DataUpdate
            );
        }

        /// <summary>
        /// Marks the layer named in the DeActivateLayer state var inactive. The layer list is not
        /// reloaded afterwards.
        /// </summary>
        private void DeActivateLayerFunction(LayerSvIds SvID)
        {
            DataUpdate = () =>
        {
            Galritra.Objects.StateVars Svval;
            SvMap.TryGetValue(SvID, out Svval);
            MyLib.MakeLayerDeActive(((Galritra.Objects.StateVarsString)Svval).Data);
        };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                    DataUpdate
            );
        }
        /// <summary>
        /// Matches UpdateLayerSetupControl so EntryPointMessage can queue it with BeginInvoke; the
        /// arguments passed there must stay in this order.
        /// </summary>
        private delegate void UpdateLayerSetupStatus(
            System.Windows.Window wnd,
            int objtype,
            LayerSvIds SvID
        );

        /// <summary>
        /// Same steps as DeActivateLayerFunction, but takes the name from the DeactivateUpdate
        /// state var.
        /// </summary>
        private void DeActivateLayerUpdateFileFunction(LayerSvIds SvID)
        {
            DataUpdate = () =>
        {
            Galritra.Objects.StateVars Svval;
            SvMap.TryGetValue(SvID, out Svval);
            MyLib.MakeLayerDeActive(((Galritra.Objects.StateVarsString)Svval).Data);
        };
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                    DataUpdate
            );
        }

        /// <summary>
        /// Runs on the window's dispatcher and copies one state var into the window. The id's range
        /// decides which setter is called, and the offset from the range's start becomes a 1-based
        /// number. The window is cast to UserDefinedLayerWindow and the state var to the class made
        /// for that range, so both must match.
        /// </summary>
        private void UpdateLayerSetupControl(
            System.Windows.Window wndId,
            int objtype,
            LayerSvIds SvID
            )
        {

            //  Busses

            System.Type type = wndId.GetType();

            // Mix names are tested on their own, ahead of the chain below. BusRMix_RightBusName
            // has offset 1, so it updates monitor control 2.
            if ((ushort)SvID >= (ushort)LayerSvIds.BusLMix_LeftBusName && (ushort)SvID <= (ushort)LayerSvIds.BusCMix_LeftBusName)
            {
                Galritra.Objects.StateVars svname;
                SvMap.TryGetValue((LayerSvIds)SvID, out svname);
                Galritra.Objects.StateVarsString pst = (Galritra.Objects.StateVarsString)svname;
                string nstr = pst.Data;
                int tnum = (ushort)SvID - (ushort)LayerSvIds.BusLMix_LeftBusName;
                ((UserDefinedLayerWindow)wndId).SetMonitorControlName(tnum + 1, nstr);
            }

            // Bus numbers here count sides, because names alternate: BusB_LeftName has offset 2
            // and becomes number 3.
            if ((ushort)SvID >= (ushort)LayerSvIds.BusA_LeftName && (ushort)SvID <= (ushort)LayerSvIds.BusA_LeftName + MaxOutputChannels - 1)
            {
                Galritra.Objects.StateVars svname;
                SvMap.TryGetValue((LayerSvIds)SvID, out svname);
                Galritra.Objects.StateVarsString pst = (Galritra.Objects.StateVarsString)svname;
                string nstr = pst.Data;
                int tnum = (ushort)SvID - (ushort)LayerSvIds.BusA_LeftName;
                ((UserDefinedLayerWindow)wndId).SetBusControlName(tnum + 1, nstr);
            }
            else if ((ushort)SvID >= (ushort)LayerSvIds.BusA_LeftMode && (ushort)SvID <= (ushort)LayerSvIds.BusA_LeftMode + MaxOutputChannels - 1)
            {
                Galritra.Objects.StateVars svMode;
                SvMap.TryGetValue((LayerSvIds)SvID, out svMode);
                // Modes use the same side count as names, and the switch value goes straight to
                // SetBusMode.
                int tnum = (ushort)SvID - (ushort)LayerSvIds.BusA_LeftMode;
                Galritra.Objects.StateVarsSwitch psm = (Galritra.Objects.StateVarsSwitch)svMode;
                int modnme = psm.Data;
                ((UserDefinedLayerWindow)wndId).SetBusMode(tnum + 1, psm.Data);
            }
            else if ((ushort)SvID >= (ushort)LayerSvIds.BusA_WidthMode && (ushort)SvID <= (ushort)LayerSvIds.BusA_WidthMode + (ushort)MaxOutputChannels / 2 - 1)
            {
                Galritra.Objects.StateVars svWidth;
                SvMap.TryGetValue((LayerSvIds)SvID, out svWidth);
                // One width id covers both sides of a bus, so offset t sets numbers 2t + 1 and 2t
                // + 2. BusC_WidthMode has offset 2 and sets 5 and 6.
                int tnum = (ushort)SvID - (ushort)LayerSvIds.BusA_WidthMode;
                Galritra.Objects.StateVarsSwitch psw = (Galritra.Objects.StateVarsSwitch)svWidth;

                ((UserDefinedLayerWindow)wndId).SetBusWidth(tnum * 2 + 1, tnum * 2 + 2, psw.Data);
            }

            //  Channels
            else if ((ushort)SvID <= (ushort)LayerSvIds.Channel1Name + MaxInputChannels - 1)
            {
                // This branch tests only an upper bound. Any id not matched above and no higher
                // than the last input channel name lands here, and its number is its offset from
                // Channel1Name plus 1, so Channel5Name gives 5.
                Galritra.Objects.StateVars svname;
                SvMap.TryGetValue((LayerSvIds)SvID, out svname);
                int tnum = (ushort)SvID - (ushort)LayerSvIds.Channel1Name;
                Galritra.Objects.StateVarsString pst = (Galritra.Objects.StateVarsString)svname;
                string nstr = pst.Data;
                ((UserDefinedLayerWindow)wndId).SetChannelControlName(tnum + 1, nstr);
            }
            else if ((ushort)SvID >= (ushort)LayerSvIds.IpChannelMode_001_002 && (ushort)SvID <= (ushort)LayerSvIds.IpChannelMode_129_130)
            {
                Galritra.Objects.StateVars svMode;
                SvMap.TryGetValue((LayerSvIds)SvID, out svMode);
                // Offset t updates channels 2t + 1 and 2t + 2, the pair in the id's name.
                // IpChannelMode_005_006 has offset 2 and sets channels 5 and 6.
                int tnum = (ushort)SvID - (ushort)LayerSvIds.IpChannelMode_001_002;
                Galritra.Objects.StateVarsSwitch psm = (Galritra.Objects.StateVarsSwitch)svMode;
                int modnme = psm.Data;
                ((UserDefinedLayerWindow)wndId).SetChannelControlMode(tnum * 2 + 1, tnum * 2 + 2, modnme);
            }

            //  VCA
            else if ((ushort)SvID >= (ushort)LayerSvIds.VcaSetupNameSv1 && (ushort)SvID <= (ushort)LayerSvIds.VcaSetupNameSv16)
            {
                Galritra.Objects.StateVars svMode;
                SvMap.TryGetValue((LayerSvIds)SvID, out svMode);
                // The VCA number is offset + 1, running from 1 for VcaSetupNameSv1 to 16 for
                // VcaSetupNameSv16.
                int tnum = (ushort)SvID - (ushort)LayerSvIds.VcaSetupNameSv1;
                Galritra.Objects.StateVarsString psm = (Galritra.Objects.StateVarsString)svMode;
                string nname = psm.Data;
                ((UserDefinedLayerWindow)wndId).Update_VCA_MUTE_Name(tnum + 1, nname);

            }
        }
    }
}
