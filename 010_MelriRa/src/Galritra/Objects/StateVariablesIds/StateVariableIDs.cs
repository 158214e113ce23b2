using System.Collections.Generic;
using System.Linq;

namespace Galritra.Objects.StateVariablesIds
{
	/// <summary>
	/// Container for the nested ID enums; it holds no state, so an instance serves no purpose
	/// beyond reaching the nested types.
	/// </summary>
	public class StateVariableIDs
	{
		public StateVariableIDs()
		{

		}

		/// <summary>
		/// Byte-sized IDs: sample rate for AES input n is n-1 and clock source for AES input n is
		/// n+3, so AES_3_ClockSource is 6. The values are exchanged between processes, so
		/// renumbering breaks any peer built against the old list.
		/// </summary>
		public enum AESControlIDs : byte
		{
			/// <summary>
			/// The four sample-rate IDs must stay contiguous at 0..3 so a per-input index can be
			/// added to AES_1_SampleRate.
			/// </summary>
			AES_1_SampleRate = 0, AES_2_SampleRate = 1, AES_3_SampleRate = 2, AES_4_SampleRate = 3,
			AES_1_ClockSource = 4, AES_2_ClockSource = 5, AES_3_ClockSource = 6, AES_4_ClockSource = 7
		};

		//locally used for Surf->WavesRack StateVariableDataProxys

		public enum AESSurfaceCtrlIDs : ushort //Sample rate mode being 0=44.1kHz, 1=48kHz, 2=88.2kHz, 3=96kHz
		{
			AES_1_SampleRate = 0, AES_2_SampleRate = 1, AES_3_SampleRate = 2, AES_4_SampleRate = 3,
			AES_1_ClockSource = 4, AES_2_ClockSource = 5, AES_3_ClockSource = 6, AES_4_ClockSource = 7
		};

		//-----------------------Dual Mute and Assign button control-------------------	

		public enum AssignCtlSvIds : ushort
		{
			Name,
			Assign,
			Copy,
			Released,
			Pressed,
			Flash,
			Safe,
			SafeReleased
		};

		//------------------------------------------------------------------------------

		//------------------ State  Variables Detailing in Audio DM -----------------
		public enum AudioDeviceIDs : ushort
		{
			ConsoleTypeString = 0,
			RackControlCustomNames = 1,

			UpdateProjectSettings = 2,


			// User options
			UserOption_AutoMuteVCA = 3,
			UserOptions_AutoOnVCA = 4,
			UserOption_RecallSafeFaderVCA = 5,
			UserOption_RecallSafeMuteVCA = 6,
			UserOption_RecallSafeIO_PatchingIn = 7,
			UserOption_RecallSafeIO_PatchingOut = 8,
			UserOption_RecallSafeOutputs = 9,
			UserOption_RecallSafeChannelModes = 10,
			UserOption_RecallSafeBusModes = 11,
			UserOption_RecallSafeHeadAmp = 12,
			UserOption_RecallSafeBrightness = 13,

			UserOption_BusHightLights = 14,
			UserOption_MonitorFollow = 15,
			UserOption_SurfaceLink = 16,
			UserOption_VcaPopOut_RightOnScreen = 17,
			UserOption_AutoSave = 18,
			UserOption_Monitor_Solo_select = 19,
			UserOption_OSC_Freq = 20,
			UserOption_VCAColours = 21,
			UserOption_FaderDisplay = 22,
			UserOption_FocusHightLights = 23,
			UserOption_BusFocus_On_and_Up = 24,

			MeterOption_Mode = 25,
			MeterOption_ModeRight = 26,
			MeterOption_Bottom = 27,
			MeterOption_BottomRight = 28,
			MeterOption_BusFollowLeft = 29,
			MeterOption_BusFollowRight = 30,

