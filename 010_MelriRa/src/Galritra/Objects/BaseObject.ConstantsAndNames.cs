/*
 * Gathers BaseObject's static tables: hardware counts and limits, USB GUID strings paired with
 * board thread names, console identity and version text, screen sizes, and long string arrays that
 * name channels, controllers, switches, encoders, display labels and audio sockets. Most members
 * are public static fields with initializers, so they take the values shown when the type
 * initializes, and unless marked readonly or const any code can reassign them later. Many arrays
 * line up by position. The output-channel lists put three mix entries before channel 1, which
 * matches OutputChannelsOffset. The brush, option-colour and layer-colour tables come in groups of
 * equal length that can be read at one index. Every system socket array keeps "UnAssigned" at
 * index 0. The one property, DALRIVIK_Consoletype, reinterprets CDC_Consoletype through an enum
 * cast.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace Galritra.Objects
{
    public partial class BaseObject : System.Windows.Threading.DispatcherObject
    {
        /// <summary>
        /// Max. No of input meter channels
        /// </summary>
        public static int MaxInputMeterChannels = 128;

        /// <summary>
        /// No of talk back channels
        /// </summary>
        public static int MaxTalkBackChannels = 2;
        /// <summary>
        /// Equals the eight entries of AutoMuteGroup. DisplayedMuteNames and MuteControllerNames
        /// list sixteen numbered groups after their two leading entries.
        /// </summary>
        public static int MaxMuteGrps = 8;
        /// <summary>
        /// Sixteen, the same length as the layer-strip switch name arrays such as LayerOnSwNames.
        /// This is a mutable static, so 16 is only its starting value and not a compile-time
        /// constant.
        /// </summary>
        public static int MaxUserButtons = 16;
        /// <summary>
        /// Sixteen units, which lines up with the sixteen L/R pairs of effect names in
        /// SystemInputSocketNames and SystemOutPutSocketNames: 32 entries on each side, with unit n
        /// contributing an L and an R entry.
        /// </summary>
        public static int MaxNumberOfFx = 16; // max. no of FX from FX rack card
        /// <summary>
        /// A per-side count. UserDefButtonsNames lists ten Left entries and then ten Right entries,
        /// so the first right-hand button sits at index 10, which is this value.
        /// </summary>
        public static int MaxUserDefButtons = 10;
        /// <summary>
        /// A per-side count for UserDefButtonsOledNames, which holds five left names and then five
        /// right names. Right OLED n is at index 5 + n − 1; for example, RightUserDefOled3 is at 7.
        /// </summary>
        public static int MaxUserDefOleds = 5;
        /// <summary>
        /// Multiplied by NumberOfMultiChannelSlots this gives the strip span: 16 × 120 = 1920,
        /// which equals the starting MainScreenWidth.
        /// </summary>
        public static int ChannelSlotWidth = 120; //no of pixes
        /// <summary>
        /// Sixteen slots, the same count as the layer fader, layer switch and input OLED name
        /// arrays, so each slot has one name in each of those arrays.
        /// </summary>
        public static int NumberOfMultiChannelSlots = 16;
        /// <summary>
        /// Half of NumberOfMultiChannelSlots (16 / 2 = 8). Both are separate mutable fields, so
        /// assigning one does not update the other.
        /// </summary>
        public static int CentreOfMultiChannelSlots = 8;
        /// <summary>
        /// Equals the twelve entries of LeftEncoderNames and of RightEncoderNames. The upper and
        /// lower encoder arrays hold sixteen each.
        /// </summary>
        public static int NumberofVerticalEncoders = 12;
        /// <summary>
        /// Sixteen groups, matching AutoDelayGroup. DelaygroupControllerNames and
        /// DisplayedDelayGroupNames hold seventeen entries because a controller entry takes index
        /// 0, so group A is at index 1 and group P at index 16.
        /// </summary>
        public static int MaxDelayGroups = 16;
        /// <summary>
        /// Sixteen, matching AutoVcaGroup and the four sixteen-entry brush arrays VCAColour,
        /// VCATextColour, VCANoColour and VCATextNoColour. VcaControllerNames and DisplayedVcaNames
        /// add a controller at index 0, so VCA n is at index n in those two arrays.
        /// </summary>
        public static int MaxVcas = 16;
        public static int MinInputChannels = 0;
        public static int MinOutputChannels = 0;
        /// <summary>
        /// The same sixteen as LayerFaderNames, FaderControllerNames and InputLayerOledNames.
        /// </summary>
        public static int NumberOfLayerFaders = 16;
        /// <summary>
        /// Four, matching the groups of four in MasterFaderNames: four On switches, four Solo
        /// switches and four faders, followed by eight OLED names.
        /// </summary>
        public static int NumberofCentralFaders = 4;
        public static int RightOutputOffset = 13; // The offset where the output channels starts in the ouput rack card
        #region USB_GuidDefines

        /// <summary>
        /// Each board entry below is a pair: a GUID string field followed by its thread-name
        /// string. The GUIDs are plain strings, not Guid values, so nothing checks their format
        /// when the type initializes; a malformed text would only show where it is parsed.
        /// </summary>
        public static string PowerControlSurfaceUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a74";
        public static string PowerControlSurfaceUsbThreadString = "Power Control Board";
        public static string AudioRackUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a71";
        public static string AudioRackUsbThreadString = "Audio Rack";
        public static string CentreSurfaceUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a69";
        public static string CentreSurfaceUsbThreadString = "Centre Board";
        public static string EncoderSurfaceUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a68";
        public static string EncoderSurfaceUsbThreadString = "Encoder Board";
        /// <summary>
        /// The IO rack GUID is followed by a different board's pair. Its own thread string, "AES
        /// Board", is IORackUsbThreadString three lines down, so these pairs go by field name, not
        /// by position.
        /// </summary>
        public static string IORackUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a70";
        public static string WaveskUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a83";
        public static string WavesUsbThreadString = "Waves USB";
        public static string IORackUsbThreadString = "AES Board";
        /// <summary>
        /// LeftFaderSurfaceUsbGiud and RightFaderSurfaceUsbGiud hold identical GUID text. Only
        /// their thread strings, "Left Fader Board" and "Right Fader Board", differ between the two
        /// pairs.
        /// </summary>
        public static string LeftFaderSurfaceUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a66";
        public static string LeftFaderSurfaceUsbThreadString = "Left Fader Board";
        public static string RightFaderSurfaceUsbGiud = "58D07210-27C1-11DD-BD0B-0800200C9a66";
        public static string RightFaderSurfaceUsbThreadString = "Right Fader Board";

        /// <summary>
        /// The CDC6424 fields spell the suffix "Guid" where the older fields spell it "Giud". The
        /// left and right fader GUIDs are again identical text, and their thread strings repeat the
        /// older left and right fader names exactly.
        /// </summary>
        public static string CDC6424LeftFaderSurfaceUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a84";
        public static string CDC6424LeftFaderSurfaceUsbThreadString = "Left Fader Board";
        public static string CDC6424RightFaderSurfaceUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a84";
        public static string CDC6424RightFaderSurfaceUsbThreadString = "Right Fader Board";
        /// <summary>
        /// The master, top control and layer boards each have a GUID text of their own, unlike the
        /// left/right fader pair just above.
        /// </summary>
        public static string CDC6424MasterFaderSurfaceUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a85";
        public static string CDC6424MasterFaderSurfaceUsbThreadString = "Master Fader Board";
        public static string CDC6424ControlSurfaceUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a86";
        public static string CDC6424ControlSurfaceUsbThreadString = "Top Control Board";
        public static string CDC6424LayerSurfaceUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a87";
        public static string CDC6424LayerSurfaceUsbThreadString = "Layer Board";

        /// <summary>
        /// The left and right user-defined button boards share one GUID text, as the fader boards
        /// do; only their thread strings differ.
        /// </summary>
        public static string CDC5UserDefinedButtonsLeftSurfaceUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a88";
        public static string CDC5UserDefinedButtonsLeftSurfaceUsbThreadString = "Left User defined Buttons";
        public static string CDC5UserDefinedButtonsRightSurfaceUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a88";
        public static string CDC5UserDefinedButtonsRightSurfaceUsbThreadString = "Right User defined Buttons";
        /// <summary>
        /// The thread string is the same text as PowerControlSurfaceUsbThreadString, "Power Control
        /// Board", although the two GUID strings differ. The field name repeats "Usb" and must be
        /// referenced that way.
        /// </summary>
        public static string CDC5PowerDistributionBoardUsbGuid = "58D07210-27C1-11DD-BD0B-0800200C9a89";
        public static string CDC5PowerDistributionBoardUsbUsbThreadString = "Power Control Board";
        #endregion
        //*******************************      Constants for Bus numbers in CSD.
        public static int MaxProcessingChannels = 256;                     // The total number of internal processing channles on the csd machine
        /// <summary>
        /// Three mix channels, matching the three entries of SystemMixChannelNames and the three
        /// mix entries that open each 82-entry output name list. OutputChannelsOffset holds the
        /// same 3 as a separate field. MaxProcessingChannels just above is twice
        /// MaxInputDSP_Channels (256 = 2 × 128).
        /// </summary>
        public static int MaxMixChannels = 3;                              // The number of mix channels
        /// <summary>
        /// Starts at zero, so adding it to a bus number leaves the number unchanged until something
        /// assigns a different offset.
        /// </summary>
        public static int GlobalBusOffset = 0;            // The offset for the start of the FPGA busses
        /// <summary>
        /// 128 equals the span named by IpLayerNames: eight layer switches of sixteen channels each
        /// (8 × 16 = 128), the last named for channels 113 to 128.
        /// </summary>
        public static int MaxInputDSP_Channels = 128;
        /// <summary>
        /// MaxInputChannels and MaxListenChannels start at zero, unlike the fixed array sizes
        /// around them (140 input channel names, five listen names). They stay zero unless assigned
        /// at run time.
        /// </summary>
        public static int MaxInputChannels = 0;
        public static int MaxListenChannels = 0;
        public static int NumberOfExtraSlots = 5;                  // extra 5 slots on screen following the input slots for mix busses etc.
        public static int MaxNumberOfVCAOutputs = 70;
        public static int MaxOutputChannels = 56;
        /// <summary>
        /// MaxFpgaBuss starts at zero while TotalFpgaBuss is 64. They are independent mutable
        /// fields, and neither is derived from the other.
        /// </summary>
        public static int MaxFpgaBuss = 0;
        public static int TotalFpgaBuss = 64;

        public static int MonitorOffsett = 0; // The start of the monitor offset from Bus_A

        public static int StartOfInputSlots = 0;

        //*******************************      Constants for console Type

        public static string ConsoletypeString = "";
        /// <summary>
        /// The console identity strings start as "Unknown", the nickname shown and "Normal", with
        /// the type, mode and head-amp strings empty. As public mutable statics they keep these
        /// starting values only until assigned.
        /// </summary>
        public static string ConsoletypeShortString = "Unknown";
        public static string ConsoleNickName = "Galritra CDC";
        public static string ConsoleFunction = "Normal";
        /// <summary>
        /// CurrentConsoleTypes starts as ConsoleTypes.CDC8_DUFF. It is a separate field from
        /// CDC_Consoletype below, which uses another enum and starts unset, and nothing here links
        /// the two.
        /// </summary>
        public static ConsoleTypes CurrentConsoleTypes = ConsoleTypes.CDC8_DUFF;
        public static string ConsoleModeString = "";
        public static string ConsoleHeadAmpString = "";
        //*******************************      Constants for CLoud Parameters
        public static string ET_Address = "";
        /// <summary>
        /// ET_Name, ET_Password and ET_Email, like ET_Address, are public mutable statics that
        /// start empty.
        /// </summary>
        public static string ET_Name = "";
        public static string ET_Password = "";
        public static string ET_Email = "";

        //*******************************      Constants for Galritra Version.

        public static string CDC_VersionDate  = "220112";   // Save Format. Filename to be used af "CDC_C_200611_v5.30.mdf"
        public static string CDC_VersionNumber = "5.32";   // XNN-5 correct 5 ID for CDC 5 // Save Format. Filename to be used af "CDC_C_200611_v5.30.mdf"
        /// <summary>
        /// Starts at CDC_TYPE_NOT_SET. DALRIVIK_Consoletype reads it through an explicit enum cast,
        /// which keeps the underlying integer, so a CDC code maps to whichever
        /// eDALRIVIK_ConsoleType member has the same number. C# allows the cast even when no member
        /// has that number.
        /// </summary>
        public static eCDC_ConsoleType CDC_Consoletype = eCDC_ConsoleType.CDC_TYPE_NOT_SET;
        /// <summary>
        /// The licensed console type under eDALRIVIK_ConsoleType's names; GetConsoleSize sets it,
        /// through CDC_Consoletype.
        /// </summary>
        public static eDALRIVIK_ConsoleType DALRIVIK_Consoletype => (eDALRIVIK_ConsoleType)CDC_Consoletype;

        public static int Max_Safe_data = 26;

        //*******************************      For plugins OLED's to use.

        public static int MainScreenWidth = 1920;
        /// <summary>
        /// Main and primary screen sizes both start at 1920 × 1080, and the central screen at 640 ×
        /// 480. The main and central height fields are spelled "Scren" and must be referenced that
        /// way.
        /// </summary>
        public static int MainScrenHeight = 1080;
        public static int CentralScreenWidth = 640;
        public static int CentralScrenHeight = 480;
        public static int PrimaryScreenWidth = 1920;
        public static int PrimaryScreenHeight = 1080;
        /// <summary>
        /// Console type codes (CentreSurfaceDm.ConsoleType) the user button setup tells apart.
        /// </summary>
        public const byte CONSOLE_CDC8 = 0;
        /// <summary>
        /// The console-type codes (0, 3 and 8) are const bytes, so their values are copied into
        /// each use site at compile time. Any assembly that reads them needs rebuilding if a value
        /// here changes.
        /// </summary>
        public const byte CONSOLE_CentreSurfaceCdc8 = 3;
        public const byte CONSOLE_CentreSurface14 = 8;
        /// <summary>
        /// Command byte that opens a block of meter levels sent to the external meter bridge.
        /// </summary>
        public const byte METERDATA = 0x4d;
        public static int NotificationbarHeight = 23;

        //********************************** Shutdown state
        public static bool ShutDown = false;
        /// <summary>
        /// Private, so only BaseObject's own members can read or set these. The key starts null and
        /// the init flag starts false.
        /// </summary>
        private static string VersionEncryptionKey = null;
        private static bool BaseClassInitOK = false;

        #region Input/Output Socket Names
        /// <summary>
        /// Sixty-four entries. Indices 0–31 are "Not Used", 32–39 are the eight AES inputs 1L to
        /// 4R, 40–55 are Mic In 1 to 16, and 56–63 are "Not Used". Mic In n is therefore at index
        /// 39 + n; for example, Mic In 1 is at 40.
        /// </summary>
        private static string[] CDC5SystemInputSocketNames =
        {
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "AES In 1L",  "AES In 1R",  "AES In 2L",  "AES In 2R",  "AES In 3L",  "AES In 3R",  "AES In 4L",  "AES In 4R",  
            "Mic In 1",  "Mic In 2",  "Mic In 3",  "Mic In 4",  "Mic In 5",  "Mic In 6",  "Mic In 7",  "Mic In 8",  "Mic In 9",  "Mic In 10",  
            "Mic In 11",  "Mic In 12",  "Mic In 13",  "Mic In 14",  "Mic In 15",  "mic In 16",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  
        };

        /// <summary>
        /// Also sixty-four entries, but shifted against the CDC5 table: 0–39 are "Not Used", 40–47
        /// are the AES inputs, 48–55 are Mic In 1 to 8, and 56–63 are "Not Used". Index 40 equals
        /// LocalRackInputOffset, and the sixteen named inputs exactly fill LocalRackMaxInput slots.
        /// </summary>
        private static string[] CDC6SystemInputSocketNames =
        {
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "AES In 1L",  "AES In 1R",  "AES In 2L",  "AES In 2R",  "AES In 3L",  "AES In 3R",  "AES In 4L",  "AES In 4R",  
            "Mic In 1",  "Mic In 2",  "Mic In 3",  "Mic In 4",  "Mic In 5",  "Mic In 6",  "Mic In 7",  "Mic In 8",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
        };

        /// <summary>
        /// Sixty-four entries laid out like the CDC6 input table: 40–47 are AES outputs, 48–55 are
        /// Line Out 1 to 8, 56–57 are Phones L and R, and the rest are "Not Used". A run of
        /// LocalRackMaxOutput (16) slots from LocalRackOutputOffset (40) ends at index 55, so the
        /// two phones entries sit just past it.
        /// </summary>
        private static string[] CDC6SystemOutputSocketNames =
        {
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
            "AES Out 1L",  "AES Out 1R",  "AES Out 2L",  "AES Out 2R",  "AES Out 3L",  "AES Out 3R",  "AES Out 4L",  "AES Out 4R",  
            "Line Out 1",  "Line Out 2",  "Line Out 3",  "Line Out 4",  "Line Out 5",  "Line Out 6",  "Line Out 7",  "Line Out 8",  "Phones L",  "Phones R",  
            "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  "Not Used",  
        };
        #endregion

        #region UI Element Names

        // format of specifying culture is "Culture Code"-"Region Code" so while Culture default is English, en-GB for United Kingdom uses forward slash seperator
        public static CultureInfo CultureNumberFormat = new CultureInfo("en-US");

        // dynamic reconfiguration variables
        public static string STR_CDC_BridgeAddress = "CDC_BridgeAddress";
        /// <summary>
        /// Each of these key strings equals its field name without the STR_ prefix; for example,
        /// STR_CDC_ConsoleFunc holds "CDC_ConsoleFunc". Renaming a field does not change the text
        /// it stores.
        /// </summary>
        public static string STR_CDC_ConsoleFunc = "CDC_ConsoleFunc";
        public static string STR_CDC_Shutdown = "CDC_Shutdown";

        //Folder access
        public static string STR_CCDC_Software = "C:\\CDC_Software";
        /// <summary>
        /// The doubled backslash in these C# literals is a single backslash at run time.
        /// </summary>
        public static string STR_CSoftware_Temp = "C:\\Software_Temp";
        /// <summary>
        /// Three spellings of the same token: a prefix with a trailing underscore, a lower-case
        /// form with a trailing slash, and one with a leading slash. So STR_CDC_Slash + "x" gives
        /// "cdc6/x", and "x" + STR_Slash_CDC gives "x/cdc6".
        /// </summary>
        public static string STR_CDC_ = "CDC6_";
        public static string STR_CDC_Slash = "cdc6/";
        public static string STR_Slash_CDC = "/cdc6";




        /// <summary>
        /// Type objects for state vars
        /// </summary>
        public readonly static string BlockSvTypeString = typeof(StateVarsBlock).ToString();
        /// <summary>
        /// Type.ToString returns the type's full name including its namespace, so each string here
        /// is the namespace-qualified name of one StateVars type, computed once during type
        /// initialization. Being readonly they cannot be reassigned, and they follow any rename or
        /// namespace move of those types on the next build.
        /// </summary>
        public readonly static string ByteSvTypeString = typeof(StateVarsByte).ToString();
        public readonly static string DegreeSvTypeString = typeof(StateVarsDegree).ToString();
        public readonly static string FloatSvTypeString = typeof(StateVarsFloat).ToString();
        public readonly static string FreqSvTypeString = typeof(StateVarsFreq).ToString();
        public readonly static string GainSvTypeString = typeof(StateVarsGain).ToString();
        public readonly static string PercentageSvTypeString = typeof(StateVarsPercentage).ToString();
        public readonly static string QSvTypeString = typeof(StateVarsQ).ToString();
        public readonly static string RatioSvTypeString = typeof(StateVarsRatio).ToString();
        public readonly static string StringSvTypeString = typeof(StateVarsString).ToString();
        public readonly static string SwitchSvTypeString = typeof(StateVarsSwitch).ToString();
        public readonly static string TimeSvTypeString = typeof(StateVarsTime).ToString();

        /// <summary>
        /// These on/off bytes are static readonly rather than const, so callers read the field at
        /// run time instead of having the value copied in at compile time, and nothing can reassign
        /// them after type initialization. Each ON value is 1 and each OFF value is 0.
        /// </summary>
        public readonly static byte Channel_ON = 1;
        public readonly static byte Channel_OFF = 0;
        public readonly static byte Bus_ON = 1;
        public readonly static byte Bus_OFF = 0;
        public readonly static byte Switch_ON = 1;
        public readonly static byte Switch_OFF = 0;
        public static string AudioSyncString = "AudioSyncObj";

        /************************************************************************************************
         * 
         *   UI constant strings
         * 
         * **********************************************************************************************/

        public static ushort[] InputCountRack = { 64, 64, 64, 64, 32, 64, 64, 36, 64, 64, 64 };
        /// <summary>
        /// InputCountRack and OutputCountRack each hold eleven ushort entries that line up by
        /// index. For example, entry 4 gives 32 inputs and 16 outputs, and entry 7 gives 36 and 36.
        /// No entry exceeds 64, the value of ExternRackMaxInput and ExternRackMaxOutput.
        /// </summary>
        public static ushort[] OutputCountRack = { 48, 48, 48, 48, 16, 64, 48, 36, 64, 64, 64 };
        // The number of rack controller IO slots
        public static int AuxRackMaxInput = 3;
        /// <summary>
        /// The aux rack limits are asymmetric: three inputs against seven outputs, both well below
        /// the 64 of an external rack.
        /// </summary>
        public static int AuxRackMaxOutput = 7;

        /// <summary>
        /// The local rack has sixteen slots each way, starting at offset 40. With these values the
        /// local inputs span indices 40 to 55 (40 + 16 − 1), which in CDC6SystemInputSocketNames
        /// run from AES In 1L to Mic In 8.
        /// </summary>
        public static int LocalRackMaxInput = 16;
        public static int LocalRackMaxOutput = 16;
        public static int LocalRackInputOffset = 40;
        public static int LocalRackOutputOffset = 40;

        /// <summary>
        /// External racks allow 64 inputs and 64 outputs, the same values as
        /// MaxNumberOfInputsPerRack and MaxNumberOfOutputsPerRack further down. Those are separate
        /// fields, so changing one set does not change the other.
        /// </summary>
        public static int ExternRackMaxInput = 64;
        public static int ExternRackMaxOutput = 64;

        // IO Rack Card Names


        public static string[] Local_I_O_RackCardNames =
        {
        "Not Fitted", "Unknown Card", "LineIn TRS", "LineOut TRS", "Fx Send", "Fx return", "AES/EBU XLR", "AES/EBU", "Mic XLR", "Line XLR",
        "      ", "      ", "      ", "      ", "      ", "      "
        };

        // Automation Surface Controller names
        public static string[] AutomationControlNames =
        {
            "MenuSwitch", "BackSwitch", "CueSwitch", "StoreSwitch", "LastSwitch",
            "NextSwitch", "UpSwitch", "DownSwitch", "SoloClearSwitch", "CentreTouchScreenName",
            "NumPad0", "NumPad1", "NumPad2", "NumPad3", "NumPad4",
            "NumPad5", "NumPad6", "NumPad7", "NumPad8", "NumPad9",
            "NumPadEX1", "NumPadEX2", "UpdateSwitch", "ExtraLeft_01", "ExtraLeft_02", "ExtraLeft_03",
            "ExtraBottom_01", "ExtraBottom_02", "ExtraBottom_03",
        };

        //Auto Mute Group
        public static string[] AutoMuteGroup =
        {
            "AutoMuteGrp_01", "AutoMuteGrp_02", "AutoMuteGrp_03", "AutoMuteGrp_04", "AutoMuteGrp_05", "AutoMuteGrp_06", "AutoMuteGrp_07", "AutoMuteGrp_08",
        };

        /// <summary>
        /// The eight AutoMuteGrp names above are numbered 01 to 08 with two-digit zero padding, so
        /// index i holds group i + 1. This single string names the group controller itself.
        /// </summary>
        public static string AutoMuteGroupCtl = "AutoMuteGroupCtl";

        // Aes Drv
        public static string AutoAesSettingsName = "AutoAesSettingsCtl";
        public static string AESControllerName = "AESController";

        // Auto Vca group
        public static string[] AutoVcaGroup =
        {
            "AutoVcaGrp_01", "AutoVcaGrp_02", "AutoVcaGrp_03", "AutoVcaGrp_04", "AutoVcaGrp_05", "AutoVcaGrp_06", "AutoVcaGrp_07", "AutoVcaGrp_08",
            "AutoVcaGrp_09", "AutoVcaGrp_10", "AutoVcaGrp_11", "AutoVcaGrp_12", "AutoVcaGrp_13", "AutoVcaGrp_14", "AutoVcaGrp_15", "AutoVcaGrp_16",
        };

        //Auto Delay group
        public static string[] AutoDelayGroup =
        {
            "AutoDelayGrp_01", "AutoDelayGrp_02", "AutoDelayGrp_03", "AutoDelayGrp_04", "AutoDelayGrp_05", "AutoDelayGrp_06", "AutoDelayGrp_07", "AutoDelayGrp_08",
            "AutoDelayGrp_09", "AutoDelayGrp_10", "AutoDelayGrp_11", "AutoDelayGrp_12", "AutoDelayGrp_13", "AutoDelayGrp_14", "AutoDelayGrp_15", "AutoDelayGrp_16",
        };

        // Fader Controller
        public static string[] FaderControllerNames =
        {
            "FaderCtrl_01", "FaderCtrl_02", "FaderCtrl_03", "FaderCtrl_04", "FaderCtrl_05", "FaderCtrl_06", "FaderCtrl_07", "FaderCtrl_08",
            "FaderCtrl_09", "FaderCtrl_10", "FaderCtrl_11", "FaderCtrl_12", "FaderCtrl_13", "FaderCtrl_14", "FaderCtrl_15", "FaderCtrl_16",
        };

        // Centre Screen Surface Controller  Names
        public static string CentreSurfaceName = "CentreSurface";

        // Displayed Output Channel Names
        public static string[] DislayedLCROutputBusNames =
        {
            "Mix  L", "Mix  R", "Mix  C", "Mix  s"
        };

        // Displayed Input Main Channel Names
        public static string[] DisplayedInputChannelMainNames =
        {
            "CH  1", "CH  2",  "CH  3",  "CH  4",  "CH  5",  "CH  6",  "CH  7",  "CH  8",  "CH   9", "CH  10",  "CH  11",  "CH  12",  "CH  13",  "CH  14",  "CH  15",  "CH  16",  "CH  17",  "CH  18",  "CH  19",  "CH  20",
            "CH  21", "CH  22",  "CH  23",  "CH  24",  "CH  25",  "CH  26",  "CH  27",  "CH  28",  "CH  29", "CH  30",  "CH  31",  "CH  32",  "CH  33",  "CH  34",  "CH  35",  "CH  36",  "CH  37",  "CH  38",  "CH  39",  "CH  40",
            "CH  41", "CH  42",  "CH  43",  "CH  44",  "CH  45",  "CH  46",  "CH  47",  "CH  48",  "CH  49", "CH  50",  "CH  51",  "CH  52",  "CH  53",  "CH  54",  "CH  55",  "CH  56",  "CH  57",  "CH  58",  "CH  59",  "CH  60",
            "CH  61", "CH  62",  "CH  63",  "CH  64",  "CH  65",  "CH  66",  "CH  67",  "CH  68",  "CH  69", "CH  70",  "CH  71",  "CH  72",  "CH  73",  "CH  74",  "CH  75",  "CH  76",  "CH  77",  "CH  78",  "CH  79",  "CH  80",
            "CH  81", "CH  82",  "CH  83",  "CH  84",  "CH  85",  "CH  86",  "CH  87",  "CH  88",  "CH  89", "CH  90",  "CH  91",  "CH  92",  "CH  93",  "CH  94",  "CH  95",  "CH  96",  "CH  97",  "CH  98",  "CH  99",  "CH 100",
            "CH 101", "CH 102", "CH 103", "CH 104", "CH 105", "CH 106", "CH 107", "CH 108", "CH 109", "CH 110", "CH 111", "CH 112", "CH 113", "CH 114", "CH 115", "CH 116", "CH 117", "CH 118", "CH 119", "CH 120",
            "CH 121", "CH 122", "CH 123", "CH 124", "CH 125", "CH 126", "CH 127", "CH 128", "CH 129", "CH 130", "CH 131", "CH 132", "CH 133", "CH 134", "CH 135", "CH 136", "CH 137", "CH 138", "CH 139", "CH 140"
        };

        /// <summary>
        /// Five listen labels, in the same positions as SystemListenChannelNames and
        /// DiplayedMonitorNames: left, right, the third monitor feed, then phones left and right.
        /// </summary>
        public static string[] DisplayedListenChannelNames =
        {
            "Listen L", "Listen R", "Listen W", "Phones L", "Phones R"
        };

        /// <summary>
        /// Eighteen labels. The controller and setup entries take indices 0 and 1, so Mute n is at
        /// index n + 1. MuteControllerNames has the same layout, so one index names both the label
        /// and the controller; for example, Mute 05 and MuteGrp_05 are both at 6.
        /// </summary>
        public static string[] DisplayedMuteNames =
        {
            "Mute Controller", "MuteSetup", "Mute 01", "Mute 02", "Mute 03", "Mute 04", "Mute 05", "Mute 06","Mute 07", "Mute 08", "Mute 09", "Mute 10",
            "Mute 11","Mute 12","Mute 13","Mute 14","Mute 15","Mute 16",
        };

        // Displayed Output Channel Names
        public static string[] DisplayedOutputBusNames =
        {
            "Bus   1", "Bus   2", "Bus   3", "Bus   4", "Bus   5", "Bus   6", "Bus   7", "Bus   8", "Bus   9", "Bus  10", "Bus  11", "Bus  12", "Bus  13", "Bus  14", "Bus  15", "Bus  16", "Bus  17", "Bus  18", "Bus  19", "Bus  20",
            "Bus  21", "Bus  22", "Bus  23", "Bus  24", "Bus  25", "Bus  26", "Bus  27", "Bus  28", "Bus  29", "Bus  30", "Bus  31", "Bus  32", "Bus  33", "Bus  34", "Bus  35", "Bus  36", "Bus  37", "Bus  38", "Bus  39", "Bus  40",
            "Bus  41", "Bus  42", "Bus  43", "Bus  44", "Bus  45", "Bus  46", "Bus  47", "Bus  48", "Bus  49", "Bus  50", "Bus  51", "Bus  52", "Bus  53", "Bus  54", "Bus  55", "Bus  56", "Bus  57", "Bus  58", "Bus  59", "Bus  60",
            "Bus  61", "Bus  62", "Bus  63", "Bus  64", "Bus  65", "Bus  66", "Bus  67", "Bus  68", "Bus  69", "Bus  70", "Bus  71", "Bus  72", "Bus  73", "Bus  74", "Bus  75", "Bus  76", "Bus  77", "Bus  78", "Bus  79", "Bus  80"
        };

        // Displayed VCA  Names
        public static string[] DisplayedVcaNames =
        {
           "Vca Controller", "VCA 01", "VCA 02", "VCA 03", "VCA 04", "VCA 05", "VCA 06" , "VCA 07", "VCA 08", "VCA 09", "VCA 10",
            "VCA 11", "VCA 12", "VCA 13", "VCA 14", "VCA 15", "VCA 16",
        };

        /// <summary>
        /// Seventeen labels, with the controller at index 0 and groups lettered A to P at indices 1
        /// to 16. DelaygroupControllerNames uses the same positions.
        /// </summary>
        public static string[] DisplayedDelayGroupNames =
        {
            "DG Controller", "Delay Grp A", "Delay Grp B", "Delay Grp C", "Delay Grp D", "Delay Grp  E", "Delay Grp F", "Delay Grp G", "Delay Grp H", "Delay Grp I", "Delay Grp J",
            "Delay Grp K", "Delay Grp L", "Delay Grp  M", "Delay Grp N", "Delay Grp O","Delay Grp P",
        };

        /// <summary>
        /// Extension Rack Names
        /// </summary>
        public static string[] ExtensionRackInputs =
        {
            "ExtRack_In_1", "ExtRack_In_2", "ExtRack_In_3", "ExtRack_In_4", "ExtRack_In_5", "ExtRack_In_6", "ExtRack_In_7", "ExtRack_In_8"
        };
        /// <summary>
        /// Eight inputs and eight outputs, numbered from 1, so index i names socket i + 1.
        /// </summary>
        public static string[] ExtensionRackOutputs =
        {
            "ExtRack_Out_1", "ExtRack_Out_2", "ExtRack_Out_3", "ExtRack_Out_4", "ExtRack_Out_5", "ExtRack_Out_6", "ExtRack_Out_7", "ExtRack_Out_8"
        };

        /// <summary>
        /// These offsets are that used for mapping the encoder buttons Rotary 1-12
        /// </summary>
        public static ushort[,] FreqBandMapRefMinMax =
        {
            { 10, 400}, { 20, 200},{60, 600}, {400, 4000}, {1500, 20000}, {1180, 20000},
        };

        // GPIO Controller
        public static string GPIOControllerName = "GPIOController"; // Global IO box GPIO control

        // Input Channel Output Bus Controller Names
        // Input Bus Controller Names
        public static string[] InputChannelBusCltrNames =
            {
           "InputChannelBusCtrl_CH001", "InputChannelBusCtrl_CH002", "InputChannelBusCtrl_CH003", "InputChannelBusCtrl_CH004", "InputChannelBusCtrl_CH005", "InputChannelBusCtrl_CH006", "InputChannelBusCtrl_CH007", "InputChannelBusCtrl_CH008",
           "InputChannelBusCtrl_CH009", "InputChannelBusCtrl_CH010", "InputChannelBusCtrl_CH011", "InputChannelBusCtrl_CH012", "InputChannelBusCtrl_CH013", "InputChannelBusCtrl_CH014", "InputChannelBusCtrl_CH015", "InputChannelBusCtrl_CH016",
           "InputChannelBusCtrl_CH017", "InputChannelBusCtrl_CH018", "InputChannelBusCtrl_CH019", "InputChannelBusCtrl_CH020", "InputChannelBusCtrl_CH021", "InputChannelBusCtrl_CH022", "InputChannelBusCtrl_CH023", "InputChannelBusCtrl_CH024",
           "InputChannelBusCtrl_CH025", "InputChannelBusCtrl_CH026", "InputChannelBusCtrl_CH027", "InputChannelBusCtrl_CH028", "InputChannelBusCtrl_CH029", "InputChannelBusCtrl_CH030", "InputChannelBusCtrl_CH031", "InputChannelBusCtrl_CH032",
           "InputChannelBusCtrl_CH033", "InputChannelBusCtrl_CH034", "InputChannelBusCtrl_CH035", "InputChannelBusCtrl_CH036", "InputChannelBusCtrl_CH037", "InputChannelBusCtrl_CH038", "InputChannelBusCtrl_CH039", "InputChannelBusCtrl_CH040",
           "InputChannelBusCtrl_CH041", "InputChannelBusCtrl_CH042", "InputChannelBusCtrl_CH043", "InputChannelBusCtrl_CH044", "InputChannelBusCtrl_CH045", "InputChannelBusCtrl_CH046", "InputChannelBusCtrl_CH047", "InputChannelBusCtrl_CH048",
           "InputChannelBusCtrl_CH049", "InputChannelBusCtrl_CH050", "InputChannelBusCtrl_CH051", "InputChannelBusCtrl_CH052", "InputChannelBusCtrl_CH053", "InputChannelBusCtrl_CH054", "InputChannelBusCtrl_CH055", "InputChannelBusCtrl_CH056",
           "InputChannelBusCtrl_CH057", "InputChannelBusCtrl_CH058", "InputChannelBusCtrl_CH059", "InputChannelBusCtrl_CH060", "InputChannelBusCtrl_CH061", "InputChannelBusCtrl_CH062", "InputChannelBusCtrl_CH063", "InputChannelBusCtrl_CH064",
           "InputChannelBusCtrl_CH065", "InputChannelBusCtrl_CH066", "InputChannelBusCtrl_CH067", "InputChannelBusCtrl_CH068", "InputChannelBusCtrl_CH069", "InputChannelBusCtrl_CH070", "InputChannelBusCtrl_CH071", "InputChannelBusCtrl_CH072",
           "InputChannelBusCtrl_CH073", "InputChannelBusCtrl_CH074", "InputChannelBusCtrl_CH075", "InputChannelBusCtrl_CH076", "InputChannelBusCtrl_CH077", "InputChannelBusCtrl_CH078", "InputChannelBusCtrl_CH079", "InputChannelBusCtrl_CH080",
           "InputChannelBusCtrl_CH081", "InputChannelBusCtrl_CH082", "InputChannelBusCtrl_CH083", "InputChannelBusCtrl_CH084", "InputChannelBusCtrl_CH085", "InputChannelBusCtrl_CH086", "InputChannelBusCtrl_CH087", "InputChannelBusCtrl_CH088",
           "InputChannelBusCtrl_CH089", "InputChannelBusCtrl_CH090", "InputChannelBusCtrl_CH091", "InputChannelBusCtrl_CH092", "InputChannelBusCtrl_CH093", "InputChannelBusCtrl_CH094", "InputChannelBusCtrl_CH095", "InputChannelBusCtrl_CH096",
           "InputChannelBusCtrl_CH097", "InputChannelBusCtrl_CH098", "InputChannelBusCtrl_CH099", "InputChannelBusCtrl_CH100", "InputChannelBusCtrl_CH101", "InputChannelBusCtrl_CH102", "InputChannelBusCtrl_CH103", "InputChannelBusCtrl_CH104",
           "InputChannelBusCtrl_CH105", "InputChannelBusCtrl_CH106", "InputChannelBusCtrl_CH107", "InputChannelBusCtrl_CH108", "InputChannelBusCtrl_CH109", "InputChannelBusCtrl_CH110", "InputChannelBusCtrl_CH111", "InputChannelBusCtrl_CH112",
           "InputChannelBusCtrl_CH113", "InputChannelBusCtrl_CH114", "InputChannelBusCtrl_CH115", "InputChannelBusCtrl_CH116", "InputChannelBusCtrl_CH117", "InputChannelBusCtrl_CH118", "InputChannelBusCtrl_CH119", "InputChannelBusCtrl_CH120",
           "InputChannelBusCtrl_CH121", "InputChannelBusCtrl_CH122", "InputChannelBusCtrl_CH123", "InputChannelBusCtrl_CH124", "InputChannelBusCtrl_CH125", "InputChannelBusCtrl_CH126", "InputChannelBusCtrl_CH127", "InputChannelBusCtrl_CH128",
           "InputChannelBusCtrl_CH129", "InputChannelBusCtrl_CH130", "InputChannelBusCtrl_CH131", "InputChannelBusCtrl_CH132", "InputChannelBusCtrl_CH133", "InputChannelBusCtrl_CH134", "InputChannelBusCtrl_CH135", "InputChannelBusCtrl_CH136",
           "InputChannelBusCtrl_CH137", "InputChannelBusCtrl_CH138", "InputChannelBusCtrl_CH139", "InputChannelBusCtrl_CH140"
             };

        // Input Channel Controller Names
        public static string[] InputChannelCltrNames =
        {
           "InputChannelCtrl_CH001", "InputChannelCtrl_CH002", "InputChannelCtrl_CH003", "InputChannelCtrl_CH004", "InputChannelCtrl_CH005", "InputChannelCtrl_CH006", "InputChannelCtrl_CH007", "InputChannelCtrl_CH008",
           "InputChannelCtrl_CH009", "InputChannelCtrl_CH010", "InputChannelCtrl_CH011", "InputChannelCtrl_CH012", "InputChannelCtrl_CH013", "InputChannelCtrl_CH014", "InputChannelCtrl_CH015", "InputChannelCtrl_CH016",
           "InputChannelCtrl_CH017", "InputChannelCtrl_CH018", "InputChannelCtrl_CH019", "InputChannelCtrl_CH020", "InputChannelCtrl_CH021", "InputChannelCtrl_CH022", "InputChannelCtrl_CH023", "InputChannelCtrl_CH024",
           "InputChannelCtrl_CH025", "InputChannelCtrl_CH026", "InputChannelCtrl_CH027", "InputChannelCtrl_CH028", "InputChannelCtrl_CH029", "InputChannelCtrl_CH030", "InputChannelCtrl_CH031", "InputChannelCtrl_CH032",
           "InputChannelCtrl_CH033", "InputChannelCtrl_CH034", "InputChannelCtrl_CH035", "InputChannelCtrl_CH036", "InputChannelCtrl_CH037", "InputChannelCtrl_CH038", "InputChannelCtrl_CH039", "InputChannelCtrl_CH040",
           "InputChannelCtrl_CH041", "InputChannelCtrl_CH042", "InputChannelCtrl_CH043", "InputChannelCtrl_CH044", "InputChannelCtrl_CH045", "InputChannelCtrl_CH046", "InputChannelCtrl_CH047", "InputChannelCtrl_CH048",
           "InputChannelCtrl_CH049", "InputChannelCtrl_CH050", "InputChannelCtrl_CH051", "InputChannelCtrl_CH052", "InputChannelCtrl_CH053", "InputChannelCtrl_CH054", "InputChannelCtrl_CH055", "InputChannelCtrl_CH056",
           "InputChannelCtrl_CH057", "InputChannelCtrl_CH058", "InputChannelCtrl_CH059", "InputChannelCtrl_CH060", "InputChannelCtrl_CH061", "InputChannelCtrl_CH062", "InputChannelCtrl_CH063", "InputChannelCtrl_CH064",
           "InputChannelCtrl_CH065", "InputChannelCtrl_CH066", "InputChannelCtrl_CH067", "InputChannelCtrl_CH068", "InputChannelCtrl_CH069", "InputChannelCtrl_CH070", "InputChannelCtrl_CH071", "InputChannelCtrl_CH072",
           "InputChannelCtrl_CH073", "InputChannelCtrl_CH074", "InputChannelCtrl_CH075", "InputChannelCtrl_CH076", "InputChannelCtrl_CH077", "InputChannelCtrl_CH078", "InputChannelCtrl_CH079", "InputChannelCtrl_CH080",
           "InputChannelCtrl_CH081", "InputChannelCtrl_CH082", "InputChannelCtrl_CH083", "InputChannelCtrl_CH084", "InputChannelCtrl_CH085", "InputChannelCtrl_CH086", "InputChannelCtrl_CH087", "InputChannelCtrl_CH088",
           "InputChannelCtrl_CH089", "InputChannelCtrl_CH090", "InputChannelCtrl_CH091", "InputChannelCtrl_CH092", "InputChannelCtrl_CH093", "InputChannelCtrl_CH094", "InputChannelCtrl_CH095", "InputChannelCtrl_CH096",
           "InputChannelCtrl_CH097", "InputChannelCtrl_CH098", "InputChannelCtrl_CH099", "InputChannelCtrl_CH100", "InputChannelCtrl_CH101", "InputChannelCtrl_CH102", "InputChannelCtrl_CH103", "InputChannelCtrl_CH104",
           "InputChannelCtrl_CH105", "InputChannelCtrl_CH106", "InputChannelCtrl_CH107", "InputChannelCtrl_CH108", "InputChannelCtrl_CH109", "InputChannelCtrl_CH110", "InputChannelCtrl_CH111", "InputChannelCtrl_CH112",
           "InputChannelCtrl_CH113", "InputChannelCtrl_CH114", "InputChannelCtrl_CH115", "InputChannelCtrl_CH116", "InputChannelCtrl_CH117", "InputChannelCtrl_CH118", "InputChannelCtrl_CH119", "InputChannelCtrl_CH120",
           "InputChannelCtrl_CH121", "InputChannelCtrl_CH122", "InputChannelCtrl_CH123", "InputChannelCtrl_CH124", "InputChannelCtrl_CH125", "InputChannelCtrl_CH126", "InputChannelCtrl_CH127", "InputChannelCtrl_CH128",
           "InputChannelCtrl_CH129", "InputChannelCtrl_CH130", "InputChannelCtrl_CH131", "InputChannelCtrl_CH132", "InputChannelCtrl_CH133", "InputChannelCtrl_CH134", "InputChannelCtrl_CH135", "InputChannelCtrl_CH136",
           "InputChannelCtrl_CH137", "InputChannelCtrl_CH138", "InputChannelCtrl_CH139", "InputChannelCtrl_CH140"
        };


        // Ip Bus Controller Names

        public static string[] InputChannelIpBusCltrNames =
            {
           "IpBusAutoCtrl_CH001", "IpBusAutoCtrl_CH002", "IpBusAutoCtrl_CH003", "IpBusAutoCtrl_CH004", "IpBusAutoCtrl_CH005", "IpBusAutoCtrl_CH006", "IpBusAutoCtrl_CH007", "IpBusAutoCtrl_CH008",
           "IpBusAutoCtrl_CH009", "IpBusAutoCtrl_CH010", "IpBusAutoCtrl_CH011", "IpBusAutoCtrl_CH012", "IpBusAutoCtrl_CH013", "IpBusAutoCtrl_CH014", "IpBusAutoCtrl_CH015", "IpBusAutoCtrl_CH016",
           "IpBusAutoCtrl_CH017", "IpBusAutoCtrl_CH018", "IpBusAutoCtrl_CH019", "IpBusAutoCtrl_CH020", "IpBusAutoCtrl_CH021", "IpBusAutoCtrl_CH022", "IpBusAutoCtrl_CH023", "IpBusAutoCtrl_CH024",
           "IpBusAutoCtrl_CH025", "IpBusAutoCtrl_CH026", "IpBusAutoCtrl_CH027", "IpBusAutoCtrl_CH028", "IpBusAutoCtrl_CH029", "IpBusAutoCtrl_CH030", "IpBusAutoCtrl_CH031", "IpBusAutoCtrl_CH032",
           "IpBusAutoCtrl_CH033", "IpBusAutoCtrl_CH034", "IpBusAutoCtrl_CH035", "IpBusAutoCtrl_CH036", "IpBusAutoCtrl_CH037", "IpBusAutoCtrl_CH038", "IpBusAutoCtrl_CH039", "IpBusAutoCtrl_CH040",
           "IpBusAutoCtrl_CH041", "IpBusAutoCtrl_CH042", "IpBusAutoCtrl_CH043", "IpBusAutoCtrl_CH044", "IpBusAutoCtrl_CH045", "IpBusAutoCtrl_CH046", "IpBusAutoCtrl_CH047", "IpBusAutoCtrl_CH048",
           "IpBusAutoCtrl_CH049", "IpBusAutoCtrl_CH050", "IpBusAutoCtrl_CH051", "IpBusAutoCtrl_CH052", "IpBusAutoCtrl_CH053", "IpBusAutoCtrl_CH054", "IpBusAutoCtrl_CH055", "IpBusAutoCtrl_CH056",
           "IpBusAutoCtrl_CH057", "IpBusAutoCtrl_CH058", "IpBusAutoCtrl_CH059", "IpBusAutoCtrl_CH060", "IpBusAutoCtrl_CH061", "IpBusAutoCtrl_CH062", "IpBusAutoCtrl_CH063", "IpBusAutoCtrl_CH064",
           "IpBusAutoCtrl_CH065", "IpBusAutoCtrl_CH066", "IpBusAutoCtrl_CH067", "IpBusAutoCtrl_CH068", "IpBusAutoCtrl_CH069", "IpBusAutoCtrl_CH070", "IpBusAutoCtrl_CH071", "IpBusAutoCtrl_CH072",
           "IpBusAutoCtrl_CH073", "IpBusAutoCtrl_CH074", "IpBusAutoCtrl_CH075", "IpBusAutoCtrl_CH076", "IpBusAutoCtrl_CH077", "IpBusAutoCtrl_CH078", "IpBusAutoCtrl_CH079", "IpBusAutoCtrl_CH080",
           "IpBusAutoCtrl_CH081", "IpBusAutoCtrl_CH082", "IpBusAutoCtrl_CH083", "IpBusAutoCtrl_CH084", "IpBusAutoCtrl_CH085", "IpBusAutoCtrl_CH086", "IpBusAutoCtrl_CH087", "IpBusAutoCtrl_CH088",
           "IpBusAutoCtrl_CH089", "IpBusAutoCtrl_CH090", "IpBusAutoCtrl_CH091", "IpBusAutoCtrl_CH092", "IpBusAutoCtrl_CH093", "IpBusAutoCtrl_CH094", "IpBusAutoCtrl_CH095", "IpBusAutoCtrl_CH096",
           "IpBusAutoCtrl_CH097", "IpBusAutoCtrl_CH098", "IpBusAutoCtrl_CH099", "IpBusAutoCtrl_CH100", "IpBusAutoCtrl_CH101", "IpBusAutoCtrl_CH102", "IpBusAutoCtrl_CH103", "IpBusAutoCtrl_CH104",
           "IpBusAutoCtrl_CH105", "IpBusAutoCtrl_CH106", "IpBusAutoCtrl_CH107", "IpBusAutoCtrl_CH108", "IpBusAutoCtrl_CH109", "IpBusAutoCtrl_CH110", "IpBusAutoCtrl_CH111", "IpBusAutoCtrl_CH112",
           "IpBusAutoCtrl_CH113", "IpBusAutoCtrl_CH114", "IpBusAutoCtrl_CH115", "IpBusAutoCtrl_CH116", "IpBusAutoCtrl_CH117", "IpBusAutoCtrl_CH118", "IpBusAutoCtrl_CH119", "IpBusAutoCtrl_CH120",
           "IpBusAutoCtrl_CH121", "IpBusAutoCtrl_CH122", "IpBusAutoCtrl_CH123", "IpBusAutoCtrl_CH124", "IpBusAutoCtrl_CH125", "IpBusAutoCtrl_CH126", "IpBusAutoCtrl_CH127", "IpBusAutoCtrl_CH128",
           "IpBusAutoCtrl_CH129", "IpBusAutoCtrl_CH130", "IpBusAutoCtrl_CH131", "IpBusAutoCtrl_CH132", "IpBusAutoCtrl_CH133", "IpBusAutoCtrl_CH134", "IpBusAutoCtrl_CH135", "IpBusAutoCtrl_CH136",
           "IpBusAutoCtrl_CH137", "IpBusAutoCtrl_CH138", "IpBusAutoCtrl_CH139", "IpBusAutoCtrl_CH140"
            };


        //Dyn
        public static string[] InputChannelIpDynCltrNames =
            {
           "IpDynAutoCtrl_CH001", "IpDynAutoCtrl_CH002", "IpDynAutoCtrl_CH003", "IpDynAutoCtrl_CH004", "IpDynAutoCtrl_CH005", "IpDynAutoCtrl_CH006", "IpDynAutoCtrl_CH007", "IpDynAutoCtrl_CH008",
           "IpDynAutoCtrl_CH009", "IpDynAutoCtrl_CH010", "IpDynAutoCtrl_CH011", "IpDynAutoCtrl_CH012", "IpDynAutoCtrl_CH013", "IpDynAutoCtrl_CH014", "IpDynAutoCtrl_CH015", "IpDynAutoCtrl_CH016",
           "IpDynAutoCtrl_CH017", "IpDynAutoCtrl_CH018", "IpDynAutoCtrl_CH019", "IpDynAutoCtrl_CH020", "IpDynAutoCtrl_CH021", "IpDynAutoCtrl_CH022", "IpDynAutoCtrl_CH023", "IpDynAutoCtrl_CH024",
           "IpDynAutoCtrl_CH025", "IpDynAutoCtrl_CH026", "IpDynAutoCtrl_CH027", "IpDynAutoCtrl_CH028", "IpDynAutoCtrl_CH029", "IpDynAutoCtrl_CH030", "IpDynAutoCtrl_CH031", "IpDynAutoCtrl_CH032",
           "IpDynAutoCtrl_CH033", "IpDynAutoCtrl_CH034", "IpDynAutoCtrl_CH035", "IpDynAutoCtrl_CH036", "IpDynAutoCtrl_CH037", "IpDynAutoCtrl_CH038", "IpDynAutoCtrl_CH039", "IpDynAutoCtrl_CH040",
           "IpDynAutoCtrl_CH041", "IpDynAutoCtrl_CH042", "IpDynAutoCtrl_CH043", "IpDynAutoCtrl_CH044", "IpDynAutoCtrl_CH045", "IpDynAutoCtrl_CH046", "IpDynAutoCtrl_CH047", "IpDynAutoCtrl_CH048",
           "IpDynAutoCtrl_CH049", "IpDynAutoCtrl_CH050", "IpDynAutoCtrl_CH051", "IpDynAutoCtrl_CH052", "IpDynAutoCtrl_CH053", "IpDynAutoCtrl_CH054", "IpDynAutoCtrl_CH055", "IpDynAutoCtrl_CH056",
           "IpDynAutoCtrl_CH057", "IpDynAutoCtrl_CH058", "IpDynAutoCtrl_CH059", "IpDynAutoCtrl_CH060", "IpDynAutoCtrl_CH061", "IpDynAutoCtrl_CH062", "IpDynAutoCtrl_CH063", "IpDynAutoCtrl_CH064",
           "IpDynAutoCtrl_CH065", "IpDynAutoCtrl_CH066", "IpDynAutoCtrl_CH067", "IpDynAutoCtrl_CH068", "IpDynAutoCtrl_CH069", "IpDynAutoCtrl_CH070", "IpDynAutoCtrl_CH071", "IpDynAutoCtrl_CH072",
           "IpDynAutoCtrl_CH073", "IpDynAutoCtrl_CH074", "IpDynAutoCtrl_CH075", "IpDynAutoCtrl_CH076", "IpDynAutoCtrl_CH077", "IpDynAutoCtrl_CH078", "IpDynAutoCtrl_CH079", "IpDynAutoCtrl_CH080",
           "IpDynAutoCtrl_CH081", "IpDynAutoCtrl_CH082", "IpDynAutoCtrl_CH083", "IpDynAutoCtrl_CH084", "IpDynAutoCtrl_CH085", "IpDynAutoCtrl_CH086", "IpDynAutoCtrl_CH087", "IpDynAutoCtrl_CH088",
           "IpDynAutoCtrl_CH089", "IpDynAutoCtrl_CH090", "IpDynAutoCtrl_CH091", "IpDynAutoCtrl_CH092", "IpDynAutoCtrl_CH093", "IpDynAutoCtrl_CH094", "IpDynAutoCtrl_CH095", "IpDynAutoCtrl_CH096",
           "IpDynAutoCtrl_CH097", "IpDynAutoCtrl_CH098", "IpDynAutoCtrl_CH099", "IpDynAutoCtrl_CH100", "IpDynAutoCtrl_CH101", "IpDynAutoCtrl_CH102", "IpDynAutoCtrl_CH103", "IpDynAutoCtrl_CH104",
           "IpDynAutoCtrl_CH105", "IpDynAutoCtrl_CH106", "IpDynAutoCtrl_CH107", "IpDynAutoCtrl_CH108", "IpDynAutoCtrl_CH109", "IpDynAutoCtrl_CH110", "IpDynAutoCtrl_CH111", "IpDynAutoCtrl_CH112",
           "IpDynAutoCtrl_CH113", "IpDynAutoCtrl_CH114", "IpDynAutoCtrl_CH115", "IpDynAutoCtrl_CH116", "IpDynAutoCtrl_CH117", "IpDynAutoCtrl_CH118", "IpDynAutoCtrl_CH119", "IpDynAutoCtrl_CH120",
           "IpDynAutoCtrl_CH121", "IpDynAutoCtrl_CH122", "IpDynAutoCtrl_CH123", "IpDynAutoCtrl_CH124", "IpDynAutoCtrl_CH125", "IpDynAutoCtrl_CH126", "IpDynAutoCtrl_CH127", "IpDynAutoCtrl_CH128",
           "IpDynAutoCtrl_CH129", "IpDynAutoCtrl_CH130", "IpDynAutoCtrl_CH131", "IpDynAutoCtrl_CH132", "IpDynAutoCtrl_CH133", "IpDynAutoCtrl_CH134", "IpDynAutoCtrl_CH135", "IpDynAutoCtrl_CH136",
           "IpDynAutoCtrl_CH137", "IpDynAutoCtrl_CH138", "IpDynAutoCtrl_CH139", "IpDynAutoCtrl_CH140"
             };

        //Auto Eq
        public static string[] InputChannelIpEqCltrNames =
            {
           "IpEQAutoCtrl_CH001", "IpEQAutoCtrl_CH002", "IpEQAutoCtrl_CH003", "IpEQAutoCtrl_CH004", "IpEQAutoCtrl_CH005", "IpEQAutoCtrl_CH006", "IpEQAutoCtrl_CH007", "IpEQAutoCtrl_CH008",
           "IpEQAutoCtrl_CH009", "IpEQAutoCtrl_CH010", "IpEQAutoCtrl_CH011", "IpEQAutoCtrl_CH012", "IpEQAutoCtrl_CH013", "IpEQAutoCtrl_CH014", "IpEQAutoCtrl_CH015", "IpEQAutoCtrl_CH016",
           "IpEQAutoCtrl_CH017", "IpEQAutoCtrl_CH018", "IpEQAutoCtrl_CH019", "IpEQAutoCtrl_CH020", "IpEQAutoCtrl_CH021", "IpEQAutoCtrl_CH022", "IpEQAutoCtrl_CH023", "IpEQAutoCtrl_CH024",
           "IpEQAutoCtrl_CH025", "IpEQAutoCtrl_CH026", "IpEQAutoCtrl_CH027", "IpEQAutoCtrl_CH028", "IpEQAutoCtrl_CH029", "IpEQAutoCtrl_CH030", "IpEQAutoCtrl_CH031", "IpEQAutoCtrl_CH032",
           "IpEQAutoCtrl_CH033", "IpEQAutoCtrl_CH034", "IpEQAutoCtrl_CH035", "IpEQAutoCtrl_CH036", "IpEQAutoCtrl_CH037", "IpEQAutoCtrl_CH038", "IpEQAutoCtrl_CH039", "IpEQAutoCtrl_CH040",
           "IpEQAutoCtrl_CH041", "IpEQAutoCtrl_CH042", "IpEQAutoCtrl_CH043", "IpEQAutoCtrl_CH044", "IpEQAutoCtrl_CH045", "IpEQAutoCtrl_CH046", "IpEQAutoCtrl_CH047", "IpEQAutoCtrl_CH048",
           "IpEQAutoCtrl_CH049", "IpEQAutoCtrl_CH050", "IpEQAutoCtrl_CH051", "IpEQAutoCtrl_CH052", "IpEQAutoCtrl_CH053", "IpEQAutoCtrl_CH054", "IpEQAutoCtrl_CH055", "IpEQAutoCtrl_CH056",
           "IpEQAutoCtrl_CH057", "IpEQAutoCtrl_CH058", "IpEQAutoCtrl_CH059", "IpEQAutoCtrl_CH060", "IpEQAutoCtrl_CH061", "IpEQAutoCtrl_CH062", "IpEQAutoCtrl_CH063", "IpEQAutoCtrl_CH064",
           "IpEQAutoCtrl_CH065", "IpEQAutoCtrl_CH066", "IpEQAutoCtrl_CH067", "IpEQAutoCtrl_CH068", "IpEQAutoCtrl_CH069", "IpEQAutoCtrl_CH070", "IpEQAutoCtrl_CH071", "IpEQAutoCtrl_CH072",
           "IpEQAutoCtrl_CH073", "IpEQAutoCtrl_CH074", "IpEQAutoCtrl_CH075", "IpEQAutoCtrl_CH076", "IpEQAutoCtrl_CH077", "IpEQAutoCtrl_CH078", "IpEQAutoCtrl_CH079", "IpEQAutoCtrl_CH080",
           "IpEQAutoCtrl_CH081", "IpEQAutoCtrl_CH082", "IpEQAutoCtrl_CH083", "IpEQAutoCtrl_CH084", "IpEQAutoCtrl_CH085", "IpEQAutoCtrl_CH086", "IpEQAutoCtrl_CH087", "IpEQAutoCtrl_CH088",
           "IpEQAutoCtrl_CH089", "IpEQAutoCtrl_CH090", "IpEQAutoCtrl_CH091", "IpEQAutoCtrl_CH092", "IpEQAutoCtrl_CH093", "IpEQAutoCtrl_CH094", "IpEQAutoCtrl_CH095", "IpEQAutoCtrl_CH096",
           "IpEQAutoCtrl_CH097", "IpEQAutoCtrl_CH098", "IpEQAutoCtrl_CH099", "IpEQAutoCtrl_CH100", "IpEQAutoCtrl_CH101", "IpEQAutoCtrl_CH102", "IpEQAutoCtrl_CH103", "IpEQAutoCtrl_CH104",
           "IpEQAutoCtrl_CH105", "IpEQAutoCtrl_CH106", "IpEQAutoCtrl_CH107", "IpEQAutoCtrl_CH108", "IpEQAutoCtrl_CH109", "IpEQAutoCtrl_CH110", "IpEQAutoCtrl_CH111", "IpEQAutoCtrl_CH112",
           "IpEQAutoCtrl_CH113", "IpEQAutoCtrl_CH114", "IpEQAutoCtrl_CH115", "IpEQAutoCtrl_CH116", "IpEQAutoCtrl_CH117", "IpEQAutoCtrl_CH118", "IpEQAutoCtrl_CH119", "IpEQAutoCtrl_CH120",
           "IpEQAutoCtrl_CH121", "IpEQAutoCtrl_CH122", "IpEQAutoCtrl_CH123", "IpEQAutoCtrl_CH124", "IpEQAutoCtrl_CH125", "IpEQAutoCtrl_CH126", "IpEQAutoCtrl_CH127", "IpEQAutoCtrl_CH128",
           "IpEQAutoCtrl_CH129", "IpEQAutoCtrl_CH130", "IpEQAutoCtrl_CH131", "IpEQAutoCtrl_CH132", "IpEQAutoCtrl_CH133", "IpEQAutoCtrl_CH134", "IpEQAutoCtrl_CH135", "IpEQAutoCtrl_CH136",
           "IpEQAutoCtrl_CH137", "IpEQAutoCtrl_CH138", "IpEQAutoCtrl_CH139", "IpEQAutoCtrl_CH140"
             };

        //Ip Fader
        public static string[] InputChannelIpFaderCltrNames =
            {
           "IpFaderAutoCtrl_CH001", "IpFaderAutoCtrl_CH002", "IpFaderAutoCtrl_CH003", "IpFaderAutoCtrl_CH004", "IpFaderAutoCtrl_CH005", "IpFaderAutoCtrl_CH006", "IpFaderAutoCtrl_CH007", "IpFaderAutoCtrl_CH008",
           "IpFaderAutoCtrl_CH009", "IpFaderAutoCtrl_CH010", "IpFaderAutoCtrl_CH011", "IpFaderAutoCtrl_CH012", "IpFaderAutoCtrl_CH013", "IpFaderAutoCtrl_CH014", "IpFaderAutoCtrl_CH015", "IpFaderAutoCtrl_CH016",
           "IpFaderAutoCtrl_CH017", "IpFaderAutoCtrl_CH018", "IpFaderAutoCtrl_CH019", "IpFaderAutoCtrl_CH020", "IpFaderAutoCtrl_CH021", "IpFaderAutoCtrl_CH022", "IpFaderAutoCtrl_CH023", "IpFaderAutoCtrl_CH024",
           "IpFaderAutoCtrl_CH025", "IpFaderAutoCtrl_CH026", "IpFaderAutoCtrl_CH027", "IpFaderAutoCtrl_CH028", "IpFaderAutoCtrl_CH029", "IpFaderAutoCtrl_CH030", "IpFaderAutoCtrl_CH031", "IpFaderAutoCtrl_CH032",
           "IpFaderAutoCtrl_CH033", "IpFaderAutoCtrl_CH034", "IpFaderAutoCtrl_CH035", "IpFaderAutoCtrl_CH036", "IpFaderAutoCtrl_CH037", "IpFaderAutoCtrl_CH038", "IpFaderAutoCtrl_CH039", "IpFaderAutoCtrl_CH040",
           "IpFaderAutoCtrl_CH041", "IpFaderAutoCtrl_CH042", "IpFaderAutoCtrl_CH043", "IpFaderAutoCtrl_CH044", "IpFaderAutoCtrl_CH045", "IpFaderAutoCtrl_CH046", "IpFaderAutoCtrl_CH047", "IpFaderAutoCtrl_CH048",
           "IpFaderAutoCtrl_CH049", "IpFaderAutoCtrl_CH050", "IpFaderAutoCtrl_CH051", "IpFaderAutoCtrl_CH052", "IpFaderAutoCtrl_CH053", "IpFaderAutoCtrl_CH054", "IpFaderAutoCtrl_CH055", "IpFaderAutoCtrl_CH056",
           "IpFaderAutoCtrl_CH057", "IpFaderAutoCtrl_CH058", "IpFaderAutoCtrl_CH059", "IpFaderAutoCtrl_CH060", "IpFaderAutoCtrl_CH061", "IpFaderAutoCtrl_CH062", "IpFaderAutoCtrl_CH063", "IpFaderAutoCtrl_CH064",
           "IpFaderAutoCtrl_CH065", "IpFaderAutoCtrl_CH066", "IpFaderAutoCtrl_CH067", "IpFaderAutoCtrl_CH068", "IpFaderAutoCtrl_CH069", "IpFaderAutoCtrl_CH070", "IpFaderAutoCtrl_CH071", "IpFaderAutoCtrl_CH072",
           "IpFaderAutoCtrl_CH073", "IpFaderAutoCtrl_CH074", "IpFaderAutoCtrl_CH075", "IpFaderAutoCtrl_CH076", "IpFaderAutoCtrl_CH077", "IpFaderAutoCtrl_CH078", "IpFaderAutoCtrl_CH079", "IpFaderAutoCtrl_CH080",
           "IpFaderAutoCtrl_CH081", "IpFaderAutoCtrl_CH082", "IpFaderAutoCtrl_CH083", "IpFaderAutoCtrl_CH084", "IpFaderAutoCtrl_CH085", "IpFaderAutoCtrl_CH086", "IpFaderAutoCtrl_CH087", "IpFaderAutoCtrl_CH088",
           "IpFaderAutoCtrl_CH089", "IpFaderAutoCtrl_CH090", "IpFaderAutoCtrl_CH091", "IpFaderAutoCtrl_CH092", "IpFaderAutoCtrl_CH093", "IpFaderAutoCtrl_CH094", "IpFaderAutoCtrl_CH095", "IpFaderAutoCtrl_CH096",
           "IpFaderAutoCtrl_CH097", "IpFaderAutoCtrl_CH098", "IpFaderAutoCtrl_CH099", "IpFaderAutoCtrl_CH100", "IpFaderAutoCtrl_CH101", "IpFaderAutoCtrl_CH102", "IpFaderAutoCtrl_CH103", "IpFaderAutoCtrl_CH104",
           "IpFaderAutoCtrl_CH105", "IpFaderAutoCtrl_CH106", "IpFaderAutoCtrl_CH107", "IpFaderAutoCtrl_CH108", "IpFaderAutoCtrl_CH109", "IpFaderAutoCtrl_CH110", "IpFaderAutoCtrl_CH111", "IpFaderAutoCtrl_CH112",
           "IpFaderAutoCtrl_CH113", "IpFaderAutoCtrl_CH114", "IpFaderAutoCtrl_CH115", "IpFaderAutoCtrl_CH116", "IpFaderAutoCtrl_CH117", "IpFaderAutoCtrl_CH118", "IpFaderAutoCtrl_CH119", "IpFaderAutoCtrl_CH120",
           "IpFaderAutoCtrl_CH121", "IpFaderAutoCtrl_CH122", "IpFaderAutoCtrl_CH123", "IpFaderAutoCtrl_CH124", "IpFaderAutoCtrl_CH125", "IpFaderAutoCtrl_CH126", "IpFaderAutoCtrl_CH127", "IpFaderAutoCtrl_CH128",
           "IpFaderAutoCtrl_CH129", "IpFaderAutoCtrl_CH130", "IpFaderAutoCtrl_CH131", "IpFaderAutoCtrl_CH132", "IpFaderAutoCtrl_CH133", "IpFaderAutoCtrl_CH134", "IpFaderAutoCtrl_CH135", "IpFaderAutoCtrl_CH136",
           "IpFaderAutoCtrl_CH137", "IpFaderAutoCtrl_CH138", "IpFaderAutoCtrl_CH139", "IpFaderAutoCtrl_CH140"
             };

        //Ip Gain
        public static string[] InputChannelIpGainCltrNames =
            {
           "IpGainAutoCtrl_CH001", "IpGainAutoCtrl_CH002", "IpGainAutoCtrl_CH003", "IpGainAutoCtrl_CH004", "IpGainAutoCtrl_CH005", "IpGainAutoCtrl_CH006", "IpGainAutoCtrl_CH007", "IpGainAutoCtrl_CH008",
           "IpGainAutoCtrl_CH009", "IpGainAutoCtrl_CH010", "IpGainAutoCtrl_CH011", "IpGainAutoCtrl_CH012", "IpGainAutoCtrl_CH013", "IpGainAutoCtrl_CH014", "IpGainAutoCtrl_CH015", "IpGainAutoCtrl_CH016",
           "IpGainAutoCtrl_CH017", "IpGainAutoCtrl_CH018", "IpGainAutoCtrl_CH019", "IpGainAutoCtrl_CH020", "IpGainAutoCtrl_CH021", "IpGainAutoCtrl_CH022", "IpGainAutoCtrl_CH023", "IpGainAutoCtrl_CH024",
           "IpGainAutoCtrl_CH025", "IpGainAutoCtrl_CH026", "IpGainAutoCtrl_CH027", "IpGainAutoCtrl_CH028", "IpGainAutoCtrl_CH029", "IpGainAutoCtrl_CH030", "IpGainAutoCtrl_CH031", "IpGainAutoCtrl_CH032",
           "IpGainAutoCtrl_CH033", "IpGainAutoCtrl_CH034", "IpGainAutoCtrl_CH035", "IpGainAutoCtrl_CH036", "IpGainAutoCtrl_CH037", "IpGainAutoCtrl_CH038", "IpGainAutoCtrl_CH039", "IpGainAutoCtrl_CH040",
           "IpGainAutoCtrl_CH041", "IpGainAutoCtrl_CH042", "IpGainAutoCtrl_CH043", "IpGainAutoCtrl_CH044", "IpGainAutoCtrl_CH045", "IpGainAutoCtrl_CH046", "IpGainAutoCtrl_CH047", "IpGainAutoCtrl_CH048",
           "IpGainAutoCtrl_CH049", "IpGainAutoCtrl_CH050", "IpGainAutoCtrl_CH051", "IpGainAutoCtrl_CH052", "IpGainAutoCtrl_CH053", "IpGainAutoCtrl_CH054", "IpGainAutoCtrl_CH055", "IpGainAutoCtrl_CH056",
           "IpGainAutoCtrl_CH057", "IpGainAutoCtrl_CH058", "IpGainAutoCtrl_CH059", "IpGainAutoCtrl_CH060", "IpGainAutoCtrl_CH061", "IpGainAutoCtrl_CH062", "IpGainAutoCtrl_CH063", "IpGainAutoCtrl_CH064",
           "IpGainAutoCtrl_CH065", "IpGainAutoCtrl_CH066", "IpGainAutoCtrl_CH067", "IpGainAutoCtrl_CH068", "IpGainAutoCtrl_CH069", "IpGainAutoCtrl_CH070", "IpGainAutoCtrl_CH071", "IpGainAutoCtrl_CH072",
           "IpGainAutoCtrl_CH073", "IpGainAutoCtrl_CH074", "IpGainAutoCtrl_CH075", "IpGainAutoCtrl_CH076", "IpGainAutoCtrl_CH077", "IpGainAutoCtrl_CH078", "IpGainAutoCtrl_CH079", "IpGainAutoCtrl_CH080",
           "IpGainAutoCtrl_CH081", "IpGainAutoCtrl_CH082", "IpGainAutoCtrl_CH083", "IpGainAutoCtrl_CH084", "IpGainAutoCtrl_CH085", "IpGainAutoCtrl_CH086", "IpGainAutoCtrl_CH087", "IpGainAutoCtrl_CH088",
           "IpGainAutoCtrl_CH089", "IpGainAutoCtrl_CH090", "IpGainAutoCtrl_CH091", "IpGainAutoCtrl_CH092", "IpGainAutoCtrl_CH093", "IpGainAutoCtrl_CH094", "IpGainAutoCtrl_CH095", "IpGainAutoCtrl_CH096",
           "IpGainAutoCtrl_CH097", "IpGainAutoCtrl_CH098", "IpGainAutoCtrl_CH099", "IpGainAutoCtrl_CH100", "IpGainAutoCtrl_CH101", "IpGainAutoCtrl_CH102", "IpGainAutoCtrl_CH103", "IpGainAutoCtrl_CH104",
           "IpGainAutoCtrl_CH105", "IpGainAutoCtrl_CH106", "IpGainAutoCtrl_CH107", "IpGainAutoCtrl_CH108", "IpGainAutoCtrl_CH109", "IpGainAutoCtrl_CH110", "IpGainAutoCtrl_CH111", "IpGainAutoCtrl_CH112",
           "IpGainAutoCtrl_CH113", "IpGainAutoCtrl_CH114", "IpGainAutoCtrl_CH115", "IpGainAutoCtrl_CH116", "IpGainAutoCtrl_CH117", "IpGainAutoCtrl_CH118", "IpGainAutoCtrl_CH119", "IpGainAutoCtrl_CH120",
           "IpGainAutoCtrl_CH121", "IpGainAutoCtrl_CH122", "IpGainAutoCtrl_CH123", "IpGainAutoCtrl_CH124", "IpGainAutoCtrl_CH125", "IpGainAutoCtrl_CH126", "IpGainAutoCtrl_CH127", "IpGainAutoCtrl_CH128",
           "IpGainAutoCtrl_CH129", "IpGainAutoCtrl_CH130", "IpGainAutoCtrl_CH131", "IpGainAutoCtrl_CH132", "IpGainAutoCtrl_CH133", "IpGainAutoCtrl_CH134", "IpGainAutoCtrl_CH135", "IpGainAutoCtrl_CH136",
           "IpGainAutoCtrl_CH137", "IpGainAutoCtrl_CH138", "IpGainAutoCtrl_CH139", "IpGainAutoCtrl_CH140"
             };


        //Ip Pan
        public static string[] InputChannelIpPanCltrNames =
            {
           "IpPanAutoCtrl_CH001", "IpPanAutoCtrl_CH002", "IpPanAutoCtrl_CH003", "IpPanAutoCtrl_CH004", "IpPanAutoCtrl_CH005", "IpPanAutoCtrl_CH006", "IpPanAutoCtrl_CH007", "IpPanAutoCtrl_CH008",
           "IpPanAutoCtrl_CH009", "IpPanAutoCtrl_CH010", "IpPanAutoCtrl_CH011", "IpPanAutoCtrl_CH012", "IpPanAutoCtrl_CH013", "IpPanAutoCtrl_CH014", "IpPanAutoCtrl_CH015", "IpPanAutoCtrl_CH016",
           "IpPanAutoCtrl_CH017", "IpPanAutoCtrl_CH018", "IpPanAutoCtrl_CH019", "IpPanAutoCtrl_CH020", "IpPanAutoCtrl_CH021", "IpPanAutoCtrl_CH022", "IpPanAutoCtrl_CH023", "IpPanAutoCtrl_CH024",
           "IpPanAutoCtrl_CH025", "IpPanAutoCtrl_CH026", "IpPanAutoCtrl_CH027", "IpPanAutoCtrl_CH028", "IpPanAutoCtrl_CH029", "IpPanAutoCtrl_CH030", "IpPanAutoCtrl_CH031", "IpPanAutoCtrl_CH032",
           "IpPanAutoCtrl_CH033", "IpPanAutoCtrl_CH034", "IpPanAutoCtrl_CH035", "IpPanAutoCtrl_CH036", "IpPanAutoCtrl_CH037", "IpPanAutoCtrl_CH038", "IpPanAutoCtrl_CH039", "IpPanAutoCtrl_CH040",
           "IpPanAutoCtrl_CH041", "IpPanAutoCtrl_CH042", "IpPanAutoCtrl_CH043", "IpPanAutoCtrl_CH044", "IpPanAutoCtrl_CH045", "IpPanAutoCtrl_CH046", "IpPanAutoCtrl_CH047", "IpPanAutoCtrl_CH048",
           "IpPanAutoCtrl_CH049", "IpPanAutoCtrl_CH050", "IpPanAutoCtrl_CH051", "IpPanAutoCtrl_CH052", "IpPanAutoCtrl_CH053", "IpPanAutoCtrl_CH054", "IpPanAutoCtrl_CH055", "IpPanAutoCtrl_CH056",
           "IpPanAutoCtrl_CH057", "IpPanAutoCtrl_CH058", "IpPanAutoCtrl_CH059", "IpPanAutoCtrl_CH060", "IpPanAutoCtrl_CH061", "IpPanAutoCtrl_CH062", "IpPanAutoCtrl_CH063", "IpPanAutoCtrl_CH064",
           "IpPanAutoCtrl_CH065", "IpPanAutoCtrl_CH066", "IpPanAutoCtrl_CH067", "IpPanAutoCtrl_CH068", "IpPanAutoCtrl_CH069", "IpPanAutoCtrl_CH070", "IpPanAutoCtrl_CH071", "IpPanAutoCtrl_CH072",
           "IpPanAutoCtrl_CH073", "IpPanAutoCtrl_CH074", "IpPanAutoCtrl_CH075", "IpPanAutoCtrl_CH076", "IpPanAutoCtrl_CH077", "IpPanAutoCtrl_CH078", "IpPanAutoCtrl_CH079", "IpPanAutoCtrl_CH080",
           "IpPanAutoCtrl_CH081", "IpPanAutoCtrl_CH082", "IpPanAutoCtrl_CH083", "IpPanAutoCtrl_CH084", "IpPanAutoCtrl_CH085", "IpPanAutoCtrl_CH086", "IpPanAutoCtrl_CH087", "IpPanAutoCtrl_CH088",
           "IpPanAutoCtrl_CH089", "IpPanAutoCtrl_CH090", "IpPanAutoCtrl_CH091", "IpPanAutoCtrl_CH092", "IpPanAutoCtrl_CH093", "IpPanAutoCtrl_CH094", "IpPanAutoCtrl_CH095", "IpPanAutoCtrl_CH096",
           "IpPanAutoCtrl_CH097", "IpPanAutoCtrl_CH098", "IpPanAutoCtrl_CH099", "IpPanAutoCtrl_CH100", "IpPanAutoCtrl_CH101", "IpPanAutoCtrl_CH102", "IpPanAutoCtrl_CH103", "IpPanAutoCtrl_CH104",
           "IpPanAutoCtrl_CH105", "IpPanAutoCtrl_CH106", "IpPanAutoCtrl_CH107", "IpPanAutoCtrl_CH108", "IpPanAutoCtrl_CH109", "IpPanAutoCtrl_CH110", "IpPanAutoCtrl_CH111", "IpPanAutoCtrl_CH112",
           "IpPanAutoCtrl_CH113", "IpPanAutoCtrl_CH114", "IpPanAutoCtrl_CH115", "IpPanAutoCtrl_CH116", "IpPanAutoCtrl_CH117", "IpPanAutoCtrl_CH118", "IpPanAutoCtrl_CH119", "IpPanAutoCtrl_CH120",
           "IpPanAutoCtrl_CH121", "IpPanAutoCtrl_CH122", "IpPanAutoCtrl_CH123", "IpPanAutoCtrl_CH124", "IpPanAutoCtrl_CH125", "IpPanAutoCtrl_CH126", "IpPanAutoCtrl_CH127", "IpPanAutoCtrl_CH128",
           "IpPanAutoCtrl_CH129", "IpPanAutoCtrl_CH130", "IpPanAutoCtrl_CH131", "IpPanAutoCtrl_CH132", "IpPanAutoCtrl_CH133", "IpPanAutoCtrl_CH134", "IpPanAutoCtrl_CH135", "IpPanAutoCtrl_CH136",
           "IpPanAutoCtrl_CH137", "IpPanAutoCtrl_CH138", "IpPanAutoCtrl_CH139", "IpPanAutoCtrl_CH140"
             };

        /// <summary>
        /// Five rack names: the local rack at index 0, then racks 01 to 04. RackControllerNames
        /// further down is a different list of six, and the positions differ: index 1 is
        /// "IO_Rack_01" here but "Fx_IO_Rack" there. The per-channel controller arrays around this
        /// one each hold 140 names with three-digit channel numbers, so index i names channel i + 1
        /// (index 139 is CH140).
        /// </summary>
        public static string[] RackCltrNames =
        {
           "IO_Rack_Local", "IO_Rack_01", "IO_Rack_02",   "IO_Rack_03",   "IO_Rack_04"
        };

        //Ip VCA
        public static string[] InputChannelIpVcaCltrNames =
            {
           "IpVcaAutoCtrl_CH001", "IpVcaAutoCtrl_CH002", "IpVcaAutoCtrl_CH003", "IpVcaAutoCtrl_CH004", "IpVcaAutoCtrl_CH005", "IpVcaAutoCtrl_CH006", "IpVcaAutoCtrl_CH007", "IpVcaAutoCtrl_CH008",
           "IpVcaAutoCtrl_CH009", "IpVcaAutoCtrl_CH010", "IpVcaAutoCtrl_CH011", "IpVcaAutoCtrl_CH012", "IpVcaAutoCtrl_CH013", "IpVcaAutoCtrl_CH014", "IpVcaAutoCtrl_CH015", "IpVcaAutoCtrl_CH016",
           "IpVcaAutoCtrl_CH017", "IpVcaAutoCtrl_CH018", "IpVcaAutoCtrl_CH019", "IpVcaAutoCtrl_CH020", "IpVcaAutoCtrl_CH021", "IpVcaAutoCtrl_CH022", "IpVcaAutoCtrl_CH023", "IpVcaAutoCtrl_CH024",
           "IpVcaAutoCtrl_CH025", "IpVcaAutoCtrl_CH026", "IpVcaAutoCtrl_CH027", "IpVcaAutoCtrl_CH028", "IpVcaAutoCtrl_CH029", "IpVcaAutoCtrl_CH030", "IpVcaAutoCtrl_CH031", "IpVcaAutoCtrl_CH032",
           "IpVcaAutoCtrl_CH033", "IpVcaAutoCtrl_CH034", "IpVcaAutoCtrl_CH035", "IpVcaAutoCtrl_CH036", "IpVcaAutoCtrl_CH037", "IpVcaAutoCtrl_CH038", "IpVcaAutoCtrl_CH039", "IpVcaAutoCtrl_CH040",
           "IpVcaAutoCtrl_CH041", "IpVcaAutoCtrl_CH042", "IpVcaAutoCtrl_CH043", "IpVcaAutoCtrl_CH044", "IpVcaAutoCtrl_CH045", "IpVcaAutoCtrl_CH046", "IpVcaAutoCtrl_CH047", "IpVcaAutoCtrl_CH048",
           "IpVcaAutoCtrl_CH049", "IpVcaAutoCtrl_CH050", "IpVcaAutoCtrl_CH051", "IpVcaAutoCtrl_CH052", "IpVcaAutoCtrl_CH053", "IpVcaAutoCtrl_CH054", "IpVcaAutoCtrl_CH055", "IpVcaAutoCtrl_CH056",
           "IpVcaAutoCtrl_CH057", "IpVcaAutoCtrl_CH058", "IpVcaAutoCtrl_CH059", "IpVcaAutoCtrl_CH060", "IpVcaAutoCtrl_CH061", "IpVcaAutoCtrl_CH062", "IpVcaAutoCtrl_CH063", "IpVcaAutoCtrl_CH064",
           "IpVcaAutoCtrl_CH065", "IpVcaAutoCtrl_CH066", "IpVcaAutoCtrl_CH067", "IpVcaAutoCtrl_CH068", "IpVcaAutoCtrl_CH069", "IpVcaAutoCtrl_CH070", "IpVcaAutoCtrl_CH071", "IpVcaAutoCtrl_CH072",
           "IpVcaAutoCtrl_CH073", "IpVcaAutoCtrl_CH074", "IpVcaAutoCtrl_CH075", "IpVcaAutoCtrl_CH076", "IpVcaAutoCtrl_CH077", "IpVcaAutoCtrl_CH078", "IpVcaAutoCtrl_CH079", "IpVcaAutoCtrl_CH080",
           "IpVcaAutoCtrl_CH081", "IpVcaAutoCtrl_CH082", "IpVcaAutoCtrl_CH083", "IpVcaAutoCtrl_CH084", "IpVcaAutoCtrl_CH085", "IpVcaAutoCtrl_CH086", "IpVcaAutoCtrl_CH087", "IpVcaAutoCtrl_CH088",
           "IpVcaAutoCtrl_CH089", "IpVcaAutoCtrl_CH090", "IpVcaAutoCtrl_CH091", "IpVcaAutoCtrl_CH092", "IpVcaAutoCtrl_CH093", "IpVcaAutoCtrl_CH094", "IpVcaAutoCtrl_CH095", "IpVcaAutoCtrl_CH096",
           "IpVcaAutoCtrl_CH097", "IpVcaAutoCtrl_CH098", "IpVcaAutoCtrl_CH099", "IpVcaAutoCtrl_CH100", "IpVcaAutoCtrl_CH101", "IpVcaAutoCtrl_CH102", "IpVcaAutoCtrl_CH103", "IpVcaAutoCtrl_CH104",
           "IpVcaAutoCtrl_CH105", "IpVcaAutoCtrl_CH106", "IpVcaAutoCtrl_CH107", "IpVcaAutoCtrl_CH108", "IpVcaAutoCtrl_CH109", "IpVcaAutoCtrl_CH110", "IpVcaAutoCtrl_CH111", "IpVcaAutoCtrl_CH112",
           "IpVcaAutoCtrl_CH113", "IpVcaAutoCtrl_CH114", "IpVcaAutoCtrl_CH115", "IpVcaAutoCtrl_CH116", "IpVcaAutoCtrl_CH117", "IpVcaAutoCtrl_CH118", "IpVcaAutoCtrl_CH119", "IpVcaAutoCtrl_CH120",
           "IpVcaAutoCtrl_CH121", "IpVcaAutoCtrl_CH122", "IpVcaAutoCtrl_CH123", "IpVcaAutoCtrl_CH124", "IpVcaAutoCtrl_CH125", "IpVcaAutoCtrl_CH126", "IpVcaAutoCtrl_CH127", "IpVcaAutoCtrl_CH128",
           "IpVcaAutoCtrl_CH129", "IpVcaAutoCtrl_CH130", "IpVcaAutoCtrl_CH131", "IpVcaAutoCtrl_CH132", "IpVcaAutoCtrl_CH133", "IpVcaAutoCtrl_CH134", "IpVcaAutoCtrl_CH135", "IpVcaAutoCtrl_CH136",
           "IpVcaAutoCtrl_CH137", "IpVcaAutoCtrl_CH138", "IpVcaAutoCtrl_CH139", "IpVcaAutoCtrl_CH140"
             };

        //Ip Layer
        public static string[] IpLayerNames =
        {
            "IpLayerSw_1_16", "IpLayerSw_17_32", "IpLayerSw_33_48", "IpLayerSw_49_64", "IpLayerSw_65_80", "IpLayerSw_81_96", "IpLayerSw_97_112", "IpLayerSw_113_128"
        };

        // Layer Fader Controller
        public static string[] LayerFaderNames =
        {
            "Fader_01", "Fader_02", "Fader_03", "Fader_04", "Fader_05", "Fader_06", "Fader_07", "Fader_08",
            "Fader_09", "Fader_10", "Fader_11", "Fader_12", "Fader_13", "Fader_14", "Fader_15", "Fader_16",
        };

        //Ip Pan To Bus
        public static string[] PanToBusNames =
        {
            "BusPanControl_1", "BusPanControl_2", "BusPanControl_3", "BusPanControl_4", "BusPanControl_5", "BusPanControl_6", "BusPanControl_7", "BusPanControl_8",
            "BusPanControl_9", "BusPanControl_10", "BusPanControl_11", "BusPanControl_12", "BusPanControl_13", "BusPanControl_14", "BusPanControl_15", "BusPanControl_16",
        };

        // Layer On Switch Controller
        public static string[] LayerOnSwNames =
        {
            "OnSw_01", "OnSw_02", "OnSw_03", "OnSw_04", "OnSw_05", "OnSw_06", "OnSw_07", "OnSw_08",
            "OnSw_09", "OnSw_10", "OnSw_11", "OnSw_12", "OnSw_13", "OnSw_14", "OnSw_15", "OnSw_16",
        };


        // Layer Select Switch Controller
        public static string[] LayerSelectSwNames =
        {
            "SelectSw_01", "SelectSw_02", "SelectSw_03", "SelectSw_04", "SelectSw_05", "SelectSw_06", "SelectSw_07", "SelectSw_08",
            "SelectSw_09", "SelectSw_10", "SelectSw_11", "SelectSw_12", "SelectSw_13", "SelectSw_14", "SelectSw_15", "SelectSw_16",
        };

        // Info Switch Controller
        public static string[] InfoSwNames =
        {
            "InfoSw_01", "InfoSw_02", "InfoSw_03", "InfoSw_04", "InfoSw_05", "InfoSw_06", "InfoSw_07", "InfoSw_08",
            "InfoSw_09", "InfoSw_10", "InfoSw_11", "InfoSw_12", "InfoSw_13", "InfoSw_14", "InfoSw_15", "InfoSw_16",
        };

        // Vca Info Switch Controller
        public static string[] VcaInfoSwNames =
        {
            "VcaInfoSw_01", "VcaInfoSw_02", "VcaInfoSw_03", "VcaInfoSw_04", "VcaInfoSw_05", "VcaInfoSw_06", "VcaInfoSw_07", "VcaInfoSw_08",
            "VcaInfoSw_09", "VcaInfoSw_10", "VcaInfoSw_11", "VcaInfoSw_12", "VcaInfoSw_13", "VcaInfoSw_14", "VcaInfoSw_15", "VcaInfoSw_16",
        };

        // Layer Solo Switch Controller
        public static string[] LayerSoloSwNames =
        {
            "SoloSw_01", "SoloSw_02", "SoloSw_03", "SoloSw_04", "SoloSw_05", "SoloSw_06", "SoloSw_07", "SoloSw_08",
            "SoloSw_09", "SoloSw_10", "SoloSw_11", "SoloSw_12", "SoloSw_13", "SoloSw_14", "SoloSw_15", "SoloSw_16",
        };


        // User Groups Switch Controller
        public static string[] UserGroupsSwNames =
        {
            "UserGroupSw_01", "UserGroupSw_02", "UserGroupSw_03", "UserGroupSw_04", "UserGroupSw_05", "UserGroupSw_06", "UserGroupSw_07", "UserGroupSw_08",
            "UserGroupSw_09", "UserGroupSw_10", "UserGroupSw_11", "UserGroupSw_12", "UserGroupSw_13", "UserGroupSw_14", "UserGroupSw_15", "UserGroupSw_16",
        };

        //Multi Bus switch controllers
        public static string[] MultiBusSw_A_Names =
        {
              "MultiBusSw_A_01", "MultiBusSw_A_02", "MultiBusSw_A_03", "MultiBusSw_A_04", "MultiBusSw_A_05", "MultiBusSw_A_06", "MultiBusSw_A_07", "MultiBusSw_A_08",
            "MultiBusSw_A_09", "MultiBusSw_A_10", "MultiBusSw_A_11", "MultiBusSw_A_12", "MultiBusSw_A_13", "MultiBusSw_A_14", "MultiBusSw_A_15", "MultiBusSw_A_16",
        };
        /// <summary>
        /// The four MultiBusSw arrays, A to D, each hold sixteen names with the same numbering. The
        /// letter picks the array and the index picks the switch: index 0 is _01 and index 15 is
        /// _16.
        /// </summary>
        public static string[] MultiBusSw_B_Names =
        {
              "MultiBusSw_B_01", "MultiBusSw_B_02", "MultiBusSw_B_03", "MultiBusSw_B_04", "MultiBusSw_B_05", "MultiBusSw_B_06", "MultiBusSw_B_07", "MultiBusSw_B_08",
            "MultiBusSw_B_09", "MultiBusSw_B_10", "MultiBusSw_B_11", "MultiBusSw_B_12", "MultiBusSw_B_13", "MultiBusSw_B_14", "MultiBusSw_B_15", "MultiBusSw_B_16",
        };
        public static string[] MultiBusSw_C_Names =
        {
              "MultiBusSw_C_01", "MultiBusSw_C_02", "MultiBusSw_C_03", "MultiBusSw_C_04", "MultiBusSw_C_05", "MultiBusSw_C_06", "MultiBusSw_C_07", "MultiBusSw_C_08",
            "MultiBusSw_C_09", "MultiBusSw_C_10", "MultiBusSw_C_11", "MultiBusSw_C_12", "MultiBusSw_C_13", "MultiBusSw_C_14", "MultiBusSw_C_15", "MultiBusSw_C_16",
        };
        public static string[] MultiBusSw_D_Names =
        {
              "MultiBusSw_D_01", "MultiBusSw_D_02", "MultiBusSw_D_03", "MultiBusSw_D_04", "MultiBusSw_D_05", "MultiBusSw_D_06", "MultiBusSw_D_07", "MultiBusSw_D_08",
            "MultiBusSw_D_09", "MultiBusSw_D_10", "MultiBusSw_D_11", "MultiBusSw_D_12", "MultiBusSw_D_13", "MultiBusSw_D_14", "MultiBusSw_D_15", "MultiBusSw_D_16",
        };
        /// <summary>
        /// Nine function switch names. This array is not tied to the sixteen-slot numbering of the
        /// A to D arrays.
        /// </summary>
        public static string[] MultiBus_FunctionsSw_Names =
        {
           "Collasped_Bus_Sw", "CopyFromMain_Sw", "CopyFromBus_Sw", "MonitorPaste_Sw","SoloFollow_Sw","BusVCA_Sw","BusGEQ_Sw","FreqGEQ_Sw","DoneGEQ_Sw"
        };
        //Encoders Names
        public static string[] UpperEncoderNames =
        {
            "Encoder_U01", "Encoder_U02", "Encoder_U03", "Encoder_U04", "Encoder_U05", "Encoder_U06", "Encoder_U07", "Encoder_U08",
            "Encoder_U09", "Encoder_U10", "Encoder_U11", "Encoder_U12", "Encoder_U13", "Encoder_U14", "Encoder_U15", "Encoder_U16",
        };

        /// <summary>
        /// Twelve right-hand encoder names, matching NumberofVerticalEncoders; the left array that
        /// follows has the same twelve.
        /// </summary>
        public static string[] RightEncoderNames =
        {
            "Encoder_R01", "Encoder_R02", "Encoder_R03", "Encoder_R04", "Encoder_R05", "Encoder_R06", "Encoder_R07", "Encoder_R08",
            "Encoder_R09", "Encoder_R10", "Encoder_R11", "Encoder_R12",
        };
        public static string[] LeftEncoderNames =
        {
            "Encoder_L01", "Encoder_L02", "Encoder_L03", "Encoder_L04", "Encoder_L05", "Encoder_L06", "Encoder_L07", "Encoder_L08",
            "Encoder_L09", "Encoder_L10", "Encoder_L11", "Encoder_L12",
        };

        /// <summary>
        /// Sixteen lower encoders, like the upper array. The prefixes U, R, L and B keep the four
        /// encoder arrays from sharing any name.
        /// </summary>
        public static string[] LowerEncoderNames =
        {
           "Encoder_B01", "Encoder_B02", "Encoder_B03", "Encoder_B04", "Encoder_B05", "Encoder_B06", "Encoder_B07", "Encoder_B08",
            "Encoder_B09", "Encoder_B10", "Encoder_B11", "Encoder_B12", "Encoder_B13", "Encoder_B14", "Encoder_B15", "Encoder_B16",
        };

        //GEQ Band
        public static string[] GEQBandLables =
        {
            "20 Hz","25 Hz","31.5 Hz","40 Hz","50 Hz","63 Hz","80 Hz","100 Hz","125 Hz","160 Hz","200 Hz","250 Hz","315 Hz","400 Hz","500 Hz","630 Hz","800 Hz","1 kHz","1.2 kHz","1.6 kHz","2 kHz","2.5 kHz","3.1 kHz","4 kHz","5 kHz","6.3 kHz","8 kHz","10 kHz","12 kHz","16 kHz","20 kHz","20 kHz","20 kHz"
        };
        /* Local  and external IO Rack controler names */
        public static string[] RackControllerNames =

        {
           "Local_IO", "Fx_IO_Rack", "IO_Rack_1", "IO_Rack_2",   "Waves_FX",   "Aux_IO"
        };
        // Maximuum size of things

        public static int NumberOfInputsPerRack = 64;                                               // Total number of inputs per rack
        /// <summary>
        /// NumberOfInputsPerRack (64) and NumberOfOutputPerRack (48) repeat the most frequent pair
        /// in InputCountRack and OutputCountRack, which occurs at indices 0–3 and 6.
        /// </summary>
        public static int NumberOfOutputPerRack = 48;                                               // Total number of outputs per rack
        /// <summary>
        /// Two outboard racks, matching the two numbered groups (1-n and 2-n, 64 each) in the
        /// system socket name arrays.
        /// </summary>
        public static int MaxNumberOfIoRacks = 2;                                                   // The maximum number of outboard IO racks
        /// <summary>
        /// Six, the same as the six entries of RackControllerNames.
        /// </summary>
        public static int NoOfAudioRack = 6;                                                        // Number of audio racks 1-Panel, 2 - Local, 3-FX, 4,5-external, 6-Waves socket box 
        public static int MaxNumberOfOutputsPerRack = 64;                                           // The maximum number of outputs per rack (not inc. the local rack)
        public static int MaxNumberOfInputsPerRack = 64;                                            // The maximum number of inputs per rack (not inc. the local rack)
        public static int NumberOfOutputsPerLocalRack = 64;                                         // The number of outputs in the local rack (64) - 8 mic preamps, 4 monitors and 2 phones
        public static int NumberOfOutputsPerRxRack = 32;                                            // The number of outputs in the FX Rack (32)  
        #region Mute Names and Controllers
        // Monitor Controller

        public static string MonitorControllerName = "MonitorController";                                                    // Monitoring controller
        /// <summary>
        /// Four monitor controller labels, one fewer than the five-entry listen and monitor arrays.
        /// </summary>
        public static string[] MonitorControllerNames = { "Phones", "Monitor LR", "Wedge", "LCR" };

        // Left and Right Monitor Mode Controllers
        public static string LeftMonitorModeControllerName = "LeftMonitorModeController";                                   // Left monitor controller name
        public static string RightMonitorModeControllerName = "RightMonitorModeController";                                 // Right monitor controller name


        // Mute Controller names
        public static string[] MuteControllerNames =
        {
            "MuteController", "MuteGrpSetup", "MuteGrp_01", "MuteGrp_02", "MuteGrp_03", "MuteGrp_04", "MuteGrp_05", "MuteGrp_06", "MuteGrp_07", "MuteGrp_08",
                                "MuteGrp_09", "MuteGrp_10", "MuteGrp_11", "MuteGrp_12", "MuteGrp_13", "MuteGrp_14", "MuteGrp_15", "MuteGrp_16",
        };


        // User button Controller names
        public static string[] UserControlObjNames =
        {
            "UserCtrl_1", "UserCtrl_2", "UserCtrl_3", "UserCtrl_4", "UserCtrl_5", "UserCtrl_6", "UserCtrl_7", "UserCtrl_8", "UserCtrl_9", "UserCtrl_10",
            "UserCtrl_11", "UserCtrl_12", "UserCtrl_13", "UserCtrl_14", "UserCtrl_15", "UserCtrl_16", "UserCtrl_17", "UserCtrl_18", "UserCtrl_19", "UserCtrl_20",
            "UserCtrl_21", "UserCtrl_22", "UserCtrl_23", "UserCtrl_24", "UserCtrl_25", "UserCtrl_26", "UserCtrl_27", "UserCtrl_28", "UserCtrl_29", "UserCtrl_30",
            "UserCtrl_31", "UserCtrl_32", "UserCtrl_33", "UserCtrl_34", "UserCtrl_35", "UserCtrl_36", "UserCtrl_37", "UserCtrl_38", "UserCtrl_39", "UserCtrl_40"
        };

        // Mute and User Option Controller  (903 / 802 Compatibility)
        public static string Mute_UserOptionControllerName = "Mute_UserOptionController";

        // User define nbutton console device names
        public static string[] UserDefButtonsNames =
        {
            "LeftUserDefButtons_01", "LeftUserDefButtons_02", "LeftUserDefButtons_03", "LeftUserDefButtons_04", "LeftUserDefButtons_05",
            "LeftUserDefButtons_06", "LeftUserDefButtons_07", "LeftUserDefButtons_08", "LeftUserDefButtons_09", "LeftUserDefButtons_10",
            "RightUserDefButtons_01", "RightUserDefButtons_02", "RightUserDefButtons_03", "RightUserDefButtons_04", "RightUserDefButtons_05",
            "RightUserDefButtons_06", "RightUserDefButtons_07", "RightUserDefButtons_08", "RightUserDefButtons_09", "RightUserDefButtons_10",
            "LeftUserSet1",  "LeftUserSet2", "LeftOption", "RightUserSet1", "RightUserSet2", "RightOption", 
        };
        #endregion

        #region Fx Unit Controlers

        /// <summary>
        /// FxUnitName and the three effect-type names end in an underscore, unlike the SingleFx
        /// names below, so an appended suffix stays separate; for example, FxUnitName + "3" gives
        /// "FxUnit_3".
        /// </summary>
        public static string FxControllerName = "FxController";
        public static string FxUnitName = "FxUnit_";
        public static string FxModulationName = "FxModulation_";
        public static string FxReverbName = "FxReverb_";
        public static string FxDelayName = "FxDelay_";

        // Single Fx Unit names
        public static string SingleFxUnitName = "SingleFxUnit";
        public static string SingleFxDelayName = "SingleFxDelay";
        public static string SingleFxReverbName = "SingleFxReverb";
        public static string SingleFxModulationName = "SingleFxModulation";
        #endregion

        // Settings Library Name
        public static string SettingsLibObjName = "SettingsLibObjCtl";

        // Mute Group CTRL device
        public static string MuteGroupCtrlDevice = "MuteGroupCtrl";

        //Master Fdader controller
        public static string MasterFaderObjectName = "MasterFaderCtl";

        // Left and Right user def channel names
        public static string LeftUserDefObjectName = "LeftUserDefCtl";
        public static string RightUserDefObjectName = "RightUserDefCtl";

        #region  Plugin Controllers

        // Layers Names
        /* This list refers to the 16 channel layers and the channels selected by the VCA layer switches*/
        public static string[] OpLayerNames =
        {
            "OpLayerSw_1_16", "OpLayerSw_17_32", "OpLayerSw_33_48", "VcaLayerSw"
        };
        #endregion 

        //*******************************      Constants for output Channel Device Controllers and drivers.

        #region Controller Arrays

        // Output Channel Output Bus Controller Names
        // Output Bus Controller Names
        private static string[] OutputChannelBusCltrNames =
            {
           "OutputChannelBusCtrl_LeftMixCtrl" , "OutputChannelBusCtrl_RightMixCtrl" , "OutputChannelBusCtrl_CentreMixCtrl" ,
           "OutputChannelBusCtrl_CH001", "OutputChannelBusCtrl_CH002", "OutputChannelBusCtrl_CH003", "OutputChannelBusCtrl_CH004", "OutputChannelBusCtrl_CH005", "OutputChannelBusCtrl_CH006", "OutputChannelBusCtrl_CH007", "OutputChannelBusCtrl_CH008",
           "OutputChannelBusCtrl_CH009", "OutputChannelBusCtrl_CH010", "OutputChannelBusCtrl_CH011", "OutputChannelBusCtrl_CH012", "OutputChannelBusCtrl_CH013", "OutputChannelBusCtrl_CH014", "OutputChannelBusCtrl_CH015", "OutputChannelBusCtrl_CH016",
           "OutputChannelBusCtrl_CH017", "OutputChannelBusCtrl_CH018", "OutputChannelBusCtrl_CH019", "OutputChannelBusCtrl_CH020", "OutputChannelBusCtrl_CH021", "OutputChannelBusCtrl_CH022", "OutputChannelBusCtrl_CH023", "OutputChannelBusCtrl_CH024",
           "OutputChannelBusCtrl_CH025", "OutputChannelBusCtrl_CH026", "OutputChannelBusCtrl_CH027", "OutputChannelBusCtrl_CH028", "OutputChannelBusCtrl_CH029", "OutputChannelBusCtrl_CH030", "OutputChannelBusCtrl_CH031", "OutputChannelBusCtrl_CH032",
           "OutputChannelBusCtrl_CH033", "OutputChannelBusCtrl_CH034", "OutputChannelBusCtrl_CH035", "OutputChannelBusCtrl_CH036", "OutputChannelBusCtrl_CH037", "OutputChannelBusCtrl_CH038", "OutputChannelBusCtrl_CH039", "OutputChannelBusCtrl_CH040",
           "OutputChannelBusCtrl_CH041", "OutputChannelBusCtrl_CH042", "OutputChannelBusCtrl_CH043", "OutputChannelBusCtrl_CH044", "OutputChannelBusCtrl_CH045", "OutputChannelBusCtrl_CH046", "OutputChannelBusCtrl_CH047", "OutputChannelBusCtrl_CH048",
           "OutputChannelBusCtrl_CH049", "OutputChannelBusCtrl_CH050", "OutputChannelBusCtrl_CH051", "OutputChannelBusCtrl_CH052", "OutputChannelBusCtrl_CH053", "OutputChannelBusCtrl_CH054", "OutputChannelBusCtrl_CH055", "OutputChannelBusCtrl_CH056",
           "OutputChannelBusCtrl_CH057", "OutputChannelBusCtrl_CH058", "OutputChannelBusCtrl_CH059", "OutputChannelBusCtrl_CH060", "OutputChannelBusCtrl_CH061", "OutputChannelBusCtrl_CH062", "OutputChannelBusCtrl_CH063", "OutputChannelBusCtrl_CH064",
           "OutputChannelBusCtrl_CH065", "OutputChannelBusCtrl_CH066", "OutputChannelBusCtrl_CH067", "OutputChannelBusCtrl_CH068", "OutputChannelBusCtrl_CH069", "OutputChannelBusCtrl_CH070", "OutputChannelBusCtrl_CH071", "OutputChannelBusCtrl_CH072",
           "Output_END",
           "OutputChannelBusCtrl_MonLeft","OutputChannelBusCtrl_MonRight","OutputChannelBusCtrl_MonCentre","OutputChannelBusCtrl_PhoneLeft","OutputChannelBusCtrl_PhoneRight",
           "OutputScroll_MAX"
             };


        // Output  Controller Names
        private static string[] OutputChannelCltrNames =
        {
           "OutputLeftMixCtrl" , "OutputRightMixCtrl" , "OutputCentreMixCtrl" ,
         "OutputChannelCtrl_CH001", "OutputChannelCtrl_CH002", "OutputChannelCtrl_CH003", "OutputChannelCtrl_CH004", "OutputChannelCtrl_CH005", "OutputChannelCtrl_CH006", "OutputChannelCtrl_CH007", "OutputChannelCtrl_CH008",
          "OutputChannelCtrl_CH009", "OutputChannelCtrl_CH010", "OutputChannelCtrl_CH011", "OutputChannelCtrl_CH012", "OutputChannelCtrl_CH013", "OutputChannelCtrl_CH014", "OutputChannelCtrl_CH015", "OutputChannelCtrl_CH016",
          "OutputChannelCtrl_CH017", "OutputChannelCtrl_CH018", "OutputChannelCtrl_CH019", "OutputChannelCtrl_CH020", "OutputChannelCtrl_CH021", "OutputChannelCtrl_CH022", "OutputChannelCtrl_CH023", "OutputChannelCtrl_CH024",
          "OutputChannelCtrl_CH025", "OutputChannelCtrl_CH026", "OutputChannelCtrl_CH027", "OutputChannelCtrl_CH028", "OutputChannelCtrl_CH029", "OutputChannelCtrl_CH030", "OutputChannelCtrl_CH031", "OutputChannelCtrl_CH032",
          "OutputChannelCtrl_CH033", "OutputChannelCtrl_CH034", "OutputChannelCtrl_CH035", "OutputChannelCtrl_CH036", "OutputChannelCtrl_CH037", "OutputChannelCtrl_CH038", "OutputChannelCtrl_CH039", "OutputChannelCtrl_CH040",
          "OutputChannelCtrl_CH041", "OutputChannelCtrl_CH042", "OutputChannelCtrl_CH043", "OutputChannelCtrl_CH044", "OutputChannelCtrl_CH045", "OutputChannelCtrl_CH046", "OutputChannelCtrl_CH047", "OutputChannelCtrl_CH048",
          "OutputChannelCtrl_CH049", "OutputChannelCtrl_CH050", "OutputChannelCtrl_CH051", "OutputChannelCtrl_CH052", "OutputChannelCtrl_CH053", "OutputChannelCtrl_CH054", "OutputChannelCtrl_CH055", "OutputChannelCtrl_CH056",
          "OutputChannelCtrl_CH057", "OutputChannelCtrl_CH058", "OutputChannelCtrl_CH059", "OutputChannelCtrl_CH060", "OutputChannelCtrl_CH061", "OutputChannelCtrl_CH062", "OutputChannelCtrl_CH063", "OutputChannelCtrl_CH064",
          "OutputChannelCtrl_CH065", "OutputChannelCtrl_CH066", "OutputChannelCtrl_CH067", "OutputChannelCtrl_CH068", "OutputChannelCtrl_CH069", "OutputChannelCtrl_CH070", "OutputChannelCtrl_CH071", "OutputChannelCtrl_CH072",
          "Output_END",
          "OutputMonitorLeftCtrl","OutputMonitorRightCtrl","OutputMonitorCentreCtrl","OutputPhoneLeftCtrl","OutputPhoneRightCtrl",
          "OutputScroll_MAX"
        };


        // Output Op Bus Controller Names
        public static string[] OutputChannelOpBusCltrNames =
       {
           "OpBusAutoCtrl_CH001_CH001",  "OpBusAutoCtrl_CH001_CH002",  "OpBusAutoCtrl_CH001_CH003",  "OpBusAutoCtrl_CH001_CH004",  "OpBusAutoCtrl_CH001_CH005",  "OpBusAutoCtrl_CH001_CH006",  "OpBusAutoCtrl_CH001_CH007",  "OpBusAutoCtrl_CH001_CH008",  "OpBusAutoCtrl_CH001_CH009",  "OpBusAutoCtrl_CH001_CH010",  "OpBusAutoCtrl_CH001_CH011",  "OpBusAutoCtrl_CH001_CH012",  "OpBusAutoCtrl_CH001_CH013",  "OpBusAutoCtrl_CH001_CH014",  "OpBusAutoCtrl_CH001_CH015",  "OpBusAutoCtrl_CH001_CH016",
           "OpBusAutoCtrl_CH001_CH017",  "OpBusAutoCtrl_CH001_CH018",  "OpBusAutoCtrl_CH001_CH019",  "OpBusAutoCtrl_CH001_CH020",  "OpBusAutoCtrl_CH001_CH021",  "OpBusAutoCtrl_CH001_CH022",  "OpBusAutoCtrl_CH001_CH023",  "OpBusAutoCtrl_CH001_CH024",  "OpBusAutoCtrl_CH001_CH025",  "OpBusAutoCtrl_CH001_CH026",  "OpBusAutoCtrl_CH001_CH027",  "OpBusAutoCtrl_CH001_CH028",  "OpBusAutoCtrl_CH001_CH029",  "OpBusAutoCtrl_CH001_CH030",  "OpBusAutoCtrl_CH001_CH031",  "OpBusAutoCtrl_CH001_CH032",
           "OpBusAutoCtrl_CH001_CH033",  "OpBusAutoCtrl_CH001_CH034",  "OpBusAutoCtrl_CH001_CH035",  "OpBusAutoCtrl_CH001_CH036",  "OpBusAutoCtrl_CH001_CH037",  "OpBusAutoCtrl_CH001_CH038",  "OpBusAutoCtrl_CH001_CH039",  "OpBusAutoCtrl_CH001_CH040",  "OpBusAutoCtrl_CH001_CH041",  "OpBusAutoCtrl_CH001_CH042",  "OpBusAutoCtrl_CH001_CH043",  "OpBusAutoCtrl_CH001_CH044",  "OpBusAutoCtrl_CH001_CH045",  "OpBusAutoCtrl_CH001_CH046",  "OpBusAutoCtrl_CH001_CH047",  "OpBusAutoCtrl_CH001_CH048",
           "OpBusAutoCtrl_CH001_CH049",  "OpBusAutoCtrl_CH001_CH050",  "OpBusAutoCtrl_CH001_CH051",  "OpBusAutoCtrl_CH001_CH052",  "OpBusAutoCtrl_CH001_CH053",  "OpBusAutoCtrl_CH001_CH054",  "OpBusAutoCtrl_CH001_CH055",  "OpBusAutoCtrl_CH001_CH056",  "OpBusAutoCtrl_CH001_CH057",  "OpBusAutoCtrl_CH001_CH058",  "OpBusAutoCtrl_CH001_CH059",  "OpBusAutoCtrl_CH001_CH060",  "OpBusAutoCtrl_CH001_CH061",  "OpBusAutoCtrl_CH001_CH062",  "OpBusAutoCtrl_CH001_CH063",  "OpBusAutoCtrl_CH001_CH064",
           "OpBusAutoCtrl_CH001_CH065",  "OpBusAutoCtrl_CH001_CH066",  "OpBusAutoCtrl_CH001_CH067",  "OpBusAutoCtrl_CH001_CH068",  "OpBusAutoCtrl_CH001_CH069",  "OpBusAutoCtrl_CH001_CH070",  "OpBusAutoCtrl_CH001_CH071",  "OpBusAutoCtrl_CH001_CH072",  "OpBusAutoCtrl_CH001_CH073",  "OpBusAutoCtrl_CH001_CH074",  "OpBusAutoCtrl_CH001_CH075",  "OpBusAutoCtrl_CH001_CH076",  "OpBusAutoCtrl_CH001_CH077",  "OpBusAutoCtrl_CH001_CH078",  "OpBusAutoCtrl_CH001_CH079",  "OpBusAutoCtrl_CH001_CH080",
           "OpBusAutoCtrl_CH001_CH081",  "OpBusAutoCtrl_CH001_CH082",  "OpBusAutoCtrl_CH001_CH083",  "OpBusAutoCtrl_CH001_CH084",  "OpBusAutoCtrl_CH001_CH085",  "OpBusAutoCtrl_CH001_CH086",  "OpBusAutoCtrl_CH001_CH087",  "OpBusAutoCtrl_CH001_CH088",  "OpBusAutoCtrl_CH001_CH089",  "OpBusAutoCtrl_CH001_CH090",  "OpBusAutoCtrl_CH001_CH091",  "OpBusAutoCtrl_CH001_CH092",  "OpBusAutoCtrl_CH001_CH093",  "OpBusAutoCtrl_CH001_CH094",  "OpBusAutoCtrl_CH001_CH095",  "OpBusAutoCtrl_CH001_CH096",
           "OpBusAutoCtrl_CH001_CH097",  "OpBusAutoCtrl_CH001_CH098",  "OpBusAutoCtrl_CH001_CH099",  "OpBusAutoCtrl_CH001_CH100",  "OpBusAutoCtrl_CH001_CH101",  "OpBusAutoCtrl_CH001_CH102",  "OpBusAutoCtrl_CH001_CH103",  "OpBusAutoCtrl_CH001_CH104",  "OpBusAutoCtrl_CH001_CH105",  "OpBusAutoCtrl_CH001_CH106",  "OpBusAutoCtrl_CH001_CH107",  "OpBusAutoCtrl_CH001_CH108",  "OpBusAutoCtrl_CH001_CH109",  "OpBusAutoCtrl_CH001_CH110",  "OpBusAutoCtrl_CH001_CH111",  "OpBusAutoCtrl_CH001_CH112",
           "OpBusAutoCtrl_CH001_CH113",  "OpBusAutoCtrl_CH001_CH114",  "OpBusAutoCtrl_CH001_CH115",  "OpBusAutoCtrl_CH001_CH116",  "OpBusAutoCtrl_CH001_CH117",  "OpBusAutoCtrl_CH001_CH118",  "OpBusAutoCtrl_CH001_CH119",  "OpBusAutoCtrl_CH001_CH120",  "OpBusAutoCtrl_CH001_CH121",  "OpBusAutoCtrl_CH001_CH122",  "OpBusAutoCtrl_CH001_CH123",  "OpBusAutoCtrl_CH001_CH124",  "OpBusAutoCtrl_CH001_CH125",  "OpBusAutoCtrl_CH001_CH126",  "OpBusAutoCtrl_CH001_CH127",  "OpBusAutoCtrl_CH001_CH128",
           "OpBusAutoCtrl_CH001_CH129",  "OpBusAutoCtrl_CH001_CH130",  "OpBusAutoCtrl_CH001_CH131",  "OpBusAutoCtrl_CH001_CH132",  "OpBusAutoCtrl_CH001_CH133",  "OpBusAutoCtrl_CH001_CH134",  "OpBusAutoCtrl_CH001_CH135",  "OpBusAutoCtrl_CH001_CH136",  "OpBusAutoCtrl_CH001_CH137",  "OpBusAutoCtrl_CH001_CH138",  "OpBusAutoCtrl_CH001_CH139",  "OpBusAutoCtrl_CH001_CH140",

        };


        // Output Channel Op Fader Controller Names
        public static string[] OutputChannelOpFaderCltrNames =
        {
            "OpFaderAutoCtrl_CH001",  "OpFaderAutoCtrl_CH002",  "OpFaderAutoCtrl_CH003",  "OpFaderAutoCtrl_CH004",  "OpFaderAutoCtrl_CH005",  "OpFaderAutoCtrl_CH006",  "OpFaderAutoCtrl_CH007",  "OpFaderAutoCtrl_CH008",  "OpFaderAutoCtrl_CH009",  "OpFaderAutoCtrl_CH010",  "OpFaderAutoCtrl_CH011",  "OpFaderAutoCtrl_CH012",  "OpFaderAutoCtrl_CH013",  "OpFaderAutoCtrl_CH014",  "OpFaderAutoCtrl_CH015",  "OpFaderAutoCtrl_CH016",
            "OpFaderAutoCtrl_CH017",  "OpFaderAutoCtrl_CH018",  "OpFaderAutoCtrl_CH019",  "OpFaderAutoCtrl_CH020",  "OpFaderAutoCtrl_CH021",  "OpFaderAutoCtrl_CH022",  "OpFaderAutoCtrl_CH023",  "OpFaderAutoCtrl_CH024",  "OpFaderAutoCtrl_CH025",  "OpFaderAutoCtrl_CH026",  "OpFaderAutoCtrl_CH027",  "OpFaderAutoCtrl_CH028",  "OpFaderAutoCtrl_CH029",  "OpFaderAutoCtrl_CH030",  "OpFaderAutoCtrl_CH031",  "OpFaderAutoCtrl_CH032",
            "OpFaderAutoCtrl_CH033",  "OpFaderAutoCtrl_CH034",  "OpFaderAutoCtrl_CH035",  "OpFaderAutoCtrl_CH036",  "OpFaderAutoCtrl_CH037",  "OpFaderAutoCtrl_CH038",  "OpFaderAutoCtrl_CH039",  "OpFaderAutoCtrl_CH040",  "OpFaderAutoCtrl_CH041",  "OpFaderAutoCtrl_CH042",  "OpFaderAutoCtrl_CH043",  "OpFaderAutoCtrl_CH044",  "OpFaderAutoCtrl_CH045",  "OpFaderAutoCtrl_CH046",  "OpFaderAutoCtrl_CH047",  "OpFaderAutoCtrl_CH048",
            "OpFaderAutoCtrl_CH049",  "OpFaderAutoCtrl_CH050",  "OpFaderAutoCtrl_CH051",  "OpFaderAutoCtrl_CH052",  "OpFaderAutoCtrl_CH053",  "OpFaderAutoCtrl_CH054",  "OpFaderAutoCtrl_CH055",  "OpFaderAutoCtrl_CH056",  "OpFaderAutoCtrl_CH057",  "OpFaderAutoCtrl_CH058",  "OpFaderAutoCtrl_CH059",  "OpFaderAutoCtrl_CH060",  "OpFaderAutoCtrl_CH061",  "OpFaderAutoCtrl_CH062",  "OpFaderAutoCtrl_CH063",  "OpFaderAutoCtrl_CH064",
            "OpFaderAutoCtrl_CH065",  "OpFaderAutoCtrl_CH066",  "OpFaderAutoCtrl_CH067",  "OpFaderAutoCtrl_CH068",  "OpFaderAutoCtrl_CH069",  "OpFaderAutoCtrl_CH070",  "OpFaderAutoCtrl_CH071",  "OpFaderAutoCtrl_CH072",  "OpFaderAutoCtrl_CH073",  "OpFaderAutoCtrl_CH074",  "OpFaderAutoCtrl_CH075",  "OpFaderAutoCtrl_CH076",  "OpFaderAutoCtrl_CH077",  "OpFaderAutoCtrl_CH078",  "OpFaderAutoCtrl_CH079",  "OpFaderAutoCtrl_CH080",
            "OpFaderAutoCtrl_CH081",  "OpFaderAutoCtrl_CH082",  "OpFaderAutoCtrl_CH083",  "OpFaderAutoCtrl_CH084",  "OpFaderAutoCtrl_CH085",  "OpFaderAutoCtrl_CH086",  "OpFaderAutoCtrl_CH087",  "OpFaderAutoCtrl_CH088",  "OpFaderAutoCtrl_CH089",  "OpFaderAutoCtrl_CH090",  "OpFaderAutoCtrl_CH091",  "OpFaderAutoCtrl_CH092",  "OpFaderAutoCtrl_CH093",  "OpFaderAutoCtrl_CH094",  "OpFaderAutoCtrl_CH095",  "OpFaderAutoCtrl_CH096",
            "OpFaderAutoCtrl_CH097",  "OpFaderAutoCtrl_CH098",  "OpFaderAutoCtrl_CH099",  "OpFaderAutoCtrl_CH100",  "OpFaderAutoCtrl_CH101",  "OpFaderAutoCtrl_CH102",  "OpFaderAutoCtrl_CH103",  "OpFaderAutoCtrl_CH104",  "OpFaderAutoCtrl_CH105",  "OpFaderAutoCtrl_CH106",  "OpFaderAutoCtrl_CH107",  "OpFaderAutoCtrl_CH108",  "OpFaderAutoCtrl_CH109",  "OpFaderAutoCtrl_CH110",  "OpFaderAutoCtrl_CH111",  "OpFaderAutoCtrl_CH112",
            "OpFaderAutoCtrl_CH113",  "OpFaderAutoCtrl_CH114",  "OpFaderAutoCtrl_CH115",  "OpFaderAutoCtrl_CH116",  "OpFaderAutoCtrl_CH117",  "OpFaderAutoCtrl_CH118",  "OpFaderAutoCtrl_CH119",  "OpFaderAutoCtrl_CH120",  "OpFaderAutoCtrl_CH121",  "OpFaderAutoCtrl_CH122",  "OpFaderAutoCtrl_CH123",  "OpFaderAutoCtrl_CH124",  "OpFaderAutoCtrl_CH125",  "OpFaderAutoCtrl_CH126",  "OpFaderAutoCtrl_CH127",  "OpFaderAutoCtrl_CH128",
            "OpFaderAutoCtrl_CH129",  "OpFaderAutoCtrl_CH130",  "OpFaderAutoCtrl_CH131",  "OpFaderAutoCtrl_CH132",  "OpFaderAutoCtrl_CH133",  "OpFaderAutoCtrl_CH134",  "OpFaderAutoCtrl_CH135",  "OpFaderAutoCtrl_CH136",  "OpFaderAutoCtrl_CH137",  "OpFaderAutoCtrl_CH138",  "OpFaderAutoCtrl_CH139",  "OpFaderAutoCtrl_CH140",
        };

        // Output Channel Dyn Op Controller Names
        public static string[] OutputChannelOpDynCltrNames =
        {
                      "OpDynAutoCtrl_CH001",  "OpDynAutoCtrl_CH002",  "OpDynAutoCtrl_CH003",  "OpDynAutoCtrl_CH004",  "OpDynAutoCtrl_CH005",  "OpDynAutoCtrl_CH006",  "OpDynAutoCtrl_CH007",  "OpDynAutoCtrl_CH008",  "OpDynAutoCtrl_CH009",  "OpDynAutoCtrl_CH010",  "OpDynAutoCtrl_CH011",  "OpDynAutoCtrl_CH012",  "OpDynAutoCtrl_CH013",  "OpDynAutoCtrl_CH014",  "OpDynAutoCtrl_CH015",  "OpDynAutoCtrl_CH016",
           "OpDynAutoCtrl_CH017",  "OpDynAutoCtrl_CH018",  "OpDynAutoCtrl_CH019",  "OpDynAutoCtrl_CH020",  "OpDynAutoCtrl_CH021",  "OpDynAutoCtrl_CH022",  "OpDynAutoCtrl_CH023",  "OpDynAutoCtrl_CH024",  "OpDynAutoCtrl_CH025",  "OpDynAutoCtrl_CH026",  "OpDynAutoCtrl_CH027",  "OpDynAutoCtrl_CH028",  "OpDynAutoCtrl_CH029",  "OpDynAutoCtrl_CH030",  "OpDynAutoCtrl_CH031",  "OpDynAutoCtrl_CH032",
           "OpDynAutoCtrl_CH033",  "OpDynAutoCtrl_CH034",  "OpDynAutoCtrl_CH035",  "OpDynAutoCtrl_CH036",  "OpDynAutoCtrl_CH037",  "OpDynAutoCtrl_CH038",  "OpDynAutoCtrl_CH039",  "OpDynAutoCtrl_CH040",  "OpDynAutoCtrl_CH041",  "OpDynAutoCtrl_CH042",  "OpDynAutoCtrl_CH043",  "OpDynAutoCtrl_CH044",  "OpDynAutoCtrl_CH045",  "OpDynAutoCtrl_CH046",  "OpDynAutoCtrl_CH047",  "OpDynAutoCtrl_CH048",
           "OpDynAutoCtrl_CH049",  "OpDynAutoCtrl_CH050",  "OpDynAutoCtrl_CH051",  "OpDynAutoCtrl_CH052",  "OpDynAutoCtrl_CH053",  "OpDynAutoCtrl_CH054",  "OpDynAutoCtrl_CH055",  "OpDynAutoCtrl_CH056",  "OpDynAutoCtrl_CH057",  "OpDynAutoCtrl_CH058",  "OpDynAutoCtrl_CH059",  "OpDynAutoCtrl_CH060",  "OpDynAutoCtrl_CH061",  "OpDynAutoCtrl_CH062",  "OpDynAutoCtrl_CH063",  "OpDynAutoCtrl_CH064",
           "OpDynAutoCtrl_CH065",  "OpDynAutoCtrl_CH066",  "OpDynAutoCtrl_CH067",  "OpDynAutoCtrl_CH068",  "OpDynAutoCtrl_CH069",  "OpDynAutoCtrl_CH070",  "OpDynAutoCtrl_CH071",  "OpDynAutoCtrl_CH072",  "OpDynAutoCtrl_CH073",  "OpDynAutoCtrl_CH074",  "OpDynAutoCtrl_CH075",  "OpDynAutoCtrl_CH076",  "OpDynAutoCtrl_CH077",  "OpDynAutoCtrl_CH078",  "OpDynAutoCtrl_CH079",  "OpDynAutoCtrl_CH080",
           "OpDynAutoCtrl_CH081",  "OpDynAutoCtrl_CH082",  "OpDynAutoCtrl_CH083",  "OpDynAutoCtrl_CH084",  "OpDynAutoCtrl_CH085",  "OpDynAutoCtrl_CH086",  "OpDynAutoCtrl_CH087",  "OpDynAutoCtrl_CH088",  "OpDynAutoCtrl_CH089",  "OpDynAutoCtrl_CH090",  "OpDynAutoCtrl_CH091",  "OpDynAutoCtrl_CH092",  "OpDynAutoCtrl_CH093",  "OpDynAutoCtrl_CH094",  "OpDynAutoCtrl_CH095",  "OpDynAutoCtrl_CH096",
           "OpDynAutoCtrl_CH097",  "OpDynAutoCtrl_CH098",  "OpDynAutoCtrl_CH099",  "OpDynAutoCtrl_CH100",  "OpDynAutoCtrl_CH101",  "OpDynAutoCtrl_CH102",  "OpDynAutoCtrl_CH103",  "OpDynAutoCtrl_CH104",  "OpDynAutoCtrl_CH105",  "OpDynAutoCtrl_CH106",  "OpDynAutoCtrl_CH107",  "OpDynAutoCtrl_CH108",  "OpDynAutoCtrl_CH109",  "OpDynAutoCtrl_CH110",  "OpDynAutoCtrl_CH111",  "OpDynAutoCtrl_CH112",
           "OpDynAutoCtrl_CH113",  "OpDynAutoCtrl_CH114",  "OpDynAutoCtrl_CH115",  "OpDynAutoCtrl_CH116",  "OpDynAutoCtrl_CH117",  "OpDynAutoCtrl_CH118",  "OpDynAutoCtrl_CH119",  "OpDynAutoCtrl_CH120",  "OpDynAutoCtrl_CH121",  "OpDynAutoCtrl_CH122",  "OpDynAutoCtrl_CH123",  "OpDynAutoCtrl_CH124",  "OpDynAutoCtrl_CH125",  "OpDynAutoCtrl_CH126",  "OpDynAutoCtrl_CH127",  "OpDynAutoCtrl_CH128",
           "OpDynAutoCtrl_CH129",  "OpDynAutoCtrl_CH130",  "OpDynAutoCtrl_CH131",  "OpDynAutoCtrl_CH132",  "OpDynAutoCtrl_CH133",  "OpDynAutoCtrl_CH134",  "OpDynAutoCtrl_CH135",  "OpDynAutoCtrl_CH136",  "OpDynAutoCtrl_CH137",  "OpDynAutoCtrl_CH138",  "OpDynAutoCtrl_CH139", "OpDynAutoCtrl_CH140"

        };


        //Master Eq and Op Eq Channel names
        private static string[] OutputChannelOpEqCltrNames =
        {
            "OpEQAutoCtrl_MixLeft","OpEQAutoCtrl_MixRight","OpEQAutoCtrl_MixCentre",
            "OpEQAutoCtrl_Output_CH001","OpEQAutoCtrl_Output_CH002","OpEQAutoCtrl_Output_CH003","OpEQAutoCtrl_Output_CH004","OpEQAutoCtrl_Output_CH005","OpEQAutoCtrl_Output_CH006","OpEQAutoCtrl_Output_CH007","OpEQAutoCtrl_Output_CH008",
            "OpEQAutoCtrl_Output_CH009","OpEQAutoCtrl_Output_CH010","OpEQAutoCtrl_Output_CH011","OpEQAutoCtrl_Output_CH012","OpEQAutoCtrl_Output_CH013","OpEQAutoCtrl_Output_CH014","OpEQAutoCtrl_Output_CH015","OpEQAutoCtrl_Output_CH016",
            "OpEQAutoCtrl_Output_CH017","OpEQAutoCtrl_Output_CH018","OpEQAutoCtrl_Output_CH019","OpEQAutoCtrl_Output_CH020","OpEQAutoCtrl_Output_CH021","OpEQAutoCtrl_Output_CH022","OpEQAutoCtrl_Output_CH023","OpEQAutoCtrl_Output_CH024",
            "OpEQAutoCtrl_Output_CH025","OpEQAutoCtrl_Output_CH026","OpEQAutoCtrl_Output_CH027","OpEQAutoCtrl_Output_CH028","OpEQAutoCtrl_Output_CH029","OpEQAutoCtrl_Output_CH030","OpEQAutoCtrl_Output_CH031","OpEQAutoCtrl_Output_CH032",
            "OpEQAutoCtrl_Output_CH033","OpEQAutoCtrl_Output_CH034","OpEQAutoCtrl_Output_CH035","OpEQAutoCtrl_Output_CH036","OpEQAutoCtrl_Output_CH037","OpEQAutoCtrl_Output_CH038","OpEQAutoCtrl_Output_CH039","OpEQAutoCtrl_Output_CH040",
            "OpEQAutoCtrl_Output_CH041","OpEQAutoCtrl_Output_CH042","OpEQAutoCtrl_Output_CH043","OpEQAutoCtrl_Output_CH044","OpEQAutoCtrl_Output_CH045","OpEQAutoCtrl_Output_CH046","OpEQAutoCtrl_Output_CH047","OpEQAutoCtrl_Output_CH048",
            "OpEQAutoCtrl_Output_CH049","OpEQAutoCtrl_Output_CH050","OpEQAutoCtrl_Output_CH051","OpEQAutoCtrl_Output_CH052","OpEQAutoCtrl_Output_CH053","OpEQAutoCtrl_Output_CH054","OpEQAutoCtrl_Output_CH055","OpEQAutoCtrl_Output_CH056",
            "OpEQAutoCtrl_Output_CH057","OpEQAutoCtrl_Output_CH058","OpEQAutoCtrl_Output_CH059","OpEQAutoCtrl_Output_CH060","OpEQAutoCtrl_Output_CH061","OpEQAutoCtrl_Output_CH062","OpEQAutoCtrl_Output_CH063","OpEQAutoCtrl_Output_CH064",
            "OpEQAutoCtrl_Output_CH065","OpEQAutoCtrl_Output_CH066","OpEQAutoCtrl_Output_CH067","OpEQAutoCtrl_Output_CH068","OpEQAutoCtrl_Output_CH069","OpEQAutoCtrl_Output_CH070","OpEQAutoCtrl_Output_CH071","OpEQAutoCtrl_Output_CH072",
            "Output_END",
            "OpEQAutoCtrl_Monitor_Left","OpEQAutoCtrl_Monitor_Right","OpEQAutoCtrl_Monitor_Wedge","OpEQAutoCtrl_Phones_Left","OpEQAutoCtrl_Phones_Right","OutputScroll_MAX"
        };

        // Output Channel Gain
        public static string[] OutputChannelOpGainTrimCltrNames =
        {
            "OpGainTrimAutoCtrl_CH001","OpGainTrimAutoCtrl_CH002","OpGainTrimAutoCtrl_CH003","OpGainTrimAutoCtrl_CH004","OpGainTrimAutoCtrl_CH005","OpGainTrimAutoCtrl_CH006","OpGainTrimAutoCtrl_CH007","OpGainTrimAutoCtrl_CH008",
            "OpGainTrimAutoCtrl_CH009","OpGainTrimAutoCtrl_CH010","OpGainTrimAutoCtrl_CH011","OpGainTrimAutoCtrl_CH012","OpGainTrimAutoCtrl_CH013","OpGainTrimAutoCtrl_CH014","OpGainTrimAutoCtrl_CH015","OpGainTrimAutoCtrl_CH016",
            "OpGainTrimAutoCtrl_CH017","OpGainTrimAutoCtrl_CH018","OpGainTrimAutoCtrl_CH019","OpGainTrimAutoCtrl_CH020","OpGainTrimAutoCtrl_CH021","OpGainTrimAutoCtrl_CH022","OpGainTrimAutoCtrl_CH023","OpGainTrimAutoCtrl_CH024",
            "OpGainTrimAutoCtrl_CH025","OpGainTrimAutoCtrl_CH026","OpGainTrimAutoCtrl_CH027","OpGainTrimAutoCtrl_CH028","OpGainTrimAutoCtrl_CH029","OpGainTrimAutoCtrl_CH030","OpGainTrimAutoCtrl_CH031","OpGainTrimAutoCtrl_CH032",
            "OpGainTrimAutoCtrl_CH033","OpGainTrimAutoCtrl_CH034","OpGainTrimAutoCtrl_CH035","OpGainTrimAutoCtrl_CH036","OpGainTrimAutoCtrl_CH037","OpGainTrimAutoCtrl_CH038","OpGainTrimAutoCtrl_CH039","OpGainTrimAutoCtrl_CH040",
            "OpGainTrimAutoCtrl_CH041","OpGainTrimAutoCtrl_CH042","OpGainTrimAutoCtrl_CH043","OpGainTrimAutoCtrl_CH044","OpGainTrimAutoCtrl_CH045","OpGainTrimAutoCtrl_CH046","OpGainTrimAutoCtrl_CH047","OpGainTrimAutoCtrl_CH048",
            "OpGainTrimAutoCtrl_CH049","OpGainTrimAutoCtrl_CH050","OpGainTrimAutoCtrl_CH051","OpGainTrimAutoCtrl_CH052","OpGainTrimAutoCtrl_CH053","OpGainTrimAutoCtrl_CH054","OpGainTrimAutoCtrl_CH055","OpGainTrimAutoCtrl_CH056",
            "OpGainTrimAutoCtrl_CH057","OpGainTrimAutoCtrl_CH058","OpGainTrimAutoCtrl_CH059","OpGainTrimAutoCtrl_CH060","OpGainTrimAutoCtrl_CH061","OpGainTrimAutoCtrl_CH062","OpGainTrimAutoCtrl_CH063","OpGainTrimAutoCtrl_CH064",
            "OpGainTrimAutoCtrl_CH065","OpGainTrimAutoCtrl_CH066","OpGainTrimAutoCtrl_CH067","OpGainTrimAutoCtrl_CH068","OpGainTrimAutoCtrl_CH069","OpGainTrimAutoCtrl_CH070","OpGainTrimAutoCtrl_CH071","OpGainTrimAutoCtrl_CH072",
            "OpGainTrimAutoCtrl_CH073","OpGainTrimAutoCtrl_CH074","OpGainTrimAutoCtrl_CH075","OpGainTrimAutoCtrl_CH076","OpGainTrimAutoCtrl_CH077","OpGainTrimAutoCtrl_CH078","OpGainTrimAutoCtrl_CH079","OpGainTrimAutoCtrl_CH080",
            "OpGainTrimAutoCtrl_CH081","OpGainTrimAutoCtrl_CH082","OpGainTrimAutoCtrl_CH083","OpGainTrimAutoCtrl_CH084","OpGainTrimAutoCtrl_CH085","OpGainTrimAutoCtrl_CH086","OpGainTrimAutoCtrl_CH087","OpGainTrimAutoCtrl_CH088",
            "OpGainTrimAutoCtrl_CH089","OpGainTrimAutoCtrl_CH090","OpGainTrimAutoCtrl_CH091","OpGainTrimAutoCtrl_CH092","OpGainTrimAutoCtrl_CH093","OpGainTrimAutoCtrl_CH094","OpGainTrimAutoCtrl_CH095","OpGainTrimAutoCtrl_CH096",
            "OpGainTrimAutoCtrl_CH097","OpGainTrimAutoCtrl_CH098","OpGainTrimAutoCtrl_CH099","OpGainTrimAutoCtrl_CH100","OpGainTrimAutoCtrl_CH101","OpGainTrimAutoCtrl_CH102","OpGainTrimAutoCtrl_CH103","OpGainTrimAutoCtrl_CH104",
            "OpGainTrimAutoCtrl_CH105","OpGainTrimAutoCtrl_CH106","OpGainTrimAutoCtrl_CH107","OpGainTrimAutoCtrl_CH108","OpGainTrimAutoCtrl_CH109","OpGainTrimAutoCtrl_CH110","OpGainTrimAutoCtrl_CH111","OpGainTrimAutoCtrl_CH112",
            "OpGainTrimAutoCtrl_CH113","OpGainTrimAutoCtrl_CH114","OpGainTrimAutoCtrl_CH115","OpGainTrimAutoCtrl_CH116","OpGainTrimAutoCtrl_CH117","OpGainTrimAutoCtrl_CH118","OpGainTrimAutoCtrl_CH119","OpGainTrimAutoCtrl_CH120",
            "OpGainTrimAutoCtrl_CH121","OpGainTrimAutoCtrl_CH122","OpGainTrimAutoCtrl_CH123","OpGainTrimAutoCtrl_CH124","OpGainTrimAutoCtrl_CH125","OpGainTrimAutoCtrl_CH126","OpGainTrimAutoCtrl_CH127","OpGainTrimAutoCtrl_CH128",
            "OpGainTrimAutoCtrl_CH129","OpGainTrimAutoCtrl_CH130","OpGainTrimAutoCtrl_CH131","OpGainTrimAutoCtrl_CH132","OpGainTrimAutoCtrl_CH133","OpGainTrimAutoCtrl_CH134","OpGainTrimAutoCtrl_CH135","OpGainTrimAutoCtrl_CH136",
            "OpGainTrimAutoCtrl_CH137","OpGainTrimAutoCtrl_CH138","OpGainTrimAutoCtrl_CH139","OpGainTrimAutoCtrl_CH140",
        };

        // Voice Input and op  to  Surround Op
        public static string[] OutputChannelOpPanCltrNames =
        {
            "OpPanAutoCtrl_CH001","OpPanAutoCtrl_CH002","OpPanAutoCtrl_CH003","OpPanAutoCtrl_CH004","OpPanAutoCtrl_CH005","OpPanAutoCtrl_CH006","OpPanAutoCtrl_CH007","OpPanAutoCtrl_CH008",
            "OpPanAutoCtrl_CH009","OpPanAutoCtrl_CH010","OpPanAutoCtrl_CH011","OpPanAutoCtrl_CH012","OpPanAutoCtrl_CH013","OpPanAutoCtrl_CH014","OpPanAutoCtrl_CH015","OpPanAutoCtrl_CH016",
            "OpPanAutoCtrl_CH017","OpPanAutoCtrl_CH018","OpPanAutoCtrl_CH019","OpPanAutoCtrl_CH020","OpPanAutoCtrl_CH021","OpPanAutoCtrl_CH022","OpPanAutoCtrl_CH023","OpPanAutoCtrl_CH024",
            "OpPanAutoCtrl_CH025","OpPanAutoCtrl_CH026","OpPanAutoCtrl_CH027","OpPanAutoCtrl_CH028","OpPanAutoCtrl_CH029","OpPanAutoCtrl_CH030","OpPanAutoCtrl_CH031","OpPanAutoCtrl_CH032",
            "OpPanAutoCtrl_CH033","OpPanAutoCtrl_CH034","OpPanAutoCtrl_CH035","OpPanAutoCtrl_CH036","OpPanAutoCtrl_CH037","OpPanAutoCtrl_CH038","OpPanAutoCtrl_CH039","OpPanAutoCtrl_CH040",
            "OpPanAutoCtrl_CH041","OpPanAutoCtrl_CH042","OpPanAutoCtrl_CH043","OpPanAutoCtrl_CH044","OpPanAutoCtrl_CH045","OpPanAutoCtrl_CH046","OpPanAutoCtrl_CH047","OpPanAutoCtrl_CH048",
            "OpPanAutoCtrl_CH049","OpPanAutoCtrl_CH050","OpPanAutoCtrl_CH051","OpPanAutoCtrl_CH052","OpPanAutoCtrl_CH053","OpPanAutoCtrl_CH054","OpPanAutoCtrl_CH055","OpPanAutoCtrl_CH056",
            "OpPanAutoCtrl_CH057","OpPanAutoCtrl_CH058","OpPanAutoCtrl_CH059","OpPanAutoCtrl_CH060","OpPanAutoCtrl_CH061","OpPanAutoCtrl_CH062","OpPanAutoCtrl_CH063","OpPanAutoCtrl_CH064",
            "OpPanAutoCtrl_CH065","OpPanAutoCtrl_CH066","OpPanAutoCtrl_CH067","OpPanAutoCtrl_CH068","OpPanAutoCtrl_CH069","OpPanAutoCtrl_CH070","OpPanAutoCtrl_CH071","OpPanAutoCtrl_CH072",
            "OpPanAutoCtrl_CH073","OpPanAutoCtrl_CH074","OpPanAutoCtrl_CH075","OpPanAutoCtrl_CH076","OpPanAutoCtrl_CH077","OpPanAutoCtrl_CH078","OpPanAutoCtrl_CH079","OpPanAutoCtrl_CH080",
            "OpPanAutoCtrl_CH081","OpPanAutoCtrl_CH082","OpPanAutoCtrl_CH083","OpPanAutoCtrl_CH084","OpPanAutoCtrl_CH085","OpPanAutoCtrl_CH086","OpPanAutoCtrl_CH087","OpPanAutoCtrl_CH088",
            "OpPanAutoCtrl_CH089","OpPanAutoCtrl_CH090","OpPanAutoCtrl_CH091","OpPanAutoCtrl_CH092","OpPanAutoCtrl_CH093","OpPanAutoCtrl_CH094","OpPanAutoCtrl_CH095","OpPanAutoCtrl_CH096",
            "OpPanAutoCtrl_CH097","OpPanAutoCtrl_CH098","OpPanAutoCtrl_CH099","OpPanAutoCtrl_CH100","OpPanAutoCtrl_CH101","OpPanAutoCtrl_CH102","OpPanAutoCtrl_CH103","OpPanAutoCtrl_CH104",
            "OpPanAutoCtrl_CH105","OpPanAutoCtrl_CH106","OpPanAutoCtrl_CH107","OpPanAutoCtrl_CH108","OpPanAutoCtrl_CH109","OpPanAutoCtrl_CH110","OpPanAutoCtrl_CH111","OpPanAutoCtrl_CH112",
            "OpPanAutoCtrl_CH113","OpPanAutoCtrl_CH114","OpPanAutoCtrl_CH115","OpPanAutoCtrl_CH116","OpPanAutoCtrl_CH117","OpPanAutoCtrl_CH118","OpPanAutoCtrl_CH119","OpPanAutoCtrl_CH120",
            "OpPanAutoCtrl_CH121","OpPanAutoCtrl_CH122","OpPanAutoCtrl_CH123","OpPanAutoCtrl_CH124","OpPanAutoCtrl_CH125","OpPanAutoCtrl_CH126","OpPanAutoCtrl_CH127","OpPanAutoCtrl_CH128",
            "OpPanAutoCtrl_CH129","OpPanAutoCtrl_CH130","OpPanAutoCtrl_CH131","OpPanAutoCtrl_CH132","OpPanAutoCtrl_CH133","OpPanAutoCtrl_CH134","OpPanAutoCtrl_CH135","OpPanAutoCtrl_CH136",
            "OpPanAutoCtrl_CH137","OpPanAutoCtrl_CH138","OpPanAutoCtrl_CH139","OpPanAutoCtrl_CH140",
        };
        #endregion
        //*******************************     Constants for CDC platform channel sizes

        public static int OutputChannelsOffset = 3;

        #region Scroll display names

        // Scroll Controller Navigation names
        public static string[] ScrollNames =
        {
          "ScrollLeftSw", "ScrollRightSw", "GeqSw",  "FollowSw", "Swap" ,  "Shift"
        };

        // Scroll Names
        // Display Channel Names
        private static string[] ScrollOrderOutputChannelNames =
        {
           "MixLeft" , "MixRight" , "MixCentre" ,
           "Output_CH001", "Output_CH002", "Output_CH003", "Output_CH004", "Output_CH005", "Output_CH006", "Output_CH007", "Output_CH008", "Output_CH009", "Output_CH010",
           "Output_CH011", "Output_CH012", "Output_CH013", "Output_CH014", "Output_CH015", "Output_CH016", "Output_CH017", "Output_CH018", "Output_CH019", "Output_CH020",
           "Output_CH021", "Output_CH022", "Output_CH023", "Output_CH024", "Output_CH025", "Output_CH026", "Output_CH027", "Output_CH028", "Output_CH029", "Output_CH030",
           "Output_CH031", "Output_CH032", "Output_CH033", "Output_CH034", "Output_CH035", "Output_CH036", "Output_CH037", "Output_CH038", "Output_CH039", "Output_CH040",
           "Output_CH041", "Output_CH042", "Output_CH043", "Output_CH044", "Output_CH045", "Output_CH046", "Output_CH047", "Output_CH048", "Output_CH049", "Output_CH050",
           "Output_CH051", "Output_CH052", "Output_CH053", "Output_CH054", "Output_CH055", "Output_CH056", "Output_CH057", "Output_CH058", "Output_CH059", "Output_CH060",
           "Output_CH061", "Output_CH062", "Output_CH063", "Output_CH064", "Output_CH065", "Output_CH066", "Output_CH067", "Output_CH068", "Output_CH069", "Output_CH070",
           "Output_CH071", "Output_CH072",
           "Output_END",
           "Output_MonitorLeft","Output_MonitorRight","Output_MonitorCentre","Output_PhonesLeft","Output_PhonesRight",
            "OutputScroll_MAX"
        };

        // Input Channel Name
        public static string[] SystemInputChannelNames =
        {

           "Input_CH001", "Input_CH002", "Input_CH003", "Input_CH004", "Input_CH005", "Input_CH006", "Input_CH007", "Input_CH008", "Input_CH009", "Input_CH010",
           "Input_CH011", "Input_CH012", "Input_CH013", "Input_CH014", "Input_CH015", "Input_CH016", "Input_CH017", "Input_CH018", "Input_CH019", "Input_CH020",
           "Input_CH021", "Input_CH022", "Input_CH023", "Input_CH024", "Input_CH025", "Input_CH026", "Input_CH027", "Input_CH028", "Input_CH029", "Input_CH030",
           "Input_CH031", "Input_CH032", "Input_CH033", "Input_CH034", "Input_CH035", "Input_CH036", "Input_CH037", "Input_CH038", "Input_CH039", "Input_CH040",
           "Input_CH041", "Input_CH042", "Input_CH043", "Input_CH044", "Input_CH045", "Input_CH046", "Input_CH047", "Input_CH048", "Input_CH049", "Input_CH050",
           "Input_CH051", "Input_CH052", "Input_CH053", "Input_CH054", "Input_CH055", "Input_CH056", "Input_CH057", "Input_CH058", "Input_CH059", "Input_CH060",
           "Input_CH061", "Input_CH062", "Input_CH063", "Input_CH064", "Input_CH065", "Input_CH066", "Input_CH067", "Input_CH068", "Input_CH069", "Input_CH070",
           "Input_CH071", "Input_CH072", "Input_CH073", "Input_CH074", "Input_CH075", "Input_CH076", "Input_CH077", "Input_CH078", "Input_CH079", "Input_CH080",
           "Input_CH081", "Input_CH082", "Input_CH083", "Input_CH084", "Input_CH085", "Input_CH086", "Input_CH087", "Input_CH088", "Input_CH089", "Input_CH090",
           "Input_CH091", "Input_CH092", "Input_CH093", "Input_CH094", "Input_CH095", "Input_CH096", "Input_CH097", "Input_CH098", "Input_CH099", "Input_CH100",
           "Input_CH101", "Input_CH102", "Input_CH103", "Input_CH104", "Input_CH105", "Input_CH106", "Input_CH107", "Input_CH108", "Input_CH109", "Input_CH110",
           "Input_CH111", "Input_CH112", "Input_CH113", "Input_CH114", "Input_CH115", "Input_CH116", "Input_CH117", "Input_CH118", "Input_CH119", "Input_CH120",
           "Input_CH121", "Input_CH122", "Input_CH123", "Input_CH124", "Input_CH125", "Input_CH126", "Input_CH127", "Input_CH128", "Input_CH129", "Input_CH130",
           "Input_CH131", "Input_CH132", "Input_CH133", "Input_CH134", "Input_CH135", "Input_CH136", "Input_CH137", "Input_CH138", "Input_CH139", "Input_CH140"
        };

        // Monitor Channel Name
        public static string[] SystemListenChannelNames =
        {
            "Output_MonitorLeft","Output_MonitorRight","Output_MonitorCentre","Output_PhonesLeft","Output_PhonesRight"
        };

        // Mix Channel Name
        public static string[] SystemMixChannelNames =
        {
            "MixLeft" , "MixRight" , "MixCentre"
        };

        /// <summary>
        /// Five labels in the same order as SystemListenChannelNames above, which repeats entries
        /// 76–80 of the 82-entry output lists (SystemOutputChannelNames,
        /// ScrollOrderOutputChannelNames and the output controller arrays). In those lists, 0–2 are
        /// the mixes, 3–74 are channels 1–72, 75 is "Output_END", 76–80 are monitors and phones,
        /// and 81 is "OutputScroll_MAX". Channel n is therefore at OutputChannelsOffset + n − 1;
        /// for example, channel 72 is at 74.
        /// </summary>
        public static string[] DiplayedMonitorNames =
        {
            "Monitor L","Monitor R","Monitor C","Phone L","Phone R"

        };

        // Output Channel Name
        private static string[] SystemOutputChannelNames =
        {
           "MixLeft" , "MixRight" , "MixCentre" ,
           "Output_CH001", "Output_CH002", "Output_CH003", "Output_CH004", "Output_CH005", "Output_CH006", "Output_CH007", "Output_CH008", "Output_CH009", "Output_CH010",
           "Output_CH011", "Output_CH012", "Output_CH013", "Output_CH014", "Output_CH015", "Output_CH016", "Output_CH017", "Output_CH018", "Output_CH019", "Output_CH020",
           "Output_CH021", "Output_CH022", "Output_CH023", "Output_CH024", "Output_CH025", "Output_CH026", "Output_CH027", "Output_CH028", "Output_CH029", "Output_CH030",
           "Output_CH031", "Output_CH032", "Output_CH033", "Output_CH034", "Output_CH035", "Output_CH036", "Output_CH037", "Output_CH038", "Output_CH039", "Output_CH040",
           "Output_CH041", "Output_CH042", "Output_CH043", "Output_CH044", "Output_CH045", "Output_CH046", "Output_CH047", "Output_CH048", "Output_CH049", "Output_CH050",
           "Output_CH051", "Output_CH052", "Output_CH053", "Output_CH054", "Output_CH055", "Output_CH056", "Output_CH057", "Output_CH058", "Output_CH059", "Output_CH060",
           "Output_CH061", "Output_CH062", "Output_CH063", "Output_CH064", "Output_CH065", "Output_CH066", "Output_CH067", "Output_CH068", "Output_CH069", "Output_CH070",
           "Output_CH071", "Output_CH072",
           "Output_END",
           "Output_MonitorLeft","Output_MonitorRight","Output_MonitorCentre","Output_PhonesLeft","Output_PhonesRight",
           "OutputScroll_MAX"
        };

        // Talkback  Channel Name
        public static string[] SystemTalkBackChannelName =
        {
            "TalkBack"
        };

        // Touch screen names
        public static string[] TouchNames =
        {
            "Touch_01", "Touch_02", "Touch_03", "Touch_04", "Touch_05", "Touch_06", "Touch_07", "Touch_08", "Touch_09", "Touch_10", "Touch_11", "Touch_12", "Touch_13", "Touch_14","Touch_15","Touch_16"
        };

        //*******************************      Constants for CDC6 Vca Channels and drivers.

        // VCA Controller names
        public static string[] VcaControllerNames =
        {
            "VcaController",
            "VCA_01","VCA_02","VCA_03","VCA_04","VCA_05","VCA_06","VCA_07","VCA_08","VCA_09","VCA_10","VCA_11","VCA_12","VCA_13","VCA_14","VCA_15","VCA_16"
        };

        // Delaygroup Controller names
        public static string[] DelaygroupControllerNames =
        {
            "DelaygroupController","Delaygroup_A","Delaygroup_B","Delaygroup_C","Delaygroup_D","Delaygroup_E","Delaygroup_F","Delaygroup_G","Delaygroup_H",
            "Delaygroup_I","Delaygroup_J","Delaygroup_K","Delaygroup_L","Delaygroup_M","Delaygroup_N","Delaygroup_O","Delaygroup_P",
        };

        // The Master LEDs on Upper Encoders default Colours
        public static Brush[] VCAColour =
        {
            Brushes.Red, Brushes.Yellow,Brushes.Green,Brushes.Brown,Brushes.Blue,Brushes.Pink,Brushes.BlueViolet,Brushes.Magenta,Brushes.Cyan,
            Brushes.LimeGreen,Brushes.LightSteelBlue, Brushes.LemonChiffon, Brushes.DarkOliveGreen, Brushes.OrangeRed, Brushes.IndianRed, Brushes.LightSkyBlue,
        };

        // Master Colour FOreground
        public static Brush[] VCATextColour =
        {
            Brushes.White, Brushes.Black,Brushes.White,Brushes.White,Brushes.White,Brushes.Black,Brushes.White,Brushes.White,Brushes.Black,
            Brushes.White,Brushes.Black, Brushes.Black, Brushes.White,Brushes.White,Brushes.White,Brushes.Black,
        };

        // No Master Default colour
        public static Brush[] VCANoColour =
        {
            Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,
            Brushes.LightGray,Brushes.LightGray,Brushes.LightGray,Brushes.LightGray, Brushes.LightGray, Brushes.LightGray, Brushes.LightGray,
        };

        //No Master Default Colour (Foreground)
        public static Brush[] VCATextNoColour =
        {
             Brushes.Black,Brushes.Black,Brushes.Black,Brushes.Black,Brushes.Black,Brushes.Black,Brushes.Black,Brushes.Black,Brushes.Black, 
             Brushes.Black,Brushes.Black, Brushes.Black, Brushes.Black, Brushes.Black, Brushes.Black, Brushes.Black,
        };

        // Input layer default OLED Name
        public static string[] InputLayerOledNames =
        {
            "IpOled_01", "IpOled_02", "IpOled_03", "IpOled_04", "IpOled_05", "IpOled_06", "IpOled_07", "IpOled_08",
            "IpOled_09", "IpOled_10", "IpOled_11", "IpOled_12", "IpOled_13", "IpOled_14", "IpOled_15", "IpOled_16",
        };

        // Used by GPIO Controller

        // Mute and User Option   (903 / 802 Compatibility)
        public static string[] MuteOptionName =
        {
           "Mute Group ","Global Delay","FX Window", "Global Input B", "User Layer Window", "Fast Vca\nLeft Surface", "Fast Vca\nRight Surface",
           "Talk to Bus","Talk to Busses","Waves","Waves","Dummy","Flip","Previous Cue","Next Cue"
        };

        // Mute GPIO user Button Options  Colours  (903 / 802 Compatibility)
        public static SwitchDrv.SwitchColours[,] MuteUserOptionColours =
        {
            { SwitchDrv.SwitchColours.WHITE,SwitchDrv.SwitchColours.RED },
            { SwitchDrv.SwitchColours.BLUE,SwitchDrv.SwitchColours.OFF },
            { SwitchDrv.SwitchColours.BLUE,SwitchDrv.SwitchColours.WHITE },

            { SwitchDrv.SwitchColours.YELLOW,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.YELLOW,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.GREEN,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.GREEN,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.PINK,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.PINK,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.CYAN,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.CYAN,SwitchDrv.SwitchColours.WHITE },
            { SwitchDrv.SwitchColours.OFF,SwitchDrv.SwitchColours.OFF },
            { SwitchDrv.SwitchColours.OFF,SwitchDrv.SwitchColours.OFF },
            { SwitchDrv.SwitchColours.RED,SwitchDrv.SwitchColours.RED },
            { SwitchDrv.SwitchColours.GREEN,SwitchDrv.SwitchColours.GREEN },
        };



        // Used By GPIO and The Control Surface Controller
        public static Color[] CustomLayerColourOrderColor =
        {
            Colors.Black, Colors.Red,Colors.Green, (Color)(new ColorConverter().ConvertFrom("#FFFDEB00")),Colors.Blue,Colors.Magenta,Colors.Cyan,Colors.White
        };

        // Used by GPIO
        public static SwitchDrv.SwitchColours[] CustomLayerColourOrderSwitch =
        {
            SwitchDrv.SwitchColours.OFF,SwitchDrv.SwitchColours.RED,SwitchDrv.SwitchColours.GREEN,SwitchDrv.SwitchColours.YELLOW,SwitchDrv.SwitchColours.BLUE,
            SwitchDrv.SwitchColours.PINK,SwitchDrv.SwitchColours.CYAN,SwitchDrv.SwitchColours.WHITE
        };


        // User Definable Master faders
        public static string[] MasterFaderNames =
        {
            "MasterFader1_On", "MasterFader2_On", "MasterFader3_On", "MasterFader4_On" ,
            "MasterFader1_Solo", "MasterFader2_Solo", "MasterFader3_Solo", "MasterFader4_Solo" ,
            "MasterFader1", "MasterFader2", "MasterFader3", "MasterFader4" ,
            "MasterFaderOled1", "MasterFaderOled2", "MasterFaderOled3", "MasterFaderOled4" , "MasterFaderOled5", "MasterFaderOled6", "MasterFaderOled7", "MasterFaderOled8"  ,
        };

        // Left and Right User Def Surface OLED nanmes
        public static string[] UserDefButtonsOledNames =
        {
           "LeftUserDefOled1",  "LeftUserDefOled2",  "LeftUserDefOled3",  "LeftUserDefOled4", "LeftUserDefOled5",
           "RightUserDefOled1",  "RightUserDefOled2",  "RightUserDefOled3",  "RightUserDefOled4", "RightUserDefOled5",
        };

        // Vca and Delay Group Controller names
        public static string VcaGroupCtrlDevice = "VcaGroupCtrl";                                   // Vca Group Controller name
        /// <summary>
        /// Single controller names for the VCA and delay groups. They differ from "VcaController"
        /// and "DelaygroupController" at index 0 of the arrays above.
        /// </summary>
        public static string DelayGroupCtrlDevice = "DelayGroupCtrl";                               // Delay Group Controller name

        #region Subsystem Controller names
        // Subsystem names
        public static string[] SystemInputSocketNames =
        {
        "UnAssigned",
          "Mic XLR 1-1", "Mic XLR 1-2", "Mic XLR 1-3" ,"Mic XLR 1-4" ,"Mic XLR 1-5" ,"Mic XLR 1-6" ,"Mic XLR 1-7" ,"Mic XLR 1-8" ,
             "Mic XLR 1-9","Mic XLR 1-10" ,"Mic XLR 1-11" ,"Mic XLR 1-12" ,"Mic XLR 1-13" ,"Mic XLR 1-14" ,"Mic XLR 1-15" ,"Mic XLR 1-16" ,
              "Mic XLR 1-17","Mic XLR 1-18","Mic XLR 1-19" ,"Mic XLR 1-20" ,"Mic XLR 1-21","Mic XLR 1-22" ,"Mic XLR 1-23" ,"Mic XLR 1-24" ,
               "Mic XLR 1-25","Mic XLR 1-26","Mic XLR 1-27"  ,"Mic XLR 1-28" ,"Mic XLR 1-29","Mic XLR 1-30" ,"Mic XLR 1-31" ,"Mic XLR 1-32",
                "Mic XLR 1-33","Mic XLR 1-34","Mic XLR 1-35"  ,"Mic XLR 1-36" ,"Mic XLR 1-37","Mic XLR 1-38" ,"Mic XLR 1-39" ,"Mic XLR 1-40",
                "Mic XLR 1-41","Mic XLR 1-42","Mic XLR 1-43"  ,"Mic XLR 1-44" ,"Mic XLR 1-45","Mic XLR 1-46" ,"Mic XLR 1-47" ,"Mic XLR 1-48",
                    "Mic XLR 1-49","Mic XLR 1-50","Mic XLR 1-51"  ,"Mic XLR 1-52" ,"Mic XLR 1-53","Mic XLR 1-54" ,"Mic XLR 1-55" ,"Mic XLR 1-56",
                    "Mic XLR 1-57","Mic XLR 1-58","Mic XLR 1-59"  ,"Mic XLR 1-60" ,"Mic XLR 1-61","Mic XLR 1-62" ,"Mic XLR 1-63" ,"Mic XLR 1-64",
                  "Mic XLR 2-1","Mic XLR 2-2","Mic XLR 2-3"  ,"Mic XLR 2-4" ,"Mic XLR 2-5"  ,"Mic XLR 2-6"  ,"Mic XLR 2-7"  ,"Mic XLR 2-8",
                    "Mic XLR 2-9","Mic XLR 2-10","Mic XLR 2-11","Mic XLR 2-12","Mic XLR 2-13" ,"Mic XLR 2-14" ,"Mic XLR 2-15" ,"Mic XLR 2-16",
                    "Mic XLR 2-17" ,"Mic XLR 2-18","Mic XLR 2-19","Mic XLR 2-20","Mic XLR 2-21" ,"Mic XLR 2-22" ,"Mic XLR 2-23" ,"Mic XLR 2-24",
                    "Mic XLR 2-25" ,"Mic XLR 2-26","Mic XLR 2-27","Mic XLR 2-28","Mic XLR 2-29" ,"Mic XLR 2-30" ,"Mic XLR 2-31" ,"Mic XLR 2-32",
                    "Mic XLR 2-33" ,"Mic XLR 2-34","Mic XLR 2-35","Mic XLR 2-36","Mic XLR 2-37" ,"Mic XLR 2-38" ,"Mic XLR 2-39" ,"Mic XLR 2-40",
                    "Mic XLR 2-41" ,"Mic XLR 2-42","Mic XLR 2-43","Mic XLR 2-44","Mic XLR 2-45" ,"Mic XLR 2-46" ,"Mic XLR 2-47" ,"Mic XLR 2-48",
                    "Mic XLR 2-49" ,"Mic XLR 2-50","Mic XLR 2-51","Mic XLR 2-52","Mic XLR 2-53" ,"Mic XLR 2-54" ,"Mic XLR 2-55" ,"Mic XLR 2-56",
                    "Mic XLR 2-57" ,"Mic XLR 2-58","Mic XLR 2-59","Mic XLR 2-60","Mic XLR 2-61" ,"Mic XLR 2-62" ,"Mic XLR 2-63" ,"Mic XLR 2-64",

                    "Loc In [A1]", "Loc In [A2]", "Loc In [A3]","Loc In [A4]","Loc In [A5]","Loc In [A6]", "Loc In [A7]", "Loc In [A8]",
                    "Loc In [B1]", "Loc In [B2]", "Loc In [B3]","Loc In [B4]","Loc In [B5]","Loc In [B6]", "Loc In [B7]", "Loc In [B8]",
                    "Loc In [C1]", "Loc In [C2]", "Loc In [C3]","Loc In [C4]","Loc In [C5]","Loc In [C6]", "Loc In [C7]", "Loc In [C8]",
                    "Loc In [D1]", "Loc In [D2]", "Loc In [D3]","Loc In [D4]","Loc In [D5]","Loc In [D6]", "Loc In [D7]", "Loc In [D8]",
                    "Loc In [E1]", "Loc In [E2]", "Loc In [E3]","Loc In [E4]","Loc In [E5]","Loc In [E6]", "Loc In [E7]", "Loc In [E8]",
                    "Loc In [F1]", "Loc In [F2]", "Loc In [F3]","Loc In [F4]","Loc In [F5]","Loc In [F6]", "Loc In [F7]", "Loc In [F8]",
                    "Loc In [G1]", "Loc In [G2]", "Loc In [G3]","Loc In [G4]","Loc In [G5]","Loc In [G6]", "Loc In [G7]", "Loc In [G8]",
                    "Loc In [H1]", "Loc In [H2]", "Loc In [H3]","Loc In [H4]","Loc In [H5]","Loc In [H6]", "Loc In [H7]", "Loc In [H8]",

                    "TB Mic","TalkBack In","Monitor L","Monitor R","Monitor W","Talk back","Osc","Phones L","Phones R","Monitor 8",

                    "From Fx1 L","From Fx1 R","From Fx2 L","From Fx2 R","From Fx3 L","From Fx3 R","From Fx4 L","From Fx4 R","From Fx5 L","From Fx5 R","From Fx6 L","From Fx6 R","From Fx7 L","From Fx7 R","From Fx8 L","From Fx8 R",
                    "From Fx9 L","From Fx9 R","From Fx10 L","From Fx10 R","From Fx11 L","From Fx11 R","From Fx12 L","From Fx12 R","From Fx13 L","From Fx13 R","From Fx14 L","From Fx14 R","From Fx15 L","From Fx15 R","From Fx16 L","From Fx16 R",

                    "From Waves 1","From Waves 2","From Waves 3","From Waves 4","From Waves 5","From Waves 6","From Waves 7","From Waves 8","From Waves 9","From Waves 10","From Waves 11","From Waves 12","From Waves 13","From Waves 14","From Waves 15","From Waves 16",
                    "From Waves 17","From Waves 18","From Waves 19","From Waves 20","From Waves 21","From Waves 22","From Waves 23","From Waves 24","From Waves 25","From Waves 26","From Waves 27","From Waves 28","From Waves 29","From Waves 30","From Waves 31","From Waves 32",
                    "From Waves 33","From Waves 34","From Waves 35","From Waves 36","From Waves 37","From Waves 38","From Waves 39","From Waves 40","From Waves 41","From Waves 42","From Waves 43","From Waves 44","From Waves 45","From Waves 46","From Waves 47","From Waves 48",
                    "From Waves 49","From Waves 50","From Waves 51","From Waves 52","From Waves 53","From Waves 54","From Waves 55","From Waves 56","From Waves 57","From Waves 58","From Waves 59","From Waves 60","From Waves 61","From Waves 62","From Waves 63","From Waves 64",
        };

        /// <summary>
        /// The same text as index 0 of every system socket array here. SystemInputSocketNames above
        /// has 299 entries: 1–64 Mic XLR 1-n, 65–128 Mic XLR 2-n, 129–192 Loc In A1 to H8, 193–202
        /// ten utility inputs, 203–234 effect returns and 235–298 sixty-four numbered returns. Loc
        /// In letter L, digit d sits at 129 + 8 × (L − A) + d − 1; for example, C3 is at 147.
        /// </summary>
        public static string UnAssignedSystemSocketName = "UnAssigned";

        /// <summary>
        /// 297 entries. 0 is "UnAssigned", 1–64 are Out XLR 1-1 to 1-64, 65–128 are Out XLR 2-1 to
        /// 2-64, 129–192 are Loc Out A1 to H8, 193–200 are eight monitor and utility outputs,
        /// 201–232 are effect sends (unit n L at 199 + 2n), and 233–296 are sixty-four numbered
        /// sends. The input array has ten utility entries against eight here, so from the effect
        /// entries onward the indices differ by two (From Fx1 L at 203, To Fx1 L at 201).
        /// </summary>
        public static string[] SystemOutPutSocketNames =
        {
            "UnAssigned",

                    "Out XLR 1-1", "Out XLR 1-2", "Out XLR 1-3","Out XLR 1-4","Out XLR 1-5","Out XLR 1-6", "Out XLR 1-7", "Out XLR 1-8","Out XLR 1-9" ,"Out XLR 1-10",
                    "Out XLR 1-11","Out XLR 1-12" ,"Out XLR 1-13" ,"Out XLR 1-14", "Out XLR 1-15", "Out XLR 1-16" ,"Out XLR 1-17","Out XLR 1-18" ,"Out XLR 1-19","Out XLR 1-20",
                    "Out XLR 1-21", "Out XLR 1-22","Out XLR 1-23","Out XLR 1-24" ,"Out XLR 1-25", "Out XLR 1-26", "Out XLR 1-27" ,"Out XLR 1-28" ,"Out XLR 1-29","Out XLR 1-30",
                    "Out XLR 1-31","Out XLR 1-32","Out XLR 1-33","Out XLR 1-34","Out XLR 1-35","Out XLR 1-36", "Out XLR 1-37", "Out XLR 1-38","Out XLR 1-39" ,"Out XLR 1-40" ,
                    "Out XLR 1-41","Out XLR 1-42" ,"Out XLR 1-43" ,"Out XLR 1-44","Out XLR 1-45","Out XLR 1-46" ,"Out XLR 1-47","Out XLR 1-48" ,"Out XLR 1-49","Out XLR 1-50"  ,
                    "Out XLR 1-51","Out XLR 1-52","Out XLR 1-53","Out XLR 1-54","Out XLR 1-55","Out XLR 1-56", "Out XLR 1-57", "Out XLR 1-58","Out XLR 1-59" ,"Out XLR 1-60" ,
                    "Out XLR 1-61","Out XLR 1-62" ,"Out XLR 1-63" ,"Out XLR 1-64","Out XLR 2-1",
                    "Out XLR 2-2" ,"Out XLR 2-3","Out XLR 2-4" ,"Out XLR 2-5","Out XLR 2-6" ,"Out XLR 2-7","Out XLR 2-8" , "Out XLR 2-9", "Out XLR 2-10","Out XLR 2-11" ,
                    "Out XLR 2-12","Out XLR 2-13","Out XLR 2-14","Out XLR 2-15" ,"Out XLR 2-16","Out XLR 2-17", "Out XLR 2-18","Out XLR 2-19" ,"Out XLR 2-20" ,"Out XLR 2-21",
                    "Out XLR 2-22","Out XLR 2-23" ,"Out XLR 2-24","Out XLR 2-25" ,"Out XLR 2-26", "Out XLR 2-27","Out XLR 2-28" ,"Out XLR 2-29", "Out XLR 2-30","Out XLR 2-31",
                    "Out XLR 2-32" ,"Out XLR 2-33","Out XLR 2-34","Out XLR 2-35","Out XLR 2-36", "Out XLR 2-37", "Out XLR 2-38","Out XLR 2-39" ,"Out XLR 2-40" ,
                    "Out XLR 2-41","Out XLR 2-42" ,"Out XLR 2-43" ,"Out XLR 2-44","Out XLR 2-45","Out XLR 2-46" ,"Out XLR 2-47","Out XLR 2-48" ,"Out XLR 2-49","Out XLR 2-50",
                    "Out XLR 2-51","Out XLR 2-52" ,"Out XLR 2-53" , "Out XLR 2-54" , "Out XLR 2-55","Out XLR 2-56" , "Out XLR 2-57","Out XLR 2-58", "Out XLR 2-59", "Out XLR 2-60",
                    "Out XLR 2-61","Out XLR 2-62" ,"Out XLR 2-63" ,"Out XLR 2-64",

                    "Loc Out [A1]", "Loc Out [A2]", "Loc Out [A3]","Loc Out [A4]","Loc Out [A5]","Loc Out [A6]", "Loc Out [A7]", "Loc Out [A8]",
                    "Loc Out [B1]", "Loc Out [B2]", "Loc Out [B3]","Loc Out [B4]","Loc Out [B5]","Loc Out [B6]", "Loc Out [B7]", "Loc Out [B8]",
                    "Loc Out [C1]", "Loc Out [C2]", "Loc Out [C3]","Loc Out [C4]","Loc Out [C5]","Loc Out [C6]", "Loc Out [C7]", "Loc Out [C8]",
                    "Loc Out [D1]", "Loc Out [D2]", "Loc Out [D3]","Loc Out [D4]","Loc Out [D5]","Loc Out [D6]", "Loc Out [D7]", "Loc Out [D8]",
                    "Loc Out [E1]", "Loc Out [E2]", "Loc Out [E3]","Loc Out [E4]","Loc Out [E5]","Loc Out [E6]", "Loc Out [E7]", "Loc Out [E8]",
                    "Loc Out [F1]", "Loc Out [F2]", "Loc Out [F3]","Loc Out [F4]","Loc Out [F5]","Loc Out [F6]", "Loc Out [F7]", "Loc Out [F8]",
                    "Loc Out [G1]", "Loc Out [G2]", "Loc Out [G3]","Loc Out [G4]","Loc Out [G5]","Loc Out [G6]", "Loc Out [G7]", "Loc Out [G8]",
                    "Loc Out [H1]", "Loc Out [H2]", "Loc Out [H3]","Loc Out [H4]","Loc Out [H5]","Loc Out [H6]", "Loc Out [H7]", "Loc Out [H8]",


                    "Monitor L","Monitor R","Monitor W"," TalkBack","Osc","Phones L","Phones R","Monitor 8",

                    "To Fx1 L","To Fx1 R","To Fx2 L","To Fx2 R","To Fx3 L","To Fx3 R","To Fx4 L","To Fx4 R","To Fx5 L","To Fx5 R","To Fx6 L","To Fx6 R","To Fx7 L","To Fx7 R","To Fx8 L","To Fx8 R",
                    "To Fx9 L","To Fx9 R","To Fx10 L","To Fx10 R","To Fx11 L","To Fx11 R","To Fx12 L","To Fx12 R","To Fx13 L","To Fx13 R","To Fx14 L","To Fx14 R","To Fx15 L","To Fx15 R","To Fx16 L","To Fx16 R",

                    "To Waves 1","To Waves 2","To Waves 3","To Waves 4","To Waves 5","To Waves 6","To Waves 7","To Waves 8","To Waves 9","To Waves 10","To Waves 11","To Waves 12","To Waves 13","To Waves 14","To Waves 15","To Waves 16",
                    "To Waves 17","To Waves 18","To Waves 19","To Waves 20","To Waves 21","To Waves 22","To Waves 23","To Waves 24","To Waves 25","To Waves 26","To Waves 27","To Waves 28","To Waves 29","To Waves 30","To Waves 31","To Waves 32",
                    "To Waves 33","To Waves 34","To Waves 35","To Waves 36","To Waves 37","To Waves 38","To Waves 39","To Waves 40","To Waves 41","To Waves 42","To Waves 43","To Waves 44","To Waves 45","To Waves 46","To Waves 47","To Waves 48",
                    "To Waves 49","To Waves 50","To Waves 51","To Waves 52","To Waves 53","To Waves 54","To Waves 55","To Waves 56","To Waves 57","To Waves 58","To Waves 59","To Waves 60","To Waves 61","To Waves 62","To Waves 63","To Waves 64",

        };



        /// <summary>
        /// 129 entries. Index 0 is "UnAssigned", port 1 channel n is at index n, and port 2 channel
        /// n is at 64 + n; for example, MADI Op 2-10 is at 74. The digital input and output arrays
        /// that follow share this layout and differ only in their prefix text.
        /// </summary>
        public static string[] SystemOutPutMadiSocketNames =
        {
            "UnAssigned",

                    "MADI Op 1-1", "MADI Op 1-2", "MADI Op 1-3","MADI Op 1-4","MADI Op 1-5","MADI Op 1-6", "MADI Op 1-7", "MADI Op 1-8","MADI Op 1-9" ,"MADI Op 1-10",
                    "MADI Op 1-11","MADI Op 1-12" ,"MADI Op 1-13" ,"MADI Op 1-14", "MADI Op 1-15", "MADI Op 1-16" ,"MADI Op 1-17","MADI Op 1-18" ,"MADI Op 1-19","MADI Op 1-20",
                    "MADI Op 1-21", "MADI Op 1-22","MADI Op 1-23","MADI Op 1-24" ,"MADI Op 1-25", "MADI Op 1-26", "MADI Op 1-27" ,"MADI Op 1-28" ,"MADI Op 1-29","MADI Op 1-30",
                    "MADI Op 1-31","MADI Op 1-32","MADI Op 1-33","MADI Op 1-34","MADI Op 1-35","MADI Op 1-36", "MADI Op 1-37", "MADI Op 1-38","MADI Op 1-39" ,"MADI Op 1-40" ,
                    "MADI Op 1-41","MADI Op 1-42" ,"MADI Op 1-43" ,"MADI Op 1-44","MADI Op 1-45","MADI Op 1-46" ,"MADI Op 1-47","MADI Op 1-48" ,"MADI Op 1-49","MADI Op 1-50"  ,
                    "MADI Op 1-51","MADI Op 1-52","MADI Op 1-53","MADI Op 1-54","MADI Op 1-55","MADI Op 1-56", "MADI Op 1-57", "MADI Op 1-58","MADI Op 1-59" ,"MADI Op 1-60" ,
                    "MADI Op 1-61","MADI Op 1-62" ,"MADI Op 1-63" ,"MADI Op 1-64",

                    "MADI Op 2-1","MADI Op 2-2" ,"MADI Op 2-3" ,"MADI Op 2-4" ,"MADI Op 2-5" ,"MADI Op 2-6" , "MADI Op 2-7", "MADI Op 2-8" ,"MADI Op 2-9", "MADI Op 2-10",
                    "MADI Op 2-11","MADI Op 2-12" ,"MADI Op 2-13" ,"MADI Op 2-14" , "MADI Op 2-15" ,"MADI Op 2-16" ,"MADI Op 2-17","MADI Op 2-18" ,"MADI Op 2-19","MADI Op 2-20",
                    "MADI Op 2-21" , "MADI Op 2-22" ,"MADI Op 2-23" ,"MADI Op 2-24" ,"MADI Op 2-25" , "MADI Op 2-26" , "MADI Op 2-27" ,"MADI Op 2-28" ,"MADI Op 2-29","MADI Op 2-30",
                    "MADI Op 2-31" ,"MADI Op 2-32","MADI Op 2-33" ,"MADI Op 2-34" ,"MADI Op 2-35" ,"MADI Op 2-36" , "MADI Op 2-37" , "MADI Op 2-38","MADI Op 2-39" ,"MADI Op 2-40" ,
                    "MADI Op 2-41","MADI Op 2-42","MADI Op 2-43","MADI Op 2-44","MADI Op 2-45","MADI Op 2-46","MADI Op 2-47","MADI Op 2-48" , "MADI Op 2-49", "MADI Op 2-50"  ,
                    "MADI Op 2-51","MADI Op 2-52" ,"MADI Op 2-53" ,"MADI Op 2-54" ,"MADI Op 2-55","MADI Op 2-56" ,"MADI Op 2-57","MADI Op 2-58" , "MADI Op 2-59", "MADI Op 2-60",
                    "MADI Op 2-61","MADI Op 2-62" ,"MADI Op 2-63" ,"MADI Op 2-64"
        };

          /// <summary>
          /// Same layout as the output array above: MADI Ip 1-n at n and 2-n at 64 + n, 129 entries
          /// in all.
          /// </summary>
          public static string[] SystemInputMadiSocketNames =
        {
            "UnAssigned",

                    "MADI Ip 1-1", "MADI Ip 1-2", "MADI Ip 1-3","MADI Ip 1-4","MADI Ip 1-5","MADI Ip 1-6", "MADI Ip 1-7", "MADI Ip 1-8","MADI Ip 1-9" ,"MADI Ip 1-10",
                    "MADI Ip 1-11","MADI Ip 1-12" ,"MADI Ip 1-13" ,"MADI Ip 1-14", "MADI Ip 1-15", "MADI Ip 1-16" ,"MADI Ip 1-17","MADI Ip 1-18" ,"MADI Ip 1-19","MADI Ip 1-20",
                    "MADI Ip 1-21", "MADI Ip 1-22","MADI Ip 1-23","MADI Ip 1-24" ,"MADI Ip 1-25", "MADI Ip 1-26", "MADI Ip 1-27" ,"MADI Ip 1-28" ,"MADI Ip 1-29","MADI Ip 1-30",
                    "MADI Ip 1-31","MADI Ip 1-32","MADI Ip 1-33","MADI Ip 1-34","MADI Ip 1-35","MADI Ip 1-36", "MADI Ip 1-37", "MADI Ip 1-38","MADI Ip 1-39" ,"MADI Ip 1-40" ,
                    "MADI Ip 1-41","MADI Ip 1-42" ,"MADI Ip 1-43" ,"MADI Ip 1-44","MADI Ip 1-45","MADI Ip 1-46" ,"MADI Ip 1-47","MADI Ip 1-48" ,"MADI Ip 1-49","MADI Ip 1-50"  ,
                    "MADI Ip 1-51","MADI Ip 1-52","MADI Ip 1-53","MADI Ip 1-54","MADI Ip 1-55","MADI Ip 1-56", "MADI Ip 1-57", "MADI Ip 1-58","MADI Ip 1-59" ,"MADI Ip 1-60" ,
                    "MADI Ip 1-61","MADI Ip 1-62" ,"MADI Ip 1-63" ,"MADI Ip 1-64",

                    "MADI Ip 2-1","MADI Ip 2-2" ,"MADI Ip 2-3" ,"MADI Ip 2-4" ,"MADI Ip 2-5" ,"MADI Ip 2-6" , "MADI Ip 2-7", "MADI Ip 2-8" ,"MADI Ip 2-9", "MADI Ip 2-10",
                    "MADI Ip 2-11","MADI Ip 2-12" ,"MADI Ip 2-13" ,"MADI Ip 2-14" , "MADI Ip 2-15" ,"MADI Ip 2-16" ,"MADI Ip 2-17","MADI Ip 2-18" ,"MADI Ip 2-19","MADI Ip 2-20",
                    "MADI Ip 2-21" , "MADI Ip 2-22" ,"MADI Ip 2-23" ,"MADI Ip 2-24" ,"MADI Ip 2-25" , "MADI Ip 2-26" , "MADI Ip 2-27" ,"MADI Ip 2-28" ,"MADI Ip 2-29","MADI Ip 2-30",
                    "MADI Ip 2-31" ,"MADI Ip 2-32","MADI Ip 2-33" ,"MADI Ip 2-34" ,"MADI Ip 2-35" ,"MADI Ip 2-36" , "MADI Ip 2-37" , "MADI Ip 2-38","MADI Ip 2-39" ,"MADI Ip 2-40" ,
                    "MADI Ip 2-41","MADI Ip 2-42","MADI Ip 2-43","MADI Ip 2-44","MADI Ip 2-45","MADI Ip 2-46","MADI Ip 2-47","MADI Ip 2-48" , "MADI Ip 2-49", "MADI Ip 2-50"  ,
                    "MADI Ip 2-51","MADI Ip 2-52" ,"MADI Ip 2-53" ,"MADI Ip 2-54" ,"MADI Ip 2-55","MADI Ip 2-56" ,"MADI Ip 2-57","MADI Ip 2-58" , "MADI Ip 2-59", "MADI Ip 2-60",
                    "MADI Ip 2-61","MADI Ip 2-62" ,"MADI Ip 2-63" ,"MADI Ip 2-64"
        };

        /// <summary>
        /// Same 129-entry layout as the MADI arrays with a different prefix: index 64 is the last
        /// channel of group 1 and index 65 the first of group 2.
        /// </summary>
        public static string[] SystemOutPutDanteSocketNames =
        {
            "UnAssigned",

                    "Dante Op 1-1", "Dante Op 1-2", "Dante Op 1-3","Dante Op 1-4","Dante Op 1-5","Dante Op 1-6", "Dante Op 1-7", "Dante Op 1-8","Dante Op 1-9" ,"Dante Op 1-10",
                    "Dante Op 1-11","Dante Op 1-12" ,"Dante Op 1-13" ,"Dante Op 1-14", "Dante Op 1-15", "Dante Op 1-16" ,"Dante Op 1-17","Dante Op 1-18" ,"Dante Op 1-19","Dante Op 1-20",
                    "Dante Op 1-21", "Dante Op 1-22","Dante Op 1-23","Dante Op 1-24" ,"Dante Op 1-25", "Dante Op 1-26", "Dante Op 1-27" ,"Dante Op 1-28" ,"Dante Op 1-29","Dante Op 1-30",
                    "Dante Op 1-31","Dante Op 1-32","Dante Op 1-33","Dante Op 1-34","Dante Op 1-35","Dante Op 1-36", "Dante Op 1-37", "Dante Op 1-38","Dante Op 1-39" ,"Dante Op 1-40" ,
                    "Dante Op 1-41","Dante Op 1-42" ,"Dante Op 1-43" ,"Dante Op 1-44","Dante Op 1-45","Dante Op 1-46" ,"Dante Op 1-47","Dante Op 1-48" ,"Dante Op 1-49","Dante Op 1-50"  ,
                    "Dante Op 1-51","Dante Op 1-52","Dante Op 1-53","Dante Op 1-54","Dante Op 1-55","Dante Op 1-56", "Dante Op 1-57", "Dante Op 1-58","Dante Op 1-59" ,"Dante Op 1-60" ,
                    "Dante Op 1-61","Dante Op 1-62" ,"Dante Op 1-63" ,"Dante Op 1-64",

                    "Dante Op 2-1","Dante Op 2-2" ,"Dante Op 2-3" ,"Dante Op 2-4" ,"Dante Op 2-5" ,"Dante Op 2-6" , "Dante Op 2-7", "Dante Op 2-8" ,"Dante Op 2-9", "Dante Op 2-10",
                    "Dante Op 2-11","Dante Op 2-12" ,"Dante Op 2-13" ,"Dante Op 2-14" , "Dante Op 2-15" ,"Dante Op 2-16" ,"Dante Op 2-17","Dante Op 2-18" ,"Dante Op 2-19","Dante Op 2-20",
                    "Dante Op 2-21" , "Dante Op 2-22" ,"Dante Op 2-23" ,"Dante Op 2-24" ,"Dante Op 2-25" , "Dante Op 2-26" , "Dante Op 2-27" ,"Dante Op 2-28" ,"Dante Op 2-29","Dante Op 2-30",
                    "Dante Op 2-31" ,"Dante Op 2-32","Dante Op 2-33" ,"Dante Op 2-34" ,"Dante Op 2-35" ,"Dante Op 2-36" , "Dante Op 2-37" , "Dante Op 2-38","Dante Op 2-39" ,"Dante Op 2-40" ,
                    "Dante Op 2-41","Dante Op 2-42","Dante Op 2-43","Dante Op 2-44","Dante Op 2-45","Dante Op 2-46","Dante Op 2-47","Dante Op 2-48" , "Dante Op 2-49", "Dante Op 2-50"  ,
                    "Dante Op 2-51","Dante Op 2-52" ,"Dante Op 2-53" ,"Dante Op 2-54" ,"Dante Op 2-55","Dante Op 2-56" ,"Dante Op 2-57","Dante Op 2-58" , "Dante Op 2-59", "Dante Op 2-60",
                    "Dante Op 2-61","Dante Op 2-62" ,"Dante Op 2-63" ,"Dante Op 2-64"
        };

          /// <summary>
          /// Same layout again, so an index valid for one digital input array names the matching
          /// channel in the others.
          /// </summary>
          public static string[] SystemInputDanteSocketNames =
        {
            "UnAssigned",

                    "Dante Ip 1-1", "Dante Ip 1-2", "Dante Ip 1-3","Dante Ip 1-4","Dante Ip 1-5","Dante Ip 1-6", "Dante Ip 1-7", "Dante Ip 1-8","Dante Ip 1-9" ,"Dante Ip 1-10",
                    "Dante Ip 1-11","Dante Ip 1-12" ,"Dante Ip 1-13" ,"Dante Ip 1-14", "Dante Ip 1-15", "Dante Ip 1-16" ,"Dante Ip 1-17","Dante Ip 1-18" ,"Dante Ip 1-19","Dante Ip 1-20",
                    "Dante Ip 1-21", "Dante Ip 1-22","Dante Ip 1-23","Dante Ip 1-24" ,"Dante Ip 1-25", "Dante Ip 1-26", "Dante Ip 1-27" ,"Dante Ip 1-28" ,"Dante Ip 1-29","Dante Ip 1-30",
                    "Dante Ip 1-31","Dante Ip 1-32","Dante Ip 1-33","Dante Ip 1-34","Dante Ip 1-35","Dante Ip 1-36", "Dante Ip 1-37", "Dante Ip 1-38","Dante Ip 1-39" ,"Dante Ip 1-40" ,
                    "Dante Ip 1-41","Dante Ip 1-42" ,"Dante Ip 1-43" ,"Dante Ip 1-44","Dante Ip 1-45","Dante Ip 1-46" ,"Dante Ip 1-47","Dante Ip 1-48" ,"Dante Ip 1-49","Dante Ip 1-50"  ,
                    "Dante Ip 1-51","Dante Ip 1-52","Dante Ip 1-53","Dante Ip 1-54","Dante Ip 1-55","Dante Ip 1-56", "Dante Ip 1-57", "Dante Ip 1-58","Dante Ip 1-59" ,"Dante Ip 1-60" ,
                    "Dante Ip 1-61","Dante Ip 1-62" ,"Dante Ip 1-63" ,"Dante Ip 1-64",

                    "Dante Ip 2-1","Dante Ip 2-2" ,"Dante Ip 2-3" ,"Dante Ip 2-4" ,"Dante Ip 2-5" ,"Dante Ip 2-6" , "Dante Ip 2-7", "Dante Ip 2-8" ,"Dante Ip 2-9", "Dante Ip 2-10",
                    "Dante Ip 2-11","Dante Ip 2-12" ,"Dante Ip 2-13" ,"Dante Ip 2-14" , "Dante Ip 2-15" ,"Dante Ip 2-16" ,"Dante Ip 2-17","Dante Ip 2-18" ,"Dante Ip 2-19","Dante Ip 2-20",
                    "Dante Ip 2-21" , "Dante Ip 2-22" ,"Dante Ip 2-23" ,"Dante Ip 2-24" ,"Dante Ip 2-25" , "Dante Ip 2-26" , "Dante Ip 2-27" ,"Dante Ip 2-28" ,"Dante Ip 2-29","Dante Ip 2-30",
                    "Dante Ip 2-31" ,"Dante Ip 2-32","Dante Ip 2-33" ,"Dante Ip 2-34" ,"Dante Ip 2-35" ,"Dante Ip 2-36" , "Dante Ip 2-37" , "Dante Ip 2-38","Dante Ip 2-39" ,"Dante Ip 2-40" ,
                    "Dante Ip 2-41","Dante Ip 2-42","Dante Ip 2-43","Dante Ip 2-44","Dante Ip 2-45","Dante Ip 2-46","Dante Ip 2-47","Dante Ip 2-48" , "Dante Ip 2-49", "Dante Ip 2-50"  ,
                    "Dante Ip 2-51","Dante Ip 2-52" ,"Dante Ip 2-53" ,"Dante Ip 2-54" ,"Dante Ip 2-55","Dante Ip 2-56" ,"Dante Ip 2-57","Dante Ip 2-58" , "Dante Ip 2-59", "Dante Ip 2-60",
                    "Dante Ip 2-61","Dante Ip 2-62" ,"Dante Ip 2-63" ,"Dante Ip 2-64"
        };

        /// <summary>
        /// 129 entries in the shared digital layout. This list is separate from the 64-entry CDC5
        /// and CDC6 tables, whose AES names use 1L/1R pairs instead of numbered channels.
        /// </summary>
        public static string[] SystemOutPutAesSocketNames =
        {
            "UnAssigned",

                    "AES Op 1-1", "AES Op 1-2", "AES Op 1-3","AES Op 1-4","AES Op 1-5","AES Op 1-6", "AES Op 1-7", "AES Op 1-8","AES Op 1-9" ,"AES Op 1-10",
                    "AES Op 1-11","AES Op 1-12" ,"AES Op 1-13" ,"AES Op 1-14", "AES Op 1-15", "AES Op 1-16" ,"AES Op 1-17","AES Op 1-18" ,"AES Op 1-19","AES Op 1-20",
                    "AES Op 1-21", "AES Op 1-22","AES Op 1-23","AES Op 1-24" ,"AES Op 1-25", "AES Op 1-26", "AES Op 1-27" ,"AES Op 1-28" ,"AES Op 1-29","AES Op 1-30",
                    "AES Op 1-31","AES Op 1-32","AES Op 1-33","AES Op 1-34","AES Op 1-35","AES Op 1-36", "AES Op 1-37", "AES Op 1-38","AES Op 1-39" ,"AES Op 1-40" ,
                    "AES Op 1-41","AES Op 1-42" ,"AES Op 1-43" ,"AES Op 1-44","AES Op 1-45","AES Op 1-46" ,"AES Op 1-47","AES Op 1-48" ,"AES Op 1-49","AES Op 1-50"  ,
                    "AES Op 1-51","AES Op 1-52","AES Op 1-53","AES Op 1-54","AES Op 1-55","AES Op 1-56", "AES Op 1-57", "AES Op 1-58","AES Op 1-59" ,"AES Op 1-60" ,
                    "AES Op 1-61","AES Op 1-62" ,"AES Op 1-63" ,"AES Op 1-64",

                    "AES Op 2-1","AES Op 2-2" ,"AES Op 2-3" ,"AES Op 2-4" ,"AES Op 2-5" ,"AES Op 2-6" , "AES Op 2-7", "AES Op 2-8" ,"AES Op 2-9", "AES Op 2-10",
                    "AES Op 2-11","AES Op 2-12" ,"AES Op 2-13" ,"AES Op 2-14" , "AES Op 2-15" ,"AES Op 2-16" ,"AES Op 2-17","AES Op 2-18" ,"AES Op 2-19","AES Op 2-20",
                    "AES Op 2-21" , "AES Op 2-22" ,"AES Op 2-23" ,"AES Op 2-24" ,"AES Op 2-25" , "AES Op 2-26" , "AES Op 2-27" ,"AES Op 2-28" ,"AES Op 2-29","AES Op 2-30",
                    "AES Op 2-31" ,"AES Op 2-32","AES Op 2-33" ,"AES Op 2-34" ,"AES Op 2-35" ,"AES Op 2-36" , "AES Op 2-37" , "AES Op 2-38","AES Op 2-39" ,"AES Op 2-40" ,
                    "AES Op 2-41","AES Op 2-42","AES Op 2-43","AES Op 2-44","AES Op 2-45","AES Op 2-46","AES Op 2-47","AES Op 2-48" , "AES Op 2-49", "AES Op 2-50"  ,
                    "AES Op 2-51","AES Op 2-52" ,"AES Op 2-53" ,"AES Op 2-54" ,"AES Op 2-55","AES Op 2-56" ,"AES Op 2-57","AES Op 2-58" , "AES Op 2-59", "AES Op 2-60",
                    "AES Op 2-61","AES Op 2-62" ,"AES Op 2-63" ,"AES Op 2-64"
        };

          /// <summary>
          /// Same layout: a value from 1 to 128 names a socket, 0 is "UnAssigned", and any value of
          /// 129 or more falls outside the array.
          /// </summary>
          public static string[] SystemInputAesSocketNames =
        {
            "UnAssigned",

                    "AES Ip 1-1", "AES Ip 1-2", "AES Ip 1-3","AES Ip 1-4","AES Ip 1-5","AES Ip 1-6", "AES Ip 1-7", "AES Ip 1-8","AES Ip 1-9" ,"AES Ip 1-10",
                    "AES Ip 1-11","AES Ip 1-12" ,"AES Ip 1-13" ,"AES Ip 1-14", "AES Ip 1-15", "AES Ip 1-16" ,"AES Ip 1-17","AES Ip 1-18" ,"AES Ip 1-19","AES Ip 1-20",
                    "AES Ip 1-21", "AES Ip 1-22","AES Ip 1-23","AES Ip 1-24" ,"AES Ip 1-25", "AES Ip 1-26", "AES Ip 1-27" ,"AES Ip 1-28" ,"AES Ip 1-29","AES Ip 1-30",
                    "AES Ip 1-31","AES Ip 1-32","AES Ip 1-33","AES Ip 1-34","AES Ip 1-35","AES Ip 1-36", "AES Ip 1-37", "AES Ip 1-38","AES Ip 1-39" ,"AES Ip 1-40" ,
                    "AES Ip 1-41","AES Ip 1-42" ,"AES Ip 1-43" ,"AES Ip 1-44","AES Ip 1-45","AES Ip 1-46" ,"AES Ip 1-47","AES Ip 1-48" ,"AES Ip 1-49","AES Ip 1-50"  ,
                    "AES Ip 1-51","AES Ip 1-52","AES Ip 1-53","AES Ip 1-54","AES Ip 1-55","AES Ip 1-56", "AES Ip 1-57", "AES Ip 1-58","AES Ip 1-59" ,"AES Ip 1-60" ,
                    "AES Ip 1-61","AES Ip 1-62" ,"AES Ip 1-63" ,"AES Ip 1-64",

                    "AES Ip 2-1","AES Ip 2-2" ,"AES Ip 2-3" ,"AES Ip 2-4" ,"AES Ip 2-5" ,"AES Ip 2-6" , "AES Ip 2-7", "AES Ip 2-8" ,"AES Ip 2-9", "AES Ip 2-10",
                    "AES Ip 2-11","AES Ip 2-12" ,"AES Ip 2-13" ,"AES Ip 2-14" , "AES Ip 2-15" ,"AES Ip 2-16" ,"AES Ip 2-17","AES Ip 2-18" ,"AES Ip 2-19","AES Ip 2-20",
                    "AES Ip 2-21" , "AES Ip 2-22" ,"AES Ip 2-23" ,"AES Ip 2-24" ,"AES Ip 2-25" , "AES Ip 2-26" , "AES Ip 2-27" ,"AES Ip 2-28" ,"AES Ip 2-29","AES Ip 2-30",
                    "AES Ip 2-31" ,"AES Ip 2-32","AES Ip 2-33" ,"AES Ip 2-34" ,"AES Ip 2-35" ,"AES Ip 2-36" , "AES Ip 2-37" , "AES Ip 2-38","AES Ip 2-39" ,"AES Ip 2-40" ,
                    "AES Ip 2-41","AES Ip 2-42","AES Ip 2-43","AES Ip 2-44","AES Ip 2-45","AES Ip 2-46","AES Ip 2-47","AES Ip 2-48" , "AES Ip 2-49", "AES Ip 2-50"  ,
                    "AES Ip 2-51","AES Ip 2-52" ,"AES Ip 2-53" ,"AES Ip 2-54" ,"AES Ip 2-55","AES Ip 2-56" ,"AES Ip 2-57","AES Ip 2-58" , "AES Ip 2-59", "AES Ip 2-60",
                    "AES Ip 2-61","AES Ip 2-62" ,"AES Ip 2-63" ,"AES Ip 2-64"
        };
        #endregion
        #endregion//
        #endregion

        /// <summary>
        /// Starts true; as a public non-readonly static, any code can change it at run time.
        /// </summary>
        public static bool ReSettableSV = true;

    }
}//
