namespace Etype_CentreSurface
{
    using System.Diagnostics;
    using System.IO;
    using LorroFen;
    using Galritra.CSSocket;

    
    using Galritra.Objects.StateVariablesIds.StateVariableIDs;
    using ViewModel;

    /// <summary>
    /// A show is a subfolder of a project folder, holding an .xml file of the same name.
    /// </summary>
    public class Show
    {
        private const string STR_XmlFileExtension = @".xml";

        #region Static methods

        /// <summary>
        /// Creates a show for the given project
        /// </summary>
        /// <param name="projectName"> The project name to create the show </param>
        /// <returns></returns>
        public static string CreateShow(string projectName)
        {
            // Every new show gets EcoProp.DefaultShowName.
            return NewShowVM.CreateShow(CentreSurfaceDm.DM, projectName, EcoProp.DefaultShowName);
        }
        
        /// <summary>
        /// Gets the directory info for the given project name
        /// </summary>
        /// <param name="projectName"> Project Name </param>
        /// <param name="showName"> ShowName </param>
        /// <returns> directory info </returns>
        public static DirectoryInfo GetShowFolder(string projectName, string showName)
        {
            try
            {
                // Null when the project is not found. The NullReferenceException that follows is
                // logged and null is returned.
                DirectoryInfo projectDirInfo = Project.GetProjectFolder(projectName);

                DirectoryInfo[] projectInfoFolders = projectDirInfo.GetDirectories();
                foreach (DirectoryInfo showInfoFolder in projectInfoFolders)
                {
                    // Ordinal, case-sensitive match.
                    if (showInfoFolder.Name == showName)
                    {
                        return showInfoFolder;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return null;
        }

        public static DirectoryInfo GetFirstShow(string projectLocation)
        {
            try
            {
                // A null or empty path throws here. The exception is logged and the method returns
                // null.
                DirectoryInfo projectDirInfo = new DirectoryInfo(projectLocation);
                DirectoryInfo[] showsInfoFolders = projectDirInfo.GetDirectories();
                if (showsInfoFolders.Length > 0)
                {
                    return showsInfoFolders[0];
                }
            }
            catch (System.Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
            return null;
        }

        public static string GetFirstShowLocation(string projectLocation)
        {
            // The show location is the id of the current show, the (.xml) name equal the name of the directory for the given show
            DirectoryInfo firstShowInfo = GetFirstShow(projectLocation);
            if (firstShowInfo != null)
            {
                // A show folder "Show1" gives <project>\Show1\Show1.xml. The file's existence is
                // not checked.
                return System.IO.Path.Combine(firstShowInfo.FullName, firstShowInfo.Name + STR_XmlFileExtension);
            }
            return string.Empty;
        }
        #endregion Static methods
    }
}
