/*
 * Backs a panel for editing the events attached to cues: it holds the project, show and cue lists
 * received from a host, the event view of the selected cue, and the event definitions that can be
 * appended or dropped onto it. Project and show choices go out as string values through
 * AutoSurfaceDm.DM, and cue data comes back through the public LoadShowNames and LoadCues entry
 * points. Append, drop and edit requests open a CueEventEditorVM, and EventEditorCallback writes
 * the result into the selected cue, marks it changed and rebuilds its event view and colour list.
 * Pending edits are serialized and sent in byte chunks by UpdateCues, which runs before the
 * project or show changes and on a non-silent Exit. All callers share one instance from Factory,
 * and the static CueList.IsChanged flag decides whether UpdateCues sends anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Utils;
using Galritra.Utils.Commands;
using MelriRa.Utils;
using ListDragDrop;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using AutoSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs;

namespace Etype_AutoSurface.ViewModel
{
    /// <summary>
    /// Implements IDataErrorInfo, but both the indexer and Error return null, so bindings never see
    /// a validation error.
    /// </summary>
    public class CueEventSettingsVM : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Reachable only through Factory. _Cues is taken from myCueList.Cues, so loading or
        /// clearing the cue list shows through the Cues property. The subscription to the
        /// ListDragDrop singleton turns dropped definitions into insert requests via
        /// OnCustomInsertEventArgs.
        /// </summary>
        private CueEventSettingsVM()
        {
            myCueList = new CueList();

            _Cues = myCueList.Cues;

            _CueEventDefList = new CueEventDefList();
            _CueEventDefs = _CueEventDefList.CueEventsDefsList;
            _CueEventViewList = new CueEventViewList();
            _CueEvents = _CueEventViewList.CueEventsList;

            CloseButtonText = STR_CloseBtnText;
            DeleteAllButtonText = STR_DeleteBtnText;

            ListDragDrop.ListDragDrop.Instance.CustomInsertEvent += OnCustomInsertEventArgs;
        }

        /// <summary>
        /// Shared instance, created lazily by Factory and kept for the life of the process.
        /// </summary>
        public static CueEventSettingsVM instance;

        /// <summary>
        /// Creates the instance on the first call only. Every call resets both last-parameter
        /// values to -1, so a new session does not seed CUELIGHT_TRIGGER parameters from values
        /// saved in an earlier one.
        /// </summary>
        public static CueEventSettingsVM Factory()
        {
            if (instance == null)
            {
                instance = new CueEventSettingsVM();
            }
            if (instance != null)
            {
                instance._LastP1Value = -1;
                instance._LastP2Value = -1;
            }

            return instance;
        }

        /// <summary>
        /// Creates the panel and the editor view model and resets both selectors to their
        /// placeholder text. A zero SvID shows and hides the panel while it is fully transparent
        /// and loads nothing. Any other SvID shows the panel and loads the active project, its show
        /// and that show's cues. Exceptions are logged and not rethrown.
        /// </summary>
        public void SetupCueEventEditorPanel(AutoSurfaceDeviceIDs SvID)
        {
            try {  
                CueEventEditorPanel = CueEventSettingsPanel.Factory(this);
                SelectedProject= STR_SelectProject; 
                SelectedShow = STR_SelectShow;
                // The editor receives this instance through its MidiEditorVM property.
                _CueEventEditorVM = CueEventEditorVM.Factory();
                _CueEventEditorVM.MidiEditorVM = this;
                if (SvID == (AutoSurfaceDeviceIDs)0)
                {
                    // Opacity is restored only after Hide, so the Show and Hide pair never appears
                    // on screen.
                    CueEventEditorPanel.Opacity = 0.0;
                    CueEventEditorPanel.Show();
                    CueEventEditorPanel.Hide();
                    CueEventEditorPanel.Opacity = 1.0;
                }
                else
                {
                    CueEventEditorPanel.Show();
                    // Load Project (Title) selections
                    SelectedProject = AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectActiveName);
                    // Only null is rejected here; an empty project name still goes on to request
                    // shows and cues.
                    if (SelectedProject != null)
                    {
                        LoadShows4Project(SelectedProject);
                        // LoadShows4Project resets SelectedShow to the placeholder, so the active
                        // show name has to be read after it.
                        SelectedShow = AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ShowActiveName);
                        // An empty argument makes LoadCues4Show use the SelectedShow value set on
                        // the line above.
                        LoadCues4Show("");
                        _CueEventDefList.LoadCueEventDefs();
                    }
                }
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }

        /// <summary>
        /// Placeholder and button texts. SelectedShow is compared against the host's active show
        /// name in UpdateCues, so the placeholder never counts as the running show unless the host
        /// reports that exact text.
        /// </summary>
        private const string STR_SelectShow = "Select Show...";
        private const string STR_SelectProject = "Select Project...";
        private const string STR_CloseBtnText = "Save & Close";
        private const string STR_DeleteBtnText = "Delete All";
        private const string STR_DeleteAllEvents = "Delete All Events";
        private const string STR_DeleteAllEventsRUSure = @"Deleting all events attached to selected Cue - Are you sure?";

        private CueEventDefList _CueEventDefList;
        private CueEventViewList _CueEventViewList;
        private CueEventEditorVM _CueEventEditorVM;
        /// <summary>
        /// Position in the selected cue's EventList at which an INSERT_MODE callback inserts.
        /// Appending sets it to the list's count, and a drop sets it to the drop position.
        /// </summary>
        int _CueEventInsertionIndex;
        /// <summary>
        /// Index of the cue event being edited or deleted. AppendNewEventToListCommand stores an
        /// index into CueEventDefs in this same field.
        /// </summary>
        int _CueSelectedEventIndex;
        private ObservableCollection<CueItem> _Cues;
        private ObservableCollection<CueEventDef> _CueEventDefs;
        private ObservableCollection<CueEventViewItem> _CueEvents;
        private RelayCommand<Object> _exitCommand;
        private RelayCommand<Object> _selectedItemCommand;
        private RelayCommand<Object> _editCueEventCommand;
        private RelayCommand<Object> _appendCueEventCommand;
        private RelayCommand<Object> _deleteAllCommand;

        /// <summary>
        /// Raised only by RaiseCueUpdatedEvent, which carries the cue index in CueNumber.
        /// </summary>
        public event EventHandler<FiltersUpdatedEventArgs> CueListFiltersUpdated;
        private CueList myCueList;
        private string _SelectedProject;
        private string _SelectedShow;
        /// <summary>
        /// Index into myCueList. LoadCues sets it to 0, and the selection command sets it from the
        /// view.
        /// </summary>
        private int _SelectedCueIndex;

        public ObservableCollection<CueItem> Cues { get { return _Cues; } private set { _Cues = value; } }
        public ObservableCollection<CueEventDef> CueEventDefs { get { return _CueEventDefs; } }
        public ObservableCollection<CueEventViewItem> CueEventsList { get { return _CueEvents; } }

        private ObservableCollection<string> _shows = new ObservableCollection<string>();
        private ObservableCollection<string> _projects = new ObservableCollection<string>();
        public ObservableCollection<string> Shows { get { return _shows; } }
        public ObservableCollection<string> Projects { get { return _projects; } }

        /// <summary>
        /// Overwritten by EventEditorCallback each time a CUELIGHT_TRIGGER event is saved, and read
        /// when a new trigger is created.
        /// </summary>
        private int _LastP1Value = -1; // Set up with 'Last Parameter Value' if -1 skip setting default value from previous entries.
        private int _LastP2Value = -1; // Set up with 'Last Parameter Value' if -1 skip setting default value from previous entries.

        public CueEventSettingsPanel CueEventEditorPanel { get; set; }

        public string SelectedProject
        {
            get { return _SelectedProject; }
            // Clears the event view on every assignment, even when the value is unchanged.
            set
            {
                _CueEventViewList.Clear();
                _SelectedProject = value;
                OnPropertyChanged("SelectedProject");
            }
        }
        public string SelectedShow 
        { 
            get { return _SelectedShow; } 
            // Unlike SelectedProject, changing the show leaves the event view as it is.
            set
            {
                _SelectedShow = value;
                OnPropertyChanged("SelectedShow");
            }
        }
        public int SelectedCueIndex{get{return _SelectedCueIndex;}private set{_SelectedCueIndex = value;}}

        private bool _CanExit = true;
        private bool _CanAbort = true;
        private string _CloseButtonText;
        private string _DeleteAllButtonText;
                
        public string CloseButtonText { get { return _CloseButtonText; } set { _CloseButtonText = value; OnPropertyChanged("CloseButtonText"); } }
        public string DeleteAllButtonText { get { return _DeleteAllButtonText; } set { _DeleteAllButtonText = value; OnPropertyChanged("DeleteAllButtonText"); } }
        
        

        /// <summary>
        /// Each command is created on first access and then reused. CanDoit always returns true, so
        /// these three commands are always enabled.
        /// </summary>
        public ICommand CommandSelectedItem { get { return _selectedItemCommand ?? (_selectedItemCommand = new RelayCommand<Object>(param => CanDoit(), Param => CueSelectionChanged(Param))); } }
        public ICommand CommandEditCueEvent { get { return _editCueEventCommand ?? (_editCueEventCommand = new RelayCommand<Object>(param => CanDoit(), Param => EditCueEventCommand(Param))); } }
        public ICommand CommandAppendCueEvent { get { return _appendCueEventCommand ?? (_appendCueEventCommand = new RelayCommand<Object>(param => CanDoit(), Param => AppendNewEventToListCommand(Param))); } }
        /// <summary>
        /// Enabled only while the selected cue's event view contains at least one item.
        /// </summary>
        public ICommand CommandDeleteAll { get { return _deleteAllCommand ?? (_deleteAllCommand = new RelayCommand<Object>(param => CanDeleteAll(), param => DeleteAll())); } }
        
        /// <summary>
        /// Exit(false) sends pending edits to the host before the lists are cleared.
        /// </summary>
        public ICommand CommandExit { get { return _exitCommand ?? (_exitCommand = new RelayCommand<object>(param => CanExit(), param => Exit(false))); } }

        public event EventHandler RequestClose;

        /// <summary>
        /// Always null, because GetValidationError returns null for every property name.
        /// </summary>
        public string this[string propertyName]
        {
            get { return GetValidationError(propertyName); }
        }

        public MessageBoxWnd MsgWnd { get; set; }

        #region Load Cue List Values From Host

        /// <summary>
        /// Rebuilds Projects from the host's comma-separated list. Entries are not trimmed and
        /// empty ones are kept, so "A,,B" yields three items, one of them empty. A null or empty
        /// value leaves the list empty.
        /// </summary>
        public void LoadProjectNames()
        {
            try
            {
                this.Projects.Clear();
                String strProjects = AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectsList);
                if (!string.IsNullOrEmpty(strProjects))
                {
                    String[] strings = strProjects.Split(',');
                    foreach (string s in strings)
                        this.Projects.Add(s);
                }
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }

        /// <summary>
        /// UpdateCues reads SelectedProject and SelectedShow, so it must run before they change, or
        /// pending edits would be labelled with the new project. The cues are then cleared, the
        /// project name is sent as CmdCueListProject, and the show is reset to its placeholder.
        /// </summary>
        internal void LoadShows4Project(string ProjectName)
        {
            try
            {
                UpdateCues();
                Cues.Clear();
                AutoSurfaceDm.DM.SetStringValue(AutoSurfaceDeviceIDs.CmdCueListProject, ProjectName);
                Logger.Write("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : CmdCueListProject, project:" + ProjectName + " ");
                // This assignment also clears the event view through the SelectedProject setter.
                SelectedProject = ProjectName;
                SelectedShow = STR_SelectShow;
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }

        /// <summary>
        /// Split the same way as LoadProjectNames: entries are not trimmed, and empty entries stay
        /// in the list.
        /// </summary>
        public void LoadShowNames(String ShowsList)
        {
            try
            {
                this.Shows.Clear();
                if (!string.IsNullOrEmpty(ShowsList))
                {
                    String[] strings = ShowsList.Split(',');
                    foreach (string s in strings)
                        this.Shows.Add(s);
                }
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }


        /// <summary>
        /// Loads the host's cue string with Active status, then selects the first cue, shows its
        /// events and recomputes the colour list of every cue. When no cue is loaded, the event
        /// view stays cleared and SelectedCueIndex keeps its old value.
        /// </summary>
        public void LoadCues(String XCueList)  // From Host Only
        {
            try 
            {
                _CueEventViewList.Clear();
                    myCueList.LoadCues(XCueList, StaticCueData.CueStatus.Active);
                if (myCueList.Count > 0)
                {
                    SelectedCueIndex = 0;
                    CueItem ci = myCueList[SelectedCueIndex];
                    _CueEventViewList.LoadCueEventViewList(ci.EventList, _CueEventDefList);
                    SetEventColoursInCueList();
                }
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }

        /// <summary>
        /// Pending edits are sent first, while SelectedShow still names the old show. An empty
        /// argument reuses the current show, and any other value becomes the selected show. The
        /// request value is "project,show": for project "Tour" and show "Act2" it is "Tour,Act2".
        /// </summary>
        public void LoadCues4Show(string show = "") // Ask Host For Cues
        {
            UpdateCues();
            if (String.IsNullOrEmpty(show))
                show = SelectedShow;
            else
                SelectedShow = show;
            try
            {
                string projectName = string.Format("{0},{1}", SelectedProject, SelectedShow);
                AutoSurfaceDm.DM.SetStringValue(AutoSurfaceDeviceIDs.CmdRequestCueData, projectName);
                Logger.Write("Function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : CmdCueListProject, project,show:" + projectName + " ");
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }
        #endregion Load Cue List Values From Host

        private bool CanDoit()
        {
            return true;
        }

        /// <summary>
        /// Param must be a boxed Int32. The cast is outside any try block, so any other type throws
        /// to the command's caller.
        /// </summary>
        private void CueSelectionChanged(Object Param)
        {
            SelectedCueIndex = (Int32)Param;
            if (SelectedCueIndex < 0 || SelectedCueIndex > myCueList.Count)
                return;
            CueItem ci = myCueList[SelectedCueIndex];
            _CueEventViewList.LoadCueEventViewList(ci.EventList, _CueEventDefList);
        }

        // This function added for Button - Appends new event to end of List
        private void AppendNewEventToListCommand(Object Param)
        {
            // Param is an index into CueEventDefs, not into the cue's events. A null Param skips
            // the range checks and reuses whatever _CueSelectedEventIndex already holds.
            if (Param != null) 
            { 
                _CueSelectedEventIndex = (Int32)Param;
                if (!(SelectedCueIndex >= 0 && SelectedCueIndex < myCueList.Count) || !(_CueSelectedEventIndex >= 0 && _CueSelectedEventIndex < _CueEventDefList.Count))
                    return;
            }
            // Each cue may have only one CUELIGHT_TRIGGER. If the shown event list already
            // contains one, that item opens in EDIT_NO_DELETE_MODE and nothing is appended.
            if (_CueEventDefs[_CueSelectedEventIndex].Code == (uint)CueEventCode.CUELIGHT_TRIGGER)
            {
                CueEventViewItem LxCue;
                //Bit more involved
                LxCue = _CueEvents.FirstOrDefault(events => events.Code == (uint)CueEventCode.CUELIGHT_TRIGGER);
                if (LxCue != null)
                {
                    _CueEventEditorVM.SetupEditEventBox(LxCue, CueEventEditorVM.EditMode.EDIT_NO_DELETE_MODE);
                    return;
                }
            } 
            
            // A new trigger starts from the last saved parameter values. A value of -1 keeps the
            // definition's defaults.
            CueEventViewItem evt = new CueEventViewItem(_CueEventDefs[_CueSelectedEventIndex]);
            if (_CueEventDefs[_CueSelectedEventIndex].Code == (uint)CueEventCode.CUELIGHT_TRIGGER)
            {
                  // Use 'Last Value' if not -1.
                if (_LastP1Value >= 0) evt.P1Value = (uint)_LastP1Value;
                if (_LastP2Value >= 0) evt.P2Value = (uint)_LastP2Value;
            }
            // Using the current count as the insertion index makes the callback's Insert append to
            // the end. A null EventList gives 0, and the callback creates the list.
            _CueEventInsertionIndex = myCueList[SelectedCueIndex].EventList != null ? myCueList[SelectedCueIndex].EventList.Count : 0;
            _CueEventEditorVM.SetupEditEventBox(evt, CueEventEditorVM.EditMode.INSERT_MODE);
        }

        /// <summary>
        /// Param indexes the selected cue's EventList. The first definition whose Code matches the
        /// event supplies the editor item, and the channel and both parameters are copied from the
        /// stored event. The callback later writes the edits back to the event at the same index.
        /// </summary>
        private void EditCueEventCommand(Object Param)
        {
            _CueSelectedEventIndex = (Int32)Param;
            if (_CueSelectedEventIndex < 0 || _CueSelectedEventIndex > myCueList[SelectedCueIndex].EventList.Count)
                return;

            // Find Event Def from Selected Cue Event.
            CueEventItem evt = myCueList[SelectedCueIndex].EventList[_CueSelectedEventIndex];
            CueEventDef ced = null;
            foreach (CueEventDef c in _CueEventDefList)
            {
                if (evt.Code == c.Code)
                {
                    ced = c;
                    break;
                }
            }
            // An event whose code has no definition is logged, and no editor opens.
            if (ced == null)
            {
                Logger.Write("Could not find matching Cue Event definition for selected event in " + System.Reflection.MethodBase.GetCurrentMethod().Name + ".");
                return;
            }

            // SelectedCueIndex = index of Cue
            // _CueSelectedEventIndex = index of Cue event
            CueEventViewItem evt2 = new CueEventViewItem(ced);
            evt2.ChannelNo = evt.ChannelNo;
            // The text forms use the invariant culture, so they do not depend on the current
            // culture.
            evt2.P1Value = evt.Parameter1; evt2.P1ValueStr = evt2.P1Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
            evt2.P2Value = evt.Parameter2; evt2.P2ValueStr = evt2.P2Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
            
            _CueEventEditorVM.SetupEditEventBox(evt2, CueEventEditorVM.EditMode.EDIT_MODE);
        }


        /// <summary>
        /// Handles a drop from the definition list. The first dropped object must be a CueEventDef;
        /// a failed cast is caught and logged like any other exception. The same one-trigger rule
        /// and last-value seeding as in AppendNewEventToListCommand apply, but the insertion index
        /// comes from the drop position.
        /// </summary>
        private void OnCustomInsertEventArgs(object sender, CustomInsertEventArgs args)
        {
            try 
            {
                if (SelectedCueIndex < 0 || SelectedCueIndex >= _Cues.Count) return;
             
                CueEventDef evt = (CueEventDef)((List<object>)args.ObjectsToInsert)[0];

                // HACK - Only allow one LxCue to inserted!
                // -----------
                if (evt.Code == (uint)CueEventCode.CUELIGHT_TRIGGER)
                {
                    CueEventViewItem LxCue;
                    //Bit more involved
                    LxCue = _CueEvents.FirstOrDefault(events => events.Code == (uint)CueEventCode.CUELIGHT_TRIGGER);
                    if (LxCue != null)
                    { 
                        _CueEventEditorVM.SetupEditEventBox(LxCue, CueEventEditorVM.EditMode.EDIT_NO_DELETE_MODE);
                        return;
                    }
                }
                // ========

                CueEventViewItem evt2 = new CueEventViewItem(evt);

                if (evt.Code == (uint)CueEventCode.CUELIGHT_TRIGGER)
                {
                    if (_LastP1Value >= 0) evt2.P1Value = (uint)_LastP1Value;
                    if (_LastP2Value >= 0) evt2.P2Value = (uint)_LastP2Value;
                }

                // A drop index greater than the event count makes the later Insert throw, and
                // EventEditorCallback logs that exception.
                _CueEventInsertionIndex = args.InsertIndex;
                _CueEventEditorVM.SetupEditEventBox(evt2, CueEventEditorVM.EditMode.INSERT_MODE);
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }

        /// <summary>
        /// INSERT_MODE builds a new CueEventItem and inserts it at _CueEventInsertionIndex,
        /// creating the list if needed. EDIT_MODE overwrites the fields of the event at
        /// _CueSelectedEventIndex in place. Any other mode leaves ci null, so no cue changes and
        /// the view is not rebuilt, but trigger values are still recorded.
        /// </summary>
        public void EventEditorCallback(CueEventViewItem cueEventViewItem, CueEventEditorVM.EditMode editMode)
        {
            CueEventItem newEvent;
            CueItem ci = null;
            try
            {
                switch (editMode)
                {
                    case CueEventEditorVM.EditMode.INSERT_MODE:
                        newEvent = new CueEventItem();
                        newEvent.ChannelNo = cueEventViewItem.ChannelNo;
                        newEvent.Code = cueEventViewItem.Code;
                        newEvent.Parameter1 = cueEventViewItem.P1Value;
                        newEvent.Parameter2 = cueEventViewItem.P2Value;
                        ci = myCueList[SelectedCueIndex];
                        if (ci.EventList == null)
                            ci.EventList = new List<CueEventItem>();
                        ci.EventList.Insert(_CueEventInsertionIndex, newEvent);
                        ci.IsChanged = true;
                        break;
                    case CueEventEditorVM.EditMode.EDIT_MODE:
                        ci = myCueList[SelectedCueIndex];
                        if (ci != null)
                        {
                            newEvent = ci.EventList[_CueSelectedEventIndex];
                            if (newEvent != null)
                            {
                                newEvent.ChannelNo = cueEventViewItem.ChannelNo;
                                newEvent.Code = cueEventViewItem.Code;
                                newEvent.Parameter1 = cueEventViewItem.P1Value;
                                newEvent.Parameter2 = cueEventViewItem.P2Value;
                                ci.IsChanged = true;
                            }
                        }
                        break;
                }

                // Saved for seeding the next new trigger. The unchecked uint-to-int cast turns
                // values above int.MaxValue negative, and the >= 0 checks then treat them as
                // unset.
                if (cueEventViewItem.Code == (uint)(CueEventCode.CUELIGHT_TRIGGER))
                {
                    _LastP1Value = (int)cueEventViewItem.P1Value;
                    _LastP2Value = (int)cueEventViewItem.P2Value;
                }

                // Rebuilds the event view and the cue's colour list, then refreshes the Cues view
                // so the cue row shows the new colours.
                if (ci != null)
                {
                    _CueEventViewList.LoadCueEventViewList(ci.EventList, _CueEventDefList);
                    SetEventColoursInCue(ci);
                    CollectionViewSource.GetDefaultView(Cues).Refresh();
                }
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }

        /// <summary>
        /// Asks for confirmation in a modal box. OK empties the selected cue's events and colours,
        /// marks the cue changed and clears the view; Cancel changes nothing.
        /// </summary>
        private void DeleteAll()
        {
            if (SelectedCueIndex < 0 || SelectedCueIndex >= myCueList.Count)
                return;
            MessageBoxWnd messagBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            messagBox.MessageBoxWind(App.ScreenIndex, STR_DeleteAllEvents, STR_DeleteAllEventsRUSure, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.Warning, false);
            messagBox.ShowDialog();
            if (messagBox.Result == MessageBoxResult.OK)
            {
                if (myCueList[SelectedCueIndex].EventList != null)
                    myCueList[SelectedCueIndex].EventList.Clear();
                if (myCueList[SelectedCueIndex].ColourList != null)
                    myCueList[SelectedCueIndex].ColourList.Clear();
                myCueList[SelectedCueIndex].IsChanged = true;
                if (_CueEventViewList != null)
                    _CueEventViewList.Clear();
                CollectionViewSource.GetDefaultView(Cues).Refresh();
            }
        }

        /// <summary>
        /// Reads the event view rather than the cue's own EventList.
        /// </summary>
        private bool CanDeleteAll()
        {
            bool can = false;
            if (_CueEventViewList != null)
            {
                if (_CueEventViewList.Count > 0)
                    can = true;
            }
            return can;
        }

        /// <summary>
        /// Removes the event at _CueSelectedEventIndex from the selected cue. The index is not
        /// range-checked here, so an out-of-range value throws and is only logged. A null selected
        /// cue also throws, at the view reload, and is logged the same way.
        /// </summary>
        public void DeleteSelectedEvent()
        {
            try
            {
                CueItem ci = myCueList[SelectedCueIndex];
                if (ci != null)
                {
                    CueEventItem cei = ci.EventList[_CueSelectedEventIndex];
                    if (cei != null)
                    {
                        ci.EventList.Remove(cei);
                        ci.IsChanged = true;
                    }
                }
                _CueEventViewList.LoadCueEventViewList(ci.EventList, _CueEventDefList);
                SetEventColoursInCue(ci);
                _CueEventViewList.LoadCueEventViewList(ci.EventList, _CueEventDefList);
                CollectionViewSource.GetDefaultView(Cues).Refresh();
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
        }

        // This goes through each cue in the list and determines the distinct colours used in it's events and then
        // adds them to the ColourList for the cue..
        private void SetEventColoursInCueList()
        {
            // Iterates Cues rather than myCueList, recomputing colours for each cue.
            foreach (CueItem ci in Cues)
                SetEventColoursInCue(ci);
        }

        // This goes through the list of events in the cue and determines the distinct colours by referencing
        // the DividerColour based on ColourCode in the Cue Event Def values.
        public void SetEventColoursInCue(CueItem cue)
        {
            if (cue.ColourList == null)
            {
                cue.ColourList = new List<Color>();
            }
            else
            {
                cue.ColourList.Clear();
            }
            if (cue.EventList != null)
            {
                foreach (CueEventItem cei in cue.EventList)
                {
                    Color c = CueEventDefList.GetColourFromCode((int)cei.Code);
                    if (!cue.ColourList.Contains(c))
                    {
                        cue.ColourList.Add(c);
                    }
                }
                if (cue.ColourList != null)
                {
                    CollectionViewSource.GetDefaultView(cue.ColourList).Refresh();
                }
            }
        }
  
        /// <summary>
        /// Raises RequestClose, hides the panel, sends pending edits unless silentExit is set, then
        /// clears the cue and show lists. It sets the AutoSurfaceToolsMode state variable to None,
        /// notifies its subscribers and closes MsgWnd. The finally block clears CueList.IsChanged,
        /// so unsent edits are dropped on a silent exit or after an exception.
        /// </summary>
        public void Exit(bool silentExit = false)
        {
            try
            {
                if (RequestClose != null) RequestClose(this, new EventArgs());

                if (CueEventEditorPanel != null)
                    CueEventEditorPanel.Hide();
                if (!silentExit)
                    UpdateCues();
                Cues.Clear();
                Shows.Clear();

                if (RequestClose != null) RequestClose(this, new EventArgs());

                if (CueEventEditorPanel != null)
                {
                    CueEventEditorPanel.Hide();

                    StateVars svHide;
                    // The TryGetValue result is not checked. If the key is absent, svHide is null,
                    // and the cast and the notify call throw, which the catch logs.
                    AutoSurfaceDm.DM.SvMap.TryGetValue(AutoSurfaceDeviceIDs.AutoSurfaceToolsMode, out svHide);
                    ((StateVarsSwitch)svHide).Data = (byte)AutoSurfaceTools.AutoSurfaceToolsMode.None;
                    svHide.NotifySubscriber();
                }

                if (MsgWnd != null)
                {
                    MsgWnd.Close();

                }
            }
            catch (Exception E)
            {
                Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
            }
            finally { CueList.IsChanged = false; }
        }
        
        private void Abort()
        {

        }

        private bool CanExit()
        {
            return _CanExit;
        }

        private bool CanAbort()
        {
            return _CanAbort;
        }

        /// <summary>
        /// Wraps the cue index in FiltersUpdatedEventArgs and raises CueListFiltersUpdated only
        /// when a handler is attached.
        /// </summary>
        private void RaiseCueUpdatedEvent(int CueListIndex)
        {
            FiltersUpdatedEventArgs args = new FiltersUpdatedEventArgs();
            args.CueNumber = CueListIndex;

            if (CueListFiltersUpdated != null)
                CueListFiltersUpdated(this, args);
        }

        private string GetValidationError(string propertyName)
        {
            return null;
        }

        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Sends only when Cues is non-empty and the static CueList.IsChanged flag is set; the
        /// unbraced outer if governs the whole inner block. isRunning is true when the selected
        /// project and show match the host's active ones. The serialized cues are split into byte
        /// chunks, and each chunk is written in order to XCueListUpdateData.
        /// </summary>
        private void UpdateCues()
        {
           if  (Cues.Count > 0)
            if (CueList.IsChanged)
            {
                bool isRunning = false;
    
                try
                {
                    if (SelectedProject == (AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ProjectActiveName))
                        && SelectedShow == (AutoSurfaceDm.DM.GetStringValue(AutoSurfaceDeviceIDs.ShowActiveName)))
                        isRunning = true;

                    String cueString = myCueList.GetXCues(SelectedProject, SelectedShow, isRunning,
                        ConstStrings.RemoteCueCommand.CueListEventsUpdate, true);
                    XmlByteSplitter xmlByteSplitter = new XmlByteSplitter();
                    xmlByteSplitter.TxMessage(cueString);
                    foreach (byte[] chunk in xmlByteSplitter.MsgPartsToSend)
                    {
                        AutoSurfaceDm.DM.SetBlockValue(AutoSurfaceDeviceIDs.XCueListUpdateData, chunk);
                    }
                }
                catch (Exception E)
                {
                    Logger.Write("Unexpected exception in method: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line: " + E.GetExceptionLine() + ", message: '" + E.ToString() + "'.");
                }
                // Cleared after the catch, so a failed send still discards the pending changes.
                CueList.IsChanged = false;
            }
        }
        public delegate void Message(object sender, EventArgs e);
    }

}
