using System.Windows.Threading;

namespace Galritra.Objects
{
  /// <summary>
  /// Business Class - Objects 
  /// Base Object for all Objects inheritance (Click OnTime)
  /// </summary>
  public partial class BaseObject: DispatcherObject
  {

    #region hardware Event / ID Enumeration   ==================================================================================

    /// <summary>
    /// Info: can not be changed without re-compile both sides i.e SoundPro and Galritra Cuestation application!!!!!!!!!!!!!!!!!!!!!!!!!
    /// </summary>
    public enum HardwareEventIds: ushort
    {

      /// <summary>
      /// Zero is the default value of this enum type, so an uninitialised field or a
      /// default(HardwareEventIds) reads as this member rather than as any real control.
      /// </summary>
      HardwareEventID_Dummy = 0,
      /// <summary>
      /// Every member carries an explicit number and the numbers run without a gap from 0 to 824.
      /// The console software uses the same numbers, so a new event must take the next free value
      /// above the highest one here. Moving, reusing or renumbering an existing member changes what
      /// the other side receives.
      /// </summary>
      HardwareEventID_1 = 1,

      //----- Surface Buttons First
      Menu_ButtonEventID = 2,
      /// <summary>
      /// The values themselves are the contract with the other side, not the position of a member
      /// in this list. Reordering lines here changes no value, but editing a number does.
      /// </summary>
      Back_ButtonEventID = 3,
      CueList_ButtonEventID = 4,
      Store_ButtonEventID = 5,
      Last_ButtonEventID = 6,
      Next_ButtonEventID = 7,
      Up_ButtonEventID = 8,
      Down_ButtonEventID = 9,

      /// <summary>
      /// These spare identifiers sit between the surface buttons and the encoder blocks. Removing
      /// them would not renumber the members that follow, because every value is written out
      /// explicitly.
      /// </summary>
      HardwareEventID_2 = 10,
      HardwareEventID_3 = 11,
      HardwareEventID_4 = 12,

      /// <summary>
      /// Encoder switch presses come in four banks: U (16 encoders, 13..28), B (16, 29..44), LV
      /// (12, 45..56) and RV (12, 57..68), 56 switches in all. Within a bank, encoder k maps to
      /// bank start + k - 1, for example U05 = 13 + 4 = 17.
      /// </summary>
      EncoderSwEventID_U01 = 13,
      EncoderSwEventID_U02 = 14,
      EncoderSwEventID_U03 = 15,
      EncoderSwEventID_U04 = 16,
      EncoderSwEventID_U05 = 17,
      EncoderSwEventID_U06 = 18,
      EncoderSwEventID_U07 = 19,
      EncoderSwEventID_U08 = 20,
      EncoderSwEventID_U09 = 21,
      EncoderSwEventID_U10 = 22,
      EncoderSwEventID_U11 = 23,
      EncoderSwEventID_U12 = 24,
      EncoderSwEventID_U13 = 25,
      EncoderSwEventID_U14 = 26,
      EncoderSwEventID_U15 = 27,
      EncoderSwEventID_U16 = 28,

      /// <summary>
      /// The B bank follows U directly, so B k = 28 + k, for example B16 = 44.
      /// </summary>
      EncoderSwEventID_B01 = 29,
      EncoderSwEventID_B02 = 30,
      EncoderSwEventID_B03 = 31,
      EncoderSwEventID_B04 = 32,
      EncoderSwEventID_B05 = 33,
      EncoderSwEventID_B06 = 34,
      EncoderSwEventID_B07 = 35,
      EncoderSwEventID_B08 = 36,
      EncoderSwEventID_B09 = 37,
      EncoderSwEventID_B10 = 38,
      EncoderSwEventID_B11 = 39,
      EncoderSwEventID_B12 = 40,
      EncoderSwEventID_B13 = 41,
      EncoderSwEventID_B14 = 42,
      EncoderSwEventID_B15 = 43,
      EncoderSwEventID_B16 = 44,

      /// <summary>
      /// The LV and RV banks hold only 12 encoders each, unlike the 16 in U and B. Code that walks
      /// a bank must use 12 here, or it runs into the next bank.
      /// </summary>
      EncoderSwEventID_LV01 = 45,
      EncoderSwEventID_LV02 = 46,
      EncoderSwEventID_LV03 = 47,
      EncoderSwEventID_LV04 = 48,
      EncoderSwEventID_LV05 = 49,
      EncoderSwEventID_LV06 = 50,
      EncoderSwEventID_LV07 = 51,
      EncoderSwEventID_LV08 = 52,
      EncoderSwEventID_LV09 = 53,
      EncoderSwEventID_LV10 = 54,
      EncoderSwEventID_LV11 = 55,
      EncoderSwEventID_LV12 = 56,

      /// <summary>
      /// RV k = 56 + k. RV12 = 68 is the last switch identifier before the move events.
      /// </summary>
      EncoderSwEventID_RV01 = 57,
      EncoderSwEventID_RV02 = 58,
      EncoderSwEventID_RV03 = 59,
      EncoderSwEventID_RV04 = 60,
      EncoderSwEventID_RV05 = 61,
      EncoderSwEventID_RV06 = 62,
      EncoderSwEventID_RV07 = 63,
      EncoderSwEventID_RV08 = 64,
      EncoderSwEventID_RV09 = 65,
      EncoderSwEventID_RV10 = 66,
      EncoderSwEventID_RV11 = 67,
      EncoderSwEventID_RV12 = 68,


      /// <summary>
      /// Move events mirror the switch banks in the same order and sizes, offset by exactly 56. The
      /// move identifier of an encoder is its switch identifier + 56, for example U01 switch 13
      /// gives move 69, and RV12 switch 68 gives move 124. Keeping both layouts equal in size
      /// preserves that offset.
      /// </summary>
      EncoderMoveEventID_U01 = 69,
      EncoderMoveEventID_U02 = 70,
      EncoderMoveEventID_U03 = 71,
      EncoderMoveEventID_U04 = 72,
      EncoderMoveEventID_U05 = 73,
      EncoderMoveEventID_U06 = 74,
      EncoderMoveEventID_U07 = 75,
      EncoderMoveEventID_U08 = 76,
      EncoderMoveEventID_U09 = 77,
      EncoderMoveEventID_U10 = 78,
      EncoderMoveEventID_U11 = 79,
      EncoderMoveEventID_U12 = 80,
      EncoderMoveEventID_U13 = 81,
      EncoderMoveEventID_U14 = 82,
      EncoderMoveEventID_U15 = 83,
      EncoderMoveEventID_U16 = 84,

