/*
 * Keeps the state variables for a setup window that assigns input channels to VCA, mute or delay
 * groups, and relays values between incoming messages and that window. The constructor registers
 * every variable in SvMap under an AssignVCASvIds key. CreateAssignementSetForVCAObj binds those
 * keys to controllers and channels in one AssignmentSet per mode and leaves only the current
 * mode's set active. MapSVIdsToWndObjMap sets SetupModeType and lists in WindObjMap the IDs that
 * should refresh the window. EntryPointMessage decodes data into a variable and, for listed IDs,
 * queues UpdateVCAAssignControl on the window's dispatcher. HardwareEvent writes selection and
 * switch values chosen by SetupModeType, so the mode must be set before either of these calls.
 */
using Galritra;
using Galritra.Objects;
using StateVariablesIds = Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Windows;

namespace EcoIndependentWindows
{
    /// <summary>
    /// Surface object holding one state variable per channel name, group setup, reset, set-all,
    /// clear-all, block and name slot. Its behaviour switches on SetupModeType between three modes.
    /// The three AssignmentSet fields let each mode keep its own set, and after
    /// CreateAssignementSetForVCAObj runs only the set for the current mode is left active.
    /// </summary>
    public class AssignVCAObjIW : SurfaceObject
    {
        /// <summary>
        /// Chooses which group kind every other method works on. Its default is Undefined, the
        /// first enum member. CreateAssignementSetForVCAObj treats Undefined like mute setup,
        /// HardwareEvent treats it like delay-group setup, and MapSVIdsToWndObjMap maps the
        /// delay-group IDs for it. Because these differ, set it before any of those calls.
        /// </summary>
        public WindowsModes SetupModeType { get; set; }
        /// <summary>
        /// Device manager passed to the constructor. CreateAssignementSetForVCAObj casts it to
        /// SurfaceDevice when it first creates each AssignmentSet, so the object given here must be
        /// a SurfaceDevice at run time, or that cast throws InvalidCastException.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }
        /// <summary>
        /// Zero-based index of the group the window currently works on: 0 means VCA 1, mute group 1
        /// or delay group A. The constructor leaves it at -1, which HardwareEvent reads as nothing
        /// selected for setup assignments, and the select events overwrite it with the first byte
        /// of their data block. It is added to the first enum ID of a run, so it reaches the
        /// intended variable only while it stays below that run's size.
        /// </summary>
        public int SelectedVCAControllerIndex
        {
            get { return mSelectedVCAControllerIndex; }
            set { mSelectedVCAControllerIndex = value; }
        }

        /// <summary>
        /// One AssignmentSet per mode. CreateAssignementSetForVCAObj creates each one lazily the
        /// first time its mode is used and reuses it afterwards. They stay null until then, which
        /// is why every deactivation of another mode's set checks for null first.
        /// </summary>
        public AssignmentSet AssChannelIpVCAObj;
        public AssignmentSet AssChannelIpMuteObj;
        public AssignmentSet AssChannelIpDelayGroupsObj;
        /// <summary>
        /// Window most recently handed to MapSVIdsToWndObjMap, stored there together with the mode.
        /// </summary>
        Window assignvca_wnd;
        private DeviceManager m_DeviceManager;
        private int mSelectedVCAControllerIndex = 0;

        /// <summary>
        /// Tables from a zero-based mute group index to the matching CentreSurfaceDeviceIDs member.
        /// The constructor fills each with keys 0 to 7, so index 0 maps to the member numbered 1. A
        /// key outside 0..7 is absent: an indexer read would throw KeyNotFoundException, while
        /// TryGetValue would return false.
        /// </summary>
        public Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs> MapIndexMuteResetToSurfaceDeviceID = new Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs>();
        public Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs> MapIndexMuteSetAllToSurfaceDeviceID = new Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs>();
        public Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs> MapIndexMuteToSurfaceDeviceID = new Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs>();

        /// <summary>
        /// The same kind of index-to-device-ID table for VCA assignment, delay assignment, VCA
        /// reset and VCA assign-all. The constructor fills each with keys 0 to 15, each mapping to
        /// the member numbered one higher.
        /// </summary>
        public Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs> MapIndexToSurfaceDeviceID = new Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs>();
        public Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs> MapIndexDGToSurfaceDeviceID = new Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs>();
        public Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs> MapIndexVCAResetToSurfaceDeviceID = new Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs>();
        public Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs> MapIndexVCASetAllToSurfaceDeviceID = new Dictionary<int, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs>();

        /// <summary>
        /// IDs of every state variable of this object. They also serve as the SvParamID of incoming
        /// messages and as the local IDs in the assignment sets. Members come in contiguous runs,
        /// and code throughout computes IDs as the first member of a run plus an offset (VCASetup1
        /// + i, Channel1Name + ch). Inserting, removing or reordering members therefore shifts
        /// those sums onto other variables. The declared ushort base keeps every value within
        /// 0..65535.
        /// </summary>
        public enum AssignVCASvIds : ushort
        {
            /// <summary>
            /// Channel1Name through Channel128Name take IDs 0 to 127, so a channel name ID equals
            /// its zero-based channel number. UpdateVCAAssignControl relies on this: it treats any
            /// ID up to 127 as a channel name and shows it under channel ID + 1.
            /// </summary>
            Channel1Name = 0, //Channel Name sting 
            Channel2Name = 1, //Channel Name sting 
            Channel3Name = 2, //Channel Name sting 
            Channel4Name = 3, //Channel Name sting 
            Channel5Name = 4, //Channel Name sting 
            Channel6Name = 5, //Channel Name sting 
            Channel7Name = 6, //Channel Name sting 
            Channel8Name = 7, //Channel Name sting 
            Channel9Name = 8, //Channel Name sting 
            Channel10Name = 9, //Channel Name sting 
            Channel11Name = 10, //Channel Name sting 
            Channel12Name = 11, //Channel Name sting 
            Channel13Name = 12, //Channel Name sting 
            Channel14Name = 13, //Channel Name sting 
            Channel15Name = 14, //Channel Name sting 
            Channel16Name = 15, //Channel Name sting 
            Channel17Name = 16, //Channel Name sting 
            Channel18Name = 17, //Channel Name sting 
            Channel19Name = 18, //Channel Name sting 
            Channel20Name = 19, //Channel Name sting 
            Channel21Name = 20, //Channel Name sting 
            Channel22Name = 21, //Channel Name sting 
            Channel23Name = 22, //Channel Name sting 
            Channel24Name = 23, //Channel Name sting 
            Channel25Name = 24, //Channel Name sting 
            Channel26Name = 25, //Channel Name sting 
            Channel27Name = 26, //Channel Name sting 
            Channel28Name = 27, //Channel Name sting 
            Channel29Name = 28, //Channel Name sting 
            Channel30Name = 29, //Channel Name sting 
            Channel31Name = 30, //Channel Name sting 
            Channel32Name = 31, //Channel Name sting 
            Channel33Name = 32, //Channel Name sting 
            Channel34Name = 33, //Channel Name sting 
            Channel35Name = 34, //Channel Name sting 
            Channel36Name = 35, //Channel Name sting 
            Channel37Name = 36, //Channel Name sting 
            Channel38Name = 37, //Channel Name sting 
            Channel39Name = 38, //Channel Name sting 
            Channel40Name = 39, //Channel Name sting 
            Channel41Name = 40, //Channel Name sting 
            Channel42Name = 41, //Channel Name sting 
            Channel43Name = 42, //Channel Name sting 
            Channel44Name = 43, //Channel Name sting 
            Channel45Name = 44, //Channel Name sting 
            Channel46Name = 45, //Channel Name sting 
            Channel47Name = 46, //Channel Name sting 
            Channel48Name = 47, //Channel Name sting 
            Channel49Name = 48, //Channel Name sting 
            Channel50Name = 49, //Channel Name sting 
            Channel51Name = 50, //Channel Name sting 
            Channel52Name = 51, //Channel Name sting 
            Channel53Name = 52, //Channel Name sting 
            Channel54Name = 53, //Channel Name sting 
            Channel55Name = 54, //Channel Name sting 
            Channel56Name = 55, //Channel Name sting 
            Channel57Name = 56, //Channel Name sting 
            Channel58Name = 57, //Channel Name sting 
            Channel59Name = 58, //Channel Name sting 
            Channel60Name = 59, //Channel Name sting 
            Channel61Name = 60, //Channel Name sting 
            Channel62Name = 61, //Channel Name sting 
            Channel63Name = 62, //Channel Name sting 
            Channel64Name = 63, //Channel Name sting 
            Channel65Name = 64, //Channel Name sting 
            Channel66Name = 65, //Channel Name sting 
            Channel67Name = 66, //Channel Name sting 
            Channel68Name = 67, //Channel Name sting 
            Channel69Name = 68, //Channel Name sting 
            Channel70Name = 69, //Channel Name sting 
            Channel71Name = 70, //Channel Name sting 
            Channel72Name = 71, //Channel Name sting 
            Channel73Name = 72, //Channel Name sting 
            Channel74Name = 73, //Channel Name sting 
            Channel75Name = 74, //Channel Name sting 
            Channel76Name = 75, //Channel Name sting 
            Channel77Name = 76, //Channel Name sting 
            Channel78Name = 77, //Channel Name sting 
            Channel79Name = 78, //Channel Name sting 
            Channel80Name = 79, //Channel Name sting 
            Channel81Name = 80, //Channel Name sting 
            Channel82Name = 81, //Channel Name sting 
            Channel83Name = 82, //Channel Name sting 
            Channel84Name = 83, //Channel Name sting 
            Channel85Name = 84, //Channel Name sting 
            Channel86Name = 85, //Channel Name sting 
            Channel87Name = 86, //Channel Name sting 
            Channel88Name = 87, //Channel Name sting 
            Channel89Name = 88, //Channel Name sting 
            Channel90Name = 89, //Channel Name sting 
            Channel91Name = 90, //Channel Name sting 
            Channel92Name = 91, //Channel Name sting 
            Channel93Name = 92, //Channel Name sting 
            Channel94Name = 93, //Channel Name sting 
            Channel95Name = 94, //Channel Name sting 
            Channel96Name = 95, //Channel Name sting 
            Channel97Name = 96, //Channel Name sting 
            Channel98Name = 97, //Channel Name sting 
            Channel99Name = 98, //Channel Name sting 
            Channel100Name = 99, //Channel Name sting 
            Channel101Name = 100, //Channel Name sting 
            Channel102Name = 101, //Channel Name sting 
            Channel103Name = 102, //Channel Name sting 
            Channel104Name = 103, //Channel Name sting 
            Channel105Name = 104, //Channel Name sting 
            Channel106Name = 105, //Channel Name sting 
            Channel107Name = 106, //Channel Name sting 
            Channel108Name = 107, //Channel Name sting 
            Channel109Name = 108, //Channel Name sting 
            Channel110Name = 109, //Channel Name sting 
            Channel111Name = 110, //Channel Name sting 
            Channel112Name = 111, //Channel Name sting 
            Channel113Name = 112, //Channel Name sting 
            Channel114Name = 113, //Channel Name sting 
            Channel115Name = 114, //Channel Name sting 
            Channel116Name = 115, //Channel Name sting 
            Channel117Name = 116, //Channel Name sting 
            Channel118Name = 117, //Channel Name sting 
            Channel119Name = 118, //Channel Name sting 
            Channel120Name = 119, //Channel Name sting 
            Channel121Name = 120, //Channel Name sting 
            Channel122Name = 121, //Channel Name sting 
            Channel123Name = 122, //Channel Name sting 
            Channel124Name = 123, //Channel Name sting 
            Channel125Name = 124, //Channel Name sting 
            Channel126Name = 125, //Channel Name sting 
            Channel127Name = 126, //Channel Name sting 
            Channel128Name = 127, //Channel Name sting 
            /// <summary>
            /// Sixteen VCA setup switches, 128 to 143. HardwareEvent writes VCASetup1 +
            /// SelectedVCAControllerIndex, so index 2 lands on VCASetup3 (130).
            /// </summary>
            VCASetup1 = 128,
            VCASetup2 = 129,
            VCASetup3 = 130,
            VCASetup4 = 131,
            VCASetup5 = 132,
            VCASetup6 = 133,
            VCASetup7 = 134,
            VCASetup8 = 135,
            VCASetup9 = 136,
            VCASetup10 = 137,
            VCASetup11 = 138,
            VCASetup12 = 139,
            VCASetup13 = 140,
            VCASetup14 = 141,
            VCASetup15 = 142,
            VCASetup16 = 143,
            /// <summary>
            /// Sixteen delay-group setup switches lettered A to P, 144 to 159. The letter order is
            /// the offset order, so DGSetupA + 4 is DGSetupE (148).
            /// </summary>
            DGSetupA = 144,
            DGSetupB = 145,
            DGSetupC = 146,
            DGSetupD = 147,
            DGSetupE = 148,
            DGSetupF = 149,
            DGSetupG = 150,
            DGSetupH = 151,
            DGSetupI = 152,
            DGSetupJ = 153,
            DGSetupK = 154,
            DGSetupL = 155,
            DGSetupM = 156,
            DGSetupN = 157,
            DGSetupO = 158,
            DGSetupP = 159,
            /// <summary>
            /// The constructor adds no SvMap entry for VCABlock1 to VCABlock16 (160 to 175), so
            /// SvMap lookups for these IDs yield null. The VCA blocks that are registered and bound
            /// use the Vca1Block run further down.
            /// </summary>
            VCABlock1 = 160,
            VCABlock2 = 161,
            VCABlock3 = 162,
            VCABlock4 = 163,
            VCABlock5 = 164,
            VCABlock6 = 165,
            VCABlock7 = 166,
            VCABlock8 = 167,
            VCABlock9 = 168,
            VCABlock10 = 169,
            VCABlock11 = 170,
            VCABlock12 = 171,
            VCABlock13 = 172,
            VCABlock14 = 173,
            VCABlock15 = 174,
            VCABlock16 = 175,
            /// <summary>
            /// VCASetupName1 to VCASetupName16 are registered to the same StateVarsString objects
            /// as VcaSetupNameSv1 to VcaSetupNameSv16, so a write through either ID changes one
            /// shared variable.
            /// </summary>
            VCASetupName1 = 176,
            VCASetupName2 = 177,
            VCASetupName3 = 178,
            VCASetupName4 = 179,
            VCASetupName5 = 180,
            VCASetupName6 = 181,
            VCASetupName7 = 182,
            VCASetupName8 = 183,
            VCASetupName9 = 184,
            VCASetupName10 = 185,
            VCASetupName11 = 186,
            VCASetupName12 = 187,
            VCASetupName13 = 188,
            VCASetupName14 = 189,
            VCASetupName15 = 190,
            VCASetupName16 = 191,
            /// <summary>
            /// Reset switches, one per VCA (192 to 207) and one per delay group (208 to 223).
            /// HardwareEvent writes them on AssignVCAIndexSelect.
            /// </summary>
            VCAReset1 = 192,
            VCAReset2 = 193,
            VCAReset3 = 194,
            VCAReset4 = 195,
            VCAReset5 = 196,
            VCAReset6 = 197,
            VCAReset7 = 198,
            VCAReset8 = 199,
            VCAReset9 = 200,
            VCAReset10 = 201,
            VCAReset11 = 202,
            VCAReset12 = 203,
            VCAReset13 = 204,
            VCAReset14 = 205,
            VCAReset15 = 206,
            VCAReset16 = 207,
            DGResetA = 208,
            DGResetB = 209,
            DGResetC = 210,
            DGResetD = 211,
            DGResetE = 212,
            DGResetF = 213,
            DGResetG = 214,
            DGResetH = 215,
            DGResetI = 216,
            DGResetJ = 217,
            DGResetK = 218,
            DGResetL = 219,
            DGResetM = 220,
            DGResetN = 221,
            DGResetO = 222,
            DGResetP = 223,
            /// <summary>
            /// Set-all switches, one per VCA (224 to 239) and one per delay group (240 to 255).
            /// HardwareEvent writes them on AssignVCAIndexSelectSetAll.
            /// </summary>
            VCASetAll1 = 224,
            VCASetAll2 = 225,
            VCASetAll3 = 226,
            VCASetAll4 = 227,
            VCASetAll5 = 228,
            VCASetAll6 = 229,
            VCASetAll7 = 230,
            VCASetAll8 = 231,
            VCASetAll9 = 232,
            VCASetAll10 = 233,
            VCASetAll11 = 234,
            VCASetAll12 = 235,
            VCASetAll13 = 236,
            VCASetAll14 = 237,
            VCASetAll15 = 238,
            VCASetAll16 = 239,
            DGSetAllA = 240,
            DGSetAllB = 241,
            DGSetAllC = 242,
            DGSetAllD = 243,
            DGSetAllE = 244,
            DGSetAllF = 245,
            DGSetAllG = 246,
            DGSetAllH = 247,
            DGSetAllI = 248,
            DGSetAllJ = 249,
            DGSetAllK = 250,
            DGSetAllL = 251,
            DGSetAllM = 252,
            DGSetAllN = 253,
            DGSetAllO = 254,
            DGSetAllP = 255,
            /// <summary>
            /// Single clear-all switches for delay groups and VCAs; the mute counterpart is
            /// MuteCLEAR_AllSv1 further down. AssignVCAClearAll writes whichever one matches
            /// SetupModeType.
            /// </summary>
            DelayGroup_CLEAR_ALL = 256,
            VCACLEAR_ALL = 257,
            /// <summary>
            /// The mute runs hold eight members each instead of sixteen: setup 258 to 265, followed
            /// by the block, name, reset and set-all runs.
            /// </summary>
            MuteSetup1 = 258,
            MuteSetup2 = 259,
            MuteSetup3 = 260,
            MuteSetup4 = 261,
            MuteSetup5 = 262,
            MuteSetup6 = 263,
            MuteSetup7 = 264,
            MuteSetup8 = 265,
            /// <summary>
            /// MuteBlock1 to MuteBlock8 (266 to 273) get no SvMap entry in the constructor. The
            /// registered mute blocks use Mute1Block to Mute8Block (315 to 322).
            /// </summary>
            MuteBlock1 = 266,
            MuteBlock2 = 267,
            MuteBlock3 = 268,
            MuteBlock4 = 269,
            MuteBlock5 = 270,
            MuteBlock6 = 271,
            MuteBlock7 = 272,
            MuteBlock8 = 273,
            /// <summary>
            /// MuteSetupName1 to 8 share their StateVarsString objects with MuteSetupNameSv1 to 8,
            /// in the same way the VCA name IDs share theirs.
            /// </summary>
            MuteSetupName1 = 274,
            MuteSetupName2 = 275,
            MuteSetupName3 = 276,
            MuteSetupName4 = 277,
            MuteSetupName5 = 278,
            MuteSetupName6 = 279,
            MuteSetupName7 = 280,
            MuteSetupName8 = 281,
            MuteReset1 = 282,
            MuteReset2 = 283,
            MuteReset3 = 284,
            MuteReset4 = 285,
            MuteReset5 = 286,
            MuteReset6 = 287,
            MuteReset7 = 288,
            MuteReset8 = 289,
            MuteSetAll1 = 290,
            MuteSetAll2 = 291,
            MuteSetAll3 = 292,
            MuteSetAll4 = 293,
            MuteSetAll5 = 294,
            MuteSetAll6 = 295,
            MuteSetAll7 = 296,
            MuteSetAll8 = 297,
            MuteCLEAR_AllSv1 = 298,

