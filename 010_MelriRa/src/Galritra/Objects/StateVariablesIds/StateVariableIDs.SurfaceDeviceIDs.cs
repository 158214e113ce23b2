/*
 * Declares, as nested enums of the partial StateVariableIDs class, the numeric identifiers for
 * surface, switch, VCA group, user button and option state variables. Each enum is its own
 * numbering space, so a name that appears in two enums (MeterData, MeterModes, NextCueRemoteCall)
 * has different numbers in TestSurfaceDeviceIDs and SurfaceDeviceIDs, and a value only means
 * something within its own enum. Most of SurfaceDeviceIDs is laid out as contiguous runs, one per
 * group of buses, racks, VCAs, outputs or delay groups, so an item's number is a base plus its
 * index. Several enums have aliases that share a value with an earlier member. The tail of
 * SurfaceDeviceIDs, like most of the smaller enums, uses implicit numbering, so the order of
 * members there sets their values.
 */
namespace Galritra.Objects.StateVariablesIds
{
	public partial class StateVariableIDs
	{
		//SurfaceSystemDefCtrl
		public enum SystemSurfaceCtrlIDs : ushort
		{
            /// <summary>
            /// Two identifiers with explicit values from zero; the ushort base type allows values
            /// up to 65535.
            /// </summary>
            NewName = 0,
            ChannelName = 1,
		}

		//TestSurfaceDevice
		public enum TestSurfaceDeviceIDs : ushort
		{
			/// <summary>
			/// Values run contiguously from 0 to 28 with no gaps, and the three aliases at the end
			/// reuse existing values, so the enum has 29 distinct numbers under 32 names.
			/// </summary>
			MeterData = 0,
			MeterModes = 1,
			BlockType = 2,
			ByteType = 3,
			DegreeType = 4,
			FloatType = 5,
			FreqType = 6,
			GainType = 7,
			PercentageType = 8,
			QType = 9,
			RatioType = 10,
			StringType = 11,
			SwitchType = 12,
			TimeType = 13,
			/// <summary>
			/// NextCueRemoteCall (14) and LastCueRemoteCall (15) can also be reached as GoNext and
			/// GoLast below, so changing either value moves its alias with it.
			/// </summary>
			NextCueRemoteCall = 14,
			LastCueRemoteCall = 15,
			NumberOfOutputBuses = 16,
			UpCueRemoteCall = 17,

			/// <summary>
			/// Numbering stays explicit across the blank lines and continues 18, 19, 20, 21, then
			/// 22 for DownCueRemoteCall, so a member inserted between groups needs its own unused
			/// number.
			/// </summary>
			UpCueGetRemoteCall = 18,
			DownCueGetRemoteCall = 19,
			CurrentCueIndexGetCall = 20,
			ProjectActiveName = 21,

			DownCueRemoteCall = 22,

			IsCurrentRemoteCall = 23,
			IsNextRemoteCall = 24,
			IsLastRemoteCall = 25,

			CueListStringRemoteCall = 26,
			LoadCueRemoteCall = 27,

			CueSelectionChangedCall = 28,
			/// <summary>
			/// GoNext, GoLast and CueListIndex are aliases equal to 14, 15 and 28. Because two
			/// names share each value, a switch cannot list both an alias and its original as
			/// cases, since the compiler rejects duplicate case constants. Converting one of these
			/// numbers back to a name may give either spelling, so comparing the name as a string
			/// gives no reliable result.
			/// </summary>
			GoNext = NextCueRemoteCall,
			GoLast = LastCueRemoteCall,
			CueListIndex = CueSelectionChangedCall
		}

		/// <summary>
		/// There are no explicit values, so members take 0 through 8 in declaration order;
		/// reordering or inserting a member shifts every later number.
		/// </summary>
		public enum SwitchSvIds : ushort
		{
			Pressed,
			Released,
			Status,
			SwitchMode,
			PressedAndHold,
            SwitchOnOffColour,
            FlashStateOnOff,
            PressAndHoldStatus,
            /// <summary>
            /// EndofSwitches is 8, one past PressAndHoldStatus at 7, so its value equals the count
            /// of members declared before it; that holds only while each new member is inserted
            /// ahead of it.
            /// </summary>
            EndofSwitches
		}

		/// <summary>
		/// Values are explicit from 0 to 560, then continue by implicit numbering with one alias
		/// and one explicit jump, ending at 578, well inside the ushort range.
		/// </summary>
		public enum SurfaceDeviceIDs : ushort
		{
            //EngUtilModeCtrl
            AssignMentSet_Status = 0,
            DummyAssignMentSet_Status = 1,

            //AutomationMIDIContollerCtrl
            Start_Of_AutoMationRecall = 2,
            /// <summary>
            /// The recall markers come in Start/End pairs on consecutive numbers (AutoMation 2/3,
            /// VCA 4/5, DG 6/7), so each End value is its Start plus one.
            /// </summary>
            End_Of_AutoMationRecall = 3,
            Start_Of_VCA_Recall = 4,
            End_Of_VCA_Recall = 5,
            Start_Of_DG_Recall = 6,
            End_Of_DG_Recall = 7,

