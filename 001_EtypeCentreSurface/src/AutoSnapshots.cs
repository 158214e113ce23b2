/*
 * Saves and restores snapshots of cue state in several slots (power-down or auto, preview,
 * default, user 1 and user 2), in folders built from LorroFen.EcoProp settings. Each save runs on
 * a Task.Run background task. The task takes thisLock and then
 * AutomationCtrlObj.LockOutSaveSnapshot, has the automation controller StoreCue into the slot's
 * location, and then writes a one-byte marker file into the slot folder. Each load runs on the
 * calling thread: it points EcoProp.CurrentCueLocation at the slot folder, clears the CueMaster
 * cache, recalls the cue through CentreSurfaceDm under CueListLock, clears the cache again, and
 * restores the previous location in a finally block. CheckForSnapShot looks for the power-down
 * marker, and IsComplete reads _snapShotTask, which holds whichever save task was started last.
 */
namespace Etype_CentreSurface
{
    using System;
    using System.Threading.Tasks;
    using System.Threading;
    using System.IO;

    using Galritra.Objects;
    using Galritra.Data;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    using LorroFen;
    using SharedResources;

    /// <summary>
    /// All members are static, so every field here is shared by all callers and all background save
    /// tasks.
    /// </summary>
    class AutoSnapshots
    {
        /// <summary>
        /// These are the marker file names written after a store finishes. CheckForSnapShot tests
        /// for the power-down marker, and that file's last write time becomes the snapshot time
        /// stamp.
        /// </summary>
        private const string STR_SnapShotCompleteFile = @"PwrDwnCompleted.cad";
        private const string STR_PreviewSnapShotCompleteFile = @"PVRCompleted.cad";
        private const string STR_User1SnapShotCompleteFile = @"USER1Completed.cad";
        private const string STR_User2SnapShotCompleteFile = @"USER2Completed.cad";
        /// <summary>
        /// Holds the most recently started task from any save method. Each save replaces it, so
        /// IsComplete and the power-down guard only ever see the latest one.
        /// </summary>
        private static Task _snapShotTask = null;
        /// <summary>
        /// Counts SaveSnapshot runs and is used only in thread names and log text. It is changed
        /// only inside thisLock.
        /// </summary>
        private static uint BackupCounter = 0;
        private static bool _enabledFlag = false;
        /// <summary>
        /// Every save task holds this lock for its whole run, so saves to different slots run one
        /// at a time, in whatever order they acquire it.
        /// </summary>
        private static object thisLock = new Object();
        /// <summary>
        /// Guards _enabledFlag. SaveSnapshot also takes it around its EnableAutoSave read, and the
        /// nested lock is allowed because Monitor locks are re-entrant on the same thread.
        /// </summary>
        private static object EnableLock = new Object();

        #region Snapshot Interface

