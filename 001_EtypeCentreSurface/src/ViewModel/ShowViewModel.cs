/*
 * Keeps the show's cue list for the centre surface as one shared view model. Cues are read from a
 * CueRepository, and the Active ones become CueVM rows in an observable list. Flags on those rows
 * (IsCurrent, IsNext, IsPrevious, RecallProgress) drive the display and playback. Create must run
 * first, because it binds the device manager, repository and channel selector that the commands
 * and playback methods use. Most operations take CentreSurfaceDm.CueListLock and follow one
 * sequence: SaveStatusSettings records which cue numbers carry the flags, the device manager or
 * repository stores the change, Load rebuilds every row with cleared flags, ReloadCueIndicators
 * puts the recorded flags back, and UpDateStoredCueListStates recomputes Next and Previous and
 * notifies subscribers; since a C# lock is reentrant for the same thread, these helpers nest
 * inside each other's locks.
 */
using Galritra;
using Galritra.Data;
using Galritra.DataAccess;
using Galritra.EcoMidi.Synth;
using Galritra.Localisation;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.RemoteTransport;
using Galritra.Services;
using Galritra.Utils.Commands;
using LorroFen;
using LorroFen.DataAccess;
using LorroFen.Model;
using Ecohawk.Views;
using EcoIndependentWindows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using static SharedUserControls.MessageBoxWnd;

namespace Etype_CentreSurface.ViewModel
{
    /// <summary>
    /// The constructor is private, so instances come only from Create. Create keeps one instance in
    /// the static showViewModel field and reuses it on later calls.
    /// </summary>
    public class ShowViewModel : ViewModelBase, IDisposable
    {
        #region constants
        /// <summary>
        /// Property names passed to OnPropertyChanged; each must equal the name of the property the
        /// view binds to, or the binding will not refresh.
        /// </summary>
        private const string STR_CueVMList = "CueVMList";
        private const string STR_CurrentCue = "CurrentCue";
        private const string STR_InsertBeforeCueNumber = "InsertBeforeCueNumber";
        private const string STR_SelectedCue = "SelectedCue";
        /// <summary>
        /// Shown by DeleteCue when CueMaster.DeleteCue fails although the cue number was found.
        /// </summary>
        private const string STR_DuplicateCueNum = "Unexpected duplicate Cue Numbers!\nUse the Cue Editor to renumber the Cues first.";
        #endregion
        #region store state
        /// <summary>
        /// States of the two-press Store sequence; invalid is the zero value, which is what a
        /// default StoreStates holds.
        /// </summary>
        public enum StoreStates
        {
            invalid = 0,
            WaitingForFirstPress,
            ProcessingFirstPress,
            WaitingForSecondPress,
            ProcessingSecondPress
        }
        // Store Cue event code
        public StoreStates StoreState
        {
            get
            {
                return storeState;
            }
            // Each assignment is logged except invalid, which has no case in the switch and so is
            // set silently. Operations in this class that finish a store set WaitingForFirstPress,
            // returning the Store control to its first-press state.
            set
            {
                storeState = value;
                switch (storeState)
                {
                    case StoreStates.WaitingForFirstPress:
                        Logger.Write("STORE state set to: waiting for first press");
                        break;
                    case StoreStates.ProcessingFirstPress:
                        Logger.Write("STORE state set to: processing first press");
                        break;
                    case StoreStates.WaitingForSecondPress:
                        Logger.Write("STORE state set to: waiting for second press");
                        break;
                    case StoreStates.ProcessingSecondPress:
                        Logger.Write("STORE state set to: processing second press");
                        break;
                }
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Bound in Create to the folder passed as sourceData; read by Load and written by the save
        /// paths.
        /// </summary>
        private CueRepository cueRepository;
        /// <summary>
        /// Every cue from the repository, including non-Active ones, so its indexes do not line up
        /// with cueVMList; code that crosses between the two matches by Number.
        /// </summary>
        private List<Cue> cuesList;
        /// <summary>
        /// The rows shown in the view: Active cues only, in repository order.
        /// </summary>
        public ObservableCollection<CueVM> cueVMList;
        /// <summary>
        /// The single shared instance handed out by Create.
        /// </summary>
        private static ShowViewModel showViewModel = null;
      

        /// <summary>
        /// True after a recall (GetNextCueToPlay, GetPreviousCueToPlay, SelectCueByCueNumber), so
        /// UpDateStoredCueListStates marks the row after the selection as Next. False after a plain
        /// selection, so the selection itself is marked Next. The SelectedCue setter resets it to
        /// false, which is why recall paths set it only after assigning SelectedCue.
        /// </summary>
        private bool _recallCall;
        private bool recallCall
        {
            get
            {
                return _recallCall;
            }
            set
            {
                _recallCall = value;
            }
        }
        /// <summary>
        /// Cue numbers recorded by SaveStatusSettings and reapplied by ReloadCueIndicators. They
        /// outlive Load, which replaces every CueVM and so drops all flags.
        /// </summary>
        private string currentCueNumber;
        private CentreSurfaceDm deviceManager;
        private string previousCueNumber;

        private string nextCueNumber;
        /// <summary>
        /// The selected row, or the current row when nothing is selected. Its number, kept in
        /// selectedOrCurrentCueNumber, is what ReloadCueIndicators searches for after a reload.
        /// </summary>
        private CueVM selectedOrCurrentCue;
        private string selectedOrCurrentCueNumber;
        /// <summary>
        /// Taken from the device manager in Create; AutoFadeChannels shows it only when it is not
        /// null.
        /// </summary>
        private ChannelsSelectorWnd _ChannelsSelectorWindow;
        /// <summary>
        /// Backing fields for the command properties below; each is created on the first read of
        /// its property.
        /// </summary>
        private RelayCommand<object> _AddtoEndCueCommand;
        private RelayCommand<object> _DeleteCommand;
        private RelayCommand<object> _PurgeCommand;
        private RelayCommand<object> _AutoFadeChannelsCommand;
        private RelayCommand<object> _SaveConfigCommand;
        private RelayCommand<object> _LoadConfigCommand;
        private RelayCommand<object> _CueRippleCommand;
        private RelayCommand<object> _PreViewCommand;
        private RelayCommand<object> _InsertBeforeCommand;
        private RelayCommand<object> _RenameCommand;
        private RelayCommand<object> _SaveCueCommand;
        private RelayCommand<object> _UpdateCueCommand;
        private RelayCommand<object> _ToggleCueLockCommand;
        /// <summary>
        /// Set by SelectionChanged: true for an unlocked selection, false for a locked one. It
        /// enables both Delete and Update, and it starts false, so both stay disabled until a
        /// selection is reported.
        /// </summary>
        private bool _CanUpdateCue = false;
        /// <summary>
        /// Enables Purge. Create sets it when unused cue folders exist, a successful delete sets
        /// it, and a purge that deletes every folder clears it.
        /// </summary>
        private bool _CanPurgeShow = false;
        private StoreStates storeState = StoreStates.WaitingForFirstPress;

        /// <summary>
        /// Private so that Create is the only way to get an instance.
        /// </summary>
        private ShowViewModel()
        {
        }

        /// <summary>
        /// Built once and then reused. The first lambda supplies the can-execute test (CanAddCue,
        /// always true) and the second the action. Every command property below follows the same
        /// pattern.
        /// </summary>
        public ICommand AddtoEndCueCommand
        {
            get
            {
                if (_AddtoEndCueCommand == null)
                    _AddtoEndCueCommand = new RelayCommand<object>(param => CanAddCue(), param => AddtoEndCue());
                return _AddtoEndCueCommand;
            }
        }

      

       

        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                    _DeleteCommand = new RelayCommand<object>(param => CanDeleteCue(), param => DeleteCue());
                return _DeleteCommand;
            }
        }
        /// <summary>
        /// Enabled only while _CanPurgeShow is set.
        /// </summary>
        public ICommand PurgeCommand
        {
            get
            {
                if(_PurgeCommand==null)
                    _PurgeCommand = new RelayCommand<object>(param => CanPurgeShow(), param => PurgeShow());
                return _PurgeCommand;
            }
        }
        public ICommand AutoFadeChannelsCommand
        {
            get
            {
                if (_AutoFadeChannelsCommand == null)
                    _AutoFadeChannelsCommand = new RelayCommand<object>(param => CanAutofade(), param => AutoFadeChannels());
                return _AutoFadeChannelsCommand;
            }
        }
        public ICommand SaveConfigCommand
        {
            get
            {
                if (_SaveConfigCommand == null)
                    _SaveConfigCommand = new RelayCommand<object>(param => CanSaveConfig(), param => SaveConfig());
                return _SaveConfigCommand;
            }
        }
        public ICommand LoadConfigCommand
        {
            get
            {
                if (_LoadConfigCommand == null)
                    _LoadConfigCommand = new RelayCommand<object>(param => CanLoadConfig(), param => LoadConfig());
                return _LoadConfigCommand;
            }
        }
        public ICommand CueRippleCommand
        {
            get
            {
                if (_CueRippleCommand == null)
                    _CueRippleCommand = new RelayCommand<object>(param => CanCueRipple(), param => CueRipple());
                return _CueRippleCommand;
            }
        }
        public ICommand PreViewCommand
        {
            get
            {
                if (_PreViewCommand == null)
                {
                    _PreViewCommand = new RelayCommand<object>(param => CanCuePreView(), param => PreView());
                   
                }
                return _PreViewCommand;
            }
          
        }

