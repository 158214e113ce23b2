/*
 * Implements part of the Centre surface device manager: handlers that react to state-variable
 * changes by updating the notification bar's rack display, by opening or closing the mute and
 * delay-group setup windows, and by running cue-list commands arriving from a remote caller. The
 * switch handlers read the current value of their state variable and act only when it is set, so a
 * reset back to zero does not fire the action again. Window work for the mute setup is queued onto
 * the UI dispatcher, and the mute, delay-group and VCA setup windows close each other so at most
 * one of them is open after an open request.
 */
namespace Etype_CentreSurface
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Galritra;
    using Galritra.Data;
    using Galritra.Objects;
    using Galritra.Objects.StateVariablesIds;
    using Galritra.Simulation;
    using MelriRa.Simulation;
    using DALRIVIK_Globals;
    using EcoIndependentWindows;
    using Etype_CentreSurface.EventArgs;
    using Etype_CentreSurface.Objects;
    using Etype_CentreSurface.ViewModel;
    using Etype_CentreSurface.Windows;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

    /// <summary>
    /// This class is the device manager for the Centre surface.
    /// </summary>
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region Private Methods

        /// <summary>
        /// Checks which rack is connected as Rack 2.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Rack2Present_Function(object sender, SvEventArgs e)
        {
            // Rack2Present holds the last rack type handled, so the notification bar is only
            // updated when the type really changes; it is recorded only inside this branch, so
            // while notifactionBar is null no value is stored.
            if (this.notifactionBar != null && Rack2Present != Rack2PresentSv.Data)
            {
                // Maps each known rack type to a RackType code for the bar (32x16 to 1, MADI to 2,
                // 64x48 to 3, AES to 4, Dante to 5, none to 0); the bar is addressed with Rack: 1
                // for this second rack.
                switch ((Galritra.Objects.BaseObject.eMegCommsRackTypes)Rack2PresentSv.Data)
                {
                    case Galritra.Objects.BaseObject.eMegCommsRackTypes.RT_DALRIVIK_32x16_2RU: //4
                        System.Console.WriteLine("Rack 2 DALRIVIK 32x16");

                        ((dynamic)this.notifactionBar).UpdateConnections(Rack: 1, RackType: 1);

                        break;
                    case Galritra.Objects.BaseObject.eMegCommsRackTypes.RT_DALRIVIK_MADI: //5
                        System.Console.WriteLine("Rack 2 DALRIVIK MADI");

                        ((dynamic)this.notifactionBar).UpdateConnections(Rack: 1, RackType: 2);

                        break;
                    case Galritra.Objects.BaseObject.eMegCommsRackTypes.RT_DALRIVIK_64x48_3RU: //6
                        System.Console.WriteLine("Rack 2 DALRIVIK 64x48");

                        ((dynamic)this.notifactionBar).UpdateConnections(Rack: 1, RackType: 3);

                        break;
                    case Galritra.Objects.BaseObject.eMegCommsRackTypes.RT_DALRIVIK_AES: //7
                        System.Console.WriteLine("Rack 2 DALRIVIK AES");

                        ((dynamic)this.notifactionBar).UpdateConnections(Rack: 1, RackType: 4);

                        break;
                    case Galritra.Objects.BaseObject.eMegCommsRackTypes.RT_DALRIVIK_DANTE: //8
                        System.Console.WriteLine("Rack 2 DALRIVIK Dante");

                        ((dynamic)this.notifactionBar).UpdateConnections(Rack: 1, RackType: 5);

                        break;
                    case Galritra.Objects.BaseObject.eMegCommsRackTypes.RT_None: //0
                        System.Console.WriteLine("Rack 2 NOT Present");

                        ((dynamic)this.notifactionBar).UpdateConnections(Rack: 1, RackType: 0);

                        // A rack type not listed here matches no case, so the bar is left as it
                        // is, but the type is still stored below and will not be handled again.
                        break;
                }
                Rack2Present = Rack2PresentSv.Data;
            }
        }

        /// <summary>
        /// Monitors the USB Key.
        /// </summary>
        /// <param name="usbDriveLetter">The USB Drive Letter.</param>
        private void MonitorUsbKey(string usbDriveLetter)
        {
            // Any failure, such as a drive being removed while its label or folders are read, is
            // caught and logged, so a bad USB key never stops the caller.
            try
            {
                // An empty drive letter means no key is present and nothing is updated.
                if (usbDriveLetter != string.Empty)
                {
                    System.IO.DriveInfo usbDriveInfo = new System.IO.DriveInfo(usbDriveLetter);

                    // A drive that is not ready, for example with no media mounted, is skipped
                    // without clearing the previous values.
                    if (usbDriveInfo.IsReady)
                    {
                        string volumeLabel;

                        // With no volume label the drive letter is shown instead, so letter "E"
                        // produces the label "E:".
                        if (usbDriveInfo.VolumeLabel == string.Empty)
                        {
                            volumeLabel = usbDriveLetter + ":";
                        }
                        else
                        {
                            volumeLabel = usbDriveInfo.VolumeLabel;
                        }

                        this.SetStringValue(CentreSurfaceDeviceIDs.USBDriveVolumeLabel, volumeLabel, true);

                        // The exports folder path is stored even when the folder does not exist
                        // yet.
                        this.usbGalritraExportsFolder = new System.IO.DirectoryInfo(System.IO.Path.Combine(usbDriveInfo.RootDirectory.FullName, UsbImportExport.GalritraExportFolderName));

                        // Only an existing exports folder is scanned and watched; otherwise the
                        // exported file name list is cleared so stale names from an earlier key do
                        // not remain.
                        if (this.usbGalritraExportsFolder.Exists)
                        {
                            this.UpdateUsbKeyObservers(this.usbGalritraExportsFolder);
                            this.WatchForFolderChanges(this.usbGalritraExportsFolder);
                        }
                        else
                        {
                            this.SetStringValue(CentreSurfaceDeviceIDs.USBDriveGalritraFolderExportFileNames, string.Empty, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// This function is used to call  for mute setup window.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void MuteSetup_Function(object sender, SvEventArgs e)
        {
            // The whole handler is ignored until audio is running.
            if (this.AudioRunningFlag == true)
            {
                if (DM.CentreScreenStatus.MuteEnabled == true)
                {
                    // The switch value decides the direction: 1 opens the mute setup window and
                    // any other value closes it; the flag is kept in a field because
                    // MyMuteFunction reads it later on the dispatcher.
                    this.muteWndCreate = this.GetSwitchValue(e.SvId) == 1;

                    if (this.muteWndCreate == true)
                    {
                        // Opening mute setup first turns off volume controller lock selection and
                        // all-successive mode, so those modes are not active while the mute window
                        // is shown.
                        if (this.GetSwitchValue(CentreSurfaceDeviceIDs.VolumeControllerLockSelected) == 1)
                        {
                            this.SetSwitchValue(CentreSurfaceDeviceIDs.VolumeControllerLockSelected, 0);
                        }

                        if (this.GetSwitchValue(CentreSurfaceDeviceIDs.AllSuccessiveMode) == 1)
                        {
                            this.SetSwitchValue(CentreSurfaceDeviceIDs.AllSuccessiveMode, 0);
                        }
                    }

                    Logger.Write(this.muteWndCreate ? "MuteSetup_Function In " : "MuteSetup_Function Out", MelriRa.Properties.ClassSettings.Default.ProcessName);
                    // The window work is queued with BeginInvoke so it runs on the UI thread;
                    // MyMuteFunction reads muteWndCreate when it runs, so if the flag changes
                    // before then, the latest value decides.
                    this.Dispatcher.BeginInvoke(new MuteFunctionCaller(this.MyMuteFunction));
                }
                else
                {
                    // With mute disabled on the centre screen, the request is refused by turning
                    // the mute-selected switch back off.
                    if (this.GetSwitchValue(CentreSurfaceDeviceIDs.VolumeControllerMuteSelected) == 1)
                    {
                        this.SetSwitchValue(CentreSurfaceDeviceIDs.VolumeControllerMuteSelected, 0);
                    }
                }

            }
        }

        /// <summary>
        /// This is the function that runs the funciton of the actual mute setup.
        /// </summary>
        private void MyMuteFunction()
        {
            if (this.muteWndCreate == true)
            {
                // The window is created only once and reused while it stays open; the close path
                // sets the field to null so the next open builds a fresh window.
                if (this.muteSetupWindow == null)
                {
                    this.muteSetupWindow = VcaSetupWindowIW.Create(
                        VcaSetupWindowIW.VCAMuteType.Mute,
                        MyDeviceManager.AssignVCA,
                        this,
                        HardwareEventIds.EventIdRemCallFctMuteMasterSetup,
                        Etype_CentreSurface.Properties.Strings.MuteGroupsSetup,
                        40);

                    // Setup order matters: the VCA controller selection is cleared (-1), the
                    // state-variable IDs are mapped to this window in Mute mode, and the
                    // assignment set is built before AssignVCA is attached as the window's
                    // control.
                    this.MyDeviceManager.AssignVCA.SelectedVCAControllerIndex = -1;
                    this.MyDeviceManager.AssignVCA.MapSVIdsToWndObjMap(this.muteSetupWindow, AssignVCAObjIW.WindowsModes.Mute);
                    this.MyDeviceManager.AssignVCA.CreateAssignementSetForVCAObj(this.MyDeviceManager.AssignVCA.Name);
                    this.muteSetupWindow.SetupControl = this.MyDeviceManager.AssignVCA;
                    this.MyDeviceManager.busesSetupWnd.ResetCurrentControl();
                    // The PropertyChanged handler is attached only when the window is created, so
                    // each window instance gets exactly one subscription.
                    this.muteSetupWindow.PropertyChanged += this.MUTE_STATE_LISTEN;
                }

                this.muteSetupWindow.Show();
                this.muteSetupWindow.Topmost = true;
                this.muteSetupWindow.IsOnLeftScreen = true;
                this.muteSetupWindow.Activate();
                string wndStatesInputSvEventId;
                // The Tag gets the state-variable ID mapped to the mute assign-group event; if the
                // map has no entry, TryGetValue leaves the string null and the Tag is cleared.
                this.HardwareEventMap.TryGetValue(HardwareEventIds.EventIdRemCallFctChnVolCntlrMuteAssGrp, out wndStatesInputSvEventId);
                this.muteSetupWindow.Tag = wndStatesInputSvEventId;
                // The VCA and delay-group setup windows, together with their child test windows,
                // are closed and released so the mute window is the only setup window left open.
                if (this.vcaSetupWindow != null)
                {
                    if (this.vcaSetupWindow.test != null)
                    {
                        this.vcaSetupWindow.test.Close();
                    }

                    this.vcaSetupWindow.Close();
                    this.vcaSetupWindow = null;
                }

                if (this.DelayGroupSetupWindow != null)
                {
                    if (this.DelayGroupSetupWindow.test != null)
                    {
                        this.DelayGroupSetupWindow.test.Close();
                    }

                    this.DelayGroupSetupWindow.Close();
                    this.DelayGroupSetupWindow = null;
                }

                StateVars oStateVar;
                // Sets the announcement list switch to 2 and notifies its subscribers directly,
                // which pushes the change out even if the value was already 2.
                this.SvMap.TryGetValue(CentreSurfaceDeviceIDs.AnouncementList, out oStateVar);
                ((StateVarsSwitch)oStateVar).Data = 2;
                oStateVar.NotifySubscriber();
            }
            else
            {
                if (this.muteSetupWindow != null)
                {
                    // When closing, the child test window is closed first, then the Tag is cleared
                    // and any active VCA or mute assignment sets on AssignVCA are deactivated
                    // before the window itself is closed.
                    if (this.muteSetupWindow.test != null)
                    {
                        this.muteSetupWindow.test.Close();
                    }

                    this.muteSetupWindow.Tag = null;
                    if (this.MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                    {
                        this.MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    }

                    if (this.MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                    {
                        this.MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                    }

                    this.muteSetupWindow.Close();
                    this.muteSetupWindow = null;
                }
            }
        }

        /// <summary>
        /// Opens or closes the delay group setup window.
        /// </summary>
        private void MyDelayGroupFunction()
        {
            // Works like MyMuteFunction but in DelayGroup mode and driven by DelayGroupWndCreate;
            // it is not queued through a dispatcher here, so callers must run it on the UI thread.
            if (this.DelayGroupWndCreate == true)
            {
                if (this.DelayGroupSetupWindow == null)
                {
                    // Creation passes the same remote-call event ID as the mute window but the
                    // delay-group title and type; the window is reused until the close path sets
                    // it to null.
                    this.DelayGroupSetupWindow = VcaSetupWindowIW.Create(
                    VcaSetupWindowIW.VCAMuteType.DelayGroup,
                    MyDeviceManager.AssignVCA,
                    this,
                    HardwareEventIds.EventIdRemCallFctMuteMasterSetup,
                    Etype_CentreSurface.Properties.Strings.DelayGroupsSetup,
                    40);

                    this.MyDeviceManager.AssignVCA.SelectedVCAControllerIndex = -1;
                    this.MyDeviceManager.AssignVCA.MapSVIdsToWndObjMap(this.DelayGroupSetupWindow, AssignVCAObjIW.WindowsModes.DelayGroup);
                    this.MyDeviceManager.AssignVCA.CreateAssignementSetForVCAObj(this.MyDeviceManager.AssignVCA.Name);
                    this.DelayGroupSetupWindow.SetupControl = this.MyDeviceManager.AssignVCA;
                    this.MyDeviceManager.busesSetupWnd.ResetCurrentControl();
                    this.DelayGroupSetupWindow.PropertyChanged += this.DELAYGROUP_STATE_LISTEN;
                }

                this.DelayGroupSetupWindow.Show();
                this.DelayGroupSetupWindow.Topmost = true;
                this.DelayGroupSetupWindow.IsOnLeftScreen = true;
                this.DelayGroupSetupWindow.Activate();
                string wndStatesInputSvEventId;
                // The Tag comes from the delay-group assign-group event entry, and is null if the
                // map has none.
                this.HardwareEventMap.TryGetValue(HardwareEventIds.EventIdRemCallFctChnVoldelayGroupAssGrp, out wndStatesInputSvEventId);
                this.DelayGroupSetupWindow.Tag = wndStatesInputSvEventId;
                // Opening delay-group setup closes the VCA and mute setup windows and their child
                // test windows.
                if (this.vcaSetupWindow != null)
                {
                    if (this.vcaSetupWindow.test != null)
                    {
                        this.vcaSetupWindow.test.Close();
                    }

                    this.vcaSetupWindow.Close();
                    this.vcaSetupWindow = null;
                }

                if (this.muteSetupWindow != null)
                {
                    if (this.muteSetupWindow.test != null)
                    {
                        this.muteSetupWindow.test.Close();
                    }

                    this.muteSetupWindow.Close();
                    this.muteSetupWindow = null;
                }

                // As on the mute path, the announcement list switch is forced to 2 and subscribers
                // are notified.
                StateVars oStateVar;
                this.SvMap.TryGetValue(CentreSurfaceDeviceIDs.AnouncementList, out oStateVar);
                ((StateVarsSwitch)oStateVar).Data = 2;
                oStateVar.NotifySubscriber();
            }
            else
            {
                if (this.DelayGroupSetupWindow != null)
                {
                    // The close sequence matches the mute window: child window, Tag, both
                    // assignment sets, then the window, leaving the field null for the next open.
                    if (this.DelayGroupSetupWindow.test != null)
                    {
                        this.DelayGroupSetupWindow.test.Close();
                    }

                    this.DelayGroupSetupWindow.Tag = null;
                    if (this.MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                    {
                        this.MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    }

                    if (this.MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                    {
                        this.MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                    }

                    this.DelayGroupSetupWindow.Close();
                    this.DelayGroupSetupWindow = null;
                }
            }
        }

        /// <summary>
        /// Call this function when the Next Cue is call remotely.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void NextCueRemoteCallFunction(object sender, SvEventArgs e)
        {
            // Next and Last cue fire on every change notification with no value check; the
            // one-byte parameter {1} is passed to HardwareEventFunction in the same way as the
            // other cue commands here.
            byte[] param = { 1 };
            this.HardwareEventFunction(param, HardwareEventIds.EventIdRemCallFctCueNextMaster);
        }

        /// <summary>
        /// Call this function when the Last Cue is called.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void LastCueRemoteCallFunction(object sender, SvEventArgs e)
        {
            byte[] param = { 1 };
            this.HardwareEventFunction(param, HardwareEventIds.EventIdRemCallFctCueLastMaster);
        }

        /// <summary>
        /// Call this function when the Up Cue is called.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void UpCueRemoteCallFunction(object sender, SvEventArgs e)
        {
            // Only a positive value fires, so the remote caller setting the switch back to 0 does
            // not trigger a second Up.
            if (this.UpCueRemoteCall.Data > 0)
            {
                byte[] param = { 1 };
                this.HardwareEventFunction(param, HardwareEventIds.EventIdRemCallFctCueUpMaster);
            }
        }

        /// <summary>
        /// Call this function to rename the Cue remotely.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CueRenameRemoteCallFunction(object sender, SvEventArgs e)
        {
            StateVars oStateVar;
            this.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CueRenameRemoteCallInput, out oStateVar);
            // The rename request is a string of the form "index␟name", for example "3␟Intro"
            // renames the cue at list position 3 to "Intro"; the "␀" value and null mean there is
            // no request.
            string renameData = ((StateVarsString)oStateVar).Data;
            if (renameData != null && renameData != "␀")
            {
                int separatorIndex = renameData.IndexOf("␟");
                int cueSelectIndex;
                // A missing separator or a non-numeric prefix drops the request silently.
                if (separatorIndex < 0 || !int.TryParse(renameData.Remove(separatorIndex), out cueSelectIndex))
                {
                    return;
                }

                // The index must fall within the active show cue window's list, so with 5 cues
                // only 0 to 4 are accepted.
                if (cueSelectIndex < 0 || cueSelectIndex >= DM.GetActiveShowCueWindow().CueList.Items.Count)
                {
                    return;
                }

                // Everything after the first separator becomes the name, so a name may itself
                // contain further separator characters.
                string cueName = renameData.Substring(separatorIndex + 1);
                int previousSelectedIndex = cueSelectIndex;
                string oldCueName = ((CueVM)DM.GetActiveShowCueWindow().CueList.Items[cueSelectIndex]).Name;
                string newCueName = cueName;
                // The rename is done by the cue's current name as read from the list item at that
                // index.
                Galritra.Data.CueMaster.RenameCue(oldCueName, newCueName);
                // The renamed row is selected and then the earlier selection is put back, so the
                // user's selected index ends where it was.
                int rememberSelectedIndex = DM.GetActiveShowCueWindow().CueList.SelectedIndex;
                DM.GetActiveShowCueWindow().CueList.SelectedIndex = previousSelectedIndex;
                DM.GetActiveShowCueWindow().CueList.SelectedIndex = rememberSelectedIndex;
            }
        }

        /// <summary>
        /// Call this function to delete the selected cue.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CueDeleteRemoteCallFunction(object sender, SvEventArgs e)
        {
            // Only a positive switch value deletes, so resetting it to 0 does nothing.
            if (this.CueDeleteRemoteCall.Data > 0)
            {
                string newSelectedCueNumber = string.Empty;

                // Before deleting, picks a cue to select afterwards: the one after the selected
                // cue, or the one before it if the selected cue is last, for example deleting
                // number "3" from [1, 2, 3] selects "2"; with a single cue no replacement is
                // chosen.
                if (CueController.ShowModel.cueVMList.Count > 1)
                {
                    for (int i = 0; i < CueController.ShowModel.CueVMList.Count; i++)
                    {
                        if (CueController.ShowModel.CueVMList[i].Number == CueController.ShowModel.SelectedCue.Number)
                        {
                            if (i < CueController.ShowModel.CueVMList.Count - 1)
                            {
                                newSelectedCueNumber = CueController.ShowModel.CueVMList[i + 1].Number;
                                break;
                            }
                            else if (i > 0)
                            {
                                newSelectedCueNumber = CueController.ShowModel.CueVMList[i - 1].Number;
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                bool isFalse;
                // The cue is removed by number, and the show model is reloaded so its list
                // reflects the deletion.
                Galritra.Data.CueMaster.DeleteCue(CueController.ShowModel.SelectedCue.Number, out isFalse);
                CueController.ShowModel.Load();

                if (newSelectedCueNumber != string.Empty)
                {
                    // The replacement is found again in the reloaded list by its number, and only
                    // the first match is selected.
                    foreach (CueVM c in CueController.ShowModel.CueVMList.Where(c => c.Number == newSelectedCueNumber))
                    {
                        CueController.ShowModel.SelectedCue = c;
                        break;
                    }
                }

                // Stored cue states are rebuilt and subscribers notified after the selection is
                // settled, so they see the final selection.
                CueController.ShowModel.UpDateStoredCueListStates(); // build Up the state variable list
                DM.NotifyCueUpdateToSubscribers();
            }
        }

        /// <summary>
        /// Call this function to add a cue into the current cue list remotely.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CueAddRemoteCallFunction(object sender, SvEventArgs e)
        {
            // Adds a cue at the end of the list only when the switch is positive.
            if (this.CueAddRemoteCall.Data > 0)
            {
                CueController.ShowModel.AddtoEndCue();
            }
        }

        /// <summary>
        /// Call this function to update the selected cue remotely.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CueUpdateRemoteCallFunction(object sender, SvEventArgs e)
        {
            // Updates the selected cue only when the switch is positive.
            if (this.CueUpdateRemoteCall.Data > 0)
            {
                CueController.ShowModel.UpdateCue();
            }
        }

        /// <summary>
        /// Call this function to insert cue before the one that is selected remotely.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CueInsertRemoteCallFunction(object sender, SvEventArgs e)
        {
            // Inserts before the selected cue only when the switch is positive.
            if (this.CueInsertRemoteCall.Data > 0)
            {
                CueController.ShowModel.InsertBeforeCue();
            }
        }

        /// <summary>
        /// Gets the Current Cue Index - not in use atm.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CurrentCueIndexGetCallFunction(object sender, SvEventArgs e)
        {
        }

        /// <summary>
        /// Call teh Down Cue Remotely.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void DownCueRemoteCallFunction(object sender, SvEventArgs e)
        {
            // Down fires only on a positive value, mirroring Up, with the same one-byte parameter.
            if (this.DownCueRemoteCall.Data > 0)
            {
                byte[] param = { 1 };
                this.HardwareEventFunction(param, HardwareEventIds.EventIdRemCallFctCueDownMaster);
            }
        }

        /// <summary>
        /// Call the load cue remotely.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">Event arguments.</param>
        private void LoadCueRemoteCallFunction(object sender, SvEventArgs e)
        {
            // A zero value is ignored; any other value only re-sends the cue state to subscribers
            // and does not change the cue list.
            if (this.LoadCueRemoteCall.Data == 0)
            {
                return;
            }

            this.NotifyCueUpdateToSubscribers();
        }
        #endregion Private Methods
    }
}
