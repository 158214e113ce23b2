using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra.Objects;
using System.Windows.Threading;
using LorroFen;
using LorroFen.Model;
using System.IO;

#region Documentation

///
/// CueObj.cs
/// This is the actual object handler for the cue object. It needs, as per interface requirement, to have a 
/// constructor that accepts a surface manager object as a parameter.  This is created in the 
/// create method and passed to this constructor.

#endregion

namespace Etype_CentreSurface
{
    #region CueObj Class

    public partial class CueObj : SurfaceObject, IDisposable
    {

        #region Delegates

        /// <summary>
        /// This will be the delegate that is associated with handling a particular service.  The
        /// parameters sent may change depending on what is required.
        /// </summary>
        public delegate void CommandHandler(CueSvIds SvID);

        #endregion

        private Menu _Local_mn;

        #region Constants

        const string STR_SHOW = "SHOW: ";

        const string STR_PROJECT = "PROJECT: ";

        const string STR_ExceptionMsg = "Unexpected exception in method: '{0}', message: '{1}'.";

        #endregion Constants


        #region Constructors

        /// <summary>
        /// This is the constructor for the object ...
        /// </summary>
        private CueObj(CentreSurfaceDm dm)
            : base(dm)
        {
            Debug.Assert(dm != null, "dm is null.");

            if (ShowModel != null)
            {
                ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.invalid;
            }
            MyDeviceManager = dm;

            SvFunctionMap = new Dictionary<CueSvIds, CommandHandler>();

            if (ShowModel != null)
            {
                ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.WaitingForFirstPress;
            }
        }



        /// <summary>
        /// This is the destructor, which should be called by Dispose - but will be called if Dispose is not called.
        /// </summary>
        ~CueObj()
        {
            Dispose(false);
        }

        /// <summary>
        /// Must be set for MenuPressed to show anything. While it is null, a menu press only resets
        /// the store state.
        /// </summary>
        public Menu Local_mn
        {
            get { return _Local_mn; }
            set { _Local_mn = value; }
        }

        #endregion Constructors


        #region Properties

        /// <summary>
        /// External accessors
        /// </summary>
        private CentreSurfaceDm MyDeviceManager { get; set; }

        private CueWindow ActiveShowCueWindow { get; set; }

        public ViewModel.ShowViewModel ShowModel { get; private set; }

        public CueActionsWindow CueActionsScreen { get; private set; }

        /// <summary>
        /// This may be duplicated in the ShowModel so getter is overwritten to support this
        /// </summary>
        public string LoadedCueNo
        {
            // Null while ShowModel is null.
            get { return ShowModel != null ? ShowModel.LoadedCueNumber : null; }
        }

        /// <summary>
        /// This holds the pointers to the various methods I have set up for each of the services that
        /// are passed into the module.
        /// </summary>
        private Dictionary<CueSvIds, CommandHandler> SvFunctionMap { get; set; }

        #endregion Properties


