/*
 * Holds the names, file names, extensions, format strings and a validation pattern that the
 * application shares, as compile-time constants, together with enums for remote cue commands, cue
 * states, channel kinds, controllers and cue save modes. Because the members are const, their
 * values are copied into each calling assembly at build time, so a changed value takes effect only
 * where callers are rebuilt. Several enums give one number more than one name. Parsing either name
 * yields the same value, but turning such a value back into text may return any of its names.
 */
using System;

namespace SharedResources
{
    /// <summary>
    /// This class contains all the Constant strings that are used throughout the application.
    /// </summary>

    public static class ConstStrings
    {
        /// <summary>
        /// The cue name pattern below uses an unbounded repeat, so a length check against this
        /// limit has to be made separately.
        /// </summary>
        public const int MaxCueNameLength = 50;

        // ------------------------------ Constant strings go here having a STR_ prefix here -------

        public const string STR_Name = "Name";
        public const string STR_Description = "Description";
        public const string STR_Project = "Project";
        public const string STR_Show = "Show";
        public const string STR_Command = "Command";
        /// <summary>
        /// Several values differ from their constant names (CueDisplay here, also Reload, OrigNum,
        /// XSelectedCuesList and NoOfChannels), so stored text must be matched against the
        /// constant's value, not its name. CueDisplay is also the name of a RemoteCueCommand
        /// member.
        /// </summary>
        public const string STR_CommandDisplay = "CueDisplay";
        public const string STR_ReloadFlag = "Reload";
        public const string STR_Number = "Number";
        public const string STR_OrigNumber = "OrigNum";
        public const string STR_Mask = "Mask";
        public const string STR_Cue = "Cue";
        public const string STR_CueList = "CueList";
        public const string STR_Valid = "Valid";
        public const string STR_Time = "Time";
        public const string STR_Status = "Status";
        public const string STR_Reference = "Reference";
        public const string STR_ReplayScope = "ReplayScope";
        public const string STR_AutofadeUpTime = "AutofadeUpTime";
        public const string STR_AutofadeDownTime = "AutofadeDownTime";
        public const string STR_AutoFadeChannels = "AutoFadeChannels";
        public const string STR_AutoFadeBusses = "AutoFadeBusses";
        public const string STR_Locked = "Locked";
        public const string STR_Default = "Default";
        /// <summary>
        /// These are lowercase, as XML booleans are written, while bool.ToString yields True and
        /// False with capitals; an ordinal comparison against these constants needs the value
        /// lowercased first.
        /// </summary>
        public const string STR_True = "true";
        public const string STR_False = "false";
        public const string STR_ElementList = "ElementList";
        public const string STR_GPIO = "GPIO";
        /// <summary>
        /// The three update command values spell names of RemoteCueCommand members, so Enum.Parse
        /// on them returns FilterUpdate (2), CueListSeqUpdate (3) and CueEventsUpdate (4).
        /// </summary>
        public const string STR_CommandFilterUpdate = "CueListFilterUpdate";
        public const string STR_CommandSeqUpdate = "CueListSeqUpdate";
        public const string STR_CommandEventsUpdate = "CueEventsUpdate";
        public const string STR_ExportCommand = "ExportCommand";
        public const string STR_ImportCommand = "ImportCommand";
        public const string STR_Yes = "yes";
        public const string STR_No = "no";
        public const string STR_XCueList = "XCueList";
        public const string STR_XSelectedCueList = "XSelectedCuesList";
        public const string STR_ShowName = "ShowName";
        public const string STR_ProjectName = "ProjectName";
        public const string STR_CurrentFileName = "CurrentFileName";
        public const string STR_NewFileName = "NewFileName";
        public const string STR_ImportProject = "ImportProject";
        public const string STR_ShowActivate = "ShowActivate";
        public const string STR_FileType = "FileType";
        public const string STR_TypeProject = "P";
        public const string STR_TypeShow = "S";
        public const string STR_Parts = "Parts";
        public const string STR_PartNo = "PartNo";
        public const string STR_TotalNoParts = "TotalNoParts";
        public const string STR_ActiveFlag = "ActiveFlag";
        public const string STR_ReName = "ReName";
        public const string STR_Save = "Save";
        public const string STR_Delete = "Delete";
        public const string STR_File = "File";
        public const string STR_Path = "Path";
        public const string STR_UserOptionsXml = "UserOptions.xml";
        public const string STR_RecallSafeOptionsXml = "RecallSafeOptions.xml";
        public const string STR_ChannelsKeyBoardEntryXml = "ChannelsKeyBoardEntry.xml";
        public const string STR_BusesKeyBoardEntryXml = "BusesKeyBoardEntry.xml";        
        public const string STR_HasProjectSettings = "HasProjectSettings";
        public const string STR_HasSettingsLib = "HasSettingsLib";
        public const string STR_HasUserDefLayers = "HasUserDefLayers";
        public const string STR_HasRackRouting = "HasRackRouting";
        /// <summary>
        /// The value includes the leading dot, as do all the extension constants below, so a base
        /// name is joined by plain concatenation: "Show1" + STR_Xml gives "Show1.xml".
        /// </summary>
        public const string STR_Xml = ".xml";
        public const string STR_LIB = "LIB";
        public const string STR_LIB_Sequence = "LIB_Sequence";
        public const string STR_SingleFxDelay = "SingleFxDelay";
        public const string STR_SingleFxUnit = "SingleFxUnit";
        public const string STR_SourcePlatform = "SourcePlatform";
        public const string STR_CurrentProjectName = "CurrentProjectName";
        public const string STR_NewProjectName = "NewProjectName";
        public const string STR_CurrentShowName = "CurrentShowName";
        public const string STR_NewShowName = "NewShowName";
        public const string STR_Backup1 = "backup1";
        public const string STR_Backup2 = "backup2";
        public const string STR_TempSnapShots = "TempSnapShots";
        public const string STR_CueEventDefsFile = "CueEventDefinitions.xml";
        public const string STR_MIDI = "MIDI";
        public const string STR_CueEventList = "CueEventList";
        public const string STR_FilterSelection = "FilterSelection";
        public const string STR_Filter = "Filter";
        public const string STR_CueEventDefs = "CueEventDefs";
        public const string STR_CueEvent = "CueEvent";
        public const string STR_CueEventCode = "Code";
        /// <summary>
        /// This has the same value as STR_Name, so a lookup by the text Name cannot tell which of
        /// the two constants was meant.
        /// </summary>
        public const string STR_CueEventName = "Name";
        public const string STR_CueEventColor = "Color";
        public const string STR_CueEventNoParams = "NoParams";
        public const string STR_CueEventNoChannels = "NoOfChannels";
        public const string STR_CueEventMax = "Max";
        public const string STR_CueEventMin = "Min";
        public const string STR_Type = "Type";
        public const string STR_Param = "Param";
        public const string STR_CueEventChannel = "Channel";
        public const string STR_CueEventParam1 = "Param1";
        public const string STR_CueEventParam2 = "Param2";
        public const string STR_MIDINote = "NOTE";
        public const string STR_MIDIInt = "INT";
        /// <summary>
        /// The placeholders are {0} method name, {1} line number and {2} exception text.
        /// Utils.ItemCount formats the same wording and fills them from
        /// MethodBase.GetCurrentMethod, ExceptionHelper.GetExceptionLine and the exception.
        /// </summary>
        public const string STR_ExceptionMsg = "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.";
        /// <summary>
        /// The first character may be anything except whitespace; every later character must be a
        /// letter, a decimal digit, whitespace or punctuation. "Scene 1" matches. " Intro" fails on
        /// the leading space, "Act+2" fails because + is a symbol, not punctuation, and the empty
        /// string fails because one character is required.
        /// </summary>
        public const string STR_CueNameValidationRE = @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$";
        public const string STR_GalritraExports = "GalritraExports";
        /// <summary>
        /// This verbatim string holds two characters, a colon and a backslash; the @ keeps the
        /// backslash from starting an escape.
        /// </summary>
        public const string STR_Constant = @":\";
        /// <summary>
        /// The ? is a single-character slot, so this wildcard matches the .cpf and .csf names
        /// below.
        /// </summary>
        public const string STR_ExportFileMask = "*.c?f";
        public const string STR_ProjectExtension = ".cpf";
        public const string STR_SettingsLibExtension = ".cpfl";
        public const string STR_ProjectSettingsExtension = ".cpfu";
        public const string STR_UserDefLayersExtension = ".cpfd";
        public const string STR_SlaveRackRoutingExtension = ".cpfr";
        public const string STR_SafeSettingsExtension = ".cpfs";
        public const string STR_ShowExtension = ".csf";
        public const string STR_DALRIVIK = "DALRIVIK";
        public const string STR_DeleteCue = "Delete Cue";
        /// <summary>
        /// {0} is filled by string.Format; for a cue named Intro the text reads: Deleting cue:
        /// 'Intro'.  Are you sure?
        /// </summary>
        public const string STR_DeleteCueRUSure = "Deleting cue: '{0}'.  Are you sure?";
        
