/*
 * Defines the numeric ids for state variables as nested enums of the partial class
 * StateVariableIDs; there are no methods, shared state or call order, only constants whose values
 * form the contract. AudioDeviceIDs is the largest: it gives explicit numbers 0 to 661 and then
 * lets its later members count on implicitly from 662 to 1029. AutoSurfaceDeviceIDs numbers a
 * smaller, separate set from 0, while AudioRackDeviceIDs and a few small enums take AudioDeviceIDs
 * values through casts. The same state variable can therefore carry different numbers in different
 * enums, so values must be matched across enums by name, never by a plain numeric cast. Several
 * enums also hold aliases, so one number can have two names.
 */
using System.Collections.Generic;
using System.Linq;

namespace Galritra.Objects.StateVariablesIds
{
	public partial class StateVariableIDs
	{
		/// <summary>
		/// Empty public constructor. Every member of the class is a nested enum reached through the
		/// type name, as in StateVariableIDs.AudioDeviceIDs, so no instance is needed to use any of
		/// them.
		/// </summary>
		public StateVariableIDs()
		{

		}

		/// <summary>
		/// Byte-backed ids for four AES ports. Ids 0 to 3 are the sample rates of ports 1 to 4 and
		/// ids 4 to 7 are their clock sources, so a port's clock-source id is its sample-rate id
		/// plus 4: AES_3 gives 2 + 4 = 6.
		/// </summary>
		public enum AESControlIDs : byte
		{
			AES_1_SampleRate = 0, AES_2_SampleRate = 1, AES_3_SampleRate = 2, AES_4_SampleRate = 3,
			AES_1_ClockSource = 4, AES_2_ClockSource = 5, AES_3_ClockSource = 6, AES_4_ClockSource = 7
		};

		//locally used for Surf->WavesRack StateVariableDataProxys

		public enum AESSurfaceCtrlIDs : ushort //Sample rate mode being 0=44.1kHz, 1=48kHz, 2=88.2kHz, 3=96kHz
		{
			/// <summary>
			/// Same names and values as AESControlIDs but backed by ushort, so an explicit cast
			/// moves a value between the two without changing its number; the cast only keeps its
			/// meaning while both lists stay in step.
			/// </summary>
			AES_1_SampleRate = 0, AES_2_SampleRate = 1, AES_3_SampleRate = 2, AES_4_SampleRate = 3,
			AES_1_ClockSource = 4, AES_2_ClockSource = 5, AES_3_ClockSource = 6, AES_4_ClockSource = 7
		};

		//-----------------------Dual Mute and Assign button control-------------------	

		public enum AssignCtlSvIds : ushort
		{
			/// <summary>
			/// These members carry no explicit values, so they count from 0 in declaration order:
			/// Name is 0, Pressed is 4 and SafeSelect is 11. Inserting or reordering a member
			/// renumbers every member after it.
			/// </summary>
			Name,
			Assign,
			Copy,
			Released,
			Pressed,
			Flash,
			Safe,
			SafeReleased,
			AcCopyReleaseSv,
			AssignSelect,
			AssignReleased,
			SafeSelect
		};

		//------------------------------------------------------------------------------

		//------------------ State  Variables Detailing in Audio DM -----------------
		public enum AudioDeviceIDs : ushort
		{
			/// <summary>
			/// From here down to CueSwitchColour (661) every member has an explicit value, so
			/// moving lines around changes no numbers. C# accepts a repeated value without any
			/// error and would quietly give two names to one id, so a new member here needs a
			/// number that is not yet taken.
			/// </summary>
			ConsoleTypeString = 0,
			RackControlCustomNames = 1,

			UpdateProjectSettings = 2,


			// User options
			UserOption_AutoMuteVCA = 3,
			/// <summary>
			/// The user options run without gaps from UserOption_AutoMuteVCA at 3 to
			/// UserOption_BusFocus_On_and_Up at 24. The six meter options follow directly at 25 to
			/// 30.
			/// </summary>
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
			/// <summary>
			/// The mute groups start with MuteGroup1 at 31, and each group n has the value 30 + n.
			/// So MuteGroup2 is 32, MuteGroup12 is 42 and MuteGroup40 is 70.
			/// </summary>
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
			/// NumberOfFx to NumberOfMatrix take 94 to 97 here. The AutoSurfaceDeviceIDs members
			/// with the same names are 75 to 78, so a value cast from one enum to the other names a
			/// different id.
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

			/// <summary>
			/// The Dummy status ids 104 to 107 mirror AssignMentSet_Status 100 to 103 in the same
			/// Left, Right, SideA, SideB order, so each one is its counterpart plus 4.
			/// </summary>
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
			/// <summary>
			/// Each End_Of marker is its Start_Of value plus one: 117/118 here, 119/120 for VCA
			/// recall and 121/122 for DG recall. StartOfBuses and EndOfBuses take the next pair,
			/// 123/124.
			/// </summary>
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
			/// <summary>
			/// From BusA_LeftBusName at 133, the 32 lettered buses (A to Z, then AA to AF) each
			/// take a Left id and then a Right id. For bus index k, with A = 0, Left is 133 + 2k
			/// and Right is 134 + 2k: BusC (k = 2) gives 137 and 138, and BusAF (k = 31) gives 195
			/// and 196.
			/// </summary>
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
			/// <summary>
			/// The predefined names fill 197 to 204 and do not follow the strict Left/Right pairing
			/// of the lettered buses. LMix and RMix take one id each, and Monitor has a third,
			/// Wedge, id at 202.
			/// </summary>
			BusRMix_RightBusName = 198,
			BusCMix_LeftBusName = 199,
			BusMonitor_LeftBusName = 200,
			BusMonitor_RightBusName = 201,
			BusMonitor_WedgeBusName = 202,
			BusPhones_LeftBusName = 203,
			BusPhones_RightBusName = 204,

