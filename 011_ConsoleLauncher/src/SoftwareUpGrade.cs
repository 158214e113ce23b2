/*
 * Installs a software upgrade that ships as a zip archive, through a dialog. The caller sets
 * UpgradeFilename_Property, which turns the file name into a version label. Upgrade_Click then
 * runs DoUpGrade on a background task. That task empties the temp folder and checks that every
 * archive entry stays inside it. It then extracts the archive and has ReleaseCopy mirror the
 * release and DspData folders into the CDC8 folders. Once the work has started, the UI is changed
 * only through the Dispatcher, by GuiUpdate_Exit on success or after an error box on failure.
 */
#region

using System.Windows;

#endregion

namespace ConsoleLauncher
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using Ionic.Zip;

    public partial class SoftwareUpGrade : Window
    {
        #region Constants

        /// <summary>
        /// Scratch folder for extraction; DoUpGrade deletes it and creates it again on every run,
        /// so its old contents are lost.
        /// </summary>
        private const string STR_CSoftware_Temp = "C:\\Software_Temp";

        private const string STR_Slashes_Constant = "\\";

        private const string ReleaseSourceProgram = "release";

        private const string DspSource = "DspData";

        /// <summary>
        /// Destination for the release folder's contents; DsPDestinationPath is a subfolder of it.
        /// </summary>
        private const string ProgramDestinationPath = "C:\\CDC8-TEMP";

        private const string DsPDestinationPath = "C:\\CDC8-TEMP\\DspData";

        #endregion

        #region Static Fields

        /// <summary>
        /// Folder where DoUpGrade looks for the archive named by UpgradeFilename_Property; it is
        /// public and static, so other code can point it elsewhere before an upgrade.
        /// </summary>
        public static string STR_CCDC_Software = "C:\\CDC_Software";

        #endregion

        #region Fields

        /// <summary>
        /// Set by DoUpGrade to the temp folder plus the archive name without ".zip", then read by
        /// ReleaseCopy; the archive must therefore hold a top folder of that same name.
        /// </summary>
        private string fullSourceDir;

        private string m_UpgradeFilename;

        #endregion

        #region Constructors and Destructors

        public SoftwareUpGrade()
        {
            this.InitializeComponent();
            // The progress message and Exit button stay hidden until an upgrade starts or ends.
            this.UpGradeMessage.Visibility = Visibility.Hidden;
            this.ExitButton.Visibility = Visibility.Hidden;
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Parameterless callback used to post GuiUpdate_Exit to the UI thread.
        /// </summary>
        private delegate void UpdateGuiDelegate();

        #endregion

        #region Public Properties

        public string UpgradeFilename_Property
        {
            get
            {
                return this.m_UpgradeFilename;
            }

            set
            {
                this.m_UpgradeFilename = value;

                // The name is parsed by fixed positions: 4 characters of program name, one
                // separator, 6 digits as yymmdd, two more characters, then the version, then 4
                // characters (".zip") that are dropped. A name shorter than that makes Substring
                // throw, and an impossible month or day makes the DateTime constructor throw.
                string ProgramName = this.m_UpgradeFilename.Substring(0, 4);
                ProgramName = ProgramName.ToUpper();
                string DateString = this.m_UpgradeFilename.Substring(5, 6);
                string versionString = this.m_UpgradeFilename.Substring(5);
                // For a 20-character name, versionString has 15 characters, so the version is the
                // 3 characters from its index 8, ending just before ".zip".
                int firstLfCharacter = versionString.Length - 12;
                string version = versionString.Substring(8, firstLfCharacter);
                // A two-digit year is read as 2000 plus that value.
                int year = Convert.ToInt32(DateString.Substring(0, 2)) + 2000;
                int month = Convert.ToInt32(DateString.Substring(2, 2));
                int day = Convert.ToInt32(DateString.Substring(4, 2));
                var thisDate = new DateTime(year, month, day);
                DateString = thisDate.ToString("D");
                string FirstLine = string.Format("{0}-V{1} Date {2}", ProgramName, version, DateString);
                this.SoftwareVer.Content = FirstLine;
            }
        }

        #endregion

        #region Methods

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Sets the folder and all its contents to Normal first, so read-only entries don't block
        /// the recursive delete. Errors are only written to the console, so the caller carries on
        /// even if the delete failed.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            try
            {
                var directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };
                foreach (FileSystemInfo info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    info.Attributes = FileAttributes.Normal;
                }

                directory.Delete(true);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        private void ReleaseCopy()
        {
            string release = this.fullSourceDir + "\\" + ReleaseSourceProgram;
            string dspdata = this.fullSourceDir + "\\" + DspSource;

            Directory.CreateDirectory(ProgramDestinationPath);
            Directory.CreateDirectory(DsPDestinationPath);

            // Folders are created before files are copied so that every File.Copy target folder
            // exists. Each path is mapped by swapping the source prefix for the destination, and
            // existing files are overwritten.
            foreach (string subPath in Directory.GetDirectories(dspdata, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(subPath.Replace(dspdata, DsPDestinationPath));
            }

            foreach (string newPath in Directory.GetFiles(dspdata, "*.*", SearchOption.AllDirectories))
            {
                // A file whose attributes can't be cleared is skipped, not copied.
                if (this.RemoveReadOnly(newPath))
                {
                    File.Copy(newPath, newPath.Replace(dspdata, DsPDestinationPath), true);
                }
            }

            foreach (string subPath in Directory.GetDirectories(release, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(subPath.Replace(release, ProgramDestinationPath));
            }

            foreach (string newPath in Directory.GetFiles(release, "*.*", SearchOption.AllDirectories))
            {
                if (this.RemoveReadOnly(newPath))
                {
                    File.Copy(newPath, newPath.Replace(release, ProgramDestinationPath), true);
                }
            }
        }

        /// <summary>
        /// Clears ReadOnly and Archive on the source file when either is set. It returns false only
        /// if reading or setting the attributes throws.
        /// </summary>
        private bool RemoveReadOnly(string filePath)
        {
            try
            {
                bool readOnly = (File.GetAttributes(filePath) & FileAttributes.ReadOnly)
                                == FileAttributes.ReadOnly;
                if ((File.GetAttributes(filePath) & FileAttributes.Archive) == FileAttributes.Archive || readOnly)
                {
                    File.SetAttributes(
                        filePath,
                        File.GetAttributes(filePath) & ~(FileAttributes.ReadOnly | FileAttributes.Archive));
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
            this.Cancel_Button.Visibility = Visibility.Hidden;
            this.UpgradeButton.Opacity = 0.5;
            this.UpgradeButton.IsEnabled = false;
            this.UpGradeMessage.Visibility = Visibility.Visible;

            // DoUpGrade shows the Exit button itself on success. This continuation runs only if
            // the task faults: it logs the error and then, back on the UI thread, shows the
            // innermost exception message and the Exit button.
            Task.Factory.StartNew(() => this.DoUpGrade()).ContinueWith(
                t =>
                {
                    Console.Error.WriteLine("exception: " + t.Exception);
                    this.Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new Action(() =>
                        {
                            MessageBox.Show(this, t.Exception.GetBaseException().Message);
                            this.GuiUpdate_Exit();
                        }));
                },
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private void DoUpGrade()
        {
            string fullName = STR_CCDC_Software;
            string fileName;

            // A name without ".zip" gives an index of -1, so Substring throws and the task faults.
            int lfndex = this.m_UpgradeFilename.IndexOf(".zip");
            fileName = this.m_UpgradeFilename.Substring(0, lfndex);
            this.fullSourceDir = STR_CSoftware_Temp + "\\" + fileName;

            if (this.m_UpgradeFilename != string.Empty)
            {
                fullName = string.Format("{0}\\{1}", fullName, this.m_UpgradeFilename);
                // If the archive isn't in STR_CCDC_Software, nothing is extracted or copied, but
                // the Exit button is still shown.
                if (File.Exists(fullName))
                {
                    if (Directory.Exists(STR_CSoftware_Temp))
                    {
                        DeleteDirectory(STR_CSoftware_Temp);
                    }

                    Directory.CreateDirectory(STR_CSoftware_Temp);
                    try
                    {
                        var options = new ReadOptions { StatusMessageWriter = Console.Out };
                        using (ZipFile zip = ZipFile.Read(fullName, options))
                        {
                            string extractRoot = Path.GetFullPath(STR_CSoftware_Temp);
                            // The trailing separator keeps the prefix check below from accepting a
                            // sibling folder whose name only starts the same way.
                            if (!extractRoot.EndsWith(STR_Slashes_Constant, StringComparison.Ordinal))
                            {
                                extractRoot += STR_Slashes_Constant;
                            }

                            // Every entry is checked before anything is extracted, so one entry
                            // that resolves outside the temp folder stops the whole extraction.
                            foreach (ZipEntry entry in zip)
                            {
                                string target = Path.GetFullPath(Path.Combine(extractRoot, entry.FileName));
                                if (!target.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw new IOException("Archive entry lies outside the extraction folder: " + entry.FileName);
                                }
                            }

                            zip.ExtractAll(STR_CSoftware_Temp);
                        }
                    }
                    catch (Exception exc)
                    {
                        Console.Error.WriteLine("exception: " + exc);
                        // Rethrown so the task faults and Upgrade_Click's continuation shows the
                        // error.
                        throw;
                    }

                    this.ReleaseCopy();
                }
            }

            // This runs on a worker thread, so the UI change is posted to the window's Dispatcher.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(this.GuiUpdate_Exit));
        }

        private void GuiUpdate_Exit()
        {
            this.ExitButton.Visibility = Visibility.Visible;
            this.UpgradeButton.Visibility = Visibility.Hidden;
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Both Exit and Cancel set DialogResult to true, so the caller cannot tell them apart.
            // Setting it closes the window when it was opened with ShowDialog.
            this.DialogResult = true;
        }

        #endregion
    }
}