      /// <summary>
      /// B move k = 84 + k, that is B switch k + 56.
      /// </summary>
      EncoderMoveEventID_B01 = 85,
      EncoderMoveEventID_B02 = 86,
      EncoderMoveEventID_B03 = 87,
      EncoderMoveEventID_B04 = 88,
      EncoderMoveEventID_B05 = 89,
      EncoderMoveEventID_B06 = 90,
      EncoderMoveEventID_B07 = 91,
      EncoderMoveEventID_B08 = 92,
      EncoderMoveEventID_B09 = 93,
      EncoderMoveEventID_B10 = 94,
      EncoderMoveEventID_B11 = 95,
      EncoderMoveEventID_B12 = 96,
      EncoderMoveEventID_B13 = 97,
      EncoderMoveEventID_B14 = 98,
      EncoderMoveEventID_B15 = 99,
      EncoderMoveEventID_B16 = 100,

      /// <summary>
      /// LV move k = 100 + k, again 12 entries.
      /// </summary>
      EncoderMoveEventID_LV01 = 101,
      EncoderMoveEventID_LV02 = 102,
      EncoderMoveEventID_LV03 = 103,
      EncoderMoveEventID_LV04 = 104,
      EncoderMoveEventID_LV05 = 105,
      EncoderMoveEventID_LV06 = 106,
      EncoderMoveEventID_LV07 = 107,
      EncoderMoveEventID_LV08 = 108,
      EncoderMoveEventID_LV09 = 109,
      EncoderMoveEventID_LV10 = 110,
      EncoderMoveEventID_LV11 = 111,
      EncoderMoveEventID_LV12 = 112,

      /// <summary>
      /// RV move k = 112 + k, which ends the encoder range at 124.
      /// </summary>
      EncoderMoveEventID_RV01 = 113,
      EncoderMoveEventID_RV02 = 114,
      EncoderMoveEventID_RV03 = 115,
      EncoderMoveEventID_RV04 = 116,
      EncoderMoveEventID_RV05 = 117,
      EncoderMoveEventID_RV06 = 118,
      EncoderMoveEventID_RV07 = 119,
      EncoderMoveEventID_RV08 = 120,
      EncoderMoveEventID_RV09 = 121,
      EncoderMoveEventID_RV10 = 122,
      EncoderMoveEventID_RV11 = 123,
      EncoderMoveEventID_RV12 = 124,

      //--- EQ:
      HardwareEQ_BYPASS = 125,
      HardwareEQ_FLAT = 126,

      /// <summary>
      /// The filter and band members run 127..134 in the order HPF, LF, LMF, HMF, HF, LPF and then
      /// the two shelves. Arithmetic that assumes a different band order gets the wrong control.
      /// </summary>
      HardwareEQ_HPF = 127,

      HardwareEQ_LF = 128,
      HardwareEQ_LMF = 129,
      HardwareEQ_HMF = 130,
      HardwareEQ_HF = 131,

      HardwareEQ_LPF = 132,
      HardwareEQ_LF_Shelf = 133,
      HardwareEQ_HF_Shelf = 134,

      //--- Input Gain:
      HardwareInputGain_Phase = 135,
      /// <summary>
      /// The left input gain controls are 135..140. The right-side block follows at 141 but uses
      /// mixed naming, with members such as HardwareInputGain_InsertRight and
      /// HardwareInputGain_ABRight. Match on the value rather than on a name pattern.
      /// </summary>
      HardwareInputGain_Filter = 136,
      HardwareInputGain_Phantom = 137,
      HardwareInputGain_TimeDelay = 138,
      HardwareInputGain_Insert = 139,
      HardwareInputGain_ABLeft = 140,

      //--- Input Gain Right:
      HardwareInputGainRight_Phase = 141,
      HardwareInputGainRight_Filter = 142,
      HardwareInputGainRight_Phantom = 143,
      HardwareInputGainRight_TimeDelay = 144,
      HardwareInputGain_InsertRight = 145,
      HardwareInputGain_ABRight = 146,
      HardwareInputGain_Fx_Left = 147,
      HardwareInputGain_Fx_Right = 148,
      HardwareInputGain_Waves_Left = 149,
      HardwareInputGain_Waves_Right = 150,

      /// <summary>
      /// Pad, time-delay units and the source selects were placed after the left and right blocks.
      /// They are not inside those blocks, so left/right offsets computed from 135 and 141 do not
      /// cover them.
      /// </summary>
      HardwareInputGain_Pad = 151,
      HardwareInputGainRight_Pad = 152,

      HardwareInputGainLeft_TimeDelayUnits = 153,

      HardwareInputGain_DirectSrcSelect_Left = 154,
      HardwareInputGain_SendSrcSelect_Left = 155,

      HardwareInputGain_DirectSrcSelect_Right = 156,
      HardwareInputGain_SendSrcSelect_Right = 157,

      //--- Busses:
      HardwareBus_BusA_LeftOn = 158,
      HardwareBus_BusA_LeftVCACtrl = 159,
      HardwareBus_BusA_LeftSource = 160,
      HardwareBus_BusA_LeftPTG = 161,
      HardwareBus_BusA_RightOn = 162,
      HardwareBus_BusA_RightVCACtrl = 163,
      HardwareBus_BusA_RightSource = 164,

      HardwareBus_BusB_LeftOn = 165,
      HardwareBus_BusB_LeftVCACtrl = 166,
      HardwareBus_BusB_LeftSource = 167,
      HardwareBus_BusB_LeftPTG = 168,
      HardwareBus_BusB_RightOn = 169,
      HardwareBus_BusB_RightVCACtrl = 170,
      HardwareBus_BusB_RightSource = 171,

      HardwareBus_BusC_LeftOn = 172,
      HardwareBus_BusC_LeftVCACtrl = 173,
      HardwareBus_BusC_LeftSource = 174,
      HardwareBus_BusC_LeftPTG = 175,
      HardwareBus_BusC_RightOn = 176,
      HardwareBus_BusC_RightVCACtrl = 177,
      HardwareBus_BusC_RightSource = 178,

      HardwareBus_BusD_LeftOn = 179,
      HardwareBus_BusD_LeftVCACtrl = 180,
      HardwareBus_BusD_LeftSource = 181,
      HardwareBus_BusD_LeftPTG = 182,
      HardwareBus_BusD_RightOn = 183,
      HardwareBus_BusD_RightVCACtrl = 184,
      HardwareBus_BusD_RightSource = 185,