            //GPIItemCtrlSel
            ExternalPSU1 = 8,
            ExternalPSU2 = 9,
            InternalPSU1 = 10,
            InternalPSU2 = 11,
            PowerButtonPressed = 12,
            ShutdownRequested = 13,
            RestartRequested = 14,

            //SPLSystemCtrl
            MetersBrightness = 15,
            SurfaceBrightness = 16,
            VcaSetupMode = 17,
            MutegrpSetupMode = 18,
            FXSetupScreen = 19,

            //EngUtilMeterDisplayCtrl
            MeterData = 20,
            /// <summary>
            /// Here MeterData is 20 and MeterModes is 22, not 0 and 1 as in TestSurfaceDeviceIDs; a
            /// value has to be read against the enum it came from.
            /// </summary>
            Overloads = 21,
            MeterModes = 22,
            MeterModesRight = 23,
            MeterModesBottom = 24,
            MeterModesBottomRight = 25,
            MeterModesBusFollowLeft = 26,
            MeterModesBusFollowRight = 27,

            //VocoderAdapterCtrl
            Rack1Present = 28,
            Rack2Present = 29,

            //RTConsoleControlCtrl
            HeadAmpConsoleMode = 30,
            ConsoleMode = 31,
            MicAutoNull = 32,
            MicTracking = 33,
            ProcessWaves = 34,
            SelectCueRippleParametersSw = 35,
            MeterOption_TopFader = 36,
            MeterOption_BottomFader = 37,
            GateInOut = 38,
            GateState = 39,
            Compressor_InOut = 40,
            Compressor_GainReduction = 41,

            //RTSelectedBusCtrl
            Selected_Bus = 42,
            Selected_Bus_Routed = 43,
            MultiBusCopyFromMain = 44,
            MultiBusCopyFromBus = 45,
            MultiBusPaste = 46,
            MultiBusSoloFollow = 47,
            MultiBusCopySource = 48,
            MultiBusCopyDest = 49,
            MultiBusCopySourceName = 50,
            MultiBusCopyDestName = 51,

            //ChannelNamingCtrl
            BusA_LeftBusName = 52,
            /// <summary>
            /// Bus names come in left/right pairs starting at 52. For lettered bus k (A = 0 up to
            /// the thirty-second slot, k = 31), the left name is 52 + 2k and the right is 53 + 2k,
            /// so BusC gives 56 and 57. The lettered run ends at 115, and the eight mix, listen and
            /// playback entries take 116 to 123.
            /// </summary>
            BusA_RightBusName = 53,
            BusB_LeftBusName = 54,
            BusB_RightBusName = 55,
            BusC_LeftBusName = 56,
            BusC_RightBusName = 57,
            BusD_LeftBusName = 58,
            BusD_RightBusName = 59,
            BusE_LeftBusName = 60,
            BusE_RightBusName = 61,
            BusF_LeftBusName = 62,
            BusF_RightBusName = 63,
            BusG_LeftBusName = 64,
            BusG_RightBusName = 65,
            BusH_LeftBusName = 66,
            BusH_RightBusName = 67,
            BusI_LeftBusName = 68,
            BusI_RightBusName = 69,
            BusJ_LeftBusName = 70,
            BusJ_RightBusName = 71,
            BusK_LeftBusName = 72,
            BusK_RightBusName = 73,
            BusL_LeftBusName = 74,
            BusL_RightBusName = 75,
            BusM_LeftBusName = 76,
            BusM_RightBusName = 77,
            BusN_LeftBusName = 78,
            BusN_RightBusName = 79,
            BusO_LeftBusName = 80,
            BusO_RightBusName = 81,
            BusP_LeftBusName = 82,
            BusP_RightBusName = 83,
            BusQ_LeftBusName = 84,
            BusQ_RightBusName = 85,
            BusR_LeftBusName = 86,
            BusR_RightBusName = 87,
            BusS_LeftBusName = 88,
            BusS_RightBusName = 89,
            BusT_LeftBusName = 90,
            BusT_RightBusName = 91,
            BusU_LeftBusName = 92,
            BusU_RightBusName = 93,
            BusV_LeftBusName = 94,
            BusV_RightBusName = 95,
            BusW_LeftBusName = 96,
            BusW_RightBusName = 97,
            BusX_LeftBusName = 98,
            BusX_RightBusName = 99,
            BusY_LeftBusName = 100,
            BusY_RightBusName = 101,
            BusZ_LeftBusName = 102,
            BusZ_RightBusName = 103,
            BusAA_LeftBusName = 104,
            BusAA_RightBusName = 105,
            BusAB_LeftBusName = 106,
            BusAB_RightBusName = 107,
            BusAC_LeftBusName = 108,
            BusAC_RightBusName = 109,
            BusAD_LeftBusName = 110,
            BusAD_RightBusName = 111,
            BusAE_LeftBusName = 112,
            BusAE_RightBusName = 113,
            BusAF_LeftBusName = 114,
            BusAF_RightBusName = 115,
            BusLMix_LeftBusName = 116,
            BusRMix_RightBusName = 117,
            BusCMix_LeftBusName = 118,
            BusSMix_RightBusName = 119,
            BusListen_LeftBusName = 120,
            BusListen_RightBusName = 121,
            BusPlayback_LeftBusName = 122,
            BusPlayback_RightBusName = 123,

