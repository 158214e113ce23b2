/*
 * Installs a software upgrade from a zip archive in C:\CDC_Software, driven from a WPF dialog. The
 * caller sets UpgradeFilename_Property, which also shows the platform, version and date parsed
 * from the name. The Upgrade button then starts DoUpGrade on a background task. DoUpGrade clears
 * and refills C:\Software_Temp from the archive, after checking that every entry stays inside that
 * folder. ReleaseCopy and Loader_Upgrader then copy subfolders of the extracted
 * C:\Software_Temp\<name> tree into C:\CDC8-TEMP and C:\Launcher, and both depend on
 * fullSourceDir, which DoUpGrade sets first; the result returns to the UI thread through the
 * dispatcher as the Exit or Fail screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ionic.Zip;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    
    public partial class SoftwareUpGrade : Window
    {

        /// <summary>
        /// Scratch folder that DoUpGrade deletes and recreates on every run before extracting into
        /// it.
        /// </summary>
        private const string STR_CSoftware_Temp = @"C:\Software_Temp";

        /// <summary>
        /// Folder holding the upgrade archives; DoUpGrade joins it with m_UpgradeFilename to get
        /// the zip path. It is public static and not readonly, so other code can change it.
        /// </summary>
        public static string STR_CCDC_Software = @"C:\CDC_Software";
        private const string STR_Slashes_Constant = "\\";
        private const string ReleaseSourceProgram = "release";
        private const string DspSource = "DspData";
        /// <summary>
        /// Targets for ReleaseCopy: the contents of the release folder go straight into
        /// C:\CDC8-TEMP, while DspData keeps its own subfolder beneath it.
        /// </summary>
        private const string ProgramDestinationPath = @"C:\CDC8-TEMP";
        private const string DsPDestinationPath = @"C:\CDC8-TEMP\DspData";

        private const string LauncherDebugSourceProgram = "Launcher";
        private const string LauncherProgramDestinationPath = @"C:\Launcher";

        /// <summary>
        /// Extracted package root, C:\Software_Temp\ plus the archive name before ".zip". DoUpGrade
        /// sets it and Loader_Upgrader sets it again; ReleaseCopy only reads it, so it must run
        /// after DoUpGrade has set it.
        /// </summary>
        private string fullSourceDir;
        private string m_UpgradeFilename;

        /// <summary>
        /// The progress message and Exit button start hidden; Upgrade_Click shows the message, and
        /// GuiUpdate_Exit or GuiUpdate_Fail shows the Exit button.
        /// </summary>
        public SoftwareUpGrade()
        {
            this.InitializeComponent();

            UpGradeMessage.Visibility = Visibility.Hidden;
            ExitButton.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog and hands false back to the
        /// caller.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Clears the attributes of the folder and of every file and subfolder beneath it first,
        /// because a recursive Delete fails on read-only entries. Any exception is only written to
        /// the console, so callers cannot tell whether the folder is gone.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            try
            {
                var directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };

                foreach (var info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    info.Attributes = FileAttributes.Normal;
                }

                directory.Delete(true);
            }
            catch (Exception w)
            {
                Console.WriteLine(w);
            }
        }

        /// <summary>
        /// Mirrors two subtrees of fullSourceDir: DspData into C:\CDC8-TEMP\DspData and release
        /// into C:\CDC8-TEMP. Directories are created before files are copied so that every target
        /// folder exists, and existing files are overwritten. On the first exception it logs to the
        /// General category and returns false, which can leave the copy partly done; a missing
        /// release or DspData folder also raises an exception.
        /// </summary>
        private bool ReleaseCopy()
        {
            try
            {
                string sourceProgramPath = fullSourceDir;
                sourceProgramPath += STR_Slashes_Constant;
                sourceProgramPath += ReleaseSourceProgram;

                string DspSourcePath = fullSourceDir;
                DspSourcePath += STR_Slashes_Constant;
                DspSourcePath += DspSource;

                Directory.CreateDirectory(ProgramDestinationPath);
                Directory.CreateDirectory(DsPDestinationPath);

                int Counter = 0;
                
                foreach (string dirPath in Directory.GetDirectories(DspSourcePath, "*", SearchOption.AllDirectories))
                {
                    // The destination comes from replacing the source prefix in the full path,
                    // e.g. C:\Software_Temp\pkg\DspData\sub becomes C:\CDC8-TEMP\DspData\sub.
                    Directory.CreateDirectory(dirPath.Replace(DspSourcePath, DsPDestinationPath));
                    Counter++;
                }
                Counter = 0;
                foreach (string newPath in Directory.GetFiles(DspSourcePath, "*.*", SearchOption.AllDirectories))
                {
                    // A file whose attributes cannot be read or cleared is skipped without failing
                    // the copy.
                    if (RemoveReadOnly(newPath))
                    {
                        File.Copy(newPath, newPath.Replace(DspSourcePath, DsPDestinationPath), true);
                    }

                }

                foreach (string dirPath in Directory.GetDirectories(sourceProgramPath, "*", SearchOption.AllDirectories))
                {
                    Directory.CreateDirectory(dirPath.Replace(sourceProgramPath, ProgramDestinationPath));
                }
                foreach (string newPath in Directory.GetFiles(sourceProgramPath, "*.*", SearchOption.AllDirectories))
                {
                    if (RemoveReadOnly(newPath))
                        File.Copy(newPath, newPath.Replace(sourceProgramPath, ProgramDestinationPath), true);
 
                }


            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                Logger.Write(e, "General");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the ReadOnly and Archive attributes when either one is set and leaves all other
        /// attributes as they were. Returns false only when reading or setting the attributes
        /// throws, for example on a missing path; it works on directories as well as files.
        /// </summary>
        private bool RemoveReadOnly(string filePath)
        {
            try
            {

                bool fileHasReadOnlyAttribute = (File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                bool fileHasArchiveAttribute = (File.GetAttributes(filePath) & FileAttributes.Archive) == FileAttributes.Archive;

                if (fileHasArchiveAttribute | fileHasReadOnlyAttribute)
                {
                    File.SetAttributes(filePath, File.GetAttributes(filePath) & ~(FileAttributes.ReadOnly | FileAttributes.Archive));
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Upgrade_Click(object sender, RoutedEventArgs e)
        {
            Cancel_Button.Visibility = Visibility.Hidden;
            UpgradeButton.Opacity = (double) 0.5f;
            UpgradeButton.IsEnabled = false;
            UpGradeMessage.Visibility = Visibility.Visible;
            // DoUpGrade runs on a thread-pool task, so extraction and copying do not block the UI
            // thread. The task is not awaited; its outcome arrives only through the dispatcher
            // calls inside DoUpGrade. UpgradeFilename_Property must be set before this click,
            // because DoUpGrade reads m_UpgradeFilename.
            Task.Factory.StartNew(() => DoUpGrade());
        }

        /// <summary>
        /// Parameterless signature used to wrap GuiUpdate_Exit and GuiUpdate_Fail for
        /// Dispatcher.BeginInvoke.
        /// </summary>
        delegate void UpdateGuiDelegate();


        /// <summary>
        /// Runs off the UI thread, so every screen change goes through Dispatcher.BeginInvoke. It
        /// always ends in GuiUpdate_Exit or GuiUpdate_Fail. Exit is also shown when the file name
        /// is empty; a missing archive shows Fail.
        /// </summary>
        private void DoUpGrade()
        {
            var SourceDir = STR_CCDC_Software;
            String sStrippedName;
            
            // Takes the name before the first ".zip", so pkg.zip gives C:\Software_Temp\pkg; a
            // name without ".zip" is used whole. ReleaseCopy and Loader_Upgrader look for release,
            // DspData and Launcher under this folder.
            int index = m_UpgradeFilename.IndexOf(".zip");
            sStrippedName = index >= 0 ? m_UpgradeFilename.Substring(0, index) : m_UpgradeFilename;
            fullSourceDir = STR_CSoftware_Temp;
            fullSourceDir += STR_Slashes_Constant;
            fullSourceDir += sStrippedName;
            
            if (m_UpgradeFilename != "")
            {
                SourceDir = string.Format(@"{0}\{1}", SourceDir, m_UpgradeFilename);

                if (File.Exists(SourceDir))
                {
                    // Removing the previous contents means the copy steps see only this archive's
                    // files, as far as DeleteDirectory succeeds.
                    if (Directory.Exists(STR_CSoftware_Temp))
                    {
                        DeleteDirectory(STR_CSoftware_Temp);
                    }

                    Directory.CreateDirectory(STR_CSoftware_Temp);

                    try
                    {
                        ReadOptions options = new ReadOptions { StatusMessageWriter = Console.Out };
                        using (var zip = ZipFile.Read(SourceDir, options))
                        {
                            // Every entry is checked before any is extracted, so a single entry
                            // that resolves outside C:\Software_Temp stops the run before anything
                            // is written.
                            foreach (ZipEntry entry in zip)
                            {
                                if (!IsInsideFolder(STR_CSoftware_Temp, entry.FileName))
                                {
                                    throw new InvalidDataException("Archive entry outside extraction folder: " + entry.FileName);
                                }
                            }

                            foreach (ZipEntry entry in zip)
                            {
                                entry.Extract(STR_CSoftware_Temp);
                            }
                        }
                    }
                    catch (Exception E1)
                    {

                        Console.Error.WriteLine("exception: " + E1.ToString());
                        Logger.Write(E1, "General");
                        // On any read, check or extraction error, the archive itself is deleted
                        // and the Fail screen is shown.
                        if (File.Exists(SourceDir))
                        {
                            File.Delete(SourceDir);
                        }

                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new UpdateGuiDelegate(this.GuiUpdate_Fail));


                        return;
                    }

                    // ReleaseCopy runs before Loader_Upgrader, so the launcher is replaced only
                    // after the program and DspData copies have succeeded.
                    if (!ReleaseCopy())
                    {
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new UpdateGuiDelegate(GuiUpdate_Fail));

                        return;
                    }

                    if (!Loader_Upgrader())
                    {
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new UpdateGuiDelegate(GuiUpdate_Fail));

                        return;
                    }
                }
                else
                {
                    // Reached when the named archive is not in C:\CDC_Software.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new UpdateGuiDelegate(GuiUpdate_Fail));

                    return;
                }
            }
          
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
            new UpdateGuiDelegate(this.GuiUpdate_Exit));

        }

 

        /// <summary>
        /// Resolves the entry against baseDir, with any .. segments collapsed by GetFullPath, and
        /// accepts it only if the result starts with the base path plus a trailing separator. The
        /// separator stops a sibling such as C:\Software_Temp2 from matching. An entry like
        /// ..\x.txt resolves to C:\x.txt and is rejected. The comparison ignores case, as Windows
        /// paths do.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string entryName)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd('\\', '/') + STR_Slashes_Constant;
            string target = Path.GetFullPath(Path.Combine(baseDir, entryName));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher; it shows the restart prompt and replaces
        /// the Upgrade button with Exit.
        /// </summary>
        void GuiUpdate_Exit()
        {
            UpGradeMessage.Content = "Please Power Down and \nRestart to Complete upgrade";
            ExitButton.Visibility = Visibility.Visible;
            UpgradeButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Failure counterpart of GuiUpdate_Exit, reached when any step fails or the archive is
        /// missing.
        /// </summary>
        void GuiUpdate_Fail()
        {
            UpGradeMessage.Content = "Update Failed\nWill Retry Next Power Up";
            ExitButton.Visibility = Visibility.Visible;
            UpgradeButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Setting the name also fills SoftwareVer, reading the name by position. Characters 0-3
        /// are the platform, upper-cased, and characters 5-10 are a yymmdd date, with 2000 added to
        /// the year. The version runs from index 13 up to the last four characters. For
        /// abcd_yymmdd_x12.zip the label reads ABCD-V12 Date, then the long date in the current
        /// culture. A name shorter than this layout, non-digit date parts or an impossible date
        /// throw out of the setter, after m_UpgradeFilename has already been stored.
        /// </summary>
        public string UpgradeFilename_Property
        {
            get { return m_UpgradeFilename; }
            set
            { 
              m_UpgradeFilename = value;

              String Platform = string.Empty;
              String sDate = string.Empty;
              String sTime = string.Empty;
              String sDateTime;


              String TempStr = m_UpgradeFilename.Substring(0, 4);
              Platform = TempStr.ToUpper();

              String sTail = m_UpgradeFilename.Substring(5);
              int TimeLen = sTail.Length - 12;
              sTime = sTail.Substring(8, TimeLen);
            
              TempStr = m_UpgradeFilename.Substring(5, 6);
              sDate = TempStr;

              int iYear = Convert.ToInt32(sDate.Substring(0, 2)) + 2000;
              int iMonth = Convert.ToInt32(sDate.Substring(2, 2));
              int iDay = Convert.ToInt32(sDate.Substring(4, 2));

              DateTime sourceDate = new DateTime(@iYear, @iMonth, @iDay);

              sDate = sourceDate.ToString("D");

              sDateTime = string.Format("{0}-V{1} Date {2}", Platform, sTime, sDate);

              SoftwareVer.Content = sDateTime;
            }
        }

        /// <summary>
        /// Kills every running process named ConsoleLauncher, deletes C:\Launcher and refills it
        /// from the Launcher subfolder of the extracted package, overwriting files. fullSourceDir
        /// is recomputed here the same way DoUpGrade does. On any exception it logs and returns
        /// false; a failure after the delete leaves C:\Launcher empty or partly copied.
        /// </summary>
        private  bool Loader_Upgrader()
        {
          try
          {
            Process[] processlist = Process.GetProcesses();

            foreach (Process theprocess in processlist)
            {
              if (theprocess.ProcessName == "ConsoleLauncher")
              {
                // Kill returns without waiting for the process to exit.
                theprocess.Kill();
              }
            }

            if (Directory.Exists(LauncherProgramDestinationPath))
            {
              // Clears only the folder's own attributes, and its return value is not checked;
              // DeleteDirectory then clears the attributes of the contents.
              RemoveReadOnly(LauncherProgramDestinationPath);
              DeleteDirectory(LauncherProgramDestinationPath);
            }



            int index = m_UpgradeFilename.IndexOf(".zip");
            String sStrippedName = index >= 0 ? m_UpgradeFilename.Substring(0, index) : m_UpgradeFilename;
            fullSourceDir = STR_CSoftware_Temp;
            fullSourceDir += STR_Slashes_Constant;
            fullSourceDir += sStrippedName;
            
            var LauncherDebugSourceProgramPath = string.Format(@"{0}\{1}", fullSourceDir, LauncherDebugSourceProgram);

            Directory.CreateDirectory(LauncherProgramDestinationPath);

            foreach (string dirPath in Directory.GetDirectories(LauncherDebugSourceProgramPath, "*", SearchOption.AllDirectories))
            {
              Directory.CreateDirectory(dirPath.Replace(LauncherDebugSourceProgramPath, LauncherProgramDestinationPath));
            }

            foreach (string newPath in Directory.GetFiles(LauncherDebugSourceProgramPath, "*.*", SearchOption.AllDirectories))
            {
                if (RemoveReadOnly(newPath))
                    File.Copy(newPath, newPath.Replace(LauncherDebugSourceProgramPath, LauncherProgramDestinationPath), true);
            }

          }
          catch (Exception e)
          {
            Console.WriteLine(e);
            Logger.Write(e, "General");


            return false;
          }

          return true;
        }

        /// <summary>
        /// The only path that returns true to the caller, reached from either outcome screen.
        /// </summary>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Marking the key event handled stops it from routing to later handlers; the key itself is
        /// not acted on.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            var pressedKey = e.Key;

        }
    }
}
