using Galritra.Objects;
using Galritra.Utils.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Etype_CentreSurface.ViewModel
{
    /// <summary>
    /// CueRippleVM is resposible for the viewmodel and command suport of cue ripple operations.
    /// </summary>
    public class CueRippleVM : SharedUserControls.ViewModelBase
    {
        public static CueRippleView MyView { private get; set; }
        public ObservableCollection<bool> IsActive { get; set; }
        #region Private/Protected Data Members
        CueRippleObject _MySurfaceObject;
        bool _ParameterSelectionPhase;
        bool _ParameterSelectionDone;
        bool _CueSelectionPhase;
        bool _CueSelectionDone;
        #endregion
        /// <summary>
        /// This instance registers itself with the shared CueRippleObject, so that object can call
        /// back into this view model.
        /// </summary>
        public CueRippleVM()
        {
            //Initialize events
            CueRippleView.CueRippleRequestEvent += CueRippleView_CueRippleRequestEvent;
            AutomationCtrlObj.CentreScreenButtonPressedEvent += AutomationCtrlObj_CentreScreenButtonPressedEvent;

            // Everything starts false, so Parameters Done and Apply stay disabled until a ripple
            // request arrives.
            ParameterSelectionPhase = CueSelectionPhase = false;
            ParameterSelectionDone = CueSelectionDone = false;

            _MySurfaceObject = CueRippleObject.MyReference;
            _MySurfaceObject.MyViewModel = this;
        }

        /// <summary>
        /// Handles event from any displayed automation control screen (DX9/D&B/Cyrix specifically) "back" button.
        /// Added for cancel function so user doesn't have to navigate back to CENTRESURFACE mode but could just select
        /// another automation console on which to navigate. Only supports DX9, D&B or Cyrix automation screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Is a value representing the state variable id of the control who raised the event.. </param>
        private void AutomationCtrlObj_CentreScreenButtonPressedEvent(object sender, CentreScreenButtonPressed e)
        {
            // cancel(close) the cue ripple window
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The button event may be raised off the UI thread. CancelCommand sets view
                // visibility, so it is queued on the Dispatcher.
                CancelCommand();
            }));
        }

        #region Public Properties for state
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

        #region EventHandler and Methods
        /// <summary>
        /// Handles event from weblink when CuelistRipple button is clicked on the Cyrix/D&B automation screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CueRippleView_CueRippleRequestEvent(object sender, CueRippleRequestEventArgs e)
        {
            // The request is handled on a worker task. InvalidateRequerySuggested makes WPF
            // re-query CanExecute, so the hex buttons pick up the new phase.
            Task.Run( () =>
            {
                SetState(State.ParameterSelection);
                _MySurfaceObject?.SetParameterSelectionMode(true);
                this.Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
            });
        }


        /// <summary>
        /// Normal order is ParameterSelection, then CueSelection, then AllDone. Reset follows a
        /// cancel or a completed apply.
        /// </summary>
        enum State { ParameterSelection, CueSelection, AllDone, Reset };
        void SetState(State currentState)
        {
            switch (currentState)
            {
                // Clearing both done flags makes a repeated request start clean. Apply stays off
                // and Cancel stays on until the cues are chosen.
                case State.ParameterSelection:
                    ParameterSelectionPhase = true;

                    _CanApplyFlag = false;
                    _CancelFlag = true;
                    ParameterSelectionDone = CueSelectionDone = false;
                    _MySurfaceObject?.SetParameterSelectionMode(true);
                    break;
                case State.CueSelection:
                    ParameterSelectionDone = true;
                    ParameterSelectionPhase = false;
                    CueSelectionPhase = true;
                    break;
                // This is the only state that enables Apply.
                case State.AllDone:
                    _CanApplyFlag = true;
                    CueSelectionDone = true;
                    CueSelectionPhase = false;
                    break;
                // Reset does not touch _CanApplyFlag or _CancelFlag; callers set those themselves.
                case State.Reset:
                    ParameterSelectionDone = CueSelectionDone = false;
                    ParameterSelectionPhase = CueSelectionPhase = false;
                    break;
            }
        }

        #endregion



        #region Commands for the cue ripple view model

        private RelayCommand<object> _CommandCancel;
        private RelayCommand<object> _CommandParameterSelDone;
        private RelayCommand<object> _CommandApply;

        //Public Command accessors for the view model, linked to view's hex button commands.
        public ICommand CommandCancel
        {
            get
            {
                // Commands are built once and cached, so the view always binds to the same
                // instance.
                return _CommandCancel ?? (_CommandCancel = new RelayCommand<object>(param => CanCancel(),
                        param => CancelCommand(param)));
            }
        }

        public ICommand CommandParameterSelDone
        {
            get
            {
                return _CommandParameterSelDone ?? (_CommandParameterSelDone = new RelayCommand<object>(param => CanParametersDone(),
                        param => ParameterSectionDone(param)));
            }
        }


        public ICommand CommandApply
        {
            get
            {
                return _CommandApply ?? (_CommandApply = new RelayCommand<object>(param => CanApply(),
                        param => ApplyCommand(param)));
            }
        }

        bool _CancelFlag = true;
        private bool CanCancel()
        {
            return _CancelFlag;
        }

        //Cancels the cue actions, used as a command from the view model.
        //cancel button or back button (DX9/D&B/Cyrix automation screen).
        private void CancelCommand(object param = null)
        {
            // MyView is static and assigned from outside, so it may be null when no view has been
            // registered.
            if (MyView != null)
                MyView.Visibility = Visibility.Hidden;

            _MySurfaceObject?.SetParameterSelectionMode(false);
            SetState(State.Reset);
        }

        //Command Methods
        private bool CanParametersDone()
        {
            return ParameterSelectionPhase;
        }

        //Handles selctions for the by parameters button
        private void ParameterSectionDone(object param)
        {

            // The state is set at once so that ParameterSelectionPhase turns false and a second
            // press is refused. It is set again on the Dispatcher together with the mode switch.
            SetState(State.CueSelection);
            Task.Run(new Action(() =>
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetState(State.CueSelection);

                    //turn of parameter selection mode and turn on cue selection mode
                    _MySurfaceObject?.SetParameterSelectionMode(false);
                    _MySurfaceObject?.CmdCueSelectionScreen(true);

                    CommandManager.InvalidateRequerySuggested();

                }));
            }));
        }
        /// <summary>
        /// Moves to AllDone, the step that enables Apply, and forces a CanExecute re-query.
        /// </summary>
        internal void OnCueSelectionComplete()
        {
            this.SetState(State.AllDone);
            CommandManager.InvalidateRequerySuggested();
        }

        //Apply Cue Ripple button command
        bool _CanApplyFlag = false;
        private void ApplyCommand(object param)
        {
            // Both flags are cleared and re-queried before ApplyCueRipple, so Apply and Cancel are
            // refused while the ripple runs.
            _CanApplyFlag = false;
            _CancelFlag = false;

            CommandManager.InvalidateRequerySuggested();
            bool status = _MySurfaceObject.ApplyCueRipple();
            if (status)
            {
                string msg = string.Format("Cue Ripple sucessfully completed.");
                SharedUserControls.MessageBoxWnd messageBoxWind = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0);  //set to 200ms delay bacause of possible mouse button upclick from applying cue ripple
                messageBoxWind.MessageBoxWind(App.ScreenIndex, "Cue Ripple", msg, MessageBoxButton.OK, SharedUserControls.MessageBoxWnd.MessageType.Information);
                messageBoxWind.ShowDialog();
            }
            else
            {
                string msg = string.Format("Cue Ripple unexpected failure!");
                SharedUserControls.MessageBoxWnd messageBoxWind = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0);  //set to 200ms delay bacause of possible mouse button upclick from applying cue ripple
                messageBoxWind.MessageBoxWind(App.ScreenIndex, "Error!", msg, MessageBoxButton.OK, SharedUserControls.MessageBoxWnd.MessageType.Error);
                messageBoxWind.ShowDialog();
            }

            if (MyView != null)
                MyView.Visibility = Visibility.Hidden;

            //Ripple Cue and close this view and back to CueListMaster view. Reset state
            ((Galritra.Etype_CentreSurface.CentreSurfaceDm)_MySurfaceObject.MyDeviceManager).DisplayActiveShowCueWindow();
            SetState(State.Reset);
            _CancelFlag = true;
        }

        private bool CanApply()
        {
            return _CanApplyFlag;
        }
        #endregion
    }
}
