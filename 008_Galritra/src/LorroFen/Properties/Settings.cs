using System.Configuration;

namespace LorroFen.Properties
{
    /// <summary>
    /// The LorroFen settings that EcoProp reads and keeps: folder names under the system drive
    /// root, the default names, and the active project, show and cue of the last session.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance behind a synchronized wrapper, so threads can read and write
        /// settings through Default.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Per-user settings. Each default is text converted to the property type on first read.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Galritra")]
        public string ParentDirLocation
        {
            // The indexer key must equal the property name. A mismatch throws
            // SettingsPropertyNotFoundException at run time.
            get { return (string)this["ParentDirLocation"]; }
            set { this["ParentDirLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Projects")]
        public string GalritraProjectsFolder
        {
            get { return (string)this["GalritraProjectsFolder"]; }
            set { this["GalritraProjectsFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("UserDefinedLayers")]
        public string GalritraUserDefinedLayersFolder
        {
            get { return (string)this["GalritraUserDefinedLayersFolder"]; }
            set { this["GalritraUserDefinedLayersFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("UserSettings")]
        public string GalritraUserSettingsFolder
        {
            get { return (string)this["GalritraUserSettingsFolder"]; }
            set { this["GalritraUserSettingsFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Temp")]
        public string GalritraTempFolder
        {
            get { return (string)this["GalritraTempFolder"]; }
            set { this["GalritraTempFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("SettingsLibrary")]
        public string DefaultSettingsFolder
        {
            get { return (string)this["DefaultSettingsFolder"]; }
            set { this["DefaultSettingsFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("SnapShots")]
        public string SnapShotFolder
        {
            get { return (string)this["SnapShotFolder"]; }
            set { this["SnapShotFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Project")]
        public string DefaultProjectName
        {
            get { return (string)this["DefaultProjectName"]; }
            set { this["DefaultProjectName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Show")]
        public string DefaultShowName
        {
            get { return (string)this["DefaultShowName"]; }
            set { this["DefaultShowName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Cue #")]
        public string DefaultCueName
        {
            get { return (string)this["DefaultCueName"]; }
            set { this["DefaultCueName"] = value; }
        }

        /// <summary>
        /// Bool defaults are stored as the text "true" or "false" and converted on read.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public bool PerformanceCounterCheck
        {
            get { return (bool)this["PerformanceCounterCheck"]; }
            set { this["PerformanceCounterCheck"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CentreSystemDataDrive
        {
            get { return (string)this["CentreSystemDataDrive"]; }
            set { this["CentreSystemDataDrive"] = value; }
        }

        /// <summary>
        /// These hold the last session's project, show and cue; changes last beyond this run only
        /// once the settings are saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProjectActiveLocation
        {
            get { return (string)this["ProjectActiveLocation"]; }
            set { this["ProjectActiveLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProjectActiveName
        {
            get { return (string)this["ProjectActiveName"]; }
            set { this["ProjectActiveName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProjectSelectedLocation
        {
            get { return (string)this["ProjectSelectedLocation"]; }
            set { this["ProjectSelectedLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ShowActiveLocation
        {
            get { return (string)this["ShowActiveLocation"]; }
            set { this["ShowActiveLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ShowActiveName
        {
            get { return (string)this["ShowActiveName"]; }
            set { this["ShowActiveName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ShowSelectedName
        {
            get { return (string)this["ShowSelectedName"]; }
            set { this["ShowSelectedName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentCueLocation
        {
            get { return (string)this["CurrentCueLocation"]; }
            set { this["CurrentCueLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentCueNumber
        {
            get { return (string)this["CurrentCueNumber"]; }
            set { this["CurrentCueNumber"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentCueName
        {
            get { return (string)this["CurrentCueName"]; }
            set { this["CurrentCueName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentRecalledCue
        {
            get { return (string)this["CurrentRecalledCue"]; }
            set { this["CurrentRecalledCue"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("false")]
        public bool SaveCueEntry
        {
            get { return (bool)this["SaveCueEntry"]; }
            set { this["SaveCueEntry"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("backup1")]
        public string BackUpPresent
        {
            get { return (string)this["BackUpPresent"]; }
            set { this["BackUpPresent"] = value; }
        }
    }
}
