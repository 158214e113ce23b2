/*
 * Shows a compact gate, compressor and side-chain panel as a WPF user control whose settings are
 * dependency properties behind CLR wrapper properties. Most wrapper setters write the dependency
 * property, raise PropertyChanged through NotifyUpdate under the wrapper's own name, and copy the
 * value into a private field. Some setters also repaint elements declared in the XAML. The
 * gate-state setter turns a bit mask into colours on three labels, and the gain-reduction setter
 * sets a rectangle's width. Those elements exist only after InitializeComponent, so the
 * constructor calls it before setting any wrapper.
 */
using CDC_Globals;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MelriRa.Properties;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for DynamicsControlSmall.xaml
    /// </summary>
    public partial class DynamicsControlSmall : UserControl, INotifyPropertyChanged
    {
        //**************************** DEFINE IS CONTROL VISIBLE PROPERTY ************************
        public static readonly DependencyProperty IsControlVisible_Property =
               DependencyProperty.Register("IsControlVisible_Value", typeof(bool), typeof(DynamicsControlSmall));
        /// <summary>
        /// Holds the last value given to IsControlVisible_Value. The dependency property is
        /// registered without metadata, so it starts at false, and the constructor sets it to true
        /// to match.
        /// </summary>
        private bool isControlVisible = true; // IsControlVisible_Value
        //****************************************************************************************

        //**************************** GATE CONTROL DEPENDENCY PROPERTIES ************************
        public static readonly DependencyProperty Gate_Depth_Property =
        DependencyProperty.Register("Gate_Depth_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        /// <summary>
        /// None of these dependency properties has metadata, so each reads as 0 or 0.0f until its
        /// wrapper is assigned. The registered names such as "Gate_Depth_Value" match the wrapper
        /// names, which XAML and bindings resolve them by.
        /// </summary>
        private float gate_Depth_Value = 0.0f;

        /// <summary>
        /// Carries a bit mask as a float. The wrapper truncates it to int and reads bits 1, 2, 4
        /// and 8 to colour the X, H and R labels.
        /// </summary>
        public static readonly DependencyProperty Gate_GateState_Property =
        DependencyProperty.Register("Gate_GateState_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float gate_GateState_Value = 0.0f;

        /// <summary>
        /// HState, RState and XState have no private field. Their setters only change the
        /// background of one label each.
        /// </summary>
        public static readonly DependencyProperty Gate_HState_Property =
            DependencyProperty.Register("Gate_HState_Value",
            typeof(int),
            typeof(DynamicsControlSmall));

        public static readonly DependencyProperty Gate_InOut_Property =
        DependencyProperty.Register("Gate_InOut_Value",
            typeof(int),
            typeof(DynamicsControlSmall));
        private int gate_InOut_Value = 0;

        public static readonly DependencyProperty Gate_RMS_Property =
        DependencyProperty.Register("Gate_RMS_Value",
            typeof(int),
            typeof(DynamicsControlSmall));
        private int gate_RMS_Value = 0;

        public static readonly DependencyProperty Gate_RState_Property =
           DependencyProperty.Register("Gate_RState_Value",
           typeof(int),
           typeof(DynamicsControlSmall));

        public static readonly DependencyProperty Gate_Threshold_Property =
        DependencyProperty.Register("Gate_Threshold_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float gate_Threshold_Value = 0.0f;

        public static readonly DependencyProperty Gate_XState_Property =
           DependencyProperty.Register("Gate_XState_Value",
           typeof(int),
           typeof(DynamicsControlSmall));
        //****************************************************************************************

        //******************* COMPRESSOR CONTROL DEPENDENCY PROPERTIES ***************************
        public static DependencyProperty Compressor_AttackTime_Property =
        DependencyProperty.Register("Compressor_AttackTime_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        /// <summary>
        /// Starts at 20, but the dependency property starts at 0, so the
        /// Compressor_AttackTime_Value getter returns 0 until the setter runs. The hold, ratio,
        /// release, side-chain frequency and Q fields have the same gap between field and property.
        /// </summary>
        private float compressor_AttackTime_Value = 20.0f;


        public static DependencyProperty Compressor_GainReduction_Property =
        DependencyProperty.Register("Compressor_GainReduction_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        /// <summary>
        /// Stores the last width given to the gain-reduction rectangle, and the setter compares
        /// each new value against it.
        /// </summary>
        private float compressor_GainReduction_Value = 0.0f;


        public static DependencyProperty Compressor_HoldTime_Property =
        DependencyProperty.Register("Compressor_HoldTime_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float compressor_HoldTime_Value = 5.0f;


        public static DependencyProperty Compressor_InOut_Property =
        DependencyProperty.Register("Compressor_InOut_Value",
            typeof(int),
            typeof(DynamicsControlSmall));
        /// <summary>
        /// The in/out setter reads this back to choose the path colour and whether the rectangle
        /// shows.
        /// </summary>
        private int compressor_InOut_Value = 0;

        public static DependencyProperty Compressor_Knee_Property =
        DependencyProperty.Register("Compressor_Knee_Value",
            typeof(int),
            typeof(DynamicsControlSmall));
        private int compressor_Knee_Value = 0;

        public static DependencyProperty Compressor_MakeUpGain_Property =
        DependencyProperty.Register("Compressor_MakeUpGain_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float compressor_MakeUpGain_Value = 0.0f;

        public static DependencyProperty Compressor_Ratio_Property =
        DependencyProperty.Register("Compressor_Ratio_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float compressor_Ratio_Value = 1.0f;

        public static DependencyProperty Compressor_ReleaseTime_Property =
        DependencyProperty.Register("Compressor_ReleaseTime_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float compressor_ReleaseTime_Value = 5.0f;

        public static DependencyProperty Compressor_RMS_Property =
        DependencyProperty.Register("Compressor_RMS_Value",
            typeof(int),
            typeof(DynamicsControlSmall));
        private int compressor_RMS_Value = 0;

        public static DependencyProperty Compressor_ThresholdLevel_Property =
        DependencyProperty.Register("Compressor_ThresholdLevel_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float compressor_ThresholdLevel_Value = 0.0f;
        //******************************************************************************************

        //******************** SIDE CHAIN CONTROL DEPENDENCY PROPERTIES *****************************
        public static readonly DependencyProperty SideChain_CutBoost_Property =
        DependencyProperty.Register("SideChain_CutBoost_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float sideChain_CutBoost_Value = 0.0f;

        public static readonly DependencyProperty SideChain_FreqSV_Property =
        DependencyProperty.Register("SideChain_FreqSV_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float sideChain_FreqSV_Value = 20.0f;

        public static readonly DependencyProperty SideChain_Q_Property =
        DependencyProperty.Register("SideChain_Q_Value",
            typeof(float),
            typeof(DynamicsControlSmall));
        private float sideChain_Q_Value = 1.0f;
        //******************************************************************************************

        //**************************** CONTROL CONSTRUCTOR *******************************************
        public DynamicsControlSmall()
        {
            // Must come first: the setters below write to XAML elements such as maincanvas,
            // gainreductrect and the gate labels, which do not exist before this call.
            InitializeComponent();
            // Sets the dependency property, whose unset default is false, so the getter agrees
            // with the field initializer. It also makes the canvas visible explicitly.
            this.IsControlVisible_Value = true;     // DEFAULT CONTROL TO BE VISIBLE
        }
        //********************************************************************************************
        public event PropertyChangedEventHandler PropertyChanged;

        //****************************** PROPERTY WRAPPERS********************************************
        public bool IsControlVisible_Value
        {
            get { return (bool)this.GetValue(IsControlVisible_Property); }
            // Bindings, styles and XAML set the dependency property directly without calling this
            // CLR setter, so the canvas visibility follows only assignments made in code. Unlike
            // most wrappers, it raises no PropertyChanged.
            set
            {
                this.SetValue(IsControlVisible_Property, value);
                this.isControlVisible = value;
                if (value == true)
                {
                    this.maincanvas.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the canvas's layout space, so the surrounding layout does not
                    // shift when it is hidden.
                    this.maincanvas.Visibility = Visibility.Hidden;
                }
            }
        }

        public float Compressor_AttackTime_Value
        {
            get { return (float)this.GetValue(Compressor_AttackTime_Property); }
            set
            {
                // Most wrappers follow this order: dependency property first, then
                // PropertyChanged, then the private field. A handler that reads the getter already
                // sees the new value, while the private field still holds the old one during the
                // event.
                this.SetValue(Compressor_AttackTime_Property, value);
                this.NotifyUpdate("Compressor_AttackTime_Value");
                this.compressor_AttackTime_Value = value;
            }
        }

        /// <summary>
        /// Sets the width of gainreductrect directly from the value, in device-independent units;
        /// for example, 12.5 gives a bar 12.5 wide. This setter raises no PropertyChanged.
        /// </summary>
        public float Compressor_GainReduction_Value
        {
            get { return (float)this.GetValue(Compressor_GainReduction_Property); }
            set
            {
                try
                {
                    // Both branches store the new value, so the bar follows rises and falls at
                    // once. The output control's setter instead steps down by one unit per call.
                    if (value >= this.compressor_GainReduction_Value)
                    {
                        this.compressor_GainReduction_Value = value;
                    }
                    else
                    {
                        this.compressor_GainReduction_Value = value;
                    }
                    // Width rejects negative values with an ArgumentException. With -3, the field
                    // holds -3, the throw skips the SetValue below, and the dependency property
                    // keeps its previous value.
                    this.gainreductrect.Width = this.compressor_GainReduction_Value;
                    this.SetValue(Compressor_GainReduction_Property, this.compressor_GainReduction_Value);
                }
                catch (System.Exception exp)
                {
                    // The exception text is logged under the process name from the application
                    // settings and not rethrown, so callers never see the failure.
                    Logger.Write(string.Format(exp.ToString()), ClassSettings.Default.ProcessName);
                }
                //-------------------------------------------
            }
        }

        public float Compressor_HoldTime_Value
        {
            get { return (float)this.GetValue(Compressor_HoldTime_Property); }
            set
            {
                this.SetValue(Compressor_HoldTime_Property, value);
                this.NotifyUpdate("Compressor_HoldTime_Value");
                this.compressor_HoldTime_Value = value;
            }
        }

        public int Compressor_InOut_Value
        {
            get { return (int)this.GetValue(Compressor_InOut_Property); }
            set
            {
                this.SetValue(Compressor_InOut_Property, value);
                this.NotifyUpdate("Compressor_InOut_Value");
                this.compressor_InOut_Value = value;
                // Any positive value counts as in: yellow path and visible bar. Zero or negative
                // gives a red path and hides the bar, while the gain-reduction setter still
                // updates its width.
                if (this.compressor_InOut_Value > 0)
                {
                    PathLeft1.Stroke = System.Windows.Media.Brushes.Yellow;
                    gainreductrect.Visibility = Visibility.Visible;
                }
                else
                {
                    PathLeft1.Stroke = System.Windows.Media.Brushes.Red;
                    gainreductrect.Visibility = Visibility.Hidden;
                }
            }
        }

        public int Compressor_Knee_Value
        {
            get { return (int)this.GetValue(Compressor_Knee_Property); }
            set
            {
                this.SetValue(Compressor_Knee_Property, value);
                this.NotifyUpdate("Compressor_Knee_Value");
                this.compressor_Knee_Value = value;
            }
        }

        public float Compressor_MakeUpGain_Value
        {
            get { return (float)this.GetValue(Compressor_MakeUpGain_Property); }
            set
            {
                this.SetValue(Compressor_MakeUpGain_Property, value);
                this.NotifyUpdate("Compressor_MakeUpGain_Value");
                this.compressor_MakeUpGain_Value = value;
            }
        }

        public float Compressor_Ratio_Value
        {
            get { return (float)this.GetValue(Compressor_Ratio_Property); }
            set
            {
                this.SetValue(Compressor_Ratio_Property, value);
                this.NotifyUpdate("Compressor_Ratio_Value");
                this.compressor_Ratio_Value = value;
            }
        }

        public float Compressor_ReleaseTime_Value
        {
            get { return (float)this.GetValue(Compressor_ReleaseTime_Property); }
            set
            {
                this.SetValue(Compressor_ReleaseTime_Property, value);
                this.NotifyUpdate("Compressor_ReleaseTime_Value");
                this.compressor_ReleaseTime_Value = value;
            }
        }

        /// <summary>
        /// Returns the gate grid of this control.
        /// </summary>
        /// <returns></returns>
        public Grid GateGridControl()
        {
            // Gives code outside the control access to the GateGrid element declared in the XAML.
            return GateGrid;
        }

        public int Compressor_RMS_Value
        {
            get { return (int)this.GetValue(Compressor_RMS_Property); }
            set
            {
                this.SetValue(Compressor_RMS_Property, value);
                this.NotifyUpdate("Compressor_RMS_Value");
                this.compressor_RMS_Value = value;
            }
        }

        public float Compressor_ThresholdLevel_Value
        {
            get { return (float)this.GetValue(Compressor_ThresholdLevel_Property); }
            set
            {
                this.SetValue(Compressor_ThresholdLevel_Property, value);
                this.NotifyUpdate("Compressor_ThresholdLevel_Value");
                this.compressor_ThresholdLevel_Value = value;
            }
        }

        public float Gate_Depth_Value
        {
            get { return (float)this.GetValue(Gate_Depth_Property); }
            set
            {
                this.SetValue(Gate_Depth_Property, value);
                this.NotifyUpdate("Gate_Depth_Value");
                this.gate_Depth_Value = value;
            }
        }

        public float Gate_GateState_Value
        {
            get { return (float)this.GetValue(Gate_GateState_Property); }
            set
            {
                this.SetValue(Gate_GateState_Property, value);
                this.NotifyUpdate("Gate_GateState_Value");
                this.gate_GateState_Value = value;

                //*************************************************
                //     UPDATE VISUAL SIGNAL LEDS - CONTROL MAST
                //**************************************************
                int i = (int)this.gate_GateState_Value;

                // The float is truncated to int, so 6.9 reads as 6. Bit 1 paints lblX red, bit 4
                // paints lblH yellow and bit 8 paints lblR blue-violet; any cleared bit gives dark
                // grey. For example, 9 gives red X, grey H and violet R. Each label's background
                // and foreground get the same brush, so the label shows as a solid block of
                // colour.
                if ((i & 1) == 0)
                    {
                        lblX.Background = System.Windows.Media.Brushes.DarkGray;
                        lblX.Foreground = System.Windows.Media.Brushes.DarkGray;
                    }
                    else
                    {
                        lblX.Background = System.Windows.Media.Brushes.Red;
                        lblX.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    // Tested after bit 1, so bit 2 overrides it: both 2 and 3 show lblX green.
                    if ((i & 2) != 0)
                    {
                        lblX.Background = System.Windows.Media.Brushes.Green;
                        lblX.Foreground = System.Windows.Media.Brushes.Green;
                    }

                if ((i & 4) == 0)
                    {
                        lblH.Background = System.Windows.Media.Brushes.DarkGray;
                        lblH.Foreground = System.Windows.Media.Brushes.DarkGray;
                    }
                    else
                    {
                        lblH.Background = System.Windows.Media.Brushes.Yellow;
                        lblH.Foreground = System.Windows.Media.Brushes.Yellow;
                    }

                if ((i & 8) == 0)
                    {
                        lblR.Background = System.Windows.Media.Brushes.DarkGray;
                        lblR.Foreground = System.Windows.Media.Brushes.DarkGray;
                    }
                    else
                    {
                        lblR.Background = System.Windows.Media.Brushes.BlueViolet;
                        lblR.Foreground = System.Windows.Media.Brushes.BlueViolet;

                    }

            }
        }

        public int Gate_HState_Value
        {
            get { return (int)this.GetValue(Gate_HState_Property); }
            set
            {
                this.SetValue(Gate_HState_Property, value);
                this.NotifyUpdate("Gate_HState_Value");

                // Uses lblH, which the gate-state mask also paints, so whichever setter runs last
                // sets the background. Only the mask setter also changes the foreground.
                lblH.Background = value > 0 ? System.Windows.Media.Brushes.Yellow : System.Windows.Media.Brushes.DarkGray;
            }
        }

        public int Gate_InOut_Value
        {
            get { return (int)this.GetValue(Gate_InOut_Property); }
            set
            {
                this.SetValue(Gate_InOut_Property, value);
                this.NotifyUpdate("Gate_InOut_Value");
                this.gate_InOut_Value = value;

                // Sets the opacity of all three gate labels together: full when the gate is in,
                // 0.2 when the value is zero or negative. Their colours stay as they are, so the
                // mask and state setters can still repaint them while dimmed.
                if (this.gate_InOut_Value > 0)
                {
                    this.lblX.Opacity = lblH.Opacity = lblR.Opacity = 1.0;
                }
                else
                {
                    this.lblX.Opacity = lblH.Opacity = lblR.Opacity = 0.2;
                }
            }
        }

        public int Gate_RMS_Value
        {
            get { return (int)this.GetValue(Gate_RMS_Property); }
            set
            {
                this.SetValue(Gate_RMS_Property, value);
                this.NotifyUpdate("Gate_RMS_Value");
                this.gate_RMS_Value = value;
            }
        }

        public int Gate_RState_Value
        {
            get { return (int)this.GetValue(Gate_RState_Property); }
            set
            {
                this.SetValue(Gate_RState_Property, value);
                this.NotifyUpdate("Gate_RState_Value");

                // Paints lblR yellow here, whereas the mask's bit 8 paints it blue-violet; the
                // last setter to run decides the colour.
                lblR.Background = value > 0 ? System.Windows.Media.Brushes.Yellow : System.Windows.Media.Brushes.DarkGray;
            }
        }

        public float Gate_Threshold_Value
        {
            get { return (float)this.GetValue(Gate_Threshold_Property); }
            set
            {
                this.SetValue(Gate_Threshold_Property, value);
                this.NotifyUpdate("Gate_Threshold_Value");
                this.gate_Threshold_Value = value;
            }
        }

        public int Gate_XState_Value
        {
            get { return (int)this.GetValue(Gate_XState_Property); }
            set
            {
                this.SetValue(Gate_XState_Property, value);
                this.NotifyUpdate("Gate_XState_Value");

                // Paints lblX yellow here, whereas the mask uses red or green; the last setter to
                // run decides the colour.
                lblX.Background = value > 0 ? System.Windows.Media.Brushes.Yellow : System.Windows.Media.Brushes.DarkGray;
            }
        }

        public float SideChain_CutBoost_Value
        {
            get { return (float)this.GetValue(SideChain_CutBoost_Property); }
            set
            {
                this.SetValue(SideChain_CutBoost_Property, value);
                this.NotifyUpdate("SideChain_CutBoost_Value");
                this.sideChain_CutBoost_Value = value;
            }
        }
        public float SideChain_FreqSV_Value
        {
            get { return (float)this.GetValue(SideChain_FreqSV_Property); }
            set
            {
                this.SetValue(SideChain_FreqSV_Property, value);
                this.NotifyUpdate("SideChain_FreqSV_Value");
                this.sideChain_FreqSV_Value = value;
            }
        }

        public float SideChain_Q_Value
        {
            get { return (float)this.GetValue(SideChain_Q_Property); }
            set
            {
                this.SetValue(SideChain_Q_Property, value);
                this.NotifyUpdate("SideChain_Q_Value");
                this.sideChain_Q_Value = value;
            }
        }
        //******************************************************************************************

        //**************************** NOTIFY PROPERTY CHANGES ***************************
        private void NotifyUpdate(string fieldName)
        {
            // Does nothing when no handler is attached. The string passed is the wrapper's
            // property name, which is what binding clients match on.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        public void setSafeBorder(bool IsSafeVisible)
        {
            // BooleanToVisibilityConverter maps false to Collapsed, so the hidden border gives up
            // its layout space, unlike the Hidden used for maincanvas.
            DynamicsSafeBorder.Visibility = (Visibility)new System.Windows.Controls.BooleanToVisibilityConverter().Convert(IsSafeVisible, null, null, null);
        }
    }
}
