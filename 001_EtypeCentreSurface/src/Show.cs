/*
 * Finds show folders under a project folder on disk, builds the path of a show's XML file, and
 * hands show creation to the new-show view model. Each show is a subfolder named after the show.
 * GetFirstShowLocation builds on GetFirstShow. The lookups log any exception and return null,
 * which GetFirstShowLocation turns into an empty string.
 */
using System;
using System.IO;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;

using Etype_CentreSurface.ViewModel;
using LorroFen;

namespace Etype_CentreSurface
{
    public class Show
    {
        const string STR_XmlFileExtension = ".xml";

        /// <summary>
        /// Creates a Show for the project with the given name.
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        public static string CreateShow(string projectName)
        {
            // Passes the shared data model and the default show name from settings, and returns
            // whatever NewShowVM.CreateShow returns.
            return NewShowVM.CreateShow(CentreSurfaceDm.DM, projectName, EcoProp.DefaultShowName);
        }

        public static DirectoryInfo GetShowFolder(string projectName, string showName)
        {
            try
            {
                DirectoryInfo projectFolder = Project.GetProjectFolder(projectName);
                DirectoryInfo[] shows = projectFolder.GetDirectories();

                foreach (DirectoryInfo show in shows)
                {
                    // The == comparison is exact and case-sensitive, so a different casing does
                    // not match.
                    if (show.Name == showName)
                    {
                        return show;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
            }

            // Reached both when no subfolder matches and when listing the project folder threw.
            return null;
        }

        /// <summary>
        /// Returns the first show located in the folder.
        /// null if no folder exists.
        /// </summary>
        /// <returns></returns>
        public static DirectoryInfo GetFirstShow(string projectLocation)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(projectLocation);

                DirectoryInfo[] showsDir = di.GetDirectories();
                if (showsDir.Length > 0)
                {
                    // Takes whichever folder GetDirectories lists first; an empty listing falls
                    // through to null.
                    return showsDir[0];
                }

            }
            catch (Exception exp)
            {
                Logger.Write(String.Format("Exception {0}", exp), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }

            return null;
        }

        public static string GetFirstShowLocation(string projectLocation)
        {
            DirectoryInfo showsDir = GetFirstShow(projectLocation);
            if (showsDir != null) {
                // The XML file sits inside the show folder and has the same name, so a folder
                // named Intro gives .../Intro/Intro.xml.
                return Path.Combine(showsDir.FullName, showsDir.Name + STR_XmlFileExtension);
            }
            return string.Empty;
        }
    }
}