        #region Public methods
        public void MenuPressed()
        {

            // Any menu press cancels a pending store, so the next STORE press counts as a first
            // press again.
            if (ShowModel != null)
            {
                ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.WaitingForFirstPress;
            }

            // Runs on the dispatcher thread. Cue options are hidden before the menu window is
            // displayed.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Local_mn != null)
                {
                    if (ShowModel != null)
                    {
                        if (ActiveShowCueWindow != null)
                        {
                            ActiveShowCueWindow.PropCueOptionsShown = false;
                        }
                    }

                    Local_mn.DisplayMenuWindow();
                }
            }
        ));
        }

        /// <summary>
        /// Store button pressed
        /// </summary>
        public void StorePressed()
        {
            try
            {
                // The store takes two presses. The first shows the config buttons and cue options.
                // The second appends a cue at the end of the list and hides the options. A null
                // ShowModel throws here and the press is only logged.
                switch (ShowModel.StoreState)
                {
                    case ViewModel.ShowViewModel.StoreStates.WaitingForFirstPress:

                        Logger.Write("STORE button presssed while waiting for first press");
                        ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.ProcessingFirstPress;

                        // The UI work is queued to the dispatcher. The state moves on to
                        // WaitingForSecondPress as soon as the work is queued, not after it has
                        // run.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CueActionsWindow.Reference.ShowDeleteButton(false);
                            CueActionsWindow.Reference.ShowConfigButtons(true);
                            ActiveShowCueWindow.PropCueOptionsShown = true;


                        }));


                        ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.WaitingForSecondPress;
                        break;

                    case ViewModel.ShowViewModel.StoreStates.WaitingForSecondPress:

                        Logger.Write("STORE button presssed while waiting for second press");
                        ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.ProcessingSecondPress;

                        // Queued like the first press. The state returns to WaitingForFirstPress
                        // once the work is queued.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ActiveShowCueWindow.Activate();
                            ShowModel.AddtoEndCue();
                            ActiveShowCueWindow.PropCueOptionsShown = false;



                        }));
                        ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.WaitingForFirstPress;
                        break;

                    case ViewModel.ShowViewModel.StoreStates.ProcessingFirstPress:
                        Logger.Write("STORE button pressed while processing the first press - ignored!");
                        break;

                    case ViewModel.ShowViewModel.StoreStates.ProcessingSecondPress:
                        Logger.Write("STORE button pressed while processing the second press - ignored!");
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
            }
        }

        public void SelectPreviousCue()
        {
            if (ShowModel != null)
            {
                // Both the selection move and the window calls run on the dispatcher thread. Show
                // makes a hidden cue window visible before it is activated.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowModel.SelectionMoveUp();

                    if (ActiveShowCueWindow != null)
                    {
                        ActiveShowCueWindow.Show();
                        ActiveShowCueWindow.Activate();
                    }

                }));
            }
        }

        public void DisplayActiveShow()
        {
            CueActionsWindow window = CueActionsWindow.Factory(MyDeviceManager);

            // GetCueWindow builds a fresh ShowModel for the active show location on every call.
            CueWindow CuewindowX = GetCueWindow(EcoProp.ShowActiveLocation);
            CuewindowX.Show();
            CuewindowX.Activate();

        }

        public void DisplayActiveShowCueWindow()
        {
            if (ShowModel != null)
            {
                if (ActiveShowCueWindow != null)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ActiveShowCueWindow.PropCueOptionsShown = false;
                        DisplayCueListWindow();
                    }));
                }
                // The store state is reset even when there is no cue window to show.
                ShowModel.StoreState = ViewModel.ShowViewModel.StoreStates.WaitingForFirstPress;
            }
        }

        public CueWindow ActiveCuewWindow { get { return ActiveShowCueWindow; } }

        /// <summary>
        /// Must run on the dispatcher thread. Show is called only when the window is not already
        /// visible.
        /// </summary>
        private void DisplayCueListWindow()
        {
            if (ActiveShowCueWindow.Visibility != System.Windows.Visibility.Visible) ActiveShowCueWindow.Show();
            ActiveShowCueWindow.Activate();
        }

        public void SelectNextCue()
        {
            // Does nothing while ShowModel is null. The selection move runs on the dispatcher
            // thread.
            if (ShowModel != null)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowModel.SelectionMoveDown();

                    if (ActiveShowCueWindow != null)
                    {
                        ActiveShowCueWindow.Activate();
                    }

                }));
            }
        }



        #endregion Public methods


        #region Create method

        /// <summary>
        /// This method is called by the DeviceManager when it receives a device establishment message
        /// from the CDC.  The parameters that were stored when this message was received are passed
        /// into the object via this method.  Any setup can then take place.
        /// </summary>
        /// <param name="handle">This is the value that will have to included in each message
        ///to the CDC to ensure that the correct object gets the data.  It is unique to the object within
        ///the DeviceManager's collection. </param>
        /// <param name="name">This is the name associated with the current objects.  It is linked to the
        ///filter handle.</param>
        /// <returns>Returns an initialised Cue object</returns> 
        public static CueObj Create(CentreSurfaceDm deviceManager, ushort handle, string name)
        {
            Debug.Assert(deviceManager != null, "deviceManager is null.");
            Debug.Assert(!String.IsNullOrEmpty(name), "name is null or empty.");

            // Handle and Name are set by the initializer after the constructor returns, so the
            // constructor cannot rely on them.
            CueObj cueSurface = new CueObj(deviceManager) { Handle = handle, Name = name };

            return cueSurface;
        }

        #endregion



        #region Cue Functions

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion 'CUE Service 4 functions'



        #region IDisposable Members

        #endregion IDisposable Members

        #region Public Properties
        public CueWindow ActiveCueWindow
        {
            get { return ActiveShowCueWindow; }
        }

        /// <summary>
        /// Create a cue window as we enter the subject. Because this object and its window is constructed from singletons,
        /// most of this cannot be done in the constructor, so pull that out.
        /// </summary>
        public CueWindow GetCueWindow(string CurrentShowLocation)
        {

            Debug.Assert(!String.IsNullOrEmpty(CurrentShowLocation), "ShowActiveLocation is null or empty.");
            // Each call creates a new ShowModel and replaces the previous reference. The cue
            // window itself is created once and reused.
            ShowModel = ViewModel.ShowViewModel.Create(CurrentShowLocation, MyDeviceManager);
            CueActionsWindow cueActionsWindow = CueActionsWindow.Factory(MyDeviceManager);

            if (ActiveShowCueWindow == null)
            {
                ActiveShowCueWindow = CueWindow.Create(MyDeviceManager, CurrentShowLocation);
            }
            // Null is returned only when CueWindow.Create gives no window.
            if (ActiveShowCueWindow != null)
            {

                EcoProp.Save();

                // Take account if the CentreSurface is on main screen or on Secondary touch screen.
                ActiveShowCueWindow.Top = App.CentralTop;
                ActiveShowCueWindow.Left = App.CentralLeft;
                // On this console type the window is moved above the primary screen by the full
                // central screen height. For example, a height of 1080 gives a Top of -1080.
                if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.x31PMaster)
                {
                    ActiveShowCueWindow.Top = -(BaseObject.CentralScrenHeight);
                }


                // Make sure that each window has the correct DataContext assigned
                cueActionsWindow.DataContext = ActiveShowCueWindow.DataContext = ShowModel;

                ActiveShowCueWindow.DataContext = ShowModel;


                // The header reads "PROJECT: <project> / SHOW: <show>".
                ActiveShowCueWindow.ShowNameHead.Text = STR_PROJECT + LorroFen.EcoProp.ProjectActiveName + " / SHOW: " + LorroFen.EcoProp.ShowActiveName;
                return ActiveShowCueWindow;
            }
            return null;
        }

        //-------------------------------------------------------------------------
        public void RecallCue(string cueLocation)
        {
            Debug.Assert(!String.IsNullOrEmpty(cueLocation), "cueLocation is null or empty.");

            // A null ShowModel or SelectedCue throws here before anything is sent. Any exception
            // is caught below and logged with the method name.
            try
            {
                // Fade times, scope, channel mask and filters all come from ShowModel.SelectedCue,
                // whichever cue cueLocation names.
                float upFade = ShowModel.SelectedCue.AutofadeUpTime;        // for next version, send all autofade info ...
                float downFade = ShowModel.SelectedCue.AutofadeDownTime;
                ulong scopeMask = ShowModel.SelectedCue.ReplayScopeMask;
                byte[] autoFadeChannelMask = ShowModel.SelectedCue.AutoFadeChannels;
                List<CueFilterSelection> filterselections = ShowModel.SelectedCue.FilterSelectionList;


                //---v 20.8++ not to ever include filters, so as project replay -----------------
                scopeMask |= 2;


                //---v12.6++ always go to CDC, even if same cue. 
                MyDeviceManager.RecallCue(cueLocation, scopeMask, upFade, downFade, autoFadeChannelMask, filterselections);
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format(STR_ExceptionMsg, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString()));
            }

        }
        #endregion

        #region Other

        /// <summary>
        /// ShowModel is released only when disposing is true. The finalizer passes false and leaves
        /// it alone. Because ShowModel is nulled, a second Dispose does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ShowModel != null)
                {
                    ShowModel.Dispose();
                    ShowModel = null;
                }
            }
        }
        #endregion
    }
    #endregion CueObj Class
}
