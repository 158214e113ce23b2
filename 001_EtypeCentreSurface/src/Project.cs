using System;
using System.IO;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    /// <summary>
    /// This class deals with Projects
    /// </summary>
    public class Project
    {
        /// <summary>
        /// Separator used to build a comma separated list
        /// </summary>
        const string STR_Comma = ",";

        /// <summary>
        /// This method creates a new project, and clears the
        /// 'Current Cue Location' path as well as
        /// the 'SaveCueEntry' flag
        /// </summary>

        public static string  CreateProject()
        {
            // Always uses the default project name, so a second call reuses the existing folder.
            CreateProject( CentreSurfaceDm.DM , EcoProp.DefaultProjectName);   // Make sure back as well, will start at default
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentCueLocation, String.Empty, true);    // Clear out the cue, as this is a new project
            // Cleared after the cue location so the EIW will show cues added to the new project.
            EcoProp.SaveCueEntry = false;   // This enables the EIW to display any new cues that are added or saved
            return EcoProp.DefaultProjectName;
        }

        /// <summary>
        /// This method creates a new project, adds it to
        /// master DM and makes it visible on the EIW
        /// </summary>

        public static void CreateProjectAndShow()
        {
            // Create a new project and set it active, then build very 
            // basic parameters that will always be needed
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingCatalog, String.Empty, true);
            // Every showing and cue value is emptied before the project is made, so no panel keeps
            // state from the old one.
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProject, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingSound, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingRegie, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingWarpzone , String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingVideo, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CueEntry, String.Empty, true);  
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.GalritraExternalPlayer, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SetValue, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentCueLocation, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingKbd2, String.Empty, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingKbd, String.Empty, true);

            // The new project gets a show of the same name.
            string newProjectName = CreateProject();
            Show.CreateShow( newProjectName);

        }

        /// <summary>
        /// Builds a list of all shows in a project
        /// </summary>
        /// <param name="projectFullPath">project path</param>
        /// <returns>A comma delimited list of directory names</returns>
        public static String BuildShowsList( String projectFullPath)
        {
            // Stays empty if the folder is missing or any error is logged, so callers cannot tell
            // "no shows" from a failure.
            String result = String.Empty;
            try
            {
                DirectoryInfo di = new DirectoryInfo(projectFullPath);

                if (di.Exists)
                {
                    DirectoryInfo[] SubDirs = di.GetDirectories();
                    int count = 0;
                    foreach (DirectoryInfo subDir in SubDirs)
                    {
                        // A comma only goes between names, e.g. "A,B,C", with none at the end.
                        if (count != 0) result = result + Project.STR_Comma;
                        result = result + subDir.Name;
                        count++;
                    }
                }
            }
            catch( Exception err)
            {
                Logger.Write( String.Format("Exception {0}", err), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }

            return result;

        }

        private static void CreateProject(CentreSurfaceDm centreSurfaceDm, string newProjectName)
        {

            try
            {
                // Logs the cue lock taken next; the path and number are only labels in that log.
                CentreSurfaceDm.DebugCueLock(@"C:\DALRIVIK6432\Etype_CentreSurface\Project.cs", 105);
                // Held so that project and cue state change together while cue lists are in use.
                lock (CentreSurfaceDm.CueListLock)
                {
                    DirectoryInfo work = new DirectoryInfo(Environment.SystemDirectory);
                    // Built on the system drive root with GalritraProjectsLocation, unlike the
                    // lookups below that use ParentDirLocation and GalritraProjectsFolder.
                    String newProjectPath = Path.Combine(work.Root.ToString(), EcoProp.GalritraProjectsLocation, newProjectName);
                    // Does nothing if the folder already exists.
                    Directory.CreateDirectory(newProjectPath);
                    CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingCatalog, newProjectPath, true);
                    CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProject, newProjectName, true);
                    // Both cue fields are reset so no cue from the previous project stays active.
                    EcoProp.CurrentCueLocation = null;
                    EcoProp.SaveCueEntry = false;
                    centreSurfaceDm.RefreshProjectsAndShows();
                }
            }
            catch (Exception err)
            {
                Logger.Write( String.Format("Exception {0}", err), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
        }

        /// <summary>
        /// Builds the full project location name from provided project name
        /// </summary>
        /// <returns>Full project path name</returns>
        public static String GetProjectFullPath(String projectName)
        {
            try
            {
                DirectoryInfo ParentDir = new DirectoryInfo(Environment.SystemDirectory);
                // Only builds the path; it does not check that the folder exists.
                String FullProjectLocation = Path.Combine(ParentDir.Root.Name,
                                                          EcoProp.ParentDirLocation,
                                                          EcoProp.GalritraProjectsFolder,
                                                          projectName);
                return FullProjectLocation;
            }
            catch (Exception err)
            {
                Logger.Write(String.Format("Exception {0}", err), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
            return null;
        }


        /// <summary>
        /// This method gets the first project in the first shared projects folder
        /// It will ignore second project folder
        /// </summary>
        /// <returns>The first project</returns>
        public static DirectoryInfo GetFirstProject()
        {
            try
            {
                var ParentDir = new DirectoryInfo(Environment.SystemDirectory);
                var ProjectDir = new DirectoryInfo(Path.Combine(ParentDir.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder));
                // Takes the first one in the order GetDirectories returns them; the order is not
                // sorted.
                DirectoryInfo[] projects = ProjectDir.GetDirectories();
                if( projects.Length > 0)
                    return projects[0];
            }
            catch (Exception err)
            {
                Logger.Write( String.Format("Exception {0}", err), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
            return null;
        }

        /// <summary>
        /// This method gets the first project's location in the first shared projects folder
        /// It will ignore second project folder
        /// </summary>
        /// <returns>The first project</returns>
        public static String GetFirstProjectLocation()
        {
            DirectoryInfo work = GetFirstProject();
            if( work != null)
                return work.FullName;

            // Empty string, not null, when there is no project or the lookup failed.
            return String.Empty;

        }

        public static String GetFirstProjectName()
        {
            DirectoryInfo work = GetFirstProject();
            if( work != null)
                return work.Name;

            return String.Empty;

        }

        /// <summary>
        /// Gets a specific project folder from SharedProjects (first folder)
        /// </summary>
        /// <param name="projectName">Name of project</param>
        /// <returns>Folder location of project</returns>
        public static DirectoryInfo GetProjectFolder(String projectName)
        {
            try
            {
                var ParentDir = new DirectoryInfo(Environment.SystemDirectory);
                var ProjectDir = new DirectoryInfo(Path.Combine(ParentDir.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder));
                DirectoryInfo[] projects = ProjectDir.GetDirectories();
                foreach (DirectoryInfo projectFolder in projects)
                {
                    // Exact, case-sensitive match, although Windows folder names are not
                    // case-sensitive.
                    if (projectFolder.Name == projectName)
                        { 
                            return projectFolder;
                        }
                }
            }
            catch (Exception err)
            {
                Logger.Write(err.ToString(), ClassSettings.Default.ProcessName);
            }
            return null;
        }

        public static DirectoryInfo GetProjectBaseFolder()
        {
            try
            {
                var ParentDir = new DirectoryInfo(Environment.SystemDirectory);
                var ProjectDir = new DirectoryInfo(Path.Combine(ParentDir.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder));
                // The folder may not exist; only the DirectoryInfo is built here.
                return ProjectDir;
            }
            catch (Exception err)
            {
                Logger.Write(err.ToString(), ClassSettings.Default.ProcessName);
            }
            return null;
        }
    }
}
