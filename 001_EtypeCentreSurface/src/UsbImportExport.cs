using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Ionic.Zip;
using System.Threading;
using System.ComponentModel;
using LorroFen;
using SharedResources;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Xml.Linq;
using Galritra.Objects;
using System.Globalization;

namespace Etype_CentreSurface
{
	public class UsbImportExport
    {
        private const decimal GalritraExportFileVersion = 1.0m;
        private string _SourcePlatform;
        private string _ExportFileComment;
        private int _totalItemsToExport;
        private int _numEntriesAdded;
        private BackgroundWorker _myBackgroundWorker;
        private int _importFileCount;

        // Constructor
        public UsbImportExport()
        {
            // An unlisted console type leaves the number empty, giving the plain platform "CDC".
            string platformNo = string.Empty;
            switch (BaseObject.CDC_Consoletype)
            {
                case BaseObject.eCDC_ConsoleType.eTouch5 : platformNo = "5"; break;
                case BaseObject.eCDC_ConsoleType.eTouch6: platformNo = "6"; break;
                case BaseObject.eCDC_ConsoleType.eTouch6S: platformNo = "6s"; break;
                case BaseObject.eCDC_ConsoleType.eTouch7: platformNo = "7"; break;
                case BaseObject.eCDC_ConsoleType.eTouch7S: platformNo = "7s"; break;
                case BaseObject.eCDC_ConsoleType.eTouch8: platformNo = "8"; break;
            }
            _SourcePlatform = "CDC" + platformNo;
            // {0} takes the export file version and {1} the timestamp when the archive is saved.
            _ExportFileComment = "V{0} " + _SourcePlatform + " generated @ Timestamp {1}";
        }

        // Properties
        public static Action SettingsLibraryUpdateNotify { private get; set; }
        /// <summary>
        /// Matches .cpf and .csf, and any other three-letter extension starting with c and ending
        /// in f.
        /// </summary>
        public static string GalritraExportFileMask { get { return "*.c?f"; } }
        public static string GalritraExportFolderName { get { return "GalritraExports"; } }
        public ObjectTypes ObjectType { get; set; }
        public string ObjectPath { get; set; }
        public string ObjectName { get; set; }
        public string UsbDriveLetter { get; set; }
        public bool ImportProject { get; set; }
        public bool SettingsLibraryFlag { get; set; }
        public bool UserDefLayersFlag { get; set; }
        public bool ProjectSettingsFlag { get; set; }
        public enum ImportType { Directory = 0, SingleFile = 1, ProjectSettingsFiles = 2 }
        public enum ObjectTypes { Project, Show }
        public enum ReturnStatus
        {
            Success = 0, Failure = -1, WrongVersion = -2, NoDestinationDevice = -3,
            DeviceWriteProtected = -4, DeviceFull = -5, USBDevReadError = -6, None = 1,
        };


        #region Static Methods

        public static bool HasProjectSettings(string fileName)
        {
            return File.Exists(fileName + ".cpfu");
        }

        public static bool HasSafeSettings(string fileName)
        {
            return File.Exists(fileName + ".cpfs");
        }


        public static bool HasSettingsLibrary(string fileName)
        {
            return File.Exists(fileName + ".cpfl");
        }


        public static bool HasUserDefLayers(string fileName)
        {
            return File.Exists(fileName + ".cpfd");
        }


        public static bool HasSlaveRackRouting(string fileName)
        {
            return File.Exists(fileName + ".cpfr");
        }


