/*
 * Handles commands that reach the centre surface device as state-variable change events:
 * brightness levels, solo mode, project and show management, cue list transfer, power and shutdown
 * replies, and USB file deletion. Most string-command handlers follow one pattern: read the string
 * value of the triggering state variable, do nothing when it is empty, act on it, then write it
 * back to empty and call AutoDump. Writing empty serves as the acknowledgement, and if that write
 * raises the event again the handler finds an empty value and returns. Names arrive either as
 * plain strings or as small XML documents with named elements, while cue lists travel as XML cut
 * into byte blocks by XmlByteSplitter. Several handlers force EcoProp.ActiveOrSelectedSw to Active
 * around one call and then put the saved value back.
 */
namespace Etype_CentreSurface
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Xml.Linq;
    using Galritra;
    using Galritra.Data;
    using Galritra.Objects;
    using Galritra.Objects.StateVariablesIds;
    using MelriRa.Utils;
    using Ionic.Zip;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Surface.Presentation.Controls;
    using SharedResources;
    using LorroFen;
    using LorroFen.DataAccess;
    using System.Windows.Documents;

    using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

    #endregion Using Statements

    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region Methods

        /// <summary>
        /// One-shot trigger: any value above zero sets AutoDataReady and the switch is reset to 0,
        /// so the zero written back, or any other zero, does nothing.
        /// </summary>
        private void CommandAutoDataReady(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.AutoDataReady
        {
            if (((StateVarsSwitch)GetSV(e.SvId)).Data > 0)
            {
               AutoDataReady = true;
               SetSwitchValue(e.SvId, 0);
            }
        }

        /// <summary>
        /// The percentage value is passed straight through; this handler and the lamp, meters and
        /// screen handlers below differ only in the setter they call.
        /// </summary>
        private void CommandMasterBrightness(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chMasterBrightness
        {
            SetMasterBrightness(((StateVarsPercentage)GetSV(e.SvId)).Data);
        }

        private void CommandLampBrightness(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chLampBrightness
        {
            SetLampBrightness(((StateVarsPercentage)GetSV(e.SvId)).Data);
        }

        private void CommandMetersBrightness(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chMetersBrightness
        {
            SetMetersBrightness(((StateVarsPercentage)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// The switch value is cast directly to BaseObject.SoloModes, so the numbers sent on this
        /// switch must match the enum's member values.
        /// </summary>
        private void CommandOpSoloMode(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chOpSoloMode
        {
            SolosVM.Factory().SetOpSoloMode((BaseObject.SoloModes)((StateVarsSwitch)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// Activates the named project, clears the command and dumps state. Exceptions are logged
        /// with their line and a stack dump, and the command value is then left as it was.
        /// </summary>
        private void CommandProjActivate(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjectActivate
        {
            try
            {
                StateVariableIDs.CentreSurfaceDeviceIDs svId = e.SvId;
                string projectName = ((StateVarsString)GetSV(svId)).Data;

                if (!string.IsNullOrEmpty(projectName))
                {
                    Logger.Write(String.Format("CommandProjectActivate:projectName = '{0}'", projectName));
                    ProjectActivate(projectName, true);
                    SetStringValue(svId, string.Empty, true);
                    AutoDump();
                }

                // Sits outside the empty check, so the active project's show list is refreshed on
                // every notification, including the one caused by clearing the value.
                UpdateActiveProjectShowsList();
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                           MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex));
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Unlike most handlers here there is no try/catch, so an exception from ProjectDelete goes
        /// back to whoever raised the event and the value is not cleared.
        /// </summary>
        private void CommandProjDelete(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjectDelete
        {
            string projectName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(projectName))
            {
                Logger.Write(String.Format("CommandProjectDelete:projectName = '{0}'", projectName));
                ProjectDelete(projectName);
                
                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// Expects XML such as
        /// &lt;Cmd&gt;&lt;CurrentProjectName&gt;A&lt;/CurrentProjectName&gt;&lt;NewProjectName&gt;B&lt;/NewProjectName&gt;&lt;/Cmd&gt;,
        /// which copies project A to B; a missing element casts to a null name.
        /// </summary>
        private void CommandProjSave(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjSave
        {
            try
            {
                string xmlCommand = ((StateVarsString)GetSV(e.SvId)).Data;

                if (!string.IsNullOrEmpty(xmlCommand))
                {
                    Logger.Write(string.Format("CommandProjectSave: = '{0}'", xmlCommand));
                    // A parse failure jumps to the catch below, so the command value is not
                    // cleared and AutoDump is skipped.
                    XElement xDoc = XElement.Parse(xmlCommand);
                    string sourceName = (string)xDoc.Element("CurrentProjectName");
                    string targetName = (string)xDoc.Element("NewProjectName");

                    ProjectCopy(sourceName, targetName);
                    SetStringValue(e.SvId, string.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                            MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex));
                BaseObject.dumpStack();
            }
        }

        private void CommandProjExport(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjExport
        {
            string projectName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(projectName))
            {
                Logger.Write("CommandProjectExport");

                // The export failure is caught here rather than around the whole method, so the
                // value is still cleared and AutoDump still runs when the export throws.
                try
                {
                    FileExport(projectName, UsbImportExport.ObjectTypes.Project);
                }
                catch (Exception ex)
                {
                    Logger.Write($"CommandProjectExport: {ex}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }

                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        private void CommandProjImport(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjImport
        {
            string projectName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(projectName))
            {
                Logger.Write("CommandProjectImport");

                // As with export, an import failure is logged as Critical but the command is still
                // acknowledged by clearing it.
                try
                {
                    FileImport(projectName, UsbImportExport.ObjectTypes.Project);
                }
                catch (Exception ex)
                {
                    Logger.Write($"CommandProjectImport: {ex}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }

                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        private void CommandProjNew(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjectNew
        {
            string projectName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(projectName))
            {
                Logger.Write(String.Format("CommandProjectNew:projectName = '{0}'", projectName));
                // The current Active/Selected setting is saved so ProjectNew can run against the
                // active context and the earlier setting can be put back afterwards.
                EcoProp.ActiveOrSelected s = EcoProp.ActiveOrSelectedSw;

                EcoProp.ActiveOrSelectedSw = EcoProp.ActiveOrSelected.Active;
                ProjectNew(projectName);
                EcoProp.ActiveOrSelectedSw = s;
                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();

                // After creation, subscribers of the new-project-settings switch are notified,
                // then the user layer mode images are cleared for the new project.
                StateVars sv;
                SvMap.TryGetValue(CentreSurfaceDeviceIDs.XCALSW_NEW_PROJECT_SETTINGS_SV, out sv);

                sv.NotifySubscriber();
                MainMenu.UserLayerPage.ClearModeImages();
            }
        }

        /// <summary>
        /// Expects CurrentProjectName, NewProjectName and ActiveFlag elements; only an ActiveFlag
        /// of exactly "T" (case-sensitive here) reactivates after the rename.
        /// </summary>
        private void CommandProjRename(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjRename".
        {
            try
            {
                string xmlCommand = ((StateVarsString)GetSV(e.SvId)).Data;

                if (!string.IsNullOrEmpty(xmlCommand))
                {
                    Logger.Write("CommandProjectRename");
                    XElement xDoc = XElement.Parse(xmlCommand);
                    string sourceName = (string)xDoc.Element("CurrentProjectName");
                    string targetName = (string)xDoc.Element("NewProjectName");
                    bool activeFlag = ((string)xDoc.Element("ActiveFlag")) == "T";
                    // The current show is read before the rename so that the same show can be
                    // activated again inside the renamed project folder.
                    string currentShow = GetStringValue(CentreSurfaceDeviceIDs.XCALSS_CURRENT_SHOW);

                    ProjectRename(sourceName, targetName);

                    if (activeFlag)
                    {
                        // The folder is looked up by the new name; if it is not already the active
                        // project location the renamed project is activated first, then the
                        // remembered show.
                        DirectoryInfo di = Project.GetProjectFolder(targetName);

                        if (EcoProp.ProjectActiveLocation != di.FullName)
                        {
                            ProjectActivate(di.Name, false);
                        }

                        ShowActivate(di.FullName, currentShow);
                    }

                    SetStringValue(e.SvId, string.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                            MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex));
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Stores the chosen project in XCALSS_SELECTED_PROJECT, which the show delete, new and
        /// rename handlers read, and refreshes that project's show list.
        /// </summary>
        private void CommandProjSelect(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chProjSelect".
        {
            string selectedProjectName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(selectedProjectName))
            {
                Logger.Write(String.Format("CommandProjSelect:selectedProjectName = '{0}'", selectedProjectName));

                if (!string.IsNullOrEmpty(selectedProjectName))
                {
                    SetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT, selectedProjectName, true);
                    UpdateProjectSelectedShowsList(selectedProjectName);
                }

                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// Publishes the show list XML of the named project into XCALSS_CUE_LIST_PROJECTS; unlike
        /// most handlers this one clears its value without calling AutoDump.
        /// </summary>
        private void CommandCueListProject(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chCueListProject".
        {
            string selectedProjectName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(selectedProjectName))
            {
                Logger.Write(String.Format("CommandCueListProject:selectedProjectName = '{0}'", selectedProjectName));
                string showsXml = Project.BuildShowsList(Project.GetProjectFullPath(selectedProjectName));

                SetStringValue(CentreSurfaceDeviceIDs.XCALSS_CUE_LIST_PROJECTS, showsXml, true);
                SetStringValue(e.SvId, string.Empty, true);
            }
        }

        /// <summary>
        /// Reads a "Project,Show" pair, loads that show's cue list from its repository and sends it
        /// back as XML split into byte blocks.
        /// </summary>
        private void CommandCueListCues(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chCueListCues".
        {
            try
            {
                string projectAndShowXml = ((StateVarsString)GetSV(e.SvId)).Data;

                if (!string.IsNullOrEmpty(projectAndShowXml))
                {
                    // The interpolated string first produces a format string containing a literal
                    // {0}, which String.Format then fills with the received text.
                    Logger.Write(String.Format($"{MethodBase.GetCurrentMethod().Name}:ProjectName,ShowName = '{{0}}'", projectAndShowXml));
                    // For "Demo,Act1" this gives project "Demo" and show "Act1"; with "A,B,C" the
                    // show is "B"; with no comma words[1] throws and the catch only logs, leaving
                    // the value uncleared.
                    string[] words = projectAndShowXml.Split(',');
                    string projectName = words[0];
                    string showName = words[1];
                    string dataFile = CueRepository.GetFullShowFilePathName(projectName, showName);
                    CueRepository databaseConnection = new CueRepository(dataFile, BaseObject.MaxInputChannels);
                    XElement xCueList = databaseConnection.GetCueListXML(projectName, showName);

                    // Illegal characters are only logged and asserted in debug builds; the cue
                    // list is still sent afterwards.
                    if (Utils.CheckForIllegalXmlChars(xCueList.ToString()))
                    {
                        Logger.Write("READ Exception : Invalid character in XML string");
                        Debug.Assert(false, "Illegal XML Character! String = {0}", xCueList.ToString() != null ? xCueList.ToString() : "NULL");
                    }

                    // TxMessage fills MsgPartsToSend, and each part is written in order to the
                    // same block variable, so the receiver must rebuild the message from
                    // consecutive writes, as CueListCuesUpdated does on its side with RxMessage.
                    XmlByteSplitter xByteSpliter = new XmlByteSplitter();
                    xByteSpliter.TxMessage(xCueList.ToString());
                    Logger.Write($"{MethodBase.GetCurrentMethod().Name}: XmlByteSplitter number of blocks to send: {xByteSpliter.MsgPartsToSend.Count}");

                    foreach (byte[] bytes in xByteSpliter.MsgPartsToSend)
                    {
                        SetBlockValue(CentreSurfaceDeviceIDs.XCALSS_CUE_LIST_CUES, bytes);
                    }

                    SetStringValue(e.SvId, string.Empty, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                            MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex));
            }
        }

        /// <summary>
        /// Receives one block of a cue list change message per call and, once the message is
        /// complete, applies it to the show's cue repository and optionally recalls the loaded cue.
        /// On success XCALSW_CUE_LIST_GO is set to 1 and on failure to 2, which tells the sender
        /// the outcome. The block value is always cleared afterwards, and the resulting empty
        /// buffer fails the length check, so it is ignored.
        /// </summary>
        private void CueListCuesUpdated(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.CueListCuesUpdated".
        {
            byte[] xmlCommandBuffer = DM.GetBlockValue(CentreSurfaceDeviceIDs.XCALBV_CUE_LIST_DELTA_CUES_RECEIVED);

            if ((xmlCommandBuffer != null) && xmlCommandBuffer.Length > 0)
            {
                try
                {
                    // Captured before any update so the same cue number can be reselected after
                    // the sequence or events change.
                    string loadedCueNo = CueController.LoadedCueNo;

                    // The splitter lives in a field so partial messages build up across calls;
                    // RxMessage returns true only when the last block has arrived.
                    if (_XmlByteSplitter == null) _XmlByteSplitter = new XmlByteSplitter();
                    if (_XmlByteSplitter.RxMessage(xmlCommandBuffer))
                    {
                        var xmlCommand = _XmlByteSplitter.ReceivedMessage;
                        string projectName;
                        string showName;
                        bool recallFlag;
                        var xDoc = XElement.Parse(xmlCommand);
                        // These defaults are overwritten by GetXCueListHeaderInfo through its out
                        // parameters.
                        var reoteCueCommand = ConstStrings.RemoteCueCommand.NoCommand;
                        recallFlag = false;
                        CueRepository.GetXCueListHeaderInfo(xDoc, out reoteCueCommand, out recallFlag, out projectName, out showName);

                        // CueDisplay and NoCommand make no changes, so neither the repository nor
                        // the recall path is touched for them; the splitter is still reset and GO
                        // set to 1.
                        if ((reoteCueCommand != ConstStrings.RemoteCueCommand.CueDisplay) && (reoteCueCommand != ConstStrings.RemoteCueCommand.NoCommand))
                        {
                            string dataFile = CueRepository.GetFullShowFilePathName(projectName, showName);
                            CueRepository databaseConnection = new CueRepository(dataFile);

                            // CueListLock is also taken around the loaded-list check below, so a
                            // repository update and a recall never run at the same time.
                            lock (CueListLock)
                            {
                                switch (reoteCueCommand)
                                {
                                    case ConstStrings.RemoteCueCommand.FilterUpdate:
                                        databaseConnection.UpdateCueListFilters(xDoc);
                                        break;

                                    case ConstStrings.RemoteCueCommand.CueListSeqUpdate:
                                        databaseConnection.UpdateCueListSequence(xDoc);
                                        break;

                                    case ConstStrings.RemoteCueCommand.CueEventsUpdate:
                                        databaseConnection.UpdateCueListEvents(xDoc);
                                        break;
                                }
                            }

                            if (recallFlag)
                            {
                                // Get a snapshot without updating Backup\Live\EcoData.
                                lock (AutomationCtrlObj.LockOutSaveSnapshot)
                                {
                                    // BackUpPresent is switched to "TempSnapShots" only for
                                    // StoreCue, so the edit snapshot goes there instead of the
                                    // normal backup, then the old value is restored; holding
                                    // LockOutSaveSnapshot keeps other holders of that lock out
                                    // while the temporary value is set.
                                    string original = EcoProp.BackUpPresent;
                                    EcoProp.BackUpPresent = "TempSnapShots";
                                    DM.StoreCue(SharedResources.StaticCueData.CueSaveType.SaveEdit);
                                    EcoProp.BackUpPresent = original;
                                }

                                // Only recall if the project and show where the CueList resides is active.
                                DirectoryInfo di = Project.GetProjectFolder(projectName);
                                EcoProp.ActiveOrSelected s = EcoProp.ActiveOrSelectedSw;

                                // Forced to Active so that ProjectActiveLocation and
                                // ShowActiveLocation resolve against the active project. It is
                                // restored at the end of the recall block, also when an
                                // exception occurs.
                                EcoProp.ActiveOrSelectedSw = EcoProp.ActiveOrSelected.Active;
                                try
                                {

                                // Recall only happens when the project named in the message is the
                                // active project.
                                if (EcoProp.ProjectActiveLocation == di.FullName)
                                {
                                    string[] directories = Directory.GetDirectories(di.FullName);

                                    foreach (string directory in directories)
                                    {
                                        string folderName = new DirectoryInfo(directory).Name;
                                        // Takes what follows this directory in ShowActiveLocation,
                                        // e.g. directory C:\P\X with ShowActiveLocation
                                        // C:\P\X\Act1 gives "Act1"; a path outside this directory
                                        // gives null and cannot match showName.
                                        string activeFolderName = EcoProp.ShowActiveLocation.StartsWith(directory + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? EcoProp.ShowActiveLocation.Substring(directory.Length + 1) : null;

                                        if (showName == activeFolderName)
                                        {
                                            lock(CueListLock)
                                            {
                                                // Only recall if the Cue List associated with is loaded.
                                                Cue_List cueList = Cue_List.GetCue_List(directory, CueController.ShowModel.ShowName ?? directory);

                                                // Reference comparison: only the cue list object
                                                // that is currently loaded is recalled, so an edit
                                                // to a different list of the active show does not
                                                // trigger a recall.
                                                if (cueList == CueController.ShowModel.LoadedCueList)
                                                {
                                                    CueController.ShowModel.SelectCueByCueNumber(loadedCueNo);
                                                    // Built from the Personal folder, SnapShotLocation
                                                    // and the same "TempSnapShots" name that
                                                    // BackUpPresent held while the snapshot above was
                                                    // stored.
                                                    string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), EcoProp.SnapShotLocation, "TempSnapShots");

                                                    RecallCue(tempFolder, 0ul);
                                                    // After recalling from the temporary snapshot, the
                                                    // cue cache is cleared and recall progress and
                                                    // stored list states are refreshed so the model
                                                    // matches what was recalled.
                                                    Galritra.Data.CueMaster.ClearCache();
                                                    CueController.ShowModel.ResetRecallProgress();
                                                    CueController.ShowModel.UpDateStoredCueListStates();
                                                }
                                            }
                                        }
                                    }
                                }
                                }
                                finally
                                {
                                    EcoProp.ActiveOrSelectedSw = s;
                                }
                            }
                        }

                        // A finished message resets the splitter so the next block starts a new
                        // message; the catch below also drops it so a failed message cannot mix
                        // with the next one.
                        _XmlByteSplitter.MsgPartsToSend.Clear();
                        _XmlByteSplitter = null;
                        SetSwitchValue(CentreSurfaceDeviceIDs.XCALSW_CUE_LIST_GO, 1);
                    }
                }
                catch (Exception ex)
                {
                    SetSwitchValue(CentreSurfaceDeviceIDs.XCALSW_CUE_LIST_GO, 2);
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex));
                    _XmlByteSplitter = null;
                }
                finally
                {
                    // Runs on success and failure alike, emptying the incoming block so it is not
                    // processed again.
                    SetBlockValue(e.SvId, new byte[0]);
                }
            }
        }

        private void CommandScreenBrightness(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chScreenBrightnessCommand".
        {
            SetScreenBrightness(((StateVarsPercentage)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// Expects XML with STR_ProjectName and STR_ShowName elements; the project is activated
        /// first when it is not the active location, then the show is activated inside it.
        /// </summary>
        private void CommandShowActivate(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chShowActivate".
        {
            string xmlCommand = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(xmlCommand))
            {
                try
                {
                    Logger.Write(string.Format("CommandShowActivate: command = '{0}'", xmlCommand));
                    XElement xDoc = XElement.Parse(xmlCommand);
                    string projectName = (string)xDoc.Element(STR_ProjectName);
                    string showName = (string)xDoc.Element(STR_ShowName);
                    DirectoryInfo di = Project.GetProjectFolder(projectName);

                    if (EcoProp.ProjectActiveLocation != di.FullName)
                    {
                        ProjectActivate(di.Name, false);
                    }

                    ShowActivate(di.FullName, showName);
                }
                catch (Exception ex) { Logger.Write(ex.Message); BaseObject.dumpStack(); }

                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// Sends value 1 for XCALSW_SHUTDOWN_SV through a SpoofByte set up with this device's own
        /// handle and addressed to DeviceServerID; SpoofData is called after Data is set and before
        /// SendSpoof.
        /// </summary>
        public void Shutdown()
        {
            SpoofByte spoofByte = new SpoofByte(this);

            spoofByte.SetServer(Handle, (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.XCALSW_SHUTDOWN_SV, Handle);
            spoofByte.DestServerID = DeviceServerID;
            spoofByte.Data = 1;
            spoofByte.SpoofData();
            spoofByte.SendSpoof();
        }

        /// <summary>
        /// Ignored while XCALSW_SURFACE_POWER is above zero; otherwise a press saves a snapshot,
        /// disables buttons, raises XCALSW_SURFACE_POWER_ON and resets the press switch.
        /// </summary>
        private void CommandPowerButton(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e)
        {
            StateVars power = GetSV(CentreSurfaceDeviceIDs.XCALSW_SURFACE_POWER);
            int powerValue = 0;

            powerValue = ((StateVarsSwitch)power).Data;

            if (powerValue > 0)
                return;

            if (((StateVarsSwitch)GetSV(e.SvId)).Data > 0)
            {
                AutoSnapshots.SaveSnapshot(AutomationController, true);

                // The buttons disabled here are turned back on by CommandShutdownReply when the
                // reply is neither yes nor restart.
                Menu.DisableButtonsWhileKeyboardDisplayed();
                SetSwitchValue(CentreSurfaceDeviceIDs.XCALSW_SURFACE_POWER_ON, 1);
                SetSwitchValue(e.SvId, 0);
            }
        }

        /// <summary>
        /// Only the first letter of the reply counts, ignoring case: "Y" shuts down, "R" restarts,
        /// both after waiting for the snapshot; anything else cancels. The value is not cleared
        /// here.
        /// </summary>
        private void CommandShutdownReply(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e)
        {
            string zeroLengthIsDefSet = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(zeroLengthIsDefSet))
            {
                string saveSnapShot = ((StateVarsString)GetSV(e.SvId)).Data;

                if (saveSnapShot.ToUpper().Substring(0, 1) == "Y" || saveSnapShot.ToUpper().Substring(0, 1) == "R")
                {
                    Logger.Write("Waiting (up to 3 seconds) for snapshot to complete...", "General");
                    int n = 0;

                    // At most 15 sleeps of 300 ms each; it stops early once
                    // AutoSnapshots.IsComplete is true and goes on even if the snapshot never
                    // finishes.
                    while (!AutoSnapshots.IsComplete && n++ < 15)
                        Thread.Sleep(300);

                    if (saveSnapShot.ToUpper().Substring(0, 1) == "R")
                    {
                        Logger.Write("Calling restart function.", "General");
                        PowerControl.ShutdownFunction(2);
                    }
                    else
                    {
                        Logger.Write("Calling shutdown function.", "General");
                        PowerControl.ShutdownFunction(1);
                    }
                }
                else
                {
                    // The cancel path updates the power switch status when that switch exists,
                    // calls ShutdownFunction(3) and re-enables the buttons disabled by
                    // CommandPowerButton.
                    PowerControl.Power_SW?.updateSwitchStatus(1);
                    PowerControl.ShutdownFunction(3);
                    Menu.ReEnableButtonsAfterKeyboard();
                }
            }
        }

        /// <summary>
        /// Sends the error-test command with false, then writes a fixed four-byte message to the
        /// USB control thread when that thread exists, and sets and notifies ConsoleRestartSv.
        /// </summary>
        public void SendRestartMessage()
        {
            Logger.Write("++++++++++ SendRestartMessage");

            PowerControl.SendUSB_ErrorTestCommand(false);
            // Send request to reopen communications
            byte[] msg = new byte[] { (byte)'C', 4, 84, 0 };
            UsbCDC6424ControlClientThread?.SurfaceUsbTD.WriteUsbData(msg);
            ConsoleRestartSv.Data = 1;
            ConsoleRestartSv.NotifySubscriber();
        }

        /// <summary>
        /// A reply starting with "Y" (any case) reloads the snapshot; any non-empty reply then sets
        /// and notifies UpdateProjectSettingsSv so project settings are refreshed either way.
        /// </summary>
        private void CommandLoadSnapShotReply(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e)
        {
            string zeroLengthIsDefSet = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(zeroLengthIsDefSet))
            {
                string reloadSnapShot = ((StateVarsString)GetSV(e.SvId)).Data;

                if (reloadSnapShot.ToUpper().Substring(0, 1) == "Y")
                {
                    AutoSnapshots.LoadSnapShot(this);
                }

                UpdateProjectSettingsSv.Data = 1;
                UpdateProjectSettingsSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Deletes the named show from the project held in XCALSS_SELECTED_PROJECT, so the project
        /// must have been chosen through CommandProjSelect first.
        /// </summary>
        private void CommandShowDelete(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chShowDelete".
        {
            string showName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(showName))
            {
                Logger.Write(String.Format("CommandShowDelete:showName = '{0}'", showName));

                if (!string.IsNullOrEmpty(showName))
                {
                    Logger.Write(String.Format("CommandShowDelete:selectedProjectName = '{0}'",
                                                    GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT)));
                    Logger.Write(String.Format("CommandShowDelete:showName = '{0}'", showName));
                    ShowDelete(GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT), showName);
                }

                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// Expects CurrentShowName and NewShowName elements, e.g. Act1 and Act2 copies show Act1 to
        /// Act2; a parse failure leaves the value uncleared.
        /// </summary>
        private void CommandShowSave(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chShowSave".
        {
            try
            {
                string xmlCommand = ((StateVarsString)GetSV(e.SvId)).Data;

                if (!string.IsNullOrEmpty(xmlCommand))
                {
                    Logger.Write(String.Format("CommandShowSave: command = '{0}'", xmlCommand));
                    XElement xDoc = XElement.Parse(xmlCommand);
                    string sourceName = (string)xDoc.Element("CurrentShowName");
                    string targetName = (string)xDoc.Element("NewShowName");

                    ShowCopy(sourceName, targetName);
                    SetStringValue(e.SvId, string.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                            MethodBase.GetCurrentMethod().Name, GetExceptionLine(ex), ex));
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Export failures are caught inside, so the command is acknowledged and AutoDump runs even
        /// when the export fails.
        /// </summary>
        private void CommandShowExport(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chShowExport".
        {
            string showName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(showName))
            {
                Logger.Write(String.Format("CommandShowExport '{0}'", showName));

                try
                {
                    FileExport(showName, UsbImportExport.ObjectTypes.Show);
                }
                catch (Exception ex)
                {
                    Logger.Write($"CommandShowExport: {ex}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }

                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// Same flow as the show export above, going the other way through FileImport.
        /// </summary>
        private void CommandShowImport(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chShowImport".
        {
            string showName = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(showName))
            {
                Logger.Write(String.Format("CommandShowImport '{0}'", showName));

                try
                {
                    FileImport(showName, UsbImportExport.ObjectTypes.Show);
                }
                catch (Exception ex)
                {
                    Logger.Write($"CommandShowImport: {ex}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }

                SetStringValue(e.SvId, string.Empty, true);
                AutoDump();
            }
        }

        private void CommandShowNew(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chShowNew".
        {
            try
            {
                string showName = ((StateVarsString)GetSV(e.SvId)).Data;

                if (!string.IsNullOrEmpty(showName))
                {
                    Logger.Write(String.Format("CommandShowNew:showName = '{0}'", showName));
                    // When no project is selected, the selection is written again and the value
                    // returned by SetStringValue is used as the project name.
                    string selectedProjectName = GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT);

                    if (string.IsNullOrEmpty(selectedProjectName))
                    {
                        selectedProjectName = SetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT, GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT), true);
                    }

                    // As in CommandProjNew, the Active/Selected setting is forced to Active only
                    // for the ShowNew call.
                    EcoProp.ActiveOrSelected s = EcoProp.ActiveOrSelectedSw;

                    EcoProp.ActiveOrSelectedSw = EcoProp.ActiveOrSelected.Active;
                    ShowNew(selectedProjectName, showName);
                    EcoProp.ActiveOrSelectedSw = s;
                    SetStringValue(e.SvId, string.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Expects CurrentShowName, NewShowName and ActiveFlag; ActiveFlag is compared to "T"
        /// ignoring case, and a missing ActiveFlag makes ToUpper throw, which the catch below logs.
        /// </summary>
        private void CommandShowRename(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.chShowRename".
        {
            try
            {
                string xmlCommand = ((StateVarsString)GetSV(e.SvId)).Data;

                if (!string.IsNullOrEmpty(xmlCommand))
                {
                    Logger.Write(String.Format("CommandShowRename: command = '{0}'", xmlCommand));
                    XElement xDoc = XElement.Parse(xmlCommand);
                    string sourceName = (string)xDoc.Element("CurrentShowName");
                    string targetName = (string)xDoc.Element("NewShowName");
                    string activeFlag = (string)xDoc.Element("ActiveFlag");
                    bool doActivate = ((((string)xDoc.Element("ActiveFlag")).ToUpper() == "T") ? true : false);

                    Logger.Write(String.Format("CommandShowRename:selectedProjectName = '{0}'",
                                                GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT)));
                    Logger.Write(String.Format("CommandShowRename:currentShowName = '{0}'", sourceName));
                    Logger.Write(String.Format("CommandShowRename:newShowName     = '{0}'", targetName));

                    // The rename acts on the selected project, but reactivation uses the active
                    // project's folder; the lists and XCALSS_SELECTED_SHOW are only updated when
                    // ShowRename returns true.
                    if (ShowRename(GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT), sourceName, targetName))
                    {
                        if (doActivate)
                        {
                            string projectfullpath = Project.GetProjectFolder(EcoProp.ProjectActiveName).FullName;

                            ShowActivate(projectfullpath, targetName);
                        }

                        UpdateProjectSelectedShowsList(GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT));
                        UpdateActiveProjectShowsList();
                        SetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_SHOW, targetName, true);
                    }

                    SetStringValue(e.SvId, string.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Expects XML such as &lt;File
        /// FileType="P"&gt;&lt;CurrentFileName&gt;Demo&lt;/CurrentFileName&gt;&lt;/File&gt;;
        /// FileType "P" means a project and any other value a show.
        /// </summary>
        private void CommandUsbFileDelete(object sender, Etype_CentreSurface.EventArgs.SvEventArgs e) // CentreSurface.usbFileDelete
        {
            string xElement = ((StateVarsString)GetSV(e.SvId)).Data;

            if (!string.IsNullOrEmpty(xElement))
            {
                Logger.Write(String.Format("CommandUsbFileDelete File: {0}", xElement));
                XElement theFileToDelete = XElement.Parse(xElement);
                string fileType = theFileToDelete.Attribute("FileType").Value.ToString();
                string fileName = theFileToDelete.Element("CurrentFileName").Value.ToString();
                UsbImportExport.ObjectTypes objectType = (fileType == "P") ?
                             UsbImportExport.ObjectTypes.Project : UsbImportExport.ObjectTypes.Show;

                // Deletes from the current USB drive and then refreshes the USB key observers;
                // there is no AutoDump, and a missing attribute or element throws to the caller
                // without clearing the value.
                UsbImportExport.DeleteUsbFiles(fileName, objectType, MainWindow.UsbDriveLetter);
                UpdateUsbKeyObservers(usbGalritraExportsFolder);
                SetStringValue(e.SvId, string.Empty, true);
            }
        }

        #endregion Methods
    }
}