			//---------------------- Bus Modes-----------------------------------

			BusA_LeftControlMode = 205,
			/// <summary>
			/// Control modes repeat the bus-name layout 72 higher: Left is 205 + 2k and Right is
			/// 206 + 2k. So BusA_RightControlMode is 206 and BusAF_RightControlMode is 268.
			/// </summary>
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
			/// <summary>
			/// The five predefined control modes fill 269 to 273. The Listen pair here has no
			/// counterpart among the predefined names above, which use Monitor and Phones instead.
			/// </summary>
			BusRMix_RightControlMode = 270,
			BusCMix_LeftControlMode = 271,
			BusListen_LeftControlMode = 272,
			BusListen_RightControlMode = 273,

			//---------------------- Bus Modes-----------------------------------
			BusA_WidthMode = 274,
			/// <summary>
			/// Width modes take one id per lettered bus rather than a pair, so bus k has 274 + k:
			/// BusB is 275 and BusAF (k = 31) is 305.
			/// </summary>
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
			/// <summary>
			/// Sources return to a Left/Right pair per bus, starting at 306. Left is 306 + 2k and
			/// Right is 307 + 2k, so BusA_RightSource is 307 and BusAF_RightSource is 369.
			/// </summary>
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
			/// <summary>
			/// The predefined width modes take 370 to 372. That puts LAST_INTER_DM_CONNECT_SV at
			/// 373, one above every bus and option id before it.
			/// </summary>
			BusCSMix_WidthMode = 371,
			BusListen_WidthMode = 372,



			/* Care ! */
			LAST_INTER_DM_CONNECT_SV = 373,

			/* Care ! */
			//====================== Channel State Vars =============================
			//shared AES status strobe state variables
			NewName = 374,
			/// <summary>
			/// NewName and SelectedItem take 374 and 375, the first numbers after the
			/// LAST_INTER_DM_CONNECT_SV marker. Ids placed before that marker keep values below
			/// 373.
			/// </summary>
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
			/// <summary>
			/// There is one id per pair of input channels, starting at 413: the pair (2m-1, 2m) has
			/// 412 + m. So 003_004 (m = 2) is 414, and 129_130 (m = 65) is 477. The 130 channels
			/// give 65 ids, and ChannelModeBlockData follows at 478.
			/// </summary>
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
			/// <summary>
			/// ExtensionRackIn_1 sits at 480, one past LAST_CHANNEL_DM_CONNECT_SV (479). Input n
			/// takes 479 + n and output n takes 487 + n, up to ExtensionRackOut_8 at 495, and
			/// LAST_EXT_RACK closes the block at 496.
			/// </summary>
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

			/// <summary>
			/// The project and show ids from 512 to 524 are the numbers that AudioRackDeviceIDs
			/// reuses by cast; for example, PROJECT_NAMES_LIST there is ProjectsList, 514. Changing
			/// a value here changes the matching member there when the code is compiled.
			/// </summary>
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

			/// <summary>
			/// AutoTree (526), USBGalritraExports (527) and USBKeyName (528) are cast into
			/// AudioRackDeviceIDs under the names WDS_DATA_ASC, GALRITRA_USBCADACEXPORTS_ASC and
			/// USBKEY_NAME_ASC.
			/// </summary>
			AutoTree = 526,

			USBGalritraExports = 527,

			USBKeyName = 528,

			/// <summary>
			/// Here OldCmdShowExport (529) comes before OldCmdShowImport (530). In
			/// AutoSurfaceDeviceIDs, Import (15) comes before Export (16), so the relative order of
			/// these names differs between the two enums.
			/// </summary>
			OldCmdShowExport = 529,

			OldCmdShowImport = 530,

			/* Care ! */

			/* Care ! */   // START-OF Cue List ==================================

			//Commands  (POPUP Windows from Main Meny )

			CmdPreLoadWindows = 531,

			/// <summary>
			/// CmdShutdownConfirm and CmdShutdownReply sit on consecutive numbers, 532 and 533, as
			/// do the snapshot confirm and reply at 534 and 535. AudioRackDeviceIDs maps the
			/// confirm ids to its *_CMD names and the reply ids to its *_RESULT_ASC names.
			/// </summary>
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
			/// <summary>
			/// CmdSelectCueRippleCues (546), just above, is the value that AudioRackDeviceIDs gives
			/// to both CUE_SELECTOR_PANEL_CMD and CUE_SELECTOR_SHOW_CMD. XCueRippleSelectionCues
			/// takes the next number, 547.
			/// </summary>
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

			/// <summary>
			/// XCueListData (561) and XCueListUpdateData (562) become CUE_DATA_FOR_SHOW and
			/// CUE_DATA_UPDATE in AudioRackDeviceIDs. CueListShows (559) becomes
			/// SHOWS_LIST_FOR_PROJECT there.
			/// </summary>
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

			/// <summary>
			/// The Result ids from 581 to 590 are reused one for one by the RESULT_*_CMD members of
			/// AudioRackDeviceIDs, which keep the same numbers.
			/// </summary>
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