            //SelectedBusSpillCtrl
            BusA_LeftControlMode = 124,
            /// <summary>
            /// Each control mode entry sits 72 above the bus name entry at the same position. For
            /// example, BusC_LeftBusName 56 lines up with BusC_LeftControlMode 128, and
            /// BusPlayback_RightBusName 123 with BusPlayback_RightControlMode 195. The offset holds
            /// only while both runs keep the same length and order.
            /// </summary>
            BusA_RightControlMode = 125,
            BusB_LeftControlMode = 126,
            BusB_RightControlMode = 127,
            BusC_LeftControlMode = 128,
            BusC_RightControlMode = 129,
            BusD_LeftControlMode = 130,
            BusD_RightControlMode = 131,
            BusE_LeftControlMode = 132,
            BusE_RightControlMode = 133,
            BusF_LeftControlMode = 134,
            BusF_RightControlMode = 135,
            BusG_LeftControlMode = 136,
            BusG_RightControlMode = 137,
            BusH_LeftControlMode = 138,
            BusH_RightControlMode = 139,
            BusI_LeftControlMode = 140,
            BusI_RightControlMode = 141,
            BusJ_LeftControlMode = 142,
            BusJ_RightControlMode = 143,
            BusK_LeftControlMode = 144,
            BusK_RightControlMode = 145,
            BusL_LeftControlMode = 146,
            BusL_RightControlMode = 147,
            BusM_LeftControlMode = 148,
            BusM_RightControlMode = 149,
            BusN_LeftControlMode = 150,
            BusN_RightControlMode = 151,
            BusO_LeftControlMode = 152,
            BusO_RightControlMode = 153,
            BusP_LeftControlMode = 154,
            BusP_RightControlMode = 155,
            BusQ_LeftControlMode = 156,
            BusQ_RightControlMode = 157,
            BusR_LeftControlMode = 158,
            BusR_RightControlMode = 159,
            BusS_LeftControlMode = 160,
            BusS_RightControlMode = 161,
            BusT_LeftControlMode = 162,
            BusT_RightControlMode = 163,
            BusU_LeftControlMode = 164,
            BusU_RightControlMode = 165,
            BusV_LeftControlMode = 166,
            BusV_RightControlMode = 167,
            BusW_LeftControlMode = 168,
            BusW_RightControlMode = 169,
            BusX_LeftControlMode = 170,
            BusX_RightControlMode = 171,
            BusY_LeftControlMode = 172,
            BusY_RightControlMode = 173,
            BusZ_LeftControlMode = 174,
            BusZ_RightControlMode = 175,
            BusAA_LeftControlMode = 176,
            BusAA_RightControlMode = 177,
            BusAB_LeftControlMode = 178,
            BusAB_RightControlMode = 179,
            BusAC_LeftControlMode = 180,
            BusAC_RightControlMode = 181,
            BusAD_LeftControlMode = 182,
            BusAD_RightControlMode = 183,
            BusAE_LeftControlMode = 184,
            BusAE_RightControlMode = 185,
            BusAR_LeftControlMode = 186,
            BusAF_RightControlMode = 187,
            BusLMix_LeftControlMode = 188,
            BusRMix_RightControlMode = 189,
            BusCMix_LeftControlMode = 190,
            BusSMix_RightControlMode = 191,
            BusListen_LeftControlMode = 192,
            BusListen_RightControlMode = 193,
            BusPlayback_LeftControlMode = 194,
            BusPlayback_RightControlMode = 195,

