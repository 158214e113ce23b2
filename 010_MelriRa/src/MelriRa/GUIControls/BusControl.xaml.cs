/*
 * Draws and drives a WPF panel for a channel's two bus sends, a left and a right one, each with
 * gain, on, source, VCA and PTG buttons, plus a shared pan/balance display. Values arrive through
 * dependency properties whose CLR setters store the value, keep a private mirror field and update
 * labels, opacities and geometry. Setting the stereo flag, the stereo-channel flag or either
 * side's mode calls SetMode, which picks a BusControlSmall display mode and assigns
 * BusControlMode_Value; that setter runs one layout routine for the new mode and then re-evaluates
 * both VCA buttons. Button handlers never change the display themselves: they send a two-byte
 * event to the surface object at HwEvent plus a fixed offset. VCA_Flag, set through VcaStatus, and
 * CurrentBusControlMode are shared state read by the source setters, the VCA checks and
 * processPTG.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace MelriRa.GUIControls
{
	/// <summary>
	/// Interaction logic for BusControl.xaml
	/// </summary>
    public partial class BusControl : UserControl
    {
		/// <summary>
		/// Each property is registered under the same name as its CLR wrapper further down and
		/// without metadata, so value-typed ones start at zero or false and string ones at null.
		/// The extra work in the wrappers' setters (mirror fields, labels, SetMode) runs only when
		/// code assigns the CLR property; a binding or a direct SetValue on the dependency property
		/// changes the stored value without running any of it.
		/// </summary>
		public static readonly DependencyProperty BusAPanBarLeft_Property = DependencyProperty.Register("BusAPanBarLeft_Value", typeof(float), typeof(BusControl));

        public static readonly DependencyProperty BusAPan_Property = DependencyProperty.Register("BusAPan_Value", typeof(float), typeof(BusControl));

        public static readonly DependencyProperty BusStereoChannel_Property = DependencyProperty.Register("BusStereoChannel_Value", typeof(bool), typeof(BusControl));

        public static readonly DependencyProperty BusAStereo_Property = DependencyProperty.Register("BusAStereo_Value", typeof(int), typeof(BusControl));

        public static readonly DependencyProperty BusA_LeftGainBarPosition_Property = DependencyProperty.Register("BusA_LeftGainBarPosition_Value", typeof(float), typeof(BusControl));

		public static readonly DependencyProperty BusA_LeftGain_Property = DependencyProperty.Register("BusA_LeftGain_Value", typeof(float), typeof(BusControl));

        public static readonly DependencyProperty BusA_LeftMode_Property = DependencyProperty.Register("BusA_LeftMode_Value", typeof(int), typeof(BusControl));
		
		public static readonly DependencyProperty BusA_LeftName_Property = DependencyProperty.Register("BusA_LeftName_Value", typeof(string), typeof(BusControl));
			
        public static readonly DependencyProperty BusA_LeftOn_Property = DependencyProperty.Register("BusA_LeftOn_Value", typeof(int), typeof(BusControl));

        public static readonly DependencyProperty BusA_LeftPTG_Property = DependencyProperty.Register("BusA_LeftPTG_Value", typeof(int), typeof(BusControl));
		
		public static readonly DependencyProperty BusA_LeftSource_Property = DependencyProperty.Register("BusA_LeftSource_Value", typeof(int), typeof(BusControl));
			
        /// <summary>
        /// The only registration here with explicit metadata, giving a default of false.
        /// </summary>
        public static readonly DependencyProperty BusA_LeftPostMute_Property = DependencyProperty.Register("BusA_LeftPostMute_Value", typeof(bool), typeof(BusControl), new PropertyMetadata(false));                                         
			
		public static readonly DependencyProperty BusA_LeftVCACtrl_Property = DependencyProperty.Register("BusA_LeftVCACtrl_Value", typeof(int), typeof(BusControl));

        public static readonly DependencyProperty BusA_RightGainBarPosition_Property = DependencyProperty.Register("BusA_RightGainBarPosition_Value", typeof(float), typeof(BusControl));
			
		public static readonly DependencyProperty BusA_RightGain_Property = DependencyProperty.Register("BusA_RightGain_Value", typeof(float), typeof(BusControl));
		
		public static readonly DependencyProperty BusA_RightMode_Property = DependencyProperty.Register("BusA_RightMode_Value", typeof(int), typeof(BusControl));
		
		public static readonly DependencyProperty BusA_RightName_Property = DependencyProperty.Register("BusA_RightName_Value", typeof(string), typeof(BusControl));
        			
		public static readonly DependencyProperty BusA_RightOn_Property = DependencyProperty.Register("BusA_RightOn_Value", typeof(int), typeof(BusControl));
		
		public static readonly DependencyProperty BusA_RightSource_Property = DependencyProperty.Register("BusA_RightSource_Value", typeof(int), typeof(BusControl));
		
		public static readonly DependencyProperty BusA_RightVCACtrl_Property = DependencyProperty.Register("BusA_RightVCACtrl_Value", typeof(int), typeof(BusControl));
        					
		/// <summary>
		/// The setter of Bus_ButtonsLeft_Value turns this value into one of two horizontal layouts:
		/// 1 gives zero margins, anything else shifts the panels.
		/// </summary>
		public static readonly DependencyProperty Bus_ButtonsLeft_Property = DependencyProperty.Register("Bus_ButtonsLeft_Value", typeof(int), typeof(BusControl));
        

        /// <summary>
        /// Registered under the name of the Bus_SurfaceObjectSV_Value wrapper, whose setter also
        /// copies the object into m_SurfaceObj.
        /// </summary>
        public static readonly DependencyProperty Bus_SurfaceObj_Property = DependencyProperty.Register("Bus_SurfaceObjectSV_Value", typeof(Galritra.Objects.SurfaceObject), typeof(BusControl));

        /// <summary>
        /// Receiver of every HardwareEvent call in this class. It is assigned only by the
        /// Bus_SurfaceObjectSV_Value setter, so that setter must have run before any click handler
        /// or TriggerState, or those calls dereference null.
        /// </summary>
        private Galritra.Objects.SurfaceObject m_SurfaceObj;
        /// <summary>
        /// Scratch vertex for polylinePan. Point is a struct, so each Points.Add stores a copy and
        /// the same field can be overwritten for the next vertex.
        /// </summary>
        private Point nn;

		/// <summary>
		/// Mirrors of the dependency property values, written only by the CLR setters. Some logic
		/// reads these mirrors (TriggerState, the PTG setter, ProcessRightVcaSwitch, processPTG)
		/// while other code reads the dependency properties through the getters, so the two agree
		/// only when values go through the CLR setters.
		/// </summary>
		private float busAPanBarLeft_Value = 0;
		private float busAPan_Value = 0;
        private bool busStereoChannel_Value = false;
		private int busAStereo_Value = 0;
		private float busA_LeftGainBarPosition_Value = 0;
		private float busA_LeftGain_Value = 0;
		private int busA_LeftMode_Value = 0;
		private string busA_LeftName_Value ="";
		private int busA_LeftOn_Value = 0;
		private int busA_LeftPTG_Value = 0;	
		private int busA_LeftVCACtrl_Value = 0;
		private float busA_RightGainBarPosition_Value = 0;
		private float busA_RightGain_Value = 0;
		private int busA_RightMode_Value = 0;
		private string busA_RightName_Value ="";
		private int busA_RightOn_Value = 0;
		private int busA_RightVCACtrl_Value = 0;
		/// <summary>
		/// Last mode applied by BusControlMode_Value, used as the subject of its switch.
		/// </summary>
		private BusControlSmall.BusDisplayModes buscontrolmodevalue = BusControlSmall.BusDisplayModes.dummy ;
		private int bus_ButtonsLeft_Value =1;

        /// <summary>
        /// Whether VCA mode is on; written only by VcaStatus and read by both source setters and
        /// both VCA switch methods before they show a VCA button.
        /// </summary>
        private bool VCA_Flag = false;
        /// <summary>
        /// Mode whose layout is currently applied. It starts as dummy, so the first real mode
        /// chosen by SetMode differs and gets its layout run. processPTG reads it to decide which
        /// pan/balance controls to touch.
        /// </summary>
        private BusControlSmall.BusDisplayModes CurrentBusControlMode = BusControlSmall.BusDisplayModes.dummy;

        public BusControl()
		{
			// Must come before SetMode, because SetMode ends in layout routines that address the
			// named elements created here. With every mode and stereo value at its default of
			// zero, SetMode picks MonoChannel_Aux_Aux.
			this.InitializeComponent();
			SetMode();
		}

        /// <summary>
        /// Stores the flag and recomputes both VCA buttons in one go. The left button shows only
        /// when the flag is on and the left source is none of PreEQ, PreFader or PostMute. The
        /// right button follows the same rule and is also hidden whenever stereo is above zero.
        /// Example: flag on, left source PostFader, stereo 1 gives left visible and right
        /// collapsed.
        /// </summary>
        public void VcaStatus(bool value)
        {
            VCA_Flag = value;

            if (value)
            {
                // VCA Mode is ON                
                var leftSource = (Galritra.Objects.BaseObject.BusSource)(short)BusA_LeftSource_Value;
                // Source values are stored as int and cast through short to the BusSource enum
                // before comparing.
                if ((leftSource == Galritra.Objects.BaseObject.BusSource.PreEqSource) || (leftSource == Galritra.Objects.BaseObject.BusSource.PreFaderSource) || (leftSource == Galritra.Objects.BaseObject.BusSource.PerFaderPostMute))
                    VCABusLeft.Visibility = Visibility.Collapsed;
                else
                    VCABusLeft.Visibility = Visibility.Visible;

                // The stereo layouts show only the left row, so any positive stereo value keeps
                // the right VCA button hidden.
                var rightSource = (Galritra.Objects.BaseObject.BusSource)(short)BusA_RightSource_Value;
                if ((BusAStereo_Value > 0) || (rightSource == Galritra.Objects.BaseObject.BusSource.PreEqSource) || (rightSource == Galritra.Objects.BaseObject.BusSource.PreFaderSource) || (rightSource == Galritra.Objects.BaseObject.BusSource.PerFaderPostMute))
                    VCABusRight.Visibility = Visibility.Collapsed;
                else
                    VCABusRight.Visibility = Visibility.Visible;
            }
            else
            {
                VCABusLeft.Visibility = Visibility.Collapsed;
                VCABusRight.Visibility = Visibility.Collapsed;
            }

            // set right VCA Bus position relative to the position of the left.
            double VCALeftPos = Canvas.GetLeft(VCABusLeft);
            // Only the X coordinate is copied; each side keeps the Y set by the mode routine. This
            // replaces the X of 220 that the two stereo matrix layouts give the right button with
            // the left button's 200. Canvas.GetLeft returns NaN if no mode routine has positioned
            // VCABusLeft yet.
            Canvas.SetLeft(VCABusRight, VCALeftPos);
        }

        #region Properties		
		
		/// <summary>
		/// Horizontal position of the pan bar, computed by the BusAPan_Value setter; this setter
		/// only stores the value.
		/// </summary>
		public float BusAPanBarLeft_Value
		{
			get
			{
				return (float)GetValue(BusAPanBarLeft_Property);
			}

			set
			{
				SetValue(BusAPanBarLeft_Property, value);
				this.busAPanBarLeft_Value = value;						
			}
		}

        /// <summary>
        /// Reruns SetMode because this flag splits each of the three stereo combinations into a
        /// StereoCh_ variant; it has no effect on the mono combinations. processPTG reads the
        /// mirror to choose balance over pan.
        /// </summary>
        public bool BusStereoChannel_Value
        {
            get
            {
                return (bool)GetValue(BusStereoChannel_Property);
            }

            set
            {
                SetValue(BusStereoChannel_Property, value);
                busStereoChannel_Value = value;

                SetMode(); // Check Windows Mode
            }
        }

		/// <summary>
		/// Setting the pan angle updates both the pan and balance labels, the bar position and the
		/// polyline that draws the stereo image.
		/// </summary>
		public float BusAPan_Value
		{
			get
			{
				return (float)GetValue(BusAPan_Property);
			}

			set
			{
				SetValue(BusAPan_Property, value);
				this.busAPan_Value = value;			
			// string.Format uses the current culture here, while the gain labels format with
			// CultureNumberFormat. Both labels get the same text so whichever of the two controls
			// the layout shows is current.
			string panval2 = string.Format("{0:0.0}", busAPan_Value);
			labelPanVal.Text = panval2 + "°";
			labelBalanceVal.Text = panval2 + "°";

			// Maps -45..+45 linearly onto 50..245: pan 0 gives 57 + 45·195/90 − 7 = 147.5, and pan
			// -45 gives 50. Values beyond ±45 land outside that span.
			BusAPanBarLeft_Value = 57 + ((busAPan_Value + 45) * 195 / 90) - 7;
			// Cleared so each assignment rebuilds the line from scratch instead of appending to
			// the previous shape.
			polylinePan.Points.Clear();
			double xnn = Math.Tan(busAPan_Value * 3.14/180)*35;
			double ynn = 45;

			// A non-zero pan draws four vertices: a start at (45,135), a vertical step at X 45 to
			// 135 ± 0.73·|pan|, a slanted run to X 235 at the opposite offset, and a return to Y
			// 135. Positive and negative pans mirror each other; pan 0 gives a flat two-point
			// line.
			if (busAPan_Value > 0)
			{
				nn.X = 45;
				nn.Y = 135;
				polylinePan.Points.Add(nn);

				nn.X = ynn;
				// 0.73 units per degree; pan 30 gives 21.9, so the vertices are (45,156.9) and
				// (235,113.1). At ±45 the offset is 32.85.
				nn.Y = 135 + (0.73 * Math.Abs(busAPan_Value));
				polylinePan.Points.Add(nn);

				nn.X = 235;
				nn.Y = 135 - (0.73 * Math.Abs(busAPan_Value));
				polylinePan.Points.Add(nn);

				nn.X = 235;
				nn.Y = 135;
				polylinePan.Points.Add(nn);
			}
			else if (busAPan_Value < 0)
			{
				nn.X = 45;
				nn.Y = 135;
				polylinePan.Points.Add(nn);
				
				nn.X = ynn;
				nn.Y = 135 - (0.73 * Math.Abs(busAPan_Value));
				polylinePan.Points.Add(nn);

				nn.X = 235;
				nn.Y = 135 + (0.73 * Math.Abs(busAPan_Value));
				polylinePan.Points.Add(nn);

				nn.X = 235;
				nn.Y = 135;
				polylinePan.Points.Add(nn);
			}
			else
			{
				nn.X = 45;
				nn.Y = 135;
				polylinePan.Points.Add(nn);

				nn.X = 235;
				nn.Y = 135;
				polylinePan.Points.Add(nn);
			}   
			}
		}
		
		/// <summary>
		/// Reruns SetMode. The right-side VCA and opacity logic also reads this value to hide or
		/// leave the right row. SetMode tests it against exactly 0 and 1; any other value can only
		/// match the mixed matrix combinations, which ignore it.
		/// </summary>
		public int BusAStereo_Value
		{
			get
			{
				return (int)GetValue(BusAStereo_Property);
			}

			set
			{
				SetValue(BusAStereo_Property, value);
				this.busAStereo_Value = value;                
                SetMode();                               
			}
		}

		/// <summary>
		/// Written by the BusA_LeftGain_Value setter; this setter only stores it.
		/// </summary>
		public float BusA_LeftGainBarPosition_Value
		{
			get
			{
				return (float)GetValue(BusA_LeftGainBarPosition_Property);
			}

			set
			{
				SetValue(BusA_LeftGainBarPosition_Property, value);
				this.busA_LeftGainBarPosition_Value = value;				
			}
		}
		
		/// <summary>
		/// Sets the gain label, the gain bar position and the hot tip offset from one value.
		/// </summary>
		public float BusA_LeftGain_Value
		{
			get
			{
				return (float)GetValue(BusA_LeftGain_Property);
			}

			set
			{
				SetValue(BusA_LeftGain_Property, value);
				this.busA_LeftGain_Value = value;
				// An exact float comparison: only exactly -80 shows "∞", and every other value is
				// printed with one decimal.
				if (busA_LeftGain_Value == -80)
				{
					label1.Text = "∞";
				}
				else
				{
                    label1.Text = busA_LeftGain_Value.ToString("N1", Galritra.Objects.BaseObject.CultureNumberFormat);

				}

				// The bar is piecewise linear: -80..-40 maps to 0..28, -40..-10 to 28..105 and
				// -10..10 to 105..195. Example: -25 gives 28 + 77·15/30 = 66.5, and 0 gives 105 +
				// 90·10/20 = 150. A gain above 10 or below -80 leaves the bar where it was.
				if ((busA_LeftGain_Value >= -40) && (busA_LeftGain_Value <= -10))
					BusA_LeftGainBarPosition_Value = (float)(28 + 77 * Math.Abs((40 + (busA_LeftGain_Value)) / 30));

				else if ((busA_LeftGain_Value > -10) && (busA_LeftGain_Value <= 10))
					BusA_LeftGainBarPosition_Value = (float)(105 + 90 * Math.Abs((10 + (busA_LeftGain_Value)) / 20));

				else if ((busA_LeftGain_Value >= -80) && (busA_LeftGain_Value < -40))
					BusA_LeftGainBarPosition_Value = (float)(0 + 28 * Math.Abs((80 + (busA_LeftGain_Value)) / 40));

				// The offset is 0 for gains up to 0 and then grows by 0.05 per unit: gain 5 gives
				// 0.3, and gain 10 gives 0.55.
				if ((busA_LeftGain_Value > 0))
				{
					hottipLeft.Offset = 0.05 * ((busA_LeftGain_Value) + 1);
				}
				else
				{
					hottipLeft.Offset = 0;
				}
			}
		}
		
		/// <summary>
		/// SetMode compares this value with 0, 1 and 2, so each assignment may switch the layout.
		/// </summary>
		public int BusA_LeftMode_Value
		{
			get
			{
				return (int)GetValue(BusA_LeftMode_Property);
			}

			set
			{
				SetValue(BusA_LeftMode_Property, value);
				this.busA_LeftMode_Value = value;
				SetMode();				
			}
		}
		
		/// <summary>
		/// Stores the name only; nothing else in this class reacts to it.
		/// </summary>
		public string BusA_LeftName_Value
		{
			get
			{
				return (string)GetValue(BusA_LeftName_Property);
			}

			set
			{
				SetValue(BusA_LeftName_Property, value);
				this.busA_LeftName_Value = value;
			}
		}
		
		/// <summary>
		/// Any positive value counts as on and restores full opacity, enabling the left PTG button;
		/// zero or below dims the left controls and disables PTG.
		/// </summary>
		public int BusA_LeftOn_Value
		{
			get
			{
				return (int)GetValue(BusA_LeftOn_Property);
			}

			set
			{
				SetValue(BusA_LeftOn_Property, value);
				this.busA_LeftOn_Value = value;

				if (busA_LeftOn_Value > 0)
				{
					LeftScale.Opacity = 1;
					PanControl.Opacity = 1;
					BalanceControl.Opacity = 1;
					PTGLeft.IsEnabled = true;
					SourceBusLeft.Opacity = 1;

					// Reads the PTG value here and the PTG setter reads this side's On mirror, so
					// the PTG opacity ends up the same whichever of the two properties is set
					// last.
					if (BusA_LeftPTG_Value > 0)
					{
						PTGLeft.Opacity = 1;
					}
					else
					{
						PTGLeft.Opacity = 0.25;
					}

					VCABusLeft.Opacity = 1;                    
				}
				else
				{
					LeftScale.Opacity = 0.3;
					PanControl.Opacity = 0.3;
					BalanceControl.Opacity = 0.3;
					PTGLeft.IsEnabled = false;
					SourceBusLeft.Opacity = 0.3;
					PTGLeft.Opacity = 0.25;
					VCABusLeft.Opacity = 0.3;     
				}       
			}                   
		}

        /// <summary>
        /// Sets the PTG button opacity, which is full only when both PTG and the left On mirror are
        /// positive, then passes the state to processPTG.
        /// </summary>
        public int BusA_LeftPTG_Value
		{
			get
			{
				return (int)GetValue(BusA_LeftPTG_Property);
			}

			set
			{
				SetValue(BusA_LeftPTG_Property, value);
				this.busA_LeftPTG_Value = value;

				// processPTG runs on every assignment, even when the value is unchanged.
				if (busA_LeftPTG_Value > 0)
				{
					if (busA_LeftOn_Value > 0)
					{
						PTGLeft.Opacity = 1;
					}
					else
					{
					   PTGLeft.Opacity = 0.25;  
					}
					// True.
					processPTG(true); 
				}
				else
				{
					PTGLeft.Opacity = 0.25;
					// false
					processPTG(false); 
				} 
			}
		}

		/// <summary>
		/// Has no mirror field; the getter reads the dependency property, and the setter renders
		/// the source as a label and decides the left VCA button.
		/// </summary>
		public int BusA_LeftSource_Value
		{
			get
			{
				return (int)GetValue(BusA_LeftSource_Property);
			}

			set
			{
				SetValue(BusA_LeftSource_Property, value);

				// The label text written here is read back by OnClickLeftSource to choose the byte
				// it sends.
				switch ((Galritra.Objects.BaseObject.BusSource)(short)value)
				{
					case Galritra.Objects.BaseObject.BusSource.PostFaderSource:
						{
							SourceBusLeft.Content = "PostFader";
                            if (VCA_Flag)
                                VCABusLeft.Visibility = Visibility.Visible;
                            else
                                VCABusLeft.Visibility = Visibility.Collapsed;

							break;
						}
					case Galritra.Objects.BaseObject.BusSource.PreEqSource:
						{
							SourceBusLeft.Content = "PreEQ";
							VCABusLeft.Visibility = Visibility.Collapsed;
							break;
						}
					case Galritra.Objects.BaseObject.BusSource.PreFaderSource:
						{
							SourceBusLeft.Content = "PreFader";
							VCABusLeft.Visibility = Visibility.Collapsed;
							break;
						}
					case Galritra.Objects.BaseObject.BusSource.PerFaderPostMute:
						{
							SourceBusLeft.Content = "PostMute";
							VCABusLeft.Visibility = Visibility.Collapsed;
							break;
						}
					// Any value outside the four named sources is logged to the console and then
					// treated exactly like PostFader.
					default:
						System.Console.WriteLine("Error");
						SourceBusLeft.Content = "PostFader";
						if (VCA_Flag)
							VCABusLeft.Visibility = Visibility.Visible;
						else
							VCABusLeft.Visibility = Visibility.Collapsed;
						break;
				}
            }            
		}
		
		/// <summary>
		/// Stores the value only; the VCA button's visibility is decided elsewhere.
		/// </summary>
		public int BusA_LeftVCACtrl_Value
		{
			get
			{
				return (int)GetValue(BusA_LeftVCACtrl_Property);
			}

			set
			{
				SetValue(BusA_LeftVCACtrl_Property, value);
				this.busA_LeftVCACtrl_Value = value;
			}
		}

        /// <summary>
        /// Written by the BusA_RightGain_Value setter; this setter only stores it.
        /// </summary>
        public float BusA_RightGainBarPosition_Value
		{
			get
			{
				return (float)GetValue(BusA_RightGainBarPosition_Property);
			}

			set
			{
				SetValue(BusA_RightGainBarPosition_Property, value);
				this.busA_RightGainBarPosition_Value = value;						
			}
		}
		
		/// <summary>
		/// Same label, bar and hot tip rules as the left gain, applied to label2, the right bar and
		/// hottipRight.
		/// </summary>
		public float BusA_RightGain_Value
		{
			get
			{
				return (float)GetValue(BusA_RightGain_Property);
			}

			set
			{
				SetValue(BusA_RightGain_Property, value);
				this.busA_RightGain_Value = value;				
				if (busA_RightGain_Value == -80)
				{
					label2.Text = "∞";
				}
				else
				{					
                    label2.Text = busA_RightGain_Value.ToString("N1", Galritra.Objects.BaseObject.CultureNumberFormat);
				}

				// -40 itself is caught by this first branch, so the "<= -40" in the third branch
				// gives the same result as the left side's "< -40".
				if ((busA_RightGain_Value >= -40) && (busA_RightGain_Value <= -10))
					BusA_RightGainBarPosition_Value = (float)(28 + 77 * Math.Abs((40 + (busA_RightGain_Value)) / 30));

				else if ((busA_RightGain_Value > -10) && (busA_RightGain_Value <= 10))
					BusA_RightGainBarPosition_Value = (float)(105 + 90 * Math.Abs((10 + (busA_RightGain_Value)) / 20));

				else if ((busA_RightGain_Value >= -80) && (busA_RightGain_Value <= -40))
					BusA_RightGainBarPosition_Value = (float)(0 + 28 * Math.Abs((80 + (busA_RightGain_Value)) / 40));

				if ((busA_RightGain_Value > 0))
				{
					hottipRight.Offset = 0.05 * ((busA_RightGain_Value) + 1);
				}
				else
				{
					hottipRight.Offset = 0;
				}
			}
		}
		
		public int BusA_RightMode_Value
		{
			get
			{
				return (int)GetValue(BusA_RightMode_Property);
			}

			set
			{
				SetValue(BusA_RightMode_Property, value);
				this.busA_RightMode_Value = value;
				SetMode();
			}
        }
		
		public string BusA_RightName_Value
		{
			get
			{
				return (string)GetValue(BusA_RightName_Property);
			}

			set
			{
				SetValue(BusA_RightName_Property, value);
				this.busA_RightName_Value = value;
			}
		}
		
		/// <summary>
		/// A positive value restores full opacity on the right row. Zero or below dims it, except
		/// when stereo is on and the left side is on; then the opacity is left as it was.
		/// </summary>
		public int BusA_RightOn_Value
		{
			get
			{
				return (int)GetValue(BusA_RightOn_Property);
			}

			set
			{
				SetValue(BusA_RightOn_Property, value);
				this.busA_RightOn_Value = value;

				if (busA_RightOn_Value > 0)
				{
					RightScale.Opacity = 1;
					SourceBusRight.Opacity = 1;
					VCABusRight.Opacity = 1;
				}
				else
				{
					// The stereo layouts collapse the right source and scale, so in that case the
					// right-side opacity is not touched.
					if ((BusAStereo_Value > 0) && (BusA_LeftOn_Value > 0))
					{
					}
					else
					{
						RightScale.Opacity = 0.3;
						SourceBusRight.Opacity = 0.3;
						VCABusRight.Opacity = 0.3;
					}
				}
			}
        }

        /// <summary>
        /// Works on the raw source number, not the enum names. A source of 1 or below follows
        /// VCA_Flag, 2 and 3 force the button hidden, and anything above 3 keeps the visibility it
        /// already had. Example: source 0 with the flag on shows the button, and source 4 leaves it
        /// unchanged.
        /// </summary>
        private void ProcessLeftVcaSwitch()
        {          
            if (BusA_LeftSource_Value > 1)
            {                
            }
            else
            {                
                if (VCA_Flag)
                    VCABusLeft.Visibility = Visibility.Visible;
                else
                    VCABusLeft.Visibility = Visibility.Collapsed;
            }
            
            //conditional overrides.
            if (BusA_LeftSource_Value == 2)
            {
                VCABusLeft.Visibility = Visibility.Collapsed;
            }
            if (BusA_LeftSource_Value == 3)
            {
                VCABusLeft.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Same numeric rules as the left side, plus a hide when the stereo mirror equals 1. It
        /// reads the private mirror, not the BusAStereo_Value getter, so it sees only values set
        /// through the CLR setter.
        /// </summary>
        private void ProcessRightVcaSwitch()
        {
            if (BusA_RightSource_Value > 1)
            {                
            }
            else
            {
                if (VCA_Flag)
                {
                    // stereo
                    if (busAStereo_Value == 1)
                        VCABusRight.Visibility = Visibility.Collapsed;
                    else
                        VCABusRight.Visibility = Visibility.Visible;

                }
                else
                    VCABusRight.Visibility = Visibility.Collapsed;
            }

            //conditional overrides.
            if (BusA_RightSource_Value == 2)
            {
                VCABusRight.Visibility = Visibility.Collapsed;
            }
            if (BusA_RightSource_Value == 3)
            {
                VCABusRight.Visibility = Visibility.Collapsed;
            }
        }
		
        /// <summary>
        /// Like the left source setter, but PostFader shows the VCA button only when VCA mode is on
        /// and stereo is 0. The default case checks only the VCA flag.
        /// </summary>
        public int BusA_RightSource_Value
		{
			get
			{
				return (int)GetValue(BusA_RightSource_Property);
			}

			set
			{
				SetValue(BusA_RightSource_Property, value);

				switch ((Galritra.Objects.BaseObject.BusSource)(short)value)
				{
					case Galritra.Objects.BaseObject.BusSource.PostFaderSource:
						{
							SourceBusRight.Content = "PostFader";
                            if (VCA_Flag && (this.BusAStereo_Value == 0))
                                VCABusRight.Visibility = Visibility.Visible;
                            else
                                VCABusRight.Visibility = Visibility.Collapsed;
                            
							break;
						}
					case Galritra.Objects.BaseObject.BusSource.PreEqSource:
						{
							SourceBusRight.Content = "PreEQ";
							VCABusRight.Visibility = Visibility.Collapsed;
							break;
						}
					case Galritra.Objects.BaseObject.BusSource.PreFaderSource:
						{
							SourceBusRight.Content = "PreFader";
							VCABusRight.Visibility = Visibility.Collapsed;
							break;
						}
					case Galritra.Objects.BaseObject.BusSource.PerFaderPostMute:
						{
							SourceBusRight.Content = "PostMute";
							VCABusRight.Visibility = Visibility.Collapsed;
							break;
						}
					default:
						System.Console.WriteLine("Error");
						SourceBusRight.Content = "PostFader";
						if (VCA_Flag)
							VCABusRight.Visibility = Visibility.Visible;
						else
                            VCABusRight.Visibility = Visibility.Collapsed;
						break;
				}
            }           
		}
		
		/// <summary>
		/// Stores the value only.
		/// </summary>
		public int BusA_RightVCACtrl_Value
		{
			get
			{
				return (int)GetValue(BusA_RightVCACtrl_Property);
			}

			set
			{
				SetValue(BusA_RightVCACtrl_Property, value);
				this.busA_RightVCACtrl_Value = value;
			}
		}
		
        #endregion
        
		/// <summary>
		/// Shows or hides pan and balance according to the left PTG state and the current mode.
		/// With PTG on, the Stereo_Group, Stereo_Aux and Stereo_Matrix layouts hide both controls.
		/// With PTG off, Stereo_Group hides balance, and Stereo_Aux and Stereo_Matrix show balance
		/// for a stereo channel or pan otherwise. All other modes, including the StereoCh_ ones,
		/// are left untouched. The mode routines do not consult PTG, so after a mode change this
		/// applies again only when PTG is next assigned.
		/// </summary>
		void processPTG(bool enabled)
		{			
			if (enabled)
			{
                //PTG = ON
                if((CurrentBusControlMode == BusControlSmall.BusDisplayModes.Stereo_Group) || (CurrentBusControlMode == BusControlSmall.BusDisplayModes.Stereo_Aux) || (CurrentBusControlMode == BusControlSmall.BusDisplayModes.Stereo_Matrix))
				{
					PanControl.Visibility = Visibility.Collapsed;
					BalanceControl.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
                // PTG = OFF 
                if(CurrentBusControlMode == BusControlSmall.BusDisplayModes.Stereo_Group)
				{
					BalanceControl.Visibility = Visibility.Collapsed;
				}
                else if ((CurrentBusControlMode == BusControlSmall.BusDisplayModes.Stereo_Aux) || (CurrentBusControlMode == BusControlSmall.BusDisplayModes.Stereo_Matrix))
				{
                    if (busStereoChannel_Value)
                    {
                        BalanceControl.Visibility = Visibility.Visible;
                    }
                    else {
                        PanControl.Visibility = Visibility.Visible;
                    }
				}
			}
		}

        /// <summary>
        /// The dependency property belongs to BusControlSmall but is read and written on this
        /// instance.
        /// </summary>
        public BusControlSmall.BusDisplayModes BusControlMode_Value
		{
			get
			{
				return (BusControlSmall.BusDisplayModes)GetValue(BusControlSmall.BusControlMode_Property);
			}

			set
			{
                // Assigning the mode already in effect does nothing, so repeated SetMode calls
                // with unchanged inputs neither redo the layout nor re-evaluate the VCA buttons.
                if (CurrentBusControlMode != value)
                {
                    CurrentBusControlMode = value;

                    SetValue(BusControlSmall.BusControlMode_Property, value);
                    buscontrolmodevalue = value;
                    // dummy, or any value without a case, runs no layout but still reaches the VCA
                    // checks below.
                    switch (buscontrolmodevalue)
                    {
                        case BusControlSmall.BusDisplayModes.Mono_Group_Group:
                            ProcessBusMode_Mono_Group_Group();
                            break;
                        case BusControlSmall.BusDisplayModes.Stereo_Group:
                            ProcessBusMode_Mono_Stereo_Group();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Aux_Aux:
                            ProcessBusMode_MonoChannel_Aux_Aux();
                            break;
                        case BusControlSmall.BusDisplayModes.Stereo_Aux:
                            ProcessBusMode_Stereo_Aux();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Aux_Group:
                            ProcessBusMode_MonoChannel_Aux_Group();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Group_Aux:
                            ProcessBusMode_MonoChannel_Group_Aux();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Matrix_Matrix:
                            ProcessBusMode_MonoChannel_Matrix_Matrix();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Matrix_Aux:
                            ProcessBusMode_MonoChannel_Matrix_Aux();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Matrix_Group:
                            ProcessBusMode_MonoChannel_Matrix_Group();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Aux_Matrix:
                            ProcessBusMode_MonoChannel_Aux_Matrix();
                            break;
                        case BusControlSmall.BusDisplayModes.MonoChannel_Group_Matrix:
                            ProcessBusMode_MonoChannel_Group_Matrix();
                            break;
                        case BusControlSmall.BusDisplayModes.Stereo_Matrix:
                            ProcessBusMode_Stereo_Matrix();
                            break;
                        case BusControlSmall.BusDisplayModes.StereoCh_Stereo_Aux:
                            ProcessBusMode_StCH_Stereo_Aux();
                            break;
                        case BusControlSmall.BusDisplayModes.StereoCh_Stereo_Group:
                            ProcessBusMode_StCh_Stereo_Group();
                            break;

                        case BusControlSmall.BusDisplayModes.StereoCh_Stereo_Matrix:
                            ProcessBusMode_StCh_Stereo_Matrix();
                            break;
                    }

                    // Runs after the layout so the source and VCA_Flag rules decide the final VCA
                    // visibility, overriding any visibility the layout routine set.
                    ProcessLeftVcaSwitch();
                    ProcessRightVcaSwitch();


                }
			}
		}
		
		public int Bus_ButtonsLeft_Value
		{
			get
			{
				return (int)GetValue(Bus_ButtonsLeft_Property);
			}

			set
			{
				double leftMarginBuses = 0;
				double leftMarginCanvas = 0;
				SetValue(Bus_ButtonsLeft_Property, value);
				this.bus_ButtonsLeft_Value = value;
				// Only exactly 1 gives the zero-margin layout. Any other value moves the bus names
				// 280 to the right and the canvas 518 to the left.
				if (bus_ButtonsLeft_Value == 1)
				{
					leftMarginBuses = 0;
					leftMarginCanvas = 0;
					StackPanelBusNames.Margin = new Thickness(leftMarginBuses, 0, 0, 0);
					canvasBusControl.Margin = new Thickness(leftMarginCanvas,0,0,0);
				}
				else
				{
					leftMarginBuses = 280;
					leftMarginCanvas = -518;
					StackPanelBusNames.Margin = new Thickness(leftMarginBuses,0,0,0);
					canvasBusControl.Margin = new Thickness(leftMarginCanvas,0,0,0);
				}                       
			}
		}

        /// <summary>
        /// Besides storing the dependency property, the setter fills m_SurfaceObj, the object every
        /// button handler and TriggerState sends events to.
        /// </summary>
        public Galritra.Objects.SurfaceObject Bus_SurfaceObjectSV_Value
		{
			get
			{
				return (Galritra.Objects.SurfaceObject)GetValue(Bus_SurfaceObj_Property);
			}

			set
			{
				SetValue(Bus_SurfaceObj_Property, value);
				this.m_SurfaceObj = value;
			}
		}

        private Galritra.Objects.BaseObject.HardwareEventIds hwevent;

        /// <summary>
        /// Base event ID. The handlers add fixed offsets: 0 left On, 1 left VCA, 2 left source, 3
        /// left PTG, 4 right On, 5 right VCA, 6 right source, 7 right PTG. Adding an int to an enum
        /// yields the enum member with that numeric value.
        /// </summary>
        public Galritra.Objects.BaseObject.HardwareEventIds HwEvent
        {
            get { return this.hwevent; }
            set { this.hwevent = value; }
        }

        int localIndex, localmode = 0;

        public int IndexControl
        {
            get { return localIndex; }
            set { localIndex = value; }
        }

        #region Process Modes

        /// <summary>
        /// Two group sends: both name boxes get the group colour, both scales and the pan/balance
        /// controls are hidden, and the rows sit at Y 25 and 120.
        /// </summary>
        void ProcessBusMode_Mono_Group_Group()
        {
            // FindResource throws if the key cannot be found in the resource lookup. The brush is
            // built from a colour with the same channels as the resource colour.
            Color aux = (Color)this.FindResource("GroupBackground");
            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var HotTipBrush = new System.Windows.Media.SolidColorBrush(Col2);

            NameBusGainLeft.Background = HotTipBrush;
            NameBusGainRight.Background = HotTipBrush;

            NameBusGainLeft.Tag = "Group";
            NameBusGainRight.Tag = "Group";

            LeftScale.Visibility = Visibility.Collapsed;
            RightScale.Visibility = Visibility.Collapsed;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            //Left
            //Input Bus Button
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 25);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 25);

            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(PTGLeft, 10);
            Canvas.SetTop(PTGLeft, 25);
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            //Right
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 120);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 120);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);
        }

        /// <summary>
        /// Layout for the Stereo_Group mode: a single row at Y 75 with source at X 10, PTG at 105
        /// and VCA at 200, and the name box 55 below the top.
        /// </summary>
        void ProcessBusMode_Mono_Stereo_Group()
        {
            Color aux = (Color)this.FindResource("GroupBackground");
            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var HotTipBrush = new System.Windows.Media.SolidColorBrush(Col2);

            NameBusGainLeft.Background = HotTipBrush;
            NameBusGainRight.Background = HotTipBrush;


            NameBusGainLeft.Tag = "Stereo Group";
            NameBusGainRight.Tag = "Stereo Group";

            LeftScale.Visibility = Visibility.Collapsed;

            //Input Bus Button
            SourceBusLeft.Visibility = Visibility.Visible;

            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 75);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 75);
            PTGLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(PTGLeft, 105);
            Canvas.SetTop(PTGLeft, 75);

            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 55, 0, 0);

            RightScale.Visibility = Visibility.Collapsed;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            SourceBusRight.Visibility = Visibility.Collapsed;
            VCABusRight.Visibility = Visibility.Collapsed;
            // Hidden, unlike Collapsed, keeps the right name box's space in the layout while
            // showing nothing.
            NameBusGainRight.Visibility = Visibility.Hidden;
            Canvas.SetLeft(NameBusGainRight, 10);
            Canvas.SetTop(NameBusGainRight, 125);
        }

        /// <summary>
        /// Two aux sends: both scales are visible, the hot tips take the aux colour, and the rows
        /// sit at Y 5 and 95 with PTG hidden.
        /// </summary>
        void ProcessBusMode_MonoChannel_Aux_Aux()
        {

            Color aux = (Color)this.FindResource("AuxBackground");
            hottipLeft.Color = aux;
            hottipRight.Color = aux;


            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var HotTipBrush = new System.Windows.Media.SolidColorBrush(Col2);

            NameBusGainLeft.Tag = "Aux";
            NameBusGainRight.Tag = "Aux";

            NameBusGainLeft.Background = HotTipBrush;
            NameBusGainRight.Background = HotTipBrush;
            LeftScale.Visibility = Visibility.Visible;

            //Left stays at Source Top
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);

            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            RightScale.Visibility = Visibility.Visible;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 95);
            // Hidden here, but ProcessRightVcaSwitch runs after this routine and can show it again
            // for a low source number with VCA mode on.
            VCABusRight.Visibility = Visibility.Collapsed;
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);
        }

        /// <summary>
        /// One stereo aux row at Y 5 with the PTG button labelled "PTA" between source and VCA, the
        /// left scale shown, the right row hidden and the centre bar filled sky blue.
        /// </summary>
        void ProcessBusMode_Stereo_Aux()
        {            
            Color aux = (Color)this.FindResource("AuxBackground");
            hottipLeft.Color = aux;
            hottipRight.Color = aux;


            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var HotTipBrush = new System.Windows.Media.SolidColorBrush(Col2);

            MiddleVerticalBar.Fill = System.Windows.Media.Brushes.SkyBlue;            

            NameBusGainLeft.Background = HotTipBrush;
            NameBusGainRight.Background = HotTipBrush;
            NameBusGainLeft.Tag = "Stereo Aux";
            NameBusGainRight.Tag = "Stereo Aux";


            //Input Bus Button
            SourceBusLeft.Visibility = Visibility.Visible;

            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            Canvas.SetLeft(PTGLeft, 105);
            Canvas.SetTop(PTGLeft, 5);
            PTGLeft.Content = "PTA";
            PTGLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 55, 0, 0);

            LeftScale.Visibility = Visibility.Visible;

            SourceBusRight.Visibility = Visibility.Collapsed;
            NameBusGainRight.Visibility = Visibility.Collapsed;
            RightScale.Visibility = Visibility.Collapsed;

            //processed
            PanControl.Visibility = Visibility.Visible;
            // Pan rather than balance is shown by default; processPTG changes this only when the
            // PTG value is next assigned.
            BalanceControl.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Aux on the left (row at Y 5, with scale) and group on the right (row at Y 120, no
        /// scale). Only the left hot tip is recoloured.
        /// </summary>
        void ProcessBusMode_MonoChannel_Aux_Group()
        {
            Color aux1 = (Color)this.FindResource("AuxBackground");
            hottipLeft.Color = aux1;

            Color aux2 = (Color)this.FindResource("GroupBackground");


            var Col2 = Color.FromArgb(aux1.A, aux1.R, aux1.G, aux1.B);
            var Col3 = Color.FromArgb(aux2.A, aux2.R, aux2.G, aux2.B);

            var HotTipBrush1 = new System.Windows.Media.SolidColorBrush(Col2);
            var BackgroundBrush2 = new System.Windows.Media.SolidColorBrush(Col3);


            NameBusGainLeft.Tag = "Aux";
            NameBusGainLeft.Background = HotTipBrush1;

            //bus name box
            NameBusGainRight.Tag = "Group";
            NameBusGainRight.Background = BackgroundBrush2;


            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            PTGLeft.Visibility = Visibility.Collapsed;
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            LeftScale.Visibility = Visibility.Visible;

            //Right
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 120);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 120);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);

            RightScale.Visibility = Visibility.Collapsed;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Group on the left (row at Y 25, no scale) and aux on the right (row at Y 95, with
        /// scale). Only the right hot tip takes the aux colour.
        /// </summary>
        void ProcessBusMode_MonoChannel_Group_Aux()
        {
            Color aux1 = (Color)this.FindResource("AuxBackground");
            hottipRight.Color = aux1;

            Color aux2 = (Color)this.FindResource("GroupBackground");

            var Col2 = Color.FromArgb(aux1.A, aux1.R, aux1.G, aux1.B);
            var Col3 = Color.FromArgb(aux2.A, aux2.R, aux2.G, aux2.B);

            var HotTipBrush1 = new System.Windows.Media.SolidColorBrush(Col2);
            var BackgroundBrush2 = new System.Windows.Media.SolidColorBrush(Col3);


            //bus name box.
            NameBusGainLeft.Tag = "Group";
            NameBusGainLeft.Background = BackgroundBrush2;

            NameBusGainRight.Tag = "Aux";
            NameBusGainRight.Background = HotTipBrush1;

            LeftScale.Visibility = Visibility.Collapsed;

            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 25);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 25);
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(PTGLeft, 10);
            Canvas.SetTop(PTGLeft, 25);
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            //Right.
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 95);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);

            RightScale.Visibility = Visibility.Visible;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Two matrix sends: the name boxes use BusControlSmall.MatrixBusColour, the hot tips are
        /// pure yellow, and the rows sit at Y 5 and 95 with both scales shown.
        /// </summary>
        void ProcessBusMode_MonoChannel_Matrix_Matrix()
        {
            NameBusGainLeft.Background = BusControlSmall.MatrixBusColour;
            NameBusGainRight.Background = BusControlSmall.MatrixBusColour;
            hottipLeft.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);
            hottipRight.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);

            NameBusGainLeft.Tag = "Matrix";
            NameBusGainRight.Tag = "Matrix";

            LeftScale.Visibility = Visibility.Visible;
            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            RightScale.Visibility = Visibility.Visible;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            //Right
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 95);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);
        }

        /// <summary>
        /// Matrix on the left and aux on the right: each side's name box and hot tip take that bus
        /// type's colour; rows at Y 5 and 95, both scales shown.
        /// </summary>
        void ProcessBusMode_MonoChannel_Matrix_Aux()
        {
            NameBusGainLeft.Background = BusControlSmall.MatrixBusColour;
            hottipLeft.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);
            NameBusGainLeft.Tag = "Matrix";

            Color aux = (Color)this.FindResource("AuxBackground");
            hottipRight.Color = aux;

            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var BackgroundBrush = new System.Windows.Media.SolidColorBrush(Col2);
            NameBusGainRight.Background = BackgroundBrush;
            NameBusGainRight.Tag = "Aux";

            LeftScale.Visibility = Visibility.Visible;


            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            RightScale.Visibility = Visibility.Visible;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            //Right
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 95);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);

        }

        /// <summary>
        /// Matrix on the left (row at Y 5, with scale) and group on the right (row at Y 120, no
        /// scale). Both hot tips are set to yellow.
        /// </summary>
        void ProcessBusMode_MonoChannel_Matrix_Group()
        {
            NameBusGainLeft.Background = BusControlSmall.MatrixBusColour;
            hottipLeft.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);
            hottipRight.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);

            NameBusGainLeft.Tag = "Matrix";

            Color aux = (Color)this.FindResource("GroupBackground");
            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var BackgroundBrush = new System.Windows.Media.SolidColorBrush(Col2);

            NameBusGainRight.Background = BackgroundBrush;
            NameBusGainRight.Tag = "Group";


            //Left
            LeftScale.Visibility = Visibility.Visible;
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            // Resets the button text from the "PTA" or "PTM" left by a stereo layout, even though
            // the button stays hidden in this mode.
            PTGLeft.Content = "PTG";
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            RightScale.Visibility = Visibility.Collapsed;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            //Right
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 120);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 120);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);

        }

        /// <summary>
        /// Aux on the left and matrix on the right; rows at Y 5 and 95, both scales shown, and the
        /// PTG text reset while the button stays hidden.
        /// </summary>
        void ProcessBusMode_MonoChannel_Aux_Matrix()
        {
            Color aux = (Color)this.FindResource("AuxBackground");
            hottipLeft.Color = aux;


            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var BackgroundBrush = new System.Windows.Media.SolidColorBrush(Col2);
            NameBusGainLeft.Background = BackgroundBrush;

            hottipRight.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);
            NameBusGainLeft.Tag = "Aux";

            NameBusGainRight.Background = BusControlSmall.MatrixBusColour;
            NameBusGainRight.Tag = "Matrix";

            LeftScale.Visibility = Visibility.Visible;

            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            PTGLeft.Content = "PTG";
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            RightScale.Visibility = Visibility.Visible;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            //Right
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 95);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);

        }

        /// <summary>
        /// Group on the left (row at Y 25, no scale) and matrix on the right (row at Y 95, with
        /// scale); both hot tips are yellow.
        /// </summary>
        void ProcessBusMode_MonoChannel_Group_Matrix()
        {

            Color aux = (Color)this.FindResource("GroupBackground");
            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var BackgroundBrush = new System.Windows.Media.SolidColorBrush(Col2);
            NameBusGainLeft.Background = BackgroundBrush;
            hottipLeft.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);
            hottipRight.Color = System.Windows.Media.Color.FromRgb(255, 255, 0);
            NameBusGainLeft.Tag = "Group";

            NameBusGainRight.Background = BusControlSmall.MatrixBusColour;
            NameBusGainRight.Tag = "Matrix";

            LeftScale.Visibility = Visibility.Collapsed;

            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 25);
            PTGLeft.Content = "PTG";

            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 25);
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(PTGLeft, 10);
            Canvas.SetTop(PTGLeft, 25);
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 7, 0, 0);

            RightScale.Visibility = Visibility.Visible;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            //Right
            SourceBusRight.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusRight, 10);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 200);
            Canvas.SetTop(VCABusRight, 95);
            NameBusGainRight.Visibility = Visibility.Visible;
            NameBusGainRight.Margin = new Thickness(0, 10, 0, 0);

        }

        /// <summary>
        /// One stereo matrix row at Y 5: yellow name boxes, the centre bar in the matrix colour,
        /// the PTG button labelled "PTM" and visible, and pan shown.
        /// </summary>
        void ProcessBusMode_Stereo_Matrix()
        {
            Color auxcol = Colors.Yellow;
            hottipLeft.Color = Colors.Yellow;
            hottipRight.Color = Colors.Yellow;

            var Col2 = Color.FromArgb(auxcol.A, auxcol.R, auxcol.G, auxcol.B);
            var TransTipBrush = new System.Windows.Media.SolidColorBrush(Col2);


            MiddleVerticalBar.Fill = BusControlSmall.MatrixBusColour;
            NameBusGainLeft.Background = TransTipBrush;
            NameBusGainRight.Background = TransTipBrush;
            NameBusGainLeft.Tag = "Stereo Matrix";
            NameBusGainRight.Tag = "Stereo Matrix";

            LeftScale.Visibility = Visibility.Visible;

            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            Canvas.SetLeft(PTGLeft, 105);
            Canvas.SetTop(PTGLeft, 5);
            PTGLeft.Content = "PTM";
            PTGLeft.Visibility = Visibility.Visible;

            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 55, 0, 0);

            RightScale.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;
            
            //processed
            PanControl.Visibility=Visibility.Visible;

            //Right
            SourceBusRight.Visibility = Visibility.Collapsed;
            // The right row is moved to X 120/220 while it stays collapsed; VcaStatus later copies
            // the left X back onto the right VCA button.
            Canvas.SetLeft(SourceBusRight, 120);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 220);
            Canvas.SetTop(VCABusRight, 95);
            NameBusGainRight.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stereo-channel variant of the stereo matrix layout: the PTG button is hidden, balance is
        /// shown instead of pan, and the pan polyline is also drawn in the matrix colour.
        /// </summary>
        void ProcessBusMode_StCh_Stereo_Matrix()
        {

            Color auxcol = Colors.Yellow;
            hottipLeft.Color = Colors.Yellow;
            hottipRight.Color = Colors.Yellow;

            var Col2 = Color.FromArgb(auxcol.A, auxcol.R, auxcol.G, auxcol.B);
            var TransTipBrush = new System.Windows.Media.SolidColorBrush(Col2);

            MiddleVerticalBar.Fill = BusControlSmall.MatrixBusColour;
            // Only the StereoCh_ matrix and aux layouts recolour the pan polyline; the other modes
            // keep whatever stroke was last set.
            polylinePan.Stroke = BusControlSmall.MatrixBusColour;

            NameBusGainLeft.Background = TransTipBrush;
            NameBusGainRight.Background = TransTipBrush;
            NameBusGainLeft.Tag = "Stereo Matrix";
            NameBusGainRight.Tag = "Stereo Matrix";

            LeftScale.Visibility = Visibility.Visible;

            //Left
            SourceBusLeft.Visibility = Visibility.Visible;
            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            Canvas.SetLeft(PTGLeft, 105);
            Canvas.SetTop(PTGLeft, 5);
            PTGLeft.Content = "PTM";
            PTGLeft.Visibility = Visibility.Collapsed;

            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 55, 0, 0);

            RightScale.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Visible;

            //processed
            PanControl.Visibility = Visibility.Collapsed;

            //Right
            SourceBusRight.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(SourceBusRight, 120);
            Canvas.SetTop(SourceBusRight, 95);
            Canvas.SetLeft(VCABusRight, 220);
            Canvas.SetTop(VCABusRight, 95);
            NameBusGainRight.Visibility = Visibility.Collapsed;            
        }

        /// <summary>
        /// Same placement as the Stereo_Group layout, except the PTG button stays hidden.
        /// </summary>
        void ProcessBusMode_StCh_Stereo_Group()
        {
            Color aux = (Color)this.FindResource("GroupBackground");
            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var HotTipBrush = new System.Windows.Media.SolidColorBrush(Col2);

            NameBusGainLeft.Background = HotTipBrush;
            NameBusGainRight.Background = HotTipBrush;


            NameBusGainLeft.Tag = "Stereo Group";
            NameBusGainRight.Tag = "Stereo Group";

            LeftScale.Visibility = Visibility.Collapsed;

            //Input Bus Button
            SourceBusLeft.Visibility = Visibility.Visible;

            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 75);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 75);
            PTGLeft.Visibility = Visibility.Collapsed;
            Canvas.SetLeft(PTGLeft, 105);
            Canvas.SetTop(PTGLeft, 75);

            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 55, 0, 0);

            RightScale.Visibility = Visibility.Collapsed;

            PanControl.Visibility = Visibility.Collapsed;
            BalanceControl.Visibility = Visibility.Collapsed;

            SourceBusRight.Visibility = Visibility.Collapsed;
            VCABusRight.Visibility = Visibility.Collapsed;
            NameBusGainRight.Visibility = Visibility.Hidden;
            Canvas.SetLeft(NameBusGainRight, 10);
            Canvas.SetTop(NameBusGainRight, 125);
        }
        /// <summary>
        /// Stereo-channel aux layout: one row at Y 5, the PTG button hidden, balance shown instead
        /// of pan, and both the centre bar and the polyline in sky blue.
        /// </summary>
        void ProcessBusMode_StCH_Stereo_Aux()
        {            
            Color aux = (Color)this.FindResource("AuxBackground");
            hottipLeft.Color = aux;
            hottipRight.Color = aux;


            var Col2 = Color.FromArgb(aux.A, aux.R, aux.G, aux.B);
            var HotTipBrush = new System.Windows.Media.SolidColorBrush(Col2);

            MiddleVerticalBar.Fill = System.Windows.Media.Brushes.SkyBlue;
            polylinePan.Stroke = System.Windows.Media.Brushes.SkyBlue;

            NameBusGainLeft.Background = HotTipBrush;
            NameBusGainRight.Background = HotTipBrush;
            NameBusGainLeft.Tag = "Stereo Aux";
            NameBusGainRight.Tag = "Stereo Aux";


            //Input Bus Button
            SourceBusLeft.Visibility = Visibility.Visible;

            Canvas.SetLeft(SourceBusLeft, 10);
            Canvas.SetTop(SourceBusLeft, 5);
            Canvas.SetLeft(VCABusLeft, 200);
            Canvas.SetTop(VCABusLeft, 5);
            Canvas.SetLeft(PTGLeft, 105);
            Canvas.SetTop(PTGLeft, 5);
            PTGLeft.Content = "PTA";
            PTGLeft.Visibility = Visibility.Collapsed;
            NameBusGainLeft.Visibility = Visibility.Visible;
            NameBusGainLeft.Margin = new Thickness(0, 55, 0, 0);

            LeftScale.Visibility = Visibility.Visible;

            SourceBusRight.Visibility = Visibility.Collapsed;
            NameBusGainRight.Visibility = Visibility.Collapsed;
            RightScale.Visibility = Visibility.Collapsed;

            //processed
            BalanceControl.Visibility = Visibility.Visible;
            PanControl.Visibility = Visibility.Collapsed;

        }

        #endregion

        /// <summary>
        /// Trigger Buses REC(MONITOR).
        /// </summary>
        /// <param name="setON"></param>
        public void TriggerState(bool setON)
        {
            // Drives both sides towards setON by sending the same press event the On buttons send,
            // only for a side whose mirrored On value disagrees. Example: setON true with left 1
            // and right 0 sends only HwEvent+4. Only the first byte of the two-byte buffer is set
            // to 1; the second stays 0.
            byte[] bvalue = new byte[2];

            if (setON)
			{
				// Reads the mirror fields, so it depends on the On values having been assigned
				// through the CLR setters.
				if (busA_LeftOn_Value <= 0)
				{
					bvalue[0] = 1;					
					m_SurfaceObj.HardwareEvent(bvalue, HwEvent);
				}

			    if (busA_RightOn_Value <= 0)
				{
					bvalue[0] = 1;
					m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 4);
				}
			  
			}
            else
            {
				// Turning off sends the same press value 1 as turning on, to each side that is
				// currently on.
				if (busA_LeftOn_Value > 0)
				{
					bvalue[0] = 1;					
					m_SurfaceObj.HardwareEvent(bvalue, HwEvent);
				}
				if (busA_RightOn_Value > 0)
				{
					bvalue[0] = 1;					
					m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 4);
				}
            }
        }


        /// <summary>
        /// Handled stops the routed click from bubbling further. The handler only sends a press at
        /// offset 0; the button's look changes when BusA_LeftOn_Value is assigned again.
        /// </summary>
        private void ClickLeftOn(object sender, RoutedEventArgs e)        
		{
            e.Handled = true;
			byte[] bvalue = new byte[2];
            bvalue[0] = 1;
            m_SurfaceObj.HardwareEvent(bvalue, HwEvent);
		}

        /// <summary>
        /// Left VCA press, sent at offset 1.
        /// </summary>
        private void ClickLeftVCACtrl(object sender, RoutedEventArgs e)
		{
            e.Handled = true;
            byte[] bvalue = new byte[2];
            bvalue[0] = 1;            

            m_SurfaceObj.HardwareEvent(bvalue, HwEvent +1);
		}		

		/// <summary>
		/// Left PTG press, sent at offset 3.
		/// </summary>
		private void ClickOnPTGLeft(object sender, RoutedEventArgs e)
		{
            e.Handled = true;			
			byte[] bvalue = new byte[2];
            bvalue[0] = 1;
			
			m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 3);			
		}

        /// <summary>
        /// Press at offset 7, the last of the eight offsets used.
        /// </summary>
        private void ClickOnPTGRight(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            byte[] bvalue = new byte[2];
            bvalue[0] = 1;

            m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 7);
        }

        /// <summary>
        /// Right On press at offset 4, the same event TriggerState sends for the right side.
        /// </summary>
        private void ClickRightOn(object sender, RoutedEventArgs e)
		{
            e.Handled = true;
			byte[] bvalue = new byte[2];
            bvalue[0] = 1;

            m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 4);
		}
        
		/// <summary>
		/// Right VCA press, sent at offset 5.
		/// </summary>
		private void ClickRightVCACtrl(object sender, RoutedEventArgs e)
		{
            e.Handled = true;
			byte[] bvalue = new byte[2];
            bvalue[0] = 1;
			
			m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 5);        
		}

		private void OnBusCanvasUp(object sender, MouseButtonEventArgs e)
        {
            Point pBusCanvasPosition = e.GetPosition(canvasBusControl);
            double mouseXPos = -11;
            mouseXPos = pBusCanvasPosition.X;
		}

		/// <summary>
		/// Chooses the byte from the source label last written by BusA_LeftSource_Value: PreEQ 3,
		/// PreFader 4, PostMute 1, PostFader 2. A label matching none of them leaves the byte at 0,
		/// since new arrays are zero-filled.
		/// </summary>
		private void OnClickLeftSource(object sender, RoutedEventArgs e)
		{
            e.Handled = true;
			byte[] bvalue = new byte[2];			
			
			string Source = SourceBusLeft.Content.ToString();

            if (Source.Equals("PreEQ"))
			{
				bvalue[0] = 3;
            }
			if (Source.Equals("PreFader"))
			{
				bvalue[0] = 4;
			}
			if (Source.Equals("PostMute"))
			{
				bvalue[0] = 1;						
			}
			if (Source.Equals("PostFader"))
			{
				bvalue[0] = 2;
            }
            // Sent at offset 2 after all four comparisons.
            m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 2);
        }

        /// <summary>
        /// Same label-to-byte rules as the left side, sent at offset 6.
        /// </summary>
        private void OnClickRightSource(object sender, RoutedEventArgs e)
		{
            e.Handled = true;

			byte[] bvalue = new byte[2];			
			
			string Source = SourceBusRight.Content.ToString();
			if (Source.Equals("PreEQ"))
			{
				bvalue[0] = 3;
            }
			if (Source.Equals("PreFader"))
			{
				bvalue[0] = 4;
            }
			if (Source.Equals("PostMute"))
			{
				bvalue[0] = 1;
            }
			if (Source.Equals("PostFader"))
			{
				bvalue[0] = 2;
            }           
            m_SurfaceObj.HardwareEvent(bvalue, HwEvent + 6);
		}        
        
		/// <summary>
		/// Turns stereo and the two side modes into one display mode, with modes 0, 1 and 2
		/// compared. Each relevant setter calls this, so setting several inputs in turn passes
		/// through intermediate modes, each running its own layout. A combination matching no
		/// branch, such as a mode of 3, leaves the current mode in place.
		/// </summary>
		private void SetMode()
		{
            //Mono_Group_Group
            if((BusAStereo_Value == 0) && (BusA_LeftMode_Value == 1) && (BusA_RightMode_Value == 1))
            {
				// Needs stereo exactly 0; a stereo value of 1 with the same modes goes to the next
				// branch.
				BusControlMode_Value = BusControlSmall.BusDisplayModes.Mono_Group_Group;
			}
            //Stereo_Group
            else if((BusAStereo_Value == 1) && (BusA_LeftMode_Value == 1)  && (BusA_RightMode_Value == 1))
			{
                if (BusStereoChannel_Value)
                {
                    BusControlMode_Value = BusControlSmall.BusDisplayModes.StereoCh_Stereo_Group;
                }
                else
                {
                    BusControlMode_Value = BusControlSmall.BusDisplayModes.Stereo_Group;
                }
            }
            //MonoChannel_Aux_Aux
            else if((BusAStereo_Value == 0) && (BusA_LeftMode_Value == 0) && (BusA_RightMode_Value == 0))
            {
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Aux_Aux;
            }
            //Stereo_Aux
			else if((BusAStereo_Value == 1) && (BusA_LeftMode_Value == 0) && (BusA_RightMode_Value == 0))
            {
                if (BusStereoChannel_Value)
                {
                    BusControlMode_Value = BusControlSmall.BusDisplayModes.StereoCh_Stereo_Aux;
                }
                else
                {
                    BusControlMode_Value = BusControlSmall.BusDisplayModes.Stereo_Aux;
                }           
            }
            //MonoChannel_Aux_Group
            else if((BusAStereo_Value == 0) && (BusA_LeftMode_Value == 0) && (BusA_RightMode_Value == 1))
            {
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Aux_Group;
            }
            //MonoChannel_Group_Aux
            else if((BusAStereo_Value == 0) && (BusA_LeftMode_Value == 1) && (BusA_RightMode_Value == 0))
            {
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Group_Aux;
            }
            //MonoChannel_Matrix_Matrix
            else if((BusAStereo_Value == 0) && (BusA_LeftMode_Value == 2) && (BusA_RightMode_Value == 2))
            {
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Matrix_Matrix;
            }
            //MonoChannel_Matrix_Aux
			else if((BusA_LeftMode_Value == 2) && (BusA_RightMode_Value == 0))
			{
				// The four mixed matrix branches ignore the stereo value entirely.
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Matrix_Aux;
            }
            //MonoChannel_Matrix_Group
			else if((BusA_LeftMode_Value == 2) && (BusA_RightMode_Value == 1))
			{
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Matrix_Group;
            }
            //MonoChannel_Aux_Matrix
			else if((BusA_LeftMode_Value == 0) && (BusA_RightMode_Value == 2))
			{
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Aux_Matrix;
            }
            //MonoChannel_Group_Matrix
			else if((BusA_LeftMode_Value == 1) && (BusA_RightMode_Value == 2))
			{
				BusControlMode_Value = BusControlSmall.BusDisplayModes.MonoChannel_Group_Matrix;
            }
            //Stereo_Matrix
			else if ((BusAStereo_Value == 1) && (BusA_LeftMode_Value == 2) && (BusA_RightMode_Value == 2))
			{
                // Reached only with stereo 1 and both modes 2: the earlier matrix-matrix branch
                // needs stereo 0, and each mixed branch needs one side other than 2. Example:
                // stereo 1, modes 2 and 2, stereo channel true gives StereoCh_Stereo_Matrix.
                if (BusStereoChannel_Value)
                {
                    BusControlMode_Value = BusControlSmall.BusDisplayModes.StereoCh_Stereo_Matrix;
                }
                else
                {
                    BusControlMode_Value = BusControlSmall.BusDisplayModes.Stereo_Matrix;
                }
			}		

		}

	}
}
