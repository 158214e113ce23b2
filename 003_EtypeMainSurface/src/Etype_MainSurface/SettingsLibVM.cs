/*
 * Backs a settings library dialog for one library type at a time. It shows that library's item
 * list and lets the user select, create, rename, lock, delete, overwrite and recall items, sending
 * each action as an XML command through the shared SettingsLibCtlObj. Factory caches one instance
 * per SettingsLibItem.Types value and, on every call, refreshes the device manager and resets the
 * recall filter buttons. ShowSettingsDialog shows the view and MainExit only hides it, so the same
 * instance and view are reused. A directory listing handed to UpdateSettingsDirectoryList rebuilds
 * LibItemList, keeps the selection by item number and clears the busy indicator. Dynamics and
 * MultiFx libraries add four recall filter buttons whose states decide whether recall is allowed
 * and which filter bits the recall command carries.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;

using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galritra.Utils.Commands;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

using SharedUserControls;
using MelriRa.Utils;
using LorroFen;
using SharedResources;


namespace Etype_MainSurface
{
	/// <summary>
	/// The constructor is private, so instances come only from Factory, one per library type.
	/// </summary>
	public class SettingsLibVM : ViewModelBase, IDataErrorInfo
	{
		#region private fields
		/// <summary>
		/// One cached instance per library type, indexed by the integer value of
		/// SettingsLibItem.Types; a type whose value is NUMBER_OF_LIBRARIES or more would make
		/// Factory throw IndexOutOfRangeException.
		/// </summary>
		private static SettingsLibVM[] _Instances = new SettingsLibVM[SettingsLibManager.NUMBER_OF_LIBRARIES];

		private SettingsLibView _myView;
		private SettingsLibCtlObj _mySettingsControlObj;

		private RelayCommand<object> _newCommand;
		private RelayCommand<object> _recallCommand;
		private RelayCommand<object> _updateCommand;
		private RelayCommand<object> _changeLockCommand;
		private RelayCommand<object> _editCommand;
		private RelayCommand<object> _deleteCommand;
		private RelayCommand<object> _exitMainCommand;
		private RelayCommand<object> _exitEditCommand;
		private RelayCommand<object> _selectedItemCommand;
        private RelayCommand<object> _recallFilterCommand;

        const string STR_ItemName = "Settings Item Name";
		const string STR_Name = "Enter Name";
		const string STR_ItemDescription = "Settings Item Description";
		const string STR_Description = "Description";
		const string STR_NoDescription = "<none>";

		const string STR_Dynamics = "DYNAMICS";
		const string STR_EQ = "EQ";
		const string STR_FX = "FX";
		const string STR_GEQ = "GEQ";
		const string STR_Save = "Save";
		const string STR_Back = "Back";

		const string STR_EditItem = "(Edit Item)";
		const string STR_NewItem = "(New Item)";

		const string STR_DeletingItem = "Deleting Item";
		const string STR_DeletingAreYouSure = "Deleting '{0}' - are you sure?";

		/// <summary>
		/// The embedded line breaks and spaces spread the longer labels over two lines on the
		/// filter buttons.
		/// </summary>
		const string STR_FXModulationButton = "Modul-\n   ation";
		const string STR_FXDelayButton = "Delay";
		const string STR_FXReverbButton = "Reverb";

		const string STR_DYNGateButton = "Gate";
		const string STR_DYNCompressionButton = "Comp-\n ression";

		const string STR_All = "All";

        /// <summary>
        /// The constructor picks the four filter button labels for this library; the array stays
        /// null for other library types, so ResetRecallButtons must only run for Dynamics and
        /// MultiFx.
        /// </summary>
        string[] _ButtonText;

		bool _SetRecallOptionExtension;
		string _EditTypeString;
		Visibility _ListModeVisibility;
        Visibility _EditModeVisibility = Visibility.Collapsed;
        Visibility _RecallFilterVisibility = Visibility.Collapsed;
		string _EditName;
		string _EditDescription;

        /// <summary>
        /// Neither flag is reassigned in this class, so both exit commands are always enabled.
        /// </summary>
        bool _CanEditExit = true;
		bool _CanMainExit = true;

		ObservableCollection<LibItem> _libList = new ObservableCollection<LibItem>();

		int _MyOffsetX;
		int _MyOffsetY;

        /// <summary>
        /// Label order matches recallButtonIndices: slots 0 to 2 hold the type's own filters and
        /// slot 3 holds All. The null third Dynamics label makes ResetRecallButtons hide that slot,
        /// because Dynamics has only gate and compression.
        /// </summary>
        string[] _FxRecallFilterButtonText = { STR_FXModulationButton, STR_FXDelayButton, STR_FXReverbButton, STR_All };
        string[] _DynRecallFilterButtonText = { STR_DYNGateButton, STR_DYNCompressionButton, null, STR_All };
        #endregion
        #region ctor
        /// <summary>
        /// Order matters here. The view and the control object link must exist before
        /// RequestSettingsDirectory sends the first listing request, and busy is raised so the list
        /// shows as loading until UpdateSettingsDirectoryList clears it. RecallButtonProperties is
        /// created only for Dynamics and MultiFx, so it is null for the other types; every access
        /// to it is guarded by a type check.
        /// </summary>
        private SettingsLibVM(SettingsLibItem.Types SettingsType)
		{
			if ((SettingsType == SettingsLibItem.Types.Dynamics) || (SettingsType == SettingsLibItem.Types.MultiFxItem))
			{
				//----- Create the Filter button structures -------
				_ButtonText = SettingsType == SettingsLibItem.Types.Dynamics ? _DynRecallFilterButtonText : _FxRecallFilterButtonText;
				RecallButtonProperties = new ObservableCollection<MyButtonPropeties>();
                //-------------------------------------------------
            }

            _myView = SettingsLibView.Factory(this, SettingsType);
			SelectedItemIndex = -1;
			_mySettingsControlObj = SettingsLibCtlObj.GetReference;
			_mySettingsControlObj.SetViewModel(this, SettingsType);
			BusyFlagSwitch = true;
			RequestSettingsDirectory(SettingsType);
		}

		/// <summary>
		/// The Dynamics filter extension is re-evaluated here because CurrentChannelType can change
		/// between displays, while the CurrentSettingsLibType setter that also sets it runs when
		/// the instance is created. For example, an input channel shows the Gate/Compression
		/// buttons and any other channel type hides them.
		/// </summary>
		public void ShowSettingsDialog()
		{
            if (CurrentSettingsLibType == SettingsLibItem.Types.Dynamics)
			{
                SetRecallOptionExtension = (CurrentChannelType == SettingsLibManager.ChannelType.InputChannel) ? true : false;
			}

			if (_myView != null)
			{
				_myView.Show();
			}
		}


		/// <summary>
		/// Returns the cached instance for the type, creating it on first use; a null DM leaves any
		/// previous MyDM in place. On creation, assigning CurrentSettingsLibType sends a second
		/// directory request and clears the list if the type differs from the field's default
		/// value, and it also sets the label and filter extension. SetUpOnDisplayInstance runs on
		/// every call, whether the instance is new or cached.
		/// </summary>
		public static SettingsLibVM Factory(DeviceManager DM, SettingsLibItem.Types SettingsType)
		{
			int Select = (int)SettingsType;

			if (_Instances[Select] == null)
			{
				_Instances[Select] = new SettingsLibVM(SettingsType);

				if (DM != null)
				{
					_Instances[Select].MyDM = DM;
				}

				_Instances[Select].CurrentSettingsLibType = SettingsType;
			}

			_Instances[Select].SetUpOnDisplayInstance(DM);

			return _Instances[Select];
		}
		#endregion

		/// <summary>
		/// Prepares a cached instance for another display by re-enabling recall. For Dynamics and
		/// MultiFx it then rebuilds the filter buttons, all off, which recomputes _CanRecall:
		/// MultiFx, and Dynamics with the extension shown, then need a filter chosen before recall.
		/// For EQ and GEQ, _CanRecall stays true.
		/// </summary>
		private void SetUpOnDisplayInstance(DeviceManager DM)
		{
			if (DM != null)
			{
				MyDM = DM;
			}

            _CanRecall = true;
            if ((CurrentSettingsLibType == SettingsLibItem.Types.Dynamics) || (CurrentSettingsLibType == SettingsLibItem.Types.MultiFxItem))
            {
                ResetRecallButtons();
            }
        }
        #region properties
        public ObservableCollection<LibItem> LibItemList
		{
			get => _libList;
			set
			{
				if (_libList != value)
				{
					_libList = value;
				}
			}
		}
        public ObservableCollection<MyButtonPropeties> RecallButtonProperties { get; private set; }
		public DeviceManager MyDM { get; private set; }
		/// <summary>
		/// These are set by the caller and read by ShowSettingsDialog and by the recall, update and
		/// create commands, so they must be current before those run. CurrentChannelNo is
		/// zero-based, and the commands add one.
		/// </summary>
		public int CurrentChannelNo { get; set; }
		public SettingsLibManager.ChannelType CurrentChannelType { get; set; }
		/// <summary>
		/// Switches the view between the list panel and the edit panel. EditTypeString is derived
		/// from CurrentEditType, so callers set CurrentEditType before setting this to true, as
		/// CreateNewItem and EditItem do.
		/// </summary>
		private bool SetEditMode
		{
			set
			{
				if (value == true)
				{
					ListModeVisibility = Visibility.Collapsed;
					EditModeVisibility = Visibility.Visible;
					EditTypeString = (CurrentEditType == EditTypes.NEW) ? STR_NewItem : STR_EditItem;
				}
				else
				{
					ListModeVisibility = Visibility.Visible;
					EditModeVisibility = Visibility.Collapsed;
				}
			}
		}
		/// <summary>
		/// Besides showing or hiding the filter buttons, the stored flag is read by
		/// SetRecallButtonVisibility to decide whether a Dynamics recall needs a filter chosen.
		/// </summary>
		private bool SetRecallOptionExtension
		{
			get => _SetRecallOptionExtension;
			set
			{
				_SetRecallOptionExtension = value;
				if (_SetRecallOptionExtension)
				{
					RecallOptionButtonsVisibility = Visibility.Visible;
				}
				else
				{
					RecallOptionButtonsVisibility = Visibility.Collapsed;
				}
			}
		}
		public string EditTypeString
		{
			get => _EditTypeString;
			private set
			{
				_EditTypeString = value;
				OnPropertyChanged("EditTypeString");
			}
		}
		public Visibility ListModeVisibility
		{
			get => _ListModeVisibility;
			private set
			{
				_ListModeVisibility = value;
				OnPropertyChanged("ListModeVisibility");
			}
		}
		public Visibility EditModeVisibility
		{
			get => _EditModeVisibility;
			private set
			{
				_EditModeVisibility = value;
				OnPropertyChanged("EditModeVisibility");
			}
		}
		public Visibility RecallOptionButtonsVisibility
		{
			get => _RecallFilterVisibility;
			private set
			{
				_RecallFilterVisibility = value;
				OnPropertyChanged("RecallOptionButtonsVisibility");
			}
		}
		public string EditName
		{
			get => _EditName;
			set
			{
				_EditName = value;
				OnPropertyChanged("EditName");
			}
		}
		public string EditDescription
		{
			get => _EditDescription;
			set
			{
				_EditDescription = value;
				OnPropertyChanged("EditDescription");
			}
		}
		public int MyOffsetX
		{
			get => _MyOffsetX;
			set
			{
				_MyOffsetX = value;
				OnPropertyChanged("MyOffsetX");
			}
		}
		public int MyOffsetY
		{
			get => _MyOffsetY;
			set
			{
				_MyOffsetY = value;
				OnPropertyChanged("MyOffsetY");
			}
		}

		private EditTypes CurrentEditType { get; set; }

        public Visibility _BusyFlag;
        public Visibility BusyFlag
		{
			get => _BusyFlag;
			private set
			{
				_BusyFlag = value;
				OnPropertyChanged("BusyFlag");
			}
		}

        private bool _BusyFlagSwitch;
		/// <summary>
		/// Maps the switch onto BusyFlag visibility. The lock is static, so it serialises changes
		/// across every library instance, including those BrieflyShowBusy makes from a worker
		/// thread. Within this class, only UpdateSettingsDirectoryList and BrieflyShowBusy set it
		/// back to false.
		/// </summary>
		private bool BusyFlagSwitch
		{
			set
			{
				lock (_lockBusy)
				{
					_BusyFlagSwitch = value;
					BusyFlag = value ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		private static object _lockBusy = new object();

		string _EditExitBtnText;
		public string EditExitBtnText
		{
			get => _EditExitBtnText;
			set
			{
				_EditExitBtnText = value;
				OnPropertyChanged("EditExitBtnText");
			}
		}

		string _SettingsLibType;
		public string SettingsLibType
		{
			get => _SettingsLibType;
			set
			{
				_SettingsLibType = value;
				OnPropertyChanged("SettingsLibType");
			}
		}

		/// <summary>
		/// SelectedItemIndex is a position in LibItemList, or -1 for none, while SelectedItem is
		/// the item itself; UpdateSettingsDirectoryList and ItemSelectionChanged keep the two in
		/// step.
		/// </summary>
		int SelectedItemIndex { get; set; }
		LibItem SelectedItem { get; set; }
		#endregion
		#region commands
		/// <summary>
		/// Each command is created on the first read of its property and the same instance is
		/// returned after that.
		/// </summary>
		public ICommand CommandNew
		{
			get
			{
                return _newCommand ?? (_newCommand = new RelayCommand<object>(param => CanNew(), Param => CreateNewItem()));
			}
		}

		public ICommand CommandRecall
		{
			get
			{
                return _recallCommand ?? (_recallCommand = new RelayCommand<object>(param => CanRecall(), Param => RecallItem()));
			}
		}

		public ICommand CommandUpdate
		{
			get
			{
                return _updateCommand ?? (_updateCommand = new RelayCommand<object>(param => CanUpdate(), Param => UpdateItem()));
			}
		}

		/// <summary>
		/// The lock and selection commands use CanDoit, so they are always enabled. Their
		/// parameters are unboxed as int: an item number for the lock and a list index for
		/// selection.
		/// </summary>
		public ICommand CommandChangeLock
		{
			get
			{
                return _changeLockCommand ?? (_changeLockCommand = new RelayCommand<object>(param => CanDoit(), Param => ToggleItemLock(Param)));
			}
		}

		public ICommand CommandEdit
		{
			get
			{
                return _editCommand ?? (_editCommand = new RelayCommand<object>(param => CanEdit(), Param => EditItem()));
			}
		}

		public ICommand CommandDelete
		{
			get
			{
                return _deleteCommand ?? (_deleteCommand = new RelayCommand<object>(param => CanDelete(), Param => DeleteItem()));
			}
		}

		public ICommand CommandSelectedItem
		{
			get
			{
                return _selectedItemCommand ?? (_selectedItemCommand = new RelayCommand<object>(param => CanDoit(), Param => ItemSelectionChanged(Param)));
			}
		}

		public ICommand CommandMainExit
		{
			get
			{
				return _exitMainCommand ?? (_exitMainCommand = new RelayCommand<object>(param => CanMainExit(), param => MainExit()));
			}
		}

		public ICommand CommandEditExit
		{
			get
			{
				return _exitEditCommand ?? (_exitEditCommand = new RelayCommand<object>(param => CanEditExit(), param => EditExit()));
			}
		}

		public ICommand CommandRecallFilter
		{
			get
			{
				return _recallFilterCommand ?? (_recallFilterCommand = new RelayCommand<object>(param => CanFilter(), param => SetRecallFilter(param)));
			}
		}
		#endregion

		/// <summary>
		/// Rebuilds the list from a directory listing. The number of the first flagged item is
		/// remembered before clearing and flagged again in the new list; with no prior flag, the
		/// first new item is flagged. Example: flagged item 5 and new items 2, 5, 7 leave item 5
		/// flagged; no flag leaves item 2 flagged; a flagged item 9 that is no longer listed leaves
		/// none flagged.
		/// </summary>
		internal void UpdateSettingsDirectoryList(XElement xLibItemList)
		{
			try
			{
				int itemNo = 0;
				string name = null;
				string description = null;
				bool lockFlag = false;
				int lastSelectedIndex = -1;

				foreach (LibItem item in LibItemList)
				{
					if (item.IsSelected)
					{
						lastSelectedIndex = item.Number;
						break;
					}
				}
				
				LibItemList.Clear();

				foreach (XElement element in xLibItemList.Elements(SettingsLibDirectory.XML_ItemTag))
				{
					SettingsLibDirectory.GetListItemFromXML(element, out itemNo, out name, out description, out lockFlag);
					LibItem item = new LibItem { Number = itemNo, Name = name, Description = description, LockedFlag = lockFlag };

					if ((item.Number == lastSelectedIndex) || ((lastSelectedIndex == -1) && (LibItemList.Count == 0)))
					{
						item.IsSelected = true;
					}
					
					LibItemList.Add(item);
				}

				// SelectedItem is matched by number rather than by reference because the old
				// LibItem objects were replaced. A null SelectedItem stays null, and a number no
				// longer listed gives null and index -1.
				SelectedItem = LibItemList.FirstOrDefault(x => x.Number == SelectedItem?.Number);
				SelectedItemIndex = (SelectedItem != null) ? LibItemList.IndexOf(SelectedItem) : -1;

				SetRecallButtonVisibility();
				// Clearing busy here ends the wait started by RequestSettingsDirectory,
				// DeleteItem, ToggleItemLock and EditExit. An exception anywhere above is
				// discarded and skips this step.
				BusyFlagSwitch = false;
			}
			catch
			{

			}
		}
		/// <summary>
		/// A real change of type sends a new directory request and empties the current list.
		/// Assigning the same value skips that but still re-applies the label and filter extension
		/// below. Types not listed in the switch leave both unchanged.
		/// </summary>
		private SettingsLibItem.Types CurrentSettingsLibType
		{
			get => _CurrentSettingsLibType;
			set
			{
				if (value != _CurrentSettingsLibType)
				{
					_CurrentSettingsLibType = value;
					RequestSettingsDirectory(CurrentSettingsLibType);
					_libList.Clear();
				}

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
					default:
						break;
				}
			}
		}

		SettingsLibItem.Types _CurrentSettingsLibType;
		bool _CanRecall;

		/// <summary>
		/// Returns true when the listing request was built and sent without throwing. A failure is
		/// logged and returns false, and busy may already be showing by then.
		/// </summary>
		private bool RequestSettingsDirectory(SettingsLibItem.Types type)
		{
			bool status = false;

			try
			{
				SettingsLibCommand Xcmd = new SettingsLibCommand
				{
					CommandType = SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING,
					CommandDirection = SettingsLibCommand.Direction.REQUEST,
					SettingsType = type
				};

				BusyFlagSwitch = true;

				XElement XcommandList = Xcmd.GenerateXmlCommand();

				SendMessage(XcommandList.ToString());

				status = true;
			}
			catch (Exception ex)
			{
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
					MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}

			return status;
		}

		/// <summary>
		/// Opens the edit panel blank in NEW mode; nothing is sent until EditExit.
		/// </summary>
		private void CreateNewItem()
		{
			EditName = string.Empty;
			EditDescription = string.Empty;
			CurrentEditType = EditTypes.NEW;
			SetEditMode = true;
			EditExitBtnText = STR_Save;
		}

		private bool CanNew() => true;

		/// <summary>
		/// Input and front-output channel numbers are translated through the I/O mapping; other
		/// channel types are sent as CurrentChannelNo. The filter bits from RecallOptionsBitmap are
		/// included. Busy shows for only 300 ms rather than until the next listing. If MyDM is not
		/// a MainSurfaceDm, the cast yields null and the resulting exception is logged.
		/// </summary>
		private void RecallItem()
		{
			try
			{
				int channelno = CurrentChannelNo;

				//-> need to translate channel no from mixer/output to physical no
				InputOutputMappingObj ioObj = (MyDM as MainSurfaceDm).I_O_MappingObj;
				if (CurrentChannelType == SettingsLibManager.ChannelType.InputChannel)
				{
					channelno = ioObj.getMappedInputIndex((ushort)CurrentChannelNo);
				}
				else if (CurrentChannelType == SettingsLibManager.ChannelType.FRONT_OUTPUT)
				{
					channelno = ioObj.getOutputIndex((ushort)CurrentChannelNo);
				}

				SettingsLibCommand c = new SettingsLibCommand
				{
					CommandType = SettingsLibCommand.SettingsCommand.RecallItem,
					ItemNumber = SelectedItem.Number,
					ChannelNumber = channelno + 1,	//++ to account for 0 base
					ChannelType = CurrentChannelType,
					SettingsType = CurrentSettingsLibType,
					RecallFilter = RecallOptionsBitmap,
					CommandDirection = SettingsLibCommand.Direction.REQUEST
				};

				BrieflyShowBusy();
				
				XElement XcommandList = c.GenerateXmlCommand();

				SendMessage(XcommandList.ToString());
			}
			catch (Exception ex)
			{
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
					MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}
		}
		/// <summary>
		/// Needs both a selection and _CanRecall, which SetRecallButtonVisibility sets from the
		/// filter buttons.
		/// </summary>
		private bool CanRecall()
		{
			if (!_CanRecall || (SelectedItemIndex < 0))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sends an OverWriteItem request for the selected item and the current channel. It uses
		/// the same channel translation and 300 ms busy as RecallItem but carries no recall filter.
		/// </summary>
		private void UpdateItem()
		{
			try
			{
				int channelno = CurrentChannelNo;
				//-> need to translate channel no from mixer/output to physical no
				InputOutputMappingObj ioObj = (MyDM as MainSurfaceDm).I_O_MappingObj;
				if (CurrentChannelType == SettingsLibManager.ChannelType.InputChannel)
				{
					channelno = ioObj.getMappedInputIndex((ushort)CurrentChannelNo);
				}
				else if (CurrentChannelType == SettingsLibManager.ChannelType.FRONT_OUTPUT)
				{
					channelno = ioObj.getOutputIndex((ushort)CurrentChannelNo);
				}

				SettingsLibCommand c = new SettingsLibCommand
				{
					CommandType = SettingsLibCommand.SettingsCommand.OverWriteItem,
					ItemNumber = SelectedItem.Number,
					ChannelNumber = channelno + 1,	//++ to account for 0 base
					ChannelType = CurrentChannelType,
					SettingsType = CurrentSettingsLibType,
					CommandDirection = SettingsLibCommand.Direction.REQUEST
				};

				BrieflyShowBusy();
				
				XElement XcommandList = c.GenerateXmlCommand();

				SendMessage(XcommandList.ToString());
			}
			catch (Exception ex)
			{
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
					MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}
		}
		/// <summary>
		/// Update, edit and delete all require a selection whose item is not locked.
		/// </summary>
		private bool CanUpdate()
		{
			if ((SelectedItemIndex < 0) || LibItemList[SelectedItemIndex].LockedFlag)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies the selected item's name and description into the edit fields in RENAME mode;
		/// with no selection nothing happens.
		/// </summary>
		private void EditItem()
		{
			if (SelectedItem != null)
			{
				EditName = SelectedItem.Name;
				EditDescription = SelectedItem.Description;
				CurrentEditType = EditTypes.RENAME;
				SetEditMode = true;
				EditExitBtnText = STR_Back;
			}
		}
		private bool CanEdit()
		{
			if ((SelectedItemIndex < 0) || LibItemList[SelectedItemIndex].LockedFlag)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Asks for confirmation in a modal message box; ShowDialog blocks until the user answers,
		/// and only OK sends the DeleteItem request. The XML goes to the control object in one
		/// piece rather than through SendMessage's splitter, and busy stays up until the next
		/// directory listing is applied.
		/// </summary>
		private void DeleteItem()
		{
			try
			{
				string message = string.Format(STR_DeletingAreYouSure, SelectedItem.Name);
                MessageBoxWnd mb = MessageBoxWnd.GetMessagWnd(200, 0, 2); // 'Serious' message box
                mb.MessageBoxWind(App.ScreenIndex, STR_DeletingItem, message, MessageBoxButton.OKCancel);
                mb.ShowDialog();
                if (mb.Result == MessageBoxResult.OK)
				{
					SettingsLibCommand c = new SettingsLibCommand
					{
						CommandType = SettingsLibCommand.SettingsCommand.DeleteItem,
						ItemNumber = SelectedItem.Number,
						SettingsType = CurrentSettingsLibType,
						CommandDirection = SettingsLibCommand.Direction.REQUEST
					};

					BusyFlagSwitch = true;

					XElement XcommandList = c.GenerateXmlCommand();
					
					_mySettingsControlObj.SetStringValue(StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, XcommandList.ToString());
				}
			}
			catch (Exception ex)
			{
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
					MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}
		}

		public bool CanDelete()
		{
			if ((SelectedItemIndex < 0) || LibItemList[SelectedItemIndex].LockedFlag)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// param is the button slot as text, and the tapped button toggles. Turning on a type
		/// filter turns All off, and All being on turns the type filters off. Example for MultiFx
		/// with Delay on: tapping 3 turns All on and then Delay, Modulation and Reverb off; tapping
		/// 1 instead turns Delay off and leaves All off. _CanRecall is recomputed afterwards even
		/// if parsing failed.
		/// </summary>
		private void SetRecallFilter(object param)
		{
			if (param != null)
			{
				if (Int32.TryParse(param.ToString(), out int index))
				{
					SetRecallOptionButtonProperties(index, !RecallButtonProperties[index].IsFilterOn);

					//++ If user switches one button on, set 'ALL' to OFF
					if ((index != (int)recallButtonIndices.All) && (RecallButtonProperties[index].IsFilterOn == true))
					{
						SetRecallOptionButtonProperties((int)recallButtonIndices.All, false);
					}

					//++ If user swithches 'ALL' button on, switch other buttons to OFF also
					if (RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn == true)
					{
						switch (CurrentSettingsLibType)
						{
							case SettingsLibItem.Types.Dynamics:
								SetRecallOptionButtonProperties((int)recallButtonIndices.DYN_Compressor, false);
								SetRecallOptionButtonProperties((int)recallButtonIndices.DYN_Gate, false);
								break;
							case SettingsLibItem.Types.MultiFxItem:
								SetRecallOptionButtonProperties((int)recallButtonIndices.FX_Modulation, false);
								SetRecallOptionButtonProperties((int)recallButtonIndices.FX_Delay, false);
								SetRecallOptionButtonProperties((int)recallButtonIndices.FX_Reverb, false);
								break;
						}
					}
				}
                SetRecallButtonVisibility();
			}
		}
		/// <summary>
		/// FX and Dynamics slots share the values 0 and 1, so a name only has meaning together with
		/// CurrentSettingsLibType; All is slot 3 for both.
		/// </summary>
		public enum recallButtonIndices
		{
			FX_Modulation = 0,
			FX_Delay = 1,
			FX_Reverb = 2,
			DYN_Gate = 0,
			DYN_Compressor = 1,
			All = 3
		}

		/// <summary>
		/// Builds the filter bits for RecallItem. All on gives 0x20 alone. Otherwise MultiFx sets
		/// 0x01 for modulation, 0x02 for reverb and 0x04 for delay, and Dynamics sets 0x08 for
		/// compressor and 0x10 for gate. Example: modulation plus delay gives 0x05, gate plus
		/// compressor gives 0x18, and no button on, or an EQ or GEQ library, gives 0.
		/// </summary>
		private uint RecallOptionsBitmap  //<- reflects coding from Settings Control Server XML definition
		{
			get
			{
				uint Bitmap = 0;

				if ((CurrentSettingsLibType == SettingsLibItem.Types.MultiFxItem) || (CurrentSettingsLibType == SettingsLibItem.Types.Dynamics))
				{
					//-> modulation is bit 0, reverb is bit 1 and delay is bit 2
					if (RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn)
					{
						Bitmap = 0x20;
                    }

					else
					{
						switch (CurrentSettingsLibType)
						{
							case SettingsLibItem.Types.Dynamics:
								if (RecallButtonProperties[(int)recallButtonIndices.DYN_Compressor].IsFilterOn)
								{
									Bitmap |= 0x08;
                                }
                                if (RecallButtonProperties[(int)recallButtonIndices.DYN_Gate].IsFilterOn)
								{
									Bitmap |= 0x10;
                                }
                                break;
							case SettingsLibItem.Types.MultiFxItem:
								if (RecallButtonProperties[(int)recallButtonIndices.FX_Modulation].IsFilterOn)
								{
									Bitmap |= 0x01;
								}
								if (RecallButtonProperties[(int)recallButtonIndices.FX_Reverb].IsFilterOn)
								{
									Bitmap |= 0x02;
								}
								if (RecallButtonProperties[(int)recallButtonIndices.FX_Delay].IsFilterOn)
								{
									Bitmap |= 0x04;
								}
                                break;
						}
                    }
				}
				return Bitmap;
			}
		}
		/// <summary>
		/// Replaces the collection entry with a new object instead of changing it in place, so the
		/// collection raises a replace notification; visibility and label are copied from the old
		/// entry. On is LawnGreen at full opacity, off is DimGray at 0.4.
		/// </summary>
		private void SetRecallOptionButtonProperties(int index, bool onFlag)
		{

			MyButtonPropeties props = RecallButtonProperties[index];
			if (onFlag)
			{
				RecallButtonProperties[index] = new MyButtonPropeties(Colors.LawnGreen)
				{
					Opacity = 1.0f,
					IsFilterOn = true
				};
			}
			else
			{
				RecallButtonProperties[index] = new MyButtonPropeties(Colors.DimGray)
				{
					Opacity = 0.4f,
					IsFilterOn = false
				};
			}
			RecallButtonProperties[index].IsVisible = props.IsVisible;
			RecallButtonProperties[index].Text = props.Text;
		}

		/// <summary>
		/// Holds one filter button's appearance and state; each setter raises PropertyChanged.
		/// </summary>
		public class MyButtonPropeties : ViewModelBase
		{
			SolidColorBrush _Brush; public SolidColorBrush Brush { get => _Brush; set { _Brush = value; OnPropertyChanged("Brush"); } }
			float _Opacity; public float Opacity { get => _Opacity; set { _Opacity = value; OnPropertyChanged("Opacity"); } }
			string _Text; public string Text { get => _Text; set { _Text = value; OnPropertyChanged("Text"); } }
			bool _IsVisible; public bool IsVisible { get => _IsVisible; set { _IsVisible = value; OnPropertyChanged("IsVisible"); } }
			bool _IsFilterOn; public bool IsFilterOn { get => _IsFilterOn; set { _IsFilterOn = value; OnPropertyChanged("IsFilterOn"); } }

			internal MyButtonPropeties(Color colour)
			{
				Brush = new SolidColorBrush(colour);
			}
		}

		/// <summary>
		/// Filter buttons are enabled only while an item is selected.
		/// </summary>
		private bool CanFilter()
		{
			if (SelectedItemIndex < 0)
			{
				return false;
			}

			return true;
		}

		private bool CanDoit()
		{
			return true;
		}
		/// <summary>
		/// Param is an item number, not a list index. The request asks for the opposite of the
		/// item's current locked flag; the local flag is not changed here and only changes when a
		/// later listing rebuilds the list. First throws when no item has that number, and this
		/// method has no catch.
		/// </summary>
		private void ToggleItemLock(object Param)
		{
			int itemNo = (int)Param; ;
			SettingsLibCommand c = null;

			LibItem item = _libList.First(x => (x.Number == itemNo));
			c = new SettingsLibCommand
			{
				CommandType = SettingsLibCommand.SettingsCommand.LOCK_UNLOCK_ITEM,
				ItemNumber = item.Number,
				LockState = !item.LockedFlag,
				SettingsType = CurrentSettingsLibType,
				CommandDirection = SettingsLibCommand.Direction.REQUEST
			};

			if (c != null)
			{
				BusyFlagSwitch = true;
				XElement XcommandList = c.GenerateXmlCommand();
				_mySettingsControlObj.SetStringValue(StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, XcommandList.ToString());
			}
		}
		/// <summary>
		/// Selecting the index that is already selected clears the selection; any other index
		/// selects it, and an index outside the list leaves SelectedItem null. Example: with index
		/// 2 selected, passing 2 gives -1 and null. Every change resets the Dynamics or MultiFx
		/// filter buttons to off.
		/// </summary>
		private void ItemSelectionChanged(object Param)
		{
			int index = (int)Param;
			if (index == SelectedItemIndex)
			{
				SelectedItemIndex = -1;
			}
			else
			{
				SelectedItemIndex = index;
			}

			if (SelectedItemIndex >= 0 && SelectedItemIndex < LibItemList.Count)
			{
				SelectedItem = LibItemList[SelectedItemIndex];
			}
			else
			{
				SelectedItem = null;
			}

			if ((CurrentSettingsLibType == SettingsLibItem.Types.Dynamics) || (CurrentSettingsLibType == SettingsLibItem.Types.MultiFxItem))
			{
				ResetRecallButtons();
			}
		}

		/// <summary>
		/// Computes _CanRecall from the filter buttons. Dynamics with the extension shown needs
		/// Gate, Compression or All on, while Dynamics without it can always recall. MultiFx needs
		/// at least one of its four buttons on. Other types leave _CanRecall unchanged.
		/// </summary>
		private void SetRecallButtonVisibility()
		{
			switch (CurrentSettingsLibType)
			{
				case SettingsLibItem.Types.Dynamics:     //++ user can select 'none', gate or compression
					if (SetRecallOptionExtension)
					{
						_CanRecall = (!RecallButtonProperties[(int)recallButtonIndices.DYN_Compressor].IsFilterOn && !RecallButtonProperties[(int)recallButtonIndices.DYN_Gate].IsFilterOn && !RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn) ? false : true;
					}
					else
					{
						_CanRecall = true;
					}
					break;
				case SettingsLibItem.Types.MultiFxItem:			 //++ user must select at least one but could select 3
					_CanRecall = (!RecallButtonProperties[(int)recallButtonIndices.FX_Reverb].IsFilterOn &&
						!RecallButtonProperties[(int)recallButtonIndices.FX_Modulation].IsFilterOn && !RecallButtonProperties[(int)recallButtonIndices.FX_Delay].IsFilterOn && !RecallButtonProperties[(int)recallButtonIndices.All].IsFilterOn) ? false : true;
					break;
			}
		}

		/// <summary>
		/// Rebuilds all four buttons in the off state from _ButtonText, hiding any slot whose label
		/// is null, then recomputes _CanRecall. It needs _ButtonText and RecallButtonProperties,
		/// which exist only for Dynamics and MultiFx.
		/// </summary>
		private void ResetRecallButtons()
		{
			RecallButtonProperties.Clear();
			for (int i = 0; i < 4; i++)
			{
				MyButtonPropeties props = new MyButtonPropeties(Colors.DimGray)
				{
					Opacity = 0.4f,
					IsVisible = (_ButtonText[i] == null) ? false : true,
                    IsFilterOn = false,
					Text = _ButtonText[i]
				};
				RecallButtonProperties.Add(props);
			}

            SetRecallButtonVisibility();      
		}


		enum EditTypes { NEW, RENAME };
		/// <summary>
		/// Handles the edit panel's single exit button for both modes, after cutting the name to 30
		/// characters and the description to 180. NEW sends CreateNewItem only when a name was
		/// entered and clears every item's selected flag either way. RENAME sends RenameItem only
		/// if the name or description changed. An empty name keeps the old one while the
		/// description is still replaced, and the local item is updated before any reply. The
		/// finally block always returns to list mode.
		/// </summary>
		private void EditExit()
		{
			try
			{
				SettingsLibCommand c = null;

				//-> check trucated
				if (!string.IsNullOrEmpty(EditName) && (EditName.Length > 30))
				{
					EditName = EditName.Substring(0, 30);
				}

				if (!string.IsNullOrEmpty(EditDescription) && (EditDescription.Length > 180))
				{
					EditDescription = EditDescription.Substring(0, 180);
				}

				//-> determine if we need to send a msg for new item
				if (CurrentEditType == EditTypes.NEW)
				{
					if (EditName.Length > 0)
					{
						c = new SettingsLibCommand
						{
							CommandType = SettingsLibCommand.SettingsCommand.CreateNewItem,
							SettingsType = CurrentSettingsLibType,
							ChannelNumber = CurrentChannelNo + 1,   //++ because these indexes are '0' based
							Name = EditName,
							Description = EditDescription,
							CommandDirection = SettingsLibCommand.Direction.REQUEST
						};
					}

					//-> de-select any highlighted items
					foreach (LibItem item in LibItemList)
					{
						if (item.IsSelected)
						{
							item.IsSelected = false;
						}
					}
				}
				//-> determine if we need to update an item
				else if (CurrentEditType == EditTypes.RENAME)
				{
					if (SelectedItem != null)
					{
						if ((EditName != SelectedItem.Name) || (EditDescription != SelectedItem.Description))
						{
							if (EditName.Length > 0)
							{
								SelectedItem.Name = EditName;
							}

							SelectedItem.Description = EditDescription;

							c = new SettingsLibCommand
							{
								CommandType = SettingsLibCommand.SettingsCommand.RenameItem,
								ItemNumber = SelectedItem.Number,
								SettingsType = CurrentSettingsLibType,
								Name = SelectedItem.Name,
								Description = SelectedItem.Description,
								CommandDirection = SettingsLibCommand.Direction.REQUEST
							};
						}
					}
				}

				if (c != null)
				{
					BusyFlagSwitch = true;

					XElement XcommandList = c.GenerateXmlCommand();

					SendMessage(XcommandList.ToString());
				}
			}
			catch (Exception ex)
			{
				Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
					MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
			}
			finally
			{
				SetEditMode = false;
			}
		}

		private bool CanEditExit()
		{
			return _CanEditExit;
		}		

		/// <summary>
		/// Only hides the view. The instance stays cached in _Instances and is shown again by
		/// ShowSettingsDialog.
		/// </summary>
		private void MainExit(bool silentExit = false)
		{
			if (_myView != null)
			{
				_myView.Hide();
			}
		}

		private bool CanMainExit()
		{
			return _CanMainExit;
		}

		/// <summary>
		/// Shows busy for about 300 ms on a thread-pool task and returns at once, so the caller is
		/// not blocked.
		/// </summary>
		private void BrieflyShowBusy()
		{
			System.Threading.Tasks.Task.Run(() =>
			{
				BusyFlagSwitch = true;
				Thread.Sleep(300);
				BusyFlagSwitch = false;
			});
		}

		/// <summary>
		/// XmlMsgSplitter breaks the message into parts, which are written one after another to the
		/// same state variable in the order the splitter lists them.
		/// </summary>
		private void SendMessage(string message)
		{
			XmlMsgSplitter msgSplitter = new XmlMsgSplitter();
			msgSplitter.TxMessage(message.ToString());
			foreach (string msgPart in msgSplitter.MsgPartsToSend)
			{
				_mySettingsControlObj.SetStringValue(StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, msgPart);
			}
		}

		public delegate void Message(object sender, System.EventArgs e);

		#region SETUP OF VALIDATION RULES
		/// <summary>
		/// The IDataErrorInfo members report no errors: the indexer returns null for every property
		/// and Error is null, so bound edit fields never show validation errors.
		/// </summary>
		public string this[string propertyName]
		{
			get
			{
				return GetValidationError(propertyName);
			}
		}

		string GetValidationError(string propertyName)
		{
			string result = null;

			return result;
		}

		public string Error
		{
			get
			{
				return null;
			}
		}
		#endregion
	}
}