        public static string SourcePlatform(string fullFileName)
        {
            string retVal = null;
            ZipFile zip = null;
            try
            {
                using (zip = new ZipFile(fullFileName))
                {
                    string comment = zip?.Comment;
                    if (!string.IsNullOrWhiteSpace(comment))
                    {
                        // "V1.0 CDC7 ..." splits into "", "1.0", "CDC7". A comment with no leading
                        // V or a different layout gives an empty result or an exception, which
                        // yields null.
                        char[] splitChars = new char[] { 'V', ' ' };
                        string[] tokens = comment.Split(splitChars);
                        retVal = tokens[2].StartsWith("CDC") ? tokens[2] : string.Empty;
                    }
                    else
                    {
                        // An archive with no comment is reported as "CDC " with a trailing space,
                        // to tell it apart from a non-CDC comment, which gives an empty string.
                        retVal = "CDC ";
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name,
                                            ExceptionHelper.GetExceptionLine(ex),
                                            ex.ToString()
                                            )
                            );
                if (!string.IsNullOrEmpty(fullFileName))
                    Logger.Write(string.Format("Error processing file name {0}", fullFileName));
            }
            finally
            {
                if (zip != null)
                {
                    zip.Dispose();
                    zip = null;
                }
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// <para>
        /// Worker Thread method for Exporting zipped up Shows or Projects to USB. When Project is
        /// being exported user preference flags are checked to determine what additional items may
        /// also be exported.
        /// </para>
        /// <para>
        /// If there are problems with the destination device, an enum is passed to the parent (main)
        /// thread in e.Result to indicate what the problem was.
        /// </para>
        /// </summary>
        /// <param name="e">
        /// e.Result must be set to one of the UsbImportExport.ReturnStatus enum values. On return,
        /// the sender parameter (the thread that creates this one) has it available as a property.
        /// </param>
		public void ExportIt (object sender, DoWorkEventArgs e)
		{
			e.Result = ReturnStatus.Success;

            try
            {
                // Get a reference to the worker thread object with which the USBExport
                // thread was created and assign it to the module scope reference.
                _myBackgroundWorker = sender as BackgroundWorker;

                // Create any required paths; discard return values because we ain't gonna test
                // them - if we can't create a path, we can't export our file, so an exception
                // will be thrown.
                string exportRootPath = Path.Combine(UsbDriveLetter + ":\\", GalritraExportFolderName).TrimEnd(new char[] { '\\' });
                string ext = (ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf";
                if (!Directory.Exists(exportRootPath))
                    Directory.CreateDirectory(exportRootPath);

                // Get the total no. of items to be exported in order to handle progress updates
                _totalItemsToExport = Utils.ItemCount(ObjectPath);
                // These four extra units are a fixed allowance for the settings archive. They do
                // not track the real number of files.
                if (ProjectSettingsFlag) _totalItemsToExport += 4; // Will need more updates if exporting Project Settings
                if (SettingsLibraryFlag)
                    if (SettingsLibDirectory.LibraryFolder != null) _totalItemsToExport += Utils.ItemCount(exportRootPath);
                if (UserDefLayersFlag)
                    _totalItemsToExport += Utils.ItemCount(EcoProp.GalritraUserDefinedLayers);

                // Write out Show or Project File
				var destPathName = string.Format("{0}\\{1}", exportRootPath, ObjectName + ext);
                // The main archive is written under the shared export lock. The optional extras
                // are zipped after the lock is released.
                lock (CentreSurfaceDm.ExportFileLock)
                {
                    // Note: UI thread will hang (i.e. Screen unresponsive) during this time.
                    ZipItUp(ObjectPath, destPathName, null, (ObjectType == ObjectTypes.Project));
                }

                // Need to create zip file calls for optional items that only apply at the Project level so
                // far as the submitted global files in Rev. 2.0.22 are concerned, that is the Project
                // Settings, Settings Library, and User Defined Layers files.
                if (ObjectType == ObjectTypes.Project)
                {
                    DirectoryInfo systemRootDir = new DirectoryInfo(Environment.SystemDirectory);

					// Export custom Settings files if present and is flagged for export
                    destPathName = string.Format("{0}\\{1}", exportRootPath, ObjectName + ".cpfu");
                    if (ProjectSettingsFlag)
                    {
                        string sourcePath = Path.Combine(systemRootDir.Root.ToString(), EcoProp.GalritraUserSettings, ObjectName);
                        List<string> sourceFiles = UserSettingsFolder.ListOfFileNames;
                        if (UserSettingsFolder.CheckForProjectSlaveRackRoutingFile(ObjectName))
                            sourceFiles.Add(EcoProp.GalritraSlaveRackRouting);

                        ZipItUp(sourceFiles, destPathName, sourcePath);
                    }
                    else
                    {
						// In case a file from a previous export exists - Presets User choice here
                        if (File.Exists(destPathName))
                            File.Delete(destPathName);
                    }

                    // Export Settings Library if present and is flagged for export
					destPathName = string.Format("{0}\\{1}", exportRootPath, ObjectName + ".cpfl");
                    string sourcePath2 = SettingsLibDirectory.LibraryFolder;
                    if ((SettingsLibraryFlag) && (sourcePath2 != null))
                    {
                        ZipItUp(sourcePath2, destPathName);
                    }
                    else
                    {
						// In case a file from a previous export exists - Presets User choice here
                        if (File.Exists(destPathName))
                            File.Delete(destPathName);
                    }

                    // Export user defined layers file if flagged for export
					destPathName = string.Format("{0}\\{1}", exportRootPath, ObjectName + ".cpfd");
                    if (UserDefLayersFlag)
                    {
                        ZipItUp(EcoProp.GalritraUserDefinedLayers, destPathName);
                    }
                    else
                    {
						// In case a file from a previous export exists - Presets User choice here
                        if (File.Exists(destPathName))
                            File.Delete(destPathName);
                    }
                }

            } // try
			catch (DirectoryNotFoundException)
			{
                e.Result = ReturnStatus.NoDestinationDevice;
            }
			catch (DriveNotFoundException)
			{
                e.Result = ReturnStatus.NoDestinationDevice;
            }
			catch (IOException ex)
			{
                // These HResults map the Win32 write-protect and disk-full errors to specific
                // statuses. Any other IOException is reported as a general failure.
                if (ex.HResult == -2147024877) // E_WRITE_PROTECTED
                    e.Result = ReturnStatus.DeviceWriteProtected;
                else if (ex.HResult == -2147024784) // E_DISK_FULL
                    e.Result = ReturnStatus.DeviceFull;
                else e.Result = e.Result = ReturnStatus.Failure;
            }
            catch (SystemException ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name,
                                            ExceptionHelper.GetExceptionLine(ex),
                                            ex.ToString()
                                            )
                            );
                e.Result = ReturnStatus.Failure;
            }
            finally
            {
                // Ensure the UI screen completes closing when export completes
                _myBackgroundWorker.ReportProgress(100);
                Thread.Sleep(1);
			}
		}

		
		private void ZipItUp(
			object inputSource,
			string fullDestinationPath,
			string inputFilesPath = null,
			bool isProject = false)
		{
            // inputSource will be a list of file paths if we're exporting Project Settings,
            // otherwise it will be a single path to the root of a project/show folder or User
            // Defined Layers folder that will be zipped-up.
            List<string> sourceFiles = null;
            string sourcePath = null;
            bool isListOfFiles = false;
            // The flag is set when the input is not a List<string>, meaning a single folder path
            // to zip whole. A list means named files taken from inputFilesPath.
            if ((sourceFiles = inputSource as List<string>) == null)
            {
                isListOfFiles = true;
                sourcePath = inputSource as string;
            }

            // Need a temp file to save the compressed zip file to 
            DirectoryInfo systemRootDir = new DirectoryInfo(Environment.SystemDirectory);
            string tempPath = Path.Combine(systemRootDir.Root.ToString(), EcoProp.GalritraTempFolder);
            if (!Directory.Exists(tempPath))
                Directory.CreateDirectory(tempPath);
            // The archive is first built in a local temp file, so a failed save never leaves a
            // partial archive at the destination.
            string fullTempPathName = Path.Combine(tempPath, Path.GetRandomFileName());

            using(ZipFile zip = new ZipFile(fullTempPathName))
            {
				// Zip64 is always forced and names are stored as UTF-8, so large sets and
				// non-ASCII names survive the round trip.
				zip.UseZip64WhenSaving = Zip64Option.Always;
				zip.AlternateEncodingUsage = ZipOption.Always;
				zip.AlternateEncoding = System.Text.Encoding.UTF8;

                zip.AddProgress += zipProgress;

				if (isListOfFiles)
				{
					// For a project, each top-level subfolder is added under its own name. Loose
					// files at the project root are not included.
					if (isProject)
					{
						DirectoryInfo di = new DirectoryInfo(sourcePath);
						foreach (DirectoryInfo dir in di.GetDirectories())
						{
							zip.AddDirectory(dir.FullName, dir.Name);
						}
					}
					else
						zip.AddDirectory(sourcePath);
				}
				else
				{
					// Export of the project specific custom files: if file is not present then
					// an exception will be thrown.
					foreach (string fileName in sourceFiles)
					{
						// Every listed settings file must exist. One missing file throws and the
						// export fails, and nothing is written to the stick for that archive.
						string filepath = Path.Combine(inputFilesPath, fileName); // Special files are at
						if (File.Exists(filepath))                                // the root of the project
							zip.AddFile(filepath, ".");
						else
							throw new FileNotFoundException(" Could not export Project Settings file: " + filepath + ".");
					}
				}

				// The comment looks like "V1.0 CDC7 generated @ Timestamp ...". SourcePlatform
				// splits this on 'V' and space, so the platform must stay the third token.
				string comment = string.Format(_ExportFileComment,
												GalritraExportFileVersion.ToString(CultureInfo.InvariantCulture),
												DateTime.Now);

				zip.Comment = comment;

                // Save zip file to temp file
                zip.Save();

                // Save zip file to destination file
                string backupFileName = Path.Combine(tempPath, Path.GetRandomFileName());
                // Any earlier export is moved aside first and deleted only after the new file is
                // in place, so the name is never left empty by a failed move.
                if (File.Exists(fullDestinationPath)) File.Move(fullDestinationPath, backupFileName);
                try
                {
                    File.Move(fullTempPathName, fullDestinationPath);
                }
                catch
                {
                    if (File.Exists(backupFileName))
                    {
                        if (File.Exists(fullDestinationPath)) File.Delete(fullDestinationPath);
                        File.Move(backupFileName, fullDestinationPath);
                    }
                    throw;
                }
                if (File.Exists(backupFileName)) File.Delete(backupFileName);
			}
        }


        /// <summary>
        /// <para>
        /// Worker Thread method for Importing zipped up Shows or Projects from USB to the Hard Drive.
        /// When the Project is being imported, then optional items are also imported according to
        /// how the user flagged the import form's check boxes: these file will overwrite existing
        /// versions.
        /// </para>
        /// <para>
        /// If there are problems with the source devices, thry UsbDevReadError enum value is passed
        /// to the parent (main) thread in e.Result: otherwise if the Import operation completes
        /// successfully e.Result holds the Success enum value.
        /// </para>
        /// </summary>
        /// <param name="e">
        /// e.Result must be set to one of the UsbImportExport.ReturnStatus enum values. It is set to
        /// ReturnStatus.USBDevReadError if there are problems reading from the source USB device.
        /// Otherwise it is set to ReturnStatus.Success - on return, the sender parameter (the
        /// thread that creates this one) has it available as a property.
        /// </param>
		public void ImportIt (object sender, DoWorkEventArgs e)
		{
			// None stays as the result when a project exists on the stick but only extras were
			// chosen and none of them ran.
			ReturnStatus retVal = ReturnStatus.None;
            int totalProjectFilesCount = 0;
            _importFileCount = 0;

            try
            {
                // Get a reference to the worker thread object with which the USBExport
                // thread was created and assign it to the module scope reference.
                _myBackgroundWorker = sender as BackgroundWorker;

                // Check the Project file exists - note an exception will be thrown if there
                // is no access to the import device.
                string fileNameStem = Path.Combine(UsbDriveLetter + ":\\", GalritraExportFolderName, ObjectName);
                string fullFileName = fileNameStem + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
                if (ObjectType == ObjectTypes.Project)
                    totalProjectFilesCount = CountProjectImportFiles(fileNameStem, ImportProject, SettingsLibraryFlag, ProjectSettingsFlag, UserDefLayersFlag);

                // OK on to the import
				if (File.Exists(fullFileName))
				{
					if (ImportProject || (ObjectType == ObjectTypes.Show))
					{
                        // This shares a lock with export, so an import and an export of project
                        // files never run at the same time.
                        lock (CentreSurfaceDm.ExportFileLock)
                        {
                            // Note: UI thread will hang (i.e. Screen unreponsive) during this time.
                            retVal = UnZipIt(fullFileName, ObjectPath, totalProjectFilesCount, ImportType.Directory);
                        }
                    }

					// Import custom Settings files if encountered and also Structural Save Events
					if (ObjectType == ObjectTypes.Project)
					{
                        DirectoryInfo systemRootDir = new DirectoryInfo(Environment.SystemDirectory);

						// Import the Project Settings
						if ((ProjectSettingsFlag) &&	// Ensure no clean-up required if last oper failed
							((retVal == ReturnStatus.Success) || (retVal == ReturnStatus.None)))
						{
							fullFileName = fileNameStem + ".cpfu";
                            string userSettingsPath = Path.Combine(systemRootDir.Root.ToString(), EcoProp.GalritraUserSettings, ObjectName);
                            retVal = UnZipIt(fullFileName, userSettingsPath, totalProjectFilesCount, ImportType.ProjectSettingsFiles);
						}

						// Import the User Defined Layers
						if ((UserDefLayersFlag) &&	// Ensure no clean-up required if last oper failed 
							((retVal == ReturnStatus.Success) || (retVal == ReturnStatus.None)))
						{
							fullFileName = fileNameStem + ".cpfd";
                            retVal = UnZipIt(fullFileName, EcoProp.GalritraUserDefinedLayers, totalProjectFilesCount, ImportType.Directory);
						}

						// Import the Settings Library
						if ((SettingsLibraryFlag) &&
                            (SettingsLibDirectory.LibraryFolder != null) &&
							((retVal == ReturnStatus.Success) || (retVal == ReturnStatus.None)))
						{
							fullFileName = fileNameStem + ".cpfl";
							retVal = UnZipIt(fullFileName, SettingsLibDirectory.GetLibraryFolder(true), totalProjectFilesCount, ImportType.Directory);
                            // Update the Settings Library display
                            if (SettingsLibraryUpdateNotify != null)
                                SettingsLibraryUpdateNotify();
                        }
					}
				}
				else
				{
					// A missing main .cpf or .csf fails the whole import, even when only the
					// extras were requested.
					retVal = ReturnStatus.Failure;
				}

			}
			catch (SystemException ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name,
                                            ExceptionHelper.GetExceptionLine(ex),
                                            ex.ToString()
                                            )
                            );
                retVal = ReturnStatus.Failure;
			}
			finally
			{
                // Ensure the UI screen completes closing when export completes
                _myBackgroundWorker.ReportProgress(100);
                Thread.Sleep(1);
                e.Result = retVal;
			}
		}
		

