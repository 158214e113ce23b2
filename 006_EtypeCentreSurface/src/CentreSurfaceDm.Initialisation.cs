/*
 * Sets up the centre surface device's state variables at start-up and handles two later events: a
 * USB key being inserted or removed, and an import finishing. InitAutomation attaches string,
 * switch, block, percentage and gain state variables, each with a default and, for many of them,
 * an EventHandler<SvEventArgs>. InitLocals registers existing state-variable fields in SvMap and
 * links five of their IDs to processing methods in svFunctionMap. InitializingChannelArrays and
 * InitMeterBuffers fill the channel-name and raw-meter arrays with starting values.
 * HandleUsbKeyEvent and ImportFinished push results back into state variables and UI pages.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Reflection;

using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Objects.StateVariablesIds.StateVariableIDs;
using Etype_CentreSurface.EventArgs;
using SharedResources;
using CDC_Globals.Globals;

using static SharedResources.Classes;
using static Shared.ClassResources;
using static SharedResources.Delegates;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region Public Methods
        /// <summary>
        /// If AutoSnapshots reports a snapshot, its creation time is formatted as text and written
        /// to SnapUnchanged. If there is no snapshot, nothing is written and SnapUnchanged keeps
        /// its previous text.
        /// </summary>
        public void ReProcessPowerUpSnapshot()
        {
            DateTime creationTime;
            if (AutoSnapshots.CheckForSnapShot(out creationTime))
            {
                // GetDateTimeFormats('g') gives the general short-time patterns for the current
                // culture, and index 2 takes the third of them. The text therefore changes with
                // the culture, and that culture's list must have at least three entries.
                String created = creationTime.GetDateTimeFormats('g')[2].ToString();
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SnapUnchanged, created, true);
            }
        }

        #endregion

        #region initialization
        /// <summary>
        /// Declares every automation-facing state variable with its starting value. The string
        /// defaults are " ", the switch defaults are 0, the block defaults are null, and the
        /// percentage and gain defaults are 50.0f. A null handler leaves the value to be written by
        /// the device only, while a method argument ties that ID to a Command or update routine.
        /// </summary>
        private void InitAutomation()
        {
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SelectedRename, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SelectedDelete, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CmdShowRename, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CmdShowDelete, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectRename, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectDelete, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CmdShowNew, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectNew, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.LoadedShowDetails, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.LoadedProjectDetails, null, " ");
            // LoadNumPad is the only entry in this opening string group that gets a handler,
            // CmdNumberPadStringUpdate.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.LoadNumPad, new EventHandler<SvEventArgs>(CmdNumberPadStringUpdate), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.DelayTimeDisplay, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USBDrive, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USBSnapshotName, null, " ");
            // The Reply switches start at 0 and have no handler, so they only carry results out of
            // the device.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowActivateReply, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActivateReply, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectNewReply, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectSaveReply, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowSaveReply, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowNewReply, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.sendSubmixLevelData, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.sendMainMixLevelData, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.sendPsMixLevelData, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.sendAuxMixLevelData, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.sendGroupLevelData, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TestLabel, null, 0);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectCopy, null, " ");
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsbWarningVisible, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsbMemoryFull, null, 0);
             
            // Block state variables take null for both handler and default. The ProjectsListing
            // block is handled by CueListCuesUpdated.
            AttachBlockSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowsListing, null, null);
            AttachBlockSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectsListing, new EventHandler<SvEventArgs>(CueListCuesUpdated), null);
            // From here on, each project and show command string has its own Command method. Each
            // one starts as " ".
            AttachStringSv(CentreSurfaceDeviceIDs.CmdCueListProject, new EventHandler<SvEventArgs>(CommandCueListProject), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandCueListCues, new EventHandler<SvEventArgs>(CommandCueListCues), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjNew, new EventHandler<SvEventArgs>(CommandProjNew), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjActivate, new EventHandler<SvEventArgs>(CommandProjActivate), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjRename, new EventHandler<SvEventArgs>(CommandProjRename), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjSave, new EventHandler<SvEventArgs>(CommandProjSave), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjImport, new EventHandler<SvEventArgs>(CommandProjImport), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjExport, new EventHandler<SvEventArgs>(CommandProjExport), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjDelete, new EventHandler<SvEventArgs>(CommandProjDelete), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CommandProjSelect, new EventHandler<SvEventArgs>(CommandProjSelect), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdShowNew, new EventHandler<SvEventArgs>(CommandShowNew), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdShowActivate, new EventHandler<SvEventArgs>(CommandShowActivate), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdShowRename, new EventHandler<SvEventArgs>(CommandShowRename), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdShowSave, new EventHandler<SvEventArgs>(CommandShowSave), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdShowImport, new EventHandler<SvEventArgs>(CommandShowImport), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdShowExport, new EventHandler<SvEventArgs>(CommandShowExport), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdShowDelete, new EventHandler<SvEventArgs>(CommandShowDelete), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdUsbFileRename, new EventHandler<SvEventArgs>(CommandUsbFileRename), " ");
            AttachStringSv(CentreSurfaceDeviceIDs.CmdUsbFileDelete, new EventHandler<SvEventArgs>(CommandUsbFileDelete), " ");
            // The USBMonitor switch is handled by CommandPowerButton.
            AttachSwitchSv(CentreSurfaceDeviceIDs.USBMonitor, new EventHandler<SvEventArgs>(CommandPowerButton), 0);

            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TestPresent, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DatasafeMounted, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SnapChanged, null, 0);

            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SnapUnchanged, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CmdShutdownReply, new EventHandler<SvEventArgs>(CommandShutdownReply), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CommandLoadSnapshotReply, new EventHandler<SvEventArgs>(CommandLoadSnapShotReply), " ");

            // Surface lock and auto-data-ready are the only handled switches in this group. The
            // console option and emulation switches after them have no handler.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.CmdLockSurface, new EventHandler<SvEventArgs>(CommandLockSurface), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.CmdAutoDataReady, new EventHandler<SvEventArgs>(CommandAutoDataReady), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.System48V20DB, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.EmulationAnalog, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.EmulationYamaha, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.EmulationSony, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.EmulationDigital, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.EmulationCustom, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsbKeyPresent, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.OccupiedPolarity, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.AssignableBgndMode, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.HPFCurveOffset, null, 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.PflMuteMode, null, 0);

            //For meter brightness
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.MetersBrightness, 50.0f, new EventHandler<SvEventArgs>(CommandMetersBrightness));
            // The percentage and gain attach calls take the default before the handler, which is
            // the reverse of the string and switch calls. Each brightness level has its own
            // Command method and starts at 50.0f.
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.SurfaceBrightness, 50.0f, new EventHandler<SvEventArgs>(CommandSurfaceBrightness));
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.ScreenBrightness, 50.0f, new EventHandler<SvEventArgs>(CommandScreenBrightness));
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.MasterBrightness, 50.0f, new EventHandler<SvEventArgs>(CommandMasterBrightness));
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.LampBrightness, 50.0f, new EventHandler<SvEventArgs>(CommandLampBrightness));

            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.AudioRackVersion, new EventHandler<SvEventArgs>(CommandVersionAudio), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.VersionMain, new EventHandler<SvEventArgs>(CommandVersionMain), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.VersionAuto, new EventHandler<SvEventArgs>(CommandVersionAuto), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.VersionCentre, new EventHandler<SvEventArgs>(CommandVersionCentre), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.VersionBridge, new EventHandler<SvEventArgs>(CommandVersionBridge), " ");

            // Each solo mode and AutoCanMode switch is routed to its own Command method.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.IpSoloMode, new EventHandler<SvEventArgs>(CommandIpSoloMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.OpSoloMode, new EventHandler<SvEventArgs>(CommandOpSoloMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SIP_SoloMode, new EventHandler<SvEventArgs>(CommandSIPSoloMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Solo_PrioMode, new EventHandler<SvEventArgs>(CommandSoloPrioMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.AutoCanMode, new EventHandler<SvEventArgs>(CommandAutoCanMode), 0);
            // All six meter-source switches are given the same CommandMeterMode handler. Any
            // difference between them has to come from the sender or the SvEventArgs.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.meterInput, new EventHandler<SvEventArgs>(CommandMeterMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.meterOutput, new EventHandler<SvEventArgs>(CommandMeterMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.meterLcr, new EventHandler<SvEventArgs>(CommandMeterMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.meterGainReduction, new EventHandler<SvEventArgs>(CommandMeterMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.meterStrip, new EventHandler<SvEventArgs>(CommandMeterMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.meterGateState, new EventHandler<SvEventArgs>(CommandMeterMode), 0);

            // PflTrim and MonitorTrim are gain state variables that start at 50.0f.
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.PflTrim, 50.0f, new EventHandler<SvEventArgs>(CommandPflTrim));
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorTrim, 50.0f, new EventHandler<SvEventArgs>(CommandMonitorTrim));
            // Normal, Mono, Left and Right share CommandMonitorMode. The dim switch has a separate
            // handler, CommandMonitorScrn.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorNormal, new EventHandler<SvEventArgs>(CommandMonitorMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorMono, new EventHandler<SvEventArgs>(CommandMonitorMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorLeft, new EventHandler<SvEventArgs>(CommandMonitorMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorRight, new EventHandler<SvEventArgs>(CommandMonitorMode), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorDim_SW, new EventHandler<SvEventArgs>(CommandMonitorScrn), 0);
        }

        /// <summary>
        /// Puts already-existing state-variable fields into SvMap under their IDs, so that lookups
        /// by ID reach these objects. Five of those IDs also get a processing method in
        /// svFunctionMap.
        /// </summary>
        private void InitLocals()
        {
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LeftSurfaceRunning, LeftSurfaceRunningSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleRestart, ConsoleRestartSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleMode, ConsoleModeSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleType, ConsoleTypeSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.HeadAmpConsoleMode, HeadAmpConsoleModeSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MicTracking, MicTrackingSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MicAutoNull, MicAutoNullSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ProcessWaves, ProcessWavesSv);
            // The PowerButton ID is registered with the Meterdata field. The AudioRackError ID,
            // further down, is registered with AudioRackStatus.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.PowerButton, Meterdata);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Rack1Present, Rack1PresentSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Rack2Present, Rack2PresentSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AudioRackError, AudioRackStatus);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LeftMasterSurface, LeftMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LeftSlaveSurface, LeftSlaveSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RightMasterSurface, RightMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RightSlaveSurface, RightSlaveSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CentreMasterSurface, CentreMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSlaveSurface, CentreSlaveSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SamMasterSurface, SamMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SamSlaveSurface, SamSlaveSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AutoSurface, AutoSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RemoteSurface, RemoteSurface);

            // Only LeftSurfaceRunning, ConsoleMode, ConsoleType, HeadAmpConsoleMode and
            // ProcessWaves get processing functions here. The other IDs added above, such as
            // ConsoleRestart or MicTracking, get none. Indexer assignment is used here instead of
            // Add.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.LeftSurfaceRunning] = new EventHandler<SvEventArgs>(this.processLeftSurfaceRunning);
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleMode] = new EventHandler<SvEventArgs>(this.process_ConsoleMode);
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleType] = new EventHandler<SvEventArgs>(this.process_ConsoleType);
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.HeadAmpConsoleMode] = new EventHandler<SvEventArgs>(this.process_HeadAmpConsoleMode);
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.ProcessWaves] = new EventHandler<SvEventArgs>(this.process_Waves);
        }

        /// <summary>
        /// Creates one StateVarsString per slot in channels, named from
        /// DisplayedInputChannelMainNames at the same index. The names array must have at least
        /// channels.Length entries, or the loop throws IndexOutOfRangeException.
        /// </summary>
        private void InitializingChannelArrays()
        {
            for (int i = 0; i < channels.Length; i++)
            {
                // The two false arguments are passed the same way for every channel.
                channels[i] = new StateVarsString(BaseObject.DisplayedInputChannelMainNames[i], false, false);
            }
        }

        /// <summary>
        /// Fills every raw meter buffer with INT_RawMeterBlockDefault. The six input buffers are
        /// filled up to MaxInputChannels, and the three output buffers up to MaxOutputChannels.
        /// Each array must be at least that long.
        /// </summary>
        private void InitMeterBuffers()
        {
            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                RawMeterBlockInputA[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputB[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputC[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputD[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputComp[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputGateState[i] = INT_RawMeterBlockDefault;
            }
            // LCR, output and output-compression meters are sized by output channels, not input
            // channels.
            for (int i = 0; i < BaseObject.MaxOutputChannels; i++)
            {
                RawMeterBlockLCR[i] = INT_RawMeterBlockDefault;
                RawMeterBlockOutput[i] = INT_RawMeterBlockDefault;
                RawMeterBlockOutputComp[i] = INT_RawMeterBlockDefault;
            }
        }
        #endregion

        /// <summary>
        /// Reacts to a USB key event. Any action other than Inserted or Removed falls through the
        /// switch and does nothing.
        /// </summary>
        private void HandleUsbKeyEvent(Object sender, UsbKeyEventArgs e)
        {
            switch (e.Action)
            {
                case UsbAction.Inserted:
                    // The drive letter comes from MainWindow.UsbDriveLetter, not from the event
                    // arguments.
                    MonitorUsbKey(MainWindow.UsbDriveLetter);
                    break;
                case UsbAction.Removed:
                    // On removal, the drive and snapshot-name state variables are cleared to empty
                    // strings, so nothing shown still points at the missing key.
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.USBDrive, string.Empty, true);
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.USBSnapshotName, string.Empty, true);
                    // Stops the watcher from raising events while no key is present.
                    watcher.EnableRaisingEvents = false;
                    break;
            }
        }
        
        /// <summary>
        /// Ends a long import: closes the progress window, refreshes the pages the import touched,
        /// updates the USB and project views and restores the cursor. With both flags false, only
        /// the window, flag, USB observers, lists and cursor are handled. Any exception is logged
        /// and not rethrown. If the exception is thrown early, the remaining steps, including
        /// restoring the cursor, are skipped.
        /// </summary>
        private void ImportFinished(Boolean ProjectSettingsFilesImported = false, bool userDefLayersImported = false)
        {
            try
            {
                this.LongOperationWindow.Close();
                // The in-progress flag is cleared right after the window closes, so other code
                // sees the long operation as finished.
                longOperationInProgress = false;

                if (ProjectSettingsFilesImported)
                {
                    // The null-conditional check skips the refresh when either MainMenu or its
                    // UserOptionPage is missing.
                    if (MainMenu?.UserOptionPage != null)
                    {
                        MainMenu.UserOptionPage.updatePage();
                    }
                }

                if (userDefLayersImported)
                {
                    if (MainMenu != null)
                    {
                        // Passes true to updatePage on the user layer page, which is skipped if
                        // that page is null.
                        MainMenu?.UserLayerPage?.updatePage(true);
                        StateVars TstStateVar = new StateVars();

                        // The out argument must be assigned by TryGetValue, so the new StateVars
                        // above is always replaced by whatever SvMap returns for OpSubLayPress.
                        // NotifySubscriber then acts on that returned object.
                        SvMap?.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.OpSubLayPress, out TstStateVar);
                        TstStateVar.NotifySubscriber();
                    }
                }

                // Refreshes the USB key observers for usbGalritraExportsFolder, after any page
                // updates above.
                UpdateUsbKeyObservers(usbGalritraExportsFolder);

                // Reloads the project and show listings so that imported items appear.
                RefreshProjectsAndShows();

                // Restores the cursor kept in savedCursor.
                Mouse.OverrideCursor = savedCursor;
            }
            catch (Exception ex)
            {
                // Writes the method name, the line found by ExceptionHelper and the full exception
                // text to the Enterprise Library logger.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
        }
    }
}