			/// <summary>
			/// VersionAuto (594) is the value of AudioRackDeviceIDs.AUTO_SURFACE_VERSION_ASC. That
			/// enum also has a separate VERSION_ASC, which counts implicitly to 669.
			/// </summary>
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
			/// <summary>
			/// There are four MasterSel ids ending in P (630 to 633) and four ending in S (634 to
			/// 637). Each S id is its P counterpart plus 4: MasterSel2P is 631 and MasterSel2S is
			/// 635.
			/// </summary>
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
			CueSwitchColour = 661,
			/// <summary>
			/// Explicit numbering ends at CueSwitchColour (661). From here every member takes the
			/// previous value plus one, so this member is 662 and RawMeterBlockAux4 ends the enum
			/// at 1029. Inserting, removing or reordering any member below changes the number of
			/// every member after it, while adding a member after the last one leaves existing
			/// numbers alone.
			/// </summary>
			CSInput_CueGo_GroupBank_1_Increment_Aud,
			CSInput_CueGo_GroupBank_2_Increment_Aud,
			CSInput_CueGo_GroupBank_3_Increment_Aud,
			CSInput_CueGo_GroupBank_4_Increment_Aud,
			CSInput_CueGo_GroupBank_5_Increment_Aud,
			/// <summary>
			/// The five Decrement ids follow the five Increment ids, so bank n's decrement is its
			/// increment plus 5. For GroupBank_1 these are 662 and 667.
			/// </summary>
			CSInput_CueGo_GroupBank_1_Decrement_Aud,
			CSInput_CueGo_GroupBank_2_Decrement_Aud,
			CSInput_CueGo_GroupBank_3_Decrement_Aud,
			CSInput_CueGo_GroupBank_4_Decrement_Aud,
			CSInput_CueGo_GroupBank_5_Decrement_Aud,
			CSInput_CueGo_User_Red_Aud,
			CSInput_CueGo_User_Blue_Aud,
			CSInput_CueGo_User_Green_Aud,
			CSInput_CueGo_User_White_Aud,
			CSInput_CueGo_User_Yellow_Aud,
			CSInput_Bank_Cue3D_Set_Automation_Ind_Aud,
			CSInput_CueGo_Previous_Ind_Aud,
			CSInput_CueGo_Stop_Ind_Aud,
			CSInput_Mix_Minus_1_Mute_Aud,
			CSInput_Mix_Minus_2_Mute_Aud,
			CSInput_Output_1_Mute_On_Aud,
			CSInput_Output_2_Mute_On_Aud,
			CSInput_Output_1_Mute_Off_Aud,
			CSInput_Output_2_Mute_Off_Aud,
			CSInput_Output_1_Mute_Toggle_Aud,
			CSInput_Output_2_Mute_Toggle_Aud,
			CSInput_Talkback_Toggle_Aud,
			CSInput_Talkback_On_Aud,
			CSInput_Talkback_Off_Aud,
			CSInput_Oscillator_On_Aud,
			CSInput_Oscillator_Off_Aud,
			CSInput_Oscillator_Toggle_Aud,
			CSInput_Output_1_Solo_On_Ind_Aud,
			CSInput_Output_2_Solo_On_Ind_Aud,
			CSInput_Output_1_Solo_Off_Ind_Aud,
			CSInput_Output_2_Solo_Off_Ind_Aud,
			CSInput_CV_Spread_On_Ind_Aud,
			CSInput_CV_Spread_Off_Ind_Aud,
			CSInput_CV_LFO_Bypass_On_Ind_Aud,
			CSInput_CV_LFO_Bypass_Off_Ind_Aud,
			CSInput_Output_1_Dim_On_Aud,
			CSInput_Output_2_Dim_On_Aud,
			CSInput_Output_1_Dim_Off_Aud,
			CSInput_Output_2_Dim_Off_Aud,
			CSInput_Output_1_Dim_Toggle_Aud,
			CSInput_Output_2_Dim_Toggle_Aud,
			CSInput_Output_1_Mono_On_Aud,
			CSInput_Output_2_Mono_On_Aud,
			CSInput_Output_1_Mono_Off_Aud,
			CSInput_Output_2_Mono_Off_Aud,
			CSInput_Output_1_Mono_Toggle_Aud,
			CSInput_Output_2_Mono_Toggle_Aud,
			CSInput_Bank_Cue3D_Set_Snapshot_Fade_Time_Okay_Ind_Aud,
			CSInput_Bank_Cue3D_Set_Snapshot_Fade_Time_Ind_Aud,
			CSInput_Bank_Cue3D_Set_Linking_Ind_Aud,
			CSInput_Bank_GroupBank_Next_Ind_Aud,
			CSInput_Bank_GroupBank_Prev_Ind_Aud,
			/// <summary>
			/// The Blink bank ids repeat the same layout at 719 to 728: increments 719 to 723, then
			/// decrements 724 to 728.
			/// </summary>
			CSInput_Blink_GroupBank_1_Increment_Aud,
			CSInput_Blink_GroupBank_2_Increment_Aud,
			CSInput_Blink_GroupBank_3_Increment_Aud,
			CSInput_Blink_GroupBank_4_Increment_Aud,
			CSInput_Blink_GroupBank_5_Increment_Aud,
			CSInput_Blink_GroupBank_1_Decrement_Aud,
			CSInput_Blink_GroupBank_2_Decrement_Aud,
			CSInput_Blink_GroupBank_3_Decrement_Aud,
			CSInput_Blink_GroupBank_4_Decrement_Aud,
			CSInput_Blink_GroupBank_5_Decrement_Aud,
			CSInput_CueGo_Group_Aud_1,
			CSInput_CueGo_Group_Aud_2,
			CSInput_CueGo_Group_Aud_3,
			CSInput_CueGo_Group_Aud_4,
			CSInput_CueGo_Group_Aud_5,
			CSInput_Blink_User_Red_Aud,
			CSInput_Blink_User_Blue_Aud,
			CSInput_Blink_User_Green_Aud,
			CSInput_Blink_User_White_Aud,
			CSInput_Blink_User_Yellow_Aud,
			CSInput_Transport_Play_Aud,
			CSInput_Transport_Stop_Aud,
			CSInput_Transport_Record_Aud,
			CSInput_Transport_Rewind_Aud,
			CSInput_Transport_Forward_Aud,
			CSInput_User_Key_1_Aud,
			CSInput_User_Key_2_Aud,
			CSInput_User_Key_3_Aud,
			CSInput_User_Key_4_Aud,
			CSInput_User_Key_5_Aud,
			CSInput_User_Key_6_Aud,
			CSInput_Macro_1_Aud,
			CSInput_Macro_2_Aud,
			CSInput_Macro_3_Aud,
			CSInput_Macro_4_Aud,
			CSInput_Macro_5_Aud,
			CSInput_Macro_6_Aud,
			CSInput_Macro_7_Aud,
			CSInput_Macro_8_Aud,
			CSInput_Macro_9_Aud,
			CSInput_Macro_10_Aud,
			/// <summary>
			/// LAT_DAC_H starts the upper-case names at 760, continuing the same implicit count
			/// after the 98 CSInput members (662 to 759).
			/// </summary>
			LAT_DAC_H,
			SW_DAC_H,
			C_DAC_H,
			R_DAC_H,
			RSUR_DAC_H,
			RREAR_DAC_H,
			LREAR_DAC_H,
			LSUR_DAC_H,
			RCTR_DAC_H,
			LCTR_DAC_H,
			LFE1_DAC_H,
			LFE2_DAC_H,
			L_A_PHON_H,
			R_A_PHON_H,
			A2L_TALK,
			A2R_TALK,
			A2LREAR_TALK,
			A2LSUR_TALK,
			A2RREAR_TALK,
			A2RSUR_TALK,
			A2RCTR_TALK,
			A2LCTR_TALK,
			A2LFE_CH1_TALK,
			A2LFE_CH2_TALK,
			A2C_TALK,
			A2R_DAC_TALK,
			TALK_L_ON,
			TALK_R_ON,
			SEL_B_1,
			SEL_B_2,
			SEL_B_3,
			SEL_B_4,
			SEL_B_5,
			SEL_B_6,
			SEL_B_7,
			SEL_B_8,
			SEL_A_1,
			SEL_A_2,
			SEL_A_3,
			SEL_A_4,
			SEL_A_5,
			SEL_A_6,
			SEL_A_7,
			SEL_A_8,
			INT3_MASTER_ON,
			INT4_MASTER_ON,
			DIM_ON,
			DIM_SEL,
			HP_A_EN,
			DIM_ON2,
			DIM_SEL2,
			T_IN_ON,
			T_IN_ON_MIC,
			DUCK_FIX_3dB,
			DUCK_FIX_6dB,
			SIMPLE_DUCK_ON,
			DUCK_LEVEL_SEL_B,
			MASTER_MUTE,
			ST3D_VHM_OUT_LEFT,
			ST3D_VHM_OUT_RIGHT,
			REC_OUT_85,
			REC_OUT_86,
			REC_OUT_87,
			REC_OUT_88,
			USB_OUT_89,
			USB_OUT_90,
			USB_OUT_97,
			USB_OUT_98,
			USB_OUT_99,
			USB_OUT_100,
			USB_OUT_101,
			USB_OUT_102,
			USB_OUT_103,
			USB_OUT_104,
			USB_OUT_105,
			USB_OUT_106,
			USB_OUT_107,
			USB_OUT_412,
			OUT_93,
			OUT_94,
			OUT_95,
			OUT_96,
			USB_REC_91,
			USB_REC_92,
			GPIO_CommandFromSurface,
			ConsoleNumberPadCmdFromRacks,
			ARC_WINDOW,
			CueController,
			RETURN_GROUP_1_TRIM,
			RETURN_GROUP_2_TRIM,
			RETURN_GROUP_3_TRIM,
			RETURN_GROUP_4_TRIM,
			RETURN_GROUP_5_TRIM,
			RETURN_GROUP_6_TRIM,
			RETURN_GROUP_7_TRIM,
			RETURN_GROUP_8_TRIM,
			RETURN_GROUP_9_TRIM,
			RETURN_GROUP_10_TRIM,
			AUX_SEND_MASTER_TRIM,
			AUX_SEND_MASTER_2_TRIM,
			AUX_SEND_MASTER_3_TRIM,
			AUX_SEND_MASTER_4_TRIM,
			AUX_SEND_MASTER_5_TRIM,
			AUX_SEND_MASTER_6_TRIM,
			UNIVERSAL_IN_FADE_DISPLAY_MODE,
			UNIVERSAL_IN_INPUT_SELECT,
			/// <summary>
			/// The number in each UNUSED_ name is not its value. UNUSED_25 is 866 and UNUSED_380 is
			/// 887, while 380 itself is IpSoloMode. These members still take up values, so removing
			/// one would shift every later id down by one.
			/// </summary>
			UNUSED_25,
			UNUSED_26,
			UNUSED_27,
			UNUSED_28,
			UNUSED_29,
			UNUSED_30,
			UNUSED_84,
			UNUSED_85,
			UNUSED_86,
			UNUSED_87,
			UNUSED_88,
			UNUSED_89,
			UNUSED_90,
			UNUSED_91,
			UNUSED_92,
			UNUSED_93,
			UNUSED_108,
			UNUSED_109,
			UNUSED_110,
			UNUSED_111,
			UNUSED_112,
			UNUSED_380,
			UNUSED_381,
			UNUSED_384,
			UNUSED_386,
			UNUSED_387,
			UNUSED_532,
			UNUSED_533,
			UNUSED_534,
			UNUSED_535,
			UNUSED_536,
			UNUSED_537,
			UNUSED_538,
			UNUSED_539,
			UNUSED_540,
			UNUSED_541,
			UNUSED_542,
			UNUSED_543,
			UNUSED_544,
			UNUSED_545,
			UNUSED_550,
			UNUSED_551,
			UNUSED_552,
			UNUSED_553,
			UNUSED_554,
			UNUSED_555,
			UNUSED_556,
			UNUSED_557,
			UNUSED_558,
			UNUSED_559,
			UNUSED_560,
			UNUSED_561,
			UNUSED_562,
			UNUSED_567,
			UNUSED_568,
			UNUSED_569,
			UNUSED_570,
			UNUSED_571,
			UNUSED_572,
			UNUSED_573,
			UNUSED_574,
			UNUSED_575,
			UNUSED_578,
			UNUSED_579,
			UNUSED_580,
			UNUSED_581,
			UNUSED_582,
			UNUSED_583,
			UNUSED_584,
			UNUSED_585,
			UNUSED_586,
			UNUSED_587,
			UNUSED_588,
			UNUSED_589,
			UNUSED_590,
			UNUSED_591,
			UNUSED_592,
			UNUSED_593,
			UNUSED_594,
			UNUSED_595,
			/// <summary>
			/// Aes6Aux is 946. The Aes*Aux names skip 29 to 34, but skipped names leave no gap in
			/// the numbers, so Aes35Aux directly follows Aes28Aux (968) at 969.
			/// </summary>
			Aes6Aux,
			Aes7Aux,
			Aes8Aux,
			Aes9Aux,
			Aes10Aux,
			Aes11Aux,
			Aes12Aux,
			Aes13Aux,
			Aes14Aux,
			Aes15Aux,
			Aes16Aux,
			Aes17Aux,
			Aes18Aux,
			Aes19Aux,
			Aes20Aux,
			Aes21Aux,
			Aes22Aux,
			Aes23Aux,
			Aes24Aux,
			Aes25Aux,
			Aes26Aux,
			Aes27Aux,
			Aes28Aux,
			Aes35Aux,
			Aes36Aux,
			Aes37Aux,
			Aes38Aux,
			Aes39Aux,
			Aes40Aux,
			Aes41Aux,
			Aes42Aux,
			Aes43Aux,
			Aes44Aux,
			Aes45Aux,
			Aes46Aux,
			Aes47Aux,
			Aes48Aux,
			Aes49Aux,
			Aes50Aux,
			Aes1213AdatAux,
			Aes2223AdatAux,
			Aes4849AdatAux,
			Aes2223AesAux,
			Aes4849AesAux,
			DeviceStatusAlt01,
			DeviceStatusAlt02,
			AesMonDetAux,
			AesMonLockAux,
			/// <summary>
			/// SampleRate here is 994. It is a different id from the AESControlIDs sample-rate
			/// members, which number the four ports 0 to 3 in their own byte enum.
			/// </summary>
			SampleRate,
			LedNcsRedundancy,
			LedSurfaceRedundancy,
			LedSpareRedundancy,
			LedRackRedundancy,
			AesIpInputA_Det,
			AesIpInputA_Lock,
			AesIpInputB_Det,
			RedMp802Lock,
			MeterRate,
			SpareAux1,
			SpareAux2,
			SpareAux3,
			/// <summary>
			/// DeviceStatus01 to DeviceStatus20 fill 1007 to 1026. The two DeviceStatusAlt ids come
			/// earlier, at 990 and 991.
			/// </summary>
			DeviceStatus01,
			DeviceStatus02,
			DeviceStatus03,
			DeviceStatus04,
			DeviceStatus05,
			DeviceStatus06,
			DeviceStatus07,
			DeviceStatus08,
			DeviceStatus09,
			DeviceStatus10,
			DeviceStatus11,
			DeviceStatus12,
			DeviceStatus13,
			DeviceStatus14,
			DeviceStatus15,
			DeviceStatus16,
			DeviceStatus17,
			DeviceStatus18,
			DeviceStatus19,
			DeviceStatus20,
			RawMeterBlockAux2,
			RawMeterBlockAux3,
			/// <summary>
			/// RawMeterBlockAux4 is the last and largest value, 1029, well inside the ushort range
			/// of 0 to 65535.
			/// </summary>
			RawMeterBlockAux4

		} // END-OF AudioDeviceIDs

