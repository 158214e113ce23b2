/*
 * Moves projects and shows between the console's own folders and a GalritraExports folder on a
 * removable drive, packed as zip archives. ExportIt and ImportIt are BackgroundWorker DoWork
 * handlers. They read the public properties set before the worker starts, set e.Result to a
 * ReturnStatus, and report progress through the worker held in _myBackgroundWorker. A project is
 * stored as a main .cpf archive plus sidecar archives that share its name stem, such as .cpfu,
 * .cpfl and .cpfd; a show is a single .csf archive. ZipItUp and UnZipIt build their output in a
 * temporary folder and swap it into place, keeping the previous copy until the swap succeeds,
 * while the static members check, rename and delete these files on the drive.
 */
using Galritra.Objects;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using LorroFen;
using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
	public class UsbImportExport
	{
		public enum ImportType
		{
			Directory = 0,
			SingleFile = 1,
			ProjectSettingsFiles = 2
		}

		public enum ObjectTypes
		{
			Project = 0,
			Show = 1
		}

		/// <summary>
		/// Each value is the status that ExportIt or ImportIt stores in e.Result. None means no
		/// import stage has run yet, and ImportIt treats it the same as Success when deciding
		/// whether to run the next stage.
		/// </summary>
		public enum ReturnStatus
		{
			Success = 0,
			Failure = -1,
			WrongVersion = -2,
			NoDestinationDevice = -3,
			DeviceWriteProtected = -4,
			DeviceFull = -5,
			USBDevReadError = -6,
			None = 1
		}

		/// <summary>
		/// Holds "CDC" plus the console model suffix, for example "CDC6s". It is built once in the
		/// constructor and embedded in every archive comment.
		/// </summary>
		private string _SourcePlatform;

		private string _ExportFileComment;

		/// <summary>
		/// Export progress uses these two fields: zipProgress divides the entries added so far by
		/// the planned total.
		/// </summary>
		private int _totalItemsToExport;

		private int _numEntriesAdded;

		private BackgroundWorker _myBackgroundWorker;

		/// <summary>
		/// Counts entries extracted across every UnZipIt call of one import, so the progress bar
		/// keeps advancing from one archive to the next instead of restarting.
		/// </summary>
		private int _importFileCount;

		/// <summary>
		/// The ? wildcard matches one character, so the mask covers both project (.cpf) and show
		/// (.csf) archive names.
		/// </summary>
		public static string GalritraExportFileMask => "*.c?f";

		public static string GalritraExportFolderName => "GalritraExports";

		private const decimal GalritraExportFileVersion = 1.0m;

		/// <summary>
		/// Called by ImportIt after a settings-library archive has been extracted.
		/// </summary>
		public static Action SettingsLibraryUpdateNotify { private get; set; }

		public ObjectTypes ObjectType { get; set; }

		public string ObjectPath { get; set; }

		public string ObjectName { get; set; }

		public string UsbDriveLetter { get; set; }

		public bool ImportProject { get; set; }

		public bool SettingsLibraryFlag { get; set; }

		public bool UserDefLayersFlag { get; set; }

		public bool ProjectSettingsFlag { get; set; }

		/// <summary>
		/// fileName is a path without an extension. Each of these checks tests whether one sidecar
		/// archive exists beside it.
		/// </summary>
		public static bool HasProjectSettings(string fileName)
		{
			return File.Exists( fileName + ".cpfu" );
		}

		public static bool HasSafeSettings(string fileName)
		{
			return File.Exists( fileName + ".cpfs" );
		}

		public static bool HasSettingsLibrary(string fileName)
		{
			return File.Exists( fileName + ".cpfl" );
		}

		public static bool HasUserDefLayers(string fileName)
		{
			return File.Exists( fileName + ".cpfd" );
		}

		public static bool HasSlaveRackRouting(string fileName)
		{
			return File.Exists( fileName + ".cpfr" );
		}

		/// <summary>
		/// Reads the archive comment written by ZipItUp. With "V1.0 CDC6 generated @ ...",
		/// splitting on 'V' and space gives "", "1.0", "CDC6", ..., so element 2 is the platform.
		/// If that element doesn't start with "CDC", the result is an empty string. If the file
		/// can't be opened, the error is logged and null is returned.
		/// </summary>
		public static string SourcePlatform(string fullFileName)
		{
			string result = null;
			ZipFile zipFile = null;
			try
			{
				using (zipFile = new ZipFile(fullFileName))
				{
					string comment = zipFile?.Comment;
					if (!string.IsNullOrWhiteSpace(comment))
					{
						char[] separator = new char[2]
						{
							'V',
							' '
						};
						string[] array = comment.Split(separator);
						result = (array[2].StartsWith("CDC") ? array[2] : string.Empty);
					}
					else
					{
						// An archive with no comment is reported as "CDC " rather than as an
						// unknown platform.
						result = "CDC ";
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
				if (!string.IsNullOrEmpty(fullFileName))
				{
					Logger.Write(string.Format("Error processing file name {0}", fullFileName));
				}
			}
			finally
			{
				zipFile?.Dispose();
				zipFile = null;
			}
			return result;
		}

		/// <summary>
		/// Converts the console type into the platform tag; an unlisted type leaves the tag as
		/// plain "CDC".
		/// </summary>
		public UsbImportExport()
		{
			string text = string.Empty;
			switch (BaseObject.CDC_Consoletype)
			{
			case BaseObject.eCDC_ConsoleType.CDC5:
				text = "5";
				break;
			case BaseObject.eCDC_ConsoleType.CDC6:
				text = "6";
				break;
			case BaseObject.eCDC_ConsoleType.CDC6s:
				text = "6s";
				break;
			case BaseObject.eCDC_ConsoleType.CDC7:
				text = "7";
				break;
			case BaseObject.eCDC_ConsoleType.CDC7s:
				text = "7s";
				break;
			case BaseObject.eCDC_ConsoleType.CDC8:
				text = "8";
				break;
			default:
				text = "";
				break;
			}
			_SourcePlatform = "CDC" + text;
			// {0} takes the export file version and {1} takes the timestamp; both are filled in by
			// ZipItUp when it saves an archive.
			_ExportFileComment = "V{0} " + _SourcePlatform + " generated @ Timestamp {1}";
		}

		/// <summary>
		/// Writes the object at ObjectPath to &lt;drive&gt;:\GalritraExports\&lt;ObjectName&gt;.cpf
		/// or .csf. For a project it also writes or removes each sidecar archive, according to its
		/// flag. Errors are turned into a ReturnStatus instead of being rethrown.
		/// </summary>
		public void ExportIt(object sender, DoWorkEventArgs e)
		{
			e.Result = ReturnStatus.Success;
			try
			{
				_myBackgroundWorker = (sender as BackgroundWorker);
				// "E:\" plus "GalritraExports" gives "E:\GalritraExports". The trim keeps later "\"
				// joins from doubling the separator.
				string text = Path.Combine(UsbDriveLetter + ":\\", "GalritraExports").TrimEnd(new char[1]
				{
					'\\'
				});
				string text2 = (ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf";
				if (!Directory.Exists( text ))
				{
					Directory.CreateDirectory( text );
				}
				// The total is planned before any zipping starts, so zipProgress can turn each
				// added entry into a percentage of the whole export, sidecars included.
				_totalItemsToExport = Utils.ItemCount(ObjectPath);
				if (ProjectSettingsFlag)
				{
					// The project settings archive adds a fixed 4 to the total rather than a
					// counted number of items.
					_totalItemsToExport += 4;
				}
				if (SettingsLibraryFlag && SettingsLibDirectory.LibraryFolder != null)
				{
					_totalItemsToExport += Utils.ItemCount(SettingsLibDirectory.LibraryFolder);
				}
				if (UserDefLayersFlag)
				{
					_totalItemsToExport += Utils.ItemCount(EcoProp.GalritraUserDefinedLayers);
				}
				string text3 = $"{text}\\{ObjectName + text2}";
				// The main archive is written while holding the shared export lock; the sidecar
				// archives below are written outside it.
				lock (CentreSurfaceDm.ExportFileLock)
				{
					ZipItUp(ObjectPath, text3, null, ObjectType == ObjectTypes.Project);
				}
				if (ObjectType == ObjectTypes.Project)
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(Environment.SystemDirectory);
					text3 = $"{text}\\{ObjectName}.cpfu";
					// When an option is off, any archive of that kind left from an earlier export
					// is deleted, so the folder only holds the sidecars chosen this time.
					if (ProjectSettingsFlag)
					{
						string text4 = Path.Combine(directoryInfo.Root.ToString(), EcoProp.GalritraUserSettings, ObjectName);
						List<string> files = UserSettingsFolder.ListOfFileNames;
						if (UserSettingsFolder.CheckForProjectSlaveRackRoutingFile(ObjectName))
						{
							files.Add( EcoProp.GalritraSlaveRackRouting );
						}
						ZipItUp(files, text3, text4);
					}
					else if (File.Exists( text3 ))
					{
						File.Delete(text3);
					}
					text3 = $"{text}\\{ObjectName}.cpfl";
					string libraryFolder;
					if (SettingsLibraryFlag && (libraryFolder = SettingsLibDirectory.LibraryFolder) != null)
					{
						ZipItUp(libraryFolder, text3);
					}
					else if (File.Exists( text3 ))
					{
						File.Delete(text3);
					}
					text3 = $"{text}\\{ObjectName}.cpfd";
					if (UserDefLayersFlag)
					{
						ZipItUp(EcoProp.GalritraUserDefinedLayers, text3);
					}
					else if (File.Exists( text3 ))
					{
						File.Delete(text3);
					}
				}
			}
			catch (DirectoryNotFoundException)
			{
				e.Result = ReturnStatus.NoDestinationDevice;
			}
			catch (DriveNotFoundException)
			{
				e.Result = ReturnStatus.NoDestinationDevice;
			}
			catch (IOException ex3)
			{
				// Two specific HResult codes are mapped to the write-protected and drive-full
				// statuses; any other IO error becomes Failure.
				switch (ex3.HResult)
				{
				case -2147024877:
					e.Result = ReturnStatus.DeviceWriteProtected;
					break;
				case -2147024784:
					e.Result = ReturnStatus.DeviceFull;
					break;
				default:
					e.Result = ReturnStatus.Failure;
					break;
				}
			}
			catch (SystemException ex5)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex5), ex5.ToString()));
				e.Result = ReturnStatus.Failure;
			}
			finally
			{
				// Reports 100% on every outcome so the caller's progress display always completes.
				_myBackgroundWorker.ReportProgress(100);
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// inputSource is either a List&lt;string&gt; of file names found under inputFilesPath, or
		/// a folder path as a string. In project mode, each direct subfolder is added under its own
		/// name, so loose files at the folder's top level are not archived.
		/// </summary>
		private void ZipItUp(object inputSource, string fullDestinationPath, string inputFilesPath = null, bool isProject = false)
		{
			List<string> list = null;
			string inputFolderPath = null;
			bool inputTypeDirectory = false;
			if ((list = (inputSource as List<string>)) == null)
			{
				inputTypeDirectory = true;
				inputFolderPath = (inputSource as string);
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(Environment.SystemDirectory);
			string text = Path.Combine(directoryInfo.Root.ToString(), EcoProp.GalritraTempFolder);
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
			// The archive is first saved under a random name in the temp folder on the system
			// drive. The destination is only replaced once the archive is complete.
			string text2 = Path.Combine(text, Path.GetRandomFileName());
			using (ZipFile zipFile = new ZipFile(text2))
			{
				zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
				zipFile.AlternateEncodingUsage = ZipOption.AsNecessary;
				zipFile.AlternateEncoding = Encoding.UTF8;
				zipFile.AddProgress += zipProgress;
				if (inputTypeDirectory)
				{
					if (isProject)
					{
						DirectoryInfo directoryInfo2 = new DirectoryInfo(inputFolderPath);
						DirectoryInfo[] directories = directoryInfo2.GetDirectories();
						foreach (DirectoryInfo directoryInfo3 in directories)
						{
							zipFile.AddDirectory(directoryInfo3.FullName, directoryInfo3.Name);
						}
					}
					else
					{
						zipFile.AddDirectory(inputFolderPath);
					}
				}
				else
				{
					// A missing listed file throws before Save, so the existing archive at the
					// destination is left untouched.
					foreach (string item in list)
					{
						string text3 = Path.Combine(inputFilesPath, item);
						if (File.Exists(text3))
						{
							zipFile.AddFile(text3, ".");
						}
						else
						{
							string message = " Could not export Project Settings file: " + text3 + ".";
							throw new FileNotFoundException (message);
						}
					}
				}
				// Formatting with the invariant culture writes the version as "1.0" on any console
				// locale, keeping the layout that SourcePlatform splits.
				zipFile.Comment = string.Format(_ExportFileComment, UsbImportExport.GalritraExportFileVersion.ToString(CultureInfo.InvariantCulture), DateTime.Now);
				zipFile.Save();
				// Any existing destination is first moved to a backup name, then the new archive
				// is moved into its place.
				string text4 = Path.Combine(text, Path.GetRandomFileName());
				if (File.Exists(fullDestinationPath))
				{
					File.Move(fullDestinationPath, text4);
				}
				try
				{
					File.Move(text2, fullDestinationPath);
				}
				catch
				{
					if (File.Exists(text4))
					{
						if (File.Exists(fullDestinationPath))
						{
							File.Delete(fullDestinationPath);
						}
						File.Move(text4, fullDestinationPath);
					}
					throw;
				}
				if (File.Exists(text4))
				{
					File.Delete(text4);
				}
			}
		}

		/// <summary>
		/// Imports the selected parts in a fixed order: the main archive, then user settings,
		/// user-defined layers and the settings library. Each later stage runs only while the
		/// status is still Success or None, so the first failure skips the rest. A missing main
		/// archive yields Failure and no stage runs.
		/// </summary>
		public void ImportIt(object sender, DoWorkEventArgs e)
		{
			ReturnStatus returnStatus = ReturnStatus.None;
			int importFileCount = 0;
			_importFileCount = 0;
			try
			{
				_myBackgroundWorker = (sender as BackgroundWorker);
				string text = Path.Combine(UsbDriveLetter + ":\\", "GalritraExports", ObjectName);
				string fullSourceFileName = text + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
				if (ObjectType == ObjectTypes.Project)
				{
					// Shows skip this count and pass 0, which makes UnZipIt use the archive's own
					// entry count for progress.
					importFileCount = CountProjectImportFiles(text, ImportProject, SettingsLibraryFlag, ProjectSettingsFlag, UserDefLayersFlag);
				}
				if (File.Exists(fullSourceFileName))
				{
					// For a project with ImportProject off, the main archive is not extracted and
					// the status stays None, so the sidecar stages can still run.
					if (ImportProject || ObjectType == ObjectTypes.Show)
					{
						lock (CentreSurfaceDm.ExportFileLock)
						{
							returnStatus = UnZipIt(fullSourceFileName, ObjectPath, importFileCount);
						}
					}
					if (ObjectType == ObjectTypes.Project)
					{
						DirectoryInfo directoryInfo = new DirectoryInfo(Environment.SystemDirectory);
						if (ProjectSettingsFlag && (returnStatus == ReturnStatus.Success || returnStatus == ReturnStatus.None))
						{
							fullSourceFileName = text + ".cpfu";
							string text2 = Path.Combine(directoryInfo.Root.ToString(), EcoProp.GalritraUserSettings, ObjectName);
							returnStatus = UnZipIt(fullSourceFileName, text2, importFileCount, ImportType.ProjectSettingsFiles);
						}
						if (UserDefLayersFlag && (returnStatus == ReturnStatus.Success || returnStatus == ReturnStatus.None))
						{
							fullSourceFileName = text + ".cpfd";
							returnStatus = UnZipIt(fullSourceFileName, EcoProp.GalritraUserDefinedLayers, importFileCount);
						}
						if (SettingsLibraryFlag && SettingsLibDirectory.LibraryFolder != null && (returnStatus == ReturnStatus.Success || returnStatus == ReturnStatus.None))
						{
							fullSourceFileName = text + ".cpfl";
							returnStatus = UnZipIt(fullSourceFileName, SettingsLibDirectory.GetLibraryFolder(true), importFileCount);
                            // The callback runs after the library stage whatever status UnZipIt
                            // returned.
                            SettingsLibraryUpdateNotify?.Invoke();
                        }
					}
				}
				else
				{
					returnStatus = ReturnStatus.Failure;
				}
			}
			catch (SystemException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
				returnStatus = ReturnStatus.Failure;
			}
			finally
			{
				_myBackgroundWorker.ReportProgress(100);
				Thread.Sleep(1);
				e.Result = returnStatus;
			}
		}

		/// <summary>
		/// Extracts every entry into a new random temp folder, then installs the result according
		/// to importType. Success is returned only after installation and cleanup. An IO error
		/// returns USBDevReadError and any other SystemException returns Failure; in both cases a
		/// non-empty backup of the old destination is moved back into place.
		/// </summary>
		private ReturnStatus UnZipIt(string fullSourceFileName, string destinationPath, int totalNoFiles = 0, ImportType importType = ImportType.Directory)
		{
			ReturnStatus result = ReturnStatus.Failure;
			string text = null;
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(Environment.SystemDirectory);
				string text2 = Path.Combine(directoryInfo.Root.ToString(), EcoProp.GalritraTempFolder);
				if (!Directory.Exists(text2))
				{
					Directory.CreateDirectory(text2);
				}
				string text3 = Path.Combine(text2, Path.GetRandomFileName());
				Directory.CreateDirectory(text3);
				using (ZipFile zipFile = ZipFile.Read(fullSourceFileName))
				{
					string path = null;
					if (totalNoFiles == 0)
					{
						totalNoFiles = zipFile.Count;
					}
					// With 20 files in total each entry adds 5%. The value is reported before the
					// counter increments, so the first entry reports 0.
					double num = 100.0 / (double)totalNoFiles;
					for (int i = 0; i < zipFile.Count && !_myBackgroundWorker.CancellationPending ; i++)
					{
						// Throws InvalidDataException for an entry whose path resolves outside the
						// temp folder; the SystemException catch then turns it into Failure.
						EntryTargetPath(text3, zipFile[i].FileName);
						zipFile[i].Extract(text3);
						path = zipFile[i].FileName;
						_myBackgroundWorker.ReportProgress((int)(num * (double)_importFileCount++));
						Thread.Sleep(1);
					}
					// A cancelled import discards the partial set and leaves the destination as it is.
					if (_myBackgroundWorker.CancellationPending)
					{
						Directory.Delete(text3, recursive: true);
						return ReturnStatus.Failure;
					}
					text = Path.Combine(text2, Path.GetRandomFileName());
					switch (importType)
					{
					// SingleFile installs only the last entry extracted (path), replacing the file
					// at destinationPath.
					case ImportType.SingleFile:
						if (File.Exists(destinationPath))
						{
							File.Delete(destinationPath);
						}
						File.Move(Path.Combine(text3, path), destinationPath);
						break;
					// Directory mode moves the old destination aside to the backup name, then puts
					// the whole extracted folder in its place.
					case ImportType.Directory:
						if (Directory.Exists(destinationPath))
						{
							Directory.Move(destinationPath, text);
						}
						Directory.Move(text3, destinationPath);
						break;
					// ProjectSettingsFiles copies only top-level files over existing ones, so
					// files already in the destination that the archive lacks are kept.
					case ImportType.ProjectSettingsFiles:
						foreach (string item in Directory.EnumerateFiles(text3))
						{
							string text4 = Path.Combine(destinationPath, Path.GetFileName(item));
							File.Copy(item, text4, overwrite: true);
						}
						break;
					}
					if (Directory.Exists(text))
					{
						Directory.Delete(text, recursive: true);
					}
					if (Directory.Exists(text3))
					{
						Directory.Delete(text3, recursive: true);
					}
					result = ReturnStatus.Success;
				}
			}
			catch (IOException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
				result = ReturnStatus.USBDevReadError;
				if (text != null && Directory.Exists(text) && Utils.ItemCount(text) > 0)
				{
					if (Directory.Exists(destinationPath))
					{
						Directory.Delete(destinationPath, recursive: true);
					}
					Directory.Move(text, destinationPath);
				}
			}
			catch (SystemException ex2)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex2), ex2.ToString()));
				if (text != null && Directory.Exists(text) && Utils.ItemCount(text) > 0)
				{
					if (Directory.Exists(destinationPath))
					{
						Directory.Delete(destinationPath, recursive: true);
					}
					Directory.Move(text, destinationPath);
				}
			}
			finally
			{
				if (text != null && Directory.Exists(text))
				{
					Directory.Delete( text );
				}
			}
			return result;
		}

		/// <summary>
		/// The root gets exactly one trailing separator, so "C:\t\abc" is not taken as a prefix of
		/// "C:\t\abcd\x". For example, an entry named "..\x.xml" resolves above the root and
		/// throws.
		/// </summary>
		private static string EntryTargetPath(string baseFolder, string entryName)
		{
			string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string target = Path.GetFullPath(Path.Combine(root, entryName));
			if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidDataException("Archive entry '" + entryName + "' lies outside the extraction folder.");
			}
			return target;
		}

		/// <summary>
		/// Adds up the entries of each selected archive that exists, giving the total used for
		/// progress across one import. The settings archive is not opened; it counts as the number
		/// of known settings file names, plus one if a .cpfr file is present.
		/// </summary>
		private int CountProjectImportFiles(string filenameStem, bool importProject, bool settingsLibraryFlag, bool projectSettingsFlag, bool userDefLayersFlag)
		{
			int num = 0;
			if (importProject)
			{
				string text;
				if (File.Exists( text = filenameStem + ".cpf" ))
				{
					using (ZipFile zipFile = ZipFile.Read(text))
					{
						num += zipFile.Count;
					}
				}
			}
			if (settingsLibraryFlag)
			{
				string text2;
				if (File.Exists( text2 = filenameStem + ".cpfl" ))
				{
					using (ZipFile zipFile2 = ZipFile.Read(text2))
					{
						num += zipFile2.Count;
					}
				}
			}
			if (projectSettingsFlag)
			{
				string text3;
				if (File.Exists( text3 = filenameStem + ".cpfu" ))
				{
					num += UserSettingsFolder.ListOfFileNames.Count;
					if (File.Exists( text3 = filenameStem + ".cpfr" ))
					{
						num++;
					}
				}
			}
			if (userDefLayersFlag)
			{
				string text4;
				if (File.Exists( text4 = filenameStem + ".cpfd" ))
				{
					using (ZipFile zipFile3 = ZipFile.Read(text4))
					{
						num += zipFile3.Count;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Counts each entry added to the zip. For example, 10 of 40 reports 25%, and 39 of 40 is
		/// capped at 95%, which leaves 100% for the finally block in ExportIt. A planned total of 0
		/// reports 100% right away.
		/// </summary>
		private void zipProgress(object sender, AddProgressEventArgs e)
		{
			switch (e.EventType)
			{
			case ZipProgressEventType.Adding_AfterAddEntry:
			{
				_numEntriesAdded++;
				int val;
				if (_totalItemsToExport > 0)
				{
					val = (int)((float)_numEntriesAdded / (float)_totalItemsToExport * 100.0);
					val = Math.Min(val, 95);
				}
				else
				{
					val = 100;
				}
				_myBackgroundWorker.ReportProgress(val);
				break;
			}
			}
		}

		/// <summary>
		/// Renames the main archive and, for a project, each existing sidecar from oldName to
		/// newName. Errors are logged and swallowed, so any renames done before a failure stay in
		/// place.
		/// </summary>
		public static void RenameUsbFiles(string oldName, string newName, ObjectTypes ObjectType, string UsbDriveLetter)
		{
			try
			{
				string path = Path.Combine(UsbDriveLetter + ":\\", "GalritraExports", oldName);
				string path2 = Path.Combine(UsbDriveLetter + ":\\", "GalritraExports", newName);
				string path3 = path + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
				string path4 = path2 + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
				if (File.Exists(path3))
				{
					File.Move(path3, path4);
				}
				if (ObjectType == ObjectTypes.Project)
				{
					path3 = path + ".cpfu";
					if (File.Exists(path3))
					{
						string path5 = path2 + ".cpfu";
						File.Move(path3, path5);
					}
					path3 = path + ".cpfs";
					if (File.Exists(path3))
					{
						string path6 = path2 + ".cpfs";
						File.Move(path3, path6);
					}
					path3 = path + ".cpfd";
					if (File.Exists(path3))
					{
						string path7 = path2 + ".cpfd";
						File.Move(path3, path7);
					}
					path3 = path + ".cpfl";
					if (File.Exists(path3))
					{
						string path8 = path2 + ".cpfl";
						File.Move(path3, path8);
					}
					path3 = path + ".cpfr";
					if (File.Exists(path3))
					{
						string path9 = path2 + ".cpfr";
						File.Move(path3, path9);
					}
				}
				else
				{
					// A show archive is moved to its new name first, then the entry inside it is
					// renamed.
					ShowZipFileRename(path4, oldName, newName);
				}
			}
			catch (SystemException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}
		}

		/// <summary>
		/// Finds the first entry whose name, without extension, equals oldName. It extracts that
		/// entry to the temp folder, sets the root element's Name attribute to newName, and puts
		/// the entry back under the new name.
		/// </summary>
		private static void ShowZipFileRename(string zipFileFullName, string oldName, string newName)
		{
			string text = null;
			try
			{
				using (ZipFile zipFile = ZipFile.Read(zipFileFullName))
				{
					for (int i = 0; i < zipFile.Count; i++)
					{
						if (Path.GetFileNameWithoutExtension(zipFile[i].FileName) == oldName)
						{
							ZipEntry zipEntry = zipFile[i];
							string fileName = zipEntry.FileName;
							// Every occurrence of oldName in the entry path is replaced; with old
							// "Gig" and new "Tour", "Gig.xml" becomes "Tour.xml".
							string newName2 = zipEntry.FileName.Replace(oldName, newName);
							string tempPath = Path.GetTempPath();
							EntryTargetPath(tempPath, fileName);
							EntryTargetPath(tempPath, newName2);
							// Both entry names are checked against the temp folder before anything
							// is written there.
							zipEntry.Extract(Path.GetTempPath(), ExtractExistingFileAction.OverwriteSilently);
							zipFile.RemoveEntry(zipEntry);
							text = tempPath + "/" + newName2;
							File.Move(tempPath + "/" + fileName, text);
							XElement xElement = XElement.Load(text);
							xElement.Attribute("Name").Value = newName;
							xElement.Save(text);
							zipFile.AddFile(text, ".");
							zipFile.Save();
							break;
						}
					}
				}
			}
			catch (SystemException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}
			finally
			{
				if (text != null)
				{
					File.Delete(text);
				}
			}
		}

		/// <summary>
		/// Deletes the main archive and, for a project, every existing sidecar. A failure is logged
		/// and stops the remaining deletions.
		/// </summary>
		public static void DeleteUsbFiles(string Name, ObjectTypes ObjectType, string UsbDriveLetter)
		{
			try
			{
				string path = Path.Combine(UsbDriveLetter + ":\\", "GalritraExports", Name);
				string path2 = path + ((ObjectType == ObjectTypes.Project) ? ".cpf" : ".csf");
				if (File.Exists(path2))
				{
					File.Delete(path2);
				}
				if (ObjectType == ObjectTypes.Project)
				{
					path2 = path + ".cpfu";
					if (File.Exists(path2))
					{
						File.Delete(path2);
					}
					path2 = path + ".cpfs";
					if (File.Exists(path2))
					{
						File.Delete(path2);
					}
					path2 = path + ".cpfl";
					if (File.Exists(path2))
					{
						File.Delete(path2);
					}
					path2 = path + ".cpfd";
					if (File.Exists(path2))
					{
						File.Delete(path2);
					}
					path2 = path + ".cpfr";
					if (File.Exists(path2))
					{
						File.Delete(path2);
					}
				}
			}
			catch (SystemException ex)
			{
				Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}
		}
	}
}