      HardwareBus_BusE_LeftOn = 186,
      HardwareBus_BusE_LeftVCACtrl = 187,
      HardwareBus_BusE_LeftSource = 188,
      HardwareBus_BusE_LeftPTG = 189,
      HardwareBus_BusE_RightOn = 190,
      HardwareBus_BusE_RightVCACtrl = 191,
      HardwareBus_BusE_RightSource = 192,

      HardwareBus_BusF_LeftOn = 193,
      HardwareBus_BusF_LeftVCACtrl = 194,
      HardwareBus_BusF_LeftSource = 195,
      HardwareBus_BusF_LeftPTG = 196,
      HardwareBus_BusF_RightOn = 197,
      HardwareBus_BusF_RightVCACtrl = 198,
      HardwareBus_BusF_RightSource = 199,

      HardwareBus_BusG_LeftOn = 200,
      HardwareBus_BusG_LeftVCACtrl = 201,
      HardwareBus_BusG_LeftSource = 202,
      HardwareBus_BusG_LeftPTG = 203,
      HardwareBus_BusG_RightOn = 204,
      HardwareBus_BusG_RightVCACtrl = 205,
      HardwareBus_BusG_RightSource = 206,

      HardwareBus_BusH_LeftOn = 207,
      HardwareBus_BusH_LeftVCACtrl = 208,
      HardwareBus_BusH_LeftSource = 209,
      HardwareBus_BusH_LeftPTG = 210,
      HardwareBus_BusH_RightOn = 211,
      HardwareBus_BusH_RightVCACtrl = 212,
      HardwareBus_BusH_RightSource = 213,

      HardwareBus_BusI_LeftOn = 214,
      HardwareBus_BusI_LeftVCACtrl = 215,
      HardwareBus_BusI_LeftSource = 216,
      HardwareBus_BusI_LeftPTG = 217,
      HardwareBus_BusI_RightOn = 218,
      HardwareBus_BusI_RightVCACtrl = 219,
      HardwareBus_BusI_RightSource = 220,

      HardwareBus_BusJ_LeftOn = 221,
      HardwareBus_BusJ_LeftVCACtrl = 222,
      HardwareBus_BusJ_LeftSource = 223,
      HardwareBus_BusJ_LeftPTG = 224,
      HardwareBus_BusJ_RightOn = 225,
      HardwareBus_BusJ_RightVCACtrl = 226,
      HardwareBus_BusJ_RightSource = 227,

      HardwareBus_BusK_LeftOn = 228,
      HardwareBus_BusK_LeftVCACtrl = 229,
      HardwareBus_BusK_LeftSource = 230,
      HardwareBus_BusK_LeftPTG = 231,
      HardwareBus_BusK_RightOn = 232,
      HardwareBus_BusK_RightVCACtrl = 233,
      HardwareBus_BusK_RightSource = 234,

      HardwareBus_BusL_LeftOn = 235,
      HardwareBus_BusL_LeftVCACtrl = 236,
      HardwareBus_BusL_LeftSource = 237,
      HardwareBus_BusL_LeftPTG = 238,
      HardwareBus_BusL_RightOn = 239,
      HardwareBus_BusL_RightVCACtrl = 240,
      HardwareBus_BusL_RightSource = 241,

      HardwareBus_BusM_LeftOn = 242,
      HardwareBus_BusM_LeftVCACtrl = 243,
      HardwareBus_BusM_LeftSource = 244,
      HardwareBus_BusM_LeftPTG = 245,
      HardwareBus_BusM_RightOn = 246,
      HardwareBus_BusM_RightVCACtrl = 247,
      HardwareBus_BusM_RightSource = 248,

      HardwareBus_BusN_LeftOn = 249,
      HardwareBus_BusN_LeftVCACtrl = 250,
      HardwareBus_BusN_LeftSource = 251,
      HardwareBus_BusN_LeftPTG = 252,
      HardwareBus_BusN_RightOn = 253,
      HardwareBus_BusN_RightVCACtrl = 254,
      HardwareBus_BusN_RightSource = 255,

      HardwareBus_BusO_LeftOn = 256,
      HardwareBus_BusO_LeftVCACtrl = 257,
      HardwareBus_BusO_LeftSource = 258,
      HardwareBus_BusO_LeftPTG = 259,
      HardwareBus_BusO_RightOn = 260,
      HardwareBus_BusO_RightVCACtrl = 261,
      HardwareBus_BusO_RightSource = 262,

      HardwareBus_BusP_LeftOn = 263,
      HardwareBus_BusP_LeftVCACtrl = 264,
      HardwareBus_BusP_LeftSource = 265,
      HardwareBus_BusP_LeftPTG = 266,
      HardwareBus_BusP_RightOn = 267,
      HardwareBus_BusP_RightVCACtrl = 268,
      HardwareBus_BusP_RightSource = 269,

      HardwareBus_BusQ_LeftOn = 270,
      HardwareBus_BusQ_LeftVCACtrl = 271,
      HardwareBus_BusQ_LeftSource = 272,
      HardwareBus_BusQ_LeftPTG = 273,
      HardwareBus_BusQ_RightOn = 274,
      HardwareBus_BusQ_RightVCACtrl = 275,
      HardwareBus_BusQ_RightSource = 276,

      HardwareBus_BusR_LeftOn = 277,
      HardwareBus_BusR_LeftVCACtrl = 278,
      HardwareBus_BusR_LeftSource = 279,
      HardwareBus_BusR_LeftPTG = 280,
      HardwareBus_BusR_RightOn = 281,
      HardwareBus_BusR_RightVCACtrl = 282,
      HardwareBus_BusR_RightSource = 283,

      HardwareBus_BusS_LeftOn = 284,
      HardwareBus_BusS_LeftVCACtrl = 285,
      HardwareBus_BusS_LeftSource = 286,
      HardwareBus_BusS_LeftPTG = 287,
      HardwareBus_BusS_RightOn = 288,
      HardwareBus_BusS_RightVCACtrl = 289,
      HardwareBus_BusS_RightSource = 290,

      HardwareBus_BusT_LeftOn = 291,
      HardwareBus_BusT_LeftVCACtrl = 292,
      HardwareBus_BusT_LeftSource = 293,
      HardwareBus_BusT_LeftPTG = 294,
      HardwareBus_BusT_RightOn = 295,
      HardwareBus_BusT_RightVCACtrl = 296,
      HardwareBus_BusT_RightSource = 297,