			//===================       No Modes ===========================================												
			UserOption_MuteGroup1 = 31,
			UserOption_MuteGroup2 = 32,
			UserOption_MuteGroup3 = 33,
			UserOption_MuteGroup4 = 34,
			UserOption_MuteGroup5 = 35,
			UserOption_MuteGroup6 = 36,
			UserOption_MuteGroup7 = 37,
			UserOption_MuteGroup8 = 38,
			UserOption_MuteGroup9 = 39,
			UserOption_MuteGroup10 = 40,
			UserOption_MuteGroup11 = 41,
			UserOption_MuteGroup12 = 42,
			UserOption_MuteGroup13 = 43,
			UserOption_MuteGroup14 = 44,
			UserOption_MuteGroup15 = 45,
			UserOption_MuteGroup16 = 46,
			UserOption_MuteGroup17 = 47,
			UserOption_MuteGroup18 = 48,
			UserOption_MuteGroup19 = 49,
			UserOption_MuteGroup20 = 50,
			UserOption_MuteGroup21 = 51,
			UserOption_MuteGroup22 = 52,
			UserOption_MuteGroup23 = 53,
			UserOption_MuteGroup24 = 54,
			UserOption_MuteGroup25 = 55,
			UserOption_MuteGroup26 = 56,
			UserOption_MuteGroup27 = 57,
			UserOption_MuteGroup28 = 58,
			UserOption_MuteGroup29 = 59,
			UserOption_MuteGroup30 = 60,
			UserOption_MuteGroup31 = 61,
			UserOption_MuteGroup32 = 62,
			UserOption_MuteGroup33 = 63,
			UserOption_MuteGroup34 = 64,
			UserOption_MuteGroup35 = 65,
			UserOption_MuteGroup36 = 66,
			UserOption_MuteGroup37 = 67,
			UserOption_MuteGroup38 = 68,
			UserOption_MuteGroup39 = 69,
			/// <summary>
			/// Values up to 70 are the mute groups. A 41st group would collide with
			/// UserOptionEditWindow at 71.
			/// </summary>
			UserOption_MuteGroup40 = 70
			/* Care! */,

			//=================             UserOptionEditWindow = 0 
			UserOptionEditWindow = 71,

			//===================       RightSet1 = 0 ;  RightSet2 = 1 =====================
			RightSet1 = 72,
			RightSet2 = 73,

			//===================       LeftSet1 = 0  ; LeftSet2 = 1 =======================
			LeftSet1 = 74,
			LeftSet2 = 75,

			//===================       None       ========================================
			RemoteLayer_Activate = 76,

			//===================       None       ========================================
			UserLayer_Activate = 77,

			//===================       None       ========================================
			UserLayer_DeActivate = 78,

			//===================       None       ========================================
			UserLayer_Update = 79,

			//===================       None       ========================================			              
			UserLayer_Delete = 80,

			//===================       None       ========================================
			UserLayer_ActivateScreen = 81,

			//===================       None       ========================================
			UserLayer_DeActivateUpdate = 82,
			
			//===================       None       ========================================
			Dummy_EndofUserOptions = 83,

			/*------------------------------ SURFACE MODES ----------------------------------*/

			LeftMasterSurface = 84, // =0 LeftSlave={0,1}
			LeftSlaveSurface = 85,

			RightMasterSurface = 86, // =0 LeftSlave={0,1}
			RightSlaveSurface = 87,

			CentreMasterSurface = 88, // =0 LeftSlave={0,1}
			CentreSlaveSurface = 89,

			SamMasterSurface = 90,
			SamSlaveSurface = 91,

			AutoSurface = 92,
			RemoteSurface = 93,

			/// <summary>
			/// These four counts share names with AutoSurfaceDeviceIDs but not numbers (94..97
			/// here, 50..53 in the other enum), so a raw value cannot be reused across the two
			/// enums.
			/// </summary>
			NumberOfFx = 94,
			NumberOfAux = 95,
			NumberOfGroup = 96,
			NumberOfMatrix = 97,

			//----------------------------  Bus Configuration----------------------
			ProcessSetupData = 98,	  // Send Bus Configuration
			ResetAudio = 99,		  // Audio needs to be reset due to a Bus config change etc.

			//---------------  button modes ----------------------------------------
			AssignMentSet_Status_Left = 100,
			AssignMentSet_Status_Right = 101,
			AssignMentSet_Status_SideA = 102,
			AssignMentSet_Status_SideB = 103,

			DummyAssignMentSet_Status_Left = 104,
			DummyAssignMentSet_Status_Right = 105,
			DummyAssignMentSet_Status_SideA = 106,
			DummyAssignMentSet_Status_SideB = 107,

			//--------------- brightness ------------------------------------------
			MetersBrightness = 108,
			SurfaceBrightness = 109,
			ScreenBrightness = 110,
			MasterBrightness = 111,
			LampBrightness = 112,

			//--------------------- Gate  ---------------------------------------------
			Gate_InOutSV = 113,
			Gate_GateState = 114,

			//-------------------   Compressor  ------------------------------------------
			Compressor_InOutSV = 115,
			Compressor_GainReduction = 116,

			//--------------------- Automation Recall ---------------------------------
			Start_Of_AutoMationRecall = 117,
			End_Of_AutoMationRecall = 118,

			Start_Of_VCA_Recall = 119,
			End_Of_VCA_Recall = 120,

			Start_Of_DG_Recall = 121,
			End_Of_DG_Recall = 122,

			StartOfBuses = 123,
			EndOfBuses = 124,

			/* GPIO Commands */

			GPIOtransferCommandSVId = 125,

			// Windows : Renaming of channel and bus

			RenameChannelWndCall = 126,

			RenameBusWndCall = 127,