		/* Care ! */

		//============= data for auto surface SVs only ===============================================================
		public enum AutoSurfaceDeviceIDs : ushort
		{
			/// <summary>
			/// Dummy is 0 and the list counts up implicitly, so the ids here are small and
			/// unrelated to the AudioDeviceIDs numbers with the same names. ProjectsList is 1 here
			/// but 514 there, and AutoTree is 12 here but 526 there.
			/// </summary>
			Dummy,
			/* START-OF Project Show Manager Changes Revl 02*/
			ProjectsList,
			/// <summary>
			/// The offset to AudioDeviceIDs is not even constant. ProjectSelectedName is 4 here and
			/// 517 there, but ProjectSelectedShowsList is 5 here and 519 there, because
			/// AudioDeviceIDs has ActiveProject (518) in between. Only a match by name is reliable.
			/// </summary>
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

			/// <summary>
			/// The order differs from AudioDeviceIDs. Here CmdLoadSnapShotConfirm (19) sits between
			/// CmdShutdownConfirm (18) and CmdShutdownReply (20), whereas there the two shutdown
			/// ids are adjacent at 532 and 533.
			/// </summary>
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
			ResetAudio,			  // Audio needs to be reset due to a Bus config change etc.
			/// <summary>
			/// AUTOMATION_SHUTDOWN_CMD is 81, the last value in the plain implicit run that began
			/// at Dummy.
			/// </summary>
			AUTOMATION_SHUTDOWN_CMD,
			/// <summary>
			/// This member gives 39 a second name. Because the next member sets its own value from
			/// AUTOMATION_SHUTDOWN_CMD, numbering does not continue from 40, which already belongs
			/// to XCueRippleSelectionCues.
			/// </summary>
			CUE_SELECTOR_PANEL_CMD = CmdSelectCueRippleCues,	// the engine's cue-selection request
			/// <summary>
			/// AUTOMATION_SHUTDOWN_CMD + 2 is 83, so 82 has no name in this enum. The members below
			/// count on from 84 up to NewProjectCode at 105.
			/// </summary>
			SHOW_EDIT_RESULT_ASC = AUTOMATION_SHUTDOWN_CMD + 2,
			SHOW_IMPORT_RESULT_ASC,
			SHOW_LIST_ASC,
			GIG_LIST_ASC,
			USBKEY_LIST_ASC,
			GALRITRA_SHOWS_ASC,
			GALRITRA_GIGS_ASC,
			GALRITRA_PROJECTS_ASC,
			GALRITRA_USBKEYS_ASC,
			VERSION_ASC,
			INVALID_FILES_ASC,
			IMPORT_SOURCE_ASC,
			IMPORT_DEST_ASC,
			EXPORT_SOURCE_ASC,
			EXPORT_DEST_ASC,
			PROJECT_NEW_NAME_ASC,
			PROJECT_RENAME_NAME_ASC,
			SHOW_NEW_NAME_ASC,
			SHOW_RENAME_NAME_ASC,
			IMPORT_SEL_NAME_CMD,
			SHOW_NAME_SELECT_CMD,
			DevEcoSwAuto,
			NewProjectCode,
			/// <summary>
			/// With Reset equal to Dummy, Enum.ToString on 0 may return either name, and a switch
			/// cannot hold separate case labels for the two. OpenCueListSetupPanel below adds a
			/// third name for 0.
			/// </summary>
			Reset = Dummy,	// the panel preload passes default(AutoSurfaceDeviceIDs)
			RESERVED = CmdProjectNewPanel,	// CommandProjectNewPanel opens the panel on it
			/// <summary>
			/// ChangeEngineeDesk is set to NewProjectCode + 3, which is 108. Left implicit, it
			/// would be RESERVED + 1, that is 26, the number of CmdProjectNewPanelActive. This
			/// leaves 106 and 107 unnamed, and ExitAudio and AutoSurfaceToolsMode follow at 109 and
			/// 110.
			/// </summary>
			ChangeEngineeDesk = NewProjectCode + 3,
			ExitAudio,
			AutoSurfaceToolsMode,
			OpenCueListSetupPanel = Dummy,	// the panel preload passes default(AutoSurfaceDeviceIDs)
			/// <summary>
			/// AutoSurfaceToolsMode + 2 is 112, leaving 111 unnamed. Without this value the member
			/// would follow OpenCueListSetupPanel (0) and become 1, the number of ProjectsList.
			/// DeviceUI follows at 113.
			/// </summary>
			CueFilterListShowInstanceSW = AutoSurfaceToolsMode + 2,
			DeviceUI,
			Cmd_AutoManual = XCueRippleSelectionCues,	// the selected cues, the answer to CUE_SELECTOR_PANEL_CMD
			/// <summary>
			/// PO_Visible is DeviceUI + 2, that is 115, so 114 has no name here. Left implicit, it
			/// would follow Cmd_AutoManual (40) and become 41, the number of WndTopDisplay. The
			/// last two members take 116 and 117.
			/// </summary>
			PO_Visible = DeviceUI + 2,
			Out_ProjectAutoButtonPressed,
			In_ProjectAutoButtonPressed

		} // END-OF AutoSurfaceDeviceIds
		  //----------------------

