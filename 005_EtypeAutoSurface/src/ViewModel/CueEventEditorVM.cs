/*
 * Drives a modeless editor dialog for a single cue event. SetupEditEventBox copies the event's
 * channel and two parameters into bindable properties, blurs the owner's panel and shows the
 * dialog. The parameter setters parse input and clamp it to the current minimum and maximum,
 * letting int.MaxValue through unchanged to mark a parameter that is not used. On exit the edited
 * values are written back into the same item and handed to the owning CueEventSettingsVM through
 * EventEditorCallback. On delete the user must confirm before that view model deletes its selected
 * event. Callers get one shared instance through Factory.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using Galritra.Utils.Commands;

namespace Etype_AutoSurface.ViewModel
{
    public class CueEventEditorVM : ViewModelBase, IDataErrorInfo
    {
        #region attributes
        private RelayCommand<object> _exitCommand;
        private RelayCommand<object> _deleteCommand;
        private RelayCommand<object> _UnlockSurfaceCommand;
        private const string STR_DeleteEvent = "Delete  Event";
        private const string STR_DeleteEventRUSure = "Deleting Event - Are you sure?";
        private const string STR_AddNewEntry = "Add New Entry:";
        private const string STR_Editing = "Editing: ";
        #endregion
        #region Class Attributes
        /// <summary>
        /// The event being edited; Exit writes the edited values back into this item.
        /// </summary>
        private CueEventViewItem _cueEventViewItem;
        /// <summary>
        /// Mode of the current edit, passed back unchanged to EventEditorCallback.
        /// </summary>
        private EditMode _EditMode;
        /// <summary>
        /// Shared instance handed out by Factory. The constructor is private, so every caller edits
        /// through this one object, and its property values carry over from one edit to the next.
        /// </summary>
        public static CueEventEditorVM instance = null;
        private bool _CanExit = true;
        #endregion
        #region PrivateAttributes
        private string _HeaderText;
        private string _MsgTypeText;
        private Int32 _ChannelNo;
        private Boolean _IsSelectorVisible;
        private Int32 _NoOfChannels;
        private String _Param1Name;
        private String _Param1Value;
        private String _Note;
        private Int32 _Param1Max;
        private Int32 _Param1Min;
        private Boolean _IsParam1Note;
        private Boolean _IsParam1Value;
        private String _Param2Name;
        private String _Param2Value;
        private Int32 _Param2Max;
        private Int32 _Param2Min;
        private Boolean _IsParam1Visible;
        private Boolean _IsParam2Visible;
        private Boolean _IsDeleteVisible;
        #endregion
        #region Events
        /// <summary>
        /// Raised on exit and on delete, before the dialog is hidden.
        /// </summary>
        public event EventHandler RequestClose;
        #endregion
        #region Enum
        /// <summary>
        /// INSERT_MODE hides the delete button, EDIT_MODE shows it, and EDIT_NO_DELETE_MODE edits
        /// without it.
        /// </summary>
        public enum EditMode { INSERT_MODE, EDIT_MODE, EDIT_NO_DELETE_MODE }
        #endregion
        #region Class Properties
        private CueEventEditorVM()
        {
        }

        public static CueEventEditorVM Factory()
        {
            if (instance == null)
            {
                instance = new CueEventEditorVM();
            }
            return instance;
        }
        /// <summary>
        /// The owning settings view model. It must be set before SetupEditEventBox runs, because
        /// blurring and unblurring its panel dereference it without a null check.
        /// </summary>
        internal CueEventSettingsVM MidiEditorVM { get; set; }
        #endregion
        #region PrivateProperties
        public String HeaderText
        {
            get { return _HeaderText; }
            set
            {
                _HeaderText = value;
                OnPropertyChanged("HeaderText");
            }
        }
        public String MsgTypeText
        {
            get { return _MsgTypeText; }
            set
            {
                _MsgTypeText = value;
                OnPropertyChanged("MsgTypeText");
            }
        }
        public Int32 ChannelNo
        {
            get { return _ChannelNo; }
            set
            {
                _ChannelNo = value;
                OnPropertyChanged("ChannelNo");
            }
        }
        public Boolean IsSelectorVisible
        {
            get { return _IsSelectorVisible; }
            set
            {
                _IsSelectorVisible = value;
                OnPropertyChanged("IsSelectorVisible");
            }
        }
        public Int32 NoOfChannels
        {
            get { return _NoOfChannels; }
            set
            {
                _NoOfChannels = value;
                OnPropertyChanged("NoOfChannels");
            }
        }
        public String Param1Name
        {
            get { return _Param1Name; }
            set
            {
                _Param1Name = value;
                OnPropertyChanged("Param1Name");
            }
        }
        public String Param1Value
        {
            get { return _Param1Value; }
            // Input that is null, empty or not an integer falls back to Param1Min; any other input
            // is clamped. With a range of 0 to 127, '200' becomes '127' and '-5' becomes '0'. The
            // stored text is always the resulting number, and Note is refreshed from it on every
            // set.
            set
            {
                var number = _Param1Min;
                if (!string.IsNullOrEmpty(value) && Int32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
                {
                    number = Clamp(result, _Param1Min, _Param1Max);
                }
                _Param1Value = number.ToString(CultureInfo.InvariantCulture);
                OnPropertyChanged("Param1Value");
                Note = CueEventViewItem.GetNoteNameFromNumber(number);
            }
        }
        public String Note
        {
            get { return _Note; }
            set
            {
                _Note = value;
                OnPropertyChanged("Note");
            }
        }
        public Int32 Param1Max
        {
            get { return _Param1Max; }
            set
            {
                _Param1Max = value;
                OnPropertyChanged("Param1Max");
            }
        }
        public Int32 Param1Min
        {
            get { return _Param1Min; }
            set
            {
                _Param1Min = value;
                OnPropertyChanged("Param1Min");
            }
        }
        /// <summary>
        /// Both flags depend on IsParam1Visible, so setting IsParam1Visible raises their change
        /// events too.
        /// </summary>
        public Boolean IsParam1Note
        {
            get { return _IsParam1Note && _IsParam1Visible; }
            set
            {
                _IsParam1Note = value;
                OnPropertyChanged("IsParam1Note");
            }
        }
        public Boolean IsParam1Value
        {
            get { return _IsParam1Value && _IsParam1Visible; }
            set
            {
                _IsParam1Value = value;
                OnPropertyChanged("IsParam1Value");
            }
        }
        public String Param2Name
        {
            get { return _Param2Name; }
            set
            {
                _Param2Name = value;
                OnPropertyChanged("Param2Name");
            }
        }
        public String Param2Value
        {
            get { return _Param2Value; }
            // Follows the same parse and clamp rule as Param1Value, without the note lookup.
            set
            {
                var number = _Param2Min;
                if (!string.IsNullOrEmpty(value) && Int32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
                {
                    number = Clamp(result, _Param2Min, _Param2Max);
                }
                _Param2Value = number.ToString(CultureInfo.InvariantCulture);
                OnPropertyChanged("Param2Value");
            }
        }
        public Int32 Param2Max
        {
            get { return _Param2Max; }
            set
            {
                _Param2Max = value;
                OnPropertyChanged("Param2Max");
            }
        }
        public Int32 Param2Min
        {
            get { return _Param2Min; }
            set
            {
                _Param2Min = value;
                OnPropertyChanged("Param2Min");
            }
        }
        public Boolean IsParam1Visible
        {
            get { return _IsParam1Visible; }
            set
            {
                _IsParam1Visible = value;
                OnPropertyChanged("IsParam1Visible");
                OnPropertyChanged("IsParam1Note");
                OnPropertyChanged("IsParam1Value");
            }
        }
        public Boolean IsParam2Visible
        {
            get { return _IsParam2Visible; }
            set
            {
                _IsParam2Visible = value;
                OnPropertyChanged("IsParam2Visible");
            }
        }
        public Boolean IsDeleteVisible
        {
            get { return _IsDeleteVisible; }
            set
            {
                _IsDeleteVisible = value;
                OnPropertyChanged("IsDeleteVisible");
            }
        }
        /// <summary>
        /// Dialog obtained in SetupEditEventBox; Exit and DeleteEvent hide it when it is set.
        /// </summary>
        private CueEventEditorDialog editMidiEventBox { get; set; }
        #endregion
        #region Commands
        /// <summary>
        /// Each command is created on first access and cached. Exit is enabled through CanExit,
        /// while delete and unlock are always enabled because CanDoit returns true.
        /// </summary>
        public ICommand CommandExit =>
            _exitCommand ?? (_exitCommand = new RelayCommand<object>(param => CanExit(), param => Exit()));

        public ICommand CommandDelete =>
    _deleteCommand ?? (_deleteCommand = new RelayCommand<object>(param => CanDoit(), param => DeleteEvent()));

        /// <summary>
        /// Only removes the blur from the owner's panel; the dialog itself is left open.
        /// </summary>
        public ICommand CommandUnlockSurface =>
            _UnlockSurfaceCommand ?? (_UnlockSurfaceCommand = new RelayCommand<object>(param => CanDoit(), param => UnBlurParent()));
        #endregion
        #region PublicMethods
        /// <summary>
        /// All properties are filled before the dialog is shown, so it opens with this event's
        /// values.
        /// </summary>
        public void SetupEditEventBox(CueEventViewItem eventViewItem, EditMode editMode)
        {
            switch (editMode)
            {
                case EditMode.INSERT_MODE:
                    HeaderText = STR_AddNewEntry;
                    IsDeleteVisible = false;
                    break;
                case EditMode.EDIT_MODE:
                    HeaderText = STR_Editing;
                    IsDeleteVisible = true;
                    break;
                case EditMode.EDIT_NO_DELETE_MODE:
                    HeaderText = STR_Editing;
                    IsDeleteVisible = false;
                    break;
            }

            // The channel selector appears only when the event has channels; NoOfChannels 0 hides
            // it.
            IsSelectorVisible = eventViewItem.NoOfChannels > 0;
            MsgTypeText = eventViewItem.Name;
            ChannelNo = eventViewItem.ChannelNo;
            NoOfChannels = eventViewItem.NoOfChannels;
            Param1Name = eventViewItem.P1Name;
            // Minimum and maximum must be set before the value, because the value setter clamps
            // against whatever range is current. If the value came first, it could be clamped to
            // the previous event's range.
            Param1Max = eventViewItem.P1Max;
            Param1Min = eventViewItem.P1Min;
            IsParam1Note = eventViewItem.P1Type == CueEventParamsDef.ParamType.NOTE;
            Param1Value = eventViewItem.P1Value.ToString(CultureInfo.InvariantCulture);
            IsParam1Value = eventViewItem.P1Type != CueEventParamsDef.ParamType.NOTE;
            // int.MaxValue marks an unused parameter: Clamp leaves it unchanged and the parameter
            // is hidden.
            IsParam1Visible = eventViewItem.P1Value != int.MaxValue;
            Param2Name = eventViewItem.P2Name;
            Param2Max = eventViewItem.P2Max;
            Param2Min = eventViewItem.P2Min;
            Param2Value = eventViewItem.P2Value.ToString(CultureInfo.InvariantCulture);
            IsParam2Visible = eventViewItem.P2Value != int.MaxValue;
            _cueEventViewItem = eventViewItem;
            _EditMode = editMode;
            editMidiEventBox = CueEventEditorDialog.Factory(this);
            // Blurs the owner's panel while the modeless dialog is open; Exit, DeleteEvent and the
            // unlock command remove the blur.
            BlurParent();
            Logger.Write(string.Format("SHOWING EVENT EDITOR 2 , Thread {0}", Thread.CurrentThread.ManagedThreadId.ToString()));
            editMidiEventBox.Show();
        }
        #endregion
        #region PrivateMethods
        /// <summary>
        /// Closes and hides the dialog before showing the modal confirmation. On Cancel nothing is
        /// deleted and the editor stays hidden. On OK the owner deletes its own selected event, not
        /// the item held here. Exceptions from the confirmation or the deletion are logged and not
        /// rethrown.
        /// </summary>
        private void DeleteEvent()
        {
            UnBlurParent();
            try
            {
                // Copying the delegate before invoking it keeps the null check and the call on the
                // same subscriber list.
                var handler = RequestClose;
                handler?.Invoke(this, EventArgs.Empty);
                if (editMidiEventBox != null)
                {
                    Logger.Write(string.Format("HIDING EVENT EDITOR 3 , Thread {0}", Thread.CurrentThread.ManagedThreadId.ToString()));
                    editMidiEventBox.Hide();
                }

                var messageBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                messageBox.MessageBoxWind(App.ScreenIndex, STR_DeleteEvent, STR_DeleteEventRUSure, MessageBoxButton.OKCancel);
                messageBox.ShowDialog();
                if (messageBox.Result == MessageBoxResult.OK)
                {
                    if (MidiEditorVM != null)
                    {
                        MidiEditorVM.DeleteSelectedEvent();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                       MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception), exception.ToString()));
            }
        }

        /// <summary>
        /// Writes the edited channel and parameters back into the item and hands it, with the
        /// original mode, to the owner. Without an owner the dialog still closes, but the edits are
        /// not written back. Unlike DeleteEvent, this method catches no exceptions.
        /// </summary>
        private void Exit()
        {
            UnBlurParent();
            var handler = RequestClose;
            handler?.Invoke(this, EventArgs.Empty);
            if (editMidiEventBox != null)
            {
                Logger.Write(string.Format("HIDING EVENT EDITOR 4, Thread {0}", Thread.CurrentThread.ManagedThreadId.ToString()));
                editMidiEventBox.Hide();
            }
            if (MidiEditorVM != null)
            {
                _cueEventViewItem.ChannelNo = ChannelNo;
                // Parsed from the stored text, which the setters always keep as a plain integer
                // string.
                _cueEventViewItem.P1Value = UInt32.Parse(Param1Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                _cueEventViewItem.P2Value = UInt32.Parse(Param2Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                MidiEditorVM.EventEditorCallback(_cueEventViewItem, _EditMode);
            }
        }

        /// <summary>
        /// Clamps to the range min to max but lets int.MaxValue through, so the unused-parameter
        /// marker survives. For example, with 0 to 127, 200 gives 127, -5 gives 0, and 2147483647
        /// stays 2147483647.
        /// </summary>
        private static Int32 Clamp(Int32 value, Int32 min, Int32 max)
        {
            var result = 0;
            if (value == Int32.MaxValue)
                result = value;
            else
                result = (value < min) ? min : (value > max) ? max : value;
            return result;
        }

        private void BlurParent()
        {
            // Applies a blur of radius 10 to the owner's panel; MidiEditorVM must be set.
            MidiEditorVM.CueEventEditorPanel.Effect = new BlurEffect { Radius = 10 };
        }

        private void UnBlurParent()
        {
            MidiEditorVM.CueEventEditorPanel.Effect = null;
        }

        private bool CanExit()
        {
            return _CanExit;
        }

        private bool CanDoit()
        {
            return true;
        }
        #endregion
        #region IDataErrorInfo Interface
        /// <summary>
        /// Returns null, and so does the per-property indexer, so bindings never report validation
        /// errors; the setters clamp out-of-range input instead.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        string GetValidationError(string propertyName)
        {
            return null;
        }

        public string this[string propertyName] => GetValidationError(propertyName);
        #endregion
    }
}