			VCAWndCall = 128,

			WndTopDisplay = 129,

			//---------------Reset ---------------------------------------------

			FactoryReset = 130,
			SafeReset = 131,
			UserOptionReset = 132,

			//---------------------- Bus Names -----------------------------------
			//---------------------- Audio to Surface  ---------------------------
			//                statevar                   Bus size

			BusA_LeftBusName = 133,
			BusA_RightBusName = 134,
			BusB_LeftBusName = 135,
			BusB_RightBusName = 136,
			BusC_LeftBusName = 137,
			BusC_RightBusName = 138,
			BusD_LeftBusName = 139,
			BusD_RightBusName = 140,
			BusE_LeftBusName = 141,
			BusE_RightBusName = 142,
			BusF_LeftBusName = 143,
			BusF_RightBusName = 144,
			BusG_LeftBusName = 145,
			BusG_RightBusName = 146,
			BusH_LeftBusName = 147,
			BusH_RightBusName = 148,
			BusI_LeftBusName = 149,
			BusI_RightBusName = 150,
			BusJ_LeftBusName = 151,
			BusJ_RightBusName = 152,
			BusK_LeftBusName = 153,
			BusK_RightBusName = 154,
			BusL_LeftBusName = 155,
			BusL_RightBusName = 156,
			BusM_LeftBusName = 157,
			BusM_RightBusName = 158,
			BusN_LeftBusName = 159,
			BusN_RightBusName = 160,
			BusO_LeftBusName = 161,
			BusO_RightBusName = 162,
			BusP_LeftBusName = 163,
			BusP_RightBusName = 164,
			BusQ_LeftBusName = 165,
			BusQ_RightBusName = 166,
			BusR_LeftBusName = 167,
			BusR_RightBusName = 168,
			BusS_LeftBusName = 169,
			BusS_RightBusName = 170,
			BusT_LeftBusName = 171,
			BusT_RightBusName = 172,
			BusU_LeftBusName = 173,
			BusU_RightBusName = 174,
			BusV_LeftBusName = 175,
			BusV_RightBusName = 176,
			BusW_LeftBusName = 177,
			BusW_RightBusName = 178,
			BusX_LeftBusName = 179,
			BusX_RightBusName = 180,
			BusY_LeftBusName = 181,
			BusY_RightBusName = 182,
			BusZ_LeftBusName = 183,
			BusZ_RightBusName = 184,
			BusAA_LeftBusName = 185,
			BusAA_RightBusName = 186,
			BusAB_LeftBusName = 187,
			BusAB_RightBusName = 188,
			BusAC_LeftBusName = 189,
			BusAC_RightBusName = 190,
			BusAD_LeftBusName = 191,
			BusAD_RightBusName = 192,
			BusAE_LeftBusName = 193,
			BusAE_RightBusName = 194,
			BusAF_LeftBusName = 195,
			BusAF_RightBusName = 196,

			//--------------predefined bus names ----------------------------   
			BusLMix_LeftBusName = 197,
			BusRMix_RightBusName = 198,
			BusCMix_LeftBusName = 199,
			BusMonitor_LeftBusName = 200,
			BusMonitor_RightBusName = 201,
			BusMonitor_WedgeBusName = 202,
			BusPhones_LeftBusName = 203,
			BusPhones_RightBusName = 204,

			//---------------------- Bus Modes-----------------------------------

			BusA_LeftControlMode = 205,
			BusA_RightControlMode = 206,
			BusB_LeftControlMode = 207,
			BusB_RightControlMode = 208,
			BusC_LeftControlMode = 209,
			BusC_RightControlMode = 210,
			BusD_LeftControlMode = 211,
			BusD_RightControlMode = 212,
			BusE_LeftControlMode = 213,
			BusE_RightControlMode = 214,
			BusF_LeftControlMode = 215,
			BusF_RightControlMode = 216,
			BusG_LeftControlMode = 217,
			BusG_RightControlMode = 218,
			BusH_LeftControlMode = 219,
			BusH_RightControlMode = 220,
			BusI_LeftControlMode = 221,
			BusI_RightControlMode = 222,
			BusJ_LeftControlMode = 223,
			BusJ_RightControlMode = 224,
			BusK_LeftControlMode = 225,
			BusK_RightControlMode = 226,
			BusL_LeftControlMode = 227,
			BusL_RightControlMode = 228,
			BusM_LeftControlMode = 229,
			BusM_RightControlMode = 230,
			BusN_LeftControlMode = 231,
			BusN_RightControlMode = 232,
			BusO_LeftControlMode = 233,
			BusO_RightControlMode = 234,
			BusP_LeftControlMode = 235,
			BusP_RightControlMode = 236,
			BusQ_LeftControlMode = 237,
			BusQ_RightControlMode = 238,
			BusR_LeftControlMode = 239,
			BusR_RightControlMode = 240,
			BusS_LeftControlMode = 241,
			BusS_RightControlMode = 242,
			BusT_LeftControlMode = 243,
			BusT_RightControlMode = 244,
			BusU_LeftControlMode = 245,
			BusU_RightControlMode = 246,
			BusV_LeftControlMode = 247,
			BusV_RightControlMode = 248,
			BusW_LeftControlMode = 249,
			BusW_RightControlMode = 250,
			BusX_LeftControlMode = 251,
			BusX_RightControlMode = 252,
			BusY_LeftControlMode = 253,
			BusY_RightControlMode = 254,
			BusZ_LeftControlMode = 255,
			BusZ_RightControlMode = 256,
			BusAA_LeftControlMode = 257,
			BusAA_RightControlMode = 258,
			BusAB_LeftControlMode = 259,
			BusAB_RightControlMode = 260,
			BusAC_LeftControlMode = 261,
			BusAC_RightControlMode = 262,
			BusAD_LeftControlMode = 263,
			BusAD_RightControlMode = 264,
			BusAE_LeftControlMode = 265,
			BusAE_RightControlMode = 266,
			BusAF_LeftControlMode = 267,
			BusAF_RightControlMode = 268,