            //ChannelNamingCtrl
            BusA_WidthMode = 196,
            /// <summary>
            /// Width modes have one number per bus rather than per side: lettered bus k is 196 + k,
            /// so BusC is 198 and the thirty-second lettered slot is 227. The four entries from 228
            /// to 231 cover the mix, listen and playback buses, so this run has 36 entries against
            /// 72 in the name run, and no fixed offset links the two.
            /// </summary>
            BusB_WidthMode = 197,
            BusC_WidthMode = 198,
            BusD_WidthMode = 199,
            BusE_WidthMode = 200,
            BusF_WidthMode = 201,
            BusG_WidthMode = 202,
            BusH_WidthMode = 203,
            BusI_WidthMode = 204,
            BusJ_WidthMode = 205,
            BusK_WidthMode = 206,
            BusL_WidthMode = 207,
            BusM_WidthMode = 208,
            BusN_WidthMode = 209,
            BusO_WidthMode = 210,
            BusP_WidthMode = 211,
            BusQ_WidthMode = 212,
            BusR_WidthMode = 213,
            BusS_WidthMode = 214,
            BusT_WidthMode = 215,
            BusU_WidthMode = 216,
            BusV_WidthMode = 217,
            BusW_WidthMode = 218,
            BusX_WidthMode = 219,
            BusY_WidthMode = 220,
            BusZ_WidthMode = 221,
            BusAA_WidthMode = 222,
            BusAB_WidthMode = 223,
            BusAC_WidthMode = 224,
            BusAD_WidthMode = 225,
            BusAE_WidthMode = 226,
            BusAR_WidthMode = 227,
            BusLRMix_WidthMode = 228,
            BusCSMix_WidthMode = 229,
            BusListen_WidthMode = 230,
            BusPlayback_WidthMode = 231,

            //ChannelModeBlockDataCtrl
            ChannelModeBlockDataEvent = 232,
            /// <summary>
            /// ChannelModeBlockDataStatus (233) also has the alias ChannelModeBlockStatus near the
            /// end of this enum.
            /// </summary>
            ChannelModeBlockDataStatus = 233,

            //SurfaceVCADeviceCtrl
            ExtensionRackIn_1 = 234,
            /// <summary>
            /// Each rack run counts 1 to 8: ExtensionRackIn_n is 233 + n and ExtensionRackOut_n is
            /// 241 + n, so input 3 is 236 and output 3 is 244.
            /// </summary>
            ExtensionRackIn_2 = 235,
            ExtensionRackIn_3 = 236,
            ExtensionRackIn_4 = 237,
            ExtensionRackIn_5 = 238,
            ExtensionRackIn_6 = 239,
            ExtensionRackIn_7 = 240,
            ExtensionRackIn_8 = 241,
            ExtensionRackOut_1 = 242,
            ExtensionRackOut_2 = 243,
            ExtensionRackOut_3 = 244,
            ExtensionRackOut_4 = 245,
            ExtensionRackOut_5 = 246,
            ExtensionRackOut_6 = 247,
            ExtensionRackOut_7 = 248,
            ExtensionRackOut_8 = 249,
            AudioRack_1_type = 250,
            AudioRack_2_type = 251,
            AudioRack_FX_type = 252,
            AudioRack_Local_type = 253,
            AudioRack_Waves_type = 254,
            RenameChannelWndCall = 255,
            /// <summary>
            /// From RenameBusWndCall at 256 on, values no longer fit in a byte, so this enum needs
            /// its ushort base type.
            /// </summary>
            RenameBusWndCall = 256,
            VCAWndCall = 257,
            WndTopDisplay = 258,

            //WindowCtrl
            NextCueRemoteCall = 259,
            /// <summary>
            /// NextCueRemoteCall just above is 259 here but 14 in TestSurfaceDeviceIDs; the shared
            /// name does not mean a shared value.
            /// </summary>
            VersionMain = 260,
            UserOption_BusHightLights = 261,
            UserOption_FocusHightLights = 262,
            UserOption_BusFocus_On_and_Up = 263,
            UserOption_MonitorFollow = 264,
            UserOption_SurfaceLink = 265,
            UserOption_VcaPopOut_RightOnScreen = 266,
            UserOption_Monitor_Solo_select = 267,
            UserOption_VCAColour = 268,
            UserOption_FaderDisplay = 269,
            UserOption_GoTo = 270,
            ScrollLockforLeft = 271,
            ScrollLockforRight = 272,

            //EngUtilSoftkeyLayerCtrl
            DefaultInputChannelLayout = 273,
            CustomInputChannelLayout = 274,
            CustomLayerSwitch = 275,
            CurrentInputLayerIndex = 276,
            CustomLayerSwitchStatus = 277,
            LeftSideCustomLayerOffsett = 278,
            RightSideCustomLayerOffsett = 279,

            //Window Cntrl
            VcaPopOutgroup = 280,
            LeftVcaPopoutGroup = 281,
            RightVcaPopoutGroup = 282,

            ShowCentralWindows = 283,

            //VcaGroupCtrl
            Vca1Block = 284,
            /// <summary>
            /// VCA blocks count 1 to 16: VcaNBlock is 283 + N, so Vca1Block is 284 and Vca16Block
            /// is 299.
            /// </summary>
            Vca2Block = 285,
            Vca3Block = 286,
            Vca4Block = 287,
            Vca5Block = 288,
            Vca6Block = 289,
            Vca7Block = 290,
            Vca8Block = 291,
            Vca9Block = 292,
            Vca10Block = 293,
            Vca11Block = 294,
            Vca12Block = 295,
            Vca13Block = 296,
            Vca14Block = 297,
            Vca15Block = 298,
            Vca16Block = 299,
            /// <summary>
            /// Setup names follow the same 1 to 16 order from 300, so each VCASetupNameN sits
            /// exactly 16 above VcaNBlock; Vca5Block at 288 pairs with VCASetupName5 at 304.
            /// </summary>
            VCASetupName1 = 300,
            VCASetupName2 = 301,
            VCASetupName3 = 302,
            VCASetupName4 = 303,
            VCASetupName5 = 304,
            VCASetupName6 = 305,
            VCASetupName7 = 306,
            VCASetupName8 = 307,
            VCASetupName9 = 308,
            VCASetupName10 = 309,
            VCASetupName11 = 310,
            VCASetupName12 = 311,
            VCASetupName13 = 312,
            VCASetupName14 = 313,
            VCASetupName15 = 314,
            VCASetupName16 = 315,

