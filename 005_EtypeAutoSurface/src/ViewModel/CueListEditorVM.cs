/*
 * View model for a cue list editor that keeps two lists of cues for a selected project and show:
 * active cues and a drag-and-drop tray of inactive cues. LoadCues parses one XML cue string into
 * both lists by cue status, and UpdateCues turns both lists back into one merged command. It
 * splits that command into byte parts and writes them to a device block state variable. The static
 * CueList.IsChanged flag is shared by every method and gates that upload: loading a new project or
 * show, loading new cues, or exiting first uploads pending edits. Exit then clears the lists,
 * raises RequestClose, hides the panel and signals the device UI state variable.
 */
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using Galritra.Utils.Commands;
using MelriRa.Utils;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using SharedUserControls;
using System.ComponentModel;
using System.Windows.Media.Effects;
using System.Windows;

namespace Etype_AutoSurface.ViewModel
{
    /// <summary>
    /// Event data carrying a single cue number.
    /// </summary>
    public class FiltersUpdatedEventArgs : EventArgs
    {
        public int CueNumber { get; set; }
    }

    /// <summary>
    /// Implements IDataErrorInfo without reporting anything: the indexer and Error both return
    /// null, so bound fields never show a validation error.
    /// </summary>
    public class CueListEditorVM : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Shared instance returned by Factory; it is created on the first Factory call.
        /// </summary>
        public static CueListEditorVM instance;
        /// <summary>
        /// The two collection fields are pointed at the Cues collections of the two CueList
        /// objects, so any edit made through CueListItems or TrayItems changes exactly the lists
        /// that UpdateCues serializes.
        /// </summary>
        private CueListEditorVM()
        {
            myCueList = new CueList();
            myTrayCueList = new CueList();
            _cueListItems = myCueList.Cues;
            _dragDropTrayItems = myTrayCueList.Cues;
            RenumberButtonText = STR_RenumberBtnText;
            ClearSelButtonText = STR_ClearSelButtonText;
            DeleteInactiveButtonText = STR_DeleteInactiveBtnText;
            UndoAllButtonText = STR_UndoAllBtnText;
            CloseButtonText = STR_CloseBtnText;
            _CanRenumber = false;
            _CanUndoAll = false;
        }

        /// <summary>
        /// Lazily creates the single instance on first call; every later call returns that same
        /// object, so the constructor runs once.
        /// </summary>
        public static CueListEditorVM Factory()
        {
            if (instance == null)
            {
                instance = new CueListEditorVM();
            }
            return instance;
        }

