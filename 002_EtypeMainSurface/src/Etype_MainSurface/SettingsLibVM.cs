/*
 * View model behind a settings library dialog, holding one instance per library type in a static
 * array that Factory creates on first use and reuses on later calls. Construction builds the view,
 * hands itself to the shared SettingsLibCtlObj and sends a directory-listing request. The reply
 * comes back through UpdateSettingsDirectoryList, which rebuilds LibItemList, restores the
 * selection and lowers the busy indicator. The bound commands (new, recall, update, lock, edit,
 * delete, filter, exit) each build a SettingsLibCommand, turn it into XML and write it to the
 * XSettingsLibCmd state variable, most of them through SendMessage, which splits large messages
 * into parts. For FX and Dynamics libraries, four recall filter buttons in RecallButtonProperties
 * produce the filter bitmap sent with a recall and decide whether recall is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;

#region User defined namespaces

using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Utils;
using Galritra.Utils.Commands;

using MelriRa.Utils;

using LorroFen;

using SharedResources;

using SharedUserControls;

#endregion
namespace Etype_MainSurface
{
    /// <summary>
    /// The IDataErrorInfo members at the end return null for every property, so bindings that
    /// validate against this class never see an error.
    /// </summary>
    public class SettingsLibVM : ViewModelBase, IDataErrorInfo
    {
        //*************************************************************************************
        #region Type defintions
        //*************************************************************************************
        /// <summary>
        /// This class will represent the properties of one of the FX settings recall buttons
        /// </summary>
        public class MyButtonPropeties : ViewModelBase
        {
            /// <summary>
            /// Backing fields for one filter button. Each setter below raises a change notification
            /// on every assignment, even when the value is the same.
            /// </summary>
            private SolidColorBrush _Brush;
            private float _Opacity;
            private string _Text;
            private bool _IsVisible;
            private bool _IsFilterOn;


            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="colour"></param>
            internal MyButtonPropeties(Color colour)
            {
                // The brush is fixed at construction. SetRecallOptionButtonProperties therefore
                // replaces the whole button object to change its colour, rather than assigning a
                // new brush.
                Brush = new SolidColorBrush(colour);
            }

            /// <summary>
            /// Buttom brush property
            /// </summary>
            public SolidColorBrush Brush
            {
                get { return _Brush; }
                set
                {
                    _Brush = value;
                    OnPropertyChanged("Brush");
                }
            }
            /// <summary>
            /// Button opacity property
            /// </summary>
            public float Opacity
            {
                get { return _Opacity; }
                set
                {
                    _Opacity = value;
                    OnPropertyChanged("Opacity");
                }
            }
            /// <summary>
            /// Button display text
            /// </summary>
            public string Text
            {
                get { return _Text; }
                set
                {
                    _Text = value;
                    OnPropertyChanged("Text");
                }
            }
            /// <summary>
            /// Button visibility
            /// </summary>
            public bool IsVisible
            {
                get { return _IsVisible; }
                set
                {
                    _IsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
            /// <summary>
            /// Button selected or not
            /// </summary>
            public bool IsFilterOn
            {
                get { return _IsFilterOn; }
                set
                {
                    _IsFilterOn = value;
                    OnPropertyChanged("IsFilterOn");
                }
            }
        }
        /// <summary>
        /// Chosen when the edit view opens. It decides whether EditExit sends a CreateNewItem
        /// command or a RenameItem command.
        /// </summary>
        private enum EditTypes
        {
            NEW,    //  Add new item to library
            RENAME  // Modify the name of the current item
        }

        
        //*************************************************************************************
        #endregion
        //*************************************************************************************

        //*************************************************************************************
        #region Public enums and delegates
        //*************************************************************************************
        public delegate void Message(object sender, EventArgs e);
        /// <summary>
        /// FX and DYN names share the values 0 and 1 because both index the same four-slot
        /// RecallButtonProperties collection, and CurrentSettingsLibType decides which meaning
        /// applies. Slot 2 is Reverb for FX and has no name for Dynamics. All is slot 3 for both.
        /// </summary>
        public enum recallButtonIndices
        {
            FX_Modulation = 0,
            FX_Delay = 1,
            FX_Reverb = 2,
            DYN_Gate = 0,
            DYN_Compressor = 1,
            All = 3,
        }
        //*************************************************************************************
        #endregion
        //*************************************************************************************

        private static SettingsLibVM[] _Instances = new SettingsLibVM[SettingsLibManager.NUMBER_OF_LIBRARIES];

        //******************************************************************
        #region Local Constants
        //******************************************************************

        // For settings library GUI
        private const string STR_ItemName = "Settings Item Name";
        private const string STR_Name = "Enter Name";
        private const string STR_ItemDescription = "Settings Item Description";
        private const string STR_Description = "Description";
        private const string STR_NoDescription = "<none>";
        private const string STR_Dynamics = "DYNAMICS";
        private const string STR_EQ = "EQ";
        private const string STR_FX = "FX";
        private const string STR_GEQ = "GEQ";
        private const string STR_Save = "Save";
        private const string STR_Back = "Back";
        private const string STR_EditItem = "(Edit Item)";
        private const string STR_NewItem = "(New Item)";
        private const string STR_DeletingItem = "Deleting Item";
        /// <summary>
        /// Format string for the delete prompt; DeleteItem fills {0} with the selected item's name.
        /// </summary>
        private const string STR_DeletingAreYouSure = "Deleting '{0}' - are you sure?";
        // Strings for recall option buttons for FX and Dynamics
        private const string STR_FXModulationButton = "Modul-\n   ation";
        private const string STR_FXDelayButton = "Delay";
        private const string STR_FXReverbButton = "Reverb";

        private const string STR_DYNGateButton = "Gate";
        private const string STR_DYNCompressionButton = "Comp-\n ression";
        private const string STR_All = "All";

        /// <summary>
        /// Points at one of the two caption arrays below. The constructor assigns it only for
        /// Dynamics and MultiFxItem, so it stays null for other types, and ResetRecallButtons,
        /// which reads it, is only called for those two types.
        /// </summary>
        private string[] _ButtonText;
        
        /// <summary>
        /// Both arrays have four entries, indexed by recallButtonIndices. The null in slot 2 of the
        /// Dynamics array makes ResetRecallButtons hide that button and leave its text null.
        /// </summary>
        private string[] _FxRecallFilterButtonText = { STR_FXModulationButton, STR_FXDelayButton, STR_FXReverbButton, STR_All };
        private string[] _DynRecallFilterButtonText = { STR_DYNGateButton, STR_DYNCompressionButton, null, STR_All };

        //******************************************************************
        #endregion
        //******************************************************************

        //******************************************************************
        #region Private Variables
        //******************************************************************

        private bool _SetRecallOptionExtension;
        /// <summary>
        /// Buffers for the edit view. EditName and EditDescription are bound to the edit view and
        /// are only sent to the device when EditExit runs.
        /// </summary>
        private string _EditTypeString;
        private string _EditName;
        private string _EditDescription;
        // These 2 are set from the settings library view code behind, and ultimately used in 
        // that code to specify the position of where the view is to display on the page.
        private SettingsLibView _myView = null;
        /// <summary>
        /// Shared control object from SettingsLibCtlObj.GetReference. Every outgoing command in
        /// this class is written to its XSettingsLibCmd string value.
        /// </summary>
        private SettingsLibCtlObj _mySettingsControlObj;
        /// <summary>
        /// Offsets start at zero and are only changed through MyOffsetX and MyOffsetY.
        /// </summary>
        private int _MyOffsetX = 0;
        private int _MyOffsetY = 0;
        /// <summary>
        /// Public backing field of BusyFlag. Writing it directly bypasses the change notification
        /// that the property raises.
        /// </summary>
        public Visibility _BusyFlag;
        private bool _BusyFlagSwitch = false;

        /// <summary>
        /// Caption of the edit-view exit button. It is set to Save or Back and does not affect what
        /// EditExit does.
        /// </summary>
        private string _EditExitBtnText;
        private string _SettingsLibType;
        private SettingsLibItem.Types _CurrentSettingsLibType;
        
        #region Data binding variables
        //
        // Data binding variables
        //
        private ObservableCollection<LibItem> _libList = new ObservableCollection<LibItem>();
        /// <summary>
        /// Start state: the list view is shown, the edit view is hidden, and the recall filter
        /// buttons stay hidden until SetRecallOptionExtension is set to true.
        /// </summary>
        private Visibility _ListModeVisibility = System.Windows.Visibility.Visible;
        private Visibility _EditModeVisibility = System.Windows.Visibility.Collapsed;
        private Visibility _RecallFilterVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// CanRecall combines this flag with a valid selection. SetUpOnDisplayInstance sets it to
        /// true, and SetRecallButtonVisibility recomputes it for FX and Dynamics.
        /// </summary>
        private bool _CanRecall;
        /// <summary>
        /// These two flags are read by CanEditExit and CanMainExit. No code in this class assigns
        /// them after initialisation, so both exit commands stay enabled.
        /// </summary>
        private bool _CanEditExit = true;
        private bool _CanMainExit = true;
        #endregion
        //******************************************************************
        #endregion
        //******************************************************************

        //******************************************************************
        #region Private Properties
        //******************************************************************
        
        //******************************************************************
        #region MVVM properties for display
        //******************************************************************

        //******************************************************************
        // Select Item index and Name
        //******************************************************************
        // This is the currently selected item adjusted for any filtering
        private int SelectedItemIndex { get; set; }
        // This is the LibItem that has been selected
        private LibItem SelectedItem { get; set; }

        // Whether the edit view is creating a new item or renaming the current one
        private EditTypes CurrentEditType { get; set; }

        /// <summary>
        /// This lock is static, so it is shared by every instance in _Instances. Busy-flag writes
        /// from the UI thread and from the BrieflyShowBusy background task, across all library
        /// types, are serialised on it.
        /// </summary>
        private static object _lockBusy = new object();
        /// <summary>
        /// Bound by the view to show or hide the busy indicator. Only BusyFlagSwitch assigns it.
        /// </summary>
        public Visibility BusyFlag
        {
            get { return _BusyFlag; }
            private set
            {
                _BusyFlag = value;
                OnPropertyChanged("BusyFlag");
            }
        }
        /// <summary>
        /// Write-only switch. true maps to Visible and false to Collapsed. The field write and the
        /// BusyFlag update happen together under _lockBusy.
        /// </summary>
        private bool BusyFlagSwitch
        {
            set
            {
                lock (_lockBusy)
                {
                    _BusyFlagSwitch = value;
                    BusyFlag = (value == true) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        //******************************************************************
        #endregion
        //******************************************************************
        
        #region COMMANDS ARE SET IN MESSAGE HANDLING CODE

        #region "New" button command

        private RelayCommand<object> _newCommand;
        /// <summary>
        /// Each command below is created on the first read of its property and then cached in its
        /// field, so the view always binds the same instance.
        /// </summary>
        public ICommand CommandNew
        {
            // CanNew always returns true, so New is never disabled.
            get { return _newCommand ?? (_newCommand = new RelayCommand<object>(param => CanNew(), Param => CreateNewItem())); }
        }

        #endregion

        #region "Recall" button command

        /// <summary>
        /// Recall is enabled only when CanRecall sees a selection and the current filter state
        /// allows recall.
        /// </summary>
        private RelayCommand<object> _recallCommand;
        public ICommand CommandRecall
        {
            get { return _recallCommand ?? (_recallCommand = new RelayCommand<object>(param => CanRecall(), Param => RecallItem())); }
        }

        #endregion

        #region "Update" button command

        /// <summary>
        /// Update overwrites the selected item. It is disabled when nothing is selected or the item
        /// is locked.
        /// </summary>
        private RelayCommand<object> _updateCommand;
        public ICommand CommandUpdate
        {
            get { return _updateCommand ?? (_updateCommand = new RelayCommand<object>(param => CanUpdate(), Param => UpdateItem())); }
        }

        #endregion

        #region "Lock" button command

        /// <summary>
        /// The command parameter must be a boxed int holding an item Number, not a list index,
        /// because ToggleItemLock casts it and looks the item up by Number.
        /// </summary>
        private RelayCommand<object> _changeLockCommand;

        public ICommand CommandChangeLock
        {
            get { return _changeLockCommand ?? (_changeLockCommand = new RelayCommand<object>(param => CanDoit(), Param => ToggleItemLock(Param))); }
        }
        #endregion

        #region "Edit" button command

        /// <summary>
        /// Edit opens the rename view. It uses the same enabling rule as Update and Delete: a
        /// selection that is in range and not locked.
        /// </summary>
        private RelayCommand<object> _editCommand;

        public ICommand CommandEdit
        {
            get { return _editCommand ?? (_editCommand = new RelayCommand<object>(param => CanEdit(), Param => EditItem())); }
        }

        #endregion

        #region "Delete" button command

        /// <summary>
        /// Delete asks for confirmation before anything is sent.
        /// </summary>
        private RelayCommand<object> _deleteCommand;

        public ICommand CommandDelete
        {
            get { return _deleteCommand ?? (_deleteCommand = new RelayCommand<object>(param => CanDelete(), Param => DeleteItem())); }
        }

        #endregion

        #region "Select Item"

        /// <summary>
        /// The parameter must be a boxed int holding the list position; ItemSelectionChanged casts
        /// it directly.
        /// </summary>
        private RelayCommand<object> _selectedItemCommand;

        public ICommand CommandSelectedItem
        {
            get { return _selectedItemCommand ?? (_selectedItemCommand = new RelayCommand<object>(param => CanDoit(), Param => ItemSelectionChanged(Param))); }
        }

        #endregion 

        #region "Exit Command"

        private RelayCommand<object> _exitMainCommand;
        /// <summary>
        /// The main exit command passes false to MainExit, whose body hides the view and does not
        /// read the flag.
        /// </summary>
        public ICommand CommandMainExit
        {
            get { return _exitMainCommand ?? (_exitMainCommand = new RelayCommand<object>(param => CanMainExit(), param => MainExit(false))); }
        }

        private RelayCommand<object> _exitEditCommand;
       /// <summary>
       /// Leaving the edit view may send a create or rename command before the list view comes
       /// back; see EditExit.
       /// </summary>
       public ICommand CommandEditExit
        {
            get { return _exitEditCommand ?? (_exitEditCommand = new RelayCommand<object>(param => CanEditExit(), param => EditExit())); }
        }

        #endregion

        #region "Recall Filter"

        private RelayCommand<object> _recallFilterCommand;
        /// <summary>
        /// The parameter is a filter button index (0 to 3). SetRecallFilter parses it from its
        /// ToString text, so a string or an int both work.
        /// </summary>
        public ICommand CommandRecallFilter
        {
            get { return _recallFilterCommand ?? (_recallFilterCommand = new RelayCommand<object>(param => CanFilter(), param => SetRecallFilter(param))); }
        }

        #endregion

        #endregion

        //******************************************************************
        #region IDataErrorInfo members
        //******************************************************************
        /// <summary>
        /// Interface implementation required by the ValidationRule objects in the VM for this view.
        /// </summary>
        public string this[string propertyName]
        {
            // GetValidationError returns null for every property name, which bindings read as no
            // error.
            get { return GetValidationError(propertyName); }
        }
        #endregion 
        //******************************************************************
        #endregion
        //******************************************************************

        //******************************************************************
        #region Construction and Set up
        //******************************************************************
        public static SettingsLibVM Factory(DeviceManager DM, SettingsLibItem.Types SettingsType)
        {
            // The enum value is used directly as the array index, so every SettingsLibItem.Types
            // value passed here must be below SettingsLibManager.NUMBER_OF_LIBRARIES.
            int typeIndex = (int)SettingsType;

            // Only the first request for a type builds an instance. Later calls for that type
            // return the same object after SetUpOnDisplayInstance refreshes it.
            if (_Instances[(int)typeIndex] == null)
            {
                _Instances[(int)typeIndex] = new SettingsLibVM(SettingsType);

                // If the first call passes a null DM, MyDM stays null until a later call supplies
                // one. Until then RecallItem and UpdateItem fail when they read the mapping
                // object, and they log the exception.
                if (DM != null)
                    _Instances[(int)typeIndex].MyDM = DM;

                // The constructor never sets _CurrentSettingsLibType, so this setter compares
                // against the enum's default value. For any other type it sends another directory
                // request and clears the list. In every case it sets the library caption and the
                // recall extension.
                _Instances[(int)typeIndex].CurrentSettingsLibType = SettingsType;
            }
            // Runs on every Factory call, whether the instance is new or reused.
            _Instances[(int)typeIndex].SetUpOnDisplayInstance(DM);

            return _Instances[(int)typeIndex];
        }

        private SettingsLibVM(SettingsLibItem.Types SettingsType)
        {
            // Only Dynamics and MultiFxItem get recall filter buttons. For other types
            // RecallButtonProperties stays null, so code that indexes it must only run for these
            // two types.
            if ((SettingsType == SettingsLibItem.Types.Dynamics) || (SettingsType == SettingsLibItem.Types.MultiFxItem))
            {
                _ButtonText = (SettingsType == SettingsLibItem.Types.Dynamics) ? _DynRecallFilterButtonText : _FxRecallFilterButtonText;
                RecallButtonProperties = new ObservableCollection<MyButtonPropeties>();
            }

            // The view is built around this instance; ShowSettingsDialog and MainExit later show
            // and hide it.
            _myView = SettingsLibView.Factory(this, SettingsType);
            // -1 means nothing is selected. CanRecall, CanUpdate, CanEdit, CanDelete and CanFilter
            // all require a value of 0 or more.
            SelectedItemIndex = -1; // Initialise as nothing to select
            _mySettingsControlObj = SettingsLibCtlObj.GetReference;
            // Hands this instance and its library type to the shared control object.
            _mySettingsControlObj.SetViewModel(this, SettingsType);

            // The busy indicator stays up until UpdateSettingsDirectoryList lowers it when the
            // listing arrives.
            BusyFlagSwitch = true;

            // The bool result is ignored; on failure the only trace is the logged exception.
            RequestSettingsDirectory(SettingsType);

        }

        //
        // Called just prior to the window displayed.... this will set up local variables required by logic according
        // to what is required, and this is required because the various singleton instances of this VM may otherwise
        // hold the wrong settings.
        // 
        private void SetUpOnDisplayInstance(DeviceManager DM)
        {
            // A null DM keeps the previously stored device manager.
            if (DM != null)
                MyDM = DM;

            // Recall is allowed by default each time the dialog is prepared. For FX and Dynamics,
            // ResetRecallButtons below then recomputes it from the filters, which are all off
            // after the reset.
            _CanRecall = true;

            if ((CurrentSettingsLibType == SettingsLibItem.Types.Dynamics) || (CurrentSettingsLibType == SettingsLibItem.Types.MultiFxItem))
                ResetRecallButtons();

        }

        //  
        //      Show the settings library dialog window
        //      Force display of FX/DYN recall filters if this is an FX channel
        //
        public void ShowSettingsDialog()
        {
            // For Dynamics, the filter buttons are shown only on input channels. The caller must
            // set CurrentChannelType before calling this; for example, an output channel collapses
            // the buttons.
            if (CurrentSettingsLibType == SettingsLibItem.Types.Dynamics)
                SetRecallOptionExtension = (CurrentChannelType == SettingsLibManager.ChannelType.InputChannel) ? true : false;

            // Shows the view cached by the constructor; the same view is reused on every display.
            if (_myView != null)
                _myView.Show();
        }
        #endregion

        //******************************************************************
        #region Public handlers and properties
        //******************************************************************

        //******************************************************************
        #region Library Directory Update
        //******************************************************************

        public ObservableCollection<LibItem> LibItemList
        {
            get
            {
                return _libList;
            }
            set
            {
                // Assigning the same collection instance is ignored. A different instance replaces
                // the field without raising a property-change notification.
                if (_libList != value)
                {
                    _libList = value;
                }
            }
        }


        //
        //  Handle the UpdateLibraryList message, we need to update our local list that is bound to Library View
        //  (keeping the current selection)
        //
        internal void UpdateSettingsDirectoryList (XElement xLibItemList)
        {
            int index;
            string name;
            string description;
            bool locked;
            // -1 stands for "no item was marked selected before the refresh".
            int selectedIndex = -1;

            IEnumerable<XElement> libItems;

            // We firstly need to know which item is selected so we can re-instate the selection in our list
            // (since we are about to clear the list and re-populate). 
            foreach (LibItem item in LibItemList)
            {
                if (item.IsSelected)
                {
                    selectedIndex = item.Number;
                    break;
                }
            }

            // Clearing and refilling the existing collection, rather than replacing it, keeps the
            // view bound to the same instance.
            LibItemList.Clear();

            libItems = xLibItemList.Elements();
            foreach (var element in libItems)
            {
                // Reads the item number, name, description and lock state from one directory
                // element.
                SettingsLibDirectory.GetListItemFromXML(element, out index, out name, out description, out locked);
                // In the condition below, the item whose Number matches the remembered one is
                // marked selected. If nothing was marked before, the first element added (while
                // the list is still empty) is marked instead. Example: remembered number 7 with a
                // new list 3, 7, 9 marks item 7. No remembered number marks item 3. If number 7 is
                // no longer in the list, nothing is marked.
                LibItem item = new LibItem() { Number = index, Name = name, Description = description, LockedFlag = locked };
                // If this item has the index we have been tracking, then mark it as selected also
                if ((item.Number == selectedIndex) || ((selectedIndex == -1) && (LibItemList.Count == 0)))
                    item.IsSelected = true;
                LibItemList.Add(item);
            }

            // SelectedItem is matched by Number against the new objects. A null SelectedItem
            // compares its Number as null, which matches nothing, so it stays null. Example: old
            // selection number 7, new list 3, 5, 7 gives SelectedItemIndex 2.
            SelectedItem = LibItemList.FirstOrDefault(x => x.Number == SelectedItem?.Number);
            SelectedItemIndex = (SelectedItem != null) ? LibItemList.IndexOf(SelectedItem) : -1;

            // The filter buttons are not reset here, so the recall permission is recomputed from
            // the filters the user already set.
            SetRecallButtonVisibility();
            
            // This is the point that lowers the busy flag raised by directory, delete, lock and
            // edit requests.
            BusyFlagSwitch = false;
        }

        #endregion

        #region Various properties
        //
        //      CurrentSettingsLibType
        //      
        //      Handle switch of current settings type.
        //
        private SettingsLibManager.ChannelType _currentChannelType = SettingsLibManager.ChannelType.InputChannel;

        // Current channel type - this defines the context in which we are editing, which will tell us if an 
        // 'extended recall' is required.
        public SettingsLibManager.ChannelType CurrentChannelType
        {
            // Plain getter and setter with no notification; only the methods that read it later
            // use the new value.
            get { return _currentChannelType; }
            set { _currentChannelType = value; }
        }

        /// <summary>
        /// Commands send this number plus one; for input and front-output channels, RecallItem and
        /// UpdateItem map it first.
        /// </summary>
        public int CurrentChannelNo { get; set; } // The current channel number

        // Current settings library type (e.g. EQ/Dynamics/etc) - used in the code behind of the settings library
        //  window to select the EQ editor, GEQ editor, Dyanmics editor, FX editor. It needs to be right when
        //  the settings window is invoked, and this is done my pre-setting it from the calling channel code.
        private SettingsLibItem.Types CurrentSettingsLibType
        {
            // The field holds the enum's default until Factory assigns the real type.
            get
            {
                return _CurrentSettingsLibType;
            }
            set
            {
                // Only a real change of type asks for a new listing and empties the shown list.
                // The reply then refills the list through UpdateSettingsDirectoryList.
                if (value != _CurrentSettingsLibType)
                {
                    _CurrentSettingsLibType = value;
                    RequestSettingsDirectory(CurrentSettingsLibType);
                    _libList.Clear();   // Clear the current displayed list.
                }
                // Runs even when the type is unchanged, so re-assigning the same type refreshes
                // the caption and the recall extension. For Dynamics the result depends on
                // CurrentChannelType at that moment. A type outside these four cases leaves both
                // unchanged.
                switch (value)
                {
                    case SettingsLibItem.Types.AudioItemEq:
                        SetRecallOptionExtension = false;
                        SettingsLibType = STR_EQ;
                        break;
                    case SettingsLibItem.Types.Dynamics:
                        SetRecallOptionExtension = (CurrentChannelType == SettingsLibManager.ChannelType.InputChannel) ? true : false;
                        SettingsLibType = STR_Dynamics;
                        break;
                    case SettingsLibItem.Types.MultiFxItem:
                        SetRecallOptionExtension = true;
                        SettingsLibType = STR_FX;
                        break;
                    case SettingsLibItem.Types.GRAPHIC_EQUALIZER:
                        SetRecallOptionExtension = false;
                        SettingsLibType = STR_GEQ;
                        break;
                }
            }
        }

        /// <summary>
        /// Four entries indexed by recallButtonIndices, rebuilt by ResetRecallButtons. Null for
        /// library types other than FX and Dynamics.
        /// </summary>
        public ObservableCollection<MyButtonPropeties> RecallButtonProperties { get; private set; }

        /// <summary>
        /// Cast to MainSurfaceDm by RecallItem and UpdateItem to reach the input/output mapping.
        /// </summary>
        public DeviceManager MyDM { get; private set; }

        //******************************************************************
        #region Mode Dependent Display vis/collapsed
        //******************************************************************

        //
        //  Toggle the visibility flags to swap between the 'list' view and the 'edit' view
        //
        private bool SetEditMode
        {
            // true shows the edit view and sets the title from CurrentEditType, so callers must
            // set CurrentEditType first. false only swaps the visibilities back.
            set
            {
                if (value)
                {
                    ListModeVisibility = System.Windows.Visibility.Collapsed;
                    EditModeVisibility = System.Windows.Visibility.Visible;
                    // Update the edit title
                    EditTypeString = (CurrentEditType == EditTypes.NEW) ? STR_NewItem : STR_EditItem;
                }
                else
                {
                    ListModeVisibility = System.Windows.Visibility.Visible;
                    EditModeVisibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Writing this also shows or collapses the filter button area. For Dynamics,
        /// SetRecallButtonVisibility reads it to decide whether the filters limit recall.
        /// </summary>
        private bool SetRecallOptionExtension
        {
            get { return _SetRecallOptionExtension; }
            set 
            {
                _SetRecallOptionExtension = value;
                // Hide the select region if its not required.
                if (_SetRecallOptionExtension == true)
                    RecallOptionButtonsVisibility = System.Windows.Visibility.Visible;
                else
                    RecallOptionButtonsVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        #endregion

        #region Data-bounded properties
        //
        // Data bound properties
        //
        //********************************************************************

        public string EditTypeString
        {
            // Title of the edit view, chosen by SetEditMode: (New Item) or (Edit Item).
            get { return _EditTypeString; }
            private set
            {
                _EditTypeString = value;
                OnPropertyChanged("EditTypeString");
            }
        }
        /// <summary>
        /// ListModeVisibility and EditModeVisibility are always set as opposite values by
        /// SetEditMode.
        /// </summary>
        public Visibility ListModeVisibility
        {
            get
            {
                return _ListModeVisibility;
            }
            private set
            {
                _ListModeVisibility = value;
                OnPropertyChanged("ListModeVisibility");
            }
        }
        public Visibility EditModeVisibility
        {
            get
            {
                return _EditModeVisibility;
            }
            private set
            {
                _EditModeVisibility = value;
                OnPropertyChanged("EditModeVisibility");
            }
        }

        /// <summary>
        /// Used for recalling FX/dynamics settings
        /// </summary>
        public Visibility RecallOptionButtonsVisibility
        {
            // Driven only by SetRecallOptionExtension.
            get { return _RecallFilterVisibility; }
            private set
            {
                _RecallFilterVisibility = value;
                OnPropertyChanged("RecallOptionButtonsVisibility");
            }
        }

        /// <summary>
        /// Bound to the edit view. EditExit cuts it to 30 characters before sending.
        /// </summary>
        public string EditName
        {
            get { return _EditName; }
            set
            {
                _EditName = value;
                OnPropertyChanged("EditName");
            }
        }

        /// <summary>
        /// Bound to the edit view. EditExit cuts it to 180 characters before sending.
        /// </summary>
        public string EditDescription
        {
            get { return _EditDescription; }
            set
            {
                _EditDescription = value;
                OnPropertyChanged("EditDescription");
            }
        }

        /// <summary>
        /// Horizontal offset of the view
        /// </summary>
        public int MyOffsetX
        {
            get
            {
                return _MyOffsetX;
            }
            set
            {
                _MyOffsetX = value;
                OnPropertyChanged("MyOffsetX");
            }
        }
        /// <summary>
        /// Vertical offset of the view (FX and Dyn windows have different vertical offsets)
        /// </summary>
        public int MyOffsetY
        {
            get
            {
                return _MyOffsetY;
            }
            set
            {
                _MyOffsetY = value;
                OnPropertyChanged("MyOffsetY");
            }
        }

        /// <summary>
        /// Only a caption. CreateNewItem sets Save and EditItem sets Back; EditExit acts on
        /// CurrentEditType, not on this text.
        /// </summary>
        public string EditExitBtnText
        {
            get { return _EditExitBtnText; }
            set
            {
                _EditExitBtnText = value;
                OnPropertyChanged("EditExitBtnText");
            }
        }
        /// <summary>
        /// Caption for the library type, set by the CurrentSettingsLibType setter to one of the EQ,
        /// DYNAMICS, FX or GEQ constants.
        /// </summary>
        public string SettingsLibType
        {
            get { return _SettingsLibType; }
            set
            {
                _SettingsLibType = value;
                OnPropertyChanged("SettingsLibType");
            }
        }
        #endregion

        #endregion
        //******************************************************************
        #endregion
        //******************************************************************

        //******************************************************************
        #region Private handlers and properties
        //******************************************************************

        //******************************************************************
        #region SettingsLib Directory Update
        //******************************************************************
        
        //
        //      RequestSettingsDirectory
        //   
        //      Send message to idsp informing that we need an update of the settings library, or NEW
        //      and wait for it (MessageHandlers will update the settings when they receive it).
        //
        //
        private bool RequestSettingsDirectory(SettingsLibItem.Types type)
        {
            // Returns true only when the request is built and sent without an exception.
            bool success = false;
            try
            {
                // A listing request needs only the command type, the direction and the library
                // type; no item or channel is involved.
                SettingsLibCommand lib = new SettingsLibCommand() { CommandType = SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING, CommandDirection = SettingsLibCommand.Direction.REQUEST, SettingsType = type };
                // The busy flag goes up before the send. If building or sending throws, it stays
                // visible, because only UpdateSettingsDirectoryList lowers it.
                BusyFlagSwitch = true;
                XElement xCommand = lib.GenerateXmlCommand();
                SendMessage(xCommand.ToString());

                success = true;
            }
            catch (Exception ex)
            {
                // Every catch block in this class logs the method name, the line found by
                // ExceptionHelper and the full exception text, then carries on without rethrowing.
                String message = String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString());
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
            }

            return success;
        }
        #endregion

        #region Edit/Create Operations
        //
        //  Handle user request to create a new library item.
        //
        private void CreateNewItem()
        {
            // Display our dialog after setting up the 'new' mode characteristics
            EditName = string.Empty;
            // Both buffers start empty for a new item. CurrentEditType is set before SetEditMode
            // so the title reads (New Item).
            EditDescription = string.Empty;
            CurrentEditType = EditTypes.NEW;
            SetEditMode = true;
            // Indicate desired approach for exiting
            EditExitBtnText = STR_Save;
        }

        //
        private bool CanNew()
        {
            // New needs no selection.
            return true;    // Always possible
        }

        //******************************************************************
        #endregion

        //******************************************************************
        #region Recall/Update

        //
        //  Due to message handling this will trigger a device update (probably) (ISS), and so we need to take no other action here.
        //
        private void RecallItem()
        {
            // The exception handler catches a missing device manager, a missing selection or a
            // mapping failure, and logs it.
            try
            {
                // Channel types other than input and front output send CurrentChannelNo without
                // mapping.
                int channelNo = CurrentChannelNo;

                // MyDM must be a MainSurfaceDm; any other type makes the cast throw, and the catch
                // below logs it.
                InputOutputMappingObj mappingObj = ((MainSurfaceDm)MyDM).I_O_MappingObj;

                // Find out the ISp channel index for input and output channel types

                if (CurrentChannelType == SettingsLibManager.ChannelType.InputChannel)
                    channelNo = mappingObj.getMappedInputIndex((ushort)CurrentChannelNo);
                else if (CurrentChannelType == SettingsLibManager.ChannelType.FRONT_OUTPUT)
                    channelNo = mappingObj.getOutputIndex((ushort)CurrentChannelNo);
                // else Mate we just send the CurrentChannelNo out and hope for the best!

                SettingsLibCommand lib = new SettingsLibCommand()
                {
                    CommandType = SettingsLibCommand.SettingsCommand.RecallItem,
                    ItemNumber = SelectedItem.Number,
                    ChannelNumber = channelNo + 1,
                    ChannelType = CurrentChannelType,
                    SettingsType = CurrentSettingsLibType,
                    RecallFilter = RecallOptionsBitmap,
                    CommandDirection = SettingsLibCommand.Direction.REQUEST
                };
                // No directory reply follows a recall, so the busy indicator is shown briefly on a
                // timer and is not left to UpdateSettingsDirectoryList. Example: a mapped input
                // index of 4 is sent as channel 5, with the filter bitmap from
                // RecallOptionsBitmap.
                BrieflyShowBusy();
                XElement xCommand = lib.GenerateXmlCommand();
                // SendMessage may split the XML into several parts.
                SendMessage(xCommand.ToString());
            }
            catch (Exception ex)
            {
                String message = String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString());
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
            }
        }

        /// <summary>
        /// Needs both the filter-derived permission and a selection; either one missing disables
        /// Recall.
        /// </summary>
        private bool CanRecall()
        {
            return ((_CanRecall && (SelectedItemIndex >= 0)) ? true : false);
        }


        /// <summary>
        /// Same channel mapping and plus-one numbering as RecallItem, but it sends OverWriteItem
        /// and no recall filter.
        /// </summary>
        private void UpdateItem()
        {
            try
            {
                int channelNo = CurrentChannelNo;

                InputOutputMappingObj mappingObj = ((MainSurfaceDm)MyDM).I_O_MappingObj;

                // Find out the ISp channel index for input and output channel types

                if (CurrentChannelType == SettingsLibManager.ChannelType.InputChannel)
                    channelNo = mappingObj.getMappedInputIndex((ushort)CurrentChannelNo);
                else if (CurrentChannelType == SettingsLibManager.ChannelType.FRONT_OUTPUT)
                    channelNo = mappingObj.getOutputIndex((ushort)CurrentChannelNo);
                // else Mate we just send the CurrentChannelNo out and hope for the best!


                SettingsLibCommand lib = new SettingsLibCommand()
                {
                    CommandType = SettingsLibCommand.SettingsCommand.OverWriteItem,
                    ItemNumber = SelectedItem.Number,
                    ChannelNumber = channelNo + 1,
                    ChannelType = CurrentChannelType,
                    SettingsType = CurrentSettingsLibType,
                    CommandDirection = SettingsLibCommand.Direction.REQUEST
                };
                // Like RecallItem, it relies on the short timed busy display rather than a
                // directory reply.
                BrieflyShowBusy();
                XElement xCommand = lib.GenerateXmlCommand();
                SendMessage(xCommand.ToString());
            }
            catch (Exception ex)
            {
                String message = String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString());
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
            }
        }

        private bool CanUpdate()
        {
            // The bounds check stops the indexer below from throwing when the index is stale;
            // locked items cannot be overwritten.
            return (((SelectedItemIndex >= 0) && (SelectedItemIndex < LibItemList.Count) && (LibItemList[SelectedItemIndex].LockedFlag == false)) ? true : false);
        }
        #endregion

        #region Rename


        /// <summary>
        /// Without a selection, nothing happens and the list view stays.
        /// </summary>
        private void EditItem()
        {
            if (SelectedItem != null)
            {
                EditName = SelectedItem.Name;
                EditDescription = SelectedItem.Description;
                // RENAME must be set before SetEditMode so the title reads (Edit Item) and
                // EditExit sends a rename.
                CurrentEditType = EditTypes.RENAME;
                SetEditMode = true;
                // Indicate desired approach for exiting
                EditExitBtnText = STR_Back;
            }
        }

        private bool CanEdit()
        {
            // Same rule as CanUpdate and CanDelete: a selection that is in range and not locked.
            return (((SelectedItemIndex >= 0) && (SelectedItemIndex < LibItemList.Count) && (LibItemList[SelectedItemIndex].LockedFlag == false)) ? true : false);
        }
        #endregion

        #region Delete
        private void DeleteItem()
        {
            try
            {
                MessageBoxWnd promptBox;
                // SelectedItem must not be null here; a null throws, and the catch logs it before
                // any prompt appears.
                String message = String.Format(STR_DeletingAreYouSure, SelectedItem.Name);

                promptBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                // The prompt offers OK and Cancel.
                promptBox.MessageBoxWind(App.ScreenIndex, STR_DeletingItem, message, MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.Normal, false);
                // ShowDialog blocks until the user answers.
                promptBox.ShowDialog();

                // Cancel, or closing the prompt, sends nothing.
                if (promptBox.Result == MessageBoxResult.OK)
                {
                    SettingsLibCommand lib = new SettingsLibCommand() { CommandType = SettingsLibCommand.SettingsCommand.DeleteItem, ItemNumber = SelectedItem.Number, SettingsType = CurrentSettingsLibType,  CommandDirection = SettingsLibCommand.Direction.REQUEST  };
                    // The busy flag stays up until the updated directory listing arrives.
                    BusyFlagSwitch = true;
                    XElement xCommand = lib.GenerateXmlCommand();
                    // The delete command is written straight to the state variable in one piece,
                    // not through SendMessage's splitting.
                    _mySettingsControlObj.SetStringValue(StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, xCommand.ToString());
                }
            }
            catch (Exception ex)
            {
                String message = String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString());
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
            }
        }

        public bool CanDelete()
        {
            // Public, unlike the other Can methods, but with the same rule: a selection that is in
            // range and not locked.
            return ((SelectedItemIndex >= 0) && (SelectedItemIndex < LibItemList.Count) && (LibItemList[SelectedItemIndex].LockedFlag == false)) ? true : false;
        }

        #endregion

        #region Handle recall filter settings

        //
        //  Toggle the requested recall filter button. Selecting an individual filter clears 'All',
        //  and selecting 'All' clears the individual filters.
        //
        private void SetRecallFilter(object param)
        {
            // A null parameter changes nothing, not even the recall permission.
            if (param != null)
            {
                int index;

                // Text that does not parse as an integer skips the toggle, but the recall
                // permission is still recomputed at the end. A parsed index must be 0 to 3, or
                // indexing RecallButtonProperties throws.
                if (int.TryParse(param.ToString(), out index))
                {
                    // Flips the pressed button between on and off.
                    SetRecallOptionButtonProperties(index, !RecallButtonProperties[index].IsFilterOn);

                    // Turning on an individual filter switches All off.
                    if ((index != (int)recallButtonIndices.All) && (RecallButtonProperties[index].IsFilterOn == true))
                        SetRecallOptionButtonProperties((int)recallButtonIndices.All, false);

                    // With All on, every individual filter for the current type is switched off.
                    // Example FX: Delay is on and the user presses 3; All turns on, then
                    // Modulation, Delay and Reverb are set off, so the bitmap becomes 0x20.
                    if (RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn == true)
                    {
                        switch (CurrentSettingsLibType)
                        {
                            case SettingsLibItem.Types.MultiFxItem:
                                SetRecallOptionButtonProperties((int)recallButtonIndices.FX_Modulation, false);
                                SetRecallOptionButtonProperties((int)recallButtonIndices.FX_Delay, false);
                                SetRecallOptionButtonProperties((int)recallButtonIndices.FX_Reverb, false);
                                break;
                            case SettingsLibItem.Types.Dynamics:
                                SetRecallOptionButtonProperties((int)recallButtonIndices.DYN_Compressor, false);
                                SetRecallOptionButtonProperties((int)recallButtonIndices.DYN_Gate, false);
                                break;
                        }
                    }
                }
                // Recomputes whether Recall is enabled after any filter change.
                SetRecallButtonVisibility();
            }
        }

        //
        //  Return bitmap to indicate what recall filters are set for FX/Dynamics
        //
        //  FX Recall filter states
        //      0x01 Modulation
        //      0x02 Reverb
        //      0x04 Delay
        //  DYN Recall filter states  
        //      0x08 Compressor
        //      0x10 Gate
        //  0x20 All selected
        //
        private uint RecallOptionsBitmap
        {
            // All wins over the individual filters. Example FX with Modulation and Reverb on: 0x01
            // | 0x02 = 0x03. Dynamics with only Gate on gives 0x10. Other library types always
            // give 0.
            get
            {
                uint recallOptions = 0;

                if ((CurrentSettingsLibType == SettingsLibItem.Types.MultiFxItem) || (CurrentSettingsLibType == SettingsLibItem.Types.Dynamics))
                {
                    if (RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn == true)
                    {
                        // With All on, no individual bit is added, even if an individual filter is
                        // still marked on.
                        recallOptions = 0x20; // All
                    }
                    else
                    {
                        switch (CurrentSettingsLibType)
                        {
                            case SettingsLibItem.Types.MultiFxItem:
                                if (RecallButtonProperties[(int)recallButtonIndices.FX_Modulation].IsFilterOn == true)
                                    recallOptions |= 0x01;
                                if (RecallButtonProperties[(int)recallButtonIndices.FX_Delay].IsFilterOn == true)
                                    recallOptions |= 0x04;
                                if (RecallButtonProperties[(int)recallButtonIndices.FX_Reverb].IsFilterOn == true)
                                    recallOptions |= 0x02;
                                break;
                            case SettingsLibItem.Types.Dynamics:
                                if (RecallButtonProperties[(int)recallButtonIndices.DYN_Compressor].IsFilterOn == true)
                                    recallOptions |= 0x08;
                                if (RecallButtonProperties[(int)recallButtonIndices.DYN_Gate].IsFilterOn == true)
                                    recallOptions |= 0x10;
                                break;
                        }
                    }
                }
                return recallOptions;
            }
        }
        //
        //  Set local button properties and set button appearance accordingly
        //
        private void SetRecallOptionButtonProperties(int index, bool onFlag)
        {
            // The old object is kept so its visibility and text carry over to the replacement.
            MyButtonPropeties p = RecallButtonProperties[index];

            if (onFlag)
            {
                // Replacing the entry through the indexer makes the ObservableCollection raise a
                // Replace change, so the bound button picks up the new brush. On is LawnGreen at
                // full opacity.
                RecallButtonProperties[index] = new MyButtonPropeties(Colors.LawnGreen);
                RecallButtonProperties[index].Opacity = 1.0f;
                RecallButtonProperties[index].IsFilterOn = true;
            }
            else
            {
                // Off is DimGray at 0.4, the same look ResetRecallButtons gives every button.
                RecallButtonProperties[index] = new MyButtonPropeties(Colors.DimGray);
                RecallButtonProperties[index].Opacity = 0.4f;
                RecallButtonProperties[index].IsFilterOn = false;
            }
            RecallButtonProperties[index].IsVisible = p.IsVisible;
            RecallButtonProperties[index].Text = p.Text;
        }



        #endregion

        //******************************************************************
        #endregion

        #region Command functions
        //******************************************************************
        //
        //  Recall filters are only available when an item is selected
        //
        private bool CanFilter()
        {
            // Filters can only be changed while an item is selected.
            return ((SelectedItemIndex >= 0) ? true : false);
        }

        private bool CanDoit()
        {
            // Always true, so the lock and selection commands are never disabled.
            return true;
        }


        private void ToggleItemLock(object Param)
        {
            // The parameter must be a boxed int; any other type makes the cast throw, and this
            // method has no catch.
            int itemNo = (int)Param;
            SettingsLibCommand lib = null;
            // First throws if no listed item has that Number.
            LibItem selectedItem = LibItemList.First(x => x.Number == itemNo);

            // Asks for the opposite of the item's current lock state. The local LockedFlag is not
            // changed here; the new state comes back with the refreshed listing.
            lib = new SettingsLibCommand() { CommandType = SettingsLibCommand.SettingsCommand.LOCK_UNLOCK_ITEM, ItemNumber = selectedItem.Number, LockState = !selectedItem.LockedFlag, SettingsType = CurrentSettingsLibType,   CommandDirection = SettingsLibCommand.Direction.REQUEST   };

            // lib is always set just above, so this branch always runs.
            if (lib != null)
            {
                // The busy flag stays up until UpdateSettingsDirectoryList lowers it.
                BusyFlagSwitch = true;
                _mySettingsControlObj.SetStringValue(StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, lib.GenerateXmlCommand().ToString());
            }
        }

        private void ItemSelectionChanged(object Param)
        {
            // The parameter is a list position and must be a boxed int.
            int index = (int)Param;

            // Pressing the selected row again clears the selection. Example: with index 2
            // selected, pressing 2 gives -1 and pressing 3 gives 3.
            if (index == SelectedItemIndex)
                SelectedItemIndex = -1; // de-select when same list item repressed
            else
                SelectedItemIndex = index;

            // An index outside the list leaves SelectedItem null. For FX and Dynamics, every
            // selection change then resets the filters to all off.
            if ((SelectedItemIndex >= 0) && (SelectedItemIndex < LibItemList.Count))
                SelectedItem = LibItemList[SelectedItemIndex];
            else
                SelectedItem = null;

            // Reset FX/Dyn selection buttons to the default of none being selected.
            if ((CurrentSettingsLibType == SettingsLibItem.Types.Dynamics) || (CurrentSettingsLibType == SettingsLibItem.Types.MultiFxItem))
                ResetRecallButtons();
        }

        //
        //  This controls whether the recall button is available, and is dependent upon
        //  the recall filters being selected for a selected item. Logic is not addressed here
        //  for anything other than FX or dynamics types.
        //
        private void SetRecallButtonVisibility()
        {
            // Despite its name, this sets only _CanRecall. Library types other than FX and
            // Dynamics leave it unchanged.
            switch (CurrentSettingsLibType)
            {
                case SettingsLibItem.Types.MultiFxItem:
                    // FX recall needs at least one of Modulation, Delay, Reverb or All on. After a
                    // reset all four are off, so Recall stays disabled until a filter is chosen.
                    _CanRecall = ((   (RecallButtonProperties[(int)recallButtonIndices.FX_Modulation].IsFilterOn == false) 
                                    && (RecallButtonProperties[(int)recallButtonIndices.FX_Delay].IsFilterOn == false) 
                                    && (RecallButtonProperties[(int)recallButtonIndices.FX_Reverb].IsFilterOn == false) 
                                    && (RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn == false))) ? false : true;
                    break;
                case SettingsLibItem.Types.Dynamics:
                    // For Dynamics, filters limit recall only when the filter buttons are in use.
                    // Otherwise recall is always allowed, and slot 2 is never checked.
                    if (SetRecallOptionExtension == true)
                        _CanRecall = ((   (RecallButtonProperties[(int)recallButtonIndices.DYN_Compressor].IsFilterOn == false)
                                        && (RecallButtonProperties[(int)recallButtonIndices.DYN_Gate].IsFilterOn == false) 
                                        && (RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn == false))) ? false : true;
                    else
                        _CanRecall = true;
                    break;
            }
        }

        //
        //  Re-set FX and dynamics recall filters to default (all off)
        //      
        private void ResetRecallButtons()
        {
            // The collection is rebuilt, not edited, so the view receives a fresh set of four
            // buttons.
            RecallButtonProperties.Clear();
            // The loop count of 4 matches the length of both caption arrays.
            for (int x = 0; x < 4; x++)
            {
                MyButtonPropeties p = new MyButtonPropeties(Colors.DimGray);
                p.Opacity = 0.4f;
                // A null caption hides the button; this is how Dynamics ends up with three visible
                // buttons.
                p.IsVisible = (_ButtonText[x] != null) ? true : false;
                p.IsFilterOn = false;
                p.Text = _ButtonText[x];
                RecallButtonProperties.Add(p);
            }
            // With every filter now off, this disables Recall for FX and for Dynamics when the
            // filter buttons are shown.
            SetRecallButtonVisibility();
        }


        //
        //  Allow user to Save Settings to library or Cancel edit (back to list)
        //
        private void EditExit()
        {
            try
            {
                // lib stays null when there is nothing to send; edit mode still ends.
                SettingsLibCommand lib = null;

                // Validate entered strings
                if (!String.IsNullOrEmpty(EditName) && EditName.Length > 30)
                    EditName = EditName.Substring(0, 30); // Name max length... truncate as needed

                // Example: a 200-character description keeps its first 180 characters.
                if (!String.IsNullOrEmpty(EditDescription) && EditDescription.Length > 180)
                    EditDescription = EditDescription.Substring(0, 180); // Description max length... truncate as needed

                // For a new item, an empty name sends nothing, but the selection marks below are
                // still cleared and edit mode still ends.
                if (CurrentEditType == EditTypes.NEW)
                {
                    // EditName is read without a null check here; CreateNewItem sets it to an
                    // empty string.
                    if (EditName.Length > 0)
                        // Only create the name string if we entered/updated a new name - otherwise we could re-instate the previous items name.
                        lib = new SettingsLibCommand() { CommandType = SettingsLibCommand.SettingsCommand.CreateNewItem, SettingsType = CurrentSettingsLibType, ChannelNumber = CurrentChannelNo + 1, Name = EditName, Description = EditDescription, CommandDirection = SettingsLibCommand.Direction.REQUEST };

                    // Clear the selected item since we are going to add a new item (which will become selected) .. (this fixes a display error on the surface)
                    foreach (LibItem item in LibItemList)
                        if (item.IsSelected)
                            item.IsSelected = false;

                }
                else if (CurrentEditType == EditTypes.RENAME)
                {
                    // A rename without a selection sends nothing.
                    if (SelectedItem != null)
                    {
                        // Only a change to the name or the description produces a command. An
                        // empty name keeps the old name, while the description is still replaced.
                        if ((EditName != SelectedItem.Name) || (EditDescription != SelectedItem.Description))
                        {
                            if (EditName.Length > 0)
                                SelectedItem.Name = EditName;
                            // The local item is updated before sending, so the list shows the new
                            // text before the device replies.
                            SelectedItem.Description = EditDescription;
                            lib = new SettingsLibCommand() { CommandType = SettingsLibCommand.SettingsCommand.RenameItem, ItemNumber = SelectedItem.Number, SettingsType = CurrentSettingsLibType, Name = SelectedItem.Name, Description = SelectedItem.Description, CommandDirection = SettingsLibCommand.Direction.REQUEST };
                        }
                    }
                }

                // Create and rename go through SendMessage and leave the busy flag up until the
                // next directory listing arrives.
                if (lib != null)
                {
                    BusyFlagSwitch = true;
                    SendMessage(lib.GenerateXmlCommand().ToString());
                }


            }
            catch (Exception ex)
            {
                // Exceptions are logged, and the finally block still returns to the list view.
                String message = String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString());
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
            }
            //  Always execute this step.
            finally
            {
                // Runs on success, on exception and when nothing was sent.
                SetEditMode = false;
            }
        }

        private bool CanEditExit()
        {
                // Reads a flag that is only set at initialisation, so this returns true.
                return _CanEditExit;
        }


        //
        // Close our dialog
        //
        private void MainExit(bool silentExit = false)
        {
            // Only hides the view. The instance stays in _Instances, and the next Factory call for
            // this type returns it.
            if (_myView != null)
                _myView.Hide();
        }

        private bool CanMainExit()
        {
                // Reads a flag that is only set at initialisation, so this returns true.
                return _CanMainExit;
        }

        //******************************************************************
        #endregion
        //******************************************************************

        #region miscellaneous

        private void BrieflyShowBusy()
        {
            // Runs on a thread-pool task so the UI thread is not blocked during the sleep. Both
            // writes go through BusyFlagSwitch and its shared lock.
            Task.Run(() =>
            {
                BusyFlagSwitch = true;
                Thread.Sleep(300); // period set to 250ms + a bit to let it sink it.. (300ms)
                BusyFlagSwitch = false;
            });
        }

        #endregion


        #region Service methods
        //******************************************************************
        #region Message handling

        /// <summary>
        /// Centralised message handling - the XML messages sent to IDSP can be larger than the maximum size of the recievable UDP
        /// buffer. Split up large messages into their respective parts and send each part via the settings library state variable.
        /// </summary>
        /// <param name="message">XML message string</param>
        private void SendMessage(String message)
        {

                // split message and sent to idsp
                XmlMsgSplitter xmlMsgSplitter = new XmlMsgSplitter();
                // The splitter breaks the XML into parts and exposes them in MsgPartsToSend.
                xmlMsgSplitter.TxMessage(message.ToString());

                // Parts are written in order to the same state variable, one write per part.
                foreach (var xmlMessage in xmlMsgSplitter.MsgPartsToSend)
                    _mySettingsControlObj.SetStringValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, xmlMessage);
        }


        private string GetValidationError(string propertyName)
        {
            // Returns null for every property, so bindings report no validation errors.
            return null;
        }
        /// <summary>
        /// IDataErrorInfo object-level error; always null.
        /// </summary>
        public string Error { get { return null; } }

        #endregion
        //******************************************************************

        #endregion

    }
}
