namespace Etype_MainSurface
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Galritra.Objects;
    using static Galritra.Objects.SurfaceObject;

    /// <summary>
    /// Interaction logic for LeftRightPanExtendedWnd.xaml
    /// </summary>
    public partial class LeftRightPanExtendedWnd : Window
    {
        private MainSurfaceDm myMainSurfaceDm { get; set; }
        private EncoderControllerModes currentEncoderMode;
        private EncoderCtrlObj myHorizontalEncoderCtrlObj;
        bool isLeftWnd;

        public BottomControls bottomctrls { get; set; }

        public bool IsShown { get; set; }

        public LeftRightPanExtendedWnd(MainSurfaceDm dm)
        {
            InitializeComponent();
            myMainSurfaceDm = dm;
            BaseObject tempbase;
            // If the name is missing, tempbase stays null and the cast gives a null field rather
            // than throwing.
            myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out tempbase);
            myHorizontalEncoderCtrlObj = (EncoderCtrlObj)tempbase;
            bottomctrls = null;
            // This setter writes border1.Margin, so it has to run after InitializeComponent.
            Allign5171ToLeft = false;

            if (border1.Visibility != Visibility.Collapsed)
                Width = 220;

            MyWindow.Cursor = Cursors.None;
        }

        private void LeftRightPanExtendedWnd_Loaded(object sender, RoutedEventArgs e)
        {
            //load storyboard
            if (myMainSurfaceDm.SwapIsShown)
            {
                // When the swap window is shown with any other ControlType, no load storyboard
                // runs.
                if (myMainSurfaceDm.topswapwnd.ControlType == 1)
                {
                    Storyboard storyboard = (Storyboard)this.FindResource("OnLoaded2");
                    this.BeginStoryboard(storyboard);
                }
            }
            else 
            {
                Storyboard storyboard = (Storyboard)this.FindResource("OnLoaded1");
                this.BeginStoryboard(storyboard);
            }
            
        }

        /// <summary>
        /// sets the reverse orientation of pan window
        /// </summary>
        public bool Allign5171ToLeft
        {
            get { return isLeftWnd; }
            set
            {
                isLeftWnd = value;
                if (isLeftWnd)
                {
                    border1.Margin = new Thickness(110, -19, 0, 0);
                }
                else
                {
                    border1.Margin = new Thickness(0, -19, 0, 0);
                }
            }
        }

        /// <summary>
        /// the controlling object has changed to this *new* mode.
        /// </summary>
        public EncoderControllerModes CurrentEncoderMode
        {
            get
            {
                return currentEncoderMode;
            }

            set
            {
                currentEncoderMode = value;
            }
        }

        public void ShiftToSelectedIndex(int selectedindex)
        {
            BaseObject tempbase;
            myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out tempbase);
            EncoderCtrlObj myHorizontalEncoderCtrlObj1 = (EncoderCtrlObj)tempbase;
            myHorizontalEncoderCtrlObj1.ShiftStripData(3);   //setup to shift horzencoderctrl strip 5171 or 5169 to 2nd position
            myHorizontalEncoderCtrlObj1.ShiftToStrip(selectedindex, false);  //selected page is index0 or index1
        }

        /// <summary>
        /// this is the checkmark button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickLeftRightPan(object sender, RoutedEventArgs e)
        {
            OnDonePan();
        }

        /// <summary>
        /// public accessible method to invoke the close of this window.
        /// this is the checkmark button click
        /// </summary>
        public void OnDonePan()
        {
            //fire animation for hide.
            {
                DoubleAnimation da = new DoubleAnimation(-1450, new Duration(TimeSpan.FromSeconds(0.2)));
                // The animation keeps holding Top once it ends, so setting Top directly later has
                // no effect until this animation is cleared or replaced.
                BeginAnimation(TopProperty, da);
                // IsShown is cleared at once, before the slide finishes, and the window is moved
                // off screen rather than closed.
                IsShown = false;
                // bottomctrls must be set by the caller before this runs, since it starts out null
                // and is not checked here.
                bottomctrls.PanLeftRightWndExists = false;
                myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
            }
        }

        /// <summary>
        /// user changed dm focus to another channel.
        /// if this pan wnd shows, then it gets removed from this channel.
        /// </summary>
        public void PanChangedChannel()
        {
            //ifthis pan window is shown, then it will be closed when focus swaps to another channel.
            if (bottomctrls != null)
            {
                // Only the flag is cleared; IsShown and the window position stay as they are.
                bottomctrls.PanLeftRightWndExists = false;
            }
        }

        /// <summary>
        /// we do this so the arrow key nav does not try to click a 'control'.
        /// intercept and kill the kayboard event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels from the window before any child sees the key, so marking it
            // handled keeps KeyDown from every control inside, including btnDone.
            e.Handled = true;
        }
    }
}
