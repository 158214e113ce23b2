namespace Galritra.Objects.StateVariablesIds
{
	public partial class StateVariableIDs
	{
		/// <summary>
		/// Command and control surface collection.
		/// </summary>
		public enum CentreSurfaceDeviceIDs : ushort
		{
			/// <summary>
			/// The values are explicit and sent as ushort, so each one acts as a shared identifier.
			/// Renumbering or inserting a member changes what every other party decodes, so new
			/// members should take values after 423.
			/// </summary>
			UpdateProjectSettings = 0,
			UserOption_AutoMuteVCA = 1,
			UserOptions_AutoOnVCA = 2,
			UserOption_RecallSafeFaderVCA = 3,
			UserOption_RecallSafeMuteVCA = 4,
			UserOption_RecallSafeIO_PatchingIn = 5,
			UserOption_RecallSafeIO_PatchingOut = 6,
			UserOption_RecallSafeOutputs = 7,
			UserOption_RecallSafeChannelModes = 8,
			UserOption_RecallSafeBusModes = 9,
			UserOption_RecallSafeHeadAmp = 10,
			UserOption_RecallSafeBrightness = 11,
			UserOption_BusHightLights = 12,
			UserOption_Global_B_Input = 13,
			UserOption_MonitorFollow = 14,
			UserOption_SurfaceLink = 15,
			UserOption_VcaPopOut_RightOnScreen = 16,
			UserOption_AutoSave = 17,
			/// <summary>
			/// There are sixteen mute-group options in consecutive values, so group n is 31 + n.
			/// For example, MuteGroup5 = 36.
			/// </summary>
			UserOption_Monitor_Solo_select = 18,
			UserOption_OSC_Freq = 19,
			UserOption_VCAColours = 20,
			UserOption_FaderDisplay = 21,
			UserOption_LayerPage = 22,
			UserOption_FlipButtons = 23,
			UserOption_FocusHightLights = 24,
			UserOption_BusFocus_On_and_Up = 25,
			MeterOption_Mode = 26,
			MeterOption_ModeRight = 27,
			MeterOption_Bottom = 28,
			MeterOption_BottomRight = 29,
			MeterOption_BusFollowLeft = 30,
			MeterOption_BusFollowRight = 31,
			UserOption_MuteGroup1 = 32,
			UserOption_MuteGroup2 = 33,
			UserOption_MuteGroup3 = 34,
			UserOption_MuteGroup4 = 35,
			UserOption_MuteGroup5 = 36,
			UserOption_MuteGroup6 = 37,
			UserOption_MuteGroup7 = 38,
			UserOption_MuteGroup8 = 39,
			UserOption_MuteGroup9 = 40,
			UserOption_MuteGroup10 = 41,
			UserOption_MuteGroup11 = 42,
			UserOption_MuteGroup12 = 43,
			/// <summary>
			/// Surfaces come in master/slave pairs at consecutive values: Left 58/59, Right 60/61,
			/// Centre 62/63, Sam 64/65. The master is always the even value of its pair.
			/// </summary>
			UserOption_MuteGroup13 = 44,
			UserOption_MuteGroup14 = 45,
			UserOption_MuteGroup15 = 46,
			UserOption_MuteGroup16 = 47,
			UserOption_WavesLarge = 48,
			UserOption_WavesSmall = 49,
			RemoteLayer_Activate = 50,
			UserLayer_Activate = 51,
			UserLayer_DeActivate = 52,
			UserLayer_Update = 53,
			/// <summary>
			/// Each Start_Of member is immediately followed by its End_Of partner, and the pairs
			/// sit at 68/69, 70/71 and 72/73. Keep every pair adjacent.
			/// </summary>
			UserLayer_Delete = 54,
			UserLayer_ActivateScreen = 55,
			UserLayer_DeActivateUpdate = 56,
			OpenUserOptionsWnd = 57,
			LeftMasterSurface = 58,
			LeftSlaveSurface = 59,
			RightMasterSurface = 60,
			RightSlaveSurface = 61,
			CentreMasterSurface = 62,
			CentreSlaveSurface = 63,
			SamMasterSurface = 64,
			SamSlaveSurface = 65,
			AutoSurface = 66,
			RemoteSurface = 67,
			Start_Of_AutoMationRecall = 68,
			End_Of_AutoMationRecall = 69,
			Start_Of_VCA_Recall = 70,
			End_Of_VCA_Recall = 71,
			Start_Of_DG_Recall = 72,
			End_Of_DG_Recall = 73,
			/// <summary>
			/// StartOfBuses and EndOfBuses form one more adjacent pair. Keep them together.
			/// </summary>
			StartOfBuses = 74,
			EndOfBuses = 75,
			GPIOtransferCommandSVId = 76,
			MetersBrightness = 77,
			SurfaceBrightness = 78,
			ScreenBrightness = 79,
			MasterBrightness = 80,
			LampBrightness = 81,
			RenameChannelWndCall = 82,
			RenameBusWndCall = 83,
			WndTopDisplay = 84,
			FactoryReset = 85,
			SafeReset = 86,
			UserOptionReset = 87,
			VCAWndCall = 88,
			NextCueRemoteCall = 89,
			LastCueRemoteCall = 90,
			UpCueRemoteCall = 91,
			DownCueRemoteCall = 92,
			UpCueGetRemoteCall = 93,
			DownCueGetRemoteCall = 94,
			CueListStringRemoteCall = 95,
			CurrentCueIndexGetCall = 96,
			LoadCueRemoteCall = 97,
			CueSelectionChangedCall = 98,
			IsCurrentRemoteCall = 99,
			IsNextRemoteCall = 100,
			IsLastRemoteCall = 101,
			TotalNumberOfCues = 102,
			/// <summary>
			/// The sixteen VCA setups are consecutive, so VCASetup{n} = 116 + n. For example,
			/// VCASetup5 = 121.
			/// </summary>
			CueRenameRemoteCall = 103,
			CueDeleteRemoteCall = 104,
			CueAddRemoteCall = 105,
			CueUpdateRemoteCall = 106,
			CueInsertRemoteCall = 107,
			BridgeClientData = 108,
			MeterData = 109,
			MeterModes = 110,
			Rack1Present = 111,
			Rack2Present = 112,
			AudioRackStatus = 113,
			VcaSetupMode = 114,
			MutegrpSetupMode = 115,
			DelayGroupSetupMode = 116,
			VCASetup1 = 117,
			VCASetup2 = 118,
			/// <summary>
			/// Delay groups are lettered A to P, sixteen in all, rather than numbered. DG_Setup for
			/// letter index i (A = 0) is 133 + i. For example, DG_SetupE = 137.
			/// </summary>
			VCASetup3 = 119,
			VCASetup4 = 120,
			VCASetup5 = 121,
			VCASetup6 = 122,
			VCASetup7 = 123,
			VCASetup8 = 124,
			VCASetup9 = 125,
			VCASetup10 = 126,
			VCASetup11 = 127,
			VCASetup12 = 128,
			VCASetup13 = 129,
			VCASetup14 = 130,
			VCASetup15 = 131,
			VCASetup16 = 132,
			DG_SetupA = 133,
			DG_SetupB = 134,
			/// <summary>
			/// VCABlock{n} = 148 + n. It follows the same sixteen-wide stride as the setup run.
			/// </summary>
			DG_SetupC = 135,
			DG_SetupD = 136,
			DG_SetupE = 137,
			DG_SetupF = 138,
			DG_SetupG = 139,
			DG_SetupH = 140,
			DG_SetupI = 141,
			DG_SetupJ = 142,
			DG_SetupK = 143,
			DG_SetupL = 144,
			DG_SetupM = 145,
			DG_SetupN = 146,
			DG_SetupO = 147,
			DG_SetupP = 148,
			VCABlock1 = 149,
			VCABlock2 = 150,
			/// <summary>
			/// DG_Block for letter index i (A = 0) is 165 + i. For example, DG_BlockP = 180.
			/// </summary>
			VCABlock3 = 151,
			VCABlock4 = 152,
			VCABlock5 = 153,
			VCABlock6 = 154,
			VCABlock7 = 155,
			VCABlock8 = 156,
			VCABlock9 = 157,
			VCABlock10 = 158,
			VCABlock11 = 159,
			VCABlock12 = 160,
			VCABlock13 = 161,
			VCABlock14 = 162,
			VCABlock15 = 163,
			VCABlock16 = 164,
			DG_BlockA = 165,
			DG_BlockB = 166,
			/// <summary>
			/// VCASetupName{n} = 180 + n. Across the VCA and delay-group families each sixteen-wide
			/// run starts 16 after the previous one: Setup, Block, then Name.
			/// </summary>
			DG_BlockC = 167,
			DG_BlockD = 168,
			DG_BlockE = 169,
			DG_BlockF = 170,
			DG_BlockG = 171,
			DG_BlockH = 172,
			DG_BlockI = 173,
			DG_BlockJ = 174,
			DG_BlockK = 175,
			DG_BlockL = 176,
			DG_BlockM = 177,
			DG_BlockN = 178,
			DG_BlockO = 179,
			DG_BlockP = 180,
			VCASetupName1 = 181,
			VCASetupName2 = 182,
			/// <summary>
			/// DG_SetupName for letter index i (A = 0) is 197 + i.
			/// </summary>
			VCASetupName3 = 183,
			VCASetupName4 = 184,
			VCASetupName5 = 185,
			VCASetupName6 = 186,
			VCASetupName7 = 187,
			VCASetupName8 = 188,
			VCASetupName9 = 189,
			VCASetupName10 = 190,
			VCASetupName11 = 191,
			VCASetupName12 = 192,
			VCASetupName13 = 193,
			VCASetupName14 = 194,
			VCASetupName15 = 195,
			VCASetupName16 = 196,
			DG_SetupNameA = 197,
			DG_SetupNameB = 198,
			/// <summary>
			/// VCAReset{n} = 212 + n.
			/// </summary>
			DG_SetupNameC = 199,
			DG_SetupNameD = 200,
			DG_SetupNameE = 201,
			DG_SetupNameF = 202,
			DG_SetupNameG = 203,
			DG_SetupNameH = 204,
			DG_SetupNameI = 205,
			DG_SetupNameJ = 206,
			DG_SetupNameK = 207,
			DG_SetupNameL = 208,
			DG_SetupNameM = 209,
			DG_SetupNameN = 210,
			DG_SetupNameO = 211,
			DG_SetupNameP = 212,
			VCAReset1 = 213,
			VCAReset2 = 214,
			/// <summary>
			/// DG_Reset for letter index i (A = 0) is 229 + i.
			/// </summary>
			VCAReset3 = 215,
			VCAReset4 = 216,
			VCAReset5 = 217,
			VCAReset6 = 218,
			VCAReset7 = 219,
			VCAReset8 = 220,
			VCAReset9 = 221,
			VCAReset10 = 222,
			VCAReset11 = 223,
			VCAReset12 = 224,
			VCAReset13 = 225,
			VCAReset14 = 226,
			VCAReset15 = 227,
			VCAReset16 = 228,
			DG_ResetA = 229,
			DG_ResetB = 230,
			/// <summary>
			/// VCASetAll{n} = 244 + n. VCASetAll11 is 255 and VCASetAll12 is 256, so from here on
			/// the values no longer fit in a byte and need the ushort base type.
			/// </summary>
			DG_ResetC = 231,
			DG_ResetD = 232,
			DG_ResetE = 233,
			DG_ResetF = 234,
			DG_ResetG = 235,
			DG_ResetH = 236,
			DG_ResetI = 237,
			DG_ResetJ = 238,
			DG_ResetK = 239,
			DG_ResetL = 240,
			DG_ResetM = 241,
			DG_ResetN = 242,
			DG_ResetO = 243,
			DG_ResetP = 244,
			VCASetAll1 = 245,
			VCASetAll2 = 246,
			/// <summary>
			/// DG_SetAll for letter index i (A = 0) is 261 + i.
			/// </summary>
			VCASetAll3 = 247,
			VCASetAll4 = 248,
			VCASetAll5 = 249,
			VCASetAll6 = 250,
			VCASetAll7 = 251,
			VCASetAll8 = 252,
			VCASetAll9 = 253,
			VCASetAll10 = 254,
			VCASetAll11 = 255,
			VCASetAll12 = 256,
			VCASetAll13 = 257,
			VCASetAll14 = 258,
			VCASetAll15 = 259,
			VCASetAll16 = 260,
			DG_SetAllA = 261,
			DG_SetAllB = 262,
			/// <summary>
			/// These three clear-all commands cover VCA, delay and mute groups in one id each, not
			/// one id per group.
			/// </summary>
			DG_SetAllC = 263,
			DG_SetAllD = 264,
			DG_SetAllE = 265,
			/// <summary>
			/// Mute groups have only eight entries per family, unlike the sixteen for VCA and delay
			/// groups. MuteSetup{n} = 279 + n.
			/// </summary>
			DG_SetAllF = 266,
			DG_SetAllG = 267,
			DG_SetAllH = 268,
			DG_SetAllI = 269,
			DG_SetAllJ = 270,
			DG_SetAllK = 271,
			DG_SetAllL = 272,
			DG_SetAllM = 273,
			/// <summary>
			/// MuteBlock{n} = 287 + n. The mute families step by 8: Setup 280, Block 288, Name 296,
			/// Reset 304, SetAll 312.
			/// </summary>
			DG_SetAllN = 274,
			DG_SetAllO = 275,
			DG_SetAllP = 276,
			VCACLEAR_ALL = 277,
			DelayGroupCLEAR_ALL = 278,
			MuteCLEAR_ALL = 279,
			MuteSetup1 = 280,
			MuteSetup2 = 281,
			/// <summary>
			/// MuteSetupName{n} = 295 + n.
			/// </summary>
			MuteSetup3 = 282,
			MuteSetup4 = 283,
			MuteSetup5 = 284,
			MuteSetup6 = 285,
			MuteSetup7 = 286,
			MuteSetup8 = 287,
			MuteBlock1 = 288,
			MuteBlock2 = 289,
			/// <summary>
			/// MuteReset{n} = 303 + n.
			/// </summary>
			MuteBlock3 = 290,
			MuteBlock4 = 291,
			MuteBlock5 = 292,
			MuteBlock6 = 293,
			MuteBlock7 = 294,
			MuteBlock8 = 295,
			MuteSetupName1 = 296,
			MuteSetupName2 = 297,
			/// <summary>
			/// MuteSetAll{n} = 311 + n. MuteSetAll8 = 319 closes the mute range before ProjectsList
			/// at 320.
			/// </summary>
			MuteSetupName3 = 298,
			MuteSetupName4 = 299,
			MuteSetupName5 = 300,
			MuteSetupName6 = 301,
			MuteSetupName7 = 302,
			MuteSetupName8 = 303,
			MuteReset1 = 304,
			MuteReset2 = 305,
			/// <summary>
			/// From here the values are one-off project, show, cue and panel identifiers with no
			/// arithmetic pattern between neighbours.
			/// </summary>
			MuteReset3 = 306,
			MuteReset4 = 307,
			MuteReset5 = 308,
			MuteReset6 = 309,
			MuteReset7 = 310,
			MuteReset8 = 311,
			MuteSetAll1 = 312,
			MuteSetAll2 = 313,
			MuteSetAll3 = 314,
			MuteSetAll4 = 315,
			MuteSetAll5 = 316,
			MuteSetAll6 = 317,
			MuteSetAll7 = 318,
			MuteSetAll8 = 319,
			ProjectsList = 320,
			ProjectActiveLocation = 321,
			ProjectActiveName = 322,
			ProjectSelectedName = 323,
			ProjectSelectedShowsList = 324,
			ActiveProjectShowsList = 325,
			ShowActiveLocation = 326,
			ShowActiveName = 327,
			ShowSelectedName = 328,
			CueActiveLocation = 329,
			CueItemSelectionChange = 330,
			NumberPadString = 331,
			AutoTree = 332,
			USBGalritraExports = 333,
			USBKeyName = 334,
			OldCmdShowExport = 335,
			OldCmdShowImport = 336,
			/// <summary>
			/// CmdShutdownConfirm and CmdLoadSnapShotConfirm pair with CmdShutdownReply and
			/// CmdLoadSnapShotReply further down, at 356 and 357.
			/// </summary>
			CmdProjectNewPanel = 337,
			CmdProjectNewPanelActive = 338,
			CmdProjectEditPanel = 339,
			CmdCueSettingsPanel = 340,
			CmdCueListEditorPanel = 341,
			CmdCancelCueListEditorPanel = 342,
			CmdCueRippleSelPanel = 343,
			/// <summary>
			/// The project commands New to Select run 358 to 365, and the show commands New to
			/// Delete run 368 to 374 in the same New/Activate/Rename/Save/Import/Export/Delete
			/// order.
			/// </summary>
			CueListShows = 344,
			CmdEventEditorPanel = 345,
			XCueListData = 346,
			XCueListUpdateData = 347,
			CmdShowNewPanel = 348,
			CmdShowEditPanel = 349,
			CmdPreLoadWindows = 350,
			CmdShutdownConfirm = 351,
			CmdLoadSnapShotConfirm = 352,
			PowerScreenInUse = 353,
			CmdCueListProject = 354,
			CmdRequestCueData = 355,
			CmdShutdownReply = 356,
			CmdLoadSnapShotReply = 357,
			CmdProjNew = 358,
			CmdProjActivate = 359,
			CmdProjRename = 360,
			CmdProjSave = 361,
			CmdProjImport = 362,
			CmdProjExport = 363,
			CmdProjDelete = 364,
			CmdProjSelect = 365,
			CmdSwitchToShowsPanel = 366,
			CmdSwitchToProjectPanel = 367,
			/// <summary>
			/// Result members report the outcome of the matching Cmd requests above.
			/// </summary>
			CmdShowNew = 368,
			CmdShowActivate = 369,
			CmdShowRename = 370,
			CmdShowSave = 371,
			CmdShowImport = 372,
			CmdShowExport = 373,
			CmdShowDelete = 374,
			CmdUsbFileDelete = 375,
			CmdUsbFileRename = 376,
			PowerButtonPressed = 377,
			/// <summary>
			/// One version id per component: Audio, Centre, Main, Auto, Bridge.
			/// </summary>
			ShutdownRequested = 378,
			WarmStartRequest = 379,
			CmdLockSurface = 380,
			CmdAutoDataReady = 381,
			ResultShowNew = 382,
			ResultShowDelete = 383,
			ResultShowRename = 384,
			ResultImport = 385,
			ResultExport = 386,
			ResultCueEdit = 387,
			ResultProjectNew = 388,
			ResultProjectRename = 389,
			ResultProjectDelete = 390,
			ResultProjectActivate = 391,
			VersionAudio = 392,
			VersionCentre = 393,
			VersionMain = 394,
			VersionAuto = 395,
			VersionBridge = 396,
			IpSoloMode = 397,
			OpSoloMode = 398,
			SIP_SoloMode = 399,
			SoloCount = 400,
			SoloPFL_trim = 401,
			Solo_PrioMode = 402,
			AutoCancelMode = 403,
			MonDim_trim = 404,
			LeftSurfaceRunning = 405,
			ConsoleRestart = 406,
			ConsoleMode = 407,
			ConsoleType = 408,
			HeadAmpConsoleMode = 409,
			MicTracking = 410,
			MicAutoNull = 411,
			ProcessWaves = 412,
			MonitorSourceLR_SW = 413,
			MonitorSourceC_SW = 414,
			MonitorDim_SW = 415,
			MonitorMonoChk_SW = 416,
			MonitorSetupScrn = 417,
			LockConsole = 418,
			ScrollLockforLeft = 419,
			ScrollLockforRight = 420,
			AutoMationPreviewMode = 421,
			AutoMationDefaultMode = 422,
			ShowCentralWindows = 423,
		}
		/// <summary>
		/// This enum starts at 1, so its default value 0 has no named member.
		/// </summary>
		public enum CueRippleSurfaceCtrlIDs : ushort
		{
			SelectCueRippleParametersSw = 1,
			CmdSelectCueRippleCues = 2,
			XCueRippleSelectionCues = 3,
			XmlCueRippleParameters = 4,
		}
		/// <summary>
		/// Control IDs for the Delay Group
		/// </summary>
		public enum DelayGroupCtrlIDs : byte
		{
			/// <summary>
			/// Name of the delay group - String
			/// </summary>
			Name = 0,
			/// <summary>
			/// Setup button Control
			/// </summary>
			Setup = 1,
			/// <summary>
			/// Mono button Control
			/// </summary>
			Mono = 2,
			/// <summary>
			/// button control.
			/// </summary>
			CLEAR_ALL = 3,
		}
		/// <summary>
		/// Control IDs for the Delay Group
		/// </summary>
		public enum DelayGroupIDs : byte
		{
			/// <summary>
			/// Name of the delay group - String
			/// </summary>
			Name = 0,
			/// <summary>
			/// Assignment block for channels and busses.
			/// </summary>
			AssignmentsBlock = 1,
			/// <summary>
			/// ON - Boolean
			/// </summary>
			ON = 2,
			/// <summary>
			/// Delay Time - double
			/// </summary>
			DelayTime = 3,
			/// <summary>
			/// State of SOLO Button, 0 = Up, 1 = Pressed, 2 = Released, 3 = Press and Hold
			/// </summary>
			SoloStatus = 4,
			/// <summary>
			/// SOLO Button has been pressed - boolean
			/// </summary> 
			SoloPressed = 5,
			/// <summary>
			/// SOLO Button has been released - boolean
			/// </summary>
			SoloReleased = 6,
			/// <summary>
			/// Toggles between SOLO and Solo Dummy
			/// </summary>
			SoloPressAndHold = 7,
			/// <summary>
			/// Dummy Solo, Not used
			/// </summary>
			SoloPressAndHoldDummy = 8,
			/// <summary>
			/// State of Solo Dummy,  0 = Up, 1 = Pressed, 2 = Released.
			/// </summary>
			SoloPressAndHoldDummyStatus = 9,
			/// <summary>
			/// Solo Button Colour - see list
			/// </summary>
			SoloStatusColour = 10,
			/// <summary>
			/// Array for the indication of channels or busses assigned to the delay group.
			/// </summary>
			AssignChannelInd = 11,
			/// <summary>
			/// ON / OFF Button colour, see list.
			/// </summary>
			OnOffColourStatus = 12,
			/// <summary>
			/// Reset indication - Boolean
			/// </summary>
			ResetInd = 13,
			/// <summary>
			/// Set All indication - Boolean
			/// </summary>
			SetAllInd = 14,
			/// <summary>
			/// Clear All indication - Boolean
			/// </summary>
			CLEAR_AllInd = 15,
			/// <summary>
			/// ON / OFF Button Flash control, 0 = Off, 1 = Orange, 2 = Red.
			/// </summary>
			OnOffFlashStatus = 16,
		}
		/// <summary>
		/// Delay Group control IDs
		/// </summary>
		public enum DelayGroupSurfaceCtrlIDs : byte
		{
			/// <summary>
			/// Select a Delay group button
			/// </summary>
			DGGrpSetup = 0,
		}
		/// <summary>
		/// Identifies the encoder state variables
		/// </summary>
		public enum EncoderSvIds : ushort
		{
			/// <summary>
			/// Encoder position.
			/// </summary>
			Position = 8,
			/// <summary>
			/// Trigger of any encoder change, set by surface to record local change, but cleared following mirroring of zero to the remote device.
			/// </summary>
			Changed = 9,
			/// <summary>
			/// Encoder type, Eg. EMIX_B = U_B, Panner.
			/// </summary>
			EncoderType = 10,
			/// <summary>
			/// Controls the roll switch which cancels the control live update of the encoder in the user layer if not touched.
			/// </summary>
			RollSwitch = 11,
		}
		/// <summary>
		/// Identifies the fader state variables
		/// </summary>
		public enum FaderSvIds : ushort
		{
			/// <summary>
			/// Indicates the fader has been touched.
			/// </summary>
			Touched = 0,
			/// <summary>
			/// The position of the fader.
			/// </summary>
			Position = 1,
			/// <summary>
			/// Indicates that the fader should be moving or moved to its current position.
			/// </summary>
			Motor = 2,
		}
		/// <summary>
		/// FxDelay state variables
		/// </summary>
		public enum FxDelaySvIDs : ushort
		{
			/// <summary>
			/// The zero value is taken by a placeholder member, so a default or uninitialised id
			/// never lands on a real parameter.
			/// </summary>
			dummy = 0,
			DelayName = 1,
			/// <summary>
			/// Ids 2 to 7 hold the same high-shelf and low-shelf filter parameters in the delay,
			/// modulation and reverb enums. The numbering of the three enums only diverges from 8
			/// onward.
			/// </summary>
			HS_FilterFreq = 2,
			HS_FilterGain = 3,
			HS_FilterIn = 4,
			LS_FilterFreq = 5,
			LS_FilterGain = 6,
			LS_FilterIn = 7,
			/// <summary>
			/// In this enum the preset number and name sit at 8 and 9. In the modulation and reverb
			/// enums they sit at 9 and 10, after a pre-delay at 8, so the same parameter name does
			/// not share a value across the three.
			/// </summary>
			FxDelayPresetNumber = 8,
			FxDelayPresetName = 9,
			TempoBpm = 10,
			TempoFactor = 11,
			MainDelayTime = 12,
			FeedBackPercentage = 13,
			TapTempoIn = 14,
			TapTempoOut = 15,
			GlobalDelay = 16,
			GlobalDelayTapTempo = 17,
		}
		/// <summary>
		/// FxModulation state variables
		/// </summary>
		public enum FxModulationSvIDs : ushort
		{
			dummy = 0,
			ModulationName = 1,
			HS_FilterFreq = 2,
			HS_FilterGain = 3,
			HS_FilterIn = 4,
			LS_FilterFreq = 5,
			LS_FilterGain = 6,
			LS_FilterIn = 7,
			/// <summary>
			/// Modulation and reverb both put their pre-delay at 8, and their preset number and
			/// name at 9 and 10.
			/// </summary>
			ModulationPreDelay = 8,
			FxModulationPresetNumber = 9,
			FxModulationPresetName = 10,
			Speed = 11,
			Intensity = 12,
		}
		/// <summary>
		/// FxReverb state variables
		/// </summary>
		public enum FxReverbSvIDs : ushort
		{
			dummy = 0,
			ReverbName = 1,
			HS_FilterFreq = 2,
			HS_FilterGain = 3,
			HS_FilterIn = 4,
			LS_FilterFreq = 5,
			LS_FilterGain = 6,
			LS_FilterIn = 7,
			ReverbPreDelay = 8,
			FxReverbPresetNumber = 9,
			FxReverbPresetName = 10,
			ReverbTime = 11,
			ReverbTimeString = 12,
		}
		/// <summary>
		/// FxUnit state variables
		/// </summary>
		public enum FxUnitSvIDs : ushort
		{
			/// <summary>
			/// Like the effect enums, this one reserves 0 for a placeholder member.
			/// </summary>
			Dummy = 0,
			UnitName = 1,
			FxUnitConfiguration = 2,
			MonoInputMode = 3,
			/// <summary>
			/// Stereo parameters come in Left/Right pairs at consecutive values, with Left always
			/// first, for example 4/5 and 6/7.
			/// </summary>
			InputLeftlevel = 4,
			InputRightlevel = 5,
			DryLeftOutputMix = 6,
			DryRightOutputMix = 7,
			DelayLeftOutputMix = 8,
			DelayRightOutputMix = 9,
			ReverbLeftOutputMix = 10,
			ReverbRightOutputMix = 11,
			ModulationLeftOutputMix = 12,
			ModulationRightOutputMix = 13,
			RightInToLeftOutputMix = 14,
			LeftInToRightOutputMix = 15,
			MainInputLeftDelay = 16,
			MainInputRightDelay = 17,
			MainInputLeftReverb = 18,
			MainInputRightReverb = 19,
			MainInputLeftModulation = 20,
			MainInputRightModulation = 21,
			FxOutputPan = 22,
			FxPercentageWet = 23,
			FxOutputLevel = 24,
			FxOutputMute = 25,
			FxOutputSolo = 26,
			FxReverbMixLevel = 27,
			FxDelayMixLevel = 28,
			FxModulationMixLevel = 29,
			FxReverbMute = 30,
			FxDelayMute = 31,
			FxModulationMute = 32,
			/// <summary>
			/// Each feed uses three consecutive ids (Enabled, String, Gain): Feed1 is 33 to 35 and
			/// Feed2 is 36 to 38.
			/// </summary>
			Feed1_Enabled = 33,
			Feed1_String = 34,
			Feed1_Gain = 35,
			Feed2_Enabled = 36,
			Feed2_String = 37,
			Feed2_Gain = 38,
			/// <summary>
			/// Ids 39 to 50 are the cross-sends between the three effect blocks. Each
			/// source-to-destination route takes a Left/Right pair.
			/// </summary>
			LeftModulationToReverb = 39,
			RightModulationToReverb = 40,
			LeftDelayToReverb = 41,
			RightDelayToReverb = 42,
			LeftReverbToModulation = 43,
			RightReverbToModulation = 44,
			LeftDelayToModulation = 45,
			RightDelayToModulation = 46,
			LeftReverbToDelay = 47,
			RightReverbToDelay = 48,
			LeftModulationToDelay = 49,
			RightModulationToDelay = 50,
			/// <summary>
			/// The input-mixer ids for modulation, delay and reverb take Left/Right pairs from 51
			/// to 56.
			/// </summary>
			LeftModulationInputMixer = 51,
			RightModulationInputMixer = 52,
			LeftDelayInputMixer = 53,
			RightDelayInputMixer = 54,
			LeftReverbInputMixer = 55,
			RighReverbInputMixer = 56,
		}
		/// <summary>
		/// Control Ids relating to the GPIO.
		/// </summary>
		public enum GPIOControlIDs : byte
		{
			/// <summary>
			/// GPI1
			/// </summary>
			GPI1 = 0,
			/// <summary>
			/// GPI2
			/// </summary>
			GPI2 = 1,
			/// <summary>
			/// GPI3
			/// </summary>
			GPI3 = 2,
			/// <summary>
			/// GPI4
			/// </summary>
			GPI4 = 3,
			/// <summary>
			/// GPI5
			/// </summary>
			GPI5 = 4,
			/// <summary>
			/// GPI6
			/// </summary>
			GPI6 = 5,
			/// <summary>
			/// GPI7
			/// </summary>
			GPI7 = 6,
			/// <summary>
			/// GPI8
			/// </summary>
			GPI8 = 7,
			/// <summary>
			/// GPO1ON
			/// </summary>
			GPO1ON = 8,
			/// <summary>
			/// GPO2ON
			/// </summary>
			GPO2ON = 9,
			/// <summary>
			/// GPO3ON
			/// </summary>
			GPO3ON = 10,
			/// <summary>
			/// GPO4ON
			/// </summary>
			GPO4ON = 11,
			/// <summary>
			/// GPO5ON
			/// </summary>
			GPO5ON = 12,
			/// <summary>
			/// GPO6ON
			/// </summary>
			GPO6ON = 13,
			/// <summary>
			/// GPO7ON
			/// </summary>
			GPO7ON = 14,
			/// <summary>
			/// GPO8ON
			/// </summary>
			GPO8ON = 15,
			/// <summary>
			/// GPO1OFF
			/// </summary>
			GPO1OFF = 16,
			/// <summary>
			/// GPO2OFF
			/// </summary>
			GPO2OFF = 17,
			/// <summary>
			/// GPO3OFF
			/// </summary>
			GPO3OFF = 18,
			/// <summary>
			/// GPO4OFF
			/// </summary>
			GPO4OFF = 19,
			/// <summary>
			/// GPO5OFF
			/// </summary>
			GPO5OFF = 20,
			/// <summary>
			/// GPO6OFF
			/// </summary>
			GPO6OFF = 21,
			/// <summary>
			/// GPO7OFF
			/// </summary>
			GPO7OFF = 22,
			/// <summary>
			/// GPO8OFF
			/// </summary>
			GPO8OFF = 23,
		}
		/// <summary>
		/// Surface GPIO control IDs.
		/// </summary>
		public enum GPIOSurfaceCtrlIDs : ushort
		{
			/// <summary>
			/// GPI 1
			/// </summary>
			GPI1_SW = 0,
			/// <summary>
			/// GPI 2
			/// </summary>
			GPI2_SW = 1,
			/// <summary>
			/// GPI 3
			/// </summary>
			GPI3_SW = 2,
			/// <summary>
			/// GPI 4
			/// </summary>
			GPI4_SW = 3,
			/// <summary>
			/// GPI 5
			/// </summary>
			GPI5_SW = 4,
			/// <summary>
			/// GPI 6
			/// </summary>
			GPI6_SW = 5,
			/// <summary>
			/// GPI 7
			/// </summary>
			GPI7_SW = 6,
			/// <summary>
			/// GPI 8
			/// </summary>
			GPI8_SW = 7,
			/// <summary>
			/// GPO 1
			/// </summary>
			GPO1_SW = 8,
			/// <summary>
			/// GPO 2
			/// </summary>
			GPO2_SW = 9,
			/// <summary>
			/// GPO 3
			/// </summary>
			GPO3_SW = 10,
			/// <summary>
			/// GPO 4
			/// </summary>
			GPO4_SW = 11,
			/// <summary>
			/// GPO 5
			/// </summary>
			GPO5_SW = 12,
			/// <summary>
			/// GPO 6
			/// </summary>
			GPO6_SW = 13,
			/// <summary>
			/// GPO 7
			/// </summary>
			GPO7_SW = 14,
			/// <summary>
			/// GPO 8
			/// </summary>
			GPO8_SW = 15,
		}
	}
}
