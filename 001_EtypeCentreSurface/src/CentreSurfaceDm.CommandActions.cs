/*
 * Handles the front end's project and show commands on the centre surface device: copying,
 * creating, renaming and deleting project and show folders, opening a show's cue window, switching
 * automation preview and default snapshots, and exporting or importing projects and shows over
 * USB. Most outcomes are not returned to the caller but are published by setting FE_..._ERROR
 * switch state variables (Pass, Off, Exists, Denied, Fault and others), and list state variables
 * are refreshed after folders change. Project paths are built from the root of the system drive
 * joined with EcoProp.ParentDirLocation and EcoProp.GalritraProjectsFolder. Most handlers return
 * at once while the shared longOperationInProgress flag is set. Export and import set that flag
 * and run a BackgroundWorker behind a progress window. They share the savedCursor, LongOperationVM
 * and LongOperationWindow fields, which the finishing methods later read to clean up.
 */
using System;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using Etype_CentreSurface.EventArgs;
using Etype_CentreSurface.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {

        #region Command Action Functions
        /// <summary>
        /// Copy a project folder to a new project name
        /// </summary>
        /// <param name="SourceProjectName">Source project name</param>
        /// <param name="TargetProjectName">Target project name</param>
        private void ProjectCopy(string SourceProjectName, string TargetProjectName)
        {
            // Ignored while an export or import is running, and in that case no switch is set for
            // the front end.
            if (longOperationInProgress)
                return;
            // Debug.Assert only fires in debug builds, so in release builds this name is not
            // checked here.
            Debug.Assert(!string.IsNullOrEmpty(SourceProjectName), "originalProjectName is null or empty.");
            Logger.Write("ProjectCopy...");

            // Exceptions are only logged, and unlike ProjectNew no Fault status is published, so
            // the front end gets no failure switch from this method.
            try
            {
                // get the project path
                string parentDirlocation =
                    Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.Name, EcoProp.ParentDirLocation,
                        EcoProp.GalritraProjectsFolder);
                // The copy goes directly under the projects root beside the source, e.g.
                // TargetProjectName "P2" gives <projects root>\P2.
                string DestinationProjectPath = Path.Combine(parentDirlocation, TargetProjectName);
                if (Directory.Exists(DestinationProjectPath))
                {
                    // A taken target name is reported as Off on FE_PROJECT_NEW_ERROR, the same
                    // switch ProjectNew uses, and nothing is copied.
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_NEW_ERROR, (int)SwitchStatusId.Off);
                }
                else
                {
                     // CopyProjectFolder receives the projects root and the two bare names rather
                     // than full paths.
                     CopyProjectFolder(parentDirlocation, SourceProjectName, TargetProjectName);
                 }
                    

            }
            catch (Exception ex)
            {
                Logger.Write(
                            string.Format(
                                "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                MethodBase.GetCurrentMethod().Name,
                                GetExceptionLine(ex),
                                ex.ToString()));
            }
            finally
            {
                // The finally block runs after a copy, after the name-taken branch and after a
                // logged exception, but not when the busy check returned before the try.
                Logger.Write("ProjectDuplicate: completed");
            }
        }

        /// <summary>
        /// Create new project.
        /// </summary>
        /// <param name="newProjectName">New project name.</param>
        private void ProjectNew(string newProjectName)
        {
            // Returns silently while a long operation holds the flag.
            if (longOperationInProgress)
                return;
            Debug.Assert(!string.IsNullOrEmpty(newProjectName), "newProjectName is null or empty.");

            try
            {
                // get the project path
                string parentDirLocation =
                    Path.Combine(new DirectoryInfo(System.Environment.SystemDirectory).Root.Name, EcoProp.ParentDirLocation,
                        EcoProp.GalritraProjectsFolder);
                // e.g. newProjectName "P1" gives <projects root>\P1.
                string projectPath = Path.Combine(parentDirLocation, newProjectName);

                // See if the project exists
                if (Directory.Exists(projectPath))
                {
                    // Off here means a folder with this name already exists, and no show or list
                    // update happens.
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_NEW_ERROR, (int)SwitchStatusId.Off);
                }
                else
                {
                    // Create the New Project folder
                    Directory.CreateDirectory(projectPath);
                    // Update the Project list
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.PROJECT_LIST_CHANGED, BuildProjectsList(), true);
                    // Set before ShowNew, which builds the same path from the same root and name
                    // and assigns it again. The project list is published before the default show
                    // exists. ShowNew reports its own result on FE_SHOW_NEW_ERROR, while
                    // FE_PROJECT_NEW_ERROR below is set to Pass once ShowNew returns, whatever
                    // that result was.
                    EcoProp.ProjectSelectedLocation = projectPath;

                    // Create the default show
                    ShowNew(newProjectName, STR_NewShow);

                    // Set new switch to pass
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_NEW_ERROR, (int)SwitchStatusId.Pass);
                }
            }
            catch (Exception ex)
            {
                // Fault covers any throw from creating the folder, building the list or creating
                // the default show, so the project folder may already exist when this is reported.
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_NEW_ERROR, (int)SwitchStatusId.Fault);
                Logger.Write(
                            string.Format(
                                "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                MethodBase.GetCurrentMethod().Name,
                                GetExceptionLine(ex),
                                ex.ToString()));
            }
        }

        /// <summary>
        /// Rename the selected project.
        /// </summary>
        /// <param name="currentProjectName">current Project name.</param>
        /// <param name="newProjectName">New project name.</param>
        private bool ProjectRename(string currentProjectName, string newProjectName)
        {
            // Busy returns false, the same value as an invalid request, and sets no switch.
            if (longOperationInProgress)
                return false;
            Debug.Assert(!string.IsNullOrEmpty(currentProjectName), "currentProjectName is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(newProjectName), "newProjectName is null or empty.");

            // The log line records both names before any check, so rejected requests are logged
            // too.
            Logger.Write(string.Format("ProjectRename: currentProjectName: {0}, newProjectName: {1}", currentProjectName,
                newProjectName));

            try
            {
                // These run-time checks repeat the asserts. An empty name or an unchanged name
                // falls through to return false without touching FE_PROJECT_RENAME_ERROR.
                if (!string.IsNullOrEmpty(currentProjectName))
                {
                    if (!string.IsNullOrEmpty(newProjectName))
                    {
                        if (currentProjectName != newProjectName)
                        {
                            // The source comes from Project.GetProjectFolder, while the
                            // destination is always built directly under the projects root.
                            DirectoryInfo pi = Project.GetProjectFolder(currentProjectName);
                            string curProjPath = pi.FullName;

                            DirectoryInfo parentDirLocation =
                                new DirectoryInfo(Environment.SystemDirectory);
                            string destProjPath = Path.Combine(parentDirLocation.Root.Name, EcoProp.ParentDirLocation,
                                EcoProp.GalritraProjectsFolder, newProjectName);
                            // Check that a project doesn't exist with the new name
                            if (!Directory.Exists(destProjPath))
                            {
                                // Directory.Move renames the folder and throws if the destination
                                // already exists. That is why the existence check comes first, and
                                // a throw here is reported as Fault below.
                                Directory.Move(curProjPath, destProjPath);
                                // Refresh the projects and shows lists
                                RefreshProjectsAndShows();
                                // Set project name sv
                                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT, newProjectName, true);
                            }
                            else
                            {
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_RENAME_ERROR, (int)SwitchStatusId.Off);
                            }
                            // True is returned both after a move and when the new name was taken.
                            // It means the request was handled, so callers must read
                            // FE_PROJECT_RENAME_ERROR to learn whether the rename happened.
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed move or refresh is published as Fault and the method then returns
                // false.
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_RENAME_ERROR, (int)SwitchStatusId.Fault);
                Logger.Write(
                            string.Format(
                                "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                MethodBase.GetCurrentMethod().Name,
                                GetExceptionLine(ex),
                                ex.ToString()));
            }
            // Reached for empty or identical names and after an exception.
            return false;
        }

        private void SetChannelMode(object sender, SvEventArgs e)
        {
       }
        /// <summary>
        /// Automation Preview State switched on
        /// </summary>
        private void AutoMationPreviewMode_Function(object sender, SvEventArgs e)
        {
            // Unlike most handlers here, neither automation mode handler checks
            // longOperationInProgress.
            System.Console.WriteLine("AutoMationPreviewMode_Function");
           
            // When DM.notifactionBar is null, no snapshot is saved or loaded and the bar is not
            // updated.
            if (DM.notifactionBar != null)
            {
                // Data 1 means preview on: the current automation state is saved first. Any other
                // value restores the saved preview snapshot.
                if (AutoMationPreviewModeSv.Data == 1)
                {
                    //Save the preview snapshot
                    AutoSnapshots.SavePreviewSnapshot(AutomationController);
                    
                }

                else
                {
                   
                    // Restoring passes this device, while saving passes the AutomationController.
                    AutoSnapshots.LoadPreviewSnapShot(this);
                }

                   

                // Through dynamic, SetCuePreView is bound at run time, so a missing or mismatched
                // method surfaces as a RuntimeBinderException rather than a compile error.
                dynamic notificationBar = DM.notifactionBar;
                // The raw Data value is passed on, so the bar sees the same 1 or other value that
                // chose save or load above.
                notificationBar.SetCuePreView(AutoMationPreviewModeSv.Data);
            }
        }

        /// <summary>
        /// Automation Default State switched on
        /// </summary>
        private void AutoMationDefaultMode_Function(object sender, SvEventArgs e)
        {
          //Load the default snapshot
            System.Console.WriteLine("AutoMationDefaultMode_Function");
            // The default snapshot is loaded only when the notification bar exists, though the bar
            // itself is not used here.
            if (DM.notifactionBar != null)
            {
                // Loads whatever the default snapshot holds, with no save step beforehand.
                AutoSnapshots.LoadDefaultSnapShot(this);
            }
        }
        /// <summary>
        /// Activate the selected show (i.e. load it)
        /// </summary>
        /// <param name="projectLocation">Project location.</param>
        /// <param name="showName">Show name.</param>
        private void ShowActivate(string projectLocation, string showName)
        {
            // Busy requests are dropped without a log entry.
            if (longOperationInProgress)
                return;
            // An empty or null show name is ignored silently.
            if (!string.IsNullOrEmpty(showName))
            {

               
                // construct the path
                string showPath = Path.Combine(projectLocation, showName, showName + STR_Xml);
                // The show file is <projectLocation>\<showName>\<showName> followed by STR_Xml,
                // e.g. "Act1" gives projectLocation\Act1\Act1 plus that suffix.
                if (File.Exists(showPath))
                {
                    // persist the selected show name
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CmdShowActivate, showName, true);

                    // The same show file path both selects the cue window and refreshes its
                    // defaults and settings before it is shown.
                    CueWindow win = CueController.GetCueWindow(showPath);
                    win.UpdateDefaultsAndSettings(showPath);

                    // show the cue window
                    win.Show();
                    win.Activate();
                    // Subscribers are notified only after the window is shown and activated.
                    NotifyCueUpdateToSubscribers();

                    // change the title/caption
                    this.Dispatcher.Invoke(() =>
                    {
                        // This uses this instance's notifactionBar, while the automation handlers
                        // use DM.notifactionBar. Dispatcher.Invoke runs the title update
                        // synchronously on the UI thread.
                        dynamic notificationBar = notifactionBar;
                        notificationBar.UpdateTitles(true);

                    });
                }
                else
                {
                    // A missing show file is only logged, and no state variable is changed.
                    Logger.Write(" ShowActivate: Show file doesn't exist!");
                }
            }
        }

        /// <summary>
        /// Delete the selected show
        /// </summary>
        /// <param name="projectName">Project name.</param>
        /// <param name="showName">Show name.</param>
        private void ShowDelete(string projectName, string showName)
        {
            // Busy requests return before the try, so no Fault or Denied is published.
            if (longOperationInProgress)
                return;

            try
            {
                // The asserts test only for null, so an empty string passes them.
                Debug.Assert(projectName != null, "projectName is null or empty.");
                Debug.Assert(showName != null, "showName is null or empty.");

                
                // Get Project directory
                DirectoryInfo folder = new DirectoryInfo(Project.GetProjectFullPath(projectName));
                // Every subdirectory of the project folder counts as a show. A project with shows
                // A and B has Length 2, so a delete is allowed. With only A, Length is 1, Denied
                // is published and the folder stays. After a delete the code sleeps one second
                // before rebuilding both show lists, so the lists are read after the folder
                // removal.
                DirectoryInfo[] di = folder.GetDirectories();
                
                // See if we are trying to delete the project's one and only show
                if (di.Length > 1)
                {
                    // Get show directory
                    DirectoryInfo showFolder = Show.GetShowFolder(projectName, showName);
                    // Delete the show
                    showFolder.Delete(true);

                    // Wait for folder to be deletd
                    Thread.Sleep(1000);

                    // Update the project's show list
                    UpdateProjectSelectedShowsList(projectName);
                    // Update the active project's show list
                    UpdateActiveProjectShowsList();

                    // Set delete switch to pass
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_DELETE_ERROR, (int)SwitchStatusId.Pass);
                }
                else
                {
                    // Cannot delete this show
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_DELETE_ERROR, (int)SwitchStatusId.Denied);
                }
            }
            catch (Exception ex)
            {
                // Any throw from listing, deleting or refreshing is published as Fault on
                // FE_SHOW_DELETE_ERROR.
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_DELETE_ERROR, (int)SwitchStatusId.Fault);
                Logger.Write(
                            string.Format(
                                "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                MethodBase.GetCurrentMethod().Name,
                                GetExceptionLine(ex),
                                ex.ToString()));
            }
        }

        /// <summary>
        /// Copy a show of the selected project to a new show name
        /// </summary>
        /// <param name="SourceShowName">show to copy</param>
        /// <param name="TargetShowName">name of the copy</param>
        private void ShowCopy(string SourceShowName, string TargetShowName)
        {
            // Returns silently while a long operation runs.
            if (longOperationInProgress)
                return;

            try
            {
                
                {
                    // get the project path
                    string parentDirlocation = Project.GetProjectFullPath(GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT));
                    // The copy always goes into the project named by SELECTED_PROJECT, so both
                    // shows belong to that project.
                    string DestinationShowPath = Path.Combine(parentDirlocation, TargetShowName);
                    if (Directory.Exists(DestinationShowPath))
                    {
                        // An existing target is reported as Exists through DM.SetSwitchValue
                        // rather than this instance's method.
                        DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_DUPLICATE_ERROR, (int)SwitchStatusId.Exists);
                    }
                    else
                    {
                        // CopyShowFolder gets the project path and the two bare show names.
                        CopyShowFolder(parentDirlocation, SourceShowName, TargetShowName);
                    }
                }              
             }
            catch (Exception ex)
            {
                // Failures are only logged, and no FE_SHOW_DUPLICATE_ERROR status is set here.
                Logger.Write(
                            string.Format(
                                "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                MethodBase.GetCurrentMethod().Name,
                                GetExceptionLine(ex),
                                ex.ToString()));
            }
        }

        /// <summary>
        /// Handle the FILE_EXPORT and EXPORT_SHOW command
        /// </summary>
        /// <param name="command">either the project name for export, or a string in Xml format with project name and sub settings</param>
        /// <param name="ObjectType"> Type of File: Project or Show</param>
        private void FileExport(string command, UsbImportExport.ObjectTypes ObjectType)
        {
            // On a BackgroundWorker, DoWork runs on a thread-pool thread. ProgressChanged and
            // RunWorkerCompleted are raised on the synchronization context captured by
            // RunWorkerAsync, which is the UI thread when it is called from there.
            System.ComponentModel.BackgroundWorker exportThread;
            string projectName = null;
            // The three flags stay false for show exports, since only the project XML sets them.
            bool hasProjectSettings = false;
            bool hasSettingsLib = false;
            bool hasUserDefLayers = false;
            
            // A second request while one runs is logged and dropped, and the user must wait for
            // the first.
            if (longOperationInProgress)
            {
                // User can only wait
                Logger.Write("EXPORT command ignored, because another export already in progress");
                return;
            }
            else
            {
                // The flag is claimed before parsing, so every exit path must clear it: the catch
                // below does, and otherwise ExportFinished does.
                longOperationInProgress = true;
                Logger.Write(string.Format("FileExport Request: '{0}'", command));
                if (ObjectType == UsbImportExport.ObjectTypes.Project)
                {
                    // Get the export type
                    try
                    {
                        // For projects, the command is an XML element carrying the STR_ProjectName
                        // attribute plus HasProjectSettings, HasSettingsLib and HasUserDefLayers.
                        // Convert.ToBoolean accepts "True" or "False" in any case. A missing
                        // attribute throws NullReferenceException and other text throws
                        // FormatException.
                        XElement projSettingsElement = XElement.Parse(command);
                        projectName = projSettingsElement.Attribute(STR_ProjectName).Value;
                        hasProjectSettings = Convert.ToBoolean(projSettingsElement.Attribute("HasProjectSettings").Value);
                        hasSettingsLib = Convert.ToBoolean(projSettingsElement.Attribute("HasSettingsLib").Value);
                        hasUserDefLayers = Convert.ToBoolean(projSettingsElement.Attribute("HasUserDefLayers").Value);
                    }
                    catch
                    {
                        // The flag is cleared before the rethrow, or every later export would be
                        // ignored. No window has been opened yet, so nothing else needs undoing.
                        longOperationInProgress = false;
                        throw;
                    }
                }
                else
                {
                    // For a show export, the command is the show name itself, held in projectName.
                    projectName = command;
                }
                // The cursor is saved so ExportFinished can restore it.
                savedCursor = Mouse.OverrideCursor;

                // The title only chooses the export wording. The progress view model and window
                // are stored in shared fields that the handlers below and ExportFinished use.
                var longOpTitle = ObjectType == UsbImportExport.ObjectTypes.Project
                    ? STR_ExportingProject
                    : STR_ExportingShow;
                LongOperationVM = SharedUserControls.LongOperationVM.Factory(longOpTitle);
                LongOperationWindow = new SharedUserControls.LongOperation(App.ScreenIndex);
                LongOperationWindow.DataContext = LongOperationVM;
                LongOperationWindow.Show();

                // Get Project directory            
                string selectedProjectName = GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT);
                // Create the full path from project name
                string fullProjectPath = Project.GetProjectFolder(selectedProjectName).FullName.TrimEnd('\\');
                // If exporting a show, add the show name to the path
                if (ObjectType == UsbImportExport.ObjectTypes.Show)
                    fullProjectPath = fullProjectPath + "\\" + projectName;
                // Set up backer thread objects
                var export = new UsbImportExport()
                {
                    ObjectType = ObjectType,
                    ObjectPath = fullProjectPath,
                    ObjectName = projectName,
                    UsbDriveLetter = MainWindow.UsbDriveLetter,
                    SettingsLibraryFlag = hasSettingsLib,
                    ProjectSettingsFlag = hasProjectSettings,
                    UserDefLayersFlag = hasUserDefLayers
                };
                // Set up the backgroud exporting  thread
                exportThread = new System.ComponentModel.BackgroundWorker()
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };
                // ExportIt runs on the worker thread with the settings above. For a show "Act1" in
                // selected project P, ObjectPath is P's folder\Act1. For a project, ObjectPath is
                // always the selected project's folder, while ObjectName is the name from the XML.
                exportThread.DoWork += export.ExportIt;

                // Handle the progress of the exporting and update the progress bar
                exportThread.ProgressChanged += (sender, e) =>
                {
                    // Runs on the UI thread, so the bound progress value can be set directly.
                    LongOperationVM.LongOpValue = e.ProgressPercentage;
                };

                // Handle the event when export completed
                exportThread.RunWorkerCompleted += (sender, e) =>
                {
                    // Are we exiting becuase user cancelled, or normal completion.
                    if (!LongOperationVM.LongOpCancelled)
                    {
                        // Logged on every run that was not cancelled by the user, even when the
                        // result below is a failure.
                        Logger.Write("Export complete 100%");

                        // Error and Cancelled are checked before Result, because reading Result
                        // throws when the worker failed or was cancelled. That path maps to -1.
                        // Results map as 0 to Pass, -4 to InUse, -5 to Locked and -3 to
                        // Uninitialized, and anything else, -1 included, goes to Fault.
                        switch ((e.Error != null || e.Cancelled) ? -1 : (int) e.Result)
                        {
                            case 0:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_EXPORT_ERROR,
                                    (int) SwitchStatusId.Pass);
                                break;
                            case -4:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_EXPORT_ERROR,
                                    (int) SwitchStatusId.InUse);
                                break;
                            case -5:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_EXPORT_ERROR,
                                    (int) SwitchStatusId.Locked);
                                break;
                            case -3:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_EXPORT_ERROR,
                                    (int) SwitchStatusId.Uninitialized);
                                break;
                            default:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_EXPORT_ERROR,
                                    (int) SwitchStatusId.Fault);
                                break;
                        }
                    }
                    // Runs whether or not the export was cancelled, so USB monitoring on that
                    // drive letter resumes after every export.
                    MonitorUsbKey(MainWindow.UsbDriveLetter);

                    // After a user cancel, the status switch is left untouched and ExportFinished
                    // runs here as well as in the cancel handler.
                    ExportFinished();

                };

                // Handle the cancellation request
                LongOperationVM.EventLongOpCancelRequested += (sender, e) =>
                {
                    // LongOpCancelled makes the completion handler skip the status switch.
                    Logger.Write("Export cancelled.");
                    LongOperationVM.LongOpCancelled = true;
                    // CancelAsync only sets a request flag that ExportIt must check.
                    // ExportFinished then closes the window and clears longOperationInProgress at
                    // once, before the worker has actually stopped.
                    exportThread.CancelAsync();
                    ExportFinished();
                };

                // ObjectType reaches ExportIt as DoWork's e.Argument.
                exportThread.RunWorkerAsync(ObjectType);

            }

        }

        /// <summary>
        /// Relies on LongOperationWindow and savedCursor having been set by FileExport, and is the
        /// normal place longOperationInProgress is cleared after an export.
        /// </summary>
        private void ExportFinished()
        {
            // Tidy up after Export completion, either by cancellation or normal completion.
            LongOperationWindow.Close();

            // Restores whatever cursor override existed when the export began, including none.
            Mouse.OverrideCursor = savedCursor;
            longOperationInProgress = false;
        }

        /// <summary>
        /// Handle the FILE_IMPORT command
        /// </summary>
        /// <param name="command">the project name</param>
        /// <param name="ObjectType">Project or Show</param>
        /// <returns>true, if project settings imported, otherwise false</returns>
        private bool FileImport(string command, UsbImportExport.ObjectTypes ObjectType)
        {
            System.ComponentModel.BackgroundWorker importThread;
            // Never changed, so the busy path always returns false.
            bool projectSettingsImpoted = false;
            string projectName = null;
            bool importProject = false;
            bool importProjectSettings = false;
            bool importSettingsLibrary = false;
            bool importUserDefLayers = false;
            // Holds the requested HasProjectSettings flag, which becomes the return value.
            bool ConfigImported = false;
                 
            
            // A busy call returns false and sets no switch.
            if (longOperationInProgress)
                return projectSettingsImpoted;

            // The log text says FileExport although this is an import.
            Logger.Write(string.Format("FileExport Request: '{0}'", command));

            // Parsing is not wrapped, so malformed XML or a bad attribute throws out to the caller
            // before the flag is set or any window opens. The import XML also carries an
            // ImportProject attribute, which export does not use.
            if (ObjectType == UsbImportExport.ObjectTypes.Project)
            {
                // Get the import type
                XElement projSettingsElement = XElement.Parse(command);
                projectName = projSettingsElement.Attribute(STR_ProjectName).Value;
                importProject = Convert.ToBoolean(projSettingsElement.Attribute("ImportProject").Value);
                importProjectSettings = Convert.ToBoolean(projSettingsElement.Attribute("HasProjectSettings").Value);
                importSettingsLibrary = Convert.ToBoolean(projSettingsElement.Attribute("HasSettingsLib").Value);
                importUserDefLayers = Convert.ToBoolean(projSettingsElement.Attribute("HasUserDefLayers").Value);
                // Return the projectSettings flag
                ConfigImported = importProjectSettings;
            }
            else
            {
                projectName = command;
            }
            // When user-defined layers are to be imported, RELAY_CONTACT_1's subscribers are
            // notified before the import starts.
            if (importUserDefLayers)
            {
                SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RELAY_CONTACT_1, out var sv);
                sv.NotifySubscriber();
            }
           
            // Saved so the cursor can be restored when the import finishes.
            savedCursor = Mouse.OverrideCursor;
            var longOPTitle = ObjectType == UsbImportExport.ObjectTypes.Project
                ? STR_ImportingProject
                : STR_ImportingShow;
            LongOperationVM = SharedUserControls.LongOperationVM.Factory(longOPTitle);
            LongOperationWindow = new SharedUserControls.LongOperation(App.ScreenIndex);
            LongOperationWindow.DataContext = LongOperationVM;
            LongOperationWindow.Show();

            // Get Project directory            
            string impProjectPath = string.Empty;
            // Get the project's name
            string selectedProjectName = GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT);

            // Set up the destination paths
            switch (ObjectType)
            {
                // A project import targets <projects base folder>\<name>, e.g. name "P2" gives
                // base\P2, independent of the selected project.
                case UsbImportExport.ObjectTypes.Project:
                    // Create the import path from selected project root path + project name of sub folder
                    impProjectPath = Project.GetProjectBaseFolder().FullName.TrimEnd('\\') + "\\" + projectName;
                    break;
                // A show import lands inside the selected project's folder under the show name.
                case UsbImportExport.ObjectTypes.Show:
                    // Create the impoort path from selected project root path + project name of sub folder
                    impProjectPath = Project.GetProjectFolder(selectedProjectName).FullName.TrimEnd('\\') + "\\" + projectName;
                    break;
            }

            // Set up Backer thread objects
            var import = new UsbImportExport()
            {
                ObjectType = ObjectType,
                ObjectPath = impProjectPath,
                ObjectName = projectName,
                ImportProject = importProject,
                ProjectSettingsFlag = importProjectSettings,
                SettingsLibraryFlag = importSettingsLibrary,
                UserDefLayersFlag = importUserDefLayers,
                UsbDriveLetter = MainWindow.UsbDriveLetter
            };

            // Set up progress reporter
            importThread = new System.ComponentModel.BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            // ImportIt receives projectName as e.Argument from RunWorkerAsync below.
            importThread.DoWork += import.ImportIt;

            // Handle the progress of the importing and update the progress bar
            importThread.ProgressChanged += (sender, e) =>
            {
                // The one-millisecond sleep runs on the UI thread for each progress report.
                LongOperationVM.LongOpValue = e.ProgressPercentage;
                Thread.Sleep(1);
            };

            // Handle the event when import completed
            importThread.RunWorkerCompleted += (sender, e) =>
            {
                // Are we exiting becuase user cancelled, or normal completion.
                if (!LongOperationVM.LongOpCancelled)
                {
                    // Logged on every run the user did not cancel, even when the result below is a
                    // failure.
                    Logger.Write("Import complete 100%");
                    // Waits one second on the UI thread before publishing the status.
                    Thread.Sleep(1000);

                    try
                    {
                        // Result is read without checking Error or Cancelled first, so a failed or
                        // cancelled worker, or a non-int result, throws and the catch publishes
                        // Fault. Results map as 0 to Pass, -2 to Busy, -6 to Invalid and -1 to
                        // Fault, and other values set no switch.
                        switch ((int)e.Result)
                        {
                            case 0:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_IMPORT_ERROR, (int)SwitchStatusId.Pass);
                                break;
                            case -2:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_IMPORT_ERROR, (int)SwitchStatusId.Busy);
                                break;
                            case -6:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_IMPORT_ERROR, (int)SwitchStatusId.Invalid);
                                break;

                            case -1:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_IMPORT_ERROR, (int)SwitchStatusId.Fault);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // This path is logged as a cancellation, though it is reached on any
                        // failure to read or map the result.
                        System.Console.WriteLine("ex {0}", ex);

                        Logger.Write("Import cancelled");
                        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_IMPORT_ERROR, (int)SwitchStatusId.Fault);
                    }
                }
                // ImportFinished gets the requested settings and layers flags. After a user cancel
                // it was already called with false, false and now runs again with these flags.
                ImportFinished(importProjectSettings, importUserDefLayers);
            };

            // Handle the cancellation request
            LongOperationVM.EventLongOpCancelRequested += (sender, e) =>
            {
                // Sets LongOpCancelled so the completion handler skips the status, then requests
                // cancellation and tidies up at once without waiting for the worker.
                Logger.Write("Import cancelled.");
                LongOperationVM.LongOpCancelled = true;
                importThread.CancelAsync();
                ImportFinished(false, false);
            };

            // Unlike FileExport, the flag is set only after all setup, just before the worker
            // starts.
            longOperationInProgress = true;
            importThread.RunWorkerAsync(projectName);

            // Returns straight away with the requested HasProjectSettings flag, before the import
            // has run, so it reflects the request rather than the outcome.
            return ConfigImported;
        }

        /// <summary>
        /// Create a new show and select it
        /// </summary>
        /// <param name="projectName">Project name</param>
        /// <param name="newShowName">Name of the new show</param>
        private void ShowNew(string projectName, string newShowName)
        {
            // Busy calls return without setting FE_SHOW_NEW_ERROR.
            if (longOperationInProgress)
                return;

            // get the Project directory
            string projectRootFolder = Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.Name, EcoProp.ParentDirLocation,
                    EcoProp.GalritraProjectsFolder);

            string projectPath = Path.Combine(projectRootFolder, projectName);
            // ProjectSelectedLocation changes before the existence check, so it moves to this
            // project even when the show already exists.
            EcoProp.ProjectSelectedLocation = projectPath;

            // See if the show exists
            if (!Directory.Exists(Path.Combine(projectPath, newShowName)))
            {
                // Create the new show

                if (NewShowVM.CreateShow(this, projectName, newShowName) != string.Empty)
                {

                    // then display the cue list of the new show
                    NewShowVM.DisplayCuelist(this);

                    // Update the project's show list
                    UpdateProjectSelectedShowsList(projectName);
                    // Update the active project's show list
                    UpdateActiveProjectShowsList();
                    // Update the show name
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.NEW_SHOW, newShowName, true);
                     // Set new switch to pass
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_NEW_ERROR, (int)SwitchStatusId.Pass);
                
                }
                else
                {
                    // CreateShow returning an empty string is treated as failure, and the lists
                    // are left as they were.
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_NEW_ERROR, (int)SwitchStatusId.Fault);
                }
             }
            else
            {
                // An existing show folder is reported as Exists and nothing is created.
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_NEW_ERROR, (int)SwitchStatusId.Exists);
            }
        }

        #endregion

         /// <summary>
        /// Stop the startup timer and close the splash screen
        /// </summary>
        private void timerStartupStatus_Tick(object sender, System.EventArgs e)
        {
            // The timer is stopped first so the tick handles only one close.
            this.timerStartupStatus.Stop();

            // BeginInvoke queues the splash close on the dispatcher without waiting for it to
            // finish.
            this.Dispatcher.BeginInvoke(new Action(() => { Splasher.CloseSplash(); }));
        }

        /// <summary>
        /// Update the project's show list
        /// </summary>
        /// <param name="projectName">Project name</param>
        private void UpdateProjectSelectedShowsList(string projectName)
        {
            // Update the project's show list
            string showsList = Project.BuildShowsList(Project.GetProjectFullPath(projectName));

            // An empty result leaves the previous PROJECT_SHOWS_LIST_CHANGED value in place and
            // notifies no one.
            if (!string.IsNullOrEmpty(showsList))
            {
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.PROJECT_SHOWS_LIST_CHANGED, showsList, true);
            }            
        }

        /// <summary>
        /// Update the active project's shows list
        /// </summary>
        private void UpdateActiveProjectShowsList()
        {
            // Update the active project's show list
            string showsList = Project.BuildShowsList(Project.GetProjectFullPath(EcoProp.ProjectActiveName));

            // This list follows EcoProp.ProjectActiveName, which may differ from the project just
            // changed. An empty result leaves SHOWS_LIST_CHANGED unchanged.
            if (!string.IsNullOrEmpty(showsList))
            {
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SHOWS_LIST_CHANGED, showsList, true);
            }
        }
    }
}