            /// <summary>
            /// Registered block IDs: 16 VCA blocks (299 to 314), 8 mute blocks (315 to 322) and 16
            /// delay-group blocks (323 to 338). The assignment sets bind these IDs, and
            /// UpdateVCAAssignControl turns them into control updates, passing the 1-based group
            /// number.
            /// </summary>
            Vca1Block = 299,
            Vca2Block = 300,
            Vca3Block = 301,
            Vca4Block = 302,
            Vca5Block = 303,
            Vca6Block = 304,
            Vca7Block = 305,
            Vca8Block = 306,
            Vca9Block = 307,
            Vca10Block = 308,
            Vca11Block = 309,
            Vca12Block = 310,
            Vca13Block = 311,
            Vca14Block = 312,
            Vca15Block = 313,
            Vca16Block = 314,
            Mute1Block = 315,
            Mute2Block = 316,
            Mute3Block = 317,
            Mute4Block = 318,
            Mute5Block = 319,
            Mute6Block = 320,
            Mute7Block = 321,
            Mute8Block = 322,
            DelayGroup_A_Block = 323,
            DelayGroup_B_Block = 324,
            DelayGroup_C_Block = 325,
            DelayGroup_D_Block = 326,
            DelayGroup_E_Block = 327,
            DelayGroup_F_Block = 328,
            DelayGroup_G_Block = 329,
            DelayGroup_H_Block = 330,
            DelayGroup_I_Block = 331,
            DelayGroup_J_Block = 332,
            DelayGroup_K_Block = 333,
            DelayGroup_L_Block = 334,
            DelayGroup_M_Block = 335,
            DelayGroup_N_Block = 336,
            DelayGroup_O_Block = 337,
            DelayGroup_P_Block = 338,
            /// <summary>
            /// One switch per pair of input channels, from 339 upward. Zero-based pair p has ID 339
            /// + p and covers channels 2p+1 and 2p+2; for example, IpChannelMode_005_006 is 341, so
            /// p = 2 and it covers channels 5 and 6. The constructor, the assignment sets and
            /// MapSVIdsToWndObjMap register only MaxInputChannels / 2 of them, starting from the
            /// first.
            /// </summary>
            IpChannelMode_001_002 = 339,
            IpChannelMode_003_004 = 340,
            IpChannelMode_005_006 = 341,
            IpChannelMode_007_008 = 342,
            IpChannelMode_009_010 = 343,
            IpChannelMode_011_012 = 344,
            IpChannelMode_013_014 = 345,
            IpChannelMode_015_016 = 346,
            IpChannelMode_017_018 = 347,
            IpChannelMode_019_020 = 348,
            IpChannelMode_021_022 = 349,
            IpChannelMode_023_024 = 350,
            IpChannelMode_025_026 = 351,
            IpChannelMode_027_028 = 352,
            IpChannelMode_029_030 = 353,
            IpChannelMode_031_032 = 354,
            IpChannelMode_033_034 = 355,
            IpChannelMode_035_036 = 356,
            IpChannelMode_037_038 = 357,
            IpChannelMode_039_040 = 358,
            IpChannelMode_041_042 = 359,
            IpChannelMode_043_044 = 360,
            IpChannelMode_045_046 = 361,
            IpChannelMode_047_048 = 362,
            IpChannelMode_049_050 = 363,
            IpChannelMode_051_052 = 364,
            IpChannelMode_053_054 = 365,
            IpChannelMode_055_056 = 366,
            IpChannelMode_057_058 = 367,
            IpChannelMode_059_060 = 368,
            IpChannelMode_061_062 = 369,
            IpChannelMode_063_064 = 370,
            IpChannelMode_065_066 = 371,
            IpChannelMode_067_068 = 372,
            IpChannelMode_069_070 = 373,
            IpChannelMode_071_072 = 374,
            IpChannelMode_073_074 = 375,
            IpChannelMode_075_076 = 376,
            IpChannelMode_077_078 = 377,
            IpChannelMode_079_080 = 378,
            IpChannelMode_081_082 = 379,
            IpChannelMode_083_084 = 380,
            IpChannelMode_085_086 = 381,
            IpChannelMode_087_088 = 382,
            IpChannelMode_089_090 = 383,
            IpChannelMode_091_092 = 384,
            IpChannelMode_093_094 = 385,
            IpChannelMode_095_096 = 386,
            IpChannelMode_097_098 = 387,
            IpChannelMode_099_100 = 388,
            IpChannelMode_101_102 = 389,
            IpChannelMode_103_104 = 390,
            IpChannelMode_105_106 = 391,
            IpChannelMode_107_108 = 392,
            IpChannelMode_109_110 = 393,
            IpChannelMode_111_112 = 394,
            IpChannelMode_113_114 = 395,
            IpChannelMode_115_116 = 396,
            IpChannelMode_117_118 = 397,
            IpChannelMode_119_120 = 398,
            IpChannelMode_121_122 = 399,
            IpChannelMode_123_124 = 400,
            IpChannelMode_125_126 = 401,
            IpChannelMode_127_128 = 402,

            /// <summary>
            /// IpChannelMode_129_130 (403) is the upper end of the range that
            /// UpdateVCAAssignControl accepts as channel-mode IDs. It has an SvMap entry only when
            /// MaxInputChannels / 2 exceeds 64, because the constructor loop starts at 339.
            /// </summary>
            IpChannelMode_129_130 = 403,


            /// <summary>
            /// Name IDs bound in the assignment sets: 16 VCA names (404 to 419), 16 delay-group
            /// names (420 to 435) and 8 mute names (436 to 443). UpdateVCAAssignControl passes each
            /// to Update_VCA_MUTE_Name along with its 1-based group number.
            /// </summary>
            VcaSetupNameSv1 = 404,
            VcaSetupNameSv2 = 405,
            VcaSetupNameSv3 = 406,
            VcaSetupNameSv4 = 407,
            VcaSetupNameSv5 = 408,
            VcaSetupNameSv6 = 409,
            VcaSetupNameSv7 = 410,
            VcaSetupNameSv8 = 411,
            VcaSetupNameSv9 = 412,
            VcaSetupNameSv10 = 413,
            VcaSetupNameSv11 = 414,
            VcaSetupNameSv12 = 415,
            VcaSetupNameSv13 = 416,
            VcaSetupNameSv14 = 417,
            VcaSetupNameSv15 = 418,
            VcaSetupNameSv16 = 419,
            DGSetupNameSvA = 420,
            DGSetupNameSvB = 421,
            DGSetupNameSvC = 422,
            DGSetupNameSvD = 423,
            DGSetupNameSvE = 424,
            DGSetupNameSvF = 425,
            DGSetupNameSvG = 426,
            DGSetupNameSvH = 427,
            DGSetupNameSvI = 428,
            DGSetupNameSvJ = 429,
            DGSetupNameSvK = 430,
            DGSetupNameSvL = 431,
            DGSetupNameSvM = 432,
            DGSetupNameSvN = 433,
            DGSetupNameSvO = 434,
            DGSetupNameSvP = 435,
            MuteSetupNameSv1 = 436,
            MuteSetupNameSv2 = 437,
            MuteSetupNameSv3 = 438,
            MuteSetupNameSv4 = 439,
            MuteSetupNameSv5 = 440,
            MuteSetupNameSv6 = 441,
            MuteSetupNameSv7 = 442,
            MuteSetupNameSv8 = 443
        }

