/*
 * Manages project folders on the system drive and the data-model string variables that name the
 * current project. CreateProjectAndShow first clears the project, cue and crossfader variables. It
 * then creates the default project through the public and private CreateProject, and finally asks
 * Show to create the default show in it. The private CreateProject creates the folder under the
 * cue-list lock, stores its full path and name in the data model and refreshes the project and
 * show lists. The other static helpers build the projects base path from the root of the system
 * directory's drive and return folders or names, logging any exception and returning null or an
 * empty string.
 */
namespace Etype_CentreSurface
{
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using LorroFen;
    using Galritra.CSSocket;

    using User_controls;
    using ViewModel;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    using Galritra.Objects.StateVariablesIds.StateVariableIDs;
    using System;

    /// <summary>
    /// Centre surface class for project
    /// </summary>
    public class Project
    {
        /// <summary>
        /// Separator placed between show names by BuildShowsList.
        /// </summary>
        private const string STR_Comma = @",";

        #region Public methods

        /// <summary>
        ///  Create Project
        /// </summary>
        /// <returns> newProjectName </returns>
        public static string CreateProject()
        {
            // Creates the folder and stores its path and name first; the cue location variable is
            // cleared only after that.
            CreateProject(CentreSurfaceDm.DM, EcoProp.DefaultProjectName);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_CUELOCATION, string.Empty, true);
            EcoProp.SaveCueEntry = false;
            // Returns the default name even when folder creation failed, because the private
            // overload only logs its exceptions.
            return EcoProp.DefaultProjectName;
        }
        
