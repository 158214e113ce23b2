/*
 * A WPF control that shows a high-pass filter's on/off state and its response curve, and sends
 * filter commands to a surface object. Setting HPF_FreqSV_Value in code writes the frequency into
 * the shared eqd high-pass data, has CalcEQGraphicInd compute the curve into array0, plots it with
 * DrawPointArray and puts the frequency text in the label. Setting HPF_ByPassSV_Value switches the
 * ON/OFF indicator. Mouse handlers, CallEQ_Bypass and CallEQ_Flat send two-byte hardware events
 * through m_SurfaceObj, so HPF_SurfaceObjectSV_Value must be set before any of them runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using Galritra.Objects;
using System.Windows.Input;
using System;

namespace MelriRa.GUIControls
{
    public partial class EQ_HighPassFilter : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// WPF bindings and styles call SetValue directly, so the extra work in the CLR setters
        /// below (redraw, label update, PropertyChanged) only happens when a property is assigned
        /// in code.
        /// </summary>
        public static readonly DependencyProperty EQ_GENERAL_BYPASSV_Property = DependencyProperty.Register("EQ_GENERAL_BYPASSV_Value", typeof(int), typeof(EQ_HighPassFilter));
        public static readonly DependencyProperty EQ_FREQUENCYRANGE_Property = DependencyProperty.Register("EQ_FREQUENCYRANGE_Value", typeof(int), typeof(EQ_HighPassFilter));
        public static readonly DependencyProperty EQ_GENERAL_FLATSV_Property = DependencyProperty.Register("EQ_GENERAL_FLATSV_Value", typeof(int), typeof(EQ_HighPassFilter));
        public static readonly DependencyProperty HPF_ByPassSV_Property = DependencyProperty.Register("HPF_ByPassSV_Value", typeof(int), typeof(EQ_HighPassFilter));
        public static readonly DependencyProperty HPF_FreqSV_Property = DependencyProperty.Register("HPF_FreqSV_Value", typeof(float), typeof(EQ_HighPassFilter));
        public static readonly DependencyProperty HPF_SurfaceObj_Property = DependencyProperty.Register("HPF_SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(EQ_HighPassFilter));

        /// <summary>
        /// Sizes both eqd and array0 in the constructor, and DrawPointArray loops up to it, so
        /// changing it after construction leaves them mismatched.
        /// </summary>
        public int NUMBEROFPOINTS = 360;
        public float[] array0;

        public int EQ_GENERAL_BYPASSV_Value
        {
            get { return (int)GetValue(EQ_GENERAL_BYPASSV_Property); }
            set { SetValue(EQ_GENERAL_BYPASSV_Property, value); eQ_GENERAL_BYPASSV_Value = value; NotifyUpdate("EQ_GENERAL_BYPASSV_Value"); }
        }
        private int eQ_GENERAL_BYPASSV_Value;

        public int EQ_FREQUENCYRANGE_Value
        {
            get { return (int)GetValue(EQ_FREQUENCYRANGE_Property); }
            set
            {
                // Unlike the other int setters, this one raises no PropertyChanged.
                SetValue(EQ_FREQUENCYRANGE_Property, value); eQ_FREQUENCYRANGE_Value = value;
            }
        }
        private int eQ_FREQUENCYRANGE_Value;

        public int EQ_GENERAL_FLATSV_Value
        {
            get { return (int)GetValue(EQ_GENERAL_FLATSV_Property); }
            set { SetValue(EQ_GENERAL_FLATSV_Property, value); eQ_GENERAL_FLATSV_Value = value; NotifyUpdate("EQ_GENERAL_FLATSV_Value"); }
        }
        private int eQ_GENERAL_FLATSV_Value;

        public int HPF_ByPassSV_Value
        {
            get { return (int)GetValue(HPF_ByPassSV_Property); }
            set
            {
                SetValue(HPF_ByPassSV_Property, value);
                NotifyUpdate("HPF_ByPassSV_Value");
                HPF_ByPassSV_value = value;
                // Only the value 1 shows the indicator, and every other value shows OFF.
                if (HPF_ByPassSV_value == 1) showindicator = true; else showindicator = false;
                UpdateIndicator();
                // This setter does not change the label, so ValueString gets whatever the
                // frequency setter or DrawEQ_HPFGrpah last wrote.
                ValueString = indicatorlabel.Content.ToString();
            }
        }
        private int HPF_ByPassSV_value;

        public float HPF_FreqSV_Value
        {
            get { return (float)GetValue(HPF_FreqSV_Property); }
            set
            {
                SetValue(HPF_FreqSV_Property, value);
                HPF_FreqSV_value = value;
                // The frequency must be stored before the calculation so the curve reflects the
                // new value.
                eqd.eqdataHP.lc.freq = HPF_FreqSV_value;
                // array0 is passed in here and then plotted on the next line, so it holds the
                // curve values after this call.
                eqd.CalcEQGraphicInd(eqd.eqdataHP, 44100f, 20, 20000, NUMBEROFPOINTS, 0, 0, false, array0);
                DrawPointArray(array0);
                // The format drops trailing zeros, so 80.5 gives "80.5 Hz" and 100 gives "100 Hz".
                indicatorlabel.Content = string.Format(BaseObject.CultureNumberFormat, "{0:0.##}", HPF_FreqSV_value) + " Hz";
                ValueString = indicatorlabel.Content.ToString();
                NotifyUpdate("HPF_FreqSV_Value");
            }
        }
        private float HPF_FreqSV_value;

        public SurfaceObject HPF_SurfaceObjectSV_Value
        {
            get 
            {
                return (SurfaceObject)GetValue(HPF_SurfaceObj_Property); 
            }
            set
            {
                SetValue(HPF_SurfaceObj_Property, value);
                // The hardware event methods use this field, not the dependency property.
                m_SurfaceObj = value;
            }
        }
        private SurfaceObject m_SurfaceObj;
        
        public EQDATA_Class eqd;
        public event PropertyChangedEventHandler PropertyChanged;
        bool showindicator = true;

        public string ValueString { get; set; }

        // constructor
        public EQ_HighPassFilter()
        {
            InitializeComponent();
            eqd = new EQDATA_Class(NUMBEROFPOINTS);
            array0 = new float[NUMBEROFPOINTS];
            eqd.eqdataHP = new EQDATA_Class.EQ_DATA();
            eqd.eqdataHP.numlc = 1;
            eqd.eqdataHP.lc.bypass = 0;
            eqd.eqdataHP.lc.slope = 4;
            eqd.eqdataHP.lc.type = 0;
            // Reads the dependency property default here, which is 0 for a float registered
            // without metadata.
            eqd.eqdataHP.lc.freq = HPF_FreqSV_Value;
            eqd.eqdataHP.lc.freqMin = 10.0f;
            eqd.eqdataHP.lc.freqMax = 20000.0f;
            eqd.eqdataHP.lc.boValidFreqInit = false;

            ValueString = indicatorlabel.Content.ToString();
        }

        public float[] GetDataArray()
        {
            return array0;
        }

        public void CallEQ_Bypass()
        {
            // The buffer is two bytes, with the first set to 1 and the second left at 0.
            Byte[] data = new byte[2];
            data[0] = 0x1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareEQ_BYPASS);
        }

        public void CallEQ_Flat()
        {
            Byte[] data = new byte[2];
            data[0] = 0x1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareEQ_FLAT);
        }

        private void OnMouseDownOffHighPassfiler(object sender, MouseButtonEventArgs e)
        {
            Byte[] data = new byte[2];
            data[0] = 0x1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareEQ_HPF);

        }

        /// <summary>
        /// Draws a fixed-shape curve shifted right by the frequency, with input capped at 400. Each
        /// step eases y 1.8% toward the step index, and X runs from 45 + 81*freq/400 down by one
        /// per step. At 400 the first X is 126 and drawing stops at step 89, where X reaches 37.
        /// </summary>
        public void DrawEQ_HPFGrpah(float freqval)
        {
            Point curveValue;
            curveValue = new Point(0, 0);
            double rx, ry;
            double y = curveValue.Y;
            // polylinevertid is cleared, but nothing is added to it here.
            polyline.Points.Clear();
            polylinevertid.Points.Clear();

            if (freqval > 400)
            {
                freqval = 400;
            }

            curveValue.X = 215;
            curveValue.Y = 95;
            polyline.Points.Add(curveValue);
            for (int i = 0; i <= 200; i++)
            {
                curveValue.X = i;
                rx = curveValue.X;
                curveValue.Y = y + 0.018 * (rx - y);
                ry = curveValue.Y;
                curveValue.X = 45 - curveValue.X + ((81.0f * freqval) / 400.0f);
                y = ry;
                curveValue.Y = (1.5 * curveValue.Y) + 95;

                // Stops at the first point that leaves the plot area (Y of 165 or more, or X of 37
                // or less) rather than skipping it.
                if (curveValue.Y < 165 && curveValue.X > 37)
                    polyline.Points.Add(curveValue);
                else
                    break;
            }
            float freq_khz = freqval / 1000;
            // The label shows kilohertz with one decimal, so 400 becomes "0.4 kHz".
            indicatorlabel.Content = (string.Format(BaseObject.CultureNumberFormat, "{0:0.0}", freq_khz)) + " kHz";
        }

        private void NotifyUpdate(string fieldName)
        {
            // PropertyChanged is null when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        public void DrawPointArray(float[] arr)
        {
            float max = 67;
            polyline.Points.Clear();
            // One unit of curve value is about 1.86 pixels (67/36) vertically.
            float linindic = max / 36;

            Point curveValue;

            curveValue = new Point(0, 0);

            for (int i = 0; i < NUMBEROFPOINTS; i++)
            {
                curveValue.X = i - 60;
                // The zero line is at Y 97. A value of -6 gives (int)11.17 = 11, so Y is 108, and
                // positive values move up.
                double tmp = 30 + max + (int)((-1) * array0[i] * linindic);
                curveValue.Y = tmp;

                // X is i - 60, so only indices 97 through 268 fall inside the 37 to 208 window.
                if (curveValue.X <= 208)
                    if (curveValue.Y <= 165 && curveValue.X >= 37)
                        polyline.Points.Add(curveValue);
            }
        }

        private void UpdateIndicator()
        {
            // When the filter is on, both the OFF label and the canvas are hidden. When it is off,
            // they are shown in red.
            if (showindicator)
            {
                OffOn.Foreground = Brushes.GreenYellow;
                labelEQHPF.Foreground = Brushes.Yellow;
                OffOn.Content = "ON";
                OffOn.Visibility = Visibility.Hidden;
                ScreenCanvas.Visibility = Visibility.Hidden;
            }
            else if (!showindicator)
            {
                ScreenCanvas.Visibility = Visibility.Visible;
                labelEQHPF.Foreground = Brushes.Red;
                OffOn.Foreground = Brushes.Red;
                OffOn.Content = "OFF";
                OffOn.Visibility = Visibility.Visible;
            }
        }

        private void OnMouseDownShowIndicator(object sender, MouseButtonEventArgs e)
        {
            // Marks the event handled so it does not bubble on to parent elements. It sends the
            // same HPF event as OnMouseDownOffHighPassfiler.
            e.Handled = true;
            Byte[] data = new byte[2];
            data[0] = 0x1;
            m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareEQ_HPF);
        }
    }
}
