/*
 * Backs the new-show screen. ShowName is validated through IDataErrorInfo, and CreateCommand is
 * enabled only while that validation passes. The constructor fills Items with the folders found
 * under the projects location on the system drive. Creating a show takes the cue list lock,
 * creates the show folder and stores the new show entry. When storing to the show's configuration
 * cue fails, it creates the show XML file instead, then validates and displays the cue list. The
 * static helpers share state through the static EcoProp values SaveCueEntry and
 * CurrentCueLocation.
 */
using Galritra.Data;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Utils.Commands;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace Etype_CentreSurface.ViewModel
{
    public class NewShowVM : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// This must equal the ShowName property name, because WPF passes that name to the indexer
        /// when it validates the binding.
        /// </summary>
        private const string STR_ShowName = "ShowName";
        private const string STR_Xml = ".xml";
        /// <summary>
        /// Every name listed here needs a matching case in GetValidationError, otherwise Debug.Fail
        /// is hit.
        /// </summary>
        private static readonly string[] validatedProperties = { STR_ShowName };
        private readonly CentreSurfaceDm _MyDeviceManager;
        private readonly ObservableCollection<FileDirectoryInfo> _items = new ObservableCollection<FileDirectoryInfo>();
        private RelayCommand<object> _CreateShowCommand;

        public NewShowVM(CentreSurfaceDm dm)
        {
            Debug.Assert(dm != null, "dm is null.");
            this._MyDeviceManager = dm;

            // Items is filled once here, and a failed directory scan is only logged.
            LoadProjectFiles();
        }

        #region Events

        public event Message OnMessage
        {
            add
            {
                Trace.WriteLine("Etype_CentreSurface: NewShowVM: OnMessage: Not implemented.");
            }
            remove
            {
            }
        }

        #endregion Events

        #region Properties

        public static string CurrentProjectName => EcoProp.ProjectActiveName;

        /// <summary>Command to Create a new Show</summary>
        public ICommand CreateCommand => _CreateShowCommand ?? (_CreateShowCommand = new RelayCommand<object>(
                    param => this.CanCreateShow(),
                    param => this.CreateShow()));

        /// <summary>
        /// Always null, so errors are reported only per property through the indexer.
        /// </summary>
        public string Error => null;


        /// <summary>
        /// Returns false at the first property whose validation returns an error message.
        /// </summary>
        public bool IsValid
        {
            get
            {
                foreach (string property in validatedProperties)
                {
                    if (GetValidationError(property) != null)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public ObservableCollection<FileDirectoryInfo> Items => _items;

        public string ShowName { get; set; }
        /// <summary>
        /// This is the IDataErrorInfo indexer that WPF queries for each validated binding. A null
        /// result means the property is valid.
        /// </summary>
        public string this[string propertyName] => GetValidationError(propertyName);

        #endregion Properties

        public static string CreateShow(CentreSurfaceDm deviceManager, string projectName, string newShowName)
        {
            EcoProp.SaveCueEntry = false;

            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.DISPLAY_ERROR, string.Empty);

            // The path is the system drive root, then the projects location, then the project
            // name, for example C:\ plus those two segments. Path.Combine drops the drive if the
            // location is itself rooted.
            string projectPath = Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.ToString(), EcoProp.GalritraProjectsLocation, projectName);

            if (!EcoProp.SaveCueEntry)
            {
                // Entry is new. Create a new show folder.
                if (!CueMaster.CreateShowFolder(projectPath, projectName, newShowName))
                {
                    // A failed folder creation is only logged, and the method carries on storing
                    // the entry.
                    Logger.Write("Show folder creation unsuccessful");
                }
            }

            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NEW_SHOW_ENTRY, newShowName);
            deviceManager.StoreCue(StaticCueData.CueSaveType.NewShowEntry, projectName, newShowName);

            // Remember current location.
            string currentCueLocation = EcoProp.CurrentCueLocation;

            // Temporarily set the location to the project config cue.
            EcoProp.CurrentCueLocation = projectPath + "\\" + newShowName + "\\" + EcoProp.ConfigurationCue;
            // The CurrentCueLocation swap must surround this StoreCue call, so that the cue lands
            // in the new show's configuration cue while later saves go back to the previous
            // location.
            EcoProp.SaveCueEntry = deviceManager.StoreCue(StaticCueData.CueSaveType.NewShowEntry);
            EcoProp.CurrentCueLocation = currentCueLocation;

            // The show XML file at projectPath\newShowName\newShowName.xml is created only when
            // the configuration cue store failed. Only a successful file creation returns the
            // name; every other path returns string.Empty.
            if (!EcoProp.SaveCueEntry)
            {
                string showFilePath = Path.Combine(projectPath, newShowName, newShowName + STR_Xml);
                if (CueMaster.CreateShowFile(showFilePath, newShowName))
                {
                    EcoProp.SaveCueEntry = true;
                    return newShowName;
                }
                else
                {
                    Logger.Write("Show file creation unsuccessful");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Validates every cue XML and shows the active show. Any exception is logged with a stack
        /// dump and not rethrown, so callers cannot tell whether the display succeeded.
        /// </summary>
        public static void DisplayCuelist(CentreSurfaceDm deviceManager)
        {
            try
            {
                CueMaster.XmlValidateAll();
                deviceManager.DisplayActiveShow();
                CueWindow cueWindow = deviceManager.GetActiveShowCueWindow();
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Validate the show name.
        /// </summary>
        /// <param name="showName">Show Name to Validate</param>
        /// <returns>Error if invalid name else returns null</returns>
        public static string ValidateShowName(string showName)
        {
            // A missing name is checked first. The character check then comes before the length
            // check, so a long name containing a bad character reports the bad character.
            if (IsStringMissing(showName))
            {
                return Properties.Strings.ShowName_Error_MissingName;
            }
            else
            {
                // Validate characters
                // should only have alphanumeric or "." or "-" or " " characters
                string strValidName = showName;

                foreach (char c in strValidName)
                {
                    // char.IsLetterOrDigit accepts any Unicode letter or digit. For example "Show
                    // 1.2" passes, while "Show_1" fails on '_'.
                    if (!char.IsLetterOrDigit(c)
                        && c != '.'
                        && c != '-'
                        && c != ' ')
                    {
                        return Properties.Strings.InvalidCharacterInName;
                    }
                }

                // Ensure the length of the Name is not greater than the allowed number of chars.
                if (showName.Length > Convert.ToInt16(Properties.Strings.ShowName_NameCharAllowed.Trim()))
                {
                    return Properties.Strings.ShowName_Error_NameEceedCharLength;
                }

                return null;
            }
        }

        public static bool CreateShowAndDisplayCuelist(CentreSurfaceDm dm, string projectName, string showName)
        {
            bool showCreated = false;
            // Success is judged only by CreateShow returning a non-empty name, and only then is
            // the cue list displayed.
            if (CreateShow(dm, projectName, showName) != string.Empty)
            {
                DisplayCuelist(dm);
                showCreated = true;
            }
            return showCreated;
        }

        public void CreateShow()
        {
            CentreSurfaceDm.DebugCueLock();
            // Holding CueListLock serializes show creation and the cue list display with other
            // holders of the lock. The project name comes from the ProjectActiveName state
            // variable, not from CurrentProjectName.
            lock (CentreSurfaceDm.CueListLock)
            {
                CreateShowAndDisplayCuelist(this._MyDeviceManager, this._MyDeviceManager.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActiveName), ShowName);
            }
        }

        public void LoadProjectFiles()
        {
            try
            {
                // This uses the same system-drive root and projects location as CreateShow.
                string drive = new DirectoryInfo(Environment.SystemDirectory).Root.ToString();
                DirectoryInfo directory = new DirectoryInfo(Path.Combine(drive, EcoProp.GalritraProjectsLocation));

                DirectoryInfo[] myDirectories = directory.GetDirectories();

                // Only subdirectories are listed. They are appended without clearing _items, so
                // calling this again adds duplicate entries.
                foreach (DirectoryInfo info in myDirectories)
                {
                    _items.Add(new FileDirectoryInfo { FullName = info.FullName, CreationTime = info.CreationTime, Name = info.Name });
                }
            }
            catch (Exception exc)
            {
                Logger.Write($"Exception {exc}", EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// The command is enabled exactly while IsValid holds, which WPF re-evaluates whenever it
        /// requeries the command.
        /// </summary>
        private bool CanCreateShow() => this.IsValid;

        private string GetValidationError(string propertyName)
        {
            // Names outside validatedProperties are treated as valid and return null.
            if (Array.IndexOf(validatedProperties, propertyName) < 0)
            {
                // The property being validated is not handled by this function
                return null;
            }

            string error = null;

            switch (propertyName)
            {
                case STR_ShowName:
                    error = this.ValidateShowName();
                    break;
                default:
                    Debug.Fail("Unexpected property being validated: " + propertyName);
                    break;
            }
            return error;
        }

        private string ValidateShowName() => ValidateShowName(ShowName);

        /// <summary>
        /// Messaging delegate
        /// </summary>
        /// <param name="sender">Message sender</param>
        /// <param name="e">Event arguments</param>
        public delegate void Message(object sender, System.EventArgs e);
    }
}