        /// <summary>
        ///  Create Project and its show
        /// </summary>
        public static void CreateProjectAndShow()
        {
            //initialize the SVs
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_SPEAKERSPROJECTNAME, string.Empty, true);
            // Slots 1 to 4 are cleared along with the base project name variable; CreateProject
            // later fills the base slot with the full path and slot 1 with the bare name.
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_SPEAKERSPROJECTNAME1, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_SPEAKERSPROJECTNAME2, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_SPEAKERSPROJECTNAME3, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_SPEAKERSPROJECTNAME4, string.Empty, true);


            // The cue, notes and crossfader variables are emptied so no value from a previous
            // project remains in them.
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_CURRENT_CUE_NAME, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_NEXTCUE_NAME, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_NEXTCUE_TIME, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_NEXTCUE_NUMBER, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_CUELOCATION, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_NOTES, string.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_CROSSFADER_NAME, string.Empty, true);
            
            // create projectName
            string projectName = CreateProject();
            // create the show
            Show.CreateShow(projectName);
        }

        /// <summary>
        ///  Returns the shows for the given project
        /// </summary>
        /// <param name="projectFullPath"> the full path of the project directory </param>
        /// <returns> the list of shows </returns>
        public static string BuildShowsList(string projectFullPath)
        {
            // Stays empty when the folder is missing, has no subfolders or an exception is logged
            // before any name is added.
            string showsList = string.Empty;
            try
            {

                // Get the project directory
                DirectoryInfo folderInfo = new DirectoryInfo(projectFullPath);
                // Checking Exists first turns a missing folder into an empty result instead of a
                // caught and logged exception.
                if (folderInfo.Exists == true)
                {
                    // Add all the directories in the projectDirectory (the shows are the directories)
                    DirectoryInfo[] directories = folderInfo.GetDirectories();


                    // The counter puts a comma before every name but the first, so shows A and B
                    // give "A,B" with no leading or trailing comma.
                    int loop = 0;
                    // Names come in the order GetDirectories returns them; only subfolders count,
                    // so files in the project folder are left out.
                    foreach (DirectoryInfo dInfo in directories)
                    {
                        if (loop != 0)
                        {
                            showsList += STR_Comma;
                        }
                        showsList += dInfo.Name;
                        loop++;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged as critical, and whatever part of the list was built before
                // the exception is returned.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
            return showsList;
        }
        
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Takes the data model as a parameter only for the refresh call; the variables are written
        /// through the static CentreSurfaceDm.DM.
        /// </summary>
        private static void CreateProject(CentreSurfaceDm centreSurfaceDm, string newProjectName)
        {
            try
            {
                // Holds the cue-list lock while the folder, name variables and cue state change,
                // so other code locking the same object does not see them half updated.
                lock (CentreSurfaceDm.CueListLock)
                {
                    // Create the project directory
                    string projectDirectory = System.IO.Path.Combine(new DirectoryInfo(System.Environment.SystemDirectory).Root.ToString(), EcoProp.GalritraProjectsLocation, newProjectName);
                    // CreateDirectory also creates missing parent folders and does not fail when
                    // the folder already exists. The path here is built from
                    // GalritraProjectsLocation, not from the ParentDirLocation and
                    // GalritraProjectsFolder pair used by the lookup helpers below.
                    Directory.CreateDirectory(projectDirectory);

                    // The base variable gets the full folder path and slot 1 gets the bare project
                    // name.
                    CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_SPEAKERSPROJECTNAME, projectDirectory, true);
                    CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.BASE_STR_SV_SPEAKERSPROJECTNAME1, newProjectName, true);
                    
                    // Clears the current cue location so no cue from the previous project stays
                    // selected.
                    EcoProp.CurrentCueLocation = null;
                    EcoProp.SaveCueEntry = false;

                    // Refresh the combos
                    centreSurfaceDm.RefreshProjectsAndShows();
                }
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
        }
        #endregion Private methods

        #region Static public methods

        /// <summary>
        /// Builds the path only and does not check that the folder exists; it joins the drive root,
        /// ParentDirLocation, GalritraProjectsFolder and the project name in that order.
        /// </summary>
        public static string GetProjectFullPath(string projectName)
        {
            try
            {
                // Gets Projects base folder (\Galritra\Projects)
                DirectoryInfo sys32SystemInfo = new DirectoryInfo(System.Environment.SystemDirectory);

                // Add the shows locations to the projects  (\Galritra\Projects\projectName)
                return System.IO.Path.Combine(sys32SystemInfo.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder, projectName);
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
            // Reached only after a logged exception.
            return null;
        }

        /// <summary>
        /// Returns the first subfolder of the projects base folder in GetDirectories order, or null
        /// when there is none or the folder cannot be read.
        /// </summary>
        public static DirectoryInfo GetFirstProject()
        {
            try
            {
                // Gets Projects base folder (\Galritra\Projects)
                DirectoryInfo sys32SystemInfo = new DirectoryInfo(System.Environment.SystemDirectory);
                DirectoryInfo projects_baseFolder = new DirectoryInfo(System.IO.Path.Combine(sys32SystemInfo.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder));

                DirectoryInfo[] projectsInfoFoldersAccordingToDM = projects_baseFolder.GetDirectories();
                if (projectsInfoFoldersAccordingToDM.Length > 0)
                {
                    return projectsInfoFoldersAccordingToDM[0];
                }
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
            return null;
        }

        /// <summary>
        /// Turns the null from GetFirstProject into an empty string, so callers get either a full
        /// path or empty text.
        /// </summary>
        public static string GetFirstProjectLocation()
        {
            DirectoryInfo firstProjectInfo = GetFirstProject();
            if (firstProjectInfo != null)
            {
                return firstProjectInfo.FullName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup as GetFirstProjectLocation, but returns only the folder name.
        /// </summary>
        public static string GetFirstProjectName()
        {
            DirectoryInfo firstProjectInfo = GetFirstProject();
            if (firstProjectInfo != null)
            {
                return firstProjectInfo.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Scans the base folder for an exact, case-sensitive name match and returns null when no
        /// folder matches or an exception is logged.
        /// </summary>
        public static DirectoryInfo GetProjectFolder(string projectName)
        {
            try
            {
                // Gets Projects base folder (\Galritra\Projects)
                DirectoryInfo sys32SystemInfo = new DirectoryInfo(System.Environment.SystemDirectory);
                DirectoryInfo baseDirInfo = new DirectoryInfo(System.IO.Path.Combine(sys32SystemInfo.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder));

                DirectoryInfo[] projectDirInfos = baseDirInfo.GetDirectories();
                foreach (DirectoryInfo projectDirInfo in projectDirInfos)
                {
                    if (projectDirInfo.Name == projectName)
                    {
                        return projectDirInfo;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return null;
        }

        /// <summary>
        /// Returns the base folder object without checking that it exists; callers must test Exists
        /// or handle errors when reading it.
        /// </summary>
        public static DirectoryInfo GetProjectBaseFolder()
        {
            try
            {
                // Gets Projects base folder (\Galritra\Projects)
                DirectoryInfo sys32SystemInfo = new DirectoryInfo(System.Environment.SystemDirectory);
                return new DirectoryInfo(System.IO.Path.Combine(sys32SystemInfo.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder));
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return null;
        }

        #endregion Static public methods
    }
}
