/*
 * Handles state-variable commands for the centre surface and runs folder delete and copy jobs. The
 * commands rename USB files from an XML payload, pass switch and gain values to the solos view
 * model, set surface brightness and log version strings. Delete and copy jobs each run on a new
 * BackgroundWorker, with a LongOperation window bound to a shared LongOperationVM whose cancel
 * event requests cancellation. While a worker runs, the MessageBox switch is 1, and its finally
 * block sets it back to 0. The Initialise methods must run before RunWorkerAsync, because they
 * create the worker that the completion handlers and RunWorkerAsync use.
 */
namespace Etype_CentreSurface
{
  using Microsoft.Practices.EnterpriseLibrary.Logging;
  using Microsoft.VisualBasic.Devices;
  using SharedUserControls;
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Threading;
  using System.Windows;
  using System.Xml.Linq;
  using System.Reflection;
  using System.Net;
  using Galritra;
  using Galritra.Objects;
  using Galritra.Objects.StateVariablesIds;
  using Etype_CentreSurface.EventArgs;
  using System.Media;
  using SharedResources;
  using System.Windows.Media.Animation;

  public partial class CentreSurfaceDm : SurfaceDevice
  {
    /// <summary>
    /// Expects XML whose root has a FileType attribute and CurrentFileName and NewFileName child
    /// elements. An empty value is skipped, and empty is what this handler writes back after a
    /// rename.
    /// </summary>
    private void CommandUsbFileRename(object sender, SvEventArgs e)
    {
      string usbFileInfo = ((StateVarsString)GetSV(e.SvId)).Data;

      if (!string.IsNullOrEmpty(usbFileInfo))
      {
        Logger.Write(string.Format("CommandUsbFileRename File: {0}", usbFileInfo));
        XElement usbFile = XElement.Parse(usbFileInfo);
        string ft = usbFile.Attribute("FileType").Value.ToString();
        // Only "P" selects Project; any other FileType value, including "p" or an empty string, is
        // treated as Show.
        UsbImportExport.ObjectTypes fileType = (ft == "P" ? UsbImportExport.ObjectTypes.Project : UsbImportExport.ObjectTypes.Show);
        string currentFileName = usbFile.Element("CurrentFileName").Value.ToString();
        string newFileName = usbFile.Element("NewFileName").Value.ToString();

        // Rename.
        UsbImportExport.RenameUsbFiles(currentFileName, newFileName, fileType, MainWindow.UsbDriveLetter);
        SetStringValue(e.SvId, string.Empty, true);
      }
    }

    /// <summary>
    /// This and the next two handlers treat a switch value of exactly 1 as on; any other value is
    /// passed as false.
    /// </summary>
    private void CommandSIPSoloMode(object sender, SvEventArgs e)
    {
      SolosVM.Factory().SetSIPSoloMode(((StateVarsSwitch)GetSV(e.SvId)).Data == 1);
    }

    private void CommandSoloPrioMode(object sender, SvEventArgs e)
    {
      SolosVM.Factory().SetSoloPrioMode(((StateVarsSwitch)GetSV(e.SvId)).Data == 1);
    }

    private void CommandAutoCanMode(object sender, SvEventArgs e)
    {
      SolosVM.Factory().SetAudtoCancelMode(((StateVarsSwitch)GetSV(e.SvId)).Data == 1);
    }

    /// <summary>
    /// The gain values here and in the monitor trim handler are passed to the solos view model
    /// unchanged.
    /// </summary>
    private void CommandPflTrim(object sender, SvEventArgs e)
    {
      SolosVM.Factory().SetPFLTrim(((StateVarsGain)GetSV(e.SvId)).Data);
    }

    private void CommandMonitorTrim(object sender, SvEventArgs e)
    {
      SolosVM.Factory().SetMonitorTrim(((StateVarsGain)GetSV(e.SvId)).Data);
    }

    private void CommandSurfaceBrightness(object sender, SvEventArgs e)
    {
      SetSurfaceBrightness(((StateVarsPercentage)GetSV(e.SvId)).Data);
    }

    private void CommandVersionAudio(object sender, SvEventArgs e)
    {
      DebugVersion(e.SvId, "CommandVersionAudio");
    }

    private void CommandVersionAuto(object sender, SvEventArgs e)
    {
      DebugVersion(e.SvId, "CommandVersionAuto");
    }

    private void CommandVersionCentre(object sender, SvEventArgs e)
    {
      DebugVersion(e.SvId, "CommandVersionCentre");
    }

    private void CommandVersionMain(object sender, SvEventArgs e)
    {
      DebugVersion(e.SvId, "CommandVersionMain");
    }

    private void CommandVersionBridge(object sender, SvEventArgs e)
    {
      DebugVersion(e.SvId, "CommandVersionBridge");
    }