      HardwareBus_BusU_LeftOn = 298,
      HardwareBus_BusU_LeftVCACtrl = 299,
      HardwareBus_BusU_LeftSource = 300,
      HardwareBus_BusU_LeftPTG = 301,
      HardwareBus_BusU_RightOn = 302,
      HardwareBus_BusU_RightVCACtrl = 303,
      HardwareBus_BusU_RightSource = 304,

      HardwareBus_BusV_LeftOn = 305,
      HardwareBus_BusV_LeftVCACtrl = 306,
      HardwareBus_BusV_LeftSource = 307,
      HardwareBus_BusV_LeftPTG = 308,
      HardwareBus_BusV_RightOn = 309,
      HardwareBus_BusV_RightVCACtrl = 310,
      HardwareBus_BusV_RightSource = 311,

      HardwareBus_BusW_LeftOn = 312,
      HardwareBus_BusW_LeftVCACtrl = 313,
      HardwareBus_BusW_LeftSource = 314,
      HardwareBus_BusW_LeftPTG = 315,
      HardwareBus_BusW_RightOn = 316,
      HardwareBus_BusW_RightVCACtrl = 317,
      HardwareBus_BusW_RightSource = 318,

      HardwareBus_BusX_LeftOn = 319,
      HardwareBus_BusX_LeftVCACtrl = 320,
      HardwareBus_BusX_LeftSource = 321,
      HardwareBus_BusX_LeftPTG = 322,
      HardwareBus_BusX_RightOn = 323,
      HardwareBus_BusX_RightVCACtrl = 324,
      HardwareBus_BusX_RightSource = 325,

      HardwareBus_BusY_LeftOn = 326,
      HardwareBus_BusY_LeftVCACtrl = 327,
      HardwareBus_BusY_LeftSource = 328,
      HardwareBus_BusY_LeftPTG = 329,
      HardwareBus_BusY_RightOn = 330,
      HardwareBus_BusY_RightVCACtrl = 331,
      HardwareBus_BusY_RightSource = 332,

      HardwareBus_BusZ_LeftOn = 333,
      HardwareBus_BusZ_LeftVCACtrl = 334,
      HardwareBus_BusZ_LeftSource = 335,
      HardwareBus_BusZ_LeftPTG = 336,
      HardwareBus_BusZ_RightOn = 337,
      HardwareBus_BusZ_RightVCACtrl = 338,
      HardwareBus_BusZ_RightSource = 339,

      /// <summary>
      /// The two-letter buses continue the same stride of seven. AA is index 26, so it starts at
      /// 158 + 182 = 340.
      /// </summary>
      HardwareBus_BusAA_LeftOn = 340,
      HardwareBus_BusAA_LeftVCACtrl = 341,
      HardwareBus_BusAA_LeftSource = 342,
      HardwareBus_BusAA_LeftPTG = 343,
      HardwareBus_BusAA_RightOn = 344,
      HardwareBus_BusAA_RightVCACtrl = 345,
      HardwareBus_BusAA_RightSource = 346,

      HardwareBus_BusAB_LeftOn = 347,
      HardwareBus_BusAB_LeftVCACtrl = 348,
      HardwareBus_BusAB_LeftSource = 349,
      HardwareBus_BusAB_LeftPTG = 350,
      HardwareBus_BusAB_RightOn = 351,
      HardwareBus_BusAB_RightVCACtrl = 352,
      HardwareBus_BusAB_RightSource = 353,

      HardwareBus_BusAC_LeftOn = 354,
      HardwareBus_BusAC_LeftVCACtrl = 355,
      HardwareBus_BusAC_LeftSource = 356,
      HardwareBus_BusAC_LeftPTG = 357,
      HardwareBus_BusAC_RightOn = 358,
      HardwareBus_BusAC_RightVCACtrl = 359,
      HardwareBus_BusAC_RightSource = 360,

      HardwareBus_BusAD_LeftOn = 361,
      HardwareBus_BusAD_LeftVCACtrl = 362,
      HardwareBus_BusAD_LeftSource = 363,
      HardwareBus_BusAD_LeftPTG = 364,
      HardwareBus_BusAD_RightOn = 365,
      HardwareBus_BusAD_RightVCACtrl = 366,
      HardwareBus_BusAD_RightSource = 367,

      /// <summary>
      /// BusAE is index 30 and starts at 158 + 210 = 368. Its last control, 374, closes the bus
      /// range of 31 buses and 217 identifiers.
      /// </summary>
      HardwareBus_BusAE_LeftOn = 368,
      HardwareBus_BusAE_LeftVCACtrl = 369,
      HardwareBus_BusAE_LeftSource = 370,
      HardwareBus_BusAE_LeftPTG = 371,
      HardwareBus_BusAE_RightOn = 372,
      HardwareBus_BusAE_RightVCACtrl = 373,
      HardwareBus_BusAE_RightSource = 374,

      //---- Faders
      HardwareFaderEventID_1 = 375,
      HardwareFaderEventID_2 = 376,
      HardwareFaderEventID_3 = 377,
      HardwareFaderEventID_4 = 378,
      HardwareFaderEventID_5 = 379,
      HardwareFaderEventID_6 = 380,
      HardwareFaderEventID_7 = 381,
      HardwareFaderEventID_8 = 382,
      HardwareFaderEventID_9 = 383,
      HardwareFaderEventID_10 = 384,
      HardwareFaderEventID_11 = 385,
      HardwareFaderEventID_12 = 386,
      HardwareFaderEventID_13 = 387,
      HardwareFaderEventID_14 = 388,
      HardwareFaderEventID_15 = 389,
      HardwareFaderEventID_16 = 390,

      //---- Touch
      HardwareTouchEventID_1 = 391,
      /// <summary>
      /// Touch k = fader k + 16, for example strip 16 gives 406.
      /// </summary>
      HardwareTouchEventID_2 = 392,
      HardwareTouchEventID_3 = 393,
      HardwareTouchEventID_4 = 394,
      HardwareTouchEventID_5 = 395,
      HardwareTouchEventID_6 = 396,
      HardwareTouchEventID_7 = 397,
      HardwareTouchEventID_8 = 398,
      HardwareTouchEventID_9 = 399,
      HardwareTouchEventID_10 = 400,
      HardwareTouchEventID_11 = 401,
      HardwareTouchEventID_12 = 402,
      HardwareTouchEventID_13 = 403,
      HardwareTouchEventID_14 = 404,
      HardwareTouchEventID_15 = 405,
      HardwareTouchEventID_16 = 406,