            //CadUserControl
            CustomName_Out_1_1 = 316,
            /// <summary>
            /// Custom output names form three back-to-back runs of 64. In this first run
            /// CustomName_Out_1_n is 315 + n, covering 316 to 379, so CustomName_Out_1_10 is 325.
            /// </summary>
            CustomName_Out_1_2 = 317,
            CustomName_Out_1_3 = 318,
            CustomName_Out_1_4 = 319,
            CustomName_Out_1_5 = 320,
            CustomName_Out_1_6 = 321,
            CustomName_Out_1_7 = 322,
            CustomName_Out_1_8 = 323,
            CustomName_Out_1_9 = 324,
            CustomName_Out_1_10 = 325,
            CustomName_Out_1_11 = 326,
            CustomName_Out_1_12 = 327,
            CustomName_Out_1_13 = 328,
            CustomName_Out_1_14 = 329,
            CustomName_Out_1_15 = 330,
            CustomName_Out_1_16 = 331,
            CustomName_Out_1_17 = 332,
            CustomName_Out_1_18 = 333,
            CustomName_Out_1_19 = 334,
            CustomName_Out_1_20 = 335,
            CustomName_Out_1_21 = 336,
            CustomName_Out_1_22 = 337,
            CustomName_Out_1_23 = 338,
            CustomName_Out_1_24 = 339,
            CustomName_Out_1_25 = 340,
            CustomName_Out_1_26 = 341,
            CustomName_Out_1_27 = 342,
            CustomName_Out_1_28 = 343,
            CustomName_Out_1_29 = 344,
            CustomName_Out_1_30 = 345,
            CustomName_Out_1_31 = 346,
            CustomName_Out_1_32 = 347,
            CustomName_Out_1_33 = 348,
            CustomName_Out_1_34 = 349,
            CustomName_Out_1_35 = 350,
            CustomName_Out_1_36 = 351,
            CustomName_Out_1_37 = 352,
            CustomName_Out_1_38 = 353,
            CustomName_Out_1_39 = 354,
            CustomName_Out_1_40 = 355,
            CustomName_Out_1_41 = 356,
            CustomName_Out_1_42 = 357,
            CustomName_Out_1_43 = 358,
            CustomName_Out_1_44 = 359,
            CustomName_Out_1_45 = 360,
            CustomName_Out_1_46 = 361,
            CustomName_Out_1_47 = 362,
            CustomName_Out_1_48 = 363,
            CustomName_Out_1_49 = 364,
            CustomName_Out_1_50 = 365,
            CustomName_Out_1_51 = 366,
            CustomName_Out_1_52 = 367,
            CustomName_Out_1_53 = 368,
            CustomName_Out_1_54 = 369,
            CustomName_Out_1_55 = 370,
            CustomName_Out_1_56 = 371,
            CustomName_Out_1_57 = 372,
            CustomName_Out_1_58 = 373,
            CustomName_Out_1_59 = 374,
            CustomName_Out_1_60 = 375,
            CustomName_Out_1_61 = 376,
            CustomName_Out_1_62 = 377,
            CustomName_Out_1_63 = 378,
            CustomName_Out_1_64 = 379,