			//---------------------- predefined Bus Modes-----------------------------------
			BusLMix_LeftControlMode = 269,
			BusRMix_RightControlMode = 270,
			BusCMix_LeftControlMode = 271,
			BusListen_LeftControlMode = 272,
			BusListen_RightControlMode = 273,

			//---------------------- Bus Modes-----------------------------------
			BusA_WidthMode = 274,
			BusB_WidthMode = 275,
			BusC_WidthMode = 276,
			BusD_WidthMode = 277,
			BusE_WidthMode = 278,
			BusF_WidthMode = 279,
			BusG_WidthMode = 280,
			BusH_WidthMode = 281,
			BusI_WidthMode = 282,
			BusJ_WidthMode = 283,
			BusK_WidthMode = 284,
			BusL_WidthMode = 285,
			BusM_WidthMode = 286,
			BusN_WidthMode = 287,
			BusO_WidthMode = 288,
			BusP_WidthMode = 289,
			BusQ_WidthMode = 290,
			BusR_WidthMode = 291,
			BusS_WidthMode = 292,
			BusT_WidthMode = 293,
			BusU_WidthMode = 294,
			BusV_WidthMode = 295,
			BusW_WidthMode = 296,
			BusX_WidthMode = 297,
			BusY_WidthMode = 298,
			BusZ_WidthMode = 299,
			BusAA_WidthMode = 300,
			BusAB_WidthMode = 301,
			BusAC_WidthMode = 302,
			BusAD_WidthMode = 303,
			BusAE_WidthMode = 304,
			BusAF_WidthMode = 305,

			//---------------------- Bus Selected Source -----------------------------------
			BusA_LeftSource = 306,
			BusA_RightSource = 307,
			BusB_LeftSource = 308,
			BusB_RightSource = 309,
			BusC_LeftSource = 310,
			BusC_RightSource = 311,
			BusD_LeftSource = 312,
			BusD_RightSource = 313,
			BusE_LeftSource = 314,
			BusE_RightSource = 315,
			BusF_LeftSource = 316,
			BusF_RightSource = 317,
			BusG_LeftSource = 318,
			BusG_RightSource = 319,
			BusH_LeftSource = 320,
			BusH_RightSource = 321,
			BusI_LeftSource = 322,
			BusI_RightSource = 323,
			BusJ_LeftSource = 324,
			BusJ_RightSource = 325,
			BusK_LeftSource = 326,
			BusK_RightSource = 327,
			BusL_LeftSource = 328,
			BusL_RightSource = 329,
			BusM_LeftSource = 330,
			BusM_RightSource = 331,
			BusN_LeftSource = 332,
			BusN_RightSource = 333,
			BusO_LeftSource = 334,
			BusO_RightSource = 335,
			BusP_LeftSource = 336,
			BusP_RightSource = 337,
			BusQ_LeftSource = 338,
			BusQ_RightSource = 339,
			BusR_LeftSource = 340,
			BusR_RightSource = 341,
			BusS_LeftSource = 342,
			BusS_RightSource = 343,
			BusT_LeftSource = 344,
			BusT_RightSource = 345,
			BusU_LeftSource = 346,
			BusU_RightSource = 347,
			BusV_LeftSource = 348,
			BusV_RightSource = 349,
			BusW_LeftSource = 350,
			BusW_RightSource = 351,
			BusX_LeftSource = 352,
			BusX_RightSource = 353,
			BusY_LeftSource = 354,
			BusY_RightSource = 355,
			BusZ_LeftSource = 356,
			BusZ_RightSource = 357,
			BusAA_LeftSource = 358,
			BusAA_RightSource = 359,
			BusAB_LeftSource = 360,
			BusAB_RightSource = 361,
			BusAC_LeftSource = 362,
			BusAC_RightSource = 363,
			BusAD_LeftSource = 364,
			BusAD_RightSource = 365,
			BusAE_LeftSource = 366,
			BusAE_RightSource = 367,
			BusAF_LeftSource = 368,
			BusAF_RightSource = 369,