      //--- On 
      HardwareOnEventID_1 = 407,
      /// <summary>
      /// On k = fader k + 32.
      /// </summary>
      HardwareOnEventID_2 = 408,
      HardwareOnEventID_3 = 409,
      HardwareOnEventID_4 = 410,
      HardwareOnEventID_5 = 411,
      HardwareOnEventID_6 = 412,
      HardwareOnEventID_7 = 413,
      HardwareOnEventID_8 = 414,
      HardwareOnEventID_9 = 415,
      HardwareOnEventID_10 = 416,
      HardwareOnEventID_11 = 417,
      HardwareOnEventID_12 = 418,
      HardwareOnEventID_13 = 419,
      HardwareOnEventID_14 = 420,
      HardwareOnEventID_15 = 421,
      HardwareOnEventID_16 = 422,

      //--- Solo 
      HardwareSoloEventID_1 = 423,
      /// <summary>
      /// Solo k = fader k + 48.
      /// </summary>
      HardwareSoloEventID_2 = 424,
      HardwareSoloEventID_3 = 425,
      HardwareSoloEventID_4 = 426,
      HardwareSoloEventID_5 = 427,
      HardwareSoloEventID_6 = 428,
      HardwareSoloEventID_7 = 429,
      HardwareSoloEventID_8 = 430,
      HardwareSoloEventID_9 = 431,
      HardwareSoloEventID_10 = 432,
      HardwareSoloEventID_11 = 433,
      HardwareSoloEventID_12 = 434,
      HardwareSoloEventID_13 = 435,
      HardwareSoloEventID_14 = 436,
      HardwareSoloEventID_15 = 437,
      HardwareSoloEventID_16 = 438,

      //------Select/Encoder Button
      HardwareSelectEventID_1 = 439,
      /// <summary>
      /// Select k = fader k + 64, so strip 16 gives 454.
      /// </summary>
      HardwareSelectEventID_2 = 440,
      HardwareSelectEventID_3 = 441,
      HardwareSelectEventID_4 = 442,
      HardwareSelectEventID_5 = 443,
      HardwareSelectEventID_6 = 444,
      HardwareSelectEventID_7 = 445,
      HardwareSelectEventID_8 = 446,
      HardwareSelectEventID_9 = 447,
      HardwareSelectEventID_10 = 448,
      HardwareSelectEventID_11 = 449,
      HardwareSelectEventID_12 = 450,
      HardwareSelectEventID_13 = 451,
      HardwareSelectEventID_14 = 452,
      HardwareSelectEventID_15 = 453,
      HardwareSelectEventID_16 = 454,

      //--------------- Surface Switches
      HardwareIpLayer1_16 = 455,
      /// <summary>
      /// The eight input layer switches cover channels 1..128 in steps of 16, from 455 to 462. The
      /// output layers cover 1..64 and then a VCA layer at 467. A further output layer,
      /// HardwareOutputLayer9_24, sits far away at 799 and does not follow this pattern.
      /// </summary>
      HardwareIpLayer17_32 = 456,
      HardwareIpLayer33_48 = 457,
      HardwareIpLayer49_64 = 458,
      HardwareIpLayer65_80 = 459,
      HardwareIpLayer81_96 = 460,
      HardwareIpLayer97_112 = 461,
      HardwareIpLayer113_128 = 462,
      HardwareOpLayer1_16 = 463,
      HardwareOpLayer17_32 = 464,
      HardwareOpLayer33_48 = 465,
      HardwareOpLayer49_64 = 466,
      HardwareOpLayerVCA = 467,

      HardwareLeftScroll = 468,
      HardwareRightScroll = 469,

      HardwareGEQ = 470,
      HardwareFollow = 471,
      HardwareShift = 472,
      HardwareAssignTop = 473,
      HardwareAssignBottom = 474,
      HardwareEncoderSwap = 475,

      //--- Pan
      HardwarePanLeftRight_LCR = 476,
      /// <summary>
      /// The pan mode switches run 476..481, followed by the two delay switches.
      /// </summary>
      HardwarePanLeftRight_LRLR = 477,
      HardwarePanLeftRight_LR = 478,
      HardwarePanLeftRight_C = 479,
      HardwarePanLeftRight_L = 480,
      HardwarePanLeftRight_R = 481,
      HardwarePanLeftRight_DelaySw = 482,
      HardwarePanLeftRight_DelayUnitsSw = 483,

      //--- Dynamics SideChain:
      Dynamics_SideChain_InOut = 484,
      Dynamics_SideChain_Shelf = 485,
      Dynamics_SideChain_HIGH_Shelf = 486,
      Dynamics_Gate_RMS = 487,
      Dynamics_Gate_InOut = 488,
      Dynamics_Compressor_RMS = 489,
      Dynamics_Compressor_InOut = 490,
      Dynamics_Compressor_Knee = 491,

      //--- Output Trim:
      HardwareOutputTrim_Insert = 492,
      /// <summary>
      /// The output trim controls use the left/right source-select order Send before Direct. Input
      /// gain uses Direct before Send, so the two groups cannot share an offset table.
      /// </summary>
      HardwareOutputTrimRight_Insert = 493,
      HardwareOutputTrim_Fx_Left = 494,
      HardwareOutputTrim_Fx_Right = 495,
      HardwareOutputTrim_Waves_Left = 496,
      HardwareOutputTrim_Waves_Right = 497,
      HardwareOutputTrim_SendSrcSelect_Left = 498,
      HardwareOutputTrim_SendSrcSelect_Right = 499,
      HardwareOutputTrim_DirectSrcSelect_Left = 500,
      HardwareOutputTrim_DirectSrcSelect_Right = 501,

      HardwareAutoStore = 502,
      /// <summary>
      /// The Auto* members repeat the surface buttons Menu..Down at 502..509, but in a different
      /// order: Store comes first here, while the surface buttons start at Menu = 2. The two sets
      /// do not line up by a constant offset.
      /// </summary>
      HardwareAutoMenu = 503,
      HardwareAutoBack = 504,
      HardwareAutoCue = 505,
      HardwareAutoLast = 506,
      HardwareAutoNext = 507,
      HardwareAutoUp = 508,
      HardwareAutoDown = 509,

      HardwareMuteGrpSetup = 510,
      /// <summary>
      /// Mute group k = 510 + k for k = 1..8. Setup sits at 510, directly before them.
      /// </summary>
      HardwareMuteGrp01 = 511,
      HardwareMuteGrp02 = 512,
      HardwareMuteGrp03 = 513,
      HardwareMuteGrp04 = 514,
      HardwareMuteGrp05 = 515,
      HardwareMuteGrp06 = 516,
      HardwareMuteGrp07 = 517,
      HardwareMuteGrp08 = 518,