        /// <summary>
        /// A zero SvID only prepares the panel; any other value reads the active project and show
        /// from the device, requests their data and shows the editor.
        /// </summary>
        public void SetupCueListEditorPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
        {
            CueListEditorPanel = CueListEditorPanel.Factory(this); // creat singleton
            SelectedProject = STR_SelectProject;
            SelectedShow = STR_SelectShow;

            if (SvID == 0)
            {
                // Setup Editor for futher use
                CueListEditorPanel.Opacity = 0;
                // Showing and hiding at zero opacity makes the panel go through a show cycle
                // without being seen; opacity is restored so a later Show displays it normally.
                CueListEditorPanel.Show();
                CueListEditorPanel.Hide();
                CueListEditorPanel.Opacity = 1.0;
            }
            else
            {
                // Get active project from the device
                SelectedProject = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);
                // LoadShows4Project also resets SelectedShow to its placeholder, which the next
                // assignment replaces with the device's active show.
                LoadShows4Project(SelectedProject);
                // Get active show from the device
                SelectedShow = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName);
                LoadCues4Show(SelectedShow);
                // The editor opens with no pending edits, so an Exit without changes does not
                // upload anything.
                CueList.IsChanged = false;
                CueListEditorPanel.Show();
            }

        }

        /// <summary>
        /// These initial collections are replaced in the constructor by the Cues collections of the
        /// two CueList objects.
        /// </summary>
        private ObservableCollection<CueItem> _cueListItems = new ObservableCollection<CueItem>();
        private ObservableCollection<CueItem> _dragDropTrayItems = new ObservableCollection<CueItem>();

        private ObservableCollection<string> _shows = new ObservableCollection<string>();
        private ObservableCollection<string> _projects = new ObservableCollection<string>();
        /// <summary>
        /// myCueList holds the active cues and myTrayCueList the inactive ones; both are filled
        /// from the same XML string in LoadCues.
        /// </summary>
        private CueList myCueList;
        private CueList myTrayCueList;

        public ObservableCollection<string> Shows
        {
            get { return _shows; }
        }

        public ObservableCollection<string> Projects
        {
            get { return _projects; }
        }

        public ObservableCollection<CueItem> CueListItems
        {
            get { return _cueListItems; }
        }

        public ObservableCollection<CueItem> TrayItems
        {
            get { return _dragDropTrayItems; }
        }

        /// <summary>
        /// Holds the most recent dialog opened by Exit or UndoAll; Exit closes it at the end.
        /// </summary>
        public MessageBoxWnd MsgWnd { get; set; }
        #region Commands and properties

        /// <summary>
        /// Each command is created on first access and then reused; its CanExecute delegate also
        /// recomputes the matching private _Can* flag.
        /// </summary>
        private RelayCommand<object> _UnSelectAllCommand;

        public ICommand CommandUnSelectAll
        {
            get
            {
                return _UnSelectAllCommand ?? (_UnSelectAllCommand = new RelayCommand<object>(
                    param => CanUnSelectAll(), param => UnSelectAll()));
            }
        }
        private RelayCommand<object> _UndoAllCommand;

        public ICommand CommandUndoAll
        {
            get
            {
                return _UndoAllCommand ?? (_UndoAllCommand = new RelayCommand<object>(
                    param => CanUndoAll(), param => UndoAll()));
            }
        }

        private RelayCommand<object> _DeleteInactiveCommand;

        public ICommand CommandDeleteInactive
        {
            get
            {
                return _DeleteInactiveCommand ?? (_DeleteInactiveCommand = new RelayCommand<object>(
                    param => CanDeleteInactive(), param => DeleteInactive()));
            }
        }

        private RelayCommand<object> _RenumberCommand;
        public ICommand CommandRenumber
        {
            get
            {
                return _RenumberCommand ?? (_RenumberCommand = new RelayCommand<object>(
                    param => CanReNumber(), param => Renumber()));
            }
        }

        private RelayCommand<object> _DeleteCueCommand;
        public ICommand CommandDeleteCue
        {
            get
            {
                return _DeleteCueCommand ?? (_DeleteCueCommand = new RelayCommand<object>(
                    param => CanDeleteCue(), param => DeleteCue()));
            }
        }

        private RelayCommand<object> _ExitCommand;
        public ICommand CommandExit
        {
            get
            {
                return _ExitCommand ?? (_ExitCommand = new RelayCommand<object>(
                    param => CanExit(), param => Exit()));
            }
        }

        /// <summary>
        /// Set by SetupCueListEditorPanel; Exit skips hiding and the device notification while it
        /// is still null.
        /// </summary>
        private CueListEditorPanel CueListEditorPanel { get; set; }

        public string SelectedProject
        {
            get { return _SelectedProject; }
            set
            {
                _SelectedProject = value;
                OnPropertyChanged("SelectedProject");
            }
        }

        public string SelectedShow
        {
            get { return _SelectedShow; }
            set
            {
                _SelectedShow = value;
                OnPropertyChanged("SelectedShow");
            }
        }

        public string RenumberButtonText
        {
            get { return _RenumberButtonText; }
            set
            {
                _RenumberButtonText = value;
                OnPropertyChanged("RenumberButtonText");
            }
        }

        public string DeleteInactiveButtonText
        {
            get { return _DeleteInactiveButtonText; }
            set
            {
                _DeleteInactiveButtonText = value;
                OnPropertyChanged("DeleteInactiveButtonText");
            }
        }

        /// <summary>
        /// The change check means PropertyChanged is raised only when the enabled state actually
        /// flips, even though CanDeleteInactive sets it on every requery.
        /// </summary>
        public bool DeleteInactiveButtonEnabled
        {
            get { return _DeleteInactiveButtonEnabled; }
            set
            {
                if (value != _DeleteInactiveButtonEnabled)
                {
                    _DeleteInactiveButtonEnabled = value;
                    OnPropertyChanged("DeleteInactiveButtonEnabled");
                }
            }
        }


        public bool RenumberButtonEnabled
        {
            get { return _RenumberButtonEnabled; }
            set
            {
                if (value != _RenumberButtonEnabled)
                {
                    _RenumberButtonEnabled = value;
                    OnPropertyChanged("RenumberButtonEnabled");
                }
            }
        }

        public string CloseButtonText
        {
            get { return _CloseButtonText; }
            set
            {
                _CloseButtonText = value;
                OnPropertyChanged("CloseButtonText");
            }
        }

        public string ClearSelButtonText
        {
            get { return _ClearSelButtonText; }
            set
            {
                _ClearSelButtonText = value;
                OnPropertyChanged("ClearSelButtonText");
            }
        }

        public string UndoAllButtonText
        {
            get { return _UndoAllButtonText; }
            set
            {
                _UndoAllButtonText = value;
                OnPropertyChanged("UndoAllButtonText");
            }
        }


        /// <summary>
        /// A change calls CommandManager.InvalidateRequerySuggested so WPF re-asks every command's
        /// CanExecute; these flags are written from inside those CanExecute methods, and the
        /// equality check ensures a requery happens only when the value really changes, not on
        /// every evaluation.
        /// </summary>
        private bool _CanRenumber
        {
            get
            {
                return _canRenumber;
            }
            set
            {
                if (value != _canRenumber)
                {
                    _canRenumber = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        private bool _CanDeleteInactive
        {
            get
            {
                return _canDeleteInactive;
            }
            set
            {
                if (value != _canDeleteInactive)
                {
                    _canDeleteInactive = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        private bool _CanUnSelectAll
        {
            get
            {
                return _canUnSelectAll;
            }
            set
            {
                if (value != _canUnSelectAll)
                {
                    _canUnSelectAll = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        private bool _CanUndoAll
        {
            get
            {
                return _canUndoAll;
            }
            set
            {
                if (value != _canUndoAll)
                {
                    _canUndoAll = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// Read only by CanUnSelectAll; zero disables the clear-selection command.
        /// </summary>
        public int NoCuesSelected { get; set; }
            
        #endregion

        /// <summary>
        /// Validation lookup used by WPF bindings; GetValidationError returns null for every
        /// property.
        /// </summary>
        public string this[string propertyName]
        {
            get { return GetValidationError(propertyName); }
        }
        /// <summary>
        /// Rebuilds Projects from the device's comma-separated project list; for example
        /// "Tour,Studio" gives two entries, while a null or empty value leaves the list empty.
        /// Split does not trim, so "Tour, Studio" yields " Studio" with a leading space.
        /// </summary>
        public void LoadProjectNames()
        {
            try
            {
                Projects.Clear();
                string _projectsList = AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectsList);
                if (!string.IsNullOrEmpty(_projectsList))
                {
                    var names = _projectsList.Split(',');
                    foreach (var proj in names) Projects.Add(proj);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                      "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(ex)
                    , ex.ToString()
                    ));
            }
        }

        /// <summary>
        /// Switches the editor to another project: saves pending edits, empties both cue lists and
        /// tells the device which project to use. The show is reset to its placeholder until one is
        /// chosen.
        /// </summary>
        internal void LoadShows4Project(string ProjectName)
        {
            try
            {
                // This must run before SelectedProject is replaced, because UpdateCues builds its
                // upload from the current project and show names.
                if (CueList.IsChanged) UpdateCues();
                CueListItems.Clear();
                TrayItems.Clear();
                AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdCueListProject, ProjectName);
                Logger.Write(string.Format("Function {0} : CmdCueListProject, project:{1} ", MethodBase.GetCurrentMethod().Name, ProjectName)); //Debug level 5.29.7027
                SelectedProject = ProjectName;
                SelectedShow = STR_SelectShow;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                        , MethodBase.GetCurrentMethod().Name
                        , ExceptionHelper.GetExceptionLine(ex)
                        , ex.ToString()
                        ));
            }
        }

        /// <summary>
        /// Replaces Shows with the comma-separated names in ShowsList; a null or empty string just
        /// clears the list, and names are not trimmed.
        /// </summary>
        public void LoadShowNames(string ShowsList)
        {
            try
            {
                Shows.Clear();
                if (!string.IsNullOrEmpty(ShowsList))
                {
                    var names = ShowsList.Split(',');
                    foreach (var show in names) Shows.Add(show);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                       "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                       , MethodBase.GetCurrentMethod().Name
                       , ExceptionHelper.GetExceptionLine(ex)
                       , ex.ToString()
                       ));
            }

        }

        /// <summary>
        /// Last XML cue string given to LoadCues; UndoAll reloads from it, and Exit sets it to
        /// null, which also disables Undo All.
        /// </summary>
        private string _XCueList;
        /// <summary>
        /// Pending edits are uploaded first, then the same XML is parsed twice, once keeping Active
        /// cues for the main list and once keeping Inactive cues for the tray. CanReNumber is
        /// called to refresh the Renumber button for the new cue counts.
        /// </summary>
        public void LoadCues(string XCueList)
        {
            if (CueList.IsChanged) UpdateCues();

            _XCueList = XCueList; // save

            myCueList.LoadCues(XCueList, StaticCueData.CueStatus.Active);
            myTrayCueList.LoadCues(XCueList, StaticCueData.CueStatus.Inactive);
            CanReNumber();
        }

        /// <summary>
        /// Sends the edited lists back to the device, only when CueList.IsChanged is set.
        /// </summary>
        private void UpdateCues()
        {
            if (CueList.IsChanged)
            {
                bool isLoaded = false;
                try
                {
                    //check wether the un- saved cue file has its sub- filters still loaded
                    if ((SelectedProject == AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectActiveName))
                        && (SelectedShow == AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ShowActiveName)))
                            isLoaded = true;

                    //build the whole cue string again
                    foreach (CueItem item in myCueList) item.Status = StaticCueData.CueStatus.Active;
                    string XCueList = myCueList.GetXCues(SelectedProject,
                                                         SelectedShow,
                                                         isLoaded,
                                                         ConstStrings.RemoteCueCommand.CueListSeqUpdate,
                                                         false);
                    foreach (CueItem item in myTrayCueList) item.Status = StaticCueData.CueStatus.Inactive;
                    string XTrayList = myTrayCueList.GetXCues(SelectedProject,
                                                         SelectedShow,
                                                         isLoaded,
                                                         ConstStrings.RemoteCueCommand.CueListSeqUpdate,
                                                         false);

                    // The active and inactive command strings are merged into one message, which
                    // XmlByteSplitter breaks into byte parts; each part is written to the same
                    // block state variable in the order it was produced.
                    string combList = CueList.MergeCueListCommands(XCueList, XTrayList);
                    XmlByteSplitter cueSplitter = new XmlByteSplitter();
                    cueSplitter.TxMessage(combList);
                    foreach (byte[] msgPart in cueSplitter.MsgPartsToSend)
                    {
                        AutoSurfaceDm.DM.SetBlockValue(StateVariableIDs.AutoSurfaceDeviceIDs.XCueListUpdateData, msgPart);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format(
                       "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                       , MethodBase.GetCurrentMethod().Name
                       , ExceptionHelper.GetExceptionLine(ex)
                       , ex.ToString()
                       ));

                }
                // The flag is cleared even when the upload threw, so a failed upload is not
                // retried by later loads or by Exit.
                CueList.IsChanged = false;
            }
        }


        /// <summary>
        /// An empty or null show reuses SelectedShow; otherwise the argument becomes the new
        /// SelectedShow. The request sent is "project,show", for example "Tour,Night1".
        /// </summary>
        public void LoadCues4Show(String show)
        {
            if (string.IsNullOrEmpty(show)) show = this.SelectedShow;
                                       else this.SelectedShow = show;
            try
            {
                String strProjShow = $"{SelectedProject},{SelectedShow}";
                AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdRequestCueData, strProjShow);
                Logger.Write(string.Format("Function {0} : CmdCueListProject, project,show:{1} ", MethodBase.GetCurrentMethod().Name, strProjShow)); //Debug level 5.29.7027
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                       "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                       , MethodBase.GetCurrentMethod().Name
                       , ExceptionHelper.GetExceptionLine(ex)
                       , ex.ToString()
                       ));
            }
        }

        private string _SelectedProject;
        private string _SelectedShow;

        // Buttons
        private string _RenumberButtonText;

        private string _DeleteInactiveButtonText;
        private bool _DeleteInactiveButtonEnabled;
        private bool _RenumberButtonEnabled;

        private string _CloseButtonText;
        private string _ClearSelButtonText;
        private string _UndoAllButtonText;

        private bool _canRenumber;
        private bool _canDeleteInactive;
        private bool _canUnSelectAll;
        private bool _canUndoAll;

        /// <summary>
        /// silentExit skips the prompt and drops pending edits instead of uploading them;
        /// exitFromCentre defers closing the panel through the dispatcher instead of hiding it
        /// directly.
        /// </summary>
        public void Exit(bool silentExit = false, bool exitFromCentre = false)
        {
            try
            {
                // The handler is read before the collections are cleared and is invoked once the
                // lists are empty.
                var handler = RequestClose;
                // The warning appears only for a normal exit with cues left in the tray and
                // unsaved changes, because those cues will be stored as inactive.
                if (!silentExit && TrayItems.Count > 0 && CueList.IsChanged)
                {
                    // One tray cue gives "cue " and three give "3 cues ", which fill the {0} slot
                    // of the warning text.
                    string str = TrayItems.Count == 1 ? string.Format("{0} ", STR_Cue) :
                                                        string.Format("{0} {1} ", TrayItems.Count, STR_Cues);
                    string msg = string.Format(STR_DeletingCuesMsg, str);
                    MsgWnd = MessageBoxWnd.GetMessagWnd();
                    MsgWnd.MessageBoxWind(App.ScreenIndex
                                            , STR_DeletingCues
                                            , msg
                                            , MessageBoxButton.YesNo
                                            , MessageBoxWnd.MessageType.Question);
                    MsgWnd.ShowDialog();
                    if (MsgWnd.Result == MessageBoxResult.Cancel) return;
                }
                // A normal exit uploads pending edits here, before the lists are cleared below;
                // clearing first would upload empty lists.
                if (!silentExit) UpdateCues();
                else CueList.IsChanged = false;
                // Forgetting the saved XML makes CanUndoAll false until LoadCues runs again.
                _XCueList = null;
                CueListItems.Clear();
                TrayItems.Clear();
                Shows.Clear();
                if (handler != null)  handler(this, EventArgs.Empty);

                if (CueListEditorPanel != null)
                {
                    if (exitFromCentre) 
                    {
                        // dirty TWEAK: Is it at all possible to make a Synchron Edit!??
                        // It the Edit.display doesn't disappear when application
                        // is moved to ScreenIndex != 0 
                        Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Runs later on the dispatcher, after Exit has returned, instead
                                // of during this call.
                                CueListEditorPanel.Killed();
                            }));
                    }
                    else CueListEditorPanel.Hide();

                    // After the editor closes, the DeviceUI switch state variable is set to
                    // VirtualFXLoad and its subscribers are notified.
                    Galritra.Objects.StateVars SV;
                    AutoSurfaceDm.DM.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs.DeviceUI, out SV);
                    ((Galritra.Objects.StateVarsSwitch)SV).Data = (byte)Galritra.Objects.StateVariablesIds.StateVariableIDs.ApplDevMsg.VirtualFXLoad;
                    SV.NotifySubscriber();
                }
                if (MsgWnd != null) MsgWnd.Close(); 
                CueList.IsChanged = false;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                        , MethodBase.GetCurrentMethod().Name
                        , ExceptionHelper.GetExceptionLine(ex)
                        , ex.ToString()
                        ));
                // The flag is also cleared on failure so the next open does not upload stale
                // edits.
                CueList.IsChanged = false;
            }
        }

        private bool CanExit()
        {
            return true;
        }

        /// <summary>
        /// Enabled only while at least one cue is counted as selected.
        /// </summary>
        private bool CanUnSelectAll()
        {
            _CanUnSelectAll = NoCuesSelected > 0 ? true : false;
            return _CanUnSelectAll;
        }

        private void UnSelectAll()
        {
        }

        /// <summary>
        /// Loads the current cue file
        /// deletes anything that might be changed
        /// </summary>
        private void UndoAll()
        {
            // Confirmation is asked only when there are unsaved edits; without edits the lists are
            // simply reloaded.
            if (CueList.IsChanged)
            {
                MsgWnd = MessageBoxWnd.GetMessagWnd();
                MsgWnd.MessageBoxWind(App.ScreenIndex
                                  , STR_Abort
                                  , STR_UndoAllMessage
                                  , MessageBoxButton.YesNo
                                  , MessageBoxWnd.MessageType.Question);
                MsgWnd.ShowDialog();
                if (MsgWnd.Result == MessageBoxResult.Cancel)
                    return;

                // The flag is cleared before LoadCues so that LoadCues does not upload the edits
                // being discarded.
                CueList.IsChanged = false;
            }

            _dragDropTrayItems.Clear();
            _cueListItems.Clear();
            LoadCues(_XCueList);
        }

        /// <summary>
        /// Undo is possible only when cues have been loaded since the last Exit and something has
        /// changed.
        /// </summary>
        private bool CanUndoAll()
        {
            _CanUndoAll = (_XCueList != null && CueList.IsChanged) ? true : false;
            return _CanUndoAll;
        }

        /// <summary>
        /// Goes through the cues and 
        /// setts new cue numbers
        /// </summary>
        private void Renumber()
        {
            // Main-list cues are numbered first and tray cues continue the sequence; with three
            // active and two tray cues, the active ones become 1 to 3 and the tray ones 4 and 5.
            int counter = 1;
            foreach (CueItem item in CueListItems)
                item.CueNum = counter++;

            foreach (CueItem item in TrayItems)
                item.CueNum = counter++;
        }

        private bool CanReNumber()
        {
            // Enabled whenever either list has at least one cue; the result is also pushed to
            // RenumberButtonEnabled for the bound button.
            _CanRenumber = CueListItems.Count + TrayItems.Count > 0;
            RenumberButtonEnabled = _CanRenumber;
            return _CanRenumber;
        }

        /// <summary>
        /// all inactive cues will be deleted 
        /// on all cue media; on closing CueListEditor 
        /// </summary>
        private void DeleteInactive()
        {
            // The message depends on the tray count: one cue uses the singular text, several use
            // the plural text with the count filled in, and an empty tray leaves the message
            // empty.
            MessageBoxWnd msgWnd = MessageBoxWnd.GetMessagWnd();
            string msg = "";
            if (TrayItems.Count == 1)
            {
                msg = STR_DeleteInactiveMsg;
            }
            else if (TrayItems.Count > 1)
            {
                msg = string.Format(STR_DeleteInactivesMsg, TrayItems.Count);
            }
            msgWnd.MessageBoxWind(App.ScreenIndex,
                                  STR_DeleteInactiveCues,
                                  msg,
                                  MessageBoxButton.OKCancel, 
                                  MessageBoxWnd.MessageType.Critical);
            msgWnd.ShowDialog();
            if (msgWnd.Result == MessageBoxResult.OK)
            {
                // Only the local tray is emptied; setting IsChanged makes the next UpdateCues send
                // lists without those cues.
                TrayItems.Clear();            
                CueList.IsChanged = true;
            }
        }

        private bool CanDeleteInactive()
        {
            // Enabled only when the tray has at least one cue; the result is mirrored to
            // DeleteInactiveButtonEnabled.
            _CanDeleteInactive = TrayItems.Count > 0;
            DeleteInactiveButtonEnabled = _CanDeleteInactive;
            return _CanDeleteInactive;
        }

        /// <summary>
        /// A selected cue will be deleted
        /// </summary>
        private void DeleteCue()
        {
            // Check in active cues.
            foreach (CueItem item in CueListItems)
            {
                if (item.IsChecked)
                {
                    CueListItems.Remove(item);
                    CueList.IsChanged = true;
                    return;
                }
            }
            // Check in inactive cues
            foreach (CueItem item in TrayItems)
            {
                if (item.IsChecked)
                {
                    TrayItems.Remove(item);
                    CueList.IsChanged = true;
                    return;
                }
            }
        }

        private bool CanDeleteCue()
        {
            return true;
        }

        private string GetValidationError(string propertyName)
        {
            return null;
        }
        public string Error
        {
            get { return null; }
        }

        public delegate void Message(object sender, EventArgs e);

        /// <summary>
        /// Raised by Exit after the lists have been cleared.
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// Placeholder texts shown in the project and show selectors until a real name is set.
        /// </summary>
        private const string STR_SelectShow = "Select Show...";
        private const string STR_SelectProject = "Select Project...";

        private const string STR_SingleCueMode = "";
        private const string STR_AllCuesMode = "";

        private const string STR_SingleCueModeBtnText = "";
        private const string STR_AllCuesModeBtnText = "Dummy";

        private const string STR_RenumberBtnText = "Renumber Cues";
        private const string STR_ClearSelButtonText = "Clear Selection";
        private const string STR_DeleteInactiveBtnText = "Delete Inactive";
        private const string STR_CloseBtnText = "Save & Close";
        private const string STR_UndoAllBtnText = "Undo All";

        private const string STR_ReloadShow = "Reload Active Show?";
        private const string STR_ReloadShowMsg = "Cue filters on the currently active show have been modified. Do you want to reload this show with the new filters?";
        private const string STR_ReloadShowMsg1 = "The cues in the currently active show have been modified. Do you want to reload this show?";

        private const string STR_DeletingCues = "Inactive Cues";
        private const string STR_Cue = "cue";
        private const string STR_Cues = "cues";
        private const string STR_DeletingCuesMsg = "The {0} in the Drag & Drop Tray will be set as inactive upon exit! Continue?";

        private const string STR_Abort = "Undo All Changes!";
        private const string STR_UndoAllMessage = "All your changes will be discarded! Continue?";

        private const string STR_DeleteInactiveCues = "Delete all Inactive Cues";
        private const string STR_DeleteInactivesMsg = "All {0} cues in the Inactive Cue List will be deleted! Continue?";
        private const string STR_DeleteInactiveMsg = "The cue in the Inactive Cue List will be deleted! Continue?";

        /// <summary>
        /// Brush name for the cue list panel, raising PropertyChanged when set; its setter is
        /// private.
        /// </summary>
        public string CueListPanelBrush
        {
            get { return cueListPanelBrush; }
            private set
            {
                cueListPanelBrush = value;
                OnPropertyChanged("CueListPanelBrush");
            }
        }

        public string TrayListPanelBrush
        {
            get { return trayListPanelBrush; }
            private set
            {
                trayListPanelBrush = value;
                OnPropertyChanged("TrayListPanelBrush");
            }
        }

        private string cueListPanelBrush, trayListPanelBrush;
    
    }
}
