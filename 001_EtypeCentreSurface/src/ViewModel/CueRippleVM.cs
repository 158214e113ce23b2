/*
 * Drives a cue ripple as a three-step workflow: choose device parameters, choose cues, then apply.
 * A request from CueRippleView moves the workflow into parameter selection.
 * CommandParameterSelDone then switches the surface object to its cue selection screen.
 * OnCueSelectionComplete enables CommandApply, and ApplyCommand runs the ripple on the shared
 * CueRippleObject, reports the outcome in a modal box and resets. Four bindable phase flags and
 * two private command flags hold the state, and every command's CanExecute reads them. Cancelling
 * from the command or from the centre screen button hides the view and resets at any step.
 */
using Galritra.Objects;
using Galritra.Utils.Commands;
using Etype_CentreSurface.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Etype_CentreSurface.ViewModel
{
    public class CueRippleVM : SharedUserControls.ViewModelBase
    {
        #region States Enumerator 

        /// <summary>
        /// Workflow steps understood by SetState; each value maps to one fixed set of flag
        /// assignments.
        /// </summary>
        private enum State
        {
            ParameterSelection,
            CueSelection,
            AllDone,
            Reset
        }

        /// <summary>
        /// Both events are subscribed through type names, so this instance handles every raised
        /// request and button press for as long as it stays subscribed.
        /// </summary>
        public CueRippleVM()
        {
            Etype_CentreSurface.CueRippleView.CueRippleRequestEvent += CueRippleView_CueRippleRequestEvent;
            AutomationCtrlObj.CentreScreenButtonPressedEvent += AutomationCtrlObj_CentreScreenButtonPressedEvent;

            // Chained assignment goes through the setters, so PropertyChanged is raised for all
            // four flags, each starting false.
            CueSelectionPhase = ParameterSelectionPhase = CueSelectionDone = ParameterSelectionDone = false;

            // The view model and the singleton surface object are linked both ways, so the surface
            // object can reach this instance through MyViewModel.
            _MySurfaceObject = CueRippleObject.MyReference;
            _MySurfaceObject.MyViewModel = this;  // we need a reference to my viewmodel here.
        }

        /// <summary>
        /// A centre screen button press always cancels the workflow. BeginInvoke queues the cancel
        /// on the dispatcher thread, because CancelCommand changes the view's Visibility, whatever
        /// thread raised the event.
        /// </summary>
        private void AutomationCtrlObj_CentreScreenButtonPressedEvent(object sender, CentreScreenButtonPressed e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                CancelCommand(null);
            }));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Each phase property raises PropertyChanged with a literal name, so that string must be
        /// changed whenever the property is renamed.
        /// </summary>
        public bool ParameterSelectionPhase
        {
            get
            {
                return _ParameterSelectionPhase;
            }
            set
            {
                _ParameterSelectionPhase = value;
                OnPropertyChanged("ParameterSelectionPhase");
            }
        }

        public bool ParameterSelectionDone
        {
            get
            {
                return _ParameterSelectionDone;
            }
            set
            {
                _ParameterSelectionDone = value;
                OnPropertyChanged("ParameterSelectionDone");
            }
        }

        public bool CueSelectionPhase
        {
            get
            {
                return _CueSelectionPhase;
            }
            set
            {
                _CueSelectionPhase = value;
                OnPropertyChanged("CueSelectionPhase");
            }
        }

        public bool CueSelectionDone
        {
            get
            {
                return _CueSelectionDone;
            }
            set
            {
                _CueSelectionDone = value;
                OnPropertyChanged("CueSelectionDone");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the workflow. The state change and surface call run on the thread pool, and only
        /// the command requery is sent back to the dispatcher.
        /// </summary>
        private void CueRippleView_CueRippleRequestEvent(object sender, CueRippleRequestEventArgs e)
        {
            //keep UI thread free
            Task.Run(() =>
            {
                SetState(State.ParameterSelection);

                // The first screen (Device parameter selection) comes only to life when button is in right state:
                _MySurfaceObject?.SetParameterSelectionMode(true);

                // Forces WPF to query CanExecute again, so the Cancel, Done and Apply buttons
                // reflect the flags that were just changed off the UI thread.
                Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
            });
        }

        /// <summary>
        /// Sets the phase properties and flags for the given state
        /// </summary>
        private void SetState(State currentState)
        {
            // The states are normally reached in the order ParameterSelection, CueSelection,
            // AllDone, then Reset. Only ParameterSelection and AllDone touch the command flags.
            switch (currentState)
            {
                // Entering this state disables Apply and enables Cancel. It also clears any done
                // markers left from an earlier ripple.
                case State.ParameterSelection:
                    ParameterSelectionPhase = true;
                    _CanApplyFlag = false;
                    _CancelFlag = true;
                    CueSelectionDone = ParameterSelectionDone = false;
                    _MySurfaceObject?.SetParameterSelectionMode(true);
                    break;
                case State.CueSelection:
                    ParameterSelectionDone = true;
                    ParameterSelectionPhase = false;
                    CueSelectionPhase = true;
                    break;

                // This is the only place _CanApplyFlag becomes true, so Apply stays disabled until
                // cue selection completes.
                case State.AllDone:
                    _CanApplyFlag = true;
                    CueSelectionDone = true;
                    CueSelectionPhase = false;
                    break;
                // Reset clears only the four phase flags. _CancelFlag and _CanApplyFlag keep their
                // values, which is why ApplyCommand restores _CancelFlag itself.
                case State.Reset:
                    CueSelectionDone = ParameterSelectionDone = false;
                    CueSelectionPhase = ParameterSelectionPhase = false;
                    break;
            }
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets or sets the cue ripple view.
        /// </summary>
        public static CueRippleView MyView { private get; set; }

        /// <summary>Indicates which buttons are active</summary>
        public ObservableCollection<bool> IsActive { get; set; }

        #endregion Properties

        /// <summary>Command to Cancel change</summary>
        public ICommand CommandCancel
        {
            get
            {
                // The command is created on first access and then cached, so every binding shares
                // one instance. Its CanExecute reads CanCancel.
                return _CommandCancel ?? (_CommandCancel = new RelayCommand<object>(
                               param => this.CanCancel(),
                               param => this.CancelCommand(param)));
            }
        }

        /// <summary>Command to finish the parameter selection</summary>
        public ICommand CommandParameterSelDone
        {
            get
            {
                return _CommandParameterSelDone ?? (_CommandParameterSelDone = new RelayCommand<object>(
                               param => this.CanParametersDone(),
                               param => this.ParameterSectionDone(param)));
            }
        }

        /// <summary>Command to apply the cue ripple</summary>
        public ICommand CommandApply
        {
            get
            {
                return _CommandApply ?? (_CommandApply = new RelayCommand<object>(
                               param => this.CanApply(),
                               param => this.ApplyCommand(param)));
            }
        }

        #region Command Methods

        /// <summary>
        /// Cancel is disabled only while ApplyCommand is running.
        /// </summary>
        private bool CanCancel() => _CancelFlag;

        /// <summary>
        /// The parameter is ignored. It is optional so that the button-press handler can call this
        /// directly.
        /// </summary>
        private void CancelCommand(object param = null)
        {
            if (MyView != null)
                MyView.Visibility = Visibility.Collapsed;

            //surfaceObject hides its parts also
            _MySurfaceObject?.SetParameterSelectionMode(false);
            SetState(State.Reset);
        }

        /// <summary>
        /// Done is available only during the parameter selection phase, so it disables itself once
        /// SetState(CueSelection) clears that flag.
        /// </summary>
        private bool CanParametersDone() => ParameterSelectionPhase;

        /// <summary>
        /// The state is set at once on the calling thread and set again inside the dispatcher
        /// callback, just before the surface object swaps the parameter screen for the cue
        /// selection screen.
        /// </summary>
        private void ParameterSectionDone(object param)
        {
            SetState(State.CueSelection);

            //keep UI thread free
            Task.Run(() =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetState(State.CueSelection);
                    //Device selection screen is not visible, instead of that the cue selection screen becomes visible.
                    _MySurfaceObject?.SetParameterSelectionMode(false);
                    _MySurfaceObject?.CmdCueSelectionScreen(true);
                    CommandManager.InvalidateRequerySuggested();
                }));
            });
        }

        /// <summary>
        /// This is called when last cue has been selected
        /// </summary>
        internal void OnCueSelectionComplete()
        {
            // Moving to AllDone enables Apply. The requery makes the Apply button pick that up
            // without waiting for user input.
            SetState(State.AllDone);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Both flags are cleared first, so Apply and Cancel stay disabled while ApplyCueRipple
        /// runs and the modal result box is open. ShowDialog blocks until the user dismisses it,
        /// and only then are the view hidden and the state reset.
        /// </summary>
        private void ApplyCommand(object param)
        {
            _CanApplyFlag = false;
            _CancelFlag = false;
            CommandManager.InvalidateRequerySuggested();
            // _MySurfaceObject is dereferenced without a null check here, unlike the other calls.
            bool allOk = _MySurfaceObject.ApplyCueRipple();
            if (allOk)
            {
                SharedUserControls.MessageBoxWnd MyMsgBoxWnd = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, 2);
                string strMsg = $"Cue Ripple sucessfully completed.";
                MyMsgBoxWnd.MessageBoxWind(App.ScreenIndex, "Cue Ripple", strMsg, MessageBoxButton.OK, SharedUserControls.MessageBoxWnd.MessageType.MsgInfo, false);
                MyMsgBoxWnd.ShowDialog();
            }
            else
            {
                SharedUserControls.MessageBoxWnd MyMsgBoxWnd = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, 2);
                string strMsg = $"Cue Ripple unexpected failure!";
                MyMsgBoxWnd.MessageBoxWind(App.ScreenIndex, "Error!", strMsg, MessageBoxButton.OK, SharedUserControls.MessageBoxWnd.MessageType.MsgError, false);
                MyMsgBoxWnd.ShowDialog();

            }
            if (MyView != null)
                MyView.Visibility = Visibility.Collapsed;

            ((CentreSurfaceDm)_MySurfaceObject.MyDeviceManager).DisplayActiveShowCueWindow();

            SetState(State.Reset);
            // Reset leaves _CancelFlag false from the start of this method, so it is set back to
            // true for the next ripple.
            _CancelFlag = true;
        }

        private bool CanApply() => _CanApplyFlag;

        #endregion
        //-------------------------------------------------------------------------
        #region -  Fields -
        private CueRippleObject _MySurfaceObject;

        /// <summary>
        /// Initial values enable Cancel and disable Apply before any ripple has been requested.
        /// </summary>
        private bool _CancelFlag = true;
        private bool _CanApplyFlag = false;
        private bool _ParameterSelectionPhase;
        private bool _ParameterSelectionDone;
        private bool _CueSelectionPhase;
        private bool _CueSelectionDone;

        private RelayCommand<object> _CommandCancel;
        private RelayCommand<object> _CommandParameterSelDone;
        private RelayCommand<object> _CommandApply;

        #endregion Fields
    }
}
