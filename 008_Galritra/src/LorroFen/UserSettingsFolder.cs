using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LorroFen
{
    /// <summary>
    /// The user settings of the projects: one folder a project under EcoProp.GalritraUserSettings.
    /// </summary>
    public static class UserSettingsFolder
    {
        private const string STR_ChannelSettings = "ChannelSettings.xml";
        private const string STR_BusSettings = "BusSettings.xml";

        /// <summary>
        /// The user settings folder of the active project.
        /// </summary>
        public static string UserSettingsPath
        {
            get { return ProjectSettingsPath(EcoProp.ProjectActiveName); }
        }

        public static string ChannelSettingsDictionary
        {
            get { return Path.Combine(UserSettingsPath, STR_ChannelSettings); }
        }

        public static string BusSettingsDictionary
        {
            get { return Path.Combine(UserSettingsPath, STR_BusSettings); }
        }

        /// <summary>
        /// The names of the active project's settings files, the slave rack routing file left out.
        /// </summary>
        public static List<string> ListOfFileNames
        {
            get
            {
                if (!Directory.Exists(UserSettingsPath))
                    return new List<string>();

                return (from f in Directory.GetFiles(UserSettingsPath)
                        let name = Path.GetFileName(f)
                        where name != EcoProp.GalritraSlaveRackRouting
                        select name).ToList();
            }
        }

        public static bool CheckForProjectSettingFies(string projectName)
        {
            string folder = ProjectSettingsPath(projectName);
            return Directory.Exists(folder) && Directory.EnumerateFiles(folder).Any();
        }

        public static bool CheckForProjectSlaveRackRoutingFile(string projectName)
        {
            return File.Exists(Path.Combine(ProjectSettingsPath(projectName), EcoProp.GalritraSlaveRackRouting));
        }

        /// <summary>
        /// Deletes the active project's settings files, back to the console's defaults.
        /// </summary>
        public static void ResetUserSettingsFolder()
        {
            if (!Directory.Exists(UserSettingsPath))
                return;

            foreach (string file in Directory.GetFiles(UserSettingsPath))
                File.Delete(file);
        }

        private static string ProjectSettingsPath(string projectName)
        {
            return Path.Combine(EcoProp.SystemDriveRoot, EcoProp.GalritraUserSettings, projectName ?? string.Empty);
        }
    }
}
