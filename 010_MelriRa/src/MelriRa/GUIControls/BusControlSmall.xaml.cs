/*
 * Drives a WPF display of one channel's left and right bus, where each side can show a level bar,
 * a coloured name, a pan bar or a balance wedge, depending on bus type. The stereo-channel flag,
 * the bus stereo flag and both side modes pick a BusDisplayModes value from a four-index table. A
 * new mode first recolours and hides unused elements (Set methods), then sets visibility and
 * opacity from on flags and gains (Test methods), then places the name boxes. Later gain and
 * on-flag changes call AdjustDisplayType, which reruns only the Test methods for the mode held in
 * buscontrolmodevalue.
 */
namespace MelriRa.GUIControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Galritra.Objects.StateVariablesIds;

    /// <summary>
    /// Interaction logic for BusControlSmall.xaml
    /// </summary>
    public partial class BusControlSmall : UserControl
    {
        // Small Size Bus Controller Display Modes

        public enum BusDisplayModes
        {
            /// <summary>
            /// Starting value of the mode property and of SaveBusMode; no table entry holds it, so
            /// the first looked-up mode always runs its setup. If assigned directly it matches no
            /// setup case, and AdjustDisplayType falls to its default Aux/Aux tests.
            /// </summary>
            dummy,
            /// <summary>
            /// Names read channel layout, then left bus type, then right bus type. Per the lookup
            /// table, Stereo_ modes come from a mono channel on a stereo bus, StereoCh_Stereo_
            /// modes from a stereo channel on a stereo bus, and the MonoChannel_ and Mono_ modes
            /// from either channel type on a mono bus.
            /// </summary>
            Mono_Group_Group,
            Stereo_Group,
            MonoChannel_Aux_Aux,
            Stereo_Aux,
            MonoChannel_Aux_Group,
            MonoChannel_Group_Aux,
            MonoChannel_Matrix_Matrix,
            MonoChannel_Matrix_Aux,
            MonoChannel_Matrix_Group,
            MonoChannel_Aux_Matrix,
            MonoChannel_Group_Matrix,
            Stereo_Matrix,
            StereoCh_Stereo_Aux,
            StereoCh_Stereo_Group,
            StereoCh_Stereo_Matrix
        }

        /// <summary>
        /// Follow cutoff in dB, read once when the type is initialised. An off aux, matrix, pan or
        /// balance side is still shown, at SemiOnDisplay opacity, when the gain it checks is
        /// strictly greater than this. It is also the starting value of both private gain copies.
        /// </summary>
        private static readonly float autoshowdBs = Galritra.Objects.DspDriver.BusFollowCutoff_dBs;

        /// <summary>
        /// Public static brushes shared by every instance; the Set methods read them when a mode is
        /// set up, so replacing one affects only elements coloured afterwards. MatrixBusColour also
        /// strokes the balance wedge in the stereo-channel matrix mode, and AuxBusColour strokes it
        /// in the aux one.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush MatrixBusColour = System.Windows.Media.Brushes.Yellow;
        public static System.Windows.Media.SolidColorBrush AuxBusColour = System.Windows.Media.Brushes.SkyBlue;
        public static System.Windows.Media.SolidColorBrush FXBusColour = System.Windows.Media.Brushes.Purple;
        public static System.Windows.Media.SolidColorBrush GroupBusColour = System.Windows.Media.Brushes.DeepPink;
        
        /// <summary>
        /// Opacity for elements shown only because their gain is above the follow cutoff while the
        /// on flag is off; FullOnDisplay (1) is used when the flag is positive. Because the field
        /// is public static and writable, a change reaches every instance at its next Test call.
        /// </summary>
        public static float SemiOnDisplay = (float)0.3;

        // StereoCh / Stereo Bus / LeftMode / RightMode
        // Mono = 0 / false, Stereo = 1 / true
        // Aux = 0, Gp = 1 , Mx = 2
        private static BusDisplayModes[,,,] BusModeLookup = {  
                                                    //  MONO Cahn
                                                    {
                                                     // BusA = Mono
                                                     { // Left
                                                       // Right Aux   GRP    MX       
                                                       {BusDisplayModes.MonoChannel_Aux_Aux, 
                                                        BusDisplayModes.MonoChannel_Aux_Group,
                                                        BusDisplayModes.MonoChannel_Aux_Matrix}, // Aux
                                                       {BusDisplayModes.MonoChannel_Group_Aux,
                                                        BusDisplayModes.Mono_Group_Group,
                                                        BusDisplayModes.MonoChannel_Group_Matrix}, // Group
                                                       {BusDisplayModes.MonoChannel_Matrix_Aux,
                                                        BusDisplayModes.MonoChannel_Matrix_Group,
                                                        BusDisplayModes.MonoChannel_Matrix_Matrix} // Matrix
                                                     },
                                                     // BusA = Stereo
                                                     {
                                                       {// Left          Right   Aux   GRP    MX       
                                                        BusDisplayModes.Stereo_Aux, 
                                                        BusDisplayModes.Stereo_Aux,                       
                                                        BusDisplayModes.Stereo_Aux}, // Aux
                                                       {BusDisplayModes.Stereo_Group,                       
                                                        BusDisplayModes.Stereo_Group,                       
                                                        BusDisplayModes.Stereo_Group}, // Group
                                                       {BusDisplayModes.Stereo_Matrix,                       
                                                        BusDisplayModes.Stereo_Matrix,                       
                                                        BusDisplayModes.Stereo_Matrix}  // Matrix
                                                     }
                                                    }, 
                                                    // ST Cahn
                                                    {
                                                     // BusA = Mono
                                                     {
                                                      {BusDisplayModes.MonoChannel_Aux_Aux,
                                                       BusDisplayModes.MonoChannel_Aux_Group,
                                                       BusDisplayModes.MonoChannel_Aux_Matrix}, // Aux
                                                      {BusDisplayModes.MonoChannel_Group_Aux,
                                                       BusDisplayModes.Mono_Group_Group,
                                                       BusDisplayModes.MonoChannel_Group_Matrix}, // Group
                                                      {BusDisplayModes.MonoChannel_Matrix_Aux,
                                                       BusDisplayModes.MonoChannel_Matrix_Group,
                                                       BusDisplayModes.MonoChannel_Matrix_Matrix} // Matrix
                                                     },
                                                     // BusA = Stereo
                                                     {
                                                      {// Left           Right   Aux   GRP    MX       
                                                       BusDisplayModes.StereoCh_Stereo_Aux, 
                                                       BusDisplayModes.StereoCh_Stereo_Aux,                       
                                                       BusDisplayModes.StereoCh_Stereo_Aux}, // Aux
                                                      {BusDisplayModes.StereoCh_Stereo_Group,                       
                                                       BusDisplayModes.StereoCh_Stereo_Group,                       
                                                       BusDisplayModes.StereoCh_Stereo_Group}, // Group
                                                      {BusDisplayModes.StereoCh_Stereo_Matrix,                       
                                                       BusDisplayModes.StereoCh_Stereo_Matrix,                       
                                                       BusDisplayModes.StereoCh_Stereo_Matrix}  // Matrix
                                                     }
                                                    }};

        /// <summary>
        /// Indexes the 2x2x3x3 table as [stereo channel, bus stereo, left mode, right mode]. When
        /// the bus index is 1, the right index makes no difference, because each row of that half
        /// repeats one mode. With a mono bus, the stereo-channel index makes no difference either,
        /// because both halves hold the same entries. For example, (false, 1, 2, 0) gives
        /// Stereo_Matrix and (true, 0, 0, 1) gives MonoChannel_Aux_Group.
        /// </summary>
        public BusDisplayModes getBusModeLookup(bool StereoChFlag, int StereoBusFlag, int LeftBusMode, int RightBusMode)
        {
            // The bool becomes the first index: false picks the mono-channel half and true the
            // stereo-channel half.
            int stereoChIndex = 0;
            if (StereoChFlag)
                stereoChIndex = 1;
            else
                stereoChIndex = 0;
            // The remainders wrap larger inputs into range, so a bus flag of 3 acts as 1 and a
            // left mode of 4 acts as 1. In C# a negative operand gives a negative remainder, so a
            // negative argument yields an index below zero and the array access throws
            // IndexOutOfRangeException.
            return BusModeLookup[stereoChIndex, StereoBusFlag % 2, LeftBusMode % 3, RightBusMode % 3];
        }

        // Avoid Memory Allocation here.
        Point nn;

        /// <summary>
        /// Current display mode as last assigned through BusControlMode_Value; AdjustDisplayType
        /// and both name-positioning methods switch on it. It starts at dummy, the enum's zero
        /// value.
        /// </summary>
        private BusDisplayModes buscontrolmodevalue;

        /// <summary>
        /// Last positive right hot-tip offset written by the right gain setter. A gain at or below
        /// zero sets the gradient stop to 0 but leaves this value unchanged.
        /// </summary>
        private double local_hottipRight = 0;


        /// <summary>
        /// Anchor points of the balance wedge polygon: X 54 and 95 are its left and right edges, 41
        /// units apart, and Y 21 is the baseline that both edges start from.
        /// </summary>
        private const double Left_X = 54;
        private const double Left_Y = 21;
        private const double Right_X = 95;

        // Mono / Group / Group
        private const float LeftGroupNameTop = 10;
        /// <summary>
        /// Canvas Left and Top of the name boxes while the level meters are shown. Group names sit
        /// at Top 10, lower than aux and matrix names at Top 0, and every right-side name box
        /// starts at Left 59.
        /// </summary>
        private const float LeftGroupNameLeft = 0;
        private const float RightGroupNameTop = 10;
        private const float RightGroupNameLeft = 59;

        // Stereo / Group 
        private const float StereoGroupNameTop = 10;
        /// <summary>
        /// Single centred name for stereo-bus modes: group names start at Left 37, while aux and
        /// matrix names start at Left 30.
        /// </summary>
        private const float StereoGroupNameLeft = 37;

        // Mono / Aux / Aux
        private const float LeftAuxNameTop = 0;
        private const float LeftAuxNameLeft = 0;
        private const float RightAuxNameTop = 0;
        private const float RightAuxNameLeft = 59;

        // Stereo / Auix
        private const float StereoAuxNameTop = 0;
        private const float StereoAuxNameLeft = 30;

        // Mono / Matrix / Matrix
        private const float LeftMatrixNameTop = 0;
        private const float LeftMatrixNameLeft = 0;
        private const float RightMatrixNameTop = 0;
        private const float RightMatrixNameLeft = 59;

        //  Stereo / Matrix
        private const float StereoMatrixNameTop = 0;
        private const float StereoMatrixNameLeft = 30;

        // Right Aux Level for Aux/Aux and Aux/Group
        private const float RightAuxPositionTop = 27;
        /// <summary>
        /// Position of the right level bar in mono-bus aux and matrix layouts. The Left value 62 is
        /// also the left end of the pan bar travel computed in the BusAPan_Value setter.
        /// </summary>
        private const float RightAuxPositionLeft = 62;
        // Right Matix and Pan
        private const float RightMatrixPanPositionTop = 16;
        /// <summary>
        /// Pan-mode spot for the right level bar, where it is reshaped to 5 by 19; the matrix and
        /// aux variants hold the same coordinates.
        /// </summary>
        private const float RightMatrixPanPositionLeft = 84;
        // Right Aux Pan - No Level Display
        private const float RightAuxPanPositionTop = 16;
        private const float RightAuxPanPositionLeft = 84;

        // WIthOUT dboARRAY LIGHTS
        // Mono / Group / Group
        private const float OnlyName_LeftGroupNameTop = 0;
        /// <summary>
        /// Name positions used while the level meters are collapsed. They match the normal set
        /// except that the three group Tops move up from 10 to 0.
        /// </summary>
        private const float OnlyName_LeftGroupNameLeft = 0;
        private const float OnlyName_RightGroupNameTop = 0;
        private const float OnlyName_RightGroupNameLeft = 59;

        // Stereo / Group 
        private const float OnlyName_StereoGroupNameTop = 0;
        private const float OnlyName_StereoGroupNameLeft = 37;

        // Mono / Aux / Aux
        private const float OnlyName_LeftAuxNameTop = 0;
        private const float OnlyName_LeftAuxNameLeft = 0;
        private const float OnlyName_RightAuxNameTop = 0;
        private const float OnlyName_RightAuxNameLeft = 59;

        // Stereo / Auix
        private const float OnlyName_StereoAuxNameTop = 0;
        private const float OnlyName_StereoAuxNameLeft = 30;

        // Mono / Matrix / Matrix
        private const float OnlyName_LeftMatrixNameTop = 0;
        private const float OnlyName_LeftMatrixNameLeft = 0;
        private const float OnlyName_RightMatrixNameTop = 0;
        private const float OnlyName_RightMatrixNameLeft = 59;

        //  Stereo / Matrix
        private const float OnlyName_StereoMatrixNameTop = 0;
        private const float OnlyName_StereoMatrixNameLeft = 30;

        /// <summary>
        /// A Test method sets these to true when its side is shown only through the follow cutoff
        /// and to false when it hides that side; the on branch leaves them as they were. The mode
        /// setter clears both whenever the mode changes.
        /// </summary>
        private bool autoshowLeft = false;
        private bool autoshowRight = false;


        /// <summary>
        /// Builds the XAML tree, then hides each meter, name, pan and balance element, so nothing
        /// shows until a mode setup or a gain or on-flag change makes it visible. LeftBusNameBox
        /// and the Level_Displays container are not touched here.
        /// </summary>
        public BusControlSmall()
        {
            InitializeComponent();


            // These assignments must follow InitializeComponent, which creates the named elements
            // they reference.
            BusNameLeft.Visibility = Visibility.Hidden;
            RightBusName.Visibility = Visibility.Hidden;
            RightBusNameBox.Visibility = Visibility.Hidden;
            LeftZeroIdent.Visibility = Visibility.Hidden;
            LeftBusLevel.Visibility = Visibility.Hidden;
            dBScaleLeft.Visibility = Visibility.Hidden;
            LeftZeroScaleMarker.Visibility = Visibility.Hidden;
            RightBuslevel.Visibility = Visibility.Hidden;
            RightZeroIdent.Visibility = Visibility.Hidden;
            dBScaleRight.Visibility = Visibility.Hidden;
            PanLeftIdent.Visibility = Visibility.Hidden;
            PanRightIdent.Visibility = Visibility.Hidden;
            RightZeroScaleMarker.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            BusLevelPan.Visibility = Visibility.Hidden;
        }

        // Common
        public static readonly DependencyProperty BusAPanBarLeft_Property = DependencyProperty.Register("BusAPanBarLeft_Value", typeof(float), typeof(BusControlSmall));

        /// <summary>
        /// Left edge of the pan bar on the canvas. As with every wrapper in this class, the side
        /// effects sit in the CLR setter. WPF bindings, styles and animations write the dependency
        /// property without calling that setter, so the canvas moves only when code assigns this
        /// property.
        /// </summary>
        public float BusAPanBarLeft_Value
        {
            get { return (float)GetValue(BusAPanBarLeft_Property); }
            set
            {
                SetValue(BusAPanBarLeft_Property, value);
                busAPanBarLeft_Value = value;
                // Moves the bar at once; the pan and balance Test methods and the Stereo_Aux setup
                // reapply the stored value again later.
                Canvas.SetLeft(BusLevelPan, busAPanBarLeft_Value);
            }
        }
        /// <summary>
        /// Copy of the last assigned bar position, read by the pan and balance Test methods and by
        /// the Stereo_Aux setup.
        /// </summary>
        private float busAPanBarLeft_Value = (float)0.0;


        // Common
        public static readonly DependencyProperty BusStereoChannel_Property = DependencyProperty.Register("BusStereoChannel_Value", typeof(bool), typeof(BusControlSmall));
        /// <summary>
        /// Flags a stereo channel. A change reruns the table lookup and assigns the result to
        /// BusControlMode_Value, which redoes the layout only if the mode itself differs.
        /// </summary>
        public bool BusStereoChannel_Value
        {
            get { return (bool)GetValue(BusStereoChannel_Property); }
            set
            {
                SetValue(BusStereoChannel_Property, value);
                busStereoChannel_Value = value;
                // The saved copy starts false, so assigning false first does nothing, and
                // assigning the same value twice skips the lookup.
                if (!Saved_busStereoChannel.Equals(busStereoChannel_Value))
                {
                    // The bus stereo input comes from the private copy written by its own setter,
                    // while both mode inputs come through their property getters.
                    BusControlMode_Value = getBusModeLookup(BusStereoChannel_Value, busAStereo_Value, BusA_LeftMode_Value, BusA_RightMode_Value);
                    Saved_busStereoChannel = busStereoChannel_Value;
                }
            }
        }
        private bool busStereoChannel_Value = false;
        private bool Saved_busStereoChannel = false;

        // Common
        public static readonly DependencyProperty BusAPan_Property = DependencyProperty.Register("BusAPan_Value", typeof(float), typeof(BusControlSmall));

        /// <summary>
        /// Pan position, treated as ±45. Every assignment moves the pan bar and rebuilds the
        /// balance wedge, even when the value is unchanged. Neither step clamps, so a pan of 90
        /// puts the bar at 62 + 135 * 42 / 90 = 125.
        /// </summary>
        public float BusAPan_Value
        {
            get { return (float)GetValue(BusAPan_Property); }
            set
            {
                SetValue(BusAPan_Property, value);
                // The bar position set next maps -45..45 onto 62..104: pan 0 gives 62 + 45 * 42 /
                // 90 = 83, and pan 15 gives 62 + 60 * 42 / 90 = 90. Because the pan is a float,
                // the division does not truncate.
                busAPan_Value = value;

                // Left boundry = 62
                // Right boundry is = 104
                // Range +/- 45deg
                // Left Pan Pos + (Pan + 45) * Panrange / 90
                BusAPanBarLeft_Value = RightAuxPositionLeft + (busAPan_Value + 45) * 42 / 90;


                // The wedge is rebuilt on every call; without the clear, the new points would be
                // appended after the old ones.
                BalanceValue.Points.Clear();

                // A positive pan draws four points: the left edge drops to a larger Y and the
                // right edge rises to a smaller Y, crossing the baseline halfway between X 54 and
                // 95. Pan 45 gives (54,21), (54,30.45), (95,11.55), (95,21).
                if (busAPan_Value > 0)
                {
                    // Top Left
                    nn.X = Left_X;
                    nn.Y = Left_Y;
                    // Point is a value type, so Add stores a copy, and reusing nn for the next
                    // point leaves earlier entries unchanged.
                    BalanceValue.Points.Add(nn);

                    // Bottom Left
                    nn.X = Left_X;
                    // Each degree of pan moves a wedge corner 0.21 units off the baseline,
                    // reaching 9.45 at ±45.
                    nn.Y = Left_Y + (0.21 * Math.Abs(busAPan_Value));
                    BalanceValue.Points.Add(nn);


                    // Bottom Right
                    nn.X = Right_X;
                    nn.Y = Left_Y - (0.21 * Math.Abs(busAPan_Value));
                    BalanceValue.Points.Add(nn);


                    // Top Right
                    nn.X = Right_X;
                    nn.Y = Left_Y;
                    BalanceValue.Points.Add(nn);
                }
                else if (busAPan_Value < 0)
                {
                    // Top Left
                    nn.X = Left_X;
                    // A negative pan mirrors the positive case, with the left edge rising and the
                    // right edge falling; pan -20 puts the corners at Y 16.8 on the left and 25.2
                    // on the right.
                    nn.Y = Left_Y;
                    BalanceValue.Points.Add(nn);

                    // Bottom Left
                    nn.X = Left_X;
                    nn.Y = Left_Y - (0.21 * Math.Abs(busAPan_Value));
                    BalanceValue.Points.Add(nn);

                    // Bottom Right
                    nn.X = Right_X;
                    nn.Y = Left_Y + (0.21 * Math.Abs(busAPan_Value));
                    BalanceValue.Points.Add(nn);

                    // Top Right
                    nn.X = Right_X;
                    nn.Y = Left_Y;
                    BalanceValue.Points.Add(nn);
                }
                else
                {
                    // Top Left
                    nn.X = Left_X;
                    // Zero pan, and also NaN because it fails both comparisons, draws only the two
                    // baseline ends, giving a flat two-point outline.
                    nn.Y = Left_Y;
                    BalanceValue.Points.Add(nn);

                    // Top Right
                    nn.X = Right_X;
                    nn.Y = Left_Y;
                    BalanceValue.Points.Add(nn);
                }
            }
        }
        private float busAPan_Value = (float)0.0;


        // Common
        public static readonly DependencyProperty BusAStereo_Property = DependencyProperty.Register("BusAStereo_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Bus stereo flag, used modulo 2 as the second table index; a changed value reruns the
        /// lookup into BusControlMode_Value.
        /// </summary>
        public int BusAStereo_Value
        {
            get { return (int)GetValue(BusAStereo_Property); }

            set
            {
                SetValue(BusAStereo_Property, value);
                busAStereo_Value = value;
                // Saved_StereoMode starts at 55, so a first assignment of any other value, 0
                // included, always runs the lookup.
                if (!busAStereo_Value.Equals(Saved_StereoMode))
                {
                    BusControlMode_Value = getBusModeLookup(BusStereoChannel_Value,
                                                            busAStereo_Value,
                                                            BusA_LeftMode_Value,
                                                            BusA_RightMode_Value);
                    Saved_StereoMode = busAStereo_Value;
                }
            }
        }
        private int busAStereo_Value = 0;
        private int Saved_StereoMode = 55;

        // Common
        public static readonly DependencyProperty BusA_LeftGainLabel_Property = DependencyProperty.Register("BusA_LeftGainLabel_Value", typeof(float), typeof(BusControlSmall));

        /// <summary>
        /// Assigning this stores the value and changes nothing on screen.
        /// </summary>
        public float BusA_LeftGainLabel_Value
        {
            get { return (float)GetValue(BusA_LeftGainLabel_Property); }

            set
            {
                SetValue(BusA_LeftGainLabel_Property, value);
                busA_LeftGainLabel_Value = value;
            }
        }
        private float busA_LeftGainLabel_Value = (float)0.0;

        // Common
        public static readonly DependencyProperty BusA_LeftGain_Property = DependencyProperty.Register("BusA_LeftGain_Value", typeof(float), typeof(BusControlSmall));

        /// <summary>
        /// Left bus gain in dB. Each assignment resizes the left level bar, sets the left hot-tip
        /// gradient stop, and reruns the visibility tests for the current mode, since the follow
        /// cutoff checks read this gain.
        /// </summary>
        public float BusA_LeftGain_Value
        {
            get { return (float)GetValue(BusA_LeftGain_Property); }

            set
            {
                SetValue(BusA_LeftGain_Property, value);
                busA_LeftGain_Value = value;
                // The width maps -80..0 dB onto 0..40 and 0..10 dB onto 40..50: -20 gives 30, 0
                // gives 40 and 5 gives 45. Outside -80..10 the width keeps its previous value.
                if (busA_LeftGain_Value >= -80.0 && busA_LeftGain_Value <= 0.0)
                    LeftBusLevel.Width = (float)0.0 + ((float)40.0 * Math.Abs(((float)80.0 + busA_LeftGain_Value) / (float)80.0));
                else if (busA_LeftGain_Value > 0.0 && busA_LeftGain_Value <= 10.0)
                    LeftBusLevel.Width = (float)40.0 + ((float)10.0 * Math.Abs(((float)0.0 + busA_LeftGain_Value) / (float)10.0));

                // A positive gain moves the hot-tip stop to 0.05 * (gain + 1), so 3 dB gives 0.2
                // and 10 dB gives 0.55; zero or negative gain puts it at 0.
                if (busA_LeftGain_Value > 0)
                    hottipLeftlevel.Offset = 0.05* (busA_LeftGain_Value+1);
                else
                    hottipLeftlevel.Offset = 0;

                // Visibility is re-evaluated here so that an off side crossing the follow cutoff
                // appears or disappears without a mode change.
                AdjustDisplayType();
            }
        }
        /// <summary>
        /// Private copy of the last assigned gain; the getter and the Test methods read the
        /// dependency property instead, which is 0 until first set.
        /// </summary>
        private float busA_LeftGain_Value = autoshowdBs;

        /// <summary>
        /// Last left mode that ran a lookup, starting at PlaybackBusMode; an int whose cast equals
        /// the saved member skips the lookup, on the first assignment as on any other.
        /// </summary>
        private Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusModes SavedLeftBusMode =
                                 Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusModes.PlaybackBusMode;

        // Common
        public static readonly DependencyProperty BusA_LeftMode_Property = DependencyProperty.Register("BusA_LeftMode_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Left bus type as an int, compared after a cast to OutputChannelBusModes. A changed value
        /// reruns the table lookup with the current channel, bus stereo and right-mode inputs.
        /// </summary>
        public int BusA_LeftMode_Value
        {
            get { return (int)GetValue(BusA_LeftMode_Property); }

            set
            {
                SetValue(BusA_LeftMode_Property, value);
                busA_LeftMode_Value = value;
                if (!SavedLeftBusMode.Equals((StateVariableIDs.OutputChannelBusModes)busA_LeftMode_Value))
                {
                    BusControlMode_Value = getBusModeLookup(BusStereoChannel_Value,
                                                            busAStereo_Value,
                                                            BusA_LeftMode_Value,
                                                            BusA_RightMode_Value);
                    SavedLeftBusMode = (StateVariableIDs.OutputChannelBusModes)busA_LeftMode_Value;
                }
            }
        }
        private int busA_LeftMode_Value = 0;

        // Common
        public static readonly DependencyProperty BusA_LeftName_Property = DependencyProperty.Register("BusA_LeftName_Value", typeof(string), typeof(BusControlSmall));

        /// <summary>
        /// Left name text, only stored. Its dependency property has no metadata, so the getter
        /// returns null until assigned, not the empty string that the private copy starts with.
        /// </summary>
        public string BusA_LeftName_Value
        {
            get { return (string)GetValue(BusA_LeftName_Property); }

            set
            {
                SetValue(BusA_LeftName_Property, value);
                busA_LeftName_Value = value;
            }
        }
        private string busA_LeftName_Value = "";


        // Common
        public static readonly DependencyProperty BusA_LeftOn_Property = DependencyProperty.Register("BusA_LeftOn_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Left on flag: any value above 0 counts as on, and 0 or below as off. Besides the left
        /// Test methods, the right pan and balance tests also read this flag, so in stereo-bus
        /// modes it governs both halves.
        /// </summary>
        public int BusA_LeftOn_Value
        {
            get { return (int)GetValue(BusA_LeftOn_Property); }

            set
            {
                SetValue(BusA_LeftOn_Property, value);
                busA_LeftOn_Value = value;
                AdjustDisplayType();
            }
        }
        private int busA_LeftOn_Value = 0;

        // Common
        public static readonly DependencyProperty BusA_LeftPTG_Property = DependencyProperty.Register("BusA_LeftPTG_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Assigning this stores the value and changes nothing on screen.
        /// </summary>
        public int BusA_LeftPTG_Value
        {
            get { return (int)GetValue(BusA_LeftPTG_Property); }

            set
            {
                SetValue(BusA_LeftPTG_Property, value);
                busA_LeftPTG_Value = value;
            }
        }
        private int busA_LeftPTG_Value = 0;


        // Common
        public static readonly DependencyProperty BusA_LeftSource_Property = DependencyProperty.Register("BusA_LeftSource_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Stored only, like the PTG value.
        /// </summary>
        public int BusA_LeftSource_Value
        {
            get { return (int)GetValue(BusA_LeftSource_Property); }

            set
            {
                SetValue(BusA_LeftSource_Property, value);
                busA_LeftSource_Value = value;
            }
        }
        private int busA_LeftSource_Value = 0;

        // Common
        public static readonly DependencyProperty BusA_LeftVCACtrl_Property = DependencyProperty.Register("BusA_LeftVCACtrl_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Stored only, like the source value.
        /// </summary>
        public int BusA_LeftVCACtrl_Value
        {
            get { return (int)GetValue(BusA_LeftVCACtrl_Property); }

            set
            {
                SetValue(BusA_LeftVCACtrl_Property, value);
                busA_LeftVCACtrl_Value = value;
            }
        }
        private int busA_LeftVCACtrl_Value = 0;

        // Common
        public static readonly DependencyProperty BusA_RightGain_Property = DependencyProperty.Register("BusA_RightGain_Value", typeof(float), typeof(BusControlSmall));

        /// <summary>
        /// Right bus gain, handled like the left one: it resizes the right level bar, sets the
        /// right hot-tip stop and reruns the visibility tests. The pan and balance tests read the
        /// left gain, so this value affects visibility only for mono-bus aux and matrix right
        /// sides.
        /// </summary>
        public float BusA_RightGain_Value
        {
            get { return (float)GetValue(BusA_RightGain_Property); }

            set
            {
                SetValue(BusA_RightGain_Property, value);
                busA_RightGain_Value = value;
                // Same mapping as the left bar: -40 dB gives 20 and 8 dB gives 48. This width also
                // replaces the 5-unit width that the pan layouts give RightBuslevel.
                if (busA_RightGain_Value >= -80.0 && busA_RightGain_Value <= 0.0)
                    RightBuslevel.Width = (float)0.0 + ((float)40.0 * Math.Abs(((float)80.0 + busA_RightGain_Value) / (float)80.0));
                else if (busA_RightGain_Value > 0.0 && busA_RightGain_Value <= 10.0)
                    RightBuslevel.Width = (float)40.0 + ((float)10.0 * Math.Abs(((float)0.0 + busA_RightGain_Value) / (float)10.0));

                if (busA_RightGain_Value > 0)
                {
                    hottipRightLevel.Offset = 0.05 * (busA_RightGain_Value + 1);
                    local_hottipRight = hottipRightLevel.Offset;
                }
                else
                    hottipRightLevel.Offset = 0;


                AdjustDisplayType();
            }
        }
        private float busA_RightGain_Value = autoshowdBs;

        /// <summary>
        /// Right-side counterpart of SavedLeftBusMode, with the same PlaybackBusMode start and the
        /// same skip rule.
        /// </summary>
        private Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusModes SavedRightBusMode =
                                 Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusModes.PlaybackBusMode;

        // Common               
        public static readonly DependencyProperty BusA_RightMode_Property = DependencyProperty.Register("BusA_RightMode_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Right bus type; a changed value reruns the lookup. In the stereo-bus half every right
        /// index gives the same mode, so the mode setter then finds nothing new to lay out.
        /// </summary>
        public int BusA_RightMode_Value
        {
            get { return (int)GetValue(BusA_RightMode_Property); }

            set
            {
                SetValue(BusA_RightMode_Property, value);
                busA_RightMode_Value = value;
                if (!SavedRightBusMode.Equals((StateVariableIDs.OutputChannelBusModes)busA_RightMode_Value))
                {
                    BusControlMode_Value = getBusModeLookup(BusStereoChannel_Value,
                                                            busAStereo_Value,
                                                            BusA_LeftMode_Value,
                                                            BusA_RightMode_Value);
                    SavedRightBusMode = (StateVariableIDs.OutputChannelBusModes)busA_RightMode_Value;
                }
            }
        }
        private int busA_RightMode_Value = 0;

        public static readonly DependencyProperty BusA_RightName_Property = DependencyProperty.Register("BusA_RightName_Value", typeof(string), typeof(BusControlSmall));

        /// <summary>
        /// Right name text, only stored; its dependency property returns null until assigned.
        /// </summary>
        public string BusA_RightName_Value
        {
            get { return (string)GetValue(BusA_RightName_Property); }

            set
            {
                SetValue(BusA_RightName_Property, value);
                busA_RightName_Value = value;
            }
        }
        private string busA_RightName_Value = "";

        // Common
        public static readonly DependencyProperty BusA_RightOn_Property = DependencyProperty.Register("BusA_RightOn_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Right on flag, where a positive value means on. Only the mono-bus right tests (aux,
        /// matrix and group) read it; pan and balance sides follow the left flag.
        /// </summary>
        public int BusA_RightOn_Value
        {
            get { return (int)GetValue(BusA_RightOn_Property); }

            set
            {
                SetValue(BusA_RightOn_Property, value);
                busA_RightOn_Value = value;
                AdjustDisplayType();
            }
        }
        private int busA_RightOn_Value = 0;

        // Common
        public static readonly DependencyProperty BusA_RightSource_Property = DependencyProperty.Register("BusA_RightSource_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Assigning this stores the value and changes nothing on screen.
        /// </summary>
        public int BusA_RightSource_Value
        {
            get { return (int)GetValue(BusA_RightSource_Property); }

            set
            {
                SetValue(BusA_RightSource_Property, value);
                busA_RightSource_Value = value;
            }
        }
        private int busA_RightSource_Value = 0;

        // Common
        public static readonly DependencyProperty BusA_RightVCACtrl_Property = DependencyProperty.Register("BusA_RightVCACtrl_Value", typeof(int), typeof(BusControlSmall));

        /// <summary>
        /// Stored only, like the right source value.
        /// </summary>
        public int BusA_RightVCACtrl_Value
        {
            get { return (int)GetValue(BusA_RightVCACtrl_Property); }

            set
            {
                SetValue(BusA_RightVCACtrl_Property, value);
                busA_RightVCACtrl_Value = value;
            }
        }
        private int busA_RightVCACtrl_Value = 0;

        /// <summary>
        /// Reapplies visibility and opacity for the current mode by calling the left and right Test
        /// methods that the mode uses, without recolouring or moving anything. The left aux and
        /// matrix tests have identical bodies, as do the right aux and matrix tests, so a case that
        /// calls the aux test for a matrix side behaves the same as the mode's own setup.
        /// </summary>
        private void AdjustDisplayType()
        {
            // Check for Skip small display states
            switch (buscontrolmodevalue)
            {

                // Group sides show only a name, and their tests depend on the on flags alone,
                // never on gain.
                case BusDisplayModes.Mono_Group_Group:
                    Test_Left_GroupBus_HighLight();
                    Test_Right_GroupBus_HighLight();
                    break;
                // Stereo group has no right test, so its right side stays as SetRightPanGroup left
                // it.
                case BusDisplayModes.Stereo_Group:
                    Test_Left_GroupBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Aux_Aux:
                    Test_Left_AuxBus_HighLight();
                    Test_Right_AuxBus_HighLight();
                    break;
                case BusDisplayModes.Stereo_Aux:
                    Test_Left_AuxBus_HighLight();
                    Test_Right_PanAuxBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Aux_Group:
                    Test_Left_AuxBus_HighLight();
                    Test_Right_GroupBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Group_Aux:
                    Test_Left_GroupBus_HighLight();
                    Test_Right_AuxBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Matrix_Matrix:
                    Test_Left_MatrixBus_HighLight();
                    Test_Right_MatrixBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Matrix_Aux:
                    Test_Left_MatrixBus_HighLight();
                    Test_Right_AuxBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Matrix_Group:
                    // Uses the left aux test for a matrix left side; because the bodies are
                    // identical, the outcome equals the matrix test.
                    Test_Left_AuxBus_HighLight();
                    Test_Right_GroupBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Aux_Matrix:
                    // The right aux test stands in for the matrix one here and in the next case,
                    // with the same result.
                    Test_Left_AuxBus_HighLight();
                    Test_Right_AuxBus_HighLight();
                    break;
                case BusDisplayModes.MonoChannel_Group_Matrix:
                    Test_Left_GroupBus_HighLight();
                    Test_Right_AuxBus_HighLight();
                    break;
                case BusDisplayModes.Stereo_Matrix:
                    // Uses the left aux test on a matrix side again; the right pan test, like all
                    // pan and balance tests, reads the left on flag and left gain.
                    Test_Left_AuxBus_HighLight();
                    Test_Right_PanMatrixBus_HighLight();
                    break;
                case BusDisplayModes.StereoCh_Stereo_Aux:
                    Test_Left_AuxBus_HighLight();
                    Test_Right_BalanceAuxBus_HighLight();
                    break;
                case BusDisplayModes.StereoCh_Stereo_Group:
                    // A stereo channel on a stereo group bus checks only the left side.
                    Test_Left_GroupBus_HighLight();
                    break;
                case BusDisplayModes.StereoCh_Stereo_Matrix:
                    Test_Left_MatrixBus_HighLight();
                    Test_Right_BalanceMatrixBus_HighLight();
                    break;
                default:
                    // Reached by dummy, including before any mode is set, so gain and on-flag
                    // changes on a fresh control show or hide the left and right aux elements.
                    Test_Left_AuxBus_HighLight();
                    Test_Right_AuxBus_HighLight();
                    
                    break;
            }
        }

        /// <summary>
        /// Mode whose setup ran last. Starting at dummy, which the lookup never returns, makes the
        /// first real mode run its setup.
        /// </summary>
        private BusDisplayModes SaveBusMode = BusDisplayModes.dummy;

        // Common adjusts relationship and configuration   
        // BusModeLookup[stereoCh, stereoBus, LeftOutputChannelMode, RightOutputChannelMode]
        public static readonly DependencyProperty BusControlMode_Property = DependencyProperty.Register("BusControlMode_Value", typeof(BusDisplayModes), typeof(BusControlSmall));
        /// <summary>
        /// Current display mode, normally assigned by the lookup in the stereo and mode setters.
        /// The field is updated before the setup runs because setups that reassign a gain reach
        /// AdjustDisplayType, which switches on that field.
        /// </summary>
        public BusDisplayModes BusControlMode_Value
        {
            get { return (BusDisplayModes)GetValue(BusControlMode_Property); }

            set
            {
                SetValue(BusControlMode_Property, value);
                // A different mode clears both follow flags, since they describe the sides of the
                // previous layout.
                if (buscontrolmodevalue != value ) // reset when new objeect
                {
                    autoshowLeft = false;
                    autoshowRight = false;
                }
                buscontrolmodevalue = value;
                // Setup is skipped when the new mode equals the last one set up. Dummy has no
                // case, so assigning it leaves SaveBusMode unchanged. Assigning the earlier mode
                // after that is skipped too, and the earlier layout stays.
                if (!buscontrolmodevalue.Equals(SaveBusMode))   // only if needed       
                {
                    // Check for Skip small display states
                    switch (buscontrolmodevalue)
                    {

                        // Each case runs the same three steps: the mode's Process routine hides,
                        // colours and tests; the names are placed for the current
                        // EnableLevelDisplay_Value; and the mode is recorded so that equal
                        // assignments are filtered.
                        case BusDisplayModes.Mono_Group_Group:
                            ProcessBusMode_Mono_Group_Group();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.Stereo_Group:
                            ProcessBusMode_Stereo_Group();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Aux_Aux:
                            ProcessBusMode_MonoChannel_Aux_Aux();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.Stereo_Aux:
                            ProcessBusMode_Stereo_Aux();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Aux_Group:
                            ProcessBusMode_MonoChannel_Aux_Group();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Group_Aux:
                            ProcessBusMode_MonoChannel_Group_Aux();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Matrix_Matrix:
                            ProcessBusMode_MonoChannel_Matrix_Matrix();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Matrix_Aux:
                            ProcessBusMode_MonoChannel_Matrix_Aux();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Matrix_Group:
                            ProcessBusMode_MonoChannel_Matrix_Group();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Aux_Matrix:
                            ProcessBusMode_MonoChannel_Aux_Matrix();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.MonoChannel_Group_Matrix:
                            ProcessBusMode_MonoChannel_Group_Matrix();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.Stereo_Matrix:
                            ProcessBusMode_Stereo_Matrix();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.StereoCh_Stereo_Aux:
                            Process_StereoCh_BusMode_Stereo_Aux();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.StereoCh_Stereo_Group:
                            Process_StereoCh_BusMode_Stereo_Group();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                        case BusDisplayModes.StereoCh_Stereo_Matrix:
                            Process_StereoCh_BusMode_Stereo_Matrix();
                            setup_Name_Positions();
                            SaveBusMode = buscontrolmodevalue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Places the name boxes for the current mode while the level meters are shown. For
        /// mono-bus aux or matrix right sides and for the pan and balance modes, it also moves and
        /// sizes RightBuslevel; group sides leave the bar where it was.
        /// </summary>
        private void set_EnableLevelDisplay_Name_Normal()
        {
            switch (buscontrolmodevalue)
            {

                case BusDisplayModes.Mono_Group_Group:
                    // when enable Level left and right
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftGroupNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightGroupNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightGroupNameTop);

                    break;
                case BusDisplayModes.Stereo_Group:
                    // Centred text
                    Canvas.SetLeft(LeftBusNameBox, StereoGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, StereoGroupNameTop);

                    break;
                case BusDisplayModes.MonoChannel_Aux_Aux:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftAuxNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftAuxNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightAuxNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightAuxNameTop);

                    // Mono-bus aux right side: the bar moves to (62, 27) and gets height 8. Its
                    // width is not reset here, so after a pan layout it stays 5 until a right gain
                    // within -80..10 recomputes it.
                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    RightBuslevel.Height = 8;

                    break;
                case BusDisplayModes.Stereo_Aux:
                    // Centred text
                    Canvas.SetTop(LeftBusNameBox, StereoAuxNameTop);
                    Canvas.SetLeft(LeftBusNameBox, StereoAuxNameLeft);

                    // Right Bus Level postion change
                    Canvas.SetTop(RightBuslevel, RightAuxPanPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPanPositionLeft);
                    // Pan layouts turn the right bar into a 5 by 19 strip at (84, 16), which lasts
                    // until the next in-range right gain assignment recomputes the width.
                    RightBuslevel.Width = 5;
                    RightBuslevel.Height = 19;
                    break;

                // Aux left with group right: only the name boxes move, and RightBuslevel keeps its
                // previous place and size.
                case BusDisplayModes.MonoChannel_Aux_Group:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftAuxNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftAuxNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightGroupNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightGroupNameTop);
                    break;
                case BusDisplayModes.MonoChannel_Group_Aux:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftGroupNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightAuxNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightAuxNameTop);

                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    RightBuslevel.Height = 8;
                    break;

                case BusDisplayModes.MonoChannel_Matrix_Matrix:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftMatrixNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftMatrixNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightMatrixNameTop);

                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    RightBuslevel.Height = 8;
                    break;

                case BusDisplayModes.MonoChannel_Matrix_Aux:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftMatrixNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftMatrixNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightMatrixNameTop);

                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    RightBuslevel.Height = 8;
                    break;

                case BusDisplayModes.MonoChannel_Matrix_Group:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftMatrixNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftMatrixNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightGroupNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightGroupNameTop);
                    break;

                case BusDisplayModes.MonoChannel_Aux_Matrix:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftAuxNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftAuxNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightMatrixNameTop);

                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    RightBuslevel.Height = 8;
                    break;

                case BusDisplayModes.MonoChannel_Group_Matrix:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftGroupNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightMatrixNameTop);

                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    RightBuslevel.Height = 8;
                    break;

                case BusDisplayModes.Stereo_Matrix:

                    // Centred text
                    Canvas.SetTop(LeftBusNameBox, StereoMatrixNameTop);
                    Canvas.SetLeft(LeftBusNameBox, StereoMatrixNameLeft);

                    // The aux position set here is replaced at once by the pan position below, so
                    // the bar ends at (84, 16).
                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);

                    // Right Bus Level postion change
                    Canvas.SetTop(RightBuslevel, RightMatrixPanPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightMatrixPanPositionLeft);
                    RightBuslevel.Width = 5;
                    RightBuslevel.Height = 19;
                    break;

                case BusDisplayModes.StereoCh_Stereo_Aux:

                    // Centred text
                    Canvas.SetTop(LeftBusNameBox, StereoAuxNameTop);
                    Canvas.SetLeft(LeftBusNameBox, StereoAuxNameLeft);

                    // Right Bus Level postion change
                    Canvas.SetTop(RightBuslevel, RightAuxPanPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPanPositionLeft);
                    RightBuslevel.Width = 5;
                    RightBuslevel.Height = 19;
                    break;

                case BusDisplayModes.StereoCh_Stereo_Group:

                    // Centred text
                    Canvas.SetLeft(LeftBusNameBox, StereoGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, StereoGroupNameTop);


                    break;
                case BusDisplayModes.StereoCh_Stereo_Matrix:

                    // Centred text
                    Canvas.SetTop(LeftBusNameBox, StereoMatrixNameTop);
                    Canvas.SetLeft(LeftBusNameBox, StereoMatrixNameLeft);

                    // Right Bus Level postion change
                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    // As in Stereo_Matrix, the second pair of position calls wins.
                    Canvas.SetTop(RightBuslevel, RightMatrixPanPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightMatrixPanPositionLeft);
                    RightBuslevel.Width = 5;
                    RightBuslevel.Height = 19;
                    break;

                // Reached only by dummy: places the names and the right bar as for mono aux on
                // both sides.
                default:


                    // when enable Level left and right
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, LeftAuxNameLeft);
                    Canvas.SetTop(LeftBusNameBox, LeftAuxNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, RightAuxNameLeft);
                    Canvas.SetTop(RightBusNameBox, RightAuxNameTop);

                    Canvas.SetTop(RightBuslevel, RightAuxPositionTop);
                    Canvas.SetLeft(RightBuslevel, RightAuxPositionLeft);
                    RightBuslevel.Height = 8;
                    break;
            }
        }

        /// <summary>
        /// Places the name boxes from the OnlyName positions while the level meters are collapsed,
        /// leaving RightBuslevel alone. The three StereoCh modes and dummy have no case, so their
        /// name boxes stay wherever they were last placed.
        /// </summary>
        private void set_EnableLevelDisplay_Name_Colapsed()
        {
            switch (buscontrolmodevalue)
            {
                case BusDisplayModes.Mono_Group_Group:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftGroupNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightGroupNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightGroupNameTop);
                    break;
                case BusDisplayModes.Stereo_Group:
                    // Centred text
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_StereoGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_StereoGroupNameTop);
                    break;
                case BusDisplayModes.MonoChannel_Aux_Aux:

                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftAuxNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftAuxNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightAuxNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightAuxNameTop);


                    break;
                case BusDisplayModes.Stereo_Aux:
                    // Centred text
                    Canvas.SetTop(LeftBusNameBox, OnlyName_StereoAuxNameTop);
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_StereoAuxNameLeft);
                    break;

                case BusDisplayModes.MonoChannel_Aux_Group:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftAuxNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftAuxNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightGroupNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightGroupNameTop);
                    break;
                case BusDisplayModes.MonoChannel_Group_Aux:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftGroupNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightAuxNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightAuxNameTop);
                    break;

                case BusDisplayModes.MonoChannel_Matrix_Matrix:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftMatrixNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftMatrixNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightMatrixNameTop);
                    break;

                case BusDisplayModes.MonoChannel_Matrix_Aux:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftMatrixNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftMatrixNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightMatrixNameTop);
                    break;

                case BusDisplayModes.MonoChannel_Matrix_Group:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftMatrixNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftMatrixNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightGroupNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightGroupNameTop);

                    break;

                case BusDisplayModes.MonoChannel_Aux_Matrix:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftAuxNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftAuxNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightMatrixNameTop);

                    break;

                case BusDisplayModes.MonoChannel_Group_Matrix:
                    // Left Name Box
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_LeftGroupNameLeft);
                    Canvas.SetTop(LeftBusNameBox, OnlyName_LeftGroupNameTop);

                    // Right Name Box
                    Canvas.SetLeft(RightBusNameBox, OnlyName_RightMatrixNameLeft);
                    Canvas.SetTop(RightBusNameBox, OnlyName_RightMatrixNameTop);
                    break;

                case BusDisplayModes.Stereo_Matrix:
                    // Centred text
                    Canvas.SetTop(LeftBusNameBox, OnlyName_StereoMatrixNameTop);
                    Canvas.SetLeft(LeftBusNameBox, OnlyName_StereoMatrixNameLeft);
                    break;


            }
        }

        /// <summary>
        /// Whether the level meters are shown; the metadata default is true, so the getter returns
        /// true until something assigns false.
        /// </summary>
        public static readonly DependencyProperty EnableLevelDisplay_Property = DependencyProperty.Register("EnableLevelDisplay_Value"
                                              , typeof(bool), typeof(BusControlSmall), new UIPropertyMetadata(true));
        public bool EnableLevelDisplay_Value
        {
            get
            {
                return ((bool)GetValue(EnableLevelDisplay_Property));
            }
            set
            {
                SetValue(EnableLevelDisplay_Property, value);
                // Only a code assignment reaches this branch; it toggles the Level_Displays
                // container and places the names again for the current mode.
                if (value) // default already set
                {
                    Level_Displays.Visibility = Visibility.Visible;
                    set_EnableLevelDisplay_Name_Normal();
                }
                else
                {
                    // Collapsed, unlike Hidden, also gives up the container's layout space.
                    Level_Displays.Visibility = Visibility.Collapsed;
                    set_EnableLevelDisplay_Name_Colapsed();
                }
            }
        }

        /// <summary>
        /// Chooses between the two name layouts by reading the property getter, so a value set
        /// through a binding is still used when the mode changes.
        /// </summary>
        private void setup_Name_Positions()

        {
            if (EnableLevelDisplay_Value)
            {
                set_EnableLevelDisplay_Name_Normal();
            }
            else
            {
                set_EnableLevelDisplay_Name_Colapsed();
            }
        }

        /// <summary>
        /// Opacity for a side whose on flag is positive.
        /// </summary>
        private float FullOnDisplay = 1;

        // Turn on Colour is Auxes is ON
        private void Test_Left_AuxBus_HighLight()
        {
            // Left aux side: when on, the scale, bar, name and zero markers show at full opacity.
            // When off but above the follow cutoff, they show at SemiOnDisplay and autoshowLeft is
            // set; otherwise they hide and the flag clears. The comparison is strict, so a gain
            // equal to the cutoff hides the side.
            if (BusA_LeftOn_Value > 0)
            {
                dBScaleLeft.Opacity = FullOnDisplay;
                LeftBusLevel.Opacity = FullOnDisplay;
                BusNameLeft.Opacity = FullOnDisplay;
                LeftZeroIdent.Opacity = FullOnDisplay;
                LeftZeroScaleMarker.Opacity = FullOnDisplay;

                dBScaleLeft.Visibility = Visibility.Visible;
                LeftBusLevel.Visibility = Visibility.Visible;
                BusNameLeft.Visibility = Visibility.Visible;
                LeftZeroIdent.Visibility = Visibility.Visible;
                LeftZeroScaleMarker.Visibility = Visibility.Visible;
           }
            else
            {
                //if set to Follow and is on, Auto show until level is no longer above cutoff -50dB
                if (BusA_LeftGain_Value > autoshowdBs)
                {
                    // The gain comes from the dependency property, which reads 0 before any gain
                    // assignment, so a fresh control compares 0 against the cutoff.
                    dBScaleLeft.Visibility = Visibility.Visible;
                    LeftBusLevel.Visibility = Visibility.Visible;
                    BusNameLeft.Visibility = Visibility.Visible;
                    LeftZeroIdent.Visibility = Visibility.Visible;
                    LeftZeroScaleMarker.Visibility = Visibility.Visible;

                    dBScaleLeft.Opacity = SemiOnDisplay;
                    LeftBusLevel.Opacity = SemiOnDisplay;
                    BusNameLeft.Opacity = SemiOnDisplay;
                    LeftZeroIdent.Opacity = SemiOnDisplay;
                    LeftZeroScaleMarker.Opacity = SemiOnDisplay;
                    autoshowLeft = true;
                }
                else
                {
                    dBScaleLeft.Visibility = Visibility.Hidden;
                    LeftBusLevel.Visibility = Visibility.Hidden;
                    BusNameLeft.Visibility = Visibility.Hidden;
                    LeftZeroIdent.Visibility = Visibility.Hidden;
                    LeftZeroScaleMarker.Visibility = Visibility.Hidden;
                    autoshowLeft = false;
                }
            }
        }

        // Turn on Colour is Matrix is ON
        private void Test_Left_MatrixBus_HighLight()
        {
            // Same body as the left aux test; a matrix side looks different only through the
            // colours that SetLeftMatrix applies.
            if (BusA_LeftOn_Value > 0)
            {
                dBScaleLeft.Opacity = FullOnDisplay;
                LeftBusLevel.Opacity = FullOnDisplay;
                BusNameLeft.Opacity = FullOnDisplay;
                LeftZeroIdent.Opacity = FullOnDisplay;
                LeftZeroScaleMarker.Opacity = FullOnDisplay;

                dBScaleLeft.Visibility = Visibility.Visible;
                LeftBusLevel.Visibility = Visibility.Visible;
                BusNameLeft.Visibility = Visibility.Visible;
                LeftZeroIdent.Visibility = Visibility.Visible;
                LeftZeroScaleMarker.Visibility = Visibility.Visible;

            }
            else
            {
                //if set to Follow and is on, Auto show until level is no longer above -50dB.
                if (BusA_LeftGain_Value > autoshowdBs)
                {
                    dBScaleLeft.Visibility = Visibility.Visible;
                    LeftBusLevel.Visibility = Visibility.Visible;
                    BusNameLeft.Visibility = Visibility.Visible;
                    LeftZeroIdent.Visibility = Visibility.Visible;
                    LeftZeroScaleMarker.Visibility = Visibility.Visible;

                    dBScaleLeft.Opacity = SemiOnDisplay;
                    LeftBusLevel.Opacity = SemiOnDisplay;
                    BusNameLeft.Opacity = SemiOnDisplay;
                    LeftZeroIdent.Opacity = SemiOnDisplay;
                    LeftZeroScaleMarker.Opacity = SemiOnDisplay;
                    autoshowLeft = true;
                }
                else
                {
                    dBScaleLeft.Visibility = Visibility.Hidden;
                    LeftBusLevel.Visibility = Visibility.Hidden;
                    BusNameLeft.Visibility = Visibility.Hidden;
                    LeftZeroIdent.Visibility = Visibility.Hidden;
                    LeftZeroScaleMarker.Visibility = Visibility.Hidden;
                    autoshowLeft = false;
                }
            }
        }

        // Turn on Colour is Auxes
        private void Test_Right_AuxBus_HighLight()
        {

            // Right aux side, driven by the right on flag and the right gain. Unlike the left
            // test, it also shows or hides RightBusNameBox, whose opacity it leaves unchanged.
            if (BusA_RightOn_Value > 0)
            {
                dBScaleRight.Opacity = FullOnDisplay;
                RightBuslevel.Opacity = FullOnDisplay;
                RightBusName.Opacity = FullOnDisplay;
                RightBusName.Opacity = FullOnDisplay;
                RightZeroIdent.Opacity = FullOnDisplay;
                RightZeroScaleMarker.Opacity = FullOnDisplay;

                dBScaleRight.Visibility = Visibility.Visible;
                RightBuslevel.Visibility = Visibility.Visible;
                RightBusName.Visibility = Visibility.Visible;
                RightBusNameBox.Visibility = Visibility.Visible;
                RightZeroIdent.Visibility = Visibility.Visible;
                RightZeroScaleMarker.Visibility = Visibility.Visible;
            }
            else
            {
                //if key led by Follow and is on, Auto show until level is no longer equal to -50dB.
                if (BusA_RightGain_Value > autoshowdBs)
                {
                    dBScaleRight.Visibility = Visibility.Visible;
                    RightBuslevel.Visibility = Visibility.Visible;
                    RightBusName.Visibility = Visibility.Visible;
                    RightBusNameBox.Visibility = Visibility.Visible;
                    RightZeroIdent.Visibility = Visibility.Visible;
                    RightZeroScaleMarker.Visibility = Visibility.Visible;

                    dBScaleRight.Opacity = SemiOnDisplay;
                    RightBuslevel.Opacity = SemiOnDisplay;
                    RightBusName.Opacity = SemiOnDisplay;
                    RightBusName.Opacity = SemiOnDisplay;
                    RightZeroIdent.Opacity = SemiOnDisplay;
                    RightZeroScaleMarker.Opacity = SemiOnDisplay;
                    autoshowRight = true;
                }
                else
                {
                    dBScaleRight.Visibility = Visibility.Hidden;
                    RightBuslevel.Visibility = Visibility.Hidden;
                    RightBusName.Visibility = Visibility.Hidden;
                    RightBusNameBox.Visibility = Visibility.Hidden;
                    RightZeroIdent.Visibility = Visibility.Hidden;
                    RightZeroScaleMarker.Visibility = Visibility.Hidden;
                    autoshowRight = false;
                }
            }
        }

        // Turn on Colour is Matrix
        private void Test_Right_MatrixBus_HighLight()
        {
            // Same body as the right aux test; SetRightMatrix supplies the yellow name and gold
            // hot tip.
            if (BusA_RightOn_Value > 0)
            {
                dBScaleRight.Opacity = FullOnDisplay;
                RightBuslevel.Opacity = FullOnDisplay;
                RightBusName.Opacity = FullOnDisplay;
                RightBusName.Opacity = FullOnDisplay;
                RightZeroIdent.Opacity = FullOnDisplay;
                RightZeroScaleMarker.Opacity = FullOnDisplay;

                dBScaleRight.Visibility = Visibility.Visible;
                RightBuslevel.Visibility = Visibility.Visible;
                RightBusName.Visibility = Visibility.Visible;
                RightBusNameBox.Visibility = Visibility.Visible;
                RightZeroIdent.Visibility = Visibility.Visible;
                RightZeroScaleMarker.Visibility = Visibility.Visible;
            }
            else
            {

                //if key led by Follow and is on, Auto show until level is no longer equal to -50dB.
                if (BusA_RightGain_Value > autoshowdBs)
                {
                    dBScaleRight.Visibility = Visibility.Visible;
                    RightBuslevel.Visibility = Visibility.Visible;
                    RightBusName.Visibility = Visibility.Visible;
                    RightBusNameBox.Visibility = Visibility.Visible;
                    RightZeroIdent.Visibility = Visibility.Visible;
                    RightZeroScaleMarker.Visibility = Visibility.Visible;

                    dBScaleRight.Opacity = SemiOnDisplay;
                    RightBuslevel.Opacity = SemiOnDisplay;
                    RightBusName.Opacity = SemiOnDisplay;
                    RightBusName.Opacity = SemiOnDisplay;
                    RightZeroIdent.Opacity = SemiOnDisplay;
                    RightZeroScaleMarker.Opacity = SemiOnDisplay;
                    autoshowRight = true;
                }
                else
                {
                    dBScaleRight.Visibility = Visibility.Hidden;
                    RightBuslevel.Visibility = Visibility.Hidden;
                    RightBusName.Visibility = Visibility.Hidden;
                    RightBusNameBox.Visibility = Visibility.Hidden;
                    RightZeroIdent.Visibility = Visibility.Hidden;
                    RightZeroScaleMarker.Visibility = Visibility.Hidden;
                    autoshowRight = false;
                }
            }
        }

        // Turn on Colour is Matrix
        private void Test_Right_PanMatrixBus_HighLight()
        {
            // Pan side of a mono channel on a stereo bus: first the pan bar goes back to the
            // stored position, then the left on flag and the left gain decide visibility.
            Canvas.SetLeft(BusLevelPan, busAPanBarLeft_Value);
            if (BusA_LeftOn_Value > 0)
            {
                BusLevelPan.Opacity = FullOnDisplay;
                PanLeftIdent.Opacity = FullOnDisplay;
                PanRightIdent.Opacity = FullOnDisplay;
                // The on branch sets the right scale's opacity but not its visibility, so the
                // scale shows only if an earlier step left it visible.
                dBScaleRight.Opacity = FullOnDisplay;

                PanLeftIdent.Visibility = Visibility.Visible;
                PanRightIdent.Visibility = Visibility.Visible;
                BusLevelPan.Visibility = Visibility.Visible;
            }
            else
            {
                //if key led by Follow and is on, Auto show until level is no longer equal to -50dB.
                if (BusA_LeftGain_Value > autoshowdBs)
                {
                    // Above the cutoff, the scale, pan bar and pan markers become visible at
                    // SemiOnDisplay.
                    dBScaleRight.Visibility = Visibility.Visible;
                    BusLevelPan.Visibility = Visibility.Visible;

                    dBScaleRight.Opacity = SemiOnDisplay;
                    BusLevelPan.Opacity = SemiOnDisplay;
                    dBScaleRight.Opacity = SemiOnDisplay;
                    PanLeftIdent.Opacity = SemiOnDisplay;
                    PanRightIdent.Opacity = SemiOnDisplay;

                    PanLeftIdent.Visibility = Visibility.Visible;
                    PanRightIdent.Visibility = Visibility.Visible;
                    autoshowRight = true;

                }
                else
                {
                    dBScaleRight.Visibility = Visibility.Hidden;
                    BusLevelPan.Visibility = Visibility.Hidden;
                    PanLeftIdent.Visibility = Visibility.Hidden;
                    PanRightIdent.Visibility = Visibility.Hidden;
                    autoshowRight = false;
                }
            }
        }

        // Turn on Colour is Matrix
        private void Test_Right_BalanceMatrixBus_HighLight()
        {
            // Balance side of a stereo channel on a matrix bus: driven by the left on flag and
            // left gain, it shows the wedge and pan markers. The pan bar is moved too, but this
            // method never makes it visible.
            Canvas.SetLeft(BusLevelPan, busAPanBarLeft_Value);
            if (BusA_LeftOn_Value > 0)
            {
                BalanceValue.Opacity = FullOnDisplay;
                PanLeftIdent.Opacity = FullOnDisplay;
                PanRightIdent.Opacity = FullOnDisplay;

                PanLeftIdent.Visibility = Visibility.Visible;
                PanRightIdent.Visibility = Visibility.Visible;
                BalanceValue.Visibility = Visibility.Visible;
            }
            else
            {
                //if key led by Follow and is on, Auto show until level is no longer equal to -50dB.
                if (BusA_LeftGain_Value > autoshowdBs)
                {
                    BalanceValue.Opacity = SemiOnDisplay;
                    PanLeftIdent.Opacity = SemiOnDisplay;
                    PanRightIdent.Opacity = SemiOnDisplay;

                    PanLeftIdent.Visibility = Visibility.Visible;
                    PanRightIdent.Visibility = Visibility.Visible;
                    BalanceValue.Visibility = Visibility.Visible;
                    autoshowRight = true;

                }
                else
                {
                    // Below the cutoff this also hides the pan bar, which the aux balance test
                    // does not do.
                    BalanceValue.Visibility = Visibility.Hidden;
                    BusLevelPan.Visibility = Visibility.Hidden;
                    PanLeftIdent.Visibility = Visibility.Hidden;
                    PanRightIdent.Visibility = Visibility.Hidden;
                    autoshowRight = false;
                }
            }
        }
        // Turn on Colour is Auxes
        private void Test_Right_PanAuxBus_HighLight()
        {

            // Same body as the pan matrix test; the differences in colour come from
            // SetRightPanAux.
            Canvas.SetLeft(BusLevelPan, busAPanBarLeft_Value);
            if (BusA_LeftOn_Value > 0)
            {
                BusLevelPan.Opacity = FullOnDisplay;
                PanLeftIdent.Opacity = FullOnDisplay;
                PanRightIdent.Opacity = FullOnDisplay;
                dBScaleRight.Opacity = FullOnDisplay;

                PanLeftIdent.Visibility = Visibility.Visible;
                PanRightIdent.Visibility = Visibility.Visible;
                BusLevelPan.Visibility = Visibility.Visible;
            }
            else
            {
                //if key led by Follow and is on, Auto show until level is no longer equal to -50dB.
                if (BusA_LeftGain_Value > autoshowdBs)
                {
                    dBScaleRight.Visibility = Visibility.Visible;
                    BusLevelPan.Visibility = Visibility.Visible;

                    dBScaleRight.Opacity = SemiOnDisplay;
                    BusLevelPan.Opacity = SemiOnDisplay;
                    dBScaleRight.Opacity = SemiOnDisplay;
                    PanLeftIdent.Opacity = SemiOnDisplay;
                    PanRightIdent.Opacity = SemiOnDisplay;

                    PanLeftIdent.Visibility = Visibility.Visible;
                    PanRightIdent.Visibility = Visibility.Visible;
                    autoshowRight = true;

                }
                else
                {
                    dBScaleRight.Visibility = Visibility.Hidden;
                    BusLevelPan.Visibility = Visibility.Hidden;
                    PanLeftIdent.Visibility = Visibility.Hidden;
                    PanRightIdent.Visibility = Visibility.Hidden;
                    autoshowRight = false;
                }
            }
        }

        // Turn on Colour is Auxes
        private void Test_Right_BalanceAuxBus_HighLight()
        {

            // Balance side for an aux bus, matching the matrix balance test except that its hidden
            // branch leaves the pan bar alone.
            Canvas.SetLeft(BusLevelPan, busAPanBarLeft_Value);
            if (BusA_LeftOn_Value > 0)
            {
                PanLeftIdent.Visibility = Visibility.Visible;
                PanRightIdent.Visibility = Visibility.Visible;
                BalanceValue.Visibility = Visibility.Visible;
                BalanceValue.Opacity = FullOnDisplay;
                PanLeftIdent.Opacity = FullOnDisplay;
                PanRightIdent.Opacity = FullOnDisplay;

            }
            else
            {
                //if key led by Follow and is on, Auto show until level is no longer equal to -50dB.
                if (BusA_LeftGain_Value > autoshowdBs)
                {
                    BalanceValue.Visibility = Visibility.Visible;
                    PanLeftIdent.Visibility = Visibility.Visible;
                    PanRightIdent.Visibility = Visibility.Visible;

                    BalanceValue.Opacity = SemiOnDisplay;
                    PanLeftIdent.Opacity = SemiOnDisplay;
                    PanRightIdent.Opacity = SemiOnDisplay;
                    autoshowRight = true;

                }
                else
                {
                    BalanceValue.Visibility = Visibility.Hidden;
                    PanLeftIdent.Visibility = Visibility.Hidden;
                    PanRightIdent.Visibility = Visibility.Hidden;
                    autoshowRight = false;
                }
            }
        }
        // Turn on Colour is Group
        private void Test_Left_GroupBus_HighLight()
        {



            // Left group side: when on, the name shows at full opacity and the level bar stays
            // hidden; when off, the name, bar and scale hide. Gain is never checked, so a group
            // side has no follow display.
            if (BusA_LeftOn_Value > 0)
            {
                LeftBusLevel.Visibility = Visibility.Hidden;
                BusNameLeft.Visibility = Visibility.Visible;
                dBScaleLeft.Opacity = FullOnDisplay;
                LeftBusLevel.Opacity = FullOnDisplay;
                BusNameLeft.Opacity = FullOnDisplay;


            }
            else
            {
                dBScaleLeft.Visibility = Visibility.Hidden;
                LeftBusLevel.Visibility = Visibility.Hidden;
                BusNameLeft.Visibility = Visibility.Hidden;

            }
        }

        // Turn on Colour is Group
        private void Test_Right_GroupBus_HighLight()
        {

            // Right group side: when on, the name and its box show; when off, both hide. The
            // zero-marker opacities are also set, while their visibility stays as SetRightGroup
            // left it.
            if (BusA_RightOn_Value > 0)
            {
                RightBusName.Opacity = FullOnDisplay;
                RightZeroScaleMarker.Opacity = FullOnDisplay;
                RightZeroIdent.Opacity = FullOnDisplay;

                RightBusName.Visibility = Visibility.Visible;
                RightBusNameBox.Visibility = Visibility.Visible;
            }
            else
            {
                RightBusName.Visibility = Visibility.Hidden;
                RightBusNameBox.Visibility = Visibility.Hidden;
            }
        }

        private void ProcessBusMode_MonoChannel_Aux_Aux()
        {
            // Reassigning the right gain to itself reruns its setter, which recomputes the bar
            // width and hot tip and runs the Aux/Aux tests through AdjustDisplayType before the
            // colours below are set.
            BusA_RightGain_Value = BusA_RightGain_Value;
            SetLeftAux();
            Test_Left_AuxBus_HighLight();
            SetRightAux();
            Test_Right_AuxBus_HighLight();

        }

        private void ProcessBusMode_Stereo_Aux()
        {
            // Places the pan bar at the stored pan position before the Set and Test steps decide
            // whether it shows.
            Canvas.SetLeft(BusLevelPan, busAPanBarLeft_Value);
            SetLeftAux();
            Test_Left_AuxBus_HighLight();
            SetRightPanAux();
            Test_Right_PanAuxBus_HighLight();
        }

        private void ProcessBusMode_Mono_Group_Group()
        {
            // Each Process routine pairs a Set step, which colours and hides what the mode does
            // not use, with a Test step that may show elements again. In the opposite order, the
            // Set step would hide what the Test step had just shown.
            SetLeftGroup();
            Test_Left_GroupBus_HighLight();
            SetRightGroup();
            Test_Right_GroupBus_HighLight();
        }

        private void ProcessBusMode_Stereo_Group()
        {
            // SetRightPanGroup hides the right side and no right test follows, so only the left
            // name can appear.
            SetLeftGroup();
            Test_Left_GroupBus_HighLight();
            SetRightPanGroup();
        }

        private void Process_StereoCh_BusMode_Stereo_Aux()
        {
            // Stereo channel on an aux bus: a left aux meter plus a right balance wedge stroked in
            // AuxBusColour.
            SetLeftAux();
            Test_Left_AuxBus_HighLight();
            SetRightBalanceAux();
            Test_Right_BalanceAuxBus_HighLight();
        }

        private void ProcessBusMode_MonoChannel_Aux_Group()
        {
            // Aux left meter with a group right name.
            SetLeftAux();
            Test_Left_AuxBus_HighLight();
            SetRightGroup();
            Test_Right_GroupBus_HighLight();
        }

        private void ProcessBusMode_MonoChannel_Group_Aux()
        {
            // Group left name with an aux right meter.
            SetLeftGroup();
            Test_Left_GroupBus_HighLight();
            SetRightAux();
            Test_Right_AuxBus_HighLight();
        }

        private void ProcessBusMode_MonoChannel_Matrix_Matrix()
        {
            // Matrix on both sides: yellow names and gold hot tips, with visibility decided by the
            // on flags and the follow cutoff.
            SetLeftMatrix();
            Test_Left_MatrixBus_HighLight();
            SetRightMatrix();
            Test_Right_MatrixBus_HighLight();
        }

        private void ProcessBusMode_MonoChannel_Matrix_Aux()
        {
            // Matrix left meter with an aux right meter; the left hot tip becomes gold and the
            // right one sky blue.
            SetLeftMatrix();
            Test_Left_MatrixBus_HighLight();
            SetRightAux();
            Test_Right_AuxBus_HighLight();
        }

        private void ProcessBusMode_MonoChannel_Matrix_Group()
        {
            // Matrix left meter with a group right name.
            SetLeftMatrix();
            Test_Left_MatrixBus_HighLight();
            SetRightGroup();
            Test_Right_GroupBus_HighLight();
        }

        private void ProcessBusMode_MonoChannel_Aux_Matrix()
        {
            // Aux left meter with a matrix right meter.
            SetLeftAux();
            Test_Left_AuxBus_HighLight();
            SetRightMatrix();
            Test_Right_MatrixBus_HighLight();
        }

        private void ProcessBusMode_MonoChannel_Group_Matrix()
        {
            // Group left name with a matrix right meter.
            SetLeftGroup();
            Test_Left_GroupBus_HighLight();
            SetRightMatrix();
            Test_Right_MatrixBus_HighLight();
        }

        private void ProcessBusMode_Stereo_Matrix()
        {
            // Mono channel on a stereo matrix bus: a matrix left meter plus a gold pan bar.
            SetLeftMatrix();
            Test_Left_MatrixBus_HighLight();
            SetRightPanMatrix();
            Test_Right_PanMatrixBus_HighLight();
        }

        private void Process_StereoCh_BusMode_Stereo_Matrix()
        {
            // Stereo channel on a matrix bus: a matrix left meter plus a balance wedge stroked in
            // MatrixBusColour.
            SetLeftMatrix();
            Test_Left_MatrixBus_HighLight();
            SetRightBalanceMatrix();
            Test_Right_BalanceMatrixBus_HighLight();
        }

 
        private void Process_StereoCh_BusMode_Stereo_Group()
        {
            // Same steps as the Stereo_Group setup.
            SetLeftGroup();
            Test_Left_GroupBus_HighLight();
            SetRightPanGroup();
        }

        /// <summary>
        /// Hides the left scale, the zero markers and both pan markers, and colours the left name
        /// with GroupBusColour; the group test hides the left level bar instead.
        /// </summary>
        private void SetLeftGroup()
        {
            dBScaleLeft.Visibility = Visibility.Hidden;

            PanLeftIdent.Visibility = Visibility.Hidden;
            PanRightIdent.Visibility = Visibility.Hidden;
            LeftZeroIdent.Visibility = Visibility.Hidden;
            LeftZeroScaleMarker.Visibility = Visibility.Hidden;
            BusNameLeft.Foreground = GroupBusColour;
        }

        private void SetRightGroup()
        {
            // Hides the whole right meter, the pan markers and the balance wedge, and colours the
            // right name with GroupBusColour; the group test then decides whether the name and box
            // show.
            RightBuslevel.Visibility = Visibility.Hidden;
            PanLeftIdent.Visibility = Visibility.Hidden;
            PanRightIdent.Visibility = Visibility.Hidden;
            dBScaleRight.Visibility = Visibility.Hidden;
            RightZeroIdent.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            RightZeroScaleMarker.Visibility = Visibility.Hidden;
            RightBusName.Foreground = GroupBusColour;
        }

        private void SetRightPanGroup()
        {
            // Hides the right name, bar, scale, zero markers, pan markers, wedge and pan bar.
            // RightBusNameBox is not hidden here, so it keeps its earlier visibility.
            RightBusName.Visibility = Visibility.Hidden;
            RightBuslevel.Visibility = Visibility.Hidden;
            PanLeftIdent.Visibility = Visibility.Hidden;
            PanRightIdent.Visibility = Visibility.Hidden;
            dBScaleRight.Visibility = Visibility.Hidden;
            RightZeroIdent.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            RightZeroScaleMarker.Visibility = Visibility.Hidden;
            BusLevelPan.Visibility = Visibility.Hidden;
        }


        private void SetRightBalanceAux()
        {
            // Remove the Mono Bus right lines, 
            BalanceValue.Stroke = AuxBusColour;
            // Strokes the wedge in AuxBusColour, then hides it along with the mono right side and
            // the pan bar; the balance test that follows decides whether the wedge shows again.
            BusLevelPan.Visibility = Visibility.Hidden;

            RightBusName.Visibility = Visibility.Hidden;
            RightBusNameBox.Visibility = Visibility.Hidden;
            RightBuslevel.Visibility = Visibility.Hidden;
            dBScaleRight.Visibility = Visibility.Hidden;
            RightZeroIdent.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            RightZeroScaleMarker.Visibility = Visibility.Hidden;
        }

        private void SetRightBalanceMatrix()
        {
            // Remove the Mono Bus right lines, 
            BalanceValue.Stroke = MatrixBusColour;
            // Like SetRightBalanceAux but with MatrixBusColour; it also hides the pan markers and
            // leaves the wedge's visibility to the balance test.
            BusLevelPan.Visibility = Visibility.Hidden;

            RightBusName.Visibility = Visibility.Hidden;
            RightBusNameBox.Visibility = Visibility.Hidden;
            RightBuslevel.Visibility = Visibility.Hidden;
            PanLeftIdent.Visibility = Visibility.Hidden;
            PanRightIdent.Visibility = Visibility.Hidden;
            dBScaleRight.Visibility = Visibility.Hidden;
            RightZeroIdent.Visibility = Visibility.Hidden;
            RightZeroScaleMarker.Visibility = Visibility.Hidden;
        }

        // We need to scale colour based on our GUI LED's colour
        private void SetLeftAux()
        {
            // Colours the left name with AuxBusColour and the left hot-tip stop with the
            // ColorSkyBlue resource. FindResource throws if the key is not found along the
            // element's resource lookup, and the cast throws if the resource is not a Color.
            BusNameLeft.Foreground = AuxBusColour;
            // load the hot  tip gradient
            Color cc = (Color)this.FindResource("ColorSkyBlue");
            hottipLeftlevel.Color = cc;
        }

        private void SetRightAux()
        {

            // Hides the pan bar, wedge and pan markers, and colours the right name and right hot
            // tip for aux; meter visibility is left to the right aux test.
            BusLevelPan.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            RightBusName.Foreground = AuxBusColour;
            PanLeftIdent.Visibility = Visibility.Hidden;
            PanRightIdent.Visibility = Visibility.Hidden;
            Color cc = (Color)this.FindResource("ColorSkyBlue");
            hottipRightLevel.Color = cc;
        }

        private void SetRightPanAux()
        {
            // Hides the mono right meter parts, the right name and box, and the wedge, and colours
            // the pan gradient with ColorSkyBlue; the pan test then decides whether the bar shows.
            RightBuslevel.Visibility = Visibility.Hidden;
            RightBusName.Visibility = Visibility.Hidden;
            RightBusNameBox.Visibility = Visibility.Hidden;

            RightZeroIdent.Visibility = Visibility.Hidden;
            RightZeroScaleMarker.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            Color cc = (Color)this.FindResource("ColorSkyBlue");
            hottipPan.Color = cc;
            // Pins the pan gradient's base stop at offset 0.
            barbase_Pan.Offset = 0;
        }

        private void SetRightMatrix()
        {

            // Matrix counterpart of SetRightAux, using MatrixBusColour for the name and ColorGold
            // for the right hot tip.
            BusLevelPan.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;

            RightBusName.Foreground = MatrixBusColour;
            PanLeftIdent.Visibility = Visibility.Hidden;
            PanRightIdent.Visibility = Visibility.Hidden;

            BusLevelPan.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            Color cc = (Color)this.FindResource("ColorGold");
            hottipRightLevel.Color = cc;
        }

        private void SetRightPanMatrix()
        {
            // Remove the Mono Bus right lines, 
            RightBuslevel.Visibility = Visibility.Hidden;
            // Matrix counterpart of SetRightPanAux with ColorGold. Unlike the aux version, it
            // leaves RightBusNameBox's visibility alone and sets the right name's colour, which
            // shows if a later mode makes the name visible without recolouring it.
            RightBusName.Visibility = Visibility.Hidden;

            RightZeroIdent.Visibility = Visibility.Hidden;
            RightZeroScaleMarker.Visibility = Visibility.Hidden;
            BalanceValue.Visibility = Visibility.Hidden;
            RightBusName.Foreground = MatrixBusColour;

            Color cc = (Color)this.FindResource("ColorGold");
            hottipPan.Color = cc;
            barbase_Pan.Offset = 0;
        }

        private void SetLeftMatrix()
        {
            // Colours the left name with MatrixBusColour and the left hot tip with the ColorGold
            // resource; visibility is left to the left matrix test.
            BusNameLeft.Foreground = MatrixBusColour;

            Color cc = (Color)this.FindResource("ColorGold");
            hottipLeftlevel.Color = cc;
        }
    }
}
