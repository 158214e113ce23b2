/*
 * A full-screen lock panel on the central screen that the user drags up and down between two rest
 * positions, Y = 0 and Y = -LockHeight. A mouse press starts a drag from the last rest offset, and
 * each move shifts ScrollCanvas by the distance from the press point. Release or leave snaps the
 * panel to one of the two positions with a 100 ms animation. The panel index, 0 or 1, is then
 * written into the Lock switch state variable and its subscribers are notified. Factory hands out
 * one shared instance, and UnlockScreen animates the panel back to 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Threading;

namespace Etype_CentreSurface
{
    public partial class LockWnd : Window
    {
        private static LockWnd instance;
        private CentreSurfaceDm MyCDM;
        private TranslateTransform MoveCanvas = new TranslateTransform();
        private TransformGroup MoveCanvasGroup = new TransformGroup();
        private double Yoffset;
        private double yoffsetbackup = 0;
        private double GridOffsetY = 0;
        private int offset = 0;
        public bool movecalled = false;
        private bool mousedown = false;
        private Point MouseStartPosition, MouseCurrentPosition, MouseEndPosition;
        private UIElement Mouseposition = null;
        private int ScrollTarget;
        private int LockHeight = 480;
        private int m_offsett = 0;

        public LockWnd(int screenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();

            MyCDM = cdm;
            // Registers the window in the data model's list of central windows.
            MyCDM.CentralWindows.Add(this);

            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            // The draggable content is placed below the notification bar and fills the rest of the
            // screen.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            Top = App.CentralTop;
            Left = App.CentralLeft;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
        }

        public static LockWnd Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // Later calls return the first instance, so their screenNumber and cdm arguments have
            // no effect.
            if (instance == null)
                instance = new LockWnd(screenNumber, cdm);
            instance.Activate();
            return instance;
        }

        public int Lockoffset
        {
            get
            {
                return m_offsett;
            }
            set
            {
                // Stores the index, then writes it as a byte into the Lock switch variable and
                // notifies subscribers. MouseMoveUp only ever passes 0 or 1.
                m_offsett = value;
                StateVars locksv;
                MyCDM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.Lock, out locksv);
                ((StateVarsSwitch)locksv).Data = (byte)value;
                locksv.NotifySubscriber();
            }
        }

        private void LockingGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A new transform starts at the last rest offset. It is attached to ScrollCanvas only
            // on the first move, so a click without movement never changes the canvas.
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
            if (mousedown)
            {
                MouseCurrentPosition = MouseEndPosition;
                MouseEndPosition = e.GetPosition(Mouseposition);
                // The offset is measured from the press point and added to GridOffsetY, so the
                // canvas moves on from where it last rested.
                Yoffset = MouseEndPosition.Y - MouseStartPosition.Y;
                MoveCanvas.X = 0;
                MoveCanvas.Y = Yoffset + GridOffsetY;
                ScrollCanvas.RenderTransform = MoveCanvasGroup;
                movecalled = true;
            }

            e.Handled = true;
        }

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
            Yoffset = 0;
            // A non-negative total drag means the pointer moved down, towards the Y = 0 position.
            if ((MouseEndPosition.Y - MouseStartPosition.Y) >= 0)
            {

                float y = (float)((MoveCanvas.Y / (float)LockHeight));
                // Limit so only snap to next offset when moves more than 50% up screen
                int ret;
                // For example, Y = -300 gives y = -0.625, which snaps to -480, while Y = -100
                // gives -0.208; (int) truncates that to 0, so the target is 0.
                if (y < -0.5)
                    ret = (-1) * LockHeight;
                else
                    ret = (int)y*LockHeight;
                // bounce top
                if (ret > 0)
                    ret = 0;

                ScrollTarget = ret;

            }
            else
            {
                float y = (float)((MoveCanvas.Y / (float)LockHeight));
                // Limit so only snap to next offset when moves more than 50% up screen
                int ret;
                // For example, Y = -340 gives y = -0.71, so the target is (0 - 1) * 480 = -480,
                // while Y = -600 gives (-1 - 1) * 480 = -960, which is clamped to -480.
                if (y > -0.5)
                    ret = 0; // do not move to open panel
                else
                    ret = (((int)y-1) * LockHeight);

                // Only got two locking panels, so bounce bottom
                if (-LockHeight > ret)
                    ret = -LockHeight;

                ScrollTarget = ret;

            }

            // -480 / 480 gives 1 and 0 / 480 gives 0, so the offset is the panel index.
            offset = Math.Abs(ScrollTarget / LockHeight); // scrollTarget should be -LockHeight or 0 at this point

            DoubleAnimation animation = new DoubleAnimation();
            animation.From = MoveCanvas.Y;
            animation.To = ScrollTarget;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(100));

            MoveCanvas.BeginAnimation(TranslateTransform.YProperty, animation);
            // Y is set after the animation starts, but the running animation drives the value
            // read back, so the stored offset is taken from the target.
            MoveCanvas.Y = ScrollTarget;
            // Saving the rest position here makes the next press and drag start from it.
            GridOffsetY = ScrollTarget;
            yoffsetbackup = (int)GridOffsetY;

            // Going through the property setter publishes the new index to the state variable.
            Lockoffset = offset;
            movecalled = false;
        }

        public void UnlockScreen()
        {
            // Resets the stored offsets to 0 but leaves Lockoffset unchanged, so the state
            // variable keeps its last value.
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = MoveCanvas.Y;
            animation.To = 0;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(100));

            MoveCanvas.BeginAnimation(TranslateTransform.YProperty, animation);
            MoveCanvas.Y = 0;
            GridOffsetY = MoveCanvas.Y;
            yoffsetbackup = (int)GridOffsetY;
            movecalled = false;
        }
    }
}
