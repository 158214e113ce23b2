/*
 * Shows the output buses as a vertical list of BusControl rows, two buses per row, in a panel
 * window that can sit on the left or right side. The user scrolls the list by dragging or with
 * jump buttons. Dragging moves Middle_BusCanvas through a TranslateTransform. On release the
 * offset snaps to a whole multiple of the 173-pixel row height, and the number of rows scrolled
 * goes to the vertical encoder controller through SetOffset. The window follows side and offset
 * notifications raised by the multi-channel window, and the arrow handlers step the selected input
 * strip. Close requests are cancelled; CloseBusExtendedWnd moves the window up and clears the
 * shared width and offset state on MyDm instead.
 */
using Galritra.Objects;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MelriRa.GUIControls;
using System.ComponentModel;
using MelriRa.Dialogs;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Collections.Generic;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for BusExtendedWnd.xaml
    /// </summary>
    public partial class BusExtendedWnd : Window
    {
        /// <summary>
        /// Position of the selected input strip. It starts at the middle controls' StripIndex,
        /// ClickLeft and ClickRight step it, and every SetOffset call receives it along with the
        /// row offset.
        /// </summary>
        public int current_index {
            get; set;
        }

        /// <summary>
        /// Copies the list to an array and returns the row at a zero-based position; an index
        /// outside 0 to BusList.Count - 1 throws IndexOutOfRangeException. Index 2 is the row built
        /// with bus names 4 and 5.
        /// </summary>
        public BusControl getBusControl(int index)
        {
            BusControl[] columns = this.BusList.ToArray();
            return columns[index];
        }

        public MainSurfaceDm MyDm { get; set; }
        /// <summary>
        /// Top value the window is animated to by CloseBusExtendedWnd; with Height 734 the window's
        /// bottom edge then sits at -116.
        /// </summary>
        private double busextendedwndtopm = -850; // 200 - 1050;
        /// <summary>
        /// Left margin of buttonsStackPanel in the right-hand layout; the left-hand layout uses 3.
        /// </summary>
        private double RightMarginButtons = -884;
        /// <summary>
        /// Backing value of CurrentEncoderMode, starting at Slot.
        /// </summary>
        private Galritra.Objects.SurfaceObject.EncoderControllerModes currentEncoderMode = SurfaceObject.EncoderControllerModes.Slot;
        /// <summary>
        /// Cleared by CloseBusExtendedWnd. Bus_LeftPropertyChanged follows offset changes only
        /// while the bus window of the matching side has this set.
        /// </summary>
        public bool IsShown = false;
        public bool m_activated = false;
        /// <summary>
        /// Height in pixels of one BusControl row and the unit of all scroll snapping: resting
        /// offsets are multiples of it, and the encoder row offset is the scroll target divided by
        /// it.
        /// </summary>
        private const int BusControlHeight = 173;
        /// <summary>
        /// Canvas Y offset that the current drag started from. MouseMove adds the drag distance to
        /// it, and each snap or jump stores the new resting offset here.
        /// </summary>
        private double GridOffsetY1 = 0;
        public bool isLeftWnd = false;
        /// <summary>
        /// Left margin of busesStackPanel in the right-hand layout.
        /// </summary>
        private const double Rightmarginbus = 86;

        /// <summary>
        /// Set by MouseDown and cleared when a drag snaps; MouseMove moves the canvas only while it
        /// is set.
        /// </summary>
        private bool mousedown1 = false;
         /// <summary>
         /// Element the drag positions are measured against. The area bounds in MouseMove are
         /// compared with positions in these coordinates.
         /// </summary>
         private UIElement Mouseposition1 = null;
         private TranslateTransform myCentreMoveTransform1 = new TranslateTransform();
        private TransformGroup myCentreTransformGroup1 = new TransformGroup();
        TranslateTransform myMoveTransform1 = new TranslateTransform();
        private TranslateTransform myTopBottomMoveTransform1 = new TranslateTransform();
        private TransformGroup myTopBottonTransformGroup1 = new TransformGroup();
        private TransformGroup myTransformGroup1 = new TransformGroup();
        private int scrollHeight;
        private bool stereoChannelValue = false;
        /// <summary>
        /// Resting Y offset the canvas is animated to after a drag or a jump.
        /// </summary>
        private int ScrollTarget1;
        private double Yoffset1;
        /// <summary>
        /// True while DragMove runs, so the scroll handlers ignore the mouse events that belong to
        /// a window drag.
        /// </summary>
        private bool NoScroll = false;
        /// <summary>
        /// Rows scrolled past: the absolute value of ScrollTarget1 / 173, which is the number
        /// handed to SetOffset.
        /// </summary>
        int offset = 0;
        private MiddleControls middlectrls;
        /// <summary>
        /// Left or right vertical encoder controller. The scroll code casts it to
        /// VerticalLeftEncoderCtrlObj or VerticalRightEncoderCtrlObj according to IsLeftWnd, so the
        /// object passed in must match the side or the cast throws InvalidCastException.
        /// </summary>
        private EncoderCtrlObj myVerticalEncoderCtrlObj;
        /// <summary>
        /// Snapped Y offset of the last drag. MouseDown builds the new transform at this value so
        /// that a new drag starts where the previous one came to rest.
        /// </summary>
        private double yoffsetbackup = 0;
         /// <summary>
         /// Sets how far an upward drag may snap: no lower than -(BusPanelCount * 173). The
         /// constructor sets it from MaxOutputChannels. For a count not listed there it stays 0,
         /// which limits an upward snap to 0.
         /// </summary>
         int BusPanelCount = 0;

        /// <summary>
        /// Drag positions. The sign of end minus start picks the snap direction, and
        /// MouseCurrentPosition1 keeps the end position of the previous move.
        /// </summary>
        private Point MouseCurrentPosition1, MouseEndPosition1, MouseStartPosition1;
        private DoubleAnimation myAnimation;
        private TranslateTransform myCentreMoveTransform2;
        private TransformGroup myCentreTransformGroup2;
        private TranslateTransform myTopBottomMoveTransform2;
        private TransformGroup myTopBottonTransformGroup2;
        /// <summary>
        /// One BusControl per pair of output channels, in bus order. It supplies BusView and is the
        /// target of every per-row broadcast such as ChannelVcaActive.
        /// </summary>
        public List<BusControl> BusList = new List<BusControl>();
        /// <summary>
        /// Set by MouseMove once the canvas has moved. MouseUp snaps only when it is set, so a
        /// click without movement leaves the offset unchanged.
        /// </summary>
        public bool movecalled = false;

        /// <summary>
        /// Last value passed to ChannelVcaActive.
        /// </summary>
        private bool CurrentChannelVcaStatus = true;
        private bool CurrentChannelStereoStatus = false;

        /// <summary>
        /// Stores the VCA flag and forwards it to each bus row.
        /// </summary>
        public void ChannelVcaActive(bool vcaFlag)
        {
            CurrentChannelVcaStatus = vcaFlag;
            foreach (BusControl control in BusList)
            {
                control.VcaStatus(vcaFlag);
            }
        }

        /// <summary>
        /// Stores the stereo flag and sets BusStereoChannel_Value on each bus row.
        /// </summary>
        public void ChannelMode(bool mode)
        {
            CurrentChannelStereoStatus = mode;
            foreach (BusControl control in BusList)
            {
                control.BusStereoChannel_Value = mode;
            }
        }

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get { return currentEncoderMode; }
            set { currentEncoderMode = value; }
        }

        /// <summary>
        /// Switches between the left-hand and right-hand layout. The setter reapplies the margins
        /// and row button placement on every assignment, even when the value does not change.
        /// </summary>
        public bool IsLeftWnd
        {
            get { return isLeftWnd; }
            set
            {
                isLeftWnd = value;
                // The right-hand layout shifts the stacks with negative margins and sets
                // Bus_ButtonsLeft_Value to 0 on each row; the left-hand layout in the else branch
                // uses 1 and smaller shifts.
                if (!IsLeftWnd)
                {
                    busesStackPanel.Margin = new Thickness(Rightmarginbus, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(RightMarginButtons, 0, 0, 0);

                    foreach (BusControl control in BusList)
                    {
                        control.Bus_ButtonsLeft_Value = 0;
                    }

                    Double x = (-105);
                    this.BusStackPanel0.Margin = new Thickness(x, 0, 0, 0);
                    Double y = (-30);
                    this.BusesNameCanvas.Margin = new Thickness(y, 0, 0, 0);
                    this.CDC6_Blank.Margin = new Thickness(85, 577, 0, 0);
                }
                else
                {
                    busesStackPanel.Margin = new Thickness(0, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(3, 0, 0, 0);

                    foreach (BusControl control in BusList)
                    {
                        control.Bus_ButtonsLeft_Value = 1;
                    }

                    Double x = (-35);
                    this.BusStackPanel0.Margin = new Thickness(x, 0, 0, 0);
                    Double y = (0);
                    this.BusesNameCanvas.Margin = new Thickness(y, 0, 0, 0);
                    this.CDC6_Blank.Margin = new Thickness(0, 577, 0, 0);
                }
            }
        }

        public bool StereoChannelValue
        {
            get { return stereoChannelValue; }
            set { stereoChannelValue = value; }
        }

        public MiddleControls MiddleControlsItem
        {
            get { return middlectrls; }
            set { middlectrls = value; }
        }

        public int ScrollHeight
        {
            get { return scrollHeight; }
            set { scrollHeight = value; }
        }

        /// <summary>
        /// Builds the rows, fills BusView and sizes the controls for MaxOutputChannels. DM and
        /// mdlctrl are both read here and must not be null; vertEncoderCtrlObj is only stored.
        /// </summary>
        public BusExtendedWnd(MainSurfaceDm DM, MiddleControls mdlctrl, EncoderCtrlObj vertEncoderCtrlObj)
        {
            this.InitializeComponent();
            MyDm = DM;
            middlectrls = mdlctrl;
            myVerticalEncoderCtrlObj = vertEncoderCtrlObj;

            // Shared counter for GetBusName. Object initializer assignments run in order, so row i
            // gets bus name 2i on the left and 2i + 1 on the right. With 24 outputs the loop
            // builds 12 rows that cover names 0 to 23.
            ushort index = 0;
            for (int i = 0; i < (BaseObject.MaxOutputChannels / 2); i++)
            {
                BusControl ctrl =
                    new BusControl
                        {
                            Name = "BusControl" + (i + 1).ToString(),
                            Height = 180,
                            VerticalAlignment = VerticalAlignment.Top,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            BusA_LeftName_Value = MyDm.GetBusName(index++),
                            BusA_RightName_Value = MyDm.GetBusName(index++)
                        };
                this.BusList.Add(ctrl);
            }

            // BusView receives an array snapshot, so rows added to BusList later do not appear in
            // it, while the existing row objects are shared.
            this.BusView.ItemsSource = BusList.ToArray();
            this.BusView.UpdateLayout();
            btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;
            // Sets the upward drag limit in rows from the output count. For example, 24 outputs
            // give 8, so an upward snap stops at -8 * 173 = -1384.
            if (BaseObject.MaxOutputChannels == 24)
            {
                BusPanelCount = 8;

            } 
            else if (BaseObject.MaxOutputChannels == 30)
            {
                BusPanelCount = 11;
            }

            else if (BaseObject.MaxOutputChannels == 48)
            {
                BusPanelCount = 20;
            }
            else if (BaseObject.MaxOutputChannels == 54)
            {
                BusPanelCount = 23;
            }
            else if (BaseObject.MaxOutputChannels == 56)
            {
                BusPanelCount = 24;
            }
            else if (BaseObject.MaxOutputChannels == 62)
            {
                BusPanelCount = 28;
            }

            Double listCount = Left;
            // Follows the multi-channel window's notifications about side and offset changes; see
            // Bus_LeftPropertyChanged.
            MyDm.MyMultiChannelWindow.PropertyChanged += new PropertyChangedEventHandler(Bus_LeftPropertyChanged);

            current_index = middlectrls.MiddleCtrlCl.StripIndex;
            // The first jump button starts highlighted because the canvas starts at offset 0,
            // which is also the target of Move_1_TO_4.
            this.btn1_8.Background = Brushes.Yellow;

            this.btn49_56.Visibility = Visibility.Hidden;
            this.btnOneLeft.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
            this.btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;
            // Labels and shows the higher jump buttons by output count. A Collapsed button takes
            // no layout space, while a Hidden button keeps its space.
            if (BaseObject.MaxOutputChannels == 62)
            {
                this.btn49_56.Content = "BUS 49-56";
                this.btn57_62.Content = "BUS 55-62";
                this.btn49_56.Visibility = Visibility.Visible;
                this.btn57_62.Visibility = Visibility.Visible;
            }
            else if (BaseObject.MaxOutputChannels == 56)
            {
                this.btn49_56.Content = "BUS 49-56";
                this.btn57_62.Content = "BUS 55-62";
                this.btn49_56.Visibility = Visibility.Visible;

                this.btn57_62.Visibility = Visibility.Hidden;
            }
            else if (BaseObject.MaxOutputChannels == 54)
            {
                this.btn49_56.Content = "BUS 47-54";
                this.btn49_56.Visibility = Visibility.Visible;
                this.btn57_62.Visibility = Visibility.Hidden;
            }
            else if (BaseObject.MaxOutputChannels == 48)
            {
                this.btn49_56.Visibility = Visibility.Hidden;
                
                this.btn57_62.Visibility = Visibility.Hidden;
            }
            else if (BaseObject.MaxOutputChannels == 24)
            {
                this.btn25_32.Visibility = Visibility.Hidden;
                this.btn33_40.Visibility = Visibility.Hidden;
                this.btn41_48.Visibility = Visibility.Collapsed;
                this.btn49_56.Visibility = Visibility.Collapsed;
                this.btn57_62.Visibility = Visibility.Collapsed;
            }
            else if (BaseObject.MaxOutputChannels == 30)
            {
                this.btn25_32.Content = "BUS 23-30";
                this.btn33_40.Visibility = Visibility.Hidden;
                this.btn41_48.Visibility = Visibility.Hidden;
                this.btn49_56.Visibility = Visibility.Collapsed;
                this.btn57_62.Visibility = Visibility.Collapsed;
            }

            // Fixed window height; the bottom bound Height - 75 in MouseMove depends on it. Each
            // row's height is then reset from the 180 set above to 173, so the row height equals
            // BusControlHeight, the unit used by the snap arithmetic.
            this.Height = 734;
            btnOneLeft.Width = 50; btnOneLeft.Height = 50;
            btnOneRight.Width = 50; btnOneRight.Height = 50;
            btnDone.Width = 55; btnDone.Height = 55;
            foreach (BusControl control in BusList)
            {
                control.Height = BusControlHeight;
            }
        }
        #region Event handlers

        /// <summary>
        /// Reacts to the multi-channel window by property name. The two side-change names assign
        /// IsLeftWnd only when the side actually differs. The offset names animate this window's
        /// Left to the new offset over 100 ms. This happens only when this window is on that side
        /// and that side's bus window is marked shown; then that window is made Topmost and this
        /// one is activated.
        /// </summary>
        private void Bus_LeftPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ChangeBusRightToLeft")
            {
                if (!IsLeftWnd)
                {
                    IsLeftWnd = true;
                }

            }

            if (e.PropertyName == "ChangeBusLeftToRight")
            {
                if (IsLeftWnd)
                {
                    IsLeftWnd = false;
                }
            }

            if (e.PropertyName == "LeftWndBusOffset")
            {
                if (IsLeftWnd)
                {
                    if (MyDm.busextendwnd_left.IsShown)
                    {
                        // An animation on LeftProperty keeps its end value once it finishes, so a
                        // later plain assignment to Left stays masked while the animation remains
                        // applied.
                        DoubleAnimation widthAnim = new DoubleAnimation(MyDm.MyMultiChannelWindow.LeftWndBusOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                        this.BeginAnimation(LeftProperty, widthAnim);
                        MyDm.busextendwnd_left.Topmost = true;
                        this.Activate();
                    }
                }

            }

            if (e.PropertyName == "RightWndBusOffset")
            {
                if (!IsLeftWnd)
                {
                    if (MyDm.busextendwnd_right.IsShown)
                    {
                        DoubleAnimation widthAnim = new DoubleAnimation(MyDm.MyMultiChannelWindow.RightWndBusOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                        this.BeginAnimation(LeftProperty, widthAnim);
                        MyDm.busextendwnd_right.Topmost = true;
                        this.Activate();
                    }
                }
            }
        }
#endregion

        /// <summary>
        /// Lets the user drag the window. DragMove returns only after the mouse button is released,
        /// so NoScroll stays set for the whole window drag and the canvas handlers skip its events.
        /// </summary>
        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            this.NoScroll = true;
            DragMove();
            e.Handled = true;
            this.NoScroll = false;
        }

        /// <summary>
        /// Ends a drag that left the scroll area, with the same snap as MouseUp but without a
        /// button release. It clears mousedown1 and movecalled, so further moves are ignored and
        /// the next MouseUp returns early until a new MouseDown.
        /// </summary>
        private void FinishScrollAutomation()
        {
            if (NoScroll) return;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            mousedown1 = false;
            movecalled = false;
            this.Yoffset1 = 0.0;
            // A downward drag, or no movement, rounds the offset toward zero to a whole row and
            // never above 0: Y = -400 gives index (int)(-2.31) = -2 and target -346. An upward
            // drag goes one row further: Y = -400 gives (-2 - 1) * 173 = -519, which is limited at
            // -(BusPanelCount * 173).
            if ((MouseEndPosition1.Y - MouseStartPosition1.Y) >= 0)
            {
                int index = (int)(myCentreMoveTransform1.Y / BusControlHeight);
                int offset1 = index * BusControlHeight;
                if (offset1 > 0)
                {
                    offset1 = 0;
                }
                ScrollTarget1 = offset1;
            }
            else
            {
                int index = (int)(myCentreMoveTransform1.Y / BusControlHeight);
                int offset1 = (index - 1) * BusControlHeight;
                if (-(BusPanelCount * BusControlHeight) > offset1)
                {
                    offset1 = -(BusPanelCount * BusControlHeight);
                }
                ScrollTarget1 = offset1;
            }

            // Here ScrollTarget1 is a multiple of 173, so the integer division is exact; -519
            // gives offset 3.
            offset =  Math.Abs(ScrollTarget1 / BusControlHeight);

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            // The animation runs from the current Y to the target over 100 ms. Y is also set to
            // the target locally, and the transform's Y is then kept as the offset the next drag
            // starts from.
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            yoffsetbackup = (int)GridOffsetY1;

            // Passes the row offset and current_index to this side's encoder controller.
            if(IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
        }

        /// <summary>
        /// Starts a drag with any button except the right one, unless a window drag is running. A
        /// new transform is placed at yoffsetbackup but is attached to the canvas only on the first
        /// move, so a press without movement keeps the canvas transform it has.
        /// </summary>
        private void Middle_BusCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right) return;
            if (NoScroll) return;

            myCentreMoveTransform1 = new TranslateTransform();
            myCentreMoveTransform1.Y = yoffsetbackup;
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);

            mousedown1 = true;
            MouseStartPosition1 =   e.GetPosition(Mouseposition1);
            e.Handled = true;
        }

        /// <summary>
        /// Moves the canvas only after MouseDown and while the left button is held. The event is
        /// marked handled in every case that gets past the first two checks.
        /// </summary>
        private void Middle_BusCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (NoScroll) return;
            if (e.LeftButton != MouseButtonState.Pressed) return;
            if (mousedown1)
            {
                MouseCurrentPosition1 = MouseEndPosition1;
                MouseEndPosition1 = e.GetPosition(Mouseposition1);
                // Leaving the scroll area ends the drag with a snap. The area is about x from 135
                // to 380 and y from 70 to Height - 75, which is 659 when Height is 734. The move
                // code below does not run on that event.
                if (MouseEndPosition1.Y > (this.Height - 75)) { FinishScrollAutomation(); e.Handled = true; return; }
                if (MouseEndPosition1.X <= (135) || MouseEndPosition1.X >= (380)) { FinishScrollAutomation(); e.Handled = true; return; }
                if (MouseEndPosition1.Y < (70)) { FinishScrollAutomation(); e.Handled = true; return; }

                // Drag distance from the press point, positive when the pointer moved down. If
                // GridOffsetY1 is -346 and the pointer is 100 pixels lower, the canvas moves to
                // -246.
                Yoffset1 = (MouseEndPosition1.Y - MouseStartPosition1.Y);
                myCentreMoveTransform1.X = 0;
                myCentreMoveTransform1.Y = Yoffset1 + GridOffsetY1;
                // The transform made in MouseDown is attached here, on the first real move.
                Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

                movecalled = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Ends a drag on button release with the same snap arithmetic, SetOffset call and state
        /// resets as FinishScrollAutomation, and also marks the event handled. Right-button events
        /// and events during a window drag are ignored.
        /// </summary>
        private void Middle_BusCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right) return;
            if (NoScroll) return;
            // A press and release without movement, or a drag already ended by leaving the area,
            // returns here with no snap.
            if (!movecalled)
            {
                movecalled = false;
                return;
            }
            GridOffsetY1 = myCentreMoveTransform1.Y;
            mousedown1 = false;
            this.Yoffset1 = 0.0;
            if ((MouseEndPosition1.Y - MouseStartPosition1.Y) >= 0)
            {
                int index = (int)(myCentreMoveTransform1.Y / BusControlHeight);
                int offset1 = index * BusControlHeight;
                if (offset1 > 0)
                {
                    offset1 = 0;
                }
                ScrollTarget1 = offset1;
            }
            else
            {
                int index = (int)(myCentreMoveTransform1.Y / BusControlHeight);
                int offset1 = (index - 1) * BusControlHeight;
                if (-(BusPanelCount * BusControlHeight) > offset1)
                {
                    offset1 = -(BusPanelCount * BusControlHeight);
                }
                ScrollTarget1 = offset1;
            }

            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            yoffsetbackup = (int)GridOffsetY1;

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            movecalled = false;
            e.Handled = true;
        }

        #region closealgo 
        /// <summary>
        /// Puts the panel away and releases its part of the multi-channel layout. On the left side
        /// it turns off that side's bus encoders and zeroes the bus window width. It moves the
        /// input gain window offset to the multi-channel window's Left when that window has width,
        /// animates the left bus window's Top to -850 over 0.2 s and marks it not shown. The right
        /// branch does the same against a span that ends at Left + 1920.
        /// </summary>
        public void CloseBusExtendedWnd()
        {
            if (IsLeftWnd)
            {
                MyDm.AllowBusEncodersLeft=false;
                MyDm.MyMultiChannelWindow.LeftBusWndWidth = 0;
                if (MyDm.MyMultiChannelWindow.LeftInputGainWndWidth > 0)
                {
                    MyDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left;
                }
                if (MyDm.busextendwnd_left != null)
                {
                    DoubleAnimation busnWndAnimation = new DoubleAnimation(this.busextendedwndtopm, new Duration(TimeSpan.FromSeconds(0.2)));
                    MyDm.busextendwnd_left.BeginAnimation(Window.TopProperty, busnWndAnimation);
                    MyDm.MyMultiChannelWindow.LeftBusWndWidth = 0;
                    MyDm.busextendwnd_left.IsShown = false;
                    // An open input gain window on the same side loses its move buttons while the
                    // bus panel is away.
                    if (MyDm.inputgainwnd_left != null)
                    {
                        if (MyDm.inputgainwnd_left.IsShown)
                        {
                            MyDm.inputgainwnd_left.ButtonMoveLeft.Visibility = Visibility.Collapsed;
                            MyDm.inputgainwnd_left.ButtonMoveRight.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                // IsShown is already false at this point. If this assignment raises the
                // LeftWndBusOffset notification, Bus_LeftPropertyChanged therefore does not
                // animate the window.
                MyDm.MyMultiChannelWindow.LeftWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left;
                this.myVerticalEncoderCtrlObj.FindEncoderMode();
            }
            else
            {

                MyDm.AllowBusEncodersRight = false;
                MyDm.MyMultiChannelWindow.RightBusWndWidth = 0;
                if (MyDm.MyMultiChannelWindow.RightInputGainWndWidth > 0)
                {
                    // The right input gain window is aligned to the right end of a 1920-pixel span
                    // that starts at Left: Left 0 and width 400 give offset 1520.
                    MyDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.RightInputGainWndWidth;
                }
                if (MyDm.busextendwnd_right != null)
                {
                    DoubleAnimation busnWndAnimation = new DoubleAnimation(this.busextendedwndtopm, new Duration(TimeSpan.FromSeconds(0.2)));
                    MyDm.busextendwnd_right.BeginAnimation(Window.TopProperty, busnWndAnimation);
                    MyDm.MyMultiChannelWindow.RightBusWndWidth = 0;
                    MyDm.busextendwnd_right.IsShown = false;
                    if (MyDm.inputgainwnd_right != null)
                    {
                        if (MyDm.inputgainwnd_right.IsShown)
                        {
                            MyDm.inputgainwnd_right.ButtonMoveLeft.Visibility = Visibility.Collapsed;
                            MyDm.inputgainwnd_right.ButtonMoveRight.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                // The right bus offset becomes the right end of that same span, Left + 1920.
                MyDm.MyMultiChannelWindow.RightWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920;
            }
            // Clears the multi-channel window's middle-press flag and lets the encoder controller
            // choose its mode again now that AllowBusEncoders is false for this side.
            MyDm.MyMultiChannelWindow.middlemousedown = false;
            this.myVerticalEncoderCtrlObj.FindEncoderMode();
        }

        private void OnClickDoneBus(object sender, RoutedEventArgs e)
        {
            CloseBusExtendedWnd();
        }

        #endregion

        /// <summary>
        /// Jump button handlers. Each one calls a Move_ method, and the fixed target of that method
        /// decides which rows are shown.
        /// </summary>
        private void OnGoTo13_16(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_13_TO_16();

        }

        private void OnGoTo17_20(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_17_TO_20();
        }

        private void OnGoTo1DOWN(object sender, System.Windows.RoutedEventArgs e)
        {
          
        }

        private void OnGoTo1_4(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_1_TO_4();
        }

        private void OnGoTo21_24(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_21_TO_24();
        }

        private void OnGoTo25_28(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_25_TO_28();
        }

        private void OnGoTo29_32(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_29_TO_32();

        }

        private void OnGoTo5_8(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_5_TO_8();
        }

        private void OnGoTo9_12(object sender, System.Windows.RoutedEventArgs e)
        {
            Move_9_TO_12();

        }

        /// <summary>
        /// Jumps to row offset 12 (-2076 = -12 * 173), or to 11 (-1903) with 30 outputs, which
        /// equals that count's drag limit. The canvas gets a new transform at Y 0, so the 100 ms
        /// animation starts from offset 0 and not from the current offset. The encoder controller
        /// receives the offset before the animation starts, and btn25_32 becomes the highlighted
        /// button.
        /// </summary>
        public void Move_13_TO_16()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            if (BaseObject.MaxOutputChannels == 30)
            {
                ScrollTarget1 = -1903;
            }
            else
            {
                ScrollTarget1 = -2076;
            }
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn25_32.Background = Brushes.Yellow;
            this.btn1_8.Background = Brushes.Goldenrod;
            this.btn9_16.Background = Brushes.Goldenrod;
            this.btn17_24.Background = Brushes.Goldenrod;
            this.btn33_40.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Goldenrod;
            this.btn49_56.Background = Brushes.Goldenrod;
            this.btn57_62.Background = Brushes.Goldenrod;
        }

        /// <summary>
        /// Jumps to row offset 16 (-2768 / 173 = -16) and highlights btn33_40; otherwise it takes
        /// the same steps as Move_13_TO_16.
        /// </summary>
        public void Move_17_TO_20()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            ScrollTarget1 = -2768;
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn33_40.Background = Brushes.Yellow;
            this.btn1_8.Background = Brushes.Goldenrod;
            this.btn9_16.Background = Brushes.Goldenrod;
            this.btn17_24.Background = Brushes.Goldenrod;

            this.btn25_32.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Goldenrod;
            this.btn49_56.Background = Brushes.Goldenrod;
            this.btn57_62.Background = Brushes.Goldenrod;
        }

        /// <summary>
        /// Returns to offset 0 and highlights btn1_8. The new transform's Y is 0, so the animation
        /// runs from 250 to 0 and slides the rows up into place; SetOffset receives 0.
        /// </summary>
        public void Move_1_TO_4()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            ScrollTarget1 = 0;

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y + 250;
            myAnimation.To = ScrollTarget1;

            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn1_8.Background = Brushes.Yellow;
            this.btn9_16.Background = Brushes.Goldenrod;
            this.btn17_24.Background = Brushes.Goldenrod;

            this.btn25_32.Background = Brushes.Goldenrod;
            this.btn33_40.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Goldenrod;
            this.btn49_56.Background = Brushes.Goldenrod;
            this.btn57_62.Background = Brushes.Goldenrod;
        }

        /// <summary>
        /// Jumps to row offset 4 (-692 / 173 = -4) and highlights btn9_16.
        /// </summary>
        public void Move_5_TO_8()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            ScrollTarget1 = -692;
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn9_16.Background = Brushes.Yellow;
            this.btn1_8.Background = Brushes.Goldenrod;
            this.btn17_24.Background = Brushes.Goldenrod;
    
            this.btn25_32.Background = Brushes.Goldenrod;
            this.btn33_40.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Goldenrod;
            this.btn49_56.Background = Brushes.Goldenrod;
            this.btn57_62.Background = Brushes.Goldenrod;
        }
        /// <summary>
        /// Jumps to row offset 8 (-1384) and highlights btn17_24; with 24 outputs this equals the
        /// drag limit of -8 * 173.
        /// </summary>
        public void Move_9_TO_12()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            ScrollTarget1 = -1384;
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn17_24.Background = Brushes.Yellow;
            this.btn1_8.Background = Brushes.Goldenrod;
            this.btn9_16.Background = Brushes.Goldenrod;

            this.btn25_32.Background = Brushes.Goldenrod;
            this.btn33_40.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Goldenrod;
            this.btn49_56.Background = Brushes.Goldenrod;
            this.btn57_62.Background = Brushes.Goldenrod;
        }

        /// <summary>
        /// Jumps to row offset 20 (-3460) and highlights btn41_48.
        /// </summary>
        public void Move_21_TO_24()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            ScrollTarget1 = -3460;
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn17_24.Background = Brushes.Goldenrod;
            this.btn1_8.Background = Brushes.Goldenrod;
            this.btn9_16.Background = Brushes.Goldenrod;

            this.btn25_32.Background = Brushes.Goldenrod;
            this.btn33_40.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Yellow;
            this.btn49_56.Background = Brushes.Goldenrod;
            this.btn57_62.Background = Brushes.Goldenrod;
        }

        /// <summary>
        /// Jumps to row offset 24 (-4152), or to 23 (-3979) with 54 outputs, which matches that
        /// count's drag limit, and highlights btn49_56.
        /// </summary>
        public void Move_25_TO_28()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            if (BaseObject.MaxOutputChannels == 54)
            {
                ScrollTarget1 = -3979;
            }
            else
            {
                ScrollTarget1 = -4152;
            }
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn17_24.Background = Brushes.Goldenrod;
            this.btn1_8.Background = Brushes.Goldenrod;
            this.btn9_16.Background = Brushes.Goldenrod;

            this.btn25_32.Background = Brushes.Goldenrod;
            this.btn33_40.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Goldenrod;
            this.btn49_56.Background = Brushes.Yellow;
            this.btn57_62.Background = Brushes.Goldenrod;
        }
        /// <summary>
        /// Jumps to row offset 27 (-4671) and highlights btn57_62. With 62 outputs the drag limit
        /// is 28 rows, 4844 pixels, one row further.
        /// </summary>
        public void Move_29_TO_32()
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            ScrollTarget1 = -4671;
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index);
            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            this.btn17_24.Background = Brushes.Goldenrod;
            this.btn1_8.Background = Brushes.Goldenrod;
            this.btn9_16.Background = Brushes.Goldenrod;

            this.btn25_32.Background = Brushes.Goldenrod;
            this.btn33_40.Background = Brushes.Goldenrod;
            this.btn41_48.Background = Brushes.Goldenrod;
            this.btn49_56.Background = Brushes.Goldenrod;
            this.btn57_62.Background = Brushes.Yellow;
        }
        
        /// <summary>
        /// Makes currentindex the current strip and moves this side's encoder controller, looked up
        /// by name in ObjectNameMap, to input channel selectedindex: ShiftStripData(1) runs first,
        /// then ShiftToStrip. If the name is not in the map, obj is null and the call on encoder
        /// throws NullReferenceException.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex, bool isleft, int currentindex)
        {
            current_index = currentindex;
            BaseObject obj;
            if (isleft)
            {
                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out obj);
            }
            else
            {
                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out obj);
            }

            EncoderCtrlObj encoder = (EncoderCtrlObj)obj;
            encoder.ShiftStripData(1);
            encoder.ShiftToStrip(selectedindex);
        }

        /// <summary>
        /// Lets callers make the vertical encoder controller choose its mode again.
        /// </summary>
        public void UpdateEncoders()
        {
            myVerticalEncoderCtrlObj.FindEncoderMode();
        }

        /// <summary>
        /// Steps the selected strip one position to the left and shows its input channel; at
        /// position 0 it does nothing. When the channel it finds belongs to a pair (channel / 2)
        /// whose stereo mode is Right, it keeps reading channels at lower positions until the mode
        /// changes. If the position reaches 0 first, current_index is restored and nothing is
        /// shown.
        /// </summary>
        private void ClickLeft(object sender, MouseButtonEventArgs e)
        {
            int prevcurind = current_index;
            if (current_index == 0)
                return;
            int dupindex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 1));
            ChannelModeTypeFlags flags = MyDm.I_O_MappingObj.getMappedInputChannelFlag((ushort)dupindex);
            // A StereoHalf at the previous position is skipped: the mapping two positions back is
            // read, and the extra decrement together with the one below moves current_index by
            // two.
            if (flags == ChannelModeTypeFlags.StereoHalf)
            {
                dupindex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 2));
                current_index -= 1;
            }
            int selectedindex = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)dupindex);
            current_index -= 1;
            if (MyDm.I_O_MappingObj.GetStereoMode((ushort)(selectedindex / 2)) == ChannelModeStatusFlags.Right)
            {
                // Each pass reads the channel at current_index and then decrements, so the loop
                // ends one position below the channel it accepted, and the increment after the
                // loop restores that position. For example, channel 7 is checked through pair 3.
                while (MyDm.I_O_MappingObj.GetStereoMode((ushort)(selectedindex / 2)) == ChannelModeStatusFlags.Right)
                {
                    selectedindex = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)current_index);

                    current_index -= 1;
                    if (!(current_index > 0))
                    {
                        current_index = prevcurind;
                        return;
                    }
                }
                current_index += 1;
            }
            ShiftToSelectedIndex(selectedindex, IsLeftWnd, current_index);
            // Pulses the channel name font from 18 to 28 and back, 0.15 s each way; To = 28
            // replaces the 20 passed to the constructor.
            DoubleAnimation textAnimator = new DoubleAnimation(20, new Duration(TimeSpan.FromSeconds(0.15))) { From = 18, To = 28, AutoReverse = true };
            this.Buses_channelName.BeginAnimation(FontSizeProperty, textAnimator);
        }

        /// <summary>
        /// Mirror of ClickLeft toward higher positions. Nothing happens at MaxInputChannels - 1.
        /// The stereo walk gives up and restores current_index once the position reaches
        /// MaxInputChannels - 2.
        /// </summary>
        private void ClickRight(object sender, MouseButtonEventArgs e)
        {
            int prevcurind = current_index;
            if (current_index == (BaseObject.MaxInputChannels - 1))
                return;
            int dupindex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 1));
            ChannelModeTypeFlags flags = MyDm.I_O_MappingObj.getMappedInputChannelFlag((ushort)dupindex);
            if (flags == ChannelModeTypeFlags.StereoHalf)
            {
                dupindex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 2));
                current_index += 1;
            }
            int selectedindex = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)dupindex);
            current_index += 1;
            if (MyDm.I_O_MappingObj.GetStereoMode((ushort)(selectedindex / 2)) == ChannelModeStatusFlags.Right)
            {
                while (MyDm.I_O_MappingObj.GetStereoMode((ushort)(selectedindex / 2)) == ChannelModeStatusFlags.Right)
                {
                    selectedindex = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)current_index);
                    current_index += 1;
                    if (!(current_index < BaseObject.MaxInputChannels - 2))
                    {
                        current_index = prevcurind;
                        return;
                    }
                }
                current_index -= 1;
            }

            ShiftToSelectedIndex(selectedindex, IsLeftWnd, current_index);
            DoubleAnimation textAnimator = new DoubleAnimation(20, new Duration(TimeSpan.FromSeconds(0.15))) { From = 18, To = 28, AutoReverse = true };
            this.Buses_channelName.BeginAnimation(FontSizeProperty, textAnimator);
        }

        /// <summary>
        /// Scrolls to a 1-based row position: target = -(ind - 1) * 173, so ind 1 gives 0 and ind 3
        /// gives -346. A fractional ind is truncated after the multiplication, so ind 2.5 gives
        /// -432. Unlike the Move_ methods it neither calls SetOffset nor changes the button
        /// highlights.
        /// </summary>
        private void ScrollToIndex(double ind)
        {
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);
            this.myCentreMoveTransform1 = new TranslateTransform();
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            
            ScrollTarget1 = -1 * (int)((ind * BusControlHeight) - BusControlHeight);

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = (double)ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Every close request is logged with the window name and cancelled, so the window object
        /// stays alive; CloseBusExtendedWnd is how the panel is put away.
        /// </summary>
        private void ClosingWindow(object sender, CancelEventArgs e)
        {
            Logger.Write(String.Format("Trying to Close Windows {0}", this.Name));
            e.Cancel = true;
        }

        /// <summary>
        /// Marks every key event that reaches this handler as handled, so it is not routed any
        /// further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key k = e.Key;
        }
    }
}
