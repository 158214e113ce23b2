/*
 * Shows one equaliser band as a response curve plus a text readout, and forwards touches on it as
 * hardware events. Each setter of the frequency, gain, Q and shelf properties stores the value in
 * a private field and writes it into the sections of FilterData. It then has eqd.CalcEQGraphicInd
 * fill PointArray, redraws the polyline through DrawPointArray, and rebuilds indicatorlabel and
 * ValueString. FilterType chooses the layout and the drawing scale, and ByPassSV_Value switches
 * the ON/OFF overlay. The click handlers call into the SurfaceObject cached by
 * SurfaceObjectSV_Value, so that property must be set before the user can touch the control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Threading;
using Galritra;
using Galritra.Data;
using Galritra.Objects;
using System.Runtime.CompilerServices;
using static Galritra.Objects.BaseObject;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for EQ_GenericFilter.xaml
    /// </summary>
    public partial class EQ_GenericFilter : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// PointArray is sized from this value in the constructor and DrawPointArray loops up to
        /// it, so it must not change after construction. The literal 360 passed to CalcEQGraphicInd
        /// in two setters also has to match it.
        /// </summary>
        public int NUMBEROFPOINTS = 360;  // may be possible from SURFACEGUI

        public float[] PointArray;  // Graphic filter response magnitude values
        public EQDATA_Class eqd;   // Class to calcualte filter responses

        /// <summary>
        /// Taken in the constructor from index FilterType, which at that point still holds its
        /// registered default of 0. Every setter edits its bell, shelf and cut sections and passes
        /// it to CalcEQGraphicInd.
        /// </summary>
        private EQDATA_Class.EQ_DATA FilterData;   // local filter data

        /// <summary>
        /// Mirrors ShelfSV_Value. Any value above 0 means shelf mode, which zeroes the bell gain
        /// and drops Q from the readout.
        /// </summary>
        private int ShelfSV_value = 0;
        /// <summary>
        /// Set from ByPassSV_Value, true only for the value 1, and read by UpdateIndicator.
        /// </summary>
        private bool showindicator = true;

        #region Dependency Property register

        /// <summary>
        /// Registered under the name FilterName, with the default title text as its initial value.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
          DependencyProperty.Register("FilterName", typeof(string), typeof(EQ_GenericFilter), new UIPropertyMetadata("EQ Generic Filter"));

        public static readonly DependencyProperty FilterTypeProperty =
          DependencyProperty.Register("FilterType", typeof(byte), typeof(EQ_GenericFilter), new UIPropertyMetadata((byte)0));

        /// <summary>
        /// Registered without metadata, so like the other numeric properties below it reads 0 until
        /// assigned, whatever the private fields hold.
        /// </summary>
        public static readonly DependencyProperty ByPassSV_Property =
          DependencyProperty.Register("ByPassSV_Value", typeof(int), typeof(EQ_GenericFilter));
        private int ByPassSV_value;

        public static readonly DependencyProperty FreqSV_Property =
          DependencyProperty.Register("FreqSV_Value", typeof(float), typeof(EQ_GenericFilter));
        private float FreqSV_value;

        public float FrequencyMaximumSV_value;
        public static readonly DependencyProperty FrequencyMaximumSV_Property =
          DependencyProperty.Register("FrequencyMaximumSV_Value", typeof(float), typeof(EQ_GenericFilter));

        public float FrequencyMinimumSV_value;
        public static readonly DependencyProperty FrequencyMinimumSV_Property =
          DependencyProperty.Register("FrequencyMinimumSV_Value", typeof(float), typeof(EQ_GenericFilter));

        public static readonly DependencyProperty GainSV_Property =
          DependencyProperty.Register("GainSV_Value", typeof(float), typeof(EQ_GenericFilter));
        private float GainSV_value;

        public static readonly DependencyProperty QSV_Property =
          DependencyProperty.Register("QSV_Value", typeof(float), typeof(EQ_GenericFilter));
        private float QSV_value;

        public static readonly DependencyProperty ShelfSV_Property =
          DependencyProperty.Register("ShelfSV_Value", typeof(int), typeof(EQ_GenericFilter));

        /// <summary>
        /// Holds the object that receives hardware events; the setter also copies it into
        /// m_SurfaceObj for the click handlers.
        /// </summary>
        public static readonly DependencyProperty SurfaceObj_Property =
                DependencyProperty.Register("SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(EQ_GenericFilter));
        private SurfaceObject m_SurfaceObj;  // used for checkbox u pdates

        #endregion Dependency Property register

        #region Constructor
        /// <summary>
        /// InitializeComponent runs first because the setters touch the named XAML elements. The
        /// fields set here seed FilterData, but the dependency properties keep their defaults, so
        /// GainSV_Value and QSV_Value read 0 and the readout shows 0.0 dB until they are assigned.
        /// </summary>
        public EQ_GenericFilter()
        {
            this.InitializeComponent();
            FrequencyMinimumSV_value = 10f;
            FrequencyMaximumSV_value = 20000f;
            FreqSV_value = 20000.0f;
            GainSV_value = 18.0f;
            QSV_value = 1.0f;
            PointArray = new float[NUMBEROFPOINTS];  // Graphic filter response magnitude values
            eqd = new EQDATA_Class(NUMBEROFPOINTS);   // Class to calcualte filter responses
            // FilterType is still 0 here, so the entry is created at index 0 and FilterData is
            // taken from it; later FilterType changes do not re-fetch it.
            eqd.EQFilters[FilterType] = new EQDATA_Class.EQ_DATA();
            FilterData = eqd.EQFilters[FilterType];
            FilterData.numbell = 1;
            FilterData.bell.bypass = 0;
            FilterData.bell.type = 5;
            FilterData.bell.freq = FreqSV_value;
            FilterData.bell.boValidQInit = false;
            FilterData.bell.boValidGainInit =false;
            FilterData.bell.boValidFreqInit =false;
            FilterData.bell.gain = GainSV_value;
            FilterData.bell.q = QSV_value;
            FilterData.hs.bypass = 0;
            FilterData.hs.freq = FreqSV_value;
            FilterData.hs.gain = GainSV_value;
            FilterData.hs.q = QSV_value;
            FilterData.ls.bypass = 0;
            FilterData.ls.freq = FreqSV_value;
            FilterData.ls.gain = GainSV_value;
            FilterData.ls.q = QSV_value;
            // Both cut sections start at slope 4 and type 0 with a 10 to 20000 range, and at the
            // same 20000 start frequency as the bell and shelves.
            FilterData.numlc = 1;
            FilterData.hc.bypass = 0;
            FilterData.hc.slope = 4;
            FilterData.hc.type = 0;
            FilterData.hc.freq = FreqSV_value;
            FilterData.hc.freqMin = 10f;
            FilterData.hc.freqMax = 20000f;
            FilterData.hc.boValidFreqInit =false;
            FilterData.lc.bypass = 0;
            FilterData.lc.slope = 4;
            FilterData.lc.type = 0;
            FilterData.lc.freq = FreqSV_value;
            FilterData.lc.freqMin = 10f;
            FilterData.lc.freqMax = 20000f;
            FilterData.lc.boValidFreqInit = false;
        }

        #endregion  Constructor


        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion //Events

        #region PropertyChanged Methods


        public String FilterName
        {
            get { return (String)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }


        /// <summary>
        /// Resizes the control and swaps panels. Pass types get a 240 wide control with PassBand;
        /// band types get a 360 wide one with MidBands, and only the low and high band types show
        /// the shelf button. Any other value just stores the type. Like every wrapper here, this
        /// runs only when code assigns through it; WPF bindings and styles call SetValue directly
        /// and skip it.
        /// </summary>
        public byte FilterType
        {
            get { return (byte)GetValue(FilterTypeProperty); }
            set
            {
                SetValue(FilterTypeProperty, value);

                switch ((EQFilterTypes)value)
                {
                    case EQFilterTypes.EQ_HighPassFilter:
                    case EQFilterTypes.EQ_LowPassFilter:
                        this.Width = 240;
                        MidBands.Visibility = System.Windows.Visibility.Hidden;
                        PassBand.Visibility = System.Windows.Visibility.Visible;
                        ShelfButton.Visibility = System.Windows.Visibility.Hidden;
                        TouchOnCanvas.Width = 181;
                        break;
                    case EQFilterTypes.EQ_LowMidBandFilter:
                    case EQFilterTypes.EQ_HighMidBandFilter:
                        this.Width = 360;
                        MidBands.Visibility = System.Windows.Visibility.Visible;
                        PassBand.Visibility = System.Windows.Visibility.Hidden;
                        ShelfButton.Visibility = System.Windows.Visibility.Hidden;
                        TouchOnCanvas.Width = 323;
                        break;
                    case EQFilterTypes.EQ_LowBandFilter:
                    case EQFilterTypes.EQ_HFBandFilter:
                        this.Width = 360;
                        MidBands.Visibility = System.Windows.Visibility.Visible;
                        PassBand.Visibility = System.Windows.Visibility.Hidden;
                        ShelfButton.Visibility = System.Windows.Visibility.Visible;
                        TouchOnCanvas.Width = 323;
                        break;
                }
            }
        }



        /// <summary>
        /// Only 1 counts as on; any other value shows the red OFF overlay through UpdateIndicator.
        /// PropertyChanged fires before the field and indicator are updated.
        /// </summary>
        public int ByPassSV_Value
        {
            get { return (int)GetValue(ByPassSV_Property); }
            set
            {
                SetValue(ByPassSV_Property, value);  // setting dependency property
                NotifyUpdate("ByPassSV_Value");  // external variable pointer
                ByPassSV_value = value;

                if (ByPassSV_value == 1) 
                    showindicator =  true;
                else
                    showindicator = false;

                UpdateIndicator();

            }

        }


        public float FreqSV_Value
        {
            get { return (float)GetValue(FreqSV_Property); }
            set
            {
                SetValue(FreqSV_Property, value);  // setting dependency property
                FreqSV_value = value;

                // For the high-pass type the value moves only the lc section, and for low-pass
                // only hc. Every other type moves bell and both shelves together.
                if (FilterType == (byte)EQFilterTypes.EQ_HighPassFilter)
                { FilterData.lc.freq = FreqSV_value; }
                else if (FilterType == (byte)EQFilterTypes.EQ_LowPassFilter)
                { FilterData.hc.freq = FreqSV_value; }
                else 
                {
                    FilterData.bell.freq = FreqSV_value;
                    FilterData.hs.freq = FreqSV_value;
                    FilterData.ls.freq = FreqSV_value;
                }

                bool _shelf;

                // Shelf mode is any positive ShelfSV value; the flag is passed to CalcEQGraphicInd
                // so it can pick the shelf response.
                if (ShelfSV_value > 0)
                    _shelf = true;
                else
                    _shelf = false;

                // Recomputes the 360 magnitudes into PointArray with the fixed arguments shown,
                // then DrawPointArray turns them into polyline points.
                eqd.CalcEQGraphicInd(FilterData, 44100f, 20f, 20000f, 360, 0, FilterType, _shelf, PointArray);   // calculate responses
                DrawPointArray(PointArray);    // display responses

                // update indicator label:

                var _floatValue = FreqSV_value;
                string _strVal;
                _strVal = _floatValue.ToString();

                // Pass types show only the frequency. Values up to 1000 stay in Hz with one
                // decimal, so 1000 gives 1000.0 Hz; larger values are divided by 1000, so 1500
                // gives 1.5 kHz.
                if (FilterType == (byte)EQFilterTypes.EQ_HighPassFilter || FilterType == (byte)EQFilterTypes.EQ_LowPassFilter)
                {
                    if (FreqSV_value <= 1000)
                        indicatorlabel.Content = string.Format(string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   ");
                    else
                        indicatorlabel.Content = string.Format(string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   ");

                }
                else
                {
                    // Band types show gain, frequency and Q; gain 18, frequency 1500 and Q 1 give
                    // 18.0 dB   1.5 kHz   1.00. Shelf mode drops the Q part. Gain and Q come from
                    // the dependency property getters, not the private fields.
                    if (ShelfSV_value <= 0)
                    {
                        if (FreqSV_value <= 1000)
                            indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                        else
                            indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                    }
                    else
                    {
                        if (FreqSV_value <= 1000)
                            indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   ");
                        else
                            indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   ");
                    }

                }
                // ValueString copies the label text for outside readers. It raises no notification
                // of its own, so readers pick it up on the PropertyChanged raised next.
                ValueString = indicatorlabel.Content.ToString();


                NotifyUpdate("FreqSV_Value");

            }

        }

        /// <summary>
        /// All three band sections get the gain. Shelf mode then zeroes the bell and the shelf
        /// opposite the filter type: the low shelf type zeroes hs and the high shelf type zeroes
        /// ls, so only the matching shelf shapes the curve.
        /// </summary>
        public float GainSV_Value
        {
            get { return (float)GetValue(GainSV_Property); }
            set
            {
                SetValue(GainSV_Property, value);
                GainSV_value = value;

                FilterData.bell.gain = GainSV_value;
                FilterData.hs.gain = GainSV_value;
                FilterData.ls.gain = GainSV_value;

                bool _cxn;

                if (ShelfSV_value > 0)  
                {
                    _cxn = true;
                    FilterData.bell.gain = 0.0f;
                    if (FilterType == (byte)EQFilterTypes.EQ_LowShelfFilter)
                        FilterData.hs.gain = 0.0f;
                    else if (FilterType == (byte)EQFilterTypes.EQ_HighShelfFilter)
                        FilterData.ls.gain = 0.0f;
                }
                else
                    _cxn = false; 


                // Positive gain raises the curve, since DrawPointArray subtracts values from a
                // baseline Y, so the button and label move down to 105 and 110. Negative gain
                // lowers it, so they move up to 38 and 50.
                if (GainSV_value >= 0.0f)
                {
                    Canvas.SetTop(ShelfButton, 105);
                    Canvas.SetTop(indicatorlabel, 110);
                }
                else
                {
                    Canvas.SetTop(ShelfButton, 38);
                    Canvas.SetTop(indicatorlabel, 50);
                }


 
                eqd.CalcEQGraphicInd(FilterData, 44100f, 20f, 20000f, 360, 0, FilterType, _cxn, PointArray);
                DrawPointArray(PointArray);

                if (ShelfSV_value <= 0)
                {
                    if (FreqSV_value <= 1000)
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                    else
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                }

                else
                {
                    if (FreqSV_value <= 1000)
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   ");
                    else
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   ");
                }


                ValueString = indicatorlabel.Content.ToString();

                NotifyUpdate("GainSV_Value");

            }
        }

        /// <summary>
        /// Q goes to bell and both shelves; in shelf mode the readout omits it.
        /// </summary>
        public float QSV_Value
        {
            get { return (float)GetValue(QSV_Property); }
            set
            {
                SetValue(QSV_Property, value);
                QSV_value = value;

                FilterData.bell.q = QSV_value;
                FilterData.hs.q = QSV_value;
                FilterData.ls.q = QSV_value;

                bool _shelf;

                if (ShelfSV_value > 0)
                    _shelf = true;
                else
                    _shelf = false;


                eqd.CalcEQGraphicInd(FilterData, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, FilterType, _shelf, PointArray);   // calculate responses
                DrawPointArray(PointArray);    // display responses

                // Raised before the label and ValueString are rebuilt below. A handler reading
                // ValueString during this notification gets the previous text, unlike with the
                // frequency and gain setters.
                NotifyUpdate("QSV_Value");


               if (ShelfSV_value <= 0)
                {
                    if (FreqSV_value <= 1000)
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                    else
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                }

               else
                {
                    if (FreqSV_value <= 1000)
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   ");
                    else
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   ");
                }


                ValueString = indicatorlabel.Content.ToString();

            }



        }

        /// <summary>
        /// SetValue runs first because DrawPointArray reads ShelfSV_Value to pick its vertical
        /// scale. Turning shelf on zeroes the bell and the opposite shelf the same way GainSV_Value
        /// does. Turning it off restores bell and both shelves from the GainSV_Value and
        /// FreqSV_Value getters, which read 0 if never assigned. The button only changes opacity:
        /// 1.0 on, 0.4 off.
        /// </summary>
        public int ShelfSV_Value
        {
            get { return (int)GetValue(ShelfSV_Property); }
            set
            {
                SetValue(ShelfSV_Property, value);  // setting dependency property
                ShelfSV_value = value;
                if (value > 0)
                {
                    ShelfButton.Content = "Shelf";
                    ShelfButton.Opacity = 1.0f;
                    FilterData.bell.gain = 0.0f;
                    if (FilterType == (byte)EQFilterTypes.EQ_LowShelfFilter)
                        FilterData.hs.gain = 0.0f;
                    else if (FilterType == (byte)EQFilterTypes.EQ_HighShelfFilter)
                        FilterData.ls.gain = 0.0f;
                    bool _cxn = true;
                    eqd.CalcEQGraphicInd(FilterData, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, FilterType, _cxn, PointArray);   // calculate responses
                    DrawPointArray(PointArray);    // display responses
                }
                else
                {
                    ShelfButton.Content = "Shelf";
                    ShelfButton.Opacity = 0.4f;
                    FilterData.bell.gain = GainSV_Value;
                    FilterData.bell.freq = FreqSV_Value;
                    FilterData.ls.gain = GainSV_Value;
                    FilterData.ls.freq = FreqSV_Value;
                    FilterData.hs.gain = GainSV_Value;
                    FilterData.hs.freq = FreqSV_Value;

                    bool _cxn = false;
                    eqd.CalcEQGraphicInd(FilterData, 44100f, 20f, 20000f, NUMBEROFPOINTS, 0, FilterType, _cxn, PointArray);   // calculate responses
                    DrawPointArray(PointArray);    // display responses

                }


                NotifyUpdate("ShelfSV_Value");
                if (ShelfSV_value <= 0)
                {
                    if (FreqSV_value <= 1000)
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                    else
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   " + string.Format(CultureNumberFormat, "{0:0.00}", QSV_Value));
                }

                else
                {
                    if (FreqSV_value <= 1000)
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value) + " Hz   ");
                    else
                        indicatorlabel.Content = (string.Format(CultureNumberFormat, "{0:0.0}", GainSV_Value) + " dB   " + string.Format(CultureNumberFormat, "{0:0.0}", FreqSV_value / 1000.0F) + " kHz   ");
                }


                ValueString = indicatorlabel.Content.ToString();
              

            }
        }

        /// <summary>
        /// The handlers below use m_SurfaceObj, which is set only through this wrapper. Until then
        /// it is null and they throw NullReferenceException.
        /// </summary>
        public SurfaceObject SurfaceObjectSV_Value
        {

            get { return (SurfaceObject)GetValue(SurfaceObj_Property); }
            set
            {
                SetValue(SurfaceObj_Property, value);  // setting dependency property
                m_SurfaceObj = value;  // for event updates
            }
        }
        #endregion

        /// <summary>
        /// Converts response values into polyline points in canvas coordinates, reading the
        /// PointArray field; all callers pass PointArray. Each value is scaled, truncated to whole
        /// pixels and subtracted from a baseline, so larger values sit higher.
        /// </summary>
        public void DrawPointArray(float[] arr)
        {
            float plotheight = 67f;
            polyline.Points.Clear();
            float yscale;
            
            // Horizontal shift for pass filters, indexed by FilterType, so this path needs
            // FilterType below 6. Only entries 0 and 5 shift the curve, by 60 and 110.
            double[] positionOffsets = new double[] { 60.0d, 0.0d, 0.0d, 0.0d, 0.0d, 110.0d };

            if (FilterType == (byte)EQFilterTypes.EQ_HighPassFilter || FilterType == (byte)EQFilterTypes.EQ_LowPassFilter)
            {
                // About 1.861 pixels per unit, so 36 units span the 67 pixel plot. A value of 0
                // lands at Y 97 and -36 near Y 164.
                yscale = plotheight / 36.0F;    // scale for number of plot points
                Point pos = new Point();
                for (int i = 0; i < NUMBEROFPOINTS; i++)
                {
                    pos.X = (i - positionOffsets[FilterType]);  // this is a positional adjustment for each filter type left to right
                    double yvalue = 30 + plotheight + (-1 * (int)(PointArray[i] * yscale));
                    pos.Y = yvalue; 
                    // A point is kept only if X is from 37 to 208 and Y is at most 165. A value of
                    // -40 scales to -74.4, truncates to -74, maps to Y 171 and is dropped; so is
                    // any index shifted left of 37.
                    if (pos.X <= 208 && pos.Y <= 165) { if (pos.Y <= 165 && pos.X >= 37) polyline.Points.Add(pos); }  // if x position is greater than polyline's length and y position is inside the polyline region add to points
                } 
            }
            else
            {
                // Shelf mode uses 67/18·0.95, about 3.54 pixels per unit, roughly double the 1.82
                // of the bell view, so about 18 units fill the plot height instead of 36.
                if (ShelfSV_Value > 0)
                    yscale = (float)(plotheight / 18.0F * 0.95f);    // scale for number of plot points
                else
                    yscale = (float)(plotheight / 36.0F * 0.98f);    // scale for number of plot points

                // Spreads the points over 323 pixels, about 0.897 per index, so index 0 lands at X
                // 27 and index 359 near X 349.
                float xscale = (float)(323.0f / (float)NUMBEROFPOINTS);   // scale plot for wider filer bandwidth
                Point pos = new Point();
                for (int i = 0; i < NUMBEROFPOINTS; i++)
                {
                    if (pos.X >= 0)
                    {
                        pos.X = 27 + i * xscale;
                        // The baseline here is Y 99. A value of 18 in shelf mode scales to 63.6,
                        // truncates to 63 and gives Y 36.
                        double yvalue;
                        if (ShelfButton.IsChecked == false)
                            yvalue = 32 + plotheight + (-1 * (int)(PointArray[i] * yscale));
                        else
                            yvalue = 32 + plotheight + (-1 * (int)(PointArray[i] * yscale));
                        pos.Y = yvalue;

                        polyline.Points.Add(pos);
                    }

                }
            }

        }

        /// <summary>
        /// Draws a single bell curve into the polyline from a pole-zero model, without using eqd,
        /// and writes a frequency-only readout. The poles are the roots of s² + g·δ·f·s + f² and
        /// the zeros the roots of s² + δ·f·s + f², where g is the linear gain and δ comes from gain
        /// and Q through the alpha warp. The magnitude is then sampled on a 331 point log axis.
        /// </summary>
        private void CalcPolesAndZeros(float freqval0, float gainval0, float qval0, bool filterval0)
        {
            int _numbell = 1;   // only the bell filter is evaluated
            int i = 0; 
            double[] _alpha = new double[4] ;
            double[] _g = new double[4];
            double[] _qq0 = new double[4];
            double[] _delta = new double[4];
            double ALPHA_A = 0.0708602;
            double ALPHA_B = 0.0011271;
            double ALPHA_C = 0.482575;
            polyline.Points.Clear();
    
            // Only slot 0 feeds the pole-zero loop, since _numbell is 1; its Q is multiplied by
            // 1000 before entering the warp.
            float[] _gain = new float[4]{gainval0, 0, 0, 0};
            float[] _q = new float[4]{ qval0*1000, 128, 128, 12};
            float[] _freq = new float[4]{ freqval0, 0, 0, 0};

            double[,] _poles = new double[4,4];
            double[,] _zeros = new double[4,4];

            #region pole-zero
            for (i = 0; i < _numbell; i++)   // filter responses being affected by the parameters _fc, _gain, _Q, 
            {
                // warp the cutoff
                  _alpha[i] = ALPHA_A * System.Math.Abs(_gain[i]) + ALPHA_B * _q[i] + ALPHA_C;   // warp  function 
                  // With gain 18 and Q 1, alpha = 0.0708602·18 + 0.0011271·1000 + 0.482575 ≈ 2.885
                  // and g = 10^(18/20) ≈ 7.94. Then δ = sinh(ln2/2·2.885)/√7.94 ≈ 1.175/2.82 ≈
                  // 0.417.
                  _g[i] = System.Math.Pow(10.0f, _gain[i] / 20.0f);
                _qq0[i] = _freq[i];
                  _delta[i] = 1.0 / System.Math.Sqrt(_g[i]) * System.Math.Sinh(Math.Log(2.0f) / 2.0f * (double)_alpha[i]);

                // gb1 and gb2 are the squared and 4f² discriminant terms of the pole quadratic.
                // With the example values g·δ ≈ 3.31 exceeds 2, so gb1 > gb2 and the poles are two
                // real values.
                double gb1 = System.Math.Pow(_g[i], 2.0f) * System.Math.Pow(_delta[i], 2.0f) * System.Math.Pow(_qq0[i], 2.0f);
                double gb2 = 4.0f * System.Math.Pow(_qq0[i], 2.0f);

                _poles[i, 0] = -_g[i] * _delta[i] * _qq0[i];
                _poles[i, 2] = _poles[i, 0];
                // A negative discriminant gives a conjugate pair, with the real parts in columns 0
                // and 2 and the imaginary parts ±√(gb2−gb1) in 1 and 3. Otherwise both imaginary
                // parts are 0 and the real parts spread by ±√(gb1−gb2). The halving below
                // completes (−b ± √disc)/2.
                if (gb2 > gb1)
                {
                    _poles[i, 1] = System.Math.Sqrt(System.Math.Abs(gb1 - gb2));
                    _poles[i, 3] = -_poles[i, 1];
                }
                else
                {
                    _poles[i, 1] = 0.0f;
                    _poles[i, 3] = 0.0f;
                    _poles[i, 0] = _poles[i, 0] + System.Math.Sqrt(gb1 - gb2);
                    _poles[i, 2] = _poles[i, 2] - System.Math.Sqrt(gb1 - gb2);
                }
               _poles[i, 0] /= 2.0f;
                _poles[i, 2] /= 2.0f;
                _poles[i, 1] /= 2.0f;
                _poles[i, 3] /= 2.0f;

                // The zeros reuse gb2 = 4f² but drop g from gb1, so they stay complex while δ is
                // below 2; with δ ≈ 0.417 they form a conjugate pair.
                gb1 = System.Math.Pow(_delta[i], 2.0f) * System.Math.Pow(_qq0[i], 2.0f);


                _zeros[i, 0] = -_delta[i] * _qq0[i];
                _zeros[i, 2] = _zeros[i, 0];

                if (gb2 > gb1)
                {
                    _zeros[i, 1] = System.Math.Sqrt(System.Math.Abs(gb1 - gb2));
                    _zeros[i, 3] = -_zeros[i, 1];
                }
                else
                {
                    _zeros[i, 1] = 0.0f;
                    _zeros[i, 3] = 0.0f;
                    _zeros[i, 0] = _zeros[i, 0] + System.Math.Sqrt(gb1 - gb2);
                    _zeros[i, 2] = _zeros[i, 2] - System.Math.Sqrt(gb1 - gb2);
                }
                _zeros[i, 0] /= 2.0f;
                _zeros[i, 2] /= 2.0f;
                _zeros[i, 1] /= 2.0f;
                _zeros[i, 3] /= 2.0f;

            }
            #endregion
            //calculate the complex transfer function
#region function approx
            double _s = 10.0f;
            double _H = 1.0f;
            double _Z = 1.0f;
            double[] _fc_db = new double[4];
            double[] _db = new double[331];
            double[] _freqaxis = new double[331]; /* Hz */

            // phi equals 10^(1/100), so the samples climb 100 per decade, from 10 Hz up to
            // 10·10^3.3 ≈ 19,950 Hz at index 330.
            double _phi = 1.02329299228;  /* _phi = pow((_fs * 0.45f)/ 10.0f, 1.0f / 330.0f)*/
            _fc_db[0] = -1;   // initializing
            _fc_db[1] = -1;
            _fc_db[2] = -1;
            _fc_db[3] = -1;
            int db_min = -100000;

            for (i = 0; i <= 330; i++)
            {
                // Each factor is the distance from the point j·s to one pole or zero; the ratio of
                // the zero product to the pole product is the magnitude at s.
                for (int j = 0; j < _numbell; j++)
                {
                    /* MAG RESPONSE */
                    _H *= System.Math.Sqrt(System.Math.Pow(_poles[j, 0], 2.0f) + System.Math.Pow(_s - _poles[j, 1], 2.0f));
                    _H *= System.Math.Sqrt(System.Math.Pow(_poles[j, 2], 2.0f) + System.Math.Pow(_s - _poles[j, 3], 2.0f));
                    _Z *= System.Math.Sqrt(System.Math.Pow(_zeros[j, 0], 2.0f) + System.Math.Pow(_s - _zeros[j, 1], 2.0f));
                    _Z *= System.Math.Sqrt(System.Math.Pow(_zeros[j, 2], 2.0f) + System.Math.Pow(_s - _zeros[j, 3], 2.0f));
                }
                // This is 20·log10 of pole distance over zero distance, which is minus the
                // section's gain in dB. The next line negates it and multiplies by 3, and the cast
                // truncates it to an integer.
                _H = 20.0f * System.Math.Log10(_H / _Z);  // convert to a gain
                _H = -(_H) * 3.0f;
                _db[i] = (int)_H;  // pretty rough way of being able to display something seemingly as a floating point plot.
                if (_db[i] >= db_min) db_min = (int)_db[i];  // ascending dB values
                if (_fc_db[0] == -1 && _s >= _freq[0]) _fc_db[0] = i;
                if (_fc_db[1] == -1 && _s >= _freq[1]) _fc_db[1] = i;
                if (_fc_db[2] == -1 && _s >= _freq[2]) _fc_db[2] = i;
                if(  _fc_db[3] == -1 && _s >= _freq[3]) _fc_db[3] = i;

                // Reset so the next frequency starts a fresh product.
                _H = 1.0;
                _Z = 1.0;
               

                _freqaxis[i] = _s;
                _s *= _phi;
            }