        /// <summary>
        /// Starts an auto or power-down save of the snapshot slot and returns at once without
        /// waiting. Without PowerDownFlag the call is dropped while EnableAutoSave is false, but a
        /// running save never blocks it. With PowerDownFlag the enable setting is ignored, and the
        /// call is dropped only while the last started task is still running.
        /// </summary>
        public static void SaveSnapshot(AutomationCtrlObj myAutomationController, bool PowerDownFlag = false)
        {
            if (PowerDownFlag == false)
            {
                lock (EnableLock)
                {
                    if (EnableAutoSave == false)
                        return;
                }
            }
            else
            {
                if (_snapShotTask != null)
                {
                    if (_snapShotTask.IsCompleted == false) 
                    {
                        return;
                    }
                }
            }
            // The task queues on thisLock, so an auto save started while another save is running
            // waits for it rather than overlapping it.
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    ++BackupCounter;
                    // Pool threads are reused and a managed thread name can be set only once, so a
                    // reused thread keeps the name from its first run.
                    if (Thread.CurrentThread.Name == null)
                        Thread.CurrentThread.Name = "AutoBack_" + BackupCounter;
                    Logger.Write(string.Format("Running AutoBackup {0}", BackupCounter));
                    // The counter wraps before it can overflow. At 4294967294 the increment gives
                    // UInt32.MaxValue and that run is logged with it; the counter then becomes 1,
                    // and the next run logs 2.
                    if (BackupCounter == UInt32.MaxValue)
                    {
                        Logger.Write(string.Format("Resetting AutoBackup Counter to 1"));
                        BackupCounter = 1;
                    }
                    // Only routine auto saves get a lower priority; a power-down save keeps the
                    // thread's current priority.
                    if (PowerDownFlag == false)
                        Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                    String sharedFileName = LorroFen.EcoProp.SnapShotLocation.Clone() as string;
                    // StoreCue takes this by ref, but any value it writes back lands only in this
                    // local and never reaches EcoProp.
                    Boolean SaveCue = LorroFen.EcoProp.SaveCueEntry;
                    // The marker is written inside the same lock as the store, after StoreCue
                    // returns. If StoreCue throws, the exception stays in the task and no marker
                    // is written.
                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.SnapShot, sharedFileName, ref SaveCue);
                        CreateCompletionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Saves the preview slot in the background. Unlike SaveSnapshot, it ignores EnableAutoSave
        /// and any running task, and relies on thisLock to queue behind other saves.
        /// </summary>
        public static void SavePreviewSnapshot(AutomationCtrlObj myAutomationController)
        {
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null)
                        Thread.CurrentThread.Name = "PreviewModeSnapshot";
                    Logger.Write(string.Format("Running PreviewModeSnapshot"));
                    String sharedFileName = LorroFen.EcoProp.PreViewSnapShotLocation.Clone() as string;
                    Boolean SaveCue = LorroFen.EcoProp.SaveCueEntry;
                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.PreviewSnapShot, sharedFileName, ref SaveCue);
                        //stop cues from reloding if preview is left on when opening 
                        CreatePreviewCompletionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Restores the preview snapshot on the calling thread. Any exception is only logged, so
        /// the caller cannot tell success from failure.
        /// </summary>
        public static void LoadPreviewSnapShot(CentreSurfaceDm DM)
        {
            // Saved before any change so the finally block can put back whichever cue location was
            // active, even when the recall throws.
            String savedCurrent = LorroFen.EcoProp.CurrentCueLocation;  // store

            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {

                    // The shared current location points at the preview folder only while the
                    // recall runs. It is passed to RecallCue and restored in finally.
                    LorroFen.EcoProp.CurrentCueLocation = GetPreviewSnapShotFolder();

                    // always start load with cleared cache
                    CueMaster.ClearCache();  // clear cache

                    //Fake a cue recall to get the data
                    //It is also easier to use RecallCue over LoadCue, as it saves the cue sent to the device
                    //while LoadCue will not save the devcie cue (as loading doesnt change state at that point)
                    DM.RecallCue(LorroFen.EcoProp.CurrentCueLocation, (uint)GalritraCueStatus.GalritraCueStatusPreviewMode,
                        0, 0,null);
                    CueMaster.ClearCache();  // clear cache again and prepare for re-loading
                    Logger.Write(string.Format("Settings PreView snapshot reloaded"));
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadSnapShot: {0}", e.Message));
            }
            finally
            {
                LorroFen.EcoProp.CurrentCueLocation = savedCurrent;  // and restore
            }

        }