    /// <summary>
    /// Shared by the five version handlers; it only logs the label, the ID and the current string
    /// value, and stores nothing.
    /// </summary>
    private void DebugVersion(StateVariableIDs.CentreSurfaceDeviceIDs svID, string val)
    {
      Logger.Write(string.Format("{0}: svID: '{1}' value: '{2}'", val, svID, ((StateVarsString)GetSV(svID)).Data));
    }

    /// <summary>
    /// Deletes each immediate subfolder recursively, then the root folder itself. Progress is the
    /// share of subfolders done: with 4 subfolders each step adds 100/4 = 25, so 25, 50, 75, 100.
    /// With no subfolders the loop never divides, and the root is deleted directly.
    /// </summary>
    private void DeleteFolderDoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MessageBox, 1);
        string rootFolder = (string)e.Argument;
        string[] directories = Directory.GetDirectories(rootFolder);
        double totalSubFolders = directories.Length;
        double numSubFoldersDone = 0;

        foreach (string directory in directories)
        {
          // Cancellation is checked only between subfolders, so a subfolder already being deleted
          // finishes, and earlier deletions are not undone.
          if (threadDeleteFolder.CancellationPending)
          {
            e.Cancel = true;
            return;
          }

          DirectoryInfo directoryInfo = new DirectoryInfo(directory);
          directoryInfo.Delete(true);
          // The count is incremented before it is multiplied, so the first report is one step, not
          // zero.
          threadDeleteFolder.ReportProgress((int)(++numSubFoldersDone * (100 / totalSubFolders)));
          Thread.Sleep(1);
        }

        if (threadDeleteFolder.CancellationPending)
        {
          e.Cancel = true;
          return;
        }

