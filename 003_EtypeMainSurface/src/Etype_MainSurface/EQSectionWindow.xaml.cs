/*
 * Hosts the equalizer window for one channel strip. The constructor gathers the six filter
 * controls into an ordered list, subscribes to their property changes and sets the layout from
 * main-screen settings. Every filter property change redraws the summed response curve through
 * DrawSumGraph, which also works out where each band's drag thumb should sit; a bypass change also
 * shows or hides that band's thumb. All per-band data shares one 0–5 numbering from high-pass to
 * low-pass: the list index, each filter's FilterType, the Thumb1–Thumb6 element names and the band
 * arrays. Strip changes are passed on to an encoder object whose members are resolved at run time.
 */
using MelriRa;
using MelriRa.GUIControls;
using LorroFen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Etype_MainSurface
{
    public partial class EQSectionWindow : Window
    {

        #region Variables
        /// <summary>
        /// Number of samples drawn per curve, placed 2 px apart, so each filter's PointArray needs
        /// at least this many entries; at 360 the curve spans x = 0 to 718.
        /// </summary>
        public int NUMBEROFPOINTS = 360;
        public int current_index;  //Index in the form of (NOT from 0-7)
        public EQDATA_Class eqd;

        /// <summary>
        /// Members are resolved at run time, so a missing member such as topctrlsclas.StripIndex
        /// fails only when the constructor reaches it.
        /// </summary>
        public dynamic topctrls;
        public dynamic SingleEq;

        public Byte PositionOnScreen;
        public bool IsOutput { get; set; }
        public bool IsShown { get; set; }

        public bool ClassicRange = true;
        Boolean __classic = true;
        /// <summary>
        /// 267 by default; the constructor raises it to 299 when the four-way move buttons are
        /// turned off.
        /// </summary>
        int EQHeight = 267;

        private double ScaleX = 1;
        private double ScaleY = 1;

        /// <summary>
        /// Six bands by two columns, indexed by band number and by BandMin or BandMax.
        /// </summary>
        private double[,] BandWidths = new double[6, 2];
        /// <summary>
        /// Thumb y and x per band, filled in by DrawSumGraph and read back when the thumbs are
        /// positioned.
        /// </summary>
        private double[] ThumbPositions = new double[6];
        private double[] ThumbLefts = new double[6];
        /// <summary>
        /// True while no thumb is being dragged; DrawSumGraph moves the thumbs only when this is
        /// set.
        /// </summary>
        private bool NotThumb = true;
        bool IsVertical = false;

        private double Yoffset = 0;
        double yoffsetbackup;
        double GridOffsetY;
        int offset;

        public bool movecalled;

        TranslateTransform MoveCanvas = new TranslateTransform();
        TransformGroup MoveCanvasGroup = new TransformGroup();
        bool mousedown;
        UIElement Mouseposition;
        Point MouseStartPosition, MouseCurrentPosition, MouseEndPosition;

        bool NoScroll;

        int ScrollTarget;

        Thickness Verticalnamemargin = new Thickness(0, 40, 0, 0);

        public Galritra.Objects.SurfaceObject.EncoderControllerModes CurrentEncoderMode;

        dynamic myHorizontalEncoderCtrlObj;
        Galritra.Objects.DeviceManager MyDM;

        /// <summary>
        /// Order must match the fres list in DrawSumGraph and the FilterType numbers, or thumbs and
        /// graph values would go to the wrong band.
        /// </summary>
        public List<EQ_GenericFilter> EQFilters;


        #endregion

        #region Constructor, Init
        public EQSectionWindow(dynamic tpct, object HorizEncoderCtrlObj, Galritra.Objects.DeviceManager DM, object SEQ)
        {
            InitializeComponent();
            MyDM = DM;
            IsShown = false;
            topctrls = tpct;
            SingleEq = SEQ;
            myHorizontalEncoderCtrlObj = HorizEncoderCtrlObj;
            current_index = topctrls.topctrlsclas.StripIndex;
            PositionOnScreen = SingleEq.PositionOnScreen.Data;   //Bit 0 = EQIsInput top position, Bit 1 = EQIsInput bottom position, bit2 = EQIsOutput top position, Bit 3 = EQIsOutput bottom position [Bit 6 = IsMaximized, Bit 7 = ShowDetails
            // Publishes the same position flags to the layer controller so it knows where the EQ
            // is shown.
            topctrls.myMainSurfaceDm.LayerController.EQIsShown_Position = PositionOnScreen;
            IsOutput = SingleEq.OutputEQ;

            IsVertical = false;

            btnOneLeft.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;

            btnOneLeft1.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
            btnOneRight1.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;

            Bottom_Blank.Visibility = Visibility.Hidden;
            Bottom_Blank.Opacity = 0.5;
            Bottom_Blank.Background = Brushes.Black;

            EQFilters = new List<EQ_GenericFilter>
            {
                this.EQ_HighPassFilter,
                this.EQ_LowBandFilter,
                this.EQ_LowMidBandFilter,
                this.EQ_HighMidBandFilter,
                this.EQ_HFBandFilter,
                this.EQ_LowPassFilter
            };

            #region init filter bands, subscribe to propertychanged event

            // Gives each filter its band number 0–5 in list order; EQ_PropertyChanged later turns
            // this into the name Thumb1–Thumb6.
            byte index = 0;
            foreach (EQ_GenericFilter EQFilt in EQFilters)
            {
                EQFilt.FilterType = index;
                EQFilt.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(EQ_PropertyChanged);
                index += 1;
            }

            #endregion

            #region Toggle Stuff
            // Only removes rows above the EQ_MaxRows limit; a grid with fewer rows is left as it
            // is.
            while (Screen.RowDefinitions.Count > Galritra.MainScreen.EQ_MaxRows)
            {
            Screen.RowDefinitions.RemoveAt(Screen.RowDefinitions.Count - 1);
            };

            // Without the four-way buttons, single move buttons are shown instead and the window
            // gets more height: ScaleY 1.12 and EQHeight 299.
            if (!Galritra.MainScreen.EQ_Move4waysbtn)
            {
                MoveUpB.Visibility = Visibility.Hidden;
                MoveDownB.Visibility = Visibility.Hidden;
                MoveLeftB.Visibility = Visibility.Hidden;
                MoveRightB.Visibility = Visibility.Hidden;
                MoveRightC.Visibility = Visibility.Visible;

                MoveUpA.Visibility = Visibility.Hidden;
                MoveDownA.Visibility = Visibility.Hidden;
                MoveLeftA.Visibility = Visibility.Hidden;
                MoveRightA.Visibility = Visibility.Hidden;
                MoveDownC.Visibility = Visibility.Visible;
                Verticalnamemargin = new Thickness(0, 40, 0, 40);
                ScaleY = 1.12;
                EQHeight = 299;
            }
            else
            {
                MoveRightC.Visibility = Visibility.Hidden;

                MoveUpB.Visibility = Visibility.Visible;
                MoveDownB.Visibility = Visibility.Visible;
                MoveLeftB.Visibility = Visibility.Visible;
                MoveRightB.Visibility = Visibility.Visible;

                MoveUpA.Visibility = Visibility.Visible;
                MoveDownA.Visibility = Visibility.Visible;
                MoveLeftA.Visibility = Visibility.Visible;
                MoveRightA.Visibility = Visibility.Visible;
                MoveDownC.Visibility = Visibility.Hidden;
            }
            #endregion

            this.Height = 1080;

            // Draws the initial curve; the handlers are already subscribed, so later changes
            // redraw it as well.
            this.DrawSumGraph();

            // Values use the same 240·log10 scale as the thumb x-position in DrawSumGraph, where
            // frequency f sits at 240·log10(f/20); so 240·log10(k) falls where 20·k Hz would, e.g.
            // 240·log10(20) ≈ 312 is the 400 Hz position.
            BandWidths[0, BandMin] = (240) * Math.Log10(1); //High pass min
            BandWidths[0, BandMax] = (240) * Math.Log10(20); //max

            BandWidths[5, BandMin] = (240) * Math.Log10(59); //LP
            BandWidths[5, BandMax] = (240) * Math.Log10(1000);

            BandWidths[1, BandMin] = (240) * Math.Log10(1); //Low Band
            BandWidths[1, BandMax] = (240) * Math.Log10(10);

            BandWidths[2, BandMin] = (240) * Math.Log10(3); //Low mid
            BandWidths[2, BandMax] = (240) * Math.Log10(30);

            BandWidths[4, BandMin] = (240) * Math.Log10(75); //High band
            BandWidths[4, BandMax] = (240) * Math.Log10(1000);//Highband goes to 1k

            BandWidths[3, BandMin] = (240) * Math.Log10(20); //high mid
            BandWidths[3, BandMax] = (240) * Math.Log10(200);

        }//End constructor
        #endregion

        #region PropertyChanged handler
        /// <summary>
        /// Any filter property change redraws the curve; only a bypass change also walks all six
        /// filters to set thumb visibility.
        /// </summary>
        void EQ_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ByPassSV_Value")
            {
                object thm;
                String thumbname = "Thumb";
                foreach (EQ_GenericFilter EQFilt in EQFilters)
                {
                    // FilterType 0 maps to "Thumb1", so band n looks up the XAML element named
                    // Thumb(n+1); a name that isn't found is skipped.
                    String curthumb = thumbname + (EQFilt.FilterType + 1).ToString();
                    thm = this.FindName(curthumb);
                    if (thm != null)
                    {
                        // A thumb is visible only when ByPassSV_Value is exactly 1; any other
                        // value hides it.
                        if (EQFilt.ByPassSV_Value == 1)
                        {
                            ((Thumb)thm).Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ((Thumb)thm).Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
            DrawSumGraph();
        }

        #endregion

        #region Controlls follow level windows event handler

        /// <summary>
        /// Shows or hides the half-opaque black overlay at the bottom; when shown, its height
        /// depends on whether the graphic EQ is open and on the output channel count.
        /// </summary>
        public void AdjustFollowBlanking(bool Show, bool GEQ_Shown)
        {
            if (Show)
            {
                this.Bottom_Blank.Visibility = System.Windows.Visibility.Visible;
                if (GEQ_Shown)
                {
                    // With 62 outputs the overlay is 840 px (60 × 14) or 460 px; 56 and every
                    // other count use 772 px or 395 px.
                    if (Galritra.Objects.BaseObject.MaxOutputChannels == 62)
                    {
                        this.Bottom_Blank.Height = (60 * 14);
                    }
                    else if (Galritra.Objects.BaseObject.MaxOutputChannels == 56)
                    {
                        this.Bottom_Blank.Height = 772;
                    }
                    else
                    {
                        this.Bottom_Blank.Height = 772;
                    }
                }
                else
                {
                    if (Galritra.Objects.BaseObject.MaxOutputChannels == 62)
                    {
                        this.Bottom_Blank.Height = 460;
                    }
                    else if (Galritra.Objects.BaseObject.MaxOutputChannels == 56)
                    {
                        this.Bottom_Blank.Height = 395;
                    }
                    else
                    {
                        this.Bottom_Blank.Height = 395;
                    }
                }
            }
            else
            {
                this.Bottom_Blank.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #endregion

        #region Draw summed graph and draw thumbs

        /// <summary>
        /// Samples every enabled band at each point, scales it, sums the results and plots the sum
        /// around the 0 dB line at y = 280; it also records the thumb position for each band.
        /// </summary>
        public void DrawSumGraph()
        {
            // vspace ≈ 4.58; the scale factors below work out to about 0.79 for high-pass, 2.29
            // for low-pass, 7.65 for shelving bands and 3.83 for bell bands.
            float vspace = 165f / 36f;
            float hspace = 9f;
           
            Point p; 
            p = new Point();
            
            float hpf = 0; float lbf = 0; float lmf = 0; float hmf = 0; float hbf = 0; float lpf = 0;

            polyline.Points.Clear();

            // Running extremes per band for this pass; the starting values of ±1000 lie beyond any
            // plotted y, so the first qualifying point always replaces them.
            double[,] minmax = {
                 {1000, -1000},
                 {1000, -1000},
                 {1000, -1000},
                 {1000, -1000},
                 {1000, -1000},
                 {1000, -1000}
            };

            for (int i = 0; i < NUMBEROFPOINTS; i++)
            {
                // Reset every sample so that a bypassed band adds nothing to this point's sum.
                hpf = 0; lbf = 0; lmf = 0; hmf = 0; hbf = 0; lpf = 0;

                p.X = i * 2;

                if (EQ_HighPassFilter.ByPassSV_Value > 0)
                    hpf = (float)(vspace / 5.8) * (hpf + EQ_HighPassFilter.PointArray[i]);

                if (EQ_LowBandFilter.ByPassSV_Value > 0)
                {
                    if (EQ_LowBandFilter.ShelfSV_Value > 0)
                        lbf = (float)(hspace * 0.85) * (lbf + EQ_LowBandFilter.PointArray[i]);
                    else
                        lbf = (float)(hspace / 2.35) * (lbf + EQ_LowBandFilter.PointArray[i]);
                }

               
                if (EQ_LowMidBandFilter.ByPassSV_Value > 0)
                    lmf = (float)(hspace / 2.35) * (lmf + EQ_LowMidBandFilter.PointArray[i]);

                if (EQ_HighMidBandFilter.ByPassSV_Value > 0)
                    hmf = (float)(hspace / 2.35) * (hmf + EQ_HighMidBandFilter.PointArray[i]);

                if (EQ_HFBandFilter.ByPassSV_Value > 0)
                { 
                    if (EQ_HFBandFilter.ShelfSV_Value > 0)
                        hbf = (float)(hspace * 0.85) * (hbf + EQ_HFBandFilter.PointArray[i]);
                    else
                        hbf = (float)(hspace / 2.35) * (hbf + EQ_HFBandFilter.PointArray[i]);

                }

                
                if (EQ_LowPassFilter.ByPassSV_Value > 0)
                    lpf = (float)(vspace / 2f) * (lpf + EQ_LowPassFilter.PointArray[i]);
                

                // Screen y grows downward, so a positive sum lifts the point above 280; for
                // example, a sum of 20 plots at y = 260.
                p.Y = (280) + (-1 * (hpf + lbf + lmf + hmf + hbf + lpf));

                // Points whose sum is below −280 (y past 560) are left out of the polyline.
                if ((p.X <= 840) && (p.Y<=560))
                    polyline.Points.Add(p);

                double currentvalue = 0;
                int currentindex = 0;
                var fres = new List<float> { hpf, lbf, lmf, hmf, hbf, lpf };
                // currentindex walks EQFilters in step with fres, which relies on both lists using
                // the same band order.
                foreach (EQ_GenericFilter EQFilt in EQFilters)
                {
                    // Negative gain keeps the point with the largest y and positive gain the
                    // smallest; the strict comparison keeps the leftmost point when values tie.
                    if (EQFilt.GainSV_Value < 0)//(current variable is less than zero) boost!!!
                    {
                        currentvalue = (280) + (-1 * fres[currentindex]);
                        if (currentvalue > minmax[currentindex, BandMax])
                        {
                            minmax[currentindex, BandMax] = currentvalue;
                            ThumbPositions[currentindex] = currentvalue;
                            ThumbLefts[currentindex] = p.X;
                        }
                    }
                    else if (EQFilt.GainSV_Value > 0)//(current variable is greater than zero) cut!!! 
                    {
                        currentvalue = (280) + (-1 * fres[currentindex]);
                        if (currentvalue < minmax[currentindex, BandMin])
                        {
                            minmax[currentindex, BandMin] = currentvalue;
                            ThumbPositions[currentindex] = currentvalue;
                            ThumbLefts[currentindex] = p.X;
                        }
                    }
                    else
                    {
                        // With zero gain the thumb sits on the 0 dB line at the band's frequency;
                        // for example, 1000 Hz gives x = 240·log10(50) ≈ 408.
                        ThumbPositions[currentindex] = (280);  //Use the 0dB middle level
                        double frer;
                        // A frequency of 0 is replaced by 0.0001 because log10(0) is negative
                        // infinity.
                        if (EQFilt.FreqSV_Value == 0)
                            frer = .0001;
                        else
                            frer = EQFilt.FreqSV_Value;
                        double lfreq = (240) * Math.Log10((frer) / 20.0);
                        ThumbLefts[currentindex] = lfreq;
                    }

                    currentindex += 1;

                }
            }
            if (NotThumb)  // Only if not dragging do we update the thumbs to the sumgraph positions. During drag, we want the mouse drag to be the visible position from which we set the gain/freq.
            {
                for (int i = 0; i < EQFilters.Count; i++)
                    UpdateThumbs(i);
            }
        }//End DrawSumGraph
        #endregion

        /// <summary>
        /// Stores the new strip index, then asks the encoder object to shift its strip data and
        /// move to that strip for the input or output side given by IsOutput.
        /// </summary>
        public void ShiftToSelectedIndex(int realval, int selectedindex)
        {
            current_index = realval;
            myHorizontalEncoderCtrlObj.ShiftStripData(4);
            myHorizontalEncoderCtrlObj.ShiftToStrip(realval, IsOutput);
        }

    }//End class EQSectionWindow

}//End Namespace