        /// <summary>
        /// Saves the default slot in the background. It uses the same save type as the preview
        /// slot, and its marker helper writes the preview marker name into the default folder.
        /// </summary>
        public static void SaveDefaultSnapshot(AutomationCtrlObj myAutomationController)
        {
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null)
                        Thread.CurrentThread.Name = "DefaultModeSnapshot";
                    Logger.Write(string.Format("Running DefaultModeSnapshot"));
                    String sharedFileName = LorroFen.EcoProp.DefaultSnapShotLocation.Clone() as string;
                    Boolean SaveCue = LorroFen.EcoProp.SaveCueEntry;
                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.PreviewSnapShot, sharedFileName, ref SaveCue);
                        CreateDefaultCompletionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Reports a user 1 snapshot as present whenever its folder exists, whether or not the
        /// marker file is there.
        /// </summary>
        public static bool TestUser1Snapshot()
        {
            Boolean flag = false;
            string snapshotLocation = GetUser1SnapShotFolder();
            if (Directory.Exists(snapshotLocation))
            {
                flag = true;
            }

            return flag;
        }

        public static bool TestUser2Snapshot()
        {
            Boolean flag = false;
            string snapshotLocation = GetUser2SnapShotFolder();
            if (Directory.Exists(snapshotLocation))
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Saves the user 1 slot in the background into the folder from GetUser1SnapShotFolder.
        /// With DeleteOld the whole folder tree is removed first. If the folder does not exist,
        /// Directory.Delete throws DirectoryNotFoundException, the task faults and nothing is
        /// stored.
        /// </summary>
        public static void SaveUser1Snapshot(AutomationCtrlObj myAutomationController, Boolean DeleteOld = false)
        {
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null)
                        Thread.CurrentThread.Name = "User1ModeSnapshot";
                    Logger.Write(string.Format("Running User1ModeSnapshot"));
                    String sharedFileName = GetUser1SnapShotFolder();
                    if (DeleteOld)
                    {
                        Directory.Delete(sharedFileName, true);
                    }
                    Boolean SaveCue = LorroFen.EcoProp.SaveCueEntry;
                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.User1SnapShot, sharedFileName, ref SaveCue);
                        CreateUser1Completionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Follows the same flow as SaveUser1Snapshot, using the user 2 folder and marker.
        /// </summary>
        public static void SaveUser2Snapshot(AutomationCtrlObj myAutomationController, Boolean DeleteOld = false)
        {
            _snapShotTask = Task.Run(() =>
            {
                lock (thisLock)
                {
                    if (Thread.CurrentThread.Name == null)
                        Thread.CurrentThread.Name = "User2ModeSnapshot";
                    Logger.Write(string.Format("Running User2ModeSnapshot"));
                    String sharedFileName = GetUser2SnapShotFolder();
                    if (DeleteOld)
                    {
                        Directory.Delete(sharedFileName, true);
                    }
                    Boolean SaveCue = LorroFen.EcoProp.SaveCueEntry;
                    lock (AutomationCtrlObj.LockOutSaveSnapshot)
                    {
                        myAutomationController.StoreCue(StaticCueData.CueSaveType.User2SnapShot, sharedFileName, ref SaveCue);
                        CreateUser2Completionfile();
                    }
                }
            });
        }

        /// <summary>
        /// Follows the same load sequence as LoadPreviewSnapShot, but reads from the default
        /// folder; it also recalls with the preview-mode status.
        /// </summary>
        public static void LoadDefaultSnapShot(CentreSurfaceDm DM)
        {
            String savedCurrent = LorroFen.EcoProp.CurrentCueLocation.Clone() as string;  // store

            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    LorroFen.EcoProp.CurrentCueLocation = GetDefaultSnapShotFolder();

                    // always start load with cleared cache
                    CueMaster.ClearCache();  // clear cache

                    DM.RecallCue(LorroFen.EcoProp.CurrentCueLocation, (uint)GalritraCueStatus.GalritraCueStatusPreviewMode,
                        0, 0, null);
                    CueMaster.ClearCache();  // clear cache again and prepare for re-loading
                    Logger.Write(string.Format("Settings PreView snapshot reloaded"));
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadSnapShot: {0}", e.Message));
            }
            finally
            {
                LorroFen.EcoProp.CurrentCueLocation = savedCurrent;  // and restore
            }
        }

        /// <summary>
        /// Loads the user 1 folder with the preview-mode status. The previous current location is
        /// restored afterwards whether or not the recall succeeds.
        /// </summary>
        public static void LoadUser1SnapShot(CentreSurfaceDm DM)
        {
            String savedCurrent = LorroFen.EcoProp.CurrentCueLocation;  // store

            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {

                    LorroFen.EcoProp.CurrentCueLocation = GetUser1SnapShotFolder();

                    // always start load with cleared cache
                    CueMaster.ClearCache();  // clear cache

                    DM.RecallCue(LorroFen.EcoProp.CurrentCueLocation, (uint)GalritraCueStatus.GalritraCueStatusPreviewMode,
                        0, 0, null);
                    CueMaster.ClearCache();  // clear cache again and prepare for re-loading
                    Logger.Write(string.Format("Settings LoadUser1SnapShot snapshot reloaded"));
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadUser1SnapShot: {0}", e.Message));
            }
            finally
            {
                LorroFen.EcoProp.CurrentCueLocation = savedCurrent;  // and restore
            }
        }

        /// <summary>
        /// User 2 counterpart of LoadUser1SnapShot, with the same locking, cache clearing and
        /// restore.
        /// </summary>
        public static void LoadUser2SnapShot(CentreSurfaceDm DM)
        {
            String savedCurrent = LorroFen.EcoProp.CurrentCueLocation;  // store

            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {

                    LorroFen.EcoProp.CurrentCueLocation = GetUser2SnapShotFolder();

                    // always start load with cleared cache
                    CueMaster.ClearCache();  // clear cache

                    DM.RecallCue(LorroFen.EcoProp.CurrentCueLocation, (uint)GalritraCueStatus.GalritraCueStatusPreviewMode,
                        0, 0, null);
                    CueMaster.ClearCache();  // clear cache again and prepare for re-loading
                    Logger.Write(string.Format("Settings LoadUser2SnapShot snapshot reloaded"));
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadUser2SnapShot: {0}", e.Message));
            }
            finally
            {
                LorroFen.EcoProp.CurrentCueLocation = savedCurrent;  // and restore
            }
        }

        /// <summary>
        /// Read and written under EnableLock. Of the save methods, only SaveSnapshot without
        /// PowerDownFlag checks it.
        /// </summary>
        public static Boolean EnableAutoSave
        {
            get { lock (EnableLock) {return _enabledFlag;} }
            set { lock (EnableLock) {_enabledFlag = value;} }
        }

        /// <summary>
        /// Returns true before any save has started. Otherwise it reflects only the most recently
        /// started task, so an earlier save still queued on thisLock may be running when this
        /// returns true.
        /// </summary>
        public static Boolean IsComplete
        {
            get 
            {
                if (_snapShotTask != null)
                {
                    return _snapShotTask.IsCompleted;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Looks for the power-down marker in the snapshot folder chosen through BackUpPresent. If
        /// it is found, returns true with the marker's last write time in local time. Otherwise
        /// returns false with DateTime.MinValue, including when building the path or reading the
        /// file throws.
        /// </summary>
        public static Boolean CheckForSnapShot(out DateTime TimeStamp)
        {
            string path = "";
            Boolean flag = false;
            TimeStamp = DateTime.MinValue;
            try
            {
                path = GetSnapShotFolder()+STR_SnapShotCompleteFile;
                if (File.Exists(path))
                {
                    TimeStamp = File.GetLastWriteTime(path);
                    flag = true;
                }
            }
            catch
            {
                Logger.Write(string.Format("CheckForSnapShot failed, path = {0}", path));
            }
            return flag;
        }

        /// <summary>
        /// Recalls the power-down snapshot folder with the snapshot-mode status, the only load that
        /// uses that status. Failures are logged and the previous location is restored.
        /// </summary>
        public static void LoadSnapShot(CentreSurfaceDm DM)
        {
            String savedCurrent = LorroFen.EcoProp.CurrentCueLocation;  // store

            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {

                    LorroFen.EcoProp.CurrentCueLocation = GetSnapShotFolder();

                    // always start load with cleared cache
                    CueMaster.ClearCache();  // clear cache

                    DM.RecallCue(LorroFen.EcoProp.CurrentCueLocation, (uint)GalritraCueStatus.GalritraCueStatusSnapshotMode,
                        0, 0, null);
                    CueMaster.ClearCache();  // clear cache again and prepare for re-loading
                    Logger.Write(string.Format("Settings snapshot reloaded"));
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in LoadSnapShot: {0}", e.Message));
            }
            finally
            {
                LorroFen.EcoProp.CurrentCueLocation = savedCurrent;  // and restore
            }

        }
        
        #endregion

        #region helpers

        /// <summary>
        /// File.Create overwrites an existing marker, so each successful write moves its write time
        /// to the latest completed save. Errors are logged, not rethrown, so the save task still
        /// completes normally.
        /// </summary>
        private static void CreateCompletionfile()
        {
            string path = "";
            try
            {
                path = GetSnapShotFolder() + STR_SnapShotCompleteFile;
                FileStream fs = File.Create(path);
                // The single byte is the marker's content; code here reads only the file's
                // existence and write time.
                fs.WriteByte((byte)'w');
                fs.Close();
            }
            catch
            {
                Logger.Write(string.Format("CreateCompletionfile failed, path = {0}", path));
            }
        }

        private static void CreatePreviewCompletionfile()
        {
            string path = "";
            try
            {
                path = GetPreviewSnapShotFolder() + STR_PreviewSnapShotCompleteFile;
                FileStream fs = File.Create(path);
                fs.WriteByte((byte)'w');
                fs.Close();
            }
            catch
            {
                Logger.Write(string.Format("Preview failed, path = {0}", path));
            }
        }

        private static void CreateDefaultCompletionfile()
        {
            string path = "";
            try
            {
                path = GetDefaultSnapShotFolder() + STR_PreviewSnapShotCompleteFile;
                FileStream fs = File.Create(path);
                fs.WriteByte((byte)'w');
                fs.Close();
            }
            catch
            {
                Logger.Write(string.Format("Default failed, path = {0}", path));
            }
        }

        private static void CreateUser1Completionfile()
        {
            string path = "";
            try
            {
                path = GetUser1SnapShotFolder() + STR_User1SnapShotCompleteFile;
                FileStream fs = File.Create(path);
                fs.WriteByte((byte)'w');
                fs.Close();
            }
            catch
            {
                Logger.Write(string.Format("user1 failed, path = {0}", path));
            }
        }

        private static void CreateUser2Completionfile()
        {
            string path = "";
            try
            {
                path = GetUser2SnapShotFolder() + STR_User2SnapShotCompleteFile;
                FileStream fs = File.Create(path);
                fs.WriteByte((byte)'w');
                fs.Close();
            }
            catch
            {
                Logger.Write(string.Format("user1 failed, path = {0}", path));
            }
        }

        /// <summary>
        /// Builds the power-down snapshot folder under the user's Documents folder, choosing the
        /// backup subfolder that BackUpPresent does not name.
        /// </summary>
        private static String GetSnapShotFolder()
        {
            String folderString;

            // Any value other than exactly backup1, including null, selects backup1. For example,
            // with SnapShotLocation Snap and BackUpPresent backup1, the result is
            // <Documents>\Snap\backup2\.
            String invBackupFolder = LorroFen.EcoProp.BackUpPresent == "backup1" ? "backup2" : "backup1";

            folderString = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                LorroFen.EcoProp.SnapShotLocation,invBackupFolder);
            // Normalises the path to exactly one trailing backslash so callers can append a marker
            // file name directly.
            folderString = folderString.TrimEnd(new char[] { '\\' }) + "\\";
            return folderString;
        }

        /// <summary>
        /// Builds the preview slot folder under Documents. The empty third segment adds nothing,
        /// and the trailing backslash is added below.
        /// </summary>
        private static String GetPreviewSnapShotFolder()
        {
            String folderString;

            folderString = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                LorroFen.EcoProp.PreViewSnapShotLocation,"");
            folderString = folderString.TrimEnd(new char[] { '\\' }) + "\\";
            return folderString;
        }

        /// <summary>
        /// User slots sit at the root of the drive that holds the system directory. For example,
        /// with the system directory on C: and User1SnapShotLocation U1, the result is C:\U1\.
        /// </summary>
        private static String GetUser1SnapShotFolder()
        {
            String folderString;
            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);

            folderString = Path.Combine(di.Root.Name,
                LorroFen.EcoProp.User1SnapShotLocation, "");
            folderString = folderString.TrimEnd(new char[] { '\\' }) + "\\";
            return folderString;
        }

        private static String GetUser2SnapShotFolder()
        {
            String folderString;
            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);

            folderString = Path.Combine(di.Root.Name,
                LorroFen.EcoProp.User2SnapShotLocation, "");
            folderString = folderString.TrimEnd(new char[] { '\\' }) + "\\";
            return folderString;
        }

        /// <summary>
        /// Builds the default slot folder under Documents, ending in exactly one trailing
        /// backslash.
        /// </summary>
        private static String GetDefaultSnapShotFolder()
        {
            String folderString;

            folderString = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                LorroFen.EcoProp.DefaultSnapShotLocation, "");
            folderString = folderString.TrimEnd(new char[] { '\\' }) + "\\";
            return folderString;

        }
        #endregion
    }
}
