/*
 * Shows the output buses as a vertically scrolling column of BusControl rows, each row holding two
 * consecutive bus names, and keeps a vertical encoder controller in step with the row at the top
 * of that column. The constructor builds the rows and sets up the tab buttons for the current
 * output channel count. Tab handlers call the Move_ methods, which jump to fixed row offsets.
 * Mouse drags on Middle_BusCanvas move the column and snap it to a whole row on release or when
 * the pointer leaves the drag area, and every jump or snap reports the row offset through
 * SetOffset. ClickLeft and ClickRight step through input strips using the I/O mapping, and the
 * multichannel window's property changes slide the window sideways or switch its side. All
 * scrolling paths share myCentreMoveTransform1, ScrollTarget1, GridOffsetY1 and yoffsetbackup, so
 * a new path has to keep all four up to date.
 */
using Galritra.Objects;
using MelriRa.GUIControls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for BusExtendedWnd.xaml
    /// </summary>
    public partial class BusExtendedWnd : Window
    {
        /// <summary>
        /// Top value that CloseBusExtendedWnd animates the window to when it hides it, instead of
        /// closing it.
        /// </summary>
        private double busextendedwndtopm = -850;
        /// <summary>
        /// Pixel height of one bus row. Scroll targets are whole multiples of it, so dividing a
        /// target by it gives the exact row offset sent to the encoder controller: -692 / 173 = 4.
        /// The constructor also forces every BusControl to this height.
        /// </summary>
        private const int BusControlHeight = 173;
        private const double Rightmarginbus = 86;
        /// <summary>
        /// Left margin of buttonsStackPanel when the window sits on the right side. The left side
        /// uses 3 instead; see the IsLeftWnd setter.
        /// </summary>
        private double RightMarginButtons = -884;
        /// <summary>
        /// One BusControl per pair of output buses, in the same order as the rows that scroll
        /// offsets count.
        /// </summary>
        public List<BusControl> BusList = new List<BusControl>();
        /// <summary>
        /// CloseBusExtendedWnd clears this on the data model's instance for each side.
        /// Bus_LeftPropertyChanged follows offset changes only while it is true.
        /// </summary>
        public bool IsShown;
        public bool m_activated = false;
        /// <summary>
        /// Deepest row offset a drag can snap to; snapping clamps ScrollTarget1 at -BusPanelCount ×
        /// BusControlHeight. The constructor sets it from the output channel count. For any other
        /// count it stays 0, so drags upward then clamp at offset 0.
        /// </summary>
        private int BusPanelCount;
        /// <summary>
        /// Input strip position that ClickLeft and ClickRight step from, and that every SetOffset
        /// call passes to the encoder controller.
        /// </summary>
        public int current_index { get; set; }

        /// <summary>
        /// Copies BusList to an array and indexes it, so the order is that of BusList. An index
        /// outside 0..Count-1 throws IndexOutOfRangeException.
        /// </summary>
        public BusControl getBusControl(int index)
        {
            return BusList.ToArray()[index];
        }

        public MainSurfaceDm MyDm
        {
            get;
            set;
        }

        private SurfaceObject.EncoderControllerModes currentEncoderMode;

        /// <summary>
        /// Last stereo flag pushed to every row by ChannelMode.
        /// </summary>
        private bool CurrentChannelStereoStatus = false;

        /// <summary>
        /// Last VCA flag pushed to every row by ChannelVcaActive.
        /// </summary>
        private bool CurrentChannelVcaStatus = true;

        // Move To different tabs of Buses
        // Remove all Transforms and reapply the new ones.
        private TranslateTransform myCentreMoveTransform1 = new TranslateTransform();

        private TranslateTransform myCentreMoveTransform2;
        private TransformGroup myCentreTransformGroup1 = new TransformGroup();
        private TransformGroup myCentreTransformGroup2;
        private TranslateTransform myMoveTransform1 = new TranslateTransform();

        private TranslateTransform myTopBottomMoveTransform1 = new TranslateTransform();

        private TranslateTransform myTopBottomMoveTransform2;
        private TransformGroup myTopBottonTransformGroup1 = new TransformGroup();
        private TransformGroup myTopBottonTransformGroup2;
        private TransformGroup myTransformGroup1 = new TransformGroup(); // transform to be applied on all animations
        private bool stereoChannelValue = false;
        /// <summary>
        /// MouseMove sets this once a drag has really moved the canvas, and MouseUp snaps only when
        /// it is true, so a plain click leaves the position alone. FinishScrollAutomation clears
        /// it, so a drag already snapped by leaving the drag area is not snapped again on release.
        /// </summary>
        public bool movecalled = false;
        /// <summary>
        /// Canvas Y offset at the last jump or snap. MouseMove adds the pointer's vertical travel
        /// to it, so a drag continues from where the column last stopped.
        /// </summary>
        private double GridOffsetY1;
        private MiddleControls middlectrls;
        private DoubleAnimation myAnimation;

        /// <summary>
        /// Target Y offset of the canvas in pixels, never positive. The tab jumps and the drag
        /// snapping keep it a multiple of BusControlHeight, so the division that yields offset is
        /// exact.
        /// </summary>
        private int ScrollTarget1 = 0;

        /// <summary>
        /// Set by a left-button press on the canvas; MouseMove drags only while it is true.
        /// </summary>
        private bool mousedown1;
        /// <summary>
        /// The start and end points are compared on release: a non-negative vertical difference
        /// means the drag went down or stayed level, and this picks the rounding direction of the
        /// snap.
        /// </summary>
        private Point MouseStartPosition1, MouseEndPosition1, MouseCurrentPosition1;
        private double Yoffset1 = 0;
        private int offset;
        private int scrollHeight;
        /// <summary>
        /// Reference element for every GetPosition call, so start and end points share one
        /// coordinate space.
        /// </summary>
        private UIElement Mouseposition1;
        /// <summary>
        /// Y offset saved after each drag snap. MouseDown seeds the new transform with it so the
        /// next drag starts from the snapped row.
        /// </summary>
        private double yoffsetbackup;
        /// <summary>
        /// True only while DragWindow runs DragMove. All canvas mouse handlers and
        /// FinishScrollAutomation return early while it is set, so moving the window never scrolls
        /// the column.
        /// </summary>
        private bool NoScroll = false;

        /// <summary>
        /// Side of the screen this window belongs to. It chooses the margins and the cast, left or
        /// right, used for SetOffset; assign it through IsLeftWnd so the layout follows.
        /// </summary>
        public bool isLeftWnd;
        /// <summary>
        /// Encoder object given to the constructor. It is cast to VerticalLeftEncoderCtrlObj or
        /// VerticalRightEncoderCtrlObj before each SetOffset call, so its type must match the
        /// window's side or the cast throws InvalidCastException.
        /// </summary>
        private EncoderCtrlObj myVerticalEncoderCtrlObj;

        /// <summary>
        /// Builds the rows, sets up the tab buttons for BaseObject.MaxOutputChannels and subscribes
        /// to the multichannel window's property changes. It never assigns IsLeftWnd, so the
        /// side-specific margins are applied only when the setter is first used.
        /// </summary>
        public BusExtendedWnd(MainSurfaceDm DM, MiddleControls mdlctrl, EncoderCtrlObj vertEncoderCtrlObj)
        {
            InitializeComponent();
            MyDm = DM;
            middlectrls = mdlctrl;
            myVerticalEncoderCtrlObj = vertEncoderCtrlObj;
            // Name index shared across all rows. Each row takes two consecutive names, so row r
            // gets getBusName indices 2r and 2r+1.
            ushort currBusIndex = 0;

            // Integer division: 62 outputs give 31 rows and 30 outputs give 15.
            int n = BaseObject.MaxOutputChannels / 2;
            for (int strpCnt = 0; strpCnt < n; strpCnt++)
            {
                var bus = new BusControl()
                {
                    Name = "BusControl" + (strpCnt + 1),
                    Height = 180,
                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left
                };

                bus.BusA_LeftName_Value = MyDm.getBusName(currBusIndex++);
                bus.BusA_RightName_Value = MyDm.getBusName(currBusIndex++);
                BusList.Add(bus);
            }
            // ToArray gives the view a separate array, so items added to BusList later do not
            // appear in BusView.
            BusView.ItemsSource = BusList.ToArray();
            BusView.UpdateLayout();

            btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;

            // Row clamp per output count. For example, 48 outputs make 24 rows and the deepest
            // snap is row 20 (-3460 px), while 62 outputs make 31 rows and stop at row 28.
            if (BaseObject.MaxOutputChannels == 24)
                BusPanelCount = 8;
            else if (BaseObject.MaxOutputChannels == 30)
                BusPanelCount = 11;
            else if (BaseObject.MaxOutputChannels == 48)
                BusPanelCount = 20;
            else if (BaseObject.MaxOutputChannels == 54) // 52+2 overview
                BusPanelCount = 23;
            else if (BaseObject.MaxOutputChannels == 56)
                BusPanelCount = 24;
            else if (BaseObject.MaxOutputChannels == 62)
                BusPanelCount = 28;

            // From here on Bus_LeftPropertyChanged handles side switches and horizontal offset
            // changes from the multichannel window.
            MyDm.MyMultiChannelWindow.PropertyChanged += new PropertyChangedEventHandler(Bus_LeftPropertyChanged);

            // Starting strip taken from the middle controls; ClickLeft and ClickRight step from
            // it.
            current_index = middlectrls.MiddleCtrlCl.StripIndex;

            // Matches the starting canvas offset of 0, which Move_1_TO_4 also marks as yellow.
            btn1_8.Background = System.Windows.Media.Brushes.Yellow;
            btn49_56.Visibility = Visibility.Collapsed;
            btnOneLeft.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;
            // Tab visibility and labels depend on the output count. Hidden keeps a button's layout
            // space and Collapsed gives it up. With 62 outputs the last jump stops at row 27,
            // whose names have indices 54 and 55, so that tab reads 55-62 and overlaps the 49-56
            // range.
            if (BaseObject.MaxOutputChannels == 62)
            {
                btn49_56.Content = "BUS 49-56";
                btn57_62.Content = "BUS 55-62";
                btn49_56.Visibility = Visibility.Visible;
                btn57_62.Visibility = Visibility.Visible;
            }
            else if (BaseObject.MaxOutputChannels == 56)
            {
                btn49_56.Content = "BUS 49-56";
                btn57_62.Content = "BUS 55-62";
                btn49_56.Visibility = Visibility.Visible;
                btn57_62.Visibility = Visibility.Collapsed;
            }
            else if (BaseObject.MaxOutputChannels == 54)
            {
                // With 54 outputs Move_25_TO_28 stops at row 23, whose names have indices 46 and
                // 47, so this tab is relabelled 47-54.
                btn49_56.Content = "BUS 47-54";
                btn49_56.Visibility = Visibility.Visible;
                btn57_62.Visibility = Visibility.Collapsed;
            }
            else if (BaseObject.MaxOutputChannels == 48)
            {
                btn49_56.Visibility = Visibility.Collapsed;
                btn57_62.Visibility = Visibility.Collapsed;
            }
            else if (BaseObject.MaxOutputChannels == 24)
            {
                btn25_32.Visibility = Visibility.Collapsed;
                btn33_40.Visibility = Visibility.Collapsed;
                btn41_48.Visibility = Visibility.Hidden;
                btn49_56.Visibility = Visibility.Hidden;
                btn57_62.Visibility = Visibility.Hidden;
            }
            else if (BaseObject.MaxOutputChannels == 30)
            {
                // With 30 outputs Move_13_TO_16 stops at row 11, whose names have indices 22 and
                // 23, so this tab is relabelled 23-30.
                btn25_32.Content = "BUS 23-30";
                btn33_40.Visibility = Visibility.Collapsed;
                btn41_48.Visibility = Visibility.Collapsed;
                btn49_56.Visibility = Visibility.Hidden;
                btn57_62.Visibility = Visibility.Hidden;
            }
            BusExtended.Cursor = System.Windows.Input.Cursors.None;
            this.Cursor = System.Windows.Input.Cursors.None;

            this.Height = 734;
            //making the size bigger for buses
            btnOneLeft.Width = 50;
            btnOneLeft.Height = 50;
            btnOneRight.Width = 50;
            btnOneRight.Height = 50;
            btnDone.Width = 55;
            btnDone.Height = 55;

            // Replaces the Height of 180 set at creation so every row is exactly BusControlHeight
            // tall, which all the scroll arithmetic relies on.
            foreach (BusControl busCtrl in BusList)
            {
                busCtrl.Height = BusControlHeight;
            }
        }

        /// <summary>
        /// Records the VCA flag and passes it to every row through VcaStatus.
        /// </summary>
        public void ChannelVcaActive(bool vcaFlag)
        {
            CurrentChannelVcaStatus = vcaFlag;
            foreach (BusControl busCtrl in BusList)
            {
                busCtrl.VcaStatus(vcaFlag);
            }
        }

        /// <summary>
        /// Records the stereo flag and sets BusStereoChannel_Value on every row.
        /// </summary>
        public void ChannelMode(bool mode)
        {
            CurrentChannelStereoStatus = mode;
            foreach (BusControl busCtrl in BusList)
            {
                busCtrl.BusStereoChannel_Value = mode;
            }
        }

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        { get { return this.currentEncoderMode; } set { this.currentEncoderMode = value; } }

        /// <summary>
        /// The setter reapplies the whole side-specific layout on every assignment, even when the
        /// value has not changed. The right side shifts the bus panel right by Rightmarginbus,
        /// shifts the button panel left by RightMarginButtons and sets each row's
        /// Bus_ButtonsLeft_Value to 0. The left side resets the margins and sets the value to 1.
        /// </summary>
        public bool IsLeftWnd
        {
            get
            {
                return this.isLeftWnd;
            }
            set
            {
                this.isLeftWnd = value;

                if (!IsLeftWnd)
                {
                    busesStackPanel.Margin = new Thickness(Rightmarginbus, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(RightMarginButtons, 0, 0, 0);
                    foreach (var bus in BusList)
                    {
                        bus.Bus_ButtonsLeft_Value = 0;
                    }
                    double i = -105;
                    BusStackPanel0.Margin = new Thickness(i, 0, 0, 0);
                    double j = -30;
                    BusesNameCanvas.Margin = new Thickness(j, 0, 0, 0);

                    double x = 85;

                    // Only the X margin of DALRIVIK6_Blank differs between sides; its top margin
                    // is 577 in both.
                    DALRIVIK6_Blank.Margin = new Thickness(x, 577, 0, 0);
                }
                else
                {
                    busesStackPanel.Margin = new Thickness(0, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(3, 0, 0, 0);
                    foreach (var bus in BusList)
                    {
                        bus.Bus_ButtonsLeft_Value = 1;
                    }

                    double i = -35;
                    BusStackPanel0.Margin = new Thickness(i, 0, 0, 0);
                    double j = 0;
                    BusesNameCanvas.Margin = new Thickness(j, 0, 0, 0);

                    double x = 0;

                    DALRIVIK6_Blank.Margin = new Thickness(x, 577, 0, 0);
                }
            }
        }

        public bool StereoChannelValue
        {
            get
            {
                return this.stereoChannelValue;
            }
            set
            {
                this.stereoChannelValue = value;
            }
        }

        public MiddleControls MiddleControlsItem
        {
            get
            {
                return this.middlectrls;
            }
            set
            {
                this.middlectrls = value;
            }
        }

        public int ScrollHeight
        {
            get
            {
                return scrollHeight;
            }

            set
            {
                scrollHeight = value;
            }
        }

        /// <summary>
        /// Jumps to the row that starts with name index 24 (index 22 with 30 outputs) and marks
        /// btn25_32 yellow. Every Move_ method follows the same order: a fresh transform on the
        /// canvas, the target, SetOffset on the encoder for this side, a 100 ms animation, the
        /// recorded offset, then the tab colours.
        /// </summary>
        public void Move_13_TO_16()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            // The new translate starts at Y = 0, so the animation below always runs from the top
            // of the column, not from the current position.
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

            // -2076 is 12 × 173 and -1903 is 11 × 173, so offset becomes 12 or 11 rows.
            if (BaseObject.MaxOutputChannels == 30)
                ScrollTarget1 = -1903;
            else
                ScrollTarget1 = -2076;

            offset = Math.Abs(ScrollTarget1 / BusControlHeight);

            // Tells the encoder controller on this side which row is now at the top; current_index
            // goes along unchanged.
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            // The animation holds its end value, and an animated value takes precedence over the
            // local Y assigned on the next line.
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            // Becomes the base that the next drag's movement is added to.
            GridOffsetY1 = myCentreMoveTransform1.Y;

            // Exactly one tab is yellow; all the others go back to Goldenrod.
            btn25_32.Background = System.Windows.Media.Brushes.Yellow;
            btn1_8.Background = System.Windows.Media.Brushes.Goldenrod;
            btn9_16.Background = System.Windows.Media.Brushes.Goldenrod;
            btn17_24.Background = System.Windows.Media.Brushes.Goldenrod;
            btn33_40.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Goldenrod;
            btn49_56.Background = System.Windows.Media.Brushes.Goldenrod;
            btn57_62.Background = System.Windows.Media.Brushes.Goldenrod;
        }

        public void Move_17_TO_20()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

            // -2768 is 16 × 173, so offset is 16 and the top row holds name indices 32 and 33,
            // which matches btn33_40.
            ScrollTarget1 = -2768;

            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;

            btn33_40.Background = System.Windows.Media.Brushes.Yellow;
            btn1_8.Background = System.Windows.Media.Brushes.Goldenrod;
            btn9_16.Background = System.Windows.Media.Brushes.Goldenrod;
            btn17_24.Background = System.Windows.Media.Brushes.Goldenrod;
            btn25_32.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Goldenrod;
            btn49_56.Background = System.Windows.Media.Brushes.Goldenrod;
            btn57_62.Background = System.Windows.Media.Brushes.Goldenrod;
        }

        /// <summary>
        /// Returns to row 0, marks btn1_8 and reports offset 0.
        /// </summary>
        public void Move_1_TO_4()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

            ScrollTarget1 = 0;
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y + 250,
                To = ScrollTarget1
            };

            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);

            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;

            btn1_8.Background = System.Windows.Media.Brushes.Yellow;
            btn9_16.Background = System.Windows.Media.Brushes.Goldenrod;
            btn17_24.Background = System.Windows.Media.Brushes.Goldenrod;
            btn25_32.Background = System.Windows.Media.Brushes.Goldenrod;
            btn33_40.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Goldenrod;
            btn49_56.Background = System.Windows.Media.Brushes.Goldenrod;
            btn57_62.Background = System.Windows.Media.Brushes.Goldenrod;
        }

        public void Move_5_TO_8()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

            // 4 rows: -692 px, offset 4, and the top row holds name indices 8 and 9, hence
            // btn9_16.
            ScrollTarget1 = -1 * (4 * BusControlHeight);
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;

            btn9_16.Background = System.Windows.Media.Brushes.Yellow;
            btn1_8.Background = System.Windows.Media.Brushes.Goldenrod;
            btn17_24.Background = System.Windows.Media.Brushes.Goldenrod;
            btn25_32.Background = System.Windows.Media.Brushes.Goldenrod;
            btn33_40.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Goldenrod;
            btn49_56.Background = System.Windows.Media.Brushes.Goldenrod;
            btn57_62.Background = System.Windows.Media.Brushes.Goldenrod;
        }

        public void Move_9_TO_12()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

            // 8 rows: -1384 px, offset 8, and the top row holds name indices 16 and 17, hence
            // btn17_24.
            ScrollTarget1 = -8 * BusControlHeight;
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;

            btn17_24.Background = System.Windows.Media.Brushes.Yellow;
            btn1_8.Background = System.Windows.Media.Brushes.Goldenrod;
            btn9_16.Background = System.Windows.Media.Brushes.Goldenrod;
            btn25_32.Background = System.Windows.Media.Brushes.Goldenrod;
            btn33_40.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Goldenrod;
            btn49_56.Background = System.Windows.Media.Brushes.Goldenrod;
            btn57_62.Background = System.Windows.Media.Brushes.Goldenrod;
        }

        public void Move_21_TO_24()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            // 20 rows: -3460 px, offset 20, and the top row holds name indices 40 and 41, hence
            // btn41_48.
            ScrollTarget1 = -20 * BusControlHeight;
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);

            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;

            btn17_24.Background = System.Windows.Media.Brushes.Goldenrod;
            btn1_8.Background = System.Windows.Media.Brushes.Goldenrod;
            btn9_16.Background = System.Windows.Media.Brushes.Goldenrod;
            btn25_32.Background = System.Windows.Media.Brushes.Goldenrod;
            btn33_40.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Yellow;
            btn49_56.Background = System.Windows.Media.Brushes.Goldenrod;
            btn57_62.Background = System.Windows.Media.Brushes.Goldenrod;
        }

        public void Move_25_TO_28()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            // -3979 is 23 × 173 (row 23, name index 46, with 54 outputs) and -4152 is 24 × 173
            // (row 24, name index 48).
            if (BaseObject.MaxOutputChannels == 54)
                ScrollTarget1 = -3979;
            else
                ScrollTarget1 = -4152;

            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;

            btn17_24.Background = System.Windows.Media.Brushes.Goldenrod;
            btn1_8.Background = System.Windows.Media.Brushes.Goldenrod;
            btn9_16.Background = System.Windows.Media.Brushes.Goldenrod;
            btn25_32.Background = System.Windows.Media.Brushes.Goldenrod;
            btn33_40.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Goldenrod;
            btn49_56.Background = System.Windows.Media.Brushes.Yellow;
            btn57_62.Background = System.Windows.Media.Brushes.Goldenrod;
        }

        public void Move_29_TO_32()
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
            // -4671 is 27 × 173, so offset is 27 and the top row holds name indices 54 and 55,
            // which matches the btn57_62 label "BUS 55-62".
            ScrollTarget1 = -4671;

            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            if (isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;

            btn17_24.Background = System.Windows.Media.Brushes.Goldenrod;
            btn1_8.Background = System.Windows.Media.Brushes.Goldenrod;
            btn9_16.Background = System.Windows.Media.Brushes.Goldenrod;
            btn25_32.Background = System.Windows.Media.Brushes.Goldenrod;
            btn33_40.Background = System.Windows.Media.Brushes.Goldenrod;
            btn41_48.Background = System.Windows.Media.Brushes.Goldenrod;
            btn49_56.Background = System.Windows.Media.Brushes.Goldenrod;
            btn57_62.Background = System.Windows.Media.Brushes.Yellow;
        }

        /// <summary>
        /// Stores currentindex, then finds this side's encoder controller by name in ObjectNameMap
        /// and moves it to selectedindex. ClickLeft and ClickRight pass a mixer channel here. This
        /// works on the named controller from the map, not on myVerticalEncoderCtrlObj.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex, bool isleft, int currentindex)
        {
            current_index = currentindex;
            BaseObject obj;
            if (isleft)
                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out obj);
            else
                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out obj);

            // Since we set this encoder to for display into multichannel it will have zero strips unless
            // we shift it over. We do it here to be consistent with rightencodershift column.
            EncoderCtrlObj encCtrl = (EncoderCtrlObj)obj;
            encCtrl.ShiftStripData(1);
            encCtrl.ShiftToStrip(selectedindex, false);
        }
        /// <summary>
        /// Has the vertical encoder object work out its mode again.
        /// </summary>
        public void UpdateEncoders()
        {
            myVerticalEncoderCtrlObj.FindEncoderMode();

        }

        /// <summary>
        /// Side switches go through the IsLeftWnd setter so the layout is rebuilt, and the guards
        /// skip the assignment when the window is already on that side. An offset change slides the
        /// window sideways only if it is on the matching side and the data model's window for that
        /// side is shown.
        /// </summary>
        private void Bus_LeftPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ChangeBusRightToLeft")
            {
                if (IsLeftWnd == false)
                    IsLeftWnd = true;
            }
            if (e.PropertyName == "ChangeBusLeftToRight")
            {
                if (IsLeftWnd == true)
                    IsLeftWnd = false;
            }

            if (e.PropertyName == "LeftWndBusOffset")
            {
                if ((IsLeftWnd == true) && (MyDm.busextendwnd_left.IsShown == true))
                {
                    // This constructor gives only a target, so Left animates from its current
                    // value to the new offset over 100 ms.
                    DoubleAnimation myLeftAnimation3 = new DoubleAnimation(MyDm.MyMultiChannelWindow.LeftWndBusOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                    BeginAnimation(Window.LeftProperty, myLeftAnimation3);
                    // Topmost is set on the data model's left-side instance, then Activate brings
                    // this window forward.
                    MyDm.busextendwnd_left.Topmost = true;
                    Activate();
                }
            }
            if (e.PropertyName == "RightWndBusOffset")
            {
                if ((IsLeftWnd == false) && (MyDm.busextendwnd_right.IsShown == true))
                {
                    DoubleAnimation myLeftAnimation3 = new DoubleAnimation(MyDm.MyMultiChannelWindow.RightWndBusOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                    BeginAnimation(Window.LeftProperty, myLeftAnimation3);
                    MyDm.busextendwnd_right.Topmost = true;
                    Activate();
                }
            }
        }

        /// <summary>
        /// DragMove does not return until the mouse button is released, so NoScroll stays true for
        /// the whole window drag and the canvas handlers ignore it. Marking the event handled stops
        /// it from reaching them by routing.
        /// </summary>
        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            NoScroll = true;
            DragMove();
            e.Handled = true;
            NoScroll = false;
        }

        /// <summary>
        /// Ends a drag early when MouseMove finds the pointer outside the drag area, and snaps with
        /// the same rule as MouseUp. Clearing mousedown1 and movecalled stops further moves and
        /// makes the next MouseUp return without snapping again.
        /// </summary>
        private void FinishScrollAutomation()
        {
            if (NoScroll)
                return;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            mousedown1 = false;
            movecalled = false;
            Yoffset1 = 0;

            // The cast truncates toward zero. After a downward or level drag with Y = -400,
            // (int)(-2.31) = -2 gives -346 (row 2). A positive Y such as 200 gives 173, which is
            // clamped to 0. After an upward drag with Y = -400, -2 - 1 gives -519 (row 3), never
            // past the BusPanelCount clamp.
            if (MouseEndPosition1.Y - MouseStartPosition1.Y >= 0)
            {
                ScrollTarget1 = ((int)((myCentreMoveTransform1.Y) / BusControlHeight)) * BusControlHeight;
                if (ScrollTarget1 > 0) ScrollTarget1 = 0;
            }
            else
            {
                ScrollTarget1 = (((int)((myCentreMoveTransform1.Y) / BusControlHeight)) - 1) * BusControlHeight;
                if (-BusPanelCount * BusControlHeight > ScrollTarget1)
                    ScrollTarget1 = -BusPanelCount * BusControlHeight;
            }
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            DoubleAnimation myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            // Saved for the next MouseDown.
            yoffsetbackup = (int)GridOffsetY1;

            // Here the offset is reported after the animation starts; the Move_ methods report it
            // before.
            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
        }

        /// <summary>
        /// Right clicks and window drags are ignored. The new transform starts at the saved snap
        /// offset but is put on the canvas only by the first MouseMove, so a press without movement
        /// leaves the current transform on screen.
        /// </summary>
        private void Middle_BusCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
                return;
            if (NoScroll)
                return;
            myCentreMoveTransform1 = new TranslateTransform
            {
                Y = yoffsetbackup
            };
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);

            mousedown1 = true;
            MouseStartPosition1 = e.GetPosition(Mouseposition1);
            e.Handled = true;
        }

        /// <summary>
        /// Moves the column with the pointer while the left button is held after a canvas press.
        /// Leaving the drag area ends the drag through FinishScrollAutomation.
        /// </summary>
        private void Middle_BusCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (NoScroll)
                return;
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            if (mousedown1 == true)
            {
                MouseCurrentPosition1 = MouseEndPosition1;
                MouseEndPosition1 = e.GetPosition(Mouseposition1);
                // With the window Height of 734 set in the constructor, the drag ends below Y =
                // 659, above Y = 70, or outside X 136..379.
                if (MouseEndPosition1.Y > (this.Height - 75))
                {
                    FinishScrollAutomation();
                    e.Handled = true;
                    return;
                }
                if ((MouseEndPosition1.X <= 135) || (MouseEndPosition1.X >= 380))
                {
                    FinishScrollAutomation();
                    e.Handled = true;
                    return;
                }
                if (MouseEndPosition1.Y < 70)
                {
                    FinishScrollAutomation();
                    e.Handled = true;
                    return;
                }
                // The column follows the pointer. Starting at Y 300 and now at Y 220 gives
                // Yoffset1 = -80, and with GridOffsetY1 = -346 the canvas moves to -426.
                Yoffset1 = MouseEndPosition1.Y - MouseStartPosition1.Y;
                myCentreMoveTransform1.X = 0;
                myCentreMoveTransform1.Y = Yoffset1 + GridOffsetY1;
                // Puts the group built in MouseDown onto the canvas, so the transform being moved
                // is the one on display.
                Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
                movecalled = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Snaps to a row with the same rule as FinishScrollAutomation. The two copies are
        /// separate, so a change to the snap rule must be made in both to keep release and drag-out
        /// in agreement.
        /// </summary>
        private void Middle_BusCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
                return;
            if (NoScroll)
                return;

            // Reached after a click without a drag, or after FinishScrollAutomation has already
            // snapped.
            if (movecalled == false)
            {
                movecalled = false;
                return;
            }
            GridOffsetY1 = myCentreMoveTransform1.Y;
            mousedown1 = false;
            Yoffset1 = 0;
            if (MouseEndPosition1.Y - MouseStartPosition1.Y >= 0)
            {
                ScrollTarget1 = ((int)((myCentreMoveTransform1.Y) / BusControlHeight)) * BusControlHeight;
                if (ScrollTarget1 > 0) ScrollTarget1 = 0;
            }
            else
            {
                ScrollTarget1 = (((int)((myCentreMoveTransform1.Y) / BusControlHeight)) - 1) * BusControlHeight;
                if (-BusPanelCount * BusControlHeight > ScrollTarget1)
                    ScrollTarget1 = -BusPanelCount * BusControlHeight;
            }
            offset = Math.Abs(ScrollTarget1 / BusControlHeight);
            DoubleAnimation myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
            yoffsetbackup = (int)GridOffsetY1;

            if (IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);
            else
                ((VerticalRightEncoderCtrlObj)myVerticalEncoderCtrlObj).SetOffset(offset, false, current_index, null);

            movecalled = false;
            e.Handled = true;
        }

        /// <summary>
        /// Hides this side's window instead of closing it. It slides the data model's instance for
        /// that side up to Top -850 over 0.2 s, clears its width and IsShown, disables that side's
        /// bus encoders and records new horizontal offsets on the multichannel window.
        /// </summary>
        public void CloseBusExtendedWnd()
        {
            if (IsLeftWnd)
            {
                MyDm.AllowBusEncodersLeft = false;
                MyDm.MyMultiChannelWindow.LeftBusWndWidth = 0;
                if (MyDm.MyMultiChannelWindow.LeftInputGainWndWidth > 0)
                {
                    // Left side: the input gain window takes the multichannel window's Left, so
                    // with Left 0 its offset becomes 0.
                    MyDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left;
                }
                if (MyDm.busextendwnd_left != null)
                {
                    DoubleAnimation myLeftAnimation2 = new DoubleAnimation(
                                                            busextendedwndtopm,
                                                            new Duration(TimeSpan.FromSeconds(.2)));
                    MyDm.busextendwnd_left.BeginAnimation(Window.TopProperty, myLeftAnimation2);
                    MyDm.MyMultiChannelWindow.LeftBusWndWidth = 0;
                    MyDm.busextendwnd_left.IsShown = false;
                    // Hides the move buttons on the input gain window for this side, but only
                    // while it is shown.
                    if (MyDm.inputgainwnd_left != null)
                    {
                        if (MyDm.inputgainwnd_left.IsShown)
                        {
                            MyDm.inputgainwnd_left.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            MyDm.inputgainwnd_left.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                    }
                }
                // The next time this side's bus window is placed, Bus_LeftPropertyChanged uses
                // this offset.
                MyDm.MyMultiChannelWindow.LeftWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left;

                myVerticalEncoderCtrlObj.FindEncoderMode();
            }
            else
            {
                MyDm.AllowBusEncodersRight = false;
                MyDm.MyMultiChannelWindow.RightBusWndWidth = 0;
                if (MyDm.MyMultiChannelWindow.RightInputGainWndWidth > 0)
                {
                    // Right side: with Left 0 and an input gain width of 400, the offset is 0 +
                    // 1920 - 400 = 1520.
                    MyDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.RightInputGainWndWidth;
                }
                if (MyDm.busextendwnd_right != null)
                {
                    DoubleAnimation myLeftAnimation1 = new DoubleAnimation(busextendedwndtopm,
                                                            new Duration(TimeSpan.FromSeconds(.2)));
                    MyDm.busextendwnd_right.BeginAnimation(Window.TopProperty, myLeftAnimation1);
                    MyDm.MyMultiChannelWindow.RightBusWndWidth = 0;
                    MyDm.busextendwnd_right.IsShown = false;
                    if (MyDm.inputgainwnd_right != null)
                    {
                        if (MyDm.inputgainwnd_right.IsShown)
                        {
                            MyDm.inputgainwnd_right.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            MyDm.inputgainwnd_right.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                    }
                }
                // With Left 0 this gives 1920.
                MyDm.MyMultiChannelWindow.RightWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920;
            }
            MyDm.MyMultiChannelWindow.middlemousedown = false;

            myVerticalEncoderCtrlObj.FindEncoderMode();
        }

        private void OnClickDoneBus(object sender, RoutedEventArgs e)
        {
            CloseBusExtendedWnd();
        }

        /// <summary>
        /// Each tab button handler just calls the Move_ method for the same range; the method names
        /// count rows of two buses.
        /// </summary>
        private void OnGoTo13_16(object sender, RoutedEventArgs e)
        {
            Move_13_TO_16();
        }

        private void OnGoTo17_20(object sender, RoutedEventArgs e)
        {
            Move_17_TO_20();
        }

        private void OnGoTo1DOWN(object sender, RoutedEventArgs e)
        {

        }
        private void OnGoTo1_4(object sender, RoutedEventArgs e)
        {
            Move_1_TO_4();
        }

        private void OnGoTo21_24(object sender, RoutedEventArgs e)
        {
            Move_21_TO_24();
        }

        private void OnGoTo25_28(object sender, RoutedEventArgs e)
        {
            Move_25_TO_28();
        }

        private void OnGoTo29_32(object sender, RoutedEventArgs e)
        {
            Move_29_TO_32();
        }

        private void OnGoTo5_8(object sender, RoutedEventArgs e)
        {
            Move_5_TO_8();
        }

        private void OnGoTo9_12(object sender, RoutedEventArgs e)
        {
            Move_9_TO_12();
        }

        /// <summary>
        /// Steps current_index to the previous strip that can be selected, skipping the second
        /// strip of a mic pair and the second channel of a stereo pair, then moves the encoder to
        /// that strip's mixer channel. At index 0 it does nothing.
        /// </summary>
        private void ClickLeft(object sender, MouseButtonEventArgs e)
        {
            // Kept so the stereo walk can restore the starting index if it runs out of strips.
            int currentIndex = current_index;
            if (current_index == 0)
                return;

            int mixerCh, stripIndex;
            stripIndex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 1));
            // If the strip just to the left is MIC_SECOND, one more strip is skipped. Starting
            // from 6 with strip 5 marked MIC_SECOND, strip 4 is used and current_index ends at 4.
            if (MyDm.I_O_MappingObj.getMappedInputChannelFlag((ushort)stripIndex) == ChannelModeTypeFlags.MIC_SECOND)
            {
                stripIndex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 2));
                current_index--;
            }
            mixerCh = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)stripIndex);
            current_index--;
            // Stereo pairs are looked up by mixerCh / 2, so channels 6 and 7 share pair 3. While
            // the pair reports STEREO_SECOND the walk moves further left. If it reaches index 0,
            // the saved index is restored and nothing is shifted.
            if (MyDm.I_O_MappingObj.GetStereoMode((ushort)(mixerCh / 2)) == ChannelModeStatusFlags.STEREO_SECOND)
            {
                while (MyDm.I_O_MappingObj.GetStereoMode((ushort)(mixerCh / 2)) == ChannelModeStatusFlags.STEREO_SECOND)
                {
                    mixerCh = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)current_index);
                    current_index--;
                    if (current_index <= 0)
                    {
                        current_index = currentIndex;
                        return;
                    }
                }
                // The loop decrements once more after reading the channel that ended the walk, so
                // this puts current_index back on that strip.
                current_index += 1;
            }
            ShiftToSelectedIndex(mixerCh, IsLeftWnd, current_index);

            // The constructor sets To = 20, but the initializer replaces it with 28. The name
            // grows from 18 to 28 over 0.15 s and shrinks back because of AutoReverse.
            DoubleAnimation animation = new DoubleAnimation(20, new Duration(TimeSpan.FromSeconds(.15)))
            {
                From = 18,
                To = 28,
                AutoReverse = true
            };
            Buses_channelName.BeginAnimation(Control.FontSizeProperty, animation);
        }

        /// <summary>
        /// Mirror of ClickLeft: it stops at the last input strip and gives up the stereo walk when
        /// the index reaches MaxInputChannels - 2.
        /// </summary>
        private void ClickRight(object sender, MouseButtonEventArgs e)
        {
            int currentIndex = current_index;
            if (current_index == (BaseObject.MaxInputChannels - 1))
                return;

            int stripIndex, mixerCh;
            stripIndex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 1));
            if (MyDm.I_O_MappingObj.getMappedInputChannelFlag((ushort)stripIndex) == ChannelModeTypeFlags.MIC_SECOND)
            {
                stripIndex = MyDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 2));
                current_index++;
            }
            mixerCh = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)stripIndex);
            current_index++;
            if (MyDm.I_O_MappingObj.GetStereoMode((ushort)(mixerCh / 2)) == ChannelModeStatusFlags.STEREO_SECOND)
            {
                while (MyDm.I_O_MappingObj.GetStereoMode((ushort)(mixerCh / 2)) == ChannelModeStatusFlags.STEREO_SECOND)
                {
                    mixerCh = MyDm.I_O_MappingObj.getMappedInputChannel((ushort)current_index);
                    current_index += 1;
                    if (current_index >= BaseObject.MaxInputChannels - 2)
                    {
                        current_index = currentIndex;
                        return;
                    }
                }
                // Puts current_index back on the strip whose channel ended the walk, as ClickLeft
                // does.
                current_index -= 1;
            }
            ShiftToSelectedIndex(mixerCh, IsLeftWnd, current_index);

            DoubleAnimation animation = new DoubleAnimation(20, new Duration(TimeSpan.FromSeconds(.15)))
            {
                From = 18,
                To = 28,
                AutoReverse = true
            };
            Buses_channelName.BeginAnimation(Control.FontSizeProperty, animation);
        }

        /// <summary>
        /// ind counts rows from 1: ind 1 gives 0 and ind 3 gives -(519 - 173) = -346. Unlike the
        /// Move_ methods, it does not call SetOffset, change the tab colours or update
        /// yoffsetbackup.
        /// </summary>
        private void ScrollToIndex(double ind)
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();
            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();
            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);

            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);
            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

            ScrollTarget1 = (int)(-1 * ((ind * BusControlHeight) - BusControlHeight));
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;
            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Every close request is logged and cancelled, so the window stays alive;
        /// CloseBusExtendedWnd hides it by animation instead.
        /// </summary>
        private void ClosingWindow(object sender, CancelEventArgs e)
        {
            Logger.Write(String.Format("Trying to Close Windows {0}", this.Name));
            e.Cancel = true;
        }

        /// <summary>
        /// Marks every key event routed here as handled, so it goes no further along its route.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