        // ---------------------------------------------------- end of constant strings -----

        public enum RemoteCueCommand
        {
            /// <summary>
            /// NoCommand is 0, the enum's default. Undefined and the two CueList names below are
            /// aliases that add no new numbers, so the values run 0 to 4.
            /// </summary>
            NoCommand,
            CueDisplay,
            FilterUpdate,
            CueListSeqUpdate,
            CueEventsUpdate,
            Undefined = NoCommand,
            CueListFilterUpdate = FilterUpdate,
            CueListEventsUpdate = CueEventsUpdate
        }
    }

    /// <summary>
    /// Groups the cue-related enums; like ConstStrings it holds no state.
    /// </summary>
    public static class StaticCueData
    {
        /// <summary>
        /// Only the numbers 0 and 1 exist here; default(CueStatus) is InActive.
        /// </summary>
        public enum CueStatus
        {
            InActive = 0,
            Active = 1,
            // Other spellings of the same two states, as callers write them.
            Inactive = InActive,
            Valid = Active
        }
    
        /// <summary>
        /// The base members run 0 (Input) to 14 (AesSettings); each alias below reuses one of these
        /// numbers.
        /// </summary>
        public enum ChannelType
        {
            Input,
            Output,
            Audio,
            MuteGroupCtrl,
            MuteGroup,
            VcaGroupCtrl,
            VcaGroup,
            DelayGroupCtrl,
            DelayGroup,
            SingleFxUnit,
            SingleFxReverb,
            SingleFxModulation,
            SingleFxDelay,
            AudioRack,
            AesSettings,
            // Other spellings of the members above, as the surface objects write them.
            InputChannel = Input,
            MAIN_INPUT = Input,
            OutputChannel = Output,
            MAIN_OUTPUT = Output,
            BusMatrix = Audio,
            eMUTE_GROUP_GLOBAL = MuteGroupCtrl,
            eMUTE_GROUP = MuteGroup,
            VcaGroupController = VcaGroupCtrl,
            kCueDelayGroupController = DelayGroupCtrl,
            FX_UNIT = SingleFxUnit,
            FxReverbUnit = SingleFxReverb,
            ModulationCue = SingleFxModulation,
            DelayCue = SingleFxDelay,
            D8XX = AudioRack,
            // Further tags that surface objects store their cue and library items under.
            BusChannel = AesSettings + 1,
            DRE,
            MONO,
            OPAL_GEQ,
            Midi,
            GEQ,
            Monitor,
            /// <summary>
            /// None is 22, not 0, so an unset ChannelType field reads as Input, not None.
            /// </summary>
            None
        }