      HardwareVcaGrpSetup = 519,
      HardwareDelayGrpSetup = 520,
      HardwareSoloClear = 521,

      //--- Matrix Busses:
      HardwareBus_MatrixBus1_LeftOn = 522,
      /// <summary>
      /// Matrix bus n = 521 + n for n = 1..56, ending at 577. Only the LeftOn control exists for
      /// each matrix bus, so there is one identifier per bus.
      /// </summary>
      HardwareBus_MatrixBus2_LeftOn = 523,
      HardwareBus_MatrixBus3_LeftOn = 524,
      HardwareBus_MatrixBus4_LeftOn = 525,
      HardwareBus_MatrixBus5_LeftOn = 526,
      HardwareBus_MatrixBus6_LeftOn = 527,
      HardwareBus_MatrixBus7_LeftOn = 528,
      HardwareBus_MatrixBus8_LeftOn = 529,
      HardwareBus_MatrixBus9_LeftOn = 530,
      HardwareBus_MatrixBus10_LeftOn = 531,
      HardwareBus_MatrixBus11_LeftOn = 532,
      HardwareBus_MatrixBus12_LeftOn = 533,
      HardwareBus_MatrixBus13_LeftOn = 534,
      HardwareBus_MatrixBus14_LeftOn = 535,
      HardwareBus_MatrixBus15_LeftOn = 536,
      HardwareBus_MatrixBus16_LeftOn = 537,
      HardwareBus_MatrixBus17_LeftOn = 538,
      HardwareBus_MatrixBus18_LeftOn = 539,
      HardwareBus_MatrixBus19_LeftOn = 540,
      HardwareBus_MatrixBus20_LeftOn = 541,
      HardwareBus_MatrixBus21_LeftOn = 542,
      HardwareBus_MatrixBus22_LeftOn = 543,
      HardwareBus_MatrixBus23_LeftOn = 544,
      HardwareBus_MatrixBus24_LeftOn = 545,
      HardwareBus_MatrixBus25_LeftOn = 546,
      HardwareBus_MatrixBus26_LeftOn = 547,
      HardwareBus_MatrixBus27_LeftOn = 548,
      HardwareBus_MatrixBus28_LeftOn = 549,
      HardwareBus_MatrixBus29_LeftOn = 550,
      HardwareBus_MatrixBus30_LeftOn = 551,
      HardwareBus_MatrixBus31_LeftOn = 552,
      HardwareBus_MatrixBus32_LeftOn = 553,
      HardwareBus_MatrixBus33_LeftOn = 554,
      HardwareBus_MatrixBus34_LeftOn = 555,
      HardwareBus_MatrixBus35_LeftOn = 556,
      HardwareBus_MatrixBus36_LeftOn = 557,
      HardwareBus_MatrixBus37_LeftOn = 558,
      HardwareBus_MatrixBus38_LeftOn = 559,
      HardwareBus_MatrixBus39_LeftOn = 560,
      HardwareBus_MatrixBus40_LeftOn = 561,
      HardwareBus_MatrixBus41_LeftOn = 562,
      HardwareBus_MatrixBus42_LeftOn = 563,
      HardwareBus_MatrixBus43_LeftOn = 564,
      HardwareBus_MatrixBus44_LeftOn = 565,
      HardwareBus_MatrixBus45_LeftOn = 566,
      HardwareBus_MatrixBus46_LeftOn = 567,
      HardwareBus_MatrixBus47_LeftOn = 568,
      HardwareBus_MatrixBus48_LeftOn = 569,
      HardwareBus_MatrixBus49_LeftOn = 570,
      HardwareBus_MatrixBus50_LeftOn = 571,
      HardwareBus_MatrixBus51_LeftOn = 572,
      HardwareBus_MatrixBus52_LeftOn = 573,
      HardwareBus_MatrixBus53_LeftOn = 574,
      HardwareBus_MatrixBus54_LeftOn = 575,
      HardwareBus_MatrixBus55_LeftOn = 576,
      HardwareBus_MatrixBus56_LeftOn = 577,

      //- Monitor:
      Hardware_MonitorSourceLR_SW = 578,
      Hardware_MonitorSourceC_SW = 579,
      Hardware_PhonesOn_SW = 580,
      Hardware_MonitorOn_SW = 581,
      /// <summary>
      /// The monitor, talkback, GPI/GPO and power members from 578 to 634 are single controls with
      /// no shared stride. Look each one up by its name rather than by arithmetic.
      /// </summary>
      Hardware_Phones_Fader = 582,
      Hardware_MonitorLR_Fader = 583,
      Hardware_MonitorWedge_Fader = 584,
      Hardware_LCR_Fader = 585,
      Hardware_MonitorDim_SW = 586,
      Hardware_MonitorMonoChk_SW = 587,
      Hardware_LCR_On_SW = 588,
      Hardware_LCR_Sel_SW = 589,
      Hardware_VCAAssign_CH = 590,
      Hardware_VCAAssign_ControllerIndex = 591,
      Hardware_VCAAssign_ControllerIndex_RESET = 592,
      Hardware_VCAAssign_ControllerIndex_ALL = 593,
      Hardware_VCAAssign_ControllerIndex_CLEAR_ALL = 594,
      Hardware_CDC7s_LEFTSIDE_01_SW = 595,
      Hardware_CDC7s_LEFTSIDE_02_SW = 596,
      Hardware_CDC7s_LEFTSIDE_03_SW = 597,
      Hardware_CDC7s_Bottom_01_SW = 598,
      Hardware_CDC7s_Bottom_02_SW = 599,
      Hardware_CDC7s_Bottom_03_SW = 600,
      Hardware_Talk_To_Bus_SW = 601,
      Hardware_Talk_To_Buses_SW = 602,
      Hardware_Talkback_On_SW = 603,
      Hardware_Talkback_level = 604,
      Hardware_Ext_TB_To_Monitor_SW = 605,
      Hardware_Ext_TB_To_Phones_SW = 606,
      Hardware_Int_TB_To_Phones_SW = 607,
      /// <summary>
      /// GPI k = 607 + k and GPO k = 615 + k, for k = 1..8.
      /// </summary>
      Hardware_GPI1_SW = 608,
      Hardware_GPI2_SW = 609,
      Hardware_GPI3_SW = 610,
      Hardware_GPI4_SW = 611,
      Hardware_GPI5_SW = 612,
      Hardware_GPI6_SW = 613,
      Hardware_GPI7_SW = 614,
      Hardware_GPI8_SW = 615,
      Hardware_GPO1_SW = 616,
      Hardware_GPO2_SW = 617,
      Hardware_GPO3_SW = 618,
      Hardware_GPO4_SW = 619,
      Hardware_GPO5_SW = 620,
      Hardware_GPO6_SW = 621,
      Hardware_GPO7_SW = 622,
      Hardware_GPO8_SW = 623,
      Hardware_S_I_P_SW = 624,
      Hardware_MUTE_ALL_SW = 625,
      Hardware_Ext_TB_Trim = 626,
      Hardware_TB_to_Phones_Trim = 627,

