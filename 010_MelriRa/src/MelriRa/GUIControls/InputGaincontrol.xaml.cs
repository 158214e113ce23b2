/*
 * Drives the gain area of one input channel strip in a WPF user control: mic gain and trim bars
 * with dB readouts, a trim scale, and status icons for phantom power, phase, delay, sends, returns
 * and direct out. Callers assign CLR properties, and each setter stores the value in its
 * dependency property and then edits named XAML elements directly. Most setters feed two passes.
 * ProcessIcons rebuilds every icon group from the left and right status bitmasks, and
 * ProcesslayoutChanges chooses which gain elements show from the two socket types and the stereo
 * flag. In stereo mode both sides count; otherwise only the left mask and left type decide the
 * display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using static Galritra.Objects.BaseObject;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for InputGaincontrol.xaml
    /// </summary>
    public partial class InputGaincontrol : UserControl
    {
        /// <summary>
        /// Every property in this class is registered with only a name, type and owner, with no
        /// metadata or change callback. Its display work therefore runs only when code assigns the
        /// CLR property. A binding, style or direct SetValue call changes the stored value but
        /// skips the element updates written in these setters.
        /// </summary>
        public static readonly DependencyProperty IsControlVisible_Property = DependencyProperty.Register("IsControlVisible_Value", typeof(bool), typeof(InputGaincontrol));
       
        public bool IsControlVisible_Value
        {
            get { return (bool)GetValue(IsControlVisible_Property); }

            // True shows the main canvas. False uses Hidden rather than Collapsed, so the canvas
            // keeps its layout space while invisible and the surrounding layout does not shift
            // when it toggles.
            set
            {
                SetValue(IsControlVisible_Property, value);
                isControlVisible = value;
                if (value)
                    maincanvas.Visibility = Visibility.Visible;
                else
                    maincanvas.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Selects which stereo side is highlighted. Values 1, 2 and 3 mean left, right and both,
        /// as interpreted by UpdateStereoBars.
        /// </summary>
        public static readonly DependencyProperty ActiveBar_Property = DependencyProperty.Register("ActiveBar_Value", typeof(int), typeof(InputGaincontrol));

        /// <summary>
        /// Copy of the last ActiveBar_Value assignment. UpdateStereoBars reads this field, not the
        /// dependency property, so writing ActiveBar_Property straight through SetValue does not
        /// change the highlight. Starts at 0, which selects nothing.
        /// </summary>
        int activeBar_Value = 0;
        /// <summary>
        /// Highlights the chosen side by setting its mic and trim bars to full opacity and the
        /// other side's bars to half. It acts only in stereo mode and only for the values 1, 2 and
        /// 3. Any other value, or mono mode, leaves the current opacities as they are, so a bar
        /// dimmed by an earlier call stays dimmed. For example, a value of 2 sets MicGainBarLeft
        /// and TrimGainBarLeft to 0.5 and both right bars to 1.
        /// </summary>
        public void UpdateStereoBars()
        {
            if (StereoChannelModeValue)
            {
                if (activeBar_Value == 1)                          // left selected bar
                {
                    MicGainBarLeft.Opacity = 1;
                    MicGainBarRight.Opacity = 0.5;
                    TrimGainBarLeft.Opacity = 1;
                    TrimGainBarRight.Opacity = 0.5;
                }
                if (activeBar_Value == 2)                          // right selected bar
                {
                    MicGainBarLeft.Opacity = 0.5;
                    MicGainBarRight.Opacity = 1;
                    TrimGainBarLeft.Opacity = 0.5;
                    TrimGainBarRight.Opacity = 1;
                }
                if (activeBar_Value == 3)                          // both selected
                {
                    MicGainBarLeft.Opacity = 1;
                    MicGainBarRight.Opacity = 1;
                    TrimGainBarLeft.Opacity = 1;
                    TrimGainBarRight.Opacity = 1;
                }
            }

        }

        public int ActiveBar_Value
        {
            get { return (int)GetValue(ActiveBar_Property); }

            set
            {
                SetValue(ActiveBar_Property, value);
                // The field must be updated before UpdateStereoBars runs, because that method
                // reads the field rather than the dependency property.
                activeBar_Value = value;
                UpdateStereoBars();
            }
        }

        public static readonly DependencyProperty DelayValue_Property = DependencyProperty.Register("DelayValue_Value", typeof(float), typeof(InputGaincontrol));


        /// <summary>
        /// Holds the last value passed through DelayValue_Value. The getter reads the dependency
        /// property, not this field.
        /// </summary>
        float delayValue_Value = 0;
        /// <summary>
        /// Stores the value only. No element on screen changes when it is set.
        /// </summary>
        public float DelayValue_Value
        {
            get { return (float)GetValue(DelayValue_Property); }
            set
            {
                SetValue(DelayValue_Property, value);
                delayValue_Value = value;
            }
        }


        public static readonly DependencyProperty FilterFrequencySV_Property = DependencyProperty.Register("FilterFrequencySV_Value", typeof(float), typeof(InputGaincontrol));

        /// <summary>
        /// Holds the last value set through FilterFrequencySV_Value. The getter returns the
        /// dependency property.
        /// </summary>
        float filterFrequencySV_Value;
        /// <summary>
        /// Stores the value only, with no display side effect.
        /// </summary>
        public float FilterFrequencySV_Value
        {
            get { return (float)GetValue(FilterFrequencySV_Property); }
            set
            {
                SetValue(FilterFrequencySV_Property, value);
                filterFrequencySV_Value = value;
            }
        }


        public static readonly DependencyProperty FilterSV_Property = DependencyProperty.Register("FilterSV_Value", typeof(int), typeof(InputGaincontrol));

        int filterSV_Value;
        /// <summary>
        /// Stores the value only, with no display side effect; the getter reads the dependency
        /// property.
        /// </summary>
        public int FilterSV_Value
        {
            get { return (int)GetValue(FilterSV_Property); }
            set
            {
                SetValue(FilterSV_Property, value);
                filterSV_Value = value;
            }
        }


        /// <summary>
        /// Registered under the name WidthValue, with no CLR wrapper in this class. It can be
        /// reached only through GetValue and SetValue with this field.
        /// </summary>
        public static readonly DependencyProperty GainWidthProperty = DependencyProperty.Register("WidthValue", typeof(double), typeof(InputGaincontrol));


        public static readonly DependencyProperty MicGain1BarPosition_Property = DependencyProperty.Register("MicGain1BarPosition_Value", typeof(float), typeof(InputGaincontrol));

        /// <summary>
        /// Holds the last position written through MicGain1BarPosition_Value. MicGainRight_Value is
        /// the setter in this class that writes it.
        /// </summary>
        float micGain1BarPosition = 0;
        /// <summary>
        /// Receives the position computed by MicGainRight_Value. This setter only stores it; no
        /// element is moved here.
        /// </summary>
        public float MicGain1BarPosition_Value
        {
            get { return (float)GetValue(MicGain1BarPosition_Property); }
            set
            {
                SetValue(MicGain1BarPosition_Property, value);
                micGain1BarPosition = value;
            }
        }

        public static readonly DependencyProperty MicGainRight_Property = DependencyProperty.Register("MicGainRight_Value", typeof(float), typeof(InputGaincontrol));

        /// <summary>
        /// Shows the right mic gain as text with one decimal and a dB suffix, then derives a bar
        /// position and a fill colour. Positive gain maps linearly: 10 dB gives (10 + 6) × 1.3 =
        /// 20.8 with a GreenYellow fill. Zero or negative gain pins the position at 3.9 with a
        /// Yellow fill. A NaN value fails both comparisons, so only the label changes and the
        /// position and fill stay as they were.
        /// </summary>
        public float MicGainRight_Value
        {
            get { return (float)GetValue(MicGainRight_Property); }
            set
            {
                SetValue(MicGainRight_Property, value);
                // Formats the float with the current thread culture and the #0.0 pattern, so 12
                // becomes "12.0" and 0.5 becomes "0.5" before the suffix is added.
                string rollvar = string.Format("{0:#0.0}", value);
                MicGainRightValue.Content = rollvar + " dB";


                if (value > 0.0f)
                {
                    // The double product is cast back to float for the property. Any value above
                    // zero yields a position above 7.8, since (0 + 6) × 1.3 = 7.8.
                    MicGain1BarPosition_Value = (float)(((value + 6.0f) * 1.3));
                    MicGainBarRight.Fill = Brushes.GreenYellow;
                }
                else if (value <= 0.0f)
                {
                    MicGain1BarPosition_Value = 3.9f;
                    MicGainBarRight.Fill = Brushes.Yellow;
                }

            }
        }
        /// <summary>
        /// Left-side counterpart of MicGain1BarPosition_Property. MicGainLeft_Value writes it.
        /// </summary>
        public static readonly DependencyProperty MicGainBarPosition_Property = DependencyProperty.Register("MicGainBarPosition_Value", typeof(float), typeof(InputGaincontrol));

        /// <summary>
        /// Has no mirror field. Its setter only stores the value.
        /// </summary>
        public float MicGainBarPosition_Value
        {
            get { return (float)GetValue(MicGainBarPosition_Property); }
            set
            {
                SetValue(MicGainBarPosition_Property, value);
            }
        }


        public static readonly DependencyProperty MicGainLeft_Property = DependencyProperty.Register("MicGainLeft_Value", typeof(float), typeof(InputGaincontrol));

        /// <summary>
        /// Shows the left mic gain and derives the left bar position and fill with the same rule as
        /// the right side. For example, -3 dB pins the position at 3.9 and fills the bar Yellow,
        /// and 4 dB gives (4 + 6) × 1.3 = 13 with GreenYellow.
        /// </summary>
        public float MicGainLeft_Value
        {
            get { return (float)GetValue(MicGainLeft_Property); }
            set
            {
                SetValue(MicGainLeft_Property, value);
                // Copies the same value into the right mic gain dependency property through
                // SetValue, which bypasses the MicGainRight_Value setter. The stored right value
                // follows the left one, but the right label, bar position and fill are not
                // refreshed by this call.
                SetValue(MicGainRight_Property, value);

                // Formats with one decimal place using CultureNumberFormat, so the decimal
                // separator comes from that format rather than the thread culture. For example,
                // 3.5 becomes "3.5".
                string convert = value.ToString("N1", Galritra.Objects.BaseObject.CultureNumberFormat);
                // convert is already a string, and a string argument ignores the {0:#0.0}
                // specifier in string.Format. rollvar therefore carries the N1 text through
                // unchanged.
                string rollvar = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:#0.0}", convert);

                MicGainLeftValue.Content = rollvar + " dB";
                // Same sign test as the right side: values above zero scale linearly, and zero or
                // below uses the fixed 3.9 position. A NaN value matches neither branch and leaves
                // the bar untouched.
                if (value > 0.0f)
                {
                    MicGainBarPosition_Value = (float)(((value + 6.0f) * 1.3));
                    MicGainBarLeft.Fill = Brushes.GreenYellow;
                }
                else if (value <= 0.0f)
                {
                    MicGainBarPosition_Value = 3.9f;
                    MicGainBarLeft.Fill = Brushes.Yellow;
                }

            }
        }

        public static readonly DependencyProperty StereoChannelModeValue_Property = DependencyProperty.Register("StereoChannelModeValue", typeof(bool), typeof(InputGaincontrol));

        /// <summary>
        /// Switching stereo mode reruns the icon pass and then the layout pass. The layout pass
        /// compares the new mode against LocalStereo, so a real change of mode always leads to a
        /// redraw of the gain area.
        /// </summary>
        public bool StereoChannelModeValue
        {
            get { return (bool)GetValue(LeftRightControl.StereoChannelModeValue_Property); }
            set
            {
                SetValue(LeftRightControl.StereoChannelModeValue_Property, value);
                // Icons run before layout here. When the layout pass runs and hides the delay
                // group elements for undefined inputs, that hiding is what stays on screen.
                ProcessIcons();
                ProcesslayoutChanges();
            }
        }

        /// <summary>
        /// LeftAssigned_Property, LeftAssigned input channel control only lights this channel
        /// RightAssigned_Property, RightAssigned input channel control option only lights this channel
        /// </summary>
        public static readonly DependencyProperty LeftAssigned_Property = DependencyProperty.Register("LeftAssigned_Value", typeof(int), typeof(InputGaincontrol));
        public static readonly DependencyProperty RightAssigned_Property = DependencyProperty.Register("RightAssigned_Value", typeof(int), typeof(InputGaincontrol));
        /// <summary>
        /// InitializeComponent must run first, because the lines after it and the
        /// IsControlVisible_Value setter touch named XAML elements. Every send, return and
        /// direct-out indicator starts fully transparent, so none shows until ProcessIcons lights
        /// it from the status bits. LeftAssigned_Value starts at 1, while RightAssigned_Value keeps
        /// the int default of 0.
        /// </summary>
        public InputGaincontrol()
        {
            InitializeComponent();
            IsControlVisible_Value = true;
            SendSymbol.Opacity = 0;
            leftSend.Opacity = 0;
            rightSend.Opacity = 0;
            FxSendLabel_FL.Opacity = 0;
            FxSendLabel_FC.Opacity = 0;
            FxSendLabel_FR.Opacity = 0;
            WavesFxSendLabel_WL.Opacity = 0;
            WavesFxSendLabel_WC.Opacity = 0;
            WavesFxSendLabel_WR.Opacity = 0;

            ReturnSymbol.Opacity = 0;
            leftReturn.Opacity = 0;
            rightReturn.Opacity = 0;
            FxReturnLabel_FL.Opacity = 0;
            FxReturnLabel_FC.Opacity = 0;
            FxReturnLabel_FR.Opacity = 0;
            WavesFxReturnLabel_WL.Opacity = 0;
            WavesFxReturnLabel_WC.Opacity = 0;
            WavesFxReturnLabel_WR.Opacity = 0;

            DirectOut.Opacity = 0;

            LeftAssigned_Value = 1;
        }

        /// <summary>
        /// Stores the value only; no display work runs when it changes.
        /// </summary>
        public int LeftAssigned_Value
        {
            get { return (int)GetValue(LeftAssigned_Property); }
            set
            {
                SetValue(LeftAssigned_Property, value);
            }
        }

        /// <summary>
        /// Like LeftAssigned_Value, it only holds the value. It reads 0 until assigned, because the
        /// property is registered without a default.
        /// </summary>
        public int RightAssigned_Value
        {
            get { return (int)GetValue(RightAssigned_Property); }
            set
            {
                SetValue(RightAssigned_Property, value);
            }
        }

        /// <summary>
        /// Bitmask of InputStatusBits for the left, or only, channel. Every icon method tests a
        /// flag with (mask &amp; flag) == flag, so a flag made of several bits counts only when all
        /// of its bits are set. The default of 0 leaves every icon dimmed or hidden.
        /// </summary>
        public static readonly DependencyProperty LeftDisplayIcons_Property = DependencyProperty.Register("LeftDisplayIcons_Value", typeof(uint), typeof(InputGaincontrol));
        /// <summary>
        /// Bitmask for the right channel. The icon methods read it only in stereo mode; in mono
        /// mode changing it reruns the pass but changes nothing on screen.
        /// </summary>
        public static readonly DependencyProperty RightDisplayIcons_Property = DependencyProperty.Register("RightDisplayIcons_Value", typeof(uint), typeof(InputGaincontrol));
        /// <summary>
        /// Each change reruns the whole icon pass rather than updating a single icon, so the masks,
        /// stereo flag and Dugan value are always read together.
        /// </summary>
        public uint LeftDisplayIcons_Value
        {
            get { return (uint)GetValue(LeftDisplayIcons_Property); }
            set
            {
                SetValue(LeftDisplayIcons_Property, value);
                ProcessIcons();
            }
        }
        public uint RightDisplayIcons_Value
        {
            get { return (uint)GetValue(RightDisplayIcons_Property); }
            set
            {
                SetValue(RightDisplayIcons_Property, value);
                ProcessIcons();
            }
        }

        public static readonly DependencyProperty DirectOutIcons_Property = DependencyProperty.Register("DirectOutIcons_Value", typeof(uint), typeof(InputGaincontrol));

        /// <summary>
        /// Setting it reruns ProcessIcons. The icon pass itself takes direct-out state from the
        /// AuxSend_DirectOut bit of the left and right display masks.
        /// </summary>
        public uint DirectOutIcons_Value
        {
            get { return (uint)GetValue(DirectOutIcons_Property); }
            set
            {
                SetValue(DirectOutIcons_Property, value);
                ProcessIcons();
            }
        }


        /// <summary>
        /// Sets the 48 V icon group. In stereo mode, the main label is fully opaque if either side
        /// has the Phantom bit, and each side's marker lights only for its own side. For example, a
        /// right-only phantom bit gives lblMain48V = 1, left48V = 0 and right48V = 1. Without
        /// phantom on either side, the main label is dimmed to 0.25. In mono mode, only the left
        /// mask decides the main label, and both side markers stay at 0.
        /// </summary>
        private void Process48V_IconsExtracted()
        {
            if (StereoChannelModeValue == true)
            {
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Phantom) == (uint)InputStatusBits.Phantom ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.Phantom) == (uint)InputStatusBits.Phantom)
                {
                    lblMain48V.Opacity = 1;
                    left48V.Opacity = 0;
                    right48V.Opacity = 0;
                    // Both markers were reset to 0 just above, so a side that lost its phantom bit
                    // since the last pass goes dark.
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Phantom) == (uint)InputStatusBits.Phantom)
                    {
                        left48V.Opacity = 1;
                    }
                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.Phantom) == (uint)InputStatusBits.Phantom)
                    {
                        right48V.Opacity = 1;
                    }
                }
                else
                {
                    lblMain48V.Opacity = 0.25;
                    left48V.Opacity = 0;
                    right48V.Opacity = 0;
                }

            }
            else    // only left aligned channel is used.
            {
                // The right mask is ignored here, and the per-side markers are forced off because
                // a single channel has no left/right split to show.
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Phantom) == (uint)InputStatusBits.Phantom)
                {
                    lblMain48V.Opacity = 1;
                    left48V.Opacity = 0;
                    right48V.Opacity = 0;
                }
                else
                {
                    lblMain48V.Opacity = 0.25;
                    left48V.Opacity = 0;
                    right48V.Opacity = 0;
                }

            }
        }

        /// <summary>
        /// Sets the phase icon group by the same rules as the 48 V group, using the Phase bit. In
        /// stereo mode, PhaseSymbol lights if either side is set and leftPhase/rightPhase follow
        /// each side. For example, both sides set gives all three at 1. In mono mode, only the left
        /// mask counts and the side markers stay off; a missing bit dims the symbol to 0.25.
        /// </summary>
        private void ProcessPhase_IconsExtracted()
        {
            if (StereoChannelModeValue == true)
            {
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Phase) == (uint)InputStatusBits.Phase ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.Phase) == (uint)InputStatusBits.Phase)
                {
                    PhaseSymbol.Opacity = 1;
                    leftPhase.Opacity = 0;
                    rightPhase.Opacity = 0;
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Phase) == (uint)InputStatusBits.Phase)
                    {
                        leftPhase.Opacity = 1;
                    }
                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.Phase) == (uint)InputStatusBits.Phase)
                    {
                        rightPhase.Opacity = 1;
                    }
                }
                else
                {
                    PhaseSymbol.Opacity = 0.25;
                    leftPhase.Opacity = 0;
                    rightPhase.Opacity = 0;
                }
            }
            else   // only left aligned channel is used.
            {
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Phase) == (uint)InputStatusBits.Phase)
                {
                    PhaseSymbol.Opacity = 1;
                    leftPhase.Opacity = 0;
                    rightPhase.Opacity = 0;
                }
                else
                {
                    PhaseSymbol.Opacity = 0.25;
                    leftPhase.Opacity = 0;
                    rightPhase.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// BooleanToVisibilityConverter maps true to Visible and false to Collapsed, so a hidden
        /// safe border takes no layout space. The ?? fallback applies only if the converter returns
        /// something that is not a Visibility. It would then use default(Visibility), which is
        /// Visible.
        /// </summary>
        public void setSafeBorder(bool IsSafeVisible)
        {
            InputTrimSafeBorder.Visibility = new BooleanToVisibilityConverter().Convert(IsSafeVisible, null, null, null) as Visibility? ?? default(Visibility);

        }



        /// <summary>
        /// Sets the delay icon group from the left mask's delay-group bits and the Delay bit of
        /// each side. When the left mask carries any AllDelayFlags bit, the group logo and letter
        /// are shown and the plain delay label is hidden. Otherwise the group elements are hidden
        /// and the plain label shows, lit or dimmed by the Delay bit. Only the left mask chooses
        /// the group letter, even in stereo mode. Group bits set only in the right mask therefore
        /// fall to the plain-label branch.
        /// </summary>
        private void ProcessDelay_IconsExtracted()
        {
            if (StereoChannelModeValue == true)
            {
                // Any nonzero AllDelayFlags bit in the left mask selects the group display. The
                // masked value need not match a group constant for this test to pass.
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AllDelayFlags) != 0)
                {

                    // The plain delay label and its side markers are cleared so that they never
                    // overlap the group display.
                    delayTLabel.Opacity = 0;
                    leftDelay.Opacity = 0;
                    rightDelay.Opacity = 0;

                    DelayGroupLogo.Visibility = Visibility.Visible;
                    DelayGroup.Visibility = Visibility.Visible;
                    stckLR_Delaygroup.Visibility = Visibility.Visible;

                    // In stereo mode, the Delay bit on either side lights the group display.
                    // leftDG and rightDG then mark which sides carry it. For example, a left-only
                    // Delay bit gives leftDG = 1 and rightDG = 0.
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay ||
                        (RightDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                    {
                        DelayIcons.Opacity = 1;
                        DelayGroupLogo.Opacity = 1;
                        stckLR_Delaygroup.Opacity = 1;
                        DelayGroup.Opacity = 1;

                        //Left right individual Cluster_------- to left side and _Cluster------------ to the right side  

                        if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                        {
                            leftDG.Opacity = 1;
                        }
                        else
                        {
                            leftDG.Opacity = 0;
                        }

                        if ((RightDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                        {
                            rightDG.Opacity = 1;
                        }
                        else
                        {
                            rightDG.Opacity = 0;
                        }

                    }
                    else
                    {
                        // Without a Delay bit on either side, the group label is dimmed to 0.25
                        // while the logo and side markers go fully transparent. The group letter
                        // is still set below.
                        DelayGroup.Opacity = 0.25;
                        DelayGroupLogo.Opacity = 0;
                        leftDG.Opacity = 0;
                        rightDG.Opacity = 0;
                    }



                    // The masked left bits must equal exactly one DelayGroup constant to show its
                    // letter. Any other combination, such as bits from two groups at once, falls
                    // to default and shows a single space, which keeps the label's layout space.
                    switch ((InputStatusBits)(LeftDisplayIcons_Value & (uint)InputStatusBits.AllDelayFlags))

                    {
                        case InputStatusBits.DelayGroup_A:
                            DelayGroup.Content = "A";
                            break;
                        case InputStatusBits.DelayGroup_B:
                            DelayGroup.Content = "B";
                            break;
                        case InputStatusBits.DelayGroup_C:
                            DelayGroup.Content = "C";
                            break;
                        case InputStatusBits.DelayGroup_D:
                            DelayGroup.Content = "D";
                            break;
                        case InputStatusBits.DelayGroup_E:
                            DelayGroup.Content = "E";
                            break;
                        case InputStatusBits.DelayGroup_F:
                            DelayGroup.Content = "F";
                            break;
                        case InputStatusBits.DelayGroup_G:
                            DelayGroup.Content = "G";
                            break;
                        case InputStatusBits.DelayGroup_H:
                            DelayGroup.Content = "H";
                            break;
                        case InputStatusBits.DelayGroup_I:
                            DelayGroup.Content = "I";
                            break;
                        case InputStatusBits.DelayGroup_J:
                            DelayGroup.Content = "J";
                            break;
                        case InputStatusBits.DelayGroup_K:
                            DelayGroup.Content = "K";
                            break;
                        case InputStatusBits.DelayGroup_L:
                            DelayGroup.Content = "L";
                            break;
                        case InputStatusBits.DelayGroup_M:
                            DelayGroup.Content = "M";
                            break;
                        case InputStatusBits.DelayGroup_N:
                            DelayGroup.Content = "N";
                            break;
                        case InputStatusBits.DelayGroup_O:
                            DelayGroup.Content = "O";
                            break;
                        case InputStatusBits.DelayGroup_P:
                            DelayGroup.Content = "P";
                            break;
                        default:
                            DelayGroup.Content = " ";
                            break;
                    }
                }
                else
                {
                    // No group is assigned, so the group elements are hidden and the plain delay
                    // label carries the state. DelayIcons is set fully opaque so that the label's
                    // own opacity alone decides how bright it looks.
                    DelayIcons.Opacity = 1;
                    DelayGroupLogo.Visibility = Visibility.Hidden;
                    DelayGroup.Visibility = Visibility.Hidden;
                    stckLR_Delaygroup.Visibility = Visibility.Hidden;
                    // The label lights if either side has Delay. The side markers then show which
                    // side, starting from 0 so that a side that lost the bit goes dark.
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay ||
                        (RightDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                    {
                        delayTLabel.Opacity = 1;
                        leftDelay.Opacity = 0;
                        rightDelay.Opacity = 0;

                        if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                        {
                            leftDelay.Opacity = 1;
                        }
                        if ((RightDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                        {
                            rightDelay.Opacity = 1;
                        }
                    }
                    else
                    {
                        delayTLabel.Opacity = 0.25;
                        leftDelay.Opacity = 0;
                        rightDelay.Opacity = 0;
                    }
                }

            }
            else    // not StereoInput
            {
                // Mono path: the same group test on the left mask. The left/right cluster stays
                // transparent because a single channel has no sides.
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AllDelayFlags) != 0)
                {

                    delayTLabel.Opacity = 0;
                    leftDelay.Opacity = 0;
                    rightDelay.Opacity = 0;

                    // stckLR_Delaygroup visibility is not changed on this path. Its opacity of 0
                    // below is what keeps it from showing.
                    DelayGroupLogo.Visibility = Visibility.Visible;
                    DelayGroup.Visibility = Visibility.Visible;

                    // The Delay bit lights the icon group and logo at full opacity. Without it,
                    // both are dimmed to 0.25, while the group letter itself stays at full opacity
                    // so the assignment remains readable.
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                    {
                        DelayIcons.Opacity = 1;
                        DelayGroupLogo.Opacity = 1;
                        stckLR_Delaygroup.Opacity = 0;
                        DelayGroup.Opacity = 1;
                    }
                    else
                    {
                        DelayIcons.Opacity = 0.25;
                        DelayGroupLogo.Opacity = 0.25;
                        stckLR_Delaygroup.Opacity = 0;
                        DelayGroup.Opacity = 1;
                    }

                    // Same exact-match mapping as in stereo mode. For example, masked bits equal
                    // to DelayGroup_A show "A", and a combination that matches no group shows a
                    // blank.
                    switch ((InputStatusBits)(LeftDisplayIcons_Value & (uint)InputStatusBits.AllDelayFlags))

                    {
                        case InputStatusBits.DelayGroup_A:
                            DelayGroup.Content = "A";
                            break;
                        case InputStatusBits.DelayGroup_B:
                            DelayGroup.Content = "B";
                            break;
                        case InputStatusBits.DelayGroup_C:
                            DelayGroup.Content = "C";
                            break;
                        case InputStatusBits.DelayGroup_D:
                            DelayGroup.Content = "D";
                            break;
                        case InputStatusBits.DelayGroup_E:
                            DelayGroup.Content = "E";
                            break;
                        case InputStatusBits.DelayGroup_F:
                            DelayGroup.Content = "F";
                            break;
                        case InputStatusBits.DelayGroup_G:
                            DelayGroup.Content = "G";
                            break;
                        case InputStatusBits.DelayGroup_H:
                            DelayGroup.Content = "H";
                            break;
                        case InputStatusBits.DelayGroup_I:
                            DelayGroup.Content = "I";
                            break;
                        case InputStatusBits.DelayGroup_J:
                            DelayGroup.Content = "J";
                            break;
                        case InputStatusBits.DelayGroup_K:
                            DelayGroup.Content = "K";
                            break;
                        case InputStatusBits.DelayGroup_L:
                            DelayGroup.Content = "L";
                            break;
                        case InputStatusBits.DelayGroup_M:
                            DelayGroup.Content = "M";
                            break;
                        case InputStatusBits.DelayGroup_N:
                            DelayGroup.Content = "N";
                            break;
                        case InputStatusBits.DelayGroup_O:
                            DelayGroup.Content = "O";
                            break;
                        case InputStatusBits.DelayGroup_P:
                            DelayGroup.Content = "P";
                            break;
                        default:
                            DelayGroup.Content = " ";
                            break;
                    }


                }
                else     // only left aligned channel is used.
                {
                    // No group is assigned in mono mode. The group elements are hidden, and only
                    // the plain label, lit or dimmed to 0.25, shows delay state. The side markers
                    // stay off.
                    DelayGroupLogo.Visibility = Visibility.Hidden;
                    DelayGroup.Visibility = Visibility.Hidden;
                    stckLR_Delaygroup.Opacity = 0;
                    DelayIcons.Opacity = 1;

                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.Delay) == (uint)InputStatusBits.Delay)
                    {
                        delayTLabel.Opacity = 1;
                        leftDelay.Opacity = 0;
                        rightDelay.Opacity = 0;
                    }
                    else
                    {
                        delayTLabel.Opacity = 0.25;
                        leftDelay.Opacity = 0;
                        rightDelay.Opacity = 0;
                    }
                }
            }
        }


        /// <summary>
        /// Sets the send icons, the FX and Waves send letters, and direct out. Every element is
        /// first reset to transparent, so each pass starts blank and lights only what the current
        /// masks call for; a cleared bit can never leave an icon lit. In stereo mode, each side's
        /// bits light its own marker, and a unit set on both sides lights the centre letter instead
        /// of the side letters.
        /// </summary>
        private void ProcessSend_IconsExtracted()
        {

            // These resets make the pass independent of whatever the previous call lit.
            SendSymbol.Opacity = 0;
            leftSend.Opacity = 0;
            rightSend.Opacity = 0;
            FxSendLabel_FL.Opacity = 0;
            FxSendLabel_FC.Opacity = 0;
            FxSendLabel_FR.Opacity = 0;

            WavesFxSendLabel_WL.Opacity = 0;
            WavesFxSendLabel_WC.Opacity = 0;
            WavesFxSendLabel_WR.Opacity = 0;

            DirectOut.Opacity = 0;

            if (StereoChannelModeValue)
            {
                // DirectOut, Stereo and unifying code
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxSend_DirectOut) == (uint)InputStatusBits.AuxSend_DirectOut ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.AuxSend_DirectOut) == (uint)InputStatusBits.AuxSend_DirectOut)
                {

                    // In stereo mode, direct out shows if either side has the AuxSend_DirectOut
                    // bit.
                    DirectOut.Opacity = 1;
                }
                else
                {

                    DirectOut.Opacity = 0;
                }

                // If any of the Send symbol statuses are set display the symbol
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxSend_Manual) == (uint)InputStatusBits.AuxSend_Manual ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.AuxSend_Manual) == (uint)InputStatusBits.AuxSend_Manual ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                {
                    // The symbol lights for a manual aux send or an FX or Waves unit send on
                    // either side. A manual aux send lights the symbol and its side marker but no
                    // FX or Waves letter.
                    SendSymbol.Opacity = 1;

                    // The right marker lights if the right mask has any of the three send kinds.
                    // The left side is handled the same way further down.
                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.AuxSend_Manual) == (uint)InputStatusBits.AuxSend_Manual ||
                        (RightDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit ||
                        (RightDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                    { rightSend.Opacity = 1; }


                    //Fx and Waves Send
                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit)
                    {
                        // A unit on both sides lights only the centre FX letter, and a right-only
                        // unit lights the right letter. For example, if the left mask has FX send
                        // and the right mask has FX and Waves send, the pass ends with
                        // FxSendLabel_FC and WavesFxSendLabel_WR lit.
                        if ((LeftDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit)
                        {
                            FxSendLabel_FC.Opacity = 1;
                        }
                        else
                        {
                            FxSendLabel_FR.Opacity = 1;
                        }
                    }
                    // The same centre-or-right choice for Waves sends. The left-side check below
                    // can also light the centre letter, and setting opacity 1 twice is harmless.
                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                    {
                        if ((LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                        {
                            WavesFxSendLabel_WC.Opacity = 1;
                        }
                        else
                        {
                            WavesFxSendLabel_WR.Opacity = 1;
                        }
                    }


                    // The left marker mirrors the right one, using the left mask's three send
                    // kinds.
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxSend_Manual) == (uint)InputStatusBits.AuxSend_Manual ||
                        (LeftDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit ||
                        (LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                    { leftSend.Opacity = 1; }

                    //Fx and Waves Send
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit)
                    {
                        // A left-only FX unit lights FL, and both sides light FC again.
                        if ((RightDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit)
                        {
                            FxSendLabel_FC.Opacity = 1;
                        }
                        else
                        {
                            FxSendLabel_FL.Opacity = 1;
                        }
                    }

                    // The same centre-or-left choice for Waves sends on the left.
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                    {
                        if ((RightDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                        {
                            WavesFxSendLabel_WC.Opacity = 1;
                        }
                        else
                        {
                            WavesFxSendLabel_WL.Opacity = 1;

                            if (Dugan_Value == 1)
                            {
                                WavesFxSendLabel_WC.Content = "D";
                            }
                            else
                            {
                                WavesFxSendLabel_WC.Content = "W";
                            }
                        }
                    }
                }
                else
                {
                    // No send kind on either side; the symbol and both markers stay transparent.
                    SendSymbol.Opacity = 0;
                    leftSend.Opacity = 0;
                    rightSend.Opacity = 0;
                }
            }
            else
            {

                // DirectOut
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxSend_DirectOut) == (uint)InputStatusBits.AuxSend_DirectOut)
                {

                    // In mono mode, direct out follows the left mask alone.
                    DirectOut.Opacity = 1;
                }
                else
                {

                    DirectOut.Opacity = 0;
                }


                // If any of the Send symbol statuses are set display the symbol
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxSend_Manual) == (uint)InputStatusBits.AuxSend_Manual ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                {
                    // In mono mode, the side markers stay at the 0 set by the reset, and only the
                    // symbol and the centre letter can light.
                    SendSymbol.Opacity = 1;

                    //Fx or Waves Send
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.FXSend_Unit) == (uint)InputStatusBits.FXSend_Unit)
                    {
                        // FX takes precedence: if the left mask has both FX and Waves send bits,
                        // only the FX centre letter lights.
                        FxSendLabel_FC.Opacity = 1;
                    }
                    else if ((LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESSend_Unit) == (uint)InputStatusBits.WAVESSend_Unit)
                    {
                        // The Waves centre letter reads "D" when Dugan_Value is 1 and "W" for any
                        // other value, including the default 0.
                        WavesFxSendLabel_WC.Opacity = 1;
                        if (Dugan_Value == 1)
                        {
                            WavesFxSendLabel_WC.Content = "D";
                        }
                        else
                        {
                            WavesFxSendLabel_WC.Content = "W";
                        }
                    }

                }
                else
                {
                    SendSymbol.Opacity = 0;
                    leftSend.Opacity = 0;
                    rightSend.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// Sets the return icons with the same structure as the send pass, using the
        /// AuxReturn_Manual, FXReturn_Unit and WAVESReturn_Unit bits. Everything starts transparent
        /// on each call. In stereo mode, each side lights its own marker and letter, and both sides
        /// together light the centre letter. In mono mode, FX takes precedence over Waves, and only
        /// the centre letters are used.
        /// </summary>
        private void ProcessReturn_IconsExtracted()
        {
            ReturnSymbol.Opacity = 0;
            leftReturn.Opacity = 0;
            rightReturn.Opacity = 0;
            FxReturnLabel_FL.Opacity = 0;
            FxReturnLabel_FC.Opacity = 0;
            FxReturnLabel_FR.Opacity = 0;
            WavesFxReturnLabel_WL.Opacity = 0;
            WavesFxReturnLabel_WC.Opacity = 0;
            WavesFxReturnLabel_WR.Opacity = 0;

            if (StereoChannelModeValue)
            {
                // matched statuses
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxReturn_Manual) == (uint)InputStatusBits.AuxReturn_Manual ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.AuxReturn_Manual) == (uint)InputStatusBits.AuxReturn_Manual ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit ||
                    (RightDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                {
                    // The return symbol lights for any of the three return kinds on either side.
                    ReturnSymbol.Opacity = 1;

                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.AuxReturn_Manual) == (uint)InputStatusBits.AuxReturn_Manual ||
                        (RightDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit ||
                        (RightDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                    {
                        rightReturn.Opacity = 1;
                    }

                    //Fx and Waves Return
                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit)
                    {

                        // A unit on both sides lights FC, and a right-only unit lights FR. For
                        // example, FX return on the right only leaves FxReturnLabel_FC dark and
                        // lights FxReturnLabel_FR.
                        if ((LeftDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit)
                        {
                            FxReturnLabel_FC.Opacity = 1;
                        }
                        else
                        {
                            FxReturnLabel_FR.Opacity = 1;
                        }
                    }
                    // The same centre-or-right choice for Waves returns.
                    if ((RightDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                    {
                        if ((LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                        {
                            WavesFxReturnLabel_WC.Opacity = 1;
                        }
                        else
                        {
                            WavesFxReturnLabel_WR.Opacity = 1;
                        }
                        // The text on both the centre and right Waves letters is set from
                        // Dugan_Value, whichever of the two was lit. Value 1 gives "D" and any
                        // other value gives "W".
                        if (Dugan_Value == 1)
                        {
                            WavesFxReturnLabel_WC.Content = "D";
                            WavesFxReturnLabel_WR.Content = "D";
                        }
                        else
                        {
                            WavesFxReturnLabel_WC.Content = "W";
                            WavesFxReturnLabel_WR.Content = "W";
                        }

                    }

                    // The left marker lights for any of the three return kinds in the left mask.
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxReturn_Manual) == (uint)InputStatusBits.AuxReturn_Manual ||
                        (LeftDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit ||
                        (LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                    {
                        leftReturn.Opacity = 1;
                    }

                    //Fx and Waves Return
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit)
                    {
                        // A left-only FX return lights FL; both sides light FC.
                        if ((RightDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit)
                        {
                            FxReturnLabel_FC.Opacity = 1;
                        }
                        else
                        {
                            FxReturnLabel_FL.Opacity = 1;
                        }
                    }
                    // A Waves return on the left lights the centre letter when the right side has
                    // it too, and the left letter otherwise. Each lit letter gets "D" or "W" from
                    // Dugan_Value. For example, a left-only Waves return with Dugan_Value 1 shows
                    // WavesFxReturnLabel_WL as "D".
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                    {
                        if ((RightDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                        {
                            WavesFxReturnLabel_WC.Opacity = 1;
                            if (Dugan_Value == 1)
                            {
                                WavesFxReturnLabel_WC.Content = "D";
                            }
                            else
                            {
                                WavesFxReturnLabel_WC.Content = "W";

                            }
                        }
                        else
                        {
                            WavesFxReturnLabel_WL.Opacity = 1;
                            if (Dugan_Value == 1)
                            {
                                WavesFxReturnLabel_WL.Content = "D";
                            }
                            else
                            {
                                WavesFxReturnLabel_WL.Content = "W";
                            }
                        }
                    }



                }
                else
                {
                    // No return kind on either side; the symbol and markers stay transparent.
                    ReturnSymbol.Opacity = 0;
                    leftReturn.Opacity = 0;
                    rightReturn.Opacity = 0;
                }
            }

            else
            {
                // In mono mode, only the left mask is read, and the side markers keep the 0 from
                // the reset.
                if ((LeftDisplayIcons_Value & (uint)InputStatusBits.AuxReturn_Manual) == (uint)InputStatusBits.AuxReturn_Manual ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit ||
                    (LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                {
                    ReturnSymbol.Opacity = 1;

                    //Fx or Waves Return
                    if ((LeftDisplayIcons_Value & (uint)InputStatusBits.FXReturn_Unit) == (uint)InputStatusBits.FXReturn_Unit)
                    {
                        // FX takes precedence: with both FX and Waves return bits set, only the FX
                        // centre letter lights.
                        FxReturnLabel_FC.Opacity = 1;
                    }
                    else if ((LeftDisplayIcons_Value & (uint)InputStatusBits.WAVESReturn_Unit) == (uint)InputStatusBits.WAVESReturn_Unit)
                    {
                        // The Waves centre letter shows "D" for Dugan_Value 1 and "W" otherwise.
                        WavesFxReturnLabel_WC.Opacity = 1;
                        if (Dugan_Value == 1)
                        {
                            WavesFxReturnLabel_WC.Content = "D";
                        }
                        else
                        {
                            WavesFxReturnLabel_WC.Content = "W";

                        }
                    }
                }
                else
                {
                    ReturnSymbol.Opacity = 0;
                    leftReturn.Opacity = 0;
                    rightReturn.Opacity = 0;
                }
            }

        }

        /// <summary>
        /// Recomputes every status icon group from the current masks, stereo flag and Dugan value.
        /// It runs in full on each change rather than updating one icon. Its callers are the
        /// setters of both masks, the direct-out icons, Dugan_Value and the stereo flag. The A/B
        /// icon follows the InputAB bit of the left mask only, in both modes.
        /// </summary>
        private void ProcessIcons()
        {
            if ((LeftDisplayIcons_Value & (uint)InputStatusBits.InputAB) == (uint)InputStatusBits.InputAB)           
            {
                A_B_Icon.Opacity = 1;
            }
            else
            {
                A_B_Icon.Opacity = 0;
            }

            // Each group method writes only its own elements, so the order among them does not
            // change the result. Delay group visibility is also written by ProcesslayoutChanges,
            // so whichever of the two passes runs last decides it.
            Process48V_IconsExtracted();
            ProcessPhase_IconsExtracted();
            ProcessDelay_IconsExtracted();
            ProcessSend_IconsExtracted();
            ProcessReturn_IconsExtracted();
        }

        /// <summary>
        /// Set alongside the dependency property by IsControlVisible_Value. It starts true,
        /// matching the constructor's assignment.
        /// </summary>
        bool isControlVisible = true;


        public static readonly DependencyProperty InputTypeLeft_Property = DependencyProperty.Register("InputTypeLeft_Value", typeof(RackInputSocketTypes), typeof(InputGaincontrol));

        /// <summary>
        /// Socket type of the left, or only, input. Changing it reruns the layout pass, which does
        /// nothing unless the type, the right type or the stereo flag differs from the last pass.
        /// </summary>
        public RackInputSocketTypes InputTypeLeft_Value
        {
            get { return (RackInputSocketTypes)GetValue(InputTypeLeft_Property); }

            set
            {
                SetValue(InputTypeLeft_Property, value);
                // Only the layout pass runs here. Delay group elements that the layout pass hid
                // for undefined inputs become visible again only on the next icon pass, triggered
                // by a mask, Dugan or stereo change.
                ProcesslayoutChanges();
            }
        }


        public static readonly DependencyProperty InputTypeRight_Property = DependencyProperty.Register("InputTypeRight_Value", typeof(RackInputSocketTypes), typeof(InputGaincontrol));

        /// <summary>
        /// Socket type of the right input. It is read by the layout pass in stereo mode and in the
        /// both-undefined test.
        /// </summary>
        public RackInputSocketTypes InputTypeRight_Value
        {
            get { return (RackInputSocketTypes)GetValue(InputTypeRight_Property); }

            set
            {
                SetValue(InputTypeRight_Property, value);
                ProcesslayoutChanges();
            }
        }

        /// <summary>
        /// stereotypes, used to find if the detail of 2 mic or trim types are the same. In stereo input cluster only one
        /// set of trim or micgain controlsets (bars, textblocks ect ) should be flagged as visible.
        /// </summary>
        private enum stereotypes
        {
            /// <summary>
            /// Kept for undefined inputs and for any socket type that the classification switches
            /// do not list.
            /// </summary>
            Unassigned,
            MicGain,
            Trim
        }

        // out-of-range start value so that the first layout pass always runs
        RackInputSocketTypes LocalLeftType = (RackInputSocketTypes)0xFFFF;
        RackInputSocketTypes LocalRightType = (RackInputSocketTypes)0xFFFF;

        /// <summary>
        /// Cached stereo flag from the last layout pass, compared with the current flag so that an
        /// unchanged mode skips the pass.
        /// </summary>
        bool LocalStereo = true;
        /// <summary>
        /// Chooses the letter on the Waves send and return labels: 1 gives "D" and any other value
        /// gives "W".
        /// </summary>
        public static readonly DependencyProperty Dugan_Property = DependencyProperty.Register("Dugan_Value", typeof(int), typeof(InputGaincontrol));

        /// <summary>
        /// Setting it reruns the icon pass so that the Waves labels pick up the new letter at once.
        /// </summary>
        public int Dugan_Value
        {
            get { return (int)GetValue(Dugan_Property); }

            set
            {
                SetValue(Dugan_Property, value);
                ProcessIcons();
            }
        }
        /// <summary>
        /// Shows or hides the mic gain bars, trim bars, dB readouts, trim scale labels and lines,
        /// the availability box and the icon groups, based on the two socket types and the stereo
        /// flag. The pass runs only when one of those three differs from the values cached at the
        /// end of the previous pass, so repeated sets of the same values cost nothing. Because the
        /// cache is updated only here, a pass that does run always compares against the last layout
        /// actually drawn.
        /// </summary>
        private void ProcesslayoutChanges()
        {
            if (LocalLeftType != InputTypeLeft_Value ||
                LocalRightType != InputTypeRight_Value ||
                LocalStereo != StereoChannelModeValue)
            {
                // When both sides are undefined, all gain elements and icon groups are hidden and
                // the availability box shows. This holds in either stereo mode, before the mode is
                // even checked.
                if (InputTypeLeft_Value == RackInputSocketTypes.UndefinedSocketType && InputTypeRight_Value == RackInputSocketTypes.UndefinedSocketType)
                {
                    MicGainLeftValue.Visibility = Visibility.Hidden;
                    MicGainBarLeft.Visibility = Visibility.Hidden;
                    TrimGainLeftValue.Visibility = Visibility.Hidden;
                    TrimGainBarLeft.Visibility = Visibility.Hidden;

                    TrimGainBarRight.Visibility = Visibility.Hidden;
                    TrimGainRightValue.Visibility = Visibility.Hidden;

                    MicGainBarRight.Visibility = Visibility.Hidden;
                    MicGainRightValue.Visibility = Visibility.Hidden;
                    lblR20.Visibility = Visibility.Hidden;
                    lblL20.Visibility = Visibility.Hidden;
                    dbLine.Visibility = Visibility.Hidden;
                    dbLine0.Visibility = Visibility.Hidden;

                    Availability.Visibility = Visibility.Visible;
                    AvailabilityBox.Visibility = Visibility.Visible;

                    PhantomIcons.Visibility = Visibility.Hidden;
                    DelayIcons.Visibility = Visibility.Hidden;
                    PhaseIcons.Visibility = Visibility.Hidden;

                    DelayGroupLogo.Visibility = Visibility.Hidden;
                    stckLR_Delaygroup.Visibility = Visibility.Hidden;
                    DelayGroup.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Defined input: delay and phase groups become visible. Phantom is hidden here
                    // and turned back on by the mic cases below, so a change from a mic input to a
                    // line input drops the 48 V icons.
                    DelayIcons.Visibility = Visibility.Visible;
                    PhaseIcons.Visibility = Visibility.Visible;

                    PhantomIcons.Visibility = Visibility.Hidden;

                    // Collapsed removes the availability box from layout entirely. The unassigned
                    // branches below set it back to Visible.
                    Availability.Visibility = Visibility.Collapsed;
                    AvailabilityBox.Visibility = Visibility.Collapsed;

                    // In stereo mode, each side is first reduced to MicGain, Trim or Unassigned.
                    // The display then depends only on that pair, not on the exact socket types.
                    if (StereoChannelModeValue)
                    {
                        //Cluster Mic Gain controls
                        stereotypes left = stereotypes.Unassigned;
                        stereotypes right = stereotypes.Unassigned;

                        // Mic and mic/line combi sockets use the mic gain bar; line and digital
                        // sources, effects returns, slave mic sockets and internal oscillator
                        // sockets use the trim bar.
                        switch (InputTypeLeft_Value)
                        {
                            //Both Bars
                            case RackInputSocketTypes.UndefinedSocketType:
                                left = stereotypes.Unassigned;
                                break;

                            //Mic Gain Bar
                            case RackInputSocketTypes.Mic_p5dbs:
                            case RackInputSocketTypes.MicLine_Combi:
                                left = stereotypes.MicGain;
                                break;

                            //T-Shape bar, input status cluster
                            case RackInputSocketTypes.Line:
                            case RackInputSocketTypes.AES:
                            case RackInputSocketTypes.MADI:
                            case RackInputSocketTypes.Dante:
                            case RackInputSocketTypes.Waves:
                            case RackInputSocketTypes.LocalFx:
                            case RackInputSocketTypes.Mic_Slave_p5dbs:
                            case RackInputSocketTypes.Internal_OSC:
                                left = stereotypes.Trim;
                                break;
                            // Any socket type not listed above keeps Unassigned and is laid out
                            // like an empty side.
                            default:
                                break;
                        }

                        switch (InputTypeRight_Value)
                        {
                            case RackInputSocketTypes.UndefinedSocketType:
                                right = stereotypes.Unassigned;
                                break;

                            //Mic Gain Bar                                                        
                            case RackInputSocketTypes.Mic_p5dbs:
                            case RackInputSocketTypes.MicLine_Combi:
                                right = stereotypes.MicGain;
                                break;

                            //T-Shape bar, input status cluster
                            case RackInputSocketTypes.Line:
                            case RackInputSocketTypes.AES:
                            case RackInputSocketTypes.MADI:
                            case RackInputSocketTypes.Dante:
                            case RackInputSocketTypes.Waves:
                            case RackInputSocketTypes.LocalFx:
                            case RackInputSocketTypes.Mic_Slave_p5dbs:
                            case RackInputSocketTypes.Internal_OSC:
                                right = stereotypes.Trim;
                                break;
                            default:
                                break;
                        }

                        // Matching kinds share one cluster: two mic gain bars or two trim bars
                        // stacked as rows at canvas tops 12 and 25, each 11 high. For example, two
                        // Line inputs show both trim bars with the trim scale, and two Mic inputs
                        // show both mic bars with the phantom icons.
                        if (left == right)
                        {
                            switch (left)
                            {
                                case stereotypes.MicGain:
                                    //Both Micgain - single cluster
                                    TrimGainLeftValue.Visibility = Visibility.Hidden;
                                    TrimGainBarLeft.Visibility = Visibility.Hidden;
                                    TrimGainBarRight.Visibility = Visibility.Hidden;
                                    TrimGainRightValue.Visibility = Visibility.Hidden;
                                    // MicGainBarRight is hidden here and made visible again a few
                                    // lines down. Only the final Visible takes effect.
                                    MicGainBarRight.Visibility = Visibility.Hidden;
                                    lblR20.Visibility = Visibility.Hidden;
                                    lblL20.Visibility = Visibility.Hidden;
                                    dbLine.Visibility = Visibility.Hidden;
                                    dbLine0.Visibility = Visibility.Hidden;

                                    MicGainLeftValue.Visibility = Visibility.Visible;
                                    MicGainBarLeft.Visibility = Visibility.Visible;
                                    MicGainBarRight.Visibility = Visibility.Visible;
                                    MicGainRightValue.Visibility = Visibility.Visible;


                                    PhantomIcons.Visibility = Visibility.Visible;

                                    // The stacked rows sit at 12 to 23 and 25 to 36, leaving a
                                    // two-unit gap between the left and right bars.
                                    MicGainBarLeft.Height = 11;
                                    Canvas.SetTop(MicGainBarLeft, 12);

                                    MicGainBarRight.Height = 11;
                                    Canvas.SetTop(MicGainBarRight, 25);
                                    break;

                                case stereotypes.Trim:
                                    //Both Trim
                                    MicGainLeftValue.Visibility = Visibility.Hidden;
                                    MicGainBarLeft.Visibility = Visibility.Hidden;
                                    MicGainBarRight.Visibility = Visibility.Hidden;
                                    MicGainRightValue.Visibility = Visibility.Hidden;
                                    PhantomIcons.Visibility = Visibility.Hidden;

                                    TrimGainLeftValue.Visibility = Visibility.Visible;
                                    TrimGainBarLeft.Visibility = Visibility.Visible;
                                    TrimGainBarRight.Visibility = Visibility.Visible;
                                    TrimGainRightValue.Visibility = Visibility.Visible;

                                    lblR20.Visibility = Visibility.Visible;
                                    lblL20.Visibility = Visibility.Visible;
                                    dbLine.Visibility = Visibility.Visible;
                                    dbLine0.Visibility = Visibility.Visible;

                                    // The scale lines are placed at 23, between the two stacked
                                    // trim rows, and the scale labels are moved to their stereo
                                    // positions.
                                    Canvas.SetTop(dbLine0, 23);
                                    Canvas.SetTop(dbLine, 23);
                                    Canvas.SetTop(lblL20, 4);
                                    Canvas.SetLeft(lblL20, 82);

                                    Canvas.SetTop(lblR20, 2);
                                    Canvas.SetLeft(lblR20, -16);

                                    TrimGainBarLeft.Height = 11;
                                    Canvas.SetTop(TrimGainBarLeft, 12);

                                    TrimGainBarRight.Height = 11;
                                    Canvas.SetTop(TrimGainBarRight, 25);
                                    break;

                                // Reached when neither side falls into a listed kind, since
                                // both-undefined inputs were already handled above. It shows the
                                // availability box and hides everything else, like the
                                // both-undefined branch.
                                case stereotypes.Unassigned:
                                    //Both Unassigned
                                    MicGainLeftValue.Visibility = Visibility.Hidden;
                                    MicGainBarLeft.Visibility = Visibility.Hidden;
                                    TrimGainLeftValue.Visibility = Visibility.Hidden;
                                    TrimGainBarLeft.Visibility = Visibility.Hidden;

                                    TrimGainBarRight.Visibility = Visibility.Hidden;
                                    TrimGainRightValue.Visibility = Visibility.Hidden;

                                    MicGainBarRight.Visibility = Visibility.Hidden;
                                    MicGainRightValue.Visibility = Visibility.Hidden;
                                    lblR20.Visibility = Visibility.Hidden;
                                    lblL20.Visibility = Visibility.Hidden;
                                    dbLine.Visibility = Visibility.Hidden;
                                    dbLine0.Visibility = Visibility.Hidden;

                                    Availability.Visibility = Visibility.Visible;
                                    AvailabilityBox.Visibility = Visibility.Visible;

                                    PhantomIcons.Visibility = Visibility.Hidden;
                                    DelayIcons.Visibility = Visibility.Hidden;
                                    PhaseIcons.Visibility = Visibility.Hidden;

                                    DelayGroupLogo.Visibility = Visibility.Hidden;
                                    stckLR_Delaygroup.Visibility = Visibility.Hidden;
                                    DelayGroup.Visibility = Visibility.Hidden;
                                    break;

                                default:
                                    break;
                            }
                        }
                        else
                        {
                            //Mixture of channels
                            switch (left)
                            {
                                // Mixed kinds: the left switch runs first and the right switch
                                // runs second, so the right side can re-show shared items. For
                                // example, with a Mic left and a Line right, the left case hides
                                // the trim scale, then the right case shows it again with the
                                // right trim bar. The result is a left mic bar, a right trim bar
                                // and a visible scale.
                                case stereotypes.MicGain:
                                    //Mic Gain Left
                                    TrimGainLeftValue.Visibility = Visibility.Hidden;
                                    TrimGainBarLeft.Visibility = Visibility.Hidden;
                                    TrimGainBarRight.Visibility = Visibility.Hidden;
                                    TrimGainRightValue.Visibility = Visibility.Hidden;
                                    MicGainBarRight.Visibility = Visibility.Hidden;
                                    lblR20.Visibility = Visibility.Hidden;
                                    lblL20.Visibility = Visibility.Hidden;
                                    dbLine.Visibility = Visibility.Hidden;
                                    dbLine0.Visibility = Visibility.Hidden;

                                    MicGainLeftValue.Visibility = Visibility.Visible;
                                    MicGainBarLeft.Visibility = Visibility.Visible;

                                    PhantomIcons.Visibility = Visibility.Visible;

                                    MicGainBarLeft.Height = 11;
                                    Canvas.SetTop(MicGainBarLeft, 12);

                                    MicGainBarRight.Height = 11;
                                    Canvas.SetTop(MicGainBarRight, 25);
                                    break;

                                // Trim on the left leaves the right-side elements to the right
                                // switch below. Both trim bars get their stacked heights and tops
                                // here, even though only the left one is made visible.
                                case stereotypes.Trim:
                                    //Trim Left
                                    MicGainLeftValue.Visibility = Visibility.Hidden;
                                    MicGainBarLeft.Visibility = Visibility.Hidden;

                                    TrimGainLeftValue.Visibility = Visibility.Visible;
                                    TrimGainBarLeft.Visibility = Visibility.Visible;

                                    lblR20.Visibility = Visibility.Visible;
                                    lblL20.Visibility = Visibility.Visible;
                                    dbLine.Visibility = Visibility.Visible;
                                    dbLine0.Visibility = Visibility.Visible;

                                    Canvas.SetTop(dbLine0, 23);
                                    Canvas.SetTop(dbLine, 23);
                                    Canvas.SetTop(lblL20, 4);
                                    Canvas.SetLeft(lblL20, 82);

                                    Canvas.SetTop(lblR20, 2);
                                    Canvas.SetLeft(lblR20, -16);

                                    TrimGainBarLeft.Height = 11;
                                    Canvas.SetTop(TrimGainBarLeft, 12);

                                    TrimGainBarRight.Height = 11;
                                    Canvas.SetTop(TrimGainBarRight, 25);
                                    break;

                                // An empty left side hides the left elements and the shared scale.
                                // A right Trim case below shows the scale again.
                                case stereotypes.Unassigned:
                                    //Left Unassigned
                                    MicGainLeftValue.Visibility = Visibility.Hidden;
                                    MicGainBarLeft.Visibility = Visibility.Hidden;
                                    TrimGainLeftValue.Visibility = Visibility.Hidden;
                                    TrimGainBarLeft.Visibility = Visibility.Hidden;
                                    lblR20.Visibility = Visibility.Hidden;
                                    lblL20.Visibility = Visibility.Hidden;
                                    dbLine.Visibility = Visibility.Hidden;
                                    dbLine0.Visibility = Visibility.Hidden;
                                    break;

                                default:
                                    break;
                            }

                            //Mixture of channels
                            switch (right)
                            {
                                // A mic on the right shows the phantom icons even when the left
                                // side is a trim input.
                                case stereotypes.MicGain:
                                    //Mic Gain Right
                                    TrimGainRightValue.Visibility = Visibility.Hidden;
                                    TrimGainBarRight.Visibility = Visibility.Hidden;

                                    MicGainBarRight.Visibility = Visibility.Visible;
                                    MicGainRightValue.Visibility = Visibility.Visible;

                                    // This overrides any phantom hiding done earlier in the pass,
                                    // so phantom shows whenever at least one side is a mic input.
                                    PhantomIcons.Visibility = Visibility.Visible;

                                    MicGainBarRight.Height = 11;
                                    Canvas.SetTop(MicGainBarRight, 25);
                                    break;

                                // A right trim side turns the shared scale labels and lines back
                                // on, whatever the left case did, and re-applies the stacked trim
                                // geometry.
                                case stereotypes.Trim:
                                    //Trim Right
                                    MicGainBarRight.Visibility = Visibility.Hidden;
                                    MicGainRightValue.Visibility = Visibility.Hidden;

                                    TrimGainBarRight.Visibility = Visibility.Visible;
                                    TrimGainRightValue.Visibility = Visibility.Visible;

                                    lblR20.Visibility = Visibility.Visible;
                                    lblL20.Visibility = Visibility.Visible;
                                    dbLine.Visibility = Visibility.Visible;
                                    dbLine0.Visibility = Visibility.Visible;

                                    Canvas.SetTop(dbLine0, 23);
                                    Canvas.SetTop(dbLine, 23);
                                    Canvas.SetTop(lblL20, 4);
                                    Canvas.SetLeft(lblL20, 82);

                                    Canvas.SetTop(lblR20, 2);
                                    Canvas.SetLeft(lblR20, -16);

                                    TrimGainBarLeft.Height = 11;
                                    Canvas.SetTop(TrimGainBarLeft, 12);

                                    TrimGainBarRight.Height = 11;
                                    Canvas.SetTop(TrimGainBarRight, 25);
                                    break;

                                // An empty right side hides only the right-side elements and
                                // leaves the shared scale as the left case set it.
                                case stereotypes.Unassigned:
                                    //Right Unassigned
                                    TrimGainBarRight.Visibility = Visibility.Hidden;
                                    TrimGainRightValue.Visibility = Visibility.Hidden;

                                    MicGainBarRight.Visibility = Visibility.Hidden;
                                    MicGainRightValue.Visibility = Visibility.Hidden;
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Mono mode hides all right-side gain elements first; the switch below
                        // then lays out the left channel alone with taller, single-row bars.
                        TrimGainRightValue.Visibility = Visibility.Hidden;
                        TrimGainBarRight.Visibility = Visibility.Hidden;

                        MicGainBarRight.Visibility = Visibility.Hidden;
                        TrimGainRightValue.Visibility = Visibility.Hidden;

                        switch (InputTypeLeft_Value)
                        {
                            // An undefined left input in mono mode hides everything and shows the
                            // availability box, even when the right type is defined.
                            case RackInputSocketTypes.UndefinedSocketType:              //"Undefined"                        
                                MicGainLeftValue.Visibility = Visibility.Hidden;
                                MicGainBarLeft.Visibility = Visibility.Hidden;
                                TrimGainLeftValue.Visibility = Visibility.Hidden;
                                TrimGainBarLeft.Visibility = Visibility.Hidden;

                                TrimGainBarRight.Visibility = Visibility.Hidden;
                                TrimGainRightValue.Visibility = Visibility.Hidden;

                                MicGainBarRight.Visibility = Visibility.Hidden;
                                MicGainRightValue.Visibility = Visibility.Hidden;
                                lblR20.Visibility = Visibility.Hidden;
                                lblL20.Visibility = Visibility.Hidden;
                                dbLine.Visibility = Visibility.Hidden;
                                dbLine0.Visibility = Visibility.Hidden;

                                Availability.Visibility = Visibility.Visible;
                                AvailabilityBox.Visibility = Visibility.Visible;

                                PhantomIcons.Visibility = Visibility.Hidden;
                                DelayIcons.Visibility = Visibility.Hidden;
                                PhaseIcons.Visibility = Visibility.Hidden;

                                DelayGroupLogo.Visibility = Visibility.Hidden;
                                stckLR_Delaygroup.Visibility = Visibility.Hidden;
                                DelayGroup.Visibility = Visibility.Hidden;


                                break;
                            // A mic input in mono mode uses one mic bar, 16 high at top 16, with
                            // phantom icons and no trim scale.
                            case RackInputSocketTypes.MicLine_Combi:                 //"Mic_line_combi":
                            case RackInputSocketTypes.Mic_p5dbs:                      //"Mic":

                                PhantomIcons.Visibility = Visibility.Visible;

                                MicGainLeftValue.Visibility = Visibility.Visible;
                                MicGainBarLeft.Visibility = Visibility.Visible;
                                MicGainBarLeft.Height = 16;
                                Canvas.SetTop(MicGainBarLeft,16);

                                lblL20.Visibility = Visibility.Hidden;
                                lblR20.Visibility = Visibility.Hidden;
                                dbLine0.Visibility = Visibility.Hidden;
                                dbLine.Visibility = Visibility.Hidden;

                                TrimGainBarRight.Visibility = Visibility.Hidden;
                                TrimGainBarLeft.Visibility = Visibility.Hidden;
                                TrimGainLeftValue.Visibility = Visibility.Hidden;
                                TrimGainRightValue.Visibility = Visibility.Hidden;

                                MicGainBarRight.Visibility = Visibility.Hidden;
                                MicGainRightValue.Visibility = Visibility.Hidden;

                                break;
                            case RackInputSocketTypes.Line:                                   //"line":
                            case RackInputSocketTypes.AES:                                   //"AES":
                            case RackInputSocketTypes.Dante:                                 //"Dante":
                            case RackInputSocketTypes.Waves:                                 //"Waves":
                            case RackInputSocketTypes.LocalFx:                                 //"localFx":
                            case RackInputSocketTypes.MADI:                                  //"madi":
                            // The listed types and every other socket type, including slave mic
                            // and internal oscillator sockets, get the single trim layout. That
                            // layout is a 20-high trim bar with the scale labels and lines moved
                            // to their mono positions.
                            default:

                                TrimGainLeftValue.Visibility = Visibility.Visible;
                                TrimGainBarLeft.Visibility = Visibility.Visible;
                                lblR20.Visibility = Visibility.Visible;
                                lblL20.Visibility = Visibility.Visible;

                                dbLine.Visibility = Visibility.Visible;
                                dbLine0.Visibility = Visibility.Visible;

                                TrimGainBarLeft.Height = 20;

                                MicGainLeftValue.Visibility = Visibility.Hidden;
                                MicGainBarLeft.Visibility = Visibility.Hidden;
                                MicGainBarRight.Visibility = Visibility.Hidden;
                                MicGainRightValue.Visibility = Visibility.Hidden;

                                // The mono scale positions differ from the stereo ones: labels at
                                // 12 and 14, and lines at 33 and 29 instead of both at 23.
                                Canvas.SetTop(lblR20, 12);
                                Canvas.SetTop(lblL20, 14);
                                Canvas.SetTop(dbLine, 33);
                                Canvas.SetTop(dbLine0, 29);

                                break;
                        }

                    }
                }
                // The cache is updated only after a completed pass. The next call skips work until
                // the type, the other type or the stereo flag changes again.
                LocalLeftType = InputTypeLeft_Value;
                LocalRightType = InputTypeRight_Value;
                LocalStereo = StereoChannelModeValue;
            }

        }

        /// <summary>
        /// Holds the last left trim value. The bar position and label below are computed from this
        /// field.
        /// </summary>
        double trimSV_value;
        public static readonly DependencyProperty TrimSV_Property = DependencyProperty.Register("TrimSV_Value", typeof(double), typeof(InputGaincontrol));
        /// <summary>
        /// Moves the left trim bar horizontally to show the trim in dB and writes the readout. The
        /// bar's height and vertical position come from the layout pass.
        /// </summary>
        public double TrimSV_Value
        {
            get { return (double)GetValue(TrimSV_Property); }
            set
            {
                SetValue(TrimSV_Property, value);
                trimSV_value = value;
                string convert;

                // Maps -20 to +20 dB linearly onto 0 to 80 canvas units: -20 gives 0, 0 gives 40
                // and +20 gives 80, and the +1 on the next line shifts each by one unit. Values
                // outside the range are not clamped. For example, -30 gives -20, so the bar's left
                // edge lands at -19.
                Double temp = 80 * ((trimSV_value + 20d) / 40d);
                Canvas.SetLeft(TrimGainBarLeft, temp + 1);

                // N1 with CultureNumberFormat gives one decimal, such as 6 becoming "6.0". The
                // following string.Format receives a string, so its #0.0 pattern does not change
                // the text.
                convert = trimSV_value.ToString("N1", Galritra.Objects.BaseObject.CultureNumberFormat);
                string rollvar = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:#0.0}", convert);
                TrimGainLeftValue.Content = rollvar + " dB";
            }
        }

        public static readonly DependencyProperty TrimSVRight_Property = DependencyProperty.Register("TrimSVRight_Value", typeof(double), typeof(InputGaincontrol));
        /// <summary>
        /// Right trim counterpart of TrimSV_Value. It uses the same -20 to +20 dB to 0 to 80
        /// mapping for TrimGainBarRight and the same formatting for TrimGainRightValue, but has no
        /// mirror field.
        /// </summary>
        public double TrimSVRight_Value
        {
            get { return (double)GetValue(TrimSVRight_Property); }
            set
            {
                SetValue(TrimSVRight_Property, value);

                string convert;
                // For example, +10 dB gives 80 × 30 / 40 = 60, so the right bar's left edge is set
                // to 61.
                Double temp = 80 * ((value + 20d) / 40d);
                Canvas.SetLeft(TrimGainBarRight, temp + 1);

                convert = value.ToString("N1", Galritra.Objects.BaseObject.CultureNumberFormat);
                string rollvar = string.Format(Galritra.Objects.BaseObject.CultureNumberFormat, "{0:#0.0}", convert);
                TrimGainRightValue.Content = rollvar + " dB";
            }
        }
    }
}
