using System.Windows;
using System.Windows.Controls;
using Galritra.Data;
using Galritra.Objects;
using SharedUserControls;
using System.Diagnostics.CodeAnalysis;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for Aes3ConfigWin6432.xaml
    /// </summary>
    public partial class Aes3ConfigWin : System.Windows.Window
    {
        private static ViewModelBase myVM;
        private static Aes3ConfigWin _instance;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="ScreenNumber">The screen number.</param>
        /// <param name="MyDm">The device manager.</param>
        private Aes3ConfigWin(int ScreenNumber = 0, CentreSurfaceDm MyDm = null)
        {

            InitializeComponent();

            //some adjustments for sizing //-8 in width for xaml initializecomponets does not work without it 
            this.Height = (double)BaseObject.CentralScrenHeight;
            this.Width = (double)BaseObject.CentralScreenWidth;
            // The content area is the central screen minus the notification bar, shifted down by
            // that bar's height.
            this.MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            this.MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0.0, (double)BaseObject.NotificationbarHeight, 0, 0);

            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = System.Windows.WindowStyle.None;
            ResizeMode = System.Windows.ResizeMode.NoResize;

            #region Empora
            // set the position of the window for the empora pod.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.empora_pod)
            {
                Top = -BaseObject.CentralScrenHeight;
            }
            #endregion

            // Without a device manager the window is not added to the central window list.
            MyDm?.CentralWindows.Add(this);

        }

        #region Public Methods (and property get)
        /// <summary>
        /// Used to setup the suface display.
        /// </summary>
        /// <param name="VM">Viewmodel for data binding</param>
        /// <param name="ScreenNumber">Screen number 0 is left half and 1 is Right </param>
        /// <param name="MyDM">Device Manager</param>
        /// <returns>Instance of the class</returns>
        public static Aes3ConfigWin Factory(ViewModelBase VM, int ScreenNumber = 0, CentreSurfaceDm MyDM = null)
        {
            System.Diagnostics.Debug.Assert(VM != null);

            myVM = VM;

            if (_instance == null)
            {
                _instance = new Aes3ConfigWin(ScreenNumber, MyDM);
                //This code lets us bind DataContext to VM in XAML
                _instance.DataContext = myVM;    
            }
            return _instance;
        }
        #endregion Public Methods (and property get)
    }

}