      Hardware_GEQ_BYPASS = 628,
      Hardware_GEQ_FLAT = 629,
      Hardware_Screen_EQ1 = 630,

      Hardware_Power_SW = 631,
      Hardware_Power_Voltages = 632,
      Hardware_Power_Fans = 633,
      Hardware_Power_Temperatures = 634,

      /// <summary>
      /// The four 16-wide switch strips run back to back: VcaInfoBar k = 634 + k, InfoBar k = 650 +
      /// k and UserGroups k = 666 + k.
      /// </summary>
      Hardware_VcaInfoBar_SW1 = 635,
      Hardware_VcaInfoBar_SW2 = 636,
      Hardware_VcaInfoBar_SW3 = 637,
      Hardware_VcaInfoBar_SW4 = 638,
      Hardware_VcaInfoBar_SW5 = 639,
      Hardware_VcaInfoBar_SW6 = 640,
      Hardware_VcaInfoBar_SW7 = 641,
      Hardware_VcaInfoBar_SW8 = 642,
      Hardware_VcaInfoBar_SW9 = 643,
      Hardware_VcaInfoBar_SW10 = 644,
      Hardware_VcaInfoBar_SW11 = 645,
      Hardware_VcaInfoBar_SW12 = 646,
      Hardware_VcaInfoBar_SW13 = 647,
      Hardware_VcaInfoBar_SW14 = 648,
      Hardware_VcaInfoBar_SW15 = 649,
      Hardware_VcaInfoBar_SW16 = 650,

      Hardware_InfoBar_SW1 = 651,
      Hardware_InfoBar_SW2 = 652,
      Hardware_InfoBar_SW3 = 653,
      Hardware_InfoBar_SW4 = 654,
      Hardware_InfoBar_SW5 = 655,
      Hardware_InfoBar_SW6 = 656,
      Hardware_InfoBar_SW7 = 657,
      Hardware_InfoBar_SW8 = 658,
      Hardware_InfoBar_SW9 = 659,
      Hardware_InfoBar_SW10 = 660,
      Hardware_InfoBar_SW11 = 661,
      Hardware_InfoBar_SW12 = 662,
      Hardware_InfoBar_SW13 = 663,
      Hardware_InfoBar_SW14 = 664,
      Hardware_InfoBar_SW15 = 665,
      Hardware_InfoBar_SW16 = 666,

      Hardware_UserGroups_SW1 = 667,
      Hardware_UserGroups_SW2 = 668,
      Hardware_UserGroups_SW3 = 669,
      Hardware_UserGroups_SW4 = 670,
      Hardware_UserGroups_SW5 = 671,
      Hardware_UserGroups_SW6 = 672,
      Hardware_UserGroups_SW7 = 673,
      Hardware_UserGroups_SW8 = 674,
      Hardware_UserGroups_SW9 = 675,
      Hardware_UserGroups_SW10 = 676,
      Hardware_UserGroups_SW11 = 677,
      Hardware_UserGroups_SW12 = 678,
      Hardware_UserGroups_SW13 = 679,
      Hardware_UserGroups_SW14 = 680,
      Hardware_UserGroups_SW15 = 681,
      Hardware_UserGroups_SW16 = 682,

      /// <summary>
      /// Each multibus bank m (A = 0 .. D = 3) holds 16 switches, so switch k of bank m is 682 +
      /// 16m + k. For example, D SW16 gives 682 + 48 + 16 = 746.
      /// </summary>
      Hardware_MultiBus_A_SW1 = 683,
      Hardware_MultiBus_A_SW2 = 684,
      Hardware_MultiBus_A_SW3 = 685,
      Hardware_MultiBus_A_SW4 = 686,
      Hardware_MultiBus_A_SW5 = 687,
      Hardware_MultiBus_A_SW6 = 688,
      Hardware_MultiBus_A_SW7 = 689,
      Hardware_MultiBus_A_SW8 = 690,
      Hardware_MultiBus_A_SW9 = 691,
      Hardware_MultiBus_A_SW10 = 692,
      Hardware_MultiBus_A_SW11 = 693,
      Hardware_MultiBus_A_SW12 = 694,
      Hardware_MultiBus_A_SW13 = 695,
      Hardware_MultiBus_A_SW14 = 696,
      Hardware_MultiBus_A_SW15 = 697,
      Hardware_MultiBus_A_SW16 = 698,

      Hardware_MultiBus_B_SW1 = 699,
      Hardware_MultiBus_B_SW2 = 700,
      Hardware_MultiBus_B_SW3 = 701,
      Hardware_MultiBus_B_SW4 = 702,
      Hardware_MultiBus_B_SW5 = 703,
      Hardware_MultiBus_B_SW6 = 704,
      Hardware_MultiBus_B_SW7 = 705,
      Hardware_MultiBus_B_SW8 = 706,
      Hardware_MultiBus_B_SW9 = 707,
      Hardware_MultiBus_B_SW10 = 708,
      Hardware_MultiBus_B_SW11 = 709,
      Hardware_MultiBus_B_SW12 = 710,
      Hardware_MultiBus_B_SW13 = 711,
      Hardware_MultiBus_B_SW14 = 712,
      Hardware_MultiBus_B_SW15 = 713,
      Hardware_MultiBus_B_SW16 = 714,

      Hardware_MultiBus_C_SW1 = 715,
      Hardware_MultiBus_C_SW2 = 716,
      Hardware_MultiBus_C_SW3 = 717,
      Hardware_MultiBus_C_SW4 = 718,
      Hardware_MultiBus_C_SW5 = 719,
      Hardware_MultiBus_C_SW6 = 720,
      Hardware_MultiBus_C_SW7 = 721,
      Hardware_MultiBus_C_SW8 = 722,
      Hardware_MultiBus_C_SW9 = 723,
      Hardware_MultiBus_C_SW10 = 724,
      Hardware_MultiBus_C_SW11 = 725,
      Hardware_MultiBus_C_SW12 = 726,
      Hardware_MultiBus_C_SW13 = 727,
      Hardware_MultiBus_C_SW14 = 728,
      Hardware_MultiBus_C_SW15 = 729,
      Hardware_MultiBus_C_SW16 = 730,

