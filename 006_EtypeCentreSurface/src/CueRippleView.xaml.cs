using Galritra.Objects;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Etype_CentreSurface
{
    public class CueRippleRequestEventArgs : EventArgs
    {
        public CueRippleRequestEventArgs()
        {
        }
    }

    public partial class CueRippleView : Window
    {
        #region Events
        /// <summary>
        /// Static, so handlers stay attached across the windows Factory replaces. Raised each time
        /// a window becomes visible.
        /// </summary>
        public static event EventHandler<CueRippleRequestEventArgs> CueRippleRequestEvent;
        #endregion Events

        #region Private Fields
        private static CueRippleView _instance;
        #endregion Private Fields

        #region Public Properties
        public static CueRippleView myVM
        {
            get { return CueRippleView._instance; }
        }
        #endregion Public Properties



        #region Constructor/Destructor
        /// <summary>
        /// Fills the central screen. MetaContainer starts below the notification bar, e.g. a 1080
        /// screen with a 40 bar gives a 1040-high container at y = 40.
        /// </summary>
        private CueRippleView(Int32 ScreenNumber = 0)
        {
            this.InitializeComponent();
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            this.MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            Top = App.CentralTop;
            Left = App.CentralLeft;
            // AlphaLite consoles get a fixed 450 by 150 outline at (50, 30).
            if (BaseObject.CurrentConsoleTypes == BaseObject.ConsoleTypes.AlphaLite)
            {
                PointCollection tx = new PointCollection();
                tx.Add(new Point(50, 30));
                tx.Add(new Point(500, 30));
                tx.Add(new Point(500, 180));
                tx.Add(new Point(50, 180));
                myPolygon.Points = tx;
            }
        }
        #endregion Constructor/Destructor

        #region Public Methods
        /// <summary>
        /// Keeps one tracked window: the previous one is closed and dropped.
        /// CueRippleVM gets the view before Show, because Show changes visibility and so raises the
        /// request event.
        /// </summary>
        public static CueRippleView Factory(Int32 ScreenNumber = 0)
        {
            if (CueRippleView._instance != null)
            {
                CueRippleView._instance.Close();
                CueRippleView._instance = null;
            }
            CueRippleView._instance = new CueRippleView(ScreenNumber);
            Etype_CentreSurface.ViewModel.CueRippleVM.MyView = CueRippleView._instance;
            CueRippleView._instance.Left = App.CentralLeft;
            CueRippleView._instance.Top = App.CentralTop;
            CueRippleView._instance.Visibility = Visibility.Visible;
            CueRippleView._instance.Show();

            return CueRippleView._instance;
        }
        #endregion Public Methods

        #region Private Functions        
        private void window_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                CueRippleRequestEventArgs args = new CueRippleRequestEventArgs();
                RaiseCueRippleRequestEvent(args);
            }
        }

        /// <summary>
        /// Every key is marked handled in preview, so no element in this window receives key input.
        /// </summary>
        private void DumpKey(Object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Debug.WriteLine("Key Down : " + e.Key.ToString());
        }

        private void RaiseCueRippleRequestEvent(CueRippleRequestEventArgs args)
        {
            // Copied to a local so an unsubscribe between the check and the call can't leave a
            // null handler.
            EventHandler<CueRippleRequestEventArgs> handler = CueRippleView.CueRippleRequestEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion Private Functions
    }
}
