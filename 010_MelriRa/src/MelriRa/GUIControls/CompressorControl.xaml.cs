/*
 * Draws a compressor transfer curve from threshold and ratio values into two polylines: a steep
 * segment up to the threshold and a flatter segment above it, whose slope is set by the ratio.
 * Both dependency properties share one change callback, which copies the new value into the
 * matching public field and redraws. The CLR setters do the same, so the graph updates whether a
 * value arrives by binding or by code. The constructor draws once from threshold 3.5 and ratio
 * 0.5, before any property is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Markup;


namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for CompressorControl.xaml
    /// </summary>
    public partial class CompressorControl : UserControl
    {
        /// <summary>
        /// Working copies used for drawing. The dependency properties' defaults of 0 are not
        /// applied here, so until a property changes, the graph uses the constructor's values.
        /// </summary>
        public double localratiovalue;
        public double localthresholdvalue;

        public CompressorControl()
        {
            InitializeComponent();

            localthresholdvalue = 3.5;
            localratiovalue = 0.5;
            DrawCompressorGraph(localthresholdvalue, localratiovalue);
        }

        public static readonly DependencyProperty RatioValueProperty = DependencyProperty.Register("RatioValue", typeof(double), typeof(MelriRa.GUIControls.CompressorControl), new PropertyMetadata(0.0, OnGraphValueChanged));

        private static void OnGraphValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CompressorControl control = (CompressorControl)d;
            // Any property other than ratio is treated as threshold, since only these two
            // properties register this callback.
            if (e.Property == RatioValueProperty) control.localratiovalue = (double)e.NewValue;
            else control.localthresholdvalue = (double)e.NewValue;
            control.DrawCompressorGraph(control.localthresholdvalue, control.localratiovalue);
        }
        public double RatioValue
        {
            get { return (double)(GetValue(RatioValueProperty)); }

            set
            {
                SetValue(RatioValueProperty, value);
                localratiovalue = value;
                DrawCompressorGraph(localthresholdvalue, localratiovalue);
            }
        }

        public static readonly DependencyProperty ThresholdValueProperty = DependencyProperty.Register("ThresholdValue", typeof(double), typeof(MelriRa.GUIControls.CompressorControl), new PropertyMetadata(0.0, OnGraphValueChanged));
        public double ThresholdValue
        {
            get { return (double)(GetValue(ThresholdValueProperty)); }

            set
            {
                SetValue(ThresholdValueProperty, value);
                localthresholdvalue = value;
                DrawCompressorGraph(localthresholdvalue, localratiovalue);
            }
        }

        /// <summary>
        /// Rebuilds both polylines over 21 steps, with i running from 0 to 20, placed 4 pixels
        /// apart starting at x = 20. The y value counts down from 70 because screen y grows
        /// downward.
        /// </summary>
        private void DrawCompressorGraph(double locthreshval, double locratioval)
        {
            this.polyline.Points.Clear();
            this.polyline1.Points.Clear();

            Point pt1 = new Point();
            Point pt2 = new Point();

            // pixes per division in x-axis 
            const double dx = 4.0;
            // divisions in the y-axis 
            const double dy = 3.0;
            bool first = true;
            double max = -10000;
            double maxtest = 0.0;
            for (int i = (int)(locthreshval); i <= 20;  i++)
            {
                maxtest = (0.5 * (i * dy));
                if (maxtest >= max) max = maxtest;
            }

            double vscale = (70.0 - locthreshval) / max;
            double linescale = 2.0;
            for (int i = 0; i <=  20;  i++)
            {
                // Below the threshold, each step rises 6 pixels; with threshold 3.5, the values i
                // = 0 to 3 give (20,70), (24,64), (28,58) and (32,52).
                if (i <= locthreshval)
                {
                    pt1.X = i * dx + 20;
                    pt1.Y = 70.0 - i * linescale * dy;
                    this.polyline.Points.Add(pt1);
                }
                else
                {
                    if (first)
                    {
                        first = false;
                        pt2.X = (i - 1) * dx;
                        pt2.Y = 70.0 - dy * linescale * locthreshval;
                        // The upper segment starts at the last lower point so that the two lines
                        // join.
                        pt2.X = pt1.X;
                        pt2.Y = pt1.Y;
                        this.polyline1.Points.Add(pt2);
                    }
                    pt2.X = i * dx + 20;
                    // Above the threshold, each step rises 3 × ratio pixels; with threshold 3.5
                    // and ratio 0.5, i = 4 gives 70 − 3 × (7 + 0.25) = 48.25 at x = 36. A
                    // threshold of 20 or more leaves this polyline empty.
                    pt2.Y = 70.0 - dy * ((locthreshval * linescale + locratioval * (i - locthreshval)));
                    this.polyline1.Points.Add(pt2);
                }
            }
        }

        private void OnCompressorDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Highlights the border on double click; nothing in this class sets it back.
            this.control_border.BorderBrush = Brushes.Turquoise;
        }
    }
}