      Hardware_MultiBus_D_SW1 = 731,
      Hardware_MultiBus_D_SW2 = 732,
      Hardware_MultiBus_D_SW3 = 733,
      Hardware_MultiBus_D_SW4 = 734,
      Hardware_MultiBus_D_SW5 = 735,
      Hardware_MultiBus_D_SW6 = 736,
      Hardware_MultiBus_D_SW7 = 737,
      Hardware_MultiBus_D_SW8 = 738,
      Hardware_MultiBus_D_SW9 = 739,
      Hardware_MultiBus_D_SW10 = 740,
      Hardware_MultiBus_D_SW11 = 741,
      Hardware_MultiBus_D_SW12 = 742,
      Hardware_MultiBus_D_SW13 = 743,
      Hardware_MultiBus_D_SW14 = 744,
      Hardware_MultiBus_D_SW15 = 745,
      Hardware_MultiBus_D_SW16 = 746,

      /// <summary>
      /// The multibus function switches follow the four banks at 747..755.
      /// </summary>
      Hardware_MultiBus_CollaspedSW = 747,
      Hardware_MultiBus_CopyFromMainSW = 748,
      Hardware_MultiBus_CopyFromBusSW = 749,
      Hardware_MultiBus_PasteSW = 750,
      Hardware_MultiBus_SoloFollowSW = 751,
      Hardware_MultiBus_BusVCASW = 752,
      Hardware_MultiBus_BusGEQSW = 753,
      Hardware_MultiBus_FreqGEQSW = 754,

      Hardware_MultiBus_DoneGEQSW = 755,

      HardwareSocketMapper = 756,

      /// <summary>
      /// The MIDI members follow the message order NoteOff, NoteOn, key aftertouch, control change,
      /// patch change, channel aftertouch, pitch wheel and SysEx, and then two reserved slots,
      /// 757..766.
      /// </summary>
      Hardware_MIDI_NoteOff = 757,
      Hardware_MIDI_NoteOn = 758,
      Hardware_MIDI_KeyAfterTouch = 759,
      Hardware_MIDI_ControlChange = 760,
      Hardware_MIDI_PatchChange = 761,
      Hardware_MIDI_ChannelAfterTouch = 762,
      Hardware_MIDI_PitchWheelChange = 763,
      Hardware_MIDI_SysEx = 764,
      Hardware_MIDI_Reserved1 = 765,
      Hardware_MIDI_Reserved2 = 766,

      /// <summary>
      /// Members continue after this one up to 824, so a loop or range check that stops here leaves
      /// out every identifier from 768 onward.
      /// </summary>
      Hardware_LAST_EVENT = 767,

      Hardware_CDC6432_Events = 768,

      HardwareUPDATE = 769,

      /// <summary>
      /// The four master strips each have On, Solo, Fader and Sel members. On, Solo and Fader step
      /// by 4 (On k = 769 + k, Solo k = 773 + k, Fader k = 777 + k). Sel k = 793 + k sits after the
      /// numpad instead.
      /// </summary>
      Hardware_MasterFaderOn1 = 770,
      Hardware_MasterFaderOn2 = 771,
      Hardware_MasterFaderOn3 = 772,
      Hardware_MasterFaderOn4 = 773,

      Hardware_MasterFaderSolo1 = 774,
      Hardware_MasterFaderSolo2 = 775,
      Hardware_MasterFaderSolo3 = 776,
      Hardware_MasterFaderSolo4 = 777,

      Hardware_MasterFader1 = 778,
      Hardware_MasterFader2 = 779,
      Hardware_MasterFader3 = 780,
      Hardware_MasterFader4 = 781,

      /// <summary>
      /// The numpad identifiers are not in digit order. EX2, 0 and EX1 come first, and digit d for
      /// 1..9 maps to 784 + d. Zero is 783, so an offset computed from HardwareNumpad0 only holds
      /// for 0 itself.
      /// </summary>
      HardwareNumpadEX2 = 782,
      HardwareNumpad0 = 783,
      HardwareNumpadEX1 = 784,
      HardwareNumpad1 = 785,
      HardwareNumpad2 = 786,
      HardwareNumpad3 = 787,
      HardwareNumpad4 = 788,
      HardwareNumpad5 = 789,
      HardwareNumpad6 = 790,
      HardwareNumpad7 = 791,
      HardwareNumpad8 = 792,
      HardwareNumpad9 = 793,

      Hardware_MasterSel1 = 794,
      Hardware_MasterSel2 = 795,
      Hardware_MasterSel3 = 796,
      Hardware_MasterSel4 = 797,

      HardwareISOLATE = 798,

      HardwareOutputLayer9_24 = 799,

      /// <summary>
      /// User layer switches have 10 per side: left k = 799 + k, right k = 809 + k. The set and
      /// option switches follow at 820..824, with UserOptions placed between the left and right set
      /// pairs.
      /// </summary>
      HardwareUserLayerLeft_01 = 800,
      HardwareUserLayerLeft_02 = 801,
      HardwareUserLayerLeft_03 = 802,
      HardwareUserLayerLeft_04 = 803,
      HardwareUserLayerLeft_05 = 804,
      HardwareUserLayerLeft_06 = 805,
      HardwareUserLayerLeft_07 = 806,
      HardwareUserLayerLeft_08 = 807,
      HardwareUserLayerLeft_09 = 808,
      HardwareUserLayerLeft_10 = 809,
      HardwareUserLayerRight_01 = 810,
      HardwareUserLayerRight_02 = 811,
      HardwareUserLayerRight_03 = 812,
      HardwareUserLayerRight_04 = 813,
      HardwareUserLayerRight_05 = 814,
      HardwareUserLayerRight_06 = 815,
      HardwareUserLayerRight_07 = 816,
      HardwareUserLayerRight_08 = 817,
      HardwareUserLayerRight_09 = 818,
      HardwareUserLayerRight_10 = 819,

      /// <summary>
      /// 824 is the highest value in use. The enum's underlying type, ushort, leaves room up to
      /// 65535 for new identifiers appended above it.
      /// </summary>
      HardwareUserLayerLeft_Set1 = 820,
      HardwareUserLayerLeft_Set2 = 821,
      HardwareUserLayerRight_UserOptions = 822,
      HardwareUserLayerRight_Set1 = 823,
      HardwareUserLayerRight_Set2 = 824,


    }; // END ENUM - HardwareEventIds:

    #endregion

  }
}
