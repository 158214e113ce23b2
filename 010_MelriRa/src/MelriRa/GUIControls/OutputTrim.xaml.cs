/*
 * Drives a WPF control that shows a left and an optional right output channel. Each channel has a
 * trim level, a return-trim level and a direct-out level in dB, send, return and direct-output
 * socket names, source selector captions and insert, Fx and Waves buttons. Each public property is
 * a DependencyProperty whose CLR setter stores the value and then updates named elements from the
 * markup: opacity, visibility, label text and bar positions. These side effects run only when code
 * assigns through the wrapper, not when a binding writes the DependencyProperty directly. Several
 * setters touch the same elements or read each other's values, so the final look can depend on the
 * order of assignments. Button clicks go the other way: each builds a two-byte buffer and passes
 * it with an event id to the stored SurfaceObject's HardwareEvent.
 */
using Galritra.Objects;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MelriRa.GUIControls
{
    public partial class OutputTrim : UserControl
    {
        /// <summary>
        /// Source codes used by the direct-out and send source setters, which cast the incoming
        /// ushort to short and then to this short-backed enum. Only these four codes get a named
        /// caption; any other code, such as 0x150, falls to the default branch and shows the
        /// invalid caption.
        /// </summary>
        private enum MixerSourceSelect : short
        {
            PreFader = 0x100,
            PostFader = 0x300,
            PreEQ = 0x200,
            /// <summary>
            /// Code 0 selects the insert-send caption, not a fader or EQ position.
            /// </summary>
            Send = 0x000
        }
        /// <summary>
        /// Captions for the source selector buttons; the embedded newline and the leading spaces
        /// split each caption over two lines and pad the second, so editing them changes the button
        /// layout as well as the text.
        /// </summary>
        private const string STR_PreFaderSend = "PreFader\n   Send";
        private const string STR_PostFaderSend = "PostFader\n    Send";
        private const string STR_PreEQSend = "PreEQ\n Send";
        private const string STR_InsertSend = " Insert\n Send";
        /// <summary>
        /// Caption for any source code outside the four enum values.
        /// </summary>
        private const string STR_Invalid = "Invalid";

        /// <summary>
        /// Backing fields for LeftBusName and RightBusName; they only hold the value, since those
        /// setters write a fixed header string rather than the name.
        /// </summary>
        string leftBusName = BaseObject.UnAssignedSystemSocketName;
        string rightBusName = BaseObject.UnAssignedSystemSocketName;

        /// <summary>
        /// Puts every name, level and flag into a known state so that each setter's side effects
        /// run once at creation. InitializeComponent has to come first, because the setters write
        /// to elements such as grp1 and LeftSendControl that it creates.
        /// </summary>
        public OutputTrim()
        {
            InitializeComponent();
            // Only the right Fx flag is reset here; 0 makes FxViewButtonR transparent.
            FxPatchedR_Value = 0;
            // The registered default of this property is true, so assigning false differs from it,
            // passes the setter's change check and collapses the right group at startup; a value
            // equal to the stored one would skip every visual update.
            StereoValue_Value = false;

            LeftBusName = BaseObject.UnAssignedSystemSocketName;
            RightBusName = BaseObject.UnAssignedSystemSocketName;
            MainOutNameL_Value = BaseObject.UnAssignedSystemSocketName;
            MainOutputNameR_Value = BaseObject.UnAssignedSystemSocketName;
            // Send names are assigned before direct-output names. The send setter's
            // TestLeftDirectOut reads the direct-output name, which at this point still holds its
            // registered default, the unassigned socket name, so the send control ends dimmed to
            // 0.2.
            SendOutputNameL_Value = BaseObject.UnAssignedSystemSocketName;
            SendOutputNameR_Value = BaseObject.UnAssignedSystemSocketName;
            ReturnNameL_Value = BaseObject.UnAssignedSystemSocketName;
            DirectOutputNameL_Value = BaseObject.UnAssignedSystemSocketName;
            ReturnNameR_Value = BaseObject.UnAssignedSystemSocketName;
            DirectOutputNameR_Value = BaseObject.UnAssignedSystemSocketName;
            // Assigning 0 to each level writes the label "0.0 dB" and puts its bar at 100, the
            // midpoint of the 0 to 200 span the level setters map onto.
            DirectOutSV_Value = 0.0f;
            DirectOutSVRight_Value = 0.0f;
            ReturnTrimSV_Value = 0.0f;
            ReturnTrimSVRight_Value = 0.0f;
            TrimSV_Value = 0.0f;
            TrimSVright_Value = 0.0f;
        }

        #region StereoValue Property (bool)
        /// <summary>
        /// Switches between the one-channel and two-channel layout. The setter compares with the
        /// stored value first and does nothing when they are equal, so the visuals follow only a
        /// real change. True shows grp_2 and gives both groups a one-unit border and a white
        /// foreground.
        /// </summary>
        public bool StereoValue_Value
        {
            get { return (bool)GetValue(StereoValue_Property); }
            set
            {
                if ((bool)GetValue(StereoValue_Property) != value)
                {
                    SetValue(StereoValue_Property, value);
                    if (value == true)
                    {
                        grp_2.Visibility = Visibility.Visible;
                        grp1.BorderThickness = new Thickness(1, 1, 1, 1);
                        grp1.Foreground = Brushes.White;
                        grp_2.BorderThickness = new Thickness(1, 1, 1, 1);
                        grp_2.Foreground = Brushes.White;
                    }
                    else
                    {
                        // Collapsed rather than Hidden, so the right group gives up its layout
                        // space; both borders go to zero and the foreground becomes transparent.
                        grp_2.Visibility = Visibility.Collapsed;
                        grp1.BorderThickness = new Thickness(0, 0, 0, 0);
                        grp1.Foreground = Brushes.Transparent;
                        grp_2.BorderThickness = new Thickness(0, 0, 0, 0);
                        grp_2.Foreground = Brushes.Transparent;
                    }

                }
            }
        }
        /// <summary>
        /// Default true; the constructor depends on its false differing from this so that the first
        /// assignment is applied.
        /// </summary>
        public static readonly DependencyProperty StereoValue_Property = DependencyProperty.Register("StereoValue_Value", typeof(bool), typeof(OutputTrim), new UIPropertyMetadata(true));
        #endregion StereoValue Property

        #region Trim Name Properties
        /// <summary>
        /// Stores the name; the group header is set to the fixed text "L   :  " and does not
        /// include the value.
        /// </summary>
        public string LeftBusName { get => leftBusName;  set
                {
                    leftBusName = value;
                    grp1.Header = "L   :  ";
                }
        }
        /// <summary>
        /// Same as LeftBusName, writing the fixed header "R   :  " on grp_2.
        /// </summary>
        public string RightBusName
        {
            get => rightBusName;
            set
            {
                rightBusName = value;
                grp_2.Header = "R   :  ";
            }
        }
        /// <summary>
        /// Any assigned value, including the unassigned name or an empty string, puts
        /// LeftTrimControl at full opacity; unlike the send and return setters, this setter has no
        /// dimmed state.
        /// </summary>
        public string MainOutNameL_Value
        {
            get { return (string)GetValue(MainOutNameL_Property); }
            set
            {
                SetValue(MainOutNameL_Property, value);
                LeftTrimControl.Opacity = 1.0;
            }
        }
        public static readonly DependencyProperty MainOutNameL_Property = DependencyProperty.Register("MainOutNameL_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        /// <summary>
        /// Same as the left main output: any assignment shows RightTrimControl at full opacity.
        /// </summary>
        public string MainOutputNameR_Value
        {
            get { return (string)GetValue(MainOutputNameR_Property); }
            set
            {
                SetValue(MainOutputNameR_Property, value);
                RightTrimControl.Opacity = 1.0;
            }
        }
        public static readonly DependencyProperty MainOutputNameR_Property = DependencyProperty.Register("MainOutputNameR_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        /// <summary>
        /// First applies its own rule to the label and the control, then calls TestLeftDirectOut,
        /// which has the last word on LeftSendControl's opacity. For example, an unassigned send
        /// with a named direct output keeps the send name hidden but puts the control back at 1.0.
        /// </summary>
        public string SendOutputNameL_Value
        {
            get { return (string)GetValue(SendOutputNameL_Property); }
            set
            {
                SetValue(SendOutputNameL_Property, value);
                // The unassigned socket name and an empty string both count as no send. A null
                // name matches neither test and so counts as assigned.
                if ((value == BaseObject.UnAssignedSystemSocketName) || (value == ""))
                {
                    LeftSendControl.Opacity = 0.2;
                    SendTrimNameL.Visibility = Visibility.Hidden;
                }
                else
                {
                    LeftSendControl.Opacity = 1.0;
                    SendTrimNameL.Visibility = Visibility.Visible;
                }
                TestLeftDirectOut();
            }
        }
        public static readonly DependencyProperty SendOutputNameL_Property = DependencyProperty.Register("SendOutputNameL_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        /// <summary>
        /// Right-hand twin of SendOutputNameL_Value, ending with TestRightDirectOut so that the
        /// direct-output name is also taken into account.
        /// </summary>
        public string SendOutputNameR_Value
        {
            get { return (string)GetValue(SendOutputNameR_Property); }
            set
            {
                SetValue(SendOutputNameR_Property, value);
                if ((value == BaseObject.UnAssignedSystemSocketName) || (value == ""))
                {
                    RightSendControl.Opacity = 0.2;
                    SendTrimNameR.Visibility = Visibility.Hidden;
                }
                else
                {
                    RightSendControl.Opacity = 1.0;
                    SendTrimNameR.Visibility = Visibility.Visible;
                }
                TestRightDirectOut();
            }
        }
        public static readonly DependencyProperty SendOutputNameR_Property = DependencyProperty.Register("SendOutputNameR_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        /// <summary>
        /// Sets LeftSendControl's opacity from two names. It is dimmed to 0.2 only when the
        /// direct-output name and the send name are each unassigned or empty, and shown at 1.0 when
        /// either is assigned. Both the send and the direct-output setters call it after storing
        /// their value, so the result does not depend on which of the two was set last.
        /// </summary>
        void TestLeftDirectOut()
        {
            if ((DirectOutputNameL_Value == BaseObject.UnAssignedSystemSocketName || (DirectOutputNameL_Value == ""))
                &&
                ((SendOutputNameL_Value == BaseObject.UnAssignedSystemSocketName) || (SendOutputNameL_Value == "")))
            {
                LeftSendControl.Opacity = 0.2;
            }
            else
            {
                LeftSendControl.Opacity = 1.0;
            }
        }

        /// <summary>
        /// Same rule for the right side, driving RightSendControl from DirectOutputNameR_Value and
        /// SendOutputNameR_Value.
        /// </summary>
        void TestRightDirectOut()
        {
            if ((DirectOutputNameR_Value == BaseObject.UnAssignedSystemSocketName || (DirectOutputNameR_Value == ""))
                &&
             ((SendOutputNameR_Value == BaseObject.UnAssignedSystemSocketName) || (SendOutputNameR_Value == "")))
            {
                RightSendControl.Opacity = 0.2;
            }
            else
            {
                RightSendControl.Opacity = 1.0;
            }
        }

        /// <summary>
        /// An unassigned or empty return name hides the name and the insert button and dims
        /// LeftReturnControl to 0.2. Otherwise both are shown and the control goes to 1.0. The
        /// insert button's opacity is recomputed from InsertSV_Value with the same rule as
        /// InsertSV's own setter (1 gives 1.0, anything else 0.4), so a button shown again matches
        /// the current insert state.
        /// </summary>
        public string ReturnNameL_Value
        {
            get { return (string)GetValue(ReturnNameL_Property); }
            set
            {
                SetValue(ReturnNameL_Property, value);
                if ((value == BaseObject.UnAssignedSystemSocketName) || (value == ""))
                {
                    ReturnNameL.Visibility = Visibility.Hidden;
                    InsertLeftButton.Visibility = Visibility.Hidden;
                    LeftReturnControl.Opacity = 0.2;
                }
                else
                {
                    ReturnNameL.Visibility = Visibility.Visible;
                    InsertLeftButton.Visibility = Visibility.Visible;

                    if(InsertSV_Value == 0x1)
                    {
                        InsertLeftButton.Opacity = 1.0;
                    }
                    else
                    {
                        InsertLeftButton.Opacity = 0.4;
                    }
                    LeftReturnControl.Opacity = 1.0;
                }
            }
        }
        public static readonly DependencyProperty ReturnNameL_Property = DependencyProperty.Register("ReturnNameL_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        /// <summary>
        /// Shows or hides the direct-output label and name on the same unassigned-or-empty test,
        /// then reruns TestLeftDirectOut, because a direct output alone is enough to undim the send
        /// control.
        /// </summary>
        public string DirectOutputNameL_Value
        {
            get { return (string)GetValue(DirectOutputNameL_Property); }
            set
            {
                SetValue(DirectOutputNameL_Property, value);
                if ((value == BaseObject.UnAssignedSystemSocketName) || (value == ""))
                {
                    DirectOutLabelL.Visibility = Visibility.Hidden;
                    DirectOutNameL.Visibility = Visibility.Hidden;
                }
                else
                {
                    DirectOutLabelL.Visibility = Visibility.Visible;
                    DirectOutNameL.Visibility = Visibility.Visible;
                }
                TestLeftDirectOut();
            }
        }
        public static readonly DependencyProperty DirectOutputNameL_Property = DependencyProperty.Register("DirectOutputNameL_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        /// <summary>
        /// Right-hand twin of ReturnNameL_Value. InsertEnableSVRight_Value also writes
        /// RightReturnControl's opacity, so whichever of the two is assigned last decides it: a
        /// named return followed by an enable of 0 leaves the control at 0.2.
        /// </summary>
        public string ReturnNameR_Value
        {
            get { return (string)GetValue(ReturnNameR_Property); }
            set
            {
                SetValue(ReturnNameR_Property, value);
                if ((value == BaseObject.UnAssignedSystemSocketName) || (value == ""))
                {
                    ReturnNameR.Visibility = Visibility.Hidden;
                    InsertRightButton.Visibility = Visibility.Hidden;
                    RightReturnControl.Opacity = 0.2;
                }
                else
                {
                    ReturnNameR.Visibility = Visibility.Visible;
                    InsertRightButton.Visibility = Visibility.Visible;
                    if (InsertSVRight_Value == 0x1)
                    {
                        InsertRightButton.Opacity = 1.0;
                    }
                    else
                    {
                        InsertRightButton.Opacity = 0.4;
                    }
                    RightReturnControl.Opacity = 1.0;
                }
            }
        }
        public static readonly DependencyProperty ReturnNameR_Property = DependencyProperty.Register("ReturnNameR_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        /// <summary>
        /// Right-hand twin of DirectOutputNameL_Value, ending with TestRightDirectOut.
        /// </summary>
        public string DirectOutputNameR_Value
        {
            get { return (string)GetValue(DirectOutputNameR_Property); }
            set
            {
                SetValue(DirectOutputNameR_Property, value);
                if ((value == BaseObject.UnAssignedSystemSocketName) || (value == ""))
                {
                    DirectOutLabelR.Visibility = Visibility.Hidden;
                    DirectOutNameR.Visibility = Visibility.Hidden;
                }
                else
                {
                    DirectOutLabelR.Visibility = Visibility.Visible;
                    DirectOutNameR.Visibility = Visibility.Visible;
                }
                TestRightDirectOut();
            }
        }
        public static readonly DependencyProperty DirectOutputNameR_Property = DependencyProperty.Register("DirectOutputNameR_Value", typeof(string), typeof(OutputTrim), new UIPropertyMetadata(BaseObject.UnAssignedSystemSocketName));

        #endregion Trim Name Properties

        #region DirectOutBarPosition Property (float)
        /// <summary>
        /// Bar position derived by the DirectOutSV_Value setter; it has no side effect of its own
        /// and reads 0 until a level is assigned.
        /// </summary>
        public float DirectOutBarPosition_Value
        {
            get { return (float)GetValue(DirectOutBarPosition_Property); }
            set
            {
                SetValue(DirectOutBarPosition_Property, value);
            }
        }
        public static readonly DependencyProperty DirectOutBarPosition_Property = DependencyProperty.Register("DirectOutBarPosition_Value", typeof(float), typeof(OutputTrim));
        #endregion DirectOutBarPosition Property

        #region DirectOutBarPositionRight Property (float)
        /// <summary>
        /// Right-hand bar position, written by the DirectOutSVRight_Value setter.
        /// </summary>
        public float DirectOutBarPositionRight_Value
        {
            get { return (float)GetValue(DirectOutBarPositionRight_Property); }
            set
            {
                SetValue(DirectOutBarPositionRight_Property, value);
            }
        }
        public static readonly DependencyProperty DirectOutBarPositionRight_Property = DependencyProperty.Register("DirectOutBarPositionRight_Value", typeof(float), typeof(OutputTrim));
        #endregion DirectOutBarPositionRight Property

        #region DirectOutSV Property (float)
        /// <summary>
        /// Stores the direct-out level in dB and writes it to lblDirectOut in BaseObject's culture
        /// format, with at least one integer digit and one decimal, so 0.5 shows as "0.5 dB" and 6
        /// as "6.0 dB". It then derives the bar position.
        /// </summary>
        public float DirectOutSV_Value
        {
            get { return (float)GetValue(DirectOutSV_Property); }
            set
            {
                SetValue(DirectOutSV_Property, value);
                string startup_dbValue = value.ToString("N1", BaseObject.CultureNumberFormat);
                lblDirectOut.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
                // Zero and above map as 100 + 5 × value; below zero the mapping is 100 − |value| ×
                // 100 / 20, which is also 5 per dB. So −20 gives 0, 0 gives 100 and +6 gives 130,
                // and nothing here limits the range, so −30 gives −50. The two tests are separate
                // ifs, so a NaN level fails both and the bar keeps its previous position.
                if (value >= 0)
                    DirectOutBarPosition_Value = 100 + (value * (5));
                if (value < 0)
                    this.DirectOutBarPosition_Value = 100 - ((Math.Abs(value)) * (100) / (20));
            }
        }
        public static readonly DependencyProperty DirectOutSV_Property = DependencyProperty.Register("DirectOutSV_Value", typeof(float), typeof(OutputTrim));
        #endregion DirectOutSV Property

        #region DirectOutSVRight Property (float)
        /// <summary>
        /// Right-hand twin of DirectOutSV_Value, with the same label format and bar mapping,
        /// writing lblDirectOutRight and DirectOutBarPositionRight_Value.
        /// </summary>
        public float DirectOutSVRight_Value
        {
            get { return (float)GetValue(DirectOutSVRight_Property); }
            set
            {
                SetValue(DirectOutSVRight_Property, value);
                string startup_dbValue = value.ToString("N1", BaseObject.CultureNumberFormat);
                lblDirectOutRight.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
                if (value >= 0)
                    DirectOutBarPositionRight_Value = 100 + (value * (5));
                if (value < 0)
                    this.DirectOutBarPositionRight_Value = 100 - ((Math.Abs(value)) * (100) / (20));
            }
        }
        public static readonly DependencyProperty DirectOutSVRight_Property = DependencyProperty.Register("DirectOutSVRight_Value", typeof(float), typeof(OutputTrim));
        #endregion DirectOutSVRight Property

        #region InsertEnableSV Property (int)
        /// <summary>
        /// Any positive value enables LeftReturnControl. Zero or a negative value disables it and
        /// also writes 0 to InsertSV_Value, whose setter drops InsertLeftButton to 0.4 opacity, so
        /// disabling always clears the insert state. This setter leaves the control's opacity
        /// alone.
        /// </summary>
        public int InsertEnableSV_Value
        {
            get { return (int)GetValue(InsertEnableSV_Property); }
            set
            {
                SetValue(InsertEnableSV_Property, value);

                if (value > 0)
                {
                    LeftReturnControl.IsEnabled = true;
                }
                else
                {
                    LeftReturnControl.IsEnabled = false;
                    InsertSV_Value = 0;
                }
            }
        }
        public static readonly DependencyProperty InsertEnableSV_Property = DependencyProperty.Register("InsertEnableSV_Value", typeof(int), typeof(OutputTrim));
        #endregion InsertEnableSV Property

        #region InsertEnableSVRight Property (int)
        /// <summary>
        /// Like InsertEnableSV_Value, but this setter also sets RightReturnControl's opacity: 1.0
        /// when enabled, and 0.2 when disabled before it clears InsertSVRight_Value.
        /// </summary>
        public int InsertEnableSVRight_Value
        {
            get { return (int)GetValue(InsertEnableSVRight_Property); }
            set
            {
                SetValue(InsertEnableSVRight_Property, value);

                if (value > 0)
                {
                    RightReturnControl.IsEnabled = true;
                    RightReturnControl.Opacity = 1.0;
                }
                else
                {
                    RightReturnControl.IsEnabled = false;
                    RightReturnControl.Opacity = 0.2;
                    InsertSVRight_Value = 0;
                }
            }
        }
        public static readonly DependencyProperty InsertEnableSVRight_Property = DependencyProperty.Register("InsertEnableSVRight_Value", typeof(int), typeof(OutputTrim));
        #endregion InsertEnableSVRight Property

        #region InsertSV Property (int)
        /// <summary>
        /// Insert state for the left side. Only exactly 1 shows InsertLeftButton at full opacity;
        /// any other value, 2 included, shows it at 0.4. Visibility is left to ReturnNameL_Value.
        /// </summary>
        public int InsertSV_Value
        {
            get { return (int)GetValue(InsertSV_Property); }
            set
            {
                SetValue(InsertSV_Property, value);
                if (value == 0x1)
                {
                    InsertLeftButton.Opacity = 1.0;
                }
                else
                {
                    InsertLeftButton.Opacity = 0.4;
                }
            }
        }
        public static readonly DependencyProperty InsertSV_Property = DependencyProperty.Register("InsertSV_Value", typeof(int), typeof(OutputTrim));
        #endregion InsertSV Property

        #region InsertSVRight Property (int)
        /// <summary>
        /// Same rule for InsertRightButton; visibility is left to ReturnNameR_Value.
        /// </summary>
        public int InsertSVRight_Value
        {
            get { return (int)GetValue(InsertSVRight_Property); }
            set
            {
                SetValue(InsertSVRight_Property, value);
                if (value == 0x1)
                {
                    InsertRightButton.Opacity = 1.0;
                }
                else
                {
                    InsertRightButton.Opacity = 0.4;
                }
            }
        }
        public static readonly DependencyProperty InsertSVRight_Property = DependencyProperty.Register("InsertSVRight_Value", typeof(int), typeof(OutputTrim));
        #endregion InsertSVRight Property

        #region OutputTrim_SurfaceObj Property (SurfaceObject)
        /// <summary>
        /// Holds the surface object both as a DependencyProperty and in m_SurfaceObj. The click
        /// handlers read only the field, so the object has to be assigned through this setter
        /// before any button is clicked; a binding that writes the DependencyProperty directly does
        /// not fill the field.
        /// </summary>
        public SurfaceObject OutputTrim_SurfaceObjectSV_Value
        {
            get { return (SurfaceObject)GetValue(OutputTrim_SurfaceObj_Property); }
            set { SetValue(OutputTrim_SurfaceObj_Property, value); m_SurfaceObj = value; }
        }

        public static readonly DependencyProperty OutputTrim_SurfaceObj_Property = DependencyProperty.Register("OutputTrim_SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(OutputTrim));

        /// <summary>
        /// Receives every hardware event sent by the click handlers below.
        /// </summary>
        private SurfaceObject m_SurfaceObj;
        #endregion OutputTrim_SurfaceObj Property

        #region ReturnTrimBarPosition Property (float)
        /// <summary>
        /// Bar position derived by the ReturnTrimSV_Value setter; it has no side effect of its own.
        /// </summary>
        public float ReturnTrimBarPosition_Value
        {
            get { return (float)GetValue(ReturnTrimBarPosition_Property); }
            set
            {
                SetValue(ReturnTrimBarPosition_Property, value);
            }
        }
        public static readonly DependencyProperty ReturnTrimBarPosition_Property = DependencyProperty.Register("ReturnTrimBarPosition_Value", typeof(float), typeof(OutputTrim));
        #endregion ReturnTrimBarPosition Property

        #region ReturnTrimBarPositionRight Property (float)
        /// <summary>
        /// Right-hand return bar position, written by the ReturnTrimSVRight_Value setter.
        /// </summary>
        public float ReturnTrimBarPositionRight_Value
        {
            get { return (float)GetValue(ReturnTrimBarPositionRight_Property); }
            set
            {
                SetValue(ReturnTrimBarPositionRight_Property, value);
            }
        }
        public static readonly DependencyProperty ReturnTrimBarPositionRight_Property = DependencyProperty.Register("ReturnTrimBarPositionRight_Value", typeof(float), typeof(OutputTrim));
        #endregion ReturnTrimBarPositionRight Property

        #region ReturnTrimSV Property (float)
        /// <summary>
        /// Return trim level, formatted and mapped exactly like DirectOutSV_Value; for example −10
        /// dB shows "-10.0 dB" and puts the bar at 100 − 10 × 100 / 20 = 50.
        /// </summary>
        public float ReturnTrimSV_Value
        {
            get { return (float)GetValue(ReturnTrimSV_Property); }
            set
            {
                SetValue(ReturnTrimSV_Property, value);
                string startup_dbValue = value.ToString("N1", BaseObject.CultureNumberFormat);
                lblReturnTrim.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
                if (value >= 0)
                    ReturnTrimBarPosition_Value = 100 + (value * (5));
                if (value < 0)
                    this.ReturnTrimBarPosition_Value = 100 - ((Math.Abs(value)) * (100) / (20));
            }
        }
        public static readonly DependencyProperty ReturnTrimSV_Property = DependencyProperty.Register("ReturnTrimSV_Value", typeof(float), typeof(OutputTrim));
        #endregion ReturnTrimSV Property

        #region ReturnTrimSVRight Property (float)
        /// <summary>
        /// Right-hand twin of ReturnTrimSV_Value, writing lblReturnTrimRight and
        /// ReturnTrimBarPositionRight_Value.
        /// </summary>
        public float ReturnTrimSVRight_Value
        {
            get { return (float)GetValue(ReturnTrimSVRight_Property); }
            set
            {
                SetValue(ReturnTrimSVRight_Property, value);
                string startup_dbValue = value.ToString("N1", BaseObject.CultureNumberFormat);
                lblReturnTrimRight.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
                if (value >= 0)
                    ReturnTrimBarPositionRight_Value = 100 + (value * (5));
                if (value < 0)
                    this.ReturnTrimBarPositionRight_Value = 100 - ((Math.Abs(value)) * (100) / (20));
            }
        }
        public static readonly DependencyProperty ReturnTrimSVRight_Property = DependencyProperty.Register("ReturnTrimSVRight_Value", typeof(float), typeof(OutputTrim));
        #endregion ReturnTrimSVRight Property

        #region TrimBarPosition Property (float)
        /// <summary>
        /// Bar position derived by the TrimSV_Value setter; it has no side effect of its own.
        /// </summary>
        public float TrimBarPosition_Value
        {
            get { return (float)GetValue(TrimBarPosition_Property); }
            set
            {
                SetValue(TrimBarPosition_Property, value);
            }
        }
        public static readonly DependencyProperty TrimBarPosition_Property = DependencyProperty.Register("TrimBarPosition_Value", typeof(float), typeof(OutputTrim));
        #endregion TrimBarPosition Property

        #region TrimBarPositionRight Property (float)
        /// <summary>
        /// Right-hand trim bar position, written by the TrimSVright_Value setter.
        /// </summary>
        public float TrimBarPositionRight_Value
        {
            get { return (float)GetValue(TrimBarPositionRight_Property); }
            set
            {
                SetValue(TrimBarPositionRight_Property, value);
            }
        }
        public static readonly DependencyProperty TrimBarPositionRight_Property = DependencyProperty.Register("TrimBarPositionRight_Value", typeof(float), typeof(OutputTrim));
        #endregion TrimBarPositionRight Property

        #region TrimSV Property (float)
        /// <summary>
        /// Main trim level with the same label format and bar mapping; +20 dB gives 100 + 20 × 5 =
        /// 200, the top of the ±20 dB span that maps onto 0 to 200.
        /// </summary>
        public float TrimSV_Value
        {
            get { return (float)GetValue(TrimSV_Property); }
            set
            {
                SetValue(TrimSV_Property, value);
                string startup_dbValue = value.ToString("N1", BaseObject.CultureNumberFormat);
                lblTrim.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);

                if (value >= 0)
                    TrimBarPosition_Value = 100 + (value * (5));
                if (value < 0)
                    this.TrimBarPosition_Value = 100 - ((Math.Abs(value)) * (100) / (20));

            }
        }
        public static readonly DependencyProperty TrimSV_Property = DependencyProperty.Register("TrimSV_Value", typeof(float), typeof(OutputTrim));
        #endregion TrimSV Property

        #region TrimSVright Property (float)
        /// <summary>
        /// Right-hand twin of TrimSV_Value, writing lblTrimRight and TrimBarPositionRight_Value.
        /// </summary>
        public float TrimSVright_Value
        {
            get { return (float)GetValue(TrimSVRight_Property); }
            set
            {
                SetValue(TrimSVRight_Property, value);
                string startup_dbValue = value.ToString("N1", BaseObject.CultureNumberFormat);
                lblTrimRight.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);

                if (value >= 0)
                    TrimBarPositionRight_Value = 100 + (value * (5));
                if (value < 0)
                    TrimBarPositionRight_Value = 100 - ((Math.Abs(value)) * (100) / (20));

            }
        }
        public static readonly DependencyProperty TrimSVRight_Property = DependencyProperty.Register("TrimSVRight_Value", typeof(float), typeof(OutputTrim));
        #endregion TrimSVRight Property

        #region Arrange Buttons to the left
        /// <summary>
        /// Sets the margins of both graph panels and both button panels to fixed values, so a
        /// second call gives the same layout rather than shifting further. Only the left and top
        /// margins change, and StackPanelButtons_2 gets a top of 118 against 114 for
        /// StackPanelButtons.
        /// </summary>
        public void ArrangeButtonsToLeft()
        {
            int newBtnMargin = 210;
            this.StackPanelGraphs.Margin = new Thickness(newBtnMargin, -10, 0, 0);
            this.StackPanelGraphs_2.Margin = new Thickness(newBtnMargin, -10, 0, 0);

            newBtnMargin = -550;
            this.StackPanelButtons.Margin = new Thickness(newBtnMargin, 114, 0, 0);
            this.StackPanelButtons_2.Margin = new Thickness(newBtnMargin, 118, 0, 0);
        }
        #endregion Arrange Buttons to the left

        #region Button Press Methods

        /// <summary>
        /// Sends a left insert press to HardwareEvent with the left insert id: a two-byte buffer
        /// whose first byte is 1 and whose second stays 0. The shown insert state does not change
        /// here; the button's opacity follows only when InsertSV_Value is assigned.
        /// </summary>
        private void OnClickInsert(object sender, RoutedEventArgs e)
        {
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_Insert);
        }

        /// <summary>
        /// Same press for the right insert, with the right insert id.
        /// </summary>
        private void OnClickInsertRight(object sender, RoutedEventArgs e)
        {
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrimRight_Insert);
        }
        #endregion Button Press Methods

        #region FxPatched Properties (int)
        /// <summary>
        /// Exactly 1 shows FxViewButtonL at full opacity and collapses WavesViewButtonL. Any other
        /// value makes FxViewButtonL transparent, which keeps its layout slot, and leaves the Waves
        /// button as it was. WavesPatchedL_Value also writes that visibility, so the last
        /// assignment decides it: Waves 1 then Fx 1 leaves the Waves button collapsed, while the
        /// reverse order leaves it visible.
        /// </summary>
        public int FxPatchedL_Value
        {
            get { return (int)GetValue(FxPatchedL_Property); }
            set
            {
                SetValue(FxPatchedL_Property, value);

                if (value == 0x1)
                {
                    FxViewButtonL.Opacity = 1.0;
                    WavesViewButtonL.Visibility = Visibility.Collapsed;
                }
                else
                {
                    FxViewButtonL.Opacity = 0.0;
                }
            }
        }
        public static readonly DependencyProperty FxPatchedL_Property = DependencyProperty.Register("FxPatchedL_Value", typeof(int), typeof(OutputTrim));


        /// <summary>
        /// Right-hand twin driving FxViewButtonR and WavesViewButtonR; the constructor assigns 0,
        /// so FxViewButtonR starts transparent.
        /// </summary>
        public int FxPatchedR_Value
        {
            get { return (int)GetValue(FxPatchedR_Property); }
            set
            {
                SetValue(FxPatchedR_Property, value);

                if (value == 0x1)
                {
                    FxViewButtonR.Opacity = 1.0;
                    WavesViewButtonR.Visibility = Visibility.Collapsed;
                }
                else
                {
                    FxViewButtonR.Opacity = 0.0;
                }
            }
        }
        public static readonly DependencyProperty FxPatchedR_Property = DependencyProperty.Register("FxPatchedR_Value", typeof(int), typeof(OutputTrim));
        #endregion FxPatched Properties

        #region WavesPatched Properties (int)
        /// <summary>
        /// Exactly 1 shows WavesViewButtonL at full opacity. Any other value makes it transparent
        /// and collapses it, so unlike the Fx button it gives up its layout slot.
        /// </summary>
        public int WavesPatchedL_Value
        {
            get { return (int)GetValue(InputGainControlLarge.WavesPatchedL_Property); }
            set
            {
                SetValue(InputGainControlLarge.WavesPatchedL_Property, value);
                if (value == 0x1)
                {
                    WavesViewButtonL.Opacity = 1.0;
                    WavesViewButtonL.Visibility = Visibility.Visible;
                }
                else
                {
                    WavesViewButtonL.Opacity = 0.0;
                    WavesViewButtonL.Visibility = Visibility.Collapsed;
                }
            }
        }
        public static readonly DependencyProperty WavesPatchedL_Property = DependencyProperty.Register("WavesPatchedL_Value", typeof(int), typeof(OutputTrim));

        /// <summary>
        /// Same rule for WavesViewButtonR, which FxPatchedR_Value can also collapse.
        /// </summary>
        public int WavesPatchedR_Value
        {
            get { return (int)GetValue(InputGainControlLarge.WavesPatchedR_Property); }
            set
            {
                SetValue(InputGainControlLarge.WavesPatchedR_Property, value);
                if (value == 0x1)
                {
                    WavesViewButtonR.Opacity = 1.0;
                    WavesViewButtonR.Visibility = Visibility.Visible;
                }
                else
                {
                    WavesViewButtonR.Opacity = 0.0;
                    WavesViewButtonR.Visibility = Visibility.Collapsed;
                }
            }
        }
        public static readonly DependencyProperty WavesPatchedR_Property = DependencyProperty.Register("WavesPatchedR_Value", typeof(int), typeof(OutputTrim));
        #endregion WavesPatched Properties

        #region DirectOutSrc properties ushort
        /// <summary>
        /// Shows the direct-out source on DirectSrcButtonL by matching the code against
        /// MixerSourceSelect: 0x100 gives the pre-fader caption, 0x300 post-fader, 0x200 pre-EQ, 0
        /// the insert caption, and any other code the invalid caption. Listing the default branch
        /// first does not change matching in a C# switch. Until this setter runs, the button keeps
        /// the content from its markup.
        /// </summary>
        public ushort DirectOutSrcLeft_Value
        {
            get { return (ushort)GetValue(DirectOutSrcLeft_Property); }
            set
            {
                SetValue(DirectOutSrcLeft_Property, value);
                switch ((MixerSourceSelect)((short)value))
                {
                    default:
                        DirectSrcButtonL.Content = STR_Invalid;
                        break;
                    case MixerSourceSelect.PreFader:
                        DirectSrcButtonL.Content = STR_PreFaderSend;
                        break;
                    case MixerSourceSelect.PostFader:
                        DirectSrcButtonL.Content = STR_PostFaderSend;
                        break;

                    case MixerSourceSelect.PreEQ:
                        DirectSrcButtonL.Content = STR_PreEQSend;
                        break;
                    case MixerSourceSelect.Send:
                        DirectSrcButtonL.Content = STR_InsertSend;
                        break;
                }
            }
        }
        public static readonly DependencyProperty DirectOutSrcLeft_Property = DependencyProperty.Register("DirectOutSrcLeft_Value", typeof(ushort), typeof(OutputTrim));

        /// <summary>
        /// Same mapping for DirectSrcButtonR.
        /// </summary>
        public ushort DirectOutSrcRight_Value
        {
            get { return (ushort)GetValue(DirectOutSrcRight_Property); }
            set
            {
                SetValue(DirectOutSrcRight_Property, value);
                switch ((MixerSourceSelect)((short)value))
                {
                    default:
                        DirectSrcButtonR.Content = STR_Invalid;
                        break;
                    case MixerSourceSelect.PreFader:
                        DirectSrcButtonR.Content = STR_PreFaderSend;
                        break;
                    case MixerSourceSelect.PostFader:
                        DirectSrcButtonR.Content = STR_PostFaderSend;
                        break;

                    case MixerSourceSelect.PreEQ:
                        DirectSrcButtonR.Content = STR_PreEQSend;
                        break;
                    case MixerSourceSelect.Send:
                        DirectSrcButtonR.Content = STR_InsertSend;
                        break;
                }
            }
        }
        public static readonly DependencyProperty DirectOutSrcRight_Property = DependencyProperty.Register("DirectOutSrcRight_Value", typeof(ushort), typeof(OutputTrim));

        #endregion DirectOutSrc properties ushort

        #region SendSrc properties ushort
        /// <summary>
        /// Same mapping for the left send source, written to SendSrcButtonL.
        /// </summary>
        public ushort SendSrcLeft_Value
        {
            get { return (ushort)GetValue(SendSrcLeft_Property); }
            set
            {
                SetValue(SendSrcLeft_Property, value);
                switch ((MixerSourceSelect)((short)value))
                {
                    default:
                        SendSrcButtonL.Content = STR_Invalid;
                        break;
                    case MixerSourceSelect.PreFader:
                        SendSrcButtonL.Content = STR_PreFaderSend;
                        break;
                    case MixerSourceSelect.PostFader:
                        SendSrcButtonL.Content = STR_PostFaderSend;
                        break;

                    case MixerSourceSelect.PreEQ:
                        SendSrcButtonL.Content = STR_PreEQSend;
                        break;
                    case MixerSourceSelect.Send:
                        SendSrcButtonL.Content = STR_InsertSend;
                        break;
                }
            }
        }
        public static readonly DependencyProperty SendSrcLeft_Property = DependencyProperty.Register("SendSrcLeft_Value", typeof(ushort), typeof(OutputTrim));

        // Status of DirectOut Source
        public System.Windows.Visibility DirectOutSrcLeftStatus_Value
        {
            get { return (Visibility)GetValue(DirectOutSrcLeftStatus_Property); }
            set
            {
                SetValue(DirectOutSrcLeftStatus_Property, value);
            }
        }
        /// <summary>
        /// Default Collapsed; the setter only stores the value and runs no code-behind side effect.
        /// </summary>
        public static readonly DependencyProperty DirectOutSrcLeftStatus_Property = DependencyProperty.Register("DirectOutSrcLeftStatus_Value", typeof(Visibility), typeof(OutputTrim), new PropertyMetadata(Visibility.Collapsed));

        public System.Windows.Visibility DirectOutSrcRightStatus_Value
        {
            get { return (Visibility)GetValue(DirectOutSrcRightStatus_Property); }
            set
            {
                SetValue(DirectOutSrcRightStatus_Property, value);
            }
        }
        /// <summary>
        /// Right-hand direct-out source status, default Collapsed, stored only.
        /// </summary>
        public static readonly DependencyProperty DirectOutSrcRightStatus_Property = DependencyProperty.Register("DirectOutSrcRightStatus_Value", typeof(Visibility), typeof(OutputTrim), new PropertyMetadata(Visibility.Collapsed));

        // Status of Send Source
        public System.Windows.Visibility SendSrcLeftStatus_Value
        {
            get { return (Visibility)GetValue(SendSrcLeftStatus_Property); }
            set
            {
                SetValue(SendSrcLeftStatus_Property, value);
            }
        }
        /// <summary>
        /// Left send source status, default Collapsed, stored only.
        /// </summary>
        public static readonly DependencyProperty SendSrcLeftStatus_Property = DependencyProperty.Register("SendSrcLeftStatus_Value", typeof(Visibility), typeof(OutputTrim), new PropertyMetadata(Visibility.Collapsed));

        public System.Windows.Visibility SendSrcRightStatus_Value
        {
            get { return (Visibility)GetValue(SendSrcRightStatus_Property); }
            set
            {
                SetValue(SendSrcRightStatus_Property, value);
            }
        }
        /// <summary>
        /// Right-hand send source status, default Collapsed, stored only.
        /// </summary>
        public static readonly DependencyProperty SendSrcRightStatus_Property = DependencyProperty.Register("SendSrcRightStatus_Value", typeof(Visibility), typeof(OutputTrim), new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Same source mapping for the right send, written to SendSrcButtonR.
        /// </summary>
        public ushort SendSrcRight_Value
        {
            get { return (ushort)GetValue(SendSrcRight_Property); }
            set
            {
                SetValue(SendSrcRight_Property, value);
                switch ((MixerSourceSelect)((short)value))
                {
                    default:
                        SendSrcButtonR.Content = STR_Invalid;
                        break;
                    case MixerSourceSelect.PreFader:
                        SendSrcButtonR.Content = STR_PreFaderSend;
                        break;
                    case MixerSourceSelect.PostFader:
                        SendSrcButtonR.Content = STR_PostFaderSend;
                        break;

                    case MixerSourceSelect.PreEQ:
                        SendSrcButtonR.Content = STR_PreEQSend;
                        break;
                    case MixerSourceSelect.Send:
                        SendSrcButtonR.Content = STR_InsertSend;
                        break;
                }
            }
        }
        public static readonly DependencyProperty SendSrcRight_Property = DependencyProperty.Register("SendSrcRight_Value", typeof(ushort), typeof(OutputTrim));
        #endregion SendSrc properties ushort

        #region Button Press Methods
        /// <summary>
        /// Marks the click handled so the routed event stops bubbling to parent elements, then
        /// sends the same two-byte press with the right Fx id. The Fx view state changes only when
        /// FxPatchedR_Value is assigned.
        /// </summary>
        private void OnClickFxUnitRight(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_Fx_Right);
        }

        /// <summary>
        /// Left Fx press, handled the same way, with the left Fx id.
        /// </summary>
        private void OnClickFxUnitLeft(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_Fx_Left);
        }

        /// <summary>
        /// Right Waves press; WavesViewButtonR changes only when WavesPatchedR_Value is assigned.
        /// </summary>
        private void OnClickWavesUnitRight(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_Waves_Right);
        }
        /// <summary>
        /// Left Waves press, with the left Waves id.
        /// </summary>
        private void OnClickWavesUnitLeft(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_Waves_Left);
        }

        /// <summary>
        /// Left send source press. The caption is not cycled here; it changes only when
        /// SendSrcLeft_Value is assigned.
        /// </summary>
        private void OnClickSendSourceLeft(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_SendSrcSelect_Left);
        }

        /// <summary>
        /// Right send source press; its caption follows SendSrcRight_Value.
        /// </summary>
        private void OnClickSendSourceRight(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_SendSrcSelect_Right);
        }

        /// <summary>
        /// Left direct-out source press; its caption follows DirectOutSrcLeft_Value.
        /// </summary>
        private void OnClickDirectSourceLeft(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_DirectSrcSelect_Left);
        }

        /// <summary>
        /// Right direct-out source press; its caption follows DirectOutSrcRight_Value.
        /// </summary>
        private void OnClickDirectSourceRight(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            Byte[] buffer = new Byte[2];
            buffer[0] = 0x01;
            this.m_SurfaceObj.HardwareEvent(buffer, BaseObject.HardwareEventIds.HardwareOutputTrim_DirectSrcSelect_Right);
        }

        #endregion Button Press Methods
    }
}
