/*
 * Manages project and show folders on disk and moves them to and from a USB key. Folders sit under
 * the system drive root joined with EcoProp.ParentDirLocation and EcoProp.GalritraProjectsFolder.
 * Every public operation checks the shared longOperationInProgress flag first. Export and import
 * set that flag, show a LongOperation progress window and run UsbImportExport on a
 * BackgroundWorker, whose completion handler maps the worker's integer result to an Act_Export or
 * Act_Import status. Outcomes go back to observers as switch codes on state variables: 1 for
 * success, 2 for failure, 10 or 11 when the target folder already exists, and 12 when the last
 * show would be deleted.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Timers;
using System.Reflection;
using System.ComponentModel;

using Microsoft.Win32;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;

using SharedResources;
using MelriRa.Addresses;
using MelriRa.Objects;
using MelriRa.Utils;
using LorroFen;
using GalritraIndependentWindows;
using SharedUserControls;
using DataObjects.Cue;
using Etype_CentreSurface.Interface;
using Galritra.Surface;
using Galritra.Objects.StateVariablesIds;
using Galritra.Objects;
using Globals;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : Galritra.SurfaceDevice
    {
        #region PublicMethods
        /// <summary>
        /// Copies a whole project folder to a new name in the same projects folder. If the target
        /// exists, Act_ProjectDuplicate is set to 10 and nothing is copied. An exception, including
        /// an invalid name, is only logged. The finally block logs completion on every path except
        /// the early return when a long operation is running.
        /// </summary>
        void ProjectCopy(string SourceProjectName, string TargetProjectName)
        {
            if (longOperationInProgress)
                return;

            Logger.Write("ProjectCopy...");
            try
            {
                // Both names must pass IsSingleFolderName, so neither can reach outside the
                // projects folder, for example "..\Other" or "a\b".
                if (!IsSingleFolderName(SourceProjectName) || !IsSingleFolderName(TargetProjectName))
                    throw new ArgumentException("Invalid project name.");

                // The projects folder sits on the root of the system drive, for example "C:\",
                // joined with ParentDirLocation and GalritraProjectsFolder.
                string ProjectsFolder = Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder);

                // Whether the target exists is tested against the computed projects folder. Only
                // when it is absent is CopyProjectFolder called with the folder and both names.
                if (!Directory.Exists(Path.Combine(ProjectsFolder, TargetProjectName)))
                {                    
                    CopyProjectFolder(ProjectsFolder, SourceProjectName, TargetProjectName);                    
                }
                else
                {
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ProjectDuplicate, 10);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, GetExceptionLine(ex), ex.ToString()));
            }
            finally
            {
                Logger.Write("ProjectDuplicate: completed");
            }
        }


        /// <summary>
        /// Creates an empty project folder and then its first show, named STR_NewShow, through
        /// ShowNew. If the folder exists, Act_ProjectDuplicate is set to 10. If a step throws, it
        /// is set to 2.
        /// </summary>
        void ProjectNew(string newProjectName)
        {
            if (longOperationInProgress) return;
            try
            {
                if (!IsSingleFolderName(newProjectName))
                    throw new ArgumentException("Invalid project name.");

                // This is the same root as in ProjectCopy, with the new project name added.
                // Example: root "C:\" plus the two EcoProp parts plus "P1".
                string ProjectsFolder = Path.Combine(Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder), newProjectName);

                if (Directory.Exists(ProjectsFolder))
                {
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ProjectDuplicate, 10);
                }
                else
                {
                    Directory.CreateDirectory(ProjectsFolder);
                    // The project list is rebuilt from disk after the folder is created, so the
                    // new project appears in it.
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ProjectNames, BuildProjectsList(), true);
                    // ShowNew sets ProjectSelectedLocation to the same path, so this value and
                    // that one agree. ShowNew reports its own Act_ShowNew status.
                    EcoProp.ProjectSelectedLocation = ProjectsFolder;
                    ShowNew(newProjectName, STR_NewShow);
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ProjectDuplicate, 1);
                }
            }
            catch (Exception ex)
            {
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ProjectDuplicate, 2);
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, GetExceptionLine(ex), ex.ToString()));
            }
        }


        /// <summary>
        /// Renames a project folder by moving it. The method returns true whenever both names are
        /// valid and differ, even if the target exists and Act_RenameProject is set to 10. It
        /// returns false when busy, when either name is empty, when the names are equal (for
        /// example "A" to "A", with no status set), or after an exception, which sets
        /// Act_RenameProject to 2.
        /// </summary>
        bool ProjectRename(string currentProjectName, string newProjectName)
        {
            if (longOperationInProgress)
            {
                return false;
            }
            Logger.Write(string.Format("ProjectRename: currentProjectName: {0}, newProjectName: {1}", currentProjectName, newProjectName));
            try
            {
                if (!string.IsNullOrEmpty(currentProjectName) &&
                    !string.IsNullOrEmpty(newProjectName) && currentProjectName != newProjectName)
                {
                    if (!IsSingleFolderName(currentProjectName) || !IsSingleFolderName(newProjectName))
                        throw new ArgumentException("Invalid project name.");

                    // The old path comes from Project.GetProjectFolder. The new path is built from
                    // the system drive root in the same way as in ProjectCopy.
                    string oldFolder = Project.GetProjectFolder(currentProjectName).FullName;
					DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);
					string newFolder = Path.Combine(di.Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder, newProjectName);
					if (!Directory.Exists(newFolder))
					{
						Directory.Move(oldFolder, newFolder);
						// After the move, the project and show lists are refreshed, and
						// Sv_ProjectName is then set to the new name so that it matches the
						// renamed folder.
						RefreshProjectsAndShows();
						SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ProjectName, newProjectName, true);
					}
					else
					{
						SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_RenameProject, 10);
					}
                    return true;
                }
            }
            catch (Exception ex)
            {
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_RenameProject, 2);
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, GetExceptionLine(ex), ex.ToString()));
            }
            return false;
        }


        void SetChannelMode(object sender, EventArgs.SvEventArgs e)
        {
        }


        /// <summary>
        /// Handles a change of AutoMationPreviewModeSv. When Data is 1, it saves a preview snapshot
        /// from AutomationController. Any other value loads the preview snapshot back into this
        /// device. The notification bar then gets the same value. Nothing happens while
        /// DM.notifactionBar is null.
        /// </summary>
        void AutoMationPreviewMode_Function(object sender, EventArgs.SvEventArgs e)
        {
            Console.WriteLine("AutoMationPreviewMode_Function");

            if (DM.notifactionBar != null)
            {
                if (AutoMationPreviewModeSv.Data == 1)
                {
                    AutoSnapshots.SavePreviewSnapshot(AutomationController);
                }
                else
                {
                    AutoSnapshots.LoadPreviewSnapShot(this);
                }

                DM.notifactionBar.SetCuePreView(AutoMationPreviewModeSv.Data);
            }
        }


        /// <summary>
        /// Loads the default automation snapshot into this device, but only once DM.notifactionBar
        /// exists.
        /// </summary>
        void AutoMationDefaultMode_Function(object sender, EventArgs.SvEventArgs e)
        {
            Console.WriteLine("AutoMationDefaultMode_Function");

            if (DM.notifactionBar != null)
            {
                AutoSnapshots.LoadDefaultSnapShot(this);
            }
        }

        /// <summary>
        /// Opens the cue window of a show. The show file is expected at
        /// projectLocation\showName\showName + STR_Xml. For example, show "S1" resolves to
        /// projectLocation\S1\S1 followed by STR_Xml. A missing file is only logged, and an invalid
        /// name does nothing.
        /// </summary>
        void ShowActivate(string projectLocation, string showName)
        {
            if (longOperationInProgress) return;
            if (IsSingleFolderName(showName))
            {
                string strShowPath = Path.Combine(projectLocation, showName, showName + STR_Xml);

                if (File.Exists(strShowPath))
                {
                    // Sv_ActiveShowName is published before the cue window loads the file, so
                    // observers see the new name first.
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ActiveShowName, showName, true);

                    CueWindow cueWindow = CueController.GetCueWindow(strShowPath);

                    cueWindow.UpdateDefaultsAndSettings(strShowPath);
                    cueWindow.Show();
                    cueWindow.Activate();
                    NotifyCueUpdateToSubscribers();
                    // The titles are updated through the Dispatcher, which runs the call on the UI
                    // thread.
                    Dispatcher.Invoke(new Action(() => notifactionBar.UpdateTitles(true)));
                }
                else
                {
                    Logger.Write(" ShowActivate: Show file doesn't exist!");
                }
            }
        }


        /// <summary>
        /// Deletes a show folder, with subfolders, from the named project. The project folder must
        /// hold more than one subfolder. If it holds one or none, Act_DeleteShow is set to 12 and
        /// nothing is deleted. Every subdirectory counts, not only shows.
        /// </summary>
        void ShowDelete(string projectName, string showName)
        {
            if (longOperationInProgress) return;
            try
            {
                if (!IsSingleFolderName(projectName) || !IsSingleFolderName(showName))
                    throw new ArgumentException("Invalid project or show name.");

                DirectoryInfo ProjectFolder = new DirectoryInfo(Project.GetProjectFullPath(projectName));
                if (ProjectFolder.GetDirectories().Length > 1)
                {
                    Show.GetShowFolder(projectName, showName).Delete(true);
                    // There is a one-second pause after the recursive delete, before both show
                    // lists are rebuilt from disk.
                    Thread.Sleep(1000);                    
                    // Both lists are refreshed: the one for the given project
                    // (Sv_ProjectShowNames) and the one for EcoProp.ProjectActiveName
                    // (Sv_ShowNames).
                    UpdateProjectSelectedShowsList(projectName);
                    UpdateActiveProjectShowsList();
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_DeleteShow, 1);
                }
                else
                {
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_DeleteShow, 12);
                }
           }
            catch (Exception ex)
            {
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_DeleteShow, 2);
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, GetExceptionLine(ex), ex.ToString()));
            }
        }

        
        /// <summary>
        /// Duplicates a show inside the project named by Sv_ProjectName, not in a project passed
        /// in. If the target show folder exists, Act_DuplicateShow is set to 11. Exceptions are
        /// only logged.
        /// </summary>
        void ShowCopy(string SourceShowName, string TargetShowName)
		{
			if (longOperationInProgress) return;
			try
            {
                if (!IsSingleFolderName(SourceShowName) || !IsSingleFolderName(TargetShowName))
                    throw new ArgumentException("Invalid show name.");

                string ProjectFolder =  Project.GetProjectFullPath(GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ProjectName));
                if (!Directory.Exists(Path.Combine(ProjectFolder, TargetShowName)))
				{                    
                    CopyShowFolder(ProjectFolder, SourceShowName, TargetShowName);                    
                }
				else
				{
					DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_DuplicateShow, 11);
				}
			}
			catch (Exception ex)
			{				
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, GetExceptionLine(ex), ex.ToString()));
			}

		}
		#endregion PublicMethods

		#region ExportImport
		/// <summary>
		/// Starts a background export of a project or a show to the USB key. For a project, command
		/// is XML with STR_ProjectName, HasProjectSettings, HasSettingsLib and HasUserDefLayers
		/// attributes. For a show, command is the show name itself. The method returns at once, and
		/// the result arrives later through the worker's completion handler as an Act_Export
		/// status.
		/// </summary>
		void FileExport(string command, UsbImportExport.ObjectTypes ObjectType)
        {
            string objectName = null;
            bool bSettingsLibraryFlag = false, bProjectSettingsFlag = false, bUserDefLayersFlag = false;

            if (longOperationInProgress)
            {
                Logger.Write("EXPORT command ignored, because another export already in progress");
                return;
            }

            // The flag is set before parsing, so every early exit below must clear it again.
            longOperationInProgress = true;
            Logger.Write(string.Format("FileExport Request: '{0}'", command));
            if (ObjectType == UsbImportExport.ObjectTypes.Project)
            {
                try
                {
                    XElement xml = XElement.Parse(command);
                    objectName = xml.Attribute(STR_ProjectName).Value;
                    bProjectSettingsFlag = Convert.ToBoolean(xml.Attribute("HasProjectSettings").Value);
                    bSettingsLibraryFlag = Convert.ToBoolean(xml.Attribute("HasSettingsLib").Value);
                    bUserDefLayersFlag = Convert.ToBoolean(xml.Attribute("HasUserDefLayers").Value);
                }
                catch
                {
                    longOperationInProgress = false;
                    throw;
                }
            }
            else
            {
                objectName = command;
            }

            if (!IsSingleFolderName(objectName))
            {
                Logger.Write(string.Format("EXPORT command ignored, invalid name: '{0}'", objectName));
                longOperationInProgress = false;
                return;
            }

            // The cursor saved here is shared with FileImport, and ExportFinished restores it.
            savedCursor = Mouse.OverrideCursor;
            string longOpString = (ObjectType == UsbImportExport.ObjectTypes.Project) ? STR_ExportingProject : STR_ExportingShow;
            LongOperationVM = LongOperationVM.Factory(longOpString);
            LongOperationWindow = new LongOperation(App.ScreenIndex);
            LongOperationWindow.DataContext = LongOperationVM;
            LongOperationWindow.Show();

            // The trailing backslash is trimmed so that the show name can be appended with one
            // separator. Example: "C:\X\P1\" with show "S1" becomes "C:\X\P1\S1". A project export
            // uses the active project folder itself.
            string workingLocation = (Project.GetProjectFolder(GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ProjectName)).FullName).TrimEnd(new char[] { '\\' });
            if (ObjectType == UsbImportExport.ObjectTypes.Show)
            {
                workingLocation = workingLocation + "\\" + objectName;
            }

            UsbImportExport ExportObject = new UsbImportExport
            {
                ObjectType = ObjectType,
                ObjectPath = workingLocation,
                ObjectName = objectName,
                UsbDriveLetter = MainWindow.UsbDriveLetter,
                SettingsLibraryFlag = bSettingsLibraryFlag,
                ProjectSettingsFlag = bProjectSettingsFlag,
                UserDefLayersFlag = bUserDefLayersFlag
            };

            BackgroundWorker exportThread = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            exportThread.DoWork += new DoWorkEventHandler(ExportObject.ExportIt);
            exportThread.ProgressChanged += (sender, e) => { LongOperationVM.LongOpValue = e.ProgressPercentage; };
            exportThread.RunWorkerCompleted += (sender, e) =>
            {
                if (!LongOperationVM.LongOpCancelled)
                {
                    Logger.Write("Export complete 100%");
                    // A worker error or a cancellation is turned into -1 before e.Result is read.
                    // This matters because reading Result in those cases would throw. Result 0
                    // gives status 1, and -3, -4 and -5 give 3, 4 and 5. Anything else, -1
                    // included, gives 2.
                    switch ((e.Error != null || e.Cancelled) ? -1 : (int)e.Result) 
                    {
                        case 0:
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Export, 1);
                            break;
                        case -4:
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Export, 4);
                            break;
                        case -5:
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Export, 5);
                            break;
                        case -3:
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Export, 3);
                            break;
                        default:
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Export, 2);
                            break;
                    }
                
                }
                // MonitorUsbKey and ExportFinished run even after a user cancel. Only the status
                // switch is skipped in that case.
                MonitorUsbKey(MainWindow.UsbDriveLetter);
                
                ExportFinished();
            };
            // A user cancel closes the window and clears the flag at once, without waiting for the
            // worker. The completion handler still fires later.
            LongOperationVM.EventLongOpCancelRequested += (sender, e) =>
            {
                Logger.Write("Export cancelled.");
                LongOperationVM.LongOpCancelled = true;
                exportThread.CancelAsync();
                ExportFinished();
            };

            // The object type is passed as the worker argument. Everything else reaches ExportIt
            // through the ExportObject instance.
            exportThread.RunWorkerAsync(ObjectType);
        }
        /// <summary>
        /// Ends a long operation. It closes the progress window, restores the cursor saved at the
        /// start and clears longOperationInProgress so that other operations are accepted again.
        /// </summary>
        void ExportFinished()
        {
            LongOperationWindow.Close();
            Mouse.OverrideCursor = savedCursor;
            longOperationInProgress = false;
        }


        /// <summary>
        /// Starts a background import from the USB key. The command format matches FileExport, with
        /// an extra ImportProject attribute for projects. The return value is the
        /// HasProjectSettings flag for a project import, and false for a show, a busy state or an
        /// invalid name. Unlike export, XML errors propagate without touching
        /// longOperationInProgress, because the flag is only set just before the worker starts.
        /// </summary>
        bool FileImport(string command, UsbImportExport.ObjectTypes ObjectType)
        {
            bool mainWindow = false, bImportProjectSettings = false, bProjectSettingsFlag = false, bSettingsLibraryFlag = false, bUserDefLayersFlag = false;
            string objectName = null;
            if (longOperationInProgress)
            {
                return mainWindow;
            }
            Logger.Write(string.Format("FileExport Request: '{0}'", command));
            if (ObjectType == UsbImportExport.ObjectTypes.Project)
            {
                XElement xml = XElement.Parse(command);
                objectName = xml.Attribute(STR_ProjectName).Value;
                bImportProjectSettings = Convert.ToBoolean(xml.Attribute("ImportProject").Value);
                bProjectSettingsFlag = Convert.ToBoolean(xml.Attribute("HasProjectSettings").Value);
                bSettingsLibraryFlag = Convert.ToBoolean(xml.Attribute("HasSettingsLib").Value);
                bUserDefLayersFlag = Convert.ToBoolean(xml.Attribute("HasUserDefLayers").Value);

				mainWindow = bProjectSettingsFlag;
            }
            else
            {
                objectName = command;
            }
            if (!IsSingleFolderName(objectName))
            {
                Logger.Write(string.Format("IMPORT command ignored, invalid name: '{0}'", objectName));
                return false;
            }
            // When user-defined layers are part of the import, subscribers of Sv_UserDefLayers are
            // notified before the import begins.
            if (bUserDefLayersFlag)
            {
                Galritra.Objects.StateVars sv;
                SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_UserDefLayers, out sv);
                sv.NotifySubscriber();
            }
            savedCursor = Mouse.OverrideCursor;
            string longOpString = (ObjectType == UsbImportExport.ObjectTypes.Project) ? STR_ImportingProject : STR_ImportingShow;
            LongOperationVM = LongOperationVM.Factory(longOpString);
            LongOperationWindow = new LongOperation(App.ScreenIndex);
            LongOperationWindow.DataContext = LongOperationVM;
            LongOperationWindow.Show();

            string WorkingLocation = string.Empty;
            string SvProjectName = GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ProjectName);
            switch (ObjectType)
            {
                case UsbImportExport.ObjectTypes.Project:
                    // A project imports into the projects base folder plus its name. A show
                    // imports into the active project's folder plus its name.
                    WorkingLocation = (Project.GetProjectBaseFolder().FullName).TrimEnd(new char[] { '\\' }) + "\\" + objectName;
                    break;
                case UsbImportExport.ObjectTypes.Show:
                    WorkingLocation = (Project.GetProjectFolder(SvProjectName).FullName).TrimEnd(new char[] { '\\' }) + "\\" + objectName;
                    break;
            }

            UsbImportExport ImportObject = new UsbImportExport
            {
                ObjectType = ObjectType,
                ObjectPath = WorkingLocation,
                ObjectName = objectName,
                ImportProject = bImportProjectSettings,
                ProjectSettingsFlag = bProjectSettingsFlag,
                SettingsLibraryFlag = bSettingsLibraryFlag,
                UserDefLayersFlag = bUserDefLayersFlag,
                UsbDriveLetter = MainWindow.UsbDriveLetter
            };

            BackgroundWorker importThread = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            importThread.DoWork += new DoWorkEventHandler(ImportObject.ImportIt);
            // ProgressChanged handlers run on the thread that started the worker, so the view
            // model is updated there.
            importThread.ProgressChanged += (sender, e) =>
            {
                LongOperationVM.LongOpValue = e.ProgressPercentage;
                Thread.Sleep(1);
            };
            importThread.RunWorkerCompleted += (sender, e) =>
            {
                if (!LongOperationVM.LongOpCancelled)
                {
                    Logger.Write("Import complete 100%");
                    // On success there is a one-second pause before the result is read and mapped.
                    Thread.Sleep(1000);
                    try
                    {
                        // Results 0, -2, -6 and -1 map to statuses 1, 8, 6 and 2. Any other value
                        // sets no status. If the worker threw or was cancelled, reading e.Result
                        // throws, and the catch sets status 2.
                        switch ((int)e.Result)
                        {
                            case 0:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Import, 1);
                                break;
                            case -2:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Import, 8);
                                break;
                            case -6:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Import, 6);
                                break;
                            case -1:
                                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Import, 2);
                                break;
                        }
                    }
                    catch (Exception ex) 
                    {
                        Console.WriteLine("ex {0}", ex);
                        Logger.Write("Import cancelled");
                        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_Import, 2);
                    }

                }
                // The two flags are captured from the command, so ImportFinished learns whether
                // project settings or user layers came in. A cancel passes false for both.
                ImportFinished(bProjectSettingsFlag, bUserDefLayersFlag);
            };
            LongOperationVM.EventLongOpCancelRequested += (sender, e) =>
            {
                Logger.Write("Import cancelled.");
                LongOperationVM.LongOpCancelled = true;
                importThread.CancelAsync();
                ImportFinished(false, false);
            };
            // The flag is set only here, after the window is shown. An exception thrown earlier
            // therefore leaves the flag clear.
            longOperationInProgress = true;
            importThread.RunWorkerAsync(objectName);
            return mainWindow;
        }
        /// <summary>
        /// Creates a show in a project through NewShowVM.CreateShow, which returns an empty string
        /// on failure. On success the cue list is displayed, both show lists are refreshed,
        /// Sv_ProjectShow is set to the new show, and Act_ShowNew is set to 1. Invalid names or a
        /// failed create set 2, and an existing show folder sets 11.
        /// </summary>
        void ShowNew(string projectName, string newShowName)
        {
            if (longOperationInProgress) return;
            if (!IsSingleFolderName(projectName) || !IsSingleFolderName(newShowName))
            {
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ShowNew, 2);
                return;
            }
            string ProjectsFolder = Path.Combine(Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.Name, EcoProp.ParentDirLocation, EcoProp.GalritraProjectsFolder), projectName);
            // ProjectSelectedLocation is updated before the existence check, so it changes even
            // when the show already exists.
            EcoProp.ProjectSelectedLocation = ProjectsFolder;

            if (!Directory.Exists(Path.Combine(ProjectsFolder, newShowName)))
            {
                if (Etype_CentreSurface.ViewModel.NewShowVM.CreateShow(this, projectName, newShowName) != string.Empty)
                {
                    Etype_CentreSurface.ViewModel.NewShowVM.DisplayCuelist(this);
                    UpdateProjectSelectedShowsList(projectName);
                    UpdateActiveProjectShowsList();
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ProjectShow, newShowName, true);
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ShowNew, 1);
                } 
                else
                {
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ShowNew, 2);
                }
            }
            else
            {
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.Act_ShowNew, 11);
            }
        }
        #endregion ExportImport

        #region StartupEvents

        /// <summary>
        /// Runs one time: it stops its own timer first, then closes the splash screen
        /// asynchronously on the UI thread.
        /// </summary>
        void timerStartupStatus_Tick(object sender, System.EventArgs e)
        {
            //Close Splash Screen
            timerStartupStatus.Stop();
            this.Dispatcher.BeginInvoke(
               new Action(delegate
               {
                   Splasher.CloseSplash();
               })
               );
        }
        #endregion StartupEvents

        #region Private Utility
        /// <summary>
        /// Publishes the show list of the given project to Sv_ProjectShowNames. An empty list is
        /// not sent, so observers keep the previous value.
        /// </summary>
        void UpdateProjectSelectedShowsList(string projectName)
        {
            string showList = Project.BuildShowsList(Project.GetProjectFullPath(projectName));
            if (!string.IsNullOrEmpty(showList))
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ProjectShowNames, showList, true);
        }
        /// <summary>
        /// Does the same as UpdateProjectSelectedShowsList, but for EcoProp.ProjectActiveName, and
        /// publishes to Sv_ShowNames.
        /// </summary>
        void UpdateActiveProjectShowsList()
        {
            string showList = Project.BuildShowsList(Project.GetProjectFullPath(EcoProp.ProjectActiveName));
            if (!string.IsNullOrEmpty(showList))
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_ShowNames, showList, true);            
        }
        /// <summary>
        /// Accepts a name only if it is non-empty, contains something other than spaces and dots,
        /// and holds no invalid file-name character. Path separators are among those characters.
        /// Examples: ".." and " . " fail, "a\b" fails, and "Show 1" passes.
        /// </summary>
        private static bool IsSingleFolderName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name.Trim(' ', '.').Length > 0
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
        #endregion Private Utility

        /// <summary>
        /// Lists the USB exports folder into an XML element rooted at STR_USBKey.
        /// BuildUsbGalritraExportsList reports whether the list changed. The illegal-character
        /// check only logs, and the XML is still sent if it changed.
        /// </summary>
        void UpdateUsbKeyObservers(DirectoryInfo usbGalritraExportsFolder)
        {
            XElement xml = new XElement(STR_USBKey);
            bool modifiedXml = BuildUsbGalritraExportsList(usbGalritraExportsFolder, xml);
			Logger.Write(string.Format("USB DEVICE CONTENTS READ:"));
			string xmlAsString = xml.ToString();
			if (SharedResources.Utils.CheckForIllegalXmlChars(xmlAsString))
			{
				Logger.Write(string.Format("READ Exception : Invalid character in XML string", xml.ToString()));
			}           
            // Nothing is sent unless BuildUsbGalritraExportsList reports a change. The XML goes out
            // as several Sv_USBKey updates, one per part and in splitter order.
            if (modifiedXml)
            {
                XmlMsgSplitter msgSplitter = new XmlMsgSplitter();
                msgSplitter.TxMessage(xmlAsString.ToString());
                foreach (string xmlMSgPart in msgSplitter.MsgPartsToSend)
                {
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Sv_USBKey, xmlMSgPart, true);
                }
            }
        }

        /// <summary>
        /// Points the shared FileSystemWatcher at the USB exports folder, top level only. Raising
        /// is switched off while Path and the filters change, then switched on again. Changes,
        /// creations, deletions and renames all go to OnGalritraExportsFolderChanged.
        /// </summary>
        void WatchForFolderChanges(DirectoryInfo usbGalritraExportsFolder)
        {
            watcher.EnableRaisingEvents = false;
            watcher.Filter = STR_AllFiles;
            watcher.Path = usbGalritraExportsFolder.FullName + "\\";
            watcher.IncludeSubdirectories = false;
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
            watcher.Changed += new FileSystemEventHandler(OnGalritraExportsFolderChanged);
            watcher.Created += new FileSystemEventHandler(OnGalritraExportsFolderChanged);
            watcher.Deleted += new FileSystemEventHandler(OnGalritraExportsFolderChanged);
            watcher.Renamed += new RenamedEventHandler(OnGalritraExportsFolderChanged);
            watcher.EnableRaisingEvents = true;
        }
    }
}
