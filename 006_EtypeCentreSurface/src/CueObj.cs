using Galritra;
using Galritra.Events;
using Galritra.Objects;
using LorroFen;
using Etype_CentreSurface.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Etype_CentreSurface
{
    public partial class CueObj : SurfaceObject, IDisposable
    {
        private Menu _Local_mn;
		private const string STR_SHOW = "SHOW: ";
        private const string STR_PROJECT = "PROJECT: ";
        private const string STR_ExceptionMsg = "Unexpected exception in method: '{0}', message: '{1}'.";

        #region Construtor/Destructor
        /// <summary>
        /// Private so instances come only from Create. Handle and Name are set by Create's object
        /// initializer after this body runs, so they can't be used here.
        /// </summary>
        private CueObj(CentreSurfaceDm dm)
            : base(dm)
        {
            if (this.ShowModel != null)
                this.ShowModel.StoreState = ShowViewModel.StoreStates.invalid;
            MyDeviceManager = dm;
            SvFunctionMap = new Dictionary<CueSvIds, CommandHandler>();
            if (this.ShowModel != null)
                this.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
        }

        /// <summary>
        /// Dispose(false) releases nothing; a call to Dispose() suppresses this finalizer.
        /// </summary>
        ~CueObj()
        {
            Dispose(false);
        }
        #endregion Constructor/Destructor

        #region Properties 
        public Menu Local_mn
        {
            get { return _Local_mn; }
            set { _Local_mn = value; }
        }

		private CentreSurfaceDm MyDeviceManager { get; set; }

		private CueWindow ActiveShowCueWindow { get; set; }

		/// <summary>
		/// Contains the current entries that have been set up in the show file
		/// </summary>
		public ShowViewModel ShowModel { get; private set; }

		public CueActionsWindow CueActionsScreen { get; private set; }
        public String LoadedCueNo
        {
            get
            {
                if (this.ShowModel == null)
                    return null;
                return this.ShowModel.LoadedCueNumber;
            }
        }

        private Dictionary<CueSvIds, CommandHandler> SvFunctionMap { get; set; }

        #endregion Properties


        #region Public Functions
        /// <summary>
        /// Restarts the two-press store sequence, so the next STORE press counts as a first press.
        /// The menu work is queued on this object's Dispatcher and runs after this method returns.
        /// </summary>
        public void MenuPressed()
        {
            if (this.ShowModel != null)
                this.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
            this.Dispatcher.BeginInvoke((Action)(() =>
              {
                  {
                      if (Local_mn != null)
                      {
                          if (this.ShowModel != null && this.ActiveShowCueWindow != null)
                              this.ActiveShowCueWindow.PropCueOptionsShown = false;
                          Local_mn.DisplayMenuWindow();
                      }
                  }
              }));
        }

        /// <summary>
        /// Two-press store: the first press shows the config buttons and cue options, and the
        /// second adds a cue at the end of the list. Presses in a Processing state are logged and
        /// ignored. The invalid state matches no case, so that press is dropped.
        /// </summary>
        public void StorePressed()
        {
            try
            {
                // With no show loaded, ShowModel is null; the exception is caught and logged
                // below.
                switch (this.ShowModel.StoreState)
                {
                    case ShowViewModel.StoreStates.WaitingForFirstPress:
                        Logger.Write("STORE button presssed while waiting for first press");
                        this.ShowModel.StoreState = ShowViewModel.StoreStates.ProcessingFirstPress;
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            CueActionsWindow.Reference.ShowDeleteButton(false);
                            CueActionsWindow.Reference.ShowConfigButtons(true);
                            this.ActiveShowCueWindow.PropCueOptionsShown = true;

                        }));
                        // BeginInvoke returns without waiting, so this state is set before the
                        // queued UI work has run.
                        this.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForSecondPress;
                        break;

                    case ShowViewModel.StoreStates.WaitingForSecondPress:
                        Logger.Write("STORE button presssed while waiting for second press");
                        this.ShowModel.StoreState = ShowViewModel.StoreStates.ProcessingSecondPress;
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            this.ActiveShowCueWindow.Activate();
                            this.ShowModel.AddtoEndCue();
                            this.ActiveShowCueWindow.PropCueOptionsShown = false;
                        }));
                        this.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
                        break;

                    case ShowViewModel.StoreStates.ProcessingFirstPress:
                        Logger.Write("STORE button pressed while processing the first press - ignored!");
                        break;

                    case ShowViewModel.StoreStates.ProcessingSecondPress:
                        Logger.Write("STORE button pressed while processing the second press - ignored!");
                        break;
                }
            }
            catch (Exception gex)
            {
                Logger.Write(gex);
            }
        }

        /// <summary>
        /// Does nothing until a show is loaded. Unlike SelectNextCue, this also shows a hidden cue
        /// window.
        /// </summary>
        public void SelectPreviousCue()
        {
            if (ShowModel != null)
                Dispatcher.BeginInvoke((Action)(() =>
                      {
                          ShowModel.SelectionMoveUp();
                          if (this.ActiveShowCueWindow != null)
                          {
                              ActiveShowCueWindow.Show();
                              ActiveShowCueWindow.Activate();
                          }
                      }));

        }

        public void DisplayActiveShow()
        {
            CueActionsWindow.Factory(MyDeviceManager);
            var cw = GetCueWindow(EcoProp.ShowActiveLocation);
            cw.Show();
            cw.Activate();
        }

        /// <summary>
        /// The store sequence is reset even when no cue window exists yet; the window work runs
        /// later on the dispatcher.
        /// </summary>
        public void DisplayActiveShowCueWindow()
        {
            if (ShowModel != null)
            {
                if (ActiveShowCueWindow != null)
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        ActiveShowCueWindow.PropCueOptionsShown = false;
                        DisplayCueListWindow();
                    }));
                ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
            }
        }

        public CueWindow ActiveCuewWindow
        {
            get { return ActiveShowCueWindow; }
        }


        /// <summary>
        /// Show is skipped for a window that is already visible; Activate always runs. Expects
        /// ActiveShowCueWindow to be set.
        /// </summary>
        private void DisplayCueListWindow()
        {
            {
                if (ActiveShowCueWindow.Visibility != Visibility.Visible)
                    ActiveShowCueWindow.Show();
                ActiveShowCueWindow.Activate();
            }
        }


        public void SelectNextCue()
        {
            if (ShowModel != null)
                Dispatcher.BeginInvoke((Action)(() =>
                 {
                     ShowModel.SelectionMoveDown();
                     if (ActiveShowCueWindow != null)
                         ActiveShowCueWindow.Activate();                     
                 }));

        }


        #endregion Public Functions

        #region Static functions
        public static CueObj Create(CentreSurfaceDm deviceManager, UInt16 handle, String name)
        {
            return new CueObj(deviceManager)
            {
				Handle = handle,
				Name = name,
			};
        }
        #endregion Static functions

        #region IDisposable Members

        /// <summary>
        /// Destructor
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

		public CueWindow ActiveCueWindow
		{
			get
			{
				return ActiveShowCueWindow;
			}
		}

		#endregion IDisposable Members

		#region Delegates
		public delegate void CommandHandler(CueSvIds SvID);
        #endregion Delegates

        #region Private functions

        /// <summary>
        /// Setup cue window after load show - either no window created yet or 
        /// the first time a a new show is loaded.
        /// </summary>
        /// <param name="CurrentShowLocation"></param>
        public CueWindow GetCueWindow(String CurrentShowLocation)
        {
			ShowModel = ShowViewModel.Create(CurrentShowLocation, MyDeviceManager);
            CueActionsWindow ca = CueActionsWindow.Factory(MyDeviceManager);

            if (ActiveShowCueWindow == null)
                ActiveShowCueWindow = CueWindow.Create(MyDeviceManager, CurrentShowLocation);
            if (ActiveShowCueWindow != null)
            {
                EcoProp.Save();
                ActiveShowCueWindow.Top = App.CentralTop;
                ActiveShowCueWindow.Left = App.CentralLeft;
                if (DALRIVIK_Consoletype == eDALRIVIK_ConsoleType.Mixing)
                {
                    // On a Mixing console Top is overridden to minus the central screen height,
                    // e.g. 1080 gives -1080, whatever App.CentralTop is.
                    ActiveShowCueWindow.Top = -CentralScrenHeight;
                }
				// The cue actions window and the cue window share one model, so actions and the
				// list act on the same cues.
				ca.DataContext = ActiveShowCueWindow.DataContext = ShowModel;
                ActiveShowCueWindow.DataContext = ShowModel;
                ActiveShowCueWindow.ShowNameHead.Text = CueObj.STR_PROJECT + EcoProp.ProjectActiveName + " / SHOW: " + EcoProp.ShowActiveName;
                return ActiveShowCueWindow;
            }
            else
                return null;
        }

        /// <summary>
        /// Just calls the device manager RecallCue - no extra contex
        /// </summary>
        /// <param name="cueLocation"></param>
        public void RecallCue(String cueLocation)
        {
            try
            {
				float OverrideFadeTime = ShowModel.SelectedCue.AutofadeUpTime;

				float localDownTime = ShowModel.SelectedCue.AutofadeDownTime;

				ulong localReplayScopeMask = ShowModel.SelectedCue.ReplayScopeMask;

				byte[] localAutoFadeInputs = ShowModel.SelectedCue.AutoFadeChannels;

				List<CueFilterSelection> localFilterSelection = ShowModel.SelectedCue.FilterSelectionList;

				// Bit 1 is always set whatever the cue stored, e.g. a mask of 0x5 is sent as 0x7.
				localReplayScopeMask |= 2UL;

				MyDeviceManager.RecallCue(cueLocation, localReplayScopeMask, OverrideFadeTime, localDownTime, localAutoFadeInputs, localFilterSelection);


			}
            catch (Exception ex)
            {
                // The message carries the method name and the full exception text; nothing is
                // rethrown.
                Logger.Write(String.Format(CueObj.STR_ExceptionMsg, MethodBase.GetCurrentMethod().Name, ex.ToString()));
            }
        }

        #endregion Private Functions

        #region IDisposable Support
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the 
        // runtime from inside the finalizer and you should not reference 
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.ShowModel != null)
                {
                    this.ShowModel.Dispose();
                    this.ShowModel = null;
                }
            }
        }
        #endregion
    }
}
