/*
 * Sets up the centre surface device's state variables (SVs) and meter buffers, and reacts to
 * power-up snapshots, USB key changes and the end of an import. InitAutomation attaches string,
 * switch, block, percentage and gain SVs by ID, and gives a handler to the ones whose writes
 * should trigger a command. InitLocals adds existing field-backed SVs to SvMap and binds five of
 * them to processing functions in svFunctionMap. InitializingChannelArrays fills channels with one
 * string SV per input channel name, and InitMeterBuffers resets every raw meter slot to a default.
 * ReProcessPowerUpSnapshot, HandleUsbKeyEvent and ImportFinished write to or look up SVs that
 * InitAutomation attaches: AutoSnapShotDateTime, UsbDate, UsbProductVersion and RefreshMainMenu.
 */
using System.Windows.Input;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows;
using System.Reflection;
using SharedResources;
using System.Collections.Generic;
using System.Windows.Forms;
using Application = System.Windows.Application;
using System.IO.Ports;
using System.IO;
using Galritra;
using Galritra.Objects.StateVariablesIds;
using System;
using System.Timers;
using System.Windows.Threading;
using Etype_CentreSurface.EventArgs;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// if the console just powered up lets restore the last state
        /// </summary>
        public void ReProcessPowerUpSnapshot()
        {
            // Only meaningful when CheckForSnapShot returns true; otherwise it is left unused and
            // no date is published.
            DateTime SnapshotTime;
            // go process the file list
            if (AutoSnapshots.CheckForSnapShot(out SnapshotTime))
            {
                // GetDateTimeFormats('g') returns every general short date/time pattern of the
                // current culture, and this takes the third one. The culture must supply at least
                // three such patterns, or the index throws.
                string Result = SnapshotTime.GetDateTimeFormats('g')[2].ToString();
                // The formatted text goes into the AutoSnapShotDateTime SV, which InitAutomation
                // attaches with a single-space start value. Until a snapshot is found, that SV
                // keeps the space. The final true argument matches every other SetStringValue call
                // in this class.
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.AutoSnapShotDateTime, Result, true);
            }
        }

        /// <summary>
        /// Callback method that handles the Usb Key Changed event.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="UsbKeyEventArgs"/> instance containing the event data.</param>
        private void HandleUsbKeyEvent(object sender, UsbKeyEventArgs e)
        {
            // Only insertion and removal change state; every other action is ignored.
            switch (e.Action)
            {
                // The drive letter comes from MainWindow, which must already hold the inserted
                // key's letter when this event arrives.
                case UsbAction.Inserted:
                    // Found a USB drive
                    MonitorUsbKey(MainWindow.UsbDriveLetter);
                    // Insertion writes nothing to UsbDate or UsbProductVersion here. In this
                    // method only the removal branch touches those two SVs.
                    break;

                // Both USB info fields are blanked so the UI shows no details of a key that is
                // gone. The watcher is then stopped so it raises no events for the removed drive.
                case UsbAction.Removed:
                    // Removed
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.UsbDate, string.Empty, true);
                    // InitAutomation starts both USB fields as a single space, but removal sets
                    // them to string.Empty. After a key has come and gone, they do not hold their
                    // startup value.
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.UsbProductVersion, string.Empty, true);
                    // The watcher is only disabled, not disposed or replaced, so the same object
                    // is still there for later code to re-enable.
                    watcher.EnableRaisingEvents = false;
                    break;

                // invalid shares the default branch, so both do nothing.
                case UsbAction.invalid:
                // Any UsbAction value not named above also lands here. A new action added to the
                // enum does nothing until it gets its own case.
                default:
                    // Invalid
                    break;
            }
        }

        /// <summary>
        /// Close and release resources the Import (with progress bar) used.
        /// </summary>
        private void ImportFinished(bool ProjectSettingsFilesImported = false, bool userDefLayersImported = false)
        {
            // Any exception is only logged, not rethrown. The remaining steps after the failing
            // one, including the cursor restore, are then skipped.
            try
            {
                // The progress window closes first, before any page refresh, so the user sees the
                // refreshed pages rather than the progress bar.
                LongOperationWindow.Close();
                // The flag is cleared right after the window closes and before any page refresh.
                // Code that checks it during the updates below already sees no long operation
                // running.
                longOperationInProgress = false;

                // The user options page is reloaded only when project settings files came in;
                // otherwise it keeps its current content.
                if (ProjectSettingsFilesImported)
                {
                    // The null-conditional chain skips the reload when there is no main menu or no
                    // user option page, instead of throwing.
                    MainMenu?.UserOptionPage?.updatePage();
                }

                // Both flags default to false. A call with no arguments therefore closes the
                // window, clears the flag, updates the USB observers, refreshes the lists and
                // restores the cursor, but reloads no page.
                if (userDefLayersImported)
                {
                    // Layer refresh and the main menu notification happen only while a main menu
                    // exists.
                    if (MainMenu != null)
                    {
                        // The layer page's updatePage is passed true, while the user options page
                        // above is reloaded with no argument.
                        MainMenu?.UserLayerPage?.updatePage(true);
                        // The fresh StateVars is only a starting value for the out variable. It is
                        // what gets notified if SvMap is null, because the null-conditional then
                        // skips the lookup.
                        StateVars sv = new StateVars();
                        // When SvMap is non-null, TryGetValue overwrites sv with whatever the map
                        // holds for RefreshMainMenu. InitAutomation attaches that ID as a switch.
                        SvMap?.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RefreshMainMenu, out sv);
                        // Notifying the RefreshMainMenu subscribers makes the main menu pick up
                        // the newly imported user layers.
                        sv.NotifySubscriber();
                    }
                }

                // Direct the state change into the code side
                UpdateUsbKeyObservers(usbGalritraExportsFolder);
                // This runs after the USB observers are updated, so the project and show lists
                // reflect the exports folder just handled.
                RefreshProjectsAndShows();
                // This puts back the cursor that was in place before the import began.
                Mouse.OverrideCursor = savedCursor;
            }

            catch (Exception ex)
            {
                // The text names this method and the failing line. For example: Unexpected
                // exception in method: 'ImportFinished', Line: 42, message:
                // 'System.IO.IOException: ...'. Because ex.ToString() is used, the message
                // includes the exception type and stack trace, not just its Message.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// Initialize a subset of the SVs used for automation.
        /// </summary>
        private void InitAutomation()
        {
            //                                  SV ID,                                    Event Handler,
            // Project management section
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_TxtProjName, null, " "); // Local
            // TabCurrProj_ and TabProjMan_ each carry the same five fields: name, created,
            // modified, user and description. They are separate SVs, so a value shown on both tabs
            // must be written to both IDs.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_TxtCreated, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_TxtModified, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_TxtUser, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_TxtDescription, null, " "); // Local
            // The project manager set of five starts here, in the same order as the current
            // project set above.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_Name, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_Created, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_Modified, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_User, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_Description, null, " "); // Local
            // Most string SVs here start as a single space and have no handler. This one routes
            // changes to the number pad string update.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_NumCues, new EventHandler<SvEventArgs>(CmdNumberPadStringUpdate), " "); // Local
            // Unlike TabProjMan_NumCues just above, the scene count has no handler, so a write
            // only stores the text.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_TxtNumScenes, null, " "); // Local
            // HandleUsbKeyEvent clears these two to string.Empty when the key is removed.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsbProductVersion, null, " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsbDate, null, " "); // Local
            // These two switches pass null explicitly. Many later switches omit the handler
            // argument and take AttachSwitchSv's default for it.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_ChkShow, null); // Local
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCurrProj_ChkProject, null); // Local

            // Cue list management section
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkKeepMic, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkKeepAssig, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkDelayRampMic, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkDelayRampAssig, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkConfirmTransition, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkRetainBusVUunderMute, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkMuteAutoUnlatch, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkShowDelayRampCurve, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkShowSelectAvailable, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkShowActiveAssigDestNames, null);
            // The current show name sits among the cue list switches but is a string, with the
            // same single-space start as the project fields.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CurShowName, null, " "); // Local
            // ChkProjects and ChkShows are two separate handler-less switches. Nothing in this
            // list links their values.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkProjects, null);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ChkShows, null);
            // Block SVs carry list content rather than a single value. This list has no handler
            // and is only written for display.
            AttachBlockSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueLists_ListCqProjetsShows, null); // Local
            // Changes to the cue list contents are handled by CueListCuesUpdated.
            AttachBlockSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabCueListManage_ListCues, new EventHandler<SvEventArgs>(CueListCuesUpdated));
            // Writing to either cue list content string runs its own handler:
            // CommandCueListProject for the project and CommandCueListCues for the cues.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CentreCueListContentProject, new EventHandler<SvEventArgs>(CommandCueListProject), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CentreCueListContentCues, new EventHandler<SvEventArgs>(CommandCueListCues), " "); // Local

            // Project management section
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_NewAction, new EventHandler<SvEventArgs>(CommandProjNew), " "); // Local
            // Each project action SV is a string command with its own handler. Writing to the SV
            // is what triggers the action.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_ActivateAction, new EventHandler<SvEventArgs>(CommandProjActivate), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_RenameAction, new EventHandler<SvEventArgs>(CommandProjRename), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_SaveAction, new EventHandler<SvEventArgs>(CommandProjSave), " "); // Local
            // Import and export are plain string commands like the other project actions. Each
            // handler receives the written value through its SvEventArgs.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_ImportAction, new EventHandler<SvEventArgs>(CommandProjImport), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_ExportAction, new EventHandler<SvEventArgs>(CommandProjExport), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_DeleteAction, new EventHandler<SvEventArgs>(CommandProjDelete), " "); // Local

            // Selecting in the project list view arrives through this SV and is handled by
            // CommandProjSelect.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabProjMan_ListView, new EventHandler<SvEventArgs>(CommandProjSelect), " "); // Local
            // Cue list (show) management section
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_NewAction, new EventHandler<SvEventArgs>(CommandShowNew), " "); // Local
            // Show actions mirror the project actions above, one handler per command.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_ActivateAction, new EventHandler<SvEventArgs>(CommandShowActivate), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_RenameAction, new EventHandler<SvEventArgs>(CommandShowRename), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_SaveAction, new EventHandler<SvEventArgs>(CommandShowSave), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_ImportAction, new EventHandler<SvEventArgs>(CommandShowImport), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_ExportAction, new EventHandler<SvEventArgs>(CommandShowExport), " "); // Local
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_DeleteAction, new EventHandler<SvEventArgs>(CommandShowDelete), " "); // Local

            //Usb File Management
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabUsbFiles_DeleteAction, new EventHandler<SvEventArgs>(CommandUsbFileDelete), " ");
            // USB rename has its own handler, CommandUsbFileRename, separate from the project and
            // show rename handlers.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabUsbFiles_RenameAction, new EventHandler<SvEventArgs>(CommandUsbFileRename), " ");

            // The power button is a switch SV whose handler is CommandPowerButton.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.PowerButton, new EventHandler<SvEventArgs>(CommandPowerButton));

            // From here on, several switches are attached with only an ID, leaving the handler and
            // start value to AttachSwitchSv's defaults.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ConfIndConsoleMode);

            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TabShowMan_ChkSelectAll); // Local: This Is the Show check box

            // Like ConfIndConsoleMode, the tracking status switch gets neither a handler nor a
            // start value.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsSeyeTrackingStatus);
            // Replies to the auto shutdown and auto load snapshot prompts come back through these
            // string SVs.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.cmdAutoShutdown, new EventHandler<SvEventArgs>(CommandShutdownReply), " ");
            // This is where ReProcessPowerUpSnapshot publishes the formatted snapshot time.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.AutoSnapShotDateTime, null, " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.cmdAutoLoadSnapShot, new EventHandler<SvEventArgs>(CommandLoadSnapShotReply), " ");

            // Surface lock and auto data ready are both registered with an explicit initial value
            // of 0.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLockSurface, new EventHandler<SvEventArgs>(CommandLockSurface), 0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.CentreAutoDataReadyEnabled, new EventHandler<SvEventArgs>(CommandAutoDataReady), 0);

            // These profile switches have no handler; other code reads their values.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsLamps);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsEyTkCalib);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsVuOnStart);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsAuxSndFx);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsClearOnShw);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsAllUsrParm);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsAutoSnapshot);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsConfirmExit);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsLockOnStart);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsKeepLayers);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsShowTooltips);

            // percentage SVs

            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.Brightness_value, INT_DefaultBrightness, new EventHandler<SvEventArgs>(CommandMetersBrightness));
            // All five brightness levels start at 50 percent. Each one has its own handler.
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.SurfBrightness_value, INT_DefaultBrightness, new EventHandler<SvEventArgs>(CommandSurfaceBrightness));
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.ScreenBrightness_value, INT_DefaultBrightness, new EventHandler<SvEventArgs>(CommandScreenBrightness));
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.MasterBrightness_value, INT_DefaultBrightness, new EventHandler<SvEventArgs>(CommandMasterBrightness));
            AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.LampBrightness_value, INT_DefaultBrightness, new EventHandler<SvEventArgs>(CommandLampBrightness));

            // Each platform version string has its own handler to fill or react to its value.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsAudioPlatformVersion, new EventHandler<SvEventArgs>(CommandVersionAudio), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsMainPlatformVersion, new EventHandler<SvEventArgs>(CommandVersionMain), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsAuxPlatformVersion, new EventHandler<SvEventArgs>(CommandVersionAuto), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsCentreVersion, new EventHandler<SvEventArgs>(CommandVersionCentre), " ");
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsCueVersion, new EventHandler<SvEventArgs>(CommandVersionBridge), " ");

            // Each solo mode switch has its own handler.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsIpSoloMode, new EventHandler<SvEventArgs>(CommandIpSoloMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsOpSoloMode, new EventHandler<SvEventArgs>(CommandOpSoloMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsSipSoloMode, new EventHandler<SvEventArgs>(CommandSIPSoloMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsSoloMode, new EventHandler<SvEventArgs>(CommandSoloPrioMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProfileSettingsIpSoloIsIp, new EventHandler<SvEventArgs>(CommandAutoCanMode));

            // All six meter mode switches share CommandMeterMode. The handler must tell them apart
            // from the event arguments, so a new mode added here needs handling there too.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterMode_00, new EventHandler<SvEventArgs>(CommandMeterMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterMode_01, new EventHandler<SvEventArgs>(CommandMeterMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterMode_02, new EventHandler<SvEventArgs>(CommandMeterMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterMode_03, new EventHandler<SvEventArgs>(CommandMeterMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterMode_04, new EventHandler<SvEventArgs>(CommandMeterMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterMode_05, new EventHandler<SvEventArgs>(CommandMeterMode));

            // Both trims start at 50. PFL trim drives the headphones and monitor trim drives the
            // monitor view.
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.TrimPFL, INT_defaultgain, new EventHandler<SvEventArgs>(CommandPflTrim)); // Headphones
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.TrimMonitor, INT_defaultgain, new EventHandler<SvEventArgs>(CommandMonitorTrim)); // MonitorView
            // The four monitor select switches share one handler, so it must identify the source
            // SV.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorSourceLR_SW, new EventHandler<SvEventArgs>(CommandMonitorMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorSourceC_SW, new EventHandler<SvEventArgs>(CommandMonitorMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorMonoChk_SW, new EventHandler<SvEventArgs>(CommandMonitorMode));
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorDim_SW, new EventHandler<SvEventArgs>(CommandMonitorMode));
            // The tape switch has a separate handler, CommandMonitorScrn.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.CentreMonitorMonitorTapeSwitch, new EventHandler<SvEventArgs>(CommandMonitorScrn));

            // Local: read and written by the project, show, cue list, USB, window and meter code.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveCueTime);
            // ActiveProject, ActiveProjectLoc and ActiveShowFolder are separate SVs from
            // ProjectActiveName, ProjectActiveLocation and ShowActiveName further down. Writing
            // one does not update the other anywhere in this class.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveProject);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveProjectLoc);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveShowFolder);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveShowInfo);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.AddCueFilter);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.AudioRuningCountSV);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.AutomationEditor);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.CancelCueListEditor);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CdcVersionSV);
            // CentreSurfaceMonTrim, DimTrim and Trim are the only gain SVs in this block. All
            // three are attached with no start value and no handler, unlike TrimPFL and
            // TrimMonitor earlier.
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceMonTrim);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ConfigurationName);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CueDatabaseLocation);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CueEntry);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CueLocationsRoot);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentCueLocation);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentFolder);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentProject);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.DISPLAY_ERROR);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupWndCreate);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.DimTrim);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ECO_PROJECTS_LIST);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ECO_PROJECTS_SELECTED_NAME);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.EditCueList);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.EditorCancelStore);
            // The seven FE_*_ERROR entries are switches rather than strings, so they carry an on
            // or off state and no message text.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_EXPORT_ERROR);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.FE_FILE_IMPORT_ERROR);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_NEW_ERROR);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.FE_PROJECT_RENAME_ERROR);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_DELETE_ERROR);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_DUPLICATE_ERROR);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.FE_SHOW_NEW_ERROR);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.GalritraExternalPlayer);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.LocalControlSW);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MessageBox);
            // MeterModes and its BusFollow and Scribble variants are handler-less switches. They
            // are separate from MeterMode_00 to MeterMode_05, which go through CommandMeterMode.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterModes);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterModesBusFollowLeft);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterModesBusFollowRight);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterModesRight);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterModesScribble);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MeterModesScribbleRight);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MuteGroupSetupOff);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MuteSetupLargeScreen);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MuteSetupSmallScreen);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MuteWndCreate);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.NEW_SHOW);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.NEW_SHOW_ENTRY);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.NameAndOpenSaveProjX);
            // PROJECT_LIST_CHANGED, PROJECT_SHOWS_LIST_CHANGED and SHOWS_LIST_CHANGED are strings,
            // not switches, so each change signal carries text.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.PROJECT_LIST_CHANGED);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.PROJECT_SHOWS_LIST_CHANGED);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActivateSuccess);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActiveLocation);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActiveName);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectDeactivateName);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectDeleteSuccess);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectFolder);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectList);
            // ProjectNameDDSV and ShowNameDDSV have counterparts attached near the end of this
            // block: TempStoreProjectNameDDSV and TempStoreShowNameSV.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectNameDDSV);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectSelectedName);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectSondBoxDisplayed);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectToEdit);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectsList);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.RecalledCue);
            // Several IDs name a current or selected project: CurrentProject, ProjectSelectedName,
            // SELECTED_PROJECT and XCALSS_SELECTED_PROJECT. Each one is its own SV.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SHOWS_LIST_CHANGED);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SaveCurrentEditAsX);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ScrnUserEvent);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SelectedShow);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SetValue);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowActiveName);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowLocationSV);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowNameDDSV);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowSelectedName);
            // The seven Showing* entries are all strings with no handler.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingCatalog);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingKbd);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingKbd2);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingRegie);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingSound);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingVideo);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShowingWarpzone);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SvNewCueListFolder);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.SvNewShowName);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TempStoreProjectNameDDSV);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.TempStoreShowNameSV);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.Trim);
            // USBKeyFileList, UsbKeyConnected and UsbKeyConnectedWithGalritraFolder are strings
            // with no handler, separate from the UsbDate and UsbProductVersion fields that removal
            // clears.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USBKeyFileList);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsbKeyConnected);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsbKeyConnectedWithGalritraFolder);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate);
            // This delta block shares CueListCuesUpdated with TabCueListManage_ListCues. That
            // handler therefore runs for writes to either block and must handle both sources.
            AttachBlockSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALBV_CUE_LIST_DELTA_CUES_RECEIVED, new EventHandler<SvEventArgs>(CueListCuesUpdated));
            // The full cue list block has no handler, unlike the delta block just above.
            AttachBlockSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSS_CUE_LIST_CUES);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSS_CUE_LIST_PROJECTS);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSS_CURRENT_SHOW);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSS_SELECTED_SHOW);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSW_CUE_LIST_GO);
            // XCALSW_SURFACE_POWER and XCALSW_SURFACE_POWER_ON are two distinct switches. Unlike
            // PowerButton, neither has a handler here.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSW_SURFACE_POWER);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSW_SURFACE_POWER_ON);
            // Local: looked up through SvMap.TryGetValue by the windows, the user options and the automation.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.AssignedDynamicMasterAttributeView);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.BusSatupScreenOptions);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.ButtonsLayer_LeftName);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CDC8_MIRROR_DIALOG);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.CLIENT_STATE);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurface01_SwitchSoloSafe);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Confidence_3A);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Desk_3C);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DisplayBusSetupScreen);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DisplayChannelSetupScreen);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_3B);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_Follows_AUX_2B);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_Follows_Console_1B);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.HF_3B);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MainMenu_Master_WetDry_Status);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MonitorFollowsAUX_2A);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.PRESIST_STATUS_VAR_1);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.RELAY_CONTACT_1);
            // ImportFinished looks this switch up in SvMap and calls NotifySubscriber on it after
            // user layers are imported.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.RefreshMainMenu);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_CSM);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc1);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc2);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_LSFD0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_LSFD1);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane0);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane1);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane2);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.StatusBarButton_4C);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SwitchingMatrix_1_25_Assignment);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TalkBackSetupWndOpen);
            // Of the six USERMOD layer entries, EDIT_GETCONTROLS is a switch and the other five
            // are strings.
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_BIND_LAYER);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_DEACTIVATE_LAYER);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_EDIT_GETCONTROLS);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_REMOVE_LAYER);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.UserLayersUserActiveLayerSelection);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.UsrBtnWnd);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.XCALSW_NEW_PROJECT_SETTINGS_SV);
            AttachStringSv(StateVariableIDs.CentreSurfaceDeviceIDs.XMLBridgeClientData);
            // Linked to the engine by AssignAutomation (the automation access points) and AssignMisc
            // (speaker, phones and talkback levels and switches, outputs), and ShutdownRequested by the
            // start's system assignments: levels as gains, the rest as switches.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_1_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_1_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_2_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_2_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_3_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_3_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_4_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_4_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_5_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_5_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Red_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Blue_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Green_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_White_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Yellow_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3D_Set_Automation_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Previous_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Stop_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_1_Mute_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_2_Mute_Dev);
            // Outputs 1 and 2 each get on, off and toggle switches for mute, dim and mono. Solo
            // gets only on and off, with no toggle.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mute_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mute_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mute_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mute_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mute_Toggle_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mute_Toggle_Dev);
            // Talkback and the oscillator each have three switches, but in different orders:
            // talkback goes toggle, on, off, and the oscillator goes on, off, toggle.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Talkback_Toggle_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Talkback_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Talkback_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Oscillator_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Oscillator_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Oscillator_Toggle_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_1_Mute_Ind_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_2_Mute_Ind_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Solo_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Solo_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Solo_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Solo_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_Spread_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_Spread_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_LFO_Bypass_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_LFO_Bypass_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Dim_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Dim_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Dim_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Dim_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Dim_Toggle_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Dim_Toggle_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mono_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mono_On_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mono_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mono_Off_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mono_Toggle_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mono_Toggle_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3d_Set_Ok_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3d_Set_Sanpshot_Fade_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3D_Set_Linking_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_GroupBank_Next_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_GroupBank_Prev_Dev);
            // The Blink entries repeat the CueGo group bank pairs and the user colour keys one for
            // one. The CueGo_Group_Aud switches sit between the two Blink sets.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_1_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_1_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_2_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_2_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_3_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_3_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_4_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_4_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_5_Increment_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_5_Decrement_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_1_Dev_1);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_2_Dev_2);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_3_Dev_3);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_4_Dev_4);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_5_Dev_5);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Red_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Blue_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Green_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_White_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Yellow_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Play_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Stop_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Record_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Rewind_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Forward_Dev);
            // Six user keys and ten macros follow, one switch each, numbered from 1.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_1_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_2_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_3_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_4_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_5_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_6_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_1_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_2_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_3_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_4_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_5_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_6_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_7_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_8_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_9_Dev);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_10_Dev);
            // The fourteen level faders are gains attached with no start value, unlike the trims
            // that start from INT_defaultgain.
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_A_SPKR_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.SW_DAC_H_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.C_DAC_H_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_DAC_H_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_SUR_SPKR_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_REAR_SPKR_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_REAR_SPKR_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_SUR_SPKR_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_CTR_SPKR_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_CTR_SPKR_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.LFE1_DAC_H_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.LFE2_DAC_H_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_A_PHON_Fader);
            AttachGainSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_A_PHON_Fader);
            // The ten _TALK switches match the faders above except L_A_SPKR, SW_DAC_H, C_DAC_H and
            // R_DAC_H, which have no TALK entry.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_A_PHON_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_A_PHON_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_REAR_SPKR_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_SUR_SPKR_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_REAR_SPKR_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_SUR_SPKR_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.R_CTR_SPKR_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.L_CTR_SPKR_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.LFE1_DAC_H_TALK);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.LFE2_DAC_H_TALK);
            // USB_OUT_89 and 90 are attached here, and USB outputs 97 to 108 come later in the
            // block.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_89);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_90);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TALK_L_ON);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.TALK_R_ON);
            // Speaker selects come as two banks of eight, B_1 to B_8 first and then A_1 to A_8.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_1);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_2);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_3);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_4);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_5);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_6);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_7);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_B_8);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_1);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_2);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_3);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_4);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_5);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_6);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_7);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SPKR_SEL_A_8);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.INT3_ON);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.INT4_ON);
            // There are two dim pairs, DIM_ON with DIM_SEL and DIM_ON2 with DIM_SEL2. They are
            // separate from MonitorDim_SW and the Dim automation switches.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DIM_ON);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DIM_SEL);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.HP_EN);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DIM_ON2);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DIM_SEL2);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.T_IN_ON);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.T_IN_ON_MIC);
            // DUCK_3dB, DUCK_6dB, SIMPLE_DUCK_ON and DUCK_LEVEL_SEL are independent handler-less
            // switches, and nothing in this list links their values.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DUCK_3dB);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DUCK_6dB);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.SIMPLE_DUCK_ON);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.DUCK_LEVEL_SEL);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.MASTER_MUTE);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.VHM_LEFT);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.VHM_RIGHT);
            // Output switches are not attached in numeric order: REC_OUT_84 to 87 come after 88
            // and after the USB outputs. Finding an output by its number means scanning the whole
            // block.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.REC_OUT_88);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.OUT_93);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.OUT_94);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.OUT_96);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_REC_91);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_REC_92);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.OUT_95);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_103);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_104);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_105);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_106);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_107);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_99);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_100);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_101);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_97);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_98);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_102);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.REC_OUT_84);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.REC_OUT_85);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.REC_OUT_86);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.REC_OUT_87);
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.USB_OUT_108);
            // ShutdownRequested is the last SV attached. It is a switch, separate from the
            // cmdAutoShutdown string that carries the shutdown prompt reply.
            AttachSwitchSv(StateVariableIDs.CentreSurfaceDeviceIDs.ShutdownRequested);
        }

        /// <summary>
        /// Initializing channels array.
        /// </summary>
        private void InitializingChannelArrays()
        {
            // DisplayedInputChannelMainNames must hold at least channels.Length entries, or this
            // throws.
            for (int channelIndex = 0; channelIndex < channels.Length; channelIndex++)
            {
                // Each channel gets its own state variable, seeded with that channel's main
                // display name.
                channels[channelIndex] = new StateVarsString(Galritra.Objects.BaseObject.DisplayedInputChannelMainNames[channelIndex], false, false);
            }
        }

        /// <summary>
        /// Initializes the callbacks and local variables used in this project.
        /// </summary>
        private void InitLocals()
        {
            // Dictionary Add throws on a duplicate key, so this method must run only once per
            // SvMap, and these IDs must not already be registered elsewhere.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LeftSurfaceRunning, this.LeftSurfaceRunningSv);
            // IDs and field names do not always match: Restart maps to ConsoleRestartSv and
            // MeterData to Meterdata. Look up the field on the line that adds the ID rather than
            // guessing from its name.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Restart, this.ConsoleRestartSv);
            // ConsoleMode, ConsoleType and HeadAmpConsoleMode also get entries in svFunctionMap at
            // the end of this method.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleMode, this.ConsoleModeSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleType, this.ConsoleTypeSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.HeadAmpConsoleMode, this.HeadAmpConsoleModeSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.MicTracking, this.MicTrackingSv);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.MicAutoNull, this.MicAutoNullSv);
            // From here on, each ID maps to an existing field, so later writes through SvMap reach
            // these same objects.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.ProcessingWavesPresent, this.ProcessWavesSv);
            ((Dictionary<StateVariableIDs.CentreSurfaceDeviceIDs, StateVars>)SvMap).Add(StateVariableIDs.CentreSurfaceDeviceIDs.MeterData, this.Meterdata);
            // None of the rack and surface status entries from here to the end of the SvMap block
            // gets an svFunctionMap entry.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Rack1Present, this.Rack1PresentSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.Rack2Present, this.Rack2PresentSv);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AudioRackPresenceStatus, this.AudioRackStatus);
            // Left, Right, Centre and Sam each have a master and a slave status. The Left and Sam
            // IDs end in Status, while the Right and Centre IDs do not.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LeftMasterSurfaceStatus, this.LeftMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.LeftSlaveSurfaceStatus, this.LeftSlaveSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RightMasterSurface, this.RightMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RightSlaveSurface, this.RightSlaveSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CentreMasterSurface, this.CentreMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSlaveSurface, this.CentreSlaveSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SamMasterSurfaceStatus, this.SamMasterSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.SamSlaveSurfaceStatus, this.SamSlaveSurface);
            // The auto and remote surfaces have one status each, with no master and slave split.
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.AutoSurfaceStatus, this.AutoSurface);
            SvMap.Add(StateVariableIDs.CentreSurfaceDeviceIDs.RemoteSurfaceStatus, this.RemoteSurface);

            // The indexer replaces any existing entry instead of throwing, so these assignments
            // may be repeated. Only the five IDs listed here get a processing function.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.LeftSurfaceRunning] = processLeftSurfaceRunning;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleMode] = process_ConsoleMode;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.ConsoleType] = process_ConsoleType;
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.HeadAmpConsoleMode] = process_HeadAmpConsoleMode;
            // MicTracking, MicAutoNull, Restart, MeterData and all the status IDs are in SvMap but
            // have no processing function.
            svFunctionMap[StateVariableIDs.CentreSurfaceDeviceIDs.ProcessingWavesPresent] = process_Waves;
        }

        /// <summary>
        /// Initializes the meter buffers.
        /// </summary>
        private void InitMeterBuffers()
        {
            // The six input buffers must each hold at least MaxInputChannels entries.
            for (int i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
            {
                // Every slot starts at the default raw value, so no meter shows a reading before
                // real data arrives.
                RawMeterBlockInputA[i] = INT_RawMeterBlockDefault;
                // All six input arrays share one index, so channel i's A, B, C, D, compressor and
                // gate values sit at position i in their separate buffers. For example, with
                // MaxInputChannels at 4 and MaxOutputChannels at 2, the first loop writes indices
                // 0 to 3 in six arrays and the second writes 0 and 1 in three, 30 writes in all.
                RawMeterBlockInputB[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputC[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputD[i] = INT_RawMeterBlockDefault;
                RawMeterBlockInputComp[i] = INT_RawMeterBlockDefault;
                // The gate state buffer is reset with the same INT_RawMeterBlockDefault as the
                // level buffers, so one default value stands for both kinds of reading.
                RawMeterBlockInputGateState[i] = INT_RawMeterBlockDefault;
            }

            // The LCR and output buffers are sized by the output channel count, not the input
            // count.
            for (int i = 0; i < Galritra.Objects.BaseObject.MaxOutputChannels; i++)
            {
                RawMeterBlockLCR[i] = INT_RawMeterBlockDefault;
                RawMeterBlockOutput[i] = INT_RawMeterBlockDefault;
                // Outputs have no gate state buffer. Only the LCR, output level and output
                // compressor buffers are reset in this loop.
                RawMeterBlockOutputComp[i] = INT_RawMeterBlockDefault;
            }
        }
    }
}
