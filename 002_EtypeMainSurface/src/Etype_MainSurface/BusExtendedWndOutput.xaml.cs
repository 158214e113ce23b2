/*
 * Shows a vertical column of output bus controls, one per output channel, that mirrors which small
 * bus controls are visible on a strip's middle control. It can scroll the column and docks against
 * the left or right side of the main multi-channel window. The constructor builds BusList, with
 * every control collapsed, binds it to BusViewOutput and subscribes to two PropertyChanged
 * sources. MATRIXGUI_PropertyChanged and UpdateName_AND_ApperancesOfOutputBuses copy visibility by
 * control name from a middle control, and BusCountVal resizes the window from the visible count.
 * Dragging Middle_BusCanvas moves a shared TranslateTransform; releasing, or leaving the drag
 * region, snaps it to a multiple of 90 and reports the step count to the vertical encoder
 * controller, while the OnGoTo handlers jump to fixed targets. CloseThisExtendWnd resets the main
 * window's offsets, removes both subscriptions and closes the window.
 */
namespace Etype_MainSurface
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    using Galritra.Objects;
    using MelriRa.GUIControls;
    using Microsoft.Expression.Media;
    using Microsoft.Practices.EnterpriseLibrary.Logging;

    public partial class BusExtendedWndOutput : Window
    {
        #region Fields

        /// <summary>
        /// Strip index this window currently shows; ShiftToSelectedIndex sets it, OnOneLeft and
        /// OnOneRight step it, and every SetOffset call passes it on.
        /// </summary>
        public int current_index;

        
        /// <summary>
        /// Backing value for BusCountVal; this initial 48 is stored directly, so the window height
        /// is not adjusted until the setter first runs.
        /// </summary>
        private int buscountval = 48;
        /// <summary>
        /// Backing value for CurrentEncoderMode; it is only stored and returned.
        /// </summary>
        private SurfaceObject.EncoderControllerModes currentEncoderMode = SurfaceObject.EncoderControllerModes.None;

        /// <summary>
        /// Canvas Y translation at the start of the current drag; MouseMove adds the pointer delta
        /// to it, and each snap overwrites it.
        /// </summary>
        private double GridOffsetY1 = 0;

        /// <summary>
        /// Backing value for IsLeftWnd, read directly by the OnGoTo handlers and
        /// OnOneLeft/OnOneRight.
        /// </summary>
        private bool isLeftWnd = false;

        /// <summary>
        /// Set by a left-button MouseDown and cleared when a drag is finished or released;
        /// MouseMove only drags the canvas while this is true.
        /// </summary>
        private bool mousedown1 = false;

        /// <summary>
        /// Receives the previous MouseEndPosition1 on each move step.
        /// </summary>
        private Point MouseCurrentPosition1;

        /// <summary>
        /// Latest pointer position during a drag; its Y minus MouseStartPosition1.Y picks the snap
        /// direction.
        /// </summary>
        private Point MouseEndPosition1;

        /// <summary>
        /// Pointer position recorded at MouseDown, the origin for the drag delta.
        /// </summary>
        private Point MouseStartPosition1;
        /// <summary>
        /// Animation shared by the OnGoTo handlers; FinishScrollAutomation and MouseUp build local
        /// animations instead.
        /// </summary>
        private DoubleAnimation myAnimation;
        
        /// <summary>
        /// Translation that scrolls Middle_BusCanvas; MouseDown and each OnGoTo handler replace it
        /// with a new instance, so older references stop affecting the canvas.
        /// </summary>
        private TranslateTransform myCentreMoveTransform1 = new TranslateTransform();
        
        /// <summary>
        /// Rebuilt by each OnGoTo handler together with its group.
        /// </summary>
        private TranslateTransform myCentreMoveTransform2;
        
        /// <summary>
        /// Group holding myCentreMoveTransform1; it becomes the canvas RenderTransform on the first
        /// MouseMove of a drag or in an OnGoTo handler.
        /// </summary>
        private TransformGroup myCentreTransformGroup1 = new TransformGroup();
        
        /// <summary>
        /// Rebuilt by each OnGoTo handler around myCentreMoveTransform2.
        /// </summary>
        private TransformGroup myCentreTransformGroup2;
        
        /// <summary>
        /// Rebuilt by each OnGoTo handler together with its group.
        /// </summary>
        private TranslateTransform myTopBottomMoveTransform2;
        
        /// <summary>
        /// Rebuilt by each OnGoTo handler around myTopBottomMoveTransform2.
        /// </summary>
        private TransformGroup myTopBottonTransformGroup2;

        /// <summary>
        /// Cast to VerticalLeftEncoderCtrlObj or VerticalRightEncoderCtrlObj according to
        /// IsLeftWnd, so the object passed in must be of the subtype matching the side the window
        /// is placed on.
        /// </summary>
        private EncoderCtrlObj myVerticalEncoderCtrlObj;

        /// <summary>
        /// When true, the drag handlers and FinishScrollAutomation return at once and leave the
        /// scroll position as it is.
        /// </summary>
        private bool NoScroll = false;

        /// <summary>
        /// Number of 90-unit steps scrolled, computed as |ScrollTarget1 / 90|; for example a target
        /// of -270 gives 3.
        /// </summary>
        private int offset = 0;

        /// <summary>
        /// Backing value for ScrollHeight; it is only stored and returned.
        /// </summary>
        private int scrollHeight;

        /// <summary>
        /// Snapped Y target of the latest scroll, always a multiple of 90.
        /// </summary>
        private int ScrollTarget1;

        /// <summary>
        /// Vertical pointer delta of the current drag.
        /// </summary>
        private double Yoffset1;

        /// <summary>
        /// Kept null, so GetPosition reports coordinates relative to the window root; the
        /// Height-based and fixed limits in MouseMove compare against those.
        /// </summary>
        private UIElement Mouseposition1 = null;

        /// <summary>
        /// Derived from MaxOutputChannels in the constructor; a channel count other than 24, 40, 48
        /// or 56 leaves it at 0.
        /// </summary>
        private int BusPanelCount = 0;
        /// <summary>
        /// One BusControlOutput per output channel; position i belongs to channel i + 1 and lines
        /// up with the middle control's "BusContrOutput" + (i + 1).
        /// </summary>
        public List<BusControlOutput> BusList = new List<BusControlOutput>();

        /// <summary>
        /// Y position after the last drag snap, truncated to an integer; MouseDown starts its new
        /// transform here so a fresh drag resumes from where the previous one settled.
        /// </summary>
        private double yoffsetbackup = 0;
        /// <summary>
        /// Middle control this window belongs to; through myMainSurfaceDm it reaches the main
        /// window, the strip controllers and the encoder lookup.
        /// </summary>
        private MiddleControlsOutputChannels middlectrls;


        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// mdlctrl must already reach myMainSurfaceDm and its MyMultiChannelWindow, because the
        /// subscriptions at the end of the constructor dereference both.
        /// </summary>
        public BusExtendedWndOutput(MiddleControlsOutputChannels mdlctrl, EncoderCtrlObj vertEncoderCtrlObj)
        {
            this.InitializeComponent();
            // Starts hidden; CloseThisExtendWnd also sets this back to false.
            this.IsShown = false;
            this.btnOneLeft.Arrow_Dir_Value = ArrowOrientation.Left;
            this.btnOneRight.Arrow_Dir_Value = ArrowOrientation.Right;

            // Maps the output channel count to a panel count: 24 gives 8, 40 gives 16, 48 gives 20
            // and 56 gives 24.
            if (BaseObject.MaxOutputChannels == 24)
            {
                this.BusPanelCount = 8;
            }
            else if (BaseObject.MaxOutputChannels == 40)
            {
                this.BusPanelCount = 16;
            }
            else if (BaseObject.MaxOutputChannels == 48)
            {
                this.BusPanelCount = 20;
            }
            else if (BaseObject.MaxOutputChannels == 56)
            {
                this.BusPanelCount = 24;
            }

            this.middlectrls = mdlctrl;
            this.myVerticalEncoderCtrlObj = vertEncoderCtrlObj;
     
            // create our custom controls and set them all invisible
            for (int i = 0; i < BaseObject.MaxOutputChannels; i++)
            {
                // Controls are named with a 1-based suffix, "BusControlOutput1" for position 0.
                BusControlOutput busctrl = new BusControlOutput();
                busctrl.Name = "BusControlOutput" + (i + 1);
                busctrl.VerticalAlignment = VerticalAlignment.Top;
                busctrl.HorizontalAlignment = HorizontalAlignment.Left;
                // Each control stays collapsed until a visibility copy from a middle control makes
                // it visible.
                busctrl.Visibility = Visibility.Collapsed;

                this.BusList.Add(busctrl);
            }

            // ToArray takes a snapshot of the list, so controls added to BusList later would not
            // appear in BusViewOutput unless ItemsSource is assigned again.
            this.BusViewOutput.ItemsSource = this.BusList.ToArray();
            // Forces layout at once so the item containers exist before the window is shown.
            this.BusViewOutput.UpdateLayout();

            // Both subscriptions are removed again in CloseThisExtendWnd, so that method must
            // remain the path that closes this window.
            this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.PropertyChanged += this.OutputTrim_LeftPropertyChanged;
            this.middlectrls.myMainSurfaceDm.PropertyChanged += this.MATRIXGUI_PropertyChanged;
        }

        /// <summary>
        /// Copies the whole list to an array on every call; an index outside 0 to BusList.Count - 1
        /// throws IndexOutOfRangeException.
        /// </summary>
        public BusControlOutput getBusControl(int index)
        {
            BusControlOutput[] controls = this.BusList.ToArray();
            return controls[index];
        }

        /// <summary>
        /// Handles the matrix GUI refresh: it finds the middle control for this strip, copies its
        /// bus visibility into BusList, resizes the window and, when the window sits at its docked
        /// position, switches the strip's encoder into the matrix-extended mode.
        /// </summary>
        private void MATRIXGUI_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TriggerMatrixGUI_Update")
            {
                int count = 0;

                // Lookup through the standard strip controller, using the strip index of the
                // middle control this window was created for.
                MiddleControlsOutputChannels ctrl = this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(this.middlectrls.middlectrlclass.StripIndex);

                // A middle control without a bus window is looked up again through the custom
                // strip controller; when that controller is null, the first lookup result is kept.
                if (!ctrl.BusWndExists)
                {
                    if (this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController != null)
                    {
                        var chan = this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(this.middlectrls.middlectrlclass.StripIndex, false);
                        // A negative channel from the custom controller is logged and nothing in
                        // the window changes.
                        if (chan < 0)
                        {
                            Logger.Write(string.Format("CUSTOM BUS OUT OF RANGE {0}", this.middlectrls.middlectrlclass.StripIndex));
                            return;
                        }
                        ctrl = this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(chan);
                        if (ctrl == null)
                        {
                            Console.WriteLine("Can't find bus middle control");
                            return;
                        }
                    }
                }

                object ctrlvisi;
                // Relies on the middle control having a BusControlSmallOutput named
                // "BusContrOutput" + n for every channel n; a name that is not found makes the
                // Visibility access throw.
                for (int i = 0; i < BaseObject.MaxOutputChannels; i++)
                {
                    ctrlvisi = ctrl.FindName("BusContrOutput" + (i + 1));

                    if (((BusControlSmallOutput)ctrlvisi).Visibility == Visibility.Visible)
                    {
                        this.BusList.ElementAt(i).Visibility = Visibility.Visible;
                        count++;
                    }
                    else
                    {
                        this.BusList.ElementAt(i).Visibility = Visibility.Collapsed;
                    }
                }

                // The setter resizes the window; for example 5 visible buses give a Height of 495.
                this.BusCountVal = count;

                // The encoder mode is handed over only when the window is exactly at its docked
                // Left: the main window's Left for the left side, or main Left + 1920 - Width for
                // the right side, which is 1420 when Left is 0 and Width is 500.
                if (this.IsLeftWnd)
                {
                    if (this.Left == (int)this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left)
                        ctrl.EncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.MatrixExtendedWnd, this, this.middlectrls.middlectrlclass.StripIndex, true, "");
                }
                else
                {
                    if (this.Left == (int)this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - this.Width)
                        ctrl.EncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.MatrixExtendedWnd, this, this.middlectrls.middlectrlclass.StripIndex, true, "");
                }
            }
            else if (e.PropertyName == "TriggerMatrixExtendedWndClose_Update")
            {
            }
        }

        /// <summary>
        /// Shown state flag; nothing in this window's show logic reads it, but CloseThisExtendWnd
        /// clears it.
        /// </summary>
        public bool IsShown
        {
            get;
            set;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Setting the count also sets the window height: 2 or fewer give 270 and 3 gives 315, then
        /// each further bus adds 90 up to 765 for 8 or more; 0 and negative counts therefore give
        /// 270, and the buttons panel is centred in every case.
        /// </summary>
        public int BusCountVal
        {
            get
            {
                return this.buscountval;
            }

            set
            {
                this.buscountval = value;
                if (this.buscountval <= 2)
                {
                    this.Height = 270;
                    this.buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (this.buscountval == 3)
                {
                    this.Height = 315;
                    this.buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (this.buscountval == 4)
                {
                    this.Height = 405;
                    this.buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (this.buscountval == 5)
                {
                    this.Height = 495;
                    this.buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (this.buscountval == 6)
                {
                    this.Height = 585;
                    this.buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (this.buscountval == 7)
                {
                    this.Height = 675;
                    this.buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
                else if (this.buscountval >= 8)
                {
                    this.Height = 765;
                    this.buttonsStackPanel.VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }

        /// <summary>
        /// Plain stored value with no side effects.
        /// </summary>
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get
            {
                return this.currentEncoderMode;
            }
            set
            {
                this.currentEncoderMode = value;
            }
        }

        /// <summary>
        /// Setting the side also lays the window out for it: the right side moves the buses panel
        /// 100 to the right, the buttons panel -885 and BusStackPanel0 -100, and sets
        /// Bus_ButtonsLeft_Value to 0 on every bus; the left side resets those margins, uses -40
        /// for BusStackPanel0 and sets 1. Assigning the same value again reapplies the layout.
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
                    var leftfix = -885d;
                    busesStackPanel.Margin = new Thickness(100, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(leftfix, 0, 0, 0);
                    Double fixit = -100;
                    BusStackPanel0.Margin = new Thickness(fixit, 0, 0, 0);

                    foreach (BusControlOutput ctrlmatrix in this.BusList)
                    {
                        ctrlmatrix.Bus_ButtonsLeft_Value = 0;
                    }
                }
                else
                {
                    busesStackPanel.Margin = new Thickness(0, 0, 0, 0);
                    buttonsStackPanel.Margin = new Thickness(0, 0, 0, 0);
                    Double fixit = -40d;
                    BusStackPanel0.Margin = new Thickness(fixit, 0, 0, 0);

                    foreach (BusControlOutput ctrlmatrix in this.BusList)
                    {
                        ctrlmatrix.Bus_ButtonsLeft_Value = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Plain stored value with no side effects.
        /// </summary>
        public int ScrollHeight
        {
            get
            {
                return this.scrollHeight;
            }
            set
            {
                this.scrollHeight = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Moves the encoder controller for the chosen side to a new strip and refreshes this
        /// window's bus list and labels for it.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex, bool isleft )
        {
            // Stored before the lookup, so current_index changes even when the controller is not
            // found.
            this.current_index = selectedindex;

            BaseObject objptr;
            if (isleft)
            {
                // The controller is resolved by its registered name each time rather than cached.
                this.middlectrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out objptr);
            }
            else
            {
                this.middlectrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out objptr);
            }

            if (objptr == null)
            {
                // A missing controller only dumps the stack and returns, so the buses and labels
                // keep showing the previous strip.
                BaseObject.dumpStack();
                return;
            }

            var enctrlobj = (EncoderCtrlObj)objptr;

            // ShiftStripData(1) runs before ShiftToStrip, which then moves to the requested index.
            enctrlobj.ShiftStripData(1);
            enctrlobj.ShiftToStrip(selectedindex, true);
            // Display bus

            this.UpdateName_AND_ApperancesOfOutputBuses(this.current_index, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ends a drag as if the button were released, once the pointer leaves the allowed area,
        /// using the same snap rules as Middle_BusCanvas_MouseUp.
        /// </summary>
        private void FinishScrollAutomation()
        {
            if (this.NoScroll)
            {
                return;
            }

            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
            this.mousedown1 = false;
            // Clearing movecalled makes the MouseUp that follows return early, so the snap is not
            // applied twice.
            this.movecalled = false;

            // A downward or zero drag snaps toward the top: the integer cast truncates toward
            // zero, so Y = -250 gives -2 and a target of -180.
            if (MouseEndPosition1.Y - this.MouseStartPosition1.Y >= 0)
            {
                int mycalcedtarget = (int)(this.myCentreMoveTransform1.Y / 90);
                int result = mycalcedtarget * 90;
                // A positive result is clamped to 0 so the column cannot be pulled below its top
                // position.
                if (result > 0)
                {
                    result = 0;
                }

                ScrollTarget1 = result;
            }
            else
            {
                int busvisibile = NumberOfVisibleMatrixBuses();
                // With 8 or fewer visible buses everything fits, so an upward drag also returns to
                // 0.
                if (busvisibile <= 8)
                {
                    ScrollTarget1 = 0;
                }
                else
                {
                    // An upward drag snaps one step further up, limited to -(visible - 8) * 90;
                    // with 12 visible buses, Y = -250 gives -270, and Y = -400 would give -450,
                    // which is clamped to -360.
                    var mycalcedtarget = (int)(this.myCentreMoveTransform1.Y / 90);
                    int mycalcedresult = (mycalcedtarget - 1) * 90;
                    if ((-((busvisibile - 8) * 90)) > mycalcedresult)
                    {
                        mycalcedresult = -((busvisibile - 8) * 90);
                    }

                    ScrollTarget1 = mycalcedresult;
                }
            }

            // The step count reported to the encoder, for example -270 gives 3.
            this.offset = Math.Abs(this.ScrollTarget1 / 90);

            var myAnimation = new DoubleAnimation
            {
                From = this.myCentreMoveTransform1.Y,
                To = this.ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(100))
            };
            // The 100 ms animation runs from the current Y to the target; the local Y is then set
            // to the same target so the stored value matches where the animation ends.
            this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
            this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
            // Saved for the next MouseDown, which starts its new transform at this Y.
            this.yoffsetbackup = (int)this.GridOffsetY1;
            // The side decides which encoder subtype receives the offset, with this window and the
            // current strip index.
            if (this.IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
        }

        /// <summary>
        /// Starts a drag on the bus canvas; right-button presses are ignored.
        /// </summary>
        private void Middle_BusCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
                return;

            if (this.NoScroll)
            {
                return;
            }

            // A new transform starting at the last snapped Y; it is attached to the canvas only on
            // the first MouseMove, so a click alone does not replace the canvas RenderTransform.
            this.myCentreMoveTransform1 = new TranslateTransform { Y = this.yoffsetbackup };
            this.myCentreTransformGroup1 = new TransformGroup();
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);

            this.mousedown1 = true;
            // Drag origin in window-root coordinates, because Mouseposition1 is null.
            this.MouseStartPosition1 = e.GetPosition(this.Mouseposition1);

            // Marking the press handled keeps it from routing to other handlers.
            e.Handled = true;
        }

        /// <summary>
        /// Set once a move step has shifted the canvas; MouseUp only snaps and notifies the encoder
        /// when this is true.
        /// </summary>
        public bool movecalled = false;

        /// <summary>
        /// Follows the pointer vertically while the left button is held after a MouseDown on the
        /// canvas.
        /// </summary>
        private void Middle_BusCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.NoScroll)
            {
                return;
            }

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (this.mousedown1)
            {
                // The previous end position is shifted into MouseCurrentPosition1 before the new
                // one is read.
                this.MouseCurrentPosition1 = this.MouseEndPosition1;
                this.MouseEndPosition1 = e.GetPosition(this.Mouseposition1);

                // Leaving the drag area ends the drag at once through FinishScrollAutomation: Y
                // below Height - 75, X at or outside 130 to 380, or Y above 70.
                if (this.MouseEndPosition1.Y > this.Height - 75)
                { FinishScrollAutomation(); e.Handled = true; return; }

                if ((this.MouseEndPosition1.X <= 130) || (this.MouseEndPosition1.X >= 380))
                { FinishScrollAutomation(); e.Handled = true; return; }

                if (this.MouseEndPosition1.Y < 70)
                { FinishScrollAutomation(); e.Handled = true; return; }


                // New Y is the drag delta plus the offset at drag start; a start at Y 300, pointer
                // now at 210 and GridOffsetY1 -180 give -270.
                this.Yoffset1 = this.MouseEndPosition1.Y - this.MouseStartPosition1.Y;
                var myY = this.Yoffset1 + this.GridOffsetY1;
                this.myCentreMoveTransform1.X = 0;
                this.myCentreMoveTransform1.Y = myY;
                // Assigned on every move step, which attaches the group created in MouseDown.
                this.Middle_BusCanvas.RenderTransform = this.myCentreTransformGroup1;
                this.movecalled = true;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Ends a drag: it snaps the canvas to a multiple of 90, animates to it and reports the
        /// step count to the vertical encoder controller.
        /// </summary>
        private void Middle_BusCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
                return;

            if (this.NoScroll)
            {
                return;
            }

            // A press and release with no movement changes nothing and does not notify the
            // encoder.
            if (this.movecalled == false)
            {
                this.movecalled = false;
                return;
            }

            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
            this.mousedown1 = false;

            //calc new ypos
            if (MouseEndPosition1.Y - this.MouseStartPosition1.Y >= 0)
            {
                //move down 
                var mycalcedtarget = (int)(this.myCentreMoveTransform1.Y / 90);
                int result = mycalcedtarget * 90;
                if (result > 0)
                {
                    result = 0;
                }

                ScrollTarget1 = result;
            }
            else
            {
                // An upward drag: the count decides whether scrolling is possible, since 8 buses
                // fit without scrolling.
                int busvisibile = NumberOfVisibleMatrixBuses();
                if (busvisibile <= 8)
                {
                    ScrollTarget1 = 0;
                }
                else
                {
                    var mycalcedtarget = (int)(this.myCentreMoveTransform1.Y / 90);
                    // One step beyond the truncated position, limited by the last reachable step
                    // -(visible - 8) * 90.
                    int mycalcedresult = (mycalcedtarget - 1) * 90;
                    if ((-((busvisibile - 8) * 90)) > mycalcedresult)
                    {
                        mycalcedresult = -((busvisibile - 8) * 90);
                    }

                    ScrollTarget1 = mycalcedresult;
                }
            }

            // animate

            this.offset = Math.Abs(this.ScrollTarget1 / 90);

            {
                var myAnimation = new DoubleAnimation
                {
                    From = this.myCentreMoveTransform1.Y,
                    To = this.ScrollTarget1,
                    Duration = new Duration(TimeSpan.FromMilliseconds(100))
                };
                // The local Y is set to the target right after the animation starts, so later
                // reads of the stored position use the snapped value.
                this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, myAnimation);
                this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            }

            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
            // Saved as an integer for the next drag's starting transform.
            this.yoffsetbackup = (int)this.GridOffsetY1;
            if (this.IsLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);

            // Reset so the next press and release without movement is treated as a plain click.
            this.movecalled = false;
            e.Handled = true;
        }

        /// <summary>
        /// Counts the BusList entries whose Visibility is Visible; both Collapsed and Hidden
        /// entries are left out.
        /// </summary>
        private int NumberOfVisibleMatrixBuses()
        {
            object ctrlvisi;
            string ctrlmiddlename;
            int count = 0;

            for (int i = 1; i <= BaseObject.MaxOutputChannels; i++)
            {
                ctrlmiddlename = "BusControlOutput" + (i).ToString();
                ctrlvisi = this.BusList.ElementAt(i - 1);

                if (((BusControlOutput)ctrlvisi).Visibility == Visibility.Visible)
                {
                    count++;
                }
            }

            return count;
        }

        private void OnClickDoneBus(object sender, RoutedEventArgs e)
        {
            // The Done button takes the same close path as external callers of CloseThisExtendWnd.
            this.CloseThisExtendWnd();
            e.Handled = true;
        }
        /// <summary>
        /// Closes this window: it restores the main window's offsets for its side, clears the
        /// surface's reference to it, removes both event subscriptions and re-evaluates the encoder
        /// mode.
        /// </summary>
        public void CloseThisExtendWnd()
        {
            if (this.IsLeftWnd)
            {
                // Left side: the trim offset returns to the main window's Left, the bus offset to
                // Left - 1 and BusLeftOutput to Left.
                this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)(this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left);
                this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)(this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left) - 1;
                this.middlectrls.myMainSurfaceDm.BusLeftOutput.Offset = (int)this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left;
                this.middlectrls.myMainSurfaceDm.matrixextendwnd_left = null;
            }

            if (!this.IsLeftWnd)
            {
                // Right side: the bus offset becomes main Left - 1, and the trim offset is reset
                // only while the right trim window reports IsShown; the null-conditional check
                // treats a missing trim window as not shown.
                this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)(this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left) - 1;
                if (this.middlectrls.myMainSurfaceDm.outputtrimwnd_right?.IsShown == true)
                {
                    this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)(this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left) + 1920 - (int)this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width;
                }
                // The right bus output offset is computed from this window's own Width before the
                // window closes.
                this.middlectrls.myMainSurfaceDm.BusRightOutput.Offset = (int)this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)this.Width;
                this.middlectrls.myMainSurfaceDm.matrixextendwnd_right = null;
            }

            this.IsShown = false;
            this.middlectrls.BusWndExists = false;
            // Offsets are written above while this window is still subscribed, so any change
            // notification they raise still reaches OutputTrim_LeftPropertyChanged before these
            // handlers are removed.
            this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.PropertyChanged -= this.OutputTrim_LeftPropertyChanged;
            this.middlectrls.myMainSurfaceDm.PropertyChanged -= this.MATRIXGUI_PropertyChanged;

            // The encoder mode is recomputed before Close, while this window still exists.
            this.myVerticalEncoderCtrlObj.FindEncoderMode();
            this.Close();
        }

        /// <summary>
        /// Jumps the column to Y -3600, which is 40 steps, starting from a new transform at 0, so
        /// the animation always runs from the top.
        /// </summary>
        private void OnGoTo21_24(object sender, RoutedEventArgs e)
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

            this.Middle_BusCanvas.RenderTransform = this.myCentreTransformGroup1;
            // The encoder gets offset 40 before the 200 ms animation starts; yoffsetbackup is not
            // changed here, so the next drag starts its transform from the last drag snap
            // position.
            ScrollTarget1 = -3600;
            this.offset = Math.Abs(this.ScrollTarget1 / 90);
            if (this.isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            this.myAnimation = new DoubleAnimation();

            this.myAnimation.From = this.myCentreMoveTransform1.Y;
            this.myAnimation.To = this.ScrollTarget1;
            this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, this.myAnimation);
            this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same jump sequence with target -5040, which is 56 steps.
        /// </summary>
        private void OnGoTo29_32(object sender, RoutedEventArgs e)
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

            this.Middle_BusCanvas.RenderTransform = this.myCentreTransformGroup1;
            // Offset becomes |-5040 / 90| = 56.
            ScrollTarget1 = -5040;
            this.offset = Math.Abs(this.ScrollTarget1 / 90);
            if (this.isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);

            this.myAnimation = new DoubleAnimation();

            this.myAnimation.From = this.myCentreMoveTransform1.Y;
            this.myAnimation.To = this.ScrollTarget1;
            this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, this.myAnimation);
            this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same jump sequence with target -5760, which is 64 steps.
        /// </summary>
        private void OnGoTo33_36(object sender, RoutedEventArgs e)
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

            this.Middle_BusCanvas.RenderTransform = this.myCentreTransformGroup1;
            // Offset becomes |-5760 / 90| = 64.
            ScrollTarget1 = -5760;
            this.offset = Math.Abs(this.ScrollTarget1 / 90);
            if (this.isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);

            this.myAnimation = new DoubleAnimation();

            this.myAnimation.From = this.myCentreMoveTransform1.Y;
            this.myAnimation.To = this.ScrollTarget1;
            this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, this.myAnimation);
            this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same jump sequence with target -6480, which is 72 steps.
        /// </summary>
        private void OnGoTo37_40(object sender, RoutedEventArgs e)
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

            this.Middle_BusCanvas.RenderTransform = this.myCentreTransformGroup1;
            // Offset becomes |-6480 / 90| = 72.
            ScrollTarget1 = -6480;
            this.offset = Math.Abs(this.ScrollTarget1 / 90);
            if (this.isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            this.myAnimation = new DoubleAnimation();

            this.myAnimation.From = this.myCentreMoveTransform1.Y;
            this.myAnimation.To = this.ScrollTarget1;
            this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
            this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, this.myAnimation);
            this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same jump sequence with target -720, which is 8 steps.
        /// </summary>
        private void OnGoTo5_8(object sender, RoutedEventArgs e)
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

            this.Middle_BusCanvas.RenderTransform = this.myCentreTransformGroup1;
            // Offset becomes |-720 / 90| = 8.
            ScrollTarget1 = -720;
            this.offset = Math.Abs(this.ScrollTarget1 / 90);
            if (this.isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            this.myAnimation = new DoubleAnimation
            {
                From = this.myCentreMoveTransform1.Y,
                To = this.ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(200))
            };
            this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, this.myAnimation);
            this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Same jump sequence with target -1440, which is 16 steps.
        /// </summary>
        private void OnGoTo9_12(object sender, RoutedEventArgs e)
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

            this.Middle_BusCanvas.RenderTransform = this.myCentreTransformGroup1;
            // Offset becomes |-1440 / 90| = 16.
            ScrollTarget1 = -1440;
            this.offset = Math.Abs(this.ScrollTarget1 / 90);
            if (this.isLeftWnd)
                ((VerticalLeftEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            else
                ((VerticalRightEncoderCtrlObj)this.myVerticalEncoderCtrlObj).SetOffset(this.offset, true, this.current_index, this);
            this.myAnimation = new DoubleAnimation
            {
                From = this.myCentreMoveTransform1.Y,
                To = this.ScrollTarget1,
                Duration = new Duration(TimeSpan.FromMilliseconds(200))
            };
            this.myCentreMoveTransform1.BeginAnimation(TranslateTransform.YProperty, this.myAnimation);
            this.myCentreMoveTransform1.Y = this.ScrollTarget1;
            this.GridOffsetY1 = this.myCentreMoveTransform1.Y;
        }

        /// <summary>
        /// Steps one strip back without going below 0; at 0 it still re-shifts to strip 0.
        /// </summary>
        private void OnOneLeft(object sender, MouseButtonEventArgs e)
        {
            if (this.current_index != 0)
            {
                this.current_index--;
            }

            this.ShiftToSelectedIndex(this.current_index, isLeftWnd);
        }

        /// <summary>
        /// Steps one strip forward; the last index is MaxOutputChannels + MaxMixChannels +
        /// NumberOfExtraSlots - 1, where the index stays but the shift still runs.
        /// </summary>
        private void OnOneRight(object sender, MouseButtonEventArgs e)
        {
            if (this.current_index < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots - 1))
            {
                this.current_index++;
            }

            this.ShiftToSelectedIndex(this.current_index, isLeftWnd);
        }

        /// <summary>
        /// Keeps this window beside the main window: when the matching side's bus offset changes,
        /// it animates Left to the new value and sets which move buttons the trim window of that
        /// side shows.
        /// </summary>
        private void OutputTrim_LeftPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "OutputBuses_Left_LeftOffset")
            {
                if (this.IsLeftWnd)
                {
                    // The two-argument DoubleAnimation runs from the current Left to the new
                    // offset over 100 ms.
                    var leftAni = new DoubleAnimation(
                        this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset,
                        new Duration(TimeSpan.FromMilliseconds(100)));
                    this.BeginAnimation(LeftProperty, leftAni);

                    if (this.middlectrls.myMainSurfaceDm.outputtrimwnd_left != null)
                    {
                        // Trim at the main window's Left and buses offset below it: both move
                        // buttons are hidden.
                        if (
                            this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset
                            == this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left
                            && this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset
                            < this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left)
                        {
                            // buttons invisible
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                        else if (
                            !(this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset
                            == this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left))
                        {
                            //  double bus left visible
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveLeft.Visibility = Visibility.Visible;
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                        else if (
                            this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset
                            == this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left
                            && this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset
                            > this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left)
                        {
                            // triple bus right visible
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_left.ButtonMoveRight.Visibility = Visibility.Visible;
                        }
                    }
                }
            }

            if (e.PropertyName == "OutputBuses_Right_LeftOffset")
            {
                if (!this.IsLeftWnd)
                {
                    var rightAni = new DoubleAnimation(
                        this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset,
                        new Duration(TimeSpan.FromMilliseconds(100)));
                    this.BeginAnimation(LeftProperty, rightAni);
                    if (this.middlectrls.myMainSurfaceDm.outputtrimwnd_right != null)
                    {
                        // Trim docked at Left + 1920 - OutputTrim_Width with a negative bus
                        // offset: both buttons are hidden.
                        if (
                            this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset
                            == this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920
                            - this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width
                            && this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset
                            < 0)
                        {
                            // buttons invisible
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                        else if (
                            this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset
                            == this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920
                            - this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width
                            - this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width)
                        {
                            // Trim shifted further left by OutputBuses_Width shows only
                            // move-right.
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveLeft.Visibility = Visibility.Hidden;
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveRight.Visibility = Visibility.Visible;
                        }
                        else if (
                            this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset
                            == this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920
                            - this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width
                            && this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset
                            == this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.Left + 1920
                            - this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width
                            - this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width)
                        {
                            // The same shifted trim position combined with an equal bus offset
                            // shows only move-left, but the previous case already matches that
                            // trim position first.
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveLeft.Visibility = Visibility.Visible;
                            this.middlectrls.myMainSurfaceDm.outputtrimwnd_right.ButtonMoveRight.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the bus list and name labels for a strip index through the standard strip
        /// controller; goingleft does not change the result.
        /// </summary>
        public void UpdateName_AND_ApperancesOfOutputBuses(int index, bool goingleft)
        {
            var indexval = index;

            MiddleControlsOutputChannels ctrl = this.middlectrls.myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(indexval);

            object ctrlvisi;
            int count = 1;
            // count is the 1-based name suffix that runs alongside the BusList position.
            foreach (BusControlOutput ctrlmatrix in this.BusList)
            {
                // A normal strip copies visibility from its small bus controls and enables only
                // the visible ones.
                if (!ctrl.MatrixStrip)
                {
                    ctrlvisi = ctrl.FindName("BusContrOutput" + (count));
                    if (((BusControlSmallOutput)ctrlvisi).Visibility == Visibility.Visible)
                    {
                        ctrlmatrix.Visibility = Visibility.Visible;
                        ctrlmatrix.Opacity = 1.0;
                        ctrlmatrix.IsEnabled = true;
                    }
                    else
                    {
                        ctrlmatrix.Visibility = Visibility.Collapsed;
                        ctrlmatrix.Opacity = 1.0;
                        ctrlmatrix.IsEnabled = false;
                    }
                }
                else
                {
                    // A matrix strip collapses and disables every bus.
                    ctrlmatrix.Visibility = Visibility.Collapsed;
                    ctrlmatrix.Opacity = 1.0;
                    ctrlmatrix.IsEnabled = false;
                }

                count++;
            }


            // Indices below MaxMixChannels label only 0 to 2, from DislayedLCROutputBusNames;
            // other indices in that range keep the previous label text.
            if (index < BaseObject.MaxMixChannels)
            {
                switch (index)
                {
                    case 0:
                        this.lblIG.Content = "";
                        this.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[0];
                        break;
                    case 1:
                        this.lblIG.Content = "";
                        this.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[1];
                        break;
                    case 2:
                        this.lblIG.Content = "";
                        this.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[2];
                        break;
                }
            }
            else
            {
                // Bus numbers count from MaxMixChannels, so index MaxMixChannels shows "Bus 1 : ".
                this.lblIG.Content = string.Format("Bus {0} : ", index - BaseObject.MaxMixChannels + 1);

                this.BusChannelName.Content = this.middlectrls.myMainSurfaceDm.getBusName(index);
            }
        }
        /// <summary>
        /// Empty closing handler; unsubscribing and offset restoring happen only in
        /// CloseThisExtendWnd.
        /// </summary>
        private void ClosingWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }


        /// <summary>
        /// Marks every key event that reaches it as handled, so later handlers that do not ask for
        /// handled events do not see those keys.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key k = e.Key;
        }
        #endregion


    }
}