        /// <summary>
        /// Controller kinds; each value is that controller's ChannelType, as callers cast one to
        /// the other.
        /// </summary>
        public enum Controllers
        {
            /// <summary>
            /// The value is 5, the same as ChannelType.VcaGroupCtrl and its alias
            /// VcaGroupController, so a cast between the two enums keeps the meaning.
            /// </summary>
            VcaControllers = ChannelType.VcaGroupCtrl
        }
    
        /// <summary>
        /// The members up to SaveEditNotSptBackup are numbered 0 to 21; the aliases at the end
        /// reuse earlier numbers, and SaveEdit shares 0, the default.
        /// </summary>
        public enum CueSaveType
        {
            SaveCurrent,
            SaveNew,
            InsertCue,      // original function - obsolete now because new cues are now automatically inserted after the current cue (i.e., original AddCue function)
            AddCue,         // same as original InsertCue function (i.e., new cues are now always inserted after the current one)
            DefaultProject,
            DefaultShow,
            CreateShow,
            SnapShot,
            SaveLibrary,
            SaveRipple,
            PreviewSnapShot,
            User1SnapShot,
            User2SnapShot,
            AddTo,
            Replace,
            DontSaveToHistory,
            ClearCache,
            NoBackupButtonSetting,
            NoBackupFaderSetting,
            NoBackupMoreSetting,
            SaveEntryNotSptBackup,
            SaveEditNotSptBackup,
            SaveEdit = SaveCurrent,
            /// <summary>
            /// Insert equals AddCue (3), not InsertCue (2), so code testing for InsertCue does not
            /// catch values written as Insert.
            /// </summary>
            Insert = AddCue,
            Default = DefaultProject,
            UpdateSnapshot = SnapShot,
            /// <summary>
            /// ActiveItem equals DontSaveToHistory (15), so a switch cannot list both names as
            /// separate cases; duplicate case values do not compile.
            /// </summary>
            ActiveItem = DontSaveToHistory
        }
    }
}