#endregion





            Point pos = new Point();

            // Plots the 331 samples one pixel apart from X 25 to 355, with Y = 1.2·_db + 98. Since
            // _db already holds three times the dB gain, one dB moves the point 3.6 pixels.
            for (int j = 0; !( j > 330); j++)
            {

                pos.X = j;
                pos.X = pos.X + 25;
                pos.Y = ((_db[j])*1.2)+98 ;
               
                polyline.Points.Add(pos);

            }

            float _value;
            string _strVal;
           

            // _strVal is already text, so the {0:0.##} pattern has no effect and the label shows
            // the float's default ToString form. 1500 gives 1.5 kHz, 440 gives 440 Hz, and exactly
            // 1000 stays in Hz.
            if (freqval0 > 1000)
            {
                _value = freqval0 / 1000.0F;
                _strVal = _value.ToString();
                indicatorlabel.Content = string.Format("{0:0.##}", _strVal) + " kHz";
            }
            else
            {
                _value = freqval0;
                _strVal = _value.ToString();

                indicatorlabel.Content = string.Format("{0:0.##}", _strVal) + " Hz";
            }
            // Same label placement rule as GainSV_Value: at or above zero gain the label goes low,
            // below zero it goes high.
            if (gainval0 >= 0)
                Canvas.SetTop(indicatorlabel, 110);
            else
                Canvas.SetTop(indicatorlabel, 50);

        }

        public string ValueString { get; set; }

        /// <summary>
        /// Raises PropertyChanged with the given name; with no subscribers nothing happens.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// For the high shelf type this sends the HF shelf event, and for the low shelf type the LF
        /// shelf event, each with the payload {1, 0}; any other type sends nothing. It does not set
        /// ShelfSV_Value itself.
        /// </summary>
        void OnShelfChecked(object sender, RoutedEventArgs e)
        {
            Byte[] ereventarg = new Byte[2];
            ereventarg[0] = 1;

            if (FilterType == (byte)EQFilterTypes.EQ_HighShelfFilter)  //4
                m_SurfaceObj.HardwareEvent(ereventarg, HardwareEventIds.HardwareEQ_HF_Shelf);
            else if (FilterType == (byte)EQFilterTypes.EQ_LowShelfFilter) //1
                m_SurfaceObj.HardwareEvent(ereventarg, HardwareEventIds.HardwareEQ_LF_Shelf);
        }


        /// <summary>
        /// Sends exactly the same event and payload as OnShelfChecked, so the receiver cannot tell
        /// check from uncheck by the arguments.
        /// </summary>
        void OnShelfUnchecked(object sender, RoutedEventArgs e)
        {
            Byte[] ereventarg = new Byte[2];
            ereventarg[0] = 1;

            if (FilterType == (byte)EQFilterTypes.EQ_HighShelfFilter) //4
                m_SurfaceObj.HardwareEvent(ereventarg, HardwareEventIds.HardwareEQ_HF_Shelf);
            else if (FilterType == (byte)EQFilterTypes.EQ_LowShelfFilter) //1
                m_SurfaceObj.HardwareEvent(ereventarg, HardwareEventIds.HardwareEQ_LF_Shelf);
        }

        /// <summary>
        /// Marking the event handled stops it bubbling to parent elements. The event id is 127 plus
        /// FilterType, so type 0 sends 127 and type 5 sends 132, with a {0, 0} payload.
        /// </summary>
        void OnShowIndicator(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            Byte[] ereventarg = new Byte[2];
            ereventarg[0] = 0;
            m_SurfaceObj.HardwareEvent(ereventarg, (HardwareEventIds)(127 + FilterType));  //HardwareEQ_LF_Cut1
        }

        /// <summary>
        /// When on, the title turns yellow and both the ON label and ScreenCanvas are hidden. Only
        /// the high and low shelf types get their shelf button back; other types keep the
        /// visibility FilterType chose. When off, the whole control is forced visible, the title
        /// turns red, the OFF label and ScreenCanvas show, and the shelf button is hidden.
        /// </summary>
        private void UpdateIndicator()
        {
            if (showindicator == true)
            {
                OffOn.Foreground = System.Windows.Media.Brushes.GreenYellow;
                FilterNameTitle.Foreground = System.Windows.Media.Brushes.Yellow;
                OffOn.Content = "ON";
                OffOn.Visibility = System.Windows.Visibility.Hidden;
                if (FilterType == (byte)EQFilterTypes.EQ_HighShelfFilter || FilterType == (byte)EQFilterTypes.EQ_LowShelfFilter)
                {
                    ShelfButton.Visibility = System.Windows.Visibility.Visible;
                }
                ScreenCanvas.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (showindicator == false)
            {
                this.Visibility = System.Windows.Visibility.Visible;
                FilterNameTitle.Foreground = System.Windows.Media.Brushes.Red;
                OffOn.Foreground = System.Windows.Media.Brushes.Red;
                OffOn.Content = "OFF";
                OffOn.Visibility = System.Windows.Visibility.Visible;
                ShelfButton.Visibility = System.Windows.Visibility.Hidden;
                ScreenCanvas.Visibility = System.Windows.Visibility.Visible;
            }
        }

    }


}
