/*
 * Saves and reloads the application's settings snapshots, each in its own folder: a main snapshot
 * that alternates between backup1 and backup2 subfolders, a preview snapshot, a default snapshot
 * and two user slots. Each Save method starts a background task that takes thisLock and then
 * AutomationCtrlObj.LockOutSaveSnapshot, asks the automation controller's StoreCue to write the
 * cue, and then writes a small completion marker file into the folder. Each Load method holds
 * CentreSurfaceDm.CueListLock, points EcoProp.CurrentCueLocation at a snapshot folder, recalls the
 * cue through the data model with CueMaster's cache cleared before and after, and restores the
 * earlier location in finally. _snapShotTask holds only the newest save task, and IsComplete and
 * the power-down path read it.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Galritra.Data;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

namespace Etype_CentreSurface
{
    internal class AutoSnapshots
    {
        // Filename for snapshot completion marker
        private const string STR_SnapShotCompleteFile = "PwrDwnCompleted.cad";
        /// <summary>
        /// Marker name for the preview folder; CreateDefaultCompletionfile writes this same name
        /// into the default folder.
        /// </summary>
        private const string STR_PreviewSnapShotCompleteFile = "PVRCompleted.cad";
        private const string STR_User1SnapShotCompleteFile = "USER1Completed.cad";
        private const string STR_User2SnapShotCompleteFile = "USER2Completed.cad";

        /// <summary>
        /// Without PowerDownFlag the save runs only while EnableAutoSave is true. With it, the
        /// enable flag is ignored, but the call returns at once if the previous save task has not
        /// finished, so a power-down never queues a second save behind one that is running. In both
        /// cases the method returns before the snapshot is written, and IsComplete reports when the
        /// task is done.
        /// </summary>
        public static void SaveSnapshot(AutomationCtrlObj myAutomationController, bool PowerDownFlag = false)
        {

            if (!PowerDownFlag)
            {
                lock (EnableLock)
                {
                    if (!EnableAutoSave) return;
                }
            }
            else
            {
                if (_snapShotTask != null && !_snapShotTask.IsCompleted) return;
            }


            // Assigning _snapShotTask means IsComplete follows only this newest task. Saves
            // started close together still write one at a time, because every save task body takes
            // thisLock first.
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    // The counter is incremented inside thisLock, so each run gets a distinct
                    // number. A pool thread is named only once, e.g. "AutoBack_1".
                    ++BackupCounter;
                    if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "AutoBack_" + BackupCounter;
                    Logger.Write(string.Format("Running AutoBackup {0}",
                        BackupCounter));
                    // When the increment lands on UInt32.MaxValue (4294967295), the counter goes
                    // back to 1. The next run then logs 2, and the increment never wraps to 0.
                    if (BackupCounter == UInt32.MaxValue)
                    {
                        Logger.Write(string.Format("Resetting AutoBackup Counter to 1"));
                        BackupCounter = 1;

                    }
                    // Auto saves run at below-normal priority. Power-down saves keep the thread's
                    // current priority.
                    if (!PowerDownFlag) Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

                    // The location and the SaveCueEntry flag are read once, here, inside the task,
                    // and these values are what StoreCue receives. StoreCue gets the configured
                    // location as it is stored, while the marker path is worked out separately by
                    // GetSnapShotFolder.
                    string SnapShotFolder = EcoProp.SnapShotLocation.Clone() as string;
                    bool SaveCueEntry = EcoProp.SaveCueEntry;

                    // Every save task takes thisLock first and then LockOutSaveSnapshot. The
                    // marker is written only after StoreCue returns, so if StoreCue throws, no
                    // marker is written and the task ends faulted.
                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        // SaveCueEntry is passed by ref to a local copy, so any change StoreCue
                        // makes to it is not written back to EcoProp.
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.SnapShot, SnapShotFolder,
                            ref SaveCueEntry);

                        CreateCompletionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Unlike SaveSnapshot, this save has no enable check and no in-progress check. It always
        /// starts a new task, which waits on thisLock behind any save already running.
        /// </summary>
        public static void SavePreviewSnapshot(AutomationCtrlObj myAutomationController)
        {

            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "PreviewModeSnapshot";
                    Logger.Write(string.Format("Running PreviewModeSnapshot"));
                    
                    string SnapShotFolder = EcoProp.PreViewSnapShotLocation.Clone() as string;
                    bool SaveCueEntry = EcoProp.SaveCueEntry;

                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.PreviewModeSnapShot, SnapShotFolder,
                            ref SaveCueEntry);

                        CreatePreviewCompletionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Exceptions from the recall are logged and swallowed, so the caller gets no sign of
        /// failure. The finally block puts CurrentCueLocation back even then, so the redirect lasts
        /// only for the duration of the recall.
        /// </summary>
        public static void LoadPreviewSnapShot(CentreSurfaceDm DM)
        {
            string CurrentCueLocation = EcoProp.CurrentCueLocation;
            try
            {

                lock (CentreSurfaceDm.CueListLock)
                {
                    EcoProp.CurrentCueLocation = GetPreviewSnapShotFolder();
                    
                    CueMaster.ClearCache();
                    DM.RecallCue(EcoProp.CurrentCueLocation, 2UL, 0, 0, null, null);
                    CueMaster.ClearCache();
                    Logger.Write("Settings PreView snapshot reloaded");
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadSnapShot: {0}", e.Message));
            }
            finally
            {
                EcoProp.CurrentCueLocation = CurrentCueLocation;
            }
        }

        /// <summary>
        /// Writes to the default location, passes the PreviewModeSnapShot save type to StoreCue,
        /// and uses CreateDefaultCompletionfile for its marker.
        /// </summary>
        public static void SaveDefaultSnapshot(AutomationCtrlObj myAutomationController)
        {

            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "DefaultModeSnapshot";
                    Logger.Write(string.Format("Running DefaultModeSnapshot"));

                    string SnapShotFolder = EcoProp.DefaultSnapShotLocation.Clone() as string;
                    bool SaveCueEntry = EcoProp.SaveCueEntry;

                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.PreviewModeSnapShot, SnapShotFolder,
                            ref SaveCueEntry);

                        CreateDefaultCompletionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Checks only that the user 1 folder exists, not that its completion marker is there. A
        /// folder left by a save that never finished still returns true.
        /// </summary>
        public static bool TestUser1Snapshot()
        {
            bool Result = false;

            if (Directory.Exists(GetUser1SnapShotFolder())) Result = true; 

            return Result;
        }
        public static bool TestUser2Snapshot()
        {
            bool Result = false;

            if (Directory.Exists(GetUser2SnapShotFolder())) Result = true;

            return Result;
        }

        /// <summary>
        /// With DeleteOld, the whole folder tree is removed first. Directory.Delete throws if the
        /// folder is absent, which faults the task before StoreCue runs; IsComplete then reports
        /// true, because a faulted task counts as completed.
        /// </summary>
        public static void SaveUser1Snapshot(AutomationCtrlObj myAutomationController, bool DeleteOld = false)
        {
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "User1ModeSnapshot";
                    Logger.Write(string.Format("Running User1ModeSnapshot"));

                    string SnapShotFolder = GetUser1SnapShotFolder();

                    if (DeleteOld) Directory.Delete(SnapShotFolder, true);
                    bool SaveCueEntry = EcoProp.SaveCueEntry;

                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.User1ModeSnapShot, SnapShotFolder,
                            ref SaveCueEntry);

                        CreateUser1Completionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Same flow as SaveUser1Snapshot, but it uses the user 2 folder, save type and marker, and
        /// a missing folder with DeleteOld faults the task in the same way.
        /// </summary>
        public static void SaveUser2Snapshot(AutomationCtrlObj myAutomationController, bool DeleteOld = false)
        {
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "User2ModeSnapshot";
                    Logger.Write(string.Format("Running User2ModeSnapshot"));

                    string SnapShotFolder = GetUser2SnapShotFolder();

                    if (DeleteOld) Directory.Delete(SnapShotFolder, true);
                    bool SaveCueEntry = EcoProp.SaveCueEntry;

                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.User2ModeSnapShot, SnapShotFolder,
                            ref SaveCueEntry);

                        CreateUser2Completionfile();
                    }
                }
            });
        }

        public static void LoadDefaultSnapShot(CentreSurfaceDm DM)
        {

            string CurrentCueLocation = EcoProp.CurrentCueLocation.Clone() as string;
            try
            {

                lock (CentreSurfaceDm.CueListLock)
                {
                    EcoProp.CurrentCueLocation = GetDefaultSnapShotFolder();

                    CueMaster.ClearCache();
                    DM.RecallCue(EcoProp.CurrentCueLocation, 2UL, 0, 0, null, null);
                    CueMaster.ClearCache();
                    Logger.Write("Settings PreView snapshot reloaded");
                }

            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadSnapShot: {0}", e.Message));
            }
            finally
            {
                EcoProp.CurrentCueLocation = CurrentCueLocation;
            }
        }

        /// <summary>
        /// The user folders sit on the system drive rather than under Documents; see
        /// GetUser1SnapShotFolder.
        /// </summary>
        public static void LoadUser1SnapShot(CentreSurfaceDm DM)
        {
            string CurrentCueLocation = EcoProp.CurrentCueLocation;
            try
            {

                lock (CentreSurfaceDm.CueListLock)
                {
                    EcoProp.CurrentCueLocation = GetUser1SnapShotFolder();

                    CueMaster.ClearCache();
                    DM.RecallCue(EcoProp.CurrentCueLocation, 2UL, 0, 0, null, null);
                    CueMaster.ClearCache();
                    Logger.Write("Settings LoadUser1SnapShot snapshot reloaded");
                }

            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadUser1SnapShot: {0}", e.Message));
            }
            finally
            {
                EcoProp.CurrentCueLocation = CurrentCueLocation;
            }
        }

        public static void LoadUser2SnapShot(CentreSurfaceDm DM)
        {
            string CurrentCueLocation = EcoProp.CurrentCueLocation;
            try
            {

                lock (CentreSurfaceDm.CueListLock)
                {
                    EcoProp.CurrentCueLocation = GetUser2SnapShotFolder();

                    CueMaster.ClearCache();
                    DM.RecallCue(EcoProp.CurrentCueLocation, 2UL, 0, 0, null, null);
                    CueMaster.ClearCache();
                    Logger.Write("Settings LoadUser2SnapShot snapshot reloaded");
                }

            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadUser2SnapShot: {0}", e.Message));
            }
            finally
            {
                EcoProp.CurrentCueLocation = CurrentCueLocation;
            }
        }

        public static bool EnableAutoSave
        {
            // Starts false, so non-power-down saves are skipped until something sets this to true.
            get { lock(EnableLock) { return _enabledFlag; } }
            set { lock(EnableLock) _enabledFlag = value; }
        }

        public static bool IsComplete
        {
            // True when no save has started yet, or when the latest one has ended, whether it
            // succeeded or faulted. Earlier tasks that _snapShotTask no longer points to are not
            // checked.
            get { return (_snapShotTask == null) || (_snapShotTask.IsCompleted); }
        }

        // Test for the presence of a snapshot.
        public static bool CheckForSnapShot(out DateTime TimeStamp)
        {
            // Looks for the main marker in the folder that GetSnapShotFolder picks and returns its
            // last-write time. If the marker is absent, or any exception occurs, the result is
            // false and TimeStamp stays DateTime.MinValue.
            string Path = "";
            bool Result = false;
            TimeStamp = DateTime.MinValue;
            try
            {
                Path = GetSnapShotFolder() + STR_SnapShotCompleteFile;
                if (File.Exists(Path))
                {
                    TimeStamp = File.GetLastWriteTime(Path);
                    Result = true;
                }
            }
            catch
            {
                Logger.Write(string.Format("CheckForSnapShot failed, path = {0}", Path));
            }
            return Result;
        }

        // Load settings snapshot.
        public static void LoadSnapShot(CentreSurfaceDm DM)
        {
            // Recalls from the same folder that CheckForSnapShot inspects, so a true result there
            // means the marker sits in the folder this method loads.
            string CurrentCueLocation = EcoProp.CurrentCueLocation;

            try
            {

                lock (CentreSurfaceDm.CueListLock)
                {
                    EcoProp.CurrentCueLocation = GetSnapShotFolder();

                    CueMaster.ClearCache();
                    DM.RecallCue(EcoProp.CurrentCueLocation, 1UL, 0, 0, null, null);
                    CueMaster.ClearCache();
                    Logger.Write("Settings snapshot reloaded");
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadSnapShot: {0}", e.Message));
            }
            finally
            {
                EcoProp.CurrentCueLocation = CurrentCueLocation;
            }
        }

        // Create completion file marker.
        private static void CreateCompletionfile()
        {
            // File.Create overwrites an existing marker, so the last-write time moves forward with
            // each completed save; CheckForSnapShot returns that time. A failure here is only
            // logged, and the snapshot that was just stored is left as it is.
            string Path = "";

            try
            {
                Path = GetSnapShotFolder() + STR_SnapShotCompleteFile;
                FileStream f = File.Create(Path);
                f.WriteByte(119);
                f.Close();
            }
            catch
            {
                Logger.Write(string.Format("CreateCompletionfile failed, path = {0}", Path));
            }
        }
        private static void CreatePreviewCompletionfile()
        {
            string Path = "";

            try
            {
                Path = GetPreviewSnapShotFolder() + STR_PreviewSnapShotCompleteFile;
                FileStream f = File.Create(Path);
                f.WriteByte(119);
                f.Close();
            }
            catch
            {
                Logger.Write(string.Format("Preview failed, path = {0}", Path));
            }
        }

        private static void CreateDefaultCompletionfile()
        {
            string Path = "";

            try
            {
                Path = GetDefaultSnapShotFolder() + STR_PreviewSnapShotCompleteFile;
                FileStream f = File.Create(Path);
                f.WriteByte(119);
                f.Close();
            }
            catch
            {
                Logger.Write(string.Format("Default failed, path = {0}", Path));
            }
        }

        private static void CreateUser1Completionfile()
        {
            string Path = "";

            try
            {
                Path = GetUser1SnapShotFolder() + STR_User1SnapShotCompleteFile;
                FileStream f = File.Create(Path);
                f.WriteByte(119);
                f.Close();
            }
            catch
            {
                Logger.Write(string.Format("user1 failed, path = {0}", Path));
            }
        }

        private static void CreateUser2Completionfile()
        {
            string Path = "";

            try
            {
                Path = GetUser2SnapShotFolder() + STR_User2SnapShotCompleteFile;
                FileStream f = File.Create(Path);
                f.WriteByte(119);
                f.Close();
            }
            catch
            {
                Logger.Write(string.Format("user1 failed, path = {0}", Path));
            }
        }

        // Support functions.
        private static string GetSnapShotFolder()
        {
            // Setup bundle folder.
            // Determine current backup number.
            // If backup1 then use second folder else use first.

            string BackupFolder = (EcoProp.BackUpPresent == "backup1") ? "backup2" : "backup1";
            // Picks the folder opposite the one in EcoProp.BackUpPresent, and any value other than
            // "backup1", including null, gives backup1. For example, a location of "Snap" with
            // "backup1" present gives Documents\Snap\backup2\. Trimming and then appending one
            // backslash guarantees exactly one trailing separator, so a file name can be appended
            // directly. If the location is rooted, Path.Combine drops the Documents part.
            return (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), EcoProp.SnapShotLocation, BackupFolder).TrimEnd('\\') + "\\");
        }

        private static string GetPreviewSnapShotFolder()
        {
            // The empty last argument adds nothing to the path; the trailing separator comes from
            // the trim and append.
            return (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), EcoProp.PreViewSnapShotLocation, "").TrimEnd('\\') + "\\");
        }

        private static string GetUser1SnapShotFolder()
        {
            // User folders sit on the drive that holds the system directory. With a system
            // directory of C:\Windows\System32 the root is C:\, so a location of "U1" gives
            // C:\U1\.
            DirectoryInfo diUserRoot = new DirectoryInfo(Environment.SystemDirectory);

            return (Path.Combine(diUserRoot.Root.Name, EcoProp.User1SnapShotLocation, "").TrimEnd('\\') + "\\");
        }

        private static string GetUser2SnapShotFolder()
        {
            DirectoryInfo diUserRoot = new DirectoryInfo(Environment.SystemDirectory);

            return (Path.Combine(diUserRoot.Root.Name, EcoProp.User2SnapShotLocation, "").TrimEnd('\\') + "\\");
        }

        private static string GetDefaultSnapShotFolder()
        {
            return (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), EcoProp.DefaultSnapShotLocation, "").TrimEnd('\\') + "\\");
        }
    

        // private data
        private static Task _snapShotTask = null;
        /// <summary>
        /// Read and changed only inside thisLock.
        /// </summary>
        private static uint BackupCounter = 0;
        private static bool _enabledFlag = false;

        /// <summary>
        /// thisLock makes save tasks run one at a time; EnableLock guards _enabledFlag.
        /// </summary>
        private static object thisLock = new object();
        private static object EnableLock = new object();
    }
}
