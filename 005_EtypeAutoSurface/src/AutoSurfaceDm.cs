/*
 * Acts as the device manager for the automation surface: a singleton that registers the surface's
 * state variables, links them to the audio rack, and reacts when values arrive for them. Messages
 * for this device enter EntryPointMessage, which passes the value to DecodeMessage with the
 * matching variable from SvMap and, if a handler was attached in the constructor, queues that
 * handler through ExecuteOnDispatcherThread. Handlers do one of three things: pass new data to the
 * view models, which are created on first use; open or close editor panels; or show a message box
 * for a result code. Command switches act on a set value and then write 0 back.
 * CreateSurfaceObjects must run before CreateSelectorWindows, and both before the thread started
 * by AudioRackRunnin, because each later step reads the selector fields the earlier one fills. The
 * shutdown and snapshot confirmations answer by writing a reply string into a variable that is
 * linked to the rack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Utils;
using LorroFen.DataAccess;
using CDC_Globals;
using EcoIndependentWindows;
using Etype_AutoSurface.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using SharedResources;
using SharedUserControls;

namespace Etype_AutoSurface
{
    public class AutoSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// These are the caption and message texts for the dialogs, plus the startup thread name.
        /// Each result handler pairs one caption constant with one message constant when it builds
        /// a MessageBoxWnd.
        /// </summary>
        private const string STR_ActivateProject = "Activate Project";
        private const string STR_AutomationAssignments = "Automation Assignments";
        private const string STR_AutoSurface = "AutoSurface";
        private const string STR_AutoSurfaceStartupThread = "Automation Surface Startup Thread";
        private const string STR_GalritraShowFileAbbr = ".csf";
        private const string STR_GalritraShowFileCreatedAt = "Galritra Show File created at ";
        private const string STR_GalritraShowFileExtension = ".csf";
        private const string STR_GalritraShows = "GalritraShows";
        private const string STR_CannotActivateAProjectWithNoShows = "Cannot activate a project with no shows!";
        private const string STR_CannotDeleteAProjectThatContainsShows = "Cannot delete a project that contains shows!";
        private const string STR_CannotDeleteTheOnlyShow = "Cannot delete the only show in project!";
        private const string STR_CouldNotActivateProject = "Could not activate project!";
        private const string STR_CouldNotCreateNewProject = "Could not create new project!";
        private const string STR_CouldNotCreateNewShow = "Could not create new show!";
        private const string STR_CouldNotDeleteProject = "Could not delete project!";
        private const string STR_CouldNotDeleteShow = "Could not delete show!";
        private const string STR_CouldNotImportFile = "Could not import file!";
        private const string STR_CouldNotExport = "Could not export project/show!";
        private const string STR_CouldNotRenameProject = "Could not rename project!";
        private const string STR_CouldNotRenameShow = "Could not rename show!";
        private const string STR_DeleteProject = "Delete Project";
        private const string STR_DeleteShow = "Delete Show";
        private const string STR_USBDevReadError = "Read error when reading data from USB Device - check logs for details.";
        private const string STR_FileVersionIncompatible = "Imported file incompatible with this version of software!";
        private const string STR_Import = "Import Failed";
        private const string STR_Export = "Export Failed";
        private const string STR_PowerBtn = "Power button pressed!";
        private const string STR_PowerBtnCnfrm = "Do you really want to shut-down this console?";
        private const string STR_PowerSnapShot = "Reload Snapshot";
        private const string STR_WarmPowerSnapShot = "Reload WARM-START Snapshot";
        /// <summary>
        /// CommandLoadSnapShotConfirm puts the snapshot file name into the {0} placeholder. For a
        /// name "snap.xml" the dialog text becomes "A settings snapshot from snap.xml was found. Do
        /// you want to load it?".
        /// </summary>
        private const string STR_PowerSnapShotCnfrm = "A settings snapshot from {0} was found. Do you want to load it?";
        private const string STR_CueListUpdate = "Cue-List Filter";
        private const string STR_CueListUpdateFailure = "Unexpected error while updating Cue-List";
        private const string STR_Project = "Project";
        private const string STR_Show = "Show";
        private const string STR_ProjectAlreadyExists = "Sorry, project name already exists!";
        private const string STR_RenameProject = "Rename Project";
        private const string STR_RenameShow = "Rename Show";
        private const string STR_ShowNameAlreadyExists = "Sorry, show name already exists!";
        private const string STR_tmp = "_tmp";
        private const string STR_NoDestinationDevice = "Could not find destination folder/file.";
        private const string STR_DeviceWriteProtected = "Output media is write protected.";
        private const string STR_DeviceFull = "Output device is full.";
        /// <summary>
        /// CreateSurfaceObjects gives these names to the two selector objects. They become keys in
        /// ObjectNameMap, and GoStartupThread passes them on through each object's Name when it
        /// builds the selectors' assignment sets.
        /// </summary>
        private const string STR_ChannelsSelector = "ChannelsSelector";
        private const string STR_BusSelector = "BusSelector";

        #region Private vars

        /// <summary>
        /// Holds the next handle to hand out. On a first call, CreateSurfaceObjects gives this
        /// device 0, the channel selector 1 and the bus selector 2, and leaves the counter at 3.
        /// Handles are the keys of ObjectHandleMap, which DmSendMessage uses to deliver local
        /// messages.
        /// </summary>
        private ushort CurrentHandle = 0;
        /// <summary>
        /// Backing field of the DM singleton. The constructor stores the object here before
        /// registering any variable. Any code that reaches DM during construction therefore gets
        /// this same object and does not build a second one.
        /// </summary>
        private static AutoSurfaceDm instance;
        /// <summary>
        /// Maps a state variable id to the handler that EntryPointMessage runs after decoding a
        /// value for it. Only ids registered with a non-null handler have an entry here. Values for
        /// other ids are stored, and nothing further happens.
        /// </summary>
        private readonly Dictionary<StateVariableIDs.AutoSurfaceDeviceIDs, CommandHandler> svFunctionMap;
        /// <summary>
        /// Holds every state variable of this surface. The constructor creates it before any Attach
        /// call, because AttachSv adds to it through the SvMap property. All the Get and Set
        /// helpers below read and write through this store.
        /// </summary>
        private readonly SvMapAuto svMap;
        /// <summary>
        /// Backing fields for the view-model properties below, filled on the first read of each
        /// property. WndTopDisplay_Function reads three of these fields directly, so it only
        /// reaches view models that a property read has already created.
        /// </summary>
        private Etype_AutoSurface.ViewModel.AutomationVM automationVM;
        private Etype_AutoSurface.ViewModel.CueFilterSettingsVM cueFilterSettingsVM;
        private Etype_AutoSurface.ViewModel.CueListEditorVM cueListEditorVM;
        private Etype_AutoSurface.ViewModel.CueSelectorVM cueSelectorVM;
        private Etype_AutoSurface.ViewModel.CueEventSettingsVM cueEventEditorVM;
        /// <summary>
        /// CreateSurfaceObjects sets these selector fields. CreateSelectorWindows hands each
        /// selector object to its window, and GoStartupThread maps each object's variables onto
        /// that window. Both objects must therefore exist before either of those two methods runs.
        /// </summary>
        public ChannelSelectorObjW ChannelSelector;
        public ChannelsSelectorWnd ChannelSelectorWnd;
        public BusSelectorObjW BusSelector;
        public BusSelectorWnd BusSelectorWnd;
        /// <summary>
        /// Dispose(bool) releases each of these when it is non-null.
        /// </summary>
        private Cursor savedCursor;
        /// <summary>
        /// Holds the thread that AudioRackRunnin starts. That thread runs GoStartupThread once and
        /// then ends.
        /// </summary>
        private Thread startupThread;
        private BackgroundWorker worker;
        /// <summary>
        /// The signature of every handler in svFunctionMap. The id passed in is the variable that
        /// just received a value, so a handler reads that value with GetSV(SvID).
        /// </summary>
        public delegate void CommandHandler(StateVariableIDs.AutoSurfaceDeviceIDs SvID);

        #endregion Private vars

        #region Event definitions

        /// <summary>
        /// Static, so subscribers can attach without holding the instance. OnRaiseSvEvent raises it
        /// after SetUSBKeyName or SetUSBGalritraExports accept new data, and it passes the current
        /// singleton as the sender.
        /// </summary>
        public static event EventHandler<SvEventArgs> RaiseSvEvent;

        #endregion Event definitions

        #region Constructors

        /// <summary>
        /// Builds the singleton with its full variable table. Each Attach call creates a string,
        /// block or switch variable with an empty or zero start value and adds it to SvMap; when a
        /// handler is given, it also records the handler in svFunctionMap. Nothing here talks to
        /// the rack: AssignAutomation makes the links later, on the startup thread. The device
        /// manager argument goes to the base class, and the DM getter passes null.
        /// </summary>
        private AutoSurfaceDm(DeviceManager dm)
            : base(dm)
        {
            // The object is published before its variables exist, so DM returns this object from
            // this point on, even while the rest of the constructor is still running.
            instance = this;
            svFunctionMap = new Dictionary<StateVariableIDs.AutoSurfaceDeviceIDs, CommandHandler>();
            svMap = SvMapAuto.Create(); 

            // Commands for string state variables
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectsList, SetProjectsList);
            // These handlers pass project and show state from the rack to AutomationVM or only log
            // it. The project location handler only logs; the show and cue location handlers have
            // empty bodies.
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveLocation, SetProjectCurrentLocation);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName, SetProjectActiveName);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName, SetProjectSelectedName);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedShowsList, SetProjectSelectedShowsList);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ActiveProjectShowsList, SetActiveProjectShowsList);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveLocation, SetShowLocationActive);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName, SetShowNameActive);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.ShowSelectedName, SetShowNameSelected);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CueActiveLocation, SetCueActiveLocation);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CueListShows, SetShowsListForProject);
            // This is the only block variable with a handler. Cue-list XML can arrive here across
            // several block updates, and SetCueDataForShow waits for the complete message before
            // handing it to the cue view models.
            AttachBlockSv(StateVariableIDs.AutoSurfaceDeviceIDs.XCueListData, SetCueDataForShow);
            // Registered without a handler, so an incoming value is stored in SvMap and no code in
            // this class runs.
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.AUTOMATION_SHUTDOWN_CMD);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.AutoTree, SetAutoTree);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.USBGalritraExports, SetUSBGalritraExports);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.USBKeyName, SetUSBKeyName);

            // Command for Switch state variables
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowExport, OldCommandShowExport);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowImport, OldCommandShowImport);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdPreLoadWindows, CommandPreLoadWindows);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShutdownConfirm, CommandShutdownConfirm);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdLoadSnapShotConfirm, CommandLoadSnapShotConfirm); //Load the recovery snapshot
            // The two reply variables have no handler. This class only writes them, from
            // CommandShutdownConfirm and CommandLoadSnapShotConfirm, and AssignAutomation links
            // them to the rack's result variables.
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShutdownReply);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdLoadSnapShotReply);
            // CommandShutdownConfirm also writes PowerScreenInUse locally, around its dialog. The
            // handler registered here only writes a 1 it sees back to 0.
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.PowerScreenInUse, PowerScreenInUse);
            // The panel commands are switches. Their handlers act only when the value they read
            // back is exactly 1, and afterwards they write 0.
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowNewPanel, CommandShowNewPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowEditPanel, CommandShowEditPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjectNewPanel, CommandProjectNewPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdSwitchToProjectPanel, CommandSwitchToProjectPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjectEditPanel, CommandProjectEditPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueSettingsPanel, CommandCueSettingsPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueListEditorPanel, CommandCueListEditorPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdCancelCueListEditorPanel, CommandCancelCueListEditorPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueEventEditorPanel, CommandCueEventEditorPanel);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CUE_SELECTOR_PANEL_CMD, CommandCueSelectorPanel);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_EDIT_RESULT_ASC, null); //This is no longer used for anything.
            // WndTopDisplay carries a view number. The values 1 to 4 close panels in
            // WndTopDisplay_Function, and the cue panel commands write the values 7 to 10 into
            // this variable themselves.
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.WndTopDisplay, WndTopDisplay_Function);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdSwitchToShowsPanel, CommandSwitchToShowsPanel);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjSelect, CommandSelectNewProject);

            // From here to the cue update block, the variables are registered without handlers.
            // They are only stored, and no code in this class reacts when they change.
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_IMPORT_RESULT_ASC);

            #region Switches

            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_LIST_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.GIG_LIST_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.USBKEY_LIST_ASC);

            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_SHOWS_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_GIGS_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_PROJECTS_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_USBKEYS_ASC);

            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.VERSION_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.INVALID_FILES_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_SOURCE_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_DEST_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.EXPORT_SOURCE_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.EXPORT_DEST_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.PROJECT_NEW_NAME_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.PROJECT_RENAME_NAME_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_NEW_NAME_ASC);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_RENAME_NAME_ASC);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_SEL_NAME_CMD);
            AttachBlockSv(StateVariableIDs.AutoSurfaceDeviceIDs.XCueListUpdateData);

            //ERROR MESSAGE BOX COMMANDS
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowNew, ResultShowNew);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowDelete, ResultShowDelete);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowRename, ResultShowRename);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultImport, ResultImport);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultExport, ResultExport);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultCueEdit, ResultCueEdit);

            //PROJECT PANEL COMMANDS
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectNew, ResultProjectNew);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectRename, ResultProjectRename);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectDelete, ResultProjectDelete);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectActivate, ResultProjectActivate);
            #endregion Switches

            // GoStartupThread fills VersionAuto with the running assembly's friendly version, and
            // AssignAutomation links it to the rack's surface-version variable.
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.VersionAuto);

            // These command strings have no handler here and are stored only. AssignAutomation
            // links several of them to rack commands.
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjDelete);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjActivate);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjRename);

            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowDelete);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_NAME_SELECT_CMD);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowRename);
            // Variables the view models read and write (project, show, USB and cue-list commands).
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueListProject);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdRequestCueData);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjExport);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjImport);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjNew);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjSave);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowActivate);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowNew);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowSave);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdUsbFileDelete);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.CmdUsbFileRename);
            AttachStringSv(StateVariableIDs.AutoSurfaceDeviceIDs.Cmd_AutoManual);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.AutoSurfaceToolsMode);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ChangeEngineeDesk);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.CueFilterListShowInstanceSW);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.DevEcoSwAuto);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.DeviceUI);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.In_ProjectAutoButtonPressed);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.NewProjectCode);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.NumberOfFx);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.NumberOfGroup);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.NumberOfMatrix);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.Out_ProjectAutoButtonPressed);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.PO_Visible);
            AttachSwitchSv(StateVariableIDs.AutoSurfaceDeviceIDs.ResetAudio);
            // This call comes last, after the whole variable table has been registered.
            SvMap.SetParent(this);
        }

        /// <summary>
        /// Builds the two full-screen selector windows, hidden and placed off-screen, and hands
        /// each one the selector object that CreateSurfaceObjects made. If ChannelSelector or
        /// BusSelector is still null, the window receives a null control. GoStartupThread later
        /// reads ChannelSelectorWnd and BusSelectorWnd through DM, so this method must run before
        /// the startup thread reaches its selector steps.
        /// </summary>
        public void CreateSelectorWindows()
        {
            ChannelSelectorWnd = new ChannelsSelectorWnd(this) {Height = 1080, Width = 1920, Top = 0, Left = 0, Visibility = Visibility.Hidden, ChannelSelectorControl = ChannelSelector};
            // Moves the window left by its own width. With a Width of 1920, Left becomes -1920, so
            // the window lies entirely left of a screen that starts at 0.
            ChannelSelectorWnd.Left = -ChannelSelectorWnd.Width;
            
            BusSelectorWnd = new BusSelectorWnd(this) {Height = 1080, Width = 1920, Top = 0, Left = 0, Visibility = Visibility.Hidden, BusesSelectorControl = BusSelector};
            BusSelectorWnd.Left = -BusSelectorWnd.Width;
        }

        #endregion Constructors

        #region Destructors

        #region Destructor overrides

        /// <summary>
        /// Dispose(false) skips every release in Dispose(bool), so finalization frees none of the
        /// members held here.
        /// </summary>
        ~AutoSurfaceDm()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        #endregion Destructor overrides

        #endregion Destructors

        #region Singleton

        /// <summary>
        /// A lazy singleton: the first read builds the instance with a null device manager.
        /// Assigning any value to this property, even an instance, only clears the field. The next
        /// read then builds a new object with a fresh variable table and null selector fields,
        /// without anything that CreateSurfaceObjects or the startup thread set up.
        /// </summary>
        public static AutoSurfaceDm DM
        {
            get { return instance ?? (instance = new AutoSurfaceDm(null)); }
            set { instance = null; }
        }

        #endregion Singleton

        #region Properties

        // the ViewModel that drives the automation edit panel
        private Etype_AutoSurface.ViewModel.AutomationVM AutomationVM
        {
            // Caches what Factory returns. The first read of any of these properties therefore
            // creates that view model, even when the read is only a null test.
            get { return automationVM ?? (automationVM = Etype_AutoSurface.ViewModel.AutomationVM.Factory()); }
        }

        // the ViewModel that drives the cue settings panel
        private Etype_AutoSurface.ViewModel.CueFilterSettingsVM CueFiltersettingsVM
        {
            // Follows the same pattern. WndTopDisplay_Function reads the backing field
            // cueFilterSettingsVM directly, which bypasses this creation.
            get { return cueFilterSettingsVM ?? (cueFilterSettingsVM = Etype_AutoSurface.ViewModel.CueFilterSettingsVM.Factory()); }
        }

        // the ViewModel that drives the cue selector panel
        private Etype_AutoSurface.ViewModel.CueSelectorVM CueSelectorVM
        {
            get { return cueSelectorVM ?? (cueSelectorVM = Etype_AutoSurface.ViewModel.CueSelectorVM.Factory()); }
        }

        // the ViewModel that drives the cue list editor panel
        private Etype_AutoSurface.ViewModel.CueListEditorVM CueListEditorVM
        {
            get { return cueListEditorVM ?? (cueListEditorVM = Etype_AutoSurface.ViewModel.CueListEditorVM.Factory()); }
        }

        // the ViewModel that drives the cue event editor panel
        private Etype_AutoSurface.ViewModel.CueEventSettingsVM CueEventEditorVM
        {
            get { return cueEventEditorVM ?? (cueEventEditorVM = Etype_AutoSurface.ViewModel.CueEventSettingsVM.Factory()); }
        }

        /// <summary>
        /// Dispose(bool) disposes this window and sets the property to null.
        /// </summary>
        public MainWindow MainWindow { get; set; }

        /// <summary>
        /// GoStartupThread sets this to this instance.
        /// </summary>
        private DeviceManager MyDeviceManager { get; set; }

        /// <summary>
        /// Exposes the variable store. The cue panel commands use it through DM to reach
        /// WndTopDisplay.
        /// </summary>
        public SvMapAuto SvMap { get { return svMap; } }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Links a named surface control to an audio channel variable with two messages. The first
        /// goes to the audio channel and names the control's handle and status variable as the
        /// subscriber. The second goes to the control on this same server and names the audio
        /// variable, the audio handle and the event mode. If the control name is unknown,
        /// surfaceObject stays null, building the first message throws, nothing is sent, and the
        /// error is logged.
        /// </summary>
        public override void AssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, ushort AudioSubscriberSvID,
            ushort SurfaceEventSvID, ushort SurfaceStatusSvID, Message.eEventMode EventMode)
        {
            try
            {
                BaseObject surfaceObject;
                ObjectNameMap.TryGetValue(SurfaceCtrlName, out surfaceObject);

                AudioSubscriptionMsg Msg1 = new AudioSubscriptionMsg
                {
                    SrcHandle = Handle,
                    DestHandle = GetAudioHandle(AudioChannelName),
                    SourceServerID = DeviceServerID,
                    AudioSubscriberSvID = AudioSubscriberSvID,
                    SurfaceSubscriberSvID = SurfaceStatusSvID,
                    SurfaceSubscriberHandle = surfaceObject.Handle
                };
                DmSendMessage(Msg1);

                // DestServerID is set to DeviceServerID, so DmSendMessage hands this message
                // straight to the control's EntryPointMessage and does not use ClientServer.
                SurfaceSubscriptionMsg msg2 = new SurfaceSubscriptionMsg
                {
                    SrcHandle = Handle,
                    DestHandle = surfaceObject.Handle,
                    SourceServerID = DeviceServerID,
                    DestServerID = DeviceServerID,
                    SurfaceSubscriberSvID = SurfaceEventSvID,
                    AudioSubscriberSvID = AudioSubscriberSvID,
                    AudioSubscriberHandle = GetAudioHandle(AudioChannelName),
                    EventMode = EventMode
                };
                
                DmSendMessage(msg2);
            }
            catch (Exception ex)
            {
                Logger.Write("Assignment Error");
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                           MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
        }

        /// <summary>
        /// Starts GoStartupThread on a new named thread and returns at once, so the assignment and
        /// selector setup finish after this call has returned. This try only catches a failure to
        /// create or start the thread. Exceptions inside GoStartupThread are not caught here.
        /// </summary>
        public override void AudioRackRunnin()
        {
            try
            {
                startupThread = new Thread(GoStartupThread) { Name = STR_AutoSurfaceStartupThread };
                startupThread.Start();
            }
            catch (Exception ex)
            {
                Logger.Write("Startup Thread Error:");
                Logger.Write(ex.Message);
            }
        }

        /// <summary>
        /// Logs the active project location and the active and selected project and show names,
        /// after an empty line that serves as a separator. It only reads SvMap and changes nothing.
        /// </summary>
        public void AutoDump()
        {
            Logger.Write(string.Empty);
            Logger.Write(string.Format("Dump:ProjectActiveLocation = '{0}'", GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveLocation)));
            Logger.Write(string.Format("Dump:ProjectActiveName     = '{0}'", GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));
            Logger.Write(string.Format("Dump:ProjectSelectedName   = '{0}'", GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName)));
            Logger.Write(string.Format("Dump:ShowActiveName        = '{0}'", GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName)));
            Logger.Write(string.Format("Dump:ShowSelectedNam       = '{0}'", GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowSelectedName)));
        }

        /// <summary>
        /// A handler with an empty body. It ignores the id it receives.
        /// </summary>
        private void CommandDummy(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
        }

        /// <summary>
        /// When the rack sets this switch to 1, creates and prepares the automation editor, cue
        /// filter, cue list editor and cue event editor view models ahead of use. The cue selector
        /// view model is not part of this preload. Each setup call gets the enum's default value,
        /// because no panel command triggered it.
        /// </summary>
        private void CommandPreLoadWindows(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    AutomationVM.SetupAutomationEditorPanel(default(StateVariableIDs.AutoSurfaceDeviceIDs));
                    CueFiltersettingsVM.DisplayCueFilterSettingsPanel(default(StateVariableIDs.AutoSurfaceDeviceIDs));
                    CueListEditorVM.SetupCueListEditorPanel(default(StateVariableIDs.AutoSurfaceDeviceIDs));
                    CueEventEditorVM.SetupCueEventEditorPanel(default(StateVariableIDs.AutoSurfaceDeviceIDs));
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                // The reset sits outside the try, so the switch returns to 0 whether or not a
                // setup call threw. A failed preload is not tried again until the rack sends 1
                // again.
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// When the rack raises this switch to 1, asks the operator whether to shut down and
        /// answers through CmdShutdownReply. The dialog result becomes a one-letter reply: OK gives
        /// "Y", Yes gives "R", and No, Cancel or any other result gives "N". The reply is written
        /// before PowerScreenInUse is cleared.
        /// </summary>
        private void CommandShutdownConfirm(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    string result = "";

                    // PowerScreenInUse is set to 1 before the dialog and back to 0 after the
                    // reply. If an exception occurs in between, it stays at 1, because the finally
                    // block only clears the command switch.
                    SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.PowerScreenInUse, 1);
                    // The using block ensures that MainSurfaceDisable's Dispose runs when the
                    // block ends, also when the dialog code throws.
                    using (new MainSurfaceDisable(App.ScreenIndex))
                    {
                        MessageBoxWnd msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                        msgBox.MessageBoxWind(App.ScreenIndex, STR_PowerBtn, STR_PowerBtnCnfrm, MessageBoxButton.YesNoCancel, MessageBoxWnd.MessageType.Question, false);
                        // ShowDialog blocks this handler until the operator answers, so the reply
                        // is written only after a choice has been made.
                        msgBox.ShowDialog();
                        switch(msgBox.Result)
                        {
                            case MessageBoxResult.OK:
                                result = "Y";
                                break;
                            case MessageBoxResult.Yes:
                                result = "R";
                                break;
                            case MessageBoxResult.No:
                                result = "N";
                                break;
                            case MessageBoxResult.Cancel:
                                result = "N";
                                break;
                            default:
                                result = "N";
                                break;
                        }

                        SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShutdownReply, result);
                        SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.PowerScreenInUse, 0);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                finally
                {
                    // The finally block resets the command switch on every path, including after
                    // an exception from the dialog.
                    SetSwitchValue(SvID, 0);
                }
            }
        }

        /// <summary>
        /// When the rack writes a snapshot file name here, offers to reload that snapshot; a null
        /// or empty name does nothing. The caption and icon depend on the console start mode stored
        /// in the current user's registry, and OK or Yes writes "Y" to CmdLoadSnapShotReply while
        /// any other result writes "N". Unlike the switch commands, this handler leaves the name in
        /// the variable afterwards.
        /// </summary>
        private void CommandLoadSnapShotConfirm(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            StateVars sv = GetSV(SvID);
            String filename = ((StateVarsString)sv).Data;
            if (!String.IsNullOrEmpty(filename))
            {
                try
                {
                    string result = "";

                    using (new MainSurfaceDisable(App.ScreenIndex))
                    {
                        // Despite its name, this variable holds the dialog's message text: the
                        // confirmation sentence with the file name inserted.
                        string buttons = String.Format(STR_PowerSnapShotCnfrm, filename);
                        MessageBoxWnd msgBox;

                        bool isAWarmStart = false;
                        // OpenSubKey returns null when the key is absent, which keeps the
                        // cold-start default.
                        RegistryKey infoKey = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true);
                        if (infoKey != null)
                        {
                            // GetValue returns null for a missing value, and the cast keeps that
                            // null. A value of a non-string type makes the cast throw; the outer
                            // catch then logs it and no reply is written.
                            String startMode = (string)infoKey.GetValue(CDC_Strings.STR_CDC_ConsoleStartMode);
                            if (startMode != null)
                            {
                                if (startMode == CDC_Strings.STR_CDC_ColdStartFlag)
                                {
                                    isAWarmStart = false;
                                }
                                else if (startMode == CDC_Strings.STR_CDC_WarmStartFlag)
                                {
                                    isAWarmStart = true;
                                }
                            }
                        }

                        // Only the warm-start flag selects the warm caption with the error icon.
                        // The cold-start flag, a missing key, a missing value or any other string
                        // selects the plain caption with the warning icon.
                        if (isAWarmStart)
                        {
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 24, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_WarmPowerSnapShot, buttons, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Error, true);
                        }
                        else
                        {
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 24, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_PowerSnapShot, buttons, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Warning, true);
                        }
                        msgBox.ShowDialog();

                        switch(msgBox.Result)
                        {
                            case MessageBoxResult.OK:
                            case MessageBoxResult.Yes:
                                result = "Y";
                                break;
                            case MessageBoxResult.No:
                            case MessageBoxResult.Cancel:
                                result = "N";
                                break;
                            default:
                                result = "N";
                                break;
                        }

                        // The reply is written through DM, which is this object unless the
                        // singleton has been cleared.
                        DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdLoadSnapShotReply, result);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
            }
        }

        /// <summary>
        /// When the switch reads 1, opens the automation editor and passes the triggering id to
        /// SetupAutomationEditorPanel. The new-project, new-show and edit-show commands call that
        /// same method with their own ids. The switch is reset whether or not setup threw.
        /// </summary>
        private void CommandProjectEditPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandProjectEditPanel");
                    AutomationVM.SetupAutomationEditorPanel(SvID);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// When the switch reads 1, shows the cue filter settings panel. The order is: write 7 into
        /// WndTopDisplay and notify its subscribers, close the other cue panels, set this panel up,
        /// then reset the switch. The cue list editor, cue event editor and cue selector commands
        /// follow the same order with 8, 9 and 10.
        /// </summary>
        private void CommandCueSettingsPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandCueFilterSettingsPanel");
                    StateVars sv;
                    // This goes through DM.SvMap rather than SetSwitchValue: the value is written
                    // onto the variable object, and NotifySubscriber is called explicitly.
                    DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.WndTopDisplay, out sv);
                    ((StateVarsSwitch)sv).Data = 7;
                    sv.NotifySubscriber();
                    // Closing the others before setup leaves only this cue panel open. Inside
                    // ExitAnyOtherVMsExcept, reading each view-model property also creates any
                    // view model that did not exist yet.
                    ExitAnyOtherVMsExcept(CueFiltersettingsVM);
                    CueFiltersettingsVM.DisplayCueFilterSettingsPanel(SvID);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Follows the same sequence as the cue settings command, with view number 8 and the cue
        /// list editor.
        /// </summary>
        private void CommandCueListEditorPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandCueListEditorPanel");
                    StateVars sv;
                    DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.WndTopDisplay, out sv);
                    ((StateVarsSwitch)sv).Data = 8;
                    sv.NotifySubscriber();
                    ExitAnyOtherVMsExcept(CueListEditorVM);
                    CueListEditorVM.SetupCueListEditorPanel(SvID);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// When the switch reads 1, closes the cue list editor with Exit(true, true).
        /// ExitAnyOtherVMsExcept and WndTopDisplay_Function close the same editor with Exit(true,
        /// false). The null test reads the property, so it creates the view model first if none
        /// exists.
        /// </summary>
        private void CommandCancelCueListEditorPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandCancelCueListEditorPanel");
                    if (CueListEditorVM != null)
                        CueListEditorVM.Exit(true, true);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Follows the same sequence as the cue settings command, with view number 9 and the cue
        /// event editor.
        /// </summary>
        private void CommandCueEventEditorPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandCueEventEditorPanel");
                    StateVars sv;
                    DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.WndTopDisplay, out sv);
                    ((StateVarsSwitch)sv).Data = 9;
                    sv.NotifySubscriber();
                    ExitAnyOtherVMsExcept(CueEventEditorVM);
                    CueEventEditorVM.SetupCueEventEditorPanel(SvID);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Follows the same sequence with view number 10, which WndTopDisplay_Function handles in
        /// its default case. The selector is prepared with SetupSelectorPanel instead of a
        /// Setup…Panel method.
        /// </summary>
        private void CommandCueSelectorPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandCueSelectorPanel");
                    StateVars sv;
                    DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.WndTopDisplay, out sv);
                    ((StateVarsSwitch)sv).Data = 10;
                    sv.NotifySubscriber();
                    ExitAnyOtherVMsExcept(CueSelectorVM);
                    CueSelectorVM.SetupSelectorPanel(SvID);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Closes every cue panel except the one passed in, comparing by reference; the automation
        /// view model is not touched. The cue list editor is the only one closed with a second
        /// argument, false here and true in the cancel command.
        /// </summary>
        private void ExitAnyOtherVMsExcept(SharedUserControls.ViewModelBase myVM)
        {
            // "false" for discard/exit does not call back
            if (CueFiltersettingsVM != null && CueFiltersettingsVM != myVM)
                CueFiltersettingsVM.Exit(true);
            if (CueListEditorVM != null && CueListEditorVM != myVM)
                CueListEditorVM.Exit(true, false);
            if (CueEventEditorVM != null && CueEventEditorVM != myVM)
                CueEventEditorVM.Exit(true);
            if (CueSelectorVM != null && CueSelectorVM != myVM)
                CueSelectorVM.Exit(true);
        }

        /// <summary>
        /// A one-shot flag read by WndTopDisplay_Function. When it is true, the next view number
        /// from 1 to 4 leaves AutomationVM open and sets the flag back to false. When it is false,
        /// that view number exits AutomationVM.
        /// </summary>
        public bool KeepModal { get; set; }

        /// <summary>
        /// Reacts to the view number the rack writes to WndTopDisplay. Views 1 to 4 close
        /// AutomationVM, unless KeepModal is set, and then the cue filter, cue list and cue event
        /// panels. Every other value does nothing, including the 7 to 10 written by the cue panel
        /// commands. For example, 3 closes the panels and 8 reaches the final break.
        /// </summary>
        private void WndTopDisplay_Function(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            StateVars sv;
            SvMap.TryGetValue(SvID, out sv);

            switch ((int)((StateVarsSwitch)sv).Data)
            {
                case 1: // VIEW_PROJECTS
                case 2: // VIEW_SHOWS
                case 3: // VIEW_PROJECT_NEW
                case 4: // VIEW_PROJECT_RENAME
                    // not for the modal editor
                    if (!KeepModal)
                        AutomationVM.Exit();
                    else
                        KeepModal = false;
                    // These three calls use the backing fields, not the properties, so they reach
                    // only view models that an earlier property read created.
                    cueFilterSettingsVM.Exit(true);
                    cueListEditorVM.Exit(true, false);
                    cueEventEditorVM.Exit(true);
                    break;
                case 5: // VIEW_SHOW_NEW
                case 6: // VIEW_SHOW_RENAME
                case 7: // VIEW_CUE_SETTINGS
                case 8: // VIEW_CUE_LIST_EDITOR
                case 9: // VIEW_CUE_EVENT_EDITOR
                default:
                    break;
            }
        }

        /// <summary>
        /// When the switch reads 1, opens the automation editor for a new project and resets the
        /// switch. It follows the same pattern as the project and show edit commands.
        /// </summary>
        private void CommandProjectNewPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandProjectNewPanel");
                    AutomationVM.SetupAutomationEditorPanel(SvID);
                }
                catch(Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                               MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Any non-zero value switches to the project list and resets the switch.
        /// </summary>
        private void CommandSwitchToProjectPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            // GetSwitchValue reads the byte through SvMap. Unlike the panel commands, this test
            // accepts any value above 0.
            byte switchValue = GetSwitchValue(SvID);
            if (switchValue > 0)
            {
                // Setting CurrentView changes AutomationVM's list view directly, without calling
                // any panel setup method.
                AutomationVM.CurrentView = Etype_AutoSurface.ViewModel.AutomationVM.EditListView.VIEW_PROJECTS;
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Works like the project-panel command but selects the shows list. Any value above 0
        /// triggers it, and it writes 0 back.
        /// </summary>
        private void CommandSwitchToShowsPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            byte switchValue = GetSwitchValue(SvID);
            if (switchValue > 0)
            {
                AutomationVM.CurrentView = Etype_AutoSurface.ViewModel.AutomationVM.EditListView.VIEW_SHOWS;
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Copies a non-empty project name into AutomationVM's edit panel header. A null or empty
        /// name leaves the header unchanged, and the variable itself is never cleared.
        /// </summary>
        private void CommandSelectNewProject(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            StateVars sv = GetSV(SvID);
            String projectName = ((StateVarsString)sv).Data;
            if (!String.IsNullOrEmpty(projectName))
            {
                AutomationVM.EditPanelHeader = projectName;
            }
        }

        /// <summary>
        /// When the switch reads 1, opens the show edit panel. On failure only the exception
        /// message is logged, and the switch is reset either way.
        /// </summary>
        private void CommandShowEditPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandShowEditPanel");
                    AutomationVM.SetupAutomationEditorPanel(SvID);
                }
                catch(Exception ex)
                {
                    Logger.Write("CommandShowEditPanel: " + ex.Message);
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Resets the switch to 0 whenever this handler sees a 1. Any other value stays as it is.
        /// </summary>
        private void PowerScreenInUse(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// When the switch reads 1, opens the new-show panel through the same setup method as the
        /// other automation editor commands, then resets the switch.
        /// </summary>
        private void CommandShowNewPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data == 1)
            {
                try
                {
                    Logger.Write("CommandShowNewPanel");
                    AutomationVM.SetupAutomationEditorPanel(SvID);
                }
                catch (Exception ex)
                {
                    Logger.Write("CommandShowNewPanel: " + ex.Message);
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Registers this device and its two selector objects in the handle and name maps. This
        /// device takes the current handle, 0 on a first call, and ClientServer's pipe name. The
        /// selectors take the next two handles with the names ChannelsSelector and BusSelector.
        /// This must run before CreateSelectorWindows and the startup thread, which both use the
        /// selector fields.
        /// </summary>
        public void CreateSurfaceObjects()
        {
            try
            {
                Handle = CurrentHandle;
                CurrentHandle++;
                Name = ClientServer.PipeName;
                AddObject(this);

                // The post-increment inside the initializer assigns the current counter and then
                // advances it. The cast works because AddObject returns the same object it was
                // given.
                ChannelSelector = (ChannelSelectorObjW)AddObject(new ChannelSelectorObjW(this) { Handle = CurrentHandle++, Name = STR_ChannelsSelector });
                BusSelector = (BusSelectorObjW)AddObject(new BusSelectorObjW(this) { Handle = CurrentHandle++, Name = STR_BusSelector });
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                           MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
        }

        /// <summary>
        /// Adds the object under both its handle and its name and returns it unchanged, so a caller
        /// can register it and keep a typed reference in one expression. Handle and Name must be
        /// set beforehand, because they become the keys.
        /// </summary>
        private BaseObject AddObject(BaseObject obj)
        {
            ObjectHandleMap.Add(obj.Handle, obj);
            ObjectNameMap.Add(obj.Name, obj);
            return obj;
        }

        /// <summary>
        /// Releases managed members through Dispose(true), then suppresses finalization so that the
        /// finalizer's Dispose(false) does not run later.
        /// </summary>
        private void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // Take object off finalization queue
        }

        /// <summary>
        /// Routes a message. If its destination server is this device's server, the message goes
        /// directly to the local object registered under its destination handle, and 0 is returned.
        /// Otherwise ClientServer sends it and its return value is passed back. Any exception on
        /// either path is logged, and 0 is returned.
        /// </summary>
        public override int DmSendMessage(Message mess)
        {
            try
            {
                if (mess.DestServerID == DeviceServerID) // Check to see if local or not
                {
                    BaseObject obj;
                    // If no object is registered under the handle, obj is left null, the next call
                    // throws, and the message is dropped with a log entry.
                    ObjectHandleMap.TryGetValue(mess.DestHandle, out obj);
                    obj.EntryPointMessage(mess);
                }
                else
                {
                    return ClientServer.SendClientMessage(mess);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                           MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
            return 0;
        }

        /// <summary>
        /// Entry point for messages addressed to this device's handle; messages for any other
        /// handle go to the base class. For put and get messages, DecodeMessage runs with the
        /// matching variable, and then the handler registered for that id, if any, is logged and
        /// queued through ExecuteOnDispatcherThread. Subscription messages subscribe the named
        /// surface variable to the given audio variable, handle and server. The method always
        /// returns 0, and any exception is logged here.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            if (message.DestHandle != Handle)
            {
                base.EntryPointMessage(message);
                return 0;
            }

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.PUT_SV_VALUE_MSG:
                    case Message.eMsgType.GET_SV_VALUE_MSG:
                        {
                            StateVariableIDs.AutoSurfaceDeviceIDs svID = (StateVariableIDs.AutoSurfaceDeviceIDs)message.SvParamID;
                            DecodeMessage(message, GetSV(svID));
                            CommandHandler handler;
                            // For ids registered without a handler, TryGetValue leaves handler
                            // null. Such ids produce no log line and no call, after DecodeMessage
                            // has already run for them.
                            svFunctionMap.TryGetValue(svID, out handler);
                            if (handler != null)
                            {
                                Logger.Write(string.Format("AUTO SURFACE DM MSG:  SvID = {0} ({1}), Handler = \"{2}\".", (int)svID, svID.ToString(), handler.Method));
                                // The lambda captures svID and handler from this case block, so
                                // the queued call runs the handler found here with the same id.
                                ExecuteOnDispatcherThread(() => handler(svID));
                            }
                        }
                        break;
                    case Message.eMsgType.SURFACE_SUBSCRIPTION_MSG:
                        SurfaceSubscriptionMsg msg = (SurfaceSubscriptionMsg)message;
                        StateVars sv = GetSV((StateVariableIDs.AutoSurfaceDeviceIDs)msg.SurfaceSubscriberSvID);
                        // Subscribes the surface variable named by SurfaceSubscriberSvID to the
                        // audio variable, handle and server carried in the message.
                        sv.SubscribeTo(msg.AudioSubscriberSvID, msg.AudioSubscriberHandle, msg.AudioServerID, false);
                        break;
                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write("Exception in AutoSurface top level Message loop (EntryPointMessage) - see following message:");
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                           MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
            return 0;
        }

        /// <summary>
        /// These getters are thin wrappers over SvMap. Other classes reach them through DM.
        /// </summary>
        public string GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            return SvMap.GetStringValue(svID);
        }

        public byte[] GetBlockValue(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            return SvMap.GetBlockValue(svID);
        }

        /// <summary>
        /// Declared virtual, so a derived class may change how variables are looked up. Every
        /// handler in this class reads its variable through this method.
        /// </summary>
        public virtual StateVars GetSV(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            return SvMap.GetSV(svID);
        }

        private byte GetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs svID)
        {
            return SvMap.GetSwitchValue(svID);
        }

        /// <summary>
        /// Forwards a hardware event to the surface object registered under the tag name. An
        /// unknown tag leaves the object null, and an object that is not a SurfaceObject fails the
        /// cast. In both cases the error is logged with the tag and the event is dropped.
        /// </summary>
        public override void HardwareEventFunction(string tagName, byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
        {
            try
            {
                BaseObject tmpBase;
                ObjectNameMap.TryGetValue(tagName, out tmpBase);
                SurfaceObject curSurfaceObject = (SurfaceObject)tmpBase;
                curSurfaceObject.HardwareEvent(DataBlock, HardwareID);
            }
            catch(Exception ex)
            {
                Logger.Write(string.Format("Can't Find Hardware Object [{0}]", tagName));
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                           MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
        }

        /// <summary>
        /// Forwards the same way, but first finds the tag for the hardware id in HardwareEventMap.
        /// An id without a tag fails in the lookups and is logged with the id.
        /// </summary>
        public override void HardwareEventFunction(byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
        {
            try
            {
                String TagName;
                HardwareEventMap.TryGetValue(HardwareID, out TagName);
                BaseObject tmpBase;
                ObjectNameMap.TryGetValue(TagName, out tmpBase);
                SurfaceObject curSurfaceObject = (SurfaceObject)tmpBase;
                curSurfaceObject.HardwareEvent(DataBlock, HardwareID);
            }
            catch(Exception ex)
            {
                Logger.Write(string.Format("Can't Find Hardware Object [{0}]", HardwareID.ToString()));
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                           MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
        }

        /// <summary>
        /// The handler for CmdShowExport has an empty body. EntryPointMessage stores each value and
        /// logs the dispatch, and nothing else happens.
        /// </summary>
        private void OldCommandShowExport(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
        }

        /// <summary>
        /// The handler for CmdShowImport has an empty body, just like the export handler above.
        /// </summary>
        private void OldCommandShowImport(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
        }

        /// <summary>
        /// Shows a warning for a project activation result. Failed and
        /// CannotActivateAProjectWithNoShows each get their own message, while Success and any
        /// other non-zero code show nothing. The switch is reset afterwards, also when building or
        /// showing the dialog throws.
        /// </summary>
        private void ResultProjectActivate(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultProjectActivate");
                    // The stored value is cast to the result enum, so a code without a matching
                    // case leaves msgBox null and no dialog appears.
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch(result)
                    {
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_ActivateProject, STR_CouldNotActivateProject, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.CannotActivateAProjectWithNoShows:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_ActivateProject, STR_CannotActivateAProjectWithNoShows, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.Success:
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch(Exception ex)
                {
                    Logger.Write(ex.Message);
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Has the same shape as the activation result. Failed and
        /// CannotDeleteAProjectThatContainsShows are the codes that produce a delete warning.
        /// </summary>
        private void ResultProjectDelete(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultProjectDelete");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch(result)
                    {
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_DeleteProject, STR_CouldNotDeleteProject, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.CannotDeleteAProjectThatContainsShows:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_DeleteProject, STR_CannotDeleteAProjectThatContainsShows, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.Success:
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch(Exception ex)
                {
                    Logger.Write(ex.Message);
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Handles the new-project result. ProjectAlreadyExists and Failed each show a warning
        /// under the Project caption; Success has no case and stays silent.
        /// </summary>
        private void ResultProjectNew(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultProjectNew");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch(result)
                    {
                        case Utils.FileOperationResult.ProjectAlreadyExists:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Project, STR_ProjectAlreadyExists, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Project, STR_CouldNotCreateNewProject, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch(Exception ex)
                {
                    Logger.Write("ResultProjectNew: " + ex.Message);
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Handles the rename result with the same two codes as a new project, shown under the
        /// Rename Project caption.
        /// </summary>
        private void ResultProjectRename(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultProjectRename");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch(result)
                    {
                        case Utils.FileOperationResult.ProjectAlreadyExists:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_RenameProject, STR_ProjectAlreadyExists, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_RenameProject, STR_CouldNotRenameProject, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch(Exception ex)
                {
                    Logger.Write("ResultProjectRename: " + ex.Message);
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Handles the show-delete result. CannotDeleteTheOnlyShow and Failed produce warnings, and
        /// any other code stays silent.
        /// </summary>
        private void ResultShowDelete(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultShowDelete");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch(result)
                    {
                        case Utils.FileOperationResult.CannotDeleteTheOnlyShow:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_DeleteShow, STR_CannotDeleteTheOnlyShow, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_DeleteShow, STR_CouldNotDeleteShow, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch(Exception ex)
                {
                    Logger.Write(string.Format("ResultShowNew: {0}", ex.Message));
                }
                SetSwitchValue(SvID, 0);
            }
        }


        /// <summary>
        /// Handles the import result. FileVersionIncompatible, USBDevReadError and Failed each
        /// produce an error dialog under the Import Failed caption; Success stays silent.
        /// </summary>
        private void ResultImport(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultImport");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch(result)
                    {
                        case Utils.FileOperationResult.FileVersionIncompatible:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Import, STR_FileVersionIncompatible, MessageBoxButton.OK, MessageBoxWnd.MessageType.Error, false);
                            break;
                        case Utils.FileOperationResult.USBDevReadError:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Import, STR_USBDevReadError, MessageBoxButton.OK, MessageBoxWnd.MessageType.Error, false);
                            break;
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Import, STR_CouldNotImportFile, MessageBoxButton.OK, MessageBoxWnd.MessageType.Error, false);
                            break;
                        case Utils.FileOperationResult.Success:
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("ResultImport: {0}", ex.Message));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Handles the export result. Failed, NoDestinationDevice, DeviceWriteProtected and
        /// DeviceFull each produce a warning. Only Success does extra work: it reloads the USB key
        /// file list through AutomationVM.LoadUSBKeyFiles. The whole exception is logged here, not
        /// just its message.
        /// </summary>
        private void ResultExport(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultExport");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;

                    switch(result)
                    {
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Export, STR_CouldNotExport, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.NoDestinationDevice:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Export, STR_NoDestinationDevice, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.DeviceWriteProtected:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Export, STR_DeviceWriteProtected, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.DeviceFull:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Export, STR_DeviceFull, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.Success:
                            AutomationVM.LoadUSBKeyFiles();
                            break;
                    }
                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("ResultImport: {0}", ex));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Reads the cue-list update result as a plain number. A value of 1 only writes a success
        /// log line, and any value above 1 shows the failure warning. This dialog is shown inside
        /// MainSurfaceDisable(0), with screen index 0 instead of App.ScreenIndex.
        /// </summary>
        private void ResultCueEdit(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultCueEdit");
                    int result = ((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    if (result == 1)
                        Logger.Write("Cue List filters successfully Updated.");
                    else if (result > 1)
                    {
                        msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                        msgBox.MessageBoxWind(App.ScreenIndex, STR_CueListUpdate, STR_CueListUpdateFailure, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                    }

                    if (msgBox != null)
                    {
                        using (new MainSurfaceDisable(0))
                        {
                            msgBox.ShowDialog();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("ResultImport: {0}", ex.Message));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Handles the new-show result. Failed and ShowAlreadyExists produce warnings under the
        /// Show caption.
        /// </summary>
        private void ResultShowNew(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultShowNew");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch(result)
                    {
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Show, STR_CouldNotCreateNewShow, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.ShowAlreadyExists:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Show, STR_ShowNameAlreadyExists, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch(Exception ex)
                {
                    Logger.Write(string.Format("ResultShowNew: {0}", ex.Message));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Handles the show-rename result. ShowAlreadyExists and Failed produce warnings, also
        /// under the Show caption.
        /// </summary>
        private void ResultShowRename(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            if (((StateVarsSwitch)GetSV(SvID)).Data > 0)
            {
                try
                {
                    Logger.Write("ResultShowRename");
                    Utils.FileOperationResult result = (Utils.FileOperationResult)((StateVarsSwitch)GetSV(SvID)).Data;
                    MessageBoxWnd msgBox = null;
                    switch (result)
                    {
                        case Utils.FileOperationResult.ShowAlreadyExists:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Show, STR_ShowNameAlreadyExists, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                        case Utils.FileOperationResult.Failed:
                            msgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            msgBox.MessageBoxWind(App.ScreenIndex, STR_Show, STR_CouldNotRenameShow, MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            break;
                    }

                    if (msgBox != null)
                    {
                        msgBox.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("ResultShowRename: {0}", ex.Message));
                }
                SetSwitchValue(SvID, 0);
            }
        }

        /// <summary>
        /// Only logs the new tree text. AssignAutomation links this variable to the rack's
        /// WDS_DATA_ASC.
        /// </summary>
        private void SetAutoTree(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                Logger.Write(string.Format("SetAutoTree = '{0}'", ((StateVarsString)sv).Data));
            }
            catch (Exception ex)
            {
                Logger.Write("SetAutoTree Error");
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Has an empty body: the active cue location is stored, but nothing reacts to it.
        /// </summary>
        private void SetCueActiveLocation(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            
        }

        /// <summary>
        /// Logs the active project name and passes it to AutomationVM. Any exception, including one
        /// from the view model, is logged and swallowed.
        /// </summary>
        private void SetProjectActiveName(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                Logger.Write(string.Format("SetProjectActiveName = '{0}'", ((StateVarsString)sv).Data));
                AutomationVM.SetProjectNameActive(((StateVarsString)sv).Data);
            }
            catch(Exception ex)
            {
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Only logs the active project location.
        /// </summary>
        private void SetProjectCurrentLocation(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                Logger.Write(string.Format("SetCurrentProjectLocation = '{0}'", ((StateVarsString)sv).Data));
            }
            catch (Exception ex)
            {
                Logger.Write("SetCurrentProjectLocation Error");
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Logs the selected project name and passes it to AutomationVM.SetProjectNameSelected.
        /// </summary>
        private void SetProjectSelectedName(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                string projectName = ((StateVarsString)sv).Data;
                Logger.Write(string.Format("SetProjectSelectedName = '{0}'", projectName));
                AutomationVM.SetProjectNameSelected(projectName);
            }
            catch(Exception ex)
            {
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the string only as a trigger. After logging it, AutomationVM reloads the active
        /// project's show names, then the project names, then the show names.
        /// </summary>
        private void SetProjectSelectedShowsList(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                Logger.Write(string.Format("SetProjectSelectedShowsList = '{0}'", ((StateVarsString)sv).Data));
                AutomationVM.ReloadActiveProjectShowNames();
                AutomationVM.ReloadProjectNames();
                AutomationVM.ReloadShowNames(); 
            }
            catch(Exception ex)
            {
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Hands the show list for the cue-list project to the filter, list editor and event editor
        /// view models. The value is read twice: once from the triggering variable for the log, and
        /// once by id through DM. Both reads hit the same variable, because this handler is
        /// attached to CueListShows. An empty list changes nothing, so the panels keep their
        /// previous names.
        /// </summary>
        private void SetShowsListForProject(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            Logger.Write(string.Format("SetShowsListForProject = '{0}'", ((StateVarsString)GetSV(SvID)).Data));
            string showsList = DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CueListShows);
            if (!String.IsNullOrEmpty(showsList))
            {
                CueFiltersettingsVM.LoadShowNames(showsList);
                CueListEditorVM.LoadShowNames(showsList);
                CueEventEditorVM.LoadShowNames(showsList);
            }
        }

        /// <summary>
        /// Reassembles cue-list XML from block updates and, for a CueDisplay command, gives the
        /// full text to every cue view model. The splitter stays in a field between calls until
        /// RxMessage returns true. Then the text is parsed, its header is read, and the splitter is
        /// dropped so the next message starts with a new one. Null or empty blocks are ignored.
        /// </summary>
        private void SetCueDataForShow(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            byte[] data = DM.GetBlockValue(StateVariableIDs.AutoSurfaceDeviceIDs.XCueListData);
            try
            {
                String versionNo = null, isForMaster = null;
                bool isForThisPc = false;
                ConstStrings.RemoteCueCommand rCueCmd = default(ConstStrings.RemoteCueCommand);
                if (data != null && data.Length > 0)
                {
                    // The splitter is created on the first block of a message and kept until
                    // RxMessage reports a complete message.
                    if (_XmlByteSplitter == null)
                        _XmlByteSplitter = new XmlByteSplitter();
                    if (_XmlByteSplitter.RxMessage(data))
                    {
                        String message = _XmlByteSplitter.ReceivedMessage;
                        // XElement.Parse throws on malformed XML. The catch then logs the error,
                        // and on that path the splitter field keeps its current value.
                        XElement xCueList = XElement.Parse(message);
                        CueRepository.GetXCueListHeaderInfo(xCueList, out rCueCmd, out isForThisPc, out versionNo, out isForMaster);
                        // For any other command, the code below still clears the splitter, so that
                        // message's text is discarded.
                        if (rCueCmd == ConstStrings.RemoteCueCommand.CueDisplay)
                        {
                            // Each null test reads the creating property. After this block all
                            // four cue view models exist, and each has received the same message
                            // text.
                            if (CueFiltersettingsVM != null)
                                CueFiltersettingsVM.LoadCues(_XmlByteSplitter.ReceivedMessage);
                            if (CueListEditorVM != null)
                                CueListEditorVM.LoadCues(_XmlByteSplitter.ReceivedMessage);
                            if (CueEventEditorVM != null)
                                CueEventEditorVM.LoadCues(_XmlByteSplitter.ReceivedMessage);
                            if (CueSelectorVM != null)
                                CueSelectorVM.LoadCues(_XmlByteSplitter.ReceivedMessage);
                        }

                        _XmlByteSplitter.MsgPartsToSend.Clear();
                        _XmlByteSplitter = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                           MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
        }

        /// <summary>
        /// Holds a partly received cue-list message between calls of SetCueDataForShow. It is null
        /// when no message is in progress.
        /// </summary>
        private XmlByteSplitter _XmlByteSplitter = null;

        /// <summary>
        /// Logs the new active-project show list, then has AutomationVM reload only the active
        /// project's show names.
        /// </summary>
        private void SetActiveProjectShowsList(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                Logger.Write(string.Format("SetProjectSelectedShowsList = '{0}'", ((StateVarsString)sv).Data));
                AutomationVM.ReloadActiveProjectShowNames();
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// When a new project list arrives, AutomationVM, the cue filter settings and the two cue
        /// editors reload their project names; the cue selector is not told. The string itself is
        /// only logged.
        /// </summary>
        private void SetProjectsList(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                Logger.Write(string.Format("SetProjectsList = '{0}'", ((StateVarsString)sv).Data));
                AutomationVM.ReloadProjectNames();
                CueFiltersettingsVM.ReloadProjectNames();
                CueListEditorVM.LoadProjectNames();
                CueEventEditorVM.LoadProjectNames();
            }
            catch(Exception ex)
            {
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Has an empty body: the active show location is stored, but nothing reacts to it.
        /// </summary>
        private void SetShowLocationActive(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
        }

        /// <summary>
        /// Logs the active show name and passes it to AutomationVM.SetShowNameActive.
        /// </summary>
        private void SetShowNameActive(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                string curShow = ((StateVarsString)sv).Data;
                Logger.Write(string.Format("SetActiveShowName = '{0}'", curShow));
                AutomationVM.SetShowNameActive(curShow);
            }
            catch (Exception ex)
            {
                Logger.Write("SetCurrentShowName Error");
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Logs the selected show name and passes it to AutomationVM. On failure only the exception
        /// message is logged.
        /// </summary>
        private void SetShowNameSelected(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                string selShow = ((StateVarsString)sv).Data;
                Logger.Write(string.Format("SetSelectedShowName = '{0}'", selShow));
                AutomationVM.SetShowNameSelected(selShow);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.Message);
            }
        }

        /// <summary>
        /// These setters write through SvMap. Handlers here use SetSwitchValue to put command
        /// switches back to 0, and the confirm handlers use SetStringValue to send their replies.
        /// </summary>
        public void SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs svID, string newDataValue)
        {
            SvMap.SetStringValue(svID, newDataValue);
        }

        public void SetBlockValue(StateVariableIDs.AutoSurfaceDeviceIDs svID, byte[] newDataValue)
        {
            SvMap.SetBlockValue(svID, newDataValue);
        }

        public void SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs svID, byte newDataValue)
        {
            SvMap.SetSwitchValue(svID, newDataValue);
        }

        /// <summary>
        /// Acts on any non-null USB key name, including an empty one. It raises RaiseSvEvent with
        /// this id, then asks AutomationVM to display the name.
        /// </summary>
        private void SetUSBKeyName(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                string curName = ((StateVarsString)sv).Data;
                Logger.Write(string.Format("SetUSBKeyName = '{0}'", curName));
                if (curName != null)
                {
                    OnRaiseSvEvent(new SvEventArgs(SvID));
                    AutomationVM.DisplayUSBKeyName();
                }
            }
            catch (Exception ex)
            {
                Logger.Write("SetUSBKeyName Error");
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Holds a partly received USB export list between calls of SetUSBGalritraExports.
        /// </summary>
        private XmlMsgSplitter _xmlMsgSplitter = null;

        /// <summary>
        /// Collects the USB export list text through an XmlMsgSplitter kept in a field. Once
        /// RxMessage returns true, the assembled XML goes to AutomationVM.USBExportFilesXmlList,
        /// subscribers are told through RaiseSvEvent, the file list is reloaded, and the splitter
        /// is dropped. A null or empty value instead clears both the XML text and the file
        /// collection, and leaves any splitter in progress untouched.
        /// </summary>
        private void SetUSBGalritraExports(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            try
            {
                StateVars sv = GetSV(SvID);
                string curExports = ((StateVarsString)sv).Data;
                if (!String.IsNullOrEmpty(curExports))
                {
                    if (_xmlMsgSplitter == null)
                        _xmlMsgSplitter = new XmlMsgSplitter();
                    if (_xmlMsgSplitter.RxMessage(curExports))
                    {
                        AutomationVM.USBExportFilesXmlList = _xmlMsgSplitter.ReceivedMessage;
                        OnRaiseSvEvent(new SvEventArgs(SvID));
                        AutomationVM.LoadUSBKeyFiles();
                        _xmlMsgSplitter = null;
                    }
                }
                else
                {
                    AutomationVM.USBExportFilesXmlList = String.Empty;
                    AutomationVM.UsbExportFiles.Clear();
                }
            }
            catch(Exception ex)
            {
                Logger.Write("SetUSBGalritraShows Error");
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Raises RaiseSvEvent with the static instance as the sender, and does nothing when there
        /// are no subscribers. If DM's setter has cleared the singleton, the sender is null.
        /// </summary>
        private static void OnRaiseSvEvent(SvEventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler<SvEventArgs> raiseEvent = RaiseSvEvent;
            if (raiseEvent != null)
            {
                raiseEvent(instance, e);
            }
        }

        #endregion Public Methods

        #region Private methods

        /// <summary>
        /// When called with true, releases MainWindow, the background worker and the saved cursor,
        /// and sets each field to null so that a second call skips them. When called with false, it
        /// does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (MainWindow != null)
                {
                    MainWindow.Dispose();
                    MainWindow = null;
                }
                if (worker != null)
                {
                    worker.Dispose();
                    worker = null;
                }
                if (savedCursor != null)
                {
                    savedCursor.Dispose();
                    savedCursor = null;
                }
            }
        }

        /// <summary>
        /// Links each audio-rack variable to the variable of the same role on this surface, for
        /// both subscriber and status. A few names differ: rack WDS_DATA_ASC feeds
        /// EDIT_FILELIST_TREEVIEW_ASC, GALRITRA_GIG_ASC feeds GALRITRA_GIGS_ASC, and
        /// CUE_SELECTOR_SHOW_CMD also drives CUE_SELECTOR_PANEL_CMD, whose selected cues
        /// (Cmd_AutoManual) answer on the engine's XCueRippleSelectionCues. SHOW_RENAME_CMD comes from
        /// the centre master surface instead of the rack. Nothing takes effect until ActivateSet.
        /// </summary>
        private void AssignAutomation()
        {
            // The named set that collects the links below, created with this device as its owner.
            AssignmentSet assignmentSet = new AssignmentSet(STR_AutomationAssignments, this);

            // Each call links a rack variable to one local variable, which serves as both
            // subscriber and status, point to point, under this device's Name.
            // CreateSurfaceObjects sets Name, so it must have run before the startup thread
            // reaches this method.
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_NAMES_LIST, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectsList, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectsList, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_LOCATION_ACTIVE, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveLocation, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveLocation, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_NAME_ACTIVE, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_NAME_SELECTED, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_SELECTED_SHOWS_LIST, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedShowsList, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedShowsList, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.ACTIVE_PROJECT_SHOWS_LIST, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ActiveProjectShowsList, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ActiveProjectShowsList, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_LOCATION_ACTIVE, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveLocation, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveLocation, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_ACTIVE_NAME, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_NAME_SELECTED, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ShowSelectedName, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ShowSelectedName, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_ACTIVE_LOCATION, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CueActiveLocation, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CueActiveLocation, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.WDS_DATA_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.AutoTree, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.AutoTree, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.GALRITRA_USBCADACEXPORTS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.USBGalritraExports, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.USBGalritraExports, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.USBKEY_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.USBKeyName, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.USBKeyName, Message.eConnectionControlCodes.DestinationPointToPoint);
            // Commands from the rack that open panels or ask for confirmation. Each target is a
            // local switch or string whose handler was attached in the constructor.
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_EXPORT_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowExport, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowExport, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_IMPORT_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowImport, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowImport, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.Show_NEW_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowNewPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowNewPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.AUTOMATION_LOAD_WINDOWS_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdPreLoadWindows, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdPreLoadWindows, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.AUTOMATION_SHUTDOWN_CONFIRM_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShutdownConfirm, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShutdownConfirm, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.POWER_SCREEN_INUSE_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.PowerScreenInUse, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.PowerScreenInUse, Message.eConnectionControlCodes.DestinationPointToPoint);
            // The reply strings written by the two confirm handlers reach the rack through these
            // links.
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.AUTOMATION_SHUTDOWN_CONFIRM_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShutdownReply, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShutdownReply, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.AUTOMATION_LOAD_SNAPSHOT_CONFIRM_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdLoadSnapShotConfirm, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdLoadSnapShotConfirm, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.AUTOMATION_LOAD_SNAPSHOT_CONFIRM_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdLoadSnapShotReply, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdLoadSnapShotReply, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_NEW_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjectNewPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjectNewPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.WND_TITLE_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.WndTopDisplay, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.WndTopDisplay, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_SELECT_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdSwitchToProjectPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdSwitchToProjectPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_EDIT_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowEditPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowEditPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_EDIT_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjectEditPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjectEditPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_FILTER_SETTINGS_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueSettingsPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueSettingsPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_EVENT_EDITOR_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueEventEditorPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueEventEditorPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_LIST_EDITOR_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueListEditorPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueListEditorPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_LIST_EDITOR_CANCEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCancelCueListEditorPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdCancelCueListEditorPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_SELECTOR_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CUE_SELECTOR_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CUE_SELECTOR_PANEL_CMD, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioDeviceIDs.XCueRippleSelectionCues, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.Cmd_AutoManual, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.Cmd_AutoManual, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_EDIT_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_EDIT_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_EDIT_RESULT_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            // The rack's second name for the same request (the engine's CmdSelectCueRippleCues), so
            // this repeats the link above.
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_SELECTOR_SHOW_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CUE_SELECTOR_PANEL_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CUE_SELECTOR_PANEL_CMD, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_EDIT_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_EDIT_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_EDIT_RESULT_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.VIEW_SHOWS_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdSwitchToShowsPanel, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdSwitchToShowsPanel, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.GIG_LIST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GIG_LIST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GIG_LIST_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.USBKEY_LIST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.USBKEY_LIST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.USBKEY_LIST_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.GALRITRA_SHOWS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_SHOWS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_SHOWS_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.GALRITRA_GIG_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_GIGS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_GIGS_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.GALRITRA_PROJECTS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_PROJECTS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_PROJECTS_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.GALRITRA_USBKEYS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_USBKEYS_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.GALRITRA_USBKEYS_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.VERSION_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.VERSION_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.VERSION_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_IMPORT_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_IMPORT_RESULT_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_IMPORT_RESULT_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_LIST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_LIST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_LIST_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            // These three links carry the cue-list data: the show names for the cue project, the
            // block that SetCueDataForShow reassembles, and an update block that has no handler
            // here.
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOWS_LIST_FOR_PROJECT, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CueListShows, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CueListShows, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_DATA_FOR_SHOW, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.XCueListData, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.XCueListData, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.CUE_DATA_UPDATE, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.XCueListUpdateData, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.XCueListUpdateData, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_EDIT_SELECTED_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjSelect, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjSelect, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.INVALID_FILES_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.INVALID_FILES_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.INVALID_FILES_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.IMPORT_SOURCE_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_SOURCE_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_SOURCE_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.IMPORT_DEST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_DEST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_DEST_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.EXPORT_SOURCE_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.EXPORT_SOURCE_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.EXPORT_SOURCE_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.EXPORT_DEST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.EXPORT_DEST_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.EXPORT_DEST_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_NEW_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.PROJECT_NEW_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.PROJECT_NEW_NAME_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_RENAME_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.PROJECT_RENAME_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.PROJECT_RENAME_NAME_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_RENAME_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_RENAME_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_RENAME_NAME_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_NEW_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_NEW_NAME_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_NEW_NAME_ASC, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.IMPORT_SEL_NAME_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_SEL_NAME_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.IMPORT_SEL_NAME_CMD, Message.eConnectionControlCodes.DestinationPointToPoint);
            // The result codes from the rack, each linked to the local Result handler of the same
            // operation.
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_PROJECT_NEW_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectNew, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectNew, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_PROJECT_RENAME_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectRename, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectRename, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_PROJECT_DELETE_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectDelete, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectDelete, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_PROJECT_ACTIVATE_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectActivate, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultProjectActivate, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_SHOW_NEW_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowNew, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowNew, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_SHOW_DELETE_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowDelete, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowDelete, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_SHOW_RENAME_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowRename, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultShowRename, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_IMPORT_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultImport, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultImport, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_EXPORT_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultExport, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultExport, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.RESULT_CUE_EDIT_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultCueEdit, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.ResultCueEdit, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.AUTO_SURFACE_VERSION_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.VersionAuto, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.VersionAuto, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.AUTO_SURFACE_VERSION_ASC, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.VersionAuto, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.VersionAuto, Message.eConnectionControlCodes.DestinationPointToPoint);
            // Command strings linked like the rest, even though no handler in this class reacts to
            // them.
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_DELETE_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowDelete, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowDelete, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_ACTIVATE_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjActivate, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjActivate, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.PROJECT_RENAME_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjRename, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjRename, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackDeviceIDs.SHOW_NAME_SELECT_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_NAME_SELECT_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.SHOW_NAME_SELECT_CMD, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.AddAssignment(Name, Globals.STR_CentreMasterSurfaceName, (ushort)StateVariableIDs.CentreMasterSurfaceDeviceIDs.SHOW_RENAME_CMD, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowRename, (ushort)StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowRename, Message.eConnectionControlCodes.DestinationPointToPoint);
            assignmentSet.ActivateSet();
        }

        /// <summary>
        /// Registers a string variable that starts as an empty string, with an optional handler.
        /// </summary>
        private void AttachStringSv(
            StateVariableIDs.AutoSurfaceDeviceIDs svID,
            CommandHandler handler = null)
        {
            AttachSv(svID, new StateVarsString(String.Empty, false, false), handler);
        }

        /// <summary>
        /// Registers a block variable that starts as a zero-length array, with an optional handler.
        /// </summary>
        private void AttachBlockSv(
            StateVariableIDs.AutoSurfaceDeviceIDs svID,
            CommandHandler handler = null)
        {
            AttachSv(svID, new StateVarsBlock(new byte[0], false, false), handler);
        }

        /// <summary>
        /// Common registration step. It adds the variable to SvMap and, for a non-null handler,
        /// sets svFunctionMap for the id, replacing any handler stored there before.
        /// </summary>
        private void AttachSv(
            StateVariableIDs.AutoSurfaceDeviceIDs svID,
            StateVars sv,
            CommandHandler handler = null)
        {
            SvMap.Add(svID, sv);

            if (handler != null)
            {
                svFunctionMap[svID] = handler;
            }
        }

        /// <summary>
        /// Registers a switch variable that starts at 0, so the panel and result handlers stay idle
        /// until a message sets a value.
        /// </summary>
        private void AttachSwitchSv(
            StateVariableIDs.AutoSurfaceDeviceIDs svID,
            CommandHandler handler = null)
        {
            AttachSv(svID, new StateVarsSwitch(0, false, false), handler);
        }

        /// <summary>
        /// The body of the startup thread. It marks the audio side as running, makes this device
        /// its own manager and parent, registers the automation links, and publishes the assembly's
        /// friendly version. It then maps each selector's variables onto its window and builds the
        /// selector's assignment set. The selector steps go through DM and need
        /// CreateSurfaceObjects and CreateSelectorWindows to have run. If a field is still null
        /// they throw, and this method does not catch the exception.
        /// </summary>
        private void GoStartupThread()
        {
            Logger.Write("Running Auto Surface Startup Thread");
            AudioRunningFlag = true;
            MyDeviceManager = this;
            Parent = this;
            AssignAutomation();
            // This runs after AssignAutomation, so the version is written once the link to the
            // rack's version variable exists.
            SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.VersionAuto, Utils.GetFriendlyVersion(Assembly.GetExecutingAssembly()));
            ChannelSelector.MapSVIdsToWndObjMap(DM.ChannelSelectorWnd);
            ChannelSelector.CreateAssignementSetForChannelsSetup(DM.ChannelSelector.Name);
            BusSelector.MapSVIdsToWndObjMap(DM.BusSelectorWnd);
            BusSelector.CreateAssignementSetForBusSelector(DM.BusSelector.Name);
        }

        #endregion Private methods
    }
}