			//---------------------- predefined Bus Modes-----------------------------------
			BusLRMix_WidthMode = 370,
			BusCSMix_WidthMode = 371,
			BusListen_WidthMode = 372,



			/* Care ! */
			LAST_INTER_DM_CONNECT_SV = 373,

			/* Care ! */
			//====================== Channel State Vars =============================
			//shared AES status strobe state variables
			NewName = 374,
			SelectedItem = 375,

			// -------------------- meters --------------------------------------------
			/* Care ! */   // START-OF Meter Revl 06		
			MeterData = 376,
			Overloads = 377,
			// END_OF Meter Revl 06

			//--------------------------------------------------------------------------

			Rack1Present = 378,
			Rack2Present = 379,

			//------------------------- Solo-----------------------------------------------
			IpSoloMode = 380,
			OpSoloMode = 381,
			SIP_SoloMode = 382,
			SIP_SoloModeOff = 383,
			Solo_PrioMode = 384,
			SIP_SoloModeStatus = 385,
			SIP_SoloModeCentre = 386,
			AutoCancelMode = 387,
			Master_MuteMode = 388,
			SoloDimTrim = 389,
			SoloCount = 390,
			VcaSoloMode = 391,
            //------------- Rack Status-------------------------------------------------  
            AudioRackStatus = 392,

			/* Care ! */   // START-OF Cue List -- Rev02 --
			NextCueRemoteCall = 393,      //Cue navigation and lookup
			LastCueRemoteCall = 394,
			UpCueRemoteCall = 395,
			DownCueRemoteCall = 396,
			UpCueGetRemoteCall = 397,
			DownCueGetRemoteCall = 398,
			IsCurrentRemoteCall = 399,
			CurrentCueIndexGetCall = 400,
			IsNextRemoteCall = 401,
			IsLastRemoteCall = 402,
			CueListStringRemoteCall = 403,
			LoadCueRemoteCall = 404,
			CueSelectionChangedCall = 405,
			TotalNumberOfCues = 406,

			//CueSettings Call                // START-OF CueSettings -Revl 06
			CueRenameRemoteCall = 407,
			CueAddRemoteCall = 408,
			CueUpdateRemoteCall = 409,
			CueInsertRemoteCall = 410,
			CueDeleteRemoteCall = 411,		// END_OF CueSettings Revl 06

			BridgeClientData = 412,		//added for sharing client  menubar data

			//-------------------------- Input Channels Modes ----------------------
			IpChannelMode_001_002 = 413,
			IpChannelMode_003_004 = 414,
			IpChannelMode_005_006 = 415,
			IpChannelMode_007_008 = 416,
			IpChannelMode_009_010 = 417,
			IpChannelMode_011_012 = 418,
			IpChannelMode_013_014 = 419,
			IpChannelMode_015_016 = 420,
			IpChannelMode_017_018 = 421,
			IpChannelMode_019_020 = 422,
			IpChannelMode_021_022 = 423,
			IpChannelMode_023_024 = 424,
			IpChannelMode_025_026 = 425,
			IpChannelMode_027_028 = 426,
			IpChannelMode_029_030 = 427,
			IpChannelMode_031_032 = 428,
			IpChannelMode_033_034 = 429,
			IpChannelMode_035_036 = 430,
			IpChannelMode_037_038 = 431,
			IpChannelMode_039_040 = 432,
			IpChannelMode_041_042 = 433,
			IpChannelMode_043_044 = 434,
			IpChannelMode_045_046 = 435,
			IpChannelMode_047_048 = 436,
			IpChannelMode_049_050 = 437,
			IpChannelMode_051_052 = 438,
			IpChannelMode_053_054 = 439,
			IpChannelMode_055_056 = 440,
			IpChannelMode_057_058 = 441,
			IpChannelMode_059_060 = 442,
			IpChannelMode_061_062 = 443,
			IpChannelMode_063_064 = 444,
			IpChannelMode_065_066 = 445,
			IpChannelMode_067_068 = 446,
			IpChannelMode_069_070 = 447,
			IpChannelMode_071_072 = 448,
			IpChannelMode_073_074 = 449,
			IpChannelMode_075_076 = 450,
			IpChannelMode_077_078 = 451,
			IpChannelMode_079_080 = 452,
			IpChannelMode_081_082 = 453,
			IpChannelMode_083_084 = 454,
			IpChannelMode_085_086 = 455,
			IpChannelMode_087_088 = 456,
			IpChannelMode_089_090 = 457,
			IpChannelMode_091_092 = 458,
			IpChannelMode_093_094 = 459,
			IpChannelMode_095_096 = 460,
			IpChannelMode_097_098 = 461,
			IpChannelMode_099_100 = 462,
			IpChannelMode_101_102 = 463,
			IpChannelMode_103_104 = 464,
			IpChannelMode_105_106 = 465,
			IpChannelMode_107_108 = 466,
			IpChannelMode_109_110 = 467,
			IpChannelMode_111_112 = 468,
			IpChannelMode_113_114 = 469,
			IpChannelMode_115_116 = 470,
			IpChannelMode_117_118 = 471,
			IpChannelMode_119_120 = 472,
			IpChannelMode_121_122 = 473,
			IpChannelMode_123_124 = 474,
			IpChannelMode_125_126 = 475,
			IpChannelMode_127_128 = 476,
			IpChannelMode_129_130 = 477,