            /// <summary>
            /// The second run starts where the first ends: CustomName_Out_2_n is 379 + n, covering
            /// 380 to 443, so each entry is exactly 64 above its counterpart in the first run
            /// (Out_1_10 at 325, Out_2_10 at 389).
            /// </summary>
            CustomName_Out_2_1 = 380,
            CustomName_Out_2_2 = 381,
            CustomName_Out_2_3 = 382,
            CustomName_Out_2_4 = 383,
            CustomName_Out_2_5 = 384,
            CustomName_Out_2_6 = 385,
            CustomName_Out_2_7 = 386,
            CustomName_Out_2_8 = 387,
            CustomName_Out_2_9 = 388,
            CustomName_Out_2_10 = 389,
            CustomName_Out_2_11 = 390,
            CustomName_Out_2_12 = 391,
            CustomName_Out_2_13 = 392,
            CustomName_Out_2_14 = 393,
            CustomName_Out_2_15 = 394,
            CustomName_Out_2_16 = 395,
            CustomName_Out_2_17 = 396,
            CustomName_Out_2_18 = 397,
            CustomName_Out_2_19 = 398,
            CustomName_Out_2_20 = 399,
            CustomName_Out_2_21 = 400,
            CustomName_Out_2_22 = 401,
            CustomName_Out_2_23 = 402,
            CustomName_Out_2_24 = 403,
            CustomName_Out_2_25 = 404,
            CustomName_Out_2_26 = 405,
            CustomName_Out_2_27 = 406,
            CustomName_Out_2_28 = 407,
            CustomName_Out_2_29 = 408,
            CustomName_Out_2_30 = 409,
            CustomName_Out_2_31 = 410,
            CustomName_Out_2_32 = 411,
            CustomName_Out_2_33 = 412,
            CustomName_Out_2_34 = 413,
            CustomName_Out_2_35 = 414,
            CustomName_Out_2_36 = 415,
            CustomName_Out_2_37 = 416,
            CustomName_Out_2_38 = 417,
            CustomName_Out_2_39 = 418,
            CustomName_Out_2_40 = 419,
            CustomName_Out_2_41 = 420,
            CustomName_Out_2_42 = 421,
            CustomName_Out_2_43 = 422,
            CustomName_Out_2_44 = 423,
            CustomName_Out_2_45 = 424,
            CustomName_Out_2_46 = 425,
            CustomName_Out_2_47 = 426,
            CustomName_Out_2_48 = 427,
            CustomName_Out_2_49 = 428,
            CustomName_Out_2_50 = 429,
            CustomName_Out_2_51 = 430,
            CustomName_Out_2_52 = 431,
            CustomName_Out_2_53 = 432,
            CustomName_Out_2_54 = 433,
            CustomName_Out_2_55 = 434,
            CustomName_Out_2_56 = 435,
            CustomName_Out_2_57 = 436,
            CustomName_Out_2_58 = 437,
            CustomName_Out_2_59 = 438,
            CustomName_Out_2_60 = 439,
            CustomName_Out_2_61 = 440,
            CustomName_Out_2_62 = 441,
            CustomName_Out_2_63 = 442,
            CustomName_Out_2_64 = 443,

            /// <summary>
            /// Local outputs keep the same stride: CustomName_LocalOut_n is 443 + n, covering 444
            /// to 507, again 64 above the same index in the run before.
            /// </summary>
            CustomName_LocalOut_1 = 444,
            CustomName_LocalOut_2 = 445,
            CustomName_LocalOut_3 = 446,
            CustomName_LocalOut_4 = 447,
            CustomName_LocalOut_5 = 448,
            CustomName_LocalOut_6 = 449,
            CustomName_LocalOut_7 = 450,
            CustomName_LocalOut_8 = 451,
            CustomName_LocalOut_9 = 452,
            CustomName_LocalOut_10 = 453,
            CustomName_LocalOut_11 = 454,
            CustomName_LocalOut_12 = 455,
            CustomName_LocalOut_13 = 456,
            CustomName_LocalOut_14 = 457,
            CustomName_LocalOut_15 = 458,
            CustomName_LocalOut_16 = 459,
            CustomName_LocalOut_17 = 460,
            CustomName_LocalOut_18 = 461,
            CustomName_LocalOut_19 = 462,
            CustomName_LocalOut_20 = 463,
            CustomName_LocalOut_21 = 464,
            CustomName_LocalOut_22 = 465,
            CustomName_LocalOut_23 = 466,
            CustomName_LocalOut_24 = 467,
            CustomName_LocalOut_25 = 468,
            CustomName_LocalOut_26 = 469,
            CustomName_LocalOut_27 = 470,
            CustomName_LocalOut_28 = 471,
            CustomName_LocalOut_29 = 472,
            CustomName_LocalOut_30 = 473,
            CustomName_LocalOut_31 = 474,
            CustomName_LocalOut_32 = 475,
            CustomName_LocalOut_33 = 476,
            CustomName_LocalOut_34 = 477,
            CustomName_LocalOut_35 = 478,
            CustomName_LocalOut_36 = 479,
            CustomName_LocalOut_37 = 480,
            CustomName_LocalOut_38 = 481,
            CustomName_LocalOut_39 = 482,
            CustomName_LocalOut_40 = 483,
            CustomName_LocalOut_41 = 484,
            CustomName_LocalOut_42 = 485,
            CustomName_LocalOut_43 = 486,
            CustomName_LocalOut_44 = 487,
            CustomName_LocalOut_45 = 488,
            CustomName_LocalOut_46 = 489,
            CustomName_LocalOut_47 = 490,
            CustomName_LocalOut_48 = 491,
            CustomName_LocalOut_49 = 492,
            CustomName_LocalOut_50 = 493,
            CustomName_LocalOut_51 = 494,
            CustomName_LocalOut_52 = 495,
            CustomName_LocalOut_53 = 496,
            CustomName_LocalOut_54 = 497,
            CustomName_LocalOut_55 = 498,
            CustomName_LocalOut_56 = 499,
            CustomName_LocalOut_57 = 500,
            CustomName_LocalOut_58 = 501,
            CustomName_LocalOut_59 = 502,
            CustomName_LocalOut_60 = 503,
            CustomName_LocalOut_61 = 504,
            CustomName_LocalOut_62 = 505,
            CustomName_LocalOut_63 = 506,
            CustomName_LocalOut_64 = 507,
            /// <summary>
            /// Every member up to 560 has an explicit value, so making the LocalOut run longer
            /// would collide with these five entries (508 to 512) unless all the later numbers are
            /// moved too.
            /// </summary>
            LeftSurfaceRunning = 508,
            ConsoleRestart = 509,
            ClearRackInputAssign = 510,
            ClearRackOutputAssign = 511,
            AssignSocketRange = 512,

