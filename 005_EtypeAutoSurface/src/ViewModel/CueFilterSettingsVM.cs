/*
 * Drives a cue filter settings panel: it keeps a set of filter toggles, each with a flag bit, a
 * colour and a per-channel selection byte array, in step with a list of cues, each holding a bit
 * mask and a list of per-filter channel selections. The panel opens through
 * DisplayCueFilterSettingsPanel, which writes the project and show into the data model, and
 * LoadCues then parses the cue XML into the list. Commands edit one cue (SINGLE_CUE) or every cue
 * (ALL_CUES): toggles change a cue's mask through SetCueMask and its channel selections through
 * UpdateCueFilterChannelSel. A double-click opens a channel or bus selector window, and its
 * completion event writes the result back using the saved filter index. Pending edits, tracked by
 * the static CueList.IsChanged flag, go out through UpdateCues in split blocks before another
 * project or show loads and on Save; Exit drops them.
 */
using Galritra.Objects;
using static Galritra.Objects.AutoStateVars;
using LorroFen;
using LorroFen.Model;
using MelriRa.Utils;
using Galritra.Utils.Commands;
using EcoIndependentWindows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedUserControls;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using static SharedResources.ConstStrings;
using static SharedResources.ExceptionHelper;
using static SharedResources.StaticCueData;

namespace Etype_AutoSurface.ViewModel
{
    // Defines the view model of the CueFilter settings page.
    public class CueFilterSettingsVM : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Set by Factory on its first call and returned on every later call; the constructor is
        /// private, so code outside the class gets the view model through Factory.
        /// </summary>
        public static CueFilterSettingsVM Instance;

        #region Class Definitions

        /// <summary>
        /// SINGLE_CUE applies toggle and channel edits to the selected cue only; ALL_CUES applies
        /// them to every cue in Cues, whatever cue index the caller passes.
        /// </summary>
        public enum CueListEditStates
        {
            SINGLE_CUE,
            ALL_CUES
        }
        /// <summary>
        /// In EDIT, selecting a cue reloads the toggles from that cue's mask; in COPY,
        /// SelectedCueChanged leaves the toggles as they are, so the current toggle set can be
        /// written into cues through CopyFilters2Cue.
        /// </summary>
        public enum EditCopyModes
        {
            EDIT,
            COPY
        };

        #endregion

        #region Fields

        /// <summary>
        /// Both lists are filled by splitting a comma separated string, in ReloadProjectNames and
        /// LoadShowNames, and each is cleared before it is refilled.
        /// </summary>
        private ObservableCollection<string> _Shows = new ObservableCollection<string>();
        private ObservableCollection<string> _Projects = new ObservableCollection<string>();

        /// <summary>
        /// Define Collections
        /// </summary>
        private ObservableCollection<Filter> _Filters;
        /// <summary>
        /// Neither collection is created here: the constructor points them at myFilters.FilterList
        /// and myCueList.Cues, so the view and those objects share the same collections.
        /// </summary>
        private ObservableCollection<CueItem> _Cues;

        // Define Colours
        private const string STR_SingleCueLDColour = "Transparent";
        /// <summary>
        /// Colour names are handed to the view as plain strings through PanelBrush, ModeTextColor
        /// and CueListBackground, chosen by SetColoursAndTitle and the CueListBackground setter.
        /// </summary>
        private const string STR_AllCuesLDColour = "#77000080";
        private const string STR_AllCuesColour = "Aqua";
        private const string STR_CopyModeColour = "Lime";
        private const string STR_NormalTextColour = "AntiqueWhite";
        private const string STR_EditModeColour = "Gray";

        /// <summary>
        /// SelectedShow holds this placeholder after a project is loaded and after Exit, until a
        /// real show name is assigned.
        /// </summary>
        private const string STR_SelectShow = "Select Show...";
        private const string STR_SelectProject = "Select Project...";
        private const string STR_AllCuesMode = "All Cues Mode";
        private const string STR_SingleCueModeEditText = "Single Cue Mode (Edit Cue Filters)";
        private const string STR_SingleCueModeCopyText = "Single Cue Mode (Copy Filters)";
        private const string STR_SingleCueModeBtnText = "Single Cue Mode";
        private const string STR_AllCuesModeBtnText = "All Cues Mode";
        private const string STR_ClearAllBtnText = "Clear All";
        private const string STR_CloseBtnText = "Save & Close";
        private const string STR_EditCopyBtnText_Edit = "Edit Filters";
        private const string STR_EditCopyBtnText_Copy = "Copy Filters";

        // Clear All Filters confirmation.
        private const string STR_ConfirmClearAllCuesHeader = "Clearing All Filters";
        private const string STR_ConfirmClearAllCues = "Clearing all filters - are you sure?";

        // Channel selector window definitions for saving state, used for assignment
        
        private ChannelsSelectorWnd _ChannelsSelectorWindow = null;
        
        // Cue List class
        private CueListFilters myFilters;
        /// <summary>
        /// myCueList owns the Cues collection; it parses incoming cue XML in LoadCues and
        /// serialises the cues again in UpdateCues through GetXCues.
        /// </summary>
        private CueList myCueList;

        // Commands
        private RelayCommand<object> _ExitCommand;
        private RelayCommand<object> _SaveCommand;
        private RelayCommand<object> _SelectedItemCommand;
        private RelayCommand<object> _ClickedButtonCommand;
        private RelayCommand<object> _FilterChannelSelection;
        private RelayCommand<object> _SwitchStateCommand;
        private RelayCommand<object> _EditCopySwitchCommand;
        private RelayCommand<object> _ClearAllCommand;

        /// <summary>
        /// These flags are read by the CanExecute delegates below; the private properties that wrap
        /// them re-query the commands only when a value really changes.
        /// </summary>
        private bool _canClearAllFilters;
        private bool _canSwitchMode;
        private bool _canExit;

        /// <summary>
        /// Together, _CueListEditState and _EditCopyMode decide which cues an edit reaches and what
        /// selecting a cue does; their setters also drive the button texts, colours and title.
        /// </summary>
        private CueListEditStates _CueListEditState;
        private bool _IsEdit;
        private bool _IsCopy;
        private string _EditCopyButtonText;
        private EditCopyModes _EditCopyMode;
        private string _PanelBrush;
        private string _ModeTextColor;
        private string _ModeTitle;
        private string _SelectedProject;
        private string _SelectedShow;
        private string _ModeButtonText;
        private string _ClearAllButtonText;
        private string _InterrogateButtonText;
        private string _CloseButtonText;

        // Filter being edited in the channel or bus selector window.
        private Filter _SavedFilter;
        /// <summary>
        /// Written in FilterSelectionDoubleClick and read when the selector window reports
        /// completion: the index chooses the filter that receives the new selection, and the state
        /// puts that filter's IsChecked back once the window closes.
        /// </summary>
        private bool _savedFilterState;
        private int _savedFilterIndex;

