/*
 * Code-behind for a WPF user control that shows one channel's pan state: L/C/R output labels, a
 * main and a sub pan slider, a pan curve or stereo balance line, level meters, and delay and
 * graphics indicators. Most dependency properties have a CLR wrapper whose setter stores the value
 * and then writes straight to the named XAML elements. Those visual changes happen only when code
 * assigns through the wrapper, not when the dependency property is set some other way.
 * PanStatusValue is the hub: it picks the label borders, calls TestForPTG_Display to show or hide
 * the sliders, and hands off to DrawGraphParams and the grid helpers for the curve. Many setters
 * read other properties (stereo flag, matrix mode, pan state, width), so the result on screen can
 * depend on the order of assignment. Some setters re-run others to keep dependent elements in
 * step.
 */
using Galritra.Objects;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for LeftRightControl.xaml
    /// </summary>
    public partial class LeftRightControl : UserControl
    {
        /// <summary>
        /// Registered without a change callback, so the visual update lives only in the CLR wrapper
        /// below; the same holds for every registration in this class.
        /// </summary>
        public static readonly DependencyProperty IsControlVisible_Property =
         DependencyProperty.Register("IsControlVisible_Value", typeof(bool), typeof(LeftRightControl));

        /// <summary>
        /// Copy of the last value assigned through the wrapper; the getter reads the dependency
        /// property, not this field.
        /// </summary>
        private bool isControlVisible = true;

        /// <summary>
        /// Set by the main surface when a channel is in LCR mode, the one mode that shows this pan control with it set.
        /// </summary>
        public bool Left_Right { get; set; }

        public bool IsControlVisible_Value
        {
            get { return (bool)GetValue(IsControlVisible_Property); }
            set
            {
                this.SetValue(IsControlVisible_Property, value);
                isControlVisible = (bool)value;
                if ((bool)value)
                {
                    // Hidden rather than Collapsed keeps the canvas's layout slot, so neighbouring
                    // elements do not move when the control is toggled.
                    canvas.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    canvas.Visibility = System.Windows.Visibility.Hidden;
                }
            }

        }

        public static readonly DependencyProperty GUIDisplayMatrixMode_Proprty =
          DependencyProperty.Register("GUIDisplayMatrixMode_Value", typeof(bool), typeof(LeftRightControl));

        private bool guidisplaymodevalue = false;

        /// <summary>
        /// Switches between the normal view, with L/C/R labels and the tDelay indicator, and the
        /// matrix view, which swaps those for the numeric delay text and its unit.
        /// </summary>
        public bool GUIDisplayMatrixMode_Value
        {
            get { return (bool)GetValue(GUIDisplayMatrixMode_Proprty); }
            set
            {
                this.SetValue(GUIDisplayMatrixMode_Proprty, value);
                guidisplaymodevalue = (bool)value;
                if (guidisplaymodevalue)
                {
                    lblL.Visibility = Visibility.Hidden;
                    lblR.Visibility = Visibility.Hidden;
                    lblC.Visibility = Visibility.Hidden;
                    // The numeric delay text only appears while the delay switch is above zero;
                    // TimeDelaySwValue re-applies this rule when the switch changes later.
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
                    // Outside matrix mode the tDelay indicator stands in for the delay text and
                    // likewise follows the switch.
                    if (TimeDelaySwValue > 0)
                        tDelay.Visibility = Visibility.Visible;
                    else
                        tDelay.Visibility = Visibility.Hidden;
                }
                // Reassigning GraphicsValue to itself re-runs its setter, which picks between the
                // tGraphics and Graphics indicators according to the mode just set.
                GraphicsValue = GraphicsValue;
            }
        }

        /// <summary>
        /// Setter-side copies; Show_LCR_Grid redraws from leftRightValue directly, so it uses the
        /// last position assigned through the wrapper.
        /// </summary>
        private double leftRightValue = 0;
        private double SubleftRightValue = 0;
        /// <summary>
        /// Start at 90, the top of the 0 to 90 scale used by the meter setters.
        /// </summary>
        private double lMeterValue = 90;
        private double rMeterValue = 90;
        private bool stereoChannelModeValue = false;
        private double widthValue = 0;

        public static readonly DependencyProperty CValue_Property =
           DependencyProperty.Register("C_Value", typeof(int), typeof(LeftRightControl));

        public static readonly DependencyProperty LCRValue_Property =
          DependencyProperty.Register("LCR_Value", typeof(int), typeof(LeftRightControl));

        public static readonly DependencyProperty LeftRightValueProperty =
             DependencyProperty.Register("LeftRightValue", typeof(double), typeof(LeftRightControl));

        public static readonly DependencyProperty SubLeftRightValueProperty =
            DependencyProperty.Register("SubLeftRightValue", typeof(double), typeof(LeftRightControl));


        public static readonly DependencyProperty LeftRightBalanceValueProperty =
           DependencyProperty.Register("LeftRightBalanceValue", typeof(double), typeof(LeftRightControl));

        public static readonly DependencyProperty LMeterValueProperty =
          DependencyProperty.Register("LMeterValue", typeof(double), typeof(LeftRightControl));

        public static readonly DependencyProperty LRValue_Property =
          DependencyProperty.Register("LR_Value", typeof(int), typeof(LeftRightControl));

        public static readonly DependencyProperty LValue_Property =
          DependencyProperty.Register("L_Value", typeof(int), typeof(LeftRightControl));

        public static readonly DependencyProperty RMeterValueProperty =
           DependencyProperty.Register("RMeterValue", typeof(double), typeof(LeftRightControl));

        public static readonly DependencyProperty RValue_Property =
           DependencyProperty.Register("R_Value", typeof(int), typeof(LeftRightControl));


        public static readonly DependencyProperty StereoChannelModeValue_Property =
          DependencyProperty.Register("StereoChannelModeValue", typeof(bool), typeof(LeftRightControl));

        public static readonly DependencyProperty WidthValueProperty =
              DependencyProperty.Register("WidthValue", typeof(double), typeof(LeftRightControl));

        /// <summary>
        /// Default 2 is the state PanStatusValue restores for every pan state other than the two
        /// dual-pair ones: both pan sliders at full opacity.
        /// </summary>
        public static readonly DependencyProperty LRLRStatus_Property =
             DependencyProperty.Register("LRLRStatusValue", typeof(int), typeof(LeftRightControl), new PropertyMetadata(2));

        public static readonly DependencyProperty PanStatus_Property =
             DependencyProperty.Register("PanStatusValue", typeof(byte), typeof(LeftRightControl), new PropertyMetadata((byte)0));

        /// <summary>
        /// Default 1 selects the first branch of TestForPTG_Display, where slider visibility
        /// follows the stereo flag more than the pan state.
        /// </summary>
        public static readonly DependencyProperty DisplayPanControl_Property =
            DependencyProperty.Register("DisplayPanControlValue", typeof(byte), typeof(LeftRightControl), new PropertyMetadata((byte)1));

        public static readonly DependencyProperty TimeDelaySwValue_Property =
         DependencyProperty.Register("TimeDelaySwValue", typeof(int), typeof(LeftRightControl));

        public static readonly DependencyProperty TimeDelayValue_Property =
            DependencyProperty.Register("TimeDelayValue", typeof(double), typeof(LeftRightControl));

        public static readonly DependencyProperty TimeDelayUnitValue_Property =
            DependencyProperty.Register("TimeDelayUnitsValue", typeof(ushort), typeof(LeftRightControl));

        public static readonly DependencyProperty GraphicsValue_Property =
     DependencyProperty.Register("GraphicsValue", typeof(ushort), typeof(LeftRightControl));

        private int timedelaySvvalue = 0;

        /// <summary>
        /// Delay on/off switch: any value above zero counts as on.
        /// </summary>
        public int TimeDelaySwValue
        {
            get { return (int)GetValue(TimeDelaySwValue_Property); }
            set
            {
                this.SetValue(TimeDelaySwValue_Property, value);
                timedelaySvvalue = value;
                if (timedelaySvvalue > 0)
                {
                    // Matrix mode shows the numeric delay and unit; the normal view shows only the
                    // tDelay indicator.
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
                    // Both branches hide all three elements, so with the switch at zero or below
                    // the display mode makes no difference.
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

        private double timedelayvalue = 0;

        /// <summary>
        /// Stores the raw delay and re-renders its text through ConvertDelayValueBasedOnMode using
        /// the current unit mode.
        /// </summary>
        public double TimeDelayValue
        {
            get { return (double)GetValue(TimeDelayValue_Property); }
            set
            {
                this.SetValue(TimeDelayValue_Property, value);
                timedelayvalue = value;
                string thisDelayType = "";
                // The converter returns the value text and writes the unit text into thisDelayType
                // through the ref parameter; the double is narrowed to float first.
                string newdelayvalue = Galritra.Objects.BaseObject.ConvertDelayValueBasedOnMode((float)timedelayvalue, (ushort)ModeVal, ref thisDelayType);
                lblTimeDelay.Text = newdelayvalue;
                lblDelayType.Text = thisDelayType;
            }
        }

        private ushort graphicsValue = 0;

        /// <summary>
        /// An indicator is shown only while the value is zero; any nonzero value hides both.
        /// </summary>
        public ushort GraphicsValue
        {
            get { return (ushort)GetValue(GraphicsValue_Property); }
            set
            {
                this.SetValue(GraphicsValue_Property, value);
                graphicsValue = value;
                // Matrix mode uses the Graphics element and the normal view uses tGraphics, so
                // exactly one of them shows when the value is zero.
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
        /// Unit mode shared by the two delay setters; starting at 1 means a delay assigned before
        /// any unit is formatted in mode 1.
        /// </summary>
        private int ModeVal = 1;

        public ushort TimeDelayUnitsValue
        {
            get { return (ushort)GetValue(TimeDelayUnitValue_Property); }
            set
            {
                this.SetValue(TimeDelayUnitValue_Property, value);
                // Re-renders with the stored delay, so delay and unit can be assigned in either
                // order and the labels end up matching both.
                ModeVal = value;
                string thisDelayType = "";
                string newdelayvalue = Galritra.Objects.BaseObject.ConvertDelayValueBasedOnMode((float)timedelayvalue, (ushort)ModeVal, ref thisDelayType);
                lblTimeDelay.Text = newdelayvalue;
                lblDelayType.Text = thisDelayType;
            }
        }

        public byte DisplayPanControlValue
        {
            get { return (byte)GetValue(DisplayPanControl_Property); }
            set
            {
                this.SetValue(DisplayPanControl_Property, value);
                // Re-evaluates slider visibility for the current pan state, since
                // TestForPTG_Display branches on this value first.
                TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)PanStatusValue);
            }
        }

        /// <summary>
        /// Constructor performs one time initialisation operations.
        /// </summary>
        public LeftRightControl()
            : base()
        {
            // Must run before anything else here: the setters and helpers below write to the named
            // elements it creates.
            InitializeComponent();
            // Assigned through the wrapper so the canvas is actually made visible; the dependency
            // default alone would not run the setter.
            IsControlVisible_Value = true;
            // Seeds polylineC with a width-20 curve before any property is set; DrawGraph does not
            // use its second argument.
            DrawGraph(20, 10);
            // Dependency-property defaults never run the setters, so the delay, graphics and
            // sub-slider elements are hidden here by hand until their properties are first
            // assigned.
            tDelay.Visibility = Visibility.Hidden;
            tGraphics.Visibility = Visibility.Hidden;
            Graphics.Visibility = Visibility.Hidden;
            lblTimeDelay.Visibility = Visibility.Hidden;
            lblDelayType.Visibility = Visibility.Hidden;
            SubPanControl.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the balance line and its label only for a stereo channel in Route_LR; mono, or any
        /// other state, hides both.
        /// </summary>
        private void SetBalanceStatus()
        {

            if (PanStatusValue == (byte)Galritra.Objects.BaseObject.Pan_States.Route_LR)
            {
                if (StereoChannelModeValue)
                {
                    polylineC.Visibility = System.Windows.Visibility.Visible;
                    BalanceLabel.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    polylineC.Visibility = System.Windows.Visibility.Hidden;
                    BalanceLabel.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                polylineC.Visibility = System.Windows.Visibility.Hidden;
                BalanceLabel.Visibility = System.Windows.Visibility.Hidden;
            }

        }

        /// <summary>
        /// Hides the LCR grid lines and the position dot but leaves polylineC alone; its visibility
        /// comes from SetBalanceStatus or Show_LCR_Grid.
        /// </summary>
        private void Hide_LCR_Grid()
        {
            PathTop.Visibility = Visibility.Hidden;
            PathMiddle.Visibility = Visibility.Hidden;
            PathBottom.Visibility = Visibility.Hidden;
            PathVerticalLeft.Visibility = Visibility.Hidden;
            PathVerticalMiddle.Visibility = Visibility.Hidden;
            PathVerticalRight.Visibility = Visibility.Hidden;
            GreenEllipse.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Counterpart of Hide_LCR_Grid that also shows polylineC, then redraws it so the dot lands
        /// at the current position.
        /// </summary>
        private void Show_LCR_Grid()
        {
            PathTop.Visibility = Visibility.Visible;
            PathMiddle.Visibility = Visibility.Visible;
            PathBottom.Visibility = Visibility.Visible;
            PathVerticalLeft.Visibility = Visibility.Visible;
            PathVerticalMiddle.Visibility = Visibility.Visible;
            PathVerticalRight.Visibility = Visibility.Visible;
            polylineC.Visibility = Visibility.Visible;
            GreenEllipse.Visibility = Visibility.Visible;
            // Mono draws the pan curve from the stored position; stereo draws the balance line
            // from the balance value.
            if (!StereoChannelModeValue)
            {
                DrawGraphParams(WidthValue, leftRightValue);
            }
            else
                DrawGraphParams(WidthValue, LeftRightBalancetValue);
        }

        /// <summary>
        /// Marks each active output label with a green border and clears the others; a new brush is
        /// created on every call.
        /// </summary>
        private void Set_LCR_Idents(bool LeftStatus, bool CentreStatus, bool RightStatus)
        {
            if (LeftStatus)
            {
                lblL.BorderBrush = new SolidColorBrush(Color.FromRgb(66, 241, 103));
            }
            else
            {
                lblL.BorderBrush = Brushes.Transparent;
            }
            if (CentreStatus)
            {
                lblC.BorderBrush = new SolidColorBrush(Color.FromRgb(66, 241, 103));
            }
            else
            {
                lblC.BorderBrush = Brushes.Transparent;
            }
            if (RightStatus)
            {
                lblR.BorderBrush = new SolidColorBrush(Color.FromRgb(66, 241, 103));
            }
            else
            {
                lblR.BorderBrush = Brushes.Transparent;
            }
        }

        public int LRLRStatusValue
        {
            get { return (int)GetValue(LRLRStatus_Property); }
            set
            {
                this.SetValue(LRLRStatus_Property, value);
                // 0 emphasises the main slider and dims the sub slider to half opacity, 1 does the
                // reverse, 2 shows both at full; any other value leaves the opacities unchanged.
                switch (value)
                {
                    case 0:
                        MainPanControl.Opacity = 1.0;
                        SubPanControl.Opacity = 0.5;
                        break;
                    case 1:
                        MainPanControl.Opacity = 0.5;
                        SubPanControl.Opacity = 1.0;
                        break;
                    case 2:
                        MainPanControl.Opacity = 1.0;
                        SubPanControl.Opacity = 1.0;
                        break;
                }
            }
        }

        /// <summary>
        /// Decides which pan sliders and output labels are visible from DisplayPanControlValue, the
        /// stereo flag, the pan state and whether BaseObject.MaxMixChannels is zero.
        /// </summary>
        private void TestForPTG_Display(Galritra.Objects.BaseObject.Pan_States PanState)
        {
            bool DvMode = false;
            // DvMode is on when BaseObject.MaxMixChannels is zero; it drops the centre label in
            // the mono view and hides all labels for states that have no slider.
            if (BaseObject.MaxMixChannels == 0)
            {
                DvMode = true;
            }
            // With DisplayPanControlValue at 1 the pan state only matters for stereo: Route_LR and
            // Route_LR_and_C hide both sliders, and any other state shows both.
            if (DisplayPanControlValue == 1)
            {
                if (StereoChannelModeValue)
                {
                    if ((PanState != BaseObject.Pan_States.Route_LR) && (PanState != BaseObject.Pan_States.Route_LR_and_C))
                    {
                        MainPanControl.Visibility = Visibility.Visible;
                        SubPanControl.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        MainPanControl.Visibility = Visibility.Hidden;
                        SubPanControl.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // In this branch mono shows just the main slider, with the L and R labels plus
                    // C unless in DvMode.
                    MainPanControl.Visibility = Visibility.Visible;
                    SubPanControl.Visibility = Visibility.Hidden;
                    if (DvMode)
                    {
                        lblL.Visibility = Visibility.Visible;
                        lblC.Visibility = Visibility.Hidden;
                        lblR.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lblL.Visibility = Visibility.Visible;
                        lblC.Visibility = Visibility.Visible;
                        lblR.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                // For any other DisplayPanControlValue the pan state decides; the two plain LR
                // states give mono the main slider and give stereo none.
                if ((PanState == BaseObject.Pan_States.Route_LR) || (PanState == BaseObject.Pan_States.Route_LR_and_C))
                {
                    if (StereoChannelModeValue)
                    {
                        MainPanControl.Visibility = Visibility.Hidden;
                        SubPanControl.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        MainPanControl.Visibility = Visibility.Visible;
                        SubPanControl.Visibility = Visibility.Hidden;
                    }
                }
                else if ((PanState == BaseObject.Pan_States.Route_LR_LR) || (PanState == BaseObject.Pan_States.Route_LR_LR_and_C))
                {
                    // Dual-pair states show both sliders and apply the same opacity mapping as the
                    // LRLRStatusValue setter, which is not called here.
                    MainPanControl.Visibility = Visibility.Visible;
                    SubPanControl.Visibility = Visibility.Visible;
                    if (LRLRStatusValue == 0)
                    {
                        MainPanControl.Opacity = 1.0;
                        SubPanControl.Opacity = 0.5;
                    }
                    else if (LRLRStatusValue == 1)
                    {
                        MainPanControl.Opacity = 0.5;
                        SubPanControl.Opacity = 1.0;
                    }
                    else if (LRLRStatusValue == 2)
                    {
                        MainPanControl.Opacity = 1.0;
                        SubPanControl.Opacity = 1.0;
                    }
                }
                else
                {
                    // Remaining states have no slider; labels are hidden only in DvMode, otherwise
                    // they keep their current visibility.
                    MainPanControl.Visibility = Visibility.Hidden;
                    SubPanControl.Visibility = Visibility.Hidden;
                    if (DvMode)
                    {
                        lblL.Visibility = Visibility.Hidden;
                        lblC.Visibility = Visibility.Hidden;
                        lblR.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        public byte PanStatusValue
        {
            get { return (byte)GetValue(PanStatus_Property); }
            set
            {
                // Central state setter: each Pan_States case sets the label borders, slider
                // visibility, balance line and grid in turn.
                this.SetValue(PanStatus_Property, value);
                // Both numeric readouts are cleared first and only the Route_LCR case turns them
                // back on, so every other state, including a value matching no case, leaves them
                // invisible.
                LCR_Value1.Opacity = 0;
                LCR_Value2.Opacity = 0;
                switch ((Galritra.Objects.BaseObject.Pan_States)value)
                {
                    case Galritra.Objects.BaseObject.Pan_States.Pan_OFF:
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        Set_LCR_Idents(false, false, false);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_L:
                        Set_LCR_Idents(true, false, false);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_R:
                        Set_LCR_Idents(false, false, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_L_and_R:
                        Set_LCR_Idents(true, false, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_C:
                        Set_LCR_Idents(false, true, false);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_C_and_L:
                        Set_LCR_Idents(true, true, false);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_C_and_R:
                        Set_LCR_Idents(false, true, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_C_and_R_and_L:
                        Set_LCR_Idents(true, true, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    // States that carry a position redraw the curve with the current width and
                    // position, so a position set earlier shows up once the state arrives.
                    case Galritra.Objects.BaseObject.Pan_States.Route_LR:
                        Set_LCR_Idents(true, false, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        DrawGraphParams(WidthValue, LeftRightValue);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_LR_and_C:
                        Set_LCR_Idents(true, true, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        DrawGraphParams(WidthValue, LeftRightValue);
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_LCR:
                        Set_LCR_Idents(true, true, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        DrawGraphParams(WidthValue, LeftRightValue);
                        // Route_LCR is the only state that shows the grid lines, the dot and
                        // polylineC; Show_LCR_Grid redraws as well, so the curve is drawn twice
                        // here.
                        Show_LCR_Grid();
                        LCR_Value1.Opacity = 1;
                        LCR_Value2.Opacity = 1;
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_LR_LR:
                        Set_LCR_Idents(true, false, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        DrawGraphParams(WidthValue, LeftRightValue);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                    case Galritra.Objects.BaseObject.Pan_States.Route_LR_LR_and_C:
                        Set_LCR_Idents(true, true, true);
                        TestForPTG_Display((Galritra.Objects.BaseObject.Pan_States)value);
                        DrawGraphParams(WidthValue, LeftRightValue);
                        SetBalanceStatus();
                        Hide_LCR_Grid();
                        break;
                }
                // Leaving the dual-pair states resets LRLRStatusValue to 2 through its setter,
                // restoring both sliders to full opacity; the two dual-pair states keep whatever
                // emphasis was set.
                if ((value != (byte)Galritra.Objects.BaseObject.Pan_States.Route_LR_LR) && (value != (byte)Galritra.Objects.BaseObject.Pan_States.Route_LR_LR_and_C))
                {
                    LRLRStatusValue = 2;
                }
            }

        }

        public double LeftRightValue
        {
            get { return (double)GetValue(LeftRightValueProperty); }
            set
            {
                this.SetValue(LeftRightValueProperty, value);
                leftRightValue = value;
                // The main slider follows this value only for mono channels or the dual-pair
                // states; otherwise the value is stored but nothing on screen moves.
                if (!StereoChannelModeValue || (PanStatusValue == (byte)Galritra.Objects.BaseObject.Pan_States.Route_LR_LR) || (PanStatusValue == (byte)Galritra.Objects.BaseObject.Pan_States.Route_LR_LR_and_C))
                {
                    double t = (double)2 / 3;
                    // Maps positions -45 to 45 onto a 60-unit track: -45 gives 4 + (0 × 2/3 + 2) =
                    // 6, 0 gives 4 + 30 + 2 = 36 and 45 gives 66.
                    Canvas.SetLeft(MainPanControl.LRPTGRect, 4 + ((leftRightValue + 45) * t + 2));
                    // Slider text and the LCR readout both show one decimal place, so 12.34
                    // becomes 12.3.
                    MainPanControl.MonoPanStatus.Text = string.Format("{0:0.0}", leftRightValue);
                    LCR_Value1.Text = string.Format("{0:0.0}", leftRightValue);
                    DrawGraphParams(WidthValue, leftRightValue);
                }
            }
        }

        public double SubLeftRightValue
        {
            get { return (double)GetValue(SubLeftRightValueProperty); }
            set
            {
                this.SetValue(SubLeftRightValueProperty, value);
                SubleftRightValue = value;
                {
                    // Same mapping as LeftRightValue for the sub slider, applied whatever the mode
                    // and without redrawing the curve or touching the LCR readout.
                    double t = (double)2 / 3;
                    Canvas.SetLeft(SubPanControl.LRPTGRect, 4 + ((SubleftRightValue + 45) * t + 2));
                    SubPanControl.MonoPanStatus.Text = string.Format("{0:0.0}", SubleftRightValue);
                }
            }
        }

        public double LeftRightBalancetValue
        {
            get { return (double)GetValue(LeftRightBalanceValueProperty); }
            set
            {
                this.SetValue(LeftRightBalanceValueProperty, value);
                // Only stereo channels act on the balance: the label gets one decimal and the
                // balance line is redrawn; in mono the value is only stored.
                if (StereoChannelModeValue)
                {
                    BalanceLabel.Text = string.Format("{0:0.0}", value);
                    DrawGraphParams(WidthValue, value);
                }
            }
        }

        public double LMeterValue
        {
            get { return (double)GetValue(LMeterValueProperty); }
            set
            {
                this.SetValue(LMeterValueProperty, value);
                lMeterValue = value;
                // The cover height shrinks as the level rises: a level of 90 gives a zero-height
                // cover and 60 leaves one 30 high, so levels run from 0 to 90.
                LMeterCover.Height = 90 - lMeterValue;
            }
        }

        public double RMeterValue
        {
            get { return (double)GetValue(RMeterValueProperty); }
            set
            {
                this.SetValue(RMeterValueProperty, value);
                rMeterValue = value;
                // Same 0 to 90 mapping for the right meter, which is only visible in stereo mode.
                RMeterCover.Height = 90 - rMeterValue;
            }
        }

        public bool StereoChannelModeValue
        {
            get { return (bool)GetValue(StereoChannelModeValue_Property); }
            set
            {
                // Neither branch redraws polylineC or re-runs TestForPTG_Display; those follow the
                // new mode only on the next pan state, width, position or balance assignment.
                this.SetValue(StereoChannelModeValue_Property, value);
                stereoChannelModeValue = value;
                // Stereo narrows the left meter to 8 at x 100 and shows the right meter beside it;
                // mono widens the left meter to 16 at x 110 and hides the right one.
                if (stereoChannelModeValue)
                {
                    // Stereo only refreshes lblLBL's text with the current balance; its visibility
                    // is not changed here.
                    lblLBL.Text = string.Format("{0:0.0}", LeftRightBalancetValue);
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
                    lblLBL.Visibility = Visibility.Hidden;
                    LeftMeter.Visibility = Visibility.Visible;
                    LeftMeter.Width = 16;
                    Canvas.SetLeft(LeftMeter, 110);
                    LMeterCover.Visibility = Visibility.Visible;
                    LMeterCover.Width = 22;
                    RightMeter.Visibility = Visibility.Hidden;
                    RMeterCover.Visibility = Visibility.Hidden;
                    // Mono also hides the sub slider and returns the main slider to full opacity,
                    // undoing any dual-pair emphasis.
                    SubPanControl.Visibility = Visibility.Hidden;
                    MainPanControl.Opacity = 1.0;
                }
            }
        }

        public double WidthValue
        {
            get { return (double)GetValue(WidthValueProperty); }
            set
            {
                this.SetValue(WidthValueProperty, value);
                widthValue = value;
                // Width text is a whole-number percentage, so 37.6 shows as 38%.
                LCR_Value2.Text = string.Format("{0:0}%", widthValue);
                // Width only shapes the mono pan curve; in stereo the redraw uses the balance
                // value and DrawGraphParams ignores the width.
                if (!StereoChannelModeValue)
                    DrawGraphParams(widthValue, LeftRightValue);
                else
                    DrawGraphParams(WidthValue, LeftRightBalancetValue);

            }
        }

        /// <summary>
        /// Method for enabling or disabling the display of a PAN Safety Border
        /// </summary>
        /// <param name="IsSafeVisible"> Value to Enable or Hide the safety border</param>
        public void setSafeBorder(bool IsSafeVisible)
        {
            // BooleanToVisibilityConverter maps true to Visible and false to Collapsed, so a
            // hidden border gives up its layout space; the Hidden fallback applies only if the
            // result is not a Visibility.
            this.PanSafeBorder.Visibility = new BooleanToVisibilityConverter().Convert(IsSafeVisible, null, null, null) as Visibility? ?? Visibility.Hidden;
        }

        /// <summary>
        /// Draws the initial pan curve into the polyline
        /// </summary>
        /// <param name="pwidth"></param>
        /// <param name="leftright"></param>
        private void DrawGraph(double pwidth, double leftright)
        {
            // Clears polylineC and draws a pan curve for the given width; only the constructor
            // calls it.
            this.polylineC.Points.Clear();
            // x is the width turned into a flat centre span on the 0 to 90 position scale: width
            // 20 gives 45 × 20 / 100 = 9.
            double x = ((45.00 * pwidth) / 100.00);
            Point ax;
            ax = new Point();
            for (int i = 0; i <= 90; i++)
            {
                // c and d are cosine gains for the two sides; c falls from 1 at i = 0 to 0 at i =
                // 90 − x, and d mirrors it from the other end.
                double c = Math.Cos(((Math.PI / 2.0d) * (i / (90 - x))));
                double d = Math.Cos(((Math.PI / 2.0d) * ((90 - i) / (90 - x))));
                // Zeroing c once i reaches 90 − x, and d while i is at most x, keeps each angle
                // within its first quarter, so c² + d² stays at or below 1 and the square root
                // stays real.
                if ((90 - i) <= x)
                {
                    c = 0;
                }
                if (i <= x)
                {
                    d = 0;
                }
                // With x = 9 at i = 45 both angles are 50°, so c = d ≈ 0.643, k1 ≈ 0.826 and y1 ≈
                // 0.417.
                double k1 = Math.Pow(c, 2) + Math.Pow(d, 2);

                double y1 = Math.Sqrt(1 - k1);
                double db = Math.Log10(y1) * 20;

                // The endpoints i = 0 and 90 are skipped; the 89 remaining points sit at X = i +
                // 20 and Y = 80 − 45·y1, so the i = 45 example lands at (65, 61.25).
                if ((i > 0) && (i < 90))
                {
                    ax.X = i + 20;
                    ax.Y = 80 + -1 * y1 * 45;
                    this.polylineC.Points.Add(ax);
                }
            }

        }

        /// <summary>
        /// Draws the pan curve, or the balance line in stereo mode, for the passed width and position
        /// </summary>
        /// <param name="pwidth"></param>
        /// <param name="leftright"></param>
        private void DrawGraphParams(double pwidth, double leftright)
        {
            // Mono draws the width-dependent pan curve with a dot at the position; stereo draws a
            // four-point balance line whose tilt follows the angle in leftright.
            if (!StereoChannelModeValue)
            {
                bool BlankForSA = false;
                // Any state other than Route_LCR flattens the mono curve to a line at Y = 40 and
                // parks the dot on it.
                if (PanStatusValue != (byte)Galritra.Objects.BaseObject.Pan_States.Route_LCR)
                {
                    BlankForSA = true;
                }
                // Width is scaled by 0.83 before becoming the flat span, so width 100 gives x =
                // 37.35 rather than 45.
                double x = ((45.00 * pwidth * 0.83) / 100.00);
                this.polylineC.Points.Clear();
                // Half-unit steps give 181 points across the 0 to 90 position scale, so the dot
                // can sit on half-unit positions.
                for (double i = 0.0; i <= 90; i = i + 0.5)
                {
                    bool Yvalzero = false;
                    double c = Math.Cos(((Math.PI / 2.0d) * (i / (90 - x))));
                    double d = Math.Cos(((Math.PI / 2.0d) * ((90 - i) / (90 - x))));
                    if ((90 - i) <= x)
                    {
                        c = 0;
                    }
                    if (i <= x)
                    {
                        d = 0;
                    }
                    double k1 = Math.Pow(c, 2) + Math.Pow(d, 2);

                    double y1 = Math.Sqrt(1 - k1);
                    double db = Math.Log10(y1) * 20;


                    if ((i >= 0) && (i <= 90))
                    {
                        // X compresses the 0 to 90 scale into 2 to about 74.6 by dividing by 1.24.
                        aa.X = ((i / 1.240000) + 2);
                        if (!Yvalzero)
                        {
                            // With width 100 at i = 45 the angles are about 76.9°, c = d ≈ 0.226,
                            // y1 ≈ 0.947 and Y = 74·y1 + 5 ≈ 75.1, which the clamp below cuts to
                            // 75.
                            aa.Y = y1 * 74 + 5;
                        }
                        if (BlankForSA) aa.Y = 40;
                        // A NaN falls back to 5, the same Y that y1 = 0 gives.
                        if (Double.IsNaN(aa.Y))
                        {
                            aa.Y = 5;
                        }
                        if (aa.Y > 75) aa.Y = 75;
                        if (i == 1)
                        { firstpoint.X = aa.X; if (!BlankForSA) firstpoint.Y = aa.Y + 5; else firstpoint.Y = 40; }
                        this.polylineC.Points.Add(aa);
                        // The dot moves only when leftright + 45 equals a step exactly: -12.5
                        // matches step 32.5, while -12.3 matches no step and leaves the dot where
                        // it was, as do values outside -45 to 45.
                        if (i == leftright + 45)
                        {
                            // The dot sits 4 left of the curve point and 10 below it, or at 34 on
                            // the flat line when the curve is blanked.
                            Canvas.SetLeft(GreenEllipse, i / 1.240000 - 2);
                            if (Double.IsNaN(aa.Y))
                            {
                                Canvas.SetTop(GreenEllipse, -5);
                            }
                            else if (!BlankForSA)
                            {
                                Canvas.SetTop(GreenEllipse, aa.Y + 10);
                            }
                            else
                            {
                                Canvas.SetTop(GreenEllipse, 40 - 6);
                            }

                        }
                    }
                }
            }
            else
            {
                this.polylineC.Points.Clear();
                // x3 is the vertical half-offset of the balance line: tangent of the angle in
                // degrees (using 3.14 for pi) times 35, so 20 gives tan(≈0.3489) × 35 ≈ 12.7.
                double x3 = Math.Tan(leftright * 3.14 / 180) * 35;
                double x4 = 3;
                // Points run (3, 40), (3, 40 + x3), (75, 40 − x3), (75, 40), joining the tilted
                // segment to the centre line at both ends; a positive value gives the left end the
                // larger Y.
                nn.X = 3;
                nn.Y = 40;
                this.polylineC.Points.Add(nn);
                nn.X = x4;
                nn.Y = x3 + 40;
                this.polylineC.Points.Add(nn);
                nn.X = 75;
                nn.Y = 40 - x3;
                this.polylineC.Points.Add(nn);
                nn.X = 75;
                nn.Y = 40;
                this.polylineC.Points.Add(nn);
            }
        }

        /// <summary>
        /// Reused scratch points; Point is a struct, so each Points.Add stores a copy and later
        /// edits do not change points already added.
        /// </summary>
        private Point aa;
        private Point firstpoint;
        private Point nn;
    }
}