        /// <summary>
        /// Block state variables for the 16 VCAs, all created with identical arguments. The same
        /// instances go into SvMap, so data decoded through an SvMap lookup is exactly what
        /// UpdateVCAAssignControl later reads from these fields.
        /// </summary>
        StateVarsBlock Vca1Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca2Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca3Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca4Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca5Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca6Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca7Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca8Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca9Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca10Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca11Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca12Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca13Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca14Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca15Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Vca16Block = new StateVarsBlock(new byte[] { 80 }, false, false);

        /// <summary>
        /// Delay-group blocks A to P, mirroring the VCA blocks. They are registered under
        /// DelayGroup_A_Block onward in letter order, so offset 0 is A and offset 15 is P.
        /// </summary>
        StateVarsBlock DG_A_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_B_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_C_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_D_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_E_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_F_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_G_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_H_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_I_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_J_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_K_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_L_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_M_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_N_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_O_Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock DG_P_Block = new StateVarsBlock(new byte[] { 80 }, false, false);

        /// <summary>
        /// Eight mute-group blocks, registered under Mute1Block to Mute8Block.
        /// </summary>
        StateVarsBlock Mute1Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Mute2Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Mute3Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Mute4Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Mute5Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Mute6Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Mute7Block = new StateVarsBlock(new byte[] { 80 }, false, false);
        StateVarsBlock Mute8Block = new StateVarsBlock(new byte[] { 80 }, false, false);

        /// <summary>
        /// VCA name variables. Each object is registered under two IDs, VCASetupNameN and
        /// VcaSetupNameSvN. UpdateValue_VCAName writes through the first ID, and that changes the
        /// value the assignment set binds through the second.
        /// </summary>
        StateVarsString VcaSetupNameSv1 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv10 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv11 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv12 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv13 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv14 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv15 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv16 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv2 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv3 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv4 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv5 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv6 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv7 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv8 = new StateVarsString("", false, false);
        StateVarsString VcaSetupNameSv9 = new StateVarsString("", false, false);

        /// <summary>
        /// Delay-group name variables, registered only under DGSetupNameSvA to P.
        /// UpdateValue_DelaygroupName writes them through that same run.
        /// </summary>
        StateVarsString DGSetupNameSvA = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvB = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvC = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvD = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvE = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvF = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvG = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvH = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvI = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvJ = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvK = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvL = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvM = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvN = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvO = new StateVarsString("", false, false);
        StateVarsString DGSetupNameSvP = new StateVarsString("", false, false);

        /// <summary>
        /// VCA reset switches, all created with the same initial value. HardwareEvent writes them
        /// through SetSwitchValue on AssignVCAIndexSelect in VCA mode.
        /// </summary>
        StateVarsSwitch VcaResetSv1 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv10 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv11 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv12 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv13 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv14 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv15 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv16 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv2 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv3 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv4 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv5 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv6 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv7 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv8 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaResetSv9 = new StateVarsSwitch(255, false, false);

        /// <summary>
        /// Delay-group reset switches A to P. AssignVCAIndexSelect writes them in delay-group mode
        /// or while SetupModeType is still Undefined.
        /// </summary>
        StateVarsSwitch DGResetSvA = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvB = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvC = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvD = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvE = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvF = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvG = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvH = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvI = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvJ = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvK = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvL = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvM = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvN = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvO = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGResetSvP = new StateVarsSwitch(255, false, false);


        /// <summary>
        /// VCA set-all switches, written on AssignVCAIndexSelectSetAll in VCA mode.
        /// </summary>
        StateVarsSwitch VcaSetAllSv1 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv10 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv11 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv12 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv13 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv14 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv15 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv16 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv2 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv3 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv4 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv5 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv6 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv7 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv8 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch VcaSetAllSv9 = new StateVarsSwitch(255, false, false);

        /// <summary>
        /// Delay-group set-all switches, written by the same event in delay-group mode or while
        /// SetupModeType is still Undefined.
        /// </summary>
        StateVarsSwitch DGSetAllSvA = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvB = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvC = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvD = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvE = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvF = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvG = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvH = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvI = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvJ = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvK = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvL = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvM = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvN = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvO = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DGSetAllSvP = new StateVarsSwitch(255, false, false);

        /// <summary>
        /// Mute name variables, each registered under both MuteSetupNameN and MuteSetupNameSvN.
        /// </summary>
        StateVarsString MuteSetupNameSv1 = new StateVarsString("", false, false);
        StateVarsString MuteSetupNameSv2 = new StateVarsString("", false, false);
        StateVarsString MuteSetupNameSv3 = new StateVarsString("", false, false);
        StateVarsString MuteSetupNameSv4 = new StateVarsString("", false, false);
        StateVarsString MuteSetupNameSv5 = new StateVarsString("", false, false);
        StateVarsString MuteSetupNameSv6 = new StateVarsString("", false, false);
        StateVarsString MuteSetupNameSv7 = new StateVarsString("", false, false);
        StateVarsString MuteSetupNameSv8 = new StateVarsString("", false, false);


        /// <summary>
        /// Mute setup switches. UpdateValue_Mute writes them, and so does AssignVCASetupAssignment
        /// in mute mode.
        /// </summary>
        StateVarsSwitch AssignedMuteSetupSv1 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedMuteSetupSv2 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedMuteSetupSv3 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedMuteSetupSv4 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedMuteSetupSv5 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedMuteSetupSv6 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedMuteSetupSv7 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedMuteSetupSv8 = new StateVarsSwitch(255, false, false);

        /// <summary>
        /// Mute reset switches, written on AssignVCAIndexSelect in mute mode.
        /// </summary>
        StateVarsSwitch MuteResetSv1 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteResetSv2 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteResetSv3 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteResetSv4 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteResetSv5 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteResetSv6 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteResetSv7 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteResetSv8 = new StateVarsSwitch(255, false, false);

        /// <summary>
        /// Mute set-all switches, written on AssignVCAIndexSelectSetAll in mute mode.
        /// </summary>
        StateVarsSwitch MuteSetAllSv1 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteSetAllSv2 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteSetAllSv3 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteSetAllSv4 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteSetAllSv5 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteSetAllSv6 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteSetAllSv7 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch MuteSetAllSv8 = new StateVarsSwitch(255, false, false);
        /// <summary>
        /// Mute clear-all switch, written by AssignVCAClearAll in mute mode.
        /// </summary>
        StateVarsSwitch MuteCLEAR_AllSv1 = new StateVarsSwitch(255, false, false);

        /// <summary>
        /// Clear-all switches for VCA mode and delay-group mode, both written by AssignVCAClearAll.
        /// </summary>
        StateVarsSwitch VcaCLEAR_AllSv1 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch DG_CLEAR_AllSv1 = new StateVarsSwitch(255, false, false);
        /// <summary>
        /// VCA setup switches, one per VCA. UpdateValue_VCA writes them, and so does
        /// AssignVCASetupAssignment in VCA mode.
        /// </summary>
        StateVarsSwitch AssignedVcaSetupSv1 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv10 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv11 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv12 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv13 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv14 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv15 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv16 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv2 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv3 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv4 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv5 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv6 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv7 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv8 = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedVcaSetupSv9 = new StateVarsSwitch(255, false, false);

        /// <summary>
        /// Delay-group setup switches A to P, written by AssignVCASetupAssignment outside VCA and
        /// mute mode.
        /// </summary>
        StateVarsSwitch AssignedDGSetupSvA = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvB = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvC = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvD = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvE = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvF = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvG = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvH = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvI = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvJ = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvK = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvL = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvM = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvN = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvO = new StateVarsSwitch(255, false, false);
        StateVarsSwitch AssignedDGSetupSvP = new StateVarsSwitch(255, false, false);
        /// <summary>
        /// Handlers keyed by state variable ID; each handler takes the ID it was registered for.
        /// </summary>
        public Dictionary<AssignVCASvIds, CommandHandler> SvFunctionMap = new Dictionary<AssignVCASvIds, CommandHandler>();
        /// <summary>
        /// Master table from ID to state variable, filled once in the constructor. getSV, GetSV,
        /// EntryPointMessage and UpdateVCAAssignControl all look variables up here. Every lookup
        /// uses TryGetValue, so an ID without an entry yields null rather than an exception.
        /// </summary>
        public Dictionary<AssignVCASvIds, StateVars> SvMap = new Dictionary<AssignVCASvIds, StateVars>();
        /// <summary>
        /// Table of state variables keyed by CentreSurfaceDeviceIDs instead of local IDs.
        /// </summary>
        public Dictionary<StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> SvMap1 = new Dictionary<StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>();
        /// <summary>
        /// Kind of group the setup window edits. Undefined is the default value of SetupModeType
        /// until a mode is assigned.
        /// </summary>
        public enum WindowsModes
        {
            Undefined,
            VcaSetup,
            MuteGroupSetup,
            DelayGroupSetup
        }
        /// <summary>
        /// IDs whose changes must refresh the window, each mapped to that window.
        /// MapSVIdsToWndObjMap clears and refills it for each mode, and EntryPointMessage schedules
        /// a UI update only for IDs found here.
        /// </summary>
        public Dictionary<AssignVCASvIds, object> WindObjMap = new Dictionary<AssignVCASvIds, object>();
        public Dictionary<StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> SvMap_Centre_Var = new Dictionary<StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>();

        /// <summary>
        /// Signature for the handlers stored in SvFunctionMap.
        /// </summary>
        public delegate void CommandHandler(AssignVCASvIds SvID);