        private static bool CanAddCue()
        {
            return true;
        }

        

        /// <summary>
        /// Follows _CanUpdateCue, so a locked cue, or a selection not yet reported through
        /// SelectionChanged, cannot be deleted.
        /// </summary>
        private bool CanDeleteCue()
        {
            if (_CanUpdateCue == true)
            {
                return true;
            }
            else 
            {
                return false;
            }


        }
        public ICommand InsertBeforeCommand
        {
            get
            {
                if (_InsertBeforeCommand == null)
                    _InsertBeforeCommand = new RelayCommand<object>(param => CanInsertBeforeCue(), param => InsertBeforeCue());
                return _InsertBeforeCommand;
            }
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



        public ICommand RenameCommand
        {
            get
            {
                if (_RenameCommand == null)
                    _RenameCommand = new RelayCommand<object>(param => CanRenameCue(), param => RenameCue());
                return _RenameCommand;
            }
        }



        private static bool CanRenameCue()
        {
            return true;
        }

        public ICommand SaveCueCommand
        {
            get
            {
                // Passes the Update save type explicitly to SaveCue.
                if (_SaveCueCommand == null)
                    _SaveCueCommand = new RelayCommand<object>(param => CanSaveCue(), param => SaveCue(StaticCueData.CueSaveType.Update));
                return _SaveCueCommand;
            }
        }


        private static bool CanSaveCue()
        {
            return true;
        }
     
        public ICommand UpdateCueCommand
        {
            get
            {
                if (_UpdateCueCommand == null)
                    _UpdateCueCommand = new RelayCommand<object>(param => CanUpdateCue(), param => UpdateCue());
                return _UpdateCueCommand;
            }
        }
        
        
        /// <summary>
        /// Same flag as CanDeleteCue, so Update and Delete are enabled and disabled together.
        /// </summary>
        private bool CanUpdateCue()
        {
            return _CanUpdateCue;
        }
        public ICommand ToggleCueLockCommand
        {
            get
            {
                if (_ToggleCueLockCommand == null)
                    _ToggleCueLockCommand = new RelayCommand<object>(param => CanToggleCueLock(), param => ToggleCueLock());
                return _ToggleCueLockCommand;
            }
        }

        private static bool CanToggleCueLock()
        {
            return true;
        }


        public ObservableCollection<CueVM> CueVMList
        {
            get
            {
                // The getter creates an empty collection on first read, so callers never get null.
                // The setter raises the change so the view rebinds when Load assigns a fresh
                // collection.
                if (cueVMList == null)
                {
                    cueVMList = new ObservableCollection<CueVM>();
                }
                return cueVMList;
            }
            set
            {
                cueVMList = value;
                OnPropertyChanged(STR_CueVMList);
            }
        }

        /// <summary>
        /// Backing field for SelectedCue; its getter and setter touch it only under CueListLock.
        /// </summary>
        private CueVM _selectedCue;

        

        // Returns the first CueVM in the CueVMList whose IsCurrent is true
        private CueVM CurrentCue
        {
            get
            {
                // As in most methods here, DebugCueLock is called just before the lock is taken.
                // Because the lock is reentrant, callers that already hold it can read this
                // property. The first flagged row wins, so later rows that are also flagged
                // current are ignored.
                CentreSurfaceDm.DebugCueLock();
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
        // Returns the first CueVM in the CueVMList whose IsNext is true
        private CueVM NextCue
        {
            get
            {
                // Same scan as CurrentCue but for IsNext; null when no row carries the flag.
                CentreSurfaceDm.DebugCueLock();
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
  
        // The Number of the currently loaded cue
        public string LoadedCueNumber
        {
            // Reads the list without taking CueListLock, unlike CurrentCue. Returns an empty
            // string when no row is current.
            get
            {
                string ret = string.Empty;
                foreach (CueVM cue in CueVMList)
                {
                    if (cue.IsCurrent == true)
                    {
                        return cue.Number;
                    }
                }
                return ret;
            }
        }

        public CueVM SelectedCue
        {
            get
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    return _selectedCue;
                }
            }
            // The setter persists the choice before updating flags. The cue's Reference goes to
            // the ActiveCueTime state variable, and its Number goes to EcoProp.CurrentCueNumber,
            // which Create reads back later. Assigning null skips that and the subscriber
            // notification, but still resets recallCall and raises the change.
            set
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    _selectedCue = value;
                    if (_selectedCue != null)
                    {

                        // Set the last selected cue location state value
                        CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveCueTime, _selectedCue.Reference, true);
                        EcoProp.CurrentCueNumber = _selectedCue.Number;
                        EcoProp.Save();

                        // Remove IsNext from all cues and recalculate it in UpDateStoredCue List states,
                        // below we are setting the cue that the selection is set to,
                        // thereby the current selection will be set to Next.
                        ClearIsNextProperty();
                        _selectedCue.IsNext = true;

                    }
                    // If a new selection has been made, do not
                    // reload the same cue again that may have been selected:
                    // it will cause head blocks to clear and the current active block to be reloaded.
                    recallCall = false;
                    if (SelectedCue != null)
                    {
                        // The index is a position in the Active-only CueVMList, not in cuesList.
                        int selIndex = cueVMList.IndexOf(SelectedCue);
                        // Notify all the submodel view modela about the new cue selection
                        CentreSurfaceDm.DM.NotifySelectedCueToSubscribers(selIndex);
                    }
                }
                // Raised after the lock is released, so handlers that read SelectedCue run while
                // the cue list is not held.
                OnPropertyChanged(STR_SelectedCue);
            }
        }
        // The Events collection of the currently loaded Cue
        public List<CueEvent> MidiMessages4ActiveCue
        {
            // Finds the first current row, then the first Cue in cuesList with the same Number,
            // and returns that Cue's own EventList, not a copy. Returns null when no row is
            // current or no Cue matches.
            get
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    List<CueEvent> retList = null;
                    CueVM curCue = null;
                    foreach (CueVM cue in CueVMList)
                    {
                        if (cue.IsCurrent == true)
                        {
                            curCue = cue;
                            break;
                        }
                    }
                    if (curCue != null)
                    {
                        foreach (Cue cue in cuesList)
                        {
                            if (cue.Number == curCue.Number)
                            {
                                retList = cue.EventList;
                                break;
                            }
                        }
                    }
                    return retList;
                }
            }
        }
        /// <summary>
        /// The window, repository and device manager are bound before Load, because Load reads
        /// cueRepository and notifies through deviceManager. Each call rebinds these to the given
        /// sourceData and device manager on the same instance.
        /// </summary>
        public static ShowViewModel Create(string sourceData, DeviceManager deviceManager)
        {
            if (showViewModel == null || showViewModel == null)
            {
                showViewModel = new ShowViewModel();
                // Subscribed only when the instance is first created, so repeated Create calls add
                // no duplicate handlers to the static event.
                ChannelsSelectorWnd.ChannelSelectionCompletedEvent += showViewModel.ChannelSelectionDone;
            }
            
            showViewModel._ChannelsSelectorWindow = ((CentreSurfaceDm)deviceManager).ChannelSelectorWnd;
            showViewModel.cueRepository = new CueRepository(sourceData, BaseObject.MaxInputChannels);
            // Records sourceData in the CurrentFolder state variable, and EcoProp.Save then
            // persists settings.
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CurrentFolder, sourceData, true);
            EcoProp.Save();
            Debug.Assert(deviceManager is CentreSurfaceDm);
            showViewModel.deviceManager = (CentreSurfaceDm)deviceManager;
            // Read before Load, because Load selects the first cue and the SelectedCue setter
            // overwrites EcoProp.CurrentCueNumber. Example: with stored "5" and cues "1" to "9",
            // Load selects "1", then the loop below selects "5".
            string storedCueNumber = EcoProp.CurrentCueNumber;
            showViewModel.Load();
            // search for the last cue that was active, make it the selected cue
            foreach (CueVM cue in showViewModel.CueVMList)
            {
                if (cue.Number == storedCueNumber)
                {
                    Debug.Assert(cue != null, "value is null");
                    showViewModel.SelectedCue = cue;
                    break;

                }
            }


            string showDirectory = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectFolder);
            string showName = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ConfigurationName);
            List<string> unusedCueFolders = CueRepository.GetListOfUnusedCueFolders(showDirectory, showName);

            // Check for unused Cue folders
            showViewModel._CanPurgeShow = unusedCueFolders?.Count > 0 ? true : false;

            return showViewModel;
        }
        // Add a Cue to the end of the list of Cues
        public void AddtoEndCue()
        {
           
            // Clears the ActiveCueTime state variable and EcoProp.SaveCueEntry and cancels the cue
            // list editor before the device manager stores a new cue at the end. The cue files are
            // then validated, flags recorded, the list reloaded and the flags restored.
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                try
                {
                    CentreSurfaceDm.DM.SetStringValue( StateVariableIDs.CentreSurfaceDeviceIDs.ActiveCueTime, string.Empty, true);
                    EcoProp.SaveCueEntry = false; CancelCueListEditor();
                    deviceManager.StoreCue(StaticCueData.CueSaveType.NewEnd);
                    CueMaster.XmlValidateAll();
                    SaveStatusSettings();
                    Load();
                    ReloadCueIndicators();
                    // The new cue is taken to be the last Active row. An empty list after the
                    // store raises an exception, which the catch below logs.
                    if (CueVMList.Count > 0)
                        SelectedCue = CueVMList[CueVMList.Count - 1];
                    else
                        throw new Exception("Unexpected empty Cue List after appending new Cue!");
                    // return the store look to the main window to be in the "wait for first press" state
                    StoreState = StoreStates.WaitingForFirstPress;
                    UpDateStoredCueListStates();
                    deviceManager.NotifyCueUpdateToSubscribers();

                }
                catch (Exception ex)
                {
                    // Failures are logged with method name and line and not rethrown. Every step
                    // after the failing one is skipped, including the StoreState reset and the
                    // subscriber notification.
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                }
            }
        }
        // Dispose
        public void Dispose()
        {
            // Standard dispose pattern; the finalizer is suppressed because Dispose(true) has
            // already released the device manager.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Reset the RecallProgress bool to false in the CueVMList
        public void ResetRecallProgress()
        {
            // A CueVMList change is raised once for each row that had RecallProgress set, and none
            // when no row had it.
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cue in CueVMList)
                {
                    if (cue.RecallProgress == true)
                    {
                        cue.RecallProgress = false;
                        OnPropertyChanged(STR_CueVMList);
                    }
                }
            }
        }

        ~ShowViewModel()
        {
            // With disposing false nothing is released, so the finalizer leaves the device manager
            // alone.
            Dispose(false);
        }

       

        /// <summary>
        /// Requires a current cue. Each CurrentCue read scans the list under the lock, and with no
        /// current cue nothing is saved. After the store, the list is reloaded and the indicators are
        /// restored.
        /// </summary>
        public void SaveCue(StaticCueData.CueSaveType Type = StaticCueData.CueSaveType.Update)
        {
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                if (CurrentCue == null)
                    return;
                // The repository receives a new Cue built from the current row's fields rather
                // than the row itself.
                cueRepository.Save(new Cue { Number = CurrentCue.Number, Valid = CurrentCue.Valid, Name = CurrentCue.Name, Description = CurrentCue.Description, Time = CurrentCue.Time, Reference = CurrentCue.Reference, AutofadeUpTime = CurrentCue.AutofadeUpTime, AutofadeDownTime = CurrentCue.AutofadeDownTime, AutoFadeChannels = CurrentCue.AutoFadeChannels, AutoFadeBusses = CurrentCue.AutoFadeBusses, IsLocked = CurrentCue.IsLocked, Status = CurrentCue.Status, ReplayScopeMask = CurrentCue.ReplayScopeMask, FilterSelectionList = CurrentCue.FilterSelectionList }, -1.0f);
                // Type selects how the device manager stores; the command path passes Update.
                deviceManager.StoreCue(Type);
                SaveStatusSettings();
                Load();
                ReloadCueIndicators();
            }
        }
        /// <summary>
        /// Advances playback. If the selected row is already current, the row flagged Next is
        /// played; otherwise the selected row is played. Example with 1, 2 and 3, where 1 is
        /// current and selected: 2 becomes current and 3 becomes Next. Returns true even when no
        /// row is flagged Next, changing nothing. Returns false only when nothing is selected or
        /// the list is empty.
        /// </summary>
        public bool GetNextCueToPlay()
        {
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                if (SelectedCue != null && CueVMList.Count > 0)
                {
                    CueVM selected = null;
                    // if selcted == current, then get next
                    if (SelectedCue == CurrentCue)
                        selected = NextCue;
                    else
                        selected = SelectedCue; // if the current is not selected, then the selected item is next

                    // Nothing selected in the collection (the end)
                    if (selected == null)
                        return true;
                    // Cleared before the new row is flagged, so only one row is current. The
                    // SelectedCue setter marks the row Next; ClearIsNextProperty then wipes that,
                    // so GetNext can mark the following row instead.
                    ClearIsCurrentProperty();
                    SelectedCue = selected;
                    SelectedCue.IsCurrent = true;
                    ClearIsNextProperty();
                    // set next to recalculate
                    CueVM tmpNextCue = GetNext(SelectedCue);
                    if (tmpNextCue != null)
                        tmpNextCue.IsNext = true;
                    SelectedCue.RecallProgress = true;
                    // Set after the SelectedCue assignment, whose setter resets it, so later
                    // UpDateStoredCueListStates calls keep Next on the following row.
                    recallCall = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Steps back using the IsPrevious flag that UpDateStoredCueListStates sets, not the list
        /// index. At the first row that flag sits on the selected row itself, so the first cue is
        /// recalled again. Returns false when nothing is selected or no row is flagged previous.
        /// </summary>
        public bool GetPreviousCueToPlay()
        {
            bool ret = false;
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                if (SelectedCue != null)
                {
                    CueVM tmpPrev = null;
                    foreach (CueVM cueVM in cueVMList)
                    {
                        if (cueVM.IsPrevious)
                        {
                            tmpPrev = cueVM;
                            break;
                        }
                    }
                    if (tmpPrev != null)
                    {
                        // IsPrevious flags are left as they are here; they move only when
                        // UpDateStoredCueListStates runs.
                        SelectedCue = tmpPrev;
                        ClearIsCurrentProperty();
                        SelectedCue.IsCurrent = true;
                        SelectedCue.RecallProgress = true;
                        ClearIsNextProperty();
                        CueVM tmpNextCue = GetNext(SelectedCue);
                        if (tmpNextCue != null)
                            tmpNextCue.IsNext = true;
                        ret = true;
                    }
                    // Set even when no previous row was found.
                    recallCall = true;
                    // Selection did not move back if we are at the beginning of the list

                }
            }
            return ret;
        }
        /// <summary>
        /// Moves the selection one row down; at the last row it stays put, yet the method still
        /// returns true and recalculates the flags. Because the setter resets recallCall, the new
        /// selection becomes Next.
        /// </summary>
        public bool SelectionMoveDown()
        {
            bool ret = false;
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                if (SelectedCue != null && CueVMList.Count > 0)
                {
                    int indexOf = CueVMList.IndexOf(SelectedCue);
                    if (indexOf < CueVMList.Count - 1)
                        SelectedCue = CueVMList[indexOf + 1];
                    OnPropertyChanged(STR_SelectedCue);
                    ret = true;
                    UpDateStoredCueListStates();
                }
            }
            return ret;
        }
        /// <summary>
        /// At the first row the first cue is assigned again, which reruns the setter's persistence
        /// and subscriber notification.
        /// </summary>
        public bool SelectionMoveUp()
        {
            bool ret = false;
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                if (SelectedCue != null && CueVMList.Count > 0)
                {
                    int indexOf = CueVMList.IndexOf(SelectedCue);
                    if (indexOf > 0)
                        SelectedCue = CueVMList[indexOf - 1];
                    else
                        SelectedCue = CueVMList[0]; // selected the first one again
                    OnPropertyChanged(STR_SelectedCue);
                    ret = true;
                    UpDateStoredCueListStates();
                }
            }
            return ret;
        }
        // Cleanup
        protected virtual void Dispose(bool disposing)
        {
            // Disposes the device manager that Create handed in and nulls the field.
            if (disposing)
            {
                if (deviceManager != null)
                {
                    deviceManager.Dispose();
                    deviceManager = null;
                }
            }
        }
        #endregion
        #region private functionss
        /// <summary>
        /// Stores the configuration cue by pointing EcoProp.CurrentCueLocation at
        /// ProjectActiveLocation\showName\ConfigurationCue, calling StoreCue with Update, and then
        /// putting the saved location back. Example: parts P, S and C give the path P\S\C. The
        /// finally block returns StoreState to WaitingForFirstPress whether the store succeeded or
        /// not.
        /// </summary>
        private void SaveConfig()
        {
            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    string temp = EcoProp.CurrentCueLocation;
                    string showName = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ConfigurationName);
                    EcoProp.CurrentCueLocation = EcoProp.ProjectActiveLocation + "\\" + showName + "\\" + EcoProp.ConfigurationCue;
                    deviceManager.StoreCue(StaticCueData.CueSaveType.Update);
                    EcoProp.CurrentCueLocation = temp;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
            finally
            {
                StoreState = StoreStates.WaitingForFirstPress;
            }
        }
        /// <summary>
        /// Builds the same configuration path as SaveConfig and recalls from it only when that
        /// directory exists. When it is missing, nothing is recalled and no message is shown. The
        /// location and StoreState are put back as in SaveConfig.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    string temp = EcoProp.CurrentCueLocation;
                    string showName = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ConfigurationName);
                    EcoProp.CurrentCueLocation = EcoProp.ProjectActiveLocation + "\\" + showName + "\\" + EcoProp.ConfigurationCue;
                    DirectoryInfo directoryInfo = new DirectoryInfo(EcoProp.CurrentCueLocation);
                    if (directoryInfo.Exists)
                    {
                        deviceManager.RecallCue(EcoProp.CurrentCueLocation, 1UL, 0);
                    }
                    EcoProp.CurrentCueLocation = temp;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
            finally
            {
                StoreState = StoreStates.WaitingForFirstPress;
            }
        }
        private void DeleteCue()
        {
            try
            {
                bool userConfirmation = false;
                // Invoke runs the modal dialog on the UI dispatcher and blocks until it closes, so
                // userConfirmation is set before it is tested. This happens before CueListLock is
                // taken.
                Dispatcher.Invoke(new Action(() =>
                {
                    MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd();
                    string promptStr = string.Format("Deleting cue: '{0}'.  Are you sure?", SelectedCue.Name);
                    msg.MessageBoxWind(App.ScreenIndex, "Delete Cue", promptStr, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.WARNING);
                    msg.ShowDialog();
                    userConfirmation = msg.Result == MessageBoxResult.OK ? true : false;
                }));
                if (userConfirmation == false)
                    return;
                CancelCueListEditor();
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    SaveStatusSettings();
                    // determine the next cue to select (which will be the one after the one that is deleted)
                    string newSelectedCueNumber = string.Empty;
                    // The replacement selection is found before the delete, because Load replaces
                    // every row afterwards. Example with 1, 2 and 3: deleting 2 selects 3, and
                    // deleting 3 selects 2. With a single cue nothing is chosen.
                    if (cueVMList.Count > 1)
                    {
                        for (int i = 0; i < CueVMList.Count; i++)
                        {
                            CueVM cueVM = CueVMList[i];
                            if (cueVM.Number == SelectedCue.Number)
                            {
                                if (i < CueVMList.Count - 1)
                                {
                                    newSelectedCueNumber = CueVMList[i + 1].Number;
                                }
                                else
                                {
                                    if (i > 0)
                                        newSelectedCueNumber = CueVMList[i - 1].Number;
                                }
                                break;
                            }
                        }
                    }
                    // found reports whether the number existed. A failure with found set shows the
                    // duplicate-number message; a failure with found clear shows nothing.
                    bool success = CueMaster.DeleteCue(SelectedCue.Number, out bool found);
                    if (success)
                        _CanPurgeShow = true;
                    if (!success)
                    {
                        if (found)
                        {
                            Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd();
                                msg.MessageBoxWind(App.ScreenIndex, "Error!", STR_DuplicateCueNum, MessageBoxButton.OK, MessageBoxWnd.MessageType.CRITICAL);
                                msg.ShowDialog();
                            }));
                        }
                    }
                    // Recorded again after the delete, while the old rows still carry their flags,
                    // so ReloadCueIndicators can restore them on the rebuilt list.
                    SaveStatusSettings();
                    Load();
                    StoreState = StoreStates.WaitingForFirstPress;
                    // An empty number leaves whatever Load chose, the first row if any.
                    if (newSelectedCueNumber != string.Empty)
                    {
                        IEnumerable<CueVM> newSelectedCues = CueVMList.Where(c => c.Number == newSelectedCueNumber);
                        foreach (CueVM c in newSelectedCues)
                        {
                            SelectedCue = c;
                            break;
                        }
                    }
                    // Recorded once more so selectedOrCurrentCueNumber holds the new selection,
                    // which ReloadCueIndicators then looks up.
                    SaveStatusSettings();
                    ReloadCueIndicators();
                    UpDateStoredCueListStates();
                    deviceManager.NotifyCueUpdateToSubscribers();
                }
                // Raised after the lock is released.
                OnPropertyChanged(STR_CueVMList);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }

        private void PurgeShow()
        {
            // Deletes every unused cue folder found for the current project folder and show name,
            // with all contents, then refreshes the flags and shows the active cue window. Runs
            // without CueListLock.
            string showDirectory = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectFolder);
            string showName = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ConfigurationName);
            List<string> unusedCueFolders = CueRepository.GetListOfUnusedCueFolders(showDirectory, showName);
            if (unusedCueFolders?.Count > 0)
            {
                // There are Cue folders to delete
                string path = "";
                try
                {
                    foreach (string folder in unusedCueFolders)
                    {
                         path = folder;
                        // The first folder that cannot be deleted ends the loop: path then names
                        // it in the log, and _CanPurgeShow stays set so purge can be tried again.
                        // Folders deleted before it stay deleted.
                        Directory.Delete(folder, true);
                        Logger.Write(string.Format("Deleted Cue File Data at {0}", folder));
                    }
                    _CanPurgeShow = false;
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
                    Logger.Write(string.Format("Exception: Unable to delete Cue File Data at {0}", path));
                }
            }
            // Runs whether or not anything was deleted.
            UpDateStoredCueListStates();
            deviceManager.DisplayActiveShowCueWindow();
            return;
        }
        private bool CanPurgeShow()
        {
            return _CanPurgeShow;
        }


        private void AutoFadeChannels()
        {
            // Opens the channel selector for the selected cue's autofade channels; the choice
            // comes back through ChannelSelectionDone. A replacement array has MaxInputChannels
            // bytes, one per input channel, all zero.
            try
            {
                // If selected Channels is uninitialized, just create an empty set
                if (SelectedCue.AutoFadeChannels == null || SelectedCue.AutoFadeChannels.Length < 1)
                    SelectedCue.AutoFadeChannels = new byte[BaseObject.MaxInputChannels];

                // If the window's already open, bring it to the front
                if (_ChannelsSelectorWindow != null)
                {
                    // The selector receives the cue's own array, not a copy.
                    _ChannelsSelectorWindow.SelectedChannels = SelectedCue.AutoFadeChannels;
                    // Sized 1920 by 1080 and placed with Left at minus its width, one full width
                    // to the left of the screen origin. The intermediate Left of 0 is overwritten
                    // by that.
                    _ChannelsSelectorWindow.Height = 1080;
                    _ChannelsSelectorWindow.Width = 1920;
                    _ChannelsSelectorWindow.Left = 0;
                    _ChannelsSelectorWindow.Top = 0;
                    _ChannelsSelectorWindow.Left = -_ChannelsSelectorWindow.Width;
                    _ChannelsSelectorWindow.Visibility = Visibility.Visible;
                    _ChannelsSelectorWindow.Topmost = true;
                }
                SaveStatusSettings();   // Recalculate CurrentCue, NextCue etc
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
            }
        }

        private void ChannelSelectionDone(object sender, EventArgs e)
        {
            // Handles the selector's completion event: it turns the selected channel indexes into
            // a byte mask, saves it on the matching Cue in cuesList, reloads the list and hides
            // the selector. Example with 8 channels and SelectedItems 0 and 3: the mask is
            // 1,0,0,1,0,0,0,0. An index outside 0 to MaxInputChannels-1 throws; the exception is
            // logged and the window stays visible.
            try
            {
                if (sender is ChannelsSelectorWnd chanSel)
                {
                    List<int> ls = chanSel.SelectedItems;
                    // Matched by Number because cuesList and CueVMList have different indexes.
                    // With no match nothing is saved, but the list is still reloaded.
                    int index = cuesList.FindIndex(i => i.Number == SelectedCue.Number);
                    if (index >= 0)
                    {
                        byte[] chanList = new byte[BaseObject.MaxInputChannels];
                        foreach (int chanNo in ls)
                            chanList[chanNo] = 1;
                        cuesList[index].AutoFadeChannels = chanList;
                        cueRepository.Save(cuesList[index]);
                    }
                    // The reload makes the rows show the newly saved mask.
                    lock (CentreSurfaceDm.CueListLock)
                    {
                        Load();
                        ReloadCueIndicators();
                        UpDateStoredCueListStates();
                        StoreState = StoreStates.WaitingForFirstPress;
                        deviceManager.NotifyCueUpdateToSubscribers();
                    }
                    chanSel.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
            }
        }

        private CueVM GetNext(CueVM current)
        {
            // Walks the list backwards, keeping in result the row seen just before, which is the
            // row after the current one in forward order. Example with 1, 2 and 3 and current 2:
            // the reverse order is 3, 2, 1, so result becomes 3, then 2 matches and 3 is returned.
            // For the last row result is still null, so that row itself is returned.
            CueVM result = null;
            if (current != null)
            {
                // Find the first one that is after the current and enabled
                foreach (CueVM cueVM in Enumerable.Reverse(CueVMList))
                {
                    if (cueVM.Number == current.Number) // Found current
                    {
                        if (result != null)
                            return result;
                        return cueVM;
                    }
                    result = cueVM;
                }
            }
            // Unable to find a next one, assume next is same as current
            return current;
        }
        public void InsertBeforeCue()
        {
            try
            {
                // With no cues at all, non-Active ones included, the method falls back to
                // AddtoEndCue, which takes the lock itself. The insert path then takes the lock
                // afresh.
                CancelCueListEditor();
                CentreSurfaceDm.DebugCueLock();
                // lock onto the cues list
                lock (CentreSurfaceDm.CueListLock)
                {
                    if (cuesList.Count == 0)
                    {
                        AddtoEndCue();
                        return;
                    }
                }
                CentreSurfaceDm.DebugCueLock();
                // lock onto the cues list
                lock (CentreSurfaceDm.CueListLock)
                {
                    // Ensure the name is empty, Add Cue started from buttons does not get namwe
                    CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveCueTime, string.Empty, true);
                    // SaveCueEntry is cleared before the store and then set to StoreCue's result.
                    // A false result means the user cancelled, and the method returns before any
                    // reload.
                    EcoProp.SaveCueEntry = false;
                    bool ret = deviceManager.StoreCue(StaticCueData.CueSaveType.Insert);
                    EcoProp.SaveCueEntry = ret;
                    if (!ret)
                    {
                        // Cancel pressed
                        return;
                    }
                    CueMaster.XmlValidateAll();
                    SaveStatusSettings();
                    Load();
                    ReloadCueIndicators();
                    // Get the Cue that follows the last selected Cue (where the new Cues were inserted
                    CueVM cueVMToSelect = null;
                    // Sorted by string order of Number, so "10" sorts before "9". The selection
                    // used here is the one ReloadCueIndicators restored. Example: with sorted 1, 2
                    // and 3 and 2 selected, 3 becomes selected; with the last cue selected, the
                    // selection stays.
                    List<CueVM> sorted = new List<CueVM>(CueVMList);
                    sorted.Sort((x, y) => x.Number.CompareTo(y.Number));   // Galritra's CompareTo only works for strictly formatted Cue numbers
                    for (int i = 0; i < sorted.Count; i++)
                    {
                        CueVM cueVM = sorted[i];
                        if (cueVM.Number == SelectedCue.Number)
                        {
                            if (i + 1 < sorted.Count)
                                cueVMToSelect = sorted[i + 1];
                            break;
                        }
                    }
                    if (cueVMToSelect != null)
                    {
                        SelectedCue = cueVMToSelect;
                    }
                    // return the store look to the main window to be in the "wait for first press" state
                    StoreState = StoreStates.WaitingForFirstPress;
                    UpDateStoredCueListStates();
                    deviceManager.NotifyCueUpdateToSubscribers();

                }
            }
            catch (Galritra.Data.ShowCueFileException ex)
            {
                // Present dialog to user
                Dispatcher.Invoke(new Action(() =>
                {
                    // A ShowCueFileException is shown to the user in a topmost dialog on screen 0;
                    // other exceptions are only logged.
                    MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd();
                    msg.MessageBoxWind(0, "Insert Cue Failure", ex.Message, MessageBoxButton.OK);
                    msg.Topmost = true;
                    msg.ShowDialog();
                }));
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
            }
        }
        // Load list of Cues
        public void Load()
        {
            // Rebuilds the rows from the repository. Every Cue is read into cuesList, and only
            // Active ones become new CueVM rows in a fresh collection, so all flags start cleared.
            // The first row is then selected, which persists its number and Reference through the
            // SelectedCue setter; callers that want another selection set it afterwards. A failure
            // while reading the repository is logged and leaves the previous rows in place.
            try
            {
                CentreSurfaceDm.DebugCueLock();
                // lock onto the cues list
                lock (CentreSurfaceDm.CueListLock)
                {
                    cuesList = new List<Cue>(cueRepository.GetCues());
                    CueVMList.Clear();
                    // The setter raises the CueVMList change so the view binds to the new
                    // collection.
                    CueVMList = new ObservableCollection<CueVM>();
                    foreach (Cue cue in cuesList)
                    {
                        // Only show cues of status 'active'
                        if (cue.Status == StaticCueData.CueStatus.Active)
                            CueVMList.Add(CueVM.Create(cue));
                    }
                    // Select the first cue
                    if (CueVMList.Count > 0)
                    {
                        SelectedCue = CueVMList[0];
                        EcoProp.CurrentCueNumber = SelectedCue.Number;
                    }
                    UpDateStoredCueListStates();
                    deviceManager.NotifyCueUpdateToSubscribers();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                Galritra.Objects.BaseObject.dumpStack();
            }
        }
        private void ReloadCueIndicators(bool selectCurrentCue = true)
        {
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                try
                {
                    // If we have an empty CueVM list bomb out as the DeviceShow variable list will be incomplete too
                    if (CueVMList.Count == 0)
                        return;
                    // Select the cue indicated by the DeviceShow selected cue variable
                    IEnumerable<CueVM> newSelecteds = CueVMList.Where(cue => cue.Number == selectedOrCurrentCueNumber);
                    if (newSelecteds != null && newSelecteds.Count() == 1)
                    {
                        if (selectCurrentCue)
                            SelectedCue = newSelecteds.Single();
                        recallCall = true;
                        // set the DeviceShow selected cue indicators
                        foreach (CueVM cue in CueVMList)
                        {
                            if (currentCueNumber == cue.Number)
                            {
                                cue.IsCurrent = true;
                                // Catchall
                                if (selectCurrentCue)
                                    SelectedCue = cue;
                            }
                            if (nextCueNumber == cue.Number)
                                cue.IsNext = true;
                            if (previousCueNumber == cue.Number)
                                cue.IsPrevious = true;
                        }
                    }
                    else
                    {
                        // n the clunky event that file based reloading fails, select the first in the list
                        Logger.Write(string.Format("UNEXPECTED ERROR, could not determine selected Cue in method: {0}.", MethodBase.GetCurrentMethod().Name));
                        if (SelectedCue == null && CueVMList.Any())
                            SelectedCue = CueVMList[0];
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                    Galritra.Objects.BaseObject.dumpStack();
                }
            }
        }
        private void RenameCue()
        {
            // Refreshes the list after a rename: flags are recorded, the list reloaded, flags
            // restored, and Next and Previous recomputed. Apart from cancelling the editor, no
            // store or repository save is made here.
            CancelCueListEditor();
            CentreSurfaceDm.DebugCueLock();
            // lock onto the cues list
            lock (CentreSurfaceDm.CueListLock)
            {
                SaveStatusSettings();
                Load();
                ReloadCueIndicators();
                UpDateStoredCueListStates();
                // return the store look to the main window to be in the "wait for first press" state
                StoreState = StoreStates.WaitingForFirstPress;
                deviceManager.NotifyCueUpdateToSubscribers();
            }
        }
        /// <summary>
        /// Raises a CueVMList change for each row whose IsCurrent was set; rows already clear cause
        /// none.
        /// </summary>
        private void ClearIsCurrentProperty()
        {
            // lock onto the cues list
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cue in CueVMList)
                {
                    if (cue.IsCurrent)
                    {
                        cue.IsCurrent = false;
                        OnPropertyChanged(STR_CueVMList);
                    }
                }
            }
        }
        /// <summary>
        /// Clears IsPrevious on every flagged row without raising a list change.
        /// </summary>
        private void ClearIsPreviousProperty()
        {
            // lock onto the cues list
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cue in CueVMList)
                {
                    if (cue.IsPrevious)
                    {
                        cue.IsPrevious = false;
                    }
                }
            }
        }
        /// <summary>
        /// Clears IsNext on every row without raising a list change.
        /// </summary>
        private void ClearIsNextProperty()
        {
            lock (CentreSurfaceDm.CueListLock)
            {
                foreach (CueVM cue in CueVMList)
                {
                    cue.IsNext = false;
                }
            }
        }
        private void SaveStatusSettings()
        {
            // Records the numbers of the current, next and previous rows. When several rows carry
            // a flag, the last one wins; when none does, the number from an earlier call is kept.
            // For selectedOrCurrentCue the selected row is preferred over the current row; with
            // neither, the old values stay.
            CentreSurfaceDm.DebugCueLock();
            lock (CentreSurfaceDm.CueListLock)
            {
                // Save DeviceManager status settings
                foreach (CueVM cue in CueVMList)
                {
                    if (cue.IsCurrent)
                        currentCueNumber = cue.Number;
                    if (cue.IsNext)
                        nextCueNumber = cue.Number;
                    if (cue.IsPrevious)
                        previousCueNumber = cue.Number;
                }
                // Also remember the selected or current cue
                if (SelectedCue != null)
                {
                    selectedOrCurrentCue = SelectedCue;
                    selectedOrCurrentCueNumber = SelectedCue.Number;
                }
                else if (CurrentCue != null)
                {
                    selectedOrCurrentCue = CurrentCue;
                    selectedOrCurrentCueNumber = CurrentCue.Number;
                }
            }
        }
        public void UpDateStoredCueListStates()
        {
            // Recomputes Next and Previous from the selection and tells subscribers the index of
            // the current row. Previous is the row above the selection, or the selection itself at
            // the top; for example, a selection at index 3 marks index 2. If no row is current, no
            // current-cue notification is sent.
            try
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    ClearIsNextProperty();

                    // set next to recalculate
                    if (recallCall)
                    {
                        CueVM tmpNextCue = GetNext(SelectedCue);
                        if (tmpNextCue != null)
                            tmpNextCue.IsNext = true;
                    }
                    else
                    {
                        // IsNextCue is set differently depending on whether a cue is being recalled or not.
                        // If recall is called, ShowViewModel.GetNextCueToPlay and ShowViewModel.GetPreviousCueToPlay
                        // will handle getting the next cue, otherwise if a new selection is made, set the IsNextCue bool = true
                        if (SelectedCue != null)
                            SelectedCue.IsNext = true;
                    }
                    if (SelectedCue != null)
                    {
                        ClearIsPreviousProperty();
                        int indexOf = CueVMList.IndexOf(SelectedCue);
                        if (indexOf > 0)
                            CueVMList[indexOf - 1].IsPrevious = true;
                        else
                            SelectedCue.IsPrevious = true;
                    }
                    // Counts rows of the Active-only list, the same kind of index the SelectedCue
                    // setter sends with the selection.
                    int index = 0;
                    foreach (CueVM cv in cueVMList)
                    {
                        if (cv.IsCurrent == true)
                        {
                            deviceManager.NotifyCurrentCueToSubscribers(index);
                            break;
                        }
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }
        public void UpdateCue()
        {
            // Saves the selected row, or the current row when nothing is selected, to the
            // repository and stores through the device manager, then runs the usual record, reload
            // and restore sequence. A locked cue is not saved: the warning window is created
            // asynchronously on the UI dispatcher, and the method returns without resetting
            // StoreState.
            try
            {
                CentreSurfaceDm.DebugCueLock();
                // lock onto the cues list
                lock (CentreSurfaceDm.CueListLock)
                {
                    CueVM selType = (SelectedCue != null) ? SelectedCue : CurrentCue;
                    if( selType.IsLocked == true)
                        {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            CuelockedWarning cuelocked = new CuelockedWarning(App.ScreenIndex);
                        }));
                        return;
                    }
                    if (selType != null)
                    {
                        cueRepository.Save(new Cue { Number = selType.Number, Valid = selType.Valid, Name = selType.Name, Description = selType.Description, Time = selType.Time, Reference = selType.Reference, AutofadeUpTime = selType.AutofadeUpTime, AutofadeDownTime = selType.AutofadeDownTime, AutoFadeChannels = selType.AutoFadeChannels, AutoFadeBusses = selType.AutoFadeBusses, IsLocked = selType.IsLocked, Status = selType.Status, ReplayScopeMask = selType.ReplayScopeMask, FilterSelectionList = selType.FilterSelectionList, HasEvents=selType.HasEvents }, -1.0f);
                        deviceManager.StoreCue(StaticCueData.CueSaveType.Update);
                        SaveStatusSettings();
                        Load();
                        ReloadCueIndicators();
                    }
                    UpDateStoredCueListStates();
                    // return the store look to the main window to be in the "wait for first press" state
                    StoreState = StoreStates.WaitingForFirstPress;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }
        #endregion

        #region interface
        private bool CanAutofade()
        {
            return true;
        }
        public void SelectNextCueByNumber(string CueNum)
        {
            CentreSurfaceDm.DebugCueLock();
            // lock onto the cues list
            lock (CentreSurfaceDm.CueListLock)
            {
                // Selects by numeric value within 0.0005 rather than by exact text: "2" matches
                // "2.000" and "2.0004" but not "2.001". The match becomes the selection and Next
                // without being recalled. The loop does not stop at a match, so the last matching
                // row wins. A cue number that does not parse changes nothing. A row whose number
                // does not convert throws, and the empty catch ends the search silently.
                try
                {
                    if (Double.TryParse(CueNum, System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double num))
                    {
                        foreach (CueVM value in CueVMList)
                        {
                            if (Math.Abs(Convert.ToDouble(value.Number, System.Globalization.CultureInfo.InvariantCulture) - Convert.ToDouble(CueNum, System.Globalization.CultureInfo.InvariantCulture)) < 0.0005)
                            {
                                ClearIsNextProperty();
                                SelectedCue = value;
                                SelectedCue.IsNext = true;
                                recallCall = false;
                            }
                        }
                    }
                }
                catch { }
            }
        }

        public void SelectCueByCueNumber(string CueNum)
        {
            CentreSurfaceDm.DebugCueLock();
            // lock onto the cues list
            lock (CentreSurfaceDm.CueListLock)
            {
                // Recalls a cue by exact text, so "2" does not match "2.000". As in
                // GetNextCueToPlay, the row becomes selected and current, the following row is
                // marked Next and recallCall is set. Only the first match is used, and an unknown
                // number changes nothing.
                foreach (CueVM value in CueVMList)
                {
                    if (value.Number == CueNum)
                    {
                        SelectedCue = value;
                        ClearIsCurrentProperty();
                        SelectedCue.IsCurrent = true;
                        SelectedCue.RecallProgress = true;
                        ClearIsNextProperty();
                        CueVM tmpNextCue = GetNext(SelectedCue);
                        if (tmpNextCue != null)
                            tmpNextCue.IsNext = true;
                        recallCall = true;
                        break;
                    }
                }
            }
        }
        public void HandleUpdateButton()
        {
            // Uses the selected row, else the current row, else does nothing. An unlocked cue asks
            // for confirmation first, and only an explicit false from ShowDialog cancels. A locked
            // cue goes straight to UpdateCue, which shows the locked warning instead of saving.
            CueVM selective;
            if (SelectedCue != null)
                selective = SelectedCue;
            else if (CurrentCue != null)
                selective = CurrentCue;
            else
                return;

            // Pop Up Cue Warning Dialog when Cue is Locked
            if (!selective.IsLocked)
            {
                CueUpdateConfirm cuefeed = new CueUpdateConfirm(App.ScreenIndex);
                cuefeed.CueName = $"  {selective.Number}   {selective.Name}";
                cuefeed.Topmost = true;
                if (cuefeed.ShowDialog() == false)
                    return;
            }

            UpdateCue();
        }

        private static bool IsInDesignMode
        {
            get
            {
                // Reads the designer flag through a new DependencyObject.
                return DesignerProperties.GetIsInDesignMode(new DependencyObject());
            }
        }

        public void SelectionChanged(CueVM SelectedCue)
        {
            // The parameter shadows the SelectedCue property, so this reads the cue passed in.
            // Null leaves _CanUpdateCue unchanged.
            if (SelectedCue != null)
            {
                if (SelectedCue.IsLocked)
                    _CanUpdateCue = false;
                else
                    _CanUpdateCue = true;
            }
        }

        private void CueRipple()
        {
            // Gets a window from CueRippleView.Factory for the app's screen; Show is modeless and
            // returns at once.
            CueRippleView cueVieww = CueRippleView.Factory(App.ScreenIndex);
            cueVieww.Show();
            cueVieww.Topmost = true;
        }
        private bool CanCueRipple()
        {
            return true;
        }
        private bool CanCuePreView()
        {
            return true;
        }
        private void PreView()
        {

            // Toggle state variable
            if (deviceManager.AutoMationPreviewModeSv.Data == (byte)StaticCue.AutoMationPreviewModeIDs.Preview)
            {
                // its in preview, go live!
                // reset the control back to live
                deviceManager.AutoMationPreviewModeSv.Data = (byte)StaticCue.AutoMationPreviewModeIDs.Live;
                recallCall = _PreviewRecallState;
                currentCueNumber = _PreviewCurrentCueNumber;
                nextCueNumber = _PreviewNextCueNumber;
                previousCueNumber = _PreviewPreviousCueNumber;
                SelectedCue = _PreviewSelectedOrCurrentCue;
                selectedOrCurrentCue = _PreviewSelectedOrCurrentCue;

                ClearIsCurrentProperty();
                ClearIsNextProperty();
                ClearIsPreviousProperty();

                selectedOrCurrentCueNumber = _PreviewSelectedOrCurrentCue?.Number;
                Load();
                // Matched by number because Load created new rows; if the number is gone, the
                // first row selected by Load remains.
                CueVM restoredCue = CueVMList.FirstOrDefault(c => c.Number == selectedOrCurrentCueNumber);
                if (restoredCue != null)
                    SelectedCue = restoredCue;
                // False keeps the restored selection instead of letting the current row replace
                // it.
                ReloadCueIndicators(false);

                UpDateStoredCueListStates();
            }
            else
            {
                deviceManager.AutoMationPreviewModeSv.Data = (byte)StaticCue.AutoMationPreviewModeIDs.Preview;

                // Records the flags first so the _Preview fields copy up-to-date numbers.
                SaveStatusSettings();
                _PreviewCurrentCueNumber = currentCueNumber;
                _PreviewNextCueNumber = nextCueNumber;
                _PreviewPreviousCueNumber = previousCueNumber;
                _PreviewSelectedOrCurrentCue = selectedOrCurrentCue;
                _PreviewRecallState=recallCall ;
            }
            // Notify subscribers
            deviceManager.AutoMationPreviewModeSv.NotifySubscriber();
            Console.WriteLine("PreView");
            deviceManager.DisplayActiveShowCueWindow();



        }

        /// <summary>
        /// Snapshot held while Preview is active: written on entering Preview and read on returning
        /// to Live.
        /// </summary>
        private string _PreviewCurrentCueNumber;
        private string _PreviewNextCueNumber;
        private string _PreviewPreviousCueNumber;
        private bool _PreviewRecallState;
        private CueVM _PreviewSelectedOrCurrentCue;

        public void ToggleCueLock()
        {
            try
            {
                // Saves a copy of the selected row, or the current row, with IsLocked inverted,
                // then reloads so the row shows the new lock state. Unlike UpdateCue, a locked cue
                // passes through here, which is how it gets unlocked. With neither row, nothing is
                // saved, but the flags are still recomputed and StoreState is reset.
                CentreSurfaceDm.DebugCueLock();
                // lock onto the cues list
                lock (CentreSurfaceDm.CueListLock)
                {
                    CueVM selType = (SelectedCue != null) ? SelectedCue : CurrentCue;
                    
                    if (selType != null)
                        {
                        cueRepository.Save(new Cue { Number = selType.Number, Valid = selType.Valid, Name = selType.Name, Description = selType.Description, Time = selType.Time, Reference = selType.Reference, AutofadeUpTime = selType.AutofadeUpTime, AutofadeDownTime = selType.AutofadeDownTime, AutoFadeChannels = selType.AutoFadeChannels, AutoFadeBusses = selType.AutoFadeBusses, IsLocked = !selType.IsLocked, Status = selType.Status, ReplayScopeMask = selType.ReplayScopeMask, FilterSelectionList = selType.FilterSelectionList, HasEvents=selType.HasEvents }, -1.0f);
                        deviceManager.DisplayActiveShowCueWindow();
                        SaveStatusSettings();
                        Load();
                        ReloadCueIndicators();
                    }
                    UpDateStoredCueListStates();
                  
                    // return the store look to the main window to be in the "wait for first press" state
                    StoreState = StoreStates.WaitingForFirstPress;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Galritra.Objects.BaseObject.dumpStack();
            }
        }
        private void CancelCueListEditor()
        {
            // this is done to stop the cue editing window from coming up
            deviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.EditorCancelStore,1); 
        }
    }
    #endregion
}
