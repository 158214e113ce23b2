using System;
using System.Diagnostics;
using System.IO;

using LorroFen.Properties;

namespace LorroFen
{
    /// <summary>
    /// The console's folder names and the active project, show and cue, kept in the LorroFen
    /// settings. Locations without a drive are taken under the root of the system drive.
    /// </summary>
    public static class EcoProp
    {
        public enum ActiveOrSelected
        {
            Active,
            Selected
        }

        /// <summary>
        /// Raised when the active show name changes.
        /// </summary>
        public static event EventHandler RaiseCurrentShowNameEvent;

        public static string ProcessName { get; set; } = Process.GetCurrentProcess().ProcessName;

        public static ActiveOrSelected ActiveOrSelectedSw { get; set; }

        #region Folders
        public static string ParentDirLocation { get { return Settings.Default.ParentDirLocation; } }

        public static string GalritraProjectsFolder { get { return Settings.Default.GalritraProjectsFolder; } }

        public static string GalritraProjectsLocation { get { return Path.Combine(ParentDirLocation, GalritraProjectsFolder); } }

        /// <summary>
        /// Shows live in their project's folder.
        /// </summary>
        public static string DefaultShowLocation { get { return GalritraProjectsLocation; } }

        /// <summary>
        /// The full path of the user layer library.
        /// </summary>
        public static string GalritraUserDefinedLayers { get { return Path.Combine(SystemDriveRoot, ParentDirLocation, Settings.Default.GalritraUserDefinedLayersFolder); } }

        public static string GalritraUserSettings { get { return Path.Combine(ParentDirLocation, Settings.Default.GalritraUserSettingsFolder); } }

        public static string GalritraTempFolder { get { return Path.Combine(ParentDirLocation, Settings.Default.GalritraTempFolder); } }

        public static string DefaultSettingsDir { get { return Path.Combine(ParentDirLocation, Settings.Default.DefaultSettingsFolder); } }

        public static string SnapShotLocation { get { return Path.Combine(ParentDirLocation, Settings.Default.SnapShotFolder); } }

        public static string DefaultSnapShotLocation { get { return Path.Combine(SnapShotLocation, "Default"); } }

        public static string PreViewSnapShotLocation { get { return Path.Combine(SnapShotLocation, "Preview"); } }

        public static string User1SnapShotLocation { get { return Path.Combine(SnapShotLocation, "User1"); } }

        public static string User2SnapShotLocation { get { return Path.Combine(SnapShotLocation, "User2"); } }

        /// <summary>
        /// The project's slave rack routing file, kept beside its user settings.
        /// </summary>
        public static string GalritraSlaveRackRouting { get { return "SlaveRackRouting.xml"; } }

        public static string CentreSystemDataDrive { get { return Settings.Default.CentreSystemDataDrive; } }
        #endregion Folders

        #region Names
        public static string ConfigurationCue { get { return "ConfigurationCue"; } }

        /// <summary>
        /// Cue folders in a show folder start with this name.
        /// </summary>
        public static string CueDefaultFolderName { get { return "Cue"; } }

        /// <summary>
        /// A cue folder holds one file a channel: prefix + channel name + ".xml".
        /// </summary>
        public static string CueFileNmePrefix { get { return "EType_"; } }

        public static string CurrentShowNameXPath { get { return "/Show/@Name"; } }

        public static string DefaultProjectName { get { return Settings.Default.DefaultProjectName; } }

        public static string DefaultShowName { get { return Settings.Default.DefaultShowName; } }

        /// <summary>
        /// Each "#" is replaced by the cue number.
        /// </summary>
        public static string DefaultCueName { get { return Settings.Default.DefaultCueName; } }
        #endregion Names

        #region Active project, show and cue
        public static string ProjectActiveLocation
        {
            get { return Settings.Default.ProjectActiveLocation; }
            set { Settings.Default.ProjectActiveLocation = value; }
        }