        private ReturnStatus UnZipIt(string fullSourceFileName,
                                    string destinationPath,
                                    int totalNoFiles = 0,
                                    ImportType importType = ImportType.Directory)
		{
			ReturnStatus retVal = ReturnStatus.Failure;
			string tempRenamePath = null;

			try
			{
				DirectoryInfo systemRootDir = new DirectoryInfo(Environment.SystemDirectory);
				string tempPath = Path.Combine(systemRootDir.Root.ToString(), EcoProp.GalritraTempFolder);

				// Make sure the temp dir exists
				if (!Directory.Exists(tempPath))
					Directory.CreateDirectory(tempPath);

				// Create a temporary directory to extract the Project or Show files into 
				string fullTempPath = Path.Combine(tempPath, Path.GetRandomFileName());
				Directory.CreateDirectory(fullTempPath);

				// Unzip the source file and move to destination directory
				using (ZipFile zip = ZipFile.Read(fullSourceFileName))
				{
					// Could well be dealing with single files here...
					string outputFilePath = null;

					// When the caller passes no overall count, this archive's own entry count is
					// used. The progress then spans just this file.
					if (totalNoFiles == 0) totalNoFiles = zip.Count; // Ok for one file, just use the Zip count
																	 // Calculate update increment
					double updateIncr = (double)(100.0 / (double)totalNoFiles);

                    // Cancellation stops extraction between entries, and the partial set is then
                    // discarded without touching the destination.
                    for (int ndx = 0; ((ndx < zip.Count) && (!_myBackgroundWorker.CancellationPending)); ndx++)
                    {
                        // IsEntryInsideFolder resolves the entry against the temp folder and
                        // requires the result to start with that folder plus a separator, so
                        // "..\x" or a rooted name fails the test.
                        if (!IsEntryInsideFolder(fullTempPath, zip[ndx].FileName))
                            throw new IOException("Archive entry lies outside the extraction folder: " + zip[ndx].FileName);
                        zip[ndx].Extract(fullTempPath);
                        // For a single-file import, only the last extracted entry is moved to the
                        // destination.
                        outputFilePath = zip[ndx].FileName; // Only last file used for single file import

                        _myBackgroundWorker.ReportProgress((int)(updateIncr * _importFileCount++));
                        Thread.Sleep(1);
                    }

                    if (_myBackgroundWorker.CancellationPending)
                    {
                        if (Directory.Exists(fullTempPath)) Directory.Delete(fullTempPath, true);
                        return ReturnStatus.Failure;
                    }

 					// Create a temporary directory name to put the destination path in if it already
					// exists, so if anything goes wrong, the destination file system can be restored
					tempRenamePath = Path.Combine(tempPath, Path.GetRandomFileName());

					// Depending on the import type, the new file/directory has to go in at least one spot
					switch (importType)
					{
						case ImportType.SingleFile:

							if (File.Exists(destinationPath)) File.Delete(destinationPath);
							File.Move(Path.Combine(fullTempPath, outputFilePath), destinationPath);
							break;

						case ImportType.Directory:

							// The existing destination is moved aside rather than deleted. If a
							// later step throws a SystemException, the catch block moves it back,
							// so the previous files are restored.
							if (Directory.Exists(destinationPath))
								Directory.Move(destinationPath, tempRenamePath);
							Directory.Move(fullTempPath, destinationPath);
							break;

						case ImportType.ProjectSettingsFiles:

							// Project settings files are copied over the existing ones one at a
							// time rather than by swapping the folder, so files in the destination
							// that are absent from the archive are kept.
							string[] allFiles = Directory.EnumerateFiles(fullTempPath).ToArray<string>();
							foreach (string srcFullPathName in allFiles)
							{
								string srcFileName = Path.GetFileName(srcFullPathName);
								string destFullPathName = Path.Combine(destinationPath, srcFileName);
								File.Copy(srcFullPathName, destFullPathName, true);
							}
							break;
					}

					// Tidy up
					if (Directory.Exists(tempRenamePath)) Directory.Delete(tempRenamePath, true);
					if (Directory.Exists(fullTempPath)) Directory.Delete(fullTempPath, true);
                    retVal = ReturnStatus.Success;
                }
			}
			catch (IOException ex)
			{
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
							                MethodBase.GetCurrentMethod().Name,
                                            ExceptionHelper.GetExceptionLine(ex),
                                            ex.ToString()
											)
							);
				// An IOException is reported as a USB read error, and a moved-aside destination
				// folder is put back. Extraction failures and out-of-folder entries both land here.
				retVal = ReturnStatus.USBDevReadError;
				if ((tempRenamePath != null) && (Directory.Exists(tempRenamePath)) &&
					(Utils.ItemCount(tempRenamePath) > 0))
				{
					if (Directory.Exists(destinationPath)) Directory.Delete(destinationPath, true);
					Directory.Move(tempRenamePath, destinationPath);
				}
			}
			catch (SystemException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
											MethodBase.GetCurrentMethod().Name,
											ExceptionHelper.GetExceptionLine(ex),
											ex.ToString())
							);
				// The earlier contents are restored only when the moved-aside folder still exists
				// and holds at least one item. An empty or missing backup leaves the destination
				// as it is.
				if ((tempRenamePath != null) && (Directory.Exists(tempRenamePath)) &&
					(Utils.ItemCount(tempRenamePath) > 0))
				{
					if (Directory.Exists(destinationPath)) Directory.Delete(destinationPath, true);
					Directory.Move(tempRenamePath, destinationPath);
				}
			}
			finally
			{
				if ((tempRenamePath != null) && (Directory.Exists(tempRenamePath)))
					Directory.Delete(tempRenamePath);
			}
			return retVal;
		}


		private static bool IsEntryInsideFolder(string baseFolder, string entryName)
		{
			// The trailing separator is added so that a sibling such as "C:\tmp\abc2" is not taken
			// as lying inside "C:\tmp\abc". Case is ignored because Windows paths compare without
			// case.
			string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
								+ Path.DirectorySeparatorChar;
			string targetPath = Path.GetFullPath(Path.Combine(baseFolder, entryName));
			return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}


		/// <summary>
		/// The sum is the total used as the progress denominator. For project settings it counts
		/// the expected list of names, plus one if a .cpfr sits next to the export, rather than
		/// reading the .cpfu archive.
		/// </summary>
		private int CountProjectImportFiles(
			string filenameStem,
			bool importProject,
			bool settingsLibraryFlag,
			bool projectSettingsFlag,
			bool userDefLayersFlag)
		{
			int totalImportFiles = 0;
			string fileName;

			if (importProject && File.Exists(fileName = (filenameStem + ".cpf")))
			{
				using (ZipFile zipFile = ZipFile.Read(fileName))
				{
					totalImportFiles += zipFile.Count;
				}
			}

			if (settingsLibraryFlag && File.Exists(fileName = (filenameStem + ".cpfl")))
			{
				using (ZipFile zipFile = ZipFile.Read(fileName))
				{
					totalImportFiles += zipFile.Count;
				}
			}

			if (projectSettingsFlag && File.Exists(fileName = (filenameStem + ".cpfu")))
			{
				totalImportFiles += UserSettingsFolder.ListOfFileNames.Count;
				if (File.Exists(fileName = (filenameStem + ".cpfr"))) totalImportFiles++;
			}

			if (userDefLayersFlag && File.Exists(fileName = (filenameStem + ".cpfd")))
			{
				using (ZipFile zipFile = ZipFile.Read(fileName))
				{
					totalImportFiles += zipFile.Count;
				}
			}

			return totalImportFiles;
		}

		private void zipProgress(object sender, AddProgressEventArgs e)
		{
			switch (e.EventType)
			{
				case ZipProgressEventType.Adding_Started:
					break;
				case ZipProgressEventType.Adding_AfterAddEntry:
					_numEntriesAdded++;
					int progress;
					// With no items counted, progress shows as complete rather than dividing by
					// zero.
					if (_totalItemsToExport > 0)
					{
						progress = (int)((float)_numEntriesAdded / ((float)_totalItemsToExport) * 100.0);
						// Progress is capped at 95 while adding, because the totals are only
						// estimates. The final 100 comes from the finally block.
						if (progress > 95) progress = 95;
					}
					else
						progress = 100;
					_myBackgroundWorker.ReportProgress(progress);
					break;
				case ZipProgressEventType.Adding_Completed:
					break;
				case ZipProgressEventType.Error_Saving:
					break;
			}
		}
		#region Renamer    Renames files in USB as well as those embedded in .cpf (.csf*) files/

		public static void
		RenameUsbFiles(string oldName,
						string newName,
						ObjectTypes ObjectType,
						string UsbDriveLetter)
		{
			try
			{
                // Rename the .csf or .cpf file as well as the embedded .c?fx files /
                string oldFilepath = Path.Combine(UsbDriveLetter + ":\\", GalritraExportFolderName, oldName);
                string newFilepath = Path.Combine(UsbDriveLetter + ":\\", GalritraExportFolderName, newName);
                string oldFullFile = oldFilepath + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
                string newFullFile = newFilepath + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
                // Each file is renamed only if it exists, so a project without some extras still
                // renames the rest. A move onto an existing name throws and stops the remaining
                // renames.
                if (File.Exists(oldFullFile)) File.Move(oldFullFile, newFullFile);

                // Handle other relevant file types
                if (ObjectType == ObjectTypes.Project)
				{
					oldFullFile = oldFilepath + ".cpfu";
					if (File.Exists(oldFullFile))
					{
						newFullFile = newFilepath + ".cpfu";
						File.Move(oldFullFile, newFullFile);
					}

					oldFullFile = oldFilepath + ".cpfs";
					if (File.Exists(oldFullFile))
					{
						newFullFile = newFilepath + ".cpfs";
						File.Move(oldFullFile, newFullFile);
					}

					oldFullFile = oldFilepath + ".cpfd";
					if (File.Exists(oldFullFile))
					{
						newFullFile = newFilepath + ".cpfd";
						File.Move(oldFullFile, newFullFile);
					}

					oldFullFile = oldFilepath + ".cpfl";
					if (File.Exists(oldFullFile))
					{
						newFullFile = newFilepath + ".cpfl";
						File.Move(oldFullFile, newFullFile);
					}

					oldFullFile = oldFilepath + ".cpfr";
					if (File.Exists(oldFullFile))
					{
						newFullFile = newFilepath + ".cpfr";
						File.Move(oldFullFile, newFullFile);
					}
				}
				else
				{
					// Show archives also carry an entry named after the show. It is renamed inside
					// the zip and its Name attribute updated, using the new file path since the
					// archive has already moved.
					ShowZipFileRename(newFullFile, oldName, newName);
				}

			}
			catch (SystemException ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name,
                                            ExceptionHelper.GetExceptionLine(ex),
                                            ex.ToString()
                                            )
                            );
			}
		}

		private static void ShowZipFileRename (string zipFileFullName, string oldName, string newName)
		{
			string fullTempFilePath = null;
			try
			{
				using(ZipFile zip = ZipFile.Read(zipFileFullName))
				{
					for (int ndx = 0; ndx < zip.Count; ndx++)
					{
						// Only the first entry whose name without extension matches the old name
						// is rewritten.
						if ((Path.GetFileNameWithoutExtension(zip[ndx].FileName)) == oldName)
						{
							
							// Extract the ShowBegin file to view/edit insitu
							ZipEntry zipEntry = zip[ndx];
							string oldFileName = zipEntry.FileName;
							// Replace changes every occurrence of the old name in the entry path,
							// not just the file name.
							string newFileName = zipEntry.FileName.Replace(oldName, newName);
							string tempPath = Path.GetTempPath();
							if (!IsEntryInsideFolder(tempPath, oldFileName))
								throw new IOException("Archive entry lies outside the extraction folder: " + oldFileName);
							zipEntry.Extract(Path.GetTempPath(), ExtractExistingFileAction.OverwriteSilently);

							// Operate on extracted ShowBegin file
							zip.RemoveEntry(zipEntry);
							fullTempFilePath = tempPath + "/" + newFileName;
							File.Move(tempPath + "/" + oldFileName, fullTempFilePath);
							XElement xElem = XElement.Load(fullTempFilePath);
							xElem.Attribute("Name").Value = newName;
							xElem.Save(fullTempFilePath);

							// Update zip file
							zip.AddFile(fullTempFilePath, ".");
							zip.Save();
							break;
						}

					}
				}
			}
			catch (SystemException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name,
                                            ExceptionHelper.GetExceptionLine(ex),
                                            ex.ToString()
                                            )
                            );
			}
			finally
			{
				// The rewritten temp file is removed whether or not the update succeeded.
				if (fullTempFilePath != null) File.Delete(fullTempFilePath);
			}
		}

		#endregion Renamer

		#region Delete Usb existing Files
		public static void
		DeleteUsbFiles(string Name,
						ObjectTypes ObjectType,
						string UsbDriveLetter)
		{
			try
			{
				// Delete the .csf or .cpf file
				string filepath = Path.Combine(UsbDriveLetter + ":\\", GalritraExportFolderName, Name);
				string fullFile = filepath + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
				// Missing files are skipped, so deleting a partial export removes whatever parts
				// are present.
				if (File.Exists(fullFile)) File.Delete(fullFile);

				// Handle other relevant file types
				if (ObjectType == ObjectTypes.Project)
				{
					fullFile = filepath + ".cpfu";
					if (File.Exists(fullFile)) File.Delete(fullFile);

					fullFile = filepath + ".cpfs";
					if (File.Exists(fullFile)) File.Delete(fullFile);

					fullFile = filepath + ".cpfl";
					if (File.Exists(fullFile)) File.Delete(fullFile);

					fullFile = filepath + ".cpfd";
					if (File.Exists(fullFile)) File.Delete(fullFile);

					fullFile = filepath + ".cpfr";
					if (File.Exists(fullFile)) File.Delete(fullFile);
				}
			}
			catch (SystemException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name,
                                            ExceptionHelper.GetExceptionLine(ex),
                                            ex.ToString()
                                            )
                            );
			}
		}
		#endregion Delete Usb existing Files

	}
}