		/* Care ! */

		//========= Calibration  ======
		public enum CalibrationData : byte
		{
			/// <summary>
			/// This byte enum has explicit values 0 and 1. C# does not check enum casts, so any
			/// other byte cast to CalibrationData is still accepted at runtime as a value of the
			/// type.
			/// </summary>
			FaderCalib = 0x00, ZeroCalib = 0x01
		} /* END-OF CalibrationData */
		  //=============================

		//============ Bus V3 ==================
		public enum BusData : short
		{
			/// <summary>
			/// The short-backed BusData holds two explicit constants, 10 and 5, rather than a
			/// counted sequence, so adding a member without a value would give it 6.
			/// </summary>
			BusSize = 10, SingleBusOffset = 5
		}// END-OF BusData 


		/// <summary>
		/// ApplDevMsg declares no underlying type, so it is int-backed, unlike the ushort and byte
		/// enums above. Its only member, VirtualFXLoad, is 0, which is also default(ApplDevMsg).
		/// </summary>
		public enum ApplDevMsg
		{
			VirtualFXLoad
		}
		/// <summary>
		/// The centre's SettingsLibObj passes these as the rack's SV and as its own event SV: 006's
		/// copy links the rack's XSettingsLibCmd (563) to its command SV (1) as both.
		/// </summary>
		public enum AudioObjIDs : ushort
		{
			/// <summary>
			/// The value follows AudioDeviceIDs.XSettingsLibCmd, so renumbering that member moves
			/// SettingsLib, and AudioRackIDs.SETTINGSLIB_SVA below, along with it.
			/// </summary>
			SettingsLib = AudioDeviceIDs.XSettingsLibCmd
		}
		public enum AudioObjInstance
		{
			/// <summary>
			/// The value is taken from SettingsLibSurfaceCtrlIDs.XSettingsLibCmd, another nested
			/// enum of StateVariableIDs, so it changes whenever that member does.
			/// </summary>
			Instance_0 = SettingsLibSurfaceCtrlIDs.XSettingsLibCmd
		}
		public enum AudioRack
		{
			/// <summary>
			/// This enum is int-backed and implicitly numbered from 0 to 3 in declaration order, so
			/// inserting a member shifts the ones after it.
			/// </summary>
			AudioRackRunning_enum,
			DataMessageOut_enum,
			XDataMessageIn_enum,
			AudioRackErrorStatus_enum
		}
		/// <summary>
		/// The engine's SVs that the automation surface links to (AssignAutomation): the engine's own ids
		/// (AudioDeviceIDs). The ones that stand in no first-commit table are numbered after the
		/// engine's last id, so that they name none of its SVs (mute-group options and the like).
		/// </summary>
		public enum AudioRackDeviceIDs : ushort
		{
			/// <summary>
			/// Values here are cast from AudioDeviceIDs, so PROJECT_NAMES_LIST is 514 and
			/// CUE_ACTIVE_LOCATION is 524. A plain cast of AutoSurfaceDeviceIDs.ProjectsList to
			/// this enum gives 1, not 514, so values from that enum have to be matched by name.
			/// </summary>
			PROJECT_NAMES_LIST = (ushort)AudioDeviceIDs.ProjectsList,
			PROJECT_LOCATION_ACTIVE = (ushort)AudioDeviceIDs.ProjectActiveLocation,
			PROJECT_NAME_ACTIVE = (ushort)AudioDeviceIDs.ProjectActiveName,
			PROJECT_NAME_SELECTED = (ushort)AudioDeviceIDs.ProjectSelectedName,
			PROJECT_SELECTED_SHOWS_LIST = (ushort)AudioDeviceIDs.ProjectSelectedShowsList,
			ACTIVE_PROJECT_SHOWS_LIST = (ushort)AudioDeviceIDs.ActiveProjectShowsList,
			SHOW_LOCATION_ACTIVE = (ushort)AudioDeviceIDs.ShowActiveLocation,
			SHOW_ACTIVE_NAME = (ushort)AudioDeviceIDs.ShowActiveName,
			SHOW_NAME_SELECTED = (ushort)AudioDeviceIDs.ShowSelectedName,
			CUE_ACTIVE_LOCATION = (ushort)AudioDeviceIDs.CueActiveLocation,
			WDS_DATA_ASC = (ushort)AudioDeviceIDs.AutoTree,
			GALRITRA_USBCADACEXPORTS_ASC = (ushort)AudioDeviceIDs.USBGalritraExports,
			USBKEY_NAME_ASC = (ushort)AudioDeviceIDs.USBKeyName,
			SHOW_EXPORT_CMD = (ushort)AudioDeviceIDs.CmdShowExport,
			SHOW_IMPORT_CMD = (ushort)AudioDeviceIDs.CmdShowImport,
			Show_NEW_PANEL_CMD = (ushort)AudioDeviceIDs.CmdShowNewPanel,
			AUTOMATION_LOAD_WINDOWS_CMD = (ushort)AudioDeviceIDs.CmdPreLoadWindows,
			AUTOMATION_SHUTDOWN_CONFIRM_CMD = (ushort)AudioDeviceIDs.CmdShutdownConfirm,
			POWER_SCREEN_INUSE_CMD = (ushort)AudioDeviceIDs.PowerScreenInUse,
			AUTOMATION_SHUTDOWN_CONFIRM_RESULT_ASC = (ushort)AudioDeviceIDs.CmdShutdownReply,
			AUTOMATION_LOAD_SNAPSHOT_CONFIRM_CMD = (ushort)AudioDeviceIDs.CmdLoadSnapShotConfirm,
			AUTOMATION_LOAD_SNAPSHOT_CONFIRM_RESULT_ASC = (ushort)AudioDeviceIDs.CmdLoadSnapShotReply,
			PROJECT_NEW_PANEL_CMD = (ushort)AudioDeviceIDs.CmdProjectNewPanel,
			WND_TITLE_CMD = (ushort)AudioDeviceIDs.WndTopDisplay,
			PROJECT_SELECT_PANEL_CMD = (ushort)AudioDeviceIDs.CmdSwitchToProjectPanel,
			SHOW_EDIT_PANEL_CMD = (ushort)AudioDeviceIDs.CmdShowEditPanel,
			PROJECT_EDIT_PANEL_CMD = (ushort)AudioDeviceIDs.CmdProjectEditPanel,
			CUE_FILTER_SETTINGS_PANEL_CMD = (ushort)AudioDeviceIDs.CmdCueSettingsPanel,
			CUE_EVENT_EDITOR_PANEL_CMD = (ushort)AudioDeviceIDs.CmdEventEditorPanel,
			CUE_LIST_EDITOR_PANEL_CMD = (ushort)AudioDeviceIDs.CmdCueListEditorPanel,
			CUE_LIST_EDITOR_CANCEL_CMD = (ushort)AudioDeviceIDs.CmdCancelCueListEditorPanel,
			CUE_SELECTOR_PANEL_CMD = (ushort)AudioDeviceIDs.CmdSelectCueRippleCues,
			/// <summary>
			/// This member takes CueSwitchColour + 1, that is 662, the first number after the
			/// explicitly valued members of AudioDeviceIDs. It is written without the cast the
			/// other members use, and the later implicit ids in this enum count on from it.
			/// </summary>
			SHOW_EDIT_RESULT_ASC = AudioDeviceIDs.CueSwitchColour + 1,
			/// <summary>
			/// CUE_SELECTOR_SHOW_CMD repeats the value of CUE_SELECTOR_PANEL_CMD, 546, so the two
			/// names are one id. A switch can hold only one of them as a case label, and ToString
			/// on 546 may return either name.
			/// </summary>
			CUE_SELECTOR_SHOW_CMD = (ushort)AudioDeviceIDs.CmdSelectCueRippleCues,
			VIEW_SHOWS_CMD = (ushort)AudioDeviceIDs.CmdSwitchToShowsPanel,
			/// <summary>
			/// GIG_LIST_ASC is 663, and the next eight members count implicitly up to SHOW_LIST_ASC
			/// at 671. SHOW_IMPORT_RESULT_ASC and SHOW_LIST_ASC come after VERSION_ASC here, but
			/// before GIG_LIST_ASC in AutoSurfaceDeviceIDs.
			/// </summary>
			GIG_LIST_ASC = SHOW_EDIT_RESULT_ASC + 1,
			USBKEY_LIST_ASC,
			GALRITRA_SHOWS_ASC,
			GALRITRA_GIG_ASC,
			GALRITRA_PROJECTS_ASC,
			GALRITRA_USBKEYS_ASC,
			VERSION_ASC,
			SHOW_IMPORT_RESULT_ASC,
			SHOW_LIST_ASC,
			SHOWS_LIST_FOR_PROJECT = (ushort)AudioDeviceIDs.CueListShows,
			CUE_DATA_FOR_SHOW = (ushort)AudioDeviceIDs.XCueListData,
			CUE_DATA_UPDATE = (ushort)AudioDeviceIDs.XCueListUpdateData,
			PROJECT_EDIT_SELECTED_ASC = (ushort)AudioDeviceIDs.CmdProjSelect,
			/// <summary>
			/// INVALID_FILES_ASC is set from SHOW_LIST_ASC + 1 (672) because an implicit value
			/// would follow PROJECT_EDIT_SELECTED_ASC (557) and be 558. The run then counts to
			/// IMPORT_SEL_NAME_CMD at 681. Here SHOW_RENAME_NAME_ASC (679) comes before
			/// SHOW_NEW_NAME_ASC (680), the reverse of their order in AutoSurfaceDeviceIDs.
			/// </summary>
			INVALID_FILES_ASC = SHOW_LIST_ASC + 1,
			IMPORT_SOURCE_ASC,
			IMPORT_DEST_ASC,
			EXPORT_SOURCE_ASC,
			EXPORT_DEST_ASC,
			PROJECT_NEW_NAME_ASC,
			PROJECT_RENAME_NAME_ASC,
			SHOW_RENAME_NAME_ASC,
			SHOW_NEW_NAME_ASC,
			IMPORT_SEL_NAME_CMD,
			/// <summary>
			/// The RESULT_* members reuse AudioDeviceIDs 581 to 590 unchanged. Because each one
			/// sets its own value, their order here does not affect any number.
			/// </summary>
			RESULT_PROJECT_NEW_CMD = (ushort)AudioDeviceIDs.ResultProjectNew,
			RESULT_PROJECT_RENAME_CMD = (ushort)AudioDeviceIDs.ResultProjectRename,
			RESULT_PROJECT_DELETE_CMD = (ushort)AudioDeviceIDs.ResultProjectDelete,
			RESULT_PROJECT_ACTIVATE_CMD = (ushort)AudioDeviceIDs.ResultProjectActivate,
			RESULT_SHOW_NEW_CMD = (ushort)AudioDeviceIDs.ResultShowNew,
			RESULT_SHOW_DELETE_CMD = (ushort)AudioDeviceIDs.ResultShowDelete,
			RESULT_SHOW_RENAME_CMD = (ushort)AudioDeviceIDs.ResultShowRename,
			RESULT_IMPORT_CMD = (ushort)AudioDeviceIDs.ResultImport,
			RESULT_EXPORT_CMD = (ushort)AudioDeviceIDs.ResultExport,
			RESULT_CUE_EDIT_CMD = (ushort)AudioDeviceIDs.ResultCueEdit,
			AUTO_SURFACE_VERSION_ASC = (ushort)AudioDeviceIDs.VersionAuto,
			SHOW_DELETE_CMD = (ushort)AudioDeviceIDs.CmdShowDelete,
			PROJECT_ACTIVATE_CMD = (ushort)AudioDeviceIDs.CmdProjActivate,
			PROJECT_RENAME_CMD = (ushort)AudioDeviceIDs.CmdProjRename,
			/// <summary>
			/// SHOW_NAME_SELECT_CMD is IMPORT_SEL_NAME_CMD + 1, that is 682, the highest value in
			/// this enum.
			/// </summary>
			SHOW_NAME_SELECT_CMD = IMPORT_SEL_NAME_CMD + 1
		}
		public enum AudioRackIDs : ushort
		{
			/// <summary>
			/// Implicit values 0 to 8 cover the six output modes and the three GUI stereo flags.
			/// SETTINGSLIB_SVA then jumps to 563 by cast, so a member added after it would take 564
			/// unless it is given its own value.
			/// </summary>
			AssignOutput0Mode,
			AssignOutput1Mode,
			AssignOutput2Mode,
			AssignOutput3Mode,
			AssignOutput4Mode,
			AssignOutput5Mode,
			BusA_GUI_Stereo,
			BusB_GUI_Stereo,
			BusC_GUI_Stereo,
			SETTINGSLIB_SVA = (ushort)AudioDeviceIDs.XSettingsLibCmd
		}
		public enum AudioRackSvIDs : ushort
		{
			/// <summary>
			/// RackPresent is 0 and RackPresent_1 is 1, counted implicitly in ushort.
			/// </summary>
			RackPresent,
			RackPresent_1
		}
		public enum AutoFxDelayUnit
		{
			/// <summary>
			/// This enum is int-backed with Select at 0 and TimeNow at 1, so
			/// default(AutoFxDelayUnit) is Select.
			/// </summary>
			Select,
			TimeNow
		}
		public enum AutoSingleFxUnit
		{
			/// <summary>
			/// TypeSelect is the only member and equals 0, so default(AutoSingleFxUnit) is
			/// TypeSelect.
			/// </summary>
			TypeSelect
		}
		public enum BusBarSvIds : ushort
		{
			/// <summary>
			/// BUS_FAD_SM_SELECT is the only member and is 0, so default(BusBarSvIds) equals it.
			/// </summary>
			BUS_FAD_SM_SELECT
		}
	} /* END-OF StateVariableIDs */
}
