/*
 * Shows a compact compressor and side-chain panel as a WPF user control with the same wrapper
 * pattern as the input control: each setter writes its dependency property and copies the value
 * into a private field, and most also raise PropertyChanged. The gain-reduction setter drives the
 * width of gainreductrectOutput, taking rises at once but falling by only one unit per call, so
 * the bar decays over repeated updates. The in/out setter colours a path and shows or hides that
 * bar. Setters write XAML elements, so the constructor runs InitializeComponent before setting
 * visibility.
 */
using CDC_Globals;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for DynamicsControlSmallOutput.xaml
    /// </summary>
    public partial class DynamicsControlSmallOutput : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty IsControlVisible_Property =
               DependencyProperty.Register("IsControlVisible_Value", typeof(bool), typeof(DynamicsControlSmallOutput));
        /// <summary>
        /// Holds the last value given to IsControlVisible_Value. The dependency property starts at
        /// false, so the constructor sets it to true to match.
        /// </summary>
        private bool isControlVisible = true; // IsControlVisible_Value

        //******************* COMPRESSOR CONTROL DEPENDENCY PROPERTIES ***************************
        public static DependencyProperty Compressor_AttackTime_Property =
        DependencyProperty.Register("Compressor_AttackTime_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        /// <summary>
        /// The dependency properties have no metadata, so they read as 0 until set; here the getter
        /// returns 0 while this field starts at 20.
        /// </summary>
        private float compressor_AttackTime_Value = 20.0f;

        public static DependencyProperty Compressor_GainReduction_Property =
        DependencyProperty.Register("Compressor_GainReduction_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        /// <summary>
        /// Stores the bar's current width. Each new gain-reduction value is compared against it,
        /// and it falls at most one unit per call.
        /// </summary>
        private float compressor_GainReduction_Value = 0.0f;

        public static DependencyProperty Compressor_HoldTime_Property =
        DependencyProperty.Register("Compressor_HoldTime_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float compressor_HoldTime_Value = 5.0f;

        public static DependencyProperty Compressor_InOut_Property =
        DependencyProperty.Register("Compressor_InOut_Value",
            typeof(int),
            typeof(DynamicsControlSmallOutput));
        private int compressor_InOut_Value = 0;

        public static DependencyProperty Compressor_Knee_Property =
        DependencyProperty.Register("Compressor_Knee_Value",
            typeof(int),
            typeof(DynamicsControlSmallOutput));
        private int compressor_Knee_Value = 0;

        public static DependencyProperty Compressor_MakeUpGain_Property =
        DependencyProperty.Register("Compressor_MakeUpGain_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float compressor_MakeUpGain_Value = 0.0f;

        public static DependencyProperty Compressor_Ratio_Property =
        DependencyProperty.Register("Compressor_Ratio_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float compressor_Ratio_Value = 1.0f;

        public static DependencyProperty Compressor_ReleaseTime_Property =
        DependencyProperty.Register("Compressor_ReleaseTime_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float compressor_ReleaseTime_Value = 5.0f;

        public static DependencyProperty Compressor_RMS_Property =
        DependencyProperty.Register("Compressor_RMS_Value",
            typeof(int),
            typeof(DynamicsControlSmallOutput));
        private int compressor_RMS_Value = 0;

        public static DependencyProperty Compressor_ThresholdLevel_Property =
        DependencyProperty.Register("Compressor_ThresholdLevel_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float compressor_ThresholdLevel_Value = 0.0f;
        //******************************************************************************************

        //******************** SIDE CHAIN CONTROL DEPENDENCY PROPERTIES *****************************
        public static readonly DependencyProperty SideChain_CutBoost_Property =
        DependencyProperty.Register("SideChain_CutBoost_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float sideChain_CutBoost_Value = 0.0f;

        public static readonly DependencyProperty SideChain_FreqSV_Property =
        DependencyProperty.Register("SideChain_FreqSV_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float sideChain_FreqSV_Value = 20.0f;

        public static readonly DependencyProperty SideChain_Q_Property =
        DependencyProperty.Register("SideChain_Q_Value",
            typeof(float),
            typeof(DynamicsControlSmallOutput));
        private float sideChain_Q_Value = 1.0f;
        //******************************************************************************************

        public DynamicsControlSmallOutput()
        {
            // Must come before the next line, whose setter writes maincanvas, an element created
            // by this call.
            InitializeComponent();
            this.IsControlVisible_Value = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsControlVisible_Value
        {
            get { return (bool)this.GetValue(IsControlVisible_Property); }
            set
            {
                // As in the input control, bindings and styles set the dependency property without
                // calling this setter, so only assignments in code change the canvas. No
                // PropertyChanged is raised.
                this.SetValue(IsControlVisible_Property, value);
                this.isControlVisible = value;
                if (value == true)
                {
                    this.maincanvas.Visibility = Visibility.Visible;
                }
                else
                {
                    this.maincanvas.Visibility = Visibility.Hidden;
                }
            }
        }

        //************* COMPRESSOR INPUT PROPERTY WRAPPERS *****************************************
        public float Compressor_AttackTime_Value
        {
            get { return (float)this.GetValue(Compressor_AttackTime_Property); }
            set
            {
                // Order: dependency property, then PropertyChanged, then the private field.
                // Handlers reading the getter see the new value.
                this.SetValue(Compressor_AttackTime_Property, value);
                this.NotifyUpdate("Compressor_AttackTime_Value");
                this.compressor_AttackTime_Value = value;
            }
        }

        public float Compressor_GainReduction_Value
        {
            get { return (float)this.GetValue(Compressor_GainReduction_Property); }
            set
            {
                try
                {
                    // A higher or equal value is taken at once. A lower one only steps the stored
                    // width down by 1 per call. For example, stored 10 and three calls with 4 give
                    // 9, 8, 7; a later call with 8 jumps to 8 because 8 >= 7.
                    if (value >= this.compressor_GainReduction_Value)
                    {
                        this.compressor_GainReduction_Value = value;
                    }
                    else
                    {
                        // Once the width reaches zero it stays there, so repeated low values stop
                        // the decay at zero. From 5 with value 0, the widths go 4, 3, 2, 1, 0.
                        if (this.compressor_GainReduction_Value != 0)
                        {
                            this.compressor_GainReduction_Value--;
                        }
                    }
                    // Width rejects negative values with an ArgumentException, which skips the
                    // SetValue below and leaves the dependency property at its previous value.
                    // Unlike the other wrappers, this setter raises no PropertyChanged.
                    this.gainreductrectOutput.Width = this.compressor_GainReduction_Value;
                    this.SetValue(Compressor_GainReduction_Property, this.compressor_GainReduction_Value);
                }
                catch (Exception exp)
                {
                    // Logs the exception under the process name from the settings and does not
                    // rethrow, so callers never see the failure.
                    Logger.Write(string.Format(exp.ToString()), ClassSettings.Default.ProcessName);
                }
                //-----------------------------------------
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
                // A positive value gives a yellow path and shows the bar. Zero or negative gives a
                // red path and hides the bar, while its width keeps following the gain-reduction
                // setter.
                if (this.compressor_InOut_Value > 0)
                {
                    PathLeft1.Stroke = System.Windows.Media.Brushes.Yellow;
                    gainreductrectOutput.Visibility = Visibility.Visible;
                    
                }
                else
                {
                    PathLeft1.Stroke = System.Windows.Media.Brushes.Red;
                    gainreductrectOutput.Visibility = Visibility.Hidden;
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
        //******************************************************************************************

        //******************** SIDE CHAIN PROPERTY WRAPPERS ****************************************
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

        private void NotifyUpdate(string fieldName)
        {
            // Does nothing without subscribers. The wrapper's name is passed so binding clients
            // can match the changed property.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        public void setSafeBorder(bool IsSafeVisible)
        {
            // False maps to Collapsed through BooleanToVisibilityConverter, so the border frees
            // its layout space, unlike the Hidden used for maincanvas.
            DynamicsSafeBorder.Visibility = (Visibility)new System.Windows.Controls.BooleanToVisibilityConverter().Convert(IsSafeVisible, null, null, null);
        }
    }
}