        /// <summary>
        /// A new panel is built on each call to DisplayCueFilterSettingsPanel, and Exit hides
        /// whichever panel is current.
        /// </summary>
        private CueFilterSettingsPanel CueFilterSettingsPanel { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Display the cue filter settings panel.
        /// </summary>
        public void DisplayCueFilterSettingsPanel(AutoSurfaceDeviceIDs SvID)
        {
            // The panel is created on every call, before either branch runs, so both branches work
            // on a new window.
            this.CueFilterSettingsPanel = CueFilterSettingsPanel.Factory(this);
            // For the setup-panel request the window is shown and hidden at zero opacity, so it
            // goes through Show once without becoming visible; opacity goes back to 1 for when it
            // is shown later.
            if (SvID == AutoSurfaceDeviceIDs.OpenCueListSetupPanel)
            {
                this.CueFilterSettingsPanel.Opacity = 0;
                this.CueFilterSettingsPanel.Show();
                this.CueFilterSettingsPanel.Hide();
                this.CueFilterSettingsPanel.Opacity = 1;
            }
            else
            {
                // Order matters here: LoadShows4Project resets SelectedShow to the placeholder, so
                // the active show is read back afterwards and is in place before LoadCues4Show
                // sends the project and show pair.
                SelectedProject = AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectActiveName);
                LoadShows4Project(SelectedProject);
                SelectedShow = AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ShowActiveName);
                LoadCues4Show();

                // Mode switching starts enabled only when filters exist; CanSwitchState recomputes
                // the same flag from the cue count each time commands are re-queried.
                _CanSwitchMode = myFilters.Count > 0;

                // Select all channels of every filter by default.
                for (int index = 0; index < Filters.Count; index++)
                {
                    // A byte of 0x01 marks a channel as selected, so every filter begins with all
                    // of its channels selected.
                    for (int i = 0; i < Filters[index].ChannelSelection.Length; i++)
                        Filters[index].ChannelSelection[i] = 0x01;
                    // Reset after the array is rewritten, in the same way as everywhere else in
                    // this class that ChannelSelection changes.
                    Filters[index].NumChannelsSelections = "";
                }
                
                this.CueFilterSettingsPanel.Show();
            }
        }

        // Define Event Handlers
        public delegate void Message(object sender, EventArgs e);
        /// <summary>
        /// Raised by RaiseCueUpdatedEvent with the cue's list index in CueNumber.
        /// </summary>
        public event EventHandler<FiltersUpdatedEventArgs> CueListFiltersUpdated;
        /// <summary>
        /// Raised by Exit after the lists are cleared and before the panel is hidden.
        /// </summary>
        public event EventHandler RequestClose;

        #endregion

        #region Properties

        /// <summary>
        /// Read-only views of the shared collections; callers change their contents, not the
        /// references.
        /// </summary>
        public ObservableCollection<Filter> Filters { get { return _Filters; } }
        public ObservableCollection<CueItem> Cues { get { return _Cues; } }
        public ObservableCollection<string> Shows { get { return _Shows; } }
        public ObservableCollection<string> Projects { get { return _Projects; } }


        /// <summary>
        /// Define Commands.
        /// </summary>
        public ICommand CommandExit
        {
            // Exit is enabled by _CanExit, which the constructor sets to true; Save, cue
            // selection, button clicks and double-clicks use CanDoit, which returns true
            // unconditionally.
            get { return _ExitCommand ?? (_ExitCommand = new RelayCommand<object>(param => CanExit(), param => Exit())); }
        }
        public ICommand CommandSave
        {
            get { return _SaveCommand ?? (_SaveCommand = new RelayCommand<object>(param => CanDoit(), param => Save())); }
        }
        public ICommand CommandSelectedItem
        {
            get { return _SelectedItemCommand ?? (_SelectedItemCommand = new RelayCommand<object>(param => CanDoit(), Param => SelectedCueChanged(Param))); }
        }
        public ICommand CommandClickedButton
        {
            get { return _ClickedButtonCommand ?? (_ClickedButtonCommand = new RelayCommand<object>(param => CanDoit(), Param => FilterButtonClicked(Param))); }
        }
        public ICommand CommandFilterChannelSelection
        {
            get { return _FilterChannelSelection ?? (_FilterChannelSelection = new RelayCommand<object>(param => CanDoit(), Param => FilterSelectionDoubleClick(Param))); }
        }
        public ICommand CommandSwitchState
        {
            // CanSwitchState enables this only when Cues has items; the edit/copy switch also
            // needs SINGLE_CUE mode.
            get { return _SwitchStateCommand ?? (_SwitchStateCommand = new RelayCommand<object>(param => CanSwitchState(), param => SwitchEditState())); }
        }
        public ICommand CommandEditCopySwitch
        {
            get { return _EditCopySwitchCommand ?? (_EditCopySwitchCommand = new RelayCommand<object>(param => CanEditCopySwitch(), param => EditCopySwitch())); }
        }
        public ICommand CommandClearAll
        {
            // Enabled only while some cue's mask is at least 0x08; see CanClearAllFilters.
            get { return _ClearAllCommand ?? (_ClearAllCommand = new RelayCommand<object>(param => CanClearAllFilters(), param => ClearAllFilters())); }
        }


        /// <summary>
        /// Define Property Write Methods
        /// </summary>
        private bool _CanClearAllFilters
        {
            get { return _canClearAllFilters; }
            set
            {
                
                // CommandManager.InvalidateRequerySuggested makes WPF call CanExecute on the
                // commands again, so the enabled state of the buttons follows the new value.
                if (value != _canClearAllFilters)
                {
                    _canClearAllFilters = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }
        private bool _CanSwitchMode
        {
            get { return _canSwitchMode; }
            set
            {
                if (value != _canSwitchMode)
                {
                    _canSwitchMode = value;
                    CommandManager.InvalidateRequerySuggested();
                }

            }
        }
        private bool _CanExit
        {
            get { return _canExit; }
            set
            {
                if (value != _canExit)
                {
                    _canExit = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// Index of the cue currently selected in the cue list.
        /// </summary>
        public int SelectedCueIndex { get; private set; }



        public CueListEditStates CueListEditState
        {
            set
            {
                // The field is stored before EditCopyMode is set: the EditCopyMode setter calls
                // SwitchEditState while the state is ALL_CUES, so storing SINGLE_CUE first stops
                // that setter from switching the mode back.
                _CueListEditState = value;
                if (_CueListEditState == CueListEditStates.SINGLE_CUE)
                    EditCopyMode = EditCopyModes.EDIT;
                // The button names the mode it switches to: in SINGLE_CUE it reads "All Cues
                // Mode", in ALL_CUES "Single Cue Mode".
                ModeButtonText = (_CueListEditState == CueListEditStates.SINGLE_CUE) ? STR_AllCuesModeBtnText : STR_SingleCueModeBtnText;
                SetColoursAndTitle();
            }
            get { return _CueListEditState; }
        }

        /// <summary>
        /// IsEdit and IsCopy are set as a pair by the EditCopyMode setter, so exactly one of them
        /// is true after any mode change.
        /// </summary>
        public bool IsEdit
        {
            get { return _IsEdit; }
            set
            {
                _IsEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }
        public bool IsCopy
        {
            get { return _IsCopy; }
            set
            {
                _IsCopy = value;
                OnPropertyChanged("IsCopy");
            }
        }

        /// <summary>
        /// Copy TOs all Filter states into a Cue
        /// </summary>
        /// <param name="cueIndex"></param>
        public void CopyFilters2Cue(int cueIndex)
        {
            // An index outside Cues is ignored and nothing is changed. In ALL_CUES mode an
            // in-range index still writes into every cue.
            if (cueIndex >= 0 && cueIndex < Cues.Count)
            {
                CopyAllFilters2Cue(cueIndex);
            }
        }


        /// <summary>
        /// Called when the selected cue in the cue list changes. The parameter is the index of the
        /// selected cue in the list.
        /// </summary>
        private void SelectedCueChanged(object Param)
        {
            // Param must be a boxed int. The index is stored even when it is out of range, so the
            // other methods that read SelectedCueIndex check its bounds themselves.
            SelectedCueIndex = (int)Param;
            Console.WriteLine("Selected Item {0}", SelectedCueIndex);
            if (SelectedCueIndex >= 0 && SelectedCueIndex < myCueList.Count)
            {
                // This only marks the new cue; earlier selections are cleared by DeSelectAllCues,
                // which mode changes call.
                myCueList[SelectedCueIndex].IsSelected = true;
                // In EDIT the toggles are cleared and then rebuilt from the cue's mask; in COPY
                // they keep their state, so it can be copied into other cues.
                if (EditCopyMode == EditCopyModes.EDIT)
                {
                    UnCheckAllFilterButtons();
                    SetFilterToggles4SelectedCue(SelectedCueIndex);
                }
            }
        }

        public string EditCopyButtonText
        {
            set
            {
                _EditCopyButtonText = value;
                OnPropertyChanged("EditCopyButtonText");
            }
            get { return _EditCopyButtonText; }
        }

        /// <summary>
        /// Gets or sets the Edit/Copy Mode. Setting it leaves the all cues mode, updates the button
        /// text, deselects all cues and updates the colours and title.
        /// </summary>
        public EditCopyModes EditCopyMode
        {
            get { return _EditCopyMode; }
            set
            {
                // The later branches test _EditCopyMode rather than value, because SwitchEditState
                // below can assign EditCopyMode again. Setting COPY while in ALL_CUES goes back to
                // SINGLE_CUE, and SwitchEditState forces EDIT on the way, so EDIT is the mode that
                // ends up set.
                _EditCopyMode = value;

                if (CueListEditState == CueListEditStates.ALL_CUES)
                    SwitchEditState();
                // The button names the other mode: in EDIT it reads "Copy Filters", in COPY "Edit
                // Filters".
                if (_EditCopyMode == EditCopyModes.EDIT)
                {
                    EditCopyButtonText = STR_EditCopyBtnText_Copy;
                    IsEdit = true;
                    IsCopy = false;
                    UnCheckAllFilterButtons();
                    DeSelectAllCues();
                }
                else
                {
                    EditCopyButtonText = STR_EditCopyBtnText_Edit;
                    IsCopy = true;
                    IsEdit = false;
                }
                // Both flags are switched on at every mode change; the CanExecute methods
                // recompute them from the cues on the next re-query.
                _CanClearAllFilters = true;
                _CanSwitchMode = true;
                DeSelectAllCues();
                SetColoursAndTitle();
            }
        }
        /// <summary>
        /// PanelBrush and ModeTextColor can be set only inside the class, by SetColoursAndTitle.
        /// </summary>
        public string PanelBrush { get { return _PanelBrush; } private set { _PanelBrush = value; OnPropertyChanged("PanelBrush"); } }
        public string ModeTextColor { get { return _ModeTextColor; } private set { _ModeTextColor = value; OnPropertyChanged("ModeTextColor"); } }
        public string ModeTitle { get { return _ModeTitle; } set { _ModeTitle = value; OnPropertyChanged("ModeTitle"); } }
        public string SelectedProject { get { return _SelectedProject; } set { _SelectedProject = value; OnPropertyChanged("SelectedProject"); ; } }
        public string SelectedShow { get { return _SelectedShow; } set { _SelectedShow = value; OnPropertyChanged("SelectedShow"); } }
        private string _CueListBackground = STR_SingleCueLDColour;
        public string CueListBackground
        {
            get { return _CueListBackground; }
            // The assigned value is ignored: the background comes from the edit state alone, the
            // transparent colour in SINGLE_CUE and the all-cues colour in ALL_CUES. Assigning any
            // string, even "", only recomputes it and raises the change.
            set { _CueListBackground = (_CueListEditState == CueListEditStates.SINGLE_CUE) ? STR_SingleCueLDColour : STR_AllCuesLDColour; OnPropertyChanged("CueListBackground"); }
        }
        public string ModeButtonText { get { return _ModeButtonText; } set { _ModeButtonText = value; OnPropertyChanged("ModeButtonText"); } }
        public string ClearAllButtonText { get { return _ClearAllButtonText; } set { _ClearAllButtonText = value; OnPropertyChanged("ClearAllButtonText"); } }
        public string InterrogateButtonText { get { return _InterrogateButtonText; } set { _InterrogateButtonText = value; OnPropertyChanged("InterrogateButtonText"); } }
        public string CloseButtonText { get { return _CloseButtonText; } set { _CloseButtonText = value; OnPropertyChanged("CloseButtonText"); } }

        #endregion

        #region Constructor/Destructor

        private CueFilterSettingsVM()
        {
            // These two setters run before myFilters and myCueList exist; the helpers they call,
            // UnCheckAllFilterButtons and DeSelectAllCues, check Filters and _Cues for null and
            // skip their work.
            CueListEditState = CueListEditStates.SINGLE_CUE;
            EditCopyMode = EditCopyModes.EDIT;

            // The filter collection is taken from myFilters, so ResetFilters and this view model
            // work on the same filter objects.
            myFilters = new CueListFilters();
            _Filters = myFilters.FilterList;

            // Cues shares the CueList's collection; LoadCues fills it through myCueList.
            myCueList = new CueList();
            _Cues = myCueList.Cues;

            CloseButtonText = STR_CloseBtnText;
            ClearAllButtonText = STR_ClearAllBtnText;

            _CanClearAllFilters = false;
            _CanSwitchMode = false;
            _CanExit = true;

            // Exit closes MsgWnd only when it is not null.
            MsgWnd = null;

            // A static channel count on CueDescriptor, set from the mixer's maximum input
            // channels.
            CueDescriptor.NumberOfChannels = Galritra.Objects.BaseObject.MaxInputChannels;

            // The channel selector window comes from the data model; FilterSelectionDoubleClick
            // reads it from there again each time it opens the window.
            _ChannelsSelectorWindow = AutoSurfaceDm.DM.ChannelSelectorWnd;
            // Static events: because Factory builds only one instance, these handlers are
            // subscribed once. Each handler checks the sender's type before it uses it.
            ChannelsSelectorWnd.ChannelSelectionCompletedEvent += ChannelSelectionDone;
            EcoIndependentWindows.BusSelectorWnd.BusSelectionCompletedEvent += BusSelectionDone;
        }

        public static CueFilterSettingsVM Factory()
        {
            // The first call builds the instance, which sets up the default modes and subscribes
            // to the selector events; later calls get the same object back.
            if (Instance == null)
            {
                Instance = new CueFilterSettingsVM();
            }
            return Instance;
        }
        #endregion

        #region Action Methods

        /// <summary>
        /// Uncheck all filter buttons.
        /// </summary>
        internal void UnCheckAllFilterButtons()
        {
            // Filters is null during the first mode setters in the constructor, and then nothing
            // is unchecked.
            if (Filters != null)
            {
                for (int index = 0; index < Filters.Count; index++)
                {
                    if (Filters[index].IsChecked == true)
                        Filters[index].IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Deselect all cues in the cue list.
        /// </summary>
        private void DeSelectAllCues()
        {
            if (_Cues != null)
            {
                foreach (CueItem cue in _Cues)
                {
                    if (cue.IsSelected)
                        cue.IsSelected = false;
                }
                // Refreshes the default collection view over Cues so the list is redrawn after the
                // IsSelected changes.
                CollectionViewSource.GetDefaultView(Cues).Refresh();
            }
        }
        #endregion

        #region Misc Methods

        /// <summary>
        /// IDataErrorInfo indexer; GetValidationError returns null, so no property ever reports a
        /// validation error.
        /// </summary>
        public string this[string propertyName] { get { return GetValidationError(propertyName); } }

        public void ReloadProjectNames()
        {
            try
            {
                Projects.Clear();
                // The list comes from the data model as one comma separated string; a null or
                // empty string leaves Projects empty.
                string csvString = AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectsList);
                if (!string.IsNullOrEmpty(csvString))
                {
                    // Entries are not trimmed: "A, B" gives "A" and " B". An exception is logged
                    // and swallowed, so Projects may hold only part of the list.
                    string[] memberlist = csvString.Split(',');
                    foreach (string member in memberlist)
                        Projects.Add(member);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }

        internal void LoadShows4Project(string ProjectName)
        {
            try
            {
                // Pending edits for the current project and show are sent before the cue list is
                // cleared and a new project is requested.
                UpdateCues();
                Cues.Clear();
                // The project name goes to the command value only; Shows is filled separately
                // through LoadShowNames.
                AutoSurfaceDm.DM.SetStringValue(AutoSurfaceDeviceIDs.CmdCueListProject, ProjectName);

                Logger.Write(string.Format("Function {0} : CmdCueListProject, project:{1} ",
                    MethodInfo.GetCurrentMethod().Name, ProjectName));
                SelectedProject = ProjectName;
                // SelectedShow falls back to the placeholder until a show is chosen for the new
                // project.
                SelectedShow = STR_SelectShow;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }

        public void LoadShowNames(string ShowsList)
        {
            try
            {
                Shows.Clear();
                if (!string.IsNullOrEmpty(ShowsList))
                {
                    // Split the same way as the project list: no trimming, and a null or empty
                    // list leaves Shows empty.
                    string[] memberlist = ShowsList.Split(',');
                    foreach (string member in memberlist)
                        Shows.Add(member);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }

        public void LoadCues(string XCueList)
        {
            // Parses the XML cue list into Cues as active cues.
            myCueList.LoadCues(XCueList, CueStatus.Active);
            // The freshly loaded cues match their source, so no change is pending until the user
            // edits something.
            CueList.IsChanged = false;
            // The filter toggles go back to their defaults before the modes are forced.
            myFilters.ResetFilters();

            // EDIT is set first: if the panel is in ALL_CUES, the EditCopyMode setter already
            // returns to SINGLE_CUE, and the next line makes that explicit in every case.
            EditCopyMode = EditCopyModes.EDIT;
            CueListEditState = CueListEditStates.SINGLE_CUE;
            _CanSwitchMode = myFilters.Count > 0;

            // Each cue's colour strip is rebuilt from its loaded mask, one entry per filter.
            SetFilterColoursListInCueList();
        }

        private void UpdateCues()
        {
            Logger.Write("UpdateCues: IsChanged = " + CueList.IsChanged.ToString()+".");
            // Nothing is sent when the list is empty or the static IsChanged flag is clear; Save,
            // LoadShows4Project and LoadCues4Show all call this first.
            if (Cues.Count >0 && CueList.IsChanged)
            {
                bool syncNeeded = true;
                try
                {
                    if (SelectedProject == AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectActiveName) &&
                        SelectedShow == AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ShowActiveName))
                        syncNeeded = true;
                    // Serialises every cue for the selected project and show, tagged with the
                    // CueListFilterUpdate remote command.
                    string XCue = myCueList.GetXCues(SelectedProject, SelectedShow, syncNeeded, RemoteCueCommand.CueListFilterUpdate);
                    // The XML string is cut into parts by XmlByteSplitter, and they are sent one
                    // block at a time.
                    XmlByteSplitter xcueSplitter = new XmlByteSplitter();
                    xcueSplitter.TxMessage(XCue);

                    Logger.Write(string.Format("{0}: XmlByteSplitter number of blocks to send: {1}",
                        MethodInfo.GetCurrentMethod().Name, xcueSplitter.MsgPartsToSend.Count));

                    // Parts are written to the block value in index order, one SetBlockValue call
                    // each.
                    for (int i = 0; i < xcueSplitter.MsgPartsToSend.Count; i++)
                    {
                        AutoSurfaceDm.DM.SetBlockValue(AutoSurfaceDeviceIDs.XCueListUpdateData, xcueSplitter.MsgPartsToSend[i]);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
                }
                // Cleared after the try block, including when building or sending threw, so a
                // failed send is not tried again by a later UpdateCues.
                CueList.IsChanged = false;
            }
        }
        public void LoadCues4Show(string show = "")
        {
            UpdateCues();
            // An empty or null argument keeps the current SelectedShow; a name is adopted as the
            // new SelectedShow.
            if (string.IsNullOrEmpty(show))
                show = SelectedShow;
            else
                SelectedShow = show;
            try
            {
                // The request is "project,show", for example "P1,Show2"; Cues is not filled here,
                // LoadCues does that.
                string project_show = string.Format("{0},{1}", SelectedProject, SelectedShow);
                AutoSurfaceDm.DM.SetStringValue(AutoSurfaceDeviceIDs.CmdRequestCueData, project_show);
                Logger.Write(string.Format("Function {0} : CmdCueListProject, project,show:{1} ",
                    MethodInfo.GetCurrentMethod().Name, project_show));
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }
        public void SetCueMask(int cueNum, ulong mask, bool IsSet)
        {
            // In single cue mode set the Cue mask for the selected cue in the list,
            // else update the Cue Mask of all cues.
            if (CueListEditState == CueListEditStates.SINGLE_CUE)
            {
                if (cueNum >= 0)
                {
                    // The flag is ORed in to set it, or ANDed with its complement to clear it.
                    // With mask 0x05, clearing 0x04 gives 0x01 and setting 0x02 gives 0x07.
                    if (IsSet) Cues[cueNum].Mask |= mask;
                    else Cues[cueNum].Mask &= ~mask;
                }
                SetFilterColoursInCue(Cues[cueNum]);
            }
            else
            {
                // In ALL_CUES cueNum is ignored: every cue gets the same bit change, and its
                // colour strip is rebuilt.
                for (int index = 0; index < Cues.Count; index++)
                {
                    if (IsSet) { Cues[index].Mask |= mask; }
                    else { Cues[index].Mask &= ~mask; }
                    SetFilterColoursInCue(Cues[index]);
                }
            }
        }
        private void UpdateCueFilterChannelSel(int cueNum, eAutomationReplaytypes filterFlag, byte[] channelSelections)
        {
            try
            {
                // The enum value is cast to ulong and used as the entry's Type, so it matches
                // filter flags as raw bits.
                CueFilterSelection cueFilterSelection = new CueFilterSelection((ulong)filterFlag, channelSelections);

                // Update the selected cue, or all cues in all cues mode.
                if (CueListEditState == CueListEditStates.SINGLE_CUE)
                {
                    if (cueNum >= 0)
                    {
                        UpdateCuesFilterChannelSelection(Cues[cueNum], cueFilterSelection);
                    }
                }
                else
                {
                    // In ALL_CUES cueNum is ignored and the same selection object is handed to
                    // every cue.
                    for (int index = 0; index < Cues.Count; index++)
                    {
                        UpdateCuesFilterChannelSelection(Cues[index], cueFilterSelection);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }

        private void UpdateCuesFilterChannelSelection(CueItem cue, CueFilterSelection cueFilterSelection)
        {
            try
            {
                int indx = -1;
                if (cue != null)
                {
                    if (cueFilterSelection != null)
                    {
                        // A cue with no selection list gets an empty one before the lookup.
                        if (cue.FilterChannelSelList == null)
                            cue.FilterChannelSelList = new List<CueFilterSelection>();
                        // Entries are matched by Type; one with no match is added as a new entry.
                        indx = cue.FilterChannelSelList.FindIndex(x => x.Type == cueFilterSelection.Type);
                        if (indx < 0)
                        {
                            cue.FilterChannelSelList.Add(cueFilterSelection);
                        }
                        else
                        {
                            // Only the shorter length is copied: with an existing array of 64 and
                            // a new one of 48, bytes 0 to 47 are overwritten and 48 to 63 keep
                            // their values.
                            int len = (cue.FilterChannelSelList[indx].Selection.Length >= cueFilterSelection.Selection.Length) ?
                                cueFilterSelection.Selection.Length : cue.FilterChannelSelList[indx].Selection.Length;
                            // Only trsnafer the valid input count selected 
                            for (int i = 0; i < len; i++)
                                cue.FilterChannelSelList[indx].Selection[i] = cueFilterSelection.Selection[i];
                        }
                    }
                    // The cue is marked changed whenever it is not null, even when no selection
                    // was passed.
                    cue.IsChanged = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }

        /// <summary>
        /// Delete the channel selection object, if the filter was not selected for the cue.
        /// </summary>
        /// <param name="cueNum"></param>
        /// <param name="filterType"></param>
        private void DeleteFilterSelectionObject(int cueNum, eAutomationReplaytypes filterType)
        {
            // Requires cueNum to be below the cue count and the cue to have a selection list; when
            // Cues is null the lifted comparison is false and nothing happens.
            if (Cues?.Count > cueNum && Cues[cueNum].FilterChannelSelList != null)
            {
                // Only the first entry of the filter's type is removed, and the cue is then marked
                // changed.
                int indx = Cues[cueNum].FilterChannelSelList.FindIndex(x => x.Type == (ulong)filterType);
                if(indx >= 0)
                {
                    Cues[cueNum].FilterChannelSelList.Remove(Cues[cueNum].FilterChannelSelList[indx]);
                    Cues[cueNum].IsChanged = true;
                }
            }
        }

        private void SetFilterColoursListInCueList()
        {
            foreach (var cue in Cues)
                SetFilterColoursInCue(cue);
        }

        private void SetFilterColoursInCue(CueItem cue)
        {
            if (cue != null)
            {
                // Ensure the list hasn't been set.
                if (cue.ColourList == null)
                {
                    // An existing list is cleared rather than replaced, so a view bound to that
                    // list keeps the same instance.
                    cue.ColourList = new List<Color>();
                }
                // CueList is ready, clear
                else
                {
                    cue.ColourList.Clear();
                }
                // The list gets one colour per filter, in filter order: with flags 0x01, 0x02 and
                // 0x04 and a mask of 0x05 it becomes [colour0, Transparent, colour2].
                for (int index = 0; index < _Filters.Count; index++)
                {
                    if ((_Filters[index].Flag & cue.Mask) != 0)
                    {
                        cue.ColourList.Add(_Filters[index].Colour);
                    }
                    else
                    {
                        cue.ColourList.Add(Colors.Transparent);
                    }
                }
                if (cue.ColourList != null)
                {
                    CollectionViewSource.GetDefaultView(cue.ColourList).Refresh();
                }
            }
        }

        private int DetermineFilterFromButtonTag(object tag)
        {
            // The tag's text is parsed as a ulong, so a non-numeric or negative tag throws. The
            // result is the index of the first filter whose Flag equals that value, or -1 when
            // none does.
            int filterIndex = -1;
            // Determine the filter Item.
            ulong tVal = UInt64.Parse(tag.ToString());
            for (int index = 0; index < _Filters.Count; index++)
            {
                if (_Filters[index].Flag == tVal)
                {
                    filterIndex = index;
                    break;
                }
            }
            // Callers pass the result straight to the _Filters indexer, where -1 throws inside
            // their try block and is logged.
            return filterIndex;
        }

        public void Exit(bool silentExit = false)
        {
            try
            {
                try
                {
                    // The delegate is copied once, so the null check and the call use the same
                    // handler list.
                    EventHandler eventHandler = RequestClose;
                    // The filters are reset and the lists cleared without calling UpdateCues, so
                    // edits that were not saved are dropped.
                    myFilters.ResetFilters();

                    // Clear the cue list, so it can be reloaded ok.
                    Cues.Clear();
                    Shows.Clear();
                    SelectedShow = STR_SelectShow;

                    // Notify close case, to update the main panel and close the panel and allow another window to run without issue.
                    eventHandler?.Invoke(this, System.EventArgs.Empty);

                    // Hide the cue settings panel.
                    if (CueFilterSettingsPanel != null)
                    {
                        // After the panel is hidden, the panel's instance switch is set to
                        // unavailable and its subscribers are notified.
                        CueFilterSettingsPanel.Hide();

                        // Clear the DD instance switch - ready to be used again.
                        StateVars sv;
                        // The switch's state variable is looked up in the data model's map; a
                        // failure here is caught and logged by the inner catch.
                        AutoSurfaceDm.DM.SvMap.TryGetValue(AutoSurfaceDeviceIDs.CueFilterListShowInstanceSW, out sv);
                        ((StateVarsSwitch)sv).Data = (byte)StateVarsSwitch.InstanceRequests.INSTANCE_UNAVAILABLE;
                        sv.NotifySubscriber();
                    }
                    // Clear the message window, if assigned.
                    if (MsgWnd != null)
                    {
                        MsgWnd.Close();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
                }
            }
            finally
            {
                // Cleared in finally, so no edit stays pending after Exit, even when closing
                // threw.
                CueList.IsChanged = false;
            }
        }

        /// <summary>
        /// Save cue list and close the panel.
        /// </summary>
        public void Save()
        {
            try
            {
                try
                {
                    // Sends the pending cue edits; the panel stays open.
                    UpdateCues();
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
                }

            }
            finally
            {
                // Cleared after the send attempt whether or not it succeeded; UpdateCues clears
                // the same flag itself.
                CueList.IsChanged = false;
            }
        }
        /// <summary>
        /// CanExit returns the flag set in the constructor; CanDoit returns true unconditionally.
        /// </summary>
        private bool CanExit() => _CanExit;
        private bool CanSave() => CueList.IsChanged;
        private bool CanDoit() => true;

        /// <summary>
        /// The edit state can be switched when there are cues.
        /// </summary>
        /// <returns></returns>
        private bool CanSwitchState()
        {
            // Recomputed from the cue count on each re-query, so the button follows the loaded
            // list.
            if (Cues == null) _CanSwitchMode = false;
            else _CanSwitchMode = Cues.Count > 0;
            return _CanSwitchMode;
        }
        private bool CanEditCopySwitch()
        {
            bool canSwitch = false;
            // Edit/copy switching needs at least one cue and SINGLE_CUE mode.
            if ((Cues != null) && Cues.Count > 0 && CueListEditState == CueListEditStates.SINGLE_CUE)
                canSwitch = true;
            return canSwitch;
        }

        private void SwitchEditState()
        {
            // The target state is worked out first, because the EditCopyMode assignment below runs
            // setters that can change the state again.
            CueListEditStates newState = CueListEditState == CueListEditStates.ALL_CUES ? CueListEditStates.SINGLE_CUE : CueListEditStates.ALL_CUES;
            // The CueListBackground setter ignores "" and recomputes the background from the state
            // before the switch; the CueListEditState setter sets it again for the new state.
            CueListBackground = "";
            // This is a hack, as something is not resetting the selection features. But it seems we need to unselect
            // all mask selections and filters ffrom the old mode. This works...
            UnCheckAllFilterButtons();
            DeSelectAllCues();
            // Leaving COPY goes through the EditCopyMode setter, which unchecks the toggles and
            // deselects cues again and updates the text.
            if (_EditCopyMode != EditCopyModes.EDIT)
                EditCopyMode = EditCopyModes.EDIT;
            // The CueListEditState setter updates the mode button text, colours and title for the
            // new state.
            CueListEditState = newState;
        }
        private void EditCopySwitch()
        {
            // Toggles the mode; the EditCopyMode setter then updates texts, flags, selection and
            // colours.
            if (EditCopyMode == EditCopyModes.COPY)
                EditCopyMode = EditCopyModes.EDIT;
            else
                EditCopyMode = EditCopyModes.COPY;
        }

        SharedUserControls.MessageBoxWnd MsgWnd { get; set; } = null;

        private void ClearAllFilters()
        {
            bool clearAll = false;
            foreach (var cue in Cues)
            {
                // A confirmation is needed only when some cue has a non-zero mask or more than one
                // channel selection entry; otherwise the method does nothing and shows no dialog.
                if (cue.Mask > 0 || (cue.FilterChannelSelList != null && cue.FilterChannelSelList.Count > 1))
                {
                    clearAll = true;
                    break;
                }
            }

            if (clearAll)
            {
                // Show the message box.
                SharedUserControls.MessageBoxWnd msgWnd = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, 2);
                msgWnd.MessageBoxWind(App.ScreenIndex, STR_ConfirmClearAllCuesHeader, STR_ConfirmClearAllCues, System.Windows.MessageBoxButton.OKCancel, SharedUserControls.MessageBoxWnd.MessageType.RecallMessage);
                msgWnd.ShowDialog();
                if (msgWnd.Result == MessageBoxResult.OK)
                {
                    // Clear the lists.
                    for (int index = 0; index < Cues.Count; index++)
                    {
                        if (Cues[index].Mask != 0)
                        {
                            // Only cues whose mask was not zero are marked changed for the mask.
                            Cues[index].Mask = 0;
                            Cues[index].IsChanged = true;
                        }
                        // Each colour strip is emptied and its view refreshed, so the cue shows no
                        // filter colours.
                        Cues[index].ColourList.Clear();
                        // Refresh the box - do not stay complusive!
                        if (_Cues[index].ColourList != null)
                        {
                            CollectionViewSource.GetDefaultView(Cues[index].ColourList).Refresh();
                        }
                        if (Cues[index].FilterChannelSelList != null)
                        {
                            // The selection list is emptied and then dropped; later code that adds
                            // a selection creates a new list.
                            Cues[index].FilterChannelSelList.Clear();
                            Cues[index].FilterChannelSelList = null;
                            Cues[index].IsChanged = true;
                        }
                    }
                    // Clear all toggles.
                    UnCheckAllFilterButtons();
                }
            }
        }
        /// <summary>
        /// Rebuilds the toggles from one cue: with filter flags 0x01 and 0x02 and a mask of 0x02,
        /// the first filter is unchecked and the cue's entry of type 0x01 is removed, while the
        /// second is checked.
        /// </summary>
        private void SetFilterToggles4SelectedCue(int CueNumber)
        {
            if (CueNumber >= 0)
            {
                for (int index = 0; index < Filters.Count; index++)
                {
                    if ((Filters[index].Flag & Cues[CueNumber].Mask) != 0)
                    {
                        if (!Filters[index].IsChecked)
                            Filters[index].IsChecked = true;
                        // The cue is marked changed for each set bit, even when the toggle already
                        // matched.
                        Cues[CueNumber].IsChanged = true;
                    }
                    else
                    {
                        if (Filters[index].IsChecked)
                            Filters[index].IsChecked = false;
                        // Selections for filters that are off in the mask are removed from the
                        // cue, so the cue keeps only entries for active filters.
                        DeleteChannelFilterObject(Cues[CueNumber].FilterChannelSelList, (eAutomationReplaytypes)Filters[index].Flag);
                    }
                    // Every filter's channel array is then loaded from the cue, or set to all
                    // channels when the cue has no entry for it.
                    CopyChannelSeletionToFilter(Cues[CueNumber].FilterChannelSelList, Filters[index]);
                }
            }
        }

        /// <summary>
        /// Remove the channel selection of the filter type from the list.
        /// </summary>
        /// <param name="cueFilterSelectionList"></param>
        /// <param name="filterType"></param>
        private void DeleteChannelFilterObject(List<CueFilterSelection> cueFilterSelectionList, eAutomationReplaytypes filterType)
        {
            if (cueFilterSelectionList != null)
            {
                // Exists, then Find, then Remove: only the first entry of the type goes.
                if (cueFilterSelectionList.Exists(x => x.Type == (ulong)filterType))
                {
                    CueFilterSelection obj2Delete = cueFilterSelectionList.Find(x => x.Type == (ulong)filterType);
                    cueFilterSelectionList.Remove(obj2Delete);
                }
            }
        }

        /// <summary>
        /// Copies filter.ChannelSelection.Length bytes from the cue's entry whose Type equals the
        /// filter's Flag; with several such entries the last one wins.
        /// </summary>
        private void CopyChannelSeletionToFilter(List<CueFilterSelection> cueFilterSelections, Filter filter)
        {
            bool gotSel = false;
            if (cueFilterSelections != null)
            {
                foreach (var cueFltrSel in cueFilterSelections)
                {
                    // The filter's array sets the copy length, so a cue entry longer than it
                    // contributes only its first bytes.
                    if (cueFltrSel.Type == filter.Flag)
                    {
                        // Only copy what is supported by the mixer
                        for (int i = 0; i < filter.ChannelSelection.Length; i++)
                        {
                            filter.ChannelSelection[i] = cueFltrSel.Selection[i];
                            gotSel = true;
                        }
                    }
                }
            }
            // if the cue does not have a selection, then set all to selected
            if (!gotSel)
            {
                // Only copy what is supported by the mixer. 
                for (int i = 0; i < filter.ChannelSelection.Length; i++)
                {
                    // Without a matching entry every channel is marked selected with 0x01, the
                    // same default DisplayCueFilterSettingsPanel uses.
                    filter.ChannelSelection[i] = 0x01;
                }
            }
            // Reset after the array changes, in the same way as the other places that rewrite
            // ChannelSelection.
            filter.NumChannelsSelections = "";
        }

        /// <summary>
        /// Set Colours and Title according to current state.
        /// </summary>
        private void SetColoursAndTitle()
        {
            // ALL_CUES uses one colour for the text and panel; SINGLE_CUE picks the colours and
            // title by the edit or copy mode.
            if (CueListEditState == CueListEditStates.ALL_CUES)
            {
                ModeTextColor = STR_AllCuesColour;
                PanelBrush = STR_AllCuesColour;
                CueListBackground = STR_AllCuesLDColour;
                ModeTitle = STR_AllCuesMode;
            }
            else
            {
                // The setter ignores this value and picks the single-cue background, so only the
                // change notice comes from this assignment.
                CueListBackground = STR_EditModeColour;
                if (EditCopyMode == EditCopyModes.COPY)
                {
                    ModeTextColor = STR_CopyModeColour;
                    PanelBrush = STR_CopyModeColour;
                    ModeTitle = STR_SingleCueModeCopyText;
                }
                else
                {
                    ModeTextColor = STR_NormalTextColour;
                    PanelBrush = STR_EditModeColour;
                    ModeTitle = STR_SingleCueModeEditText;
                }
            }
        }

        /// <summary>
        /// Create an event to indicate the cue has been updated, for cases like the cue list menu event glitch for
        /// multi-selections.
        /// </summary>
        /// <param name="CueListIndex"></param>
        private void RaiseCueUpdatedEvent(int CueListIndex)
        {
            // The args carry the cue's list index; with no subscribers nothing is raised.
            FiltersUpdatedEventArgs e = new FiltersUpdatedEventArgs();
            e.CueNumber = CueListIndex;
            if (CueListFiltersUpdated != null)
                CueListFiltersUpdated(this, e);
        }

        /// <summary>
        /// Exposes the command behaviors
        /// </summary>
        /// <returns>True/False</returns>
        public bool CanClearAllFilters()
        {
            // An empty cue list gives false.
            bool CanClear = false;
            foreach (var item in _Cues)
            {
                // The test is true when any bit at or above 0x08 is set: a mask of 0x07 gives
                // false and 0x09 gives true.
                if (item.Mask >= 0x08) // Pan has no visuals, so dont sync the Cue list Pan
                {
                    CanClear = true;
                    break;
                }
            }
            _CanClearAllFilters = CanClear;
            return _CanClearAllFilters;
        }

        /// <summary>
        /// Returns the validation error of a property.
        /// </summary>
        private string GetValidationError(string propertyName)
        {
            // No validation from the view model for these fields - check in the data model only.
            return null;
        }

        /// <summary>
        /// IDataErrorInfo.Error; null means the object as a whole reports no error.
        /// </summary>
        public string Error { get { return null; } }

        #endregion

        #region Message Display Methods

        /// <summary>
        /// Copy the states and channel selections of all filters into a cue.
        /// </summary>
        private void CopyAllFilters2Cue(int cueIndex)
        {
            // For each filter its bit is set or cleared by IsChecked, and its channel array is
            // written into the cue. In ALL_CUES both calls ignore cueIndex and update every cue.
            foreach (Filter filter in _Filters)
            {
                SetCueMask(cueIndex, filter.Flag, filter.IsChecked);
                UpdateCueFilterChannelSel(cueIndex, (eAutomationReplaytypes)filter.Flag, filter.ChannelSelection);
            }
        }

        /// <summary>
        /// A filter button was toggled; update the mask and channel selection of the selected cue,
        /// or of all cues in all cues mode.
        /// </summary>
        private void FilterButtonClicked(object Param)
        {
            try
            {
                // Param is the button's tag; a non-string tag does nothing.
                string tag = Param as string;
                if (tag != null)
                {
                    // The filter's current IsChecked is taken as the state to apply to the cue.
                    int filterIndex = DetermineFilterFromButtonTag(tag);
                    // In single cue mode nothing happens unless a cue is selected. The else branch
                    // covers all cues mode, whether or not a cue is selected.
                    if (SelectedCueIndex >= 0 && SelectedCueIndex < Cues.Count && CueListEditState == CueListEditStates.SINGLE_CUE)
                    {
                        // A checked filter sets the bit and adds or updates the cue's selection;
                        // an unchecked one clears the bit and removes that selection.
                        SetCueMask(SelectedCueIndex, _Filters[filterIndex].Flag, Filters[filterIndex].IsChecked);
                        if (_Filters[filterIndex].IsChecked)
                            UpdateCueFilterChannelSel(SelectedCueIndex, (eAutomationReplaytypes)_Filters[filterIndex].Flag, _Filters[filterIndex].ChannelSelection);
                        else
                            DeleteFilterSelectionObject(SelectedCueIndex, (eAutomationReplaytypes)_Filters[filterIndex].Flag);
                        if (Cues[SelectedCueIndex].ColourList != null)
                        {
                            CollectionViewSource.GetDefaultView(Cues[SelectedCueIndex].ColourList).Refresh();
                        }
                        // Marks the cue list as having pending edits for the next UpdateCues.
                        CueList.IsChanged = true;
                    }
                    else if (CueListEditState == CueListEditStates.ALL_CUES)
                    {
                        // In ALL_CUES SetCueMask ignores the cue index and changes the bit in
                        // every cue.
                        SetCueMask(0, _Filters[filterIndex].Flag, Filters[filterIndex].IsChecked);
                        UpdateCueFilterChannelSel(SelectedCueIndex, (eAutomationReplaytypes)_Filters[filterIndex].Flag, _Filters[filterIndex].ChannelSelection);
                        // Unchecking first writes the selection to every cue through the call
                        // above, then removes it from each cue in the loop, so no cue keeps an
                        // entry for that filter.
                        bool removeSelections = !Filters[filterIndex].IsChecked;
                        for (int index = 0; index < _Cues.Count; index++)
                        {
                            if (removeSelections)
                                DeleteFilterSelectionObject(index, (eAutomationReplaytypes)_Filters[filterIndex].Flag);
                            if (Cues[index].ColourList != null)
                            {
                                CollectionViewSource.GetDefaultView(Cues[index].ColourList).Refresh();
                            }
                        }
                        // Marks the cue list as having pending edits for the next UpdateCues.
                        CueList.IsChanged = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }

        /// <summary>
        /// A filter button was double clicked; open the channels or buses selector window with the filter's selection.
        /// </summary>
        private void FilterSelectionDoubleClick(object Param)
        {
            try
            {
                string tag = Param as string;
                if (tag != null)
                {
                    int filterIndex = DetermineFilterFromButtonTag(tag);
                    // Filters in the "Input" category open the channel selector; every other
                    // category opens the bus selector.
                    if (Filters[filterIndex].Category == "Input")
                    {
                        // Only the first min(selector length, filter length) bytes are passed: a
                        // 64-entry selector and a 48-entry filter give 48 bytes. When
                        // SelectedChannels is null the lifted comparison is false and the filter's
                        // full length is used.
                        ChannelsSelectorWnd chanSelector = AutoSurfaceDm.DM.ChannelSelectorWnd;
                        if (chanSelector != null)
                        {
                            // Only pass what both the selector and the filter support.
                            int count = (chanSelector.SelectedChannels?.Length < Filters[filterIndex].ChannelSelection.Length) ?
                                chanSelector.SelectedChannels.Length : Filters[filterIndex].ChannelSelection.Length;
                            byte[] selection = new byte[count];
                            for (int i = 0; i < count; i++)
                                selection[i] = Filters[filterIndex].ChannelSelection[i];
                            chanSelector.SelectedChannels = selection;

                            // The window is sized 1920 by 1080 and placed at Left = minus its
                            // width, which is -1920, with Top = 0.
                            chanSelector.Height = 1080;
                            chanSelector.Width = 1920;
                            chanSelector.Left = 0;
                            chanSelector.Top = 0;
                            chanSelector.Left = -chanSelector.Width;

                            // Saved for ChannelSelectionDone, which writes the result into the
                            // filter at this index and restores this IsChecked.
                            _SavedFilter = Filters[filterIndex];
                            _savedFilterState = Filters[filterIndex].IsChecked;
                            _savedFilterIndex = filterIndex;
                            // Before the window opens, the filter's current channel array is
                            // written into the selected cue, or into every cue in ALL_CUES.
                            UpdateCueFilterChannelSel(SelectedCueIndex, (eAutomationReplaytypes)_Filters[filterIndex].Flag, _Filters[filterIndex].ChannelSelection);

                            chanSelector.Visibility = Visibility.Visible;
                            chanSelector.Topmost = true;
                        }
                    }
                    else
                    {
                        EcoIndependentWindows.BusSelectorWnd busSelector = AutoSurfaceDm.DM.BusSelectorWnd;
                        if (busSelector != null)
                        {
                            // Only pass what both the selector and the filter support.
                            int count = (busSelector.SelectedBuses.Length < Filters[filterIndex].ChannelSelection.Length) ?
                                busSelector.SelectedBuses.Length : Filters[filterIndex].ChannelSelection.Length;
                            // Sized the same way as the channel branch, the smaller of the two
                            // lengths.
                            byte[] selection = new byte[count];
                            for (int i = 0; i < count; i++)
                                selection[i] = Filters[filterIndex].ChannelSelection[i];
                            busSelector.SelectedBuses = selection;

                            busSelector.Height = 1080;
                            busSelector.Width = 1920;
                            busSelector.Left = 0;
                            busSelector.Top = 0;
                            busSelector.Left = -busSelector.Width;

                            _SavedFilter = Filters[filterIndex];
                            _savedFilterState = Filters[filterIndex].IsChecked;
                            _savedFilterIndex = filterIndex;

                            // The window is made visible and topmost; BusSelectionDone handles the
                            // result through the saved index.
                            busSelector.Visibility = Visibility.Visible;
                            busSelector.Topmost = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
            // Set after the try block, so it is set even when no window opened or an exception was
            // logged.
            CueList.IsChanged = true;
        }

        /// <summary>
        /// On Channels or Buses Selector Window, when user makes a selection (pressing Process Selection Button).
        /// </summary>
        private void ChannelSelectionDone(object sender, EventArgs e)
        {
            try
            {
                // Other senders skip the copy but still restore IsChecked and mark the list
                // changed below.
                ChannelsSelectorWnd chanSelector = sender as ChannelsSelectorWnd;
                if (chanSelector != null)
                {
                    List<int> selChannels = chanSelector.SelectedItems;
                    // Byte i is 0x01 when i is in SelectedItems and 0x00 otherwise: with items [0,
                    // 3] and length 4 the array becomes [1, 0, 0, 1]. Bytes beyond
                    // SelectedChannels.Length keep their values.
                    for (int i = 0; i < chanSelector.SelectedChannels.Length; i++)
                        _Filters[_savedFilterIndex].ChannelSelection[i] = selChannels.FindIndex(x => x == i) >= 0 ? (byte)0x01 : (byte)0x00;
                    _Filters[_savedFilterIndex].NumChannelsSelections = "";
                    // The new selection reaches a cue only in SINGLE_CUE with a valid selected
                    // cue; in ALL_CUES only the filter's array changes here.
                    if (SelectedCueIndex >= 0 && SelectedCueIndex < Cues.Count && CueListEditState == CueListEditStates.SINGLE_CUE)
                    {
                        SetCueMask(SelectedCueIndex, _Filters[_savedFilterIndex].Flag, Filters[_savedFilterIndex].IsChecked);
                        UpdateCueFilterChannelSel(SelectedCueIndex, (eAutomationReplaytypes)_Filters[_savedFilterIndex].Flag, _Filters[_savedFilterIndex].ChannelSelection);
                    }
                    // The window is collapsed, not closed, so the data model can hand out the same
                    // window again.
                    chanSelector.Visibility = Visibility.Collapsed;
                }
                // Restores the toggle state captured when the window was opened.
                Filters[_savedFilterIndex].IsChecked = _savedFilterState;
                CueList.IsChanged = true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }
        /// <summary>
        /// On Channels or Buses Selector Window, when user makes a selection (pressing Process Selection Button).
        /// </summary>
        private void BusSelectionDone(object sender, EventArgs e)
        {
            try
            {
                // Same flow as ChannelSelectionDone, with the bus selector's SelectedItems and
                // SelectedBuses.
                EcoIndependentWindows.BusSelectorWnd busSelector = sender as EcoIndependentWindows.BusSelectorWnd;
                if (busSelector != null)
                {
                    List<int> selBuses = busSelector.SelectedItems;
                    // Byte i becomes 0x01 when bus i is in SelectedItems and 0x00 otherwise; bytes
                    // beyond SelectedBuses.Length are left unchanged.
                    for (int i = 0; i < busSelector.SelectedBuses.Length; i++)
                        _Filters[_savedFilterIndex].ChannelSelection[i] = selBuses.FindIndex(x => x == i) >= 0 ? (byte)0x01 : (byte)0x00;
                    _Filters[_savedFilterIndex].NumChannelsSelections = "";
                    // As for channels, the result is applied to a cue only in SINGLE_CUE with a
                    // valid selected cue.
                    if (SelectedCueIndex >= 0 && SelectedCueIndex < Cues.Count && CueListEditState == CueListEditStates.SINGLE_CUE)
                    {
                        SetCueMask(SelectedCueIndex, _Filters[_savedFilterIndex].Flag, Filters[_savedFilterIndex].IsChecked);
                        UpdateCueFilterChannelSel(SelectedCueIndex, (eAutomationReplaytypes)_Filters[_savedFilterIndex].Flag, _Filters[_savedFilterIndex].ChannelSelection);
                    }
                    busSelector.Visibility = Visibility.Collapsed;
                }
                // Restores the saved toggle state and marks the list as having pending edits,
                // whichever sender raised the event.
                Filters[_savedFilterIndex].IsChecked = _savedFilterState;
                CueList.IsChanged = true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ex.GetExceptionLine(), ex.ToString()));
            }
        }

        #endregion
    }
}
