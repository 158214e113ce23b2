/*
 * Keeps the show's cue list for the centre surface as a singleton view model. A CueRepository
 * built from the show file supplies Cue records, Load wraps each valid one in a CueVM, and the UI
 * binds to CueVMList and the commands. Most edits run in one order under
 * CentreSurfaceDm.CueListLock: close the list editor, snapshot the indicator cue numbers with
 * SaveStatusSettings, have the device manager store or recall, rebuild with Load, reapply flags
 * with ReloadCueIndicators, then recompute next and previous with UpDateStoredCueListStates and
 * notify subscribers. The recallCall flag decides whether the next indicator marks the selected
 * cue or the cue after it. Create must run first, because it sets the repository and device
 * manager that Load and the commands use.
 */
using Galritra.Data;
using Galritra.Objects;
using Galritra.Utils.Commands;
using LorroFen;
using LorroFen.DataAccess;
using LorroFen.Model;
using EcoIndependentWindows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;


namespace Etype_CentreSurface.ViewModel
{
    /// <summary>
    /// Holds the show's cue list and handles cue selection, storing, recalling and editing.
    /// </summary>
    public class ShowViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// The single instance handed out by Create. Later calls to Create reuse it and only rebind
        /// its repository, show name, cue list and device manager.
        /// </summary>
        private static ShowViewModel showViewModel;

        /// <summary>
        /// True once a cue has been chosen for recall, so UpDateStoredCueListStates marks the cue
        /// after the selection as next. False when the selection is only a pending pick, so the
        /// selected cue itself is marked next. The SelectedCue setter clears it, which is why
        /// callers set it only after assigning SelectedCue.
        /// </summary>
        private bool _recallCall;
        /// <summary>
        /// Private wrapper over _recallCall. PreView reads and writes the field directly instead.
        /// </summary>
        private bool recallCall
        {
            get { return _recallCall; }
            set { _recallCall = value; }
        }

        /// <summary>
        /// Property names passed to OnPropertyChanged. They have to match the bound property names,
        /// or WPF bindings will not refresh.
        /// </summary>
        private const string STR_CueVMList = "CueVMList";
        private const string STR_CurrentCue = "CurrentCue";

        // As the index in the Cue list changes this properties are to monitor some events
        private string currentCueNumber = null;
        // An attempt was made to replace the IsPrevious property with NextCue,
        // however because of intricacies in the way the show is managed and the complexity of the recalls where the 
        // PrevoiusCue could be any Cue in the list, and is decremented even if it is beyond the start of the list,
        // a lot of unintended funkyness resulted.
        // We are stuck grudgingly with the IsPrevious property.
        private string nextCueNumber = null;
        /// <summary>
        /// SaveStatusSettings writes these three numbers from the IsCurrent, IsNext and IsPrevious
        /// flags. ReloadCueIndicators reads them back after Load has replaced every CueVM. A number
        /// is overwritten only when a flagged cue is found, so an earlier value can survive a
        /// snapshot.
        /// </summary>
        private string previousCueNumber = null;

        // this is strictly for the indicator until the recall, when the current cue becomes the selectedcue
        private CueVM selectedOrCurrentCue = null;
        /// <summary>
        /// Snapshot of the SelectedCue number, or of the CurrentCue number when nothing is
        /// selected. ReloadCueIndicators restores indicators only when exactly one rebuilt cue
        /// carries this number.
        /// </summary>
        private string selectedOrCurrentCueNumber = null;

        /// <summary>
        /// Channel selector window taken from the device manager in Create. AutoFadeChannels shows
        /// it and ChannelSelectionDone hides it.
        /// </summary>
        private ChannelsSelectorWnd _ChannelsSelectorWindow;

        /// <summary>
        /// State captured when PreView enters preview mode and put back when it leaves, so the show
        /// list returns to its pre-preview indicators.
        /// </summary>
        private string _PreviewCurrentCueNumber;
        private string _PreviewNextCueNumber;
        private string _PreviewPreviousCueNumber;
        private bool _PreviewRecallState;
        private CueVM _PreviewSelectedOrCurrentCue;

        /// <summary>
        /// Stages of a two-press store sequence. Within this class only WaitingForFirstPress is
        /// ever assigned, as the reset at the end of each edit.
        /// </summary>
        public enum StoreStates
        {
            invalid,
            WaitingForFirstPress,
            ProcessingFirstPress,
            WaitingForSecondPress,
            ProcessingSecondPress
        }

        private StoreStates storeState = StoreStates.WaitingForFirstPress;
        /// <summary>
        /// The setter only stores the value and raises no PropertyChanged, so bindings are not told
        /// of changes.
        /// </summary>
        public StoreStates StoreState
        {
            get { return storeState; }
            set
            {
                storeState = value;
            }
        }

        /// <summary>
        /// Cast from the DeviceManager passed to Create. It stores and recalls cues, raises
        /// subscriber notifications, and is disposed by Dispose.
        /// </summary>
        private CentreSurfaceDm deviceManager;

        const string STR_InsertBeforeCueNumber = "InsertBeforeCueNumber";
        const string STR_SelectedCue = "SelectedCue";
        /// <summary>
        /// Text for the error dialog DeleteCue shows when CueMaster reports duplicate cue numbers.
        /// </summary>
        private const string STR_DuplicateCueNum = "Unexpected duplicate Cue Numbers!\nUse the Cue Editor to renumber the Cues first.";

        /// <summary>
        /// Replaced on every Create with a repository bound to the show file path and the input
        /// channel count. Load, SaveCue, UpdateCue, ToggleCueLock and ChannelSelectionDone read or
        /// write cues through it.
        /// </summary>
        private CueRepository cueRepository;

        /// <summary>
        /// The name of the loaded show (its file name) and its folder's cue list, set by Create.
        /// </summary>
        public string ShowName { get; private set; }
        public Cue_List LoadedCueList { get; private set; }
        
        /// <summary>
        /// Every cue the repository returned, whatever its status, while CueVMList holds only the
        /// valid ones. Positions in the two lists can therefore differ, so lookups between them go
        /// by cue Number.
        /// </summary>
        private List<Cue> cuesList;
        /// <summary>
        /// Backing store of CueVMList. Several methods read this field directly, so the CueVMList
        /// getter or Load must have created it before those run.
        /// </summary>
        public ObservableCollection<CueVM> cueVMList;

        /// <summary>
        /// Private so that instances come only from Create.
        /// </summary>
        private ShowViewModel()
        {
        }

        #region Commands

        /// <summary>
        /// Each command is built lazily on first read and cached in the field that follows it. The
        /// first lambda is the can-execute test and the second the action; both ignore the
        /// parameter.
        /// </summary>
        public ICommand AddtoEndCueCommand
        {
            get
            {
                if (_AddtoEndCueCommand == null)
                {
                    _AddtoEndCueCommand = new RelayCommand<object>(param => CanAddCue(), param =>
                    {
                        AddtoEndCue();
                    });
                }
                return _AddtoEndCueCommand;
            }
        }

        RelayCommand<object> _AddtoEndCueCommand;


