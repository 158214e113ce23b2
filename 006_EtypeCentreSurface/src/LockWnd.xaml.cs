/*
 * Runs a single full-screen lock window whose canvas is dragged vertically with the mouse and
 * settles at one of two rests, 0 or -480. A press starts a drag from the stored offset, and each
 * move shifts a translate transform. Releasing or leaving the grid picks the snap target, animates
 * to it and publishes the resulting page index (0 or 1) through the Lockoffset state variable.
 * UnlockScreen animates back to 0. GridOffsetY and yoffsetbackup carry the resting offset from one
 * drag to the next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Objects;
using System.Windows.Media.Effects;
using System.Windows.Threading;



namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for LockWnd.xaml
    /// </summary>
    public partial class LockWnd : Window
    {
        TranslateTransform MoveCanvas = new TranslateTransform();
        TransformGroup MoveCanvasGroup = new TransformGroup();
        private static LockWnd instance;
        CentreSurfaceDm MyCDM;
        double Yoffset;
        double yoffsetbackup = 0;
        double GridOffsetY;
        int offset;
        public bool movecalled = false;
        bool mousedown;
        /// <summary>
        /// Pixel distance between the two rest positions; all snap arithmetic divides by it.
        /// </summary>
        int LockHeight = 480;
        private UIElement Mouseposition;
        Point MouseStartPosition;
        Point MouseCurrentPosition;
        Point MouseEndPosition;
        int ScrollTarget;

       
        int m_offsett;

        public int Lockoffset
        {
            get { return m_offsett; }
            // Requires SvMap to hold a LockScreen entry of switch type; the value is narrowed to a
            // byte, and subscribers are notified on every set, even when the value is unchanged.
            set
            {
                m_offsett = value;
                StateVars oStateVars;
                MyCDM.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.LockScreen, out oStateVars);

                ((StateVarsSwitch)oStateVars).Data = (byte)value;
                oStateVars.NotifySubscriber();
            }

        }
        public LockWnd(int screenNumber, CentreSurfaceDm cdm)
        {
            
            InitializeComponent();
            MyCDM = cdm;
            MyCDM.CentralWindows.Add(this);
            Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Height = (Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight);
            MetaContainer.Width = (Galritra.Objects.BaseObject.CentralScreenWidth);
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;

        }
        /// <summary>
        /// Later calls return the first instance and do not use their arguments; Activate brings
        /// that window to the front.
        /// </summary>
        public static LockWnd Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
                instance = new LockWnd(screenNumber, cdm);

            instance.Activate();

            return instance;
        }





        private void LockingGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A fresh transform is not held by a finished animation, so setting Y here takes
            // effect; it starts at the last resting offset.
            MoveCanvas = new TranslateTransform();
            MoveCanvas.Y = yoffsetbackup;
            MoveCanvasGroup = new TransformGroup();
            MoveCanvasGroup.Children.Add(MoveCanvas);

            mousedown = true;
            MouseStartPosition = e.GetPosition(Mouseposition);

            e.Handled = true;
        }

        private void LockingGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (mousedown == true)
            {
                MouseCurrentPosition = MouseEndPosition;
                MouseEndPosition = e.GetPosition(Mouseposition);
                Yoffset = MouseEndPosition.Y - MouseStartPosition.Y;

                MoveCanvas.X = 0;
                // The drag distance is added to the resting offset, so a drag of +50 from -480
                // gives -430.
                MoveCanvas.Y = Yoffset + GridOffsetY;
                ScrollCanvas.RenderTransform = MoveCanvasGroup;
                movecalled = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// This also runs when no button is held, recomputing the snap from the last recorded
        /// positions.
        /// </summary>
        private void LockingGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            MouseMoveUp();
            e.Handled = true;
        }

        private void LockingGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MouseMoveUp();
            e.Handled = true;
        }
        private void MouseMoveUp()
        {
            GridOffsetY = MoveCanvas.Y;
            mousedown = false;
            // Code to handle when scrolling should stop
            Yoffset = 0;

            // The target is always 0 or -480. For a downward drag, Y=-300 gives calc -0.625 and
            // target -480, while Y=-100 truncates to 0. For an upward drag, Y=-300 gives
            // (0-1)*480=-480 and Y=-1000 gives -1440, which is clamped to -480.
            if ((MouseEndPosition.Y - MouseStartPosition.Y) >= 0)
            {
                // Scrolling down
                float calc = ((float)MoveCanvas.Y / LockHeight);

                int target;

                if (calc < -0.5)
                {
                    target = -480;
                }
                else
                {
                    target = (int)calc * LockHeight;
                }
                if (target > 0)
                    target = 0;

                ScrollTarget = target;
            }
            else
            {
                // Scrolling up
                float calc = ((float)MoveCanvas.Y / LockHeight);
                int target;

                if (calc > -0.5)
                {
                    target = 0;
                }
                else
                {

                    target = ((int)calc - 1) * LockHeight;
                }
                if (-LockHeight > target)
                    target = -LockHeight;
                
                ScrollTarget = target;
            }

            // Converts the target to a page index: 0 gives 0, and -480 gives 1.
            offset = Math.Abs(ScrollTarget / LockHeight);

            DoubleAnimation YScrollAnimation = new DoubleAnimation();
            YScrollAnimation.From = MoveCanvas.Y;
            YScrollAnimation.To = ScrollTarget;
            YScrollAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));

            MoveCanvas.BeginAnimation(TranslateTransform.YProperty, YScrollAnimation);
            // The local value equals the animation's end; the running animation drives the value
            // read back, so GridOffsetY and the next press start from the target.
            MoveCanvas.Y = ScrollTarget;
            GridOffsetY = ScrollTarget;
            yoffsetbackup = (int)GridOffsetY;
            Lockoffset = offset;
            movecalled = false;
        }
        /// <summary>
        /// Lockoffset is not set here, so the state variable keeps its last page index.
        /// </summary>
        public void UnlockScreen()
        {
            DoubleAnimation YScrollAnimation = new DoubleAnimation();
            YScrollAnimation.From = MoveCanvas.Y;
            YScrollAnimation.To = 0;
            YScrollAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            MoveCanvas.BeginAnimation(TranslateTransform.YProperty, YScrollAnimation);
            MoveCanvas.Y = 0;
            GridOffsetY = MoveCanvas.Y;
            yoffsetbackup = (int)GridOffsetY;
            movecalled = false;
        }
    }
}