        public static string ProjectActiveName
        {
            get { return Settings.Default.ProjectActiveName; }
            set { Settings.Default.ProjectActiveName = value; }
        }

        public static string ProjectSelectedLocation
        {
            get { return Settings.Default.ProjectSelectedLocation; }
            set { Settings.Default.ProjectSelectedLocation = value; }
        }

        public static string ShowActiveLocation
        {
            get { return Settings.Default.ShowActiveLocation; }
            set { Settings.Default.ShowActiveLocation = value; }
        }

        public static string ShowActiveName
        {
            get { return Settings.Default.ShowActiveName; }
            set
            {
                bool changed = Settings.Default.ShowActiveName != value;
                Settings.Default.ShowActiveName = value;
                if (changed && RaiseCurrentShowNameEvent != null)
                    RaiseCurrentShowNameEvent(null, EventArgs.Empty);
            }
        }

        public static string ShowSelectedName
        {
            get { return Settings.Default.ShowSelectedName; }
            set { Settings.Default.ShowSelectedName = value; }
        }

        /// <summary>
        /// Empty, never null, when no cue is current (a new project clears it).
        /// </summary>
        public static string CurrentCueLocation
        {
            get { return Settings.Default.CurrentCueLocation ?? string.Empty; }
            set { Settings.Default.CurrentCueLocation = value; }
        }

        public static string CurrentCueNumber
        {
            get { return Settings.Default.CurrentCueNumber; }
            set { Settings.Default.CurrentCueNumber = value; }
        }

        public static string CurrentCueName
        {
            get { return Settings.Default.CurrentCueName; }
            set { Settings.Default.CurrentCueName = value; }
        }

        public static string CurrentRecalledCue
        {
            get { return Settings.Default.CurrentRecalledCue; }
            set { Settings.Default.CurrentRecalledCue = value; }
        }

        /// <summary>
        /// True once the current store has made its cue entry in the show file.
        /// </summary>
        public static bool SaveCueEntry
        {
            get { return Settings.Default.SaveCueEntry; }
            set { Settings.Default.SaveCueEntry = value; }
        }

        /// <summary>
        /// The snapshot backup folder written last: "backup1", "backup2" or "TempSnapShots".
        /// </summary>
        public static string BackUpPresent
        {
            get { return Settings.Default.BackUpPresent; }
            set { Settings.Default.BackUpPresent = value; }
        }

        public static bool PerformanceCounterCheck { get { return Settings.Default.PerformanceCounterCheck; } }
        #endregion Active project, show and cue

        public static void Save()
        {
            Settings.Default.Save();
        }

        /// <summary>
        /// Checks that the stored active project folder and show file still exist. If not, the
        /// active project, show and cue are cleared and true is returned.
        /// </summary>
        public static bool SanityCheck()
        {
            if (!string.IsNullOrEmpty(ProjectActiveLocation) && Directory.Exists(ProjectActiveLocation)
                && !string.IsNullOrEmpty(ShowActiveLocation) && File.Exists(ShowActiveLocation))
                return false;

            ProjectActiveLocation = string.Empty;
            ProjectActiveName = string.Empty;
            ShowActiveLocation = string.Empty;
            ShowActiveName = string.Empty;
            CurrentCueLocation = string.Empty;
            CurrentCueNumber = string.Empty;
            CurrentCueName = string.Empty;
            SaveCueEntry = false;
            return true;
        }

        /// <summary>
        /// The root of the system drive, e.g. "C:\". Where the system names no system directory
        /// (Mono on Linux) the file system root.
        /// </summary>
        internal static string SystemDriveRoot
        {
            get
            {
                string systemDirectory = Environment.SystemDirectory;
                return string.IsNullOrEmpty(systemDirectory) ? Path.GetPathRoot(Path.GetTempPath()) : new DirectoryInfo(systemDirectory).Root.ToString();
            }
        }
    }
}