			// Entire Channel Block of Modes
			ChannelModeBlockData = 478,


			/* Care ! */

			//======== Channel-Related State Vars ====================

			LAST_CHANNEL_DM_CONNECT_SV = 479,


			/* Care ! */

			ExtensionRackIn_1 = 480,
			ExtensionRackIn_2 = 481,
			ExtensionRackIn_3 = 482,
			ExtensionRackIn_4 = 483,
			ExtensionRackIn_5 = 484,
			ExtensionRackIn_6 = 485,
			ExtensionRackIn_7 = 486,
			ExtensionRackIn_8 = 487,

			ExtensionRackOut_1 = 488,
			ExtensionRackOut_2 = 489,
			ExtensionRackOut_3 = 490,
			ExtensionRackOut_4 = 491,
			ExtensionRackOut_5 = 492,
			ExtensionRackOut_6 = 493,
			ExtensionRackOut_7 = 494,

			ExtensionRackOut_8 = 495/* Care ! */,

			/// <summary>
			/// Marks the end of the extension-rack range. New rack slots would need to fit below
			/// it, which is impossible without renumbering.
			/// </summary>
			LAST_EXT_RACK = 496,

			//------------------ Input Copy Paste ========================
			InputCopy = 497,
			CopyAssign = 498,
			CopyData = 499,

			//------------------ Cue Ripple  ========================
			CueRippleActivate = 500,

			/* START-OF CueRippleDataSelection : Recall SV for Dialog Box displayed by Custom Layer Ripple */
			CueRippleDataSelection = 501,
			// refresh request sv  surface->audio

			CueRippleChannelDataReq = 502,

			CueRippleData4Channel = 503,  // microdata refresh
			CueRippleSelectedChannels = 504,

			// output statevvar 
			CueRippleAssign = 505,			//END_OF CueRippleDataSelection : Recall SV for Dialog Box 

			//--------------- SafeData-----------------------------
			SafeActivate = 506,
			SafeAssign = 507,
			SafeData = 508,
			SafeIndication = 509,

			//-----------------ChannelName------------------
			ScreenChannelNameMap = 510,

			//------------------------- UpdateIORack------------------------
			UpdateIORack = 511,	 //Temporary soln

			//-----------------Project and Shows--------------
			/* START-OF Project Show Manager Changes Revl 02*/
			CurrentProjectLocation = 512,

			CurrentShowName = 513,

			ProjectsList = 514,

			ProjectActiveLocation = 515,

			ProjectActiveName = 516,

			ProjectSelectedName = 517,

			ActiveProject = 518,

			ProjectSelectedShowsList = 519,

			ActiveProjectShowsList = 520,

			ShowActiveLocation = 521,

			ShowActiveName = 522,

			ShowSelectedName = 523,

			CueActiveLocation = 524,     /* END-OF Project Show Manager Changes Revl 02*/

			//--------------Number Pad--------------------
			NumberPadString = 525,

			AutoTree = 526,

			USBGalritraExports = 527,

			USBKeyName = 528,

			OldCmdShowExport = 529,

			OldCmdShowImport = 530,

			/* Care ! */

			/* Care ! */   // START-OF Cue List ==================================

			//Commands  (POPUP Windows from Main Meny )

			CmdPreLoadWindows = 531,

			CmdShutdownConfirm = 532,

			CmdShutdownReply = 533,

			CmdLoadSnapShotConfirm = 534,

			CmdLoadSnapShotReply = 535,

			PowerScreenInUse = 536,  //prevents power confirm while screen openned.

			CmdShowNewPanel = 537,