            //RemoteUtilCtrl
            DelayGroup_A_Time = 513,
            /// <summary>
            /// Delay groups A to P use three parallel runs of 16. For group index g (A = 0), the
            /// time is 513 + g, the name 529 + g and the block 545 + g, so group D gives 516, 532
            /// and 548.
            /// </summary>
            DelayGroup_B_Time = 514,
            DelayGroup_C_Time = 515,
            DelayGroup_D_Time = 516,
            DelayGroup_E_Time = 517,
            DelayGroup_F_Time = 518,
            DelayGroup_G_Time = 519,
            DelayGroup_H_Time = 520,
            DelayGroup_I_Time = 521,
            DelayGroup_J_Time = 522,
            DelayGroup_K_Time = 523,
            DelayGroup_L_Time = 524,
            DelayGroup_M_Time = 525,
            DelayGroup_N_Time = 526,
            DelayGroup_O_Time = 527,
            DelayGroup_P_Time = 528,
            /// <summary>
            /// Names start 16 above the times, so each DelayGroup_X_Name equals DelayGroup_X_Time +
            /// 16.
            /// </summary>
            DelayGroup_A_Name = 529,
            DelayGroup_B_Name = 530,
            DelayGroup_C_Name = 531,
            DelayGroup_D_Name = 532,
            DelayGroup_E_Name = 533,
            DelayGroup_F_Name = 534,
            DelayGroup_G_Name = 535,
            DelayGroup_H_Name = 536,
            DelayGroup_I_Name = 537,
            DelayGroup_J_Name = 538,
            DelayGroup_K_Name = 539,
            DelayGroup_L_Name = 540,
            DelayGroup_M_Name = 541,
            DelayGroup_N_Name = 542,
            DelayGroup_O_Name = 543,
            DelayGroup_P_Name = 544,
            /// <summary>
            /// Blocks are a further 16 on and end at DelayGroup_P_Block 560, the last explicitly
            /// numbered member before implicit numbering takes over.
            /// </summary>
            DelayGroup_A_Block = 545,
            DelayGroup_B_Block = 546,
            DelayGroup_C_Block = 547,
            DelayGroup_D_Block = 548,
            DelayGroup_E_Block = 549,
            DelayGroup_F_Block = 550,
            DelayGroup_G_Block = 551,
            DelayGroup_H_Block = 552,
            DelayGroup_I_Block = 553,
            DelayGroup_J_Block = 554,
            DelayGroup_K_Block = 555,
            DelayGroup_L_Block = 556,
            DelayGroup_M_Block = 557,
            DelayGroup_N_Block = 558,
            DelayGroup_O_Block = 559,
            DelayGroup_P_Block = 560,
            /// <summary>
            /// From here members have no literal value, so each takes the previous value plus one:
            /// ChannelSettingsActiveWnd is 561, RIGHT_TOP_ROW_CONTROL 562 and RecallSafeSetupButton
            /// 563. Inserting a member above any of them shifts the ones below.
            /// </summary>
            ChannelSettingsActiveWnd,
            RIGHT_TOP_ROW_CONTROL,
            RecallSafeSetupButton,
            /// <summary>
            /// ChannelModeBlockStatus is an alias of ChannelModeBlockDataStatus with value 233, not
            /// 564. A member added right after it without an explicit value would become 234 and
            /// duplicate ExtensionRackIn_1; the explicit number on the next member prevents that.
            /// </summary>
            ChannelModeBlockStatus = ChannelModeBlockDataStatus,
            /// <summary>
            /// The explicit 565 leaves 564 unused by any member, and implicit numbering resumes
            /// from this value.
            /// </summary>
            EcoServerVersion = 565,
            /// <summary>
            /// Counting on from 565, these take 566 through 578 in order, so LayerStripIndex is
            /// 566, VCA_WND_MAIN_CLOSING 571, TouchScreenToUse 574 and IsLeftScreenIfTrue 578.
            /// </summary>
            LayerStripIndex,
            MetTopMidControl,
            surfaceIntMasterPanPoints1,
            surfaceIntMasterPanPoints2,
            surfaceIntMasterAssignPointMono,
            VCA_WND_MAIN_CLOSING,
            VCA_WND_MAIN_SHOWING,
            SurfaceTalkBackPhones,
            TouchScreenToUse,
            MasterModeSurface,
            TopCanvasDown,
            IsShowingSideCarScreenIfTrue,
            /// <summary>
            /// IsLeftScreenIfTrue is the last member, so a new member after it takes 579 without
            /// changing any existing value; a member inserted anywhere above it in the implicit
            /// tail would renumber it.
            /// </summary>
            IsLeftScreenIfTrue


		}


