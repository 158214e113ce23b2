/*
 * Provides one full-screen, borderless configuration window bound to a view model passed in by the
 * caller. Factory builds the window on its first call, sizes it to the central screen, registers
 * it with the given CentreSurfaceDm and sets DataContext. While the static instance is set, later
 * calls return that same window.
 */
using SharedUserControls;
using System.Windows.Markup;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for Aes3ConfigWin6432.xaml
    /// </summary>
    public partial class Aes3ConfigWin : Window, IComponentConnector
    {
        static SharedUserControls.ViewModelBase myVM;
        static Aes3ConfigWin _instance;

        #region constructors

        /// <summary>
        /// Private constructor, hidden against calling but available for singleton
        /// </summary>
        private Aes3ConfigWin(int ScreenNumber = 0, CentreSurfaceDm MyDm = null)
        {
            InitializeComponent();

            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            // The container loses the notification bar's height and gets an equal top margin, so
            // it fills the area below the bar. For example, a height of 1080 with a bar of 40
            // gives a 1040-high container starting at 40.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new System.Windows.Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            // On a Core_250Surface console, Top becomes minus the window height, so the window
            // sits wholly above the vertical origin instead of at App.CentralTop.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Core_250Surface)
                this.Top = -BaseObject.CentralScrenHeight;

            if (MyDm != null)
                MyDm.CentralWindows.Add(this as Window);

        }

        public static Aes3ConfigWin Factory(SharedUserControls.ViewModelBase VM, int ScreenNumber = 0, CentreSurfaceDm MyDM = null)
        {
            {
                myVM = VM;
                // Only the call that builds the window assigns DataContext.
                if (_instance == null)
                {
                    _instance = new Aes3ConfigWin(ScreenNumber, MyDM);
                    _instance.DataContext = myVM;
                }

                return _instance;
            }
        }
        #endregion constructors
    }
}
