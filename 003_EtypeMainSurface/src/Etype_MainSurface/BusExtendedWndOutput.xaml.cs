/*
 * Shows one strip's output-bus controls in a separate WPF window and lets the user scroll them
 * vertically by dragging or with jump buttons. The constructor builds one collapsed
 * BusControlOutput per output channel and subscribes to property changes on the main surface and
 * on the multi-channel window. A "TriggerMatrixGUI_Update" notification copies each small bus
 * control's visibility from the strip's middle control, and BusCountVal then resizes the window to
 * fit. A drag moves Middle_BusCanvas through a TranslateTransform, snaps it to 90-unit rows, and
 * passes the row count to the left or right vertical encoder controller. CloseThisExtendWnd writes
 * the docking offsets back, clears the main surface's reference to this window, detaches both
 * handlers and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra;
using Galritra.Objects;
using MelriRa.GUIControls;
using CDC_Globals;

namespace Etype_MainSurface
{
    public partial class BusExtendedWndOutput : Window
    {
        /// <summary>
        /// Strip index currently shown. ShiftToSelectedIndex sets it, OnOneLeft and OnOneRight step
        /// it, and it is passed to every SetOffset call.
        /// </summary>
        public int current_index;
        private SurfaceObject.EncoderControllerModes currentEncoderMode;
        /// <summary>
        /// Canvas Y translation at the end of the last gesture or jump. A drag adds the pointer's
        /// vertical movement to this value.
        /// </summary>
        private double GridOffsetY1;
        private bool isLeftWnd;
        private MiddleControlsOutputChannels middlectrls;
        private Point MouseCurrentPosition1;
        private bool mousedown1;
        private Point MouseEndPosition1;
        private UIElement Mouseposition1;
        private Point MouseStartPosition1;
        private DoubleAnimation myAnimation;
        /// <summary>
        /// Translation that moves Middle_BusCanvas. It is replaced by a new instance on every mouse
        /// down and every jump button, so keeping an old reference is not enough to track the
        /// current position.
        /// </summary>
        private TranslateTransform myCentreMoveTransform1 = new TranslateTransform();
        private TranslateTransform myCentreMoveTransform2;
        private TransformGroup myCentreTransformGroup1 = new TransformGroup();
        private TransformGroup myCentreTransformGroup2;
        private TranslateTransform myTopBottomMoveTransform2;
        private TransformGroup myTopBottonTransformGroup2;
        private EncoderCtrlObj myVerticalEncoderCtrlObj;
        /// <summary>
        /// While true, FinishScrollAutomation and all three canvas mouse handlers return at once,
        /// so no dragging or snapping happens.
        /// </summary>
        private bool NoScroll;
        /// <summary>
        /// Number of 90-unit rows scrolled, computed as |ScrollTarget1 / 90|. It is the value
        /// handed to the encoder controller's SetOffset.
        /// </summary>
        private int offset;
        /// <summary>
        /// Holds one entry per output channel, in channel order. Entry i is paired by position with
        /// the middle control's element "BusContrOutput" + (i + 1).
        /// </summary>
        public List<BusControlOutput> BusList = new List<BusControlOutput>();
        private int scrollHeight;
        /// <summary>
        /// Snapped Y target for the canvas. It is always zero or a negative multiple of 90.
        /// </summary>
        private int ScrollTarget1;
        private double Yoffset1;
        /// <summary>
        /// Count of visible buses. Its setter picks the window height.
        /// </summary>
        private int buscountval = 48;
        /// <summary>
        /// Snapped Y kept between drags. The next MouseDown starts its new transform from this
        /// value, so a drag continues from where the last one ended.
        /// </summary>
        private double yoffsetbackup;
        /// <summary>
        /// Derived from MaxOutputChannels in the constructor. It stays 0 for any channel count
        /// other than 24, 40, 48 or 56.
        /// </summary>
        private int BusPanelCount;
        /// <summary>
        /// Set only when a drag has actually moved the canvas. MouseUp uses it to ignore plain
        /// clicks.
        /// </summary>
        public bool movecalled;

        public BusExtendedWndOutput(MiddleControlsOutputChannels mdlctrl, EncoderCtrlObj vertEncoderCtrlObj)
        {
            InitializeComponent();
            // The window starts marked as not shown, and CloseThisExtendWnd resets the flag to
            // false the same way.
            IsShown = false;
            btnOneLeft.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;
            // Maps the channel count to a panel count: 24 gives 8, 40 gives 16, 48 gives 20, and
            // 56 gives 24.
            if (BaseObject.MaxOutputChannels == 24)
            {
                BusPanelCount = 8;
            }
            else if (BaseObject.MaxOutputChannels == 40)
            {
                BusPanelCount = 16;
            }
            else if (BaseObject.MaxOutputChannels == 48)
            {
                BusPanelCount = 20;
            }
            else if (BaseObject.MaxOutputChannels == 56)
            {
                BusPanelCount = 24;
            }

            middlectrls = mdlctrl;
            myVerticalEncoderCtrlObj = vertEncoderCtrlObj;
            // Every bus control starts collapsed. Only MATRIXGUI_PropertyChanged or
            // UpdateName_AND_ApperancesOfOutputBuses reveal the ones the strip actually uses.
            for (int index = 0; index < BaseObject.MaxOutputChannels; index++)
            {
                BusControlOutput busControl = new BusControlOutput
                {
                    Name = "BusControlOutput" + (index + 1),
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Visibility = Visibility.Collapsed
                };
                BusList.Add(busControl);
            }

            // ItemsSource receives an array copy of BusList. The list's controls still appear, but
            // entries added to BusList later would not show up in the view.
            BusViewOutput.ItemsSource = BusList.ToArray();
            BusViewOutput.UpdateLayout();
            // Both subscriptions made here are removed again in CloseThisExtendWnd, just before
            // Close.
            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.PropertyChanged += OutputTrim_LeftPropertyChanged;

            // Hides the mouse pointer while it is over this window.
            Cursor = Cursors.None;
            Cursor = Cursors.None;


            middlectrls.myMainSurfaceDm.PropertyChanged += MATRIXGUI_PropertyChanged;
        }

        private void MATRIXGUI_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property name is ignored.
            if (e.PropertyName == "TriggerMatrixGUI_Update")
            {
                var visibleStripControls = 0;
                // Starts with the standard middle control for the strip index of the control that
                // owns this window.
                MiddleControlsOutputChannels mdlCtrl = middlectrls.myMainSurfaceDm.MyMultiChannelWindow.myStripController
                    .SingleMiddleControlOutput(middlectrls.middlectrlclass.StripIndex);

                // When that control has no bus window and a custom strip controller exists, the
                // control is looked up through the custom controller's channel index instead. A
                // negative index is logged and ends the update with nothing changed, and so does a
                // null custom control.
                if (!mdlCtrl.BusWndExists && middlectrls.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController != null)
                {
                    var cidx = middlectrls.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(
                        middlectrls.middlectrlclass.StripIndex, false);
                    if (cidx < 0)
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                            $"CUSTOM BUS OUT OF RANGE {middlectrls.middlectrlclass.StripIndex}");
                        return;
                    }
                    mdlCtrl = middlectrls.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(cidx);

                    if (mdlCtrl == null)
                    {
                        Console.WriteLine("Can't find bus middle control");
                        return;
                    }
                }

                // Mirrors the middle control's BusContrOutput1..N onto BusList by position and
                // counts the visible ones. Each of those names must resolve, because the as-cast
                // result is used without a null check.
                for (int index = 0; index < BaseObject.MaxOutputChannels; index++)
                {
                    if ((mdlCtrl.FindName("BusContrOutput" + (index + 1)) as BusControlSmallOutput).Visibility ==
                        Visibility.Visible)
                    {
                        BusList.ElementAt(index).Visibility = Visibility.Visible;
                        visibleStripControls++;
                    }
                    else
                    {
                        BusList.ElementAt(index).Visibility = Visibility.Collapsed;
                    }
                }

                // The visible count drives the window height. For example, 5 visible buses give a
                // height of 495.
                BusCountVal = visibleStripControls;

                // Puts the encoder back into BusWindowOpen mode only while the window is still
                // docked at its screen edge. The left window must sit at the multi-channel
                // window's Left, and the right one at Left + 1920 - Width; for example, with Left
                // 0 and Width 500 that is 1420.
                if (IsLeftWnd)
                {
                    if (Left == (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left)
                    {
                        mdlCtrl.EncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.BusWindowOpen, this,
                            middlectrls.middlectrlclass.StripIndex, true, "");
                    }
                }
                else
                {
                    if (Left == (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - Width)
                    {
                        mdlCtrl.EncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.BusWindowOpen,
                            this, middlectrls.middlectrlclass.StripIndex, true, "");
                    }
                }
            }
        }

        /// <summary>
        /// Height steps with the count: 2 or fewer gives 270, 3 gives 315, then each extra bus adds
        /// 90, so 4 gives 405 and 7 gives 675. Any count of 8 or more gives 765. Every case centres
        /// the buttons panel.
        /// </summary>
        public int BusCountVal
        {
            get => buscountval;
            set
            {
                buscountval = value;
                if (buscountval <= 2)
                {
                    Height = 270;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (buscountval == 3)
                {
                    Height = 315;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (buscountval == 4)
                {
                    Height = 405;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (buscountval == 5)
                {
                    Height = 495;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (buscountval == 6)
                {
                    Height = 585;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (buscountval == 7)
                {
                    Height = 675;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (buscountval >= 8)
                {
                    Height = 765;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (buscountval >= 9)
                {
                    Height = 855;
                    buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get => currentEncoderMode;
            set => currentEncoderMode = value;
        }

        /// <summary>
        /// Lays the window out for its side. The right-hand window shifts the buses panel right by
        /// 100, the buttons panel left by 885 and BusStackPanel0 by -100, and sets each bus
        /// control's Bus_ButtonsLeft_Value to 0. The left-hand window zeroes those margins, uses
        /// -40 for BusStackPanel0, and sets the value to 1. It loops over BusList, so it only
        /// reaches controls created before it is set.
        /// </summary>
        public bool IsLeftWnd
        {
            get => isLeftWnd;
            set
            {
                isLeftWnd = value;
                if (!IsLeftWnd)
                {
                    double leftmargin = -885;
                    busesStackPanel.Margin = new Thickness(100, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(leftmargin, 0, 0, 0);
                    double stackpanelmargin = -100;
                    BusStackPanel0.Margin = new Thickness(stackpanelmargin, 0, 0, 0);
                    foreach (BusControlOutput busControl in BusList)
                    {
                        busControl.Bus_ButtonsLeft_Value = 0;
                    }
                }
                else
                {
                    busesStackPanel.Margin = new Thickness(0, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(0, 0, 0, 0);
                    double stackpanelmargin = -40;
                    BusStackPanel0.Margin = new Thickness(stackpanelmargin, 0, 0, 0);
                    foreach (BusControlOutput busControl in BusList)
                    {
                        busControl.Bus_ButtonsLeft_Value = 1;
                    }
                }
            }
        }

        public int ScrollHeight
        {
            get => scrollHeight;
            set => scrollHeight = value;
        }

        /****************** Methods ***************/

        public void ShiftToSelectedIndex(int selectedindex, bool isleft)
        {
            // current_index is updated before the lookup, so it keeps the new value even when no
            // encoder controller is found.
            current_index = selectedindex;
            BaseObject baseObject;
            // The side picks which named encoder controller in the main surface's ObjectNameMap is
            // moved.
            if (isleft)
            {
                middlectrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out baseObject);
            }
            else
            {
                middlectrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out baseObject);
            }

            // When the controller is missing, a stack dump is written and the method returns
            // without shifting anything or refreshing the labels.
            if (baseObject == null)
            {
                Galritra.Objects.BaseObject.dumpStack();
                return;
            }

            // The controller's strip data is shifted first, then it is moved to the selected
            // strip. After that, this window's bus visibility and title are rebuilt for the same
            // index.
            var encoder = (EncoderCtrlObj) baseObject;
            encoder.ShiftStripData(1);
            encoder.ShiftToStrip(selectedindex, true);
            UpdateName_AND_ApperancesOfOutputBuses(current_index, true);
        }

        /// <summary>
        /// Ends a drag that went outside the allowed area, from MouseMove, with the same snapping
        /// as MouseUp but without needing a button release.
        /// </summary>
        private void FinishScrollAutomation()
        {
            if (NoScroll)
            {
                return;
            }

            // Takes the live canvas position before snapping.
            GridOffsetY1 = myCentreMoveTransform1.Y;
            mousedown1 = false;
            movecalled = false;
            DoubleAnimation myAnimation;
            // A downward or zero drag rounds toward zero to a whole 90-unit row, and a positive
            // result is clamped to 0. For example, Y = -200 gives (int)(-2.22) = -2, so the target
            // is -180.
            if (MouseEndPosition1.Y - MouseStartPosition1.Y >= 0)
            {
                var offset = (int) (myCentreMoveTransform1.Y / 90) * 90;
                if (offset > 0)
                {
                    offset = 0;
                }

                ScrollTarget1 = offset;
            }
            else
            {
                // An upward drag moves one row further than truncation would. It is clamped so the
                // last visible bus stays in the eight-row view, and with 8 or fewer visible buses
                // there is nothing to scroll. For example, Y = -200 gives -270; with 10 visible
                // buses the limit is -(10-8)*90 = -180, so the target becomes -180.
                var visiblemtrxbuses = NumberOfVisibleMatrixBuses();
                if (visiblemtrxbuses <= 8)
                {
                    ScrollTarget1 = 0;
                }
                else
                {
                    var offset = ((int) (myCentreMoveTransform1.Y / 90) - 1) * 90;
                    if (-((visiblemtrxbuses - 8) * 90) > offset)
                    {
                        offset = -((visiblemtrxbuses - 8) * 90);
                    }

                    ScrollTarget1 = offset;
                }
            }

            // Converts the target into a row count. For example, -180 gives 2.
            offset = Math.Abs(ScrollTarget1 / 90);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            // Animates to the target over 100 ms. The local value assigned afterwards equals the
            // animation's end value, so the canvas settles at ScrollTarget1 either way.
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            GridOffsetY1 = myCentreMoveTransform1.Y;
            // Both the gesture base and the backup for the next MouseDown are set to the snapped
            // position.
            yoffsetbackup = (int) GridOffsetY1;
            // The controller's concrete type must match the side. A left window expects
            // VerticalLeftEncoderCtrlObj and a right window expects VerticalRightEncoderCtrlObj,
            // otherwise the cast throws InvalidCastException.
            if (IsLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
        }

        #region Middle Between BusesMouseUP/Move/Down

        /*********************** Middle Between Buses MouseUP/MouseDown/Move *******************/

        #region Middle_BusCanvas_MouseDown

        private void Middle_BusCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only non-right buttons start a drag.
            if (e.ChangedButton == MouseButton.Right)
            {
                return;
            }

            if (NoScroll)
            {
                return;
            }

            // A fresh transform starts at the last snapped position. Its group is attached to the
            // canvas only once MouseMove runs, so a click without movement leaves the canvas as it
            // was.
            myCentreMoveTransform1 = new TranslateTransform {Y = yoffsetbackup};

            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);

            mousedown1 = true;
            // The start point is the reference for every later vertical delta in MouseMove and for
            // the snap direction.
            MouseStartPosition1 = e.GetPosition(Mouseposition1);
            e.Handled = true;
        }
        #endregion

        #region Middle_BusCanvas_MouseMove

        private void Middle_BusCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (NoScroll)
            {
                return;
            }

            // Movement without the left button held is ignored.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (mousedown1)
            {
                // Keeps the previous end point before it is overwritten below.
                MouseCurrentPosition1 = MouseEndPosition1;

                MouseEndPosition1 = e.GetPosition(Mouseposition1);

                // Leaving the drag area ends the gesture and snaps at once. The area's limits are
                // 75 units above the window's bottom edge, an X range between 130 and 380, and a
                // top of Y 70.
                if (MouseEndPosition1.Y > Height - 75)
                {
                    FinishScrollAutomation();
                    e.Handled = true;
                    return;
                }

                if (MouseEndPosition1.X > 130 && MouseEndPosition1.X < 380)
                {
                }
                else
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

                // The canvas follows the pointer relative to where it was when the gesture
                // started. For example, with GridOffsetY1 = -180 and the pointer 50 units below
                // the start point, Y becomes -130.
                Yoffset1 = MouseEndPosition1.Y - MouseStartPosition1.Y;

                myCentreMoveTransform1.X = 0;
                myCentreMoveTransform1.Y = Yoffset1 + GridOffsetY1;
                // The transform group is attached to the canvas on each move.
                Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;
                // Marks that real movement happened, so MouseUp will snap.
                movecalled = true;
            }

            e.Handled = true;
        }
        #endregion

        #region Middle_BusCanvas_MouseUp

        private void Middle_BusCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                return;
            }

            if (NoScroll)
            {
                return;
            }

            // A press and release with no movement is treated as a click. Nothing is snapped and
            // no offset is sent.
            if (!movecalled)
            {
                movecalled = false;
                return;
            }

            // Uses the same snapping rules as FinishScrollAutomation: downward drags truncate
            // toward zero, and upward drags go one row further, limited by the visible bus count
            // minus 8.
            GridOffsetY1 = myCentreMoveTransform1.Y;

            mousedown1 = false;
            DoubleAnimation myAnimation;
            if (MouseEndPosition1.Y - MouseStartPosition1.Y >= 0)
            {
                var offset = (int) (myCentreMoveTransform1.Y / 90) * 90;
                if (offset > 0)
                {
                    offset = 0;
                }

                ScrollTarget1 = offset;
            }
            else
            {
                var visiblemtrxbuses = NumberOfVisibleMatrixBuses();
                if (visiblemtrxbuses <= 8)
                {
                    ScrollTarget1 = 0;
                }
                else
                {
                    var offset = ((int) (myCentreMoveTransform1.Y / 90) - 1) * 90;
                    if (-((visiblemtrxbuses - 8) * 90) > offset)
                    {
                        offset = -((visiblemtrxbuses - 8) * 90);
                    }

                    ScrollTarget1 = offset;
                }
            }

            // The row count sent to the encoder controller. For example, a target of -270 gives 3.
            offset = Math.Abs(ScrollTarget1 / 90);
            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            GridOffsetY1 = myCentreMoveTransform1.Y;
            yoffsetbackup = (int) GridOffsetY1;
            if (IsLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }

            // Cleared so that the next click without movement is ignored again.
            movecalled = false;
            e.Handled = true;
        }
        #endregion

        #endregion

        #region number of visible matrix buses
        /// <summary>
        /// Counts the visible entries among the first MaxOutputChannels entries of BusList, which
        /// is the whole list as the constructor builds it.
        /// </summary>
        private int NumberOfVisibleMatrixBuses()
        {
            int sum = 0;
            for (int loop = 1; loop <= BaseObject.MaxOutputChannels; loop++)
            {
                if ((BusList.ElementAt(loop - 1) as BusControlOutput).Visibility == Visibility.Visible)
                {
                    sum++;
                }
            }

            return sum;
        }
        #endregion

        #region Event Handlers

        private void OnClickDoneBus(object sender, RoutedEventArgs e)
        {
            CloseThisExtendWnd();
            e.Handled = true;
        }

        /// <summary>
        /// Restores the docking offsets on the multi-channel window for this window's side and
        /// clears the main surface's reference to this window.
        /// </summary>
        public void CloseThisExtendWnd()
        {
            if (IsLeftWnd)
            {
                // Left side: the trim offset and BusLeftOutput's offset become the multi-channel
                // window's Left, and the bus offset becomes Left - 1.
                middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset =
                    (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left;
                middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset =
                    (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left - 1;
                middlectrls.myMainSurfaceDm.BusLeftOutput.Offset =
                    (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left;
                middlectrls.myMainSurfaceDm.matrixextendwnd_left = null;
            }

            if (!IsLeftWnd)
            {
                {
                    // Right side: the bus offset becomes Left - 1. The right trim window is placed
                    // at Left + 1920 - OutputTrim_Width only if it is shown, and it counts as not
                    // shown when it is null.
                    middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset =
                        (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left - 1;
                    if (middlectrls.myMainSurfaceDm.outputtrimwnd_right?.IsShown ?? false)
                    {
                        middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset =
                            (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 -
                            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width;
                    }
                }

                // Uses this window's own width. For example, with Left 0 and Width 500 the offset
                // is 1420.
                middlectrls.myMainSurfaceDm.BusRightOutput.Offset =
                    (int) middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int) Width;
                middlectrls.myMainSurfaceDm.matrixextendwnd_right = null;
            }

            // BusWndExists is cleared before FindEncoderMode runs, so the encoder mode is
            // re-evaluated for a strip without a bus window.
            IsShown = false;
            middlectrls.BusWndExists = false;
            myVerticalEncoderCtrlObj.FindEncoderMode();

            // Both handlers attached in the constructor are detached before closing, so events
            // stop reaching this window after it closes.
            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.PropertyChanged -= OutputTrim_LeftPropertyChanged;
            middlectrls.myMainSurfaceDm.PropertyChanged -= MATRIXGUI_PropertyChanged;
            Close();
        }

        /// <summary>
        /// A jump button. It resets the canvas transform to Y 0, then scrolls to -20 * 180 = -3600,
        /// which is 40 rows, and tells the encoder controller before the 200 ms animation starts.
        /// </summary>
        private void OnGoTo21_24(object sender, RoutedEventArgs e)
        {
            myCentreMoveTransform2 = new TranslateTransform();
            myTopBottomMoveTransform2 = new TranslateTransform();

            myCentreTransformGroup2 = new TransformGroup();
            myTopBottonTransformGroup2 = new TransformGroup();

            myCentreTransformGroup2.Children.Add(myCentreMoveTransform2);
            myTopBottonTransformGroup2.Children.Add(myTopBottomMoveTransform2);

            // The new transform starts at 0, so the animation always runs from the top, whatever
            // the earlier position was.
            myCentreMoveTransform1 = new TranslateTransform();
            myCentreTransformGroup1 = new TransformGroup();
            myCentreTransformGroup1.Children.Add(myCentreMoveTransform1);

            Middle_BusCanvas.RenderTransform = myCentreTransformGroup1;

            ScrollTarget1 = -20 * 180;
            offset = Math.Abs(ScrollTarget1 / 90);

            if (isLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            // Only GridOffsetY1 follows the jump. yoffsetbackup keeps its earlier value, and the
            // next MouseDown starts its transform from that value.
            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same steps as the other jump buttons, with a target of -28 * 180 = -5040, which is 56
        /// rows.
        /// </summary>
        private void OnGoTo29_32(object sender, RoutedEventArgs e)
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

            ScrollTarget1 = -28 * 180;
            offset = Math.Abs(ScrollTarget1 / 90);

            if (isLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same steps as the other jump buttons, with a target of -32 * 180 = -5760, which is 64
        /// rows.
        /// </summary>
        private void OnGoTo33_36(object sender, RoutedEventArgs e)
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

            ScrollTarget1 = -32 * 180;
            offset = Math.Abs(ScrollTarget1 / 90);

            if (isLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same steps as the other jump buttons, with a target of -36 * 180 = -6480, which is 72
        /// rows.
        /// </summary>
        private void OnGoTo37_40(object sender, RoutedEventArgs e)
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

            ScrollTarget1 = -36 * 180;
            offset = Math.Abs(ScrollTarget1 / 90);

            if (isLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same steps as the other jump buttons, with a target of -4 * 180 = -720, which is 8 rows.
        /// </summary>
        private void OnGoTo5_8(object sender, RoutedEventArgs e)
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

            ScrollTarget1 = -4 * 180;
            offset = Math.Abs(ScrollTarget1 / 90);

            if (isLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }

            myAnimation = new DoubleAnimation
            {
                From = myCentreMoveTransform1.Y,
                To = ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(200))
            };
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same steps as the other jump buttons, with a target of -8 * 180 = -1440, which is 16
        /// rows.
        /// </summary>
        private void OnGoTo9_12(object sender, RoutedEventArgs e)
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

            ScrollTarget1 = -8 * 180;

            offset = Math.Abs(ScrollTarget1 / 90);

            if (isLeftWnd)
            {
                ((VerticalLeftEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }
            else
            {
                ((VerticalRightEncoderCtrlObj) myVerticalEncoderCtrlObj).SetOffset(offset, true, current_index, this);
            }

            myAnimation = new DoubleAnimation();
            myAnimation.From = myCentreMoveTransform1.Y;
            myAnimation.To = ScrollTarget1;
            myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            myCentreMoveTransform1.Y = ScrollTarget1;

            GridOffsetY1 = myCentreMoveTransform1.Y;
        }

        private void OnOneLeft(object sender, MouseButtonEventArgs e)
        {
            // Stops at index 0. ShiftToSelectedIndex still runs even at that limit.
            if (current_index != 0)
            {
                current_index--;
            }

            ShiftToSelectedIndex(current_index, isLeftWnd);
        }

        private void OnOneRight(object sender, MouseButtonEventArgs e)
        {
            // The highest index is MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots - 1. At
            // that limit the index stays put and the shift is still repeated.
            if (current_index < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots -
                1)
            {
                current_index++;
            }

            ShiftToSelectedIndex(current_index, isLeftWnd);
        }
        #endregion

        #region OutputTrim_Left_PropertyChanged

        private void OutputTrim_LeftPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the left window reacts to the left bus offset. It slides its Left to the new
            // value over 100 ms and then sets the left trim window's move arrows.
            if (e.PropertyName == "OutputBuses_Left_LeftOffset")
            {
                if (IsLeftWnd)
                {
                    var da = new DoubleAnimation(
                        middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset,
                        new Duration(TimeSpan.FromMilliseconds(100)));
                    BeginAnimation(LeftProperty, da);

                    if (middlectrls.myMainSurfaceDm.outputtrimwnd_left != null)
                    {
                        // With the trim docked at Left and the buses offset below Left, both
                        // arrows are hidden. With the trim away from Left, only the left arrow
                        // shows. With the trim at Left and the buses above Left, only the right
                        // arrow shows. When the buses offset equals Left exactly, no branch
                        // applies and the arrows keep their earlier state.
                        if (middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset ==
                            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left &&
                            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset <
                            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left)
                        {
                            middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                        else if (middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset !=
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left)
                        {
                            middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveLeft.Visibility = Visibility.Visible;
                            middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                        else if (middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset ==
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left &&
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset >
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left)
                        {
                            middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveRight.Visibility = Visibility.Visible;
                        }
                    }
                }
            }

            // Only the right window reacts to the right bus offset, and it slides the same way.
            if (e.PropertyName == "OutputBuses_Right_LeftOffset")
            {
                if (!IsLeftWnd)
                {
                    var da = new DoubleAnimation(
                        middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset,
                        new Duration(TimeSpan.FromMilliseconds(100)));
                    BeginAnimation(LeftProperty, da);

                    if (middlectrls.myMainSurfaceDm.outputtrimwnd_right != null)
                    {
                        // Arrow state depends on where the right trim window sits. Docked at Left
                        // + 1920 - OutputTrim_Width with a negative bus offset hides both arrows.
                        // Sitting one bus-window width further left shows only the right arrow.
                        // Docked with the buses at Left + 1920 - OutputBuses_Width -
                        // OutputTrim_Width shows only the left arrow. For example, with Left 0, a
                        // trim width of 300 and a bus width of 500, trim at 1620 and buses at 1120
                        // show the left arrow.
                        if (middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset ==
                            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 -
                            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width &&
                            middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset < 0)
                        {
                            middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveRight.Visibility =
                                Visibility.Hidden;
                        }
                        else if (middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset ==
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 -
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width -
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width)
                        {
                            middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveRight.Visibility =
                                Visibility.Visible;
                        }
                        else if (middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset ==
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 -
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width &&
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset ==
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 -
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width -
                                 middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width)
                        {
                            middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveLeft.Visibility = Visibility.Visible;
                            middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
        }
        #endregion

        public void UpdateName_AND_ApperancesOfOutputBuses(int index, bool goingleft)
        {
            // Shows only the buses that the given strip uses, then sets the title labels.
            var stripindex = index;
            // update the appearance of the output buses that apply
            MiddleControlsOutputChannels mdlCtrl = middlectrls.myMainSurfaceDm.MyMultiChannelWindow.myStripController
                .SingleMiddleControlOutput(stripindex);
            // The 1-based counter pairs each BusList entry with the middle control's
            // "BusContrOutput" + n by position.
            var visiblectrlcount = 1;
            foreach (var bus in BusList)
            {
                // A matrix strip collapses and disables every bus. Otherwise each bus copies its
                // small control's visibility and is enabled only if visible. Opacity is reset to 1
                // in every case.
                if (!mdlCtrl.MatrixStrip)
                {
                    if ((mdlCtrl.FindName("BusContrOutput" + visiblectrlcount) as BusControlSmallOutput).Visibility ==
                        Visibility.Visible)
                    {
                        bus.Visibility = Visibility.Visible;
                        bus.Opacity = 1;
                        bus.IsEnabled = true;
                    }
                    else
                    {
                        bus.Visibility = Visibility.Collapsed;
                        bus.Opacity = 1;
                        bus.IsEnabled = false;
                    }
                }
                else
                {
                    bus.Visibility = Visibility.Collapsed;
                    bus.Opacity = 1;
                    bus.IsEnabled = false;
                }

                visiblectrlcount++;
            }

            // Below MaxMixChannels only indexes 0, 1 and 2 get a name from
            // DislayedLCROutputBusNames. Any other index in that range leaves both labels as they
            // were.
            if (index < BaseObject.MaxMixChannels)
            {
                if (index == 0)
                {
                    lblIG.Content = "";
                    BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[0];
                }
                else if (index == 1)
                {
                    lblIG.Content = "";
                    BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[1];
                }
                else if (index == 2)
                {
                    lblIG.Content = "";
                    BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[2];
                }
            }
            else
            {
                // Bus numbers count from the first index at or above MaxMixChannels. For example,
                // if MaxMixChannels were 3, index 5 would show "Bus 3 : ".
                lblIG.Content = $"Bus {index - BaseObject.MaxMixChannels + 1} : ";
                BusChannelName.Content = middlectrls.myMainSurfaceDm.getBusName(index);
            }
        }

        public BusControlOutput getBusControl(int index)
        {
            // Copies the list to an array on each call. An index outside 0..Count-1 throws.
            return BusList.ToArray()[index];
        }
        #region Close extended window
        /// <summary>
        /// The Cancel flag is left as it is, so closing always goes ahead.
        /// </summary>
        private void ClosingWindow(object sender, CancelEventArgs e)
        {
        }
        #endregion

        #region dump key
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Every key event reaching this handler is marked handled, so it is not routed
            // further.
            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Set to false on construction and in CloseThisExtendWnd.
        /// </summary>
        public bool IsShown { get; set; }
    }
}