        /// <summary>
        /// Registers every state variable under its ID and fills the index tables. Dictionary.Add
        /// throws ArgumentException on a repeated key, so each ID may be added only once, although
        /// one object may sit under several IDs, as the name variables do. The constructor ends
        /// with SelectedVCAControllerIndex at -1, so no setup assignment is written before a select
        /// event arrives.
        /// </summary>
        public AssignVCAObjIW(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
            // Creates a fresh StateVarsString with initial text INIT for each input channel, with
            // IDs 0 to MaxInputChannels - 1, starting at Channel1Name. This only stays inside the
            // channel-name run while MaxInputChannels is at most 128. Beyond that, the cast
            // reaches VCASetup1, and the later Add for that ID would throw on the duplicate key.
            for (int i = 0; i < MaxInputChannels; i++)
            {
                SvMap.Add((AssignVCASvIds)(0 + i), new StateVarsString("INIT", false, false));
                SvMap[(AssignVCASvIds)(0 + i)].Parent = this;
            }

            // Registers the field instances themselves, so later reads of the fields and lookups
            // in SvMap see the same objects.
            SvMap.Add(AssignVCASvIds.VCASetup1, AssignedVcaSetupSv1);
            SvMap.Add(AssignVCASvIds.VCASetup2, AssignedVcaSetupSv2);
            SvMap.Add(AssignVCASvIds.VCASetup3, AssignedVcaSetupSv3);
            SvMap.Add(AssignVCASvIds.VCASetup4, AssignedVcaSetupSv4);
            SvMap.Add(AssignVCASvIds.VCASetup5, AssignedVcaSetupSv5);
            SvMap.Add(AssignVCASvIds.VCASetup6, AssignedVcaSetupSv6);
            SvMap.Add(AssignVCASvIds.VCASetup7, AssignedVcaSetupSv7);
            SvMap.Add(AssignVCASvIds.VCASetup8, AssignedVcaSetupSv8);
            SvMap.Add(AssignVCASvIds.VCASetup9, AssignedVcaSetupSv9);
            SvMap.Add(AssignVCASvIds.VCASetup10, AssignedVcaSetupSv10);
            SvMap.Add(AssignVCASvIds.VCASetup11, AssignedVcaSetupSv11);
            SvMap.Add(AssignVCASvIds.VCASetup12, AssignedVcaSetupSv12);
            SvMap.Add(AssignVCASvIds.VCASetup13, AssignedVcaSetupSv13);
            SvMap.Add(AssignVCASvIds.VCASetup14, AssignedVcaSetupSv14);
            SvMap.Add(AssignVCASvIds.VCASetup15, AssignedVcaSetupSv15);
            SvMap.Add(AssignVCASvIds.VCASetup16, AssignedVcaSetupSv16);

            SvMap.Add(AssignVCASvIds.DGSetupA, AssignedDGSetupSvA);
            SvMap.Add(AssignVCASvIds.DGSetupB, AssignedDGSetupSvB);
            SvMap.Add(AssignVCASvIds.DGSetupC, AssignedDGSetupSvC);
            SvMap.Add(AssignVCASvIds.DGSetupD, AssignedDGSetupSvD);
            SvMap.Add(AssignVCASvIds.DGSetupE, AssignedDGSetupSvE);
            SvMap.Add(AssignVCASvIds.DGSetupF, AssignedDGSetupSvF);
            SvMap.Add(AssignVCASvIds.DGSetupG, AssignedDGSetupSvG);
            SvMap.Add(AssignVCASvIds.DGSetupH, AssignedDGSetupSvH);
            SvMap.Add(AssignVCASvIds.DGSetupI, AssignedDGSetupSvI);
            SvMap.Add(AssignVCASvIds.DGSetupJ, AssignedDGSetupSvJ);
            SvMap.Add(AssignVCASvIds.DGSetupK, AssignedDGSetupSvK);
            SvMap.Add(AssignVCASvIds.DGSetupL, AssignedDGSetupSvL);
            SvMap.Add(AssignVCASvIds.DGSetupM, AssignedDGSetupSvM);
            SvMap.Add(AssignVCASvIds.DGSetupN, AssignedDGSetupSvN);
            SvMap.Add(AssignVCASvIds.DGSetupO, AssignedDGSetupSvO);
            SvMap.Add(AssignVCASvIds.DGSetupP, AssignedDGSetupSvP);

            // First of two keys for the VCA name objects; the same objects are added again under
            // VcaSetupNameSv1 to 16 further down.
            SvMap.Add(AssignVCASvIds.VCASetupName1, VcaSetupNameSv1);
            SvMap.Add(AssignVCASvIds.VCASetupName2, VcaSetupNameSv2);
            SvMap.Add(AssignVCASvIds.VCASetupName3, VcaSetupNameSv3);
            SvMap.Add(AssignVCASvIds.VCASetupName4, VcaSetupNameSv4);
            SvMap.Add(AssignVCASvIds.VCASetupName5, VcaSetupNameSv5);
            SvMap.Add(AssignVCASvIds.VCASetupName6, VcaSetupNameSv6);
            SvMap.Add(AssignVCASvIds.VCASetupName7, VcaSetupNameSv7);
            SvMap.Add(AssignVCASvIds.VCASetupName8, VcaSetupNameSv8);
            SvMap.Add(AssignVCASvIds.VCASetupName9, VcaSetupNameSv9);
            SvMap.Add(AssignVCASvIds.VCASetupName10, VcaSetupNameSv10);
            SvMap.Add(AssignVCASvIds.VCASetupName11, VcaSetupNameSv11);
            SvMap.Add(AssignVCASvIds.VCASetupName12, VcaSetupNameSv12);
            SvMap.Add(AssignVCASvIds.VCASetupName13, VcaSetupNameSv13);
            SvMap.Add(AssignVCASvIds.VCASetupName14, VcaSetupNameSv14);
            SvMap.Add(AssignVCASvIds.VCASetupName15, VcaSetupNameSv15);
            SvMap.Add(AssignVCASvIds.VCASetupName16, VcaSetupNameSv16);

            SvMap.Add(AssignVCASvIds.VCAReset1, VcaResetSv1);
            SvMap.Add(AssignVCASvIds.VCAReset2, VcaResetSv2);
            SvMap.Add(AssignVCASvIds.VCAReset3, VcaResetSv3);
            SvMap.Add(AssignVCASvIds.VCAReset4, VcaResetSv4);
            SvMap.Add(AssignVCASvIds.VCAReset5, VcaResetSv5);
            SvMap.Add(AssignVCASvIds.VCAReset6, VcaResetSv6);
            SvMap.Add(AssignVCASvIds.VCAReset7, VcaResetSv7);
            SvMap.Add(AssignVCASvIds.VCAReset8, VcaResetSv8);
            SvMap.Add(AssignVCASvIds.VCAReset9, VcaResetSv9);
            SvMap.Add(AssignVCASvIds.VCAReset10, VcaResetSv10);
            SvMap.Add(AssignVCASvIds.VCAReset11, VcaResetSv11);
            SvMap.Add(AssignVCASvIds.VCAReset12, VcaResetSv12);
            SvMap.Add(AssignVCASvIds.VCAReset13, VcaResetSv13);
            SvMap.Add(AssignVCASvIds.VCAReset14, VcaResetSv14);
            SvMap.Add(AssignVCASvIds.VCAReset15, VcaResetSv15);
            SvMap.Add(AssignVCASvIds.VCAReset16, VcaResetSv16);

            SvMap.Add(AssignVCASvIds.DGResetA, DGResetSvA);
            SvMap.Add(AssignVCASvIds.DGResetB, DGResetSvB);
            SvMap.Add(AssignVCASvIds.DGResetC, DGResetSvC);
            SvMap.Add(AssignVCASvIds.DGResetD, DGResetSvD);
            SvMap.Add(AssignVCASvIds.DGResetE, DGResetSvE);
            SvMap.Add(AssignVCASvIds.DGResetF, DGResetSvF);
            SvMap.Add(AssignVCASvIds.DGResetG, DGResetSvG);
            SvMap.Add(AssignVCASvIds.DGResetH, DGResetSvH);
            SvMap.Add(AssignVCASvIds.DGResetI, DGResetSvI);
            SvMap.Add(AssignVCASvIds.DGResetJ, DGResetSvJ);
            SvMap.Add(AssignVCASvIds.DGResetK, DGResetSvK);
            SvMap.Add(AssignVCASvIds.DGResetL, DGResetSvL);
            SvMap.Add(AssignVCASvIds.DGResetM, DGResetSvM);
            SvMap.Add(AssignVCASvIds.DGResetN, DGResetSvN);
            SvMap.Add(AssignVCASvIds.DGResetO, DGResetSvO);
            SvMap.Add(AssignVCASvIds.DGResetP, DGResetSvP);

            SvMap.Add(AssignVCASvIds.VCASetAll1, VcaSetAllSv1);
            SvMap.Add(AssignVCASvIds.VCASetAll2, VcaSetAllSv2);
            SvMap.Add(AssignVCASvIds.VCASetAll3, VcaSetAllSv3);
            SvMap.Add(AssignVCASvIds.VCASetAll4, VcaSetAllSv4);
            SvMap.Add(AssignVCASvIds.VCASetAll5, VcaSetAllSv5);
            SvMap.Add(AssignVCASvIds.VCASetAll6, VcaSetAllSv6);
            SvMap.Add(AssignVCASvIds.VCASetAll7, VcaSetAllSv7);
            SvMap.Add(AssignVCASvIds.VCASetAll8, VcaSetAllSv8);
            SvMap.Add(AssignVCASvIds.VCASetAll9, VcaSetAllSv9);
            SvMap.Add(AssignVCASvIds.VCASetAll10, VcaSetAllSv10);
            SvMap.Add(AssignVCASvIds.VCASetAll11, VcaSetAllSv11);
            SvMap.Add(AssignVCASvIds.VCASetAll12, VcaSetAllSv12);
            SvMap.Add(AssignVCASvIds.VCASetAll13, VcaSetAllSv13);
            SvMap.Add(AssignVCASvIds.VCASetAll14, VcaSetAllSv14);
            SvMap.Add(AssignVCASvIds.VCASetAll15, VcaSetAllSv15);
            SvMap.Add(AssignVCASvIds.VCASetAll16, VcaSetAllSv16);
            // The VCA clear-all registration sits among the VCA set-all entries. The order of Add
            // calls has no effect on later lookups.
            SvMap.Add(AssignVCASvIds.VCACLEAR_ALL, VcaCLEAR_AllSv1);


            SvMap.Add(AssignVCASvIds.DGSetAllA, DGSetAllSvA);
            SvMap.Add(AssignVCASvIds.DGSetAllB, DGSetAllSvB);
            SvMap.Add(AssignVCASvIds.DGSetAllC, DGSetAllSvC);
            SvMap.Add(AssignVCASvIds.DGSetAllD, DGSetAllSvD);
            SvMap.Add(AssignVCASvIds.DGSetAllE, DGSetAllSvE);
            SvMap.Add(AssignVCASvIds.DGSetAllF, DGSetAllSvF);
            SvMap.Add(AssignVCASvIds.DGSetAllG, DGSetAllSvG);
            SvMap.Add(AssignVCASvIds.DGSetAllH, DGSetAllSvH);
            SvMap.Add(AssignVCASvIds.DGSetAllI, DGSetAllSvI);
            SvMap.Add(AssignVCASvIds.DGSetAllJ, DGSetAllSvJ);
            SvMap.Add(AssignVCASvIds.DGSetAllK, DGSetAllSvK);
            SvMap.Add(AssignVCASvIds.DGSetAllL, DGSetAllSvL);
            SvMap.Add(AssignVCASvIds.DGSetAllM, DGSetAllSvM);
            SvMap.Add(AssignVCASvIds.DGSetAllN, DGSetAllSvN);
            SvMap.Add(AssignVCASvIds.DGSetAllO, DGSetAllSvO);
            SvMap.Add(AssignVCASvIds.DGSetAllP, DGSetAllSvP);

            SvMap.Add(AssignVCASvIds.DelayGroup_CLEAR_ALL, DG_CLEAR_AllSv1);

            SvMap.Add(AssignVCASvIds.MuteSetup1, AssignedMuteSetupSv1);
            SvMap.Add(AssignVCASvIds.MuteSetup2, AssignedMuteSetupSv2);
            SvMap.Add(AssignVCASvIds.MuteSetup3, AssignedMuteSetupSv3);
            SvMap.Add(AssignVCASvIds.MuteSetup4, AssignedMuteSetupSv4);
            SvMap.Add(AssignVCASvIds.MuteSetup5, AssignedMuteSetupSv5);
            SvMap.Add(AssignVCASvIds.MuteSetup6, AssignedMuteSetupSv6);
            SvMap.Add(AssignVCASvIds.MuteSetup7, AssignedMuteSetupSv7);
            SvMap.Add(AssignVCASvIds.MuteSetup8, AssignedMuteSetupSv8);

            SvMap.Add(AssignVCASvIds.MuteSetupName1, MuteSetupNameSv1);
            SvMap.Add(AssignVCASvIds.MuteSetupName2, MuteSetupNameSv2);
            SvMap.Add(AssignVCASvIds.MuteSetupName3, MuteSetupNameSv3);
            SvMap.Add(AssignVCASvIds.MuteSetupName4, MuteSetupNameSv4);
            SvMap.Add(AssignVCASvIds.MuteSetupName5, MuteSetupNameSv5);
            SvMap.Add(AssignVCASvIds.MuteSetupName6, MuteSetupNameSv6);
            SvMap.Add(AssignVCASvIds.MuteSetupName7, MuteSetupNameSv7);
            SvMap.Add(AssignVCASvIds.MuteSetupName8, MuteSetupNameSv8);

            SvMap.Add(AssignVCASvIds.MuteReset1, MuteResetSv1);
            SvMap.Add(AssignVCASvIds.MuteReset2, MuteResetSv2);
            SvMap.Add(AssignVCASvIds.MuteReset3, MuteResetSv3);
            SvMap.Add(AssignVCASvIds.MuteReset4, MuteResetSv4);
            SvMap.Add(AssignVCASvIds.MuteReset5, MuteResetSv5);
            SvMap.Add(AssignVCASvIds.MuteReset6, MuteResetSv6);
            SvMap.Add(AssignVCASvIds.MuteReset7, MuteResetSv7);
            SvMap.Add(AssignVCASvIds.MuteReset8, MuteResetSv8);

            SvMap.Add(AssignVCASvIds.MuteSetAll1, MuteSetAllSv1);
            SvMap.Add(AssignVCASvIds.MuteSetAll2, MuteSetAllSv2);
            SvMap.Add(AssignVCASvIds.MuteSetAll3, MuteSetAllSv3);
            SvMap.Add(AssignVCASvIds.MuteSetAll4, MuteSetAllSv4);
            SvMap.Add(AssignVCASvIds.MuteSetAll5, MuteSetAllSv5);
            SvMap.Add(AssignVCASvIds.MuteSetAll6, MuteSetAllSv6);
            SvMap.Add(AssignVCASvIds.MuteSetAll7, MuteSetAllSv7);
            SvMap.Add(AssignVCASvIds.MuteSetAll8, MuteSetAllSv8);

            SvMap.Add(AssignVCASvIds.MuteCLEAR_AllSv1, MuteCLEAR_AllSv1);

            // Block variables registered under the IDs the assignment sets bind. The DG_ field
            // names map to the DelayGroup_ IDs in letter order.
            SvMap.Add(AssignVCASvIds.Vca1Block, Vca1Block);
            SvMap.Add(AssignVCASvIds.Vca2Block, Vca2Block);
            SvMap.Add(AssignVCASvIds.Vca3Block, Vca3Block);
            SvMap.Add(AssignVCASvIds.Vca4Block, Vca4Block);
            SvMap.Add(AssignVCASvIds.Vca5Block, Vca5Block);
            SvMap.Add(AssignVCASvIds.Vca6Block, Vca6Block);
            SvMap.Add(AssignVCASvIds.Vca7Block, Vca7Block);
            SvMap.Add(AssignVCASvIds.Vca8Block, Vca8Block);
            SvMap.Add(AssignVCASvIds.Vca9Block, Vca9Block);
            SvMap.Add(AssignVCASvIds.Vca10Block, Vca10Block);
            SvMap.Add(AssignVCASvIds.Vca11Block, Vca11Block);
            SvMap.Add(AssignVCASvIds.Vca12Block, Vca12Block);
            SvMap.Add(AssignVCASvIds.Vca13Block, Vca13Block);
            SvMap.Add(AssignVCASvIds.Vca14Block, Vca14Block);
            SvMap.Add(AssignVCASvIds.Vca15Block, Vca15Block);
            SvMap.Add(AssignVCASvIds.Vca16Block, Vca16Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_A_Block, DG_A_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_B_Block, DG_B_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_C_Block, DG_C_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_D_Block, DG_D_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_E_Block, DG_E_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_F_Block, DG_F_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_G_Block, DG_G_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_H_Block, DG_H_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_I_Block, DG_I_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_J_Block, DG_J_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_K_Block, DG_K_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_L_Block, DG_L_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_M_Block, DG_M_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_N_Block, DG_N_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_O_Block, DG_O_Block);
            SvMap.Add(AssignVCASvIds.DelayGroup_P_Block, DG_P_Block);

            SvMap.Add(AssignVCASvIds.Mute1Block, Mute1Block);
            SvMap.Add(AssignVCASvIds.Mute2Block, Mute2Block);
            SvMap.Add(AssignVCASvIds.Mute3Block, Mute3Block);
            SvMap.Add(AssignVCASvIds.Mute4Block, Mute4Block);
            SvMap.Add(AssignVCASvIds.Mute5Block, Mute5Block);
            SvMap.Add(AssignVCASvIds.Mute6Block, Mute6Block);
            SvMap.Add(AssignVCASvIds.Mute7Block, Mute7Block);
            SvMap.Add(AssignVCASvIds.Mute8Block, Mute8Block);

            // Adds MaxInputChannels / 2 channel-mode switches, one per channel pair, starting at
            // IpChannelMode_001_002 with initial value 0. With 128 channels this gives 64 entries,
            // 339 to 402. Adding the ushort j to the first member gives the next enum member on
            // each pass.
            for (ushort j = 0; j < MaxInputChannels / 2; j ++)
            {
                SvMap.Add((AssignVCASvIds)(AssignVCASvIds.IpChannelMode_001_002 + j), new StateVarsSwitch(0x0, false, false));
                SvMap[(AssignVCASvIds)(AssignVCASvIds.IpChannelMode_001_002 + j)].Parent = this;
            }

            // Second key for the VCA name objects already registered under VCASetupName1 to 16
            // above.
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv1, VcaSetupNameSv1);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv2, VcaSetupNameSv2);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv3, VcaSetupNameSv3);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv4, VcaSetupNameSv4);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv5, VcaSetupNameSv5);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv6, VcaSetupNameSv6);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv7, VcaSetupNameSv7);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv8, VcaSetupNameSv8);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv9, VcaSetupNameSv9);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv10, VcaSetupNameSv10);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv11, VcaSetupNameSv11);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv12, VcaSetupNameSv12);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv13, VcaSetupNameSv13);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv14, VcaSetupNameSv14);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv15, VcaSetupNameSv15);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv16, VcaSetupNameSv16);

            SvMap.Add(AssignVCASvIds.DGSetupNameSvA, DGSetupNameSvA);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvB, DGSetupNameSvB);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvC, DGSetupNameSvC);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvD, DGSetupNameSvD);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvE, DGSetupNameSvE);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvF, DGSetupNameSvF);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvG, DGSetupNameSvG);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvH, DGSetupNameSvH);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvI, DGSetupNameSvI);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvJ, DGSetupNameSvJ);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvK, DGSetupNameSvK);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvL, DGSetupNameSvL);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvM, DGSetupNameSvM);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvN, DGSetupNameSvN);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvO, DGSetupNameSvO);
            SvMap.Add(AssignVCASvIds.DGSetupNameSvP, DGSetupNameSvP);

            SvMap.Add(AssignVCASvIds.MuteSetupNameSv1, MuteSetupNameSv1);
            SvMap.Add(AssignVCASvIds.MuteSetupNameSv2, MuteSetupNameSv2);
            SvMap.Add(AssignVCASvIds.MuteSetupNameSv3, MuteSetupNameSv3);
            SvMap.Add(AssignVCASvIds.MuteSetupNameSv4, MuteSetupNameSv4);
            SvMap.Add(AssignVCASvIds.MuteSetupNameSv5, MuteSetupNameSv5);
            SvMap.Add(AssignVCASvIds.MuteSetupNameSv6, MuteSetupNameSv6);
            SvMap.Add(AssignVCASvIds.MuteSetupNameSv7, MuteSetupNameSv7);
            SvMap.Add(AssignVCASvIds.MuteSetupNameSv8, MuteSetupNameSv8);

            // Sets Parent on every registered variable. This includes the shared name objects
            // reached through two keys and the per-channel ones already set in the loops, so any
            // variable added above gets a parent without a separate line.
            foreach (var svObj in SvMap)
            {
                var sv = svObj.Value;
                sv.Parent = this;
            }

            // The index tables below map a zero-based group index to the CentreSurfaceDeviceIDs
            // member numbered one higher: index 0 to VcaAssign1, index 15 to VcaAssign16.
            MapIndexToSurfaceDeviceID.Add(0, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign1);
            MapIndexToSurfaceDeviceID.Add(1, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign2);
            MapIndexToSurfaceDeviceID.Add(2, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign3);
            MapIndexToSurfaceDeviceID.Add(3, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign4);
            MapIndexToSurfaceDeviceID.Add(4, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign5);
            MapIndexToSurfaceDeviceID.Add(5, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign6);
            MapIndexToSurfaceDeviceID.Add(6, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign7);
            MapIndexToSurfaceDeviceID.Add(7, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign8);
            MapIndexToSurfaceDeviceID.Add(8, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign9);
            MapIndexToSurfaceDeviceID.Add(9, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign10);
            MapIndexToSurfaceDeviceID.Add(10, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign11);
            MapIndexToSurfaceDeviceID.Add(11, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign12);
            MapIndexToSurfaceDeviceID.Add(12, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign13);
            MapIndexToSurfaceDeviceID.Add(13, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign14);
            MapIndexToSurfaceDeviceID.Add(14, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign15);
            MapIndexToSurfaceDeviceID.Add(15, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssign16);

            MapIndexDGToSurfaceDeviceID.Add(0, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign1);
            MapIndexDGToSurfaceDeviceID.Add(1, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign2);
            MapIndexDGToSurfaceDeviceID.Add(2, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign3);
            MapIndexDGToSurfaceDeviceID.Add(3, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign4);
            MapIndexDGToSurfaceDeviceID.Add(4, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign5);
            MapIndexDGToSurfaceDeviceID.Add(5, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign6);
            MapIndexDGToSurfaceDeviceID.Add(6, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign7);
            MapIndexDGToSurfaceDeviceID.Add(7, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign8);
            MapIndexDGToSurfaceDeviceID.Add(8, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign9);
            MapIndexDGToSurfaceDeviceID.Add(9, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign10);
            MapIndexDGToSurfaceDeviceID.Add(10, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign11);
            MapIndexDGToSurfaceDeviceID.Add(11, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign12);
            MapIndexDGToSurfaceDeviceID.Add(12, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign13);
            MapIndexDGToSurfaceDeviceID.Add(13, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign14);
            MapIndexDGToSurfaceDeviceID.Add(14, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign15);
            MapIndexDGToSurfaceDeviceID.Add(15, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.DelayAssign16);

            MapIndexMuteToSurfaceDeviceID.Add(0, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign1);
            MapIndexMuteToSurfaceDeviceID.Add(1, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign2);
            MapIndexMuteToSurfaceDeviceID.Add(2, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign3);
            MapIndexMuteToSurfaceDeviceID.Add(3, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign4);
            MapIndexMuteToSurfaceDeviceID.Add(4, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign5);
            MapIndexMuteToSurfaceDeviceID.Add(5, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign6);
            MapIndexMuteToSurfaceDeviceID.Add(6, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign7);
            MapIndexMuteToSurfaceDeviceID.Add(7, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssign8);

            MapIndexVCAResetToSurfaceDeviceID.Add(0, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset1);
            MapIndexVCAResetToSurfaceDeviceID.Add(1, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset2);
            MapIndexVCAResetToSurfaceDeviceID.Add(2, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset3);
            MapIndexVCAResetToSurfaceDeviceID.Add(3, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset4);
            MapIndexVCAResetToSurfaceDeviceID.Add(4, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset5);
            MapIndexVCAResetToSurfaceDeviceID.Add(5, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset6);
            MapIndexVCAResetToSurfaceDeviceID.Add(6, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset7);
            MapIndexVCAResetToSurfaceDeviceID.Add(7, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset8);
            MapIndexVCAResetToSurfaceDeviceID.Add(8, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset9);
            MapIndexVCAResetToSurfaceDeviceID.Add(9, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset10);
            MapIndexVCAResetToSurfaceDeviceID.Add(10, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset11);
            MapIndexVCAResetToSurfaceDeviceID.Add(11, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset12);
            MapIndexVCAResetToSurfaceDeviceID.Add(12, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset13);
            MapIndexVCAResetToSurfaceDeviceID.Add(13, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset14);
            MapIndexVCAResetToSurfaceDeviceID.Add(14, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset15);
            MapIndexVCAResetToSurfaceDeviceID.Add(15, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VCAReset16);

            MapIndexVCASetAllToSurfaceDeviceID.Add(0, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll1);
            MapIndexVCASetAllToSurfaceDeviceID.Add(1, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll2);
            MapIndexVCASetAllToSurfaceDeviceID.Add(2, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll3);
            MapIndexVCASetAllToSurfaceDeviceID.Add(3, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll4);
            MapIndexVCASetAllToSurfaceDeviceID.Add(4, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll5);
            MapIndexVCASetAllToSurfaceDeviceID.Add(5, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll6);
            MapIndexVCASetAllToSurfaceDeviceID.Add(6, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll7);
            MapIndexVCASetAllToSurfaceDeviceID.Add(7, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll8);
            MapIndexVCASetAllToSurfaceDeviceID.Add(8, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll9);
            MapIndexVCASetAllToSurfaceDeviceID.Add(9, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll10);
            MapIndexVCASetAllToSurfaceDeviceID.Add(10, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll11);
            MapIndexVCASetAllToSurfaceDeviceID.Add(11, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll12);
            MapIndexVCASetAllToSurfaceDeviceID.Add(12, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll13);
            MapIndexVCASetAllToSurfaceDeviceID.Add(13, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll14);
            MapIndexVCASetAllToSurfaceDeviceID.Add(14, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll15);
            MapIndexVCASetAllToSurfaceDeviceID.Add(15, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.VcaAssignAll16);

            MapIndexMuteSetAllToSurfaceDeviceID.Add(0, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll1);
            MapIndexMuteSetAllToSurfaceDeviceID.Add(1, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll2);
            MapIndexMuteSetAllToSurfaceDeviceID.Add(2, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll3);
            MapIndexMuteSetAllToSurfaceDeviceID.Add(3, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll4);
            MapIndexMuteSetAllToSurfaceDeviceID.Add(4, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll5);
            MapIndexMuteSetAllToSurfaceDeviceID.Add(5, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll6);
            MapIndexMuteSetAllToSurfaceDeviceID.Add(6, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll7);
            MapIndexMuteSetAllToSurfaceDeviceID.Add(7, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteAssignAll8);

            MapIndexMuteResetToSurfaceDeviceID.Add(0, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset1);
            MapIndexMuteResetToSurfaceDeviceID.Add(1, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset2);
            MapIndexMuteResetToSurfaceDeviceID.Add(2, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset3);
            MapIndexMuteResetToSurfaceDeviceID.Add(3, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset4);
            MapIndexMuteResetToSurfaceDeviceID.Add(4, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset5);
            MapIndexMuteResetToSurfaceDeviceID.Add(5, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset6);
            MapIndexMuteResetToSurfaceDeviceID.Add(6, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset7);
            MapIndexMuteResetToSurfaceDeviceID.Add(7, StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MuteReset8);

            // -1 marks no selection. HardwareEvent's setup-assignment case returns early while the
            // index is negative.
            SelectedVCAControllerIndex = -1;
        }

        /// <summary>
        /// Builds or refreshes the AssignmentSet for SetupModeType and returns it active. The first
        /// call for a mode creates the set, binds controller 0, then five variables per group and
        /// one channel-mode switch per channel pair, and deactivates the other modes' sets. Later
        /// calls instead deactivate this set and the others. Both paths then add a channel-name
        /// binding for every input channel and activate the set, leaving only the current mode's
        /// set active.
        /// </summary>
        public AssignmentSet CreateAssignementSetForVCAObj(string objname)
        {
            // Delay-group branch, taken only for DelayGroupSetup.
            if (SetupModeType == WindowsModes.DelayGroupSetup)
            {
                if (AssChannelIpDelayGroupsObj == null)
                {
                    // objname names the set and is passed to every binding. MyDeviceManager must
                    // be a SurfaceDevice for this cast.
                    AssChannelIpDelayGroupsObj = new AssignmentSet(objname, (SurfaceDevice)MyDeviceManager);
                    // The first entry of DelaygroupControllerNames gets a single binding with
                    // literal numeric arguments. The per-group controllers start at entry 1.
                    AssChannelIpDelayGroupsObj.AddAssignment(objname, DelaygroupControllerNames[0], 3, 0x100, 0x100, Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                    // For group i the controller is DelaygroupControllerNames[i + 1], and each ID
                    // is the run's first member plus i. For i = 2 this binds DelayGroup_C_Block
                    // (325), DGSetupNameSvC (422), DGSetupC (146), DGResetC (210) and DGSetAllC
                    // (242), all on controller entry 3. DelaygroupControllerNames needs at least
                    // MaxDelayGroups + 1 entries, or the indexer throws.
                    for (ushort i = 0; i < MaxDelayGroups; i++)
                    {
                        AssChannelIpDelayGroupsObj.AddAssignment(objname, DelaygroupControllerNames[i + 1], 1, (ushort)(AssignVCASvIds.DelayGroup_A_Block + i), (ushort)(AssignVCASvIds.DelayGroup_A_Block + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpDelayGroupsObj.AddAssignment(objname, DelaygroupControllerNames[i + 1], 0, (ushort)(AssignVCASvIds.DGSetupNameSvA + i), (ushort)(AssignVCASvIds.DGSetupNameSvA + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpDelayGroupsObj.AddAssignment(objname, DelaygroupControllerNames[i + 1], 11, (ushort)(AssignVCASvIds.DGSetupA + i), (ushort)(AssignVCASvIds.DGSetupA + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpDelayGroupsObj.AddAssignment(objname, DelaygroupControllerNames[i + 1], 13, (ushort)(AssignVCASvIds.DGResetA + i), (ushort)(AssignVCASvIds.DGResetA + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpDelayGroupsObj.AddAssignment(objname, DelaygroupControllerNames[i + 1], 14, (ushort)(AssignVCASvIds.DGSetAllA + i), (ushort)(AssignVCASvIds.DGSetAllA + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                    }
                    // Binds each channel-pair mode switch on the audio rack. The device-side ID
                    // and the local ID advance together: pair 0 joins
                    // CentreSurfaceDeviceIDs.IPChannelMode_001_002 to IpChannelMode_001_002 (339),
                    // and pair 1 joins the next member of each.
                    for (ushort ipmodecnt = 0; ipmodecnt < MaxInputChannels / 2; ipmodecnt++)
                    {
                        AssChannelIpDelayGroupsObj.AddAssignment(objname, Globals.STR_AudioRackName, (ushort)(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.IPChannelMode_001_002 + ipmodecnt), (ushort)(AssignVCASvIds.IpChannelMode_001_002 + ipmodecnt), (ushort)(AssignVCASvIds.IpChannelMode_001_002 + ipmodecnt), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                    }
                    // A newly created set deactivates the other two modes' sets. Either may still
                    // be null if its mode was never opened.
                    if (AssChannelIpMuteObj != null)
                    {
                        AssChannelIpMuteObj.DeActivateSet();
                    }
                    if (AssChannelIpVCAObj != null)
                    {
                        AssChannelIpVCAObj.DeActivateSet();
                    }
                }
                else
                {
                    // Reuse path: this mode's set is also deactivated before more bindings are
                    // added, and it is activated again below.
                    AssChannelIpDelayGroupsObj.DeActivateSet();
                    if (AssChannelIpMuteObj != null)
                    {
                        AssChannelIpMuteObj.DeActivateSet();
                    }
                    if (AssChannelIpVCAObj != null)
                    {
                        AssChannelIpVCAObj.DeActivateSet();
                    }

                }

                // Channel names are bound on every call, in both the create and the reuse path.
                // Channel ch uses SystemInputChannelNames[ch] and local ID ch (Channel1Name + ch).
                for (ushort ch = 0; ch < MaxInputChannels; ch++)
                {
                    AssChannelIpDelayGroupsObj.AddAssignment(objname, SystemInputChannelNames[ch], 0, (ushort)(AssignVCASvIds.Channel1Name + ch), (ushort)(AssignVCASvIds.Channel1Name + ch), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                }
                // Activated last, after all bindings are in place and the other sets have been
                // deactivated.
                AssChannelIpDelayGroupsObj.ActivateSet();
                return AssChannelIpDelayGroupsObj;

            }
            else if (SetupModeType == WindowsModes.VcaSetup)
            {
                // VCA branch, built like the delay-group branch but using VcaControllerNames,
                // MaxVcas and the VCA ID runs.
                if (AssChannelIpVCAObj == null)
                {
                    AssChannelIpVCAObj = new AssignmentSet(objname, (SurfaceDevice)MyDeviceManager);
                    // Controller entry 0 gets a single binding with literal numeric arguments. The
                    // per-VCA controllers start at entry 1.
                    AssChannelIpVCAObj.AddAssignment(objname, VcaControllerNames[0], 3, 0x101, 0x101, Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                    // For zero-based VCA i the IDs are Vca1Block + i, VcaSetupNameSv1 + i,
                    // VCASetup1 + i, VCAReset1 + i and VCASetAll1 + i. For i = 0 that gives 299,
                    // 404, 128, 192 and 224 on VcaControllerNames[1].
                    for (ushort i = 0; i < MaxVcas; i++)
                    {
                        AssChannelIpVCAObj.AddAssignment(objname, VcaControllerNames[i + 1], 1, (ushort)(AssignVCASvIds.Vca1Block + i), (ushort)(AssignVCASvIds.Vca1Block + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpVCAObj.AddAssignment(objname, VcaControllerNames[i + 1], 0, (ushort)(AssignVCASvIds.VcaSetupNameSv1 + i), (ushort)(AssignVCASvIds.VcaSetupNameSv1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpVCAObj.AddAssignment(objname, VcaControllerNames[i + 1], 11, (ushort)(AssignVCASvIds.VCASetup1 + i), (ushort)(AssignVCASvIds.VCASetup1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpVCAObj.AddAssignment(objname, VcaControllerNames[i + 1], 13, (ushort)(AssignVCASvIds.VCAReset1 + i), (ushort)(AssignVCASvIds.VCAReset1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpVCAObj.AddAssignment(objname, VcaControllerNames[i + 1], 14, (ushort)(AssignVCASvIds.VCASetAll1 + i), (ushort)(AssignVCASvIds.VCASetAll1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                    }
                    for (ushort ipmodecnt = 0; ipmodecnt < MaxInputChannels / 2; ipmodecnt++)
                    {
                        AssChannelIpVCAObj.AddAssignment(objname, Globals.STR_AudioRackName, (ushort)(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.IPChannelMode_001_002 + ipmodecnt), (ushort)(AssignVCASvIds.IpChannelMode_001_002 + ipmodecnt), (ushort)(AssignVCASvIds.IpChannelMode_001_002 + ipmodecnt), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                    }
                    // Deactivates the mute and delay-group sets when they exist.
                    if (AssChannelIpMuteObj != null)
                    {
                        AssChannelIpMuteObj.DeActivateSet();
                    }
                    if (AssChannelIpDelayGroupsObj != null)
                    {
                        AssChannelIpDelayGroupsObj.DeActivateSet();
                    }
                }
                else
                {
                    // Existing VCA set: it is deactivated together with the others before the
                    // channel-name bindings are added again.
                    AssChannelIpVCAObj.DeActivateSet();
                    if (AssChannelIpMuteObj != null)
                    {
                        AssChannelIpMuteObj.DeActivateSet();
                    }
                    if (AssChannelIpDelayGroupsObj != null)
                    {
                        AssChannelIpDelayGroupsObj.DeActivateSet();
                    }
                }

                // Binds the name variable of every input channel to the VCA set.
                for (ushort ch = 0; ch < MaxInputChannels; ch++)
                {
                    AssChannelIpVCAObj.AddAssignment(objname, SystemInputChannelNames[ch], 0, (ushort)(AssignVCASvIds.Channel1Name + ch), (ushort)(AssignVCASvIds.Channel1Name + ch), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                }
                AssChannelIpVCAObj.ActivateSet();
                return AssChannelIpVCAObj;
            }
            else
            {
                // Mute branch. It is also taken when SetupModeType is Undefined, because only
                // DelayGroupSetup and VcaSetup are tested above.
                if (AssChannelIpMuteObj == null)
                {
                    AssChannelIpMuteObj = new AssignmentSet(objname, (SurfaceDevice)MyDeviceManager);
                    // Controller entry 0 gets a single binding with literal numeric arguments.
                    AssChannelIpMuteObj.AddAssignment(objname, MuteControllerNames[0], 2, 298, 298, Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);

                    // The loop count is the literal 8, matching the eight-member mute ID runs, and
                    // the controller index is i + 2, so MuteControllerNames needs at least ten
                    // entries; entry 1 gets no binding here. For i = 0 the IDs are Mute1Block
                    // (315), MuteSetupNameSv1 (436), MuteSetup1 (258), MuteReset1 (282) and
                    // MuteSetAll1 (290).
                    for (ushort i = 0; i < 8; i++)
                    {
                        AssChannelIpMuteObj.AddAssignment(objname, MuteControllerNames[i + 2], 1, (ushort)(AssignVCASvIds.Mute1Block + i), (ushort)(AssignVCASvIds.Mute1Block + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpMuteObj.AddAssignment(objname, MuteControllerNames[i + 2], 0, (ushort)(AssignVCASvIds.MuteSetupNameSv1 + i), (ushort)(AssignVCASvIds.MuteSetupNameSv1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpMuteObj.AddAssignment(objname, MuteControllerNames[i + 2], 2, (ushort)(AssignVCASvIds.MuteSetup1 + i), (ushort)(AssignVCASvIds.MuteSetup1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpMuteObj.AddAssignment(objname, MuteControllerNames[i + 2], 5, (ushort)(AssignVCASvIds.MuteReset1 + i), (ushort)(AssignVCASvIds.MuteReset1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                        AssChannelIpMuteObj.AddAssignment(objname, MuteControllerNames[i + 2], 6, (ushort)(AssignVCASvIds.MuteSetAll1 + i), (ushort)(AssignVCASvIds.MuteSetAll1 + i), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);

                    }

                    // The same channel-pair mode bindings as in the other two modes.
                    for (ushort ipmodecnt = 0; ipmodecnt < MaxInputChannels / 2; ipmodecnt++)
                    {
                        AssChannelIpMuteObj.AddAssignment(objname, Globals.STR_AudioRackName, (ushort)(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.IPChannelMode_001_002 + ipmodecnt), (ushort)(AssignVCASvIds.IpChannelMode_001_002 + ipmodecnt), (ushort)(AssignVCASvIds.IpChannelMode_001_002 + ipmodecnt), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                    }

                    // The first creation of the mute set deactivates the VCA and delay-group sets
                    // if they exist.
                    if (AssChannelIpVCAObj != null)
                    {
                        AssChannelIpVCAObj.DeActivateSet();
                    }
                    if (AssChannelIpDelayGroupsObj != null)
                    {
                        AssChannelIpDelayGroupsObj.DeActivateSet();
                    }


                }
                else
                {
                    // Reuse path for the mute set, as in the other branches.
                    AssChannelIpMuteObj.DeActivateSet();
                    if (AssChannelIpVCAObj != null)
                    {
                        AssChannelIpVCAObj.DeActivateSet();
                    }
                    if (AssChannelIpDelayGroupsObj != null)
                    {
                        AssChannelIpDelayGroupsObj.DeActivateSet();
                    }
                }

                // Channel names for every input channel, bound again on each call.
                for (ushort ch = 0; ch < MaxInputChannels; ch++)
                {
                    AssChannelIpMuteObj.AddAssignment(objname, SystemInputChannelNames[ch], 0, (ushort)(AssignVCASvIds.Channel1Name + ch), (ushort)(AssignVCASvIds.Channel1Name + ch), Galritra.Messages.Message.eConnectionControlCodes.Replace, Galritra.Messages.Message.eEventMode.Set);
                }
                // The mute set is activated only after every binding has been added.
                AssChannelIpMuteObj.ActivateSet();
                return AssChannelIpMuteObj;
            }
        }

        /// <summary>
        /// Handles messages for this object. Data messages are decoded into the variable for
        /// message.SvParamID; when that ID is in WindObjMap, UpdateVCAAssignControl is queued on
        /// the window's dispatcher. Other message types go to the base class. Any exception is
        /// logged together with Name and swallowed, and every path returns 0.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            try
            {
                if (message.MessageType == Galritra.Messages.Message.eMsgType.DataMsg)
                {
                    // SvParamID is taken as a local ID and cast straight to the enum.
                    ushort svID = message.SvParamID;
                    StateVars svTemp;
                    // svTemp stays null when SvMap has no entry for the ID, and it is passed on as
                    // it is.
                    SvMap.TryGetValue((AssignVCASvIds)svID, out svTemp);
                    // DecodeMessage comes from the base class. It runs before the window lookup,
                    // so the queued UI update reads the new value.
                    DecodeMessage(message, svTemp);
                    // now ready to update the window, find the window object in the WindObjMap
                    object windowObj;
                    // Both branches make the same lookup. A window is found only for IDs that
                    // MapSVIdsToWndObjMap added for the current mode.
                    if (SetupModeType == WindowsModes.VcaSetup)
                    {
                        WindObjMap.TryGetValue((AssignVCASvIds)svID, out windowObj);
                    }
                    else
                    {
                        WindObjMap.TryGetValue((AssignVCASvIds)svID, out windowObj);
                    }

                    // Casting a null object yields a null Window, so an unmapped ID skips the
                    // update below.
                    Window wnd = (Window)windowObj;
                    var objtype = ObjType;
                    if (wnd != null)
                    {
                        if (SetupModeType == WindowsModes.VcaSetup)
                        {
                            // BeginInvoke queues UpdateVCAAssignControl on the window's UI thread
                            // and returns at once, so the message thread does not wait for the UI.
                            // The arguments are the window, the ObjType value read here, and the
                            // ID.
                            wnd.Dispatcher.BeginInvoke(new UpdateAssignVCAStatus(UpdateVCAAssignControl), wnd, objtype, (AssignVCASvIds)svID);
                        }
                        else
                        {

                            wnd.Dispatcher.BeginInvoke(new UpdateAssignVCAStatus(UpdateVCAAssignControl), wnd, objtype, (AssignVCASvIds)svID);
                        }
                    }
                }
                else
                {
                    // Non-data messages are handled by the base SurfaceObject.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // Writes the object's Name, then a second entry with the full exception text.
                Logger.Write(String.Format("Can't find SV in this PanLeftRight object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(String.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }

            // 0 is returned for every message, whether or not it was handled.
            return 0;
        }
        /// <summary>
        /// Base-class override that returns the variable for a numeric ID, or null when none is
        /// registered. Unlike GetSV, it writes no log entry.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars svTemp;
            SvMap.TryGetValue((AssignVCASvIds)SvNumber,out svTemp);
            return svTemp;
        }
        /// <summary>
        /// Matches UpdateVCAAssignControl so that method can be queued through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateAssignVCAStatus(Window r, int objtype, AssignVCASvIds SvID);


        /// <summary>
        /// Looks up a variable by ID. When the ID is absent it logs SV NOT FOUND with the ID and
        /// returns null. SetSwitchValue and SetStringValue both go through here, so an ID sum that
        /// lands outside SvMap shows up in the log rather than as an exception.
        /// </summary>
        public virtual StateVars GetSV(AssignVCASvIds svID)
        {
            StateVars variable = null;

            if (!SvMap.TryGetValue(svID, out variable))
            {
                Logger.Write(string.Format("SV NOT FOUND: {0}", svID));
            }

            return variable;
        }
        /// <summary>
        /// Writes a byte into a switch variable and lets SetAndNotify propagate it. Nothing happens
        /// when the ID is not registered.
        /// </summary>
        public void SetSwitchValue(AssignVCASvIds svID, byte newDataValue)
        {
            StateVars sv = GetSV(svID);

            // The variable found is cast to StateVarsSwitch without a type test, so an ID that
            // resolves to a string or block variable throws InvalidCastException. Every caller in
            // this class computes its ID from a switch run.
            if (sv != null)
            {
                ((StateVarsSwitch)sv).SetAndNotify(newDataValue);
            }
        }
        /// <summary>
        /// Writes text into a string variable through SetAndNotify; nothing happens when the ID is
        /// not registered.
        /// </summary>
        public void SetStringValue(AssignVCASvIds svID, string newDataValue)
        {
            StateVars sv = GetSV(svID);

            if (sv != null)
            {
                // A type test guards this cast, so a variable that is not a string is skipped
                // without a write.
                if (sv is StateVarsString)
                {
                    ((StateVarsString)sv).SetAndNotify(newDataValue);
                }
            }
        }

        /// <summary>
        /// Renames the VCA at SelectedVCAControllerIndex. Index 3 gives VCASetupName1 + 3 =
        /// VCASetupName4 (179), whose object is also registered as VcaSetupNameSv4. With the
        /// initial index -1 the ID is 175, which has no SvMap entry, so GetSV logs it and nothing
        /// changes.
        /// </summary>
        public void UpdateValue_VCAName(string value)
        {
            SetStringValue((AssignVCASvIds)((int)AssignVCASvIds.VCASetupName1 + SelectedVCAControllerIndex), value);


        }
        /// <summary>
        /// Renames the delay group at SelectedVCAControllerIndex: index 0 writes DGSetupNameSvA
        /// (420), index 15 writes DGSetupNameSvP (435).
        /// </summary>
        public void UpdateValue_DelaygroupName(string value)
        {
            SetStringValue((AssignVCASvIds)((int)AssignVCASvIds.DGSetupNameSvA + SelectedVCAControllerIndex), value);
        }

        /// <summary>
        /// Renames the mute group at SelectedVCAControllerIndex through the MuteSetupName run,
        /// whose objects are also registered as MuteSetupNameSv1 to 8.
        /// </summary>
        public void UpdateValue_MuteName(string value)
        {
            // Indexes at or beyond AutoMuteGroup.Length are ignored; with eight entries, index 8
            // returns here.
            if (SelectedVCAControllerIndex > AutoMuteGroup.Length - 1)
            {
                return;
            }
            SetStringValue((AssignVCASvIds)((int)AssignVCASvIds.MuteSetupName1 + SelectedVCAControllerIndex), value);
        }
        /// <summary>
        /// Writes the mute setup switch at MuteSetup1 plus svidoffest. The value is cast to byte,
        /// which in the default unchecked context keeps only the low 8 bits, so 300 becomes 44.
        /// </summary>
        public void UpdateValue_Mute(int svidoffest, int value)
        {
            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.MuteSetup1 + svidoffest), (byte)value);

        }
        /// <summary>
        /// Same as UpdateValue_Mute for the VCA setup switches: offset 0 is VCASetup1 (128), offset
        /// 15 is VCASetup16 (143).
        /// </summary>
        public void UpdateValue_VCA(int svidoffest, int value)
        {
            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.VCASetup1 + svidoffest), (byte)value);

        }

        /// <summary>
        /// Applies events from the setup window to the state variables. The select events store the
        /// first byte of DataBlock in SelectedVCAControllerIndex. The others write that byte into
        /// the switch for the current mode, chosen by SetupModeType, with delay groups as the
        /// fallback. DataBlock must hold at least one byte for every handled event, or indexing it
        /// throws.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            switch (HardwareEvent)
            {
                // Writes the setup switch of the selected group.
                case HardwareEventIds.AssignVCASetupAssignment:
                    {
                        // No group selected yet (still -1), so the event is dropped.
                        if (SelectedVCAControllerIndex < 0)
                        {
                            return;
                        }
                        if (SetupModeType == WindowsModes.VcaSetup)
                        {
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.VCASetup1 + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        else if (SetupModeType == WindowsModes.MuteGroupSetup)
                        {
                            // Mute groups beyond AutoMuteGroup.Length - 1 are ignored, as in
                            // UpdateValue_MuteName.
                            if (SelectedVCAControllerIndex > AutoMuteGroup.Length - 1)
                            {
                                break;
                            }
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.MuteSetup1 + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        else
                        {
                            // Delay-group path, also taken when SetupModeType is Undefined.
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.DGSetupA + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        break;
                    }
                // Only changes the selection; no variable is written.
                case HardwareEventIds.AssignVCASetupIndexSelect:
                    {
                        int index3 = DataBlock[0];
                        SelectedVCAControllerIndex = index3;
                        break;
                    }
                // Selects a group and writes the same byte into that group's reset switch, so the
                // switch receives the index itself. In VCA mode, DataBlock[0] = 3 selects index 3
                // and sets VCAReset4 to 3.
                case HardwareEventIds.AssignVCAIndexSelect:
                    {
                        int index3 = DataBlock[0];
                        SelectedVCAControllerIndex = index3;
                        if (SetupModeType == WindowsModes.VcaSetup)
                        {
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.VCAReset1 + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        else if (SetupModeType == WindowsModes.MuteGroupSetup)
                        {
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.MuteReset1 + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        else
                        {
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.DGResetA + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        break;
                    }
                // Same pattern for the set-all switches: in mute mode, DataBlock[0] = 0 selects
                // index 0 and writes 0 into MuteSetAll1 (290).
                case HardwareEventIds.AssignVCAIndexSelectSetAll:
                    {
                        int index4 = DataBlock[0];
                        SelectedVCAControllerIndex = index4;


                        if (SetupModeType == WindowsModes.VcaSetup)
                        {
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.VCASetAll1 + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        else if (SetupModeType == WindowsModes.MuteGroupSetup)
                        {
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.MuteSetAll1 + SelectedVCAControllerIndex), DataBlock[0]);
                        }
                        else
                        {
                            SetSwitchValue((AssignVCASvIds)((int)AssignVCASvIds.DGSetAllA + SelectedVCAControllerIndex), DataBlock[0]);
                        }



                        break;
                    }
                // Writes the first byte into the mode's single clear-all switch. The selection is
                // neither checked nor changed.
                case HardwareEventIds.AssignVCAClearAll:
                    {
                        if (SetupModeType == WindowsModes.VcaSetup)
                        {
                            SetSwitchValue(AssignVCASvIds.VCACLEAR_ALL, DataBlock[0]);
                        }
                        else if (SetupModeType == WindowsModes.MuteGroupSetup)
                        {
                            SetSwitchValue(AssignVCASvIds.MuteCLEAR_AllSv1, DataBlock[0]);
                        }
                        else
                        {
                            SetSwitchValue(AssignVCASvIds.DelayGroup_CLEAR_ALL, DataBlock[0]);
                        }
                        break;
                    }
                // Other hardware events leave this object unchanged.
                default:
                    break;
            }
        }
        /// <summary>
        /// Binds this object to a setup window for the given mode. It sets SetupModeType, rebuilds
        /// WindObjMap with the channel-name, channel-mode, block and name IDs that should refresh
        /// the window, titles the channel controls, and shows or collapses the group buttons. The
        /// window must be a VcaSetupWindowIW. Dispatcher.Invoke runs synchronously on the window's
        /// thread, so the map is complete when the method returns. Any exception, such as a
        /// duplicate key, is logged as critical with a stack dump.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd, WindowsModes VCADisplay)
        {

            try
            {
                // Set first, because the lambdas below branch on it.
                SetupModeType = VCADisplay;
                assignvca_wnd = wnd;
                // Cleared so that a repeated call, possibly for another mode, starts from an empty
                // map instead of throwing on duplicate keys.
                WindObjMap.Clear();

                //Channel Names
                ((VcaSetupWindowIW)wnd).Dispatcher.Invoke(() =>
               {
                   for (ushort i = 0; i < BaseObject.MaxInputChannels; i++)
                   {
                       // Controls are found by name in ChannelList; channel index 0 looks for ch1.
                       string searchstr = ("ch" + (i + 1).ToString());
                       AssignButtonControl tt = ((VcaSetupWindowIW)wnd).ChannelList.Find(x => x.Name == searchstr);
                       // A channel without a matching control gets neither a title nor any map
                       // entry, so its name changes never reach the window.
                       if (tt != null)
                       {
                           tt.Titletext = "Ch " + (i + 1).ToString();
                       }
                       if (tt != null)
                       {
                           // Each found channel i adds IDs for the current mode. Channel i stands
                           // in for group i while i is below the group count, adding that group's
                           // block and name IDs, and it always adds its own channel-name ID.
                           if (SetupModeType == WindowsModes.VcaSetup)
                           {
                               if (i < BaseObject.MaxVcas)
                               {
                                   WindObjMap.Add(AssignVCASvIds.Vca1Block + i, (VcaSetupWindowIW)wnd);
                                   WindObjMap.Add(AssignVCASvIds.VcaSetupNameSv1 + i, (VcaSetupWindowIW)wnd);

                               }
                               WindObjMap.Add(AssignVCASvIds.Channel1Name + i, (VcaSetupWindowIW)wnd);



                           }
                           else if (SetupModeType == WindowsModes.MuteGroupSetup)
                           {
                               // Mute mode uses MaxMuteGrps as the bound for the Mute1Block and
                               // MuteSetupNameSv1 runs.
                               if (i < BaseObject.MaxMuteGrps)
                               {
                                   WindObjMap.Add(AssignVCASvIds.Mute1Block + i, (VcaSetupWindowIW)wnd);
                                   WindObjMap.Add(AssignVCASvIds.MuteSetupNameSv1 + i, (VcaSetupWindowIW)wnd);

                               }
                               WindObjMap.Add(AssignVCASvIds.Channel1Name + i, (VcaSetupWindowIW)wnd);

                           }
                           else
                           {
                               // Delay-group mode, also used for Undefined, binds
                               // DelayGroup_A_Block and DGSetupNameSvA offsets up to
                               // MaxDelayGroups.
                               if (i < BaseObject.MaxDelayGroups)
                               {
                                   WindObjMap.Add(AssignVCASvIds.DelayGroup_A_Block + i, (VcaSetupWindowIW)wnd);
                                   WindObjMap.Add(AssignVCASvIds.DGSetupNameSvA + i, (VcaSetupWindowIW)wnd);
                               }
                               WindObjMap.Add(AssignVCASvIds.Channel1Name + i, (VcaSetupWindowIW)wnd);
                           }
                       }
                   }
               });
                // Channel-pair mode IDs are added for every pair in every mode. This runs outside
                // the dispatcher call, after the first Invoke has finished.
                for (ushort i = 0; i < BaseObject.MaxInputChannels / 2; i++)
                {
                    WindObjMap.Add(AssignVCASvIds.IpChannelMode_001_002 + i, (VcaSetupWindowIW)wnd);
                }

                ((VcaSetupWindowIW)wnd).Dispatcher.Invoke(() =>
                {
                    // One button per group controller. Entry 0 of VcaControllerNames is the extra
                    // controller bound separately in CreateAssignementSetForVCAObj, hence Length -
                    // 1 buttons named VCA_Assign1 onward.
                    for (ushort i = 0; i < BaseObject.VcaControllerNames.Length - 1; i++)
                    {
                        string finame = "VCA_Assign" + (i + 1).ToString();

                        // FindName returns null for a name it cannot find, and the next test skips
                        // that case. An element of another type would make this cast throw.
                        VcaAssignButton child = (VcaAssignButton)((VcaSetupWindowIW)wnd).FindName(finame);

                        if (child != null)
                        {
                            if (SetupModeType == WindowsModes.VcaSetup)
                            {
                                child.Visibility = Visibility.Visible;

                            }
                            else if (SetupModeType == WindowsModes.DelayGroupSetup)
                            {
                                child.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                // In mute mode, and also in Undefined, buttons from index
                                // MaxMuteGrps upward are collapsed, so only as many buttons as
                                // there are mute groups stay visible. VCA and delay-group modes
                                // show all of them.
                                if (i >= BaseObject.MaxMuteGrps)
                                {
                                    child.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    child.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception e)
            {
                // Logged as Critical, and then the stack is dumped through BaseObject. The
                // exception is not rethrown.
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }
        /// <summary>
        /// Runs on the window's thread, queued by EntryPointMessage, and pushes one variable's
        /// value into the window. IDs up to Channel128Name are channel names, and the IpChannelMode
        /// range drives the pairing visual. The remaining block and name IDs go to the window
        /// method with their 1-based group number.
        /// </summary>
        private void UpdateVCAAssignControl(Window r, int objtype, AssignVCASvIds SvID)
        {
            // Channel name IDs equal the zero-based channel number, so the window gets channel ID
            // + 1: Channel5Name (4) updates channel 5.
            if ((ushort)SvID <= (ushort)AssignVCASvIds.Channel128Name)
            {
                StateVars svTemp;
                SvMap.TryGetValue(SvID, out svTemp);
                int channel = (ushort)SvID;
                // The channel name IDs were registered as StateVarsString in the constructor, and
                // this cast depends on that.
                StateVarsString caption = (StateVarsString)svTemp;
                ((VcaSetupWindowIW)r).SetChannelControlName(channel + 1, caption.Data);
            }
            else if ((ushort)SvID >= (ushort)AssignVCASvIds.IpChannelMode_001_002 && (ushort)SvID <= (ushort)AssignVCASvIds.IpChannelMode_129_130)
            {
                StateVars svTemp;
                SvMap.TryGetValue(SvID, out svTemp);
                // Pair offset from the first channel-mode ID: IpChannelMode_005_006 (341) gives 2.
                int channel = (ushort)SvID - (ushort)AssignVCASvIds.IpChannelMode_001_002;
                StateVarsSwitch linked = (StateVarsSwitch)svTemp;

                // The switch value is passed on unchanged, together with the pair's two 1-based
                // channels: offset 2 yields channels 5 and 6 (2*2+1 and 2*2+2).
                int vca = linked.Data;

                ((VcaSetupWindowIW)r).SetChannelControlLinkedVisual((channel * 2) + 1, (channel * 2) + 2, vca);
            }
            else
            {


                // Every other ID maps to a fixed group number: blocks go to
                // DataBlockToControls_Value and names go to Update_VCA_MUTE_Name. The same numbers
                // 1 to 16 are used for VCAs, delay groups and mute groups. Only the current mode's
                // IDs are in WindObjMap, so the window receives one kind at a time.
                switch (SvID)
                {

                    // Block data is read straight from the fields, which are the same objects
                    // DecodeMessage updated through SvMap.
                    case AssignVCASvIds.Vca1Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(1, Vca1Block.Data);
                        break;
                    case AssignVCASvIds.Vca2Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(2, Vca2Block.Data);
                        break;
                    case AssignVCASvIds.Vca3Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(3, Vca3Block.Data);
                        break;
                    case AssignVCASvIds.Vca4Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(4, Vca4Block.Data);
                        break;
                    case AssignVCASvIds.Vca5Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(5, Vca5Block.Data);
                        break;
                    case AssignVCASvIds.Vca6Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(6, Vca6Block.Data);
                        break;
                    case AssignVCASvIds.Vca7Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(7, Vca7Block.Data);
                        break;
                    case AssignVCASvIds.Vca8Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(8, Vca8Block.Data);
                        break;
                    case AssignVCASvIds.Vca9Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(9, Vca9Block.Data);
                        break;
                    case AssignVCASvIds.Vca10Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(10, Vca10Block.Data);
                        break;
                    case AssignVCASvIds.Vca11Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(11, Vca11Block.Data);
                        break;
                    case AssignVCASvIds.Vca12Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(12, Vca12Block.Data);
                        break;
                    case AssignVCASvIds.Vca13Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(13, Vca13Block.Data);
                        break;
                    case AssignVCASvIds.Vca14Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(14, Vca14Block.Data);
                        break;
                    case AssignVCASvIds.Vca15Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(15, Vca15Block.Data);
                        break;
                    case AssignVCASvIds.Vca16Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(16, Vca16Block.Data);
                        break;
                    // Delay-group blocks A to P become group numbers 1 to 16.
                    case AssignVCASvIds.DelayGroup_A_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(1, DG_A_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_B_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(2, DG_B_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_C_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(3, DG_C_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_D_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(4, DG_D_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_E_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(5, DG_E_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_F_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(6, DG_F_Block.Data);
                        break; 
                        case AssignVCASvIds.DelayGroup_G_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(7, DG_G_Block.Data);
                        break; 
                        case AssignVCASvIds.DelayGroup_H_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(8, DG_H_Block.Data);
                        break; 
                        case AssignVCASvIds.DelayGroup_I_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(9, DG_I_Block.Data);
                        break; 
                        case AssignVCASvIds.DelayGroup_J_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(10, DG_J_Block.Data);
                        break; 
                        case AssignVCASvIds.DelayGroup_K_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(11, DG_K_Block.Data);
                        break; 
                        case AssignVCASvIds.DelayGroup_L_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(12, DG_L_Block.Data);
                        break; 
                        case AssignVCASvIds.DelayGroup_M_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(13, DG_M_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_N_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(14, DG_N_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_O_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(15, DG_O_Block.Data);
                        break;
                    case AssignVCASvIds.DelayGroup_P_Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(16, DG_P_Block.Data);
                        break; 

                    // Mute blocks 1 to 8 keep their own numbers.
                    case AssignVCASvIds.Mute1Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(1, Mute1Block.Data);
                        break;
                    case AssignVCASvIds.Mute2Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(2, Mute2Block.Data);
                        break;
                    case AssignVCASvIds.Mute3Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(3, Mute3Block.Data);
                        break;
                    case AssignVCASvIds.Mute4Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(4, Mute4Block.Data);
                        break;
                    case AssignVCASvIds.Mute5Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(5, Mute5Block.Data);
                        break;
                    case AssignVCASvIds.Mute6Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(6, Mute6Block.Data);
                        break;
                    case AssignVCASvIds.Mute7Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(7, Mute7Block.Data);
                        break;
                    case AssignVCASvIds.Mute8Block:
                        ((VcaSetupWindowIW)r).DataBlockToControls_Value(8, Mute8Block.Data);
                        break;

                    // VCA names are read from the VcaSetupNameSv fields, the same objects
                    // UpdateValue_VCAName writes through the VCASetupName IDs.
                    case AssignVCASvIds.VcaSetupNameSv1:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(1, VcaSetupNameSv1.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv2:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(2, VcaSetupNameSv2.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv3:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(3, VcaSetupNameSv3.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv4:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(4, VcaSetupNameSv4.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv5:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(5, VcaSetupNameSv5.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv6:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(6, VcaSetupNameSv6.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv7:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(7, VcaSetupNameSv7.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv8:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(8, VcaSetupNameSv8.Data);
                        break;

                    case AssignVCASvIds.VcaSetupNameSv9:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(9, VcaSetupNameSv9.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv10:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(10, VcaSetupNameSv10.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv11:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(11, VcaSetupNameSv11.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv12:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(12, VcaSetupNameSv12.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv13:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(13, VcaSetupNameSv13.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv14:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(14, VcaSetupNameSv14.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv15:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(15, VcaSetupNameSv15.Data);
                        break;
                    case AssignVCASvIds.VcaSetupNameSv16:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(16, VcaSetupNameSv16.Data);
                        break;

                    // Delay-group names A to P become group numbers 1 to 16.
                    case AssignVCASvIds.DGSetupNameSvA:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(1, DGSetupNameSvA.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvB:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(2, DGSetupNameSvB.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvC:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(3, DGSetupNameSvC.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvD:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(4, DGSetupNameSvD.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvE:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(5, DGSetupNameSvE.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvF:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(6, DGSetupNameSvF.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvG:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(7, DGSetupNameSvG.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvH:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(8, DGSetupNameSvH.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvI:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(9, DGSetupNameSvI.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvJ:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(10, DGSetupNameSvJ.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvK:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(11, DGSetupNameSvK.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvL:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(12, DGSetupNameSvL.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvM:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(13, DGSetupNameSvM.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvN:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(14, DGSetupNameSvN.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvO:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(15, DGSetupNameSvO.Data);
                        break;
                    case AssignVCASvIds.DGSetupNameSvP:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(16, DGSetupNameSvP.Data);
                        break;
                    // Mute names 1 to 8 keep their own numbers, read from the objects shared with
                    // the MuteSetupName IDs.
                    case AssignVCASvIds.MuteSetupNameSv1:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(1, MuteSetupNameSv1.Data);
                        break;
                    case AssignVCASvIds.MuteSetupNameSv2:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(2, MuteSetupNameSv2.Data);
                        break;
                    case AssignVCASvIds.MuteSetupNameSv3:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(3, MuteSetupNameSv3.Data);
                        break;
                    case AssignVCASvIds.MuteSetupNameSv4:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(4, MuteSetupNameSv4.Data);
                        break;
                    case AssignVCASvIds.MuteSetupNameSv5:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(5, MuteSetupNameSv5.Data);
                        break;
                    case AssignVCASvIds.MuteSetupNameSv6:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(6, MuteSetupNameSv6.Data);
                        break;
                    case AssignVCASvIds.MuteSetupNameSv7:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(7, MuteSetupNameSv7.Data);
                        break;
                    case AssignVCASvIds.MuteSetupNameSv8:
                        ((VcaSetupWindowIW)r).Update_VCA_MUTE_Name(8, MuteSetupNameSv8.Data);
                        break;
                    // IDs with no window counterpart, such as the setup, reset and clear-all
                    // switches, fall through without a UI change.
                    default:
                        break;
                }
            }
        }

    }

}
