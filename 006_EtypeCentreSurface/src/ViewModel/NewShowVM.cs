using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Galritra;
using Galritra.Data;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Utils.Commands;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Etype_CentreSurface.Properties;
using SharedResources;
using SharedUserControls;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Etype_CentreSurface.ViewModel
{
    /// <summary>
    /// Defines the <see cref="NewShowVM" />.
    /// </summary>
    public class NewShowVM : ViewModelBase, IDataErrorInfo
    {
        public delegate void Message(object sender, System.EventArgs e);
        public event Message OnMessage
        {
            add
            {
                System.Diagnostics.Trace.WriteLine("Etype_CentreSurface: NewShowVM: OnMessage: Not implemented.");
            }

            remove
            {

            }
        }

        #region Fields

        /// <summary>
        /// Defines the _createShowCommand.
        /// </summary>
        private RelayCommand<object> _createShowCommand;

        /// <summary>
        /// Defines the _deviceManager.
        /// </summary>
        private readonly CentreSurfaceDm _deviceManager;

        /// <summary>
        /// Defines the _items.
        /// </summary>
        private readonly ObservableCollection<FileDirectoryInfo> _items = new ObservableCollection<FileDirectoryInfo>();

        /// <summary>
        /// The string _ show name.
        /// </summary>
        private const string STR_ShowName = "ShowName";

        /// <summary>
        /// The string _ xml.
        /// </summary>
        private const string STR_Xml = ".xml";

        /// <summary>
        /// Defines the validatedProperties.
        /// </summary>
        private static readonly string[] validatedProperties = new[] { "ShowName" };
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NewShowVM"/> class.
        /// </summary>
        /// <param name="dm">The dm<see cref="CentreSurfaceDm"/>.</param>
        public NewShowVM(CentreSurfaceDm dm)
        {
            // Items is filled here. LoadProjectFiles appends and never clears, so calling it again
            // adds duplicate entries.
            this._deviceManager = dm;
            LoadProjectFiles();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the CurrentProjectName.
        /// </summary>
        public static string CurrentProjectName
        {
            get
            {
                // Reads EcoProp on every access; nothing is cached.
                return EcoProp.ProjectActiveName;
            }
        }

        /// <summary>
        /// Gets the CreateCommand.
        /// </summary>
        public ICommand CreateCommand
        {
            get
            {
                if (this._createShowCommand == null)

                {
                    this._createShowCommand = new RelayCommand<object>(
                        (param) => this.CanCreateShow(),
                        (param) => this.CreateShow());
                }

                return this._createShowCommand;
            }
        }

        /// <summary>
        /// Gets the Error.
        /// </summary>
        public string Error
        {
            get
            {
                // No object-level error is reported; validation is per property through the
                // indexer.
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsValid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Any non-null error on a listed property makes the model invalid, and that
                // disables CreateCommand.
                foreach (string property in validatedProperties)
                {
                    if (this.GetValidationError(property) != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Gets the Items.
        /// </summary>
        public ObservableCollection<FileDirectoryInfo> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Gets or sets the ShowName.
        /// </summary>
        public string ShowName { get; set; }

        #endregion

        #region Indexers

        /// <summary>
        /// The this.
        /// </summary>
        /// <param name="propertyName">The propertyName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string this[string propertyName]
        {
            get
            {
                return this.GetValidationError(propertyName);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The CreateShow.
        /// </summary>
        /// <param name="deviceManager">The deviceManager<see cref="CentreSurfaceDm"/>.</param>
        /// <param name="projectName">The projectName<see cref="string"/>.</param>
        /// <param name="newShowName">The newShowName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string CreateShow(CentreSurfaceDm deviceManager, string projectName, string newShowName)
        {
            // writes the latest config settings and creates a new Show/Cuelist
            EcoProp.SaveCueEntry = false;
            // SaveCueEntry was just set false, so the folder creation on the next lines always
            // runs. The new cue list folder state variable is cleared first.
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SvNewCueListFolder, string.Empty, true);

            // Create the cuelist/show folder that goes underneath at the root level
            var showFolder = Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.ToString(), EcoProp.GalritraProjectsLocation, projectName);

            // A folder failure is only logged; the method carries on with the store steps.
            if (!EcoProp.SaveCueEntry && !CueMaster.CreateShowFolder(showFolder, projectName, newShowName))
            {
                Logger.Write("Show folder creation unsuccessful");
            }

            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SvNewShowName, newShowName, true);
            deviceManager.StoreCue(StaticCueData.CueSaveType.ActiveItem, projectName, newShowName);

            // need to create the config folder at the first level
            var currentCueLocation = EcoProp.CurrentCueLocation;
            EcoProp.CurrentCueLocation = showFolder + @"\" + newShowName + @"\" + EcoProp.ConfigurationCue;
            EcoProp.SaveCueEntry = deviceManager.StoreCue(StaticCueData.CueSaveType.ActiveItem);
            EcoProp.CurrentCueLocation = currentCueLocation;

            if (!EcoProp.SaveCueEntry)
            {
                // now create the Cue file using the checked Cues and CueNumbers on the FaderBall
                // read from active cuelist and create a xml file
                if (CueMaster.CreateShowFile(Path.Combine(showFolder, newShowName, newShowName + STR_Xml), newShowName))
                {
                    // The new name is returned only when the show XML file was written.
                    EcoProp.SaveCueEntry = true;
                    return newShowName;
                }
                // else false
                Logger.Write("Show file creation unsuccessful");
            }

            // Every other path returns string.Empty, which CreateShowAndDisplayCuelist treats as
            // failure.
            return string.Empty;
        }

        /// <summary>
        /// The DisplayCuelist.
        /// </summary>
        /// <param name="deviceManager">The deviceManager<see cref="CentreSurfaceDm"/>.</param>
        public static void DisplayCuelist(CentreSurfaceDm deviceManager)
        {
            // Any exception while validating or displaying is logged and swallowed, so the caller
            // still reports the show as created.
            try
            {
                CueMaster.XmlValidateAll();
                deviceManager.DisplayActiveShow();
                deviceManager.GetActiveShowCueWindow();
            }
            catch (Exception exception)
            {
                Logger.Write(exception);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// The ValidateShowName.
        /// </summary>
        /// <param name="showName">The showName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string ValidateShowName(string showName)
        {
            // Checks run in order (missing name, then characters, then length) and the first
            // failure is returned. Null means the name is valid.
            if (IsStringMissing(showName))
            {
                return Strings.ShowName_Error_MissingName;
            }

            foreach (char c in showName)
            {
                // Allowed characters are Unicode letters and digits, '.', '-' and space. For
                // example, "Act 1.final-x" passes.
                if (!Char.IsLetterOrDigit(c)
                        && !(c == Convert.ToChar(@"."))
                        && !(c == Convert.ToChar(@"-"))
                        && !(c == Convert.ToChar(@" ")))
                {
                    return Strings.InvalidCharacterInName;
                }
            }
            // The limit comes from a resource string, so a translation can change it. A
            // non-numeric value makes ToInt16 throw FormatException. With 13, a 13-character name
            // passes and a 14-character name fails.
            if (showName.Length > System.Convert.ToInt16(Strings.ShowName_NameCharAllowed.Trim()))
            {
                return Strings.ShowName_Error_NameEceedCharLength;
            }

            return null;
        }

        public static bool CreateShowAndDisplayCuelist(CentreSurfaceDm dm, string projectName, string showName)
        {
            // Success means CreateShow returned a non-empty name.
            bool success = CreateShow(dm, projectName, showName) != string.Empty;

            if (success)
            {
                DisplayCuelist(dm);
            }
            return success;
        }

        /// <summary>
        /// The CreateShow.
        /// </summary>
        public void CreateShow()
        {
            // CueListLock serialises show creation with other code holding the same lock. The
            // project is taken from the ActiveShowFolder state variable, not from
            // CurrentProjectName.
            lock (CentreSurfaceDm.CueListLock)
            {
                _ = CreateShowAndDisplayCuelist(this._deviceManager, _deviceManager.GetStringValue(CentreSurfaceDeviceIDs.ActiveShowFolder), ShowName);
            }
        }

        /// <summary>
        /// The LoadProjectFiles.
        /// </summary>
        public void LoadProjectFiles()
        {
            try
            {
                // Each folder directly under the projects location on the system drive root
                // becomes one item. An error is logged as Critical and swallowed, leaving Items
                // partial or empty.
                var projectDir = new DirectoryInfo(Path.Combine((new DirectoryInfo(Environment.SystemDirectory)).Root.ToString(), EcoProp.GalritraProjectsLocation));
                foreach (var showFolder in projectDir.GetDirectories())
                {
                    this._items.Add(new FileDirectoryInfo { FullName = showFolder.FullName, CreationTime = showFolder.CreationTime, Name = showFolder.Name });
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Exception {0}", ex), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// The CanCreateShow.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        private bool CanCreateShow()
        {
            return IsValid;
        }

        /// <summary>
        /// The GetValidationError.
        /// </summary>
        /// <param name="propertyName">The propertyName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private string GetValidationError(string propertyName)
        {
            // IDataErrorInfo calls the indexer for every bound property. Names outside
            // validatedProperties never report an error.
            if (Array.IndexOf(validatedProperties, propertyName) < 0)
            {
                return null;
            }

            string error = null;

            if (propertyName == STR_ShowName)
            {
                error = this.ValidateShowName();
            }
            return error;
        }

        /// <summary>
        /// The ValidateShowName.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        private string ValidateShowName()
        {
            return ValidateShowName(ShowName);
        }
        #endregion
    }
}
