using System;
using System.Linq;
using Galritra;
using Galritra.Objects;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Properties;
using SharedUserControls;
using System.Reflection;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Class Managing all the Centre Surface Functions, This is the Main DM.
    /// </summary>
    
    public partial class CentreSurfaceDm : Galritra.SurfaceDevice
    {
        #region Private SV data handhelpers.
        private void CommandUsbFileRename(object sender, EventArgs.SvEventArgs e)
        {
            // The string carries XML holding a FileType attribute and CurrentFileName and
            // NewFileName elements. An empty value is ignored, so the reset to empty at the end
            // does not start another rename.
            var renameData = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!string.IsNullOrEmpty(renameData))
            {
                Logger.Write(String.Format("CommandUsbFileRename File: {0}", renameData));
                // Malformed XML, or a missing attribute or element, throws before the trigger is
                // reset, leaving the value in place.
                var xData = XElement.Parse(renameData);
                // Only "P" selects a patch list. Any other FileType value is treated as a show.
                var fileType = xData.Attribute("FileType").Value.ToString() == "P" ? UsbImportExport.ObjectTypes.PatchList : UsbImportExport.ObjectTypes.Show;
                var currentFileName = xData.Element("CurrentFileName").Value.ToString();
                var newFileName = xData.Element("NewFileName").Value.ToString();

                UsbImportExport.RenameUsbFiles(currentFileName, newFileName, fileType, MainWindow.UsbDriveLetter);

                // Reset the trigger value.
                SetStringValue(e.SvId, string.Empty, true);
            }
        }

        private void CommandSIPSoloMode(object sender, EventArgs.SvEventArgs e)
        {
            // Only a switch value of 1 turns the mode on. Any other value turns it off.
            SolosVM.Factory().SetSIPSoloMode(((Galritra.Objects.StateVarsSwitch)GetSV(e.SvId)).Data == 1 ? true : false);
        }

        private void CommandSoloPrioMode(object sender, EventArgs.SvEventArgs e)
        {
            SolosVM.Factory().SetSoloPrioMode(((Galritra.Objects.StateVarsSwitch)GetSV(e.SvId)).Data == 1 ? true : false);
        }

        private void CommandAutoCanMode(object sender, EventArgs.SvEventArgs e)
        {
            SolosVM.Factory().SetAudtoCancelMode(((Galritra.Objects.StateVarsSwitch)GetSV(e.SvId)).Data == 1 ? true : false);
        }

        private void CommandPflTrim(object sender, EventArgs.SvEventArgs e)
        {
            // The gain value is passed through unchanged.
            SolosVM.Factory().SetPFLTrim(((Galritra.Objects.StateVarsGain)GetSV(e.SvId)).Data);
        }

        private void CommandMonitorTrim(object sender, EventArgs.SvEventArgs e)
        {
            SolosVM.Factory().SetMonitorTrim(((Galritra.Objects.StateVarsGain)GetSV(e.SvId)).Data);
        }

        private void CommandSurfaceBrightness(object sender, EventArgs.SvEventArgs e)
        {
            // Set the surface brightness.
            SetSurfaceBrightness(((Galritra.Objects.StateVarsPercentage)GetSV(e.SvId)).Data);
        }

        private void CommandVersionAudio(object sender, EventArgs.SvEventArgs e)
        {
            DebugVersion(e.SvId, "CommandVersionAudio");
        }

        private void CommandVersionAuto(object sender, EventArgs.SvEventArgs e)
        {
            DebugVersion(e.SvId, "CommandVersionAuto");
        }

        private void CommandVersionCentre(object sender, EventArgs.SvEventArgs e)
        {
            DebugVersion(e.SvId, "CommandVersionCentre");
        }

        private void CommandVersionMain(object sender, EventArgs.SvEventArgs e)
        {
            DebugVersion(e.SvId, "CommandVersionMain");
        }

        private void CommandVersionBridge(object sender, EventArgs.SvEventArgs e)
        {
            DebugVersion(e.SvId, "CommandVersionBridge");
        }

        /// <summary>
        /// Every version variable is read as a string variable, and its id and text are written
        /// together so log lines can be matched to their source.
        /// </summary>
        private void DebugVersion(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs svID, string val)
        {
            // Logs to the logger, the surface value.
            Logger.Write(String.Format("{0}: svID: '{1}' value: '{2}'", val, svID, ((Galritra.Objects.StateVarsString)GetSV(svID)).Data));
        }
        #endregion

        #region Private Methods for threads to manage file operation.

        /// <summary>
        /// Thread worker to delete files on background 
        /// 
        /// This is the 'do work' method for the thread.
        /// </summary>
        /// <param name="sender">Fire</param>
        /// <param name="e"></param>
        private void DeleteFolderDoWork(object sender, DoWorkEventArgs e)
        {
            // The finally clears Local_FileOpInProgress on every path, including an exception part
            // way through.
            try
            {
                // Flag that we are deleting
                SetSwitchValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_FileOpInProgress, 1);

                string target_dir = (string)e.Argument;

                string[] dirs = Directory.GetDirectories(target_dir);

                double progressLength = dirs.Length;
                double progressAmount = 0;

                foreach (string dir in dirs)
                {
                    if (threadDeleteFolder.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    new DirectoryInfo(dir).Delete(true);
                    // The counter is bumped before it is multiplied, so the first folder already
                    // reports a share: with 4 subfolders the reports are 25, 50, 75 and 100. With
                    // no subfolders the loop never runs, so nothing divides by zero and the final
                    // report of 100 is the only one.
                    threadDeleteFolder.ReportProgress((int)(((progressAmount += 1)) * (100 / progressLength)));
                    Thread.Sleep(1);
                }

                // The subfolders are already gone, so this recursive delete removes the remaining
                // top-level files and the folder itself.
                if (threadDeleteFolder.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Directory.Delete(target_dir, true);

                threadDeleteFolder.ReportProgress(100);
                // This keeps the worker alive for a second after the 100 report before
                // RunWorkerCompleted fires.
                Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Exception {0}", ex), STR_CentreSurface);
                Galritra.Objects.BaseObject.dumpStack();
            }
            finally
            {
                // Flag that file operation complete
                SetSwitchValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_FileOpInProgress, 0);
            }

        }

        /// <summary>
        /// Initially long operation class.
        /// </summary>
        private void DeleteFolderInitialise()
        {
            LongOperationVM = LongOperationVM.Factory(STR_DELETING);
            LongOperationVM.EventLongOpCancelRequested += DeleteFolderProcessCancelRequested;

            LongOperationWindow = new LongOperation(App.ScreenIndex)
            {
                DataContext = LongOperationVM
            };

            // The window is shown before the worker exists, so the cancel button is live before
            // any work starts.
            LongOperationWindow.Show();

            threadDeleteFolder = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };

            threadDeleteFolder.WorkerSupportsCancellation = true;

            threadDeleteFolder.DoWork += DeleteFolderDoWork;
            threadDeleteFolder.ProgressChanged += DeleteFolderProgressChanged;
        }

        /// <summary>
        /// Called by the Long operation Box, when the cancel button is pressed.
        /// </summary>
        /// <param name="sender">The Long operation VM</param>
        /// <param name="e">A nothing event.</param>
        private void DeleteFolderProcessCancelRequested(object sender, System.EventArgs e)
        {
            // Stop deleting, maybe leave the current file (too hard to cross thread boundary ? or maybe impossible ?).
            Logger.Write("Folder delete cancelled.");

            LongOperationVM.LongOpCancelled = true;
            threadDeleteFolder.CancelAsync();
            LongOperationWindow.Close();
        }

        /// <summary>
        /// Event Handler for freeing up thread running deleting files simulated thread.
        /// 
        /// </summary>
        /// <param name="sender">See below</param>
        /// <param name="e">The event object</param>
        private void DeleteFolderProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressChanged runs on the thread that started the worker, so the view model is
            // updated there.
            LongOperationVM.LongOpValue = e.ProgressPercentage;
            Thread.Sleep(1);
        }

        /// <summary>
        /// Deletes a project folder on a different thread showing a generic long operation
        /// screen and progress updates.
        /// </summary>
        /// <param name="projectName"></param>
        private void DeleteProjectFolder(string projectName)
        {
            if (!longOperationInProgress)
            {
                DeleteFolderInitialise();

                // Each call to DeleteFolderInitialise builds a new worker, so this handler is
                // attached once per worker and handlers do not pile up across deletes.
                threadDeleteFolder.RunWorkerCompleted += (sender, e) =>
                {
                    // BackgroundWorker sets e.Cancelled only when DoWork sets e.Cancel, which it
                    // does when it sees the cancel request; LongOpCancelled also covers a cancel
                    // from the window that arrives after the work ends.
                    if (!e.Cancelled && !LongOperationVM.LongOpCancelled)
                    {
                        Logger.Write("Project folder deleted.");
                        SetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_CompleteProjectNameList, BuildProjectsList(), true);
                        // After a delete the current project falls back to the active project
                        // name.
                        SetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_CurrentProjectName, GetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_ActiveProjectName), true);
                    }

                    LongOperationWindow.Close();
                };

                // The worker gets the full project path and deletes that folder itself as well as
                // its contents.
                threadDeleteFolder.RunWorkerAsync(Project.GetProjectFullPath(projectName));
            }
        }

        #endregion

        #region Main Menu operations.

        private void DisplayMainMenu()
        {
            MainMenu = Menu.Factory(MyDeviceManager);
            CueController.Local_mn = MainMenu;

            // The host name is lowercased before the compare, so the constant must be lowercase to
            // match.
            if (Dns.GetHostName().ToLower() == Globals.STR_EcoMixerHostName)
            {
                // Display the menu on screen 4 (CentreSurface).
                MainMenu.Top = App.CentralTop;
                MainMenu.Left = App.CentralLeft;

                MainMenu.WindowStyle = System.Windows.WindowStyle.None;
                MainMenu.ResizeMode = System.Windows.ResizeMode.NoResize;
            }
            else
            {
                // Display the menu on screen 4 (CentreSurface).

                MainMenu.Top = App.CentralTop;
                MainMenu.Left = App.CentralLeft; // For testing environment 1024 width/ 450 height screen.

                MainMenu.WindowStyle = System.Windows.WindowStyle.None;
                MainMenu.ResizeMode = System.Windows.ResizeMode.NoResize;
            }

            // This runs after both branches, so on a CM192 it overrides Top and places the menu
            // above the visible screen.
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CM192)
            {
                // For CM19 off screen it.
                MainMenu.Top = -Galritra.Objects.BaseObject.CentralScrenHeight; 
            }

            MainMenu.Show();

            // Sometimes left over from previous instance on mixer ID change if mix not changed.
            MainMenu.ClearBackWindowList();

            // Record the last 'Cues' window that was open - so can switch back to it. Open windows now exist on 'cues', 'centre surface' or 'touch area'.
            MainMenu.AddToBackWindowList(CueController.ActiveCueWindow, 0);

            // These flags record that the menu, not the cue list, now owns the centre screen.
            CentreScreenStatus.CueListDisplay = false;
            CentreScreenStatus.MenuDisplay = true;
        }

        /// <summary>
        /// Display extentions buttons for clean apps.
        /// </summary>
        private void DisplayMenuExtensionButtons()
        {
            MenuEx = MenuExtensionCDC5.Factory(this);
            MenuEx.Show();
        }
        #endregion

        #region CopyFolder
        /// <summary>
        /// Runs on a background thread
        /// </summary>
        /// <param name="sender">The worker thread</param>
        /// <param name="e">Args that run on the folder copy.</param>
        private void CopyFolderDoWork(object sender, DoWorkEventArgs e)
        {
            // Local_FileOpInProgress is raised here and cleared in the finally, even when the copy
            // throws.
            try
            {
                // Flag that we are coping
                SetSwitchValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_FileOpInProgress, 1);

                // This resets the bar to 0 before any file is touched.
                threadCopyFolder.ReportProgress(0);
                Thread.Sleep(100);

                CopyFolderStruct argStruct = (CopyFolderStruct)e.Argument;

                // Create the destination directory if it does not already exist.
                Directory.CreateDirectory(argStruct.TargetName);

                // Get the files in the directory and copy them to the new location.
                foreach (string file in Directory.GetFiles(argStruct.SourceName))
                {
                    //Get the filename.
                    string fileName = new FileInfo(file).Name;
                    string tempPath = Path.Combine(argStruct.TargetName, fileName);

                    Microsoft.VisualBasic.Devices.Computer computer = new Microsoft.VisualBasic.Devices.Computer();
                    // Without the overwrite flag, CopyFile throws if a file of that name already
                    // exists in the target, and the copy ends in the catch below.
                    computer.FileSystem.CopyFile(file, tempPath);
                }

                string[] dirs = Directory.GetDirectories(argStruct.SourceName);
                double progressLength = dirs.Length;
                double progressAmount = 0;

                //If copying subdirectories, copy them and their contents to new location. 
                foreach (string subdir in dirs)
                {
                    //Get the subDirname.
                    string subDirName = new DirectoryInfo(subdir).Name;
                    string tempPath = Path.Combine(argStruct.TargetName, subDirName);

                    Microsoft.VisualBasic.Devices.Computer computer = new Microsoft.VisualBasic.Devices.Computer();
                    // CopyDirectory without the overwrite flag throws when a file already exists
                    // at the target, so copying onto an existing folder of the same layout stops
                    // here.
                    computer.FileSystem.CopyDirectory(subdir, tempPath);
                    // The same stepping as the delete: with 5 subfolders the reports are 20, 40,
                    // 60, 80 and 100. Only subfolders move the bar; the top-level files copied
                    // above send no progress.
                    threadCopyFolder.ReportProgress((int)(((progressAmount += 1)) * (100 / progressLength)));
                    Thread.Sleep(1);
                }

                threadCopyFolder.ReportProgress(100);
                Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex.ToString()));

                threadCopyFolder.CancelAsync();
                e.Cancel = true;
                Galritra.Objects.BaseObject.dumpStack();
            }
            finally
            {
                // Flag that file operation complete
                SetSwitchValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_FileOpInProgress, 0);
            }

        }

        /// <summary>
        /// Initiates the copy folder routine.
        /// </summary>
        /// <param name="rootFolder">The root filder to copy</param>
        /// <param name="SourceName">The source we copy.</param>
        /// <param name="TargetName">The target we create.</param>
        private void CopyFolderInitialise(string rootFolder, string SourceName, string TargetName)
        {
            // The completion handlers read CopyFolderName and CopyFolderLocation after the worker
            // ends. The longOperationInProgress guard keeps a second copy from overwriting them in
            // the meantime.
            CopyFolderName = TargetName;

            CopyFolderLocation = Path.Combine(rootFolder, TargetName);
            LongOperationVM = LongOperationVM.Factory(STR_Copying);
            LongOperationVM.EventLongOpCancelRequested += CopyFolderProcessCancelRequested;

            LongOperationWindow = new LongOperation(App.ScreenIndex)
            {
                DataContext = LongOperationVM
            };

            LongOperationWindow.Show();

            threadCopyFolder = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };

            threadCopyFolder.WorkerSupportsCancellation = true;

            threadCopyFolder.DoWork += CopyFolderDoWork;
            threadCopyFolder.ProgressChanged += CopyFolderProgressChanged;
        }

        /// <summary>
        /// Called by the Long operation Box, when the cancel button is pressed.
        /// </summary>
        /// <param name="sender">The Long operation VM</param>
        /// <param name="e">A nothing event.</param>
        private void CopyFolderProcessCancelRequested(object sender, System.EventArgs e)
        {
            // Stop copying, maybe leave the current file (too hard to cross thread boundary ? or maybe impossible ?).
            Logger.Write("Folder duplicate cancelled.");

            // Setting LongOpCancelled makes the completion handler skip the success updates. The
            // window is closed now and again when the worker completes.
            LongOperationVM.LongOpCancelled = true;
            threadCopyFolder.CancelAsync();
            LongOperationWindow.Close();

            // The project list is rebuilt at once because the target folder is created before any
            // file is copied and may already exist.
            SetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_CompleteProjectNameList, BuildProjectsList(), true);
        }

        /// <summary>
        /// Event Handler for freeing up thread running copying files simulated thread.
        /// 
        /// </summary>
        /// <param name="sender">See below</param>
        /// <param name="e">The event object</param>
        private void CopyFolderProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            LongOperationVM.LongOpValue = e.ProgressPercentage;
            Thread.Sleep(1);
        }

        /// <summary>
        /// Copies a folder on a different thread showing a generic long operation
        /// screen and progress updates.
        /// </summary>
        /// <param name="rootFolder">original root folder.</param>
        /// <param name="SourceName">folder that ntoeds to be copied</param>
        /// <param name="TargetName">target of the copy.</param>
        private void CopyProjectFolder(string rootFolder, string SourceName, string TargetName)
        {
            try
            {
                // Only one copy runs at a time. The flag is cleared only in the completion
                // handler, after the window closes.
                if (!longOperationInProgress)
                {
                    longOperationInProgress = true;
                    CopyFolderInitialise(rootFolder, SourceName, TargetName);

                    // The worker is new for every copy, so only this one completion handler is
                    // attached to it. It runs on the thread that called RunWorkerAsync, which lets
                    // it close the window and set state variables.
                    threadCopyFolder.RunWorkerCompleted += (sender, e) =>
                    {
                        // e.Cancelled marks a copy that failed in DoWork; LongOpCancelled marks a
                        // copy cancelled from the window.
                        if (!e.Cancelled && !LongOperationVM.LongOpCancelled)
                        {
                            Logger.Write("Project folder duplicated.");
                            SetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_CompleteProjectNameList, BuildProjectsList(), true);
                            SetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_CurrentProjectName, CopyFolderName, true);
                        }

                        LongOperationWindow.Close();
                        longOperationInProgress = false;
                    };

                    // The source is joined to the root here; the target was already joined in
                    // CopyFolderInitialise.
                    threadCopyFolder.RunWorkerAsync(new CopyFolderStruct()
                    {
                        SourceName = Path.Combine(rootFolder, SourceName),
                        TargetName = CopyFolderLocation
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                Galritra.Objects.BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Copy one show
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <param name="SourceName"></param>
        /// <param name="TargetName"></param>
        private void CopyShowFolder(string rootFolder, string SourceName, string TargetName)
        {
            try
            {
                // Shares the single-operation flag and the CopyFolder fields with the project
                // copy, so the two cannot overlap.
                if (!longOperationInProgress)
                {
                    longOperationInProgress = true;
                    CopyFolderInitialise(rootFolder, SourceName, TargetName);

                    threadCopyFolder.RunWorkerCompleted += (sender, e) =>
                    {
                        if (!e.Cancelled && !LongOperationVM.LongOpCancelled)
                        {
                            Logger.Write("Show folder copied.");

                            // Note the folder has been copied so rename the SHW file at target
                            string newShowFileName = RenameShowFile(CopyFolderLocation, SourceName, CopyFolderName);

                            // if rename succeeded then rename the Show name within the SHW file
                            if (!string.IsNullOrEmpty(newShowFileName))
                            {
                                if (RenameShowInShowFile(newShowFileName, CopyFolderName))
                                {
                                    // The show lists are refreshed before
                                    // Local_ActiveShowNameChanged is set, so the new name is
                                    // already in the lists when it is raised.
                                    UpdateProjectSelectedShowsList(GetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_CurrentProjectName));
                                    UpdateActiveProjectShowsList();

                                    // Now update the new Active Show name so will show in Show dropdown.
                                    SetStringValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Local_ActiveShowNameChanged, CopyFolderName, true);
                                }
                            }
                        }

                        LongOperationWindow.Close();
                        longOperationInProgress = false;
                    };

                    threadCopyFolder.RunWorkerAsync(new CopyFolderStruct()
                    {
                        SourceName = Path.Combine(rootFolder, SourceName),
                        TargetName = CopyFolderLocation
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                Galritra.Objects.BaseObject.dumpStack();
            }
        }
        #endregion
    }
}
