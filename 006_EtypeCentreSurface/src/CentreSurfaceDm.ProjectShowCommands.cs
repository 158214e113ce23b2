/*
 * Handles state-variable change events for the centre surface device. Each handler reads the
 * triggering variable by its id and acts on projects, shows, cue lists, brightness, snapshots,
 * power or USB files. Most handlers then write the variable back to empty or zero and call
 * AutoDump. String commands carry either a plain name, a comma-separated pair, or an XML payload
 * whose named child elements hold the arguments. Cue lists go to the client as XmlByteSplitter
 * blocks, and edits come back the same way: the field _XmlByteSplitter keeps the partial message
 * between calls until it is complete. Creating a project or show forces EcoProp.ActiveOrSelectedSw
 * to Active and restores the saved setting afterwards.
 */
using Galritra;
using Galritra.Data;
using Galritra.Functions;
using Galritra.Objects;
using MelriRa.Utils;
using LorroFen;
using LorroFen.DataAccess;
using CyneVex;
using Etype_CentreSurface.EventArgs;
using SharedResources;
using SharedUserControls;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using static Galritra.Objects.PowerControlObj;
using static SharedResources.ConstStrings;
using static SharedResources.StaticCueData;
using StateVariableIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs;
using SV = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using static Microsoft.Practices.EnterpriseLibrary.Logging.Logger;


namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region Event handlers
        /// <summary>
        /// A nonzero switch sets AutoDataReady and resets the switch to 0, so the next nonzero
        /// write reads as a new signal. A zero value leaves AutoDataReady as it is.
        /// </summary>
        void CommandAutoDataReady(object sender, SvEventArgs e)
        {
            Galritra.Objects.StateVarsSwitch SV = (Galritra.Objects.StateVarsSwitch)GetSV(e.SvId);
            if(SV.Data>0)
            {
                AutoDataReady=true;   
                SetSwitchValue(e.SvId, 0);
            }
        }
        
        /// <summary>
        /// The percentage is handed straight to SetMasterBrightness with no clamping or scaling
        /// here; the lamp, meters and screen handlers below follow the same pattern.
        /// </summary>
        void CommandMasterBrightness(object sender, SvEventArgs e)
        {
            Galritra.Objects.StateVarsPercentage SV = (Galritra.Objects.StateVarsPercentage)GetSV(e.SvId);
            SetMasterBrightness(SV.Data);
        }
        void CommandLampBrightness(object sender, SvEventArgs e)
        {
            Galritra.Objects.StateVarsPercentage SV = (Galritra.Objects.StateVarsPercentage)GetSV(e.SvId);
            SetLampBrightness(SV.Data);
        }
        void CommandMetersBrightness(object sender, SvEventArgs e)
        {
            Galritra.Objects.StateVarsPercentage SV = (Galritra.Objects.StateVarsPercentage)GetSV(e.SvId);
            SetMetersBrightness(SV.Data);
        }

        /// <summary>
        /// The switch's integer value is cast directly to BaseObject.SoloModes, so the value the
        /// client writes must match an enum member's numeric value.
        /// </summary>
        void CommandOpSoloMode(object sender, SvEventArgs e)
        {
            Galritra.Objects.StateVarsSwitch SV = (Galritra.Objects.StateVarsSwitch)GetSV(e.SvId);
            SolosVM.Factory().SetOpSoloMode((BaseObject.SoloModes)SV.Data);
        }

        /// <summary>
        /// An empty name skips activation but still refreshes the active project's shows list. The
        /// order is: activate with the second argument true, clear the trigger, then AutoDump. If
        /// ProjectActivate throws, the catch logs the method name and line and dumps the stack, and
        /// the trigger keeps its value.
        /// </summary>
        void CommandProjActivate(object sender, SvEventArgs e)
        {
            try
            {
                StateVariableIDs.CentreSurfaceDeviceIDs cmd = e.SvId;
                string projectName = ((Galritra.Objects.StateVarsString)GetSV(cmd)).Data;
                if (!String.IsNullOrEmpty(projectName))
                {
                    Logger.Write($"CommandProjectActivate:projectName = '{projectName}'");
                    ProjectActivate(projectName, true);
                    SetStringValue(cmd, String.Empty, true);
                    AutoDump();
                }
                UpdateActiveProjectShowsList();
            }
            catch (Exception ex)
            {
                Logger.Write(
                    $"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// There is no try/catch here, so an exception from ProjectDelete leaves this handler with
        /// the trigger still set.
        /// </summary>
        void CommandProjDelete(object sender, SvEventArgs e)
        {
            string projectName = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(projectName))
            {
                Logger.Write($"CommandProjectDelete:projectName = '{projectName}'");
                ProjectDelete(projectName);
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// The payload is an XML element with CurrentProjectName and NewProjectName children. A
        /// missing child casts to null rather than throwing, and that null is passed to ProjectCopy
        /// as it is. Malformed XML makes XElement.Parse throw, which the catch logs.
        /// </summary>
        void CommandProjSave(object sender, SvEventArgs e)
        {
            try
            { 
                String projSave = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
                if (!String.IsNullOrEmpty(projSave))
                {
                    Logger.Write($"CommandProjectSave: = '{projSave}'");
                    // Get the XML element and split it into its 2 components parts.
                    var x = XElement.Parse(projSave);
                    var currentName = (string)x.Element("CurrentProjectName");
                    var newName = (string)x.Element("NewProjectName");
                    ProjectCopy(currentName, newName);
                    SetStringValue(e.SvId, String.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    $"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// A failed export is logged as Critical, but the trigger is still cleared and AutoDump
        /// still runs. The same command value is therefore not left pending after a failure.
        /// </summary>
        void CommandProjExport(object sender, SvEventArgs e)
        {
            String projExport = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(projExport))
            {
                Logger.Write("CommandProjectExport");
                try
                {
                    // Always export project to Projects directory
                    FileExport(projExport, UsbImportExport.ObjectTypes.Project);
                }
                catch (Exception e1)
                {
                    Logger.Write($"CommandProjectExport: {e1}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
                
            }
        }

        /// <summary>
        /// Mirrors CommandProjExport: import errors are logged as Critical, and the trigger is
        /// cleared either way.
        /// </summary>
        void CommandProjImport(object sender, SvEventArgs e)
        {
            String importFile = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(importFile))
            {
                Logger.Write("CommandProjectImport");
                try
                {
                    // Always import to the Projects directory
                    FileImport(importFile, UsbImportExport.ObjectTypes.Project);
                }
                catch (Exception ex)
                {
                    Logger.Write($"CommandProjectImport: {ex}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// ProjectNew runs while ActiveOrSelectedSw is temporarily Active, and the saved setting is
        /// written back afterwards. ProjSettingsSv subscribers are then notified, and the user
        /// layer mode images are cleared.
        /// </summary>
        void CommandProjNew(object sender, SvEventArgs e)
        {
            String projNew = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(projNew))
            {
                Logger.Write($"CommandProjectNew:projectName = '{projNew}'");
                EcoProp.ActiveOrSelected saveActiveOrSw = EcoProp.ActiveOrSelectedSw;

                //Force a new project to be made the active project
                EcoProp.ActiveOrSelectedSw = EcoProp.ActiveOrSelected.Active;


                ProjectNew(projNew);


                EcoProp.ActiveOrSelectedSw = saveActiveOrSw;

                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();

                //mac-1761 touch screen glitch corruption / used to be called by scenes
                Galritra.Objects.StateVars stateToSet;
                // The settings variable is looked up in SvMap and its subscribers are notified
                // directly, without changing its value.
                SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjSettingsSv, out stateToSet);
                stateToSet.NotifySubscriber();

                //clear the picreadyket characters so the button grid can be set again.
                MainMenu.UserLayerPage.ClearModeImages();
            }
        }

        /// <summary>
        /// The payload carries CurrentProjectName, NewProjectName and ActiveFlag. For example,
        /// renaming "Alpha" to "Beta" with ActiveFlag "T" works like this: Beta's folder is
        /// resolved; if ProjectActiveLocation is not that folder's full path, Beta is activated
        /// with the second argument false; then the show name read before the rename is reactivated
        /// inside Beta's folder.
        /// </summary>
        void CommandProjRename(object sender, SvEventArgs e)
        {
            try
            {
                String projRename = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
                if (!String.IsNullOrEmpty(projRename))
                {
                    Logger.Write($"CommandProjectRename");
                    // Get the XML element and split it into its 2 components parts.
                    var x = XElement.Parse(projRename);
                    var currentName = (string) x.Element("CurrentProjectName");
                    var newName = (string) x.Element("NewProjectName");
                    // The comparison is case-sensitive, so only an uppercase "T" sets the flag
                    // here; CommandShowRename uppercases the value first.
                    var activeFlag = ((string) x.Element("ActiveFlag") == "T");

                    // The show name is read before ProjectRename, so the show can be reactivated
                    // under the renamed project afterwards.
                    String currentShow = GetStringValue(SV.UserInterface_Project_Show_Name);

                    ProjectRename(currentName, newName);
                    if (activeFlag)
                    {
                        // Set the new name as the active project

                        DirectoryInfo NewProjectDir = Project.GetProjectFolder(newName);

                        if (EcoProp.ProjectActiveLocation != NewProjectDir.FullName)
                        {
                            ProjectActivate(NewProjectDir.Name, false);
                        }

                        // Set the current show as the active show
                        ShowActivate(NewProjectDir.FullName, currentShow);
                    }
                    SetStringValue(e.SvId, String.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    $"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Records the chosen project in UserInterface_Project_Selected and rebuilds that project's
        /// shows list. The show commands below act on this selected project, not on the active one.
        /// </summary>
        void CommandProjSelect(object sender, SvEventArgs e)
        {
            String projectSelected = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(projectSelected))
            {
                Logger.Write($"CommandProjSelect:selectedProjectName = '{projectSelected}'");
                if (!String.IsNullOrEmpty(projectSelected))
                {
                    SetStringValue(SV.UserInterface_Project_Selected, projectSelected, true);
                    UpdateProjectSelectedShowsList(projectSelected);
                }
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// Builds the shows list for the named project's full path and publishes it to
        /// UserInterface_Q_Editor_Shows_List. Unlike most handlers here, it does not call AutoDump
        /// after clearing the trigger.
        /// </summary>
        void CommandCueListProject(object sender, SvEventArgs e)
        {
            String projectName = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(projectName))
            {
                Logger.Write($"CommandCueListProject:selectedProjectName = '{projectName}'");

                string show_list;
                show_list = Project.BuildShowsList(Project.GetProjectFullPath(projectName));

                SetStringValue(SV.UserInterface_Q_Editor_Shows_List, show_list, true);
                SetStringValue(e.SvId, String.Empty, true);
            }
        }

        /// <summary>
        /// The payload is "Project,Show". For example, "Tour,Night1" gives p_name "Tour" and s_name
        /// "Night1", and any further comma-separated fields are ignored. With fewer than two
        /// fields, show_array[1] throws and the catch logs it; the trigger then stays set.
        /// </summary>
        void CommandCueListCues(object sender, SvEventArgs e)
        {
            try
            {
                String cueListCues = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
                if (!String.IsNullOrEmpty(cueListCues))
                {
                    Logger.Write($"CommandCueListCues:ProjectName,ShowName = '{cueListCues}'");

                    // Call function to build XML file
                    string[] show_array = cueListCues.Split(',');
                    string p_name = show_array[0];
                    string s_name = show_array[1];
                    // The repository is opened with BaseObject.MaxInputChannels, whereas
                    // CueListCuesUpdated opens it with -1.
                    var cues = new CueRepository(CueRepository.GetFullShowFilePathName(p_name, s_name), BaseObject.MaxInputChannels);
                    XElement XML = cues.GetCueListXML(p_name, s_name);
                    // ..check for invalid xml characters
                    if (Utils.CheckForIllegalXmlChars(XML.ToString()))
                    {
                        // ..log it
                        Logger.Write("READ Exception : Invalid character in XML string");
                    }

                    //Ok to send
                    XmlByteSplitter xmlByteSplitter = new XmlByteSplitter();
                    // TxMessage fills MsgPartsToSend, and every block is then written in order to
                    // the same block variable for the client to reassemble.
                    xmlByteSplitter.TxMessage(XML.ToString());
                    Logger.Write($"{MethodBase.GetCurrentMethod().Name}: XmlByteSplitter number of blocks to send: {xmlByteSplitter.MsgPartsToSend.Count}");

                    // Each SetBlockValue call overwrites UserInterface_Q_Editor_Cue_List with the
                    // next block, so the order of MsgPartsToSend is the order the client receives.
                    foreach (var blkXml in xmlByteSplitter.MsgPartsToSend)
                        SetBlockValue(SV.UserInterface_Q_Editor_Cue_List, blkXml);

                    // Reset the trigger back to zero
                    SetStringValue(e.SvId, String.Empty, true);
                    
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    $"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
            }
        }

        /// <summary>
        /// Receives one block of a cue-list edit from the client. Blocks accumulate in
        /// _XmlByteSplitter until RxMessage reports a complete message. That message is parsed for
        /// the command, the quick-recall flag, and the project and show names. Nothing and Select
        /// skip the repository edit but still report Success. On an exception the status is set to
        /// Failure and the partial message is dropped. The finally block always empties the block
        /// variable.
        /// </summary>
        void CueListCuesUpdated(object sender, SvEventArgs e)
        {
            byte[] blkXml = DM.GetBlockValue(SV.UserInterface_Q_Editor_Cue_List_Save);
            var _showName = "";
            var _projectName = "";
            if (blkXml != null && blkXml.Length > 0)
            {
                try
                {
                    // The loaded cue number is captured before the edit, because a Sequence update
                    // returns a possibly changed number that is reselected afterwards.
                    String loaded = CueController.LoadedCueNo;

                    // The splitter is created on the first block of a message and set back to null
                    // once a message completes or fails, so each message starts from an empty
                    // buffer.
                    if (_XmlByteSplitter == null)
                    {
                        _XmlByteSplitter = new XmlByteSplitter();
                    }

                    if (_XmlByteSplitter.RxMessage(blkXml))
                    {
                        var xmlStr = _XmlByteSplitter.ReceivedMessage;
                        bool update_quick_recall_table = false;

                        XElement cueUpdates = XElement.Parse(xmlStr);
                        CueRepository.GetXCueListHeaderInfo(cueUpdates, out RemoteCueCommand cmd, out update_quick_recall_table, out _projectName, out _showName);
                        if ((cmd != RemoteCueCommand.Nothing) && (cmd != RemoteCueCommand.Select))
                        {
                            String fileName = CueRepository.GetFullShowFilePathName(_projectName, _showName);
                            var cues = new CueRepository(fileName, -1);

                            // CueListLock serialises repository edits with the cue-window reload
                            // further down, which takes the same lock.
                            lock (CueListLock)
                            {
                                switch (cmd)
                                {
                                    case RemoteCueCommand.Filter:
                                        {
                                            cues.UpdateCueListFilters(cueUpdates);
                                            break;
                                        }
                                    case RemoteCueCommand.Sequence:
                                        {
                                            // UpdateCueListSequence returns the loaded cue's
                                            // number as it stands after resequencing, and that
                                            // value replaces the captured one.
                                            loaded = cues.UpdateCueListSequence(cueUpdates, loaded);
                                            break;
                                        }
                                    case RemoteCueCommand.Events:
                                        {
                                            cues.UpdateCueListEvents(cueUpdates);
                                            break;
                                        }
                                }
                            }

                            // Check to see if these the active project/show
                            if (update_quick_recall_table)
                            {

                                // Save a quicksnap so it can be restored if needed
                                lock (AutomationCtrlObj.LockOutSaveSnapshot)
                                {
                                    // BackUpPresent is swapped to "TempSnapShots" only for the
                                    // duration of StoreCue and then restored. The swap happens
                                    // inside LockOutSaveSnapshot, so other snapshot saves taking
                                    // that lock never see the temporary value.
                                    string restore_BackUpPresent = EcoProp.BackUpPresent;
                                    EcoProp.BackUpPresent = "TempSnapShots";
                                    StoreCue(CueSaveType.QuickSnap);
                                    EcoProp.BackUpPresent = restore_BackUpPresent;
                                    
                                }

                                // Check the loaded cue against this cue list
                                DirectoryInfo pi = Project.GetProjectFolder(_projectName);
                                // The live cue state is reloaded only when the edited show is the
                                // active show of the active project. Otherwise only the file
                                // changed, and the quick snapshot is left unused.
                                if (EcoProp.ProjectActiveLocation == pi.FullName && EcoProp.ShowActiveLocation == fileName)
                                {
                                    lock(CueListLock)
                                    {
                                        CueController.GetCueWindow(fileName);
                                        if (!string.IsNullOrEmpty(loaded))
                                        {
                                            CueController.ShowModel.SelectCueByCueNumber(loaded);
                                            // The path is built as the user's Personal folder,
                                            // then EcoProp.SnapShotLocation, then "TempSnapShots",
                                            // which is where the QuickSnap above was stored.
                                            string fullPathName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), EcoProp.SnapShotLocation,"TempSnapShots");
                                            // After reselecting the loaded cue, the quick snapshot
                                            // is recalled, the CueMaster cache is cleared, and
                                            // recall progress and stored states are refreshed on
                                            // the reloaded cue window.
                                            RecallCue(fullPathName); 
                                            Galritra.Data.CueMaster.ClearCache();
                                            CueController.ShowModel.ResetRecallProgress();
				            CueController.ShowModel.UpDateStoredCueListStates();
                                        }                                      
                                    }
                                }

                            }
                        }
                        // The splitter's parts are cleared and the splitter is discarded, so the
                        // next incoming block begins a new message.
                        _XmlByteSplitter.MsgPartsToSend.Clear();
                        _XmlByteSplitter = null;

                        // Variable that client is watching to see when Success/Fault
                        SetSwitchValue(SV.UserInterface_Q_Editor_Cue_List_Save_Status, (int)UpdateCueStatus.Success);
                          
                    }

                }
                catch (Exception ex)
                {
                    // Variable that client is watching to see when Success/Fault
                    SetSwitchValue(SV.UserInterface_Q_Editor_Cue_List_Save_Status, (int)UpdateCueStatus.Failure);

                    Logger.Write(
                        $"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
                    // The splitter is discarded here as well, so blocks already received for a
                    // failed message are not merged into the next one.
                    _XmlByteSplitter = null;
                    
                }
                finally
                {
                    // Clear out message if right or wrong, this is the cue update done before level updates
                    SetBlockValue(e.SvId, new byte[0]);

                }

            }
        }

        void CommandScreenBrightness(object sender, SvEventArgs e)
        {

            Galritra.Objects.StateVarsPercentage SV = (Galritra.Objects.StateVarsPercentage)GetSV(e.SvId);
            SetScreenBrightness(SV.Data);
        }

        /// <summary>
        /// The payload is XML with STR_ProjectName and STR_ShowName elements. The project is
        /// activated (second argument false) only when it is not already at the active location,
        /// and then the show is activated within that project's full path. The trigger is cleared
        /// even when parsing or activation fails.
        /// </summary>
        void CommandShowActivate(object sender, SvEventArgs e)
        {
            String showActiveState = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(showActiveState))
            {
                try
                {
                    Logger.Write($"CommandShowActivate: command = '{showActiveState}'");
                    XElement XMLElement = XElement.Parse(showActiveState);
                    var ProjectName = (string)XMLElement.Element(STR_ProjectName);
                    var ShowName = (string)XMLElement.Element(STR_ShowName);
                    DirectoryInfo pi = Project.GetProjectFolder(ProjectName);
                    if (EcoProp.ProjectActiveLocation != pi.FullName)
                    {
                        ProjectActivate(pi.Name, false);
                    }
                    ShowActivate(pi.FullName, ShowName);

                }
                catch (Exception exception)
                {
                    Logger.Write(exception.Message);
                    BaseObject.dumpStack();
                }
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
            }
        }
        #endregion

        /// <summary>
        /// Sends a one-off message to the ShutDownSvr variable on DeviceServerID with data 1. The
        /// steps run in this order: set the server, set the destination, set the data, generate,
        /// then send.
        /// </summary>
        public void Shutdown()
        { 
            SpoofByte shutDownMessage = new SpoofByte(this);
            shutDownMessage.SetServer(Handle, (ushort)SV.ShutDownSvr, Handle);
            shutDownMessage.DestServerID = DeviceServerID;                // Server number to send message to.
            shutDownMessage.Data = 1;                                   // Start Value.
            shutDownMessage.SpoofData();                                // Generate Data.
            shutDownMessage.SendSpoof();                                // Send message to server.
        }

        /// <summary>
        /// While Clients_Shutting_Down_Pulse is nonzero, presses are ignored. A nonzero press saves
        /// a snapshot, disables buttons, pulses Shutdown_Initiation_Pulse and resets the power
        /// switch to 0; a zero value does nothing.
        /// </summary>
        void CommandPowerButton(object sender, SvEventArgs e)
        {
            StateVarsSwitch switchState = (StateVarsSwitch)GetSV(StateVariableIDs.CentreSurfaceDeviceIDs.Clients_Shutting_Down_Pulse);

            // dont handle power button presses while clients shutting down
            if (switchState.Data > 0)
                return;

            StateVarsSwitch powerSV = (StateVarsSwitch)GetSV(e.SvId);
            if (powerSV.Data > 0)
            {
                // Pulse the snapshot thread
                
                AutoSnapshots.SaveSnapshot(AutomationController, true);
                Menu.DisableButtonsWhileKeyboardDisplayed();
                SetSwitchValue(SV.Shutdown_Initiation_Pulse, 1);
                SetSwitchValue(e.SvId, 0);
            }
        }

        /// <summary>
        /// Only the reply's first character counts, uppercased: "Y" shuts down, "R" restarts, and
        /// anything else aborts. An abort sets the power switch status to 1, calls PowerAbort and
        /// re-enables the buttons disabled in CommandPowerButton.
        /// </summary>
        void CommandShutdownReply(object sender, SvEventArgs e)
        {
            String opState = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(opState))
            {
                String shutDown = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;

                if (shutDown.ToUpper().Substring(0,1)=="Y" || shutDown.ToUpper().Substring(0,1)=="R")
                {
                    // This is how we're going to wait enough time for snapshot to take before proceeding
                    Logger.Write("Waiting (up to 3 seconds) for snapshot to complete...", "General");
                    int loopcount = 0;
                    // The loop sleeps at most 15 times at 300 ms each, 4.5 s in total, and stops
                    // sooner once AutoSnapshots.IsComplete is true. Shutdown or restart proceeds
                    // whether or not the snapshot finished.
                    while (AutoSnapshots.IsComplete == false && loopcount++ < 15)
                        Thread.Sleep(300);

                    if(shutDown.ToUpper().Substring(0,1) == "R")
                    {
                        Logger.Write("Calling restart function.", "General");

                        PowerControl.ShutdownFunction(PowerControlObj.ShutDownTypes.RestartAppllication);
                        return;
                    }

                    Logger.Write("Calling shutdown function.", "General");
                    PowerControl.ShutdownFunction(PowerControlObj.ShutDownTypes.ShutDownApplication);
                    return;
                }

                PowerControl.Power_SW?.updateSwitchStatus(1);
                PowerControl.ShutdownFunction(PowerControlObj.ShutDownTypes.PowerAbort);
                Menu.ReEnableButtonsAfterKeyboard();
            }
        }

        /// <summary>
        /// Turns off the USB error-test mode, writes the four-byte command to the CDC6424 client
        /// thread if that thread exists, then sets ConsoleRestartSv to 1 and notifies its
        /// subscribers.
        /// </summary>
        public void SendRestartMessage()
        {
            Logger.Write("++++++++++ SendRestartMessage");
            PowerControl.SendUSB_ErrorTestCommand(false);

            // Shut down USB command
            byte[] data = { 67, 4, 84, 0 };
            // Send CDC6424 USB command
            UsbCDC6424ControlClientThread?.SurfaceUsbTD.WriteUsbData(data);

            this.ConsoleRestartSv.Data = 1;
            this.ConsoleRestartSv.NotifySubscriber();
        }


        /// <summary>
        /// A reply starting with "Y" (any case) loads the snapshot. Any non-empty reply then
        /// signals UpdateProjectSettingsSv with 1, whether or not a snapshot was loaded.
        /// </summary>
        void CommandLoadSnapShotReply(object sender, SvEventArgs e)
        { 
            String Reply = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(Reply))
            {
                if (((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data.ToUpper().Substring(0,1) == "Y")
                {
                    AutoSnapshots.LoadSnapShot(this);
                }

                this.UpdateProjectSettingsSv.Data = 1;
                this.UpdateProjectSettingsSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// The show is deleted from the project named in UserInterface_Project_Selected, not from
        /// the active project.
        /// </summary>
        void CommandShowDelete(object sender, SvEventArgs e)
        {
            String showName = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(showName))
            {
                Logger.Write($"CommandShowDelete:showName = '{showName}'");
                if (!String.IsNullOrEmpty(showName))
                {
                    Logger.Write($"CommandShowDelete:selectedProjectName = '{GetStringValue(SV.UserInterface_Project_Selected)}'");
                    Logger.Write($"CommandShowDelete:showName = '{showName}'");
                    ShowDelete(GetStringValue(SV.UserInterface_Project_Selected), showName);
                }
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// The payload carries CurrentShowName and NewShowName children, which are passed to
        /// ShowCopy. Parse errors are logged, and the trigger keeps its value.
        /// </summary>
        void CommandShowSave(object sender, SvEventArgs e)
        {
            try
            {
                String showSave = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
                if (!String.IsNullOrEmpty(showSave))
                {
                    Logger.Write($"CommandShowSave: command = '{showSave}'");
                    // Get the XML element and split it into its 2 components parts.
                    var x = XElement.Parse(showSave);
                    var currentName = (string)x.Element("CurrentShowName");
                    var newName = (string)x.Element("NewShowName");
                    ShowCopy(currentName, newName);
                    SetStringValue(e.SvId, String.Empty, true);
                    AutoDump();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    $"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// The export runs in its own try, so a failure is logged as Critical and the trigger is
        /// still cleared and dumped.
        /// </summary>
        void CommandShowExport(object sender, SvEventArgs e)
        {
            String showExport = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(showExport))
            {
                Logger.Write($"CommandShowExport '{showExport}'");
                try
                {
                    // Always export show from Projects/SelectedProject directory
                    FileExport(showExport, UsbImportExport.ObjectTypes.Show);
                }
                catch (Exception ex)
                {
                    Logger.Write($"CommandShowExport: {ex}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// Mirrors CommandShowExport: import errors are logged as Critical, and the trigger is
        /// cleared either way.
        /// </summary>
        void CommandShowImport(object sender, SvEventArgs e)
        {
            String importFile = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(importFile))
            {
                Logger.Write($"CommandShowImport '{importFile}'");
                try
                {
                    // Always import to the Projects/SelectedProject directory
                    FileImport(importFile, UsbImportExport.ObjectTypes.Show);
                }
                catch (Exception ex)
                {
                    Logger.Write($"CommandShowImport: {ex}", STR_CentreSurface, 0, 0, TraceEventType.Critical);
                    BaseObject.dumpStack();
                }
                SetStringValue(e.SvId, String.Empty, true);
                AutoDump();
            }
        }

        /// <summary>
        /// The show is created in the selected project while ActiveOrSelectedSw is temporarily
        /// Active, and the saved setting is restored afterwards. An empty selected name is replaced
        /// by the return value of SetStringValue, which rewrites that same variable.
        /// </summary>
        void CommandShowNew(object sender, SvEventArgs e)
        {
            try
            {
                var showNew = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
                if (!String.IsNullOrEmpty(showNew))
                {
                    Logger.Write($"CommandShowNew:showName = '{showNew}'");

                    string selectedProjectName = GetStringValue(SV.UserInterface_Project_Selected);
                    if (string.IsNullOrEmpty(selectedProjectName))
                    {
                        selectedProjectName = SetStringValue(SV.UserInterface_Project_Selected, GetStringValue(SV.UserInterface_Project_Selected), true);
                    }

                    EcoProp.ActiveOrSelected saveActiveOrSw = EcoProp.ActiveOrSelectedSw;

                    //Force a new project to be made the active project
                    EcoProp.ActiveOrSelectedSw = EcoProp.ActiveOrSelected.Active;

                    ShowNew(selectedProjectName, showNew);


                    EcoProp.ActiveOrSelectedSw = saveActiveOrSw;

                    SetStringValue(e.SvId, String.Empty, true);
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
        /// ActiveFlag is uppercased, so "t" or "T" both count; a missing flag makes ToUpper throw,
        /// and the catch logs it. Only when ShowRename returns true does the code activate the new
        /// name in the active project (if flagged), refresh both shows lists and select the new
        /// name. The trigger is cleared whether the rename succeeded or not.
        /// </summary>
        void CommandShowRename(object sender, SvEventArgs e)
        {
            try
            {
                String showRename = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
                if (!String.IsNullOrEmpty(showRename))
                {
                    Logger.Write($"CommandShowRename: command = '{showRename}'");
                    // Get the XML element and split it into its 2 components parts.
                    var x = XElement.Parse(showRename);
                    var currentName = (string)x.Element("CurrentShowName");
                    var newName = (string)x.Element("NewShowName");
                    var activeFlag = (bool)(((string)x.Element("ActiveFlag")).ToUpper() == "T");

                    Logger.Write($"CommandShowRename:selectedProjectName = '{GetStringValue(SV.UserInterface_Project_Selected)}'");
                    Logger.Write($"CommandShowRename:currentShowName = '{currentName}'");
                    Logger.Write($"CommandShowRename:newShowName     = '{newName}'");
                    bool ok = ShowRename(GetStringValue(SV.UserInterface_Project_Selected), currentName, newName);
                    if (ok)
                    {
                        if (activeFlag)
                        {
                            var pi = Project.GetProjectFolder(EcoProp.ProjectActiveName).FullName;
                            ShowActivate(pi, newName);
                        }
                        UpdateProjectSelectedShowsList(GetStringValue(SV.UserInterface_Project_Selected));
                        UpdateActiveProjectShowsList();

                        SetStringValue(SV.UserInterface_Show_Selected, newName, true);
                    }
                    SetStringValue(e.SvId, String.Empty, true);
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
        /// The payload is XML with a FileType attribute and a CurrentFileName element. FileType "P"
        /// selects Project, and any other value selects Show. After deleting from
        /// MainWindow.UsbDriveLetter, observers of the exports folder are refreshed. No AutoDump
        /// follows.
        /// </summary>
        void CommandUsbFileDelete(object sender, SvEventArgs e)
        {
            String usbFile = ((Galritra.Objects.StateVarsString)GetSV(e.SvId)).Data;
            if (!String.IsNullOrEmpty(usbFile))
            {

                Logger.Write($"CommandUsbFileDelete File: {usbFile}");

                XElement XML1 = XElement.Parse(usbFile);
                String fileType = XML1.Attribute("FileType").Value.ToString();
                String fileName = XML1.Element("CurrentFileName").Value.ToString();
                UsbImportExport.ObjectTypes fileTypeEnum = fileType == "P" ? UsbImportExport.ObjectTypes.Project : UsbImportExport.ObjectTypes.Show;

                //Delete the file
                UsbImportExport.DeleteUsbFiles(fileName, fileTypeEnum, MainWindow.UsbDriveLetter);

                UpdateUsbKeyObservers(usbGalritraExportsFolder); 
                                
                SetStringValue(e.SvId, String.Empty, true);
                
            }
        }
    }
}