		/// <summary>
		/// Four explicit values from 0 to 3 on a byte base; any new member must stay at or below
		/// 255.
		/// </summary>
		public enum VcaGroupCtrlIDs : byte
        {
			Name = 0,
			Setup = 1,
			Mono = 2,
			CLEAR_ALL = 3,
		}

		/// <summary>
		/// Numbered implicitly from 0 on a byte base, this enum ends at RemoteLayer_Activate = 90,
		/// so it has 91 members and values could go up to 255 before the compiler rejects an
		/// implicit value outside the byte range. UserLayerButton_01 to _20 take 0 to 19, and the
		/// ten single buttons after them take 20 to 29.
		/// </summary>
		public enum UserDefButtonsCtrl : byte
		{
			UserLayerButton_01 = 0,
			UserLayerButton_02,
			UserLayerButton_03,
			UserLayerButton_04,
			UserLayerButton_05,
			UserLayerButton_06,
			UserLayerButton_07,
			UserLayerButton_08,
			UserLayerButton_09,
			UserLayerButton_10,
			UserLayerButton_11,
			UserLayerButton_12,
			UserLayerButton_13,
			UserLayerButton_14,
			UserLayerButton_15,
			UserLayerButton_16,
			UserLayerButton_17,
			UserLayerButton_18,
			UserLayerButton_19,
			UserLayerButton_20,
			UserSet1,
			UserSet2,
			UserEditPage,
			MuteGroupWindow,
			MenuPage,
			BackPage,
			CuePage,
			MuteAll,
			TB_enable,
			SoloClear,
			/// <summary>
			/// GoToN is 29 + N, covering 30 to 69, so GoTo12 is 41. No member here has an explicit
			/// value, so this run's position depends on every member above it.
			/// </summary>
			GoTo1,
			GoTo2,
			GoTo3,
			GoTo4,
			GoTo5,
			GoTo6,
			GoTo7,
			GoTo8,
			GoTo9,
			GoTo10,
			GoTo11,
			GoTo12,
			GoTo13,
			GoTo14,
			GoTo15,
			GoTo16,
			GoTo17,
			GoTo18,
			GoTo19,
			GoTo20,
			GoTo21,
			GoTo22,
			GoTo23,
			GoTo24,
			GoTo25,
			GoTo26,
			GoTo27,
			GoTo28,
			GoTo29,
			GoTo30,
			GoTo31,
			GoTo32,
			GoTo33,
			GoTo34,
			GoTo35,
			GoTo36,
			GoTo37,
			GoTo38,
			GoTo39,
			GoTo40,
			/// <summary>
			/// LayerAct_N is 69 + N, covering 70 to 89, so LayerAct_05 is 74, exactly 70 above
			/// UserLayerButton_05 at 4.
			/// </summary>
			LayerAct_01,
			LayerAct_02,
			LayerAct_03,
			LayerAct_04,
			LayerAct_05,
			LayerAct_06,
			LayerAct_07,
			LayerAct_08,
			LayerAct_09,
			LayerAct_10,
			LayerAct_11,
			LayerAct_12,
			LayerAct_13,
			LayerAct_14,
			LayerAct_15,
			LayerAct_16,
			LayerAct_17,
			LayerAct_18,
			LayerAct_19,
			LayerAct_20,
			/// <summary>
			/// RemoteLayer_Activate takes 90, the highest value in this enum.
			/// </summary>
			RemoteLayer_Activate
		}


		public enum StateVariableFadCtrolIDs : ushort
		{
		}
		/// <summary>
		/// With no base type given, this enum is int-based, and its members take 0 to 4 in order.
		/// </summary>
		public enum SwitchCtrl
		{
			InitialStatus,
			ButtonLit,
			Illumination,
			StatusSrv,
			LayerSelect
		}
		/// <summary>
		/// Three members numbered 0 to 2 implicitly on a ushort base.
		/// </summary>
		public enum UserControlSurfaceCtrlIDs : ushort
		{
			UserBank,
			ButtonNo,
			StatusIND
		}
		/// <summary>
		/// This enum is int-based and numbered implicitly: MaxUserOptions_NoNA is 0, NA is 1 and
		/// Scene is 2. The default value of a UserOption is therefore MaxUserOptions_NoNA.
		/// </summary>
		public enum UserOption
		{
			MaxUserOptions_NoNA,
			NA,
			Scene
		}
	}

}