			CmdShowEditPanel = 538,

			CmdProjectNewPanel = 539,

			CmdProjectNewPanelActive = 540,

			CmdProjectEditPanel = 541,

			CmdCueSettingsPanel = 542,

			CmdCueListEditorPanel = 543,

			CmdCancelCueListEditorPanel = 544,

			CmdEventEditorPanel = 545,

			//Cue Ripple Selection
			CmdSelectCueRippleCues = 546,
			XCueRippleSelectionCues = 547,

			CmdSwitchToShowsPanel = 548,

			CmdSwitchToProjectPanel = 549,

			CmdProjNew = 550,

			CmdProjActivate = 551,

			CmdProjRename = 552,

			CmdProjSave = 553,

			CmdProjImport = 554,

			CmdProjExport = 555,

			CmdProjDelete = 556,

			CmdProjSelect = 557,

			CmdCueListProject = 558,

			CueListShows = 559,

			//Commands  (POPUP Data from Panels in Audio)

			CmdRequestCueData = 560,

			XCueListData = 561,

			XCueListUpdateData = 562,

			XSettingsLibCmd = 563,

			SettingsLibChanged = 564,

			//Cue Ripple Selection 
			SelectCueRippleParametersSw = 565,
			XmlCueRippleParameters = 566,

			CmdShowNew = 567,

			CmdShowActivate = 568,

			CmdShowRename = 569,

			CmdShowSave = 570,

			CmdShowImport = 571,

			CmdShowExport = 572,

			CmdShowDelete = 573,

			CmdUsbFileDelete = 574,

			CmdUsbFileRename = 575,

			CmdLockSurface = 576,

			//Commands  (POPUP Result from Panels in Audio) 

			CmdAutoDataReady = 577,

			PowerButtonPressed = 578,

			ShutdownRequested = 579,

			WarmStartRequest = 580,

			ResultShowNew = 581,

			ResultShowDelete = 582,

			ResultShowRename = 583,

			ResultImport = 584,

			ResultExport = 585,

			ResultCueEdit = 586,

			ResultProjectNew = 587,

			ResultProjectRename = 588,

			ResultProjectDelete = 589,

			ResultProjectActivate = 590,

			//Versions

			VersionAudio = 591,

			VersionCentre = 592,

			VersionMain = 593,

			VersionAuto = 594,

			VersionBridge = 595,

			//Audio Engine Constants

			NumberOfChannels = 596,

			NumberOfListenBuses = 597,

			NumberOfMixBuses = 598,

			NumberOfOutputBuses = 599,

			//Default Input Channel Layout

			DefaultInputChannelLayout = 600,
			CustomInputChannelLayout = 601, // Custom layer on  S3-flip  
			CustomLayerSwitch = 602, // Custom layer Switch due to S3-flip 
			CustomLayerSwitchStatus = 603, // Custom layer Switch with extra data due to S3-flip 
			CurrentInputStripIndex = 604,

			//Left Surface PC Running SV

			LeftSurfaceRunning = 605,

			ConsoleRestart = 606,

			//--------------------------------------------    

			TalkToBusesGroup = 607,

			//-------------------------------------------------------------------------
			/* START_OF User Option Button Revl 01 */
			FXWindow_UserOption = 608,
			FastVcaLeft_UserOption = 609,
			FastVcaRight_UserOption = 610,
			WavesLarge_UserOption = 611,
			WavesSmall_UserOption = 612,
			TalktoBus_UserOption = 613,
			TalktoBuses_UserOption = 614,
			LayerWnd_UserOption = 615,
			FlipButton_UserOption = 616,
			Last_UserOption = 617,
			Next_UserOption = 618,
			GoTo_UserOption = 619,
			AB_SwitchingGroup = 620,
			AB_Globaltoggle = 621,
			/* END_OF User Option Button Revl 01 */
			//------------------------- surface Mode------------------------
			Rack1Type = 622,
			Rack2Type = 623,
			ConsoleMode = 624,
			ConsoleType = 625,
			HeadAmpConsoleMode = 626,
			MicTracking = 627,
			MicAutoNull = 628,
			ProcessWaves = 629,

			// Masters Selection

			MasterSel1P = 630,
			MasterSel2P = 631,
			MasterSel3P = 632,
			MasterSel4P = 633,
			MasterSel1S = 634,
			MasterSel2S = 635,
			MasterSel3S = 636,
			MasterSel4S = 637,

			LeftVcaPopoutGroup = 638,
			RightVcaPopoutGroup = 639,
			ShowCentralWindows = 640,
			GlobalBusVcaMode = 641,
			LeftBusVcaMode = 642,
			RightBusVcaMode = 643,

			ClearRackInputAssign = 644,
			ClearRackOutputAssign = 645,
			AssignSocketRange = 646,

