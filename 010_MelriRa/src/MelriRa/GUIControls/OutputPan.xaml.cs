/*
 * Draws a WPF output pan panel: a routing curve or a stereo balance line, an L/C/R label row with
 * highlight shapes, level meters and time-delay and graphics indicators. Each property setter
 * stores its value both in a dependency property and in a private field, then redraws the parts of
 * the canvas that depend on it. The routing setters (L, C, R, LR, LCR) all end in
 * DisplayLabelText, and the pan, width and routing setters end in DrawGraphParams. Both helpers
 * read the current property values, so callers can set the inputs in any order and the last setter
 * called decides what is shown. The side effects run only when code assigns through the CLR
 * setters, because WPF bindings and XAML write the dependency property directly and bypass them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galritra.Objects;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for OutputPan.xaml
    /// </summary>
    public partial class OutputPan : UserControl
    {
        /// <summary>
        /// Toggles the whole canvas; the canvas becomes Hidden rather than Collapsed, so the
        /// control keeps its layout space when turned off.
        /// </summary>
        public static readonly DependencyProperty IsControlVisible_Property = DependencyProperty.Register("IsControlVisible_Value", typeof(bool), typeof(OutputPan));
        bool isControlVisible = true;
        public bool IsControlVisible_Value
        {
            get { return (bool)GetValue(IsControlVisible_Property); }
            // The setter uses maincanvas, so it can only run after InitializeComponent has created
            // the named elements, as the constructor does.
            set { SetValue(IsControlVisible_Property, value);
            isControlVisible = value;
            if (value)
                maincanvas.Visibility = Visibility.Visible;
            else
                maincanvas.Visibility = Visibility.Hidden;
            }
        }


        double balanceValue = 0;
        public static readonly DependencyProperty BalanceValueProperty = DependencyProperty.Register("BalanceValue",typeof(double),typeof(OutputPan));


        int c_Value = 0;
        public static readonly DependencyProperty CValue_Property = DependencyProperty.Register("C_Value", typeof(int), typeof(OutputPan));
        /// <summary>
        /// Any change to the centre routing value re-runs DisplayLabelText, which re-highlights the
        /// L/C/R labels. The curve does not redraw here; it redraws on the next LR, LCR, pan or
        /// width change.
        /// </summary>
        public int C_Value
        {
            get { return (int)GetValue(CValue_Property); }
            set
            {
                SetValue(CValue_Property, value);
                c_Value = value;

                DisplayLabelText();
            }
        }

        bool guidisplaymodevalue = false;
        /// <summary>
        /// Chooses between two indicator layouts. In matrix mode the L/C/R labels are hidden and
        /// the delay is shown as numeric text. Otherwise the labels show and the delay is shown by
        /// the tDelay element.
        /// </summary>
        public static readonly DependencyProperty GUIDisplayMatrixMode_Proprty = DependencyProperty.Register("GUIDisplayMatrixMode_Value", typeof(bool), typeof(OutputPan));
        public bool GUIDisplayMatrixMode_Value
        {
            get { return (bool)GetValue(GUIDisplayMatrixMode_Proprty); }
            set
            {
                SetValue(GUIDisplayMatrixMode_Proprty, value);
                guidisplaymodevalue = value;

                // Delay text appears in matrix mode only when TimeDelaySwValue is positive,
                // matching the rule in the TimeDelaySwValue setter.
                if (guidisplaymodevalue)
                {
                    lblL.Visibility = Visibility.Hidden;
                    lblR.Visibility = Visibility.Hidden;
                    lblC.Visibility = Visibility.Hidden;

                    if (TimeDelaySwValue > 0)
                    {
                        lblTimeDelay.Visibility = Visibility.Visible;
                        lblDelayType.Visibility = Visibility.Visible;
                    }
                    tDelay.Visibility = Visibility.Hidden;
                }
                else
                {
                    lblL.Visibility = Visibility.Visible;
                    lblR.Visibility = Visibility.Visible;
                    lblC.Visibility = Visibility.Visible;
                    lblTimeDelay.Visibility = Visibility.Hidden;
                    lblDelayType.Visibility = Visibility.Hidden;
                    if (TimeDelaySwValue > 0)
                        tDelay.Visibility = Visibility.Visible;
                    else
                        tDelay.Visibility = Visibility.Hidden;

                }

                // Assigning GraphicsValue to itself re-runs its setter so the graphics indicators
                // are picked again for the new display mode; without it they would keep the layout
                // of the previous mode.
                GraphicsValue = GraphicsValue;
            }
        }

        int lCR_Value = 0;
        public static readonly DependencyProperty LCRValue_Property = DependencyProperty.Register("LCR_Value", typeof(int), typeof(OutputPan));
        /// <summary>
        /// Handles the LCR routing flag: hides or shows the curve (polylineC), the pan dot
        /// (GreenEllipse) and the vertical pan bar (LRVertRect), then redraws the curve and
        /// relabels. The LR setter below repeats the same decision table.
        /// </summary>
        public int LCR_Value
        {
            get { return (int)GetValue(LCRValue_Property); }
            set
            {

                SetValue(LCRValue_Property, value);
                lCR_Value = value;

                // In mono mode, the first two branches hide all three shapes when only C is routed
                // or nothing is routed.
                if (!StereoChannelModeValue)
                {
                    if (lR_Value <= 0 && C_Value > 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else if (lR_Value <= 0 && C_Value <= 0 && lCR_Value <= 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else if ((lR_Value > 0 && C_Value <= 0 && LCR_Value <= 0)
                        || (lR_Value <= 0 && C_Value > 0 && LCR_Value <= 0)
                        || (lR_Value > 0 && C_Value > 0 && LCR_Value <= 0)
                        )
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        polylineC.Opacity = 1;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        GreenEllipse.Opacity = 1;
                        LRVertRect.Visibility = Visibility.Visible;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else
                    {
                        // In mono mode this branch is reached when LCR is positive: the pan curve
                        // and its dot are shown and the vertical bar is hidden.
                        polylineC.Visibility = Visibility.Visible;
                        polylineC.Opacity = 1;
                        GreenEllipse.Visibility = Visibility.Visible;
                        GreenEllipse.Opacity = 1;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                }
                else
                {
                    // In stereo mode only LR and C are tested; LCR does not affect which shapes
                    // are visible.
                    if (lR_Value <= 0 && C_Value > 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else if (lR_Value <= 0 && C_Value <= 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else if ((lR_Value <= 0 && C_Value <= 0)
                        || (lR_Value > 0 && C_Value <= 0)
                        || (lR_Value <= 0 && C_Value > 0)
                        || (lR_Value > 0 && C_Value > 0)
                        )
                    {
                        polylineC.Visibility = Visibility.Visible;
                        polylineC.Opacity = 1;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        GreenEllipse.Opacity = 1;
                        LRVertRect.Visibility = Visibility.Hidden;
                        // Moves the centre label, which in stereo mode shows the pan number, 2
                        // units further left when the pan is negative.
                        if (PanValue >= 0)
                            Canvas.SetLeft(lblC, 60);
                        else
                            Canvas.SetLeft(lblC, 58);
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                }

                // The curve and labels are refreshed last, after the visibility state is set, so
                // DrawGraphParams and DisplayLabelText see the new LCR value.
                DrawGraphParams(WidthValue, PanValue);
                DisplayLabelText();
            }
        }


        /// <summary>
        /// Left level meter. A cover rectangle shortens from the top as the level rises, so the
        /// meter area is taken to be 90 units tall.
        /// </summary>
        public static readonly DependencyProperty LMeterValueProperty = DependencyProperty.Register("LMeterValue",typeof(double),typeof(OutputPan));
        public double LMeterValue
        {
            get
            { return (double)GetValue(LMeterValueProperty); }
            set
            {
                SetValue(LMeterValueProperty, value);

                // Cover height is 90 minus the level; for a value of 30 the cover is 60 high and
                // 30 units of meter show. A value above 90 gives a negative height, which WPF
                // rejects.
                LMeterCover.Height = 90 - value;
            }
        }


        int lR_Value = 0;
        /// <summary>
        /// Delay unit mode passed to the delay formatter. It starts at 1 and only
        /// TimeDelayUnitsValue changes it.
        /// </summary>
        int ModeVal = 1;
        public static readonly DependencyProperty LRValue_Property = DependencyProperty.Register("LR_Value", typeof(int), typeof(OutputPan));
        /// <summary>
        /// The getter and setter read and write the dependency property registered on
        /// LeftRightControl, not LRValue_Property above, while lR_Value holds the copy this class
        /// tests.
        /// </summary>
        public int LR_Value
        {
            get { return (int)GetValue(LeftRightControl.LRValue_Property); }
            set
            {
                SetValue(LeftRightControl.LRValue_Property, value);
                lR_Value = value;
                // Same shape table as the LCR setter, but triggered when the LR routing flag
                // changes.
                if (!StereoChannelModeValue)
                {
                    if (lR_Value <= 0 && C_Value > 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else if (lR_Value <= 0 && C_Value <= 0 && LCR_Value <= 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else if ((lR_Value > 0 && C_Value <= 0 && LCR_Value <= 0)
                        || (lR_Value <= 0 && C_Value > 0 && LCR_Value <= 0)
                        || (lR_Value > 0 && C_Value > 0 && LCR_Value <= 0)
                        )
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        polylineC.Opacity = 1;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        GreenEllipse.Opacity = 1;
                        LRVertRect.Visibility = Visibility.Visible;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else
                    {
                        polylineC.Visibility = Visibility.Visible;
                        polylineC.Opacity = 1;
                        GreenEllipse.Visibility = Visibility.Visible;
                        GreenEllipse.Opacity = 1;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                }
                else
                {
                    if (lR_Value <= 0 && C_Value > 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        // In stereo mode with only C routed, the labels sit at 78 rather than the
                        // 77 used everywhere else.
                        Canvas.SetTop(lblL, 78);
                        Canvas.SetTop(lblC, 78);
                        Canvas.SetTop(lblR, 78);
                    }
                    else if (lR_Value <= 0 && C_Value <= 0)
                    {
                        polylineC.Visibility = Visibility.Hidden;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        LRVertRect.Visibility = Visibility.Hidden;
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                    else if ((lR_Value <= 0 && C_Value <= 0)
                        || (lR_Value > 0 && C_Value <= 0)
                        || (lR_Value <= 0 && C_Value > 0)
                        || (lR_Value > 0 && C_Value > 0)
                        )
                    {
                        polylineC.Visibility = Visibility.Visible;
                        polylineC.Opacity = 1;
                        GreenEllipse.Visibility = Visibility.Hidden;
                        GreenEllipse.Opacity = 1;
                        LRVertRect.Visibility = Visibility.Hidden;
                        if (PanValue >= 0)
                            Canvas.SetLeft(lblC, 60);
                        else
                            Canvas.SetLeft(lblC, 58);
                        Canvas.SetTop(lblL, 77);
                        Canvas.SetTop(lblC, 77);
                        Canvas.SetTop(lblR, 77);
                    }
                }

                // The redraw uses the current width and pan because changing the routing in mono
                // mode switches the curve between the pan law and a flat line.
                DrawGraphParams(WidthValue, PanValue);

                DisplayLabelText();
            }
        }


        int l_Value = 0;
        public static readonly DependencyProperty LValue_Property = DependencyProperty.Register("L_Value", typeof(int), typeof(OutputPan));
        public int L_Value
        {
            get { return (int)GetValue(LValue_Property); }
            set
            {

                SetValue(LValue_Property, value);
                l_Value = value;
                DisplayLabelText();
            }
        }


        /// <summary>
        /// Registered with no CLR wrapper in this class; the unit mode the code actually uses lives
        /// in ModeVal.
        /// </summary>
        public static readonly DependencyProperty ModeValueProperty = DependencyProperty.Register("ModeValue", typeof(int), typeof(OutputPan));


        double panValue = 0;
        public static readonly DependencyProperty PanValueProperty = DependencyProperty.Register("PanValue", typeof(double), typeof(OutputPan));
        /// <summary>
        /// Setting the pan moves the vertical pan bar in mono mode, or writes the numeric pan into
        /// the centre label in stereo mode, then redraws the curve.
        /// </summary>
        public double PanValue
        {
            get
            { return (double)GetValue(PanValueProperty); }
            set
            {
                SetValue(PanValueProperty, value);
                panValue = value;

                if (!StereoChannelModeValue)
                {
                    lblC.Content = "C";

                    double pan_barposition;

                    // Scale factor that maps 90 units of pan travel (−45 to +45) onto 70 units of
                    // canvas, about 0.778 per unit.
                    double b = 70.0 / (2.0 * 45.0);

                    // Bar position is 6 + (pan + 45) × b − 3: pan −45 gives 3, pan 0 gives 6 + 35
                    // − 3 = 38, and pan +45 gives 73. The subtracted 3 presumably centres the bar
                    // on the point.
                    pan_barposition = 6 + (panValue + 45) * b - (double)3;


                    Canvas.SetLeft(LRVertRect, pan_barposition);
                }
                else
                {
                    // In stereo mode the label shows the raw pan number formatted by
                    // double.ToString, so fractional pans appear with decimals.
                    lblC.Content = panValue.ToString();
                }

                // The local panValue is passed rather than re-reading the property, which holds
                // the same value just stored.
                DrawGraphParams(WidthValue, panValue);
            }
        }

        double panValueBarPosition = 0;
        public static readonly DependencyProperty PanValueBarPositionProperty = DependencyProperty.Register("PanValueBarPosition", typeof(double), typeof(OutputPan));
        /// <summary>
        /// Only stores the value; nothing in this class reads it back to position anything.
        /// </summary>
        public double PanValueBarPosition
        {
            get
            {
                return (double)GetValue(PanValueBarPositionProperty);
            }
            set
            {

                SetValue(PanValueBarPositionProperty, value);
                panValueBarPosition = value;

            }
        }

        public static readonly DependencyProperty RMeterValueProperty = DependencyProperty.Register("RMeterValue", typeof(double), typeof(OutputPan));
        /// <summary>
        /// Right level meter; it uses the same 90 − value cover rule as the left meter and is
        /// visible only in stereo mode.
        /// </summary>
        public double RMeterValue
        {
            get
            { return (double)GetValue(RMeterValueProperty); }
            set
            {
                SetValue(RMeterValueProperty, value);

                RMeterCover.Height = 90 - value;
            }
        }


        int r_Value = 0;
        public static readonly DependencyProperty RValue_Property = DependencyProperty.Register("R_Value", typeof(int), typeof(OutputPan));
        /// <summary>
        /// Right routing value; like L_Value it only re-runs the label highlighting.
        /// </summary>
        public int R_Value
        {
            get { return (int)GetValue(RValue_Property); }
            set
            {

                SetValue(RValue_Property, value);
                r_Value = value;
                DisplayLabelText();
            }
        }


        bool stereoChannelModeValue = false;
        public static readonly DependencyProperty StereoChannelModeValue_Property = DependencyProperty.Register("StereoChannelModeValue", typeof(bool), typeof(OutputPan));
        /// <summary>
        /// Switches between mono (one wide meter and a pan curve) and stereo (two narrow meters and
        /// a balance line). Like LR_Value, it reads and writes the property registered on
        /// LeftRightControl.
        /// </summary>
        public bool StereoChannelModeValue
        {
            get
            { return (bool)GetValue(LeftRightControl.StereoChannelModeValue_Property); }
            set
            {
                SetValue(LeftRightControl.StereoChannelModeValue_Property, value);
                stereoChannelModeValue = value;

                if (stereoChannelModeValue)
                {
                    // Entering stereo mode puts the current pan number into the centre label,
                    // which the PanValue setter then keeps updated.
                    lblC.Content = PanValue.ToString();

                    // Stereo layout: two 8-wide meters with the left one moved to x = 100. Mono
                    // layout: a single 16-wide meter at x = 110 with a 22-wide cover.
                    LeftMeter.Visibility = Visibility.Visible;
                    LeftMeter.Width = 8;
                    Canvas.SetLeft(LeftMeter, 100);
                    LMeterCover.Visibility = Visibility.Visible;
                    LMeterCover.Width = 10;

                    RightMeter.Visibility = Visibility.Visible;
                    RightMeter.Width = 8;
                    RMeterCover.Visibility = Visibility.Visible;
                }
                else
                {
                    // This setter does not redraw the curve, so the polyline keeps its old shape
                    // until the next pan, width or routing change calls DrawGraphParams.
                    lblC.Content = "C";

                    LeftMeter.Visibility = Visibility.Visible;
                    LeftMeter.Width = 16;
                    Canvas.SetLeft(LeftMeter, 110);
                    LMeterCover.Visibility = Visibility.Visible;
                    LMeterCover.Width = 22;

                    RightMeter.Visibility = Visibility.Hidden;
                    RMeterCover.Visibility = Visibility.Hidden;
                }

            }
        }

        int timedelaySvvalue = 0;
        public static readonly DependencyProperty TimeDelaySwValue_Property = DependencyProperty.Register("TimeDelaySwValue", typeof(int), typeof(OutputPan));
        /// <summary>
        /// Time delay switch. When it is positive the delay shows as text in matrix mode or as
        /// tDelay otherwise; when zero or negative all three delay elements are hidden in both
        /// modes.
        /// </summary>
        public int TimeDelaySwValue
        {
            get { return (int)GetValue(TimeDelaySwValue_Property); }
            set
            {
                SetValue(TimeDelaySwValue_Property, value);
                timedelaySvvalue = value;

                if (timedelaySvvalue > 0)
                {
                    if (GUIDisplayMatrixMode_Value)
                    {
                        lblTimeDelay.Visibility = Visibility.Visible;
                        lblDelayType.Visibility = Visibility.Visible;
                        tDelay.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        lblTimeDelay.Visibility = Visibility.Hidden;
                        tDelay.Visibility = Visibility.Visible;
                        lblDelayType.Visibility = Visibility.Hidden;
                    }

                }
                else
                {
                    if (!GUIDisplayMatrixMode_Value)
                    {
                        lblTimeDelay.Visibility = Visibility.Hidden;
                        lblDelayType.Visibility = Visibility.Hidden;
                        tDelay.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        lblTimeDelay.Visibility = Visibility.Hidden;
                        lblDelayType.Visibility = Visibility.Hidden;
                        tDelay.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        double timedelayvalue = 0;
        public static readonly DependencyProperty TimeDelayValue_Property = DependencyProperty.Register("TimeDelayValue", typeof(double), typeof(OutputPan));
        /// <summary>
        /// Stores the delay and formats it with the current ModeVal. The formatter returns the
        /// number text and sets the unit text through the ref argument, and they go into separate
        /// text blocks.
        /// </summary>
        public double TimeDelayValue
        {
            get
            { return (double)GetValue(TimeDelayValue_Property); }
            set
            {
                SetValue(TimeDelayValue_Property, value);
                timedelayvalue = value;

                String unit = "";
                // The value is narrowed to float and the mode to ushort to match the formatter's
                // parameters.
                String str = BaseObject.ConvertDelayValueBasedOnMode((float)timedelayvalue, (ushort)ModeVal, ref unit);

                lblTimeDelay.Text = str;
                lblDelayType.Text = unit;
            }
        }
         public static readonly DependencyProperty TimeDelayUnitValue_Property = DependencyProperty.Register("TimeDelayUnitsValue", typeof(ushort), typeof(OutputPan));
        /// <summary>
        /// Changing the unit mode reformats the delay stored in timedelayvalue, so the text stays
        /// right whichever of this setter and TimeDelayValue is called last.
        /// </summary>
        public ushort TimeDelayUnitsValue
        {
            get
            { return (ushort)GetValue(TimeDelayUnitValue_Property); }
            set
            {
                SetValue(TimeDelayUnitValue_Property, value);
                ModeVal = value;
                
                String unit = "";
                String str = BaseObject.ConvertDelayValueBasedOnMode((float)timedelayvalue, (ushort)ModeVal, ref unit);

                lblTimeDelay.Text = str;
                lblDelayType.Text = unit;
            }
        }


        double widthValue = 0;
        public static readonly DependencyProperty WidthValueProperty = DependencyProperty.Register("WidthValue", typeof(double), typeof(OutputPan));
        /// <summary>
        /// Pan-law width. It scales how far the curve's flat ends reach in DrawGraphParams and has
        /// no effect in stereo mode, where the drawing ignores the width.
        /// </summary>
        public double WidthValue
        {
            get
            { return (double)GetValue(WidthValueProperty); }
            set
            {
                SetValue(WidthValueProperty, value);
                widthValue = value;

                DrawGraphParams(widthValue, PanValue);
            }
        }

        ushort graphicsValue = 0;
        public static readonly DependencyProperty GraphicsValue_Property = DependencyProperty.Register("GraphicsValue", typeof(ushort), typeof(OutputPan));
        /// <summary>
        /// Graphics indicator. A non-zero value hides both indicator elements; zero shows Graphics
        /// in matrix mode or tGraphics otherwise.
        /// </summary>
        public ushort GraphicsValue
        {
            get
            { return (ushort)GetValue(GraphicsValue_Property); }
            set
            {
                SetValue(GraphicsValue_Property, value);
                graphicsValue = value;

                if (GUIDisplayMatrixMode_Value)
                {
                    if (graphicsValue != 0)
                    {
                        tGraphics.Visibility = Visibility.Hidden;
                        Graphics.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        tGraphics.Visibility = Visibility.Hidden;
                        Graphics.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (graphicsValue != 0)
                    {
                        tGraphics.Visibility = Visibility.Hidden;
                        Graphics.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        tGraphics.Visibility = Visibility.Visible;
                        Graphics.Visibility = Visibility.Hidden;
                    }
                }
            }
        }


        /// <summary>
        /// Sets IsControlVisible_Value after InitializeComponent so its setter has a canvas to
        /// show. The other indicators keep their XAML states until their own setters are first
        /// called.
        /// </summary>
        public OutputPan()
        {
            InitializeComponent();
            IsControlVisible_Value = true;
        }
        /// <summary>
        /// Reused scratch point. Point is a value type, so each Points.Add in the loop stores a
        /// copy and later writes to aa do not change points already added.
        /// </summary>
        Point aa;
        /// <summary>
        /// Highlights the L, C and R labels in green for the active routing and shows the six path
        /// shapes for the LR and LCR routes. Each branch matches one exact combination of positive
        /// and non-positive values. A combination that matches no branch, for example L and LR both
        /// positive or LR and LCR both positive, changes nothing and leaves the previous
        /// highlighting in place.
        /// </summary>
        private void DisplayLabelText()
        {
            // The first seven branches cover the direct L/C/R combinations with LR and LCR off; in
            // all of them the path shapes stay hidden.
            if (L_Value > 0 && C_Value <= 0 && R_Value <= 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblC.Background = Brushes.Transparent;
                lblR.Background = Brushes.Transparent;

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;
            }
            else if (L_Value <= 0 && C_Value > 0 && R_Value <= 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = Brushes.Transparent;
                lblC.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblR.Background = Brushes.Transparent;

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;
            }
            else if (L_Value <= 0 && C_Value <= 0 && R_Value > 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = Brushes.Transparent;
                lblC.Background = Brushes.Transparent;
                lblR.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;
            }
            else if (L_Value > 0 && C_Value > 0 && R_Value <= 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblC.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblR.Background = Brushes.Transparent;

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;
            }
            else if (L_Value > 0 && C_Value <= 0 && R_Value > 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblC.Background = Brushes.Transparent;
                lblR.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103)); ;

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;
            }
            else if (L_Value > 0 && C_Value > 0 && R_Value > 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblC.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblR.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;
            }
            else if (L_Value <= 0 && C_Value > 0 && R_Value > 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = Brushes.Transparent;
                lblC.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblR.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;
            }
            else if (L_Value <= 0 && C_Value <= 0 && R_Value <= 0 && LR_Value <= 0 && LCR_Value <= 0)
            {
                lblL.Background = Brushes.Transparent;
                lblC.Background = Brushes.Transparent;
                lblR.Background = Brushes.Transparent;

                PathTop.Visibility = Visibility.Hidden;
                PathMiddle.Visibility = Visibility.Hidden;
                PathBottom.Visibility = Visibility.Hidden;
                PathVerticalLeft.Visibility = Visibility.Hidden;
                PathVerticalMiddle.Visibility = Visibility.Hidden;
                PathVerticalRight.Visibility = Visibility.Hidden;

            }
            else if (L_Value <= 0 && C_Value <= 0 && R_Value <= 0 && LR_Value <= 0 && LCR_Value > 0)
            {
                lblL.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblC.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblR.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));

                PathTop.Visibility = Visibility.Visible;
                PathMiddle.Visibility = Visibility.Visible;
                PathBottom.Visibility = Visibility.Visible;
                PathVerticalLeft.Visibility = Visibility.Visible;
                PathVerticalMiddle.Visibility = Visibility.Visible;
                PathVerticalRight.Visibility = Visibility.Visible;

            }
            else if (L_Value <= 0 && C_Value <= 0 && R_Value <= 0 && LR_Value > 0 && LCR_Value <= 0)
            {
                lblL.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblC.Background = Brushes.Transparent;
                lblR.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));

                PathTop.Visibility = Visibility.Visible;
                PathMiddle.Visibility = Visibility.Visible;
                PathBottom.Visibility = Visibility.Visible;
                PathVerticalLeft.Visibility = Visibility.Visible;
                PathVerticalMiddle.Visibility = Visibility.Visible;
                PathVerticalRight.Visibility = Visibility.Visible;

            }
            else if (L_Value <= 0 && C_Value > 0 && R_Value <= 0 && LR_Value > 0 && LCR_Value <= 0)
            {
                lblL.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblC.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));
                lblR.Background = new SolidColorBrush(Color.FromRgb(66, 241, 103));

                PathTop.Visibility = Visibility.Visible;
                PathMiddle.Visibility = Visibility.Visible;
                PathBottom.Visibility = Visibility.Visible;
                PathVerticalLeft.Visibility = Visibility.Visible;
                PathVerticalMiddle.Visibility = Visibility.Visible;
                PathVerticalRight.Visibility = Visibility.Visible;
            }

        }


        Point firstpoint = new Point();
        Point nn;
        /// <summary>
        /// Rebuilds polylineC. In mono mode it samples a pan-law curve, or a flat line at Y = 40
        /// when LCR is off, and places the pan dot on it. In stereo mode it draws a four-point
        /// balance line tilted by the pan angle. The width argument is used only in mono mode, and
        /// the pan argument is in the same −45..+45 units the pan bar uses.
        /// </summary>
        private void DrawGraphParams(double pwidth, double leftright)
        {
            if (!StereoChannelModeValue)
            {
                bool m_bLCR = false;

                // When LCR routing is off, the mono drawing collapses to a flat line at Y = 40
                // instead of the computed curve.
                if (LCR_Value <= 0)
                    m_bLCR = true;

                // The width is turned into a flat-end size tad in degrees: 45 × width × 0.83 /
                // 100, so width 100 gives 37.35 and width 0 gives 0.
                double tad = ((45.0 * pwidth) * 0.83) / 100.0;

                polylineC.Points.Clear();

                // Sweeps 0 to 90 in 0.5 steps, so 181 points are added.
                for (double degree = 0; degree <= 90; degree += 0.5)
                {
                    bool bDat = false;

                    // The two gains are cosines with the angle range squeezed into 90 − tad
                    // degrees. With tad = 0 they are cos and sin of the same angle, their squares
                    // sum to 1, and the whole curve lies at Y = 5.
                    double mLeftCos = Math.Cos(((Math.PI / 2) * (degree / (90 - tad))));
                    double mRightCos = Math.Cos(((Math.PI / 2) * ((90 - degree) / (90 - tad))));


                    // Inside the last tad degrees of the sweep the left gain is forced to zero,
                    // and inside the first tad degrees the right gain is, so each end of the curve
                    // has a flat stretch whose length grows with the width.
                    if ((90 - degree) <= tad)
                    {
                        mLeftCos = 0.0;
                    }
                    if (degree <= tad)
                    {
                        mRightCos = 0.0;
                    }
                    // Worked case: width 100 gives tad 37.35; at degree 45 both cosines are about
                    // 0.226, mfC is about 0.102, mC is about 0.947 and Y = 0.947 × 74 + 5 ≈ 75.1,
                    // which the clamp below cuts to 75.
                    double mfC = Math.Pow(mLeftCos, 2) + Math.Pow(mRightCos, 2);

                    double mC = Math.Sqrt(1.0 - mfC);

                    double mAC = Math.Log10(mC) * 20.0;



                    if (degree >= 0.0 && degree <= 90.0)
                    {
                        // X maps 0..90 degrees onto about 2..74.6 canvas units.
                        aa.X = (degree / 1.24) + 2;

                        if (!bDat)
                        {
                            aa.Y = (mC * 74) + 5;
                        }
                        if (m_bLCR) aa.Y = 40;
                        // If mfC ever exceeds 1, the square root of a negative number is NaN; such
                        // points are drawn at Y = 5.
                        if (Double.IsNaN(aa.Y))
                        {
                            aa.Y = 5;
                        }
                        if (aa.Y > 75) aa.Y = 75;

                        // Records the point sampled at degree 1.0; in LCR-off mode its Y is fixed
                        // at 40.
                        if (degree == 1.0)
                        {
                            firstpoint.X = aa.X;
                            if (!m_bLCR)
                                firstpoint.Y = aa.Y + 5;
                            else
                                firstpoint.Y = 40;
                        }

                        polylineC.Points.Add(aa);

                        // The dot moves only when a sampled degree equals pan + 45 exactly, so the
                        // pan has to be a multiple of 0.5 within −45..+45 for the dot to be
                        // placed. For pan 10 the match is degree 55, and the dot's left edge goes
                        // to 55 / 1.24 − 2 ≈ 42.4.
                        if (degree == (leftright + 45.0))
                        {
                            Canvas.SetLeft(GreenEllipse, (degree / 1.24) - 2);
                            if (Double.IsNaN(aa.Y))
                            {
                                Canvas.SetTop(GreenEllipse, -5);
                            }
                            else if (!m_bLCR)
                                Canvas.SetTop(GreenEllipse, aa.Y - 5);
                            else
                                Canvas.SetTop(GreenEllipse, 40 - 6);
                        }
                    }
                }
            }
            else
            {
                polylineC.Points.Clear();


                // Stereo offset is tan(pan in degrees, converted with 3.14) × 35. Pan 10 gives
                // about 0.176 × 35 ≈ 6.2, and pan 0 gives 0, which is a flat line at Y = 40.
                double AA = Math.Tan((leftright * 3.14) / 180.0) * 35.0;

                double bb = 3.0;
                nn.X = 3;
                nn.Y = 40;
                // The four points run from (3, 40) to (3, 40 + AA), across to (75, 40 − AA), and
                // back to (75, 40). A positive pan therefore drops the left end and raises the
                // right end on the canvas.
                polylineC.Points.Add(nn);

                nn.X = bb;
               nn.Y = AA + 40;
                polylineC.Points.Add(nn);

                nn.X = 75;
                nn.Y = 40 - AA;
                polylineC.Points.Add(nn);

                nn.X = 75;
                nn.Y = 40;
                polylineC.Points.Add(nn);
            }

        }

    }
}
