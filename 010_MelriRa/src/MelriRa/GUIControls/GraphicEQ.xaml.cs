/*
 * Displays 31 band bars and keeps their settings in dependency properties. Each band value is
 * drawn as an up bar or a down bar, per-band flags and a highlight method recolor band tips, and a
 * bypass value shows or hides a screen overlay. Every CLR wrapper stores its value with SetValue
 * and then writes straight to named XAML elements; no property-changed callbacks are registered.
 * GEQ_FirstBandIndexInTheBox_Value marks a movable window over the bands: OnGridMouseDown sets it
 * from the click position, and HiglihtRectangleTipIndex adds it to a window-relative index. The
 * bypass and flat clicks send two-byte hardware events to the SurfaceObject in m_SurfaceObj, so
 * that object must be assigned through GEQ_SurfaceObjectSV_Value first.
 */
using Galritra.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for GraphicEQ.xaml
    /// </summary>
    public partial class GraphicEQ : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Private copy of the SurfaceObject, written only by the GEQ_SurfaceObjectSV_Value setter.
        /// OnClickBypass and OnClickFlat read this field rather than the dependency property. If
        /// the setter is never called, or it fails and logs, the field stays null and both clicks
        /// silently do nothing, because they call through it with the null-conditional operator.
        /// </summary>
        private SurfaceObject m_SurfaceObj;
        /// <summary>
        /// One Double dependency property per band, registered with no metadata. Each therefore
        /// starts at the type default of 0, and no callback runs when a binding or style writes it.
        /// The registered names ("GEQ_BAND1_Value" to "GEQ_BAND31_Value") match the CLR wrappers
        /// further down, which do the drawing. Bands are numbered 1 to 31 here and in the XAML
        /// element names, but 0 to 30 in HiglihtRectangleTipIndex.
        /// </summary>
        public static readonly DependencyProperty GEQ_BAND1_Property = DependencyProperty.Register("GEQ_BAND1_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND2_Property = DependencyProperty.Register("GEQ_BAND2_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND3_Property = DependencyProperty.Register("GEQ_BAND3_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND4_Property = DependencyProperty.Register("GEQ_BAND4_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND5_Property = DependencyProperty.Register("GEQ_BAND5_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND6_Property = DependencyProperty.Register("GEQ_BAND6_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND7_Property = DependencyProperty.Register("GEQ_BAND7_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND8_Property = DependencyProperty.Register("GEQ_BAND8_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND9_Property = DependencyProperty.Register("GEQ_BAND9_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND10_Property = DependencyProperty.Register("GEQ_BAND10_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND11_Property = DependencyProperty.Register("GEQ_BAND11_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND12_Property = DependencyProperty.Register("GEQ_BAND12_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND13_Property = DependencyProperty.Register("GEQ_BAND13_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND14_Property = DependencyProperty.Register("GEQ_BAND14_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND15_Property = DependencyProperty.Register("GEQ_BAND15_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND16_Property = DependencyProperty.Register("GEQ_BAND16_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND17_Property = DependencyProperty.Register("GEQ_BAND17_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND18_Property = DependencyProperty.Register("GEQ_BAND18_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND19_Property = DependencyProperty.Register("GEQ_BAND19_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND20_Property = DependencyProperty.Register("GEQ_BAND20_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND21_Property = DependencyProperty.Register("GEQ_BAND21_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND22_Property = DependencyProperty.Register("GEQ_BAND22_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND23_Property = DependencyProperty.Register("GEQ_BAND23_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND24_Property = DependencyProperty.Register("GEQ_BAND24_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND25_Property = DependencyProperty.Register("GEQ_BAND25_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND26_Property = DependencyProperty.Register("GEQ_BAND26_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND27_Property = DependencyProperty.Register("GEQ_BAND27_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND28_Property = DependencyProperty.Register("GEQ_BAND28_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND29_Property = DependencyProperty.Register("GEQ_BAND29_Value", typeof(Double), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND30_Property = DependencyProperty.Register("GEQ_BAND30_Value", typeof(Double), typeof(GraphicEQ));
        /// <summary>
        /// Band 31 is the last band. It is the one that HiglihtRectangleTipIndex reaches with band
        /// number 30, and that OnGridMouseDown can bring into the window once the first index is
        /// 15.
        /// </summary>
        public static readonly DependencyProperty GEQ_BAND31_Property = DependencyProperty.Register("GEQ_BAND31_Value", typeof(Double), typeof(GraphicEQ));

        /// <summary>
        /// Holds the SurfaceObject that receives hardware events. It is registered under the same
        /// name as its CLR wrapper, GEQ_SurfaceObjectSV_Value. It has no metadata, so it starts as
        /// null until something assigns it.
        /// </summary>
        public static readonly DependencyProperty GEQ_SurfaceObj_Property = DependencyProperty.Register("GEQ_SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(GraphicEQ));
        /// <summary>
        /// Registered as "GEQ_BYPASS_Value", while its CLR wrapper is named GEQ_BYPASS. The wrapper
        /// is the only code here that changes the button color and the visibility of ScreenCanvasEQ
        /// and lblBypass from this value.
        /// </summary>
        public static readonly DependencyProperty GEQ_BYPASS_Property = DependencyProperty.Register("GEQ_BYPASS_Value", typeof(Double), typeof(GraphicEQ));

        /// <summary>
        /// Backing store for GEQ_FLAT. Its wrapper only stores the value, and nothing in this class
        /// reads it.
        /// </summary>
        public static readonly DependencyProperty GEQ_FLAT_Property = DependencyProperty.Register("GEQ_FLAT_Value", typeof(Double), typeof(GraphicEQ));

        /// <summary>
        /// First band number (zero-based) of the window that OnGridMouseDown positions.
        /// OnGridMouseDown keeps it within 0 to 15. HiglihtRectangleTipIndex truncates it to int
        /// and adds it to its own index argument.
        /// </summary>
        public static readonly DependencyProperty GEQ_FirstBandIndexInTheBox_Property = DependencyProperty.Register("GEQ_FirstBandIndexInTheBox_Value", typeof(Double), typeof(GraphicEQ));

        /// <summary>
        /// Raised only by NotifyUpdate, which only the GEQ_FirstBandIndexInTheBox_Value setter
        /// calls. No other property of this control reports changes through INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The order of steps matters. The XAML must be loaded before the theme color can be looked
        /// up and before any setter touches named elements. The first-index property is then set
        /// explicitly, which also raises PropertyChanged once.
        /// </summary>
        public GraphicEQ()
        {
            // Creates the named elements (brushes' colors, bars, brdr, canvas, button) that every
            // setter and handler below writes to. Any setter called before this line would hit
            // null fields.
            this.InitializeComponent();
            // FindResource throws if no resource keyed "RectTip" is in scope, and the cast throws
            // if that resource is not a Color. Either failure stops the control from being
            // constructed. The color found here is what "unselected" and "unhighlighted" states
            // restore.
            colordefault = (Color)this.FindResource("RectTip");
            // Goes through the CLR setter, so NotifyUpdate runs. At this point PropertyChanged
            // usually has no subscribers, so the call mainly stores 0 in the dependency property.
            GEQ_FirstBandIndexInTheBox_Value = 0;
        }
        /// <summary>
        /// Filled once in the constructor from the "RectTip" resource. Every SELECTCOLOR setter and
        /// HiglihtRectangleTipIndex write this color back when a band is deselected or
        /// unhighlighted, so changing the resource after construction has no effect here.
        /// </summary>
        private Color colordefault;
        /// <summary>
        /// Fully opaque (alpha 255) color used for selected or highlighted band tips. The
        /// SELECTCOLOR setters and HiglihtRectangleTipIndex share it, so one change affects both.
        /// </summary>
        private Color colorselected = Color.FromArgb(255,255,160,25);

        /// <summary>
        /// Raises PropertyChanged with the given property name. The caller must pass the exact CLR
        /// property name, because bindings match on that string.
        /// </summary>
        private void NotifyUpdate(String fieldName)
        {
            // Guards against raising the event when no handler is attached. Invoking a null
            // delegate would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
        /// <summary>
        /// One Boolean flag per band marking the band as selected, again with no metadata, so each
        /// starts false. Only the CLR wrappers recolor anything; a binding writing these properties
        /// directly changes the stored flag but not the colors.
        /// </summary>
        public static readonly DependencyProperty GEQ_BAND1_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND1_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND2_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND2_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND3_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND3_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND4_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND4_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND5_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND5_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND6_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND6_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND7_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND7_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND8_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND8_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND9_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND9_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND10_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND10_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND11_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND11_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND12_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND12_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND13_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND13_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND14_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND14_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND15_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND15_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND16_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND16_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND17_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND17_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND18_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND18_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND19_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND19_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND20_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND20_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND21_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND21_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND22_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND22_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND23_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND23_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND24_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND24_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND25_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND25_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND26_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND26_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND27_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND27_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND28_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND28_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND29_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND29_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        public static readonly DependencyProperty GEQ_BAND30_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND30_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        /// <summary>
        /// Band 31 flag, the last of the selection flags. Its wrapper recolors upColor31 and
        /// downColor31.
        /// </summary>
        public static readonly DependencyProperty GEQ_BAND31_SELECTCOLOR_Property = DependencyProperty.Register("GEQ_BAND31_SELECTCOLOR_Value", typeof(Boolean), typeof(GraphicEQ));
        //---------------------------------------------------------------------------------
        //wrapper code for GEQ_BANDn_SELECTCOLOR_Value and Boolean type.
        //---------------------------------------------------------------------------------
        //get;set() code
        public Boolean GEQ_BAND1_SELECTCOLOR_Value
        {
            // Stores the flag, then paints both tip colors of band 1 with colorselected when it is
            // true, or with colordefault when it is false. The base colors (upBase1, downBase1)
            // are left as they are; only HiglihtRectangleTipIndex changes those. Because the two
            // paths share upColor1 and downColor1, whichever of them runs last decides the visible
            // color.
            set
            {
                // Writes the dependency property first, so the getter reports the new flag even if
                // a later element write throws.
                SetValue(GEQ_BAND1_SELECTCOLOR_Property, (Boolean)value);
                // True and false are the only two cases. Setting the same value twice simply
                // repaints the same colors.
                if (value)
                {
                    upColor1.Color = colorselected;
                    downColor1.Color = colorselected;
                }
                else
                {
                    // Restores the theme color captured in the constructor, not the color the
                    // element had before it was selected.
                    upColor1.Color = colordefault;
                    downColor1.Color = colordefault;
                }
            }
            // Reads the stored flag back. It does not read the element colors, so after a
            // HiglihtRectangleTipIndex call the flag and the visible color can disagree.
            get { return (Boolean)GetValue(GEQ_BAND1_SELECTCOLOR_Property); }
        }
        public Boolean GEQ_BAND2_SELECTCOLOR_Value
        {
            // Same pattern for band 2. upColor2 and downColor2 are also repainted by
            // HiglihtRectangleTipIndex when its band number is 1.
            set
            {
                SetValue(GEQ_BAND2_SELECTCOLOR_Property, (Boolean)value);
                //update the wpf control itself.
                if (value)
                {
                    upColor2.Color = colorselected;
                    downColor2.Color = colorselected;
                }
                else
                {
                    upColor2.Color = colordefault;
                    downColor2.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND2_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND3_SELECTCOLOR_Value
        {
            set
            {
                // Band 3 corresponds to band number 2 in HiglihtRectangleTipIndex, which repaints
                // the same two tip colors plus upBase3 and downBase3.
                SetValue(GEQ_BAND3_SELECTCOLOR_Property, (Boolean)value);
                //update the wpf control itself.
                if (value)
                {
                    upColor3.Color = colorselected;
                    downColor3.Color = colorselected;
                }
                else
                {
                    upColor3.Color = colordefault;
                    downColor3.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND3_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND4_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND4_SELECTCOLOR_Property, (Boolean)value);
                //update the wpf control itself.
                if (value)
                {
                    upColor4.Color = colorselected;
                    downColor4.Color = colorselected;
                }
                else
                {
                    upColor4.Color = colordefault;
                    downColor4.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND4_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND5_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND5_SELECTCOLOR_Property, (Boolean)value);
                //update the wpf control itself.
                if (value)
                {
                    upColor5.Color = colorselected;
                    downColor5.Color = colorselected;
                }
                else
                {
                    upColor5.Color = colordefault;
                    downColor5.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND5_SELECTCOLOR_Property); }
        }


        public Boolean GEQ_BAND6_SELECTCOLOR_Value
        {
            // Band 6 setter. Like every SELECTCOLOR wrapper, it recolors only the tips of its own
            // band and leaves the other 30 bands unchanged.
            set
            {
                SetValue(GEQ_BAND6_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor6.Color = colorselected;
                    downColor6.Color = colorselected;
                }
                else
                {
                    upColor6.Color = colordefault;
                    downColor6.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND6_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND7_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND7_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor7.Color = colorselected;
                    downColor7.Color = colorselected;
                }
                else
                {
                    upColor7.Color = colordefault;
                    downColor7.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND7_SELECTCOLOR_Property); }
        }
        public Boolean GEQ_BAND8_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND8_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor8.Color = colorselected;
                    downColor8.Color = colorselected;
                }
                else
                {
                    upColor8.Color = colordefault;
                    downColor8.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND8_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND9_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND9_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor9.Color = colorselected;
                    downColor9.Color = colorselected;
                }
                else
                {
                    upColor9.Color = colordefault;
                    downColor9.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND9_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND10_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND10_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor10.Color = colorselected;
                    downColor10.Color = colorselected;
                }
                else
                {
                    upColor10.Color = colordefault;
                    downColor10.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND10_SELECTCOLOR_Property); }
        }


        public Boolean GEQ_BAND11_SELECTCOLOR_Value
        {
            // Band 11 setter. Deselecting a band does not clear any other band's selection; the
            // flags are independent, so several bands can be selected at once.
            set
            {
                SetValue(GEQ_BAND11_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor11.Color = colorselected;
                    downColor11.Color = colorselected;
                }
                else
                {
                    upColor11.Color = colordefault;
                    downColor11.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND11_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND12_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND12_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor12.Color = colorselected;
                    downColor12.Color = colorselected;
                }
                else
                {
                    upColor12.Color = colordefault;
                    downColor12.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND12_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND13_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND13_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor13.Color = colorselected;
                    downColor13.Color = colorselected;
                }
                else
                {
                    upColor13.Color = colordefault;
                    downColor13.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND13_SELECTCOLOR_Property); }
        }
        public Boolean GEQ_BAND14_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND14_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor14.Color = colorselected;
                    downColor14.Color = colorselected;
                }
                else
                {
                    upColor14.Color = colordefault;
                    downColor14.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND14_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND15_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND15_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor15.Color = colorselected;
                    downColor15.Color = colorselected;
                }
                else
                {
                    upColor15.Color = colordefault;
                    downColor15.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND15_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND16_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND16_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor16.Color = colorselected;
                    downColor16.Color = colorselected;
                }
                else
                {
                    upColor16.Color = colordefault;
                    downColor16.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND16_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND17_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND17_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor17.Color = colorselected;
                    downColor17.Color = colorselected;
                }
                else
                {
                    upColor17.Color = colordefault;
                    downColor17.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND17_SELECTCOLOR_Property); }
        }
        public Boolean GEQ_BAND18_SELECTCOLOR_Value
        {
            // Band 18 setter, paired with band number 17 in HiglihtRectangleTipIndex.
            set
            {
                SetValue(GEQ_BAND18_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor18.Color = colorselected;
                    downColor18.Color = colorselected;
                }
                else
                {
                    upColor18.Color = colordefault;
                    downColor18.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND18_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND19_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND19_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor19.Color = colorselected;
                    downColor19.Color = colorselected;
                }
                else
                {
                    upColor19.Color = colordefault;
                    downColor19.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND19_SELECTCOLOR_Property); }
        }
        public Boolean GEQ_BAND20_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND20_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor20.Color = colorselected;
                    downColor20.Color = colorselected;
                }
                else
                {
                    upColor20.Color = colordefault;
                    downColor20.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND20_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND21_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND21_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor21.Color = colorselected;
                    downColor21.Color = colorselected;
                }
                else
                {
                    upColor21.Color = colordefault;
                    downColor21.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND21_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND22_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND22_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor22.Color = colorselected;
                    downColor22.Color = colorselected;
                }
                else
                {
                    upColor22.Color = colordefault;
                    downColor22.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND22_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND23_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND23_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor23.Color = colorselected;
                    downColor23.Color = colorselected;
                }
                else
                {
                    upColor23.Color = colordefault;
                    downColor23.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND23_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND24_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND24_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor24.Color = colorselected;
                    downColor24.Color = colorselected;
                }
                else
                {
                    upColor24.Color = colordefault;
                    downColor24.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND24_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND25_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND25_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor25.Color = colorselected;
                    downColor25.Color = colorselected;
                }
                else
                {
                    upColor25.Color = colordefault;
                    downColor25.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND25_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND26_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND26_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor26.Color = colorselected;
                    downColor26.Color = colorselected;
                }
                else
                {
                    upColor26.Color = colordefault;
                    downColor26.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND26_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND27_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND27_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor27.Color = colorselected;
                    downColor27.Color = colorselected;
                }
                else
                {
                    upColor27.Color = colordefault;
                    downColor27.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND27_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND28_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND28_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor28.Color = colorselected;
                    downColor28.Color = colorselected;
                }
                else
                {
                    upColor28.Color = colordefault;
                    downColor28.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND28_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND29_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND29_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor29.Color = colorselected;
                    downColor29.Color = colorselected;
                }
                else
                {
                    upColor29.Color = colordefault;
                    downColor29.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND29_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND30_SELECTCOLOR_Value
        {
            set
            {
                SetValue(GEQ_BAND30_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor30.Color = colorselected;
                    downColor30.Color = colorselected;
                }
                else
                {
                    upColor30.Color = colordefault;
                    downColor30.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND30_SELECTCOLOR_Property); }
        }

        public Boolean GEQ_BAND31_SELECTCOLOR_Value
        {
            // Band 31 setter, paired with band number 30, the highest number
            // HiglihtRectangleTipIndex handles.
            set
            {
                SetValue(GEQ_BAND31_SELECTCOLOR_Property, (Boolean)value);
                if (value)
                {
                    upColor31.Color = colorselected;
                    downColor31.Color = colorselected;
                }
                else
                {
                    upColor31.Color = colordefault;
                    downColor31.Color = colordefault;
                }
            }
            get { return (Boolean)GetValue(GEQ_BAND31_SELECTCOLOR_Property); }
        }


        /// <summary>
        /// Window start used by HiglihtRectangleTipIndex. OnGridMouseDown writes it as 0, 15 or a
        /// value in between; code may set any Double, but the highlight method truncates it to int.
        /// </summary>
        public Double GEQ_FirstBandIndexInTheBox_Value
        {
            set
            {
                // Stores the value before notifying, so a listener that reads the property while
                // handling PropertyChanged sees the new value.
                SetValue(GEQ_FirstBandIndexInTheBox_Property, (Double)value);
                // Raised on every assignment, including one that repeats the current value.
                // Nothing here compares the old and new values.
                NotifyUpdate("GEQ_FirstBandIndexInTheBox_Value");
            }
            // Returns the stored Double; callers needing a band number must cast, as
            // HiglihtRectangleTipIndex does.
            get { return (Double)GetValue(GEQ_FirstBandIndexInTheBox_Property); }
        }

        /// <summary>
        /// Recolors the tip colors and the base colors of one band, with colorselected when
        /// highlightorange is true or colordefault when it is false. The band is chosen by adding
        /// index to the truncated window start; the resulting zero-based number maps to the
        /// one-based element names. For example, window start 15 and index 3 give band number 18,
        /// which repaints upColor19, downColor19, upBase19 and downBase19. The tests are mutually
        /// exclusive, so at most one band changes per call. A result below 0 or above 30 changes
        /// nothing. No SELECTCOLOR flag is updated.
        /// </summary>
        public void HiglihtRectangleTipIndex(int index , bool highlightorange)
        {
            // The cast drops any fractional part of the window start: a start of 2.9 plus index 1
            // gives band number 3, not 3.9 or 4.
            int bandnumber = (int)GEQ_FirstBandIndexInTheBox_Value + index;

            // Band number 0 is the first band, whose XAML elements carry the suffix 1.
            if (bandnumber == 0)
            {
                // Unlike the SELECTCOLOR setters, this branch also paints the base colors, so a
                // highlighted band differs from a merely selected one.
                if(highlightorange)
                {
                    upColor1.Color = colorselected;
                    downColor1.Color = colorselected;
                    // Base colors change only here. A SELECTCOLOR setter run later resets the tips
                    // but leaves these bases highlighted until this method is called again with
                    // false.
                    upBase1.Color = colorselected;
                    downBase1.Color = colorselected;
                }
                else
                {
                    // Unhighlighting restores colordefault even if the band's SELECTCOLOR flag is
                    // still true, so a selected band loses its selected tip color here.
                    upColor1.Color = colordefault;
                    downColor1.Color = colordefault;
                    upBase1.Color = colordefault;
                    downBase1.Color = colordefault;
                }

            }
            // Each later test follows the same offset: band number n maps to elements with suffix
            // n + 1.
            if (bandnumber == 1)
            {
                if (highlightorange)
                {
                    upColor2.Color = colorselected;
                    downColor2.Color = colorselected;
                    upBase2.Color = colorselected;
                    downBase2.Color = colorselected;
                }
                else
                {
                    upColor2.Color = colordefault;
                    downColor2.Color = colordefault;
                    upBase2.Color = colordefault;
                    downBase2.Color = colordefault;
                }

            }
            if (bandnumber == 2)
            {
                if (highlightorange)
                {
                    upColor3.Color = colorselected;
                    downColor3.Color = colorselected;
                    upBase3.Color = colorselected;
                    downBase3.Color = colorselected;
                }
                else
                {
                    upColor3.Color = colordefault;
                    downColor3.Color = colordefault;
                    upBase3.Color = colordefault;
                    downBase3.Color = colordefault;
                }
            }
            if (bandnumber == 3)
            {
                if (highlightorange)
                {
                    upColor4.Color = colorselected;
                    downColor4.Color = colorselected;
                    upBase4.Color = colorselected;
                    downBase4.Color = colorselected;
                }
                else
                {
                    upColor4.Color = colordefault;
                    downColor4.Color = colordefault;
                    upBase4.Color = colordefault;
                    downBase4.Color = colordefault;
                }
            }
            if (bandnumber == 4)
            {
                if (highlightorange)
                { 
                    upColor5.Color = colorselected;
                    downColor5.Color = colorselected;
                    upBase5.Color = colorselected;
                    downBase5.Color = colorselected;
                }
                else
                {
                    upColor5.Color = colordefault;
                    downColor5.Color = colordefault;
                    upBase5.Color = colordefault;
                    downBase5.Color = colordefault;
                }

            }
            if (bandnumber == 5)
            {
                if (highlightorange)
                {
                    upColor6.Color = colorselected;
                    downColor6.Color = colorselected;
                    upBase6.Color = colorselected;
                    downBase6.Color = colorselected;
                }
                else
                {
                    upColor6.Color = colordefault;
                    downColor6.Color = colordefault;
                    upBase6.Color = colordefault;
                    downBase6.Color = colordefault;
                }

            }
            if (bandnumber == 6)
            {
                if (highlightorange)
                {
                    upColor7.Color = colorselected;
                    downColor7.Color = colorselected;
                    upBase7.Color = colorselected;
                    downBase7.Color = colorselected;
                }
                else
                {
                    upColor7.Color = colordefault;
                    downColor7.Color = colordefault;
                    upBase7.Color = colordefault;
                    downBase7.Color = colordefault;
                }

            }
            if (bandnumber == 7)
            {
                if (highlightorange)
                {
                    upColor8.Color = colorselected;
                    downColor8.Color = colorselected;
                    upBase8.Color = colorselected;
                    downBase8.Color = colorselected;
                }
                else
                {
                    upColor8.Color = colordefault;
                    downColor8.Color = colordefault;
                    upBase8.Color = colordefault;
                    downBase8.Color = colordefault;
                }

            }
            if (bandnumber == 8)
            {
                if (highlightorange)
                {
                    upColor9.Color = colorselected;
                    downColor9.Color = colorselected;
                    upBase9.Color = colorselected;
                    downBase9.Color = colorselected;
                }
                else
                {
                    upColor9.Color = colordefault;
                    downColor9.Color = colordefault;
                    upBase9.Color = colordefault;
                    downBase9.Color = colordefault;
                }

            }
            if (bandnumber == 9)
            {
                if (highlightorange)
                {
                    upColor10.Color = colorselected;
                    downColor10.Color = colorselected;
                    upBase10.Color = colorselected;
                    downBase10.Color = colorselected;
                }
                else
                {
                    upColor10.Color = colordefault;
                    downColor10.Color = colordefault;
                    upBase10.Color = colordefault;
                    downBase10.Color = colordefault;
                }

            }
            // Band number 10 maps to the suffix-11 elements, the same elements that
            // GEQ_BAND11_SELECTCOLOR_Value repaints.
            if (bandnumber == 10)
            {
                if (highlightorange)
                {
                    upColor11.Color = colorselected;
                    downColor11.Color = colorselected;
                    upBase11.Color = colorselected;
                    downBase11.Color = colorselected;
                }
                else
                {
                    upColor11.Color = colordefault;
                    downColor11.Color = colordefault;
                    upBase11.Color = colordefault;
                    downBase11.Color = colordefault;
                }

            }
            if (bandnumber == 11)
            {
                if (highlightorange)
                {
                    upColor12.Color = colorselected;
                    downColor12.Color = colorselected;
                    upBase12.Color = colorselected;
                    downBase12.Color = colorselected;
                }
                else
                {
                    upColor12.Color = colordefault;
                    downColor12.Color = colordefault;
                    upBase12.Color = colordefault;
                    downBase12.Color = colordefault;
                }

            }
            if (bandnumber == 12)
            {
                if (highlightorange)
                {
                    upColor13.Color = colorselected;
                    downColor13.Color = colorselected;
                    upBase13.Color = colorselected;
                    downBase13.Color = colorselected;
                }
                else
                {
                    upColor13.Color = colordefault;
                    downColor13.Color = colordefault;
                    upBase13.Color = colordefault;
                    downBase13.Color = colordefault;
                }

            }
            if (bandnumber == 13)
            {
                if (highlightorange)
                {
                    upColor14.Color = colorselected;
                    downColor14.Color = colorselected;
                    upBase14.Color = colorselected;
                    downBase14.Color = colorselected;
                }
                else
                {
                    upColor14.Color = colordefault;
                    downColor14.Color = colordefault;
                    upBase14.Color = colordefault;
                    downBase14.Color = colordefault;
                }

            }
            if (bandnumber == 14)
            {
                if (highlightorange)
                {
                    upColor15.Color = colorselected;
                    downColor15.Color = colorselected;
                    upBase15.Color = colorselected;
                    downBase15.Color = colorselected;
                }
                else
                {
                    upColor15.Color = colordefault;
                    downColor15.Color = colordefault;
                    upBase15.Color = colordefault;
                    downBase15.Color = colordefault;
                }

            }
            if (bandnumber == 15)
            {
                if (highlightorange)
                {
                    upColor16.Color = colorselected;
                    downColor16.Color = colorselected;
                    upBase16.Color = colorselected;
                    downBase16.Color = colorselected;
                }
                else
                {
                    upColor16.Color = colordefault;
                    downColor16.Color = colordefault;
                    upBase16.Color = colordefault;
                    downBase16.Color = colordefault;
                }

            }
            if (bandnumber == 16)
            {
                if (highlightorange)
                {
                    upColor17.Color = colorselected;
                    downColor17.Color = colorselected;
                    upBase17.Color = colorselected;
                    downBase17.Color = colorselected;
                }
                else
                {
                    upColor17.Color = colordefault;
                    downColor17.Color = colordefault;
                    upBase17.Color = colordefault;
                    downBase17.Color = colordefault;
                }

            }
            if (bandnumber == 17)
            {
                if (highlightorange)
                {
                    upColor18.Color = colorselected;
                    downColor18.Color = colorselected;
                    upBase18.Color = colorselected;
                    downBase18.Color = colorselected;
                }
                else
                {
                    upColor18.Color = colordefault;
                    downColor18.Color = colordefault;
                    upBase18.Color = colordefault;
                    downBase18.Color = colordefault;
                }

            }
            if (bandnumber == 18)
            {
                if (highlightorange)
                {
                    upColor19.Color = colorselected;
                    downColor19.Color = colorselected;
                    upBase19.Color = colorselected;
                    downBase19.Color = colorselected;
                }
                else
                {
                    upColor19.Color = colordefault;
                    downColor19.Color = colordefault;
                    upBase19.Color = colordefault;
                    downBase19.Color = colordefault;
                }

            }
            if (bandnumber == 19)
            {
                if (highlightorange)
                {
                    upColor20.Color = colorselected;
                    downColor20.Color = colorselected;
                    upBase20.Color = colorselected;
                    downBase20.Color = colorselected;
                }
                else
                {
                    upColor20.Color = colordefault;
                    downColor20.Color = colordefault;
                    upBase20.Color = colordefault;
                    downBase20.Color = colordefault;
                }

            }
            if (bandnumber == 20)
            {
                if (highlightorange)
                {
                    upColor21.Color = colorselected;
                    downColor21.Color = colorselected;
                    upBase21.Color = colorselected;
                    downBase21.Color = colorselected;
                }
                else
                {
                    upColor21.Color = colordefault;
                    downColor21.Color = colordefault;
                    upBase21.Color = colordefault;
                    downBase21.Color = colordefault;
                }

            }
            if (bandnumber == 21)
            {
                if (highlightorange)
                {
                    upColor22.Color = colorselected;
                    downColor22.Color = colorselected;
                    upBase22.Color = colorselected;
                    downBase22.Color = colorselected;
                }
                else
                {
                    upColor22.Color = colordefault;
                    downColor22.Color = colordefault;
                    upBase22.Color = colordefault;
                    downBase22.Color = colordefault;
                }

            }
            if (bandnumber == 22)
            {
                if (highlightorange)
                {
                    upColor23.Color = colorselected;
                    downColor23.Color = colorselected;
                    upBase23.Color = colorselected;
                    downBase23.Color = colorselected;
                }
                else
                {
                    upColor23.Color = colordefault;
                    downColor23.Color = colordefault;
                    upBase23.Color = colordefault;
                    downBase23.Color = colordefault;
                }

            }
            if (bandnumber == 23)
            {
                if (highlightorange)
                {
                    upColor24.Color = colorselected;
                    downColor24.Color = colorselected;
                    upBase24.Color = colorselected;
                    downBase24.Color = colorselected;
                }
                else
                {
                    upColor24.Color = colordefault;
                    downColor24.Color = colordefault;
                    upBase24.Color = colordefault;
                    downBase24.Color = colordefault;
                }

            }
            // Band number 24 maps to the suffix-25 elements.
            if( bandnumber == 24)
            {
                if (highlightorange)
                {
                    upColor25.Color = colorselected;
                    downColor25.Color = colorselected;
                    upBase25.Color = colorselected;
                    downBase25.Color = colorselected;
                }
                else
                {
                    upColor25.Color = colordefault;
                    downColor25.Color = colordefault;
                    upBase25.Color = colordefault;
                    downBase25.Color = colordefault;
                }

            }
            if (bandnumber == 25)
            {
                if (highlightorange)
                {
                    upColor26.Color = colorselected;
                    downColor26.Color = colorselected;
                    upBase26.Color = colorselected;
                    downBase26.Color = colorselected;
                }
                else
                {
                    upColor26.Color = colordefault;
                    downColor26.Color = colordefault;
                    upBase26.Color = colordefault;
                    downBase26.Color = colordefault;
                }

            }
            if (bandnumber == 26)
            {
                if (highlightorange)
                {
                    upColor27.Color = colorselected;
                    downColor27.Color = colorselected;
                    upBase27.Color = colorselected;
                    downBase27.Color = colorselected;
                }
                else
                {
                    upColor27.Color = colordefault;
                    downColor27.Color = colordefault;
                    upBase27.Color = colordefault;
                    downBase27.Color = colordefault;
                }

            }
            if (bandnumber == 27)
            {
                if (highlightorange)
                {
                    upColor28.Color = colorselected;
                    downColor28.Color = colorselected;
                    upBase28.Color = colorselected;
                    downBase28.Color = colorselected;
                }
                else
                {
                    upColor28.Color = colordefault;
                    downColor28.Color = colordefault;
                    upBase28.Color = colordefault;
                    downBase28.Color = colordefault;
                }

            }
            if (bandnumber == 28)
            {
                if (highlightorange)
                {
                    upColor29.Color = colorselected;
                    downColor29.Color = colorselected;
                    upBase29.Color = colorselected;
                    downBase29.Color = colorselected;
                }
                else
                {
                    upColor29.Color = colordefault;
                    downColor29.Color = colordefault;
                    upBase29.Color = colordefault;
                    downBase29.Color = colordefault;
                }

            }
            if (bandnumber == 29)
            {
                if (highlightorange)
                {
                    upColor30.Color = colorselected;
                    downColor30.Color = colorselected;
                    upBase30.Color = colorselected;
                    downBase30.Color = colorselected;
                }
                else
                {
                    upColor30.Color = colordefault;
                    downColor30.Color = colordefault;
                    upBase30.Color = colordefault;
                    downBase30.Color = colordefault;
                }

            }
            // Band number 30 maps to the suffix-31 elements. It is the highest number handled,
            // which matches a window start of 15 plus index 15.
            if (bandnumber == 30)
            {
                if (highlightorange)
                {
                    upColor31.Color = colorselected;
                    downColor31.Color = colorselected;
                    upBase31.Color = colorselected;
                    downBase31.Color = colorselected;
                }
                else
                {
                    upColor31.Color = colordefault;
                    downColor31.Color = colordefault;
                    upBase31.Color = colordefault;
                    downBase31.Color = colordefault;
                }

            }
        }

        /// <summary>
        /// Any positive value counts as on and shows the canvas and label. Zero, negative values
        /// and NaN take the other branch, because NaN &gt; 0 is false. The visual state is driven
        /// only from this setter; the click handler OnClickBypass does not change it.
        /// </summary>
        public Double GEQ_BYPASS
        {
            set
            {
                SetValue(GEQ_BYPASS_Property, (Double)value);
                // The test is on sign only, so 1, 0.5 and 100 all produce the same display.
                if (value > 0)
                {
                    btnBypass.Background = Brushes.LawnGreen;
                    ScreenCanvasEQ.Visibility = Visibility.Visible;
                    // A fixed width is set along with the visibility, so the canvas takes 930
                    // units when shown and no width at all when hidden.
                    ScreenCanvasEQ.Width = 930;
                    lblBypass.Visibility = Visibility.Visible;
                }
                else
                {
                    // Brushes.Goldenrod and Brushes.LawnGreen are shared WPF system brushes;
                    // assigning them does not create new objects.
                    btnBypass.Background = Brushes.Goldenrod;
                    ScreenCanvasEQ.Visibility = Visibility.Hidden;
                    ScreenCanvasEQ.Width = 0;
                    lblBypass.Visibility = Visibility.Hidden;
                }
                    
            }
            // Returns the stored value, which may be any Double and not just the 0 or positive
            // value the setter tests.
            get { return (Double)GetValue(GEQ_BYPASS_Property); }
        }
        /// <summary>
        /// Stores the value only. Nothing in this control is redrawn when it changes, and
        /// OnClickFlat does not read it.
        /// </summary>
        public Double GEQ_FLAT
        {
            set
            {
                // With no callback and no drawing, reading GEQ_FLAT returns exactly what was last
                // set, or 0 by default.
                SetValue(GEQ_FLAT_Property, (Double)value);
            }

            get { return (Double)GetValue(GEQ_FLAT_Property); }
        }

        /// <summary>
        /// Keeps the object both in the dependency property and in m_SurfaceObj. The click handlers
        /// rely on the field, so this setter, and not a direct SetValue, must be used for clicks to
        /// reach the object. Assigning null clears both and turns the clicks into no-ops.
        /// </summary>
        public SurfaceObject GEQ_SurfaceObjectSV_Value
        {
            set
            {
                // Any exception from the two assignments is caught and logged, and it is not
                // rethrown, so callers never see a failure from this setter.
                try
                {
                    // The explicit cast leaves the value unchanged, since value is already typed
                    // as SurfaceObject.
                    SetValue(GEQ_SurfaceObj_Property, (SurfaceObject)value);
                    // Skipped if SetValue throws, so after a failure the field keeps its previous
                    // object while the caller assumes the new one was applied.
                    m_SurfaceObj = (SurfaceObject)value;
                }
                catch (Exception ex)
                {
                    // The full exception text, including the stack trace, is logged.
                    string LogString = ex.ToString();
                    // Writes through the Enterprise Library Logger, using the process name from
                    // the class settings as the log category.
                    Logger.Write(string.Format(LogString), Properties.ClassSettings.Default.ProcessName);
                }
            }

            // Reads the dependency property, not m_SurfaceObj. After a failed SetValue the two
            // could refer to different objects.
            get { return (SurfaceObject)GetValue(GEQ_SurfaceObj_Property); }
        }
        /// <summary>
        /// Turns a band value into a bar height of 132 × |value| / 16, so a magnitude of 16 fills
        /// 132 units and each unit adds 8.25. For example, 8 gives 66, and -4 gives 33 (drawn as a
        /// down bar by the caller). The result is not clamped, so a magnitude of 24 gives 198.
        /// </summary>
        private double DisplayDBHeight(double valuein)
        {
            // 132 is the height reached by a magnitude of 16; changing either number rescales
            // every band's bars.
            double thewidth = 12 * 11;
            //height 132
            double DBheight = thewidth * (Math.Abs(valuein)) / 16; 
            // Returns NaN for a NaN input, but the band setters never call this with NaN because
            // all three of their tests are false for it.
            return DBheight;
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND1_Value
        {
            // Stores the value, then shows exactly one bar: a positive value sets the up bar and
            // zeroes the down bar, a negative value does the reverse, and zero clears both. For
            // NaN none of the tests match, so the dependency property holds NaN while both bars
            // keep their previous heights. For example, 3.5 gives an up height of 28.875 and a
            // down height of 0.
            set
            {
                SetValue(GEQ_BAND1_Property, (Double)value);
                // Zero is tested separately rather than folded into either sign branch, so a value
                // returning to 0 clears both bars instead of leaving a stale one.
                if (value > 0)
                {
                    GEQ1_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ1_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ1_UP.Height = 0;
                    // DisplayDBHeight takes the absolute value, so -6 gives a down bar of 49.5 and
                    // not a negative height.
                    GEQ1_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0 )
                {
                    // Negative zero also lands here, since -0.0 == 0 is true in C#.
                    GEQ1_UP.Height = 0;
                    GEQ1_DOWN.Height = 0;
                }

            }
            // Returns the stored value, not the bar height.
            get { return (Double)GetValue(GEQ_BAND1_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND2_Value
        {
            set
            {
                // Band 2 follows the same three-way rule, writing GEQ2_UP and GEQ2_DOWN.
                SetValue(GEQ_BAND2_Property, (Double)value);

                if (value > 0)
                {
                    GEQ2_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ2_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ2_UP.Height = 0;
                    GEQ2_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ2_UP.Height = 0;
                    GEQ2_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND2_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND3_Value
        {
            set
            {
                SetValue(GEQ_BAND3_Property, (Double)value);
                if (value > 0)
                {
                    // Band 3 assigns the result without the Double cast used elsewhere; the
                    // behavior is identical because DisplayDBHeight already returns double.
                    GEQ3_UP.Height = DisplayDBHeight(value);
                    GEQ3_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ3_UP.Height = 0;
                    GEQ3_DOWN.Height = DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ3_UP.Height = 0;
                    GEQ3_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND3_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND4_Value
        {
            set
            {
                SetValue(GEQ_BAND4_Property, (Double)value);
                if (value > 0)
                {
                    GEQ4_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ4_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ4_UP.Height = 0;
                    GEQ4_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                     // The explicit this. qualifier refers to the same element the other branches
                     // use; it does not change the behavior.
                     this.GEQ4_UP.Height = 0;
                    GEQ4_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND4_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND5_Value
        {
            set
            {
                SetValue(GEQ_BAND5_Property, (Double)value);
                if (value > 0)
                {
                    GEQ5_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ5_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ5_UP.Height = 0;
                    GEQ5_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ5_UP.Height = 0;
                    GEQ5_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND5_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND6_Value
        {
            set
            {
                SetValue(GEQ_BAND6_Property, (Double)value);
                if (value > 0)
                {
                    GEQ6_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ6_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ6_UP.Height = 0;
                    GEQ6_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ6_UP.Height = 0;
                    GEQ6_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND6_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND7_Value
        {
            set
            {
                SetValue(GEQ_BAND7_Property, (Double)value);
                if (value > 0)
                {
                    GEQ7_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ7_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ7_UP.Height = 0;
                    GEQ7_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ7_UP.Height = 0;
                    GEQ7_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND7_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND8_Value
        {
            set
            {
                SetValue(GEQ_BAND8_Property, (Double)value);
                if (value > 0)
                {
                    GEQ8_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ8_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ8_UP.Height = 0;
                    GEQ8_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ8_UP.Height = 0;
                    GEQ8_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND8_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND9_Value
        {
            set
            {
                SetValue(GEQ_BAND9_Property, (Double)value);
                if (value > 0)
                {
                    GEQ9_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ9_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ9_UP.Height = 0;
                    GEQ9_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ9_UP.Height = 0;
                    GEQ9_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND9_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND10_Value
        {
            set
            {
                SetValue(GEQ_BAND10_Property, (Double)value);
                if (value > 0)
                {
                    // Band 10 uses the same 132 / 16 scale as every other band, so equal values
                    // give equal bar heights across bands.
                    GEQ10_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ10_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ10_UP.Height = 0;
                    GEQ10_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ10_UP.Height = 0;
                    GEQ10_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND10_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND11_Value
        {
            set
            {
                SetValue(GEQ_BAND11_Property, (Double)value);
                if (value > 0)
                {
                    GEQ11_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ11_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ11_UP.Height = 0;
                    GEQ11_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ11_UP.Height = 0;
                    GEQ11_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND11_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND12_Value
        {
            set
            {
                SetValue(GEQ_BAND12_Property, (Double)value);
                if (value > 0)
                {
                    GEQ12_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ12_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ12_UP.Height = 0;
                    GEQ12_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ12_UP.Height = 0;
                    GEQ12_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND12_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND13_Value
        {
            set
            {
                SetValue(GEQ_BAND13_Property, (Double)value);
                if (value > 0)
                {
                    GEQ13_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ13_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ13_UP.Height = 0;
                    GEQ13_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ13_UP.Height = 0;
                    GEQ13_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND13_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND14_Value
        {
            set
            {
                SetValue(GEQ_BAND14_Property, (Double)value);
                if (value > 0)
                {
                    GEQ14_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ14_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ14_UP.Height = 0;
                    GEQ14_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ14_UP.Height = 0;
                    GEQ14_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND14_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND15_Value
        {
            set
            {
                SetValue(GEQ_BAND15_Property, (Double)value);
                if (value > 0)
                {
                    GEQ15_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ15_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ15_UP.Height = 0;
                    GEQ15_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ15_UP.Height = 0;
                    GEQ15_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND15_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND16_Value
        {
            set
            {
                SetValue(GEQ_BAND16_Property, (Double)value);
                if (value > 0)
                {
                    // Band 16 is the first band that OnGridMouseDown cannot place at the start of
                    // the window, since its window start stays at or below 15.
                    GEQ16_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ16_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ16_UP.Height = 0;
                    GEQ16_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ16_UP.Height = 0;
                    GEQ16_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND16_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND17_Value
        {
            set
            {
                SetValue(GEQ_BAND17_Property, (Double)value);
                if (value > 0)
                {
                    GEQ17_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ17_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ17_UP.Height = 0;
                    GEQ17_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ17_UP.Height = 0;
                    GEQ17_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND17_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND18_Value
        {
            set
            {
                SetValue(GEQ_BAND18_Property, (Double)value);
                if (value > 0)
                {
                    GEQ18_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ18_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ18_UP.Height = 0;
                    GEQ18_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ18_UP.Height = 0;
                    GEQ18_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND18_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND19_Value
        {
            set
            {
                SetValue(GEQ_BAND19_Property, (Double)value);
                if (value > 0)
                {
                    GEQ19_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ19_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ19_UP.Height = 0;
                    GEQ19_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ19_UP.Height = 0;
                    GEQ19_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND19_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND20_Value
        {
            set
            {
                SetValue(GEQ_BAND20_Property, (Double)value);
                if (value > 0)
                {
                    GEQ20_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ20_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ20_UP.Height = 0;
                    GEQ20_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ20_UP.Height = 0;
                    GEQ20_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND20_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND21_Value
        {
            set
            {
                SetValue(GEQ_BAND21_Property, (Double)value);
                if (value > 0)
                {
                    GEQ21_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ21_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ21_UP.Height = 0;
                    GEQ21_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ21_UP.Height = 0;
                    GEQ21_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND21_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND22_Value
        {
            set
            {
                SetValue(GEQ_BAND22_Property, (Double)value);
                if (value > 0)
                {
                    // Band 22 setter, same three-way rule; only one of GEQ22_UP and GEQ22_DOWN is
                    // non-zero after a finite, non-zero value.
                    GEQ22_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ22_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ22_UP.Height = 0;
                    GEQ22_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ22_UP.Height = 0;
                    GEQ22_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND22_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND23_Value
        {
            set
            {
                SetValue(GEQ_BAND23_Property, (Double)value);
                if (value > 0)
                {
                    GEQ23_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ23_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ23_UP.Height = 0;
                    GEQ23_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ23_UP.Height = 0;
                    GEQ23_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND23_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND24_Value
        {
            set
            {
                SetValue(GEQ_BAND24_Property, (Double)value);
                if (value > 0)
                {
                    GEQ24_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ24_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ24_UP.Height = 0;
                    GEQ24_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ24_UP.Height = 0;
                    GEQ24_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND24_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND25_Value
        {
            set
            {
                SetValue(GEQ_BAND25_Property, (Double)value);
                if (value > 0)
                {
                    GEQ25_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ25_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ25_UP.Height = 0;
                    GEQ25_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ25_UP.Height = 0;
                    GEQ25_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND25_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND26_Value
        {
            set
            {
                SetValue(GEQ_BAND26_Property, (Double)value);
                if (value > 0)
                {
                    GEQ26_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ26_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ26_UP.Height = 0;
                    GEQ26_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ26_UP.Height = 0;
                    GEQ26_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND26_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND27_Value
        {
            set
            {
                SetValue(GEQ_BAND27_Property, (Double)value);
                if (value > 0)
                {
                    GEQ27_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ27_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ27_UP.Height = 0;
                    GEQ27_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ27_UP.Height = 0;
                    GEQ27_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND27_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND28_Value
        {
            set
            {
                SetValue(GEQ_BAND28_Property, (Double)value);
                if (value > 0)
                {
                    GEQ28_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ28_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ28_UP.Height = 0;
                    GEQ28_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ28_UP.Height = 0;
                    GEQ28_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND28_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND29_Value
        {
            set
            {
                SetValue(GEQ_BAND29_Property, (Double)value);
                if (value > 0)
                {
                    GEQ29_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ29_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ29_UP.Height = 0;
                    GEQ29_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ29_UP.Height = 0;
                    GEQ29_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND29_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND30_Value
        {
            set
            {
                SetValue(GEQ_BAND30_Property, (Double)value);
                if (value > 0)
                {
                    GEQ30_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ30_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ30_UP.Height = 0;
                    GEQ30_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ30_UP.Height = 0;
                    GEQ30_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND30_Property); }
        }
        //---------------------------------------------------------------------------------
        public Double GEQ_BAND31_Value
        {
            set
            {
                SetValue(GEQ_BAND31_Property, (Double)value);
                if (value > 0)
                {
                    // Band 31 up bar, the last bar handled by these wrappers.
                    GEQ31_UP.Height = (Double)DisplayDBHeight(value);
                    GEQ31_DOWN.Height = 0;
                }
                else if (value < 0)
                {
                    GEQ31_UP.Height = 0;
                    GEQ31_DOWN.Height = (Double)DisplayDBHeight(value);
                }
                else if (value == 0)
                {
                    GEQ31_UP.Height = 0;
                    GEQ31_DOWN.Height = 0;
                }
            }
            get { return (Double)GetValue(GEQ_BAND31_Property); }
        }
        //---------------------------------------------------------------------------------
        private void OnClickBypass(object sender, RoutedEventArgs e)
        {
            // Builds a two-byte payload whose first byte is 1 and whose second byte is left at 0,
            // then hands it to the surface object with the bypass event id. The display is not
            // changed here; it changes only when something later sets GEQ_BYPASS.
            byte[] bytesArray = new byte[2];
            bytesArray[0] = 1;
            // The null-conditional call makes the click a no-op until GEQ_SurfaceObjectSV_Value
            // has stored an object in m_SurfaceObj.
            m_SurfaceObj?.HardwareEvent(bytesArray, BaseObject.HardwareEventIds.Hardware_GEQ_BYPASS);
        }

        private void OnClickFlat(object sender, RoutedEventArgs e)
        {
            // Same two-byte payload as the bypass click, with 1 then 0.
            byte[] bytesArray = new byte[2];
            bytesArray[0] = 1;
            // Sends the flat event id. GEQ_FLAT is not touched here, so its stored value changes
            // only if other code sets it.
            m_SurfaceObj?.HardwareEvent(bytesArray, BaseObject.HardwareEventIds.Hardware_GEQ_FLAT);
        }
        
        /// <summary>
        /// Moves brdr to a fixed margin (left 400, top -349). Unlike OnGridMouseDown, this handler
        /// does not update GEQ_FirstBandIndexInTheBox_Value, so the box position and the window
        /// start used by HiglihtRectangleTipIndex can disagree afterwards.
        /// </summary>
        private void OnGEQ30_UP_MOUSEDOWN(object sender, MouseButtonEventArgs e)
        {
            brdr.Margin = new Thickness(400, -349, 0, 0);
        }
        /// <summary>
        /// Fixed left margin of -500 for brdr, with the same top of -349 used by every placement in
        /// this file. The window start is not changed.
        /// </summary>
        private void OnGEQ1_UP_MOUSEDOWN(object sender, MouseButtonEventArgs e)
        {
            brdr.Margin = new Thickness(-500, -349, 0, 0);
        }
        /// <summary>
        /// Fixed left margin of -100 for brdr; as with the other two fixed handlers,
        /// GEQ_FirstBandIndexInTheBox_Value keeps its old value.
        /// </summary>
        private void OnGEQ4_UP_MOUSEDOWN(object sender, MouseButtonEventArgs e)
        {
            brdr.Margin = new Thickness(-100, -349, 0, 0);
        }

        //Override the MouseDown so that we can click the GEQ rectangles
        private void OnGEQ_RECT_MOUSEDOWN(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Maps a single click on GEQ_GRID to a band column and moves brdr and the window start
        /// together. In effect the left margin is 50 + (column - 7) × 30 and the start is column -
        /// 7, both clamped so the start stays from 0 to 15. For example, x = 290 gives column 8, a
        /// margin of 80 and a start of 1. The bands are not recolored here.
        /// </summary>
        private void OnGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Ignores the second and later clicks of a double or triple click, so only the first
            // press of a sequence moves the box.
            if (e.ClickCount > 1) return;

            double index = 0;
            // The position is relative to GEQ_GRID, so the 50 and 980 limits below are in that
            // grid's coordinates.
            var p = e.GetPosition(GEQ_GRID);

            // Clicks right of x = 980 change nothing; clicks on the left edge are not rejected and
            // fall into the first branch.
            if (p.X > 980) return;
            int poition = 0;
            // The (int) cast applies to p.X - 50 before the integer division by 30, and both steps
            // truncate toward zero. So x = 100 gives 50 / 30 = 1, x = 30 gives -20 / 30 = 0, and x
            // = 20 gives -30 / 30 = -1. Each column is 30 units wide, starting at x = 50.
            poition = (int)(p.X - 50)/30;
            index = poition;
            // Columns 7 and below, including negative ones from clicks left of x = 50, pin the
            // window at the start. Column 7 would give the same result from the middle formula, so
            // the branches meet without a jump.
            if (index <= 7)
            {
                // Left margin 50 is the middle formula's value for column 7, the lowest position
                // the box takes.
                brdr.Margin = new Thickness(50, -349, 0, 0);
                // Goes through the CLR setter, so PropertyChanged is raised even when the value
                // was already 0.
                GEQ_FirstBandIndexInTheBox_Value = 0;

            }
            else if (index >= 23)
            {
                // Columns 23 and above pin the box at margin 500, the same value the middle
                // formula gives for column 22. For example, x = 800 gives column 25 and lands
                // here.
                brdr.Margin = new Thickness(500, -349, 0, 0);
                // 15 is the highest window start this handler sets. Adding an index of 15 in
                // HiglihtRectangleTipIndex then reaches band number 30, the last band it handles.
                GEQ_FirstBandIndexInTheBox_Value = 15;
            }
            else
            {
                // Columns 8 to 22 slide the box in 30-unit steps from margin 80 to margin 500,
                // keeping it aligned with the column grid.
                brdr.Margin = new Thickness(50 + (index - 7) * 30, -349, 0, 0);
                // Uses the integer column, so the window start is always a whole number from 1 to
                // 15 here. For example, column 12 gives a start of 5.
                GEQ_FirstBandIndexInTheBox_Value = poition - 7;
            }
        }
    }
}
