/*
 * Backs a touch-screen editor for projects, their shows and export files on a USB drive, as a
 * single shared instance created by Factory. The user picks a FunctionMode (delete, rename, save,
 * import, export or activate) with a toggle command. Setting CurrentMode recolours the edit and
 * USB panels, enables only the matching button and pushes a mode image and enabled flag onto every
 * visible project, show and USB file. A click on an item then dispatches on that mode to a
 * confirmation box or touch keyboard, and writes the request, as a plain name or an XML string,
 * into a command state variable through AutoSurfaceDm.DM. The mode then drops back to NORMAL.
 * Project and show lists are rebuilt from comma-separated name strings and the USB list from an
 * XML string, all read from state variables.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using LorroFen;
using Galritra.Objects.StateVariablesIds;
using Galritra.Utils.Commands;
using Etype_AutoSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using System.Xml.Linq;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Collections.Generic;
using System.Linq;
using Galritra.Objects;

namespace Etype_AutoSurface.ViewModel
    {
    /// <summary>
    /// Automation ViewModel class
    /// </summary>
    public class AutomationVM : ViewModelBase
        {
        /// <summary>
        /// Property names passed to OnPropertyChanged by the ActiveProjectName, ActiveShowName and
        /// USBKeyName setters; each must match its public property name exactly, or a binding to
        /// that property will not refresh.
        /// </summary>
        private const string STR_ActiveProjectName                  = "ActiveProjectName";
        private const string STR_ActiveShowName                     = "ActiveShowName";
        private const string STR_USBKeyName                         = "USBKeyName";
        /// <summary>
        /// Separator for the ProjectsList, ActiveProjectShowsList and ProjectSelectedShowsList
        /// strings; "Alpha,Beta" becomes two entries. The name pattern given to the touch keyboard
        /// does not accept commas, so names typed through it cannot split into extra entries.
        /// </summary>
        private const char CHAR_Comma                               = ',';
        /// <summary>
        /// Length limit handed to the touch keyboard when a project is created, saved under a new
        /// name or renamed.
        /// </summary>
        private const int INT_MaxProjectNameLength                  = 20;
        /// <summary>
        /// Length limit handed to the touch keyboard for new, saved and renamed shows, and also for
        /// renaming USB export files of either type.
        /// </summary>
        private const int INT_MaxShowNameLength                     = 20;
        /// <summary>
        /// Normal and active border thicknesses are both 6, so a mode change alters only the panel
        /// brush, not the border width.
        /// </summary>
        private const int INT_NormalBorderThickness                 = 6;
        private const int INT_ActiveBorderThickness                 = 6;
        /// <summary>
        /// ModeTypeText for NORMAL mode is empty, so no mode label text appears outside an editing
        /// mode.
        /// </summary>
        private const string STR_NormalMode                         = "";
        /// <summary>
        /// Labels assigned to ModeTypeText by the CurrentMode setter, one per non-normal mode.
        /// </summary>
        private const string STR_DeleteMode                         = "Delete Mode";
        private const string STR_RenameMode                         = "Rename Mode";
        private const string STR_SaveMode                           = "Save As Mode";
        private const string STR_ImportMode                         = "Import Mode";
        private const string STR_ExportMode                         = "Export Mode";
        private const string STR_ActivateMode                       = "Project Activate Mode";
        /// <summary>
        /// Caption for the add button, chosen by UpdateButtonImages from the current view.
        /// </summary>
        private const string STR_ShowAddBtnProject                  = "Add Project";
        private const string STR_ShowAddBtnShow                     = "Add Show";
        /// <summary>
        /// Titles of the confirmation boxes for activation and deletion.
        /// </summary>
        private const string STR_ActivateProject                    = "Activate Project";
        private const string STR_ActivateShow                       = "Activate Show";
        private const string STR_DeleteProject                      = "Delete Project";
        private const string STR_DeleteShow                         = "Delete Show";
        private const string STR_DeleteUsb                          = "Delete Exported File";
        /// <summary>
        /// Confirmation text; {0} is filled by string.Format with the ProjectDetails or ShowDetails
        /// object itself, so the displayed name is whatever that object's ToString returns, while
        /// the USB delete text is given the file name string.
        /// </summary>
        private const string STR_ActivateAreYouSure                 = "Activating '{0}' - are you sure?";
        private const string STR_DeleteAreYouSure                   = "Deleting '{0}' - are you sure?";
        private const string STR_DeleteProjAreYouSure               = "Deleting project '{0}' - are you sure?";
        private const string STR_DeleteShowAreYouSure               = "Deleting show '{0}' - are you sure?";
        /// <summary>
        /// Titles shown on the touch keyboard for each naming action; the spaced capitals are
        /// passed through unchanged.
        /// </summary>
        private const string STR_NEWPROJECT                         = "N E W   P R O J E C T";
        private const string STR_NewShow                            = "New Show";
        private const string STR_NEWSHOWNAME                        = "N E W   S H O W   N A M E";
        /// <summary>
        /// Displayed instead of an empty active project or show name, and put into the
        /// selected-project caption when that name is empty.
        /// </summary>
        private const string STR_None                               = "None";
        private const string STR_RenameProject                      = "Rename Project";
        private const string STR_RenameExport                       = "Rename Exported File";
        /// <summary>
        /// Shown when a USB rename targets a name already used by another export file of the same
        /// type.
        /// </summary>
        private const string STR_RenameExportExists                 = "Exported file: '{0}' already exists";
        private const string STR_RENAMEPROJECT                      = "R E N A M E   P R O J E C T";
        private const string STR_RENAMESHOW                         = "R E N A M E   S H O W";
        private const string STR_SAVESHOW                           = "S A V E   S H O W   A S";
        private const string STR_SAVEPROJECT                        = "S A V E  P R O J E C T   A S";
        private const string STR_RENAMEFILE                         = "R E N A M E   E X P O R T E D   F I L E";
        private const string STR_RenameShow1                        = "Rename Show";
        private const string STR_SelectedProjectName                = "SelectedProjectName";
        /// <summary>
        /// Wrapped around the selected project name by the SelectedProjectName setter, e.g. "Demo"
        /// becomes "Shows in Project: Demo" and an empty name becomes "Shows in Project: None".
        /// </summary>
        private const string STR_SelectedProjectFormat              = "Shows in Project: {0}";    
        private const string STR_ExportProject                      = "Export Project";
        /// <summary>
        /// EditPanelHeader uses the plain "Projects" caption for a null or empty value and
        /// otherwise the quoted form, e.g. "Demo" becomes "Shows in Project: 'Demo'".
        /// </summary>
        private const string STR_EditPanelHeaderProjects            = "Projects";
        private const string STR_EditPanelHeaderShows               = "Shows in Project: '{0}'";
        /// <summary>
        /// USBKeyName shows the bare caption when no drive label is known and the quoted form with
        /// the label otherwise.
        /// </summary>
        private const string STR_NoUsbFlashDrive                    = "USB Drive";
        private const string STR_UsbFlashDrive                      = "USB Drive: '{0}'";
        private const string STR_NameConflict                       = "Warning - Name Conflict!";
        /// <summary>
        /// Warnings shown before renaming the active show or active project; the rename only
        /// continues after the user accepts.
        /// </summary>
        private const string STR_ActiveShowRename                   = "Renaming an Active Show will cause the Show to be re-activated! - Do you want to continue?";
        private const string STR_ActiveProjectRename                = "Renaming an Active Project will cause the Project to be re-activated! - Do you want to continue?";
        private const string STR_ExportedOverwrite                  = "Do you really want to overwrite exported file : '{0}'?";
        /// <summary>
        /// Shown when an import would replace a project or show that already has the same name.
        /// </summary>
        private const string STR_ImportedOverwrite                  = "Do you really want this import to overwrite : '{0}'?";
        private const string STR_RenameActiveShow                   = "Do you really want to overwrite exported file : '{0}'?";
        /// <summary>
        /// Header and body text handed to ProjectSaveLoadVM so the same options dialog can serve
        /// export and import.
        /// </summary>
        private const string STR_ExportingProject                   = "Exporting Project...";
        private const string STR_ExportingProjectMessage            = "You can optionally save the current Project Settings, User-Defined Layers and Settings Library configuration with this project. Select from the available options below.";
        private const string STR_ImportingProject                   = "Importing Project...";
        private const string STR_ImportingProjectOptions            = "This project also contains attached settings. Select the parts to be imported from the options below.";
        /// <summary>
        /// Fragments joined into the loss-of-data warning, e.g. both parts chosen give "This action
        /// will delete and replace the current Settings Library and User Defined Layers."
        /// </summary>
        private const string STR_SettingsLibrary                    = "Settings Library";
        private const string STR_UserLayers                         = "User Defined Layers";
        private const string STR_LossofData                         = "Warning - Loss of Data!";
        private const string STR_And                                = " and ";
        private const string STR_SettingsOverwriteWarning           = "This action will delete and replace the current ";
        /// <summary>
        /// Colour names stored as strings and assigned to EditPanelBrush, UsbPanelBrush and
        /// ModeTextColor; each mode has its own colour, with import and export sharing blue.
        /// </summary>
        private const string STR_EditPanelInActiveColor             = "Silver";
        /// <summary>
        /// Transparent is used for the mode text colour in NORMAL mode together with the empty mode
        /// label.
        /// </summary>
        private const string STR_EditPanelEmpty                     = "Transparent";
        private const string STR_EditPanelActivateColor             = "Cyan";
        private const string STR_EditPanelRenameColor               = "Gold";
        private const string STR_EditPanelDeleteColor               = "Red";
        private const string STR_EditPanelSaveColor                 = "LawnGreen";
        private const string STR_EditPanelImportColor               = "Blue";
        private const string STR_EditPanelExportColor               = "Blue";
        /// <summary>
        /// AutomationVM message event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void Message(object sender, EventArgs e);
        /// <summary>
        /// Event raised when this object raises a message.
        /// </summary>
        public event Message OnMessage
            {
            add
                {
                Trace.WriteLine("Etype_AutoSurface: AutomationVM: OnMessage: Not implemented.");
                }

            remove
                {
                }
            }
        /// <summary>
        /// Event raised when this view model requests to be closed.
        /// </summary>
        public event EventHandler RequestClose;
        /// <summary>
        /// Gets or sets the header for the mode panel.
        /// </summary>
        public string ModeTypeHeader { get; private set; }
        /// <summary>Isinstance.</summary>
        public static AutomationVM instance;
        /// <summary>
        /// Backing list for Projects, created on first read of that property and rebuilt by
        /// ReloadProjectNames.
        /// </summary>
        private Projects _projects;
        /// <summary>
        /// Stays null until the UsbExportFiles property is first read; SetUSBFileState,
        /// SetModeInUSBFiles and UpdateImportExportButtons test this field directly, so they skip
        /// the USB list instead of creating it.
        /// </summary>
        private UsbExportFiles _UsbFiles;
        /// <summary>
        /// Shows of the selected project, rebuilt by ReloadShowNames and used by the main edit
        /// panel.
        /// </summary>
        private Shows _shows;
        /// <summary>
        /// Shows of the active project, rebuilt by ReloadActiveProjectShowNames; ShowActivate picks
        /// its show from this list.
        /// </summary>
        private Shows _activeProjectShows;
        private string _usbKeyName;
        /// <summary>
        /// Holds the formatted caption from the SelectedProjectName setter, but
        /// SetProjectNameSelected overwrites it with the raw name; the VIEW_PROJECTS branch of
        /// CurrentView passes it to EditPanelHeader.
        /// </summary>
        private string _selectedProjectName;
        /// <summary>
        /// Caption of the edit panel, formatted by the EditPanelHeader setter.
        /// </summary>
        private string _editPanelHeader;
        /// <summary>
        /// These two flags are kept as exact opposites by their setters, so exactly one of the
        /// project and show edit lists is marked for display.
        /// </summary>
        private bool _displayShowEditList;
        private bool _displayProjectEditList;
        /// <summary>Image path including project.</summary>
        private const string STR_ProjectAddBtnImage                 = @"..\Images\ProjectNew.png";
        /// <summary> Image path including shows.</summary>
        private const string STR_ShowAddBtnImage                    = @"..\Images\ShowNew.png";
        /// <summary> Image path including project.</summary>
        private const string STR_ProjectSaveBtnImage                = @"..\Images\ProjectCopy.png";
        /// <summary>Image path including shows.</summary>
        private const string STR_ShowSaveBtnImage                   = @"..\Images\showcopy.png";
        /// <summary>save the type of current function mode.</summary>
        private enum CurrentShowList 
            {
            /// <summary> Active shows list.</summary>
            ACTIVE_PROJECT_LIST,
            /// <summary> Major screen list.</summary>
            EDIT_PANEL_LIST
            }

        /// <summary>Function mode for edit display panel.</summary>
        public enum FunctionMode
            {
            /// <summary> Normal function mode.</summary>
            NORMAL,
            /// <summary> Delete mode.</summary>
            DELETE,
            /// <summary> Rename mode.</summary>
            RENAME,
            /// <summary> Save mode.</summary>
            SAVE,
            /// <summary> Import mode.</summary>
            IMPORT,
            /// <summary> Export mode.</summary>
            EXPORT,
            /// <summary> Activate mode.</summary>
            ACTIVATE,
            }

        /// <summary>Identify the view list.</summary>
        public enum EditListView
            {
            /// <summary> View projects.</summary>
            VIEW_PROJECTS,
            /// <summary> View shows.</summary>
            VIEW_SHOWS,
            }
        
        /// <summary> Import types.</summary>
        public enum ImportTypes
            {
            /// <summary> The project.</summary>
            PROJECT,
            /// <summary> The project settings.</summary>
            PROJECT_SETTINGS,
            /// <summary> The settings library.</summary>
            SETTINGS_LIB,
            /// <summary> User der layers.</summary>
            USER_DEF_LAYERS
            }

        /// <summary> any button at the moment.</summary>
        public static int NoOfOptionButtons { get { return _NoOfOptionButtons; } }
        /// <summary> The no of option buttons.</summary>
        private static int _NoOfOptionButtons = Enum.GetNames(typeof(ImportTypes)).Length;
        /// <summary>
        /// Image path, caption and save image for the add and save buttons, switched between
        /// project and show variants by UpdateButtonImages.
        /// </summary>
        private string addButtonMainImage;
        private string _addButtonText;
        private string _saveButtonMainImage;
        private string _newEntityImage;
        /// <summary>
        /// Current editing mode; every SetMode helper and UpdateImportExportButtons reads it
        /// through CurrentMode, and it is changed only through the CurrentMode setter.
        /// </summary>
        private FunctionMode _currentMode;
        private string _editPanelBrush;
        private int _editPanelBorder;
        private string _usbPanelBrush;
        private int _usbPanelBorder;
        private string _modeTextColor;
        private bool _isUsbDriveIn;
        /// <summary>
        /// Whether the edit panel lists projects or the shows of the selected project; decides
        /// which list the mode is applied to and which USB file type counts as relevant.
        /// </summary>
        private EditListView _currentView;
        /// <summary>
        /// Command objects are created on first access of their property and then reused, so a view
        /// binding to a command always gets the same instance.
        /// </summary>
        private RelayCommand<object> _backToProjectsCommand;
        private RelayCommand<object> _exitCommand;
        private RelayCommand<object> _activateProjectCommand;
        private RelayCommand<object> _deleteModeCommand;
        private RelayCommand<object> _saveModeCommand;
        private RelayCommand<object> _renameModeCommand;
        private RelayCommand<object> _importModeCommand;
        private RelayCommand<object> _exportModeCommand;
        private RelayCommand<object> _activateModeCommand;
        private RelayCommand<object> _newEntityCommand;
        private string _modeTypeText;
        private string _activeProjectName;
        private string _activeShowName;
        /// <summary>
        /// Button availability flags, written by the CurrentMode and CurrentView setters and by
        /// UpdateImportExportButtons.
        /// </summary>
        private bool isProjectsBtnEnabled;
        private bool isAddBtnEnabled;
        private bool isDeleteBtnEnabled;
        private bool isRenameBtnEnabled;
        private bool isSaveBtnEnabled;
        private bool isActivateBtnEnabled;
        private bool isImportBtnEnabled;
        private bool isExportBtnEnabled;
        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationVM"/> class. Private constructor for singleton object
        /// </summary>
        private AutomationVM()
            {
            // The view is set before the mode so that the NORMAL branch of the CurrentMode setter
            // sees VIEW_PROJECTS and enables Activate, while the Projects button stays off as the
            // view setter left it. The view setter also leaves the header at "Projects".
            CurrentView = EditListView.VIEW_PROJECTS;
            // Applying NORMAL here runs the full refresh once so every button flag, brush and
            // label starts with a defined value.
            CurrentMode = FunctionMode.NORMAL;

            // Keyboard and messagebox need to be null when automationeditorpanel opens
            KeyB = null;
            MesBoxWnd = null;
            }

        /// <summary>Gets or sets the current mode.</summary>
        /// <value>The current mode.</value>
        public FunctionMode CurrentMode
            {
            get { return _currentMode; }
            // There is no check for an unchanged value; every assignment, even NORMAL to NORMAL,
            // reruns the whole refresh of buttons, panels and item states below.
            private set
                {
                // Each mode enables only its own button so pressing it again toggles back to
                // NORMAL, and locks the other mode buttons and the Projects button until then.
                switch (value)
                    {
                    // NORMAL enables nearly every button, but Projects only in show view and
                    // Activate only in project view; in the other view those two keep the values
                    // the CurrentView setter gave them.
                    case FunctionMode.NORMAL:
                        _currentMode = FunctionMode.NORMAL;

                        if (CurrentView == EditListView.VIEW_SHOWS)
                            IsProjectsBtnEnabled = true;

                        IsAddBtnEnabled = true;

                        IsDeleteBtnEnabled = true;

                        IsRenameBtnEnabled = true;

                        IsSaveBtnEnabled = true;

                        if (CurrentView == EditListView.VIEW_PROJECTS)
                            IsActivateBtnEnabled = true;

                        // These two true values are provisional: UpdateImportExportButtons at the
                        // end of this setter recomputes both from drive presence and list counts,
                        // because the mode is NORMAL.
                        IsImportBtnEnabled = true;

                        IsExportBtnEnabled = true;

                        // Both panels return to silver with normal thickness so no panel looks
                        // selected.
                        EditPanelBrush = STR_EditPanelInActiveColor;

                        EditPanelBorder = INT_NormalBorderThickness;

                        UsbPanelBrush = STR_EditPanelInActiveColor;

                        UsbPanelBorder = INT_NormalBorderThickness;

                        ModeTextColor = STR_EditPanelEmpty;

                        ModeTypeText = STR_NormalMode;
                        break;

                    // Activate mode leaves only the Activate button usable and highlights the edit
                    // panel in cyan; the USB panel stays inactive because USB files cannot be
                    // activated.
                    case FunctionMode.ACTIVATE:
                        _currentMode = FunctionMode.ACTIVATE;

                        IsAddBtnEnabled = false;

                        IsDeleteBtnEnabled = false;

                        IsRenameBtnEnabled = false;

                        IsSaveBtnEnabled = false;

                        IsActivateBtnEnabled = true;

                        IsImportBtnEnabled = false;

                        IsExportBtnEnabled = false;

                        IsProjectsBtnEnabled = false;

                        EditPanelBrush = STR_EditPanelActivateColor;

                        EditPanelBorder = INT_ActiveBorderThickness;

                        UsbPanelBrush = STR_EditPanelInActiveColor;

                        UsbPanelBorder = INT_NormalBorderThickness;

                        ModeTextColor = STR_EditPanelActivateColor;

                        ModeTypeText = STR_ActivateMode;
                        break;

                    // Delete mode keeps only the Delete button for toggling off and marks the edit
                    // panel red.
                    case FunctionMode.DELETE:
                        _currentMode = FunctionMode.DELETE;

                        IsAddBtnEnabled = false;

                        IsDeleteBtnEnabled = true;

                        IsRenameBtnEnabled = false;

                        IsSaveBtnEnabled = false;

                        IsActivateBtnEnabled = false;

                        IsImportBtnEnabled = false;

                        IsExportBtnEnabled = false;

                        IsProjectsBtnEnabled = false;

                        EditPanelBrush = STR_EditPanelDeleteColor;

                        EditPanelBorder = INT_ActiveBorderThickness;

                        // Reading UsbExportFiles creates the list if needed; the USB panel is also
                        // marked red when it holds at least one file, because export files can be
                        // deleted too. With zero files it stays silver.
                        if (UsbExportFiles.Count > 0)
                            {
                            UsbPanelBorder = INT_ActiveBorderThickness;

                            UsbPanelBrush = STR_EditPanelDeleteColor;
                            }
                        else
                            {
                            UsbPanelBorder = INT_NormalBorderThickness;

                            UsbPanelBrush = STR_EditPanelInActiveColor;
                            }

                        ModeTextColor = STR_EditPanelDeleteColor;

                        ModeTypeText = STR_DeleteMode;
                        break;

                    // Save mode keeps only the Save button and marks the edit panel green; USB
                    // files take no part in saving.
                    case FunctionMode.SAVE:
                        _currentMode = FunctionMode.SAVE;

                        IsAddBtnEnabled = false;

                        IsDeleteBtnEnabled = false;

                        IsRenameBtnEnabled = false;

                        IsSaveBtnEnabled = true;

                        IsActivateBtnEnabled = false;

                        IsImportBtnEnabled = false;

                        IsExportBtnEnabled = false;

                        IsProjectsBtnEnabled = false;

                        EditPanelBrush = STR_EditPanelSaveColor;

                        EditPanelBorder = INT_ActiveBorderThickness;

                        UsbPanelBrush = STR_EditPanelInActiveColor;

                        UsbPanelBorder = INT_NormalBorderThickness;

                        ModeTextColor = STR_EditPanelSaveColor;

                        ModeTypeText = STR_SaveMode;
                        break;

                    // Export mode highlights the edit panel, which holds the source item, and
                    // leaves the USB panel inactive.
                    case FunctionMode.EXPORT:
                        _currentMode = FunctionMode.EXPORT;

                        IsAddBtnEnabled = false;

                        IsDeleteBtnEnabled = false;

                        IsRenameBtnEnabled = false;

                        IsSaveBtnEnabled = false;

                        IsActivateBtnEnabled = false;

                        IsImportBtnEnabled = false;

                        IsExportBtnEnabled = true;

                        IsProjectsBtnEnabled = false;

                        EditPanelBrush = STR_EditPanelExportColor;

                        EditPanelBorder = INT_ActiveBorderThickness;

                        UsbPanelBrush = STR_EditPanelInActiveColor;

                        UsbPanelBorder = INT_NormalBorderThickness;

                        ModeTextColor = STR_EditPanelExportColor;

                        ModeTypeText = STR_ExportMode;
                        break;

                    // Import mode is the mirror of export: the USB panel, which holds the source
                    // files, is highlighted in blue and the edit panel is shown inactive.
                    case FunctionMode.IMPORT:
                        _currentMode = FunctionMode.IMPORT;

                        IsAddBtnEnabled = false;

                        IsDeleteBtnEnabled = false;

                        IsRenameBtnEnabled = false;

                        IsSaveBtnEnabled = false;

                        IsActivateBtnEnabled = false;

                        IsImportBtnEnabled = true;

                        IsExportBtnEnabled = false;

                        IsProjectsBtnEnabled = false;

                        UsbPanelBrush = STR_EditPanelImportColor;

                        EditPanelBrush = STR_EditPanelInActiveColor;

                        EditPanelBorder = INT_NormalBorderThickness;

                        ModeTextColor = STR_EditPanelImportColor;

                        UsbPanelBorder = INT_ActiveBorderThickness;

                        ModeTypeText = STR_ImportMode;
                        break;

                    // Rename mode works like delete: the edit panel is gold and the USB panel
                    // joins in only when it has files to rename.
                    case FunctionMode.RENAME:
                        _currentMode = FunctionMode.RENAME;

                        IsAddBtnEnabled = false;

                        IsDeleteBtnEnabled = false;

                        IsRenameBtnEnabled = true;

                        IsSaveBtnEnabled = false;

                        IsActivateBtnEnabled = false;

                        IsImportBtnEnabled = false;

                        IsExportBtnEnabled = false;

                        IsProjectsBtnEnabled = false;

                        EditPanelBrush = STR_EditPanelRenameColor;

                        EditPanelBorder = INT_ActiveBorderThickness;

                        if (UsbExportFiles.Count > 0)
                            {
                            UsbPanelBorder = INT_ActiveBorderThickness;

                            UsbPanelBrush = STR_EditPanelRenameColor;
                            }
                        else
                            {
                            UsbPanelBorder = INT_NormalBorderThickness;

                            UsbPanelBrush = STR_EditPanelInActiveColor;
                            }

                        ModeTextColor = STR_EditPanelRenameColor;

                        ModeTypeText = STR_RenameMode;
                        break;
                    }

                // After the switch the per-item state is refreshed: USB files first, then only the
                // list for the current view; the other list is not touched here.
                SetModeInUSBFiles();

                if (CurrentView == EditListView.VIEW_PROJECTS)
                    SetModeInProjects();
                else
                    SetModeInShows();

                // File activity is recomputed after the mode change, and UpdateImportExportButtons
                // returns at once unless the mode is NORMAL, so the import and export flags chosen
                // in the switch stay as they are for the other modes.
                SetUSBFileState();

                UpdateImportExportButtons();
                }
            }

        /// <summary>
        /// Gets or sets the AddButtonMainImage property.
        /// </summary>
        public string AddButtonMainImage
            {
            get
                {
                return this.addButtonMainImage;
                }

            private set
                {
                this.addButtonMainImage = value;
                // The literal passed to OnPropertyChanged must match the property name; the same
                // pattern is used by every property setter in this class.
                this.OnPropertyChanged("AddButtonMainImage");
                }
            }

        /// <summary>
        /// Gets or sets the USB export files xml list.
        /// </summary>
        /// <value>The USB export files xml list.</value>
        public string USBExportFilesXmlList { private get; set; }

        /// <summary>
        /// Gets or sets the AddButtonText property.
        /// </summary>
        public string AddButtonText
            {
            get
                {
                return this._addButtonText;
                }

            private set
                {
                this._addButtonText = value;
                this.OnPropertyChanged("AddButtonText");
                }
            }

        /// <summary>
        /// Gets or sets the SaveButtonMainImage property.
        /// </summary>
        public string SaveButtonMainImage
            {
            get
                {
                return this._saveButtonMainImage;
                }

            private set
                {
                this._saveButtonMainImage = value;
                this.OnPropertyChanged("SaveButtonMainImage");
                }
            }

        /// <summary>
        /// Gets or sets the NewEntityImage property.
        /// </summary>
        public string NewEntityImage
            {
            get
                {
                return this._newEntityImage;
                }

            private set
                {
                this._newEntityImage = value;
                this.OnPropertyChanged("NewEntityImage");
                }
            }

        /// <summary>
        /// Gets or sets the edit panel brush property.
        /// </summary>
        public string EditPanelBrush
            {
            get
                {
                return this._editPanelBrush;
                }

            private set
                {
                this._editPanelBrush = value;
                this.OnPropertyChanged("EditPanelBrush");
                }
            }

        /// <summary>
        /// Gets or sets the edit panel border property.
        /// </summary>
        public int EditPanelBorder
            {
            get
                {
                return this._editPanelBorder;
                }

            private set
                {
                this._editPanelBorder = value;
                this.OnPropertyChanged("EditPanelBorder");
                }
            }

        /// <summary>
        /// Gets or sets the USB panel brush property.
        /// </summary>
        public string UsbPanelBrush
            {
            get
                {
                return this._usbPanelBrush;
                }

            private set
                {
                this._usbPanelBrush = value;
                this.OnPropertyChanged("UsbPanelBrush");
                }
            }

        /// <summary>
        /// Gets or sets the USB panel border property.
        /// </summary>
        public int UsbPanelBorder
            {
            get
                {
                return this._usbPanelBorder;
                }

            private set
                {
                this._usbPanelBorder = value;
                this.OnPropertyChanged("UsbPanelBorder");
                }
            }

        /// <summary>
        /// Gets or sets the ModeTextColor property.
        /// </summary>
        public string ModeTextColor
            {
            get
                {
                return this._modeTextColor;
                }

            private set
                {
                this._modeTextColor = value;
                this.OnPropertyChanged("ModeTextColor");
                }
            }

        /// <summary> Gets or sets the IsUsbDriveIn property.</summary>
        public bool IsUsbDriveIn
            {
            get
                {
                return this._isUsbDriveIn;
                }

            private set
                {
                this._isUsbDriveIn = value;
                // IsUsbDriveIn is only written by the USBKeyName setter, which sets it from
                // whether a drive label is present.
                this.OnPropertyChanged("IsUsbDriveIn");
                }
            }

        /// <summary> Gets or sets the current view.</summary>
        /// <value>The current view.</value>
        public EditListView CurrentView
            {
            get { return this._currentView; }
            // Public setter; it rebuilds or hides lists for the chosen view and then refreshes
            // button images, USB file activity and import/export availability.
            set
                {
                switch (value)
                    {
                    case EditListView.VIEW_PROJECTS:
                        this._currentView = EditListView.VIEW_PROJECTS;
                        // The header is set twice; the second assignment with null wins, so the
                        // project view always ends with the "Projects" caption.
                        EditPanelHeader   = _selectedProjectName;
                        // Hiding the show list also shows the project list, because the setter
                        // keeps the two flags opposite.
                        IsDisplayShowEditList = false;
                        EditPanelHeader = null;
                        IsProjectsBtnEnabled = false;
                        IsActivateBtnEnabled = true;
                        break;

                    case EditListView.VIEW_SHOWS:
                        this._currentView     = EditListView.VIEW_SHOWS;
                        // Switching to shows first rebuilds Shows from ProjectSelectedShowsList so
                        // the list matches the currently selected project.
                        this.ReloadShowNames();
                        // Hiding the project list marks the show list for display through the
                        // paired setter.
                        IsDisplayProjectEditList = false;
                        IsProjectsBtnEnabled = true;
                        IsActivateBtnEnabled = false;
                        break;
                    }

                // These refreshes run for either view: add/save button images and caption, which
                // USB file type is active, and whether import and export are possible.
                this.UpdateButtonImages(this.CurrentView);

                this.SetUSBFileState();

                this.UpdateImportExportButtons();
                }
            }

        /// <summary>
        /// Gets the command that switches back to project.
        /// </summary>
        public ICommand CommandBackToProjects
            {
            get
                {
                // CanExecute always returns true, so these commands never report themselves
                // disabled; availability is carried by the Is...BtnEnabled properties instead.
                return _backToProjectsCommand ?? (_backToProjectsCommand =
                           new RelayCommand<object>(param => CanExecute(),
                                                    param => SwitchBackToProjects()));
                }
            }

        /// <summary>
        /// Gets the command that exits this instance.
        /// </summary>
        public ICommand CommandExit
            {
            get
                {
                return _exitCommand ?? (_exitCommand = new RelayCommand<object>(
                           param => CanExecute(),
                           param => Exit()));
                }
            }

        /// <summary>Gets the command to activate a project.</summary>
        /// <value>The command do activate a project.</value>
        public ICommand CommandProjectActivate
            {
            get
                {
                return _activateProjectCommand ?? (_activateProjectCommand = new RelayCommand<object>(
                           param => CanExecute(),
                           param => ProjectActivate()));
                }
            }

        /// <summary>
        /// Gets the command to enter Delete Mode.
        /// </summary>
        public ICommand CommandDeleteMode
            {
            get
                {
                return _deleteModeCommand ?? (_deleteModeCommand = new RelayCommand<object>(param => CanExecute(),
                           param => DeleteMode()));
                }
            }

        /// <summary>
        /// Gets the command to enter Save Mode.
        /// </summary>
        public ICommand CommandSaveMode
            {
            get
                {
                return _saveModeCommand ?? (_saveModeCommand = new RelayCommand<object>(param => CanExecute(),
                           param => SaveMode()));
                }
            }

        /// <summary>
        /// Gets the command to enter Rename Mode.
        /// </summary>
        public ICommand CommandRenameMode
            {
            get
                {
                return _renameModeCommand ?? (_renameModeCommand = new RelayCommand<object>(param => CanExecute(),
                           param => RenameMode()));
                }
            }

        /// <summary>
        /// Gets the command to enter Import Mode.
        /// </summary>
        public ICommand CommandImportMode
            {
            get
                {
                return _importModeCommand ?? (_importModeCommand = new RelayCommand<object>(param => CanExecute(),
                           param => ImportMode()));
                }
            }

        /// <summary>
        /// Gets the command to enter Export Mode.
        /// </summary>
        public ICommand CommandExportMode
            {
            get
                {
                return _exportModeCommand ?? (_exportModeCommand = new RelayCommand<object>(param => CanExecute(),
                           param => ExportMode()));
                }
            }

        /// <summary>
        /// Gets the command to enter Activate Mode.
        /// </summary>
        public ICommand CommandActivateMode
            {
            get
                {
                return _activateModeCommand ?? (_activateModeCommand = new RelayCommand<object>(param => CanExecute(),
                           param => ActivateMode()));
                }
            }

        /// <summary>
        /// Gets the command to annul mode.
        /// </summary>
        public ICommand CommandEntityNew
            {
            get
                {
                return _newEntityCommand ?? (_newEntityCommand = new RelayCommand<object>(param => CanExecute(),
                           param => EntityNew()));
                }
            }

        /// <summary>
        /// Method to determine if delete mode can be entered.
        /// </summary>
        public void DeleteMode()
            {
            // Toggles between DELETE and NORMAL; since other modes leave only their own button
            // enabled, pressing it from another mode is normally not possible.
            CurrentMode = CurrentMode == FunctionMode.DELETE ? FunctionMode.NORMAL : FunctionMode.DELETE;
            }

        /// <summary>
        /// Method to determine if save mode can be entered.
        /// </summary>
        public void SaveMode()
            {
            // Toggles SAVE on and off through the CurrentMode setter, which applies the full panel
            // and button refresh.
            CurrentMode = CurrentMode == FunctionMode.SAVE ? FunctionMode.NORMAL : FunctionMode.SAVE;
            }

        /// <summary>
        /// Method to determine if rename mode can be entered.
        /// </summary>
        public void RenameMode()
            {
            // Toggles RENAME on and off; entering it also enables every USB file for renaming.
            CurrentMode = CurrentMode == FunctionMode.RENAME ? FunctionMode.NORMAL : FunctionMode.RENAME;
            }

        /// <summary>
        /// Method to determine if import mode can be entered.
        /// </summary>
        public void ImportMode()
            {
            // Toggles IMPORT on and off; entering it enables only USB files whose type fits the
            // current view.
            CurrentMode = CurrentMode == FunctionMode.IMPORT ? FunctionMode.NORMAL : FunctionMode.IMPORT;
            }

        /// <summary>
        /// Method to determine if export mode can be entered.
        /// </summary>
        public void ExportMode()
            {
            // Toggles EXPORT on and off; export then happens when an item in the edit panel is
            // clicked.
            CurrentMode = CurrentMode == FunctionMode.EXPORT ? FunctionMode.NORMAL : FunctionMode.EXPORT;
            }

        /// <summary>
        /// Method to determine if activate mode can be entered.
        /// </summary>
        public void ActivateMode()
            {
            // Toggles ACTIVATE on and off; a project click in this mode runs ProjectActivate.
            CurrentMode = CurrentMode == FunctionMode.ACTIVATE ? FunctionMode.NORMAL : FunctionMode.ACTIVATE;
            }

        /// <summary>Gets a value indicating whether this instance is valid.</summary>
        /// <value>
        /// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
            {
            get { return true; }
            }

        /// <summary>Gets or sets the active mod type text.</summary>
        /// <value>The mode type text.</value>
        public string ModeTypeText
            {
            get { return this._modeTypeText; }

            // Public setter, unlike the other display properties; the CurrentMode setter assigns
            // it for every mode.
            set
                {
                this._modeTypeText = value;
                OnPropertyChanged("ModeTypeText");
                }
            }

        /// <summary> Gets or sets the active name of the project.</summary>
        /// <value>The name of the active project.</value>
        public string ActiveProjectName
            {
            get
                {
                return this._activeProjectName;
                }

            // Null or empty names become "None", so the getter never returns an empty value once
            // the setter has run.
            set
                {
                if (string.IsNullOrEmpty(value))
                    this._activeProjectName = STR_None;
                else
                    this._activeProjectName = value;

                OnPropertyChanged(STR_ActiveProjectName);
                }
            }

        /// <summary> Gets or sets the selected project name.</summary>
        /// <value>The selected name of the project.</value>
        public string SelectedProjectName
            {
            get
                {
                return this._selectedProjectName;
                }

            // Stores the decorated caption rather than the raw name, e.g. "Demo" is kept as "Shows
            // in Project: Demo"; callers that need the raw name read ProjectSelectedName from the
            // state variables instead.
            set
                {
                if (string.IsNullOrEmpty(value))
                    this._selectedProjectName = string.Format(STR_SelectedProjectFormat, STR_None);
                else
                    this._selectedProjectName = string.Format(STR_SelectedProjectFormat, value);

                OnPropertyChanged(STR_SelectedProjectName);
                }
            }

        /// <summary> Gets or sets the name of the active show.</summary>
        /// <value>The name of the active show.</value>
        public string ActiveShowName
            {
            get
                {
                return this._activeShowName;
                }

            set
                {
                if (string.IsNullOrEmpty(value))
                    this._activeShowName = STR_None;
                else
                    this._activeShowName = value;

                OnPropertyChanged(STR_ActiveShowName);
                }
            }

        /// <summary>
        /// Gets the list of all projects
        /// </summary>
        public Projects Projects
            {
            get
                {
                // Created on first access, so the property never returns null; Factory,
                // ReloadProjectNames and the SetMode helpers rely on this.
                if (_projects == null)
                    {
                    _projects = new Projects();
                    }

                return _projects;
                }
            }

        /// <summary>
        /// Gets the list of all shows in the active project.
        /// </summary>
        public Shows ActiveProjectShows
            {
            get
                {
                // Created on first access; ReloadActiveProjectShowNames calls Clear through this
                // property before adding through the field, which guarantees the field is not null
                // by then.
                if (_activeProjectShows == null)
                    {
                    _activeProjectShows = new Shows();
                    }

                return _activeProjectShows;
                }
            }

        /// <summary>
        /// Gets the list of all shows in the selected project.
        /// </summary>
        public Shows Shows
            {
            get
                {
                // Created on first access and rebuilt by ReloadShowNames whenever the show view is
                // entered.
                if (_shows == null)
                    {
                    _shows = new Shows();
                    }

                return _shows;
                }
            }

        /// <summary> Gets or sets the edit panel header.</summary>
        /// <value>The edit panel header.</value>
        public string EditPanelHeader
            {
            get { return this._editPanelHeader; }

            set
                {
                // An empty value means the project view, giving "Projects"; any other value is
                // treated as a project name and quoted into the shows caption.
                if (string.IsNullOrEmpty(value))
                    {
                    this._editPanelHeader = STR_EditPanelHeaderProjects;
                    }
                else
                    {
                    this._editPanelHeader = string.Format(STR_EditPanelHeaderShows, value);
                    }

                this.OnPropertyChanged("EditPanelHeader");
                }
            }
        
        /// <summary>
        /// Gets or sets the IsProjectsBtnEnabled property.
        /// </summary>
        public bool IsProjectsBtnEnabled
            {
            get
                {
                return this.isProjectsBtnEnabled;
                }

            set
                {
                // Public setter, so code outside this class can also change button availability;
                // each write raises PropertyChanged even if the value is unchanged.
                this.isProjectsBtnEnabled = value;
                this.OnPropertyChanged("IsProjectsBtnEnabled");
                }
            }

        /// <summary>
        /// Gets or sets the IsAddBtnEnabled property.
        /// </summary>
        public bool IsAddBtnEnabled
            {
            get
                {
                return this.isAddBtnEnabled;
                }

            set
                {
                this.isAddBtnEnabled = value;
                this.OnPropertyChanged("IsAddBtnEnabled");
                }
            }

        /// <summary>
        /// Gets or sets the IsDeleteBtnEnabled property.
        /// </summary>
        public bool IsDeleteBtnEnabled
            {
            get
                {
                return this.isDeleteBtnEnabled;
                }

            set
                {
                this.isDeleteBtnEnabled = value;
                this.OnPropertyChanged("IsDeleteBtnEnabled");
                }
            }

        /// <summary>
        /// Gets or sets the IsRenameBtnEnabled property.
        /// </summary>
        public bool IsRenameBtnEnabled
            {
            get
                {
                return this.isRenameBtnEnabled;
                }

            set
                {
                this.isRenameBtnEnabled = value;
                this.OnPropertyChanged("IsRenameBtnEnabled");
                }
            }

        /// <summary>
        /// Gets or sets the IsSaveBtnEnabled property.
        /// </summary>
        public bool IsSaveBtnEnabled
            {
            get
                {
                return this.isSaveBtnEnabled;
                }

            set
                {
                this.isSaveBtnEnabled = value;
                this.OnPropertyChanged("IsSaveBtnEnabled");
                }
            }

        /// <summary>
        /// Gets or sets the IsActivateBtnEnabled property.
        /// </summary>
        public bool IsActivateBtnEnabled
            {
            get
                {
                return this.isActivateBtnEnabled;
                }

            set
                {
                this.isActivateBtnEnabled = value;
                this.OnPropertyChanged("IsActivateBtnEnabled");
                }
            }

        /// <summary>
        /// Gets or sets the IsImportBtnEnabled property.
        /// </summary>
        public bool IsImportBtnEnabled
            {
            get
                {
                return this.isImportBtnEnabled;
                }

            set
                {
                this.isImportBtnEnabled = value;
                this.OnPropertyChanged("IsImportBtnEnabled");
                }
            }

        /// <summary>
        /// Gets or sets the IsExportBtnEnabled property.
        /// </summary>
        public bool IsExportBtnEnabled
            {
            get
                {
                return this.isExportBtnEnabled;
                }

            set
                {
                this.isExportBtnEnabled = value;
                this.OnPropertyChanged("IsExportBtnEnabled");
                }
            }

        /// <summary> Gets or sets the usb flash drive label.</summary>
        public string USBKeyName
            {
            get { return this._usbKeyName; }

            set
                {
                // A null or empty label marks the drive as absent and shows "USB Drive"; a label
                // such as "KEY1" shows "USB Drive: 'KEY1'" and marks it present. Import and export
                // availability is recomputed either way, which only takes effect in NORMAL mode.
                if (string.IsNullOrEmpty(value))
                    {
                    _usbKeyName = STR_NoUsbFlashDrive;
                    this.IsUsbDriveIn = false;
                    this.UpdateImportExportButtons();
                    }
                else
                    {
                    _usbKeyName = string.Format(STR_UsbFlashDrive, value);
                    this.IsUsbDriveIn = true;
                    this.UpdateImportExportButtons();
                    }

                OnPropertyChanged(STR_USBKeyName);
                }
            }

        /// <summary>
        /// Gets the USB files export.
        /// </summary>
        public UsbExportFiles UsbExportFiles
            {
            get
                {
                // Created on first access; note that the CurrentMode setter reads this property in
                // DELETE and RENAME, which is enough to create the list.
                if (_UsbFiles == null)
                    {
                    _UsbFiles = new UsbExportFiles();
                    }

                return _UsbFiles;
                }
            }

        /// <summary>Gets or sets the is display project edit list.</summary>
        /// <value>The is display project edit list.</value>
        public bool IsDisplayProjectEditList
            {
            get { return this._displayProjectEditList; }

            private set
                {
                // Setting either list flag sets the other to its opposite and raises change
                // notifications for both, so bound views switch lists in one step.
                this._displayProjectEditList = value;
                this._displayShowEditList    = !this._displayProjectEditList;

                this.OnPropertyChanged("IsDisplayProjectEditList");
                this.OnPropertyChanged("IsDisplayShowEditList");
                }
            }

        /// <summary>Gets or sets the is display show edit list.</summary>
        /// <value>The is display show edit list.</value>
        public bool IsDisplayShowEditList
            {
            get { return this._displayShowEditList; }

            private set
                {
                this._displayShowEditList    = value;
                this._displayProjectEditList = !this._displayShowEditList;

                this.OnPropertyChanged("IsDisplayShowEditList");
                this.OnPropertyChanged("IsDisplayProjectEditList");
                }
            }

        /// <summary>
        /// Gets or sets the automationEditorPanel 
        /// </summary>
        private ProjectShowManager AutomationEditorPanel { get; set; }

        #region Outstanding Issues

        /// <summary> Gets the mode image.</summary>
        /// <value>The mode image.</value>
        public string ModeImage
            {
            // Always returns the NORMAL entry of the project image table, whatever the current
            // mode.
            get { return projectFunctionModeImages[(int)FunctionMode.NORMAL]; }
            }

        /// <summary> Gets a value indicating whether this instance is active.</summary>
        /// <value>
        /// 	<c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive
            {
            get { return true; }
            }

        #endregion Outstanding Issues

        /// <summary>
        /// Both tables are indexed by (int)FunctionMode, so their order must follow the enum:
        /// NORMAL, DELETE, RENAME, SAVE, IMPORT, EXPORT, ACTIVATE. A new enum member without a
        /// matching entry would make the index run past the seven entries.
        /// </summary>
        private readonly string[] showFunctionModeImages = { @"..\Images\NormalMode.png", @"..\Images\delete.png",
                                                              @"..\Images\pencil.png", @"..\Images\showcopy.png",
                                                              @"..\Images\leftArrow.png", @"..\Images\rightArrow.png", @"..\Images\activate.png"};
        /// <summary>
        /// Differs from the show table only in the SAVE and ACTIVATE images; SetModeInProjects uses
        /// it for mode images, while the NORMAL image and USB file images come from the show table.
        /// </summary>
        private string[] projectFunctionModeImages = { @"..\Images\NormalMode.png", @"..\Images\delete.png",
                                                              @"..\Images\pencil.png", @"..\Images\ProjectCopy.png",
                                                              @"..\Images\leftArrow.png", @"..\Images\rightArrow.png", @"..\Images\ProjectActivate.png"};		
        /// <summary>
        /// Displays the cuelist.
        /// </summary>
        /// <param name="deviceManager">The device manager.</param>
        public static void DisplayCuelist(AutoSurfaceDm deviceManager)
            {
            }

        /// <summary>
        /// New automation VM class
        /// </summary>
        /// <returns>
        /// Instance of the AutomationVM class.
        /// </returns>
        public static AutomationVM Factory()
            {
            // Only the first call builds and seeds the instance; later calls return the same
            // object without rereading any state variables.
            if (instance == null)
                {
                instance = new AutomationVM();

                // Both names are read once from the state variables; the constructor has not
                // loaded any projects, so the loop below only matches if the Projects collection
                // already holds entries.
                string activeProject = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);
                string selectedProject = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);
                
                // When no project is selected, the first project, if any, is checked and written
                // back to ProjectSelectedName so a selection exists from the start.
                if (selectedProject == string.Empty)
                    {
                    if (instance.Projects.Count > 0)
                        {
                        instance.Projects[0].IsChecked = true;
                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName, instance.Projects[0].ProjectName);                       
                        }
                    }

                // The project whose name equals the active name is flagged, and the collection is
                // told the active name again through IndicateActive.
                foreach (ProjectDetails project in instance.Projects)
                    {
                    if (project.ProjectName == activeProject)
                        {
                        project.IsActive = true;
                        instance.Projects.IndicateActive((AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));
                        }
                    }
                }
            return instance;
            }

        /// <summary>
        /// New show
        /// </summary>
        /// <param name="deviceManager">Automation device manager</param>
        /// <param name="newShowName"> The string of the new show name</param>
        /// <returns>
        /// Always an empty string.
        /// </returns>
        public static string NewShow(AutoSurfaceDm deviceManager, string newShowName)
            {
            return string.Empty;
            }

        /// <summary>
        /// Displays the USB key name.
        /// </summary>
        public void DisplayUSBKeyName()
            {
            try
                {
                // A null value leaves the current label untouched; an empty string passes through
                // and the setter turns it into the bare "USB Drive" caption with the drive marked
                // absent.
                string usbKeyName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.USBKeyName);
                if (usbKeyName != null)
                    {
                    USBKeyName = usbKeyName;
                    }
                }
            catch (Exception exception)
                {
                // Exceptions are logged with the method name, the line found by ExceptionHelper
                // and the exception text, and then swallowed so the UI keeps running; every try
                // block in this class logs the same way.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Displays the active name of the project.
        /// </summary>
        public void DisplayActiveProjectName()
            {
            try
                {
                // Same pattern as DisplayUSBKeyName: null is ignored, and an empty string is shown
                // as "None" by the ActiveProjectName setter.
                string activeProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);
                if (activeProjectName != null)
                    {
                    ActiveProjectName = activeProjectName;
                    }
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Displays the selected project name.
        /// </summary>
        public void DisplaySelectedProjectName()
            {
            try
                {
                // The raw name read here is decorated by the SelectedProjectName setter, e.g.
                // "Demo" becomes "Shows in Project: Demo".
                string selectedProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);
                if (selectedProjectName != null)
                    {
                    SelectedProjectName = selectedProjectName;
                    }
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Displays the active name of the show.
        /// </summary>
        public void DisplayActiveShowName()
            {
            try
                {
                // Refreshes the active show label; null is ignored and an empty value is displayed
                // as "None".
                string activeShowName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName);
                if (activeShowName != null)
                    {
                    ActiveShowName = activeShowName;
                    }
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// // Raise the request close event for exit
        /// </summary>
        public void Exit()
            {


            // RequestClose is raised first, whether or not the editor panel exists; the panel
            // clean-up below only runs after SetupAutomationEditorPanel has created it.
            if (this.RequestClose != null)
                {
                this.RequestClose(this, EventArgs.Empty);
                }

            if (AutomationEditorPanel != null)
                {
                // An open touch keyboard is closed and dropped before hiding the panel so no
                // keyboard stays on screen for a hidden editor.
                if (KeyB != null)
                    {
                    KeyB.CloseKeyboard(false);
                    KeyB = null;
                    }
                if(MesBoxWnd !=  null)
                    {
                    MesBoxWnd.Close();
                    }
                // After hiding, the DevEcoSwAuto switch in SvMap is set to
                // OpenDisplaySwitch.OPEN_CLOSED and its subscribers are notified, which reports
                // the closed state through that switch.
                AutomationEditorPanel.Hide();
                StateVars openDisplaySwitchCopy;
                AutoSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.DevEcoSwAuto, out openDisplaySwitchCopy);
                (openDisplaySwitchCopy as StateVarsSwitch).Data = (byte)Galritra.EnumState.OpenDisplaySwitch.OPEN_CLOSED;
                openDisplaySwitchCopy.NotifySubscriber();
                }
            }

        /// <summary>
        /// Loads the usb key files.
        /// </summary>
        public void LoadUSBKeyFiles()
            {
            try
                {
                // The previously selected file and its position are looked up before the list is
                // cleared.
                UsbExportFileDetails file  = this.UsbExportFiles.FindFirstSelected();
                int                  index = (file != null) ? this.UsbExportFiles.IndexOf(file) : 0; 

                // The list is cleared before parsing, so a malformed XML string, which makes
                // XElement.Parse throw, leaves an empty list and a log entry.
                this.UsbExportFiles.Clear();

                string sList = USBExportFilesXmlList;

                if ( ! string.IsNullOrEmpty(sList))
                    {
                    XElement element = XElement.Parse(sList);

                    // Every "File" element at any depth becomes one entry, e.g. <Files><File
                    // Name="Show1" Path="P" HasSettingsLib="True"/></Files> yields one file named
                    // Show1 with only HasSettingsLib set.
                    IEnumerable<XElement> children = element.Descendants("File");

                    foreach (var child in children)
                        {
                        // A missing attribute reads as null; Convert.ToBoolean turns a null string
                        // into false, accepts "True" or "False" in any case, and throws
                        // FormatException on other text, which stops the loop with the files added
                        // so far kept.
                        UsbExportFileDetails newFile = new UsbExportFileDetails(this)
                            {
                            ExportFileName     = (string)child.Attribute("Name"),
                            ExportFilePath     = (string)child.Attribute("Path"),
                            SourcePlatform     = (string)child.Attribute("SourcePlatform"),

                            HasProjectSettings = Convert.ToBoolean((string)child.Attribute("HasProjectSettings")),
                            HasSettingsLib     = Convert.ToBoolean((string)child.Attribute("HasSettingsLib")),
                            HasUserDefLayers   = Convert.ToBoolean((string)child.Attribute("HasUserDefLayers")),

                            IsActive           = false,
                            IsChecked          = false
                            };

                        this.UsbExportFiles.Add(newFile);
                        }
                    }

                // The fresh entries start inactive and unchecked, so their activity and the
                // import/export buttons must be recomputed for the current mode and view.
                this.SetUSBFileState();

                this.UpdateImportExportButtons();
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Method to make delete dark colored if no usb files are present when mode is entered
        /// </summary>
        private void SetUSBFileState()
            {
            // Files are only updated if the list was ever created; reading the field avoids
            // creating an empty list here.
            if(_UsbFiles != null)
                {
                foreach(UsbExportFileDetails file in _UsbFiles)
                    {
                    // In RENAME and DELETE every file is active regardless of type, because both
                    // actions apply to project and show files alike.
                    if (CurrentMode == FunctionMode.RENAME || CurrentMode == FunctionMode.DELETE)
                        {
                        file.IsActive = true;
                        }
                    else
                        {
                        // Otherwise a project file is active only in project view and every other
                        // file type only in show view, matching what an import from that view
                        // could use.
                        if (file.FileType == UsbExportFileDetails.ExportFileType.Project)                            
                            file.IsActive = CurrentView == EditListView.VIEW_PROJECTS;
                        else
                            file.IsActive = CurrentView == EditListView.VIEW_SHOWS;
                        }
                    }
                }
            }

        /// <summary>
        /// Method to activate/restart a project.
        /// </summary>
        public void ProjectActivate()
            {
            // Only the first selected project is used; with none selected the method does nothing.
            ProjectDetails project = this.Projects.FindFirstSelected();

            try
                {
                if (project != null)
                    {
                    // Despite its name this local holds the active project name; choosing the
                    // already active project skips the dialog and sends nothing.
                    string selectedProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);
                    if (selectedProjectName != project.ProjectName)
                        {
                        string mesText = string.Format(STR_ActivateAreYouSure, project);
                        // The message window is configured by MessageBoxWind and shown modally;
                        // Result is read after ShowDialog returns, and only OK leads to the
                        // command being written.
                        MessageBoxWnd mesBox = MessageBoxWnd.GetMessagWnd();
                        mesBox.MessageBoxWind(App.ScreenIndex, STR_ActivateProject, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.MessageOnly, false);
                        mesBox.ShowDialog();
                        if(mesBox.Result ==  MessageBoxResult.OK)
                            {
                            // The project name is written to CmdProjActivate, then
                            // ProjectActiveName is reread for the label and AutoDump is called.
                            AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjActivate, project.ProjectName);
                            DisplayActiveProjectName();
                            AutoSurfaceDm.DM.AutoDump();
                            }
                        
                        }
                    }
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Method to switch back to project level
        /// </summary>
        public void SwitchBackToProjects()
            {
            CurrentView = EditListView.VIEW_PROJECTS;
            }

        /// <summary>
        /// Deletes the given project
        /// </summary>
        public void ProjectDelete()
            {
            // Deletion is only requested through CmdProjDelete; this method does not remove the
            // entry from Projects itself.
            ProjectDetails project = this.Projects.FindFirstSelected();

            try
                {
                if (project != null)
                    {
                    string mesText = string.Format(STR_DeleteProjAreYouSure, project);                  
                    MessageBoxWnd mesBox = MessageBoxWnd.GetMessagWnd();
                    mesBox.MessageBoxWind(App.ScreenIndex, STR_DeleteProject, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.MessageOnly, false);
                    mesBox.ShowDialog();
                    if(mesBox.Result ==  MessageBoxResult.OK)
                        {
                        // Plain project name, no XML, followed by AutoDump like the other
                        // confirmed project commands.
                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjDelete, project.ProjectName);
                        AutoSurfaceDm.DM.AutoDump();
                        }
                    }
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Saves the project with a new name.
        /// </summary>
        public void ProjectSave()
            {
            // Save-as opens the keyboard prefilled with the selected project's name; without a
            // selected project nothing happens.
            ProjectDetails project = this.Projects.FindFirstSelected();

            try
                {
                if (project != null)
                    {
                    string ProjectName = project.ProjectName;

                    // Arguments: screen, title, initial text, 20-character limit and a pattern.
                    // The pattern requires a first character that is a letter and not one of the
                    // listed excluded characters, then any mix of letters, digits, whitespace,
                    // hyphens, dots and parentheses; an empty name does not match because the
                    // first-letter test needs a character.
                    KeyB = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_SAVEPROJECT, ProjectName, INT_MaxProjectNameLength,
                                                                                           @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);

                    // CloseWhenHidden is set before ShowKbd, which receives the editor window from
                    // ProjectShowManager.Factory as its owner or anchor.
                    KeyB.CloseWhenHidden = true;
                    KeyB.ShowArrows = false;
                    KeyB.ShowKbd(ProjectShowManager.Factory(this));
                    if (KeyB.Result)
                        {
                        string newName = KeyB.Text;
                        // The save request reuses the "ReName" element with CurrentProjectName and
                        // NewProjectName children, e.g.
                        // <ReName><CurrentProjectName>A</CurrentProjectName><NewProjectName>B</NewProjectName></ReName>,
                        // and is written to CmdProjSave rather than the rename command.
                        XElement renameCommand = new XElement("ReName",
                                                  new XElement("CurrentProjectName", ProjectName),
                                                  new XElement("NewProjectName", newName));

                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjSave, renameCommand.ToString());
                        AutoSurfaceDm.DM.AutoDump();
                        }
                    }                   
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Method to call project or show new, depending on current list entity.
        /// </summary>
        public void EntityNew()
            {
            // KeepModal is set before the keyboard opens; ProjectNew and ShowNew clear it again
            // when the user cancels.
            switch (CurrentView)
                {
                case EditListView.VIEW_PROJECTS:
                    AutoSurfaceDm.DM.KeepModal = true;
                    this.ProjectNew();
                    break;
                case EditListView.VIEW_SHOWS:
                    AutoSurfaceDm.DM.KeepModal = true;
                    this.ShowNew();
                    break;
                }
            }

        /// <summary> Gets or sets the keyb property.</summary>
        /// <value>The keyb property.</value>
        public TouchKeyboard KeyB 
            {
            get; 
            set; 
            }

        /// <summary> Gets or sets the mesBoxWnd property.</summary>
        /// <value>The MesBoxWnd property.</value>
        public MessageBoxWnd MesBoxWnd
            {
            get;
            set;
            }

        /// <summary>
        /// Creates a new project
        /// </summary>
        public void ProjectNew()
            {
            // Declared outside the try so the finally block can always remove the blur, even when
            // an exception is thrown after it was applied.
            ProjectShowManager projectShowManager = null;
            try
                {
                // Same name pattern and length limit as the other project dialogs, starting from
                // an empty name.
                KeyB = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_NEWPROJECT, String.Empty, INT_MaxProjectNameLength,
                                                                                        @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                KeyB.ShowArrows = false;
                KeyB.CloseWhenHidden = true;
                
                    // The editor window is blurred with radius 10 while the keyboard is open, and
                    // the finally block removes the blur afterwards.
                    projectShowManager = ProjectShowManager.Factory(this);

                    if (projectShowManager != null)
                        projectShowManager.Effect = new BlurEffect() { Radius = 10 };

                    // Unlike the other naming methods this one uses ShowDialog, so the call blocks
                    // until the keyboard closes and Result is final.
                    KeyB.ShowDialog();

                    if (KeyB.Result)
                        {
                        // The keyboard's AudioReset choice is always written to ResetAudio as 1 or
                        // 0 when the user confirms, so a stale value from an earlier run is
                        // replaced.
                        if (KeyB.AudioReset)
                            {
                            Console.WriteLine("Reset Audio");
                            AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.ResetAudio, 1);
                            }
                        else
                            {
                            AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.ResetAudio, 0);
                            }

                        // A non-zero DefaultCode means extra settings were chosen: the FX, group
                        // and matrix counts and the code itself are written as byte switch values
                        // before the wait dialog opens.
                        if (KeyB.DefaultCode != 0)
                            {
                            AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.NumberOfFx, (byte)KeyB.NumberOfFxs);
                            AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.NumberOfGroup, (byte)KeyB.NumberOfgroups);
                            AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.NumberOfMatrix, (byte)KeyB.NumberOfMatrixs);
                            AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.NewProjectCode, (byte)KeyB.DefaultCode);


                            CommandControl.PleaseWaitProgress waiter = new CommandControl.PleaseWaitProgress(App.ScreenIndex);

                            //Sets pleasewait location
                            waiter.Left = ScreenData.X(waiter.screenNumber) + (ScreenData.W(waiter.screenNumber) / 2 -
                                              waiter.Width / 2);
                            
                            waiter.Top = ScreenData.Y(waiter.screenNumber) + (ScreenData.H(waiter.screenNumber) / 2 -
                                              waiter.Height / 2);

                            waiter.Topmost = true;
                            // ShowDialog blocks until the wait window closes, so CmdProjNew below
                            // is written only after that.
                            waiter.ShowDialog(); 
                            }
						else
							{
							// With a zero code only NewProjectCode is written, as 0, and the count
							// switches are left unchanged.
							AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.NewProjectCode, (byte)KeyB.DefaultCode);
							}
                        // The new name is written last, after every option value has been set.
                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjNew, KeyB.Text);
                        }
                    else
                        {
                        // Cancelling clears KeepModal, which EntityNew or
                        // SetupAutomationEditorPanel set before calling.
                        AutoSurfaceDm.DM.KeepModal = false;
                        }
                    }
                catch (Exception exception)
                    {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception),
                        exception));
                    // Extra log lines name which of the two objects was null when the exception
                    // happened.
                    if (projectShowManager == null)
                        Logger.Write("#### projectShowManager is null!!!");
                    if (KeyB == null)
                        Logger.Write("#### KeyB is null!!!");
                    }
            finally
                {
                if (projectShowManager != null)
                    {
                    projectShowManager.Effect = null;
                    }
                }
            }

        /// <summary>
        /// Renames the first selected project through the keyboard; an active project needs the
        /// user to accept a warning first.
        /// </summary>
        private void ProjectRename()
            {
            ProjectDetails project = this.Projects.FindFirstSelected();

            try
                {
                if (project != null)
                    {
                    // Warn user rename causes active project to reset
                    if (project.IsActive)
                        {
                        MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                        MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_RenameShow1, STR_ActiveProjectRename, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.WarningOnly, false);
                        MesBoxWnd.ShowDialog();

                        if (MesBoxWnd.Result != MessageBoxResult.OK)
                            return;
                        }

                    // The old name is kept so the command can name both the old and new project
                    // and so an unchanged name sends nothing.
                    string CurrentProjectName = project.ProjectName;
                    KeyB = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_RENAMEPROJECT, CurrentProjectName, INT_MaxProjectNameLength,
                                                                                           @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                    KeyB.CloseWhenHidden = true;
                    KeyB.ShowKbd(ProjectShowManager.Factory(this));

                    if (KeyB != null)
                        {
                        if (KeyB.Result)
                            {
                            string newName = KeyB.Text;
                            
                            // The rename command carries the old name, the new name and an
                            // ActiveFlag of "T" or "F", e.g.
                            // <ReName><CurrentProjectName>A</CurrentProjectName><NewProjectName>B</NewProjectName><ActiveFlag>T</ActiveFlag></ReName>.
                            if (newName != CurrentProjectName)
                                {
                                XElement renameCommand = new XElement("ReName",
                                                          new XElement("CurrentProjectName", CurrentProjectName),
                                                          new XElement("NewProjectName", newName),
                                                          new XElement("ActiveFlag", project.IsActive ? "T" : "F"));

                                AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjRename, renameCommand.ToString());
                                AutoSurfaceDm.DM.AutoDump();
                                }
                            }
                        }
                    }
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), exception));
                }
            }

        /// <summary>
        /// Method to export the current project to the usb flash key
        /// </summary>
        public void ProjectFileExport()
            {
            // Exports the first selected project; AutomationEditorPanel must already exist from
            // SetupAutomationEditorPanel, otherwise the exception is logged and nothing is
            // exported.
            ProjectDetails project = this.Projects.FindFirstSelected();

            try
                {
                if (project != null)
                    {
                    // A USB file with the same name asks for overwrite confirmation; anything but
                    // OK ends the export.
                    if (this.UsbExportFiles.FindExportFile(project.ProjectName) != null)
                        {
                        string mesText = string.Format(STR_ExportedOverwrite, project.ProjectName);
                        MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                        MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_NameConflict, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.WarningOnly, false);
                        MesBoxWnd.ShowDialog();
                        if (MesBoxWnd.Result != MessageBoxResult.OK)
                            return;
                        }

                    ProjectSaveLoadVM projectSaveLoad = ProjectSaveLoadVM.Factory();

                    projectSaveLoad.Header            = STR_ExportingProject;
                    projectSaveLoad.Message           = STR_ExportingProjectMessage;

                    // One flag per ImportTypes member (four), all true; the PROJECT flag at index
                    // 0 stays true since the project itself is always exported.
                    bool[] AttachedSettings           = new bool[NoOfOptionButtons];

                    for (int index = 0; index < AttachedSettings.Length; index++)
                        AttachedSettings[index] = true;


                    // Out arguments write straight into array slots 1 to 3, so each optional part
                    // starts enabled only if it exists, e.g. project settings present, library
                    // empty and no layers give {true, true, false, false}.
                    this.PermittedAttachments(project.ProjectName, out AttachedSettings[(int)ImportTypes.PROJECT_SETTINGS],
                                                                   out AttachedSettings[(int)ImportTypes.SETTINGS_LIB],
                                                                   out AttachedSettings[(int)ImportTypes.USER_DEF_LAYERS]);


                    // The editor is blurred while the options dialog runs; the dialog receives
                    // false as its first argument for export, and the user's choices come back
                    // through the ref array.
                    AutomationEditorPanel.Effect = new BlurEffect() { Radius = 10 };

                    projectSaveLoad.DisplayProjectLoadSave(false, ref AttachedSettings);
                    AutomationEditorPanel.Effect = null;

                    // bool.ToString gives "True" or "False", e.g. <ExportCommand ProjectName="A"
                    // HasSettingsLib="False" HasProjectSettings="True" HasUserDefLayers="False"
                    // />, written to CmdProjExport.
                    XElement exportCommand = new XElement("ExportCommand",
                                              new XAttribute("ProjectName", project.ProjectName), 
                                              new XAttribute("HasSettingsLib", AttachedSettings[(int)ImportTypes.SETTINGS_LIB].ToString()),
                                              new XAttribute("HasProjectSettings", AttachedSettings[(int)ImportTypes.PROJECT_SETTINGS].ToString()),
                                              new XAttribute("HasUserDefLayers", AttachedSettings[(int)ImportTypes.USER_DEF_LAYERS].ToString()));

                    AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjExport, exportCommand.ToString());
                    }
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Tests what extra settings are permitted for importing or loading.
        /// </summary>
        private void PermittedAttachments(string projectName, out bool projectSettings, out bool settingsLib, out bool userDefLayers)
            {
            // All out parameters are set first and then overwritten by the three checks below.
            userDefLayers = false;
            settingsLib = false;
            projectSettings = false;

            // Project settings count when UserSettingsFolder finds settings files for this project
            // name.
            projectSettings = UserSettingsFolder.CheckForProjectSettingFies(projectName);

            // The settings library counts as present with at least one item in its folder; the
            // user-defined layers likewise with at least one item in the EcoProp location.
            settingsLib = Utils.ItemCount(SettingsLibDirectory.GetLibraryFolder(false)) > 0;

            userDefLayers = Utils.ItemCount(EcoProp.GalritraUserDefinedLayers) > 0;
            }

        /// <summary>
        /// Reloads the project names in the edit panel.
        /// </summary>
        public void ReloadProjectNames()
            {
            try
                {
                // The list is cleared even when no names are available, so an empty ProjectsList
                // leaves an empty project list.
                this.Projects.Clear();

                string strProjectNames = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectsList);

                if (!string.IsNullOrEmpty(strProjectNames))
                    {
                    string selectedProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);
                    string activeProjectName  =  AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);

                    // Split keeps empty entries, so "A,,B" gives three projects, the middle one
                    // with an empty name.
                    string[] strProjectNamesArray = strProjectNames.Split(CHAR_Comma);

                    foreach (string strProjectName in strProjectNamesArray)
                        {
                        // Each project starts neither active nor checked; the loop below applies
                        // the active and selected names from the state variables.
                        this.Projects.Add(new ProjectDetails(strProjectName, false, false, this));
                        }

                    foreach(ProjectDetails project in this.Projects)
                        {
                        if (project.ProjectName == activeProjectName)
                            {
                            project.IsActive = true;
                            this.Projects.IndicateActive((AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));
                            }
                        if (project.ProjectName == selectedProjectName)
                            {
                            project.IsChecked = true;
                            }
                        }

                    // With no selection stored, the first project is checked and written back as
                    // selected; this goes through the static instance, which is this object when
                    // it was created by Factory.
                    if (selectedProjectName == string.Empty)
                        {
                        if (instance.Projects.Count > 0)
                            {
                            instance.Projects[0].IsChecked = true;
                            AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName, instance.Projects[0].ProjectName);
                            }
                        }

                    // The first existing show of the Shows list is checked and its name written to
                    // ShowSelectedName; Shows still holds whatever ReloadShowNames last loaded.
                    if (this.Shows.Count > 0)
                        {
                        this.Shows[0].IsChecked = true;
                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowSelectedName, instance.Shows[0].ShowName);
                        }
                    }

                // Mode images and enabled flags are reapplied to the freshly created project
                // entries.
                this.SetModeInProjects();
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Method to update displayed buttons.
        /// </summary>
        private void UpdateButtonImages(EditListView View)
            {
            // Switches the add button image and caption and the save image between project and
            // show versions.
            switch (View)
                {
                case EditListView.VIEW_SHOWS:
                    this.AddButtonMainImage = STR_ShowAddBtnImage;
                    this.AddButtonText      = STR_ShowAddBtnShow;
                    this.SaveButtonMainImage = STR_ShowSaveBtnImage;
                    break;

                case EditListView.VIEW_PROJECTS:
                    this.AddButtonMainImage = STR_ProjectAddBtnImage;
                    this.AddButtonText      = STR_ShowAddBtnProject;
                    this.SaveButtonMainImage = STR_ProjectSaveBtnImage;
                    break;
                }
            }

        /// <summary>
        /// Method to update imporst and export buttons.
        /// </summary>
        private void UpdateImportExportButtons()
            {
            // Only when normal mode, if another mode is entered then all import and export buttons should be disabled
            if (CurrentMode != FunctionMode.NORMAL)
                return;

            // In project view export needs a drive and at least one project, import a drive and at
            // least one project file on it; e.g. drive in, two projects and only show files on the
            // drive give export on and import off.
            switch (this.CurrentView)
                {
                case EditListView.VIEW_PROJECTS:
                    this.IsExportBtnEnabled = (this.IsUsbDriveIn && (this.Projects.Count > 0)) ? true : false;

                    this.IsImportBtnEnabled = (this.IsUsbDriveIn && (_UsbFiles != null) && (_UsbFiles.ProjectCount > 0)) ? true : false;
                    break;

                case EditListView.VIEW_SHOWS:
                    // In show view the same rule applies using the selected project's shows and
                    // the show files on the drive.
                    this.IsExportBtnEnabled = (this.IsUsbDriveIn && (this.Shows.Count > 0)) ? true : false;

                    this.IsImportBtnEnabled = (this.IsUsbDriveIn && (_UsbFiles != null) && (_UsbFiles.ShowCount > 0)) ? true : false;
                    break;
                }
            }

        /// <summary>
        /// Method to set mode when in the project edit list.
        /// </summary>
        private void SetModeInProjects()
            {
            // Projects is created on demand, so this check always passes.
            if (this.Projects != null)
                {
                foreach (ProjectDetails project in this.Projects)
                    {
                    // Disables ALL modes other than normal mode
                    project.IsEnabled = false;
                    // In NORMAL mode every project is enabled with the normal image first; the
                    // test below can then only change the image, and since the NORMAL entries of
                    // both image tables are the same file it leaves it unchanged.
                    if (CurrentMode == FunctionMode.NORMAL)
                        {
                        project.IsEnabled = true;
                        project.ModeImage = showFunctionModeImages[(int)FunctionMode.NORMAL];
                        }

                    // Enables project buttons and only shows buttons when associated mode is selected
                    if ((CurrentMode != FunctionMode.IMPORT && project.IsActive == false) ||
                        (CurrentMode == FunctionMode.EXPORT || CurrentMode == FunctionMode.RENAME) ||
                        (CurrentMode == FunctionMode.SAVE))
                        {
                        // A project gets the mode image and is enabled when it is not active and
                        // the mode is not IMPORT, or the mode is EXPORT, RENAME or SAVE. So in
                        // DELETE or ACTIVATE the active project stays disabled, and in IMPORT
                        // every project stays disabled because import starts from the USB list.
                        project.ModeImage = projectFunctionModeImages[(int)CurrentMode];
                        project.IsEnabled = true;
                        }
                    }
                }
            }

        /// <summary>
        /// Reloads the active project show names in the edit panel.
        /// </summary>
        public void ReloadActiveProjectShowNames()
            {
            try
                {
                // First flags the active project in Projects so the project list agrees with the
                // shows loaded below.
                string activeProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);
                
                // Identify current active project
                foreach (ProjectDetails project in this.Projects)
                    {
                    if (project.ProjectName == activeProjectName)
                        {
                        project.IsActive = true;
                        this.Projects.IndicateActive((AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));
                        }
                    }
                
                // Clear goes through the property, which creates the list if needed, so the Add
                // calls through the field below do not meet a null list.
                this.ActiveProjectShows.Clear();

                // An empty or missing ActiveProjectShowsList leaves the list empty; otherwise each
                // comma-separated name becomes an unchecked, inactive show and the first one is
                // checked.
                string strActiveProjectShowNames = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ActiveProjectShowsList);

                if (!string.IsNullOrEmpty(strActiveProjectShowNames))
                    {
                    string[] strActiveProjectShowNamesArray = strActiveProjectShowNames.Split(CHAR_Comma);

                    foreach (string strActiveShowName in strActiveProjectShowNamesArray)
                        {
                        _activeProjectShows.Add(new ShowDetails(strActiveShowName, false, false, false, this));
                        }

                    // Always set first entry to be selected.
                    this._activeProjectShows[0].IsChecked = true;
                    }

                string ProjectName  = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);

                this.Projects.IndicateActive((AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));

                // The active show is flagged in the active project's list by the name from
                // ShowActiveName.
                this.ActiveProjectShows.IndicateActive(AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName));
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Reloads the show names in the edit panel.
        /// </summary>
        public void ReloadShowNames()
            {
            try
                {
                // Both names are read for the project-list update below; the shows are loaded from
                // ProjectSelectedShowsList, i.e. for the selected project.
                string ProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);

                string ActiveProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);
                foreach (ProjectDetails project in this.Projects)
                    {
                    if (project.ProjectName == ActiveProjectName)
                        {
                        project.IsActive = true;
                        this.Projects.IndicateActive((AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));
                        }
                    }

                this.Shows.Clear();

                // An empty list string leaves Shows empty; otherwise each name becomes an
                // unchecked, inactive show and the first is checked.
                string strShowNames = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedShowsList);

                if (!string.IsNullOrEmpty(strShowNames))
                    {
                    string[] strShowNamesArray = strShowNames.Split(CHAR_Comma);

                    foreach (string strShowName in strShowNamesArray)
                        {
                        this.Shows.Add(new ShowDetails(strShowName, false, false, false, this));
                        }

                    // Always set first entry to be selected.
                    this.Shows[0].IsChecked = true;
                    }

                string activeProject = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);

                string selectedProject = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);

                // The active show is only flagged when the selected project is the active one, so
                // a show with the same name in another project is not marked active.
                if (activeProject == selectedProject)
                    {
                    this.Projects.IndicateActive((AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));
                    this.Shows.IndicateActive(AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName));
                    }

                // Mode images and enabled flags are applied to the new show entries for the
                // current mode.
                this.SetModeInShows();
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Method to set mode when in the shows edit list.
        /// </summary>
        private void SetModeInShows()
            {
            if (this.Shows != null)
                {
                foreach (ShowDetails show in this.Shows)
                    {
                    // Same condition as for projects, but here shows failing it are disabled
                    // explicitly. Even in NORMAL mode the active show fails it and is disabled,
                    // e.g. shows "A" (active) and "B" give B enabled and A disabled.
                    if ((CurrentMode != FunctionMode.IMPORT && show.IsActive == false) ||
                        (CurrentMode == FunctionMode.EXPORT || CurrentMode == FunctionMode.RENAME) ||
                        (CurrentMode == FunctionMode.SAVE))
                        {
                        show.ModeImage = showFunctionModeImages[(int)CurrentMode];
                        show.IsEnabled = true;
                        }
                    else
                        {
                        // Shows that fail the test get the normal image, so no action icon appears
                        // on an item that cannot be clicked.
                        show.ModeImage = showFunctionModeImages[(int)FunctionMode.NORMAL];
                        show.IsEnabled = false;
                        }
                    }
                }
            }

        /// <summary>
        /// Method to set the button mode in the usb flash drive collection.
        /// </summary>
        private void SetModeInUSBFiles()
            {
            if (_UsbFiles != null)
                {
                foreach (UsbExportFileDetails file in _UsbFiles)
                    {
                    // RENAME and DELETE enable every file with that mode's image; files from any
                    // other mode fall to the default branch and are disabled with the normal
                    // image.
                    switch (CurrentMode)
                        {
                        case FunctionMode.RENAME:
                        case FunctionMode.DELETE:
                            {
                            file.IsEnabled = true;

                            file.ModeImage = showFunctionModeImages[(int)CurrentMode];

                            break;
                            }

                        case FunctionMode.IMPORT:
                            {
                            // In IMPORT only files whose type fits the current view are enabled;
                            // other files are left untouched, keeping the disabled state they got
                            // when the previous mode was applied.
                            if (((CurrentView == EditListView.VIEW_PROJECTS) &&
                                (file.FileType == UsbExportFileDetails.ExportFileType.Project)) ||
                                ((CurrentView == EditListView.VIEW_SHOWS) &&
                                (file.FileType == UsbExportFileDetails.ExportFileType.Show)))
                                {
                                file.IsEnabled = true;

                                file.ModeImage = showFunctionModeImages[(int)CurrentMode];
                                }

                            break;
                            }

                        default:
                            {
                            file.IsEnabled = false;

                            file.ModeImage = showFunctionModeImages[(int)FunctionMode.NORMAL];

                            break;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Sets the name of the project's active.
        /// </summary>
        /// <param name="activeProjectName">Name of the active project.</param>
        public void SetProjectNameActive(string activeProjectName)
        {
            // Flags the named project, refreshes the label from ProjectActiveName and reloads the
            // active project's shows, in that order.
            this.Projects.IndicateActive(activeProjectName);
            this.DisplayActiveProjectName();

            this.ReloadActiveProjectShowNames();
        }

        /// <summary>
        /// Sets the name of the project's selected.
        /// </summary>
        /// <param name="selected">The selected.</param>
        public void SetProjectNameSelected(string selected)
        {
            // The label is rebuilt from ProjectSelectedName, then the field is replaced by the raw
            // argument without a change notification; CurrentView later reads this field for the
            // header.
            this.Projects.IndicateSelected(selected);
            this.DisplaySelectedProjectName();
            this.DisplayActiveShowName();
            this._selectedProjectName = selected;
        }

        /// <summary>
        /// Sets the name of the show's active.
        /// </summary>
        /// <param name="activeShowName">Name of the active show.</param>
        public void SetShowNameActive(string activeShowName)
        {
            // The active project's shows are reloaded first so IndicateActive works on current
            // entries; the name is then flagged in both show lists before the mode images and
            // label are refreshed.
            this.ReloadActiveProjectShowNames();
            this._activeProjectShows.IndicateActive(activeShowName);
            this.Shows.IndicateActive(activeShowName);
            this.SetModeInShows();
            this.DisplayActiveShowName();
        }

        /// <summary>
        /// Sets the name of the show's selected.
        /// </summary>
        /// <param name="selected">The selected.</param>
        public void SetShowNameSelected(string selected)
        {
            // Only the selection in the selected project's show list changes; no state variable is
            // written here.
            this.Shows.IndicateSelected(selected);
        }

        /// <summary>
        /// Method to set up and manage the automation edit panel.
        /// </summary>
        public void SetupAutomationEditorPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
            {
            // A new panel object is fetched from ProjectShowManager.Factory on each call and
            // stored for Exit and the export blur.
            this.AutomationEditorPanel = ProjectShowManager.Factory(this);

            if (SvID == StateVariableIDs.AutoSurfaceDeviceIDs.Reset)
                {
                // The opening of the automation editor panel as this will be the first time opened. This is to ensure that when it is opened the first time the GUI does not stutter.
                // This creates the automation editor in memory with all the required objects and then closes it. The slight delay also allows for smoother GUI operation.
                this.AutomationEditorPanel.Opacity = 0.0;
                AutomationEditorPanel.Show();
                AutomationEditorPanel.Hide();
                // Opacity is restored after the hidden show and hide so the next real Show
                // displays the panel normally.
                this.AutomationEditorPanel.Opacity = 1.0;
                }
            else
                {
                // Projects are loaded first because the two show reloads also flag the active
                // project in that list; the labels follow once all lists exist.
                this.ReloadProjectNames();
                this.ReloadActiveProjectShowNames();
                this.ReloadShowNames();
                this.DisplayActiveProjectName();
                this.DisplayActiveShowName();
                
                // Show automation editor panel
                AutomationEditorPanel.Show();

                // Flags the project matching ProjectSelectedName as active and then tells the
                // collection the real active name.
                IndicateActiveProject();

                // The view is set before the mode so the NORMAL refresh uses project-view rules
                // for the Projects and Activate buttons.
                instance.CurrentView = EditListView.VIEW_PROJECTS;
                CurrentMode = FunctionMode.NORMAL;

                switch (SvID)
                    {
                    case StateVariableIDs.AutoSurfaceDeviceIDs.RESERVED:
                        // For RESERVED the DevEcoSwAuto switch is set to AUTOMATION_STARTUP and
                        // notified, KeepModal is set, and the new project keyboard opens at once.
                        StateVars openDisplaySwitchCopy;
                        AutoSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.DevEcoSwAuto, out openDisplaySwitchCopy);
                        (openDisplaySwitchCopy as StateVarsSwitch).Data = (byte)Galritra.EnumState.OpenDisplaySwitch.AUTOMATION_STARTUP;
                        openDisplaySwitchCopy.NotifySubscriber();

                        AutoSurfaceDm.DM.KeepModal = true;

                        this.ProjectNew();

                        // ProjectNew blocks on its dialogs, so ChangeEngineeDesk is cleared only
                        // after the new project flow has ended.
                        AutoSurfaceDm.DM.SetSwitchValue(StateVariableIDs.AutoSurfaceDeviceIDs.ChangeEngineeDesk, 0);
                        break;
                    case StateVariableIDs.AutoSurfaceDeviceIDs.ExitAudio:
                        StateVars openDisplaySwitchCopy1;
                        // For ExitAudio the switch is set to AUTOMATION and KeepModal is cleared;
                        // any other ID just leaves the panel open in normal mode.
                        AutoSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.DevEcoSwAuto, out openDisplaySwitchCopy1);
                        (openDisplaySwitchCopy1 as StateVarsSwitch).Data = (byte)Galritra.EnumState.OpenDisplaySwitch.AUTOMATION;
                        openDisplaySwitchCopy1.NotifySubscriber();
                        AutoSurfaceDm.DM.KeepModal = false;
                        break;
                    }
                }
            }
        /// <summary>
        /// Method to call the show button command when current show button list is used.
        /// </summary>
        public void ProjShowButtonClickedCommand()
            {
            // Clicks in the active project's show list always go to the activation dialog,
            // whatever the current mode.
            ShowActivate(CurrentShowList.ACTIVE_PROJECT_LIST);
            }

        /// <summary>
        /// Method to call the project button command when current project button list is used.
        /// </summary>
        public void ProjectButtonClickedCommand()
            {
            // Runs the action for the current mode on the selected project; in NORMAL and IMPORT a
            // project click does nothing. The mode returns to NORMAL afterwards even when the user
            // cancelled.
            switch (CurrentMode)
                {
                case FunctionMode.ACTIVATE:
                    this.ProjectActivate();
                    break;
                case FunctionMode.DELETE:
                    this.ProjectDelete();
                    break;
                case FunctionMode.RENAME:
                    this.ProjectRename();
                    break;
                case FunctionMode.SAVE:
                    this.ProjectSave();
                    break;
                case FunctionMode.EXPORT:
                    this.ProjectFileExport();
                    break;
                }

            CurrentMode = FunctionMode.NORMAL;
            }

        /// <summary>
        /// Method to call the show button command when main edit panel is used.
        /// </summary>
        public void ShowButtonClickedCommand()
            {
            // In NORMAL mode a show click activates that show within the selected project; in
            // IMPORT it does nothing. The mode is reset to NORMAL after any click.
            switch (CurrentMode)
                {
                case FunctionMode.ACTIVATE:
                    this.ShowActivate(CurrentShowList.EDIT_PANEL_LIST);
                    break;
                case FunctionMode.DELETE:
                    this.ShowDelete();
                    break;
                case FunctionMode.RENAME:
                    this.ShowRename();
                    break;
                case FunctionMode.SAVE:
                    this.ShowSave();
                    break;
                case FunctionMode.EXPORT:
                    this.ShowFileExport();
                    break;
                case FunctionMode.NORMAL:
                    ShowAndProjectActivate();
                    break;
                }

            // Annul mode when button is pressed
            CurrentMode = FunctionMode.NORMAL;
            }

        /// <summary>
        /// Method to call the show button command when usb files is used.
        /// </summary>
        public void UsbFileButtonClickedCommand()
            {
            // Only IMPORT, DELETE and RENAME act on a USB file click; the mode is reset to NORMAL
            // in every case.
            switch (CurrentMode)
                {
                case FunctionMode.IMPORT:
                    this.UsbFileImport();
                    break;
                case FunctionMode.DELETE:
                    this.UsbFiledelete();
                    break;
                case FunctionMode.RENAME:
                    this.UsbFileRename();
                    break;
                }

            // Annul mode when command is called
            CurrentMode = FunctionMode.NORMAL;
            }

        /// <summary> Shows the project activate.</summary>
        private void ShowAndProjectActivate()
            {
            // Takes the first selected show from the selected project's list; with none selected
            // nothing happens.
            ShowDetails show = this.Shows.FindFirstSelected();

            if (show != null)
                {
                string mesText = string.Format(STR_ActivateAreYouSure, show);

                MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_ActivateShow, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.MessageOnly, false);
                    {           
                    MesBoxWnd.ShowDialog();
                    if(MesBoxWnd.Result ==  MessageBoxResult.OK)
                        {
                        // The project comes from ProjectSelectedName, so a show in a project that
                        // is not active can be started, e.g.
                        // <ShowActivate><ProjectName>P2</ProjectName><ShowName>S1</ShowName></ShowActivate>.
                        string project = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);
                        XElement activateCommand = new XElement("ShowActivate",
                                                  new XElement("ProjectName", project),
                                                  new XElement("ShowName", show.ShowName));

                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowActivate, activateCommand.ToString());
                        AutoSurfaceDm.DM.AutoDump();
                        }
                    }
                }
            }

        /// <summary>
        /// Method to activate/restart a show. Pass in CurrentShowList to handle different currently displayed show lists.
        /// </summary>
        private void ShowActivate(CurrentShowList CurrentList)
            {
            // The show always comes from the active project's list, and the command names
            // ActiveProjectName, which reads "None" when the stored name was empty.
            ShowDetails show = this.ActiveProjectShows.FindFirstSelected();

            if (show != null)
                {
                string mesText = string.Format(STR_ActivateAreYouSure, show);

                MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_ActivateShow, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.MessageOnly, false);
                MesBoxWnd.ShowDialog();
                if(MesBoxWnd.Result ==  MessageBoxResult.OK)
                    {
                    XElement activateCommand = new XElement("ShowActivate",
                                              new XElement("ProjectName", this.ActiveProjectName),
                                              new XElement("ShowName", show.ShowName));

                    AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowActivate, activateCommand.ToString());
                    AutoSurfaceDm.DM.AutoDump();
                    }
                
                }
            }

        /// <summary>
        /// Deletes the given show
        /// </summary>
        public void ShowDelete()
            {
            // Deletes the first selected show of the selected project after confirmation.
            ShowDetails show = this.Shows.FindFirstSelected();

            if (show != null)
                {
                string mesText = string.Format(STR_DeleteShowAreYouSure, show);
                MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_DeleteShow, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.MessageOnly, false);
                MesBoxWnd.ShowDialog();
                if(MesBoxWnd.Result ==  MessageBoxResult.OK)
                    {
                    // Only the plain show name is sent to CmdShowDelete; no project name goes with
                    // it.
                    AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowDelete, show.ShowName);
                    AutoSurfaceDm.DM.AutoDump();
                    }
                }
            }

        /// <summary>
        /// Saves the show with the given name.
        /// </summary>
        public void ShowSave()
            {
            // Save-as for a show opens the keyboard prefilled with its current name, limited to 20
            // characters.
            ShowDetails show = this.Shows.FindFirstSelected();

            if (show != null)
                {
                string currentShowName = show.ShowName;
                KeyB = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_SAVESHOW, currentShowName, INT_MaxShowNameLength,
                                                                                               @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);

                KeyB.CloseWhenHidden = true;
                KeyB.ShowArrows = false;
                KeyB.ShowKbd(ProjectShowManager.Factory(this));
                if (KeyB != null)
                {
                    if (KeyB.Result)
                    {
                        string newName = KeyB.Text;
                        // Sends
                        // <Save><CurrentShowName>A</CurrentShowName><NewShowName>B</NewShowName></Save>
                        // to CmdShowSave; the new name is sent even if it equals the old one.
                        XElement saveCommand = new XElement("Save",
                                             new XElement("CurrentShowName", currentShowName),
                                             new XElement("NewShowName", newName));

                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowSave, saveCommand.ToString());
                        AutoSurfaceDm.DM.AutoDump();
                    }
                }
                }
            }

        /// <summary>
        /// Method to export the current show to the usb flash key
        /// </summary>
        public void ShowFileExport()
            {
            // Exports the first selected show; an existing USB file with the same name asks for
            // overwrite confirmation first.
            ShowDetails show = this.Shows.FindFirstSelected();

            if (show != null)
                {
                if (this.UsbExportFiles.FindExportFile(show.ShowName) != null)
                    {
                    string mesText = string.Format(STR_ExportedOverwrite, show.ShowName);
                    MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                    MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_NameConflict, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.WarningOnly, false);
                    MesBoxWnd.ShowDialog();
                    if (MesBoxWnd.Result != MessageBoxResult.OK)
                        return;
                    }

                // The plain show name is written to CmdShowExport; no options dialog is shown for
                // shows.
                AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowExport, show.ShowName);
                }
            }

        /// <summary>
        /// Method to import the selected file from the usb flash key.
        /// </summary>
        public void UsbFileImport()
            {
            // Imports the first selected USB file; the defaults mean a project file without
            // attachments imports only the project.
            UsbExportFileDetails file = this.UsbExportFiles.FindFirstSelected();

            if (file != null)
                {
                bool ImportTheProject = true;
                bool HasProjectSettings = false;
                bool HasSettingsLib = false;
                bool HasUserDefLayers = false;

                // A name clash is checked against Projects for project files and against the
                // selected project's Shows for show files; anything but OK ends the import.
                if (((file.FileType == UsbExportFileDetails.ExportFileType.Project) && (this.Projects.FindProject(file.ExportFileName) != null)) ||
                    ((file.FileType == UsbExportFileDetails.ExportFileType.Show) && (this.Shows.FindShow(file.ExportFileName) != null)))
                    {
                    string mesText = string.Format(STR_ImportedOverwrite, file.ExportFileName);
                    MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                    MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_NameConflict, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.WarningOnly, false);
                    MesBoxWnd.ShowDialog();                   
                    if (MesBoxWnd.Result != MessageBoxResult.OK)
                        return;
                    }



                    {
                    // The options dialog only appears for project files that carry at least one
                    // attached part.
                    if ((file.HasProjectSettings || file.HasSettingsLib || file.HasUserDefLayers) &&
                       (file.FileType == UsbExportFileDetails.ExportFileType.Project))
                        {
                        ProjectSaveLoadVM projectSaveLoad = ProjectSaveLoadVM.Factory();

                        projectSaveLoad.Header = STR_ImportingProject;
                        projectSaveLoad.Message = STR_ImportingProjectOptions;

                        // The array order follows ImportTypes: PROJECT, PROJECT_SETTINGS,
                        // SETTINGS_LIB, USER_DEF_LAYERS, with each optional slot starting as
                        // whatever the file carries.
                        bool[] AttachedSettings = new bool[]{ true,                    // Import the selected project.  Always true.
                                              file.HasProjectSettings,
                                              file.HasSettingsLib,
                                              file.HasUserDefLayers};

                        // The dialog gets true as its first argument for import; the user's
                        // choices come back through the ref array and replace the four local
                        // flags.
                        projectSaveLoad.DisplayProjectLoadSave(ImportTheProject, ref AttachedSettings);

                        ImportTheProject = AttachedSettings[(int)ImportTypes.PROJECT];
                        HasProjectSettings = AttachedSettings[(int)ImportTypes.PROJECT_SETTINGS];
                        HasSettingsLib = AttachedSettings[(int)ImportTypes.SETTINGS_LIB];
                        HasUserDefLayers = AttachedSettings[(int)ImportTypes.USER_DEF_LAYERS];

                        // Test whether one of the settings items is going to be imported, and if so a warning message to be displayed.
                        if (AttachedSettings[(int)ImportTypes.SETTINGS_LIB] || AttachedSettings[(int)ImportTypes.USER_DEF_LAYERS])
                            {
                            // A warning is needed when a chosen part would replace existing data:
                            // a settings library folder with more than 3 items, or a user-defined
                            // layers location with at least one item.
                            bool cantOverride = false;

                            if (AttachedSettings[(int)ImportTypes.SETTINGS_LIB])
                                {
                                string libPath = LorroFen.SettingsLibDirectory.GetLibraryFolder(false);

                                if (libPath != null && SharedResources.Utils.ItemCount(libPath) > 3)
                                    cantOverride = true;
                                }

                            if (AttachedSettings[(int)ImportTypes.USER_DEF_LAYERS])
                                if (SharedResources.Utils.ItemCount(LorroFen.EcoProp.GalritraUserDefinedLayers) > 0)
                                    cantOverride = true;

                            if (cantOverride)
                                {
                                // The text names whichever chosen parts are involved, e.g. only
                                // the library gives "This action will delete and replace the
                                // current Settings Library."
                                string mesText = string.Empty;

                                // Determine the correct message text                                       
                                if (AttachedSettings[(int)ImportTypes.SETTINGS_LIB] && AttachedSettings[(int)ImportTypes.USER_DEF_LAYERS])
                                    mesText = STR_SettingsOverwriteWarning + STR_SettingsLibrary + STR_And + STR_UserLayers + ".";
                                else if (AttachedSettings[(int)ImportTypes.SETTINGS_LIB])
                                    mesText = STR_SettingsOverwriteWarning + STR_SettingsLibrary + ".";
                                else if (AttachedSettings[(int)ImportTypes.USER_DEF_LAYERS])
                                    mesText = STR_SettingsOverwriteWarning + STR_UserLayers + ".";

                                MesBoxWnd = MessageBoxWnd.GetMessagWnd(500, 0, 2);
                                MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_LossofData, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.WarningOnly, false);
                                MesBoxWnd.ShowDialog();
                                // Declining the data-loss warning ends the import without sending
                                // anything.
                                if (MesBoxWnd.Result != MessageBoxResult.OK)
                                    return;
                                }
                            }
                        }
                    }


                {
                    if (file.FileType == UsbExportFileDetails.ExportFileType.Project)
                    {
                        // Only send the import command if one of the items is to be imported.
                        if (ImportTheProject || HasProjectSettings || HasSettingsLib || HasUserDefLayers)
                        {
                            XElement importCommand = new XElement("ImportCommand",
                                                        new XAttribute("ProjectName", file.ExportFileName),
                                                        new XAttribute("ImportProject", ImportTheProject.ToString()),
                                                        new XAttribute("HasProjectSettings", HasProjectSettings.ToString()),
                                                        new XAttribute("HasSettingsLib", HasSettingsLib.ToString()),
                                                        new XAttribute("HasUserDefLayers", HasUserDefLayers.ToString()));

                            AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdProjImport, importCommand.ToString());
                        }
                    }
                    else
                    {

                        // Show files are imported by writing just their name to CmdShowImport.
                        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowImport, file.ExportFileName);
                    }
                }
                }
            }

        /// <summary>
        /// Method to delete the selected usb file
        /// </summary>
        public void UsbFiledelete()
            {
            // Deletes the first selected USB file after confirmation; nothing is removed from
            // UsbExportFiles here.
            UsbExportFileDetails file = this.UsbExportFiles.FindFirstSelected();

            if (file != null)
                {
                string mesText = string.Format(STR_DeleteAreYouSure, file.ExportFileName);
                MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_DeleteUsb, mesText, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.MessageOnly, false);
                MesBoxWnd.ShowDialog();
                if(MesBoxWnd.Result ==  MessageBoxResult.OK)
                    {
                    XElement deleteCommand = new XElement("Delete",
                                              new XElement("CurrentFileName", file.ExportFileName));
                    
                    // The file type is added as an attribute after the child element, which still
                    // serializes in the start tag, e.g. <Delete
                    // FileType="S"><CurrentFileName>Intro</CurrentFileName></Delete>.
                    deleteCommand.Add(new XAttribute("FileType", ((file.FileType == UsbExportFileDetails.ExportFileType.Project) ? "P" : "S")));

                    AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdUsbFileDelete, deleteCommand.ToString());
                    }
                }
            }

        /// <summary>
        /// Method to rename a file on the usb drive was selected.
        /// </summary>
        public void UsbFileRename()
            {
            // Renames the first selected USB file, using the show name limit of 20 characters for
            // both file types.
            UsbExportFileDetails file = this.UsbExportFiles.FindFirstSelected();

            if (file != null)
                {
                string Currentname = file.ExportFileName;

                KeyB = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_RENAMEFILE, Currentname, INT_MaxShowNameLength,
                                                                                       @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                KeyB.CloseWhenHidden = true;
                KeyB.ShowKbd(ProjectShowManager.Factory(this));

                if (KeyB != null)
                    {
                    if (KeyB.Result)
                        {
                        string newName = KeyB.Text;
                        if (newName != Currentname)
                            {
                            // A clash only counts when the other file has the same type, so a
                            // project file and a show file may share a name; a clash shows an
                            // OK-only warning and ends the rename.
                            UsbExportFileDetails existing = this.UsbExportFiles.FindExportFile(newName);

                            if ((existing != null) && (existing.FileType == file.FileType))
                                {
                                string mesText = string.Format(STR_RenameExportExists, newName);
                                MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                                MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_RenameExport, mesText, MessageBoxButton.OK, MessageBoxWnd.MessageType.WarningOnly, false);
                                MesBoxWnd.ShowDialog();
                                return;
                                }

                            if (newName != Currentname)                            
                                {
                                XElement renameCommand = new XElement("ReName",
                                                          new XElement("CurrentFileName", Currentname),
                                                          new XElement("NewFileName", newName));

                                // The command carries "P" for a project file and "S" otherwise,
                                // e.g. <ReName
                                // FileType="P"><CurrentFileName>A</CurrentFileName><NewFileName>B</NewFileName></ReName>.
                                renameCommand.Add(new XAttribute("FileType", ((file.FileType == UsbExportFileDetails.ExportFileType.Project) ? "P" : "S")));

                                AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdUsbFileRename, renameCommand.ToString());
                                }                           
                            }
                        }
                    }
                }
            }


        /// <summary>
        /// Creates a new show
        /// </summary>
        public void ShowNew()
            {
            try
                {
                // A new show needs a selected project; with none stored the keyboard is never
                // shown.
                string currentProjectName = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);
                if (!string.IsNullOrEmpty(currentProjectName))
                    {
                    KeyB = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_NEWSHOWNAME, "", INT_MaxShowNameLength,
                                                                                           @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);

                    KeyB.ShowKbd(ProjectShowManager.Factory(this));
                    KeyB.CloseWhenHidden = true;

                    if (KeyB != null)
                        {
                        if (KeyB.Result)
                            {
                            string newName = KeyB.Text;

                            // A confirmed but empty name sends nothing; a cancelled keyboard
                            // clears KeepModal.
                            if (!string.IsNullOrEmpty(newName))
                            {
                                AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowNew, newName);
                            }
                            }
                        else // ie do nothing
                            {
                            AutoSurfaceDm.DM.KeepModal = false;
                            }
                        }
                    }

                // AutoDump runs at the end in every path that does not throw, including when no
                // project was selected or the user cancelled.
                AutoSurfaceDm.DM.AutoDump();
                }
            catch (Exception exception)
                {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), 
                    exception));
                }
            }

        /// <summary>
        /// Method to rename the current selected show.
        /// </summary>
        public void ShowRename()
            {
            // Renames the first selected show; an active show needs the user to accept a warning
            // first.
            ShowDetails show = this.Shows.FindFirstSelected();

            if (show != null)
                {
                if (show.IsActive)
                    {
                    MesBoxWnd = MessageBoxWnd.GetMessagWnd();
                    MesBoxWnd.MessageBoxWind(App.ScreenIndex, STR_RenameShow1, STR_ActiveShowRename, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.WarningOnly, false);
                    MesBoxWnd.ShowDialog();

                    if (MesBoxWnd.Result != MessageBoxResult.OK)
                        return;

                    }

                string currentShowName = show.ShowName;
                KeyB = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_RENAMESHOW, currentShowName, INT_MaxShowNameLength,
                                                                                       @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                KeyB.CloseWhenHidden = true;
                KeyB.ShowKbd(ProjectShowManager.Factory(this));

                if (KeyB != null)
                    {
                    if (KeyB.Result)
                        {
                        string newName = KeyB.Text;
                        // Nothing is sent for an unchanged name; otherwise the command carries the
                        // old name, new name and "T"/"F" active flag to CmdShowRename, followed by
                        // AutoDump.
                        if (newName != currentShowName)
                            {
                            XElement renameCommand = new XElement("ReName",
                                                     new XElement("CurrentShowName", currentShowName),
                                                     new XElement("NewShowName", newName),
                                                     new XElement("ActiveFlag", show.IsActive ? "T" : "F"));

                            AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdShowRename, renameCommand.ToString());
                            AutoSurfaceDm.DM.AutoDump();
                            }
                        }
                    }
                }
            }

        private static bool CanExit()
            {
            return true;
            }

        /// <summary>
        /// Static, so it works through instance and needs Factory to have created it; it matches
        /// entries against ProjectSelectedName and passes ProjectActiveName to IndicateActive.
        /// </summary>
        private static void IndicateActiveProject()
            {
            string activeProject = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectSelectedName);
            foreach (ProjectDetails project in instance.Projects)
                {
                if (project.ProjectName == activeProject)
                    {
                    project.IsActive = true;
                    instance.Projects.IndicateActive((AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName)));
                    }
                }
            }

        /// <summary>
        /// Shared can-execute predicate for every command in this class; it always returns true.
        /// </summary>
        private bool CanExecute()
            {
            return true;
            }
        }
    }