        /// <summary>
        /// Enabled only while _CanUpdateCue is true, which SelectionChanged sets from the selected
        /// cue's lock state.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                {
                    _DeleteCommand = new RelayCommand<object>(param => CanDeleteCue(), param =>
                    {
                        DeleteCue();
                    });
                }
                return _DeleteCommand;
            }
        }

        RelayCommand<object> _DeleteCommand;


        /// <summary>
        /// Enabled by _CanPurgeShow, which is set in Create when unused cue folders exist and after
        /// any successful delete.
        /// </summary>
        public ICommand PurgeCommand
        {
            get
            {
                if (_PurgeCommand == null)
                {
                    _PurgeCommand = new RelayCommand<object>(param => CanPurgeShow(), param =>
                    {
                        PurgeShow();
                    });
                }
                return _PurgeCommand;
            }
        }

        RelayCommand<object> _PurgeCommand;

        public ICommand AutoFadeChannelsCommand
        {
            get
            {
                if (_AutoFadeChannelsCommand == null)
                {
                    _AutoFadeChannelsCommand = new RelayCommand<object>(param => CanAutofade(), param =>
                    {
                        AutoFadeChannels();
                    });
                }
                return _AutoFadeChannelsCommand;
            }
        }

        RelayCommand<object> _AutoFadeChannelsCommand;


        public ICommand SaveConfigCommand
        {
            get
            {
                if (_SaveConfigCommand == null)
                {
                    _SaveConfigCommand = new RelayCommand<object>(param => CanSaveConfig(), param =>
                    {
                        SaveConfig();
                    });
                }
                return _SaveConfigCommand;
            }
        }

        RelayCommand<object> _SaveConfigCommand;

        public ICommand LoadConfigCommand
        {
            get
            {
                if (_LoadConfigCommand == null)
                {
                    _LoadConfigCommand = new RelayCommand<object>(param => CanLoadConfig(), param =>
                    {
                        LoadConfig();
                    });
                }
                return _LoadConfigCommand;
            }
        }

        RelayCommand<object> _LoadConfigCommand;




        public ICommand CueRippleCommand
        {
            get
            {
                if (_CueRippleCommand == null)
                {
                    _CueRippleCommand = new RelayCommand<object>(param => CanCueRipple(), param =>
                    {
                        this.CueRipple();
                    });
                }
                return _CueRippleCommand;
            }
        }

        RelayCommand<object> _CueRippleCommand;

        public ICommand PreViewCommand
        {
            get
            {
                if (_PreViewCommand == null)
                {
                    _PreViewCommand = new RelayCommand<object>(param => CanCuePreView(), param =>
                    {
                        PreView();
                    });
                }
                return _PreViewCommand;
            }
        }

        RelayCommand<object> _PreViewCommand;

        public ICommand InsertBeforeCommand
        {
            get
            {
                if (_InsertBeforeCommand == null)
                {
                    _InsertBeforeCommand = new RelayCommand<object>(param => CanInsertBeforeCue(), param =>
                    {
                        InsertBeforeCue();
                    });
                }
                return _InsertBeforeCommand;
            }
        }

        RelayCommand<object> _InsertBeforeCommand;



        public ICommand RenameCommand
        {
            get
            {
                if (_RenameCommand == null)
                {
                    _RenameCommand = new RelayCommand<object>(param => CanRenameCue(), param =>
                    {
                        RenameCue();
                    });
                }
                return _RenameCommand;
            }
        }

        RelayCommand<object> _RenameCommand;

        public ICommand SaveCueCommand
        {
            get
            {
                if (_SaveCueCommand == null)
                {
                    _SaveCueCommand = new RelayCommand<object>(param => CanSaveCue(), param =>
                    {
                        SaveCue();
                    });
                }
                return _SaveCueCommand;
            }
        }

        RelayCommand<object> _SaveCueCommand;

        /// <summary>
        /// Shares the _CanUpdateCue gate with the delete command.
        /// </summary>
        public ICommand UpdateCueCommand
        {
            get
            {
                if (_UpdateCueCommand == null)
                {
                    _UpdateCueCommand = new RelayCommand<object>(param => CanUpdateCue(), param =>
                    {
                        UpdateCue();
                    });
                }
                return _UpdateCueCommand;
            }
        }

        RelayCommand<object> _UpdateCueCommand;

        public ICommand ToggleCueLockCommand
        {
            get
            {
                if (_ToggleCueLockCommand == null)
                {
                    _ToggleCueLockCommand = new RelayCommand<object>(param => CanToggleCueLock(), param =>
                    {
                        ToggleCueLock();
                    });
                }
                return _ToggleCueLockCommand;
            }
        }

        RelayCommand<object> _ToggleCueLockCommand;

        /// <summary>
        /// The getter creates an empty collection on first use, so bindings never see null. The
        /// setter raises the change notification that Load relies on when it swaps in a new
        /// collection.
        /// </summary>
        public ObservableCollection<CueVM> CueVMList
        {
            get
            {
                if (cueVMList == null)
                {
                    cueVMList = new ObservableCollection<CueVM>();
                }
                return cueVMList;
            }
            set
            {
                cueVMList = value;
                OnPropertyChanged(ShowViewModel.STR_CueVMList);
            }
        }

        #endregion

        /// <summary>
        /// First cue whose IsCurrent flag is set, or null. C# lock is reentrant on the same thread,
        /// so callers already holding CueListLock can read it.
        /// </summary>
        private CueVM CurrentCue
        {
            get
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    if (CueVMList != null)
                    {
                        foreach (CueVM cue in CueVMList)
                        {
                            if (cue.IsCurrent == true)
                                return cue;
                        }
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Same scan on the IsNext flag. GetNextCueToPlay uses it as the cue to advance to.
        /// </summary>
        private CueVM NextCue
        {
            get
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    if (CueVMList != null)
                    {
                        foreach (CueVM cue in CueVMList)
                        {
                            if (cue.IsNext == true)
                                return cue;
                        }
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike CurrentCue, this scan takes no lock. With no current cue it returns an empty
        /// string rather than null.
        /// </summary>
        public string LoadedCueNumber
        {
            get
            {
                string retValue = string.Empty;
                foreach (CueVM cueVM in CueVMList)
                {
                    if (cueVM.IsCurrent)
                        // there should be only one cueVM with the IsCurrent value equal to true.
                        return cueVM.Number;
                }
                return retValue;
            }
        }

        #region Properties

        private CueVM _selectedCue;

        /// <summary>
        /// Set by SelectionChanged: false for a locked selection, true otherwise. It gates both the
        /// delete and the update commands.
        /// </summary>
        private bool _CanUpdateCue;

        /// <summary>
        /// Set from the unused-folder scan in Create and set true by a successful delete. PurgeShow
        /// clears it only when every folder is deleted without error.
        /// </summary>
        private bool _CanPurgeShow;

        /// <summary>
        /// Selecting a cue has side effects: it publishes the cue's Reference as the RecalledCue
        /// state variable, saves its number into EcoProp, moves the IsNext flag to it, clears
        /// recallCall and tells subscribers its index. Because of the recallCall step, code that
        /// needs recallCall true must set it after this assignment. Assigning null skips the
        /// publishing and notifying but still clears recallCall.
        /// </summary>
        public CueVM SelectedCue
        {
            get
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    return this._selectedCue;
                }
            }

            set
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    _selectedCue = value;
                    if (_selectedCue != null)
                    {
                        // Callers that want a cue recalled rely on these writes and the subscriber
                        // notice below, not on a separate notify call.
                        CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.RecalledCue, this._selectedCue.Reference, true);

                        EcoProp.CurrentCueNumber = this._selectedCue.Number;
                        EcoProp.Save();
                        this.ClearIsNextProperty();
                        this._selectedCue.IsNext = true;
                    }
                    //_recallCall should be cleared to prevent further Updates and Copy previews 
                    //showing incorrect status to users
                    this.recallCall = false;
                    if (this.SelectedCue != null)
                    {
                        // The index counts only valid cues, since CueVMList excludes the others.
                        int index = this.cueVMList.IndexOf(this.SelectedCue);

                        CentreSurfaceDm.DM.NotifySelectedCueToSubscribers(index);
                    }
                }
                OnPropertyChanged(ShowViewModel.STR_SelectedCue);
            }
        }



        /// <summary>
        /// Event list of the current cue. The IsCurrent CueVM is matched by Number against the full
        /// cuesList to reach the underlying Cue. Returns null when there is no current cue or no
        /// Cue with that number.
        /// </summary>
        public List<CueEvent> MidiMessages4ActiveCue
        {
            get
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    List<CueEvent> activeCueEventList = null;
                    CueVM activeCueVM = null;

                    // find the active cue
                    foreach (CueVM cue in this.CueVMList)
                    {
                        if (cue.IsCurrent)
                        {
                            activeCueVM = cue;
                            break;
                        }
                    }

                    // find the actual cue
                    if (activeCueVM != null)
                    {
                        foreach (Cue cue in this.cuesList)
                        {
                            if (cue.Number == activeCueVM.Number)
                            {
                                activeCueEventList = cue.EventList;
                                break;
                            }
                        }
                    }

                    return activeCueEventList;
                }
            }
        }
        #endregion

        private bool CanAutofade()
        {
            return true;
        }

        /// <summary>
        /// Selects the cue whose number equals CueNum as a value, not as text. Both strings are
        /// parsed with the invariant culture and compared within 0.0005, so "2.5" matches a cue
        /// numbered "2.50", and a CueNum that does not parse selects nothing. The loop does not
        /// stop at a match, so with several matches the last one stays selected. An exception, such
        /// as from a cue number that will not parse, ends the search silently. recallCall ends
        /// false, so the selected cue itself is shown as next.
        /// </summary>
        public void SelectNextCueByNumber(string CueNum)
        {
            // this is the fist of the NEW cue selection functions.
            // The original cue selection to do au cue recall operated differently,
            // which led to far to complex code to keep the show list cue highlighting functions working.
            // All new functions will just select the desired cue, and the library recall function
            // and the DM notify function will do the rest. 
            lock (CentreSurfaceDm.CueListLock)
            {
                try
                {
                    double d;
                    if (double.TryParse(CueNum, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out d))
                    {
                        foreach (CueVM cue in this.CueVMList)
                        {
                            if ((Math.Abs(System.Convert.ToDouble(cue.Number, CultureInfo.InvariantCulture) - System.Convert.ToDouble(CueNum, CultureInfo.InvariantCulture)) < 0.0005))
                            {
                                this.ClearIsNextProperty();
                                this.SelectedCue = cue;
                                this.SelectedCue.IsNext = true;

                                this.recallCall = false;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Recalls by exact text match of the number. The cue becomes selected and current and
        /// starts its progress pulse, and the cue after it is marked next. recallCall is set last
        /// because the SelectedCue setter clears it. An unknown number changes nothing.
        /// </summary>
        public void SelectCueByCueNumber(string CueNum)
        {
            // this is the fist of the NEW cue selection functions.
            // The original cue selection to do au cue recall operated differently,
            // which led to far to complex code to keep the show list cue highlighting functions working.
            // All new functions will just select the desired cue, and the library recall function
            // and the DM notify function will do the rest. 
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cue in this.CueVMList)
                {
                    if (cue.Number == CueNum)
                    {
                        // this selects the cue to recall.
                        this.SelectedCue = cue;
                        // this handles the show list indicator for the current cue, so it cannot be left out.
                        this.ClearIsCurrentProperty();
                        this.SelectedCue.IsCurrent = true;
                        this.SelectedCue.RecallProgress = true;
                        // this handles the indicators for what is to be displayed in footswitch 1 and footswitch 2. 
                        this.ClearIsNextProperty();
                        // We need the cue that is to follow the cue being recalled here.
                        CueVM next = this.GetNext(this.SelectedCue);
                        // The object cast makes this a plain reference test, bypassing any ==
                        // overload on CueVM. GetNext returns the cue itself when it is last, so
                        // the last cue ends flagged both current and next.
                        if ((object)next != null)
                        {
                            next.IsNext = true;
                        }
                        // _recallCall MUST BE SET TRUE
                        this.recallCall = true;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the WPF designer, through a fresh DependencyObject, whether the code is running
        /// inside a design surface.
        /// </summary>
        private static bool IsInDesignMode
        {
            get
            {
                return DesignerProperties.GetIsInDesignMode(new DependencyObject());
            }
        }

        /// <summary>
        /// Chooses the selected cue, falling back to the current one. It asks for confirmation only
        /// when that cue is unlocked. A locked cue goes straight to UpdateCue, which shows the
        /// locked warning instead of saving.
        /// </summary>
        public void HandleUpdateButton()
        {
            // First determine which cue is to be updated,
            // next or current, must have a following action,
            // at the end of the show the current one is ok.
            CueVM workingCue;
            if (SelectedCue != null)
                workingCue = SelectedCue;

            else if (CurrentCue != null)
                // safety only, the Update Button should have been disabled.
                workingCue = CurrentCue;
            else
                // safety only, the Update Button should have been disabled.
                return;
            // Best ask the operator, is I'm sure, Active Cue Update issue
            if (!workingCue.IsLocked)
            {
                CueUpdateConfirm wnd = new CueUpdateConfirm(App.ScreenIndex);
                {
                    wnd.CueName = string.Format("  {0}   {1}", workingCue.Number, workingCue.Name);
                    wnd.Topmost = true;
                }
                // ShowDialog returns a nullable result, and only a true result continues to
                // UpdateCue.
                bool? CueUpdateConfirmYes = wnd.ShowDialog();
                if (!CueUpdateConfirmYes.Value)
                    // Update was not confirmed.
                    return;
            }
                UpdateCue();
        }

        /// <summary>
        /// On the first call this builds the singleton and subscribes it to the channel selector's
        /// completion event. On every call it rebinds the instance to the given show file:
        /// repository, show name, cue list from the file's folder, the database location state
        /// variable and the device manager. For a path ending in Main.xml, ShowName is Main and the
        /// cue list comes from that file's folder. The stored cue number is read before Load,
        /// because Load selects the first cue and overwrites EcoProp.CurrentCueNumber. The saved
        /// cue is then reselected if it still exists.
        /// </summary>
        public static ShowViewModel Create(string sourceData, Galritra.Objects.DeviceManager deviceManager)
        {
            if ((showViewModel == null) || (showViewModel == null))
            {
                showViewModel = new ShowViewModel();
                // Subscribing only in the first-call branch keeps the handler from being attached
                // again on each Create.
                ChannelsSelectorWnd.ChannelSelectionCompletedEvent += new ChannelsSelectorWnd.SelectionCompletedEvent(showViewModel.ChannelSelectionDone);
            }
            showViewModel._ChannelsSelectorWindow = ((CentreSurfaceDm)deviceManager).ChannelSelectorWnd;

            showViewModel.cueRepository = new CueRepository(sourceData, BaseObject.MaxInputChannels);
            showViewModel.ShowName = Path.GetFileNameWithoutExtension(sourceData);
            showViewModel.LoadedCueList = Cue_List.GetCue_List(Path.GetDirectoryName(sourceData), showViewModel.ShowName);
            CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.CueDatabaseLocation, sourceData, true);
            EcoProp.Save();
            // Must be set before Load, which notifies subscribers through the device manager.
            showViewModel.deviceManager = (CentreSurfaceDm)deviceManager;

            string storedCueNumber = EcoProp.CurrentCueNumber;
            showViewModel.Load();

            foreach (CueVM cueVm in showViewModel.CueVMList)
            {
                if (cueVm.Number == storedCueNumber)
                {
                    showViewModel.SelectedCue = cueVm;
                    break;
                }
            }

            string locationName = CentreSurfaceDm.DM.GetStringValue(CentreSurfaceDeviceIDs.CueLocationsRoot);
            string activeDeviceConfigName = CentreSurfaceDm.DM.GetStringValue(CentreSurfaceDeviceIDs.ProjectName);

            List<string> unUsedFolders = CueRepository.GetListOfUnusedCueFolders(locationName, activeDeviceConfigName);
            // A null result from the scan counts as nothing to purge.
            showViewModel._CanPurgeShow = ((unUsedFolders?.Count > 0) ? true : false);

            return showViewModel;
        }

        /// <summary>
        /// Appends a new cue from the current surface state. It blanks RecalledCue, holds off
        /// SaveCueEntry, closes the list editor, has the device manager store with AddTo and
        /// validates the cue XML. It then rebuilds the list and selects its last entry as the new
        /// cue. An empty list after storing is raised as an error, and that or any other exception
        /// is logged and not rethrown.
        /// </summary>
        public void AddtoEndCue()
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                try
                {
                    CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.RecalledCue, string.Empty, true);
                    EcoProp.SaveCueEntry = false;
                    this.CancelCueListEditor();
                    this.deviceManager.StoreCue(StaticCueData.CueSaveType.AddTo);

                    CueMaster.XmlValidateAll();
                    this.SaveStatusSettings();
                    this.Load();
                    this.ReloadCueIndicators(true);

                    if (this.CueVMList.Count > 0)
                    {
                        // Relies on the store placing the new cue at the end of the valid list.
                        this.SelectedCue = this.CueVMList[this.CueVMList.Count - 1];
                    }
                    else
                    {
                        throw new Exception("Unexpected empty Cue List after appending new Cue!");
                    }
                    this.StoreState = StoreStates.WaitingForFirstPress;

                    // Runs after the selection, so the new cue is marked next and its predecessor
                    // previous.
                    this.UpDateStoredCueListStates();
                    this.deviceManager.NotifyCueUpdateToSubscribers();
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Only the disposing branch of Dispose does work, so finalization releases nothing.
        /// </summary>
        ~ShowViewModel()
        {
            Dispose(false);
        }
        /// <summary>
        /// Disposes the device manager passed to Create, so the view model owns it. Create must run
        /// again before anything here can use a device manager.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the recall pulse on every cue still showing it. It raises a CueVMList change for
        /// each cleared cue so the list redraws.
        /// </summary>
        public void ResetRecallProgress()
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cueVM in this.CueVMList)
                {
                    if (cueVM.RecallProgress)
                    {
                        cueVM.RecallProgress = false;
                        // XAML doesn'y get updated unless we do this !
                        OnPropertyChanged(ShowViewModel.STR_CueVMList);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current cue, not the selected one; with no current cue nothing is saved.
        /// </summary>
        public void SaveCue(StaticCueData.CueSaveType Type = StaticCueData.CueSaveType.SaveEdit)
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                if (this.CurrentCue == null)
                    return;
                // Copies the current cue's view fields into a new Cue and saves it through the
                // repository. The device manager then stores the cue with the requested save type.
                cueRepository.Save(new Cue
                {
                    Number = this.CurrentCue.Number,
                    Valid = this.CurrentCue.Valid,
                    Name = this.CurrentCue.Name,
                    Description = this.CurrentCue.Description,
                    Time = this.CurrentCue.Time,
                    Reference = this.CurrentCue.Reference,
                    AutofadeUpTime = this.CurrentCue.AutofadeUpTime,
                    AutofadeDownTime = this.CurrentCue.AutofadeDownTime,
                    AutoFadeChannels = CurrentCue.AutoFadeChannels,
                    AutoFadeBusses = CurrentCue.AutoFadeBusses,
                    IsLocked = this.CurrentCue.IsLocked,
                    Status = this.CurrentCue.Status,
                    ReplayScopeMask = this.CurrentCue.ReplayScopeMask,
                    FilterSelectionList = this.CurrentCue.FilterSelectionList
                });

                this.deviceManager.StoreCue(Type);
                // Snapshot the indicators before Load replaces every CueVM, then reapply them to
                // the rebuilt list.
                this.SaveStatusSettings();
                this.Load();
                this.ReloadCueIndicators(true);
            }
        }

        /// <summary>
        /// Advances the show. If the selection is the current cue, the target is the cue flagged
        /// next; otherwise the pending selection is recalled instead. Returns false only when
        /// nothing is selected or the list is empty, and returns true without changes when no next
        /// cue is flagged. Example: cues 1, 2, 3 with cue 2 current and selected and cue 3 next.
        /// Cue 3 becomes selected and current and, being last, is also flagged next by GetNext.
        /// </summary>
        public bool GetNextCueToPlay()
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                if (this.SelectedCue != null)
                {
                    if (this.CueVMList.Count > 0)
                    {
                        // IsCurrent != NextCue mean that the recall is pending and the recall mset have priority over footswitch 2.
                        CueVM workingNext = null;
                        if (this.SelectedCue == this.CurrentCue)
                        {
                            workingNext = this.NextCue;

                        }
                        else
                            workingNext = this.SelectedCue;

                        if (workingNext == null)
                            return true;
                        // this selects the cue to recall.
                        this.ClearIsCurrentProperty();
                        this.SelectedCue = workingNext;
                        this.SelectedCue.IsCurrent = true;

                        // handles the indicators for what is to be displayed in footswitch 1 and footswitch 2. 
                        this.ClearIsNextProperty();
                        CueVM next = this.GetNext(this.SelectedCue);
                        if ((object)next != null)
                        {
                            next.IsNext = true;
                        }

                        // handles the blue pulse while processing a recall
                        this.SelectedCue.RecallProgress = true;
                        // the _recallCall = true must be executed Last or it has no effect !
                        this.recallCall = true;

                        // DO NOT NOTIFY to make the recall process the cue.
                        // That is done automatically by the setter for the SelectedCue.

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Recalls the cue flagged IsPrevious. UpDateStoredCueListStates flags the first cue as its
        /// own previous, so stepping back at the start recalls the first cue again. recallCall is
        /// set whenever a selection exists, even when no previous flag is found, but the result is
        /// true only when a cue was recalled.
        /// </summary>
        public bool GetPreviousCueToPlay()
        {
            bool GetPreviousCueToPlay = false;
            lock (CentreSurfaceDm.CueListLock)
            {
                if (this.SelectedCue != null)
                {
                    CueVM cuePrevious = null;

                    foreach (CueVM cue in cueVMList)
                    {
                        if (cue.IsPrevious == true)
                        {
                            cuePrevious = cue;
                            break;
                        }
                    }
                    if (cuePrevious != null)
                    {
                        // this selects the cue to recall.
                        this.SelectedCue = cuePrevious;
                        // this handles the show list indicator for the current cue, so it cannot be left out.
                        this.ClearIsCurrentProperty();
                        this.SelectedCue.IsCurrent = true;
                        this.SelectedCue.RecallProgress = true;
                        // this handles the indicators for what is to be displayed in footswitch 1 and footswitch 2. 
                        this.ClearIsNextProperty();
                        // We need the cue that is to follow the cue being recalled here.
                        CueVM next = this.GetNext(this.SelectedCue);
                        if ((object)next != null)
                        {
                            next.IsNext = true;
                        }
                        GetPreviousCueToPlay = true;
                    }
                    // _recallCall MUST BE SET TRUE
                    this.recallCall = true;
                }
            }
            return GetPreviousCueToPlay;
        }


        /// <summary>
        /// Moves the selection one step down. At the last cue it stays put but still returns true
        /// and refreshes the flags. Because the SelectedCue setter cleared recallCall, the refresh
        /// marks the newly selected cue as next and the cue above it as previous.
        /// </summary>
        public bool SelectionMoveDown()
        {
            bool SelectionMoveDown = false;
            lock (CentreSurfaceDm.CueListLock)
            {
                if (this.SelectedCue != null)
                {
                    if (this.CueVMList.Count > 0)
                    {
                        int i = this.CueVMList.IndexOf(this.SelectedCue);
                        if (i < (this.CueVMList.Count - 1))
                            // OK to step to next position down
                            this.SelectedCue = this.CueVMList[i + 1];

                        OnPropertyChanged(ShowViewModel.STR_SelectedCue);
                        SelectionMoveDown = true;
                        this.UpDateStoredCueListStates();
                    }
                }
            }
            return SelectionMoveDown;
        }

        /// <summary>
        /// Moves one step up. When the selection is first, or not found and at index -1, the first
        /// cue is selected. Returns true whenever a selection and a non-empty list exist.
        /// </summary>
        public bool SelectionMoveUp()
        {
            bool SelectionMoveUp = false;
            lock (CentreSurfaceDm.CueListLock)
            {
                if (this.SelectedCue != null)
                {
                    if (this.CueVMList.Count > 0)
                    {
                        int i = this.CueVMList.IndexOf(this.SelectedCue);
                        if ((i >= 0) && (i > 0))
                            this.SelectedCue = this.CueVMList[i - 1];
                        else
                            // recalled cue was the first in the list the first position always has focus.
                            this.SelectedCue = this.CueVMList[0];

                        OnPropertyChanged(ShowViewModel.STR_SelectedCue);
                        SelectionMoveUp = true;
                        this.UpDateStoredCueListStates();
                    }
                }
            }
            return SelectionMoveUp;
        }

        /// <summary>
        /// Releases the device manager only when called from Dispose. From the finalizer, managed
        /// objects are left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.deviceManager != null)
                {
                    this.deviceManager.Dispose();
                    this.deviceManager = null;
                }
            }
        }

        #region private Methods

        private static bool CanAddCue()
        {
            return true;
        }

        /// <summary>
        /// Delete shares the update gate, so a locked selection cannot be deleted.
        /// </summary>
        private bool CanDeleteCue()
        {
            return _CanUpdateCue;
        }

        private static bool CanSaveConfig()
        {
            return true;
        }

        private static bool CanLoadConfig()
        {
            return true;
        }

        private static bool CanInsertBeforeCue()
        {
            return true;
        }

        private static bool CanLoad()
        {
            return true;
        }

        private static bool CanRenameCue()
        {
            return true;
        }

        private static bool CanSaveCue()
        {
            return true;
        }

        private bool CanUpdateCue()
        {
            return _CanUpdateCue;
        }

        private static bool CanToggleCueLock()
        {
            return true;
        }

        /// <summary>
        /// Stores the surface state as the project's configuration cue. EcoProp.CurrentCueLocation
        /// is pointed at a configuration folder, the device manager stores there with SaveEdit, and
        /// the old location is put back. Failures are logged with a stack dump, and the store
        /// sequence is reset in every case.
        /// </summary>
        private void SaveConfig()
        {
            try
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    string OldLocation = EcoProp.CurrentCueLocation;
                    string Cueboard = CentreSurfaceDm.DM.GetStringValue(CentreSurfaceDeviceIDs.ProjectName);
                    // The folder path joins the active project location, the ProjectName state
                    // variable and ConfigurationCue with backslashes. Locations A, B and C give
                    // A\B\C.
                    EcoProp.CurrentCueLocation = string.Format("{0}\\{1}\\{2}",
                        EcoProp.ProjectActiveLocation, Cueboard, EcoProp.ConfigurationCue);
                    this.deviceManager.StoreCue(StaticCueData.CueSaveType.SaveEdit);
                    EcoProp.CurrentCueLocation = OldLocation;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
            finally
            {
                this.StoreState = StoreStates.WaitingForFirstPress;
            }
        }

        /// <summary>
        /// Counterpart of SaveConfig. It recalls the configuration cue from the same folder, only
        /// if that folder exists, and then restores the previous location.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    string OldLocation = EcoProp.CurrentCueLocation;
                    string Cueboard = CentreSurfaceDm.DM.GetStringValue(CentreSurfaceDeviceIDs.ProjectName);
                    EcoProp.CurrentCueLocation = string.Format("{0}\\{1}\\{2}",
                        EcoProp.ProjectActiveLocation, Cueboard, EcoProp.ConfigurationCue);
                    DirectoryInfo ConfigDirInfo = new DirectoryInfo(EcoProp.CurrentCueLocation);
                    if (ConfigDirInfo.Exists)
                        this.deviceManager.RecallCue(EcoProp.CurrentCueLocation, 1ul);
                    EcoProp.CurrentCueLocation = OldLocation;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
            finally
            {
                this.StoreState = StoreStates.WaitingForFirstPress;
            }
        }

        /// <summary>
        /// Deletes the selected cue after confirmation. The dialog runs through Dispatcher.Invoke,
        /// which waits, so userConfirmation is set before it is tested. The replacement selection
        /// is chosen before deleting: the following cue, or the preceding one when the deleted cue
        /// is last. With cues 1, 2, 3, deleting 2 selects 3 and deleting 3 selects 2. Errors are
        /// logged with a stack dump.
        /// </summary>
        private void DeleteCue()
        {
            // best ask the operator, is I'm sure !
            bool userConfirmation = false;


            try
            {
                Dispatcher.Invoke(
                    (Action)(() =>
                    {
                        MessageBoxWnd wnd = MessageBoxWnd.GetMessagWnd(200);
                        {
                            //Text to print
                            string text = String.Format("Deleting cue: '{0}'.  Are you sure?",
                                this.SelectedCue.Name);
                            //Popup arguments
                            wnd.MessageBoxWind(
                                App.ScreenIndex,
                                "Delete Cue",
                                text,
                                System.Windows.MessageBoxButton.YesNo,
                                MessageBoxWnd.MessageType.Warning,
                                false);
                        }

                        wnd.ShowDialog();
                        userConfirmation = (wnd.Result == System.Windows.MessageBoxResult.OK);
                    }));

                if (!userConfirmation)
                    return;

                this.CancelCueListEditor();

                lock (CentreSurfaceDm.CueListLock)
                {

                    this.SaveStatusSettings();
                    string newSelectedCueNumber = String.Empty;
                    // With a single cue there is no neighbour, so newSelectedCueNumber stays empty
                    // and no reselection happens.
                    if (cueVMList.Count > 1)
                    {
                        for (int index = 0; index < this.CueVMList.Count; index++)
                        {
                            if (this.CueVMList[index].Number == this.SelectedCue.Number)
                            {
                                if (index < (this.CueVMList.Count - 1))
                                {
                                    newSelectedCueNumber = this.CueVMList[index + 1].Number;
                                    break;
                                }
                                else if (index > 0)
                                {
                                    newSelectedCueNumber = this.CueVMList[index - 1].Number;
                                    break;
                                }
                                break;
                            }
                        }
                    }

                    // CueMaster reports success through the return value and a duplicate-number
                    // conflict through the out flag. Whatever the result, the reload below still
                    // runs.
                    bool retVal = CueMaster.DeleteCue(this.SelectedCue.Number, out bool duplicateCueException);
                    if (retVal)
                    {
                        // any deletion means that there now are unused Cue folders in the Show Cue folder
                        this._CanPurgeShow = true;
                    }
                    if (!retVal)
                    {
                        if (duplicateCueException)
                        {
                            Dispatcher.Invoke(
                                (Action)(() =>
                                {
                                    MessageBoxWnd wnd = MessageBoxWnd.GetMessagWnd(200);
                                    //Popup arguments
                                    wnd.MessageBoxWind(
                                        App.ScreenIndex,
                                        "Error!",
                                        STR_DuplicateCueNum,
                                        System.Windows.MessageBoxButton.OK,
                                        MessageBoxWnd.MessageType.Error,
                                        false);
                                    wnd.ShowDialog();
                                }));
                        }
                    }

                    this.SaveStatusSettings();
                    this.Load();
                    this.StoreState = StoreStates.WaitingForFirstPress;


                    // Looked up by number because Load replaced the CueVM objects. The loop stops
                    // at the first match.
                    if (newSelectedCueNumber != String.Empty)
                    {
                        foreach (var nextCueToSelect in
                           from c in this.CueVMList
                           where c.Number == newSelectedCueNumber
                           select c)
                        {

                            this.SelectedCue = nextCueToSelect;
                            break;
                        }
                    }
                    this.SaveStatusSettings();
                    this.ReloadCueIndicators(true);
                    this.UpDateStoredCueListStates();
                    this.deviceManager.NotifyCueUpdateToSubscribers();
                }

                // Raised outside the lock, after all list changes are done.
                OnPropertyChanged(ShowViewModel.STR_CueVMList);

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Deletes, with their contents, all the cue folders that the scan for the current project
        /// reports as unused under the cue locations root. The first failure stops the loop and is
        /// logged with the folder being deleted. _CanPurgeShow is cleared only when all deletions
        /// succeed. The flags are refreshed and the active show cue window is shown again whether
        /// or not anything was deleted.
        /// </summary>
        private void PurgeShow()
        {
            string locationName = CentreSurfaceDm.DM.GetStringValue(CentreSurfaceDeviceIDs.CueLocationsRoot);
            string activeDeviceConfigName = CentreSurfaceDm.DM.GetStringValue(CentreSurfaceDeviceIDs.ProjectName);

            List<string> unUsedFolders = CueRepository.GetListOfUnusedCueFolders(locationName, activeDeviceConfigName);
            if (unUsedFolders?.Count > 0)
            {
                string currentDeleteRequest = "";
                try
                {
                    foreach (var unUsedFolder in unUsedFolders)
                    {
                        currentDeleteRequest = unUsedFolder;
                        Directory.Delete(unUsedFolder, true);
                        Logger.Write($"Deleted Cue File Data at {unUsedFolder}");
                    }
                    _CanPurgeShow = false;
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
                    Logger.Write($"Exception: Unable to delete Cue File Data at {currentDeleteRequest}");
                }
            }
            UpDateStoredCueListStates();
            this.deviceManager.DisplayActiveShowCueWindow();
        }

        private bool CanPurgeShow()
        {
            return _CanPurgeShow;
        }

        /// <summary>
        /// Opens the channel selector for the selected cue's autofade channels. A null or empty
        /// array is first replaced with one zeroed entry per input channel. The window is sized
        /// 1920 by 1080 at the top-left corner and kept on top. The choice comes back through
        /// ChannelSelectionDone, which Create subscribed.
        /// </summary>
        private void AutoFadeChannels()
        {
            try
            {
                if (this.SelectedCue.AutoFadeChannels == null ||
                    this.SelectedCue.AutoFadeChannels.Length < 1)
                    this.SelectedCue.AutoFadeChannels = new byte[BaseObject.MaxInputChannels];

                if (_ChannelsSelectorWindow != null)
                {
                    _ChannelsSelectorWindow.SelectedChannels = SelectedCue.AutoFadeChannels;
                    _ChannelsSelectorWindow.Height = 1080;
                    _ChannelsSelectorWindow.Width = 1920;
                    _ChannelsSelectorWindow.Left = 0;
                    _ChannelsSelectorWindow.Top = 0;
                    _ChannelsSelectorWindow.Visibility = System.Windows.Visibility.Visible;
                    _ChannelsSelectorWindow.Topmost = true;
                }
                this.SaveStatusSettings();
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// Turns the window's selected channel indexes into a per-channel byte mask, writes it into
        /// the matching Cue in cuesList and saves that cue. It then rebuilds the list, refreshes
        /// flags, resets the store sequence, notifies subscribers and hides the window. Example:
        /// selected items 0 and 3 give 1, 0, 0, 1 followed by zeros. An index at or beyond
        /// MaxInputChannels throws and is only logged.
        /// </summary>
        private void ChannelSelectionDone(object sender, System.EventArgs e)
        {
            try
            {
                ChannelsSelectorWnd wnd = sender as ChannelsSelectorWnd;
                if (wnd != null)
                {
                    List<int> selectedItems = wnd.SelectedItems;
                    // Matched by number because cuesList also holds non-valid cues. When no Cue
                    // matches, nothing is saved, but the list is still reloaded.
                    int selectedCue = this.cuesList.FindIndex(i => i.Number == this.SelectedCue.Number);
                    if (selectedCue >= 0)
                    {
                        byte[] selectedChannels = new byte[BaseObject.MaxInputChannels];
                        foreach (int selectedItem in selectedItems)
                        {
                            selectedChannels[selectedItem] = 1;
                        }

                        this.cuesList[selectedCue].AutoFadeChannels = selectedChannels;
                        this.cueRepository.Save(this.cuesList[selectedCue]);

                    }
                    lock (CentreSurfaceDm.CueListLock)
                    {
                        this.Load();
                        this.ReloadCueIndicators(true);
                        this.UpDateStoredCueListStates();
                        this.StoreState = StoreStates.WaitingForFirstPress;
                        this.deviceManager.NotifyCueUpdateToSubscribers();
                    }
                    wnd.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// Returns the cue after current in CueVMList by scanning backwards and remembering the
        /// last cue seen. For cues 1, 2, 3, current 2 returns 3, and current 3, being last, returns
        /// itself. A null or unlisted cue is returned unchanged. Matching is by Number, so a CueVM
        /// from before a Load still finds its place.
        /// </summary>
        private CueVM GetNext(CueVM current)
        {
            CueVM next = null;
            if ((object)current != null)
            {
                // LINQ Reverse enumerates a reversed sequence and leaves the order of CueVMList
                // untouched.
                foreach (CueVM cue in this.CueVMList.Reverse())
                {
                    if (cue.Number == current.Number)
                    {
                        if (next != null)
                            return next;
                        else
                            return cue;
                    }
                    next = cue;
                }
            }
            return current;
        }

        /// <summary>
        /// Stores a new cue with the Insert save type, or appends one through AddtoEndCue when the
        /// cue list is empty. When the store reports it wrote nothing, the method returns before
        /// any reload. After the rebuild, the valid cues are sorted by number and the selection
        /// moves to the cue that follows the prior selection. A ShowCueFileException is shown in a
        /// warning dialog; other exceptions are only logged.
        /// </summary>
        public void InsertBeforeCue()
        {
            try
            {
                this.CancelCueListEditor();
                lock (CentreSurfaceDm.CueListLock)
                {
                    // AddtoEndCue takes CueListLock itself. The lock is reentrant, so calling it
                    // inside this block is allowed.
                    if (cuesList.Count == 0)
                    {
                        AddtoEndCue();
                        return;
                    }
                }

                lock (CentreSurfaceDm.CueListLock)
                {
                    // blank the recalled cue, the next recall will always be fresh and not a dupe !
                    CentreSurfaceDm.DM.SetStringValue(CentreSurfaceDeviceIDs.RecalledCue, string.Empty, true);
                    // ignore SaveCueEntry until OsCueListControl.SaveCueEntryToCurrentCue() is raised

                    EcoProp.SaveCueEntry = false;
                    bool wasWritten = this.deviceManager.StoreCue(StaticCueData.CueSaveType.Insert);
                    // Setting SaveCueEntry to true informs the Show control to commit the SaveCueEntry to the Active 
                    // cue which will launch DialogShowSerivceAction saving the results to the Show.xml file.
                    EcoProp.SaveCueEntry = wasWritten;
                    if (!wasWritten) return;
                    CueMaster.XmlValidateAll();
                    this.SaveStatusSettings();
                    this.Load();
                    this.ReloadCueIndicators(true);

                    CueVM selectedToCue = null;
                    // added to get it to highlight the cue with 14.1 !
                    List<CueVM> ToSortcueVMList = new List<CueVM>(CueVMList);
                    // Numbers compare as strings with String.CompareTo, so the order follows text
                    // comparison rather than numeric value.
                    ToSortcueVMList.Sort((x, y) => x.Number.CompareTo(y.Number));
                    for (int idx = 0; idx < ToSortcueVMList.Count; idx++)
                    {
                        // SelectedCue here is the cue ReloadCueIndicators left selected after the
                        // rebuild.
                        if (ToSortcueVMList[idx].Number == this.SelectedCue.Number)
                        {
                            if (idx + 1 < ToSortcueVMList.Count)
                                selectedToCue = ToSortcueVMList[idx + 1];
                            break;
                        }
                    }
                    if (selectedToCue != null)
                        this.SelectedCue = selectedToCue;

                    this.StoreState = StoreStates.WaitingForFirstPress;
                    this.UpDateStoredCueListStates();

                    this.deviceManager.NotifyCueUpdateToSubscribers();
                }
            }
            catch (Galritra.Data.ShowCueFileException ex)
            {
                this.Dispatcher.Invoke(
                                   (Action)(() =>
                                   {
                                       // Screen 0 is passed here, whereas the other dialogs use
                                       // App.ScreenIndex.
                                       MessageBoxWnd wnd = MessageBoxWnd.GetMessagWnd(200);
                                       //Popup arguments
                                       wnd.MessageBoxWind(
                                           0,
                                           "Insert Cue Failure",
                                           ex.Message,
                                           System.Windows.MessageBoxButton.OK,
                                           MessageBoxWnd.MessageType.Warning,
                                           false);
                                       wnd.Topmost = true;
                                       wnd.ShowDialog();
                                   }));
            }

            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// Rebuilds both lists from the repository. cuesList keeps every cue, and CueVMList gets a
        /// fresh CueVM for each cue whose status is Valid. The first cue is then selected and its
        /// number saved, which is why callers snapshot indicators first and reapply them
        /// afterwards. Since the SelectedCue setter clears recallCall, the refresh marks the first
        /// cue as next and, having no predecessor, as its own previous. Exceptions are logged with
        /// a stack dump.
        /// </summary>
        public void Load()
        {
            try
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    this.cuesList = new List<Cue>(this.cueRepository.GetCues());
                    // The old collection is emptied for any view still bound to it. A new one is
                    // then assigned through the setter so bindings switch over.
                    CueVMList.Clear();
                    CueVMList = new ObservableCollection<CueVM>();

                    foreach (Cue cue in this.cuesList)
                    {
                        if (cue.Status == StaticCueData.CueStatus.Valid)
                        {
                            CueVMList.Add(CueVM.Create(cue));
                        }
                    }

                    if (CueVMList.Count > 0)
                    {
                        this.SelectedCue = CueVMList[0];
                        EcoProp.CurrentCueNumber = this.SelectedCue.Number;
                    }
                    this.UpDateStoredCueListStates();
                    this.deviceManager.NotifyCueUpdateToSubscribers();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                Galritra.Objects.BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Reapplies the flags saved by SaveStatusSettings to the rebuilt CueVMs, but only when
        /// exactly one cue carries the saved selection number. That cue is selected when
        /// selectCurrentCue is true, recallCall is set, and cues matching the saved current, next
        /// and previous numbers get their flags back. With selectCurrentCue true, the selection
        /// ends on the current cue if one matched; PreView passes false to keep its restored
        /// selection. Without a unique match, the error is logged and the first cue is selected if
        /// nothing is.
        /// </summary>
        private void ReloadCueIndicators(bool selectCurrentCue = true)
        {
            lock (CentreSurfaceDm.CueListLock)
            {

                try
                {
                    if (CueVMList.Count == 0)
                        return;

                    var SltCueList = (from cue in this.CueVMList
                                      where cue.Number == this.selectedOrCurrentCueNumber
                                      select cue);

                    // SltCueList is a deferred query, so Count and Single each run it again over
                    // the current list.
                    if ((SltCueList != null) && (SltCueList.Count() == 1))
                    {
                        if (selectCurrentCue)
                            this.SelectedCue = SltCueList.Single();
                        this.recallCall = true;
                        foreach (CueVM cueVM in this.CueVMList)
                        {
                            if (this.currentCueNumber == cueVM.Number)
                            {
                                cueVM.IsCurrent = true;
                                if (selectCurrentCue)
                                    this.SelectedCue = cueVM;
                            }

                            if (this.nextCueNumber == cueVM.Number)
                            {
                                cueVM.IsNext = true;
                            }
                            if (this.previousCueNumber == cueVM.Number)
                            {
                                cueVM.IsPrevious = true;
                            }
                        }

                    }
                    else
                    {
                        Logger.Write(string.Format(
                            "UNEXPECTED ERROR, could not determine selected Cue in method: {0}.",
                            MethodBase.GetCurrentMethod().Name));
                        if (this.SelectedCue == null && this.CueVMList.Any())
                            this.SelectedCue = this.CueVMList[0];

                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                    Galritra.Objects.BaseObject.dumpStack();
                }
            }
        }


        /// <summary>
        /// Does no renaming of its own. It closes the list editor and runs the refresh sequence so
        /// the list reflects what the repository now holds.
        /// </summary>
        private void RenameCue()
        {
            this.CancelCueListEditor();
            lock (CentreSurfaceDm.CueListLock)
            {
                this.SaveStatusSettings();
                this.Load();
                this.ReloadCueIndicators(true);
                this.UpDateStoredCueListStates();
                this.StoreState = StoreStates.WaitingForFirstPress;
                this.deviceManager.NotifyCueUpdateToSubscribers();
            }
        }

        /// <summary>
        /// Raises a CueVMList change for each cleared cue, so the list redraws the current
        /// indicator.
        /// </summary>
        private void ClearIsCurrentProperty()
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cueVM in this.CueVMList)
                {
                    if (cueVM.IsCurrent == true)
                    {
                        cueVM.IsCurrent = false;
                        // XAML doesn'y get updated unless we do this !
                        OnPropertyChanged(ShowViewModel.STR_CueVMList);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ClearIsCurrentProperty, this raises no CueVMList change.
        /// </summary>
        private void ClearIsPreviousProperty()
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cueVM in this.CueVMList)
                {
                    if (cueVM.IsPrevious == true)
                        cueVM.IsPrevious = false;
                }
            }
        }

        /// <summary>
        /// Clears every cue's next flag without checking its value first.
        /// </summary>
        private void ClearIsNextProperty()
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cueVM in this.CueVMList)
                {
                    cueVM.IsNext = false;
                }
            }
        }

        /// <summary>
        /// Before the cue list is rebuilt (for sorting) the indicators must be stored 
        /// </summary>
        private void SaveStatusSettings()
        {
            // Only flagged cues overwrite the stored numbers; with no IsNext cue, nextCueNumber
            // keeps its earlier value. For the selection snapshot, the selected cue takes
            // precedence over the current cue.
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cueVM in this.CueVMList)
                {
                    if (cueVM.IsCurrent)
                        this.currentCueNumber = cueVM.Number;
                    if (cueVM.IsNext)
                        this.nextCueNumber = cueVM.Number;
                    if (cueVM.IsPrevious)
                        this.previousCueNumber = cueVM.Number;
                }

                if (this.SelectedCue != null)
                {
                    this.selectedOrCurrentCue = this.SelectedCue;
                    this.selectedOrCurrentCueNumber = SelectedCue.Number;
                }
                else if (this.CurrentCue != null)
                {
                    this.selectedOrCurrentCue = this.CurrentCue;
                    this.selectedOrCurrentCueNumber = CurrentCue.Number;
                }

            }
        }

        /// <summary>
        /// Recomputes the next and previous flags from the selection and recallCall, then reports
        /// the index of the first current cue. With cues 1, 2, 3 and cue 2 selected, cue 3 is next
        /// after a recall and cue 2 itself otherwise; cue 1 is previous either way. When the first
        /// cue is selected, it is its own previous. Errors are logged with a stack dump.
        /// </summary>
        public void UpDateStoredCueListStates()
        {
            try
            {
                lock (CentreSurfaceDm.CueListLock)
                {



                    // reset the loaded cued as the load will remove them all, then set the first cue to current
                    this.ClearIsNextProperty();

                    if (this.recallCall)
                    {
                        // This was a recall !
                        // request GetNextCue (BUT NOT THE NEXT CUE OF THE CURRENT CUE !!!)
                        CueVM next = this.GetNext(this.SelectedCue);
                        if (next != null)
                        {
                            next.IsNext = true;
                        }
                    }
                    else
                    {
                        // CurrentCue = SelectedCue: Normal new current cue
                        if (this.SelectedCue != null)
                        {
                            this.SelectedCue.IsNext = true;
                        }
                    }


                    if (this.SelectedCue != null)
                    {
                        this.ClearIsPreviousProperty();

                        int i = this.CueVMList.IndexOf(this.SelectedCue);
                        if (i > 0)
                        {
                            this.CueVMList[i - 1].IsPrevious = true;
                        }
                        else
                        {
                            this.SelectedCue.IsPrevious = true;
                        }
                    }

                    // for Web Reports...
                    int ixCurrent = 0;
                    // Counts positions in CueVMList, so the index skips non-valid cues. With no
                    // current cue, no notification is sent.
                    foreach (CueVM c in this.cueVMList)
                    {
                        if (c.IsCurrent)
                        {
                            deviceManager.NotifyCurrentCueToSubscribers(ixCurrent);
                            break;
                        }
                        ixCurrent++;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Saves the selected cue, or the current one when nothing is selected. It then has the
        /// device manager store with SaveEdit and rebuilds the list around the snapshot. A locked
        /// cue only triggers the warning window, queued on the dispatcher without waiting, and
        /// returns before the refresh and the store-state reset. With neither cue present, only the
        /// refresh runs.
        /// </summary>
        public void UpdateCue()
        {
            try
            {
                lock (CentreSurfaceDm.CueListLock)
                {

                   
                    CueVM upDatecueVM = (this.SelectedCue != null) ? this.SelectedCue : this.CurrentCue;

                    if (upDatecueVM != null && upDatecueVM.IsLocked)
                    {
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            // The warning window is constructed on the dispatcher's thread with
                            // the app's screen index.
                            new CuelockedWarning(App.ScreenIndex);
                        }));
                        return;
                    }

                    if (upDatecueVM != null)
                    {
                        cueRepository.Save(new Cue
                        {
                            Number = upDatecueVM.Number,
                            Valid = upDatecueVM.Valid,
                            Name = upDatecueVM.Name,
                            Description = upDatecueVM.Description,
                            Time = upDatecueVM.Time,
                            Reference = upDatecueVM.Reference,
                            AutofadeUpTime = upDatecueVM.AutofadeUpTime,
                            AutofadeDownTime = upDatecueVM.AutofadeDownTime,
                            AutoFadeChannels = upDatecueVM.AutoFadeChannels,
                            AutoFadeBusses = upDatecueVM.AutoFadeBusses,
                            IsLocked = upDatecueVM.IsLocked,
                            Status = upDatecueVM.Status,
                            ReplayScopeMask = upDatecueVM.ReplayScopeMask,
                            FilterSelectionList = upDatecueVM.FilterSelectionList,
                            HasEvents = upDatecueVM.HasEvents
                        });

                        this.deviceManager.StoreCue(StaticCueData.CueSaveType.SaveEdit);
                        this.SaveStatusSettings();
                        this.Load();
                        this.ReloadCueIndicators(true);
                    }
                    this.UpDateStoredCueListStates();
                    this.StoreState = StoreStates.WaitingForFirstPress;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Updates the gate for the update and delete commands from the given cue's lock state. A
        /// null cue leaves the previous gate unchanged.
        /// </summary>
        public void SelectionChanged(CueVM SelectedCue)
        {
            if (SelectedCue != null)
            {
                if (SelectedCue.IsLocked)
                    _CanUpdateCue = false;
                else
                    _CanUpdateCue = true;
            }
        }

        /// <summary>
        /// Opens the ripple window modelessly on the app's screen and keeps it on top, so this
        /// returns at once.
        /// </summary>
        private void CueRipple()
        {
            CueRippleView CueRippleView = CueRippleView.Factory(App.ScreenIndex);
            CueRippleView.Show();
            CueRippleView.Topmost = true;
        }

        private bool CanCueRipple()
        {
            return true;
        }

        private bool CanCuePreView()
        {
            return true;
        }
        /// <summary>
        /// PreView Cued functionality.
        /// Clearly there is a need to store the state of the show variables before entering the preview to
        /// restore them to the same state if the cue is not updated with the preview data.
        /// </summary>
        private void PreView()
        {
            // The preview mode state variable toggles between 1 and 0. Entering preview snapshots
            // the indicator numbers and recall flag; leaving restores them.
            if (deviceManager.AutoMationPreviewModeSv.Data != 1)
            {
                // In normal Mode
                // Set flag beyond this point neither Recall, FootPedal 1 nor pedal 2 are allowed
                deviceManager.AutoMationPreviewModeSv.Data = 1;
                // Refreshes the stored numbers so the snapshot reflects the flags at the moment
                // preview starts.
                SaveStatusSettings();

                _PreviewCurrentCueNumber = currentCueNumber;
                _PreviewNextCueNumber = nextCueNumber;
                _PreviewPreviousCueNumber = previousCueNumber;

                _PreviewSelectedOrCurrentCue = selectedOrCurrentCue;
                _PreviewRecallState = _recallCall;
            }
            else
            {
                // In preview mode
                // Set flag beyond this point all button handling is back to normal
                deviceManager.AutoMationPreviewModeSv.Data = 0;

                //Restore saved state 
                _recallCall = _PreviewRecallState;
                currentCueNumber = _PreviewCurrentCueNumber;
                nextCueNumber = _PreviewNextCueNumber;
                previousCueNumber = _PreviewPreviousCueNumber;
                SelectedCue = _PreviewSelectedOrCurrentCue;
                selectedOrCurrentCue = _PreviewSelectedOrCurrentCue;

                // This report the original cue status to the GUI
                ClearIsCurrentProperty();
                ClearIsNextProperty();
                ClearIsPreviousProperty();

                this.selectedOrCurrentCueNumber = _PreviewSelectedOrCurrentCue?.Number;
                // Load rebuilds the CueVM objects, so the restored selection is looked up again by
                // number. ReloadCueIndicators is then told not to move the selection to the
                // current cue.
                Load();
                CueVM restoredCue = CueVMList.FirstOrDefault(c => c.Number == this.selectedOrCurrentCueNumber);
                if (restoredCue != null)
                    SelectedCue = restoredCue;
                ReloadCueIndicators(false);
                UpDateStoredCueListStates();

            }
            // Subscribers hear of the mode change in both directions, and the show cue window is
            // redrawn.
            deviceManager.AutoMationPreviewModeSv.NotifySubscriber();
            Console.WriteLine("PreView");
            deviceManager.DisplayActiveShowCueWindow();
        } // PreView

        /// <summary>
        /// Flips the lock of the selected cue, or of the current one when nothing is selected, by
        /// saving a copy with IsLocked inverted. The CueVMs show the old lock until the rebuild
        /// that follows. The show cue window is redrawn before that rebuild.
        /// </summary>
        public void ToggleCueLock()
        {
            try
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    CueVM toggleLockcueVM = (this.SelectedCue != null) ? this.SelectedCue : this.CurrentCue;

                    if (toggleLockcueVM != null)
                    {
                        cueRepository.Save(new Cue
                        {
                            Number = toggleLockcueVM.Number,
                            Valid = toggleLockcueVM.Valid,
                            Name = toggleLockcueVM.Name,
                            Description = toggleLockcueVM.Description,
                            Time = toggleLockcueVM.Time,
                            Reference = toggleLockcueVM.Reference,
                            AutofadeUpTime = toggleLockcueVM.AutofadeUpTime,
                            AutofadeDownTime = toggleLockcueVM.AutofadeDownTime,
                            AutoFadeChannels = toggleLockcueVM.AutoFadeChannels,
                            AutoFadeBusses = toggleLockcueVM.AutoFadeBusses,
                            IsLocked = !toggleLockcueVM.IsLocked,   //toggle
                            Status = toggleLockcueVM.Status,
                            ReplayScopeMask = toggleLockcueVM.ReplayScopeMask,
                            FilterSelectionList = toggleLockcueVM.FilterSelectionList,
                            HasEvents = toggleLockcueVM.HasEvents
                        });
                        // The locked Cue indicator changed on the Show cue pop up !
                        this.deviceManager.DisplayActiveShowCueWindow();
                        this.SaveStatusSettings();
                        this.Load();
                        this.ReloadCueIndicators(true);
                    }
                    this.UpDateStoredCueListStates();
                    this.StoreState = StoreStates.WaitingForFirstPress;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }


        /// <summary>
        /// Sets the CancelCueListEditor switch to 1. Add, insert, delete and rename call this
        /// before changing the list.
        /// </summary>
        private void CancelCueListEditor()
        {
            deviceManager.SetSwitchValue(CentreSurfaceDeviceIDs.CancelCueListEditor, 1);
        }

        #endregion
    }
}
