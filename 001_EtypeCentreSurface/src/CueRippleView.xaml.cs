#region Using statements

using System;
using System.Windows;
using System.Windows.Input;


#endregion Using statements

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for CueRippleView.xaml
    /// </summary>
    public partial class CueRippleView : Window
    {
        #region Protected fields and properties

        private static CueRippleView _instance;

        private static ViewModel.CueRippleVM _viewModel;

        public static CueRippleView CurrentInstance
        {
            get { return _instance; }
        }

        #endregion Protected fields and properties

        #region Constructors

        private CueRippleView(Int32 ScreenNumber = 0)
        {
            this.InitializeComponent();
            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            // The content sits below the notification bar. With a screen height of 1080 and a bar
            // of 40, it is 1040 high and starts 40 down.
            MetaContainer.Height = (Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight);
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;

            if (Galritra.Objects.BaseObject.CurrentConsoleTypes == Galritra.Objects.BaseObject.ConsoleTypes.x51) //only for the angular x51 - with PROPOSAL !
            {
                // A rectangle from (50,30) to (500,180), 450 by 150, which the Viewbox scales.
                System.Windows.Media.PointCollection p = new System.Windows.Media.PointCollection();
                p.Add(new Point(50,30));
                p.Add(new Point(500, 30));
                p.Add(new Point(500, 180));
                p.Add(new Point(50, 180));
                myPolygon.Points = p;
            }

        }

        #endregion Constructors

        #region Methods

        public static CueRippleView Factory(Int32 ScreenNumber = 0)
        {

            // Only one view is kept. An old instance is closed whether or not it is the active window,
            // and the static reference is replaced.
            if (_instance != null)
            {
                _instance.Close();

                _instance = null;
            }

            _instance = new CueRippleView(ScreenNumber);

            // The view model subscribes to the static request event: one serves every view.
            if (_viewModel == null)
            {
                _viewModel = new ViewModel.CueRippleVM();
            }
            // Assigned before the window is shown, because becoming visible raises
            // CueRippleRequestEvent.
            ViewModel.CueRippleVM.MyView = _instance;

            _instance.Left = App.CentralLeft;
            _instance.Top = App.CentralTop;
            _instance.Visibility = Visibility.Visible;
            _instance.Show();

            return _instance;
        }

        #endregion Methods

        #region EventHandlers
        // Fires when the visibility of the window changes
        private void window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Get the new visibility property
            if (this.Visibility == System.Windows.Visibility.Visible)
            {
                // Load the Cue Ripple
                CueRippleRequestEventArgs args = new CueRippleRequestEventArgs();
                // IsVisibleChanged also fires on hide. The request is raised only when the window
                // becomes visible.
                RaiseCueRippleRequestEvent(args);
            }
        }

        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks every key handled in the preview phase, so no control in this window receives
            // key input.
            e.Handled = true;

            Key enteredKey = e.Key; 
        }
        #endregion EventHandlers

        #region Events
        /// <summary>
        /// This is the event to load the cue ripple
        /// </summary>
        public static event EventHandler<CueRippleRequestEventArgs> CueRippleRequestEvent;

        private void RaiseCueRippleRequestEvent(CueRippleRequestEventArgs args)
        {
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // leave it null. The event is static, so subscribers stay attached across instances.
            EventHandler<CueRippleRequestEventArgs> handler = CueRippleRequestEvent;

            if (handler != null)
            {
                handler(this, args);
            }
        }
        #endregion Events
    }

    #region CueRippleRequestEventArgs
    /// <summary>
    /// This is an empty event args class - so that we can pass an empty event argument.
    /// </summary>
    public class CueRippleRequestEventArgs : System.EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CueRippleRequestEventArgs() { }
    }
    #endregion CueRippleRequestEventArgs
}