        // Now delete the root folder.
        DirectoryInfo rootDirectoryInfo = new DirectoryInfo(rootFolder);
        rootDirectoryInfo.Delete(true);
        threadDeleteFolder.ReportProgress(100);
        // Keeps the worker alive for a second after reporting 100, so the MessageBox switch stays
        // at 1 and completion is delayed by that pause.
        Thread.Sleep(1000);
      }
      catch (Exception ex)
      {
        // The exception is not rethrown, so completion sees neither an error nor a cancel, and the
        // success branch of the completed handler runs and rebuilds lists from the disk.
        Logger.Write(string.Format("Exception {0}", ex), CentreSurfaceDm.STR_CentreSurface);
        BaseObject.dumpStack();
      }
      finally
      {
        // Runs on every exit path, including the two cancellation returns.
        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MessageBox, 0);
      }
    }

    /// <summary>
    /// Replaces the view model, the window and the worker on each call, so handlers attached to an
    /// earlier worker do not fire for this one.
    /// </summary>
    private void DeleteFolderInitialise()
    {
      LongOperationVM = LongOperationVM.Factory(STR_DELETING);
      LongOperationVM.EventLongOpCancelRequested += DeleteFolderProcessCancelRequested;
      LongOperationWindow = new LongOperation(App.ScreenIndex);
      LongOperationWindow.DataContext = LongOperationVM;
      LongOperationWindow.Show();
      threadDeleteFolder = new BackgroundWorker();
      threadDeleteFolder.WorkerReportsProgress = true;
      threadDeleteFolder.WorkerSupportsCancellation = true;
      threadDeleteFolder.DoWork += DeleteFolderDoWork;
      threadDeleteFolder.ProgressChanged += DeleteFolderProgressChanged;
    }

    private void DeleteFolderProcessCancelRequested(object sender, System.EventArgs e)
    {
      Logger.Write("Folder delete cancelled.");
      // The completed handler also checks this flag. CancelAsync only requests cancellation, which
      // the work loop reads before each delete step.
      LongOperationVM.LongOpCancelled = true;
      threadDeleteFolder.CancelAsync();
      // The window closes at once while the worker may still be deleting; the completed handler
      // calls Close again when the worker ends.
      LongOperationWindow.Close();
    }

    private void DeleteFolderProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      // BackgroundWorker raises this through the synchronization context captured by
      // RunWorkerAsync, so a job started on the UI thread updates the bound value on that thread.
      LongOperationVM.LongOpValue = e.ProgressPercentage;
      Thread.Sleep(1);
    }

    private void DeleteProjectFolder(string projectName)
    {
      // Runs only while longOperationInProgress is false.
      if (!longOperationInProgress)
      {
        Debug.Assert(!string.IsNullOrEmpty(projectName), "projectName is null or empty.");
        DeleteFolderInitialise();

        // Attached after DeleteFolderInitialise creates the new worker and before it starts, so
        // only this handler runs at completion.
        threadDeleteFolder.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
        {
          if (!e.Cancelled && !LongOperationVM.LongOpCancelled)
          {
            Logger.Write("Project folder deleted.");

            // Update GUI for new number of projects.
            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectsList, BuildProjectsList(), true);
            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT, GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveProject), true);
          }

          LongOperationWindow.Close();
        };

        // The project name is resolved to its full folder path, which DeleteFolderDoWork empties
        // and then removes.
        threadDeleteFolder.RunWorkerAsync(Project.GetProjectFullPath(projectName));
      }
    }

    private void DisplayMainMenu()
    {
      MainMenu = Menu.Factory(MyDeviceManager);
      CueController.Local_mn = this.MainMenu;

      string hostName = Dns.GetHostName();
      // Both branches set the same position and style, and on DALRIVIK5 consoles Top is then
      // overridden.
      if (hostName.ToLower() == Globals.STR_EcoMixerHostName)
      {
        MainMenu.Top = App.CentralTop;
        MainMenu.Left = App.CentralLeft;
        MainMenu.WindowStyle = WindowStyle.None;
        MainMenu.ResizeMode = System.Windows.ResizeMode.NoResize;
      }
      else
      {
        MainMenu.Top = App.CentralTop;
        MainMenu.Left = App.CentralLeft;
        MainMenu.WindowStyle = WindowStyle.None;
        MainMenu.ResizeMode = ResizeMode.NoResize;
      }

      if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.DALRIVIK5)
      {
        // A negative Top places the menu one central screen height above the origin on DALRIVIK5
        // consoles.
        MainMenu.Top = (double)(0 - BaseObject.CentralScrenHeight);

      }

      MainMenu.Show();
      // The back list is reset so the active cue window is its only entry, at index 0, and the
      // status flags switch from cue list to menu.
      MainMenu.ClearBackWindowList();
      MainMenu.AddToBackWindowList(CueController.ActiveCueWindow, 0);
      CentreScreenStatus.CueListDisplay = false;
      CentreScreenStatus.MenuDisplay = true;
    }

    private void DisplayMenuExtensionButtons()
    {
      // Each call replaces MenuEx with a new factory result before showing it.
      this.MenuEx = MenuExtensionCDC5.Factory(this);
      this.MenuEx.Show();

    }

    /// <summary>
    /// Copies the top-level files first, then each subfolder recursively through the VisualBasic
    /// FileSystem. Only subfolders count for progress: with 2 subfolders the reports are 0, 50, 100
    /// and a final 100. The loops do not poll CancellationPending, so a cancel request takes effect
    /// through LongOpCancelled in the completed handler.
    /// </summary>
    private void CopyFolderDoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MessageBox, 1);
        threadCopyFolder.ReportProgress(0);
        Thread.Sleep(100);

        CopyFolderStruct copytarget = (CopyFolderStruct)e.Argument;
        // CreateDirectory does not fail if the target already exists, but the file and folder
        // copies below use no overwrite and throw if a destination file exists.
        Directory.CreateDirectory(copytarget.TargetName);

        // Copy the files in the current folder.
        string[] files = Directory.GetFiles(copytarget.SourceName);

        foreach (string currentFile in files)
        {
          FileInfo fi = new FileInfo(currentFile);
          string name = fi.Name;
          string dest = Path.Combine(copytarget.TargetName, name);
          Computer myComputer = new Microsoft.VisualBasic.Devices.Computer();
          myComputer.FileSystem.CopyFile(currentFile, dest);
        }

        // Copy the sub folders.
        string[] directories = Directory.GetDirectories(copytarget.SourceName);
        double totalSubFolders = directories.Length;
        double numSubFoldersDone = 0;

        foreach (string copyDirectory in directories)
        {
          DirectoryInfo di = new DirectoryInfo(copyDirectory);
          string name = di.Name;
          string dest = Path.Combine(copytarget.TargetName, name);
          Computer myComputer = new Microsoft.VisualBasic.Devices.Computer();
          myComputer.FileSystem.CopyDirectory(copyDirectory, dest);
          threadCopyFolder.ReportProgress((int)(++numSubFoldersDone * (100 / totalSubFolders)));
          Thread.Sleep(1);
        }

        threadCopyFolder.ReportProgress(100);
        Thread.Sleep(100);
      }
      catch (Exception ex)
      {
        Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex.ToString()));
        // Setting e.Cancel makes the completed handler see Cancelled and skip its success branch;
        // anything already copied stays in the target.
        threadCopyFolder.CancelAsync();
        e.Cancel = true;
        BaseObject.dumpStack();
      }
      finally
      {
        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MessageBox, 0);
      }
    }

    private void CopyFolderInitialise(string rootFolder, string SourceName, string TargetName)
    {
      // CopyFolderName and CopyFolderLocation are read later by the completed handlers. For
      // example, rootFolder "Projects" and TargetName "B" give the location "Projects\B".
      CopyFolderName = TargetName;
      CopyFolderLocation = Path.Combine(rootFolder, TargetName);
      LongOperationVM = LongOperationVM.Factory(STR_Copying);
      LongOperationVM.EventLongOpCancelRequested += CopyFolderProcessCancelRequested;
      LongOperationWindow = new LongOperation(App.ScreenIndex);
      LongOperationWindow.DataContext = LongOperationVM;
      LongOperationWindow.Show();
      threadCopyFolder = new BackgroundWorker();
      threadCopyFolder.WorkerReportsProgress = true;
      threadCopyFolder.WorkerSupportsCancellation = true;
      threadCopyFolder.DoWork += CopyFolderDoWork;
      threadCopyFolder.ProgressChanged += CopyFolderProgressChanged;
    }

    private void CopyFolderProcessCancelRequested(object sender, System.EventArgs e)
    {
      Logger.Write("Folder duplicate cancelled.");
      LongOperationVM.LongOpCancelled = true;
      threadCopyFolder.CancelAsync();
      LongOperationWindow.Close();

      // Update GUI for new number of projects.
      SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectsList, BuildProjectsList(), true);
    }

    private void CopyFolderProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      LongOperationVM.LongOpValue = e.ProgressPercentage;
      Thread.Sleep(1);
    }

    private void CopyProjectFolder(string rootFolder, string SourceName, string TargetName)
    {
      try
      {
        if (!longOperationInProgress)
        {
          // The flag is set before the job starts, so further copy requests are ignored until the
          // completed handler clears it.
          longOperationInProgress = true;
          Debug.Assert(!string.IsNullOrEmpty(rootFolder), "rootFolder is null or empty.");
          Debug.Assert(!string.IsNullOrEmpty(SourceName), "SourceName is null or empty.");
          Debug.Assert(!string.IsNullOrEmpty(TargetName), "TargetName is null or empty.");

          CopyFolderInitialise(rootFolder, SourceName, TargetName);

          threadCopyFolder.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
          {
            if (!e.Cancelled && !LongOperationVM.LongOpCancelled)
            {
              Logger.Write("Project folder duplicated.");

              // Update GUI for new number of projects.
              SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectsList, BuildProjectsList(), true);
              SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT, CopyFolderName, true);
            }
            LongOperationWindow.Close();
            longOperationInProgress = false;
          };

          // The source is the named folder under rootFolder, and the target is the location stored
          // by CopyFolderInitialise.
          CopyFolderStruct copyProject = new CopyFolderStruct() { SourceName = Path.Combine(rootFolder, SourceName), TargetName = CopyFolderLocation };
          threadCopyFolder.RunWorkerAsync(copyProject);
        }
      }
      catch (Exception ex)
      {
        Logger.Write(ex);
        BaseObject.dumpStack();
      }
    }

    private void CopyShowFolder(string rootFolder, string SourceName, string TargetName)
    {
      try
      {
        if (!longOperationInProgress)
        {
          longOperationInProgress = true;
          Debug.Assert(!string.IsNullOrEmpty(rootFolder), "rootFolder is null or empty.");
          Debug.Assert(!string.IsNullOrEmpty(SourceName), "SourceName is null or empty.");
          Debug.Assert(!string.IsNullOrEmpty(TargetName), "TargetName is null or empty.");

          CopyFolderInitialise(rootFolder, SourceName, TargetName);

          // On success, the copied show file is renamed and its internal show name is rewritten.
          // Only if both steps succeed are the project's show lists and the selected show updated.
          threadCopyFolder.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
          {
            if (!e.Cancelled && !LongOperationVM.LongOpCancelled)
            {
              Logger.Write("Show folder copied.");

              // Update the new Show file with teh new show name.
              string newShowFile = RenameShowFile(CopyFolderLocation, SourceName, CopyFolderName);

              // An empty result from RenameShowFile skips all later updates.
              if (!string.IsNullOrEmpty(newShowFile))
              {
                if (RenameShowInShowFile(newShowFile, CopyFolderName))
                {
                  // Update the selected list of shows in the mixer project.
                  UpdateProjectSelectedShowsList(GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT));

                  // Update the list of shows in the mixer project.
                  UpdateActiveProjectShowsList();

                  // Update GUI for new copied show.
                  SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SelectedShow, CopyFolderName, true);
                }
              }
            }

            LongOperationWindow.Close();
            // The flag is cleared whatever the result, which allows the next long operation to
            // start.
            longOperationInProgress = false;
          };

          CopyFolderStruct copyShow = new CopyFolderStruct() { SourceName = Path.Combine(rootFolder, SourceName), TargetName = CopyFolderLocation };
          threadCopyFolder.RunWorkerAsync(copyShow);
        }
      }
      catch (Exception ex)
      {
        Logger.Write(ex);
        BaseObject.dumpStack();
      }
    }
  }//Class
}