			//---- Solo Safe Mode Toggling

			SoloSafeData = 647,

			//--- Lock & Unlock the Surface

			LockConsole = 648,

			//--------- Shifting  &  ReSizing Active & Inactive Panel in x-direction

			ScrollLockforLeft = 649,
			ScrollLockforRight = 650,
			LeftScreenCustomOffsett = 651,
			RightScreenCustomOffsett = 652,

			AutoMationPreviewMode = 653,

			AutoMationDefaultMode = 654,

			//--- Navigation controls

			MenuSwitch = 655,
			BackSwitch = 656,
			CueSwitch = 657,
            CueSwitchPressandHold = 658, 
			MenuSwitchColour = 659,
			BackSwitchColour = 660,
			CueSwitchColour = 661

		} // END-OF AudioDeviceIDs

		/* Care ! */

		//============= data for auto surface SVs only ===============================================================
		public enum AutoSurfaceDeviceIDs : ushort
		{
			/// <summary>
			/// Placeholder that takes value 0, so ProjectsList starts at 1.
			/// </summary>
			Dummy,
			/* START-OF Project Show Manager Changes Revl 02*/
			ProjectsList,
			ProjectActiveLocation,
			ProjectActiveName,
			ProjectSelectedName,
			ProjectSelectedShowsList,
			ActiveProjectShowsList,

			ShowActiveLocation,
			ShowActiveName,
			ShowSelectedName,

			CueActiveLocation,	   /* END-OF Project Show Manager Changes Revl 02*/

			// Automation Preview
			ScrollSwitchLEDs,

			AutoTree,

			USBGalritraExports,

			USBKeyName,

			OldCmdShowImport,   //outbound from old auto surface only

			OldCmdShowExport,	 //outbound from old auto surface only

			CmdPreLoadWindows,

			CmdShutdownConfirm,

			CmdLoadSnapShotConfirm,

			CmdShutdownReply,

			CmdLoadSnapShotReply,  // Snapshot Loaded

			PowerScreenInUse,  //prevents power confirm while screen openned.

			CmdShowNewPanel,

			CmdShowEditPanel,

			CmdProjectNewPanel,

			CmdProjectNewPanelActive,

			CmdProjectEditPanel,

			CmdCueSettingsPanel,

			CmdCueListEditorPanel,

			CmdCancelCueListEditorPanel,

			CmdCueListProject,

			/// <summary>
			/// Differs in name from AudioDeviceIDs.CmdEventEditorPanel, so name-based mapping
			/// between the two enums will not pair these members.
			/// </summary>
			CmdCueEventEditorPanel,

			CueListShows,

			//Commands  (POPUP Data from Panels in Audio)

			CmdRequestCueData,

			XCueListData,

			XCueListUpdateData,

			CmdSwitchToShowsPanel,

			CmdSwitchToProjectPanel,

			//Cue Ripple Selection 
			CmdSelectCueRippleCues,
			XCueRippleSelectionCues,

			//--------------Number Pad--------------------
			WndTopDisplay,   // outbound only

			CmdProjNew,

			CmdProjActivate,

			CmdProjRename,

			CmdProjSave,

			CmdProjImport,

			CmdProjExport,

			CmdProjDelete,

			CmdProjSelect,

			CmdShowNew,

			CmdShowActivate,

			CmdShowRename,

			CmdShowSave,

			CmdShowImport,

			CmdShowExport,

			CmdShowDelete,

			CmdUsbFileDelete,

			CmdUsbFileRename,

			CmdLockSurface,

			ResultShowNew,

			ResultShowDelete,

			ResultShowRename,

			ResultImport,

			ResultExport,

			ResultCueEdit,

			ResultProjectNew,

			ResultProjectRename,

			ResultProjectDelete,

			ResultProjectActivate,

			//Versions

			VersionAudio,

			VersionCentre,

			VersionMain,

			VersionAuto,

			VersionBridge,

			//Audio Engine Constants

			NumberOfFx,
			NumberOfAux,
			NumberOfGroup,
			NumberOfMatrix,
			//----------------------------  Bus Configuration----------------------
			ProcessBusConfig,	  // Send Bus Configuration
			ResetAudio			  // Audio needs to be reset due to a Bus config change etc.

		} // END-OF AutoSurfaceDeviceIds
		  //----------------------

		/* Care ! */

		//========= Calibration  ======
		public enum CalibrationData : byte
		{
			FaderCalib = 0x00, ZeroCalib = 0x01
		} /* END-OF CalibrationData */
		  //=============================

		//============ Bus V3 ==================
		public enum BusData : short
		{
			BusSize = 10, SingleBusOffset = 5
		}// END-OF BusData 


	} /* END-OF StateVariableIDs */
}
