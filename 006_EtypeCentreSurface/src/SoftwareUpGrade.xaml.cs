/*
 * Installs a software update from a zip in C:\CDC_Software behind a confirmation dialog. The
 * UpgradeFilename_Property setter must run before Upgrade is clicked: it stores the zip name that
 * DoUpGrade uses and shows a version label parsed from it. Upgrade_Click starts DoUpGrade on a
 * background task, which checks and extracts the archive into C:\Software_Temp and then runs
 * ReleaseCopy and Loader_Upgrader in that order. Each outcome is posted back to the UI thread as
 * GuiUpdate_Exit or GuiUpdate_Fail, and the Exit or Cancel buttons close the dialog through
 * DialogResult. fullSourceDir is shared by the copy steps and is set by DoUpGrade before
 * ReleaseCopy reads it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Galritra.Global_Declarations;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Handles the software upgrade.
    /// 
    /// The upgrade zip is read from "C:\CDC_Software" and extracted into "C:\Software_Temp".
    /// From the extracted folder:
    ///   /release  is copied to  C:\CDC8-TEMP
    ///   /DspData  is copied to  C:\CDC8-TEMP\DspData
    ///   /Launcher is copied to  C:\Launcher  (the running launcher is closed first)
    /// Once completed the GUI asks for a restart.
    /// </summary>
    public partial class SoftwareUpGrade : Window
    {
        /// <summary>
        /// Extraction root; it is deleted and recreated on every upgrade run.
        /// </summary>
        const string STR_CSoftware_Temp = "C:\\Software_Temp";
        const string STR_Slashes_Constant = "\\";
        /// <summary>
        /// Holds C:\Software_Temp\ plus the zip name without ".zip"; the release, DspData and
        /// Launcher folders are read from under it.
        /// </summary>
        private string fullSourceDir;

        const string ReleaseSourceProgram = "release";
        const string DspSource = "DspData";
        const string ProgramDestinationPath = "C:\\CDC8-TEMP";
        const string DsPDestinationPath = "C:\\CDC8-TEMP\\DspData";

        const string LauncherDebugSourceProgram = "Launcher";
        const string LauncherProgramDestinationPath = "C:\\Launcher";

        /// <summary>
        /// A public static field, so other code can point the upgrade at a different zip folder.
        /// </summary>
        public static string STR_CCDC_Software = "C:\\CDC_Software";

        private string m_UpgradeFilename;
        
        /// <summary>
        /// The progress message and the Exit button stay hidden until an upgrade is started and has
        /// finished.
        /// </summary>
        public SoftwareUpGrade()
        {
            InitializeComponent();
            UpGradeMessage.Visibility = Visibility.Hidden;
            ExitButton.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Setting DialogResult to false closes the dialog when it was opened with ShowDialog.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Clears the attributes on the root and on every nested entry first, because
        /// Directory.Delete throws on read-only entries. Any exception is only written to the
        /// console, so callers cannot tell whether the delete worked.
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
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
      
        /// <summary>
        /// Copies DspData first and then release, creating directories before files so each
        /// File.Copy has a target folder. Paths are mapped by replacing the source prefix, so
        /// C:\Software_Temp\pkg\release\bin\a.dll becomes C:\CDC8-TEMP\bin\a.dll. A file whose
        /// attributes cannot be cleared is skipped; any other exception is logged and returns
        /// false.
        /// </summary>
        private bool ReleaseCopy()
        {
            try
            {
                // local Dir
                string dir;
                dir = fullSourceDir;
                dir += STR_Slashes_Constant;
                dir += ReleaseSourceProgram;

                // local DSP data Ymemory Dir
                string dsPdir;
                dsPdir = fullSourceDir;
                dsPdir += STR_Slashes_Constant;
                dsPdir += DspSource;


                // Make Local destination First Dirs in this path
                System.IO.Directory.CreateDirectory(ProgramDestinationPath);
                System.IO.Directory.CreateDirectory(DsPDestinationPath);
                int count = 0;

                // DSP DATA directory Make First
                // dsPdata is source
                string[] dsPallDirectories = System.IO.Directory.GetDirectories(dsPdir, "*", System.IO.SearchOption.AllDirectories);
                foreach (string dirPath in dsPallDirectories)
                {
                    System.IO.Directory.CreateDirectory(dirPath.Replace(dsPdir, DsPDestinationPath));
                    count++;
                }

                // Recurring task on files
                // Now MODEL Like files
                count = 0;
                var fileList = System.IO.Directory.GetFiles(dsPdir, "*.*", System.IO.SearchOption.AllDirectories);
                foreach (string newPath in fileList)
                {
                    if (RemoveReadOnly(newPath))
                    {
                        // Overwrite is true, so existing files in the destination are replaced.
                        System.IO.File.Copy(newPath, newPath.Replace(dsPdir, DsPDestinationPath), true);
                    }
                }
                // Do the Self upgrade Dirs
                string[] allDirectories = System.IO.Directory.GetDirectories(dir, "*", System.IO.SearchOption.AllDirectories);
                foreach (string dirPath in allDirectories)
                {
                    System.IO.Directory.CreateDirectory(dirPath.Replace(dir, ProgramDestinationPath));
                }

                // Recurring task on files
                // Now do the self upgrade files
                var allfiles = System.IO.Directory.GetFiles(dir, "*.*", System.IO.SearchOption.AllDirectories);
                foreach (string newPath in allfiles)
                {
                    if (RemoveReadOnly(newPath))
                    {
                        System.IO.File.Copy(newPath, newPath.Replace(dir, ProgramDestinationPath), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Logger.Write(ex, "General");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the Archive and ReadOnly flags on the source path. It returns true even when
        /// neither flag was set and false only when an exception occurs, for example on a missing
        /// path; callers use it as a gate before copying.
        /// </summary>
        private bool RemoveReadOnly(string filePath)
        {
            try
            {
                var attributes = File.GetAttributes(filePath);
                var readonlyFlag = ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);

                // test for flags
                if (((File.GetAttributes(filePath) & FileAttributes.Archive) == FileAttributes.Archive) || (readonlyFlag == true))
                {
                    // remove the archive flag and also existing readonly flag
                    File.SetAttributes(filePath, (File.GetAttributes(filePath) & ~(FileAttributes.Archive | FileAttributes.ReadOnly)));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Used with Dispatcher.BeginInvoke because DoUpGrade runs on a worker thread and must not
        /// touch controls directly.
        /// </summary>
        private delegate void UpdateGuiDelegate();

        /// <summary>
        /// Hides Cancel and disables Upgrade so the user cannot start the upgrade twice. The work
        /// runs on a task so the window stays responsive; the task is not awaited, and its result
        /// reaches the UI only through the GuiUpdate callbacks.
        /// </summary>
        private void Upgrade_Click(object sender, RoutedEventArgs e)
        {
            // to prevent further clicks
            Cancel_Button.Visibility = Visibility.Hidden;
            // Upgrade is dimmed and disabled.
            UpgradeButton.Opacity = 0.5;
            UpgradeButton.IsEnabled = false;

            // **********Do the upgrade Software***********

            UpGradeMessage.Visibility = Visibility.Visible;

            // run asynch
            Task _task = Task.Factory.StartNew(() =>
            {
                DoUpGrade();
            });

            return;
        }

        /// <summary>
        /// Runs the steps in order: check the zip exists, clear the temp folder, validate and
        /// extract, copy the release and DspData, then copy the launcher. The first failure posts
        /// GuiUpdate_Fail and stops.
        /// </summary>
        private void DoUpGrade()
        {
            // Stage Zero
            // Form the name to see it is there
            string fullname = STR_CCDC_Software;
            // Without ".zip" the whole name is used.
            // For "abcd_yymmdd_V2.1.zip" the source folder is C:\Software_Temp\abcd_yymmdd_V2.1.
            int zipIndex = m_UpgradeFilename.IndexOf(".zip");
            // Without ".zip" the whole name is used as the folder name.
            string baseName = zipIndex >= 0 ? m_UpgradeFilename.Substring(0, zipIndex) : m_UpgradeFilename;
            fullSourceDir = STR_CSoftware_Temp;
            fullSourceDir += STR_Slashes_Constant;
            fullSourceDir += baseName;
            if (m_UpgradeFilename != "")
            {
                fullname = String.Format("{0}\\{1}", fullname, m_UpgradeFilename);
                if (System.IO.File.Exists(fullname))
                {
                    // remove any leftover Dirs
                    if (Directory.Exists(STR_CSoftware_Temp))
                    {
                        // Removes anything left from an earlier run so stale files are not copied
                        // with the new ones.
                        DeleteDirectory(STR_CSoftware_Temp);
                    }
                    // Make the new Directory
                    System.IO.Directory.CreateDirectory(STR_CSoftware_Temp);

                    try
                    {
                        // read options
                        Ionic.Zip.ReadOptions options = new Ionic.Zip.ReadOptions { StatusMessageWriter = System.Console.Out };
                        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(fullname, options))
                        {
                            {
                                // every entry must land inside the temp folder
                                string extractRoot = Path.GetFullPath(STR_CSoftware_Temp).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                                foreach (Ionic.Zip.ZipEntry entry in zip.Entries)
                                {
                                    string target = Path.GetFullPath(Path.Combine(STR_CSoftware_Temp, entry.FileName));
                                    if (!target.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                                    {
                                        throw new IOException("Archive entry outside extraction folder: " + entry.FileName);
                                    }
                                }
                                zip.ExtractAll(STR_CSoftware_Temp);
                            }
                        }
                    }
                    catch (System.Exception ex1)
                    {
                        System.Console.Error.WriteLine("exception: " + ex1);
                        Logger.Write(ex1, "General");
                        // On an extraction or validation failure the zip itself is deleted.
                        if (System.IO.File.Exists(fullname))
                        {
                            System.IO.File.Delete(fullname);
                        }
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(GuiUpdate_Fail));
                        return;
                    }

                    // The launcher is copied only after the release copy succeeds.
                    if (ReleaseCopy() == false)
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(GuiUpdate_Fail));
                        return;
                    }
                    // Do Loader stuff its another directory copy 

                    if (Loader_Upgrader() == false)
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(GuiUpdate_Fail));
                        return;
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(GuiUpdate_Fail));
                    return;
                }
            }
            // Reached after both copy steps succeed.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(GuiUpdate_Exit));
        }

        /// <summary>
        /// Runs on the UI thread. It shows the restart message and replaces the Upgrade button with
        /// Exit.
        /// </summary>
        private void GuiUpdate_Exit()
        {
            UpGradeMessage.Content = "Please Power Down and \nRestart to Complete upgrade";
            ExitButton.Visibility = Visibility.Visible;
            UpgradeButton.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Runs on the UI thread. It shows the failure text and leaves Exit as the only way to
        /// close the dialog.
        /// </summary>
        private void GuiUpdate_Fail()
        {
            UpGradeMessage.Content = "Update Failed\nWill Retry Next Power Up";
            ExitButton.Visibility = Visibility.Visible;
            UpgradeButton.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// The setter expects a name shaped like "abcd_150813_V2.1.zip". The first four characters
        /// become "ABCD", characters 5 to 10 are read as yymmdd (13 Aug 2015, shown as a long
        /// date), and the version is what lies between "_V" and ".zip". That gives bbb =
        /// "150813_V2.1.zip", length 15, 15 - 12 = 3, Substring(8, 3) = "2.1". Names in any other
        /// shape make Substring, Convert.ToInt32 or DateTime throw.
        /// </summary>
        public string UpgradeFilename_Property
        {
            get
            {
                return m_UpgradeFilename;
            }

            set
            {
                m_UpgradeFilename = value;
                // Change the GUI here to show filename and Software being loaded and so forth

                // break into sub portions
                string aaa;
                aaa = m_UpgradeFilename.Substring(0, 4);
                aaa = aaa.ToUpper();

                // 13_15_08
                string bbbdate = m_UpgradeFilename.Substring(5, 6);
                string bbb = m_UpgradeFilename.Substring(5);
                int ver_length = bbb.Length - 12;
                string bbbVer = bbb.Substring(8, ver_length);
                int yy = Convert.ToInt32(bbbdate.Substring(0, 2)) + 2000;
                int mm = Convert.ToInt32(bbbdate.Substring(2, 2));
                int dd = Convert.ToInt32(bbbdate.Substring(4, 2));
                DateTime dt = new DateTime(yy, mm, dd);
                bbbdate = dt.ToString("D");

                // Thereafter is version number
                string ccc = String.Format("{0}-V{1} Date {2}", aaa, bbbVer, bbbdate);
                SoftwareVer.Content = ccc;
            }
        }

        /// <summary>
        /// Kills every ConsoleLauncher process, deletes C:\Launcher and rebuilds it from the
        /// package's Launcher folder. Because the destination is wiped first, files that are no
        /// longer in the package do not survive, unlike the release copy. fullSourceDir is rebuilt
        /// the same way as in DoUpGrade.
        /// </summary>
        private bool Loader_Upgrader()
        {
            try
            {
                var allProcesses = Process.GetProcesses();

                // close down loader before copying over it
                foreach (var p in allProcesses)
                {
                    // The running launcher is stopped because its files would otherwise be held
                    // open during the delete and copy.
                    if (p.ProcessName == "ConsoleLauncher")
                    {
                        p.Kill();
                    }
                }

                if (System.IO.Directory.Exists(LauncherProgramDestinationPath))
                {
                    RemoveReadOnly(LauncherProgramDestinationPath);  // seems to be needed in extreme cases of Crash when sw is being upgraded

                    DeleteDirectory(LauncherProgramDestinationPath);
                }

                int zipIndex = m_UpgradeFilename.IndexOf(".zip");
                string baseName = zipIndex >= 0 ? m_UpgradeFilename.Substring(0, zipIndex) : m_UpgradeFilename;
                fullSourceDir = STR_CSoftware_Temp;
                fullSourceDir += STR_Slashes_Constant;
                fullSourceDir += baseName;

                string dir;
                dir = fullSourceDir;
                dir += STR_Slashes_Constant;
                dir += LauncherDebugSourceProgram;

                // Make Local destination First Dirs in this path
                System.IO.Directory.CreateDirectory(LauncherProgramDestinationPath);

                // Do the Dirs also
                string[] allDirectories = System.IO.Directory.GetDirectories(dir, "*", System.IO.SearchOption.AllDirectories);
                foreach (string dirPath in allDirectories)
                {
                    // Uses the same prefix replacement as ReleaseCopy: ...\Launcher\sub maps to
                    // C:\Launcher\sub.
                    System.IO.Directory.CreateDirectory(dirPath.Replace(dir, LauncherProgramDestinationPath));
                }

                // Recurring task on files
                // Now do the files
                var allfiles = System.IO.Directory.GetFiles(dir, "*.*", System.IO.SearchOption.AllDirectories);
                foreach (string newPath in allfiles)
                {
                    if (RemoveReadOnly(newPath))
                    {
                        System.IO.File.Copy(newPath, newPath.Replace(dir, LauncherProgramDestinationPath), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Logger.Write(ex, "General");
                return false;
            }
            return true;
        }

        // exit button event
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            //  pass back true on dialog close
            DialogResult = true;
        }

        /// <summary>
        /// Marks every key as handled, so no key press reaches the window's controls; the switch
        /// cases do nothing extra.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            switch (e.Key)
            {
                case Key.LWin:
                    break;
                case Key.RWin:
                    break;
                case Key.Tab:
                    break;
            }
        }
    }
}
